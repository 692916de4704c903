using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MySqlConnector;
using prepDATA20.Forms;
using prepDATA20.Module;
using prepDATA20.Module.Tools.WeighingTool;
using Xunit;

namespace prepDATA20.Tests
{
    /// <summary>
    /// The weighing tool as a user drives it: its buttons and dialogs, the instrument stand-in at
    /// 127.0.0.1 and the device stand-ins that .ci/run starts (stubs/Devices/start.sh: balance on
    /// /dev/ttyUSB0, control port 7001; rotary unit on /dev/ttyUSB1, control port 7002). The test
    /// process needs LD_PRELOAD=stubs/Devices/ptyioctl.so, which .ci/run sets.
    /// </summary>
    public class WeighingToolTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly List<string> messages = new List<string>();
        private readonly Queue<Func<Form, bool>> steps = new Queue<Func<Form, bool>>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        private frmWeighingTool form;

        private static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        /// <summary>
        /// Sends control commands to a device stand-in, e.g. "place 21", "key print", "goto 3".
        /// </summary>
        private static string Device(int port, params string[] commands)
        {
            string answer = null;
            foreach (string command in commands)
            {
                using (var client = new TcpClient("127.0.0.1", port))
                using (var stream = client.GetStream())
                {
                    new StreamWriter(stream) { AutoFlush = true }.WriteLine(command);
                    answer = new StreamReader(stream).ReadLine();
                }
            }
            return answer;
        }

        private static void Balance(params string[] commands) => Device(7001, commands);

        private static void WaitFor(Func<bool> done, string what)
        {
            DateTime until = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.Now < until, "Timed out waiting for: " + what);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Answers the dialogs the clicks open, one step per dialog (a step returns false while
        /// the dialog on top is not its own); message boxes are closed and their texts kept.
        /// Clicks are posted, so a dialog they open runs its own loop outside the tick.
        /// </summary>
        public WeighingToolTests()
        {
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (form?.GetType().Name == "MessageBoxForm")
                {
                    messages.Add(Get<string>(form, "msgbox_text"));
                    form.Close();
                }
                else if (steps.Count > 0 && form != null && form.Modal && steps.Peek()(form)) steps.Dequeue();
            };
            timer.Start();
        }

        /// <summary>
        /// Closing (not only disposing) the tool aborts the weighing and frees the ports.
        /// </summary>
        public void Dispose()
        {
            form?.Close();
            timer.Dispose();
        }

        private void Drive(params Func<Form, bool>[] dialogs) => Array.ForEach(dialogs, steps.Enqueue);

        private static bool Click(Control control)
        {
            control.BeginInvoke((Action)(() => ((Button)control).PerformClick()));
            return true;
        }

        private static bool Instrument(Form form)
        {
            if (!(form is frmSelectPrepASH)) return false;
            Get<CheckBox>(form, "cbIPAddress").Checked = true;
            Get<TextBox>(form, "tbIPAddress").Text = "127.0.0.1";
            return Click(Get<Button>(form, "btnSelect"));
        }

        /// <summary>
        /// Focuses the row that shows the text and presses OK.
        /// </summary>
        private static Func<Form, bool> Choose(string text) => form =>
        {
            var rows = All(form).OfType<DataGridView>().SelectMany(grid => grid.Rows.Cast<DataGridViewRow>())
                .FirstOrDefault(row => row.Cells.Cast<DataGridViewCell>().Any(cell => cell.Value?.ToString() == text));
            if (rows == null) return false;
            rows.DataGridView.CurrentCell = rows.Cells.Cast<DataGridViewCell>().First(cell => cell.Visible);
            return Click(All(form).OfType<Button>().First(button => button.Text == "OK"));
        };

        private static Func<Form, bool> Password(string password) => form =>
        {
            if (!(form is frmPassword)) return false;
            form.Controls.Find("tbPassword", true)[0].Text = password;
            return Click((Button)form.AcceptButton);
        };

        private static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Opens the tool and chooses the instrument, plate 29, the sample list "Soil batch 12"
        /// (R and 1 to 4) and the list name.
        /// </summary>
        private void Open(string listName)
        {
            var databaseData = new DatabaseData();
            form = new frmWeighingTool(ref databaseData);
            form.Show();
            Drive(Instrument, Choose("Soil batch 12"));
            Get<Button>(form, "btnSelectPrepASH").PerformClick();
            Get<ComboBox>(form, "cbSamplePlate").SelectedItem = "29";
            form.GetType().GetMethod("cbSamplePlate_SelectionChangeCommitted", Any).Invoke(form, new object[] { null, EventArgs.Empty });
            Get<Button>(form, "btnSelectSamplelist").PerformClick();
            Get<Button>(form, "btnEditWeighinlistName").PerformClick();
            Get<TextBox>(form, "tbWeighinlistName").Text = listName;
            form.GetType().GetMethod("tbWeighinlistName_KeyDown", Any).Invoke(form, new object[] { null, new KeyEventArgs(Keys.Enter) });
        }

