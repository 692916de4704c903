// Stand-in for DevExpress.XtraCharts.Native (DevExpress charts): the chart model behind a chart
// control or a report's chart. It holds the series, diagram and legend, copies another chart
// (Assign) and draws itself with GDI+: line series against elapsed time, Y axes left and right,
// and a legend with check boxes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts.Native
{
    public interface IChartContainer
    {
        Chart Chart { get; }
    }

    public class Chart
    {
        private static readonly Color[] palette = { Color.SteelBlue, Color.Goldenrod, Color.SeaGreen, Color.MediumPurple,
            Color.Sienna, Color.DeepPink, Color.Teal, Color.OliveDrab, Color.SlateGray, Color.Chocolate };
        private readonly List<(Rectangle Box, Series Series)> legendItems = new List<(Rectangle, Series)>();
        private readonly Dictionary<Axis, (double Min, double Max)> ranges = new Dictionary<Axis, (double, double)>();
        /// <summary>Raised when series, points or ticks change, so the owner repaints.</summary>
        internal Action Changed;

        public Chart()
        {
            Series.Changed = () => Changed?.Invoke();
        }

        public SeriesCollection Series { get; } = new SeriesCollection();
        public XYDiagram Diagram { get; private set; } = new XYDiagram();
        public Legend Legend { get; } = new Legend();
        /// <summary>The plot area of the last Draw.</summary>
        internal Rectangle Plot { get; private set; }

        /// <summary>Replaces this chart's series, axes and legend with copies of source's.</summary>
        public void Assign(Chart source)
        {
            Diagram = source.Diagram.Clone();
            Legend.Visibility = source.Legend.Visibility;
            Legend.MarkerMode = source.Legend.MarkerMode;
            Series.Clear();
            foreach (Series series in source.Series)
                Series.Add(series.Clone(axis => Diagram.Map(source.Diagram, axis)));
        }

        public void Draw(Graphics g, Rectangle bounds)
        {
            Font font = Control.DefaultFont;
            XYDiagram d = Diagram;
            g.FillRectangle(Brushes.White, bounds);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle area = Rectangle.Inflate(bounds, -8, -8);
            DrawLegend(g, font, ref area);

            // Unticked series are not drawn and do not widen the ranges.
            List<Series> drawn = Series.Where(s => s.CheckedInLegend).ToList();
            double unit = (int)d.AxisX.DateTimeScaleOptions.MeasureUnit;
            ranges.Clear();
            ranges[d.AxisX] = d.AxisX.ShownRange(drawn.SelectMany(s => s.Points).Select(p => p.X), unit);
            foreach (Axis axis in d.AxesY)
                ranges[axis] = axis.ShownRange(drawn.Where(s => AxisOf(s) == axis).SelectMany(s => s.Points).Select(p => p.Y), 1);
            Dictionary<Axis, List<double>> ticks = d.AxesY.ToDictionary(a => a, a => Ticks(ranges[a]));
            int Width(Axis a) => a.Shown ? ticks[a].Max(t => (int)g.MeasureString(t.ToString("0.###"), font).Width) + 8 + TitleHeight(a) : 0;

            List<Axis> left = d.AxesY.Where(a => a.Shown && a.Alignment == AxisAlignment.Near).ToList();
            List<Axis> right = d.AxesY.Where(a => a.Shown && a.Alignment == AxisAlignment.Far).ToList();
            int xHeight = d.AxisX.Shown ? font.Height + 8 + TitleHeight(d.AxisX) : 0;
            int labelWidth = (int)g.MeasureString("00:00:00", font).Width + 10;
            Plot = Rectangle.FromLTRB(area.Left + Math.Max(left.Sum(Width), labelWidth / 2), area.Top + font.Height / 2,
                area.Right - Math.Max(right.Sum(Width), labelWidth / 2), area.Bottom - xHeight);
            if (Plot.Width < 10 || Plot.Height < 10) return;

            // Grid lines every GridSpacing measure units, doubled until the time labels fit.
            (double xMin, double xMax) = ranges[d.AxisX];
            double step = d.AxisX.DateTimeScaleOptions.GridSpacing * unit;
            while (step / (xMax - xMin) * Plot.Width < labelWidth) step *= 2;
            using (Pen grid = new Pen(Color.Gainsboro))
            using (StringFormat centered = new StringFormat { Alignment = StringAlignment.Center })
            {
                for (double t = Math.Ceiling(xMin / step) * step; t <= xMax; t += step)
                {
                    g.DrawLine(grid, X(t), Plot.Top, X(t), Plot.Bottom);
                    if (d.AxisX.Shown) g.DrawString(Time(t), font, Brushes.DimGray, X(t), Plot.Bottom + 4, centered);
                }
                if (d.AxisY.Shown)
                    foreach (double t in ticks[d.AxisY]) g.DrawLine(grid, Plot.Left, Y(d.AxisY, t), Plot.Right, Y(d.AxisY, t));
            }
            g.DrawRectangle(Pens.DarkGray, Plot);
            if (d.AxisX.Shown)
                DrawTitle(g, d.AxisX.Title, Rectangle.FromLTRB(Plot.Left, area.Bottom - TitleHeight(d.AxisX), Plot.Right, area.Bottom), false);

            // Near axes stack outward to the left of the plot, far axes to the right.
            int offset = 0;
            foreach (Axis a in left) { DrawAxisY(g, font, a, ticks[a], Plot.Left - offset, -1, Width(a)); offset += Width(a); }
            offset = 0;
            foreach (Axis a in right) { DrawAxisY(g, font, a, ticks[a], Plot.Right + offset, 1, Width(a)); offset += Width(a); }

            g.SetClip(Plot);
            foreach (Series s in drawn) DrawSeries(g, s, AxisOf(s));
            g.ResetClip();
        }

        /// <summary>The series whose legend check box is at point, or null.</summary>
        internal Series LegendItemAt(Point point) =>
            Legend.MarkerMode == LegendMarkerMode.CheckBox ? legendItems.FirstOrDefault(i => i.Box.Contains(point)).Series : null;

        /// <summary>The crosshair label of the drawn point nearest to at (within 10 px), or null.</summary>
        internal string CrosshairText(Point at)
        {
            if (!Plot.Contains(at) || !ranges.ContainsKey(Diagram.AxisX)) return null;
            var hit = Series.Where(s => s.CheckedInLegend && s.CrosshairEnabled != DefaultBoolean.False && ranges.ContainsKey(AxisOf(s)))
                .SelectMany(s => s.Points.Where(p => !double.IsNaN(p.Y))
                    .Select(p => (Series: s, Point: p, Distance: Math.Abs(X(p.X) - at.X) + Math.Abs(Y(AxisOf(s), p.Y) - at.Y))))
                .OrderBy(h => h.Distance).FirstOrDefault();
            if (hit.Series == null || hit.Distance > 10) return null;
            // Only a bare {S}, {A} or {V} is replaced here; a placeholder that carries a format
            // specifier, such as {V:0.00}, is left in the label as literal text, unlike
            // DevExpress, whose crosshair label patterns apply the format after the colon.
            return Regex.Replace(hit.Series.CrosshairLabelPattern, @"\{\s*([SAV])\}", m =>
                m.Groups[1].Value == "S" ? hit.Series.Name :
                m.Groups[1].Value == "V" ? hit.Point.Y.ToString("0.###") :
                hit.Point.Argument is TimeSpan ? Time(hit.Point.X) : hit.Point.Argument.ToString());
        }

        /// <summary>Mouse wheel: zooms the enabled directions by factor around at.</summary>
        internal void Zoom(Point at, double factor)
        {
            if (!Plot.Contains(at)) return;
            if (Diagram.EnableAxisXZooming) Diagram.AxisX.VisualRange.Move((at.X - Plot.Left) / (double)Plot.Width, factor, 0);
            if (Diagram.EnableAxisYZooming)
                foreach (Axis a in Diagram.AxesY) a.VisualRange.Move((Plot.Bottom - at.Y) / (double)Plot.Height, factor, 0);
            Changed?.Invoke();
        }

        /// <summary>Dragging: moves the shown ranges with the mouse along the enabled directions.</summary>
        internal void Scroll(int dx, int dy)
        {
            if (Diagram.EnableAxisXScrolling) Diagram.AxisX.VisualRange.Move(0, 1, dx / (double)Plot.Width);
            if (Diagram.EnableAxisYScrolling)
                foreach (Axis a in Diagram.AxesY) a.VisualRange.Move(0, 1, -dy / (double)Plot.Height);
            Changed?.Invoke();
        }

        /// <summary>A series on an axis that is not in the diagram scales on the primary axis.</summary>
        private Axis AxisOf(Series s) => Diagram.AxesY.Contains(s.View.AxisY) ? s.View.AxisY : Diagram.AxisY;

        private Color ColorOf(Series s) => s.View.Color.IsEmpty ? palette[Series.IndexOf(s) % palette.Length] : s.View.Color;

        private float X(double v) => Pixel(Plot.Left + (v - ranges[Diagram.AxisX].Min) / (ranges[Diagram.AxisX].Max - ranges[Diagram.AxisX].Min) * Plot.Width);

        private float Y(Axis axis, double v) => Pixel(Plot.Bottom - (v - ranges[axis].Min) / (ranges[axis].Max - ranges[axis].Min) * Plot.Height);

        private static float Pixel(double v) => (float)Math.Max(-1e5, Math.Min(1e5, v));

        private static int TitleHeight(Axis a) => a.Title.Visibility == DefaultBoolean.True ? a.Title.Font.Height + 4 : 0;

        private static string Time(double seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(Math.Round(seconds));
            return $"{(int)t.TotalHours:00}:{t:mm\\:ss}";
        }

        /// <summary>About five round steps (1, 2 or 5 times a power of ten) across the range.</summary>
        private static List<double> Ticks((double Min, double Max) r)
        {
            double raw = (r.Max - r.Min) / 5, pow = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / pow;
            double step = (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * pow;
            var ticks = new List<double>();
            for (double t = Math.Ceiling(r.Min / step) * step; t <= r.Max + step * 1e-9; t += step) ticks.Add(Math.Round(t, 10));
            return ticks;
        }

        private void DrawLegend(Graphics g, Font font, ref Rectangle area)
        {
            legendItems.Clear();
            List<Series> items = Series.Where(s => s.ShowInLegend).ToList();
            if (Legend.Visibility == DefaultBoolean.False || items.Count == 0) return;
            // Items fill columns top to bottom at the right of the chart.
            int h = font.Height + 4, w = items.Max(s => (int)g.MeasureString(s.Name, font).Width) + h + 4;
            int rows = Math.Max(1, area.Height / h), columns = (items.Count + rows - 1) / rows;
            area.Width -= columns * (w + 8);
            for (int i = 0; i < items.Count; i++)
            {
                Series s = items[i];
                Rectangle box = new Rectangle(area.Right + 8 + i / rows * (w + 8), area.Top + i % rows * h, w, h);
                Rectangle mark = new Rectangle(box.X + 3, box.Y + 3, h - 7, h - 7);
                legendItems.Add((box, s));
                using (Pen pen = new Pen(ColorOf(s), 2))
                using (Brush brush = new SolidBrush(ColorOf(s)))
                {
                    if (Legend.MarkerMode != LegendMarkerMode.CheckBox) g.FillRectangle(brush, mark);
                    else
                    {
                        g.DrawRectangle(pen, mark);
                        if (s.CheckedInLegend)
                            g.DrawLines(pen, new[] { new Point(mark.X + 2, mark.Y + mark.Height / 2), new Point(mark.X + mark.Width / 2 - 1, mark.Bottom - 3), new Point(mark.Right - 2, mark.Y + 2) });
                    }
                }
                g.DrawString(s.Name, font, s.CheckedInLegend ? Brushes.Black : Brushes.Gray, box.X + h, box.Y + 2);
            }
        }

        /// <summary>side -1 draws the labels left of the axis line at x, +1 right of it.</summary>
        private void DrawAxisY(Graphics g, Font font, Axis axis, List<double> ticks, int x, int side, int width)
        {
            g.DrawLine(Pens.DimGray, x, Plot.Top, x, Plot.Bottom);
            foreach (double t in ticks)
            {
                string label = t.ToString("0.###");
                SizeF size = g.MeasureString(label, font);
                g.DrawLine(Pens.DimGray, x, Y(axis, t), x + side * 4, Y(axis, t));
                g.DrawString(label, font, Brushes.DimGray, side < 0 ? x - 6 - size.Width : x + 6, Y(axis, t) - size.Height / 2);
            }
            int th = TitleHeight(axis);
            DrawTitle(g, axis.Title, new Rectangle(side < 0 ? x - width : x + width - th, Plot.Top, th, Plot.Height), true);
        }

        private static void DrawTitle(Graphics g, AxisTitle title, Rectangle r, bool vertical)
        {
            if (title.Visibility != DefaultBoolean.True) return;
            GraphicsState state = g.Save();
            g.TextRenderingHint = title.EnableAntialiasing == DefaultBoolean.True ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
            if (vertical)
            {
                // Reads bottom to top; Near is the bottom end.
                g.TranslateTransform(r.Left, r.Bottom);
                g.RotateTransform(-90);
                r = new Rectangle(0, 0, r.Height, r.Width);
            }
            using (Brush brush = new SolidBrush(title.TextColor))
            using (StringFormat format = new StringFormat { Alignment = title.Alignment, LineAlignment = StringAlignment.Center })
                g.DrawString(title.Text, title.Font, brush, r, format);
            g.Restore(state);
        }

        private void DrawSeries(Graphics g, Series s, Axis axis)
        {
            LineSeriesView v = s.View;
            Color color = ColorOf(s);
            // NaN values break the line.
            var line = new List<PointF>();
            using (Pen pen = new Pen(color, v.LineStyle.Thickness))
            {
                pen.DashStyle = v.LineStyle.DashStyle == DashStyle.Dash ? System.Drawing.Drawing2D.DashStyle.Dash : System.Drawing.Drawing2D.DashStyle.Solid;
                foreach (SeriesPoint p in s.Points)
                {
                    if (!double.IsNaN(p.Y)) line.Add(new PointF(X(p.X), Y(axis, p.Y)));
                    else Flush();
                }
                Flush();
                void Flush()
                {
                    if (line.Count > 1) g.DrawLines(pen, line.ToArray());
                    line.Clear();
                }
            }

            if (v.MarkerVisibility != DefaultBoolean.True) return;
            SimpleMarker m = v.LineMarkerOptions;
            using (Brush fill = new SolidBrush(m.Color.IsEmpty ? color : m.Color))
            using (Pen border = new Pen(m.BorderColor))
                foreach (SeriesPoint p in s.Points.Where(p => !double.IsNaN(p.Y)))
                {
                    RectangleF r = new RectangleF(X(p.X) - m.Size / 2f, Y(axis, p.Y) - m.Size / 2f, m.Size, m.Size);
                    if (m.Kind == MarkerKind.Square) g.FillRectangle(fill, r); else g.FillEllipse(fill, r);
                    if (m.BorderColor.IsEmpty) continue;
                    if (m.Kind == MarkerKind.Square) g.DrawRectangle(border, r.X, r.Y, r.Width, r.Height); else g.DrawEllipse(border, r);
                }
        }
    }
}
