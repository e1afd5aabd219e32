/*
 * Holds the application's preference settings under the PREFERENCES section: display units,
 * paper-size tolerance, the data-manager cache folder and memory limits, scan-history limits,
 * which paper series are shown, email sending details, timeouts and auto-update. The constructor
 * first loads the admin security configuration, then creates and registers every setting, wires
 * change handlers and finally calls Reset to apply defaults. When admin settings are in force, the
 * scan-history size and image-clear rule take their values from the security configuration and are
 * neither loaded nor saved from the profile. Changes to Units are pushed to the global
 * GalretiaUnits.CurrentUnits, and changes to the paper-series flags rebuild the enabled-series map
 * on the shared PaperSeries object.
 */
using System.Collections.Generic;
using System.Linq;
using AMS.Profile;
using TELSALIA.Logic.OS;
using IxnoRel.Features.PaperSeries;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.Settings.Properties;
using System;
using System.IO;

namespace IxnoRel.Settings.Group
{
    public class SettingsPreferences : SettingsCollectionBase
    {
        /// <summary>
        /// Passed to the base class as this collection's section name.
        /// </summary>
        public const string SectionName = "PREFERENCES";
        /// <summary>
        /// Re-entrancy guard for ChangeUnits; true only while the global current units are being
        /// assigned.
        /// </summary>
        private bool bInChangeUnits = false;

        /// <summary>
        /// Admin security configuration read once in the constructor; its UseAdminSettings flag
        /// decides where two settings get their values.
        /// </summary>
        public SettingsAdmin SecuritySettings { get; private set; }

        public SettingUnit PaperSizeMaxDeviation;
        public SettingEnum<unitType> Units;
        public SettingSimple<string> DataManagerCacheLocation;
        public SettingSimple<string> DataManagerCacheLocationEmbedded;

        public SettingSimple<double> ScanHistoryMinimumFreeSpaceOnDriveGb;
        public SettingSimple<int> ScanHistoryMaxEntries;

        public SettingSimple<uint> FileDataManagerMemoryLimitMB;
        public SettingSimple<uint> ScanDataManagerMemoryLimitMB;
        public SettingSimple<bool> ShowPaperSeriesIsoA;
        public SettingSimple<bool> ShowPaperSeriesIsoB;
        public SettingSimple<bool> ShowPaperSeriesAnsi;
        public SettingSimple<bool> ShowPaperSeriesArch;
        public SettingSimple<bool> ShowPaperSeriesGeneric;
        public SettingSimple<bool> ShowPredefinedPresets;

        public SettingSimple<int> AttachmentSizeWarnLimit;
        public SettingSimple<string> FromAddress;
        public SettingSimple<string> DisplayName;
        public SettingSimple<string> SmtpServer;
        public SettingSimple<string> Port;
        public SettingSimple<string> UserName;
        public SettingSimple<string> Password;
        public SettingSimple<bool> EnableSsl;
        public SettingSimple<int> SleepTimeout;

        public SettingSimple<int> NetworkTimeout;

        public SettingSimple<bool> AutoSoftwareUpdate;
        public SettingEnum<ImageClearTimeOuts> ImageClearTimeOptions;

        /// <summary>
        /// Plain field, not a registered setting, so it is not reset, loaded or saved by this
        /// class.
        /// </summary>
        public bool Use2ndPass;

        /// <summary>
        /// Shared paper-series object whose EnabledPaperSeries map is replaced by
        /// UpdateEnabledPaperSeries.
        /// </summary>
        private PaperSeries PaperSeries
        {
            get;set;
        }

        /// <summary>
        /// Preset parameters that are not registered with AddToAllParams; their changes are only
        /// forwarded through FireParamChanged.
        /// </summary>
        public CTParameter<string> m_ScanCopyModePreset = new CTParameter<string>(PARAMETER_ID.SCAN_PRESET);
        public CTParameter<string> m_FileModePreset = new CTParameter<string>(PARAMETER_ID.FILE_PRESET);

        /// <summary>
        /// Order matters: SecuritySettings must exist before Reset, because SetDefaults reads
        /// UseAdminSettings, and the settings must be created before handlers are attached to them.
        /// </summary>
        public SettingsPreferences(PaperSeries paperSeries)
            : base(SectionName)
        {
            PaperSeries = paperSeries;

            SecuritySettings = this.CreateSecuritySettings();

            CreateProperties();
            AddPropertyEventHandlers();
            Reset();
        }

