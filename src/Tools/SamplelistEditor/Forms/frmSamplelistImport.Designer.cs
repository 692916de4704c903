namespace prepDATA20.Tools.SamplelistEditor.Forms
{
    partial class frmSamplelistImport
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
            this.cbImportLoactionType = new System.Windows.Forms.ComboBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblLocation = new System.Windows.Forms.Label();
            this.btnSelectLocation = new System.Windows.Forms.Button();
            this.btnSelectSamplelist = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbSamplelistName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            this.cbImportLoactionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImportLoactionType.Items.AddRange(new object[] { "PrepASH", "Drive" });
            this.cbImportLoactionType.Location = new System.Drawing.Point(16, 14);
            this.cbImportLoactionType.Name = "cbImportLoactionType";
            this.cbImportLoactionType.Size = new System.Drawing.Size(70, 21);
            this.cbImportLoactionType.TabIndex = 1;
            this.cbImportLoactionType.TabStop = false;
            this.cbImportLoactionType.SelectionChangeCommitted += new System.EventHandler(this.cbImportSource_SelectionChangeCommitted);

            this.btnClose.Location = new System.Drawing.Point(348, 86);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 24);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            this.btnImport.Location = new System.Drawing.Point(267, 86);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 24);
            this.btnImport.TabIndex = 4;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);

            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.lblLocation);
            this.panel2.Location = new System.Drawing.Point(92, 15);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(251, 20);
            this.panel2.TabIndex = 65;

            this.lblLocation.AutoSize = true;
            this.lblLocation.Location = new System.Drawing.Point(3, 2);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(100, 13);
            this.lblLocation.TabIndex = 58;
            this.lblLocation.Text = "PREPASH0000001";

            this.btnSelectLocation.Location = new System.Drawing.Point(348, 13);
            this.btnSelectLocation.Name = "btnSelectLocation";
            this.btnSelectLocation.Size = new System.Drawing.Size(75, 24);
            this.btnSelectLocation.TabIndex = 2;
            this.btnSelectLocation.Text = "Select";
            this.btnSelectLocation.UseVisualStyleBackColor = true;
            this.btnSelectLocation.Click += new System.EventHandler(this.btnSelectLocation_Click);

            this.btnSelectSamplelist.Location = new System.Drawing.Point(348, 43);
            this.btnSelectSamplelist.Name = "btnSelectSamplelist";
            this.btnSelectSamplelist.Size = new System.Drawing.Size(75, 24);
            this.btnSelectSamplelist.TabIndex = 3;
            this.btnSelectSamplelist.Text = "Select";
            this.btnSelectSamplelist.UseVisualStyleBackColor = true;
            this.btnSelectSamplelist.Click += new System.EventHandler(this.btnSelectSamplelist_Click);

            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.tbSamplelistName);
            this.panel1.Location = new System.Drawing.Point(92, 45);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(251, 20);
            this.panel1.TabIndex = 69;

            this.tbSamplelistName.Location = new System.Drawing.Point(-2, -1);
            this.tbSamplelistName.Name = "tbSamplelistName";
            this.tbSamplelistName.ReadOnly = true;
            this.tbSamplelistName.Size = new System.Drawing.Size(251, 20);
            this.tbSamplelistName.TabIndex = 61;
            this.tbSamplelistName.TabStop = false;
            this.tbSamplelistName.Text = "Samplelist1";

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 68;
            this.label1.Text = "Sample list";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 122);
            this.Controls.Add(this.btnSelectSamplelist);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSelectLocation);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.cbImportLoactionType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSamplelistImport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import Sample List";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbImportLoactionType;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Button btnSelectLocation;
        private System.Windows.Forms.Button btnSelectSamplelist;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbSamplelistName;
        private System.Windows.Forms.Label label1;
    }
}
