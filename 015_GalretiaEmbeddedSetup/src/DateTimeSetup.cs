/*
 * Sets the machine clock through the Kernel32 calls SetSystemTime, which takes UTC, and
 * SetLocalTime, which takes local time. Both copy each date and time field of a DateTime into a
 * SYSTEMTIME.
 */
using System;
using AMS.Profile;
using TELSALIA.Logic.OS.Setup.PInvoke;

namespace TELSALIA.Logic.OS.Setup
{
    public class DateTimeSetup
    {
        /// <summary>
        /// The DateTime's Kind is not consulted and its fields are copied as they stand, so the
        /// value passed here must already be in UTC.
        /// </summary>
        public static void SetSystemTime(DateTime dt)
        {
            var st = new Kernel32.SYSTEMTIME
                         {
                             wYear = (short)dt.Year, 
                             wMonth = (short)dt.Month, 
                             wDay = (short)dt.Day, 
                             wHour = (short)dt.Hour, 
                             wMinute = (short)dt.Minute, 
                             wSecond = (short)dt.Second, 
                             wMilliseconds = (short)dt.Millisecond 
                         };
            Kernel32.SetSystemTime(ref st);
        }

        /// <summary>
        /// The field copy is the same as in SetSystemTime, but Windows reads these values as local
        /// wall-clock time.
        /// </summary>
        public static void SetLocalTime(DateTime dt)
        {
            var st = new Kernel32.SYSTEMTIME
            {
                wYear = (short)dt.Year,
                wMonth = (short)dt.Month,
                wDay = (short)dt.Day,
                wHour = (short)dt.Hour,
                wMinute = (short)dt.Minute,
                wSecond = (short)dt.Second,
                wMilliseconds = (short)dt.Millisecond
            };
            Kernel32.SetLocalTime(ref st);
        }
    }
}
