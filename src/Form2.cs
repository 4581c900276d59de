/*
 * Builds the parameter screens for a controller and keeps them in step with the parameter table
 * DPKT. The constructor creates one DataTable per view, gives each the columns ID, Name, Werte and
 * Einheit, and groups the designer's buttons and panels into arrays. It then hands shared state to
 * the Load, Set and Monitor helpers and asks Form4 which controller type is present, which picks
 * the XML schema that GetSchema parses into DPKT. ReloadData fetches values over the serial bus or
 * TCP and lets Load fill the view tables; BindData then copies them into grids and text boxes
 * matched by control name. The Enable and Disable helpers switch button groups for online,
 * firmware and offline modes, and adjustGUItoMR08 strips and shifts controls for the MR_08 layout.
 */
using ParameterTool.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using static ParameterTool.Form1;

namespace ParameterTool
{
    public partial class Form2 : Form
    {

        /// <summary>
        /// Reads the serial settings from Form1 up front, so a baud rate and a slave ID must already
        /// be selected there; without a listed port, SerialPort's default name "COM1" is taken and
        /// a serial start ends in the message that it cannot be opened. Ids used throughout are
        /// 1-based: parameter id n sits in DPKT.Rows[n - 1].
        /// </summary>
        public Form2(Form1 form1, bool offline)
        {
            // These values are read once here. DisableForm1Buttons at the end of the constructor
            // locks the Form1 controls they come from, so Load and Set keep using the same port,
            // baud rate and slave ID.
            _form1 = form1;
            com_port = _form1.cbPort.SelectedItem?.ToString() ?? "COM1";
            baud_rate = Convert.ToInt32(_form1.cbBaudrate.SelectedItem.ToString());
            slave_id = _form1.txtSlaveIDSerialPort.Text;
            
            // add DataTables for system registers, hk's, HK-konfigurationen, Pumpenzuordnung, Mischerzuordnungm, Zeiträume
            // externer Wärmeerzeuger, Konfiguration Puffer, Konfiguration Solar, Zirkulationspumpe, Frischwassermodul, Zwangsladung, Legionellenschutz

            dts_views.Tables.Clear();
            // UBS
            dts_views.Tables.Add(uebergabestation);                                                 // UBS Tagestemperatur, -offset
            // BindData finds a table by taking a grid's name and dropping its first four
            // characters. For example, "dgv_Frischwassermodul" gives "Frischwassermodul", so each
            // grid that should show data needs a table here with that name.
            dts_views.Tables.Add(temperaturoffsets);
            // General Settings
            dts_views.Tables.Add(generaleinstellungen);                                             // General Settings
            dts_views.Tables.Add(austrocknung);
            dts_views.Tables.Add(systemparameter);
            dts_views.Tables.Add(schnellkonfiguration);
            dts_views.Tables.Add(ausgangszuordnung);
            dts_views.Tables.Add(analogeingangszuordnung);
            dts_views.Tables.Add(untertemperaturparameter);
            dts_views.Tables.Add(mmclogging);
            // Heating Circuits
            dts_views.Tables.Add(hk0);                                                              // Heating Circuits, HK-Settngs
            dts_views.Tables.Add(hk1);
            dts_views.Tables.Add(hk2);
            dts_views.Tables.Add(hk3);
            dts_views.Tables.Add(hk4);
            dts_views.Tables.Add(hk5);
            dts_views.Tables.Add(hk6);
            dts_views.Tables.Add(hk7);
            dts_views.Tables.Add(hk0konfig);
            dts_views.Tables.Add(hk1konfig);
            dts_views.Tables.Add(hk2konfig);
            dts_views.Tables.Add(hk3konfig);
            dts_views.Tables.Add(hk4konfig);
            dts_views.Tables.Add(hk5konfig);
            dts_views.Tables.Add(hk6konfig);
            dts_views.Tables.Add(hk7konfig);
            dts_views.Tables.Add(pumpenausganghk0);                                                 // Heating Circuit, Pump Output Configuration
            dts_views.Tables.Add(pumpenausganghk1);                // ZHK_12
            dts_views.Tables.Add(pumpenausganghk2);                // ZHK_22
            dts_views.Tables.Add(pumpenausganghk3);                // ZHK_32
            dts_views.Tables.Add(pumpenausganghk4);                // ZHK_42
            dts_views.Tables.Add(pumpenausganghk5);                // ZHK_52
            dts_views.Tables.Add(pumpenausganghk6);
            dts_views.Tables.Add(pumpenausganghk7);
            dts_views.Tables.Add(mischerausganghk0);                                                // Heating Circuit, Mixer Output Configuration
            dts_views.Tables.Add(mischerausganghk1);               // ZHK_12
            dts_views.Tables.Add(mischerausganghk2);               // ZHK_22
            dts_views.Tables.Add(mischerausganghk3);               // ZHK_32
            dts_views.Tables.Add(mischerausganghk4);               // ZHK_42
            dts_views.Tables.Add(mischerausganghk5);               // ZHK_52
            dts_views.Tables.Add(mischerausganghk6);
            dts_views.Tables.Add(mischerausganghk7);
            dts_views.Tables.Add(zeiträume);
            // Boiler
            dts_views.Tables.Add(regelparameterbasisC);                                             // Boiler, Control Parameter BasisC = external Heatsource
            dts_views.Tables.Add(regelparameterbasisD);                                             // Control Parameter BasisD
            dts_views.Tables.Add(konfigurationbasisC);                                              // Boiler Konfiguration BasisC
            dts_views.Tables.Add(konfigurationbasisD);                                              // Boiler Konfiguration BasisD
            dts_views.Tables.Add(pumpenausgangbasisC);                                              // Boiler Pump Outputs BasisC
            dts_views.Tables.Add(pumpenausgangbasisD);                                              // Boiler Pump Outputs BasisD
            dts_views.Tables.Add(externerkessel);                                                   // Boiler External Heatsource settings
            dts_views.Tables.Add(konfigurationpuffer);                                              // Boiler Puffer konfiguration
            dts_views.Tables.Add(konfigurationsolar);                                               // Boiler Solar konfiguration
            dts_views.Tables.Add(zirkulationspumpe);                                                // Boiler Zirkulationspumpe
            dts_views.Tables.Add(frischwassermodul);                                                // Boiler Frischwassermodul
            dts_views.Tables.Add(boilerzwangsladung);                                               // Boiler Zwangsladung
            dts_views.Tables.Add(lademodulzirkulationspumpe);                                       // Boiler Zirkulationspumpe Frischwassermodul
            // Failures
            dts_views.Tables.Add(stoerungen);                                                       // Failures



            // Every view gets the same four columns. BindData reads them with Field<int>("ID") and
            // Field<string> for the other three, so the column types must stay int and string or
            // those reads throw InvalidCastException.
            foreach (DataTable table in dts_views.Tables)
            {
                table.Columns.Add("ID", typeof(int));
                table.Columns.Add("Name", typeof(string));
                table.Columns.Add("Werte", typeof(string));
                table.Columns.Add("Einheit", typeof(string));
            }



            // The arrays and event wiring below read designer control fields, which are only
            // populated by this call, so it must come before them.
            InitializeComponent();




            // Arrays with related GUI elements and DataGridViews
            set_buttons = new Button[] { btn_SetValues_Station, btn_SetValues_Station_Konfig, btn_SetValues_Heizung_0_3, btn_SetValues_Heizung_Konfig_0_3, btn_SetValues_Heizung_4_7, btn_SetValues_Heizung_Konfig_4_7,
                btn_SetValues_Heizzeiten, btn_SetValues_Boiler };
            // The button groups overlap on purpose. misc_buttons holds everything including
            // btn_to_Upload, misc_buttons_wo_FW_update leaves out btn_to_Upload, and
            // misc_buttons_offline leaves out the two XML buttons but keeps btn_to_Upload. Each
            // Enable/Disable pair below acts on exactly one of these groups.
            load_buttons = new Button[] { btn_Reload, btn_Reload_Station, btn_Reload_Station_Konfig, btn_Reload_Heizung_0_3, btn_Reload_Heizung_Konfig_0_3, btn_Reload_Heizung_4_7, btn_Reload_Heizung_Konfig_4_7,
                btn_Reload_Heizzeiten, btn_Reload_Boiler };
            misc_buttons = new Button[] { btn_Uhrzeit, btn_Parameterblatt, btn_XML_save, btn_XML_load, btn_MMC_save, btn_MMC_load, btn_to_Upload };
            misc_buttons_wo_FW_update = new Button[] { btn_Uhrzeit, btn_Parameterblatt, btn_XML_save, btn_XML_load, btn_MMC_save, btn_MMC_load };
            misc_buttons_offline = new Button[] { btn_Uhrzeit, btn_Parameterblatt, btn_MMC_save, btn_MMC_load, btn_to_Upload };
            panels = new Panel[] { panel_Schemarechner, panel_Station, panel_Station_Konfig, panel_Heizung_0_3, panel_Heizung_4_7, panel_Heizung_Konfig_0_3, panel_Heizung_Konfig_4_7,
                panel_Heizzeiten, panel_Boiler, panel_Parameterblatt };
            // These buttons are only taken out of the layout for the MR_08 controller type, in
            // adjustGUItoMR08.
            unused_buttons = new Button[] { btn_Station_to_Station_Konfig, btn_Heizung_0_3_to_Heizung_Konfig_0_3, btn_Heizung_0_3_to_Heizung_4_7 };
            dashboard_panels = new Panel[] { panelStation, panelB1, panelB2, panelWZ, panelHK0, panelHK1, panelHK2, panelHK3, panelHK4, panelHK5, panelHK6, panelHK7 };



            // Load, Set and Monitor are built before the Form4 dialog runs. The controller type
            // chosen there reaches them only through the later write to is_MR08.Value and the
            // schema handed to GetSchema at the end.
            load_data = new Load(ref db, com_port, baud_rate, slave_id, ref serial_number, dts_views, ref states_dict, ref comboBox_dict, ref is_MR08);
            set_data = new Set(ref db, ref client, com_port, baud_rate, slave_id, _form1, this, DPKT, set_DPKT_dict, HKnames_changes_dict, ref is_MR08);
            // Monitor works on DPKT and is fed text boxes one id at a time through addTextbox.
            monitor = new Monitor(ref DPKT, this, _form1);

            // Without Manual, the default start position would override the Location set on the
            // next line.
            StartPosition = FormStartPosition.Manual;
            Location = new Point(-7, 0);


            // Only direct children of each tab page are wired, because page.Controls is not
            // searched recursively. A grid or text box nested inside a panel gets none of these
            // handlers. Each TextBox directly on a page also needs a name of at least five
            // characters, or the Substring calls below throw.
            foreach (TabPage page in TabControl.TabPages)
            {
                // Leave Event for every TabPage
                page.Leave += new EventHandler(common_tab_Leave);

                // Controls for DataGridViews
                foreach (DataGridView dgv in page.Controls.OfType<DataGridView>())
                {
                    // All grids share these three handlers, so anything specific to one grid has
                    // to be worked out from the sender.
                    dgv.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(common_dgv_DataBindingComplete);
                    dgv.CellValueChanged += new DataGridViewCellEventHandler(common_dgv_CellValueChanged);
                    dgv.CurrentCellDirtyStateChanged += new EventHandler(common_dgv_CurrentCellDirtyStateChanged);

                }

                // Controls for TextBoxes
                foreach (TextBox tb in page.Controls.OfType<TextBox>())
                {
                    // time fields
                    if (tb.Name.Substring(0, 5) == "txtHK" || tb.Name.Substring(0, 4) == "date")
                    {
                        // Enter Event for every TextBox of the TabPage
                        tb.Enter += new EventHandler(common_textBox_Enter);
                        // Leave Event for every TextBox of the TabPage
                        tb.Leave += new EventHandler(common_textBox_Leave);
                    }
                    else if (tb.Name.Substring(0, 4) == "time")
                    {
                        // Enter Event for every time TextBox of the TabPage
                        tb.Enter += new EventHandler(common_time_Enter);
                        // Leave Event for every time TextBox of the TabPage
                        tb.Leave += new EventHandler(common_time_Leave);
                        // KeyPress Alt + J
                        tb.KeyPress += new KeyPressEventHandler(common_time_KeyPress);
                    }


                }

            }



            // Fire Event for send buttons
            btn_SetValues_Station.Click += new EventHandler(common_btn_SetValues_Click);
            // The eight send buttons share one click handler, and so do the reload and back
            // buttons below. The handlers can only tell buttons apart through the sender.
            btn_SetValues_Station_Konfig.Click += new EventHandler(common_btn_SetValues_Click);
            btn_SetValues_Heizung_0_3.Click += new EventHandler(common_btn_SetValues_Click);
            btn_SetValues_Heizung_4_7.Click += new EventHandler(common_btn_SetValues_Click);
            btn_SetValues_Heizung_Konfig_0_3.Click += new EventHandler(common_btn_SetValues_Click);
            btn_SetValues_Heizung_Konfig_4_7.Click += new EventHandler(common_btn_SetValues_Click);
            btn_SetValues_Heizzeiten.Click += new EventHandler(common_btn_SetValues_Click);
            btn_SetValues_Boiler.Click += new EventHandler(common_btn_SetValues_Click);

            // Fire Event for load buttons
            btn_Reload.Click += new EventHandler(common_btn_Reload_Click);
            btn_Reload_Station.Click += new EventHandler(common_btn_Reload_Click);
            btn_Reload_Station_Konfig.Click += new EventHandler(common_btn_Reload_Click);
            btn_Reload_Heizung_0_3.Click += new EventHandler(common_btn_Reload_Click);
            btn_Reload_Heizung_4_7.Click += new EventHandler(common_btn_Reload_Click);
            btn_Reload_Heizung_Konfig_0_3.Click += new EventHandler(common_btn_Reload_Click);
            btn_Reload_Heizung_Konfig_4_7.Click += new EventHandler(common_btn_Reload_Click);
            btn_Reload_Heizzeiten.Click += new EventHandler(common_btn_Reload_Click);
            btn_Reload_Boiler.Click += new EventHandler(common_btn_Reload_Click);


            // Fire Event for back buttons
            btn_back_Station.Click += new EventHandler(common_btn_back_Click);
            btn_back_Heizung_0_3.Click += new EventHandler(common_btn_back_Click);
            btn_back_Heizzeiten.Click += new EventHandler(common_btn_back_Click);
            btn_back_Boiler.Click += new EventHandler(common_btn_back_Click);
            btn_back_Parameterblatt.Click += new EventHandler(common_btn_back_Click);
            btn_back_Upload.Click += new EventHandler(common_btn_back_Click);



            // Check regler-versions
            using (Form4 form4 = new Form4())
            {
                // Form4 decides the controller type. A normal close with is_MR08 set loads the
                // UG08 schema and reshapes the GUI. A normal close without it loads UG12.
                form4.StartPosition = FormStartPosition.CenterParent;
                DialogResult dialog4 = form4.ShowDialog();
                if (form4.is_MR08 && !form4.ClosedByXButtonOrAltF4)
                {
                    // adjustGUItoMR08 runs here, before any data binding, so the grids it removes
                    // never get columns or rows.
                    doc_schema = GetResourceXML("ParameterTool.Resources.XML.UG08.xml");
                    regler_type = "MR_08";
                    adjustGUItoMR08();
                    _form1.bus_ok = true;
                    is_MR08.Value = true;
                }
                else if (!form4.is_MR08 && !form4.ClosedByXButtonOrAltF4)
                {
                    doc_schema = GetResourceXML("ParameterTool.Resources.XML.UG12.xml");
                    regler_type = "MR_12";
                    _form1.bus_ok = true;
                }
                else if (dialog4 == DialogResult.Cancel && form4.ClosedByXButtonOrAltF4)
                {
                    // Closing Form4 with its X or Alt+F4 with a Cancel result returns from the
                    // constructor at this point. doc_status is then not loaded, no buttons are
                    // disabled and GetSchema never runs. bus_ok = false is the only trace of this
                    // early exit.
                    _form1.bus_ok = false;
                    return;

                }
                form4.Dispose();
            }



            // The status XML is the same for both controller types. It is passed with doc_schema
            // to GetViews on every reload.
            doc_status = GetResourceXML("ParameterTool.Resources.XML.STATUS.XML");

            // Both calls precede GetSchema. Until data has been loaded, the connection settings in
            // Form1 are locked and the send, load and misc buttons are off.
            DisableForm1Buttons();
            DisableButtonsForOffline();
            load_data.GetSchema(doc_schema, DPKT);
        }

