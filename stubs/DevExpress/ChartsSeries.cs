// Stand-in for the series types of DevExpress.XtraCharts (DevExpress WinForms charts): line series,
// their points, view, line style and marker, and the collections a chart keeps them in.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    public enum ViewType { Line }

    public enum DashStyle { Solid, Dash }

    public enum MarkerKind { Circle, Square }

    /// <summary>Base of the chart's option objects; Assign copies them.</summary>
    public abstract class ChartElement
    {
        internal T Copy<T>() where T : ChartElement => (T)MemberwiseClone();
    }

    /// <summary>A collection that tells its chart when items are added or cleared.</summary>
    public class ChartCollection<T> : Collection<T>
    {
        internal Action Changed;

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed?.Invoke(); }

        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    public class SeriesCollection : ChartCollection<Series>
    {
        /// <summary>The first series with exactly this name, or null.</summary>
        public Series this[string name] => this.FirstOrDefault(s => s.Name == name);

        protected override void InsertItem(int index, Series item)
        {
            item.Changed = () => Changed?.Invoke();
            base.InsertItem(index, item);
        }
    }

    public class SeriesPoint
    {
        internal readonly object Argument;
        internal readonly double X, Y;

        public SeriesPoint(object argument, params object[] values)
        {
            Argument = argument;
            X = Number(argument);
            Y = Convert.ToDouble(values[0]);
        }

        /// <summary>Elapsed-time arguments count in seconds.</summary>
        internal static double Number(object value) => value is TimeSpan ts ? ts.TotalSeconds : Convert.ToDouble(value);
    }

    public class Series : ChartElement
    {
        internal Action Changed;
        private bool checkedInLegend = true;

        public Series(string name, ViewType viewType)
        {
            Name = name;
            View = new LineSeriesView();
            Points = NewPoints(Enumerable.Empty<SeriesPoint>());
        }

        public string Name { get; }
        public LineSeriesView View { get; private set; }
        public ChartCollection<SeriesPoint> Points { get; private set; }
        /// <summary>An unticked series stays in the legend but is not drawn.</summary>
        public bool CheckedInLegend { get => checkedInLegend; set { checkedInLegend = value; Changed?.Invoke(); } }
        public bool ShowInLegend { get; set; } = true;
        /// <summary>{S} series name, {V} value, {A} argument.</summary>
        public string CrosshairLabelPattern { get; set; } = "{S}: {V}";
        public DefaultBoolean CrosshairEnabled { get; set; } = DefaultBoolean.Default;
        /// <summary>Point labels are never drawn here, so this only records the setting.</summary>
        public DefaultBoolean LabelsVisibility { get; set; } = DefaultBoolean.Default;

        private ChartCollection<SeriesPoint> NewPoints(IEnumerable<SeriesPoint> points)
        {
            var collection = new ChartCollection<SeriesPoint>();
            foreach (SeriesPoint point in points) collection.Add(point);
            collection.Changed = () => Changed?.Invoke();
            return collection;
        }

        /// <summary>A copy whose view is bound to the axis that mapAxis gives for the original's.</summary>
        internal Series Clone(Func<Axis, Axis> mapAxis)
        {
            Series copy = Copy<Series>();
            copy.Changed = null;
            copy.Points = copy.NewPoints(Points);
            copy.View = View.Copy<LineSeriesView>();
            copy.View.LineStyle = View.LineStyle.Copy<LineStyle>();
            copy.View.LineMarkerOptions = View.LineMarkerOptions.Copy<SimpleMarker>();
            copy.View.AxisY = mapAxis(View.AxisY);
            return copy;
        }
    }

    public class LineSeriesView : ChartElement
    {
        /// <summary>Empty means a colour from the chart's palette.</summary>
        public Color Color { get; set; }
        public LineStyle LineStyle { get; internal set; } = new LineStyle();
        public SimpleMarker LineMarkerOptions { get; internal set; } = new SimpleMarker();
        /// <summary>Markers are drawn only when True.</summary>
        public DefaultBoolean MarkerVisibility { get; set; } = DefaultBoolean.Default;
        /// <summary>The Y axis the series scales on; null means the diagram's primary AxisY.</summary>
        public Axis AxisY { get; set; }
    }

    public class LineStyle : ChartElement
    {
        public DashStyle DashStyle { get; set; }
        public int Thickness { get; set; } = 2;
    }

    public class SimpleMarker : ChartElement
    {
        public int Size { get; set; } = 7;
        public MarkerKind Kind { get; set; }
        /// <summary>Empty means the series colour.</summary>
        public Color Color { get; set; }
        /// <summary>Empty means no border.</summary>
        public Color BorderColor { get; set; }
    }
}
