/*
 * Declares user32 calls for posting, sending, registering and broadcasting window messages, with
 * flag enums holding the Win32 BSF_ and BSM_ values. It wraps SendMessage to restore or minimize a
 * window through WM_SYSCOMMAND.
 */
using System;
using System.Runtime.InteropServices;

namespace NEXTImage.PInvoke
{
    internal static class User32
    {
        [Flags]
        internal enum MessageBroadcastFlags : uint
        {
            BSF_QUERY = 0x00000001,
            BSF_IGNORECURRENTTASK = 0x00000002,
            BSF_FLUSHDISK = 0x00000004,
            BSF_NOHANG = 0x00000008,
            BSF_POSTMESSAGE = 0x00000010,
            BSF_FORCEIFHUNG = 0x00000020,
            BSF_NOTIMEOUTIFNOTHUNG = 0x00000040,
            BSF_ALLOWSFW = 0x00000080,
            BSF_SENDNOTIFYMESSAGE = 0x00000100,
            BSF_RETURNHDESK = 0x00000200,
            BSF_LUID = 0x00000400,
        }

        [Flags]
        internal enum MessageBroadcastRecipients : uint
        {
            BSM_ALLCOMPONENTS = 0x00000000,
            BSM_VXDS = 0x00000001,
            BSM_NETDRIVER = 0x00000002,
            BSM_INSTALLABLEDRIVERS = 0x00000004,
            BSM_APPLICATIONS = 0x00000008,
            BSM_ALLDESKTOPS = 0x00000010,
        }

        internal static uint WM_SYSCOMMAND = 0x0112;
        internal static IntPtr SC_RESTORE = (IntPtr)0xF120;

        [DllImport("user32")]
        internal static extern bool PostMessage(IntPtr hwnd, int msg, int wparam, int lparam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Returns the same nonzero message id for the same name in every process of the session,
        /// or zero on failure, so separate programs can agree on one message.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern uint RegisterWindowMessage(string lpProcName);

        /// <summary>
        /// lpInfo is passed by reference because the call reads the recipient set and writes back
        /// which recipients received the message; SetLastError lets Marshal.GetLastWin32Error
        /// report why a call failed.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int BroadcastSystemMessage(MessageBroadcastFlags flags, ref MessageBroadcastRecipients lpInfo, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Sends WM_SYSCOMMAND with SC_RESTORE synchronously.
        /// </summary>
        public static IntPtr RestoreWindow(IntPtr window)
        {
            return SendMessage(window, WM_SYSCOMMAND, SC_RESTORE, IntPtr.Zero);
        }
        /// <summary>
        /// As with RestoreWindow, SendMessage blocks until the target window's procedure has
        /// handled the command, and its result is returned unchanged.
        /// </summary>
        public static IntPtr MinimizeWindow(IntPtr window)
        {
            return SendMessage(window, WM_SYSCOMMAND, (IntPtr)0xF020, IntPtr.Zero);
        }
    }
}
