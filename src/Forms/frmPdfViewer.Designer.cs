using System.Drawing;
using System.Windows.Forms;

namespace prepDATA20.Forms
{
    public class frmPdfViewer : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraPdfViewer.PdfViewer pdfViewer;

        public frmPdfViewer(string filePath, string text)
        {
            InitializeComponent();
            this.Text = text;
            pdfViewer.LoadDocument(filePath);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPdfViewer));
            pdfViewer = new DevExpress.XtraPdfViewer.PdfViewer();
            SuspendLayout();
            // 
            // pdfViewer
            // 
            pdfViewer.Dock = DockStyle.Fill;
            pdfViewer.Location = new Point(0, 0);
            pdfViewer.Name = "pdfViewer";
            pdfViewer.NavigationPaneWidth = 302;
            pdfViewer.Size = new Size(1543, 1261);
            pdfViewer.TabIndex = 0;
            // 
            // frmPdfViewer
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1543, 1261);
            Controls.Add(pdfViewer);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "frmPdfViewer";
            Text = "prepDATA2 User Manual";
            ResumeLayout(false);
        }

        #endregion
    }
}
