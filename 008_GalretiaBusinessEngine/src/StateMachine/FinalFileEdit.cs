/*
 * Starts the final output task of the file workflow when the final-file-edit state is entered and
 * tidies up when the state is left. Entry picks one of four tasks from the destination and from
 * whether a file is loaded. It then configures either file output (name, colour depth, format,
 * embedded profile, thumbnail) or printer output (preset, job name, quality, copies, paper
 * source), turns final edit on, refreshes the edit settings and starts the task asynchronously on
 * FileTE. A missing engine, an unknown destination, an empty file name, a declined printer choice,
 * a failed settings update or a failed spooler check each cancel the final operation and return
 * without starting a task. Exit empties the progress data manager and clears the
 * changed-since-save flag unless the task was cancelled.
 */
namespace Galretia.BusinessEngine.StateMachine
{
    using System;
    using System.Globalization;
    using System.IO;

    using QuaveBex;

    using GalretiaLog;

    using Galretia.BusinessEngine.TaskEngineWrapper;

    using CTXPROPERTYINTERFACESCOMPLib;

    class FinalFileEdit : FileStateHandlerBase
    {
        // --------------------------------------------------------------------
        // Constructor //
        // --------------------------------------------------------------------
        #region Constructor

        internal FinalFileEdit(GalretiaFileOperations fileOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
            : base(fileOperations, commonOperationsVars, events)
        {
            this.CommonOperationsVars.TheStateMachine.EnteringFinalFileEdit += new EventHandler(this.OnEntering);
            this.CommonOperationsVars.TheStateMachine.ExitingFinalFileEdit += new EventHandler(this.OnExiting);
        }

        #endregion

        // --------------------------------------------------------------------
        // Events //
        // --------------------------------------------------------------------
        #region Events //

        internal override void Close()
        {
            this.CommonOperationsVars.TheStateMachine.EnteringFinalFileEdit -= new EventHandler(this.OnEntering);
            this.CommonOperationsVars.TheStateMachine.ExitingFinalFileEdit -= new EventHandler(this.OnExiting);
        }

        internal override void OnEntering(object sender, EventArgs e)
        {
            this.CommonOperationsVars._TaskNotStarted = false;
            this.CommonOperationsVars._inStateGroup = StateGroup.StateGroupFile;
            // SaveFileName is cleared on every entry, so only a name chosen in this run is kept;
            // it is set again below only for file output.
            this.FileOperations.TheDestinationParams.SaveFileName = null;

            // Checked before anything else reads FileTE; a null engine cancels before the
            // destination is looked at.
            if (this.FileOperations.FileTE == null)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, "FileTE == null");
                this.CancelFinalOperation();
                return;
            }

            TaskEngine.Task nextTask = TaskEngine.Task.None;

            // A loaded file is written from the data manager, otherwise the input file is
            // processed directly. Example: PRINTER with HaveLoadedFile false gives FileToPrinter,
            // and FILE with FOLDER and a loaded file gives DataManagerToFile.
            DESTINATIONS destination = (DESTINATIONS)this.FileOperations.TheDestinationParams.Destination.Value;

            switch (destination)
            {
                case DESTINATIONS.FILE:

                    FILEDESTINATIONS fileDestination = (FILEDESTINATIONS)this.FileOperations.TheDestinationParams.FileDestination.Value;

                    switch (fileDestination)
                    {
                        case FILEDESTINATIONS.FOLDER:
                        case FILEDESTINATIONS.EMAIL:

                            if (this.FileOperations.HaveLoadedFile)
                            {
                                nextTask = TaskEngine.Task.DataManagerToFile;
                            }
                            else
                            {
                                nextTask = TaskEngine.Task.FileToFile;
                            }

                            break;

                        // An unknown file destination is logged but still handled as file output,
                        // unlike an unknown destination, which cancels.
                        default:
                            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Invalid file destination type ({0})",
                                                                                    this.FileOperations.TheDestinationParams.FileDestination.Value));
                            if (this.FileOperations.HaveLoadedFile)
                            {
                                nextTask = TaskEngine.Task.DataManagerToFile;
                            }
                            else
                            {
                                nextTask = TaskEngine.Task.FileToFile;
                            }
                            break;
                    }
                    break;

