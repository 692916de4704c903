/*
 * Backs an editable grid of extra result definitions that sits as the first control in a split
 * container's first panel. Refresh stores the data manager, rebuilds the columns with combo box
 * choices taken from the step and measurement tables, loads rows from the additional results table
 * and, for coal methods only, from step results, pads the grid to 15 rows and widens the splitter
 * to fit. Get_DataTable first sets each row's read-only cells and cleared values from its
 * calculation mode, then copies only the selected rows that pass the checks for that mode. The
 * static dgv and dataManager fields are set by Refresh and read by the other public methods, so
 * Refresh must run first.
 */
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static SessionLogger;

namespace prepDATA20.Module
{
    /// <summary>
    /// The <see cref="ResultEditorAdditional"/> class is a tool that can edit additional results.
    /// These are results that are not listed in the results table and are saved in the additionalresult table.
    /// </summary>
    internal static class ResultEditorAdditional
    {
        // ##### Private Fields #####

        private static DataGridView dgv;
        /// <summary>
        /// Assigned at the start of Refresh before the grid is checked, and read by every helper
        /// below.
        /// </summary>
        private static DataManager dataManager;

        // ##### Private Fields #####

        private static List<string> calculationModesList = new List<string>() { "", "residue", "loss", "free" };
        /// <summary>
        /// These symbols match what ResultEditor.GetUnitSymbol returns, so loaded values fit the
        /// combo; an empty or unknown stored unit becomes "g".
        /// </summary>
        private static List<string> unitList = new List<string>() { "", "g", "%", "‰" };



        /// <summary>
        /// changes the state of the cell and activates the change event directly. <br />
        /// The text cells resultName and resultCalculation are not committed while typing.
        /// </summary>
        /// <param name="dgv">Reffered member is the current DataGridView object.</param>
        /// <param name="e">Input parameter of type EventArgs.</param>
        public static void CurrentCellDirtyStateChanged(ref DataGridView dgv, EventArgs e)
        {
            DataGridViewCell c = dgv.CurrentCell;
            if (c != null)
            {
                // The column name is resolved through the column index so the two free-text
                // columns can be told apart from the rest.
                string col = dgv.Columns[c.ColumnIndex].Name;
                if (col == "resultName" || col == "resultCalculation")
                {
                    // Leaving resultName and resultCalculation uncommitted keeps them in edit mode
                    // while typing; their value is committed when editing ends.
                    return;
                }
            }
            // Check boxes and combo boxes commit at once, so their value-changed handling runs as
            // soon as the choice is made.
            if (dgv.IsCurrentCellDirty) dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }



        /// <summary>
        /// Sets the tooltip of the calculation cell depending on the method type.
        /// </summary>
        /// <param name="dgv"> Reffered member is the current DataGridView object.</param>
        /// <param name="e">Input parameter of type DataGridViewCellFormattingEventArgs.</param>
        public static void CellFormatting(ref DataGridView dgv, DataGridViewCellFormattingEventArgs e)
        {
            // Only the calculation column gets a tooltip, chosen on every formatting pass from the
            // method type, so dataManager must already be set by Refresh.
            if (e.ColumnIndex == dgv.Columns["resultCalculation"].Index)
            {
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = dataManager.IsMethodTypCoal() ? Utility.ToolTipText.FreeCalculationCoal : Utility.ToolTipText.FreeCalculation;
            }
        }


        /// <summary>
        /// get a dataTable for the report
        /// </summary>
        public static DataTable GetDtReport() => DataGridViewExtensions.GetDtReport(dgv);


        /// <summary>
        /// gets a dataTable for the excelfile 
        /// </summary>
        public static DataTable GetDtExcel() => DataGridViewExtensions.GetDtExcel(dgv);