        /// <summary>
        /// The name must be the full manifest resource name, built from the default namespace,
        /// folder path and file name. For a name that does not exist, GetManifestResourceStream
        /// returns null and Load fails.
        /// </summary>
        public XmlDocument GetResourceXML(string filename)
        {
            XmlDocument xdoc = new XmlDocument();
            Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(filename);
            xdoc.Load(resource);
            resource.Close();
            return xdoc;
        }

        /// <summary>
        /// Counterpart of EnableForm1Buttons. Both switch the same eight Form1 controls, covering
        /// serial, TCP and settings.
        /// </summary>
        public void DisableForm1Buttons()
        {
            _form1.btnConnect.Enabled = false;
            _form1.cbBaudrate.Enabled = false;
            _form1.cbPort.Enabled = false;
            _form1.txtSlaveIDSerialPort.Enabled = false;
            _form1.btnSettings.Enabled = false;
            _form1.txtSlaveIDTcp.Enabled = false;
            _form1.IP.Enabled = false;
            _form1.Port.Enabled = false;
        }

        public void EnableForm1Buttons()
        {
            _form1.btnConnect.Enabled = true;
            _form1.cbBaudrate.Enabled = true;
            _form1.cbPort.Enabled = true;
            _form1.txtSlaveIDSerialPort.Enabled = true;
            _form1.btnSettings.Enabled = true;
            _form1.txtSlaveIDTcp.Enabled = true;
            _form1.IP.Enabled = true;
            _form1.Port.Enabled = true;
        }

