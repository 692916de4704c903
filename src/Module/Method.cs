/*
 * Builds the method-step table shown in the method grid and keeps two copies of it for export.
 * Refresh stores the DataManager and then calls GetDtDgvMethodStep. That calls GetDtMethodStep,
 * which reads steps through GetDtStep (dropping VOLATILE_0 steps) and flattens each step into
 * display strings. The result is stored in dtMethod, copied, given readable headers, stored in
 * dtDgvMethod and bound to the grid. GetDtReport returns a copy of the internal-name table and
 * GetDtExcel a copy of the renamed one, so both need a successful Refresh first; loading errors
 * are logged, not rethrown.
 */
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    static class Method
    {
        private static DataManager dataManager;
        /// <summary>
        /// Step table with internal column names, kept for the report.
        /// </summary>
        static DataTable dtMethod;
        /// <summary>
        /// Renamed copy of dtMethod that is bound to the grid and returned for Excel.
        /// </summary>
        static DataTable dtDgvMethod;

        // ╔════════════════════════════════════════╗
        // ║            PUBLIC FUNCTIONS            ║
        // ╚════════════════════════════════════════╝

        public static DataTable GetDtReport()
        {
            // Returns a copy so callers cannot change the stored table.
            return dtMethod.Copy();
        }
        
        public static DataTable GetDtExcel()
        {
            return dtDgvMethod.Copy();
        }

        // Refreshes the DataGridView with updated method steps
        public static void Refresh(ref DataGridView dgv, ref DataManager refDataManager)
        {
            dataManager = refDataManager;

            try
            {
                dtDgvMethod = GetDtDgvMethodStep();
                dgv.DataSource = dtDgvMethod;

                Set_CellStyle(ref dgv);
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while loading the method dgv.");
            }
        }


        // ╔════════════════════════════════════════╗
        // ║            PRIVATE FUNCTIONS           ║
        // ╚════════════════════════════════════════╝


        private static void Set_CellStyle(ref DataGridView dgv)
        {
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            // Create a bold version of the column header font
            dgv.ColumnHeadersDefaultCellStyle.Font = new Font(dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
            dgv.NotSortable();
            dgv.HideEmptyColumns();
        }

        /// <summary>
        /// Sums the header height and every row height, then adds a 20-pixel margin; for example a
        /// 25-pixel header and three 22-pixel rows give 25 + 66 + 20 = 111.
        /// </summary>
        public static void AdjustDgvHeightToFitContent(ref DataGridView dgv)
        {
            int totalHeight = dgv.ColumnHeadersHeight;
            
            foreach (DataGridViewRow row in dgv.Rows)
            {
                totalHeight += row.Height;
            }
            
            dgv.Height = totalHeight + 20;
        }

        private static DataTable GetDtDgvMethodStep()
        {
            dtMethod = GetDtMethodStep();
            // Renames happen on a copy so dtMethod keeps the internal names that GetDtReport
            // returns.
            DataTable dt = dtMethod.Copy();

            // When the step table is empty it is replaced by a new table without columns;
            // otherwise each of the eleven internal columns gets its display header.
            if (!dt.IsNullOrEmpty())
            {
                dt.Columns["stepNr"].ColumnName = "Step";
                dt.Columns["temperature"].ColumnName = "Temp [°C]";
                dt.Columns["time"].ColumnName = "Time [min]";
                dt.Columns["stop"].ColumnName = "Interrupt";
                dt.Columns["coverOpenAt"].ColumnName = "Cover Open at [°C]";
                dt.Columns["autoStopWeight"].ColumnName = "Autostop [mg/min]";
                dt.Columns["autoStopPercent"].ColumnName = "Autostop [%/min]";
                dt.Columns["gasTyp"].ColumnName = "Gas";
                dt.Columns["gasFlow"].ColumnName = "Gas Flow [l/min]";
                dt.Columns["scrubber"].ColumnName = "Scrubber";
                dt.Columns["resultName"].ColumnName = "Result";

            }
            else
            {
                dt = new DataTable();
            }

            dt.TableName = "dtDgvMethodStep";
            return dt;
        }

        private static DataTable GetDtMethodStep()
        {
            DataTable dt = new DataTable();
            DataTable src_dt = GetDtStep();
            // Method information supplies the default cover-opening temperature, read from its
            // first row.
            DataTable mi_dt = dataManager.GetDtMethodinformation();

            // Prepare table for Dataview
            if (!src_dt.IsNullOrEmpty())
            {
                // Every column is a string because the cells hold formatted text such as 'on',
                // 'off' or '2.5 / 3'.
                dt.Columns.AddRange(new DataColumn[] {
                    new DataColumn("stepNr", typeof(string)), new DataColumn("temperature", typeof(string)), new DataColumn("time", typeof(string)),
                    new DataColumn("stop", typeof(string)), new DataColumn("coverOpenAt", typeof(string)), new DataColumn("autoStopWeight", typeof(string)),
                    new DataColumn("autoStopPercent", typeof(string)), new DataColumn("gasTyp", typeof(string)), new DataColumn("gasFlow", typeof(string)),
                    new DataColumn("scrubber", typeof(string)), new DataColumn("resultName", typeof(string))
                });



                for (int i = 0; i < src_dt.Rows.Count; i++)
                {

                    string stepTyp = src_dt.Rows[i]["stepTyp"].ToString();
                    string stepNr = src_dt.Rows[i]["stepNr"].ToString();

                    DataRow row = dt.NewRow();
                    // Coal methods show a name mapped from stepTyp instead of the step number.
                    row["stepNr"] = dataManager.IsMethodTypCoal() ? Coal.MapStepTypToName(stepTyp) : stepNr;
                    row["time"] = src_dt.Rows[i]["time"];
                    row["temperature"] = src_dt.Rows[i]["temperature"];
                    // Defaults to off; it is switched to on below when the source stop flag is 1
                    // or 2.
                    row["stop"] = "off";

                    // Only one of the two autostop columns is filled per step, chosen by the
                    // weight unit: 'mg' fills autoStopWeight and any other unit fills
                    // autoStopPercent. Each shows the value and the time, e.g. weight 2.5 and time
                    // 3 give '2.5 / 3'.
                    if (src_dt.Rows[i]["autostop"].ToString() == "1")
                    {
                        string autoStopTime = src_dt.Rows[i]["autostopTime"].ToString();

                        if (src_dt.Rows[i]["autoStopWeightUnit"].ToString() == "mg")
                        {
                            string weight = string.Format("{0:0.0}", src_dt.Rows[i]["autostopWeight"]);
                            row["autostopWeight"] = string.Format("{0} / {1}", weight, autoStopTime);
                        }
                        else
                        {
                            string percent = string.Format("{0:0.0}", src_dt.Rows[i]["autostopPercent"]);
                            row["autoStopPercent"] = string.Format("{0} / {1}", percent, autoStopTime);
                        }

                    }

                    // Gas type and flow stay empty unless the gas flag is 1.
                    if (src_dt.Rows[i]["gas"].ToString() == "1")
                    {
                        row["gasTyp"] = src_dt.Rows[i]["gasTyp"];
                        row["gasFlow"] = src_dt.Rows[i]["gasFlow"];
                    }

                    row["scrubber"] = src_dt.Rows[i]["scrubber"].ToString() == "1" ? "on" : "off";

                    // Stop values 1 and 2 both count as an interrupt. The cover temperature comes
                    // from the step when its individual flag is 1, otherwise from the method
                    // default.
                    if (src_dt.Rows[i]["stop"].ToString().Equals("1") || src_dt.Rows[i]["stop"].ToString().Equals("2"))
                    {
                        row["stop"] = "on";

                        if (src_dt.Rows[i]["individualOpeningTemperaturForStop"].ToString() == "1")
                        {
                            row["coverOpenAt"] = src_dt.Rows[i]["coverOpenAt"];
                        }
                        else
                        {
                            row["coverOpenAt"] = mi_dt.Rows[0]["openingTemperature"];
                        }
                        
                        // Adding a string to the cell value concatenates text, e.g. '450' becomes
                        // '450 (manually)' when manual opening is set.
                        row["coverOpenAt"] += (src_dt.Rows[i]["manuallyCoverOpen"].ToString() == "1" ? " (manually)" : "");
                    }

                    // The result name is shown only when the result flag is 1.
                    if (src_dt.Rows[i]["result"].ToString() == "1")
                    {
                        row["resultName"] = src_dt.Rows[i]["resultName"];
                    }

                    dt.Rows.Add(row);
                }
            }

            return dt;
        }

        private static DataTable GetDtStep()
        {
            DataTable dt = dataManager.GetDtStep();

            if (!dt.IsNullOrEmpty())
            {
                // Field<long> requires stepTyp to be stored as Int64. If every step has type 3,
                // an empty table with the same columns is returned.
                DataRow[] rows = dt.AsEnumerable()
                    .Where(row => row.Field<long>("stepTyp") != (long)Coal.StepTyp.VOLATILE_0)
                    .ToArray();
                // CopyToDataTable throws when given no rows, which is why the clone branch exists.
                dt = rows.Length > 0 ? rows.CopyToDataTable() : dt.Clone();
            }

            return dt;
        }
    }
}
