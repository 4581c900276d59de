/*
 * Builds the dashboard panels of the main parameter form from the schema XML and the DPKT table,
 * loads values offline, over the serial bus or over TCP, and handles the form's user actions. DPKT
 * holds one row per data point, and data point N is row N - 1 throughout. Edits in text boxes,
 * time boxes and grid cells are collected in set_DPKT_dict (data point to pending value) and
 * HKnames_changes_dict (circuit to new name), which the Set object later sends. After every
 * successful read, GetViews refills doc_schema and doc_status and BindData rebinds the grids. On
 * reload the grids are emptied first. Other handlers save or load values as XML, trigger
 * memory-card and firmware actions, start or stop the monitoring thread, and switch tabs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Xml.Linq;
using ParameterTool.Kommunikation;

namespace ParameterTool
{
    public partial class Form2 : Form
    {
        /// <summary>
        /// Fills one dashboard panel from the VIEW/BOX element whose KEY equals the panel name
        /// minus its first five characters. For example, "panelHK3" gives "HK3". It sets the title,
        /// the location and the status text, and adds a text box and label pair for each DISPLAY
        /// child. The panel's child labels must be named lbl_Title_&lt;key&gt;,
        /// lbl_Status_&lt;key&gt; and lbl_Status_&lt;key&gt;_out. Any exception is rethrown to the
        /// caller.
        /// </summary>
        private void drawBoxes(ref XmlDocument doc, Panel panel)
        {
            XmlElement root = doc.DocumentElement;

            //parse panel name to get key
            string panel_key = panel.Name.Substring(5);

            try
            {
                string key;
                string status_state;
                int status_ID;

                //XML Node containing name, x,y location, status
                XmlNode n_panel = root.SelectSingleNode("VIEW/BOX[@KEY='" + panel_key + "']");               
                // The key is concatenated straight into the XPath, so a panel with no matching BOX
                // gives a null node and this line throws.
                key = n_panel.Attributes["KEY"].Value;

                //set headline
                Control lbl_control = panel.Controls["lbl_Title_" + panel_key];
                // NAME is optional; without it the title label keeps its designer text.
                if (n_panel["NAME"] != null)
                {
                    lbl_control.Text = n_panel["NAME"].InnerText;
                }


                //set panel location
                string[] location = new string[] { };
                if (n_panel["LOCATION"] != null)
                {
                    // LOCATION holds "x,y". For example, "120,40" moves the panel to (120, 40); if
                    // either part is not an integer, the panel stays where it was.
                    location = n_panel["LOCATION"].InnerText.Split(',');
                    int x, y;
                    if (int.TryParse(location.ElementAt(0), out x) && int.TryParse(location.ElementAt(1), out y))
                    {
                        panel.Location = new Point(x, y);
                    }
                }

                //set status
                if (n_panel["STATUS"] != null)
                {
                    // STATUS names a state (a key into states_dict) and, in DP, the 1-based data
                    // point whose current value selects the text.
                    status_state = n_panel["STATUS"].SelectSingleNode("STATE").InnerText;
                    status_ID = int.Parse(n_panel["STATUS"].SelectSingleNode("DP").InnerText);

                    lbl_control = panel.Controls["lbl_Status_" + panel_key + "_out"];
                    // DP is 1-based, hence the - 1; DP 607 reads row 606.
                    string ist_value = this.DPKT.Rows[(status_ID - 1)]["Werte"].ToString();

                    // The loop finds the position of the current value in state.zustand, and that
                    // same position picks the text from state.texte. For example, zustand
                    // {"0","1"}, texte {"Aus","Ein"} and value "1" give i = 1 and "Ein". With no
                    // match, i ends equal to zustand.Length and that index of texte is read.
                    int i = 0;
                    State state;
                    // An unknown state name or an empty current value leaves the status label
                    // unchanged.
                    if (states_dict.TryGetValue(status_state, out state) && ist_value != "")
                    {
                        for (; i < state.zustand.Length; i++)
                        {
                            if (state.zustand[i] == ist_value)
                            {
                                break;
                            }
                        }
                        lbl_control.Text = state.texte[i];
                    }
                }

                //check if any displays are existing
                if (n_panel["DISPLAY"] != null && !(key == "WZ") )
                {
                    // Add Display
                    // for station, heizung, boiler

                    XmlNodeList nl_display = n_panel["DISPLAY"].ChildNodes;
                    // Station, heating and boiler boxes place their rows relative to the status
                    // label; the WZ box is handled in the branch below with fixed coordinates.
                    string display_val;
                    int x_offset = 2;
                    int label_offset = 67;
                    int line_height = 30;
                    // Each first text box sits 2 px right of and 35 px below lbl_Status_<key>.
                    // Each label sits 67 px right of its box, and rows are 30 px apart. A status
                    // label at (10, 20) puts the first box at (12, 55), its label at (79, 55) and
                    // the second box at (12, 85).
                    Point loc = panel.Controls["lbl_Status_" + panel_key].Location;
                    int x = loc.X + x_offset;
                    loc = panel.Controls["lbl_Status_" + panel_key].Location;
                    int y = loc.Y + line_height + 5; //+5 is to align with "Status" DP
                    // Tab indexes start at 33 and advance by two per entry: box 33, label 34, next
                    // box 35.
                    int tabindex = 33;

                    foreach (XmlNode n_d in nl_display)
                    {
                        display_val = n_d.Attributes["KEY"].Value;
                        string tag_display = n_d.InnerText;

                        // A KEY starting with "(" selects the "BLUE" style, anything else "GREEN";
                        // an empty KEY makes Substring throw.
                        if (display_val.Substring(0, 1) == "(")
                        {
                            // The element text is the data point number, passed both as an int and
                            // as the tag string.
                            addTextbox(panel, int.Parse(tag_display), tag_display, x, y, tabindex, "BLUE");
                        }
                        else
                        {
                            addTextbox(panel, int.Parse(tag_display), tag_display, x, y, tabindex, "GREEN");
                        }
                        // The pre-increment gives the label the index right after its text box.
                        addLabel(panel, tag_display, display_val, (x + label_offset), y, ++tabindex);
                        y = y + line_height;
                        tabindex++;
                    }

                }
                else if (n_panel["DISPLAY"] != null)
                {
                    // display for "Witterung"
                    XmlNodeList nl_display = n_panel["DISPLAY"].ChildNodes;
                    // The WZ panel starts at the fixed origin (16, 45) instead of following a
                    // status label.
                    string tag_display, display_val;
                    int label_offset = 67;
                    int line_height = 30;
                    int x = 16;
                    int y = 45;
                    int tabindex = 33;

                    foreach (XmlNode n_d in nl_display)
                    {

                        display_val = n_d.Attributes["KEY"].Value;
                        tag_display = n_d.InnerText;

                        // Only data points 731 and 732 get the "WZ1" style; every other WZ entry
                        // gets "WZ".
                        if (tag_display == "731"  || tag_display == "732")
                        {
                            addTextbox(panel, int.Parse(tag_display), tag_display, x, y, tabindex, "WZ1");
                        }
                        else
                        {
                            addTextbox(panel, int.Parse(tag_display), tag_display, x, y, tabindex, "WZ");
                        }
                        addLabel(panel, tag_display, display_val, (x + label_offset), y, ++tabindex);
                        y = y + line_height;
                        tabindex++;

                    }
                }


            }
            catch (Exception ex)
            {
                // Any failure in building a panel surfaces to the caller, here drawDashboard and
                // so Form2_Load.
                throw ex;
            }
        }

        /// <summary>
        /// Shows or hides each dashboard panel from DPKT values. A panel is hidden when its
        /// enabling row reads "0", or, for the station and heating circuits, when the row that
        /// feeds its display is empty. Indexes are zero-based, so Rows[10] is data point 11 while
        /// Rows[10 - 1] is data point 10. Boiler panels check only the enabling row.
        /// </summary>
        public void checkDashboardVisibility()
        {
            //Dashboard visibility
            //Station
            if ((DPKT.Rows[10]["Werte"].ToString() == "0") || (this.DPKT.Rows[607 - 1]["Werte"].ToString() == ""))
            {
                // Station uses Rows[10] and Rows[607 - 1], that is data points 11 and 607.
                this.panelStation.Visible = false;
            }
            else
            {
                this.panelStation.Visible = true;
            }
            //Boiler 1
            if ((DPKT.Rows[1 - 1]["Werte"].ToString() == "0"))
            {
                // Boiler 1 depends only on data point 1 (row 0).
                this.panelB1.Visible = false;
            }
            else
            {
                this.panelB1.Visible = true;
            }
            //Boiler 2
            if (DPKT.Rows[10 - 1]["Werte"].ToString() == "0")
            {
                // Boiler 2 depends only on data point 10 (row 9).
                this.panelB2.Visible = false;
            }
            else
            {
                this.panelB2.Visible = true;
            }
            //Heizung_0
            if ((DPKT.Rows[10]["Werte"].ToString() == "0")|| (this.DPKT.Rows[617]["Werte"].ToString() == ""))
            {
                // Heizung_0 shares row 10 with the station panel and also needs row 617 (data
                // point 618) filled.
                this.panelHK0.Visible = false;
            }
            else
            {
                this.panelHK0.Visible = true;
            }
            //Heizung_1
            if ((DPKT.Rows[3 - 1]["Werte"].ToString() == "0") || (this.DPKT.Rows[627]["Werte"].ToString() == ""))
            {
                // Circuits 1 to 7 use rows 2 to 8 as enabling rows and rows 627 to 687, in steps
                // of ten, as display rows.
                this.panelHK1.Visible = false;
            }
            else
            {
                this.panelHK1.Visible = true;
            }
            //Heizung_2
            if ((DPKT.Rows[4 - 1]["Werte"].ToString() == "0") || (this.DPKT.Rows[637]["Werte"].ToString() == ""))
            {
                this.panelHK2.Visible = false;
            }
            else
            {
                this.panelHK2.Visible = true;
            }
            // Heizung_3
            if ((DPKT.Rows[5 - 1]["Werte"].ToString() == "0") || (this.DPKT.Rows[647]["Werte"].ToString() == ""))
            {
                this.panelHK3.Visible = false;
            }
            else
            {
                this.panelHK3.Visible = true;
            }
            //Heizung_4
            if ((DPKT.Rows[6 - 1]["Werte"].ToString() == "0") || (this.DPKT.Rows[657]["Werte"].ToString() == ""))
            {
                this.panelHK4.Visible = false;
            }
            else
            {
                this.panelHK4.Visible = true;
            }
            //Heizung_5
            if ((DPKT.Rows[7 - 1]["Werte"].ToString() == "0") || (this.DPKT.Rows[667]["Werte"].ToString() == ""))
            {
                this.panelHK5.Visible = false;
            }
            else
            {
                this.panelHK5.Visible = true;
            }
            //Heizung_6
            if ((DPKT.Rows[8 - 1]["Werte"].ToString() == "0") || (this.DPKT.Rows[677]["Werte"].ToString() == ""))
            {
                this.panelHK6.Visible = false;
            }
            else
            {
                this.panelHK6.Visible = true;
            }
            //Heizung_7
            if ((DPKT.Rows[9 - 1]["Werte"].ToString() == "0") || (this.DPKT.Rows[687]["Werte"].ToString() == ""))
            {
                this.panelHK7.Visible = false;
            }
            else
            {
                this.panelHK7.Visible = true;
            }
        }

        /// <summary>
        /// Draws every dashboard panel from doc_schema in fixed order, then applies visibility.
        /// doc_schema must already be filled by GetViews, and each of the twelve panels needs a BOX
        /// in it.
        /// </summary>
        private void drawDashboard()
        {
            drawBoxes(ref this.doc_schema, this.panelStation);
            drawBoxes(ref this.doc_schema, this.panelB1);
            drawBoxes(ref this.doc_schema, this.panelB2);
            drawBoxes(ref this.doc_schema, this.panelHK0);
            drawBoxes(ref this.doc_schema, this.panelHK1);
            drawBoxes(ref this.doc_schema, this.panelHK2);
            drawBoxes(ref this.doc_schema, this.panelHK3);
            drawBoxes(ref this.doc_schema, this.panelHK4);
            drawBoxes(ref this.doc_schema, this.panelHK5);
            drawBoxes(ref this.doc_schema, this.panelHK6);
            drawBoxes(ref this.doc_schema, this.panelHK7);
            drawBoxes(ref this.doc_schema, this.panelWZ);
            checkDashboardVisibility();
        }

        /// <summary>
        /// Offline start. It reads the config into DPKT, then the circuit names, then builds the
        /// views and binds them. If either load step fails, the form is closed instead.
        /// </summary>
        public void LoadOfflineConfig()
        {
            if (this.load_data.LoadOfflineConfig(this.DPKT))
            {
                //set names for heizkreise
                if (this.load_data.LoadHKnamesOffline(this.HK_names))
                {
                    this.load_data.GetViews(ref this.doc_schema, ref this.doc_status, this.DPKT);
                    this.BindData();
                    return;
                }
            }
            // Reached only when one of the two load calls returned false.
            Close();
        }

        /// <summary>
        /// Over TCP the link replaces the serial one that the constructor set up. A failed connect
        /// shows its message and closes this still hidden form.
        /// </summary>
        public bool ConnectTcp(string ip, string port, string slave)
        {
            try
            {
                // A non-numeric port makes int.Parse throw inside the try, so it is reported like
                // a failed connection.
                this.client = new TcpComm(ip, int.Parse(port));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Verbindungsfehler");
                this.EnableForm1Buttons();
                // Dispose is used rather than Close because the form has not been shown yet.
                this.Dispose();
                return false;
            }
            // Both helpers are rebuilt here so that they use the new TCP client; the slave address
            // goes to both.
            this.load_data = new Load(ref this.client, slave, ref this.serial_number, this.dts_views, ref this.states_dict, ref comboBox_dict, ref this.is_MR08);
            this.set_data = new Set(ref this.db, ref this.client, this.com_port, this.baud_rate, slave, this._form1, this, this.DPKT, this.set_DPKT_dict, this.HKnames_changes_dict, ref this.is_MR08);
            return true;
        }

        /// <summary>
        /// Online start: the Q telegram decides the controller type, then the values, the circuit
        /// names and the views are read and bound. A failed step shows the status and closes the
        /// form.
        /// </summary>
        public bool LoadOnline()
        {
            // Each step picks the TCP or serial variant from Form1's current link type.
            bool tcp = this._form1.comm == Comm.TCP;
            // The && chain stops at the first failing step. The version is read first, then the
            // values into DPKT, then the circuit names, which also take DPKT.
            if ((tcp ? this.load_data.LoadVersionTCP() : this.load_data.LoadVersion())
                && (tcp ? this.load_data.GetFromServer(this.DPKT) : this.load_data.GetFromBus(this.DPKT))
                && (tcp ? this.load_data.LoadHKnamesTCP(this.HK_names, this.DPKT) : this.load_data.LoadHKnames(this.HK_names, this.DPKT)))
            {
                this.load_data.GetViews(ref this.doc_schema, ref this.doc_status, this.DPKT);
                this.BindData();
                // These labels, the monitoring check box and the WZ panel are shown only after a
                // successful online load.
                foreach (Control control in new Control[] { label_Seriennummer, label_Version_Software, label_Release, label_Seriennummer_desc, label_Version_Software_desc, label_Release_desc, checkBox_monitor, panelWZ })
                    control.Visible = true;
                this.EnableSendButtons();
                return true;
            }
            // Shows load_data._status as the error text.
            MessageBox.Show(this.load_data._status, "Fehler bei der Datenabfrage");
            this.EnableForm1Buttons();
            this.Dispose();
            return false;
        }

        /// <summary>
        /// Drawing happens at load time, so the data and views must be loaded before the form is
        /// shown.
        /// </summary>
        private void Form2_Load(object sender, EventArgs e)
        {
            drawDashboard();
        }

        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // An upload in progress on the Upload tab is cancelled before the link is closed.
            if (this.TabControl.SelectedTab == Upload)
                this.set_data.CancelUpload();
            this.EnableForm1Buttons();
            try
            {
                // Errors while closing the client are ignored so the form can still close.
                this.client.close(); // probably makes most sense to call in from FormClosed, but gets unresponsive there
            }
            catch { }
        }

        private void Form2_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Restores Form1, which may have been minimized while this form was open.
            this._form1.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Gives the first four grid columns fixed widths and locks the ID, Name and Einheit
        /// columns, so each bound grid must contain columns with those names.
        /// </summary>
        private void common_dgv_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            dgv.Columns[0].Width = 30;
            dgv.Columns[1].Width = 175;
            dgv.Columns[2].Width = 100;
            dgv.Columns[3].Width = 35;
            dgv.Columns["ID"].ReadOnly = true;
            dgv.Columns["Name"].ReadOnly = true;
            dgv.Columns["Einheit"].ReadOnly = true;
        }

        private void common_textBox_KeyPress(Object sender, KeyPressEventArgs e)
        {
            // Every key press is swallowed, so the text boxes using this handler cannot be typed
            // into.
            e.Handled = true;
        }

        private void common_textBox_Enter(object sender, EventArgs e)
        {
            // Remembers the text on entry so Leave can tell whether it changed.
            txtbox_enter = ((TextBox)sender).Text;
        }

        /// <summary>
        /// The text box name encodes what is edited. A name like txtHK_3 gives circuit 3 from its
        /// seventh character. A name like date_123 gives data point 123 from characters six to
        /// eight.
        /// </summary>
        private void common_textBox_Leave(object sender, EventArgs e)
        {
            TextBox txtbox = (TextBox)sender;

            if (txtbox.Name.Substring(0, 5) == "txtHK")
            {
                int key = int.Parse(txtbox.Name.Substring(6, 1));
  
                txtbox_leave = txtbox.Text;
                if (txtbox_enter != txtbox_leave)
                {
                    // Only the first changed name per circuit is stored; an existing entry for
                    // that circuit is left as it is.
                    if(!this.HKnames_changes_dict.ContainsKey(key))
                    {

                        HKnames_changes_dict.Add(key, txtbox.Text);
                    }
                }
            }
            else if (txtbox.Name.Substring(0, 4) == "date")
            {
                int key = int.Parse(txtbox.Name.Substring(5, 3));
                txtbox_leave = txtbox.Text;
                if (txtbox_enter != txtbox_leave)
                {
                    // An already pending data point is updated, or dropped when the text is back
                    // to the table value. A new change is always added.
                    if (this.set_DPKT_dict.ContainsKey(key))
                    {
                        if (txtbox.Text != DPKT.Rows[key - 1]["Werte"].ToString())
                        {
                            set_DPKT_dict[key] = txtbox.Text;
                        }
                        else
                        {
                            set_DPKT_dict.Remove(key);
                        }
                    }
                    else
                    {
                        set_DPKT_dict.Add(key, txtbox.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Only digits and control keys such as Backspace reach the time boxes.
        /// </summary>
        private void common_time_KeyPress(Object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) )
            {
                e.Handled = true;
            }
            if (e.KeyChar == '.' && (sender as TextBox).Text.IndexOf('.') > -1)
                e.Handled = true;
        }

        private void common_time_Enter(object sender, EventArgs e)
        {
            TextBox txtbox = (TextBox)sender;
            // Stored with the colon, for example "06:30", so Leave compares against the formatted
            // text.
            this.txtbox_enter = txtbox.Text;

            //this removes the ':" from the text for editing
            //for some reason clicking into textbox doesnt maintain position but jumps to the beginning
            txtbox.Text = txtbox.Text.Replace(":", "");

        }

        /// <summary>
        /// Reformats a time box as HH:MM and records it as pending. The data point number comes
        /// from the name, so "time_245" gives 245.
        /// </summary>
        private void common_time_Leave(object sender, EventArgs e)
        {
            TextBox txtbox = (TextBox)sender;
            if (txtbox.Name.Substring(0, 4) == "time")
            {
                int key = int.Parse(txtbox.Name.Substring(5, 3));

                txtbox_leave = txtbox.Text;
                // Short input is padded with zeros on the right: "63" becomes "6300" and then
                // "63:00", while "0630" becomes "06:30".
                txtbox_leave = txtbox_leave.PadRight(4, '0');

                // After padding, only four-character input gets a colon; longer input is kept as
                // typed.
                if (txtbox_leave.Length < 5)
                {
                    txtbox.Text = txtbox_leave.Substring(0, 2) + ":" + txtbox_leave.Substring(2, 2);
                    txtbox_leave = txtbox.Text;
                }

                // Retyping the same time counts as no change. "06:30" on entry and "0630" typed
                // both give "06:30", so nothing is stored.
                if (txtbox_enter != txtbox_leave)
                {
                    // The same pending-value rules as for date boxes: update, drop when equal to
                    // the table, or add.
                    if (set_DPKT_dict.ContainsKey(key))
                    {
                        if (txtbox_leave != DPKT.Rows[key - 1]["Werte"].ToString())
                        {
                            set_DPKT_dict[key] = txtbox_leave;
                        }
                        else
                        {
                            set_DPKT_dict.Remove(key);
                        } 
                    }
                    else
                    {
                        set_DPKT_dict.Add(key, txtbox_leave);
                    }
                }
            }
        }

        private void common_btn_SetValues_Click(object sender, EventArgs e)
        {
            // Sends the pending values with false, unlike the XML import, which passes true.
            this.set_data.SetValues(false);
        }

        /// <summary>
        /// Re-reads values and circuit names over the active link. On success it empties every grid
        /// on every tab, then rebuilds the views, rebinds and refreshes panel visibility. On
        /// failure it shows the status and keeps the form open.
        /// </summary>
        private void common_btn_Reload_Click(object sender, EventArgs e)
        {
            if ((_form1.comm == Comm.SerialPort && (this.load_data.GetFromBus(this.DPKT) && this.load_data.LoadHKnames(this.HK_names, this.DPKT))) || (_form1.comm == Comm.TCP && this.load_data.GetFromServer(this.DPKT) && this.load_data.LoadHKnamesTCP(this.HK_names, this.DPKT)))
            {
                foreach (TabPage tp in TabControl.TabPages)
                {
                    foreach (DataGridView dgv in tp.Controls.OfType<DataGridView>())
                    {
                        // Rows and columns are removed so that BindData starts from empty grids.
                        dgv.Rows.Clear();
                        dgv.Columns.Clear();
                    }
                }
                this.load_data.GetViews(ref this.doc_schema, ref this.doc_status, this.DPKT);
                this.BindData();
                checkDashboardVisibility();
                return;
            }
            MessageBox.Show(load_data._status, "Fehler bei der Datenabfrage");
        }

        /// <summary>
        /// Commits a combo box choice at once, so CellValueChanged fires when the item is picked
        /// rather than when the cell is left.
        /// </summary>
        private void common_dgv_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (dgv.IsCurrentCellDirty)
            {
                if (dgv.CurrentCell is DataGridViewComboBoxCell)
                {
                    dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Normalizes a numeric entry for data point id. A comma becomes a dot, and for the "%-.1f"
        /// format a number is cut to one decimal or given ".0". For example, "21,57" becomes "21.5"
        /// (truncated, not rounded) and "21" becomes "21.0". Other formats get only the comma
        /// replacement.
        /// </summary>
        private string correctDecimal(string value, int id)
        {
            string s = value;

            if(s.Contains(","))
            {
                s = s.Replace(',', '.');
            }

            double val;
            // The invariant culture makes the dot the decimal separator whatever the system locale
            // is.
            bool isnum = double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
            
            // The single & evaluates every operand, so the format is read even when the value is
            // not a number.
            if (s.Contains(".") & isnum & this.DPKT.Rows[id - 1]["Format"].ToString() == "%-.1f")
            {
                if (s.Split('.')[1].Length > 1)
                {
                    //Only One decimal place
                    s = s.Remove(s.IndexOf('.') + 2);
                    return s;
                }
                else
                {
                    //OK
                    return s;
                }

            }
            else if (!s.Contains(".") & isnum & this.DPKT.Rows[id - 1]["Format"].ToString() == "%-.1f")
            {
                s = s + ".0";
                return s;
            }
            else
            {
                return s;
            }
        }

        /// <summary>
        /// Applies a grid edit to the pending values. The data point comes from column 0. The value
        /// is normalized by correctDecimal and written back to the cell when it is stored.
        /// </summary>
        private void common_dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            
                DataGridView dgv = (DataGridView)sender;
                int rowIndex = e.RowIndex;
                int colIndex = e.ColumnIndex;
                DataGridViewCell cell = dgv.Rows[rowIndex].Cells[colIndex];
                string value = cell.Value.ToString();
                // Mono keeps a drop-down's chosen text as the cell value; the choice's key is what is sent.
                if (cell is DataGridViewComboBoxCell combo && combo.DataSource is BindingSource choices)
                    value = ((Dictionary<string, string>)choices.DataSource).FirstOrDefault(choice => choice.Value == value).Key ?? value;

                // Column 0 holds the data point ID, which is 1-based like DPKT.
                int key = System.Convert.ToInt32(dgv.Rows[rowIndex].Cells[0].Value.ToString());
                if (value != null)
                {
                    // Normalizing before the comparison means "21,5" and "21.5" both match a table
                    // value of "21.5".
                    value = correctDecimal(value, key);
                    if (this.set_DPKT_dict.ContainsKey(key))
                    {
                        if (value != DPKT.Rows[key - 1]["Werte"].ToString())
                        {
                            this.set_DPKT_dict[key] = value;
                            dgv.Invalidate();
                            cell.Value = value;
                        }
                        else
                        {
                            // Editing a value back to the table value removes it from the pending
                            // set, and the cell keeps what was typed.
                            this.set_DPKT_dict.Remove(key);
                        }
                    }
                    else
                    {
                        // A first edit is added without comparing to the table value.
                        this.set_DPKT_dict.Add(key, value);
                        dgv.Invalidate();
                        cell.Value = value;
                    }
                }
                dgv.Invalidate();
        }

        /// <summary>
        /// Sets the controller clock over the active link and then shows set_data._status as the
        /// result.
        /// </summary>
        private void btn_Uhrzeit_Click(object sender, EventArgs e)
        {
            if (_form1.comm == Comm.SerialPort)
                this.set_data.SetDatetime();
            else
                this.set_data.SetDatetimeTcp();
            MessageBox.Show(this.set_data._status, "Uhrzeit setzen");
        }

        /// <summary>
        /// Writes "1" with address 65 to the controller, but only when row 710 (data point 711)
        /// reads "1"; otherwise the no-card message is shown.
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e)
        {
            if (DPKT.Rows[710]["Werte"].ToString() == "1")
            {
                DialogResult result1 = MessageBox.Show("Wollen Sie die Einstellungen auf der Multimedia Card speichern?", "Einstellungen auf MMC speichern", MessageBoxButtons.YesNo);
                if (result1 == System.Windows.Forms.DialogResult.Yes)
                {
                    if (_form1.comm == Comm.SerialPort)
                    {
                        // Opens the serial port with Form1's port and baud rate at 8N1, writes
                        // only if opening succeeded, and closes it either way.
                        if (this.db.Open(_form1.cbPort.SelectedItem.ToString(), Convert.ToInt32(_form1.cbBaudrate.SelectedItem.ToString()), 8, System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One))
                            this.set_data.WriteToSPS(65, "1");
                        this.db.Close();
                    }
                    else
                        this.set_data.WriteToSPS_TCP(65, "1");
                }
            }
            else
            {
                MessageBox.Show("Im Regler ist keine Multimedia Card vorhanden.\n" + "Einstellungen können nicht gespeichert werden.", "Einstellungen auf MMC speichern");
            }
        }

        /// <summary>
        /// Same memory-card check as saving, but writes "1" with address 62 and then reloads the
        /// tables.
        /// </summary>
        private void btn_load_Click(object sender, EventArgs e)
        {
            if (DPKT.Rows[710]["Werte"].ToString() == "1")
            {
                DialogResult result1 = MessageBox.Show("Wollen Sie die Einstellungen der Multimedia Card laden?", "Einstellungen von MMC laden", MessageBoxButtons.YesNo);
                if (result1 == System.Windows.Forms.DialogResult.Yes)
                {
                    if (_form1.comm == Comm.SerialPort)
                    {
                        if (this.db.Open(_form1.cbPort.SelectedItem.ToString(), Convert.ToInt32(_form1.cbBaudrate.SelectedItem.ToString()), 8, System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One))
                            this.set_data.WriteToSPS(62, "1");
                        this.db.Close();
                    }
                    else
                    {
                        this.set_data.WriteToSPS_TCP(62, "1");
                    }
                    // The one-second Sleep blocks the UI thread before ReloadData reads the values
                    // again.
                    System.Threading.Thread.Sleep(1000);
                    this.ReloadData();
                }
            }
            else
            {
                MessageBox.Show("Im Regler ist keine Multimedia Card vorhanden.\n" + "Einstellungen können nicht geladen werden.", "Einstellungen von MMC laden");
            }
        }

        /// <summary>
        /// Exports the values as XML: a root "Datenpunkte" with a Reglertype attribute, then one DP
        /// element per row holding the ID attribute and the value as text.
        /// </summary>
        private void btn_XML_save_Click(object sender, EventArgs e)
        {

            SaveFileDialog save_path = new SaveFileDialog();
            save_path.Filter = "XML Datei|*.xml";
            save_path.Title = "Einstellungen speichern";
            if (save_path.ShowDialog() == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;

                path = save_path.FileName;
                XmlDocument doc = new XmlDocument();

                #region "node verbinden"
                XmlNode dp_root = doc.CreateElement("Datenpunkte");
                XmlAttribute attrbt = doc.CreateAttribute("Reglertype");
                attrbt.Value = regler_type;
                dp_root.Attributes.Append(attrbt);

                doc.AppendChild(dp_root);
                #endregion

                #region "DP_werte_Data"
                XmlNode dp_node;

                //for xml concistency write all current dp value in to doc
                if (this._form1.offline_mode)
                {
                    // In offline mode, pending edits are first written into DPKT so the file
                    // contains them. Online, only the table values are written.
                    foreach (KeyValuePair<int, string> kvp in this.set_DPKT_dict)
                    {
                        //update current dp value in dt
                        this.DPKT.Rows[kvp.Key - 1]["Werte"] = kvp.Value;
                    }
                }

                // Rows 0 to 599 are data points 1 to 600.
                for (int i = 0; i < 600; i++)
                {
                    dp_node = doc.CreateElement("DP");
                    attrbt = doc.CreateAttribute("ID");
                    attrbt.Value = this.DPKT.Rows[i]["ID"].ToString();
                    dp_node.Attributes.Append(attrbt);
                    dp_node.InnerText = this.DPKT.Rows[i]["Werte"].ToString();
                    dp_root.AppendChild(dp_node);
                }

                if (this.is_MR08.Value)
                {
                    // For MR08, rows 800 to 879 are added.
                    for (int i = 800; i < 880; i++)
                    {
                        dp_node = doc.CreateElement("DP");
                        attrbt = doc.CreateAttribute("ID");
                        attrbt.Value = this.DPKT.Rows[i]["ID"].ToString();
                        dp_node.Attributes.Append(attrbt);
                        dp_node.InnerText = this.DPKT.Rows[i]["Werte"].ToString();
                        dp_root.AppendChild(dp_node);
                    }
                }
                else
                {
                    // Otherwise rows 800 to 999 and 1130 to 1185 are added.
                    for (int i = 800; i < 1186; i++)
                    {
                        // When i reaches 1000 it jumps to 1130, skipping rows 1000 to 1129.
                        if (i == 1000)
                            i = 1130;
                        dp_node = doc.CreateElement("DP");
                        attrbt = doc.CreateAttribute("ID");
                        attrbt.Value = this.DPKT.Rows[i]["ID"].ToString();
                        dp_node.Attributes.Append(attrbt);
                        dp_node.InnerText = this.DPKT.Rows[i]["Werte"].ToString();
                        dp_root.AppendChild(dp_node);
                    }
                }
               

                doc.Save(path);

                // The cursor returns to normal only after a successful save.
                this.Cursor = Cursors.Default;
                #endregion
            }
        }

        /// <summary>
        /// Offline, this reloads the offline config into DPKT and rebinds the grids. Online, it
        /// reads a chosen XML file, queues every value that differs from DPKT and sends them with
        /// SetValues(true).
        /// </summary>
        private void btn_XML_load_Click(object sender, EventArgs e)
        {
            if (this._form1.offline_mode)
            {
                if (this.load_data.LoadOfflineConfig(this.DPKT))
                {
                    foreach (TabPage tp in TabControl.TabPages)
                    {
                        foreach (DataGridView dgv in tp.Controls.OfType<DataGridView>())
                        {
                            dgv.Rows.Clear();
                            dgv.Columns.Clear();
                        }
                    }
                    this.load_data.GetViews(ref this.doc_schema, ref this.doc_status, this.DPKT);
                    this.BindData();
                }
            }
            else
            {
                try
                {
                    OpenFileDialog openXML = new OpenFileDialog();
                    openXML.Filter = "XML Files|*.xml";
                    openXML.Title = "Lade Einstellungen";
                    string path_xml_source;
                    if (openXML.ShowDialog() == DialogResult.OK)
                    {
                        // Only the first selected file is used; cancelling the dialog ends the
                        // handler.
                        path_xml_source = openXML.FileNames[0];
                    }
                    else
                    {
                        return;
                    }

                    XmlDocument doc = new XmlDocument();
                    doc.Load(path_xml_source);

                    XmlElement dp_root = doc.DocumentElement;

                    // Only the root name is checked here; the Reglertype attribute is not read.
                    if (dp_root.Name == "Datenpunkte")
                    {
                        string dp_value;

                        //fill info into a list
                        List<KeyValuePair<int, string>> dps = new List<KeyValuePair<int, string>>();
                        foreach(XmlNode n in dp_root.ChildNodes)
                        {
                            // A missing or non-numeric ID throws, and the catch below reports it.
                            KeyValuePair<int, string> kvp = new KeyValuePair<int, string>(int.Parse(n.Attributes["ID"].Value), n.InnerText);
                            dps.Add(kvp);
                        }

                        // Any unsent edits are discarded before the file's values are queued.
                        set_DPKT_dict.Clear();
                        for (int i = 0; i < dps.Count; i++)
                        {
                            int dp_id = dps[i].Key;
                            dp_value = dps[i].Value;
                            //check if Reglertype is correct
                            if (is_MR08.Value)
                            {
                                // The ID range depends on the controller type. MR08 accepts IDs up
                                // to 880, others up to 1186, so ID 900 is skipped for MR08.
                                if (dp_id > (800 + 80) || dp_id < 0)
                                    continue;
                            }
                            else
                            {
                                if (dp_id > (800 + 386) || dp_id < 0)
                                    continue;
                            }
                            // Empty values and values equal to the table are not queued. If the
                            // table has "2" for ID 500 and the file has "3", then "3" is queued. A
                            // repeated ID with a differing value makes Add throw, and SetValues is
                            // not reached.
                            if ((this.DPKT.Rows[(dp_id - 1)]["Werte"].ToString() != dp_value) && dp_value != "")
                                this.set_DPKT_dict.Add(dp_id, dp_value);

                        }
                        set_data.SetValues(true);
                        //new update procedure: data is written directly into respective datagrid
                    }
                    else
                    {
                        MessageBox.Show("Root-Knoten nicht korrekt.\n" + "Bezeichnung \"Datenpunkte\" und Reglertype in XML überprüfen.");
                    }

                }
                catch (Exception d)
                {
                    MessageBox.Show("Fehler beim Einlesen der XML-Konfiguration: " + d.Message);
                }
            }
        }

        private void btn_write_param_bl_Click(object sender, EventArgs e)
        {
            // Builds the parameter sheet from the views, the values, the circuit names and serial
            // number, the controller type and the three text box contents.
            this.param_blatt = new Param_Blatt(ref this.dts_views, ref this.DPKT, this.HK_names, ref this.serial_number, ref this.is_MR08, this.txtBox_title_param_bl.Text, this.txtBox_kunde_param_bl.Text, this.txtBox_Tech_param_bl.Text);
            this.param_blatt.CreateDocument();
            // A non-empty _status after CreateDocument is treated as an error message.
            if (this.param_blatt._status != "")
            {
                MessageBox.Show(this.param_blatt._status, "Fehler bei Erstellen des Parameterblatt");
            }
        }


        /// <summary>
        /// Starts or stops the monitoring thread after a confirmation. Declining puts the check box
        /// back without asking again.
        /// </summary>
        private void checkBox_monitor_CheckStateChanged(object sender, EventArgs e)
        {
            DialogResult result;
            if (this.checkBox_monitor.CheckState == CheckState.Checked)
            {
                result = MessageBox.Show("Möchten Sie das Istwert-Monitoring starten?\n\nWährend des Monitorings können keine anderen Funktionalitäten genutzt werden.", "Monitoring Starten", MessageBoxButtons.YesNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    DisableSendButtons();
                    // The flag is written under syncLock, which is also handed to the thread, so
                    // both sides use the same lock.
                    lock (syncLock)
                    {
                        this.keep_monitoring = true;
                    }

                    // The lambda captures this, so the ref points at the form's own field, and a
                    // later write to keep_monitoring is seen through it.
                    thread = new Thread(() => monitor.MonitorThread(this.load_data, ref this.keep_monitoring, this.syncLock));
                    thread.Start();
                }
                else if (result == System.Windows.Forms.DialogResult.No)
                {
                    // Remove the handler
                    checkBox_monitor.CheckStateChanged -= checkBox_monitor_CheckStateChanged;

                    // The handler is detached while the state is reverted so that reverting does
                    // not raise this prompt again.
                    checkBox_monitor.CheckState = CheckState.Unchecked;

                    // Attach it back
                    checkBox_monitor.CheckStateChanged += checkBox_monitor_CheckStateChanged;
                }
            }
            else if (this.checkBox_monitor.CheckState == CheckState.Unchecked)
            {

                result = MessageBox.Show("Möchten Sie das Istwert-Monitoring beenden?", "Monitoring Beenden", MessageBoxButtons.YesNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    // Stopping only clears the flag and re-enables the buttons; the thread is not
                    // joined here.
                    EnableSendButtons();
                    lock (syncLock)
                    {
                        this.keep_monitoring = false;
                    }
                }
                else if (result == System.Windows.Forms.DialogResult.No)
                {
                    // Remove the handler
                    checkBox_monitor.CheckStateChanged -= checkBox_monitor_CheckStateChanged;

                    checkBox_monitor.CheckState = CheckState.Checked;

                    // Attach it back
                    checkBox_monitor.CheckStateChanged += checkBox_monitor_CheckStateChanged;
                }
            }
        }

        private void txt_path_upload_datei_TextChanged(object sender, EventArgs e)
        {
            // Keeps the upload path in sync with a path typed by hand.
            this.upload_file_path = txt_path_upload_datei.Text;
        }

        private void btn_Datei_suchen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.InitialDirectory = "c:\\";
                // The filter pairs read as display text and pattern. Index 2 picks the pair shown
                // as "*.bin" with pattern "*.BIN".
                ofd.Filter = "Binary files (*.bin)|(*.BIN)|*.bin|*.BIN";
                ofd.FilterIndex = 2;
                ofd.RestoreDirectory = true;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    txt_path_upload_datei.Text = ofd.FileName;
                    this.upload_file_path = ofd.FileName;
                }
            }
        }

        /// <summary>
        /// Resets the progress labels, then uploads a firmware file. The upload needs row 710 to
        /// read "1", an existing file and an extension of exactly ".BIN" or ".bin", so ".Bin" is
        /// rejected.
        /// </summary>
        private void btn_Upload_Click(object sender, EventArgs e)
        {
            lbl_current.Text = string.Empty;
            lbl_current.Width = 34;
            lbl_current.TextAlign = ContentAlignment.MiddleRight;

            lbl_von.Text = "von";
            lbl_von.Visible = false;

            lbl_total.Text = string.Empty;

            if (DPKT.Rows[710]["Werte"].ToString() == "1")
            {
                if (System.IO.File.Exists(this.upload_file_path))
                {
                    if (System.IO.Path.GetExtension(this.upload_file_path) == ".BIN" || System.IO.Path.GetExtension(this.upload_file_path) == ".bin")
                    {
                        // The whole file is read into memory and passed to UploadFW.
                        this.upload_file_array = System.IO.File.ReadAllBytes(this.upload_file_path);
                        this.set_data.UploadFW(ref upload_file_array);
                    }
                    else
                    {
                        MessageBox.Show("Die Datei im angegebenen Pfad ist keine .BIN Datei.", "Firmware Upload");
                    }
                }
                else
                {
                    MessageBox.Show("Die Datei im angegebenen Pfad existiert nicht.", "Firmware Upload");
                }
            }
            else
            {
                MessageBox.Show(("Im Regler ist keine Multimedia Card vorhanden." + "\n" + "Firmware Upload kann nicht durchgeführt werden."), "Firmware Upload");
            }
        }

        private void btn_Upload_abbrechen_Click(object sender, EventArgs e)
        {
            // The same cancellation that FormClosing uses when the Upload tab is open.
            this.set_data.CancelUpload();
        }

        private void btn_Info_Click(object sender, EventArgs e)
        {
            // The version comes from Form1's updater; the text box is owned by this form.
            string version = _form1.updater.GetLocalVersionNumber() + "\n\n";
            string fixedInfo = "Copyright ©\n" +
                                "Musterfirma Ges.m.b.H";

            var title = "Parameter-Tool Info";

            MessageBox.Show(this, "Version:\t" + version + fixedInfo, title, MessageBoxButtons.OK);
        }

        #region button handler
        /// <summary>
        /// The navigation handlers below only select a tab page.
        /// </summary>
        private void btn_to_Upload_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Upload);
        }
        private void btn_to_Station_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Station);
        }
        private void btn_to_Heizung_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Heizung_0_3);
        }
        private void btn_to_Heizzeiten_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Heizzeiten);
        }
        private void btn_to_Boiler_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Boiler);
        }
        private void btn_Station_to_Station_Konfig_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Station_Konfig);
        }
        private void btn_Station_Konfig_to_Heizung_Konfig_0_3_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Heizung_Konfig_0_3);
        }
        private void btn_Heizung_0_3_to_Heizung_Konfig_0_3_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Heizung_Konfig_0_3);
        }
        private void btn_Heizung_0_3_to_Heizung_4_7_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Heizung_4_7);
        }
        private void btn_Heizung_Konfig_0_3_to_Heizung_Konfig_4_7_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Heizung_Konfig_4_7);
        }
        private void btn_Heizung_4_7_to_Heizung_Konfig_4_7_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Heizung_Konfig_4_7);
        }
        private void btn_Heizung_4_7_to_Heizung_0_3_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Heizung_0_3);
        }
        private void btn_Heizung_Konfig_4_7_to_Heizung_Konfig_0_3_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Heizung_Konfig_0_3);
        }

        private void btn_Parameterblatt_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Parameterblatt);
        }

        private void common_btn_back_Click(object sender, EventArgs e)
        {
            this.TabControl.SelectTab(this.Schemarechner);
        }

        /// <summary>
        /// Remembers the tab page being left, so the back button of Heizung_Konfig_0_3 can return
        /// to where the user came from. The handler must be attached to TabPage controls.
        /// </summary>
        private void common_tab_Leave(object sender, EventArgs e)
        {
            this.lastfocusedTab = (TabPage)sender;
        }

        private void btn_back_Station_Konfig_Click(object sender, EventArgs e)
        {
            TabControl.SelectTab(Station);
        }

        private void btn_back_Heizung_0_3_Click(object sender, EventArgs e)
        {
            TabControl.SelectTab(this.Schemarechner);

        }

        private void btn_back_Heizung_Konfig_0_3_Click(object sender, EventArgs e)
        {
            // Coming from Station_Konfig leads back there; any other previous tab leads to
            // Heizung_0_3.
            if(this.lastfocusedTab == Station_Konfig)
            {
                TabControl.SelectTab(this.Station_Konfig);
            }
            else
            {
                TabControl.SelectTab(this.Heizung_0_3);
            }
        }

        private void btn_back_Heizung_4_7_Click(object sender, EventArgs e)
        {
            TabControl.SelectTab(this.Schemarechner);
        }

        private void btn_back_Heizung_Konfig_4_7_Click(object sender, EventArgs e)
        {
            TabControl.SelectTab(this.Heizung_0_3);
        }

        #endregion

        /// <summary>
        /// Disposes the designer's component container when disposing, then lets the base form
        /// release its resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
