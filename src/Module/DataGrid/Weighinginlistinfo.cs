/*
 * Builds the key/value table for the weighing-in information grid. Refresh must run first, because
 * it stores the grid and data manager in static fields that every other member reads. It then
 * fills the grid in four steps: it reads the weighing-in mode from the measurement information,
 * builds one row per label/value pair for that mode, copies the table with display column names
 * and binds it. The grid is then styled as a header-less two-column sheet with bold labels.
 * GetDtExcel and GetDtReport reuse the stored grid and data manager for export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using prepDATA20.Utility;

namespace prepDATA20.Module.DataGrid
{
    /// <summary>
    /// All state is static, so each Refresh replaces the grid and data manager that later calls to
    /// GetDtExcel or GetDtReport work on.
    /// </summary>
    internal static class Weighinginlistinfo
    {
        private static DataManager dataManager;
        private static DataGridView dgv;
        private static DataTable dtWeighinginlistInfo;
        private static DataTable dtDgvWeighinginlistInfo;

        public static DataTable GetDtExcel()
        {
            // Reads the grid stored by the last Refresh, so calling this before any Refresh has no
            // grid to read.
            return dgv.GetDtExcel();
        }
        public static DataTable GetDtReport()
        {
            DataTable dt = dataManager.GetDtAdditionalweighingininfo();
            // The table is converted in place through ref, and the converted table is returned.
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt);
            return dt;
        }
        public static void Refresh(ref DataGridView refDgv, ref DataManager refDataManager)
        {
            dataManager = refDataManager;
            dgv = refDgv;

            try
            {
                // Only the grid with this exact name is filled; for any other grid, Refresh just
                // stores the references and leaves the grid as it was.
                if (dgv.Name == "dgvWeighinginListInfo")
                {
                    // The raw table is built first because GetDtDgvWeighinginListInfo copies it,
                    // so the order of these two calls matters.
                    dtWeighinginlistInfo = Get_DtWeighinginListInfo();
                    dtDgvWeighinginlistInfo = GetDtDgvWeighinginListInfo();
                    dgv.DataSource = dtDgvWeighinginlistInfo;
                    Set_CellStyle();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; if one occurs before the DataSource assignment,
                // the grid keeps its previous content.
                SessionLogger.LogError(ex, "An error occurred while refreshing the weighinginlistinfo dgv.");
            }
        }
        private static void Set_CellStyle()
        {
            // Headers are hidden because the first column already carries each row's label.
            dgv.ColumnHeadersVisible = false;
            // A table without columns, such as the empty replacement from
            // GetDtDgvWeighinginListInfo, skips all styling except the hidden headers.
            if (dgv.Columns.Count > 1)
            {
                dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                // Column 1 holds the values; the left padding of 10 keeps them clear of the bold
                // labels in column 0.
                dgv.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dgv.Columns[1].DefaultCellStyle.Padding = new Padding(10, 0, 10, 0);
                dgv.NotSortable();

                foreach (DataGridViewColumn col in dgv.Columns)
                {
                    col.MinimumWidth = 150;
                    if (col.Index == 0)
                    {
                        col.DefaultCellStyle.Font = new Font(dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
                    }
                }
            }
        }
        private static DataTable GetDtDgvWeighinginListInfo()
        {
            // Works on a copy, so renaming columns for display never changes the stored raw table.
            DataTable dt = dtWeighinginlistInfo.Copy();

            if (!dt.IsNullOrEmpty())
            {
                foreach (DataColumn col in dt.Columns)
                {
                    // Only columns whose names match one of these raw field names get a display
                    // name; any other column keeps its name.
                    switch (col.ColumnName)
                    {
                        case "name":
                            col.ColumnName = "External Weighing-in List";
                            break;
                        case "author":
                            col.ColumnName = "Operator";
                            break;
                        case "creationDate":
                            col.ColumnName = "Creation Date";
                            break;
                        case "balanceTyp":
                            col.ColumnName = "Balance";
                            break;
                        case "balanceSerialnumber":
                            col.ColumnName = "Balance S/N";
                            break;
                        case "balanceSoftware":
                            col.ColumnName = "Balance Software";
                            break;
                        case "balanceLastAdjustment":
                            col.ColumnName = "Balance Adjustment";
                            break;
                        case "prepDataVersion":
                            col.ColumnName = "prepDATA";
                            break;
                    }
                }
            }
            else
            {
                // A null or empty source is replaced by a fresh table with no columns, so the grid
                // is bound to an empty table rather than null.
                dt = new DataTable();
            }

            dt.TableName = "dtDgvWeighinginListInfo";
            return dt;
        }
        private static DataTable Get_DtWeighinginListInfo()
        {
            DataTable dtMeasurementinformation = dataManager.GetDtMeasurementinformation();
            DataTable dtAdditionalweighingininfo = dataManager.GetDtAdditionalweighingininfo();
            // Both tables are converted before the DateTime reads below, which depend on that
            // conversion.
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dtMeasurementinformation);
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dtAdditionalweighingininfo);

            // The mode decides which rows are built. For example, "reuse" with checkweigherIgnor 1
            // gives three rows (Mode, Analysis Name, Checkweigher ignored), "extern" gives ten,
            // and any other value, null included, gives only the single "intern" row.
            string mode = dtMeasurementinformation.GetFieldValue<string>("weighingInMode");
            DataTable dt = new DataTable();
            dt.Columns.Add("col1", typeof(string));
            dt.Columns.Add("col2", typeof(string));

            if (mode == "reuse")
            {
                dt.Rows.Add("Mode", "reuse");
                dt.Rows.Add("Analysis Name", dtMeasurementinformation.GetFieldValue<string>("reusedAnalysisname"));
                // Any nonzero value counts as ignored; with zero, no Checkweigher row is added at
                // all.
                if(dtMeasurementinformation.GetFieldValue<long>("checkweigherIgnor") != 0)
                {
                    dt.Rows.Add("Checkweigher", "ignored");
                }
            }
            else if(mode == "extern")
            {
                dt.Rows.Add("Mode", "extern");
                dt.Rows.Add("External Weighing-in List", dtAdditionalweighingininfo.GetFieldValue<string>("name"));
                dt.Rows.Add("Operator", dtAdditionalweighingininfo.GetFieldValue<string>("author"));
                dt.Rows.Add("Cration Date", dtAdditionalweighingininfo.GetFieldValue<DateTime>("creationDate"));
                dt.Rows.Add("Balance", dtAdditionalweighingininfo.GetFieldValue<string>("balanceTyp"));
                dt.Rows.Add("Balance S/N", dtAdditionalweighingininfo.GetFieldValue<string>("balanceSerialnumber"));
                dt.Rows.Add("Balance Software", dtAdditionalweighingininfo.GetFieldValue<string>("balanceSoftware"));
                dt.Rows.Add("Balance Adjustment", dtAdditionalweighingininfo.GetFieldValue<DateTime>("balanceLastAdjustment"));
                dt.Rows.Add("prepDATA", dtAdditionalweighingininfo.GetFieldValue<string>("prepDataVersion"));
                // The plausibility flag comes from the measurement information, not the
                // weighing-in list, and is shown as "No" only for zero.
                dt.Rows.Add("Plausibility Check", dtMeasurementinformation.GetFieldValue<long>("plausibilityCheck") == 0 ? "No" : "Yes");
            }
            else
            {
                dt.Rows.Add("Mode", "intern");
            }

            return dt;
        }         
    }
}
