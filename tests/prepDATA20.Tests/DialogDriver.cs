using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace prepDATA20.Tests
{
    /// <summary>
    /// Answers the program's modal dialogs in tests: on each timer tick the next queued step acts on
    /// the topmost open form if its type name or title matches. Mono shows message boxes and file
    /// dialogs as forms too.
    /// </summary>
    internal sealed class DialogDriver : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        // Mono skips a timer whose tick has not returned: a continuation that opens a message box
        // must not stop the timer that answers it.
        private readonly System.Windows.Forms.Timer postedTimer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly Queue<KeyValuePair<string, Action<Form>>> steps = new Queue<KeyValuePair<string, Action<Form>>>();
        private readonly Stopwatch idle = Stopwatch.StartNew();
        private readonly List<string> unanswered = new List<string>();

        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// The program's awaits resume on the test's thread: their continuations wait here until
        /// the timer or Wait runs them. (Mono's WindowsFormsSynchronizationContext posts to the
        /// thread that first made one, which need not be this test's thread.)
        /// </summary>
        private sealed class TestThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue(() => d(state));

            public void RunPosted()
            {
                while (posted.TryDequeue(out Action action))
                    action();
            }
        }

        private static readonly TestThreadContext context = new TestThreadContext();

        public DialogDriver()
        {
            // Each new control would otherwise put a Forms context in its place.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(context);
            postedTimer.Tick += (s, e) => context.RunPosted();
            postedTimer.Start();
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top != null && steps.Count > 0 && (top.GetType().Name == steps.Peek().Key || top.Text == steps.Peek().Key))
                {
                    idle.Restart();
                    steps.Dequeue().Value(top);
                }
                else if (top != null && top.Modal && idle.Elapsed.TotalSeconds > 30)
                {
                    // A dialog nobody answers would block the test for ever; Dispose fails the test with it.
                    idle.Restart();
                    unanswered.Add($"[{top.Text}] " + top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(top));
                    top.Close();
                }
            };
            timer.Start();
        }

        public DialogDriver On(string formTypeOrTitle, Action<Form> act)
        {
            steps.Enqueue(new KeyValuePair<string, Action<Form>>(formTypeOrTitle, act));
            return this;
        }

        /// <summary>Chooses the instrument stand-in by its fixed address in the next instrument selection.</summary>
        public DialogDriver OnSelectPrepAsh() => On("frmSelectPrepASH", f =>
        {
            Field<CheckBox>(f, "cbIPAddress").Checked = true;
            Field<TextBox>(f, "tbIPAddress").Text = "127.0.0.1";
            Click(f, "btnSelect");
        });

        /// <summary>Keeps the text of the next message box and answers with the button.</summary>
        public DialogDriver OnMessage(string button = "OK") => On("MessageBoxForm", f => { Messages.Add(Field<string>(f, "msgbox_text")); Click(f, button); });

        /// <summary>Types path into the next file dialog titled title and confirms it.</summary>
        public DialogDriver OnFile(string title, string path, string button) => On(title, f =>
        {
            All(f).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
            Click(f, button);
        });

        public static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>Clicks after the tick, so a dialog that the click opens runs in the message loop.</summary>
        public static void Click(Form form, string nameOrText)
        {
            Button button = All(form).OfType<Button>().First(b => b.Name == nameOrText || b.Text == nameOrText);
            form.BeginInvoke((Action)button.PerformClick);
        }

        /// <summary>Picks an item as the user does, so SelectionChangeCommitted is raised.</summary>
        public static void Choose(ComboBox comboBox, int index)
        {
            comboBox.SelectedIndex = index;
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(comboBox, new object[] { EventArgs.Empty });
        }

        /// <summary>Pumps messages until the task has ended.</summary>
        public static void Wait(Task task) => WaitUntil(() => task.IsCompleted);

        /// <summary>Pumps messages until the condition holds.</summary>
        public static void WaitUntil(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < 60)
            {
                Application.DoEvents();
                context.RunPosted();
                Thread.Sleep(10);
            }
            Assert.True(condition(), "timed out");
        }

        private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));

        public void Dispose()
        {
            timer.Dispose();
            postedTimer.Dispose();
            Assert.True(unanswered.Count == 0, "Closed dialogs that no step answered:\n" + string.Join("\n", unanswered));
        }
    }
}