        /// <summary>
        /// Turns on every group including btn_to_Upload, but leaves checkBox_monitor as it is.
        /// DisableSendButtons reverses exactly this.
        /// </summary>
        public void EnableSendButtons()
        {
            foreach (Button button in set_buttons)
            {
                button.Enabled = true;
            }

            foreach (Button button in load_buttons)
            {
                button.Enabled = true;
            }

            foreach (Button button in misc_buttons)
            {
                button.Enabled = true;
            }

        }
        /// <summary>
        /// Same as EnableSendButtons except that btn_to_Upload stays untouched and the monitor
        /// checkbox is enabled. DisableSendButtonsForFW is its exact reverse.
        /// </summary>
        public void EnableSendButtonsForFW()
        {
            foreach (Button button in set_buttons)
            {
                button.Enabled = true;
            }

            foreach (Button button in load_buttons)
            {
                button.Enabled = true;
            }

            foreach (Button button in misc_buttons_wo_FW_update)
            {
                button.Enabled = true;
            }


            // Monitoring
            checkBox_monitor.Enabled = true;
        }


        /// <summary>
        /// Besides enabling buttons, this shows the dashboard panels, the monitor checkbox and the
        /// three description labels. The value labels label_Seriennummer, label_Version_Software
        /// and label_Release are not shown here.
        /// </summary>
        public void EnableButtonsForOffline()
        {
            foreach (Button button in set_buttons)
            {
                button.Enabled = true;
            }

            foreach (Button button in load_buttons)
            {
                button.Enabled = true;
            }

            foreach (Button button in misc_buttons_offline)
            {
                button.Enabled = true;
            }

            foreach (Panel panel in dashboard_panels)
            {
                panel.Visible = true;
            }
            // Monitoring
            checkBox_monitor.Visible = true;

            label_Seriennummer_desc.Visible = true;
            label_Version_Software_desc.Visible = true;
            label_Release_desc.Visible = true;

        }

