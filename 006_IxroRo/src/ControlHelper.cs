/*
 * Static helpers for Windows Forms drawing and layout: gradient-filled and image-backed rectangles
 * with per-corner rounding built on GetRoundedRectPath, alignment conversion for TextRenderer,
 * recursive font scaling driven by AppMode, ellipsis shortening, file-size text, mnemonic
 * escaping, and control-tree flattening. Font scaling walks the control tree from the given
 * control downward. Histogram controls share one cached height, held in a static field for the
 * life of the process.
 */
using IxroRo.PInvoke.User32;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxroRo
{
    public static class ControlHelper
    {
        /// <summary>
        /// Histogram height captured from the first ColorHistogram or BWHistogram control seen; -1
        /// means not yet captured. The value is shared by both names and by every form.
        /// </summary>
        static int ToBeHeightInBothModes = -1;

        #region FillRectangleCustom

        /// <summary>
        /// Uses the same radius for both top corners and the same radius for both bottom corners.
        /// </summary>
        public static void FillRectangleCustom(Graphics g, Rectangle rect, Color color, Color borderColor,
            int upperCornerRadius, int bottomCornerRadius, int colorGradient)
        {
            FillRectangleCustom(g, rect, color, borderColor, upperCornerRadius, bottomCornerRadius, upperCornerRadius,
                bottomCornerRadius, colorGradient);
        }

        /// <summary>
        /// Fills rect with a vertical gradient from a lightened to a darkened color, each shifted
        /// by colorGradient, then strokes a border.
        /// </summary>
        public static void FillRectangleCustom(Graphics g, Rectangle rect, Color color, Color borderColor,
            int upperLeftCornerRadius, int bottomLeftCornerRadius,
            int upperRightCornerRadius, int bottomRightCornerRadius, int colorGradient)
        {
            // Empty rectangles are skipped before the gradient brush is built from rect.
            if (rect.Height == 0 || rect.Width == 0)
            {
                return;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;

            var LightColor = ColorHelper.Lighten(color, colorGradient);
            var DarkColor = ColorHelper.Darken(color, colorGradient);

            using (var brush = new LinearGradientBrush(rect, LightColor, DarkColor,
                LinearGradientMode.Vertical))
            {
                // Any positive radius switches to the path; zero or negative on every corner gives
                // a plain rectangle.
                if (upperLeftCornerRadius <= 0 && bottomLeftCornerRadius <= 0 && upperRightCornerRadius <= 0 &&
                    bottomRightCornerRadius <= 0)
                {
                    g.FillRectangle(brush, rect);

                    using (var pen = new Pen(borderColor))
                    {
                        // Width and height minus one keep the one-pixel border inside rect; e.g.
                        // rect (0,0,50,20) strokes from x 0 to 49 and y 0 to 19.
                        g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    }
                }
                else
                {
                    // The path is built on the same one-pixel-smaller rectangle as the square
                    // border, so its outline stays inside rect.
                    using (var path = GetRoundedRectPath(
                        new Rectangle(rect.Location.X, rect.Location.Y, rect.Width - 1,
                            rect.Height - 1),
                        upperLeftCornerRadius, bottomLeftCornerRadius, upperRightCornerRadius,
                        bottomRightCornerRadius))
                    {
                        // A Transparent color draws only the outline.
                        if (color != Color.Transparent)
                        {
                            g.FillPath(brush, path);
                        }

                        using (var pen = new Pen(borderColor))
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the image stretched over rect. For rounded corners it paints the area outside the
        /// rounded path with backColor, so the image appears to have rounded corners.
        /// </summary>
        public static void FillRectangleCustom(Graphics g, Rectangle rect, Image backGroundImage, Color backColor,
            Color borderColor,
            int upperLeftCornerRadius, int bottomLeftCornerRadius,
            int upperRightCornerRadius, int bottomRightCornerRadius, int colorGradient)
        {
            if (rect.Height == 0 || rect.Width == 0)
            {
                return;
            }

            g.DrawImage(backGroundImage, rect);

            if (upperLeftCornerRadius <= 0 && bottomLeftCornerRadius <= 0 && upperRightCornerRadius <= 0 &&
                bottomRightCornerRadius <= 0)
            {
                using (var pen = new Pen(borderColor))
                {
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }
            }
            else
            {
                using (var path = GetRoundedRectPath(
                    new Rectangle(rect.Location.X, rect.Location.Y, rect.Width - 1,
                        rect.Height - 1),
                    upperLeftCornerRadius, bottomLeftCornerRadius, upperRightCornerRadius, bottomRightCornerRadius))
                {
                    // The region of rect minus the path is just the corner pieces outside the
                    // arcs.
                    using (var region = new Region(rect))
                    {
                        region.Exclude(path);
                        using (var backColorBrush = new SolidBrush(backColor))
                        {
                            g.FillRegion(backColorBrush, region);
                        }
                    }

                    // Unlike the square case, the rounded border is skipped for a Transparent
                    // borderColor.
                    if (borderColor != Color.Transparent)
                    {
                        using (var pen = new Pen(borderColor))
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns a GraphicsPath for a round rectangle
        /// </summary>
        /// <param name="rect">rect defining shape</param>
        /// <param name="upperRadius">upper radius</param>
        /// <param name="lowerRadius">lower radius</param>
        /// <returns>GraphicsPath</returns>
        public static GraphicsPath GetRoundedRectPath(Rectangle rect,
            int upperRadius, int lowerRadius)
        {
            return GetRoundedRectPath(rect, upperRadius, lowerRadius, upperRadius, lowerRadius);
        }

        /// <summary>
        /// Returns a GraphicsPath for a round rectangle
        /// </summary>
        /// <param name="rect">rect defining shape</param>
        /// <param name="upperLeftRadius">upperLeft radius</param>
        /// <param name="lowerleftRadius">lowerLeft radius</param>
        /// <param name="upperRightRadius">upperRight radius</param>
        /// <param name="lowerRightRadius">lowerRight radius</param>
        /// <returns>GraphicsPath</returns>
        public static GraphicsPath GetRoundedRectPath(Rectangle rect,
            int upperLeftRadius, int lowerleftRadius, int upperRightRadius, int lowerRightRadius)
        {
            // Corners are traced clockwise from the upper left. Each positive radius adds a
            // quarter arc in a square of side twice the radius: 180 to 270 degrees upper left, 270
            // to 360 upper right, 0 to 90 lower right, 90 to 180 lower left. GraphicsPath joins
            // each arc to the previous point with a straight edge, and CloseFigure joins the last
            // point back to the start. For rect (0,0,100,50) with radius 10, the upper-left arc
            // lies in (0,0,20,20) and the lower-right arc in (80,30,20,20).
            var path = new GraphicsPath();

            if (upperLeftRadius > 0)
            {
                path.AddArc(rect.Left, rect.Top, 2 * upperLeftRadius, 2 * upperLeftRadius, 180, 90);
            }
            else
            {
                path.AddLine(upperLeftRadius + rect.Left, rect.Top, rect.Right - upperRightRadius, rect.Top);
            }


            if (upperRightRadius > 0)
            {
                path.AddArc(rect.Right - 2 * upperRightRadius, rect.Top, 2 * upperRightRadius, 2 * upperRightRadius,
                    270, 90);
            }
            else
            {
                path.AddLine(rect.Right, upperRightRadius + rect.Top, rect.Right, rect.Bottom - lowerRightRadius);
            }

            if (lowerRightRadius > 0)
            {
                path.AddArc(rect.Right - 2 * lowerRightRadius, rect.Bottom - 2 * lowerRightRadius, 2 * lowerRightRadius,
                    2 * lowerRightRadius,
                    0, 90);
            }
            else
            {
                path.AddLine(rect.Right - lowerRightRadius, rect.Bottom, lowerleftRadius + rect.Left, rect.Bottom);
            }

            if (lowerleftRadius > 0)
            {
                path.AddArc(rect.Left, rect.Bottom - 2 * lowerleftRadius, 2 * lowerleftRadius, 2 * lowerleftRadius, 90,
                    90);
            }

            path.CloseFigure();

            return path;
        }
        #endregion

        #region TextAlignment

        /// <summary>
        /// Converts the ContentAlignment to TextFormatFlags
        /// </summary>
        /// <param name="alignment">alignment to convert</param>
        /// <returns>converted TextFormatFlags</returns>
        public static TextFormatFlags ContentAlignmentToTextFormatFlags(ContentAlignment alignment)
        {
            // Left and Top map to no flag because TextFormatFlags.Left and Top are zero, so only a
            // non-default axis adds a flag. Unknown values fall back to top-left.
            switch (alignment)
            {
                case ContentAlignment.BottomCenter:
                    return TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomLeft:
                    return TextFormatFlags.Bottom;
                case ContentAlignment.BottomRight:
                    return TextFormatFlags.Bottom | TextFormatFlags.Right;
                case ContentAlignment.MiddleCenter:
                    return TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                case ContentAlignment.MiddleLeft:
                    return TextFormatFlags.VerticalCenter;
                case ContentAlignment.MiddleRight:
                    return TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                case ContentAlignment.TopCenter:
                    return TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopLeft:
                    return TextFormatFlags.Default;
                case ContentAlignment.TopRight:
                    return TextFormatFlags.Right;
                default:
                    return TextFormatFlags.Default;
            }
        }

        #endregion

        #region ScaleControl

        /// <summary>
        /// Scales control and all its descendants to 8.25 points times
        /// AppMode.CurrentFontScaleFactor, in fontFamily or else the control's current family.
        /// </summary>
        public static void ScaleFont(this System.Windows.Forms.Control control, FontFamily fontFamily = null)
        {
            double scaleFactor = AppMode.CurrentFontScaleFactor;
            // For a form, the factor is capped so that 90 percent of its current size times the
            // factor fits the primary screen's working area. E.g. an 800-pixel-high form on a
            // 1040-pixel working area caps the factor at 1040 / 720, about 1.44, giving about 11.9
            // points.
            if (control is Form)
            {
                scaleFactor = Math.Min(scaleFactor, Screen.PrimaryScreen.WorkingArea.Height / (control.Height * 0.9));
                scaleFactor = Math.Min(scaleFactor, Screen.PrimaryScreen.WorkingArea.Width / (control.Width * 0.9));
            }

            var emSize = (float) (8.25 * scaleFactor);

            // If the first child is taller than the client area, the control grows by the
            // difference before fonts change.
            if (control.Controls.Count > 0)
            {
                if (control.Controls[0].Height > control.ClientSize.Height)
                {
                    control.Height += control.Controls[0].Height - control.ClientSize.Height;
                }
            }

            ScaleControl(control, emSize, fontFamily ?? control.Font.FontFamily);
        }

        private static void ScaleControl(System.Windows.Forms.Control control, float emSize, FontFamily fontFamily)
        {
            // A Tag of "noscale" in any letter case, or a non-positive size, resets the font to
            // 8.25 points; children are still scaled with emSize.
            var tag = control.Tag as string;
            if ((tag != null && tag.ToLower().Equals("noscale")) || emSize <= 0)
            {
                control.Font = new Font(fontFamily, 8.25f, control.Font.Style, GraphicsUnit.Point, 0);
            }
            else
            {
                // A new Font is created only when size or family differs, so repeated calls on an
                // already scaled tree leave fonts in place.
                if (control.Font.Size != emSize || control.Font.FontFamily.Name != fontFamily.Name)
                {
                    control.Font = new Font(fontFamily, emSize, control.Font.Style, GraphicsUnit.Point, 0);
                }
            }

            // Runs after the font change and before recursing, so each histogram control is fixed
            // up as it is reached in the depth-first walk.
            SetHeightsForHistogram(control);

            foreach (System.Windows.Forms.Control childControl in control.Controls)
            {
                ScaleControl(childControl, emSize, fontFamily);
            }
        }

        private static void SetHeightsForHistogram(System.Windows.Forms.Control control)
        {
            string[] ControlNames = {"ColorHistogram", "BWHistogram"};
            foreach (string controlName in ControlNames)
            {
                if (control.Name == controlName)
                {
                    // Height is captured once. In touch mode it is divided back by the scale
                    // factor, e.g. 300 pixels at factor 1.5 stores 200; every later matching
                    // control is set to this stored height.
                    if (ToBeHeightInBothModes == -1)
                    {
                        if (AppMode.TouchMode)
                        {
                            ToBeHeightInBothModes = (int) (control.Height / AppMode.CurrentFontScaleFactor);
                        }
                        else
                        {
                            ToBeHeightInBothModes = control.Height;
                        }
                    }

                    control.Height = ToBeHeightInBothModes;
                }
            }
        }

        #endregion

        #region Other

        /// <summary>
        /// Shortens text with a trailing "..." to fit maxWidth with a 10-pixel margin, measuring
        /// with TextRenderer. Any exception returns orgString unchanged.
        /// </summary>
        public static string GetCompressedString(string orgString, Font font, int maxWidth)
        {
            try
            {
                var sf = new Size();

                sf = TextRenderer.MeasureText(orgString, font);

                // Text already narrower than maxWidth minus 10 is returned as is.
                if (maxWidth > (sf.Width + 10))
                {
                    return orgString;
                }

                var ellipsis = "...";
                var newString = string.Empty;

                sf = TextRenderer.MeasureText(ellipsis, font);

                var orgArray = orgString.ToCharArray();
                var char_i = 0;

                // Characters are appended one by one, and the prefix plus ellipsis is remeasured
                // after each. The loop also stops before the final character, so at most Length
                // minus one characters are kept.
                while (maxWidth > (sf.Width + 10) && (char_i < orgArray.GetUpperBound(0)))
                {
                    newString = newString + orgArray[char_i++];
                    sf = TextRenderer.MeasureText(newString + ellipsis, font);
                }

                return (newString + ellipsis);
            }
            catch (Exception)
            {
                return orgString;
            }
        }

        /// <summary>
        /// Thresholds are decimal but division is by 1024: 999 gives "999 Bytes", 1500 gives "1.5
        /// KB", 250000 gives "244 KB", 5000000 gives "4.8 MB" and 50000000 gives "47 MB". One
        /// decimal place appears only below 100000 and below 10000000 bytes, and its separator
        /// follows the current culture.
        /// </summary>
        public static string GetFileSizeString(long sizeInBytes)
        {
            if (sizeInBytes < 1000)
            {
                return $"{sizeInBytes:D} Bytes";
            }
            else if (sizeInBytes < 100000)
            {
                return $"{sizeInBytes / 1024.0:F1} KB";
            }
            else if (sizeInBytes < 1000000)
            {
                return $"{sizeInBytes / 1024:D} KB";
            }
            else if (sizeInBytes < 10000000)
            {
                return $"{sizeInBytes / 1024.0 / 1024.0:F1} MB";
            }

            return $"{sizeInBytes / 1024 / 1024:D} MB";
        }

        #endregion

        #region Get Control

        /// <summary>
        /// GetFocus reports the focused window only when it belongs to the calling thread's message
        /// queue. FromHandle yields null when the handle is not a Windows Forms control, so the
        /// result can be null either way.
        /// </summary>
        public static System.Windows.Forms.Control GetFocusControl()
        {
            System.Windows.Forms.Control ctrl = null;
            var handle = NativeMethods.GetFocus();
            if (handle != IntPtr.Zero)
            {
                ctrl = System.Windows.Forms.Control.FromHandle(handle);
            }

            return ctrl;
        }

        #endregion

        #region Display Names

        /// <summary>
        /// Escapes ampersands for mnemonic-aware labels: a lone &amp; becomes &amp;&amp;, while an
        /// existing &amp;&amp; pair is kept as one pair, so "A&amp;B" and "A&amp;&amp;B" both give
        /// "A&amp;&amp;B". Null or empty input gives an empty string.
        /// </summary>
        public static string ConvertToDisplayName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "";
            }

            var strDisplayName = string.Empty;
            var charMnemonics = name.ToCharArray(); // Dissolve into parts

            for (var i = 0; i < name.Length; i++)
            {
                if (charMnemonics[i] == '&')
                {
                    strDisplayName += charMnemonics[i];
                    // Skipping the second & of a pair lets the shared append below emit it, so the
                    // pair is copied once rather than doubled.
                    if (i < name.Length - 1 && charMnemonics[i + 1] == '&')
                    {
                        i++;
                    }
                }

                strDisplayName += charMnemonics[i];
            }

            return strDisplayName;
        }

        /// <summary>
        /// Reverses ConvertToDisplayName by collapsing each &amp;&amp; to &amp;, so "A&amp;&amp;B"
        /// gives "A&amp;B".
        /// </summary>
        public static string ConvertFromDisplayName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "";
            }

            return name.Replace("&&", "&");
        }

        #endregion

        #region GetChildControls

        /// <summary>
        /// Returns direct children first, then each child's descendants in child order, gathered
        /// recursively; each call builds a new list.
        /// </summary>
        public static System.Collections.Generic.IList<System.Windows.Forms.Control> GetAllChildControls(
            this System.Windows.Forms.Control control)
        {
            var controlCollection = control.Controls.GetAsList();

            foreach (System.Windows.Forms.Control c in control.Controls)
            {
                foreach (var c2 in c.GetAllChildControls())
                {
                    controlCollection.Add(c2);
                }
            }

            return controlCollection;
        }

        public static System.Collections.Generic.IList<System.Windows.Forms.Control> GetAsList(
            this System.Windows.Forms.Control.ControlCollection controls)
        {
            System.Collections.Generic.IList<System.Windows.Forms.Control> list =
                new System.Collections.Generic.List<System.Windows.Forms.Control>(controls.Count);
            foreach (System.Windows.Forms.Control c in controls)
            {
                list.Add(c);
            }

            return list;
        }

        /// <summary>
        /// Matches the exact runtime type, so subclasses of T are left out.
        /// </summary>
        public static System.Collections.Generic.IList<T> GetAllControlsOfType<T>(
            System.Collections.Generic.IList<System.Windows.Forms.Control> controls) where T : System.Windows.Forms.Control
        {
            var typedList = new System.Collections.Generic.List<T>();
            foreach (var control in controls)
            {
                if (control.GetType() == typeof(T))
                {
                    typedList.Add((T) control);
                }
            }

            return typedList;
        }

        public static System.Collections.Generic.IList<T> GetAllChildControlsOfType<T>(
            this System.Windows.Forms.Control control) where T : System.Windows.Forms.Control
        {
            return GetAllControlsOfType<T>(control.GetAllChildControls());
        }

        #endregion
    }
}
