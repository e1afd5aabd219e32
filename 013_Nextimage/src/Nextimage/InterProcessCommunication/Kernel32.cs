/*
 * Declares P/Invoke entry points into kernel32.dll for creating, opening, signalling, resetting,
 * waiting on and closing Win32 event handles.
 */
using System;
using System.Runtime.InteropServices;

namespace NEXTImage.InterProcessCommunication
{
    static class Kernel32
    {
        /// <summary>
        /// A timeout of uint.MaxValue equals INFINITE. With bwaitAll false, the call returns once
        /// any one handle is signalled and gives 0 plus that handle's index.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern UInt32 WaitForMultipleObjects(UInt32 count,
                                                IntPtr[] hHandles,
                                                Boolean bwaitAll, UInt32 dwMilliseconds);

        /// <summary>
        /// A timeout of 0 only polls: the result is 0 when the object is already signalled.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern UInt32 WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);

        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes,
                                     Boolean bManualReset, Boolean bInitialState, String lpName);

        [DllImport("kernel32.dll")]
        public static extern Boolean SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll")]
        public static extern IntPtr OpenEvent(UInt32 dwDesiredAccess, Boolean bInheritable, String lpName);

        [DllImport("kernel32.dll")]
        public static extern Boolean CloseHandle(IntPtr hHandle);

        [DllImport("kernel32.dll")]
        public static extern Boolean ResetEvent(IntPtr hEvent);
    }
}
