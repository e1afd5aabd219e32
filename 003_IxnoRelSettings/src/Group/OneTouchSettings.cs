/*
 * Holds the settings for three one-touch application keys in the ONETOUCH section, with a preset
 * name and a mode for each key. The constructor creates the six settings, registers them, attaches
 * handlers and then resets. Each reset recomputes the defaults from the injected preset source
 * before writing them into the values. Key 1 defaults to Copy mode, and keys 2 and 3 default to
 * Scan.
 */
using System.Collections.Generic;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;

namespace IxnoRel.Settings.Group
{
    public class OneTouchSettings : CollectionBaseSettings
    {
        public const string SectionName = "ONETOUCH";

        /// <summary>
        /// Supplies the localized names of predefined presets that serve as the preset-name
        /// defaults; it is read on every Reset, not only at construction.
        /// </summary>
        readonly GalretiaScanPresets preset;

        public SimpleSetting<string> AppKey1PresetName;
        public SimpleSetting<string> AppKey2PresetName;
        public SimpleSetting<string> AppKey3PresetName;
        public EnumSetting<OneTouchModeType> AppKey1Mode;
        public EnumSetting<OneTouchModeType> AppKey2Mode;
        public EnumSetting<OneTouchModeType> AppKey3Mode;

        /// <summary>
        /// Localized default preset names kept public alongside the settings, refreshed by each
        /// SetDefaults call.
        /// </summary>
        public string AppKey1Default;
        public string AppKey2Default;
        public string AppKey3Default;

        public OneTouchSettings(GalretiaScanPresets preset) : base(SectionName)
        {
            if (preset == null) System.Diagnostics.Debugger.Break();

            this.preset = preset;
            // The settings must exist before handlers are attached and before Reset writes
            // defaults into them.
            CreateProperties();
            AddPropertyEventHandlers();
            Reset();
        }

        void CreateProperties()
        {
            AddToAllParams(AppKey1PresetName = SimpleSetting<string>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON1, PARAMETER_ID.ONETOUCH_BUTTON1_IN_PRESET, false));
            AddToAllParams(AppKey2PresetName = SimpleSetting<string>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON2, PARAMETER_ID.ONETOUCH_BUTTON2_IN_PRESET, false));
            AddToAllParams(AppKey3PresetName = SimpleSetting<string>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON3, PARAMETER_ID.ONETOUCH_BUTTON3_IN_PRESET, false));
            AddToAllParams(AppKey1Mode = EnumSetting<OneTouchModeType>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON1_MODE, PARAMETER_ID.ONETOUCH_BUTTON1_MODE_IN_PRESET, false));
            AddToAllParams(AppKey2Mode = EnumSetting<OneTouchModeType>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON2_MODE, PARAMETER_ID.ONETOUCH_BUTTON2_MODE_IN_PRESET, false));
            AddToAllParams(AppKey3Mode = EnumSetting<OneTouchModeType>.CreateNew(PARAMETER_ID.ONETOUCH_BUTTON3_MODE, PARAMETER_ID.ONETOUCH_BUTTON3_MODE_IN_PRESET, false));

            // Each key accepts only Copy, Scan and Unknown as its mode.
            AppKey1Mode.SetValidEnumsUnfiltered(new List<OneTouchModeType>(new[] { OneTouchModeType.Copy, OneTouchModeType.Scan, OneTouchModeType.Unknown }));
            AppKey2Mode.SetValidEnumsUnfiltered(new List<OneTouchModeType>(new[] { OneTouchModeType.Copy, OneTouchModeType.Scan, OneTouchModeType.Unknown }));
            AppKey3Mode.SetValidEnumsUnfiltered(new List<OneTouchModeType>(new[] { OneTouchModeType.Copy, OneTouchModeType.Scan, OneTouchModeType.Unknown }));

            ParamsWithNullArg = new ISettingPersistance[] {
                AppKey1PresetName,
                AppKey2PresetName,
                AppKey3PresetName,
                AppKey1Mode,
                AppKey2Mode,
                AppKey3Mode,
            };
        }

        void SetDefaults()
        {
            // Key 3 uses Scan mode like key 2 and differs from it only by the localized "One-Touch
            // Email" preset name.
            AppKey1Mode.SetDefault(OneTouchModeType.Copy);
            AppKey1Default = preset.GetLocalizedNameForPredefinedPreset("One-Touch Copy");
            AppKey1PresetName.SetDefault(AppKey1Default);

            AppKey2Mode.SetDefault(OneTouchModeType.Scan);
            AppKey2Default = preset.GetLocalizedNameForPredefinedPreset("One-Touch Scan");
            AppKey2PresetName.SetDefault(AppKey2Default);

            AppKey3Mode.SetDefault(OneTouchModeType.Scan);
            AppKey3Default = preset.GetLocalizedNameForPredefinedPreset("One-Touch Email");
            AppKey3PresetName.SetDefault(AppKey3Default);

            // History is switched off for all six settings on every reset, not just once at
            // construction.
            AppKey1PresetName.UseHistory = false;
            AppKey2PresetName.UseHistory = false;
            AppKey3PresetName.UseHistory = false;
            AppKey1Mode.UseHistory = false;
            AppKey2Mode.UseHistory = false;
            AppKey3Mode.UseHistory = false;
        }

        void ResetParamDefaults()
        {
            // Values are set back to the defaults just computed, without raising change
            // notifications.
            AppKey1PresetName.Reset(ParameterNotifyType.Never);
            AppKey2PresetName.Reset(ParameterNotifyType.Never);
            AppKey3PresetName.Reset(ParameterNotifyType.Never);
            AppKey1Mode.Reset(ParameterNotifyType.Never);
            AppKey2Mode.Reset(ParameterNotifyType.Never);
            AppKey3Mode.Reset(ParameterNotifyType.Never);
        }

        public override void Reset()
        {
            // Defaults must be computed before ResetParamDefaults copies them into the values; in
            // the reverse order the values would take the previous defaults.
            SetDefaults();
            ResetParamDefaults();
        }
    }
}
