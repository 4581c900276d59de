using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ParameterTool.Funktionalität;
using ParameterTool.Kommunikation;

namespace ParameterTool
{
    partial class Form2
    {
        private System.ComponentModel.IContainer components = null;
        private Form1 _form1;
        private string com_port;
        private int baud_rate;
        private string slave_id;
        private DataBus db = new DataBus();
        private TcpComm client;
        private Load load_data;
        private Set set_data;
        private Monitor monitor;
        private XmlDocument doc_schema;
        private XmlDocument doc_status;
        private string regler_type;
        private BoolWrapper is_MR08 = new BoolWrapper(false);
        private StringWrapper serial_number = new StringWrapper("");
        private Dictionary<string, State> states_dict = new Dictionary<string, State>();
        private Button[] set_buttons;
        private Button[] load_buttons;
        private Button[] misc_buttons;
        private Button[] misc_buttons_wo_FW_update;
        private Button[] misc_buttons_offline;
        private Button[] unused_buttons;
        private Panel[] panels;
        private Panel[] dashboard_panels;
        private Thread thread;
        private bool keep_monitoring = false;
        private object syncLock = new object();
        private TabPage lastfocusedTab;
        private Param_Blatt param_blatt;
        private string path;
        private string upload_file_path;
        private byte[] upload_file_array;

        // Views: table name = grid name without "dgv_" = VIEW KEY of the schema
        DataTable uebergabestation = new DataTable("Übergabestation");
        DataTable temperaturoffsets = new DataTable("Temperaturoffsets");
        DataTable generaleinstellungen = new DataTable("Generaleinstellungen");
        DataTable austrocknung = new DataTable("Austrocknung");
        DataTable systemparameter = new DataTable("Systemparameter");
        DataTable schnellkonfiguration = new DataTable("Schnellkonfiguration");
        DataTable ausgangszuordnung = new DataTable("Ausgangszuordnung");
        DataTable analogeingangszuordnung = new DataTable("Analogeingangszuordnung");
        DataTable untertemperaturparameter = new DataTable("Untertemperaturparameter");
        DataTable mmclogging = new DataTable("MMCLogging");
        DataTable hk0 = new DataTable("HK0");
        DataTable hk1 = new DataTable("HK1");
        DataTable hk2 = new DataTable("HK2");
        DataTable hk3 = new DataTable("HK3");
        DataTable hk4 = new DataTable("HK4");
        DataTable hk5 = new DataTable("HK5");
        DataTable hk6 = new DataTable("HK6");
        DataTable hk7 = new DataTable("HK7");
        DataTable hk0konfig = new DataTable("HK0Konfig");
        DataTable hk1konfig = new DataTable("HK1Konfig");
        DataTable hk2konfig = new DataTable("HK2Konfig");
        DataTable hk3konfig = new DataTable("HK3Konfig");
        DataTable hk4konfig = new DataTable("HK4Konfig");
        DataTable hk5konfig = new DataTable("HK5Konfig");
        DataTable hk6konfig = new DataTable("HK6Konfig");
        DataTable hk7konfig = new DataTable("HK7Konfig");
        DataTable pumpenausganghk0 = new DataTable("PumpenausgangHK0");
        DataTable pumpenausganghk1 = new DataTable("PumpenausgangHK1");
        DataTable pumpenausganghk2 = new DataTable("PumpenausgangHK2");
        DataTable pumpenausganghk3 = new DataTable("PumpenausgangHK3");
        DataTable pumpenausganghk4 = new DataTable("PumpenausgangHK4");
        DataTable pumpenausganghk5 = new DataTable("PumpenausgangHK5");
        DataTable pumpenausganghk6 = new DataTable("PumpenausgangHK6");
        DataTable pumpenausganghk7 = new DataTable("PumpenausgangHK7");
        DataTable mischerausganghk0 = new DataTable("MischerausgangHK0");
        DataTable mischerausganghk1 = new DataTable("MischerausgangHK1");
        DataTable mischerausganghk2 = new DataTable("MischerausgangHK2");
        DataTable mischerausganghk3 = new DataTable("MischerausgangHK3");
        DataTable mischerausganghk4 = new DataTable("MischerausgangHK4");
        DataTable mischerausganghk5 = new DataTable("MischerausgangHK5");
        DataTable mischerausganghk6 = new DataTable("MischerausgangHK6");
        DataTable mischerausganghk7 = new DataTable("MischerausgangHK7");
        DataTable zeiträume = new DataTable("Zeiträume");
        DataTable regelparameterbasisC = new DataTable("RegelparameterBasisC");
        DataTable regelparameterbasisD = new DataTable("RegelparameterBasisD");
        DataTable konfigurationbasisC = new DataTable("KonfigurationBasisC");
        DataTable konfigurationbasisD = new DataTable("KonfigurationBasisD");
        DataTable pumpenausgangbasisC = new DataTable("DefinitionPumpenausgangBasisC");
        DataTable pumpenausgangbasisD = new DataTable("DefinitionPumpenausgangBasisD");
        DataTable externerkessel = new DataTable("ExternerKessel");
        DataTable konfigurationpuffer = new DataTable("KonfigurationPuffer");
        DataTable konfigurationsolar = new DataTable("KonfigurationSolar");
        DataTable zirkulationspumpe = new DataTable("Zirkulationspumpe");
        DataTable frischwassermodul = new DataTable("Frischwassermodul");
        DataTable boilerzwangsladung = new DataTable("BoilerZwangsladung");
        DataTable lademodulzirkulationspumpe = new DataTable("LademodulZirkulationspumpe");
        DataTable stoerungen = new DataTable("Störungen");

