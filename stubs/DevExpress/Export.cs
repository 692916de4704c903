// Stand-in for DevExpress.Export.Xl (DevExpress Excel export library): the streaming exporter
// (document, sheets, columns, rows, cells, cell formatting) that the program writes its .xlsx
// through. The workbook is built with ClosedXML and written to the stream when the document is
// disposed.
using System;
using System.IO;
using ClosedXML.Excel;

namespace DevExpress.Export.Xl
{
    public enum XlDocumentFormat { Xlsx }

    public enum XlVerticalAlignment { Top, Center, Bottom }

    public class XlCellAlignment
    {
        public bool WrapText { get; set; }
        public XlVerticalAlignment VerticalAlignment { get; set; } = XlVerticalAlignment.Bottom;
    }

    public class XlCellFormatting
    {
        public XlCellAlignment Alignment { get; set; }
    }

    public struct XlVariantValue
    {
        internal string Text;

        /// <summary>
        /// Only text converts in this stub, so other values must be passed as strings; the
        /// DevExpress XlVariantValue also converts numbers, dates and booleans.
        /// </summary>
        public static implicit operator XlVariantValue(string text) => new XlVariantValue { Text = text };
    }

    public interface IXlExporter
    {
        IXlDocument CreateDocument(Stream stream);
    }

    public interface IXlDocument : IDisposable
    {
        IXlSheet CreateSheet();
    }

    public interface IXlSheet : IDisposable
    {
        string Name { get; set; }
        IXlColumn CreateColumn();
        IXlRow CreateRow();
    }

    public interface IXlColumn : IDisposable
    {
        float WidthInCharacters { get; set; }
    }

    public interface IXlRow : IDisposable
    {
        IXlCell CreateCell();
    }

    public interface IXlCell : IDisposable
    {
        XlVariantValue Value { get; set; }
        void ApplyFormatting(XlCellFormatting formatting);
    }

    public static class XlExport
    {
        /// <summary>
        /// The format argument is ignored and every document is .xlsx, while the DevExpress factory
        /// also makes .xls and .csv exporters.
        /// </summary>
        public static IXlExporter CreateExporter(XlDocumentFormat format) => new Exporter();

        private class Exporter : IXlExporter
        {
            public IXlDocument CreateDocument(Stream stream) => new Document(stream);
        }

        private class Document : IXlDocument
        {
            private readonly Stream stream;
            private readonly XLWorkbook workbook = new XLWorkbook();

            internal Document(Stream stream) { this.stream = stream; }

            public IXlSheet CreateSheet() => new Sheet(workbook.AddWorksheet());

            public void Dispose()
            {
                workbook.SaveAs(stream);
                workbook.Dispose();
            }
        }

        // Columns and rows follow each other as they are created, as in the streaming original.
        private class Sheet : IXlSheet
        {
            private readonly IXLWorksheet worksheet;
            private int columns, rows;

            internal Sheet(IXLWorksheet worksheet) { this.worksheet = worksheet; }

            public string Name { get => worksheet.Name; set => worksheet.Name = value; }

            public IXlColumn CreateColumn() => new Column(worksheet.Column(++columns));

            public IXlRow CreateRow() => new Row(worksheet.Row(++rows));

            public void Dispose() { }
        }

        private class Column : IXlColumn
        {
            private readonly IXLColumn column;

            internal Column(IXLColumn column) { this.column = column; }

            public float WidthInCharacters { get => (float)column.Width; set => column.Width = value; }

            public void Dispose() { }
        }

        private class Row : IXlRow
        {
            private readonly IXLRow row;
            private int cells;

            internal Row(IXLRow row) { this.row = row; }

            public IXlCell CreateCell() => new Cell(row.Cell(++cells));

            public void Dispose() { }
        }

        private class Cell : IXlCell
        {
            private readonly IXLCell cell;

            internal Cell(IXLCell cell) { this.cell = cell; }

            // Text stays text: SetValue with a string does not convert "1.5" into a number.
            public XlVariantValue Value { get => cell.GetString(); set => cell.SetValue(value.Text); }

            public void ApplyFormatting(XlCellFormatting formatting)
            {
                if (formatting?.Alignment == null)
                    return;
                cell.Style.Alignment.WrapText = formatting.Alignment.WrapText;
                cell.Style.Alignment.Vertical = formatting.Alignment.VerticalAlignment == XlVerticalAlignment.Top ? XLAlignmentVerticalValues.Top
                    : formatting.Alignment.VerticalAlignment == XlVerticalAlignment.Center ? XLAlignmentVerticalValues.Center : XLAlignmentVerticalValues.Bottom;
            }

            public void Dispose() { }
        }
    }
}
