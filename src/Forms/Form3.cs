/*
 * Dialog asking whether to load the configuration from a file or use the defaults; the file button
 * gives Yes, the defaults button No, and both clear the close flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ParameterTool.Forms
{
    /// <summary>
    /// Offline start: Yes loads a configuration file, No the built-in defaults.
    /// </summary>
    public class Form3 : Form
    {
        /// <summary>
        /// Stays true if the dialog closes without either button being clicked, since only
        /// btn_Click sets it to false.
        /// </summary>
        public bool ClosedByXButtonOrAltF4 = true;
        private Label label_Frage;
        private Button btn_Datei;
        private Button btn_Standard;

        public Form3()
        {
            InitializeComponent();
        }

        private void btn_Click(object sender, EventArgs e)
        {
            ClosedByXButtonOrAltF4 = false;
        }

        private void InitializeComponent()
        {
            this.label_Frage = new Label();
            this.btn_Datei = new Button();
            this.btn_Standard = new Button();
            this.SuspendLayout();
            this.label_Frage.Location = new Point(12, 12);
            this.label_Frage.Size = new Size(360, 40);
            this.label_Frage.Text = "Konfiguration aus einer Datei laden oder die Standardwerte verwenden?";
            this.btn_Datei.Location = new Point(12, 60);
            this.btn_Datei.Size = new Size(170, 30);
            this.btn_Datei.Name = "btn_Datei";
            this.btn_Datei.Text = "Datei laden";
            this.btn_Datei.DialogResult = DialogResult.Yes;
            this.btn_Datei.Click += new EventHandler(this.btn_Click);
            this.btn_Standard.Location = new Point(202, 60);
            this.btn_Standard.Size = new Size(170, 30);
            this.btn_Standard.Name = "btn_Standard";
            this.btn_Standard.Text = "Standardwerte";
            this.btn_Standard.DialogResult = DialogResult.No;
            this.btn_Standard.Click += new EventHandler(this.btn_Click);
            this.ClientSize = new Size(384, 102);
            this.Controls.Add(this.label_Frage);
            this.Controls.Add(this.btn_Datei);
            this.Controls.Add(this.btn_Standard);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form3";
            this.Text = "Offline-Konfiguration";
            this.ResumeLayout(false);
        }
    }
}
