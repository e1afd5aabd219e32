/*
 * Writes an XML file for an external software updater, recording the program's version and build,
 * a license type, and the time the current scanner was seen. GetXmlFilePath finds the target
 * folder from a LocalFolder entry in an ini file in the system path, creating the folder if
 * needed. BuildXmlFile returns without writing when that entry is absent. Any error while writing
 * leads to deleting the file, and the write runs within two passes.
 */
using System;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.StateMachine;
using VelnoTia;

namespace NEXTImage
{
    /// <summary>Writes product and scanner information for the software updater</summary>
    public class SoftwareUpdater
    {
        private SoftwareUpdater()
        {
        }

        /// <summary>
        /// Returns null when the General section has no LocalFolder value. Environment variables
        /// such as %APPDATA% in the value are expanded before use.
        /// </summary>
        private static string GetXmlFilePath()
        {
            //Prepare path to ScannerSoftwareUpdater.ini
            var path = System.IO.Path.Combine(VelnoTiaModule.WideSystem.Path, iniName);

            var ini = new AMS.Profile.Ini(path);
            var localFolderSpec = (string)ini.GetValue("General", "LocalFolder");
            if (localFolderSpec == null)
                return null;
            localFolderSpec = Environment.ExpandEnvironmentVariables(localFolderSpec);
            if (!System.IO.Directory.Exists(localFolderSpec))
                System.IO.Directory.CreateDirectory(localFolderSpec);
            localFolderSpec = System.IO.Path.Combine(localFolderSpec, xmlName);
            return localFolderSpec;
        }

        const string Ni = "Nextimage";

        const string Sc = "SCANNERS";
        const string CurVer = "CurrentVersion";
        const string CurBld = "CurrentBuild";
        const string LicID = "LicenseID";
        /// <summary>
        /// A 24-hour clock with seconds, used for the scanner timestamp.
        /// </summary>
        const string formatString = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Builds the software updater XML file
        /// </summary>
        public static void BuildXmlFile()
        {
            // ix runs 1 then 0, so the body runs on two passes. A failing pass deletes the file so
            // the next pass starts from a new one; a failed delete ends the loop.
            for (var ix = 1; ix >= 0; --ix) //The outer loop is to deal with two exceptions scenarios where the file is corrupt  - first try writing directly to it, but then try deleting it afterwards
            {
                var path = GetXmlFilePath();
                if (path == null) // This is not mandatory, so we do nothing here
                    return;
                try
                {
                    var soconf = new AMS.Profile.Xml(path);
                    soconf.RootName = "Software";

                    AMS.Profile.IProfile profile = soconf;

                    profile.SetValue(Ni, CurVer, VelnoTiaModule.NextImage.Version);
                    profile.SetValue(Ni, CurBld, VelnoTiaModule.NextImage.InstallBuild);

                    var serial = UserInfo.Instance.GetValue(UserInfo.SectionType.UserData, "Serial Number", "");
                    // The license type depends on where a serial number is stored: user data is
                    // checked first, then company data, then the edition.
                    if (serial.Length > 0)
                        profile.SetValue(Ni, LicID, "5"); // Private user
                    else
                    {
                        serial = UserInfo.Instance.GetValue(UserInfo.SectionType.CompanyData, "Serial Number", "");
                        if (serial.Length > 0)
                            profile.SetValue(Ni, LicID, "4"); // Company/Institution
                        else
                            profile.SetValue(Ni, LicID, (ProductInformation.Edition == ProductInformation.EditionEnum.Corporate) ? "4" : "2");
                    }

                    // The scanner's serial number is read from the scan engine's properties. Its
                    // first four characters become the key under SCANNERS, and the current time
                    // becomes the value. A serial shorter than four characters throws and sends
                    // the pass to the delete branch.
                    var serialno2 = (BusinessEngine.Instance.ScanOperations.TaskEngine.Properties.GetValue("galretiaScannerProp_saSerialNumber")).ToString();
                    profile.SetValue(Sc, serialno2.Substring(0, 4), DateTime.Now.ToString(formatString));
                }
                catch
                {
                    try
                    {
                        System.IO.File.Delete(path);
                    }
                    catch
                    {
                        break;
                    }
                }
            } //for
        }



        const string iniName = "ScannerSoftwareUpdater.ini";
        const string xmlName = "Nextimage.xml";
    }
}
