/*
 * Declares user32 functions and structures used by the controls: focus lookup, desktop window DCs,
 * keyboard repeat settings, message sending and a thread mouse hook whose lParam is read as
 * MouseHookStruct.
 */
using System;
using System.Runtime.InteropServices;

namespace IxroRo.PInvoke.User32
{
    /// <summary>
    /// user32.dll functions used by the controls: focus lookup, the desktop DC for screen capture,
    /// keyboard repeat settings and the thread mouse hook used for touch scrolling.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// Hook callback signature; the delegate given to SetWindowsHookEx must stay referenced
        /// while the hook is installed, or the garbage collector may free it.
        /// </summary>
        public delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

        public enum SystemParametersInfoActionType : uint
        {
            /// <summary>
            /// Both fill pvParam with the system's keyboard repeat rate or delay setting, as
            /// system-defined index values.
            /// </summary>
            SPI_GETKEYBOARDSPEED = 0x000A,
            SPI_GETKEYBOARDDELAY = 0x0016
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// MOUSEHOOKSTRUCT; extraInfo carries the touch/pen signature of a mouse message.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MouseHookStruct
        {
            public POINT point;
            public IntPtr hwnd;
            public uint wHitTestCode;
            public IntPtr extraInfo;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        public static extern int GetDesktopWindow();

        [DllImport("user32.dll")]
        public static extern int GetWindowDC(int hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(int hWnd, int hDC);

        /// <summary>
        /// SetLastError lets a false return be explained through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SystemParametersInfo(SystemParametersInfoActionType uiAction, uint uiParam, ref int pvParam, uint fWinIni);

        /// <summary>
        /// Returns IntPtr.Zero on failure; the returned handle is the one to pass to CallNextHookEx
        /// and UnhookWindowsHookEx.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnhookWindowsHookEx(IntPtr hhk);

        /// <summary>
        /// A hook callback passes the message on through this call and returns its result, unless
        /// it consumes the message.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Copies the MOUSEHOOKSTRUCT that lParam points to; the pointer is only good while the
        /// hook callback runs.
        /// </summary>
        public static MouseHookStruct ConvertToMouseHookStruct(IntPtr lParam)
        {
            return (MouseHookStruct)Marshal.PtrToStructure(lParam, typeof(MouseHookStruct));
        }
    }
}
