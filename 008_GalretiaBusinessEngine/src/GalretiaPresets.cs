/*
 * Manages named presets, each stored as an XML profile file in one of three folders (user, admin,
 * predefined) supplied by a PathGroup. The preset lists are built lazily by scanning those folders
 * and are cached together with two dictionaries that map file names to display names and back.
 * Applying a preset reads its file under the en-us culture and has the subclass turn its values
 * into history actions. These actions, plus one that switches the current preset, are bundled into
 * a single compound action so that applying a preset can be undone in one step. Creating, checking
 * and deleting presets write the file header here and pass the parameter-specific work to the
 * subclass. Path changes, creation and deletion drop the cached lists and raise the list-changed
 * event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Globalization;

namespace Galretia.BusinessEngine
{
    /// <summary>
    /// This class is the base class for the presets class.
    /// It publishes the list of existing custom and predefined presets and offer functions to create new presets. Note that it is not
    /// allowed to delete or modify a predefined preset.
    /// </summary>
    public abstract class GalretiaPresets : HistoryBase
    {
        /// <summary>
        /// Flags that select which groups of settings a preset holds, plus its comment text.
        /// CheckPresetGroups fills it by ref from an existing file, and CreatePreset passes it to
        /// DoApplyPresetGroups to decide what the new file will contain.
        /// </summary>
        public struct presetGroupType
        {
            public bool InputSize;
            public bool Resolution;
            public bool Advanced;
            public bool ImageType;
            public bool LevelsAndThresholding;
            public bool ColorAndPalette;
            public bool SharpenAndBlur;
            public bool RotationAndMirror;
            public bool Resize;
            public bool FileDestination;
            public bool FileName;
            public bool Options;
            public bool Printer;
            public bool Copies;
            public bool Quality;
            public bool MediaSource;
            public bool ColorManagement;
            public bool FastLoad;
            public string PresentComment;
            public bool Custom;
            public bool CustomOriginal;
        }
        
        /// <summary>
        /// Written as "Version" under "Preset Info" by CreatePreset, and required to match exactly
        /// by IsPresetValid. Files with any other version, or with no version (read as 0), are left
        /// out of the preset lists.
        /// </summary>
        private const int _supportedPresetVersion = 1;
        /// <summary>
        /// Appended to the file names kept in the name maps to build full preset paths.
        /// </summary>
        protected const string strExtension = ".xml";
        /// <summary>
        /// Section names inside the preset XML. Several constants share the same text, so either
        /// constant of such a pair addresses the same section of the file.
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
        /// <summary>
        /// File name without extension mapped to its display name. GetPresets and CreatePreset fill
        /// it, and ResetPresets clears it. A file name found here is listed again without
        /// re-reading its file.
        /// </summary>
        private Dictionary<string, string> _presetFilename2localizedName;
        /// <summary>
        /// Inverse of the map above: display name mapped to file name without extension.
        /// Presetname2FileName uses it to locate a preset's file, and GetPresets uses it to keep a
        /// display name bound to the first file that claimed it.
        /// </summary>
        private Dictionary<string, string> _localizedPreset2FileName;

        // Protected attribute that contains any external dependency to GalretiaGeneralOps in order to limit the
        // coupling between classes
        protected GalretiaGeneralOperations generalOperations;

        /// <summary>
        /// Supplies the User, Admin and Predefined folders. Its PathsChanged event is subscribed in
        /// the constructor so the cached lists are dropped whenever the folders change.
        /// </summary>
        private readonly PathGroup paths;

        // Attributes to store the preset list
        private ReadOnlyCollection<string> _presetsCustomUser;
        /// <summary>
        /// Cached result of GetPresets for each folder. Null means the folder must be scanned again
        /// on the next getter access.
        /// </summary>
        private ReadOnlyCollection<string> _presetsCustomAdmin;
        private ReadOnlyCollection<string> _presetsPredefined;
        /// <summary>
        /// Cached union of the three lists above. It is nulled whenever any of them changes.
        /// </summary>
        private ReadOnlyCollection<string> _presetsAll;

        // Attributes to store the currently selected preset
        private CTParameter<string> _currentPreset;
        /// <summary>
        /// True only while the CurrentPreset setter runs SetPreset, so OnCurrentPresetChanged
        /// returns early during that call and the event is raised once afterwards.
        /// </summary>
        private bool _inSetPreset = false;
        /// <summary>
        /// Replaced by a new Guid each time a preset is applied through history. This makes the
        /// change-tracking key (name plus Guid) fresh even when the same preset is applied again.
        /// </summary>
        private CTParameter<Guid> _currentPresetGuid;

        /// <summary>
        /// IDs of the history actions produced by the last preset load. It stays null until the
        /// first load, and the IdsInPreset getter replaces null with an empty list.
        /// </summary>
        private ReadOnlyCollection<PARAMETER_ID> _idsInPreset = null;

        //from scanParams and FileAdjustParams
        protected abstract PARAMETER_ID PresetId { get; }
        /// <summary>
        /// The subclass reads its settings from the open profile, appends one history action per
        /// setting to historyActions, and records each value by ID in presetIdValueDict.
        /// </summary>
        protected abstract void LoadPresetToHistory(ref AMS.Profile.IReadOnlyProfile prof, ref List<HistoryAction> historyActions, string file,
            ref Dictionary<int, Object> presetIdValueDict);
        /// <summary>
        /// The subclass writes its settings into the profile being built by CreatePreset. A false
        /// result leaves the name maps untouched.
        /// </summary>
        protected abstract bool DoCreatePreset(ref AMS.Profile.IProfile prof, string file);
        protected abstract void DoApplyPresetGroups(presetGroupType presetGroups);
        protected abstract void DoDeleteCustomPreset(string file);
        protected abstract bool IsPresetValid(ref AMS.Profile.IReadOnlyProfile prof);

        /// <summary>
        /// Keeps the first value given for an ID; later calls with the same ID are ignored. For
        /// example, adding id 7 with "A" and then with "B" leaves "A".
        /// </summary>
        protected void UpdatePresetIdValueDict(ref Dictionary<int, Object> presetIdValueDict, PARAMETER_ID id, Object val)
        {
            if (!presetIdValueDict.ContainsKey((int)id))
            {
                presetIdValueDict.Add((int)id, val);
            }
        }

        /// <summary>
        /// Returns null for a display name that neither GetPresets nor CreatePreset has mapped.
        /// </summary>
        protected string Presetname2FileName(string lname)
        { 
            if(_localizedPreset2FileName.ContainsKey(lname))
                return _localizedPreset2FileName[lname];

            return null;
        }
        /// <summary>
        /// Display name mapped to the ID-to-value dictionary recorded the last time SetPreset
        /// applied that preset. GetPresetValueFromId reads it.
        /// </summary>
        private Dictionary<string, Dictionary<int, Object>> _ActivePresets = new Dictionary<string, Dictionary<int, Object>>();
        /// <summary>
        /// Key is CurrentPresetWithGuid, meaning the preset name followed by the Guid text. The
        /// value is the IDs changed since that application. An entry exists only while at least one
        /// ID is marked as changed.
        /// </summary>
        private Dictionary<string, PARAMETER_ID[]> _ChangedIdsInPresets = new Dictionary<string, PARAMETER_ID[]>();

        /// <summary>
        /// General constructor.
        /// </summary>
        /// <param name="go">General Galretia class  operation</param>
        /// <param name="preset">Parameter that stores the current preset</param>
        protected GalretiaPresets(GalretiaGeneralOperations go, CTParameter<string> preset,PathGroup paths)
        {
            // Stores the dependencies and enables history for this object through HistoryBase. It
            // also subscribes to path changes. The preset lists themselves are not scanned until
            // first accessed.
            generalOperations = go;
            _currentPreset = preset;
            UseHistory = true;
            _currentPresetGuid = new CTParameter<Guid>(PARAMETER_ID.PRESET_GUID);
            _presetFilename2localizedName = new Dictionary<string, string>();
            _localizedPreset2FileName = new Dictionary<string, string>();
            this.paths = paths;
            paths.PathsChanged += new PathGroup.PathsChangedHandler(paths_PathsChanged);
        }

        /// <summary>
        /// Function that tells whether or not the provided preset name is contained in the custom user presets set
        /// </summary>
        /// <param name="presetname">Localized preset name</param>
        /// <returns>True if the user custom preset list contains the provided preset name</returns>
        protected bool IsCustomUserPreset(string presetname)
        {
            // Goes through the lazy getter, so the first call may scan the user folder.
            return PresetsCustomUser.Contains(presetname);
        }
        /// <summary>
        /// Function that tells whether or not the provided preset name is contained in the custom Admin presets set
        /// </summary>
        /// <param name="presetname">Localized preset name</param>
        /// <returns>True if the admin custom preset list contains the provided preset name</returns>
        protected bool IsCustomAdminPreset(string presetname)
        {
            // Like IsCustomUserPreset, but scans the admin folder on first use.
            return PresetsCustomAdmin.Contains(presetname);
        }

        protected bool IsPredefinedPreset(string presetname)
        {
            // Like IsCustomUserPreset, but scans the predefined folder on first use.
            return PresetsPredefined.Contains(presetname);
        }

        public bool IsDeletable(string presetname)
        {
            // User presets can always be deleted, admin presets only by an admin user, and
            // predefined presets never. This matches the folders DeleteCustomPreset tries.
            return IsCustomUserPreset(presetname) || (IxnoRelSettings.AdminUser && IsCustomAdminPreset(presetname));
        }
        public bool HasNonDeletable(string presetname)
        {
            // True for predefined presets, and for admin presets when the caller is not an admin
            // user.
            return IsPredefinedPreset(presetname) || (!IxnoRelSettings.AdminUser && IsCustomAdminPreset(presetname));
        }

        /// <summary>
        /// Checks the folders in priority order: user, then admin, then predefined. A name listed
        /// in both the user and predefined folders therefore resolves to the user folder. Returns
        /// an empty string when no list contains the name, and callers test this with
        /// IsNullOrEmpty.
        /// </summary>
        protected string FindFolder(string presetname)
        {
            if (IsCustomUserPreset(presetname))
                return paths.User;
            if (IsCustomAdminPreset(presetname)) 
                return paths.Admin;
            if (IsPredefinedPreset(presetname))
                return paths.Predefined;
            return "";
        }
        private void paths_PathsChanged()
        {
            // Only the list caches are dropped; the name maps are kept, so a rescan reuses the
            // display names already read for known file names.
            _presetsCustomUser = null;
            _presetsCustomAdmin = null;
            _presetsPredefined = null;
            _presetsAll = null;
            OnPresetListChanged();
        }

        /// <summary>
        /// Custom user presets getter.
        /// </summary>
        public ReadOnlyCollection<string> PresetsCustomUser
        {
            get
            {
                // Scanned on first access or after the cache was nulled. The same applies to the
                // admin and predefined getters below.
                if (_presetsCustomUser == null)
                    _presetsCustomUser = GetPresets(paths.User);

                return _presetsCustomUser;
            }
        }
        /// <summary>
        /// Custom Admin presets getter.
        /// </summary>
        public ReadOnlyCollection<string> PresetsCustomAdmin
        {
            get
            {
                if (_presetsCustomAdmin == null)
                    _presetsCustomAdmin = GetPresets(paths.Admin);

                return _presetsCustomAdmin;
            }
        }
        /// <summary>
        /// Predefined presets getter.
        /// </summary>
        public ReadOnlyCollection<string> PresetsPredefined
        {
            get
            {
                if (_presetsPredefined == null)
                    _presetsPredefined = GetPresets(paths.Predefined);

                return _presetsPredefined;
            }
        }
        /// <summary>
        /// All presets getter.
        /// </summary>
        public ReadOnlyCollection<string> PresetsAll
        {
            get
            {
                // Builds the union in a fixed order: user names first, then admin names, then
                // predefined names, skipping any name already present. Duplicates can arise when
                // the same file name exists in two folders, because GetPresets then returns the
                // cached display name for both.
                if (_presetsAll == null)
                {
                    // Take the union of the sets
                    List<string> presetsAllList = new List<string>(PresetsCustomUser);
                    
                    foreach (string preset in PresetsCustomAdmin)
                    {
                        if (!presetsAllList.Contains(preset))
                            presetsAllList.Add(preset);
                    }
                    foreach (string preset in PresetsPredefined)
                    {
                        if (!presetsAllList.Contains(preset))
                            presetsAllList.Add(preset);
                    }
                    _presetsAll = new ReadOnlyCollection<string>(presetsAllList);

                }
                return _presetsAll;
            }
        }

        /// <summary>
        /// Reads "Sorting Order" (default 0) from each preset's file and returns the names with
        /// higher order values first. Names whose folder cannot be found are logged and left out.
        /// Example with A=0, B=5, C=2: i=0 swaps A and B, giving B,A,C; i=1 swaps A and C, giving
        /// B,C,A.
        /// </summary>
        public ReadOnlyCollection<string> SortPresets(IEnumerable<string> unsortedPresets)
        {
            List<Int32> orderList = new List<Int32>();
            List<string> inOrderList = new List<string>();

            // first determine order indices from the presets
            foreach (string localizedPresetname in unsortedPresets)
            {
                String presetFolder = FindFolder(localizedPresetname);
                if (String.IsNullOrEmpty(presetFolder))
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, String.Format(CultureInfo.InvariantCulture, "Unable to find preset ({0})", localizedPresetname));
                    continue;
                }
                string absPresetFilename = Path.Combine(presetFolder, Presetname2FileName(localizedPresetname) + strExtension);
                AMS.Profile.Xml prof = new AMS.Profile.Xml(absPresetFilename);
                AMS.Profile.IReadOnlyProfile readProf = prof;
                // The buffer scope is opened with false here and in every other read, and with
                // true only when CreatePreset writes a file.
                using (prof.Buffer(false))
                {
                    int order = readProf.GetValue("Preset Info", "Sorting Order", 0);
                    
                    // The two lists are appended together, so an index refers to the same preset
                    // in both; the swaps below keep them aligned.
                    orderList.Add(order);
                    inOrderList.Add(localizedPresetname);
                }
            }

            // then sort the arrays with Bubble sort
            for (int i = 0; i < inOrderList.Count; i++)
                for (int j = i + 1; j < inOrderList.Count; j++)
                    if (orderList[j] > orderList[i])
                    {
                        int tmpOrder = orderList[i];
                        orderList[i] = orderList[j];
                        orderList[j] = tmpOrder;
                        string tmpName = inOrderList[i];
                        inOrderList[i] = inOrderList[j];
                        inOrderList[j] = tmpName;
                    }

            return new ReadOnlyCollection<string>(inOrderList);
        }

        public void ResetPresets()
        {
            // Unlike paths_PathsChanged, this also clears both name maps, so the next scan
            // re-reads the display name from every file. It raises no event.
            _presetsCustomUser = null;
            _presetsCustomAdmin = null;
            _presetsPredefined = null;
            _presetsAll = null;

            _presetFilename2localizedName.Clear();
            _localizedPreset2FileName.Clear();
        }
        /// <summary>
        /// Query for the available presets by scanning the content of the provided folder.
        /// All the XML/xTWAIN files that can be parsed from the given folder are assumed to be valid presets.
        /// </summary>
        /// <param name="folder">Path of the folder containing the XML/xTWAIN files for the preset list being searched</param>
        /// <returns>List of the valid presets (XML/xTWAIN files) found in the folder</returns>
        protected ReadOnlyCollection<string> GetPresets(string folder)
        {
            // Returns display names, not file names, for the *.xml files at the top level of the
            // folder. An empty or missing folder is logged and yields an empty list.
            using (GalretiaLog.LogRegion reg = new GalretiaLog.LogRegion())
            {
                // Create empty return set
                List<string> presetsL = new List<string>();

                // Scan folder for XML/xTWAIN and keep everything that is valid XML/xTWAIN presets
                if (String.IsNullOrEmpty(folder))
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.INFORMATION, "Empty preset path");
                    return new ReadOnlyCollection<string>(presetsL);
                }
                if (!Directory.Exists(folder))
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.IMPORTANT, "Invalid preset path: " + folder);
                    return new ReadOnlyCollection<string>(presetsL);
                }

                DirectoryInfo DI = new DirectoryInfo(folder);

                FileInfo[] presetFiles = DI.GetFiles("*.xml", SearchOption.TopDirectoryOnly);

                foreach (FileInfo presetFile in presetFiles)
                {
                    // Files ending in this suffix are never treated as presets.
                    if (!presetFile.FullName.EndsWith("xml.IndexColors.xml", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var filenameWOext = Path.GetFileNameWithoutExtension(presetFile.FullName);
                        // A file name already mapped reuses its display name without re-validating
                        // the file.
                        if (_presetFilename2localizedName.ContainsKey(filenameWOext))
                        {
                            presetsL.Add(_presetFilename2localizedName[filenameWOext]);
                        }
                        else if (IsPresetValid(presetFile.FullName))
                        {
                            String presentationName = GetLocalizedPresetName(presetFile.FullName);
                            // A name is kept only if it is non-empty and not already bound to
                            // another file. Across folders, the folder scanned first keeps the
                            // name, and later files using the same display name are dropped.
                            if (presentationName != null && presentationName.Length > 0
                                // same name can exist in several directories!! the first one found is used.
                                && !presetsL.Contains(presentationName)
                                && !_localizedPreset2FileName.ContainsKey(presentationName)
                                )
                            {
                                _presetFilename2localizedName.Add(filenameWOext, presentationName);
                                _localizedPreset2FileName.Add(presentationName, filenameWOext);
                                presetsL.Add(presentationName);
                            }
                        }
                    }
                }

                return new ReadOnlyCollection<string>(presetsL);
            }
        }
        /// <summary>
        /// Looks up the display name in three steps: the key for the UI language (for example
        /// "Preset Name-fr" under a French UI), then the plain "Preset Name" key, then the file
        /// name without extension.
        /// </summary>
        private static string GetLocalizedPresetName(string fileName)
        {
            AMS.Profile.Xml prof = new AMS.Profile.Xml(fileName);
            AMS.Profile.IReadOnlyProfile readProf = prof;
            using (prof.Buffer(false))
            {
                string localizedPresetName = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                string presetName = readProf.GetValue("Preset Info", "Preset Name-" + localizedPresetName, "");
                if (String.IsNullOrEmpty(presetName))
                {
                    presetName = readProf.GetValue("Preset Info", "Preset Name", Path.GetFileNameWithoutExtension(fileName));
                }

                return presetName;
            }
        }

        public string CurrentPreset
        {
            get
            {
                return _currentPreset.Get();
            }
            // The setter raises the current-preset event exactly once, after SetPreset returns,
            // even when the preset is not found and nothing changes.
            set
            {
                _inSetPreset = true;
                SetPreset(value);        
                _inSetPreset = false;
                OnCurrentPresetChanged();
            }
        }
        internal void CurrentPresetClear()
        {
            // Clears the name directly, so the change is not recorded in history and the Guid is
            // kept.
            _currentPreset.Set(null, false);
            OnCurrentPresetChanged();
        }

        /// <summary>
        /// Key used for _ChangedIdsInPresets.
        /// </summary>
        private string CurrentPresetWithGuid
        { get { return _currentPreset.Get() + _currentPresetGuid.ToString(); } }
        /// <summary>
        /// Apply the preset if found and update the CurrentPreset parameter accordingly
        /// </summary>
        /// <param name="presetname">Localized name of the preset to load</param>
        protected void SetPreset(string presetname)
        {
            // Resolves the folder and the file name from the cached lists and maps, then loads the
            // file into history actions. If it produced any actions, it executes them together
            // with the preset switch as one compound command. An unknown name is logged and
            // nothing changes.
            using (GalretiaLog.LogRegion reg = new GalretiaLog.LogRegion())
            {
                // Find folder
                string presetFolder = FindFolder(presetname);
                if (String.IsNullOrEmpty(presetFolder))
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.IMPORTANT, String.Format(CultureInfo.InvariantCulture, "Preset {0} not found", presetname));
                    return;
                }
                // Get preset file
                string absPresetFilename = Path.Combine(presetFolder, Presetname2FileName(presetname) + strExtension);

                // Extract preset parameters
                AMS.Profile.Xml prof = new AMS.Profile.Xml(absPresetFilename);
                AMS.Profile.IReadOnlyProfile readProf = prof;
                List<HistoryAction> historyActions = new List<HistoryAction>();
                Dictionary<int, Object> presetIdValueDict = new Dictionary<int, Object>();
                using (prof.Buffer(false))
                {
                    // Values are parsed under en-us, the culture CreatePreset writes them in, so
                    // numbers and dates read the same whatever the user's culture. The saved
                    // culture is restored right after.
                    CultureInfo saveCurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
                    LoadPresetToHistory(ref readProf, ref historyActions, absPresetFilename,ref presetIdValueDict);
                    System.Threading.Thread.CurrentThread.CurrentCulture = saveCurrentCulture;
                }
                // The ID list is replaced on every successful file read, even when it ends up
                // empty.
                UpdateIdsInPreset(historyActions);

                // Apply history
                if (historyActions.Count > 0)
                {
                    //register changes of the presets!!
                    if (_ActivePresets.ContainsKey(presetname))
                        _ActivePresets.Remove(presetname);
                    // Replaces any values stored from an earlier application of the same preset.
                    _ActivePresets.Add(presetname, presetIdValueDict);

                    // Add change to the preset
                    Guid theGuid = Guid.NewGuid();
                    // The previous name and Guid are captured now, so undo restores the preset
                    // that was current before this application.
                    string oldpreset = _currentPreset.Get();
                    Guid oldGuid = _currentPresetGuid.Get();

                    // This action carries the ID of the current-preset parameter, so
                    // UpdateIdsInPreset, which ran above, does not include it.
                    CallbackBasedHistoryAction prensetChanged = new CallbackBasedHistoryAction((int)(_currentPreset._id));
                    prensetChanged.DoCmdHandler += new CallbackBasedHistoryAction.CmdHandler(
                        delegate()
                        {
                            _currentPresetGuid.Set(theGuid, false);
                            _currentPreset.Set(presetname, true);
                            return true;
                        }
                    );

                    prensetChanged.UndoCmdHandler += new CallbackBasedHistoryAction.CmdHandler(
                        delegate()
                        {
                            _currentPresetGuid.Set(oldGuid, false);
                            _currentPreset.Set(oldpreset, true);
                            return true;
                        }
                    );
                    // Appended last, so on do it runs after every setting has been applied, and on
                    // undo, with the reversed list, it runs first.
                    historyActions.Add(prensetChanged);

                    // The do array is copied before the list is reversed. For actions [a, b, P],
                    // do runs a, b, P and undo runs P, b, a.
                    HistoryAction[] doActions = historyActions.ToArray();
                    historyActions.Reverse();
                    HistoryAction[] undoActions = historyActions.ToArray();
                    CompoundHistoryAction doCHA = new CompoundHistoryAction(doActions, undoActions, (int)PresetId);
                    ExecuteCmd(doCHA);
                }
            }
        }

        /// <summary>
        /// Returns false only when the preset's folder cannot be found. Otherwise it stores the
        /// file's comment and lets each parameter owner that exists set the group flags found in
        /// the file. A null scanOperations or fileOperations simply skips those owners.
        /// </summary>
        public bool CheckPresetGroups(string presetname, ref presetGroupType presetGroups)
        {
            // Find folder
            string presetFolder = FindFolder(presetname);
            if (String.IsNullOrEmpty(presetFolder))
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, String.Format(CultureInfo.InvariantCulture, "ERROR: Preset '{0}' not valid", presetname));
                return false;
            }
            // Get preset file
            string absPresetFilename = Path.Combine(presetFolder, Presetname2FileName(presetname) + strExtension);

            // Extract preset parameters
            AMS.Profile.Xml prof = new AMS.Profile.Xml(absPresetFilename);
            AMS.Profile.IReadOnlyProfile readProf = prof;
            using (prof.Buffer(false))
            {
                string comment = readProf.GetValue("Preset Info", "Comment", "");
                presetGroups.PresentComment = comment;
                if (generalOperations.scanOperations != null)
                {
                    generalOperations.scanOperations.TheScannerParams.CheckPresetGroups(ref readProf, strScanSettings, ref presetGroups, absPresetFilename);
                }
                if (generalOperations.fileOperations != null)
                {
                    generalOperations.fileOperations.TheFileAdjustParams.CheckPresetGroups(ref readProf, strScanSettings, ref presetGroups, absPresetFilename);
                }
                if (generalOperations.scanOperations != null)
                {
                    generalOperations.scanOperations.TheOriginalParams.CheckPresetGroups(ref readProf, strOriginalSettings, ref presetGroups);
                }
                if (generalOperations.scanOperations != null)
                {
                    generalOperations.scanOperations.TheDestinationParams.CheckPresetGroups(ref readProf, strScanDestinationSettings, ref presetGroups);
                }
                if (generalOperations.fileOperations != null)
                {
                    generalOperations.fileOperations.TheDestinationParams.CheckPresetGroups(ref readProf, strFileDestinationSettings, ref presetGroups);
                }
            }

            return true;
        }

        /// <summary>
        /// True only when an entry exists for the current name plus Guid. SetPresetIdChangeState
        /// removes empty entries, so an entry means at least one ID has changed since the preset
        /// was applied.
        /// </summary>
        public bool IsChangedFromCurrentPreset
        {
            get
            {
                if (CurrentPreset == null)
                    return false;
                if (!_ChangedIdsInPresets.ContainsKey(CurrentPresetWithGuid))
                    return false;
                if (_ChangedIdsInPresets[CurrentPresetWithGuid] != null)
                    return true;
                return false;
            }
        }

        internal ReadOnlyCollection<PARAMETER_ID> IdsInPreset
        {
            get
            {
                // Before any preset has been loaded, an empty collection is created and cached.
                if (_idsInPreset == null)
                {
                    List<PARAMETER_ID> intList = new List<PARAMETER_ID>();
                    _idsInPreset = new ReadOnlyCollection<PARAMETER_ID>(intList);
                }
                return _idsInPreset;
            }
        }

        internal Object GetPresetValueFromId(PARAMETER_ID id)
        {
            // Returns the value recorded when the current preset was last applied. Returns null
            // when there is no current preset, when that preset has not been applied through
            // SetPreset, or when the ID was not recorded.
            if (CurrentPreset != null && _ActivePresets.ContainsKey(CurrentPreset))
            {
                Dictionary<int, Object> presetData = _ActivePresets[CurrentPreset];
                if (presetData.ContainsKey((int)id))
                {
                    return presetData[(int)id];
                }
            }
            return null;
        }

        internal void SetPresetIdChangeState(PARAMETER_ID id, Boolean bChanged)
        {
            // Copies the stored IDs for the current key, then adds the ID if it changed and is
            // absent, or removes it if it is unchanged and present. An empty result deletes the
            // entry. Example: stored [X] and a call with (X, false) leave an empty list, so the
            // entry is removed and IsChangedFromCurrentPreset becomes false.
            List<PARAMETER_ID> intList = new List<PARAMETER_ID>();
            PARAMETER_ID[] intArray = null;
            if (_ChangedIdsInPresets.ContainsKey(CurrentPresetWithGuid))
                intArray = _ChangedIdsInPresets[CurrentPresetWithGuid];
            if (intArray != null)
                intList.AddRange(intArray);
            if (intList != null)
            {
                if (!intList.Contains(id) && (bChanged == true))
                {
                    intList.Add(id);
                }
                else if (intList.Contains(id) && !bChanged)
                {
                    intList.Remove(id);
                }
            }
            else if (bChanged == true)
            {
                intList.Add(id);
            }

            if (intList.Count > 0)
            {
                _ChangedIdsInPresets[CurrentPresetWithGuid] = intList.ToArray();
            }
            else
            {
                _ChangedIdsInPresets.Remove(CurrentPresetWithGuid);
            }
        }

        protected void UpdateIdsInPreset(List<HistoryAction> historyActions)
        {
            List<PARAMETER_ID> intList = new List<PARAMETER_ID>();
            foreach (HistoryAction ha in historyActions)
            {
                // One ID per history action, in action order; duplicate IDs are kept.
                intList.Add((PARAMETER_ID)(ha.ID));
            }
            _idsInPreset = new ReadOnlyCollection<PARAMETER_ID>(intList);
        }

        /// <summary>
        /// Write the current presets (scan + file if available) with the specified name in the custom user preset
        /// folder (presetsCustom)
        /// </summary>
        /// <param name="presetname">Localized name of the new preset to use on create preset XML file</param>
        public bool CreatePreset(string presetname, presetGroupType presetGroupesToInclude)
        {
            // Admin users write to the admin folder and other users to the user folder. After a
            // successful write, the matching list cache is dropped and the new preset is applied.
            // The union cache is always dropped and the list-changed event is always raised, even
            // on failure.
            using (GalretiaLog.LogRegion reg = new GalretiaLog.LogRegion("Preset name: " + presetname))
            {
                bool success = false;
                if (IxnoRelSettings.AdminUser)
                {
                    success = CreatePreset(presetname, paths.Admin, presetGroupesToInclude);
                    if (success)
                        _presetsCustomAdmin = null;
                }
                else
                {
                    success = CreatePreset(presetname, paths.User, presetGroupesToInclude);
                    if (success)
                        _presetsCustomUser = null;
                }
                _presetsAll = null;
                if (success)
                {
                    // FindFolder rescans the nulled list, and because the name maps already hold
                    // the new file, the rescan finds the new name.
                    SetPreset(presetname);
                }
                OnPresetListChanged();
                return success;
            }
        }

        protected bool CreatePreset(string presetname, string folder, presetGroupType presetGroupesToInclude)
        {
            // A known display name reuses its existing file name, so saving under that name
            // overwrites the same file. An unknown name becomes the file name itself.
            string presetFileName = Presetname2FileName(presetname);

            if (String.IsNullOrEmpty(presetFileName))
                presetFileName = presetname;

            string absPresetFilename = Path.Combine(folder, presetFileName + strExtension);

            // The old file is deleted first, so the new profile starts empty and no stale keys
            // remain.
            if (File.Exists(absPresetFilename))
                File.Delete(absPresetFilename);

            AMS.Profile.Xml prof = new AMS.Profile.Xml(absPresetFilename);
            prof.RootName = "Preset";
            AMS.Profile.IProfile writeProf = prof;
            bool writeSuccess;
            using (prof.Buffer(true))
            {

                string localizedPresetName = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                CultureInfo saveCurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Values are written under en-us so SetPreset, which also switches to en-us, can
                // parse them back. The saved culture is restored at the end of this block.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");

                writeProf.SetValue("Preset Info", "Version", _supportedPresetVersion);
                writeProf.SetValue("Preset Info", "Creation Time", DateTime.Now);
                writeProf.SetValue("Preset Info", "Preset Type", "Custom Task Preset");
                // The display name is stored under the current UI language key, and the file name
                // under the plain key. In another UI language, GetLocalizedPresetName therefore
                // falls back to the file name.
                writeProf.SetValue("Preset Info", "Preset Name-" + localizedPresetName, presetname);
                writeProf.SetValue("Preset Info", "Preset Name", presetFileName);
                writeProf.SetValue("Preset Info", "Sorting Order", 0);
                if (presetGroupesToInclude.PresentComment != null)
                    writeProf.SetValue("Preset Info", "Comment", presetGroupesToInclude.PresentComment);

                // The selected groups are applied, with history off, before the subclass writes
                // its values into the profile.
                ApplyPresetGroups(presetGroupesToInclude);
                writeSuccess = DoCreatePreset(ref writeProf, absPresetFilename);

                if (writeSuccess)
                {
                    // we need also to update here because possibly the file was overwritten even when it was already in the preset names!
                    if (_presetFilename2localizedName.ContainsKey(presetFileName))
                        _presetFilename2localizedName.Remove(presetFileName);
                    _presetFilename2localizedName.Add(presetFileName,presetname);

                    if (_localizedPreset2FileName.ContainsKey(presetname))
                        _localizedPreset2FileName.Remove(presetname);
                    _localizedPreset2FileName.Add(presetname, presetFileName);
                }

                System.Threading.Thread.CurrentThread.CurrentCulture = saveCurrentCulture;
            }
            return writeSuccess;
        }

        private void ApplyPresetGroups(presetGroupType presetGroups)
        {
            bool saveHistory;
            using (GalretiaLog.LogRegion reg = new GalretiaLog.LogRegion())
            {
                // The global history flag is saved and turned off so that group changes made by
                // the subclass are not recorded as undoable actions. The previous setting is
                // restored afterwards.
                saveHistory = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
                HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

                DoApplyPresetGroups(presetGroups);

                HistoryActionManager.TheHistoryActionManager.HistoryEnabled = saveHistory;
            }
        }

        public void DeleteCustomPreset(string presetname)
        {
            using (GalretiaLog.LogRegion reg = new GalretiaLog.LogRegion())
            {
                // we can delete user or if admin also admin presets
                string presetFileName = Path.Combine(paths.User, Presetname2FileName(presetname) + strExtension);
                if (File.Exists(presetFileName))
                {
                    File.Delete(presetFileName);
                    _presetsCustomUser = null;
                }
                else if (IxnoRelSettings.AdminUser)
                {
                        presetFileName = Path.Combine(paths.Admin, Presetname2FileName(presetname) + strExtension);
                        if (File.Exists(presetFileName))
                        {
                            File.Delete(presetFileName);
                            _presetsCustomAdmin = null;
                        }
                        else
                            return;
                }
                else
                        return;

                _presetsAll = null;
                // The current preset is cleared without a history entry. The name maps keep their
                // entries for the deleted file.
                _currentPreset.Set(null, false);

                // The subclass receives the full path of the file that was actually deleted.
                DoDeleteCustomPreset(presetFileName);
                OnPresetListChanged();
            }
        }

        /// <summary>
        /// The following functions reinitialize the preset list (read again from XML directories). This
        /// is usefull as in some cases the xTWAIN file is not completely written when the transfer (even blocking) command is
        /// returning to the calling app. As soon as the driver mode is called, the list is recomputed but if the call is
        /// raised before the file is completely written when as a consequence, the xTWAIN file is not seen in the list and
        /// looks corrupted. It is thus necessary to call this function after the appli has called the driver mode to guarantee
        /// that the xTWAIN file is updated in the list.
        /// </summary>
        public void ReinitializePresetList()
        {
            // Only these three caches are dropped; the user list and the name maps are kept. A
            // rescanned file whose file name is already mapped is listed without being re-read.
            _presetsCustomAdmin = null;
            _presetsPredefined = null;
            _presetsAll = null;
        }

        /// <summary>
        /// Verify that the preset XML/xTWAIN file contains the information needed to configure the scanner/file
        /// </summary>
        /// <param name="filename">Full path of the preset XML file</param>
        /// <returns>True if the file contains scan/file information, false otherwise</returns>
        protected bool IsPresetValid(string filename)
        {
            // Check that the file exists
            if (!File.Exists(filename))
                return false;

            // Open the XML file
            AMS.Profile.Xml prof = new AMS.Profile.Xml(filename);
            AMS.Profile.IReadOnlyProfile readProf = prof;
            using (prof.Buffer(false))
            {
                // Verify the XML version
                int version = readProf.GetValue("Preset Info", "Version", 0);
                // The version must match exactly; a missing key reads as 0 and is rejected before
                // the subclass check runs.
                if (version != _supportedPresetVersion)
                {
                    // Error: Can't read this version
                    return false;
                }

                return IsPresetValid(ref readProf);
            }
        }

        #region event publishing
        /// <summary>
        /// Preset list changed event notifier.
        /// </summary>
        public event EventHandler<EventArgs> evNotifyPresetListChanged;
        /// <summary>
        /// Raised after path changes, preset creation and successful deletion; ResetPresets does
        /// not raise it.
        /// </summary>
        protected void OnPresetListChanged()
        {
            if (evNotifyPresetListChanged != null)
                evNotifyPresetListChanged(this, new EventArgs());
        }
        /// <summary>
        /// Current preset changed event notifier.
        /// </summary>
        public event EventHandler<EventArgs> evNotifyCurrentPresetChanged;
        protected void OnCurrentPresetChanged()
        {
            // Calls made while the CurrentPreset setter is running SetPreset are ignored; the
            // setter raises the event itself once SetPreset returns.
            if (_inSetPreset)
                return;
            if (evNotifyCurrentPresetChanged != null)
                evNotifyCurrentPresetChanged(this, new EventArgs());
        }
        #endregion
    }

}
