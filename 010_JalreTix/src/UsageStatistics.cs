/*
 * Turns application activity into usage records. A listener subscribes to engine error, one-touch
 * and state-machine exit notifications and re-raises them as its own events. The UsageStatistics
 * singleton handles those events by building a record from the current scanner, file, printer and
 * accounting settings and passing it to its data adapter. Each recorded event is followed by a
 * fresh system snapshot and an immediate write, and Stop writes once more before detaching. Start
 * must run before any record is taken, because the handlers are only attached in the constructor.
 * The static entry points share one lock that guards the singleton.
 */
using System;
using System.IO;
using IxnoRel.TaskEngine;
using IxnoRel.Primitives;
using IxnoRel.StateMachine;
using IxnoRel.Settings.Group;

namespace JalreTix
{
    /// <summary>
    /// Process-wide singleton: the constructor is private, so callers use only the static members.
    /// </summary>
    public class UsageStatistics
    {
        /// <summary>
        /// Guards every read and write of statisticsSingleton in Start, Stop, GetDataAge and
        /// IsRunning.
        /// </summary>
        private static readonly object singletonLock = new object();
        /// <summary>
        /// Null whenever statistics are not running; IsRunning reports exactly this.
        /// </summary>
        private static UsageStatistics statisticsSingleton;

        /// <summary>
        /// Source of the four events handled below. Each Start after a Stop creates a new listener,
        /// and that listener subscribes to the engine again.
        /// </summary>
        private readonly UsageStatisticsListener usageHandlerListener;
        /// <summary>
        /// Receives every record built in this class and does the reading and writing of stored
        /// data.
        /// </summary>
        private readonly IDataAdapter dataAdapter;

        /// <summary>
        /// Exceptions are logged here and not rethrown, so Start still receives and stores an
        /// instance even when a step below failed.
        /// </summary>
        private UsageStatistics(string outputPath)
        {
            try
            {
                usageHandlerListener = new UsageStatisticsListener();
                dataAdapter = new DataAdapterSummary();

                // SetOutputPath is called before ReadData; the bool results of both calls are not
                // checked.
                dataAdapter.SetOutputPath(outputPath);
                dataAdapter.ReadData();

                // Handlers are attached only after ReadData, so no event from this listener
                // reaches the adapter before the stored data has been read.
                usageHandlerListener.OneTouchPressedEvent += usageHandlerListener_OneTouchPressedEvent;
                usageHandlerListener.ErrorOccuredEvent += usageHandlerListener_ErrorOccuredEvent;
                usageHandlerListener.ActionPerformedEvent += usageHandlerListener_ActionPerformedEvent;
                usageHandlerListener.ActionCancelledEvent += usageHandlerListener_ActionCancelledEvent;
            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }
        }

        /// <summary>
        /// A second call while running keeps the first instance and ignores the new outputPath.
        /// </summary>
        public static void Start(string outputPath)
        {
            lock (singletonLock)
            {
                try
                {
                    if (statisticsSingleton == null)
                    {
                        statisticsSingleton = new UsageStatistics(outputPath);
                    }
                }
                catch (Exception e)
                {
                    Helpers.LogError(e);
                    statisticsSingleton = null;
                }
            }
        }

        /// <summary>
        /// The final write is attempted first. Whether it succeeds or throws, the handlers are then
        /// detached and the singleton cleared, so IsRunning is false afterwards; when not running,
        /// only the field is cleared.
        /// </summary>
        public static void Stop()
        {
            lock (singletonLock)
            {
                try
                {
                    if (statisticsSingleton != null)
                    {
                        // Final snapshot and write; its bool result is ignored.
                        statisticsSingleton.WriteData();
                    }
                }
                catch (Exception e)
                {
                    Helpers.LogError(e);
                }
                if (statisticsSingleton != null)
                {
                    // Only this object's handlers are removed. The listener keeps its own engine
                    // subscriptions, but with no handlers attached its Fire methods find null
                    // events and raise nothing.
                    statisticsSingleton.DetachListener();
                }
                statisticsSingleton = null;
            }
        }

