/*
 * Paints a group box frame in a settable color with its caption set into the top edge. The border
 * is drawn first, then a background-colored strip covers part of it, and the caption is written
 * over that strip.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public partial class GalretiaGroupBox : GroupBox
    {
        public Color BorderColor { get; set; } = Color.White;
        public GalretiaGroupBox()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Size sizeText = TextRenderer.MeasureText(Text, Font);

            Rectangle rectBorder = ClientRectangle;
            // Moving the top down by half the text height and shrinking the height by the same
            // amount keeps the bottom edge fixed. For example, 16-pixel-high text moves the top
            // line down 8 pixels, so it runs through the caption's middle.
            rectBorder.Y += sizeText.Height / 2;
            rectBorder.Height -= sizeText.Height / 2;

            ControlPaint.DrawBorder(e.Graphics, rectBorder, BorderColor, ButtonBorderStyle.Solid);

            Rectangle rectText = ClientRectangle;
            // The caption strip starts 6 pixels in from the left and is 6 pixels wider than the
            // text, which leaves a gap in the border around the caption.
            rectText.X += 6;
            rectText.Width = sizeText.Width + 6;
            rectText.Height = sizeText.Height;

            using (Brush backColorBrush = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(backColorBrush, rectText);
            }

            using (Brush foreColorBrush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(Text, Font, foreColorBrush, rectText);
            }

        }
    }
}
