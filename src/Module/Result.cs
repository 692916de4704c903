/*
 * Builds the result grid from per-position measurement data. Refresh stores the data manager and
 * grid in static fields, then rebuilds these in a fixed order: the result definitions, the step
 * readings per position, the computed results, a per-result row set joined with weighing-in list
 * data, and finally the grid rows. Each result is computed by building a short formula from step
 * letters and W-numbers, substituting net weights, and evaluating it with DataTable.Compute. Each
 * stage reads the static state the stage before it wrote, and the getters and grid event handlers
 * act on whatever the last Refresh left behind. Computed values are also compared with results
 * already stored by the data manager, and any differences are logged as warnings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    /// <summary>
    /// All state lives in static fields, so there is one shared result state per process, and each
    /// Refresh call replaces what the previous one stored.
    /// </summary>
    internal static class Result
    {
        private static DataManager dataManager;
        private static DataGridView dgv;
        /// <summary>
        /// Rows of both result editors, one per result definition. Their row order is the order in
        /// which results are computed, and the row index pairs each definition with its row in
        /// dsResultValues.
        /// </summary>
        private static DataTable dtResultEditor;
        /// <summary>
        /// One table per position that has measurements, named "position" plus the number. It holds
        /// the zero-time reading and one chosen reading per step.
        /// </summary>
        private static DataSet dsStepEndValues;
        /// <summary>
        /// Tables named like those of dsStepEndValues, holding one string row per evaluated result
        /// definition, in editor order.
        /// </summary>
        private static DataSet dsResultValues;
        /// <summary>
        /// Tables with the same names, holding one row per selected result joined with the sample's
        /// weighing-in data. Get_DtDgvResult flattens them into the grid.
        /// </summary>
        private static DataSet dsDataGridView;

        /// <summary>
        /// Set_CellStyle leaves resultCalculation as the only column that is not read-only. Here
        /// its editing text box is made read-only, so the text can be selected in edit mode but not
        /// changed.
        /// </summary>
        public static void EditingControlShowing(ref DataGridView dgv, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewCell dgvc = dgv.CurrentCell;
            if (dgvc != null && dgvc.OwningColumn.Name == "resultCalculation" && e.Control is TextBox textBox)
                textBox.ReadOnly = true;
        }

        public static void CellFormatting(ref DataGridView dgv, DataGridViewCellFormattingEventArgs e)
        {
            // Unicode char
            if (e.ColumnIndex == dgv.Columns["active"].Index)
            {
                UnicodeChar.Set_Color(ref dgv, e.RowIndex, e.ColumnIndex);

                // Grey out line
                if (dgv.Rows[e.RowIndex].Cells[0].Value.ToString().Contains('✘'))
                {
                    // Cell 0 is the active column in the grid's column order, so a ✘ there greys
                    // the whole sample row. The selection colour is set too, so the row stays grey
                    // when selected.
                    dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Gainsboro;
                    dgv.Rows[e.RowIndex].DefaultCellStyle.SelectionBackColor = Color.Gainsboro;
                }

                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ToolTipText.SampleEnabled;
            }

            // Unicode char
            if (e.ColumnIndex == dgv.Columns["checkweigher"].Index)
            {
                UnicodeChar.Set_Color(ref dgv, e.RowIndex, e.ColumnIndex);

                // The column tooltip is set again on every formatting call for this column; only
                // the cell tooltip differs by row.
                dgv.Columns["checkweigher"].ToolTipText = ToolTipText.Checkweigher;
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ToolTipText.Checkweigher;
            }

            if (dgv.Columns[e.ColumnIndex].Name == "autostop")
            {
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Black;

                dgv.Columns["autostop"].ToolTipText = ToolTipText.Autostop;
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ToolTipText.Autostop;
            }
        }

        /// <summary>
        /// Draws cells line by line, with lines holding ✔ in green, ✘ in red and ❢ in orange. A
        /// cell with no marked line has only its background filled, and the grid then paints its
        /// content as usual because Handled stays false.
        /// </summary>
        public static void CellPainting(ref DataGridView dgv, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells have index -1 and are left to the grid, as are cells with no value.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.Value == null)
                return;

            e.PaintBackground(e.CellBounds, true);

            using (Brush backgroundBrush = new SolidBrush(e.CellStyle.BackColor))
                e.Graphics.FillRectangle(backgroundBrush, e.CellBounds);

            // The font is built from the family and size only, so any bold or italic style of the
            // cell is not used for the coloured lines.
            using (Font font = new Font(e.CellStyle.Font.FontFamily, e.CellStyle.Font.Size))
            {
                // CreateStringForColumn ends each result with these separators, one line per
                // result.
                string[] lines = e.Value.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.None);
                float y = e.CellBounds.Top + 3;

                foreach (string line in lines)
                {
                    Color txtColor = line.Contains('✔') ? Color.Green :
                                     line.Contains('✘') ? Color.Red :
                                     line.Contains('❢') ? Color.Orange :
                                     Color.Empty;

                    // Only lines with a mark are drawn, but every line moves y down, so a mark stays
                    // beside its result. Once one is drawn, default painting of the cell is
                    // suppressed.
                    if (txtColor != Color.Empty)
                    {
                        using (Brush textBrush = new SolidBrush(txtColor))
                            e.Graphics.DrawString(line, font, textBrush, e.CellBounds.Left + 2, y);

                        e.Handled = true;
                    }

                    // The step is the font height for this graphics context. For example, at 15 px
                    // the lines start at Top+3, Top+18 and Top+33.
                    y += font.GetHeight(e.Graphics);
                }
            }

            // The border is painted last, on top of the filled background, whether or not any text
            // was drawn.
            e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
        }

        public static DataTable GetDtReport()
        {
            // Reads the grid stored by the last Refresh; before any Refresh that field is still
            // null.
            return DataGridViewExtensions.GetDtReport(dgv);
        }

        public static DataSet Get_DsDataGridView()
        {
            // Returns a copy, so callers cannot change the dataset the grid is built from.
            return dsDataGridView.Copy();
        }

        public static DataTable GetDtExcel()
        {
            return DataGridViewExtensions.GetDtExcel(dgv);
        }

        /// <summary>
        /// The order of calls matters here: the grid and data manager must be stored before the
        /// rebuild, because every helper below reads them from the static fields.
        /// </summary>
        public static void Refresh(ref DataGridView refDgv, ref DataManager dm)
        {
            // While live data are being watched, nothing is rebuilt and the stored data manager
            // and grid are not replaced either.
            if (dm.IsLiveWatchData())
                return;

            dataManager = dm;
            // The grid is stored even when it is not dgvResult, so GetDtReport and GetDtExcel then
            // read that grid.
            dgv = refDgv;

            try
            {
                // Result is displayed in dgvResult
                if (dgv.Name == "dgvResult")
                {
                    // Result values need both the editor table and the step readings. The grid
                    // dataset pairs editor rows with result rows by index, and the grid is filled
                    // from the grid dataset, so this order must be kept.
                    Refresh_DtResultEditor();
                    Refresh_DsStepEndValues();
                    Refresh_DsResultValues();
                    Refresh_DsDataGridView();
                    Refresh_DataGridView();
                }
            }
            catch (Exception e)
            {
                // An exception stops the rest of the chain. Stages already run keep their new
                // contents, and later stages keep those of the previous refresh.
                SessionLogger.LogError(e, "An error occurred while refreshing the result dgv.");
            }
        }

        /// <summary>
        /// Walks positions 0 through the highest one and skips any without rows. For example, with
        /// a maximum of 3 and rows only for 0 and 2, the dataset gets position0 and position2.
        /// </summary>
        private static void Refresh_DsStepEndValues()
        {
            dsStepEndValues = new DataSet();
            DataTable dtMeasurement = Get_DtMeasurement();
            long maxPos = GetPosCnt();

            for (long pos = 0; pos <= maxPos; pos++)
            {
                if ((from row in dtMeasurement.AsEnumerable() where row.Field<long>("position") == pos select row).Any())
                {
                    DataTable dtDb = GetDbDataTable_InitialValueOfPosition(pos, dtMeasurement);
                    // With no primary key, Merge appends rows. The table therefore starts with the
                    // zero-time row or rows, followed by one chosen row per step.
                    dtDb.Merge(GetDbDataTable_EndValueOfPosition(pos, dtMeasurement));

                    // This name is the key used to find the same position in dsResultValues and
                    // dsDataGridView.
                    dtDb.TableName = "position" + pos;
                    dtDb.Columns["measurementTime"].DataType = typeof(TimeSpan);

                    if (dataManager.IsMethodTypCoal())
                    {
                        dtDb.Columns.Add("stepTyp", typeof(string));

                        foreach (DataRow dr in dtDb.Rows)
                            dr["stepTyp"] = Coal.GetStepTyp(dr["step"].ToString(), dataManager);
                    }

                    dsStepEndValues.Tables.Add(dtDb);
                }
            }
        }

        private static void Refresh_DtResultEditor()
        {
            // Merging into a fresh table appends the main editor's rows first and then the
            // additional ones; that order is the computation order.
            dtResultEditor = new DataTable("dtResultEditor");
            dtResultEditor.Merge(ResultEditor.Get_DataTable());
            dtResultEditor.Merge(ResultEditorAdditional.Get_DataTable());
        }

        /// <summary>
        /// For every position, evaluates each result definition in editor order. It builds a
        /// formula string, computes it, rounds it by unit and stores it together with the reading
        /// values used for export. Any exception ends the whole rebuild, leaving only the tables
        /// already added.
        /// </summary>
        private static void Refresh_DsResultValues()
        {
            try
            {
                dsResultValues = new DataSet();

                // iterate through every step of data
                foreach (DataTable dt in dsStepEndValues.Tables)
                {
                    DataTable dtResultValues = new DataTable(dt.TableName);
                    dtResultValues.Columns.Add(new DataColumn("resultName"));
                    dtResultValues.Columns.Add(new DataColumn("refStep"));
                    dtResultValues.Columns.Add(new DataColumn("refValue"));
                    dtResultValues.Columns.Add(new DataColumn("refTime"));
                    dtResultValues.Columns.Add(new DataColumn("endStep"));
                    dtResultValues.Columns.Add(new DataColumn("endValue"));
                    dtResultValues.Columns.Add(new DataColumn("endTime"));
                    dtResultValues.Columns.Add(new DataColumn("resultValue"));
                    dtResultValues.Columns.Add(new DataColumn("resultUnit"));
                    dtResultValues.Columns.Add(new DataColumn("autostop"));
                    dtResultValues.Columns.Add(new DataColumn("checkweigher"));
                    dtResultValues.Columns.Add(new DataColumn("resultMode"));
                    dtResultValues.Columns.Add(new DataColumn("resultBase"));
                    dtResultValues.Columns.Add(new DataColumn("resultCalculation"));

                    if (dt.Rows.Count > 0)
                    {
                        // Every row of a position table has the same position, so the first row
                        // supplies it.
                        int position = Convert.ToInt32(dt.Rows[0]["position"]);
                        long maxStepNumber = dt.AsEnumerable().Max(r => r.Field<long>("step"));
                        // Declared per position rather than per result. The volatile case stores
                        // its factor here, so a fixed-carbon result later in editor order uses
                        // that factor, while one placed before it uses 1.0.
                        double volatileCorrection = 1.0;

                        // iterate through every result field of the result editor
                        foreach (DataRow drResultEditor in dtResultEditor.Rows)
                        {
                            string value = string.Empty;
                            // Stays a single space when no case below matches; the space is
                            // removed before evaluation and for display.
                            string strCalc = FORMULA_SPACEHOLDER;
                            string resultStepNr = drResultEditor["stepNr"].ToString();
                            string resultName = drResultEditor["resultName"].ToString();
                            string resultCalculationMode = drResultEditor["resultCalculationMode"].ToString();
                            string resultCalculation = drResultEditor["resultCalculation"].ToString();
                            string resultUnit = drResultEditor["resultUnit"].ToString();
                            string resultBase = drResultEditor["resultBase"].ToString();
                            string coalResultTyp = drResultEditor["coalResultTyp"].ToString();

                            // For example, base "W3" gives refStep 3 and "initial" gives 0, and
                            // stepNr "5" gives endStep 5.
                            long refStep = GetRefStep(in resultBase);
                            long endStep = GetEndStep(in resultStepNr);

                            // This is break, not continue: the first definition whose end step
                            // lies beyond the last measured step ends evaluation for this
                            // position, so later definitions get no row here.
                            if (maxStepNumber < endStep)
                                break;

                            DataRow drRef = dt.AsEnumerable().FirstOrDefault(r => !r.IsNull("step") && r.Field<long>("step") == refStep);
                            DataRow drEnd = dt.AsEnumerable().FirstOrDefault(r => !r.IsNull("step") && r.Field<long>("step") == endStep);

                            // Likewise, evaluation stops at the first definition whose end or
                            // reference step has no reading.
                            if (drEnd == null || drRef == null)
                                break;

                            // values for csv-export
                            string valueEnd = drEnd.Field<double>("net").ToString("0.0000");
                            // These reading strings are kept for the export; net is written with
                            // four decimals, so 12.3 becomes 12.3000 in the current culture.
                            string valueEndTime = drEnd.Field<TimeSpan>("measurementTime").ToString();
                            string valueRef = drRef.Field<double>("net").ToString("0.0000");
                            string valueRefTime = drRef.Field<TimeSpan>("measurementTime").ToString();

                            int decimalPlaces = GetDecimalPlaces(resultUnit);
                            double calculatedValue = 0;

                            // Calculation for coalfile
                            if (coalResultTyp != string.Empty)
                            {
                                // The coal type picks a fixed formula by base (initial or dry
                                // mass) and by unit. Only "%" selects the percentage form; any
                                // other unit uses the gram form.
                                bool iniState = resultBase == "initial";
                                bool isPercentage = resultUnit == "%";

                                // A non-numeric coal type throws here, and the catch below then
                                // ends the rebuild.
                                switch (int.Parse(coalResultTyp))
                                {
                                    case (int)Coal.ResultTyp.MOISTURE: // Moisture
                                        strCalc = iniState ?
                                            isPercentage ? INI_MOISTURE_PCT : INI_MOISTURE_G :
                                            isPercentage ? DRY_MOISTURE_PCT : DRY_MOISTURE_G;

                                        calculatedValue = CalculateFormula(strCalc, dt, endStep);
                                        break;

                                    case (int)Coal.ResultTyp.VOLATILE: // Volatilecorrection
                                        // The uncorrected dry-basis percentage is computed first.
                                        // For example, D=2.0 and V=1.4 give (2.0-1.4)/2.0*100 =
                                        // 30, which Volatilecorrection turns into the factor
                                        // substituted for X.
                                        double tempTotalNotCorrected = CalculateFormula(DRY_VOLATILE_PCT_NOT_CORRECTED, dt, endStep);
                                        volatileCorrection = Volatilecorrection.CalculateCoefficients(dataManager, tempTotalNotCorrected);

                                        strCalc = iniState ?
                                            isPercentage ? INI_VOLATILE_PCT : INI_VOLATILE_G :
                                            isPercentage ? DRY_VOLATILE_PCT : DRY_VOLATILE_G;

                                        calculatedValue = CalculateFormula(strCalc, dt, endStep, volatileCorrection);
                                        break;

                                    case (int)Coal.ResultTyp.ASH: // Ash
                                        strCalc = iniState ?
                                            isPercentage ? INI_ASH_PCT : INI_ASH_G :
                                            isPercentage ? DRY_ASH_PCT : DRY_ASH_G;

                                        calculatedValue = CalculateFormula(strCalc, dt, endStep);
                                        break;

                                    case (int)Coal.ResultTyp.FIXEDCARBON: // Fixed carbon
                                        strCalc = iniState ?
                                            isPercentage ? INI_CARBON_PCT :INI_CARBON_G :
                                            isPercentage ? DRY_CARBON_PCT :DRY_CARBON_G;

                                        // Fixed carbon is derived from the other results, so its
                                        // reading columns and base are cleared.
                                        // Refresh_DsDataGridView also blanks its tare and initial
                                        // values.
                                        calculatedValue = CalculateFormula(strCalc, dt, endStep, volatileCorrection);

                                        // remove values for csv-export
                                        valueEnd = valueEndTime = valueRef = valueRefTime = string.Empty;
                                        resultBase = string.Empty;
                                        break;
                                }
                            }
                            else // Calculated field is configured
                            {
                                // stepChar names the end-step reading and baseChar the base
                                // reading. For example, stepNr "4" with base "initial" gives W4
                                // and I, while a base such as "W2" is used as it stands. For the
                                // coal method, Coal supplies both instead.
                                string stepChar = "W" + resultStepNr;
                                string baseChar = resultBase == "initial" ? "I" : resultBase;

                                if (dataManager.IsMethodTypCoal())
                                {
                                    baseChar = Coal.GetResultBaseChar(resultBase);
                                    stepChar = Coal.GetStepChar(resultStepNr);
                                }

                                // The key joins mode and unit, so loss with % gives "loss[%]",
                                // built as (I - W4) / I *100. With I=10 and W4=8.5 that yields 15.
                                // The free mode uses the stored calculation text unchanged.
                                switch (resultCalculationMode == "free" ?
                                        "free" :
                                        $"{resultCalculationMode}[{resultUnit}]")
                                {
                                    // A residue in grams is the end reading itself, so the
                                    // reference columns and base are cleared.
                                    case "residue[g]":
                                        strCalc = stepChar ?? "";

                                        // remove values for csv-export
                                        valueRef = valueRefTime = resultBase = string.Empty;
                                        break;
                                    case "residue[%]":
                                        strCalc = stepChar + " / " + baseChar + " * 100";
                                        break;
                                    case "residue[‰]":
                                        strCalc = stepChar + " / " + baseChar + " * 1000";
                                        break;
                                    case "loss[g]":
                                        strCalc = baseChar + " - " + stepChar;
                                        break;
                                    case "loss[%]":
                                        strCalc = "(" + baseChar + " - " + stepChar + ") / " + baseChar + " *100";
                                        break;
                                    case "loss[‰]":
                                        strCalc = "(" + baseChar + " - " + stepChar + ") / " + baseChar + " *1000";
                                        break;
                                    case "free":
                                        strCalc = resultCalculation;

                                        // remove values for csv-export
                                        valueEnd = valueEndTime = valueRef = valueRefTime = resultBase = string.Empty;
                                        break;
                                }

                                calculatedValue = CalculateFormula(strCalc, dt, endStep, volatileCorrection);
                            }

                            // Decimals depend on the unit: for example, 15.12345 with % rounds to
                            // 15.123 and is written as "15.123", ‰ keeps two places and any other
                            // unit four.
                            double tempValue = Math.Round(calculatedValue, decimalPlaces);
                            string tempStrValue = tempValue.ToString($"F{decimalPlaces}");

                            // override interpreted symbol with interpreted value
                            if (strCalc == "X")
                                tempStrValue = calculatedValue.ToString();

                            // check for prepASH compatibility
                            if (position >= 1)
                            {
                                // Position 0 is not compared. The comparison uses the rounded
                                // display string, so a stored 15.1234 against a shown 15.123
                                // counts as a difference and is logged as a warning.
                                if (GetResultFromDatabase(drResultEditor, position, out double? dbValue))
                                {
                                    if (dbValue.HasValue && dbValue != Convert.ToDouble(tempStrValue))
                                    {
                                        StringBuilder sb = new StringBuilder();
                                        sb.AppendLine("Difference in results:");
                                        sb.AppendLine("  - Resultname           : " + resultName);
                                        sb.AppendLine($"  - Position             : {position}");
                                        sb.AppendLine("  - Calculation          : " + strCalc);
                                        sb.AppendLine("  - Result from prepDATA : " + tempStrValue + " " + resultUnit);
                                        sb.AppendLine($"  - Result from prepASH  : {dbValue} {resultUnit}");
                                        SessionLogger.LogWarning(sb.ToString());
                                    }
                                }
                                else
                                    Console.WriteLine($"No result found for result '{resultName}' at position '{position}' with formula '{strCalc}'");
                            }

                            // replace empty string with tempStrValue
                            value = (value == "" ? tempStrValue : value);

                            // Each evaluated definition adds one row in editor order, so a row's
                            // index equals its definition's index in dtResultEditor;
                            // Refresh_DsDataGridView relies on this.
                            DataRow drResultValue = dtResultValues.NewRow();
                            drResultValue["resultName"] = resultName;
                            drResultValue["refStep"] = refStep.ToString();
                            drResultValue["refValue"] = valueRef;
                            drResultValue["refTime"] = valueRefTime;
                            drResultValue["endStep"] = endStep.ToString();
                            drResultValue["endValue"] = valueEnd;
                            drResultValue["endTime"] = valueEndTime;
                            drResultValue["resultValue"] = value;
                            drResultValue["resultUnit"] = resultUnit;
                            drResultValue["autostop"] = "";
                            drResultValue["checkweigher"] = "";
                            drResultValue["resultMode"] = resultCalculationMode;
                            drResultValue["resultBase"] = resultBase;
                            // Spaces are stripped for display, so "W4 / I * 100" shows as
                            // "W4/I*100" and the placeholder shows as empty.
                            drResultValue["resultCalculation"] = strCalc.Replace(" ", "");

                            dtResultValues.Rows.Add(drResultValue);
                        }
                    }

                    // Added even when empty, so every step-value table has a results table with
                    // the same name.
                    dsResultValues.Tables.Add(dtResultValues);
                }
            }
            catch (Exception e)
            {
                SessionLogger.LogError(e, "An error occurred while refreshing the result values dataset.");
            }
        }

        private static readonly string INI_MOISTURE_G = "I-D";
        private static readonly string INI_VOLATILE_G = "(D-V)*X";
        private static readonly string INI_ASH_G = "A";
        private static readonly string INI_CARBON_G = "V-A";
        private static readonly string INI_MOISTURE_PCT = "(I-D)/I*100";
        private static readonly string INI_VOLATILE_PCT = "(D-V)/I*100*X";
        private static readonly string INI_ASH_PCT = "A/I*100";
        /// <summary>
        /// Static initializers run in declaration order, so this must stay below its parts; placed
        /// above them, they would still be null and interpolate as empty text. With I=10, D=9, V=6,
        /// A=1 and X=1 it gives 100-10-30-10 = 50.
        /// </summary>
        private static readonly string INI_CARBON_PCT = $"100 - {INI_MOISTURE_PCT} - {INI_VOLATILE_PCT} - {INI_ASH_PCT}";
        private static readonly string DRY_MOISTURE_G = "0";
        private static readonly string DRY_VOLATILE_G = "(D-V)*X";
        private static readonly string DRY_ASH_G = "A";
        private static readonly string DRY_CARBON_G = "V-A";
        private static readonly string DRY_MOISTURE_PCT = "0";
        private static readonly string DRY_VOLATILE_PCT = "(D-V)/D*100*X";
        private static readonly string DRY_ASH_PCT = "A/D*100";
        /// <summary>
        /// With D=9, V=6, A=1 and X=1 this gives 100 - 33.333 - 11.111 = 55.556.
        /// </summary>
        private static readonly string DRY_CARBON_PCT = $"100 - {DRY_VOLATILE_PCT} - {DRY_ASH_PCT}";
        private static readonly string DRY_VOLATILE_PCT_NOT_CORRECTED = "(D-V)/D*100";
        private static readonly string FORMULA_SPACEHOLDER = " ";

        /// <summary>
        /// The three coal base names map to their step numbers through Coal, and "W1" through "W15"
        /// map to their number. Anything else, such as "initial" or "W16", gives step 0. It reads
        /// the static data manager, so it needs Refresh to have run first.
        /// </summary>
        private static long GetRefStep(in string resultBase)
        {
            if (resultBase == "drymass" || resultBase == "volatile" || resultBase == "ash")
                return Coal.GetStepNr(((int)Coal.GetStepType(resultBase)).ToString(), dataManager).Value;

            Match match = Regex.Match(resultBase, @"^W([1-9]|1[0-5])$");
            if (match.Success)
                return int.Parse(match.Groups[1].Value);

            return 0; // initial
        }

        /// <summary>
        /// An empty or non-numeric step gives 0, the initial reading.
        /// </summary>
        private static long GetEndStep(in string resultStepNr)
        {
            return long.TryParse(resultStepNr, out long endStep) ? endStep : 0;
        }

        private static int GetDecimalPlaces(string resultUnit)
        {
            if (resultUnit == "%")
                return 3;

            if (resultUnit == "‰")
                return 2;

            return 4;
        }

        private static double CalculateFormula(string formula, DataTable dt, long endStep, double vc = 1.0)
        {
            double retVal = 0;
            string currentFormula = formula;

            try
            {
                // Removing spaces first turns the placeholder into an empty formula.
                formula = formula.Replace(" ", "");

                double? dI = dt.AsEnumerable().FirstOrDefault(r => !r.IsNull("step") && r.Field<long>("step") == 0)?.Field<double?>("net");
                double? dC = dt.AsEnumerable().FirstOrDefault(r => !r.IsNull("step") && r.Field<long>("step") == endStep)?.Field<double?>("net");

                // D, V and A are looked up only when their letter appears, so the coal step lookup
                // runs only when it is needed. A missing row leaves the value null, which ToString
                // turns into empty text.
                double? dD = formula.Contains('D') ? dt.AsEnumerable().FirstOrDefault(r => !r.IsNull("step") && r.Field<long>("step") == GetRefStep("drymass"))?.Field<double?>("net") : null;
                double? dV = formula.Contains('V') ? dt.AsEnumerable().FirstOrDefault(r => !r.IsNull("step") && r.Field<long>("step") == GetRefStep("volatile"))?.Field<double?>("net") : null;
                double? dA = formula.Contains('A') ? dt.AsEnumerable().FirstOrDefault(r => !r.IsNull("step") && r.Field<long>("step") == GetRefStep("ash"))?.Field<double?>("net") : null;

                // Letters are replaced wherever they occur, including inside free formulas. The
                // numbers follow the current culture, so with I=10 and D=9, "(I-D)/I*100" becomes
                // "(10-9)/10*100".
                formula = formula.Replace("C", dC.ToString());
                formula = formula.Replace("I", dI.ToString());
                formula = formula.Replace("D", dD.ToString());
                formula = formula.Replace("V", dV.ToString());
                formula = formula.Replace("A", dA.ToString());
                formula = formula.Replace("X", vc.ToString());

                // W-numbers are replaced after the letters; none of the replaced letters is W, so
                // the W tokens survive until this step.
                formula = ReplaceVariables(formula, dt);
                retVal = Compute(formula);
            }
            catch (Exception e)
            {
                SessionLogger.LogError(e, "An error occurred while calculating '{0}' with the values '{1}'", currentFormula, formula);
                return double.NaN;
            }

            return retVal;
        }

        /// <summary>
        /// Each W followed by digits becomes the net value of the row at that index in the position
        /// table; the step column is not consulted, so W2 takes Rows[2]. Indexes outside the table
        /// leave the token unchanged.
        /// </summary>
        private static string ReplaceVariables(string formula, DataTable table)
        {
            return Regex.Replace(formula, @"W(\d+)", match =>
            {
                int rowIndex = int.Parse(match.Groups[1].Value);
                if (rowIndex >= 0 && rowIndex < table.Rows.Count)
                    return table.Rows[rowIndex]["net"].ToString();

                return match.Value;
            });
        }

        /// <summary>
        /// Evaluates the expression with DataTable.Compute on an empty table. Commas become dots
        /// because substituted numbers may carry a comma decimal separator, so "(10-8,5)/10*100" is
        /// evaluated as 15.
        /// </summary>
        private static double Compute(string formula)
        {
            formula = formula.Replace(',', '.');

            DataTable dt = new DataTable();
            return Convert.ToDouble(dt.Compute(formula, null));
        }

        /// <summary>
        /// Builds, for each position, one row per selected result, combining computed values with
        /// the sample data from the weighing-in list and with checkweigher and autostop marks.
        /// </summary>
        private static void Refresh_DsDataGridView()
        {
            DataTable dtWeightinginlist = Weighinginlist.GetDataTable();

            dsDataGridView = new DataSet("dsResult");

            try
            {
                // List rows are taken in order, one per non-empty position table, so the list's
                // row order must match the position order of dsStepEndValues.
                int iWeighingInListRow = 0;

                foreach (DataTable dtStepEndValue in dsStepEndValues.Tables)
                {
                    string position = dtStepEndValue.TableName;
                    DataTable dt = new DataTable(position);
                    dt.Columns.AddRange(new DataColumn[]
                    {
                        new DataColumn("active", typeof(string)),
                        new DataColumn("position", typeof(string)),
                        new DataColumn("name", typeof(string)),
                        new DataColumn("id", typeof(string)),
                        new DataColumn("cluster", typeof(string)),
                        new DataColumn("tare", typeof(string)),
                        new DataColumn("initial", typeof(string)),
                        new DataColumn("resultName", typeof(string)),
                        new DataColumn("refValue", typeof(string)),
                        new DataColumn("refTime", typeof(string)),
                        new DataColumn("endValue", typeof(string)),
                        new DataColumn("endTime", typeof(string)),
                        new DataColumn("result", typeof(string)),
                        new DataColumn("unit", typeof(string)),
                        new DataColumn("autostop", typeof(string)),
                        new DataColumn("checkweigher", typeof(string)),
                        new DataColumn("resultMode", typeof(string)),
                        new DataColumn("resultBase", typeof(string)),
                        new DataColumn("resultCalculation", typeof(string))
                    });

                    if (dtStepEndValue.Rows.Count > 0)
                    {
                        DataRow drWeightinginlist = dtWeightinginlist.Rows[iWeighingInListRow++];
                        // The list names the reference position "R"; it becomes 0 here and turns
                        // back into "R" in Get_DtDgvResult.
                        int position_int = drWeightinginlist["position"].ToString() == "R" ? 0 : int.Parse(drWeightinginlist["position"].ToString());

                        for (int iResult = 0; iResult < dtResultEditor.Rows.Count; iResult++)
                        {
                            // Unselected results are skipped but still advance iResult, which
                            // keeps it aligned with both dtResultEditor and the results table.
                            if (bool.Parse(dtResultEditor.Rows[iResult]["selected"].ToString()))
                            {
                                DataRow dr = dt.NewRow();

                                // The results table is shorter when Refresh_DsResultValues stopped
                                // early, and every later definition is then left out as well.
                                if (iResult >= dsResultValues.Tables[position].Rows.Count)
                                    break;

                                DataRow drResult = dsResultValues.Tables[position].Rows[iResult];
                                string resultMode = drResult["resultMode"].ToString();
                                bool isFixedCarbon = dtResultEditor.Rows[iResult]["coalResultTyp"].ToString() == ((int)Coal.ResultTyp.FIXEDCARBON).ToString(); // special case
                                bool isFreeCalc = resultMode == "free";
                                // Tare and initial are blanked for fixed-carbon and free results;
                                // otherwise they are written with four decimals, so 25.5 becomes
                                // 25.5000.
                                bool hasColumnEmpty = isFixedCarbon || isFreeCalc;

                                dr["refValue"] = drResult["refValue"];
                                dr["refTime"] = drResult["refTime"];
                                dr["endValue"] = drResult["endValue"];
                                dr["endTime"] = drResult["endTime"];
                                dr["resultName"] = drResult["resultName"].ToString();
                                dr["result"] = drResult["resultValue"];
                                dr["unit"] = drResult["resultUnit"].ToString();
                                dr["resultMode"] = resultMode;
                                dr["resultBase"] = drResult["resultBase"].ToString();
                                dr["resultCalculation"] = drResult["resultCalculation"].ToString();
                                dr["active"] = drWeightinginlist["active"];
                                dr["position"] = position_int;
                                dr["name"] = drWeightinginlist["name"];
                                dr["id"] = drWeightinginlist["id"];
                                dr["cluster"] = drWeightinginlist["cluster"];
                                dr["tare"] = hasColumnEmpty ? "" : Convert.ToDouble(drWeightinginlist["tare"]).ToString("F4");
                                dr["initial"] = hasColumnEmpty ? "" : Convert.ToDouble(drWeightinginlist["net"]).ToString("F4");

                                if (dataManager.HasCheckweigher())
                                {
                                    dataManager.IsCheckweigherInRange(position_int);
                                    // A stored "0" shows ✔ and any other value shows ✘. The mark
                                    // is set only when a checkweigher is present; otherwise the
                                    // cell stays empty.
                                    dr["checkweigher"] = drWeightinginlist["checkweigher"].ToString() == "0" ? '✔' : '✘';
                                }

                                dr["autostop"] = string.Empty;
                                // Only a result with a numeric step on which autostop is set gets
                                // a mark: ✔ when reached, ✘ when deactivated, and ❢ otherwise.
                                // CellPainting colours these green, red and orange.
                                if (int.TryParse(dtResultEditor.Rows[iResult]["stepNr"].ToString(), out int stepNr))
                                {
                                    if (dataManager.HasStepAutostop(stepNr))
                                    {
                                        if (dataManager.HasAutostopReached(stepNr, position_int))
                                            dr["autostop"] = '✔';
                                        else if (dataManager.HasAutostopDeactivated(stepNr, position_int))
                                            dr["autostop"] = '✘';
                                        else
                                            dr["autostop"] = '❢';
                                    }
                                }

                                dt.Rows.Add(dr);
                            }
                        }
                    }

                    dsDataGridView.Tables.Add(dt);
                }
            }
            catch (Exception e)
            {
                SessionLogger.LogError(e, "An error occurred while refreshing the result dgv dataset.");
            }
        }

        /// <summary>
        /// Creates the grid columns on first use and rebuilds all rows on every call, then hides
        /// the reference row.
        /// </summary>
        private static void Refresh_DataGridView()
        {
            DataTable dtDgvResult = Get_DtDgvResult();

            // Columns are added once. Their order must match the column order of Get_DtDgvResult,
            // because rows are added by position from ItemArray.
            if (dgv.Columns.Count == 0)
            {
                // Add columns
                dgv.Columns.AddRange(new DataGridViewColumn[] {
                    new DataGridViewTextBoxColumn { Name = "active", HeaderText = " " },
                    new DataGridViewTextBoxColumn { Name = "position", HeaderText = "Pos.", MinimumWidth = 50 },
                    new DataGridViewTextBoxColumn { Name = "name", HeaderText = "Sample", MinimumWidth = 50 },
                    new DataGridViewTextBoxColumn { Name = "id", HeaderText = "ID" },
                    new DataGridViewTextBoxColumn { Name = "cluster", HeaderText = "Group", MinimumWidth = 50 },
                    new DataGridViewTextBoxColumn { Name = "tare", HeaderText = "Tare[g]", Width = 150 },
                    new DataGridViewTextBoxColumn { Name = "initial", HeaderText = "Initial[g]", Width = 150 },
                    new DataGridViewTextBoxColumn { Name = "checkweigher", HeaderText = "CW" },
                    new DataGridViewTextBoxColumn { Name = "autostop", HeaderText = "AS", Width = 20 },

                    new DataGridViewTextBoxColumn { Name = "resultName", HeaderText = "Result Name", MinimumWidth = 100 },
                    new DataGridViewTextBoxColumn { Name = "refValue", HeaderText = "Reference[g]", Width = 150 },
                    new DataGridViewTextBoxColumn { Name = "refTime", HeaderText = "Time"},
                    new DataGridViewTextBoxColumn { Name = "endValue", HeaderText = "Residue[g]", Width = 150 },
                    new DataGridViewTextBoxColumn { Name = "endTime", HeaderText = "Time " },
                    new DataGridViewTextBoxColumn { Name = "result", HeaderText = "Result" },
                    new DataGridViewTextBoxColumn { Name = "unit", HeaderText = "Unit" },
                    new DataGridViewTextBoxColumn { Name = "resultMode", HeaderText = "Calc" },
                    new DataGridViewTextBoxColumn { Name = "resultBase", HeaderText = "Rel. to" },
                    new DataGridViewTextBoxColumn { Name = "resultCalculation", HeaderText = "Calculation" }
                });

                Set_CellStyle(ref dgv);
            }

            // Rows are cleared each time, while the columns and their styles from Set_CellStyle
            // stay.
            dgv.Rows.Clear();

            foreach (DataRow drDgvResult in dtDgvResult.Rows)
            {
                // Values are placed by index, so the table's column order decides which grid
                // column each value lands in.
                string[] row = drDgvResult.ItemArray.Select(obj => obj.ToString()).ToArray();

                // Index 1 is the position column, and 0 is shown as R.
                if (row[1] == "0")
                    row[1] = "R";

                dgv.Rows.Add(row);
            }

            // Sizing runs after the rows are added, so cells holding several result lines get
            // their full height.
            dgv.HideEmptyColumns();
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            // The reference position "R" is not shown; it is the first grid row when it has data.
            if (dgv.Rows.Count > 0 && dgv.Rows[0].Cells["position"].Value?.ToString() == "R")
                dgv.Rows.RemoveAt(0);
        }

        /// <summary>
        /// Flattens each position's result rows into one grid row. Sample columns come from the
        /// first result row, and per-result columns are joined one line per result. For example,
        /// Moisture and Ash give "Moisture\r\nAsh".
        /// </summary>
        private static DataTable Get_DtDgvResult()
        {
            DataTable dt = new DataTable("dtDgvResult");
            // This column order differs from dsDataGridView, where checkweigher and autostop
            // follow resultName, and matches the grid instead. Values are copied by name here and
            // added to the grid by position.
            dt.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("active", typeof(string)),
                new DataColumn("position", typeof(string)),
                new DataColumn("name", typeof(string)),
                new DataColumn("id", typeof(string)),
                new DataColumn("cluster", typeof(string)),
                new DataColumn("tare", typeof(string)),
                new DataColumn("initial", typeof(string)),
                new DataColumn("checkweigher", typeof(string)),
                new DataColumn("autostop", typeof(string)),
                new DataColumn("resultName", typeof(string)),
                new DataColumn("refValue", typeof(string)),
                new DataColumn("refTime", typeof(string)),
                new DataColumn("endValue", typeof(string)),
                new DataColumn("endTime", typeof(string)),
                new DataColumn("result", typeof(string)),
                new DataColumn("unit", typeof(string)),
                new DataColumn("resultMode", typeof(string)),
                new DataColumn("resultBase", typeof(string)),
                new DataColumn("resultCalculation", typeof(string))
            });

            foreach (DataTable dtSrc in dsDataGridView.Tables)
            {
                DataTable dtDgvTable = dsDataGridView.Tables[dtSrc.TableName];

                // A position with no selected results produces no grid row.
                if (dtDgvTable.Rows.Count > 0)
                {
                    DataRow drResult = dt.NewRow();
                    DataRow drFirst = dtDgvTable.Rows[0];

                    // Make sure that position 0 "R" is not active
                    if (drFirst["position"].ToString() != "0")
                        drResult["active"] = drFirst["active"].ToString() == "1" ? '✔' : '✘';

                    // An active value of "1" shows ✔ above and any other value ✘, and position 0
                    // is shown as R.
                    drResult["position"] = drFirst["position"].ToString() == "0" ? "R" : drFirst["position"];
                    drResult["name"] = drFirst["name"];
                    drResult["id"] = drFirst["id"];
                    drResult["cluster"] = drFirst["cluster"];
                    drResult["tare"] = drFirst["tare"];
                    drResult["initial"] = drFirst["initial"];
                    drResult["checkweigher"] = drFirst["checkweigher"];
                    // Every joined column has one line per result row, so line n in each of them
                    // belongs to the same result.
                    drResult["autostop"] = CreateStringForColumn(dtDgvTable, "autostop");
                    drResult["resultName"] = CreateStringForColumn(dtDgvTable, "resultName");
                    drResult["refValue"] = CreateStringForColumn(dtDgvTable, "refValue");
                    drResult["refTime"] = CreateStringForColumn(dtDgvTable, "refTime");
                    drResult["endValue"] = CreateStringForColumn(dtDgvTable, "endValue");
                    drResult["endTime"] = CreateStringForColumn(dtDgvTable, "endTime");
                    drResult["result"] = CreateStringForColumn(dtDgvTable, "result");
                    drResult["unit"] = CreateStringForColumn(dtDgvTable, "unit");
                    drResult["resultMode"] = CreateStringForColumn(dtDgvTable, "resultMode");
                    drResult["resultBase"] = CreateStringForColumn(dtDgvTable, "resultBase");
                    drResult["resultCalculation"] = CreateStringForColumn(dtDgvTable, "resultCalculation");

                    dt.Rows.Add(drResult);
                }
            }

            return dt;
        }

        /// <summary>
        /// Applies layout once, when the columns are created: top-aligned wrapping cells,
        /// right-aligned numbers, bold headers that do not wrap, and all columns read-only except
        /// the calculation.
        /// </summary>
        private static void Set_CellStyle(ref DataGridView dgv)
        {
            dgv.RowTemplate.DefaultCellStyle.Padding = new Padding(5, 2, 2, 2);
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dgv.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            dgv.DefaultCellStyle.WrapMode = DataGridViewTriState.True;

            dgv.Columns["checkweigher"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopCenter;
            dgv.Columns["unit"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            dgv.Columns["unit"].DefaultCellStyle.Padding = new Padding(0, 2, 2, 2);
            dgv.Columns["tare"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
            dgv.Columns["initial"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
            dgv.Columns["refValue"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
            dgv.Columns["endValue"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
            dgv.Columns["result"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
            dgv.Columns["autostop"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
            dgv.NotSortable();

            DataGridViewCellStyle dgvCellStyle = new DataGridViewCellStyle()
            {
                Font = new Font(dgv.Font, FontStyle.Bold),
                WrapMode = DataGridViewTriState.False
            };

            foreach (DataGridViewColumn column in dgv.Columns)
            {
                column.HeaderCell.Style.ApplyStyle(dgvCellStyle);
                column.ReadOnly = true;
            }

            // resultCalculation is the only column left editable; EditingControlShowing then makes
            // its text box read-only.
            if (dgv.Columns.Contains("resultCalculation"))
                dgv.Columns["resultCalculation"].ReadOnly = false;

            dgv.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgv.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
        }

        /// <summary>
        /// Joins a column's values from all rows with CRLF, one line per result. A NaN from a
        /// failed calculation becomes an empty line, which keeps the line positions aligned.
        /// TrimEnd removes every trailing separator, so trailing empty values lose their lines too.
        /// </summary>
        private static string CreateStringForColumn(DataTable dtResult, string columnName)
        {
            StringBuilder sb = new StringBuilder();
            int columnIndex = dtResult.Columns.IndexOf(columnName);

            foreach (DataRow dtRow in dtResult.Rows)
            {
                // NaN is compared as text because values are stored as strings, and NaN written
                // with the current culture matches this text.
                if (dtRow[columnIndex].ToString() == double.NaN.ToString())
                    sb.Append("\r\n");
                else
                    sb.Append(dtRow[columnIndex].ToString()).Append("\r\n");
            }

            return sb.ToString().TrimEnd('\r', '\n');
        }

        /// <summary>
        /// Keeps only the five columns the result stages read. The loop runs backwards because
        /// removing a column shifts the indexes of those after it.
        /// </summary>
        private static DataTable Get_DtMeasurement()
        {
            DataTable measurementDataTable = dataManager.GetDtMeasurement();

            for (int i = measurementDataTable.Columns.Count - 1; i >= 0; i--)
            {
                DataColumn column = measurementDataTable.Columns[i];
                if (column.ColumnName != "measurementTime" &&
                    column.ColumnName != "position" &&
                    column.ColumnName != "step" &&
                    column.ColumnName != "net" &&
                    column.ColumnName != "autostop")
                {
                    measurementDataTable.Columns.Remove(column);
                }
            }

            return measurementDataTable;
        }

        private static long GetPosCnt()
        {
            // Gives the highest position in the measurement data, or 0 when there are no rows or
            // every position is null.
            return dataManager.GetDtMeasurement().AsEnumerable().Select(row => row.Field<long?>("position")).Max() ?? 0;
        }

        private static DataTable GetDbDataTable_InitialValueOfPosition(long pos, DataTable dtSrc)
        {
            DataTable dt = dtSrc.AsEnumerable()
                .Where(row => row.Field<long>("position") == pos && row.Field<long>("measurementTime") == 0)
                .CopyToDataTable();
            DtTools.Convert_Seconds_To_TimeSpan(ref dt);

            if (dt.Rows.Count > 0)
                dt.Rows[0]["step"] = 0;

            return dt;
        }

        /// <summary>
        /// Picks one reading per step. The earliest row with autostop 1 is taken when there is one,
        /// otherwise the latest row. For example, rows at 60, 120 and 180 s with autostop only at
        /// 120 give 120; with no autostop they give 180.
        /// </summary>
        private static DataTable GetDbDataTable_EndValueOfPosition(long pos, DataTable dtSrc)
        {
            DataTable dt = dtSrc.AsEnumerable()
                .Where(row => row.Field<long>("position") == pos && row.Field<double?>("net") != null)
                .GroupBy(row => row.Field<long>("step"))
                .Select(group =>
                {
                    // Select row with the smaller measurementTime if autostop = 1
                    var autostopRow = group
                        .Where(row => row.Field<long>("autostop") == 1)
                        .OrderBy(row => row.Field<long>("measurementTime"))
                        .FirstOrDefault();

                    if (autostopRow != null)
                        return autostopRow;

                    // Otherwise, select row with the larger measurementTime
                    long maxMeasurementTime = group.Max(row => row.Field<long>("measurementTime"));
                    return group.First(row => row.Field<long>("measurementTime") == maxMeasurementTime);
                })
                .CopyToDataTable();
            DtTools.Convert_Seconds_To_TimeSpan(ref dt);

            return dt;
        }

        /// <summary>
        /// Looks up the stored result matching a definition at a position. It returns true only
        /// when a non-null value is found, and the value is returned through result.
        /// </summary>
        private static bool GetResultFromDatabase(DataRow dr, int position, out double? result)
        {
            result = null;
            bool hasStepNr = long.TryParse(dr["stepNr"].ToString(), out long stepNr);
            string resultName = dr["resultName"].ToString();
            string resultCalculationMode = dr["resultCalculationMode"].ToString();
            string resultCalculation = dr["resultCalculation"].ToString();
            string resultUnit = ResultEditor.GetUnitFromSymbol(dr["resultUnit"].ToString());
            string resultBase = dr["resultBase"].ToString();
            bool hasCoalTyp = long.TryParse(dr["coalResultTyp"].ToString(), out long coalTyp);
            bool isAdditional = false;

            // Fixed-carbon results are looked up under step 8, whatever step the definition has.
            if (hasCoalTyp && coalTyp == ((int)Coal.ResultTyp.FIXEDCARBON))
                stepNr = 8;

            DataTable dtStep = dataManager.GetDtStep();
            DataTable dtResult = dataManager.GetDtMeasurementresult();
            DataTable dtAdditional = dataManager.GetDtAdditionalresults();
            bool isExisting = false;

            // Coal calculated results
            if (hasCoalTyp)
            {
                // Coal results are stored with additional = 2 and are matched by position, step
                // and unit only.
                DataRow drTemp = dtResult.AsEnumerable().FirstOrDefault(row =>
                    row.Field<long>("position") == position &&
                    row.Field<long>("stepNr") == stepNr &&
                    row.Field<long>("additional") == 2 &&
                    row.Field<string>("resultUnit") == resultUnit);

                if (drTemp != null)
                {
                    result = drTemp.Field<double?>("result");
                    return result.HasValue;
                }
            }
            else
            {
                if (!isExisting)
                {
                    // Otherwise the definition must match, on every field, a step definition
                    // flagged as a result, or failing that an additional result. The step number
                    // is compared only when the definition has a numeric one.
                    isExisting = dtStep.AsEnumerable().Any(row =>
                        ((!hasStepNr || row.Field<long>("stepNr") == stepNr) &&
                        (row.Field<long>("result") == 1) &&
                        (row.Field<string>("resultName") == resultName) &&
                        (row.Field<string>("resultUnit") == resultUnit) &&
                        (row.Field<string>("resultCalculationMode") == resultCalculationMode) &&
                        (row.Field<string>("resultBase") == resultBase) &&
                        (row.Field<string>("resultCalculation") == resultCalculation)));
                }

                if (!isExisting)
                {
                    isExisting = dtAdditional.AsEnumerable().Any(row =>
                        ((!hasStepNr || row.Field<long>("stepNr") == stepNr) &&
                        (row.Field<string>("resultName") == resultName) &&
                        (row.Field<string>("resultUnit") == resultUnit) &&
                        (row.Field<string>("resultCalculation") == resultCalculation) &&
                        (row.Field<string>("resultCalculationMode") == resultCalculationMode) &&
                        (row.Field<string>("resultBase") == resultBase)));
                    // The table that matched decides the additional flag searched for below: 1 for
                    // additional results, 0 for step results.
                    isAdditional = isExisting;
                }

                if (isExisting)
                {
                    // FirstOrDefault on nullable doubles gives null when nothing matches, so false
                    // is returned both when there is no stored row and when its result is null.
                    result = dtResult.AsEnumerable()
                                 .Where(row =>
                                    row.Field<long>("position") == position &&
                                    ((!hasStepNr || row.Field<long>("stepNr") == stepNr) &&
                                    row.Field<long>("additional") == (isAdditional ? 1 : 0) &&
                                    row.Field<string>("resultName") == resultName &&
                                    row.Field<string>("resultUnit") == resultUnit))
                                 .Select(row => row.Field<double?>("result")).FirstOrDefault();

                    return result.HasValue;
                }
            }

            // Also reached when the coal lookup finds no row.
            return false;
        }
    }
}
