/*
 * Handles the final-scanning state. On entering, it checks readiness, pushes the current settings
 * to the final-scan task engine, picks a file, printer or TWAIN task from the destination,
 * configures the output, and starts the task asynchronously; a failed step cancels or returns
 * before the task starts. On exiting, it resets scan flags, empties data managers and, for a
 * finished scan to e-mail, offers the written file for sending and then deletes it. SaveFileName
 * links the two: it is cleared on entry and set only for file output.
 */
using System;
using System.Globalization;
using System.IO;
using GalretiaLog;
using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine.StateMachine
{
    class FinalScanning : ScanStateHandlerBase
    {
        #region state parameters

        #endregion

        #region constructor & destructor

        //---------------------------------
        internal FinalScanning(GalretiaScanOperations scanOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
            : base(scanOperations, commonOperationsVars, events)
        {
            CommonOperationsVars.TheStateMachine.EnteringFinalScanning += OnEntering;
            CommonOperationsVars.TheStateMachine.ExitingFinalScanning += OnExiting;
        }

        internal override void Close()
        {
            CommonOperationsVars.TheStateMachine.EnteringFinalScanning -= OnEntering;
            CommonOperationsVars.TheStateMachine.ExitingFinalScanning -= OnExiting;
        }

        #endregion
        #region event handlers

        // use this to perform action (call methods) upon entering the state
        internal override void OnEntering(object sender, EventArgs e)
        {
            CommonOperationsVars._TaskNotStarted = false;
            CommonOperationsVars._inStateGroup = StateGroup.StateGroupScan;
            // These resets come before any early return, so a run that never starts a task leaves
            // SaveFileName null and ShouldSendEmail returns false.
            ScanOperations._bIsAfterFinalScan = false;
            ScanOperations.TheDestinationParams.SaveFileName = null;
            if (null == ScanOperations.FinalTE)
            {
                CancelFinalOperation();
                Log.WriteLine(Log.Level.ERR, "FinalTE == null");
                return;
            }

            // Returns without starting a task if the scanner is not ready; the adjusting check
            // below applies only when neither batch scanning nor a prescan is pending.
            if (!ScanOperations.CheckReadyForScanning()) return;
            if (!ScanOperations._bShouldBatchScan && !ScanOperations._bPrescanNeeded && !ScanOperations.CheckIsScannerAdjustingReady())
            {
                return;
            }

            // A failure here is only logged and the scan continues.
            if (!ScanOperations.TheScannerSpecs.UpdateChangedFlashParameters())
            {
                Log.WriteLine(Log.Level.ERR, "UpdateChangedFlashParameters");
            }
            // The media offset is read in 1/1200 inch units; for example 600 becomes 0.5 inch
            // before conversion to the current units.
            var iHOffset = (int) ScanOperations.TheScannerSpecs.GetProperty("galretiaScannerProp_propMediaOffsetLeft");
            ScanOperations.TheScannerParams.LeftOffset.Value = GalretiaUnits.Convert(iHOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);


            // Emptied so the new scan does not mix with data from an earlier one.
            ScanOperations.FinalTE.DataManager.EmptyDataManager();

            // A different load count since the last prescan means the prescan no longer matches
            // the media, so the prescan data manager is cleared on exit instead of returning to
            // it.
            if (ScanOperations.TheScannerSpecs.NumberOfLoads != ScanOperations._loadNumberOfLastPrescan)
            {
                ScanOperations._bSwitchToPrescanAfterFinalScan = false;
            }

            // update task engine with new scan settings
            var errCode = ScanOperations.UpdateFinalScanSettings();
            if (QuaveBex.GalretiaError.ErrorCodesIxnoRel.eNone != errCode)
            {
                NotifyErrorMessageAndCancelFinalOperation(errCode);
                return;
            }
            // Eject is only the initial value; each destination branch either replaces it or
            // throws.
            var taskType = TaskEngine.Task.Eject;
            switch (ScanOperations.TheDestinationParams.Destination.Value)
            {
                case DESTINATIONS.FILE:
                    var fileDest = ScanOperations.TheDestinationParams.FileDestination.Value;
                    switch (fileDest)
                    {
                        case FILEDESTINATIONS.FOLDER:
                        case FILEDESTINATIONS.EMAIL:
                            taskType = TaskEngine.Task.ScanToFile;
                            break;
                        default:
                            // An unexpected file destination is logged but still scanned to file.
                            Log.WriteLine(Log.Level.ERR, string.Format(CultureInfo.InvariantCulture,
                                "Invalid file destination type ({0})",
                                ScanOperations.TheDestinationParams.FileDestination.Value));
                            taskType = TaskEngine.Task.ScanToFile;
                            break;
                    }
                    break;
                case DESTINATIONS.PRINTER:
                    taskType = TaskEngine.Task.ScanToPrinter;
                    break;
                case DESTINATIONS.TWAIN:
                    taskType = TaskEngine.Task.ScanToTwain;
                    break;
                default:
                    throw new ArgumentException("Unknown destination.");
            }

            switch (taskType)
            {
                case TaskEngine.Task.ScanToFile:
                    // An empty filename cancels the operation before any output property is set.
                    var filename = SetupFinalFilename(ScanOperations, ScanOperations.TheBatchParams.EnableBatchScan.Value);
                    if (string.IsNullOrEmpty(filename))
                    {
                        CancelFinalOperation();
                        return;
                    }
                    var dblFreeDiskSpace = GalretiaFileUtility.FreeSpace(filename);
                    var expectedBytes = CommonOperationsVars.ExpectedTotalBytes;
                    Log.WriteLine(Log.Level.INFO, @"Scan2File: " + filename);
                    // Scan modes not listed here leave the color depth property at its previous
                    // value.
                    switch (ScanOperations.TheScannerParams.ScanMode.Value)
                    {
                        case SCANMODE.BWTHRESHOLD:
                        case SCANMODE.BWADAPTIVE:
                            ScanOperations.FinalTE.SetProperty("IMG_IO_W_ColorDepth", "B/W");
                            break;
                        case SCANMODE.GRAYTONE:
                            ScanOperations.FinalTE.SetProperty("IMG_IO_W_ColorDepth", "Gray");
                            break;
                        case SCANMODE.COLORINDEXED:
                            ScanOperations.FinalTE.SetProperty("IMG_IO_W_ColorDepth", "8bitIdx");
                            break;
                        case SCANMODE.COLOR24BIT:
                            ScanOperations.FinalTE.SetProperty("IMG_IO_W_ColorDepth", "Color");
                            break;
                    }
                    ScanOperations.FinalTE.SetProperty("IMG_IO_W_Format", ScanOperations.TheDestinationParams.FileFormat.Value);
                    ScanOperations.FinalTE.SetProperty("IMG_IO_W_FileName", filename);
                    if (DESTINATIONS.FILE == ScanOperations.TheDestinationParams.Destination.Value)
                    {
                        // OnExiting uses this name to find the file to e-mail and delete.
                        ScanOperations.TheDestinationParams.SaveFileName = filename;
                    }
                    // The ICC profile is embedded only when the engine supports the property.
                    if (ScanOperations.FinalTE.IsPropertySupported("IMG_IO_W_EMBEDDED_ICC"))
                    {
                        var strIccFileName = GalretiaColorManagementInputIcc.GetFileName(ScanOperations.TheDestinationParams.FileIccFile.Value);
                        ScanOperations.FinalTE.SetProperty("IMG_IO_W_EMBEDDED_ICC", strIccFileName);
                    }
                    SetupThumbnailInfo(filename);
                    break;
                case TaskEngine.Task.ScanToPrinter:
                    var printName = ScanOperations.TheDestinationParams.PrinterName.Value;
                    if (null == printName || printName.Length < 1)
                    {
                        // With no printer chosen the user is asked; declining cancels, otherwise
                        // the name is read again from the parameters, where the selection is
                        // stored.
                        var bContinue = Events.FireAskUserToSelectPrinterOrCancel(printName);
                        if (!bContinue)
                        {
                            CancelFinalOperation();
                            return;
                        }
                        printName = ScanOperations.TheDestinationParams.PrinterName.Value;
                    }
                    ScanOperations.PrinterSpecs.LoadPrinterPreset(printName);

                    // Job names take the form "<application> - <scanner>", or just the scanner
                    // name when no application name is set.
                    var appName = string.IsNullOrEmpty(IxnoRelSettings.ApplicationName) ? "" : IxnoRelSettings.ApplicationName + " - ";

                    if (ScanOperations.FinalTE.IsPropertySupported("IMG_IO_P_JobName"))
                    {
                        ScanOperations.FinalTE.SetProperty("IMG_IO_P_JobName", appName + ScanOperations.TheScannerParams.Scanner.Value);
                    }
                    if (ScanOperations.PrinterSpecs.IsQualitySupported)
                    {
                        ScanOperations.PrinterSpecs.Quality = ScanOperations.TheDestinationParams.PrintQuality.ValueLocalized;
                    }
                    ScanOperations.PrinterSpecs.Copies = ScanOperations.TheDestinationParams.NumPrintCopies.Value;
                    if (ScanOperations.PrinterSpecs.IsPaperSourceSupported)
                    {
                        ScanOperations.PrinterSpecs.PaperSource = ScanOperations.TheDestinationParams.PrintPaperSource.ValueLocalized;
                    }

                    // A failed spooler check cancels the operation after the printer has been
                    // configured.
                    if (!CheckPrinterSpooler())
                    {
                        CancelFinalOperation();
                        return;
                    }
                    break;
            }

            ScanOperations.FinalTE.SetProperty("TE_DataManagerCachePath", ScanOperations.GeneralOperations.ThePreferenceParams.DataManagerCacheLocation.Value);

            // Records the load this final scan used, to compare against later.
            ScanOperations._loadNumberOfLastFinalScan = ScanOperations.TheScannerSpecs.NumberOfLoads;
            // Runs asynchronously; this method returns right away and the state is left by later
            // transitions.
            ScanOperations.FinalTE.DoTaskAsync(taskType);
        }

        /// <summary>
        /// Writes the thumbnail flag to the engine; when enabled it proposes
        /// "&lt;filename&gt;-thumb.jpg", e.g. "scan.tif-thumb.jpg", keeps it if the handler returns
        /// true, and otherwise keeps the stored ThumbnailFilename.
        /// </summary>
        private void SetupThumbnailInfo(string filename)
        {
            ScanOperations.FinalTE.SetProperty("TE_MakeThumbnails", ScanOperations.TheDestinationParams.ThumbnailFileActivated.Value);
            if (ScanOperations.TheDestinationParams.ThumbnailFileActivated.Value)
            {
                ScanOperations.FinalTE.SetProperty("TE_ThumbnailWidth", ScanOperations.TheDestinationParams.ThumbnailWidth.Value);
                var strThumbnailPath = filename + "-thumb.jpg";
                if (Events.FireAskUserToValidateOrChangeThumbnailFilename(strThumbnailPath))
                {
                    ScanOperations.TheDestinationParams.ThumbnailFilename.Value = strThumbnailPath;
                }
                ScanOperations.FinalTE.SetProperty("TE_ThumbnailFilePath", ScanOperations.TheDestinationParams.ThumbnailFilename.Value);
            }
        }

        //---------------------------------
        // use this to perform action (call methods) upon exiting the state
        internal override void OnExiting(object sender, EventArgs e)
        {
            ScanOperations._bIsAfterFinalScan = true;
            ScanOperations._bPrescanNeeded = false;
            ScanOperations._bFinalScan = false;
            if (!ScanOperations._bSwitchToPrescanAfterFinalScan)
            {
                // Prescan data is kept only when the next step switches back to prescan.
                ScanOperations.ClearPrescanDatamanager();
            }
            if (null != ScanOperations.FinalTE)
            {
                ScanOperations.FinalTE.DataManager.EmptyDataManager();
                ScanOperations.FinalTE.DataManagerProgress.EmptyDataManager();
            }

            // The turbo-batch change flag is reset only for a task that started, had no unresolved
            // error, and ran on a scanner with fast batch support.
            if (!CommonOperationsVars._TaskNotStarted && !CommonOperationsVars._bUnresolvedError &&
                ScanOperations.TheScannerSpecs.FastBatchModeSupported)
            {
                ScanOperations.TurboBatchScanParameterChanged = false;
            }

            // Send Email Here
            if ( ShouldSendEmail() )
            {
                bool bCarryOn = true;
                // ShouldSendEmail has ruled out a scan that failed, was cancelled or never
                // started, so the file in SaveFileName has been written.
                var fileDetails = new FileInfo(ScanOperations.TheDestinationParams.SaveFileName);
                // Files above the preference limit need the user's consent; the file is deleted
                // afterwards whether or not it was sent.
                if ( fileDetails.Length > ScanOperations.GeneralOperations.ThePreferenceParams.LargeFileForEmailLimit.Value )
                {
                    bCarryOn = Events.FireAskUserToContinueSendingLargeEmail( fileDetails.Length );
                }

                if ( bCarryOn )
                {
                    Events.FireNotifySendEmail( ScanOperations.TheDestinationParams.SaveFileName );
                }

                // cleanup the file stored ready for email.
                File.Delete( ScanOperations.TheDestinationParams.SaveFileName );
            }
        }

        /// <summary>
        /// Allows e-mailing only for a started, error-free, uncancelled scan to a file with the
        /// e-mail destination. The SaveFileName check comes before FinalTE is read, so when FinalTE
        /// was null on entry the method returns false without touching it.
        /// </summary>
        private bool ShouldSendEmail()
        {
            if ( CommonOperationsVars._TaskNotStarted )
                return false;

            if ( string.IsNullOrEmpty( ScanOperations.TheDestinationParams.SaveFileName ) )
                return false;

            if ( CommonOperationsVars._bUnresolvedError )
                return false;

            if ( ScanOperations.FinalTE.TaskCanceled )
                return false;

            if ( ScanOperations.TheDestinationParams.Destination.Value != DESTINATIONS.FILE )
                return false;

            if ( ScanOperations.TheDestinationParams.FileDestination.Value != FILEDESTINATIONS.EMAIL )
                return false;

            return true;
        }

        #endregion

        #region state functions

        #endregion
    }
}
