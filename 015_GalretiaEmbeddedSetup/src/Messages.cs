using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TELSALIA.Logic.OS
{
    /// <summary>
    /// Window messages between the program's instances and the program's own windows.
    /// </summary>
    public static class Messages
    {
        private static readonly IntPtr HWND_BROADCAST = (IntPtr)0xFFFF;
        private const int WM_KEYFIRST = 0x0100, WM_KEYLAST = 0x0109, WM_MOUSEFIRST = 0x0200, WM_MOUSELAST = 0x020E, PM_REMOVE = 1;

        private static readonly Dictionary<string, uint> registered = new Dictionary<string, uint>();

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// The message number for the name, the same in every process that registers the name.
        /// Without Windows the numbers come from the range Windows uses, in this process only.
        /// </summary>
        public static uint Register(string name)
        {
            if (IsWindows)
                return RegisterWindowMessage(name);
            lock (registered)
            {
                uint message;
                if (!registered.TryGetValue(name, out message))
                    registered[name] = message = 0xC000 + (uint)registered.Count;
                return message;
            }
        }

        /// <summary>
        /// Sends the message to all top-level windows (of every process). Without Windows there is
        /// no other process to reach, and false is returned.
        /// </summary>
        public static bool Broadcast(uint message, IntPtr wParam, IntPtr lParam)
        {
            return IsWindows && PostMessage(HWND_BROADCAST, message, wParam, lParam);
        }

        public static bool Post(IntPtr handle, uint message, IntPtr wParam, IntPtr lParam)
        {
            return IsWindows && PostMessage(handle, message, wParam, lParam);
        }

        /// <summary>
        /// Brings a minimized form of this program back and to the front.
        /// </summary>
        public static void RestoreWindow(IntPtr handle)
        {
            var form = Control.FromHandle(handle) as Form;
            if (form == null)
                return;
            if (form.WindowState == FormWindowState.Minimized)
                form.WindowState = FormWindowState.Normal;
            form.Activate();
        }

        public static void MinimizeWindow(IntPtr handle)
        {
            var form = Control.FromHandle(handle) as Form;
            if (form != null)
                form.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Drops the key and mouse input still queued for this thread, e.g. clicks made while the
        /// program was busy.
        /// </summary>
        public static void ClearQueuedUserInput()
        {
            if (!IsWindows)
                return;
            MSG msg;
            while (PeekMessage(out msg, IntPtr.Zero, WM_KEYFIRST, WM_KEYLAST, PM_REMOVE)) { }
            while (PeekMessage(out msg, IntPtr.Zero, WM_MOUSEFIRST, WM_MOUSELAST, PM_REMOVE)) { }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public int x;
            public int y;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool PeekMessage(out MSG lpMsg, IntPtr hWnd, int wMsgFilterMin, int wMsgFilterMax, int wRemoveMsg);
    }
}
