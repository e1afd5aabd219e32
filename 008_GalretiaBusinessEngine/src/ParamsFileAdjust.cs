/*
 * Holds the adjustable image-processing parameters for an input file, including scan mode, sharpen
 * and blur, levels, color balance, rotation and indexed palette, and moves them between profile
 * presets, the history list and listeners. The constructor creates the items, wires change
 * handlers, then calls Reset, which limits the allowed scan modes to what the file's native mode
 * permits and applies defaults and ranges. A scan mode change writes the new mode into the shared
 * input file specs, recomputes ranges and re-raises notifications. Two flags stop nested calls.
 * Presets are split in two: the profile section holds most values, and a separate XML file beside
 * the preset holds the indexed color map.
 */
using System.Collections.Generic;
using System.IO;
using AMS.Profile;
using Galretia.Shared;
using QuaveBex;
using IxnoRel.Properties;

namespace Galretia.BusinessEngine
{
    /// <summary>
    /// Parameter set for file input. Every item created here is registered with the base class
    /// through AddToAllParams.
    /// </summary>
    public class ParamsFileAdjust : ParamsAdjustBase
    {
        /// <summary>
        /// Suffix appended to a preset path to name the XML file that stores the indexed color map;
        /// for example "look.preset" becomes "look.preset.IndexColors.xml".
        /// </summary>
        private const string _sIndexColorPresetEnding = ".IndexColors.xml";
        /// <summary>
        /// Shared with the base class. ChangeScanMode writes CurrentScanMode into it, and Reset and
        /// CheckPresetValid read NativeScanMode and CanColor from it. Reset dereferences it without
        /// a check, so the constructor needs a non-null value.
        /// </summary>
        private GalretiaInputFileSpecs _inputFileSpecs;

        /// <summary>
        /// Reentrancy guard for ChangeScanMode. If the notifications it raises lead back into a
        /// ScanMode change, the nested call returns at once instead of recursing.
        /// </summary>
        private bool _bInChangeScanMode;
        /// <summary>
        /// Reentrancy guard for ForceNotifyParams, which ChangeScanMode calls while its own
        /// notifications may still be in flight.
        /// </summary>
        private bool _bInForceNotify;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParamsFileAdjust"/> class.
        /// </summary>
        /// <param name="inputFileSpecs">The input file specs.</param>
        /// <param name="detection">The detection results.</param>
        public ParamsFileAdjust(GalretiaInputFileSpecs inputFileSpecs, GalretiaDetectionResults detection)
            : base("FILE-", inputFileSpecs, detection)
        {
            UseHistory = true;
            _inputFileSpecs = inputFileSpecs;
            // The order matters. The handlers and Reset both use ScanMode and IndexedColorMap,
            // which exist only after CreateProperties has run.
            this.CreateProperties();
            this.AddPropertyEventHandlers();
            // Reset sets the valid scan modes from the file's native mode, then applies defaults,
            // parameter values and ranges.
            this.Reset();
        }

        /// <summary>
        /// Creates the properties.
        /// </summary>
        private void CreateProperties()
        {

            //image type
            this.AddToAllParams(ScanMode = ParamItemEnumSimple<SCANMODE>.CreateNew(PARAMETER_ID.FILE_MODE, PARAMETER_ID.FILE_MODE_IN_PRESET,true));

            //Image Adjustment
            this.AddToAllParams(Gamma = ParamItemRangeSimple<double>.CreateNew(PARAMETER_ID.FILE_GAMMA, PARAMETER_ID.FILE_GAMMA_IN_PRESET, true));
            // The three unsharp items share one in-preset ID, so they go into or out of a preset
            // together.
            this.AddToAllParams(UnsharpIntensity = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_UNSHARP_INTENSITY, PARAMETER_ID.FILE_UNSHARP_IN_PRESET, true));
            this.AddToAllParams(UnsharpRadius = ParamItemRangeSimple<double>.CreateNew(PARAMETER_ID.FILE_UNSHARP_RADIUS, PARAMETER_ID.FILE_UNSHARP_IN_PRESET, true));
            this.AddToAllParams(UnsharpThreshold = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_UNSHARP_THRESHOLD, PARAMETER_ID.FILE_UNSHARP_IN_PRESET, true));

