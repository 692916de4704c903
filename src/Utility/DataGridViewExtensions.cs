using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20.Utility
{
    /// <summary>
    /// Column builders and table readers for the modules' grids. Tables read from a grid hold text
    /// columns; the grid's new-row placeholder is never read.
    /// </summary>
    internal static class DataGridViewExtensions
    {
        public static void Add_CheckBoxColumn(DataGridView dgv, string name, string headerText, int width)
        {
            dgv.Columns.Add(new DataGridViewCheckBoxColumn { Name = name, HeaderText = headerText, Width = width });
        }

        /// <summary>
        /// A read-only text column.
        /// </summary>
        public static void Add_TextColumn(DataGridView dgv, string name, string headerText, int width, int minimumWidth, bool visible)
        {
            dgv.Columns.Add(new DataGridViewTextBoxColumn { Name = name, HeaderText = headerText, MinimumWidth = minimumWidth, Width = width, Visible = visible, ReadOnly = true });
        }

        /// <summary>
        /// An editable text column taking at most maxInputLength characters.
        /// </summary>
        public static void Add_TextBoxColumn(DataGridView dgv, string name, string headerText, int width, int minimumWidth, int maxInputLength)
        {
            dgv.Columns.Add(new DataGridViewTextBoxColumn { Name = name, HeaderText = headerText, MinimumWidth = minimumWidth, Width = width, MaxInputLength = maxInputLength });
        }

        public static void Add_ComboBoxColumn(DataGridView dgv, string name, string headerText, int width, bool visible, string[] items)
        {
            DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn { Name = name, HeaderText = headerText, Width = width, Visible = visible, FlatStyle = FlatStyle.Flat };
            column.Items.AddRange(items.Distinct().ToArray<object>());
            dgv.Columns.Add(column);
        }

        public static void NotSortable(this DataGridView dgv)
        {
            foreach (DataGridViewColumn column in dgv.Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>
        /// Hides every column whose cells are all blank.
        /// </summary>
        public static void HideEmptyColumns(this DataGridView dgv)
        {
            foreach (DataGridViewColumn column in dgv.Columns)
                column.Visible = dgv.Rows.Cast<DataGridViewRow>().Any(row => !row.IsNewRow && !string.IsNullOrWhiteSpace(row.Cells[column.Index].Value?.ToString()));
        }

        /// <summary>
        /// Replaces the rows: each grid column takes the table column of the same name.
        /// </summary>
        public static void FillData(this DataGridView dgv, DataTable dt)
        {
            dgv.Rows.Clear();
            if (dt == null)
                return;
            foreach (DataRow row in dt.Rows)
                dgv.Rows.Add(dgv.Columns.Cast<DataGridViewColumn>().Select(c => dt.Columns.Contains(c.Name) ? row[c.Name] : null).ToArray());
        }

        /// <summary>
        /// All rows, columns named by their Name; withHiddenColumns also takes invisible columns.
        /// </summary>
        public static DataTable GetDataTable(DataGridView dgv, bool headerText, bool withHiddenColumns) => Get_DataTable(dgv, headerText, withHiddenColumns, false);

        /// <summary>
        /// Every column and row as shown in the editor, for saving the grid.
        /// </summary>
        public static DataTable GetDtRaw(this DataGridView dgv) => Get_DataTable(dgv, false, true, false);

        /// <summary>
        /// Visible columns named by their header text; rows without content (e.g. empty editor
        /// rows) are left out.
        /// </summary>
        public static DataTable GetDtExcel(this DataGridView dgv) => Get_DataTable(dgv, true, false, true);

        /// <summary>
        /// All columns under their internal names; rows without content are left out.
        /// </summary>
        public static DataTable GetDtReport(this DataGridView dgv) => Get_DataTable(dgv, false, true, true);

        private static DataTable Get_DataTable(DataGridView dgv, bool headerText, bool withHiddenColumns, bool skipEmptyRows)
        {
            DataTable dt = new DataTable(dgv.Name);
            DataGridViewColumn[] columns = dgv.Columns.Cast<DataGridViewColumn>().Where(c => withHiddenColumns || c.Visible).OrderBy(c => c.DisplayIndex).ToArray();
            foreach (DataGridViewColumn column in columns)
            {
                string name = headerText ? column.HeaderText : column.Name;
                while (dt.Columns.Contains(name))
                    name += " ";
                dt.Columns.Add(name, typeof(string));
            }

            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow || (skipEmptyRows && columns.All(c => c is DataGridViewCheckBoxColumn || string.IsNullOrWhiteSpace(row.Cells[c.Index].Value?.ToString()))))
                    continue;
                dt.Rows.Add(columns.Select(c => row.Cells[c.Index].Value?.ToString()).ToArray<object>());
            }
            return dt;
        }
    }
}
