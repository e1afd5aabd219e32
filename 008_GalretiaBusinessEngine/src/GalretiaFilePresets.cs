/*
 * Loads, saves, validates and scopes file-mode presets made of four parameter groups: image
 * adjust, original (input) settings, destination and preferences, all reached through
 * fileOperations. When a preset is loaded, each group first turns its stored section into history
 * actions. Actions for output position, size and scale are then dropped, and the first value seen
 * for each remaining action ID is recorded in presetIdValueDict. DoSetInputOutputPresetSettings
 * then reads the input and output geometry itself. It adds one combined INS_POS_SIZE action whose
 * do and undo handlers apply or restore that geometry with history recording switched off.
 */
using System;
using System.Collections.Generic;
using AMS.Profile;
using GalretiaLog;
using VelnoTia;

namespace Galretia.BusinessEngine
{
    public class GalretiaFilePresets : GalretiaPresets
    {
        /// <summary>
        /// Gives access to every parameter group, through the properties at the end of the class.
        /// It also supplies the input file width and the size policy used when a loaded preset's
        /// geometry is applied.
        /// </summary>
        private GalretiaFileOperations fileOperations;

        /// <summary>
        /// The base class receives the general operations, the file-mode preset preference and the
        /// presets file path; the logic object is kept for everything that touches file parameters.
        /// </summary>
        public GalretiaFilePresets(GalretiaFileOperations logic, GalretiaGeneralOperations generalOperations) : base(generalOperations, generalOperations.ThePreferenceParams.m_FileModePreset, IxnoRelPaths.PresetsFile)
        {
            fileOperations = logic;
        }

        /// <summary>
        /// Returns the stored input size method from "Original settings", or the current one when
        /// the profile holds none. A stored method missing from ValidEnums becomes AUTOLENGTH when
        /// AUTOLENGTH is allowed and the stored method is not AUTOWIDTH; otherwise it becomes
        /// FIXEDSIZE. For example, a stored AUTOWIDTH that is not valid becomes FIXEDSIZE. Only
        /// that FIXEDSIZE fallback skips the dictionary update; every other case passes the value
        /// exactly as loaded.
        /// </summary>
        private SIZEMETHOD LoadAndCorrectSMAfterIn(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
        {
            SIZEMETHOD smMethod = (SIZEMETHOD)OriginalParams.SizeMethod.Value;
            object oEnum = OriginalParams.SizeMethod.LoadSetting(profile, "Original settings");
            if (oEnum != null)
            {
                bool updateDictSm = true;
                smMethod = (SIZEMETHOD)oEnum;
                if (!OriginalParams.SizeMethod.ValidEnums.Contains(smMethod))
                {
                    if (SIZEMETHOD.AUTOWIDTH != smMethod &&
                        OriginalParams.SizeMethod.ValidEnums.Contains(SIZEMETHOD.AUTOLENGTH))
                    {
                        smMethod = SIZEMETHOD.AUTOLENGTH;
                    }
                    else
                    {
                        smMethod = SIZEMETHOD.FIXEDSIZE;
                        updateDictSm = false;
                    }
                }
                if (updateDictSm)
                    UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.SizeMethod.ParameterID, oEnum);
            }
            return smMethod;
        }

        /// <summary>
        /// The profile holds the length in 1/1200 inch. Only a positive stored value is converted
        /// to current units and recorded, so a stored 12000 becomes 10 inches in current units. A
        /// missing, zero or negative entry keeps the current length.
        /// </summary>
        private double LoadAndCorrectL(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
        {
            double l = OriginalParams.Length.Value;
            object oL = OriginalParams.Length.LoadSetting(profile, "Original settings");
            if (oL != null && (double)oL > 0)
            {
                l = GalretiaUnits.ConvertToCurrent((double)oL, GalretiaUnits.unitType.inchDiv1200);
                UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.Length.ParameterID, l);
            }
            return l;
        }

        /// <summary>
        /// Follows the same rules as the length: a stored offset of 0 or less leaves the current Y
        /// offset in place and records nothing.
        /// </summary>
        private double LoadAndCorrectY(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
        {
            double y = OriginalParams.YOffset.Value;
            object oY = OriginalParams.YOffset.LoadSetting(profile, "Original settings");
            if (oY != null && (double)oY > 0)
            {
                y = GalretiaUnits.ConvertToCurrent((double)oY, GalretiaUnits.unitType.inchDiv1200);
                UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.YOffset.ParameterID, y);
            }
            return y;
        }
        
