// Stand-in for SQL Server, which cannot be had here: a connection that LINQ to SQL takes for a
// SQL Server 2008 one, forwarding to MariaDB through MySqlConnector and rewriting the T-SQL
// that LINQ to SQL writes into MariaDB's dialect.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Stubs.SqlServer
{
    public class SqlServerStandInConnection : DbConnection
    {
        internal readonly MySqlConnection Inner;

        public SqlServerStandInConnection(string connectionString)
        {
            Inner = new MySqlConnection(connectionString);
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }

        // LINQ to SQL picks its SQL dialect from this: 10.x is SQL Server 2008.
        public override string ServerVersion { get { return "10.50.1600"; } }

        public override ConnectionState State { get { return Inner.State; } }

        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlServerStandInTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerStandInCommand(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }

        private static readonly Regex Top = new Regex(@"^SELECT TOP \((\d+)\) ");
        private static readonly Regex Bracketed = new Regex(@"\[([^\]]*)\]");

        /// <summary>Turns the T-SQL that LINQ to SQL writes into MariaDB's dialect.</summary>
        public static string Rewrite(string sql)
        {
            // Unlike a SqlCommand, which sends its text unchanged, this drops [dbo]. and turns the
            // SCOPE_IDENTITY query into a second statement that calls LAST_INSERT_ID. It moves a
            // TOP (n) that opens the statement to a LIMIT at the end, then puts backticks around
            // each bracketed name. For example, SELECT TOP (1) [t0].[Id] FROM [dbo].[Teams] AS
            // [t0] becomes SELECT `t0`.`Id` FROM `Teams` AS `t0` LIMIT 1.
            sql = sql.Replace("[dbo].", "")
                     .Replace("SELECT CONVERT(Int,SCOPE_IDENTITY()) AS [value]", "; SELECT LAST_INSERT_ID() AS value");
            Match top = Top.Match(sql);
            if (top.Success)
            {
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            }
            return Bracketed.Replace(sql, "`$1`");
        }
    }

    /// <summary>Stand-in for a SQL Server command: runs the rewritten text on MariaDB.</summary>
    public class SqlServerStandInCommand : DbCommand
    {
        private readonly MySqlCommand inner = new MySqlCommand();
        private SqlServerStandInConnection connection;
        private SqlServerStandInTransaction transaction;

        public SqlServerStandInCommand(SqlServerStandInConnection connection)
        {
            DbConnection = connection;
        }

        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlServerStandInConnection)value;
                inner.Connection = connection == null ? null : connection.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set
            {
                transaction = (SqlServerStandInTransaction)value;
                inner.Transaction = transaction == null ? null : transaction.Inner;
            }
        }

        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Does nothing, unlike SqlCommand.Prepare, which prepares the command on the server.
        /// </summary>
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        private MySqlCommand Prepared()
        {
            // The text is rewritten at each run from whatever CommandText holds then. Parameters
            // need no copying because they already sit on the inner command.
            inner.CommandText = SqlServerStandInConnection.Rewrite(CommandText);
            return inner;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Prepared().ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return Prepared().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Prepared().ExecuteScalar(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Stand-in for a SQL Server transaction: its Connection is the stand-in connection, as LINQ to SQL checks.</summary>
    public class SqlServerStandInTransaction : DbTransaction
    {
        internal readonly MySqlTransaction Inner;
        private readonly SqlServerStandInConnection connection;

        public SqlServerStandInTransaction(SqlServerStandInConnection connection, MySqlTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }
}
