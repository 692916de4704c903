/*
 * Fills the measurement-stop grid with one row per stop, showing the step and its start and stop
 * times. Refresh stores the DataManager and grid in static fields. Only for a grid named
 * dgvMeasurementstop does it add the three columns once, load rows from Get_DtDgv and make the
 * columns read-only with bold headers. Any exception is logged, not rethrown. GetDtReport and
 * GetDtExcel read back from the grid kept by the last Refresh, so they depend on Refresh having
 * run first.
 */
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    static class Measurementstop
    {
        /// <summary>
        /// Set by Initialise or Refresh; Get_DtDgv reads the stop data through it.
        /// </summary>
        private static DataManager dataManager;
        /// <summary>
        /// Grid from the last Refresh call; it is null until then, and both export getters read
        /// from it.
        /// </summary>
        private static DataGridView dgv;


        // ╔════════════════════════════════════════╗
        // ║            PUBLIC FUNCTIONS            ║
        // ╚════════════════════════════════════════╝

        public static void Initialise(DataManager dm)
        {
            dataManager = dm;
        }

        public static DataTable GetDtReport()
        {
            return dgv.GetDtReport();
        }

        public static DataTable GetDtExcel()
        {
            return dgv.GetDtExcel();
        }

        public static void Refresh(DataManager dm, DataGridView dataGridView)
        {
            dataManager = dm;
            dgv = dataGridView;

            try
            {
                // Passing a grid with any other name only updates the stored fields and draws
                // nothing.
                if (dataGridView.Name == "dgvMeasurementstop")
                {
                    SetupColumns();
                    FillData();
                    ApplyStyle();
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while loading the measurementstop dgv.");
            }
        }


        // ╔════════════════════════════════════════╗
        // ║            PRIVATE FUNCTIONS           ║
        // ╚════════════════════════════════════════╝

        private static void SetupColumns()
        {
            // Columns are added only when the grid has none, so repeated Refresh calls reuse them
            // instead of duplicating them.
            if (dgv.Columns.Count == 0)
            {
                dgv.Columns.AddRange(new DataGridViewColumn[] {
                    new DataGridViewTextBoxColumn() {Name = "stepNr", HeaderText = "Step", MinimumWidth = 150 },
                    new DataGridViewTextBoxColumn() {Name = "start", HeaderText = "Start" },
                    new DataGridViewTextBoxColumn() {Name = "stop", HeaderText = "Stop" }
                });
            }
        }

        private static void FillData()
        {
            dgv.FillData(Get_DtDgv());
        }

        private static void ApplyStyle()
        {
            dgv.ColumnHeadersDefaultCellStyle.Font = new Font(dgv.Font, FontStyle.Bold);
            dgv.NotSortable();

            DataGridViewCellStyle headerEmphasize = new DataGridViewCellStyle
            {
                Font = new Font(dgv.Font, FontStyle.Bold),
                WrapMode = DataGridViewTriState.False
            };

            foreach (DataGridViewColumn col in dgv.Columns)
            {
                col.HeaderCell.Style.ApplyStyle(headerEmphasize);
                col.ReadOnly = true;
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                col.Resizable = DataGridViewTriState.True;
            }
        }

        // Collect and format DataForGridview
        private static DataTable Get_DtDgv()
        {
            // The projection keeps only these four columns, in this order; daylightSavingTime
            // stays in the table next to the times that the following call converts from Unix
            // seconds.
            DataTable dt = dataManager.GetDtMeasurementstop()
            .DefaultView.ToTable(false, new string[] { "stepNr", "start", "stop", "daylightSavingTime" });
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt, true);

            // For coal methods a stepName column is filled per row, the numeric stepNr column is
            // dropped, and stepName is renamed to stepNr and moved to position 0, so the grid's
            // stepNr column receives names instead of numbers.
            if (dataManager.IsMethodTypCoal())
            {
                dt.Columns.Add("stepName");

                foreach (DataRow row in dt.Rows)
                {
                    string stepNr = row["stepNr"].ToString();
                    row["stepName"] = Coal.GetStepName(stepNr, dataManager);
                }

                dt.Columns.Remove("stepNr");
                dt.Columns["stepName"].ColumnName = "stepNr";
                dt.Columns["stepNr"].SetOrdinal(0);
            }

            return dt;
        }
    }
}
