using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace prepDATA20.Forms
{
    public class frmSelectUser : Form
    {
        private prepDATA20.Module.Tools.WeighingTool.User user;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.BindingNavigator bdnSelectUser;
        private System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator;
        private System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
        private DevExpress.XtraGrid.GridControl gdcSelectUser;
        private DevExpress.XtraGrid.Views.Grid.GridView gdvSelectUser;
        private System.Windows.Forms.BindingSource bdsSelectUser;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        public string ReturnValue { get; set; }

        public frmSelectUser(prepDATA20.Module.Tools.WeighingTool.User user)
        {
            this.user = user;
            InitializeComponent();
        }

        private void frmSelectUser_Shown(object sender, EventArgs e)
        {
            btnOk.Enabled = false;
            if (user.GetUserSelection(out DataTable dt))
            {
                btnOk.Enabled = true;
                Load_GridView(in dt);
            }
            gdvSelectUser.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        }

        private void Load_GridView(in System.Data.DataTable dt)
        {
            bdsSelectUser.DataSource = dt;
            bdnSelectUser.BindingSource = bdsSelectUser;
            gdcSelectUser.DataSource = bdsSelectUser;
            gdvSelectUser.Appearance.HeaderPanel.Font = new Font(gdvSelectUser.Appearance.HeaderPanel.Font, FontStyle.Bold);
            gdvSelectUser.BestFitColumns();
            prepDATA20.Utility.SystemTools.Set_Double_Buffering(gdcSelectUser);
            bdnSelectUser.Enabled = true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            SelectUser();
        }

        private void gdvSelectUser_DoubleClick(object sender, EventArgs e)
        {
            DevExpress.Utils.DXMouseEventArgs ea = e as DevExpress.Utils.DXMouseEventArgs;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = (sender as DevExpress.XtraGrid.Views.Grid.GridView).CalcHitInfo(ea.Location);
            if (info.InRow || info.InRowCell)
            {
                SelectUser();
            }
        }

        private void gdvSelectUser_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter selects only where OK could, i.e. once a user list is loaded.
            if (e.KeyCode == Keys.Enter && btnOk.Enabled)
            {
                SelectUser();
            }
        }

        private void SelectUser()
        {
            string currentOperator = ((DataTable)bdsSelectUser.DataSource).Rows[bdsSelectUser.Position][0].ToString();
            if (!user.IsUserLocked(currentOperator))
            {
                ReturnValue = currentOperator;
                DialogResult = DialogResult.OK;
            }
        }

        private void gdvSelectUser_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)gdcSelectUser.MainView;
            int[] selectedRows = view.GetSelectedRows();
            if (selectedRows.Length != 0)
            {
                if (selectedRows[0] >= 0)
                {
                    Set_GridView_BackColor(SystemColors.GradientActiveCaption);
                    btnOk.Enabled = true;
                    bdnSelectUser.Enabled = true;
                }
                else
                {
                    Set_GridView_BackColor(Color.White);
                    btnOk.Enabled = false;
                    bdnSelectUser.Enabled = false;
                }
            }
        }

        private void Set_GridView_BackColor(Color color)
        {
            gdvSelectUser.Appearance.FocusedRow.BackColor = color;
            gdvSelectUser.Appearance.FocusedCell.BackColor = color;
            gdvSelectUser.Appearance.SelectedRow.BackColor = color;
            gdvSelectUser.Appearance.HideSelectionRow.BackColor = color;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectUser));
            bdnSelectUser = new BindingNavigator(components);
            bindingNavigatorCountItem = new ToolStripLabel();
            bindingNavigatorMoveFirstItem = new ToolStripButton();
            bindingNavigatorMovePreviousItem = new ToolStripButton();
            bindingNavigatorSeparator = new ToolStripSeparator();
            bindingNavigatorPositionItem = new ToolStripTextBox();
            bindingNavigatorSeparator1 = new ToolStripSeparator();
            bindingNavigatorMoveNextItem = new ToolStripButton();
            bindingNavigatorMoveLastItem = new ToolStripButton();
            bindingNavigatorSeparator2 = new ToolStripSeparator();
            gdcSelectUser = new DevExpress.XtraGrid.GridControl();
            gdvSelectUser = new DevExpress.XtraGrid.Views.Grid.GridView();
            bdsSelectUser = new BindingSource(components);
            btnOk = new Button();
            btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)bdnSelectUser).BeginInit();
            bdnSelectUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gdcSelectUser).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gdvSelectUser).BeginInit();
            ((System.ComponentModel.ISupportInitialize)bdsSelectUser).BeginInit();
            SuspendLayout();
            // 
            // bdnSelectUser
            // 
            bdnSelectUser.AddNewItem = null;
            bdnSelectUser.CountItem = bindingNavigatorCountItem;
            bdnSelectUser.DeleteItem = null;
            bdnSelectUser.Dock = DockStyle.Bottom;
            bdnSelectUser.Items.AddRange(new ToolStripItem[] { bindingNavigatorMoveFirstItem, bindingNavigatorMovePreviousItem, bindingNavigatorSeparator, bindingNavigatorPositionItem, bindingNavigatorCountItem, bindingNavigatorSeparator1, bindingNavigatorMoveNextItem, bindingNavigatorMoveLastItem, bindingNavigatorSeparator2 });
            bdnSelectUser.Location = new Point(0, 553);
            bdnSelectUser.MoveFirstItem = bindingNavigatorMoveFirstItem;
            bdnSelectUser.MoveLastItem = bindingNavigatorMoveLastItem;
            bdnSelectUser.MoveNextItem = bindingNavigatorMoveNextItem;
            bdnSelectUser.MovePreviousItem = bindingNavigatorMovePreviousItem;
            bdnSelectUser.Name = "bdnSelectUser";
            bdnSelectUser.PositionItem = bindingNavigatorPositionItem;
            bdnSelectUser.Size = new Size(800, 25);
            bdnSelectUser.TabIndex = 14;
            bdnSelectUser.Text = "bdnSelectUser";
            // 
            // bindingNavigatorCountItem
            // 
            bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            bindingNavigatorCountItem.Size = new Size(35, 22);
            bindingNavigatorCountItem.Text = "of {0}";
            bindingNavigatorCountItem.ToolTipText = "Total number of items";
            bindingNavigatorCountItem.Visible = false;
            // 
            // bindingNavigatorMoveFirstItem
            // 
            bindingNavigatorMoveFirstItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveFirstItem.Image = (Image)resources.GetObject("bindingNavigatorMoveFirstItem.Image");
            bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            bindingNavigatorMoveFirstItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveFirstItem.Size = new Size(23, 22);
            bindingNavigatorMoveFirstItem.Text = "of {0}";
            bindingNavigatorMoveFirstItem.Visible = false;
            // 
            // bindingNavigatorMovePreviousItem
            // 
            bindingNavigatorMovePreviousItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bindingNavigatorMovePreviousItem.Image = (Image)resources.GetObject("bindingNavigatorMovePreviousItem.Image");
            bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
            bindingNavigatorMovePreviousItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMovePreviousItem.Size = new Size(23, 22);
            bindingNavigatorMovePreviousItem.Text = "Move previous";
            bindingNavigatorMovePreviousItem.Visible = false;
            // 
            // bindingNavigatorSeparator
            // 
            bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
            bindingNavigatorSeparator.Size = new Size(6, 25);
            bindingNavigatorSeparator.Visible = false;
            // 
            // bindingNavigatorPositionItem
            // 
            bindingNavigatorPositionItem.AccessibleName = "Position";
            bindingNavigatorPositionItem.AutoSize = false;
            bindingNavigatorPositionItem.Font = new Font("Segoe UI", 9F);
            bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
            bindingNavigatorPositionItem.Size = new Size(50, 23);
            bindingNavigatorPositionItem.Text = "0";
            bindingNavigatorPositionItem.ToolTipText = "Current position";
            bindingNavigatorPositionItem.Visible = false;
            // 
            // bindingNavigatorSeparator1
            // 
            bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
            bindingNavigatorSeparator1.Size = new Size(6, 25);
            bindingNavigatorSeparator1.Visible = false;
            // 
            // bindingNavigatorMoveNextItem
            // 
            bindingNavigatorMoveNextItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveNextItem.Image = (Image)resources.GetObject("bindingNavigatorMoveNextItem.Image");
            bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            bindingNavigatorMoveNextItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveNextItem.Size = new Size(23, 22);
            bindingNavigatorMoveNextItem.Text = "of {0}";
            bindingNavigatorMoveNextItem.Visible = false;
            // 
            // bindingNavigatorMoveLastItem
            // 
            bindingNavigatorMoveLastItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveLastItem.Image = (Image)resources.GetObject("bindingNavigatorMoveLastItem.Image");
            bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
            bindingNavigatorMoveLastItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveLastItem.Size = new Size(23, 22);
            bindingNavigatorMoveLastItem.Text = "of {0}";
            bindingNavigatorMoveLastItem.Visible = false;
            // 
            // bindingNavigatorSeparator2
            // 
            bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            bindingNavigatorSeparator2.Size = new Size(6, 25);
            bindingNavigatorSeparator2.Visible = false;
            // 
            // gdcSelectUser
            // 
            gdcSelectUser.Dock = DockStyle.Fill;
            gdcSelectUser.Location = new Point(0, 0);
            gdcSelectUser.MainView = gdvSelectUser;
            gdcSelectUser.Name = "gdcSelectUser";
            gdcSelectUser.Size = new Size(800, 553);
            gdcSelectUser.TabIndex = 15;
            gdcSelectUser.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gdvSelectUser });
            // 
            // gdvSelectUser
            // 
            gdvSelectUser.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            gdvSelectUser.GridControl = gdcSelectUser;
            gdvSelectUser.Name = "gdvSelectUser";
            gdvSelectUser.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            gdvSelectUser.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            gdvSelectUser.OptionsBehavior.Editable = false;
            gdvSelectUser.OptionsBehavior.ReadOnly = true;
            gdvSelectUser.OptionsCustomization.AllowColumnMoving = false;
            gdvSelectUser.OptionsCustomization.AllowFilter = false;
            gdvSelectUser.OptionsCustomization.AllowGroup = false;
            gdvSelectUser.OptionsCustomization.AllowQuickHideColumns = false;
            gdvSelectUser.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.True;
            gdvSelectUser.OptionsFilter.InHeaderSearchMode = DevExpress.XtraGrid.Views.Grid.GridInHeaderSearchMode.Disabled;
            gdvSelectUser.OptionsFind.AlwaysVisible = true;
            gdvSelectUser.OptionsMenu.EnableColumnMenu = false;
            gdvSelectUser.OptionsMenu.EnableFooterMenu = false;
            gdvSelectUser.OptionsMenu.EnableGroupPanelMenu = false;
            gdvSelectUser.OptionsMenu.ShowAutoFilterRowItem = false;
            gdvSelectUser.OptionsMenu.ShowGroupSortSummaryItems = false;
            gdvSelectUser.OptionsSelection.EnableAppearanceFocusedCell = false;
            gdvSelectUser.OptionsSelection.EnableAppearanceHideSelection = false;
            gdvSelectUser.OptionsView.ShowAutoFilterRow = true;
            gdvSelectUser.OptionsView.ShowGroupExpandCollapseButtons = false;
            gdvSelectUser.OptionsView.ShowGroupPanel = false;
            gdvSelectUser.FocusedRowChanged += gdvSelectUser_FocusedRowChanged;
            gdvSelectUser.KeyDown += gdvSelectUser_KeyDown;
            gdvSelectUser.DoubleClick += gdvSelectUser_DoubleClick;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Location = new Point(644, 553);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 17;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(721, 553);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 16;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmSelectUser
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(800, 578);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            Controls.Add(gdcSelectUser);
            Controls.Add(bdnSelectUser);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSelectUser";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Select User";
            Shown += frmSelectUser_Shown;
            ((System.ComponentModel.ISupportInitialize)bdnSelectUser).EndInit();
            bdnSelectUser.ResumeLayout(false);
            bdnSelectUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gdcSelectUser).EndInit();
            ((System.ComponentModel.ISupportInitialize)gdvSelectUser).EndInit();
            ((System.ComponentModel.ISupportInitialize)bdsSelectUser).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