        /// <summary>
        /// Mirror of EnableSendButtons. The monitor checkbox is not changed.
        /// </summary>
        public void DisableSendButtons()
        {
            foreach (Button button in set_buttons)
            {
                button.Enabled = false;
            }

            foreach (Button button in load_buttons)
            {
                button.Enabled = false;
            }

            foreach (Button button in misc_buttons)
            {
                button.Enabled = false;
            }

        }

        /// <summary>
        /// Mirror of EnableSendButtonsForFW: btn_to_Upload keeps its state and monitoring is
        /// disabled.
        /// </summary>
        public void DisableSendButtonsForFW()
        {
            foreach (Button button in set_buttons)
            {
                button.Enabled = false;
            }

            foreach (Button button in load_buttons)
            {
                button.Enabled = false;
            }

            foreach (Button button in misc_buttons_wo_FW_update)
            {
                button.Enabled = false;
            }

            // Monitoring
            checkBox_monitor.Enabled = false;
        }

        /// <summary>
        /// Also hides the dashboard panels, the monitor checkbox and all six serial number, version
        /// and release labels. The constructor calls it so these stay hidden until data is present.
        /// </summary>
        public void DisableButtonsForOffline()
        {
            foreach (Button button in set_buttons)
            {
                button.Enabled = false;
            }

            foreach (Button button in load_buttons)
            {
                button.Enabled = false;
            }

            foreach (Button button in misc_buttons_offline)
            {
                button.Enabled = false;
            }

            foreach (Panel panel in dashboard_panels)
            {
                panel.Visible = false;
            }
            // Monitoring
            checkBox_monitor.Visible = false;

            // Label Serialnumber, Version and Release
            label_Seriennummer_desc.Visible = false;
            label_Version_Software_desc.Visible = false;
            label_Release_desc.Visible = false;

            label_Seriennummer.Visible = false;
            label_Version_Software.Visible = false;
            label_Release.Visible = false;
        }

