/*
 * Builds per-group statistics (mean, sample standard deviation and relative standard deviation) of
 * initial, residue and result values, and shows them as one read-only grid per group in the second
 * pane of a split container. Refresh runs a fixed pipeline. Active samples of the statistic editor
 * are grouped by their group text into position lists. Those positions pick per-position values
 * out of the result dataset, and the gathered values are reduced to three-line statistic cells.
 * Each stage is kept in a static field that the next stage reads, and the grids, the report table
 * and the Excel table are all built from the last one.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    // class Statistic
    internal static class Statistic
    {
        /// <summary>
        /// Scroll panel holding the group labels and grids. Create_Panel creates it once and every
        /// later refresh reuses it, so later refreshes ignore which split container they are given.
        /// </summary>
        private static Panel panel;
        /// <summary>
        /// One table per active group, named group1, group2 and so on in sorted group order,
        /// holding raw per-position values joined by CRLF. Only Get_DsStatisticValue reads it.
        /// </summary>
        private static DataSet dsGroupValue;
        /// <summary>
        /// Tables with the same names as in dsGroupValue, holding the three-line statistic cells.
        /// It is the source of the grids and of GetDtReport and GetDtExcel, and stays null until a
        /// refresh gets past the live-watch check.
        /// </summary>
        private static DataSet dsStatisticValue;
        /// <summary>
        /// Two string columns, group and comma-joined positions, with one row per group, sorted by
        /// group.
        /// </summary>
        private static DataTable dtGroupPosition;

        // Get
        public static DataTable GetDtReport() { return Get_DataTable(false); }
        /// <summary>
        /// Both getters merge all group tables into one. The Excel variant uses captions such as
        /// "Residue" as column names; the report variant keeps names such as "endValue".
        /// </summary>
        public static DataTable GetDtExcel() { return Get_DataTable(true); }

        // Refresh
        public static void Refresh(ref DataManager dataManager, ref SplitContainer splitContainer)
        {
            // Live-watch data is skipped entirely, so the fields and grids keep the state of the
            // last refresh.
            if (dataManager.IsLiveWatchData()) { return; }

            try
            {
                // Data must be rebuilt before the grid, because Refresh_DataGridView reads
                // dsStatisticValue.
                Refresh_Data();
                Refresh_DataGridView(ref splitContainer);                    
            }
            catch (Exception e) { SessionLogger.LogError(e, "An error occurred while refreshing the statistic dgv."); }
        }

        public static void Clear()
        {
            // Nothing exists to clear before the first grid refresh creates the panel. The
            // controls are copied to an array first, because disposing a child removes it from
            // panel.Controls and would change the collection while it is being looped over.
            if (panel != null)
            {
                // The grids and labels are disposed, not only removed.
                foreach (Control control in panel.Controls.Cast<Control>().ToArray())
                    control.Dispose();
                panel.Controls.Clear();
            }
        }


        // Get_DataTable
        private static DataTable Get_DataTable(bool columnHeaderText)
        {
            // The result starts without columns. Merge adds the columns of the first table and
            // appends the rows of each table in turn, so all groups end up as rows of one table.
            DataTable dt = new DataTable();
            foreach (DataTable dtStatisticValue in dsStatisticValue.Tables)
            {
                // Renamed on a copy, so the stored tables keep their internal names for the report.
                DataTable dtValue = dtStatisticValue.Copy();
                // With captions as names, endValue becomes "Residue" and endValueUnit becomes
                // "Residue Unit", for example.
                if(columnHeaderText)
                    for(int i = 0; i < dtValue.Columns.Count; i++)
                        dtValue.Columns[i].ColumnName = dtValue.Columns[i].Caption;
                dt.Merge(dtValue.Copy());
            }
            return dt;
        }

        // Refresh
        private static void Refresh_Data()
        {
            // The order matters: Get_DsGroupValue reads dtGroupPosition and Get_DsStatisticValue
            // reads dsGroupValue, both through these fields.
            dtGroupPosition = Get_DtGroupPosition();
            dsGroupValue = Get_DsGroupValue();
            dsStatisticValue = Get_DsStatisticValue();
        }

        /// <summary>
        /// Groups active samples by their group text. A row counts only when its group cell is not
        /// blank and its active cell holds ✔, and positions of the same group are joined with
        /// commas in grid order. Example: rows (A, 1), (B, R), (A, 3) give A with "1,3" and B with
        /// "R". An exception is logged and the rows gathered so far are still returned.
        /// </summary>
        private static DataTable Get_DtGroupPosition()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("group");
            dt.Columns.Add("position");

            try
            {
                DataTable dtStatisticEditor = StatisticEditor.Get_DtStatisticEditor();

                foreach (DataRow dr in dtStatisticEditor.Rows)
	            {
                    string active = dr["active"].ToString();
                    string group = dr["cluster"].ToString();
                    string position = dr["position"].ToString();

                    if(!string.IsNullOrWhiteSpace(group) && active.Contains('✔'))
                    {
                        // Single quotes in the group text are doubled so the Select filter stays
                        // valid; a'b becomes 'a''b'.
                        DataRow[] rows = dt.Select("group = '" + group.Replace("'", "''") + "'");
                        if(rows.Length > 0)
                        {
                            DataRow existingRow = rows[0];
                            existingRow["position"] = existingRow["position"].ToString() + "," +position;
                        }
                        else
                            dt.Rows.Add(group, position);
                    }
                }
            }
            catch (Exception e) { SessionLogger.LogError(e, "An error occurred while refreshing the statistic group datatable."); }
            
            // Sorting through the default view and copying it back yields a new table in ascending
            // group order, which fixes the group1, group2 numbering and the grid order. The column
            // holds text, so "10" sorts before "9".
            dt.DefaultView.Sort = dt.Columns[0].ColumnName + " ASC";
            dt = dt.DefaultView.ToTable();
            return dt;
        }

        /// <summary>
        /// For every group, and for every row of the first result table, collects initial, endValue
        /// and result at the same row index from each of the group's position tables, one value per
        /// line. Example: positions "1,3" at row 0 give initial "a1\r\na3", taken from position1
        /// and position3. The position tables must be row-aligned with the first table, since the
        /// index i2 is used in all of them.
        /// </summary>
        private static DataSet Get_DsGroupValue()
        {
            DataSet ds = new DataSet();

            try
            {
                DataSet dsDataGridView = Result.Get_DsDataGridView();

                int i = 1;
                foreach (DataRow row in dtGroupPosition.Rows)
                {
                    // Names run group1, group2 and so on, following the sorted order of
                    // dtGroupPosition.
                    DataTable dt = new DataTable("group" + i++);
                    string group = row["group"].ToString();
                    
                    dt.Columns.AddRange(new DataColumn[] {
                        new DataColumn("group", typeof(string)),
                        new DataColumn("resultName", typeof(string)),
                        new DataColumn("position", typeof(string)),
                        new DataColumn("initial", typeof(string)),
                        new DataColumn("endValue", typeof(string)),
                        new DataColumn("result", typeof(string)),
                        new DataColumn("resultUnit", typeof(string)),
                        new DataColumn("resultMode", typeof(string)),
                        new DataColumn("resultBase", typeof(string)),
                    });

                    // Without a result dataset the group table is still added, with columns but no
                    // rows.
                    if(dsDataGridView  != null)
                    {
                        int rowCount = dsDataGridView.Tables[0].Rows.Count;
                        for (int i2 = 0; i2 < rowCount; i2++)
                        {
                            string[] tmp_position = row["position"].ToString().Split(',');

                            StringBuilder tmp_initial = new StringBuilder();
                            StringBuilder tmp_endValue = new StringBuilder();
                            StringBuilder tmp_result = new StringBuilder();

                            string resultName = dsDataGridView.Tables[0].Rows[i2]["resultName"].ToString();
                            string resultMode = dsDataGridView.Tables[0].Rows[i2]["resultMode"].ToString();
                            string resultUnit = dsDataGridView.Tables[0].Rows[i2]["unit"].ToString();
                            string resultBase = dsDataGridView.Tables[0].Rows[i2]["resultBase"].ToString();

                            for(int i3 = 0; i3 < tmp_position.Length; i3++)
                            {
                                string pos = tmp_position[i3];

                                // Position 0 is shown as "R" in the editor grid, so "R" is mapped
                                // back here to find table position0.
                                if (pos == "R")
                                    pos = "0";

                                DataTable dtPosition = dsDataGridView.Tables["position" + pos];
                                // A missing or empty position table ends the loop for this row, so
                                // positions listed after it add no values.
                                if (dtPosition == null || dtPosition.Rows.Count == 0) { break; }

                                tmp_initial.Append(dtPosition.Rows[i2]["initial"].ToString()).Append("\r\n");
                                tmp_endValue.Append(dtPosition.Rows[i2]["endValue"].ToString()).Append("\r\n");
                                tmp_result.Append(dtPosition.Rows[i2]["result"].ToString()).Append("\r\n");
                                // resultName is overwritten for each position, so the last
                                // position read wins over the name from the first table.
                                resultName = dtPosition.Rows[i2]["resultName"].ToString();
                            }

                            DataRow drg = dt.NewRow();
                            drg["group"] = row["group"];
                            drg["resultName"] = resultName;
                            drg["position"] = row["position"].ToString();
                            // Only the trailing CRLF after the last value is cut; empty values in
                            // between keep their line.
                            drg["initial"] = tmp_initial.ToString().TrimEnd('\r', '\n');
                            drg["endValue"] = tmp_endValue.ToString().TrimEnd('\r', '\n');
                            drg["result"] = tmp_result.ToString().TrimEnd('\r', '\n');
                            drg["resultUnit"] = resultUnit;
                            drg["resultMode"] = resultMode;
                            drg["resultBase"] = resultBase;
                            dt.Rows.Add(drg);
                        }
                    }
                    ds.Tables.Add(dt);
                }
            }
            catch (Exception e) { SessionLogger.LogError(e, "An error occurred while refreshing the statistic group dataset."); }
            return ds;
        }

        /// <summary>
        /// Turns each group table into a statistic table of the same name, with one output row per
        /// input row. Each value cell becomes three lines (mean, std, rstd) from
        /// Get_Statistic_Values, next to a matching unit cell. The captions set here become the
        /// column names in GetDtExcel.
        /// </summary>
        private static DataSet Get_DsStatisticValue()
        {
            DataSet ds = new DataSet();

            try
            {
                foreach (DataTable dtValue in dsGroupValue.Tables)
                {
                    DataTable dt = new DataTable(dtValue.TableName);
                    dt.Columns.Add(new DataColumn("group", typeof(string)) { Caption = "Group" });
                    dt.Columns.Add(new DataColumn("resultName", typeof(string)) { Caption = "Result Name" });
                    dt.Columns.Add(new DataColumn("position", typeof(string)) { Caption = "Position" });
                    dt.Columns.Add(new DataColumn("n", typeof(string))        { Caption = "n" });
                    dt.Columns.Add(new DataColumn("label", typeof(string))    { Caption = "Label" });
                    dt.Columns.Add(new DataColumn("initial", typeof(string))  { Caption = "Initial" });
                    dt.Columns.Add(new DataColumn("initialUnit", typeof(string))  { Caption = "Initial Unit" });
                    dt.Columns.Add(new DataColumn("endValue", typeof(string)) { Caption = "Residue" });
                    dt.Columns.Add(new DataColumn("endValueUnit", typeof(string)) { Caption = "Residue Unit" });
                    dt.Columns.Add(new DataColumn("result", typeof(string))   { Caption = "Result" });
                    dt.Columns.Add(new DataColumn("resultUnit", typeof(string)) { Caption = "Result Unit" });

                    int rowCount = dtValue.Rows.Count;
                    for (int i2 = 0; i2 < rowCount; i2++)
                    {
                        DataRow drv = dtValue.Rows[i2];
                        string resultUnit = drv["resultUnit"].ToString();
                        string resultBase = drv["resultBase"].ToString();
                        string resultMode = drv["resultMode"].ToString();

                        string initial = drv["initial"].ToString();
                        string endValue = drv["endValue"].ToString();
                        string result = drv["result"].ToString();

                        DataRow drt = dt.NewRow();
                        drt["group"] = drv["group"];
                        drt["resultName"] = drv["resultName"];
                        // Long position lists are wrapped by MultiLine for display.
                        drt["position"] = MultiLine(drv["position"].ToString());
                        // n counts the result lines that parse as numbers other than NaN.
                        // Splitting on '\r' leaves each '\n' at the start of the next piece, and
                        // Trim removes it. Example: "1.2\r\n1,4\r\nx" gives 2.
                        drt["n"] = drv["result"].ToString().Split('\r').Count(x => { double d; return double.TryParse(x.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d) && !double.IsNaN(d); }).ToString(); ;

                        drt["label"] = "mean\r\nstd\r\nrstd";
                        drt["initial"] = Get_Statistic_Values(initial, "g");
                        // Unit cells stay empty when there are no values, so unit lines appear
                        // only beside statistic lines. Initial and residue are fixed to grams,
                        // with % for rstd.
                        drt["initialUnit"] = string.IsNullOrEmpty(initial) ? "" : "g\r\ng\r\n%";
                        drt["endValue"] = Get_Statistic_Values(endValue, "g");
                        drt["endValueUnit"] = string.IsNullOrEmpty(endValue) ? "" : "g\r\ng\r\n%";
                        drt["result"] = Get_Statistic_Values(result, drv["resultUnit"].ToString());
                        // Unlike the other unit cells, the result unit is filled even when the
                        // result is empty.
                        drt["resultUnit"] = string.Format("{0}\r\n{0}\r\n%", drv["resultUnit"]);

                        dt.Rows.Add(drt);
                    }
                    ds.Tables.Add(dt);                    
                }
            }
            catch (Exception e) { SessionLogger.LogError(e, "An error occurred while refreshing the statistic value dataset."); }
            return ds;
        }

        /// <summary>
        /// Wraps a comma-separated list into lines of about 30 characters. A new line starts when
        /// the next part plus two characters would pass 30 and the line is not empty. No comma is
        /// written at a line start, so the break takes the comma's place. Example with three
        /// 10-character parts: 10, then 10+10+2=22 fits and gives 21, then 21+10+2=33 wraps, giving
        /// "aaaaaaaaaa,bbbbbbbbbb" and "cccccccccc". A first part longer than 30 is never wrapped.
        /// </summary>
        private static string MultiLine(string input)
        {
            int margin = 30;
            string[] parts = input.Split(',');
            StringBuilder line = new StringBuilder();
            int lineLength = 0;
            foreach (string part in parts) {
                // wenn das Wort nicht in die aktuelle Zeile passt
                if (lineLength + part.Length + (line.Length > 0 ? 2 : 0) > margin && line.Length > 0) {
                    line.AppendLine();
                    lineLength = 0;
                }
                // Komma hinzufügen, falls nicht am Zeilenanfang
                if(lineLength > 0 && line.Length > 0) {
                    line.Append(",");
                    lineLength += 1;
                }
                line.Append(part);
                lineLength += part.Length;
            }
            // A trailing comma from an empty last part, as in "1,", is removed, giving "1".
            return line.ToString().TrimEnd(',');
        }

        /// <summary>
        /// Returns the mean, sample standard deviation and relative standard deviation in percent
        /// of CRLF-separated values, joined by Environment.NewLine. It returns an empty string when
        /// no value is given or none parses.
        /// </summary>
        private static string Get_Statistic_Values(in string values, in string unit)
        {
            string result = string.Empty;
            if (string.IsNullOrEmpty(values))
                return result;

            // Takes the largest count of digits after the separator (dot or comma) over all lines;
            // mean and std are printed with one digit more. Example: "1.25" and "1.3" give 2, so
            // the format is "0.000".
            int decimalLength = values.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Where(v => !string.IsNullOrWhiteSpace(v)).Select(v => { v = v.Replace(',', '.'); int p = v.IndexOf('.'); return p < 0 ? 0 : v.Length - p - 1; }).Max();

            // Commas are treated as decimal separators and values are parsed with the invariant
            // culture. Lines that do not parse or that give NaN are dropped.
            List<double> numbers = values.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.TryParse(v.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : (double?)null).Where(v => v.HasValue && !double.IsNaN(v.Value)).Select(v => v.Value).ToList();
            if (numbers.Count == 0) return string.Empty;

            double avg = numbers.Average();
            double variance = numbers.Sum(v => (v - avg) * (v - avg));
            // Sample deviation divides by n-1. A single value has no deviation, so std and rstd
            // come out as NaN and print as "NaN".
            double std = Math.Sqrt(numbers.Count > 1 ? variance / (numbers.Count - 1) : double.NaN);
            // rstd is NaN when the mean is zero, so no division by zero takes place.
            double rstd = (double.IsNaN(std) || avg == 0) ? double.NaN : (std / avg) * 100;

            string format = $"0.{new string('0', decimalLength + 1)}";

            // Worked example: 1.25, 1.35 and 1.30 give a mean of 1.300. The squared deviations sum
            // to 0.0025+0.0025+0 = 0.005, which divided by 2 and rooted gives std 0.050, and rstd
            // is 0.05/1.3*100 = 3.846. ToString with a format but no provider uses the current
            // culture, so the shown separator follows system settings.
            return string.Join(Environment.NewLine, new[] { double.IsNaN(avg) ? "NaN" : avg.ToString(format), double.IsNaN(std) ? "NaN" : std.ToString(format), double.IsNaN(rstd) ? "NaN" : rstd.ToString("0.000") });
        }

        /// <summary>
        /// Rebuilds the grids from dsStatisticValue: one label and one grid per group table that
        /// has rows, stacked top-down in the scroll panel. Layout is suspended while the controls
        /// are replaced.
        /// </summary>
        private static void Refresh_DataGridView(ref SplitContainer splitContainer)
        {
            try
            {
                Create_Panel(ref splitContainer);

                panel.SuspendLayout();
                // The grids and labels of the last refresh are disposed, not only removed.
                Clear();
                // Tables are walked backwards and each grid is added before its label. A control
                // docked to the top that is added later sits above earlier ones, so group1 ends up
                // first and each label appears above its grid.
                for (int i1 = dsStatisticValue.Tables.Count - 1; i1 >= 0; i1--)
                {
                    // A copy is changed, so dsStatisticValue keeps its group column for the report
                    // and Excel tables.
                    DataTable dtValue = dsStatisticValue.Tables[i1].Copy();
                    if (dtValue.Rows.Count > 0)
                    {
                        string groupName = dtValue.Rows[0]["group"].ToString();
                        // Without the group column, the ten remaining values line up with the ten
                        // grid columns, so ItemArray can be added directly as a row.
                        dtValue.Columns.RemoveAt(dtValue.Columns.IndexOf("group"));

                        DataGridView dgv = new DataGridView();
                        SystemTools.Set_Double_Buffering(dgv);

                        dgv.Columns.AddRange(new DataGridViewColumn[] { 
                            new DataGridViewTextBoxColumn() { Name = "resultName",      HeaderText = "Result Name", MinimumWidth = 220 },
                            new DataGridViewTextBoxColumn() { Name = "position",        HeaderText = "Pos.",        MinimumWidth = 200 },
                            new DataGridViewTextBoxColumn() { Name = "n",               HeaderText = "n",           MinimumWidth = 20 },
                            new DataGridViewTextBoxColumn() { Name = "label",           HeaderText = "",            Width = 100,   MinimumWidth = 60 },
                            new DataGridViewTextBoxColumn() { Name = "initial",         HeaderText = "Initial",     MinimumWidth = 80 },
                            new DataGridViewTextBoxColumn() { Name = "initialUnit",     HeaderText = "" },
                            new DataGridViewTextBoxColumn() { Name = "endValue",        HeaderText = "Residue",     MinimumWidth = 80 },
                            new DataGridViewTextBoxColumn() { Name = "endValueUnit",    HeaderText = "" },
                            new DataGridViewTextBoxColumn() { Name = "result",          HeaderText = "Result",      MinimumWidth = 80 },
                            new DataGridViewTextBoxColumn() { Name = "resultUnit",      HeaderText = "" },
                        });

                        // Set_CellStyle looks up columns by name, so it must come after the
                        // AddRange above.
                        Set_CellStyle(ref dgv);

                        foreach (DataRow dr in dtValue.Rows)
                            dgv.Rows.Add(dr.ItemArray);

                        // Height is 47 pixels per row plus 25; for example, 3 rows give 166.
                        dgv.Height = (dgv.Rows.Count * 47) + 25;
                        panel.Controls.Add(dgv);
                        AddGroupLabel(groupName);
                    }
                }
                panel.ResumeLayout();
            }
            catch (Exception e) { SessionLogger.LogError(e, "An error occurred while refreshing the statistic dgv."); }
        }

        /// <summary>
        /// Adds a bold "Group: name" label, 25 pixels high and docked to the top. Its place depends
        /// on its order in the panel's controls, so the caller adds it right after its grid.
        /// </summary>
        private static void AddGroupLabel(string groupName)
        {
            Label lbl = new Label();
            lbl.Text = "Group: " + groupName;
            lbl.Dock = DockStyle.Top;
            lbl.TextAlign = ContentAlignment.MiddleLeft;
            lbl.Height = 25;
            lbl.Font = new Font(lbl.Font, FontStyle.Bold);

            panel.Controls.Add(lbl);
        }

        /// <summary>
        /// Creates the panel only on the first call; it fills Panel2 and scrolls when the grids are
        /// taller than the pane.
        /// </summary>
        private static void Create_Panel(ref SplitContainer splitContainer)
        {
            if (panel == null)
            {
                panel = new Panel();
                panel.Dock = DockStyle.Fill;
                panel.AutoScroll = true;
                splitContainer.Panel2.Controls.Add(panel);
                // DoubleBuffered is a protected property of Control, so it is set through
                // reflection, making the panel paint through an off-screen buffer.
                typeof(Panel).InvokeMember("DoubleBuffered", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, panel, new object[] { true });
            }
        }

        /// <summary>
        /// Makes the grid read-only and unsortable, with auto-sized columns and rows, no row
        /// headers, bold headers and right-aligned value columns. ColumnHeadersHeightSizeMode is
        /// assigned twice, and the later value, DisableResizing, is the one in effect.
        /// </summary>
        private static void Set_CellStyle(ref DataGridView dgv)
        {
            DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
            columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = SystemColors.Control;
            columnHeaderStyle.Font = new Font("Tahoma", 8.25F);
            columnHeaderStyle.ForeColor = SystemColors.WindowText;
            columnHeaderStyle.Padding = new Padding(1, 0, 0, 0);
            columnHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = DataGridViewTriState.True;
            dgv.ColumnHeadersDefaultCellStyle = columnHeaderStyle;

            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle.BackColor = SystemColors.Window;
            dataGridViewCellStyle.Font = new Font("Tahoma", 8.25F);
            dataGridViewCellStyle.ForeColor = Color.FromArgb(40, 40, 40);
            dataGridViewCellStyle.Padding = new Padding(8, 2, 0, 2);
            dataGridViewCellStyle.SelectionBackColor = SystemColors.Window;
            dataGridViewCellStyle.SelectionForeColor = SystemColors.MenuText;
            dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
            dgv.DefaultCellStyle = dataGridViewCellStyle;

            dgv.BorderStyle = BorderStyle.None;
            dgv.ReadOnly = true;
            dgv.Dock = DockStyle.Top;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.AllowUserToResizeColumns = false;
            dgv.AllowUserToResizeRows = false;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgv.BackgroundColor = SystemColors.Window;
            dgv.BorderStyle = BorderStyle.None;
            dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dgv.AllowUserToResizeRows = false;
            dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgv.RowHeadersVisible = false;

            DataGridViewExtensions.NotSortable(dgv);

            DataGridViewCellStyle columnBoldStyle = new DataGridViewCellStyle() {
                Font = new Font(dgv.Font, FontStyle.Bold),
                WrapMode = DataGridViewTriState.False };

            foreach (DataGridViewColumn dgvc in dgv.Columns) {
                dgvc.HeaderCell.Style.ApplyStyle(columnBoldStyle);
                dgvc.ReadOnly = true;
            }

            dgv.Columns["label"].DefaultCellStyle.Font = new Font(dgv.Font, FontStyle.Bold);
            // Unit columns drop the eight-pixel left padding of the default style, so each unit
            // sits close to the right-aligned value before it.
            dgv.Columns["initialUnit"].DefaultCellStyle.Padding = new Padding(0, 2, 0, 2);
            dgv.Columns["endValueUnit"].DefaultCellStyle.Padding = new Padding(0, 2, 0, 2);
            dgv.Columns["resultUnit"].DefaultCellStyle.Padding = new Padding(0, 2, 0, 2);

            dgv.Columns["initial"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgv.Columns["endValue"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgv.Columns["result"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgv.Columns["initial"].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgv.Columns["endValue"].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgv.Columns["result"].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
        }
    }
}
