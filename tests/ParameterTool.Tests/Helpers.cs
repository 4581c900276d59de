using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ParameterTool.Tests
{
    /// <summary>
    /// The controller stand-in as a process on a free loopback port; Log holds its output lines.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public readonly int Port;
        private readonly Process process;
        private readonly List<string> log = new List<string>();

        public StandIn(bool mr08 = false)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ControllerStandIn.exe");
            process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {Port}" + (mr08 ? " --mr08" : ""))
            {
                UseShellExecute = false, RedirectStandardOutput = true
            });
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
            process.BeginOutputReadLine();
            Gui.WaitFor(() => Log.Any(l => l.Contains("hört auf")), 10000);
        }

        public List<string> Log { get { lock (log) return log.ToList(); } }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }

    /// <summary>
    /// Answers the program's dialogs while a test runs: Form4 (controller type), Form3 (file or
    /// defaults), message boxes (their texts go to Messages) and file dialogs (FileName).
    /// </summary>
    public sealed class Gui : IDisposable
    {
        public bool MR08;
        public bool FromFile;
        public bool CloseForm3;
        public string Button = "Yes";
        public string FileName;
        public readonly List<string> Messages = new List<string>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 };

        public Gui()
        {
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        private void Answer()
        {
            // One dialog a tick, message boxes first: a file dialog's own question comes before it.
            List<Form> dialogs = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList();
            Form form = dialogs.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm") ?? dialogs.LastOrDefault();
            if (form != null)
            {
                string type = form.GetType().Name;
                if (type == "Form4")
                    Press(form, MR08 ? "MR_08" : "MR_12");
                else if (type == "Form3" && CloseForm3)
                    form.Close();
                else if (type == "Form3")
                    Press(form, FromFile ? "Datei laden" : "Standardwerte");
                else if (type == "MessageBoxForm")
                {
                    Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    if (!Press(form, Button))
                        Press(form, "OK");
                }
                else if (type == "DialogForm")
                {
                    form.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = FileName;
                    if (!Press(form, "Save"))
                        Press(form, "Open");
                }
            }
        }

        private static bool Press(Control parent, string text)
        {
            Button button = parent.Controls.OfType<Button>().FirstOrDefault(b => b.Text == text);
            if (button != null)
                button.PerformClick();
            return button != null;
        }

        /// <summary>
        /// Pumps the UI messages until the condition holds; fails after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < milliseconds, "Zeitüberschreitung beim Warten");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Raises a control's Click as a user's click does, whether its tab is shown or not.
        /// </summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Calls one of Form2's private event handlers, as the control's event would.
        /// </summary>
        public static void Raise(Form2 form2, string handler, object sender)
        {
            typeof(Form2).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form2, new object[] { sender, EventArgs.Empty });
        }

        /// <summary>
        /// Types into a text box key by key (WM_CHAR), as a user does, between the Enter and Leave
        /// handlers that the window wires to it.
        /// </summary>
        public static void Type(Form2 form2, TextBox box, string text, string enter, string leave)
        {
            Raise(form2, enter, box);
            box.SelectAll();
            foreach (char key in text)
                typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { Message.Create(box.Handle, 0x0102, (IntPtr)key, IntPtr.Zero) });
            Raise(form2, leave, box);
        }

        public static Form1 StartForm1()
        {
            Form1 form1 = new Form1();
            form1.Show();
            return form1;
        }

        /// <summary>
        /// Connects Form1 over TCP to the stand-in, as the user does, and returns the opened Form2.
        /// </summary>
        public static Form2 Connect(Form1 form1, int port)
        {
            ((RadioButton)typeof(Form1).GetField("rb_TCP", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form1)).Checked = true;
            form1.IP.Text = "127.0.0.1";
            form1.Port.Text = port.ToString();
            Click(form1.btnConnect);
            return Application.OpenForms.OfType<Form2>().LastOrDefault();
        }

        public static string Value(DataGridView grid, int dp)
        {
            return grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == dp.ToString()).Cells[2].Value.ToString();
        }

        public static DataGridViewCell Cell(DataGridView grid, int dp)
        {
            return grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == dp.ToString()).Cells[2];
        }

        public void Dispose()
        {
            timer.Dispose();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
        }
    }
}
