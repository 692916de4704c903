/*
 * Holds paths read from the database table pfade and looked up by their Bezeichnung column.
 */
using System;
using System.Data;
using System.Linq;

namespace prepDATA20.Tools.WeighingTool.Source.Drucken
{
    internal static class NetzwerkPfade
    {
        public static string Drucker_TS { get; private set; } = string.Empty;

        /// <summary>
        /// Drucker_TS is assigned only after the query has succeeded, so after a failure it keeps
        /// its previous value.
        /// </summary>
        public static void Laden()
        {
            var dt = Get_DtNetzwerkPfade();
            Drucker_TS = GetPfad("Drucker TS Eichraum", dt);
        }

        /// <summary>
        /// Matches Bezeichnung exactly and case-sensitively. The first matching row's Pfad is
        /// returned, or null when no row matches.
        /// </summary>
        private static String GetPfad(string bezeichnung, DataTable dt)
        {
            return dt.AsEnumerable().Where(row => row.Field<string>("Bezeichnung") == bezeichnung)
                     .Select(row => row.Field<string>("Pfad")).FirstOrDefault();
        }

        /// <summary>
        /// Errors are logged and rethrown as an ArgumentException with a fixed message.
        /// </summary>
        private static DataTable Get_DtNetzwerkPfade()
        {
            var table = new DataTable();
            try
            {
                var query = $@"SELECT * FROM pfade";
                MySqlDatabase.GetDataTable(in query, table);
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, $"An error occurred while loading the network paths.");
                throw new ArgumentException("Failed to read network paths from the database.");
            }
            return table;
        }

    }
}