        /// <summary>
        /// The null check covers a constructor that threw before the listener was assigned.
        /// </summary>
        private void DetachListener()
        {
            if (usageHandlerListener == null)
            {
                return;
            }

            usageHandlerListener.OneTouchPressedEvent -= usageHandlerListener_OneTouchPressedEvent;
            usageHandlerListener.ErrorOccuredEvent -= usageHandlerListener_ErrorOccuredEvent;
            usageHandlerListener.ActionPerformedEvent -= usageHandlerListener_ActionPerformedEvent;
            usageHandlerListener.ActionCancelledEvent -= usageHandlerListener_ActionCancelledEvent;
        }

        /// <summary>
        /// Returns 0 when not running or when the adapter throws; otherwise the adapter's value is
        /// passed through unchanged.
        /// </summary>
        public static int GetDataAge()
        {
            lock (singletonLock)
            {
                try
                {
                    if (statisticsSingleton != null)
                    {
                        return statisticsSingleton.dataAdapter.GetDataAge();
                    }
                }
                catch (Exception e)
                {
                    Helpers.LogError(e);
                }

                return 0;
            }
        }

        public static bool IsRunning
        {
            get
            {
                // Reading under the lock means a concurrent Start or Stop is seen either fully
                // before or fully after.
                lock (singletonLock)
                {
                    return statisticsSingleton != null;
                }
            }
        }

        /// <summary>
        /// Called after every recorded event and by Stop. It attaches a fresh system snapshot to
        /// the adapter, then asks the adapter to write.
        /// </summary>
        private bool WriteData()
        {
            var scanOperations = BusinessEngine.Instance.ScanOperations;
            var generalOperations = BusinessEngine.Instance.GeneralOperations;

            var sysData = new UsageDataSystem();

            // The short-circuit means GetValue is only called when a printer is selected and the
            // driver name property is supported; otherwise the model is recorded as an empty
            // string.
            if (generalOperations.PrinterPropertyInterface.NoPrinterSelected
                || !generalOperations.PrinterPropertyInterface.IsSupported("IMG_IO_P_DriverName"))
            {
                sysData.CurrentPrinterModel = "";
            }
            else
            {
                sysData.CurrentPrinterModel = generalOperations.PrinterPropertyInterface.GetValue<string>("IMG_IO_P_DriverName");
            }

            // With the demo scanner, scanner model and scanner count are not set and keep the
            // defaults of UsageDataSystem.
            if (!scanOperations.ScannerPropertyInterface.IsDemoScanner)
            {
                sysData.CurrentScannerModel = scanOperations.ScannerSettings.Scanner.Value.Trim();
                sysData.NoOfScanners = scanOperations.ScannerPropertyInterface.AvailableScanners.Count;
            }

            dataAdapter.SetUsageData(sysData);

            return dataAdapter.WriteData();
        }

        /// <summary>
        /// Records only the error code and writes at once.
        /// </summary>
        void usageHandlerListener_ErrorOccuredEvent(ErrorEventArgs e)
        {
            var errData = new UsageDataError();

            errData.ErrCode = e.ErrCode;

            dataAdapter.SetUsageData(errData);

            WriteData();
        }

