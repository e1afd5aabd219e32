using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using VelnoTia;
using AMS.Profile;
using IxnoRel.StateMachine;
using IxroRo;

namespace NEXTImage
{
	/// <summary>
	/// Implements a check against dependencies between WS and Firmware
	/// 
	/// From the board:
	/// 
	/// The most recent firmware release requires widesystem version " + ((VelnoTia.VelnoTiaModule.InstalledVersion(VelnoTia.VelnoTiaModule.Products.WideSystem).Version) + 
	/// ") or greater , our records indicate that this widesystem version is installed. It is advised that the firmware is not upgraded.
	/// 
	/// Firmware on the scanner (Current Firmware )+ " is incompatible with the current widesystem version" + ((VelnoTia.VelnoTiaModule.InstalledVersion(VelnoTia.VelnoTiaModule.Products.WideSystem).Version) + 
	/// ". It is recommended that the Firmware is not upgraded without also upgrading widesystem.
	/// 
	/// widesystem version " + ((VelnoTia.VelnoTiaModule.InstalledVersion(VelnoTia.VelnoTiaModule.Products.WideSystem).Version) +
	/// ") or greater is compatible with this firmware release. It is advised that widesystem is  upgraded.
	/// </summary>
	public class DependencyCheck {
		#region Constants
		const string entryWantedFirmware = "WantedFirmware";
		const string sectionSoftware = "Software";
		const string entryWantedWidesystem = "WantedWidesystem";
		#endregion

		#region Data members
		private Form parent;
		int[] currentFirmware = new int[4];
		int[] wantedFirmware = new int[4];
		int[] currentWidesystem = new int[4];
		int[] wantedWidesystem = new int[4];
		#endregion

		#region Constructor
		private DependencyCheck() {
		}
		#endregion
		public static void Run(Form parent) {
			new DependencyCheck() { parent = parent }.DoWork();
		}

		private void DoWork() {
			// Extracting data for dependency checks
			currentFirmware = ParseFirmware(BusinessEngine.Instance.ScanOperations.ScannerInterface.FirmwareRelease);
			// The build is joined with "-" so that ParseWidesystem treats it as the last element.
			currentWidesystem = ParseWidesystem(VelnoTiaModule.WideSystem.Version + "-" +VelnoTiaModule.WideSystem.InstallBuild);
			ParseIni();

			// do the checks and user information stuff
			DoCheck();
		}

		private void ParseIni() {
			string iniFileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Dependency.ini");
			Ini iniFile = new Ini(iniFileName);

			// The wanted firmware is looked up per scanner family, so each family can have its own
			// INI section. A missing entry defaults to "0.0.0-0", which never triggers a warning.
			string wantedFirwareText = iniFile.GetValue(BusinessEngine.Instance.ScanOperations.ScannerInterface.ScannerFamilyText, entryWantedFirmware, "0.0.0-0");
			wantedFirmware = ParseFirmware(wantedFirwareText);

			string WantedWidesystemText = iniFile.GetValue(sectionSoftware, entryWantedWidesystem, "0.0.0-0");
			wantedWidesystem = ParseWidesystem(WantedWidesystemText);
		}

		/// <summary>
		/// Converts the string with firmware data into a int array
		/// </summary>
		private int[] ParseFirmware(string text) {
			try {
				// Spaces are separators too, so "1.2.3 - 45" still yields four parts. Unlike
				// ParseWidesystem, there is no padding, so the array length follows the text.
				string[] items = text.Split(" .-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				return items.Select(x => FirmwareVersionToInt(x)).ToArray(); 
			} catch (Exception) {
				return new int[4];
			}
		}

		private int FirmwareVersionToInt(String text) {
			try {
				// A non-numeric part becomes 0 instead of failing the whole version.
				return System.Convert.ToInt32(text);
			} catch (FormatException) {
				return 0;
			}
		}

		/// <summary>
		/// Converts the string with widesystem data into a int array
		/// </summary>
		private int[] ParseWidesystem(string text) {
			try {
				List<string> parsed = text.Split(".-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

				// make sure the input data implies defined structure
				if (parsed.Count < 2) {
					// With fewer than two parts there is no major/build pair, so all zeros are
					// returned, and a zero version never counts as newer.
					return new int[4];
				}

				// add extra zero version values if needed to f.ex. convert 6.6.4 into an 4 element array
				while (parsed.Count < 4) {
					// Zeros are inserted before the last element, which is the build. For example,
					// "6.6-120" becomes 6, 6, 0, 120. This keeps the build in the last slot.
					parsed.Insert(parsed.Count - 1, "0");
				}

				return parsed.Select(x => System.Convert.ToInt32(x)).ToArray();
			} catch (Exception) {
				return new int[4];
			}
		}

		/// <summary>
		/// Do the checks on current vs wanted dependency values
		/// </summary>
		private void DoCheck() {
		    // Checks are skipped before any comparison for this OEM, so no dialog is ever shown
		    // for it.
		    if ((VelnoTiaModule.WideSystem.Oem == VelnoTiaProduct.OemId.Tng2Oc))
		    {
		        return; // Turn off checks if Tng2
		    }


		    bool isWantingNewFirmware = Compare(currentFirmware, wantedFirmware) < 0;
			bool isWantingNewWidesystem = Compare(currentWidesystem, wantedWidesystem) < 0;

			/*
			 *  do the user communication stuff.
			 * Three possible results
			 *  - current widesystem is good but scanner needs newer firmware
			 *  - current widesystem is too old, scanner also needs newer firmware
			 *  - (not sure this is relevant) firmware in scanner is recent enough, newer version of ws will run with this firmware
			 */

			if (isWantingNewFirmware) { 
				IxroRo.MessageBox.Show(parent, NEXTImage.Properties.Resources.DependencyChecks_WantsNeedFirmwareText, NEXTImage.Properties.Resources.DependencyChecks_WantsNeedFirmwareTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
			}

			// Both warnings can appear one after the other, firmware first.
			if (isWantingNewWidesystem) {
				IxroRo.MessageBox.Show(parent, NEXTImage.Properties.Resources.DependencyChecks_WantsNeedWidesystemText, NEXTImage.Properties.Resources.DependencyChecks_WantsNeedWidesystemTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
			}	
		}

		/// <summary>
		/// Check who's first (&lt; return -1), then who's equal (=== return 0) and finally who's second (&gt; return 1)
		/// </summary>
		/// <param name="f1">integer array with a version representation</param>
		/// <param name="f2">integer array with a version representation</param>
		/// <returns></returns>
		private static int Compare(int[] f1, int[] f2) {
			try {
				// Only f1's length is walked. If f2 is shorter, the exception path returns 0,
				// meaning "equal", so no warning appears. Extra elements in f2 are ignored.
				for (int i = 0; i < f1.Length; i++) {
					int local = f1[i].CompareTo(f2[i]);

					if (local != 0) {
						return local;
					}
				}
				return 0;
			} catch (Exception) {
				return 0;
			}
		}
	}
}
