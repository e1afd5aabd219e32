/*
 * Runs one import scan as a state of the state machine. On entry it resets data, checks that the
 * scanner is ready, gets the user's confirmations and builds TransferOptions (source, output
 * target, history cache and transfer type), then starts an asynchronous transfer whose result goes
 * to TaskFinished or Cancel. When scan history is active, it instead reloads the selected saved
 * entry from its cache and settings files and queues Done. On exit it acts on go.LastTaskResult:
 * success records the imported area, saves history and delivers to the destination, while cancel
 * or error deletes the output files. The NeedPost* checks decide whether data goes to memory for
 * export or straight to its destination, and all shared state lives in the objects returned by so
 * and go.
 */
using System;
using System.IO;
using System.Linq;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.StateMachine.Settings;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.Settings.Item;
using Galretia.Errors;
using GalretiaLog;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.Memory;
using TELSALIA.Logic.TaskWrapper.Scanner;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using System.Drawing;
using TELSALIA.Logic.IO.FileSystem;

// ReSharper disable once CheckNamespace

namespace IxnoRel.StateMachine.State
{
    /// <summary>
    /// Cancel, NotifyAndCancel, TaskFinished, ClearDataManager, FillMemoryOptions and
    /// GetWantedOriginalPosition are used here unqualified and are not declared in this class, so
    /// they come from the base type hierarchy.
    /// </summary>
    internal class StateImportingScan : StateScanBase
    {
        /// <summary>
        /// Enter and Exit are not called directly in this class; they run when the state machine
        /// raises its entry and exit notifications for the importing scan state.
        /// </summary>
        internal StateImportingScan()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryImportingScan += Enter;
            BusinessEngine.Instance.StateMachine.NotifyExitImportingScan += Exit;
        }

        /// <summary>
        /// Both shortcuts re-read BusinessEngine.Instance on every access rather than caching the
        /// objects.
        /// </summary>
        private static GalretiaScanOperations so => BusinessEngine.Instance.ScanOperations;
        private static GalretiaGeneralOperations go => BusinessEngine.Instance.GeneralOperations;

        /// <summary>
        /// When true, Exit computes the imported area through SetAutoSize (size detection on the
        /// stored data), and IsExportNeeded routes the scan to memory.
        /// </summary>
        private bool NeedPostAutoSizeDetection => so.GetAutoWidthStrategy() == GalretiaScanOperations.AutoWidthStrategyType.TwoPass;
        /// <summary>
        /// True only for AUTOLENGTH or AUTOSIZE scans whose destination is TWAIN; every other size
        /// method gives false.
        /// </summary>
        private bool NeedPostTwainOperation
        {
            get
            {
                switch (so.OriginalSettingsScan.SizeMethod.Value)
                {
                    case SizeMethodType.AUTOLENGTH:
                    case SizeMethodType.AUTOSIZE:
                        return so.DestinationSettings.Destination.IsTwain();
                }
                return false;
            }
        }
        /// <summary>
        /// A stack holding only Histogram entries gives false, and any other detector gives true.
        /// Enter rebuilds the stack with BuildAnalysisStack before IsExportNeeded reads this.
        /// </summary>
        private bool NeedPostAnalysis => go.Analysis.DetectionResults.DetectorStack.Where(x => x != DetectionType.Histogram).Count() > 0;

        /// <summary>
        /// The 0.000001 tolerance keeps floating-point noise such as a rotation of 1e-9 from
        /// counting as a rotation, while book output always counts.
        /// </summary>
        private bool NeedPostRotation => so.ShouldOutputBook || Math.Abs(so.ScannerSettings.FullRotation) > 0.000001;
        private bool NeedPostMirror => so.ScannerSettings.Mirror.Value;
        /// <summary>
        /// True only when the scan measured its length or full size automatically but the output
        /// wants a manual size. AUTOWIDTH alone never qualifies.
        /// </summary>
        private bool NeedPostResize => ((so.OriginalSettingsScan.SizeMethod.Value == SizeMethodType.AUTOLENGTH ||
                                        so.OriginalSettingsScan.SizeMethod.Value == SizeMethodType.AUTOSIZE) &&
                                       (so.DestinationSettings.OutputSizeMethod.Value == SizeMethodType.MANUAL));