        /// <summary>
        /// Builds one action record from the settings current at the moment of the state-machine
        /// exit; e.FileMode chooses whether fileOperations or scanOperations supplies them.
        /// </summary>
        void usageHandlerListener_ActionPerformedEvent(ActionEventArgs e)
        {
            var fileOperations = BusinessEngine.Instance.FileOperations;
            var scanOperations = BusinessEngine.Instance.ScanOperations;
            var generalOperations = BusinessEngine.Instance.GeneralOperations;

            // Scan actions with the demo scanner are dropped and nothing is written; file actions
            // are recorded whatever the scanner.
            if (!e.FileMode && scanOperations.ScannerPropertyInterface.IsDemoScanner)
            {
                return;
            }

            // Fields not assigned below keep the defaults of UsageDataAction.
            var actionData = new UsageDataAction();

            var action = e.Action;

            // Combines the simple state-machine action with the current destination to pick a
            // UsageAction; ExportingScan maps to the Edit2 values.
            switch (action)
            {
                case UsageActionSimple.ExportingScan:

                    // An export is only classified when no further export is pending. Otherwise,
                    // or for a destination not listed, Action keeps the default of
                    // UsageDataAction.
                    if (!scanOperations.ExportNeeded)
                    {
                        var dest = scanOperations.DestinationSettings.Destination;
                        switch (dest)
                        {
                            case DestinationType.File:
                                actionData.Action = UsageAction.Edit2File;
                                break;
                            case DestinationType.Email:
                                actionData.Action = UsageAction.Edit2Email;
                                break;
                            case DestinationType.Printer:
                                actionData.Action = UsageAction.Edit2Print;
                                break;
                            case DestinationType.Twain:
                                actionData.Action = UsageAction.Edit2Twain;
                                break;
                        }
                    }

                    break;

                case UsageActionSimple.ExportingFile:
                    {
                        var dest = fileOperations.DestinationSettings.Destination;
                        // Only printer and file destinations are mapped for file exports; any
                        // other destination leaves Action at its default.
                        if (dest == DestinationType.Printer)
                        {
                            actionData.Action = UsageAction.File2Print;
                        }
                        else if (dest == DestinationType.File)
                        {
                            actionData.Action = UsageAction.File2File;
                        }
                    }
                    break;

                // The same destination mapping is repeated for cancelled imports in
                // usageHandlerListener_ActionCancelledEvent, so a change here needs the same
                // change there.
                case UsageActionSimple.ImportingScan:
                    {
                        var dest = scanOperations.DestinationSettings.Destination;
                        switch (dest)
                        {
                            case DestinationType.File:
                                // When history is active, file, email and printer scans count as a
                                // history load instead of a new scan. Twain and preview scans do
                                // not check this.
                                actionData.Action = generalOperations.History.Active ?
                                    UsageAction.HistoryLoad : UsageAction.Scan2File;
                                break;
                            case DestinationType.Email:
                                actionData.Action = generalOperations.History.Active ?
                                    UsageAction.HistoryLoad : UsageAction.Scan2Email;
                                break;
                            case DestinationType.Printer:
                                actionData.Action = generalOperations.History.Active ?
                                    UsageAction.HistoryLoad : UsageAction.Scan2Print;
                                break;
                            case DestinationType.Twain:
                                actionData.Action = UsageAction.Scan2Twain;
                                break;
                            case DestinationType.Memory:
                                actionData.Action = UsageAction.Scan2Preview;
                                break;
                        }
                    }
                    break;

                case UsageActionSimple.ImportingFile:

                    // Whether the file is multipage is read from the file reader at exit time.
                    if (fileOperations.FileReaderInterface.IsMultipageFile)
                    {
                        actionData.Action = UsageAction.MultipageFileLoaded;
                    }
                    else
                    {
                        actionData.Action = UsageAction.FileLoaded;
                    }

                    break;
            }

            // Any remote handler state other than None counts as remote controlled.
            actionData.RemoteControlled = generalOperations.RemoteHandler.CurrentState != RemoteHandler.StateType.None;

            // File actions read adjustment and destination settings from fileOperations; scan-only
            // fields such as Dpi, scan size and light source are not set in this branch.
            if (e.FileMode)
            {
                actionData.AutoAlign = fileOperations.AdjustmentSettings.AutoAlign.Value;

                // Auto enhance values are only recorded for modes other than COLOR24BIT and
                // BWTHRESHOLD, so in those modes the fields keep their defaults.
                if (fileOperations.AdjustmentSettings.ScanMode.Value != ScanModeType.COLOR24BIT &&
                    fileOperations.AdjustmentSettings.ScanMode.Value != ScanModeType.BWTHRESHOLD)
                {
                    actionData.AutoEnhanceBlack = fileOperations.AdjustmentSettings.AutoEnhanceBlack.Value;
                    actionData.AutoEnhanceWhite = fileOperations.AdjustmentSettings.AutoEnhanceWhite.Value;
                }

                // The auto palette value only applies to the COLORINDEXED mode.
                if (fileOperations.AdjustmentSettings.ScanMode.Value == ScanModeType.COLORINDEXED)
                {
                    actionData.AutoPalette = fileOperations.AdjustmentSettings.AutoIndexedColor.Value;
                }

                // Colour management mode is only recorded for a colour printer; otherwise it keeps
                // its default.
                if (generalOperations.PrinterPropertyInterface.IsColorPrinter)
                {
                    actionData.ColorManagementMode = fileOperations.DestinationSettings.PrintColorManagementMode.Value;
                }

                actionData.FileName = fileOperations.DestinationSettings.FileNameWithoutExtension.Value;

                actionData.FilePath = fileOperations.DestinationSettings.FilePath.Value;

                // Unpacked size in bytes is pixels times the bits per pixel of the current mode,
                // divided by 8. For example, 2,000,000 pixels with GetBitsPerPixel giving 24 yield
                // 48,000,000 bits, or 6,000,000 bytes. The multiplication is checked, so an
                // overflow throws: the record is then neither stored nor written, and the
                // listener's catch logs the exception.
                actionData.FileSizeUnpacked = checked(fileOperations.FileReaderInterface.Pixels * Helpers.GetBitsPerPixel(fileOperations.AdjustmentSettings.ScanMode.Value)) / 8;
                actionData.ImageType = fileOperations.AdjustmentSettings.ScanMode.Value;
                actionData.Mirror = BusinessEngine.Instance.FileOperations.AdjustmentSettings.Mirror.Value;
                actionData.NoOfPrints = BusinessEngine.Instance.GeneralOperations.PrinterSettings.Copies.Value;
                actionData.Rotation = BusinessEngine.Instance.FileOperations.AdjustmentSettings.FixedRotation.Value;
                actionData.Scale = BusinessEngine.Instance.FileOperations.DestinationSettings.OutputScale.Value;

                // GetValue for the driver type is only called when a printer is selected. The flag
                // is true only when the value equals the text Windows Printer Driver, compared
                // ordinally and case-sensitively.
                if (generalOperations.PrinterPropertyInterface.NoPrinterSelected)
                {
                    actionData.WindowsPrinterDrivers = false;
                }
                else
                {
                    actionData.WindowsPrinterDrivers = generalOperations.PrinterPropertyInterface.GetValue<string>("IMG_IO_P_DriverType").Equals("Windows Printer Driver");
                }

                // True whenever a last account name is set, that is, it is neither null nor empty.
                actionData.Accounting = !string.IsNullOrEmpty(generalOperations.AccountingSettings.LastAccountName.Value);
            }
            else
            {
                // Scan actions read scanner, destination and original settings from
                // scanOperations; the AutoEnhance and AutoPalette mode rules are the same as in
                // the file branch.
                actionData.AutoAlign = scanOperations.ScannerSettings.AutoAlign.Value;
                if (scanOperations.ScannerSettings.ScanMode.Value != ScanModeType.COLOR24BIT &&
                    scanOperations.ScannerSettings.ScanMode.Value != ScanModeType.BWTHRESHOLD)
                {
                    actionData.AutoEnhanceBlack = scanOperations.ScannerSettings.AutoEnhanceBlack.Value;
                    actionData.AutoEnhanceWhite = scanOperations.ScannerSettings.AutoEnhanceWhite.Value;
                }
                if (scanOperations.ScannerSettings.ScanMode.Value == ScanModeType.COLORINDEXED)
                {
                    actionData.AutoPalette = scanOperations.ScannerSettings.AutoIndexedColor.Value;
                }
                actionData.AutoLoad = scanOperations.ScannerSettings.AutoPaperLoad.Value;
                actionData.Batch = generalOperations.PreferenceSettings.BatchMode.Value;

                if (generalOperations.PrinterPropertyInterface.IsColorPrinter)
                {
                    actionData.ColorManagementMode = scanOperations.DestinationSettings.PrintColorManagementMode.Value;
                }

                actionData.FileDestination = scanOperations.DestinationSettings.FileDestination.Value;
                actionData.Dpi = scanOperations.ScannerSettings.Resolution.Value;
                actionData.FileName = scanOperations.DestinationSettings.FileNameWithoutExtension.Value;
                actionData.FilePath = scanOperations.DestinationSettings.FilePath.Value;
                actionData.ImageType = scanOperations.ScannerSettings.ScanMode.Value;
                actionData.Mirror = scanOperations.ScannerSettings.Mirror.Value;
                // A scan action is always counted as one frame.
                actionData.NoOfFrames = 1;
                actionData.NoOfPrints = generalOperations.PrinterSettings.Copies.Value;
                actionData.OverSize = scanOperations.OriginalSettingsScan.OverSize.Value;
                actionData.Rotation = scanOperations.ScannerSettings.FixedRotation.Value;
                actionData.Scale = scanOperations.DestinationSettings.OutputScale.Value;

                // Width and length are converted from the current scan unit to inches, so the
                // recorded size does not depend on the unit the user has selected.
                actionData.ScanSizeWidthInches = GalretiaUnits.Scan.ConvertFromCurrent(scanOperations.OriginalSettingsScan.Width.Value, unitType.inch);
                actionData.ScanSizeHeightInches = GalretiaUnits.Scan.ConvertFromCurrent(scanOperations.OriginalSettingsScan.Length.Value, unitType.inch);
                actionData.SizeMethod = scanOperations.OriginalSettingsScan.SizeMethod.Value;

                if (generalOperations.PrinterPropertyInterface.NoPrinterSelected)
                {
                    actionData.WindowsPrinterDrivers = false;
                }
                else
                {
                    actionData.WindowsPrinterDrivers = generalOperations.PrinterPropertyInterface.GetValue<string>("IMG_IO_P_DriverType").Equals("Windows Printer Driver");
                }

                actionData.MultiPage = BusinessEngine.Instance.ScanOperations.ShouldOutputMultipageOrSet;
                // Nesting can only be true when multipage-or-set output applies; otherwise it is
                // false whatever the printer's nesting setting.
                actionData.Nesting = BusinessEngine.Instance.ScanOperations.ShouldOutputMultipageOrSet && generalOperations.PrinterSettings.Nesting.Value;
                actionData.Accounting = !string.IsNullOrEmpty(generalOperations.AccountingSettings.LastAccountName.Value);
                // A scan action is always recorded as not raw.
                actionData.RawFile = false;
                actionData.ImageStitching = scanOperations.StitchingRequired;
                actionData.OffsetLoad = scanOperations.ScannerSettings.OffsetLoad.Value;
                // Both conditions must hold: scanner support for 16-bit output and the QUALITY
                // setting. Either one alone gives false.
                actionData.Receive16Bit = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.Supports16BitOutput
                    && scanOperations.ScannerSettings.Enable16BitFromScannerToSws.Value == OptimizeMethodType.QUALITY;

                actionData.ExposuresPerLine = scanOperations.ScannerSettings.ExposuresPerLine.Value;

                // Only TIFF and PNG have a save-as-16-bit setting; every other format records
                // false.
                switch (scanOperations.DestinationSettings.FileFormat.Value)
                {
                    case FormatType.Tiff:
                        actionData.SaveAs16Bit = scanOperations.DestinationSettings.TiffSaveAs16Bit.Value;
                        break;
                    case FormatType.Png:
                        actionData.SaveAs16Bit = scanOperations.DestinationSettings.PngSaveAs16Bit.Value;
                        break;
                    default:
                        actionData.SaveAs16Bit = false;
                        break;
                }

                // LightSource is set to null, not to any setting value, when the scanner does not
                // support a light source.
                if (scanOperations.ScannerPropertyInterface.SupportsLightSource)
                {
                    actionData.LightSource = scanOperations.ScannerSettings.LightSource.Value;
                }
                else
                {
                    actionData.LightSource = null;
                }
            }

            // The record is handed over before WriteData, so the write stores this action together
            // with a fresh system snapshot.
            dataAdapter.SetUsageData(actionData);

            WriteData();
        }