                case DESTINATIONS.PRINTER:
                    if (this.FileOperations.HaveLoadedFile)
                    {
                        nextTask = TaskEngine.Task.DataManagerToPrinter;
                    }
                    else
                    {
                        nextTask = TaskEngine.Task.FileToPrinter;
                    }
                    break;

                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Invalid destination ({0})",
                                                                            this.FileOperations.TheDestinationParams.Destination.Value));
                    this.CancelFinalOperation();
                    return;
            }

            // Stays null on the printer path; it is only read by the free space check, which runs
            // on the file path.
            string filename = null;

            switch (nextTask)
            {
                case TaskEngine.Task.FileToFile:
                case TaskEngine.Task.DataManagerToFile:
                    // A null or empty name from SetupFinalFilename cancels before any write
                    // property is set on the engine.
                    filename = SetupFinalFilename(this.FileOperations, false);

                    if (string.IsNullOrEmpty(filename))
                    {
                        this.CancelFinalOperation();
                        return;
                    }

                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.DEBUG, "File2File: " + filename);

                    // Scan modes not listed here leave IMG_IO_W_ColorDepth at whatever value the
                    // engine already holds.
                    switch (this.FileOperations.TheFileAdjustParams.ScanMode.Value)
                    {
                        case SCANMODE.BWTHRESHOLD:
                        case SCANMODE.BWADAPTIVE:
                            this.FileOperations.FileTE.SetProperty("IMG_IO_W_ColorDepth", "B/W");
                            break;

                        case SCANMODE.GRAYTONE:
                            this.FileOperations.FileTE.SetProperty("IMG_IO_W_ColorDepth", "Gray");
                            break;

                        case SCANMODE.COLORINDEXED:
                            this.FileOperations.FileTE.SetProperty("IMG_IO_W_ColorDepth", "8bitIdx");
                            break;

                        case SCANMODE.COLOR24BIT:
                            this.FileOperations.FileTE.SetProperty("IMG_IO_W_ColorDepth", "Color");
                            break;
                    }

                    this.FileOperations.FileTE.SetProperty("IMG_IO_W_Format", this.FileOperations.TheDestinationParams.FileFormat.Value);
                    this.FileOperations.FileTE.SetProperty("IMG_IO_W_FileName", filename);

                    // Save to file => keep track of the filename
                    if (destination == DESTINATIONS.FILE)
                    {
                        this.FileOperations.TheDestinationParams.SaveFileName = filename;
                    }

                    // If embedded icc available, set the correct icc
                    if (this.FileOperations.FileTE.IsPropertySupported("IMG_IO_W_EMBEDDED_ICC"))
                    {
                        // The embedded profile is resolved and set only when the engine reports
                        // support for that property.
                        string EmbeddedIccFilename = GalretiaColorManagementInputIcc.GetFileName(FileOperations.TheDestinationParams.FileIccFile.Value);
                        this.FileOperations.FileTE.SetProperty("IMG_IO_W_EMBEDDED_ICC", EmbeddedIccFilename);
                    }

                    this.SetupThumbnailInfo(filename);
                    break;

                case TaskEngine.Task.FileToPrinter:
                case TaskEngine.Task.DataManagerToPrinter:
                    // Check printer

                    // Check if printer provided by user
                    string printerName = this.FileOperations.TheDestinationParams.PrinterName.Value;

                    // A null or empty printer name asks the user: a false reply cancels, and a
                    // true reply re-reads PrinterName because the event may have changed it.
                    if (printerName == null || printerName.Length < 1)
                    {
                        // No printer selected, fire event to user
                        if (!this.Events.FireAskUserToSelectPrinterOrCancel(printerName))
                        {
                            this.CancelFinalOperation();

                            return;
                        }

                        printerName = this.FileOperations.TheDestinationParams.PrinterName.Value;
                    }

                    this.FileOperations.PrinterSpecs.LoadPrinterPreset(printerName);

                    // Job name
                    string filenameNoPath = Path.GetFileName(this.FileOperations.InputFileSpecs.CurrentFileName);

                    // The job name is the application name and " - " followed by the input file
                    // name without its path; with no application name only the file name is used.
                    // Example: application "App" and input "C:\in\scan.tif" give "App - scan.tif".
                    string leading = string.IsNullOrEmpty(IxnoRelSettings.ApplicationName) ? "" :
                                                              IxnoRelSettings.ApplicationName + " - ";

                    if (this.FileOperations.FileTE.IsPropertySupported("IMG_IO_P_JobName"))
                    {
                        this.FileOperations.FileTE.SetProperty("IMG_IO_P_JobName", leading + filenameNoPath);
                    }

                    // Quality
                    if (this.FileOperations.PrinterSpecs.IsQualitySupported)
                    {
                        // Quality and paper source are copied only when the loaded preset reports
                        // support for them, while the copy count is always set.
                        this.FileOperations.PrinterSpecs.Quality = this.FileOperations.TheDestinationParams.PrintQuality.ValueLocalized;
                    }

                    // Copies
                    this.FileOperations.PrinterSpecs.Copies = this.FileOperations.TheDestinationParams.NumPrintCopies.Value;

                    // Paper source
                    if (this.FileOperations.PrinterSpecs.IsPaperSourceSupported)
                    {
                        this.FileOperations.PrinterSpecs.PaperSource = this.FileOperations.TheDestinationParams.PrintPaperSource.ValueLocalized;
                    }
                    break;
            }

            // Turn on final edit
            this.FileOperations._bFinalFileEdit = true;

            // Update task engine for final edit work
            GalretiaError.ErrorCodesIxnoRel ret = this.FileOperations.UpdateFileEditSettings();

            // Final edit was switched on before UpdateFileEditSettings; any result other than
            // IXNOREL_OK reports the error, cancels and switches final edit back off.
            if (ret != GalretiaError.ErrorCodesIxnoRel.IXNOREL_OK)
            {
                // Should not occur
                this.NotifyErrorMessageAndCancelFinalOperation(ret);
                this.FileOperations._bFinalFileEdit = false;
                return;
            }

            if (nextTask == TaskEngine.Task.FileToFile || nextTask == TaskEngine.Task.DataManagerToFile)
            {
                // Validate the available disk space
                if (GalretiaFileUtility.FreeSpace(filename) < this.CommonOperationsVars.ExpectedTotalBytes)
                {
                }
            }
            else if (nextTask == TaskEngine.Task.FileToPrinter || nextTask == TaskEngine.Task.DataManagerToPrinter)
            {
                // Validate the printer queue
                if (!this.CheckPrinterSpooler())
                {
                    // A failed spooler check cancels on the printer path only; the file path goes
                    // on to start the task.
                    this.CancelFinalOperation();
                    return;
                }
            }

            // Go for change operation
            this.FileOperations.FileTE.DoTaskAsync(nextTask);
        }

        /// <summary>
        /// Tells the engine whether to make thumbnails, and when enabled also sets the width and a
        /// path. The proposed name is the output name plus "-thumb.jpg", so "out.tif" gives
        /// "out.tif-thumb.jpg"; it is stored only if the user accepts it, otherwise the existing
        /// ThumbnailFilename value is sent to the engine.
        /// </summary>
        private void SetupThumbnailInfo(string filename)
        {
            this.FileOperations.FileTE.SetProperty("TE_MakeThumbnails", this.FileOperations.TheDestinationParams.ThumbnailFileActivated.Value);

            if (this.FileOperations.TheDestinationParams.ThumbnailFileActivated.Value)
            {
                this.FileOperations.FileTE.SetProperty("TE_ThumbnailWidth", this.FileOperations.TheDestinationParams.ThumbnailWidth.Value);

                string hypotheticalThumbnailFilename = filename + "-thumb.jpg";

                if (this.Events.FireAskUserToValidateOrChangeThumbnailFilename(hypotheticalThumbnailFilename))
                {
                    this.FileOperations.TheDestinationParams.ThumbnailFilename.Value = hypotheticalThumbnailFilename;
                }

                this.FileOperations.FileTE.SetProperty("TE_ThumbnailFilePath", this.FileOperations.TheDestinationParams.ThumbnailFilename.Value);
            }
        }

        internal override void OnExiting(object sender, EventArgs e)
        {
            // The progress data manager is emptied on every exit; the changed-since-save flag is
            // cleared only when the task was not cancelled, so after a cancelled save the
            // parameters still count as changed.
            this.FileOperations.FileTE.DataManagerProgress.EmptyDataManager();

            if (!this.FileOperations.FileTE.TaskCanceled)
            {
                this.FileOperations.FileParameterChangedSinceLastSave = false;
            }
        }

        #endregion
    }
}
