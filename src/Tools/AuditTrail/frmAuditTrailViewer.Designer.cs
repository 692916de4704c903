namespace prepDATA20.Tools.AuditTrail
{
    partial class frmAuditTrailViewer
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
            this.btnClose = new System.Windows.Forms.Button();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.miAuditTrail = new System.Windows.Forms.ToolStripMenuItem();
            this.miAuditTrail_Import = new System.Windows.Forms.ToolStripMenuItem();
            this.miAuditTrail_Export = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.gdcAuditTrail = new DevExpress.XtraGrid.GridControl();
            this.gdvAuditTrail = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.progressPanelAuditTrail = new DevExpress.XtraWaitForm.ProgressPanel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblSource = new DevExpress.XtraEditors.LabelControl();
            this.menuStrip.SuspendLayout();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdcAuditTrail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdvAuditTrail)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();

            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(804, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 25);
            this.btnClose.TabIndex = 74;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;

            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miAuditTrail });
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(884, 24);
            this.menuStrip.TabIndex = 76;
            this.menuStrip.Text = "menuStrip1";

            this.miAuditTrail.BackColor = System.Drawing.Color.Moccasin;
            this.miAuditTrail.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miAuditTrail_Import, this.miAuditTrail_Export });
            this.miAuditTrail.Name = "miAuditTrail";
            this.miAuditTrail.Size = new System.Drawing.Size(73, 20);
            this.miAuditTrail.Text = "Audit Trail";

            this.miAuditTrail_Import.Name = "miAuditTrail_Import";
            this.miAuditTrail_Import.Size = new System.Drawing.Size(110, 22);
            this.miAuditTrail_Import.Text = "Import";
            this.miAuditTrail_Import.Click += new System.EventHandler(this.miAuditTrail_Import_Click);

            this.miAuditTrail_Export.Name = "miAuditTrail_Export";
            this.miAuditTrail_Export.Size = new System.Drawing.Size(110, 22);
            this.miAuditTrail_Export.Text = "Export";
            this.miAuditTrail_Export.Click += new System.EventHandler(this.miAuditTrail_Export_Click);

            this.panelBottom.Controls.Add(this.btnClose);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 712);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(884, 29);
            this.panelBottom.TabIndex = 77;

            this.gdcAuditTrail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdcAuditTrail.Location = new System.Drawing.Point(0, 58);
            this.gdcAuditTrail.MainView = this.gdvAuditTrail;
            this.gdcAuditTrail.Name = "gdcAuditTrail";
            this.gdcAuditTrail.Size = new System.Drawing.Size(884, 654);
            this.gdcAuditTrail.TabIndex = 78;
            this.gdcAuditTrail.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gdvAuditTrail });

            this.gdvAuditTrail.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gdvAuditTrail.GridControl = this.gdcAuditTrail;
            this.gdvAuditTrail.Name = "gdvAuditTrail";
            this.gdvAuditTrail.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gdvAuditTrail.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gdvAuditTrail.OptionsBehavior.Editable = false;
            this.gdvAuditTrail.OptionsBehavior.ReadOnly = true;
            this.gdvAuditTrail.OptionsCustomization.AllowColumnMoving = false;
            this.gdvAuditTrail.OptionsCustomization.AllowFilter = false;
            this.gdvAuditTrail.OptionsCustomization.AllowGroup = false;
            this.gdvAuditTrail.OptionsCustomization.AllowQuickHideColumns = false;
            this.gdvAuditTrail.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.True;
            this.gdvAuditTrail.OptionsFilter.InHeaderSearchMode = DevExpress.XtraGrid.Views.Grid.GridInHeaderSearchMode.Disabled;
            this.gdvAuditTrail.OptionsMenu.EnableColumnMenu = false;
            this.gdvAuditTrail.OptionsMenu.EnableFooterMenu = false;
            this.gdvAuditTrail.OptionsMenu.EnableGroupPanelMenu = false;
            this.gdvAuditTrail.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gdvAuditTrail.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gdvAuditTrail.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gdvAuditTrail.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gdvAuditTrail.OptionsView.ShowAutoFilterRow = true;
            this.gdvAuditTrail.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gdvAuditTrail.OptionsView.ShowGroupPanel = false;

            this.progressPanelAuditTrail.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanelAuditTrail.Appearance.Options.UseBackColor = true;
            this.progressPanelAuditTrail.Caption = "Please Wait";
            this.progressPanelAuditTrail.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.progressPanelAuditTrail.Description = "Loading Data...";
            this.progressPanelAuditTrail.Enabled = false;
            this.progressPanelAuditTrail.Location = new System.Drawing.Point(355, 257);
            this.progressPanelAuditTrail.Name = "progressPanelAuditTrail";
            this.progressPanelAuditTrail.Size = new System.Drawing.Size(192, 72);
            this.progressPanelAuditTrail.TabIndex = 79;
            this.progressPanelAuditTrail.Text = "progressPanelAuditTrail";
            this.progressPanelAuditTrail.Visible = false;

            this.panelTop.BackColor = System.Drawing.SystemColors.Control;
            this.panelTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTop.Controls.Add(this.lblSource);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 24);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(884, 34);
            this.panelTop.TabIndex = 80;

            this.lblSource.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblSource.Appearance.Options.UseFont = true;
            this.lblSource.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblSource.Location = new System.Drawing.Point(24, 5);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(847, 20);
            this.lblSource.TabIndex = 5;
            this.lblSource.Text = "Source:";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(884, 741);
            this.Controls.Add(this.progressPanelAuditTrail);
            this.Controls.Add(this.gdcAuditTrail);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.panelBottom);
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(900, 500);
            this.Name = "frmAuditTrailViewer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Audit Trail Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAuditTrailViewer_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdcAuditTrail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdvAuditTrail)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem miAuditTrail;
        private System.Windows.Forms.ToolStripMenuItem miAuditTrail_Import;
        private System.Windows.Forms.ToolStripMenuItem miAuditTrail_Export;
        private System.Windows.Forms.Panel panelBottom;
        private DevExpress.XtraGrid.GridControl gdcAuditTrail;
        private DevExpress.XtraGrid.Views.Grid.GridView gdvAuditTrail;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanelAuditTrail;
        private System.Windows.Forms.Panel panelTop;
        private DevExpress.XtraEditors.LabelControl lblSource;
    }
}