        /// <summary>
        /// The listener raises cancellations only for ImportingScan and ExportingScan. Only
        /// ImportingScan gets a classified Action; ExportingScan cancellations keep the default of
        /// UsageDataActionCancelled.
        /// </summary>
        void usageHandlerListener_ActionCancelledEvent(ActionEventArgs e)
        {
            var scanOperations = BusinessEngine.Instance.ScanOperations;
            var generalOperations = BusinessEngine.Instance.GeneralOperations;

            // Both actions that arrive here are scan actions with FileMode false, so every
            // cancellation made with the demo scanner is dropped.
            if (!e.FileMode && scanOperations.ScannerPropertyInterface.IsDemoScanner)
            {
                return;
            }

            var actionData = new UsageDataActionCancelled();

            if (e.Action == UsageActionSimple.ImportingScan)
            {
                var dest = scanOperations.DestinationSettings.Destination;

                switch (dest)
                {
                    case DestinationType.File:
                        actionData.Action = generalOperations.History.Active ?
                            UsageAction.HistoryLoad : UsageAction.Scan2File;
                        break;
                    case DestinationType.Email:
                        actionData.Action = generalOperations.History.Active ?
                            UsageAction.HistoryLoad : UsageAction.Scan2Email;
                        break;
                    case DestinationType.Printer:
                        actionData.Action = generalOperations.History.Active ?
                            UsageAction.HistoryLoad : UsageAction.Scan2Print;
                        break;
                    case DestinationType.Twain:
                        actionData.Action = UsageAction.Scan2Twain;
                        break;
                    case DestinationType.Memory:
                        actionData.Action = UsageAction.Scan2Preview;
                        break;
                }
            }

            dataAdapter.SetUsageData(actionData);

            WriteData();
        }

