/*
 * Exposes one scanner's capabilities, live status and adjustable settings to the task engine by
 * reading and writing named engine properties whose names PropertyName and GetStitchPropertyName
 * build with the same "galretiaScannerProp_" prefix. ResetSpecs is the entry point: when the
 * scanner name read from the engine differs from the cached one, it runs Initialize, which caches
 * capability flags, raw type codes and widths and then fills the AdvancedScannerProperty settings,
 * load positions and keyboard layout, after which fixed resolutions are rebuilt. Most getters
 * derive their answer from those cached fields, while status getters such as OriginalStatus query
 * the engine on every read. Changed settings go back through UpdateChangedFlashParameters, which
 * checks the busy state once before the first write, and commands go through SendCommand under a
 * lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TELSALIA.Logic.TaskWrapper.Scanner;
using Galretia.Errors;
using IxnoRel.Primitives;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.TaskEngine.Interfaces;
using GalretiaLog;
using static IxnoRel.Primitives.GalretiaUnits;

namespace IxnoRel.TaskEngine.Property
{
	/// <summary>
	/// Holds the scanner specs cached by Initialize until the next call; the width and length
	/// getters pass their stored raw values to Scan.ConvertToCurrent as inches on every read.
	/// </summary>
	public class ScannerPropertyInterface : BasePropertyInterface, IScannerPropertyInterface
	{
		/// <summary>
		/// Raw naType code cast to the private enum; a code with no member reaches the default
		/// branches of ScannerType and CameraTechnology, which log it and fall back to Feed and
		/// CCD.
		/// </summary>
		private MechanicalScannerType mechanicalScannerType;

		/// <summary>
		/// Raw naHardwareConnectionType code, mapped to ConnectionType only when Connection is
		/// read.
		/// </summary>
		private int connection;

		/// <summary>
		/// Flag set read once in Initialize; CobraActivated and CobraSoftwareLicenseSupported each
		/// test one flag of it.
		/// </summary>
		private CobraSupportType cobraSupport;

		/// <summary>
		/// Raw naSoftwareOption value, cast to SoftwareOptionType on each read of SoftwareOption.
		/// </summary>
		private int softwareOption;

		/// <summary>
		/// maxWidth, physicalWidth and maxLength keep the raw scanner values that their public
		/// getters treat as inches; physicalWidth takes maxWidth's value when the scanner reports
		/// 0.
		/// </summary>
		private double maxWidth;

		private double physicalWidth;

		private double maxLength;

		/// <summary>
		/// Each AdvancedScannerProperty is filled by its Initialize method only when the engine
		/// reports the property as supported; otherwise only Supported is set, to false.
		/// </summary>
		public AdvancedScannerProperty<double> VerticalAdjustmentFactor { get; } = new AdvancedScannerProperty<double>();

		public AdvancedScannerProperty<double> HorizontalAdjustmentFactor { get; } = new AdvancedScannerProperty<double>();

		public AdvancedScannerProperty<double> ScanSpeedLimitAbs { get; } = new AdvancedScannerProperty<double>();

		/// <summary>
		/// AutoPaperLoad, AutoPaperLoadDelay, FastLoad and SoftLoad are the settings written back
		/// by UpdateChangedFlashParameters when they are changed and supported.
		/// </summary>
		public AdvancedScannerProperty<bool> AutoPaperLoad { get; } = new AdvancedScannerProperty<bool>();

		public AdvancedScannerProperty<double> AutoPaperLoadDelay { get; } = new AdvancedScannerProperty<double>();

		public AdvancedScannerProperty<bool> FastLoad { get; } = new AdvancedScannerProperty<bool>();

		public AdvancedScannerProperty<bool> SoftLoad { get; } = new AdvancedScannerProperty<bool>();

		/// <summary>
		/// One entry per pair of neighbouring cameras, rebuilt by InitializeStitchOffset; entry i
		/// maps to the stitch property of camera i and camera i + 1.
		/// </summary>
		public List<AdvancedScannerProperty<int>> StitchCorrections { get; set; } = new List<AdvancedScannerProperty<int>>();

		/// <summary>
		/// The top, bottom and left offset ranges are fetched in InitializeMediaOffsetRanges.
		/// </summary>
		public PropertyRange<int> TopMediaOffsetRange { get; } = new PropertyRange<int>();

		public PropertyRange<int> BottomMediaOffsetRange { get; } = new PropertyRange<int>();

		public PropertyRange<int> LeftMediaOffsetRange { get; } = new PropertyRange<int>();

		/// <summary>Initializes a new instance of the <see cref="ScannerPropertyInterface" /> class.</summary>
		/// <param name="engine">A <see cref="ITaskEngine" /> object.</param>
		public ScannerPropertyInterface(ITaskEngine engine) : base(engine, "galretiaScannerProp_")
		{
			
		}

		#region Properties

		#region SDK

		/// <summary>
		/// Groups the mechanical type into feed, flatbed or table; the CCD and CIS variants of one
		/// kind map to the same value, and an unknown code is logged as an error and reported as
		/// Feed.
		/// </summary>
		public ScannerType ScannerType
		{
			get
			{
				switch (mechanicalScannerType)
				{
					case MechanicalScannerType.FeedCcd:
					case MechanicalScannerType.FeedCis:
						return ScannerType.Feed;
					case MechanicalScannerType.FlatbedCcd:
					case MechanicalScannerType.FlatbedCis:
						return ScannerType.Flatbed;
					case MechanicalScannerType.TableCcd:
						return ScannerType.Table;
					default:
						Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid scanner type {0}.", mechanicalScannerType));
						return ScannerType.Feed;
				}
			}
		}

		/// <summary>
		/// Splits the same mechanical code by camera technology instead; an unknown code is logged
		/// and reported as CCD, which in Initialize makes ALE rather than EHA the lens option for
		/// it.
		/// </summary>
		public CameraTechnologyType CameraTechnology
		{
			get
			{
				switch (mechanicalScannerType)
				{
					case MechanicalScannerType.FeedCcd:
					case MechanicalScannerType.FlatbedCcd:
					case MechanicalScannerType.TableCcd:
						return CameraTechnologyType.CCD;
					case MechanicalScannerType.FlatbedCis:
					case MechanicalScannerType.FeedCis:
						return CameraTechnologyType.CIS;
					default:
						Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid scanner type {0}.", mechanicalScannerType));
						return CameraTechnologyType.CCD;
				}
			}
		}

		/// <summary>
		/// Raw codes 1 to 5 map to the listed connection types; 0 or any other code gives Unknown
		/// without logging.
		/// </summary>
		public ConnectionType Connection
		{
			get
			{
				switch (connection)
				{
					case 1:
						return ConnectionType.Usb;
					case 2:
						return ConnectionType.Scsi;
					case 3:
						return ConnectionType.Firewire;
					case 4:
						return ConnectionType.Ethernet;
					case 5:
						return ConnectionType.Usb3;
					default:
						return ConnectionType.Unknown;
				}
			}
		}

		/// <summary>
		/// Batch scanning needs a real scanner whose mechanical type is a feed type;
		/// HasPaperMovement uses the same test.
		/// </summary>
		public bool BatchScanningSupported => !IsDemoScanner && ScannerType == ScannerType.Feed;

		#endregion

		#region Scanner & Firmware

		public string FirmwareRevision { get; private set; }

		public string FirmwareRelease { get; private set; }

		public string ScannerName { get; private set; }

		public string ScannerSerial { get; private set; }
		#endregion

		#region Cameras

		public int NumberOfCameras { get; private set; }

		public int ResolutionMinX { get; private set; }

		public int ResolutionMaxX { get; private set; }

		/// <summary>
		/// Set in Initialize from whether propNumberOfLoads is supported; NumberOfLoads returns 0
		/// without it.
		/// </summary>
		public bool LoadNumberSupported { get; private set; }

		/// <summary>
		/// True whenever naIsRealScanner is anything other than 1; a demo scanner gets a demo
		/// family and has 16-bit output, auto-size sensors and the lens, manual load and high
		/// quality options switched off.
		/// </summary>
		public bool IsDemoScanner { get; private set; }

		public bool IsSoftwareScanner { get; private set; }

		public ScannerFamily Family { get; private set; }

		public bool SupportsLightSource { get; private set; }

		/// <summary>
		/// True only when the scanner reports both alignment method flags, v1 and v2.
		/// </summary>
		public bool SupportsAlignmentMethod { get; private set; }

		public bool TurboBatchMode { get; set; }

		#endregion

		#region Hardware

		public PaperOffsetType SupportedPaperOffsets { get; private set; }

		/// <summary>Should give an indication wether cobra is activated.</summary>
		/// <value><c>true</c> if cobra is activated; otherwise, <c>false</c>.</value>
		public bool CobraActivated => cobraSupport.HasFlag(CobraSupportType.IsActivated);

		/// <summary>Indicates wether cobra software licenses are supported.</summary>
		/// <value><c>true</c> when cobra software licenses are supported; otherwise, <c>false</c>
		/// </value>
		public bool CobraSoftwareLicenseSupported => cobraSupport.HasFlag(CobraSupportType.SoftwareLicenseSupported);

		/// <summary>
		/// The raw value is cast directly, so an unlisted value yields an enum value with no name.
		/// </summary>
		public SoftwareOptionType SoftwareOption => (SoftwareOptionType)softwareOption;

		public OneTouchKeyboardLayoutType KeyboardLayout { get; private set; }

		public bool HasScanButton { get; private set; }

		/// <summary>
		/// Bits of naDisplaySensorMask, or all false when that property is unsupported;
		/// CanAutoDetectLoadPosition reads bits 12 and 14.
		/// </summary>
		private BitArray SensorMask { get; set; }

		public bool IsReadyLedAvailable { get; private set; }

		/// <summary>
		/// Move buttons are shown only when the family allows them and the scanner's first
		/// application key reads as 0 or is unsupported.
		/// </summary>
		public bool ShowMoveButtons => Family.AllowMoveButtons && !HasPhysicalMoveButtons;

		private bool HasPhysicalMoveButtons { get; set; }

		public bool HasPaperMovement => !IsDemoScanner && ScannerType == ScannerType.Feed;

		public bool HasOneTouchButtons { get; private set; }

		public bool Supports16BitOutput { get; private set; }

		public bool HasAutoSizeSensors { get; private set; }

		/// <summary>
		/// IccProfileRoot is the template file name when naming version 3 is reported and the
		/// template is supported; otherwise it takes the value of IccProfileDeviceRGB.
		/// </summary>
		public string IccProfileRoot { get; private set; }

		public string IccProfileDeviceRGB { get; private set; }

		public string IccProfileFadgi { get; private set; }

		public bool CanColor { get; private set; }

		/// <summary>
		/// Set by Initialize to 1 for colour scanners and 0 otherwise; callers may change it
		/// afterwards.
		/// </summary>
		public int ColorSpace { get; set; }

		public bool SupportsMultipleColorSpaces { get; private set; }

		public bool SupportsOffsetLoad { get; private set; }

		public bool SupportsFullLengthAutoSize { get; private set; }

		public bool SupportsWakeUp { get; private set; }

		public LoadPositionType LoadPositions { get; private set; }

		public bool BookScanningSupported { get; private set; }

		/// <summary>
		/// Maximum number of exposures per line.
		/// </summary>
		public int MaxExposuresPerLine { get; private set; }

		/// <summary>
		/// Each width and length getter converts its stored value, passed as inches, through
		/// Scan.ConvertToCurrent on every read.
		/// </summary>
		public double MaxWidth => Scan.ConvertToCurrent(maxWidth, unitType.inch);

		/// <summary>
		/// The oversize width comes from the scanner family, not from a scanner property.
		/// </summary>
		public double MaxOversizeWidth => Scan.ConvertToCurrent(Family.MaxOversizeWidth, unitType.inch);

		public double PhysicalWidth => Scan.ConvertToCurrent(physicalWidth, unitType.inch);

		public double MaxLength => Scan.ConvertToCurrent(maxLength, unitType.inch);

		public int PhysicalRes { get; private set; }

		public bool IsSpeedControlSupported { get; private set; }

		/// <summary>
		/// Reads propNumberOfLoads live only when Initialize found it supported; otherwise it
		/// returns 0 without an engine call.
		/// </summary>
		public int NumberOfLoads => LoadNumberSupported ? GetValue<int>(PropertyName(x => x.propNumberOfLoads)) : 0;

		/// <summary>
		/// Without auto-size sensors all four edges are 0 and the engine is not queried; otherwise
		/// the four integers are passed to Scan.ConvertToCurrent as inches, in the index order
		/// noted inside, and an array shorter than four elements throws IndexOutOfRangeException.
		/// </summary>
		public PaperSensorData PaperSensorData
		{
			get
			{
				// [0]:Minimum Left [1]:Maximum Left [2]:Minimum Right [3]:Maximum Right
				if (!HasAutoSizeSensors)
				{
					return new PaperSensorData { MinimumLeft = 0, MaximumLeft = 0, MinimumRight = 0, MaximumRight = 0 };
				}

				object[] sensor = GetValue<object[]>(PropertyName(x => x.propPaperSensorInfo));
				int[] values = sensor.Cast<int>().ToArray();
				return new PaperSensorData { MinimumLeft = Scan.ConvertToCurrent(values[0], unitType.inch), MaximumLeft = Scan.ConvertToCurrent(values[1], unitType.inch), MinimumRight = Scan.ConvertToCurrent(values[2], unitType.inch), MaximumRight = Scan.ConvertToCurrent(values[3], unitType.inch) };
			}
		}

		/// <summary>
		/// With fewer than two load positions the configured single position, or none, is returned
		/// without a query; otherwise a live 0 gives Center, 1 gives Left, and any other value is
		/// logged and reported as Center.
		/// </summary>
		public LoadPositionType CurrentLoadPosition
		{
			get
			{
				if (LoadPositions.SetBitCount() < 2)
				{
					return LoadPositions;
				}

				int currentLoadPosition = GetValue<int>(PropertyName(x => x.CurrentLoadPosition));
				switch (currentLoadPosition)
				{
					case 0:
						return LoadPositionType.Center;
					case 1:
						return LoadPositionType.Left;
					default:
						Log.WriteLine(Log.Level.Error, "Unknown load position: " + currentLoadPosition);
						return LoadPositionType.Center;
				}
			}
		}

		/// <summary>Checks whether the scanner is ready for a write buffer command.</summary>
		private bool IsScannerReadyForWriteBufferCommand()
		{
			// Only the seven busy states block a write; every other status, the not-ready ones
			// included, lets the write go ahead.
			switch (OriginalStatus)
			{
				case OriginalStatusType.Busy_Initialising:
				case OriginalStatusType.Busy_LoadingOriginal:
				case OriginalStatusType.Busy_ScanningOriginal:
				case OriginalStatusType.Busy_MovingPaperForward:
				case OriginalStatusType.Busy_MovingPaperBackward:
				case OriginalStatusType.Busy_ReadingLocalUsb:
				case OriginalStatusType.Busy_WritingLocalUsb:
					return false;
			}

			return true;
		}

		public string SoftwareOptionText => GetValue<string>(PropertyName(x => x.propSoftwareOptionText));

		/// <summary>
		/// Reads go to the engine whatever the LED support; writes are dropped silently when
		/// Initialize found no Ready LED bit.
		/// </summary>
		public bool ReadyLedOn
		{
			get => GetValue<bool>(PropertyName(x => x.ReadyLedOn));

			set
			{
				if (!IsReadyLedAvailable) return;
				SetValue(PropertyName(x => x.ReadyLedOn), value);
			}
		}

		/// <summary>
		/// The enum travels as a byte; the checked cast throws OverflowException for a value
		/// outside 0 to 255 instead of truncating it.
		/// </summary>
		public SpeedControlType SpeedControl
		{
			get => (SpeedControlType)GetValue<byte>(PropertyName(x => x.propSpeedControl));

			set => SetValue(PropertyName(x => x.propSpeedControl), checked((byte)value));
		}

		public LicenseInfo CobraSoftwareLicense => LicenseInfo.Create(GetValue<ulong>(PropertyName(x => x.propNextimage7License)));

		#endregion

		#endregion

		#region Methods

		#region actions

		/// <summary>
		/// Returns the engine task without awaiting it; an unknown move value is logged and sent as
		/// Stop.
		/// </summary>
		public Task MoveOriginal(PaperMoveType move)
		{
			switch (move)
			{
				case PaperMoveType.Forward:     return taskEngine.SendScannerCommand(ScannerCommandType.Forward);
				case PaperMoveType.Backward:    return taskEngine.SendScannerCommand(ScannerCommandType.Reverse);
				case PaperMoveType.Stop:        return taskEngine.SendScannerCommand(ScannerCommandType.Stop);
				default:
					Log.WriteLine(Log.Level.Error, $"Unknown move command ({move}).");
					return taskEngine.SendScannerCommand(ScannerCommandType.Stop);
			}
		}

		/// <summary>
		/// Reads the scanner status only until one check succeeds in an update pass; that success
		/// sets the shared flag, so later setters skip the status read, while a busy status returns
		/// false and leaves the flag false.
		/// </summary>
		private bool CheckReadyForWrite(ref bool bIsReadyChecked)
		{
			if (!bIsReadyChecked)
			{
				if (!IsScannerReadyForWriteBufferCommand())
				{
					return false;
				}

				bIsReadyChecked = true;
			}

			return true;
		}

		/// <summary>
		/// Writes the four load settings in a fixed order and shares one ready flag, so the status
		/// is queried at most once per pass. The first failure ends the pass: settings already
		/// written stay synchronised and later ones are not touched. Unchanged or unsupported
		/// settings cost no engine call.
		/// </summary>
		public bool UpdateChangedFlashParameters()
		{
			bool isReadyChecked = false;

			if (!SetIfChanged_AutoPaperLoad(ref isReadyChecked))
			{
				return false;
			}

			if (!SetIfChanged_AutoPaperLoadDelay(ref isReadyChecked))
			{
				return false;
			}

			if (!SetIfChanged_FastLoad(ref isReadyChecked))
			{
				return false;
			}

			if (!SetIfChanged_SoftLoad(ref isReadyChecked))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The scanner's media load mode is 2 for automatic loading and 0 otherwise;
		/// UpdateSynchronizedValue runs only after SetValue reports success, so a failed write
		/// leaves the setting unsynchronised.
		/// </summary>
		public bool SetIfChanged_AutoPaperLoad(ref bool isReadyChecked)
		{
			if (AutoPaperLoad.Changed && AutoPaperLoad.Supported)
			{
				if (!CheckReadyForWrite(ref isReadyChecked))
				{
					return false;
				}

				if (!SetValue(PropertyName(x => x.propMediaLoadMode), AutoPaperLoad.Value ? 2 : 0))
				{
					return false;
				}

				AutoPaperLoad.UpdateSynchronizedValue();
			}

			return true;
		}

		public bool SetIfChanged_AutoPaperLoadDelay(ref bool isReadyChecked)
		{
			// input value: seconds
			// scanner value: tenth of a second (0.1), delay
			if (AutoPaperLoadDelay.Changed && AutoPaperLoadDelay.Supported)
			{
				if (!CheckReadyForWrite(ref isReadyChecked))
				{
					return false;
				}

				// Example: 2.5 seconds is written as 25, and 2.57 also becomes 25 because the cast
				// truncates; the checked conversion throws OverflowException when the product is
				// beyond the int range.
				if (!SetValue(PropertyName(x => x.propMediaLoadTimeout), checked((int)(AutoPaperLoadDelay.Value * 10))))
				{
					return false;
				}

				AutoPaperLoadDelay.UpdateSynchronizedValue();
			}

			return true;
		}

		/// <summary>
		/// Same pattern as the other setters, writing the boolean value as it is.
		/// </summary>
		public bool SetIfChanged_FastLoad(ref bool isReadyChecked)
		{
			if (FastLoad.Changed && FastLoad.Supported)
			{
				if (!CheckReadyForWrite(ref isReadyChecked))
				{
					return false;
				}

				if (!SetValue(PropertyName(x => x.propFastLoad), FastLoad.Value))
				{
					return false;
				}

				FastLoad.UpdateSynchronizedValue();
			}

			return true;
		}

		public bool SetIfChanged_SoftLoad(ref bool isReadyChecked)
		{
			if (SoftLoad.Changed && SoftLoad.Supported)
			{
				if (!CheckReadyForWrite(ref isReadyChecked))
				{
					return false;
				}

				if (!SetValue(PropertyName(x => x.propSoftLoad), SoftLoad.Value))
				{
					return false;
				}

				SoftLoad.UpdateSynchronizedValue();
			}

			return true;
		}

		/// <summary>
		/// The engine's full name of a scanner property: the prefix and the member the lambda
		/// reads, e.g. PropertyName(x => x.propDPI) gives "galretiaScannerProp_propDPI".
		/// </summary>
		private static string PropertyName(Func<dynamic, object> member) => "galretiaScannerProp_" + member(new PropertyNameReader());

		/// <summary>
		/// Answers every member access with the member's own name, so the lambda in PropertyName
		/// returns a string and reads no real scanner property; returning true keeps the runtime
		/// binder from throwing.
		/// </summary>
		private sealed class PropertyNameReader : System.Dynamic.DynamicObject
		{
			public override bool TryGetMember(System.Dynamic.GetMemberBinder binder, out object result)
			{
				result = binder.Name;
				return true;
			}
		}

		/// <summary>
		/// Names camera pairs by consecutive letters: camera 0 gives the suffix AB, camera 1 gives
		/// BC and camera 2 gives CD.
		/// </summary>
		private string GetStitchPropertyName(int camera)
		{
			// ABCD  A->B
			return "galretiaScannerProp_propStitchOffsetCamera" + (char)('A' + camera) + (char)('B' + camera);
		}
		#endregion

		#region available scanners

		/// <summary>
		/// Scanner names as the engine lists them, in the same index order as the handle list; its
		/// first entry is the one dropped for availableScanners.
		/// </summary>
		private List<string> availableScannersIncludingDemoScanner;

		/// <summary>The scanners available without the demo scanner (handle=0)</summary>
		private List<string> availableScanners;

		/// <summary>
		/// Handles in the same order as the names, so one index links a name to its handle.
		/// </summary>
		private List<int> availableScannerHandlesIncludingDemoScanner;

		/// <summary>
		/// Should give an indication wether physical scanner is detected.
		/// </summary>
		/// <value><c>true</c> if physical scanner is detected; otherwise, <c>false</c>.</value>
		public bool PhysicalScannerFound =>  availableScannersIncludingDemoScanner.Count > 1;

		/// <summary>
		/// The first entry is removed only when more than one is listed, so a single entry
		/// survives. Skip(1).ToList makes a new list, while the single-entry case shares one list
		/// object with availableScannersIncludingDemoScanner.
		/// </summary>
		private void UpdateAvailableScanners()
		{
			availableScannersIncludingDemoScanner = GetEnumeration<string>(PropertyName(x => x.propScanner)).Hardcoded;
			availableScannerHandlesIncludingDemoScanner = GetEnumeration<int>(PropertyName(x => x.propScannerHandle)).Hardcoded;

			availableScanners = availableScannersIncludingDemoScanner;

			if (availableScanners.Count > 1)
			{
				availableScanners = availableScanners.Skip(1).ToList();
			}
		}

		/// <summary>
		/// Returns the cached list itself, not a copy, and it is null until Initialize or a
		/// successful RefreshScannerList has run UpdateAvailableScanners.
		/// </summary>
		public List<string> AvailableScanners => availableScanners;

		/// <summary>
		/// A name that is not listed gives handle 0; duplicate names resolve to the handle of the
		/// first match.
		/// </summary>
		public int Name2Handle(string scanner)
		{
			int index = availableScannersIncludingDemoScanner.IndexOf(scanner);
			return index < 0 ? 0 : availableScannerHandlesIncludingDemoScanner[index];
		}

		/// <summary>
		/// An unknown handle gives an empty name; a known one returns the name at the same index.
		/// </summary>
		public string Handle2Name(int handle)
		{
			int index = availableScannerHandlesIncludingDemoScanner.IndexOf(handle);
			return index < 0 ? "" : availableScannersIncludingDemoScanner[index];
		}

		#endregion

		#region resolution control

		/// <summary>
		/// An empty list serves as the not-yet-loaded marker for FixedResolutions.
		/// </summary>
		private List<int> fixedResolutions = new List<int>();

		/// <summary>
		/// Loads on first read; if filtering leaves nothing, every read queries the engine again.
		/// Each read wraps the current list in a new read-only view.
		/// </summary>
		public ReadOnlyCollection<int> FixedResolutions
		{
			get
			{
				if (fixedResolutions.Count == 0)
				{
					SetFixedResolutions();
				}

				return new ReadOnlyCollection<int>(fixedResolutions);
			}
		}
		#endregion

		/// <summary>
		/// SetValue's success result is discarded here.
		/// </summary>
		public void ForceScannerRefresh(int handle) => SetValue(PropertyName(x => x.propForceScannerRefresh), handle);

		/// <summary>
		/// Returns false without a value read when the scanner lacks the property.
		/// </summary>
		public bool IsPaperGuideInExtendedPosition => IsSupported(PropertyName(x => x.propIsPaperGuideExtended)) && GetValue<bool>(PropertyName(x => x.propIsPaperGuideExtended));

		public ScanStatusType ScannerStatus => GetValue<ScanStatusType>(PropertyName(x => x.propScannerMode));

		/// <summary>
		/// Any status other than NotExisting counts as alive, and each read costs one engine query.
		/// </summary>
		public bool IsScannerAlive => ScannerStatus != ScanStatusType.NotExisting;

		/// <summary>
		/// Queries and logs the media status at debug level on every read; IsLidOpen, HasPaperJam
		/// and IsScanning each make their own query, so two of them can see different states.
		/// </summary>
		public OriginalStatusType OriginalStatus
		{
			get
			{
				int mediaStatus = GetValue<int>(PropertyName(x => x.propOriginalStatus));
				Log.WriteLine(Log.Level.Debug, "Media status is: " + mediaStatus);
				return (OriginalStatusType)mediaStatus;
			}
		}

		public bool IsLidOpen => OriginalStatus == OriginalStatusType.NotReady_LidOpen;

		public bool HasPaperJam => OriginalStatus == OriginalStatusType.NotReady_PaperJam;

		public bool IsScanning => OriginalStatus == OriginalStatusType.Busy_ScanningOriginal;

		/// <summary>
		/// Without paper sensor info the position counts as known. Otherwise index 3 is compared
		/// with index 0: for example 900 and 100 give 800, known, while equal values give 0,
		/// unknown. The checked subtraction throws OverflowException instead of wrapping.
		/// </summary>
		public bool IsLoadPositionKnown()
		{
			if (!IsSupported(PropertyName(x => x.propPaperSensorInfo)))
			{
				return true;
			}

			int[] paperSensor = GetArray<int>(PropertyName(x => x.propPaperSensorInfo));
			int distance = checked(paperSensor[3] - paperSensor[0]);
			return distance > 0;
		}

		/// <summary>
		/// Moved, ejected and unknown-position states count as ready unless there are several load
		/// positions and the sensors show none; with isInsertMedia set they give
		/// NotReadyLoadCorrect instead. The local USB busy states are not in the Moving group and
		/// fall to NotReady.
		/// </summary>
		public OriginalReadyStatusType GetOriginalReadyStatus(bool isInsertMedia = false)
		{
			using (new LogRegion(nameof(GetOriginalReadyStatus)))
			{
				switch (OriginalStatus)
				{
					case OriginalStatusType.NotReady_OriginalInserted:
						return OriginalReadyStatusType.NotReady;

					case OriginalStatusType.Ready_Loaded:
						return OriginalReadyStatusType.Ready;

					case OriginalStatusType.Ready_PaperMoved:
					case OriginalStatusType.NotReady_OriginalEjected:
					case OriginalStatusType.NotReady_OriginalPositionUnknown:
					{
						if (LoadPositions.SetBitCount() > 1 && !IsLoadPositionKnown())
						{
							return OriginalReadyStatusType.NotReady;
						}

						return isInsertMedia ? OriginalReadyStatusType.NotReadyLoadCorrect : OriginalReadyStatusType.Ready;
					}

					case OriginalStatusType.Busy_Initialising:
					case OriginalStatusType.Busy_LoadingOriginal:
					case OriginalStatusType.Busy_ScanningOriginal:
					case OriginalStatusType.Busy_MovingPaperForward:
					case OriginalStatusType.Busy_MovingPaperBackward:
						return OriginalReadyStatusType.Moving;

					default:
						return OriginalReadyStatusType.NotReady;
				}
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// ScannerName is compared before it is overwritten; on the first call it is null, Equals
		/// returns false and Initialize runs. Later calls re-initialise only on a name change, but
		/// fixed resolutions are rebuilt on every call.
		/// </summary>
		public void ResetSpecs()
		{
			string tempScannerName = GetValue<string>(PropertyName(x => x.propScanner));
			bool refreshSpecs = !tempScannerName.Equals(ScannerName);
			ScannerName = tempScannerName;

			if (refreshSpecs)
			{
				Initialize();
			}

			Log.AlwaysWriteLine(Log.Level.Debug, ScannerName + " " + FirmwareRelease + "-" + FirmwareRevision);

			SetFixedResolutions();
		}
		
		#region Initialize methods
		/// <summary>
		/// Order matters: CanColor precedes ColorSpace and SupportsMultipleColorSpaces, and the
		/// mechanical type precedes SupportsFullLengthAutoSize and the lens flags, which read
		/// ScannerType and CameraTechnology.
		/// </summary>
		private void Initialize()
		{
			UpdateAvailableScanners();

			CanColor = GetValue<int>(PropertyName(x => x.naColorSupport)) != 0;
			ColorSpace = CanColor ? 1 : 0;
			NumberOfCameras = GetValue<int>(PropertyName(x => x.naNumberOfCameras));

			maxWidth = GetValue<int>(PropertyName(x => x.naMaxScanWidth));
			physicalWidth = GetValue<int>(PropertyName(x => x.naPhysicalScanWidth));
			// A physical width of 0 is replaced by the maximum width.
			if (0 == physicalWidth)
			{
				physicalWidth = maxWidth;
			}

			maxLength = GetValue<int>(PropertyName(x => x.naMaxScanLength));
			LoadNumberSupported = IsSupported(PropertyName(x => x.propNumberOfLoads));
			
			mechanicalScannerType = (MechanicalScannerType)GetValue<int>(PropertyName(x => x.naType));
			connection = GetValue<int>(PropertyName(x => x.naHardwareConnectionType));

			SupportsMultipleColorSpaces = CanColor && GetValue<bool>(PropertyName(x => x.propSupportsMultipleColorSpaces));
			SupportsOffsetLoad = GetValue<bool>(PropertyName(x => x.propSupportsOffsetLoad));
			// Full-length auto size follows from being a feed scanner; it is not read from the
			// engine.
			SupportsFullLengthAutoSize = ScannerType == ScannerType.Feed;

			cobraSupport = GetValue<CobraSupportType>(PropertyName(x => x.naCobraSupport));
			softwareOption = GetValue<int>(PropertyName(x => x.naSoftwareOption));

			SupportsLightSource = GetValue<int>(PropertyName(x => x.naSupportsBraille)) != 0;
			AlignmentMethodType methods = GetValue<AlignmentMethodType>(PropertyName(x => x.propSupportedAlignmentMethods));
			SupportsAlignmentMethod = methods.HasFlag(AlignmentMethodType.v1) && methods.HasFlag(AlignmentMethodType.v2);

			// Custom stitching counts as supported when the first camera pair's property is
			// supported, whatever the other pairs report.
			IsCustomStitchingSupported = IsSupported(PropertyName(x => x.propStitchOffsetCameraAB));

			SupportedPaperOffsets = (PaperOffsetType)GetValue<int>(PropertyName(x => x.naPaperOffsetSupported));

			// Only the exact value 1 enables wake-up.
			SupportsWakeUp = GetValue<int>(PropertyName(x => x.naWakeUpSupported)) == 1;

			MaxExposuresPerLine = GetValue<int>(PropertyName(x => x.naMaxExposuresPerLine));

			string firmwareRevision = GetValue<string>(PropertyName(x => x.saFirmwareRevision));
			
			// A non-empty revision is trimmed of surrounding whitespace and then of trailing NUL
			// characters, so "1.2\0 " becomes "1.2"; an empty one becomes "0". The release string
			// only loses trailing NULs.
			if (firmwareRevision.Length > 0)
			{
				FirmwareRevision = firmwareRevision.Trim().TrimEnd('\0');
			}
			else
			{
				FirmwareRevision = "0";
			}

			FirmwareRelease = GetValue<string>(PropertyName(x => x.saFirmwareRelease)).TrimEnd('\0');
			ScannerSerial = GetValue<string>(PropertyName(x => x.saSerialNumber));
			PhysicalRes = GetValue<int>(PropertyName(x => x.naPhysicalDpiX));

			IsSpeedControlSupported = IsSupported(PropertyName(x => x.propSpeedControl));

			// The increment is discarded; SetFixedResolutions filters by these limits, so they
			// must be set before it runs.
			GetRange(PropertyName(x => x.propDPI), out int resmin, out int resmax, out _);
			ResolutionMinX = resmin;
			ResolutionMaxX = resmax;

			int iccNamingVersion = 0;
			if (IsSupported(PropertyName(x => x.naIccNamingVersion)))
			{
				iccNamingVersion = GetValue<int>(PropertyName(x => x.naIccNamingVersion));
			}

			if (IsSupported(PropertyName(x => x.propIccDefault)))
			{
				IccProfileDeviceRGB = GetValue<string>(PropertyName(x => x.propIccDefault));
			}
			
			if (IsSupported(PropertyName(x => x.propIccFadgi)))
			{
				IccProfileFadgi = GetValue<string>(PropertyName(x => x.propIccFadgi));
			}

			// Only naming version 3 uses the template; any other version, or a missing template,
			// falls back to the default profile, which is null on a first run when propIccDefault
			// is unsupported.
			if (iccNamingVersion == 3 && IsSupported(PropertyName(x => x.saIccFileTemplate)))
			{
				IccProfileRoot = GetValue<string>(PropertyName(x => x.saIccFileTemplate));
			}
			else
			{
				IccProfileRoot = IccProfileDeviceRGB;
			}

			IsDemoScanner = !(1 == GetValue<int>(PropertyName(x => x.naIsRealScanner)));
			if (IsDemoScanner)
			{
				IsSoftwareScanner = false;
				Family = ScannerFamily.CreateDemoScanner();
				Supports16BitOutput = false;
				HasAutoSizeSensors = false;
				IsALESupported = false;
				IsEHASupported = false;
				IsManualLoadSupported = false;
				IsHighQualitySupported = false;
			}
			else
			{
				IsSoftwareScanner = GetValue<int>(PropertyName(x => x.naIsSoftwareScanner)) != 0;
				int scannerFamily = GetValue<int>(PropertyName(x => x.naScannerFamily));
				Family = ScannerFamily.CreateBelmetorScanner(scannerFamily);

				int formatSupport = GetValue<int>(PropertyName(x => x.naRaw16BitsFileSupport));
				// Bit value 2 of the format support mask decides 16-bit output: 2 or 3 enable it,
				// 1 does not.
				Supports16BitOutput = (formatSupport & 2) == 2;

				HasAutoSizeSensors = IsSupported(PropertyName(x => x.propPaperSensorInfo));

				// The lens option splits by camera technology: CCD scanners get ALE, CIS scanners
				// get EHA, never both.
				bool supportsLens = GetValue<int>(PropertyName(x => x.naLensCorrection)) == 1;
				IsALESupported = supportsLens && CameraTechnology == CameraTechnologyType.CCD;
				IsEHASupported = supportsLens && CameraTechnology == CameraTechnologyType.CIS;

				IsManualLoadSupported = GetValue<int>(PropertyName(x => x.naManualLoadSupported)) == 1;
				IsHighQualitySupported = IsSupported(PropertyName(x => x.naIsHighQualitySupported)) && GetValue<int>(PropertyName(x => x.naIsHighQualitySupported)) != 0;
			}

			// Any non-zero first application key counts as a physical move button;
			// DetermineOneTouchKeyboardLayout reads the same key.
			HasPhysicalMoveButtons = IsSupported(PropertyName(x => x.naApplicationKey1)) && GetValue<int>(PropertyName(x => x.naApplicationKey1)) != 0;

			if (IsSupported(PropertyName(x => x.naDisplayKeyMask)))
			{
				// The int mask is reinterpreted as unsigned with a checked cast, so a negative
				// value throws OverflowException; one-touch buttons need App1, App2 and App3
				// together, while App4 is not needed.
				HardwareKeyType hardwareKeys = (HardwareKeyType)checked((uint)GetValue<int>(PropertyName(x => x.naDisplayKeyMask)));
				HasOneTouchButtons = hardwareKeys.HasFlag(HardwareKeyType.App1) && hardwareKeys.HasFlag(HardwareKeyType.App2) && hardwareKeys.HasFlag(HardwareKeyType.App3);
			}
			else
			{
				HasOneTouchButtons = false;
			}

			int sensorMask = IsSupported(PropertyName(x => x.naDisplaySensorMask)) ? GetValue<int>(PropertyName(x => x.naDisplaySensorMask)) : 0;

			// A BitArray built from one int has 32 bits, bit i being bit i of the mask; when the
			// property is unsupported every bit is false.
			SensorMask = new BitArray(new[] { sensorMask });

			if (IsSupported(PropertyName(x => x.naDisplayLedMask)))
			{
				// The Ready LED is the flag with value 1 << 14, and no other LED flag is read
				// here.
				HardwareLedType hardwareLeds = (HardwareLedType)checked((uint)GetValue<int>(PropertyName(x => x.naDisplayLedMask)));
				IsReadyLedAvailable = hardwareLeds.HasFlag(HardwareLedType.Ready);
			}
			else
			{
				IsReadyLedAvailable = false;
			}

			// These run last because they rely on fields set above, such as IsDemoScanner for the
			// keyboard layout and NumberOfCameras for the stitch offsets.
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

		/// <summary>
		/// Example: 6 has low bits 2, giving Left and Center, plus bit value 4 adding Right and no
		/// bit value 8, so no book scanning; a low-bit value of 3 is logged and treated as Left.
		/// </summary>
		private void InitializeLoadPositions()
		{
			int loadPosition = GetValue<int>(PropertyName(x => x.naLoadPosition));

			// input : bit0 ~ bit1
			// 0 : left, 1 : center, 2 : left and center
			switch (loadPosition & 3)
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
					Log.WriteLine(Log.Level.Error, "Unsupported load position: " + loadPosition);
					LoadPositions = LoadPositionType.Left;
					break;
			}

			// input : bit2 == 1 : right
			if ((loadPosition & 4) != 0)
			{
				LoadPositions |= LoadPositionType.Right;
			}

			// input : bit3 == 1 : book scanning
			BookScanningSupported = (loadPosition & 8) != 0;
		}

		/// <summary>
		/// A single position needs no detection. With several, each set flag is checked: Left needs
		/// sensor bit 12, Center needs bit 14, and Right makes detection impossible. Without a
		/// sensor mask property all bits are false, so such combinations give false.
		/// </summary>
		public bool CanAutoDetectLoadPosition
		{
			get
			{
				if (LoadPositions.SetBitCount() < 2)
				{
					return true;
				}

				foreach (Enum e in Enum.GetValues(LoadPositions.GetType()))
				{
					if (LoadPositions.HasFlag(e) && e is LoadPositionType enLoadPos)
					{
						switch (enLoadPos)
						{
							case LoadPositionType.Left:
								if (!SensorMask.Get(12))
								{
									return false;
								}
								break;
							case LoadPositionType.Center:
								if (!SensorMask.Get(14))
								{
									return false;
								}
								break;
							case LoadPositionType.Right:
								return false;
						}
					}
				}

				return true;
			}
		}

		/// <summary>
		/// A demo scanner keeps whatever layout was set before, and a scanner without a first
		/// application key gets the HD layout. Otherwise Scan is noted in HasScanButton and dropped
		/// along with None, and Mail is renamed DottedMail, so DottedCopy, DottedFile, Mail and
		/// Scan give the dotted layout with a scan button.
		/// </summary>
		private void DetermineOneTouchKeyboardLayout()
		{
			if (IsDemoScanner)
			{
				return;
			}

			if (!IsSupported(PropertyName(x => x.naApplicationKey1)))
			{
				KeyboardLayout = OneTouchKeyboardLayoutType.HDButtons_ScanCopyEmail;
				return;
			}

			List<OneTouchKeyIconType> layouts = new List<OneTouchKeyIconType>();
			layouts.Add((OneTouchKeyIconType)checked((uint)GetValue<int>(PropertyName(x => x.naApplicationKey1))));
			layouts.Add((OneTouchKeyIconType)checked((uint)GetValue<int>(PropertyName(x => x.naApplicationKey2))));
			layouts.Add((OneTouchKeyIconType)checked((uint)GetValue<int>(PropertyName(x => x.naApplicationKey3))));
			layouts.Add((OneTouchKeyIconType)checked((uint)GetValue<int>(PropertyName(x => x.naApplicationKey4))));
			HasScanButton = layouts.Contains(OneTouchKeyIconType.Scan);
			layouts = layouts.Where(x => x != OneTouchKeyIconType.None).Where(x => x != OneTouchKeyIconType.Scan).Select(x => x == OneTouchKeyIconType.Mail ? OneTouchKeyIconType.DottedMail : x).ToList();

			// The three sets are tested in this order and the first complete one wins; extra icons
			// do not prevent a match.
			if (layouts.Contains(OneTouchKeyIconType.HDCopy) && layouts.Contains(OneTouchKeyIconType.HDFile) && layouts.Contains(OneTouchKeyIconType.HDMail))
			{
				KeyboardLayout = OneTouchKeyboardLayoutType.HDButtons_ScanCopyEmail;
				return;
			}

			if (layouts.Contains(OneTouchKeyIconType.SD1) && layouts.Contains(OneTouchKeyIconType.SD2) && layouts.Contains(OneTouchKeyIconType.SD3))
			{
				KeyboardLayout = OneTouchKeyboardLayoutType.SDButtons_1And2And3;
				return;
			}

			if (layouts.Contains(OneTouchKeyIconType.DottedCopy) && layouts.Contains(OneTouchKeyIconType.DottedFile) && layouts.Contains(OneTouchKeyIconType.DottedMail))
			{
				KeyboardLayout = OneTouchKeyboardLayoutType.TWButtons_DottedScanCopyEmail;
				return;
			}

			// Leftover icons that fit no set are logged; an empty list gives NoButtons silently.
			KeyboardLayout = OneTouchKeyboardLayoutType.NoButtons;
			if (layouts.Count > 0)
			{
				Log.WriteLine(Log.Level.Error, "Unknown keyboard layout: " + string.Join(";", layouts));
			}
		}

		/// <summary>
		/// Unlike the other settings, this one gets a fresh range object before it is filled, and
		/// both its current value and its default come from the engine.
		/// </summary>
		private void InitializeScanSpeedAbs()
		{
			ScanSpeedLimitAbs.Supported = IsSupported(PropertyName(x => x.propScanSpeedAbs));
			if (!ScanSpeedLimitAbs.Supported)
			{
				return;
			}

			ScanSpeedLimitAbs.Range = new PropertyRange<double>();
			ScanSpeedLimitAbs.Range.GetPropertyRange(this, PropertyName(x => x.propScanSpeedAbs));

			ScanSpeedLimitAbs.Value = GetValue<double>(PropertyName(x => x.propScanSpeedAbs));
			ScanSpeedLimitAbs.Default = GetDefault<double>(PropertyName(x => x.propScanSpeedAbs));
			ScanSpeedLimitAbs.UpdateSynchronizedValue();
		}

		public bool IsHighQualitySupported { get; private set; }

		public bool IsEHASupported { get; private set; }

		public bool IsALESupported { get; private set; }

		public bool IsManualLoadSupported { get; private set; }

		public bool IsCustomStitchingSupported { get; private set; }

		/// <summary>
		/// One entry per camera pair: 3 cameras give 2 entries, for AB and BC, and 0 or 1 camera
		/// gives none. The list object is replaced, so a reference to the old list no longer tracks
		/// these entries.
		/// </summary>
		private void InitializeStitchOffset()
		{
			StitchCorrections = new List<AdvancedScannerProperty<int>>();

			for (int i = 0; i < NumberOfCameras - 1; i++)
			{
				StitchCorrections.Add(new AdvancedScannerProperty<int>());
			}

			for (int i = 0; i < StitchCorrections.Count; i++)
			{
				string propertyName = GetStitchPropertyName(i);
				StitchCorrections[i].Supported = IsSupported(propertyName);
				if (StitchCorrections[i].Supported)
				{
					StitchCorrections[i].Range.GetPropertyRange(this, propertyName);
					StitchCorrections[i].Value = GetValue<int>(propertyName);
					// The default is 0, not a value read from the scanner.
					StitchCorrections[i].Default = 0;
					StitchCorrections[i].UpdateSynchronizedValue();
				}
			}

			// All entries then share the narrowest common range, the largest minimum and the
			// smallest maximum: ranges of -10 to 20 and -5 to 30 both become -5 to 20.
			if (StitchCorrections.Count > 0)
			{
				int min = StitchCorrections.Select(p => p.Range.Min).Max();
				int max = StitchCorrections.Select(p => p.Range.Max).Min();

				foreach (AdvancedScannerProperty<int> p in StitchCorrections)
				{
					p.Range.Min = min;
					p.Range.Max = max;
				}
			}
		}

		private void InitializeVerticalAdjustmentFactor()
		{
			VerticalAdjustmentFactor.Supported = IsSupported(PropertyName(x => x.propVertAdjFactor));
			if (!VerticalAdjustmentFactor.Supported)
			{
				return;
			}

			VerticalAdjustmentFactor.Range.GetPropertyRange(this, PropertyName(x => x.propVertAdjFactor));
			// Value and default are both set to 0 before UpdateSynchronizedValue rather than read
			// from the scanner; the horizontal factor does the same.
			VerticalAdjustmentFactor.Default = 0;
			VerticalAdjustmentFactor.Value = VerticalAdjustmentFactor.Default;
			VerticalAdjustmentFactor.UpdateSynchronizedValue();
		}

		private void InitializeHorizontalAdjustmentFactor()
		{
			HorizontalAdjustmentFactor.Supported = IsSupported(PropertyName(x => x.propHorizAdjFactor));
			if (!HorizontalAdjustmentFactor.Supported)
			{
				return;
			}

			HorizontalAdjustmentFactor.Range.GetPropertyRange(this, PropertyName(x => x.propHorizAdjFactor));
			HorizontalAdjustmentFactor.Default = 0;
			HorizontalAdjustmentFactor.Value = 0;
			HorizontalAdjustmentFactor.UpdateSynchronizedValue();
		}

		/// <summary>Initialize auto paper load delay</summary>
		private void InitializeAutoPaperLoadDelay()
		{
			AutoPaperLoadDelay.Supported = IsSupported(PropertyName(x => x.propMediaLoadTimeout));
			if (!AutoPaperLoadDelay.Supported)
			{
				return;
			}

			// The scanner range is in tenths of a second and is divided by 10.0 to keep fractions:
			// a raw minimum of 5 and maximum of 300 give 0.5 and 30 seconds.
			GetRange(PropertyName(x => x.propMediaLoadTimeout), out int timeoutMin, out int timeoutMax, out int timeoutInc);

			AutoPaperLoadDelay.Range.Min = timeoutMin / 10.0;
			AutoPaperLoadDelay.Range.Max = timeoutMax / 10.0;
			AutoPaperLoadDelay.Range.Inc = timeoutInc / 10.0;

			// scanner value: tenth of a second (0.1), delay
			AutoPaperLoadDelay.Value = GetValue<int>(PropertyName(x => x.propMediaLoadTimeout)) / 10.0;
			// The default is one second, whatever the scanner reports.
			AutoPaperLoadDelay.Default = 1.0;
			AutoPaperLoadDelay.UpdateSynchronizedValue();
		}

		private void InitializeAutoPaperLoad()
		{
			AutoPaperLoad.Supported = IsSupported(PropertyName(x => x.propMediaLoadMode));
			if (!AutoPaperLoad.Supported)
			{
				return;
			}

			// Only mode 2 reads as automatic loading; every other mode, 0 included, gives false.
			AutoPaperLoad.Value = GetValue<int>(PropertyName(x => x.propMediaLoadMode)) == 2;
			AutoPaperLoad.Default = true;
			AutoPaperLoad.UpdateSynchronizedValue();
		}

		private void InitializeFastLoad()
		{
			FastLoad.Supported = IsSupported(PropertyName(x => x.propFastLoad));
			if (!FastLoad.Supported)
			{
				return;
			}

			FastLoad.Value = GetValue<bool>(PropertyName(x => x.propFastLoad));
			FastLoad.Default = false;
			FastLoad.UpdateSynchronizedValue();
		}

		private void InitializeSoftLoad()
		{
			SoftLoad.Supported = IsSupported(PropertyName(x => x.propSoftLoad));
			if (!SoftLoad.Supported)
			{
				return;
			}

			SoftLoad.Value = GetValue<bool>(PropertyName(x => x.propSoftLoad));
			SoftLoad.Default = false;
			SoftLoad.UpdateSynchronizedValue();
		}

		/// <summary>
		/// The ranges are fetched without an IsSupported check.
		/// </summary>
		private void InitializeMediaOffsetRanges()
		{
			TopMediaOffsetRange.GetPropertyRange(this, PropertyName(x => x.propMediaOffsetTop));
			LeftMediaOffsetRange.GetPropertyRange(this, PropertyName(x => x.propMediaOffsetLeft));
			BottomMediaOffsetRange.GetPropertyRange(this, PropertyName(x => x.propMediaOffsetBottom));
		}

		/// <summary>
		/// Example: a fixed list of 100, 200, 200, 1200 with a range of 50 to 600 gives 100 and
		/// 200; the whole list is replaced, not appended to.
		/// </summary>
		private void SetFixedResolutions()
		{
			fixedResolutions = GetEnumeration<int>(PropertyName(x => x.propFixedResolutions))
				.Hardcoded
				.Where(x => x >= ResolutionMinX && x <= ResolutionMaxX)
				.Distinct()
				.ToList();
		}
		#endregion

		#region SendCommand

		/// <summary>
		/// Only SendCommand takes this lock; MoveOriginal sends through the task engine without it.
		/// </summary>
		private readonly object thisLock = new object();

		/// <summary>
		/// The cached name and handle lists are refreshed only when the command succeeds; on
		/// failure they keep their old contents.
		/// </summary>
		public bool RefreshScannerList()
		{
			bool result = SendCommand(ScannerCommandType.RefreshScannerList);
			if (result)
			{
				UpdateAvailableScanners();
			}

			return result;
		}

		public bool CloseScanner() => SendCommand(ScannerCommandType.CloseScanner);

		public bool PowerDownScanner() => SendCommand(ScannerCommandType.PowerDown);

		public bool ConditionalSleep() => SendCommand(ScannerCommandType.ConditionalSleep);

		/// <summary>
		/// Blocks the calling thread until the engine finishes and holds the lock meanwhile, so
		/// commands from several threads run one after another. A non-OK result goes to HandleError
		/// with the command name and returns false; a faulted task makes Wait throw
		/// AggregateException.
		/// </summary>
		private bool SendCommand(ScannerCommandType command)
		{
			lock(thisLock)
			{
				Log.WriteLine(Log.Level.Debug, "Command=" + command.ToString());

				Task<GalretiaResult> taskCommand = taskEngine.GSEngine.SendScannerCommand(command);
				taskCommand.Wait();

				if (taskCommand.Result == GalretiaResult.OK)
				{
					return true;
				}

				taskEngine.HandleError(taskCommand.Result, "Command=" + command.ToString());
				return false;
			}
		}
		#endregion

		#endregion

		#region private types

		/// <summary>
		/// Bits of naDisplayKeyMask; bit 10 has no member, and only App1 to App3 are tested.
		/// </summary>
		[Flags]
		private enum HardwareKeyType : uint
		{
			// ReSharper disable once UnusedMember.Local
			None = 0,

			// ReSharper disable UnusedMember.Local
			Stop = 1 << 0,       //@KEYBOARDMASK.STOP@
			Reverse = 1 << 1,    //@KEYBOARDMASK.REVERSE@
			Forward = 1 << 2,    //@KEYBOARDMASK.FORWARD@
			App1 = 1 << 3,       //@KEYBOARDMASK.APP1@: HD Copy, Mail, File  OR SD 1, 2, 3;
			App2 = 1 << 4,       //@KEYBOARDMASK.APP2@:  SD: 2, HD: File, Scan
			App3 = 1 << 5,       //@KEYBOARDMASK.APP3@:  SD: 3, HD: Scan , Mail
			Power = 1 << 6,      //@KEYBOARDMASK.POWER@
			Media = 1 << 7,      //@KEYBOARDMASK.MEDIA@
			MediaUp = 1 << 8,    //@KEYBOARDMASK.MEDIA_UP@
			MediaDown = 1 << 9,  //@KEYBOARDMASK.MEDIA_DOWN@
			App4 = 1 << 11,      //@KEYBOARDMASK.APP4@:  SD: -, HD: Copy
			// ReSharper restore UnusedMember.Local            
		};

		/// <summary>
		/// Bits of naDisplayLedMask; bit 0 and bits 8 to 13 have no member, and only Ready is
		/// tested.
		/// </summary>
		[Flags]
		private enum HardwareLedType : uint
		{
			// ReSharper disable once UnusedMember.Local
			None = 0,

			// ReSharper disable UnusedMember.Local
			Wait = 1 << 1,       //@LED_STATUSMASK.WAIT@
			Diagnostics = 1 << 2,//@LED_STATUSMASK.DIAGNOSTICS@
			PaperGreen = 1 << 3, //@LED_STATUSMASK.PAPER_GREEN@
			PaperRed = 1 << 4,   //@LED_STATUSMASK.PAPER_RED@
			PowerGreen = 1 << 5, //@LED_STATUSMASK.POWER_GREEN@
			PowerRed = 1 << 6,   //@LED_STATUSMASK.POWER_RED@
			Media = 1 << 7,      //@LED_STATUSMASK.MEDIA@

			Ready = 1 << 14,     //@LED_STATUSMASK.READY@
			Error = 1 << 15,     //@LED_STATUSMASK.ERROR@
									// ReSharper restore UnusedMember.Local
		};

		/// <summary>
		/// Raw naType codes; values with no member here reach the default branches of ScannerType
		/// and CameraTechnology.
		/// </summary>
		private enum MechanicalScannerType
		{
			FeedCcd = 0,
			FlatbedCcd = 3,
			FeedCis = 7,
			FlatbedCis = 8,
			TableCcd = 9
		};

		/// <summary>
		/// Raw icon codes of the four application keys; Mail is renamed DottedMail and Scan removed
		/// before layouts are matched.
		/// </summary>
		private enum OneTouchKeyIconType : uint
		{
			/// <summary>
			/// Not allowed combination
			/// </summary>
			None = 0x00000000,

			/// <summary>
			/// //HD_Mail: TWAIN Email, SD_1
			/// </summary>
			HDMail = 0x00000021,

			/// <summary>
			/// //HD_Copy: Freestyle Copy, SD_2
			/// </summary>
			HDCopy = 0x00000022,

			/// <summary>
			/// //HD_File: TWAIN File, SD_3
			/// </summary>
			HDFile = 0x00000023,

			/// <summary>
			/// ST_1 : SD_1
			/// </summary>
			SD1 = 0x00000031,

			/// <summary>
			/// ST_2 : SD_2
			/// </summary>
			SD2 = 0x00000032,

			/// <summary>
			/// ST_3 : SD_3
			/// </summary>
			SD3 = 0x00000033,

			/// <summary>
			/// TW_Mail: TWAIN Email, SD_1
			/// </summary>
			Mail = 0x00000040,

			/// <summary>
			/// TW_File : TWAIN File, SD_3
			/// </summary>
			DottedFile = 0x00000080,

			/// <summary>
			/// TW_Copy: Freestyle Copy, SD_2
			/// </summary>
			DottedCopy = 0x00000081,

			/// <summary>
			/// TW_Mail: TWAIN Email, SD_1
			/// </summary>
			DottedMail = 0x00000082,

			/// <summary>
			/// AppScan is not allowed to  be set as application key
			/// </summary>
			Scan = 0x00000083
		};
		#endregion
	}
}
