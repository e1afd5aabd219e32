/*
 * Keeps the scanner-level settings for the current scanner and ties them to a shared
 * ScannerPropertyInterface, which supplies valid scanners, scan modes, resolution limits and
 * per-scanner defaults. Each setting is created once, with its own parameter ID and a preset-group
 * ID, and its change events are wired so scan mode, resolution method and resolution keep the
 * specs and the scan DPI in step. Switching scanner is recorded as an undoable history action: it
 * saves the old scanner's settings to a per-scanner XML file, resets everything against the new
 * specs, and loads that scanner's file. Presets are written, queued into history actions and
 * checked per group, with the indexed color map kept in a separate XML file next to the preset or
 * settings file.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AMS.Profile;
using GalretiaLog;
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.PropertyInterface;
using IxnoRel.Settings.Properties;

#endregion Imports

namespace IxnoRel.Settings.Group
{
    /// <summary>
    /// Adds scanner selection, resolution, paper handling, stitching, offsets and speed limits to
    /// the base class; members used here but not declared here, such as ScanMode, Gamma and Invert,
    /// come from SettingsAdjustBase.
    /// </summary>
    public class SettingsScanner : SettingsAdjustBase
    {
        #region delegates

        /// <summary>
        /// Signature for OnError; ChangeScannerHelper passes the code of a GalretiaResult built
        /// from an IxnoRel error value.
        /// </summary>
        public delegate void ErrorHandler(string message, uint hresultErrcode);

        /// <summary>
        /// Signature for AskCurrentSettingsPath; the returned directory holds the per-scanner
        /// settings files, and a null result makes ChangeScannerHelper skip both saving and loading
        /// them.
        /// </summary>
        public delegate string AskCurrentSettingsPathHandler();

        #endregion

        #region Constants

        /// <summary>
        /// Appended to a preset file path to name the indexed color map file that goes with that
        /// preset.
        /// </summary>
        private const string _sIndexColorPresetEnding = ".IndexColors.xml";
        /// <summary>
        /// Appended to a per-scanner settings file path, e.g. "dir/Model.xml" gives
        /// "dir/Model.xml.ScanIndexColors.xml"; load and save build the name the same way.
        /// </summary>
        private const string indexColorSettingsFileEnding = ".ScanIndexColors.xml";

        /// <summary>
        /// Fixed default values; the -1.0 speed limit matches the default CreateProperties gives
        /// every entry of ScanSpeedLimits.
        /// </summary>
        public static class AdvancedDefaultValues
        {
            public const int Top = 0; 
            public const int Side = 0; 
            public const int Botttom = 0;
            public const double scan_limit_speed = -1.0f;
            // Default Offset Values
            public const double XOffset = 0.0f;
            public const double YOffset = 0.0f;
        }

        #endregion  Constants

        /// <summary>
        /// The same specs object passed to the base constructor. It is read for scanner lists,
        /// modes, ranges and defaults, and written through CurrentScanMode and SetValue, so its
        /// state must match the Scanner setting.
        /// </summary>
        private ScannerPropertyInterface _scannerSpecs;

        /// <summary>
        /// Set while ChangeScanMode runs, so notifications raised inside it cannot start a second,
        /// nested pass.
        /// </summary>
        private bool _bInChangeScanmode;

        // for internal use only
        public SettingsScanner(ScannerPropertyInterface scannerSpecs, DetectionResults detection)
            : base("GENERAL", scannerSpecs, detection)
        {
            _scannerSpecs = scannerSpecs;
            UseHistory = true;
            // The order matters: AddPropertyEventHandlers attaches to the objects CreateProperties
            // has just built, and Reset(false) runs after UpdateScanners so defaults and ranges
            // come from the specs of the scanner it selected.
            CreateProperties();
            AddPropertyEventHandlers();
            UpdateScanners(false);
            Reset(false);
        }

        /// <summary>
        /// Hides the base member with the same text that the constructor passes to the base as its
        /// section name.
        /// </summary>
        public new const string SectionNameGeneral = "GENERAL";

        #region Events

        /// <summary>
        /// Raised by FireError; no subscriber means the error is dropped.
        /// </summary>
        public event ErrorHandler OnError;

        /// <summary>
        /// Invokes OnError only when a handler is attached, so calling it without subscribers is
        /// harmless.
        /// </summary>
        internal void FireError(string message, uint hresultErrcode)
        {
            if(OnError!= null)
                OnError(message,hresultErrcode);
        }

        #endregion Events

        #region Params

        /// <summary>
        /// Valid values are replaced from _scannerSpecs.AvailableScanners in UpdateScanners and
        /// ScannerFound. The value changes through ChangeScanner or a direct write to
        /// ValueInternal.
        /// </summary>
        public SettingEnumReadonly<string> Scanner;

        public SettingEnum<ResolutionMethodType> ResolutionMethod;

        public SettingRange<int> Resolution;

        public SettingEnum<EjectMethodType> EjectMethod;

        public SettingSimple<bool> SoftLoad;

        public SettingSimple<bool> FastLoad;

        public SettingSimple<bool> ALE;

        public SettingSimple<bool> EHA;

        public SettingSimple<bool> HighQuality;

        public SettingSimple<bool> AutoPaperLoad;

        public SettingRange<double> AutoPaperLoadDelay;

        public SettingRange<double> VerticalAdjustmentFactor;

        public SettingRange<double> HorizontalAdjustmentFactor;

        public SettingUnitRange TopOffset;
        public SettingUnitRange LeftOffset;
        public SettingUnitRange BottomOffset;

        /// <summary>
        /// Three entries, keyed by connection type. Only the entry for _scannerSpecs.Connection
        /// gets scanner defaults and a range in SetScanSpeedDefaults; the others keep -1.
        /// </summary>
        public Dictionary<ConnectionType, SettingRange<double>> ScanSpeedLimits;

        /// <summary>
        /// Seven entries whose index matches _scannerSpecs.StitchCorrections in SetStitchDefaults,
        /// so position i of both lists refers to the same correction.
        /// </summary>
        public SettingRange<int>[] StitchCorrections;

        public SettingSimple<bool> StitchThin;

        public SettingSimple<bool> StitchThick;

        public SettingEnum<OptimizeMethodType> Enable16BitFromScannerToSws;

        public SettingSimple<LightSourceType> LightSource;

        #endregion Params

        /// <summary>
        /// Builds every setting with its own parameter ID and a preset-group ID; several settings
        /// share a group ID, e.g. all paper and option settings use SCAN_OPTION_SETTINGS_IN_PRESET.
        /// ParamsWithNullArg lists the settings that LoadPresetToHistory loads generically.
        /// Scanner, ScanMode, ResolutionMethod, Resolution, IndexedColorMap and FillColor are left
        /// out of it, and the first four are handled one by one. ParamsNotToSaveAndLoad ends up
        /// empty.
        /// </summary>
        private void CreateProperties()
        {
            // entry in MyParams with automatic protection (History, Reset)
            AddToAllParams(Scanner = SettingEnumReadonly<string>.CreateNew(PARAMETER_ID.SCAN_SCANNER, PARAMETER_ID.SCAN_SCANNER_IN_PRESET, false));
            AddToAllParams(ScanMode = SettingEnum<ScanModeType>.CreateNew(PARAMETER_ID.SCAN_MODE, PARAMETER_ID.SCAN_MODE_IN_PRESET, true));
            AddToAllParams(ResolutionMethod = SettingEnum<ResolutionMethodType>.CreateNew(PARAMETER_ID.SCAN_RESOLUTIONMETHOD, PARAMETER_ID.SCAN_RESOLUTION_IN_PRESET, true));
            AddToAllParams(Resolution = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_RESOLUTION, PARAMETER_ID.SCAN_RESOLUTION_IN_PRESET, true));

            AddToAllParams(Gamma = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_GAMMA, PARAMETER_ID.SCAN_GAMMA_IN_PRESET, true));
            AddToAllParams(UnsharpIntensity = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_UNSHARP_INTENSITY, PARAMETER_ID.SCAN_UNSHARP_IN_PRESET, true));
            AddToAllParams(UnsharpRadius = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_UNSHARP_RADIUS, PARAMETER_ID.SCAN_UNSHARP_IN_PRESET, true));
            AddToAllParams(UnsharpThreshold = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_UNSHARP_THRESHOLD, PARAMETER_ID.SCAN_UNSHARP_IN_PRESET, true));
            AddToAllParams(Smoothen = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BLUR, PARAMETER_ID.SCAN_BLUR_IN_PRESET, true));
            AddToAllParams(Despeckle = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_DESPECLE, PARAMETER_ID.SCAN_DESPECLE_IN_PRESET, true));
            AddToAllParams(Holefilling = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_HOLEFILLING, PARAMETER_ID.SCAN_HOLEFILLING_IN_PRESET, true));
            AddToAllParams(BwThreshold = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_THRESHOLD, PARAMETER_ID.SCAN_THRESHOLD_IN_PRESET, true));
            AddToAllParams(BwAdaptiveLevel = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_LEVEL, PARAMETER_ID.SCAN_LEVEL_IN_PRESET, true));
            AddToAllParams(BwAdaptiveLevel2012 = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_LEVEL2012, PARAMETER_ID.SCAN_LEVEL2012_IN_PRESET, true));
            AddToAllParams(BWAMethod = SettingEnum<BwaMethodType>.CreateNew(PARAMETER_ID.SCAN_BWAMETHOD, PARAMETER_ID.SCAN_BWAMETHOD_IN_PRESET, false));
            AddToAllParams(WhitePoint = SettingRangeReadonly<int>.CreateNew(PARAMETER_ID.SCAN_WHITEPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
            AddToAllParams(BlackPoint = SettingRangeReadonly<int>.CreateNew(PARAMETER_ID.SCAN_BLACKPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
            AddToAllParams(AutoWhitePoint = SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_WHITEPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
            AddToAllParams(AutoBlackPoint = SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_BLACKPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
            AddToAllParams(Saturation = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_SATURATION, PARAMETER_ID.SCAN_SATURATION_IN_PRESET, true));
            AddToAllParams(BalanceR = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BALANCER, PARAMETER_ID.SCAN_BALANCE_IN_PRESET, true));
            AddToAllParams(BalanceG = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BALANCEG, PARAMETER_ID.SCAN_BALANCE_IN_PRESET, true));
            AddToAllParams(BalanceB = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BALANCEB, PARAMETER_ID.SCAN_BALANCE_IN_PRESET, true));
            AddToAllParams(Brightness = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_BRIGHTNESS, PARAMETER_ID.SCAN_BRIGHTNESS_IN_PRESET, true));
            AddToAllParams(Contrast = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_CONTRAST, PARAMETER_ID.SCAN_CONTRAST_IN_PRESET, true));
            AddToAllParams(Invert = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_INVERT, PARAMETER_ID.SCAN_INVERT_IN_PRESET, false));
            AddToAllParams(Mirror = SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_MIRROR, PARAMETER_ID.SCAN_MIRROR_IN_PRESET, false));
            AddToAllParams(EnhanceGray = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_ENHANCE_GRAY, PARAMETER_ID.SCAN_ENHANCE_GRAY_IN_PRESET, true));
            AddToAllParams(EnhanceWhite = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_ENHANCE_WHITE, PARAMETER_ID.SCAN_ENHANCE_WHITE_IN_PRESET, true));
            AddToAllParams(EnhanceBlack = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_ENHANCE_BLACK, PARAMETER_ID.SCAN_ENHANCE_BLACK_IN_PRESET, true));
            AddToAllParams(AutoEnhanceWhite = SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE, PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE_IN_PRESET, false));
            AddToAllParams(AutoEnhanceBlack = SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK, PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK_IN_PRESET, false));
            AddToAllParams(AutoAlign = SettingSimpleReadonly<bool>.CreateNew(PARAMETER_ID.SCAN_AUTOALIGN, PARAMETER_ID.SCAN_AUTOALIGN_IN_PRESET, true));
            AddToAllParams(Align = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_ALIGN, PARAMETER_ID.SCAN_ALIGN_IN_PRESET, false));
            AddToAllParams(FixedRotation = SettingEnum<double>.CreateNew(PARAMETER_ID.SCAN_FIXED_ROTATION, PARAMETER_ID.SCAN_FIXED_ROTATION_IN_PRESET, true));
            AddToAllParams(FillColor = SettingSimple<int>.CreateNew(PARAMETER_ID.SCAN_FILLCOLOR, PARAMETER_ID.SCAN_FILLCOLOR_IN_PRESET, false));
            AddToAllParams(IndexedColorMap = SettingSimple<IndexedColorMap>.CreateNew(PARAMETER_ID.SCAN_INDEXCOLOR_MAP, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));
            AddToAllParams(IndexedColorShowInViewer = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_INDEXCOLOR_SHOW_IN_VIEWER, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));
            AddToAllParams(AutoIndexedColor = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_AUTO_INDEXCOLOR, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));
            AddToAllParams(AutoIndexedWantedNumberOfColor = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));

            AddToAllParams(EjectMethod = SettingEnum<EjectMethodType>.CreateNew(PARAMETER_ID.SCAN_EJECTMETHOD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(SoftLoad = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_SOFTLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(FastLoad = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_FASTLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(ALE = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_ALE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(EHA = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_EHA, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(HighQuality = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_HIGHQUALITY, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(AutoPaperLoad = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_AUTOPAPERLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(AutoPaperLoadDelay = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_AUTOLOADDELAY, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));

            // Fixed size of seven, filled by index below; SetStitchDefaults indexes into this
            // array with the specs' count.
            StitchCorrections = new SettingRange<int>[7];
            AddToAllParams(StitchCorrections[0] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGAB, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[1] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGBC, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[2] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGCD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[3] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGDE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[4] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGEF, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[5] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGFG, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchCorrections[6] = SettingRange<int>.CreateNew(PARAMETER_ID.SCAN_STITCHINGGH, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));

            AddToAllParams(VerticalAdjustmentFactor = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_VERTICALADJUSTMENTFACTOR, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(HorizontalAdjustmentFactor = SettingRange<double>.CreateNew(PARAMETER_ID.SCAN_HORIZONTALADJUSTMENTFACTOR, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(TopOffset = SettingUnitRange.CreateNew(PARAMETER_ID.SCAN_TOPOFFSET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET,true,GalretiaUnits.Scan));
            AddToAllParams(LeftOffset = SettingUnitRange.CreateNew(PARAMETER_ID.SCAN_LEFTOFFSET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true,GalretiaUnits.Scan));
            AddToAllParams(BottomOffset = SettingUnitRange.CreateNew(PARAMETER_ID.SCAN_BOTTOMOFFSET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true, GalretiaUnits.Scan));

            // Each value is both stored under its connection key and registered, so the dictionary
            // and the parameter list hold the same objects.
            ScanSpeedLimits = new Dictionary<ConnectionType, SettingRange<double>>();
            AddToAllParams(ScanSpeedLimits[ConnectionType.ScannerUSB] = SettingRange<double>.CreateNew(
                               PARAMETER_ID.SCAN_SCANSPEEDLIMITUSB, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(ScanSpeedLimits[ConnectionType.ScannerFireWire] = SettingRange<double>.CreateNew(
                               PARAMETER_ID.SCAN_SCANSPEEDLIMITFIREWIRE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(ScanSpeedLimits[ConnectionType.ScannerEthernet] = SettingRange<double>.CreateNew(
                               PARAMETER_ID.SCAN_SCANSPEEDLIMITETHERNET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            // Starting default for every connection. SetScanSpeedDefaults replaces it only for the
            // current connection, and LoadSettings resets a negative loaded value for that
            // connection.
            foreach (var speedLimit in ScanSpeedLimits.Values)
                speedLimit.SetDefault(-1.0);

            AddToAllParams(StitchThin = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_STITCHTHIN, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(StitchThick = SettingSimple<bool>.CreateNew(PARAMETER_ID.SCAN_STITCHTHICK, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(Enable16BitFromScannerToSws = SettingEnum<OptimizeMethodType>.CreateNew(PARAMETER_ID.SCAN_ENABLE_16BIT_FROM_SCANNER_TO_SWS, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
            AddToAllParams(LightSource = SettingSimple<LightSourceType>.CreateNew(PARAMETER_ID.SCAN_LIGHT_SOURCE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));

            // entry in ParamsWithNullArg and ParamsNotToSaveAndLoad with individual protection (History, Reset)
            ParamsWithNullArg = new ISettingPersistance[] { 
                          Smoothen , UnsharpIntensity, UnsharpRadius, UnsharpThreshold, Gamma, Holefilling, Despeckle, BwThreshold, BwAdaptiveLevel, BwAdaptiveLevel2012, BWAMethod, WhitePoint, BlackPoint,
                          AutoWhitePoint, AutoBlackPoint, Saturation, BalanceR, BalanceG, BalanceB, Brightness, Contrast, EnhanceGray, EnhanceWhite, EnhanceBlack, AutoEnhanceWhite, AutoEnhanceBlack, AutoAlign, Align, FixedRotation, Invert, Mirror,
                          IndexedColorShowInViewer, AutoIndexedColor, AutoIndexedWantedNumberOfColor,
                          EjectMethod, SoftLoad, FastLoad, ALE, EHA, HighQuality, AutoPaperLoad, AutoPaperLoadDelay,
                          StitchCorrections[0], StitchCorrections[1], StitchCorrections[2], 
                          StitchCorrections[3], StitchCorrections[4], StitchCorrections[5], StitchCorrections[6],
                          VerticalAdjustmentFactor, HorizontalAdjustmentFactor,
                          TopOffset,LeftOffset,BottomOffset,
                          ScanSpeedLimits[ConnectionType.ScannerUSB],ScanSpeedLimits[ConnectionType.ScannerFireWire],ScanSpeedLimits[ConnectionType.ScannerEthernet],  
                          StitchThin,StitchThick,
                          Enable16BitFromScannerToSws,LightSource
                      };
            // entry in none of the arrays with individual protection (History, Reset)
            ParamsNotToSaveAndLoad = new ISettingPersistance[] { };
        }

        /// <summary>
        /// Runs on every ScanMode change. It first tells the specs the new mode, because
        /// ValidResolutionMethods is read right after. An unsupported resolution method is reset;
        /// otherwise the resolution specs and ranges are recomputed directly. The change is then
        /// broadcast, and the dependent settings are force-notified so listeners refresh even when
        /// their values did not change.
        /// </summary>
        private void ChangeScanMode(bool bForced)
        {
            // Reentry stops here, since the resets and notifications below can raise ScanMode
            // changes again.
            if (_bInChangeScanmode)
            {
                return;
            }
            _bInChangeScanmode = true;
            // Must come before the ValidResolutionMethods check, which refers to the mode now set.
            _scannerSpecs.CurrentScanMode = ScanMode.Value;
            if (!_scannerSpecs.ValidResolutionMethods.Contains(ResolutionMethod.Value))
            {
                ResolutionMethod.Reset();
            }
            else
            {
                UpdateResolutionSpecs();
            }
            FireParamChanged(PARAMETER_ID.SCAN_MODE, false);
            // Read after any reset or range update above, so the scan unit gets the resolution in
            // force for the new mode.
            GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
            ResolutionMethod.ForceNotifyValueChanged();
            Resolution.ForceNotifyValueChanged();
            IndexedColorMap.ForceNotifyValueChanged();
            // Cleared only after all notifications, so events they raise back into this method are
            // ignored.
            _bInChangeScanmode = false;
        }

        /// <summary>
        /// True for the duration of UpdateScanners, so code reacting to the Scanner change can tell
        /// a list refresh from a user choice.
        /// </summary>
        public bool UpdatingScannerList { get; set; }

        // returns if scanner found
        public bool UpdateScanners(bool rescan)
        {
            // Returns false only when a rescan is requested and the specs lack the refresh
            // property. Otherwise it returns true, even when no scanner is available and Scanner
            // ends up empty.
            UpdatingScannerList = true;
            if (rescan)
            {
                // The rescan is started by writing true to the refresh property of the specs.
                if (_scannerSpecs.IsSupported("galretiaScannerProp_propRefreshScannerList"))
                {
                    _scannerSpecs.SetValue("galretiaScannerProp_propRefreshScannerList", true, false);
                }
                else
                {
                    UpdatingScannerList = false;
                    return false;
                }
            }
            // Replaces the valid list with the scanners the specs currently report.
            Scanner.SetValidEnumsUnfiltered(_scannerSpecs.AvailableScanners);
            // Three cases follow: the current scanner is still listed, so it is only re-notified;
            // the list is empty, so the value is cleared; or the first listed scanner is selected
            // through ChangeScanner, which records a history action and saves and loads settings
            // files.
            if (Scanner.ValidEnums.Contains(Scanner.Value))
            {
                Scanner.ForceNotifyValueChanged();
            }
            else if (Scanner.ValidEnums.Count <= 0)
            {
                // Set directly instead of through ChangeScanner, so no history entry is made and
                // no settings file is saved or loaded.
                Scanner.ValueInternal = "";
            }
            else
            {
                ChangeScanner(Scanner.ValidEnums[0]);
            }
            UpdatingScannerList = false;
            return true;
        }

        /// <summary>
        /// Refreshes the valid list as a side effect, then returns true unless the current value is
        /// exactly "Demo Scanner" (ordinal, case-sensitive comparison).
        /// </summary>
        public bool ScannerFound
        {
            get
            {
                Scanner.SetValidEnumsUnfiltered(_scannerSpecs.AvailableScanners);
                if (Scanner != null && Scanner.Value != "Demo Scanner")
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Guard flag for OnScannerChanged.
        /// </summary>
        bool inOnScannerChanged;
        /// <summary>
        /// Rebroadcasts a Scanner change as SCAN_SCANNER. The flag keeps a listener that changes
        /// Scanner again from re-entering this method.
        /// </summary>
        private void OnScannerChanged(bool forced)
        {
            if (inOnScannerChanged)
                return;
            inOnScannerChanged = true;
            // warning: for creating a new preset this raises scanner reset !!
            FireParamChanged(PARAMETER_ID.SCAN_SCANNER, forced);
            inOnScannerChanged = false;
        }

        /// <summary>
        /// The specs are reset for the chosen method first, because the method list and the X
        /// resolution limits read next depend on them.
        /// </summary>
        private void UpdateResolutionSpecs()
        {
            _scannerSpecs.ResetResolutionSpecs(ResolutionMethod.Value);
            UpdateResolutionMethodRange();
            UpdateResolutionRange();
        }

        private void UpdateResolutionMethodRange()
        {
            ResolutionMethod.SetValidEnumsUnfiltered(_scannerSpecs.ValidResolutionMethods);
        }

        private void UpdateResolutionRange()
        {
            // Only the X limits are used, with a step of 1. For example, limits of 50 and 1200
            // allow any whole DPI in between.
            Resolution.SetRange(_scannerSpecs.ResolutionMinX, _scannerSpecs.ResolutionMaxX, 1);
        }

        /// <summary>
        /// Wires the change chain: Scanner goes to OnScannerChanged and ScanMode to ChangeScanMode,
        /// while IndexedColorMap is forwarded unchanged. ResolutionMethod and Resolution keep
        /// GalretiaUnits.Scan.CurrentDpi in step before forwarding. The base wiring is added last.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            Scanner.ParamChanged += (_, a) =>
            {
                OnScannerChanged(a.Forced);
            };
            ScanMode.ParamChanged += (_, a) =>
            {
              ChangeScanMode(a.Forced);
            };
            IndexedColorMap.ParamChanged += (_, a) =>
                                            FireParamChanged(a.ID, a.Forced);
            ResolutionMethod.ParamChanged += (_, a) =>
            {
                // Recomputes specs and ranges before the DPI is read, so CurrentDpi reflects the
                // resolution in force under the new method.
                UpdateResolutionSpecs();
                GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
                FireParamChanged(a.ID, a.Forced);
            };
            Resolution.ParamChanged += (_, a) =>
            {
                GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
                FireParamChanged(a.ID, a.Forced);
            };
            base.AddPropertyEventHandlers();
        }

        /// <summary>
        /// When the name is unchanged, it only re-notifies and adds no history entry. Otherwise it
        /// builds a history action whose do and undo run ChangeScannerHelper with the new and the
        /// captured old name. AddAndExecuteCmd executes it at once, so the switch happens inside
        /// this call.
        /// </summary>
        public void ChangeScanner(string newScanner)
        {
            string oldScanner = Scanner.Value;
            if (oldScanner == newScanner)
            {
                Scanner.ForceNotifyValueChanged();
                return;
            }
            var cmd = new CallbackBasedHistoryAction(514);
            cmd.DoCmdHandler +=
                () => ChangeScannerHelper(newScanner);

            cmd.UndoCmdHandler +=
                () => ChangeScannerHelper(oldScanner);
            HistoryActionManager.Instance.AddAndExecuteCmd(cmd);
        }

        public event AskCurrentSettingsPathHandler AskCurrentSettingsPath;

        /// <summary>
        /// Returns null when no handler is attached. With several handlers, the multicast delegate
        /// returns the last handler's result.
        /// </summary>
        public string SendAskCurrentSettingsPath()
        {
            if (AskCurrentSettingsPath != null)
                return AskCurrentSettingsPath();
            else
                return null;
        }

        /// <summary>
        /// Switches the device and settings to another scanner. While Scanner.Value still holds the
        /// old name, the current settings are saved to that name's file. The device's scanner
        /// property is then set, the specs are reset, and Reset(false) rebuilds defaults and ranges
        /// from the new specs. Scanner takes the new name only after that, and finally the new
        /// scanner's file is loaded. It returns true even when loading fails; that case is reported
        /// through OnError.
        /// </summary>
        private bool ChangeScannerHelper(string scanner)
        {
            string settingsPath = SendAskCurrentSettingsPath();
            // here: before changing the scanner save current settings to file
            if (!string.IsNullOrEmpty(Scanner.Value))
            {
                // on initialization this might be the case
                if (settingsPath != null) // in case of preout scanner selection.
                    SettingsCurrentScannerSave(settingsPath);
                // The device's own record of the selected scanner; flash parameters are pushed
                // only when it agrees with the setting being left.
                string prevScanner = (string)_scannerSpecs.GetValue("galretiaScannerProp_propScanner");
                if (prevScanner.Equals(Scanner.Value))
                {
                    // A failure here is only logged; the switch goes on.
                    if (!_scannerSpecs.UpdateChangedFlashParameters())
                        Log.WriteLine(Log.Level.IMPORTANT, "UpdateChangedFlashParameters");
                }
            }
            // then set scanner prop and update _scannerSettings for it
            _scannerSpecs.SetValue("galretiaScannerProp_propScanner", scanner, false);
            // Must come before Reset(false), which reads defaults, ranges and modes from the
            // specs.
            _scannerSpecs.ResetSpecs();
            Reset(false);
            // Scanner.ValueInternal is set after the save step above, which needs the old name to
            // build the old file name, and before the load below, which needs the new name.
            Scanner.ValueInternal = scanner;
            // now load previously saved settings for new scanner
            if (settingsPath != null && !SettingsCurrentScannerLoad(true, settingsPath))
            {
                // The load failure becomes an error code that FireError hands to OnError
                // listeners.
                GalretiaResult res = IxnoRelErrors.CreateGalretiaResult(IxnoRelErrors.IxnoRelErrorValue.ERRORVALUE_READ_SETTINGS_FILE);
                FireError(Resource.ErrorReadingScannerSetttingsFile, res.Code);
            }
            return true;
        }

        /// <summary>
        /// Strips everything from the first "(" on, e.g. "Model (USB)" gives "Model " (callers Trim
        /// it for file names). A "(" at index 0 or no "(" returns the whole value. Empty or null
        /// returns null.
        /// </summary>
        public string CurrentScannerWithoutConnection
        {
            get
            {
                if (string.IsNullOrEmpty(Scanner.Value))
                    return null;
                var sep = Scanner.Value.IndexOf("(", StringComparison.OrdinalIgnoreCase);
                if (sep > 0)
                    return Scanner.Value.Substring(0, sep);
                else
                    return Scanner.Value;
            }
        }

        /// <summary>
        /// AvailableScanners and AvailableScannerHandles are parallel lists, so the name's index
        /// selects its handle; 0 is returned when the current name is not listed.
        /// </summary>
        public int CurrentScannerHandle
        {
            get
            {
                int pos = _scannerSpecs.AvailableScanners.IndexOf(Scanner.Value);
                if (pos < 0)
                    return 0;
                else
                    return _scannerSpecs.AvailableScannerHandles[pos];
            }
            set
            {
                // Setting the current handle again does nothing. An unknown handle is logged and
                // ignored without throwing.
                if (CurrentScannerHandle == value)
                    return;

                // The handle's index is looked up in the handle list and maps back to the scanner
                // name at the same position.
                int pos = _scannerSpecs.AvailableScannerHandles.IndexOf(value);
                if (pos >= 0)
                    ChangeScanner(_scannerSpecs.AvailableScanners[pos]);
                else
                    Log.WriteLine(Log.Level.IMPORTANT, string.Format(CultureInfo.InvariantCulture, "Invalid scanner handle ({0})", value));
            }
        }

        /// <summary>
        /// Writes the scanner name under the TwainScanner key only when SoftLoad is in the preset.
        /// It then writes the four core settings when they are in the preset and lets the base
        /// write its own settings to the section. The color map goes to a separate file: it is
        /// written when in the preset, and otherwise any stale file of that name is deleted so a
        /// later load does not pick it up. Returns true in all cases.
        /// </summary>
        public bool DoCreatePreset(ref IProfile profile,
                                    string sectionname,
                                    string presetfile)
        {
            //Scanner is only stored when SoftLoad is in preset
            if (SoftLoad.InPreset)
                profile.SetValue(sectionname, "TwainScanner",
                    Scanner.Value.ToString());
            //Settings which were loaded by SoftLoad command could also be in preset
            Scanner.SaveSettingIfInPreset(profile, sectionname);
            ScanMode.SaveSettingIfInPreset(profile, sectionname);
            ResolutionMethod.SaveSettingIfInPreset(profile, sectionname);
            Resolution.SaveSettingIfInPreset(profile, sectionname);
            // image adjust
            // quality
            // paperload
            base.DoCreatePreset(ref profile, sectionname);
            
            // colors 
            string indexColorFile = presetfile + _sIndexColorPresetEnding;
            // InPreset decides between writing and deleting, so the color map file exists only for
            // presets that include the map.
            if (IndexedColorMap.InPreset)
            {
                XmlProfileGalretiaIndexedColor.Save(indexColorFile, IndexedColorMap.Value);
            }
            else if (File.Exists(indexColorFile))
            {
                File.Delete(indexColorFile);
            }

            return true;
        }

        /// <summary>
        /// Removes only the color map file that belongs to the preset; does nothing when it is
        /// absent.
        /// </summary>
        public static void DeleteCustomPreset(string presetfile)
        {
            string indexColorFile = presetfile + _sIndexColorPresetEnding;
            if (File.Exists(indexColorFile))
            {
                File.Delete(indexColorFile);
            }
        }

        /// <summary>
        /// Adds a history action for each setting found in the preset section instead of applying
        /// values, so the caller can run or undo them as a group. The order is the four core
        /// settings, then every entry of ParamsWithNullArg, then the color map. A missing section
        /// returns true with no actions added; the method always returns true.
        /// </summary>
        public bool LoadPresetToHistory(ref IReadOnlyProfile profile,
                                 string presetsection,
                                 ref List<HistoryAction> historyActions,
                                 string presetfile)
        {
            if (!profile.GetSectionNames().Contains(presetsection))
                return true; // if we should delete we are done
            Scanner.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ScanMode.LoadSettingToHistory(profile, presetsection, ref historyActions);
            ResolutionMethod.LoadSettingToHistory(profile, presetsection, ref historyActions);
            Resolution.LoadSettingToHistory(profile, presetsection, ref historyActions);
            foreach (ISettingPersistance setting in ParamsWithNullArg)
            {
                setting.LoadSettingToHistory(profile, presetsection, ref historyActions);
            }
            string indexColorFile = presetfile + _sIndexColorPresetEnding;

            // The color map is taken from the file next to the preset, not from the profile
            // section, and only when that file exists.
            if (File.Exists(indexColorFile))
            {
                var indexColorProp = new XmlProfileGalretiaIndexedColor(indexColorFile);
                IndexedColorMap.AddValueToHistory(indexColorProp.IndexedColorMap, ref historyActions);
            }
            return true;
        }

        /// <summary>
        /// Returns false when the preset's scan mode is not supported by the current scanner.
        /// Otherwise it sets a group flag for each group with at least one setting present. Flags
        /// are only ever set to true, never cleared, so values the caller passes in survive.
        /// FastLoad sets both its own flag and, in the advanced check, Option.
        /// </summary>
        public bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetsection,
                                                                ref PresetGroups presetGroupes,
                                                                string presetfile)
        {
            // image type
            if (!CheckPresetValid(ref profile, presetsection))
                return false;
            // A non-null result from LoadSetting counts as the setting being present in the
            // section.
            object val = ScanMode.LoadSetting(profile, presetsection);
            if (val != null)
                presetGroupes.ImageType = true;
            // resolution
            presetGroupes = CheckResolutionPresetGroup(profile, presetsection, presetGroupes);
            // sharpen & blur
            presetGroupes = CheckSharpenBlurPresetGroup(profile, presetsection, presetGroupes);
            // levels & thresholding
            presetGroupes = CheckLevelsAndThresholdingPresetGroup(profile, presetsection, presetGroupes);
            // rotation & mirror
            presetGroupes = CheckRotationAndMirrorPresetGroup(profile, presetsection, presetGroupes);
            // colors & palettes
            presetGroupes = CheckColorAndPalettePresetGroup(profile, presetsection, presetGroupes, presetfile);
            // advanced
            presetGroupes = CheckAdvancedPresetGroup(profile, presetsection, presetGroupes);
            var val3 = FastLoad.LoadSetting(profile, presetsection);
            // fastdata
            if (val3 != null)
                presetGroupes.FastLoad = true;
            return true;
        }

        /// <summary>
        /// The else-if chain stops at the first setting found. The stitch and speed-limit loops run
        /// only while Option is still false, so an Option flag already true on entry skips them.
        /// </summary>
        private PresetGroups CheckAdvancedPresetGroup(IReadOnlyProfile profile, string presetsection, PresetGroups groups)
        {
            object val;
            if (ALE.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (EHA.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (HighQuality.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (TopOffset.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (LeftOffset.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (BottomOffset.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (VerticalAdjustmentFactor.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (HorizontalAdjustmentFactor.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (SoftLoad.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (AutoPaperLoad.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (AutoPaperLoadDelay.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (StitchThin.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (StitchThick.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (FastLoad.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (EjectMethod.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (Enable16BitFromScannerToSws.LoadSetting(profile, presetsection) != null)
                groups.Option = true;
            else if (LightSource.LoadSetting(profile, presetsection) != null)
                groups.Option = true;

            // We check if Some value related to Advance Group was found in preset.
            if (!groups.Option)
            {
                // Any one stitch correction present is enough; the loop stops at the first.
                foreach (var correction in StitchCorrections)
                {
                    val = correction.LoadSetting(profile, presetsection);
                    if (val != null)
                    {
                        groups.Option = true;
                        break;
                    }
                }
            }
            if (!groups.Option)
            {
                // Checks every connection's speed limit, not only the current one.
                foreach (var speedLimit in ScanSpeedLimits.Values)
                {
                    val = speedLimit.LoadSetting(profile, presetsection);
                    if (val != null)
                    {
                        groups.Option = true;
                        break;
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// The color map file is checked only when none of the profile keys matched, and it counts
        /// only when it yields a non-null map.
        /// </summary>
        private PresetGroups CheckColorAndPalettePresetGroup(IReadOnlyProfile profile, string presetsection, PresetGroups groups, string presetfile)
        {
            if (Saturation.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (BalanceR.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (BalanceG.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (BalanceB.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (AutoIndexedColor.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else if (EnhanceGray.LoadSetting(profile, presetsection) != null)
                groups.ColorAndPalette = true;
            else
            {
                // Indexed Color Map
                string indexColorFile = presetfile + _sIndexColorPresetEnding;
                if (File.Exists(indexColorFile))
                {
                    var indexColorProp = new XmlProfileGalretiaIndexedColor(indexColorFile);
                    if (indexColorProp.IndexedColorMap != null)
                        groups.ColorAndPalette = true;
                }
            }
            return groups;
        }

        /// <summary>
        /// Any one of the five settings present marks the rotation and mirror group.
        /// </summary>
        private PresetGroups CheckRotationAndMirrorPresetGroup(IReadOnlyProfile profile, string presetsection, PresetGroups groups)
        {
            if (AutoAlign.LoadSetting(profile, presetsection) != null)
                groups.RotationAndMirror = true;
            else if (Align.LoadSetting(profile, presetsection) != null)
                groups.RotationAndMirror = true;
            else if (FixedRotation.LoadSetting(profile, presetsection) != null)
                groups.RotationAndMirror = true;
            else if (FillColor.LoadSetting(profile, presetsection) != null)
                groups.RotationAndMirror = true;
            else if (Mirror.LoadSetting(profile, presetsection) != null)
                groups.RotationAndMirror = true;

            return groups;
        }

        /// <summary>
        /// The first match among the listed settings marks the group; the rest are not read.
        /// </summary>
        private PresetGroups CheckLevelsAndThresholdingPresetGroup(IReadOnlyProfile profile, string presetsection, PresetGroups groups)
        {
            if (Gamma.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (Holefilling.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (Despeckle.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (EnhanceWhite.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (EnhanceBlack.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (AutoEnhanceWhite.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (AutoEnhanceBlack.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BwThreshold.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (WhitePoint.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BlackPoint.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (AutoWhitePoint.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (AutoBlackPoint.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (Brightness.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (Contrast.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (Invert.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BwAdaptiveLevel.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BwAdaptiveLevel2012.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;
            else if (BWAMethod.LoadSetting(profile, presetsection) != null)
                groups.LevelsAndThresholding = true;

            return groups;
        }

        /// <summary>
        /// Any one smoothing or unsharp setting present marks the sharpen and blur group.
        /// </summary>
        private PresetGroups CheckSharpenBlurPresetGroup(IReadOnlyProfile profile, string presetsection, PresetGroups groups)
        {
            if (Smoothen.LoadSetting(profile, presetsection) != null)
                groups.SharpenAndBlur = true;
            else if (UnsharpRadius.LoadSetting(profile, presetsection) != null)
                groups.SharpenAndBlur = true;
            else if (UnsharpIntensity.LoadSetting(profile, presetsection) != null)
                groups.SharpenAndBlur = true;
            else if (UnsharpThreshold.LoadSetting(profile, presetsection) != null)
                groups.SharpenAndBlur = true;

            return groups;
        }

        /// <summary>
        /// Either Resolution or ResolutionMethod present marks the resolution group.
        /// </summary>
        private PresetGroups CheckResolutionPresetGroup(IReadOnlyProfile profile, string presetsection, PresetGroups groups)
        {
            if (Resolution.LoadSetting(profile, presetsection) != null)
                groups.Resolution = true;
            else if (ResolutionMethod.LoadSetting(profile, presetsection) != null)
                groups.Resolution = true;
            return groups;
        }

        /// <summary>
        /// A missing section counts as valid. A missing scan mode counts as ALL. Any exception
        /// while reading or casting the mode makes the preset invalid. The mode must be in
        /// _scannerSpecs.ScanModes; for example, a preset with no mode is rejected for a scanner
        /// whose modes do not include ALL.
        /// </summary>
        public override bool CheckPresetValid(ref IReadOnlyProfile profile,
                                        string presetsection)
        {
            ScanModeType imagetype;

            if (!profile.GetSectionNames().Contains(presetsection))
                return true; // if there is no section, we always return true for checking this section

            try
            {
                object oimagetype;
                object val = ScanMode.LoadSetting(profile, presetsection, out oimagetype);
                if (val != null)
                    imagetype = (ScanModeType)oimagetype;
                else
                    imagetype = ScanModeType.ALL;
            }
            catch
            {
                return false;
            }

            // This comes after the profile read, so a malformed mode is rejected even before the
            // specs are checked.
            if (_scannerSpecs == null)
                return false; // presets must have been initialized before
            if (!_scannerSpecs.ScanModes.Contains(imagetype))
                return false;

            return true;
        }

        /// <summary>
        /// Runs after ResetParameters in Reset, so ranges are applied to the freshly reset values.
        /// </summary>
        private void SetRanges()
        {
            SetImageAdjustRanges();
            UpdateResolutionRange();
        }

        /// <summary>
        /// ScanMode defaults to ALL when the scanner supports it and to LINEART otherwise. The
        /// other defaults are then taken from the specs or from fixed values by the helpers below.
        /// </summary>
        private void SetDefaults()
        {
            if (_scannerSpecs != null && (_scannerSpecs.ScanModes.Contains(ScanModeType.ALL)))
                ScanMode.SetDefault(ScanModeType.ALL);
            else
                ScanMode.SetDefault(ScanModeType.LINEART);
            SetResolutionDefaults();
            SetImageAdjustDefaults();
            SetQualityDefaults();
            SetPaperLoadDefaults();
            SetOffsetDefaults();
            SetScanSpeedDefaults();
            SetStitchDefaults();
            EjectMethod.SetDefault(EjectMethodType.EJECTBACK);

            Enable16BitFromScannerToSws.SetDefault(OptimizeMethodType.SPEED);
        
        }

        /// <summary>
        /// ALE, EHA and HQ defaults come from the specs. The adjustment factors take the specs'
        /// default and range only when supported, except that the horizontal default is applied
        /// either way. LightSource defaults to LS_NORMAL.
        /// </summary>
        private void SetQualityDefaults()
        {
            ALE.SetDefault(_scannerSpecs.ALE.Default);
            EHA.SetDefault(_scannerSpecs.EHA.Default);
            HighQuality.SetDefault(_scannerSpecs.HQ.Default);
            if (_scannerSpecs.VerticalAdjustmentFactor.Supported)
            {
                VerticalAdjustmentFactor.SetDefault(_scannerSpecs.VerticalAdjustmentFactor.Default);
                VerticalAdjustmentFactor.SetRange(_scannerSpecs.VerticalAdjustmentFactor.Range);
            }
            HorizontalAdjustmentFactor.SetDefault(_scannerSpecs.HorizontalAdjustmentFactor.Default);
            if (_scannerSpecs != null && _scannerSpecs.HorizontalAdjustmentFactor.Supported)
                HorizontalAdjustmentFactor.SetRange(_scannerSpecs.HorizontalAdjustmentFactor.Range);

            LightSource.SetDefault(LightSourceType.LS_NORMAL);
        }

        /// <summary>
        /// A fixed default of 300; the range from UpdateResolutionRange is applied later, in
        /// SetRanges.
        /// </summary>
        private void SetResolutionDefaults()
        {
            ResolutionMethod.SetDefault(ResolutionMethodType.RESOLUTION_SINGLE);
            Resolution.SetDefault(300);
        }

        /// <summary>
        /// The auto-load delay gets the specs' default and range only when supported; otherwise it
        /// keeps its earlier ones.
        /// </summary>
        private void SetPaperLoadDefaults()
        {
            SoftLoad.SetDefault(_scannerSpecs.SoftLoad.Default);
            FastLoad.SetDefault(_scannerSpecs.FastLoad.Default);
            AutoPaperLoad.SetDefault(_scannerSpecs.AutoPaperLoad.Default);
            if (_scannerSpecs.AutoPaperLoadDelay.Supported)
            {
                AutoPaperLoadDelay.SetDefault(_scannerSpecs.AutoPaperLoadDelay.Default);
                AutoPaperLoadDelay.SetRange(_scannerSpecs.AutoPaperLoadDelay.Range);
            }
        }

        /// <summary>
        /// Every offset defaults to 0.0, and its raw range (min, max, increment) comes from the
        /// matching media-offset range of the specs.
        /// </summary>
        private void SetOffsetDefaults()
        { 
            TopOffset.SetDefault(0.0);
            if(_scannerSpecs!=null)
                TopOffset.SetRawRange(_scannerSpecs.TopMediaOffsetRange.Min, _scannerSpecs.TopMediaOffsetRange.Max, _scannerSpecs.TopMediaOffsetRange.Inc);
            LeftOffset.SetDefault(0.0);
            if (_scannerSpecs != null)
                LeftOffset.SetRawRange(_scannerSpecs.LeftMediaOffsetRange.Min, _scannerSpecs.LeftMediaOffsetRange.Max, _scannerSpecs.LeftMediaOffsetRange.Inc);
            BottomOffset.SetDefault(0.0);
            if (_scannerSpecs != null)
                BottomOffset.SetRawRange(_scannerSpecs.BottomMediaOffsetRange.Min, _scannerSpecs.BottomMediaOffsetRange.Max, _scannerSpecs.BottomMediaOffsetRange.Inc);
        }

        /// <summary>
        /// Only the entry for the scanner's connection gets the specs' default and range; a
        /// connection type not in the dictionary leaves all entries at their -1 default.
        /// </summary>
        private void SetScanSpeedDefaults()
        {
            if (!ScanSpeedLimits.ContainsKey(_scannerSpecs.Connection))
                return;
            if (_scannerSpecs != null)
            {
                ScanSpeedLimits[_scannerSpecs.Connection].SetDefault(_scannerSpecs.ScanSpeedLimitAbs.Default);
                ScanSpeedLimits[_scannerSpecs.Connection].SetRange(_scannerSpecs.ScanSpeedLimitAbs.Range);
            }
            else
                ScanSpeedLimits[_scannerSpecs.Connection].SetDefault(-1);

        }

        /// <summary>
        /// Index i of the specs' list sets default and range for StitchCorrections[i]; unsupported
        /// entries keep what they had. StitchThin and StitchThick always take the specs' defaults.
        /// </summary>
        private void SetStitchDefaults()
        {
            #region Stimpe Defaults
            for (var i = 0; i < _scannerSpecs.StitchCorrections.Count; ++i) // '<' is correct !
            {
                if (_scannerSpecs.StitchCorrections[i].Supported) 
                {
                    StitchCorrections[i].SetDefault(_scannerSpecs.StitchCorrections[i].Default);
                    StitchCorrections[i].SetRange(_scannerSpecs.StitchCorrections[i].Range);
                }
            }
            #endregion
            StitchThin.SetDefault(_scannerSpecs.StitchThin.Default);
            StitchThick.SetDefault(_scannerSpecs.StitchThick.Default);
        }

        /// <summary>
        /// Applies the base defaults first, then overrides some per camera technology. HD uses
        /// gamma 1.8, white point 200 and unsharp intensity 0. Otherwise gamma and white point
        /// depend on the color space (1 and 214 for LINEART, 2.2 and 232 for others), with unsharp
        /// intensity 3. Black point 0, radius 1.0 and threshold 0 are the same in both cases.
        /// </summary>
        protected override void SetImageAdjustDefaults()
        {
            base.SetImageAdjustDefaults();
            if (_scannerSpecs != null && _scannerSpecs.CameraTechnology == CameraTechnologyType.HD)
            {
                Gamma.SetDefault(1.8);
                WhitePoint.SetDefault(200);
                BlackPoint.SetDefault(0);

                UnsharpRadius.SetDefault(1.0);
                UnsharpIntensity.SetDefault(0);
                UnsharpThreshold.SetDefault(0);

            }
            else
            {
                // base default                
                if (_scannerSpecs.ColorSpace == ColorSpaceType.LINEART)
                    Gamma.SetDefault(1);
                else
                    Gamma.SetDefault(2.2);
                
                if (_scannerSpecs.ColorSpace == ColorSpaceType.LINEART)
                    WhitePoint.SetDefault(214);
                else
                    WhitePoint.SetDefault(232);

             BlackPoint.SetDefault(0);

                UnsharpRadius.SetDefault(1.0);
                UnsharpIntensity.SetDefault(3);
                UnsharpThreshold.SetDefault(0);
            }
        }

        /// <summary>
        /// Scanner is reset only while it has no valid list yet, so later resets keep the selected
        /// scanner. ScanMode is reset before ResolutionMethod and Resolution, matching the order in
        /// which their ranges depend on each other.
        /// </summary>
        private void ResetParameters(bool userReset)
        {
            if (Scanner.ValidEnums == null)
            {
                Scanner.Reset();
            }
            ScanMode.Reset();
            ResolutionMethod.Reset();
            Resolution.Reset();
            ResetImageAdjustParameters();
            ResetAdvancedScannerParameters(userReset);
        }

        /// <summary>
        /// userReset gates the offsets, and, only for a software scanner, the stitch corrections. A
        /// scanner switch, which uses Reset(false), therefore keeps their current values, while the
        /// other paper, quality and speed settings are always reset.
        /// </summary>
        private void ResetAdvancedScannerParameters(bool userReset)
        {
            SoftLoad.Reset();
            FastLoad.Reset();
            ALE.Reset();
            EHA.Reset();
            HighQuality.Reset();
            AutoPaperLoad.Reset();
            AutoPaperLoadDelay.Reset();
        
            if (userReset && _scannerSpecs.IsSoftwareScanner)
            {
                foreach (SettingRange<int> correctionvalue in StitchCorrections)
                    correctionvalue.Reset();
            }
            VerticalAdjustmentFactor.Reset();
            HorizontalAdjustmentFactor.Reset();
            if (userReset)
            {
                TopOffset.Reset();
                LeftOffset.Reset();
                BottomOffset.Reset();
            }
            EjectMethod.Reset();

            foreach (var scanspeedlimit in ScanSpeedLimits.Values)
                scanspeedlimit.Reset();
            StitchThin.Reset();
            StitchThick.Reset();

            Enable16BitFromScannerToSws.Reset();
            LightSource.Reset();
        }

        /// <summary>
        /// Guard flag for ForceNotifyParams.
        /// </summary>
        bool _bInForceNotify = false;
        /// <summary>
        /// Notifies the core settings first and then lets the base notify its own. The flag stops
        /// re-entry when a handler calls back here during the notifications.
        /// </summary>
        public override void ForceNotifyParams()
        {
            if (_bInForceNotify)
                return;
            _bInForceNotify = true;
            Scanner.ForceNotifyValueChanged();
            ScanMode.ForceNotifyValueChanged();
            ResolutionMethod.ForceNotifyValueChanged();
            Resolution.ForceNotifyValueChanged();
            IndexedColorMap.ForceNotifyValueChanged();
            base.ForceNotifyParams();
            _bInForceNotify = false;
        }

        /// <summary>
        /// A parameterless reset counts as a user reset, so offsets and stitch corrections are
        /// reset too.
        /// </summary>
        public override void Reset()
        {
            Reset(true);
        }

        /// <summary>
        /// Valid enum lists are refreshed from the specs first. SetDefaults then runs before
        /// ResetParameters, so the Reset calls there use the defaults just computed for the current
        /// scanner. Ranges are applied last.
        /// </summary>
        public void Reset(bool userReset)
        {
            UpdateScanModeValidEnums();
            UpdateResolutionMethodRange();
            UpdateEjectMethodValidEnums();
            UpdateOptimizeForValidEnums();
            SetDefaults();
            ResetParameters(userReset);
            SetRanges();
        }

        /// <summary>
        /// Resets the five settings whose defaults depend on the scanner, then force-notifies each
        /// so listeners refresh even when the value did not change.
        /// </summary>
        public void ResetScannerSpecific()
        {
            EjectMethod.Reset();
            ScanMode.Reset();
            WhitePoint.Reset();
            Gamma.Reset();
            UnsharpIntensity.Reset();
            EjectMethod.ForceNotifyValueChanged();
            ScanMode.ForceNotifyValueChanged();
            WhitePoint.ForceNotifyValueChanged();
            Gamma.ForceNotifyValueChanged();
            UnsharpIntensity.ForceNotifyValueChanged();

        }

        private void UpdateEjectMethodValidEnums()
        {
            EjectMethod.SetValidEnumsUnfiltered();
        }

        private void UpdateOptimizeForValidEnums()
        {
            Enable16BitFromScannerToSws.SetValidEnumsUnfiltered();
        }

        /// <summary>
        /// Without specs, the no-argument overload is used instead of the scanner's mode list.
        /// </summary>
        private void UpdateScanModeValidEnums()
        {
            if (_scannerSpecs != null)
                ScanMode.SetValidEnumsUnfiltered(_scannerSpecs.ScanModes);
            else
                ScanMode.SetValidEnumsUnfiltered();
        }

        // due to protection against useless changes 
        // all settings have to be loaded once on startup!
        public void LoadSettings(IReadOnlyProfile profile, bool bNotify, string presetfile, string indexedColorFile)
        {
            // Each step depends on the one before: the scan mode is pushed to the specs before the
            // method list is built, and each list or range is set before the matching value is
            // loaded.
            ScanMode.LoadSetting(profile, SectionSettings, bNotify);
            _scannerSpecs.CurrentScanMode = ScanMode.Value;
            UpdateResolutionMethodRange();
            ResolutionMethod.LoadSetting(profile, SectionSettings, bNotify);
            UpdateResolutionRange();
            Resolution.LoadSetting(profile, SectionSettings, bNotify);

            // The base loads its own settings after the core ones, in the same section.
            base.LoadSettings(profile, bNotify);

            // A negative loaded speed limit for the current connection falls back to that
            // connection's default.
            if (ScanSpeedLimits.ContainsKey(_scannerSpecs.Connection) && ScanSpeedLimits[_scannerSpecs.Connection].Value < 0)
                ScanSpeedLimits[_scannerSpecs.Connection].Reset();

            // The color map comes only from its own file; when the file is missing, the current
            // map stays.
            if (File.Exists(indexedColorFile))
            {
                var indexColorProp = new XmlProfileGalretiaIndexedColor(indexedColorFile);
                IndexedColorMap.Value = indexColorProp.IndexedColorMap;
            }
            // Stores the threshold in uninverted form, e.g. BwThreshold 100 with Invert set gives
            // 155, and without Invert gives 100.
            bwThresholdUncorrected = Invert.Value ? 255 - BwThreshold.Value : BwThreshold.Value;
            GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
        }

        /// <summary>
        /// Writes the core settings and the base settings to the profile section, then always
        /// writes the color map to its own file.
        /// </summary>
        public void SaveSettings(IProfile profile,
                                       string presetfile,
                                       string colorIndexFile)
        {
            ScanMode.SaveSetting(profile, SectionSettings);
            ResolutionMethod.SaveSetting(profile, SectionSettings);
            Resolution.SaveSetting(profile, SectionSettings);
            
            base.SaveSettings(profile);
            
            XmlProfileGalretiaIndexedColor.Save(colorIndexFile, IndexedColorMap.Value);
        }

        /// <summary>
        /// A missing directory is logged and returns false. The file is named after the scanner
        /// without its connection suffix, e.g. "Model (USB)" gives "dir/Model.xml", with the color
        /// map at "dir/Model.xml.ScanIndexColors.xml".
        /// </summary>
        public bool SettingsCurrentScannerLoad(bool notify,
            string directory)
        {
            if (!Directory.Exists(directory))
            {
                Log.WriteLine(Log.Level.IMPORTANT, string.Format(CultureInfo.InvariantCulture, "Directory does not exist {0}.", directory));
                return false;
            }
            string currentFile = Path.Combine(directory, (CurrentScannerWithoutConnection ?? string.Empty).Trim() + ".xml");
            string colorIndexFile = currentFile + indexColorSettingsFileEnding;
            return SettingsCurrentScannerLoad(notify, currentFile, colorIndexFile);
        }

        /// <summary>
        /// Returns false when no scanner is selected. A missing settings file is not an error:
        /// settings are reset to scanner defaults and true is returned. A file that fails to read
        /// is deleted along with its color map file, settings are reset, and false is returned.
        /// Notification happens only when notify is set.
        /// </summary>
        public bool SettingsCurrentScannerLoad(bool notify, string scannerSettingsFile,
            string indexedColorFile)
        {
            using (new LogRegion())
            {
                if (string.IsNullOrEmpty(CurrentScannerWithoutConnection))
                    return false;
                if (!File.Exists(scannerSettingsFile))
                {
                    Reset(false);
                    if (notify)
                    {
                        ForceNotifyParams();
                    }
                    return true;
                }

                // we need to set the culture to neutral for decimal numbers
                return Culture.DoNeutralCulture<bool>(() =>
                {
                    IReadOnlyProfile settingsProfile;
                    try
                    {
                        // Runs inside DoNeutralCulture so decimal numbers parse the same whatever
                        // the machine's culture is.
                        settingsProfile = new Xml(scannerSettingsFile);
                        var xmlSettings = settingsProfile as Xml;
                        // test reading - needed for better exception control
                        xmlSettings.GetSectionNames();
                        using (xmlSettings.Buffer(false))
                        {
                            LoadSettings(settingsProfile, notify, scannerSettingsFile, indexedColorFile);
                        }
                    }
                    catch
                    {
                        // The color map path is derived from the settings path here, not from
                        // indexedColorFile.
                        File.Delete(scannerSettingsFile);
                        var colorIndexFile = scannerSettingsFile + indexColorSettingsFileEnding;
                        if (File.Exists(colorIndexFile))
                        {
                            File.Delete(colorIndexFile);
                        }
                        Reset(false);
                        if (notify)
                        {
                            ForceNotifyParams();
                        }
                        return false;
                    }
                    return true;
                });
            }
        }

        /// <summary>
        /// A missing directory is only logged and nothing is saved. The file name is built the same
        /// way as in the loading overload, so a scanner's settings round-trip to the same file.
        /// </summary>
        public void SettingsCurrentScannerSave(string directory)
        {
            if(!Directory.Exists(directory))
            {
                Log.WriteLine(Log.Level.IMPORTANT, string.Format( CultureInfo.InvariantCulture, "Directory does not exist {0}.", directory));
                return;
            }

        	string currentFile = Path.Combine(directory, CurrentScannerWithoutConnection.Trim() +".xml");
        	string colorIndexFile = currentFile + indexColorSettingsFileEnding;
            SettingsCurrentScannerSave(currentFile, colorIndexFile);
        }

        /// <summary>
        /// Does nothing when no scanner is selected. Otherwise it writes under the neutral culture,
        /// matching the load path so decimal values read back the same.
        /// </summary>
        public void SettingsCurrentScannerSave(string scannerSettingsFile, string indexColorFile)
        {
            using (new LogRegion())
            {
                if (string.IsNullOrEmpty(CurrentScannerWithoutConnection))
                    return;
                Culture.DoNeutralCulture(() =>
                {
                    IProfile settingsProfile = new Xml(scannerSettingsFile);
                    using (((Xml)settingsProfile).Buffer(true))
                    {
                        SaveSettings(settingsProfile, scannerSettingsFile, indexColorFile);
                    }
                });
            }
        }

    }
}
