using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using prepDATA20.Module;

namespace prepDATA20
{
    /// <summary>
    /// The analysis report. Report.Create sets its DataSource to the DataSet of dtReport* tables
    /// and copies the main window's chart into xrChart. The two info tables show fixed fields; the
    /// grid tables are shown with all their columns, so their detail reports are added here. The
    /// optional ones print only when Report has set their flag.
    /// </summary>
    public partial class XtraReport : DevExpress.XtraReports.UI.XtraReport
    {
        private static readonly Font captionFont = new Font("Arial", 10F, FontStyle.Bold);
        private static readonly Font boldFont    = new Font("Arial", 8F, FontStyle.Bold);
        private readonly XRLabel xrLabelResultHeader;

        public XtraReport()
        {
            InitializeComponent();

            AddInfoRows(xrTableMeasurementinfoLeft,
                "Analysis", "[measurementName]", "Start", "[startDate]", "End", "[endDate]", "User", "[user]",
                "Sample List", "[samplelistName]", "Method", "[methodName]", "Weighing-in", "[weighingInMode]");
            AddInfoRows(xrTableMeasurementinfoRight,
                "ID #1", "[prepashId1]", "ID #2", "[prepashId2]", "ID #3", "[prepashId3]",
                "prepASH Type", "[prepashType]", "prepASH S/N", "[prepashSerialnr]", "prepASH Software", "[prepashSoftware]",
                "Balance Model", "[balanceModel]", "Balance S/N", "[balanceSerialnr]", "Balance Software", "[balanceSoftware]",
                "Temp. Adjustment", "[tempAdjustTime], [tempAdjustUser]", "Balance Adjustment", "[balanceAdjustTime], [balanceAdjustUser]");
            AddInfoRows(xrTableMethodinfo,
                "Method Name", "[methodName]", "Author", "[author]", "Creation Date", "[creationDate]", "Typ", "[methodTyp]",
                "Checkweigher", "[checkweigher]", "Checkweigher Nominal", "[nominalValue]", "Tolerance +", "[tolerance+]",
                "Tolerance -", "[tolerance-]", "Fan Running at", "[exhaustionStartTemperature]", "Cover Open at", "[openingTemperature]",
                "Cover Closing at", "[closingTemperature]", "Accustic Signal", "[acousticSignal]");

            // Level sets the order: measurement info 0, method info 1, chart 3 (designer).
            AddTableReport(2, "dtReportStep", "Method Steps", null);
            xrLabelResultHeader = AddTableReport(4, "dtReportResult", "Result", null);
            AddTableReport(5, "dtReportStepresult", "Step Results", null);
            AddTableReport(6, "dtReportAdditionalresult", "Additional Results", () => Report.has_detailband_additionalresult);
            AddTableReport(7, "dtReportStatistic", "Statistic", () => Report.has_detailband_statistic);
            AddTableReport(8, "dtReportVolatilecorrection", "Volatile Correction", () => Report.has_detailband_volatilecorrection);
            AddTableReport(9, "dtReportWeighinginlistinfo", "Weighing-in List", () => Report.has_detailband_weighinginlistinfo);
            AddTableReport(10, "dtReportMeasurementstop", "Interruptions", () => Report.has_detailband_interruption);
            AddTableReport(11, "dtReportPowerblackout", "Power Blackouts", () => Report.has_detailband_blackout);
        }

        public void SetResultNameHeader(string text)
        {
            xrLabelResultHeader.Text = text;
        }