        /// <summary>
        /// Marks a one-touch press and writes at once; no other settings are captured.
        /// </summary>
        void usageHandlerListener_OneTouchPressedEvent()
        {
            var otuData = new UsageOneTouchPressed();

            otuData.OneTouch = true;

            dataAdapter.SetUsageData(otuData);

            WriteData();
        }
    }

    /// <summary>
    /// Bridges engine notifications to four plain events. Its engine subscriptions are made in the
    /// constructor, so they start as soon as an instance exists.
    /// </summary>
    class UsageStatisticsListener
    {
        public delegate void ErrorOccuredDelgate(ErrorEventArgs e);
        public delegate void ActionPerformedDelgate(ActionEventArgs e);
        public delegate void ActionCancelledDelgate(ActionEventArgs e);
        public delegate void OneTouchPressedDelegate();

        public event ErrorOccuredDelgate ErrorOccuredEvent;
        public event ActionPerformedDelgate ActionPerformedEvent;
        public event ActionCancelledDelgate ActionCancelledEvent;
        public event OneTouchPressedDelegate OneTouchPressedEvent;

        public UsageStatisticsListener()
        {
            Engine.Events.NotifyErrorMessage += Events_NotifyErrorMessage;
            Engine.Events.NotifyOneTouchPressed += Events_NotifyOneTouchPressed;

            Engine.StateMachine.NotifyExitExportingScan += OnExitExportingScan;
            Engine.StateMachine.NotifyExitImportingScan += OnExitImportingScan;
            Engine.StateMachine.NotifyExitExportingFile += OnExitExportingFile;
            Engine.StateMachine.NotifyExitImportingFile += OnExitImportingFile;
        }

