/*
 * Loads scan presets from a profile into a list of undoable history actions, and writes the
 * current scan, original, destination, printer, custom and accounting settings back out as a
 * preset. On load, each settings group adds its own actions. Actions for output scale, size
 * method, width, length and offsets are then dropped. DoSetInputOutputPresetSettings replaces them
 * with one combined action that applies input size, input size method and output size together.
 * Along the way, presetIdValueDict collects the value each parameter ID will take. The DoApply
 * methods mark which individual settings belong to a preset according to the chosen PresetGroups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using AMS.Profile;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using GalretiaLog;

namespace IxnoRel.Settings.Preset
{
    /// <summary>
    /// Preset handler for scanning. It reads and writes the sections "Image adjust settings",
    /// "Original settings" and "Destination settings", plus the custom and accounting sections
    /// named by the base class fields. The printer settings share the "Destination settings"
    /// section.
    /// </summary>
    public class GalretiaScanPresets : GalretiaPresets
    {
        public GalretiaScanPresets(PresetSetup settings) : base(settings)
        {
        }
        #region preset functions
        /// <summary>
        /// Reads the input size method from the profile and returns a method that ValidEnums
        /// accepts. If the profile has no value, the current method is returned and nothing is
        /// recorded. An invalid value other than AUTOWIDTH becomes AUTOLENGTH when AUTOLENGTH is
        /// valid. Every other invalid case falls back to FIXEDSIZE.
        /// </summary>
        private SizeMethodType LoadAndCorrectSMAfterIn(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict)
        {
            var smAfterIn = Setup.OriginalSettings.SizeMethod.Value;
            var smAfterInTry = Setup.OriginalSettings.SizeMethod.LoadSetting(profile, "Original settings");
            if (smAfterInTry != null)
            {
                // Stays true unless the FIXEDSIZE fallback is taken. In that case no entry is
                // written to presetIdValueDict for the size method.
                var correct = true;
                smAfterIn = (SizeMethodType)smAfterInTry;
                if (!Setup.OriginalSettings.SizeMethod.ValidEnums.Contains(smAfterIn))
                {
                    if (smAfterIn != SizeMethodType.AUTOWIDTH && Setup.OriginalSettings.SizeMethod.ValidEnums.Contains(SizeMethodType.AUTOLENGTH))
                    {
                        smAfterIn = SizeMethodType.AUTOLENGTH;
                    }
                    else
                    {
                        smAfterIn = SizeMethodType.FIXEDSIZE;
                        correct = false;
                    }
                }
                if (correct)
                {
                    // The entry records smAfterInTry, the value as read from the profile, rather
                    // than the corrected smAfterIn.
                    UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.SizeMethod.ParameterID, smAfterInTry);
                }
            }
            return smAfterIn;
        }
        /// <summary>
        /// Returns the input length in current units. A profile value is used only when present and
        /// greater than zero. Missing, zero or negative values keep the current length and record
        /// nothing.
        /// </summary>
        private double LoadAndCorrectL(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict)
        {
            var l = Setup.OriginalSettings.Length.Value;
            var lTry = Setup.OriginalSettings.Length.LoadSetting(profile, "Original settings");
            if (lTry != null && (double)lTry > 0)
            {
                // Profile lengths are stored in millimetres. The converted value, not the raw
                // millimetres, goes into presetIdValueDict.
                l = GalretiaUnits.Scan.ConvertToCurrent((double)lTry, unitType.mm);
                UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.Length.ParameterID, l);
            }
            return l;
        }
        /// <summary>
        /// Same rule as LoadAndCorrectL, applied to the input Y offset. A stored offset of zero is
        /// treated like a missing one, so the current Y offset stays.
        /// </summary>
        private double LoadAndCorrectY(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict)
        {
            var y = Setup.OriginalSettings.YOffset.Value;
            var yTry = Setup.OriginalSettings.YOffset.LoadSetting(profile, "Original settings");
            if (yTry != null && (double)yTry > 0)
            {
                y = GalretiaUnits.Scan.ConvertToCurrent((double)yTry /*mm*/, unitType.mm);
                UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.YOffset.ParameterID, y);
            }
            return y;
        }
        /// <summary>
        /// Returns the input width in current units. The maxW argument is only used when the loaded
        /// width is implausibly large.
        /// </summary>
        private double LoadAndCorrectW(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict, double maxW)
        {
            var w = Setup.OriginalSettings.Width.Value;
            var wTry = Setup.OriginalSettings.Width.LoadSetting(profile, "Original settings");
            if (wTry != null && (double)wTry > 0)
            {
                w = GalretiaUnits.Scan.ConvertToCurrent((double)wTry /*mm*/, unitType.mm);
                // The limit is 10000 inches expressed in current units. A width above it is
                // replaced by maxW, the scanner's maximum width passed in by the caller. The
                // replaced value is also what gets recorded.
                if (w > GalretiaUnits.Scan.ConvertToCurrent(10000, unitType.inch))
                {
                    w = maxW;
                }
                UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.Width.ParameterID, w);
            }
            return w;
        }
        /// <summary>
        /// Returns the input X offset. A negative stored offset is accepted as long as it does not
        /// place the whole width left of zero. Example: with w = 200 mm, a stored x of -50 gives
        /// -50 + 200 = 150 &gt; 0 and is used. A stored x of -250 gives -50 and is ignored, so the
        /// current offset stays.
        /// </summary>
        private double LoadAndCorrectX(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict, double w, double maxW)
        {
            var x = Setup.OriginalSettings.XOffset.Value;
            var xTry = Setup.OriginalSettings.XOffset.LoadSetting(profile, "Original settings");
            // w is in current units, so it is converted back to millimetres before being added to
            // the raw millimetre offset from the profile.
            if (xTry != null && (double)xTry + GalretiaUnits.Scan.ConvertFromCurrent(w, unitType.mm) > 0)
            {
                x = GalretiaUnits.Scan.ConvertToCurrent((double)xTry /*mm*/, unitType.mm);
            }
            // This check runs even when the profile had no X offset, so the current offset can
            // also be recentred. Example: maxW = 40 and w = 36 give x = (40 - 36) / 2 = 2. Only a
            // recentred X is recorded in presetIdValueDict.
            if (w + x > GalretiaUnits.Scan.ConvertToCurrent(10000, unitType.inch))
            {
                x = (maxW - w) / 2;
                UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.XOffset.ParameterID, x);
            }
            return x;
        }

        /// <summary>
        /// Builds a single history action, with the ORIGINAL_SIZEMETHOD ID, that applies the
        /// preset's input size method, input rectangle and output sizing together. Its undo
        /// restores the state captured at the start of the call. All profile reads and all
        /// presetIdValueDict updates happen here, while the action is being built. The Do and Undo
        /// callbacks only replay values captured in their closures, so repeated redo and undo apply
        /// the same numbers. The method always returns true.
        /// </summary>
        [SuppressMessage("ReSharper", "LocalVariableHidesMember")]
        internal bool DoSetInputOutputPresetSettings(IReadOnlyProfile profile, List<HistoryAction> historyActions, Dictionary<int, object> presetIdValueDict)
        {
            // The current method and the current sizes below are captured before anything is
            // loaded. The undo handlers rely on these snapshots.
            var smBeforeIn = Setup.OriginalSettings.SizeMethod.Value;
            var smAfterIn = LoadAndCorrectSMAfterIn(profile, presetIdValueDict);

            var smOutTry = Setup.DestinationSettings.OutputSizeMethod.LoadSetting(profile, "Destination settings");
            var smBeforeOut = Setup.DestinationSettings.OutputSizeMethod.Value;
            var smAfterOut = smBeforeOut;
            // A stored output size method is recorded as loaded. It can still be overridden by a
            // stored output scale below.
            if (smOutTry != null)
            {
                UpdatePresetIdValueDict(presetIdValueDict, Setup.DestinationSettings.OutputSizeMethod.ParameterID, smOutTry);
                smAfterOut = (SizeMethodType)smOutTry;
            }
            // These org* values feed two places: the undo handlers, and the input dimensions that
            // a preset's size method does not load. AUTOWIDTH keeps orgX and orgW, and AUTOLENGTH
            // keeps orgY and orgL.
            var orgL = Setup.OriginalSettings.Length.Value;
            var orgY = Setup.OriginalSettings.YOffset.Value;
            var orgW = Setup.OriginalSettings.Width.Value;
            var orgX = Setup.OriginalSettings.XOffset.Value;
            var orgSO = Setup.DestinationSettings.OutputScale.Value;
            var orgWO = Setup.DestinationSettings.OutputWidth.Value;
            var orgLO = Setup.DestinationSettings.OutputLength.Value;
            var orgXO = Setup.DestinationSettings.OutputXOffset.Value;
            var orgYO = Setup.DestinationSettings.OutputYOffset.Value;
            // Output values start as the current ones and are only replaced by whatever the
            // profile supplies.
            var scaleOut = orgSO;
            var wOut = orgWO;
            var lOut = orgLO;
            var xOut = orgXO;
            var yOut = orgYO;

            var scaleOutTry = Setup.DestinationSettings.OutputScale.LoadSetting(profile, "Destination settings");
            if (scaleOutTry != null)
            {
                // Output scale in the profile takes precedence: when present, the output method is
                // forced to AUTOSIZE, whatever OutputSizeMethod was loaded.
                var newScaleOut = (double)scaleOutTry;
                // The scale recorded for the preset and the value applied on load are both
                // clamped to the maximum.
                if (newScaleOut > Setup.DestinationSettings.OutputScale.Max)
                {
                    newScaleOut = Setup.DestinationSettings.OutputScale.Max;
                }
                UpdatePresetIdValueDict(presetIdValueDict, Setup.DestinationSettings.OutputScale.ParameterID, newScaleOut);
                scaleOut = newScaleOut;
                smAfterOut = SizeMethodType.AUTOSIZE;
            }
            // Explicit output dimensions are read only when the output method is not AUTOSIZE. Any
            // stored output length, offsets or width are ignored once a scale was found. Each
            // stored value is converted from millimetres to current units before it is recorded.
            if (SizeMethodType.AUTOSIZE != smAfterOut)
            {
                var outputLengthTry = Setup.DestinationSettings.OutputLength.LoadSetting(profile, "Destination settings");
                if (outputLengthTry != null)
                {
                    lOut = GalretiaUnits.Scan.ConvertToCurrent((double)outputLengthTry /*mm*/, unitType.mm);
                    UpdatePresetIdValueDict(presetIdValueDict, Setup.DestinationSettings.OutputLength.ParameterID, lOut);
                }
                var outputYOffsetTry = Setup.DestinationSettings.OutputYOffset.LoadSetting(profile, "Destination settings");
                if (outputYOffsetTry != null)
                {
                    yOut = GalretiaUnits.Scan.ConvertToCurrent((double)outputYOffsetTry /*mm*/, unitType.mm);
                    UpdatePresetIdValueDict(presetIdValueDict, Setup.DestinationSettings.OutputYOffset.ParameterID, yOut);
                }
                var outputWidthTry = Setup.DestinationSettings.OutputWidth.LoadSetting(profile, "Destination settings");
                if (outputWidthTry != null)
                {
                    wOut = GalretiaUnits.Scan.ConvertToCurrent((double)outputWidthTry /*mm*/, unitType.mm);
                    UpdatePresetIdValueDict(presetIdValueDict, Setup.DestinationSettings.OutputWidth.ParameterID, wOut);
                }
                var outputXOffsetTry = Setup.DestinationSettings.OutputXOffset.LoadSetting(profile, "Destination settings");
                if (outputXOffsetTry != null)
                {
                    xOut = GalretiaUnits.Scan.ConvertToCurrent((double)outputXOffsetTry /*mm*/, unitType.mm);
                    UpdatePresetIdValueDict(presetIdValueDict, Setup.DestinationSettings.OutputXOffset.ParameterID, xOut);
                }
            }
            // Every Do and Undo handler follows the same order. It turns history recording off,
            // applies the output scale first when the method is AUTOSIZE, and then sets the input
            // rectangle and input method. It applies the output rectangle last when the method is
            // FIXEDSIZE, then restores the previous HistoryEnabled flag. Turning recording off
            // keeps the SizePolicy changes from pushing their own history entries inside this
            // combined action. For an output method that is neither AUTOSIZE nor FIXEDSIZE, no
            // output change is applied.
            var smInOut = new CallbackBasedHistoryAction((int)PARAMETER_ID.ORIGINAL_SIZEMETHOD);
            // The Do handler depends on the corrected input method. A value outside these four
            // cases attaches no Do handler.
            switch (smAfterIn)
            {
                // AUTOSIZE loads no input dimensions, so only the method and the output settings
                // are applied.
                case SizeMethodType.AUTOSIZE:
                    smInOut.DoCmdHandler += () =>
                    {
                        var enabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smAfterOut == SizeMethodType.AUTOSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);
                        }
                        Setup.SizePolicy.ChangeInputSizeMethod(smAfterIn);
                        if (smAfterOut == SizeMethodType.FIXEDSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = enabled;
                        return true;
                    };
                    break;
                // With auto width, only the length and Y offset come from the preset. The width
                // and X offset stay at their current values, orgW and orgX.
                case SizeMethodType.AUTOWIDTH:
                    {
                        var l = LoadAndCorrectL(profile, presetIdValueDict);
                        var y = LoadAndCorrectY(profile, presetIdValueDict);
                        smInOut.DoCmdHandler += () =>
                        {
                            var enabled = HistoryActionManager.Instance.HistoryEnabled;
                            HistoryActionManager.Instance.HistoryEnabled = false;
                            if (smAfterOut == SizeMethodType.AUTOSIZE)
                            {
                                Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);
                            }
                            Setup.SizePolicy.ChangeInputSize(orgX, y, orgW, l);
                            Setup.SizePolicy.ChangeInputSizeMethod(smAfterIn);
                            if (smAfterOut == SizeMethodType.FIXEDSIZE)
                            {
                                Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
                            }
                            HistoryActionManager.Instance.HistoryEnabled = enabled;
                            return true;
                        };
                        break;
                    }
                // With auto length, only the width and X offset come from the preset. The width
                // must be loaded first because LoadAndCorrectX uses it for its lower bound and its
                // recentring.
                case SizeMethodType.AUTOLENGTH:
                    {
                        var w = LoadAndCorrectW(profile, presetIdValueDict, Setup.ScannerInterface.MaxWidth);
                        var x = LoadAndCorrectX(profile, presetIdValueDict, w, Setup.ScannerInterface.MaxWidth);
                        smInOut.DoCmdHandler += () =>
                        {
                            var enabled = HistoryActionManager.Instance.HistoryEnabled;
                            HistoryActionManager.Instance.HistoryEnabled = false;

                            if (smAfterOut == SizeMethodType.AUTOSIZE)
                            {
                                Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);
                            }
                            Setup.SizePolicy.ChangeInputSize(x, orgY, w, orgL);
                            Setup.SizePolicy.ChangeInputSizeMethod(smAfterIn);
                            if (smAfterOut == SizeMethodType.FIXEDSIZE)
                            {
                                Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
                            }
                            HistoryActionManager.Instance.HistoryEnabled = enabled;
                            return true;
                        };
                        break;
                    }
                // Fixed size loads all four input dimensions, with width again loaded before X.
                // This handler sets the input rectangle and calls no ChangeInputSizeMethod.
                case SizeMethodType.FIXEDSIZE:
                    {
                        var l = LoadAndCorrectL(profile, presetIdValueDict);
                        var y = LoadAndCorrectY(profile, presetIdValueDict);
                        var w = LoadAndCorrectW(profile, presetIdValueDict, Setup.ScannerInterface.MaxWidth);
                        var x = LoadAndCorrectX(profile, presetIdValueDict, w, Setup.ScannerInterface.MaxWidth);
                        smInOut.DoCmdHandler += () =>
                        {
                            var enabled = HistoryActionManager.Instance.HistoryEnabled;
                            HistoryActionManager.Instance.HistoryEnabled = false;
                            if (smAfterOut == SizeMethodType.AUTOSIZE)
                            {
                                Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);
                            }
                            Setup.SizePolicy.ChangeInputSize(x, y, w, l);
                            if (smAfterOut == SizeMethodType.FIXEDSIZE)
                            {
                                Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
                            }
                            HistoryActionManager.Instance.HistoryEnabled = enabled;
                            return true;
                        };
                        break;
                    }
            }
            // The undo handler is chosen by the method in force before the preset, not by the
            // preset's method. Undo therefore returns to the earlier method's rectangle and output
            // settings.
            switch (smBeforeIn)
            {
                // Undo to AUTOSIZE restores only the method and the output settings. The captured
                // input rectangle is not reapplied.
                case SizeMethodType.AUTOSIZE:
                    smInOut.UndoCmdHandler += () =>
                    {
                        var enabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smBeforeOut == SizeMethodType.AUTOSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);
                        }
                        Setup.SizePolicy.ChangeInputSizeMethod(smBeforeIn);
                        if (smBeforeOut == SizeMethodType.FIXEDSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);

                        }
                        HistoryActionManager.Instance.HistoryEnabled = enabled;
                        return true;
                    };
                    break;
                case SizeMethodType.AUTOWIDTH:
                    smInOut.UndoCmdHandler += () =>
                    {
                        var enabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smBeforeOut == SizeMethodType.AUTOSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);
                        }
                        Setup.SizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
                        Setup.SizePolicy.ChangeInputSizeMethod(smBeforeIn);
                        if (smBeforeOut == SizeMethodType.FIXEDSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);

                        }
                        HistoryActionManager.Instance.HistoryEnabled = enabled;
                        return true;
                    };
                    break;
                case SizeMethodType.AUTOLENGTH:
                    smInOut.UndoCmdHandler += () =>
                    {
                        var enabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        if (smBeforeOut == SizeMethodType.AUTOSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);
                        }
                        Setup.SizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
                        Setup.SizePolicy.ChangeInputSizeMethod(smBeforeIn);
                        if (smBeforeOut == SizeMethodType.FIXEDSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = enabled;
                        return true;
                    };
                    break;
                // In this branch the input rectangle and method are restored before the output
                // scale, unlike the other undo branches.
                case SizeMethodType.FIXEDSIZE:
                    smInOut.UndoCmdHandler += () =>
                    {
                        var enabled = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;
                        Setup.SizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
                        Setup.SizePolicy.ChangeInputSizeMethod(smBeforeIn);
                        if (smBeforeOut == SizeMethodType.AUTOSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);
                        }
                        if (smBeforeOut == SizeMethodType.FIXEDSIZE)
                        {
                            Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
                        }
                        HistoryActionManager.Instance.HistoryEnabled = enabled;
                        return true;
                    };
                    break;
            }
            // The combined action is appended after every other loaded action, so it runs after
            // them when the list is executed in order.
            historyActions.Add(smInOut);
            return true;
        }


        /// <summary>
        /// Fills historyActions from each settings group's section of the profile, in a fixed
        /// order. A failing group is logged at debug level and loading continues, so a preset can
        /// load partly. The dedicated output-size actions are then removed and replaced by one
        /// combined input and output action. Before that, presetIdValueDict is completed from the
        /// remaining actions.
        /// </summary>
        protected override void LoadPresetToHistory(IReadOnlyProfile profile, List<HistoryAction> historyActions, string file, Dictionary<int, object> presetIdValueDict)
        {
            #region [ Scan preset ]
            {
                GalretiaLog.Log.WriteLineIf(!Setup.ScannerSettings.LoadPresetToHistory(profile, "Image adjust settings", historyActions, file), GalretiaLog.Log.Level.debug, "Error during Settings.Scanner.LoadPresetToHistory");
            }
            #endregion
            #region [ Original preset ]

            {
                GalretiaLog.Log.WriteLineIf(!Setup.OriginalSettings.LoadPresetToHistory(profile, "Original settings", historyActions), GalretiaLog.Log.Level.debug, "Error during OriginalParams.LoadPresetToHistory");
            }

            #endregion
            #region [ Custom preset ]

            {
                GalretiaLog.Log.WriteLineIf(!Setup.CustomSettings.LoadPresetToHistory(profile, strCustomSettings, historyActions), GalretiaLog.Log.Level.debug, "Error during Custom.LoadPresetToHistory");
            }

            #endregion
            #region [ CustomOriginal preset ]

            {
                GalretiaLog.Log.WriteLineIf(!Setup.CustomOriginalSettings.LoadPresetToHistory(profile, strCustomOriginalSettings, historyActions), GalretiaLog.Log.Level.debug, "Error during CustomOriginal.LoadPresetToHistory");
            }

            #endregion
            #region [ Account preset ]

            {
                GalretiaLog.Log.WriteLineIf(!Setup.AccountingSettings.LoadPresetToHistory(profile, strAccountSettings, historyActions), GalretiaLog.Log.Level.debug, "Error during AccountParams.LoadPresetToHistory");
            }

            #endregion
            {
                // The scan mode is read directly, and its return value is not used or logged.
                Setup.ScannerSettings.ScanMode.LoadSetting(profile, "Image adjust settings");
            }
            #region [ Destination preset ]
            {
                GalretiaLog.Log.WriteLineIf(!Setup.DestinationSettings.LoadPresetToHistory(profile, "Destination settings", historyActions), GalretiaLog.Log.Level.debug, "Error during Setup.DestinationSettings.LoadPresetToHistory");
            }
            #endregion
            #region [ PrinterParams preset ]
            {
                // The printer settings read the same section name that DoCreatePreset writes them
                // to. Changing one name requires changing the other.
                GalretiaLog.Log.WriteLineIf(!Setup.PrinterSettings.LoadPresetToHistory(profile, "Destination settings"/*section name have to be the same as for DestinationParams*/, historyActions), GalretiaLog.Log.Level.debug, "Error during PrinterSettings.LoadPresetToHistory");
            }
            #endregion
            // remove actions for outputsize, it will be reset later              
            historyActions.RemoveAll(ExcludeFromActions);

            // An ID is added only when no entry exists yet, so existing values in
            // presetIdValueDict win. Values that DoSetInputOutputPresetSettings writes later can
            // overwrite any of them.
            foreach (HistoryAction hs in historyActions)
            {
                if (!presetIdValueDict.ContainsKey(hs.ID))
                {
                    presetIdValueDict.Add(hs.ID, hs.ValueObject());
                }
            }
            // Runs last because it reads the profile again for the size settings excluded above.
            // Its boolean result is not checked.
            DoSetInputOutputPresetSettings(profile, historyActions, presetIdValueDict);
        }
        /// <summary>
        /// Predicate for RemoveAll. It selects the six output scale, method, size and offset IDs
        /// that DoSetInputOutputPresetSettings handles in its combined action.
        /// </summary>
        private static bool ExcludeFromActions(HistoryAction hs)
        {
            switch (hs.ID)
            {
                case (int)PARAMETER_ID.DEST_OUTPUTSCALE:
                case (int)PARAMETER_ID.DEST_OUTPUTSIZEMETHOD:
                case (int)PARAMETER_ID.DEST_OUTPUTWIDTH:
                case (int)PARAMETER_ID.DEST_OUTPUTLENGTH:
                case (int)PARAMETER_ID.DEST_OUTPUTYOFFSET:
                case (int)PARAMETER_ID.DEST_OUTPUTXOFFSET:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Identifies this handler's presets with the SCAN_PRESET parameter ID.
        /// </summary>
        protected override PARAMETER_ID PresetId { get { return PARAMETER_ID.SCAN_PRESET; } }
        /// <summary>
        /// Writes each settings group into its section in sequence and stops at the first group
        /// that returns false. Groups after a failure are not written, but the sections already
        /// written to prof remain. The section names must match the ones LoadPresetToHistory and
        /// IsPresetValid read.
        /// </summary>
        protected override bool DoCreatePreset(IProfile prof, string file)
        {
            bool result = Setup.ScannerSettings.DoCreatePreset(prof, "Image adjust settings", file);
            if (result) result = Setup.OriginalSettings.DoCreatePreset(prof, "Original settings");
            if (result) result = Setup.DestinationSettings.DoCreatePreset(prof, "Destination settings");
            if (result) result = Setup.PrinterSettings.DoCreatePreset(prof, "Destination settings"/*section name have to be the same as for DestinationParams*/);
            if (result) result = Setup.CustomSettings.DoCreatePreset(prof, strCustomSettings);
            if (result) result = Setup.CustomOriginalSettings.DoCreatePreset(prof, strCustomOriginalSettings);
            if (result) result = Setup.AccountingSettings.DoCreatePreset(prof, strAccountSettings);
            return result;
        }
        /// <summary>
        /// Sets the InPreset flag of each setting from the user's group selection. Several flags
        /// also depend on current values, such as the auto toggles and the output size method. Call
        /// this again after those values change to keep the selection in step.
        /// </summary>
        protected override void DoApplyPresetGroups(PresetGroups groups)
        {
            DoApplyOriginalParamsPresetGroup(groups);
            DoApplyScanParamsPresetGroup(groups);
            DoApplyDestinationParamsPresetGroup(groups);
            DoApplyPrinterParamsPresetGroup(groups);
            DoApplyCustomPresetGroup(groups);
            DoApplyCustomOriginalPresetGroup(groups);
            DoApplyAccountPresetGroup(groups);
        }
        /// <summary>
        /// All four accounting settings follow the Account group together.
        /// </summary>
        private void DoApplyAccountPresetGroup(PresetGroups groups)
        {
            var set = Setup.AccountingSettings;
            set.LastAccountName.InPreset = groups.Account;
            set.Comment.InPreset = groups.Account;
            set.PromptBeforeEveryBatchScan.InPreset = groups.Account;
            set.PromptBeforeEveryScan.InPreset = groups.Account;
        }
        /// <summary>
        /// All five custom settings follow the Custom group.
        /// </summary>
        protected void DoApplyCustomPresetGroup(PresetGroups groups)
        {
            var set = Setup.CustomSettings;
            set.ManualSize.InPreset = groups.Custom;
            set.CurrentTypePreset.InPreset = groups.Custom;
            set.ResolutionBackupScan.InPreset = groups.Custom;
            set.ResolutionBackupCopy.InPreset = groups.Custom;
            set.DestinationSettingsID.InPreset = groups.Custom;
        }
        /// <summary>
        /// The fast, normal and best scan resolutions are included or excluded together.
        /// </summary>
        protected void DoApplyCustomOriginalPresetGroup(PresetGroups groups)
        {
            var set = Setup.CustomOriginalSettings;
            set.ScanResolutionFast.InPreset = groups.CustomOriginal;
            set.ScanResolutionNormal.InPreset = groups.CustomOriginal;
            set.ScanResolutionBest.InPreset = groups.CustomOriginal;
        }
        /// <summary>
        /// Every input geometry setting, including the size method, follows the InputSize group.
        /// The preset therefore stores the method and the dimensions together.
        /// </summary>
        protected void DoApplyOriginalParamsPresetGroup(PresetGroups groups)
        {
            var set = Setup.OriginalSettings;
            set.Length.InPreset = groups.InputSize;
            set.OverSize.InPreset = groups.InputSize;
            set.SizeMethod.InPreset = groups.InputSize;
            set.AutoSizeMethod.InPreset = groups.InputSize;
            set.Width.InPreset = groups.InputSize;
            set.XOffset.InPreset = groups.InputSize;
            set.YOffset.InPreset = groups.InputSize;
            set.SpineCropRadius.InPreset = groups.InputSize;
        }
        /// <summary>
        /// Most scanner settings map to one group each. Some items depend on both the group and an
        /// automatic toggle.
        /// </summary>
        protected void DoApplyScanParamsPresetGroup(PresetGroups groups)
        {
            var set = Setup.ScannerSettings;
            set.ScanMode.InPreset = groups.ImageType;
            set.Resolution.InPreset = groups.Resolution;
            set.ResolutionMethod.InPreset = groups.Resolution;
            set.BalanceR.InPreset = groups.ColorAndPalette;
            set.BalanceG.InPreset = groups.ColorAndPalette;
            set.BalanceB.InPreset = groups.ColorAndPalette;
            set.EnhanceGray.InPreset = groups.ColorAndPalette;
            set.IndexedColorMap.InPreset = groups.ColorAndPalette;
            set.AutoIndexedColor.InPreset = groups.ColorAndPalette;
            set.AutoIndexedWantedNumberOfColor.InPreset = groups.ColorAndPalette;
            set.Saturation.InPreset = groups.ColorAndPalette;
            set.BwErrorDiffusion.InPreset = groups.LevelsAndThresholding;
            set.BwThreshold.InPreset = groups.LevelsAndThresholding;
            // A manual white or black point is stored only when its automatic toggle is currently
            // off. When auto is on, only the toggle itself is saved.
            set.WhitePoint.InPreset = set.AutoWhitePoint.Value == false && groups.LevelsAndThresholding;
            set.BlackPoint.InPreset = set.AutoBlackPoint.Value == false && groups.LevelsAndThresholding;
            set.AutoWhitePoint.InPreset = groups.LevelsAndThresholding;
            set.AutoBlackPoint.InPreset = groups.LevelsAndThresholding;
            set.Brightness.InPreset = groups.LevelsAndThresholding;
            set.Contrast.InPreset = groups.LevelsAndThresholding;
            set.Despeckle.InPreset = groups.LevelsAndThresholding;
            // Same rule for the black and white enhancement: the manual value is included only
            // while its auto counterpart is false.
            set.EnhanceBlack.InPreset = set.AutoEnhanceBlack.Value == false && groups.LevelsAndThresholding;
            set.EnhanceWhite.InPreset = set.AutoEnhanceWhite.Value == false && groups.LevelsAndThresholding;
            set.AutoEnhanceBlack.InPreset = groups.LevelsAndThresholding;
            set.AutoEnhanceWhite.InPreset = groups.LevelsAndThresholding;
            set.Gamma.InPreset = groups.LevelsAndThresholding;
            set.Holefilling.InPreset = groups.LevelsAndThresholding;
            set.Invert.InPreset = groups.LevelsAndThresholding;
            set.BwAdaptiveLevel.InPreset = groups.LevelsAndThresholding;
            set.BwAdaptiveLevel2012.InPreset = groups.LevelsAndThresholding;
            set.BWAMethod.InPreset = groups.LevelsAndThresholding;
            set.UnsharpIntensity.InPreset = groups.SharpenAndBlur;
            set.UnsharpRadius.InPreset = groups.SharpenAndBlur;
            set.UnsharpThreshold.InPreset = groups.SharpenAndBlur;
            set.SmoothenRadius.InPreset = groups.SharpenAndBlur;
            set.SmoothenIntensity.InPreset = groups.SharpenAndBlur;
            set.Mirror.InPreset = groups.RotationAndMirror;
            set.AutoAlign.InPreset = groups.RotationAndMirror;
            // The manual alignment is saved only when AutoAlign is off at the time this runs.
            set.Align.InPreset = set.AutoAlign.Value == false && groups.RotationAndMirror;
            set.FixedRotation.InPreset = groups.RotationAndMirror;
            // Fast load is included when either the Option or the FastLoad group is selected.
            set.FastLoad.InPreset = groups.Option || groups.FastLoad;
            set.SoftLoad.InPreset = groups.Option;
            set.EjectMethod.InPreset = groups.Option;
            set.ALE.InPreset = groups.Option;
            set.EHA.InPreset = groups.Option;
            set.AutoPaperLoad.InPreset = groups.Option;
            set.AutoPaperLoadDelay.InPreset = groups.Option;
            
            set.TopOffset.InPreset = groups.Option;
            set.BottomOffset.InPreset = groups.Option;
            set.LeftOffset.InPreset = groups.Option;

            // Each scan speed limit and each stitch correction in the collections follows the
            // Option group.
            foreach (var scanSpeedLimit in set.ScanSpeedLimits.Values)
            {
                scanSpeedLimit.InPreset = groups.Option;
            }
            foreach (var stitchCorrection in set.StitchCorrections)
            {
                stitchCorrection.InPreset = groups.Option;
            }
            set.StitchThick.InPreset = groups.Option;
            set.StitchThin.InPreset = groups.Option;
            set.EjectMethod.InPreset = groups.Option;
            set.HighQuality.InPreset = groups.Option;
            set.VerticalAdjustmentFactor.InPreset = groups.Option;
            set.HorizontalAdjustmentFactor.InPreset = groups.Option;
            set.Enable16BitFromScannerToSws.InPreset = groups.Option;
            set.ExposuresPerLine.InPreset = groups.Option;
            set.LightSource.InPreset = groups.Option;
            set.ManualLoad.InPreset = groups.Option;
            set.AlignmentMethod.InPreset = groups.Option;
            // These load-position items belong to InputSize, not Option, so they go with the input
            // geometry.
            set.OffsetLoad.InPreset = groups.InputSize;
            set.LoadPosition.InPreset = groups.InputSize;
            set.FullLengthAutoSize.InPreset = groups.InputSize;
        }
        /// <summary>
        /// Maps the destination, file-format and colour-management items onto their groups. The
        /// output size items follow the current output size method.
        /// </summary>
        protected void DoApplyDestinationParamsPresetGroup(PresetGroups groups)
        {
            var set = Setup.DestinationSettings;
            set.FileDestination.InPreset = groups.FileDestination;
            set.FileFormat.InPreset = groups.FileName;
            set.FileNameWithoutExtension.InPreset = groups.FileName;
            set.FilePath.InPreset = groups.FileName;
            set.RecipientName.InPreset = groups.FileName;
            set.ToAddress.InPreset = groups.FileName;
            set.Subject.InPreset = groups.FileName;
            set.Message.InPreset = groups.FileName;
            // The inherited file name is never part of a preset, whatever group is selected.
            set.InheritFilename.InPreset = false;
            set.IfFileExists.InPreset = groups.Options;
            set.FileDeviceIccFile.InPreset = groups.Options;
            set.FileColorSpace.InPreset = groups.Options;
            set.FileIccRenderingIntent.InPreset = groups.Options;
            set.BmpCompression.InPreset = groups.FileName;
            set.BmpDirection.InPreset = groups.FileName;
            set.CalsOrientation.InPreset = groups.FileName;
            set.CalsSubType.InPreset = groups.FileName;
            set.JpegQuality.InPreset = groups.FileName;
            set.Jpeg2000ProgressiveScanLayers.InPreset = groups.FileName;
            set.Jpeg2000CompressionMode.InPreset = groups.FileName;
            set.Jpeg2000Ratio.InPreset = groups.FileName;
            set.Jpeg2000FileSize.InPreset = groups.FileName;
            set.PdfArchive.InPreset = groups.FileName;
            set.PdfLossless.InPreset = groups.FileName;
            set.PdfQuality.InPreset = groups.FileName;
            set.TiffUseBigTiff.InPreset = groups.FileName;
            set.TiffSaveAs16Bit.InPreset = groups.FileName;
            set.TiffByteOrder.InPreset = groups.FileName;
            set.TiffCompression.InPreset = groups.FileName;
            set.TiffBwCompression.InPreset = groups.FileName;
            set.DwfQuality.InPreset = groups.FileName;
            set.DwfSmoothing.InPreset = groups.FileName;
            set.DwfBwCompression.InPreset = groups.FileName;
            set.PngSaveAs16Bit.InPreset = groups.FileName;
            set.PngCompression.InPreset = groups.FileName;
            // Evaluated from the current output method. Under AUTOSIZE only the scale is saved,
            // and otherwise only the length and width are saved. The output offsets are never
            // saved. Example: Resize selected with a FIXEDSIZE method gives length and width true
            // and scale false.
            var autoResize = set.OutputSizeMethod.Value == SizeMethodType.AUTOSIZE;
            set.OutputSizeMethod.InPreset = groups.Resize;
            set.OutputLength.InPreset = groups.Resize && !autoResize;
            set.OutputWidth.InPreset = groups.Resize && !autoResize;
            set.OutputXOffset.InPreset = false;
            set.OutputYOffset.InPreset = false;
            // For bools, the single & gives the same result as &&.
            set.OutputScale.InPreset = groups.Resize & autoResize;
            set.PrintCLCProfile.InPreset = groups.ColorManagement;
            set.PrintColorManagementMode.InPreset = groups.ColorManagement;
            set.PrintICCProfileDestination.InPreset = groups.ColorManagement;
            set.PrintIccFileSource.InPreset = groups.ColorManagement;
            set.PrintICCRenderIntent.InPreset = groups.ColorManagement;
        }
        /// <summary>
        /// Maps printer items to their groups. The media name follows ColorManagement rather than
        /// MediaSource.
        /// </summary>
        protected void DoApplyPrinterParamsPresetGroup(PresetGroups groups)
        {
            var set = Setup.PrinterSettings;
            set.Printer.InPreset = groups.Printer;
            set.MediaName.InPreset = groups.ColorManagement;
            set.PaperSource.InPreset = groups.MediaSource;
            set.BidirMediaSourceName.InPreset = groups.MediaSource;
            set.Quality.InPreset = groups.Quality;
            set.Copies.InPreset = groups.Copies;
            set.CompensateForMargins.InPreset = groups.PrintOther;
            set.FoldingStyle.InPreset = groups.PrintOther;
            set.MediaDestination.InPreset = groups.PrintOther;
            set.Nesting.InPreset = groups.PrintOther;
            set.ReverseOrder.InPreset = groups.PrintOther;
        }

        /// <summary>
        /// Removes the custom preset file through ScannerSettings.
        /// </summary>
        protected override void DoDeleteCustomPreset(string file)
        {
            ScannerSettings.DeleteCustomPreset(file);
        }

        /// <summary>
        /// Validates only the image adjust, original and destination sections. The printer, custom
        /// and accounting sections are not checked. All three checks run, even after one fails, and
        /// the result is true only if all three pass.
        /// </summary>
        protected override bool IsPresetValid(IReadOnlyProfile prof)
        {
            bool scanPresetResult = Setup.ScannerSettings.CheckPresetValid(prof, "Image adjust settings");
            bool originalParamsPresetResult = Setup.OriginalSettings.CheckPresetValid(prof, "Original settings");
            bool destinationParamsPresetResult = Setup.DestinationSettings.CheckPresetValid(prof, "Destination settings");

            return scanPresetResult && originalParamsPresetResult && destinationParamsPresetResult;
        }

        #endregion
    }
}
