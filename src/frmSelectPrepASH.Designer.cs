namespace prepDATA20
{
    partial class frmSelectPrepASH
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bdsSelectPrepASH = new System.Windows.Forms.BindingSource(this.components);
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnCancleClose = new System.Windows.Forms.Button();
            this.gdcSelectPrepASH = new DevExpress.XtraGrid.GridControl();
            this.gdvSelectPrepASH = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.btnSearch = new System.Windows.Forms.Button();
            this.progressPanel = new DevExpress.XtraWaitForm.ProgressPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvSubnet = new System.Windows.Forms.DataGridView();
            this.colSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colIPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDelete = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btnAdd = new System.Windows.Forms.Button();
            this.tbAddSubnet = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.lblSslMode = new System.Windows.Forms.Label();
            this.cbSslMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbIPAddress = new DevExpress.XtraEditors.CheckEdit();
            this.tbIPAddress = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabSearch = new System.Windows.Forms.TabPage();
            this.tabSubnet = new System.Windows.Forms.TabPage();
            this.panelAddSubnet = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.bdsSelectPrepASH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdcSelectPrepASH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdvSelectPrepASH)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubnet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbIPAddress.Properties)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabSearch.SuspendLayout();
            this.tabSubnet.SuspendLayout();
            this.panelAddSubnet.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.Location = new System.Drawing.Point(386, 4);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 2;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnCancleClose
            // 
            this.btnCancleClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancleClose.Location = new System.Drawing.Point(463, 4);
            this.btnCancleClose.Name = "btnCancleClose";
            this.btnCancleClose.Size = new System.Drawing.Size(75, 23);
            this.btnCancleClose.TabIndex = 3;
            this.btnCancleClose.Text = "Close";
            this.btnCancleClose.UseVisualStyleBackColor = true;
            this.btnCancleClose.Click += new System.EventHandler(this.btnCancleClose_Click);
            // 
            // gdcSelectPrepASH
            // 
            this.gdcSelectPrepASH.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdcSelectPrepASH.Location = new System.Drawing.Point(3, 3);
            this.gdcSelectPrepASH.MainView = this.gdvSelectPrepASH;
            this.gdcSelectPrepASH.Name = "gdcSelectPrepASH";
            this.gdcSelectPrepASH.Size = new System.Drawing.Size(531, 186);
            this.gdcSelectPrepASH.TabIndex = 4;
            this.gdcSelectPrepASH.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gdvSelectPrepASH});
            // 
            // gdvSelectPrepASH
            // 
            this.gdvSelectPrepASH.GridControl = this.gdcSelectPrepASH;
            this.gdvSelectPrepASH.Name = "gdvSelectPrepASH";
            this.gdvSelectPrepASH.OptionsBehavior.Editable = false;
            this.gdvSelectPrepASH.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gdvSelectPrepASH.OptionsBehavior.ReadOnly = true;
            this.gdvSelectPrepASH.OptionsCustomization.AllowColumnMoving = false;
            this.gdvSelectPrepASH.OptionsCustomization.AllowColumnResizing = false;
            this.gdvSelectPrepASH.OptionsCustomization.AllowFilter = false;
            this.gdvSelectPrepASH.OptionsCustomization.AllowQuickHideColumns = false;
            this.gdvSelectPrepASH.OptionsCustomization.AllowSort = false;
            this.gdvSelectPrepASH.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.False;
            this.gdvSelectPrepASH.OptionsFilter.AllowFilterEditor = false;
            this.gdvSelectPrepASH.OptionsFilter.AllowMRUFilterList = false;
            this.gdvSelectPrepASH.OptionsFilter.FilterEditorAllowCustomExpressions = DevExpress.Utils.DefaultBoolean.False;
            this.gdvSelectPrepASH.OptionsFilter.InHeaderSearchMode = DevExpress.XtraGrid.Views.Grid.GridInHeaderSearchMode.Disabled;
            this.gdvSelectPrepASH.OptionsFilter.ShowInHeaderSearchResults = DevExpress.XtraGrid.Views.Grid.ShowInHeaderSearchResultsMode.None;
            this.gdvSelectPrepASH.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gdvSelectPrepASH.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gdvSelectPrepASH.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gdvSelectPrepASH.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gdvSelectPrepASH.OptionsView.ShowGroupPanel = false;
            this.gdvSelectPrepASH.OptionsView.ShowIndicator = false;
            this.gdvSelectPrepASH.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gdvSelectPrepASH_FocusedRowChanged);
            this.gdvSelectPrepASH.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gdvSelectPrepASH_KeyDown);
            this.gdvSelectPrepASH.DoubleClick += new System.EventHandler(this.gdvSelectPrepASH_DoubleClick);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSearch.Location = new System.Drawing.Point(8, 4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 1;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // progressPanel
            // 
            this.progressPanel.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.progressPanel.Appearance.Options.UseBackColor = true;
            this.progressPanel.Caption = "Please Wait";
            this.progressPanel.Description = "Searching for prepASH...";
            this.progressPanel.Enabled = false;
            this.progressPanel.Location = new System.Drawing.Point(193, 83);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.ShowToolTips = false;
            this.progressPanel.Size = new System.Drawing.Size(180, 40);
            this.progressPanel.TabIndex = 16;
            this.progressPanel.Text = "progressPanel";
            this.progressPanel.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSearch);
            this.panel1.Controls.Add(this.btnSelect);
            this.panel1.Controls.Add(this.btnCancleClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 281);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(545, 30);
            this.panel1.TabIndex = 18;
            // 
            // dgvSubnet
            // 
            this.dgvSubnet.AllowUserToAddRows = false;
            this.dgvSubnet.AllowUserToDeleteRows = false;
            this.dgvSubnet.AllowUserToResizeColumns = false;
            this.dgvSubnet.AllowUserToResizeRows = false;
            this.dgvSubnet.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvSubnet.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSubnet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSubnet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvSubnet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSelect,
            this.colIPAddress,
            this.colDelete});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSubnet.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSubnet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSubnet.Location = new System.Drawing.Point(3, 33);
            this.dgvSubnet.MultiSelect = false;
            this.dgvSubnet.Name = "dgvSubnet";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSubnet.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvSubnet.RowHeadersVisible = false;
            this.dgvSubnet.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvSubnet.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvSubnet.Size = new System.Drawing.Size(531, 156);
            this.dgvSubnet.TabIndex = 19;
            this.dgvSubnet.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSubnet_CellContentClick);
            this.dgvSubnet.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvSubnet_CellPainting);
            this.dgvSubnet.SelectionChanged += new System.EventHandler(this.dgvSubnet_SelectionChanged);
            // 
            // colSelect
            // 
            this.colSelect.HeaderText = "Select";
            this.colSelect.Name = "colSelect";
            this.colSelect.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colSelect.Width = 60;
            // 
            // colIPAddress
            // 
            this.colIPAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colIPAddress.HeaderText = "IP Address";
            this.colIPAddress.Name = "colIPAddress";
            this.colIPAddress.ReadOnly = true;
            this.colIPAddress.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colIPAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDelete
            // 
            this.colDelete.HeaderText = "";
            this.colDelete.Name = "colDelete";
            this.colDelete.ReadOnly = true;
            this.colDelete.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colDelete.Text = "Delete";
            this.colDelete.UseColumnTextForButtonValue = true;
            this.colDelete.Width = 75;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(455, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 20;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tbAddSubnet
            // 
            this.tbAddSubnet.Location = new System.Drawing.Point(332, 5);
            this.tbAddSubnet.MaxLength = 11;
            this.tbAddSubnet.Name = "tbAddSubnet";
            this.tbAddSubnet.Size = new System.Drawing.Size(67, 20);
            this.tbAddSubnet.TabIndex = 21;
            this.tbAddSubnet.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbAddSubnet.TextChanged += new System.EventHandler(this.tbAddSubnet_TextChanged);
            this.tbAddSubnet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbAddSubnet_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(260, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "Add Subnet:";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.lblSslMode);
            this.panelControl1.Controls.Add(this.cbSslMode);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.cbIPAddress);
            this.panelControl1.Controls.Add(this.tbIPAddress);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(0, 218);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(545, 63);
            this.panelControl1.TabIndex = 17;
            // 
            // lblSslMode
            // 
            this.lblSslMode.AutoSize = true;
            this.lblSslMode.Location = new System.Drawing.Point(385, 39);
            this.lblSslMode.Name = "lblSslMode";
            this.lblSslMode.Size = new System.Drawing.Size(78, 13);
            this.lblSslMode.TabIndex = 21;
            this.lblSslMode.Text = "SSL/TLS Mode:";
            // 
            // cbSslMode
            // 
            this.cbSslMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSslMode.Location = new System.Drawing.Point(465, 36);
            this.cbSslMode.Name = "cbSslMode";
            this.cbSslMode.Size = new System.Drawing.Size(70, 21);
            this.cbSslMode.TabIndex = 20;
            this.cbSslMode.DropDownClosed += new System.EventHandler(this.cbSslMode_DropDownClosed);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(499, 18);
            this.label2.TabIndex = 19;
            this.label2.Text = "The prepASH device can only be found if TCP port 3306 is open and reachable on the network.";
            // 
            // cbIPAddress
            // 
            this.cbIPAddress.Location = new System.Drawing.Point(12, 36);
            this.cbIPAddress.Name = "cbIPAddress";
            this.cbIPAddress.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbIPAddress.Properties.Appearance.Options.UseFont = true;
            this.cbIPAddress.Properties.Caption = "Use this IP address:";
            this.cbIPAddress.Size = new System.Drawing.Size(120, 20);
            this.cbIPAddress.TabIndex = 14;
            this.cbIPAddress.CheckedChanged += new System.EventHandler(this.CkeckBoxIPAddress_CheckedChanged);
            // 
            // tbIPAddress
            // 
            this.tbIPAddress.Location = new System.Drawing.Point(129, 35);
            this.tbIPAddress.Name = "tbIPAddress";
            this.tbIPAddress.Size = new System.Drawing.Size(99, 21);
            this.tbIPAddress.TabIndex = 15;
            this.tbIPAddress.TextChanged += new System.EventHandler(this.TextBoxIPAddress_TextChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(392, 5);
            this.label4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 19);
            this.label4.TabIndex = 26;
            this.label4.Text = ".0/24";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabSearch);
            this.tabControl.Controls.Add(this.tabSubnet);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(545, 218);
            this.tabControl.TabIndex = 29;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabSearch
            // 
            this.tabSearch.Controls.Add(this.progressPanel);
            this.tabSearch.Controls.Add(this.gdcSelectPrepASH);
            this.tabSearch.Location = new System.Drawing.Point(4, 22);
            this.tabSearch.Name = "tabSearch";
            this.tabSearch.Padding = new System.Windows.Forms.Padding(3);
            this.tabSearch.Size = new System.Drawing.Size(537, 192);
            this.tabSearch.TabIndex = 0;
            this.tabSearch.Text = "Search";
            this.tabSearch.UseVisualStyleBackColor = true;
            // 
            // tabSubnet
            // 
            this.tabSubnet.BackColor = System.Drawing.SystemColors.Control;
            this.tabSubnet.Controls.Add(this.dgvSubnet);
            this.tabSubnet.Controls.Add(this.panelAddSubnet);
            this.tabSubnet.Location = new System.Drawing.Point(4, 22);
            this.tabSubnet.Name = "tabSubnet";
            this.tabSubnet.Padding = new System.Windows.Forms.Padding(3);
            this.tabSubnet.Size = new System.Drawing.Size(537, 192);
            this.tabSubnet.TabIndex = 1;
            this.tabSubnet.Text = "Subnet";
            // 
            // panelAddSubnet
            // 
            this.panelAddSubnet.BackColor = System.Drawing.SystemColors.Control;
            this.panelAddSubnet.Controls.Add(this.tbAddSubnet);
            this.panelAddSubnet.Controls.Add(this.btnAdd);
            this.panelAddSubnet.Controls.Add(this.label1);
            this.panelAddSubnet.Controls.Add(this.label4);
            this.panelAddSubnet.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAddSubnet.Location = new System.Drawing.Point(3, 3);
            this.panelAddSubnet.Name = "panelAddSubnet";
            this.panelAddSubnet.Size = new System.Drawing.Size(531, 30);
            this.panelAddSubnet.TabIndex = 27;
            // 
            // frmSelectPrepASH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(545, 311);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(561, 350);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(561, 350);
            this.Name = "frmSelectPrepASH";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select prepASH";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSelectPrepASH_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.bdsSelectPrepASH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdcSelectPrepASH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdvSelectPrepASH)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubnet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbIPAddress.Properties)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabSearch.ResumeLayout(false);
            this.tabSubnet.ResumeLayout(false);
            this.panelAddSubnet.ResumeLayout(false);
            this.panelAddSubnet.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnCancleClose;
        private DevExpress.XtraGrid.GridControl gdcSelectPrepASH;
        private DevExpress.XtraGrid.Views.Grid.GridView gdvSelectPrepASH;
        private System.Windows.Forms.BindingSource bdsSelectPrepASH;
        private System.Windows.Forms.Button btnSearch;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dgvSubnet;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TextBox tbAddSubnet;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.CheckEdit cbIPAddress;
        private System.Windows.Forms.TextBox tbIPAddress;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabSearch;
        private System.Windows.Forms.TabPage tabSubnet;
        private System.Windows.Forms.Panel panelAddSubnet;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSelect;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIPAddress;
        private System.Windows.Forms.DataGridViewButtonColumn colDelete;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbSslMode;
        private System.Windows.Forms.Label lblSslMode;
    }
}
