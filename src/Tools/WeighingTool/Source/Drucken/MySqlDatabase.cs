/*
 * Gives the label-printing code access to the database: each query opens its own connection from
 * the labelPrintDatabase setting, fills a DataTable and closes the connection again. LoadData is
 * the entry point that loads the network paths.
 */
using MySqlConnector;
using System;
using System.Data;

namespace prepDATA20.Tools.WeighingTool.Source.Drucken
{
    public static class MySqlDatabase
    {
        /// <summary>
        /// Opens a new connection on every call with a 5 second connect timeout. The caller must
        /// dispose it. Server, database and account come from the setting labelPrintDatabase.
        /// </summary>
        private static MySqlConnection GetMySqlConnection()
        {
            var connectionString = new MySqlConnectionStringBuilder(Properties.Settings.Default.labelPrintDatabase)
            {
                ConnectionTimeout = 5
            };
            var conn = new MySqlConnection(connectionString.ToString());
            conn.Open();

            return conn;
        }

        /// <summary>
        /// Runs the query text as given, with no parameters. Fill adds the rows to dt, and the
        /// adapter, command and connection are disposed in that order.
        /// </summary>
        public static void GetDataTable(in String query, DataTable dt)
        {
            using (var conn = GetMySqlConnection())
            {
                using (var com = new MySqlCommand(query, conn))
                {
                    using (var ada = new MySqlDataAdapter(com))
                    {
                        ada.Fill(dt);
                    }
                }
            }
        }

        /// <summary>
        /// Any failure is logged and rethrown as a new exception whose message joins the German
        /// text and the inner message. The original exception is not attached.
        /// </summary>
        public static void LoadData()
        {
            try
            {
                NetzwerkPfade.Laden();
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, $"An error occurred while reading from MySQLDatabase.");
                throw new Exception($"Lesen von MySqlDatenbank ist fehlgeschlagen!\r\n{ex.Message}");
            }
        }
    }
}
