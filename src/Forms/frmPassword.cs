using System;
using System.Drawing;
using System.Windows.Forms;
using prepDATA20.Module.Tools.WeighingTool;

namespace prepDATA20.Forms
{
    /// <summary>
    /// Asks for the password of the chosen user. Closes with OK on the right password while attempts
    /// remain; after the last failed attempt it closes with Cancel, and the user stays locked for
    /// this session (every later attempt fails).
    /// </summary>
    public class frmPassword : Form
    {
        private readonly string userName;
        private readonly User user;
        private readonly TextBox tbPassword = new TextBox { Location = new Point(12, 12), Size = new Size(250, 20), UseSystemPasswordChar = true, Name = "tbPassword" };
        private readonly Button btnOk = new Button { Location = new Point(106, 42), Size = new Size(75, 24), Text = "OK", Name = "btnOk" };
        private readonly Button btnCancel = new Button { Location = new Point(187, 42), Size = new Size(75, 24), Text = "Cancel", DialogResult = DialogResult.Cancel, Name = "btnCancel" };

        public frmPassword(string userName, User user)
        {
            this.userName = userName;
            this.user = user;
            Text = $"Password - {userName}";
            ClientSize = new Size(274, 78);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[] { tbPassword, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnOk.Click += btnOk_Click;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (user.GetRemainingAttempts(userName) > 0 && user.IsPasswordCorrect(userName, tbPassword.Text))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            user.HandleInvalidPassword(userName, out int remainingAttempts);
            tbPassword.Clear();
            if (remainingAttempts <= 0)
                DialogResult = DialogResult.Cancel;
        }
    }
}
