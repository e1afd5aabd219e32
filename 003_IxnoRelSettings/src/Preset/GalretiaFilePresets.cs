/*
 * Loads and saves file-destination presets across the image adjust, original, destination, printer
 * and accounting settings, each under its own profile section name. On load, LoadPresetToHistory
 * gathers each section's history actions and drops the six destination output-size actions. It
 * then seeds presetIdValueDict with the values of the remaining actions and calls
 * DoSetInputOutputPresetSettings. That method bundles the input geometry and the output scale or
 * size read from the profile into one undoable action. The LoadAndCorrect helpers each read one
 * original-size value, converting millimetres and clamping where needed, while the DoApply methods
 * use PresetGroups flags to decide which settings take part in a preset.
 */
using System;
using System.Collections.Generic;
using AMS.Profile;
using IxnoRel.Settings.Group;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;
using GalretiaLog;
using IxnoRel.Primitives;

namespace IxnoRel.Settings.Preset
{
	/// <summary>
	/// Summary description for GalretiaFilePresets.
	/// </summary>
	public class GalretiaFilePresets : GalretiaPresets
	{
        public GalretiaFilePresets(PresetSetup settings)
            : base(settings)
		{}
		
		/// <summary>
		/// Works out the original size method after loading. It starts from the current value, and
		/// if the profile holds one that ValidEnums does not accept, it falls back to FIXEDSIZE
		/// when that is allowed and the loaded value is not AUTOSIZE, otherwise to MANUAL. Example:
		/// loaded AUTOSIZE that is not valid goes to MANUAL; loaded MANUAL that is not valid, with
		/// FIXEDSIZE valid, goes to FIXEDSIZE.
		/// </summary>
		private SizeMethodType LoadAndCorrectSMAfterIn(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict)
		{
			SizeMethodType smAfterIn = Setup.OriginalSettings.SizeMethod.Value;
			object smInPreset = Setup.OriginalSettings.SizeMethod.LoadSetting(profile, "Original settings");
			if (smInPreset != null)
			{
				// Cleared only on the MANUAL fallback, so in that case nothing is recorded in
				// presetIdValueDict.
				bool sMInPresetModified = true;
				smAfterIn = (SizeMethodType)smInPreset;
				if (! Setup.OriginalSettings.SizeMethod.ValidEnums.Contains(smAfterIn))
				{
					if (smAfterIn != SizeMethodType.AUTOSIZE && Setup.OriginalSettings.SizeMethod.ValidEnums.Contains(SizeMethodType.FIXEDSIZE))
					{
						smAfterIn = SizeMethodType.FIXEDSIZE;
					}
					else
					{
						smAfterIn = SizeMethodType.MANUAL;
						sMInPresetModified = false;
					}
				}
				if (sMInPresetModified == true)
				{
					// Records the value exactly as read from the profile, not the corrected
					// smAfterIn.
					UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.SizeMethod.ParameterID, smInPreset);
				}
			}
			return smAfterIn;
		}

