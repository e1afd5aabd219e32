using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// The letter keyboard layouts that AlphaKeyboard can show: one per "&lt;culture&gt;.xml" in
    /// AlphaKeyboard.LayoutPath, or the built-in en-US layout when there is none.
    /// </summary>
    public static class AlphaBuilder
    {
        private const string DefaultLayout = "en-US";

        public static IEnumerable<string> KeyboardLayouts
        {
            get
            {
                string path = AlphaKeyboard.LayoutPath;
                var layouts = Directory.Exists(path)
                    ? Directory.GetFiles(path, "*.xml").Select(Path.GetFileNameWithoutExtension).ToList()
                    : new List<string>();
                return layouts.Count > 0 ? layouts : new List<string> { DefaultLayout };
            }
        }

        /// <summary>
        /// True when the system has an input language of the layout's culture.
        /// </summary>
        public static bool IsKeyboardLayoutInstalled(string layout)
        {
            return InputLanguage.InstalledInputLanguages.Cast<InputLanguage>()
                .Any(language => string.Equals(language.Culture.Name, layout, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
