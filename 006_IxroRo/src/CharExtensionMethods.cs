/*
 * Classifies single characters for numeric text entry, accepting digits and control characters
 * plus the sign and decimal-separator strings of the OSCulture number format; IsFloat widens
 * IsInteger by the decimal separator.
 */
namespace IxroRo
{
        public static class CharExtensionMethods
        {
            public static bool IsDigit(this char ch)
            {
                return char.IsDigit(ch);
            }

            public static bool IsControl(this char ch)
            {
                return char.IsControl(ch);
            }

            /// <summary>
            /// Compares the character as a one-character string, so a culture sign or separator
            /// longer than one character never matches.
            /// </summary>
            private static bool IsString(this char ch, string text)
            {
                return System.Convert.ToString(ch) == text;
            }

            public static bool IsInteger(this char ch)
            {
                return ch.IsDigit() || ch.IsControl() || ch.IsString(TELSALIA.Logic.OS.Culture.OSCulture.NumberFormat.NegativeSign)  || ch.IsString(TELSALIA.Logic.OS.Culture.OSCulture.NumberFormat.PositiveSign);
            }

            public static bool IsFloat(this char ch)
            {
                return ch.IsInteger() || ch.IsString(TELSALIA.Logic.OS.Culture.OSCulture.NumberFormat.NumberDecimalSeparator);
            }
        }
}
