/*
 * Lists the samples of the weighing-in list in a grid where only the group column is editable;
 * active and checkweigher flags appear as ✔ or ✘, and position 0 appears as "R". Refresh binds to
 * the grid found in the first pane of the split container, refills it and moves the splitter to
 * fit the visible columns. The grid and the data manager are kept in static fields for later
 * calls. Get_DtStatisticEditor reads the grid back into a table, from which Statistic forms its
 * groups.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using prepDATA20.Utility;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    // class StatisticEditor
    internal static class StatisticEditor
    {
        /// <summary>
        /// The grid found by Refresh; Get_DtStatisticEditor and GetDtGroupNames read it back. It
        /// stays null until a refresh finds it.
        /// </summary>
        private static DataGridView dgv;
        /// <summary>
        /// Kept from the last Refresh for use by Get_DtWeighinginlist.
        /// </summary>
        private static DataManager dataManager;

        /// <summary>
        /// Colors marker characters through UnicodeChar.Set_Color, greys out and locks rows whose
        /// first cell holds ✘, and sets tool tips on the first and checkweigher columns. A null
        /// first-cell value throws and is logged, like any other failure here.
        /// </summary>
        public static void CellFormatting(ref DataGridView dgv, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                UnicodeChar.Set_Color(ref dgv, e.RowIndex, e.ColumnIndex);

                if (e.ColumnIndex == 0)
                {
                    if (dgv.Rows[e.RowIndex].Cells[0].Value.ToString().Contains('✘'))
                    {
                        dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Gainsboro;
                        dgv.Rows[e.RowIndex].DefaultCellStyle.SelectionBackColor = Color.Gainsboro;
                        // Locking the row also keeps its group cell from being edited.
                        dgv.Rows[e.RowIndex].ReadOnly = true;
                    }
                    dgv.Columns[0].ToolTipText = ToolTipText.SampleEnabled;
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ToolTipText.SampleEnabled;
                }

                if (dgv.Columns[e.ColumnIndex].Name == "checkweigher")
                {
                    dgv.Columns["checkweigher"].ToolTipText = ToolTipText.Checkweigher;
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ToolTipText.Checkweigher;
                }
            }
            catch (Exception ex) { SessionLogger.LogError(ex, "An error occurred while cell formatting the statistic editor dgv."); }
        }

        public static DataTable GetDtGroupNames() { return DataGridViewExtensions.GetDtRaw(dgv); }

        /// <summary>
        /// Both return null, so this view adds nothing to reports or Excel.
        /// </summary>
        public static DataTable GetDtReport() { return null; }
        public static DataTable GetDtExcel() { return null; }

        public static void Refresh(ref DataManager dm, ref SplitContainer splitContainer)
        {
            // The data manager is stored before the live-watch check, so later reads use the
            // newest one even when the refresh is skipped.
            dataManager = dm;
            if (dataManager.IsLiveWatchData()) { return; }

            try
            {
                // Only the first control of Panel1 is checked, and only a grid named
                // dgvStatisticEditor is used; anything else leaves the view unchanged.
                DataGridView dgv = splitContainer.Panel1.Controls[0] as DataGridView;
                if (dgv != null && dgv.Name == "dgvStatisticEditor")
                {
                    StatisticEditor.dgv = dgv;
                    Refresh_DataGridView();
                    // The checkweigher column is shown only for data with a checkweigher.
                    dgv.Columns["checkweigher"].Visible = dataManager.HasCheckweigher();
                    // Comes after the visibility change, because the splitter width sums only the
                    // visible columns.
                    Refresh_SplitterDistance(ref splitContainer);
                }
            }
            catch (Exception e) { SessionLogger.LogError(e, "An error occurred while refreshing the statistic editor dgv."); }
        }
        
        /// <summary>
        /// Builds the columns only on the first call and leaves only the group column editable;
        /// later calls just refill the rows. Row 0 is the aliquot row, with blank flags and no
        /// group, and it is locked.
        /// </summary>
        private static void Refresh_DataGridView()
        {
            if (dgv.Columns.Count == 0)
            {
                dgv.Columns.AddRange(new DataGridViewColumn[] { 
                    new DataGridViewTextBoxColumn() { Name = "active",    HeaderText = "" },
                    new DataGridViewTextBoxColumn() { Name = "position",  HeaderText = "Pos.",     MinimumWidth = 50 },
                    new DataGridViewTextBoxColumn() { Name = "name",      HeaderText = "Sample",   MinimumWidth = 150 },
                    new DataGridViewTextBoxColumn() { Name = "id",        HeaderText = "ID" },
                    new DataGridViewTextBoxColumn() { Name = "cluster",   HeaderText = "Group",    MinimumWidth = 100 },
                    new DataGridViewTextBoxColumn() { Name = "checkweigher",  HeaderText = "CW" }});

                dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                dgv.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
                dgv.DefaultCellStyle.WrapMode = DataGridViewTriState.False;

                DataGridViewExtensions.NotSortable(dgv);

                DataGridViewCellStyle columnBoldStyle = new DataGridViewCellStyle() {
                    Font = new Font(dgv.Font, FontStyle.Bold),
                    WrapMode = DataGridViewTriState.False };

                foreach (DataGridViewColumn column in dgv.Columns) {
                    column.HeaderCell.Style.ApplyStyle(columnBoldStyle);
                    if (column.Name == "cluster")
                        column.ReadOnly = false;
                    else
                        column.ReadOnly = true;
                }
            }
            
            dgv.Rows.Clear();

            DataTable dtWeighinginlist = Get_DtWeighinginlist();
            if (DtTools.IsNullOrEmpty(dtWeighinginlist)) { return; }

            // convert *all* columns to string type
            dtWeighinginlist = DtTools.GetCloneWithColumnsOfDataTypeString(dtWeighinginlist);

            // Aliquot
            dtWeighinginlist.Rows[0]["active"] = dtWeighinginlist.Rows[0]["cluster"] = dtWeighinginlist.Rows[0]["Checkweigher"] = "";

            // Probe
            for (int i = 1; i < dtWeighinginlist.Rows.Count; i++) {
                // The string columns let ✔ and ✘ be stored as text. Active "1" becomes ✔;
                // checkweigher is inverted, with "0" becoming ✔ and any other value ✘. Column
                // lookups by name fall back to ignoring case, so "Active" finds "active".
                dtWeighinginlist.Rows[i]["Active"] = dtWeighinginlist.Rows[i]["Active"].ToString() == "1" ? '✔' : '✘';
                dtWeighinginlist.Rows[i]["Checkweigher"] = dtWeighinginlist.Rows[i]["checkweigher"].ToString() == "0" ? '✔' : '✘';
            }

            foreach (DataRow row in dtWeighinginlist.Rows) {
                string[] rowString = row.ItemArray.Select(obj => obj.ToString()).ToArray();
                // Position 0 is shown as "R", and Statistic maps "R" back to table position0.
                if (rowString[1] == "0")
                    rowString[1] = "R";
                // Cell order follows the column order chosen in Get_DtWeighinginlist, which
                // matches the grid's columns.
                dgv.Rows.Add(rowString);
            }

            dgv.Rows[0].ReadOnly = true;
        }

        private static void Refresh_SplitterDistance(ref SplitContainer splitContainer)
        {
            int width = 0;
            foreach (DataGridViewColumn column in dgv.Columns)
                if (column.Visible)
                    width += column.Width;
            // 50 pixels are added beyond the summed widths of the shown columns, at most up to
            // the widest distance the split container allows.
            splitContainer.SplitterDistance = Math.Min(width + 50, splitContainer.Width - splitContainer.Panel2MinSize - splitContainer.SplitterWidth);
        }
        
        /// <summary>
        /// Keeps just the six columns, in grid order; passing false keeps duplicate rows.
        /// </summary>
        private static DataTable Get_DtWeighinginlist()
        {
            DataTable dt = dataManager.GetDtWeighinginlist();

            string[] columns = { "active", "position", "name", "id", "cluster", "checkweigher" };
            dt = dt.DefaultView.ToTable(false, columns);

            return dt;
        }


        /// <summary>
        /// Copies the visible grid rows into a table with one column per grid column, hidden ones
        /// such as checkweigher included, typed by each column's ValueType or as string when that
        /// is unset. Returns an empty table before the grid is known, and a partly filled one if
        /// copying fails.
        /// </summary>
        public static DataTable Get_DtStatisticEditor()
        {
            DataTable dt = new DataTable();
            try
            {
                if (dgv != null)
                {
                    foreach (DataGridViewColumn column in dgv.Columns)
                    {
                        System.Type type = column.ValueType;
                        if (type == null)
                            type = typeof(string);
                        dt.Columns.Add(column.Name, type);
                    }

                    foreach (DataGridViewRow row in dgv.Rows)
                    {
                        if (!row.Visible)
                            continue;

                        DataRow dr = dt.NewRow();
                        foreach (DataGridViewCell cell in row.Cells)
                            dr[cell.ColumnIndex] = cell.Value;
                        dt.Rows.Add(dr);
                    }
                }
            }
            catch (Exception e) { SessionLogger.LogError(e, "An error occurred while refreshing the statistic editor datatable."); }
            return dt;
        }
    }
}
