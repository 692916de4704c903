/*
 * Prints the type plate label. The PDF form template embedded in the resources is written to the
 * user app data folder, copied to a temp file with its field fonts set to bold Arial, and the temp
 * file is passed to DruckerManager.
 */
using iText.Forms;
using iText.IO.Font;
using iText.Kernel.Font;
using iText.Kernel.Pdf;
using prepDATA20.Properties;
using System.IO;
using System.Windows.Forms;

namespace prepDATA20.Tools.WeighingTool.Source.Drucken
{
    internal static class Typenschild
    {
       
        /// <summary>
        /// Returns DruckerManager's result. Errors while building the PDF are not caught here and
        /// reach the caller before any print dialog.
        /// </summary>
        public static bool Drucken()
        {
            return DruckerManager.TypenschildDrucken(PdfErstellen());
        }
        

        private static string PdfErstellen()
        {
            // Both files have fixed names, so each call overwrites the previous ones.
            string pdfPath = Application.UserAppDataPath + "\\TSchild_Formular.pdf";
            string tempPdfPath = Application.UserAppDataPath + "\\TSchild_Formular_Temp.pdf";
            File.WriteAllBytes(pdfPath, Resources.TSchild_Formular);
            
            using (PdfReader pdfReader = new PdfReader(pdfPath))
            using (PdfWriter pdfWriter = new PdfWriter(tempPdfPath))
            using (PdfDocument pdfDoc = new PdfDocument(pdfReader, pdfWriter))
            {
                pdfReader.SetUnethicalReading(true);
                SetPdfFormFields(PdfAcroForm.GetAcroForm(pdfDoc, true));
            }
            // The temp path is returned only after the using blocks have finished writing and
            // closed the file.
            return tempPdfPath;
        }

        /// <summary>
        /// Only the font of these six fields changes; their values come from the template
        /// unchanged. The bold font is loaded from a fixed Windows path.
        /// </summary>
        private static void SetPdfFormFields(PdfAcroForm form)
        {
            // font
            PdfFont fontBold = PdfFontFactory.CreateFont("C:\\Windows\\Fonts\\arialbd.ttf", PdfEncodings.IDENTITY_H, PdfFontFactory.EmbeddingStrategy.PREFER_NOT_EMBEDDED);


            PdfEditor.SetPdfTextField(form, fontBold, "lblModel");
            PdfEditor.SetPdfTextField(form, fontBold, "lblOrderNo");
            PdfEditor.SetPdfTextField(form, fontBold, "lblVoltCurrent");
            PdfEditor.SetPdfTextField(form, fontBold, "tbModel");
            PdfEditor.SetPdfTextField(form, fontBold, "tbOrderNo");
            PdfEditor.SetPdfTextField(form, fontBold, "tbVoltCurrent");
        }
    }
}