        /// <summary>
        /// After conversion, a width above 10000 cm is replaced by maxW, which the caller sets to
        /// the input file width. The corrected width, not the stored one, is what gets recorded.
        /// </summary>
        private double LoadAndCorrectW(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict, double maxW)
        {
            double w = OriginalParams.Width.Value;
            object oW = OriginalParams.Width.LoadSetting(profile, "Original settings");
            if (oW != null && (double)oW > 0)
            {
                
                w = GalretiaUnits.ConvertToCurrent((double)oW, GalretiaUnits.unitType.inchDiv1200);
                if (w > GalretiaUnits.ConvertToCurrent(10000, GalretiaUnits.unitType.cm))
                {
                    w = maxW;
                }
                UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.Width.ParameterID, w);
            }
            return w;
        }

        /// <summary>
        /// A positive stored offset is converted, but the dictionary is only updated when w + x is
        /// above 10000 cm. In that case the area is centred on maxW: with maxW 40 and w 30, x
        /// becomes (40 - 30) / 2 = 5.
        /// </summary>
        private double LoadAndCorrectX(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict, double w, double maxW)
        {
            double x = OriginalParams.XOffset.Value;
            object oX = OriginalParams.XOffset.LoadSetting(profile, "Original settings");
            if (oX != null && (double) oX > 0)
            {
                x = GalretiaUnits.ConvertToCurrent((double) oX, GalretiaUnits.unitType.inchDiv1200);
            }
            if(w + x > GalretiaUnits.ConvertToCurrent(10000, GalretiaUnits.unitType.cm))
            {
                x = (maxW - w)/2;
                UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.XOffset.ParameterID, x);
            }