        /// <summary>
        /// Refresh dgv for resultsEditor additional tools.
        /// </summary>
        /// <param name="dm">current DataManager object</param>
        /// <param name="splitContainer">current splitContainer object</param>
        public static void Refresh(ref DataManager dm, ref SplitContainer splitContainer)
        {
            // With live watch data the grid and the stored data manager stay as they were.
            if (dm.IsLiveWatchData()) return;

            dataManager = dm;

            try
            {
                // The grid must be the first control in Panel1; another control type gives null
                // through the cast and leads to the else branch.
                DataGridView refDgv = splitContainer.Panel1.Controls[0] as DataGridView;

                if (refDgv != null && refDgv.Name == "dgvResultEditorAdditional")
                {
                    // The grid is rebuilt first because the splitter distance is summed from the
                    // widths of the new columns.
                    Refresh_DataGridView(ref refDgv);
                    Refresh_SplitterDistance(ref splitContainer);
                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the grid may be left partly rebuilt.
                LogError(ex, "An error occurred while refreshing the additional results editor dgv.");
            }
        }


        private static void Refresh_DataGridView(ref DataGridView refDgv)
        {
            bool isCoal = dataManager.IsMethodTypCoal();


            // The static field is replaced only after the name check passed, so later exports read
            // this grid.
            dgv = refDgv;
            dgv.Columns.Clear();


            // Column order here must match the ten values passed to Rows.Add in AddResults and in
            // the padding loop.
            DataGridViewExtensions.Add_CheckBoxColumn(dgv, "selected", "Additional", 80);
            DataGridViewExtensions.Add_TextColumn(dgv, "coalResultTyp", "Coal Result Type", 50, 50, false);
            DataGridViewExtensions.Add_TextBoxColumn(dgv, "resultName", "Result Name", 220, 220, 20);
            DataGridViewExtensions.Add_ComboBoxColumn(dgv, "resultCalculationMode", "Calculation Mode", 130, true, calculationModesList.ToArray());
            DataGridViewExtensions.Add_ComboBoxColumn(dgv, "resultUnit", "Unit", 60, true, unitList.ToArray());
            // The flag is !isCoal for stepNr and isCoal for stepTypName, so the two step columns
            // swap roles between coal and other methods.
            DataGridViewExtensions.Add_ComboBoxColumn(dgv, "stepNr", "Step", 50, !isCoal, GetStepSelection().ToArray());
            DataGridViewExtensions.Add_TextColumn(dgv, "stepTyp", "Step", 50, 50, false);
            DataGridViewExtensions.Add_ComboBoxColumn(dgv, "stepTypName", "Step", 90, isCoal, GetStepTypNameSelection().ToArray());
            DataGridViewExtensions.Add_ComboBoxColumn(dgv, "resultBase", "Relative to", 100, true, GetResultBaseSelection().ToArray());
            DataGridViewExtensions.Add_TextBoxColumn(dgv, "resultCalculation", "Calculation", 120, 120, 120);

            // Empty all rows to avoid empty rows.
            dgv.Rows.Clear();

            // Runs after the columns exist because it looks up the resultCalculation column by
            // name.
            Set_CellStyle();

            dgv.Enabled = false;

            // Additional results come first; the coal step results add rows only for coal methods,
            // since that table is empty otherwise.
            AddResults(Get_DtAdditionalResults(), dgv);
            AddResults(Get_DtAdditionalResultsCoal(), dgv);

            dgv.Enabled = true;


            // minimum of 15 rows
            int rowCnt = 15;
            // Pads with blank rows; for example 4 loaded rows get 11 blanks, while 20 loaded rows
            // get none.
            for (int i = dgv.Rows.Count; i < rowCnt; i++)
            {
                // Blank rows start unselected, so Get_DtDgv skips them until the user ticks them.
                dgv.Rows.Add(false, "", "", "", "", "", "", "", "", "");
            }
        }


        /// <summary>
        /// The dgv parameter hides the static field; each source row becomes a selected grid row.
        /// </summary>
        private static void AddResults(DataTable dt, DataGridView dgv)
        {

            // data is now organized in columns  -> column naming has to be checked before (db vs dt)
            foreach (DataRow dr in dt.Rows)
            {
                // Units are turned into symbols and stepNr into a string so the values can match
                // the string items of the Unit and Step combos.
                dgv.Rows.Add(true,
                    dr["coalResultTyp"],
                    dr["resultName"],
                    dr["resultCalculationMode"],
                    ResultEditor.GetUnitSymbol(dr["resultUnit"].ToString()),
                    dr["stepNr"].ToString(),
                    dr["stepTyp"],
                    dr["stepTypName"],
                    dr["resultBase"],
                    dr["resultCalculation"].ToString());
            }
        }


        private static DataTable Get_DtAdditionalResults()
        {
            // The table is widened to the shared column names before projecting, so missing
            // columns do not make ToTable fail.
            DataTable dt = dataManager.GetDtAdditionalresults();

            // !!! If resultcalculation already exists in the table, it will be erased!!!
            dt.AddColumnsIfNotExist(ResultEditor.columnNames);
            // ToTable keeps only the shared columns, in the order of ResultEditor.columnNames.
            dt = dt.DefaultView.ToTable(false, ResultEditor.columnNames);

            foreach (DataRow dr in dt.Rows)
            {
                // Only free mode keeps a calculation text; other modes have it emptied.
                if (dr["resultCalculationMode"].ToString() != "free")
                {
                    dr["resultCalculation"] = string.Empty;
                }
            }
            return dt;

        }


        private static DataTable Get_DtAdditionalResultsCoal()
        {
            DataTable dt = dataManager.GetDtStep();

            dt.AddColumnsIfNotExist(ResultEditor.columnNames);


            // The Any check keeps CopyToDataTable from running on an empty sequence, where it
            // would throw; non-coal methods never take this branch.
            if (dt.AsEnumerable().Any(row => row.Field<long>("result") > 0) && dataManager.IsMethodTypCoal())
            {
                return dt.AsEnumerable().Where(row => row.Field<long>("result") > 0).CopyToDataTable().DefaultView.ToTable(false, ResultEditor.columnNames);
            }
            else
            {
                // Clone copies the schema without rows, giving an empty table with the same
                // columns, so AddResults adds nothing.
                return dt.Clone().DefaultView.ToTable(false, ResultEditor.columnNames);
            }
        }



        private static void Set_CellStyle()
        {
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            // Only the calculation column sizes to its content; the others keep the widths given
            // when they were added.
            dgv.Columns["resultCalculation"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgv.ColumnHeadersDefaultCellStyle.Padding = new Padding(5, 0, 0, 0);

            dgv.NotSortable();
        }



        private static void Refresh_SplitterDistance(ref SplitContainer splitContainer)
        {
            int dgvWeith = 0;
            foreach (DataGridViewColumn column in dgv.Columns) { dgvWeith += column.Width; }
            // The splitter sits 50 pixels past the summed column widths; columns of 80, 220 and
            // 130 give a distance of 480.
            splitContainer.SplitterDistance = dgvWeith + 50;
        }


        public static DataTable Get_DataTable()
        {
            DataTable dt;
            try
            {
                // Cells are normalised before the rows are read, so cleared values and read-only
                // states are what get exported.
                Refresh_DgvCells();
                dt = Get_DtDgv();
            }
            catch (Exception e)
            {
                // On failure an empty table is returned, still named below, so callers always
                // receive a table.
                dt = new DataTable("");
                LogError(e, "An error occurred while refreshing the additional results editor datatable.");
            }

            dt.TableName = "dtAdditionalResult";
            return dt;
        }


        private static void Refresh_DgvCells()
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // Both cells are locked first and then unlocked again by the mode checks below.
                row.Cells["resultBase"].ReadOnly = true;
                row.Cells["resultCalculation"].ReadOnly = true;

                string resultCalculationMode = row.Cells["resultCalculationMode"]?.Value?.ToString();

                // all residues calculations
                if (resultCalculationMode == "residue" || resultCalculationMode == "loss")
                {
                    // Residue and loss rows choose a base and drop any free calculation text.
                    row.Cells["resultBase"].ReadOnly = false;
                    row.Cells["resultCalculation"].Value = "";
                }

                // free calculations
                DataGridViewComboBoxCell cb = row.Cells["stepTypName"] as DataGridViewComboBoxCell;
                if (resultCalculationMode == "free")
                {
                    // Free rows type their own calculation, so the base is cleared and the step
                    // type combo is emptied and locked.
                    row.Cells["resultCalculation"].ReadOnly = false;
                    row.Cells["resultBase"].Value = "";
                    cb.Value = null;
                    cb.ReadOnly = true;
                }
                else
                {
                    cb.ReadOnly = false;
                }

                // Coalresults are organized with reference to stepTyp
                if (dataManager.IsMethodTypCoal())
                {
                    // the step in coalmethods is not selectable.
                    // just for coloring the resulteditor cell structure.
                    string stepTyp = Coal.MapStepNameToTyp(row.Cells["stepTypName"]?.Value?.ToString());
                    // For coal, the step type is derived from the chosen step name and the step
                    // number is looked up from that type, so the user never picks stepNr directly.
                    row.Cells["stepTyp"].Value = stepTyp;
                    row.Cells["stepNr"].Value = Coal.GetStepNr(stepTyp, dataManager).ToString();
                }
            }
        }

