/*
 * Turns the DataManager's measurement data into a grid with one row per step and one column per
 * position, styles it, and for live data highlights the newest value. Refresh stores the grid and
 * data source in static fields. It then builds dtMeasurement through Get_DtDgvMeasurement, which
 * reads filtered rows from DbGet_DtMeasurement and position numbers from DbGet_DtPositions, and
 * binds the table only when it has rows. GetDtExcel copies the table kept by the last Refresh, so
 * Refresh must run first. GetDtReport always returns null. Errors during building or binding are
 * logged, not thrown.
 */
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    internal static class Measurement
    {
        public static DataTable GetDtReport()
        {
            return null;
        }

        public static DataTable GetDtExcel()
        {
            // Without a prior Refresh, dtMeasurement is null and this throws.
            return dtMeasurement.Copy();
        }

        private static DataManager dataManager;

        private static DataGridView dgv;

        private static string columnNameStep = "Step";
        private static string columnNameTime = "Time [HH:MM:SS]";
        private static string columnNameTemp = "Temperature [°C]";
        private static string columnNameReference = "Reference [g]";
        private static string spaceReplacer = "\u00A0"; //Non-breaking space

        /// <summary>
        /// The last built table, bound to the grid and reused by GetDtExcel.
        /// </summary>
        private static DataTable dtMeasurement;

        public static void Refresh(ref DataGridView refDgv, ref DataManager refDataManager)
        {
            dgv = refDgv;

            dataManager = refDataManager;

            try
            {
                //Check Measurement Info
                if (dgv.Name == "dgvMeasurement")
                {
                    dtMeasurement = Get_DtDgvMeasurement();

                    // An empty result leaves the grid showing its previous data source.
                    if (dtMeasurement.Rows.Count > 0)
                    {
                        dgv.DataSource = dtMeasurement;

                        SetCellStyle();

                        HighlightLastCell();
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while refreshing the measurement dgv.");
            }
        }

        private static DataTable Get_DtDgvMeasurement()
        {
            DataTable dt;

            try
            {
                dt = new DataTable("dtDgvMeasurement");
                dt.Columns.AddRange(new DataColumn[] {
                    new DataColumn
                    {
                        ColumnName = columnNameStep,
                        DataType = typeof(string)
                    },
                    new DataColumn
                    {
                        ColumnName = columnNameTime,
                        DataType = typeof(string)
                    },
                    new DataColumn
                    {
                        ColumnName = columnNameTemp,
                        DataType = typeof(string)
                    },
                    new DataColumn
                    {
                        ColumnName = columnNameReference,
                        DataType = typeof(string)
                    }
                });
                Add_Columns_Position(ref dt);

                DataTable dtMeasurement = DbGet_DtMeasurement();

                // rIdx points at the row opened by the last position-0 record, and records with
                // other positions write into that row. The source must therefore list each
                // position-0 record before its positions. If the first record is not position 0,
                // no row exists yet, the write throws, and an empty table is returned. A null
                // autostop also throws in Convert.ToInt32 and ends the same way.
                int rIdx = 0;

                for (int i = 0; i < dtMeasurement.Rows.Count; i++)
                {
                    string position = dtMeasurement.Rows[i]["position"].ToString();
                    object reference = dtMeasurement.Rows[i]["net"];
                    int autostop = Convert.ToInt32(dtMeasurement.Rows[i]["autostop"]);
                    // A net value that is still empty (live data) gives an empty cell.
                    string referenceString = reference is DBNull ? "" : Convert.ToDouble(reference).ToString("F4");

                    // Example: (position 0, step 2, net 1.5) opens a row with Reference "1.5000".
                    // A following (position 3, net 0.12346, autostop 1) puts "(AS) 0.1235" into
                    // the Position 3 column, since F4 rounds to four decimals.
                    if (position == "0")
                    {
                        dt.Rows.Add();
                        rIdx = dt.Rows.Count - 1;

                        dt.Rows[rIdx][columnNameStep] = dtMeasurement.Rows[i]["step"].ToString();
                        dt.Rows[rIdx][columnNameTime] = dtMeasurement.Rows[i]["measurementTime"].ToString();
                        dt.Rows[rIdx][columnNameTemp] = dtMeasurement.Rows[i]["temp"].ToString();
                        dt.Rows[rIdx][columnNameReference] = referenceString;
                    }
                    else
                    {
                        if (autostop == 1)
                        {
                            referenceString = "(AS) " + referenceString;
                        }

                        dt.Rows[rIdx][Get_ColumnName_Position(position)] = referenceString;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while loading the measurement datatable.");
                return new DataTable();
            }

            return dt;
        }

        private static void Add_Columns_Position(ref DataTable dt)
        {
            var dtPositions = DbGet_DtPositions();

            // Starts at index 1 to skip the first distinct position. That is position 0 when the
            // data begins with a position-0 record, and position 0 is shown in the Reference
            // column instead.
            for (int x = 1; x < dtPositions.Rows.Count; x++)
            {
                dt.Columns.Add(new DataColumn
                {
                    ColumnName = Get_ColumnName_Position(dtPositions.Rows[x][0].ToString()),
                    DataType = typeof(string)
                });
            }
        }

        private static string Get_ColumnName_Position(string posNr)
        {
            // Example: posNr "3" gives "Position", a non-breaking space, then "3 [g]";
            // HighlightCell finds these columns by the "Position" substring.
            return $"Position{spaceReplacer}{posNr} [g]";
        }

        private static void SetCellStyle()
        {
            // Styling is skipped when the table has one column or none.
            if (dgv.Columns.Count > 1)
            {
                dgv.ColumnHeadersDefaultCellStyle.Font =
                            new Font(dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
                dgv.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dgv.DefaultCellStyle.Padding = new Padding(0, 0, 5, 0);

                dgv.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                dgv.NotSortable();

                dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

                dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

                // Every column starts at 80 pixels, and the fixed columns then get their own
                // widths.
                foreach (var column in dgv.Columns)
                {
                    ((DataGridViewColumn)column).Width = 80;
                }

                // Coal methods show step names instead of numbers (see DbGet_DtMeasurement), so
                // the step column is wider there.
                dgv.Columns[columnNameStep].Width = dataManager.IsMethodTypCoal() ? 80 : 40;
                dgv.Columns[columnNameStep].HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
                dgv.Columns[columnNameStep].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                dgv.Columns[columnNameTime].Width = 90;
                dgv.Columns[columnNameTime].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgv.Columns[columnNameTime].DefaultCellStyle.Font =
                    new Font(dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
                dgv.Columns[columnNameTime].DefaultCellStyle.BackColor = Color.Gainsboro;
                dgv.Columns[columnNameTime].DefaultCellStyle.SelectionBackColor = Color.Gainsboro;
                // Time and temperature stay in view during horizontal scrolling, and the matching
                // selection color keeps them looking the same when selected.
                dgv.Columns[columnNameTime].Frozen = true;

                dgv.Columns[columnNameTemp].Width = 90;
                dgv.Columns[columnNameTemp].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgv.Columns[columnNameTemp].DefaultCellStyle.Font =
                    new Font(dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
                dgv.Columns[columnNameTemp].DefaultCellStyle.BackColor = Color.Gainsboro;
                dgv.Columns[columnNameTemp].DefaultCellStyle.SelectionBackColor = Color.Gainsboro;
                dgv.Columns[columnNameTemp].Frozen = true;
            }
        }

        private static void HighlightLastCell()
        {
            if (dgv == null || dgv.Rows.Count == 0) return;

            //put the focus to the last inserted measurement
            if (dataManager.IsLiveWatchData())
            {
                //Get last inserted Measurement
                int rowIndex;
                rowIndex = dgv.Rows.Count - 1;

                // Scans the last row from the rightmost column down to index 3, the Reference
                // column, and stops at the first non-empty cell. Empty cells hold DBNull, whose
                // ToString gives an empty string. Step, time and temperature are never considered.
                for (int i = dgv.Columns.Count - 1; i >= 3; i--)
                {
                    if (dgv.Rows[rowIndex].Cells[i].Value.ToString() != string.Empty)
                    {
                        HighlightCell(rowIndex, i);
                        return;
                    }
                }
            }
            return;
        }

        private static void HighlightCell(Int32 rIdx, Int32 cIdx)
        {
            // Only value columns are colored; any other column leaves the grid unchanged.
            if (dgv.Columns[cIdx].Name.Contains("Position")
                || dgv.Columns[cIdx].Name.Contains("Reference"))
            {
                dgv.Rows[rIdx].Cells[cIdx].Style.BackColor = Color.Gold;
                dgv.Rows[rIdx].Cells[cIdx].Style.SelectionBackColor = Color.Gold;

                // WinForms throws when CurrentCell is set to a hidden cell, hence the Visible
                // check.
                if (dgv[cIdx, rIdx].Visible)
                {
                    dgv.CurrentCell = dgv[cIdx, rIdx];
                }
            }
        }

        private static DataTable DbGet_DtPositions()
        {
            // Distinct keeps the order of first occurrence, so the first record's position comes
            // first; null positions are dropped in the loop below.
            var positions = dataManager.GetDtMeasurement()
            .AsEnumerable()
            .Select(row => row.Field<long?>("position"))
            .Distinct();

            var dt = new DataTable();
            dt.Columns.Add("position", typeof(long));

            foreach (var pos in positions)
            {
                if (pos.HasValue)
                {
                    dt.Rows.Add(pos.Value);
                }
            }

            return dt;
        }

        private static DataTable DbGet_DtMeasurement()
        {
            DataTable dtMeasurement = dataManager.GetDtMeasurement()
           .AsEnumerable()
           .Where(row => row.Field<long?>("position") != 0 || (row.Field<double?>("net")).HasValue)
           .CopyToDataTable();

            DtTools.Convert_Seconds_To_TimeSpan(ref dtMeasurement);

            if (dataManager.IsMethodTypCoal())
            {
                long stepNrVolatileTare = Coal.GetVolatileTareStepNr(dataManager);

                // Removes the volatile tare step before naming; the same empty-result throw
                // applies if only that step exists.
                dtMeasurement = dtMeasurement.AsEnumerable()
                            .Where(row => row.Field<long>("step") != stepNrVolatileTare)
                            .CopyToDataTable();

                // The string name column takes over the name "step", so Get_DtDgvMeasurement reads
                // step names without checking the method type.
                dtMeasurement.Columns.Add("stepName");

                for (int i = 0; i < dtMeasurement.Rows.Count; i++)
                {
                    dtMeasurement.Rows[i]["stepName"] = Coal.GetStepName(dtMeasurement.Rows[i]["step"].ToString(), dataManager);
                }

                dtMeasurement.Columns.Remove("step");
                dtMeasurement.Columns["stepName"].ColumnName = "step";
            }

            return dtMeasurement;
        }
    }
}
