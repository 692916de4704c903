namespace prepDATA20
{
    partial class frmSelectSamplelist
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
            this.dgvSelectSamplelist = new System.Windows.Forms.DataGridView();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSelectSamplelist)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();

            this.dgvSelectSamplelist.AllowUserToAddRows = false;
            this.dgvSelectSamplelist.AllowUserToDeleteRows = false;
            this.dgvSelectSamplelist.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvSelectSamplelist.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvSelectSamplelist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSelectSamplelist.MultiSelect = false;
            this.dgvSelectSamplelist.Name = "dgvSelectSamplelist";
            this.dgvSelectSamplelist.ReadOnly = true;
            this.dgvSelectSamplelist.RowHeadersVisible = false;
            this.dgvSelectSamplelist.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSelectSamplelist.TabIndex = 0;
            this.dgvSelectSamplelist.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvSelectSamplelist_DataBindingComplete);
            this.dgvSelectSamplelist.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSelectSamplelist_CellDoubleClick);

            this.panelButtons.Controls.Add(this.btnOk);
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Size = new System.Drawing.Size(520, 40);
            this.panelButtons.Name = "panelButtons";

            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnOk.Location = new System.Drawing.Point(352, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 24);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);

            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.Location = new System.Drawing.Point(433, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 361);
            this.Controls.Add(this.dgvSelectSamplelist);
            this.Controls.Add(this.panelButtons);
            this.MinimizeBox = false;
            this.Name = "frmSelectSamplelist";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Sample List";
            ((System.ComponentModel.ISupportInitialize)(this.dgvSelectSamplelist)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvSelectSamplelist;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
