/*
 * Declares the scanner property contract on top of the name-keyed base interface. It is mostly
 * read-only state: capabilities, identity, firmware, ICC profiles, resolutions, sizes and live
 * status. A few members can be set, and there are operations to close, power down, refresh and
 * move the original. Load-related settings such as AutoPaperLoad, FastLoad and SoftLoad are
 * exposed as AdvancedScannerProperty wrappers, and each also has a matching SetIfChanged_ method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public interface IScannerPropertyInterface : IBasePropertyInterface
    {
        /// <summary>
        /// String and Boolean are the same System types as string and bool, and both spellings
        /// appear in this interface.
        /// </summary>
        List<String> AvailableScanners { get; }
        Boolean PhysicalScannerFound { get; }
        CameraTechnologyType CameraTechnology { get; }
        bool BatchScanningSupported { get; }
        bool CanColor { get; }
        LoadPositionType LoadPositions { get; }
        bool BookScanningSupported { get; }
        Boolean CobraActivated { get; }
        /// <summary>
        /// ColorSpace is a plain int, not an enum. It is one of only three settable properties
        /// here, with ReadyLedOn and TurboBatchMode.
        /// </summary>
        int ColorSpace { get; set; }
        ConnectionType Connection { get; }
        double DetectedMaxPaperWidth { get; }
        double DetectedMinPaperWidth { get; }
        String FirmwareRelease { get; }
        String FirmwareRevision { get; }
        ReadOnlyCollection<int> FixedResolutions { get; }
        bool HasAutoSizeSensors { get; }
        Boolean HasPaperJam { get; }
        String IccProfile_DeviceRGB { get; }
        String IccProfile_Raw { get; }
        String IccProfile_sRGB { get; }
        bool IsALESupported { get; }
        bool IsCustomStitchingSupported { get; }
        bool IsDemoScanner { get; }
        bool IsEHASupported { get; }
        Boolean IsHighQualitySupported { get; }
        Boolean IsLidOpen { get; }
        bool IsPaperGuideInExtendedPosition { get; }
        bool IsScannerAlive { get; }
        bool IsScanning { get; }
        Boolean IsSoftwareScanner { get; }
        OneTouchKeyboardLayoutType KeyboardLayout { get; }
        bool ReadyLedOn { get; set; }
        Boolean IsReadyLedAvailable { get; }
        bool ShowMoveButtons { get; }
        bool HasPaperMovement { get; }
        bool HasOneTouchButtons { get; }
        bool LoadNumberSupported { get; }
        Double MaxLength { get; }
        Double MaxWidth { get; }
        int NumberOfCameras { get; }
        int NumberOfLoads { get; }
        OriginalStatusType OriginalStatus { get; }
        /// <summary>
        /// Resolutions are int values with separate X and Y or min and max figures.
        /// FixedResolutions lists discrete values in a read-only collection.
        /// </summary>
        int PhysicalResX { get; }
        int PhysicalResY { get; }
        int ResolutionMaxX { get; }
        int ResolutionMinX { get; }
        ScannerFamily Family { get; }
        String ScannerName { get; }
        String ScannerSerial { get; }
        ScanStatusType ScannerStatus { get; }
        ScannerType ScannerType { get; }
        /// <summary>
        /// This property is read-only here, while the printer interface declares a SoftwareOption
        /// of the same type with a setter.
        /// </summary>
        SoftwareOptionType SoftwareOption { get; }
        String SoftwareOptionText { get; }
        bool Supports16BitDataFromFw { get; }
        bool Supports16BitFileDuplicate { get; }
        bool SupportsLightSource { get; }
        bool SupportsMultipleColorSpaces { get; }
        bool SupportsOffsetLoad { get; }
        bool TurboBatchMode { get; set; }
        PaperOffsetType SupportedPaperOffsets { get; }
        bool CloseScanner();
        void ForceScannerRefresh(int handle);
        OriginalReadyStatusType GetOriginalReadyStatus();
        /// <summary>
        /// MoveOriginal is the only asynchronous member of this interface, and every other
        /// operation returns synchronously.
        /// </summary>
        Task MoveOriginal(PaperMoveType move);
        Boolean PowerDownScanner();
        Boolean RefreshScannerList();
        void ResetSpecs();
        /// <summary>
        /// Each SetIfChanged_ method takes isReadyChecked by ref, so an implementation can update
        /// the caller's flag and carry it across consecutive calls, in addition to returning a
        /// bool.
        /// </summary>
        bool SetIfChanged_AutoPaperLoad(ref bool isReadyChecked);
        bool SetIfChanged_AutoPaperLoadDelay(ref bool isReadyChecked);
        bool SetIfChanged_FastLoad(ref bool isReadyChecked);
        bool SetIfChanged_SoftLoad(ref bool isReadyChecked);
        bool UpdateChangedFlashParameters();
        /// <summary>
        /// Name2Handle and Handle2Name map between a scanner name string and an int handle, and
        /// ForceScannerRefresh takes such a handle.
        /// </summary>
        int Name2Handle(string scanner);
        string Handle2Name(int handle);

        /// <summary>
        /// Stitch corrections form a list of int-typed advanced properties. The other advanced
        /// settings are single wrappers typed Double or bool.
        /// </summary>
        List<AdvancedScannerProperty<int>> StitchCorrections { get; }
        AdvancedScannerProperty<Double> VerticalAdjustmentFactor { get; }
        AdvancedScannerProperty<Double> HorizontalAdjustmentFactor { get; }
        AdvancedScannerProperty<Double> ScanSpeedLimitAbs { get; }
        AdvancedScannerProperty<bool> AutoPaperLoad { get; }
        AdvancedScannerProperty<Double> AutoPaperLoadDelay { get; }
        AdvancedScannerProperty<bool> FastLoad { get; }
        AdvancedScannerProperty<bool> SoftLoad { get; }
        /// <summary>
        /// Media offset ranges use the concrete PropertyRange&lt;int&gt; type for top, bottom and
        /// left only. No right offset range is declared.
        /// </summary>
        PropertyRange<int> TopMediaOffsetRange { get; }
        PropertyRange<int> BottomMediaOffsetRange { get; }
        PropertyRange<int> LeftMediaOffsetRange { get; }
    }
}
