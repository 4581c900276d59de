/*
 * Paints a button as a filled rounded rectangle with its text in a separate title font and color.
 * OnPaint lets the base button paint first and covers that with the parent's background. It then
 * fills and outlines the path from GetRoundRectangle and draws the text. Radius, TitleFont and
 * TitleForeColor are read again on every paint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ParameterTool
{
    public class CustomButton : Button
    {
        private IContainer components;

        public CustomButton()
        {
            this.DoubleBuffered = true;
            this.Radius = 5;
            TitleForeColor = Color.SteelBlue;
            // TitleFont is set once, two points larger than the control font at that moment, so
            // later changes to Font do not reach it.
            TitleFont = new Font(this.Font.FontFamily, this.Font.Size + 2, FontStyle.Regular);
            BackColor = Color.FromArgb(214, 227, 242);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            // Covering the base painting with the parent background lets the corners outside the
            // rounded path show the parent rather than the standard button face.
            GroupBoxRenderer.DrawParentBackground(pe.Graphics, this.ClientRectangle, this);

            Rectangle rect = this.ClientRectangle;
            using (GraphicsPath gp = GetRoundRectangle(this.ClientRectangle, Radius))
            {

                pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                rect = new Rectangle(0, 0, rect.Width, rect.Height);
                using (SolidBrush sb = new SolidBrush(this.BackColor))
                    pe.Graphics.FillPath(sb, gp);

                RectangleF oldClip = pe.Graphics.ClipBounds;
                pe.Graphics.SetClip(rect);
                using (Pen pen = new Pen(this.BackColor, 1))
                    pe.Graphics.DrawPath(pen, gp);

                TextRenderer.DrawText(pe.Graphics, this.Text, TitleFont, rect, TitleForeColor);
                pe.Graphics.SetClip(oldClip);
            }
        }

        public int Radius { get; set; }
        public Font TitleFont { get; set; }
        public Color TitleForeColor { get; set; }
        /// <summary>
        /// Each corner is an arc in an r-by-r box, so r is the arc's diameter, not its radius. The
        /// right and bottom boxes sit one pixel in: a 100x30 client with r 5 puts them at x 94 and
        /// y 24.
        /// </summary>
        GraphicsPath GetRoundRectangle(Rectangle b, int r)
        {
            GraphicsPath p = new GraphicsPath();
            p.AddArc(b.X, b.Y, r, r, 180, 90);
            p.AddArc(b.X + b.Width - r - 1, b.Y, r, r, 270, 90);
            p.AddArc(b.X + b.Width - r - 1, b.Y + b.Height - r - 1, r, r, 0, 90);
            p.AddArc(b.X, b.Y + b.Height - r - 1, r, r, 90, 90);
            p.CloseAllFigures();
            return p;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

        }
    }
}