        internal CustomTabControl TabControl;
        internal System.Windows.Forms.TabPage Schemarechner;
        internal System.Windows.Forms.TabPage Station;
        internal System.Windows.Forms.TabPage Station_Konfig;
        internal System.Windows.Forms.TabPage Heizung_0_3;
        internal System.Windows.Forms.TabPage Heizung_Konfig_0_3;
        internal System.Windows.Forms.TabPage Heizung_4_7;
        internal System.Windows.Forms.TabPage Heizung_Konfig_4_7;
        internal System.Windows.Forms.TabPage Heizzeiten;
        internal System.Windows.Forms.TabPage Boiler;
        internal System.Windows.Forms.TabPage Parameterblatt;
        internal System.Windows.Forms.TabPage Upload;
        internal System.Windows.Forms.Panel panel_Schemarechner;
        internal CustomButton btn_to_Station;
        internal CustomButton btn_to_Heizung;
        internal CustomButton btn_to_Heizzeiten;
        internal CustomButton btn_to_Boiler;
        internal CustomButton btn_Reload;
        internal CustomButton btn_Uhrzeit;
        internal CustomButton btn_Parameterblatt;
        internal CustomButton btn_XML_save;
        internal CustomButton btn_XML_load;
        internal CustomButton btn_MMC_save;
        internal CustomButton btn_MMC_load;
        internal CustomButton btn_to_Upload;
        internal CustomButton btn_Info;
        internal System.Windows.Forms.CheckBox checkBox_monitor;
        internal System.Windows.Forms.Label label_Seriennummer_desc;
        internal System.Windows.Forms.Label label_Seriennummer;
        internal System.Windows.Forms.Label label_Version_Software_desc;
        internal System.Windows.Forms.Label label_Version_Software;
        internal System.Windows.Forms.Label label_Release_desc;
        internal System.Windows.Forms.Label label_Release;
        internal System.Windows.Forms.Panel panelStation;
        internal System.Windows.Forms.Panel panelB1;
        internal System.Windows.Forms.Panel panelB2;
        internal System.Windows.Forms.Panel panelWZ;
        internal System.Windows.Forms.Panel panelHK0;
        internal System.Windows.Forms.Panel panelHK1;
        internal System.Windows.Forms.Panel panelHK2;
        internal System.Windows.Forms.Panel panelHK3;
        internal System.Windows.Forms.Panel panelHK4;
        internal System.Windows.Forms.Panel panelHK5;
        internal System.Windows.Forms.Panel panelHK6;
        internal System.Windows.Forms.Panel panelHK7;
        internal System.Windows.Forms.Panel panel_Station;
        internal CustomButton btn_SetValues_Station;
        internal CustomButton btn_Reload_Station;
        internal CustomButton btn_Station_to_Station_Konfig;
        internal CustomButton btn_back_Station;
        internal System.Windows.Forms.Panel panel_Station_Konfig;
        internal CustomButton btn_SetValues_Station_Konfig;
        internal CustomButton btn_Reload_Station_Konfig;
        internal CustomButton btn_Station_Konfig_to_Heizung_Konfig_0_3;
        internal CustomButton btn_back_Station_Konfig;
        internal System.Windows.Forms.Panel panel_Heizung_0_3;
        internal CustomButton btn_SetValues_Heizung_0_3;
        internal CustomButton btn_Reload_Heizung_0_3;
        internal CustomButton btn_Heizung_0_3_to_Heizung_Konfig_0_3;
        internal CustomButton btn_Heizung_0_3_to_Heizung_4_7;
        internal CustomButton btn_back_Heizung_0_3;
        internal System.Windows.Forms.Panel panel_Heizung_Konfig_0_3;
        internal CustomButton btn_SetValues_Heizung_Konfig_0_3;
        internal CustomButton btn_Reload_Heizung_Konfig_0_3;
        internal CustomButton btn_Heizung_Konfig_0_3_to_Heizung_Konfig_4_7;
        internal CustomButton btn_back_Heizung_Konfig_0_3;
        internal System.Windows.Forms.Panel panel_Heizung_4_7;
        internal CustomButton btn_SetValues_Heizung_4_7;
        internal CustomButton btn_Reload_Heizung_4_7;
        internal CustomButton btn_Heizung_4_7_to_Heizung_Konfig_4_7;
        internal CustomButton btn_Heizung_4_7_to_Heizung_0_3;
        internal CustomButton btn_back_Heizung_4_7;
        internal System.Windows.Forms.Panel panel_Heizung_Konfig_4_7;
        internal CustomButton btn_SetValues_Heizung_Konfig_4_7;
        internal CustomButton btn_Reload_Heizung_Konfig_4_7;
        internal CustomButton btn_Heizung_Konfig_4_7_to_Heizung_Konfig_0_3;
        internal CustomButton btn_back_Heizung_Konfig_4_7;
        internal System.Windows.Forms.Panel panel_Heizzeiten;
        internal CustomButton btn_SetValues_Heizzeiten;
        internal CustomButton btn_Reload_Heizzeiten;
        internal CustomButton btn_back_Heizzeiten;
        internal System.Windows.Forms.Panel panel_Boiler;
        internal CustomButton btn_SetValues_Boiler;
        internal CustomButton btn_Reload_Boiler;
        internal CustomButton btn_back_Boiler;
        internal System.Windows.Forms.Panel panel_Parameterblatt;
        internal CustomButton btn_write_param_bl;
        internal CustomButton btn_back_Parameterblatt;
        internal System.Windows.Forms.Panel panel_Upload;
        internal CustomButton btn_back_Upload;
        internal System.Windows.Forms.DataGridView dgv_Übergabestation;
        internal System.Windows.Forms.DataGridView dgv_Temperaturoffsets;
        internal System.Windows.Forms.DataGridView dgv_Generaleinstellungen;
        internal System.Windows.Forms.DataGridView dgv_Austrocknung;
        internal System.Windows.Forms.DataGridView dgv_Systemparameter;
        internal System.Windows.Forms.DataGridView dgv_Schnellkonfiguration;
        internal System.Windows.Forms.DataGridView dgv_Ausgangszuordnung;
        internal System.Windows.Forms.DataGridView dgv_Analogeingangszuordnung;
        internal System.Windows.Forms.DataGridView dgv_Untertemperaturparameter;
        internal System.Windows.Forms.DataGridView dgv_MMCLogging;
        internal System.Windows.Forms.DataGridView dgv_Störungen;
        internal System.Windows.Forms.DataGridView dgv_HK0;
        internal System.Windows.Forms.DataGridView dgv_HK1;
        internal System.Windows.Forms.DataGridView dgv_HK2;
        internal System.Windows.Forms.DataGridView dgv_HK3;
        internal System.Windows.Forms.DataGridView dgv_HK4;
        internal System.Windows.Forms.DataGridView dgv_HK5;
        internal System.Windows.Forms.DataGridView dgv_HK6;
        internal System.Windows.Forms.DataGridView dgv_HK7;
        internal System.Windows.Forms.DataGridView dgv_HK0Konfig;
        internal System.Windows.Forms.DataGridView dgv_PumpenausgangHK0;
        internal System.Windows.Forms.DataGridView dgv_MischerausgangHK0;
        internal System.Windows.Forms.DataGridView dgv_HK1Konfig;
        internal System.Windows.Forms.DataGridView dgv_PumpenausgangHK1;
        internal System.Windows.Forms.DataGridView dgv_MischerausgangHK1;
        internal System.Windows.Forms.DataGridView dgv_HK2Konfig;
        internal System.Windows.Forms.DataGridView dgv_PumpenausgangHK2;
        internal System.Windows.Forms.DataGridView dgv_MischerausgangHK2;
        internal System.Windows.Forms.DataGridView dgv_HK3Konfig;
        internal System.Windows.Forms.DataGridView dgv_PumpenausgangHK3;
        internal System.Windows.Forms.DataGridView dgv_MischerausgangHK3;
        internal System.Windows.Forms.DataGridView dgv_HK4Konfig;
        internal System.Windows.Forms.DataGridView dgv_PumpenausgangHK4;
        internal System.Windows.Forms.DataGridView dgv_MischerausgangHK4;
        internal System.Windows.Forms.DataGridView dgv_HK5Konfig;
        internal System.Windows.Forms.DataGridView dgv_PumpenausgangHK5;
        internal System.Windows.Forms.DataGridView dgv_MischerausgangHK5;
        internal System.Windows.Forms.DataGridView dgv_HK6Konfig;
        internal System.Windows.Forms.DataGridView dgv_PumpenausgangHK6;
        internal System.Windows.Forms.DataGridView dgv_MischerausgangHK6;
        internal System.Windows.Forms.DataGridView dgv_HK7Konfig;
        internal System.Windows.Forms.DataGridView dgv_PumpenausgangHK7;
        internal System.Windows.Forms.DataGridView dgv_MischerausgangHK7;
        internal System.Windows.Forms.Label label130;
        internal System.Windows.Forms.DataGridView dgv_RegelparameterBasisC;
        internal System.Windows.Forms.Label label133;
        internal System.Windows.Forms.DataGridView dgv_KonfigurationBasisC;
        internal System.Windows.Forms.Label label132;
        internal System.Windows.Forms.DataGridView dgv_DefinitionPumpenausgangBasisC;
        internal System.Windows.Forms.DataGridView dgv_DefinitionPumpenausgangBasisD;
        internal System.Windows.Forms.Label label131;
        internal System.Windows.Forms.DataGridView dgv_RegelparameterBasisD;
        internal System.Windows.Forms.Label label134;
        internal System.Windows.Forms.DataGridView dgv_KonfigurationBasisD;
        internal System.Windows.Forms.Label label135;
        internal System.Windows.Forms.DataGridView dgv_KonfigurationPuffer;
        internal System.Windows.Forms.Label label140;
        internal System.Windows.Forms.DataGridView dgv_KonfigurationSolar;
        internal System.Windows.Forms.Label label136;
        internal System.Windows.Forms.DataGridView dgv_Frischwassermodul;
        internal System.Windows.Forms.Label label139;
        internal System.Windows.Forms.DataGridView dgv_ExternerKessel;
        internal System.Windows.Forms.Label label141;
        internal System.Windows.Forms.DataGridView dgv_Zirkulationspumpe;
        internal System.Windows.Forms.Label label137;
        internal System.Windows.Forms.DataGridView dgv_BoilerZwangsladung;
        internal System.Windows.Forms.Label label138;
        internal System.Windows.Forms.DataGridView dgv_LademodulZirkulationspumpe;
        internal System.Windows.Forms.Label label77;
        internal System.Windows.Forms.Label label118;
        internal System.Windows.Forms.TextBox txtHK_0_heizzeiten;
        internal System.Windows.Forms.TextBox txtHK_1_heizzeiten;
        internal System.Windows.Forms.TextBox txtHK_2_heizzeiten;
        internal System.Windows.Forms.TextBox txtHK_3_heizzeiten;
        internal System.Windows.Forms.TextBox txtHK_4_heizzeiten;
        internal System.Windows.Forms.TextBox txtHK_5_heizzeiten;
        internal System.Windows.Forms.TextBox txtHK_6_heizzeiten;
        internal System.Windows.Forms.TextBox txtHK_7_heizzeiten;
        internal System.Windows.Forms.Label label119;
        internal System.Windows.Forms.TextBox date_217;
        internal System.Windows.Forms.Label label120;
        internal System.Windows.Forms.TextBox date_218;
        internal System.Windows.Forms.Label label121;
        internal System.Windows.Forms.TextBox date_219;
        internal System.Windows.Forms.Label label122;
        internal System.Windows.Forms.TextBox date_220;
        internal System.Windows.Forms.Label label123;
        internal System.Windows.Forms.TextBox date_221;
        internal System.Windows.Forms.Label label124;
        internal System.Windows.Forms.TextBox date_222;
        internal System.Windows.Forms.DataGridView dgv_Zeiträume;
        internal System.Windows.Forms.TextBox txtBox_title_param_bl;
        internal System.Windows.Forms.TextBox txtBox_kunde_param_bl;
        internal System.Windows.Forms.TextBox txtBox_Tech_param_bl;
        internal System.Windows.Forms.TextBox txt_path_upload_datei;
        internal CustomButton btn_Datei_suchen;
        internal CustomButton btn_Upload;
        internal CustomButton btn_Upload_abbrechen;
        internal System.Windows.Forms.ProgressBar progressBar_upload;
        internal System.Windows.Forms.Label lbl_current;
        internal System.Windows.Forms.Label lbl_von;
        internal System.Windows.Forms.Label lbl_total;

