/*
 * Shows device and balance details of the measurement as a name/value list. Refresh stores the
 * DataManager and grid. Only for a grid named dgvSystemInfo does it create the Name and Value
 * columns once, fill them from Get_DtDgv and apply read-only styling; exceptions are logged.
 * Get_DtDgv reads the first measurement-information row and builds one labelled row per field.
 * Adjustment rows are added only when an adjustment time is set. There is no Initialise here, so
 * Refresh is the only place the DataManager is set.
 */
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    static class SystemInfo
    {
        private static DataManager dataManager;
        private static DataGridView dgv;


        // ╔════════════════════════════════════════╗
        // ║            PUBLIC FUNCTIONS            ║
        // ╚════════════════════════════════════════╝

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
                if (dataGridView.Name == "dgvSystemInfo")
                {
                    SetupColumns();
                    FillData();
                    ApplyStyle();
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while refreshing the systeminfo dgv.");
            }
        }


        // ╔════════════════════════════════════════╗
        // ║            PRIVATE FUNCTIONS           ║
        // ╚════════════════════════════════════════╝

        private static void SetupColumns()
        {
            // First-time setup only: headers are hidden and the Name column is bold, so the grid
            // reads as a label/value list.
            if (dgv.Columns.Count == 0)
            {
                dgv.Columns.AddRange(new DataGridViewColumn[] {
                    new DataGridViewTextBoxColumn() {Name = "Name" },
                    new DataGridViewTextBoxColumn() {Name = "Value" }
                });
                
                dgv.ColumnHeadersVisible = false;

                // Create a bold version of the column header font
                dgv.Columns[0].DefaultCellStyle.Font = new Font(dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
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
            DataTable dt_np = dataManager.GetDtMeasurementinformation();
            DataTable dt = new DataTable("dtReportMeasurementinfo");

            // An empty source returns the named table with no columns or rows.
            if (dt_np.IsNullOrEmpty()) { return dt; }

            dt.Columns.AddRange(new DataColumn[] {
                new DataColumn("Name", typeof(string)), new DataColumn("Value", typeof(string))
            });

            // prepashId holds semicolon-separated IDs, and the first three parts fill ID #1 to #3,
            // e.g. 'A;B;C' gives A, B and C.
            string[] prepASHId = dt_np.Rows[0]["prepashId"].ToString().Split(';');
            // A time above zero means the adjustment was done; zero leaves the time text empty and
            // skips the matching rows below. int.Parse throws on non-numeric text, and Refresh
            // logs that exception.
            bool hasTempAdjust = int.Parse(dt_np.Rows[0]["tempAdjustTime"].ToString()) > 0;
            bool hasBalAdjust = int.Parse(dt_np.Rows[0]["balanceAdjustTime"].ToString()) > 0;

            string tempAdjustTime = hasTempAdjust ? dt_np.Rows[0]["tempAdjustTime"].Convert_UnixSeconds_To_LocalDateTime().ToString() : "";
            string balAdjustTime = hasBalAdjust ? dt_np.Rows[0]["balanceAdjustTime"].Convert_UnixSeconds_To_LocalDateTime().ToString() : "";

            dt.Rows.Add(new object[] { "ID #1", prepASHId[0] });
            dt.Rows.Add(new object[] { "ID #2", prepASHId[1] });
            dt.Rows.Add(new object[] { "ID #3", prepASHId[2] });
            dt.Rows.Add(new object[] { "prepASH Type", dt_np.Rows[0]["prepashType"] });
            dt.Rows.Add(new object[] { "prepASH S/N", dt_np.Rows[0]["prepashSerialnr"] });
            dt.Rows.Add(new object[] { "prepASH Software", dt_np.Rows[0]["prepashSoftware"] });
            dt.Rows.Add(new object[] { "Balance Model", dt_np.Rows[0]["balanceModel"] });
            // The serial number is left-padded with zeros to seven characters, e.g. 12345 becomes
            // 0012345.
            dt.Rows.Add(new object[] { "Balance S/N", dt_np.Rows[0]["balanceSerialnr"].ToString().PadLeft(7, '0') });
            dt.Rows.Add(new object[] { "Balance Software", dt_np.Rows[0]["balanceSoftware"] });

            // Each adjustment adds two rows, time and operator, so the list has 9, 11 or 13 rows.
            if (hasTempAdjust)
            {
                dt.Rows.Add(new object[] { "Temp. Adjustment", tempAdjustTime });
                dt.Rows.Add(new object[] { "Temp. Adjustment Operator", dt_np.Rows[0]["tempAdjustUser"] });
            }

            if (hasBalAdjust)
            {
                dt.Rows.Add(new object[] { "Balance Adjustment", balAdjustTime });
                dt.Rows.Add(new object[] { "Balance Adjustment Operator", dt_np.Rows[0]["balanceAdjustUser"] });
            }

            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt, true);

            return dt;
        }
    }
}
