/*
 * Turns saved scan presets into undoable history actions, and writes the current scan state back
 * out as presets. Loading reads each parameter group (scanner, original, preferences, custom,
 * custom original, destination) from the profile into history actions and drops a fixed set of
 * excluded IDs. It records each action's value in presetIdValueDict, then appends one callback
 * action that replays input and output size in a fixed order. That action's do handler depends on
 * the input size method that comes after loading, and its undo handler on the method that was
 * active before. Saving, validity checks and preset-group flags go through the same parameter
 * groups, reached via scanOperations and generalOperations.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AMS.Profile;
using GalretiaImageIOCOMLib;

namespace Galretia.BusinessEngine
{
	/// <summary>
	/// Scan preset handler built on GalretiaPresets; the base class receives the preference
	/// parameter m_ScanCopyModePreset and the scan preset path, and this class supplies the
	/// scan-specific load, save, validate and group logic.
	/// </summary>
	public class GalretiaScanPresets : GalretiaPresets
	{
		/// <summary>
		/// Source of the scanner, original and destination parameter objects and of the
		/// InputOutputSizePolicy that the size callbacks call; it is set once by the constructor.
		/// </summary>
		private GalretiaScanOperations scanOperations;

		public GalretiaScanPresets(GalretiaScanOperations logic, GalretiaGeneralOperations generalOperations) :
			base(generalOperations, generalOperations.ThePreferenceParams.m_ScanCopyModePreset, IxnoRelPaths.PresetsScan)
		{
			scanOperations = logic;
		}

		/// <summary>
		/// Checks the input size method. If it is in the preset a modified
		/// get/set history action and preset list is created. If the
		/// input size mothod is not in the preset, it is still possible
		/// that it needds to be modified later due to input size
		/// specifications, so a null action is created to allow for later
		/// modifications of the history actions.
		/// </summary>
		private SIZEMETHOD LoadAndCorrectSMAfterIn(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
		{
			// Starts from the current input size method so that a profile without this setting
			// leaves the method unchanged and adds nothing to the dictionary.
			SIZEMETHOD smAfterIn = OriginalParams.SizeMethod.Value;
			object val = OriginalParams.SizeMethod.LoadSetting(profile, strOriginalSettings);
			if (val != null)
			{
				bool addSmToPresetIdValueDict = true;
				smAfterIn = (SIZEMETHOD)val;
				// A stored method the current model doesn't list in ValidEnums is replaced. For
				// example, a stored AUTOSIZE with AUTOLENGTH valid becomes AUTOLENGTH, while
				// AUTOWIDTH, or any method when AUTOLENGTH isn't valid, falls back to FIXEDSIZE.
				if (!OriginalParams.SizeMethod.ValidEnums.Contains(smAfterIn))
				{
					if ((SIZEMETHOD.AUTOWIDTH != smAfterIn) &&
						OriginalParams.SizeMethod.ValidEnums.Contains(SIZEMETHOD.AUTOLENGTH))
					{
						smAfterIn = SIZEMETHOD.AUTOLENGTH;
					}
					else
					{
						// The FIXEDSIZE fallback leaves the dictionary without a size method
						// entry.
						smAfterIn = SIZEMETHOD.FIXEDSIZE;
						addSmToPresetIdValueDict = false;
					}
				}
				// When an entry is written, it holds the value exactly as read from the profile,
				// not the corrected smAfterIn.
				if (addSmToPresetIdValueDict)
				{
					UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.SizeMethod.ParameterID, val);
				}
			}

			// The result picks which do handler DoSetInputOutputPresetSettings attaches to its
			// FINAL_SIZE action.
			return smAfterIn;
		}

		/// <summary>
		/// Checks the input L parameter. A modified
		/// get/set history action and preset list is created.
		/// </summary>
		private double LoadAndCorrectL(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
		{
			// Keeps the current length unless the profile holds a positive value; zero, negative
			// or missing stored lengths are ignored and not recorded.
			double l = OriginalParams.Length.Value;
			object val = OriginalParams.Length.LoadSetting(profile, strOriginalSettings);
			if (val != null && ((double)val) > 0)
			{
				// Stored lengths are in 1/1200 inch, so a stored 12000 is 10 inches, converted
				// into whatever unit is current; the dictionary gets the converted value.
				l = GalretiaUnits.ConvertToCurrent(((double)val), GalretiaUnits.unitType.inchDiv1200);
				UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.Length.ParameterID, l);
			}
			return l;
		}

		/// <summary>
		/// Checks the input y parameter. A modified
		/// get/set history action and preset list is created.
		/// </summary>
		private double LoadAndCorrectY(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict)
		{
			// Same rule as LoadAndCorrectL: only a positive stored offset replaces the current
			// one, and it is converted from 1/1200 inch to current units before being recorded.
			double y = OriginalParams.YOffset.Value;
			object val = OriginalParams.YOffset.LoadSetting(profile, strOriginalSettings);
			if (val != null && ((double)val) > 0)
			{
				y = GalretiaUnits.ConvertToCurrent(((double)val), GalretiaUnits.unitType.inchDiv1200);
				UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.YOffset.ParameterID, y);
			}
			return y;
		}

		/// <summary>
		/// Checks the input width parameter. A modified
		/// get/set history action and preset list is created.
		/// </summary>
		private double LoadAndCorrectW(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict, double maxW)
		{
			// Only a positive stored width is used; otherwise the current width is returned and
			// nothing is recorded.
			double width = OriginalParams.Width.Value;
			object val = OriginalParams.Width.LoadSetting(profile, strOriginalSettings);
			if (val != null && (((double)val) > 0))
			{
				width = GalretiaUnits.ConvertToCurrent(((double)val), GalretiaUnits.unitType.inchDiv1200);
				// A converted width above 10000 cm is replaced by maxW, the scanner's maximum
				// width passed in by the caller. The dictionary receives this final width.
				if (width > GalretiaUnits.ConvertToCurrent(10000, GalretiaUnits.unitType.cm))
				{
					width = maxW;
				}

				UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.Width.ParameterID, width);
			}
			return width;
		}

		/// <summary>
		/// Checks the input x parameter. If it is in the preset a modified
		/// get/set history action and preset list is created. If the
		/// input size mothod is not in the preset, it is still possible
		/// that it needds to be modified later due to input size
		/// specifications, so a null action is created to allow for later
		/// modifications of the history actions.
		/// </summary>
		private double LoadAndCorrectX(ref IReadOnlyProfile profile, ref Dictionary<int, object> presetIdValueDict, double w, double maxW)
		{
			// Takes w in current units, as returned by LoadAndCorrectW. The test below converts w
			// back to 1/1200 inch so that it can be added to the raw stored offset; a stored
			// offset is used only when offset plus width is positive.
			double x = OriginalParams.XOffset.Value;
			object val = OriginalParams.XOffset.LoadSetting(profile, strOriginalSettings);
			if (val != null && ((((double)val) + GalretiaUnits.Convert(w, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200)) > 0))
			{
				x = GalretiaUnits.ConvertToCurrent(((double)val), GalretiaUnits.unitType.inchDiv1200);
			}

			// x offset also has to be adjusted if the selected width
			// does not fit in the current active model scan window.
			if (w + x > GalretiaUnits.ConvertToCurrent(10000, GalretiaUnits.unitType.cm))
			{
				// When the offset plus width passes 10000 cm, the window is centred in maxW. For
				// example, maxW 36 and w 24 give x = 6. Only this corrected offset is recorded; an
				// offset taken unchanged from the profile is not added to the dictionary here.
				x = (maxW - w) / 2;
				UpdatePresetIdValueDict(ref presetIdValueDict, OriginalParams.XOffset.ParameterID, x);
			}

			return x;
		}

		/// <summary>
		/// Builds up the history actions needed to perform some extra
		/// copy parameters that need to be unrolled in a specific
		/// order.
		/// </summary>
		internal bool DoSetInputOutputPresetSettings(ref IReadOnlyProfile profile, ref List<HistoryAction> historyActions, ref Dictionary<int, object> presetIdValueDict)
		{
			/// ********************************************************************
			/// Getting all history actions need to track the values before the
			/// preset loaded...
			/// ********************************************************************
			SIZEMETHOD smBeforeIn = OriginalParams.SizeMethod.Value;
			// The original input size method is read before this call and captured by the undo
			// handlers; the corrected method from the preset drives the do handlers.
			SIZEMETHOD smAfterIn = LoadAndCorrectSMAfterIn(ref profile, ref presetIdValueDict);

			// The output size method defaults to its current value and is replaced by the stored
			// one when the profile has it.
			object val = ScanDestinationParams.OutputSizeMethod.LoadSetting(profile, strDestSettings);
			SIZEMETHOD smBeforeOut = ScanDestinationParams.OutputSizeMethod.Value;
			SIZEMETHOD smAfterOut = smBeforeOut;
			if (val != null)
			{
				UpdatePresetIdValueDict(ref presetIdValueDict, ScanDestinationParams.OutputSizeMethod.ParameterID, val);
				smAfterOut = (SIZEMETHOD)val;
			}
		
			// Snapshot of the input geometry and output settings before anything is applied. The
			// undo handlers restore these, and the do handlers reuse some of them for dimensions
			// the new method doesn't load.
			double orgL = OriginalParams.Length.Value;
			double orgY = OriginalParams.YOffset.Value;
			double orgW = OriginalParams.Width.Value;
			double orgX = OriginalParams.XOffset.Value;
		
			double orgSO = ScanDestinationParams.OutputScale.Value;
			double orgWO = ScanDestinationParams.OutputWidth.Value;
			double orgLO = ScanDestinationParams.OutputLength.Value;
			double orgXO = ScanDestinationParams.OutputXOffset.Value;
			double orgYO = ScanDestinationParams.OutputYOffset.Value;

			// store current values as output and adjust them if something
			// is to be loaded below.
			double scaleOut = orgSO;
			double wOut = orgWO;
			double lOut = orgLO;
			double xOut = orgXO;
			double yOut = orgYO;

			// prepare new values for the output size if in the preset is defined
			val = ScanDestinationParams.OutputScale.LoadSetting(profile, strDestSettings);
			// A stored output scale forces the new output method to AUTOSIZE, whatever method was
			// stored.
			if (val != null)
			{
				double scale = (double)val;
				// The dictionary entry is capped at OutputScale.Max.
				if (scale > ScanDestinationParams.OutputScale.Max)
				{
					scale = ScanDestinationParams.OutputScale.Max;
				}

				UpdatePresetIdValueDict(ref presetIdValueDict, ScanDestinationParams.OutputScale.ParameterID, scale);
				
				scaleOut = (double)val;
				// Because of this, a preset holding a scale never loads output length, offsets or
				// width below.
				smAfterOut = SIZEMETHOD.AUTOSIZE;
			}
			
			// Each output dimension is loaded only when present, converted from 1/1200 inch to
			// current units, and recorded; missing ones keep the values captured above.
			if (smAfterOut != SIZEMETHOD.AUTOSIZE)
			{
				val = ScanDestinationParams.OutputLength.LoadSetting(profile, strDestSettings);
				if (val != null)
				{
					lOut = GalretiaUnits.ConvertToCurrent(((double)val), GalretiaUnits.unitType.inchDiv1200);
					UpdatePresetIdValueDict(ref presetIdValueDict, ScanDestinationParams.OutputLength.ParameterID, lOut);
				}
				
				val = ScanDestinationParams.OutputYOffset.LoadSetting(profile, strDestSettings);
				if (val != null)
				{
					yOut = GalretiaUnits.ConvertToCurrent(((double)val), GalretiaUnits.unitType.inchDiv1200);
					UpdatePresetIdValueDict(ref presetIdValueDict, ScanDestinationParams.OutputYOffset.ParameterID, yOut);
				}

				val = ScanDestinationParams.OutputWidth.LoadSetting(profile, strDestSettings);
				if (val != null)
				{
					wOut = GalretiaUnits.ConvertToCurrent(((double)val), GalretiaUnits.unitType.inchDiv1200);
					UpdatePresetIdValueDict(ref presetIdValueDict, ScanDestinationParams.OutputWidth.ParameterID, wOut);
				}

				val = ScanDestinationParams.OutputXOffset.LoadSetting(profile, strDestSettings);
				if (val != null)
				{
					xOut = GalretiaUnits.ConvertToCurrent(((double)val), GalretiaUnits.unitType.inchDiv1200);
					UpdatePresetIdValueDict(ref presetIdValueDict, ScanDestinationParams.OutputXOffset.ParameterID, xOut);
				}
			}

			// One action carries the whole size change under the FINAL_SIZE ID, so do and undo
			// apply input and output size together and in a fixed order.
			CallbackBasedHistoryAction cbha = new CallbackBasedHistoryAction((int)PARAMETER_ID.FINAL_SIZE);

			// Using delegates to have the values rolled out lazy when the history actions are played
			// ie. at creation time the new values are subject to change in the callback methods.
			switch (smAfterIn)
			{
				// AUTOSIZE loads no input geometry. Its handler sets the output scale (when the
				// output is AUTOSIZE), then the input method, then the output geometry when the
				// output method is the enum's zero value.
				case SIZEMETHOD.AUTOSIZE:
					cbha.DoCmdHandler += delegate
					{
						// Each handler saves HistoryEnabled, turns it off for the policy calls and
						// puts the saved flag back, so the earlier state is kept whether or not
						// history was on.
						bool bHistoryEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

						if (smAfterOut == SIZEMETHOD.AUTOSIZE)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(scaleOut);
						}

						scanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(smAfterIn);

						if (smAfterOut == 0)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
						}

						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bHistoryEnabled;

						return true;
					};
					break;

				case SIZEMETHOD.AUTOWIDTH:
					{
						// AUTOWIDTH reads length and Y offset from the preset but keeps the
						// original X offset and width in the input size call.
						double l = LoadAndCorrectL(ref profile, ref presetIdValueDict);
                        double y = LoadAndCorrectY(ref profile, ref presetIdValueDict);
						cbha.DoCmdHandler += delegate
						{
							bool bHistoryEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
							HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

							if (smAfterOut == SIZEMETHOD.AUTOSIZE)
							{
								scanOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(scaleOut);
							}

							// The input size is set before the input method is switched to
							// smAfterIn.
							scanOperations.InputOutputSizePolicy.ChangeInputSize(orgX, y, orgW, l);
							scanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(smAfterIn);

							if (smAfterOut == 0)
							{
								scanOperations.InputOutputSizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
							}

							HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bHistoryEnabled;

							return true;
						};

					}
					break;

				case SIZEMETHOD.AUTOLENGTH:
					{
						// AUTOLENGTH reads width first, because LoadAndCorrectX needs the loaded
						// width to test and centre the X offset; the original Y offset and length
						// are kept.
						double w = LoadAndCorrectW(ref profile, ref presetIdValueDict, scanOperations.TheScannerSpecs.MaxWidth);
						double x = LoadAndCorrectX(ref profile, ref presetIdValueDict, w, scanOperations.TheScannerSpecs.MaxWidth);

						cbha.DoCmdHandler += delegate
						{
							bool bHistoryEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
							HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

							if (smAfterOut == SIZEMETHOD.AUTOSIZE)
							{
								scanOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(scaleOut);
							}

							scanOperations.InputOutputSizePolicy.ChangeInputSize(x, orgY, w, orgL);
							scanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(smAfterIn);

							if (smAfterOut == 0)
							{
								scanOperations.InputOutputSizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
							}

							HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bHistoryEnabled;
							return true;

						};
					}
					break;

				case SIZEMETHOD.FIXEDSIZE:
					{
						// FIXEDSIZE loads all four input dimensions; width again comes before X
						// for the same reason as in AUTOLENGTH.
						double l = LoadAndCorrectL(ref profile, ref presetIdValueDict);
						double y = LoadAndCorrectY(ref profile, ref presetIdValueDict);
						double w = LoadAndCorrectW(ref profile, ref presetIdValueDict, scanOperations.TheScannerSpecs.MaxWidth);
						double x = LoadAndCorrectX(ref profile, ref presetIdValueDict, w, scanOperations.TheScannerSpecs.MaxWidth);

						cbha.DoCmdHandler += delegate
						{
							bool bHistoryEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
							HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

							if (smAfterOut == SIZEMETHOD.AUTOSIZE)
							{
								scanOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(scaleOut);
							}

							// This handler sets the input size but makes no ChangeInputSizeMethod
							// call.
							scanOperations.InputOutputSizePolicy.ChangeInputSize(x, y, w, l);

							if (smAfterOut == 0)
							{
								scanOperations.InputOutputSizePolicy.ChangeOutputSize(xOut, yOut, wOut, lOut);
							}

							HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bHistoryEnabled;
							return true;

						};
					}
					// A method other than these four leaves the action without a do handler; it is
					// still added to the list.
					break;
			}

			/********************************************************************
			 * Setting up undo history actions. The history action manager
			 * executes undo actions in reversed order.
			 ********************************************************************/
			switch (smBeforeIn)
			{
				// The undo handlers mirror the do handlers but use smBeforeIn, smBeforeOut and the
				// snapshot values taken at the start of this method.
				case SIZEMETHOD.AUTOSIZE:
					cbha.UndoCmdHandler += delegate
					{
						bool bHistoryEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

						if (smBeforeOut == SIZEMETHOD.AUTOSIZE)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(orgSO);
						}
						scanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(smBeforeIn);
                        if (smBeforeOut == 0)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
						}

						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bHistoryEnabled;
						return true;
					};
					break;

				// For AUTOWIDTH and AUTOLENGTH the full original input rectangle is restored
				// before the input method is set back.
				case SIZEMETHOD.AUTOWIDTH:

					cbha.UndoCmdHandler += delegate
					{
						bool bHistoryEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

						if (smBeforeOut == SIZEMETHOD.AUTOSIZE)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(orgSO);
						}
						scanOperations.InputOutputSizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
						scanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(smBeforeIn);
						if (smBeforeOut == 0)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
						}

						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bHistoryEnabled;
						return true;
					};
					break;

				case SIZEMETHOD.AUTOLENGTH:

					cbha.UndoCmdHandler += delegate
					{
						bool bHistoryEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

						if (smBeforeOut == SIZEMETHOD.AUTOSIZE)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(orgSO);
						}

						scanOperations.InputOutputSizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
						scanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(smBeforeIn);

						if (smBeforeOut == 0)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
						}

						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bHistoryEnabled;
						return true;
					};
					break;

				// For FIXEDSIZE the order differs from the other undo handlers: input size and
				// method come first, then the output scale and output geometry.
				case SIZEMETHOD.FIXEDSIZE:

					cbha.UndoCmdHandler += delegate
					{
						bool bHistoryEnabled = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

						scanOperations.InputOutputSizePolicy.ChangeInputSize(orgX, orgY, orgW, orgL);
						scanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(smBeforeIn);

						if (smBeforeOut == SIZEMETHOD.AUTOSIZE)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputScaleOnly(orgSO);
						}
						if (smBeforeOut == 0)
						{
							scanOperations.InputOutputSizePolicy.ChangeOutputSize(orgXO, orgYO, orgWO, orgLO);
						}
						HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bHistoryEnabled;
						return true;
					};
					break;
			}

			// The combined size action is appended after all regular actions, so it comes last in
			// the list.
			historyActions.Add(cbha);

			// Always returns true, whether or not any setting was found in the profile.
			return true;
		}

		/// <summary>
		/// Loads a scan preset into a history action list. No parameters are
		/// changed, so the caller is responsible for actually applying
		/// the actions. For this there is either ExecuteCommand to execute
		/// the list of history actions in the actions parameter, or Undo/Redo
		/// to execute the history actions in the HistoryActionsManager.
		/// </summary>
		protected override void LoadPresetToHistory(ref IReadOnlyProfile prof, ref List<HistoryAction> historyActions, string file, ref Dictionary<int, object> presetIdValueDict)
		{
			// Each group is loaded in turn; a failure is only logged, and the remaining groups are
			// still loaded.
			bool bRet = true;

			// Only the scanner group receives the preset file name.
			bRet = ScanParams.LoadPresetToHistory(ref prof, strScanSettings, ref historyActions, file);
			GalretiaLog.Log.WriteLineIf(!bRet, GalretiaLog.Log.Level.Error, "Error during ScanParams.LoadPresetToHistory");

			bRet = OriginalParams.LoadPresetToHistory(ref prof, strOriginalSettings, ref historyActions);
			GalretiaLog.Log.WriteLineIf(!bRet, GalretiaLog.Log.Level.Error, "Error during OriginalParams.LoadPresetToHistory");

			bRet = Preferences.LoadPresetToHistory(ref prof, strPreferenceSettings, ref historyActions);
			GalretiaLog.Log.WriteLineIf(!bRet, GalretiaLog.Log.Level.Error, "Error during Preferences.LoadPresetToHistory");

			bRet = Custom.LoadPresetToHistory(ref prof, strCustomSettings, ref historyActions);
			GalretiaLog.Log.WriteLineIf(!bRet, GalretiaLog.Log.Level.Error, "Error during Custom.LoadPresetToHistory");

			bRet = CustomOriginal.LoadPresetToHistory(ref prof, strCustomOriginalSettings, ref historyActions);
			GalretiaLog.Log.WriteLineIf(!bRet, GalretiaLog.Log.Level.Error, "Error during CustomOriginal.LoadPresetToHistory");

			// This load retrieves a setting that has side-effects when set, so
			// we load it even though we don't use the value here.
			object val = ScanParams.ScanMode.LoadSetting(prof, strScanSettings);

			// Destination parameters are loaded last among the groups, after the ScanMode setting
			// has been read.
			bRet = ScanDestinationParams.LoadPresetToHistory(ref prof, strDestSettings, ref historyActions);
			GalretiaLog.Log.WriteLineIf(!bRet, GalretiaLog.Log.Level.Error, "Error during ScanDestinationParams.LoadPresetToHistory");

			// Let's exclude some history actions
			historyActions.RemoveAll(new Predicate<HistoryAction>(ExcludeFromActions));

			// Storing new values of the output history to the preset in memory. 
			foreach (HistoryAction hs in historyActions)
			{
				// Only IDs not yet in the dictionary are added, so any value already there for an
				// ID is kept, and the first action for a duplicate ID supplies the value.
				if (!presetIdValueDict.ContainsKey(hs.ID))
				{
					presetIdValueDict.Add(hs.ID, hs.ValueObject());
				}
			}

			// Let's adjust the history actions to legacy settings - that we handle special
			// by callbackbased history actions.
			DoSetInputOutputPresetSettings(ref prof, ref historyActions, ref presetIdValueDict);
		}

		/// <summary>
		/// HistorActions involving the paper feeder need to be changed due to the
		/// fact that feeder versus tray selection no longer is an external setting, but
		/// an interior state. For now, just remove them.
		/// </summary>
		private static bool ExcludeFromActions(HistoryAction hs)
		{
			// Returns true for the six IDs below, which RemoveAll then drops from the loaded
			// actions; every other ID is kept.
			switch (hs.ID)
			{
				case ((int)PARAMETER_ID.SCAN_SOURCE):
				case ((int)PARAMETER_ID.SCANNER_INDEX):
				case ((int)PARAMETER_ID.PRINT_FEEDER_PRESENT):
				case ((int)PARAMETER_ID.PRINT_PAPER_SOURCE):
				case ((int)PARAMETER_ID.PRINT_REPRINT_FROM_BUFFER):
				case ((int)PARAMETER_ID.SERIES):
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// ID under which this preset handler is identified to the base class.
		/// </summary>
		protected override PARAMETER_ID PresetId
		{
			get
			{
				return PARAMETER_ID.SCAN_PRESET;
			}
		}

		/// <summary>
		/// Saves all scan paramters to a preset.
		/// </summary>
		protected override bool DoCreatePreset(ref IProfile prof, string file)
		{
			// Groups are written in a fixed order and the chain stops at the first failure, so
			// later groups are not written and false is returned.
			bool bRet = ScanParams.DoCreatePreset(ref prof, strScanSettings, file);
			if (bRet)
				bRet = OriginalParams.DoCreatePreset(ref prof, strOriginalSettings);
			if (bRet)
				bRet = ScanDestinationParams.DoCreatePreset(ref prof, strDestSettings);
			if (bRet)
				bRet = Preferences.DoCreatePreset(ref prof, strPreferenceSettings);
			if (bRet)
				bRet = Custom.DoCreatePreset(ref prof, strCustomSettings);
			if(bRet)
				bRet = CustomOriginal.DoCreatePreset(ref prof, strCustomOriginalSettings);
			return bRet;
		}

		/// <summary>
		/// Applies a group of preset to CustomParams menu items.
		/// </summary>
		protected override void DoApplyPresetGroups(presetGroupType presetGroups)
		{
			// Sets the InPreset flag of each parameter from the selected groups, which decides
			// which parameters are part of a preset.
			DoApplyOriginalParamsPresetGroup(presetGroups);
			DoApplyScanParamsPresetGroup(presetGroups);
			DoApplyDestinationParamsPresetGroup(presetGroups);
			DoApplyPreferenceParamsPresetGroup();
			DoApplyCustomPresetGroup(presetGroups);
			DoApplyCustomOriginalPresetGroup(presetGroups);
		}

		/// <summary>
		/// All five custom parameters follow the single Custom group flag.
		/// </summary>
		protected void DoApplyCustomPresetGroup(presetGroupType customGroups)
		{
			Custom.ManualSize.InPreset = customGroups.Custom;
			Custom.CurrentTypePreset.InPreset = customGroups.Custom;
			Custom.ResolutionBackupScan.InPreset = customGroups.Custom;
			Custom.ResolutionBackupCopy.InPreset = customGroups.Custom;
			Custom.DestinationSettingsIndex.InPreset = customGroups.Custom;
		}
		protected void DoApplyCustomOriginalPresetGroup(presetGroupType customGroups)
		{
			// The three scan resolution parameters follow the CustomOriginal group flag.
			CustomOriginal.ScanResolutionFast.InPreset = customGroups.CustomOriginal;
			CustomOriginal.ScanResolutionNormal.InPreset = customGroups.CustomOriginal;
			CustomOriginal.ScanResolutionBest.InPreset = customGroups.CustomOriginal;
		}

		protected void DoApplyPreferenceParamsPresetGroup()
		{
			// Preference parameters are always excluded, whatever groups are chosen, which is why
			// this method takes no argument.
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

		protected void DoApplyOriginalParamsPresetGroup(presetGroupType presetGroups)
		{
			// All six input size parameters, size method included, follow the InputSize group.
			OriginalParams.Length.InPreset = presetGroups.InputSize;
			OriginalParams.OverSize.InPreset = presetGroups.InputSize;
			OriginalParams.SizeMethod.InPreset = presetGroups.InputSize;
			OriginalParams.Width.InPreset = presetGroups.InputSize;
			OriginalParams.XOffset.InPreset = presetGroups.InputSize;
			OriginalParams.YOffset.InPreset = presetGroups.InputSize;
		}

		/// <summary>
		/// Applies a group of preset to ScanParams menu items.
		/// </summary>
		protected void DoApplyScanParamsPresetGroup(presetGroupType presetGroups)
		{
			// Resolution and ResolutionMethod share the Resolution group, and ScanMode follows
			// ImageType.
			ScanParams.ScanMode.InPreset = presetGroups.ImageType;
			ScanParams.Resolution.InPreset = presetGroups.Resolution;
			ScanParams.ResolutionMethod.InPreset = presetGroups.Resolution;
        
			ScanParams.BalanceR.InPreset = presetGroups.ColorAndPalette;
			ScanParams.BalanceG.InPreset = presetGroups.ColorAndPalette;
			ScanParams.BalanceB.InPreset = presetGroups.ColorAndPalette;
			ScanParams.EnhanceGray.InPreset = presetGroups.ColorAndPalette;     
			ScanParams.IndexedColorMap.InPreset = presetGroups.ColorAndPalette;
			ScanParams.AutoIndexedColor.InPreset = presetGroups.ColorAndPalette;
			ScanParams.AutoIndexedWantedNumberOfColor.InPreset = presetGroups.ColorAndPalette;
			ScanParams.Saturation.InPreset = presetGroups.ColorAndPalette;


			ScanParams.BwThreshold.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.WhitePointR.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.WhitePointG.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.WhitePointB.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.BlackPointR.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.BlackPointG.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.BlackPointB.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.Brightness.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.Contrast.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.Despeckle.InPreset = presetGroups.LevelsAndThresholding;
			// A manual black or white enhancement is included only when its automatic counterpart
			// is currently off and the group is selected; the automatic flags themselves follow
			// the group alone.
			ScanParams.EnhanceBlack.InPreset = (!ScanParams.AutoEnhanceBlack.Value && presetGroups.LevelsAndThresholding);
			ScanParams.EnhanceWhite.InPreset = (!ScanParams.AutoEnhanceWhite.Value && presetGroups.LevelsAndThresholding);
			ScanParams.AutoEnhanceBlack.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.AutoEnhanceWhite.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.Gamma.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.Holefilling.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.Invert.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.BwAdaptiveLevel.InPreset = presetGroups.LevelsAndThresholding;
			ScanParams.UnsharpIntensity.InPreset = presetGroups.SharpenAndBlur;
			ScanParams.UnsharpRadius.InPreset = presetGroups.SharpenAndBlur;
			ScanParams.UnsharpThreshold.InPreset = presetGroups.SharpenAndBlur;
			ScanParams.Smoothen.InPreset = presetGroups.SharpenAndBlur;

			ScanParams.FillColor.InPreset = presetGroups.RotationAndMirror;
			ScanParams.Mirror.InPreset = presetGroups.RotationAndMirror;
			ScanParams.AutoAlign.InPreset = presetGroups.RotationAndMirror;
			// Manual alignment is included only when AutoAlign is off, by the same rule.
			ScanParams.Align.InPreset = (!ScanParams.AutoAlign.Value && presetGroups.RotationAndMirror);
			ScanParams.FixedRotation.InPreset = presetGroups.RotationAndMirror;

			// FastLoad is included if either the Advanced or the FastLoad group is selected; every
			// other parameter below follows Advanced only.
			ScanParams.FastLoad.InPreset = (presetGroups.Advanced || presetGroups.FastLoad);
			ScanParams.SoftLoad.InPreset = presetGroups.Advanced;
			ScanParams.EjectMethod.InPreset = presetGroups.Advanced;
			ScanParams.ALE.InPreset = presetGroups.Advanced;
			ScanParams.EHA.InPreset = presetGroups.Advanced;
			ScanParams.AutoPaperLoad.InPreset = presetGroups.Advanced;
			ScanParams.AutoPaperLoadDelay.InPreset = presetGroups.Advanced;
			ScanParams.TopOffset.InPreset = presetGroups.Advanced;
			ScanParams.BottomOffset.InPreset = presetGroups.Advanced;
			ScanParams.LeftOffset.InPreset = presetGroups.Advanced;
			ScanParams.ScanSpeedLimit.InPreset = presetGroups.Advanced;
			ScanParams.ScanSpeedLimitAbs.InPreset = presetGroups.Advanced;
			ScanParams.StitchingAB.InPreset = presetGroups.Advanced;
			ScanParams.StitchingBC.InPreset = presetGroups.Advanced;
			ScanParams.StitchingCD.InPreset = presetGroups.Advanced;
			ScanParams.StitchingDE.InPreset = presetGroups.Advanced;
			ScanParams.StitchingEF.InPreset = presetGroups.Advanced;
			ScanParams.StitchThick.InPreset = presetGroups.Advanced;
			ScanParams.StitchThin.InPreset = presetGroups.Advanced;
			ScanParams.EjectMethod.InPreset = presetGroups.Advanced;
			ScanParams.HighQuality.InPreset = presetGroups.Advanced;
			ScanParams.VerticalAdjustmentFactor.InPreset = presetGroups.Advanced;
			ScanParams.HorizontalAdjustmentFactor.InPreset = presetGroups.Advanced;
		}

		/// <summary>
		/// Applies a group of preset to DestinationParams menu items.
		/// </summary>
		protected void DoApplyDestinationParamsPresetGroup(presetGroupType presetGroups)
		{
			// The destination itself is never part of a preset.
			ScanDestinationParams.Destination.InPreset = false;

			ScanDestinationParams.FileDestination.InPreset = presetGroups.FileDestination;
			ScanDestinationParams.FileFormat.InPreset = presetGroups.FileName;
			ScanDestinationParams.FileName.InPreset = presetGroups.FileName;
			ScanDestinationParams.FilePath.InPreset = presetGroups.FileName;
			ScanDestinationParams.IfFileExists.InPreset = presetGroups.Options;
			ScanDestinationParams.FileIccFile.InPreset = presetGroups.Options;

			ScanDestinationParams.NumPrintCopies.InPreset = presetGroups.Copies;

			// With Resize selected, the output size method is always included, plus either the
			// scale or the four output dimensions, depending on the current output method.
			if (presetGroups.Resize)
			{
				// A current AUTOSIZE output includes only the scale. This matches loading, where a
				// stored scale forces AUTOSIZE and skips the dimensions.
				if (ScanDestinationParams.OutputSizeMethod.Value == SIZEMETHOD.AUTOSIZE)
				{
					ScanDestinationParams.OutputScale.InPreset = true;
					ScanDestinationParams.OutputLength.InPreset = false;
					ScanDestinationParams.OutputWidth.InPreset = false;
					ScanDestinationParams.OutputXOffset.InPreset = false;
					ScanDestinationParams.OutputYOffset.InPreset = false;
				}
				else
				{
					// Any other current output method includes the four output dimensions and
					// leaves out the scale.
					ScanDestinationParams.OutputScale.InPreset = false;
					ScanDestinationParams.OutputLength.InPreset = true;
					ScanDestinationParams.OutputWidth.InPreset = true;
					ScanDestinationParams.OutputXOffset.InPreset = true;
					ScanDestinationParams.OutputYOffset.InPreset = true;
				}
				ScanDestinationParams.OutputSizeMethod.InPreset = true;
			}
			else
			{
				// Without Resize, all six output size parameters are left out.
				ScanDestinationParams.OutputLength.InPreset = false;
				ScanDestinationParams.OutputWidth.InPreset = false;
				ScanDestinationParams.OutputXOffset.InPreset = false;
				ScanDestinationParams.OutputYOffset.InPreset = false;
				ScanDestinationParams.OutputScale.InPreset = false;
				ScanDestinationParams.OutputSizeMethod.InPreset = false;
			}

			ScanDestinationParams.PrinterName.InPreset = presetGroups.Printer;

			ScanDestinationParams.PrintCLCProfile.InPreset = presetGroups.ColorManagement;
			ScanDestinationParams.PrintColorManagementMode.InPreset = presetGroups.ColorManagement;
			ScanDestinationParams.PrintICCProfileDestination.InPreset = presetGroups.ColorManagement;
			ScanDestinationParams.PrintICCFileSource.InPreset = presetGroups.ColorManagement;
			ScanDestinationParams.PrintICCRenderIntent.InPreset = presetGroups.ColorManagement;

			ScanDestinationParams.PrintPaperSource.InPreset = presetGroups.MediaSource;
			ScanDestinationParams.PrintQuality.InPreset = presetGroups.Quality;
		}

		protected override void DoDeleteCustomPreset(string file)
		{
			// Deletion is passed to ParamsScanner with the given file name.
			ParamsScanner.DeleteCustomPreset(file);
		}

		/// <summary>
		/// Checks the if the current preset is valid.
		/// </summary>
		/// <param name="prof">Preset name</param>
		/// <returns>true or false</returns>
		protected override bool IsPresetValid(ref IReadOnlyProfile prof)
		{
			// The three parameter groups are each checked, and all three must pass.
			bool bScanParams = ScanParams.CheckPresetValid(ref prof, strScanSettings);
			bool bOriginalParams = OriginalParams.CheckPresetValid(ref prof, strOriginalSettings);
			bool bDestParams = ScanDestinationParams.CheckPresetValid(ref prof, strDestSettings);
			// The preferences check is run, but its result doesn't affect the return value.
			Preferences.CheckPresetValid(ref prof, strPreferenceSettings);

			return (bScanParams && bOriginalParams && bDestParams);
		}

		protected ParamsScanner ScanParams
		{
			// These accessors read through scanOperations and generalOperations on each use rather
			// than caching the parameter objects.
			get { return scanOperations.TheScannerParams; }
		}

		protected ParamsOriginal OriginalParams
		{
			get { return scanOperations.TheOriginalParams; }
		}

		protected ParamsDestination ScanDestinationParams
		{
			get { return scanOperations.TheDestinationParams; }
		}

		protected ParamsPreferences Preferences
		{
			get { return generalOperations.ThePreferenceParams; }
		}

		protected ParamsCustom Custom
		{
			get { return generalOperations.TheCustomParams; }
		}

		protected ParamsCustomOriginal CustomOriginal
		{
			get { return generalOperations.TheCustomOriginalParams; }
		}
	}
}
