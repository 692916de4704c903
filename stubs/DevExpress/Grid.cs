// Stand-in for DevExpress.XtraGrid (DevExpress WinForms): GridControl with a GridView of columns. The control
// hosts a read-only, full-row-select System.Windows.Forms.DataGridView in virtual mode; the view keeps the
// data-source row indexes in display order (row handle = position in that list), sorts by a clicked column
// (CustomColumnSort decides for columns with ColumnSortMode.Custom), keeps a BindingSource's Position on the
// focused row, and raises the view events for the user's clicks and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Custom }

    public class GridControl : Control, ISupportInitialize
    {
        private object dataSource;

        public BaseView MainView { get; set; }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public object DataSource
        {
            get => dataSource;
            set { dataSource = value; (MainView as GridView)?.Bind(value); }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private string caption, fieldName;
        private int visibleIndex = -1, width = 75;
        internal ColumnSortOrder sortOrder;

        internal GridView View;

        public string Name { get; set; }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        public string FieldName { get => fieldName; set { fieldName = value; View?.LayoutColumns(); } }

        public string Caption { get => caption ?? fieldName; set { caption = value; View?.LayoutColumns(); } }

        public int Width { get => width; set { width = value; View?.LayoutColumns(); } }

        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; View?.LayoutColumns(); } }

        /// <summary>Showing a hidden column puts it after the visible ones.</summary>
        public bool Visible
        {
            get => visibleIndex >= 0;
            set { if (value != Visible) VisibleIndex = value ? (View?.Columns.Max(c => c.visibleIndex) ?? -1) + 1 : -1; }
        }

        /// <summary>Setting a sort order sorts the view by this column alone.</summary>
        public ColumnSortOrder SortOrder
        {
            get => sortOrder;
            set { if (value == sortOrder) return; sortOrder = value; View?.SortBy(this); }
        }
    }

    public class OptionsColumn
    {
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        private readonly GridView view;

        internal GridColumnCollection(GridView view) { this.view = view; }

        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public new void AddRange(IEnumerable<GridColumn> columns)
        {
            foreach (var c in columns) { c.View = view; Add(c); }
            view.LayoutColumns();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : ISupportInitialize
    {
        public string Name { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public enum ShowFilterPanelMode { Default, Never }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs { }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        internal CustomColumnSortEventArgs(GridColumn column, object value1, object value2) { Column = column; Value1 = value1; Value2 = value2; }

        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        internal GridHitInfo(bool inRow, bool inRowCell) { InRow = inRow; InRowCell = inRowCell; }

        public bool InRow { get; }
        public bool InRowCell { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { CellFocus, None }

    public enum GridInHeaderSearchMode { Default, Disabled }

    public enum ShowInHeaderSearchResultsMode { Default, None }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        internal RowCellStyleEventArgs(GridColumn column, object cellValue) { Column = column; CellValue = cellValue; }

        public GridColumn Column { get; }
        public object CellValue { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool KeepGroupExpandedOnSorting { get; set; } = true;
        public DefaultBoolean AllowAddRows { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowDeleteRows { get; set; } = DefaultBoolean.Default;
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public class GridOptionsFilter
    {
        public DefaultBoolean AllowAutoFilterConditionChange { get; set; } = DefaultBoolean.Default;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public DefaultBoolean FilterEditorAllowCustomExpressions { get; set; } = DefaultBoolean.Default;
        public GridInHeaderSearchMode InHeaderSearchMode { get; set; }
        public ShowInHeaderSearchResultsMode ShowInHeaderSearchResults { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }

    public class GridOptionsView
    {
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    public class GridOptionsFind
    {
        public bool AlwaysVisible { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
    }

    public class GridView : BaseView
    {
        /// <summary>The shown rows. Enter raises KeyDown and stays on the row (a DataGridView would move on).</summary>
        private class Table : DataGridView
        {
            protected override bool ProcessDialogKey(Keys keyData)
            {
                if ((keyData & Keys.KeyCode) != Keys.Enter) return base.ProcessDialogKey(keyData);
                OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }

            protected override bool ProcessDataGridViewKey(KeyEventArgs e) => e.KeyCode != Keys.Enter && base.ProcessDataGridViewKey(e);
        }

        private readonly Table table = new Table
        {
            Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AllowUserToAddRows = false,
            AllowUserToDeleteRows = false, AllowUserToResizeRows = false, AllowUserToOrderColumns = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = SystemColors.Window,
            RowHeadersWidth = 24,
        };
        private const int InvalidRowHandle = int.MinValue;
        private GridControl grid;
        private IList list;
        private PropertyDescriptorCollection fields;
        private List<int> rows = new List<int>();          // data-source row index of each row handle
        private int focused = InvalidRowHandle;
        private GridColumn sortColumn;
        private bool syncing, sorting;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            table.CellValueNeeded += (s, e) => e.Value = GetValue(rows[e.RowIndex], (GridColumn)table.Columns[e.ColumnIndex].Tag);
            table.CellFormatting += Table_CellFormatting;
            table.CurrentCellChanged += (s, e) => { if (!syncing && table.CurrentCell != null) Focus(table.CurrentCell.RowIndex); };
            table.ColumnHeaderMouseClick += (s, e) => HeaderClick((GridColumn)table.Columns[e.ColumnIndex].Tag);
            table.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
            table.MouseDoubleClick += (s, e) => DoubleClick?.Invoke(this, new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }

        public GridControl GridControl
        {
            get => grid;
            set { grid = value; grid.Controls.Add(table); }
        }

        public GridColumnCollection Columns { get; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowCellStyleEventHandler RowCellStyle;
        public event KeyEventHandler KeyDown;
        public event EventHandler DoubleClick;

        /// <summary>The focused row; there is no multi-row selection.</summary>
        public int[] GetSelectedRows() => focused >= 0 ? new[] { focused } : new int[0];

        public int GetDataSourceRowIndex(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : InvalidRowHandle;

        public void MoveFirst() => Focus(0);

        public void MoveNext() => Focus(focused < 0 ? 0 : Math.Min(focused + 1, rows.Count - 1));

        public void MovePrev() => Focus(focused > 0 ? focused - 1 : 0);

        public void Focus() => table.Focus();

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var type = table.HitTest(pt.X, pt.Y).Type;
            return new GridHitInfo(type == DataGridViewHitTestType.Cell || type == DataGridViewHitTestType.RowHeader, type == DataGridViewHitTestType.Cell);
        }

        /// <summary>Widens each column to its header and cell texts.</summary>
        public void BestFitColumns()
        {
            LayoutColumns();
            var widths = table.Columns.Cast<DataGridViewColumn>().Select(dc => (column: (GridColumn)dc.Tag, width: dc.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true))).ToList();
            foreach (var (column, width) in widths) column.Width = Math.Max(width, column.MinWidth);
        }

        internal void Bind(object dataSource)
        {
            if (list is IBindingList old) old.ListChanged -= List_ListChanged;
            if (list is BindingSource oldSource) oldSource.PositionChanged -= Source_PositionChanged;
            list = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
            if (list is IBindingList bindingList) bindingList.ListChanged += List_ListChanged;
            if (list is BindingSource source) source.PositionChanged += Source_PositionChanged;
            Reload(false);
        }

        /// <summary>Shows the list again after the data changed. A new list focuses its first row (raising the
        /// focus events); otherwise the focused data row stays focused while it exists.</summary>
        private void Reload(bool keepFocus)
        {
            int oldHandle = focused, focusedRow = GetDataSourceRowIndex(focused);
            if (!keepFocus) focused = InvalidRowHandle;
            fields = list == null ? null : ListBindingHelper.GetListItemProperties(list);
            Sort();
            if (Columns.Count == 0 && fields != null)
                Columns.AddRange(fields.Cast<PropertyDescriptor>().Select((f, i) => new GridColumn { FieldName = f.Name, Caption = f.DisplayName, VisibleIndex = i }));
            ShowRows();
            int handle = keepFocus ? rows.IndexOf(focusedRow) : 0;
            Focus(handle >= 0 ? handle : Math.Max(oldHandle, 0), !keepFocus);
        }

        private void ShowRows()
        {
            syncing = true;
            table.RowCount = 0;
            if (table.Columns.Count > 0) table.RowCount = rows.Count;
            syncing = false;
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            // A changed value needs a new sort only where it may be in the sort column.
            if (e.ListChangedType == ListChangedType.ItemChanged && rows.Count == list.Count
                && (sortColumn == null || (e.PropertyDescriptor != null && e.PropertyDescriptor.Name != sortColumn.FieldName)))
                table.Invalidate();
            else
                Reload(true);
        }

        private void Source_PositionChanged(object sender, EventArgs e)
        {
            if (rows.Count == list.Count) Focus(rows.IndexOf(((BindingSource)list).Position));
        }

        /// <summary>Focuses (and so selects) a row; raises FocusedRowChanged and SelectionChanged when the row
        /// changes and moves a BindingSource to it.</summary>
        private void Focus(int handle, bool force = false)
        {
            if (handle < 0 || handle >= rows.Count) handle = rows.Count > 0 && handle >= 0 ? rows.Count - 1 : InvalidRowHandle;
            bool changed = handle != focused;
            focused = handle;
            syncing = true;
            var col = table.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).FirstOrDefault();
            if (handle < 0 || col == null || table.RowCount <= handle) { table.CurrentCell = null; table.ClearSelection(); }
            else if (table.CurrentCell?.RowIndex != handle) table.CurrentCell = table[col.Index, handle];
            syncing = false;
            if (!changed && !force) return;
            if (list is BindingSource source && handle >= 0) source.Position = rows[handle];
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs());
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        private void HeaderClick(GridColumn column)
        {
            if (!OptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            column.SortOrder = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
        }

        internal void SortBy(GridColumn column)
        {
            if (sorting) return;
            foreach (var c in Columns.Where(c => c != column)) c.sortOrder = ColumnSortOrder.None;
            sortColumn = column.SortOrder == ColumnSortOrder.None ? null : column;
            if (list != null) Reload(true);
            LayoutColumns();
        }

        /// <summary>Puts the data-source rows in display order: by the sort column (ties keep the data-source
        /// order), else as in the data source. A CustomColumnSort handler that changes the sort order during the
        /// sort gets the rows sorted again in the new order.</summary>
        private void Sort()
        {
            rows = Enumerable.Range(0, list?.Count ?? 0).ToList();
            var column = sortColumn;
            if (column == null) return;
            ColumnSortOrder order;
            sorting = true;
            try
            {
                do
                {
                    order = column.SortOrder;
                    int sign = order == ColumnSortOrder.Descending ? -1 : 1;
                    rows.Sort((a, b) =>
                    {
                        int r = Compare(column, a, b);
                        return r != 0 ? sign * r : a.CompareTo(b);
                    });
                } while (column.SortOrder != order);
            }
            finally { sorting = false; }
        }

        private int Compare(GridColumn column, int row1, int row2)
        {
            object v1 = GetValue(row1, column), v2 = GetValue(row2, column);
            if (column.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
            {
                var e = new CustomColumnSortEventArgs(column, v1, v2);
                CustomColumnSort(this, e);
                if (e.Handled) return e.Result;
            }
            bool null1 = v1 == null || v1 is DBNull, null2 = v2 == null || v2 is DBNull;
            if (null1 || null2) return null2.CompareTo(null1);
            return v1.GetType() == v2.GetType() && v1 is IComparable c ? c.CompareTo(v2) : string.Compare(v1.ToString(), v2.ToString(), StringComparison.CurrentCulture);
        }

        private object GetValue(int row, GridColumn column) => fields?.Find(column.FieldName, false)?.GetValue(list[row]);

        /// <summary>Builds the table's columns from the visible GridColumns in VisibleIndex order.</summary>
        internal void LayoutColumns()
        {
            syncing = true;
            table.Columns.Clear();
            table.RowHeadersVisible = OptionsView.ShowIndicator;
            table.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.Font;
            foreach (var c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                var dc = new DataGridViewTextBoxColumn
                {
                    Tag = c, HeaderText = c.Caption, MinimumWidth = Math.Max(c.MinWidth, 2), Width = c.Width, FillWeight = Math.Max(c.Width, 1),
                    AutoSizeMode = c.OptionsColumn.FixedWidth ? DataGridViewAutoSizeColumnMode.None : DataGridViewAutoSizeColumnMode.Fill,
                    Resizable = OptionsCustomization.AllowColumnResizing && c.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False,
                    SortMode = DataGridViewColumnSortMode.Programmatic,
                };
                dc.DefaultCellStyle.Alignment = c.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter
                    : c.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
                table.Columns.Add(dc);
                dc.HeaderCell.SortGlyphDirection = c != sortColumn ? System.Windows.Forms.SortOrder.None
                    : c.SortOrder == ColumnSortOrder.Ascending ? System.Windows.Forms.SortOrder.Ascending : System.Windows.Forms.SortOrder.Descending;
            }
            syncing = false;
            ShowRows();
            if (focused >= 0) Focus(focused);
        }

        /// <summary>Colors the focused row (unless EnableAppearanceFocusedRow is off) and lets RowCellStyle
        /// handlers color each cell.</summary>
        private void Table_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            bool highlight = OptionsSelection.EnableAppearanceFocusedRow;
            Color back = Appearance.FocusedRow.BackColor;
            e.CellStyle.SelectionBackColor = !highlight ? e.CellStyle.BackColor : back.IsEmpty ? SystemColors.Highlight : back;
            e.CellStyle.SelectionForeColor = highlight && back.IsEmpty ? SystemColors.HighlightText : e.CellStyle.ForeColor;
            if (RowCellStyle == null) return;
            var args = new RowCellStyleEventArgs((GridColumn)table.Columns[e.ColumnIndex].Tag, e.Value);
            RowCellStyle(this, args);
            if (!args.Appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = e.CellStyle.SelectionForeColor = args.Appearance.ForeColor;
            if (!args.Appearance.BackColor.IsEmpty) e.CellStyle.BackColor = args.Appearance.BackColor;
        }
    }
}
