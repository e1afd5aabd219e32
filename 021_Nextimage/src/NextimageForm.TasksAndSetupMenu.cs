/*
 * Runs the main form's task actions: cancelling multipage documents or set copies, checking and
 * starting scan, preview, print and save, and building and handling the system menu. The public
 * entry points StartScan, StartScanInPreviewMode, Print and Save each call a Handle*ButtonClick
 * method. That method runs the validators and then calls Import or Export. Those two set the
 * current destination with history recording paused, then queue an Import or Export event on the
 * business engine's state machine. When a handler returns false, its entry point refreshes the
 * buttons through SetButtons. InitializeMenuItems shows or hides menu items by embedded OS and
 * free-edition UI; the click handlers open dialogs, start external programs, or set an exit code
 * and close the form.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using IxroRo;
using IxroRo.Helpers;
using IxroRo.MessageBox;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using CtxLog;
using VelnoTia;
using JalreTix;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;
using Nextimage.Dialogs.StitchingWizard;
using ProductInformation = IxnoRel.Features.ProductInformation;
using Galretia.SetupPanel.Dialogs;
using ContinuousScanning = Nextimage.Helpers.ContinuousScanning;
using Nextimage.Dialogs;
using Nextimage.Helpers;

namespace Nextimage
{
    public partial class NextimageForm : System.Windows.Forms.Form
    {
		/// <summary>
		/// Cancels a task-engine multipage document or its current page. The dialog is filled with
		/// book-scan, open-document and open-page state and the page count, and its Result picks
		/// what is closed.
		/// </summary>
		private void ActionPanelHandlerCancelMultiPage(object sender, EventArgs args)
		{
			using (CancelMultipageDialog dialog = new CancelMultipageDialog())
			{
				dialog.IsBookScanning = ScanOperations.ShouldOutputBook;
				dialog.DocumentOpen = BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
				dialog.PageOpen = ScanOperations.HaveImportedScan;
				dialog.PageCount = BusinessEngine.Instance.TaskEngine.PageCount;

				// During a remote session no dialog is shown and the result is forced to Document,
				// so the whole document is closed without asking.
				if (Remote.CurrentState != RemoteHandler.StateType.None)
				{
					dialog.Result = CancelMultipageDialog.ResultType.Document;
				}
				else
				{
					dialog.ShowDialog();
				}
				// Any result other than Page or Document, such as a dismissed dialog, closes
				// nothing and only reaches the button refresh below.
				switch (dialog.Result)
				{
					case CancelMultipageDialog.ResultType.Page:
						// ContinueWith makes the Close event wait until the ClosePage task has
						// finished. The continuation runs however that task ended.
						BusinessEngine.Instance.TaskEngine.ClosePage(true).ContinueWith(x =>
						{
							BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
						});
						break;
					case CancelMultipageDialog.ResultType.Document:
						BusinessEngine.Instance.TaskEngine.CloseDocument(true).ContinueWith(x =>
						{
							ScanOperations.CloseBookSession();
							// PageOpen was set before closing started, so this branch depends on
							// whether a page was open at cancel time, not after CloseDocument.
							if (dialog.PageOpen)
							{
								BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
							}
							else
							{
								MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
							}
						});
						break;
				}
				// Runs right after the close tasks are started, not after they finish, and for
				// every result, including when nothing was cancelled.
				ActionPanelHandler.ActionPanelViewModel.ShowButtons(ActionPanelHandler.ActionMode.Value);
				ActionPanelHandler.EnableButtons();
			}
		}

		/// <summary>
		/// Same dialog flow as ActionPanelHandlerCancelMultiPage, but for set copies through
		/// SetHandler. The cancel calls here are made directly rather than through a continuation,
		/// and no state-machine Close event is queued.
		/// </summary>
		private void ActionPanelHandler_CancelSetCopy(object sender, EventArgs e)
		{
			using (CancelMultipageDialog dialog = new CancelMultipageDialog())
			{
				// Read once before cancelling, so both branches close the book session according
				// to the state at the moment of cancelling.
				var isBookScanning = ScanOperations.ShouldOutputBook;
				dialog.IsBookScanning = isBookScanning;
				dialog.DocumentOpen = BusinessEngine.Instance.SetHandler.IsOpen;
				dialog.PageOpen = ScanOperations.HaveImportedScan;
				dialog.PageCount = BusinessEngine.Instance.SetHandler.Count;

				if (Remote.CurrentState != RemoteHandler.StateType.None)
				{
					dialog.Result = CancelMultipageDialog.ResultType.Document;
				}
				else
				{
					dialog.ShowDialog();
				}

				switch (dialog.Result)
				{
					case CancelMultipageDialog.ResultType.Page:
						BusinessEngine.Instance.SetHandler.CancelPage();

						if (isBookScanning)
						{
							ScanOperations.CloseBookSession();
						}
						break;
					case CancelMultipageDialog.ResultType.Document:
						BusinessEngine.Instance.SetHandler.CancelDocument();

						// Only when no page was open is the GUI put back to ScanEmpty; otherwise
						// the GUI state is left alone.
						if (!dialog.PageOpen)
						{
							MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
						}

						if (isBookScanning)
						{
							ScanOperations.CloseBookSession();
						}

						break;
				}
				ActionPanelHandler.ActionPanelViewModel.ShowButtons(ActionPanelHandler.ActionMode.Value);
				ActionPanelHandler.EnableButtons();
			}
		}
		
        private void CreateImageCleanHandler()
        {
            // StartScan calls StartListeningToScan on this handler, so it must exist before any
            // scan is started.
            imageClearHandler = new ImageClearHandler(this);
        }


        private void CreateLedControlHandler()
        {
            // StartScan sets LedOn on this handler and InitializeMenuItems initialises it, so it
            // must be created before either runs.
            ledControlHandler = new LedControlHandler();
        }

        /// <summary>
        /// Returns false when the current tab's settings do not allow a scan or copy to start; any
        /// error dialogs are shown by the validators themselves. An unknown tab function throws.
        /// </summary>
        bool ValidateImportOperation()
        {
			// The second argument is the negation of Twain.Enabled, so the tab function is
			// resolved with TWAIN turned off when Twain.Enabled is true.
			switch (TaskTab.GetTabFunction(MainProvider.StateMachineProperties.Mode, !Twain.Enabled))
			{
				case TaskTab.Function.Scan:
				case TaskTab.Function.Twain:
				case TaskTab.Function.File:
					// Scan, Twain and File tabs in scan mode run setup validation first, then the
					// email readiness test, and that test only when SMTP is allowed. In copy mode
					// the edition must allow copy tasks and the print validation must pass.
					if (MainProvider.StateMachineProperties.IsScanMode && !SetupPanel.Validate(ValidateOperation.Scan))
					{
						return false;
					}
					else if (MainProvider.StateMachineProperties.IsScanMode &&
					         ProductInformation.AllowSmtp() &&
					         !TestScanToEmailIsReady())
					{
						return false;
					}
					else if (!MainProvider.StateMachineProperties.IsScanMode)
					{
						if (!ProductInformation.AllowCopyTask())
						{
							IxroRo.MessageBox.MessageBox.ShowDialog(
								this,
								Nextimage.Properties.Resources.EditionErrorCopyTaskDialogText,
								Nextimage.Properties.Resources.EditionErrorDialogTitle,
								MessageBoxButtons.OK, MessageBoxIcon.Asterisk
							);
							return false;
						}
						if (!SetupPanel.Validate(ValidateOperation.Print))
						{
							return false;
						}
					}
					return true;

				case TaskTab.Function.ScanFree:
				case TaskTab.Function.TwainFree:
					// Free-edition tabs check only the free panel's child controls. When
					// ScanOperations is null the check is skipped and validation passes.
					if (null != ScanOperations && !freePanel.ValidateChildren())
					{
						return false;
					}
					return true;

				case TaskTab.Function.Undefined:
					// Undefined passes without any checks.
					return true;

				default:
					throw new ArgumentOutOfRangeException();
			}
        }

        /// <summary>
        /// Handles preview only tasks.
        /// </summary>
        /// <returns>Returns true when the preview scan was started, and false when it was not (the buttons then need to be updated).</returns>
        private bool HandlePreviewButtonClick()
        {
            if (!SetupPanel.Validate(ValidateOperation.Preview))
            {
                return false;
            }
            // A preview imports to memory. Import can still return false when the engine is busy,
            // and the caller then refreshes the buttons.
            return Import(DestinationType.Memory);
        }

        /// <summary>
        /// Checks if changes exist since the last save, and opens a dialog if true.
        /// </summary>
        /// <returns>True if no unsaved changes OR the user has provided permission to scan instead.</returns>
        private bool CheckUnsavedChanges()
        {
            // No prompt is needed when no image is available, when TWAIN is on, in File mode with
            // no parameter changes and no unsaved multipage changes, or in other modes with no
            // scan parameter changes. For example, in Scan mode with an image shown and scan
            // parameters changed since the last save, the check falls through.
            if (false == MainProvider.ImageAvailable ||
                Twain.Enabled ||
                (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File &&
                 BusinessEngine.Instance.FileOperations.ParameterChangedSinceLastSave == false &&
                 BusinessEngine.Instance.MultipageController.HasUnsavedChanges() == false) ||

                (MainProvider.StateMachineProperties.Mode != TaskTab.Visible.File &&
                 ScanOperations.ParameterChangedSinceLastSave == false))
            {
                return true;
            }

            // Remote sessions never prompt, so unsaved changes are discarded without asking.
            if (Remote.CurrentState != RemoteHandler.StateType.None)
            {
                return true;
            }

            return StopOrContinueBatchScanning();
        }

        private bool StopOrContinueBatchScanning()
        {
            // Scanner progress is paused while the dialog is open and resumed after any answer.
            ContinuousScanning.PauseScannerProgress = true;
            var dialog = new IxroRo.MessageBox.MessageBox(AppMode.TouchMode)
            {
                Description = Nextimage.Properties.Resources.ImageUnSavedChanges,
                Title = Nextimage.Properties.Resources.ImageUnSavedChangesTitle,
                Buttons = MessageBoxButtons.OKCancel
            };
            dialog.SetStatus(MessageBoxIcon.None);
            // The first button is relabelled Ignore, so answering OK means going ahead and
            // dropping the unsaved changes.
            dialog.SetButtonText(0, Nextimage.Properties.Resources.Ignore);

            dialog.ShowDialog(this.Handle);
            // Cancel also turns off continuous scanning, which stops a running batch. Any result
            // other than OK returns false, but only Cancel disables continuous scanning.
            if (DialogResult.Cancel == dialog.Result)
            {
                ContinuousScanning.Enabled = false;
            }
            ContinuousScanning.PauseScannerProgress = false;
            return dialog.Result == DialogResult.OK;

		}


        /// <summary>
        ///     Should be called when the client wants to start a scan as if a user clicked the Preview Button.
        /// </summary>
        public void StartScanInPreviewMode()
        {
            if (false == (ActionPanelHandler.PreviewMode.Value || ActionPanelHandler.SetMode.Value))
            {
                // Only scan when preview mode or set mode is on.
                return;
            }

            // True means the preview import was queued; buttons are refreshed only when it was
            // not.
            if (HandlePreviewButtonClick())
            {
                return;
            }

			SetButtons(MainProvider.StateMachineProperties);
        }

        /// <summary>
        ///     Should be called when the client wants to start a scan as if a user clicked the Scan Button.
        /// </summary>
        public void StartScan()
        {
            // The LED is switched off and the clear handler starts listening before the readiness
            // check, so both happen even when no scan follows.
            ledControlHandler.LedOn = false;
            imageClearHandler.StartListeningToScan();

            if(!IsReadyToStartScan(MainProvider.StateMachineProperties.Mode, Twain.Enabled))
            {
                return;
            }

            if (HandleScanButtonClick())
            {
                return;
            }

            SetButtons(MainProvider.StateMachineProperties);
         }

        private DestinationType GetScanDestination()
        {
            // TWAIN overrides the mode. Copy maps to Printer, and Scan maps to File when the
            // destination is a folder and to Email otherwise. File mode has no case here, so it is
            // logged as invalid and gives None, unlike GetUpdateDestination.
            if (Twain.Enabled)
            {
                return DestinationType.Twain;
            }

            switch (MainProvider.StateMachineProperties.Mode)
            {
                case TaskTab.Visible.Copy:
                    return DestinationType.Printer;

                case TaskTab.Visible.Scan:
                    if (ScanOperations.DestinationSettings.FileDestination.Value == FileDestinationType.FOLDER)
                    {
                        return DestinationType.File;
                    }
                    return DestinationType.Email;
            }
            Log.WriteLine(Log.Level.Error, $"Invalid mode ({MainProvider.StateMachineProperties.Mode})");
            return DestinationType.None;
        }

        private DestinationType GetUpdateDestination()
        {
            // Same mapping as GetScanDestination, except that File mode maps to File, so saving
            // works from the File tab.
            if (Twain.Enabled)
            {
                return DestinationType.Twain;
            }
            switch (MainProvider.StateMachineProperties.Mode)
            {
                case TaskTab.Visible.File:
                    return DestinationType.File;

                case TaskTab.Visible.Copy:
                    return DestinationType.Printer;

                case TaskTab.Visible.Scan:
                    if (ScanOperations.DestinationSettings.FileDestination.Value == FileDestinationType.FOLDER)
                    {
                        return DestinationType.File;
                    }
                    return DestinationType.Email;
            }
            Log.WriteLine(Log.Level.Error, $"Invalid mode ({MainProvider.StateMachineProperties.Mode})");
            return DestinationType.None;
        }

		/// <summary>
		/// Steps run in this order: import validation, unsaved-changes prompt, registration dialog,
		/// a wizard that is already open, history button, stitching check, destination, printer
		/// media check, Import. Each false return makes the caller refresh the buttons.
		/// </summary>
		private bool HandleScanButtonClick()
        {
            if (false == ValidateImportOperation())
            {
                return false;
            }

            if (false == CheckUnsavedChanges())
            {
                return false;
            }

            // Shown before the open-wizard check, so it can appear even when the wizard takes the
            // scan.
            ShowProductRegistrationDialogIfNeeded(false, false);

            // An open stitching wizard handles the scan itself. Returning false here makes the
            // caller refresh the buttons.
            if (stitchingWizard != null && stitchingWizard.IsDisposed == false)
            {
                stitchingWizard.Scan();
                return false;
            }

            HistoryButtonShow(true);

            // Recomputed on every click and stored on ScanOperations, so stitching state never
            // carries over from an earlier scan.
            ScanOperations.StitchingRequired = IsStitchingRequired(ScanOperations);
            if (true == ScanOperations.StitchingRequired)
            {
                // Stitching and book mode cannot be combined: the user is warned and nothing is
                // imported.
                if(ActionPanelHandler.ActionStateViewModel.BookMode.Value)
                {
                    IxroRo.MessageBox.MessageBox.ShowDialog(
                        this,
                        Nextimage.Properties.Resources.BookModeWarningText,
                        Nextimage.Properties.Resources.BookModeWarningTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation
                    );
                    return false;
                }
                // After the using block the field still holds the disposed wizard, which is why
                // the earlier check tests IsDisposed as well as null.
                using (stitchingWizard = new StitchingWizard())
                {
                    ControlHelper.ScaleFont(stitchingWizard);
                    DialogResult result = stitchingWizard.ShowDialog();
                    // Buttons are re-enabled as soon as the wizard closes, whatever the result;
                    // any result other than OK cancels the scan.
                    ActionPanelHandler.EnableButtons(ExportingMultipageFile);
                    if (result != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }

            var scanDestination = GetScanDestination();
            switch (scanDestination)
            {
                case DestinationType.None:
                    // Should never happen (means a mode without a known destination)
                    return false;

                case DestinationType.Printer:
                    var isFileMode = MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File; // If mode is FileOperations else it is Copy (for the time being)

                    // For copies, the colour management and media settings must match the printer
                    // control. A mismatch stops the scan.
                    if (false == SetupPanel.GetPrinterControl(isFileMode).CheckClcAndMediaMatching(this))
                    {
                        return false;
                    }
                    break;
            }

            return Import(scanDestination);
        }

        /// <summary>
        ///     Tells if this scanner supports stitching and if the image can actually be stitched. Does not consider any other features.
        /// </summary>
        public bool IsStitchingPossible(GalretiaScanOperations so)
        {
            // Support (stitching can only be done) if
            //  - flatbed (plustek)
            if(so.ScannerPropertyInterface.ScannerType!=ScannerType.Flatbed)
            {
                // Only flatbed scanners can stitch; any other scanner type returns false before
                // the width is compared.
                return false;
            }
            // and
            //  - scan width exceeds scanner width
            return so.OriginalSettingsScan.Width.Value > so.ScannerPropertyInterface.MaxWidth;
        }

        /// <summary>
        ///     Tells if this scanner supports stitching, if the image can actually be stitched (width exceeds scanner capabilities) and that the size method is such that stitching is possible.
        /// </summary>
        private bool IsStitchingRequired(GalretiaScanOperations so)
        {
            // Needs both a flatbed scanner and a width over the maximum. For example, a requested
            // width of 1000 against a MaxWidth of 900 passes, while equal widths do not.
            if (false == IsStitchingPossible(so))
            {
                return false;
            }
            // Stitching is only done with a custom paper size
            switch (so.OriginalSettingsScan.SizeMethod.Value)
            {
                case SizeMethodType.MANUAL:
                    // Only a manual size method leads to stitching.
                    return true;

                case SizeMethodType.AUTOSIZE:
                    //inform user that the feature combination can not be supported
                    string message = Nextimage.Properties.Resources.ScanButtonClick_FeatureCombinationNotPossible_Message;
                    IxroRo.MessageBox.MessageBox.ShowDialog(this, message,
                                                   Nextimage.Properties.Resources.ScanButtonClick_FeatureCombinationNotPossible_Caption,
                                                   MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;

                default:
                    // Other size methods give no stitching and no message.
                    return false;
            }
        }

        /// <summary>
        ///     Does the common part of starting a scan. Note: stitching wizard is handled by calling task.
        /// </summary>
        private bool Import(DestinationType destination)
        {
            // A busy engine leaves every setting untouched and reports failure.
            if (CheckBusyState())
            {
                return false;
            }

            // Auto update is switched off while the destination and batch counters change and
            // switched back on once the Import event is queued.
            SetAutoUpdateState(false);
            // History recording is paused so that changing the destination is not recorded as a
            // history entry, then resumed right away.
            history.AddNextToHistory = false;
            MainProvider.ParamsDestinationCurrent.Destination = destination;
            history.AddNextToHistory = true;
            if (ActionPanelHandler.BatchMode.Value)
            {
                ContinuousScanning.Method = ContinuousScanning.MethodType.Batch;
                bool multipageOrSetScan = MainProvider.StateMachineProperties.Mode == TaskTab.Visible.Scan && GeneralOperations.PreferenceSettings.MultipageOrSetMode.Value;
                // A batch continues only when continuous scanning is on, the file destination has
                // not changed, no remote rescan is pending, and this is not a multipage or set
                // scan in Scan mode. In that case the last save's file names are added to the
                // counter: BatchCount 5 with 3 saved names becomes 8. Otherwise a new batch
                // starts, with the count reset and the accounting prompt due again.
                if (ContinuousScanning.Enabled && !ScanOperations.HasFileDestinationChanged && !GeneralOperations.RemoteHandler.ShouldRescan && !multipageOrSetScan)
                {
                    PathCounterTag.BatchCount += ScanOperations.DestinationSettings.SaveFileNames.Count;
                }
                else
                {
                    GeneralOperations.AccountingSettings.HasPromptedForAccountingInformationInThisBatch = false;
                    PathCounterTag.ResetBatchCount();
                }
            }
            // Continuous scanning is cleared on every import, so the next import continues the
            // batch only if it has been enabled again in between.
            ContinuousScanning.Enabled = false;
            // The scan itself runs from the state machine. True only means the Import event was
            // queued, not that scanning succeeded.
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Import);
            SetAutoUpdateState(true);
            return true;
        }

        private bool ValidateExportOperation(bool print)
        {
            // Each mode runs its own checks: Copy needs copy-task permission and print validation,
            // Scan needs save-file validation, and File checks colour management before print or
            // save validation. Any other mode passes.
            switch (MainProvider.StateMachineProperties.Mode)
            {
                case TaskTab.Visible.Copy:
                    {
                        if (!ProductInformation.AllowCopyTask())
                        {
                            IxroRo.MessageBox.MessageBox.ShowDialog(
                                this,
                                Nextimage.Properties.Resources.EditionErrorCopyTaskDialogText,
                                Nextimage.Properties.Resources.EditionErrorDialogTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk
                            );
                            return false;
                        }
                        if (!SetupPanel.Validate(ValidateOperation.Print))
                        {
                            return false;
                        }
                        break;
                    }
                case TaskTab.Visible.Scan:
                    {
                        if (!SetupPanel.Validate(ValidateOperation.SaveFile))
                        {
                            return false;
                        }
                        break;
                    }

                case TaskTab.Visible.File:
                    {
                        // When the edition does not allow copy tasks but print colour management
                        // is on, OK turns colour management off and export goes on; Cancel stops
                        // the export.
                        if (!ProductInformation.AllowCopyTask() && MainProvider.ParamsDestinationCurrent.PrintColorManagementMode.Value != ColorManagementType.OFF)
                        {
                            if (IxroRo.MessageBox.MessageBox.ShowDialog(
                                    this,
                                    Nextimage.Properties.Resources.EditionErrorColorManagementDialogText,
                                    Nextimage.Properties.Resources.EditionErrorDialogTitle,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk
                                ) == DialogResult.OK)
                            {
                                // This changes the current destination parameters, so the setting
                                // stays off after this export.
                                MainProvider.ParamsDestinationCurrent.PrintColorManagementMode.Value = ColorManagementType.OFF;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        if (!SetupPanel.Validate(print ? ValidateOperation.Print : ValidateOperation.SaveFile))
                        {
                            return false;
                        }
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        ///     Should be called when the client wants to print as if a user clicked the Print Button.
        /// </summary>
        public void Print()
        {
            if (!HandlePrintButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

		private bool HandlePrintButtonClick()
        {
            if (!ValidateExportOperation(true))
            {
                return false;
            }

            // Printing always goes to the printer, whatever the mode, unlike saving, which picks
            // its destination from the mode.
            return Export(DestinationType.Printer);
        }
        
        /// <summary>
        ///     Should be called when the client wants to save as if a user clicked the Save Button.
        /// </summary>
        public void Save()
        {
            if (!HandleSaveButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// Closes the book session (spreads->pages) if one exists.
        /// </summary>
        public void CloseBookSession()
        {
            // With no book session there is nothing to close, and the buttons are not refreshed.
            if (ScanOperations.BookSession == GalretiaScanOperations.BookSessionType.Off)
            {
                return;
            }
            ScanOperations.CloseBookSession();
            SetButtons(MainProvider.StateMachineProperties);

            // Outside EmptyScan a Close event lets the state machine close the image; when already
            // empty, only the GUI state is set.
            if (BusinessEngine.Instance.StateMachine.CurrentState != StateMachine.StateType.EmptyScan)
            {
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
            }
            else
            {
                MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
            }
        }


		private bool HandleSaveButtonClick()
        {
            if (!ValidateExportOperation(false))
            {
                return false;
            }

            // The update mapping includes File mode. A None destination from an invalid mode
            // short-circuits, so Export is never called with it.
            DestinationType saveDestination = GetUpdateDestination();
            return (saveDestination != DestinationType.None && Export(saveDestination));
        }

        /// <summary>
        ///     Does the common part of sending a scan somewhere.
        /// </summary>
        /// <returns>
        ///     True if sent to file, print or copy.
        /// </returns>
        private bool Export(DestinationType destination)
        {
            // A busy engine leaves the destination unchanged and reports failure.
            if (CheckBusyState())
            {
                return false;
            }
            SetAutoUpdateState(false);
            history.AddNextToHistory = false;
            MainProvider.ParamsDestinationCurrent.Destination = destination;
            history.AddNextToHistory = true;
            var fileOperations = BusinessEngine.Instance.FileOperations;
            // A multipage save needs all three: the GUI state has the File flag, the file format
            // supports multipage, and a multipage file is loaded. For example, a loaded multipage
            // file in the File tab with a multipage-capable format goes to SaveMultipageFile
            // instead of queuing Export.
            fileOperations.MultipageExport =
                MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) &&
                MainProvider.ParamsDestinationCurrent.FileFormat.Value.SupportsMultipage() &&
                BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded;
            if (fileOperations.MultipageExport)
            {
                SaveMultipageFile();
            }
            else
            {

                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Export);
                SetAutoUpdateState(true);

            }

            // Returns true whenever the engine was not busy, whichever export path was taken.
            return true;
        }

        private void InitializeBelmetorProgramsMenuItems()
        {
            // The separator and the calibrate item follow the installed support flags;
            // InitializeMenuItems calls this on a non-embedded OS.
            toolStripSeparator7.Visible = WideSystemSupported;
            CalibrateScannerToolStripMenuItem.Visible = CalibrationSupported;
        }

        //System menu items
        private void InitializeMenuItems()
        {
            // Read once, so all visibility choices below use the same edition and OS values.
            bool embeddedOS = SystemOptions.IsEmbeddedOS;
            bool freeEditionUI = ProductInformation.UseFreeEditionUI();

            FullScreenToolStripMenuItem.Visible = !embeddedOS;

            TouchModeToolStripMenuItem.Visible = !embeddedOS && !freeEditionUI;

            PrinterSetupToolStripMenuItem.Visible = !freeEditionUI;
            EmailSetupToolStripMenuItem.Visible = !freeEditionUI;
            // ScanOperations is null-checked first, so its scanner properties are read only when
            // it exists. Scanners without one-touch buttons get no one-touch setup item.
            oneTouchSetupToolStripMenuItem.Visible = null != ScanOperations &&
                                                     ScanOperations.ScannerPropertyInterface.KeyboardLayout != OneTouchKeyboardLayoutType.NoButtons &&
                                                     !freeEditionUI;
            toolStripSeparator4.Visible = !embeddedOS;



            // Check if all separator's neighbors are invisible 
            if (!oneTouchSetupToolStripMenuItem.Visible && !PrinterSetupToolStripMenuItem.Visible)
            {
                // A separator with neither neighbour visible would appear on its own, so it is
                // hidden even on a non-embedded OS.
                toolStripSeparator4.Visible = false;
            }

            // The trial item appears only when the free edition is allowed, and its check mark
            // reflects whether the opt-in trial is on.
            ActivateTrialToolStripMenuItem.Visible =
                IxnoRel.Features.ProductInformation.IsFreeEditionAllowed;
            ActivateTrialToolStripMenuItem.Checked =
                IxnoRel.Features.ProductInformation.OptInTrialEnabled;
            // Date/time, network, sleep timer, language, software update and service items are
            // shown only on an embedded OS.
            toolStripSeparator3.Visible = embeddedOS;
            DateTimeToolStripMenuItem.Visible = embeddedOS;
            NetworkSetupToolStripMenuItem.Visible = embeddedOS;
            SleepTimerSetupMenuItem.Visible = embeddedOS;
            toolStripSeparator9.Visible = embeddedOS;
            SelectLanguageStripMenuItem.Visible = embeddedOS;
            SoftwareUpdateToolStripMenuItem.Visible = embeddedOS;
            ServiceToolStripMenuItem.Visible = embeddedOS;
            ExportServiceFilesToolStripMenuItem.Visible = embeddedOS;
            WideSystemToolStripMenuItem.Visible = WideSystemSupported;
            if (WideSystemSupported)
            {
                // The launch text is filled in with the product name of the installed wide system.
                WideSystemToolStripMenuItem.Text = String.Format(Nextimage.Properties.Resources.LaunchProgram,
                    VelnoTiaModule.WideSystem.Product);
            }
            if (embeddedOS)
            {
                RegistrationToolStripMenuItem.Text = Nextimage.Properties.Resources.UpgradeScanner;
            }


            if (!embeddedOS)
            {
                InitializeBelmetorProgramsMenuItems();
            }


            // If ScanOperation is null, the setup is not getting accessed by shutdown -> 
            // need to check for wheter if its not null before getting any more info.
            if (ScanOperations != null)
            {
                // The LED handler needs a ScanOperations instance, so it stays uninitialised when
                // none exists.
                ledControlHandler.Initialize(this, ScanOperations);
            }
        }

        /// <summary>
        ///     The Wide System menu item was clicked. Take care of it.
        /// </summary>
        private void WideSystemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Logs an error and does nothing when the wide system is not installed.
            if (!WideSystemSupported)
            {
                Log.WriteLine(Log.Level.Error, "WS is not installed.");
                return;
            }
            Process.Start(WideSystemExe);
        }

        /// <summary>
        ///     The Calibrate Scanner menu item was clicked. Take care of it.
        /// </summary>
        private void CalibrateScannerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CalibrationSupported)
            {
                Log.WriteLine(Log.Level.Error, "Calibrate Scanner not supported.");
                return;
            }

            // On the embedded edition the calibration tool runs with an -embedded: argument and
            // this call waits for it to finish. Otherwise it is started with -calibrate: and the
            // menu returns at once. Both pass the current scanner handle.
            if (SystemOptions.IsEmbeddedEdition)
            {
                MainHelper.RunProcessAndWait(WideSystemCalibrateExe, "-embedded:" + ScanOperations.ScannerSettings.CurrentScannerHandle, false, false);
            }
            else
            {
                Process.Start(WideSystemCalibrateExe, "-calibrate:" + ScanOperations.ScannerSettings.CurrentScannerHandle);
            }
        }

        /// <summary>
        ///     The Date/Time menu item was clicked. Take care of it.
        /// </summary>
        private void DateTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DateTimeSetupDialog.Run(this);
        }

        /// <summary>
        ///     The Network menu item was clicked. Take care of it.
        /// </summary>
        private void NetworkSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NetworkSetupDialog.Run(this);
        }

        /// <summary>
        ///     The Sleep Timer menu item was clicked. Take care of it.
        /// </summary>
        private void SleepTimerSetupMenuItem_Click(object sender, EventArgs e)
        {
            SleepTimerSetupDialog.Run(this);
        }

        /// <summary>
        ///     The Email Setup menu item was clicked. Take care of it.
        /// </summary>
        private void EmailSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EmailSetupDialog.Run(this);
        }

        /// <summary>
        ///     The Belmetor Service menu item was clicked. Take care of it.
        /// </summary>
        private void ServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The service tool is only available on the embedded edition; other editions get a
            // message and nothing runs.
            if (!SystemOptions.IsEmbeddedEdition)
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(
                    this,
                    Nextimage.Properties.Resources.EmbeddedOnlyFeatureText,
                    Nextimage.Properties.Resources.EmbeddedOnlyFeatureTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation
                );
                return;
            }

            string theCorrectPassword = "<SERVICE_PASSWORD>";


            //open password dialog
            using (PasswordDialog passwordDialog = new PasswordDialog(theCorrectPassword))
            {
                ControlHelper.ScaleFont(passwordDialog);
                // The service tool runs only after the password dialog returns OK, with the
                // scanner handle and password as arguments, and the call waits for it to finish.
                if (passwordDialog.ShowDialog() == DialogResult.OK)
                {
                    MainHelper.RunProcessAndWait(WideSystemServiceExe, "WIDEsystem " + ScanOperations.ScannerSettings.CurrentScannerHandle + " -psw:" + theCorrectPassword, false, false);
                }
            }
        }

        private void ExportServiceFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Service file export is only available on the embedded edition.
            if (!SystemOptions.IsEmbeddedEdition)
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(
                    this,
                    Nextimage.Properties.Resources.EmbeddedOnlyFeatureText,
                    Nextimage.Properties.Resources.EmbeddedOnlyFeatureTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation
                );
                return;
            }

            String folderPath;
            using (FolderBrowser folderBrowserDlg = new FolderBrowser(true, true, false == SystemOptions.IsEmbeddedEdition))
            {
                //display folder browser dialog
                folderBrowserDlg.SelectionMode = FolderBrowser.SelectionModeType.FolderDialogOnly;
                folderBrowserDlg.InitialDirectory = "";
                // Cancelling the folder browser exports nothing.
                if (folderBrowserDlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                folderPath = folderBrowserDlg.SelectedPath;
            }

            // The zip name uses the local time down to the second, so exports made in different
            // seconds get different file names.
            String zipFilesName = string.Format("ServicePackage_{0}.zip", DateTime.Now.ToString("yyyyMMdd_HHmmss"));

            //open export dialog
            using (ExportServiceFilesDialog exportServiceFilesDialog = new ExportServiceFilesDialog(Path.Combine(folderPath, zipFilesName)))
            {
                ControlHelper.ScaleFont(exportServiceFilesDialog);
                // The export dialog gets the full path made from the chosen folder and the
                // timestamped name.
                exportServiceFilesDialog.ShowDialog();
            }
        }

        /// <summary>
        ///     The Select Language menu item was clicked. Take care of it.
        /// </summary>
        private void SelectLanguageStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == IxroRo.MessageBox.MessageBox.ShowDialog(
                    this,
                    Nextimage.Properties.Resources.MenuItem_ChangeLanguageText,
                    Nextimage.Properties.Resources.MenuItem_ChangeLanguageTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                // Clearing and saving the stored keyboard culture before closing lets the next
                // start begin without a saved culture.
                Nextimage.Properties.Settings.Default.KeyboardCulture = "";
                Nextimage.Properties.Settings.Default.Save();

                // The exit code is set before the form closes, so the process ends with the
                // reset-keyboard-culture code.
                Environment.ExitCode = (int)ExitCode.ResetKeyboardCulture;
                CloseForm(true);
            }
        }

        /// <summary>
        ///     The Software update menu item was clicked. Take care of it.
        /// </summary>
        private void SoftwareUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == IxroRo.MessageBox.MessageBox.ShowDialog(
                    this,
                    Nextimage.Properties.Resources.MenuItem_SoftwareUpdateText,
                    Nextimage.Properties.Resources.MenuItem_SoftwareUpdateTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                // The form closes only after the user says Yes, and the process ends with the
                // update exit code.
                Environment.ExitCode = (int)ExitCode.Update;
                CloseForm(true);
            }
        }

	}
}
