/*
 * Builds OLE DB objects behind the ADO.NET interfaces, so callers deal only with IDbCommand,
 * IDbConnection, IDbDataAdapter, IDataReader and IDataParameter. Arguments typed as interfaces are
 * cast to their OleDb classes. Passing another provider's objects therefore fails with an
 * InvalidCastException, which is not caught, because the handlers catch only OleDbException. A
 * caught OleDbException is rethrown as a plain Exception that keeps only the message. A usual
 * sequence is a connection, then a command on it, then a reader or adapter from that command.
 */
#region

using System;
using System.Data;
using System.Data.OleDb;

using DAL.Core;

#endregion

namespace DAL.Access {
    public class DBProvider : DBProviderBase {
        /// <summary>
        /// Hands the connection string to the base class unchanged; this class keeps no state of
        /// its own.
        /// </summary>
        public DBProvider(string connectionString) : base(connectionString) { }

        public override IDbCommand CreateCommand() => new OleDbCommand();

        public override IDbCommand CreateCommand(string cmdText) => new OleDbCommand(cmdText);

        /// <summary>
        /// The cast runs inside the try, but a non-OleDb connection still escapes as
        /// InvalidCastException; a null connection casts to null and gives a command with no
        /// connection set.
        /// </summary>
        public override IDbCommand CreateCommand(string cmdText, IDbConnection connection) {
            IDbCommand ret = null;

            try {
                ret = new OleDbCommand(cmdText, (OleDbConnection) connection);
            } catch (OleDbException ex) {
                ret?.Dispose();

                throw new Exception(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Both connection and transaction are cast to their OleDb types, and a null for either is
        /// passed on as null.
        /// </summary>
        public override IDbCommand CreateCommand(string cmdText,
                                                 IDbConnection connection,
                                                 IDbTransaction transaction) {
            IDbCommand ret = null;

            try {
                ret = new OleDbCommand(cmdText, (OleDbConnection) connection, (OleDbTransaction) transaction);
            } catch (OleDbException ex) {
                ret?.Dispose();

                throw new Exception(ex.Message);
            }

            return ret;
        }

        public override IDbConnection CreateConnection() => new OleDbConnection();

        /// <summary>
        /// Only OleDbException is converted; any other exception from the constructor reaches the
        /// caller as it is.
        /// </summary>
        public override IDbConnection CreateConnection(string connectionString) {
            IDbConnection ret = null;

            try {
                ret = new OleDbConnection(connectionString);
            } catch (OleDbException ex) {
                ret?.Dispose();

                throw new Exception(ex.Message);
            }

            return ret;
        }

        public override IDbDataAdapter CreateDataAdapter() => new OleDbDataAdapter();

        /// <summary>
        /// The command is cast to OleDbCommand and becomes the adapter's select command.
        /// </summary>
        public override IDbDataAdapter CreateDataAdapter(IDbCommand selectCommand) {
            IDbDataAdapter ret = null;

            try {
                ret = new OleDbDataAdapter((OleDbCommand) selectCommand);
            } catch (OleDbException ex) {
                throw new Exception(ex.Message);
            }

            return ret;
        }

        public override IDbDataAdapter CreateDataAdapter(string selectCommandText,
                                                         IDbConnection selectConnection) {
            IDbDataAdapter ret = null;

            try {
                ret = new OleDbDataAdapter(selectCommandText, (OleDbConnection) selectConnection);
            } catch (OleDbException ex) {
                throw new Exception(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// The adapter is given the connection string and creates its own connection from it.
        /// </summary>
        public override IDbDataAdapter CreateDataAdapter(string selectCommandText,
                                                         string selectConnectionString) {
            IDbDataAdapter ret = null;

            try {
                ret = new OleDbDataAdapter(selectCommandText, selectConnectionString);
            } catch (OleDbException ex) {
                throw new Exception(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// ExecuteReader needs the command's connection to be open already; the caller owns the
        /// returned reader and must close it.
        /// </summary>
        public override IDataReader CreateDataReader(IDbCommand dbCommand) {
            IDataReader ret = null;

            try {
                ret = dbCommand.ExecuteReader();
            } catch (OleDbException ex) {
                if (ret != null) {
                    if (!ret.IsClosed) ret.Close();

                    ret.Dispose();
                }

                throw new Exception(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// The behaviour flags go straight to ExecuteReader; for example
        /// CommandBehavior.CloseConnection closes the connection when the reader is closed.
        /// </summary>
        public override IDataReader CreateDataReader(IDbCommand dbCommand,
                                                     CommandBehavior dbCommandBehavior) {
            IDataReader ret = null;

            try {
                ret = dbCommand.ExecuteReader(dbCommandBehavior);
            } catch (OleDbException ex) {
                if (ret != null) {
                    if (!ret.IsClosed) ret.Close();

                    ret.Dispose();
                }

                throw new Exception(ex.Message);
            }

            return ret;
        }

        public override IDataParameter CreateParameter() => new OleDbParameter();

        public override IDataParameter CreateParameter(string paraterName,
                                                       Type dbType,
                                                       int size,
                                                       string sourceColumn) {
            // The IUnknown start value is always replaced by one of the branches below.
            OleDbType poleDbType = OleDbType.IUnknown;

            // Checks run in order and anything unmatched becomes VarChar: typeof(short) maps to
            // Integer, while typeof(DateTime) or typeof(long) fall through to VarChar. A null
            // dbType throws at the first Equals call.
            if (dbType.Equals(typeof(int)) || dbType.Equals(typeof(short)))
                poleDbType = OleDbType.Integer;
            else if (dbType.Equals(typeof(bool)))
                poleDbType = OleDbType.Boolean;
            else if (dbType.Equals(typeof(decimal)))
                poleDbType = OleDbType.Decimal;
            else
                poleDbType = OleDbType.VarChar;

            // The size and source column are passed through unchecked.
            return new OleDbParameter(paraterName, poleDbType, size, sourceColumn);
        }
    }
}
