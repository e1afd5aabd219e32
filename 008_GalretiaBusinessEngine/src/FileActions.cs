/*
 * Handles the file workflow's state machine actions: each handler is hooked to one transition
 * event of the shared state machine in the constructor and unhooked in Close. The handlers read
 * and change the state held in GalretiaFileOperations, namely the data manager of its FileTE,
 * CurrentlyLoadedFile, InputFileSpecs.CurrentFileName and the adjust, original and destination
 * parameter sets. Loading empties the data manager and builds the analysis stack, and the analyse
 * and save steps record the loaded file name and refresh the edit settings. The cancel, abort and
 * close steps undo a load to different depths, from emptying the data manager to resetting every
 * size and scan mode parameter. Close must be called to detach the handlers, since the state
 * machine's events hold references to this object.
 */
namespace Galretia.BusinessEngine
{
    using System;
    using System.Globalization;
    using System.IO;

    using CTXPROPERTYINTERFACESCOMPLib;

    /// <summary>
    /// State machine action callbacks for the file workflow: loading, analysing, final edit,
    /// closing and resetting the file state held in GalretiaFileOperations.
    /// </summary>
    internal class FileActions : StateActionBase
    {
        /// <summary>
        /// File state shared by every handler in this class; assigned once in the constructor and
        /// read on each transition.
        /// </summary>
        protected GalretiaFileOperations fileOperations;

        internal GalretiaGeneralOperations generalOperations;

