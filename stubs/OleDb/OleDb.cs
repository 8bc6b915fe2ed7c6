// Stand-in for System.Data.OleDb and the Access database engine, which run on Windows only.
// SQLite (Microsoft.Data.Sqlite) does the work underneath: the OLE DB keyword Provider is dropped,
// Data Source names a SQLite file, and parameters are bound by name, such as @Qty, as Access allows.
#region

using System.Data.Common;

using Microsoft.Data.Sqlite;

#endregion

namespace System.Data.OleDb {
    public class OleDbConnection : SqliteConnection {
        public OleDbConnection() { }

        public OleDbConnection(string connectionString) : base(connectionString) { }

        public override string ConnectionString {
            get => base.ConnectionString;
            set {
                var builder = new DbConnectionStringBuilder { ConnectionString = value };
                // The real OleDbConnection rejects a connection string that has no Provider
                // keyword. Here the keyword is removed so that SQLite accepts the rest.
                builder.Remove("Provider");
                base.ConnectionString = builder.ConnectionString;
            }
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            new OleDbTransaction(BeginTransaction(isolationLevel));
    }

    public class OleDbTransaction : DbTransaction {
        internal readonly SqliteTransaction Inner;

        internal OleDbTransaction(SqliteTransaction inner) {
            Inner = inner;
        }

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        protected override DbConnection DbConnection => Inner.Connection;

        public override void Commit() => Inner.Commit();

        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing) {
            if (disposing) Inner.Dispose();
        }
    }

    public class OleDbCommand : SqliteCommand {
        public OleDbCommand() { }

        public OleDbCommand(string cmdText) : base(cmdText) { }

        public OleDbCommand(string cmdText, OleDbConnection connection) : base(cmdText, connection) { }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
            : base(cmdText, connection, transaction?.Inner) { }

        public override SqliteDataReader ExecuteReader(CommandBehavior behavior) {
            try {
                return base.ExecuteReader(behavior);
            } catch (SqliteException ex) {
                throw new OleDbException(ex.Message);
            }
        }
    }

    public class OleDbException : DbException {
        public OleDbException(string message) : base(message) { }
    }

    public class OleDbParameter : SqliteParameter {
        public OleDbParameter() { }

        public OleDbParameter(string name, OleDbType dataType, int size, string srcColumn) {
            ParameterName = name;
            OleDbType = dataType;
            Size = size;
            SourceColumn = srcColumn;
        }

        /// <summary>
        /// Unlike on the real OleDbParameter, setting OleDbType here changes neither DbType nor how
        /// the value is bound.
        /// </summary>
        public OleDbType OleDbType { get; set; }
    }

    public class OleDbDataAdapter : DbDataAdapter {
        public OleDbDataAdapter() { }

        public OleDbDataAdapter(OleDbCommand selectCommand) {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection) {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
            : this(selectCommandText, new OleDbConnection(selectConnectionString)) { }
    }

    /// <summary>
    /// The values match the real OleDbType members, but only five of its many members exist here.
    /// </summary>
    public enum OleDbType {
        Integer = 3,
        Boolean = 11,
        IUnknown = 13,
        Decimal = 14,
        VarChar = 200
    }
}
