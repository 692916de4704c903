using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using prepDATA20.Module;
using Xunit;

namespace prepDATA20.Tests
{
    /// <summary>
    /// The main window's chart of the instrument stand-in's plain analysis (stubs/Instrument/seed.sql).
    /// </summary>
    public class ChartTests
    {
        /// <summary>
        /// Shows the Chart tab and clicks the series' legend check box as a user does; the legend's
        /// boxes are laid out when the chart is painted.
        /// </summary>
        internal static void ClickLegend(frmMain form, string name)
        {
            ChartControl chart = DialogDriver.Field<ChartControl>(form, "chartControl");
            DialogDriver.Field<TabControl>(form, "tabControl").SelectedTab = DialogDriver.Field<TabPage>(form, "tpChart");
            chart.Refresh();
            Rectangle box = DialogDriver.Field<List<(Rectangle, Series)>>(((IChartContainer)chart).Chart, "legendItems").First(i => i.Item2.Name == name).Item1;
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, box.X + 5, box.Y + 5, 0) });
        }

        /// <summary>Elapsed seconds and value of each point.</summary>
        private static (double, double)[] Points(Series series) =>
            series.Points.Select(p => (DialogDriver.Field<double>(p, "X"), DialogDriver.Field<double>(p, "Y"))).ToArray();

        [Fact]
        public void LoadedAnalysisGivesTheSeriesItsDataImply()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmMain form = AnalysisTests.OpenAnalysis(driver, DataManager.DataSource.PREPASH, "ana-2026-01-12-loi"))
            {
                ChartControl chart = DialogDriver.Field<ChartControl>(form, "chartControl");
                SeriesCollection series = chart.Series;
                // One legend entry per quantity and per weighed position; the per-step lines are not listed.
                Assert.Equal(new[] { "Select All", "Temp [°C]", "Set Temp [°C]", "Scrubber", "Power Blackout", "Results", "Air [l/min]", "O2 [l/min]",
                    "Set Air [l/min]", "Set O2 [l/min]", "Reference", "Position\u00A01", "Position\u00A02", "Position\u00A03", "Position\u00A04" },
                    series.Where(s => s.ShowInLegend).Select(s => s.Name));
                Assert.All(series.Where(s => s.Name.StartsWith("Position") || s.Name == "Reference"), s => Assert.Same(chart.Diagram.SecondaryAxesY[1], s.View.AxisY));
                Assert.False(series["Reference"].CheckedInLegend);

                // Steps 1 and 2 end by autostop: their set line breaks after the start, the autostop line keeps the ramp.
                Assert.Equal(new[] { "Autostop Step 1", "Autostop Step 2" }, series.Select(s => s.Name).Where(n => n.StartsWith("Autostop")));
                Assert.True(double.IsNaN(Points(series["Set Temp Step 2"])[1].Item2));
                // Step 2 stops: a marker at its end (3924 s), where the set line of step 3 starts again.
                Assert.Equal(new[] { (3924d, 550d) }, Points(series["Stop"]));
                Assert.Equal(new[] { (3924d, 550d), (5724d, 950d), (8184d, 950d) }, Points(series["Set Temp Step 3"]));

                // The blackout from 7000 to 7200 s cuts the O2 flow of step 3; the air flow of steps 1 and 2 lies before it.
                Assert.Equal(new[] { (7000d, 0d), (7200d, 0d) }, Points(series["Power Blackout 1"]));
                Assert.Equal(new[] { (7000d, 2.49), (7001d, 0d), (7002d, double.NaN), (7200d, 0d), (7201d, 2.5) },
                    Points(series["O2 Step 3"]).Where(p => p.Item1 >= 7000 && p.Item1 <= 7201));
                Assert.DoesNotContain(Points(series["Air Step 1"]).Concat(Points(series["Air Step 2"])), p => double.IsNaN(p.Item2));
            }
        }

        [Fact]
        public void LegendClicksTickTheirGroupsAndTheAxesFollow()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmMain form = AnalysisTests.OpenAnalysis(driver, DataManager.DataSource.PREPASH, "ana-2026-01-12-loi"))
            {
                ChartControl chart = DialogDriver.Field<ChartControl>(form, "chartControl");
                bool Ticked(string name) => chart.Series[name].CheckedInLegend;
                // Temperature, gas flow, weight.
                DefaultBoolean[] Axes() => new[] { chart.Diagram.AxisY.Visibility, chart.Diagram.SecondaryAxesY[0].Visibility, chart.Diagram.SecondaryAxesY[1].Visibility };

                // Set Temp takes its step lines, step and stop markers and autostop lines; Temp keeps the temperature axis.
                ClickLegend(form, "Set Temp [°C]");
                Assert.All(chart.Series.Where(s => s.Name == "Stop" || s.Name.StartsWith("Step ") || s.Name.StartsWith("Set Temp") || s.Name.StartsWith("Autostop")),
                    s => Assert.False(s.CheckedInLegend, s.Name));
                Assert.True(Ticked("Temp [°C]") && Ticked("Result Step 1"));
                Assert.Equal(DefaultBoolean.True, Axes()[0]);
                ClickLegend(form, "Temp [°C]");
                Assert.Equal(DefaultBoolean.False, Axes()[0]);

                // A measured gas takes its step lines, not the set flow's.
                ClickLegend(form, "O2 [l/min]");
                Assert.False(Ticked("O2 Step 3"));
                Assert.True(Ticked("Set O2 Step 3"));
                Assert.Equal(DefaultBoolean.True, Axes()[1]);

                // Select All unticks every series, hides every axis and takes every position out of the statistics.
                ClickLegend(form, "Select All");
                Assert.DoesNotContain(chart.Series, s => s.CheckedInLegend);
                Assert.Equal(new[] { DefaultBoolean.False, DefaultBoolean.False, DefaultBoolean.False }, Axes());
                Assert.Equal(0, Statistic.GetDtReport().Rows.Count);
                ClickLegend(form, "Select All");
                Assert.All(chart.Series, s => Assert.True(s.CheckedInLegend, s.Name));
                Assert.Equal(new[] { DefaultBoolean.True, DefaultBoolean.True, DefaultBoolean.True }, Axes());
                Assert.Equal(21, Statistic.GetDtReport().Rows.Count);
            }
        }
    }
}