            this.AddToAllParams(Smoothen = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_BLUR, PARAMETER_ID.FILE_BLUR_IN_PRESET, true));
            this.AddToAllParams(Despeckle = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_DESPECLE, PARAMETER_ID.FILE_DESPECLE_IN_PRESET, true));
            this.AddToAllParams(Holefilling = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_HOLEFILLING, PARAMETER_ID.FILE_HOLEFILLING_IN_PRESET, true));

            this.AddToAllParams(BwThreshold = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_THRESHOLD, PARAMETER_ID.FILE_THRESHOLD_IN_PRESET, true));
            this.AddToAllParams(BwAdaptiveLevel = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_LEVEL, PARAMETER_ID.FILE_LEVEL_IN_PRESET, true));
            // The six white and black point items are read-only variants and all share
            // FILE_BWPOINT_IN_PRESET.
            this.AddToAllParams(WhitePointR = ParamItemRangeSimpleReadOnly<int>.CreateNew(PARAMETER_ID.FILE_WHITEPOINTR, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));
            this.AddToAllParams(WhitePointG = ParamItemRangeSimpleReadOnly<int>.CreateNew(PARAMETER_ID.FILE_WHITEPOINTG, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));
            this.AddToAllParams(WhitePointB = ParamItemRangeSimpleReadOnly<int>.CreateNew(PARAMETER_ID.FILE_WHITEPOINTB, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));
            this.AddToAllParams(BlackPointR = ParamItemRangeSimpleReadOnly<int>.CreateNew(PARAMETER_ID.FILE_BLACKPOINTR, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));
            this.AddToAllParams(BlackPointG = ParamItemRangeSimpleReadOnly<int>.CreateNew(PARAMETER_ID.FILE_BLACKPOINTG, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));
            this.AddToAllParams(BlackPointB = ParamItemRangeSimpleReadOnly<int>.CreateNew(PARAMETER_ID.FILE_BLACKPOINTB, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));

            this.AddToAllParams(Saturation = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_SATURATION, PARAMETER_ID.FILE_SATURATION_IN_PRESET, true));
            // The three balance channels share one in-preset ID.
            this.AddToAllParams(BalanceR = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_BALANCER, PARAMETER_ID.FILE_BALANCE_IN_PRESET, true));
            this.AddToAllParams(BalanceG = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_BALANCEG, PARAMETER_ID.FILE_BALANCE_IN_PRESET, true));
            this.AddToAllParams(BalanceB = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_BALANCEB, PARAMETER_ID.FILE_BALANCE_IN_PRESET, true));

            this.AddToAllParams(Brightness = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_BRIGHTNESS, PARAMETER_ID.FILE_BRIGHTNESS_IN_PRESET, true));
            this.AddToAllParams(Contrast = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_CONTRAST, PARAMETER_ID.FILE_CONTRAST_IN_PRESET, true));


            this.AddToAllParams(Invert = ParamItemSimple<bool>.CreateNew(PARAMETER_ID.FILE_INVERT, PARAMETER_ID.FILE_INVERT_IN_PRESET, false));
            this.AddToAllParams(Mirror = ParamItemSimpleReadOnly<bool>.CreateNew(PARAMETER_ID.FILE_MIRROR, PARAMETER_ID.FILE_MIRROR_IN_PRESET, false));

            this.AddToAllParams(EnhanceGray = ParamItemSimple<bool>.CreateNew(PARAMETER_ID.FILE_ENHANCE_GRAY, PARAMETER_ID.FILE_ENHANCE_GRAY_IN_PRESET, false));
            this.AddToAllParams(EnhanceWhite = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_ENHANCE_WHITE, PARAMETER_ID.FILE_ENHANCE_WHITE_IN_PRESET, false));
            this.AddToAllParams(EnhanceBlack = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_ENHANCE_BLACK, PARAMETER_ID.FILE_ENHANCE_BLACK_IN_PRESET, false));
            this.AddToAllParams(AutoEnhanceWhite = ParamItemSimpleReadOnly<bool>.CreateNew(PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE, PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE_IN_PRESET, false));
            this.AddToAllParams(AutoEnhanceBlack = ParamItemSimpleReadOnly<bool>.CreateNew(PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK, PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK_IN_PRESET, false));

            this.AddToAllParams(AutoAlign = ParamItemSimpleReadOnly<bool>.CreateNew(PARAMETER_ID.FILE_AUTOALIGN, PARAMETER_ID.FILE_AUTOALIGN_IN_PRESET, false));
            this.AddToAllParams(Align = ParamItemRangeSimple<double>.CreateNew(PARAMETER_ID.FILE_ALIGN, PARAMETER_ID.FILE_ALIGN_IN_PRESET, false));

            this.AddToAllParams(FixedRotation = ParamItemEnumSimple<double>.CreateNew(PARAMETER_ID.FILE_FIXED_ROTATION, PARAMETER_ID.FILE_FIXED_ROTATION_IN_PRESET, false));
            this.AddToAllParams(FillColor = ParamItemSimple<int>.CreateNew(PARAMETER_ID.FILE_FILLCOLOR, PARAMETER_ID.FILE_FILLCOLOR_IN_PRESET, false));

            // The color map is left out of ParamsWithNullArg below. It is stored in the XML file
            // next to the preset, not in the profile section.
            this.AddToAllParams(IndexedColorMap = ParamItemSimple<GalretiaIndexedColorMap>.CreateNew(PARAMETER_ID.FILE_INDEXCOLOR_MAP, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));
            // This item and the next two share the color map's in-preset ID.
            this.AddToAllParams(IndexedColorShowInViewer = ParamItemSimple<bool>.CreateNew(PARAMETER_ID.FILE_INDEXCOLOR_SHOW_IN_VIEWER, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));
            this.AddToAllParams(AutoIndexedColor = ParamItemSimple<bool>.CreateNew(PARAMETER_ID.FILE_AUTO_INDEXCOLOR, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));
            // ParamsWithNullArg below lists every item except ScanMode and IndexedColorMap, which
            // are both handled on their own. LoadPresetToHistory iterates it, so a new item must
            // be added there too, and to CheckPresetGroups if it should mark a group.
            this.AddToAllParams(AutoIndexedWantedNumberOfColor = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.FILE_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));


            // Settings where we want to pass a null arg as we don't need it
            ParamsWithNullArg = new ISettingPersistance[]
                {
                    Smoothen,
                    UnsharpIntensity,
                    UnsharpRadius,
                    UnsharpThreshold,

                    Gamma,
                    Holefilling,
                    Despeckle,
                    BwThreshold,
                    BwAdaptiveLevel,

                    WhitePointR,
                    WhitePointG,
                    WhitePointB,
                    BlackPointR,
                    BlackPointG,
                    BlackPointB,

                    Saturation,
                    BalanceR,
                    BalanceG,
                    BalanceB,

                    Brightness,
                    Contrast,

                    EnhanceGray,
                    EnhanceWhite,
                    EnhanceBlack,
                    AutoEnhanceWhite,
                    AutoEnhanceBlack,

                    AutoAlign,
                    Align,

                    FixedRotation,
                    FillColor,

                    Invert,
                    Mirror,

                    IndexedColorShowInViewer,
                    AutoIndexedColor,
                    AutoIndexedWantedNumberOfColor,

                };

        }


        /// <summary>
        /// Changes the scan mode.
        /// </summary>
        private void ChangeScanMode()
        {
            // A nested call during a scan mode change is ignored.
            if (this._bInChangeScanMode)
                return;

            this._bInChangeScanMode = true;
            // The new mode is stored in the specs first, so anything in SetRanges or in the
            // listeners that reads the specs sees the new mode.
            this._inputFileSpecs.CurrentScanMode = ScanMode.Value;
            //set ranges of imageadjustments 
            SetRanges();
            //notify changed
            this.FireParamChanged(PARAMETER_ID.FILE_MODE, false);
            // This re-raises notifications for ScanMode, IndexedColorMap and then the base items,
            // so listeners refresh values whose ranges may have changed.
            this.ForceNotifyParams();
            this._bInChangeScanMode = false;
        }

        /// <summary>
        /// Adds the property event handlers.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            // The event arguments are ignored. Every ScanMode change goes through ChangeScanMode.
            ScanMode.ParamChanged += (a, e) => ChangeScanMode();
            // This relays a color map change to this object's listeners, keeping the map's own
            // parameter ID and forced flag.
            IndexedColorMap.ParamChanged += (sender, a) => FireParamChanged(a.paramId, a.bForced);

            // The base handlers are attached after the two local ones.
            base.AddPropertyEventHandlers();
        }
        /// <summary>
        /// Saves parameter settings into the specified profile
        /// </summary>
        /// <param name="profile">the profile object to use</param>
        /// <param name="sectionname">The section name.</param>
        /// <param name="presetfile">The presetfile.</param>
        /// <returns></returns>
        internal bool DoCreatePreset(ref IProfile profile, string sectionname, string presetfile)
        {
            // ScanMode is written here and only when its in-preset flag is on. The base call then
            // writes the section for the other items.
            ScanMode.SaveSettingIfInPreset(profile, sectionname);
            base.DoCreatePreset(ref profile, sectionname);
            string s = presetfile + _sIndexColorPresetEnding;
            // When the map is in the preset, it is written to the XML file. Otherwise any existing
            // file is deleted, because LoadPresetToHistory and CheckPresetGroups treat an existing
            // file as part of the preset.
            if (IndexedColorMap.InPreset)
                XmlProfileGalretiaIndexedColor.Save(s, IndexedColorMap.Value);
            else
            {
                //no colormap, delete from disk if exists
                if (File.Exists(s))
                    File.Delete(s);
            }
            // This returns true in every case; a failure in Save or Delete shows up only as an
            // exception.
            return true;
        }

        /// <summary>
        /// Deletes a custom preset
        /// </summary>
        internal static void DeleteCustomPreset(string presetfile)
        {
            //check color preset
            string s = presetfile + _sIndexColorPresetEnding;
            // Only the color map XML file is removed here; the profile section is not touched. The
            // method is static, so a preset can be deleted without an instance.
            if (File.Exists(s))
                File.Delete(s);
        }


        /// <summary>
        ///  Loads settings from the given profile section into this history
        /// </summary>
        /// <param name="profile">The profile object to use</param>
        /// <param name="presetsection">The section name</param>
        /// <param name="historyActions">The history actions.</param>
        /// <param name="presetfile">The presetfile.</param>
        /// <returns>
        /// true if all settings could be set into history, false otherwise
        /// </returns>
        internal bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions, string presetfile)
        {
            //Section does not exist?
            bool bExists = false;
            // A linear scan of the section names using ordinal, case-sensitive string equality.
            foreach (string s in profile.GetSectionNames())
            {
                if (s == presetsection)
                    bExists = true;
            }
            // A missing section counts as success, and nothing is added to history.
            if (!bExists)
                return true;

            //check scanmode, if nothing in ini, object not available
            object oScanMode = ScanMode.LoadSetting(profile, presetsection);
            // LoadSetting returns null when the profile has no scan mode value. ScanMode is queued
            // in history only when the preset actually contains it.
            if (oScanMode != null)
                ScanMode.LoadSettingToHistory(profile, presetsection, ref historyActions);

            // Each remaining item adds its own value to the shared history list. Only ScanMode is
            // checked for presence here.
            foreach (ISettingPersistance iSet in ParamsWithNullArg)
                iSet.LoadSettingToHistory(profile, presetsection, ref historyActions);


            string s1 = presetfile + _sIndexColorPresetEnding;
            // The color map comes only from the XML file next to the preset, never from the
            // profile section.
            if (File.Exists(s1))
            {
                XmlProfileGalretiaIndexedColor o = new XmlProfileGalretiaIndexedColor(s1);
                // The loaded map is queued as a history action like the profile values.
                IndexedColorMap.AddValueToHistory(o.IndexedColorMap, ref historyActions);
            }
            return true;
        }

        /// <summary>
        /// Checks what preset groups are part of a preset.
        /// </summary>
        /// <param name="profile">The ini file in which the request section is found.</param>
        /// <param name="presetsection">The requested ini section.</param>
        /// <param name="presetGroupes">The groups that preset contains.</param>
        /// <param name="presetfile">The presetfile.</param>
        /// <returns></returns>
        internal bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetsection, ref GalretiaPresets.presetGroupType presetGroupes, string presetfile)
        {
            // First check if preset settings are valid, the scanmode this is needed for
            // the Filter+ filter iterating over all available filters and checking if
            // there is a parameter in the preset
            bool checkResult = CheckPresetValid(ref profile, presetsection);
            // An invalid preset returns false before any group flag is touched.
            if (!checkResult) return false;

            // A stored scan mode marks the ImageType group.
            object oScanMode = ScanMode.LoadSetting(profile, presetsection);
            if (oScanMode != null)
                presetGroupes.ImageType = true;

            #region "   Sharpen and Blur   "
            // Sharpen and Blur
            if (Smoothen.LoadSetting(profile, presetsection) != null)
            {
                // Each group is an else-if chain that stops at the first item present in the
                // section. For example, if Smoothen is absent but UnsharpRadius is present, the
                // second probe sets the flag. Flags are only ever set to true, never cleared, so
                // values the caller passed in through ref stay as they were.
                presetGroupes.SharpenAndBlur = true;
            }
            else if (UnsharpRadius.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.SharpenAndBlur = true;
            }
            else if (UnsharpIntensity.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.SharpenAndBlur = true;
            }
            else if (UnsharpThreshold.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.SharpenAndBlur = true;
            }
            #endregion

            #region "   Levels and Thresholding   "
            // Levels and Thresholding
            if (Gamma.LoadSetting(profile, presetsection) != null)
            {
                // Brightness, Contrast, Invert, the enhance items and the black and white points
                // all count toward this group.
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (Holefilling.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (Despeckle.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (EnhanceWhite.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (EnhanceBlack.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (AutoEnhanceWhite.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (AutoEnhanceBlack.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (BwThreshold.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (WhitePointR.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (WhitePointG.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (WhitePointB.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (BlackPointR.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (BlackPointG.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (BlackPointB.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (Brightness.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (Contrast.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (Invert.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            else if (BwAdaptiveLevel.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.LevelsAndThresholding = true;
            }
            #endregion

            #region "   Rotation and Mirror "
            // Rotation and Mirror
            if (AutoAlign.LoadSetting(profile, presetsection) != null)
            {
                // FillColor and Mirror also count toward the rotation group.
                presetGroupes.RotationAndMirror = true; ;
            }
            else if (Align.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.RotationAndMirror = true;
            }
            else if (FixedRotation.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.RotationAndMirror = true;
            }
            else if (FillColor.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.RotationAndMirror = true;
            }
            else if (Mirror.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.RotationAndMirror = true; ;
            }
            #endregion

            #region "   Color and Palette   "
            // Color and Palette
            if (Saturation.LoadSetting(profile, presetsection) != null)
            {
                // EnhanceGray counts toward the color group. IndexedColorShowInViewer and
                // AutoIndexedWantedNumberOfColor are not probed, so on their own they never mark a
                // group.
                presetGroupes.ColorAndPalette = true;
            }
            else if (BalanceR.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.ColorAndPalette = true;
            }
            else if (BalanceG.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.ColorAndPalette = true;
            }
            else if (BalanceB.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.ColorAndPalette = true;
            }
            else if (AutoIndexedColor.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.ColorAndPalette = true;
            }
            else if (EnhanceGray.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.ColorAndPalette = true;
            }
            else
            {
                // The XML file is read only when none of the color keys above is present. It marks
                // the group only if the file exists and yields a non-null map.
                string s1 = presetfile + _sIndexColorPresetEnding;
                if (File.Exists(s1))
                {
                    XmlProfileGalretiaIndexedColor o = new XmlProfileGalretiaIndexedColor(s1);
                    if (o.IndexedColorMap != null)
                        presetGroupes.ColorAndPalette = true;
                }
            }
            #endregion
            // This returns true even when no group was found.
            return true;
        }

        /// <summary>
        /// Checks the preset valid. For testing if paramItems in preset are possible with actual DDP data
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="presetsection"></param>
        /// <returns></returns>
        public override bool CheckPresetValid(ref IReadOnlyProfile profile, string presetsection)
        {
            //Section does not exist?
            bool bExists = false;
            // The same ordinal section lookup as in LoadPresetToHistory.
            foreach (string s in profile.GetSectionNames())
            {
                if (s == presetsection)
                    bExists = true;
            }
            if (!bExists)
                return true;

            //check scanmode
            object oScanMode = ScanMode.LoadSetting(profile, presetsection);
            // A preset without a scan mode places no constraint on the input and counts as valid.
            if (oScanMode == null)
                return true;
            SCANMODE eScanmode;
            try
            {
                // This unboxing cast throws if LoadSetting returned any other type, and that case
                // is reported as invalid.
                eScanmode = (SCANMODE)oScanMode;
            }
            catch
            {
                return false;
            }
            // Without file specs no scan mode can be checked, so the preset is rejected.
            if(_inputFileSpecs == null)
                return false;
            // Both color modes need an input that can deliver color.
            if (eScanmode == SCANMODE.COLOR24BIT || eScanmode == SCANMODE.COLORINDEXED)
            {
                if (!_inputFileSpecs.CanColor)
                    return false;
            }
            if (eScanmode == SCANMODE.GRAYTONE)
            {
                // Gray needs a native mode other than none or adaptive black and white. For
                // example, a native BWADAPTIVE file with a GRAYTONE preset returns false.
                if (_inputFileSpecs.NativeScanMode == SCANMODE.SCANMODE_NONE || _inputFileSpecs.NativeScanMode == SCANMODE.BWADAPTIVE)
                    return false;
            }
            if (eScanmode == SCANMODE.BWADAPTIVE)
            {
                // Adaptive black and white is rejected only when the native mode is none.
                if (_inputFileSpecs.NativeScanMode == SCANMODE.SCANMODE_NONE)
                    return false;
            }
            // BWTHRESHOLD and any other mode fall through as valid.
            return true;
        }

        /// <summary>
        /// Sets the ranges of imageadjustment depending on scanmode
        /// </summary>
        private void SetRanges()
        {
            // This is the only step. It is kept separate so ChangeScanMode and Reset share one
            // entry point.
            SetImageAdjustRanges();
        }

        /// <summary>
        /// Sets the default values
        /// </summary>
        private void SetDefaults()
        {
            // The scan mode default is set before the image adjustment defaults. Reset then calls
            // ResetParameters, which applies them.
            this.ScanMode.SetDefault(SCANMODE.COLOR24BIT);
            SetImageAdjustDefaults();

        }

        /// <summary>
        /// Reset Parameters
        /// </summary>
        private void ResetParameters()
        {
            // This runs after SetDefaults inside Reset, so the item resets to the default just
            // set.
            ScanMode.Reset();

            ResetImageAdjustParameters();
        }


        public override void ForceNotifyParams()
        {
            // A nested call returns without notifying, so each item is notified once per outer
            // call.
            if (_bInForceNotify)
                return;
            _bInForceNotify = true;
            // The local items are notified before the base items, in the same order as in
            // ChangeScanMode.
            ScanMode.ForceNotifyValueChanged();
            IndexedColorMap.ForceNotifyValueChanged();
            base.ForceNotifyParams();
            _bInForceNotify = false;
        }

        /// <summary>
        /// This starts from every SCANMODE value and removes the modes the native mode cannot
        /// support. For example, a native GRAYTONE file keeps GRAYTONE, BWADAPTIVE, BWTHRESHOLD and
        /// SCANMODE_NONE but loses both color modes. SCANMODE_NONE is never removed.
        /// </summary>
        internal void Reset()
        {
            //we are resetting all first to avoid any setup issues
            IList<SCANMODE> validEnums = new List<SCANMODE>();
            foreach (SCANMODE e in System.Enum.GetValues(typeof(SCANMODE)))
                validEnums.Add(e);
            // Native COLOR24BIT, SCANMODE_NONE and any other value match no case and keep the full
            // list.
            switch (_inputFileSpecs.NativeScanMode)
            {
                case SCANMODE.GRAYTONE:
                    validEnums.Remove(SCANMODE.COLOR24BIT);
                    validEnums.Remove(SCANMODE.COLORINDEXED);
                    break;
                // An indexed color source keeps indexed color and both black and white modes, but
                // drops 24-bit color and gray.
                case SCANMODE.COLORINDEXED:
                    validEnums.Remove(SCANMODE.COLOR24BIT);
                    validEnums.Remove(SCANMODE.GRAYTONE);
                    break;
                // The two black and white native modes exclude each other, leaving only their own
                // mode and SCANMODE_NONE.
                case SCANMODE.BWADAPTIVE:
                    validEnums.Remove(SCANMODE.COLOR24BIT);
                    validEnums.Remove(SCANMODE.COLORINDEXED);
                    validEnums.Remove(SCANMODE.GRAYTONE);
                    validEnums.Remove(SCANMODE.BWTHRESHOLD);
                    break;
                case SCANMODE.BWTHRESHOLD:
                    validEnums.Remove(SCANMODE.COLOR24BIT);
                    validEnums.Remove(SCANMODE.COLORINDEXED);
                    validEnums.Remove(SCANMODE.GRAYTONE);
                    validEnums.Remove(SCANMODE.BWADAPTIVE);
                    break;
            }
            // The valid modes are set before the defaults, values and ranges that follow. The
            // steps run in that order: valid modes, defaults, reset values, then ranges.
            ScanMode.SetValidEnumsUnfiltered(validEnums);
            //set defaults depending on scanmode
            SetDefaults();
            //set parameter object's defaults
            ResetParameters();
            //set ranges
            SetRanges();
        }

        #region ISettingsPersistance
        /// <summary>
        /// An empty override. These values are persisted only through the preset methods above, not
        /// through general settings loading.
        /// </summary>
        internal override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
        {
            //Nothing to do here
        }

        /// <summary>
        /// An empty override, matching LoadSettings. Nothing is written to general settings.
        /// </summary>
        internal override void SaveSettings(IProfile profile)
        {
            //Nothing to do here
        }

        #endregion
    }
}