        /// <summary>
        /// Removes controls that the MR_08 layout does not use and closes the gaps they leave. The
        /// removed buttons, labels, text boxes and grids are gone for the life of this form.
        /// </summary>
        private void adjustGUItoMR08()
        {
            foreach (Panel pan in panels)
            {
                foreach (Button but in unused_buttons)
                {
                    // Contains is true for a control anywhere inside the panel, while Remove only
                    // acts on the panel's direct children.
                    if (pan.Contains(but))
                    {
                        pan.Controls.Remove(but);
                    }
                }
            }

            // back button to the left
            Point location_btn_back = btn_back_Station.Location;
            // With the extra buttons gone, the back buttons move left. For example,
            // btn_back_Station at X=500 ends at X=431, and btn_back_Heizung_0_3 at X=500 ends at
            // X=362.
            btn_back_Station.Location = new Point(location_btn_back.X - 69, location_btn_back.Y);
            location_btn_back = btn_back_Heizung_0_3.Location;
            btn_back_Heizung_0_3.Location = new Point(location_btn_back.X - 138, location_btn_back.Y);

            // Heizzeiten
            for (int i = 78; i <= 118; i++)
            {
                string lblname = "label" + i.ToString();
                System.Windows.Forms.Control label = Heizzeiten.Controls[lblname];
                Heizzeiten.Controls.Remove(label);
            }
            for (int i = 4; i <= 7; i++)
            {
                string txtname = "txtHK_" + i.ToString() + "_heizzeiten";
                System.Windows.Forms.Control textbox = Heizzeiten.Controls[txtname];
                Heizzeiten.Controls.Remove(textbox);
            }

            // Each remaining label is paired with a date box whose number is 98 higher: label119
            // with date_217 and label124 with date_222. Both move 700 px left. These twelve
            // controls must exist on Heizzeiten, because their Location is read without a check.
            for (int i = 119; i <= 124; i++)
            {
                string lblname = "label" + i.ToString();
                System.Windows.Forms.Control label = Heizzeiten.Controls[lblname];
                location_btn_back = label.Location;
                label.Location = new Point(location_btn_back.X - 700, location_btn_back.Y);
                string texname = "date_" + (i + 98);
                System.Windows.Forms.Control date = Heizzeiten.Controls[texname];
                location_btn_back = date.Location;
                date.Location = new Point(location_btn_back.X - 700, location_btn_back.Y);
            }

            // Boiler
            System.Windows.Forms.Control control_boiler = Boiler.Controls["dgv_DefinitionPumpenausgangBasisC"];
            Boiler.Controls.Remove(control_boiler);
            control_boiler = Boiler.Controls["dgv_DefinitionPumpenausgangBasisD"];
            Boiler.Controls.Remove(control_boiler);
            control_boiler = Boiler.Controls["dgv_Frischwassermodul"];
            Boiler.Controls.Remove(control_boiler);
            control_boiler = Boiler.Controls["dgv_BoilerZwangsladung"];
            Boiler.Controls.Remove(control_boiler);
            control_boiler = Boiler.Controls["dgv_LademodulZirkulationspumpe"];
            Boiler.Controls.Remove(control_boiler);

            System.Windows.Forms.Control control_boiler_label = Boiler.Controls["label132"];
            Boiler.Controls.Remove(control_boiler_label);
            control_boiler_label = Boiler.Controls["label136"];
            Boiler.Controls.Remove(control_boiler_label);
            control_boiler_label = Boiler.Controls["label137"];
            Boiler.Controls.Remove(control_boiler_label);
            control_boiler_label = Boiler.Controls["label138"];
            Boiler.Controls.Remove(control_boiler_label);

            // dgv_ExternerKessel and its label139 move up 175 px into the freed space. For
            // example, Y=400 becomes Y=225.
            control_boiler = Boiler.Controls["dgv_ExternerKessel"];
            Point loc_boil = control_boiler.Location;
            control_boiler.Location = new Point(loc_boil.X, loc_boil.Y - 175);

            control_boiler_label = Boiler.Controls["label139"];
            loc_boil = control_boiler_label.Location;
            control_boiler_label.Location = new Point(loc_boil.X, loc_boil.Y - 175);

        }


