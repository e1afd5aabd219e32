/*
 * Groups setting parameters into named profile sections and drives their loading, saving, preset
 * creation and history loading. SettingsCollectionBase keeps three lists. AllParams answers change
 * queries. ParamsWithNullArg is the working set that the load, save, preset and notification loops
 * walk. ParamsNotToSaveAndLoad excludes entries from plain load and save only. Parameter change
 * events are passed on through the inherited FireParamChanged. SettingsAccounting must create its
 * parameters before it wires handlers and applies defaults, and its constructor does these in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AMS.Profile;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;
using IxnoRel.TaskEngine;

namespace IxnoRel.Settings.Group
{
    public abstract class SettingsCollectionBase : HistoryBase 
    {
        private IList<SettingBase> _allParams;

        /// <summary>
        /// The list is created empty on first access, so AddToAllParams never meets a null list.
        /// </summary>
        public IList<SettingBase> AllParams
        {
            get
            {
                if (_allParams == null)
                    _allParams = new List<SettingBase>();

                return _allParams;
            }
        }



        public void AddToAllParams(SettingBase param)
        {
            AllParams.Add(param);
        }

        /// <summary>
        /// Asks each entry of AllParams in insertion order and returns the first answer that is 0
        /// or 1. Any other answer moves on to the next entry, and -1 means no entry gave 0 or 1.
        /// For example, answers -1 then 1 give 1, and later entries are not asked. valObj is passed
        /// on by value, so this method never reassigns it.
        /// </summary>
        public int IsThisAChangedValueYouKnow(PARAMETER_ID id, ref object valObj)
        {
            int x;
            foreach (var set in _allParams)
            {
                x = set.IsThisAChangedValueYouKnow(valObj, id);
                switch (x)
                {
                    case 0:
                        return 0;
                    case 1:
                        return 1;
                    default:
                        break;
                }
            }
            return -1;
        }

        /// <summary>
        /// Sets the profile section that LoadSettings and SaveSettings use for every parameter of
        /// the group.
        /// </summary>
        protected SettingsCollectionBase(string sectionSettings)
        {
            SectionSettings = sectionSettings;
        }

        public string SectionSettings { get; private set; }

        /// <summary>
        /// This is the working set walked by the load, save, preset, history and notification
        /// loops. The setter lets a subclass replace the whole list; SettingsAccounting assigns a
        /// fixed-size array, and Add through this property then throws.
        /// </summary>
        private IList<ISettingPersistance> _paramsWithNullArg;
        public IList<ISettingPersistance> ParamsWithNullArg
        {
            get
            {
                if (_paramsWithNullArg == null)
                    _paramsWithNullArg = new List<ISettingPersistance>();

                return _paramsWithNullArg;
            }
            set { _paramsWithNullArg = value; }
        }

        /// <summary>
        /// Parameters that are not saved in presets and not restored
        /// </summary>
        private IList<ISettingPersistance> _paramsNotToSaveAndLoad;
        public IList<ISettingPersistance> ParamsNotToSaveAndLoad
        { 
            get
            {
                if (_paramsNotToSaveAndLoad == null)
                    _paramsNotToSaveAndLoad = new List<ISettingPersistance>();
                return _paramsNotToSaveAndLoad;
            }
            set { _paramsNotToSaveAndLoad = value; }
        }
        
        /// <summary>
        /// Subscribes each working-set entry so its ParamChanged is raised again by this group with
        /// the same ID and forced flag. Entries are cast to SettingBase. An override may choose to
        /// pass on only some parameters.
        /// </summary>
        protected virtual void AddPropertyEventHandlers()
        {
            if (ParamsWithNullArg != null)
            {
                foreach (SettingBase param in ParamsWithNullArg)
                {
                    SettingBase param2 = param;
                    param2.ParamChanged += (sender, e) => FireParamChanged(e.ID, e.Forced);
                }
            }
        }

        /// <summary>
        /// This flag is set while ForceNotifyParams runs, so a nested call from a change handler
        /// returns at once instead of notifying again.
        /// </summary>
        private bool _bInForceNotify = false;

        /// <summary>
        /// Forces send of all done and undone events
        /// </summary>
        public virtual void ForceNotifyParams()
        {
            if (_bInForceNotify)
                return;
            _bInForceNotify = true;
            foreach (SettingBase param in ParamsWithNullArg)
            {
                param.ForceNotifyValueChanged();
            }
            _bInForceNotify = false;
        }

        /// <summary>
        /// Loads known settings from MWD
        /// </summary>
        public virtual void LoadSettings(IReadOnlyProfile profile, bool bNotify)
        {
            // Entries listed in ParamsNotToSaveAndLoad are skipped. All others read from the
            // group's own SectionSettings section, and bNotify is passed on to each.
            foreach (ISettingPersistance param in ParamsWithNullArg)
            {
                ICollection<ISettingPersistance> destColl = ParamsNotToSaveAndLoad;
                if (destColl != null && destColl.Contains(param))
                    continue;
                param.LoadSetting(profile, SectionSettings, bNotify);
            }
        }

        /// <summary>
        /// Saves known settings to MWD
        /// </summary>
        public virtual void SaveSettings(IProfile profile)
        {
            // The skip rule is the same as in LoadSettings, and values are written into
            // SectionSettings.
            foreach (ISettingPersistance param in ParamsWithNullArg)
            {
                ICollection<ISettingPersistance> destColl = ParamsNotToSaveAndLoad;
                if (destColl != null && destColl.Contains(param))
                    continue;
                param.SaveSetting(profile, SectionSettings);
            }

        }

        public abstract void Reset();

        /// <summary>
        /// Creates MWD with subset of settings, useful for preset profile store
        /// </summary>
        public virtual bool DoCreatePreset(ref IProfile profile, string sectionname)
        {
            // Unlike SaveSettings, this writes into the caller's section and does not consult
            // ParamsNotToSaveAndLoad. Each parameter decides through SaveSettingIfInPreset whether
            // it is written, and the method always returns true.
            foreach (ISettingPersistance param in ParamsWithNullArg)
            {
                param.SaveSettingIfInPreset(profile, sectionname);
            }
            return true;
        }

        /// <summary>
        /// Checks whether preset is valid
        /// </summary>
        public virtual bool CheckPresetValid(ref IReadOnlyProfile profile, string presetsection)
        {
            var sections = profile.GetSectionNames();
            return sections.Contains(presetsection) || true;

        }

        protected void LoadSettingsToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
        {
            // Each parameter appends its own actions to the shared list, and the exclusion list is
            // not consulted here either.
            foreach (ISettingPersistance param in ParamsWithNullArg)
            {
                param.LoadSettingToHistory(profile, presetsection, ref historyActions);
            }
        }

        /// <summary>
        /// Delegates to the subclass's Reset.
        /// </summary>
        public virtual void UseDefaultSettings()
        {
            this.Reset();
        }
    }


    public class SettingsAccounting : SettingsCollectionBase
    {
        public const string SectionNameAccount = "ACCOUNT";

        public SettingSimple<string> LastAccountName;
        public SettingSimple<string> Comment;
        public SettingSimple<bool> PromptBeforeEveryScan;
        public SettingSimple<bool> PromptBeforeEveryBatchScan;

        public SettingSimple<string> AdminSalt;
        public SettingSimple<string> AdminHashedPassword;
        public SettingSimple<bool> UsePasswords;
        public SettingSimple<bool> RequireAdminPasswordForAccountChanges;
        public SettingSimple<int> MinimumPasswordLength;

        public SettingSimple<string> LastExportFolder;
        public SettingSimple<string> LastExportFileName;

        /// <summary>
        /// The order matters. The fields must exist before handlers are attached, and Reset runs
        /// last, on parameters that are already wired.
        /// </summary>
        public SettingsAccounting()
            : base(SectionNameAccount)
        {
            this.CreateProperties();
            AddPropertyEventHandlers();
            Reset();
        }

        /// <summary>
        /// Creates eleven parameters, each registered in AllParams. It then replaces the working
        /// set with an array of the same eleven in a different order, so load, save and
        /// notification cover all of them.
        /// </summary>
        private void CreateProperties()
        {

            AddToAllParams(LastAccountName = SettingSimple<string>.CreateNew(PARAMETER_ID.ACCOUNT_LASTACCOUNTNAME, PARAMETER_ID.ACCOUNT_LASTACCOUNTNAME_IN_PRESET, true));
            AddToAllParams(PromptBeforeEveryBatchScan = SettingSimple<bool>.CreateNew(PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYBATCHSCAN, PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYBATCHSCAN_IN_PRESET, true));
            AddToAllParams(PromptBeforeEveryScan = SettingSimple<bool>.CreateNew(PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYSCAN, PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYSCAN_IN_PRESET, true));
            AddToAllParams(Comment = SettingSimple<string>.CreateNew(PARAMETER_ID.ACCOUNT_COMMENT, PARAMETER_ID.ACCOUNT_COMMENT_IN_PRESET, true));

            // Password parameters
            AddToAllParams(UsePasswords = SettingSimple<bool>.CreateNew(PARAMETER_ID.ACCOUNT_USE_PASSWORD, PARAMETER_ID.ACCOUNT_USE_PASSWORD_IN_PRESET, false));
            AddToAllParams(AdminHashedPassword = SettingSimple<string>.CreateNew(PARAMETER_ID.ACCOUNT_ADMINHASHEDPASSWORD, PARAMETER_ID.ACCOUNT_ADMINHASHEDPASSWORD_IN_PRESET, false));
            AddToAllParams(AdminSalt = SettingSimple<string>.CreateNew(PARAMETER_ID.ACCOUNT_ADMINSALT, PARAMETER_ID.ACCOUNT_ADMINSALT_IN_PRESET, false));
            AddToAllParams(MinimumPasswordLength = SettingSimple<int>.CreateNew(PARAMETER_ID.ACCOUNT_MINIMUM_PASSWORD_LENGTH, PARAMETER_ID.ACCOUNT_MINIMUM_PASSWORD_LENGTH_IN_PRESET, false));
            AddToAllParams(RequireAdminPasswordForAccountChanges = SettingSimple<bool>.CreateNew(PARAMETER_ID.ACCOUNT_REQUIREADMINPASSWORDFORACCOUNTCHANGES, PARAMETER_ID.ACCOUNT_REQUIREADMINPASSWORDFORACCOUNTCHANGES_IN_PRESET, false));

            // Export parameters
            AddToAllParams(LastExportFolder = SettingSimple<string>.CreateNew(PARAMETER_ID.ACCOUNT_LAST_EXPORT_FOLDER, PARAMETER_ID.ACCOUNT_LAST_EXPORT_FOLDER_IN_PRESET, false));
            AddToAllParams(LastExportFileName = SettingSimple<string>.CreateNew(PARAMETER_ID.ACCOUNT_LAST_EXPORT_FILENAME, PARAMETER_ID.ACCOUNT_LAST_EXPORT_FILENAME_IN_PRESET, false));

            ParamsWithNullArg = new ISettingPersistance[] { LastAccountName, PromptBeforeEveryBatchScan, PromptBeforeEveryScan, Comment, AdminHashedPassword, AdminSalt, MinimumPasswordLength, RequireAdminPasswordForAccountChanges, UsePasswords, LastExportFileName, LastExportFolder };

        }

        /// <summary>
        /// Defaults: strings are empty, MinimumPasswordLength is 4 and
        /// RequireAdminPasswordForAccountChanges is true. History is turned off for all eleven
        /// parameters.
        /// </summary>
        private void SetDefaults()
        {
            LastAccountName.SetDefault("");
            PromptBeforeEveryBatchScan.SetDefault(false);
            PromptBeforeEveryScan.SetDefault(false);
            Comment.SetDefault("");

            AdminHashedPassword.SetDefault("");
            AdminSalt.SetDefault("");
            MinimumPasswordLength.SetDefault(4);
            RequireAdminPasswordForAccountChanges.SetDefault(true);
            UsePasswords.SetDefault(false);

            LastExportFolder.SetDefault("");
            LastExportFileName.SetDefault("");

            LastAccountName.UseHistory = false;
            PromptBeforeEveryBatchScan.UseHistory = false;
            PromptBeforeEveryScan.UseHistory = false;
            Comment.UseHistory = false;

            AdminHashedPassword.UseHistory = false;
            AdminSalt.UseHistory = false;
            MinimumPasswordLength.UseHistory = false;
            RequireAdminPasswordForAccountChanges.UseHistory = false;
            UsePasswords.UseHistory = false;

            LastExportFileName.UseHistory = false;
            LastExportFolder.UseHistory = false;

        }

        /// <summary>
        /// Calls Reset on all eleven parameters. Reset runs this after SetDefaults, so each
        /// parameter is reset after its default has been stored.
        /// </summary>
        private void ResetParamDefaults()
        {
            PromptBeforeEveryBatchScan.Reset();
            PromptBeforeEveryScan.Reset();
            LastAccountName.Reset();
            Comment.Reset();

            AdminHashedPassword.Reset();
            AdminSalt.Reset();
            MinimumPasswordLength.Reset();
            RequireAdminPasswordForAccountChanges.Reset();
            UsePasswords.Reset();

            LastExportFolder.Reset();
            LastExportFileName.Reset();

        }

        /// <summary>
        /// Resets only the four account entries and leaves the password, salt, length, requirement
        /// and export values unchanged.
        /// </summary>
        public void ResetUserSettings()
        {
            PromptBeforeEveryBatchScan.Reset();
            PromptBeforeEveryScan.Reset();
            LastAccountName.Reset();
            Comment.Reset();
        }

        public override void Reset()
        {
            SetDefaults();
            ResetParamDefaults();
        }

        /// <summary>
        /// Replaces the base wiring so that only the four account entries pass on ParamChanged.
        /// Changes to the password or export parameters raise no group event through this class.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            LastAccountName.ParamChanged += (s, e) => FireParamChanged(e.ID, e.Forced);
            PromptBeforeEveryBatchScan.ParamChanged += (s, e) => FireParamChanged(e.ID, e.Forced);

            PromptBeforeEveryScan.ParamChanged += (s, e) => FireParamChanged(e.ID, e.Forced);
            Comment.ParamChanged += (s, e) => FireParamChanged(e.ID, e.Forced);
        }

        /// <summary>
        /// Returns false only when CheckPresetValid fails. Otherwise the else-if chain stops at the
        /// first account entry whose LoadSetting returns non-null and sets Account to true. If none
        /// does, Account keeps the value the caller passed in.
        /// </summary>
        internal bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetSection, ref Logic.Settings.Preset.PresetGroups presetGroups)
        {
            if (!CheckPresetValid(ref profile, presetSection))
                return false;

            // **************************** ACCOUNT
            if (LastAccountName.LoadSetting(profile, presetSection) != null)
                presetGroups.Account = true;
            else if (Comment.LoadSetting(profile, presetSection) != null)
                presetGroups.Account = true;
            else if (PromptBeforeEveryBatchScan.LoadSetting(profile, presetSection) != null)
                presetGroups.Account = true;
            else if (PromptBeforeEveryScan.LoadSetting(profile, presetSection) != null)
                presetGroups.Account = true;

            return true;
        }

        /// <summary>
        /// A preset without the section counts as success and adds no actions. Otherwise the four
        /// account entries append their actions in this order.
        /// </summary>
        internal bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
        {
            var sections = profile.GetSectionNames();

            if (!sections.Contains(presetsection))
                return true; // no action

            LastAccountName.LoadSettingToHistory(profile, presetsection, ref historyActions);
            Comment.LoadSettingToHistory(profile, presetsection, ref historyActions);
            PromptBeforeEveryScan.LoadSettingToHistory(profile, presetsection, ref historyActions);
            PromptBeforeEveryBatchScan.LoadSettingToHistory(profile, presetsection, ref historyActions);
            return true;
        }

    }

    public abstract class SettingsWithModeBase : SettingsCollectionBase
    {
        protected SettingsWithModeBase(string sectionSettings)
            : base(sectionSettings)
        { }
        
        /// <summary>
        /// A separate parameter object is created for each instance with the SCAN_MODE_IN_PRESET
        /// id.
        /// </summary>
        protected CTParameter<bool> m_bScanModeInPreset = new CTParameter<bool>(PARAMETER_ID.SCAN_MODE_IN_PRESET);

        public SettingEnum<ScanModeType> ScanMode;

        /// <summary>
        /// The bit depth comes from ScanMode's numeric value: below 100 gives 8-bit, and 100 or
        /// more gives 24-bit, so 99 is 8-bit and 100 is 24-bit. The subclass must assign ScanMode
        /// before this is read.
        /// </summary>
        public ScanBitModeType ScanBitMode
        {
            get 
            {
                return (int)ScanMode.Value < 100 ? ScanBitModeType.SCANMODE_8BIT : ScanBitModeType.SCANMODE_24BIT;
            }
        }
    }
}
