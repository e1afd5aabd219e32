/*
 * Builds an on-screen letter keyboard from a list of key descriptions and places one button per
 * description on a grid of 24-pixel units. The list comes from the layout file of its culture or
 * is built in. The switch key moves a layer index through the four text slots of each key, and
 * ShowLayer relabels the letter keys for that layer. Space is typed here, and other keys go to the
 * base class. LayoutPath is read in the constructor, so it must be set before a keyboard is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace IxroRo
{
    /// <summary>
    /// On-screen letter keyboard. Its keys come from "&lt;culture&gt;.xml" in LayoutPath, a list of
    /// AlphaButtonLogic; without such a file a plain QWERTY layout is used. Each key has four
    /// texts, and the switch key steps through the layers that have text.
    /// </summary>
    public class AlphaKeyboard : KeyboardBase
    {
        /// <summary>
        /// Width and height of one grid unit; a normal key is two units wide.
        /// </summary>
        private const int GridUnit = 24;

        /// <summary>
        /// This is shared by every keyboard and by AlphaBuilder. A null or empty value makes the
        /// layout file name relative to the current directory.
        /// </summary>
        public static string LayoutPath { get; set; } = "";

        public readonly CultureInfo cultureInfo;
        private readonly List<AlphaButtonLogic> layout;
        private readonly List<KeyButton> keys = new List<KeyButton>();
        /// <summary>
        /// Index of the text slot shown, from 0 to 3. ButtonText needs at least four entries, since
        /// ShowLayer and NextLayer index it by this value.
        /// </summary>
        private int layer;

        public AlphaKeyboard(CultureInfo cultureInfo)
        {
            this.cultureInfo = cultureInfo ?? CultureInfo.CurrentUICulture;
            layout = LoadLayout(this.cultureInfo) ?? DefaultLayout();
            BackColor = GalretiaColors.BackColorFrame;

            int right = 0, bottom = 0;
            foreach (AlphaButtonLogic logic in layout)
            {
                // Grid units become pixels. The default "q" sits at grid (1, 2), so at pixel (24,
                // 48), and every key is two units, 48 pixels, tall.
                var key = new KeyButton
                {
                    Location = new Point(logic.ButtonGridLocation.X * GridUnit, logic.ButtonGridLocation.Y * GridUnit),
                    Size = new Size(logic.ButtonWidth * GridUnit, 2 * GridUnit),
                    Function = logic.ButtonFunction,
                    Tag = logic
                };
                keys.Add(key);
                Controls.Add(key);
                right = Math.Max(right, key.Right);
                bottom = Math.Max(bottom, key.Bottom);
            }

            // The client area is the smallest that holds the rightmost and the lowest key.
            ClientSize = new Size(right, bottom);
            ShowLayer(0);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return SizeFromClientSize(ClientSize);
        }

        protected override void KeyClicked(KeyButton key)
        {
            if (key != null && key.Function == KeyButtonFunction.SwitchKeyBoard)
            {
                ShowLayer(NextLayer());
                return;
            }

            base.KeyClicked(key);
        }

        protected override void SendKey(KeyButton key)
        {
            if (key.Function == KeyButtonFunction.Space)
            {
                Helpers.SendInputHelper.SendText(" ");
                return;
            }

            base.SendKey(key);
        }

        /// <summary>
        /// Tries the following layers in turn, wrapping after 3, and i = 4 gives the current layer
        /// back. If the letter keys fill only slots 0 and 1, layer 1 skips 2 and 3 and returns 0.
        /// When no Alpha key has text in any slot, layer 0 is used.
        /// </summary>
        private int NextLayer()
        {
            for (int i = 1; i <= 4; i++)
            {
                int next = (layer + i) % 4;
                if (layout.Exists(l => l.ButtonFunction == KeyButtonFunction.Alpha && !string.IsNullOrEmpty(l.ButtonText[next])))
                    return next;
            }
            return 0;
        }

        private void ShowLayer(int newLayer)
        {
            layer = newLayer;
            foreach (KeyButton key in keys)
            {
                var logic = (AlphaButtonLogic)key.Tag;
                if (logic.ButtonFunction != KeyButtonFunction.Alpha)
                    continue;
                string text = logic.ButtonText[layer];
                // A key without text in this slot falls back to its code point. A zero code leaves
                // the key blank.
                if (string.IsNullOrEmpty(text) && logic.ButtonUniCode[layer] != 0)
                    text = char.ConvertFromUtf32(logic.ButtonUniCode[layer]);
                key.Text = text ?? "";
            }
        }

        private static List<AlphaButtonLogic> LoadLayout(CultureInfo culture)
        {
            string file = Path.Combine(LayoutPath ?? "", culture.Name + ".xml");
            if (!File.Exists(file))
                return null;

            try
            {
                // A file that cannot be read or deserialized is logged, and the built-in layout is
                // used instead.
                using (var stream = File.OpenRead(file))
                    return (List<AlphaButtonLogic>)new XmlSerializer(typeof(List<AlphaButtonLogic>)).Deserialize(stream);
            }
            catch (Exception e)
            {
                Helper.LogError(e);
                return null;
            }
        }

        private static List<AlphaButtonLogic> DefaultLayout()
        {
            var result = new List<AlphaButtonLogic>();
            // Each row starts one unit further right than the row above, and rows are two units
            // apart.
            string[] rows = { "1234567890", "qwertyuiop", "asdfghjkl", "zxcvbnm" };
            for (int row = 0; row < rows.Length; row++)
            {
                for (int i = 0; i < rows[row].Length; i++)
                {
                    string c = rows[row][i].ToString();
                    result.Add(new AlphaButtonLogic
                    {
                        ButtonGridLocation = new Point(i * 2 + row, row * 2),
                        ButtonText = new[] { c, c.ToUpperInvariant(), null, null }
                    });
                }
            }

            result.Add(new AlphaButtonLogic { ButtonGridLocation = new Point(20, 0), ButtonWidth = 3, ButtonFunction = KeyButtonFunction.BackSpace });
            result.Add(new AlphaButtonLogic { ButtonGridLocation = new Point(19, 4), ButtonWidth = 4, ButtonFunction = KeyButtonFunction.Enter });
            result.Add(new AlphaButtonLogic { ButtonGridLocation = new Point(0, 6), ButtonWidth = 3, ButtonFunction = KeyButtonFunction.SwitchKeyBoard });
            result.Add(new AlphaButtonLogic { ButtonGridLocation = new Point(4, 8), ButtonWidth = 12, ButtonFunction = KeyButtonFunction.Space });
            result.Add(new AlphaButtonLogic { ButtonGridLocation = new Point(20, 6), ButtonWidth = 3, ButtonFunction = KeyButtonFunction.Ok });
            return result;
        }
    }
}
