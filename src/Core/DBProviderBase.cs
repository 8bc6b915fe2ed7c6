/*
 * Declares what a database provider must supply: overloads that build connections, commands, data
 * adapters, data readers and parameters for its own database. Its only state is the connection
 * string, which the constructor sets and which is then read-only. Callers such as the example pass
 * it back into CreateConnection themselves.
 */
#region

using System;
using System.Data;

#endregion

namespace DAL.Core {
    /// <summary>
    /// Base of the data-access layer's providers: each makes the connections, commands, data
    /// adapters, data readers and parameters of its own database.
    /// </summary>
    public abstract class DBProviderBase {
        protected DBProviderBase(string connectionString) {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; }

        public abstract IDbCommand CreateCommand();

        public abstract IDbCommand CreateCommand(string cmdText);

        public abstract IDbCommand CreateCommand(string cmdText, IDbConnection connection);

        /// <summary>
        /// This overload lets a command take part in a transaction begun on the connection, as the
        /// example's inserts do.
        /// </summary>
        public abstract IDbCommand CreateCommand(string cmdText, IDbConnection connection, IDbTransaction transaction);

        public abstract IDbConnection CreateConnection();

        public abstract IDbConnection CreateConnection(string connectionString);

        public abstract IDbDataAdapter CreateDataAdapter();

        public abstract IDbDataAdapter CreateDataAdapter(IDbCommand selectCommand);

        public abstract IDbDataAdapter CreateDataAdapter(string selectCommandText, IDbConnection selectConnection);

        public abstract IDbDataAdapter CreateDataAdapter(string selectCommandText, string selectConnectionString);

        public abstract IDataReader CreateDataReader(IDbCommand dbCommand);

        public abstract IDataReader CreateDataReader(IDbCommand dbCommand, CommandBehavior dbCommandBehavior);

        public abstract IDataParameter CreateParameter();

        /// <summary>
        /// Takes a CLR Type rather than a DbType, so each provider maps it to its own parameter
        /// type. The tests expect int, for instance, to become OleDbType.Integer.
        /// </summary>
        public abstract IDataParameter CreateParameter(string paraterName, Type dbType, int size, string sourceColumn);
    }
}
