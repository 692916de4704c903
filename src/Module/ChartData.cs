/*
 * Builds a DataSet of named chart series for one measurement. It combines measured temperature,
 * gas flow and net readings with set-point curves taken from the step program, and adds markers
 * for scrubber, autostop, stop, result and power blackout events. GetDsChart stores the
 * DataManager and a new result DataSet in static fields, runs the builders in a fixed order and
 * merges each result into that shared DataSet. Most builders look for the "Set Temp Step n" tables
 * already in it and read their first and third rows, which are the step start and the hold end, so
 * the set-temperature pass must run first. Gas flow reads the merged "Power Blackout n" tables, so
 * blackouts must be merged before it. An exception anywhere in the sequence is logged, and the
 * caller gets an empty DataSet.
 */
using System;
using System.Data;
using System.Linq;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    internal static class ChartData
    {
        /// <summary>
        /// Result DataSet under construction. It is recreated on every GetDsChart call, and later
        /// builders scan it for tables that earlier builders merged.
        /// </summary>
        private static DataSet dsChart;
        /// <summary>
        /// Data source for the current GetDsChart call. Every private helper reads it, so the
        /// helpers only work while that call runs.
        /// </summary>
        private static DataManager dataManager;

        /// <summary>
        /// Returns an empty "dsChart" DataSet when there is no measurement id or when any builder
        /// throws. Otherwise the calls below form a dependency chain, and reordering them changes
        /// which tables a builder can find in dsChart.
        /// </summary>
        public static DataSet GetDsChart(ref DataManager refDataManager)
        {
            dataManager = refDataManager;
            dsChart = new DataSet("dsChart");

            if (dataManager.Get_MeasurmentId() != null)
            {
                try
                {
                    // Must run first, because Get_DsSetTemperatureGraph looks up the "Temp [°C]"
                    // table in dsChart.
                    Merge(Get_DtTemperatureGraph());
                    // The "Set Temp Step n" tables merged here are the input for the scrubber,
                    // steps, autostop, stop, result and set gas flow builders below.
                    Merge(Get_DsSetTemperatureGraph());
                    // Power blackout tables must already be in dsChart when Get_DsGasFlowGraph
                    // runs, because it inserts gaps for them.
                    Merge_Scrubber_And_Powerblackout();
                    Merge(Get_DsStepsGraph());
                    // Autostop edits the merged set-temperature tables in place, but it changes
                    // only their second row. The builders before and after it read rows 0 and 2,
                    // so they see the same values either way.
                    Merge(Get_DsAutostopGraph());
                    Merge(Get_DtStopGraph());
                    Merge(Get_DsResultStepGraph());
                    Merge(Get_DsGasFlowGraph());
                    Merge(Get_DsSetGasFlowGraph());
                    Merge(Get_DsMeasurementGraph());
                    // Runs last so the oversampling pass covers every merged table.
                    RemoveOversampling();
                }
                catch (Exception ex)
                {
                    SessionLogger.LogError(ex, "An error occurred while loading the chart dataset.");
                    // Throws away the partly filled DataSet, so a failure returns an empty chart
                    // rather than a partial one.
                    dsChart = new DataSet("dsChart");
                }
            }

            return dsChart;
        }

        /// <summary>
        /// Each table is passed twice, once with the "temp" column name and once with "gasflow",
        /// whichever of the two columns it actually holds.
        /// </summary>
        private static void RemoveOversampling()
        {
            foreach (DataTable table in dsChart.Tables)
            {
                DtTools.RemoveOversampling(table, "temp");
                DtTools.RemoveOversampling(table, "gasflow");
            }
        }

        /// <summary>
        /// Scrubber and blackout tables are merged together right after the set-temperature curves.
        /// The scrubber builder depends on those curves.
        /// </summary>
        private static void Merge_Scrubber_And_Powerblackout()
        {
            Merge(Get_DsScrubberGraph());
            Merge(Get_DsPowerblackoutGraph());
        }

        /// <summary>
        /// Both overloads skip null, so a builder that returns nothing does not interrupt the merge
        /// sequence.
        /// </summary>
        private static void Merge(DataTable dt)
        {
            if (dt != null)
            {
                dsChart.Merge(dt);
            }
        }

        private static void Merge(DataSet ds)
        {
            if (ds != null)
            {
                dsChart.Merge(ds);
            }
        }

        /// <summary>
        /// Turns each measurement row into one point: measurementTime in whole seconds becomes a
        /// TimeSpan (90 becomes 00:01:30), paired with the raw temp value. The table name given
        /// here is the one Get_DsSetTemperatureGraph looks up later.
        /// </summary>
        private static DataTable Get_DtTemperatureGraph()
        {
            DataTable dtMeasurement = dataManager.GetDtMeasurement();
            DataTable dtTemperature = Graph.Get_DtGraph(Graph.Type.temp, "Temp [°C]");
            foreach (DataRow row in dtMeasurement.Rows)
            {
                // A measurementTime that is not a whole number throws here, which leads to the
                // empty chart from GetDsChart.
                TimeSpan ts = TimeSpan.FromSeconds(int.Parse(row["measurementTime"].ToString()));
                dtTemperature.Rows.Add(ts, row["temp"]);
            }
            return dtTemperature;
        }

        /// <summary>
        /// Builds the set-point curve: a legend table plus one "Set Temp Step n" table per step
        /// row. Each table has three points: the step start at the start temperature, the ramp end
        /// at the target temperature after the programmed time, and the hold end at the target
        /// temperature. Steps are chained, so each step starts where the previous step's hold end
        /// landed.
        /// </summary>
        private static DataSet Get_DsSetTemperatureGraph()
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(Graph.Get_DtLegendGraph(Graph.Type.temp, "Set Temp [°C]"));
            // Row i of dt holds the measured start and end of step i+1, which is the same step as
            // dtStep row i.
            DataTable dt = Get_DtStepsMeasurement();
            int measurementDuration = 0;
            DataTable dtStep = dataManager.GetDtStep();

            for (int i = 0; i < dtStep.Rows.Count; i++)
            {
                int startTime = measurementDuration;
                // "time" is in minutes and is converted to seconds, so 10 becomes 600.
                int stepDuration = int.Parse(dtStep.Rows[i]["time"].ToString()) * 60;
                measurementDuration = startTime + stepDuration;

                // A ramp starts from the previous step's target temperature; the first step starts
                // from the first measured temperature.
                double startTemp = (i > 0) ? int.Parse(dtStep.Rows[i - 1]["temperature"].ToString()) : Get_StartTemperature();

                // Check if the previous step has "stop" and adjust startTime and startTemp
                if (i > 0 && dtStep.Rows[i - 1]["stop"].ToString() != "0" && dt?.Rows.Count >= i + 1)
                {
                    // After a stop the programmed chain no longer applies, so the start is taken
                    // from the first reading recorded for this step.
                    startTime = int.Parse(dt.Rows[i]["startTime"].ToString());
                    startTemp = int.Parse(dt.Rows[i]["startTemp"].ToString());

                    // Start from the measured point just before the step start
                    DataTable dtFallback = dsChart.Tables["Temp [°C]"].Copy();
                    TimeSpan stepTimeSpan = TimeSpan.FromSeconds(startTime);

                    // Searches the measured temperature table for a point exactly at that start
                    // time and uses the point before it, so the ramp begins at the last reading
                    // before the step. If no point matches, the measured start is kept.
                    for (int j = 0; j < dtFallback.Rows.Count; j++)
                    {
                        if ((TimeSpan)dtFallback.Rows[j]["measurementTime"] == stepTimeSpan)
                        {
                            startTime = (int)((TimeSpan)dtFallback.Rows[j - 1]["measurementTime"]).TotalSeconds;
                            startTemp = double.Parse(dtFallback.Rows[j - 1]["temp"].ToString());
                            break;
                        }
                    }

                    // The ramp end and the default hold end are recomputed from the new start.
                    measurementDuration = startTime + stepDuration;
                }

                // Adjust endTime if necessary
                if (dt?.Rows.Count >= i + 1)
                {
                    // endTime is the step's last reading that has a non-null net value. Example:
                    // step 1 of 10 minutes starting at 0 gives a hold end of 600, a measured
                    // endTime of 720 extends it to 720, and step 2 then starts at 720.
                    int endTime = int.Parse(dt.Rows[i]["endTime"].ToString());
                    if (endTime > measurementDuration)
                    {
                        measurementDuration = endTime;
                    }
                    else if (dt?.Rows.Count > i + 1)
                    {
                        // A measured end earlier than the computed one shortens the hold only when
                        // a later measured step exists, so the hold end of the last measured step
                        // can only grow.
                        measurementDuration = endTime;
                    }
                }

                // Create endTemp and add the graph table
                double endTemp = int.Parse(dtStep.Rows[i]["temperature"].ToString());
                // Row order matters: index 0 is the start, 1 the ramp end and 2 the hold end, and
                // the other builders read rows by these indexes.
                DataTable dtGraph = Graph.Get_DtGraph(Graph.Type.temp, "Set Temp Step " + (i + 1));
                dtGraph.Rows.Add(TimeSpan.FromSeconds(startTime), startTemp);
                dtGraph.Rows.Add(TimeSpan.FromSeconds(startTime + stepDuration), endTemp);
                dtGraph.Rows.Add(TimeSpan.FromSeconds(measurementDuration), endTemp);

                ds.Tables.Add(dtGraph);
            }

            return ds;
        }

        /// <summary>
        /// Returns the temp of the first measurement row, or 0 when the table has no rows.
        /// </summary>
        private static long Get_StartTemperature()
        {
            DataTable dtMeasurement = dataManager.GetDtMeasurement();
            return dtMeasurement.AsEnumerable().Select(row => row.Field<long>("temp")).FirstOrDefault();
        }

        /// <summary>
        /// Produces one row per step number from 1 to the highest step in the measurements.
        /// startTime and startTemp come from the step's earliest reading; endTime and endTemp come
        /// from its latest reading with a non-null net. The row index is the step number minus 1,
        /// which Get_DsSetTemperatureGraph relies on.
        /// </summary>
        private static DataTable Get_DtStepsMeasurement()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("step", typeof(long));
            dt.Columns.Add("startTime", typeof(long));
            dt.Columns.Add("startTemp", typeof(long));
            dt.Columns.Add("endTime", typeof(long));
            dt.Columns.Add("endTemp", typeof(double));
            DataTable dtMeasurement = dataManager.GetDtMeasurement();
            // Max over an empty measurement table throws InvalidOperationException, which leads to
            // the empty chart from GetDsChart.
            long maxStep = dtMeasurement.AsEnumerable().Max(row => row.Field<long>("step"));

            for (long step = 1; step <= maxStep; step++)
            {
                var minData = dtMeasurement.AsEnumerable()
                    .Where(row => row.Field<long>("step") == step)
                    .OrderBy(row => row.Field<long>("measurementTime"))
                    .Select(row => new
                    {
                        MeasurementTime = row.Field<long>("measurementTime"),
                        Temp = row.Field<long>("temp")
                    })
                    .FirstOrDefault();

                // The net filter means the end time counts only readings that carry a net value,
                // while the start uses any reading.
                var maxData = dtMeasurement.AsEnumerable()
                    .Where(row => row.Field<long>("step") == step)
                    .Where(row => row.Field<double?>("net") != null)
                    .OrderByDescending(row => row.Field<long>("measurementTime"))
                    .Select(row => new
                    {
                        MeasurementTime = row.Field<long>("measurementTime"),
                        Temp = row.Field<long>("temp")
                    })
                    .FirstOrDefault();

                // If a step number has no readings, or none with a net value, the matching query
                // result is null and this line throws, which GetDsChart turns into an empty chart.
                dt.Rows.Add(step, minData.MeasurementTime, minData.Temp, maxData.MeasurementTime, maxData.Temp);
            }

            return dt;
        }

        /// <summary>
        /// For each step with autostop set, copies its set-temperature curve into an "Autostop Step
        /// n" table, then edits the original curve in dsChart.
        /// </summary>
        private static DataSet Get_DsAutostopGraph()
        {
            DataSet ds = new DataSet();
            DataTable dt = dataManager.GetDtStep();

            foreach (DataTable table in dsChart.Tables)
            {
                if (table.TableName.Contains("Set Temp Step "))
                {
                    // The step number is the first run of digits in the table name, so "Set Temp
                    // Step 12" gives 12. The legend table "Set Temp [°C]" does not contain "Set
                    // Temp Step " and is skipped.
                    var regex = new System.Text.RegularExpressions.Regex(@"\d+");
                    var match = regex.Match(table.TableName);
                    if (match.Success)
                    {
                        int stepPosition = int.Parse(match.Value);

                        // Step n maps to dtStep row n-1, and the count check skips steps outside
                        // the step table.
                        if (dt != null && dt.Rows.Count >= stepPosition && dt.Rows[stepPosition - 1]["autostop"].ToString() != "0")
                        {
                            DataTable dtCopy = table.Copy();
                            dtCopy.TableName = "Autostop Step " + stepPosition;
                            ds.Tables.Add(dtCopy);

                            // The copy keeps the full curve. In the original only the ramp-end row
                            // changes: it moves to one second after the start and gets a NaN temp,
                            // while rows 0 and 2 stay as they were.
                            table.Rows[1]["measurementTime"] = (TimeSpan)table.Rows[0]["measurementTime"] + TimeSpan.FromSeconds(1);
                            table.Rows[1]["temp"] = double.NaN;
                        }
                    }
                }
            }

            return ds;
        }

        /// <summary>
        /// Collects one point per stopped step into a single "Stop" table, placed at the hold end
        /// of that step's set curve.
        /// </summary>
        private static DataTable Get_DtStopGraph()
        {
            DataTable dt = Graph.Get_DtGraph(Graph.Type.temp, "Stop");
            DataTable dtStep = dataManager.GetDtStep();

            foreach (DataTable table in dsChart.Tables)
            {
                if (table.TableName.Contains("Set Temp Step "))
                {
                    var regex = new System.Text.RegularExpressions.Regex(@"\d+");
                    var match = regex.Match(table.TableName);
                    if (match.Success)
                    {
                        int stepPosition = int.Parse(match.Value);

                        // Because of the strict greater-than, a step qualifies only if a later
                        // step row exists. With 3 step rows, step 3 never adds a point.
                        if (dtStep != null && dtStep.Rows.Count > stepPosition && dtStep.Rows[stepPosition - 1]["stop"].ToString() != "0")
                        {
                            dt.Rows.Add(table.Rows[2]["measurementTime"], table.Rows[2]["temp"]);
                        }
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// For every set-temperature step, builds a two-point "Step n" line from its start (row 0)
        /// to its hold end (row 2), leaving out the ramp-end point.
        /// </summary>
        private static DataSet Get_DsStepsGraph()
        {
            DataSet ds = new DataSet();

            foreach (DataTable table in dsChart.Tables)
            {
                if (table.TableName.Contains("Set Temp Step "))
                {
                    var regex = new System.Text.RegularExpressions.Regex(@"\d+");
                    var match = regex.Match(table.TableName);
                    if (match.Success)
                    {
                        int stepPosition = int.Parse(match.Value);
                        DataTable dtGraph = Graph.Get_DtGraph(Graph.Type.temp, "Step " + stepPosition);
                        dtGraph.Rows.Add(table.Rows[0]["measurementTime"], table.Rows[0]["temp"]);
                        dtGraph.Rows.Add(table.Rows[2]["measurementTime"], table.Rows[2]["temp"]);
                        ds.Tables.Add(dtGraph);
                    }
                }
            }

            return ds;
        }

        /// <summary>
        /// For each step whose result flag is not "0", adds one "Result Step n" point at the hold
        /// end. A "Results" legend table is added once, on the first such step.
        /// </summary>
        private static DataSet Get_DsResultStepGraph()
        {
            DataSet ds = new DataSet();
            DataTable dt = dataManager.GetDtStep();

            foreach (DataTable table in dsChart.Tables)
            {
                if (table.TableName.Contains("Set Temp Step "))
                {
                    var regex = new System.Text.RegularExpressions.Regex(@"\d+");
                    var match = regex.Match(table.TableName);
                    if (match.Success)
                    {
                        int stepPosition = int.Parse(match.Value);

                        // There is no count check here. Get_DsSetTemperatureGraph creates one "Set
                        // Temp Step n" table per step row, so every n found has a matching row.
                        if (dt.Rows[stepPosition - 1]["result"].ToString() != "0")
                        {
                            if (!ds.Tables.Contains("Results"))
                            {
                                ds.Tables.Add(Graph.Get_DtLegendGraph(Graph.Type.temp, "Results"));
                            }

                            DataTable dtGraph = Graph.Get_DtGraph(Graph.Type.temp, "Result Step " + stepPosition);
                            TimeSpan measurementTime = (TimeSpan)table.Rows[2]["measurementTime"];
                            double temperature = (double)table.Rows[2]["temp"];
                            dtGraph.Rows.Add(measurementTime, temperature);
                            ds.Tables.Add(dtGraph);
                        }
                    }
                }
            }

            return ds;
        }

        /// <summary>
        /// Measured gas flow for each step whose gas flag is not "0". It walks the dtStep rows with
        /// a 1-based step number, adds a legend table the first time each gas type appears, and
        /// adds one flow table per step that has readings.
        /// </summary>
        private static DataSet Get_DsGasFlowGraph()
        {
            DataSet ds = new DataSet();
            DataTable dt = dataManager.GetDtStep();

            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                if (dt.Rows[i - 1]["gas"].ToString() != "0")
                {
                    string tableName = string.Empty;

                    // An unrecognised gasTyp matches no case and leaves tableName empty, but the
                    // call below still runs with it.
                    switch (dt.Rows[i - 1]["gasTyp"].ToString())
                    {
                        case "air":
                            tableName = "Air Step " + i;
                            if (!ds.Tables.Contains("Air [l/min]"))
                            {
                                ds.Tables.Add(Graph.Get_DtLegendGraph(Graph.Type.gasflow, "Air [l/min]"));
                            }
                            break;
                        case "n2":
                            tableName = "N2 Step " + i;
                            if (!ds.Tables.Contains("N2 [l/min]"))
                            {
                                ds.Tables.Add(Graph.Get_DtLegendGraph(Graph.Type.gasflow, "N2 [l/min]"));
                            }
                            break;
                        case "o2":
                            tableName = "O2 Step " + i;
                            if (!ds.Tables.Contains("O2 [l/min]"))
                            {
                                ds.Tables.Add(Graph.Get_DtLegendGraph(Graph.Type.gasflow, "O2 [l/min]"));
                            }
                            break;
                    }

                    DataTable dtGraph = Get_DtGraph_Gasflow(i, tableName);
                    // A null table (no readings for the step) or an empty one is not added.
                    if (dtGraph?.Rows.Count > 0)
                    {
                        ds.Tables.Add(dtGraph);
                    }
                }
            }

            return ds;
        }

        /// <summary>
        /// Returns null when no reading belongs to the step. Otherwise it returns the step's
        /// readings with a non-null, non-negative gasflow as time/flow points, with blackout gaps
        /// inserted and sorted by time.
        /// </summary>
        private static DataTable Get_DtGraph_Gasflow(int step, string tableName)
        {
            DataTable dt = null;

            DataTable dtMeasurement = dataManager.GetDtMeasurement();
            if (dtMeasurement.AsEnumerable().Any(row => row.Field<long>("step") == step))
            {
                DataTable dtMeasurementPosition = dtMeasurement.AsEnumerable()
                    .Where(row => row.Field<long>("step") == step && row.Field<double?>("gasflow") != null && row.Field<double?>("gasflow") >= 0)
                    .CopyToDataTable();

                dt = Graph.Get_DtGraph(Graph.Type.gasflow, tableName);
                foreach (DataRow row in dtMeasurementPosition.Rows)
                {
                    TimeSpan ts = TimeSpan.FromSeconds(int.Parse(row["measurementTime"].ToString()));
                    dt.Rows.Add(ts, row["gasflow"]);
                }

                // ref is required because Consider_PowerBlackout replaces dt with a sorted copy.
                Consider_PowerBlackout(ref dt);
            }

            return dt;
        }

        /// <summary>
        /// Inserts a gap for each merged power blackout that lies strictly between the times of the
        /// table's first and last rows.
        /// </summary>
        private static void Consider_PowerBlackout(ref DataTable dt)
        {
            TimeSpan start = dt.AsEnumerable().FirstOrDefault().Field<TimeSpan>("measurementTime");
            TimeSpan end = dt.AsEnumerable().LastOrDefault().Field<TimeSpan>("measurementTime");

            foreach (DataTable tablePowerblackout in dsChart.Tables)
            {
                // The trailing space leaves out the "Power Blackout" legend table and matches only
                // the numbered "Power Blackout n" tables.
                if (tablePowerblackout.TableName.Contains("Power Blackout "))
                {
                    TimeSpan blackoutStart = tablePowerblackout.AsEnumerable().FirstOrDefault().Field<TimeSpan>("measurementTime");
                    TimeSpan blackoutEnd = tablePowerblackout.AsEnumerable().LastOrDefault().Field<TimeSpan>("measurementTime");

                    if (start < blackoutStart && end > blackoutEnd)
                    {
                        // Get flow before start
                        double flowBeforeStart = dt.AsEnumerable()
                            .Where(row => row.Field<TimeSpan>("measurementTime") < blackoutStart)
                            .OrderByDescending(row => row.Field<TimeSpan>("measurementTime"))
                            .Select(row => row.Field<double>("gasflow"))
                            .FirstOrDefault();

                        // Get flow after end
                        double flowAfterEnd = dt.AsEnumerable()
                            .Where(row => row.Field<TimeSpan>("measurementTime") > blackoutEnd)
                            .OrderBy(row => row.Field<TimeSpan>("measurementTime"))
                            .Select(row => row.Field<double>("gasflow"))
                            .FirstOrDefault();

                        // Example: a blackout from 300 to 420 s, with a last flow of 5.0 before it
                        // and a first flow of 4.8 after it, gives (300, 5.0), (301, 0), (302,
                        // NaN), (420, 0), (421, 4.8). The curve drops to zero, has a NaN point,
                        // and resumes from zero.
                        dt.Rows.Add(blackoutStart, flowBeforeStart);
                        dt.Rows.Add(blackoutStart + TimeSpan.FromSeconds(1), 0);
                        dt.Rows.Add(blackoutStart + TimeSpan.FromSeconds(2), double.NaN);
                        dt.Rows.Add(blackoutEnd, 0);
                        dt.Rows.Add(blackoutEnd + TimeSpan.FromSeconds(1), flowAfterEnd);
                    }
                }
            }
            // The inserted rows were appended at the end, so sorting by time places them among the
            // readings. The sorted copy is handed back through ref.
            DataView dataView = dt.DefaultView;
            dataView.Sort = "measurementTime";
            dt = dataView.ToTable();
        }

        /// <summary>
        /// For each set-temperature step with gas enabled, draws a flat line at the programmed
        /// gasFlow from the step start (row 0) to the hold end (row 2). Tables are named by gas
        /// type, and a legend per type is added once.
        /// </summary>
        private static DataSet Get_DsSetGasFlowGraph()
        {
            DataSet ds = new DataSet();
            DataTable dt = dataManager.GetDtStep();

            foreach (DataTable table in dsChart.Tables)
            {
                if (table.TableName.Contains("Set Temp Step "))
                {
                    var regex = new System.Text.RegularExpressions.Regex(@"\d+");
                    var match = regex.Match(table.TableName);
                    if (match.Success)
                    {
                        int stepPosition = int.Parse(match.Value);

                        if (dt.Rows[stepPosition - 1]["gas"].ToString() != "0")
                        {
                            string tableName = string.Empty;

                            switch (dt.Rows[stepPosition - 1]["gasTyp"].ToString())
                            {
                                case "air":
                                    tableName = "Set Air Flow Step " + stepPosition;
                                    if (!ds.Tables.Contains("Set Air [l/min]"))
                                    {
                                        ds.Tables.Add(Graph.Get_DtLegendGraph(Graph.Type.gasflow, "Set Air [l/min]"));
                                    }
                                    break;
                                case "n2":
                                    tableName = "Set N2 Step " + stepPosition;
                                    if (!ds.Tables.Contains("Set N2 [l/min]"))
                                    {
                                        ds.Tables.Add(Graph.Get_DtLegendGraph(Graph.Type.gasflow, "Set N2 [l/min]"));
                                    }
                                    break;
                                case "o2":
                                    tableName = "Set O2 Step " + stepPosition;
                                    if (!ds.Tables.Contains("Set O2 [l/min]"))
                                    {
                                        ds.Tables.Add(Graph.Get_DtLegendGraph(Graph.Type.gasflow, "Set O2 [l/min]"));
                                    }
                                    break;
                            }

                            // An unknown gas type is skipped here, unlike in the measured gas flow
                            // builder.
                            if (tableName == string.Empty)
                            {
                                continue;
                            }

                            DataTable dtGraph = Graph.Get_DtGraph(Graph.Type.gasflow, tableName);
                            double setGasFlow = double.Parse(dt.Rows[stepPosition - 1]["gasFlow"].ToString());
                            dtGraph.Rows.Add(new object[] {
                                table.Rows[0]["measurementTime"], setGasFlow
                            });
                            dtGraph.Rows.Add(new object[] {
                                table.Rows[2]["measurementTime"], setGasFlow
                            });

                            ds.Tables.Add(dtGraph);
                        }
                    }
                }
            }

            return ds;
        }

        /// <summary>
        /// For each step with scrubber set, draws a flat line at value 0 from the step start to the
        /// hold end, named "Scrubber Step n".
        /// </summary>
        private static DataSet Get_DsScrubberGraph()
        {
            DataSet ds = new DataSet();
            DataTable dt = dataManager.GetDtStep();

            foreach (DataTable table in dsChart.Tables)
            {
                if (table.TableName.Contains("Set Temp Step "))
                {
                    var regex = new System.Text.RegularExpressions.Regex(@"\d+");
                    var match = regex.Match(table.TableName);
                    if (match.Success)
                    {
                        int stepPosition = int.Parse(match.Value);
                        if (dt.Rows[stepPosition - 1]["scrubber"].ToString() != "0")
                        {
                            if (!ds.Tables.Contains("Scrubber"))
                            {
                                DataTable dtLegend = Graph.Get_DtLegendGraph(Graph.Type.temp, "Scrubber");
                                // The legend table gets a single (0, NaN) row, a point with no
                                // value.
                                dtLegend.Rows.Add(0, double.NaN);
                                ds.Tables.Add(dtLegend);
                            }

                            DataTable dtGraph = Graph.Get_DtGraph(Graph.Type.temp, "Scrubber Step " + stepPosition);
                            dtGraph.Rows.Add(table.Rows[0]["measurementTime"], 0);
                            dtGraph.Rows.Add(table.Rows[2]["measurementTime"], 0);

                            ds.Tables.Add(dtGraph);
                        }
                    }
                }
            }

            return ds;
        }

        /// <summary>
        /// Reads the blackout intervals and turns each one into a two-point "Power Blackout n"
        /// table at value 0. Times are relative to the measurement's startDate, and the legend is
        /// added with the first row.
        /// </summary>
        private static DataSet Get_DsPowerblackoutGraph()
        {
            DataSet ds = new DataSet();

            // This builder has its own try/catch. A failure here is logged and the tables built so
            // far are returned, so GetDsChart continues instead of emptying the chart.
            try
            {
                DataTable dt = dataManager.GetDtPowerblackout();
                DataTable dtMeasurementinformation = dataManager.GetDtMeasurementinformation();
                double START_STRING = double.Parse(dtMeasurementinformation.Rows[0]["startDate"].ToString());
                int startDaylightSavingTime = int.Parse(dtMeasurementinformation.Rows[0]["daylightSavingTime"].ToString());
                int position = 0;

                foreach (DataRow dr in dt.Rows)
                {
                    position += 1;

                    if (!ds.Tables.Contains("Power Blackout"))
                    {
                        DataTable dtLegend = Graph.Get_DtLegendGraph(Graph.Type.gasflow, "Power Blackout");
                        dtLegend.Rows.Add(0, double.NaN);
                        ds.Tables.Add(dtLegend);
                    }

                    double startStringPowerblackout = double.Parse(dr["start"].ToString());
                    double stopStringPowerblackout = double.Parse(dr["stop"].ToString());
                    int daylightSavingTimePowerblackout = int.Parse(dr["daylightSavingTime"].ToString());

                    // The difference is truncated to whole seconds. For example, a startDate of
                    // 1000 with a blackout start of 1300 and stop of 1420 gives 00:05:00 to
                    // 00:07:00.
                    TimeSpan startPowerblackout = new TimeSpan(0, 0, (int)(startStringPowerblackout - START_STRING));
                    TimeSpan stopPowerblackout = new TimeSpan(0, 0, (int)(stopStringPowerblackout - START_STRING));

                    DataTable dtGraph = Graph.Get_DtGraph(Graph.Type.gasflow, "Power Blackout " + position);
                    dtGraph.Rows.Add(new object[] {
                        startPowerblackout, 0
                    });
                    dtGraph.Rows.Add(new object[] {
                        stopPowerblackout, 0
                    });

                    ds.Tables.Add(dtGraph);

                    // position counts blackouts from 1, so at most Graph.PowerBlackoutMaxNumber
                    // blackout tables are made.
                    if (position >= Graph.PowerBlackoutMaxNumber)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while loading the powerblackout graph.");
            }

            return ds;
        }

        /// <summary>
        /// Builds one net table per position from 0 up to the highest position, holding the
        /// readings with a non-null net. Position 0 is named "Reference"; the others are
        /// "Position", a non-breaking space and the number.
        /// </summary>
        private static DataSet Get_DsMeasurementGraph()
        {
            DataSet ds = new DataSet();
            DataTable dt = dataManager.GetDtMeasurement();

            // One working table is reused for every position: it is renamed, filled, copied into
            // ds and then cleared.
            DataTable dtPosition = Graph.Get_DtGraph(Graph.Type.net, string.Empty);
            long maxPosition = dt.AsEnumerable().Max(row => row.Field<long>("position"));

            for (long position = 0; position <= maxPosition; position++)
            {
                // Positions with no readings at all are skipped.
                if (dt.AsEnumerable().Any(row => row.Field<long>("position") == position))
                {
                    DataTable dtMeasurementPosition = dt.AsEnumerable()
                        .Where(row => row.Field<long>("position") == position && row.Field<double?>("net") != null)
                        .CopyToDataTable();

                    if (dtMeasurementPosition != null)
                    {
                        dtPosition.TableName = position == 0 ? "Reference" : $"Position\u00A0{position}";

                        foreach (DataRow row in dtMeasurementPosition.Rows)
                        {
                            TimeSpan ts = TimeSpan.FromSeconds(int.Parse(row["measurementTime"].ToString()));
                            double net = double.Parse(row["net"].ToString());
                            dtPosition.Rows.Add(ts, net);
                        }

                        // The copy is what goes into ds. Otherwise Clear on the next line would
                        // empty the table held by ds, and the same object could not be added again
                        // for the next position.
                        ds.Tables.Add(dtPosition.Copy());
                        dtPosition.Clear();
                    }
                }
            }

            return ds;
        }
    }
}
