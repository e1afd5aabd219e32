using System.Drawing;

namespace IxroRo {
    /// <summary>
    /// Static container for the UI colour palette and helpers that pick fore and back colours.
    /// </summary>
    public static class GalretiaColors {

        // ------------------------------------------------------------------ Primary palette

        public static Color PanelBlue   => Color.FromArgb(0, 114, 198);
        public static Color BackColorFrame => Color.FromArgb(43, 43, 43);
        public static Color ForeColorLight => Color.White;
        public static Color ForeColorDark  => Color.Black;
        public static Color ForeColorDisabled => Color.FromArgb(195, 195, 195);

        // ------------------------------------------------------------------ Chrome

        public static Color TopPanelColor  => Color.FromArgb(225, 225, 225);
        public static Color OtherPanelColor => Color.FromArgb(165, 165, 165);
        public static Color BackColorControlInFrame => Color.FromArgb(105, 105, 105);

        // ------------------------------------------------------------------ Helpers

        public static Color GetForeColor(bool enabled) {
            return enabled ? ForeColorLight : ForeColorDisabled;
        }

        /// <summary>
        /// Text is dark unless the background equals BackColorFrame or
        /// BackColorControlInFrame. Color equality also compares the colour's name, so a named
        /// colour with the same ARGB may not match.
        /// </summary>
        public static Color GetForeColor(bool enabled, Color backColor) {
            Color result = GalretiaColors.ForeColorDark;
            if (backColor == BackColorFrame)          { result = ForeColorLight; }
            if (backColor == TopPanelColor)           { result = ForeColorDark; }
            if (backColor == BackColorControlInFrame) { result = ForeColorLight; }
            // The disabled colour overrides the background rule, so a disabled control always gets
            // ForeColorDisabled.
            return enabled ? result : ForeColorDisabled;
        }

        public static Color GetBackColor(bool active) {
            // An inactive control gets a transparent back colour, so its parent's background shows
            // through.
            return active ? BackColorControlInFrame : Color.Transparent;
        }

        public static Color DisabledImageColor = Color.FromArgb(195, 195, 195);
    }
}
