/*
 * Holds the size settings of an original (oversize, width, length, offsets, size method, auto-size
 * method, spine-crop radius) and adapts them to one of three modes: Scan, ScanEdit or File. The
 * mode in the setup struct picks the unit set, the settings excluded from save and load, the
 * defaults and the valid size methods. Construction creates and registers the settings, fills the
 * auto-size choices, subscribes to preference unit changes and resets. Reset refreshes the valid
 * size methods before computing defaults and then sets the values to those defaults. The class
 * also loads presets into history, detects preset groups and computes horizontal offsets from the
 * load position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AMS.Profile;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.Settings.Properties;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;

namespace IxnoRel.Settings.Group
{
    public class OriginalSettings : CollectionBaseSettings
    {
        /// <summary>
        /// Dependencies and mode passed in at construction. ScannerInterface is read in Scan mode
        /// and by CalculateOffsetX, FileReaderInterface in File mode, and PreferenceSettings only
        /// to subscribe to unit changes.
        /// </summary>
        public struct SettingsOriginalSetup
        {
            public ModeType Mode { get; set; }
            public PreferencesSettings PreferenceSettings { get; set; }
            public ScannerSettings ScannerSettings { get; set; }
            public IScannerPropertyInterface ScannerInterface { get; set; }
            public FileReaderPropertyInterface FileReaderInterface { get; set; }
        }
        public enum ModeType { Scan, ScanEdit, File }

        private SettingsOriginalSetup setup;

        public RangeSetting<double> OverSize;
        public UnitReadonlySetting Width;
        public UnitReadonlySetting Length;
        public UnitReadonlySetting XOffset;
        public UnitReadonlySetting YOffset;
        public UnitSetting SpineCropRadius;
        public EnumReadonlySetting<SizeMethodType> SizeMethod;
        public EnumSetting<AutoSizeMethodType> AutoSizeMethod;

        /// <summary>
        /// Leaves setup at its default, so Mode is Scan (the first enum value) and the other
        /// members are null. Only the properties are created here, with no handlers, no
        /// subscription and no Reset.
        /// </summary>
        protected OriginalSettings() : base("original settings for automated test") // For Automated Test Class
        {
            CreateProperties();
        }

        public OriginalSettings(string destination, SettingsOriginalSetup setup) : base(destination)
        {
            this.setup = setup;

            UseHistory = true;
            CreateProperties();
            AddPropertyEventHandlers();
            // The auto-size choices are fixed, so they are set once here rather than on each
            // Reset.
            UpdateValidAutoSizeMethods();

            // When the preference units change, the auto-size default is reapplied without forcing
            // a reset, so a value that is still valid is kept.
            setup.PreferenceSettings.Units.ParamChanged += (_, __) => UpdateAutoSizeMethodsDefault(false);
            Reset();
        }

        /// <summary>
        /// Unit set for the current mode. It is passed to the unit-based settings at creation and
        /// used for conversions; an undefined mode gives null.
        /// </summary>
        private GalretiaUnits Units
        {
            get
            {
                switch (setup.Mode)
                {
                    case ModeType.Scan: return GalretiaUnits.Scan;
                    case ModeType.ScanEdit: return GalretiaUnits.ScanEdit;
                    case ModeType.File: return GalretiaUnits.File;
                    default: return null;
                }
            }
        }

        private void CreateProperties()
        {
            AddToAllParams(OverSize = RangeSetting<double>.CreateNew(PARAMETER_ID.ORIGINAL_OVERSIZE, PARAMETER_ID.ORIGINAL_OVERSIZE_IN_PRESET, true));
            AddToAllParams(Width = UnitReadonlySetting.CreateNew(PARAMETER_ID.ORIGINAL_WIDTH, PARAMETER_ID.ORIGINAL_WIDTH_IN_PRESET, true, Units));
            AddToAllParams(Length = UnitReadonlySetting.CreateNew(PARAMETER_ID.ORIGINAL_LENGHT, PARAMETER_ID.ORIGINAL_LENGHT_IN_PRESET, true, Units));
            AddToAllParams(XOffset = UnitReadonlySetting.CreateNew(PARAMETER_ID.ORIGINAL_XOFFSET, PARAMETER_ID.ORIGINAL_XOFFSET_IN_PRESET, true, Units));
            AddToAllParams(YOffset = UnitReadonlySetting.CreateNew(PARAMETER_ID.ORIGINAL_YOFFSET, PARAMETER_ID.ORIGINAL_YOFFSET_IN_PRESET, true, Units));
            AddToAllParams(SizeMethod = EnumReadonlySetting<SizeMethodType>.CreateNew(PARAMETER_ID.ORIGINAL_SIZEMETHOD, PARAMETER_ID.ORIGINAL_SIZEMETHOD_IN_PRESET, true));
            AddToAllParams(AutoSizeMethod = EnumSetting<AutoSizeMethodType>.CreateNew(PARAMETER_ID.ORIGINAL_AUTOSIZEMETHOD, PARAMETER_ID.ORIGINAL_SIZEMETHOD_IN_PRESET, true));
            AddToAllParams(SpineCropRadius = UnitSetting.CreateNew(PARAMETER_ID.ORIGINAL_SPINECROPRADIUS, PARAMETER_ID.ORIGINAL_SIZEMETHOD_IN_PRESET, true, Units));

            ParamsWithNullArg = new ISettingPersistance[]
            {
                OverSize, Width, Length, XOffset, YOffset,
                SizeMethod, AutoSizeMethod, SpineCropRadius
            };

            // Excluded from save and load: the offsets in Scan mode, the size-method and crop
            // settings in ScanEdit mode, and every setting in File mode.
            switch (setup.Mode)
            {
                case ModeType.Scan:
                    ParamsNotToSaveAndLoad = new ISettingPersistance[]
                    {
                        XOffset, YOffset
                    };
                    break;
                case ModeType.ScanEdit:
                    ParamsNotToSaveAndLoad = new ISettingPersistance[]
                    {
                        OverSize, SizeMethod, AutoSizeMethod, SpineCropRadius
                    };
                    break;
                case ModeType.File:
                    // Reuses the same array instance as ParamsWithNullArg.
                    ParamsNotToSaveAndLoad = ParamsWithNullArg;
                    break;
            }
        }

        public void SetDefaults()
        {
            // OverSize ranges from 0 to 10 in steps of 1.
            OverSize.SetDefault(0);
            OverSize.SetRange(0, 10, 1);

            // AUTOSIZE is the base default. Scan mode overrides it with FIXEDSIZE below, and
            // ScanEdit keeps it.
            SizeMethod.SetDefault(SizeMethodType.AUTOSIZE);

            switch (setup.Mode)
            {
                case ModeType.Scan:
                    XOffset.SetDefault(0);
                    YOffset.SetDefault(0);

                    Length.SetDefault(setup.ScannerInterface.MaxWidth);
                    Width.SetDefault(setup.ScannerInterface.MaxWidth);

                    SizeMethod.SetDefault(SizeMethodType.FIXEDSIZE);
                    break;
                case ModeType.File:
                    XOffset.SetDefault(0);
                    YOffset.SetDefault(0);

                    // File mode takes its size from the file reader. ScanEdit sets no size or
                    // offset defaults here.
                    Length.SetDefault(setup.FileReaderInterface.Length);
                    Width.SetDefault(setup.FileReaderInterface.Width);
                    break;
            }

            // Relies on the valid list set by UpdateValidSizeMethods. If the current value is not
            // allowed, for example FIXEDSIZE after switching to File mode, the value falls back to
            // the default.
            if (!SizeMethod.ValidEnums.Contains(SizeMethod.Value))
            {
                SizeMethod.Reset(ParameterNotifyType.Never);
            }
            UpdateAutoSizeMethodsDefault(false);

            // Half a millimetre, expressed in the mode's current units.
            SpineCropRadius.SetDefault(Units.ConvertToCurrent(0.5, unitType.mm));
        }

        /// <summary>
        /// The imported rectangle becomes both the default and the value for the offsets and the
        /// size, with Top mapped to the Y offset. The values change without notification.
        /// </summary>
        public void SetImportedSize(UnitRectangle size)
        {
            XOffset.SetDefault(size.Left);
            YOffset.SetDefault(size.Top);
            Width.SetDefault(size.Width);
            Length.SetDefault(size.Length);

            XOffset.Reset(ParameterNotifyType.Never);
            YOffset.Reset(ParameterNotifyType.Never);
            Width.Reset(ParameterNotifyType.Never);
            Length.Reset(ParameterNotifyType.Never);
        }

        void ResetParams()
        {
            SizeMethod.Reset(ParameterNotifyType.Never);
            OverSize.Reset(ParameterNotifyType.Never);
            Length.Reset(ParameterNotifyType.Never);
            Width.Reset(ParameterNotifyType.Never);
            XOffset.Reset(ParameterNotifyType.Never);
            YOffset.Reset(ParameterNotifyType.Never);
            AutoSizeMethod.Reset(ParameterNotifyType.Never);
            SpineCropRadius.Reset(ParameterNotifyType.Never);
        }

        /// <summary>
        /// Scan and ScanEdit allow every SizeMethodType value; File allows only AUTOSIZE.
        /// </summary>
        public void UpdateValidSizeMethods()
        {
            List<SizeMethodType> methods = new List<SizeMethodType>();
            switch (setup.Mode)
            {
                case ModeType.Scan:
                case ModeType.ScanEdit:
                    var allvalues = Enum.GetValues(typeof(SizeMethodType));
                    methods = allvalues.Cast<SizeMethodType>().ToList();
                    break;

                case ModeType.File:
                    methods.Add(SizeMethodType.AUTOSIZE);
                    break;
            }

            SizeMethod.SetValidEnumsUnfiltered(methods);
        }

        /// <summary>
        /// The default is set to Software on every call. Without force, the value is reset only
        /// when it is no longer valid. With force, it is reset and a change notification is sent
        /// explicitly, because the reset itself never notifies.
        /// </summary>
        public void UpdateAutoSizeMethodsDefault(bool forceReset)
        {
            AutoSizeMethod.SetDefault(AutoSizeMethodType.Software);

            // Reset to default
            if (forceReset || !AutoSizeMethod.ValidEnums.Contains(AutoSizeMethod.Value))
            {
                AutoSizeMethod.Reset(ParameterNotifyType.Never);
                if (forceReset)
                {
                    AutoSizeMethod.ForceNotifyValueChanged();
                }
            }
        }

        /// <summary>
        /// Each method is paired by position with its display name from resources, so the two lists
        /// must stay in the same order.
        /// </summary>
        public void UpdateValidAutoSizeMethods()
        {
            var methods = new List<AutoSizeMethodType>();
            methods.Add(AutoSizeMethodType.SnapToAnsi);
            methods.Add(AutoSizeMethodType.SnapToArch);
            methods.Add(AutoSizeMethodType.SnapToIsoA);
            methods.Add(AutoSizeMethodType.SnapToIsoB);
            methods.Add(AutoSizeMethodType.Software);

            var names = new List<string>();
            names.Add(Resource.AutoSizeMethod_SnapToAnsi);
            names.Add(Resource.AutoSizeMethod_SnapToArch);
            names.Add(Resource.AutoSizeMethod_SnapToIsoA);
            names.Add(Resource.AutoSizeMethod_SnapToIsoB);
            names.Add(Resource.AutoSizeMethod_Software);

            AutoSizeMethod.SetValidEnumsUnfiltered(methods, names);
        }

        /// <summary>
        /// Order matters: the valid size methods come first so SetDefaults can validate SizeMethod,
        /// then the defaults are computed, then the values are reset to them.
        /// </summary>
        public override void Reset()
        {
            UpdateValidSizeMethods();
            SetDefaults();
            ResetParams();
        }

        public double CalculateOffsetX()
        {
            return CalculateOffsetX(Width.Value);
        }

        /// <summary>
        /// Offset of a page of the given width across the scanner's physical width. Example with
        /// physical width 900 and width 600: Left gives 0, Center gives 150 and Right gives 300. An
        /// unsupported position is logged and yields 0.
        /// </summary>
        public double CalculateOffsetX(double width)
        {
            double x = 0;
            switch (setup.ScannerSettings.UsedLoadPosition)
            {
                case LoadPositionType.Left:
                    x = 0;
                    break;
                case LoadPositionType.Center:
                    x = (setup.ScannerInterface.PhysicalWidth - width) / 2.0;
                    break;
                case LoadPositionType.Right:
                    x = setup.ScannerInterface.PhysicalWidth - width;
                    break;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, "Unsupported position: " + setup.ScannerSettings.UsedLoadPosition.ToString());
                    break;
            }

            return x;
        }

        /// <summary>
        /// Returns true even when the preset section is absent, in which case nothing is loaded.
        /// Oversize, size method, auto-size method and spine-crop radius are loaded in every mode.
        /// ScanEdit and File modes also go through all eight settings, which adds the sizes and
        /// offsets.
        /// </summary>
        public bool LoadPresetToHistory(IReadOnlyProfile profile, string presetsection, List<HistoryAction> historyActions)
        {
            if (!profile.GetSectionNames().Contains(presetsection)) return true;

            OverSize.LoadSettingToHistory(profile, presetsection, historyActions);
            SizeMethod.LoadSettingToHistory(profile, presetsection, historyActions);
            AutoSizeMethod.LoadSettingToHistory(profile, presetsection, historyActions);
            SpineCropRadius.LoadSettingToHistory(profile, presetsection, historyActions);

            switch (setup.Mode)
            {
                case ModeType.ScanEdit:
                case ModeType.File:
                    foreach (var item in ParamsWithNullArg)
                    {
                        item.LoadSettingToHistory(profile, presetsection, historyActions);
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns false only for an invalid preset. Otherwise it checks the settings in order and
        /// sets InputSize at the first one found in the section; it never clears the flag.
        /// </summary>
        public bool CheckPresetGroups(IReadOnlyProfile profile, string presetSection, ref PresetGroups presetGroups)
        {
            if (!CheckPresetValid(profile, presetSection)) return false;

            if (SizeMethod.LoadSetting(profile, presetSection) != null) { presetGroups.InputSize = true; }
            else if (OverSize.LoadSetting(profile, presetSection) != null) { presetGroups.InputSize = true; }
            else if (Length.LoadSetting(profile, presetSection) != null) { presetGroups.InputSize = true; }
            else if (Width.LoadSetting(profile, presetSection) != null) { presetGroups.InputSize = true; }
            else if (XOffset.LoadSetting(profile, presetSection) != null) { presetGroups.InputSize = true; }
            else if (AutoSizeMethod.LoadSetting(profile, presetSection) != null) { presetGroups.InputSize = true; }
            else if (SpineCropRadius.LoadSetting(profile, presetSection) != null) { presetGroups.InputSize = true; }
            return true;
        }

        /// <summary>
        /// File mode writes nothing.
        /// </summary>
        public override void SaveSettings(IProfile profile)
        {
            switch (setup.Mode)
            {
                case ModeType.Scan:
                case ModeType.ScanEdit:
                    base.SaveSettings(profile);
                    break;
            }
        }

        /// <summary>
        /// File mode loads nothing, but the width, length and offset corrections below still run.
        /// </summary>
        public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
        {
            switch (setup.Mode)
            {
                case ModeType.Scan:
                case ModeType.ScanEdit:
                    base.LoadSettings(profile, bNotify);
                    break;
            }

            // The replacement size is the scanner MaxWidth in Scan mode and 10 otherwise. The
            // threshold is 10000 mm converted to the current units.
            double maxWidthMM = (setup.Mode == ModeType.Scan) ? setup.ScannerInterface.MaxWidth : 10;
            double maxWidthScanUnits = Units.ConvertToCurrent(10000, unitType.mm);

            if (Width.Value > maxWidthScanUnits)
            {
                // History is turned off for the correction and restored to its earlier state
                // afterwards.
                bool store = Width.UseHistory;
                Width.UseHistory = false;
                Width.ValueInternal = maxWidthMM;
                Width.UseHistory = store;
            }

            if (Length.Value > maxWidthScanUnits)
            {
                bool store = Length.UseHistory;
                Length.UseHistory = false;
                Length.ValueInternal = 1.4142 * maxWidthMM;  // diagonal of a square is about 1.4 longer than the shortest side 
                Length.UseHistory = store;
            }

            // Outside ScanEdit mode, the X offset is set to zero after every load.
            if (setup.Mode != ModeType.ScanEdit)
            {
                bool store = XOffset.UseHistory;
                XOffset.UseHistory = false;
                XOffset.ValueInternal = 0;  // XOffset just starts with Zero for scanning otherwise would be preset position
                XOffset.UseHistory = store;
            }
        }
    }
}
