namespace ParameterTool
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox_Verbindung;
        private System.Windows.Forms.RadioButton rb_Serial;
        private System.Windows.Forms.RadioButton rb_TCP;
        private System.Windows.Forms.Label label_Port;
        private System.Windows.Forms.Label label_Baudrate;
        private System.Windows.Forms.Label label_SlaveIDSerialPort;
        private System.Windows.Forms.Label label_IP;
        private System.Windows.Forms.Label label_TcpPort;
        private System.Windows.Forms.Label label_SlaveIDTcp;
        public System.Windows.Forms.ComboBox cbPort;
        public System.Windows.Forms.ComboBox cbBaudrate;
        public System.Windows.Forms.TextBox txtSlaveIDSerialPort;
        public System.Windows.Forms.TextBox IP;
        public System.Windows.Forms.TextBox Port;
        public System.Windows.Forms.TextBox txtSlaveIDTcp;
        public System.Windows.Forms.Button btnConnect;
        public System.Windows.Forms.Button btnSettings;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox_Verbindung = new System.Windows.Forms.GroupBox();
            this.rb_Serial = new System.Windows.Forms.RadioButton();
            this.rb_TCP = new System.Windows.Forms.RadioButton();
            this.label_Port = new System.Windows.Forms.Label();
            this.label_Baudrate = new System.Windows.Forms.Label();
            this.label_SlaveIDSerialPort = new System.Windows.Forms.Label();
            this.label_IP = new System.Windows.Forms.Label();
            this.label_TcpPort = new System.Windows.Forms.Label();
            this.label_SlaveIDTcp = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.cbBaudrate = new System.Windows.Forms.ComboBox();
            this.txtSlaveIDSerialPort = new System.Windows.Forms.TextBox();
            this.IP = new System.Windows.Forms.TextBox();
            this.Port = new System.Windows.Forms.TextBox();
            this.txtSlaveIDTcp = new System.Windows.Forms.TextBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnSettings = new System.Windows.Forms.Button();
            this.groupBox_Verbindung.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_Verbindung
            // 
            this.groupBox_Verbindung.Controls.Add(this.rb_Serial);
            this.groupBox_Verbindung.Controls.Add(this.label_Port);
            this.groupBox_Verbindung.Controls.Add(this.cbPort);
            this.groupBox_Verbindung.Controls.Add(this.label_Baudrate);
            this.groupBox_Verbindung.Controls.Add(this.cbBaudrate);
            this.groupBox_Verbindung.Controls.Add(this.label_SlaveIDSerialPort);
            this.groupBox_Verbindung.Controls.Add(this.txtSlaveIDSerialPort);
            this.groupBox_Verbindung.Controls.Add(this.rb_TCP);
            this.groupBox_Verbindung.Controls.Add(this.label_IP);
            this.groupBox_Verbindung.Controls.Add(this.IP);
            this.groupBox_Verbindung.Controls.Add(this.label_TcpPort);
            this.groupBox_Verbindung.Controls.Add(this.Port);
            this.groupBox_Verbindung.Controls.Add(this.label_SlaveIDTcp);
            this.groupBox_Verbindung.Controls.Add(this.txtSlaveIDTcp);
            this.groupBox_Verbindung.Location = new System.Drawing.Point(12, 12);
            this.groupBox_Verbindung.Name = "groupBox_Verbindung";
            this.groupBox_Verbindung.Size = new System.Drawing.Size(420, 145);
            this.groupBox_Verbindung.Text = "Verbindung zum Regler";
            // 
            // rb_Serial
            // 
            this.rb_Serial.Checked = true;
            this.rb_Serial.Location = new System.Drawing.Point(12, 22);
            this.rb_Serial.Name = "rb_Serial";
            this.rb_Serial.Size = new System.Drawing.Size(190, 22);
            this.rb_Serial.Text = "Serielle Schnittstelle";
            this.rb_Serial.CheckedChanged += new System.EventHandler(this.rb_Link_CheckedChanged);
            // 
            // label_Port, cbPort
            // 
            this.label_Port.Location = new System.Drawing.Point(12, 52);
            this.label_Port.Size = new System.Drawing.Size(75, 20);
            this.label_Port.Text = "COM-Port";
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPort.Location = new System.Drawing.Point(90, 50);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(110, 21);
            // 
            // label_Baudrate, cbBaudrate
            // 
            this.label_Baudrate.Location = new System.Drawing.Point(12, 82);
            this.label_Baudrate.Size = new System.Drawing.Size(75, 20);
            this.label_Baudrate.Text = "Baudrate";
            this.cbBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudrate.Location = new System.Drawing.Point(90, 80);
            this.cbBaudrate.Name = "cbBaudrate";
            this.cbBaudrate.Size = new System.Drawing.Size(110, 21);
            // 
            // label_SlaveIDSerialPort, txtSlaveIDSerialPort
            // 
            this.label_SlaveIDSerialPort.Location = new System.Drawing.Point(12, 112);
            this.label_SlaveIDSerialPort.Size = new System.Drawing.Size(75, 20);
            this.label_SlaveIDSerialPort.Text = "Adresse";
            this.txtSlaveIDSerialPort.Location = new System.Drawing.Point(90, 110);
            this.txtSlaveIDSerialPort.Name = "txtSlaveIDSerialPort";
            this.txtSlaveIDSerialPort.Size = new System.Drawing.Size(110, 20);
            this.txtSlaveIDSerialPort.Text = "1";
            // 
            // rb_TCP
            // 
            this.rb_TCP.Location = new System.Drawing.Point(218, 22);
            this.rb_TCP.Name = "rb_TCP";
            this.rb_TCP.Size = new System.Drawing.Size(190, 22);
            this.rb_TCP.Text = "Netzwerk (TCP)";
            this.rb_TCP.CheckedChanged += new System.EventHandler(this.rb_Link_CheckedChanged);
            // 
            // label_IP, IP
            // 
            this.label_IP.Location = new System.Drawing.Point(218, 52);
            this.label_IP.Size = new System.Drawing.Size(75, 20);
            this.label_IP.Text = "IP-Adresse";
            this.IP.Location = new System.Drawing.Point(296, 50);
            this.IP.Name = "IP";
            this.IP.Size = new System.Drawing.Size(110, 20);
            // 
            // label_TcpPort, Port
            // 
            this.label_TcpPort.Location = new System.Drawing.Point(218, 82);
            this.label_TcpPort.Size = new System.Drawing.Size(75, 20);
            this.label_TcpPort.Text = "Port";
            this.Port.Location = new System.Drawing.Point(296, 80);
            this.Port.Name = "Port";
            this.Port.Size = new System.Drawing.Size(110, 20);
            // 
            // label_SlaveIDTcp, txtSlaveIDTcp
            // 
            this.label_SlaveIDTcp.Location = new System.Drawing.Point(218, 112);
            this.label_SlaveIDTcp.Size = new System.Drawing.Size(75, 20);
            this.label_SlaveIDTcp.Text = "Adresse";
            this.txtSlaveIDTcp.Location = new System.Drawing.Point(296, 110);
            this.txtSlaveIDTcp.Name = "txtSlaveIDTcp";
            this.txtSlaveIDTcp.Size = new System.Drawing.Size(110, 20);
            this.txtSlaveIDTcp.Text = "1";
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(12, 169);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(205, 34);
            this.btnConnect.Text = "Verbinden";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.Location = new System.Drawing.Point(227, 169);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(205, 34);
            this.btnSettings.Text = "Offline arbeiten";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(444, 215);
            this.Controls.Add(this.groupBox_Verbindung);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Parameter-Tool";
            this.groupBox_Verbindung.ResumeLayout(false);
            this.groupBox_Verbindung.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
