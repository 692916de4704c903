namespace prepDATA20.Tools.SamplelistEditor.Forms
{
    partial class frmSamplelistExport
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
            this.cbExportLocationType = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblLocation = new System.Windows.Forms.Label();
            this.btnSelectLocation = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbSamplelistName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbAuthor = new System.Windows.Forms.TextBox();
            this.btnSelectAuthor = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.SuspendLayout();

            this.cbExportLocationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExportLocationType.Location = new System.Drawing.Point(16, 14);
            this.cbExportLocationType.Name = "cbExportLocationType";
            this.cbExportLocationType.Size = new System.Drawing.Size(70, 21);
            this.cbExportLocationType.TabIndex = 1;
            this.cbExportLocationType.TabStop = false;
            this.cbExportLocationType.SelectionChangeCommitted += new System.EventHandler(this.cbExportLocationType_SelectionChangeCommitted);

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

            this.btnSelectLocation.Location = new System.Drawing.Point(348, 13);
            this.btnSelectLocation.Name = "btnSelectLocation";
            this.btnSelectLocation.Size = new System.Drawing.Size(75, 24);
            this.btnSelectLocation.TabIndex = 2;
            this.btnSelectLocation.Text = "Select";
            this.btnSelectLocation.UseVisualStyleBackColor = true;
            this.btnSelectLocation.Click += new System.EventHandler(this.btnSelectLocation_Click);

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 68;
            this.label1.Text = "Sample list";

            this.tbSamplelistName.Location = new System.Drawing.Point(92, 45);
            this.tbSamplelistName.Name = "tbSamplelistName";
            this.tbSamplelistName.Size = new System.Drawing.Size(251, 20);
            this.tbSamplelistName.TabIndex = 3;
            this.tbSamplelistName.TextChanged += new System.EventHandler(this.tbSamplelistName_TextChanged);

            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 69;
            this.label2.Text = "Author";

            this.tbAuthor.Location = new System.Drawing.Point(92, 75);
            this.tbAuthor.Name = "tbAuthor";
            this.tbAuthor.Size = new System.Drawing.Size(251, 20);
            this.tbAuthor.TabIndex = 4;
            this.tbAuthor.TextChanged += new System.EventHandler(this.tbAuthor_TextChanged);

            this.btnSelectAuthor.Location = new System.Drawing.Point(348, 73);
            this.btnSelectAuthor.Name = "btnSelectAuthor";
            this.btnSelectAuthor.Size = new System.Drawing.Size(75, 24);
            this.btnSelectAuthor.TabIndex = 5;
            this.btnSelectAuthor.Text = "Select";
            this.btnSelectAuthor.UseVisualStyleBackColor = true;
            this.btnSelectAuthor.Click += new System.EventHandler(this.btnSelectAuthor_Click);

            this.btnExport.Location = new System.Drawing.Point(267, 116);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 24);
            this.btnExport.TabIndex = 6;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);

            this.btnClose.Location = new System.Drawing.Point(348, 116);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 24);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 152);
            this.Controls.Add(this.cbExportLocationType);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.btnSelectLocation);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbSamplelistName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbAuthor);
            this.Controls.Add(this.btnSelectAuthor);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSamplelistExport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Sample List";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbExportLocationType;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Button btnSelectLocation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSamplelistName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbAuthor;
        private System.Windows.Forms.Button btnSelectAuthor;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnClose;
    }
}
