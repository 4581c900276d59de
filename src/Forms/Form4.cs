/*
 * Lets the user pick the controller type in a modal dialog: either button sets is_MR08 and clears
 * ClosedByXButtonOrAltF4, then its DialogResult OK closes the dialog, so closing it without a
 * button leaves that flag true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ParameterTool.Forms
{
    /// <summary>
    /// Asks for the controller type, MR_08 or MR_12.
    /// </summary>
    public class Form4 : Form
    {
        public bool is_MR08 = false;
        public bool ClosedByXButtonOrAltF4 = true;
        private Label label_Frage;
        private Button btn_MR08;
        private Button btn_MR12;

        public Form4()
        {
            InitializeComponent();
        }

        private void btn_MR08_Click(object sender, EventArgs e)
        {
            is_MR08 = true;
            ClosedByXButtonOrAltF4 = false;
        }

        private void btn_MR12_Click(object sender, EventArgs e)
        {
            is_MR08 = false;
            ClosedByXButtonOrAltF4 = false;
        }

        private void InitializeComponent()
        {
            this.label_Frage = new Label();
            this.btn_MR08 = new Button();
            this.btn_MR12 = new Button();
            this.SuspendLayout();
            this.label_Frage.Location = new Point(12, 12);
            this.label_Frage.Size = new Size(360, 30);
            this.label_Frage.Text = "Welcher Reglertyp ist angeschlossen?";
            this.btn_MR08.Location = new Point(12, 50);
            this.btn_MR08.Size = new Size(170, 30);
            this.btn_MR08.Name = "btn_MR08";
            this.btn_MR08.Text = "MR_08";
            this.btn_MR08.DialogResult = DialogResult.OK;
            this.btn_MR08.Click += new EventHandler(this.btn_MR08_Click);
            this.btn_MR12.Location = new Point(202, 50);
            this.btn_MR12.Size = new Size(170, 30);
            this.btn_MR12.Name = "btn_MR12";
            this.btn_MR12.Text = "MR_12";
            this.btn_MR12.DialogResult = DialogResult.OK;
            this.btn_MR12.Click += new EventHandler(this.btn_MR12_Click);
            this.ClientSize = new Size(384, 92);
            this.Controls.Add(this.label_Frage);
            this.Controls.Add(this.btn_MR08);
            this.Controls.Add(this.btn_MR12);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form4";
            this.Text = "Reglertyp";
            this.ResumeLayout(false);
        }
    }
}
