// Stand-in for SQL Server (the database of Subiekt GT): an ADO.NET provider that rewrites the
// T-SQL the program sends into MariaDB's dialect and hands it on to MySqlConnector.
// This file: the command. Its text is rewritten by TSql.Przepisz on each execute; @p0-style
// parameters are MySqlConnector's MySqlParameter and pass through unchanged.
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace SqlServer
{
    public sealed class SqlServerCommand : DbCommand
    {
        private readonly MySqlCommand inner = new MySqlCommand();
        private SqlServerConnection connection;

        /// <summary>The T-SQL as the program gave it.</summary>
        public override string CommandText { get; set; }

        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlServerConnection)value;
                inner.Connection = connection == null ? null : connection.Inner;
            }
        }

        protected override DbTransaction DbTransaction { get; set; }

        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        private void Przygotuj()
        {
            inner.CommandText = CommandType == CommandType.Text ? TSql.Przepisz(CommandText) : CommandText;
        }

        public override void Prepare() { }
        public override void Cancel() { inner.Cancel(); }
        public override int ExecuteNonQuery() { Przygotuj(); return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { Przygotuj(); return inner.ExecuteScalar(); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Przygotuj();
            return inner.ExecuteReader(behavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
