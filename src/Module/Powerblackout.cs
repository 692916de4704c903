/*
 * Lists power blackouts in a grid with number, start and stop time. Refresh records the
 * DataManager and grid in static fields. Only for a grid named dgvPowerblackout does it add the
 * three columns on first use, fill rows from Get_DtDgv and make every column read-only with bold,
 * unwrapped headers. Failures are logged and swallowed. GetDtReport and GetDtExcel read from the
 * grid kept by the last Refresh.
 */
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    static class Powerblackout
    {
        /// <summary>
        /// Set by Initialise or Refresh; Get_DtDgv reads blackout data through it.
        /// </summary>
        private static DataManager dataManager;
        /// <summary>
        /// Null until Refresh runs; the export getters read from it.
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
                // Any other grid name leaves the grid untouched apart from being stored.
                if (dataGridView.Name == "dgvPowerblackout")
                {
                    SetupColumns();
                    FillData();
                    ApplyStyle();
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while loading the powerblackout dgv.");
            }
        }


        // ╔════════════════════════════════════════╗
        // ║            PRIVATE FUNCTIONS           ║
        // ╚════════════════════════════════════════╝

        private static void SetupColumns()
        {
            // Guards against adding the columns again on repeated refreshes.
            if (dgv.Columns.Count == 0)
            {
                dgv.Columns.AddRange(new DataGridViewColumn[] {
                    new DataGridViewTextBoxColumn() {Name = "nr", HeaderText = "No.", MinimumWidth = 150 },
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

        private static DataTable Get_DtDgv()
        {
            // Keeps four columns in fixed order; daylightSavingTime stays in the table alongside
            // the times converted from Unix seconds on the next line.
            DataTable dt = dataManager.GetDtPowerblackout()
                .DefaultView.ToTable(false, new string[] { "nr", "start", "stop", "daylightSavingTime" });
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt, true);

            return dt;
        }
    }
}
