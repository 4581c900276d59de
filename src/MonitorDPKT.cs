using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace ParameterTool
{
    public partial class Form2 : Form
    {
        // Lookup-dictionary for all combo boxes
        // Key: acronyme,
        // Value: Dictionary <Key: Position in CAS_Parameters DataTable, Value: Dictionary <Key: Name, Value: Value>
        static Dictionary<string, Dictionary<int, Dictionary<string, string>>> comboBox_dict = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();
        // Lookup-dictionary for all user interactions
        // Key: DPKT
        // Value: status
        Dictionary<int, string> set_DPKT_dict = new Dictionary<int, string>();
        Dictionary<int, string> HKnames_changes_dict = new Dictionary<int, string>();
        // Holds data from CAS_Parameters.xlsx (only once after program start), Value is distinct
        public System.Data.DataTable DPKT = new DataTable();
        // List to hold the heating circuit (Heizkreis) names
        List<HKname> HK_names = new List<HKname>();
        // Holds data locally in the View Manager, Value is non-distinct
        DataSet dts_views = new DataSet("Views");
        string txtbox_enter = "";
        static string txtbox_leave = "";
    }
    public class HKname
    {
        public HKname(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }
    }

    internal class Monitor
    {
        Subject subject_;
        System.Data.DataTable dataTable_;
        Form2 form2_;
        Form1 form1_;

        /// <summary>
        /// The table is passed by ref but only its reference is stored, so the fetches fill the
        /// caller's table in place.
        /// </summary>
        public Monitor(ref System.Data.DataTable dataTable, Form2 form2, Form1 form1)
        {
            this.subject_ = new Subject();
            this.dataTable_ = dataTable;
            this.form2_ = form2;
            this.form1_ = form1;
        }

        // Add an observer to the subject
        public void addObserver(int dpkt, TextBox textBox)
        {
            // Each call adds a new observer, so subscribing the same text box twice updates it
            // twice.
            subject_.subscribe(new Observer(dpkt, textBox));
        }

        // This function runs as a seperate thread fetching the set parameters periodically and searching for DPKT numbers associated with interactive elements (e.g. textboxes)
        // To do this it uses the Monitor class
        // Tasks are assigned through subscribing (subject) and notifying (observer)
        public void MonitorThread(Load loadObj, ref bool keep_monitoring, object syncLock)
        {
            // The flag is passed by ref, but reading it here only snapshots it; each later read
            // happens under syncLock after the sleep, so a stop request takes up to five seconds
            // plus one fetch to end the loop.
            bool local_keep_monitoring = keep_monitoring;
            // The body always runs at least once, even if monitoring was already switched off
            // before the thread started.
            do
            {
                // Fetch set parameters from the bus or the server depending on the selected communication mode
                // If status returns true, call the Notify method from the Subject class
                // Notify iterates through the subject_ container object containing observer classes and calls Update
                if ((form1_.comm == Comm.SerialPort && loadObj.GetFromBus(this.dataTable_)) || (form1_.comm == Comm.TCP && loadObj.GetFromServer(this.dataTable_)))
                        subject_.Notify(this.dataTable_);

                System.Threading.Thread.Sleep(5000);

                lock (syncLock)
                {
                    local_keep_monitoring = keep_monitoring;
                }
            }
            while (local_keep_monitoring);
        }
    }

    // Observe subject
    // Updates their value following a notification
    class Observer : IObserver
    {
        public Observer(int dpkt, TextBox textBox)
        {
            this.dpkt_ = dpkt;
            this.textBox_ = textBox;
        }

        // Update (cross-thread) value of the observing textbox
        public void Update(string value)
        {
            // Invoke blocks this background thread until the UI thread applies the text, and it
            // throws if the text box has been disposed or has no window handle yet.
            this.textBox_.Invoke((MethodInvoker)(() => this.textBox_.Text = value));
        }

        public int dpkt_ { get; set; }
        public TextBox textBox_ { get; set; }
    }
}
