/*
 * Opens connections to the SQLite file at DatabaseManager.SQLiteSourcePath, creating the file when
 * it is missing, and runs each query on its own fresh connection that is disposed afterwards. No
 * exceptions are caught, so GetDataTable and ExecuteNonQuery return true whenever they return at
 * all.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace prepDATA20.Module
{
    public static class SQLiteAccess
    {
        public static SQLiteConnection GetSQLiteConnection()
        {
            SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder
            {
                DataSource = DatabaseManager.SQLiteSourcePath,
                ReadOnly = false,
                Version = 3,
                WaitTimeout = 1000
            };

            if (!File.Exists(sb.DataSource))
            {
                SQLiteConnection.CreateFile(sb.DataSource);
            }

            SQLiteConnection sqliteCon = new SQLiteConnection(sb.ConnectionString, true);
            // The connection is returned already open, and the caller owns it and must dispose it.
            sqliteCon.Open();
            return sqliteCon;
        }

        /// <summary>
        /// Fill appends rows to the table passed in, so a reused dt keeps its earlier rows.
        /// </summary>
        public static bool GetDataTable(in string query, ref DataTable dt)
        {
            using (SQLiteConnection conn = GetSQLiteConnection())
            using (SQLiteCommand cmd = new SQLiteCommand(query, conn))
            using (SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(cmd))
                dataAdapter.Fill(dt);

            return true;
        }

        public static bool ExecuteNonQuery(in string query)
        {
            using (SQLiteConnection conn = GetSQLiteConnection())
            using (SQLiteCommand cmd = new SQLiteCommand(query, conn))
                cmd.ExecuteNonQuery();

            return true;
        }

        public static bool CheckIfTableExists(in string tableName)
        {
            using (SQLiteConnection conn = GetSQLiteConnection())
            using (SQLiteCommand cmd = new SQLiteCommand("SELECT EXISTS (SELECT 1 FROM sqlite_master WHERE type='table' AND name = @tableName) AS TableExists;", conn))
            {
                cmd.Parameters.AddWithValue("@tableName", tableName);
                // SELECT EXISTS yields 1 or 0, and only 1 counts as present.
                return Convert.ToInt32(cmd.ExecuteScalar()) == 1;
            }
        }
    }
}
