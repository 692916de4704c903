/*
 * Exports the current measurement session to an .xlsx workbook, writing one worksheet for each
 * source table that has rows. Export first checks that the shared DataManager holds a measurement
 * and a method, then asks the user for a target file. It builds a DataSet from the module-level
 * GetDtExcel sources and streams each table into a sheet through the DevExpress exporter. The
 * stream, document and file name are instance fields: OpenFile sets the stream and file name,
 * ExportData sets the document, and the sheet writers read them, so Export must call these steps
 * in that order. The DataManager and the built DataSet are static, so every instance uses the
 * manager passed to the most recent constructor.
 */
using DevExpress.Export;
using DevExpress.Export.Xl;
using prepDATA20.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    class ExportXLS
    {
        /// <summary>
        /// A new exporter is created on each ExportData call.
        /// </summary>
        IXlExporter exporter;
        /// <summary>
        /// Assigned inside ExportData's using block and disposed there; the sheet writers depend on
        /// it being open, so they only work when called from ExportDataTables.
        /// </summary>
        IXlDocument document;
        /// <summary>
        /// Opened by OpenFile, written through the document, and closed and set back to null by
        /// CloseExportStream.
        /// </summary>
        Stream stream;
        /// <summary>
        /// Full path of the chosen file, kept so the workbook can be launched after a successful
        /// export.
        /// </summary>
        string fileName;
        /// <summary>
        /// Static and set by the constructor, so a later instance replaces it for all instances;
        /// the static table generators read it directly.
        /// </summary>
        private static DataManager dataManager;
        /// <summary>
        /// Rebuilt by GetDsExportXls on each export; the order in which tables are added is the
        /// order of the worksheets.
        /// </summary>
        static DataSet dsExportXls;

        // ================================================================================
        // Main Entry Point
        public ExportXLS(ref DataManager refDataManager)
        {
            // Stores the reference in the static field, so each new ExportXLS replaces the manager
            // that every instance uses.
            dataManager = refDataManager;
        }

        /// <summary>
        /// Returns early, writing nothing, when the data check fails or no file was opened;
        /// otherwise it always closes the stream.
        /// </summary>
        public void Export()
        {
            if (!IsDataAvailable())
                return;

            if (!OpenFile(out stream))
                return;

            // Stays false when ExportData throws, so a failed export never offers to open the
            // partly written file.
            bool exportSucceeded = false;

            try
            {
                exportSucceeded = ExportData();
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while exporting to Excel.");
            }
            finally
            {
                // Closing runs in finally and before the prompt, so the file is flushed and
                // released even after an error, and before it is opened.
                CloseExportStream();
                if (exportSucceeded)
                    AskToOpenExportedFile();
            }
        }

        // ================================================================================
        // Core Export Workflow

        private static bool IsDataAvailable()
        {
            // The export needs both a measurement id and a method id; a missing manager or either
            // id counts as no data.
            if (dataManager == null || dataManager.Get_MeasurmentId() == null || dataManager.Get_MethodId() == null)
            {
                MessageBox.Show("There is no data to export.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private bool OpenFile(out Stream stream)
        {
            stream = null;
            try
            {
                var saveFileDialog = new SaveFileDialog
                {
                    Filter = "Excel files (*.xlsx)|*.xlsx",
                    FilterIndex = 1,
                    RestoreDirectory = true
                };

                // Cancelling the dialog leaves stream null and falls through to return false.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    stream = saveFileDialog.OpenFile();
                    if (stream != null)
                    {
                        // SaveFileDialog.OpenFile returns a FileStream, so the cast gives the full
                        // path of the chosen file.
                        fileName = ((FileStream)stream).Name;
                        return true;
                    }
                }
            }
            catch (IOException)
            {
                // Any IOException raised while opening is reported as the file being in use by
                // another application.
                MessageBox.Show("The selected file cannot be accessed because it is currently being used by another application.",
                                "File In Use", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while opening the file:\n\n" + ex.Message,
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// The DataSet is built before the document exists, so an exception from a table source
        /// leaves the stream empty. Disposing the document at the end of the using block completes
        /// the workbook in the stream.
        /// </summary>
        private bool ExportData()
        {
            GetDsExportXls();

            exporter = XlExport.CreateExporter(XlDocumentFormat.Xlsx);
            using (document = exporter.CreateDocument(stream))
            {
                ExportDataTables();
            }

            return true;
        }

        private void ExportDataTables()
        {
            // Sheets are written in DataSet order, which is the order set in GetDsExportXls.
            foreach (DataTable dt in dsExportXls.Tables)
            {
                bool showHeader = ShouldShowDataTableHeader(dt);
                Add_Worksheet_DataTable(dt, dt.TableName, showHeader);
            }
        }

        private bool ShouldShowDataTableHeader(DataTable dt)
        {
            // Returns false only for a table named MethodInfo; every other table gets its column
            // names written as the first row.
            return dt.TableName != "MethodInfo";
        }

        private void CloseExportStream()
        {
            if (stream != null)
            {
                stream.Close();
                // Setting the field to null makes a later call a no-op.
                stream = null;
            }
        }

        private void AskToOpenExportedFile()
        {
            if (MessageBox.Show("Do you want to open the file?", "Export to Excel",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                OpenExportedFile();
            }
        }

        private void OpenExportedFile()
        {
            System.Diagnostics.Process.Start(fileName);
        }

        // ================================================================================
        // Worksheet Export Logic

        private void Add_Worksheet_DataTable(DataTable dt, string sheetName, bool header)
        {
            // A null table is skipped, and no sheet is created for it.
            if (dt == null)
                return;

            // Column widths are set before any row is created; then the optional header row and
            // the data rows are appended in order.
            using (IXlSheet sheet = document.CreateSheet())
            {
                sheet.Name = sheetName;
                int[] maxColumnWidths = GetMaxColumnWidths(dt, header);
                SetColumnWidths(sheet, maxColumnWidths);

                // One formatting object is shared by all data cells of the sheet; header cells are
                // written without it.
                XlCellFormatting formatting = CreateCellFormatting(sheetName);

                if (header)
                    AddHeaderRow(sheet, dt);

                AddDataRows(sheet, dt, formatting);
            }
        }

        private int[] GetMaxColumnWidths(DataTable dt, bool header)
        {
            // Widths start at zero, so a column with no header whose values are all empty ends up
            // 2 characters wide after SetColumnWidths adds padding.
            int[] maxLengths = new int[dt.Columns.Count];

            if (header)
            {
                for (int col = 0; col < dt.Columns.Count; col++)
                    maxLengths[col] = dt.Columns[col].ColumnName.Length;
            }

            foreach (DataRow row in dt.Rows)
            {
                for (int col = 0; col < dt.Columns.Count; col++)
                {
                    // A DBNull value converts to an empty string and counts as length 0.
                    string value = row[col]?.ToString() ?? string.Empty;
                    // Values that contain a line break never widen the column, because they are
                    // shown wrapped. Example: header "Abc" (3), values "12345" and "a\nbbbbbbbb"
                    // give a width of 5.
                    if (!value.Contains('\r') && !value.Contains('\n'))
                        if (value.Length > maxLengths[col])
                            maxLengths[col] = value.Length;
                }
            }

            return maxLengths;
        }

        private void AddHeaderRow(IXlSheet sheet, DataTable dt)
        {
            using (IXlRow row = sheet.CreateRow())
            {
                foreach (DataColumn column in dt.Columns)
                {
                    using (IXlCell cell = row.CreateCell())
                    {
                        cell.Value = column.ColumnName;
                    }
                }
            }
        }

        private void AddDataRows(IXlSheet sheet, DataTable dt, XlCellFormatting formatting)
        {
            foreach (DataRow dataRow in dt.Rows)
            {
                using (IXlRow row = sheet.CreateRow())
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        using (IXlCell cell = row.CreateCell())
                        {
                            // Every value is written as text, so numbers and dates appear as
                            // strings in the workbook; DBNull becomes an empty string.
                            cell.Value = dataRow[i]?.ToString() ?? string.Empty;
                            cell.ApplyFormatting(formatting);
                        }
                    }
                }
            }
        }

        private XlCellFormatting CreateCellFormatting(string sheetName)
        {
            var formatting = new XlCellFormatting();
            formatting.Alignment = new XlCellAlignment();

            // Only sheets whose name contains "Statistic" wrap text; every sheet aligns cells to
            // the top, so multi-line cells line up with their neighbours.
            if (sheetName.Contains("Statistic"))
                formatting.Alignment.WrapText = true;

            formatting.Alignment.VerticalAlignment = XlVerticalAlignment.Top;
            return formatting;
        }

        private void SetColumnWidths(IXlSheet sheet, int[] maxColumnWidths)
        {
            for (int i = 0; i < maxColumnWidths.Length; i++)
            {
                // Columns are created in index order, so the i-th sheet column matches the table's
                // i-th column.
                using (var column = sheet.CreateColumn())
                {
                    // Adds two characters of padding: a longest value of 10 characters gives a
                    // width of 12.
                    column.WidthInCharacters = maxColumnWidths[i] + 2;
                }
            }
        }

        // ================================================================================
        // DataSet Construction

        private void GetDsExportXls()
        {
            // AddTable skips null or empty tables, so a sheet exists only when its source returns
            // rows. A true fourth argument turns the source's first row into the column names.
            dsExportXls = new DataSet();
            AddTable(dsExportXls, Get_DtDataInfo(), "Data Info");
            AddTable(dsExportXls, Get_DtDataTable(), "Data Table");
            AddTable(dsExportXls, Get_DtSamplelist(), "Sample List");
            AddTable(dsExportXls, Get_DtWeighinginlistInfo(), "Weighin-in List Info", true);
            AddTable(dsExportXls, Get_DtWeighinginlist(), "Weighin-in List");
            AddTable(dsExportXls, Get_DtMethodinfo(), "Method Info", true);
            AddTable(dsExportXls, Get_DtMethod(), "Method");
            AddTable(dsExportXls, Get_DtAstmCalibration(), "ASTM Calibration");
            AddTable(dsExportXls, Get_DtResultInfo(), "Result Info");
            AddTable(dsExportXls, Get_DtResult(), "Result");
            AddTable(dsExportXls, Get_DtStatistic(), "Statistic");
            AddTable(dsExportXls, Get_Powerblackout(), "Blackout");
            AddTable(dsExportXls, Get_Measurementstop(), "Interruption");
            AddTable(dsExportXls, Get_SystemInfo(), "System", true);
            AddTable(dsExportXls, Get_DtMeasurement(), "Measurements", false);
        }

        public static void AddTable(DataSet dataSet, DataTable table, string tableName, bool setFirstRowAsHeader = false)
        {
            // Null and empty tables are dropped here, so they produce no worksheet.
            if (table == null || table.Rows.Count == 0)
                return;

            if (setFirstRowAsHeader)
                DtTools.SetFirstRowAsHeader(table);

            // A blank name keeps the table's existing name. DataSet.Tables.Add throws if the name
            // is already used in this DataSet, or if the table belongs to another DataSet.
            if (!string.IsNullOrWhiteSpace(tableName))
                table.TableName = tableName;

            dataSet.Tables.Add(table);
        }

        // ================================================================================
        // DataTable Generators
        private static DataTable Get_DtDataInfo()
        {
            return DataInfo.Get_DataTable().Transpose();
        }

        private static DataTable Get_DtDataTable()
        {
            return Measurement.GetDtExcel();
        }

        private static DataTable Get_DtWeighinginlistInfo()
        {
            return DataGrid.Weighinginlistinfo.GetDtExcel();
        }

        private static DataTable Get_DtWeighinginlist()
        {
            return Weighinginlist.GetDtExcel();
        }

        private static DataTable Get_DtMethodinfo()
        {
            return MethodInfo.GetDtExcel();
        }

        private static DataTable Get_DtMethod()
        {
            return Method.GetDtExcel();
        }

        private static DataTable Get_DtResult()
        {
            return Result.GetDtExcel().SplitMultilineCells();
        }

        private static DataTable Get_DtStatistic()
        {
            return Statistic.GetDtExcel().SplitMultilineCells();
        }

        private static DataTable Get_Powerblackout()
        {
            return Powerblackout.GetDtExcel();
        }

        private static DataTable Get_Measurementstop()
        {
            return Measurementstop.GetDtExcel();
        }

        private static DataTable Get_SystemInfo()
        {
            return SystemInfo.GetDtExcel();
        }

        private static DataTable Get_DtAstmCalibration()
        {
            // Non-coal methods return null, so AddTable leaves out the ASTM Calibration sheet.
            if (!dataManager.IsMethodTypCoal())
                return null;

            DataTable dtCalibInfo = Calibrationinformation.GetDtExcel();
            DataTable dtVolatileCorrection = Volatilecorrection.GetDtExcel();

            // The combined table is dtCalibInfo, which is returned; dtVolatileCorrection is only a
            // source here.
            dtCalibInfo.AppendRowsByColumnIndex(dtVolatileCorrection);

            return dtCalibInfo;
        }

        private static DataTable Get_DtSamplelist()
        {
            DataTable dtSampleinfo = Samplelistinformation.GetDtExcel();
            DataTable dtSample = Samplelist.GetDtExcel();
            
            // The sample list is merged into dtSampleinfo, and only that table is returned.
            dtSampleinfo.AppendRowsByColumnIndex(dtSample);
            
            return dtSampleinfo;
        }

        private static DataTable Get_DtResultInfo()
        {
            DataTable dtResultEditor = ResultEditor.GetDtExcel();
            DataTable dtResultEditorAdditional = ResultEditorAdditional.GetDtExcel();

            // Both sources may be null or empty.
            bool hasEditorData = dtResultEditor != null && dtResultEditor.Rows.Count > 0;
            bool hasAdditional = dtResultEditorAdditional != null && dtResultEditorAdditional.Rows.Count > 0;

            // If neither table has rows, null drops the sheet. If only the additional table has
            // rows, it is used alone. If both have rows, the additional rows are appended to the
            // editor table.
            if (!hasEditorData)
            {
                if (!hasAdditional)
                    return null;

                dtResultEditor = dtResultEditorAdditional;
            }
            else if (hasAdditional)
            {
                dtResultEditor.AppendRowsByColumnIndex(dtResultEditorAdditional);
            }

            foreach (DataRow row in dtResultEditor.Rows)
            {
                // Only the exact texts "True" and "False" in the first column are replaced by
                // checkbox symbols; any other value is left unchanged.
                switch (row[0]?.ToString())
                {
                    case "True":
                        row[0] = '☑';  // U+2611
                        break;
                    case "False":
                        row[0] = '☐';  // U+2610
                        break;
                }
            }

            return dtResultEditor;
        }

        private static DataTable Get_DtMeasurement()
        {
            DataTable res;
            try
            {
                #region Select Columns

                // ToTable(false, ...) keeps only the listed columns, in this order, and keeps
                // duplicate rows; a listed name that is missing throws and lands in the catch.
                DataTable dt = dataManager.GetDtMeasurement().DefaultView.ToTable(false,
              new string[] { "measurementTime", "position", "temp", "step", "net", "autostop", "gasflow", "gastype", });

                #endregion

                #region Cloned And Convert Table With Only Strings

                DtTools.Convert_Seconds_To_TimeSpan(ref dt);

                res = DtTools.GetCloneWithColumnsOfDataTypeString(dt);

                for (int i = 0; i < res.Rows.Count; i++)
                {
                    // A position of "0" is shown as "R"; every other position keeps its value.
                    res.Rows[i]["position"] = res.Rows[i]["position"].ToString() == "0" ? "R" : res.Rows[i]["position"];
                }
                #endregion

                #region Overwrite Header

                // Columns are renamed after the position loop, which still looks them up by their
                // source names.
                res.Columns["measurementTime"].ColumnName = "Time [hh:mm:ss]";
                res.Columns["position"].ColumnName = "Pos.";
                res.Columns["temp"].ColumnName = "Temp [°C]";
                res.Columns["step"].ColumnName = "Step";
                res.Columns["net"].ColumnName = "Weight [g]";
                res.Columns["autostop"].ColumnName = "Autostop";
                res.Columns["gasflow"].ColumnName = "Gas Flow [l/m]";
                res.Columns["gastype"].ColumnName = "Gas";

                #endregion
            }

            catch (Exception ex)
            {
                // Any failure yields an empty table, which AddTable skips, so the remaining sheets
                // are still exported.
                res = new DataTable();
                SessionLogger.LogError(ex, "An error occurred while loading the measurement datatable.");
            }
            return res;
        }

    }
}
