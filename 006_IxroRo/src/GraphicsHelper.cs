/*
 * Captures a screen region through GDI calls into a GDI+ bitmap, and paints shaded, filled or
 * outlined rounded rectangles on paths from ControlHelper.GetRoundedRectPath. The shaded variants
 * return the inner rectangle left for content after their insets, so callers draw inside what is
 * returned.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Gdi32 = IxroRo.PInvoke.Gdi32;
using User32 = IxroRo.PInvoke.User32;
using GalretiaLog;

namespace IxroRo
{
    public static class GraphicsHelper
    {
        /// <summary>
        /// Copies the screen area r of the desktop window into a new Bitmap; on any exception it
        /// logs the error and returns null.
        /// </summary>
        public static Image GetImage(Rectangle r)
        {
            var hdcScreen = 0;
            var hdcMemory = 0;
            var hBmp = 0;

            try
            {
                hdcScreen = User32.NativeMethods.GetWindowDC(User32.NativeMethods.GetDesktopWindow());
                hdcMemory = Gdi32.NativeMethods.CreateCompatibleDC(hdcScreen);
                hBmp = Gdi32.NativeMethods.CreateCompatibleBitmap(hdcScreen, r.Width, r.Height);

                // The bitmap is selected into the memory DC so that BitBlt writes the screen
                // pixels from r.X, r.Y into it at 0, 0.
                Gdi32.NativeMethods.SelectObject(hdcMemory, hBmp);
                // SRCCOPY
                Gdi32.NativeMethods.BitBlt(hdcMemory, 0, 0, r.Width, r.Height, hdcScreen, r.X, r.Y, 0x00CC0020);

                var tempBmp = Image.FromHbitmap(new IntPtr(hBmp));

                // Returns a new Bitmap drawn from tempBmp, so the result does not depend on the
                // GDI bitmap deleted in finally.
                return new Bitmap(tempBmp, tempBmp.Width, tempBmp.Height);
            }
            catch (Exception e)
            {
                Log.WriteLine(Log.Level.Error, e.ToString());
                return null;
            }
            finally
            {
                // Each handle is released only if it was obtained; the memory DC is deleted before
                // the bitmap that is still selected into it.
                if (hdcScreen != 0)
                {
                    User32.NativeMethods.ReleaseDC(User32.NativeMethods.GetDesktopWindow(), hdcScreen);
                }

                if (hdcMemory != 0)
                {
                    Gdi32.NativeMethods.DeleteDC(hdcMemory);
                }

                if (hBmp != 0)
                {
                    Gdi32.NativeMethods.DeleteObject(hBmp);
                }
            }
        }

        /// <summary>
        /// Fills the path with a gradient from color at the centre to transparent at the edge.
        /// FocusScales of 0.95 keep the full color over most of the shape, so only a thin rim
        /// fades. Without drawBorder, rect is returned unchanged.
        /// </summary>
        public static Rectangle FillRoundShadedRect(Graphics g, Rectangle rect, int cornerRadius, Color color, bool drawBorder = true)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var path = ControlHelper.GetRoundedRectPath(rect, cornerRadius, cornerRadius))
            {
                using (var pgb = new PathGradientBrush(path))
                {
                    pgb.CenterPoint = new Point(Convert.ToInt32(rect.Width * 0.5), Convert.ToInt32(rect.Height * 0.5));
                    pgb.CenterColor = color;
                    pgb.FocusScales = new PointF(0.95f, 0.95f);
                    pgb.SurroundColors = new Color[]
                    {
                        Color.Transparent
                    };
                    g.FillPath(pgb, path);
                }
            }

            if (!drawBorder)
            {
                return rect;
            }

            // The border sits 2 pixels in on the top and left and 3 on the bottom and right, drawn
            // in color darkened by 20. The returned rectangle lies 2 pixels further in, e.g.
            // (0,0,100,60) gives border (2,2,95,55) and returns (4,4,91,51).
            rect = new Rectangle(
                    rect.Left + 2,
                    rect.Top + 2,
                    rect.Width - 5,
                    rect.Height - 5);

            using (var path = ControlHelper.GetRoundedRectPath(rect, cornerRadius, cornerRadius))
            {
                using (var pen = new Pen(ColorHelper.Darken(color, 20)))
                {
                    g.DrawPath(pen, path);
                }
            }

            rect = new Rectangle(
                    rect.Left + 2,
                    rect.Top + 2,
                    rect.Width - 4,
                    rect.Height - 4);

            return rect;
        }

        public static Rectangle DrawRoundShadedRect(Graphics g, Rectangle rect, int cornerRadius)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            cornerRadius = 0; // on thumbnails only square looks good
                              // outer shaded rectangle //
            using (var path = ControlHelper.GetRoundedRectPath(rect, cornerRadius, cornerRadius))
            {
                using (var pgb = new PathGradientBrush(path))
                {

                    // Centring the gradient at 70 percent of width and height pushes the dark
                    // shadow toward the bottom-right.
                    pgb.CenterPoint = new Point(rect.X + Convert.ToInt32(rect.Width * 0.7), rect.Y + Convert.ToInt32(rect.Height * 0.7));
                    pgb.CenterColor = Color.DarkGray;
                    pgb.FocusScales = new PointF(0.85f, 0.5f);
                    // The long side gets focus scale 0.85 and the short side 0.25 plus 0.6 times
                    // the side ratio, e.g. 200 by 100 gives (0.85, 0.55). A square goes to the
                    // else branch and gets (0.85, 0.85).
                    if (rect.Width > rect.Height)
                    {
                        pgb.FocusScales = new PointF(0.85f, 0.25f + ((float)rect.Height / (float)rect.Width * 0.6f));
                    }
                    else
                    {
                        pgb.FocusScales = new PointF(0.25f + ((float)rect.Width / (float)rect.Height * 0.6f), 0.85f);
                    }

                    pgb.SurroundColors = new Color[]
                    {
                        Color.Transparent
                    };
                    g.FillPath(pgb, path);
                }
            }

            // inner white rectangle //
            rect = new Rectangle(
                rect.Left + 2,
                rect.Top + 2,
                rect.Width - 6,
                rect.Height - 6);
            using (var brush = new SolidBrush(Color.White))
            {
                g.FillRectangle(brush, rect);
            }

            // The returned content area lies one pixel inside the white rectangle, e.g.
            // (0,0,100,80) gives white (2,2,94,74) and returns (3,3,92,72).
            rect = new Rectangle(
                rect.Left + 1,
                rect.Top + 1,
                rect.Width - 2,
                rect.Height - 2);

            return rect;
        }

        public static void FillRoundedRect(this Graphics g, Rectangle rect, int cornerRadius, Brush brush)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Shrinking width and height by one keeps the anti-aliased edge inside rect; the brush
            // stays owned by the caller.
            rect = new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);

            using (var path = ControlHelper.GetRoundedRectPath(rect, cornerRadius, cornerRadius))
            {
                g.FillPath(brush, path);
            }
        }

        public static void DrawRoundedRect(Graphics g, Rectangle rect, int cornerRadius, Color color)
        {
            DrawRoundedRect(g, rect, cornerRadius, color, 1);
        }


        /// <summary>
        /// Outlines the same one-pixel-smaller rounded path as FillRoundedRect with a pen of the
        /// given width; the overload above uses width 1.
        /// </summary>
        public static void DrawRoundedRect(Graphics g, Rectangle rect, int cornerRadius, Color color, int width)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;

            rect = new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);

            using (var path = ControlHelper.GetRoundedRectPath(rect, cornerRadius, cornerRadius))
            {
                using (Pen pen = new Pen(color))
                {
                    pen.Width = width;
                    g.DrawPath(pen, path);
                }
            }
        }
    }
}
