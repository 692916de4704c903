/*
 * Prepares and runs printing of PDF labels with the DevExpress PdfViewer. Initialisieren loads
 * printer paths from the database on a background task and builds the viewer and printer settings
 * for the type plate printer. TypenschildDrucken then loads a file into that viewer, asks the
 * user, and prints.
 */
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace prepDATA20.Tools.WeighingTool.Source.Drucken
{
    internal static class DruckerManager
    {
        private static PdfViewer Typenschild_PdfViewer;
        private static PrinterSettings Typenschild_PrinterSettings;
        private static PdfPrinterSettings Typenschild_PdfPrinterSettings;

        /// <summary>
        /// Lädt die notwendigen Informationen für alle Drucker aus der MySql Datenbank
        /// </summary>
        public static void Initialisieren()
        {
            // Initialisieren returns at once. The three fields stay null until the task has run,
            // and an exception from LoadData stays inside the task.
            System.Threading.Tasks.Task.Run(() =>
            {
                MySqlDatabase.LoadData();

                // Vorbereitung für den Druck der Typenschilder (TS)
                Typenschild_PdfViewer = new PdfViewer();
                Typenschild_PrinterSettings = new PrinterSettings();
                // Drucker_TS is the path that NetzwerkPfade.Laden read for the "Drucker TS
                // Eichraum" row.
                Typenschild_PrinterSettings.PrinterName = NetzwerkPfade.Drucker_TS;
                Typenschild_PdfPrinterSettings = new PdfPrinterSettings(Typenschild_PrinterSettings);

            });
        }

        public static bool TypenschildDrucken(String docPath)
        {
            return StartDruckauftrag(docPath, Typenschild_PdfViewer, Typenschild_PdfPrinterSettings);
        }

        /// <summary>
        /// Returns true when the user answers Yes and printing is started, and false on No. An
        /// empty path or a load or print failure is logged and replaced by a generic exception with
        /// a German message, so callers see only that message. The document is closed in finally in
        /// every case.
        /// </summary>
        private static bool StartDruckauftrag(String docPath, PdfViewer pdfViewer, PdfPrinterSettings pdfPrinterSettings)
        {
            try
            {
                if (String.IsNullOrEmpty(docPath))
                {
                    throw new Exception();
                }

                pdfViewer.LoadDocument(docPath);
                if (MessageBox.Show("Soll Etikett gedruckt werden?", "Etikett drucken",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    pdfViewer.Print(pdfPrinterSettings);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, $"An error occurred while starting the printer.");
                throw new Exception($"Beim Drucken ist ein Fehler aufgetreten.\r\n");
            }
            finally
            {
                pdfViewer?.CloseDocument();
            }
        }
    }
}
