// Stand-in for the ExcelDataReader.DataSet package (not served here): AsDataSet() for ExcelDataReader.
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        /// <summary>
        /// One DataTable per sheet (named as the sheet), every row of the sheet a DataRow, no header
        /// row; column i holds the cell values of column i.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            DataSet result = new DataSet();
            reader.Reset();
            do
            {
                DataTable table = new DataTable(reader.Name);
                while (reader.Read())
                {
                    while (table.Columns.Count < reader.FieldCount)
                        table.Columns.Add("Column" + table.Columns.Count, typeof(object));
                    object[] values = new object[table.Columns.Count];
                    for (int i = 0; i < reader.FieldCount; i++)
                        values[i] = reader.GetValue(i) ?? System.DBNull.Value;
                    table.Rows.Add(values);
                }
                result.Tables.Add(table);
            }
            while (reader.NextResult());
            return result;
        }
    }
}
