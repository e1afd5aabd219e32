/*
 * Lists, reads and sets the system time zone. On Windows each call runs tzutil with its output
 * redirected into a temp file, which is read and then deleted in a finally block. GetList builds
 * the zone list once and caches it in a static field, and GetCurrent looks up the current id's
 * display name in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace TELSALIA.Logic.OS.Setup
{
    public class TimeZoneSetup
    {
        public struct TimeZoneInfo
        {
            public string DisplayName;
            public string TimeZone;
        }

        const string tzUtil = "tzutil.exe";
        const string dstOffText = "_dstoff";

        static List<TimeZoneInfo> timeZones;




        public static List<TimeZoneInfo> GetList()
        {
            // Outside Windows there is no tzutil: the zones are the runtime's, the local one
            // included, named by offset and id.
            if (timeZones == null && Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                var local = System.TimeZoneInfo.Local;
                // The local zone is removed and re-appended so it appears exactly once; the sign
                // is written separately because hh:mm drops a negative offset's sign, e.g.
                // "(UTC-05:00) id".
                timeZones = System.TimeZoneInfo.GetSystemTimeZones().Where(z => z.Id != local.Id).Concat(new[] { local })
                    .OrderBy(z => z.BaseUtcOffset).ThenBy(z => z.Id)
                    .Select(z => new TimeZoneInfo { DisplayName = string.Format("(UTC{0}{1:hh\\:mm}) {2}", z.BaseUtcOffset < TimeSpan.Zero ? "-" : "+", z.BaseUtcOffset, z.Id), TimeZone = z.Id })
                    .ToList();
            }
            if (timeZones == null)
            {
                string tFile = Path.GetTempFileName();
                try
                {
                    CommandLine.Run(tzUtil + " /l > " + tFile);
                    string txtSrc = File.ReadAllText(tFile, Encoding.Default);
                    // tzutil /l prints a display line then its id line; blank lines are dropped,
                    // and the Length - 1 bound skips an unpaired last line, so 5 lines give 2
                    // zones.
                    var data = txtSrc.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    timeZones = new List<TimeZoneInfo>();
                    for (int i = 0; i < data.Length - 1; i += 2)
                    {
                        timeZones.Add(new TimeZoneInfo() { DisplayName = data[i], TimeZone = data[i + 1] });
                    }

                }
                finally { File.Delete(tFile); }

            }
            // Returns a copy so callers cannot change the cache.
            return timeZones.ToList();
        }
        public static TimeZoneInfo GetCurrent(ref bool daylightSavingsTimeOff)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                daylightSavingsTimeOff = false;
                return GetList().First(x => x.TimeZone == System.TimeZoneInfo.Local.Id);
            }
            string tFile = Path.GetTempFileName();
            try
            {

                CommandLine.Run(tzUtil + " /g > " + tFile);
                string txtSrc = File.ReadAllText(tFile, Encoding.Default);
                string line = txtSrc.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[0];
                // The suffix marks DST adjustment as off; e.g. "X Standard Time_dstoff" sets the
                // flag and looks up "X Standard Time". First throws if that id is not listed.
                daylightSavingsTimeOff = line.EndsWith(dstOffText);
                line = line.Replace(dstOffText, "");
                return new TimeZoneInfo() { DisplayName = GetList().Where(x => x.TimeZone == line).First().DisplayName, TimeZone = line };
            }
            finally
            {
                File.Delete(tFile);
            }
        }

        public static void Set(TimeZoneInfo timeZoneInfo, bool daylightSavingsTimeOff)
        {
            string tzCommand = timeZoneInfo.TimeZone;
            if (daylightSavingsTimeOff) tzCommand += dstOffText;
            // Quotes and percent signs are removed so the id stays one quoted argument.
            if (tzCommand != null) tzCommand = tzCommand.Replace("\"", "").Replace("%", "");
            CommandLine.Run(tzUtil + " /s \"" + tzCommand + "\"");
        }

    }
}
