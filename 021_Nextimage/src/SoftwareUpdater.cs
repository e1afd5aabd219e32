/*
 * Records the installed version, build and a scanner entry in an XML file. The file lives in a
 * folder named by the system-wide software updater INI file. GetXmlFilePath resolves and creates
 * that folder, and BuildXmlFile writes the values under a section chosen by process bitness. When
 * writing fails, the file is deleted so the next pass starts from a new file.
 */
namespace Nextimage
{
    using System;
    using System.IO;
    using AMS.Profile;
    using CtxLog;
    using VelnoTia;
    using IxnoRel.StateMachine;
    
    public class SoftwareUpdater
    {
        private const string Ni = "Nextimage5";
        private const string Ni4 = "Nextimage";
        private const string Ni32 = "Nextimage32";
        private const string Sc = "SCANNERS";
        private const string CurVer = "CurrentVersion";
        private const string CurBld = "CurrentBuild";
        private const string LicID = "LicenseID";
        private const string formatString = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Private constructor; the class is used only through its static methods.
        /// </summary>
        private SoftwareUpdater()
        {
        }

        /// <summary>
        /// Returns null when the INI has no LocalFolder value under General. Otherwise it expands
        /// environment variables, creates the folder if needed and appends Nextimage.xml.
        /// </summary>
        private static string GetXmlFilePath()
        {
            string swuFile;
            swuFile = (string)new Ini(Path.Combine(VelnoTiaModule.WideSystem.Path, "ScannerSoftwareUpdater.ini"))
                .GetValue("General", "LocalFolder");
            if (swuFile != null)
            {
                swuFile = Environment.ExpandEnvironmentVariables(swuFile);
                if (!Directory.Exists(swuFile))
                {
                    Directory.CreateDirectory(swuFile);
                }

                swuFile = Path.Combine(swuFile, "Nextimage.xml");
            }

            return swuFile;
        }


        public static void BuildXmlFile()
        {
            // 64-bit processes write to the Nextimage5 section and 32-bit ones to Nextimage32.
            string section = Ni;
            if (!Environment.Is64BitProcess)
            {
                section = Ni32;
            }

            // The loop body runs for tries 1 and 0, twice in all. An exception deletes the file
            // before the next pass, and a failed delete ends the method.
            for (int tries = 1; tries >= 0; --tries)
            {
                string iniFile = GetXmlFilePath();
                if (iniFile == null)
                {
                    Log.WriteLine(Log.Level.Error, "iniFile == null");
                    return;
                }

                try
                {
                    Xml ProductDb = new Xml(iniFile);
                    ProductDb.RootName = "Software";
                    ProductDb.SetValue(section, LicID, 7);
                    // The section named by Ni4 is removed on every write, whichever bitness
                    // section is written.
                    ProductDb.RemoveSection(Ni4);
                    ProductDb.SetValue(
                        section,
                        CurVer,
                        VelnoTiaModule.Nextimage.Version);
                    ProductDb.SetValue(
                        section,
                        CurBld,
                        VelnoTiaModule.Nextimage.InstallBuild);
                    string sn = BusinessEngine.Instance.TaskEngine.PropertyInterface.GetValue<string>("ctxScannerProp_saSerialNumber");
                    // The key is the first four characters of the serial number, and the value is
                    // the current local time as year-month-day hours:minutes:seconds. A null
                    // serial or one shorter than four characters throws here and ends in the
                    // catch.
                    ProductDb.SetValue(Sc, sn.Substring(0, 4), DateTime.Now.ToString(formatString));
                }
                catch (Exception e)
                {
                    Log.WriteLine(Log.Level.Error, "Unable to update file: " + (iniFile ?? "null"));
                    Log.LogException(e);
                    try
                    {
                        File.Delete(iniFile);
                    }
                    catch (Exception e2)
                    {
                        Log.WriteLine(Log.Level.Error, "Unable to delete file: " + iniFile);
                        Log.LogException(e2);
                        return;
                    }
                }
            }
        }
    }
}
