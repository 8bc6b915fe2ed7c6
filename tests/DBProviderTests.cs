/*
 * xUnit tests that run a DBProvider against a throwaway database. They cover opening connections,
 * rollback, CommandBehavior.CloseConnection, the error raised for a missing table, DataSet
 * filling, parameter binding, the CLR-to-OleDbType rule and the refusal of a foreign connection.
 * The constructor seeds the table through the same Command and Execute helpers the tests use.
 */
#region

using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

using DAL.Core;

using Microsoft.Data.Sqlite;

using Xunit;

#endregion

namespace DAL.Access.Tests {
    /// <summary>Each test has its own new database with a table Items holding (a, 1) and (b, 2).</summary>
    public class DBProviderTests {
        /// <summary>
        /// xUnit builds a new instance for each test, so this initializer runs each time and the
        /// Guid gives every test its own file.
        /// </summary>
        private readonly DBProviderBase provider = new DBProvider(
            "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Path.GetTempPath() + Guid.NewGuid() + ".accdb");

        public DBProviderTests() {
            using var connection = Open();
            Execute(connection, null, "CREATE TABLE Items (Name VARCHAR(50), Qty INTEGER)");
            Execute(connection, null, "INSERT INTO Items (Name, Qty) VALUES (@P0, @P1)", "a", 1);
            Execute(connection, null, "INSERT INTO Items (Name, Qty) VALUES (@P0, @P1)", "b", 2);
        }

        private IDbConnection Open() {
            var connection = provider.CreateConnection(provider.ConnectionString);
            connection.Open();
            return connection;
        }

        private IDbCommand Command(IDbConnection connection, IDbTransaction transaction, string sql,
                                   params object[] values) {
            var command = provider.CreateCommand(sql, connection, transaction);
            for (var i = 0; i < values.Length; i++) {
                // Parameters are named @P0, @P1 and so on in argument order. Each is typed from
                // its value's runtime type, with size 50 and no source column. A null value would
                // fail at GetType.
                var parameter = provider.CreateParameter("@P" + i, values[i].GetType(), 50, null);
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private int Execute(IDbConnection connection, IDbTransaction transaction, string sql,
                            params object[] values) => Command(connection, transaction, sql, values).ExecuteNonQuery();

        [Fact]
        public void CreateConnectionOpens() {
            using var connection = Open();
            Assert.Equal(ConnectionState.Open, connection.State);
        }

        [Fact]
        public void RolledBackChangeIsGone() {
            using var connection = Open();
            using (var transaction = connection.BeginTransaction()) {
                // DELETE reports both seeded rows as affected; the rollback must then restore
                // them, which the count below checks.
                Assert.Equal(2, Execute(connection, transaction, "DELETE FROM Items"));
                transaction.Rollback();
            }
            var count = provider.CreateCommand("SELECT COUNT(*) FROM Items", connection).ExecuteScalar();
            // Convert.ToInt32 accepts whatever integer type the provider returns for COUNT(*).
            Assert.Equal(2, Convert.ToInt32(count));
        }

        [Fact]
        public void DataReaderReadsRowsAndClosesConnection() {
            // There is no using here because CommandBehavior.CloseConnection should close this
            // connection when the reader is disposed, which the last assert checks.
            var connection = Open();
            var command = provider.CreateCommand("SELECT Name FROM Items ORDER BY Qty", connection);
            using (var reader = provider.CreateDataReader(command, CommandBehavior.CloseConnection)) {
                Assert.True(reader.Read());
                Assert.Equal("a", reader.GetString(0));
                Assert.True(reader.Read());
                Assert.Equal("b", reader.GetString(0));
                Assert.False(reader.Read());
            }
            Assert.Equal(ConnectionState.Closed, connection.State);
        }

        [Fact]
        public void DataReaderOnMissingTableThrowsPlainException() {
            using var connection = Open();
            var command = provider.CreateCommand("SELECT * FROM Missing", connection);
            // Assert.Throws matches the exact type, so an OleDbException or any other subclass of
            // Exception fails this test. The message must also name the table.
            Assert.Contains("Missing", Assert.Throws<Exception>(() => provider.CreateDataReader(command)).Message);
        }

        [Fact]
        public void DataAdapterFillsDataSet() {
            var dataSet = new DataSet();
            // With the connection-string overload, the adapter opens and closes its own connection
            // during Fill.
            provider.CreateDataAdapter("SELECT * FROM Items", provider.ConnectionString).Fill(dataSet);
            Assert.Equal(2, dataSet.Tables[0].Rows.Count);
        }

        [Fact]
        public void BoundParameterSelectsRow() {
            using var connection = Open();
            Assert.Equal("b", Command(connection, null, "SELECT Name FROM Items WHERE Qty = @P0", 2).ExecuteScalar());
        }

        [Theory]
        [InlineData(typeof(int), OleDbType.Integer)]
        [InlineData(typeof(short), OleDbType.Integer)]
        [InlineData(typeof(bool), OleDbType.Boolean)]
        [InlineData(typeof(decimal), OleDbType.Decimal)]
        [InlineData(typeof(long), OleDbType.VarChar)]
        public void ParameterTypeRule(Type type, OleDbType expected) {
            // The cast also requires the provider to return an OleDbParameter; any other class
            // throws InvalidCastException here.
            Assert.Equal(expected, ((OleDbParameter) provider.CreateParameter("@P", type, 4, "P")).OleDbType);
        }

        [Fact]
        public void OtherProvidersConnectionFailsWithInvalidCast() {
            using var connection = new SqliteConnection("Data Source=:memory:");
            // A connection of another provider's class must be refused with InvalidCastException
            // when the command is created.
            Assert.Throws<InvalidCastException>(() => provider.CreateCommand("SELECT 1", connection));
        }
    }
}