        /// <summary>
        /// Sizes the grid to exactly fit its content with scrollbars off. The None filter counts
        /// all rows and columns. For example, with the column widths 40+200+100+40=380 and 10 rows
        /// of 25 px, the client size becomes 380 × 253, including the 3 px margin.
        /// </summary>
        private void sizeDGV(DataGridView dgv)
        {
            DataGridViewElementStates states = DataGridViewElementStates.None;
            dgv.ScrollBars = ScrollBars.None;
            var totalHeight = dgv.Rows.GetRowsHeight(states);
            var totalWidth = dgv.Columns.GetColumnsWidth(states);
            dgv.ClientSize = new Size(totalWidth, totalHeight + 3);
        }


        /// <summary>
        /// Adds the columns to every grid on each tab page and fills them from its view table. It
        /// also binds the heating circuit name boxes and fills the time and date boxes from DPKT.
        /// Columns are added unconditionally, so each grid must be cleared first, as ReloadData
        /// does, or a second call would add them again.
        /// </summary>
        public void BindData()
        {

            foreach (TabPage page in TabControl.TabPages)
            {
                foreach (DataGridView DGV in page.Controls.OfType<DataGridView>())
                {
                    string table = DGV.Name.Substring(4);

                    // Add DataGridViewColumns
                    DataGridViewTextBoxColumn column_ID = new DataGridViewTextBoxColumn()
                    {
                        Name = "ID",
                        HeaderText = "ID",
                        Width = 40
                    };

                    DataGridViewTextBoxColumn column_Name = new DataGridViewTextBoxColumn();
                    {
                        column_Name.Name = "Name";
                        column_Name.HeaderText = "Name";
                        column_Name.Width = 200;
                    }

                    DataGridViewTextBoxColumn column_Value = new DataGridViewTextBoxColumn();
                    {
                        column_Value.Name = "Werte";
                        column_Value.HeaderText = "Werte";
                        column_Value.Width = 100;
                    }

                    DataGridViewTextBoxColumn column_Unit = new DataGridViewTextBoxColumn();
                    {
                        column_Unit.Name = "Einheit";
                        column_Unit.HeaderText = "Einheit";
                        column_Unit.Width = 40;
                    }

                    // Column order matters: cells are later added in the order ID, Name, Werte,
                    // Einheit, matching these columns by position.
                    DataGridViewColumn[] columns = { column_ID, column_Name, column_Value, column_Unit };
                    DGV.Columns.AddRange(columns);



                    // comboBox_dict maps a table name to a map from parameter id to choices. Only
                    // tables in it have any read-only cells set here, and only ids in its map can
                    // get a drop-down.
                    if (comboBox_dict.TryGetValue(table, out var combos))
                    {
                        foreach (DataRow row in dts_views.Tables[table].Rows)
                        {
                            DataGridViewRow dgv_row = new DataGridViewRow();
                            dgv_row.Height = 25;

                            // An id with choices gets a combo cell unless its Werte is empty. An
                            // id without choices falls through to a plain text cell further down.
                            if (combos.TryGetValue(row.Field<int>("ID"), out var choices))
                            {
                                DataGridViewTextBoxCell ID = new DataGridViewTextBoxCell();
                                ID.Value = row.Field<int>("ID");
                                dgv_row.Cells.Add(ID);
                                ID.ReadOnly = true;

                                DataGridViewTextBoxCell Name = new DataGridViewTextBoxCell();
                                Name.Value = row.Field<string>("Name");
                                dgv_row.Cells.Add(Name);
                                Name.ReadOnly = true;

                                // An empty Werte gives a blank, read-only value cell in place of a
                                // drop-down, so no choice can be picked for that row.
                                if (row.Field<string>("Werte") == "")
                                {
                                    DataGridViewTextBoxCell Value_v = new DataGridViewTextBoxCell();
                                    Value_v.Value = "";
                                    dgv_row.Cells.Add(Value_v);
                                    Value_v.ReadOnly = true;

                                    DataGridViewTextBoxCell Unit_v = new DataGridViewTextBoxCell();
                                    Unit_v.Value = row.Field<string>("Einheit");
                                    dgv_row.Cells.Add(Unit_v);
                                    Unit_v.ReadOnly = true;

                                }
                                else
                                {
                                    DataGridViewComboBoxCell Combo = new DataGridViewComboBoxCell();
                                    Combo.Style.Font = new Font("Arial", 9.25f);
                                    Combo.DropDownWidth = 180;
                                    // The choices are bound as key/value pairs: Key is the stored
                                    // value and Value is the shown text. Werte must equal one of
                                    // the keys, including its type, which here is string;
                                    // otherwise the grid raises DataError when it shows the cell.
                                    Combo.DataSource = new BindingSource(choices, null);
                                    Combo.ValueMember = "Key";
                                    Combo.DisplayMember = "Value";
                                    Combo.Value = row.Field<string>("Werte");

                                    dgv_row.Cells.Add(Combo);

                                    DataGridViewTextBoxCell Unit_v = new DataGridViewTextBoxCell();
                                    Unit_v.Value = row.Field<string>("Einheit");
                                    dgv_row.Cells.Add(Unit_v);
                                    Unit_v.ReadOnly = true;
                                }


                            }
                            else
                            {
                                DataGridViewTextBoxCell ID = new DataGridViewTextBoxCell();
                                ID.Value = row.Field<int>("ID");
                                dgv_row.Cells.Add(ID);
                                ID.ReadOnly = true;

                                DataGridViewTextBoxCell Name = new DataGridViewTextBoxCell();
                                Name.Value = row.Field<string>("Name");
                                dgv_row.Cells.Add(Name);
                                Name.ReadOnly = true;


                                DataGridViewTextBoxCell Value_v = new DataGridViewTextBoxCell();

                                // The BindingSource only wraps the Werte string.
                                // bs.DataSource.ToString() == "" therefore just tests for an empty
                                // Werte, and the cell receives that same string.
                                BindingSource bs = new BindingSource(row.Field<string>("Werte"), null);

                                if (bs.DataSource.ToString() == "")
                                {
                                    Value_v.Value = "";
                                    dgv_row.Cells.Add(Value_v);
                                    Value_v.ReadOnly = true;

                                    DataGridViewTextBoxCell Unit_v = new DataGridViewTextBoxCell();
                                    Unit_v.Value = row.Field<string>("Einheit");
                                    dgv_row.Cells.Add(Unit_v);
                                    Unit_v.ReadOnly = true;

                                }
                                else
                                {
                                    // Non-empty values in a combo table stay editable. ID, Name
                                    // and Einheit are always read-only in this branch.
                                    Value_v.Value = bs.DataSource;
                                    dgv_row.Cells.Add(Value_v);

                                    DataGridViewTextBoxCell Unit_v = new DataGridViewTextBoxCell();
                                    Unit_v.Value = row.Field<string>("Einheit");
                                    dgv_row.Cells.Add(Unit_v);
                                    Unit_v.ReadOnly = true;
                                }

                            }
                            DGV.Rows.Add(dgv_row);
                        }

                        // Sizing runs after all rows are added, so their 25 px heights are
                        // counted.
                        sizeDGV(DGV);
                    }
                    else
                    {
                        // Tables without a combo map set no cell to read-only here, so whether
                        // these rows can be edited depends only on the grid's own settings.
                        foreach (DataRow row in dts_views.Tables[table].Rows)
                        {
                            DataGridViewRow dgv_row = new DataGridViewRow() { Height = 25 };

                            DataGridViewTextBoxCell ID = new DataGridViewTextBoxCell();
                            ID.Value = row.Field<int>("ID");
                            dgv_row.Cells.Add(ID);

                            DataGridViewTextBoxCell Name = new DataGridViewTextBoxCell();
                            Name.Value = row.Field<string>("Name");
                            dgv_row.Cells.Add(Name);


                            DataGridViewTextBoxCell Value_v = new DataGridViewTextBoxCell();

                            BindingSource bs = new BindingSource(row.Field<string>("Werte"), null);

                            if (bs.DataSource.ToString() == "")
                            {
                                Value_v.Value = "";
                                dgv_row.Cells.Add(Value_v);

                                DataGridViewTextBoxCell Unit_v = new DataGridViewTextBoxCell();
                                Unit_v.Value = row.Field<string>("Einheit");
                                dgv_row.Cells.Add(Unit_v);
                            }
                            else
                            {
                                Value_v.Value = bs.DataSource;
                                dgv_row.Cells.Add(Value_v);

                                DataGridViewTextBoxCell Unit_v = new DataGridViewTextBoxCell();
                                Unit_v.Value = row.Field<string>("Einheit");
                                dgv_row.Cells.Add(Unit_v);
                            }
                            DGV.Rows.Add(dgv_row);
                        }
                        sizeDGV(DGV);
                    }                                    
                }



                // Existing bindings are cleared first because WinForms throws when a second
                // binding targets the same Text property. ReloadData calls BindData again on every
                // reload.
                foreach (TextBox TB in page.Controls.OfType<TextBox>())
                {
                    TB.DataBindings.Clear();
                    string txtb = TB.Name;
                    if (txtb.Substring(0, 5) == "txtHK")
                    {
                        // The digit at index 6 picks the heating circuit. For example,
                        // "txtHK_4_heizzeiten" has '4' there after the six characters "txtHK_", so
                        // its Text binds to HK_names[4].Name. OnPropertyChanged pushes each
                        // keystroke back into HK_names.
                        int i = int.Parse(txtb[6].ToString());
                        TB.DataBindings.Add("Text", HK_names[i], "Name", true, DataSourceUpdateMode.OnPropertyChanged);
                    }
                    else if (TB.Name.Substring(0, 4) == "time" || TB.Name.Substring(0, 4) == "date")
                    {
                        // The three digits after the five-character prefix are a 1-based DPKT id.
                        // For example, "date_217" reads DPKT.Rows[216]. Names need exactly three
                        // digits at that spot, or int.Parse fails.
                        int i = int.Parse(txtb.Substring(5, 3));

                        // An empty Werte hides the box and skips it, so parameters without a value
                        // have no visible field.
                        if (DPKT.Rows[i - 1]["Werte"].ToString() == "")
                        {
                            TB.Visible = false;
                            continue;
                        }

                        if (DPKT.Rows[i - 1]["Werte"].ToString() != "")
                        {
                            TB.Visible = true;
                            TB.Text = DPKT.Rows[i - 1]["Werte"].ToString();
                        }
                    }
                }

            }
            // The version and release labels show the Werte of parameter ids 712 and 728, at rows
            // 711 and 727. DPKT must therefore have at least 728 rows before BindData runs.
            label_Seriennummer.Text = serial_number._str;
            label_Version_Software.Text = DPKT.Rows[711]["Werte"].ToString();
            label_Release.Text = DPKT.Rows[727]["Werte"].ToString();
        }