        /// <summary>
        /// Resolves the engine instance on every access rather than caching it.
        /// </summary>
        private BusinessEngine Engine
        {
            get { return BusinessEngine.Instance; }
        }

        /// <summary>
        /// Error and Cancel both count as not performed; every other task result counts as
        /// performed.
        /// </summary>
        private bool ActionAborted
        {
            get
            {
                // Read at the moment the exit notification runs; no result is kept between calls.
                var result = Engine.GeneralOperations.LastTaskResult;

                if (result == TaskResultType.Error ||
                    result == TaskResultType.Cancel)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Scan imports report both outcomes: aborted ones become cancellations and the rest become
        /// performed actions. The handlers run synchronously inside this call, so their exceptions
        /// are logged here and do not reach the state machine.
        /// </summary>
        private void OnExitImportingScan()
        {
            try
            {
                if (ActionAborted)
                {
                    FireActionCancelled(UsageActionSimple.ImportingScan);
                }
                else
                {
                    FireActionPerformed(UsageActionSimple.ImportingScan);
                }
            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }
        }

        /// <summary>
        /// Same pattern as the import exit, so aborted scan exports are raised as cancellations
        /// too.
        /// </summary>
        private void OnExitExportingScan()
        {
            try
            {
                if (ActionAborted)
                {
                    FireActionCancelled(UsageActionSimple.ExportingScan);
                }
                else
                {
                    FireActionPerformed(UsageActionSimple.ExportingScan);
                }
            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }
        }

        /// <summary>
        /// File exits are reported only when not aborted; an aborted file export or import raises
        /// nothing.
        /// </summary>
        private void OnExitExportingFile()
        {
            try
            {
                if (!ActionAborted)
                {
                    FireActionPerformed(UsageActionSimple.ExportingFile);
                }
            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }
        }

        private void OnExitImportingFile()
        {
            try
            {
                if (!ActionAborted)
                {
                    FireActionPerformed(UsageActionSimple.ImportingFile);
                }
            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot lead to invoking null.
        /// </summary>
        private void FireActionPerformed(UsageActionSimple action)
        {
            var handler = ActionPerformedEvent;

            if (handler != null)
            {
                handler(new ActionEventArgs(action));
            }
        }

        private void FireActionCancelled(UsageActionSimple action)
        {
            var handler = ActionCancelledEvent;

            if (handler != null)
            {
                handler(new ActionEventArgs(action));
            }
        }

        /// <summary>
        /// Forwards only the numeric result code of the task error.
        /// </summary>
        void Events_NotifyErrorMessage(object sender, TaskError error)
        {
            try
            {
                var handler = ErrorOccuredEvent;

                if (handler != null)
                {
                    handler(new ErrorEventArgs(error.Result.Code));
                }

            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }
        }

        /// <summary>
        /// Unlike the other forwarders, this one has no try/catch, so an exception from the
        /// one-touch handler propagates to whoever raised the engine event.
        /// </summary>
        void Events_NotifyOneTouchPressed(object sender, EventArgs e)
        {
            var handler = OneTouchPressedEvent;

            if (handler != null)
            {
                handler();
            }
        }
    }

    /// <summary>
    /// Carries the error code in a public field that is set once by the constructor.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public uint ErrCode;

        public ErrorEventArgs(uint errCode)
        {
            ErrCode = errCode;
        }
    }

    public class ActionEventArgs : EventArgs
    {
        public UsageActionSimple Action;
        public bool FileMode;

        public ActionEventArgs(UsageActionSimple action)
        {
            Action = action;
            // FileMode is derived, never passed in: it is true for ExportingFile and ImportingFile
            // and false for both scan actions. The handlers use it to pick their settings source
            // and to apply the demo-scanner filter.
            FileMode = Action == UsageActionSimple.ExportingFile || Action == UsageActionSimple.ImportingFile;
        }
    }

    /// <summary>
    /// The four state-machine exits the listener reports; the handlers later refine them into
    /// UsageAction values.
    /// </summary>
    public enum UsageActionSimple
    {
        ImportingScan,
        ExportingScan,
        ImportingFile,
        ExportingFile,
    }
}
