namespace prepDATA20
{
    partial class XtraReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            this.pageHeaderBand = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.xrLabelPageHeader = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLinePageHeader = new DevExpress.XtraReports.UI.XRLine();
            this.reportHeaderBand = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.xrLabelTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.detailBand = new DevExpress.XtraReports.UI.DetailBand();
            this.DetailReportMeasurementinfo = new DevExpress.XtraReports.UI.DetailReportBand();
            this.groupHeaderMeasurementinfo = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrLabelMeasurementinfo = new DevExpress.XtraReports.UI.XRLabel();
            this.detailMeasurementinfo = new DevExpress.XtraReports.UI.DetailBand();
            this.xrTableMeasurementinfoLeft = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableMeasurementinfoRight = new DevExpress.XtraReports.UI.XRTable();
            this.DetailReportMethodinfo = new DevExpress.XtraReports.UI.DetailReportBand();
            this.groupHeaderMethodinfo = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrLabelMethodinfo = new DevExpress.XtraReports.UI.XRLabel();
            this.detailMethodinfo = new DevExpress.XtraReports.UI.DetailBand();
            this.xrTableMethodinfo = new DevExpress.XtraReports.UI.XRTable();
            this.DetailReportChart = new DevExpress.XtraReports.UI.DetailReportBand();
            this.detailChart = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabelChart = new DevExpress.XtraReports.UI.XRLabel();
            this.xrChart = new DevExpress.XtraReports.UI.XRChart();
            this.reportFooterBand = new DevExpress.XtraReports.UI.ReportFooterBand();
            this.xrLabelNoteCaption = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelNote = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelSignature = new DevExpress.XtraReports.UI.XRLabel();
            this.pageFooterBand = new DevExpress.XtraReports.UI.PageFooterBand();
            this.xrPageInfoDate = new DevExpress.XtraReports.UI.XRPageInfo();
            this.xrPageInfoPage = new DevExpress.XtraReports.UI.XRPageInfo();
            // 
            // pageHeaderBand
            // 
            this.pageHeaderBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelPageHeader,
            this.xrLinePageHeader});
            this.pageHeaderBand.HeightF = 32F;
            this.pageHeaderBand.Name = "pageHeaderBand";
            // 
            // xrLabelPageHeader
            // 
            this.xrLabelPageHeader.EditOptions.Enabled = true;
            this.xrLabelPageHeader.EditOptions.ID = "pageHeaderText";
            this.xrLabelPageHeader.LocationF = new System.Drawing.PointF(0F, 0F);
            this.xrLabelPageHeader.Name = "xrLabelPageHeader";
            this.xrLabelPageHeader.SizeF = new System.Drawing.SizeF(727F, 22F);
            this.xrLabelPageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLinePageHeader
            // 
            this.xrLinePageHeader.LocationF = new System.Drawing.PointF(0F, 24F);
            this.xrLinePageHeader.Name = "xrLinePageHeader";
            this.xrLinePageHeader.SizeF = new System.Drawing.SizeF(727F, 4F);
            // 
            // reportHeaderBand
            // 
            this.reportHeaderBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelTitle});
            this.reportHeaderBand.HeightF = 40F;
            this.reportHeaderBand.Name = "reportHeaderBand";
            // 
            // xrLabelTitle
            // 
            this.xrLabelTitle.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.xrLabelTitle.LocationF = new System.Drawing.PointF(0F, 4F);
            this.xrLabelTitle.Name = "xrLabelTitle";
            this.xrLabelTitle.SizeF = new System.Drawing.SizeF(727F, 30F);
            this.xrLabelTitle.Text = "Analysis Report";
            // 
            // detailBand
            // 
            this.detailBand.HeightF = 0F;
            this.detailBand.Name = "detailBand";
            // 
            // DetailReportMeasurementinfo
            // 
            this.DetailReportMeasurementinfo.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.groupHeaderMeasurementinfo,
            this.detailMeasurementinfo});
            this.DetailReportMeasurementinfo.DataMember = "dtReportMeasurementinfo";
            this.DetailReportMeasurementinfo.Level = 0;
            this.DetailReportMeasurementinfo.Name = "DetailReportMeasurementinfo";
            // 
            // groupHeaderMeasurementinfo
            // 
            this.groupHeaderMeasurementinfo.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelMeasurementinfo});
            this.groupHeaderMeasurementinfo.HeightF = 30F;
            this.groupHeaderMeasurementinfo.Name = "groupHeaderMeasurementinfo";
            // 
            // xrLabelMeasurementinfo
            // 
            this.xrLabelMeasurementinfo.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.xrLabelMeasurementinfo.LocationF = new System.Drawing.PointF(0F, 8F);
            this.xrLabelMeasurementinfo.Name = "xrLabelMeasurementinfo";
            this.xrLabelMeasurementinfo.SizeF = new System.Drawing.SizeF(727F, 20F);
            this.xrLabelMeasurementinfo.Text = "Analysis";
            // 
            // detailMeasurementinfo
            // 
            this.detailMeasurementinfo.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableMeasurementinfoLeft,
            this.xrTableMeasurementinfoRight});
            this.detailMeasurementinfo.HeightF = 16F;
            this.detailMeasurementinfo.Name = "detailMeasurementinfo";
            // 
            // xrTableMeasurementinfoLeft
            // 
            this.xrTableMeasurementinfoLeft.LocationF = new System.Drawing.PointF(0F, 0F);
            this.xrTableMeasurementinfoLeft.Name = "xrTableMeasurementinfoLeft";
            this.xrTableMeasurementinfoLeft.SizeF = new System.Drawing.SizeF(355F, 16F);
            this.xrTableMeasurementinfoLeft.BeforePrint += new System.ComponentModel.CancelEventHandler(this.xrTableInfo_BeforePrint);
            // 
            // xrTableMeasurementinfoRight
            // 
            this.xrTableMeasurementinfoRight.LocationF = new System.Drawing.PointF(372F, 0F);
            this.xrTableMeasurementinfoRight.Name = "xrTableMeasurementinfoRight";
            this.xrTableMeasurementinfoRight.SizeF = new System.Drawing.SizeF(355F, 16F);
            this.xrTableMeasurementinfoRight.BeforePrint += new System.ComponentModel.CancelEventHandler(this.xrTableInfo_BeforePrint);
            // 
            // DetailReportMethodinfo
            // 
            this.DetailReportMethodinfo.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.groupHeaderMethodinfo,
            this.detailMethodinfo});
            this.DetailReportMethodinfo.DataMember = "dtReportMethodinfo";
            this.DetailReportMethodinfo.Level = 1;
            this.DetailReportMethodinfo.Name = "DetailReportMethodinfo";
            // 
            // groupHeaderMethodinfo
            // 
            this.groupHeaderMethodinfo.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelMethodinfo});
            this.groupHeaderMethodinfo.HeightF = 30F;
            this.groupHeaderMethodinfo.Name = "groupHeaderMethodinfo";
            // 
            // xrLabelMethodinfo
            // 
            this.xrLabelMethodinfo.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.xrLabelMethodinfo.LocationF = new System.Drawing.PointF(0F, 8F);
            this.xrLabelMethodinfo.Name = "xrLabelMethodinfo";
            this.xrLabelMethodinfo.SizeF = new System.Drawing.SizeF(727F, 20F);
            this.xrLabelMethodinfo.Text = "Method Information";
            // 
            // detailMethodinfo
            // 
            this.detailMethodinfo.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableMethodinfo});
            this.detailMethodinfo.HeightF = 16F;
            this.detailMethodinfo.Name = "detailMethodinfo";
            // 
            // xrTableMethodinfo
            // 
            this.xrTableMethodinfo.LocationF = new System.Drawing.PointF(0F, 0F);
            this.xrTableMethodinfo.Name = "xrTableMethodinfo";
            this.xrTableMethodinfo.SizeF = new System.Drawing.SizeF(355F, 16F);
            this.xrTableMethodinfo.BeforePrint += new System.ComponentModel.CancelEventHandler(this.xrTableInfo_BeforePrint);
            // 
            // DetailReportChart
            // 
            this.DetailReportChart.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.detailChart});
            this.DetailReportChart.Level = 3;
            this.DetailReportChart.Name = "DetailReportChart";
            // 
            // detailChart
            // 
            this.detailChart.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelChart,
            this.xrChart});
            this.detailChart.HeightF = 420F;
            this.detailChart.Name = "detailChart";
            // 
            // xrLabelChart
            // 
            this.xrLabelChart.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.xrLabelChart.LocationF = new System.Drawing.PointF(0F, 8F);
            this.xrLabelChart.Name = "xrLabelChart";
            this.xrLabelChart.SizeF = new System.Drawing.SizeF(727F, 20F);
            this.xrLabelChart.Text = "Chart";
            // 
            // xrChart
            // 
            this.xrChart.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrChart.LocationF = new System.Drawing.PointF(0F, 32F);
            this.xrChart.Name = "xrChart";
            this.xrChart.SizeF = new System.Drawing.SizeF(727F, 380F);
            // 
            // reportFooterBand
            // 
            this.reportFooterBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelNoteCaption,
            this.xrLabelNote,
            this.xrLabelSignature});
            this.reportFooterBand.HeightF = 150F;
            this.reportFooterBand.Name = "reportFooterBand";
            // 
            // xrLabelNoteCaption
            // 
            this.xrLabelNoteCaption.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.xrLabelNoteCaption.LocationF = new System.Drawing.PointF(0F, 16F);
            this.xrLabelNoteCaption.Name = "xrLabelNoteCaption";
            this.xrLabelNoteCaption.SizeF = new System.Drawing.SizeF(727F, 20F);
            this.xrLabelNoteCaption.Text = "Note";
            // 
            // xrLabelNote
            // 
            this.xrLabelNote.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrLabelNote.EditOptions.Enabled = true;
            this.xrLabelNote.EditOptions.ID = "noteText";
            this.xrLabelNote.LocationF = new System.Drawing.PointF(0F, 38F);
            this.xrLabelNote.Name = "xrLabelNote";
            this.xrLabelNote.SizeF = new System.Drawing.SizeF(727F, 60F);
            // 
            // xrLabelSignature
            // 
            this.xrLabelSignature.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.xrLabelSignature.LocationF = new System.Drawing.PointF(427F, 130F);
            this.xrLabelSignature.Name = "xrLabelSignature";
            this.xrLabelSignature.SizeF = new System.Drawing.SizeF(300F, 18F);
            this.xrLabelSignature.Text = "Date, Signature";
            // 
            // pageFooterBand
            // 
            this.pageFooterBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPageInfoDate,
            this.xrPageInfoPage});
            this.pageFooterBand.HeightF = 24F;
            this.pageFooterBand.Name = "pageFooterBand";
            // 
            // xrPageInfoDate
            // 
            this.xrPageInfoDate.LocationF = new System.Drawing.PointF(0F, 4F);
            this.xrPageInfoDate.Name = "xrPageInfoDate";
            this.xrPageInfoDate.PageInfo = DevExpress.XtraPrinting.PageInfo.DateTime;
            this.xrPageInfoDate.SizeF = new System.Drawing.SizeF(300F, 18F);
            this.xrPageInfoDate.TextFormatString = "Printed {0:g}";
            // 
            // xrPageInfoPage
            // 
            this.xrPageInfoPage.LocationF = new System.Drawing.PointF(427F, 4F);
            this.xrPageInfoPage.Name = "xrPageInfoPage";
            this.xrPageInfoPage.PageInfo = DevExpress.XtraPrinting.PageInfo.NumberOfTotal;
            this.xrPageInfoPage.SizeF = new System.Drawing.SizeF(300F, 18F);
            this.xrPageInfoPage.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrPageInfoPage.TextFormatString = "Page {0} of {1}";
            // 
            // XtraReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.pageHeaderBand,
            this.reportHeaderBand,
            this.detailBand,
            this.DetailReportMeasurementinfo,
            this.DetailReportMethodinfo,
            this.DetailReportChart,
            this.reportFooterBand,
            this.pageFooterBand});
            this.Font = new System.Drawing.Font("Arial", 8F);
            this.Margins = new System.Drawing.Printing.Margins(50, 50, 40, 40);
            this.Name = "XtraReport";
        }

        #endregion

        private DevExpress.XtraReports.UI.PageHeaderBand pageHeaderBand;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPageHeader;
        private DevExpress.XtraReports.UI.XRLine xrLinePageHeader;
        private DevExpress.XtraReports.UI.ReportHeaderBand reportHeaderBand;
        private DevExpress.XtraReports.UI.XRLabel xrLabelTitle;
        private DevExpress.XtraReports.UI.DetailBand detailBand;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportMeasurementinfo;
        private DevExpress.XtraReports.UI.GroupHeaderBand groupHeaderMeasurementinfo;
        private DevExpress.XtraReports.UI.XRLabel xrLabelMeasurementinfo;
        private DevExpress.XtraReports.UI.DetailBand detailMeasurementinfo;
        private DevExpress.XtraReports.UI.XRTable xrTableMeasurementinfoLeft;
        private DevExpress.XtraReports.UI.XRTable xrTableMeasurementinfoRight;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportMethodinfo;
        private DevExpress.XtraReports.UI.GroupHeaderBand groupHeaderMethodinfo;
        private DevExpress.XtraReports.UI.XRLabel xrLabelMethodinfo;
        private DevExpress.XtraReports.UI.DetailBand detailMethodinfo;
        private DevExpress.XtraReports.UI.XRTable xrTableMethodinfo;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportChart;
        private DevExpress.XtraReports.UI.DetailBand detailChart;
        private DevExpress.XtraReports.UI.XRLabel xrLabelChart;
        public DevExpress.XtraReports.UI.XRChart xrChart;
        private DevExpress.XtraReports.UI.ReportFooterBand reportFooterBand;
        private DevExpress.XtraReports.UI.XRLabel xrLabelNoteCaption;
        private DevExpress.XtraReports.UI.XRLabel xrLabelNote;
        private DevExpress.XtraReports.UI.XRLabel xrLabelSignature;
        private DevExpress.XtraReports.UI.PageFooterBand pageFooterBand;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfoDate;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfoPage;
    }
}
