/*
 * Presents one scanner's capabilities, live status and adjustable load settings by reading and
 * writing named scanner properties, each built from scannerPrefix plus a key, through the
 * base-class GetValue, SetValue, IsSupported, GetRange and GetEnumeration helpers. ResetSpecs is
 * the entry point: it reads the current scanner name and reruns Initialize when the name differs,
 * which fills the capability properties, the parallel scanner-name and handle lists and the
 * AdvancedScannerProperty objects. Callers then edit those objects, and
 * UpdateChangedFlashParameters writes back the changed, supported ones after one status check.
 * Status getters query the device on every read, and commands go through SendCommand under a lock
 * and are waited on synchronously.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Galretia.Errors;
using IxnoRel.Primitives;
using GalretiaLog;
using TELSALIA.Logic.TaskWrapper.Scanner;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class ScannerPropertyInterface : BasePropertyInterface, IScannerPropertyInterface
    {
        #region Types

        /// <summary>
        /// Bit flags decoded from the naDisplayKeyMask value in Initialize, where the int read is
        /// cast through uint so the flags can be tested with HasFlag.
        /// </summary>
        [Flags]
        private enum HardwareKeyType : uint
        {
            None = 0x00000000, //GSHardwareKeyType_None           
            Stop = 0x00000001, //GSHardwareKeyType_Stop           
            Reverse = 0x00000002, //GSHardwareKeyType_Reverse        
            Forward = 0x00000004, //GSHardwareKeyType_Forward        
            App1 = 0x00000008, //GSHardwareKeyType_App1           
            App2 = 0x00000010, //GSHardwareKeyType_App2           
            App3 = 0x00000020, //GSHardwareKeyType_App3           
            Power = 0x00000040, //GSHardwareKeyType_Power          
            Media = 0x00000080, //GSHardwareKeyType_Media          
            MediaUp = 0x00000100, //GSHardwareKeyType_MediaUp        
            MediaDown = 0x00000200, //GSHardwareKeyType_MediaDown      
            App4 = 0x00000800, //GSHardwareKeyType_App4           
        }

        /// <summary>
        /// Bit flags decoded from naDisplayLedMask; Initialize checks only the Ready flag.
        /// </summary>
        [Flags]
        private enum HardwareLedType : uint
        {
            None = 0x00000000, //GSHardwareLedType_None         
            Wait = 0x00000002, //GSHardwareLedType_Wait         
            Diagnostics = 0x00000004, //GSHardwareLedType_Diagnostics  
            PaperGreen = 0x00000008, //GSHardwareLedType_PaperGreen   
            PaperRed = 0x00000010, //GSHardwareLedType_PaperRed     
            PowerGreen = 0x00000020, //GSHardwareLedType_PowerGreen   
            PowerRed = 0x00000040, //GSHardwareLedType_PowerRed     
            Media = 0x00000080, //GSHardwareLedType_Media        
            Ready = 0x00004000, //GSHardwareLedType_Ready        
            Error = 0x00008000  //GSHardwareLedType_Error        
        }

        /// <summary>
        /// Raw value of naType cast directly from int, so a value outside these four members still
        /// lands in the field and is caught by the default branches of ScannerType and
        /// CameraTechnology.
        /// </summary>
        private enum MechanicalScannerType
        {
            FeedCcd = 0, //GSScannerType_FeedCCD   
            FlatbedCcd = 3, //GSScannerType_FlatbedCCD
            FeedCis = 7, //GSScannerType_FeedCIS   
            FlatbedCis = 8  //GSScannerType_FlatbedCIS
        }

        /// <summary>
        /// Icon codes read from naApplicationKey1 to naApplicationKey4;
        /// DetermineOneTouchKeyboardLayout groups them into the HD, SD and TW sets that decide the
        /// layout.
        /// </summary>
        private enum OneTouchKeyIconType : uint
        {
            // HD
            None = 0x00000000,//GSHardwareKeyShape_None         
            HDMail = 0x00000021,//GSHardwareKeyShape_HDMail       
            HDCopy = 0x00000022,//GSHardwareKeyShape_HDCopy       
            HDFile = 0x00000023,//GSHardwareKeyShape_HDFile       

            // SD
            SD1 = 0x00000031,//GSHardwareKeyShape_SD1
            SD2 = 0x00000032,//GSHardwareKeyShape_SD2
            SD3 = 0x00000033,//GSHardwareKeyShape_SD3

            // TW
            Mail = 0x00000040,//GSHardwareKeyShape_Mail      
            DottedFile = 0x00000080,//GSHardwareKeyShape_DottedFile  
            DottedCopy = 0x00000081,//GSHardwareKeyShape_DottedCopy  
            DottedMail = 0x00000082,//GSHardwareKeyShape_DottedMail  
            Scan = 0x00000083

        }
        #endregion

        // Properties

        public AdvancedScannerProperty<double> VerticalAdjustmentFactor { get; } = new AdvancedScannerProperty<double>();
        public AdvancedScannerProperty<double> HorizontalAdjustmentFactor { get; } = new AdvancedScannerProperty<double>();
        public AdvancedScannerProperty<double> ScanSpeedLimitAbs { get; } = new AdvancedScannerProperty<double>();
        public AdvancedScannerProperty<bool> AutoPaperLoad { get; } = new AdvancedScannerProperty<bool>();
        public AdvancedScannerProperty<double> AutoPaperLoadDelay { get; } = new AdvancedScannerProperty<double>();
        public AdvancedScannerProperty<bool> FastLoad { get; } = new AdvancedScannerProperty<bool>();
        public AdvancedScannerProperty<bool> SoftLoad { get; } = new AdvancedScannerProperty<bool>();

        /// <summary>
        /// Rebuilt as a new list on every Initialize with one entry per adjacent camera pair, so a
        /// reference taken before a rescan no longer reflects the current scanner.
        /// </summary>
        public List<AdvancedScannerProperty<int>> StitchCorrections { get; set; } = new List<AdvancedScannerProperty<int>>();
        public PropertyRange<int> TopMediaOffsetRange { get; } = new PropertyRange<int>();
        public PropertyRange<int> BottomMediaOffsetRange { get; } = new PropertyRange<int>();
        public PropertyRange<int> LeftMediaOffsetRange { get; } = new PropertyRange<int>();

        /// <summary>
        /// Set only in Initialize; before that it holds 0, which ScannerType reads as Feed and
        /// CameraTechnology as CCD.
        /// </summary>
        private MechanicalScannerType mechanicalScannerType;

        /// <summary>
        /// Raw connection code from naHardwareConnectionType, translated by the Connection
        /// property.
        /// </summary>
        private int connection;
        private int cobraSupport;                       // bit mask that indicates cobra capabilities
        private int softwareOption;
        private double maxWidth;
        private double maxLength;
        /// <summary>
        /// Filled lazily by SetFixedResolutions and replaced, not cleared, on each reload.
        /// </summary>
        List<int> fixedResolutions = new List<int>();
        /// <summary>
        /// Serializes SendCommand so that commands issued from this instance never overlap.
        /// </summary>
        private readonly object thisLock = new object();
        /// <summary>
        /// Parallel to availableScannerHandlesIncludingDemoScanner: the same index in both lists
        /// refers to the same scanner, which Name2Handle and Handle2Name rely on.
        /// </summary>
        private List<string> availableScannersIncludingDemoScanner;
        /// <summary>
        /// Either the same list object as availableScannersIncludingDemoScanner, when it has one or
        /// no entries, or a copy of it without its first entry.
        /// </summary>
        private List<string> availableScanners;
        private List<int> availableScannerHandlesIncludingDemoScanner;

        public ScannerPropertyInterface(ITaskEngine engine)
            : base(engine, "galretiaScannerProp_")
        {
        }

        #region public members

        public ScannerType ScannerType
        {
            get
            {
                // Maps the four mechanical types onto two; for example FlatbedCis (8) yields
                // Flatbed. Any other value is logged and reported as Feed, so callers always get a
                // usable value.
                switch (mechanicalScannerType)
                {
                    case MechanicalScannerType.FeedCcd:
                    case MechanicalScannerType.FeedCis:
                        return ScannerType.Feed;

                    case MechanicalScannerType.FlatbedCcd:
                    case MechanicalScannerType.FlatbedCis:
                        return ScannerType.Flatbed;

                    default:
                        Log.WriteLine(Log.Level.ERROR, String.Format(CultureInfo.InvariantCulture, "Invalid scanner type {0}.", mechanicalScannerType));
                        return ScannerType.Feed;
                }
            }
        }

        public CameraTechnologyType CameraTechnology
        {
            get
            {
                // Splits the same four types by sensor instead of by mechanics; an unknown value
                // is logged and reported as CCD.
                switch (mechanicalScannerType)
                {
                    case MechanicalScannerType.FeedCcd:
                    case MechanicalScannerType.FlatbedCcd:
                        return CameraTechnologyType.CCD;
                    case MechanicalScannerType.FeedCis:
                    case MechanicalScannerType.FlatbedCis:
                        return CameraTechnologyType.CIS;

                    default:
                        Log.WriteLine(Log.Level.ERROR, String.Format(CultureInfo.InvariantCulture, "Invalid scanner type {0}.", mechanicalScannerType));
                        return CameraTechnologyType.CCD;
                }
            }
        }

        public ConnectionType Connection
        {
            get
            {
                // Codes 1 to 4 name a transport; 0, which is the value before Initialize runs, and
                // every other code give Unknown.
                switch (connection)
                {
                    case 0x1:
                        return ConnectionType.Usb;
                    case 0x2:
                        return ConnectionType.Scsi;
                    case 0x3:
                        return ConnectionType.Firewire;
                    case 0x4:
                        return ConnectionType.Ethernet;
                    default:
                        return ConnectionType.Unknown;
                }
            }
        }

        public bool BatchScanningSupported
        {
            get
            {
                // Both conditions are needed: a demo scanner is refused even when its mechanical
                // type reads as Feed.
                return !IsDemoScanner && ScannerType == ScannerType.Feed;
            }
        }

        public string FirmwareRevision { get; private set; }
        public string FirmwareRelease { get; private set; }
        public string ScannerName { get; private set; }
        public string ScannerSerial { get; private set; }
        public int NumberOfCameras { get; private set; }
        public int ResolutionMinX { get; private set; }
        public int ResolutionMaxX { get; private set; }
        public bool LoadNumberSupported { get; private set; }

        public bool IsDemoScanner { get; private set; }
        public bool IsSoftwareScanner { get; private set; }
        public ScannerFamily Family { get; private set; }
        public bool SupportsLightSource { get; private set; }
        public bool TurboBatchMode { get; set; }

        public PaperOffsetType SupportedPaperOffsets { get; private set; }

        /// <summary>
        /// Tests bit 0x4 of the mask read from naCobraSupport; other bits of the mask are not
        /// looked at here.
        /// </summary>
        public bool CobraActivated { get { return (cobraSupport & 0x00000004) != 0; } }

        public SoftwareOptionType SoftwareOption
        {
            // Casts the stored int directly, so a code with no matching SoftwareOptionType member
            // passes through unchanged.
            get { return (SoftwareOptionType)softwareOption; }
        }

        public OneTouchKeyboardLayoutType KeyboardLayout { get; private set; }
        public bool IsReadyLedAvailable { get; private set; }
        /// <summary>
        /// Shows on-screen move buttons only when the family allows them and the device has no
        /// physical ones; HasPhysicalMoveButtons is derived from naApplicationKey1 in Initialize.
        /// </summary>
        public bool ShowMoveButtons => Family.AllowMoveButtons && !HasPhysicalMoveButtons;
        private bool HasPhysicalMoveButtons { get; set; }
        public bool HasPaperMovement => !IsDemoScanner && ScannerType != ScannerType.Flatbed;
        public bool HasOneTouchButtons { get; private set; }
        public bool Supports16BitDataFromFw { get; private set; }
        public bool HasAutoSizeSensors { get; private set; }
        public string IccProfile_sRGB { get; private set; }
        public string IccProfile_DeviceRGB { get; private set; }
        public string IccProfile_Raw { get; private set; }

        public bool CanColor { get; private set; }
        public int ColorSpace { get; set; }
        public bool Supports16BitFileDuplicate { get; private set; }
        public bool SupportsMultipleColorSpaces { get; private set; }
        public bool SupportsOffsetLoad { get; private set; }

        public double MaxWidth
        {
            // maxWidth holds the raw naMaxScanWidth value, treated as inches and converted to the
            // current scan unit on every read, so a unit change takes effect without rescanning.
            get { return GalretiaUnits.Scan.ConvertToCurrent(maxWidth, unitType.INCH); }
        }

        public double MaxLength
        {
            get { return GalretiaUnits.Scan.ConvertToCurrent(maxLength, unitType.INCH); }
        }

        public int PhysicalResX { get; private set; }
        public int PhysicalResY { get; private set; }

        public int NumberOfLoads
        {
            // Returns 0 without querying the device when the load-count property was reported as
            // unsupported during Initialize.
            get { return LoadNumberSupported ? GetValue<int>(scannerPrefix + "propNumberOfLoads") : 0; }
        }

        public double DetectedMinPaperWidth
        {
            // Reads the sensor value as an int in inches and converts it; without auto-size
            // sensors the result is 0 in any unit.
            get { return HasAutoSizeSensors ? GalretiaUnits.Scan.ConvertToCurrent(GetValue<int>(scannerPrefix + "propDetectedMinPaperWidth"), unitType.INCH) : 0; }
        }

        public double DetectedMaxPaperWidth
        {
            get { return HasAutoSizeSensors ? GalretiaUnits.Scan.ConvertToCurrent(GetValue<int>(scannerPrefix + "propDetectedMaxPaperWidth"), unitType.INCH) : 0; }
        }

        public LoadPositionType LoadPositions { get; private set; }
        public bool BookScanningSupported { get; private set; }

        /// <summary>
        /// Decides whether the device may accept a flash parameter write. Only the listed
        /// active-work states (loading, moving, positioning, ejecting, scanning, basic calibration)
        /// block it; Busy_Unknown, every not-ready state and any unlisted value fall through to
        /// true.
        /// </summary>
        private bool IsScannerReadyForWriteBufferCommand()
        {
            // Perform a write buffer command if status is generic or an output object available
            switch (OriginalStatus)
            {
                case OriginalStatusType.Busy_LoadingOriginal:
                case OriginalStatusType.Busy_MovingOriginal:
                case OriginalStatusType.Busy_PositioningOriginal:
                case OriginalStatusType.Busy_EjectingOriginal:
                case OriginalStatusType.Busy_ScanningOriginal:
                case OriginalStatusType.Busy_BasicCalibration:
                    return false;

                default: // ReSharper disable once RedundantCaseLabel
                case OriginalStatusType.Busy_Unknown:
                case OriginalStatusType.NotReady_OriginalEjected:
                case OriginalStatusType.NotReady_OriginalInserted:
                case OriginalStatusType.NotReady_OriginalPositionUnknown:
                case OriginalStatusType.NotReady_OriginalPositioned:
                case OriginalStatusType.NotReady_PaperJam:
                case OriginalStatusType.NotReady_LidOpen:
                case OriginalStatusType.NotReady_CheckMediaJam:
                case OriginalStatusType.NoMedia:
                case OriginalStatusType.Ready_Loaded:
                case OriginalStatusType.Ready_PaperMoved:
                    return true;
            }
        }
        public string SoftwareOptionText
        {
            get { return GetValue<string>(scannerPrefix + "propSoftwareOptionText"); }
        }

        public bool ReadyLedOn
        {
            get
            {
                // The getter queries the device even when no Ready LED exists; only the setter
                // checks IsReadyLedAvailable.
                return GetValue<bool>(scannerPrefix + "ReadyLedOn");
            }

            set
            {
                // Writes to a device without a Ready LED are silently dropped rather than
                // reported.
                if (!IsReadyLedAvailable) return;

                SetValue(scannerPrefix + "ReadyLedOn", value);
            }
        }

        public Task MoveOriginal(PaperMoveType move)
        {
            // Returns the engine's task without waiting for it; an unrecognised move value is
            // logged and sent as Stop so that the paper is never left moving on bad input.
            switch (move)
            {
                case PaperMoveType.Forward:
                    return taskEngine.SendScannerCommand(ScannerCommandType.MoveForward);

                case PaperMoveType.Backward:
                    return taskEngine.SendScannerCommand(ScannerCommandType.MoveBackward);

                case PaperMoveType.Stop:
                    return taskEngine.SendScannerCommand(ScannerCommandType.Stop);

                default:
                    Log.WriteLine(Log.Level.ERROR, $"Unknown move command ({move}).");
                    return taskEngine.SendScannerCommand(ScannerCommandType.Stop);
            }
        }

        /// <summary>
        /// Caches a positive status check in the caller's flag so a batch of writes queries the
        /// device status at most once when it succeeds; a negative result is not cached, so a later
        /// call queries again.
        /// </summary>
        private bool CheckReadyForWrite(ref bool bIsReadyChecked)
        {
            if (bIsReadyChecked) return true;

            if (!IsScannerReadyForWriteBufferCommand()) return false;

            bIsReadyChecked = true;
            return true;
        }

        public bool UpdateChangedFlashParameters()
        {
            // Assumption 1: There is no other client that changes the same flash parameters and expects it's changes to stay.
            // Because that assumption it is possible to update all values at once. If the properties updates in debug mode then you get too many 
            // messages of changed properties.

            bool bIsReadyChecked = false;

            // Runs the four writes in this fixed order and stops at the first failure; settings
            // written before the failure stay written and synchronized, and the later ones stay
            // marked as changed for the next attempt. The shared flag lets them share a single
            // readiness check.
            if (!SetIfChanged_AutoPaperLoad(ref bIsReadyChecked)) return false;
            if (!SetIfChanged_AutoPaperLoadDelay(ref bIsReadyChecked)) return false;
            if (!SetIfChanged_FastLoad(ref bIsReadyChecked)) return false;
            if (!SetIfChanged_SoftLoad(ref bIsReadyChecked)) return false;

            return true;
        }

        /// <summary>
        /// Writes only when the value was edited and the device supports it; the readiness check
        /// comes first so a busy device refuses the write before any SetValue is sent.
        /// </summary>
        public bool SetIfChanged_AutoPaperLoad(ref bool isReadyChecked)
        {
            if (AutoPaperLoad.Changed && AutoPaperLoad.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) return false;

                // The load mode is encoded as 2 for automatic and 0 for off, matching the == 2
                // test used when reading it in InitializeAutoPaperLoad.
                if (!SetValue(scannerPrefix + "propMediaLoadMode", AutoPaperLoad.Value ? 0x00000002 : 0)) return false;

                // Marks the current value as the one on the device, so Changed stays false until
                // the next edit; skipped on failure so the write is retried later.
                AutoPaperLoad.UpdateSynchronizedValue();
            }

            return true;
        }

        public bool SetIfChanged_AutoPaperLoadDelay(ref bool isReadyChecked)
        {
            if (AutoPaperLoadDelay.Changed && AutoPaperLoadDelay.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) return false;

                // The device stores ten times the displayed value as an int, truncated: 1.5
                // becomes 15 and 1.55 becomes 15 because 15.5 is cut off.
                // InitializeAutoPaperLoadDelay divides by 10 to reverse this.
                if (!SetValue(scannerPrefix + "propMediaLoadTimeout", (int)(AutoPaperLoadDelay.Value * 10.0))) return false;

                AutoPaperLoadDelay.UpdateSynchronizedValue();
            }

            return true;
        }

        public bool SetIfChanged_FastLoad(ref bool isReadyChecked)
        {
            if (FastLoad.Changed && FastLoad.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) return false;

                // Unlike load mode, fast load is written as a plain bool.
                if (!SetValue(scannerPrefix + "propFastLoad", FastLoad.Value)) return false;

                FastLoad.UpdateSynchronizedValue();
            }

            return true;
        }

        public bool SetIfChanged_SoftLoad(ref bool isReadyChecked)
        {
            if (SoftLoad.Changed && SoftLoad.Supported)
            {
                if (!CheckReadyForWrite(ref isReadyChecked)) return false;

                if (!SetValue(scannerPrefix + "propSoftLoad", SoftLoad.Value)) return false;

                SoftLoad.UpdateSynchronizedValue();
            }

            return true;
        }

        private string GetStitchPropertyName(int camera)
        {
            // Names the property for the stitch between camera i and camera i+1: camera 0 gives AB
            // and camera 1 gives BC. The checked cast throws OverflowException if 'A' plus camera
            // falls outside the char range, for example camera -66.
            var firstCamera = checked((char)('A' + camera));
            var secondCamera = checked((char)('B' + camera));

            return $"{scannerPrefix}propStitchOffsetCamera{firstCamera}{secondCamera}";
        }

        /// <summary>
        /// Updates the lists of available scanners and their handles
        /// </summary>
        private void UpdateAvailableScanners()
        {
            // Takes the hardcoded entries of both enumerations; the two lists are expected to be
            // index-aligned, since the lookups below use one list's index to read the other.
            var enumerationNames = GetEnumeration<string>(scannerPrefix + "propScanner");
            availableScannersIncludingDemoScanner = enumerationNames.Hardcoded;

            var enumerationHandles = GetEnumeration<int>(scannerPrefix + "propScannerHandle");
            availableScannerHandlesIncludingDemoScanner = enumerationHandles.Hardcoded;

            // When more than one scanner is listed, the first entry is dropped from the public
            // list; for example Demo, S1, S2 becomes S1, S2. With one or no entries the public
            // list is the same object as the full list.
            availableScanners = availableScannersIncludingDemoScanner;
            if (availableScanners.Count > 1)
                availableScanners = availableScanners.Skip(1).ToList();
        }
        /// <summary>
        /// Depends on UpdateAvailableScanners having run, which happens in Initialize and after a
        /// successful RefreshScannerList.
        /// </summary>
        public bool PhysicalScannerFound => availableScannersIncludingDemoScanner.Count > 1;

        public List<string> AvailableScanners => availableScanners;

        public int Name2Handle(string scanner)
        {
            // Looks up the first matching name and returns the handle at the same index; an
            // unknown name yields 0.
            int index = availableScannersIncludingDemoScanner.IndexOf(scanner);
            if (index >= 0)
                return availableScannerHandlesIncludingDemoScanner[index];

            return 0;
        }

        public string Handle2Name(int handle)
        {
            // Reverse lookup by the first matching handle; an unknown handle yields an empty
            // string.
            int index = availableScannerHandlesIncludingDemoScanner.IndexOf(handle);
            if (index >= 0)
                return availableScannersIncludingDemoScanner[index];

            return "";
        }

        public ReadOnlyCollection<int> FixedResolutions
        {
            get
            {
                // Loads lazily on first access; if the filtered enumeration is empty the load is
                // repeated on every access.
                if (fixedResolutions.Count == 0)
                    SetFixedResolutions();

                // ReadOnlyCollection wraps the current list without copying it, but
                // SetFixedResolutions replaces the list object, so a wrapper obtained earlier
                // keeps showing the old values.
                return new ReadOnlyCollection<int>(fixedResolutions);
            }
        }

        public void ForceScannerRefresh(int handle)
        {
            // Requests a refresh by writing the scanner handle into a property rather than by
            // sending a scanner command.
            SetValue<int>(scannerPrefix + "propForceScannerRefresh", handle);
        }

        public bool IsPaperGuideInExtendedPosition
        {
            get
            {
                // The IsSupported check comes first so devices without a paper guide report false
                // instead of reading an unsupported property.
                return IsSupported(scannerPrefix + "propIsPaperGuideExtended") && GetValue<bool>(scannerPrefix + "propIsPaperGuideExtended");
            }
        }

        public ScanStatusType ScannerStatus
        {
            get
            {
                return GetValue<ScanStatusType>(scannerPrefix + "propScannerMode");
            }
        }

        /// <summary>
        /// Any mode other than Busy_StatusUnknown, including not-ready modes, counts as alive.
        /// </summary>
        public bool IsScannerAlive => ScannerStatus != ScanStatusType.Busy_StatusUnknown;

        public OriginalStatusType OriginalStatus
        {
            get
            {
                // Every access performs a fresh device query and writes a debug log line, so
                // IsLidOpen, HasPaperJam and IsScanning each cost one query per call.
                var value = GetValue<int>(scannerPrefix + "propOriginalStatus");
                Log.WriteLine(Log.Level.DEBUG, "Media status is: " + value);

                return (OriginalStatusType)value;
            }
        }
        public bool IsLidOpen => (OriginalStatus == OriginalStatusType.NotReady_LidOpen);
        public bool HasPaperJam => (OriginalStatus == OriginalStatusType.NotReady_PaperJam);

        public bool IsScanning => OriginalStatus == OriginalStatusType.Busy_ScanningOriginal;

        public OriginalReadyStatusType GetOriginalReadyStatus()
        {
            using (new LogRegion())
            {
                // Reads the status once so all comparisons below see the same value.
                var status = OriginalStatus;

                // Any state that is moving paper maps to Moving.
                if (status == OriginalStatusType.Busy_LoadingOriginal ||
                    status == OriginalStatusType.Busy_MovingOriginal ||
                    status == OriginalStatusType.Busy_PositioningOriginal ||
                    status == OriginalStatusType.Busy_EjectingOriginal)
                {
                    return OriginalReadyStatusType.Moving;
                }

                // A loaded or moved sheet is ready, and so are an ejected sheet and one of unknown
                // position. Every other state, including Busy_ScanningOriginal,
                // Busy_BasicCalibration, paper jam and lid open, falls through to NotReady.
                if (status == OriginalStatusType.Ready_Loaded ||
                    status == OriginalStatusType.Ready_PaperMoved ||
                    status == OriginalStatusType.NotReady_OriginalEjected ||
                    status == OriginalStatusType.NotReady_OriginalPositionUnknown)
                {
                    return OriginalReadyStatusType.Ready;
                }

                return OriginalReadyStatusType.NotReady;
            }
        }

        public void ResetSpecs()
        {
            // On the first call ScannerName is still null, so Equals returns false and Initialize
            // runs; afterwards the full initialization repeats only when the device reports a
            // different scanner name.
            var scanner = GetValue<string>(scannerPrefix + "propScanner");
            var changed = !scanner.Equals(ScannerName);

            ScannerName = scanner;
            if (changed)
                Initialize();

            // Always reloaded, and after Initialize, because the filter depends on ResolutionMinX
            // and ResolutionMaxX set there.
            SetFixedResolutions();
        }

        #endregion
        #region Initialize

        /// <summary>
        /// Reads every capability of the current scanner. Order matters: CanColor precedes
        /// ColorSpace and SupportsMultipleColorSpaces, mechanicalScannerType precedes the
        /// CameraTechnology checks, IsSoftwareScanner precedes the one-touch fallback and the
        /// stitch and vertical defaults, and NumberOfCameras precedes InitializeStitchOffset.
        /// </summary>
        private void Initialize()
        {
            UpdateAvailableScanners();

            CanColor = GetValue<int>(scannerPrefix + "naColorSupport") != 0;
            // A colour-capable scanner starts in colour and any other starts in grayscale;
            // ColorSpace is settable, so this only sets the starting value for each new scanner.
            ColorSpace = CanColor ? (int)ColorSpaceType.Color : (int)ColorSpaceType.Grayscale;
            NumberOfCameras = GetValue<int>(scannerPrefix + "naNumberOfCameras");
            maxWidth = GetValue<int>(scannerPrefix + "naMaxScanWidth");
            maxLength = GetValue<int>(scannerPrefix + "naMaxScanLength");
            // Remembered so that NumberOfLoads does not query an unsupported property later.
            LoadNumberSupported = IsSupported(scannerPrefix + "propNumberOfLoads");

            mechanicalScannerType = (MechanicalScannerType)GetValue<int>(scannerPrefix + "naType");
            connection = GetValue<int>(scannerPrefix + "naHardwareConnectionType");

            Supports16BitFileDuplicate = GetValue<int>(scannerPrefix + "naRaw16BitsFileSupport") != 0;
            SupportsMultipleColorSpaces = CanColor && GetValue<bool>(scannerPrefix + "propSupportsMultipleColorSpaces");
            SupportsOffsetLoad = GetValue<bool>(scannerPrefix + "propSupportsOffsetLoad");
            cobraSupport = GetValue<int>(scannerPrefix + "naCobraSupport");
            softwareOption = GetValue<int>(scannerPrefix + "naSoftwareOption");
            SupportsLightSource = GetValue<int>(scannerPrefix + "naSupportsBraille") != 0;
            IsCustomStitchingSupported = IsSupported(scannerPrefix + "propStitchOffsetCameraAB");
            SupportedPaperOffsets = (PaperOffsetType)GetValue<int>(scannerPrefix + "naPaperOffsetSupported");
            var version = GetValue<string>(scannerPrefix + "saFirmwareRevision");
            // An empty revision becomes "0"; a non-empty one is trimmed, so a string of only
            // spaces ends up empty.
            if (version.Length <= 0)
                FirmwareRevision = "0";
            else
                FirmwareRevision = version.Trim();

            FirmwareRelease = GetValue<string>(scannerPrefix + "saFirmwareRelease");
            ScannerSerial = GetValue<string>(scannerPrefix + "saSerialNumber");

            PhysicalResX = GetValue<int>(scannerPrefix + "naPhysicalDpiX");
            PhysicalResY = GetValue<int>(scannerPrefix + "naPhysicalDpiY");

            var resLow = 0;
            var resHigh = 0;
            var resInc = 0;
            // Only the low and high bounds are kept; the increment is read and discarded.
            GetRange(scannerPrefix + "propDPI", out resLow, out resHigh, out resInc);

            ResolutionMinX = resLow;
            ResolutionMaxX = resHigh;

            // Each ICC profile is read only when supported; otherwise the property keeps its
            // earlier value, or null when no earlier value was set.
            if (IsSupported(scannerPrefix + "propIccSRGB"))
            {
                IccProfile_sRGB = GetValue<string>(scannerPrefix + "propIccSRGB");
            }

            if (IsSupported(scannerPrefix + "propIccDeviceRGB"))
            {
                IccProfile_DeviceRGB = GetValue<string>(scannerPrefix + "propIccDeviceRGB");
            }

            if (IsSupported(scannerPrefix + "propIccRaw"))
            {
                IccProfile_Raw = GetValue<string>(scannerPrefix + "propIccRaw");
            }

            // Any value other than exactly 1, such as 0 or 2, is treated as a demo scanner.
            IsDemoScanner = GetValue<int>(scannerPrefix + "naIsRealScanner") != 1;
            if (IsDemoScanner)
            {
                // A demo scanner gets fixed answers for every capability below instead of querying
                // the device.
                IsSoftwareScanner = false;
                Family = ScannerFamily.CreateDemoScanner();
                Supports16BitDataFromFw = false;
                HasAutoSizeSensors = false;
                IsALESupported = false;
                IsEHASupported = false;
                IsHighQualitySupported = false;
            }
            else
            {
                IsSoftwareScanner = GetValue<int>(scannerPrefix + "naIsSoftwareScanner") != 0;
                var family = GetValue<int>(scannerPrefix + "naScannerFamily");
                Family = ScannerFamily.CreateBelmetorScanner(family);

                var grayScaleBitModes = GetValue<int>(scannerPrefix + "naGrayscaleBitModes");
                var colorBitmodes = GetValue<int>(scannerPrefix + "naColorBitModes");
                // A mismatch between the two bit-mode masks is only logged; the colour mask alone
                // decides 16-bit support.
                if (colorBitmodes != grayScaleBitModes)
                    Log.WriteLine(Log.Level.ERROR, $"Bit mode levels differs. Color {colorBitmodes}, Grayscale {grayScaleBitModes}");
                // Bit 0x2 of the colour bit-mode mask marks 16-bit data: a mask of 3 gives true
                // and a mask of 1 gives false.
                Supports16BitDataFromFw = (colorBitmodes & 0x00000002) == 0x00000002;

                // The presence of the maximum-width property alone enables both detected-width
                // getters.
                HasAutoSizeSensors = IsSupported(scannerPrefix + "propDetectedMaxPaperWidth");
                var lensCorrection = GetValue<int>(scannerPrefix + "naLensCorrection") == 1;
                // One lens-correction flag is split by sensor: CCD scanners get ALE support and
                // CIS scanners get EHA support, never both.
                IsALESupported = lensCorrection && (CameraTechnology == CameraTechnologyType.CCD);
                IsEHASupported = lensCorrection && (CameraTechnology == CameraTechnologyType.CIS);
                IsHighQualitySupported = IsSupported(scannerPrefix + "naIsHighQualitySupported") && 
                                         GetValue<int>(scannerPrefix + "naIsHighQualitySupported") != 0;
            }

            // A non-zero first application key code is taken as evidence of physical buttons,
            // which hides the on-screen move buttons.
            HasPhysicalMoveButtons = IsSupported(scannerPrefix + "naApplicationKey1") && GetValue<int>(scannerPrefix + "naApplicationKey1") != 0;

            if (IsSupported(scannerPrefix + "naDisplayKeyMask"))
            {
                var keyboardKeys = (HardwareKeyType)(uint)GetValue<int>(scannerPrefix + "naDisplayKeyMask");
                // All three of App1, App2 and App3 must be present; for example a mask of 0x38
                // gives true and 0x18 gives false. App4 is not considered.
                HasOneTouchButtons = keyboardKeys.HasFlag(HardwareKeyType.App1) && keyboardKeys.HasFlag(HardwareKeyType.App2) && keyboardKeys.HasFlag(HardwareKeyType.App3);
            }
            else
            {
                // Without a key mask, hardware scanners are assumed to have one-touch buttons and
                // software scanners not.
                HasOneTouchButtons = !IsSoftwareScanner;
            }

            if (IsSupported(scannerPrefix + "naDisplayLedMask"))
            {
                var ledBits = (HardwareLedType)(uint)GetValue<int>(scannerPrefix + "naDisplayLedMask");
                // Only the Ready flag (0x4000) matters; other LEDs in the mask are ignored.
                IsReadyLedAvailable = ledBits.HasFlag(HardwareLedType.Ready);
            }
            else
                IsReadyLedAvailable = false;

            // These run after the capability fields above, which several of them read, such as
            // IsDemoScanner, IsSoftwareScanner and NumberOfCameras.
            DetermineOneTouchKeyboardLayout();
            InitializeVerticalAdjustmentFactor();
            InitializeHorizontalAdjustmentFactor();
            InitializeStitchOffset();
            InitializeAutoPaperLoadDelay();
            InitializeAutoPaperLoad();
            InitializeFastLoad();
            InitializeSoftLoad();
            InitializeScanSpeedAbs();
            InitializeMediaOffsetRanges();
            InitializeLoadPositions();
        }

        private void InitializeLoadPositions()
        {
            var pos = GetValue<int>(scannerPrefix + "naLoadPosition");
            // The low two bits select the base positions: 0 is Left, 1 is Center, 2 is Left and
            // Center, and 3 is logged and treated as Left. For example 0x6 gives Left and Center
            // from bits 0 to 1, adds Right from bit 2, and leaves book scanning off because bit 3
            // is clear.
            switch (pos & 0x3)
            {
                case 0:
                    LoadPositions = LoadPositionType.Left;
                    break;
                case 1:
                    LoadPositions = LoadPositionType.Center;
                    break;
                case 2:
                    LoadPositions = LoadPositionType.Left | LoadPositionType.Center;
                    break;
                default:
                    Log.WriteLine(Log.Level.ERROR, "Unsupported load position: " + pos);
                    LoadPositions = LoadPositionType.Left;
                    break;
            }

            // Bit 2 adds Right on top of whichever base was chosen.
            if ((pos & 0x4) != 0)
                LoadPositions |= LoadPositionType.Right;

            // Bit 3 is independent of the position bits.
            BookScanningSupported = (pos & 0x8) != 0;
        }

        private void DetermineOneTouchKeyboardLayout()
        {
            // For a demo scanner the layout is left at whatever it already was, so a previous
            // scanner's layout can carry over.
            if (IsDemoScanner) return;
            if (!IsSupported(scannerPrefix + "naApplicationKey1"))
            {
                // Without key information the HD layout is assumed.
                KeyboardLayout = OneTouchKeyboardLayoutType.HDButtons_ScanCopyEmail;
                return;
            }

            // Reads the four key codes in key order; duplicate values are kept until the filter
            // below.
            List<OneTouchKeyIconType> icons = new List<OneTouchKeyIconType>();
            icons.Add((OneTouchKeyIconType)(uint)GetValue<int>(scannerPrefix + "naApplicationKey1"));
            icons.Add((OneTouchKeyIconType)(uint)GetValue<int>(scannerPrefix + "naApplicationKey2"));
            icons.Add((OneTouchKeyIconType)(uint)GetValue<int>(scannerPrefix + "naApplicationKey3"));
            icons.Add((OneTouchKeyIconType)(uint)GetValue<int>(scannerPrefix + "naApplicationKey4"));

            // Remove duplicate Scan key and Empty Keys
            icons = icons.Where(x => x != OneTouchKeyIconType.None)
                         .Where(x => x != OneTouchKeyIconType.Scan)
                         .Select(x => x == OneTouchKeyIconType.Mail ? OneTouchKeyIconType.DottedMail : x)
                         .ToList();

            // Checked in the order HD, SD, TW, and the first complete set wins. For example Mail,
            // DottedCopy, DottedFile and Scan lose Scan, turn Mail into DottedMail, and match the
            // TW set.
            if (icons.Contains(OneTouchKeyIconType.HDCopy) && icons.Contains(OneTouchKeyIconType.HDFile) && icons.Contains(OneTouchKeyIconType.HDMail))
            {
                KeyboardLayout = OneTouchKeyboardLayoutType.HDButtons_ScanCopyEmail;
                return;
            }

            if (icons.Contains(OneTouchKeyIconType.SD1) && icons.Contains(OneTouchKeyIconType.SD2) && icons.Contains(OneTouchKeyIconType.SD3))
            {
                KeyboardLayout = OneTouchKeyboardLayoutType.SDButtons_1And2And3;
                return;
            }

            if (icons.Contains(OneTouchKeyIconType.DottedCopy) && icons.Contains(OneTouchKeyIconType.DottedFile) && icons.Contains(OneTouchKeyIconType.DottedMail))
            {
                KeyboardLayout = OneTouchKeyboardLayoutType.TWButtons_DottedScanCopyEmail;
                return;
            }

            // Keys that form no known set give no layout; an error is logged only when some
            // non-empty keys remain.
            KeyboardLayout = OneTouchKeyboardLayoutType.NoButtons;
            if (icons.Count > 0)
                Log.WriteLine(Log.Level.ERROR, "Unknown keyboard layout: " + string.Join(";", icons));
        }

        /// <summary>
        /// Initialize Absolute Scan Speed Limit.
        /// </summary>
        private void InitializeScanSpeedAbs()
        {
            ScanSpeedLimitAbs.Supported = IsSupported(scannerPrefix + "propScanSpeedAbs");
            if (!ScanSpeedLimitAbs.Supported) return;

            // Replaces the range object before loading it, and the current device value, not the
            // default, becomes the starting value.
            ScanSpeedLimitAbs.Range = new PropertyRange<double>();
            ScanSpeedLimitAbs.Range.GetPropertyRange(this, scannerPrefix + "propScanSpeedAbs");
            ScanSpeedLimitAbs.Value = GetValue<double>(scannerPrefix + "propScanSpeedAbs");
            ScanSpeedLimitAbs.Default = GetDefault<double>(scannerPrefix + "propScanSpeedAbs");
            ScanSpeedLimitAbs.UpdateSynchronizedValue();
        }

        public bool IsHighQualitySupported { get; private set; }

        public bool IsEHASupported { get; private set; }

        public bool IsALESupported { get; private set; }
        public bool IsCustomStitchingSupported { get; private set; }

        private void InitializeStitchOffset()
        {
            // Dynamically create the required number of registers in IS for stitchOffset depending on number of cameras { numberOfCameras - 1}.
            StitchCorrections = new List<AdvancedScannerProperty<int>>();
            // One correction per adjacent camera pair: 3 cameras give entries AB and BC, while 0
            // or 1 camera gives an empty list.
            for (int i = 0; i < (NumberOfCameras - 1); ++i)
                StitchCorrections.Add(new AdvancedScannerProperty<int>());

            for (int i = 0; i < StitchCorrections.Count; ++i)
            {
                var stitchPropertyName = GetStitchPropertyName(i);
                StitchCorrections[i].Supported = IsSupported(stitchPropertyName);

                if (!StitchCorrections[i].Supported) continue;
                StitchCorrections[i].Range.GetPropertyRange(this, stitchPropertyName);
                StitchCorrections[i].Value = GetValue<int>(stitchPropertyName);
                // Software scanners have no stored stitch data, so their default is forced to 0
                // rather than read from the device.
                StitchCorrections[i].Default = IsSoftwareScanner ? 0 : GetDefault<int>(stitchPropertyName);
                StitchCorrections[i].UpdateSynchronizedValue();
            }

            // Correct min/max to only one value for all stitch corrections.
            if (StitchCorrections.Count > 0)
            {
                // Narrows every entry to the intersection of all ranges: minimums of -10 and -6
                // with maximums of 8 and 12 give the shared range -6 to 8.
                var newMin = StitchCorrections.Select(p => p.Range.Min).Max();
                var newMax = StitchCorrections.Select(p => p.Range.Max).Min();
                foreach (var stitch in StitchCorrections)
                {
                    stitch.Range.Min = newMin;
                    stitch.Range.Max = newMax;
                }
            }
        }

        private void InitializeVerticalAdjustmentFactor()
        {
            VerticalAdjustmentFactor.Supported = IsSupported(scannerPrefix + "propVertAdjFactor");

            if (!VerticalAdjustmentFactor.Supported) return;
            VerticalAdjustmentFactor.Range.GetPropertyRange(this, scannerPrefix + "propVertAdjFactor");

            // No stitch correction data exists for software scanners, which is why we set
            // default to 0.
            VerticalAdjustmentFactor.Default = IsSoftwareScanner ? 0 : GetDefault<double>(scannerPrefix + "propVertAdjFactor");
            // The value is reset to the default rather than read from the device, so any earlier
            // adjustment is dropped on each Initialize.
            VerticalAdjustmentFactor.Value = VerticalAdjustmentFactor.Default;
            VerticalAdjustmentFactor.UpdateSynchronizedValue();
        }

        private void InitializeHorizontalAdjustmentFactor()
        {
            HorizontalAdjustmentFactor.Supported = IsSupported(scannerPrefix + "propHorizAdjFactor");

            if (!HorizontalAdjustmentFactor.Supported) return;
            HorizontalAdjustmentFactor.Range.GetPropertyRange(this, scannerPrefix + "propHorizAdjFactor");
            // The default is always 0 here and is not read from the device, regardless of scanner
            // kind.
            HorizontalAdjustmentFactor.Default = 0;
            HorizontalAdjustmentFactor.Value = HorizontalAdjustmentFactor.Default;
            HorizontalAdjustmentFactor.UpdateSynchronizedValue();
        }
        private void InitializeAutoPaperLoadDelay()
        {
            AutoPaperLoadDelay.Supported = IsSupported(scannerPrefix + "propMediaLoadTimeout");

            if (!AutoPaperLoadDelay.Supported) return;

            int low;
            int high;
            int inc;
            GetRange(scannerPrefix + "propMediaLoadTimeout", out low, out high, out inc);
            // The device range is in tenths, as in SetIfChanged_AutoPaperLoadDelay: low 0, high
            // 100 and inc 5 become 0.0 to 10.0 in steps of 0.5.
            AutoPaperLoadDelay.Range.Min = low / 10.0;
            AutoPaperLoadDelay.Range.Max = high / 10.0;
            AutoPaperLoadDelay.Range.Inc = inc / 10.0;
            AutoPaperLoadDelay.Value = GetValue<int>(scannerPrefix + "propMediaLoadTimeout") / 10.0;
            AutoPaperLoadDelay.Default = 1.0;
            AutoPaperLoadDelay.UpdateSynchronizedValue();
        }

        private void InitializeAutoPaperLoad()
        {
            AutoPaperLoad.Supported = IsSupported(scannerPrefix + "propMediaLoadMode");
            if (!AutoPaperLoad.Supported) return;

            // Only the exact code 2 reads as automatic load; 0 and any other code read as off.
            AutoPaperLoad.Value = GetValue<int>(scannerPrefix + "propMediaLoadMode") == 0x00000002;
            AutoPaperLoad.Default = true;
            AutoPaperLoad.UpdateSynchronizedValue();
        }

        private void InitializeFastLoad()
        {
            FastLoad.Supported = IsSupported(scannerPrefix + "propFastLoad");
            if (!FastLoad.Supported) return;

            FastLoad.Value = GetValue<bool>(scannerPrefix + "propFastLoad");
            // Fast load and soft load read their current state from the device, but their defaults
            // are fixed at false.
            FastLoad.Default = false;
            FastLoad.UpdateSynchronizedValue();
        }

        private void InitializeSoftLoad()
        {
            SoftLoad.Supported = IsSupported(scannerPrefix + "propSoftLoad");
            if (!SoftLoad.Supported) return;

            SoftLoad.Value = GetValue<bool>(scannerPrefix + "propSoftLoad");
            SoftLoad.Default = false;
            SoftLoad.UpdateSynchronizedValue();
        }

        private void InitializeMediaOffsetRanges()
        {
            // The three ranges are loaded without an IsSupported check, unlike the other settings.
            TopMediaOffsetRange.GetPropertyRange(this, scannerPrefix + "propMediaOffsetTop");
            LeftMediaOffsetRange.GetPropertyRange(this, scannerPrefix + "propMediaOffsetLeft");
            BottomMediaOffsetRange.GetPropertyRange(this, scannerPrefix + "propMediaOffsetBottom");
        }

        private void SetFixedResolutions()
        {
            var enumeration = GetEnumeration<int>(scannerPrefix + "propFixedResolutions");
            // Keeps resolutions within the inclusive bounds, drops duplicates and preserves
            // first-occurrence order: 75, 150, 150 and 1200 with bounds 100 to 600 give just 150.
            fixedResolutions = enumeration.Hardcoded
                .Where(x => x >= ResolutionMinX && x <= ResolutionMaxX)
                .Distinct()
                .ToList();
        }

        public bool RefreshScannerList()
        {
            // The cached scanner lists are refreshed only when the device reports success, so a
            // failed refresh leaves the previous lists in place.
            var ok = SendCommand(ScannerCommandType.UpdateScannerList);
            if (ok)
            {
                // Update available scanner per update scanner list.
                UpdateAvailableScanners();
            }

            return ok;
        }

        public bool CloseScanner()
        {
            return SendCommand(ScannerCommandType.CloseScanner);
        }

        public bool PowerDownScanner()
        {
            return SendCommand(ScannerCommandType.PowerDownScanner);
        }

        private bool SendCommand(ScannerCommandType command)
        {
            // Blocks the calling thread until the engine completes the command; the lock makes
            // concurrent callers wait their turn instead of interleaving commands.
            lock (thisLock)
            {
                Log.WriteLine(Log.Level.DEBUG, "Command=" + command);
                var commandTask = taskEngine.GSEngine.SendScannerCommand(command);
                commandTask.Wait();
                if (commandTask.Result == GalretiaResult.OK)
                    return true;

                // A non-OK result is handed to the engine's error handler with the command name
                // before false is returned, so callers only need the boolean.
                taskEngine.HandleError(commandTask.Result, "Command=" + command, "SendCommand");
                return false;
            }
        }

        #endregion
    }
}
