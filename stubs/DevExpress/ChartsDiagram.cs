// Stand-in for the XY diagram types of DevExpress.XtraCharts (DevExpress WinForms charts): the
// diagram with its argument axis, primary and secondary Y axes, their titles, ranges and scale
// options, and the legend options.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    public enum AxisAlignment { Near, Far }

    public enum LegendMarkerMode { Marker, CheckBox }

    /// <summary>The value is the unit's length in seconds.</summary>
    public enum DateTimeMeasureUnit { Minute = 60 }

    public enum ScaleMode { Automatic, Interval }

    public enum DateTimeGridAlignment { Second }

    public class Legend : ChartElement
    {
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
        /// <summary>CheckBox draws a check box per item that the user can tick by clicking.</summary>
        public LegendMarkerMode MarkerMode { get; set; }
    }

    public class AxisTitle : ChartElement
    {
        public string Text { get; set; } = "";
        /// <summary>The title is drawn only when True.</summary>
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
        public Font Font { get; set; } = Control.DefaultFont;
        public Color TextColor { get; set; } = Color.Black;
        public StringAlignment Alignment { get; set; } = StringAlignment.Center;
        public DefaultBoolean EnableAntialiasing { get; set; } = DefaultBoolean.Default;
    }

    public class Range : ChartElement
    {
        private bool auto = true;
        /// <summary>The shown part of the whole range, as fractions (a visual range only).</summary>
        internal double From, To = 1;

        /// <summary>A fixed minimum; null takes the data's minimum less the side margin.</summary>
        public object MinValue { get; set; }
        public bool AutoSideMargins { get; set; } = true;
        /// <summary>Used when AutoSideMargins is off, in the axis' measure units.</summary>
        public double SideMarginsValue { get; set; }
        /// <summary>Setting true on a visual range shows the whole range again.</summary>
        public bool Auto { get => auto; set { auto = value; if (value) { From = 0; To = 1; } } }

        /// <summary>Zooms the shown part by factor around fraction at of it, then shifts it by shift
        /// of its width, kept inside the whole range.</summary>
        internal void Move(double at, double factor, double shift)
        {
            double span = Math.Max(Math.Min((To - From) * factor, 1), 1e-4);
            double from = From + (To - From) * at - span * at - shift * span;
            From = Math.Max(0, Math.Min(from, 1 - span));
            To = From + span;
            auto = false;
        }
    }

    public class DateTimeScaleOptions : ChartElement
    {
        /// <summary>Grid lines and labels every GridSpacing measure units.</summary>
        public DateTimeMeasureUnit MeasureUnit { get; set; } = DateTimeMeasureUnit.Minute;
        public int GridSpacing { get; set; } = 1;
        public ScaleMode ScaleMode { get; set; }
        public DateTimeGridAlignment GridAlignment { get; set; }
    }

    public class Axis : ChartElement
    {
        public AxisTitle Title { get; private set; } = new AxisTitle();
        /// <summary>False hides the axis; its series still scale on it.</summary>
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
        /// <summary>Near is left of the plot (outward in order), Far right of it.</summary>
        public AxisAlignment Alignment { get; set; }
        public Range WholeRange { get; private set; } = new Range();
        public Range VisualRange { get; private set; } = new Range();
        public DateTimeScaleOptions DateTimeScaleOptions { get; private set; } = new DateTimeScaleOptions();

        internal bool Shown => Visibility != DefaultBoolean.False;

        /// <summary>The shown range for these values; unit is the length of one measure unit.</summary>
        internal (double Min, double Max) ShownRange(IEnumerable<double> values, double unit)
        {
            List<double> v = values.Where(x => !double.IsNaN(x) && !double.IsInfinity(x)).DefaultIfEmpty(0).ToList();
            double min = v.Min(), max = v.Max();
            double margin = WholeRange.AutoSideMargins ? (max - min) * 0.05 : WholeRange.SideMarginsValue * unit;
            min = WholeRange.MinValue != null ? SeriesPoint.Number(WholeRange.MinValue) : min - margin;
            max += margin;
            if (max <= min) max = min + unit;
            return (min + (max - min) * VisualRange.From, min + (max - min) * VisualRange.To);
        }

        internal Axis Clone()
        {
            Axis copy = Copy<Axis>();
            copy.Title = Title.Copy<AxisTitle>();
            copy.WholeRange = WholeRange.Copy<Range>();
            copy.VisualRange = VisualRange.Copy<Range>();
            copy.DateTimeScaleOptions = DateTimeScaleOptions.Copy<DateTimeScaleOptions>();
            return copy;
        }
    }

    public class SecondaryAxisY : Axis
    {
        public SecondaryAxisY(string name)
        {
            Name = name;
            Alignment = AxisAlignment.Far;
        }

        public string Name { get; }
    }

    public class XYDiagram : ChartElement
    {
        public Axis AxisX { get; private set; } = new Axis();
        public Axis AxisY { get; private set; } = new Axis();
        public ChartCollection<SecondaryAxisY> SecondaryAxesY { get; private set; } = new ChartCollection<SecondaryAxisY>();
        /// <summary>Dragging the plot scrolls, the mouse wheel zooms, along the enabled directions.</summary>
        public bool EnableAxisXScrolling { get; set; }
        public bool EnableAxisYScrolling { get; set; }
        public bool EnableAxisXZooming { get; set; }
        public bool EnableAxisYZooming { get; set; }

        internal IEnumerable<Axis> AxesY => new[] { AxisY }.Concat(SecondaryAxesY);

        internal XYDiagram Clone()
        {
            XYDiagram copy = Copy<XYDiagram>();
            copy.AxisX = AxisX.Clone();
            copy.AxisY = AxisY.Clone();
            copy.SecondaryAxesY = new ChartCollection<SecondaryAxisY>();
            foreach (SecondaryAxisY axis in SecondaryAxesY) copy.SecondaryAxesY.Add((SecondaryAxisY)axis.Clone());
            return copy;
        }

        /// <summary>The axis of this diagram that stands where axis stands in source.</summary>
        internal Axis Map(XYDiagram source, Axis axis)
        {
            int index = axis is SecondaryAxisY secondary ? source.SecondaryAxesY.IndexOf(secondary) : -1;
            return index < 0 ? AxisY : SecondaryAxesY[index];
        }
    }
}
