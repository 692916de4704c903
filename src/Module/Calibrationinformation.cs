/*
 * Shows calibration records in a read-only grid and hands the grid's data out for reports and
 * Excel export. Refresh stores the data source and grid in static fields. Then, only for the grid
 * named "dgvCalibrationinformation", it creates columns, fills them from Get_DtDgv and styles
 * them. GetDtReport and GetDtExcel read from the grid stored by the last Refresh, so they rely on
 * Refresh having run first. Any exception raised during a refresh is logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using NLog;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    internal static class Calibrationinformation
    {
        public static DataTable GetDtReport()
        {
            return dgv.GetDtReport();
        }

        public static DataTable GetDtExcel()
        {
            return dgv.GetDtExcel();
        }

        /// <summary>
        /// Static state shared by every method here; each Refresh call replaces both fields, even
        /// when the grid name does not match.
        /// </summary>
        private static DataManager dataManager;

        private static DataGridView dgv;

        public static void Refresh(DataManager dm, DataGridView dataGridView)
        {
            dataManager = dm;

            dgv = dataGridView;

            try
            {
                // A grid with any other name is still stored in dgv but is left unchanged.
                if (dataGridView.Name == "dgvCalibrationinformation")
                {
                    //SetupColumns
                    SetupColumns();

                    //FillData
                    FillData();

                    //ApplyStyle
                    ApplyStyle();
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while refreshing the calibration information datatable.");
            }
        }

        private static void SetupColumns()
        {
            // Columns are created only once, so repeated refreshes reuse them instead of adding
            // duplicates.
            if (dgv.Columns.Count == 0)
            {
                dgv.Columns.AddRange(
                    new DataGridViewTextBoxColumn
                    {
                        Name = "creationDate",
                        HeaderText = "Calibration Date",
                        MinimumWidth = 150
                    },
                    new DataGridViewTextBoxColumn
                    {
                        Name = "user",
                        HeaderText = "User"
                    },
                    new DataGridViewTextBoxColumn
                    {
                        Name = "device",
                        HeaderText = "prepASH"
                    }
                );
            }
        }

        private static void FillData()
        {
            dgv.FillData(Get_DtDgv());
        }

        private static void ApplyStyle()
        {
            dgv.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(dgv.Font, System.Drawing.FontStyle.Bold);

            dgv.NotSortable();

            DataGridViewCellStyle style = new DataGridViewCellStyle
            {
                Font = new System.Drawing.Font(dgv.Font, System.Drawing.FontStyle.Bold),
                WrapMode = DataGridViewTriState.False
            };

            foreach (DataGridViewColumn column in dgv.Columns)
            {
                // Each header also gets the bold font directly, and every column is read-only so
                // the calibration records cannot be edited in the grid.
                column.HeaderCell.Style.ApplyStyle(style);
                column.ReadOnly = true;
                // Columns grow to fit header and cell text, while the date column keeps its 150
                // pixel minimum.
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                column.Resizable = DataGridViewTriState.True;
            }
        }

        private static DataTable Get_DtDgv()
        {
            var dtSource = dataManager.GetDtCalibrationinformation();

            // Create the custom DataTable copy.
            DataTable dt = dtSource.DefaultView.ToTable(false, "creationDate", "user", "prepashSerialnr");
            dt.Columns.Add("device", typeof(string));

            // Only the first row receives a device label, and later rows keep a null device cell.
            // Example: serial 1234 formatted with "D7" becomes 0001234, giving prepASH0001234. A
            // value that cannot convert to int throws, and the refresh ends in Refresh's catch.
            if (dt.Rows.Count > 0 && dt.Columns.Contains("prepashSerialnr"))
            {
                var raw = dt.Rows[0]["prepashSerialnr"];
                if (raw != DBNull.Value)
                {
                    int serial = Convert.ToInt32(raw);
                    string formatted = serial.ToString("D7");
                    dt.Rows[0]["device"] = $"prepASH{formatted}";
                }
            }

            // Dropping the raw serial leaves creationDate, user and device, the same names as the
            // grid columns made in SetupColumns.
            dt.Columns.Remove("prepashSerialnr");

            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt, true);

            dt.TableName = "dtReportMeasurementinfo";

            return dt;
        }
    }
}
