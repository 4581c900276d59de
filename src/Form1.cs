/*
 * Main window that lists the serial ports and the DataBus baud rates, starts update monitoring and
 * opens Form2 either online or offline. Both button handlers pass this form to a new Form2 and
 * then read bus_ok. When bus_ok is false, they dispose that Form2 without showing it.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using ParameterTool.Auto_Updater;

namespace ParameterTool
{
    /// <summary>
    /// Main window: picks the link to the controller and opens Form2 online or offline.
    /// </summary>
    public partial class Form1 : Form
    {
        public Comm comm = Comm.SerialPort;
        public bool bus_ok = false;
        public bool offline_mode = false;
        public Updater updater;

        public Form1()
        {
            InitializeComponent();
            cbPort.Items.AddRange(SerialPort.GetPortNames());
            if (cbPort.Items.Count > 0)
                cbPort.SelectedIndex = 0;
            // Indices 0 to 11 give twelve entries, so the selection of index 5 below has an entry
            // to point at.
            for (short i = 0; i <= 11; i++)
                cbBaudrate.Items.Add(new DataBus().GetBaudRate(i).ToString());
            cbBaudrate.SelectedIndex = 5;
            updater = new Updater();
            updater.StartMonitoring();
        }

        private void rb_Link_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so it runs for the button being cleared and
            // the one being set; reading rb_TCP gives the same result either way.
            comm = rb_TCP.Checked ? Comm.TCP : Comm.SerialPort;
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // Set before Form2 is constructed, so it already holds the chosen mode when Form2 gets
            // this form.
            offline_mode = false;
            Form2 form2 = new Form2(this, false);
            if (!bus_ok)
            {
                form2.Dispose();
                return;
            }
            // Only TCP connects here; the serial settings are not passed. A failed TCP connect
            // skips LoadOnline, and either failure returns before this window is minimized.
            if ((comm == Comm.TCP && !form2.ConnectTcp(IP.Text, Port.Text, txtSlaveIDTcp.Text)) || !form2.LoadOnline())
                return;
            WindowState = FormWindowState.Minimized;
            form2.Show();
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            offline_mode = true;
            Form2 form2 = new Form2(this, true);
            if (!bus_ok)
            {
                form2.Dispose();
                return;
            }
            form2.LoadOfflineConfig();
            if (form2.IsDisposed)
            {
                // Closed before it was shown: no FormClosing re-enables the connection controls.
                form2.EnableForm1Buttons();
                return;
            }
            form2.EnableButtonsForOffline();
            WindowState = FormWindowState.Minimized;
            form2.Show();
        }
    }
}
