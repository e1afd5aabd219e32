/*
 * Coordinates scanning for the state machine. It builds and owns the scanner, original,
 * destination, size-policy, colour-management and preset settings objects, reacts to their change
 * events, and turns them into task-engine transfer options for import, analysis, editing and
 * export. A snapshot of the last scan's options (load counter, scanner, bit mode and file
 * destination) decides whether the scan in memory still matches the current settings. Change
 * handlers keep device properties, derived detection values, preset change flags and the
 * unsaved-changes flag in step, usually with history recording paused around derived writes.
 * Before a scan, CheckReadyForScanning walks the scanner through known-state, sleep, warm-up,
 * media and busy checks, prompting the user through engine events and cancelling on refusal; after
 * a scan it can write accounting data and send the output files by SMTP or MAPI.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading;
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.InputOutputFormat;
using IxnoRel.Settings;
using IxnoRel.Settings.ExtensionMethods;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.Settings.SizePolicy;
using IxnoRel.StateMachine.Properties;
using IxnoRel.StateMachine.Settings;
using IxnoRel.StateMachine.State;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.TaskEngine.Interfaces;
using TELSALIA.Logic.IO.Email;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using IxnoRel.Features.ColorManagement;
using StateGroup = IxnoRel.StateMachine.StateGroup;

namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Most collaborators are reached through BusinessEngine.Instance, so the engine's general
    /// operations, task engine, events and state machine must exist before the change handlers, the
    /// scan checks or the email code run.
    /// </summary>
    public class GalretiaScanOperations
    {
        #region Members

        /// <summary>
        /// Snapshot written by UpdateLastFileDestination and UpdateLastFileOptions and compared
        /// with the live settings by NewPaperInserted, HasFileDestinationChanged, HaveImportedScan
        /// and DataSize. It is created once and only its fields change afterwards.
        /// </summary>
        private readonly UsedScanOptions m_LastScanOptions = new UsedScanOptions();
        /// <summary>
        /// Reentrancy guards for the two profile-list handlers. Each is set while the file-side
        /// list is being reset, so a nested notification raised during that reset is ignored
        /// instead of recursing.
        /// </summary>
        private bool inCallCopyColorManagementEventNotifyClcProfileListChanged;
        private bool inCallCopyColorManagementEventNotifyOutputIccProfileListChanged;
        /// <summary>
        /// Raw imported-scan flag. It is read through HaveImportedScan, which outside history mode
        /// also requires the scanner and bit mode to still match.
        /// </summary>
        private bool haveImportedScan;

        private UsedScanOptions LastScanOptions => m_LastScanOptions;

        #endregion

        #region Public Properties

        /// <summary>
        /// True when the scanner's load counter differs from the one stored at the last scan. For
        /// example, a stored 4 against a device count of 5 gives true, and so does any other
        /// mismatch.
        /// </summary>
        public bool NewPaperInserted
        {
            get { return LastScanOptions.LoadNumber != ScannerPropertyInterface.NumberOfLoads; }
        }

        /// <summary>
        /// Path, name without extension and format are compared separately. Changing only the
        /// format under the same name and folder therefore also counts as a change.
        /// </summary>
        public bool HasFileDestinationChanged
        {
            get
            {
                return LastScanOptions.FilePath != DestinationSettings.FilePath.Value ||
                    LastScanOptions.FileName != DestinationSettings.FileNameWithoutExtension.Value ||
                    LastScanOptions.FileFormat != DestinationSettings.FileFormat.Value;
            }
        }

        /// <summary>
        /// While history is active only the flag counts. Otherwise the scan must also come from the
        /// currently selected scanner and bit mode, so switching either makes this false without
        /// clearing the flag.
        /// </summary>
        public bool HaveImportedScan
        {
            get
            {
                if (BusinessEngine.Instance.GeneralOperations.History.Active)
                    return haveImportedScan;
                return haveImportedScan &&
                    LastScanOptions.ScannerName == ScannerSettings.Scanner.Value &&
                    LastScanOptions.BitMode == ScannerSettings.ScanBitMode;
            }
            // Setting the flag also switches length detection on the edit size policy, so
            // detection is enabled exactly while the flag is true.
            set
            {
                haveImportedScan = value;
                SizePolicyEdit.CanDetectLength = haveImportedScan;
            }
        }

        /// <summary>
        /// Size of the image held in task-engine memory. It is 0x0 when the engine query throws or,
        /// outside history mode, when the data belongs to another scanner or bit mode.
        /// </summary>
        public Size DataSize
        {
            get
            {
                int width, height;
                try
                {
                    // Any exception from the engine is swallowed and reported as an empty size
                    // rather than passed to the caller.
                    BusinessEngine.Instance.TaskEngine.GetMemoryDataSize(out width, out height);
                }
                catch (Exception)
                {
                    return new Size(0, 0);
                }
                // A zero width skips the scanner and bit-mode comparison, and the reported size is
                // returned as it is.
                if (!BusinessEngine.Instance.GeneralOperations.History.Active && width > 0)
                {
                    if (LastScanOptions.ScannerName != ScannerSettings.Scanner.Value ||
                        LastScanOptions.BitMode != ScannerSettings.ScanBitMode)
                        return new Size(0, 0);
                }
                return new Size(width, height);
            }
        }


        /// <summary>
        /// Email is sent only after a successful task, with no document open and an email
        /// destination. A failed task ends the check before the document state is read.
        /// </summary>
        private bool ShouldSendEmail
        {
            get
            {
                if (BusinessEngine.Instance.GeneralOperations.LastTaskResult != TaskResultType.OK)
                    return false;
                if (BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
                    return false;
                return DestinationSettings.Destination.IsEmail();
            }
        }

        /// <summary>
        /// Multipage or set output first needs the preference to be on. Printer and memory
        /// destinations then always accept it, file and email only when the chosen format supports
        /// multiple pages, and an unknown destination is logged and refused.
        /// </summary>
        public bool ShouldOutputMultipageOrSet
        {
            get
            {
                if (!BusinessEngine.Instance.GeneralOperations.PreferenceSettings.MultipageOrSetMode.Value)
                    return false;

                switch (DestinationSettings.Destination)
                {
                    case DestinationType.Printer:
                        return true;

                    case DestinationType.File:
                        return DestinationSettings.FileFormat.Value.SupportsMultipage();

                    case DestinationType.Email:
                        return DestinationSettings.FileFormat.Value.SupportsMultipage();

                    case DestinationType.Memory:
                        return true;

                    default:
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error,
                            string.Format("Unsupported destination ({0})", DestinationSettings.Destination), "ShouldOutputMultipageOrSet");
                        return false;
                }
            }
        }

        /// <summary>
        /// Book output needs both the book-mode preference and scanner support. SetBookSession,
        /// SetupScanImportSize, SetupFlatbedSizeDetection and SetupScanExportSize all branch on
        /// this value.
        /// </summary>
        public bool ShouldOutputBook
        {
            get {
                return BusinessEngine.Instance.GeneralOperations.PreferenceSettings.BookMode.Value &&
                       ScannerPropertyInterface.BookScanningSupported;
            }
        }

        #endregion

        #region Public Enums

        /// <summary>
        /// Chosen by GetAutoWidthStrategy. Off uses the configured size. Sensor needs the scanner's
        /// auto-size sensors. Live sets the scanner's live width to automatic. Prescan is the only
        /// strategy that makes PreviewNeeded true. TwoPass scans the full scanner width and fills
        /// size-detection options.
        /// </summary>
        public enum AutoWidthStrategyType
        {
            Off,
            Sensor,
            Live,
            Prescan,
            TwoPass,
        }

        /// <summary>
        /// Off is zero, so a default value means no session. SetBookSession lets Undecided or On
        /// through only while book output is possible.
        /// </summary>
        public enum BookSessionType
        {
            Off = 0,
            Undecided,
            On
        }

        #endregion

        #region Internal Enums

        /// <summary>
        /// Selects what UpdateScanSettings prepares. Import sets scanner source options and the
        /// scan size, Export sets the memory area and output size, and Analyze and Edit only
        /// refresh the filter settings. The type also decides 16-bit output and whether the
        /// indexed-colour map is applied.
        /// </summary>
        internal enum UpdateScanSettingsType
        {
            Import,
            Analyze,
            Edit,
            Export
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every component property unset. Only derived types can call it, and they must
        /// assign the settings objects before any member that reads them runs.
        /// </summary>
        protected GalretiaScanOperations()
        {
        }

        /// <summary>
        /// Builds the components in dependency order: the scanner property interface first, then
        /// scanner and destination settings, colour management, the scan and edit originals, one
        /// size policy per original, and presets bound to the scan side. Change events are wired
        /// only after all of these exist, so no handler sees a half-built object.
        /// </summary>
        internal GalretiaScanOperations(GalretiaGeneralOperations go, ITaskEngine engine)
        {
            // Null arguments only break into an attached debugger; construction then continues
            // with them.
            if (go == null || engine == null)
            {
                Debugger.Break();
            }
            ScannerPropertyInterface = new IxnoRel.TaskEngine.Property.ScannerPropertyInterface(engine);
            // Specs are reset right after the interface is created, before it is handed to any
            // settings object.
            ScannerPropertyInterface.ResetSpecs();
            ScannerSettings = new IxnoRel.Settings.Group.ScannerSettings(ScannerPropertyInterface, go.Analysis.DetectionResults);
            // A scanner switch queues a Close event to the state machine before the new scanner
            // takes effect.
            ScannerSettings.BeforeScannerChanged += new EventHandler<string>(ScannerSettings_BeforeScannerChanged);

            // The destination is marked as a scan destination and has no file reader.
            DestinationSettings.Setup setupDestinationSettings = new DestinationSettings.Setup
            {
                Engine = engine,
                Printer = go.PrinterPropertyInterface,
                Scanner = ScannerPropertyInterface,
                FileReader = null,
                SectionName = GalretiaScanOperations.DestinationSectionName,
                IsScanDestination = true
            };
            DestinationSettings = new DestinationSettings(setupDestinationSettings);

            ColorManagement = new ColorManagement.GalretiaColorManagement(
                DestinationSettings,
                ScannerSettings,
                go.PrinterSettings);

            OriginalSettings.SettingsOriginalSetup originalSettingSetup = new OriginalSettings.SettingsOriginalSetup
            {
                Mode = OriginalSettings.ModeType.Scan,
                PreferenceSettings = go.PreferenceSettings,
                ScannerInterface = ScannerPropertyInterface,
                ScannerSettings = ScannerSettings,
                FileReaderInterface = null
            };
            // Scan and edit originals share the scanner interface and settings but use different
            // modes and section names, so they hold independent size values.
            OriginalSettingsScan = new OriginalSettings(GalretiaScanOperations.ScanOriginalSectionName, originalSettingSetup);

            OriginalSettings.SettingsOriginalSetup editOriginalSettingSetup = new OriginalSettings.SettingsOriginalSetup
            {
                Mode = OriginalSettings.ModeType.ScanEdit,
                PreferenceSettings = go.PreferenceSettings,
                ScannerInterface = ScannerPropertyInterface,
                ScannerSettings = ScannerSettings,
                FileReaderInterface = null
            };
            OriginalSettingsEdit = new OriginalSettings(GalretiaScanOperations.EditOriginalSectionName, editOriginalSettingSetup);

            // The scan and edit size policies differ only in their original settings, their unit
            // set and AlwaysOverwriteOriginalSettings, which is off for scanning and on for
            // editing.
            InputOutputSizePolicy.SizePolicySetup sizePolicySetupScan = new InputOutputSizePolicy.SizePolicySetup
            {
                FileMode = false,
                FileReaderInterface = null,
                ScannerInterface = ScannerPropertyInterface,
                ScannerSettings = ScannerSettings,
                OriginalSettings = OriginalSettingsScan,
                DestinationSettings = DestinationSettings,
                PaperSeries = go.PaperSeries,
                PreferenceSettings = go.PreferenceSettings,
                DetectionResults = go.Analysis.DetectionResults,
                Units = GalretiaUnits.Scan,
                AlwaysOverwriteOriginalSettings = false
            };
            SizePolicyScan = new TIInputOutputSizePolicy(sizePolicySetupScan);

            InputOutputSizePolicy.SizePolicySetup sizePolicySetupEdit = new InputOutputSizePolicy.SizePolicySetup
            {
                FileMode = false,
                FileReaderInterface = null,
                ScannerInterface = ScannerPropertyInterface,
                ScannerSettings = ScannerSettings,
                OriginalSettings = OriginalSettingsEdit,
                DestinationSettings = DestinationSettings,
                PaperSeries = go.PaperSeries,
                PreferenceSettings = go.PreferenceSettings,
                DetectionResults = go.Analysis.DetectionResults,
                Units = GalretiaUnits.ScanEdit,
                AlwaysOverwriteOriginalSettings = true
            };
            SizePolicyEdit = new TIInputOutputSizePolicy(sizePolicySetupEdit);

            // Presets capture the scan-side originals and size policy, not the edit ones, and
            // share the accounting and custom settings with the general operations.
            GalretiaPresets.PresetSetup presetSetting = new GalretiaPresets.PresetSetup
            {
                FileMode = false,
                PresetsRootPath = LogicPaths.PresetsRootPath,
                PresetSetting = go.PreferenceSettings.ScanPreset,
                ScannerSettings = ScannerSettings,
                OriginalSettings = OriginalSettingsScan,
                PrinterSettings = go.PrinterSettings,
                FileAdjustmentSettings = null,
                DestinationSettings = DestinationSettings,
                AccountingSettings = go.AccountingSettings,
                CustomSettings = go.CustomSettings,
                CustomOriginalSettings = go.CustomOriginalSettings,
                ScannerInterface = ScannerPropertyInterface,
                SizePolicy = SizePolicyScan
            };
            Presets = new GalretiaScanPresets(presetSetting);

            OneTouchSettings = new OneTouchSettings(Presets);
            DestinationSettings.ParamChanged += (_, a) => OnDestinationSettingChanged(a);
            ScannerSettings.ParamChanged += (_, a) => OnScannerSettingChanged(a);
            OriginalSettingsScan.ParamChanged += (_, a) => OnOriginalScanSettingChanged(a);
            OriginalSettingsEdit.ParamChanged += (_, a) => OnOriginalEditSettingChanged(a);
            // Accounting changes are routed through the destination handler, so they also reach
            // the preset change check.
            go.AccountingSettings.ParamChanged += (_, a) => OnDestinationSettingChanged(a);

            // Scanner settings errors are forwarded unchanged as error notifications.
            ScannerSettings.ErrorOccurred += (_, error) => BusinessEngine.Instance.Events.FireNotifyErrorMessage(error);

            // Profile-list changes on the scan side are mirrored into the file operations' colour
            // management by the guarded handlers further down.
            ColorManagement.NotifyClcProfileListChanged += OnNotifyClcProfileListChanged;
            ColorManagement.NotifyOutputIccProfileListChanged += OnNotifyOutputIccProfileListChanged;

        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// The Close event is queued rather than run directly, so the state machine handles it in
        /// its own order.
        /// </summary>
        private void ScannerSettings_BeforeScannerChanged(object sender, string e)
        {
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
        }

        #endregion

        #region Book Session Handling

        /// <summary>
        /// Ends a book session and drops the remembered book size and spine radius, so the next
        /// session starts without them.
        /// </summary>
        public void CloseBookSession()
        {
            BookSession = BookSessionType.Off;
            LastBookSize = null;
            LastBookSpineRadiusInInches = 0.0;
        }

        public BookSessionType BookSession { get; private set; }


        /// <summary>
        /// Off is always accepted. Any other value is ignored unless book output is possible right
        /// now, and the previous session value then stays in place.
        /// </summary>
        internal void SetBookSession(BookSessionType bookSession)
        {
            if (ShouldOutputBook || bookSession == BookSessionType.Off)
                BookSession = bookSession;
        }

        internal UnitRectangle LastBookSize { get; set; }

        internal double LastBookSpineRadiusInInches { get; set; }

        #endregion

        #region LastScanOptions Updating


        /// <summary>
        /// Records the current destination path, name without extension and format.
        /// HasFileDestinationChanged compares against exactly these three values.
        /// </summary>
        internal void UpdateLastFileDestination()
        {
            LastScanOptions.FilePath = DestinationSettings.FilePath.Value;
            LastScanOptions.FileName = DestinationSettings.FileNameWithoutExtension.Value;
            LastScanOptions.FileFormat = DestinationSettings.FileFormat.Value;
        }

        /// <summary>
        /// Stores the full snapshot after a scan: file destination, load counter, scanner and bit
        /// mode. The optional arguments override the bit mode and the dpi; without them the current
        /// scanner settings are used. The dpi is written to the shared ScanEdit units, which
        /// SetupScanExportSize then uses for its pixel conversions.
        /// </summary>
        internal void UpdateLastFileOptions(ScanBitModeType? bitMode = null, int? resolution = null)
        {
            UpdateLastFileDestination();

            LastScanOptions.LoadNumber = ScannerPropertyInterface.NumberOfLoads;
            LastScanOptions.ScannerName = ScannerSettings.Scanner.Value;
            LastScanOptions.BitMode = bitMode ?? ScannerSettings.ScanBitMode;
            GalretiaUnits.ScanEdit.CurrentDpi = resolution ?? ScannerSettings.Resolution.Value;
        }
        #endregion

        /// <summary>
        /// Destination defaults are reset only when at least one printer is known.
        /// </summary>
        internal void OnEngineInitialized()
        {
            if (BusinessEngine.Instance.GeneralOperations.PrinterPropertyInterface.Printers.Count != 0)
            {
                DestinationSettings.Reset();
            }
        }

        /// <summary>
        /// Clears the flag first, then blocks on the engine's clear task, so memory is empty by the
        /// time the call returns.
        /// </summary>
        public void ClearCurrentScan()
        {
            HaveImportedScan = false;
            BusinessEngine.Instance.TaskEngine.ClearMemory().Wait();
        }
        #region Events

        /// <summary>
        /// Only re-evaluates whether the current preset still matches for the changed id.
        /// </summary>
        private void OnAccountingSettingChanged(EventArgsSetting a)
        {
            using (new GalretiaLog.LogRegion("id: " + a.ID, "OnAccountingSettingChanged"))
            {
                CheckIfPresetValueIsChanged(a.ID);
            }
        }

        /// <summary>
        /// Handles every scanner setting change in a fixed order. It marks unsaved changes, runs
        /// the id-specific reaction, rebuilds the edit transfer options for a loaded scan, leaves
        /// turbo batch mode, updates the preset change state and queues analysis updates for the
        /// id.
        /// </summary>
        private void OnScannerSettingChanged(EventArgsSetting a)
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;
            using (new GalretiaLog.LogRegion("id: " + a.ID, "OnScannerSettingChanged"))
            {
                switch (a.ID)
                {
                    // Parameters that affect the image mark the settings as changed since the last
                    // save. Others, such as the scanner choice, load options or the auto flags, do
                    // not.
                    case PARAMETER_ID.SCAN_MODE:
                    case PARAMETER_ID.SCAN_THRESHOLD:
                    case PARAMETER_ID.SCAN_ALIGN:
                    case PARAMETER_ID.SCAN_FIXED_ROTATION:
                    case PARAMETER_ID.SCAN_INVERT:
                    case PARAMETER_ID.SCAN_MIRROR:
                    case PARAMETER_ID.SCAN_STITCHTHIN:
                    case PARAMETER_ID.SCAN_STITCHTHICK:
                    case PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE:
                    case PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK:
                    case PARAMETER_ID.SCAN_ENHANCE_GRAY:
                    case PARAMETER_ID.SCAN_DESPECLE:
                    case PARAMETER_ID.SCAN_INDEXCOLOR_MAP:
                    case PARAMETER_ID.SCAN_LEVEL:
                    case PARAMETER_ID.SCAN_LEVEL2012:
                    case PARAMETER_ID.SCAN_BWAMETHOD:
                    case PARAMETER_ID.SCAN_GAMMA:
                    case PARAMETER_ID.SCAN_UNSHARP_INTENSITY:
                    case PARAMETER_ID.SCAN_RESOLUTION:
                    case PARAMETER_ID.SCAN_UNSHARP_RADIUS:
                    case PARAMETER_ID.SCAN_UNSHARP_THRESHOLD:
                    case PARAMETER_ID.SCAN_SMOOTHEN_RADIUS:
                    case PARAMETER_ID.SCAN_SMOOTHEN_INTENSITY:
                    case PARAMETER_ID.SCAN_HOLEFILLING:
                    case PARAMETER_ID.SCAN_HIGHQUALITY:
                    case PARAMETER_ID.SCAN_RESOLUTIONMETHOD:
                    case PARAMETER_ID.SCAN_BRIGHTNESS:
                    case PARAMETER_ID.SCAN_CONTRAST:
                    case PARAMETER_ID.SCAN_SATURATION:
                    case PARAMETER_ID.SCAN_FULL_LENGTH_AUTOSIZE:
                    case PARAMETER_ID.SCAN_ENABLE_16BIT_FROM_SCANNER_TO_SWS:
                    case PARAMETER_ID.SCAN_MANUALLOAD:
                        ParameterChangedSinceLastSave = true;
                        break;
                }

                switch (a.ID)
                {
                    // The scan mode is synced to the destination first, and auto-alignment is then
                    // re-evaluated for the new mode.
                    case PARAMETER_ID.SCAN_MODE:
                        HandleScanModeParamChanged(a.Forced);
                        HandleAutoAlignParamChanged();
                        break;

                    // The input ICC is refreshed after the scanner change has cleared or kept the
                    // scan and reset the originals.
                    case PARAMETER_ID.SCAN_SCANNER:
                        HandleScannerParamChanged();
                        DestinationSettings.UpdateInputIcc(false);
                        break;

                    case PARAMETER_ID.SCAN_AUTOALIGN:
                        HandleAutoAlignParamChanged();
                        break;

                    case PARAMETER_ID.SCAN_AUTOPAPERLOAD:
                        HandleAutoPaperLoadParamChanged();
                        break;

                    case PARAMETER_ID.SCAN_AUTOLOADDELAY:
                        HandleAutoLoadDelayParamChanged();
                        break;

                    case PARAMETER_ID.SCAN_FASTLOAD:
                        HandleFastLoadParamChanged();
                        break;

                    case PARAMETER_ID.SCAN_SOFTLOAD:
                        HandleSoftLoadParamChanged();
                        break;

                    // The device value is written only when the scanner supports the factor;
                    // otherwise only the setting changes.
                    case PARAMETER_ID.SCAN_VERTICALADJUSTMENTFACTOR:
                        if (ScannerPropertyInterface.VerticalAdjustmentFactor.Supported)
                        {
                            ScannerPropertyInterface.VerticalAdjustmentFactor.Value = ScannerSettings.VerticalAdjustmentFactor.Value;
                        }
                        break;

                    // All three speed-limit ids are handled the same way. Only the limit for the
                    // scanner's current connection is sent, and nothing happens when that
                    // connection has no entry.
                    case PARAMETER_ID.SCAN_SCANSPEEDLIMITUSB:
                    case PARAMETER_ID.SCAN_SCANSPEEDLIMITFIREWIRE:
                    case PARAMETER_ID.SCAN_SCANSPEEDLIMITETHERNET:
                        if (ScannerSettings.ScanSpeedLimits.ContainsKey(ScannerPropertyInterface.Connection))
                        {
                            ScannerPropertyInterface.ScanSpeedLimitAbs.Value =
                                ScannerSettings.ScanSpeedLimits[ScannerPropertyInterface.Connection].Value;
                        }
                        break;

                    // Auto values are copied from the detection results only when the auto flag is
                    // on and detection produced a result. History is paused around the write, so
                    // the derived value is not recorded as its own undo step.
                    case PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK:
                        if (ScannerSettings.AutoEnhanceBlack.Value && go.Analysis.DetectionResults.AutoEnhanceBwDetected)
                        {
                            HistoryActionManager.Instance.AddNextToHistory = false;
                            ScannerSettings.EnhanceBlack.Value = go.Analysis.DetectionResults.EnhanceBlack;
                            HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;

                    case PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE:
                        if (ScannerSettings.AutoEnhanceWhite.Value && go.Analysis.DetectionResults.AutoEnhanceBwDetected)
                        {
                            HistoryActionManager.Instance.AddNextToHistory = false;
                            ScannerSettings.EnhanceWhite.Value = go.Analysis.DetectionResults.EnhanceWhite;
                            HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;

                    // White and black points follow the same pattern but are written through
                    // ValueInternal.
                    case PARAMETER_ID.SCAN_AUTO_WHITEPOINT:
                        if (ScannerSettings.AutoWhitePoint.Value && go.Analysis.DetectionResults.AutoBwPointDetected)
                        {
                            HistoryActionManager.Instance.AddNextToHistory = false;
                            ScannerSettings.WhitePoint.ValueInternal = go.Analysis.DetectionResults.WhitePoint;
                            HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;

                    case PARAMETER_ID.SCAN_AUTO_BLACKPOINT:
                        if (ScannerSettings.AutoBlackPoint.Value && go.Analysis.DetectionResults.AutoBwPointDetected)
                        {
                            HistoryActionManager.Instance.AddNextToHistory = false;
                            ScannerSettings.BlackPoint.ValueInternal = go.Analysis.DetectionResults.BlackPoint;
                            HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;

                    case PARAMETER_ID.SCAN_AUTO_INDEXCOLOR:
                        if (ScannerSettings.AutoIndexedColor.Value && go.Analysis.DetectionResults.ColorMapDetected)
                        {
                            HistoryActionManager.Instance.AddNextToHistory = false;
                            ScannerSettings.IndexedColorMap.Value = go.Analysis.DetectionResults.ColorMap;
                            HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;

                }

                // Update transferoptions with the new data
                if (HaveImportedScan && !a.Forced)
                {
                    // A forced change leaves the transfer options alone, and so do the resolution
                    // ids and the index colour map while it is not shown in the viewer. Every
                    // other change on a loaded scan rebuilds the options in Edit mode, which also
                    // pushes them to the viewer.
                    if (!(a.ID == PARAMETER_ID.SCAN_RESOLUTIONMETHOD ||
                        a.ID == PARAMETER_ID.SCAN_HIGHQUALITY ||
                        a.ID == PARAMETER_ID.SCAN_RESOLUTION ||
                        (a.ID == PARAMETER_ID.SCAN_INDEXCOLOR_MAP &&
                        !ScannerSettings.IndexedColorShowInViewer.Value)))
                    {
                        TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions.Default;
                        UpdateScanSettings(UpdateScanSettingsType.Edit, ref options);
                    }
                }

                // Any scanner setting change leaves turbo batch mode.
                ScannerPropertyInterface.TurboBatchMode = false;

                CheckIfPresetValueIsChanged(a.ID);

                go.Analysis.QueueUpdatePaletteIfNeccessary(a.ID);
                go.Analysis.QueueUpdateBwLevelsIfNeccessary(a.ID);
                go.Analysis.QueueUpdateHistogramIfNeccessary(a.ID);
            }
        }

        /// <summary>
        /// Scan-original changes only leave turbo batch mode and refresh the preset state. Unlike
        /// edit-original changes, they do not mark unsaved changes.
        /// </summary>
        private void OnOriginalScanSettingChanged(EventArgsSetting a)
        {
            using (new GalretiaLog.LogRegion("id: " + a.ID, "OnOriginalScanSettingChanged"))
            {
                ScannerPropertyInterface.TurboBatchMode = false;
                CheckIfPresetValueIsChanged(a.ID);
            }
        }

        /// <summary>
        /// Size-method, size, offset and oversize changes on the edit originals mark unsaved
        /// changes. No preset check runs here, because presets are bound to the scan originals.
        /// </summary>
        private void OnOriginalEditSettingChanged(EventArgsSetting a)
        {
            using (new GalretiaLog.LogRegion("id: " + a.ID, "OnOriginalEditSettingChanged"))
            {
                switch (a.ID)
                {
                    case PARAMETER_ID.ORIGINAL_SIZEMETHOD:
                    case PARAMETER_ID.ORIGINAL_WIDTH:
                    case PARAMETER_ID.ORIGINAL_LENGHT:
                    case PARAMETER_ID.ORIGINAL_XOFFSET:
                    case PARAMETER_ID.ORIGINAL_YOFFSET:
                    case PARAMETER_ID.ORIGINAL_OVERSIZE:
                        ParameterChangedSinceLastSave = true;
                        break;
                }
                // Reuse the work done in scan settings
                GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;
                go.Analysis.QueueUpdatePaletteIfNeccessary(a.ID);
                go.Analysis.QueueUpdateBwLevelsIfNeccessary(a.ID);
                go.Analysis.QueueUpdateHistogramIfNeccessary(a.ID);
            }
        }

        /// <summary>
        /// Only the destination, scan mode, file format, print colour management and colour space
        /// ids mark unsaved changes. The intent, device ICC and output scale ids are matched only
        /// to be left out, and every id still reaches the preset check.
        /// </summary>
        private void OnDestinationSettingChanged(EventArgsSetting a)
        {
            using (new GalretiaLog.LogRegion("id: " + a.ID, "OnDestinationSettingChanged"))
            {
                switch (a.ID)
                {
                    case PARAMETER_ID.DEST_FILEDESTINATION:
                    case PARAMETER_ID.DEST_SCANMODE:
                    case PARAMETER_ID.DEST_FILEFORMATTYPE_2016:
                    case PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE:
                    case PARAMETER_ID.DEST_FILE_COLOR_SPACE:
                        ParameterChangedSinceLastSave = true;
                        break;
                    case PARAMETER_ID.DEST_FILE_ICC_RENDERING_INTENT:
                        break;
                    case PARAMETER_ID.DEST_FILE_DEVICE_ICC_FILE:
                        break;
                    case PARAMETER_ID.DEST_OUTPUTSCALE:
                        break;
                }

                CheckIfPresetValueIsChanged(a.ID);
            }
        }

        /// <summary>
        /// Each settings group returns -1 when it does not own the id, 0 when its value matches the
        /// preset and 1 when it differs. Groups are tried in the order scanner, scan originals,
        /// destination, accounting. The preset flag for the id is written only when some group owns
        /// it; for example, a scanner id whose value matches gives 0 and clears the flag.
        /// </summary>
        private void CheckIfPresetValueIsChanged(PARAMETER_ID id)
        {
            // With no current preset there is nothing to compare against. An id the preset has no
            // value for is skipped as well.
            if (!String.IsNullOrEmpty(Presets.CurrentPreset))
            {
                bool isChanged = Presets.IsChangedFromCurrentPreset;
                object presetValue = Presets.GetPresetValueFromId(id);
                if (presetValue != null)
                {
                    // presetValue is passed by reference, so a group may change it before the next
                    // group in the chain sees it.
                    int isValueChanged = ScannerSettings.IsThisAChangedValueYouKnow(id, ref presetValue);
                    if (-1 == isValueChanged)
                    {
                        isValueChanged = OriginalSettingsScan.IsThisAChangedValueYouKnow(id, ref presetValue);
                    }

                    if (-1 == isValueChanged)
                    {
                        isValueChanged = DestinationSettings.IsThisAChangedValueYouKnow(id, ref presetValue);
                    }

                    if (-1 == isValueChanged)
                    {
                        isValueChanged = BusinessEngine.Instance.GeneralOperations.AccountingSettings.IsThisAChangedValueYouKnow(id, ref presetValue);
                    }
                    if (1 == isValueChanged)
                    {
                        isChanged = true;
                    }
                    else if (0 == isValueChanged)
                    {
                        isChanged = false;
                    }
                    if (-1 != isValueChanged)
                    {
                        Presets.SetPresetIdChangeState(id, isChanged);
                    }
                }
            }
        }

        /// <summary>
        /// If the scanner is known, the setting is pushed to the device and committed when it
        /// differs. If the scanner is still unknown after the retry, the setting is restored from
        /// the device, and with history on the next change is kept out of history.
        /// </summary>
        private void HandleSoftLoadParamChanged()
        {
            // This check may sleep for a second and raise an unknown-scanner error before the
            // fallback branch runs.
            if (CheckScannerInKnownState(true))
            {
                ScannerPropertyInterface.SoftLoad.Value = ScannerSettings.SoftLoad.Value;
                bool changeSettings = false;
                ScannerPropertyInterface.SetIfChanged_SoftLoad(ref changeSettings);
            }
            else
            {
                ScannerSettings.SoftLoad.Value = ScannerPropertyInterface.SoftLoad.Value;
                if (HistoryActionManager.Instance.HistoryEnabled)
                {
                    HistoryActionManager.Instance.AddNextToHistory = false;
                }
            }
        }

        /// <summary>
        /// Same push-or-restore pattern as soft load, applied to fast load.
        /// </summary>
        private void HandleFastLoadParamChanged()
        {
            if (CheckScannerInKnownState(true))
            {
                ScannerPropertyInterface.FastLoad.Value = ScannerSettings.FastLoad.Value;
                bool changeSettings = false;
                ScannerPropertyInterface.SetIfChanged_FastLoad(ref changeSettings);
            }
            else
            {
                ScannerSettings.FastLoad.Value = ScannerPropertyInterface.FastLoad.Value;
                if (HistoryActionManager.Instance.HistoryEnabled)
                {
                    HistoryActionManager.Instance.AddNextToHistory = false;
                }
            }
        }

        /// <summary>
        /// Same push-or-restore pattern, applied to the auto paper load delay.
        /// </summary>
        private void HandleAutoLoadDelayParamChanged()
        {
            if (CheckScannerInKnownState(true))
            {
                ScannerPropertyInterface.AutoPaperLoadDelay.Value = ScannerSettings.AutoPaperLoadDelay.Value;
                bool changeSettings = false;
                ScannerPropertyInterface.SetIfChanged_AutoPaperLoadDelay(ref changeSettings);
            }
            else
            {
                ScannerSettings.AutoPaperLoadDelay.Value = ScannerPropertyInterface.AutoPaperLoadDelay.Value;
                if (HistoryActionManager.Instance.HistoryEnabled)
                {
                    HistoryActionManager.Instance.AddNextToHistory = false;
                }
            }
        }

        /// <summary>
        /// Same push-or-restore pattern, applied to automatic paper load.
        /// </summary>
        private void HandleAutoPaperLoadParamChanged()
        {
            if (CheckScannerInKnownState(true))
            {
                ScannerPropertyInterface.AutoPaperLoad.Value = ScannerSettings.AutoPaperLoad.Value;
                bool changeSettings = false;
                ScannerPropertyInterface.SetIfChanged_AutoPaperLoad(ref changeSettings);
            }
            else
            {
                ScannerSettings.AutoPaperLoad.Value = ScannerPropertyInterface.AutoPaperLoad.Value;
                if (HistoryActionManager.Instance.HistoryEnabled)
                {
                    HistoryActionManager.Instance.AddNextToHistory = false;
                }
            }
        }

        /// <summary>
        /// Does nothing unless auto-align is on and a matching scan is loaded. Without a detected
        /// angle it queues alignment detection; otherwise it writes the detected angle with history
        /// paused.
        /// </summary>
        private void HandleAutoAlignParamChanged()
        {
            if (!ScannerSettings.AutoAlign.Value)
                return;

            if (!HaveImportedScan)
                return;

            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;
            if (!go.Analysis.DetectionResults.AlignmentDetected)
            {
                go.Analysis.QueueUpdateAnalysis(DetectionType.Alignment);
            }
            else
            {
                HistoryActionManager.Instance.AddNextToHistory = false;
                ScannerSettings.Align.Value = go.Analysis.DetectionResults.Alignment;
                HistoryActionManager.Instance.AddNextToHistory = true;
            }
        }

        /// <summary>
        /// The histogram mode follows the scan mode even for forced changes. Only unforced changes
        /// copy the mode into the destination, with history switched off and then restored to its
        /// previous state rather than simply turned on.
        /// </summary>
        private void HandleScanModeParamChanged(bool bForced)
        {
            // Update BW Auto mode indicator.
            BusinessEngine.Instance.GeneralOperations.Analysis.DetectionResults.HistogramModeCurrent = ScannerSettings.ScanMode.Value;

            if (!bForced)
            {
                // update the job destiny
                if (DestinationSettings.ScanMode.Value != ScannerSettings.ScanMode.Value)
                {
                    bool oldHist = HistoryActionManager.Instance.HistoryEnabled;
                    HistoryActionManager.Instance.HistoryEnabled = false;
                    DestinationSettings.ScanMode.Value = ScannerSettings.ScanMode.Value;
                    HistoryActionManager.Instance.HistoryEnabled = oldHist;
                }
            }
        }

        /// <summary>
        /// With no matching scan in memory, the load counter, detection results and memory are
        /// cleared. Because HaveImportedScan compares against the selected scanner, a switch
        /// usually clears outside history mode. Size methods and defaults are then rebuilt for the
        /// new scanner before its name is sent to the device.
        /// </summary>
        private void HandleScannerParamChanged()
        {
            if (!HaveImportedScan)
            {
                LastScanOptions.LoadNumber = 0;
                BusinessEngine.Instance.GeneralOperations.Analysis.DetectionResults.ClearAll();
                ClearCurrentScan();
            }

            //	Update Valid Size Detection methods and Valid paper formats to the current
            //	selected scanner.
            OriginalSettingsScan.UpdateValidSizeMethods();
            OriginalSettingsScan.SetDefaults();

            ScannerPropertyInterface.SetValue("galretiaScannerProp_propScanner", ScannerSettings.Scanner.Value);
        }

        /// <summary>
        /// 16-bit output needs 16 bits from the scanner, a file destination whose settings allow
        /// 16-bit files, and an Import or Export update. Analyze and Edit always get false.
        /// </summary>
        private bool OutputAs16Bit(UpdateScanSettingsType updateType)
        {
            if (!ScannerSettings.Use16BitFromScanner)
                return false;
            if (DestinationSettings.Destination != DestinationType.File)
                return false;
            if (!DestinationSettings.Use16BitToFile())
                return false;
            return updateType == UpdateScanSettingsType.Import || updateType == UpdateScanSettingsType.Export;
        }

        /// <summary>
        /// Fills the transfer options for the given purpose and pushes the resulting filter options
        /// to the viewer. Size setup runs first, and its error is returned before any filter is
        /// touched; after that every step runs and the method returns NoError.
        /// </summary>
        internal IxnoRelErrors.IxnoRelErrorValue UpdateScanSettings(UpdateScanSettingsType updateType, ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            using (new GalretiaLog.LogRegion("UpdateScanSettings"))
            {
                // General scanning
                IxnoRelErrors.IxnoRelErrorValue result = IxnoRelErrors.IxnoRelErrorValue.NoError;
                ScanModeType scanMode = ScannerSettings.ScanMode.Value;

                switch (updateType)
                {
                    case UpdateScanSettingsType.Import:
                        // Import sets colour depth, general scanner options, resolution method and
                        // dpi. A demo scanner always uses the simple resolution method.
                        options.sourceOptions.scannerOptions.colorDepth = ScannerSettings.GetColorDepth();
                        options.sourceOptions.scannerOptions.ApplyGeneralScanSettings(ScannerSettings, ScannerPropertyInterface);
                        options.sourceOptions.scannerOptions.resolutionMethod = ScannerPropertyInterface.IsDemoScanner ? TELSALIA.Logic.TaskWrapper.Scanner.ResolutionMethodType.Simple : ScannerSettings.ResolutionMethod.Value.ToTaskType();
                        options.sourceOptions.scannerOptions.Dpi = ScannerSettings.Resolution.Value;
                        // With auto-align on, the stored alignment is reset to zero before the
                        // import scan.
                        if (ScannerSettings.AutoAlign.Value)
                        {
                            ScannerSettings.Align.Value = 0.0;
                        }
                        result = SetupScanImportSize(ref options);
                        break;
                    case UpdateScanSettingsType.Export:
                        result = SetupScanExportSize(ref options);
                        break;
                }
                if (result != IxnoRelErrors.IxnoRelErrorValue.NoError)
                    return result;

                // 255 marks a colour scan mode and 0 any other mode in the source options.
                options.sourceOptions.scannerOptions.colorSpace = scanMode.IsColor() ? 255 : 0;
                // The device's sRGB matrix comes back as an object array and is cast element by
                // element to float; Cast throws InvalidCastException if an element is not a boxed
                // float.
                options.filterOptions.cscOptions.cscSRGB = ScannerPropertyInterface.GetValue<object[]>("galretiaScannerProp_propColorSpaceMatrix_sRGB")
                                                                        .Cast<float>().ToArray();

                // Media offsets are sent for every auto-width strategy except TwoPass; the checked
                // casts throw if a raw offset exceeds the int range.
                if (GetAutoWidthStrategy() != AutoWidthStrategyType.TwoPass)
                {
                    options.sourceOptions.scannerOptions.mediaOffsetTop = checked((int)ScannerSettings.TopOffset.RawValue);
                    options.sourceOptions.scannerOptions.mediaOffsetBottom = checked((int)ScannerSettings.BottomOffset.RawValue);
                    options.sourceOptions.scannerOptions.mediaOffsetLeft = checked((int)ScannerSettings.LeftOffset.RawValue);
                }

                // CIS cameras take ALE and CCD cameras take EHA as the enhanced horizontal
                // accuracy flag. Other camera types leave the option unchanged.
                switch (ScannerPropertyInterface.CameraTechnology)
                {
                    case CameraTechnologyType.CIS:
                        options.sourceOptions.scannerOptions.enhancedHorizontalAccuracy = ScannerSettings.ALE.Value;
                        break;

                    case CameraTechnologyType.CCD:
                        options.sourceOptions.scannerOptions.enhancedHorizontalAccuracy = ScannerSettings.EHA.Value;
                        break;

                    default:
                        break;
                }

                options.sourceOptions.scannerOptions.highQuality = ScannerSettings.HighQuality.Value;
                options.sourceOptions.scannerOptions.useCustomStichingThick = ScannerSettings.StitchThick.Value;
                options.sourceOptions.scannerOptions.useCustomStichingThin = ScannerSettings.StitchThin.Value;
                options.sourceOptions.scannerOptions.SetCustomStitching(ScannerSettings.StitchCorrections.Select(x => x.Value).ToArray());
                // Manual load sets all three flags together, and only when the setting is on and
                // the scanner supports it; otherwise the flags are None.
                options.sourceOptions.scannerOptions.manualLoad = ScannerSettings.ManualLoad.Value && ScannerPropertyInterface.IsManualLoadSupported ?
                    TELSALIA.Logic.TaskWrapper.Scanner.ManualLoadFlags.Manual | TELSALIA.Logic.TaskWrapper.Scanner.ManualLoadFlags.AutoAlign | TELSALIA.Logic.TaskWrapper.Scanner.ManualLoadFlags.Multisheet : TELSALIA.Logic.TaskWrapper.Scanner.ManualLoadFlags.None;
                // Color management
                XmlProfile.XmlProfileColorManagement destinationIccXmlSetup = null;
                // Printer destinations take the device colour space and the printer colour
                // management, which may return a profile setup used below for 24-bit balance.
                // Other destinations go through FillColorSpaceOptions with ICC allowed.
                if (DestinationSettings.Destination.IsPrinter())
                {
                    options.filterOptions.cscOptions.colorSpace = (CscColorSpaceType)ScannerPropertyInterface.ColorSpace;
                    ColorManagement.UpdateColorManagement(ref destinationIccXmlSetup, ref options);
                }
                else
                {
                    FillColorSpaceOptions(ref options.filterOptions, true);
                }

                bool scanStraight16Bit = OutputAs16Bit(updateType);

                // Scanmode specific setup.
                switch (scanMode)
                {
                    case ScanModeType.BWTHRESHOLD:
                        UpdateSettings.BwThreshold(ref options.filterOptions, ScannerSettings, ScannerSettings.WhitePoint.Default);
                        break;

                    case ScanModeType.BWADAPTIVE:
                        UpdateSettings.BwAdaptive(ref options.filterOptions, ScannerSettings);
                        break;

                    case ScanModeType.GRAYTONE:
                        UpdateSettings.Grayscale(ref options.filterOptions, ScannerSettings, true, scanStraight16Bit);
                        break;

                    case ScanModeType.COLOR24BIT:
                        // Balance factors start neutral at 1.0 each and change only when a CLC
                        // profile was set up for a printer destination.
                        double[] factors = new double[] { 1.0, 1.0, 1.0 };
                        if (destinationIccXmlSetup != null && destinationIccXmlSetup.Type == ColorManagementProfileType.CLC)
                        {
                            destinationIccXmlSetup.BalanceLuminosityAdjusted(ref factors[0], ref factors[1], ref factors[2]);
                        }
                        UpdateSettings.Color(ref options.filterOptions, ScannerSettings, factors, true, scanStraight16Bit);
                        break;

                    case ScanModeType.COLORINDEXED:
                        // Indexed factors stay neutral. The colour map is applied on Import only
                        // when automatic mapping is off, never on Analyze, on Edit only when the
                        // viewer shows it and the map has entries, and always on Export.
                        double[] indexedFactors = new double[] { 1.0, 1.0, 1.0 };
                        bool applyIndexedColorTransform = false;
                        switch (updateType)
                        {
                            case UpdateScanSettingsType.Import:
                                applyIndexedColorTransform = !ScannerSettings.AutoIndexedColor.Value;
                                break;

                            case UpdateScanSettingsType.Analyze:
                                applyIndexedColorTransform = false;
                                break;

                            case UpdateScanSettingsType.Edit:
                                applyIndexedColorTransform = ScannerSettings.IndexedColorShowInViewer.Value && ScannerSettings.IndexedColorMap.Value.DictInput2Index.Count > 0;
                                break;

                            case UpdateScanSettingsType.Export:
                                applyIndexedColorTransform = true;
                                break;
                        }
                        UpdateSettings.IndexedColor(ref options.filterOptions, ScannerSettings, indexedFactors, applyIndexedColorTransform, scanStraight16Bit);
                        break;

                    // An unknown mode is only logged, and the filter options stay as set so far.
                    default:
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid scanmode {0}.", scanMode));
                        break;
                }

                // Cleanup
                options.sourceOptions.scannerOptions.enable16BitToSws = ScannerSettings.Enable16BitFromScannerToSws.Value == OptimizeMethodType.QUALITY;
                if (updateType == UpdateScanSettingsType.Import)
                {
                    if (GetAutoWidthStrategy() != AutoWidthStrategyType.TwoPass)
                    {
                        options.sourceOptions.scannerOptions.mediaOffsetTop = checked((int)ScannerSettings.TopOffset.RawValue);
                        options.sourceOptions.scannerOptions.mediaOffsetBottom = checked((int)ScannerSettings.BottomOffset.RawValue);
                        options.sourceOptions.scannerOptions.mediaOffsetLeft = checked((int)ScannerSettings.LeftOffset.RawValue);
                    }
                }
            }
            // The viewer gets the filter options and the device ICC path on every call that passed
            // size setup, including Edit and Analyze.
            BusinessEngine.Instance.ViewerUpdater.UpdateSettings(options.filterOptions, DestinationSettings.FileDeviceIccFile.Value);
            return IxnoRelErrors.IxnoRelErrorValue.NoError;
        }

        /// <summary>
        /// If no size is detected at all the resolution confirmation dialog will never appear, and the prescan is increased
        /// to make up for this problem. At the same time, all size detection methods are enabled so they all will be
        /// used when returning the results later.
        /// </summary>
        private void SetupFlatbedSizeDetection(ref FilterAutoSizeDetectOptions options)
        {
            // Uses size-detect version 5 and sets crop margins of 0.2 inch on the left and right
            // and 1 inch at the top and bottom, each converted to pixels with 100 as the fourth
            // argument.
            options.version = SizeDetectVersion.GalretiaSizeDetect5;

            options.sizeDetect5Options.cropOptions.left = checked((int)IxnoRel.Primitives.GalretiaUnits.Convert(0.2, unitType.inch, unitType.pixels, 100)); // 0.2
            options.sizeDetect5Options.cropOptions.right = checked((int)IxnoRel.Primitives.GalretiaUnits.Convert(0.2, unitType.inch, unitType.pixels, 100)); // 0.2
            options.sizeDetect5Options.cropOptions.top = checked((int)IxnoRel.Primitives.GalretiaUnits.Convert(1, unitType.inch, unitType.pixels, 100)); // 1
            options.sizeDetect5Options.cropOptions.bottom = checked((int)IxnoRel.Primitives.GalretiaUnits.Convert(1, unitType.inch, unitType.pixels, 100)); // 1

            // Book output searches with the right-offset edge flag, every other scan with the
            // left-offset flag.
            options.sizeDetect5Options.detectOptions.edgeFlags = (ShouldOutputBook ? EdgeFlagsType.OffsetRight : EdgeFlagsType.OffsetLeft);
        }

        /// <summary>
        /// There are two ways to size an import. TwoPass or book scans use the full scanner width,
        /// while all others take width, length and offsets from the scan size policy.
        /// </summary>
        private IxnoRelErrors.IxnoRelErrorValue SetupScanImportSize(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            if (GetAutoWidthStrategy() == AutoWidthStrategyType.TwoPass || ShouldOutputBook)
            {
                // The maximum width is converted from current units to pixels; the checked cast
                // throws OverflowException if the result exceeds int.
                options.sourceOptions.scannerOptions.width = checked((int)IxnoRel.Primitives.GalretiaUnits.Scan.ConvertFromCurrent(ScannerPropertyInterface.MaxWidth, unitType.pixels));

                switch (ScannerPropertyInterface.ScannerType)
                {
                    case ScannerType.Flatbed:
                    case ScannerType.Table:
                        // Flatbeds and tables scan with a length of zero. Only TwoPass adds
                        // flatbed size detection, so a book scan on a flatbed gets none here.
                        options.sourceOptions.scannerOptions.length = 0;
                        if (GetAutoWidthStrategy() == AutoWidthStrategyType.TwoPass)
                        {
                            SetupFlatbedSizeDetection(ref options.filterOptions.sizeDetectOptions);
                        }
                        break;

                    // Roller scanners use a length of zero for auto size or auto length, and
                    // otherwise the original length enlarged by the oversize percentage. For
                    // example, 36 with 5 % oversize gives 37.8 before conversion. Size-detection
                    // options are filled in both cases.
                    default:
                        if (OriginalSettingsScan.SizeMethod.Value == SizeMethodType.AUTOSIZE ||
                            OriginalSettingsScan.SizeMethod.Value == SizeMethodType.AUTOLENGTH)
                        {
                            options.sourceOptions.scannerOptions.length = 0;
                        }
                        else
                        {
                            double length = OriginalSettingsScan.Length.Value;
                            if (OriginalSettingsScan.OverSize.Value > 0.0)
                            {
                                length *= (1.0 + (OriginalSettingsScan.OverSize.Value / 100.0));
                            }
                            options.sourceOptions.scannerOptions.length = checked((int)IxnoRel.Primitives.GalretiaUnits.Scan.ConvertFromCurrent(length, unitType.pixels));
                        }
                        StatePreviewingScan.FillSizeDetectionOptions(ref options);
                        break;
                }
                return IxnoRelErrors.IxnoRelErrorValue.NoError;
            }

            double width, xOffset;
            // Width is computed first because the length calculation takes it as an input.
            SizePolicyScan.CalculateWidthAndXOffset(out width, out xOffset, OriginalSettingsScan.SizeMethod.Value);
            double length_, yOffset;
            SizePolicyScan.CalculateLengthAndYOffset(out length_, out yOffset, width, OriginalSettingsScan.SizeMethod.Value);

            List<double> possibleLengths = new List<double>();
            // A zero length with max width and auto length means no fixed length is set, so the
            // lengths of the paper formats matching this width become snap targets.
            // AutoSizeMethodType.Software leaves the list empty.
            if (length_ < 1e-6 && OriginalSettingsScan.SizeMethod.Value == SizeMethodType.AUTOSIZE &&
                OriginalSettingsScan.AutoSizeMethod.Value != AutoSizeMethodType.Software)
            {
                // Snap targets come from the paper series for this width, and the length is then
                // forced to exactly 0.0, replacing any value below 1e-6.
                possibleLengths = BusinessEngine.Instance.GeneralOperations.PaperSeries.FindPossibleLengths(width, OriginalSettingsScan.AutoSizeMethod.Value);
                length_ = 0.0;
            }

            // Oversize grows width and length by the percentage and moves the offsets back by half
            // the growth to keep the area centred; only the y offset is clamped at zero. For
            // example, width 36, x offset 2 and oversize 10 give width 39.6 and x offset 0.2. Snap
            // lengths are scaled by 1.1 as well.
            if (OriginalSettingsScan.OverSize.Value > 0.0)
            {
                double widthAdjust = width * OriginalSettingsScan.OverSize.Value / 100.0;
                width += widthAdjust;
                xOffset -= widthAdjust / 2.0;

                double lengthAdjust = length_ * OriginalSettingsScan.OverSize.Value / 100.0;
                length_ += lengthAdjust;
                yOffset -= lengthAdjust / 2.0;
                yOffset = Math.Max(0.0, yOffset);

                possibleLengths = possibleLengths.Select(x => x * (1.0 + OriginalSettingsScan.OverSize.Value / 100.0)).ToList();
            }

            // Output size is taken before the vertical adjustment, so the fit size reflects the
            // oversized original at the output scale. For example, a width of 39.6 at 50 % gives
            // 19.8.
            double outputWidthInch = width * DestinationSettings.OutputScale.Value / 100.0;
            double outputLengthInch = length_ * DestinationSettings.OutputScale.Value / 100.0;

            // Only a negative factor stretches the scan length and the snap lengths. A factor of
            // -2 gives a multiplier of 1.02, so 52.8 becomes 53.856; zero or positive factors
            // leave both untouched.
            if (ScannerSettings.VerticalAdjustmentFactor.Value < -1e-9) // allow small rounding errors
            {
                length_ *= 1 - ScannerSettings.VerticalAdjustmentFactor.Value/100;
                possibleLengths = possibleLengths.Select(x => x * (1 - ScannerSettings.VerticalAdjustmentFactor.Value/100)).ToList();
            }
            
            // All four values are converted from current units to pixels with checked casts, which
            // truncate toward zero and throw on int overflow.
            options.sourceOptions.scannerOptions.xOffset = checked((int)IxnoRel.Primitives.GalretiaUnits.Scan.ConvertFromCurrent(xOffset, unitType.pixels));
            options.sourceOptions.scannerOptions.width = checked((int)IxnoRel.Primitives.GalretiaUnits.Scan.ConvertFromCurrent(width, unitType.pixels));
            options.sourceOptions.scannerOptions.yOffset = checked((int)IxnoRel.Primitives.GalretiaUnits.Scan.ConvertFromCurrent(yOffset, unitType.pixels));
            options.sourceOptions.scannerOptions.length = checked((int)IxnoRel.Primitives.GalretiaUnits.Scan.ConvertFromCurrent(length_, unitType.pixels));

            // Filters
            options.filterOptions.scaleOptions.type = ScaleType.Advanced;
            options.filterOptions.scaleOptions.Sampling = ScaleSamplingType.Lanczos;
            // The scale factor is the output scale percentage divided by 100, e.g. 125 gives 1.25;
            // SetupScanExportSize derives the same factor.
            options.filterOptions.scaleOptions.Factor = DestinationSettings.OutputScale.Value / 100.0;

            double outputWidthPixel = IxnoRel.Primitives.GalretiaUnits.Scan.ConvertFromCurrent(outputWidthInch, unitType.pixels);
            double outputLengthPixel = IxnoRel.Primitives.GalretiaUnits.Scan.ConvertFromCurrent(outputLengthInch, unitType.pixels);

            options.filterOptions.fitOptions.width = checked((int)outputWidthPixel);
            options.filterOptions.fitOptions.length = checked((int)outputLengthPixel);
            options.filterOptions.scaleToSizeOptions.maxWidth = 0;

            // Live auto width sets the scanner's live width to automatic, zeroes the fit width and
            // passes the oversize percentage on as a float.
            if (GetAutoWidthStrategy() == AutoWidthStrategyType.Live) // Live AutoWidth
            {
                options.sourceOptions.superScannerOptions.liveAutoWidth.liveWidthType = TELSALIA.Logic.TaskWrapper.Scanner.LiveWidthType.Auto;
                options.filterOptions.fitOptions.width = 0;
                options.sourceOptions.superScannerOptions.liveAutoWidth.oversize = (float)OriginalSettingsScan.OverSize.Value;
            }
            // Snapping may go past a target by up to one centimetre, converted to pixels.
            options.filterOptions.snapLengthOptions.allowedOversize = checked((int)IxnoRel.Primitives.GalretiaUnits.Scan.Convert(1.0, unitType.cm, unitType.pixels));

            // Snap lengths are converted from current units to pixels, rounded by Convert.ToInt32
            // (ties go to the even value) and sorted ascending. An empty list is passed on
            // unchanged.
            List<int> possibleLengthsPixel = possibleLengths.Select(x => IxnoRel.Primitives.GalretiaUnits.Scan.Convert(x, IxnoRel.Primitives.GalretiaUnits.CurrentUnits, unitType.pixels)).Select(x=>Convert.ToInt32(x)).OrderBy(x=>x).ToList()  ;
            options.filterOptions.snapLengthOptions.SetSnapLengths(possibleLengthsPixel);

            return IxnoRelErrors.IxnoRelErrorValue.NoError;
        }

        /// <summary>
        /// Export crops the scan in memory. The edit original's offsets and size are converted with
        /// the ScanEdit units, whose dpi UpdateLastFileOptions set, and each value is rounded to a
        /// whole pixel.
        /// </summary>
        private IxnoRelErrors.IxnoRelErrorValue SetupScanExportSize(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            options.sourceOptions.memoryOptions.Area = new RectangleF(
                Convert.ToInt32(IxnoRel.Primitives.GalretiaUnits.ScanEdit.ConvertFromCurrent(OriginalSettingsEdit.XOffset.Value, unitType.pixels)),
                Convert.ToInt32(IxnoRel.Primitives.GalretiaUnits.ScanEdit.ConvertFromCurrent(OriginalSettingsEdit.YOffset.Value, unitType.pixels)),
                Convert.ToInt32(IxnoRel.Primitives.GalretiaUnits.ScanEdit.ConvertFromCurrent(OriginalSettingsEdit.Width.Value, unitType.pixels)),
                Convert.ToInt32(IxnoRel.Primitives.GalretiaUnits.ScanEdit.ConvertFromCurrent(OriginalSettingsEdit.Length.Value, unitType.pixels)));

            // A width or height that rounds to zero returns OriginalSizeInvalid before any scaling
            // or rotation is set.
            if (options.sourceOptions.memoryOptions.Area.Width == 0.0f ||
                options.sourceOptions.memoryOptions.Area.Height == 0.0f)
            {
                return IxnoRelErrors.IxnoRelErrorValue.OriginalSizeInvalid;
            }

            options.filterOptions.scaleOptions.type = ScaleType.Advanced;
            options.filterOptions.scaleOptions.Sampling = ScaleSamplingType.Lanczos;
            options.filterOptions.scaleOptions.Factor = DestinationSettings.OutputScale.Value / 100.0;

            // Rotate
            if (ShouldOutputBook)
            {
                // Book output always turns by 90 degrees and maps the area with the book rotation,
                // no alignment and no mirroring. Other scans use the full rotation, the mirror
                // flag, the fixed rotation and the alignment. Both map against DataSize, which is
                // 0x0 when the scan does not match the current scanner.
                options.sourceOptions.memoryOptions.RotateInDegrees = 90.0;
                options.sourceOptions.memoryOptions.Area = RotationHelper.ToRotatedCoordinates(
                    options.sourceOptions.memoryOptions.Area,
                    ScannerSettings.BookRotation,
                    0.0,
                    false,
                    DataSize);
            }
            else
            {
                options.sourceOptions.memoryOptions.RotateInDegrees = ScannerSettings.FullRotation;
                options.sourceOptions.memoryOptions.horizontalFlip = ScannerSettings.Mirror.Value;
                options.sourceOptions.memoryOptions.Area = RotationHelper.ToRotatedCoordinates(
                    options.sourceOptions.memoryOptions.Area,
                    ScannerSettings.FixedRotation.Value,
                    ScannerSettings.Align.Value,
                    ScannerSettings.Mirror.Value,
                    DataSize);
            }

            // Enlarge the area by the SCALE field.
            double outputWidthInch = options.sourceOptions.memoryOptions.Area.Width * DestinationSettings.OutputScale.Value / 100.0;
            // The rotated area is already in pixels, so the fit size is the area times the scale.
            // For example, 3600 by 4800 at 50 % gives 1800 by 2400; the checked casts truncate and
            // throw on overflow.
            double outputLengthInch = options.sourceOptions.memoryOptions.Area.Height * DestinationSettings.OutputScale.Value / 100.0;

            // Scale must be in pixels.
            options.filterOptions.fitOptions.width = checked((int)outputWidthInch);
            options.filterOptions.fitOptions.length = checked((int)outputLengthInch);

            return IxnoRelErrors.IxnoRelErrorValue.NoError;
        }

        #endregion

        #region Color Profile List Changed

        /// <summary>
        /// Mirrors a scan-side CLC list change into the file operations' list, and is skipped while
        /// file operations do not exist. The flag is cleared in finally even when the reset throws,
        /// and it stops a notification raised during the reset from recursing.
        /// </summary>
        private void OnNotifyClcProfileListChanged(object sender, EventArgs e)
        {
            if (BusinessEngine.Instance.FileOperations == null)
                return;

            if (!inCallCopyColorManagementEventNotifyClcProfileListChanged)
            {
                try
                {
                    inCallCopyColorManagementEventNotifyClcProfileListChanged = true;
                    BusinessEngine.Instance.FileOperations.ColorManagement.Clc.ResetList();
                }
                finally
                {
                    inCallCopyColorManagementEventNotifyClcProfileListChanged = false;
                }
            }
        }

        /// <summary>
        /// Same guarded mirroring, applied to the output ICC profile list.
        /// </summary>
        private void OnNotifyOutputIccProfileListChanged(object sender, EventArgs e)
        {
            if (BusinessEngine.Instance.FileOperations == null)
                return;

            if (!inCallCopyColorManagementEventNotifyOutputIccProfileListChanged)
            {
                try
                {
                    inCallCopyColorManagementEventNotifyOutputIccProfileListChanged = true;
                    BusinessEngine.Instance.FileOperations.ColorManagement.IccOutput.ResetList();
                }
                finally
                {
                    inCallCopyColorManagementEventNotifyOutputIccProfileListChanged = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Only the first saved file name is checked, and not while a document is open. A missing
        /// file raises a notification and nothing else.
        /// </summary>
        internal void CheckThatScannedFileExists()
        {
            if (BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
                return;

            if (DestinationSettings.SaveFileNames.Count > 0 && !File.Exists(DestinationSettings.SaveFileNames[0]))
            {
                BusinessEngine.Instance.Events.FireNotifyScannedFileMissing();
            }
        }

        #region Email

        /// <summary>
        /// Builds an XML fragment for the accounting record and stores it on the given property
        /// interface. Free text and paths are escaped with SecurityElement.Escape, while enum
        /// values and the extension are written as they are. Scan records for a file or email
        /// destination need at least one saved file name, because the first entry is indexed
        /// directly.
        /// </summary>
        public void SetAccountingScanRecord(ScanType scanType, IBasePropertyInterface propertyInterface, bool imageStitching = false, bool lastPatch = false)
        {
            StringBuilder value = new StringBuilder();

            value.AppendFormat("<account>{0}</account>", SecurityElement.Escape(BusinessEngine.Instance.GeneralOperations.AccountingSettings.LastAccountName.Value));
            value.AppendFormat("<comment>{0}</comment>", SecurityElement.Escape(BusinessEngine.Instance.GeneralOperations.AccountingSettings.Comment.Value));
            value.AppendFormat("<imageType>{0}</imageType>", ScannerSettings.ScanMode.Value);
            value.AppendFormat("<scanType>{0}</scanType>", scanType);
            if (imageStitching)
            {
                value.Append("<imageStitching>true</imageStitching>");
            }
            // lastPatch is written only together with imageStitching.
            if (imageStitching & lastPatch)
            {
                value.Append("<lastPatch>true</lastPatch>");
            }
            // The size attribute is needed for sizeless copying and scanning
            string size = GetCurrentPaperSize() ?? "Non standard";
            value.Append(string.Format("<size>{0}</size>", size));
            // File records add the directory, name and extension, and email records add the name
            // and extension. Other destinations and non-scan types add nothing more.
            if (scanType == ScanType.Scan)
            {
                switch (DestinationSettings.Destination)
                {
                    case DestinationType.File:
                        value.AppendFormat("<filePath>{0}</filePath>", SecurityElement.Escape(Path.GetDirectoryName(DestinationSettings.SaveFileNames[0])));
                        value.AppendFormat("<fileName>{0}</fileName>", SecurityElement.Escape(Path.GetFileName(DestinationSettings.SaveFileNames[0])));
                        value.AppendFormat("<fileType>{0}</fileType>", DestinationSettings.FileFormat.Value.GetExtension());
                        break;

                    case DestinationType.Email:
                        value.AppendFormat("<fileName>{0}</fileName>", SecurityElement.Escape(Path.GetFileName(DestinationSettings.SaveFileNames[0])));
                        value.AppendFormat("<fileType>{0}</fileType>", DestinationSettings.FileFormat.Value.GetExtension());
                        break;
                }
            }

            propertyInterface.SetValue("galretiaScannerProp_propAccountingScanInfo", value.ToString());
        }

        /// <summary>
        /// Returns a paper format name only for fixed-size scan originals whose width and length
        /// match a format within the maximum-deviation preference; otherwise it returns null. It
        /// reads the engine's scan operations, not necessarily this instance.
        /// </summary>
        private string GetCurrentPaperSize()
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;
            GalretiaScanOperations so = BusinessEngine.Instance.ScanOperations;

            if (so.OriginalSettingsScan.SizeMethod.Value != SizeMethodType.FIXEDSIZE)
            {
                return null;
            }

            return go.PaperSeries.FindSizeFormat(so.OriginalSettingsScan.Width.Value,
                        so.OriginalSettingsScan.Length.Value, go.PreferenceSettings.PaperSizeMaxDeviation.Value)?.Name;
        }

        #endregion




        /// <summary>
        /// Colour-space conversion needs a colour scan mode, ICC allowed by the caller, a scanner
        /// with several colour spaces, a non-printer destination and a file format that supports
        /// ICC. If any condition fails, the device colour space is kept.
        /// </summary>
        private bool AllowUpdateColorSpace(bool allowIcc)
        {
            if (!ScannerSettings.ScanMode.Value.IsColor())
                return false;
            if (!allowIcc)
                return false;
            if (!ScannerPropertyInterface.SupportsMultipleColorSpaces)
                return false;
            if (DestinationSettings.Destination.IsPrinter())
                return false;
            if (!DestinationSettings.FileFormat.Value.SupportsIcc())
                return false;
            return true;
        }

        /// <summary>
        /// The rendering intent is set in every case. sRGB and Adobe RGB switch to Lab and convert
        /// from the device ICC file to the matching standard profile. Device RGB switches to Lab
        /// without setting any paths, and an unknown value is logged and keeps the device colour
        /// space.
        /// </summary>
        internal void FillColorSpaceOptions(ref FilterCollectionOptions filterOptions, bool allowIcc)
        {
            filterOptions.iccOptions.intent = DestinationSettings.FileIccRenderingIntent.Value.ToTaskType();
            int colorSpace = ScannerPropertyInterface.ColorSpace;

            if (AllowUpdateColorSpace(allowIcc))
            {
                switch (DestinationSettings.FileColorSpace.Value)
                {
                    case ColorSpaceType.sRGB:
                        colorSpace = (int)CscColorSpaceType.Iso_Lab;
                        filterOptions.iccOptions.sourcePath = DestinationSettings.FileDeviceIccFile.Value;
                        filterOptions.iccOptions.targetPath = GalretiaColorManagementInputIcc.IccSRGB;
                        break;
                    case ColorSpaceType.AdobeRGB:
                        colorSpace = (int)CscColorSpaceType.Iso_Lab;
                        filterOptions.iccOptions.sourcePath = DestinationSettings.FileDeviceIccFile.Value;
                        filterOptions.iccOptions.targetPath = GalretiaColorManagementInputIcc.IccAdobeRGB;
                        break;
                    case ColorSpaceType.DeviceRGB:
                        colorSpace = (int)CscColorSpaceType.Iso_Lab;
                        break;
                    default:
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown color space ({0})", DestinationSettings.FileColorSpace.Value), "FillColorSpaceOptions");
                        break;
                }
            }

            filterOptions.cscOptions.colorSpace = (CscColorSpaceType)colorSpace;
        }

        #region Autosize Detection

        /// <summary>
        /// Stores the detection result first. When a size was found and the original uses an
        /// automatic size method, that same method is applied again through the size policy with
        /// history paused.
        /// </summary>
        internal void SaveAutosizeDetection(FilterSizeDetectResult full, FilterSizeDetectResult detected, InputOutputSizePolicy sizePolicy)
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

            // GalretiaDetectionResults:
            //	1. Stores the autosize result if it is set.
            go.Analysis.DetectionResults.SizeSave(full, detected, ScannerPropertyInterface.ScannerType);

            if (go.Analysis.DetectionResults.SizeDetected)
            {
                SizeMethodType sizeMethod = sizePolicy.Setup.OriginalSettings.SizeMethod.Value;
                switch (sizeMethod)
                {
                    case SizeMethodType.AUTOLENGTH:
                    case SizeMethodType.AUTOSIZE:
                    case SizeMethodType.AUTOWIDTH:
                        HistoryActionManager.Instance.AddNextToHistory = false;
                        sizePolicy.ChangeInputSizeMethod(sizeMethod);
                        HistoryActionManager.Instance.AddNextToHistory = true;
                        break;
                }
            }
        }

        #endregion

        #region Email

        /// <summary>
        /// Sends only when ShouldSendEmail holds. After that check the saved files are deleted on
        /// every path: after a missing-file failure, after a declined large email, and after an
        /// SMTP or MAPI attempt whatever its result.
        /// </summary>
        internal void SendEmail()
        {
            if (!ShouldSendEmail)
                return;

            // A missing file raises a notification and ends sending; the remaining attachments
            // are still deleted.
            if (DestinationSettings.SaveFileNames.Any(x => !File.Exists(x)))
            {
                BusinessEngine.Instance.Events.FireNotifySendEmailFailed();
                FileUtility.DeleteFiles(DestinationSettings.SaveFileNames);
                return;
            }

            if (!IsEmailTooLarge())
            {
                // SMTP is used when the product allows it, and MAPI otherwise.
                if (ProductInformation.AllowSmtp())
                {
                    SendSmtpEmail();
                }
                else
                {
                    SendMapiEmail();
                }
            }

            FileUtility.DeleteFiles(DestinationSettings.SaveFileNames);
        }


        /// <summary>
        /// Sums the sizes of all attachments in bytes and compares the total with the preference in
        /// mebibytes; for example, 10 gives 10,485,760 bytes. Up to the limit it returns false;
        /// above it the user is asked, and true means they chose not to send.
        /// </summary>
        private bool IsEmailTooLarge()
        {
            long size = DestinationSettings.SaveFileNames.Select(x => new FileInfo(x).Length).Sum();
            double limit = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AttachmentSizeWarnLimit.Value * Math.Pow(2, 20);
            if (size <= limit)
                return false;

            return !BusinessEngine.Instance.Events.FireAskUserToContinueSendingLargeEmail(size);
        }

        /// <summary>
        /// A failed MAPI send raises the failure-with-question notification; a successful send
        /// raises nothing.
        /// </summary>
        private void SendMapiEmail()
        {
            if (!MAPI.Send(new MAPI.Setup
            {
                Attachments = DestinationSettings.SaveFileNames,
                Subject = DestinationSettings.Subject.Value,
                Body = DestinationSettings.Message.Value,
            }))
            {
                BusinessEngine.Instance.Events.FireNotifySendEmailFailedPlusQuestion();
            }
        }

        /// <summary>
        /// Server settings come from preferences, with the single To address taken from the
        /// destination. The port text goes through int.Parse, which throws FormatException on
        /// non-numeric text before anything is sent. A false result raises the plain failure
        /// notification.
        /// </summary>
        private void SendSmtpEmail()
        {
            PreferencesSettings pref = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
            if (!SMTP.Send(new SMTP.Setup
            {
                Host = pref.SmtpServer.Value,
                Port = int.Parse(pref.Port.Value),
                User = pref.UserName.Value,
                Password = pref.Password.Value,
                SSL = pref.EnableSsl.Value,
                FromAddress = pref.FromAddress.Value,
                FromName = pref.DisplayName.Value,
                To = new List<string> { DestinationSettings.ToAddress.Value },
                Subject = DestinationSettings.Subject.Value,
                Body = DestinationSettings.Message.Value,
                Attachments = DestinationSettings.SaveFileNames,
            }))
            {
                BusinessEngine.Instance.Events.FireNotifySendEmailFailed();
            }
        }

        #endregion

        #region Scan Settings View

        internal bool Scanning { get; set; }

        public bool ExportNeeded { get; internal set; }

        public bool StitchingRequired { get; set; }

        public string MultipageTempFile { get; set; }

        /// <summary>
        /// Get-only, so it is set once by the constructor.
        /// </summary>
        public InputOutputSizePolicy SizePolicyScan { get; }

        public InputOutputSizePolicy SizePolicyEdit { get; protected set; }

        public ScannerSettings ScannerSettings { get; protected set; }

        public OriginalSettings OriginalSettingsScan { get; protected set; }

        public OriginalSettings OriginalSettingsEdit { get; }

        public OneTouchSettings OneTouchSettings { get; }

        public DestinationSettings DestinationSettings { get; protected set; }

        public ColorManagement.GalretiaColorManagement ColorManagement { get; protected set; }

        public GalretiaScanPresets Presets { get; protected set; }

        public IScannerPropertyInterface ScannerPropertyInterface { get; protected set; }

        /// <summary>
        /// Set to true by the change handlers above; nothing in this class sets it back to false.
        /// </summary>
        public bool ParameterChangedSinceLastSave { get; set; }

        #endregion

        #region Helper methods

        /// <summary>
        /// Demo scanners never need a preview; for all other scanners only the Prescan strategy
        /// does.
        /// </summary>
        internal bool PreviewNeeded
        {
            get
            {
                if (ScannerPropertyInterface.IsDemoScanner)
                    return false;
                return GetAutoWidthStrategy() == AutoWidthStrategyType.Prescan;
            }
        }
        /// <summary>
        /// Sensors are usable only with auto-size sensors, paper loaded from the left, no offset
        /// load, and a unique paper size detected by the scan size policy.
        /// </summary>
        private bool CanUseSensorsForAutoWidth
        {
            get { return ScannerPropertyInterface.HasAutoSizeSensors && 
                ScannerPropertyInterface.CurrentLoadPosition == LoadPositionType.Left &&
                !ScannerSettings.UseOffsetLoad && SizePolicyScan.DetectedUniquePaperSize(); }
        }
        /// <summary>
        /// Live auto width needs a scanner family that allows it and the software auto-size method.
        /// </summary>
        private bool CanUseLiveAutoWidth
        {
            get { return ScannerPropertyInterface.Family.AllowLiveAutoSize && OriginalSettingsScan.AutoSizeMethod.Value == AutoSizeMethodType.Software; }
        }
        /// <summary>
        /// Flatbeds and tables use one rule set, and every other scanner type uses the roller
        /// rules.
        /// </summary>
        public AutoWidthStrategyType GetAutoWidthStrategy()
        {
            switch (ScannerPropertyInterface.ScannerType)
            {
                case ScannerType.Flatbed:
                case ScannerType.Table:
                    return GetAutoWidthStrategy_Flatbed();

                default:
                    return GetAutoWidthStrategy_Roller();
            }
        }

        /// <summary>
        /// On flatbeds and tables any automatic size method gives TwoPass, and a fixed size gives
        /// Off.
        /// </summary>
        public AutoWidthStrategyType GetAutoWidthStrategy_Flatbed()
        {
            switch (OriginalSettingsScan.SizeMethod.Value)
            {
                case SizeMethodType.AUTOSIZE:
                case SizeMethodType.AUTOWIDTH:
                case SizeMethodType.AUTOLENGTH:
                    return AutoWidthStrategyType.TwoPass;
            }
            return AutoWidthStrategyType.Off;
        }

        /// <summary>
        /// On roller scanners, auto size or auto width is resolved in priority order: full-length
        /// autosize gives TwoPass, then sensors give Sensor, then live gives Live, and otherwise
        /// Prescan. Auto length and fixed sizes give Off.
        /// </summary>
        public AutoWidthStrategyType GetAutoWidthStrategy_Roller()
        {
            switch (OriginalSettingsScan.SizeMethod.Value)
            {
                case SizeMethodType.AUTOSIZE:
                case SizeMethodType.AUTOWIDTH:
                    if (ScannerSettings.FullLengthAutoSize.Value)
                    {
                        return AutoWidthStrategyType.TwoPass;
                    }
                    if (CanUseSensorsForAutoWidth)
                    {
                        return AutoWidthStrategyType.Sensor;
                    }
                    if (CanUseLiveAutoWidth)
                    {
                        return AutoWidthStrategyType.Live;
                    }
                    return AutoWidthStrategyType.Prescan;

                default:
                    return AutoWidthStrategyType.Off;
            }
        }

        /// <summary>
        /// Initializing and warming up return true; every other status, including Unknown, returns
        /// false.
        /// </summary>
        internal bool IsScannerInitializingOrWarmingUp()
        {
            using (new GalretiaLog.LogRegion("IsScannerInitializingOrWarmingUp"))
            {
                switch (ScannerPropertyInterface.ScannerStatus)
                {
                    case ScanStatusType.Initializing:
                    case ScanStatusType.WarmingUp:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Standby is the only status treated as sleep mode.
        /// </summary>
        public bool IsScannerInSleepMode()
        {
            using (new GalretiaLog.LogRegion("IsScannerInSleepMode"))
            {
                if (ScannerPropertyInterface.ScannerStatus == ScanStatusType.Standby)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// AutoAdjusting counts as ready alongside Ready; any other status is logged at debug level
        /// before returning false.
        /// </summary>
        internal bool IsScannerReadyToScan()
        {
            using (new GalretiaLog.LogRegion("IsScannerReadyToScan"))
            {
                ScanStatusType scanStatus = ScannerPropertyInterface.ScannerStatus;
                if (scanStatus == ScanStatusType.Ready || scanStatus == ScanStatusType.AutoAdjusting)
                    return true;
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Debug, "Scanner not ready for scanning. Status is: " + scanStatus.ToString());
                return false;
            }
        }

        /// <summary>
        /// Clears the detection results, returns to the scan state group and marks the last task as
        /// OK.
        /// </summary>
        internal void CleanupAfterCancelledScan()
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

            go.Analysis.DetectionResults.ClearAll();
            go.CurrentStateGroup = StateGroup.Scan;
            go.LastTaskResult = TaskResultType.OK;
        }

        /// <summary>
        /// The OK result set by the cleanup is overwritten with Cancel after the Cancel event is
        /// queued, so callers see Cancel.
        /// </summary>
        internal void CleanupAndCancelScan()
        {
            this.CleanupAfterCancelledScan();
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Cancel);
            BusinessEngine.Instance.GeneralOperations.LastTaskResult = TaskResultType.Cancel;
        }

        /// <summary>
        /// Returns true when the scanner is not in standby. If it stays in standby, the user is
        /// asked to wake it and false is returned at once, with no waiting.
        /// </summary>
        private bool WakeScanner()
        {
            if (!IsScannerInSleepMode())
                return true;

            if (!IsScannerInSleepMode())
                return true;

            BusinessEngine.Instance.Events.FireNotifyUserToWakeUpScanner();
            return false;
        }

        /// <summary>
        /// Polls once a second while the scanner is initializing or warming up, asking the user
        /// each round; a cancel returns false. The calling thread is blocked meanwhile.
        /// </summary>
        private bool HandleWarmingUp()
        {
            while (IsScannerInitializingOrWarmingUp())
            {
                if (!BusinessEngine.Instance.Events.FireAskUserToRetryOrCancelDueToScannerNotReady(Resource.ScannerWarmingUp))
                    return false;
                System.Threading.Thread.Sleep(1000);
            }
            return true;
        }

        /// <summary>
        /// Flatbeds and tables skip the media check. Feed scanners loop until the original is ready
        /// or a scan is running, asking the user to close the lid, clear a jam or insert media, and
        /// any cancel returns false. With manual load on and supported, a not-ready original gets
        /// no prompt, and unknown scanner types are logged and refused.
        /// </summary>
        private bool HandleOriginalProblem()
        {
            switch (ScannerPropertyInterface.ScannerType)
            {
                case ScannerType.Flatbed:
                case ScannerType.Table:
                    // Handle Cover open not supported by flatbeds.
                    return true;

                case ScannerType.Feed:
                    OriginalReadyStatusType originalReadyStatus;
                    while ((originalReadyStatus = ScannerPropertyInterface.GetOriginalReadyStatus(false)) !=
                            OriginalReadyStatusType.Ready && !ScannerPropertyInterface.IsScanning)
                    {
                        if (ScannerPropertyInterface.IsLidOpen)
                        {
                            if (!BusinessEngine.Instance.Events.FireAskUserToCloseScanner())
                                return false;
                        }
                        else if (ScannerPropertyInterface.HasPaperJam)
                        {
                            if (!BusinessEngine.Instance.Events.FireAskUserToReInsertMediaOrCancel())
                                return false;
                        }
                        else
                        {
                            if (originalReadyStatus == OriginalReadyStatusType.NotReady)
                            {
                                if (!(ScannerSettings.ManualLoad.Value && ScannerPropertyInterface.IsManualLoadSupported) &&
                                    !BusinessEngine.Instance.Events.FireAskUserToInsertMediaOrCancel())
                                {
                                    return false;
                                }
                            }
                        }
                    }

                    return true;

                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error,
                        string.Format("Unknown ScannerType ({0})", ScannerPropertyInterface.ScannerType),
                        "HandleOriginalProblem");
                    return false;
            }
        }

        /// <summary>
        /// Loops until the scanner is Ready or AutoAdjusting. A non-zero device error number ends
        /// the check at once with the first localized error message; otherwise the user is asked to
        /// retry with the localized status, and each retry waits one second.
        /// </summary>
        private bool HandleScannerProblems()
        {
            while (!IsScannerReadyToScan())
            {
                // Scanner in unknown state get the error codes
                if (ScannerPropertyInterface.IsSupported("galretiaScannerProp_propScannerErrorNumbers"))
                {
                    int code = ScannerPropertyInterface.GetDefault<int>("galretiaScannerProp_propScannerErrorNumbers");
                    if (code != 0)
                    {
                        List<string> errorMsgs = ScannerPropertyInterface.GetEnumeration<string>("galretiaScannerProp_propScannerErrors").Localized;
                        BusinessEngine.Instance.Events.FireNotifyErrorMessage(new TaskError()
                        {
                            Result = new GalretiaResult((uint)code),
                            Message = errorMsgs[0],
                        });
                        return false;
                    }

                }

                if (!BusinessEngine.Instance.Events.FireAskUserToRetryOrCancelDueToScannerNotReady(SettingsUtil.ToResourceString(ScannerPropertyInterface.ScannerStatus)))
                    return false;
                System.Threading.Thread.Sleep(1000);
            }
            return true;
        }

        /// <summary>
        /// A running scan gets one second of grace; if it is still running, the user is asked every
        /// second to retry or cancel.
        /// </summary>
        private bool HandleAlreadyScanning()
        {
            if (!ScannerPropertyInterface.IsScanning)
                return true;

            System.Threading.Thread.Sleep(1000);

            // Prompt user for cancel if scanner remains busy.
            while (ScannerPropertyInterface.IsScanning)
            {
                // Ask user to Abort or continue scanning.
                if (!BusinessEngine.Instance.Events.FireAskUserToRetryOrCancelDueToScannerNotReady(Resource.ScannerAlreadyScanning))
                    return false;

                System.Threading.Thread.Sleep(1000);
            }
            return true;
        }

        /// <summary>
        /// On success the scan count update is announced. On any failure the scan is cleaned up and
        /// cancelled, so the last task result becomes Cancel.
        /// </summary>
        internal bool CheckReadyForScanning()
        {
            if (CheckReadyForScanningWork())
            {
                BusinessEngine.Instance.Events.FireNotifyUpdateScanCount();
                return true;
            }

            CleanupAndCancelScan();

            return false;
        }

        /// <summary>
        /// Each check runs only if the previous one passed, in the order known state, sleep,
        /// warm-up, original, scanner errors and busy scanner. The first failure returns false.
        /// </summary>
        internal bool CheckReadyForScanningWork()
        {
            if (!CheckScannerInKnownState(true))
                return false;

            if (!WakeScanner())
                return false;

            if (!HandleWarmingUp())
                return false;

            if (!HandleOriginalProblem())
                return false;

            if (!HandleScannerProblems())
                return false;

            if (!HandleAlreadyScanning())
                return false;

            return true;
        }

        internal bool IsScannerInKnownState()
        {
            if (ScannerPropertyInterface.ScannerStatus == ScanStatusType.Unknown)
                return false;
            return true;
        }

        /// <summary>
        /// Makes two tries one second apart. An Unknown status on both tries raises and logs an
        /// unknown-scanner error, but only when notification is requested.
        /// </summary>
        internal bool CheckScannerInKnownState(bool bNotify)
        {
            if (IsScannerInKnownState())// On first try.
                return true;

            // Wait and try again to see if we get a known state.
            System.Threading.Thread.Sleep(1000); // [ms]

            // On second try.
            if (IsScannerInKnownState())
                return true;

            if (!bNotify)
                return false;

            TaskError error = new TaskError
            {
                Result = IxnoRelErrors.CreateGalretiaResult(IxnoRelErrors.IxnoRelErrorValue.UnknownScanner),
                Message = IxnoRel.StateMachine.ErrorHandling.IxnoRelErrorsHandling.ErrorCode2Message(IxnoRelErrors.IxnoRelErrorValue.UnknownScanner),
            };
            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, error.Message, "CheckScannerInKnownState");
            BusinessEngine.Instance.Events.FireNotifyErrorMessage(error);

            return false;
        }

        /// <summary>
        /// While the scanner is auto-adjusting, the user chooses to continue or cancel, and cancel
        /// runs CleanupAndCancelScan. Any other status passes.
        /// </summary>
        internal bool CheckIsScannerAdjustingReady()
        {
            if (ScannerPropertyInterface.ScannerStatus == ScanStatusType.AutoAdjusting)
            {
                bool continueScan = BusinessEngine.Instance.Events.FireAskUserToContinueOrCancelDueToScannerAdjusting();
                if (!continueScan)
                {
                    this.CleanupAndCancelScan();
                    return false;
                }
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Section names that the constructor passes to the destination and to the scan and edit
        /// original settings.
        /// </summary>
        internal static string DestinationSectionName { get; } = "SCAN-DESTINATION";

        internal static string ScanOriginalSectionName { get; } = "SCAN-ORIGINAL";

        internal static string EditOriginalSectionName { get; } = "SCANEDIT-ORIGINAL";
    }
}
