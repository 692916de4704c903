/*
 * Shows the method's settings in a grid as a label/value list. GetDtMethodInfo reads one
 * method-information row, turns all columns into strings and formats units and on/off flags. It
 * then drops or renames the checkweigher columns depending on whether a checkweigher is used and
 * whether its tolerance is a percentage. GetDtDgvMethodInfo gives the columns readable names,
 * removes the tolerance mode column and transposes the result for the grid. The flags
 * hasCheckweigher and isTolerancePercent are set in GetDtMethodInfo and read by the later steps,
 * so that call must come first, as Refresh does.
 */
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    static class MethodInfo
    {
        private static DataManager dataManager;
        private static DataGridView dgv;
        /// <summary>
        /// Formatted single-row table with internal names; GetDtReport returns a copy of it.
        /// </summary>
        private static DataTable dtMethodInfo;
        /// <summary>
        /// Set from the first source row on each refresh; decides whether any weighing columns
        /// survive.
        /// </summary>
        private static bool hasCheckweigher;
        /// <summary>
        /// True when the tolerance column reads 'percent'. It selects the percent or the min/max
        /// weighing columns and sets the header used for tolerance+.
        /// </summary>
        private static bool isTolerancePercent;


        // ╔════════════════════════════════════════╗
        // ║            PUBLIC FUNCTIONS            ║
        // ╚════════════════════════════════════════╝

        public static DataTable GetDtReport()
        {
            return dtMethodInfo.Copy();
        }

        public static DataTable GetDtExcel()
        {
            // Reads from the grid, so the export reflects the transposed display table rather than
            // dtMethodInfo.
            return dgv.GetDtExcel();
        }

        // Refreshes the DataGridView with updated method information
        public static void Refresh(ref DataGridView refDgv, ref DataManager dm)
        {
            dataManager = dm;
            dgv = refDgv;

            try
            {
                // dtMethodInfo must be built first because it sets the two flags that
                // GetDtDgvMethodInfo uses for headers.
                dtMethodInfo = GetDtMethodInfo();
                dgv.DataSource = GetDtDgvMethodInfo();
                Set_CellStyle();
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while loading the methodinfo dgv.");
            }
        }


        // ╔════════════════════════════════════════╗
        // ║            PRIVATE FUNCTIONS           ║
        // ╚════════════════════════════════════════╝

        private static void Set_CellStyle()
        {
            dgv.ColumnHeadersVisible = false;

            // Styling is applied only when there are at least two columns, since it addresses
            // column 1 directly; column 1 is right-aligned and padded, and column 0 is bold.
            if (dgv.Columns.Count > 1)
            {
                dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                dgv.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dgv.Columns[1].DefaultCellStyle.Padding = new Padding(10, 0, 10, 0);
                dgv.NotSortable();

                foreach (DataGridViewColumn col in dgv.Columns)
                {
                    col.MinimumWidth = 150;

                    if (col.Index == 0)
                    {
                        // Create a bold version of the column header font
                        col.DefaultCellStyle.Font = new Font(dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
                    }
                }
            }
        }

        private static DataTable GetDtDgvMethodInfo()
        {
            // Works on a copy so dtMethodInfo keeps the internal names.
            DataTable dt = dtMethodInfo.Copy();

            if (!dt.IsNullOrEmpty())
            {
                foreach (DataColumn col in dt.Columns)
                {
                    switch (col.ColumnName)
                    {
                        case "methodName":
                            col.ColumnName = "Method Name";
                            break;
                        case "author":
                            col.ColumnName = "Author";
                            break;
                        case "creationDate":
                            col.ColumnName = "Creation Date";
                            break;
                        case "methodTyp":
                            col.ColumnName = "Typ";
                            break;
                        case "checkweigher":
                            col.ColumnName = "Checkweigher";
                            break;
                        case "nominalValue":
                            col.ColumnName = "Checkweigher Nominal";
                            break;
                        case "tolerance+":
                            // In percent mode only one tolerance value remains, so it is labelled
                            // just 'Tolerance'.
                            col.ColumnName = isTolerancePercent ? "Tolerance" : "Tolerance +";
                            break;
                        case "tolerance-":
                            col.ColumnName = "Tolerance -";
                            break;
                        case "exhaustionStartTemperature":
                            col.ColumnName = "Fan Running at";
                            break;
                        case "openingTemperature":
                            col.ColumnName = "Cover Open at";
                            break;
                        case "closingTemperature":
                            col.ColumnName = "Cover Closing at";
                            break;
                        case "acousticSignal":
                            col.ColumnName = "Accustic Signal";
                            break;
                    }
                }

                // The tolerance mode column is dropped here, after GetDtMethodInfo has already
                // read it to set isTolerancePercent.
                dt.Columns.Remove("tolerance");
                dt = dt.Transpose();
            }
            else
            {
                dt = new DataTable();
            }

            dt.TableName = "dtDgvMethodInfo";
            return dt;

        }

        private static DataTable GetDtMethodInfo()
        {
            DataTable dt = new DataTable();
            DataTable src_dt = GetDbTable_Methodinformation();

            if (!src_dt.IsNullOrEmpty())
            {
                // Both flags are recomputed from the first row on every refresh.
                hasCheckweigher = src_dt.Rows[0]["checkweigher"].ToString() == "1";
                isTolerancePercent = src_dt.Rows[0]["tolerance"].ToString() == "percent";

                // Columns are string-typed so the formatted text below, with units and On/Off,
                // fits in every cell.
                dt = DtTools.GetCloneWithColumnsOfDataTypeString(in src_dt);
                dt.Columns.Add("Name").SetOrdinal(0);
                dt.Rows[0][0] = "Value";

                if (dt.Rows.Count > 0)
                {
                    object nomVal = src_dt.Rows[0]["nominalValue"];
                    object percentMax = src_dt.Rows[0]["percentMax"];
                    object weightMax = src_dt.Rows[0]["weighingMax"];
                    object weightMin = src_dt.Rows[0]["weighingMin"];

                    dt.Rows[0]["checkweigher"] = hasCheckweigher ? "On" : "Off";
                    // Values are formatted from the untouched source row; when it holds numbers, a
                    // nominal value of 1.5 gives '1.5000 g' and percentMax 5 gives '5.0 %'.
                    dt.Rows[0]["nominalValue"] = $"{nomVal:0.0000} g";
                    dt.Rows[0]["percentMax"] = $"{percentMax:0.0} %";
                    dt.Rows[0]["weighingMax"] = $"{weightMax:0.0000} g";
                    dt.Rows[0]["weighingMin"] = $"{weightMin:0.0000} g";

                    // Appending to the string cell adds the unit, e.g. '550' becomes '550 °C'.
                    dt.Rows[0]["exhaustionStartTemperature"] += " °C";
                    dt.Rows[0]["openingTemperature"] += " °C";
                    dt.Rows[0]["closingTemperature"] += " °C";

                    dt.Rows[0]["acousticSignal"] = dt.Rows[0]["acousticSignal"].ToString() == "1" ? "On" : "Off";

                    // Runs after formatting because it removes or renames the columns formatted
                    // above; writing to them after removal would fail.
                    RemoveCheckweigherIfNotUsed(ref dt);
                }
            }

            dt.TableName = "dtMethodInfo";
            return dt;
        }

        /// <summary>
        /// Three outcomes. Without a checkweigher all four weighing columns are dropped. With
        /// percent tolerance, nominalValue stays and percentMax becomes tolerance+. With absolute
        /// tolerance, weighingMax and weighingMin become tolerance+ and tolerance-.
        /// </summary>
        private static void RemoveCheckweigherIfNotUsed(ref DataTable dt)
        {
            if (hasCheckweigher)
            {
                if (isTolerancePercent)
                {
                    dt.Columns.Remove("weighingMax");
                    dt.Columns.Remove("weighingMin");
                    dt.Columns["percentMax"].ColumnName = "tolerance+";
                }
                else
                {
                    dt.Columns.Remove("nominalValue");
                    dt.Columns.Remove("percentMax");
                    dt.Columns["weighingMax"].ColumnName = "tolerance+";
                    dt.Columns["weighingMin"].ColumnName = "tolerance-";
                }
            }
            else
            {
                dt.Columns.Remove("nominalValue");
                dt.Columns.Remove("percentMax");
                dt.Columns.Remove("weighingMax");
                dt.Columns.Remove("weighingMin");
            }
        }

        private static DataTable GetDbTable_Methodinformation()
        {
            // Projects the shown fields in display order; the tolerance mode column is included
            // only so its value can set a flag, and it is removed later.
            DataTable dt = dataManager.GetDtMethodinformation()
                .DefaultView.ToTable(false, new string[] { "methodName", "author", "creationDate", "methodTyp", "checkweigher", "tolerance",
                "nominalValue", "percentMax", "weighingMax", "weighingMin", "exhaustionStartTemperature",
                "openingTemperature", "closingTemperature", "acousticSignal" });
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt, true);
            return dt;
        }
    }
}