        /// <summary>
        /// One row per caption/value pair. The row's Tag is the first field of its value, whose
        /// column decides whether the row is shown.
        /// </summary>
        private static void AddInfoRows(XRTable table, params string[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
                table.Rows.Add(new XRTableRow
                {
                    HeightF = 16F,
                    Tag     = pairs[i + 1].Substring(1, pairs[i + 1].IndexOf(']') - 1),
                    Cells   = { new XRTableCell { Text = pairs[i], Font = boldFont }, new XRTableCell { Text = pairs[i + 1], Weight = 1.6D } }
                });
        }

        /// <summary>
        /// A row is hidden when its table lacks the column: Report removes the unset adjustment
        /// times, and MethodInfo keeps only the checkweigher limits of the method's mode.
        /// </summary>
        private void xrTableInfo_BeforePrint(object sender, CancelEventArgs e)
        {
            XtraReportBase band = sender == xrTableMethodinfo ? DetailReportMethodinfo : DetailReportMeasurementinfo;
            foreach (XRTableRow row in ((XRTable)sender).Rows)
            {
                row.Visible = band.GetCurrentColumnValue((string)row.Tag) != null;
                switch ((string)row.Tag)
                {
                    case "nominalValue":
                    case "tolerance-":
                        row.Visible &= Report.has_checkweigher;
                        break;
                    case "tolerance+":
                        // Percent mode has one symmetric tolerance.
                        row.Visible &= Report.has_checkweigher;
                        row.Cells[0].Text = Report.has_checkweigherTolerancePercent ? "Tolerance" : "Tolerance +";
                        break;
                }
            }
        }

        /// <summary>
        /// Adds a detail report for one table: a caption and the column names in its group header,
        /// a table row per data row. The cells follow the table's columns when the band starts.
        /// Returns the caption label.
        /// </summary>
        private XRLabel AddTableReport(int level, string dataMember, string caption, Func<bool> show)
        {
            var captionLabel = new XRLabel  { Text = caption, Font = captionFont, LocationF = new PointF(0F, 8F), SizeF = new SizeF(727F, 20F) };
            var header       = new XRTable  { Font = boldFont, BackColor = Color.Gainsboro, LocationF = new PointF(0F, 30F), SizeF = new SizeF(727F, 16F) };
            var detail       = new XRTable  { SizeF = new SizeF(727F, 16F) };
            header.Rows.Add(new XRTableRow { HeightF = 16F });
            detail.Rows.Add(new XRTableRow { HeightF = 16F });

            var groupHeader = new GroupHeaderBand { HeightF = 46F, RepeatEveryPage = true, GroupUnion = GroupUnion.WithFirstDetail };
            groupHeader.Controls.AddRange(new XRControl[] { captionLabel, header });
            var detailBand = new DetailBand { HeightF = 16F };
            detailBand.Controls.Add(detail);

            var band = new DetailReportBand { Level = level, DataMember = dataMember, Name = "DetailReport" + dataMember.Substring(8) };
            band.Bands.AddRange(new Band[] { groupHeader, detailBand });
            band.BeforePrint += (sender, e) =>
            {
                e.Cancel = show?.Invoke() == false;
                SetColumns((DataSource as DataSet)?.Tables[dataMember], header.Rows[0], detail.Rows[0]);
            };
            Bands.Add(band);
            return captionLabel;
        }

        /// <summary>
        /// One header and one detail cell per column, weighted by the column's longest line (4 to
        /// 40 characters); the detail cell shows the column's field.
        /// </summary>
        private static void SetColumns(DataTable dt, XRTableRow header, XRTableRow detail)
        {
            header.Cells.Clear();
            detail.Cells.Clear();
            if (dt == null)
                return;

            foreach (DataColumn column in dt.Columns)
            {
                int length = dt.Rows.Cast<DataRow>()
                    .SelectMany(row => Convert.ToString(row[column]).Split('\n'))
                    .Select(line => line.Length)
                    .Append(column.ColumnName.Length)
                    .Max();
                double weight = Math.Min(40, Math.Max(4, length));
                header.Cells.Add(new XRTableCell { Text = column.ColumnName, Weight = weight, Borders = BorderSide.All });
                detail.Cells.Add(new XRTableCell { Text = "[" + column.ColumnName + "]", Weight = weight, Borders = BorderSide.All });
            }
        }
    }
}