		/// <summary>
		/// Returns the original length in current units, or the current length when the profile has
		/// no value or a value not above 0.000001. A stored 0 is therefore treated like a missing
		/// entry and is not recorded.
		/// </summary>
		private double LoadAndCorrectL(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict)
		{
			double lAfterIn = Setup.OriginalSettings.Length.Value;
			object lAfterInPreset = Setup.OriginalSettings.Length.LoadSetting(profile, "Original settings");
			if (lAfterInPreset != null)
			{
				if ((double)lAfterInPreset > 0.000001)
				{		
					// Preset lengths are stored in millimetres and converted to the current unit
					// before use and before being recorded.
					lAfterIn = GalretiaUnits.File.ConvertToCurrent((double)lAfterInPreset, unitType.mm);
					UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.Length.ParameterID, lAfterIn);
				}
			}
			return lAfterIn;
		}

		/// <summary>
		/// Unlike length and width, the offset has no lower threshold, so a stored 0 or a negative
		/// offset is applied and recorded as it is.
		/// </summary>
		private double LoadAndCorrectY(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict)
		{
			double yAfterIn = Setup.OriginalSettings.YOffset.Value;
			object yAfterInPreset = Setup.OriginalSettings.YOffset.LoadSetting(profile, "Original settings");
			if (yAfterInPreset != null)
			{
				yAfterIn = GalretiaUnits.File.ConvertToCurrent((double)yAfterInPreset, unitType.mm);
				UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.YOffset.ParameterID, yAfterIn);
			}
			return yAfterIn;
		}
		/// <summary>
		/// Same pattern as LoadAndCorrectL, but the converted width is also capped at maxWidth. If
		/// maxWidth is 1000 in current units and the preset converts to 1200, both the return value
		/// and the recorded value are 1000.
		/// </summary>
		private double LoadAndCorrectW(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict, double maxWidth)
		{
			double wAfterIn = Setup.OriginalSettings.Width.Value;
			object wAfterInPreset = Setup.OriginalSettings.Width.LoadSetting(profile, "Original settings");
			if (wAfterInPreset != null)
			{
				if ((double)wAfterInPreset > 0.000001)
				{
					wAfterIn = GalretiaUnits.File.ConvertToCurrent((double)wAfterInPreset, unitType.mm);
					wAfterIn = Math.Min(wAfterIn, maxWidth);
					UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.Width.ParameterID, wAfterIn);
				}
			}
			return wAfterIn;
		}

		/// <summary>
		/// Returns the X offset in current units and pulls it back so that the offset plus the
		/// width fits within maxWidth. Example: width 500, maxWidth 1000, loaded x 600 gives 1100
		/// &gt; 1000, so x becomes 500 and is recorded. An x that already fits is returned but not
		/// recorded here.
		/// </summary>
		private double LoadAndCorrectX(IReadOnlyProfile profile, Dictionary<int, object> presetIdValueDict, double width, double maxWidth)
		{
			double xAfterIn = Setup.OriginalSettings.XOffset.Value;
			object xAfterInPreset = Setup.OriginalSettings.XOffset.LoadSetting(profile, "Original settings");
			if (xAfterInPreset != null)
			{
				xAfterIn = GalretiaUnits.File.ConvertToCurrent((double)xAfterInPreset, unitType.mm);
				xAfterIn = Math.Max(xAfterIn, width + xAfterIn - maxWidth);
				if (width + xAfterIn > maxWidth)
				{
					xAfterIn = maxWidth - width;
					UpdatePresetIdValueDict(presetIdValueDict, Setup.OriginalSettings.XOffset.ParameterID, xAfterIn);
				}
			}
			return xAfterIn;
		}

		/// <summary>
		/// Builds one history action that applies the preset's input size and output scale or size
		/// together, and records the loaded values in presetIdValueDict. All current values are
		/// captured first so that undo can restore them. Always returns true.
		/// </summary>
		internal bool DoSetInputOutputPresetSettings(IReadOnlyProfile profile, List<HistoryAction> historyActions, Dictionary<int, object> presetIdValueDict)
		{
            LoadAndCorrectSMAfterIn(profile, presetIdValueDict);

            // The output size method comes from the "Destination settings" section. Its history
            // action was removed by ExcludeFromActions, so the preset value is read here directly.
            Object smOutPreset = Setup.DestinationSettings.OutputSizeMethod.LoadSetting(profile, "Destination settings");
			var smBeforeOut = Setup.DestinationSettings.OutputSizeMethod.Value;
			var smAfterOut = smBeforeOut;
			if (smOutPreset != null)
            {
                // An entry already present in the dictionary is kept, so the value from an earlier
                // source wins over this one.
                if (! presetIdValueDict.ContainsKey((int)Setup.DestinationSettings.OutputSizeMethod.ParameterID))
				    presetIdValueDict.Add((int)Setup.DestinationSettings.OutputSizeMethod.ParameterID, smOutPreset);
				smAfterOut = (SizeMethodType)smOutPreset;
			}

            // These snapshots are taken when the preset is loaded, not when undo runs, and the
            // undo handler restores exactly these values.
            var orgL = Setup.OriginalSettings.Length.Value;
            var orgY = Setup.OriginalSettings.YOffset.Value;
            var orgW = Setup.OriginalSettings.Width.Value;
            var orgX = Setup.OriginalSettings.XOffset.Value;
            var orgSO = Setup.DestinationSettings.OutputScale.Value;
            var orgWO = Setup.DestinationSettings.OutputWidth.Value;
            var orgLO = Setup.DestinationSettings.OutputLength.Value;
            var orgXO = Setup.DestinationSettings.OutputXOffset.Value;
            var orgYO = Setup.DestinationSettings.OutputYOffset.Value;

            var scaleOut = orgSO;
            var wOut = orgWO;
            var lOut = orgLO;
            var xOut = orgXO;
            var yOut = orgYO;

            // A scale stored in the preset overrides the loaded output size method. smAfterOut
            // becomes AUTOSIZE, so the output length, width and offsets below are skipped even if
            // the profile contains them.
            Object scaleInPreset = Setup.DestinationSettings.OutputScale.LoadSetting(profile, "Destination settings");
			if (scaleInPreset != null)
			{
				double scaleInPresetValue = (double)scaleInPreset;
				// Caps the value recorded in presetIdValueDict and the value applied to scaleOut
				// below at the scale maximum.
				if (scaleInPresetValue > Setup.DestinationSettings.OutputScale.Max)
                    scaleInPresetValue = Setup.DestinationSettings.OutputScale.Max;

				if (! presetIdValueDict.ContainsKey((int)Setup.DestinationSettings.OutputScale.ParameterID))
					presetIdValueDict.Add((int)Setup.DestinationSettings.OutputScale.ParameterID, scaleInPresetValue);
				scaleOut = scaleInPresetValue;
				smAfterOut = SizeMethodType.AUTOSIZE;
			}

            // Output length, width and offsets are read only when the output mode is not
            // automatic. Each is converted from millimetres and recorded only if its ID is not yet
            // in the dictionary.
            if (SizeMethodType.AUTOSIZE != smAfterOut)
            {
                Object lInPreset = Setup.DestinationSettings.OutputLength.LoadSetting(profile, "Destination settings");
                if (lInPreset != null)
                {
                    lOut = GalretiaUnits.File.ConvertToCurrent((double)lInPreset, unitType.mm);
                    if (! presetIdValueDict.ContainsKey((int)Setup.DestinationSettings.OutputLength.ParameterID))
                        presetIdValueDict.Add((int)Setup.DestinationSettings.OutputLength.ParameterID, lOut);
                }
                Object yInPreset = Setup.DestinationSettings.OutputYOffset.LoadSetting(profile, "Destination settings");
                if (yInPreset != null)
                {
                    yOut = GalretiaUnits.File.ConvertToCurrent((double)yInPreset, unitType.mm);
                    if (! presetIdValueDict.ContainsKey((int)Setup.DestinationSettings.OutputYOffset.ParameterID))
                        presetIdValueDict.Add((int)Setup.DestinationSettings.OutputYOffset.ParameterID, yOut);
                }
                Object wInPreset = Setup.DestinationSettings.OutputWidth.LoadSetting(profile, "Destination settings");
                if (wInPreset != null)
                {
                    wOut = GalretiaUnits.File.ConvertToCurrent((double)wInPreset, unitType.mm);
                    if (! presetIdValueDict.ContainsKey((int)Setup.DestinationSettings.OutputWidth.ParameterID))
                        presetIdValueDict.Add((int)Setup.DestinationSettings.OutputWidth.ParameterID, wOut);
                }
                Object xInPreset = Setup.DestinationSettings.OutputXOffset.LoadSetting(profile, "Destination settings");
                if (xInPreset != null)
                {
                    xOut = GalretiaUnits.File.ConvertToCurrent((double)xInPreset, unitType.mm);
                    if (!presetIdValueDict.ContainsKey((int)Setup.DestinationSettings.OutputXOffset.ParameterID))
                        presetIdValueDict.Add((int)Setup.DestinationSettings.OutputXOffset.ParameterID, xOut);
                }
            }

            // The single action is keyed by ORIGINAL_SIZEMETHOD and carries the input rectangle
            // plus the output scale or output rectangle, so they are done and undone as one step.
            var sizeHistoryAction = new CallbackBasedHistoryAction((int)PARAMETER_ID.ORIGINAL_SIZEMETHOD);
            {
                var l = LoadAndCorrectL(profile, presetIdValueDict);
                var y = LoadAndCorrectY(profile, presetIdValueDict);
                // Upper bound for the input width and for the offset plus width: 10000 inches
                // expressed in the current unit.
                var maxW = GalretiaUnits.File.ConvertToCurrent(10000, unitType.inch);
                // Width must be computed before X, because LoadAndCorrectX clamps the offset
                // against this width.
                var w = LoadAndCorrectW(profile, presetIdValueDict, maxW);
                var x = LoadAndCorrectX(profile, presetIdValueDict, w, maxW);

                // History recording is switched off while SizePolicy is changed, so these calls
                // run with HistoryEnabled false inside the action. The previous flag value is put
                // back afterwards.
                sizeHistoryAction.DoCmdHandler += () =>
                    {
                        var backup_enable = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;

                        // Order on redo: output scale when automatic, then the input rectangle,
                        // then the output rectangle when FIXEDSIZE. In MANUAL mode only the input
                        // rectangle changes.
                        if (smAfterOut == SizeMethodType.AUTOSIZE)
                            Setup.SizePolicy.ChangeOutputScaleOnly(scaleOut);

                        Setup.SizePolicy.ChangeInputSize(x, y, w, l);

                        if (smAfterOut == SizeMethodType.FIXEDSIZE)
                            Setup.SizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);

                        HistoryActionManager.Instance.HistoryEnabled = backup_enable;
                        return true;
                    };
                // Undo uses the snapshots and the size method that was in force before loading. It
                // restores the input rectangle first and then the output scale or rectangle, the
                // reverse of the redo order.
                sizeHistoryAction.UndoCmdHandler += () =>
                    {
                        var backup_enable = HistoryActionManager.Instance.HistoryEnabled;
                        HistoryActionManager.Instance.HistoryEnabled = false;

                        Setup.SizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);

                        if (smBeforeOut == SizeMethodType.AUTOSIZE)
                            Setup.SizePolicy.ChangeOutputScaleOnly(orgSO);

                        if (smBeforeOut == SizeMethodType.FIXEDSIZE)
                            Setup.SizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);

                        HistoryActionManager.Instance.HistoryEnabled = backup_enable;
                        return true;
                    };
            }
            // Appended after the per-section actions, so it runs after them when the list is
            // replayed in order.
            historyActions.Add(sizeHistoryAction);
			return true;
		}

		/// <summary>
		/// Each section's load failure is only logged as an error, and loading continues with the
		/// next section. PrinterSettings reads from the same "Destination settings" section as
		/// DestinationSettings.
		/// </summary>
		protected override void LoadPresetToHistory(IReadOnlyProfile prof, List<HistoryAction> historyActions, string file, Dictionary<int, object> presetIdValueDict)
		{
			GalretiaLog.Log.WriteLineIf(!Setup.FileAdjustmentSettings.LoadPresetToHistory(prof, "Image adjust settings", historyActions, file), GalretiaLog.Log.Level.Error, "Error during FileAdjustParams.LoadPresetToHistory");
			GalretiaLog.Log.WriteLineIf(!Setup.OriginalSettings.LoadPresetToHistory(prof, "Original settings", historyActions), GalretiaLog.Log.Level.Error, "Error during FileOriginalParams.LoadPresetToHistory");
			Setup.FileAdjustmentSettings.ScanMode.LoadSetting(prof, "Image adjust settings");
			GalretiaLog.Log.WriteLineIf(!Setup.DestinationSettings.LoadPresetToHistory(prof, "Destination settings", historyActions), GalretiaLog.Log.Level.Error, "Error during FileDestinationParams.LoadPresetToHistory");
			GalretiaLog.Log.WriteLineIf(!Setup.PrinterSettings.LoadPresetToHistory(prof, "Destination settings", historyActions), GalretiaLog.Log.Level.Error, "Error during PrinterSettings.LoadPresetToHistory");
			GalretiaLog.Log.WriteLineIf(!Setup.AccountingSettings.LoadPresetToHistory(prof, strAccountSettings, historyActions), GalretiaLog.Log.Level.Error, "Error during AccountParams.LoadPresetToHistory");

			// The output scale, size method, width, length and offsets are handled only through
			// the combined size action built in DoSetInputOutputPresetSettings.
			historyActions.RemoveAll(ExcludeFromActions);

			// Seeds the dictionary with the value of every remaining action.
			// DoSetInputOutputPresetSettings runs afterwards and adds only IDs that are still
			// missing, apart from what UpdatePresetIdValueDict does.
			foreach (var action in historyActions)
			{
				if (!presetIdValueDict.ContainsKey(action.ID))
					presetIdValueDict.Add(action.ID, action.ValueObject());
			}

			DoSetInputOutputPresetSettings(prof, historyActions, presetIdValueDict);
		}

		/// <summary>
		/// Predicate for RemoveAll: true for the six destination output-size parameter IDs, false
		/// for every other ID.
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
			default:
                    return false;
			}
		}

		/// <summary>
		/// Identifies this preset set as the file preset.
		/// </summary>
		protected override PARAMETER_ID PresetId { get { return PARAMETER_ID.FILE_PRESET; } }

		/// <summary>
		/// Writes the sections in a fixed order and stops at the first one that fails. The sections
		/// after a failure are not written, and the method returns false.
		/// </summary>
		protected override bool DoCreatePreset(IProfile prof, string file)
		{
			bool	result;

			result = Setup.FileAdjustmentSettings.DoCreatePreset(prof, "Image adjust settings", file);
			if(result)
				result = Setup.OriginalSettings.DoCreatePreset(prof, "Original settings");
			if(result)
				result = Setup.DestinationSettings.DoCreatePreset(prof, "Destination settings");
			if(result)
				result = Setup.PrinterSettings.DoCreatePreset(prof, "Destination settings");
			if(result)
				result = Setup.AccountingSettings.DoCreatePreset(prof, strAccountSettings);

			return result;
		}

		/// <summary>
		/// Sets the InPreset flags of each settings group from the user's choice of preset groups.
		/// </summary>
		protected override void DoApplyPresetGroups(PresetGroups groups)
		{
			DoApplyOriginalParamsPresetGroup(groups);
			DoApplyAdjustParamsPresetGroup(groups);
			DoApplyDestinationParamsPresetGroup(groups);
            DoApplyPrinterParamsPresetGroup(groups);
			DoApplyAccountPresetGroup(groups);
		}

		/// <summary>
		/// All four accounting settings follow the single Account flag.
		/// </summary>
		private void DoApplyAccountPresetGroup(PresetGroups groups)
		{
			AccountingSettings	stg = Setup.AccountingSettings;

			stg.LastAccountName.InPreset = groups.Account;
			stg.Comment.InPreset = groups.Account;
			stg.PromptBeforeEveryBatchScan.InPreset = groups.Account;
			stg.PromptBeforeEveryScan.InPreset = groups.Account;
		}

		/// <summary>
		/// Every input size setting, including size method and oversize, follows the InputSize
		/// flag.
		/// </summary>
		protected void DoApplyOriginalParamsPresetGroup(PresetGroups groups)
		{
			OriginalSettings	stg = Setup.OriginalSettings;
			
			stg.Length.InPreset = groups.InputSize;
			stg.OverSize.InPreset = groups.InputSize;
			stg.SizeMethod.InPreset = groups.InputSize;
			stg.AutoSizeMethod.InPreset = groups.InputSize;
			stg.Width.InPreset = groups.InputSize;
			stg.XOffset.InPreset = groups.InputSize;
			stg.YOffset.InPreset = groups.InputSize;
		}

		protected void DoApplyAdjustParamsPresetGroup(PresetGroups groups)
		{
			FileAdjustSettings	stg = Setup.FileAdjustmentSettings;

			stg.ScanMode.InPreset = groups.ImageType;
			stg.BalanceR.InPreset = groups.ColorAndPalette;
			stg.BalanceG.InPreset = groups.ColorAndPalette;
			stg.BalanceB.InPreset = groups.ColorAndPalette;
			stg.EnhanceGray.InPreset = groups.ColorAndPalette;
			stg.IndexedColorMap.InPreset = groups.ColorAndPalette;
			stg.AutoIndexedColor.InPreset = groups.ColorAndPalette;
			stg.AutoIndexedWantedNumberOfColor.InPreset = groups.ColorAndPalette;
			stg.Saturation.InPreset = groups.ColorAndPalette;
			stg.BwErrorDiffusion.InPreset = groups.LevelsAndThresholding;   
			stg.BwThreshold.InPreset = groups.LevelsAndThresholding;
			// Manual white and black points join the preset only when their automatic counterpart
			// is off. They read the Auto values as they are when this method runs.
			stg.WhitePoint.InPreset = !stg.AutoWhitePoint.Value && groups.LevelsAndThresholding;
			stg.BlackPoint.InPreset = !stg.AutoBlackPoint.Value && groups.LevelsAndThresholding;
			stg.AutoWhitePoint.InPreset = groups.LevelsAndThresholding;
			stg.AutoBlackPoint.InPreset = groups.LevelsAndThresholding;
			stg.Brightness.InPreset = groups.LevelsAndThresholding;
			stg.Contrast.InPreset = groups.LevelsAndThresholding;
			stg.Despeckle.InPreset = groups.LevelsAndThresholding;
			// Same rule for the enhance-black and enhance-white levels: they are included only
			// while the automatic option is off.
			stg.EnhanceBlack.InPreset = !stg.AutoEnhanceBlack.Value && groups.LevelsAndThresholding; 
			stg.EnhanceWhite.InPreset = !stg.AutoEnhanceWhite.Value && groups.LevelsAndThresholding;
			stg.AutoEnhanceBlack.InPreset = groups.LevelsAndThresholding;
			stg.AutoEnhanceWhite.InPreset = groups.LevelsAndThresholding;
			stg.Gamma.InPreset = groups.LevelsAndThresholding;
			stg.Holefilling.InPreset = groups.LevelsAndThresholding;
			stg.Invert.InPreset = groups.LevelsAndThresholding;
			stg.BwAdaptiveLevel.InPreset = groups.LevelsAndThresholding;
			stg.BwAdaptiveLevel2012.InPreset = groups.LevelsAndThresholding;
			stg.BWAMethod.InPreset = groups.LevelsAndThresholding;
			stg.UnsharpIntensity.InPreset = groups.SharpenAndBlur;
			stg.UnsharpRadius.InPreset = groups.SharpenAndBlur;
			stg.UnsharpThreshold.InPreset = groups.SharpenAndBlur;
			stg.SmoothenRadius.InPreset = groups.SharpenAndBlur;
			stg.SmoothenIntensity.InPreset = groups.SharpenAndBlur;
			stg.Mirror.InPreset = groups.RotationAndMirror;
			stg.AutoAlign.InPreset = groups.RotationAndMirror;
			// A manual alignment is included only when auto-align is off, checked at call time.
			stg.Align.InPreset = !stg.AutoAlign.Value && groups.RotationAndMirror;
			stg.FixedRotation.InPreset = groups.RotationAndMirror;
		}

		protected void DoApplyDestinationParamsPresetGroup(PresetGroups groups)
		{
			DestinationSettings	stg = Setup.DestinationSettings;

			stg.FileDestination.InPreset            = groups.FileDestination;
			stg.FileFormat.InPreset                 = groups.FileName;
			stg.FileNameWithoutExtension.InPreset   = groups.FileName;
			stg.FilePath.InPreset                   = groups.FileName;
			// The e-mail fields and the ICC rendering intent never take part in this preset,
			// whatever the groups say.
			stg.ToAddress.InPreset                  = false;
			stg.RecipientName.InPreset              = false;
			stg.Subject.InPreset                    = false;
			stg.Message.InPreset                    = false;
			stg.InheritFilename.InPreset            = groups.FileName;
			stg.IfFileExists.InPreset               = groups.Options;
			stg.FileDeviceIccFile.InPreset          = groups.Options;
			stg.FileColorSpace.InPreset             = groups.Options;
			stg.FileIccRenderingIntent.InPreset     = false;
			// Of the output size settings, only the scale follows the Resize flag. Length, width,
			// offsets and size method are always excluded here and are read by
			// DoSetInputOutputPresetSettings instead.
			stg.OutputScale.InPreset                = groups.Resize;
			stg.OutputLength.InPreset               = false;
			stg.OutputWidth.InPreset                = false;
			stg.OutputXOffset.InPreset              = false;
			stg.OutputYOffset.InPreset              = false;
			stg.OutputSizeMethod.InPreset           = false;
			stg.PrintColorManagementMode.InPreset   = groups.ColorManagement;
			stg.PrintICCProfileDestination.InPreset = groups.ColorManagement;
			stg.PrintIccFileSource.InPreset         = groups.ColorManagement;
			stg.PrintICCRenderIntent.InPreset       = groups.ColorManagement;
		}

		protected void DoApplyPrinterParamsPresetGroup(PresetGroups groups)
		{
			PrinterSettings	stg = Setup.PrinterSettings;
			
			// Each printer setting follows its own group flag, and the remaining print options
			// share PrintOther.
			stg.Printer.InPreset = groups.Printer;
			stg.Copies.InPreset = groups.Copies;
			stg.PaperSource.InPreset = groups.MediaSource;
			stg.BidirMediaSourceName.InPreset = groups.MediaSource;
			stg.Quality.InPreset = groups.Quality;
			stg.CompensateForMargins.InPreset = groups.PrintOther;
			stg.FoldingStyle.InPreset = groups.PrintOther;
			stg.MediaDestination.InPreset = groups.PrintOther;
			stg.Nesting.InPreset = groups.PrintOther;
			stg.ReverseOrder.InPreset = groups.PrintOther;
		}

		/// <summary>
		/// Deleting a custom preset is delegated to the static
		/// FileAdjustSettings.DeleteCustomPreset for the given file.
		/// </summary>
		protected override void DoDeleteCustomPreset(string file)
		{
			FileAdjustSettings.DeleteCustomPreset(file);
		}

		/// <summary>
		/// Checks the image adjust, original and destination sections. The non-short-circuit &amp;
		/// runs every check even after one has returned false.
		/// </summary>
		protected override bool IsPresetValid(IReadOnlyProfile prof)
		{
			bool result = Setup.FileAdjustmentSettings.CheckPresetValid(prof, "Image adjust settings");
			result = result & Setup.OriginalSettings.CheckPresetValid(prof, "Original settings");
			result = result & Setup.DestinationSettings.CheckPresetValid(prof, "Destination settings");
			return result;
		}
	}
}
