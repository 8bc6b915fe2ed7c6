/*
 * Runs one round trip against a database through a DBProviderBase. It opens a single connection
 * from the provider's connection string and runs every command on it: creating table Items,
 * inserting two rows inside a transaction, printing them through a data reader, counting them
 * through a data adapter, and dropping the table.
 */
#region

using System;
using System.Data;

using DAL.Core;

#endregion

namespace DAL.Access.Example {
    /// <summary>Uses a DBProviderBase to write, read and drop a table Items.</summary>
    public static class Program {
        public static void Main(string[] args) {
            // If a command-line argument is given, it replaces the default Access connection
            // string.
            DBProviderBase provider = new DBProvider(args.Length > 0
                ? args[0]
                : "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=example.accdb");

            using var connection = provider.CreateConnection(provider.ConnectionString);
            connection.Open();
            provider.CreateCommand("CREATE TABLE Items (Name VARCHAR(50), Qty INTEGER)", connection)
                    .ExecuteNonQuery();

            using (var transaction = connection.BeginTransaction()) {
                var insert = provider.CreateCommand("INSERT INTO Items (Name, Qty) VALUES (@Name, @Qty)",
                                                    connection, transaction);
                // Both parameters are made and added once, and the loop only changes their values
                // before each execute, so the one command runs once per row.
                var name = provider.CreateParameter("@Name", typeof(string), 50, "Name");
                var qty = provider.CreateParameter("@Qty", typeof(int), 4, "Qty");
                insert.Parameters.Add(name);
                insert.Parameters.Add(qty);
                foreach (var (itemName, itemQty) in new[] { ("apples", 3), ("pears", 5) }) {
                    name.Value = itemName;
                    qty.Value = itemQty;
                    insert.ExecuteNonQuery();
                }
                // Without Commit, disposing the transaction at the end of the using block would
                // roll both inserts back.
                transaction.Commit();
            }

            var select = provider.CreateCommand("SELECT Name, Qty FROM Items", connection);
            using (var reader = provider.CreateDataReader(select)) {
                while (reader.Read()) Console.WriteLine($"{reader["Name"]}: {reader["Qty"]}");
            }

            var dataSet = new DataSet();
            // The connection is already open, so Fill leaves it open for the DROP that follows.
            provider.CreateDataAdapter("SELECT * FROM Items", connection).Fill(dataSet);
            Console.WriteLine($"{dataSet.Tables[0].Rows.Count} rows");

            provider.CreateCommand("DROP TABLE Items", connection).ExecuteNonQuery();
        }
    }
}