        /// <summary>
        /// The names are loaded only if loading the values succeeded, because &amp;&amp;
        /// short-circuits. The serial path uses GetFromBus and LoadHKnames, the TCP path
        /// GetFromServer and LoadHKnamesTCP. Any other Comm value, or any failure, goes to the
        /// error message, and the grids keep their old content.
        /// </summary>
        internal void ReloadData()
        {
            if ((_form1.comm == Comm.SerialPort && load_data.GetFromBus(DPKT) && load_data.LoadHKnames(HK_names, DPKT)) ||
                    (_form1.comm == Comm.TCP && load_data.GetFromServer(DPKT) && load_data.LoadHKnamesTCP(HK_names, DPKT)))
            {

                // Clear DataGridViews if there are entries
                foreach (TabPage page in TabControl.TabPages)
                {
                    foreach (DataGridView DGV in page.Controls.OfType<DataGridView>())
                    {
                        // Columns are cleared along with rows because BindData adds all four
                        // columns again.
                        DGV.Rows.Clear();
                        DGV.Columns.Clear();
                    }
                }

                // GetViews rebuilds the view tables from the schema, the status XML and the fresh
                // DPKT, so it must run between clearing the grids and BindData.
                load_data.GetViews( ref doc_schema, ref doc_status, DPKT);
                BindData();
            }
            else
            {
                // load_data._status carries the reason the fetch failed.
                MessageBox.Show(load_data._status, "Fehler bei der Datenabfrage");
            }
        }



