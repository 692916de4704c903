// Stand-in for DevExpress.XtraWaitForm.ProgressPanel (DevExpress WinForms): a panel showing a caption and a
// description while the program works.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraWaitForm
{
    public class ProgressPanel : Control
    {
        private string caption = "Loading", description = "";

        public ProgressPanel() { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>
        /// Painting here ignores this and always draws at the left; DevExpress's panel places its
        /// content by it.
        /// </summary>
        public ContentAlignment ContentAlignment { get; set; } = ContentAlignment.MiddleLeft;

        public bool ShowToolTips { get; set; }

        public string Caption { get => caption; set { caption = value; Invalidate(); } }

        public string Description { get => description; set { description = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                int h = bold.Height;
                int y = (Height - 2 * h) / 2;
                TextRenderer.DrawText(e.Graphics, caption, bold, new Point(8, y), ForeColor);
                TextRenderer.DrawText(e.Graphics, description, Font, new Point(8, y + h), ForeColor);
            }
        }
    }
}
