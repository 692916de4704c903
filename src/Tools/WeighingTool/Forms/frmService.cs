/*
 * Builds the rotary unit's service dialog in code: a label with instructions and the encoder's
 * current zero offset, a button that sets the reference position, and a Close button that Escape
 * also triggers through CancelButton.
 */
using System.Windows.Forms;
using prepDATA20.Tools.WeighingTool.Source;

namespace prepDATA20.Tools.WeighingTool.Forms
{
    /// <summary>
    /// Service of the connected rotary unit: takes the plate's present place as the reference mark.
    /// </summary>
    public class frmService : Form
    {
        public frmService(PrepStation prepStation)
        {
            Text = "Service Rotary Unit";
            ClientSize = new System.Drawing.Size(360, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            var lblInfo = new Label { Left = 12, Top = 12, Width = 336, Height = 60 };
            var btnSet = new Button { Text = "Set Reference Position", Left = 12, Top = 90, Width = 160 };
            var btnClose = new Button { Text = "Close", Left = 273, Top = 90, DialogResult = DialogResult.Cancel };
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { lblInfo, btnSet, btnClose });

            void ShowOffset() => lblInfo.Text = "Turn the plate until its reference mark is at the marker of the unit, " +
                $"then press Set Reference Position.\r\n\r\nZero offset: {prepStation.encoder.zeroOffset}";
            ShowOffset();
            // ShowOffset reads zeroOffset again after SetReferencePosition, so the new offset
            // shows at once.
            btnSet.Click += (s, e) => { prepStation.SetReferencePosition(); ShowOffset(); };
        }
    }
}
