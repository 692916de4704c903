using prepDATA20.Properties;
using prepDATA20.Utility;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static SessionLogger;

namespace prepDATA20.Module
{
    /// <summary>
    /// The <see cref="ResultEditor"/> is a tool that can edit the results for protocol, report and export.
    /// </summary>
    internal static class ResultEditor
    {
        // ##### Private Fields #####

        private static DataGridView dgv;
        /// <summary>
        /// Refresh assigns this, and the grid builders read it.
        /// </summary>
        private static DataManager dataManager;

        // ##### Private Fields #####

        public static string[] columnNames = new string[] { "stepNr", "stepTyp", "stepTypName", "coalResultTyp", "resultName", "resultCalculationMode", "resultUnit", "resultBase", "resultCalculation" };


        /// <summary>
        /// changes the state of the cell and activates the change event directly
        /// </summary>
        /// <param name="dgv">Reffered member is the current DataGridView object.</param>
        /// <param name="e">Input parameter of type EventArgs.</param>
        public static void CurrentCellDirtyStateChanged(ref DataGridView dgv, EventArgs e)
        {
            if (dgv.IsCurrentCellDirty)
            {
                // Only typing in resultName is held back. All other cells commit on each change.
                if (dgv.CurrentCell?.OwningColumn?.Name != "resultName")
                {
                    dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }


        /// <summary>
        /// get a dataTable for the report
        /// </summary>
        public static DataTable GetDtReport() => DataGridViewExtensions.GetDtReport(dgv);


        /// <summary>
        /// gets a dataTable for the excelfile 
        /// </summary>
        public static DataTable GetDtExcel() => DataGridViewExtensions.GetDtExcel(dgv);


        /// <summary>
        /// gets the dataTable for the excel export
        /// </summary>
        public static DataTable Get_DataTable()
        {
            // The returned table is always named "dtMethodResult".
            return DataGridViewExtensions.GetDataTable(dgv, false, true).SetTableName("dtMethodResult");

        }


        /// <summary>
        /// Refresh content of this class.
        /// </summary>
        /// <param name="dm">current DataManager object</param>
        /// <param name="refDgv">current DataGridView object</param>
        public static void Refresh(ref DataManager dm, ref DataGridView refDgv)
        {
            // The name check runs before the fields are assigned, so a foreign grid leaves the
            // previous grid and manager in place.
            if (dm.IsLiveWatchData() || refDgv.Name != "dgvResultEditor") return;


            // ##### Create a new ResultEditor table when changes applied to the other program parts #####
            dgv = refDgv;
            dataManager = dm;

            try
            {
                Refresh_DataGridView();
                AdjustDGVSizeToFitRows();
            }
            catch (Exception ex)
            {
                LogError(ex, "An error occurred while refreshing the resulteditor dgv.");
            }
        }



        /// <summary>
        /// Gets the string of the different units.
        /// </summary>
        /// <param name="unit">name of the unit.</param>
        /// <returns>Unit as string.</returns>
        public static string GetUnitSymbol(string unit)
        {
            // Anything other than "percent" or "permill", including empty text, maps to "g".
            switch (unit)
            {
                case "percent":
                    return "%";
                case "permill":
                    return "‰";
                default:
                    return "g";
            }
        }


        /// <summary>
        /// Gets the value of the different unit strings .
        /// </summary>
        /// <param name="symbol">unit symbol as string.</param>
        /// <returns>Unit as string.</returns>
        public static string GetUnitFromSymbol(string symbol)
        {
            // Any symbol other than "%" or "‰", including empty text, maps to "g". For example,
            // "%" gives "percent" and GetUnitSymbol turns it back into "%".
            switch (symbol)
            {
                case "%":
                    return "percent";
                case "‰":
                    return "permill";
                default:
                    return "g";
            }
        }


        private static void Refresh_DataGridView()
        {
            bool isCoal = dataManager.IsMethodTypCoal();

            dgv.Columns.Clear();
            dgv.Rows.Clear();

            // The column set and order are the same as in ResultEditorAdditional, so both grids
            // export the same layout.
            DataGridViewExtensions.Add_CheckBoxColumn(dgv, "selected", isCoal ? "ASTM" : "Method", 80);
            DataGridViewExtensions.Add_TextColumn(dgv, "coalResultTyp", "Coal Result Type", 50, 50, false);
            DataGridViewExtensions.Add_TextColumn(dgv, "resultName", "Result Name", 220, 220, true);
            DataGridViewExtensions.Add_TextColumn(dgv, "resultCalculationMode", "Calculation Mode", 130, 130, true);
            DataGridViewExtensions.Add_TextColumn(dgv, "resultUnit", "Unit", 60, 60, true);
            DataGridViewExtensions.Add_TextColumn(dgv, "stepNr", "Step", 50, 50, !isCoal);
            DataGridViewExtensions.Add_TextColumn(dgv, "stepTyp", "Step", 50, 50, false);
            DataGridViewExtensions.Add_TextColumn(dgv, "stepTypName", "Step", 90, 90, isCoal);
            DataGridViewExtensions.Add_TextColumn(dgv, "resultBase", "Relative to", 100, 100, true);
            DataGridViewExtensions.Add_TextColumn(dgv, "resultCalculation", "Calculation", 120, 120, true);

            dgv.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle() { Font = new Font(dgv.Font, FontStyle.Bold) };
            dgv.ScrollBars = ScrollBars.Both;

            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dgv.Columns["resultCalculation"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgv.ColumnHeadersDefaultCellStyle.Padding = new Padding(5, 0, 0, 0);
            dgv.NotSortable();


            foreach (DataRow dr in Get_DtDgvResultEditor().Rows)
            {
                string coalResultTyp = dr["coalResultTyp"].ToString();
                string resultName = dr["resultName"].ToString();
                string resultCalculationMode = dr["resultCalculationMode"].ToString();
                string resultUnit = GetUnitSymbol(dr["resultUnit"].ToString());
                string stepNr = dr["stepNr"].ToString();
                string stepTyp = dr["stepTyp"].ToString();
                // Non-coal rows get an empty step type name.
                string stepTypName = isCoal ? Coal.MapStepTypToName(stepTyp) : "";
                string resultBase = dr["resultBase"].ToString();
                string resultCalculation = dr["resultCalculation"].ToString();

                dgv.Rows.Add(true, coalResultTyp, resultName, resultCalculationMode, resultUnit, stepNr, stepTyp, stepTypName, resultBase, resultCalculation);
                int idx = dgv.Rows.Count - 1;

                // Starting at 1 leaves only the "selected" checkbox editable in each loaded row.
                for (int i = 1; i < dgv.Columns.Count; i++)
                {
                    dgv.Rows[idx].Cells[i].ReadOnly = true;
                }
            }
        }



        private static DataTable Get_DtDgvResultEditor()
        {
            return (dataManager.IsMethodTypCoal() ? Coal.Get_DtCoalResults(dataManager, columnNames) : Get_DtStepResults()).SetTableName("dtDgvResultEditor");
        }


        /// <summary>
        /// Changes the table in place and returns the same instance. "resultCalculationMode" must
        /// be a string column for Field&lt;string&gt;.
        /// </summary>
        public static DataTable RemoveStepNrFreeResult(this DataTable dt)
        {
            foreach (DataRow row in dt.AsEnumerable().Where(row => row.Field<string>("resultCalculationMode") == "free"))
            {
                row["stepNr"] = DBNull.Value;
            }

            return dt;
        }


        private static DataTable Get_DtStepResults()
        {
            DataTable dt = dataManager.GetDtStep();

            dt.AddColumnsIfNotExist(columnNames);

            // CopyToDataTable throws on an empty sequence, hence the Any check. "result" must be a
            // non-null Int64 in every row.
            if (dt.AsEnumerable().Any(row => row.Field<long>("result") > 0))
            {
                return dt.AsEnumerable().Where(row => row.Field<long>("result") > 0).CopyToDataTable().DefaultView.ToTable(false, columnNames);
            }

            return dt.Clone().DefaultView.ToTable(false, columnNames);
        }




        private static void AdjustDGVSizeToFitRows()
        {
            // Turning off the add-row keeps the placeholder row out of the measured height.
            dgv.AllowUserToAddRows = false;
            dgv.ScrollBars = ScrollBars.None;

            int height = dgv.Rows.GetRowsHeight(DataGridViewElementStates.Visible);

            // Add header height if visible
            if (dgv.ColumnHeadersVisible)
            {
                height += dgv.ColumnHeadersHeight;
            }
            // 20 px of slack are added. For example, 5 rows of 22 px and a 23 px header give 110 +
            // 23 + 20 = 153.
            height += 20;

            // Set DGV height based on visible rows
            dgv.Height = height;

            // Show vertical scrollbar if desired height exceeds container
            if (height > dgv.ClientSize.Height)
            {
                dgv.ScrollBars = ScrollBars.Vertical;
                return;
            }

            dgv.ScrollBars = ScrollBars.None;
        }
    }
}
