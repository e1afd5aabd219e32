/*
 * Binds the user32 calls that read the foreground window handle and ask for a window to be brought
 * forward.
 */
using System;
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.IO.PInvoke {
    internal static class User32 {

        [DllImport("user32.dll")]
        internal static extern IntPtr GetForegroundWindow();

        [ DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

    }
}
