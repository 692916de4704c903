// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.UI): the report, band and control
// classes that the program's report declares, a small engine that lays the bands out on pages
// (detail reports repeat their detail band per row of their data member; "[field]" in a text is
// replaced by that field of the current row) and ReportPrintTool, which shows the pages.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;

namespace DevExpress.XtraReports.UI
{
    public class XRControlCollection<T> : Collection<T> where T : XRControl
    {
        private readonly XRControl owner;

        internal XRControlCollection(XRControl owner) { this.owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }

        public void AddRange(T[] items) { foreach (T item in items) Add(item); }
    }

    public class XRControl : Component
    {
        private static readonly Font DefaultFont = new Font("Arial", 9F);
        private Font font;

        public XRControl() { Controls = new XRControlCollection<XRControl>(this); }

        public string Name { get; set; }
        public virtual string Text { get; set; } = "";
        public object Tag { get; set; }
        public PointF LocationF { get; set; }
        public SizeF SizeF { get; set; }
        public float WidthF { get => SizeF.Width; set => SizeF = new SizeF(value, SizeF.Height); }
        public float HeightF { get => SizeF.Height; set => SizeF = new SizeF(SizeF.Width, value); }
        public bool Visible { get; set; } = true;
        public bool CanGrow { get; set; } = true;
        public Font Font { get => font ?? Parent?.Font ?? DefaultFont; set => font = value; }
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.Transparent;
        public BorderSide Borders { get; set; }
        public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
        public XRControlCollection<XRControl> Controls { get; }
        public XRControl Parent { get; internal set; }

        public event CancelEventHandler BeforePrint;

        /// <summary>Raises BeforePrint; false when a handler cancels or the control is hidden.</summary>
        internal bool Printing()
        {
            var e = new CancelEventArgs();
            BeforePrint?.Invoke(this, e);
            return !e.Cancel && Visible;
        }

        /// <summary>Adds the control's bricks at (x, y) for the current rows; returns its printed height.</summary>
        internal virtual float Print(ReportPrinter p, float x, float y, float width)
        {
            string text = p.Merge(Text);
            float h = CanGrow ? Math.Max(HeightF, p.Measure(text, Font, width)) : HeightF;
            p.Add(new Brick { Control = this, Rect = new RectangleF(x, y, width, h), Text = text, EditingField = NewEditingField(text) });
            return h;
        }

        internal virtual EditingField NewEditingField(string text) => null;

        internal virtual void Draw(Graphics g, Brick b)
        {
            if (BackColor.A > 0)
                using (var brush = new SolidBrush(BackColor)) g.FillRectangle(brush, b.Rect);
            if (!string.IsNullOrEmpty(b.Text))
                using (var brush = new SolidBrush(ForeColor))
                using (StringFormat format = Format())
                    g.DrawString(b.Text, Font, brush, RectangleF.Inflate(b.Rect, -ReportPrinter.Pad, -ReportPrinter.Pad), format);
            RectangleF r = b.Rect;
            if (Borders.HasFlag(BorderSide.Left)) g.DrawLine(Pens.Black, r.Left, r.Top, r.Left, r.Bottom);
            if (Borders.HasFlag(BorderSide.Top)) g.DrawLine(Pens.Black, r.Left, r.Top, r.Right, r.Top);
            if (Borders.HasFlag(BorderSide.Right)) g.DrawLine(Pens.Black, r.Right, r.Top, r.Right, r.Bottom);
            if (Borders.HasFlag(BorderSide.Bottom)) g.DrawLine(Pens.Black, r.Left, r.Bottom, r.Right, r.Bottom);
        }

        private StringFormat Format()
        {
            int a = (int)TextAlignment;
            return new StringFormat { Alignment = (StringAlignment)(a % 3), LineAlignment = (StringAlignment)(a / 3) };
        }
    }

    public class TextEditOptions
    {
        public bool Enabled { get; set; }
        public string ID { get; set; }
    }

