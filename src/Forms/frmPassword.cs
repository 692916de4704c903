using System.Windows.Forms;
using prepDATA20.Module.Tools.WeighingTool;

namespace prepDATA20.Forms
{
    /// <summary>
    /// Asks for the password of the user. OK once it is right; after the last wrong attempt, or when
    /// the user is already locked for this session, it closes with Cancel.
    /// </summary>
    public class frmPassword : Form
    {
        public frmPassword(string userName, User user)
        {
            Text = "Password";
            ClientSize = new System.Drawing.Size(300, 95);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            var lblUser = new Label { Text = $"Password of {userName}:", Left = 12, Top = 12, Width = 276 };
            var tbPassword = new TextBox { Name = "tbPassword", UseSystemPasswordChar = true, Left = 12, Top = 32, Width = 276 };
            var btnOk = new Button { Text = "OK", Left = 132, Top = 62 };
            var btnCancel = new Button { Text = "Cancel", Left = 213, Top = 62, DialogResult = DialogResult.Cancel };
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblUser, tbPassword, btnOk, btnCancel });

            Shown += (s, e) =>
            {
                if (user.GetRemainingAttempts(userName) <= 0)
                {
                    MessageBox.Show("The user is locked for this session.", "Incorrect Password", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    DialogResult = DialogResult.Cancel;
                }
            };
            btnOk.Click += (s, e) =>
            {
                if (user.IsPasswordCorrect(userName, tbPassword.Text))
                {
                    DialogResult = DialogResult.OK;
                    return;
                }
                user.HandleInvalidPassword(userName, out int remainingAttempts);
                if (remainingAttempts <= 0)
                {
                    DialogResult = DialogResult.Cancel;
                }
                tbPassword.Clear();
            };
        }
    }
}
