/*
 * Declares the kernel32 clock setters: SetSystemTime takes UTC and SetLocalTime takes local time.
 * SetLastError lets callers read the Win32 error after a false return.
 */
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.OS.Setup.PInvoke
{
    static class Kernel32
    {
      /// <summary>
      /// Sequential layout keeps the eight 16-bit fields in native SYSTEMTIME order.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
        internal struct SYSTEMTIME
        {
            internal short wYear;
            internal short wMonth;
            internal short wDayOfWeek;
            internal short wDay;
            internal short wHour;
            internal short wMinute;
            internal short wSecond;
            internal short wMilliseconds;
        }


        [DllImport("kernel32.dll", SetLastError = true)]
        internal extern static bool SetSystemTime(ref SYSTEMTIME st);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal extern static bool SetLocalTime(ref SYSTEMTIME lpLocalTime);

    }
}
