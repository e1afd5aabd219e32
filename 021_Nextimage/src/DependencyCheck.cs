/*
 * Compares the connected scanner's firmware and the installed WIDEsystem version with minimums
 * read from Dependency.ini beside the executable, and shows at most one warning dialog. Run builds
 * an instance, DoWork fills the current versions, ParseIni fills the wanted ones, and DoCheck
 * compares the four arrays, so that order is needed. Versions are integer arrays compared part by
 * part, and any exception inside Run is logged, not thrown, so start-up continues.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CtxLog;
using VelnoTia;
using IxnoRel.StateMachine;
using Nextimage.Properties;
using AMS.Profile;
using Nextimage.Helpers;
using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Nextimage
{
    public class DependencyCheck
    {
        private Form parent;
        private const string entryWantedFirmware = "WantedFirmware";
        private const string sectionSoftware = "Software";
        private const string entryWantedWidesystem = "WantedWidesystem";

        private int[] currentFirmware = new int[4];
        private int[] wantedFirmware = new int[4];
        private int[] currentWidesystem = new int[4];
        private int[] wantedWidesystem = new int[4];
        /// <summary>
        /// All-zero version used when a version cannot be read; DoCheck treats a current WIDEsystem
        /// equal to it as missing.
        /// </summary>
        private readonly int[] empty = new[] { 0, 0, 0, 0 };

        internal DependencyCheck()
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

        private void DoWork()
        {
            // Without scan operations the firmware counts as zero, which is older than any nonzero
            // wanted firmware.
            currentFirmware = BusinessEngine.Instance.ScanOperations == null ? empty : ParseFirmware(BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.FirmwareRelease);
            // Version and install build are joined with a dash so ParseWidesystem sees the build
            // as the last part.
            currentWidesystem = ParseWidesystem(VelnoTia.VelnoTiaModule.WideSystem.Version + "-" + VelnoTia.VelnoTiaModule.WideSystem.InstallBuild);
            ParseIni();
            DoCheck();
        }

        private void ParseIni()
        {
            Ini ini = new Ini(Path.Combine(
                Path.GetDirectoryName(Application.ExecutablePath),
                "Dependency.ini"));
            var family = BusinessEngine.Instance.ScanOperations == null ? empty.ToString() : BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.Family.Text;
            // The wanted firmware is looked up in a section named after the scanner family; a
            // missing entry yields "0.0.0-0", so nothing is required.
            var firmware = ini.GetValue(family, entryWantedFirmware, "0.0.0-0");
            wantedFirmware = ParseFirmware(firmware);
            var widesystem = ini.GetValue(sectionSoftware, entryWantedWidesystem, "0.0.0-0");
            wantedWidesystem = ParseWidesystem(widesystem);
        }

        private int[] ParseFirmware(string text)
        {
            try
            {
                // Splits on space, dot and dash and parses each part, e.g. "1.2.3-4" gives
                // [1,2,3,4]; non-numeric parts become 0 through FirmwareVersionToInt, and the
                // array length follows the number of parts.
                return text.Split(" .-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => FirmwareVersionToInt(x)).ToArray();
            }
            catch (Exception)
            {
                return empty;
            }
        }

        internal int FirmwareVersionToInt(string text)
        {
            int result = 0;
            int.TryParse(text, out result);
            return result;
        }

        private int[] ParseWidesystem(string text)
        {
            try
            {
                // Pads to four parts by inserting zeros before the last one, the build: "3.1-250"
                // becomes 3,1,0,250. Fewer than two parts give all zeros, and a non-numeric part
                // makes Convert throw, which returns empty.
                var full = text.Split(".-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                if (full.Count < 2)
                {
                    return new[] { 0, 0, 0, 0 };
                }

                while (full.Count < 4)
                {
                    full.Insert(full.Count - 1, "0");
                }
                return full.Select(x => Convert.ToInt32(x)).ToArray();
            }
            catch (Exception)
            {
                return empty;
            }
        }

        private void DoCheck()
        {
            // Overseas OEM installs skip every check.
            if (VelnoTiaModule.WideSystem.Oem == VelnoTiaProduct.OemId.Overseas)
            {
                return;
            }

            // Missing WIDEsystem is tested first, then an older WIDEsystem, then older firmware,
            // so only the first failing case is shown.
            if (Compare(currentWidesystem, empty) == 0)
            {
                MessageBox.ShowDialog(parent, Resources.DependencyChecks_WIDEsystemMissingText, Resources.DependencyChecks_WIDEsystemMissingTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (Compare(currentWidesystem, wantedWidesystem) < 0)
            {
                MessageBox.ShowDialog(parent, Resources.DependencyChecks_WantsNeedWidesystemText, Resources.DependencyChecks_WantsNeedWidesystemTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (Compare(currentFirmware, wantedFirmware) < 0)
            {
                MessageBox.ShowDialog(parent, Resources.DependencyChecks_WantsNeedFirmwareText, Resources.DependencyChecks_WantsNeedFirmwareTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Unlike Run, this warning is followed by closing the program once the dialog is
        /// dismissed.
        /// </summary>
        public static void ShowFirmwareUpdateRequiredDialogAndExit(Form parent)
        {
            MessageBox.ShowDialog(parent,
                Resources.DependencyChecks_RequiresNewFirmwareText,
                Resources.DependencyChecks_RequiresNewFirmwareTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);

            ShutdownHelper.CloseProgram("ShowFirmwareUpdateRequiredDialogAndExit");
        }

        /// <summary>
        /// Returns the sign of the first differing part, walking f1's length: [1,2,0,5] against
        /// [1,3,0,0] is negative at index 1. If f2 is shorter and the shared parts match, the index
        /// exception is caught and 0 is returned.
        /// </summary>
        private static int Compare(int[] f1, int[] f2)
        {
            try
            {
                for (int i = 0; i < f1.Length; i++)
                {
                    int result = f1[i].CompareTo(f2[i]);
                    if (result != 0)
                    {
                        return result;
                    }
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
