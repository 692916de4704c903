/*
 * Builds DevExpress line series from two-column DataTables, styles each one by its table name, and
 * finds a series in a collection by name. CreateNew first gives every series a baseline look: a
 * solid line, thickness 3 and marker size 3. A switch on the exact table name then overrides
 * colour, dash, marker and legend settings. Finally, every row whose first two cells are both
 * non-empty is copied into the series as an X/Y point. Any exception is logged through
 * SessionLogger and swallowed, and the caller gets back whatever series existed at that moment,
 * possibly null. GetIndex is a linear lookup by series name.
 */
using DevExpress.XtraCharts;
using System;
using System.Data;
using System.Drawing;

namespace prepDATA20.Module
{
    internal static class ChartSeries
    {
        /// <summary>
        /// The table name serves as both the series name and the style key. It must match one of
        /// the labels below exactly, including case and spacing, to get a specific look; any other
        /// name falls to the default branch. Column 0 supplies the X values and column 1 the Y
        /// values, and further columns are ignored.
        /// </summary>
        public static Series CreateNew(DataTable dt)
        {
            // Stays null if an exception occurs before the Series is constructed, for example when
            // dt is null, and that null is then returned.
            Series series = null;
            // Initialised before the try so the catch block can still put a name into the log
            // message. It stays empty when reading dt.TableName itself failed.
            string serieName = string.Empty;
            try
            {
                serieName = dt.TableName;
                // Every case below casts View to LineSeriesView and the marker options to
                // SimpleMarker, relying on the line view created here.
                series = new Series(serieName, ViewType.Line);
                ((LineSeriesView)series.View).LineStyle.DashStyle = DashStyle.Solid;
                ((SimpleMarker)((LineSeriesView)series.View).LineMarkerOptions).Size = 3;
                ((LineSeriesView)series.View).LineStyle.Thickness = 3;
                // The three assignments above are the baseline, and a case only states what
                // differs from it. For example, "Temp [°C]" keeps the solid line, thickness 3 and
                // marker size 3, and only gets its colour.
                switch (serieName)
                {
                    // The measured and set temperature summaries stay in the legend; their
                    // per-step counterparts below reuse the colour but are hidden from it.
                    case "Temp [°C]":
                        series.View.Color = Color.Tomato;
                        break;
                    case "Set Temp [°C]":
                        series.View.Color = Color.Red;
                        break;
                    // Per-step set-temperature series for steps 1 to 15 share the red of "Set Temp
                    // [°C]" and are left out of the legend.
                    case "Set Temp Step 1":
                    case "Set Temp Step 2":
                    case "Set Temp Step 3":
                    case "Set Temp Step 4":
                    case "Set Temp Step 5":
                    case "Set Temp Step 6":
                    case "Set Temp Step 7":
                    case "Set Temp Step 8":
                    case "Set Temp Step 9":
                    case "Set Temp Step 10":
                    case "Set Temp Step 11":
                    case "Set Temp Step 12":
                    case "Set Temp Step 13":
                    case "Set Temp Step 14":
                    case "Set Temp Step 15":
                        series.View.Color = Color.Red;
                        series.ShowInLegend = false;
                        break;
                    case "Results":
                        series.View.Color = Color.Blue;
                        break;
                    // Per-step result series keep the blue line but get markers of size 8 instead
                    // of the baseline 3.
                    case "Result Step 1":
                    case "Result Step 2":
                    case "Result Step 3":
                    case "Result Step 4":
                    case "Result Step 5":
                    case "Result Step 6":
                    case "Result Step 7":
                    case "Result Step 8":
                    case "Result Step 9":
                    case "Result Step 10":
                    case "Result Step 11":
                    case "Result Step 12":
                    case "Result Step 13":
                    case "Result Step 14":
                    case "Result Step 15":
                        series.View.Color = Color.Blue;
                        ((SimpleMarker)((LineSeriesView)series.View).LineMarkerOptions).Size = 8;
                        series.ShowInLegend = false;
                        break;
                    // The transparent line colour leaves only the red markers visible, so each
                    // point of a "Step n" table appears as a size-8 red dot with no connecting
                    // line. The labels are listed out of numeric order, which has no effect
                    // because matching is by exact string.
                    case "Step 10":
                    case "Step 11":
                    case "Step 12":
                    case "Step 13":
                    case "Step 14":
                    case "Step 15":
                    case "Step 1":
                    case "Step 2":
                    case "Step 3":
                    case "Step 4":
                    case "Step 5":
                    case "Step 6":
                    case "Step 7":
                    case "Step 8":
                    case "Step 9":
                        series.View.Color = Color.Transparent;
                        ((SimpleMarker)((LineSeriesView)series.View).LineMarkerOptions).Size = 8;
                        ((LineSeriesView)series.View).LineMarkerOptions.BorderColor = Color.Red;
                        ((LineSeriesView)series.View).LineMarkerOptions.Color = Color.Red;
                        // This group is the only place in the switch that turns the crosshair off.
                        series.CrosshairEnabled = DevExpress.Utils.DefaultBoolean.False;
                        series.ShowInLegend = false;
                        break;
                    // "Stop" points are drawn as size-11 white squares with a red border, with the
                    // line itself transparent.
                    case "Stop":
                        series.View.Color = Color.Transparent;
                        ((SimpleMarker)((LineSeriesView)series.View).LineMarkerOptions).Size = 11;
                        ((LineSeriesView)series.View).LineMarkerOptions.BorderColor = Color.Red;
                        ((LineSeriesView)series.View).LineMarkerOptions.Color = Color.White;
                        ((LineSeriesView)series.View).LineMarkerOptions.Kind = MarkerKind.Square;
                        series.ShowInLegend = false;
                        break;
                    // Set and measured air flow share one green. The per-step air series below are
                    // green and dashed, while the per-step set air flow series are green and
                    // solid.
                    case "Set Air [l/min]":
                    case "Air [l/min]":
                        series.View.Color = Color.Green;
                        break;
                    case "Air Step 10":
                    case "Air Step 11":
                    case "Air Step 12":
                    case "Air Step 13":
                    case "Air Step 14":
                    case "Air Step 15":
                    case "Air Step 1":
                    case "Air Step 2":
                    case "Air Step 3":
                    case "Air Step 4":
                    case "Air Step 5":
                    case "Air Step 6":
                    case "Air Step 7":
                    case "Air Step 8":
                    case "Air Step 9":
                        // Dashed lines here and in the N2, O2 and Autostop step groups separate
                        // these series visually from the solid per-step set-value series of the
                        // same colour.
                        series.View.Color = Color.Green;
                        ((LineSeriesView)series.View).LineStyle.DashStyle = DashStyle.Dash;
                        series.ShowInLegend = false;
                        break;
                    case "Set Air Flow Step 1":
                    case "Set Air Flow Step 2":
                    case "Set Air Flow Step 3":
                    case "Set Air Flow Step 4":
                    case "Set Air Flow Step 5":
                    case "Set Air Flow Step 6":
                    case "Set Air Flow Step 7":
                    case "Set Air Flow Step 8":
                    case "Set Air Flow Step 9":
                    case "Set Air Flow Step 10":
                    case "Set Air Flow Step 11":
                    case "Set Air Flow Step 12":
                    case "Set Air Flow Step 13":
                    case "Set Air Flow Step 14":
                    case "Set Air Flow Step 15":
                        series.View.Color = Color.Green;
                        series.ShowInLegend = false;
                        break;
                    // N2 follows the air layout in black: both summaries appear in the legend, "N2
                    // Step n" is dashed, "Set N2 Step n" is solid, and both step groups are hidden
                    // from the legend.
                    case "Set N2 [l/min]":
                    case "N2 [l/min]":
                        series.View.Color = Color.Black;
                        break;
                    case "N2 Step 1":
                    case "N2 Step 2":
                    case "N2 Step 3":
                    case "N2 Step 4":
                    case "N2 Step 5":
                    case "N2 Step 6":
                    case "N2 Step 7":
                    case "N2 Step 8":
                    case "N2 Step 9":
                    case "N2 Step 11":
                    case "N2 Step 12":
                    case "N2 Step 13":
                    case "N2 Step 14":
                    case "N2 Step 15":
                    case "N2 Step 10":
                        series.View.Color = Color.Black;
                        ((LineSeriesView)series.View).LineStyle.DashStyle = DashStyle.Dash;
                        series.ShowInLegend = false;
                        break;
                    case "Set N2 Step 1":
                    case "Set N2 Step 2":
                    case "Set N2 Step 3":
                    case "Set N2 Step 4":
                    case "Set N2 Step 5":
                    case "Set N2 Step 6":
                    case "Set N2 Step 7":
                    case "Set N2 Step 8":
                    case "Set N2 Step 9":
                    case "Set N2 Step 10":
                    case "Set N2 Step 11":
                    case "Set N2 Step 12":
                    case "Set N2 Step 13":
                    case "Set N2 Step 14":
                    case "Set N2 Step 15":
                        series.View.Color = Color.Black;
                        series.ShowInLegend = false;
                        break;
                    // O2 repeats the same pattern in dark blue.
                    case "Set O2 [l/min]":
                    case "O2 [l/min]":
                        series.View.Color = Color.DarkBlue;
                        break;
                    case "O2 Step 1":
                    case "O2 Step 2":
                    case "O2 Step 3":
                    case "O2 Step 4":
                    case "O2 Step 5":
                    case "O2 Step 6":
                    case "O2 Step 7":
                    case "O2 Step 8":
                    case "O2 Step 9":
                    case "O2 Step 11":
                    case "O2 Step 12":
                    case "O2 Step 13":
                    case "O2 Step 14":
                    case "O2 Step 15":
                    case "O2 Step 10":
                        series.View.Color = Color.DarkBlue;
                        ((LineSeriesView)series.View).LineStyle.DashStyle = DashStyle.Dash;
                        series.ShowInLegend = false;
                        break;
                    case "Set O2 Step 1":
                    case "Set O2 Step 2":
                    case "Set O2 Step 3":
                    case "Set O2 Step 4":
                    case "Set O2 Step 5":
                    case "Set O2 Step 6":
                    case "Set O2 Step 7":
                    case "Set O2 Step 8":
                    case "Set O2 Step 9":
                    case "Set O2 Step 10":
                    case "Set O2 Step 11":
                    case "Set O2 Step 12":
                    case "Set O2 Step 13":
                    case "Set O2 Step 14":
                    case "Set O2 Step 15":
                        series.View.Color = Color.DarkBlue;
                        series.ShowInLegend = false;
                        break;
                    // Autostop steps reuse the red of the temperature set values, but with a
                    // dashed line.
                    case "Autostop Step 1":
                    case "Autostop Step 2":
                    case "Autostop Step 3":
                    case "Autostop Step 4":
                    case "Autostop Step 5":
                    case "Autostop Step 6":
                    case "Autostop Step 7":
                    case "Autostop Step 8":
                    case "Autostop Step 9":
                    case "Autostop Step 10":
                    case "Autostop Step 11":
                    case "Autostop Step 12":
                    case "Autostop Step 13":
                    case "Autostop Step 14":
                    case "Autostop Step 15":
                        series.View.Color = Color.Red;
                        ((LineSeriesView)series.View).LineStyle.DashStyle = DashStyle.Dash;
                        series.ShowInLegend = false;
                        break;
                    case "Scrubber":
                        series.View.Color = Color.LightBlue;
                        break;
                    case "Scrubber Step 1":
                    case "Scrubber Step 2":
                    case "Scrubber Step 3":
                    case "Scrubber Step 4":
                    case "Scrubber Step 5":
                    case "Scrubber Step 6":
                    case "Scrubber Step 7":
                    case "Scrubber Step 8":
                    case "Scrubber Step 9":
                    case "Scrubber Step 10":
                    case "Scrubber Step 11":
                    case "Scrubber Step 12":
                    case "Scrubber Step 13":
                    case "Scrubber Step 14":
                    case "Scrubber Step 15":
                        // Thickness 30 against marker size 1 turns the line into a wide light-blue
                        // band between consecutive points of one scrubber step, with the tiny
                        // square markers barely showing.
                        series.View.Color = Color.LightBlue;
                        ((SimpleMarker)((LineSeriesView)series.View).LineMarkerOptions).Size = 1;
                        ((SimpleMarker)((LineSeriesView)series.View).LineMarkerOptions).Kind = MarkerKind.Square;
                        ((LineSeriesView)series.View).LineStyle.Thickness = 30;
                        series.ShowInLegend = false;
                        break;
                    case "Power Blackout":
                        series.View.Color = Color.Orange;
                        break;
                    // Only blackouts 1 to 9 have labels here; a table named "Power Blackout 10"
                    // matches nothing and takes the default branch.
                    case "Power Blackout 1":
                    case "Power Blackout 2":
                    case "Power Blackout 3":
                    case "Power Blackout 4":
                    case "Power Blackout 5":
                    case "Power Blackout 6":
                    case "Power Blackout 7":
                    case "Power Blackout 8":
                    case "Power Blackout 9":
                        // Uses the same wide-band drawing as the scrubber steps, in orange.
                        series.View.Color = Color.Orange;
                        ((SimpleMarker)((LineSeriesView)series.View).LineMarkerOptions).Size = 1;
                        ((SimpleMarker)((LineSeriesView)series.View).LineMarkerOptions).Kind = MarkerKind.Square;
                        ((LineSeriesView)series.View).LineStyle.Thickness = 30;
                        series.ShowInLegend = false;
                        break;
                    // Unrecognised names get a thinner line and marker, 2 instead of 3, and keep
                    // the view's own default colour because no colour is set here.
                    default:
                        ((SimpleMarker)((LineSeriesView)series.View).LineMarkerOptions).Size = 2;
                        ((LineSeriesView)series.View).LineStyle.Thickness = 2;
                        break;
                }

                // Rows are copied in table order, and each point receives the raw cell objects as
                // argument and value.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    object x = dt.Rows[i][0];
                    object y = dt.Rows[i][1];

                    // A row is skipped when either cell's text is empty, and DBNull.Value gives ""
                    // through ToString. For example, a row (10, DBNull) adds no point, while (10,
                    // 25.3) adds one.
                    if (x.ToString() != "" && y.ToString() != "")
                        series.Points.Add(new SeriesPoint(dt.Rows[i][0], dt.Rows[i][1]));
                }
            }
            catch (Exception ex)
            {
                // A failure while styling or adding points leaves the series partly built. It is
                // still returned below, holding the points added before the exception.
                SessionLogger.LogError(ex, "An error occurred while creating the chart serie '{0}'.", serieName);
            }
            // Callers must handle a null result, which occurs when the Series constructor was
            // never reached.
            return series;
        }

        /// <summary>
        /// Compares names with case-sensitive ordinal equality and returns the index of the first
        /// match, so later duplicates are never found. Returns -1 when no series has the name or
        /// the collection is empty. The in modifier only makes the reference read-only; the
        /// collection itself can still be changed through it.
        /// </summary>
        public static int GetIndex(in SeriesCollection seriesCollection, string seriesName)
        {
            int index = -1;
            for (int i = 0; i < seriesCollection.Count; i++)
                if (seriesCollection[i].Name == seriesName)
                {
                    index = i;
                    break;
                }
            return index;
        }


    }
}
