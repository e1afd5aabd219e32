using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace TELSALIA.Logic.OS
{
    /// <summary>
    /// How long the user has left the program alone: key and mouse input on the program's UI thread
    /// and Alive both reset the clock.
    /// </summary>
    public static class Idle
    {
        private static readonly Stopwatch sinceActivity = Stopwatch.StartNew();

        static Idle()
        {
            Application.AddMessageFilter(new InputFilter());
        }

        public static void Alive()
        {
            sinceActivity.Restart();
        }

        public static TimeSpan Time()
        {
            return sinceActivity.Elapsed;
        }

        private class InputFilter : IMessageFilter
        {
            private const int WM_KEYFIRST = 0x0100, WM_KEYLAST = 0x0109, WM_MOUSEFIRST = 0x0200, WM_MOUSELAST = 0x020E;

            public bool PreFilterMessage(ref Message m)
            {
                if ((m.Msg >= WM_KEYFIRST && m.Msg <= WM_KEYLAST) || (m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST))
                    Alive();
                return false;
            }
        }
    }
}