    public class XRLabel : XRControl
    {
        public TextEditOptions EditOptions { get; } = new TextEditOptions();

        internal override EditingField NewEditingField(string text) => EditOptions.Enabled ? new EditingField(EditOptions.ID, text) : null;
    }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; } = 1D;
    }

    public class XRTableRow : XRControl
    {
        public XRTableRow() { Cells = new XRControlCollection<XRTableCell>(this); }

        public XRControlCollection<XRTableCell> Cells { get; }
    }

    /// <summary>Rows one below the other, each as high as its tallest cell; hidden rows take no room.</summary>
    public class XRTable : XRControl
    {
        public XRTable() { Rows = new XRControlCollection<XRTableRow>(this); }

        public XRControlCollection<XRTableRow> Rows { get; }

        internal override float Print(ReportPrinter p, float x, float y, float width)
        {
            float top = y;
            foreach (XRTableRow row in Rows.Where(r => r.Printing()))
            {
                var cells = row.Cells.Where(c => c.Printing()).ToList();
                double weights = cells.Sum(c => c.Weight);
                var texts = cells.Select(c => p.Merge(c.Text)).ToList();
                var widths = cells.Select(c => (float)(width * c.Weight / weights)).ToList();
                float h = Enumerable.Range(0, cells.Count).Select(i => p.Measure(texts[i], cells[i].Font, widths[i])).DefaultIfEmpty(0).Max();
                h = Math.Max(h, row.HeightF);
                float cx = x;
                for (int i = 0; i < cells.Count; i++)
                {
                    p.Add(new Brick { Control = cells[i], Rect = new RectangleF(cx, y, widths[i], h), Text = texts[i], EditingField = cells[i].NewEditingField(texts[i]) });
                    cx += widths[i];
                }
                y += h;
            }
            return y - top;
        }
    }

    public class XRLine : XRControl
    {
        internal override void Draw(Graphics g, Brick b)
        {
            using (var pen = new Pen(ForeColor))
                g.DrawLine(pen, b.Rect.Left, b.Rect.Top + b.Rect.Height / 2, b.Rect.Right, b.Rect.Top + b.Rect.Height / 2);
        }
    }

    /// <summary>Page number or print date; the text is set once the page count is known.</summary>
    public class XRPageInfo : XRLabel
    {
        public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;
        public string TextFormatString { get; set; }

        internal string Format(int page, int pages) => PageInfo == PageInfo.DateTime
            ? string.Format(TextFormatString ?? "{0}", DateTime.Now)
            : string.Format(TextFormatString ?? (PageInfo == PageInfo.Number ? "{0}" : "{0} / {1}"), page, pages);
    }

    /// <summary>A chart on the report: it holds a chart of its own and draws it on the page.</summary>
    public class XRChart : XRControl, IChartContainer
    {
        private readonly Chart chart = new Chart();

        public XRChart() { CanGrow = false; }

        Chart IChartContainer.Chart => chart;

        public Legend Legend => chart.Legend;

        internal override void Draw(Graphics g, Brick b)
        {
            chart.Draw(g, Rectangle.Round(b.Rect));
            base.Draw(g, b);
        }
    }

    public class Band : XRControl
    {
        public Band() { CanGrow = false; }
    }

    public class ReportHeaderBand : Band { }
    public class PageHeaderBand : Band { }
    public enum GroupUnion { None, WholePage, WithFirstDetail }

    public class GroupHeaderBand : Band
    {
        /// <summary>Printed again at the top of each page that the detail rows continue on.</summary>
        public bool RepeatEveryPage { get; set; }
        /// <summary>WithFirstDetail moves the header to the next page when no detail row fits below it.</summary>
        public GroupUnion GroupUnion { get; set; }
    }
    public class DetailBand : Band { }
    public class ReportFooterBand : Band { }
    public class PageFooterBand : Band { }

    public class XtraReportBase : Band
    {
        internal DataRow CurrentRow;

        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public int Level { get; set; }
        public XRControlCollection<XRControl> Bands => Controls;

        /// <summary>Null where the current row has no such column.</summary>
        public object GetCurrentColumnValue(string columnName) =>
            CurrentRow != null && CurrentRow.Table.Columns.Contains(columnName) ? CurrentRow[columnName] : null;
    }

    public class DetailReportBand : XtraReportBase { }

    public class XtraReport : XtraReportBase
    {
        public bool RequestParameters { get; set; } = true;
        public System.Drawing.Printing.Margins Margins { get; set; } = new System.Drawing.Printing.Margins(100, 100, 100, 100);
        public int PageWidth { get; set; } = 827;
        public int PageHeight { get; set; } = 1169;
        public PrintingSystem PrintingSystem { get; } = new PrintingSystem();

        public void CreateDocument()
        {
            using (var bmp = new Bitmap(1, 1))
            {
                bmp.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(bmp))
                    PrintingSystem.Pages = new ReportPrinter(this, g).Run();
            }
        }
    }

    public class ReportPrintTool
    {
        private readonly XtraReport report;
        private PrintPreviewFormEx previewForm;

        public ReportPrintTool(XtraReport report, bool useAsyncDocumentCreation = false) { this.report = report; }

        public PrintingSystem PrintingSystem => report.PrintingSystem;

        public PrintPreviewFormEx PreviewForm => previewForm ?? (previewForm = new PrintPreviewFormEx(report.PrintingSystem));

        public void ShowPreview()
        {
            report.CreateDocument();
            PreviewForm.ShowPages();
            PreviewForm.Show();
        }
    }

    /// <summary>Lays a report's bands out on pages of bricks.</summary>
    internal class ReportPrinter
    {
        internal const float Pad = 2F;
        private readonly XtraReport report;
        private readonly Graphics graphics;
        private readonly List<Page> pages = new List<Page>();
        private readonly List<XtraReportBase> printing = new List<XtraReportBase>();
        private List<Brick> bricks;
        private float y;
        private bool pageHasBody;

        internal ReportPrinter(XtraReport report, Graphics graphics)
        {
            this.report = report;
            this.graphics = graphics;
        }

        internal List<Page> Run()
        {
            NewPage();
            PrintReport(report);
            for (int i = 0; i < pages.Count; i++)
                foreach (Brick b in pages[i].Bricks.Where(b => b.Control is XRPageInfo))
                    b.Text = ((XRPageInfo)b.Control).Format(i + 1, pages.Count);
            return pages;
        }

        internal void Add(Brick brick) => bricks.Add(brick);

        internal float Measure(string text, Font font, float width) =>
            string.IsNullOrEmpty(text) ? 0 : graphics.MeasureString(text, font, (int)Math.Max(1, width - 2 * Pad)).Height + 2 * Pad;

        /// <summary>Replaces each "[field]" with that field of the innermost current row that has it.</summary>
        internal string Merge(string text)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains("["))
                return text;
            foreach (DataRow row in printing.Select(b => b.CurrentRow).Where(r => r != null).Reverse())
                foreach (DataColumn column in row.Table.Columns.Cast<DataColumn>().OrderByDescending(c => c.ColumnName.Length))
                {
                    string field = "[" + column.ColumnName + "]";
                    for (int i; (i = text.IndexOf(field, StringComparison.OrdinalIgnoreCase)) >= 0;)
                        text = text.Remove(i, field.Length).Insert(i, Convert.ToString(row[column]));
                }
            return text;
        }

        private float Bottom => report.PageHeight - report.Margins.Bottom - Bands<PageFooterBand>(report).Sum(b => b.HeightF);

        private static IEnumerable<T> Bands<T>(XtraReportBase owner) where T : Band => owner.Bands.OfType<T>();

        private void NewPage()
        {
            var page = new Page { Size = new Size(report.PageWidth, report.PageHeight) };
            pages.Add(page);
            pageHasBody = false;
            y = report.Margins.Top;
            foreach (PageFooterBand footer in Bands<PageFooterBand>(report))
            {
                float top = y;
                y = Bottom;
                PrintBand(footer, page);
                y = top;
            }
            foreach (PageHeaderBand header in Bands<PageHeaderBand>(report))
                PrintBand(header, page);
            foreach (XtraReportBase owner in printing.Where(o => o.CurrentRow != null))
                foreach (GroupHeaderBand header in Bands<GroupHeaderBand>(owner).Where(h => h.RepeatEveryPage))
                    PrintBand(header, page);
        }

        /// <summary>The report prints its detail band once per row of its data member (once without
        /// one); a detail report with a data member but no rows prints nothing.</summary>
        private void PrintReport(XtraReportBase owner)
        {
            DataTable table = (owner.DataSource ?? report.DataSource) is DataSet ds && !string.IsNullOrEmpty(owner.DataMember) ? ds.Tables[owner.DataMember] : null;
            if (owner is DetailReportBand && (!owner.Printing() || (!string.IsNullOrEmpty(owner.DataMember) && !(table?.Rows.Count > 0))))
                return;

            printing.Add(owner);
            PrintBands(Bands<ReportHeaderBand>(owner));
            foreach (GroupHeaderBand header in Bands<GroupHeaderBand>(owner))
                PrintBand(header, null, header.GroupUnion == GroupUnion.WithFirstDetail ? Bands<DetailBand>(owner).Sum(d => d.HeightF) : 0);
            foreach (DataRow row in table?.Rows.Cast<DataRow>() ?? new DataRow[] { null })
            {
                owner.CurrentRow = row;
                PrintBands(Bands<DetailBand>(owner));
                foreach (DetailReportBand detail in Bands<DetailReportBand>(owner).OrderBy(d => d.Level))
                    PrintReport(detail);
            }
            PrintBands(Bands<ReportFooterBand>(owner));
            owner.CurrentRow = null;
            printing.Remove(owner);
        }

        private void PrintBands(IEnumerable<Band> bands)
        {
            foreach (Band band in bands.ToList())
                PrintBand(band, null);
        }

        /// <summary>Lays the band's controls out; a control below a grown (or shrunk) one moves by as
        /// much. A band that does not fit the rest of the page (with keepWith below it) starts the
        /// next one; page is given for the page header and footer.</summary>
        private void PrintBand(Band band, Page page, float keepWith = 0)
        {
            if (!band.Printing())
                return;

            List<Brick> list = bricks = new List<Brick>();
            var placed = new List<(float bottom, float shift)>();
            float height = 0;
            foreach (XRControl c in band.Controls.OrderBy(c => c.LocationF.Y))
            {
                if (!c.Printing())
                    continue;
                float shift = placed.Where(p => p.bottom <= c.LocationF.Y + 0.5F).Select(p => p.shift).DefaultIfEmpty(0).Max();
                float h = c.Print(this, c.LocationF.X, c.LocationF.Y + shift, c.WidthF);
                placed.Add((c.LocationF.Y + c.HeightF, shift + h - c.HeightF));
                height = Math.Max(height, c.LocationF.Y + shift + h);
            }
            float gap = band.HeightF - band.Controls.Select(c => c.LocationF.Y + c.HeightF).DefaultIfEmpty(0).Max();
            height = band.Controls.Count == 0 ? band.HeightF : height + Math.Max(0, gap);

            if (page == null)
            {
                if (y + height + keepWith > Bottom && pageHasBody)
                    NewPage();
                page = pages.Last();
                pageHasBody = true;
            }
            foreach (Brick b in list)
            {
                b.Rect.Offset(report.Margins.Left, y);
                page.Bricks.Add(b);
            }
            y += height;
        }
    }
}
