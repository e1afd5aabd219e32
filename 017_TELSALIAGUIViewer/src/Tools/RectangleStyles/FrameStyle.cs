/*
 * Darkens everything in the window except a given rectangle with a translucent black fill, then
 * outlines that rectangle. The setup object supplies the window size that bounds the dimmed area.
 */
using TELSALIA.GUI.Viewer.ExtensionMethods;
using TELSALIA.GUI.Viewer.Helpers;
using System.Drawing;

namespace TELSALIA.GUI.Viewer.Tools.RectangleStyles
{
    public class FrameStyle : SolidRectangleStyle
    {

        Setup setup;

        public FrameStyle(Setup setup):base()
        {
            // Alpha 96 of 255 gives about 38 percent opaque black.
            FrameColor = System.Drawing.Color.FromArgb(96, System.Drawing.Color.Black);
            this.setup = setup;
        }

        private Color FrameColor { get; set; }

        public override void Paint(Graphics g, RectangleF rectangle)
        {
            using(Region area = new Region(setup.WindowSize.ToRectangleF()))
            {
                // Cutting the rectangle out leaves its content undimmed while the rest darkens.
                area.Exclude(rectangle);
                using (var b = new SolidBrush(FrameColor))
                {
                    g.FillRegion(b, area);
                }
                
            }

            using(var p = new Pen(InnerLineColor, 1))
            {
                g.DrawRectangle(p, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            }
        }
    }
}