        /// <summary>
        /// Does nothing when history is disabled. Otherwise it creates a new entry and points the
        /// memory writer's cache at that entry's cache file. Enter calls it after Setup, because
        /// PrepareOrUpdateScanEntry reads SaveFileNames, which SetupOutput fills.
        /// </summary>
        private static void SetupScanHistory(ref TransferOptions options)
        {
            if (!ScanHistoryManager.Enabled)
                return;

            PrepareOrUpdateScanEntry(out string filename, out string destination, out ScanEntry.ScanModeEnum scanMode);

            go.History.CreateEntry(filename, destination, scanMode, so.ShouldOutputMultipageOrSet);

            // removeOnClose is false so that the cache file stays on disk. Exit writes memory into
            // it with SaveMemory, and EnterScanHistoryMode later reloads it with LoadMemory.
            options.memoryWriterOptions.cachePath = go.History.CurrentScanEntry.CacheFile;
            options.memoryWriterOptions.removeOnClose = false;

            // Read after CreateEntry, so this is the entry just created.
            var entry = go.History.CurrentScanEntry;
            SaveScanHistorySettings(entry);

            go.History.CleanupCancelledScans();
            go.History.CleanupPreviewScans();
            // The target is Memory for a Memory destination and also, as SetupOutput sets it, for
            // other destinations whenever ExportNeeded is true; in all those cases the entry is
            // flagged as preview.
            entry.Preview = options.targetOptions.target == TransferTargetType.Memory;
        }

        /// <summary>
        /// Writes the scan-level settings into the entry's three files. EnterScanHistoryMode reads
        /// the same three files back with LoadTaskSettings.
        /// </summary>
        private static void SaveScanHistorySettings(ScanEntry entry)
        {
            BusinessEngine.Instance.Settings.SaveTaskSettings(SettingsLevelFlags.Scan, entry.GeneralSettingsFile, entry.ScannerSpecificSettingsFile, entry.IndexedColorFile);
        }