        private TabPage NewTabPage(string name, string text)
        {
            TabPage page = new TabPage(text) { Name = name, AutoScroll = true, BackColor = Color.White };
            this.TabControl.TabPages.Add(page);
            return page;
        }

        private Panel NewPanel(Control parent, string name, int x, int y, int width, int height)
        {
            Panel panel = new Panel() { Name = name, Location = new Point(x, y), Size = new Size(width, height) };
            parent.Controls.Add(panel);
            return panel;
        }

        private CustomButton NewButton(Control parent, string name, string text, int x, int y, int width, int height, System.EventHandler click)
        {
            CustomButton button = new CustomButton() { Name = name, Text = text, Location = new Point(x, y), Size = new Size(width, height) };
            if (click != null)
                button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        private Label NewLabel(Control parent, string name, string text, int x, int y, int width)
        {
            Label label = new Label() { Name = name, Text = text, Location = new Point(x, y), Size = new Size(width, 20) };
            parent.Controls.Add(label);
            return label;
        }

        private TextBox NewTextBox(Control parent, string name, int x, int y, int width)
        {
            TextBox box = new TextBox() { Name = name, Location = new Point(x, y), Size = new Size(width, 20) };
            parent.Controls.Add(box);
            return box;
        }

        private CheckBox NewCheckBox(Control parent, string name, string text, int x, int y, System.EventHandler changed)
        {
            CheckBox box = new CheckBox() { Name = name, Text = text, Location = new Point(x, y), Size = new Size(200, 24) };
            box.CheckStateChanged += changed;
            parent.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// Grid of one view table, with its caption label above it when a caption is given. Its
        /// minimum size shows the header and all rows of the view.
        /// </summary>
        private DataGridView NewGrid(TabPage page, string table, string label, string caption, int x, int y, int rows)
        {
            if (caption != null)
            {
                NewLabel(page, label, caption, x, y, 380).Font = new Font("Arial", 9.75F, FontStyle.Bold);
                y += 20;
            }
            DataGridView grid = new DataGridView()
            {
                Name = "dgv_" + table, Location = new Point(x, y), Size = new Size(380, 100),
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, BackgroundColor = Color.White,
                MinimumSize = new Size(380, 25 * rows + 26)
            };
            page.Controls.Add(grid);
            return grid;
        }

        /// <summary>
        /// Dashboard box: title, status caption and status text; drawBoxes adds the values.
        /// </summary>
        private Panel NewDashboardPanel(TabPage page, string key)
        {
            Panel panel = NewPanel(page, "panel" + key, 0, 0, 220, 175);
            panel.BorderStyle = BorderStyle.FixedSingle;
            panel.BackColor = Color.FromArgb(214, 227, 242);
            NewLabel(panel, "lbl_Title_" + key, key, 5, 5, 210).Font = new Font("Arial", 9.75F, FontStyle.Bold);
            if (key != "WZ")
            {
                NewLabel(panel, "lbl_Status_" + key, "Status:", 5, 30, 60);
                NewLabel(panel, "lbl_Status_" + key + "_out", "", 70, 30, 140);
            }
            return panel;
        }

        /// <summary>
        /// Week schedule of circuit n: its name box, three header labels and seven day labels
        /// (label first .. first + 9) and the time_NNN boxes of DP 265 + 42 * n onwards.
        /// </summary>
        private void NewSchedule(int n, int x, int y, int first)
        {
            string[] days = { "Mo", "Di", "Mi", "Do", "Fr", "Sa", "So" };
            // The name telegram holds 18 characters.
            NewTextBox(this.Heizzeiten, "txtHK_" + n + "_heizzeiten", x + 30, y, 200).MaxLength = 18;
            for (int k = 0; k < 3; k++)
                NewLabel(this.Heizzeiten, "label" + (first + k), (k + 1) + ". Zeit", x + 30 + 90 * k, y + 26, 88);
            for (int d = 0; d < 7; d++)
            {
                NewLabel(this.Heizzeiten, "label" + (first + 3 + d), days[d], x, y + 51 + 22 * d, 28);
                for (int k = 0; k < 6; k++)
                    NewTextBox(this.Heizzeiten, "time_" + (265 + 42 * n + 6 * d + k), x + 30 + 45 * k, y + 48 + 22 * d, 42);
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TabControl = new CustomTabControl() { Name = "TabControl", Dock = DockStyle.Fill };
            this.SuspendLayout();
            this.Schemarechner = NewTabPage("Schemarechner", "Übersicht");
            this.Station = NewTabPage("Station", "Station");
            this.Station_Konfig = NewTabPage("Station_Konfig", "Station Konfiguration");
            this.Heizung_0_3 = NewTabPage("Heizung_0_3", "Heizkreise B-3");
            this.Heizung_Konfig_0_3 = NewTabPage("Heizung_Konfig_0_3", "Konfiguration HK B-3");
            this.Heizung_4_7 = NewTabPage("Heizung_4_7", "Heizkreise 4-7");
            this.Heizung_Konfig_4_7 = NewTabPage("Heizung_Konfig_4_7", "Konfiguration HK 4-7");
            this.Heizzeiten = NewTabPage("Heizzeiten", "Heizzeiten");
            this.Boiler = NewTabPage("Boiler", "Warmwasser");
            this.Parameterblatt = NewTabPage("Parameterblatt", "Parameterblatt");
            this.Upload = NewTabPage("Upload", "Firmware-Upload");
            this.panel_Schemarechner = NewPanel(this.Schemarechner, "panel_Schemarechner", 0, 0, 160, 560);
            this.btn_to_Station = NewButton(this.panel_Schemarechner, "btn_to_Station", "Station", 5, 5, 150, 38, this.btn_to_Station_Click);
            this.btn_to_Heizung = NewButton(this.panel_Schemarechner, "btn_to_Heizung", "Heizkreise", 5, 47, 150, 38, this.btn_to_Heizung_Click);
            this.btn_to_Heizzeiten = NewButton(this.panel_Schemarechner, "btn_to_Heizzeiten", "Heizzeiten", 5, 89, 150, 38, this.btn_to_Heizzeiten_Click);
            this.btn_to_Boiler = NewButton(this.panel_Schemarechner, "btn_to_Boiler", "Warmwasser", 5, 131, 150, 38, this.btn_to_Boiler_Click);
            this.btn_Reload = NewButton(this.panel_Schemarechner, "btn_Reload", "Neu laden", 5, 173, 150, 38, null);
            this.btn_Uhrzeit = NewButton(this.panel_Schemarechner, "btn_Uhrzeit", "Uhrzeit setzen", 5, 215, 150, 38, this.btn_Uhrzeit_Click);
            this.btn_Parameterblatt = NewButton(this.panel_Schemarechner, "btn_Parameterblatt", "Parameterblatt", 5, 257, 150, 38, this.btn_Parameterblatt_Click);
            this.btn_XML_save = NewButton(this.panel_Schemarechner, "btn_XML_save", "XML speichern", 5, 299, 150, 38, this.btn_XML_save_Click);
            this.btn_XML_load = NewButton(this.panel_Schemarechner, "btn_XML_load", "XML laden", 5, 341, 150, 38, this.btn_XML_load_Click);
            this.btn_MMC_save = NewButton(this.panel_Schemarechner, "btn_MMC_save", "MMC speichern", 5, 383, 150, 38, this.btn_save_Click);
            this.btn_MMC_load = NewButton(this.panel_Schemarechner, "btn_MMC_load", "MMC laden", 5, 425, 150, 38, this.btn_load_Click);
            this.btn_to_Upload = NewButton(this.panel_Schemarechner, "btn_to_Upload", "Firmware", 5, 467, 150, 38, this.btn_to_Upload_Click);
            this.btn_Info = NewButton(this.panel_Schemarechner, "btn_Info", "Info", 5, 509, 150, 38, this.btn_Info_Click);
            this.checkBox_monitor = NewCheckBox(this.Schemarechner, "checkBox_monitor", "Istwert-Monitoring", 170, 600, this.checkBox_monitor_CheckStateChanged);
            this.label_Seriennummer_desc = NewLabel(this.Schemarechner, "label_Seriennummer_desc", "Seriennummer:", 400, 600, 120);
            this.label_Seriennummer = NewLabel(this.Schemarechner, "label_Seriennummer", "", 520, 600, 160);
            this.label_Version_Software_desc = NewLabel(this.Schemarechner, "label_Version_Software_desc", "Softwareversion:", 400, 625, 120);
            this.label_Version_Software = NewLabel(this.Schemarechner, "label_Version_Software", "", 520, 625, 160);
            this.label_Release_desc = NewLabel(this.Schemarechner, "label_Release_desc", "Release:", 400, 650, 120);
            this.label_Release = NewLabel(this.Schemarechner, "label_Release", "", 520, 650, 160);
            this.panelStation = NewDashboardPanel(this.Schemarechner, "Station");
            this.panelB1 = NewDashboardPanel(this.Schemarechner, "B1");
            this.panelB2 = NewDashboardPanel(this.Schemarechner, "B2");
            this.panelWZ = NewDashboardPanel(this.Schemarechner, "WZ");
            this.panelHK0 = NewDashboardPanel(this.Schemarechner, "HK0");
            this.panelHK1 = NewDashboardPanel(this.Schemarechner, "HK1");
            this.panelHK2 = NewDashboardPanel(this.Schemarechner, "HK2");
            this.panelHK3 = NewDashboardPanel(this.Schemarechner, "HK3");
            this.panelHK4 = NewDashboardPanel(this.Schemarechner, "HK4");
            this.panelHK5 = NewDashboardPanel(this.Schemarechner, "HK5");
            this.panelHK6 = NewDashboardPanel(this.Schemarechner, "HK6");
            this.panelHK7 = NewDashboardPanel(this.Schemarechner, "HK7");
            this.panel_Station = NewPanel(this.Station, "panel_Station", 0, 0, 1280, 50);
            this.btn_SetValues_Station = NewButton(this.panel_Station, "btn_SetValues_Station", "Senden", 5, 5, 65, 40, null);
            this.btn_Reload_Station = NewButton(this.panel_Station, "btn_Reload_Station", "Laden", 74, 5, 65, 40, null);
            this.btn_Station_to_Station_Konfig = NewButton(this.panel_Station, "btn_Station_to_Station_Konfig", "Konfig", 143, 5, 65, 40, this.btn_Station_to_Station_Konfig_Click);
            this.btn_back_Station = NewButton(this.panel_Station, "btn_back_Station", "Zurück", 212, 5, 65, 40, null);
            this.panel_Station_Konfig = NewPanel(this.Station_Konfig, "panel_Station_Konfig", 0, 0, 1280, 50);
            this.btn_SetValues_Station_Konfig = NewButton(this.panel_Station_Konfig, "btn_SetValues_Station_Konfig", "Senden", 5, 5, 65, 40, null);
            this.btn_Reload_Station_Konfig = NewButton(this.panel_Station_Konfig, "btn_Reload_Station_Konfig", "Laden", 74, 5, 65, 40, null);
            this.btn_Station_Konfig_to_Heizung_Konfig_0_3 = NewButton(this.panel_Station_Konfig, "btn_Station_Konfig_to_Heizung_Konfig_0_3", "HK Konf.", 143, 5, 65, 40, this.btn_Station_Konfig_to_Heizung_Konfig_0_3_Click);
            this.btn_back_Station_Konfig = NewButton(this.panel_Station_Konfig, "btn_back_Station_Konfig", "Zurück", 212, 5, 65, 40, this.btn_back_Station_Konfig_Click);
            this.panel_Heizung_0_3 = NewPanel(this.Heizung_0_3, "panel_Heizung_0_3", 0, 0, 1280, 50);
            this.btn_SetValues_Heizung_0_3 = NewButton(this.panel_Heizung_0_3, "btn_SetValues_Heizung_0_3", "Senden", 5, 5, 65, 40, null);
            this.btn_Reload_Heizung_0_3 = NewButton(this.panel_Heizung_0_3, "btn_Reload_Heizung_0_3", "Laden", 74, 5, 65, 40, null);
            this.btn_Heizung_0_3_to_Heizung_Konfig_0_3 = NewButton(this.panel_Heizung_0_3, "btn_Heizung_0_3_to_Heizung_Konfig_0_3", "Konfig", 143, 5, 65, 40, this.btn_Heizung_0_3_to_Heizung_Konfig_0_3_Click);
            this.btn_Heizung_0_3_to_Heizung_4_7 = NewButton(this.panel_Heizung_0_3, "btn_Heizung_0_3_to_Heizung_4_7", "HK 4-7", 212, 5, 65, 40, this.btn_Heizung_0_3_to_Heizung_4_7_Click);
            this.btn_back_Heizung_0_3 = NewButton(this.panel_Heizung_0_3, "btn_back_Heizung_0_3", "Zurück", 281, 5, 65, 40, null);
            this.panel_Heizung_Konfig_0_3 = NewPanel(this.Heizung_Konfig_0_3, "panel_Heizung_Konfig_0_3", 0, 0, 1280, 50);
            this.btn_SetValues_Heizung_Konfig_0_3 = NewButton(this.panel_Heizung_Konfig_0_3, "btn_SetValues_Heizung_Konfig_0_3", "Senden", 5, 5, 65, 40, null);
            this.btn_Reload_Heizung_Konfig_0_3 = NewButton(this.panel_Heizung_Konfig_0_3, "btn_Reload_Heizung_Konfig_0_3", "Laden", 74, 5, 65, 40, null);
            this.btn_Heizung_Konfig_0_3_to_Heizung_Konfig_4_7 = NewButton(this.panel_Heizung_Konfig_0_3, "btn_Heizung_Konfig_0_3_to_Heizung_Konfig_4_7", "HK 4-7", 143, 5, 65, 40, this.btn_Heizung_Konfig_0_3_to_Heizung_Konfig_4_7_Click);
            this.btn_back_Heizung_Konfig_0_3 = NewButton(this.panel_Heizung_Konfig_0_3, "btn_back_Heizung_Konfig_0_3", "Zurück", 212, 5, 65, 40, this.btn_back_Heizung_Konfig_0_3_Click);
            this.panel_Heizung_4_7 = NewPanel(this.Heizung_4_7, "panel_Heizung_4_7", 0, 0, 1280, 50);
            this.btn_SetValues_Heizung_4_7 = NewButton(this.panel_Heizung_4_7, "btn_SetValues_Heizung_4_7", "Senden", 5, 5, 65, 40, null);
            this.btn_Reload_Heizung_4_7 = NewButton(this.panel_Heizung_4_7, "btn_Reload_Heizung_4_7", "Laden", 74, 5, 65, 40, null);
            this.btn_Heizung_4_7_to_Heizung_Konfig_4_7 = NewButton(this.panel_Heizung_4_7, "btn_Heizung_4_7_to_Heizung_Konfig_4_7", "Konfig", 143, 5, 65, 40, this.btn_Heizung_4_7_to_Heizung_Konfig_4_7_Click);
            this.btn_Heizung_4_7_to_Heizung_0_3 = NewButton(this.panel_Heizung_4_7, "btn_Heizung_4_7_to_Heizung_0_3", "HK 0-3", 212, 5, 65, 40, this.btn_Heizung_4_7_to_Heizung_0_3_Click);
            this.btn_back_Heizung_4_7 = NewButton(this.panel_Heizung_4_7, "btn_back_Heizung_4_7", "Zurück", 281, 5, 65, 40, this.btn_back_Heizung_4_7_Click);
            this.panel_Heizung_Konfig_4_7 = NewPanel(this.Heizung_Konfig_4_7, "panel_Heizung_Konfig_4_7", 0, 0, 1280, 50);
            this.btn_SetValues_Heizung_Konfig_4_7 = NewButton(this.panel_Heizung_Konfig_4_7, "btn_SetValues_Heizung_Konfig_4_7", "Senden", 5, 5, 65, 40, null);
            this.btn_Reload_Heizung_Konfig_4_7 = NewButton(this.panel_Heizung_Konfig_4_7, "btn_Reload_Heizung_Konfig_4_7", "Laden", 74, 5, 65, 40, null);
            this.btn_Heizung_Konfig_4_7_to_Heizung_Konfig_0_3 = NewButton(this.panel_Heizung_Konfig_4_7, "btn_Heizung_Konfig_4_7_to_Heizung_Konfig_0_3", "HK 0-3", 143, 5, 65, 40, this.btn_Heizung_Konfig_4_7_to_Heizung_Konfig_0_3_Click);
            this.btn_back_Heizung_Konfig_4_7 = NewButton(this.panel_Heizung_Konfig_4_7, "btn_back_Heizung_Konfig_4_7", "Zurück", 212, 5, 65, 40, this.btn_back_Heizung_Konfig_4_7_Click);
            this.panel_Heizzeiten = NewPanel(this.Heizzeiten, "panel_Heizzeiten", 0, 0, 1280, 50);
            this.btn_SetValues_Heizzeiten = NewButton(this.panel_Heizzeiten, "btn_SetValues_Heizzeiten", "Senden", 5, 5, 65, 40, null);
            this.btn_Reload_Heizzeiten = NewButton(this.panel_Heizzeiten, "btn_Reload_Heizzeiten", "Laden", 74, 5, 65, 40, null);
            this.btn_back_Heizzeiten = NewButton(this.panel_Heizzeiten, "btn_back_Heizzeiten", "Zurück", 143, 5, 65, 40, null);
            this.panel_Boiler = NewPanel(this.Boiler, "panel_Boiler", 0, 0, 1280, 50);
            this.btn_SetValues_Boiler = NewButton(this.panel_Boiler, "btn_SetValues_Boiler", "Senden", 5, 5, 65, 40, null);
            this.btn_Reload_Boiler = NewButton(this.panel_Boiler, "btn_Reload_Boiler", "Laden", 74, 5, 65, 40, null);
            this.btn_back_Boiler = NewButton(this.panel_Boiler, "btn_back_Boiler", "Zurück", 143, 5, 65, 40, null);
            this.panel_Parameterblatt = NewPanel(this.Parameterblatt, "panel_Parameterblatt", 0, 0, 1280, 50);
            this.btn_write_param_bl = NewButton(this.panel_Parameterblatt, "btn_write_param_bl", "PDF", 5, 5, 65, 40, this.btn_write_param_bl_Click);
            this.btn_back_Parameterblatt = NewButton(this.panel_Parameterblatt, "btn_back_Parameterblatt", "Zurück", 74, 5, 65, 40, null);
            this.panel_Upload = NewPanel(this.Upload, "panel_Upload", 0, 0, 1280, 50);
            this.btn_back_Upload = NewButton(this.panel_Upload, "btn_back_Upload", "Zurück", 5, 5, 65, 40, null);
            this.dgv_Übergabestation = NewGrid(this.Station, "Übergabestation", "label_Übergabestation", "Übergabestation", 10, 60, 10);
            this.dgv_Temperaturoffsets = NewGrid(this.Station, "Temperaturoffsets", "label_Temperaturoffsets", "Temperaturoffsets", 430, 60, 6);
            this.dgv_Generaleinstellungen = NewGrid(this.Station, "Generaleinstellungen", "label_Generaleinstellungen", "Generaleinstellungen", 850, 60, 8);
            this.dgv_Austrocknung = NewGrid(this.Station, "Austrocknung", "label_Austrocknung", "Austrocknung", 430, 271, 6);
            this.dgv_Systemparameter = NewGrid(this.Station_Konfig, "Systemparameter", "label_Systemparameter", "Systemparameter", 10, 60, 11);
            this.dgv_Schnellkonfiguration = NewGrid(this.Station_Konfig, "Schnellkonfiguration", "label_Schnellkonfiguration", "Schnellkonfiguration", 430, 60, 11);
            this.dgv_Ausgangszuordnung = NewGrid(this.Station_Konfig, "Ausgangszuordnung", "label_Ausgangszuordnung", "Ausgangszuordnung", 850, 60, 8);
            this.dgv_Analogeingangszuordnung = NewGrid(this.Station_Konfig, "Analogeingangszuordnung", "label_Analogeingangszuordnung", "Analogeingangszuordnung", 850, 321, 6);
            this.dgv_Untertemperaturparameter = NewGrid(this.Station_Konfig, "Untertemperaturparameter", "label_Untertemperaturparameter", "Untertemperatur", 10, 396, 4);
            this.dgv_MMCLogging = NewGrid(this.Station_Konfig, "MMCLogging", "label_MMCLogging", "MMC-Logging", 430, 396, 10);
            this.dgv_Störungen = NewGrid(this.Station_Konfig, "Störungen", "label_Störungen", "Störungen", 850, 532, 4);
            this.dgv_HK0 = NewGrid(this.Heizung_0_3, "HK0", "label_HK0", "Heizkreis B", 10, 60, 8);
            this.dgv_HK1 = NewGrid(this.Heizung_0_3, "HK1", "label_HK1", "Heizkreis 1", 430, 60, 8);
            this.dgv_HK2 = NewGrid(this.Heizung_0_3, "HK2", "label_HK2", "Heizkreis 2", 850, 60, 8);
            this.dgv_HK3 = NewGrid(this.Heizung_0_3, "HK3", "label_HK3", "Heizkreis 3", 10, 321, 8);
            this.dgv_HK4 = NewGrid(this.Heizung_4_7, "HK4", "label_HK4", "Heizkreis 4", 10, 60, 8);
            this.dgv_HK5 = NewGrid(this.Heizung_4_7, "HK5", "label_HK5", "Heizkreis 5", 430, 60, 8);
            this.dgv_HK6 = NewGrid(this.Heizung_4_7, "HK6", "label_HK6", "Heizkreis 6", 850, 60, 8);
            this.dgv_HK7 = NewGrid(this.Heizung_4_7, "HK7", "label_HK7", "Heizkreis 7", 10, 321, 8);
            this.dgv_HK0Konfig = NewGrid(this.Heizung_Konfig_0_3, "HK0Konfig", "label_HK0Konfig", "Konfiguration Heizkreis B", 10, 60, 4);
            this.dgv_PumpenausgangHK0 = NewGrid(this.Heizung_Konfig_0_3, "PumpenausgangHK0", "label_PumpenausgangHK0", "Pumpenausgang Heizkreis B", 430, 60, 2);
            this.dgv_MischerausgangHK0 = NewGrid(this.Heizung_Konfig_0_3, "MischerausgangHK0", "label_MischerausgangHK0", "Mischerausgang Heizkreis B", 850, 60, 2);
            this.dgv_HK1Konfig = NewGrid(this.Heizung_Konfig_0_3, "HK1Konfig", "label_HK1Konfig", "Konfiguration Heizkreis 1", 430, 171, 4);
            this.dgv_PumpenausgangHK1 = NewGrid(this.Heizung_Konfig_0_3, "PumpenausgangHK1", "label_PumpenausgangHK1", "Pumpenausgang Heizkreis 1", 850, 171, 2);
            this.dgv_MischerausgangHK1 = NewGrid(this.Heizung_Konfig_0_3, "MischerausgangHK1", "label_MischerausgangHK1", "Mischerausgang Heizkreis 1", 10, 221, 2);
            this.dgv_HK2Konfig = NewGrid(this.Heizung_Konfig_0_3, "HK2Konfig", "label_HK2Konfig", "Konfiguration Heizkreis 2", 850, 282, 4);
            this.dgv_PumpenausgangHK2 = NewGrid(this.Heizung_Konfig_0_3, "PumpenausgangHK2", "label_PumpenausgangHK2", "Pumpenausgang Heizkreis 2", 10, 332, 2);
            this.dgv_MischerausgangHK2 = NewGrid(this.Heizung_Konfig_0_3, "MischerausgangHK2", "label_MischerausgangHK2", "Mischerausgang Heizkreis 2", 430, 332, 2);
            this.dgv_HK3Konfig = NewGrid(this.Heizung_Konfig_0_3, "HK3Konfig", "label_HK3Konfig", "Konfiguration Heizkreis 3", 10, 443, 4);
            this.dgv_PumpenausgangHK3 = NewGrid(this.Heizung_Konfig_0_3, "PumpenausgangHK3", "label_PumpenausgangHK3", "Pumpenausgang Heizkreis 3", 430, 443, 2);
            this.dgv_MischerausgangHK3 = NewGrid(this.Heizung_Konfig_0_3, "MischerausgangHK3", "label_MischerausgangHK3", "Mischerausgang Heizkreis 3", 850, 443, 2);
            this.dgv_HK4Konfig = NewGrid(this.Heizung_Konfig_4_7, "HK4Konfig", "label_HK4Konfig", "Konfiguration Heizkreis 4", 10, 60, 4);
            this.dgv_PumpenausgangHK4 = NewGrid(this.Heizung_Konfig_4_7, "PumpenausgangHK4", "label_PumpenausgangHK4", "Pumpenausgang Heizkreis 4", 430, 60, 2);
            this.dgv_MischerausgangHK4 = NewGrid(this.Heizung_Konfig_4_7, "MischerausgangHK4", "label_MischerausgangHK4", "Mischerausgang Heizkreis 4", 850, 60, 2);
            this.dgv_HK5Konfig = NewGrid(this.Heizung_Konfig_4_7, "HK5Konfig", "label_HK5Konfig", "Konfiguration Heizkreis 5", 430, 171, 4);
            this.dgv_PumpenausgangHK5 = NewGrid(this.Heizung_Konfig_4_7, "PumpenausgangHK5", "label_PumpenausgangHK5", "Pumpenausgang Heizkreis 5", 850, 171, 2);
            this.dgv_MischerausgangHK5 = NewGrid(this.Heizung_Konfig_4_7, "MischerausgangHK5", "label_MischerausgangHK5", "Mischerausgang Heizkreis 5", 10, 221, 2);
            this.dgv_HK6Konfig = NewGrid(this.Heizung_Konfig_4_7, "HK6Konfig", "label_HK6Konfig", "Konfiguration Heizkreis 6", 850, 282, 4);
            this.dgv_PumpenausgangHK6 = NewGrid(this.Heizung_Konfig_4_7, "PumpenausgangHK6", "label_PumpenausgangHK6", "Pumpenausgang Heizkreis 6", 10, 332, 2);
            this.dgv_MischerausgangHK6 = NewGrid(this.Heizung_Konfig_4_7, "MischerausgangHK6", "label_MischerausgangHK6", "Mischerausgang Heizkreis 6", 430, 332, 2);
            this.dgv_HK7Konfig = NewGrid(this.Heizung_Konfig_4_7, "HK7Konfig", "label_HK7Konfig", "Konfiguration Heizkreis 7", 10, 443, 4);
            this.dgv_PumpenausgangHK7 = NewGrid(this.Heizung_Konfig_4_7, "PumpenausgangHK7", "label_PumpenausgangHK7", "Pumpenausgang Heizkreis 7", 430, 443, 2);
            this.dgv_MischerausgangHK7 = NewGrid(this.Heizung_Konfig_4_7, "MischerausgangHK7", "label_MischerausgangHK7", "Mischerausgang Heizkreis 7", 850, 443, 2);
            this.dgv_RegelparameterBasisC = NewGrid(this.Boiler, "RegelparameterBasisC", "label130", "Regelparameter Warmwasser 1", 10, 60, 6);
            this.label130 = (System.Windows.Forms.Label)this.Boiler.Controls["label130"];
            this.dgv_KonfigurationBasisC = NewGrid(this.Boiler, "KonfigurationBasisC", "label133", "Konfiguration Warmwasser 1", 10, 271, 3);
            this.label133 = (System.Windows.Forms.Label)this.Boiler.Controls["label133"];
            this.dgv_DefinitionPumpenausgangBasisC = NewGrid(this.Boiler, "DefinitionPumpenausgangBasisC", "label132", "Pumpenausgänge Warmwasser 1 / 2", 10, 407, 2);
            this.label132 = (System.Windows.Forms.Label)this.Boiler.Controls["label132"];
            this.dgv_DefinitionPumpenausgangBasisD = NewGrid(this.Boiler, "DefinitionPumpenausgangBasisD", null, null, 10, 503, 2);
            this.dgv_RegelparameterBasisD = NewGrid(this.Boiler, "RegelparameterBasisD", "label131", "Regelparameter Warmwasser 2", 430, 60, 6);
            this.label131 = (System.Windows.Forms.Label)this.Boiler.Controls["label131"];
            this.dgv_KonfigurationBasisD = NewGrid(this.Boiler, "KonfigurationBasisD", "label134", "Konfiguration Warmwasser 2", 430, 271, 3);
            this.label134 = (System.Windows.Forms.Label)this.Boiler.Controls["label134"];
            this.dgv_KonfigurationPuffer = NewGrid(this.Boiler, "KonfigurationPuffer", "label135", "Konfiguration Puffer", 430, 407, 4);
            this.label135 = (System.Windows.Forms.Label)this.Boiler.Controls["label135"];
            this.dgv_KonfigurationSolar = NewGrid(this.Boiler, "KonfigurationSolar", "label140", "Konfiguration Solar", 430, 568, 4);
            this.label140 = (System.Windows.Forms.Label)this.Boiler.Controls["label140"];
            this.dgv_Frischwassermodul = NewGrid(this.Boiler, "Frischwassermodul", "label136", "Frischwassermodul", 850, 60, 4);
            this.label136 = (System.Windows.Forms.Label)this.Boiler.Controls["label136"];
            this.dgv_ExternerKessel = NewGrid(this.Boiler, "ExternerKessel", "label139", "Externer Kessel", 850, 233, 5);
            this.label139 = (System.Windows.Forms.Label)this.Boiler.Controls["label139"];
            this.dgv_Zirkulationspumpe = NewGrid(this.Boiler, "Zirkulationspumpe", "label141", "Zirkulationspumpe", 850, 419, 4);
            this.label141 = (System.Windows.Forms.Label)this.Boiler.Controls["label141"];
            this.dgv_BoilerZwangsladung = NewGrid(this.Boiler, "BoilerZwangsladung", "label137", "Zwangsladung", 850, 580, 3);
            this.label137 = (System.Windows.Forms.Label)this.Boiler.Controls["label137"];
            this.dgv_LademodulZirkulationspumpe = NewGrid(this.Boiler, "LademodulZirkulationspumpe", "label138", "Lademodul Zirkulationspumpe", 850, 716, 3);
            this.label138 = (System.Windows.Forms.Label)this.Boiler.Controls["label138"];
            this.label77 = NewLabel(this.Heizzeiten, "label77", "Heizkreise B - 3", 10, 55, 200);
            this.label118 = NewLabel(this.Heizzeiten, "label118", "Heizkreise 4 - 7", 710, 55, 200);
            for (int n = 0; n < 8; n++)
                NewSchedule(n, 10 + 700 * (n / 4) + 345 * (n % 2), 80 + 205 * ((n / 2) % 2), n < 4 ? 37 + 10 * n : 78 + 10 * (n - 4));
            this.txtHK_0_heizzeiten = (System.Windows.Forms.TextBox)this.Heizzeiten.Controls["txtHK_0_heizzeiten"];
            this.txtHK_1_heizzeiten = (System.Windows.Forms.TextBox)this.Heizzeiten.Controls["txtHK_1_heizzeiten"];
            this.txtHK_2_heizzeiten = (System.Windows.Forms.TextBox)this.Heizzeiten.Controls["txtHK_2_heizzeiten"];
            this.txtHK_3_heizzeiten = (System.Windows.Forms.TextBox)this.Heizzeiten.Controls["txtHK_3_heizzeiten"];
            this.txtHK_4_heizzeiten = (System.Windows.Forms.TextBox)this.Heizzeiten.Controls["txtHK_4_heizzeiten"];
            this.txtHK_5_heizzeiten = (System.Windows.Forms.TextBox)this.Heizzeiten.Controls["txtHK_5_heizzeiten"];
            this.txtHK_6_heizzeiten = (System.Windows.Forms.TextBox)this.Heizzeiten.Controls["txtHK_6_heizzeiten"];
            this.txtHK_7_heizzeiten = (System.Windows.Forms.TextBox)this.Heizzeiten.Controls["txtHK_7_heizzeiten"];
            this.label119 = NewLabel(this.Heizzeiten, "label119", "Urlaub von: Tag", 1410, 83, 110);
            this.date_217 = NewTextBox(this.Heizzeiten, "date_217", 1525, 80, 50);
            this.label120 = NewLabel(this.Heizzeiten, "label120", "Monat", 1410, 111, 110);
            this.date_218 = NewTextBox(this.Heizzeiten, "date_218", 1525, 108, 50);
            this.label121 = NewLabel(this.Heizzeiten, "label121", "Jahr", 1410, 139, 110);
            this.date_219 = NewTextBox(this.Heizzeiten, "date_219", 1525, 136, 50);
            this.label122 = NewLabel(this.Heizzeiten, "label122", "Urlaub bis: Tag", 1410, 167, 110);
            this.date_220 = NewTextBox(this.Heizzeiten, "date_220", 1525, 164, 50);
            this.label123 = NewLabel(this.Heizzeiten, "label123", "Monat", 1410, 195, 110);
            this.date_221 = NewTextBox(this.Heizzeiten, "date_221", 1525, 192, 50);
            this.label124 = NewLabel(this.Heizzeiten, "label124", "Jahr", 1410, 223, 110);
            this.date_222 = NewTextBox(this.Heizzeiten, "date_222", 1525, 220, 50);
            this.dgv_Zeiträume = NewGrid(this.Heizzeiten, "Zeiträume", "label_Zeiträume", "Zeiträume", 10, 500, 9);
            NewLabel(this.Parameterblatt, "label_title_param_bl", "Titel", 10, 73, 90);
            this.txtBox_title_param_bl = NewTextBox(this.Parameterblatt, "txtBox_title_param_bl", 100, 70, 400);
            NewLabel(this.Parameterblatt, "label_kunde_param_bl", "Kunde", 10, 103, 90);
            this.txtBox_kunde_param_bl = NewTextBox(this.Parameterblatt, "txtBox_kunde_param_bl", 100, 100, 400);
            NewLabel(this.Parameterblatt, "label_Tech_param_bl", "Techniker", 10, 133, 90);
            this.txtBox_Tech_param_bl = NewTextBox(this.Parameterblatt, "txtBox_Tech_param_bl", 100, 130, 400);
            NewLabel(this.Upload, "label_upload_datei", "Firmware-Datei (.bin)", 10, 73, 140);
            this.txt_path_upload_datei = NewTextBox(this.Upload, "txt_path_upload_datei", 150, 70, 400);
            this.txt_path_upload_datei.TextChanged += new System.EventHandler(this.txt_path_upload_datei_TextChanged);
            this.btn_Datei_suchen = NewButton(this.Upload, "btn_Datei_suchen", "Suchen", 560, 62, 100, 40, this.btn_Datei_suchen_Click);
            this.btn_Upload = NewButton(this.Upload, "btn_Upload", "Hochladen", 150, 110, 120, 40, this.btn_Upload_Click);
            this.btn_Upload_abbrechen = NewButton(this.Upload, "btn_Upload_abbrechen", "Abbrechen", 280, 110, 120, 40, this.btn_Upload_abbrechen_Click);
            this.progressBar_upload = new System.Windows.Forms.ProgressBar() { Name = "progressBar_upload", Location = new System.Drawing.Point(150, 190), Size = new System.Drawing.Size(400, 25) };
            this.Upload.Controls.Add(this.progressBar_upload);
            this.lbl_current = NewLabel(this.Upload, "lbl_current", " ", 150, 165, 34);
            this.lbl_von = NewLabel(this.Upload, "lbl_von", "von", 186, 165, 28);
            this.lbl_total = NewLabel(this.Upload, "lbl_total", " ", 216, 165, 60);
            this.lbl_current.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Controls.Add(this.TabControl);
            this.ClientSize = new Size(1300, 760);
            this.Name = "Form2";
            this.Text = "Parameter-Tool";
            this.Load += new System.EventHandler(this.Form2_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form2_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.Form2_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