        /// <summary>
        /// Also chooses a user without password, the method with the checkweigher (1.5 g ± 30 %)
        /// and the two devices, starts, and weighs the reference R (tare, place, print, put back).
        /// </summary>
        private void Start(string listName)
        {
            Open(listName);
            Drive(Choose("Ben Weber"), Choose("LOI-Ash 550/950"));
            Get<Button>(form, "btnSelectUser").PerformClick();
            Get<Button>(form, "btnSelectMethod").PerformClick();
            Properties.Settings.Default.balancePortName = "/dev/ttyUSB0";
            Properties.Settings.Default.prepStationPortName = "/dev/ttyUSB1";
            Balance("place 0");
            Device(7002, "plate 29", "goto 7");
            Get<Button>(form, "btnStartAbort").PerformClick();

            WaitFor("Rotate plate to position <R>");
            Device(7002, "goto 0");
            WaitFor("Clear pan, then press <TARE>");
            Balance("key tare");
            WaitFor("Place crucible <R>");
            Balance("place 20.5", "key print");
            WaitFor("Put crucible <R> back");
            Balance("place 0", "key tare");
        }

        private void WaitFor(string instruction) => WaitFor(() => Get<Label>(form, "lblInstruction").Text.StartsWith(instruction), instruction);

        /// <summary>
        /// Turns the plate to the position, weighs the empty crucible (21 g at 1 ...) and fills it.
        /// </summary>
        private void Fill(int position, string grams)
        {
            Device(7002, "goto " + position);
            WaitFor($"Place crucible <{position}>");
            Balance("place 2" + position, "key print");
            WaitFor("Fill crucible, then press <PRINT>");
            Balance("add " + grams, "key print");
        }

        [Fact]
        public void WholeListWeighedLandsInTheInstrument()
        {
            string name = "Weighed " + DateTime.Now.Ticks;
            Start(name);
            for (int position = 1; position <= 4; position++)
            {
                Fill(position, "1." + position);
                WaitFor($"Put crucible <{position}> back");
                Balance("place 0", "key tare");
            }
            WaitFor("Weighing complete");
            Get<Button>(form, "btnSave").PerformClick();
            Assert.Contains("Weighing list has been saved.", messages);

            var saved = new DataTable();
            using (var connection = MySqlAccess.GetMySqlConnection("127.0.0.1"))
            using (var command = new MySqlCommand("SELECT l.position, l.name, l.net, l.tare, l.checkweigher, i.methodId, i.sampleplate, i.author, i.balanceTyp " +
                "FROM externalweighinglistinformation i JOIN externalweighinglist l USING (externalWeighinglistId) WHERE i.name = @name ORDER BY l.position", connection))
            {
                command.Parameters.AddWithValue("@name", name);
                saved.Load(command.ExecuteReader());
            }
            Assert.Equal(5, saved.Rows.Count);
            Assert.Equal(new object[] { 0, "Reference", 20.5, 20.5, 0, "met-loi-ash", 29, "Ben Weber", "ES 120A" }, saved.Rows[0].ItemArray.Select(Plain));
            Assert.Equal(new object[] { 4, "Peat", 1.4, 24.0, 0 }, saved.Rows[4].ItemArray.Take(5).Select(Plain));
        }

        private static object Plain(object value) => value is long || value is int ? Convert.ToInt32(value) : value;

        [Fact]
        public void WeightOutOfTheCheckweighersRangeIsRefused()
        {
            Start("Refused " + DateTime.Now.Ticks);
            Fill(1, "0.9");                       // below 1.5 g - 30 %
            WaitFor(() => Device(7001, "status").Contains("display=\"WEIGHT OUT OF RANGE\""), "the refusal");
            Balance("add 0.3", "key print");      // 1.2 g
            WaitFor("Put crucible <1> back");
            var weighed = Get<WeighingTool>(form, "weighingTool").data.dtWeighinglist.Rows[1];
            Assert.Equal((1.2, "✔"), (double.Parse((string)weighed["net"], CultureInfo.InvariantCulture), weighed["cw"]));
        }

        [Fact]
        public void WrongPasswordThreeTimesLocksTheUserForTheSession()
        {
            string plain = Path.GetTempFileName(), encrypted = Path.GetTempFileName();
            File.WriteAllText(plain, "secret");
            new CryptoHandler().CreateEncryptedFile(plain, encrypted);
            using (var connection = MySqlAccess.GetMySqlConnection("127.0.0.1"))
            using (var command = new MySqlCommand("UPDATE user_user1_user SET value = @value WHERE id = 1", connection))
            {
                command.Parameters.AddWithValue("@value", BitConverter.ToString(File.ReadAllBytes(encrypted)).Replace("-", ""));
                command.ExecuteNonQuery();
            }
            Open("Locked " + DateTime.Now.Ticks);
            Drive(Choose("Anna Schmidt"), Password("wrong"), Password("wrong"), Password("wrong"), Choose("Anna Schmidt"), Password("secret"));
            Get<Button>(form, "btnSelectUser").PerformClick();
            Get<Button>(form, "btnSelectUser").PerformClick();

            Assert.Equal("", Get<Label>(form, "lblUser").Text);
            Assert.Equal(new[] { "You have 2 attempt(s) remaining.", "You have 1 attempt(s) remaining.", "The user is locked for this session.",
                "The user is locked for this session." }, messages.Select(m => m.Replace("Incorrect password. ", "")));
        }
    }
}
