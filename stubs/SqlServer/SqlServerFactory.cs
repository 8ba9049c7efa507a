// Stand-in for SQL Server (the database of Subiekt GT): an ADO.NET provider that rewrites the
// T-SQL the program sends into MariaDB's dialect and hands it on to MySqlConnector.
// This file: the factory that DbProviderFactories finds under the invariant name "SqlServer".
using System.Data.Common;

namespace SqlServer
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection() { return new SqlServerConnection(); }
        public override DbDataAdapter CreateDataAdapter() { return new SqlServerDataAdapter(); }
    }
}