        // gets data from the selected and complete rows
        private static DataTable Get_DtDgv()
        {
            DataTable dt = new DataTable();

            //Take all column names from the dgv
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                // Columns follow grid order so that each cell can be copied by its column index
                // below.
                dt.Columns.Add(dgv.Columns[i].Name);
            }

            //Take all rows from the dgv
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // Unselected rows, including the blank padding rows, are never exported.
                if ((bool)row.Cells["selected"].Value == true)
                {
                    string step = row.Cells["stepNr"]?.Value?.ToString();
                    string resultName = row.Cells["resultName"]?.Value?.ToString();
                    string resultUnit = row.Cells["resultUnit"]?.Value?.ToString();
                    string resultBase = row.Cells["resultBase"]?.Value?.ToString();
                    string resultCalculation = row.Cells["resultCalculation"]?.Value?.ToString();
                    string resultCalculationMode = row.Cells["resultCalculationMode"]?.Value?.ToString();

                    bool okInsert = false;
                    bool resultCalculationMode_isFree = resultCalculationMode == "free";
                    // Free mode needs neither a step nor a unit; every other mode needs both.
                    bool stepNrNotEmpty = resultCalculationMode_isFree || !string.IsNullOrWhiteSpace(step);
                    bool resultUnitNotEmpty = resultCalculationMode_isFree || !string.IsNullOrWhiteSpace(resultUnit);
                    bool resultNameNotEmpty = !string.IsNullOrWhiteSpace(resultName);

                    if (stepNrNotEmpty && resultUnitNotEmpty && resultNameNotEmpty) 
                    {
                        switch (resultCalculationMode)
                        {
                            case "residue":
                                // A residue in grams needs no base, so the base is forced empty; a
                                // residue in % with an empty base is skipped.
                                if (resultUnit == "g")
                                {
                                    // Set resultBase to empty (if it was in edit modus), otherwise this row will be omitted.
                                    row.Cells["resultBase"].Value = "";
                                    row.Cells["resultBase"].ReadOnly = true;
                                    okInsert = true;
                                    break;
                                }
                                else if (string.IsNullOrEmpty(resultBase))
                                {
                                    break;
                                }
                                else
                                {
                                    okInsert = true;
                                    break;
                                }
                            // Loss rows are exported only with a base chosen.
                            case "loss":
                                if (string.IsNullOrEmpty(resultBase))
                                {
                                    break;
                                }
                                else
                                {
                                    okInsert = true;
                                    break;
                                }
                            case "free":
                                // Free rows are exported only with a calculation text.
                                if (!string.IsNullOrEmpty(resultCalculation))
                                {
                                    okInsert = true;
                                    break;
                                }
                                break;
                            // An empty or unknown mode never sets okInsert, so such rows are
                            // dropped.
                            default:
                                break;
                        }
                    }

                    if (okInsert)
                    {
                        DataRow dr = dt.NewRow();
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            // All cells are copied, including the selected flag and columns the
                            // user does not see.
                            dr[cell.ColumnIndex] = cell.Value;
                        }
                        dt.Rows.Add(dr);
                    }
                }
            }
            return dt;
        }



        // get the maximum of steps currently measured
        private static long GetStepCnt()
        {
            // Null steps are skipped by Max; with no non-null step it returns null and .Value
            // throws, which Refresh logs.
            return dataManager.GetDtMeasurement().AsEnumerable().Select(row => row.Field<long?>("step")).Max().Value;
        }

        private static List<string> GetResultBaseSelection()
        {
            List<string> selection = new List<string>() { "" };

            // different handling due to bettter readability
            if (dataManager.IsMethodTypCoal())
            {
                // Each second-stage coal step type offers one base name, shown only when that step
                // type is present.
                Dictionary<Coal.StepTyp, string> tmpKv = new Dictionary<Coal.StepTyp, string>()
                {
                    { Coal.StepTyp.MOISTURE_2, "initial" },
                    { Coal.StepTyp.VOLATILE_2, "drymass" },
                    { Coal.StepTyp.ASH_2, "ash" },
                };

                List<string> stepTypList = GetStepTypSelection();

                // Keys are cast to int and then to string to compare with the stepTyp strings from
                // GetStepTypSelection.
                selection.AddRange(tmpKv.Where(kv => stepTypList.Contains(((int)kv.Key).ToString())).Select(kv => kv.Value));

            }
            else
            {
                int stepCnt = (int)GetStepCnt();
                selection.Add("initial");
                // With three measured steps the choices are "", "initial", "W1", "W2" and "W3".
                selection.AddRange(Enumerable.Range(1, stepCnt).Select(i => $"W{i}"));
            }
            return selection;
        }

        private static List<string> GetStepSelection()
        {
            // Step numbers are read as strings, and an empty entry is put first so a row can have
            // no step.
            List<string> selection = dataManager.GetDtStep().AsEnumerable().Select(row => row["stepNr"].ToString()).ToList();
            selection.Insert(0, "");
            
            return selection;
        }


        private static List<string> GetStepTypNameSelection()
        {
            List<string> stepTypList = GetStepTypSelection();
            List<string> selection = new List<string>();
            selection.Add("");
            foreach (string item in stepTypList)
            {
                // Names follow the same order as the filtered step types, after one empty entry.
                selection.Add(Coal.MapStepTypToName(item));
            }
            return selection;
        }


        private static List<string> GetStepTypSelection()
        {
            List<string> selection =
                dataManager.GetDtStep().AsEnumerable()
                .Where(row =>
                {
                    // Each filter drops one first-stage step type; rows whose stepTyp does not
                    // parse as an int are dropped as well.
                    return int.TryParse(row["stepTyp"]?.ToString(), out int result) && !(result == (int)Coal.StepTyp.MOISTURE_1);
                })
                .Where(row =>
                {
                    return int.TryParse(row["stepTyp"]?.ToString(), out int result) && !(result == (int)Coal.StepTyp.VOLATILE_0);
                })
                .Where(row =>
                {
                    return int.TryParse(row["stepTyp"]?.ToString(), out int result) && !(result == (int)Coal.StepTyp.VOLATILE_1);
                })
                .Where(row =>
                {
                    return int.TryParse(row["stepTyp"]?.ToString(), out int result) && !(result == (int)Coal.StepTyp.ASH_1);
                })
                .Select(row => row["stepTyp"].ToString())
                .ToList();

            return selection;
        }


    }
}