        // --------------------------------------------------------------------
        // Constructor //
        // --------------------------------------------------------------------
        #region FileActions
        internal FileActions(GalretiaFileOperations thefileOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
            : base(commonOperationsVars, events)
        {
            #region Constructor code
            // Stored before the subscriptions below, because any handler fired later dereferences
            // it.
            this.fileOperations = thefileOperations;

            // Each transition event gets exactly one handler, and the same list is removed in
            // Close, so a handler added here needs a matching removal there.
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEditFromScanEmptyAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEditFromScanEmptyAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEmptyFromPrescanEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEmptyFromPrescanEditAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEmptyFromDetailEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEmptyFromDetailEditAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEmptyFromScanEmptyAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEmptyFromScanEmptyAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEditFromPrescanEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEditFromPrescanEditAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEditFromDetailEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEditFromDetailEditAction);

            // Callbacks associated with load file
            this.CommonOperationsVars.TheStateMachine.PrepareLoadFileFromFileEmptyAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareLoadFileFromFileEmptyAction);
            this.CommonOperationsVars.TheStateMachine.PrepareAnalyseFileAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareAnalyseFileAction);
            this.CommonOperationsVars.TheStateMachine.FinalizeFileLoadAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizeFileLoadAction);
            this.CommonOperationsVars.TheStateMachine.FinalizeFileLoadAfterCancelAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizeFileLoadAfterCancelAction);
            this.CommonOperationsVars.TheStateMachine.CleanUpFileLoadAfterCancelAction += new GalretiaStateMachine.ActionEventHandler(OnCleanUpFileLoadAfterCancelAction);

            // Callbacks associated with close file
            this.CommonOperationsVars.TheStateMachine.PrepareLoadFileFromFileEditAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareLoadFileFromFileEditAction);
            this.CommonOperationsVars.TheStateMachine.PrepareFinalFileEditAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareFinalFileEditAction);
            this.CommonOperationsVars.TheStateMachine.CloseFileFromFileEditAction += new GalretiaStateMachine.ActionEventHandler(OnCloseFileFromFileEditAction);

            // Callbacks associated with save result
            this.CommonOperationsVars.TheStateMachine.SaveResultAndAnalyseFileAction += new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndAnalyseFileAction);
            this.CommonOperationsVars.TheStateMachine.SaveResultAndPrepareFinalFileEditAction += new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndPrepareFinalFileEditAction);
            this.CommonOperationsVars.TheStateMachine.SaveResultAndEditFileAction += new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndEditFileAction);
            this.CommonOperationsVars.TheStateMachine.FinalizeFileAnalyseAfterCancelAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizeFileAnalyseAfterCancelAction);
            this.CommonOperationsVars.TheStateMachine.AbortAnalysingFileAction += new GalretiaStateMachine.ActionEventHandler(OnAbortAnalysingFileAction);

            // Callbacks associated with final file edit
            this.CommonOperationsVars.TheStateMachine.FinalizeFinalFileEditAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizeFinalFileEditAction);
            this.CommonOperationsVars.TheStateMachine.CleanUpFinalFileEditAfterTaskDoneAction += new GalretiaStateMachine.ActionEventHandler(OnCleanUpFinalFileEditAfterTaskDoneAction);
            this.CommonOperationsVars.TheStateMachine.CleanUpFinalFileEditAfterCancelAction += new GalretiaStateMachine.ActionEventHandler(OnCleanUpFinalFileEditAfterCancelAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEditFromSetEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEditFromSetEditAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEmptyFromSetEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEmptyFromSetEditAction);

            #endregion

        }
        #endregion

        // --------------------------------------------------------------------
        // Events //
        // --------------------------------------------------------------------
        #region Events

        internal override void Close()
        {
            // Removing a newly built delegate works because delegate equality compares target and
            // method, so each line detaches the handler added in the constructor; without it the
            // state machine keeps this object reachable and keeps calling it.
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEditFromScanEmptyAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEditFromScanEmptyAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEmptyFromPrescanEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEmptyFromPrescanEditAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEmptyFromDetailEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEmptyFromDetailEditAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEmptyFromScanEmptyAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEmptyFromScanEmptyAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEditFromPrescanEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEditFromPrescanEditAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEditFromDetailEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEditFromDetailEditAction);

            // Callbacks associated with load file
            this.CommonOperationsVars.TheStateMachine.PrepareLoadFileFromFileEmptyAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareLoadFileFromFileEmptyAction);
            this.CommonOperationsVars.TheStateMachine.PrepareAnalyseFileAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareAnalyseFileAction);
            this.CommonOperationsVars.TheStateMachine.FinalizeFileLoadAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizeFileLoadAction);
            this.CommonOperationsVars.TheStateMachine.FinalizeFileLoadAfterCancelAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizeFileLoadAfterCancelAction);
            this.CommonOperationsVars.TheStateMachine.CleanUpFileLoadAfterCancelAction -= new GalretiaStateMachine.ActionEventHandler(OnCleanUpFileLoadAfterCancelAction);

            // Callbacks associated with prepare final edit
            this.CommonOperationsVars.TheStateMachine.PrepareLoadFileFromFileEditAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareLoadFileFromFileEditAction);
            this.CommonOperationsVars.TheStateMachine.PrepareFinalFileEditAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareFinalFileEditAction);
            this.CommonOperationsVars.TheStateMachine.CloseFileFromFileEditAction -= new GalretiaStateMachine.ActionEventHandler(OnCloseFileFromFileEditAction);

            // Callbacks associated with save result
            this.CommonOperationsVars.TheStateMachine.SaveResultAndAnalyseFileAction -= new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndAnalyseFileAction);
            this.CommonOperationsVars.TheStateMachine.SaveResultAndPrepareFinalFileEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndPrepareFinalFileEditAction);
            this.CommonOperationsVars.TheStateMachine.SaveResultAndEditFileAction -= new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndEditFileAction);
            this.CommonOperationsVars.TheStateMachine.FinalizeFileAnalyseAfterCancelAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizeFileAnalyseAfterCancelAction);
            this.CommonOperationsVars.TheStateMachine.AbortAnalysingFileAction -= new GalretiaStateMachine.ActionEventHandler(OnAbortAnalysingFileAction);

            // Callbacks associated with final file edit
            this.CommonOperationsVars.TheStateMachine.FinalizeFinalFileEditAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizeFinalFileEditAction);
            this.CommonOperationsVars.TheStateMachine.CleanUpFinalFileEditAfterTaskDoneAction -= new GalretiaStateMachine.ActionEventHandler(OnCleanUpFinalFileEditAfterTaskDoneAction);
            this.CommonOperationsVars.TheStateMachine.CleanUpFinalFileEditAfterCancelAction -= new GalretiaStateMachine.ActionEventHandler(OnCleanUpFinalFileEditAfterCancelAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEditFromSetEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEditFromSetEditAction);
            this.CommonOperationsVars.TheStateMachine.SwitchToFileEmptyFromSetEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToFileEmptyFromSetEditAction);
        }

        /// <summary>
        /// Entering file edit from the scan side refreshes the edit settings and changes no other
        /// file state.
        /// </summary>
        protected void OnSwitchToFileEditFromScanEmptyAction(object[] args)
        {
            // Update TE for file parameters
            fileOperations.UpdateFileEditSettings();
        }


        /// <summary>
        /// Subscribed but empty, so this transition runs with no change to the file state; the
        /// other empty handlers behave the same way.
        /// </summary>
        protected void OnSwitchToFileEmptyFromPrescanEditAction(object[] args)
        {
        }

        protected void OnSwitchToFileEmptyFromDetailEditAction(object[] args)
        {
        }

        protected void OnSwitchToFileEmptyFromSetEditAction(object[] args)
        {
        }

        protected void OnSwitchToFileEditFromSetEditAction(object[] args)
        {
        }

        private void OnSwitchToFileEditFromPrescanEditAction(object[] args)
        {
            // Update Te zone file
            fileOperations.UpdateFileEditSettings();
        }

        private void OnSwitchToFileEditFromDetailEditAction(object[] args)
        {
            // Update Te zone file
            fileOperations.UpdateFileEditSettings();
        }

        /// <summary>
        /// Starts a load from the empty state: the data manager is emptied and the loaded name
        /// cleared before the analysis stack is built, so nothing from a previous file remains when
        /// analysis begins.
        /// </summary>
        private void OnPrepareLoadFileFromFileEmptyAction(object[] args)
        {
            // Clear DataManager
            fileOperations.FileTE.DataManager.EmptyDataManager();
            // Set to an empty string here, while the other clearing paths in this class set null.
            fileOperations.CurrentlyLoadedFile = "";

            // Add to the stack the analysis that must be done based on the selected parameters
            fileOperations.BuildFileAnalysisStack();

            // Need to reset gamma and backgound color values
            fileOperations.TheFileAdjustParams.Reset();

            // Synchronize scan mode and destination parameters
            bool history = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
            // History is turned off only around the scan mode copy and then restored to its
            // earlier value, so the copy is made with the flag off even when it was on.
            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;
            // Destination scan mode copies the adjust scan mode as it stands after Reset above, so
            // Reset must run first.
            fileOperations.TheDestinationParams.ScanMode.Value = fileOperations.TheFileAdjustParams.ScanMode.Value;
            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = history;
        }

        private void OnPrepareAnalyseFileAction(object[] args)
        {
            // The file name is recorded as loaded before UpdateFileEditSettings runs, so
            // CurrentlyLoadedFile already matches InputFileSpecs when the update happens.
            fileOperations.CurrentlyLoadedFile = fileOperations.InputFileSpecs.CurrentFileName;

            // Update TE for prescan
            fileOperations.UpdateFileEditSettings();
        }

        private void OnFinalizeFileLoadAction(object[] args)
        {
            // Completes a load by copying the input file name; unlike the analyse path, the edit
            // settings are not refreshed here.
            fileOperations.CurrentlyLoadedFile = fileOperations.InputFileSpecs.CurrentFileName;
        }

        /// <summary>
        /// Cancel after loading drops the loaded name and the data but keeps
        /// InputFileSpecs.CurrentFileName and every parameter value, unlike
        /// OnCleanUpFileLoadAfterCancelAction.
        /// </summary>
        private void OnFinalizeFileLoadAfterCancelAction(object[] args)
        {
            fileOperations.CurrentlyLoadedFile = null;

            // Unload/File not loadable, frees DM
            fileOperations.FileTE.DataManager.EmptyDataManager();
        }

        private void OnSwitchToFileEmptyFromScanEmptyAction(object[] args)
        {
        }

        /// <summary>
        /// Full reset after a cancelled load: loaded name, data manager content and input file name
        /// are cleared, then the parameters go back to defaults. OnAbortAnalysingFileAction repeats
        /// the same steps in the same order.
        /// </summary>
        private void OnCleanUpFileLoadAfterCancelAction(object[] args)
        {
            fileOperations.CurrentlyLoadedFile = null;

            // Unload/File not loadable, frees DM
            fileOperations.FileTE.DataManager.EmptyDataManager();

            // If no more file, then no more file name
            fileOperations.InputFileSpecs.CurrentFileName = null;

            // Resetting few parameters.....
            bool history = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
            // The parameter changes below are made with history off, and the earlier flag value is
            // restored before the notifications are forced.
            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

            fileOperations.TheFileAdjustParams.Reset();
            // Set after Reset, so the adjust scan mode ends as COLOR24BIT whatever Reset leaves in
            // it.
            fileOperations.TheFileAdjustParams.ScanMode.Value = SCANMODE.COLOR24BIT;

            fileOperations.TheDestinationParams.ScanMode.Value = SCANMODE.COLOR24BIT;

            // Original and output sizes go to 0 and output sizing switches to AUTOSIZE, so no size
            // from the dropped file carries over.
            fileOperations.TheOriginalParams.Width.Value = 0;
            fileOperations.TheOriginalParams.Length.Value = 0;

            fileOperations.TheDestinationParams.OutputWidth.Value = 0;
            fileOperations.TheDestinationParams.OutputLength.Value = 0;
            fileOperations.InputOutputSizePolicy.ChangeOutputSizeMethod(SIZEMETHOD.AUTOSIZE);

            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = history;

            // Notification is forced on all three parameter sets after history is restored, so
            // listeners are told of the reset values once the whole set is in place.
            fileOperations.TheFileAdjustParams.ForceNotifyParams();
            fileOperations.TheOriginalParams.ForceNotifyParams();
            fileOperations.TheDestinationParams.ForceNotifyParams();
        }

        /// <summary>
        /// Same steps as OnPrepareLoadFileFromFileEmptyAction, except that CurrentlyLoadedFile
        /// becomes null and the edit settings are refreshed at the end, since a file was open in
        /// edit.
        /// </summary>
        private void OnPrepareLoadFileFromFileEditAction(object[] args)
        {
            // Clear DataManager
            fileOperations.FileTE.DataManager.EmptyDataManager();
            fileOperations.CurrentlyLoadedFile = null;

            // Add to the stack the analysis that must be done based on the selected parameters
            fileOperations.BuildFileAnalysisStack();

            // Need to reset gamma and background color values
            fileOperations.TheFileAdjustParams.Reset();

            // Synchronize scan mode and destination parameters
            bool history = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;
            fileOperations.TheDestinationParams.ScanMode.Value = fileOperations.TheFileAdjustParams.ScanMode.Value;
            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = history;

            // Update TE for prescan
            fileOperations.UpdateFileEditSettings();
        }

        /// <summary>
        /// Marks final edit and checks the destination choice: FILE with FOLDER or EMAIL and
        /// PRINTER pass silently, FILE with any other file destination is only logged as an error,
        /// and any other destination throws ArgumentException.
        /// </summary>
        private void OnPrepareFinalFileEditAction(object[] args)
        {
            // Set final edit state
            fileOperations._bFinalFileEdit = true;

            DESTINATIONS destination = (DESTINATIONS)fileOperations.TheDestinationParams.Destination.Value;

            switch (destination)
            {
                case DESTINATIONS.FILE:
                    // The raw FileDestination value is cast, so a value outside the listed members
                    // reaches the default branch below and is logged.
                    FILEDESTINATIONS fileDestination = (FILEDESTINATIONS)fileOperations.TheDestinationParams.FileDestination.Value;

                    switch (fileDestination)
                    {
                        case FILEDESTINATIONS.FOLDER:
                        case FILEDESTINATIONS.EMAIL:
                            break;

                        default:
                            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Invalid file destination type ({0})",
                                                                                    fileOperations.TheDestinationParams.FileDestination.Value));
                            break;
                    }
                    break;

                default:
                    throw new ArgumentException("Unknown destination.");

                case DESTINATIONS.PRINTER:
                    break;

            }
        }

        /// <summary>
        /// Closing from edit clears the loaded name and the data manager but leaves
        /// InputFileSpecs.CurrentFileName and the parameters as they are.
        /// </summary>
        private void OnCloseFileFromFileEditAction(object[] args)
        {
            fileOperations.CurrentlyLoadedFile = null;
            // Unload/File not loadable, frees DM
            fileOperations.FileTE.DataManager.EmptyDataManager();
        }

        private void OnSaveResultAndAnalyseFileAction(object[] args)
        {
        }

        /// <summary>
        /// Both save-result handlers that continue editing record the input file as loaded first
        /// and then refresh the edit settings.
        /// </summary>
        private void OnSaveResultAndPrepareFinalFileEditAction(object[] args)
        {
            fileOperations.CurrentlyLoadedFile = fileOperations.InputFileSpecs.CurrentFileName;

            // Update TE for change format
            fileOperations.UpdateFileEditSettings();
        }

        private void OnSaveResultAndEditFileAction(object[] args)
        {
            fileOperations.CurrentlyLoadedFile = fileOperations.InputFileSpecs.CurrentFileName;

            // Update TE for prescan
            fileOperations.UpdateFileEditSettings();
        }

        /// <summary>
        /// After a cancelled analysis only the edit settings are refreshed; the loaded name and the
        /// data stay as they were.
        /// </summary>
        private void OnFinalizeFileAnalyseAfterCancelAction(object[] args)
        {
            // Set backup to current since no scan will be performed
            fileOperations.UpdateFileEditSettings();
        }

        /// <summary>
        /// Abort during analysis resets exactly as OnCleanUpFileLoadAfterCancelAction does: names
        /// cleared, data manager emptied, both scan modes set to COLOR24BIT, sizes set to 0, output
        /// sizing set to AUTOSIZE, then notifications forced.
        /// </summary>
        private void OnAbortAnalysingFileAction(object[] args)
        {
            fileOperations.CurrentlyLoadedFile = null;

            // Unload/File not loadable, frees DM
            fileOperations.FileTE.DataManager.EmptyDataManager();

            // If no more file, then no more file name
            fileOperations.InputFileSpecs.CurrentFileName = null;

            // Resetting few parameters.....
            bool history = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

            fileOperations.TheFileAdjustParams.Reset();
            fileOperations.TheFileAdjustParams.ScanMode.Value = SCANMODE.COLOR24BIT;

            fileOperations.TheDestinationParams.ScanMode.Value = SCANMODE.COLOR24BIT;

            fileOperations.TheOriginalParams.Width.Value = 0;
            fileOperations.TheOriginalParams.Length.Value = 0;

            fileOperations.TheDestinationParams.OutputWidth.Value = 0;
            fileOperations.TheDestinationParams.OutputLength.Value = 0;
            fileOperations.InputOutputSizePolicy.ChangeOutputSizeMethod(SIZEMETHOD.AUTOSIZE);

            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = history;

            fileOperations.TheFileAdjustParams.ForceNotifyParams();
            fileOperations.TheOriginalParams.ForceNotifyParams();
            fileOperations.TheDestinationParams.ForceNotifyParams();
        }

        private void OnFinalizeFinalFileEditAction(object[] args)
        {
            this.CheckThatSavedFileExists();
        }

        /// <summary>
        /// Fires NotifySavedFileMissing only when a save name is set and no file exists at that
        /// path; a null or empty name skips the check. Example: SaveFileName "out.tif" with no such
        /// file fires the event, while an existing file or an empty name fires nothing.
        /// </summary>
        private void CheckThatSavedFileExists()
        {
            if (!string.IsNullOrEmpty(this.fileOperations.TheDestinationParams.SaveFileName) &&
                !File.Exists(this.fileOperations.TheDestinationParams.SaveFileName))
            {
                this.Events.FireNotifySavedFileMissing();
            }
        }

        /// <summary>
        /// After the final edit task is done, the loaded name, data manager content and input file
        /// name are all cleared, while the parameters and SaveFileName are kept.
        /// </summary>
        private void OnCleanUpFinalFileEditAfterTaskDoneAction(object[] args)
        {
            fileOperations.CurrentlyLoadedFile = null;

            // Unload/File not loadable, frees DM
            fileOperations.FileTE.DataManager.EmptyDataManager();

            // If no more file, then no more file name
            fileOperations.InputFileSpecs.CurrentFileName = null;
        }

        /// <summary>
        /// The data manager is emptied only when HaveLoadedFile is false, so a file loaded before
        /// final edit remains in place after the cancel.
        /// </summary>
        private void OnCleanUpFinalFileEditAfterCancelAction(object[] args)
        {
            // This event is triggered on cancel leaving final file edit state

            if (!fileOperations.HaveLoadedFile)
            {
                // Unload/File not loadable, frees DM
                fileOperations.FileTE.DataManager.EmptyDataManager();
            }

            // The file named in SaveFileName is deleted while the name is still set; clearing it
            // on the next line first would lose the path.
            GalretiaFileUtility.DeleteFile(fileOperations.TheDestinationParams.SaveFileName);

            fileOperations.TheDestinationParams.SaveFileName = null;
        }


        #endregion
    }
}
