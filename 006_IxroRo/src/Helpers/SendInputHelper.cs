using System.Text;
using System.Windows.Forms;

namespace IxroRo.Helpers
{
    /// <summary>
    /// Types text into the control that has the focus, as a touch keyboard key press does.
    /// </summary>
    public static class SendInputHelper
    {
        public static void SendText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;

            // Characters that SendKeys reads as commands are sent in braces, so they arrive
            // as typed.
            var keys = new StringBuilder();
            foreach (char c in text)
            {
                if ("+^%~(){}[]".IndexOf(c) >= 0)
                    keys.Append('{').Append(c).Append('}');
                else
                    keys.Append(c);
            }

            SendKeys.SendWait(keys.ToString());
        }
    }
}
