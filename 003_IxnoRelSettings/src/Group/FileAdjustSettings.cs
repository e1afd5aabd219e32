/*
 * Holds the image-adjust settings for an image loaded from a file and keeps them within what the
 * file's native scan mode allows. The constructor builds each setting, hooks change events and
 * calls Reset, which limits the selectable scan modes by the file's native mode, sets defaults and
 * applies ranges. A change to ScanMode re-applies ranges and pushes notifications for every
 * setting. Preset methods save and load the settings through a profile section, with the indexed
 * color map kept in a separate XML file beside the preset file. CheckPresetValid and
 * CheckPresetGroups inspect a preset before it is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AMS.Profile;
using IxnoRel.TaskEngine;
using IxnoRel.Primitives;
using IxnoRel.Features;
using IxnoRel.Settings.Item;
using IxnoRel.TaskEngine.Property;
using GalretiaLog;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Preset;

namespace IxnoRel.Settings.Group
{
	public class FileAdjustSettings : AdjustBaseSettings
	{
		/// <summary>
		/// Source of the file's NativeScanMode, which Reset, SetDefaults and CheckPresetValid all
		/// read; the parameterless constructor leaves it null and does not call Reset.
		/// </summary>
		private readonly FileReaderPropertyInterface _inputFileSpecs;
		/// <summary>
		/// Re-entrancy flag for ChangeScanMode, set for the span of one mode change.
		/// </summary>
		private bool _bInChangeScanMode;

		/// <summary>
		/// Suffix added to the full preset file name to get the indexed color map file, so
		/// "Scan1.ini" maps to "Scan1.ini.IndexColors.xml".
		/// </summary>
		private const string _sIndexColorPresetEnding = ".IndexColors.xml";

		public FileAdjustSettings() : base("unit tests", new DetectionResults()) { }
		public FileAdjustSettings(FileReaderPropertyInterface inputFileSpecs, DetectionResults detection)
			: base("FILE-", detection)
		{
			if (inputFileSpecs == null)
				System.Diagnostics.Debugger.Break();

			// Order matters: the settings must exist before handlers are attached to them, and
			// Reset relies on both, since it reads _inputFileSpecs and the ScanMode setting.
			UseHistory = true;

			_inputFileSpecs = inputFileSpecs;
			CreateProperties();
			AddPropertyEventHandlers();
			Reset();
		}

		#region ISetting Members
		/// <summary>
		/// Each setting is created from a value ID and a matching in-preset ID, then passed to
		/// AddToAllParams as the value of the assignment, so the property and the registered entry
		/// are the same object. Several settings share one in-preset ID, such as the three unsharp
		/// values or WhitePoint, BlackPoint and their auto flags.
		/// </summary>
		private void CreateProperties()
		{
			AddToAllParams(ScanMode = EnumSetting<ScanModeType>.CreateNew(
				PARAMETER_ID.FILE_MODE, PARAMETER_ID.FILE_MODE_IN_PRESET, true));

			AddToAllParams(Gamma = RangeSetting<double>.CreateNew(
				PARAMETER_ID.FILE_GAMMA, PARAMETER_ID.FILE_GAMMA_IN_PRESET, true));

			AddToAllParams(UnsharpIntensity = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_UNSHARP_INTENSITY, PARAMETER_ID.FILE_UNSHARP_IN_PRESET, true));

			AddToAllParams(UnsharpRadius = RangeSetting<double>.CreateNew(
				PARAMETER_ID.FILE_UNSHARP_RADIUS, PARAMETER_ID.FILE_UNSHARP_IN_PRESET, true));

			AddToAllParams(UnsharpThreshold = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_UNSHARP_THRESHOLD, PARAMETER_ID.FILE_UNSHARP_IN_PRESET, true));

			AddToAllParams(SmoothenRadius = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_SMOOTHEN_RADIUS, PARAMETER_ID.FILE_SMOOTHEN_IN_PRESET, true));

			AddToAllParams(SmoothenIntensity = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_SMOOTHEN_INTENSITY, PARAMETER_ID.FILE_SMOOTHEN_IN_PRESET, true));

			AddToAllParams(Despeckle = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_DESPECLE, PARAMETER_ID.FILE_DESPECLE_IN_PRESET, true));

			AddToAllParams(Holefilling = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_HOLEFILLING, PARAMETER_ID.FILE_HOLEFILLING_IN_PRESET, true));

			AddToAllParams(BwErrorDiffusion = EnumSetting<BwErrorDiffusionType>.CreateNew(
				PARAMETER_ID.FILE_THRESHOLD_ERROR_DIFFUSION, PARAMETER_ID.FILE_THRESHOLD_IN_PRESET, true));

			AddToAllParams(BwThreshold = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_THRESHOLD, PARAMETER_ID.FILE_THRESHOLD_IN_PRESET, true));

			AddToAllParams(BwAdaptiveLevel = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_LEVEL, PARAMETER_ID.FILE_LEVEL_IN_PRESET, true));

			AddToAllParams(BwAdaptiveLevel2012 = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_LEVEL2012, PARAMETER_ID.FILE_LEVEL2012_IN_PRESET, true));

			AddToAllParams(BWAMethod = EnumSetting<BwaMethodType>.CreateNew(
				PARAMETER_ID.FILE_BWAMETHOD, PARAMETER_ID.FILE_BWAMETHOD_IN_PRESET, false));

			AddToAllParams(WhitePoint = RangeReadonlySetting<int>.CreateNew(
				PARAMETER_ID.FILE_WHITEPOINT, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));

			AddToAllParams(BlackPoint = RangeReadonlySetting<int>.CreateNew(
				PARAMETER_ID.FILE_BLACKPOINT, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, true));

			AddToAllParams(AutoWhitePoint = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.FILE_AUTO_WHITEPOINT, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, false));

			AddToAllParams(AutoBlackPoint = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.FILE_AUTO_BLACKPOINT, PARAMETER_ID.FILE_BWPOINT_IN_PRESET, false));

			AddToAllParams(Saturation = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_SATURATION, PARAMETER_ID.FILE_SATURATION_IN_PRESET, true));

			AddToAllParams(BalanceR = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_BALANCER, PARAMETER_ID.FILE_BALANCE_IN_PRESET, true));

			AddToAllParams(BalanceG = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_BALANCEG, PARAMETER_ID.FILE_BALANCE_IN_PRESET, true));

			AddToAllParams(BalanceB = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_BALANCEB, PARAMETER_ID.FILE_BALANCE_IN_PRESET, true));

			AddToAllParams(Brightness = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_BRIGHTNESS, PARAMETER_ID.FILE_BRIGHTNESS_IN_PRESET, true));

			AddToAllParams(Contrast = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_CONTRAST, PARAMETER_ID.FILE_CONTRAST_IN_PRESET, true));

			AddToAllParams(Invert = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.FILE_INVERT, PARAMETER_ID.FILE_INVERT_IN_PRESET, false));

			AddToAllParams(Mirror = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.FILE_MIRROR, PARAMETER_ID.FILE_MIRROR_IN_PRESET, false));

			AddToAllParams(EnhanceGray = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.FILE_ENHANCE_GRAY, PARAMETER_ID.FILE_ENHANCE_GRAY_IN_PRESET, false));

			AddToAllParams(EnhanceWhite = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_ENHANCE_WHITE, PARAMETER_ID.FILE_ENHANCE_WHITE_IN_PRESET, false));

			AddToAllParams(EnhanceBlack = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_ENHANCE_BLACK, PARAMETER_ID.FILE_ENHANCE_BLACK_IN_PRESET, false));

			AddToAllParams(AutoEnhanceWhite = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE, PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE_IN_PRESET, false));

			AddToAllParams(AutoEnhanceBlack = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK, PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK_IN_PRESET, false));

			AddToAllParams(AutoAlign = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.FILE_AUTOALIGN, PARAMETER_ID.FILE_AUTOALIGN_IN_PRESET, false));

			AddToAllParams(Align = RangeSetting<double>.CreateNew(
				PARAMETER_ID.FILE_ALIGN, PARAMETER_ID.FILE_ALIGN_IN_PRESET, false));

			AddToAllParams(FixedRotation = EnumSetting<double>.CreateNew(
				PARAMETER_ID.FILE_FIXED_ROTATION, PARAMETER_ID.FILE_FIXED_ROTATION_IN_PRESET, false));

			AddToAllParams(IndexedColorMap = SimpleSetting<IndexedColorMap>.CreateNew(
				PARAMETER_ID.FILE_INDEXCOLOR_MAP, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));

			AddToAllParams(IndexedColorShowInViewer = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.FILE_INDEXCOLOR_SHOW_IN_VIEWER, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));

			AddToAllParams(AutoIndexedColor = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.FILE_AUTO_INDEXCOLOR, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));

			AddToAllParams(AutoIndexedWantedNumberOfColor = RangeSetting<int>.CreateNew(
				PARAMETER_ID.FILE_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS, PARAMETER_ID.FILE_INDEXCOLOR_IN_PRESET, false));


			// This list leaves out ScanMode and IndexedColorMap; LoadPresetToHistory handles those
			// two separately, ScanMode before the list and the color map from its own XML file
			// after it.
			ParamsWithNullArg = new ISettingPersistance[] {
				SmoothenRadius   
				,SmoothenIntensity   
				,UnsharpIntensity   
				,UnsharpRadius   
				,UnsharpThreshold
				,Gamma   
				,Holefilling   
				,Despeckle   
				,BwErrorDiffusion
				,BwThreshold   
				,BwAdaptiveLevel   
				,BwAdaptiveLevel2012 
				,BWAMethod
				,WhitePoint   
				,BlackPoint   
				,AutoWhitePoint   
				,AutoBlackPoint   
				,Saturation   
				,BalanceR   
				,BalanceG   
				,BalanceB   
				,Brightness   
				,Contrast   
				,EnhanceGray
				,EnhanceWhite   
				,EnhanceBlack   
				,AutoEnhanceWhite   
				,AutoEnhanceBlack   
				,AutoAlign   
				,Align   
				,FixedRotation
				,Invert   
				,Mirror 
				,IndexedColorShowInViewer 
				,AutoIndexedColor 
				,AutoIndexedWantedNumberOfColor
			};
		}
		#endregion

		#region Setting Events
		/// <summary>
		/// Re-applies ranges, reports FILE_MODE as changed and then pushes notifications for every
		/// setting. If one of those notifications raises ScanMode.ParamChanged again, the flag
		/// makes the nested call return at once instead of recursing.
		/// </summary>
		private void ChangeScanMode()
		{
			if (_bInChangeScanMode)
				return;
			_bInChangeScanMode = true;

			SetRanges();

			FireParamChanged(PARAMETER_ID.FILE_MODE, false);
			
			ForceNotifyParams();
			_bInChangeScanMode = false;
		}
		#endregion

		#region Event Handler
		/// <summary>
		/// ScanMode changes run the full mode-change path, while IndexedColorMap changes are only
		/// relayed with their own ID and Forced flag to listeners of this group. The base handlers
		/// are attached after these two.
		/// </summary>
		protected override void AddPropertyEventHandlers()
		{
			ScanMode.ParamChanged += (a, e) =>
			{
				ChangeScanMode();
			};

			IndexedColorMap.ParamChanged += (sender, a) =>
			{
				FireParamChanged(a.ID, a.Forced);
			};
			
			base.AddPropertyEventHandlers();
		}
		#endregion

		#region Preset Handling
		/// <summary>
		/// Writes ScanMode first, then the base group's settings, into the given section, then
		/// handles the color map file. When the map is not part of the preset, an existing map file
		/// is deleted, so a stale map is not picked up later by LoadPresetToHistory or
		/// CheckPresetGroups. The method returns true on every path that completes.
		/// </summary>
		internal bool DoCreatePreset(IProfile profile, string sectionname, string presetfile)
		{
			ScanMode.SaveSettingIfInPreset(profile, sectionname);

			base.DoCreatePreset(profile, sectionname);

			string indexpreset = presetfile + _sIndexColorPresetEnding;

			if (IndexedColorMap.InPreset)
			{
				XmlProfileGalretiaIndexedColor.Save(indexpreset, IndexedColorMap.Value);
			}
			else
			{
				if (System.IO.File.Exists(indexpreset))
					System.IO.File.Delete(indexpreset);
			}
			return true;

		}

		/// <summary>
		/// Removes only the color map file beside a preset; the preset file itself is left to the
		/// caller.
		/// </summary>
		internal static void DeleteCustomPreset(string presetfile)
		{
			string indexpreset = presetfile + _sIndexColorPresetEnding;

			if (System.IO.File.Exists(indexpreset))
				System.IO.File.Delete(indexpreset);
	
		}
	
		/// <summary>
		/// Adds history actions for a preset instead of applying values directly. A missing section
		/// returns true with no actions added. The ScanMode action, when the section stores a mode,
		/// is appended before the other settings' actions, and the color map action, if its file
		/// exists, comes last.
		/// </summary>
		internal bool LoadPresetToHistory(IReadOnlyProfile profile, string presetsection, List<HistoryAction> historyActions, string presetfile)
		{
			if (!profile.GetSectionNames().Contains(presetsection))
				return true;

			// The mode is read here only to see whether the section stores one, so an absent mode
			// adds no history action.
			object oMode = ScanMode.LoadSetting(profile, presetsection);

			if (oMode != null)
				ScanMode.LoadSettingToHistory(profile, presetsection, historyActions);
			
			foreach (ISettingPersistance setting in ParamsWithNullArg)
				setting.LoadSettingToHistory(profile, presetsection, historyActions);


			string indexpreset = presetfile + _sIndexColorPresetEnding;

			if (System.IO.File.Exists(indexpreset))
			{
				XmlProfileGalretiaIndexedColor xmlprofile = new XmlProfileGalretiaIndexedColor(indexpreset);
				IndexedColorMap.AddValueToHistory(xmlprofile.IndexedColorMap, historyActions);
			}
			return true;
		}

		/// <summary>
		/// Sets flags in the caller's PresetGroups for each group that has at least one value
		/// stored in the section. Flags are only ever set to true, never cleared, so results add up
		/// to what the caller passed in. An invalid preset returns false before any flag is
		/// touched.
		/// </summary>
		internal bool CheckPresetGroups(IReadOnlyProfile profile, string presetsection, ref PresetGroups presetGroupes, string presetfile)
		{
			if (!CheckPresetValid(profile, presetsection))
				return false;

			object oMode = ScanMode.LoadSetting(profile, presetsection);

			if (oMode != null)
				presetGroupes.ImageType = true;


			// Each else-if chain stops at the first stored value, because one hit is enough to
			// mark its group; for example a stored SmoothenRadius alone sets SharpenAndBlur
			// without loading the other four.
			if (SmoothenRadius.LoadSetting(profile, presetsection) != null)
				presetGroupes.SharpenAndBlur = true;
			else if (SmoothenIntensity.LoadSetting(profile, presetsection) != null)
				presetGroupes.SharpenAndBlur = true;
			else if (UnsharpRadius.LoadSetting(profile, presetsection) != null)
				presetGroupes.SharpenAndBlur = true;
			else if (UnsharpIntensity.LoadSetting(profile, presetsection) != null)
				presetGroupes.SharpenAndBlur = true;
			else if (UnsharpThreshold.LoadSetting(profile, presetsection) != null)
				presetGroupes.SharpenAndBlur = true;

			if (Gamma.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (Holefilling.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (Despeckle.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (EnhanceWhite.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (EnhanceBlack.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (AutoEnhanceWhite.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (AutoEnhanceBlack.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (BwErrorDiffusion.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (BwThreshold.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (WhitePoint.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (BlackPoint.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (AutoWhitePoint.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (AutoBlackPoint.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (Brightness.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (Contrast.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (Invert.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (BwAdaptiveLevel.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (BwAdaptiveLevel2012.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;
			else if (BWAMethod.LoadSetting(profile, presetsection) != null)
				presetGroupes.LevelsAndThresholding = true;

			if (AutoAlign.LoadSetting(profile, presetsection) != null)
				presetGroupes.RotationAndMirror = true;
			else if (Align.LoadSetting(profile, presetsection) != null)
				presetGroupes.RotationAndMirror = true;
			else if (FixedRotation.LoadSetting(profile, presetsection) != null)
				presetGroupes.RotationAndMirror = true;
			else if (Mirror.LoadSetting(profile, presetsection) != null)
				presetGroupes.RotationAndMirror = true;

			if (Saturation.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorAndPalette = true;
			else if (BalanceR.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorAndPalette = true;
			else if (BalanceG.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorAndPalette = true;
			else if (BalanceB.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorAndPalette = true;
			else if (AutoIndexedColor.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorAndPalette = true;
			else if (EnhanceGray.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorAndPalette = true;
			else
			{
				// The color map file is opened only when none of the color settings above is
				// stored, and it marks ColorAndPalette only if the file yields a map.
				string indexpreset = presetfile + _sIndexColorPresetEnding;

				if (System.IO.File.Exists(indexpreset))
				{
					XmlProfileGalretiaIndexedColor xmlprofile = new XmlProfileGalretiaIndexedColor(indexpreset);
					if (xmlprofile.IndexedColorMap != null)
						presetGroupes.ColorAndPalette = true;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns true when the section is missing or stores no mode, because then the preset
		/// forces no mode. It returns false when the stored value cannot be cast to ScanModeType or
		/// no file specs are present. For example, a GRAYTONE file with a preset mode of COLOR24BIT
		/// returns false.
		/// </summary>
		public override bool CheckPresetValid(IReadOnlyProfile profile, string presetsection)
		{
			if (!profile.GetSectionNames().Contains(presetsection))
				return true;

			object oMode = ScanMode.LoadSetting(profile, presetsection);
			if (oMode == null)
				return true;
			

			// convert them
			ScanModeType mode;

			try{ mode = (ScanModeType)oMode; }
			catch
			{
				return false;
			}

			// The native mode is needed for the check below, so without file specs the preset is
			// refused.
			if (_inputFileSpecs == null)
				return false;

			ScanModeType modeFile = _inputFileSpecs.NativeScanMode;

			// A preset that sets a mode must suit the file's native mode. Native BWTHRESHOLD,
			// BWADAPTIVE and COLORINDEXED reject every preset mode. GRAYTONE accepts
			// BWTHRESHOLD, GRAYTONE and BWADAPTIVE. COLOR24BIT accepts itself and
			// COLORINDEXED. Any other native mode accepts all.
			switch (modeFile)
			{
				case ScanModeType.BWTHRESHOLD:
				case ScanModeType.BWADAPTIVE:
				case ScanModeType.COLORINDEXED:
					return false;
				case ScanModeType.GRAYTONE:
					switch (mode)
					{
						case ScanModeType.BWTHRESHOLD:
						case ScanModeType.GRAYTONE:
						case ScanModeType.BWADAPTIVE:
							return true;
						default:
							return false;
					}
				case ScanModeType.COLOR24BIT:
					switch (mode)
					{
						case ScanModeType.COLOR24BIT:
						case ScanModeType.COLORINDEXED:
							return true;
						default:
							return false;
					}
			}
			return true;
		}
		#endregion

		#region SettingProperty Handling
		/// <summary>
		/// Ranges come only from the shared image-adjust ranges; ScanMode itself has no range here.
		/// </summary>
		private void SetRanges()
		{
			SetImageAdjustRanges();
		}
		/// <summary>
		/// The default scan mode is the file's native mode, set before the image-adjust defaults.
		/// </summary>
		private void SetDefaults()
		{
			ScanMode.SetDefault(_inputFileSpecs.NativeScanMode);
			SetImageAdjustDefaults();
		}
		#endregion

		#region Parameter Handling
		/// <summary>
		/// Resets ScanMode without any notification, then resets the image-adjust parameters.
		/// </summary>
		public void ResetParameters()
		{
			ScanMode.Reset(ParameterNotifyType.Never);
			ResetImageAdjustParameters();
		}

		/// <summary>
		/// Re-entrancy flag for ForceNotifyParams, needed because ChangeScanMode calls it and it in
		/// turn notifies ScanMode.
		/// </summary>
		private bool _bInForceNotify;
		/// <summary>
		/// Notifies ScanMode and IndexedColorMap, which this class owns, before the base class
		/// notifies its own settings.
		/// </summary>
		public override void ForceNotifyParams()
		{
			if (_bInForceNotify)
				return;
			_bInForceNotify = true;

					
			ScanMode.ForceNotifyValueChanged();
			IndexedColorMap.ForceNotifyValueChanged();

			base.ForceNotifyParams();
			_bInForceNotify = false;
		}

		/// <summary>
		/// Starts from every ScanModeType value and removes the ones the native mode rules out. For
		/// example, a BWADAPTIVE file loses COLOR24BIT, COLORINDEXED, GRAYTONE and BWTHRESHOLD.
		/// COLOR24BIT and any other native mode keep the full list.
		/// </summary>
		public override void Reset()
		{
			IList<ScanModeType> possibleScanModesFile = new List<ScanModeType>();
			foreach (ScanModeType mod in Enum.GetValues(typeof(ScanModeType)))
				possibleScanModesFile.Add(mod);

			switch (_inputFileSpecs.NativeScanMode)
			{
				case ScanModeType.GRAYTONE:
					possibleScanModesFile.Remove(ScanModeType.COLOR24BIT);
					possibleScanModesFile.Remove(ScanModeType.COLORINDEXED);
					break;
				case ScanModeType.COLORINDEXED:
					possibleScanModesFile.Remove(ScanModeType.COLOR24BIT);
					possibleScanModesFile.Remove(ScanModeType.GRAYTONE);
					break;
				case ScanModeType.BWADAPTIVE:
					possibleScanModesFile.Remove(ScanModeType.COLOR24BIT);
					possibleScanModesFile.Remove(ScanModeType.COLORINDEXED);
					possibleScanModesFile.Remove(ScanModeType.GRAYTONE);
					possibleScanModesFile.Remove(ScanModeType.BWTHRESHOLD);
					break;
				case ScanModeType.BWTHRESHOLD:
					possibleScanModesFile.Remove(ScanModeType.COLOR24BIT);
					possibleScanModesFile.Remove(ScanModeType.COLORINDEXED);
					possibleScanModesFile.Remove(ScanModeType.GRAYTONE);
					possibleScanModesFile.Remove(ScanModeType.BWADAPTIVE);
					break;
			}
			// The valid modes are set before SetDefaults, so the native mode given as default is
			// checked against the new list and not the old one.
			ScanMode.SetValidEnumsUnfiltered(possibleScanModesFile);

			SetDefaults();

			// Values are reset to the new defaults before ranges are applied.
			ResetParameters();
			SetRanges();
		}

		/// <summary>
		/// Overridden with an empty body, so loading through this call reads nothing; these
		/// settings are read through the preset methods above.
		/// </summary>
		public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
		{
			
		}
		/// <summary>
		/// Overridden with an empty body, so saving through this call writes nothing;
		/// DoCreatePreset writes these settings instead.
		/// </summary>
		public override void SaveSettings(IProfile profile)
		{
			
		}
		#endregion
	}
}
