// Stand-in for SQL Server (the database of Subiekt GT): an ADO.NET provider that rewrites the
// T-SQL the program sends into MariaDB's dialect and hands it on to MySqlConnector.
// This file: the data adapter (Fill of DbDataAdapter over a SqlServerCommand).
using System.Data.Common;

namespace SqlServer
{
    /// <summary>Fill(DataTable) and Fill(DataSet) of DbDataAdapter over a SqlServerCommand.</summary>
    public sealed class SqlServerDataAdapter : DbDataAdapter
    {
    }
}
