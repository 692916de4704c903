using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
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
        private readonly DialogDriver driver = new DialogDriver();
        private frmWeighingTool form;

        /// <summary>
        /// Closing (not only disposing) the tool aborts the weighing and frees the ports.
        /// </summary>
        public void Dispose()
        {
            form?.Close();
            driver.Dispose();
        }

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

        private void Click(string button) => DialogDriver.Field<Button>(form, button).PerformClick();

        private void WaitFor(string instruction) => WaitFor(() => DialogDriver.Field<Label>(form, "lblInstruction").Text.StartsWith(instruction), instruction);

        private static void WaitFor(Func<bool> done, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed.TotalSeconds < 20, "Timed out waiting for: " + what);
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Answers the next dialog of the type: focuses the row of its grid (a DataGridView or the
        /// grid control's) that shows the text, once the dialog has filled it, and presses OK.
        /// </summary>
        private void Choose(string dialog, string grid, string text) => driver.On(dialog, f =>
        {
            object control = DialogDriver.Field<object>(f, grid);
            var rows = control as DataGridView ?? (DataGridView)((Control)control).Controls[0];
            DataGridViewRow row = null;
            WaitFor(() => (row = rows.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells.Cast<DataGridViewCell>().Any(c => c.Value?.ToString() == text))) != null, text);
            rows.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            DialogDriver.Click(f, "OK");
        });

        private void Password(string password, bool message = true)
        {
            driver.On("frmPassword", f =>
            {
                DialogDriver.Field<TextBox>(f, "tbPassword").Text = password;
                DialogDriver.Click(f, "btnOk");
            });
            if (message) driver.OnMessage();
        }

        /// <summary>
        /// Opens the tool and chooses the instrument, plate 29, the sample list "Soil batch 12"
        /// (R and 1 to 4) and the list name.
        /// </summary>
        private void Open(string listName)
        {
            var databaseData = new DatabaseData();
            form = new frmWeighingTool(ref databaseData);
            form.Show();
            driver.OnSelectPrepAsh();
            Click("btnSelectPrepASH");
            DialogDriver.Choose(DialogDriver.Field<ComboBox>(form, "cbSamplePlate"), 1);   // 12, 29
            Choose("frmSelectSamplelist", "dgvSelectSamplelist", "Soil batch 12");
            Click("btnSelectSamplelist");
            Click("btnEditWeighinlistName");
            var name = DialogDriver.Field<TextBox>(form, "tbWeighinlistName");
            name.Text = listName;
            typeof(TextBox).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(name, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        /// <summary>
        /// Also chooses a user without password, the method with the checkweigher (1.5 g ± 30 %)
        /// and the two devices, starts, and weighs the reference R (tare, place, print, put back).
        /// </summary>
        private void Start(string listName)
        {
            Open(listName);
            Choose("frmSelectUser", "gdcSelectUser", "Ben Weber");
            Choose("frmSelectMethod", "gdcSelectMethod", "LOI-Ash 550/950");
            Click("btnSelectUser");
            Click("btnSelectMethod");
            Properties.Settings.Default.balancePortName = "/dev/ttyUSB0";
            Properties.Settings.Default.prepStationPortName = "/dev/ttyUSB1";
            Balance("place 0");
            Device(7002, "plate 29", "goto 7");
            Click("btnStartAbort");

            WaitFor("Rotate plate to position <R>");
            Device(7002, "goto 0");
            WaitFor("Clear pan, then press <TARE>");
            Balance("key tare");
            WaitFor("Place crucible <R>");
            Balance("place 20.5", "key print");
            WaitFor("Put crucible <R> back");
            PutBack("Rotate plate to position <1>");
        }

        /// <summary>
        /// Clears the pan and tares, then waits for the tool's next prompt: the plate may turn only
        /// once the tool has taken the tare at the position it is on.
        /// </summary>
        private void PutBack(string next)
        {
            Balance("place 0", "key tare");
            WaitFor(next);
        }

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
                PutBack(position < 4 ? $"Rotate plate to position <{position + 1}>" : "Weighing complete");
            }
            driver.OnMessage();
            Click("btnSave");
            Assert.Equal(new[] { "Weighing list has been saved." }, driver.Messages);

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
            var weighed = DialogDriver.Field<WeighingTool>(form, "weighingTool").data.dtWeighinglist.Rows[1];
            Assert.Equal((1.2, "✔"), (double.Parse((string)weighed["net"], CultureInfo.InvariantCulture), weighed["cw"]));
        }

        /// <summary>
        /// The row the user clicks is the sample the tool weighs, also when the positions are
        /// sorted by the tool's own position sort (descending, by number).
        /// </summary>
        [Fact]
        public void ClickedRowIsTheSampleAlsoAfterThePositionSort()
        {
            Open("Sorted " + DateTime.Now.Ticks);
            var rows = (DataGridView)DialogDriver.Field<Control>(form, "gdcWeighinglist").Controls[0];
            int column = rows.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == "Pos.").Index;
            var click = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(rows, new object[] { new DataGridViewCellMouseEventArgs(column, -1, 5, 5, click) });
            var cell = rows.GetCellDisplayRectangle(column, 1, false);
            click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rows, new object[] { click });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rows, new object[] { click });

            Assert.Equal(new[] { "4", "3", "2", "1", "R" }, rows.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].FormattedValue.ToString()));
            var sample = DialogDriver.Field<SampleData>(DialogDriver.Field<WeighingTool>(form, "weighingTool"), "sampleData");
            Assert.Equal(("3", "Subsoil A"), (sample.position, sample.name));
        }

        /// <summary>
        /// Leaving the list name box keeps a name only under the check that Enter applies.
        /// </summary>
        [Fact]
        public void InvalidListNameIsNotKeptOnLeavingTheBox()
        {
            string name = "Kept " + DateTime.Now.Ticks;
            Open(name);
            Click("btnEditWeighinlistName");
            var box = DialogDriver.Field<TextBox>(form, "tbWeighinlistName");
            box.Text = "Kept/Batch";
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });

            Assert.Equal((name, name), (DialogDriver.Field<WeighingTool>(form, "weighingTool").data.weighinglistName, box.Text));
        }

        /// <summary>
        /// A rotary unit port where another device answers (here the balance) fails the service
        /// menu's connect each time, not only the first.
        /// </summary>
        [Fact]
        public void ServiceRefusesADeviceThatIsNoRotaryUnitEachTime()
        {
            var databaseData = new DatabaseData();
            form = new frmWeighingTool(ref databaseData);
            form.Show();
            Properties.Settings.Default.prepStationPortName = "/dev/ttyUSB0";
            driver.OnMessage().OnMessage();
            var service = DialogDriver.Field<ToolStripMenuItem>(form, "miPeripherals_Service");
            service.PerformClick();
            service.PerformClick();

            Assert.Equal(2, driver.Messages.Count(m => m.Contains("connecting with prepSTATION")));
        }

        [Fact]
        public void WrongPasswordThreeTimesLocksTheUserForTheSession()
        {
            Open("Locked " + DateTime.Now.Ticks);
            Choose("frmSelectUser", "gdcSelectUser", "Anna Schmidt");
            Password("wrong");
            Password("wrong");
            Password("wrong");
            Choose("frmSelectUser", "gdcSelectUser", "Anna Schmidt");
            Password("anna-2026");
            Click("btnSelectUser");
            Click("btnSelectUser");

            Assert.Equal("", DialogDriver.Field<Label>(form, "lblUser").Text);
            Assert.Equal(new[] { "You have 2 attempt(s) remaining.", "You have 1 attempt(s) remaining.", "The user is locked for this session.",
                "The user is locked for this session." }, driver.Messages.Select(m => m.Replace("Incorrect password. ", "")));
        }
    }
}
