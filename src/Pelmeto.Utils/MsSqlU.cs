/*
 * Runs SQL on the database set by Polacz. Each query opens its own connection through Otworz,
 * builds the command with Polecenie and disposes both before returning. ExeCom and ExeComToGrid
 * catch every exception, show it through MsgU and return false; the other methods let exceptions
 * reach the caller. The typed scalar readers go through ExeComToObject and turn no row or NULL
 * into 0 or an empty string.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Polecenia SQL na bazie Subiekta GT. Połączenie (dostawca i parametry) pochodzi z pliku
    /// konfiguracyjnego programu (connectionStrings "Subiekt"), otwierane przez DbProviderFactories.
    /// Wartości nowych poleceń idą jako parametry @p0, @p1, ...
    /// </summary>
    public class MsSqlU
    {
        /// <summary>
        /// Stays null until Polacz runs, so any query before that fails in Otworz. It also supplies
        /// the data adapter for Wypelnij.
        /// </summary>
        private static DbProviderFactory dostawca;

        public static string ConnectionString { get; private set; }

        /// <summary>
        /// When the config has no "Subiekt" entry nothing is set, and Polacz must be called before
        /// the first query.
        /// </summary>
        static MsSqlU()
        {
            ConnectionStringSettings ustawienia = ConfigurationManager.ConnectionStrings["Subiekt"];
            if (ustawienia != null)
                Polacz(ustawienia.ProviderName, ustawienia.ConnectionString);
        }

        /// <summary>
        /// Ustawia bazę, na której działają polecenia.
        /// </summary>
        public static void Polacz(string nazwaDostawcy, string connectionString)
        {
            // GetFactory throws for an unregistered provider name before ConnectionString is
            // assigned, so the earlier connection string stays.
            dostawca = DbProviderFactories.GetFactory(nazwaDostawcy);
            ConnectionString = connectionString;
        }

        private static DbConnection Otworz()
        {
            DbConnection polaczenie = dostawca.CreateConnection();
            polaczenie.ConnectionString = ConnectionString;
            polaczenie.Open();
            return polaczenie;
        }

        private static DbCommand Polecenie(DbConnection polaczenie, string sql, object[] parametry)
        {
            DbCommand polecenie = polaczenie.CreateCommand();
            polecenie.CommandText = sql;
            // Binds by position, so ("ABC", null) gives @p0 = 'ABC' and @p1 = NULL. Providers need
            // DBNull.Value rather than null for NULL.
            for (int i = 0; i < parametry.Length; i++)
            {
                DbParameter parametr = polecenie.CreateParameter();
                parametr.ParameterName = "@p" + i;
                parametr.Value = parametry[i] ?? DBNull.Value;
                polecenie.Parameters.Add(parametr);
            }
            return polecenie;
        }

        /// <summary>
        /// Wykonuje polecenie; przy błędzie pokazuje komunikat i zwraca false.
        /// </summary>
        public static bool ExeCom(string sql, params object[] parametry)
        {
            // Any failure, from opening the connection to executing, is shown to the user and
            // returned as false; the caller never gets the exception.
            try
            {
                using (DbConnection polaczenie = Otworz())
                using (DbCommand polecenie = Polecenie(polaczenie, sql, parametry))
                    polecenie.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        public static DataTable ExeComToDataTable(string sql, params object[] parametry)
        {
            DataTable tabela = new DataTable();
            Wypelnij(sql, tabela, parametry);
            return tabela;
        }

        /// <summary>
        /// Dopisuje wynik zapytania do podanej tabeli (jej własne kolumny zostają).
        /// </summary>
        public static void ExeComToDataTable(string sql, DataTable tabela)
        {
            Wypelnij(sql, tabela, new object[0]);
        }

        private static void Wypelnij(string sql, DataTable tabela, object[] parametry)
        {
            // Fill finds the connection already open and leaves it open; the using blocks close
            // it. Rows are appended, and columns the table lacks are added.
            using (DbConnection polaczenie = Otworz())
            using (DbCommand polecenie = Polecenie(polaczenie, sql, parametry))
            using (DbDataAdapter adapter = dostawca.CreateDataAdapter())
            {
                adapter.SelectCommand = polecenie;
                adapter.Fill(tabela);
            }
        }

        /// <summary>
        /// Pierwszy wiersz wyniku albo null, gdy zapytanie nie zwróciło wierszy.
        /// </summary>
        public static DataRow ExeComToDataRow(string sql, params object[] parametry)
        {
            DataTable tabela = ExeComToDataTable(sql, parametry);
            return tabela.Rows.Count > 0 ? tabela.Rows[0] : null;
        }

        /// <summary>
        /// Pierwsza kolumna pierwszego wiersza; DBNull dla NULL i dla braku wierszy.
        /// </summary>
        public static object ExeComToObject(string sql, params object[] parametry)
        {
            // ExecuteScalar gives null for no rows and DBNull for a NULL value. Folding null into
            // DBNull leaves callers one case to test.
            using (DbConnection polaczenie = Otworz())
            using (DbCommand polecenie = Polecenie(polaczenie, sql, parametry))
                return polecenie.ExecuteScalar() ?? DBNull.Value;
        }

        public static int ExeComToInt(string sql, params object[] parametry)
        {
            object wartosc = ExeComToObject(sql, parametry);
            // For example, SELECT COUNT(*) returning 3 gives 3, and no row or NULL gives 0. A
            // value Convert can't read as int throws.
            return wartosc is DBNull ? 0 : Convert.ToInt32(wartosc);
        }

        public static decimal ExeComToDecimal(string sql, params object[] parametry)
        {
            object wartosc = ExeComToObject(sql, parametry);
            return wartosc is DBNull ? 0 : Convert.ToDecimal(wartosc);
        }

        public static string ExeComToString(string sql, params object[] parametry)
        {
            // DBNull.Value.ToString() is empty, so no row and NULL both give an empty string.
            return ExeComToObject(sql, parametry).ToString();
        }

        /// <summary>
        /// Wypełnia grid wynikiem zapytania (kolumny widoku budowane od nowa). Przy błędzie pokazuje
        /// komunikat i zwraca false.
        /// </summary>
        public static bool ExeComToGrid(string sql, GridControl grid, bool tylkoDoOdczytu)
        {
            try
            {
                DataTable tabela = ExeComToDataTable(sql);
                GridView widok = grid.MainView as GridView;
                // Detaching the source and clearing the columns first keeps columns of an earlier
                // query from staying on the view.
                grid.DataSource = null;
                widok.Columns.Clear();
                grid.DataSource = tabela;
                // Every column is locked, so cells stay uneditable whatever tylkoDoOdczytu is. The
                // flag only sets the view-level Editable option.
                foreach (GridColumn kolumna in widok.Columns)
                    kolumna.OptionsColumn.AllowEdit = false;
                widok.OptionsBehavior.Editable = !tylkoDoOdczytu;
                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Zastępuje wiersze tabeli bazy wierszami tabeli o tej samej nazwie z zestawu danych XML.
        /// </summary>
        public static void WczytajTabeleXml(TextReader xml, string nazwaTabeli)
        {
            DataSet zestaw = new DataSet();
            zestaw.ReadXml(xml);
            DataTable tabela = zestaw.Tables[nazwaTabeli];
            string kolumny = string.Empty, wartosci = string.Empty;
            // The column list and placeholders follow the XML table's column order. For example,
            // columns Id, Nazwa give "(Id, Nazwa) VALUES (@p0, @p1)", filled by position from
            // ItemArray.
            for (int i = 0; i < tabela.Columns.Count; i++)
            {
                kolumny += (i > 0 ? ", " : "") + tabela.Columns[i].ColumnName;
                wartosci += (i > 0 ? ", " : "") + "@p" + i;
            }
            // Each statement runs through ExeCom on its own connection with no transaction. An
            // error is shown, and the remaining inserts still run.
            ExeCom("DELETE FROM " + nazwaTabeli);
            foreach (DataRow wiersz in tabela.Rows)
                ExeCom("INSERT INTO " + nazwaTabeli + " (" + kolumny + ") VALUES (" + wartosci + ")", wiersz.ItemArray);
        }
    }
}
