using System.Data;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    /// <summary>
    /// This class is used for switching between MySql and SQLite database command in download class
    /// Just class methods of base classes
    /// </summary>
    public static class DatabaseManager
    {
        #region Global Variables

        /// <summary>
        /// Holds a single snapshot, so a second save overwrites the first. Restoring before any
        /// save sets false and nulls.
        /// </summary>
        private static (bool, string, string, string) settings;

        public static string SQLiteSourcePath { get; set; }

        public static bool IsLocalDatabase { get; set; }

        #region Local Database

        /// <summary>
        /// Keeps the database choice together with the instrument, so a later restore brings back
        /// all four values at once.
        /// </summary>
        public static void SaveCurrentSettings()
        {
            settings = (IsLocalDatabase, SQLiteSourcePath, PrepASH.IP, PrepASH.Name);
        }

        public static void RestoreSavedSettings()
        {
            (bool isLocal, string qlite, string ip, string name) = settings;
            IsLocalDatabase = isLocal;
            SQLiteSourcePath = qlite;
            PrepASH.IP = ip;
            PrepASH.Name = name;
        }

        #endregion Local Database

        #endregion Global Variables

        /// <summary>Executes a query on a MySql or SQLite database without result</summary>
        public static void ExecuteNonQuery(in string query)
        {
            // The backend is chosen on every call from the current IsLocalDatabase value.
            if (IsLocalDatabase)
            {
                SQLiteAccess.ExecuteNonQuery(in query);
            }
            else
            {
                MySqlAccess.ExecuteNonQuery(in query);
            }
            Application.DoEvents();
        }

        /// <summary>Check in a MySql or SQLite database if a table exits</summary>
        public static bool CheckIfTableExists(in string tableName)
        {
            if (IsLocalDatabase)
            {
                return SQLiteAccess.CheckIfTableExists(in tableName);
            }
            return MySqlAccess.CheckIfTableExists(in tableName);
        }

        /// <summary>Cteate a Datatable with a query from a given MySql or SQLite database</summary>
        public static DataTable Get_DataTable(in string query)
        {
            DataTable data = new DataTable();

            if (IsLocalDatabase)
            {
                SQLiteAccess.GetDataTable(in query, ref data);
            }
            else
            {
                MySqlAccess.GetDataTable(in query, ref data);
            }
            // Handles pending window messages after each query so the form keeps repainting.
            Application.DoEvents();

            // Int32 columns come back as Int64 whichever backend answered.
            return ConvertIntColumnsToInt64(data);
        }

        /// <summary>
        /// Clone copies only the schema. Column types can be changed only while the table holds no
        /// rows, so the types are set before the rows are imported. ImportRow then converts the
        /// values, so 42 stored as int becomes 42 as long.
        /// </summary>
        private static DataTable ConvertIntColumnsToInt64(DataTable originalTable)
        {
            // Erstelle eine neue Tabelle basierend auf der Struktur der Originaltabelle
            DataTable convertedTable = originalTable.Clone();

            // Ändere die Datentypen der Spalten in der neuen Tabelle
            foreach (DataColumn column in originalTable.Columns)
            {
                if (column.DataType == typeof(int))
                {
                    convertedTable.Columns[column.ColumnName].DataType = typeof(long);
                }
            }

            // Füge alle Zeilen von der Originaltabelle in die neue Tabelle ein
            foreach (DataRow row in originalTable.Rows)
            {
                convertedTable.ImportRow(row);
            }

            return convertedTable;
        }
    }
}
