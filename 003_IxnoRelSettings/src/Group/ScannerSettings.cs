/*
 * Holds the scanner-side settings group: the selected scanner, scan mode, resolution, image
 * adjustments, indexed colors and device options. Each option is a setting object registered in
 * CreateProperties, and most of them are persisted and loaded by the base class through the
 * ParamsWithNullArg list. Valid values, defaults and ranges come from the
 * IScannerPropertyInterface and are rebuilt by Reset, which refreshes valid enums, sets defaults,
 * copies those defaults into the values and then applies ranges, in that order. A scanner switch
 * runs through an undoable history action whose helper saves the old scanner's XML file, points
 * the interface at the new device, resets, and loads that device's file. Presets are written,
 * loaded as history actions and inspected for which option groups they contain, while the indexed
 * color map is kept in a side file next to the preset or settings file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IxnoRel.Features;
using IxnoRel.Primitives;
using GalretiaLog;

using IxnoRel.Settings.Preset;
using TELSALIA.Logic.OS;
using IxnoRel.Settings.Properties;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.TaskEngine.Interfaces;
using AMS.Profile;
using IxnoRel.Primitives.History;
using System.IO;
using IxnoRel.Settings.Item;
using System.Xml.Serialization;
using System.Xml;
using Galretia.Errors;

namespace IxnoRel.Settings.Group
{
	public class ScannerSettings : AdjustBaseSettings
	{
		/// <summary>
		/// Source of every scanner-dependent list, default and range used below. Only the public
		/// constructor assigns it; the protected constructor leaves it null.
		/// </summary>
		private readonly IScannerPropertyInterface scannerInterface = null;
		/// <summary>
		/// Set to true for the whole of UpdateScanners and back to false at its end, so code
		/// reacting to the resulting scanner change can tell that a list refresh triggered it.
		/// </summary>
		public bool UpdatingScannerList = false;

		public EnumReadonlySetting<string> Scanner;
		public EnumSetting<ResolutionMethodType> ResolutionMethod;
		public RangeSetting<int> Resolution;
		public EnumSetting<EjectMethodType> EjectMethod;
		public SimpleSetting<bool> SoftLoad;
		public SimpleSetting<bool> FastLoad;
		public SimpleSetting<bool> ALE;
		public SimpleSetting<bool> EHA;
		public SimpleSetting<bool> HighQuality;
		public SimpleSetting<bool> AutoPaperLoad;
		public RangeSetting<double> AutoPaperLoadDelay;
		public RangeSetting<double> VerticalAdjustmentFactor;
		public RangeSetting<double> HorizontalAdjustmentFactor;
		public UnitRangeSetting TopOffset;
		public UnitRangeSetting LeftOffset;
		public UnitRangeSetting BottomOffset;
		/// <summary>
		/// Holds one speed limit per connection type, filled from the four connection types in
		/// CreateProperties. Only the entry for the interface's current Connection gets a scanner
		/// default and range in SetScanSpeedDefaults.
		/// </summary>
		public Dictionary<ConnectionType, RangeSetting<double>> ScanSpeedLimits;
		/// <summary>
		/// Seven stitch corrections, one per seam ID from AB to GH. Index i is paired with index i
		/// of scannerInterface.StitchCorrections in SetStitchDefaults.
		/// </summary>
		public RangeSetting<int>[] StitchCorrections;
		public SimpleSetting<bool> StitchThin;
		public SimpleSetting<bool> StitchThick;
		public EnumSetting<OptimizeMethodType> Enable16BitFromScannerToSws;
		public SimpleSetting<LightSourceType> LightSource;
		public SimpleSetting<bool> OffsetLoad;
		public SimpleSetting<bool> FullLengthAutoSize;
		public EnumSetting<LoadPositionType> LoadPosition;
		public SimpleSetting<bool> ManualLoad;
		public SimpleSetting<AlignmentMethodType> AlignmentMethod;
		public RangeSetting<int> ExposuresPerLine;

		/// <summary>
		/// The steps run in a fixed order: settings must exist before handlers are attached to
		/// them, the scanner list is filled without a rescan, and Reset(false) then builds defaults
		/// and ranges for whatever scanner was selected.
		/// </summary>
		public ScannerSettings(IScannerPropertyInterface scannerInterface, DetectionResults detection)
			: base(SectionNameGeneral, detection)
		{
			// On a null interface Debugger.Break is called, and construction goes on with the null
			// value.
			if (scannerInterface == null)
				Debugger.Break();
			this.scannerInterface = scannerInterface;
			UseHistory = true;
			CreateProperties();
			AddPropertyEventHandlers();
			// With false, no RefreshScannerList call is made. This may still select a scanner
			// through ChangeScanner when the stored value is not among the available ones.
			UpdateScanners(false);
			Reset(false);
		}

		/// <summary>
		/// Creates each setting with its parameter ID, its in-preset ID and a flag, and registers
		/// it through AddToAllParams. Several settings share one in-preset ID, such as the three
		/// unsharp settings or the three color balances, so they travel in presets as one group. At
		/// the end it builds the list the base class persists generically.
		/// </summary>
		private void CreateProperties()
		{
			// scanner, mode and resolution
			AddToAllParams(Scanner = EnumReadonlySetting<string>.CreateNew(
				PARAMETER_ID.SCAN_SCANNER, PARAMETER_ID.SCAN_SCANNER_IN_PRESET, false));
			AddToAllParams(ScanMode = EnumSetting<ScanModeType>.CreateNew(
				PARAMETER_ID.SCAN_MODE, PARAMETER_ID.SCAN_MODE_IN_PRESET, true));
			AddToAllParams(ResolutionMethod = EnumSetting<ResolutionMethodType>.CreateNew(
				PARAMETER_ID.SCAN_RESOLUTIONMETHOD, PARAMETER_ID.SCAN_RESOLUTION_IN_PRESET, true));
			AddToAllParams(Resolution = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_RESOLUTION, PARAMETER_ID.SCAN_RESOLUTION_IN_PRESET, true));

			// image adjustments
			AddToAllParams(Gamma = RangeSetting<double>.CreateNew(
				PARAMETER_ID.SCAN_GAMMA, PARAMETER_ID.SCAN_GAMMA_IN_PRESET, true));
			AddToAllParams(UnsharpIntensity = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_UNSHARP_INTENSITY, PARAMETER_ID.SCAN_UNSHARP_IN_PRESET, true));
			AddToAllParams(UnsharpRadius = RangeSetting<double>.CreateNew(
				PARAMETER_ID.SCAN_UNSHARP_RADIUS, PARAMETER_ID.SCAN_UNSHARP_IN_PRESET, true));
			AddToAllParams(UnsharpThreshold = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_UNSHARP_THRESHOLD, PARAMETER_ID.SCAN_UNSHARP_IN_PRESET, true));
			AddToAllParams(SmoothenRadius = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_SMOOTHEN_RADIUS, PARAMETER_ID.SCAN_SMOOTHEN_IN_PRESET, true));
			AddToAllParams(SmoothenIntensity = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_SMOOTHEN_INTENSITY, PARAMETER_ID.SCAN_SMOOTHEN_IN_PRESET, true));
			AddToAllParams(Despeckle = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_DESPECLE, PARAMETER_ID.SCAN_DESPECLE_IN_PRESET, true));
			AddToAllParams(Holefilling = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_HOLEFILLING, PARAMETER_ID.SCAN_HOLEFILLING_IN_PRESET, true));
			AddToAllParams(BwErrorDiffusion = EnumSetting<BwErrorDiffusionType>.CreateNew(
				PARAMETER_ID.SCAN_THRESHOLD_ERROR_DIFFUSION, PARAMETER_ID.FILE_THRESHOLD_IN_PRESET, true));
			AddToAllParams(BwThreshold = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_THRESHOLD, PARAMETER_ID.SCAN_THRESHOLD_IN_PRESET, true));
			AddToAllParams(BwAdaptiveLevel = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_LEVEL, PARAMETER_ID.SCAN_LEVEL_IN_PRESET, true));
			AddToAllParams(BwAdaptiveLevel2012 = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_LEVEL2012, PARAMETER_ID.SCAN_LEVEL2012_IN_PRESET, true));
			AddToAllParams(BWAMethod = EnumSetting<BwaMethodType>.CreateNew(
				PARAMETER_ID.SCAN_BWAMETHOD, PARAMETER_ID.SCAN_BWAMETHOD_IN_PRESET, false));
			AddToAllParams(WhitePoint = RangeReadonlySetting<int>.CreateNew(
				PARAMETER_ID.SCAN_WHITEPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
			AddToAllParams(BlackPoint = RangeReadonlySetting<int>.CreateNew(
				PARAMETER_ID.SCAN_BLACKPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
			AddToAllParams(AutoWhitePoint = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_AUTO_WHITEPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
			AddToAllParams(AutoBlackPoint = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_AUTO_BLACKPOINT, PARAMETER_ID.SCAN_BWPOINT_IN_PRESET, true));
			AddToAllParams(Saturation = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_SATURATION, PARAMETER_ID.SCAN_SATURATION_IN_PRESET, true));
			AddToAllParams(BalanceR = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_BALANCER, PARAMETER_ID.SCAN_BALANCE_IN_PRESET, true));
			AddToAllParams(BalanceG = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_BALANCEG, PARAMETER_ID.SCAN_BALANCE_IN_PRESET, true));
			AddToAllParams(BalanceB = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_BALANCEB, PARAMETER_ID.SCAN_BALANCE_IN_PRESET, true));
			AddToAllParams(Brightness = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_BRIGHTNESS, PARAMETER_ID.SCAN_BRIGHTNESS_IN_PRESET, true));
			AddToAllParams(Contrast = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_CONTRAST, PARAMETER_ID.SCAN_CONTRAST_IN_PRESET, true));
			AddToAllParams(Invert = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_INVERT, PARAMETER_ID.SCAN_INVERT_IN_PRESET, false));
			AddToAllParams(Mirror = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_MIRROR, PARAMETER_ID.SCAN_MIRROR_IN_PRESET, false));
			AddToAllParams(EnhanceGray = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_ENHANCE_GRAY, PARAMETER_ID.SCAN_ENHANCE_GRAY_IN_PRESET, true));
			AddToAllParams(EnhanceWhite = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_ENHANCE_WHITE, PARAMETER_ID.SCAN_ENHANCE_WHITE_IN_PRESET, true));
			AddToAllParams(EnhanceBlack = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_ENHANCE_BLACK, PARAMETER_ID.SCAN_ENHANCE_BLACK_IN_PRESET, true));
			AddToAllParams(AutoEnhanceWhite = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE, PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE_IN_PRESET, false));
			AddToAllParams(AutoEnhanceBlack = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK, PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK_IN_PRESET, false));
			AddToAllParams(AutoAlign = SimpleReadonlySetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_AUTOALIGN, PARAMETER_ID.SCAN_AUTOALIGN_IN_PRESET, true));
			AddToAllParams(Align = RangeSetting<double>.CreateNew(
				PARAMETER_ID.SCAN_ALIGN, PARAMETER_ID.SCAN_ALIGN_IN_PRESET, false));
			AddToAllParams(FixedRotation = EnumSetting<double>.CreateNew(
				PARAMETER_ID.SCAN_FIXED_ROTATION, PARAMETER_ID.SCAN_FIXED_ROTATION_IN_PRESET, true));

			// indexed colors
			AddToAllParams(IndexedColorMap = SimpleSetting<IxnoRel.Features.IndexedColorMap>.CreateNew(
				PARAMETER_ID.SCAN_INDEXCOLOR_MAP, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));
			AddToAllParams(IndexedColorShowInViewer = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_INDEXCOLOR_SHOW_IN_VIEWER, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));
			AddToAllParams(AutoIndexedColor = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_AUTO_INDEXCOLOR, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));
			AddToAllParams(AutoIndexedWantedNumberOfColor = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS, PARAMETER_ID.SCAN_INDEXCOLOR_IN_PRESET, false));

			// advanced scanner options
			AddToAllParams(EjectMethod = EnumSetting<EjectMethodType>.CreateNew(
				PARAMETER_ID.SCAN_EJECTMETHOD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(SoftLoad = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_SOFTLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(FastLoad = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_FASTLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(ALE = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_ALE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(EHA = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_EHA, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(HighQuality = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_HIGHQUALITY, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(AutoPaperLoad = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_AUTOPAPERLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(AutoPaperLoadDelay = RangeSetting<double>.CreateNew(
				PARAMETER_ID.SCAN_AUTOLOADDELAY, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));

			// The order of these seven IDs fixes the index of each entry in StitchCorrections: AB
			// lands at 0 and GH at 6.
			var stitchIds = new[]
			{
				PARAMETER_ID.SCAN_STITCHINGAB, PARAMETER_ID.SCAN_STITCHINGBC,
				PARAMETER_ID.SCAN_STITCHINGCD, PARAMETER_ID.SCAN_STITCHINGDE,
				PARAMETER_ID.SCAN_STITCHINGEF, PARAMETER_ID.SCAN_STITCHINGFG,
				PARAMETER_ID.SCAN_STITCHINGGH
			};
			StitchCorrections = new RangeSetting<int>[stitchIds.Length];
			for (int i = 0; i < stitchIds.Length; i++)
			{
				AddToAllParams(StitchCorrections[i] = RangeSetting<int>.CreateNew(
					stitchIds[i], PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			}

			AddToAllParams(VerticalAdjustmentFactor = RangeSetting<double>.CreateNew(
				PARAMETER_ID.SCAN_VERTICALADJUSTMENTFACTOR, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(HorizontalAdjustmentFactor = RangeSetting<double>.CreateNew(
				PARAMETER_ID.SCAN_HORIZONTALADJUSTMENTFACTOR, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(TopOffset = UnitRangeSetting.CreateNewSettingUnitRange(
				PARAMETER_ID.SCAN_TOPOFFSET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true, GalretiaUnits.Scan));
			AddToAllParams(LeftOffset = UnitRangeSetting.CreateNewSettingUnitRange(
				PARAMETER_ID.SCAN_LEFTOFFSET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true, GalretiaUnits.Scan));
			AddToAllParams(BottomOffset = UnitRangeSetting.CreateNewSettingUnitRange(
				PARAMETER_ID.SCAN_BOTTOMOFFSET, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true, GalretiaUnits.Scan));

			// one speed limit per connection type
			var speedLimitConnections = new[]
			{
				ConnectionType.Usb, ConnectionType.Firewire,
				ConnectionType.Ethernet, ConnectionType.Usb3
			};
			// These two arrays run in parallel, so entry i pairs a connection with its ID. For
			// example, index 3 maps Usb3 to SCAN_SCANSPEEDLIMITUSB3; both arrays must keep the
			// same length and order.
			var speedLimitIds = new[]
			{
				PARAMETER_ID.SCAN_SCANSPEEDLIMITUSB, PARAMETER_ID.SCAN_SCANSPEEDLIMITFIREWIRE,
				PARAMETER_ID.SCAN_SCANSPEEDLIMITETHERNET, PARAMETER_ID.SCAN_SCANSPEEDLIMITUSB3
			};
			ScanSpeedLimits = new Dictionary<ConnectionType, RangeSetting<double>>();
			for (int i = 0; i < speedLimitConnections.Length; i++)
			{
				AddToAllParams(ScanSpeedLimits[speedLimitConnections[i]] = RangeSetting<double>.CreateNew(
					speedLimitIds[i], PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			}
			// Every limit starts at -1.0. SetScanSpeedDefaults later replaces this only for the
			// connection in use, and LoadSettings resets a negative stored value for that
			// connection back to its default.
			foreach (var speedLimit in ScanSpeedLimits.Values)
				speedLimit.SetDefault(AdvancedDefaultValues.scan_limit_speed);

			AddToAllParams(StitchThin = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_STITCHTHIN, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(StitchThick = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_STITCHTHICK, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(Enable16BitFromScannerToSws = EnumSetting<OptimizeMethodType>.CreateNew(
				PARAMETER_ID.SCAN_ENABLE_16BIT_FROM_SCANNER_TO_SWS, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(LightSource = SimpleSetting<LightSourceType>.CreateNew(
				PARAMETER_ID.SCAN_LIGHT_SOURCE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(OffsetLoad = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_OFFSETLOAD, PARAMETER_ID.SCAN_LOAD_IN_PRESET, true));
			AddToAllParams(FullLengthAutoSize = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_FULL_LENGTH_AUTOSIZE, PARAMETER_ID.SCAN_FULL_LENGTH_AUTOSIZE_IN_PRESET, true));
			AddToAllParams(LoadPosition = EnumSetting<LoadPositionType>.CreateNew(
				PARAMETER_ID.SCAN_LOADPOSITION, PARAMETER_ID.SCAN_LOAD_IN_PRESET, true));
			AddToAllParams(ManualLoad = SimpleSetting<bool>.CreateNew(
				PARAMETER_ID.SCAN_MANUALLOAD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(AlignmentMethod = SimpleSetting<AlignmentMethodType>.CreateNew(
				PARAMETER_ID.SCAN_ALIGNMENT_METHOD, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));
			AddToAllParams(ExposuresPerLine = RangeSetting<int>.CreateNew(
				PARAMETER_ID.SCAN_EXPOSURES_PER_LINE, PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET, true));

			// Collects every setting except Scanner, ScanMode, ResolutionMethod, Resolution and
			// IndexedColorMap. Those five are saved, loaded and notified explicitly elsewhere in
			// this class, and the rest are handled in bulk through ParamsWithNullArg.
			var nullArgParams = new List<ISettingPersistance>
			{
				SmoothenRadius, SmoothenIntensity, UnsharpIntensity, UnsharpRadius, UnsharpThreshold,
				Gamma, Holefilling, Despeckle, BwErrorDiffusion, BwThreshold, BwAdaptiveLevel,
				BwAdaptiveLevel2012, BWAMethod, WhitePoint, BlackPoint, AutoWhitePoint, AutoBlackPoint,
				Saturation, BalanceR, BalanceG, BalanceB, Brightness, Contrast, EnhanceGray,
				EnhanceWhite, EnhanceBlack, AutoEnhanceWhite, AutoEnhanceBlack, AutoAlign, Align,
				FixedRotation, Invert, Mirror, IndexedColorShowInViewer, AutoIndexedColor,
				AutoIndexedWantedNumberOfColor, EjectMethod, SoftLoad, FastLoad, ALE, EHA,
				HighQuality, AutoPaperLoad, AutoPaperLoadDelay
			};
			nullArgParams.AddRange(StitchCorrections);
			nullArgParams.Add(VerticalAdjustmentFactor);
			nullArgParams.Add(HorizontalAdjustmentFactor);
			nullArgParams.Add(TopOffset);
			nullArgParams.Add(LeftOffset);
			nullArgParams.Add(BottomOffset);
			// The speed limits are added in the order of speedLimitConnections rather than in
			// dictionary order, so the list order stays fixed.
			foreach (var connection in speedLimitConnections)
				nullArgParams.Add(ScanSpeedLimits[connection]);
			nullArgParams.AddRange(new ISettingPersistance[]
			{
				StitchThin, StitchThick, Enable16BitFromScannerToSws, ExposuresPerLine, LightSource,
				OffsetLoad, FullLengthAutoSize, LoadPosition, ManualLoad, AlignmentMethod
			});
			ParamsWithNullArg = nullArgParams.ToArray();
			// An empty array: no setting of this group is excluded from saving and loading.
			ParamsNotToSaveAndLoad = new ISettingPersistance[0];
		}

		/// <summary>
		/// A mode change first rebuilds the resolution method list and resolution range, then
		/// raises SCAN_MODE, then syncs the unit DPI. Last, it re-notifies the resolution and
		/// indexed color settings, so listeners see values that match the new mode.
		/// </summary>
		private void OnChangeScanMode(object sender, EventArgsSetting e)
		{
			UpdateResolutionSpecs();
			FireParamChanged(PARAMETER_ID.SCAN_MODE, false);
			GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
			ResolutionMethod.ForceNotifyValueChanged();
			Resolution.ForceNotifyValueChanged();
			IndexedColorMap.ForceNotifyValueChanged();
		}

		/// <summary>
		/// Refreshes the Scanner valid list from the interface and keeps the selection when it is
		/// still listed; otherwise it switches through ChangeScanner. It always returns true.
		/// </summary>
		public bool UpdateScanners(bool rescan)
		{				
			UpdatingScannerList = true;

			// Only a rescan request makes the interface rebuild its device list; otherwise
			// AvailableScanners is read as it stands.
			if (rescan)
				scannerInterface.RefreshScannerList();

			// valid enums shouldn't be filterted because the scanner modes can change and then the enum
			// should be enabled again.
			Scanner.SetValidEnumsUnfiltered(scannerInterface.AvailableScanners);
			// Current value still available: only a forced notification is sent, and no history
			// entry is made.
			if (Scanner.ValidEnums.Contains(Scanner.Value))
				Scanner.ForceNotifyValueChanged();
			else
			{
				// set the index to 1 if possible to force a scanner change to
				// earlier default behavior selecting first scanner. buggy by design
				// scanner set to valid, but to none existant value while index > 0
				int index = Scanner.ValidEnums.Count > 1 ? 1 : 0;
				// With the list ["a", "b", "c"] the choice is "b" (index 1); with ["a"] it is "a".
				// ChangeScanner records this switch as an undoable history action.
				ChangeScanner(Scanner.ValidEnums[index]);
			}

			UpdatingScannerList = false;
			return true;
		}

		/// <summary>
		/// Passes through the interface's flag without caching it.
		/// </summary>
		public bool PhysicalScannerFound
		{
			get { return scannerInterface.PhysicalScannerFound; }
		}

		/// <summary>
		/// This constructor only runs the base constructor: no interface, settings or handlers are
		/// set up here.
		/// </summary>
		protected ScannerSettings(string sectionName, DetectionResults results) 
            : base(sectionName, results)
		{
		}

		/// <summary>
		/// Reentrancy guard for OnScannerChanged.
		/// </summary>
		bool inOnScannerChanged = false;
		/// <summary>
		/// Forwards a Scanner change as SCAN_SCANNER. A change that is raised again while this
		/// forwarding is still running is dropped by the guard, which stops a recursive loop.
		/// </summary>
		private void OnScannerChanged(object sender, EventArgsSetting e)
		{
			if (inOnScannerChanged)
				return;
			inOnScannerChanged = true;
			FireParamChanged(PARAMETER_ID.SCAN_SCANNER, e.Forced);
			inOnScannerChanged = false;
		}

		/// <summary>
		/// Generic forwarder: re-raises the setting's own ID and Forced flag as this group's
		/// parameter change.
		/// </summary>
		private void OnFireParamChanged(object sender, EventArgsSetting e)
		{
			FireParamChanged(e.ID, e.Forced);
		}

		#region DPI & DPI Method
		/// <summary>
		/// The method list is rebuilt first, then the resolution range, both from the interface's
		/// current specs.
		/// </summary>
		private void UpdateResolutionSpecs()
		{
			UpdateResolutionMethodRange();
			UpdateResolutionRange();
		}

		/// <summary>
		/// Builds the allowed methods in a fixed order: NORMAL, then TURBO only when the scanner
		/// family allows it, then ANTIALIASING. A family without turbo gives [NORMAL,
		/// ANTIALIASING].
		/// </summary>
		private void UpdateResolutionMethodRange()
		{
			var enums = new List<ResolutionMethodType>();
			enums.Add(ResolutionMethodType.NORMAL);
			if (scannerInterface.Family.AllowTurboResolution)
				enums.Add(ResolutionMethodType.TURBO);
			enums.Add(ResolutionMethodType.ANTIALIASING);

			ResolutionMethod.SetValidEnumsUnfiltered(enums);
		}

		private void UpdateResolutionRange()
		{
			// Uses the horizontal (X) limits with step 1 as the resolution range; the Y limits are
			// not consulted.
			this.Resolution.SetRange(scannerInterface.ResolutionMinX,
				scannerInterface.ResolutionMaxX, 1);
		}

		private void UpdateExposuresPerLineRange()
		{
			// Allows 1 up to the scanner's MaxExposuresPerLine in steps of 1;
			// GetUsedExposuresPerLine clamps to the same bounds.
			ExposuresPerLine.SetRange(1, scannerInterface.MaxExposuresPerLine, 1);
		}
		#endregion
		
		/// <summary>
		/// Wires the scanner, mode, resolution and indexed color settings to this group before the
		/// base class adds its own handlers.
		/// </summary>
		protected override void AddPropertyEventHandlers()
		{
			Scanner.ParamChanged += OnScannerChanged;
			ScanMode.ParamChanged += OnChangeScanMode;
			this.IndexedColorMap.ParamChanged += OnFireParamChanged;
			// A method change can change the resolution range, so the specs are rebuilt before the
			// DPI is read and the change is forwarded.
			ResolutionMethod.ParamChanged += (_, a) => 
			{
				UpdateResolutionSpecs();
				GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
				FireParamChanged(a.ID, a.Forced);
			};
			// Keeps the scan unit's DPI in step with every resolution change before listeners hear
			// of it.
			Resolution.ParamChanged += (_, a) => 
			{
				GalretiaUnits.Scan.CurrentDpi = Resolution.Value;
				FireParamChanged(a.ID, a.Forced);
			};

			base.AddPropertyEventHandlers();
		}

		#region Scanner change
		/// <summary>
		/// Change scanner. If there was another scanner before, its 
		/// settings will be saved prior to any trial of changing.
		/// </summary>
		/// <param name="newScanner">the new scanner to be changed to</param>
		public void ChangeScanner(string newScanner)
		{
			// The old name is captured now so that the undo closure can switch back to it later.
			string oldScanner = Scanner.Value;
			if (oldScanner == newScanner)
			{
				Scanner.ForceNotifyValueChanged(); // ensure selection of scanner -> the new values will be displayed correctly in the Properties window
				return;
			}

			// The history action is keyed by SCAN_SCANNER. Its do and undo handlers both go
			// through ChangeScannerHelper, so redo and undo perform the same save, reset and load
			// sequence.
			var item = new CallbackBasedHistoryAction((int)PARAMETER_ID.SCAN_SCANNER);
			item.DoCmdHandler += (() => ChangeScannerHelper(newScanner));
			item.UndoCmdHandler += (() => ChangeScannerHelper(oldScanner));
			HistoryActionManager.Instance.AddAndExecuteCmd(item);
		}

        /// <summary>
        /// The handler returns the directory for per-scanner settings files. A null answer makes
        /// ChangeScannerHelper skip both saving and loading.
        /// </summary>
        public delegate string AskCurrentSettingsPathHandler();
		public event AskCurrentSettingsPathHandler AskCurrentSettingsPath;
		/// <summary>
		/// Returns the subscribed handler's answer, or null when there is no subscriber.
		/// </summary>
		public string SendAskCurrentSettingsPath()
		{
			if (AskCurrentSettingsPath != null)
				return AskCurrentSettingsPath();
			return null;
		}

		/// <summary>
		/// Raised with the incoming scanner name before any saving or switching happens.
		/// </summary>
		public event EventHandler<string> BeforeScannerChanged;

		public event EventHandler<TaskError> ErrorOccurred;
		/// <summary>
		/// Reports errors that are not thrown, such as a failed load of a scanner settings file
		/// during a switch.
		/// </summary>
		internal void FireErrorOccured(TaskError error)
		{
			if (this.ErrorOccurred != null)
				this.ErrorOccurred(this, error);
		}

		/// <summary>
		/// Order matters here: the current settings are saved under the scanner still selected, the
		/// wrapper is switched and its specs reset, and only then are defaults and ranges rebuilt
		/// and the settings file loaded. The name is stored in Scanner through ValueInternal before
		/// the settings file is loaded.
		/// Returns true even when loading fails; that failure is reported only through
		/// ErrorOccurred.
		/// </summary>
		private bool ChangeScannerHelper(string scanner)
		{
			// Subscribers still see the old Scanner.Value here, because the name is replaced
			// further down.
			if (this.BeforeScannerChanged != null)
				this.BeforeScannerChanged(this, scanner);

			// get the location to save current settings to.
			string currentSettingsPath = this.SendAskCurrentSettingsPath();

			// only save if there was already a scanner selected.
			if (!string.IsNullOrEmpty(this.Scanner.Value))
			{
				// save current settings to location as passed before.
				if (currentSettingsPath != null)
					this.SettingsCurrentScannerSave(currentSettingsPath);

				// if the scanner specific features have changed we need to update the
				// settings in the settings/history implementations.
				if (this.scannerInterface.GetValue<string>(
					"galretiaScannerProp_propScanner").Equals(this.Scanner.Value))
				{
					// Runs only when the interface's current device equals Scanner.Value. A false
					// result is only logged and does not stop the switch.
					if (!this.scannerInterface.UpdateChangedFlashParameters())
					{
						Log.WriteLine(Log.Level.ERROR, "UpdateChangedFlashParameters");						
					}
				}
			}


			// set new scanner in Sane wrapper
			this.scannerInterface.SetValue<string>(
				"galretiaScannerProp_propScanner", scanner);
			// The specs are reset right after the interface switches device, so the Reset below
			// reads the new scanner's capabilities.
			this.scannerInterface.ResetSpecs();

			// reset to all defaults that were specific to the "old" scanner
			this.Reset(false);

			// The name is written before loading because SettingsCurrentScannerLoad builds its
			// file name from Scanner.Value through CurrentScannerWithoutConnectionPath.
			this.Scanner.ValueInternal = scanner;

			// load scanner settings
			if (currentSettingsPath != null &&
				!this.SettingsCurrentScannerLoad(true, currentSettingsPath))
			{
				// error reading from settings
				this.FireErrorOccured(new TaskError
				{
					Result = IxnoRelErrors.CreateGalretiaResult(
						IxnoRelErrors.IxnoRelErrorValue.IXNOREL_FAILED_READING_SCANNER_SETTINGS),
					Message = Resource.ErrorReadingScannerSetttingsFile
				});
			}

			// the scanner change is handled in any cases.
			return true;
		}

        /// <summary>
        /// Section name handed to the base class by the public constructor.
        /// </summary>
        public const string SectionNameGeneral = "GENERAL";

        /// <summary>
        /// Builds the per-scanner file name from Scanner.Value. It returns null when no scanner is
        /// selected.
        /// </summary>
        public string CurrentScannerWithoutConnectionPath
		{
			get
			{
				// no scanner selected return null
                if (string.IsNullOrEmpty(this.Scanner.Value))
					return null;

				// remove the connection part from the scanner name
				// with parentesis
				int parPos = this.Scanner.Value.IndexOf("(", StringComparison.OrdinalIgnoreCase);
				// Cuts at the first "(" only when it is past index 0. For example, "ABC 42 (usb)"
				// becomes "ABC 42 ", while "(x)" stays whole. Callers trim the trailing space.
				string name = parPos > 0 ? 
                    this.Scanner.Value.Substring(0, parPos) : this.Scanner.Value;

				// sanitize path pieces that may come in as scannername
				return SanitizePath(name);
			}
		}

		/// <summary>
		/// Replaces both slash kinds with "_", so "A/B\C" becomes "A_B_C" and the name cannot reach
		/// into another directory.
		/// </summary>
		private static string SanitizePath(string path)
		{
			// sanitize path pieces that may come in as scannername
			return path.Replace("/", "_").Replace("\\", "_");
		}

		/// <summary>
		/// Maps the selected scanner name to a device handle through the interface. The getter
		/// returns 0 when the interface is null.
		/// </summary>
		public int CurrentScannerHandle
		{
			get
			{
				// returns 0 when device handle cannot be found
				return this.scannerInterface == null ? 
                    0 : this.scannerInterface.Name2Handle(this.Scanner.Value);
			}
			set
			{
				// Setting the handle that is already current does nothing, so no history entry is
				// made.
				if (this.CurrentScannerHandle == value)
					return;

				// An unknown handle yields an empty name and is only logged; a known handle goes
				// through ChangeScanner, so it becomes undoable.
				string scanner_name = this.scannerInterface.Handle2Name(value);
				if (string.IsNullOrEmpty(scanner_name))
					Log.WriteLine(Log.Level.ERROR, string.Format(
						System.Globalization.CultureInfo.InvariantCulture,
						"Invalid scanner handle ({0})", value));
				else
					this.ChangeScanner(scanner_name);
			}
		}
		#endregion Scanner change

		#region Preset Handling

		#region Create Preset
		/// <summary>
		/// Writes the explicitly handled settings, lets the base class write the rest, and then
		/// keeps the indexed color side file in step with IndexedColorMap.InPreset. It always
		/// returns true.
		/// </summary>
		public bool DoCreatePreset(IProfile profile, string sectionname, string presetfile)
		{
			// The "TwainScanner" key is written when SoftLoad is in the preset, separately from
			// the Scanner setting saved on the next line.
			if (SoftLoad.InPreset)
				profile.SetValue(sectionname, "TwainScanner", Scanner.Value.ToString());
			Scanner.SaveSettingIfInPreset(profile, sectionname);
			ScanMode.SaveSettingIfInPreset(profile, sectionname);
			ResolutionMethod.SaveSettingIfInPreset (profile, sectionname);
			Resolution.SaveSettingIfInPreset (profile, sectionname);
			base.DoCreatePreset(profile, sectionname);

			// The side file is the preset path plus ".IndexColors.xml", so "p.ini" pairs with
			// "p.ini.IndexColors.xml".
			string indexedColorFile = presetfile + (_sIndexColorPresetEnding);
            // When the map is not part of the preset, a leftover side file is deleted, because
            // LoadPresetToHistory reads that file whenever it exists.
            if (IndexedColorMap.InPreset)
			{
                XmlProfileGalretiaIndexedColor.Save(indexedColorFile, IndexedColorMap.Value);
			}
			else if (File.Exists(indexedColorFile))
				File.Delete(indexedColorFile);

			return true;
		}

		/// <summary>
		/// Removes only the indexed color side file that belongs to the preset.
		/// </summary>
		public static void DeleteCustomPreset(string presetfile)
		{
			string indexedColorFile = presetfile + (_sIndexColorPresetEnding);
            if (File.Exists(indexedColorFile))
                File.Delete(indexedColorFile);
		}
		#endregion Create Preset

		#region Load Preset
        /// <summary>
        /// Does not apply values. It appends one history action per stored setting to
        /// historyActions, so the caller can apply the whole preset as one step. A missing section
        /// returns true with nothing added.
        /// </summary>
        public bool LoadPresetToHistory(IReadOnlyProfile profile, string presetsection,
            List<HistoryAction> historyActions, string presetfile)
		{
			if (profile.GetSectionNames().Contains(presetsection) == false)
				return true;
			Scanner.LoadSettingToHistory(profile, presetsection, historyActions);
			ScanMode.LoadSettingToHistory(profile, presetsection, historyActions);
			ResolutionMethod.LoadSettingToHistory (profile, presetsection, historyActions);
			Resolution.LoadSettingToHistory (profile, presetsection, historyActions);

            // Covers every setting collected in CreateProperties, excluding the four handled just
            // above and the indexed color map handled next.
            foreach (ISettingPersistance settingToLoadFromPreset in this.ParamsWithNullArg)
            {
                settingToLoadFromPreset.LoadSettingToHistory(
                    profile, presetsection, historyActions);
            }

            string indexedColorFile = presetfile + (_sIndexColorPresetEnding);
            // The side file is read whenever it exists, regardless of IndexedColorMap.InPreset.
            if (File.Exists(indexedColorFile))
			{
                XmlProfileGalretiaIndexedColor profileIndexedColorMap 
                    = new XmlProfileGalretiaIndexedColor(indexedColorFile);
                this.IndexedColorMap.AddValueToHistory(
                    profileIndexedColorMap.IndexedColorMap, historyActions);
			}
			return true;
		}
		#endregion Load Preset

        #region Check Preset
        /// <summary>
        /// Returns false only when CheckPresetValid rejects the preset. Otherwise it sets a group
        /// flag for each group that has at least one setting stored in the section, and never
        /// clears a flag that is already set.
        /// </summary>
        public bool CheckPresetGroups(IReadOnlyProfile profile, 
            string presetsection, ref PresetGroups presetGroupes, string presetfile)
		{
            if (!this.CheckPresetValid(profile, presetsection))
                return false;

			if (ScanMode.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.ImageType = true;
			}
            // Each helper gets a copy of the current groups and returns it with its own flag
            // possibly set, and the result is assigned back here.
            presetGroupes = CheckResolutionPresetGroup(profile, presetsection, presetGroupes);
            presetGroupes = CheckSharpenBlurPresetGroup(profile, presetsection, presetGroupes);
            presetGroupes = CheckLevelsAndThresholdingPresetGroup(profile, presetsection,
                presetGroupes);
            presetGroupes = CheckRotationAndMirrorPresetGroup(profile, presetsection,
                presetGroupes);
            presetGroupes = CheckColorAndPalettePresetGroup(profile, presetsection,
                presetGroupes, presetfile);
            presetGroupes = CheckAdvancedPresetGroup(profile, presetsection, presetGroupes);
            presetGroupes = CheckInputSizePresetGroup(profile, presetsection, presetGroupes);

            // FastLoad is tested twice: here for the FastLoad flag, and in
            // CheckAdvancedPresetGroup for Option.
            if (FastLoad.LoadSetting(profile, presetsection) != null)
                presetGroupes.FastLoad = true;

            return true;
		}

        /// <summary>
        /// Sets InputSize when any of the three load settings is stored; the else-if chain stops at
        /// the first hit.
        /// </summary>
        private PresetGroups CheckInputSizePresetGroup(IReadOnlyProfile profile, 
            string presetsection, PresetGroups groups)
        {
            if (OffsetLoad.LoadSetting(profile, presetsection) != null)
            {
                groups.InputSize = true;
            }
            else if (LoadPosition.LoadSetting(profile, presetsection) != null)
            {
                groups.InputSize = true;
            }
            else if (FullLengthAutoSize.LoadSetting(profile, presetsection) != null)
            {
                groups.InputSize = true;
            }
            return groups;
        }

        /// <summary>
        /// Sets Option when any device option is stored. The else-if chain stops at the first hit,
        /// and the two loops below run only when nothing was found yet.
        /// </summary>
        private PresetGroups CheckAdvancedPresetGroup(IReadOnlyProfile profile, 
            string presetsection, PresetGroups groups)
        {
            if (ALE.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (EHA.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (HighQuality.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (TopOffset.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (LeftOffset.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (BottomOffset.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (VerticalAdjustmentFactor.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (HorizontalAdjustmentFactor.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (SoftLoad.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (AutoPaperLoad.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (AutoPaperLoadDelay.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (StitchThin.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (StitchThick.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (FastLoad.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (EjectMethod.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (Enable16BitFromScannerToSws.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (ExposuresPerLine.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (LightSource.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (ManualLoad.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            else if (AlignmentMethod.LoadSetting(profile, presetsection) != null)
            {
                groups.Option = true;
            }
            if (groups.Option == false)
            {
                foreach (var stitch in this.StitchCorrections)
                {
                    if (stitch.LoadSetting(profile, presetsection) != null)
                    {
                        groups.Option = true;
                        break;
                    }
                }
            }

            // The speed limits are checked for all connections, not only the current one.
            if (groups.Option == false)
            {
                foreach (var speedLimit in this.ScanSpeedLimits.Values)
                {
                    if (speedLimit.LoadSetting(profile, presetsection) != null)
                    {
                        groups.Option = true;
                        break;
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// Sets ColorAndPalette from the color settings; when none is found, it falls back to the
        /// indexed color side file next to the preset.
        /// </summary>
        private PresetGroups CheckColorAndPalettePresetGroup(IReadOnlyProfile profile, 
            string presetsection, PresetGroups groups, string presetfile)
        {
            if (Saturation.LoadSetting(profile, presetsection) != null)
			{
				groups.ColorAndPalette = true;
			}
			else if (BalanceR.LoadSetting(profile, presetsection) != null)
			{
				groups.ColorAndPalette = true;
			}
			else if (BalanceG.LoadSetting(profile, presetsection) != null)
			{
				groups.ColorAndPalette = true;
			}
			else if (BalanceB.LoadSetting(profile, presetsection) != null)
			{
				groups.ColorAndPalette = true;
			}
            else if (AutoIndexedColor.LoadSetting(profile, presetsection) != null)
			{
                groups.ColorAndPalette = true;
			}
            else if (EnhanceGray.LoadSetting(profile, presetsection) != null)
            {
                groups.ColorAndPalette = true;
            }
			else
			{
				// The file is opened here only when no profile setting matched, and it counts only
				// if it yields a non-null map.
				string indexedColorFile = presetfile + (_sIndexColorPresetEnding);
                if (File.Exists(indexedColorFile))
				{
                    XmlProfileGalretiaIndexedColor profileIndexedColorMap 
                        = new XmlProfileGalretiaIndexedColor(indexedColorFile);

					if(profileIndexedColorMap.IndexedColorMap != null)
                        groups.ColorAndPalette = true;
				}
			}
            return groups;
        }

        /// <summary>
        /// Sets RotationAndMirror when any alignment, rotation or mirror setting is stored.
        /// </summary>
        private PresetGroups CheckRotationAndMirrorPresetGroup(IReadOnlyProfile profile, 
            string presetsection, PresetGroups groups)
        {
            if (AutoAlign.LoadSetting(profile, presetsection) != null)
            {
                groups.RotationAndMirror = true;
            }
            else if (Align.LoadSetting(profile, presetsection) != null)
            {
                groups.RotationAndMirror = true;
            }
            else if (FixedRotation.LoadSetting(profile, presetsection) != null)
            {
                groups.RotationAndMirror = true;
            }
            else if (Mirror.LoadSetting(profile, presetsection) != null)
            {
                groups.RotationAndMirror = true;
            }
            return groups;
        }

        /// <summary>
        /// Sets LevelsAndThresholding when any tone, threshold, enhancement or invert setting is
        /// stored; the chain stops at the first hit.
        /// </summary>
        private PresetGroups CheckLevelsAndThresholdingPresetGroup(
            IReadOnlyProfile profile, string presetsection, PresetGroups groups)
        {
            if (Gamma.LoadSetting(profile, presetsection) != null)
            {
                groups.LevelsAndThresholding = true;
            }
            else if (Holefilling.LoadSetting(profile, presetsection) != null)
            {
                groups.LevelsAndThresholding = true;
            }
            else if (Despeckle.LoadSetting(profile, presetsection) != null)
            {
                groups.LevelsAndThresholding = true;
            }
            else if (EnhanceWhite.LoadSetting(profile, presetsection) != null)
            {
                groups.LevelsAndThresholding = true;
            }
            else if (EnhanceBlack.LoadSetting(profile, presetsection) != null)
            {
                groups.LevelsAndThresholding = true;
            }
            else if (AutoEnhanceWhite.LoadSetting(profile, presetsection) != null)
            {
                groups.LevelsAndThresholding = true;
            }
            else if (AutoEnhanceBlack.LoadSetting(profile, presetsection) != null)
            {
                groups.LevelsAndThresholding = true;
            }
            else if (BwErrorDiffusion.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
			else if (BwThreshold.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
            else if (WhitePoint.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
			else if (BlackPoint.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
			else if (AutoWhitePoint.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
			else if (AutoBlackPoint.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
			else if (Brightness.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
			else if(Contrast.LoadSetting(profile, presetsection) != null)
			{
                groups.LevelsAndThresholding = true;
			}
            else if (Invert.LoadSetting(profile, presetsection) != null)
            {
                groups.LevelsAndThresholding = true;
            }
			else if (BwAdaptiveLevel.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
			else if (BwAdaptiveLevel2012.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
			else if (BWAMethod.LoadSetting(profile, presetsection) != null)
			{
				groups.LevelsAndThresholding = true;
			}
            return groups;
        }

        /// <summary>
        /// Sets SharpenAndBlur when any smoothen or unsharp setting is stored.
        /// </summary>
        private PresetGroups CheckSharpenBlurPresetGroup(IReadOnlyProfile profile, 
            string presetsection, PresetGroups groups)
        {
            if (SmoothenRadius.LoadSetting(profile, presetsection) != null)
            {
                groups.SharpenAndBlur = true;
            }
            else if (SmoothenIntensity.LoadSetting(profile, presetsection) != null)
            {
                groups.SharpenAndBlur = true;
            }
            else if (UnsharpRadius.LoadSetting(profile, presetsection) != null)
            {
                groups.SharpenAndBlur = true;
            }
            else if (UnsharpIntensity.LoadSetting(profile, presetsection) != null)
            {
                groups.SharpenAndBlur = true;
            }
            else if (UnsharpThreshold.LoadSetting(profile, presetsection) != null)
            {
                groups.SharpenAndBlur = true;
            }
            return groups;
        }

        /// <summary>
        /// Sets Resolution when either the resolution or its method is stored.
        /// </summary>
        private PresetGroups CheckResolutionPresetGroup(IReadOnlyProfile profile, 
            string presetsection, PresetGroups groups)
        {
			if (Resolution.LoadSetting(profile, presetsection) != null)
			{
				groups.Resolution = true;
			}
			else if (ResolutionMethod.LoadSetting(profile, presetsection) != null)
			{
				groups.Resolution = true;
			}
            return groups;
        }

		/// <summary>
		/// Rejects a preset only when its scan mode cannot be read, when no interface is set, or
		/// when it needs color on a scanner that cannot scan color. A missing section counts as
		/// valid.
		/// </summary>
		public override bool CheckPresetValid(IReadOnlyProfile profile, string presetsection)
		{
			if (profile.GetSectionNames().Contains(presetsection) == false)
				return true;
			ScanModeType scanmode;
			try
			{
				object v;
				// A stored mode is taken from v. With no stored mode COLOR24BIT is assumed, so a
				// preset without a mode is rejected on a grayscale-only scanner.
				object value = ScanMode.LoadSetting(profile, presetsection, out v);
				if(value != null)
					scanmode = (ScanModeType)v;
				else
					scanmode = ScanModeType.COLOR24BIT;
			}
			catch
			{
				return false;
			}
			if (this.scannerInterface == null)
				return false;
			// For example, a preset storing COLORINDEXED fails on a scanner whose CanColor is
			// false, as long as IsColor reports true for that mode.
			if (scanmode.IsColor() && !scannerInterface.CanColor)
				return false;
			return true;
		}
		#endregion
		#endregion Preset Handling

        #region Reset parameters
        private void SetRanges()
		{
			this.SetImageAdjustRanges();
			
			// be aware - changing the specs can cause a recursive call
			UpdateResolutionRange();
            this.UpdateExposuresPerLineRange();
		}

		/// <summary>
		/// Sets defaults only, without touching current values; ResetParameters copies them into
		/// the values afterwards. The scan mode default matches UpdateScanModeValidEnums, which
		/// offers color modes only when CanColor is true.
		/// </summary>
		private void SetDefaults()
		{
			ScanMode.SetDefault(this.scannerInterface.CanColor ? 
				ScanModeType.COLOR24BIT : ScanModeType.GRAYTONE);
			SetResolutionDefaults ();
			SetImageAdjustDefaults ();
			this.SetQualityDefaults();
			this.SetPaperLoadDefaults();
			this.SetOffsetDefaults();
			this.SetScanSpeedDefaults();
			this.SetStitchDefaults();
            // Sets the load position default as well as its valid list, so this call must stay
            // inside the defaults step.
            UpdateLoadPositionRange();
			this.EjectMethod.SetDefault(EjectMethodType.EJECTBACK);
			this.Enable16BitFromScannerToSws.SetDefault(OptimizeMethodType.SPEED);
            ExposuresPerLine.SetDefault(4);
            OffsetLoad.SetDefault(false);
            ManualLoad.SetDefault(false);
            FullLengthAutoSize.SetDefault(false);
		}

		public static class AdvancedDefaultValues
		{
			/// <summary>
			/// The -1.0 default that CreateProperties gives every speed limit.
			/// </summary>
			public const double scan_limit_speed = -1.0;
			/// <summary>
			/// XOffset and YOffset are zero offsets kept next to the speed limit default.
			/// </summary>
			public const double XOffset = 0;
			public const double YOffset = 0;
		}

		/// <summary>
		/// Fixes the enhancement flags to false and takes the adjustment factors from the
		/// interface. The vertical factor gets its default and range only when supported; the
		/// horizontal factor always gets its default but gets its range only when supported.
		/// </summary>
		private void SetQualityDefaults()
		{
			this.ALE.SetDefault(false);
			this.EHA.SetDefault(false);
			this.HighQuality.SetDefault(false);
			if (this.scannerInterface.VerticalAdjustmentFactor.Supported)
			{
				this.VerticalAdjustmentFactor.SetDefault(
					this.scannerInterface.VerticalAdjustmentFactor.Default);
                this.VerticalAdjustmentFactor.SetRange(
                    this.scannerInterface.VerticalAdjustmentFactor.Range);
			}

			this.HorizontalAdjustmentFactor.SetDefault(
				this.scannerInterface.HorizontalAdjustmentFactor.Default);
			if (this.scannerInterface != null &&
				this.scannerInterface.HorizontalAdjustmentFactor.Supported)
			{
                this.HorizontalAdjustmentFactor.SetRange(
                    this.scannerInterface.HorizontalAdjustmentFactor.Range);
			}
            this.LightSource.SetDefault(LightSourceType.Bottom);

            AlignmentMethod.SetDefault(AlignmentMethodType.Default);
		}

		/// <summary>
		/// The valid positions and the default are set together, so the default is always one of
		/// the listed positions.
		/// </summary>
		private void UpdateLoadPositionRange()
		{
			var validopt = GetValidLoadPositions();
			this.LoadPosition.SetValidEnumsUnfiltered(validopt);
			// The default is the first supported position in the order Left, Center, Right.
			this.LoadPosition.SetDefault(validopt[0]);
		}

		/// <summary>
		/// Tests the interface's LoadPositions flags in the order Left, Center, Right. For example,
		/// Center|Right gives [Center, Right].
		/// </summary>
		private List<LoadPositionType> GetValidLoadPositions()
		{
			var validopt = new List<LoadPositionType>();
			if (this.scannerInterface.LoadPositions.HasFlag(LoadPositionType.Left))
				validopt.Add(LoadPositionType.Left);
			if (this.scannerInterface.LoadPositions.HasFlag(LoadPositionType.Center))
				validopt.Add(LoadPositionType.Center);
			if (this.scannerInterface.LoadPositions.HasFlag(LoadPositionType.Right))
				validopt.Add(LoadPositionType.Right);
			return validopt;
		}

		/// <summary>
		/// Defaults are NORMAL and 300; SetRanges later applies the scanner's resolution range.
		/// </summary>
		private void SetResolutionDefaults ()
		{
            this.ResolutionMethod.SetDefault(ResolutionMethodType.NORMAL);
            this.Resolution.SetDefault(300);
		}

		/// <summary>
		/// The load flags take the scanner's defaults as they are. The delay gets its default and
		/// range only when the interface reports it as supported.
		/// </summary>
		private void SetPaperLoadDefaults()
		{
			this.SoftLoad.SetDefault(this.scannerInterface.SoftLoad.Default);
			this.FastLoad.SetDefault(this.scannerInterface.FastLoad.Default);
			this.AutoPaperLoad.SetDefault(this.scannerInterface.AutoPaperLoad.Default);
			if (this.scannerInterface.AutoPaperLoadDelay.Supported)
			{
				this.AutoPaperLoadDelay.SetDefault(
                    this.scannerInterface.AutoPaperLoadDelay.Default);
                this.AutoPaperLoadDelay.SetRange(
                    this.scannerInterface.AutoPaperLoadDelay.Range);
			}
		}

		/// <summary>
		/// All three offsets default to 0.0, and their raw ranges come from the interface's media
		/// offset ranges, with Min, Max and Inc each.
		/// </summary>
		private void SetOffsetDefaults()
		{
			this.TopOffset.SetDefault(0.0);
			this.LeftOffset.SetDefault(0.0);
			this.BottomOffset.SetDefault(0.0);
			if (this.scannerInterface != null)
			{
				this.TopOffset.SetRawRange(this.scannerInterface.TopMediaOffsetRange.Min,
					this.scannerInterface.TopMediaOffsetRange.Max, 
					this.scannerInterface.TopMediaOffsetRange.Inc);
				this.LeftOffset.SetRawRange(this.scannerInterface.LeftMediaOffsetRange.Min,
					this.scannerInterface.LeftMediaOffsetRange.Max, 
					this.scannerInterface.LeftMediaOffsetRange.Inc);
				this.BottomOffset.SetRawRange(this.scannerInterface.BottomMediaOffsetRange.Min,
					this.scannerInterface.BottomMediaOffsetRange.Max,
					this.scannerInterface.BottomMediaOffsetRange.Inc);
			}
		}

		/// <summary>
		/// Only the limit for the current connection gets the scanner's default and range. A
		/// connection outside the four dictionary keys returns early, and the other limits keep
		/// -1.0.
		/// </summary>
		private void SetScanSpeedDefaults()
		{
			if (!this.ScanSpeedLimits.ContainsKey(
				this.scannerInterface.Connection))
				return;
			if (this.scannerInterface != null)
			{
				this.ScanSpeedLimits[this.scannerInterface.Connection].SetDefault(
                    this.scannerInterface.ScanSpeedLimitAbs.Default);
				this.ScanSpeedLimits[this.scannerInterface.Connection].SetRange(
					this.scannerInterface.ScanSpeedLimitAbs.Range);
			}
			else
				this.ScanSpeedLimits[this.scannerInterface.Connection].SetDefault(AdvancedDefaultValues.scan_limit_speed);
		}

		/// <summary>
		/// Entry i of the interface list configures StitchCorrections[i]. Unsupported entries keep
		/// their previous default and range; StitchThin defaults to false and StitchThick to true.
		/// </summary>
		private void SetStitchDefaults()
		{
			for (int i = 0; i < this.scannerInterface.StitchCorrections.Count; i++)
			{
				if (this.scannerInterface.StitchCorrections[i].Supported)
				{
					this.StitchCorrections[i].SetDefault(
						this.scannerInterface.StitchCorrections[i].Default);
					this.StitchCorrections[i].SetRange(
						this.scannerInterface.StitchCorrections[i].Range);
				}
			}
			this.StitchThin.SetDefault(false);
			this.StitchThick.SetDefault(true);
		}

		/// <summary>
		/// The base defaults are set first and then overridden. CCD scanners get gamma 1.8, white
		/// point 200 and unsharp intensity 0.
		/// </summary>
		protected override void SetImageAdjustDefaults()
		{
			base.SetImageAdjustDefaults();

            // NOTE: this settings overrule the base image adjust defaults or ranges for now
			if (this.scannerInterface != null && 
    			this.scannerInterface.CameraTechnology == CameraTechnologyType.CCD)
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
				// Other scanners choose by color space: Device gives gamma 1.0 and white point
				// 214, any other space 2.2 and 232, and unsharp intensity is 3 in both cases.
				if (this.scannerInterface.ColorSpace == (int)TELSALIA.Logic.TaskWrapper.Filter.CscColorSpaceType.Device)
					Gamma.SetDefault(1.0);
				else
					Gamma.SetDefault(2.2);

				if (this.scannerInterface.ColorSpace == (int)TELSALIA.Logic.TaskWrapper.Filter.CscColorSpaceType.Device)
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
		/// Copies the defaults into the values without notifying anyone. Notification happens later
		/// through ForceNotifyParams or a caller.
		/// </summary>
		private void ResetParameters(bool userReset)
		{
            // The scanner selection is reset only before any valid scanner list exists, so later
            // resets keep the chosen device.
            if (this.Scanner.ValidEnums == null)
			    this.Scanner.Reset(ParameterNotifyType.Never);
			this.ScanMode.Reset(ParameterNotifyType.Never);
			this.ResolutionMethod.Reset(ParameterNotifyType.Never);
			this.Resolution.Reset(ParameterNotifyType.Never);
			this.OffsetLoad.Reset(ParameterNotifyType.Never);
			this.LoadPosition.Reset(ParameterNotifyType.Never);
            this.ManualLoad.Reset(ParameterNotifyType.Never);
            this.FullLengthAutoSize.Reset(ParameterNotifyType.Never);
			this.ResetImageAdjustParameters();
			this.ResetAdvancedScannerParameters(userReset);
		}

		/// <summary>
		/// With userReset false, the stitch corrections and the three media offsets keep their
		/// values; every other device option returns to its default.
		/// </summary>
		private void ResetAdvancedScannerParameters(bool userReset)
		{
			this.SoftLoad.Reset(ParameterNotifyType.Never);
			this.FastLoad.Reset(ParameterNotifyType.Never);
			this.ALE.Reset(ParameterNotifyType.Never);
			this.EHA.Reset(ParameterNotifyType.Never);
			this.HighQuality.Reset(ParameterNotifyType.Never);
			this.AutoPaperLoad.Reset(ParameterNotifyType.Never);
			this.AutoPaperLoadDelay.Reset(ParameterNotifyType.Never);
            if (userReset)
            {
                foreach (var stitch in this.StitchCorrections)
                    stitch.Reset(ParameterNotifyType.Never);
            }
			this.VerticalAdjustmentFactor.Reset(ParameterNotifyType.Never);
			this.HorizontalAdjustmentFactor.Reset(ParameterNotifyType.Never);
            if (userReset)
            {
                this.TopOffset.Reset(ParameterNotifyType.Never);
                this.LeftOffset.Reset(ParameterNotifyType.Never);
                this.BottomOffset.Reset(ParameterNotifyType.Never);
            }
			this.EjectMethod.Reset(ParameterNotifyType.Never);
			// Every speed limit is reset, including those for connections not in use, which go
			// back to -1.0 unless a scanner default was set for them.
			foreach (var speedLimit in this.ScanSpeedLimits.Values)
				speedLimit.Reset(ParameterNotifyType.Never);
			this.StitchThin.Reset(ParameterNotifyType.Never);
			this.StitchThick.Reset(ParameterNotifyType.Never);
			this.Enable16BitFromScannerToSws.Reset(ParameterNotifyType.Never);
			this.ExposuresPerLine.Reset(ParameterNotifyType.Never);
			this.LightSource.Reset(ParameterNotifyType.Never);
            this.AlignmentMethod.Reset(ParameterNotifyType.Never);
		}

		/// <summary>
		/// Guard so that a notification fired from inside ForceNotifyParams cannot start another
		/// full pass.
		/// </summary>
		bool inForceNotify = false;
		/// <summary>
		/// Re-sends the current values of the explicitly handled settings, then lets the base class
		/// notify the rest. The finally block clears the guard even when a listener throws.
		/// </summary>
		override public void ForceNotifyParams()
		{
			if (inForceNotify)
				return;

			inForceNotify = true;
			try
			{
				this.Scanner.ForceNotifyValueChanged();
				this.ScanMode.ForceNotifyValueChanged();
				this.ResolutionMethod.ForceNotifyValueChanged();
				this.Resolution.ForceNotifyValueChanged();
				this.IndexedColorMap.ForceNotifyValueChanged();
				base.ForceNotifyParams();
			}
			finally
			{
				inForceNotify = false;
			}
		}

		/// <summary>
		/// A call without arguments counts as a user reset, which also resets the stitch
		/// corrections and the media offsets.
		/// </summary>
		public override void Reset()
		{
            this.Reset(true);
		}

		/// <summary>
		/// Called with false from the constructor, from a scanner switch and after a failed or
		/// missing settings load, so device calibration values survive those cases.
		/// </summary>
		public void Reset(bool userReset)
		{
            // Valid lists are rebuilt before SetDefaults, so defaults are chosen against the
            // current scanner's capabilities.
            this.UpdateScanModeValidEnums();
            this.UpdateResolutionMethodRange();
            this.UpdateEjectMethodValidEnums();
            this.UpdateOptimizeForValidEnums();
            this.SetDefaults();	// reset to default values
            this.ResetParameters(userReset);	// accept reset values from wrapper
            this.SetRanges();	// after reset to sane wrapper -> range not available
		}

		/// <summary>
		/// Resets five settings that depend on the scanner, then notifies them only after all of
		/// them are reset, so no listener sees a mix of old and new values.
		/// </summary>
		public void ResetScannerSpecific()
		{
			this.EjectMethod.Reset(ParameterNotifyType.Never);
			this.ScanMode.Reset(ParameterNotifyType.Never);
			this.WhitePoint.Reset(ParameterNotifyType.Never);
            this.Gamma.Reset(ParameterNotifyType.Never);
            this.UnsharpIntensity.Reset(ParameterNotifyType.Never);
            this.EjectMethod.ForceNotifyValueChanged();
			this.ScanMode.ForceNotifyValueChanged();
			this.WhitePoint.ForceNotifyValueChanged();
			this.Gamma.ForceNotifyValueChanged();
			this.UnsharpIntensity.ForceNotifyValueChanged();
		}

		/// <summary>
		/// Called with no list, unlike ScanMode and ResolutionMethod, which pass scanner-derived
		/// lists.
		/// </summary>
		private void UpdateEjectMethodValidEnums()
		{
			this.EjectMethod.SetValidEnumsUnfiltered();
		}

		private void UpdateOptimizeForValidEnums()
		{
			this.Enable16BitFromScannerToSws.SetValidEnumsUnfiltered();
		}

		/// <summary>
		/// With an interface the list is [COLOR24BIT, COLORINDEXED, GRAYTONE, BWTHRESHOLD,
		/// BWADAPTIVE], without the two color modes when CanColor is false. Without an interface
		/// the list-less overload is used.
		/// </summary>
		private void UpdateScanModeValidEnums()
		{
            if (this.scannerInterface != null)
            {
                List<ScanModeType> modes = new List<ScanModeType>();
                if (scannerInterface.CanColor)
                {
                    modes.Add(ScanModeType.COLOR24BIT);
					modes.Add(ScanModeType.COLORINDEXED);
                }
                modes.Add(ScanModeType.GRAYTONE);
                modes.Add(ScanModeType.BWTHRESHOLD);
                modes.Add(ScanModeType.BWADAPTIVE);

                ScanMode.SetValidEnumsUnfiltered(modes);
            }
			else
				ScanMode.SetValidEnumsUnfiltered();
		}
		#endregion Reset parameters

        #region Scan Settings
        /// <summary>
        /// True only when the scanner supports offset load and the user enabled it.
        /// </summary>
        public bool UseOffsetLoad
        {
            get
            {
                return this.scannerInterface.SupportsOffsetLoad && this.OffsetLoad.Value;
            }
        }

		public LoadPositionType UsedLoadPosition
		{
			get
			{
				// Offset load support takes precedence: off gives Center and on gives Left.
				// Otherwise the stored position is used, unless the scanner can detect the
				// position itself.
				if (scannerInterface.SupportsOffsetLoad)
				{
					if (!OffsetLoad.Value)
						return LoadPositionType.Center;
					return LoadPositionType.Left;
				}

				if (!scannerInterface.CanAutoDetectLoadPosition)
					return LoadPosition.Value;
				
				// Reached only for scanners without offset load that can detect the position; the
				// stored LoadPosition is then ignored.
				return scannerInterface.CurrentLoadPosition;
			}
		}

        /// <summary>
        /// True only when the scanner supports full-length auto size and the setting is on.
        /// </summary>
        public bool UseFullLengthAutoSize
        {
            get
            {
                return this.scannerInterface.SupportsFullLengthAutoSize && this.FullLengthAutoSize.Value;
            }
        }

		/// <summary>
		/// True only when the scanner has 16-bit output and the user chose QUALITY; SPEED keeps 8
		/// bits per channel.
		/// </summary>
		public bool Use16BitFromScanner
		{
			get
			{
				return scannerInterface.Supports16BitOutput &&
					this.Enable16BitFromScannerToSws.Value == OptimizeMethodType.QUALITY;
			}
		}

		/// <summary>
		/// Maps ScanBitMode and the 16-bit choice to a depth: 8-bit gives GRAY8 or GRAY16, and
		/// 24-bit gives COLOR24 or COLOR48 when 16-bit output is on.
		/// </summary>
		public ColorDepthType GetColorDepth()
		{
			bool settingOn = scannerInterface.Supports16BitOutput &&
								this.Enable16BitFromScannerToSws.Value == OptimizeMethodType.QUALITY;

			switch (ScanBitMode)
			{
				case ScanBitModeType.SCANMODE_8BIT:
					if (!settingOn)
						return ColorDepthType.COLORDEPTH_GRAY8;
					return ColorDepthType.COLORDEPTH_GRAY16;

				case ScanBitModeType.SCANMODE_24BIT:
					if (!settingOn)
						return ColorDepthType.COLORDEPTH_COLOR24;
					return ColorDepthType.COLORDEPTH_COLOR48;

				// Any other bit mode is logged and treated like 24-bit, so the result is always a
				// valid depth.
				default:
					Log.WriteLine(Log.Level.ERROR, "Unsupported ScanBitMode: " + ScanBitMode);
					// fallback to 24bit then...
					if (!settingOn)
						return ColorDepthType.COLORDEPTH_COLOR24;
					return ColorDepthType.COLORDEPTH_COLOR48;
			}
		}

		/// <summary>
		/// Gets the number of exposures per line based on wanted 
        /// number of exposures, the max number of exposures
		/// per line and optimization method.
		/// </summary>
        public int GetUsedExposuresPerLine()
		{
            // Clamps the wanted count to 1 and the scanner maximum. For example, wanted 4 with a
            // maximum of 3 gives 3, and a maximum of 0 still gives 1.
            int numExposures = System.Math.Max(1, System.Math.Min(
                this.scannerInterface.MaxExposuresPerLine, this.ExposuresPerLine.Value));

			// not quality optimized => single exposure per line
			if (scannerInterface.Supports16BitOutput &&
				Enable16BitFromScannerToSws.Value != OptimizeMethodType.QUALITY)
			{
				// On a scanner with 16-bit output, only QUALITY keeps multiple exposures. A
				// scanner without 16-bit output always uses the clamped count.
				return 1;
			}
			else
				return numExposures;
		}
		#endregion

		#region Save/Load Settings

        /// <summary>
        /// Loads the explicitly handled settings, letting the base class load the rest. It then
        /// validates the indexed color file and syncs the derived values.
        /// </summary>
        public bool LoadSettings(IReadOnlyProfile profile, bool bNotify, 
            string presetfile, string indexedColorFile)
		{
			// Each range is rebuilt just before its dependent value is loaded: mode, then the
			// method list, then the method, then the resolution range, then the resolution.
			ScanMode.LoadSetting(profile, SectionSettings, bNotify);
            UpdateResolutionMethodRange();
			ResolutionMethod.LoadSetting(profile, SectionSettings, bNotify);
			UpdateResolutionRange();
			Resolution.LoadSetting(profile, SectionSettings, bNotify);

			base.LoadSettings(profile, bNotify);

			// A negative stored limit for the current connection, such as the -1.0 placeholder, is
			// replaced by that connection's default.
			if (this.ScanSpeedLimits.ContainsKey(this.scannerInterface.Connection) &&
				this.ScanSpeedLimits[this.scannerInterface.Connection].Value < 0.0)
				this.ScanSpeedLimits[this.scannerInterface.Connection].Reset(ParameterNotifyType.Never);

            // The file is probed by buffering its section names; any exception counts as a corrupt
            // file.
            if (File.Exists(indexedColorFile))
            {
                try
                {
                    AMS.Profile.Xml indexedColorProfile = new AMS.Profile.Xml(indexedColorFile);
                    using (indexedColorProfile.Buffer(true))
                        indexedColorProfile.GetSectionNames();
                }
                catch
                {
                    // A corrupt color file is deleted and the map is reset. The early false return
                    // skips the threshold and DPI updates below.
                    File.Delete(indexedColorFile);
                    this.IndexedColorMap.Reset(ParameterNotifyType.Never);
                    if (bNotify)
                        this.IndexedColorMap.ForceNotifyValueChanged();
                    return false;
                }

                XmlProfileGalretiaIndexedColor profileIndexedColorMap
                    = new XmlProfileGalretiaIndexedColor(indexedColorFile);
                IndexedColorMap.Value = profileIndexedColorMap.IndexedColorMap;
            }

			// update windows dependent dpi
			bwThresholdUncorrected = !Invert.Value ? BwThreshold.Value : (255 - BwThreshold.Value);
            // The line above stores the threshold before inversion: 100 with Invert on becomes
            // 155, and 100 with Invert off stays 100.
            GalretiaUnits.Scan.CurrentDpi = Resolution.Value;

            return true;
		}

        /// <summary>
        /// Saves the mode and resolution settings explicitly and lets the base class save the rest.
        /// The indexed color file is written every time, whether or not the map is in a preset.
        /// </summary>
        public void SaveSettings(IProfile profile, string presetfile, 
            string colorIndexFile)
		{
			ScanMode.SaveSetting(profile, SectionSettings);
			ResolutionMethod.SaveSetting(profile, SectionSettings);
			Resolution.SaveSetting(profile, SectionSettings);

			base.SaveSettings(profile);

            // Save IndexedColor file
            XmlProfileGalretiaIndexedColor.Save(colorIndexFile, IndexedColorMap.Value);
        }

        /// <summary>
		/// Load settings for the scanner specified.
		/// Call this after setting of the Scanner.
		/// </summary>
		/// <returns>load successful</returns>
		public bool SettingsCurrentScannerLoad(bool notify, string directory)
		{
			// A missing directory is logged and reported as a failed load, and no reset happens.
			if (!System.IO.Directory.Exists(directory))
			{
                Log.WriteLine(Log.Level.ERROR, string.Format(
                    System.Globalization.CultureInfo.InvariantCulture, 
                    "Directory does not exist {0}.", directory));
				return false;
			}

            if (string.IsNullOrEmpty(this.CurrentScannerWithoutConnectionPath))
                return false;
            // For "ABC 42 (usb)" the names are "ABC 42.xml" and "ABC 42.xml.ScanIndexColors.xml"
            // in the given directory.
            string scannerSettingsFile = Path.Combine(directory, 
                this.CurrentScannerWithoutConnectionPath.Trim() + ".xml");
            string indexedColorFile = scannerSettingsFile + (indexColorSettingsFileEnding);

            return this.SettingsCurrentScannerLoad(notify, 
                scannerSettingsFile, indexedColorFile);
        }

        /// <summary>
        /// Suffix for the indexed color file next to a per-scanner settings file.
        /// </summary>
        private const string indexColorSettingsFileEnding = ".ScanIndexColors.xml";
        /// <summary>
        /// Suffix for the indexed color file next to a preset file.
        /// </summary>
        private const string _sIndexColorPresetEnding = ".IndexColors.xml";

		/// <summary>
		/// Load settings for the scanner specified.
		/// Call this after setting of the Scanner.
		/// </summary>
		/// <returns>load successful</returns>
		public bool SettingsCurrentScannerLoad(bool notify, 
            string scannerSettingsFile, string indexedColorFile)
		{
            using (var logRegion = new LogRegion("SettingsCurrentScannerLoad"))
            {
                if (string.IsNullOrEmpty(this.CurrentScannerWithoutConnectionPath))
                    return false;
                // No file yet is not an error: the scanner's defaults apply and the method returns
                // true.
                if (!System.IO.File.Exists(scannerSettingsFile))
                {
                    Reset(false);
                    if (notify) ForceNotifyParams();
                    return true;
                }

                // Parsing and loading run inside Culture.AsNeutral, and its bool result is passed
                // straight through.
                return Culture.AsNeutral<bool>(() =>
                    {
                        try
                        {
                            // The file is opened and its section names buffered before
                            // LoadSettings, so a malformed file throws here.
                            AMS.Profile.Xml profile = new AMS.Profile.Xml(scannerSettingsFile);
                            using (profile.Buffer(true))
                            {
                                profile.GetSectionNames();

                                return LoadSettings(profile, notify, scannerSettingsFile, indexedColorFile);
                            }
                        }
                        catch
                        {
                            // On any failure the settings file is deleted, along with the color
                            // file named from it plus ".ScanIndexColors.xml", and defaults are
                            // restored. That color file can differ from the indexedColorFile
                            // argument when a caller passes another path.
                            File.Delete(scannerSettingsFile);
                            string custIndexColorFile = scannerSettingsFile + (indexColorSettingsFileEnding);
                            if (File.Exists(custIndexColorFile))
                                File.Delete(custIndexColorFile);

                            Reset(false);
                            if (notify) ForceNotifyParams();
                            return false;
                        } 
                    });
            }
		}

        /// <summary>
        /// Builds the same file names as the load overload that takes a directory, so a save and a
        /// later load for one scanner meet at the same files.
        /// </summary>
        public void SettingsCurrentScannerSave(string directory)
        {
            // A missing directory is logged, and nothing is written.
            if (!System.IO.Directory.Exists(directory))
            {
                Log.WriteLine(Log.Level.ERROR, string.Format(
                    System.Globalization.CultureInfo.InvariantCulture, 
                    "Directory does not exist {0}.", directory));
                return;
            }
            string scannerSettingsFile = Path.Combine(directory, 
                this.CurrentScannerWithoutConnectionPath.Trim() + ".xml");
            string indexedColorFile = scannerSettingsFile + (indexColorSettingsFileEnding);
			this.SettingsCurrentScannerSave(scannerSettingsFile, indexedColorFile);
		}

		/// <summary>
		/// Saves settings for the scanner specified.
		/// Call this before setting of the Scanner.
		/// </summary>
        public void SettingsCurrentScannerSave(string scannerSettingsFile, string indexColorFile)
		{
            using (var logRegion = new LogRegion("SettingsCurrentScannerSave"))
            {
                // With no scanner selected there is no file name, so nothing is saved.
                if (string.IsNullOrEmpty(this.CurrentScannerWithoutConnectionPath))
                    return;
                // Saving runs inside Culture.AsNeutral, with the profile buffered around
                // SaveSettings.
                Culture.AsNeutral(() =>
                    {
                        AMS.Profile.Xml profile = new AMS.Profile.Xml(scannerSettingsFile);
                        using (profile.Buffer(true))
                            SaveSettings(profile, scannerSettingsFile, indexColorFile);
                    });
            }
		}
		#endregion
	}
}