        protected override void Enter()
        {
            base.Enter();

            ClearDataManager();
            so.Scanning = true;
            // Off becomes Undecided here, and Exit resolves Undecided to On after a successful
            // scan or to Off otherwise, so a book session starts with the first successful scan.
            if (so.BookSession == GalretiaScanOperations.BookSessionType.Off)
                so.SetBookSession(GalretiaScanOperations.BookSessionType.Undecided);

            // Earlier detection results are kept only while a preview is needed. The analysis
            // stack is rebuilt either way, before NeedPostAnalysis is read.
            if (!so.PreviewNeeded)
                go.Analysis.DetectionResults.ClearAll();
            go.Analysis.BuildAnalysisStack(false);

            // History replay skips the readiness checks, the user prompts and the transfer
            // altogether.
            if (go.History.Active)
            {
                EnterScanHistoryMode();
                return;
            }

            // Each guard below that fails calls Cancel and returns before any transfer is started.
            if (!so.CheckReadyForScanning())
            {
                Cancel();
                return;
            }

            // The thick-original prompt appears only for a non-preview scan with the paper guide
            // extended; declining it cancels the scan.
            if (so.ScannerPropertyInterface.IsPaperGuideInExtendedPosition && !so.PreviewNeeded &&
                !BusinessEngine.Instance.Events.FireAskUserToSupportThickOriginal())
            {
                Cancel();
                return;
            }

            var options = TransferOptions.Default;
            // SetFastBatch edits options in place through ref.
            SetFastBatch(ref options);

            // The Import update may change options further. Any result other than NoError is
            // reported through NotifyAndCancel.
            var updateErr = so.UpdateScanSettings(
                GalretiaScanOperations.UpdateScanSettingsType.Import, ref options);

            if (updateErr != IxnoRelErrors.IxnoRelErrorValue.NoError)
            {
                NotifyAndCancel(updateErr);
                return;
            }

            // Accounting information is asked for only on non-preview scans.
            if (!so.PreviewNeeded && !AccountingHelper.PromptUserToAcceptAccountingInformation())
            {
                Cancel();
                return;
            }

            // A failed flash parameter update is only logged, and the scan goes on.
            if (!so.ScannerPropertyInterface.UpdateChangedFlashParameters())
            {
                Log.WriteLine(Log.Level.ERR, "UpdateChangedFlashParameters");
            }

            // ExportNeeded must be set before Setup, because SetupOutput and its helpers choose a
            // Memory target from it. When Setup returns false the method stops; the helpers that
            // fail on a refused prompt or on missing file names have already called Cancel.
            so.ExportNeeded = IsExportNeeded();
            if (!Setup(ref options))
                return;
            // Remote setup is applied only when data goes straight to its destination.
            if (!so.ExportNeeded)
                go.RemoteHandler.ApplyRemoteSetup(ref options);

            // Must be called before the actual transfer below starts, so that extended properties, i.e.
            // scanner handling of optical resolution and pixel size, will be correct when those properties
            // are checked from GUI in response to the notify sent further below.
            so.UpdateLastFileOptions(null, null);

            SetupScanHistory(ref options);

            // Export takes MemoryTransformed. Multipage or set output to anything other than a
            // printer takes MemorySetNative, so a multipage email without export uses
            // MemorySetNative while a multipage printer job uses MemoryNative.
            if (so.ExportNeeded)
                options.transferType = TransferType.MemoryTransformed;
            else if (so.ShouldOutputMultipageOrSet && !so.DestinationSettings.Destination.IsPrinter())
                options.transferType = TransferType.MemorySetNative;
            else
                options.transferType = TransferType.MemoryNative;

            // The reload command is waited on synchronously, so it completes before the transfer
            // begins.
            if (so.ScannerPropertyInterface.Family.RequiresReloadBeforeScan)
                TaskEngine.SendScannerCommand(ScannerCommandType.Reload).Wait();

            // Enter returns as soon as the transfer is started. The continuation reads x.Result
            // only after ruling out fault and cancellation, and a failed transfer is logged and
            // cancelled instead of reaching TaskFinished.
            TaskEngine.Transfer(options).ContinueWith(x =>
            {
                if (x.IsFaulted || x.IsCanceled)
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, "Transfer did not complete: " + x.Exception);
                    Cancel();
                    return;
                }
                TaskFinished(x.Result);
            });
        }

        /// <summary>
        /// Fast batch is set only when the batch mode preference is on and the size method is
        /// neither AUTOWIDTH nor AUTOSIZE. Turbo is chosen when the scanner's TurboBatchMode reads
        /// true, which Exit assigns after a successful scan.
        /// </summary>
        private static TransferOptions SetFastBatch(ref TransferOptions options)
        {
            switch (so.OriginalSettingsScan.SizeMethod.Value)
            {
                case SizeMethodType.AUTOWIDTH:
                case SizeMethodType.AUTOSIZE:
                    break;
                default:
                    if (go.PreferenceSettings.BatchMode.Value)
                        options.sourceOptions.scannerOptions.fastBatch = so.ScannerPropertyInterface.TurboBatchMode ? FastBatchType.Turbo : FastBatchType.Normal;
                    break;
            }
            return options;
        }

        /// <summary>
        /// Maps the current destination to the history entry's file name, destination and mode. The
        /// target is the first save file name, or "-" when the list is empty. For example, File
        /// with "out/scan.tif" gives "scan.tif" and "out", while Printer and TWAIN use "-" as the
        /// file name. Unknown destinations split the path like File but keep mode None.
        /// </summary>
        public static void PrepareOrUpdateScanEntry(out string filename, out string destination, out ScanEntry.ScanModeEnum scanMode)
        {
            destination = "";
            string target = so.DestinationSettings.SaveFileNames.Count > 0 ? so.DestinationSettings.SaveFileNames[0] : "-";
            scanMode = ScanEntry.ScanModeEnum.None;

            switch (so.DestinationSettings.Destination)
            {
                case DestinationType.Printer:
                    filename = "-";
                    destination = go.PrinterSettings.Printer.Value;
                    scanMode = ScanEntry.ScanModeEnum.ScanToPrinter;
                    break;
                case DestinationType.File:
                    filename = Path.GetFileName(target);
                    destination = Path.GetDirectoryName(target);
                    scanMode = ScanEntry.ScanModeEnum.ScanToFile;
                    break;
                case DestinationType.Email:
                    filename = Path.GetFileName(target);
                    destination = so.DestinationSettings.ToAddress.Value;
                    scanMode = ScanEntry.ScanModeEnum.ScanToEmail;
                    break;
                case DestinationType.Twain:
                    filename = "-";
                    destination = "TWAIN";
                    scanMode = ScanEntry.ScanModeEnum.ScanToTwain;
                    break;
                default:
                    filename = Path.GetFileName(target);
                    destination = Path.GetDirectoryName(target);
                    scanMode = ScanEntry.ScanModeEnum.None;
                    break;
            }
        }

        /// <summary>
        /// Replays a saved scan instead of scanning: it loads the entry's cache into memory
        /// synchronously under the preference's memory limit, then restores the settings that
        /// SaveScanHistorySettings wrote.
        /// </summary>
        private void EnterScanHistoryMode()
        {
            var entry = go.History.SelectedScanEntry;
            var memoryWriterOptions = new MemoryWriterOptions()
            {
                cachePath = entry.CacheFile,
                memoryLimitPercent = (float)go.PreferenceSettings.DataManagerMemoryLimitPercent.Value
            };
            BusinessEngine.Instance.TaskEngine.LoadMemory(memoryWriterOptions).Wait();
            so.HaveImportedScan = true;

            BusinessEngine.Instance.Settings.LoadTaskSettings(true, SettingsLevelFlags.Scan,
                entry.GeneralSettingsFile, entry.ScannerSpecificSettingsFile, entry.IndexedColorFile);

            // Set after LoadTaskSettings so that it uses the restored scan resolution.
            GalretiaUnits.ScanEdit.CurrentDpi = so.ScannerSettings.Resolution.Value;

            string saveFileName = "";
            // File entries rebuild the full path from the destination and target. Email and
            // printer entries keep only the target name. Other modes leave an empty string.
            switch (entry.ScanMode)
            {
                case ScanEntry.ScanModeEnum.ScanToFile:
                    saveFileName = Path.Combine(entry.Destination, entry.TargetFile);
                    break;
                case ScanEntry.ScanModeEnum.ScanToEmail:
                case ScanEntry.ScanModeEnum.ScanToPrinter:
                    saveFileName = entry.TargetFile;
                    break;
            }
            so.DestinationSettings.SaveFileNames = new System.Collections.Generic.List<string> { saveFileName };
            // For multipage entries the list just built is emptied and a page-number name pattern
            // is set in its place.
            if (entry.IsMultipage)
            {
                so.DestinationSettings.SaveFileNames.Clear();
                so.DestinationSettings.FileNameWithoutExtension.Value = "Page <001>";
            }

            BusinessEngine.Instance.Events.FireNotifySetGuiMode(entry.ScanMode);
            // Queuing Done moves the state machine on without any transfer.
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Done);
        }

        protected override void Exit()
        {
            // Overrides the value set during history replay: the flag stays true only when the
            // last task result is OK.
            so.HaveImportedScan = (go.LastTaskResult == TaskResultType.OK);

            // The printer accounting record is written whatever the task result.
            if (so.DestinationSettings.Destination.IsPrinter())
            {
                AccountingHelper.SetAccountingPrintRecord(so.ScannerSettings, go.PrinterSettings, go.PrinterPropertyInterface);
            }

            switch (go.LastTaskResult)
            {
                case TaskResultType.OK:
                    // SetImportedSize returns immediately during history replay.
                    SetImportedSize();
                    if (ScanHistoryManager.Enabled)
                    {
                        // Settings are saved again after a real scan so that the entry matches the
                        // final state, and SaveMemory is waited on so the cache file is complete
                        // before the state exits.
                        if (!go.History.Active)
                            SaveScanHistorySettings(go.History.CurrentScanEntry);
                        BusinessEngine.Instance.TaskEngine.SaveMemory().Wait();
                    }
                    // Delivery happens here only when the data went straight to its destination
                    // and this is not a replay. File output is only checked for existence, email
                    // is sent, and printer output is added to an open set.
                    if (!so.ExportNeeded && !go.History.Active)
                    {
                        switch (so.DestinationSettings.Destination)
                        {
                            case DestinationType.File:
                                so.CheckThatScannedFileExists();
                                break;
                            case DestinationType.Email:
                                so.SendEmail();
                                break;
                            case DestinationType.Printer:
                                UpdateSet();
                                break;
                        }
                    }

                    so.ScannerPropertyInterface.TurboBatchMode = true;

                    // Marks the current parameters as saved, since they were just used for a
                    // successful scan.
                    so.ParameterChangedSinceLastSave = false;
                   
                    break;
                case TaskResultType.Cancel:
                // Removes every file named in SaveFileNames and drops the latest history entry
                // when history is enabled.
                case TaskResultType.Error:
                    FileUtility.DeleteFiles(so.DestinationSettings.SaveFileNames);
                    if (ScanHistoryManager.Enabled)
                        go.History.CancelLatest();
                    break;
                case TaskResultType.NotStarted:
                    break;
                default:
                    Log.WriteLine(Log.Level.ERR, $"Unknown task result ({go.LastTaskResult}).");
                    break;
            }

            if (so.BookSession == GalretiaScanOperations.BookSessionType.Undecided)
                so.SetBookSession(go.LastTaskResult == TaskResultType.OK ?
                    GalretiaScanOperations.BookSessionType.On : GalretiaScanOperations.BookSessionType.Off);

            // Runs for every result, including NotStarted.
            ScanHistoryManager.Update();
        }

        /// <summary>
        /// Adds the current items only when a set is open. SetupSetOutput opens it for multipage
        /// printer output.
        /// </summary>
        private static void UpdateSet()
        {
            var setHandler = BusinessEngine.Instance.SetHandler;
            if (setHandler.IsOpen)
                setHandler.AddCurrentItems();
        }

        /// <summary>
        /// Picks the book, auto or full area calculation, then stores the result as a MANUAL input
        /// size for editing. ForceNotifyParams comes last so that listeners see the complete
        /// values.
        /// </summary>
        private void SetImportedSize()
        {
            if (go.History.Active)
                return;

            var selectedArea = new UnitRectangle(GalretiaUnits.ScanEdit);
            if (so.ShouldOutputBook)
                SetBookSize(selectedArea);
            else if (NeedPostAutoSizeDetection)
                SetAutoSize(selectedArea);
            else SetFullSize(selectedArea);

            // SetAutoSize copies the scan's size method into the edit settings before detection;
            // it is replaced with MANUAL only here, after the area has been computed.
            so.OriginalSettingsEdit.SizeMethod.Value = SizeMethodType.MANUAL;
            so.OriginalSettingsEdit.SetImportedSize(selectedArea);
            so.SizePolicyEdit.ChangeInputSizeMethod(SizeMethodType.MANUAL);

            so.OriginalSettingsEdit.ForceNotifyParams();
        }

        /// <summary>
        /// Runs size detection on the stored data and builds a detect result that covers the whole
        /// data, with left and top 0, right and bottom from the memory data size, and the scan
        /// resolution for both dpi values. SaveAutosizeDetection writes into the edit settings,
        /// which are then read back for each auto-detected axis.
        /// </summary>
        private void SetAutoSize(UnitRectangle selectedArea)
        {
            so.OriginalSettingsEdit.SizeMethod.Value =
                so.OriginalSettingsScan.SizeMethod.Value;
            so.OriginalSettingsEdit.AutoSizeMethod.Value =
                so.OriginalSettingsScan.AutoSizeMethod.Value;

            var detectResult = TaskEngine.DetectSize();
            var result = new FilterSizeDetectResult()
            {
                dpiX = so.ScannerSettings.Resolution.Value,
                dpiY = so.ScannerSettings.Resolution.Value,
                left = 0,
                top = 0,
                hasResult = true
            };
            TaskEngine.GetMemoryDataSize(out result.right, out result.bottom);

            so.SaveAutosizeDetection(result, detectResult, so.SizePolicyEdit);

            // An auto-detected width takes the detected offset and width; otherwise the configured
            // scan offset and width are kept.
            switch (so.OriginalSettingsScan.SizeMethod.Value)
            {
                case SizeMethodType.AUTOWIDTH:
                case SizeMethodType.AUTOSIZE:
                    {
                        selectedArea.Left = so.OriginalSettingsEdit.XOffset.Value;
                        selectedArea.Width = so.OriginalSettingsEdit.Width.Value;
                    }
                    break;
                default:
                    {
                        selectedArea.Left = so.OriginalSettingsScan.CalculateOffsetX();
                        selectedArea.Width = so.OriginalSettingsScan.Width.Value;
                    }
                    break;
            }

            // An auto-detected length takes the detected position; otherwise the area starts at
            // the top with the configured length.
            switch (so.OriginalSettingsScan.SizeMethod.Value)
            {
                case SizeMethodType.AUTOLENGTH:
                case SizeMethodType.AUTOSIZE:
                    {
                        selectedArea.Top = so.OriginalSettingsEdit.YOffset.Value;
                        selectedArea.Length = so.OriginalSettingsEdit.Length.Value;
                    }
                    break;
                default:
                    {
                        selectedArea.Top = 0;
                        selectedArea.Length = so.OriginalSettingsScan.Length.Value;
                        // Oversize stretches only a non-detected length, for example Length 10
                        // with OverSize 20 gives 12.
                        if (so.OriginalSettingsScan.OverSize.Value > 0)
                            selectedArea.Length *= 1.0 + so.OriginalSettingsScan.OverSize.Value / 100.0;
                    }
                    break;
            }

            // Width grows around its centre: Width 10 with OverSize 20 adds 2, moving Left back by
            // 1 and making Width 12.
            if (so.OriginalSettingsScan.OverSize.Value > 0.000001)
            {
                var widthAdjust = selectedArea.Width * so.OriginalSettingsScan.OverSize.Value / 100.0;
                selectedArea.Left -= widthAdjust / 2;
                selectedArea.Width += widthAdjust;
            }
        }

        /// <summary>
        /// Computes the book area and remembers it, together with the spine crop radius, in
        /// LastBookSize for the next book scan.
        /// </summary>
        private void SetBookSize(UnitRectangle selectedArea)
        {
            double spineCropRadius = so.OriginalSettingsScan.SpineCropRadius.Value;

            if (NeedPostAutoSizeDetection)
            {
                SetAutoSize(selectedArea);
                // Inside an On session with a previous size, the previous width, length and left
                // edge are reused, centred vertically on the detected area. For example, detected
                // Top 1 and Length 12 with a previous Length of 10 give Top 2 and Length 10.
                if (so.BookSession == GalretiaScanOperations.BookSessionType.On && so.LastBookSize != null)
                {
                    selectedArea.Left = so.LastBookSize.Left;
                    selectedArea.Top += (selectedArea.Length - so.LastBookSize.Length) / 2;
                    selectedArea.Width = so.LastBookSize.Width;
                    selectedArea.Length = so.LastBookSize.Length;
                    spineCropRadius = GalretiaUnits.ScanEdit.ConvertToCurrent(so.LastBookSpineRadiusInInches, unitType.inch);
                }
            }
            else
            {
                // Without detection the area is aligned to the scanner's far edge and centred in
                // length, for example MaxWidth 36 with Width 24 gives Left 12, and MaxLength 50
                // with Length 30 gives Top 10.
                selectedArea.Left = so.ScannerPropertyInterface.MaxWidth - so.OriginalSettingsScan.Width.Value;
                selectedArea.Top = (so.ScannerPropertyInterface.MaxLength - so.OriginalSettingsScan.Length.Value) / 2;
                selectedArea.Width = so.OriginalSettingsScan.Width.Value;
                selectedArea.Length = so.OriginalSettingsScan.Length.Value;
            }

            so.LastBookSize = selectedArea;
            so.OriginalSettingsEdit.SpineCropRadius.Value = spineCropRadius;
        }

        /// <summary>
        /// Starts from the configured scan area and replaces each auto-measured axis with the pixel
        /// size of the scanned data, converted through GalretiaUnits.Scan.
        /// </summary>
        private void SetFullSize(UnitRectangle selectedArea)
        {
            selectedArea.Left = 0;
            selectedArea.Top = 0;
            selectedArea.Width = so.OriginalSettingsScan.Width.Value;
            selectedArea.Length = so.OriginalSettingsScan.Length.Value;
            Size size = so.DataSize;
            switch (so.OriginalSettingsScan.SizeMethod.Value)
            {
                case SizeMethodType.AUTOWIDTH:
                case SizeMethodType.AUTOSIZE:
                    selectedArea.Left = GalretiaUnits.Scan.ConvertToCurrent(0, unitType.pixels);
                    selectedArea.Width = GalretiaUnits.Scan.ConvertToCurrent(size.Width, unitType.pixels);
                    break;
            }
            switch (so.OriginalSettingsScan.SizeMethod.Value)
            {
                case SizeMethodType.AUTOLENGTH:
                case SizeMethodType.AUTOSIZE:
                    selectedArea.Top = GalretiaUnits.Scan.ConvertToCurrent(0, unitType.pixels);
                    selectedArea.Length = GalretiaUnits.Scan.ConvertToCurrent(size.Height, unitType.pixels);
                    break;
            }

            // For hardware auto size, the length snaps to the nearest paper length that matches
            // the width, for example possible lengths {30, 42} with a measured 31 give 30. OrderBy
            // is stable, so a tie keeps the earlier list entry.
            if (so.OriginalSettingsScan.SizeMethod.Value == SizeMethodType.AUTOSIZE &&
                so.OriginalSettingsScan.AutoSizeMethod.Value != AutoSizeMethodType.Software)
            {
               var list = go.PaperSeries.FindPossibleLengths(selectedArea.Width, so.OriginalSettingsScan.AutoSizeMethod.Value);
               if (list.Count > 0)
                   selectedArea.Length = list.OrderBy(x => Math.Abs(x - selectedArea.Length)).First();
            }
        }

        /// <summary>
        /// Replay never exports. Otherwise any single post step, or the 2nd-pass preference, sends
        /// the scan to memory.
        /// </summary>
        private bool IsExportNeeded()
        {
            if (go.History.Active)
                return false;
            return NeedPostAnalysis || NeedPostRotation || NeedPostMirror || NeedPostResize ||
                   NeedPostAutoSizeDetection || NeedPostTwainOperation || go.PreferenceSettings.Use2ndPass;
        }

        /// <summary>
        /// The source is either the stitching files in the temp "Stitching" folder or the scanner.
        /// If output setup fails, no scanner or memory options are filled and false is returned.
        /// The accounting record counts printer output as Copy and everything else as Scan.
        /// </summary>
        private bool Setup(ref TransferOptions options)
        {
            if (so.StitchingRequired)
            {
                options.sourceOptions.source = TransferSourceType.StitchingFile;
                options.sourceOptions.fileOptions.format = FileFormatType.Stitch;
                options.sourceOptions.fileOptions.pathOptions.inputPath = Path.Combine(LogicPaths.Temp, "Stitching\\");
            }
            else
            {
                options.sourceOptions.source = TransferSourceType.Scanner;
            }

            if (!SetupOutput(ref options))
                return false;

            options.sourceOptions.scannerOptions.originalPosition = GetWantedOriginalPosition();
            options.sourceOptions.scannerOptions.lightSource = so.ScannerSettings.LightSource.Value.ToTaskType();
            options.sourceOptions.scannerOptions.alignmentMethod = so.ScannerSettings.AlignmentMethod.Value.ToTaskType();
            options.sourceOptions.scannerOptions.exposuresPerLine = so.ScannerSettings.GetUsedExposuresPerLine();

            FillMemoryOptions(ref options);

            var scanType = so.DestinationSettings.Destination.IsPrinter() ? ScanType.Copy : ScanType.Scan;
            so.SetAccountingScanRecord(scanType, TaskEngine.PropertyInterface);

            return true;
        }

        /// <summary>
        /// With a document already open, the target and file names are left untouched and true is
        /// returned. An unsupported destination is only logged and returns false.
        /// </summary>
        private bool SetupOutput(ref TransferOptions options)
        {
            if (BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
                return true;

            // Must happend before using it, in SetupFileOutput and SetupSetOutput below.
            so.DestinationSettings.SaveFileNames.Clear();

            switch (so.DestinationSettings.Destination)
            {
                case DestinationType.Memory:
                    options.targetOptions.target = TransferTargetType.Memory;
                    return true;
                case DestinationType.File:
                case DestinationType.Email:
                    return SetupFileOutput(ref options);
                case DestinationType.Printer:
                    if (go.PreferenceSettings.MultipageOrSetMode.Value)
                        return SetupSetOutput(ref options);
                    else
                        return SetupPrintOutput(ref options);
                case DestinationType.Twain:
                    // TWAIN output goes through memory whenever export is needed.
                    options.targetOptions.target = (so.ExportNeeded ? TransferTargetType.Memory : TransferTargetType.Twain);
                    return true;
                default:
                    Log.WriteLine(Log.Level.ERR, $"Unsupported destination ({so.DestinationSettings.Destination})");
                    return false;
            }
        }

        /// <summary>
        /// Chooses file names and writer options. Book output needs two files unless multipage or
        /// set output is on.
        /// </summary>
        private bool SetupFileOutput(ref TransferOptions options)
        {
            options.targetOptions.target = so.ExportNeeded ? TransferTargetType.Memory : TransferTargetType.File1File;

            var outputFiles = (so.ShouldOutputBook && !so.ShouldOutputMultipageOrSet ? 2 : 1);

            System.Collections.Generic.List<string> filenames;
            // The remote rescan path is used once and then cleared, so the next scan generates
            // fresh names.
            if (!so.ExportNeeded && go.RemoteHandler.ShouldRescan)
            {
                // Scan from the remote task in a single batch, to keep the same behavior...
                filenames = new System.Collections.Generic.List<string> { go.RemoteHandler.RescanPath };
                go.RemoteHandler.SetRescanPath("");
            }
            else
            {
                filenames = FilenameHandler.CreateFinalFilenames(so.DestinationSettings, go.PreferenceSettings.BatchMode.Value, outputFiles);
            }

            // A null list from FilenameHandler cancels the scan.
            if (filenames == null)
            {
                Cancel();
                return false;
            }

            so.DestinationSettings.SaveFileNames = filenames;

            var file = filenames[0];
            Log.WriteLine(Log.Level.DAT, "Scan2File: " + file);

            // Only multipage email output keeps the first file name as the multipage temp file;
            // every other case clears it.
            if (so.ShouldOutputMultipageOrSet && so.DestinationSettings.Destination.IsEmail())
                so.MultipageTempFile = file;
            else
                so.MultipageTempFile = string.Empty;

            UpdateOutputFileSettings.ApplyWriterOptions(ref options, so.DestinationSettings, so.ScannerPropertyInterface,
                so.ScannerSettings.ScanMode.Value, so.DestinationSettings.SaveFileNames);

            return true;
        }

        /// <summary>
        /// Writes into the open set, opening it first if needed. The output is LZW-compressed TIFF
        /// to the first file name, and book output asks the set for two names.
        /// </summary>
        private bool SetupSetOutput(ref TransferOptions options)
        {
            options.targetOptions.target = so.ExportNeeded ? TransferTargetType.Memory : TransferTargetType.File1File;
            var setHandler = BusinessEngine.Instance.SetHandler;
            if (!setHandler.IsOpen)
                setHandler.Open();

            if (!so.ExportNeeded && go.RemoteHandler.ShouldRescan)
            {
                // Scan from the remote task in a single batch, to keep the same behavior...
                so.DestinationSettings.SaveFileNames = new System.Collections.Generic.List<string> { go.RemoteHandler.RescanPath };
                go.RemoteHandler.SetRescanPath("");
            }
            else
            {
                setHandler.GenerateFilenames(".tif", so.ShouldOutputBook ? 2 : 1);
                so.DestinationSettings.SaveFileNames = setHandler.CurrentFilenames;
            }

            options.targetOptions.file1.fileFormat = FileFormatType.FILETYPE_TIFF;
            options.targetOptions.file1.baseOptions.outputPath = so.DestinationSettings.SaveFileNames[0];
            options.targetOptions.file1.tifOptions.compression = TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.LZW;

            if (!so.ExportNeeded)
                go.RemoteHandler.ApplyRemoteSetup(ref options);

            return true;
        }

        /// <summary>
        /// Prepares direct printing. An empty or null printer name prompts the user; a refusal
        /// cancels, while acceptance re-reads the name from the settings. Quality and paper source
        /// are applied only when the printer supports them, and the copy count always is.
        /// </summary>
        private bool SetupPrintOutput(ref TransferOptions options)
        {
            options.targetOptions.target = so.ExportNeeded ? TransferTargetType.Memory : TransferTargetType.Printer;

            var name = go.PrinterSettings.Printer.Value;
            if (name == null || name.Length < 1)
            {
                if (!BusinessEngine.Instance.Events.FireAskUserToSelectPrinterOrCancel(name))
                {
                    Cancel();
                    return false;
                }
                else
                {
                    name = go.PrinterSettings.Printer.Value;
                }
            }

            go.PrinterPropertyInterface.LoadPreset(name, false);

            // The job name property is set only when the task engine reports support for it.
            if (TaskEngine.PropertyInterface.IsSupported("IMG_IO_P_JobName"))
            {
                var jobName = PrinterSettings.CreateJobName(so.ScannerSettings.Scanner.Value);
                TaskEngine.PropertyInterface.SetValue("IMG_IO_P_JobName", jobName);
            }

            if (go.PrinterPropertyInterface.IsQualitySupported)
            {
                go.PrinterPropertyInterface.Quality = go.PrinterSettings.Quality.ValueLocalized;
            }

            go.PrinterPropertyInterface.Copies = go.PrinterSettings.Copies.Value;

            if (go.PrinterPropertyInterface.IsPaperSourceSupported)
            {
                go.PrinterPropertyInterface.PaperSource = go.PrinterSettings.PaperSource.ValueLocalized;
            }

            // Margin compensation uses the scan resolution to adjust the transfer options for the
            // printer.
            PrinterHelper.CompensateForPrinterMargins(ref options, false, so.ScannerSettings.Resolution.Value);

            return true;
        }
    }
}
