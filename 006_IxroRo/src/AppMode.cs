/*
 * Holds process-wide static mode switches, a shared status controller and a font factor, 1.0 by
 * default, used to scale integer sizes.
 */
using IxroRo.Interfaces;
using System;

namespace IxroRo
{
    public class AppMode
    {
        public static bool RemoteMode { get; set; } = false;

        public static bool TouchMode { get; set; } = false;

        public static float CurrentFontScaleFactor { get; set; } = 1.0F;


        public static float TouchFontScaleFactor { get; set; } = 2.0F;
        public static bool InitalizingUI { get; set; } = false;
        public static IStatusController StatusController { get; set; }
        public static bool AllowRdFeatures { get; set; } = false;

        public static int FontScaledValue(int value)
        {
            return FontScaledValue(value, CurrentFontScaleFactor);
        }

        public static int FontScaledValue(int value, float scaleFactor)
        {
            // Convert.ToInt32 rounds halves to even, so 5 * 1.5 = 7.5 becomes 8 while 3 * 1.5 =
            // 4.5 becomes 4.
            return Convert.ToInt32(value * scaleFactor);
        }
    }
}
