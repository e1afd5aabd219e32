/*
 * True when the root of any removable drive holds SharedScanner.ini with Settings/DeveloperDialog
 * equal to "1"; a missing file means absent.
 */
using System.IO;
using System.Linq;
using AMS.Profile;

namespace TELSALIA.Logic.OS.Setup
{
    public class ServiceKey
    {
        public static bool IsKeyPresent()
        {
            return
            DriveInfo.GetDrives().Where(x => x.DriveType == DriveType.Removable).Select(x => x.RootDirectory.FullName)
            .Any(x => IsKeyPresent(x));
        }

        private static bool IsKeyPresent(string drive)
        {
            string filePath = Path.Combine(drive, "SharedScanner.ini");
            if (!File.Exists(filePath)) return false;
            IReadOnlyProfile ini = new Ini(filePath);

            // Default "0" makes a missing key read as off; only the exact string "1" counts.
            return ini.GetValue("Settings", "DeveloperDialog", "0") == "1";
        }
    }
}