        /// <summary>
        /// Falls back to a default-constructed SettingsAdmin when loading returns null, so
        /// SecuritySettings is never null afterwards.
        /// </summary>
        private SettingsAdmin CreateSecuritySettings()
        {
            return SettingsAdmin.LoadSecurityConfig() ?? new SettingsAdmin();
        }

        /// <summary>
        /// Creates each setting with its own parameter ID and in-preset ID, and registers it with
        /// AddToAllParams.
        /// </summary>
        private void CreateProperties()
        {
            AddToAllParams(PaperSizeMaxDeviation = SettingUnit.CreateNew(PARAMETER_ID.PREF_PAPERSIZE_MAX_DEVIATION, PARAMETER_ID.PREF_PAPERSIZE_MAX_DEVIATION_IN_PRESET, false, GalretiaUnits.Scan));
            AddToAllParams(Units = SettingEnum<unitType>.CreateNew(PARAMETER_ID.PREF_UNITS, PARAMETER_ID.PREF_UNITS_IN_PRESET, true));
            AddToAllParams(DataManagerCacheLocation = SettingSimple<string>.CreateNew(PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION, PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION_IN_PRESET, false));
            AddToAllParams(DataManagerCacheLocationEmbedded = SettingSimple<string>.CreateNew(PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION_EMBEDDED, PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION__EMDEDDED_IN_PRESET, false));
            AddToAllParams(ScanHistoryMinimumFreeSpaceOnDriveGb = SettingSimple<double>.CreateNew(PARAMETER_ID.PREF_SCAN_HISTORY_MINIMUM_FREE_SPACE_ON_DRIVE_GB, PARAMETER_ID.PREF_SCAN_HISTORY_MINIMUM_FREE_SPACE_ON_DRIVE_GB_IN_PRESET, false));
            AddToAllParams(ScanHistoryMaxEntries = SettingSimple<int>.CreateNew(PARAMETER_ID.PREF_SCAN_HISTORY_MAX_ENTRIES_2016, PARAMETER_ID.PREF_SCAN_HISTORY_MAX_ENTRIES_IN_PRESET_2016, false));

            AddToAllParams(FileDataManagerMemoryLimitMB = SettingSimple<uint>.CreateNew(PARAMETER_ID.PREF_FILE_DATAMANAGER_MEMORY_LIMIT_2014, PARAMETER_ID.PREF_DATAMANAGER_MEMORY_LIMIT_IN_PRESET, false));
            AddToAllParams(ScanDataManagerMemoryLimitMB = SettingSimple<uint>.CreateNew(PARAMETER_ID.PREF_SCAN_DATAMANAGER_MEMORY_LIMIT_2014, PARAMETER_ID.PREF_DATAMANAGER_MEMORY_LIMIT_IN_PRESET, false));
            AddToAllParams(ShowPaperSeriesIsoA = SettingSimple<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ISO_A, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, true));
            AddToAllParams(ShowPaperSeriesIsoB = SettingSimple<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ISO_B, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, true));
            AddToAllParams(ShowPaperSeriesAnsi = SettingSimple<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ANSI, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, true));
            AddToAllParams(ShowPaperSeriesArch = SettingSimple<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ARCH, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, true));
            AddToAllParams(ShowPaperSeriesGeneric = SettingSimple<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_GENERIC, PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET, false));
            AddToAllParams(ShowPredefinedPresets = SettingSimple<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PREDEFINED_PRESETS, PARAMETER_ID.PREF_SHOW_PREDEFINED_PRESETS_IN_PRESET, false));
            AddToAllParams(AttachmentSizeWarnLimit = SettingSimple<int>.CreateNew(PARAMETER_ID.PREF_LARGE_FILE_FOR_EMAIL_LIMIT, PARAMETER_ID.PREF_LARGE_FILE_FOR_EMAIL_LIMIT_IN_PRESET, false));
            AddToAllParams(FromAddress = SettingSimple<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_FROM_ADDRESS, PARAMETER_ID.PREF_EMAIL_FROM_ADDRESS_IN_PRESET, false));
            AddToAllParams(DisplayName = SettingSimple<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_FROM_DISPLAY_NAME, PARAMETER_ID.PREF_EMAIL_FROM_DISPLAY_NAME_IN_PRESET, false));
            AddToAllParams(SmtpServer = SettingSimple<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_SMTP_SERVER, PARAMETER_ID.PREF_EMAIL_SMTP_SERVER_IN_PRESET, false));
            AddToAllParams(Port = SettingSimple<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_PORT, PARAMETER_ID.PREF_EMAIL_PORT_IN_PRESET, false));
            AddToAllParams(UserName = SettingSimple<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_USER_NAME, PARAMETER_ID.PREF_EMAIL_USER_NAME_IN_PRESET, false));
            AddToAllParams(Password = SettingSimple<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_PASSWORD, PARAMETER_ID.PREF_EMAIL_PASSWORD_IN_PRESET, false));
            AddToAllParams(EnableSsl = SettingSimple<bool>.CreateNew(PARAMETER_ID.PREF_EMAIL_ENABLE_SSL, PARAMETER_ID.PREF_EMAIL_ENABLE_SSL_IN_PRESET, false));
            AddToAllParams(SleepTimeout = SettingSimple<int>.CreateNew(PARAMETER_ID.PREF_SLEEP_TIMEOUT, PARAMETER_ID.PREF_SLEEP_TIMEOUT_IN_PRESET, false));

            AddToAllParams(NetworkTimeout = SettingSimple<int>.CreateNew(PARAMETER_ID.PREF_NETWORK_TIMEOUT, PARAMETER_ID.PREF_NETWORK_TIMEOUT_IN_PRESET, false));

            AddToAllParams(AutoSoftwareUpdate = SettingSimple<bool>.CreateNew(PARAMETER_ID.PREF_AUTO_SOFTWARE_UPDATE, PARAMETER_ID.PREF_AUTO_SOFTWARE_UPDATE_IN_PRESET, false));
            AddToAllParams(ImageClearTimeOptions = SettingEnum<ImageClearTimeOuts>.CreateNew(PARAMETER_ID.PREF_IMAGE_CLEAR_RULES, PARAMETER_ID.PREF_IMAGE_CLEAR_RULES_IN_PRESET, false));

            // ScanHistoryMaxEntries and ImageClearTimeOptions are left out of this list;
            // LoadSettings and SaveSettings handle those two themselves, and only when admin
            // settings are off.
            ParamsWithNullArg = new ISettingPersistance[]
            {
                PaperSizeMaxDeviation, Units, DataManagerCacheLocation, DataManagerCacheLocationEmbedded,
                ScanHistoryMinimumFreeSpaceOnDriveGb, FileDataManagerMemoryLimitMB, ScanDataManagerMemoryLimitMB, 
                ShowPaperSeriesIsoA, ShowPaperSeriesIsoB, ShowPaperSeriesAnsi, ShowPaperSeriesArch,
                ShowPaperSeriesGeneric, ShowPredefinedPresets, AttachmentSizeWarnLimit, 
                FromAddress, DisplayName, SmtpServer, Port, UserName, Password, EnableSsl, SleepTimeout, NetworkTimeout, AutoSoftwareUpdate
            };
        }

        /// <summary>
        /// Copies the Units setting into the global current units. It returns early when a call is
        /// already in progress or when the value already matches, so repeated change events make no
        /// redundant assignment.
        /// </summary>
        private void ChangeUnits()
        {
            if (bInChangeUnits)
                return;

            if (Units.Value == GalretiaUnits.CurrentUnits)
                return;

            // Set before the global assignment so that any nested call reaching ChangeUnits during
            // it returns at once.
            bInChangeUnits = true;

            GalretiaUnits.CurrentUnits = Units.Value;

            bInChangeUnits = false;
        }

        /// <summary>
        /// Subscribes to Units before calling the base handler setup, then forwards both preset
        /// parameters' changes with their original ID and Forced flag.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            Units.ParamChanged += (_, __) =>
            {
                ChangeUnits();
            };
            base.AddPropertyEventHandlers();

            m_ScanCopyModePreset.ParamChanged +=
                (_, a) =>
                {
                    FireParamChanged(a.ID, a.Forced);
                };

            m_FileModePreset.ParamChanged +=
                (_, a) =>
                {
                    FireParamChanged(a.ID, a.Forced);
                };

            // Only the four ISO A, ISO B, ANSI and ARCH flags rebuild the map;
            // ShowPaperSeriesGeneric is not part of it.
            ShowPaperSeriesIsoA.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
            ShowPaperSeriesIsoB.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
            ShowPaperSeriesAnsi.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
            ShowPaperSeriesArch.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
        }

        /// <summary>
        /// Sets the default of each setting and whether it uses history. Reset runs it before
        /// ResetParamDefaults, so the values later reset to are the ones chosen here.
        /// </summary>
        private void SetDefaults()
        {
            // The default units are whatever is current globally when Reset runs.
            Units.SetDefault(GalretiaUnits.CurrentUnits);
            // The 0.95 mm tolerance is converted into the current units, so its default is
            // expressed in the same units as Units.
            PaperSizeMaxDeviation.SetDefault(GalretiaUnits.Convert(0.95, unitType.Millimetres, GalretiaUnits.CurrentUnits, 100));
            var tmpDir = Path.GetTempPath();
            DataManagerCacheLocation.SetDefault(tmpDir);
            // On an embedded OS the embedded cache default becomes a fixed folder; otherwise both
            // cache locations default to the system temp path.
            if (SystemOptions.IsEmbeddedOS)
            {
                tmpDir = @"D:\DatamanagerCache";
            }
            DataManagerCacheLocationEmbedded.SetDefault(tmpDir);
            ScanHistoryMinimumFreeSpaceOnDriveGb.SetDefault(10.0);
            ShowPaperSeriesIsoA.SetDefault(true);
            ShowPaperSeriesIsoB.SetDefault(false);
            ShowPaperSeriesAnsi.SetDefault(true);
            ShowPaperSeriesArch.SetDefault(false);
            ShowPaperSeriesGeneric.SetDefault(true);
            ShowPredefinedPresets.SetDefault(true);
            AttachmentSizeWarnLimit.SetDefault(9);
            Port.SetDefault("25");

            FileDataManagerMemoryLimitMB.SetDefault(100); // [MB]
            ScanDataManagerMemoryLimitMB.SetDefault(100); // [MB]

            FromAddress.SetDefault("");
            SmtpServer.SetDefault("");
            Port.SetDefault("");
            UserName.SetDefault("");
            Password.SetDefault("");
            SleepTimeout.SetDefault(15);

            NetworkTimeout.SetDefault(2);

            AutoSoftwareUpdate.SetDefault(true);

            // With admin settings, both values are defaulted from the security configuration and
            // reset at once, because LoadSettings will not load them from the profile later.
            if (SecuritySettings.UseAdminSettings)
            {
                ScanHistoryMaxEntries.SetDefault(SecuritySettings.HistorySize);
                ScanHistoryMaxEntries.Reset();
                ImageClearTimeOptions.SetDefault(SecuritySettings.ImageClearTimeOuts);
                ImageClearTimeOptions.Reset();
            }
            else
            {
                ImageClearTimeOptions.SetDefault(ImageClearTimeOuts.RULE_NEVER);
                ScanHistoryMaxEntries.SetDefault(-1); // -1 (unlimited)
            }

            PaperSizeMaxDeviation.UseHistory = false;
            DataManagerCacheLocation.UseHistory = false;
            DataManagerCacheLocationEmbedded.UseHistory = false;
            ScanHistoryMinimumFreeSpaceOnDriveGb.UseHistory = false;
            ScanHistoryMaxEntries.UseHistory = false;
            FileDataManagerMemoryLimitMB.UseHistory = false;
            ScanDataManagerMemoryLimitMB.UseHistory = false;
            ShowPaperSeriesIsoA.UseHistory = false;
            ShowPaperSeriesIsoB.UseHistory = false;
            ShowPaperSeriesAnsi.UseHistory = false;
            ShowPaperSeriesArch.UseHistory = false;
            ShowPaperSeriesGeneric.UseHistory = false;
            ShowPredefinedPresets.UseHistory = false;
            AttachmentSizeWarnLimit.UseHistory = false;
            Units.UseHistory = false;

            // Among these settings, only the email sender and server details keep history.
            FromAddress.UseHistory = true;
            DisplayName.UseHistory = true;
            SmtpServer.UseHistory = true;
            Port.UseHistory = true;
            UserName.UseHistory = true;
            Password.UseHistory = true;
            EnableSsl.UseHistory = true;
            SleepTimeout.UseHistory = false;
            NetworkTimeout.UseHistory = false;

            AutoSoftwareUpdate.UseHistory = false;
            ImageClearTimeOptions.UseHistory = false;
        }

        /// <summary>
        /// Resets each setting to its default. The admin-governed pair is reset here too; in the
        /// admin branch they were already reset in SetDefaults to the same defaults.
        /// </summary>
        private void ResetParamDefaults()
        {
            PaperSizeMaxDeviation.Reset();
            Units.Reset();
            DataManagerCacheLocation.Reset();
            DataManagerCacheLocationEmbedded.Reset();

            ScanHistoryMinimumFreeSpaceOnDriveGb.Reset();
            ScanHistoryMaxEntries.Reset();

            FileDataManagerMemoryLimitMB.Reset();
            ScanDataManagerMemoryLimitMB.Reset();
            ShowPaperSeriesIsoA.Reset();
            ShowPaperSeriesIsoB.Reset();
            ShowPaperSeriesAnsi.Reset();
            ShowPaperSeriesArch.Reset();
            // Called directly after the four flags are reset, so the enabled-series map matches
            // the reset values whether or not Reset raises ParamChanged.
            UpdateEnabledPaperSeries();
            ShowPaperSeriesGeneric.Reset();
            ShowPredefinedPresets.Reset();
            AttachmentSizeWarnLimit.Reset();
            FromAddress.Reset();
            DisplayName.Reset();
            SmtpServer.Reset();
            Port.Reset();
            UserName.Reset();
            Password.Reset();
            EnableSsl.Reset();
            SleepTimeout.Reset();

            NetworkTimeout.Reset();
            AutoSoftwareUpdate.Reset();
            ImageClearTimeOptions.Reset();
        }

        /// <summary>
        /// Replaces the map with a new dictionary each time. Plotter ISO A is always true, and each
        /// _ORIGINAL entry mirrors its series flag. For example, with IsoA true and IsoB false,
        /// ISO_A and ISO_A_ORIGINAL map to true, while ISO_B and ISO_B_ORIGINAL map to false.
        /// </summary>
        private void UpdateEnabledPaperSeries()
        {
            PaperSeries.EnabledPaperSeries = new Dictionary<PaperSeriesType, bool>
                                             {
											   // Always enabled
												{PaperSeriesType.ISO_A_PLOTTER, true},
					                        	{PaperSeriesType.ISO_A, ShowPaperSeriesIsoA.Value},
												{PaperSeriesType.ISO_B, ShowPaperSeriesIsoB.Value},
												{PaperSeriesType.ANSI, ShowPaperSeriesAnsi.Value},
                                                {PaperSeriesType.ARCH, ShowPaperSeriesArch.Value},
                                                {PaperSeriesType.ISO_A_ORIGINAL, ShowPaperSeriesIsoA.Value },
                                                {PaperSeriesType.ISO_B_ORIGINAL, ShowPaperSeriesIsoB.Value },
                                                {PaperSeriesType.ANSI_ORIGINAL, ShowPaperSeriesAnsi.Value },
                                                {PaperSeriesType.ARCH_ORIGINAL, ShowPaperSeriesArch.Value }
                                             };
        }

        /// <summary>
        /// Restricts Units and ImageClearTimeOptions to fixed choices, then applies defaults and
        /// resets every value to them.
        /// </summary>
        public override void Reset()
        {
            // validUnits and validStrings are paired by position, so the order of both lists must
            // match: Inches goes with Unit_inch, and so on.
            var validUnits = new List<unitType> { unitType.Inches, unitType.Millimetres, unitType.Centimetres };
            var validStrings = new List<string> 
            { 
                Resource.Unit_inch, Resource.Unit_mm, 
                Resource.Unit_cm
            };
            Units.SetValidEnumsUnfiltered(validUnits, validStrings);

            // Six clear-rule choices, paired by position with the six display strings below.
            var validTime = new List<ImageClearTimeOuts>
            { 
                ImageClearTimeOuts.Sec_10, ImageClearTimeOuts.Sec_30, ImageClearTimeOuts.Min_1,
                ImageClearTimeOuts.Min_5, ImageClearTimeOuts.Min_10, ImageClearTimeOuts.RULE_NEVER
            };
            var validTimeStrings = new List<string> 
            { 
                Resource.ImageRule10Sec,    
                Resource.ImageRule30Sec,    
                Resource.ImageRule1Min,     
                Resource.ImageRule5Min,
                Resource.ImageRule10Min,
                Resource.ImageRuleNever    
            };
            this.ImageClearTimeOptions.SetValidEnumsUnfiltered(validTime, validTimeStrings);

            SetDefaults();
            ResetParamDefaults();
        }

        /// <summary>
        /// The base loads the registered settings first. The admin-governed pair is read from this
        /// section only when admin settings are off; otherwise they keep the values from the
        /// security configuration.
        /// </summary>
        public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
        {
            base.LoadSettings(profile, bNotify);

            if (!SecuritySettings.UseAdminSettings)
            {
                ScanHistoryMaxEntries.LoadSetting(profile, this.SectionSettings, bNotify);

                ImageClearTimeOptions.LoadSetting(profile, this.SectionSettings, bNotify);
            }
            ChangeUnits(); // apply the loaded units as the current units
        }

        /// <summary>
        /// Mirrors LoadSettings. Under admin settings the history size and clear rule are not
        /// written, so the profile never overrides the admin values.
        /// </summary>
        public override void SaveSettings(IProfile profile)
        {
            base.SaveSettings(profile);

            if (!SecuritySettings.UseAdminSettings)
            {
                ScanHistoryMaxEntries.SaveSetting(profile, this.SectionSettings);

                ImageClearTimeOptions.SaveSetting(profile, this.SectionSettings);
            }
        }
        
        /// <summary>
        /// The result is exactly that of CheckPresetValid on the given section.
        /// </summary>
        public bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetsection, ref PresetGroups presetGroupes)
        {
            if (!CheckPresetValid(ref profile, presetsection))
                return false;
            return true;
        }

        /// <summary>
        /// A profile without the section is treated as success, and nothing is added to
        /// historyActions.
        /// </summary>
        public virtual bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
        {
            if (!profile.GetSectionNames().Contains(presetsection))
                return true;

            // The paper-series flags and Units are added to history one by one before the rest are
            // loaded through LoadSettingsToHistory. All of these have UseHistory set to false in
            // SetDefaults.
            ShowPaperSeriesIsoA.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ShowPaperSeriesIsoB.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ShowPaperSeriesAnsi.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ShowPaperSeriesArch.LoadSettingToHistory(profile, presetsection, ref historyActions);

            Units.LoadSettingToHistory(profile, presetsection, ref historyActions);

            LoadSettingsToHistory(ref profile, presetsection, ref historyActions);

            // Returns true on every path.
            return true;
        }

        /// <summary>
        /// The uint megabyte value is multiplied by long constants, so the product is computed as
        /// long and cannot wrap at 32 bits; the default 100 MB gives 104,857,600 bytes.
        /// </summary>
        public long FileDataManagerMemoryLimitBytes
        {
            get
            {
                return this.FileDataManagerMemoryLimitMB.Value * 1024L * 1024L;  // convert from [MB] to [bytes]
            }
        }

        public long ScanDataManagerMemoryLimitBytes
        {
            get
            {
                return this.ScanDataManagerMemoryLimitMB.Value * 1024L * 1024L;  // convert from [MB] to [bytes]
            }
        }

        /// <summary>
        /// Reads and writes only the location for the current OS; the other location keeps its
        /// value.
        /// </summary>
        public string DataCacheLocation {
            get
            {
                if (SystemOptions.IsEmbeddedOS)
                {
                    return DataManagerCacheLocationEmbedded.Value;
                }
                return DataManagerCacheLocation.Value;
            }
            set
            {
                // Ensures a trailing backslash, so "C:\cache" is stored as "C:\cache\" and a value
                // that already ends in one is left unchanged.
                string cacheloc = value;
                if (!cacheloc.EndsWith(@"\"))
                {
                    cacheloc += @"\";
                }
                if(SystemOptions.IsEmbeddedOS)
                {
                    DataManagerCacheLocationEmbedded.Value = cacheloc;
                }
                else
                {
                    DataManagerCacheLocation.Value = cacheloc;
                }
            }
        }
    }
}
