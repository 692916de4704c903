// Stand-in for DevExpress.XtraCharts.ChartControl (DevExpress WinForms charts): a WinForms control
// that shows its chart model, lets the user tick legend check boxes (raising LegendItemChecked),
// zoom with the mouse wheel and scroll by dragging, and shows a crosshair label near a point.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts
{
    public delegate void LegendItemCheckedEventHandler(object sender, LegendItemCheckedEventArgs e);

    public class LegendItemCheckedEventArgs : EventArgs
    {
        public LegendItemCheckedEventArgs(object checkedElement, bool newCheckState)
        {
            CheckedElement = checkedElement;
            NewCheckState = newCheckState;
        }

        public object CheckedElement { get; }
        public bool NewCheckState { get; }
    }

    public class ChartControl : Control, IChartContainer, ISupportInitialize
    {
        private readonly Chart chart = new Chart();
        private readonly ToolTip crosshair = new ToolTip();
        private string crosshairText;
        private Point? dragFrom;

        public ChartControl()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            chart.Changed = Invalidate;
        }

        /// <summary>Raised after a user's click has ticked or unticked a legend item.</summary>
        public event LegendItemCheckedEventHandler LegendItemChecked;

        Chart IChartContainer.Chart => chart;
        public SeriesCollection Series => chart.Series;
        public XYDiagram Diagram => chart.Diagram;
        public Legend Legend => chart.Legend;
        /// <summary>Additional legends; this chart draws only its main Legend.</summary>
        public List<Legend> Legends { get; } = new List<Legend>();
        /// <summary>Series are added in code only; nothing is bound.</summary>
        public object DataSource { get; set; }
        public bool CacheToMemory { get; set; }

        /// <summary>Every paint draws from the model, so there is nothing cached to clear.</summary>
        public void ClearCache() { }

        /// <summary>The designer's initialization brackets; each setting takes effect at once, so nothing waits.</summary>
        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }

        protected override void OnPaint(PaintEventArgs e) => chart.Draw(e.Graphics, ClientRectangle);

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            Series series = chart.LegendItemAt(e.Location);
            if (series == null)
            {
                dragFrom = chart.Plot.Contains(e.Location) ? e.Location : (Point?)null;
                return;
            }
            series.CheckedInLegend = !series.CheckedInLegend;
            LegendItemChecked?.Invoke(this, new LegendItemCheckedEventArgs(series, series.CheckedInLegend));
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragFrom = null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragFrom != null)
            {
                chart.Scroll(e.X - dragFrom.Value.X, e.Y - dragFrom.Value.Y);
                dragFrom = e.Location;
                return;
            }
            string text = chart.CrosshairText(e.Location);
            if (text == crosshairText) return;
            crosshairText = text;
            if (text == null) crosshair.Hide(this);
            else crosshair.Show(text, this, e.X + 12, e.Y + 12);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            chart.Zoom(e.Location, e.Delta > 0 ? 0.8 : 1.25);
        }
    }
}
