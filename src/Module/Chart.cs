/*
 * Builds and updates a DevExpress line chart from a DataSet with one series per non-empty table,
 * using the temperature axis and two secondary Y axes for weight and gas flow. Refresh loads the
 * DataSet through ChartData.GetDsChart. Live-watch data updates the points of existing series in
 * place, and any other case rebuilds the whole chart. Checking a legend item cascades its state to
 * related series, matched by name prefix. After that the three axes are shown or hidden to match
 * the checked series, and LegendEditedEvent is raised. A flag keeps the Select All cascade from
 * re-entering the handler.
 */
using System;
using System.Data;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    internal class Chart
    {
        /// <summary>
        /// Raised with null event args at the end of every legend check the handler processes, even
        /// when that processing throws.
        /// </summary>
        public event EventHandler? LegendEditedEvent;

        /// <summary>
        /// Recreated on every rebuild that finds a diagram. Chart_Add_Series binds weight and gas
        /// flow series to them, and Chart_Set_AxisVisability toggles them; they stay null until the
        /// first such rebuild.
        /// </summary>
        private SecondaryAxisY? secondaryAxisY_weight, secondaryAxisY_gasflow;
        private ChartControl chartControl;
        /// <summary>
        /// Set by Refresh before any build or update. Each non-empty table becomes one series, so
        /// the build methods assume Refresh has already run.
        /// </summary>
        private DataSet? dsChart;
        /// <summary>
        /// Set only while Select All pushes its state to every other series, so any nested
        /// LegendItemChecked call returns at once; the handler's finally block resets it.
        /// </summary>
        private bool skipLegendCheckedProcessing;


        #region === CONSTRUCTOR ===
        /// <summary>
        /// Only stores the control; nothing is drawn until the first Refresh.
        /// </summary>
        public Chart(ref ChartControl refChartControl)
        {
            chartControl = refChartControl;
        }
        #endregion

        #region === PUBLIC METHODS ===

        /// <summary>
        /// Any exception from loading or drawing is logged and swallowed, so the chart may be left
        /// partly built until the next call.
        /// </summary>
        public void Refresh(ref DataManager dataManager)
        {
            try
            {
                // Set database source
                dsChart = ChartData.GetDsChart(ref dataManager);

                // Live data keeps the current series and their legend check states where possible
                // instead of rebuilding them.
                if (dataManager.IsLiveWatchData())
                {
                    Chart_LiveWatch_Refresh();
                }

                else
                {
                    Chart_Create_New();
                }
            } catch (Exception e)
            {
                SessionLogger.LogError(e, "An error occurred while refreshing the chart.");
            }            
        }

        private void Chart_LiveWatch_Refresh()
        {
            // With no tables the live chart is left exactly as it was, with no clearing.
            if (dsChart!.Tables.Count > 0)
            {
                // An empty Series collection means no build has happened yet (or the chart was
                // cleared), so a full build is needed before points can be replaced.
                if (chartControl.Series.Count > 0)
                {
                    Chart_Refresh_Series();
                }
                else
                {
                    Chart_Create_New();
                }
            }
        }

        public void Chart_Clear()
        {
            try
            {

                chartControl.Invalidate();
                chartControl.DataSource = null;
                chartControl.Series.Clear();
                chartControl.Legends.Clear();
                // Detaching here pairs with the attach at the end of Chart_Create_New, so repeated
                // rebuilds never subscribe the handler twice.
                chartControl.LegendItemChecked -= OnLegendItemChecked;
            }
            catch (Exception e)
            {
                SessionLogger.LogError(e, "An error occurred while clearing the chart.");
            }
        }

        private void Chart_Create_New()
        {
            // The chart is cleared even when the DataSet has no tables, which leaves it empty.
            Chart_Clear();

            if (dsChart!.Tables.Count > 0)
            {
                // Select All is added before any data series, so it is the first entry in the
                // Series collection. The axes must exist before Chart_Add_Series binds series to
                // them, and axis visibility is computed last because it reads the series' check
                // states.
                Chart_Add_LegendItem_SelectAll();
                Chart_Add_SecondaryAxisY();

                Chart_Set_Properties();
                Chart_Add_Series();
                // Done before the handler is attached, so this uncheck triggers no cascade.
                Chart_Uncheck_LegendItem("Reference");
                Chart_Set_AxisVisability();

                chartControl.LegendItemChecked += OnLegendItemChecked;
            }
        }

        private void Chart_Uncheck_LegendItem(string legendItemName)
        {
            // A name lookup that finds nothing gives null, so a chart without this series is left
            // alone.
            if (chartControl.Series[legendItemName] != null)
                chartControl.Series[legendItemName].CheckedInLegend = false;
        }
        #endregion

        #region === PRIVATE METHODS ===

        private void Chart_Add_SecondaryAxisY()
        {
            if (chartControl.Diagram == null) return;

            // Clearing first keeps rebuilds from stacking extra secondary axes on the diagram.
            if (((XYDiagram)chartControl.Diagram).SecondaryAxesY.Count > 0)
                ((XYDiagram)chartControl.Diagram).SecondaryAxesY.Clear();

            Chart_Add_SecondaryAxisY(ref secondaryAxisY_gasflow, "Gas Flow [l/min]", Color.Green);
            Chart_Add_SecondaryAxisY(ref secondaryAxisY_weight, "Weight [g]", Color.Black);
        }

        /// <summary>
        /// Assigns the new axis through ref so the matching field points at the axis actually on
        /// the diagram. Gas flow is added first, then weight, both on the near side.
        /// </summary>
        private void Chart_Add_SecondaryAxisY(ref SecondaryAxisY? axis, string title, Color color)
        {
            if (chartControl.Diagram == null) return;

            axis = new SecondaryAxisY(title);
            ((XYDiagram)chartControl.Diagram).SecondaryAxesY.Add(axis);
            axis.Title.Text = title;
            axis.Title.Visibility = DefaultBoolean.True;
            axis.Title.Font = new Font("Arial", 10, FontStyle.Bold);
            axis.Title.TextColor = color;
            axis.Alignment = AxisAlignment.Near;
        }

        private void Chart_Set_AxisVisability()
        {
            if (chartControl.Diagram == null) return;

            // Hide Primary Axis
            ((XYDiagram)chartControl.Diagram).AxisY.Visibility = DefaultBoolean.False;
            // The temperature axis appears only when both temperature series exist and at least
            // one of them is checked; otherwise it stays hidden.
            if (chartControl.Series["Temp [°C]"] != null && chartControl.Series["Set Temp [°C]"] != null)
            {
                var show = chartControl.Series["Temp [°C]"].CheckedInLegend || chartControl.Series["Set Temp [°C]"].CheckedInLegend;
                ((XYDiagram)chartControl.Diagram).AxisY.Visibility = show ? DefaultBoolean.True : DefaultBoolean.False;
            }
                
            // Hide Secondary Weight Axis
            if (secondaryAxisY_weight != null)
            {
                secondaryAxisY_weight.Visibility = DefaultBoolean.False;
                for (int i = 0; i < chartControl.Series.Count; i++)
                {
                    Series series = chartControl.Series[i];
                    // Matched by substring, so any series whose name contains Position or
                    // Reference, when checked, keeps the weight axis visible.
                    if (series.Name.Contains("Position") || series.Name.Contains("Reference"))
                    {
                        if (series.CheckedInLegend)
                        {
                            secondaryAxisY_weight.Visibility = DefaultBoolean.True;
                            break;
                        }
                    }
                }
            }

            // Hide Secondary Gas Flow Axis
            if (secondaryAxisY_gasflow != null)
            {
                // Names missing from the chart give null, which IsCheckedInLegend treats as
                // unchecked, so any one checked flow series shows the axis.
                var show = false;
                show |= IsCheckedInLegend(chartControl.Series["Air [l/min]"]);
                show |= IsCheckedInLegend(chartControl.Series["Set Air [l/min]"]);
                show |= IsCheckedInLegend(chartControl.Series["N2 [l/min]"]);
                show |= IsCheckedInLegend(chartControl.Series["Set N2 [l/min]"]);
                show |= IsCheckedInLegend(chartControl.Series["O2 [l/min]"]);
                show |= IsCheckedInLegend(chartControl.Series["Set O2 [l/min]"]);

                secondaryAxisY_gasflow.Visibility = show ? DefaultBoolean.True : DefaultBoolean.False;
            }
        }
        private bool IsCheckedInLegend(Series series)
        {
            return series != null && series.CheckedInLegend;
        }

        private void Chart_Refresh_Series()
        {
            if (dsChart != null)
            {
                // Set when a non-empty table has no series of the same name yet; existing series
                // keep their legend state and axis binding.
                bool hasNewTable = false;
                foreach (DataTable dt in dsChart.Tables)
                {
                    if (dt.IsNotEmpty())
                    {
                        // A temporary series is built only to get its name and points; the chart
                        // series with that name receives the points.
                        Series? series = ChartSeries.CreateNew(dt);

                        if (chartControl.Series[series.Name] != null)
                        {
                            // Clearing before adding makes each refresh replace the points rather
                            // than append to them.
                            chartControl.Series[series.Name].Points.Clear();
                            foreach (SeriesPoint point in series.Points)
                            {
                                chartControl.Series[series.Name].Points.Add(point);
                            }
                        } else
                        {
                            hasNewTable = true;
                        }
                    }
                }
                // A table that is new since the chart was built gets its series, with axis,
                // crosshair and markers, from Chart_Add_Series, which skips the series shown.
                if (hasNewTable)
                    Chart_Add_Series();
            }
            else
            {
                // Without a DataSet there is nothing to refresh against, so the chart is emptied.
                Chart_Clear();
            }
        }

        private void Chart_Add_Series()
        {
            if (dsChart != null)
            {
                foreach (DataTable dt in dsChart.Tables)
                {
                    if (dt.IsNotEmpty())
                    {
                        Series? series = ChartSeries.CreateNew(dt);
                        // A series already on the chart stays as it is.
                        if (chartControl.Series[series.Name] != null)
                            continue;

                        // Column 1 picks both the axis and the unit shown in the crosshair, with
                        // temperature on the primary axis as the default. For example, a table
                        // whose column 1 is net gets the weight axis and the label pattern {S},
                        // then {V} g, then {A}.
                        string unit = " °C";
                        if (dt.Columns[1].ColumnName == "net")
                        {
                            ((LineSeriesView)series.View).AxisY = secondaryAxisY_weight;
                            unit = " g";
                        }
                        // Both spellings of the gas flow column map to the gas flow axis; a table
                        // matching neither name stays on the temperature axis.
                        if (dt.Columns[1].ColumnName == "gasFlow" || dt.Columns[1].ColumnName == "gasflow")
                        {
                            ((LineSeriesView)series.View).AxisY = secondaryAxisY_gasflow;
                            unit = " l/min";
                        }

                        // Scrubber step and power blackout series carry no meaningful value, so
                        // their crosshair shows only the series name and argument.
                        if (series.Name.Contains("Scrubber Step ") || series.Name.Contains("Power Blackout "))
                            series.CrosshairLabelPattern = "{ S}\r\n" +
                                                           "{A}";
                        else
                            series.CrosshairLabelPattern = "{ S}\r\n" +
                                                           "{V}" + unit + "\r\n" +
                                                           "{A}";

                        ((LineSeriesView)series.View).MarkerVisibility = DefaultBoolean.True;

                        // The views are cast to LineSeriesView above, so ChartSeries.CreateNew
                        // must return line series for this to succeed.
                        chartControl.Series.Add(series);
                    }
                }
            }
        }

        private void Chart_Set_Properties()
        {
            if (chartControl.Diagram == null)
                return;

            // Enables the control's in-memory cache and then empties it, so the rebuilt chart is
            // not drawn from an older cached image.
            chartControl.CacheToMemory = true;
            chartControl.ClearCache();

            // X-Axes
            var scaleOptions = ((XYDiagram)chartControl.Diagram).AxisX.DateTimeScaleOptions;
            // Groups the time axis in minutes with a grid every 10 units in interval mode.
            scaleOptions.MeasureUnit = DateTimeMeasureUnit.Minute;
            scaleOptions.GridSpacing = 10;
            scaleOptions.ScaleMode = ScaleMode.Interval;
            scaleOptions.GridAlignment = DateTimeGridAlignment.Second;

            // Set min time
            XYDiagram diagram = (XYDiagram)chartControl.Diagram;
            // A zero TimeSpan anchors the time axis at elapsed time zero.
            diagram.AxisX.WholeRange.MinValue = new TimeSpan();

            diagram.AxisY.Visibility = DefaultBoolean.True;

            chartControl.Legend.Visibility = DefaultBoolean.True;
            // Checkbox markers are what let users toggle series and raise LegendItemChecked.
            chartControl.Legend.MarkerMode = LegendMarkerMode.CheckBox;

            diagram.AxisY.Title.Visibility = DefaultBoolean.True;
            diagram.AxisY.Title.Alignment = StringAlignment.Center;
            diagram.AxisY.Title.Text = "Temperature[C°]";
            diagram.AxisY.Title.TextColor = Color.Red;
            diagram.AxisY.Title.EnableAntialiasing = DefaultBoolean.True;
            diagram.AxisY.Title.Font = new Font("Arial", 10, FontStyle.Bold);

            diagram.AxisX.Title.Visibility = DefaultBoolean.True;
            diagram.AxisX.Title.Alignment = StringAlignment.Center;
            diagram.AxisX.Title.Text = "Time [hh:mm:ss]";
            diagram.AxisX.Title.TextColor = Color.Black;
            diagram.AxisX.Title.EnableAntialiasing = DefaultBoolean.True;
            diagram.AxisX.Title.Font = new Font("Arial", 10, FontStyle.Bold);

            diagram.AxisX.WholeRange.AutoSideMargins = false;
            // Fixed margins of 10 replace the automatic ones at both ends of the time axis.
            diagram.AxisX.WholeRange.SideMarginsValue = 10;

            diagram.EnableAxisXScrolling = true;
            diagram.EnableAxisYScrolling = true;
            diagram.EnableAxisXZooming = true;
            diagram.EnableAxisYZooming = true;
            // Auto ranges let both axes follow the data after zooming or scrolling.
            diagram.AxisX.WholeRange.Auto = true;
            diagram.AxisX.VisualRange.Auto = true;
            diagram.AxisY.WholeRange.Auto = true;
            diagram.AxisY.VisualRange.Auto = true;
        }

        private void Chart_Add_LegendItem_SelectAll()
        {
            // An empty gray series that exists only as a legend checkbox for toggling all other
            // series; it draws no points.
            Series allLegendItem = new Series("Select All", ViewType.Line);
            allLegendItem.View.Color = Color.Gray;
            chartControl.Series.Add(allLegendItem);

            //set available all points
            if (chartControl.Series["Select All"] != null)
                chartControl.Series["Select All"].CheckedInLegend = true;
        }

        private void OnLegendItemChecked(object sender, DevExpress.XtraCharts.LegendItemCheckedEventArgs e)
        {
            // Returns during the Select All cascade so each nested check does not rerun cascades
            // or axis updates.
            if (skipLegendCheckedProcessing) return;
            try
            {
                // Assumes every checked legend element is a Series; the Select All item and the
                // data series all are.
                Series? series = e.CheckedElement as Series;

                // Toggle beetween SelectAll - progam itself
                if (series.Name == "Select All")
                {
                    // Each other series is set to the new state of Select All, and the flag stays
                    // set until the finally block.
                    skipLegendCheckedProcessing = true;
                    foreach (Series seri in chartControl.Series)
                    {
                        if (seri.Name != "Select All")
                            seri.CheckedInLegend = e.NewCheckState;
                    }
                }

                // Toggle beetween Set Temp - program itself
                if (series.Name == "Set Temp [°C]")
                {
                    // Set Temp also toggles every series whose name begins with Stop, Step, Set
                    // Temp Step or Autostop Step. For example, Set Temp Step 2 follows Set Temp.
                    Set_Graph_CheckedInLegend("Stop", series.CheckedInLegend);
                    Set_Graph_CheckedInLegend("Step ", series.CheckedInLegend);
                    Set_Graph_CheckedInLegend("Set Temp Step ", series.CheckedInLegend);
                    Set_Graph_CheckedInLegend("Autostop Step ", series.CheckedInLegend);
                }

                // Toggle beetween Scrubber - Regeneration step / Fan 0/100 / Shutdown
                if (series.Name == "Scrubber")
                {
                    // The prefix match also includes the Scrubber series itself, along with every
                    // series whose name starts with Scrubber.
                    Set_Graph_CheckedInLegend("Scrubber", series.CheckedInLegend);
                }

                // Toggle beetween Power backout - Powerblackout step
                if (series.Name == "Power Blackout")
                {
                    Set_Graph_CheckedInLegend("Power Blackout", series.CheckedInLegend);
                }

                // Toggle beetween Results - Result step
                if (series.Name == "Results")
                {
                    // Matched by prefix, so for example Result Step 1 follows Results.
                    Set_Graph_CheckedInLegend("Result Step ", series.CheckedInLegend);
                }

                // Toggle beetween Air - Air Flow step
                if (series.Name == "Air [l/min]")
                {
                    Set_Graph_CheckedInLegend("Air Step ", series.CheckedInLegend);
                }

                // Toggle beetween O2 - O2 Flow step
                if (series.Name == "O2 [l/min]")
                {
                    Set_Graph_CheckedInLegend("O2 Step ", series.CheckedInLegend);
                }

                // Toggle beetween N2 - N2 Flow step
                if (series.Name == "N2 [l/min]")
                {
                    Set_Graph_CheckedInLegend("N2 Step ", series.CheckedInLegend);
                }

                // Toggle beetween Set Air - Set Air Flow step
                if (series.Name == "Set Air [l/min]")
                {
                    // Set Air uses the longer Set Air Flow Step prefix, so plain Air Step series
                    // are unaffected, and the reverse holds for Air.
                    Set_Graph_CheckedInLegend("Set Air Flow Step ", series.CheckedInLegend);
                }

                // Toggle beetween Set O2 - Set O2 Flow step
                if (series.Name == "Set O2 [l/min]")
                {
                    Set_Graph_CheckedInLegend("Set O2 Step ", series.CheckedInLegend);
                }

                // Toggle beetween Set N2 - Set N2 Flow step
                if (series.Name == "Set N2 [l/min]")
                {
                    Set_Graph_CheckedInLegend("Set N2 Step ", series.CheckedInLegend);
                }


                // Runs after any cascade so the axes reflect the final check states.
                Chart_Set_AxisVisability();
            }
            finally
            {
                skipLegendCheckedProcessing = false;
                // Runs even if the cascade throws, so listeners are told of every edit the handler
                // processes.
                LegendEditedEvent?.Invoke(this, null);
            }
        }

        private void Set_Graph_CheckedInLegend(string graphName, bool isChecked)
        {
            foreach (Series sery in chartControl.Series)
            {
                // Position 0 means the name starts with graphName. For example, Air Step matches
                // Air Step 1 but not Set Air Flow Step 1.
                if (sery.Name.IndexOf(graphName) == 0)
                    sery.CheckedInLegend = isChecked;
            }
        }

        #endregion
    }
}
