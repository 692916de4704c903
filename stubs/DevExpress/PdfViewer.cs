// Stand-in for DevExpress.XtraPdfViewer (DevExpress PDF viewer control). It renders no pages: it
// loads the document, checks that it is a PDF, counts its pages and tells the user which file it
// holds.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.XtraPdfViewer
{
    public class PdfViewer : UserControl
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public PdfViewer() { Controls.Add(label); }

        public int NavigationPaneWidth { get; set; }

        public string DocumentFilePath { get; private set; }

        /// <summary>Number of pages of the loaded document; 0 when none is loaded.</summary>
        public int PageCount { get; private set; }

        public void LoadDocument(string path)
        {
            DocumentFilePath = null;
            PageCount = 0;
            // Latin-1 keeps every byte as one character, so the markers are found in binary files.
            string content = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(path));
            if (!content.StartsWith("%PDF-", StringComparison.Ordinal))
            {
                label.Text = $"{path}\n\nThis file is not a PDF document.";
                return;
            }
            DocumentFilePath = path;
            // "/Type /Page" marks a page object; "/Type /Pages" marks the page tree nodes.
            PageCount = Regex.Matches(content, @"/Type\s*/Page(?![A-Za-z])").Count;
            label.Text = $"{path}\n\nPDF document, {PageCount} page(s).\n\n(The pages are not shown here.)";
        }
    }
}
