/*
 * Fills a given rectangle with translucent black and outlines it in the inherited inner line
 * colour, the inverse of dimming the surroundings in FrameStyle.
 */
using System.Drawing;

namespace TELSALIA.GUI.Viewer.Tools.RectangleStyles
{
    public class SelectionStyle : SolidRectangleStyle
    {
        public SelectionStyle():base()
        {
            // This is the same 96-alpha black as FrameStyle, so both styles shade equally.
            SelectionColor = System.Drawing.Color.FromArgb(96, System.Drawing.Color.Black);
        }

        private Color SelectionColor { get; set; }

        public override void Paint(Graphics g, RectangleF rectangle)
        {
            // The region matches the rectangle exactly, so only its inside is shaded.
            using (Region area = new Region(rectangle))
            {
                
                using (var b = new SolidBrush(SelectionColor))
                {
                    g.FillRegion(b, area);
                }

            }

            using (var p = new Pen(InnerLineColor, 1))
            {
                g.DrawRectangle(p, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            }
        }
    }
}
