/*
 * A settings group for the "CUSTOMOriginal" section, holding three integer scan-resolution
 * settings for fast, normal and best. The constructor creates and registers these settings,
 * attaches event handlers and then resets them to defaults of 0 with history enabled. Both preset
 * methods check that the profile has the requested section and, if so, pass the profile, section
 * and history action list to LoadSettingsToHistory.
 */
using AMS.Profile;
using IxnoRel.Settings.Item;
using System;
using System.Collections.Generic;
using System.Linq;
using IxnoRel.Primitives.History;

namespace IxnoRel.Settings.Group {
    public class CustomOriginalSettings : CollectionBaseSettings
    {
        public SimpleSetting<bool> ManualSize;

        public SimpleSetting<int> ScanResolutionFast;
        public SimpleSetting<int> ScanResolutionNormal;
        public SimpleSetting<int> ScanResolutionBest;

        /// <summary>
        /// Order matters: CreateProperties must assign the settings before Reset, because Reset
        /// dereferences all three fields.
        /// </summary>
        public CustomOriginalSettings() : base("CUSTOMOriginal")
        {
            CreateProperties();
            AddPropertyEventHandlers();

            Reset();
        }

        private void CreateProperties()
        {
            // All three settings share CUSTOM_ORIGINAL_IN_PRESET as their second parameter id.
            AddToAllParams(ScanResolutionFast = SimpleSetting<int>.CreateNew(PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONFAST, PARAMETER_ID.CUSTOM_ORIGINAL_IN_PRESET, false));
            AddToAllParams(ScanResolutionNormal = SimpleSetting<int>.CreateNew(PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONNORMAL, PARAMETER_ID.CUSTOM_ORIGINAL_IN_PRESET, false));
            AddToAllParams(ScanResolutionBest = SimpleSetting<int>.CreateNew(PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONBEST, PARAMETER_ID.CUSTOM_ORIGINAL_IN_PRESET, false));

            ParamsWithNullArg = new ISettingPersistance[]
            {
                ScanResolutionFast, ScanResolutionNormal, ScanResolutionBest
            };
        }

        protected override void AddPropertyEventHandlers()
        {
            base.AddPropertyEventHandlers();
        }

        /// <summary>
        /// All three defaults are 0, and history is turned on for each setting.
        /// </summary>
        private void SetDefaults()
        {
            ScanResolutionFast.SetDefault(0);
            ScanResolutionNormal.SetDefault(0);
            ScanResolutionBest.SetDefault(0);

            ScanResolutionFast.UseHistory = true;
            ScanResolutionNormal.UseHistory = true;
            ScanResolutionBest.UseHistory = true;
        }

        private void ResetParams()
        {
            // ParameterNotifyType.Never is passed to each setting's Reset.
            ScanResolutionFast.Reset(ParameterNotifyType.Never);
            ScanResolutionNormal.Reset(ParameterNotifyType.Never);
            ScanResolutionBest.Reset(ParameterNotifyType.Never);
        }

        public override void Reset()
        {
            // SetDefaults runs first, so each setting already has its default of 0 and UseHistory
            // set when it is reset.
            SetDefaults();
            ResetParams();
        }

        /// <summary>
        /// Returns true whether or not the section exists; a missing section leaves historyActions
        /// unchanged by this method.
        /// </summary>
        internal virtual bool LoadPresetToHistory(IReadOnlyProfile profile, string presetsection, List<HistoryAction> historyActions)
        {
            if (!profile.GetSectionNames().Contains(presetsection))
            {
                return true;
            }
            else
            {
                LoadSettingsToHistory(profile, presetsection, historyActions);
            }

            return true;
        }

        /// <summary>
        /// Same section check and result as LoadPresetToHistory: for a profile without
        /// presetsection it returns true and adds nothing.
        /// </summary>
        internal virtual bool DoSetPreset(IReadOnlyProfile profile, string presetsection, List<HistoryAction> historyActions)
        {
            if (!profile.GetSectionNames().Contains(presetsection))
            {
                return true;
            }

            LoadSettingsToHistory(profile, presetsection, historyActions);

            return true;
        }
    }
}
