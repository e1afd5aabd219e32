using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public static class ColorHelper
    {
        public static Color Lighten(this Color color, int percent)
        {
            var max = color.G;
            if (color.B > max)
                max = color.B;

            if (color.R > max)
                max = color.R;

            // Limits the percent so the brightest channel stays at or under 255, e.g. a maximum of
            // 200 allows 100 * 55 / 255 = 21 percent.
            var maxPercent = 100 * (255 - max) / 255;
            percent = percent > maxPercent ? maxPercent : percent;

            // Each channel is scaled by its own value, so a zero channel stays zero and pure black
            // cannot be lightened.
            var r = (int)(color.R + (color.R * (0.01 * percent)));
            var g = (int)(color.G + (color.G * (0.01 * percent)));
            var b = (int)(color.B + (color.B * (0.01 * percent)));

            if (r > 255)
                r = 255;
            if (g > 255)
                g = 255;
            if (b > 255)
                b = 255;

            // The result is always fully opaque; the alpha of the input is dropped.
            return Color.FromArgb(r, g, b);
        }


        public static Color Darken(Color color, int percent)
        {
            var max = color.G;
            if (color.B > max)
                max = color.B;

            if (color.R > max)
                max = color.R;

            // Capped at 100 percent; any channel below zero is clamped afterwards.
            var maxPercent = 100;
            percent = percent > maxPercent ? maxPercent : percent;

            var r = (int)(color.R - (color.R * (0.01 * percent)));
            var g = (int)(color.G - (color.G * (0.01 * percent)));
            var b = (int)(color.B - (color.B * (0.01 * percent)));

            if (r < 0)
                r = 0;
            if (g < 0)
                g = 0;
            if (b < 0)
                b = 0;

            return Color.FromArgb(r, g, b);
        }


        /// <summary>Was setting Transparent backcolor and then use the pareent backcolor to display
        /// but without non transparent result because the upmost parent does not have a backcolor
        /// and only get the stored backcolor that was explicit not the unknown parent backcolor</summary>
        public static Color GetNonTransparentBackColor(Control control, Color backColor)
        {
            Control parent = control.Parent;
            // Walks up the parents only while the colour is transparent, so the first
            // non-transparent ancestor colour wins.
            while ((parent != null) && (backColor == Color.Transparent))
            {
                backColor = parent.BackColor;
                parent = parent.Parent;
            }

            // if the upmost parent was also with transparent backcolor
            // then set to gainsbore
            if (backColor == Color.Transparent)
                return Color.Gainsboro;

            return backColor;
        }
    }
}