        /// <summary>
        /// The label sits 1 px lower than the given y, so that it lines up with a text box placed
        /// by addTextbox at the same y. Its name becomes "label_" plus str_id.
        /// </summary>
        private void addLabel(Panel panel, string str_id, string text, int pos_x, int pos_y, int tabindex)
        {
            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            panel.Controls.Add(label);

            label.AutoSize = true;
            label.Font = new Font("Microsoft Sans Serif", 11.25f);
            label.Location = new Point(pos_x, pos_y + 1);
            label.Name = "label_" + str_id;
            label.Size = new Size(50, 18);
            label.TabIndex = tabindex;
            label.Text = text;
        }
        /// <summary>
        /// Creates a value box for the 1-based DPKT id and registers it with Monitor under that id.
        /// Designer selects the style: "BLUE" and "GREEN" set the text color, and any other value,
        /// "WZ" and "WZ1" included, gives red text. "WZ" and "WZ1" also get a yellow background,
        /// and "WZ1" is one pixel wider.
        /// </summary>
        private void addTextbox(Panel panel, int id, string str_id, int pos_x, int pos_y, int tabindex, string Designer)
        {
            System.Windows.Forms.TextBox box = new System.Windows.Forms.TextBox();
            panel.Controls.Add(box);

            box.BorderStyle = BorderStyle.FixedSingle;

            if (Designer == "BLUE")
            {
                box.ForeColor = Color.Blue;
            }
            else if (Designer == "GREEN")
            {
                box.ForeColor = Color.Green;
            }
            else
            {
                box.ForeColor = Color.Red;
            }

            if (Designer == "WZ" || Designer == "WZ1")
            {
                box.BackColor = Color.Yellow;
            }


            box.Font = new Font("Microsoft Sans Serif", 10.25f);
            box.Location = new Point(pos_x, pos_y);
            box.Name = "textBox_" + str_id;

            if (Designer == "WZ1")
            {
                box.Size = new Size(66, 25);
            }
            else
            {
                box.Size = new Size(65, 25);
            }


            box.TabIndex = tabindex;

            string text;
            // The value is shown with its unit, e.g. Werte "45" and Einheit "°C" give "45 °C". An
            // empty Werte leaves the box empty with no unit.
            if (DPKT.Rows[id - 1] ["Werte"].ToString() != "")
            {
                text = DPKT.Rows[id - 1] ["Werte"].ToString() + " " + DPKT.Rows[id-1]["Einheit"].ToString();
            }
            else
            {
                text = "";
            }
            box.Text = text;

            // KeyPress occurs when a key is pressed while the control has focus.
            box.KeyPress += new KeyPressEventHandler(common_textBox_KeyPress);

            // Registering the box under its id lets Monitor find this box again for that
            // parameter. Each call adds a new box and a new registration.
            monitor.addObserver(id, box);

        }


    }
}
