/*
 * Warns the user when the scanner firmware or the system component version is older than a minimum
 * read from Dependency.ini beside the executable. Run is the only entry point: it creates an
 * instance and calls DoWork. DoWork parses the current versions, reads the wanted ones and
 * compares them. Versions are held as int arrays and compared position by position. Any exception
 * is logged and swallowed, so a failed check shows no warning.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AMS.Profile;
using IxnoRel.StateMachine;
using CtxLog;
using VelnoTia;
using Nextimage.Properties;

namespace Nextimage
{
    public class DependencyCheck
    {
        private Form parent;
        /// <summary>
        /// These start as four zeros but are replaced by parse results whose length follows the
        /// parsed text.
        /// </summary>
        private int[] currentFirmware = new int[4];
        private int[] wantedFirmware = new int[4];
        private int[] currentWidesystem = new int[4];
        private int[] wantedWidesystem = new int[4];

        private const string entryWantedFirmware = "WantedFirmware";
        private const string sectionSoftware = "Software";
        private const string entryWantedWidesystem = "WantedWidesystem";

        private DependencyCheck()
        {
        }

        public static void Run(Form parent)
        {
            try
            {
                new DependencyCheck() { parent = parent }.DoWork();
            }
            catch (Exception ex)
            {
                Log.LogException(ex);
            }
        }

        void DoWork()
        {
            currentFirmware = ParseFirmware(BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.FirmwareRelease);
            // The version and install build are joined with a dash, for example "2.1-345", so
            // ParseWidesystem can split them.
            currentWidesystem = ParseWidesystem(VelnoTiaModule.WideSystem.Version + "-" + VelnoTiaModule.WideSystem.InstallBuild);
            ParseIni();
            DoCheck();
        }

        private void ParseIni()
        {
            Ini ini = new Ini(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Dependency.ini"));

            // The firmware minimum sits in a section named after the scanner family. The
            // missing-entry default "0.0.0-0" parses to zeros, which every current version meets.
            string value = ini.GetValue(BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.Family.Text, entryWantedFirmware, "0.0.0-0");
            wantedFirmware = ParseFirmware(value);

            value = ini.GetValue(sectionSoftware, entryWantedWidesystem, "0.0.0-0");
            wantedWidesystem = ParseWidesystem(value);
        }

        private int[] ParseFirmware(string text)
        {
            try
            {
                // Splits on space, dot and dash. Non-numeric parts become 0, so "1.2 beta" gives
                // [1,2,0]. A number too large for int escapes FirmwareVersionToInt and falls back
                // to all zeros here.
                return text.Split(" .-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(x => FirmwareVersionToInt(x)).ToArray();
            }
            catch (Exception)
            {
                return new int[4];
            }
        }

        private int FirmwareVersionToInt(string text)
        {
            try
            {
                return Convert.ToInt32(text);
            }
            catch (FormatException)
            {
                return 0;
            }
        }
        private int[] ParseWidesystem(string text)
        {
            try
            {
                // With fewer than two parts the result is zeros. Otherwise "0" is inserted before
                // the last part until there are four, so "2.1-345" becomes [2,1,0,345].
                var lst = text.Split(".-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                if (lst.Count < 2)
                    return new int[4];
               
                while(lst.Count < 4)
                    lst.Insert(lst.Count - 1, "0");

                return lst.Select(x => Convert.ToInt32(x)).ToArray();
            }
            catch (Exception)
            {
                return new int[4];
            }
        }

        private void DoCheck()
        {
            // For this OEM id no check or warning happens.
            if (VelnoTiaModule.WideSystem.Oem == VelnoTiaProduct.OemId.Cet)
                return;

            bool doWarnFirmware = Compare(currentFirmware, wantedFirmware) < 0;
            bool doWarnWidesystem = Compare(currentWidesystem, wantedWidesystem) < 0;

            if(doWarnFirmware)
                IxroRo.MessageBox.Show(parent, Resources.DependencyChecks_WantsNeedFirmwareText, Resources.DependencyChecks_WantsNeedFirmwareTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
            if(doWarnWidesystem)
                IxroRo.MessageBox.Show(parent, Resources.DependencyChecks_WantsNeedWidesystemText, Resources.DependencyChecks_WantsNeedWidesystemTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// Compares over f1's length and the first differing position decides, so [1,2,3,4] against
        /// [1,3,0,0] gives -1 at index 1. If f2 is shorter, the index error is caught and the
        /// result is 0, meaning equal.
        /// </summary>
        private static int Compare(int[] f1, int[] f2)
        {
            try
            {
                for (int i = 0; i < f1.Length; i++)
                {
                    int comp = f1[i].CompareTo(f2[i]);
                    if (comp != 0)
                        return comp;
                }

                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
