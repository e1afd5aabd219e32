/*
 * Extends the string-keyed property contract with typed scanner members: capability flags,
 * hardware identity and firmware, sensor and status state, size limits and ICC profile paths.
 * Scanners are addressed by name or by int handle, and Name2Handle and Handle2Name convert between
 * the two. Fine-tuning settings are exposed as AdvancedScannerProperty values, and media offset
 * limits as PropertyRange values. Further operations move the original, close the scanner, power
 * it down or refresh the scanner list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using IxnoRel.TaskEngine.Property;
using TELSALIA.Logic.TaskWrapper.Scanner;


namespace IxnoRel.TaskEngine.Interfaces {
	public interface IScannerPropertyInterface : IBasePropertyInterface {
		List<string> AvailableScanners { get; }
		bool PhysicalScannerFound { get; }
		CameraTechnologyType CameraTechnology { get; }
		bool BatchScanningSupported { get; }
		bool CanColor { get; }
		LoadPositionType LoadPositions { get; }
		LoadPositionType CurrentLoadPosition { get; }
		bool BookScanningSupported { get; }
		bool CobraActivated { get; }
		bool CobraSoftwareLicenseSupported { get; }
		/// <summary>
		/// ColorSpace is a plain int here, whereas the printer contract uses PrinterColorSpaceType.
		/// </summary>
		int ColorSpace { get; set; }
		ConnectionType Connection { get; }
		PaperSensorData PaperSensorData { get; }
		string FirmwareRelease { get; }
		string FirmwareRevision { get; }
		/// <summary>
		/// Fixed resolutions are a read-only list, and ResolutionMinX and ResolutionMaxX give the
		/// horizontal bounds separately.
		/// </summary>
		ReadOnlyCollection<int> FixedResolutions { get; }
		bool HasAutoSizeSensors { get; }
		bool HasPaperJam { get; }
		string IccProfileRoot { get; }
		string IccProfileDeviceRGB { get; }
		string IccProfileFadgi { get; }
		bool IsALESupported { get; }
		bool IsCustomStitchingSupported { get; }
		bool IsDemoScanner { get; }
		bool IsSoftwareScanner { get; }
		bool IsEHASupported { get; }
		bool IsHighQualitySupported { get; }
		bool IsManualLoadSupported { get; }
		bool IsLidOpen { get; }
		bool IsPaperGuideInExtendedPosition { get; }
		bool IsScannerAlive { get; }
		bool IsScanning { get; }
		OneTouchKeyboardLayoutType KeyboardLayout { get; }
		bool HasScanButton { get; }
		bool ReadyLedOn { get; set; }
		SpeedControlType SpeedControl { get; set; }
		LicenseInfo CobraSoftwareLicense { get; }
		bool IsReadyLedAvailable { get; }
		bool ShowMoveButtons { get; }
		bool HasPaperMovement { get; }
		bool HasOneTouchButtons { get; }
		bool LoadNumberSupported { get; }
		double MaxLength { get; }
		double MaxWidth { get; }
		double MaxOversizeWidth { get; }
		double PhysicalWidth { get; }
		int NumberOfCameras { get; }
		int NumberOfLoads { get; }
		OriginalStatusType OriginalStatus { get; }
		int PhysicalRes { get; }
		bool IsSpeedControlSupported { get; }
		int ResolutionMaxX { get; }
		int ResolutionMinX { get; }
		ScannerFamily Family { get; }
		string ScannerName { get; }
		string ScannerSerial { get; }
		ScanStatusType ScannerStatus { get; }
		ScannerType ScannerType { get; }
		/// <summary>
		/// Read-only here, while the printer contract lets SoftwareOption be set.
		/// </summary>
		SoftwareOptionType SoftwareOption { get; }
		string SoftwareOptionText { get; }
		bool Supports16BitOutput { get; }
		bool SupportsLightSource { get; }
		bool SupportsAlignmentMethod { get; }
		bool SupportsMultipleColorSpaces { get; }
		bool SupportsOffsetLoad { get; }
		bool SupportsFullLengthAutoSize { get; }
		bool SupportsWakeUp { get; }
		bool TurboBatchMode { get; set; }
		PaperOffsetType SupportedPaperOffsets { get; }
		bool CanAutoDetectLoadPosition { get; }
		int MaxExposuresPerLine { get; }
		bool CloseScanner();
		/// <summary>
		/// Takes an int handle; Name2Handle turns a scanner name into one.
		/// </summary>
		void ForceScannerRefresh(int handle);
		/// <summary>
		/// isInsertMedia defaults to false, so callers may leave it out.
		/// </summary>
		OriginalReadyStatusType GetOriginalReadyStatus(bool isInsertMedia = false);
		Task MoveOriginal(PaperMoveType move);
		bool PowerDownScanner();
		bool ConditionalSleep();
		bool RefreshScannerList();
		void ResetSpecs();
		/// <summary>
		/// Each SetIfChanged_ method takes isReadyChecked by ref, so the implementation can change
		/// the caller's flag, and each one returns a bool.
		/// </summary>
		bool SetIfChanged_AutoPaperLoad(ref bool isReadyChecked);
		bool SetIfChanged_AutoPaperLoadDelay(ref bool isReadyChecked);
		bool SetIfChanged_FastLoad(ref bool isReadyChecked);
		bool SetIfChanged_SoftLoad(ref bool isReadyChecked);
		bool UpdateChangedFlashParameters();
		int Name2Handle(string scanner);
		string Handle2Name(int handle);
		/// <summary>
		/// StitchCorrections is a list of int properties, while the other adjustments are single
		/// values.
		/// </summary>
		List<AdvancedScannerProperty<int>> StitchCorrections { get; }
		AdvancedScannerProperty<double> VerticalAdjustmentFactor { get; }
		AdvancedScannerProperty<double> HorizontalAdjustmentFactor { get; }
		AdvancedScannerProperty<double> ScanSpeedLimitAbs { get; }
		AdvancedScannerProperty<bool> AutoPaperLoad { get; }
		AdvancedScannerProperty<double> AutoPaperLoadDelay { get; }
		AdvancedScannerProperty<bool> FastLoad { get; }
		AdvancedScannerProperty<bool> SoftLoad { get; }
		/// <summary>
		/// Offset ranges are given for top, bottom and left only.
		/// </summary>
		PropertyRange<int> TopMediaOffsetRange { get; }
		PropertyRange<int> BottomMediaOffsetRange { get; }
		PropertyRange<int> LeftMediaOffsetRange { get; }
	}
}
