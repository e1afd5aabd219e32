/*
 * Paints the control's Text at its left edge and a horizontal line at mid-height, running from the
 * end of that text to the right edge. When DoubleLine is set, a second line is drawn one pixel
 * lower in white. LineColor and LineMargin trigger a repaint when changed, and LineMargin pulls in
 * the line's start and end points.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
   public class HorizontalLine : Control
   {
      public HorizontalLine()
      {
         this.SetStyle(ControlStyles.UserPaint, true);
         this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
         this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
         this.SetStyle(ControlStyles.ResizeRedraw, true);
         this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      }

      private bool doubleLine = false;
      public bool DoubleLine { get => doubleLine; set => doubleLine = value; }

      private Color lineColor = SystemColors.ControlLight;
      public Color LineColor
      {
         get => lineColor;
         set
         {
            lineColor = value;
            Invalidate();
         }
      }

      private Padding lineMargin = new Padding(0);
      public Padding LineMargin
      {
         get => lineMargin;
         set
         {
            lineMargin = value;
            Invalidate();
         }
      }

      protected override void OnPaint(PaintEventArgs pe)
      {
         Size textSize = TextRenderer.MeasureText(pe.Graphics, Text, Font);

         // The vertical midpoint of the client area is cut to whole pixels; a height of 21 gives
         // 0.5 * 21 = 10.5, which becomes 10.
         float y = ClientRectangle.Top + (int)((0.5 * ClientRectangle.Height));

         if (this.DoubleLine)
         {
            // The white line is drawn first, one pixel below, so that the coloured line is drawn
            // on top of it.
            using (Pen p = new Pen(Color.White))
            {
               pe.Graphics.DrawLine(p, ClientRectangle.Left + textSize.Width + lineMargin.Left, y + 1, ClientRectangle.Right - lineMargin.Right, y + 1);
            }
         }

         using (Pen p = new Pen(LineColor))
         {
            // The line starts after the measured text width plus the left margin, so it never runs
            // under the caption.
            pe.Graphics.DrawLine(p, ClientRectangle.Left + textSize.Width + lineMargin.Left, y, ClientRectangle.Right - lineMargin.Right, y);
         }

         // Subtracting half the font height centres the text vertically on the line.
         TextRenderer.DrawText(pe.Graphics, Text, Font, new Point(ClientRectangle.Left, (int)(y - (Font.Height / 2))), this.ForeColor);

         base.OnPaint(pe);
      }
   }
}
