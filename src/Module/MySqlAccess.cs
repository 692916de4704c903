/*
 * Opens connections to the methodsampleresult MySQL database and runs commands on it. Each helper
 * opens a new connection through GetMySqlConnection, uses it for a single command and disposes it.
 * The query helpers connect to the server held in PrepASH.IP, while HasConnection takes the server
 * as an argument. Connection errors propagate from Open; only HasConnection turns them into false.
 */
using MySqlConnector;
using System;
using System.Data;

namespace prepDATA20.Module
{
    public static class MySqlAccess
    {
        // Get MySql Connection
        public static MySqlConnection GetMySqlConnection(string server)
        {
            // Connects with a fixed account and database and a 5-second connect timeout; the SSL
            // mode comes from the application settings.
            MySqlConnection connection = new MySqlConnection(new MySqlConnectionStringBuilder
                {
                    Server = server,
                    UserID = "prepdata",
                    Database = "methodsampleresult",
                    Port = 3306,
                    Password = "YOUR_DB_PASSWORD",
                    SslMode = Properties.Settings.Default.sslMode,
                    AllowPublicKeyRetrieval = true,
                    ConnectionTimeout = 5, // seconds
                }.ToString());
            // Open throws when the server can't be reached; on success the returned connection is
            // open and the caller must dispose it.
            connection.Open();
            return connection;
        }

        // Check Server Connection
        public static bool HasConnection(string server)
        {
            try
            {
                // Any exception while connecting or checking is caught below and reported as
                // false.
                using (var connection = GetMySqlConnection(server))
                {
                    // 'Database' -> see getMySqlConnection
                    if (connection?.Database != "methodsampleresult") return false;
                }
            }
            catch (Exception) { return false; }

            return true;
        }

        // Execute Query
        public static bool GetDataTable(in string query, ref DataTable dt)
        {
            using (var connection = GetMySqlConnection(PrepASH.IP))
            {
                if (connection == null) return false;
                using (var cmd = new MySqlCommand(query, connection))
                using (var da = new MySqlDataAdapter(cmd))
                {
                    // Fill adds the result rows to the caller's table, so rows already in it are
                    // kept.
                    da.Fill(dt);
                }
            }
            return true;
        }
        public static bool ExecuteNonQuery(in string query)
        {
            using (var connection = GetMySqlConnection(PrepASH.IP))
            {
                if (connection == null) return false;
                using (var cmd = new MySqlCommand(query, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            return true;
        }

        // Check if table exists
        public static bool CheckIfTableExists(in string tableName)
        {
            using (var connection = GetMySqlConnection(PrepASH.IP))
            {
                if (connection == null) return false;
                // The table name and schema are passed as parameters, and the schema is the
                // connection's current database.
                string query = "SELECT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @tableName) AS TableExists;";
                using (var cmd = new MySqlCommand(query, connection))
                {
                    cmd.Parameters.AddWithValue("@schema", connection.Database);
                    cmd.Parameters.AddWithValue("@tableName", tableName);
                    // EXISTS yields 1 or 0, so the result is true only when the table is present.
                    return Convert.ToInt32(cmd.ExecuteScalar()) == 1;
                }
            }
        }
    }
}
