/*
 * Moves parameter values between a controller, a DataTable of data points (DPKT) and XML files,
 * over a serial bus (DataBus) or TCP (TcpComm). Load builds DPKT from a schema, fills its Werte
 * column from controller telegrams or XML, and builds view tables and combo-box maps. LoadVersion
 * or LoadVersionTCP must run before the reads, because the shared _is_MR08 flag it sets picks the
 * telegrams, name lists and default file. Set converts pending edited texts to 16-bit words and
 * writes them, the clock, HK names and firmware, dropping each pending entry once written. Both
 * keep the caller's wrapper and dictionary objects, so results reach the calling forms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ParameterTool.Kommunikation;
using ParameterTool.Funktionalität;
using ParameterTool.Forms;

namespace ParameterTool
{
    //Class für Ladebalken
    public class Progress_Form : Form
    {
        public bool closePending = false;
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lbl_Fortschritt;
        private System.Windows.Forms.Label lbl_von;
        private System.Windows.Forms.Label lbl_current;
        private System.Windows.Forms.Label lbl_total;

        /// <summary>
        /// Step 1 with Minimum and Value 0 makes each UpdateProgressBar call advance the bar by
        /// exactly one. Maximum keeps the ProgressBar default of 100 until setProgressBarMaximum
        /// sets it.
        /// </summary>
        public Progress_Form(string text = "Datenpunkte setzen")
        {
            InitializeComponent();
            this.Text = text;
            progressBar1.Minimum = 0;
            progressBar1.Value = 0;
            progressBar1.Step = 1;
        }

        /// <summary>
        /// Touches the controls directly rather than through Invoke, so it must be called on the
        /// form's own thread, before the first step. SetValues does this right after creating the
        /// form.
        /// </summary>
        public void setProgressBarMaximum(int max)
        {
            progressBar1.Maximum = max;
            lbl_total.Text = max.ToString();
        }
      
        /// <summary>
        /// Goes through Invoke so a worker thread may call it; Invoke needs the window handle, so
        /// the form must be shown first. The bar moves by Step on each call whatever current is,
        /// and current only changes the label. With Maximum 5 the fifth call fills the bar, and
        /// PerformStep never goes past Maximum.
        /// </summary>
        public void UpdateProgressBar(int current)
        {
            this.Invoke(new Action(() =>
            {
                progressBar1.PerformStep();
            }));
            this.Invoke(new Action(() =>
             {
                 lbl_current.Text = current.ToString();
             }));
        }

        /// <summary>
        /// Turns the counter line into a status line. The counter labels are blanked, and
        /// lbl_current, laid out 34 pixels wide and right-aligned for a number, is widened to 340
        /// and left-aligned so the long text fits. Each change is its own Invoke, so the form must
        /// already be shown.
        /// </summary>
        public void DisplayFWUploadHappening()
        {
            this.Invoke(new Action(() =>
            {
                lbl_current.Text = string.Empty;
            }));
            this.Invoke(new Action(() =>
            {
                lbl_von.Text = string.Empty;
            }));
            this.Invoke(new Action(() =>
            {
                lbl_total.Text = string.Empty;
            }));
            this.Invoke(new Action(() =>
            {
                lbl_current.Width = 340;
            }));
            this.Invoke(new Action(() =>
            {
                lbl_current.TextAlign = ContentAlignment.MiddleLeft;
            }));
            this.Invoke(new Action(() =>
            {
                lbl_current.Text = "Regler lädt Firmware in Programmspeicher...";
            }));
        }

        /// <summary>
        /// Disposes the designer's component container, when one exists, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: lbl_current (x 111, right-aligned), "von" (x 144) and lbl_total (x 172)
        /// sit side by side, so the top line reads "current von total" after the Fortschritt
        /// caption.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress_Form));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbl_Fortschritt = new System.Windows.Forms.Label();
            this.lbl_von = new System.Windows.Forms.Label();
            this.lbl_current = new System.Windows.Forms.Label();
            this.lbl_total = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(478, 30);
            this.progressBar1.TabIndex = 0;
            // 
            // lbl_Fortschritt
            // 
            this.lbl_Fortschritt.AutoSize = true;
            this.lbl_Fortschritt.Font = new System.Drawing.Font("Arial", 12.25F, System.Drawing.FontStyle.Bold);
            this.lbl_Fortschritt.ForeColor = System.Drawing.Color.FromArgb(21, 112, 165);
            this.lbl_Fortschritt.Location = new System.Drawing.Point(8, 9);
            this.lbl_Fortschritt.Name = "lbl_Fortschritt";
            this.lbl_Fortschritt.Size = new System.Drawing.Size(93, 19);
            this.lbl_Fortschritt.TabIndex = 13;
            this.lbl_Fortschritt.Text = "Fortschritt";
            // 
            // lbl_von
            // 
            this.lbl_von.AutoSize = true;
            this.lbl_von.Font = new System.Drawing.Font("Arial", 10.25F);
            this.lbl_von.ForeColor = System.Drawing.Color.Black;
            this.lbl_von.Location = new System.Drawing.Point(144, 11);
            this.lbl_von.Name = "lbl_von";
            this.lbl_von.Size = new System.Drawing.Size(31, 16);
            this.lbl_von.TabIndex = 14;
            this.lbl_von.Text = "von";
            // 
            // lbl_current
            // 
            this.lbl_current.Font = new System.Drawing.Font("Arial", 10.25F);
            this.lbl_current.ForeColor = System.Drawing.Color.Black;
            this.lbl_current.Location = new System.Drawing.Point(111, 10);
            this.lbl_current.Name = "lbl_current";
            this.lbl_current.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lbl_current.Size = new System.Drawing.Size(34, 19);
            this.lbl_current.TabIndex = 15;
            this.lbl_current.Text = " ";
            this.lbl_current.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbl_total
            // 
            this.lbl_total.AutoSize = true;
            this.lbl_total.Font = new System.Drawing.Font("Arial", 10.25F);
            this.lbl_total.ForeColor = System.Drawing.Color.Black;
            this.lbl_total.Location = new System.Drawing.Point(172, 11);
            this.lbl_total.Name = "lbl_total";
            this.lbl_total.Size = new System.Drawing.Size(12, 16);
            this.lbl_total.TabIndex = 16;
            this.lbl_total.Text = " ";
            this.lbl_total.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Progress_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(502, 82);
            this.Controls.Add(this.lbl_total);
            this.Controls.Add(this.lbl_current);
            this.Controls.Add(this.lbl_von);
            this.Controls.Add(this.lbl_Fortschritt);
            this.Controls.Add(this.progressBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Progress_Form";
            this.Text = "Datenpunkte setzen";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    //Class für alle Hilfsmethoden für Lademethode "Einlesen vom Bus" etc.
    public class Load
    {
        /// <summary>
        /// Which link field is set depends on the constructor. Serial instances leave _client null
        /// and TCP instances leave _db null, so each instance can use only the methods of its own
        /// link.
        /// </summary>
        TcpComm _client;
        DataBus _db;
        private string _com_port;
        public int _baud_rate;
        public string _slave_id;
        /// <summary>
        /// Both constructors replace this initializer with the caller's dictionary; GetStates
        /// clears and refills that shared object.
        /// </summary>
        private Dictionary<string, State> _states_dict = new Dictionary<string, State>();
        private StringWrapper _serial_number;
        private DataSet _dts_views;
        /// <summary>
        /// Maps view key to DP ID to (state value to display text); GetViews rebuilds it.
        /// </summary>
        private Dictionary<string, Dictionary<int, Dictionary<string, string>>> _comboBox_dict;
        /// <summary>
        /// Holds the text of the last failure, set by the methods that return false or catch an
        /// exception, for the caller to show.
        /// </summary>
        public string _status;
        /// <summary>
        /// Shared with the caller. LoadVersion and LoadVersionTCP write it, and every read, name
        /// list and default-config choice follows it.
        /// </summary>
        private BoolWrapper _is_MR08;

        /// <summary>
        /// Serial constructor. It keeps references to the caller's wrapper, DataSet and
        /// dictionaries, so the serial number, states, combo maps and controller type written here
        /// land in the caller's own objects.
        /// </summary>
        public Load(ref DataBus db, string com_port, int baud_rate, string slave_id, ref StringWrapper serial_number,
            DataSet dts_views, ref Dictionary<string, State> states_dict,
            ref Dictionary<string, Dictionary<int, Dictionary<string, string>>> comboBox_dict, ref BoolWrapper is_MR08)
        {
            _db = db;
            _com_port = com_port;
            _baud_rate = baud_rate;
            _slave_id = slave_id;
            _serial_number = serial_number;
            _dts_views = dts_views;
            _states_dict = states_dict;
            _comboBox_dict = comboBox_dict;
            _is_MR08 = is_MR08;
        }

        /// <summary>
        /// TCP constructor. COM port and baud rate stay unset, so GetFromBus, LoadVersion and
        /// LoadHKnames need the other constructor.
        /// </summary>
        public Load(ref TcpComm client, string slave_id, ref StringWrapper serial_number,
            DataSet dts_views, ref Dictionary<string, State> states_dict,
            ref Dictionary<string, Dictionary<int, Dictionary<string, string>>> comboBox_dict, ref BoolWrapper is_MR08)
        {
            _client = client;
            _slave_id = slave_id;
            _serial_number = serial_number;
            _dts_views = dts_views;
            _states_dict = states_dict;
            _comboBox_dict = comboBox_dict;
            _is_MR08 = is_MR08;
        }

        //Baut die DataTable mit der entsprechenden Spalten-Form auf
        public void GetSchema(XmlDocument doc, DataTable DPKT)
        {
            try
            {
                // Columns and rows are cleared first, so the same table can be rebuilt for another
                // schema. ID is typed int and Name string; the others default to string. Werte
                // starts empty and is filled later by the telegram handlers or the config loaders.
                DPKT.Columns.Clear();
                DPKT.Clear();
                XmlElement root = doc.DocumentElement;
                DPKT.Columns.Add("ID", typeof(int));
                DPKT.Columns.Add("Name", typeof(string));
                DPKT.Columns.Add("Werte");
                DPKT.Columns.Add("Einheit");
                DPKT.Columns.Add("Alias");
                DPKT.Columns.Add("Format");
                DPKT.Columns.Add("Interpretation");
                DPKT.Columns.Add("Mul");

                // Only DP elements directly under the root are read. A DP without an ID attribute,
                // or with a non-numeric ID, throws, and the exception leaves the method.
                XmlNodeList DPs = root.SelectNodes("DP");
                int ID;
                foreach (XmlNode DP in DPs)
                {
                    // Slots 0 to 5 take NAME, UNIT, ALIAS, FRMT, INTP and MUL in that order. A
                    // missing child becomes an empty string, so every row gets all eight columns.
                    string[] zwischenspeicher = new string[6];
                    ID = int.Parse(DP.Attributes["ID"].Value);

                    //Gerätedaten (981-999) werden nicht im Infofeld dargestellt
                    if (ID < 981 || ID > 999)
                    {
                        if (DP.SelectSingleNode("NAME") != null)
                        {
                            zwischenspeicher[0] = DP["NAME"].InnerText;
                        }
                        else
                        {
                            zwischenspeicher[0] = "";
                        }

                        if (DP.SelectSingleNode("UNIT") != null)
                        {
                            zwischenspeicher[1] = DP["UNIT"].InnerText;
                        }
                        else
                        {
                            zwischenspeicher[1] = "";
                        }

                        if (DP.SelectSingleNode("ALIAS") != null)
                        {
                            zwischenspeicher[2] = DP["ALIAS"].InnerText;
                        }
                        else
                        {
                            zwischenspeicher[2] = "";
                        }

                        if (DP.SelectSingleNode("FRMT") != null)
                        {
                            zwischenspeicher[3] = DP["FRMT"].InnerText;
                        }
                        else
                        {
                            zwischenspeicher[3] = "";
                        }

                        if (DP.SelectSingleNode("INTP") != null)
                        {
                            zwischenspeicher[4] = DP["INTP"].InnerText;
                        }
                        else
                        {
                            zwischenspeicher[4] = "";
                        }

                        if (DP.SelectSingleNode("MUL") != null)
                        {
                            zwischenspeicher[5] = DP["MUL"].InnerText;
                        }
                        else
                        {
                            zwischenspeicher[5] = "";
                        }

                        // Werte gets an empty string between Name and Einheit, matching the column
                        // order above.
                        DPKT.Rows.Add(ID, zwischenspeicher[0], "", zwischenspeicher[1], zwischenspeicher[2], zwischenspeicher[3],
                                  zwischenspeicher[4], zwischenspeicher[5]);
                    }

                    //Auflistung der individuellen Sprachcodierung
                    if (ID == 980)
                    {
                        // Right after row 980, IDs 981 to 999 get 19 placeholder rows (format
                        // %-.0f, SHORT, multiplier 1). Their XML entries were skipped above, so no
                        // ID appears twice. If the schema lists IDs from 1 in order, this keeps
                        // row index equal to ID - 1, which the Rows[id - 1] lookups in Set depend
                        // on.
                        for (int i = 1; i <= 19; i++)
                        {
                            DPKT.Rows.Add(980 + i, "IGNORE", "", "IGNORE",
                            "IGNORE", "%-.0f",
                            "SHORT", "1");
                        }
                    }

                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //Aufbau der State-Einträge für ComboBox-Elemente
        private void GetStates(ref XmlDocument doc_status)
        {
            // Rebuilds the shared state map from STATE elements: BEZ is the key, and ZUSTAND and
            // TEXTE are comma lists of values and texts. A list without a comma has one element,
            // so the whole STATE is skipped, and a DP that names it makes GetViews throw.
            XmlNodeList states = doc_status.DocumentElement
                    .SelectNodes("STATE");
            _states_dict.Clear();
            foreach (XmlNode state in states)
            {
                string key = state.Attributes["BEZ"].Value;
                string[] sVal = state.SelectSingleNode("ZUSTAND").InnerText
                        .Split(',');
                string[] sText = state.SelectSingleNode("TEXTE").InnerText
                        .Split(',');
                if (sVal.Length > 1 && sText.Length > 1)
                {
                    // Drops the empty entry a trailing comma leaves, then trims the texts to the
                    // number of values. Example: ZUSTAND "0,1," and TEXTE "Aus,Ein," give [0,1]
                    // and [Aus,Ein]. TEXTE must have at least as many entries as the values kept,
                    // or the copy loop below runs past sText and throws.
                    if (sVal.Last() == "")
                        sVal = sVal.Take(sVal.Length - 1).ToArray();

                    if (sText.Length > sVal.Length)
                    {
                        for (int j = sText.Length; j > sVal.Length; j--)
                        {
                            sText = sText.Take(sText.Length - 1).ToArray();
                        }
                    }

                    // Da auch beim letzen Element ein Return mit einem leeren String im Array sein kann
                    string[] zustaende = new string[sVal.Length + 1];
                    string[] texte = new string[sText.Length + 1];

                    // Both arrays are one slot longer than the lists, so in the example they end
                    // as [0,1,-1] and [Aus,Ein, ].
                    for (int j = 0; j < sVal.Length; j++)
                    {
                        zustaende[j] = sVal[j];
                        texte[j] = sText[j];
                    }

                    // letztes element auf "NA" setzen
                    zustaende[zustaende.Length - 1] = "-1";
                    // The added -1 key must not already be in ZUSTAND, because GetViews loads
                    // these pairs into a dictionary that throws on a repeated key.
                    texte[texte.Length - 1] = " ";

                    State sStatus = new State(key, zustaende, texte);
                    // A second STATE with the same BEZ throws here.
                    _states_dict.Add(key, sStatus);
                }
            }
        }

        //Aufbau der Len und Status-Einträge aus dem Status.xml File
        public void GetViews(ref XmlDocument doc_schema, ref XmlDocument doc_status, DataTable DPKT)
        {
            // Call this after GetSchema, since view rows are looked up in DPKT by ID. Before any
            // VIEW is read, the combo map and the rows of every view table are emptied and the
            // state map is rebuilt; the tables and their columns stay.
            _comboBox_dict.Clear();
            XmlElement root = doc_schema.DocumentElement;

            //DataTables leeren
            foreach (DataTable dt in _dts_views.Tables)
            {
                dt.Rows.Clear();
            }
            GetStates(ref doc_status);

            try
            {
                XmlNodeList slideViews = root.SelectNodes("VIEW");
                foreach (XmlNode view in slideViews)
                {
                    List<int> valuesToAdd = new List<int>();
                    string[] display = new string[] { };
                    int[] range = new int[] { };
                    // DISPLAY is a comma list of IDs and ranges, so "1-3,7" becomes 1, 2, 3, 7.
                    // Empty entries are skipped. A range like "5-3" adds nothing, and only the
                    // first two numbers of "1-3-5" are used.
                    if (view.SelectSingleNode("DISPLAY") != null)
                    {
                        display = view["DISPLAY"].InnerText.Split(',');
                    }

                    foreach (string r in display)
                    {
                        // Wenn Zahlen in einer Range angegeben sind
                        if (r.Contains('-'))
                        {
                            range = Array.ConvertAll(r.Split('-'), int.Parse);
                            for (int i = range[0]; i <= range[1]; i++)
                            {
                                valuesToAdd.Add(i);
                            }
                        }
                        else if (r != "")
                        {
                            valuesToAdd.Add(int.Parse(r));
                        }
                    }

                    // TabName stays empty unless the VIEW's KEY names a table in the DataSet. Rows
                    // are added only in that case, but the combo map below is stored under TabName
                    // either way.
                    string[] resultset = new string[3];
                    string TabName = "";

                    //setzen der Hierarchie2-Daten im Info-Feld
                    if (_dts_views.Tables.Contains(view.Attributes["KEY"].Value))
                    {
                        TabName = view.Attributes["KEY"].Value;
                        foreach (int element in valuesToAdd)
                        {
                            // ElementAt(0) throws when no DPKT row has the listed ID. The new view
                            // row holds the Name, Werte and Einheit values as they are now, and
                            // later changes to DPKT do not reach it.
                            var result = 
                                from datarow in DPKT.AsEnumerable()
                                where datarow.Field<int>("ID") == element
                                select datarow;

                            int ergID = result.ElementAt(0).Field<int>("ID");
                            resultset[0] = result.ElementAt(0).Field<string>("Name");
                            resultset[1] = result.ElementAt(0).Field<string>("Werte");
                            resultset[2] = result.ElementAt(0).Field<string>("Einheit");

                            _dts_views.Tables[TabName].Rows.Add(ergID,resultset[0], resultset[1], resultset[2]);
                        }
                    }

                    //ComboBox-Werte-Anlage
                    XmlNodeList dpNodes = view.SelectNodes("DP");
                    // Each DP child names a STATE key; a key missing from the state map throws
                    // KeyNotFoundException, and a state value listed twice throws on Add. The
                    // result maps DP ID to (value to text), for example 12 to {0: Aus, 1: Ein, -1:
                    // blank}.
                    if (dpNodes.Count > 0)
                    {
                        int id;

                        //setzen der Comboboxen
                        string state;
                        string[] dp_states;
                        string[] dp_texts;
                        Dictionary<int, Dictionary<string, string>> combos = new Dictionary<int, Dictionary<string, string>>();
                        //Wiederholung der ID's
                        foreach (XmlNode dp in dpNodes)
                        {
                            id = int.Parse(dp.Attributes["ID"].Value);
                            state = dp.SelectSingleNode("STATE").InnerText;
                            dp_states = _states_dict[state].zustand;
                            dp_texts = _states_dict[state].texte;

                            //Dictionary mit den möglichen Zuständen der DP-ID
                            Dictionary<string, string> currentStates = new Dictionary<string, string>();
                            for (int i = 0; i < dp_states.Length; i++)
                            {
                                currentStates.Add(dp_states[i], dp_texts[i]);
                            }

                            //DataTable zum Befüllen der Viewtables
                            combos.Add(id, currentStates);
                        }
                        // A second view with the same TabName, or a DP ID repeated within one
                        // view, throws on Add.
                        _comboBox_dict.Add(TabName, combos);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private bool GetFromMR08(DataTable DPKT)
        {
            List<byte> telegram_receive = new List<byte>();
            if (_db.Open(_com_port, _baud_rate, 8, Parity.None, StopBits.One))
            {
                DataHandler handler = new DataHandler();
                // Convert.ToUInt16 throws for a non-numeric or out-of-range slave id; GetFromBus
                // turns that into _status.
                if (_db.ReadBus(Convert.ToUInt16(_slave_id), 0, "V", ref telegram_receive))
                {
                    handler.HandleTelegramm("V", DPKT, telegram_receive);
                }
                else
                {
                    _status = _db.busStatus;
                    _db.Close();
                    return false;
                }

                if (_db.ReadBus(Convert.ToUInt16(_slave_id), 0, "I", ref telegram_receive))
                {
                    handler.HandleTelegramm("I", DPKT, telegram_receive);
                    _db.Close();
                }
                else
                {
                    _status = _db.busStatus;
                    _db.Close();
                    return false;
                }

                _db.Close();
                _serial_number._str = handler.Serialnumber(DPKT.Rows[797]["Werte"].ToString(), DPKT.Rows[796]["Werte"].ToString());
                return true;
            }
            else
            {
                _status = _db.busStatus;
                return false;
            }
        }

        private bool GetFromMR12(DataTable DPKT)
        {
            List<byte> telegram_receive = new List<byte>();
            if (_db.Open(_com_port, _baud_rate, 8, Parity.None, StopBits.One))
            {
                DataHandler handler = new DataHandler();
                if (_db.ReadBus(Convert.ToUInt16(_slave_id), 0, "S", ref telegram_receive))
                {
                    handler.HandleTelegramm("S", DPKT, telegram_receive);
                }
                else
                {
                    _status = _db.busStatus;
                    _db.Close();
                    return false;
                }
                if (_db.ReadBus(Convert.ToUInt16(_slave_id), 0, "L", ref telegram_receive))
                {
                    handler.HandleTelegramm("L", DPKT, telegram_receive);
                    _db.Close();
                }
                else if (_db.ReadBus(Convert.ToUInt16(_slave_id), 0, "I", ref telegram_receive))
                {
                    handler.HandleTelegramm("I", DPKT, telegram_receive);
                    _db.Close();
                }
                else
                {
                    _status = _db.busStatus;
                    _db.Close();
                    return false;
                }

                _db.Close();
                _serial_number._str = handler.Serialnumber(DPKT.Rows[797]["Werte"].ToString(), DPKT.Rows[796]["Werte"].ToString());
                return true;
            }
            else
            {
                _status = _db.busStatus;
                return false;
            }
        }


        //Holt Werte vom Bus und interpretiert sie
        public bool GetFromBus(DataTable DPKT)
        {
            try
            {
                // The branch follows the value LoadVersion left in _is_MR08. Any exception,
                // whether from the port, the address or DPKT access, becomes a status holding the
                // bus status and message, and the method returns false.
                if (!_is_MR08.Value)
                    return GetFromMR12(DPKT); //L, S
                else
                    return GetFromMR08(DPKT); //V, I
            }
            catch (Exception e)
            {
                _status = "Bus-Status: " + _db.busStatus + "\nFehlermeldung: " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// TCP variant with no port to open or close; a positive count from readParameter counts as
        /// success. A failed read returns false without touching _status, which only an exception
        /// caught in GetFromServer sets.
        /// </summary>
        private bool GetFromMR08Client(DataTable DPKT)
        {
            List<byte> telegram_receive = new List<byte>();
            DataHandler handler = new DataHandler();
            if (_client.readParameter(Convert.ToUInt16(_slave_id), "V", ref telegram_receive) > 0)
            {
                handler.HandleTelegramm("V", DPKT, telegram_receive);
            }
            else
            {
                return false;
            }

            if (_client.readParameter(Convert.ToUInt16(_slave_id), "I", ref telegram_receive) > 0)
            {
                handler.HandleTelegramm("I", DPKT, telegram_receive);
            }
            else
            {
                return false;
            }
            _serial_number._str = handler.Serialnumber(DPKT.Rows[797]["Werte"].ToString(), DPKT.Rows[796]["Werte"].ToString());
            return true;
        }

        private bool GetFromMR12Client(DataTable DPKT)
        {
            List<byte> telegram_receive = new List<byte>();
            DataHandler handler = new DataHandler();
            if (_client.readParameter(Convert.ToUInt16(_slave_id), "S", ref telegram_receive) > 0)
            {
                handler.HandleTelegramm("S", DPKT, telegram_receive);
            }
            else
            {
                return false;
            }

            if (_client.readParameter(Convert.ToUInt16(_slave_id), "L", ref telegram_receive) > 0)
            {
                handler.HandleTelegramm("L", DPKT, telegram_receive);
            }
            else if (_client.readParameter(Convert.ToUInt16(_slave_id), "I", ref telegram_receive) > 0) //falls am Gerät gar keine Werte gesetzt/kompatibel
            {
                handler.HandleTelegramm("I", DPKT, telegram_receive);
            }
            else
            {
                return false;
            }

            _serial_number._str = handler.Serialnumber(DPKT.Rows[797]["Werte"].ToString(), DPKT.Rows[796]["Werte"].ToString());
            return true;
        }

        //Hole Werte vom Server
        public bool GetFromServer(DataTable DPKT)
        {
            try
            {
                // Same dispatch as GetFromBus over the TCP client; the status text uses the
                // client's connection status.
                if (!_is_MR08.Value)
                    return GetFromMR12Client(DPKT);
                else
                    return GetFromMR08Client(DPKT);
            }
            catch (Exception e)
            {
                _status = "Kommunikations-Status: " + _client.conn_status + "\nFehlermeldung: " + e.Message;
                return false;
            }
        }

        //Hole Reglerversion um Datenformat (Regler-Type) zu bestimmen
        public bool LoadVersion()
        {
            // Sends the query telegram and stores DataHandler's Q result in the shared wrapper, so
            // every holder of it, Set included, sees the new controller type. After a successful
            // open the port is closed on every path.
            List<byte> telegram_receive = new List<byte>();
            if (_db.Open(_com_port, _baud_rate, 8, Parity.None, StopBits.One))
            {
                DataHandler handler = new DataHandler();
                if (_db.ReadQuery(Convert.ToUInt16(_slave_id), 0, ref telegram_receive))
                {
                    _is_MR08.Value = handler.HandleTelegramm("Q", telegram_receive);
                }
                else
                {
                    _status = _db.busStatus;
                    _db.Close();
                    return false;
                }
            }
            else
            {
                _status = _db.busStatus;
                return false;
            }
            _db.Close();
            return true;
        }

        //Hole Reglerversion um Datenformat (Regler-Type) zu bestimmen
        public bool LoadVersionTCP()
        {
            // TCP query with no open or close; a failed query stores the connection status.
            List<byte> telegram_receive = new List<byte>();
            DataHandler handler = new DataHandler();
            if (_client.ReadQuery(Convert.ToUInt16(_slave_id), ref telegram_receive))
            {
                _is_MR08.Value = handler.HandleTelegramm("Q", telegram_receive);
            }
            else
            {
                _status = _client.conn_status;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears names, then fills it. If the Werte of row 70 is "1", names are read from the
        /// controller and parsed by the B handler, and fewer than 9 parsed names get Speicher 1 and
        /// 2 appended, so 8 become 10. Otherwise a fixed list of 10 is used. DPKT must already hold
        /// read values, since row 70 is checked first.
        /// </summary>
        public bool LoadHKnames(List<HKname> names, DataTable DPKT)
        {
            names.Clear();
            if (DPKT.Rows[70]["Werte"].ToString() == "1")
            {
                List<byte> telegram_receive = new List<byte>();
                if (_db.Open(_com_port, _baud_rate, 8, Parity.None, StopBits.One))
                {
                    if (_db.GetHKnames(ref telegram_receive, Convert.ToUInt16(_slave_id)))
                    {
                        _db.Close();
                        DataHandler handler = new DataHandler();
                        // _status is set even on success, to the bus status after the read.
                        _status = _db.busStatus;
                        if (handler.HandleTelegramm("B", names, telegram_receive))
                        {
                            if (names.Count < 9)
                            {
                                names.Add(new HKname("Speicher 1"));
                                names.Add(new HKname("Speicher 2"));
                            }
                            return true;
                        }
                        else return false;
                    }
                    else
                    {
                        _status = _db.busStatus;
                        return false;
                    }
                }
                else
                {
                    _status = _db.busStatus;
                    return false;
                }
            }
            else
            {
                names.Add(new HKname("Heizkreis 0"));
                names.Add(new HKname("Heizkreis 1"));
                names.Add(new HKname("Heizkreis 2"));
                names.Add(new HKname("Heizkreis 3"));
                names.Add(new HKname("Heizkreis 4"));
                names.Add(new HKname("Heizkreis 5"));
                names.Add(new HKname("Heizkreis 6"));
                names.Add(new HKname("Heizkreis 7"));
                // The last two fixed names depend on the controller type: Boiler 0 and 1 unless
                // _is_MR08, otherwise Speicher 1 and 2.
                if (!_is_MR08.Value)
                {
                    names.Add(new HKname("Boiler 0"));
                    names.Add(new HKname("Boiler 1"));
                }
                else
                {
                    names.Add(new HKname("Speicher 1"));
                    names.Add(new HKname("Speicher 2"));
                }
                return true;
            }
        }

        /// <summary>
        /// TCP version of LoadHKnames, with the same rule on row 70 and the same fallback lists.
        /// </summary>
        public bool LoadHKnamesTCP(List<HKname> names, DataTable DPKT)
        {
            names.Clear();
            if (DPKT.Rows[70]["Werte"].ToString() == "1")
            {
                List<byte> telegram_receive = new List<byte>();
                if (_client.getHKnames(ref telegram_receive, Convert.ToUInt16(_slave_id)))
                {
                    DataHandler handler = new DataHandler();
                    _status = _client.conn_status;
                    if (handler.HandleTelegramm("B", names, telegram_receive))
                    {
                        if (names.Count < 9)
                        {
                            names.Add(new HKname("Speicher 1"));
                            names.Add(new HKname("Speicher 2"));
                        }
                        return true;
                    }
                    else return false;
                }
                else
                {
                    _status = _client.conn_status;
                    return false;
                }
            }
            else
            {
                names.Add(new HKname("Heizkreis 0"));
                names.Add(new HKname("Heizkreis 1"));
                names.Add(new HKname("Heizkreis 2"));
                names.Add(new HKname("Heizkreis 3"));
                names.Add(new HKname("Heizkreis 4"));
                names.Add(new HKname("Heizkreis 5"));
                names.Add(new HKname("Heizkreis 6"));
                names.Add(new HKname("Heizkreis 7"));
                if (!_is_MR08.Value)
                {
                    names.Add(new HKname("Boiler 0"));
                    names.Add(new HKname("Boiler 1"));
                }
                else
                {
                    names.Add(new HKname("Speicher 1"));
                    names.Add(new HKname("Speicher 2"));
                }
                return true;
            }
        }

        /// <summary>
        /// Fixed list only, with no DPKT check. Unlike the two loaders above it does not clear
        /// names, so a non-empty list gets the ten entries appended.
        /// </summary>
        public bool LoadHKnamesOffline(List<HKname> names)
        {
            names.Add(new HKname("Heizkreis 0"));
            names.Add(new HKname("Heizkreis 1"));
            names.Add(new HKname("Heizkreis 2"));
            names.Add(new HKname("Heizkreis 3"));
            names.Add(new HKname("Heizkreis 4"));
            names.Add(new HKname("Heizkreis 5"));
            names.Add(new HKname("Heizkreis 6"));
            names.Add(new HKname("Heizkreis 7"));
            if (!_is_MR08.Value)
            {
                names.Add(new HKname("Boiler 0"));
                names.Add(new HKname("Boiler 1"));
            }
            else
            {
                names.Add(new HKname("Speicher 1"));
                names.Add(new HKname("Speicher 2"));
            }
            return true;
        }

        /// <summary>
        /// Loads an XML document embedded in this assembly under its full manifest name;
        /// GetManifestResourceStream returns null when no resource has that name.
        /// </summary>
        private XmlDocument GetResourceXML(string filename)
        {
            XmlDocument read_doc = new XmlDocument();
            Assembly a = Assembly.GetExecutingAssembly();
            Stream s = a.GetManifestResourceStream(filename);

            read_doc.Load(s);
            s.Close();
            return read_doc;
        }

        /// <summary>
        /// Picks the embedded default for the current controller type and overlays its values on
        /// DPKT. The root must be named Datenpunkte; otherwise a message is shown and DPKT is left
        /// as it was.
        /// </summary>
        private void LoadDefaultConfig(DataTable DPKT)
        {
            XmlDocument doc = new XmlDocument();
            if (_is_MR08.Value)
            {
                doc = GetResourceXML("ParameterTool.Resources.XML.default_config_MR08.xml");
            }
            else
            {
                doc = GetResourceXML("ParameterTool.Resources.XML.default_config_MR12.xml");
            }
            XmlElement root = doc.DocumentElement;


            if (root.Name != "Datenpunkte")
            {
                MessageBox.Show("Root-Knoten nicht korrekt!\n\nBezeichnung \"Datenpunkte\" und Reglertype in XML überprüfen.");
                return;
            }
            Dictionary<int, string> id_to_val = new Dictionary<int, string>();
            // Children without an ID attribute, and nodes such as comments, are ignored; a
            // repeated ID throws on Add.
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Attributes != null && node.Attributes["ID"] != null)
                {
                    id_to_val.Add(int.Parse(node.Attributes["ID"].Value), node.InnerText);
                }
            }

            int tempid;
            string tempval;

            // Only rows whose ID has an entry change, and the others keep their current Werte.
            // Example: a child with ID 5 and text 12 sets Werte of the row with ID 5 to "12".
            for (int j = 0; j < DPKT.Rows.Count; j++)
            {
                tempid = int.Parse(DPKT.Rows[j]["ID"].ToString());

                if (id_to_val.TryGetValue(tempid, out tempval))
                {
                    DPKT.Rows[j]["Werte"] = tempval;
                }
            }
        }

        /// <summary>
        /// Same overlay as LoadDefaultConfig, read from a file the user picked; load errors go to
        /// LoadOfflineConfig's catch.
        /// </summary>
        private void LoadConfig(string path, DataTable DPKT)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path ?? "");
            XmlElement root = doc.DocumentElement;
            if (root.Name != "Datenpunkte")
            {
                MessageBox.Show("Root-Knoten nicht korrekt!\n\nBezeichnung \"Datenpunkte\" und Reglertype in XML überprüfen.");
                return;
            }
            Dictionary<int, string> id_to_val = new Dictionary<int, string>();
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Attributes != null && node.Attributes["ID"] != null)
                {
                    id_to_val.Add(int.Parse(node.Attributes["ID"].Value), node.InnerText);
                }
            }

            int tempid;
            string tempval;

            for (int j = 0; j < DPKT.Rows.Count; j++)
            {
                tempid = int.Parse(DPKT.Rows[j]["ID"].ToString());

                if (id_to_val.TryGetValue(tempid, out tempval))
                {
                    DPKT.Rows[j]["Werte"] = tempval;
                }
            }
        }

        /// <summary>
        /// Asks through Form3 where offline values come from. Yes opens a file picker and loads the
        /// chosen XML, and No loads the embedded default. Closing the dialog, any other answer, or
        /// a cancelled picker returns false.
        /// </summary>
        public bool LoadOfflineConfig(DataTable DPKT)
        {
            try
            {
                using (Form3 idf = new Form3())
                {
                    idf.StartPosition = FormStartPosition.CenterParent;
                    DialogResult result = idf.ShowDialog();
                    if (result == DialogResult.Yes && !idf.ClosedByXButtonOrAltF4)
                    {
                        OpenFileDialog _configSelector = new OpenFileDialog();
                        _configSelector.Filter = "XML Files|*.xml";
                        _configSelector.Title = "Konfiguration wählen";
                        _configSelector.FilterIndex = 0;
                        _configSelector.CheckFileExists = true;
                        _configSelector.CheckPathExists = true;
                        if (_configSelector.ShowDialog() == DialogResult.OK)
                        {
                            string path = _configSelector.FileName;

                            LoadConfig(path, DPKT);
                            return true;
                        }
                        return false;
                    }
                    else if (result == DialogResult.No && !idf.ClosedByXButtonOrAltF4)
                    {
                        LoadDefaultConfig(DPKT);

                        return true;
                    }
                    else if (result == DialogResult.Cancel && idf.ClosedByXButtonOrAltF4)
                    {
                        idf.Dispose();
                        return false;
                    }
                    else return false;
                }
            }
            catch (Exception e)
            {
                // _db is null on an instance built with the TCP constructor, so the
                // null-conditional keeps this status line from throwing.
                _status = "Bus-Status: " + _db?.busStatus + "\nFehlermeldung: " + e.Message;
                return false;
            }
        }
    }

    //Class für alle Hilfsmethoden für das Setzen von Werten, Uhrzeit, MMC-Befehlen und Firmware
    public class Set
    {
        /// <summary>
        /// As in Load, only one of the two links is used; Serial decides which on each call.
        /// </summary>
        TcpComm _client;
        DataBus _db;
        private Form1 _form1;
        private Form2 _form2;
        private string _com_port;
        private int _baud_rate;
        private string _slave_id;
        private DataTable _DPKT;
        /// <summary>
        /// Pending edits, mapping DP ID to displayed text. SetValues removes an entry once it is
        /// written or found invalid, and keeps it after a failed send.
        /// </summary>
        private Dictionary<int, string> _set_DPKT_dict;
        /// <summary>
        /// Pending HK name changes, keyed by the number passed to SetHKnames; each is removed once
        /// written.
        /// </summary>
        private Dictionary<int, string> _HKnames_changes_dict;
        private BoolWrapper _is_MR08;
        /// <summary>
        /// Worker of the running upload, kept so CancelUpload can reach it.
        /// </summary>
        private BackgroundWorker _bgw;
        public string _status;

        /// <summary>
        /// Like Load, it keeps the caller's objects: the pending edits, DPKT and the controller
        /// type are read when a method runs. The link is Form1's choice: serial over db, TCP over
        /// client.
        /// </summary>
        public Set(ref DataBus db, ref TcpComm client, string com_port, int baud_rate, string slave_id, Form1 form1, Form2 form2, DataTable DPKT,
            Dictionary<int, string> set_DPKT_dict, Dictionary<int, string> HKnames_changes_dict, ref BoolWrapper is_MR08)
        {
            _db = db;
            _client = client;
            _com_port = com_port;
            _baud_rate = baud_rate;
            _slave_id = slave_id;
            _form1 = form1;
            _form2 = form2;
            _DPKT = DPKT;
            _set_DPKT_dict = set_DPKT_dict;
            _HKnames_changes_dict = HKnames_changes_dict;
            _is_MR08 = is_MR08;
        }

        /// <summary>
        /// Read on every use, so a change of Form1.comm takes effect without a new Set.
        /// </summary>
        private bool Serial { get { return _form1.comm == Comm.SerialPort; } }
        /// <summary>
        /// Parsed on every use; a non-numeric slave id throws here.
        /// </summary>
        private ushort Address { get { return Convert.ToUInt16(_slave_id); } }
        /// <summary>
        /// Status text of whichever link is active, used in the error lines.
        /// </summary>
        private string LinkStatus { get { return Serial ? _db.busStatus : _client.conn_status; } }

        /// <summary>
        /// Opens with 8 data bits, no parity and one stop bit, using the stored port and baud rate.
        /// </summary>
        private bool OpenPort()
        {
            return _db.Open(_com_port, _baud_rate, 8, Parity.None, StopBits.One);
        }

        //Wandelt den angezeigten Text zurück in das 16-Bit-Wort des Reglers
        public bool TextToValue(int id, string text, out short value)
        {
            // Reads the row at index id - 1, so rows must be in ID order from 1. The clock format
            // drops the colon, so "07:30" gives 730, and %04.0f subtracts 2000, so 2024 gives 24.
            // Comma and point decimals parse the same. The number is then divided by Mul and
            // rounded, halves to even: "21,5" with Mul 0.1 gives 215. Results outside
            // -32768..32767 return false.
            value = 0;
            string format = _DPKT.Rows[id - 1]["Format"].ToString();
            double number;
            if (format == "%02d:%02d")
                text = text.Replace(":", "");
            if (!double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return false;
            if (format == "%04.0f")
                number -= 2000;
            number = Math.Round(number / double.Parse(_DPKT.Rows[id - 1]["Mul"].ToString(), CultureInfo.InvariantCulture));
            if (number < short.MinValue || number > short.MaxValue)
                return false;
            value = (short)number;
            return true;
        }

        // A TCP read that times out (DP 76, the baud rate, gets no reply) counts as a failed write.
        private bool SendValue(int id, short value)
        {
            try
            {
                // The register number is id - 1 on both links. An exception is written into the
                // active link's status, so LinkStatus reports it in the error list.
                if (Serial)
                    return _db.SendPar(Address, (ushort)(id - 1), value, _is_MR08.Value, _com_port, _baud_rate);
                return _client.SendPar(Address, (ushort)(id - 1), value, _is_MR08.Value);
            }
            catch (Exception e)
            {
                if (Serial)
                    _db.busStatus = e.Message;
                else
                    _client.conn_status = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends the pending values, then the pending circuit names. Offline there is no
        /// controller: the edits stay pending for XML save.
        /// </summary>
        public void SetValues(bool is_MMC)
        {
            // Nothing is sent, and both pending dictionaries stay as they are.
            if (_form1.offline_mode)
            {
                _status = "Offline-Modus: Die Änderungen werden beim Speichern der XML-Datei übernommen.";
                MessageBox.Show(_status, "Datenpunkte setzen");
                return;
            }
            List<string> errors = new List<string>();
            int count = 0;
            // The bar counts one step per pending value plus one per pending name. Example: three
            // edits, one invalid and one failing, end at 3 of 3 with one edit still pending and
            // two error lines.
            using (Progress_Form progress = new Progress_Form())
            {
                progress.setProgressBarMaximum(_set_DPKT_dict.Count + _HKnames_changes_dict.Count);
                progress.Show();
                // For serial, the port is opened once for all writes and closed after the name
                // loop. If it cannot open, nothing is sent and both dictionaries stay pending. TCP
                // needs no open.
                if (Serial && !OpenPort())
                {
                    errors.Add(_db.busStatus);
                }
                else
                {
                    // ToList takes a snapshot, so removing entries inside the loop is allowed.
                    foreach (KeyValuePair<int, string> kvp in _set_DPKT_dict.ToList())
                    {
                        short value;
                        // An invalid text is dropped from the pending edits after its error is
                        // recorded, so it is not retried. A failed send keeps its entry for the
                        // next call.
                        if (!TextToValue(kvp.Key, kvp.Value, out value))
                        {
                            errors.Add("DP " + kvp.Key + ": ungültiger Wert \"" + kvp.Value + "\"");
                            _set_DPKT_dict.Remove(kvp.Key);
                        }
                        else if (SendValue(kvp.Key, value))
                            _set_DPKT_dict.Remove(kvp.Key);
                        else
                            errors.Add("DP " + kvp.Key + ": " + LinkStatus);
                        // Called on the UI thread here, where Invoke runs the update straight
                        // away.
                        progress.UpdateProgressBar(++count);
                    }
                    foreach (KeyValuePair<int, string> kvp in _HKnames_changes_dict.ToList())
                    {
                        // Names are written after all values, over the same link.
                        if (Serial ? _db.SetHKnames(kvp.Value, kvp.Key, Address) : _client.SetHKnames(kvp.Value, kvp.Key, Address))
                            _HKnames_changes_dict.Remove(kvp.Key);
                        else
                            errors.Add("Heizkreis " + kvp.Key + ": " + LinkStatus);
                        progress.UpdateProgressBar(++count);
                    }
                    if (Serial)
                        _db.Close();
                }
            }
            // The summary is shown under the MMC caption or the normal one, and Form2 reloads
            // afterwards whether or not errors occurred.
            _status = errors.Count == 0 ? "Alle Werte wurden geschrieben." : "Fehler beim Schreiben:\n" + string.Join("\n", errors);
            MessageBox.Show(_status, is_MMC ? "XML-Konfiguration laden" : "Datenpunkte setzen");
            _form2.ReloadData();
        }

        public void SetDatetime()
        {
            // The status is stored and the port closed even when the open failed, in which case
            // the status describes the open failure.
            if (OpenPort())
                _db.SetUhr(Address);
            _status = _db.busStatus;
            _db.Close();
        }

        public void SetDatetimeTcp()
        {
            // TCP clock write; the status is taken from the client afterwards.
            _client.SetUhr(Address);
            _status = _client.conn_status;
        }

        //Schreibt einen Wert auf einen DP, z.B. 1 auf DP 65 (auf MMC speichern); der Aufrufer öffnet und schließt den Port
        public void WriteToSPS(int id, string value)
        {
            // The text goes through short.Parse without TextToValue's format handling or Mul
            // scaling, so it must already be the raw word, and non-numeric text throws. The dialog
            // shows the bus status after the write.
            _db.SendPar(Address, (ushort)(id - 1), short.Parse(value), _is_MR08.Value, _com_port, _baud_rate);
            _status = _db.busStatus;
            MessageBox.Show(_status, "Multimedia Card");
        }

        public void WriteToSPS_TCP(int id, string value)
        {
            // TCP form of WriteToSPS with the same raw parsing; no port handling is needed.
            _client.SendPar(Address, (ushort)(id - 1), short.Parse(value), _is_MR08.Value);
            _status = _client.conn_status;
            MessageBox.Show(_status, "Multimedia Card");
        }

        /// <summary>
        /// Runs the upload on a BackgroundWorker; the bar steps once per 512-byte block. The file is
        /// padded with zeros to whole blocks first, so the announced length matches the blocks sent.
        /// </summary>
        public void UploadFW(ref byte[] file)
        {
            // Rounds the length up to a multiple of 512, so 1000 bytes become 1024 (two blocks)
            // and 1024 stays 1024. Through ref, the caller's array is replaced by the padded one.
            Array.Resize(ref file, (file.Length + 511) / 512 * 512);
            byte[] data = file;
            // Form2's bar and labels are set on the calling thread before the worker starts. The
            // send buttons stay disabled until the completion handler re-enables them.
            _form2.progressBar_upload.Maximum = data.Length / 512;
            _form2.progressBar_upload.Value = 0;
            _form2.progressBar_upload.Step = 1;
            _form2.lbl_total.Text = (data.Length / 512).ToString();
            _form2.lbl_von.Visible = true;
            _form2.DisableSendButtonsForFW();

            _bgw = new BackgroundWorker();
            _bgw.WorkerSupportsCancellation = true;
            // DoWork runs on a pool thread, and the serial path opens and closes the port inside
            // it. The worker and args are handed to Upload so it can see a cancel request and mark
            // the work cancelled.
            _bgw.DoWork += (sender, args) =>
            {
                BackgroundWorker bgw = (BackgroundWorker)sender;
                if (Serial)
                {
                    // && skips the upload when the port cannot open, leaving false as the result
                    // and the open failure in _status.
                    args.Result = OpenPort() && _db.Upload(Address, data, (uint)data.Length, ref _form2, _is_MR08.Value, ref bgw, ref args);
                    _status = _db.busStatus;
                    _db.Close();
                }
                else
                {
                    args.Result = _client.Upload(Address, data, (uint)data.Length, ref _form2, _is_MR08.Value, _DPKT, ref bgw, ref args);
                    _status = _client.conn_status;
                }
            };
            // Runs on the thread that called RunWorkerAsync when that thread has a WinForms
            // context, so message boxes and buttons are touched there. The Error and Cancelled
            // checks come first because reading Result after either one throws.
            _bgw.RunWorkerCompleted += (sender, args) =>
            {
                _form2.EnableSendButtonsForFW();
                if (args.Error != null)
                    MessageBox.Show("Fehler beim Upload: " + args.Error.Message, "Firmware Upload");
                else if (args.Cancelled)
                    MessageBox.Show("Der Upload wurde abgebrochen.", "Firmware Upload");
                else if ((bool)args.Result)
                {
                    // On success a separate Progress_Form reports that the controller is loading
                    // the firmware. It is shown before DisplayFWUploadHappening, whose Invoke
                    // calls need its handle.
                    Progress_Form progress = new Progress_Form("Firmware Upload");
                    progress.Show();
                    progress.DisplayFWUploadHappening();
                }
                else
                    MessageBox.Show(_status, "Firmware Upload");
            };
            _bgw.RunWorkerAsync();
        }

        public void CancelUpload()
        {
            // Only requests cancellation, which takes effect where Upload checks the worker's
            // CancellationPending.
            if (_bgw != null && _bgw.IsBusy)
                _bgw.CancelAsync();
        }
    }

    static class Program
    {
        /// <summary>
        /// The embedded DLLs are loaded and the AssemblyResolve handler registered before Form1 is
        /// created, so types from those DLLs can be resolved when Form1 first needs them. STAThread
        /// is required for WinForms dialogs, and visual styles are enabled before any control
        /// exists.
        /// </summary>
        [STAThread]
        static void Main()
        {
            //Initialisiert beim Programmstart die .DLL_Files aus dem Embedded Ressource
            string iTextSharpFile = "ParameterTool.iTextSharp";
            string zipFile = "ParameterTool.Ionic.Zip";

            EmbeddedAssembly.Load(iTextSharpFile + ".dll", iTextSharpFile + ".dll");

            EmbeddedAssembly.Load(zipFile + ".dll", zipFile + ".dll");

            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Hands the runtime the embedded assembly for the requested name; if Get returns null,
            // the load fails as usual.
            return EmbeddedAssembly.Get(args.Name);
        }
    }
}
