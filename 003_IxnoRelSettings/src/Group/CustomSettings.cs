/*
 * Holds eight non-image settings stored in the CUSTOM profile section, such as backup resolutions,
 * the current preset and the media width. The constructor order matters. The settings are created
 * and listed first, then the base class subscribes to the listed ones. Reset then assigns
 * defaults, switches history off for each setting and resets the values without notification.
 * Presets are loaded into history only when the given section exists.
 */
using System.Collections.Generic;
using System.Linq;
using AMS.Profile;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;

namespace IxnoRel.Settings.Group
{
    public class CustomSettings : CollectionBaseSettings
    {
        public const string SectionNameCustom = "CUSTOM";

        public SimpleSetting<bool> ManualSize;
        public SimpleSetting<int> CurrentTypePreset;
        public SimpleSetting<bool> BatchModeEnabled;
        public SimpleSetting<int> ResolutionBackupScan;
        public SimpleSetting<int> ResolutionBackupCopy;
        public SimpleSetting<string> DestinationSettingsID;
        public SimpleSetting<string> CurrentPreset;
        public UnitSetting CurrentMediaWidth;

        public CustomSettings() : base(SectionNameCustom)
        {
            CreateProperties();
            AddPropertyEventHandlers();
            Reset();
        }

        /// <summary>
        /// Each setting gets its own ID plus a second ID, and all but CurrentPreset and
        /// CurrentMediaWidth share the same second ID; each setting is added to AllParams as it is
        /// created.
        /// </summary>
        private void CreateProperties()
        {
            AddToAllParams(ManualSize = SimpleSetting<bool>.CreateNew(
                PARAMETER_ID.CUSTOM_MANUAL_SIZE,
                PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
            AddToAllParams(CurrentTypePreset = SimpleSetting<int>.CreateNew(
                PARAMETER_ID.CUSTOM_CURRENT_TYPE_PRESET,
                PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
            AddToAllParams(ResolutionBackupScan = SimpleSetting<int>.CreateNew(
                PARAMETER_ID.CUSTOM_RESOLUTION_BACKUP_SCAN,
                PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
            AddToAllParams(BatchModeEnabled = SimpleSetting<bool>.CreateNew(
                PARAMETER_ID.CUSTOM_ACCEPT_BEFORE_PRINT,
                PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
            AddToAllParams(ResolutionBackupCopy = SimpleSetting<int>.CreateNew(
                PARAMETER_ID.CUSTOM_RESOLUTION_BACKUP_COPY,
                PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
            AddToAllParams(DestinationSettingsID = SimpleSetting<string>.CreateNew(
                PARAMETER_ID.CUSTOM_DESTINATION_SETTINGS_ID,
                PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET, false));
            AddToAllParams(CurrentPreset = SimpleSetting<string>.CreateNew(
                PARAMETER_ID.CUSTOM_CURRENT_PRESET,
                PARAMETER_ID.CUSTOM_CURRENT_PRESET_IN_PRESET, false));
            AddToAllParams(CurrentMediaWidth = UnitSetting.CreateNew(
                PARAMETER_ID.CUSTOM_CURRENT_MEDIA_WIDTH,
                PARAMETER_ID.CUSTOM_CURRENT_MEDIA_WIDTH_IN_PRESET, false, GalretiaUnits.Scan));
            // Replaces the base list with an array holding all eight settings, so every one is
            // subscribed, saved, loaded and written to presets; the array has a fixed size, so Add
            // on this list throws NotSupportedException.
            ParamsWithNullArg = new ISettingPersistance[]
            {
                ManualSize,
                CurrentTypePreset,
                BatchModeEnabled,
                ResolutionBackupScan,
                ResolutionBackupCopy,
                DestinationSettingsID,
                CurrentPreset,
                CurrentMediaWidth
            };
        }
        /// <summary>
        /// Only defers to the base, which subscribes to the eight settings listed in
        /// ParamsWithNullArg.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            base.AddPropertyEventHandlers();
        }

        /// <summary>
        /// Assigns defaults and disables history for each setting; because Reset calls this every
        /// time, a UseHistory change made elsewhere is undone by the next Reset.
        /// </summary>
        private void SetDefaults()
        {
            ManualSize.SetDefault(false);
            CurrentTypePreset.SetDefault(0);
            BatchModeEnabled.SetDefault(false);
            ResolutionBackupScan.SetDefault(0);
            ResolutionBackupCopy.SetDefault(100);
            DestinationSettingsID.SetDefault("");
            CurrentPreset.SetDefault("");
            CurrentMediaWidth.SetDefault(0);

            ManualSize.UseHistory = false;
            CurrentTypePreset.UseHistory = false;
            BatchModeEnabled.UseHistory = false;
            ResolutionBackupScan.UseHistory = false;
            ResolutionBackupCopy.UseHistory = false;
            DestinationSettingsID.UseHistory = false;
            CurrentPreset.UseHistory = false;
            CurrentMediaWidth.UseHistory = false;
        }

        /// <summary>
        /// Resets all eight settings with notification set to Never; within Reset, this runs after
        /// SetDefaults.
        /// </summary>
        private void ResetParams()
        {
            ManualSize.Reset(ParameterNotifyType.Never);
            CurrentTypePreset.Reset(ParameterNotifyType.Never);
            BatchModeEnabled.Reset(ParameterNotifyType.Never);
            ResolutionBackupScan.Reset(ParameterNotifyType.Never);
            ResolutionBackupCopy.Reset(ParameterNotifyType.Never);
            DestinationSettingsID.Reset(ParameterNotifyType.Never);
            CurrentPreset.Reset(ParameterNotifyType.Never);
            CurrentMediaWidth.Reset(ParameterNotifyType.Never);
        }

        /// <summary>
        /// Defaults must be in place before the values are reset, so this order is kept; the base
        /// class's UseDefaultSettings also ends up here.
        /// </summary>
        public override void Reset()
        {
            SetDefaults();
            ResetParams();
        }

        #region LoadSaveSettingsToHistory

        /// <summary>
        /// Returns true in both cases. A missing section queues nothing, while an existing one
        /// queues every listed setting not in ParamsNotToAutoLoadFromPreset. That list is empty in
        /// this class unless it is replaced from outside.
        /// </summary>
        internal virtual bool LoadPresetToHistory(IReadOnlyProfile profile,
            string presetsection, List<HistoryAction> historyActions)
        {
            var sections = profile.GetSectionNames();
            if (!sections.Contains(presetsection))
                return true;
            LoadSettingsToHistory(profile, presetsection, historyActions);
            return true;
        }
        #endregion
    }
}
