using System;
using System.Globalization;
using System.Windows.Forms;
using GalretiaLog;

namespace IxroRo
{
    public static class Helper
    {
        public static bool IsEven(int value)
        {
            return value % 2 == 0;
        }

        /// <summary>
        /// Writes the exception with its stack trace to the log as an error.
        /// </summary>
        public static void LogError(this Exception exception)
        {
            Log.WriteLine(Log.Level.Error, exception.ToString());
        }

        /// <summary>
        /// The number text with its sign flipped: "12" gives "-12" and "-1.5" gives "1.5". Empty
        /// text stays empty.
        /// </summary>
        public static string GetNegatedValue(string value)
        {
            value = (value ?? "").Trim();
            if (value.Length == 0)
                return value;
            return value.StartsWith("-") ? value.Substring(1) : "-" + value;
        }

        /// <summary>
        /// Switches the keyboard input language to the one installed for the culture, if there is
        /// one.
        /// </summary>
        public static void SetCurrentInputLanguage(CultureInfo culture)
        {
            InputLanguage language = InputLanguage.FromCulture(culture);
            if (language != null)
                InputLanguage.CurrentInputLanguage = language;
        }
    }
}
