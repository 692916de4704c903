/*
 * Helpers for filling and locking AcroForm fields with iText. The font helpers load Arial from the
 * system fonts folder with Identity-H encoding and prefer not to embed it. The field setters work
 * on a form the caller has opened and skip missing fields, while SetPdfDatumFieldsReadOnly edits a
 * file on disk in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using iText.Forms;
using iText.Forms.Fields;
using iText.IO.Font;
using iText.Kernel.Font;
using iText.Kernel.Pdf;


namespace prepDATA20.Tools.WeighingTool.Source.Drucken
{
    public static class PdfEditor
    {
        public static PdfFont CreateFont_Arial()
        {
            return PdfFontFactory.CreateFont(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf"), PdfEncodings.IDENTITY_H, PdfFontFactory.EmbeddingStrategy.PREFER_NOT_EMBEDDED);
        }

        public static PdfFont CreateFont_ArialBold()
        {
            return PdfFontFactory.CreateFont(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arialbd.ttf"), PdfEncodings.IDENTITY_H, PdfFontFactory.EmbeddingStrategy.PREFER_NOT_EMBEDDED);
        }

        /// <summary>
        /// to lock datum by approved certificate
        /// </summary>
        public static void SetPdfDatumFieldsReadOnly(string pdfPath, bool isReadOnly)
        {
            // pdfPath stays open for reading while the writer runs, so the result goes to
            // temp.pdf. It is copied over the original only after the using block has closed the
            // document.
            string tempPdfPath = Application.UserAppDataPath + "\\temp.pdf";
            using (PdfDocument pdfDoc = new PdfDocument(new PdfReader(pdfPath), new PdfWriter(tempPdfPath)))
            {
                IDictionary<String, PdfFormField> fields = PdfAcroForm.GetAcroForm(pdfDoc, true).GetAllFormFields();
                var nameFieldList = new List<string>{ "tbDate", "tbTemperatureDriftWeightDate", "tbCalibrationWeightApprovedDate"};

                foreach (var field in fields.Values)
                {
                    var isEditableField = nameFieldList.Contains(field.GetFieldName().ToString());
                    // Example: isReadOnly false locks every field except the three date fields,
                    // while isReadOnly true locks them all.
                    field.SetReadOnly(isReadOnly || !isEditableField);
                }
            }
            File.Copy(tempPdfPath, pdfPath, true);
            File.Delete(tempPdfPath);
        }

        /// <summary>
        /// Null text leaves the field untouched, while an empty string clears it. A field name that
        /// is not in the form is ignored.
        /// </summary>
        public static void SetPdfTextField(PdfAcroForm pdfAcroForm, PdfFont font, String fieldName, String text)
        {
            if(text != null)
            {
                var pdfTextField = pdfAcroForm.GetField(fieldName);
                if (pdfTextField != null)
                {
                    pdfTextField.SetFont(font);
                    pdfTextField.SetValue(text);
                }
            }
        }

        /// <summary>
        /// Sets only the font and keeps the field's current value.
        /// </summary>
        public static void SetPdfTextField(PdfAcroForm pdfAcroForm, PdfFont font, String fieldName)
        {
            var pdfTextField = pdfAcroForm.GetField(fieldName);
            if (pdfTextField != null)
            {
                pdfTextField.SetFont(font);
            }
        }

        public static void SetPdfCheckBox(PdfAcroForm pdfAcroForm, string field, bool enabled)
        {
            var pdfButton = pdfAcroForm.GetField(field);
            if (pdfButton != null)
            {
                // "Off" is the PDF off state; "Yes" checks only boxes whose on-state appearance is
                // named Yes.
                var value = enabled ? "Yes" : "Off";
                pdfButton.SetValue(value);
            }
        }

        public static void SetPdfFieldsReadOnly(PdfAcroForm pdfAcroForm, bool isReadOnly)
        {
            foreach (var field in pdfAcroForm.GetAllFormFields().Values)
            {
                field.SetReadOnly(isReadOnly);
            }
        }

        /// <summary>
        /// Sets a fixed title and author; every remaining info entry is set to a single space.
        /// </summary>
        public static void SetMetadaten(PdfDocument pdfDoc)
        {
            // Set Metadaten
            PdfDocumentInfo info = pdfDoc.GetDocumentInfo();
            info.SetTitle("Test Certificate");
            info.SetAuthor("Example Scales AG");
            info.SetSubject(" ");
            info.SetKeywords(" ");
            info.SetCreator(" ");
            info.SetProducer(" ");
            info.SetMoreInfo(" ", " ");
        }
    }
}
