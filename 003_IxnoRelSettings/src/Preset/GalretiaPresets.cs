/*
 * Manages imaging presets kept as XML files in user, admin and predefined folders, whose subfolder
 * is chosen from the task function and the scanner's capabilities. The three preset name lists are
 * read lazily, validated and cached, and file names are mapped to localized display names as they
 * are read. Selecting a preset turns its stored values into history actions and runs them, with a
 * preset-name and guid change, as one compound action so the load can be undone. Custom presets
 * can be created and deleted. Changes of the root paths or the scanner parameter drop every cache
 * and raise the list-changed event. The class also tracks which parameter ids were changed since
 * the current preset load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AMS.Profile;
using GalretiaLog;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.IO;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.SizePolicy;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using TELSALIA.Logic.OS;
using System.IO;
using TELSALIA.Logic.IO.FileSystem;

namespace IxnoRel.Settings.Preset
{
	/// <summary>
	/// Base class the implements Presets for an Imaging application.
	/// </summary>
	public abstract class GalretiaPresets : HistoryBase
	{
		/// <summary>
		/// Preset files whose "Preset Info/Version" differs from this value are rejected by
		/// IsPresetValid, and CreatePreset writes this value into every new file.
		/// </summary>
		internal static int SupportedVersion { get; } = 2;

        /// <summary>
        /// Used as an alternative for post construction properties
        /// </summary>
        /// <remarks> Using a function argument instead of the creation
        /// of this class made the code a bit cleaner.  If this class
        /// needs to extended in the future then this code will need
        /// to change </remarks>
		public struct PresetSetup
		{
			/// <summary>
			/// When true, UpdatePresetPaths uses the root folders with no subfolder, and
			/// CheckPresetGroups reads the file destination section instead of the scan one.
			/// </summary>
			public bool FileMode { get; set; }

			/// <summary>
			/// Roots for the three preset folders; the constructor subscribes to its PathsChanged
			/// event, so it must be set.
			/// </summary>
			public PathGroup PresetsRootPath { get; set; }

			/// <summary>
			/// Holds the display name of the current preset; CurrentPreset reads it and the load
			/// action writes it.
			/// </summary>
			public CTParameter<string> PresetSetting { get; set; }

			/// <summary>
			/// Must be set with a Scanner, because the constructor subscribes to that scanner's
			/// ParamChanged event; in CheckPresetGroups this and the other checked groups below are
			/// skipped when null.
			/// </summary>
			public ScannerSettings ScannerSettings { get; set; }
			public OriginalSettings OriginalSettings { get; set; }
			public FileAdjustSettings FileAdjustmentSettings { get; set; }
			public DestinationSettings DestinationSettings { get; set; }
			public PrinterSettings PrinterSettings { get; set; }
			public AccountingSettings AccountingSettings { get; set; }
			public CustomSettings CustomSettings { get; set; }
			public CustomOriginalSettings CustomOriginalSettings { get; set; }

			/// <summary>
			/// Read by UpdatePresetPaths for Scan and Twain to choose the capability subfolder.
			/// </summary>
			public IScannerPropertyInterface ScannerInterface { get; set; }

			public InputOutputSizePolicy SizePolicy { get; set; }
		}

		/// <summary>
		/// The name maps are created before the first PathsChanged call because that call clears
		/// them through ResetPresets.
		/// </summary>
		protected GalretiaPresets(PresetSetup setup)
			: base()
		{
			Setup = setup;

			// With this set, SetPresetIdChangeState keeps the lists of changed ids it builds.
			KeepTrackOfChangedIdsInPresets = true;
            UseHistory = true;

			// A fresh guid is stored on every preset load, so two loads of the same preset get
			// separate keys for changed-id tracking.
			currentPresetGuid = new CTParameter<Guid>(PARAMETER_ID.PRESET_GUID);

			presetFilename2localizedName = new Dictionary<string, string>();
			localizedPreset2FileName = new Dictionary<string, string>();

			// Any change of the root paths drops the cached folder set and lists.
			Setup.PresetsRootPath.PathsChanged += PathsChanged;
			// The subfolder depends on scanner capabilities, so any scanner parameter change also
			// rebuilds paths and lists.
			Setup.ScannerSettings.Scanner.ParamChanged += (_, __) => PathsChanged(this, null);

			// Called once here so the lists start empty and are read on first access.
			PathsChanged(this, null);
		}

		protected PresetSetup Setup { get; private set; }

		/// <summary>
		/// Used as the id of the compound history action that loads a preset.
		/// </summary>
		protected abstract PARAMETER_ID PresetId { get; }

		#region History Stuff

		public bool KeepTrackOfChangedIdsInPresets { get; set; }

        /// <summary>
        /// Maps a preset name to the id-to-value dictionary from its last load made with
        /// includeInActivePresets; GetPresetValueFromId reads it.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, object>> _ActivePresets = new Dictionary<string, Dictionary<int, object>>();
        /// <summary>
        /// Keyed by preset name plus guid, so changes recorded for one load of a preset do not
        /// carry over to a later load of the same preset.
        /// </summary>
        private readonly Dictionary<string, PARAMETER_ID[]> _ChangedIdsInPresets = new Dictionary<string, PARAMETER_ID[]>();

		/// <summary>
		/// The first value stored for an id wins; a later call with the same id leaves the earlier
		/// value in place.
		/// </summary>
		protected void UpdatePresetIdValueDict(Dictionary<int, object> presetIdValueDict, PARAMETER_ID id, object val)
		{
			if (!presetIdValueDict.ContainsKey((int)id))
				presetIdValueDict.Add((int)id, val);
		}

		#endregion

		#region Predefined presets stuff

		protected const string strExtension = ".xml";

		/// <summary>
		/// Section names inside a preset file; some are the same string, so scan and file modes
		/// read the same section for image adjust, original and destination settings.
		/// </summary>
		protected const string strScanSettings = "Image adjust settings";
		protected const string strOriginalSettings = "Original settings";
		protected const string strFileOriginalSettings = "Original settings";
		protected const string strScanDestinationSettings = "Destination settings";
		protected const string strFileAdjustSettings = "Image adjust settings";
		protected const string strFileDestinationSettings = "Destination settings";
		protected const string strPreferenceSettings = "Preference settings";
		protected const string strCustomSettings = "Custom settings";
		protected const string strCustomOriginalSettings = "Custom Original settings";
		protected const string strAccountSettings = "Account settings";
		protected const string strPrinterSettings = "Printer settings";

        /// <summary>
        /// The preset name for auto-scan presets
        /// </summary>
        public const string AutoScanPresetName = "TwainAutoScanPreset";

		/// <summary>
		/// Filled together with localizedPreset2FileName in GetPresets and CreatePreset, and
		/// cleared together in ResetPresets, so each map is the inverse of the other.
		/// </summary>
		private readonly Dictionary<string, string> presetFilename2localizedName;
		private readonly Dictionary<string, string> localizedPreset2FileName;

        /// <summary>
        /// Gets/sets the scanner that was used for the current auto-scan settings
        /// </summary>
        public string TwainScanner = "";

		/// <summary>
		/// Null means the folder set must be rebuilt on next access to PresetPaths.
		/// </summary>
		private PathGroup presetPaths;

		/// <summary>
		/// Resolves a display name to its file name only when that name was met while reading the
		/// lists or creating a preset; the auto-scan name maps to itself, and any other name gives
		/// null.
		/// </summary>
		protected string Presetname2FileName(string lname)
		{
			if (localizedPreset2FileName.ContainsKey(lname))
				return localizedPreset2FileName[lname];

			if (lname == AutoScanPresetName)
				return lname;

			return null;
		}

		#endregion

		#region Preset info

		/// <summary>
		/// Lazily built name lists; null means the folder is read again on next access.
		/// </summary>
		private ReadOnlyCollection<string> presetsCustomUser;
		private ReadOnlyCollection<string> presetsCustomAdmin;
		private ReadOnlyCollection<string> presetsPredefined;
		private ReadOnlyCollection<string> presetsAll;

		/// <summary>
		/// A missing file or a version other than SupportedVersion fails before the derived check
		/// on the profile is made.
		/// </summary>
		protected bool IsPresetValid(string filename)
		{
            if (!File.Exists(filename))
                return false;

			var prof = new Xml(filename);
            using (prof.Buffer())
            {
                if (prof.GetValue("Preset Info", "Version", 0) != SupportedVersion) return false;

                return IsPresetValid(prof);
            }
		}

		/// <summary>
		/// Implementations fill historyActions with one action per loaded value and record values
		/// in presetIdValueDict; the caller then wraps the actions in one compound action.
		/// </summary>
		protected abstract
		void LoadPresetToHistory(IReadOnlyProfile prof, List<HistoryAction> historyActions, string file, Dictionary<int, object> presetIdValueDict);

		protected abstract bool DoCreatePreset(IProfile prof, string file);
		protected abstract void DoApplyPresetGroups(PresetGroups groups);
		protected abstract void DoDeleteCustomPreset(string file);
		protected abstract bool IsPresetValid(IReadOnlyProfile prof);

		#endregion

		#region Preset management

		/// <summary>
		/// Each of these three checks reads its folder list when it is not cached yet.
		/// </summary>
		protected bool IsCustomUserPreset(string presetname) { return PresetsCustomUser.Contains(presetname); }

		protected bool IsCustomAdminPreset(string presetname) { return PresetsCustomAdmin.Contains(presetname); }

		protected bool IsPredefinedPreset(string presetname) { return PresetsPredefined.Contains(presetname); }

		/// <summary>
		/// User presets are always deletable; admin presets only for administrators. A name listed
		/// in several folders can make both this and HasNonDeletable true.
		/// </summary>
		public bool IsDeletable(string presetname) { return IsCustomUserPreset(presetname) || (SystemOptions.IsAdministrator.Value && IsCustomAdminPreset(presetname)); }
		public bool HasNonDeletable(string presetname) { return IsPredefinedPreset(presetname) || (!SystemOptions.IsAdministrator.Value && IsCustomAdminPreset(presetname)); }

		/// <summary>
		/// Checks user, then admin, then predefined, so a user preset shadows an admin or
		/// predefined one with the same display name. An unknown name gives an empty string.
		/// </summary>
		protected string FindFolder(string presetname)
		{
			if (IsCustomUserPreset(presetname)) return PresetPaths.User;
			if (IsCustomAdminPreset(presetname)) return PresetPaths.Admin;
			if (IsPredefinedPreset(presetname)) return PresetPaths.Predefined;
			// The auto-scan preset lives under the user root's Scan folder, outside any capability
			// subfolder.
			if (presetname == AutoScanPresetName) return System.IO.Path.Combine(Setup.PresetsRootPath.User, "Scan"); // space for autoscan preset is reserved without taking capabilities into account
			return "";
		}

		/// <summary>
		/// When nothing chose a task function yet, the Scan paths are used.
		/// </summary>
		private PathGroup PresetPaths
		{
			get
			{
				if (presetPaths == null)
					UpdatePresetPaths(TaskTab.Function.Scan);

				return presetPaths;
			}
		}

		/// <summary>
		/// Only rebuilds the folder set; the cached name lists stay as they are until ResetPresets
		/// or UpdatePresets clears them.
		/// </summary>
		public void UpdatePresetPaths(TaskTab.Function taskFunction)
		{
			var subdir = "";
			if (!Setup.FileMode)
			{
				switch (taskFunction)
				{
					case TaskTab.Function.File:
						// breaks the switch
						break;
					case TaskTab.Function.Undefined:
						presetPaths = null;
						// breaks the switch
						break;
					case TaskTab.Function.Scan:
					case TaskTab.Function.Twain:
						// For example, a CIS scanner without color and without one-touch buttons
						// gives Scan\CIS-2012-BW-NoOneTouch.
						subdir = Setup.ScannerInterface.CameraTechnology == CameraTechnologyType.CCD ? "CCD-2012" : "CIS-2012";
						if (!Setup.ScannerInterface.CanColor) subdir += "-BW";
						if (!Setup.ScannerInterface.HasOneTouchButtons) subdir += "-NoOneTouch";
						subdir = System.IO.Path.Combine("Scan", subdir);
						break;
					case TaskTab.Function.ScanFree:
					case TaskTab.Function.TwainFree:
						// Free functions use one fixed subfolder whatever the scanner can do.
						subdir = "Free\\CIS-2012-NoOneTouch";
						break;
					default:
						// Function values not handled above are rejected here.
						throw new ArgumentOutOfRangeException("taskFunction");
				}
			}

			// Combining a root with an empty subfolder gives the root itself, so File, Undefined
			// and file mode use the three roots directly.
			presetPaths = PathGroup.Create(System.IO.Path.Combine(Setup.PresetsRootPath.User, subdir),
													  System.IO.Path.Combine(Setup.PresetsRootPath.Admin, subdir),
													  System.IO.Path.Combine(Setup.PresetsRootPath.Predefined, subdir));
		}

		/// <summary>
		/// Clearing the folder set makes the next access fall back to the Scan paths, dropping any
		/// function chosen earlier through UpdatePresetPaths.
		/// </summary>
		private void PathsChanged(object sender, EventArgs e)
		{
			presetPaths = null;
			UpdatePresets();
		}

		public void UpdatePresets()
		{
			ResetPresets();
			OnPresetListChanged();
		}

		/// <summary>
		/// The name maps are cleared too, so the next listing validates every file again and
		/// recomputes its localized name.
		/// </summary>
		public void ResetPresets()
		{
			presetsCustomUser = null;
			presetsCustomAdmin = null;
			presetsPredefined = null;
			presetsAll = null;

			presetFilename2localizedName.Clear();
			localizedPreset2FileName.Clear();
		}

		public ReadOnlyCollection<string> PresetsCustomUser
		{
			get
			{
				if (presetsCustomUser == null)
					presetsCustomUser = GetPresets(PresetPaths.User);

				return presetsCustomUser;
			}
		}

		public ReadOnlyCollection<string> PresetsCustomAdmin
		{
			get
			{
				if (presetsCustomAdmin == null)
					presetsCustomAdmin = GetPresets(PresetPaths.Admin);

				return presetsCustomAdmin;
			}
		}

		public ReadOnlyCollection<string> PresetsPredefined
		{
			get
			{
				if (presetsPredefined == null)
					presetsPredefined = GetPresets(PresetPaths.Predefined);

				return presetsPredefined;
			}
		}

		/// <summary>
		/// Union drops duplicate names and keeps the first occurrence, so the order is user, then
		/// admin, then predefined presets.
		/// </summary>
		public ReadOnlyCollection<string> PresetsAll
		{
			get
			{
				if (presetsAll == null)
					presetsAll = PresetsCustomUser.Union(PresetsCustomAdmin).Union(PresetsPredefined).ToReadOnlyCollection();

				return presetsAll;
			}
		}

		/// <summary>
		/// Compares case-insensitively against localized names of presets already listed, so it
		/// only sees folders that have been read.
		/// </summary>
		public bool Exists(string currentPreset)
		{
			return presetFilename2localizedName.Values.Any(x => x.Equals(currentPreset, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Names FindFolder cannot place are logged and left out. Each remaining file's "Sorting
		/// Order" (default 0) is read, and OrderBy keeps input order for ties: orders 2, 0, 2 give
		/// the second name first, then the first and third.
		/// </summary>
		public ReadOnlyCollection<string> SortPresets(IEnumerable<string> unsortedPresets)
		{
			var allValidPresets = new List<string>();
			var sortOrder = new Dictionary<string, int>();
			foreach (var p in unsortedPresets)
			{
				var folder = FindFolder(p);
				if (string.IsNullOrEmpty(folder))
				{
					Log.WriteLine(Log.Level.ERROR, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to find preset ({0})", p));
					continue;
				}
				var prof = new Xml(System.IO.Path.Combine(folder, Presetname2FileName(p) + strExtension));

                sortOrder[p] = prof.GetValue("Preset Info", "Sorting Order", 0);
				allValidPresets.Add(p);
			}

			return new ReadOnlyCollection<string>(allValidPresets.OrderBy(x => sortOrder[x]).ToList());
		}

		/// <summary>
		/// Looks for a predefined file whose internal "Preset Name" equals the given name and
		/// returns its localized name; any exception while reading ends the search and gives an
		/// empty string.
		/// </summary>
		public string GetLocalizedNameForPredefinedPreset(string standardPresetName)
		{
			try
			{
				var presetDirectory = new DirectoryInfo(PresetPaths.Predefined);
				foreach (var fileInfo in presetDirectory.GetFiles("*.xml", SearchOption.TopDirectoryOnly))
				{
					var prof = new Xml(fileInfo.FullName);
                    using (prof.Buffer())
                    {
                        if (prof.GetValue("Preset Info", "Preset Name", string.Empty) == standardPresetName)
                            return GetLocalizedPresetName(fileInfo.FullName, prof);
                    }
				}
			}
			catch { }

			// Did not find a match
			return string.Empty;
		}

		/// <summary>
		/// Lists the display names of the valid presets in one folder; an empty or missing folder
		/// gives an empty list.
		/// </summary>
		protected virtual ReadOnlyCollection<string> GetPresets(string folder)
		{
			using (new LogRegion("GetPresets"))
			{
				var allValidPresets = new List<string>();
				if (string.IsNullOrEmpty(folder))
				{
					Log.WriteLine(Log.Level.DEBUG, "Empty preset path");
					return allValidPresets.ToReadOnlyCollection();
				}

				if (!Directory.Exists(folder))
				{
					Log.WriteLine(Log.Level.INFO, "Invalid preset path: " + folder);
					return allValidPresets.ToReadOnlyCollection();
				}

				var dirInfo = new DirectoryInfo(folder);
				foreach (var fileInfo in dirInfo.GetFiles("*.xml", SearchOption.TopDirectoryOnly))
				{
					// Files ending in this suffix are skipped and never listed as presets.
					if (fileInfo.FullName.EndsWith("xml.IndexColors.xml", StringComparison.InvariantCultureIgnoreCase))
						continue;

					var filename = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);

					// The maps are shared by all three folders, so a file name already known, also
					// from another folder, reuses its display name without checking the file
					// again.
					if (presetFilename2localizedName.ContainsKey(filename))
					{
						allValidPresets.Add(presetFilename2localizedName[filename]);
						continue;
					}

					if (!IsPresetValid(fileInfo.FullName)) continue;

					var localized_filename = GetLocalizedPresetName(fileInfo.FullName);
					// Valid filename, not in list (to avoid duplication from recommended/custom directory) and not localized filename key
					// Key refers to the initial localized name, updating in the 'custom preset' list will change the localized filename to a different display name
					// so instead of searching in the filename of the xml file for the key, we check to make sure there's no other original localized name with the same name
					if (localized_filename != null && (localized_filename.Length > 0) && (!allValidPresets.Contains(localized_filename)) && !localizedPreset2FileName.ContainsKey(localized_filename))
					{
						// Both maps are updated together so Presetname2FileName can resolve every
						// listed name.
						presetFilename2localizedName.Add(filename, localized_filename);
						localizedPreset2FileName.Add(localized_filename, filename);
						allValidPresets.Add(localized_filename);
					}
				}

				return allValidPresets.ToReadOnlyCollection();
			}
		}

		private static string GetLocalizedPresetName(string fileName)
		{
			var prof = new Xml(fileName);
		    using (prof.Buffer())
		    {
		        return GetLocalizedPresetName(fileName, prof);
		    }
		}

	    /// <summary>
	    /// The auto-scan file keeps its fixed name. Otherwise the name for the UI language is tried
	    /// first, such as "Preset Name-de" for German, then "Preset Name", then the file name
	    /// without extension.
	    /// </summary>
	    private static string GetLocalizedPresetName(string filename, IReadOnlyProfile prof)
	    {
            filename = System.IO.Path.GetFileNameWithoutExtension(filename);
            if (AutoScanPresetName.Equals(filename, StringComparison.OrdinalIgnoreCase))
                return AutoScanPresetName;

            string ISOlocale = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            string localized_PresetName = prof.GetValue("Preset Info", "Preset Name-" + ISOlocale, "");
            if (string.IsNullOrEmpty(localized_PresetName))
                localized_PresetName = prof.GetValue("Preset Info", "Preset Name", filename);

			return localized_PresetName;
		}

		/// <summary>
		/// The setter blocks OnCurrentPresetChanged while loading, so the event is raised once
		/// after SetPreset returns.
		/// </summary>
		public string CurrentPreset
		{
			get { return Setup.PresetSetting.Get(); }
			set
			{
				inSetPreset = true;
				SetPreset(value);
				inSetPreset = false;
				OnCurrentPresetChanged();
			}
		}

		/// <summary>
		/// The name is cleared without parameter notification; the preset-changed event is raised
		/// instead.
		/// </summary>
		public void CurrentPresetClear()
		{
			Setup.PresetSetting.Set(null, ParameterNotifyType.Never);
			OnCurrentPresetChanged();
		}

		#region Preset changed stuff

		private readonly CTParameter<Guid> currentPresetGuid;
		/// <summary>
		/// Key for _ChangedIdsInPresets, built from the current preset name and the guid
		/// parameter's string form.
		/// </summary>
		private string CurrentPresetWithGuid { get { return Setup.PresetSetting.Get() + currentPresetGuid.ToString(); } }

		/// <summary>
		/// Ids of the actions from the last load; null until the first load.
		/// </summary>
		private ReadOnlyCollection<PARAMETER_ID> _idsInPreset;

		#endregion

		/// <summary>
		/// A name no folder holds clears the current preset without notification and loads nothing.
		/// </summary>
		protected void SetPreset(string presetname)
		{
			// Load settings from xml files:
			using (new LogRegion("SetPreset"))
			{
				var folder = FindFolder(presetname);
				if (string.IsNullOrEmpty(folder))
				{
					Setup.PresetSetting.Set(null, ParameterNotifyType.Never);
					return;
				}

				LoadPresetFromFile(presetname, folder, true);

			}

		}

		/// <summary>
		/// Returns false only when no file is found; a file that yields no actions still returns
		/// true after clearing IdsInPreset, and changes neither the current preset nor the history.
		/// </summary>
		public bool LoadPresetFromFile(string presetName, string folder, bool includeInActivePresets)
		{
			// An unknown name makes Presetname2FileName return null, which concatenates to a path
			// ending in just ".xml".
			var presetFilename = System.IO.Path.Combine(folder, Presetname2FileName(presetName) + strExtension);

            if (!FileUtility.FileExists(presetFilename))
            {
                // if the localized version of the preset can't be found, fallback to try the plain/internal preset name
                if (includeInActivePresets)
                    return false;

                presetFilename = System.IO.Path.Combine(folder, presetName + strExtension);

                if (!FileUtility.FileExists(presetFilename))
                    return false;
            }

			var prof = new Xml(presetFilename);

            // Reset on every load; only the auto-scan preset sets it, and the "-" default means
            // the file holds no scanner entry.
            TwainScanner = "";
		    if (presetName == AutoScanPresetName)
		    {
                string twainScanner = prof.GetValue("Image adjust settings", "TwainScanner", "-");
                if (twainScanner != "-")
                    TwainScanner = twainScanner;
		    }

			var historyActions = new List<HistoryAction>();
			var presetIdValueDict = new Dictionary<int, object>();
            using (prof.Buffer())
            {
                Culture.AsNeutral(() =>
                {
                    // Load values from preset file into history actions so can support undo/redo
                    LoadPresetToHistory(prof, historyActions, presetFilename, presetIdValueDict);

                    // Change input path for special ME devices
                    if (SystemOptions.IsEmbeddedEdition)
                    {
                        // In this edition a destination folder stored as "<MYPICTURES>" is
                        // replaced in the stored value dictionary.
                        int OutputRootID = (int) PARAMETER_ID.DEST_FILEFOLDER;
                        if (presetIdValueDict.ContainsKey(OutputRootID))
                        {
                            // A Dictionary of values is being used to track what ID and what value has changed.
                            // Here the code reassigns the value for key (1541) based on what the current value is.
                            // This value is currently loaded from he Preset Files into the Destination Output Root Path.
                            // If the Preset File value is "<MYPICTURES>"
                            // then change the value to the E:\ drive
                            if (presetIdValueDict[OutputRootID].ToString() == "<MYPICTURES>")
                                presetIdValueDict[OutputRootID] = @"E:\";
                        }
                    }
                });
            }

            // rebuild idsInPreset based on new ids in historyActions
            UpdateIdsInPreset(historyActions);

			// A preset that produced no actions adds nothing to history and does not become
			// current.
			if (historyActions.Count > 0)
			{
				if (includeInActivePresets)
				{
					// Update presetDictionary with latest preset
					if (_ActivePresets.ContainsKey(presetName))
						_ActivePresets.Remove(presetName);

					_ActivePresets.Add(presetName, presetIdValueDict);
				}

				// Create Action to change the preset guid
				var theGuid = Guid.NewGuid();
				var oldpreset = Setup.PresetSetting.Get();
				var oldGuid = currentPresetGuid.Get();
				var presetGuidAction = new CallbackBasedHistoryAction((int)Setup.PresetSetting.ID);
				presetGuidAction.DoCmdHandler += () =>
				{
					currentPresetGuid.Set(theGuid, ParameterNotifyType.Never);
					Setup.PresetSetting.Set(presetName, ParameterNotifyType.IfChanged);

					return true;
				};
				presetGuidAction.UndoCmdHandler += () =>
				{
					currentPresetGuid.Set(oldGuid, ParameterNotifyType.Never);
					Setup.PresetSetting.Set(oldpreset, ParameterNotifyType.IfChanged);

					return true;
				};
				historyActions.Add(presetGuidAction);

				// The guid action is last in the forward list and first in this reversed copy,
				// which is handed in as the second list.
				List<HistoryAction> reversedHistoryActions = ((IEnumerable<HistoryAction>)historyActions).Reverse().ToList();

				// Create Preset Load Action and then execute it to load the preset
				var presetHistoryAction = new CompoundHistoryAction(historyActions, reversedHistoryActions, (int)PresetId);
                
				ExecuteCmd(presetHistoryAction);
			}

            return true;
		}

        /// <summary>
        /// Copies the preset's comment and lets each settings group that is set fill its part of
        /// groups from the file; false only when the preset cannot be located.
        /// </summary>
        public bool CheckPresetGroups(string presetname, ref PresetGroups groups)
		{
			var folder = FindFolder(presetname);
			if (string.IsNullOrEmpty(folder))
			{
				Log.WriteLine(Log.Level.ERROR, string.Format(System.Globalization.CultureInfo.InvariantCulture, "ERROR: Preset '{0}' not valid", presetname));
				return false;
			}
			// Get all parameter settings from current preset file
		    var presetFilename = System.IO.Path.Combine(folder, Presetname2FileName(presetname) + strExtension);
            var prof = new Xml(presetFilename);
            using (prof.Buffer())
            {
                var presetComment = prof.GetValue("Preset Info", "Comment", "");
                groups.PresentComment = presetComment;

                // Load settings from preset file into history actions so can support undo/redo
                if (Setup.ScannerSettings != null)
                {
                    Setup.ScannerSettings.CheckPresetGroups(prof, strScanSettings, ref groups, presetFilename);
                }
                if (Setup.FileAdjustmentSettings != null)
                {
                    Setup.FileAdjustmentSettings.CheckPresetGroups(prof, strFileAdjustSettings, ref groups, presetFilename);
                }
                if (Setup.OriginalSettings != null)
                {
                    Setup.OriginalSettings.CheckPresetGroups(prof, strOriginalSettings, ref groups);
                }
                if (Setup.DestinationSettings != null)
                {
                    Setup.DestinationSettings.CheckPresetGroups(prof, Setup.FileMode ? strFileDestinationSettings : strScanDestinationSettings, ref groups);
                }
                if (Setup.PrinterSettings != null)
                {
                    Setup.PrinterSettings.CheckPresetGroups(prof, strPrinterSettings, ref groups);
                }
                if (Setup.AccountingSettings != null)
                {
                    Setup.AccountingSettings.CheckPresetGroups(prof, strAccountSettings, ref groups);
                }
            }
		    return true;
		}

		/// <summary>
		/// True only when a changed-id list is stored under the current name and guid.
		/// </summary>
		public bool IsChangedFromCurrentPreset
		{
			get
			{
				if (CurrentPreset == null) return false;
				if (!_ChangedIdsInPresets.ContainsKey(CurrentPresetWithGuid)) return false;
				if (_ChangedIdsInPresets[CurrentPresetWithGuid] != null) return true;
				return false;
			}
		}

		/// <summary>
		/// Gives an empty list before any preset has been loaded.
		/// </summary>
		public ReadOnlyCollection<PARAMETER_ID> IdsInPreset
		{
			get
			{
				if (_idsInPreset == null)
				{
					_idsInPreset = new ReadOnlyCollection<PARAMETER_ID>(new List<PARAMETER_ID>());
				}
				return _idsInPreset;
			}
		}

		/// <summary>
		/// Looks up values by preset name only, so they come from that preset's latest load;
		/// unknown presets or ids give null.
		/// </summary>
		public object GetPresetValueFromId(PARAMETER_ID id)
		{
			// First get dictionary containing Ids and their values for currently loaded preset
			if (CurrentPreset != null && _ActivePresets.ContainsKey(CurrentPreset))
			{
				Dictionary<int, object> tmpPresetIdValueDict = _ActivePresets[CurrentPreset];
				if (tmpPresetIdValueDict.ContainsKey((int)id))
					return tmpPresetIdValueDict[(int)id];
			}

			return null;
		}

		/// <summary>
		/// Builds a new list from the stored one, adds or removes the id, and stores it again. For
		/// example, stored [A], then id A with bChanged false leaves an empty list, so the key is
		/// removed and IsChangedFromCurrentPreset turns false.
		/// </summary>
		public void SetPresetIdChangeState(PARAMETER_ID id, bool bChanged)
		{
			var changedIdList = new List<PARAMETER_ID>();
			PARAMETER_ID[] currentList = null;
			if (_ChangedIdsInPresets.ContainsKey(CurrentPresetWithGuid))
				currentList = _ChangedIdsInPresets[CurrentPresetWithGuid];

			if (currentList != null)
				changedIdList.AddRange(currentList);

			if (changedIdList != null)
			{
				if (!changedIdList.Contains(id) & bChanged)
					changedIdList.Add(id);
				else if (changedIdList.Contains(id) && !bChanged)
					changedIdList.Remove(id);
			}
			else if (bChanged)
				changedIdList.Add(id);

			if (changedIdList.Count > 0)
			{
				// With tracking off, non-empty lists are not stored, while empty ones still remove
				// an entry.
				if (KeepTrackOfChangedIdsInPresets)
					_ChangedIdsInPresets[CurrentPresetWithGuid] = changedIdList.ToArray();
			}
			else
				_ChangedIdsInPresets.Remove(CurrentPresetWithGuid);
		}

		/// <summary>
		/// To be called from LoadPresetFromFile after Setting History Actions with a list of Ids for this preset
		/// </summary>
		protected void UpdateIdsInPreset(List<HistoryAction> historyActions)
		{
			// Each history action's ID is cast back to a parameter id, one entry per action.
			var lstIds = new List<PARAMETER_ID>();
			foreach (var histAction in historyActions)
			{
				lstIds.Add((PARAMETER_ID)histAction.ID);
			}
			_idsInPreset = new ReadOnlyCollection<PARAMETER_ID>(lstIds);
		}

		#endregion

		#region Create/save presets

		/// <summary>
		/// Create a new preset file
		/// </summary>
		/// <param name="name">Preset name</param>
		/// <param name="groups">Selection of paramas to be included</param>
		/// <returns></returns>
		public bool CreatePreset(string name, PresetGroups groups)
		{
			// Administrators save to the admin folder and others to the user folder; only that
			// folder's list and the combined list are dropped, a successful save switches to the
			// new preset, and the list-changed event is raised in either case.
			using (new LogRegion("Preset name: " + name))
			{
				var ok = false;
				if (SystemOptions.IsAdministrator.Value)
				{
					ok = CreatePreset(name, PresetPaths.Admin, groups, true);
					if (ok)
						presetsCustomAdmin = null;
				}
				else
				{
					ok = CreatePreset(name, PresetPaths.User, groups, true);
					if (ok)
						presetsCustomUser = null;
				}

				presetsAll = null;

				if (ok)
				{
					// User wants to create this preset so switch to it now
					SetPreset(name);
				}

				OnPresetListChanged();

				return ok;
			}
		}

		/// <summary>
		/// Create a new preset file
		/// </summary>
		/// <param name="name">Preset name</param>
		/// <param name="folder">Folder name / name of the Preset XML-file</param>
		/// <param name="groups">Selection of paramas to be included</param>
		/// <returns></returns>
		public bool CreatePreset(string name, string folder, PresetGroups groups, bool includeInPresetList)
		{
			// A name already mapped reuses its file name, so saving under that name overwrites the
			// file. For a new name "Photos" the file is Photos.xml, and both "Preset Name" and the
			// localized name entry hold "Photos".
			string existingNameToUse = Presetname2FileName(name);
			if (string.IsNullOrEmpty(existingNameToUse))
				existingNameToUse = name;
			var file = System.IO.Path.Combine(folder, existingNameToUse + strExtension);
			// An existing file is deleted first so the new profile starts with no old keys.
			if (System.IO.File.Exists(file)) // overwrite or create new?
				System.IO.File.Delete(file);


			var prof = new Xml(file);
			prof.RootName = "Preset";

			var bRet = false;
            using (prof.Buffer())
            {
                var ISOlocale = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                Culture.AsNeutral(() =>
                {
                    prof.SetValue("Preset Info", "Version", SupportedVersion);
                    prof.SetValue("Preset Info", "Creation Time", DateTime.Now);
                    prof.SetValue("Preset Info", "Preset Type", "Custom Task Preset");
                    prof.SetValue("Preset Info", "Preset Name-" + ISOlocale, name);
                    prof.SetValue("Preset Info", "Preset Name", existingNameToUse);
                    prof.SetValue("Preset Info", "Sorting Order", 0);
                    if (groups.PresentComment != null)
                        prof.SetValue("Preset Info", "Comment", groups.PresentComment);
                    // The selected groups are applied before DoCreatePreset writes the profile.
                    ApplyPresetGroups(groups);

                    bRet = DoCreatePreset(prof, file);

                    // Only presets meant for the list get their name maps replaced, so the new
                    // name resolves at once.
                    if (bRet & includeInPresetList)
                    {
                        if (presetFilename2localizedName.ContainsKey(existingNameToUse))
                            presetFilename2localizedName.Remove(existingNameToUse);
                        presetFilename2localizedName.Add(existingNameToUse, name);
                        if (localizedPreset2FileName.ContainsKey(name))
                            localizedPreset2FileName.Remove(name);
                        localizedPreset2FileName.Add(name, existingNameToUse);
                    }
                });
            }

			return bRet;
		}

		/// <summary>
		/// History is turned off while the groups are applied and then set back to its previous
		/// state.
		/// </summary>
		private void ApplyPresetGroups(PresetGroups groups)
		{
			using (new LogRegion("ApplyPresetGroups"))
			{
				var histState = HistoryActionManager.Instance.HistoryEnabled;
				HistoryActionManager.Instance.HistoryEnabled = false;
				DoApplyPresetGroups(groups);
				HistoryActionManager.Instance.HistoryEnabled = histState;
			}
		}

		/// <summary>
		/// Looks in the user folder first; for non-administrators a name not found there ends the
		/// call. Administrators then try the admin folder, and if neither file exists nothing
		/// changes.
		/// </summary>
		public void DeleteCustomPreset(string presetname)
		{
			using (new LogRegion("DeleteCustomPreset"))
			{
				var file = System.IO.Path.Combine(PresetPaths.User, Presetname2FileName(presetname) + strExtension);
				if (System.IO.File.Exists(file))
				{
					System.IO.File.Delete(file);
					presetsCustomUser = null;
				}
				else if (!SystemOptions.IsAdministrator.Value)
				{
					return;
				}
				else
				{
					file = System.IO.Path.Combine(PresetPaths.Admin, Presetname2FileName(presetname) + strExtension);
					if (!System.IO.File.Exists(file))
					{
						return;
					}
					System.IO.File.Delete(file);
					presetsCustomAdmin = null;
				}

				presetsAll = null;
				// When the deleted preset is the current one, this clears the preset name without
				// notifying, and the check further down then raises the change event.
				var wasCurrentPreset = presetname == CurrentPreset;
				if (wasCurrentPreset)
					Setup.PresetSetting.Set(null, ParameterNotifyType.Never);

				// Receives the path of the file that was actually deleted, in the user or the
				// admin folder.
				DoDeleteCustomPreset(file);

				if (wasCurrentPreset)
				{
					CurrentPresetClear();
				}

				OnPresetListChanged();
			}
		}


		#endregion

		#region Events

		public event EventHandler<EventArgs> evNotifyPresetListChanged;

		protected void OnPresetListChanged()
		{
			if (evNotifyPresetListChanged != null)
				evNotifyPresetListChanged(this, new EventArgs());
		}

		/// <summary>
		/// Set by the CurrentPreset setter while it loads a preset.
		/// </summary>
		private bool inSetPreset;

		public event EventHandler<EventArgs> evNotifyCurrentPresetChanged;

		protected void OnCurrentPresetChanged()
		{
			if (inSetPreset)
				return;

			if (evNotifyCurrentPresetChanged != null)
				evNotifyCurrentPresetChanged(this, new EventArgs());
		}
		#endregion

		/// <summary>
		/// Drops the admin, predefined and combined lists but keeps the user list, the folder set
		/// and the name maps, so listing again reuses known display names.
		/// </summary>
		public void ReinitializePresetList()
		{
			presetsCustomAdmin = null;
			presetsPredefined = null;
			presetsAll = null;
		}
	}
}
