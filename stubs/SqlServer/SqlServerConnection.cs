// Stand-in for SQL Server (the database of Subiekt GT): an ADO.NET provider that rewrites the
// T-SQL the program sends into MariaDB's dialect and hands it on to MySqlConnector.
// This file: the connection. It takes a SQL Server connection string
// ("Data Source=host,port;Initial Catalog=db;User ID=..;Password=..") and opens a MySqlConnection
// with a session that behaves like SQL Server ([name] quoting, no backslash escapes).
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using MySqlConnector;

namespace SqlServer
{
    public sealed class SqlServerConnection : DbConnection
    {
        /// <summary>Port used when the Data Source names no port: the one stubs/start-db.sh listens on.</summary>
        public const int DomyslnyPort = 3307;

        internal readonly MySqlConnection Inner = new MySqlConnection();
        private string connectionString = string.Empty;

        public SqlServerConnection()
        {
            Inner.StateChange += (s, e) => OnStateChange(e);
        }

        public SqlServerConnection(string connectionString) : this()
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? string.Empty;
                Inner.ConnectionString = Tlumacz(connectionString);
            }
        }

        /// <summary>A SQL Server connection string translated into MySqlConnector's.</summary>
        public static string Tlumacz(string sqlServer)
        {
            if (string.IsNullOrWhiteSpace(sqlServer))
                return string.Empty;
            SqlConnectionStringBuilder s = new SqlConnectionStringBuilder(sqlServer);
            string host = s.DataSource.Trim();
            uint port = DomyslnyPort;
            int przecinek = host.IndexOf(',');
            if (przecinek >= 0)
            {
                port = uint.Parse(host.Substring(przecinek + 1).Trim());
                host = host.Substring(0, przecinek).Trim();
            }
            if (host.Equals("localhost", StringComparison.OrdinalIgnoreCase))
                host = "127.0.0.1";   // the server listens on IPv4 loopback only

            MySqlConnectionStringBuilder m = new MySqlConnectionStringBuilder();
            m.Server = host;
            m.Port = port;
            m.Database = s.InitialCatalog;
            m.UserID = s.UserID;
            m.Password = s.Password;
            m.CharacterSet = "utf8mb4";
            m.SslMode = MySqlSslMode.None;
            m.TreatTinyAsBoolean = true;       // bit columns are TINYINT(1): they come back as bool
            m.ConvertZeroDateTime = true;
            m.NoBackslashEscapes = true;       // parameters: the session has NO_BACKSLASH_ESCAPES
            return m.ConnectionString;
        }

        public override void Open()
        {
            Inner.Open();
            using (MySqlCommand c = new MySqlCommand("SET SESSION sql_mode = 'MSSQL,NO_BACKSLASH_ESCAPES'", Inner))
                c.ExecuteNonQuery();
        }

        public override void Close() { Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override int ConnectionTimeout { get { return Inner.ConnectionTimeout; } }
        protected override DbProviderFactory DbProviderFactory { get { return SqlServerFactory.Instance; } }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerCommand { Connection = this };
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException("Transactions are not used by the program");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
