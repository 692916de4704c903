using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using prepDATA20.Module;

namespace prepDATA20.Tests
{
    /// <summary>
    /// Reaches the program's private parts and answers the dialogs it shows, as a user would.
    /// </summary>
    internal static class TestUtil
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object obj, string name)
        {
            for (Type type = obj.GetType(); ; type = type.BaseType)
                if (type.GetField(name, Any) is FieldInfo field)
                    return (T)field.GetValue(obj);
        }

        public static object Call(object obj, string name, params object[] args) => obj.GetType().GetMethod(name, Any).Invoke(obj, args);

        /// <summary>
        /// Runs answer on the next shown form of type T that matches (a dialog that the code under
        /// test shows modally; Mono's message boxes are forms too).
        /// </summary>
        public static void WhenShown<T>(Action<T> answer, Func<T, bool> match = null) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)));
                if (form == null) return;
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the next message box whose text contains textPart with the button of that text;
        /// the message box's text is stored in shown.
        /// </summary>
        public static void AnswerMessageBox(string textPart, string button, Action<string> shown = null)
        {
            WhenShown<Form>(form =>
            {
                shown?.Invoke(MessageText(form));
                form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
            }, form => form.GetType().Name == "MessageBoxForm" && MessageText(form).Contains(textPart));
        }

        /// <summary>
        /// Answers the next open or save file dialog with path (Mono's dialog is a form).
        /// </summary>
        public static void AnswerFileDialog(string path)
        {
            WhenShown<Form>(form =>
            {
                object dialog = Get<object>(form, "owner");
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Get<Button>(dialog, "openSaveButton").PerformClick();
            }, form => form.GetType().Name == "DialogForm" && Get<object>(form, "owner") is FileDialog);
        }

        private static string MessageText(Form form) => Get<string>(form, "msgbox_text");

        /// <summary>
        /// The instrument stand-in on this machine.
        /// </summary>
        public static void UseInstrument()
        {
            PrepASH.IP = "127.0.0.1";
            PrepASH.Name = "127.0.0.1";
            DatabaseManager.IsLocalDatabase = false;
        }

        /// <summary>
        /// A backup file of the instrument stand-in's data, made with the program's CryptoHandler.
        /// </summary>
        public static string NewBackupFile(string suffix = "_analyses.dat")
        {
            string path = Path.Combine(Path.GetTempPath(), "prepDATA20.Tests", "PREPASH0001234" + suffix);
            BackupFile.Program.Make(path);
            return path;
        }
    }
}