            return x;
        }

        /// <summary>
        /// Reads the output size method, scale and geometry from "Destination settings" and
        /// snapshots the current values for undo. It then appends one history action that applies
        /// the loaded input and output geometry together. It always returns true.
        /// </summary>
        internal bool DoSetInputOutputPresetSettings(ref IReadOnlyProfile profile, ref List<HistoryAction> historyActions, ref Dictionary<int, object> presetIdValueDict)
        {
            double scaleOut;
            double wOut;
            double lOut;
            double xOut;
            double yOut;
            LoadAndCorrectSMAfterIn(ref profile, ref presetIdValueDict);
            object oEnum = FileDestinationParams.OutputSizeMethod.LoadSetting(profile, "Destination settings");
            // smBeforeOut keeps the current method for the undo handler; smAfterOut takes the
            // stored method when there is one.
            SIZEMETHOD smBeforeOut = FileDestinationParams.OutputSizeMethod.Value;
            SIZEMETHOD smAfterOut = smBeforeOut;
            if (oEnum != null)
            {
                // An entry that already exists for this ID is left as it is. The check also avoids
                // the exception Dictionary.Add throws on a duplicate key.
                if (!presetIdValueDict.ContainsKey((int)FileDestinationParams.OutputSizeMethod.ParameterID))
                {
                    presetIdValueDict.Add((int)FileDestinationParams.OutputSizeMethod.ParameterID, oEnum);
                }
                smAfterOut = (SIZEMETHOD)oEnum;
            }

            // These snapshots are taken before anything is applied, and the undo handler restores
            // exactly these values.
            double orgL = OriginalParams.Length.Value;
            double orgY = OriginalParams.YOffset.Value;
            double orgW = OriginalParams.Width.Value;
            double orgX = OriginalParams.XOffset.Value;
            double orgSO = FileDestinationParams.OutputScale.Value;
            double orgWO = FileDestinationParams.OutputWidth.Value;
            double orgLO = FileDestinationParams.OutputLength.Value;
            double orgXO = FileDestinationParams.OutputXOffset.Value;
            double orgYO = FileDestinationParams.OutputYOffset.Value;

            scaleOut = orgSO;
            wOut = orgWO;
            lOut = orgLO;
            xOut = orgXO;
            yOut = orgYO;

            // A stored output scale forces AUTOSIZE whatever size method was stored. The
            // dictionary gets the scale clamped to OutputScale.Max, so a stored 500 with a Max of
            // 400 records 400.
            oEnum = FileDestinationParams.OutputScale.LoadSetting(profile, "Destination settings");
            if (oEnum != null)
            {
                double t = (double) oEnum;
                if (t > FileDestinationParams.OutputScale.Max)
                {
                    t = FileDestinationParams.OutputScale.Max;
                }
                if (!presetIdValueDict.ContainsKey((int) FileDestinationParams.OutputScale.ParameterID))
                {
                    presetIdValueDict.Add((int) FileDestinationParams.OutputScale.ParameterID, t);
                }
                scaleOut = (double) oEnum;
                smAfterOut = SIZEMETHOD.AUTOSIZE;
            }

            // The output length, offsets and width are read only when the result is not AUTOSIZE.
            // A missing entry keeps its snapshot value.
            if (SIZEMETHOD.AUTOSIZE != smAfterOut)
            {
                object oL = FileDestinationParams.OutputLength.LoadSetting(profile, "Destination settings");
                if (oL != null)
                {
                    // Unlike the input values, zero and negative stored output values are
                    // converted and used, from 1/1200 inch to the current units.
                    lOut = GalretiaUnits.Convert((double) oL, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
                    if (!presetIdValueDict.ContainsKey((int) FileDestinationParams.OutputLength.ParameterID))
                    {
                        presetIdValueDict.Add((int) FileDestinationParams.OutputLength.ParameterID, lOut);
                    }
                }

                object oY = FileDestinationParams.OutputYOffset.LoadSetting(profile, "Destination settings");
                if (oY != null)
                {
                    yOut = GalretiaUnits.Convert((double) oY, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
                    if (!presetIdValueDict.ContainsKey((int) FileDestinationParams.OutputYOffset.ParameterID))
                    {
                        presetIdValueDict.Add((int) FileDestinationParams.OutputYOffset.ParameterID, yOut);
                    }
                }

                object oW = FileDestinationParams.OutputWidth.LoadSetting(profile, "Destination settings");
                if (oW != null)
                {
                    wOut = GalretiaUnits.Convert((double) oW, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
                    if (!presetIdValueDict.ContainsKey((int) FileDestinationParams.OutputWidth.ParameterID))
                    {
                        presetIdValueDict.Add((int) FileDestinationParams.OutputWidth.ParameterID, wOut);
                    }
                }

                object oX = FileDestinationParams.OutputXOffset.LoadSetting(profile, "Destination settings");
                if (oX != null)
                {
                    xOut = GalretiaUnits.Convert((double) oX, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
                    if (!presetIdValueDict.ContainsKey((int) FileDestinationParams.OutputXOffset.ParameterID))
                    {
                        presetIdValueDict.Add((int) FileDestinationParams.OutputXOffset.ParameterID, xOut);
                    }
                }
            }

            // The input geometry is loaded after the output settings and corrected against the
            // input file's width.
            CallbackBasedHistoryAction historyAction = new CallbackBasedHistoryAction((int) PARAMETER_ID.INS_POS_SIZE);
            double l = LoadAndCorrectL(ref profile, ref presetIdValueDict);
            double y = LoadAndCorrectY(ref profile, ref presetIdValueDict);
            double w = LoadAndCorrectW(ref profile, ref presetIdValueDict, fileOperations.InputFileSpecs.Width);
            // The X offset is centred using the already corrected width, so the width has to be
            // loaded first.
            double x = LoadAndCorrectX(ref profile, ref presetIdValueDict, w, fileOperations.InputFileSpecs.Width);
            // History is switched off while applying, so the size policy calls add no history
            // entries of their own; the earlier state is then restored. The scale is applied
            // before the input size, and a fixed output size after it. Other methods change only
            // the input size.
            historyAction.DoCmdHandler += delegate
                {
                    bool historyEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
                    HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;
                    if (smAfterOut == SIZEMETHOD.AUTOSIZE)
                    {
                        fileOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(scaleOut);
                    }

                    fileOperations.InputOutputSizePolicy.ChangeInputSize(x, y, w, l);

                    if (smAfterOut == SIZEMETHOD.FIXEDSIZE)
                    {
                        fileOperations.InputOutputSizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
                    }
                    HistoryActionManager.TheHistoryActionManager.HistoryEnabled = historyEnabled;
                    return true;
                };
            // Undo restores the input size first, then the output scale or fixed output size
            // according to the method in force before loading.
            historyAction.UndoCmdHandler += delegate
                {
                    bool historyEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
                    HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

                    fileOperations.InputOutputSizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);

                    if (smBeforeOut == SIZEMETHOD.AUTOSIZE)
                    {
                        fileOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(orgSO);
                    }
                    if (smBeforeOut == SIZEMETHOD.FIXEDSIZE)
                    {
                        fileOperations.InputOutputSizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
                    }
                    HistoryActionManager.TheHistoryActionManager.HistoryEnabled = historyEnabled;
                    return true;
                };
            // The combined action goes after the per-group actions that were already collected.
            historyActions.Add(historyAction);
            return true;
        }

        /// <summary>
        /// Loads the groups in this order: adjust, original, preferences, destination. A failure is
        /// only logged, and loading goes on with the next group.
        /// </summary>
        protected override void LoadPresetToHistory(ref IReadOnlyProfile prof, ref List<HistoryAction> historyActions, string file, ref Dictionary<int, object> presetIdValueDict)
        {
            bool result = true;
            result = FileAdjustParams.LoadPresetToHistory(ref prof, "Image adjust settings", ref historyActions, file);
            Log.WriteLineIf(!result, Log.Level.Error, "Error during FileAdjustParams.LoadPresetToHistory");
            result = OriginalParams.LoadPresetToHistory(ref prof, "Original settings", ref historyActions);
            Log.WriteLineIf(!result, Log.Level.Error, "Error during FileOriginalParams.LoadPresetToHistory");
            result = Preferences.LoadPresetToHistory(ref prof, strPreferenceSettings, ref historyActions);
            Log.WriteLineIf(!result, Log.Level.Error, "Error during Preferences.LoadPresetToHistory");

            FileAdjustParams.ScanMode.LoadSetting(prof, "Image adjust settings");
            result = FileDestinationParams.LoadPresetToHistory(ref prof, "Destination settings",
                                                               ref historyActions);
            Log.WriteLineIf(!result, Log.Level.Error,
                            "Error during FileDestinationParams.LoadPresetToHistory");
            
            // The output position, size and scale actions are removed because the combined action
            // added below handles them together.
            historyActions.RemoveAll(ExcludeFromActions);
            // Only the first value for each ID is recorded, and later actions with the same ID are
            // ignored.
            foreach (HistoryAction ha in historyActions)
            {
                if (!presetIdValueDict.ContainsKey(ha.ID))
                {
                    presetIdValueDict.Add(ha.ID, ha.ValueObject());
                }
            }
            // This runs last, so values already recorded from the group actions win over its
            // guarded additions.
            DoSetInputOutputPresetSettings(ref prof, ref historyActions, ref presetIdValueDict);
        }

        /// <summary>
        /// Used as the RemoveAll predicate: it returns true for the six output geometry and scale
        /// IDs and false for everything else.
        /// </summary>
        private static bool ExcludeFromActions(HistoryAction hs)
        {
            switch (hs.ID)
            {
                case (int)PARAMETER_ID.OUT_POS_SIZE:
                case (int)PARAMETER_ID.OUT_POS_LENGTH:
                case (int)PARAMETER_ID.OUT_POS_WIDTH:
                case (int)PARAMETER_ID.OUT_POS_XOFFSET:
                case (int)PARAMETER_ID.OUT_POS_YOFFSET:
                case (int)PARAMETER_ID.OUTPUT_SCALE:
                    return true;
                default:
                    return false;
            }
        }

        protected override PARAMETER_ID PresetId { get { return PARAMETER_ID.FILE_PRESET; } }

        /// <summary>
        /// Writes the sections in the order adjust, original, destination, preferences and stops at
        /// the first one that returns false. That result is what the method returns.
        /// </summary>
        protected override bool DoCreatePreset(ref IProfile prof, String file)
        {
            bool result = FileAdjustParams.DoCreatePreset(ref prof, "Image adjust settings", file);
            if (result)
            {
                result = OriginalParams.DoCreatePreset(ref prof, "Original settings");
            }
            if (result)
            {
                result = FileDestinationParams.DoCreatePreset(ref prof, "Destination settings");
            }
            if (result)
            {
                result = Preferences.DoCreatePreset(ref prof, strPreferenceSettings);
            }
            return result;
        }

        /// <summary>
        /// Sets, for each parameter, whether it takes part in a preset, based on the selected
        /// groups; preference parameters are always left out.
        /// </summary>
        protected override void DoApplyPresetGroups(presetGroupType presetGroups)
        {
            DoApplyOriginalParamsPresetGroup(presetGroups);
            DoApplyAdjustParamsPresetGroup(presetGroups);
            DoApplyDestinationParamsPresetGroup(presetGroups);
            DoApplyPreferenceParamsPresetGroup();
        }

        /// <summary>
        /// All six input size parameters follow the single InputSize group flag.
        /// </summary>
        protected void DoApplyOriginalParamsPresetGroup(presetGroupType presetGroups)
        {
            OriginalParams.Length.InPreset = presetGroups.InputSize;
            OriginalParams.OverSize.InPreset = presetGroups.InputSize;
            OriginalParams.SizeMethod.InPreset = presetGroups.InputSize;
            OriginalParams.Width.InPreset = presetGroups.InputSize;
            OriginalParams.XOffset.InPreset = presetGroups.InputSize;
            OriginalParams.YOffset.InPreset = presetGroups.InputSize;
        }

        /// <summary>
        /// These preferences are never part of a file preset, whatever groups are selected.
        /// </summary>
        protected void DoApplyPreferenceParamsPresetGroup()
        {
            Preferences.AutoScanLength.InPreset = false;
            Preferences.DataManagerCacheLocation.InPreset = false;
            Preferences.FileDataManagerMemoryLimit.InPreset = false;
            Preferences.PrescanResolution.InPreset = false;
            Preferences.ShowPaperSeriesAnsi.InPreset = false;
            Preferences.ShowPaperSeriesArch.InPreset = false;
            Preferences.ShowPaperSeriesIsoA.InPreset = false;
            Preferences.ShowPaperSeriesIsoB.InPreset = false;
            Preferences.ShowPaperSeriesGeneric.InPreset = false;
            Preferences.Units.InPreset = false;
        }

        /// <summary>
        /// EnhanceBlack, EnhanceWhite and Align count as preset members only while their Auto
        /// counterpart is currently off. These flags therefore depend on the Auto values at the
        /// moment this runs.
        /// </summary>
        protected void DoApplyAdjustParamsPresetGroup(presetGroupType presetGroups)
        {
            FileAdjustParams.AutoAlign.InPreset = presetGroups.RotationAndMirror;
            FileAdjustParams.BalanceR.InPreset = presetGroups.ColorAndPalette;
            FileAdjustParams.BalanceG.InPreset = presetGroups.ColorAndPalette;
            FileAdjustParams.BalanceB.InPreset = presetGroups.ColorAndPalette;
            FileAdjustParams.BlackPointR.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.BlackPointG.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.BlackPointB.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.Smoothen.InPreset = presetGroups.SharpenAndBlur;
            FileAdjustParams.Brightness.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.Contrast.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.Despeckle.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.AutoEnhanceBlack.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.EnhanceBlack.InPreset = !FileAdjustParams.AutoEnhanceBlack.Value && presetGroups.LevelsAndThresholding;
            FileAdjustParams.EnhanceGray.InPreset = presetGroups.ColorAndPalette;
            FileAdjustParams.AutoEnhanceWhite.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.EnhanceWhite.InPreset = !FileAdjustParams.AutoEnhanceWhite.Value && presetGroups.LevelsAndThresholding;
            FileAdjustParams.FillColor.InPreset = presetGroups.RotationAndMirror;
            FileAdjustParams.Gamma.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.Holefilling.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.IndexedColorMap.InPreset = presetGroups.ColorAndPalette;
            FileAdjustParams.Mirror.InPreset = presetGroups.RotationAndMirror;
            FileAdjustParams.BwAdaptiveLevel.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.Align.InPreset = !FileAdjustParams.AutoAlign.Value && presetGroups.RotationAndMirror;
            FileAdjustParams.FixedRotation.InPreset = presetGroups.RotationAndMirror;
            FileAdjustParams.Saturation.InPreset = presetGroups.ColorAndPalette;
            FileAdjustParams.ScanMode.InPreset = presetGroups.ImageType;
            FileAdjustParams.BwThreshold.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.WhitePointR.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.WhitePointG.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.WhitePointB.InPreset = presetGroups.LevelsAndThresholding;
            FileAdjustParams.UnsharpIntensity.InPreset = presetGroups.SharpenAndBlur;
            FileAdjustParams.UnsharpRadius.InPreset = presetGroups.SharpenAndBlur;
            FileAdjustParams.UnsharpThreshold.InPreset = presetGroups.SharpenAndBlur;
        }

        /// <summary>
        /// The output length, width, offsets and size method are always left out; only OutputScale
        /// follows the Resize group.
        /// </summary>
        protected void DoApplyDestinationParamsPresetGroup(presetGroupType presetGroups)
        {
            FileDestinationParams.FileDestination.InPreset = presetGroups.FileDestination;
            FileDestinationParams.FileFormat.InPreset = presetGroups.FileName;
            FileDestinationParams.FileName.InPreset = presetGroups.FileName;
            FileDestinationParams.FilePath.InPreset = presetGroups.FileName;
            FileDestinationParams.InheritFilename.InPreset = presetGroups.FileName;
            FileDestinationParams.IfFileExists.InPreset = presetGroups.Options;
            FileDestinationParams.FileIccFile.InPreset = presetGroups.Options;
            FileDestinationParams.NumPrintCopies.InPreset = presetGroups.Copies;
            FileDestinationParams.OutputScale.InPreset = presetGroups.Resize;
            FileDestinationParams.OutputLength.InPreset = false;
            FileDestinationParams.OutputWidth.InPreset = false;
            FileDestinationParams.OutputXOffset.InPreset = false;
            FileDestinationParams.OutputYOffset.InPreset = false;
            FileDestinationParams.OutputSizeMethod.InPreset = false;
            FileDestinationParams.PrinterName.InPreset = presetGroups.Printer;
            FileDestinationParams.PrintColorManagementMode.InPreset = presetGroups.ColorManagement;
            FileDestinationParams.PrintICCProfileDestination.InPreset = presetGroups.ColorManagement;
            FileDestinationParams.PrintICCFileSource.InPreset = presetGroups.ColorManagement;
            FileDestinationParams.PrintICCRenderIntent.InPreset = presetGroups.ColorManagement;
            FileDestinationParams.PrintPaperSource.InPreset = presetGroups.MediaSource;
            FileDestinationParams.PrintQuality.InPreset = presetGroups.Quality;
        }

        protected override void DoDeleteCustomPreset(string file)
        {
            ParamsFileAdjust.DeleteCustomPreset(file);
        }

        /// <summary>
        /// All three checks run before they are combined, so each group gets checked. The
        /// preferences check runs too, but its result does not affect validity.
        /// </summary>
        protected override bool IsPresetValid(ref IReadOnlyProfile prof)
        {
            bool result1 = FileAdjustParams.CheckPresetValid(ref prof, "Image adjust settings");
            bool result2 = OriginalParams.CheckPresetValid(ref prof, "Original settings");
            bool result3 = FileDestinationParams.CheckPresetValid(ref prof, "Destination settings");
            Preferences.CheckPresetValid(ref prof, strPreferenceSettings);
            return result1 && result2 && result3;
        }

        /// <summary>
        /// These properties resolve through fileOperations on every access and are not cached.
        /// </summary>
        protected ParamsOriginal OriginalParams { get { return fileOperations.TheOriginalParams; } }
        protected ParamsPreferences Preferences { get { return fileOperations.GeneralOperations.ThePreferenceParams; } }
        protected ParamsFileAdjust FileAdjustParams { get { return fileOperations.TheFileAdjustParams; } }
        protected ParamsDestination FileDestinationParams { get { return fileOperations.TheDestinationParams; } }
    }
}
