/*
 * Holds the text labels, legend captions and series names used for graphs, plus two factories for
 * the small data tables a graph series is built from. Each family of measured or set values has a
 * legend caption, a prefix ending in a space, and numbered names for steps 1 to 15. A name built
 * as prefix plus step number therefore equals the matching constant. Power blackouts have only the
 * numbers 1 to 9. Get_DtGraph makes an empty two-column time/value table, and Get_DtLegendGraph
 * adds one placeholder row to it.
 */
using System;
using System.Data;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    internal static class Graph
    {
        /// <summary>
        /// Selects the value column of a graph table. Get_DtGraph names that column with ToString,
        /// so net, temp and gasflow become column names exactly as written here, and renaming a
        /// member renames the column.
        /// </summary>
        public enum Type
        {
            net,
            temp,
            gasflow
        }

        /// <summary>
        /// Caption for the measured temperature; the set-point caption below differs only by the
        /// "Set " prefix.
        /// </summary>
        public const string Temperature = "Temp [°C]";

        public const string LegendSetTemperature = "Set Temp [°C]";

        /// <summary>
        /// Prefix with a trailing space: SetTemperatureStep + 4 yields "Set Temp Step 4", equal to
        /// SetTemperatureStep4. Loops over step numbers and the fixed constants therefore produce
        /// identical strings.
        /// </summary>
        public const string SetTemperatureStep = "Set Temp Step ";

        public const string SetTemperatureStep1 = "Set Temp Step 1";

        public const string SetTemperatureStep2 = "Set Temp Step 2";

        public const string SetTemperatureStep3 = "Set Temp Step 3";

        public const string SetTemperatureStep4 = "Set Temp Step 4";

        public const string SetTemperatureStep5 = "Set Temp Step 5";

        public const string SetTemperatureStep6 = "Set Temp Step 6";

        public const string SetTemperatureStep7 = "Set Temp Step 7";

        public const string SetTemperatureStep8 = "Set Temp Step 8";

        public const string SetTemperatureStep9 = "Set Temp Step 9";

        public const string SetTemperatureStep10 = "Set Temp Step 10";

        public const string SetTemperatureStep11 = "Set Temp Step 11";

        public const string SetTemperatureStep12 = "Set Temp Step 12";

        public const string SetTemperatureStep13 = "Set Temp Step 13";

        public const string SetTemperatureStep14 = "Set Temp Step 14";

        public const string SetTemperatureStep15 = "Set Temp Step 15";

        /// <summary>
        /// A plain label with no number or unit, unlike the series families around it.
        /// </summary>
        public const string Stop = "Stop";

        /// <summary>
        /// Air flow family: a legend caption with its unit, then the "Air Step " prefix and its
        /// fifteen numbered names.
        /// </summary>
        public const string LegendAirFlow = "Air [l/min]";

        public const string AirFlowStep = "Air Step ";

        public const string AirFlowStep1 = "Air Step 1";

        public const string AirFlowStep2 = "Air Step 2";

        public const string AirFlowStep3 = "Air Step 3";

        public const string AirFlowStep4 = "Air Step 4";

        public const string AirFlowStep5 = "Air Step 5";

        public const string AirFlowStep6 = "Air Step 6";

        public const string AirFlowStep7 = "Air Step 7";

        public const string AirFlowStep8 = "Air Step 8";

        public const string AirFlowStep9 = "Air Step 9";

        public const string AirFlowStep10 = "Air Step 10";

        public const string AirFlowStep11 = "Air Step 11";

        public const string AirFlowStep12 = "Air Step 12";

        public const string AirFlowStep13 = "Air Step 13";

        public const string AirFlowStep14 = "Air Step 14";

        public const string AirFlowStep15 = "Air Step 15";

        /// <summary>
        /// The caption says "Set Air", while the step names use "Set Air Flow Step ", so the
        /// caption is not a prefix of them; SetAirFlowStep + 2 gives "Set Air Flow Step 2".
        /// </summary>
        public const string LegendSetAirFlow = "Set Air [l/min]";

        public const string SetAirFlowStep = "Set Air Flow Step ";

        public const string SetAirFlowStep1 = "Set Air Flow Step 1";

        public const string SetAirFlowStep2 = "Set Air Flow Step 2";

        public const string SetAirFlowStep3 = "Set Air Flow Step 3";

        public const string SetAirFlowStep4 = "Set Air Flow Step 4";

        public const string SetAirFlowStep5 = "Set Air Flow Step 5";

        public const string SetAirFlowStep6 = "Set Air Flow Step 6";

        public const string SetAirFlowStep7 = "Set Air Flow Step 7";

        public const string SetAirFlowStep8 = "Set Air Flow Step 8";

        public const string SetAirFlowStep9 = "Set Air Flow Step 9";

        public const string SetAirFlowStep10 = "Set Air Flow Step 10";

        public const string SetAirFlowStep11 = "Set Air Flow Step 11";

        public const string SetAirFlowStep12 = "Set Air Flow Step 12";

        public const string SetAirFlowStep13 = "Set Air Flow Step 13";

        public const string SetAirFlowStep14 = "Set Air Flow Step 14";

        public const string SetAirFlowStep15 = "Set Air Flow Step 15";

        /// <summary>
        /// The O2 family follows the air pattern: a caption with its unit, then the prefix "O2 Step
        /// " and numbered names 1 to 15.
        /// </summary>
        public const string LegendO2Flow = "O2 [l/min]";

        public const string O2FlowStep = "O2 Step ";

        public const string O2FlowStep1 = "O2 Step 1";

        public const string O2FlowStep2 = "O2 Step 2";

        public const string O2FlowStep3 = "O2 Step 3";

        public const string O2FlowStep4 = "O2 Step 4";

        public const string O2FlowStep5 = "O2 Step 5";

        public const string O2FlowStep6 = "O2 Step 6";

        public const string O2FlowStep7 = "O2 Step 7";

        public const string O2FlowStep8 = "O2 Step 8";

        public const string O2FlowStep9 = "O2 Step 9";

        public const string O2FlowStep10 = "O2 Step 10";

        public const string O2FlowStep11 = "O2 Step 11";

        public const string O2FlowStep12 = "O2 Step 12";

        public const string O2FlowStep13 = "O2 Step 13";

        public const string O2FlowStep14 = "O2 Step 14";

        public const string O2FlowStep15 = "O2 Step 15";

        /// <summary>
        /// Although the member names contain Flow, the strings read "Set O2 Step n"; only the
        /// string value matters when labels are compared.
        /// </summary>
        public const string LegendSetO2Flow = "Set O2 [l/min]";

        public const string SetO2FlowStep = "Set O2 Step ";

        public const string SetO2FlowStep1 = "Set O2 Step 1";

        public const string SetO2FlowStep2 = "Set O2 Step 2";

        public const string SetO2FlowStep3 = "Set O2 Step 3";

        public const string SetO2FlowStep4 = "Set O2 Step 4";

        public const string SetO2FlowStep5 = "Set O2 Step 5";

        public const string SetO2FlowStep6 = "Set O2 Step 6";

        public const string SetO2FlowStep7 = "Set O2 Step 7";

        public const string SetO2FlowStep8 = "Set O2 Step 8";

        public const string SetO2FlowStep9 = "Set O2 Step 9";

        public const string SetO2FlowStep10 = "Set O2 Step 10";

        public const string SetO2FlowStep11 = "Set O2 Step 11";

        public const string SetO2FlowStep12 = "Set O2 Step 12";

        public const string SetO2FlowStep13 = "Set O2 Step 13";

        public const string SetO2FlowStep14 = "Set O2 Step 14";

        public const string SetO2FlowStep15 = "Set O2 Step 15";

        /// <summary>
        /// The N2 family has the same layout: a caption, the "N2 Step " prefix and numbered names 1
        /// to 15.
        /// </summary>
        public const string LegendN2Flow = "N2 [l/min]";

        public const string N2FlowStep = "N2 Step ";

        public const string N2FlowStep1 = "N2 Step 1";

        public const string N2FlowStep2 = "N2 Step 2";

        public const string N2FlowStep3 = "N2 Step 3";

        public const string N2FlowStep4 = "N2 Step 4";

        public const string N2FlowStep5 = "N2 Step 5";

        public const string N2FlowStep6 = "N2 Step 6";

        public const string N2FlowStep7 = "N2 Step 7";

        public const string N2FlowStep8 = "N2 Step 8";

        public const string N2FlowStep9 = "N2 Step 9";

        public const string N2FlowStep10 = "N2 Step 10";

        public const string N2FlowStep11 = "N2 Step 11";

        public const string N2FlowStep12 = "N2 Step 12";

        public const string N2FlowStep13 = "N2 Step 13";

        public const string N2FlowStep14 = "N2 Step 14";

        public const string N2FlowStep15 = "N2 Step 15";

        /// <summary>
        /// The Set N2 strings also omit "Flow": SetN2FlowStep + 15 gives "Set N2 Step 15".
        /// </summary>
        public const string LegendSetN2Flow = "Set N2 [l/min]";

        public const string SetN2FlowStep = "Set N2 Step ";

        public const string SetN2FlowStep1 = "Set N2 Step 1";

        public const string SetN2FlowStep2 = "Set N2 Step 2";

        public const string SetN2FlowStep3 = "Set N2 Step 3";

        public const string SetN2FlowStep4 = "Set N2 Step 4";

        public const string SetN2FlowStep5 = "Set N2 Step 5";

        public const string SetN2FlowStep6 = "Set N2 Step 6";

        public const string SetN2FlowStep7 = "Set N2 Step 7";

        public const string SetN2FlowStep8 = "Set N2 Step 8";

        public const string SetN2FlowStep9 = "Set N2 Step 9";

        public const string SetN2FlowStep10 = "Set N2 Step 10";

        public const string SetN2FlowStep11 = "Set N2 Step 11";

        public const string SetN2FlowStep12 = "Set N2 Step 12";

        public const string SetN2FlowStep13 = "Set N2 Step 13";

        public const string SetN2FlowStep14 = "Set N2 Step 14";

        public const string SetN2FlowStep15 = "Set N2 Step 15";

        /// <summary>
        /// Autostop names have no legend caption in this class; only the prefix and numbered names
        /// 1 to 15 exist.
        /// </summary>
        public const string AutostopStep = "Autostop Step ";

        public const string AutostopStep1 = "Autostop Step 1";

        public const string AutostopStep2 = "Autostop Step 2";

        public const string AutostopStep3 = "Autostop Step 3";

        public const string AutostopStep4 = "Autostop Step 4";

        public const string AutostopStep5 = "Autostop Step 5";

        public const string AutostopStep6 = "Autostop Step 6";

        public const string AutostopStep7 = "Autostop Step 7";

        public const string AutostopStep8 = "Autostop Step 8";

        public const string AutostopStep9 = "Autostop Step 9";

        public const string AutostopStep10 = "Autostop Step 10";

        public const string AutostopStep11 = "Autostop Step 11";

        public const string AutostopStep12 = "Autostop Step 12";

        public const string AutostopStep13 = "Autostop Step 13";

        public const string AutostopStep14 = "Autostop Step 14";

        public const string AutostopStep15 = "Autostop Step 15";

        /// <summary>
        /// These names carry no family word: Step + 7 gives "Step 7", which is also the ending of
        /// family names such as "Result Step 7".
        /// </summary>
        public const string Step = "Step ";

        public const string Step1 = "Step 1";

        public const string Step2 = "Step 2";

        public const string Step3 = "Step 3";

        public const string Step4 = "Step 4";

        public const string Step5 = "Step 5";

        public const string Step6 = "Step 6";

        public const string Step7 = "Step 7";

        public const string Step8 = "Step 8";

        public const string Step9 = "Step 9";

        public const string Step10 = "Step 10";

        public const string Step11 = "Step 11";

        public const string Step12 = "Step 12";

        public const string Step13 = "Step 13";

        public const string Step14 = "Step 14";

        public const string Step15 = "Step 15";

        /// <summary>
        /// The caption "Results" is plural and the prefix "Result Step " is singular, so the
        /// caption is not a prefix of the step names.
        /// </summary>
        public const string LegendResult = "Results";

        public const string ResultStep = "Result Step ";

        public const string ResultStep1 = "Result Step 1";

        public const string ResultStep2 = "Result Step 2";

        public const string ResultStep3 = "Result Step 3";

        public const string ResultStep4 = "Result Step 4";

        public const string ResultStep5 = "Result Step 5";

        public const string ResultStep6 = "Result Step 6";

        public const string ResultStep7 = "Result Step 7";

        public const string ResultStep8 = "Result Step 8";

        public const string ResultStep9 = "Result Step 9";

        public const string ResultStep10 = "Result Step 10";

        public const string ResultStep11 = "Result Step 11";

        public const string ResultStep12 = "Result Step 12";

        public const string ResultStep13 = "Result Step 13";

        public const string ResultStep14 = "Result Step 14";

        public const string ResultStep15 = "Result Step 15";

        /// <summary>
        /// Here the caption is the start of the prefix, so "Scrubber Step 3" begins with
        /// LegendScrubber.
        /// </summary>
        public const string LegendScrubber = "Scrubber";

        public const string ScrubberStep = "Scrubber Step ";

        public const string ScrubberStep1 = "Scrubber Step 1";

        public const string ScrubberStep2 = "Scrubber Step 2";

        public const string ScrubberStep3 = "Scrubber Step 3";

        public const string ScrubberStep4 = "Scrubber Step 4";

        public const string ScrubberStep5 = "Scrubber Step 5";

        public const string ScrubberStep6 = "Scrubber Step 6";

        public const string ScrubberStep7 = "Scrubber Step 7";

        public const string ScrubberStep8 = "Scrubber Step 8";

        public const string ScrubberStep9 = "Scrubber Step 9";

        public const string ScrubberStep10 = "Scrubber Step 10";

        public const string ScrubberStep11 = "Scrubber Step 11";

        public const string ScrubberStep12 = "Scrubber Step 12";

        public const string ScrubberStep13 = "Scrubber Step 13";

        public const string ScrubberStep14 = "Scrubber Step 14";

        public const string ScrubberStep15 = "Scrubber Step 15";
        
        /// <summary>
        /// This caption has no trailing space, while PowerBlackout below adds one. PowerBlackout +
        /// 3 gives "Power Blackout 3", while the caption alone stays "Power Blackout".
        /// </summary>
        public const string LegendPowerBlackout = "Power Blackout";

        public const string PowerBlackout = "Power Blackout ";

        public const string PowerBlackout1 = "Power Blackout 1";

        public const string PowerBlackout2 = "Power Blackout 2";

        public const string PowerBlackout3 = "Power Blackout 3";

        public const string PowerBlackout4 = "Power Blackout 4";

        public const string PowerBlackout5 = "Power Blackout 5";

        public const string PowerBlackout6 = "Power Blackout 6";

        public const string PowerBlackout7 = "Power Blackout 7";

        public const string PowerBlackout8 = "Power Blackout 8";

        public const string PowerBlackout9 = "Power Blackout 9";

        /// <summary>
        /// Matches the nine numbered blackout names; a tenth number would build "Power Blackout
        /// 10", and no constant exists for it.
        /// </summary>
        public const int PowerBlackoutMaxNumber = 9;

        public const string Reference = "Reference";

        /// <summary>
        /// U+00A0 looks like a space but is a different character, and by Unicode rules it allows
        /// no line break between the words it joins.
        /// </summary>
        private const string spaceReplacer = "\u00A0"; //Non-breaking space

        /// <summary>
        /// Format template: string.Format(Position, 5) yields "Position", a non-breaking space and
        /// "5". The result compares unequal to the same text written with an ordinary space.
        /// Measurement builds its column names with the same character plus a " [g]" suffix.
        /// </summary>
        public const string Position = "Position" + spaceReplacer + "{0}";

        /// <summary>
        /// Builds an empty table named tableName, with a TimeSpan column "measurementTime" and a
        /// double column named after graphType. Rows are then added as pairs of time and value.
        /// </summary>
        public static DataTable Get_DtGraph(Type graphType, string tableName)
        {
            return new DataTable(tableName)
            {
                Columns =
                {
                    {
                        "measurementTime",
                        typeof(TimeSpan)
                    },
                    {
                        graphType.ToString(),
                        typeof(double)
                    }
                }
            };
        }

        public static DataTable Get_DtLegendGraph(Type graphType, string graphName)
        {
            DataTable dt = Get_DtGraph(graphType, graphName);
            // Adds one row with time 0 and NaN as the value, so the table holds a row but no
            // finite number; graphName becomes the table name through Get_DtGraph.
            dt.Rows.Add(0, double.NaN);

            return dt;
        }
    }
}
