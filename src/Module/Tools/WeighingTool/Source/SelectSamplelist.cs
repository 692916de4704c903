/*
 * Lets the user pick an active sample list that fits a plate and returns its rows, name and id.
 * Select parses the plate's sample count, then GetDtSelection filters the sample list information
 * to lists that fit that count and that the current user may see. The result is shown in a
 * selection dialog. Only when the dialog returns OK are the chosen list's rows and name loaded by
 * id through the shared DatabaseData.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using prepDATA20.Utility;

namespace prepDATA20.Module.Tools.WeighingTool.Source
{
    public class SelectSamplelist
    {
        private DatabaseData databaseData;
        public SelectSamplelist(DatabaseData db)
        {
            databaseData = db;
        }

        public bool Select(in string samplePlate, out DataTable dtSamplelist, out string samplelistName, out string samplelistId)
        {
            // All outputs are set first, so every false return leaves an empty table and empty
            // name and id.
            dtSamplelist = new DataTable();
            samplelistId = samplelistName = string.Empty;

            // A plate value that is not a whole number returns false without opening the dialog.
            if (!long.TryParse(samplePlate, out long plateSampleCount))
            {
                return false;
            }

            //prepare list of selectable samplelist and open view samplelist dialog
            DataTable dtSelectable = GetDtSelection(plateSampleCount);
            string title = "Select Sample List to Import";

            using (frmSelectSamplelist dlgSl = new frmSelectSamplelist(in dtSelectable, in title))
            {
                if(dlgSl.ShowDialog() == DialogResult.OK)
                { 
                    samplelistId = dlgSl.ReturnValueSamplelistId;
                    dtSamplelist = GetDtSamplelist(samplelistId);
                    // Returns true even if GetSamplelistName finds no active entry and gives null.
                    samplelistName = GetSamplelistName(samplelistId);

                    return true;
                }
            }

            return false;
        }

        private DataTable GetDtSelection(long plateSampleCount)
        {
            DataTable dtSamplelistInformation = databaseData.GetDtSamplelistinformation();
            DataTable dtSamplelist = databaseData.GetDtSamplelist();

            // compare current user to setting user
            bool isProduction = databaseData.GetUser() == "PRODUCTION";
            bool isService = databaseData.GetUser() == "SERVICE";

            // Create a lookup to find the max 'Position' for each 'samplelistId'
            var maxPositions = dtSamplelist
                .AsEnumerable()
                .GroupBy(row => row.Field<string>("samplelistId"))
                .ToDictionary(g => g.Key, g => g.Max(row => row.Field<long>("position")));

            // Filter the 'dtSamplelistInformation' DataTable based on the conditions specified
            List<DataRow> filteredRows = dtSamplelistInformation
                .AsEnumerable()
                .Where(dr =>
                    maxPositions.TryGetValue(dr["samplelistId"].ToString(), out long position) && position <= plateSampleCount && dr.Field<long>("status") == 1)
                .Where(row => isProduction
                    ? row.Field<string>("author") == "PRODUCTION"
                    : row.Field<string>("author") != "PRODUCTION")
                .Where(row => isService
                    ? row.Field<string>("author") == "SERVICE"
                    : row.Field<string>("author") != "SERVICE")
                .ToList();

            // CopyToDataTable cannot be called on an empty row set, so no matching lists yields
            // null instead of a table.
            DataTable dtSelectable = filteredRows.Any() ? filteredRows.CopyToDataTable() : null;
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dtSelectable);

            return dtSelectable;
        }
        private DataTable GetDtSamplelist(string id)
        {
            return databaseData.GetDtSamplelist(id);
        }
        private string GetSamplelistName(string id)
        {
            // Only rows with status 1 give a name; the first match is returned, or null when there
            // is none.
            var infoRows = from row in databaseData.GetDtSamplelistinformation(id).AsEnumerable()
                           where row.Field<long>("status") == 1
                           select row.Field<string>("samplelistName");

            return infoRows.FirstOrDefault();
        }
    }
}
