/*
 * Builds the weighing-in list shown in a DataGridView. Refresh pulls the table from DataManager
 * and reshapes it with weights as four-decimal strings. It then derives a string-only display copy
 * with check marks and a reference row, and fills the grid. All state is in static fields, so
 * Refresh must run before GetDataTable, GetDtExcel or RefreshGroupNames. Each Refresh call
 * replaces the stored grid and manager. CellFormatting styles the rows according to the marks set
 * in the display copy.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    internal static class Weighinginlist
    {
        private static DataManager dataManager;
        private static DataGridView dgv;
        private static DataTable dtDgvWeighinginlist;
        private static DataTable dtWeighinginlist;

        /// <summary>
        /// Runs for each formatted cell. In the first column, a ✘ from Get_DtDgvWeighinginList
        /// greys the whole row, including its selection colour. The first and checkweigher columns
        /// also get their tooltips here.
        /// </summary>
        public static void CellFormatting(ref DataGridView dgv, DataGridViewCellFormattingEventArgs e)
        {
            UnicodeChar.Set_Color(ref dgv, e.RowIndex, e.ColumnIndex);

            if (e.ColumnIndex == 0)
            {
                if (dgv.Rows[e.RowIndex].Cells[0].Value.ToString().Contains('✘'))
                {
                    dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Gainsboro;
                    dgv.Rows[e.RowIndex].DefaultCellStyle.SelectionBackColor = Color.Gainsboro;
                }

                // Define Tooltip
                dgv.Columns[0].ToolTipText = ToolTipText.SampleEnabled;
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ToolTipText.SampleEnabled;
            }

            if (dgv.Columns[e.ColumnIndex].Name == "checkweigher")
            {
                // Define Tooltip
                dgv.Columns["checkweigher"].ToolTipText = ToolTipText.Checkweigher;
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ToolTipText.Checkweigher;
            }
        }

        /// <summary>
        /// Set for the whole of Refresh and cleared even when loading fails, because the catch
        /// there swallows the exception.
        /// </summary>
        public static bool IsRefreshing { get; private set; }

        public static DataTable GetDataTable()
        {
            return dtWeighinginlist;
        }

        public static DataTable GetDtReport()
        {
            return null;
        }

        public static DataTable GetDtExcel()
        {
            // Exports what the grid currently shows. The first column has an empty header in the
            // grid, so it is given the name Active here.
            DataTable dt = dgv.GetDtExcel(); // Helper Extension
            dt.Columns[0].ColumnName = "Active";

            return dt;
        }

        /// <summary>
        /// Only a grid named dgvWeighinginList is filled; any other grid is stored but left
        /// unchanged. The raw table is built first because the display table is copied from it.
        /// </summary>
        public static void Refresh(ref DataGridView refDgv, ref DataManager refDataManager)
        {
            IsRefreshing = true;
            dataManager = refDataManager;
            dgv = refDgv;

            try
            {
                if (dgv.Name == "dgvWeighinginList")
                {
                    dtWeighinginlist = Get_DtWeighinginList();
                    dtDgvWeighinginlist = Get_DtDgvWeighinginList();
                    Refresh_DataGridView();
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while refreshing the weighinginlist dgv.");
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// Invoke StatisticEditor.RefreshAverageWeighinginfo before!!
        /// </summary>
        public static void RefreshGroupNames()
        {
            // Cluster names are copied by row index into both tables, so the group table's rows
            // must be in the same order as the list rows.
            DataTable dt = StatisticEditor.GetDtGroupNames();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dtWeighinginlist.Rows[i]["cluster"] = dt.Rows[i]["cluster"];
                dtDgvWeighinginlist.Rows[i]["cluster"] = dt.Rows[i]["cluster"];
            }

            Refresh_DataGridView();
        }

        private static void Refresh_DataGridView()
        {
            // Columns are created only on the first fill; later refreshes keep them and replace
            // just the rows.
            if (dgv.Columns.Count == 0)
            {
                dgv.Columns.AddRange(
                    new DataGridViewTextBoxColumn() { Name = "active", HeaderText = "" },
                    new DataGridViewTextBoxColumn() { Name = "position", HeaderText = "Pos.", MinimumWidth = 50 },
                    new DataGridViewTextBoxColumn() { Name = "name", HeaderText = "Sample", MinimumWidth = 150 },
                    new DataGridViewTextBoxColumn() { Name = "id", HeaderText = "ID", MinimumWidth = 50 },
                    new DataGridViewTextBoxColumn() { Name = "cluster", HeaderText = "Group", MinimumWidth = 100 },
                    new DataGridViewTextBoxColumn() { Name = "net", HeaderText = "Weight [g]" },
                    new DataGridViewTextBoxColumn() { Name = "tare", HeaderText = "Tare [g]" },                    
                    new DataGridViewTextBoxColumn() { Name = "tare2", HeaderText = "Tare2 [g]" },                    
                    new DataGridViewTextBoxColumn() { Name = "checkweigher", HeaderText = "CW" });

                Set_CellStyle(ref dgv);
            }

            // Add the rows
            dgv.Rows.Clear();
            foreach (DataRow dr in dtDgvWeighinginlist.Rows)
            {
                // Each row is added as strings in column order, so the display table's columns
                // must match the nine grid columns in order. Get_DtWeighinginList sets that order.
                dgv.Rows.Add(dr.ItemArray.Select(obj => obj.ToString()).ToArray());
            }

            // Visibility is set again on every refresh because each load can bring a different
            // method.
            dgv.Columns["checkweigher"].Visible = dataManager.HasCheckweigher();
            dgv.Columns["tare2"].Visible = dataManager.IsMethodTypCoal();
        }

        private static void Set_CellStyle(ref DataGridView dgv)
        {
            dgv.ColumnHeadersDefaultCellStyle.Font = new Font(dgv.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgv.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dgv.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dgv.Columns["net"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgv.Columns["tare"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgv.Columns["checkweigher"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            dgv.NotSortable();

            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle()
            {
                Font = new Font(dgv.Font, FontStyle.Bold),
                WrapMode = DataGridViewTriState.False,
            };

            foreach (DataGridViewColumn column in dgv.Columns)
            {
                column.HeaderCell.Style.ApplyStyle(headerStyle);
                column.ReadOnly = true;
            }
        }

        /// <summary>
        /// Returns an empty table when there is no data. The copy gets string columns so that
        /// symbols can replace the numeric values. Row 0 becomes the reference row "R". For the
        /// remaining rows, active "1" becomes ✔ and anything else ✘. For checkweigher, "0" becomes
        /// ✔ and anything else ✘. Example: active "1", checkweigher "0" gives ✔ and ✔.
        /// </summary>
        private static DataTable Get_DtDgvWeighinginList()
        {
            DataTable dt = new DataTable();

            if (!dtWeighinginlist.IsNullOrEmpty())
            {
                dt = dtWeighinginlist.Copy();
                dt = dt.GetCloneWithColumnsOfDataTypeString();

                // Add "Ref." Name for Referenceposition 'R'
                dt.Rows[0]["active"] = string.Empty;
                dt.Rows[0]["position"] = "R";
                dt.Rows[0]["name"] = "Reference";
                dt.Rows[0]["cluster"] = string.Empty;

                if (dt.Columns.Contains("checkweigher"))
                {
                    dt.Rows[0]["checkweigher"] = string.Empty;
                }

                for (int i = 1; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["active"] = dt.Rows[i]["active"].ToString() == "1" ? '✔' : '✘';

                    if (dt.Columns.Contains("checkweigher"))
                    {
                        dt.Rows[i]["checkweigher"] = dt.Rows[i]["checkweigher"].ToString() == "0" ? '✔' : '✘';
                    }
                }
            }

            dt.TableName = "dtDgvWeighinginList";
            return dt;
        }

        /// <summary>
        /// Returns null when there are no rows. Keeps nine columns and replaces net, tare and tare2
        /// with four-decimal strings (0.5 → "0.5000"). The new columns are appended after
        /// checkweigher, so checkweigher is moved back to the end. The result then matches the
        /// grid's column order.
        /// </summary>
        private static DataTable Get_DtWeighinginList()
        {
            DataTable dt = dataManager.GetDtWeighinginlist();
            if (!dt.IsNullOrEmpty())
            {
                string[] arr_colnames = { "active", "position", "name", "id", "cluster", "net", "tare", "tare2", "checkweigher" };
                dt = dt.DefaultView.ToTable(false, arr_colnames);

                dt.Columns.Add("netF4", typeof(string));
                dt.Columns.Add("tareF4", typeof(string));
                dt.Columns.Add("tare2F4", typeof(string));

                foreach (DataRow row in dt.Rows)
                {
                    row["netF4"] = Convert.ToDouble(row["net"]).ToString("F4");
                    row["tareF4"] = Convert.ToDouble(row["tare"]).ToString("F4");
                    row["tare2F4"] = Convert.ToDouble(row["tare2"]).ToString("F4");
                }

                dt.Columns.Remove("net");
                dt.Columns.Remove("tare");
                dt.Columns.Remove("tare2");
                dt.Columns["netF4"].ColumnName = "net";
                dt.Columns["tareF4"].ColumnName = "tare";
                dt.Columns["tare2F4"].ColumnName = "tare2";

                dt.Columns["checkweigher"].SetOrdinal(dt.Columns.Count - 1);

                return dt;
            }

            return null;
        }
    }
}
