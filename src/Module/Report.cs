/*
 * Builds and previews a print report for the current measurement by gathering up to eleven
 * DataTables into one DataSet, deriving band-visibility flags from them and copying the on-screen
 * chart into the report. Initialize must run first, because Create and the table builders read the
 * shared chartControl and dataManager fields. Create calls GetDsReport, which runs each builder
 * through TryAddTable so that a failing or null table is left out. RefreshParameters then sets the
 * public has_* flags from the tables that were added. The flags are static and keep the values
 * from the most recent Create.
 */
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System;
using System.Data;
using System.Windows.Forms;
using prepDATA20.Module.DataGrid;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    internal static class Report
    {
        /// <summary>
        /// Set by Initialize and read by Is_Data_Available, Create and the measurement-info
        /// builder; while it is null, GetDsReport yields an empty DataSet.
        /// </summary>
        private static DataManager dataManager;
        /// <summary>
        /// Rebuilt on each Create and read by RefreshParameters, so it holds the tables of the last
        /// report.
        /// </summary>
        private static DataSet dsReport;
        /// <summary>
        /// Supplies the chart that is copied into the report and the legend check state used to
        /// filter result rows.
        /// </summary>
        private static ChartControl chartControl;

        /// <summary>
        /// Set by RefreshParameters from row 0 of dtReportMethodinfo; it is false whenever that
        /// table is missing or has no rows.
        /// </summary>
        public static bool has_checkweigher;
        public static bool has_checkweigherTolerancePercent;
        /// <summary>
        /// Each detail-band flag is true only when its matching table exists in dsReport and has at
        /// least one row.
        /// </summary>
        public static bool has_detailband_statistic;
        public static bool has_detailband_additionalresult;
        public static bool has_detailband_interruption;
        public static bool has_detailband_blackout;
        public static bool has_detailband_volatilecorrection;
        public static bool has_detailband_weighinginlistinfo;

        private static void PrintingSystem_EditingFieldChanged(object sender, EditingFieldEventArgs e)
        {
            switch (e.EditingField.ID)
            {
                case "noteText":
                    string noteText = e.EditingField.EditValue.ToString();
                    break;
                case "pageHeaderText":
                    string pageHeaderText = e.EditingField.EditValue.ToString();
                    break;
            }
        }

        /// <summary>
        /// Stores both references for later Create calls; the ref parameters are only read, so the
        /// caller's variables are not changed.
        /// </summary>
        public static void Initialize(ref ChartControl _chartControl, ref DataManager _dataManager)
        {
            chartControl = _chartControl;
            dataManager  = _dataManager;
        }

        public static void Create()
        {
            // An empty DataSet means either no measurement or method id is available or every
            // builder failed or returned null; in both cases the user is told and no preview
            // opens.
            dsReport = GetDsReport();

            if (dsReport.Tables.Count == 0)
            {
                MessageBox.Show("There is no data to create a report.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Must follow GetDsReport, because the flags are derived from the tables that were
            // just placed in dsReport.
            RefreshParameters();

            XtraReport xtraReport = new XtraReport();
            xtraReport.SetResultNameHeader(dataManager.IsMethodTypCoal() ? "ASTM Result" : "Method Result");
            xtraReport.RequestParameters = false;
            xtraReport.DataSource        = dsReport;
            xtraReport.DataMember        = "dsXtraReport";

            // Labels are switched off on the live chart's own series before the copy, so the
            // on-screen chart loses its labels as well.
            foreach (Series series in chartControl.Series)
                series.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;

            ((IChartContainer)xtraReport.xrChart).Chart.Assign(((IChartContainer)chartControl).Chart);
            // The Assign call above copies the whole chart setup into the report chart; only the
            // copy then has its legend hidden.
            xtraReport.xrChart.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;

            ReportPrintTool reportPrintTool = new ReportPrintTool(xtraReport, false);
            reportPrintTool.PreviewForm.Text                        = "Report";
            // Edits made in the preview's editing fields raise EditingFieldChanged and are routed
            // to PrintingSystem_EditingFieldChanged.
            reportPrintTool.PrintingSystem.EditingFieldChanged     += PrintingSystem_EditingFieldChanged;
            reportPrintTool.ShowPreview();
        }

        private static DataSet GetDsReport()
        {
            // The DataSet is returned even when it is empty, and Create treats that as having no
            // data.
            DataSet ds = new DataSet("dsReport");

            if (!Is_Data_Available()) return ds;

            // Jeden Tabellen-Builder einzeln kapseln – eine fehlgeschlagene
            // Tabelle lässt alle anderen weiterhin im Report erscheinen.
            TryAddTable(ds, GetDtReportMeasurementinfo,   $"{nameof(GetDtReportMeasurementinfo)}");
            TryAddTable(ds, GetDtReportMethodinfo,        $"{nameof(GetDtReportMethodinfo)}");
            TryAddTable(ds, GetDtReportStep,              $"{nameof(GetDtReportStep)}");
            TryAddTable(ds, GetDtReportStepResult,        $"{nameof(GetDtReportStepResult)}");
            TryAddTable(ds, GetDtReportResult,            $"{nameof(GetDtReportResult)}");
            TryAddTable(ds, GetDtReportAdditionalResult,  $"{nameof(GetDtReportAdditionalResult)}");
            TryAddTable(ds, GetDtReportMeasurementstop,   $"{nameof(GetDtReportMeasurementstop)}");
            TryAddTable(ds, GetDtReportPowerblackout,     $"{nameof(GetDtReportPowerblackout)}");
            TryAddTable(ds, GetDtReportStatistic,         $"{nameof(GetDtReportStatistic)}");
            TryAddTable(ds, GetDtReportVolatilecorrection,$"{nameof(GetDtReportVolatilecorrection)}");
            TryAddTable(ds, GetDtReportWeighinginlistinfo,$"{nameof(GetDtReportWeighinginlistinfo)}");

            return ds;
        }

        /// <summary>
        /// A null result adds nothing, and any exception is logged under builderName. Adding a
        /// table whose name is already in the DataSet also throws here and is logged in the same
        /// way.
        /// </summary>
        private static void TryAddTable(DataSet ds, Func<DataTable> tableFactory, string builderName)
        {
            try
            {
                DataTable dt = tableFactory();
                if (dt != null) ds.Tables.Add(dt);
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex,
                    "An error occurred while loading the report datatable '{0}'.", builderName);
            }
        }

        /// <summary>
        /// Both ids must be present; otherwise no builder runs at all.
        /// </summary>
        private static bool Is_Data_Available()
        {
            return dataManager != null
                && dataManager.Get_MeasurmentId() != null
                && dataManager.Get_MethodId()     != null;
        }

        /// <summary>
        /// Tables[name] returns null for a missing table, and the lifted comparison null &gt; 0 is
        /// false, so a missing table counts as empty. The checkweigher flag is true when the
        /// checkweigher text in row 0 contains "On", and the tolerance flag is true when the
        /// tolerance text in row 0 contains "percent".
        /// </summary>
        private static void RefreshParameters()
        {
            has_checkweigher = dsReport.Tables["dtReportMethodinfo"]?.Rows.Count > 0 &&
                dsReport.Tables["dtReportMethodinfo"]?.Rows[0]?["checkweigher"]?.ToString().Contains("On") == true;

            has_checkweigherTolerancePercent = dsReport.Tables["dtReportMethodinfo"]?.Rows.Count > 0 &&
                dsReport.Tables["dtReportMethodinfo"]?.Rows[0]?["tolerance"]?.ToString().Contains("percent") == true;

            has_detailband_statistic          = dsReport.Tables["dtReportStatistic"]?.Rows.Count > 0;
            has_detailband_additionalresult   = dsReport.Tables["dtReportAdditionalresult"]?.Rows.Count > 0;
            has_detailband_interruption        = dsReport.Tables["dtReportMeasurementstop"]?.Rows.Count > 0;
            has_detailband_blackout            = dsReport.Tables["dtReportPowerblackout"]?.Rows.Count > 0;
            has_detailband_volatilecorrection  = dsReport.Tables["dtReportVolatilecorrection"]?.Rows.Count > 0;
            has_detailband_weighinginlistinfo  = dsReport.Tables["dtReportWeighinginlistinfo"]?.Rows.Count > 0;
        }

        /// <summary>
        /// Each of these wrappers takes a module's report table and renames it to a fixed name
        /// within dsReport; RefreshParameters reads several of these names back.
        /// </summary>
        private static DataTable GetDtReportMethodinfo()
        {
            return MethodInfo.GetDtReport().SetTableName("dtReportMethodinfo");
        }

        private static DataTable GetDtReportStep()
        {
            return Method.GetDtReport().SetTableName("dtReportStep");
        }

        private static DataTable GetDtReportStepResult()
        {
            return ResultEditor.GetDtReport().SetTableName("dtReportStepresult");
        }

        private static DataTable GetDtReportStatistic()
        {
            return Statistic.GetDtReport().SetTableName("dtReportStatistic");
        }

        private static DataTable GetDtReportAdditionalResult()
        {
            return ResultEditorAdditional.GetDtReport().SetTableName("dtReportAdditionalresult");
        }

        private static DataTable GetDtReportMeasurementstop()
        {
            return Measurementstop.GetDtReport().SetTableName("dtReportMeasurementstop");
        }

        private static DataTable GetDtReportPowerblackout()
        {
            return Powerblackout.GetDtReport().SetTableName("dtReportPowerblackout");
        }

        private static DataTable GetDtReportVolatilecorrection()
        {
            return Volatilecorrection.GetDtReport().SetTableName("dtReportVolatilecorrection");
        }

        private static DataTable GetDtReportWeighinginlistinfo()
        {
            return DataGrid.Weighinginlistinfo.GetDtReport().SetTableName("dtReportWeighinginlistinfo");
        }

        /// <summary>
        /// Builds the measurement header from row 0 only: Unix-second columns become local DateTime
        /// values, name columns are added and prepashId is split. A table without rows makes the
        /// indexing throw, and TryAddTable then drops it.
        /// </summary>
        private static DataTable GetDtReportMeasurementinfo()
        {
            DataTable dt = dataManager.GetDtMeasurementinformation();
            DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dt, true);

            dt.Columns.Add("samplelistName");
            dt.Columns.Add("methodName");
            dt.Columns.Add("prepashId1");
            dt.Columns.Add("prepashId2");
            dt.Columns.Add("prepashId3");

            dt.Rows[0]["samplelistName"] = dataManager.Get_SamplelistName();
            dt.Rows[0]["methodName"]     = dataManager.Get_MethodName();

            // prepashId must hold at least three ';'-separated parts. For example, "A;B;C" gives
            // prepashId1 = A, prepashId2 = B and prepashId3 = C; with fewer parts the indexing
            // throws and the whole table is dropped.
            string[] prepashIds = dt.Rows[0]["prepashId"].ToString().Split(';');
            dt.Rows[0]["prepashId1"] = prepashIds[0];
            dt.Rows[0]["prepashId2"] = prepashIds[1];
            dt.Rows[0]["prepashId3"] = prepashIds[2];

            // A time that converts back to zero or fewer Unix seconds is treated as unset, and its
            // column is removed from the table.
            if (DateTimeTools.Convert_LocalDateTime_To_UnixSeconds((DateTime)dt.Rows[0]["tempAdjustTime"]) <= 0)
                dt.Columns.Remove("tempAdjustTime");

            if (DateTimeTools.Convert_LocalDateTime_To_UnixSeconds((DateTime)dt.Rows[0]["balanceAdjustTime"]) <= 0)
                dt.Columns.Remove("balanceAdjustTime");

            // weighingInMode is rewritten into display text. "reuse" becomes, for example,
            // "reused, Analysis name: X, Checkweigher ignored" when checkweigherIgnor equals 1.
            // "extern" adds the external list name and "Yes" or "No" for plausibilityCheck, where
            // "0" gives "No". Any other value becomes "intern".
            if (dt.Rows[0]["weighingInMode"].ToString() == "reuse")
            {
                string analysisname    = DtTools.GetFieldValue<string>(dataManager.GetDtMeasurementinformation(), "reusedAnalysisname");
                string checkweigherIgn = DtTools.GetFieldValue<long>(dataManager.GetDtMeasurementinformation(), "checkweigherIgnor") == 1 ? ", Checkweigher ignored" : string.Empty;
                dt.Rows[0]["weighingInMode"] = "reused, Analysis name: " + analysisname + checkweigherIgn;
            }
            else if (dt.Rows[0]["weighingInMode"].ToString() == "extern")
            {
                string listname    = DtTools.GetFieldValue<string>(dataManager.GetDtAdditionalweighingininfo(), "name");
                string plausibility = dt.Rows[0]["plausibilityCheck"].ToString() == "0" ? "No" : "Yes";
                dt.Rows[0]["weighingInMode"] = "extern, External weighing list: " + listname + ", Plausibility check: " + plausibility;
            }
            else
            {
                dt.Rows[0]["weighingInMode"] = "intern";
            }

            dt.TableName = "dtReportMeasurementinfo";
            // A copy is returned, so the report holds its own table instance.
            return dt.Copy();
        }

        /// <summary>
        /// Result rows are filtered by the series checked in the chart legend, so only series shown
        /// there reach the report; RefreshParameters sets no flag from this table.
        /// </summary>
        private static DataTable GetDtReportResult()
        {
            DataTable dt = Result.GetDtReport();
            dt.TableName = "dtReportResult";
            SeriesCollection series = chartControl.Series;
            DtTools.FilterRows_CheckedInLegend(in series, in dt);
            return dt.Copy();
        }
    }
}
