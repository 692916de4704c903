/*
 * Lets the user pick a measuring method and loads what a weighing needs about it. The candidate
 * list comes from the method table, filtered by status, the current user, method type and the
 * hardware options stored in the system hardware table. It is shown in a dialog. On OK, the name
 * and full information for the chosen id are loaded, and the code works out whether a second tare
 * weighing applies. The result is true only when the chosen method has at least one information
 * row.
 */
using prepDATA20.Forms;
using prepDATA20.Utility;
using System.Data;
using System.Linq;

namespace prepDATA20.Module.Tools.WeighingTool.Source
{
    public class SelectMethod
    {
        private DatabaseData databaseData;

        public SelectMethod(DatabaseData db)
        {
            databaseData = db;
        }

        /// <summary>
        /// On cancel, returns false with the outputs left at null, empty and false.
        /// </summary>
        public bool Select(out DataTable dtMethodinformation, out string methodName, out string methodId, out bool hasTare2)
        {
            dtMethodinformation = null;
            methodName = methodId = string.Empty;
            hasTare2 = false;
            DataTable dtSelection = GetDtSelection();
            string caption = "Select Method";
            // dtSelection is null when no method passes the filters, and the dialog receives it as
            // is.
            var frmSelectMethod = new frmSelectMethod(in dtSelection, in caption);
            if (frmSelectMethod.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                methodId = frmSelectMethod.ReturnValueMethodId;
                methodName = GetMethodName(methodId);
                dtMethodinformation = GetDtMethodinformation(methodId);
                hasTare2 = HasTare2(dtMethodinformation);
                return dtMethodinformation.Rows.Count > 0;
            }
            return false;
        }

        /// <summary>
        /// True if any row has type "coal" and moistureSteps equal to 0; a null or empty table
        /// gives false. Field&lt;long&gt; requires the column to hold 64-bit integers.
        /// </summary>
        private bool HasTare2(DataTable dt)
        {
            if (dt == null || dt.Rows.Count == 0)
            {
                return false;
            }

            return dt.AsEnumerable().Any(row =>
                row.Field<string>("methodTyp") == "coal" &&
                row.Field<long>("moistureSteps") == 0);
        }

        private DataTable GetDtSelection()
        {
            var dtSystemHardwareinformation = databaseData.GetDtSystemHardwareinformation();
            var dt = databaseData.GetDtMethodinformation();

            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }

            // Each option is true only when the hardware table has a row with that id whose value
            // is exactly "true"; a missing row counts as false.
            bool hasCoal = IsIdValueTrue(dtSystemHardwareinformation, 63);
            bool hasFan = IsIdValueTrue(dtSystemHardwareinformation, 8);
            bool hasGas = IsIdValueTrue(dtSystemHardwareinformation, 7);

            // Must run before the filter below, which reads the gas column this adds.
            AddGas(dt);

            // Together with the author filters, the PRODUCTION user sees only PRODUCTION methods,
            // SERVICE sees only SERVICE methods, and every other user sees neither.
            bool isProduction = databaseData.GetUser() == "PRODUCTION";
            bool isService = databaseData.GetUser() == "SERVICE";

            // A row passes only if its status is 1 and its type is neither temperature nor glow.
            // For each hardware option that is absent, the row must also not need it: a cooling
            // time needs the fan, type coal needs coal, and a non-zero gas value needs gas.
            var filteredRows = dt.AsEnumerable()
                .Where(row => row.Field<long>("status") == 1)
                .Where(row => isProduction ? row.Field<string>("author") == "PRODUCTION" : row.Field<string>("author") != "PRODUCTION")
                .Where(row => isService ? row.Field<string>("author") == "SERVICE" : row.Field<string>("author") != "SERVICE")
                .Where(row => row.Field<string>("methodTyp") != "temperature")
                .Where(row => row.Field<string>("methodTyp") != "glow")
                .Where(row => hasFan || row.Field<long>("coolingTime") == 0)
                .Where(row => hasCoal ||
                    row.Field<string>("methodTyp") != "coal")
                .Where(row => hasGas || row.Field<long>("gas") == 0)
                .ToList();

            // CopyToDataTable throws on an empty sequence, so when no row matches the result is
            // null.
            DataTable result = filteredRows.Any() ? filteredRows.CopyToDataTable() : null;
            
            // Convert creationDate from Unix timestamp to local time
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref result, keepOriginal: true);
            
            return result;
        }

        private bool IsIdValueTrue(DataTable dt, int id)
        {
            return dt.AsEnumerable()
                .Where(row => row.Field<long>("id") == id)
                .Select(row => row.Field<string>("value"))
                .FirstOrDefault() == "true";
        }

        /// <summary>
        /// Gives each method the gas value from its row in the table returned by GetDtStep("1",
        /// "1"). A method with no matching row gets 0 from FirstOrDefault. Columns.Add throws if a
        /// gas column already exists.
        /// </summary>
        private void AddGas(DataTable dt)
        {
            dt.Columns.Add("gas", typeof(long));
            var dtStep1 = databaseData.GetDtStep("1", "1");
            foreach (DataRow row in dt.Rows)
            {
                string methodId = row["methodId"].ToString();
                long gas = dtStep1.AsEnumerable()
                    .Where(r => r.Field<string>("methodId") == methodId)
                    .Select(r => r.Field<long>("gas"))
                    .FirstOrDefault();
                row["gas"] = gas;
            }
        }

        /// <summary>
        /// Returns the name from the method's first row with status 1, or null if there is none.
        /// </summary>
        private string GetMethodName(string methodId)
        {
            return databaseData.GetDtMethodinformation(methodId)
                .AsEnumerable()
                .Where(row => row.Field<long>("status") == 1)
                .Select(row => row.Field<string>("methodName"))
                .FirstOrDefault();
        }

        private DataTable GetDtMethodinformation(string methodId)
        {
            return databaseData.GetDtMethodinformation(methodId);
        }
    }
}
