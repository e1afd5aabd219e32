/*
 * Drives the main form's scan, preview, print and save actions, the cancel prompts for multipage
 * and set copying, and the setup menu. Scan and save requests pass through validation: the tab or
 * mode check, edition limits, setup panel validation and the unsaved-changes prompt. They then
 * pick a DestinationType from the current mode, write it to MainProvider.ParamsDestinationCurrent
 * and queue an Import or Export event on the business engine's state machine rather than doing the
 * work here. Menu setup shows or hides items by embedded OS, free edition and WIDEsystem support.
 * ledControlHandler must be set, as CreateLedControlHandler does, before InitializeMenuItems runs
 * with scan operations present.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Windows.Forms;
using GalretiaLog;
using VelnoTia;
using IxroRo;
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Network;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel;
using Galretia.SetupPanel.Dialogs;
using Galretia.WinErrorsWrapper;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.IO.Cloud;
using BelmetorCloud = TELSALIA.Logic.IO.Cloud.BelmetorCloud;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.TaskWrapper;
using TELSALIA.Logic.OS;
using TELSALIA.GUI.Viewer.PDF;
using TELSALIA.GUI.Viewer.PDF.Events;
using Nextimage.Dialogs;
using Nextimage.Dialogs.StitchingWizard;
using Nextimage.Helpers;
using Nextimage.Properties;
using MessageBox = IxroRo.MessageBox;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;

namespace Nextimage
{
	public partial class NEXTImageForm : Form
	{
		#region Handlers

		// ReSharper disable once InconsistentNaming
		private void ActionPanelHandler_CancelMultipage(object sender, EventArgs args)
		{
			// The dialog only reports a choice; the actual closing is done afterwards by the task
			// engine, and any Result other than Page or Document leaves everything open.
			using (var dialog = new CancelMultipageDialog())
			{
				// The dialog is fed the current session: book scanning, whether a document and a
				// page are open, and the page count, all read from the task engine and scan
				// operations.
				dialog.IsBookScanning = BusinessEngine.Instance.ScanOperations.ShouldOutputBook;
				dialog.DocumentOpen = BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
				dialog.PageOpen = BusinessEngine.Instance.ScanOperations.HaveImportedScan;
				dialog.PageCount = BusinessEngine.Instance.TaskEngine.PageCount;

				dialog.ShowDialog();

				switch (dialog.Result)
				{
					case CancelMultipageDialog.ResultType.Page:
					// The Close event is queued inside the continuation, so it follows the page
					// close; ContinueWith with no options runs even if the close task faults or is
					// cancelled.
					BusinessEngine.Instance.TaskEngine.ClosePage(true).ContinueWith(x =>
					{
						BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
					});

					break;

					case CancelMultipageDialog.ResultType.Document:
					BusinessEngine.Instance.TaskEngine.CloseDocument(true).ContinueWith(x =>
					{
						// Closing a whole document also ends any book session, which the page
						// branch above does not do.
						BusinessEngine.Instance.ScanOperations.CloseBookSession();

						// PageOpen was filled from HaveImportedScan before the dialog was shown;
						// with a page in view the Close event removes it, otherwise the GUI state
						// is set to ScanEmpty directly.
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
			}
		}

		// ReSharper disable once InconsistentNaming
		private static void ActionPanelHandler_CancelSetCopy(object sender, EventArgs e)
		{
			// Same dialog as the multipage cancel, but the document state and page count come from
			// SetHandler, and the cancelling is synchronous.
			using (var dialog = new CancelMultipageDialog())
			{
				// Read once so both branches act on the book state as it was when the dialog
				// opened.
				var bookScanning = BusinessEngine.Instance.ScanOperations.ShouldOutputBook;

				dialog.IsBookScanning = bookScanning;
			    dialog.DocumentOpen = BusinessEngine.Instance.SetHandler.IsOpen;
                dialog.PageOpen = BusinessEngine.Instance.ScanOperations.HaveImportedScan;
			    dialog.PageCount = BusinessEngine.Instance.SetHandler.Count;

				dialog.ShowDialog();

				switch (dialog.Result)
				{
					case CancelMultipageDialog.ResultType.Page:
					{
						BusinessEngine.Instance.SetHandler.CancelPage();

						if (bookScanning)
						{
							// Unlike the multipage handler, cancelling a single page here also
							// ends the book session.
							BusinessEngine.Instance.ScanOperations.CloseBookSession();
						}

						break;
					}

					case CancelMultipageDialog.ResultType.Document:
					{
						BusinessEngine.Instance.SetHandler.CancelDocument();

						// Only when no imported page is shown is the GUI forced to ScanEmpty;
						// otherwise the state is left as SetHandler.CancelDocument leaves it.
						if (!dialog.PageOpen)
						{
							MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
						}

						if (bookScanning)
						{
							BusinessEngine.Instance.ScanOperations.CloseBookSession();
						}

						break;
					}
				}
			}
		}

		private void CreateImageCleanHandler()
		{
			this.imageClearHandler = new ImageClearHandler(this);
		}

		private void CreateLedControlHandler()
		{
			this.ledControlHandler = new LedControlHandler();
		}

		/// <summary>
		/// Prompts the user until he's gotten to the point where he can continue.
		/// </summary>
		/// <returns>
		/// True if the scan operation should be continued, false if the user wants to cancel the operation.
		/// </returns>
		private bool ValidateImportOperation()
		{
			// The tab function depends on the current mode and on whether Twain is disabled, so
			// the same mode can validate differently under Twain.
			TaskTab.Function function = TaskTab.GetTabFunction(MainProvider.StateMachineProperties.Mode, !Twain.Enabled);

			// Check that the current tab is valid
			switch (function)
			{
				case TaskTab.Function.Save:
				case TaskTab.Function.File:
				{
				    // Outside scan mode a Save or File tab needs copy edition features and a
				    // passing Print validation; in scan mode it needs Scan validation and, unless
				    // the free edition, a ready scan-to-email setup.
				    if (!MainProvider.StateMachineProperties.IsScanMode)
				    {
                        if (!this.MainHelper.AllowCopyEditionFeatures)
                        {
                            MessageBox.Show(this, Resources.EditionErrorCopyTaskDialogText,
                                Resources.EditionErrorDialogTitle, MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            return false;
                        }

				        if (!this.SetupPanel.Validate(ValidateOperation.Print))
				        {
				            return false;
				        }
				    }
				    else
				    {
                        if (!this.SetupPanel.Validate(ValidateOperation.Scan))
                        {
                            return false;
                        }

                        if (ProductInformation.IsFreeEdition || this.TestScanToEmailIsReady())
                        {
                            return true;
                        }
                        return false;
				    }

					return true;
				}
				case TaskTab.Function.Copy:
				case TaskTab.Function.Set:
				{
					// Copy and Set pass when there are no scan operations or the free panel's
					// children validate; a failed validation breaks out to the final return false.
					if (BusinessEngine.Instance.ScanOperations == null || this.freePanel.ValidateChildren())
					{
						return true;
					}

					break;
				}
			    case TaskTab.Function.Share:
			    {
			        if (this.sharePanel.Validate(ValidateOperation.Share))
			        {
			            return true;
			        }

			        break;
			    }

                // OneTouch always refuses the import, while Undefined always allows it; any
                // unlisted enum value throws.
                case TaskTab.Function.OneTouch:
                {
                    return false;
                }

                case TaskTab.Function.Undefined:
                {
                    return true;
                }

                    default:
				{
					throw new ArgumentOutOfRangeException();
				}
			}

			// Reached only when Copy, Set or Share validation fails.
			return false;
		}

		private bool HandlePreviewButtonClick()
		{
			// Preview skips the tab checks and the unsaved-changes prompt used for scanning, and
			// only validates the setup panel for Preview.
			if (!this.SetupPanel.Validate(ValidateOperation.Preview))
			{
				return false;
			}

			// Just start the import for preview
			return this.Import(DestinationType.Memory);
		}

		/// <summary>
		/// Returns true when the scan may go on. The checks run in order: no image, Twain enabled,
		/// then the per-mode change flags; only if changes remain is the user asked.
		/// </summary>
		private bool CheckUnsavedChanges()
		{
			// If there is an image
			if (!MainProvider.ImageAvailable)
			{
                return true;
			}

		    if (Twain.Enabled)
		    {
		        return true;
		    }

		    // Check to see if there's been any changes to the image since the last save/print/transmit
		    if (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.Save)
		    {
		        // In Save mode both the file operations' parameter changes and the multipage
		        // controller's unsaved changes must be clear; other modes look only at the scan
		        // operations' flag.
		        if (!BusinessEngine.Instance.FileOperations.ParameterChangedSinceLastSave &&
		            !BusinessEngine.Instance.MultipageController.HasUnsavedChanges())
		        {
		            return true;
		        }
		    }
		    else if (!BusinessEngine.Instance.ScanOperations.ParameterChangedSinceLastSave)
		    {
		        return true;
		    }

		    // Otherwise, ask the user whether to discard the pending changes
		    using (var dialog = new UnsavedChangesDialog())
		    {
		        // The using block disposes the dialog after the answer has been read.
		        return this.StopOrContinueBatchScanning(dialog);
		    }
		}

		internal bool StopOrContinueBatchScanning(UnsavedChangesDialog dialog)
		{
			// Scanner progress is paused while the modal dialog is up. Cancel also turns
			// continuous scanning off, and only OK returns true, so any other result stops this
			// scan without ending batch scanning.
			ControlHelper.ScaleFont(dialog);

			ContinuousScanning.PauseScannerProgress = true;
			DialogResult dialogResult = dialog.ShowDialog();

			if (DialogResult.Cancel == dialogResult)
			{
				// Cancel batch scanning if cancel changes
				ContinuousScanning.Enabled = false;
			}
			ContinuousScanning.PauseScannerProgress = false;

			return DialogResult.OK == dialogResult;
		}

		public void StartScanInPreviewMode()
		{
            // Does nothing unless preview mode is switched on in the action panel.
            if (!ActionPanelHandler.PreviewMode.Value)
            {
                return;
            }

			// True means an Import event was queued; on false the buttons are reset from the
			// current state properties.
			if (this.HandlePreviewButtonClick())
			{
				return;
			}

			// The button state will be wrong if state change error, so fix it
			this.SetButtons(MainProvider.StateMachineProperties);
		}

		public void StartScan()
		{
			// The ready LED is switched off and the clear handler starts listening before the
			// readiness check, so both happen even when the scan is not started.
			BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.ReadyLedOn = false;

			this.imageClearHandler.StartListeningToScan();

			if (!IsReadyToStartScan(MainProvider.StateMachineProperties.Mode, this.Twain.Enabled))
			{
				return;
			}

			// True means an Import event was queued; on false the buttons are reset because the
			// state did not change.
			if (this.HandleScanButtonClick())
			{
				return;
			}

			// The button state will be wrong if state change error, so fix it
			this.SetButtons(MainProvider.StateMachineProperties);
		}

		/// <summary>
		/// Twain always imports to Memory. Copy maps to Printer, Share to Email only after a
		/// successful login, and File to File; any other mode, Save included, is logged as an error
		/// and yields None.
		/// </summary>
		private DestinationType GetScanDestination()
		{
			if (this.Twain.Enabled)
			{
				return DestinationType.Memory;
			}

			switch (MainProvider.StateMachineProperties.Mode)
			{
				case TaskTab.Visible.Copy:
				{
					return DestinationType.Printer;
				}
				case TaskTab.Visible.Share:
				{
					if (!this.LoginToShare(BusinessEngine.Instance.ScanOperations))
					{
						return DestinationType.None;
					}
					return DestinationType.Email;
				}
				case TaskTab.Visible.File:
				{
					if (BusinessEngine.Instance.ScanOperations.DestinationSettings.FileDestination.Value != FileDestinationType.FOLDER)
					{
						return DestinationType.File;
					}
					return DestinationType.File;
				}
				default:
				{
					Log.WriteLine(Log.Level.Error, string.Format("Invalid mode ({0})", MainProvider.StateMachineProperties.Mode));
					return DestinationType.None;
				}
			}
		}

		/// <summary>
		/// Used for saving rather than scanning, so unlike GetScanDestination it maps Save mode to
		/// File; Twain still goes to Memory, and a failed Share login gives None.
		/// </summary>
		private DestinationType GetUpdateDestination()
		{
			if (this.Twain.Enabled)
			{
				return DestinationType.Memory;
			}

			switch (MainProvider.StateMachineProperties.Mode)
			{
				case TaskTab.Visible.Save:
				{
					return DestinationType.File;
				}
				case TaskTab.Visible.Copy:
				{
					return DestinationType.Printer;
				}
				case TaskTab.Visible.Share:
				{
					if (this.LoginToShare(BusinessEngine.Instance.ScanOperations))
					{
						return DestinationType.Email;
					}
					return DestinationType.None;
				}
				case TaskTab.Visible.File:
				{
					if (BusinessEngine.Instance.ScanOperations.DestinationSettings.FileDestination.Value == FileDestinationType.FOLDER)
					{
						return DestinationType.File;
					}
					return DestinationType.File;
				}
				default:
				{
					Log.WriteLine(Log.Level.Error, string.Format("Invalid mode ({0})", MainProvider.StateMachineProperties.Mode));
					return DestinationType.None;
				}
			}
		}

		/// <summary>
		/// Steps run in a fixed order: import validation, the unsaved-changes prompt, an open
		/// stitching wizard, the stitching decision, the destination, then Import. True is returned
		/// only when Import queued the event.
		/// </summary>
		private bool HandleScanButtonClick()
		{
		    var so = BusinessEngine.Instance.ScanOperations;

		    if (!this.ValidateImportOperation())
			{
				return false;
			}

			// Check to see if there's been any changes to the image since the last save/print/transmit
			if (!this.CheckUnsavedChanges())
			{
				return false;
			}

			// If we're in stitching mode, start the wizard
			if (this.stitchingWizard != null &&
					!this.stitchingWizard.IsDisposed)
			{
				// We already have a wizard open
				this.stitchingWizard.Scan();
				// No import is queued here, so returning false makes StartScan reset the buttons.
				return false;
			}

		    this.HistoryButtonShow(true);

		    // The flag is stored on the scan operations before the book mode check, so it stays
		    // set even when book mode aborts the scan.
		    so.StitchingRequired = this.IsStitchingRequired(so);
		    if (so.StitchingRequired)
		    {
		        if (this.ActionPanelHandler.ActionStateViewModel.BookMode.Value)
		        {
                    MessageBox.Show(this, Resources.BookModeWarningText,
                        Resources.BookModeWarningTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
		            return false;
		        }

                // The wizard is kept in a field so a scan click during the wizard is routed to it
                // above; it is disposed in finally but the field is not cleared, which is why that
                // check also tests IsDisposed.
                this.stitchingWizard = new StitchingWizard();
                try
                {
                    ControlHelper.ScaleFont(this.stitchingWizard);
                    DialogResult stitchingWizardResult = this.stitchingWizard.ShowDialog();
                    // Buttons are re-enabled whatever the wizard returned.
                    this.ActionPanelHandler.EnableButtons(this.ExportingMultipageFile);

                    if (stitchingWizardResult != DialogResult.OK)
                    {
                        // Stitching wizard didn't complete correctly, cancel import
                        return false;
                    }
                }
                finally
                {
                    this.stitchingWizard?.Dispose();
                }
		    }

		    // GetScanDestination may show a login prompt or an error box for Share before
		    // returning.
		    var scanDestination = this.GetScanDestination();
		    if (scanDestination == DestinationType.None)
			{
				// This shouldn't happen, but must be handled since the mode may have changed.
				return false;
			}

		    // Start the import
		    return this.Import(scanDestination);

		}

	    /// <summary>
		/// This only refers to whether the feature combination is possible to stitch (and thus
		/// if the stitching wizard is possible). Stitching may not be required by the application.
		/// </summary>
		public bool IsStitchingPossible(GalretiaScanOperations so)
		{
			// Stitching needs a WIDEsystem scanner and an original wider than the scanner's
			// maximum: a width of 1200 against a MaxWidth of 1000 is possible, while 1000 against
			// 1000 is not.
			if (so.ScannerPropertyInterface.ScannerType != ScannerType.WIDEsystem)
			{
				// Only a WIDEsystem can stitch the images
				return false;
			}

			return so.OriginalSettingsScan.Width.Value > so.ScannerPropertyInterface.MaxWidth;
		}

		/// <summary>
		/// Stitching is required only when it is possible, Twain is off and the size method is
		/// Custom. The Scan size method shows a warning every time and still returns false, so the
		/// scan goes ahead without stitching.
		/// </summary>
		private bool IsStitchingRequired(GalretiaScanOperations so)
		{
			if (!this.IsStitchingPossible(so))
			{
				return false;
			}

			if (this.Twain.Enabled)
			{
				return false;
			}

			SizeMethodType sizeMethod = so.OriginalSettingsScan.SizeMethod.Value;
			switch (sizeMethod)
			{
				case SizeMethodType.Custom: // Custom width is always stitched by default
				{
					return true;
				}
				case SizeMethodType.Scan:
				{
					// Scan Band with image-stitching is not possible
					string message = Resources.ScanButtonClick_FeatureCombinationNotPossible_Message;
					MessageBox.Show(this, message, Resources.ScanButtonClick_FeatureCombinationNotPossible_Caption,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);

					return false;
				}
				default:
				{
					// Do not stitch
					return false;
				}
			}
		}

		private bool Import(DestinationType destination)
		{
			// True from CheckBusyState means another operation is busy, so nothing is queued.
			if (this.CheckBusyState())
			{
				return false;
			}

			// Auto update is held off while the destination changes, and history recording is
			// turned off around the assignment so the change is not added as a history step.
			this.SetAutoUpdateState(false);

			this.history.AddNextToHistory = false;

			MainProvider.ParamsDestinationCurrent.Destination = destination;

			this.history.AddNextToHistory = true;

		    var scanOperations = BusinessEngine.Instance.ScanOperations;

            if (this.ActionPanelHandler.BatchMode.Value)
            {
                ContinuousScanning.Method = ContinuousScanning.MethodType.Batch;
                // Continuous scanning to an unchanged file destination carries the path counter
                // on: with BatchCount 5 and 3 saved file names it becomes 8. Otherwise the
                // accounting prompt flag is cleared and the counter is reset.
                if (ContinuousScanning.Enabled && !scanOperations.HasFileDestinationChanged)
                {
                    // Convert method from batch to file overwrite to keep the path counter
                    PathCounterTag.BatchCount += scanOperations.DestinationSettings.SaveFileNames.Count;
                }
                else
                {
                    BusinessEngine.Instance.GeneralOperations.AccountingSettings.HasPromptedForAccountingInformationInThisBatch = false;
                    PathCounterTag.ResetBatchCount();
                }
            }

            // Continuous scanning is read above and only then cleared, in every mode, before the
            // Import event is queued.
            ContinuousScanning.Enabled = false;

			BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Import);

			this.SetAutoUpdateState(true);

			// True only means the Import event was queued; the import itself runs in the state
			// machine.
			return true;
		}

		/// <summary>
		/// Returns false to stop the export. Copy needs copy edition features and Print validation,
		/// File needs SaveFile validation, Save validates Print or SaveFile by the print flag, and
		/// Share asks the share panel; any other mode passes.
		/// </summary>
		private bool ValidateExportOperation(bool print)
		{
			switch (MainProvider.StateMachineProperties.Mode)
			{
                case TaskTab.Visible.Copy:
				{
				    if (this.MainHelper.AllowCopyEditionFeatures == false)
				    {
				        MessageBox.Show(this, Resources.EditionErrorCopyTaskDialogText,
				            Resources.EditionErrorDialogTitle, MessageBoxButtons.OK,
				            MessageBoxIcon.Information);
				        return false;
				    }
                    
                    if (this.SetupPanel.Validate(ValidateOperation.Print) == false)
                    {
                        return false;
                    }

				    break;
				}

                case TaskTab.Visible.File:
                {
                    if (this.SetupPanel.Validate(ValidateOperation.SaveFile) == false)
                    {
                        return false;
                    }

                    break;
                }

                case TaskTab.Visible.Save:
                {
                    // An edition without copy features cannot keep color management on: OK
                    // switches it to OFF and carries on, and any other answer aborts.
                    if (this.MainHelper.AllowCopyEditionFeatures == false &&
                        MainProvider.ParamsDestinationCurrent.PrintColorManagementMode.Value != ColorManagementType.OFF)
                    {
                        var result = MessageBox.Show(this, Resources.EditionErrorColorManagementDialogText,
                            Resources.EditionErrorDialogTitle, MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Information);

                        if (result == DialogResult.OK)
                        {
                            // Move to default of no color management if unregistered
                            MainProvider.ParamsDestinationCurrent.PrintColorManagementMode.Value =
                                ColorManagementType.OFF;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    if (this.SetupPanel.Validate(print
                        ? ValidateOperation.Print
                        : ValidateOperation.SaveFile) == false)
                    {
                        return false;
                    }

                    break;
                }

			    case TaskTab.Visible.Share:
			    {
			        if (this.sharePanel.Validate() == false)
			        {
			            return false;
			        }

			        break;
			    }
            }

			return true;
		}

		public void Print()
		{
			// HandlePrintButtonClick returns false when validation fails or the form is busy; the
			// buttons are then reset from the state properties.
			if (!this.HandlePrintButtonClick())
			{
				// The button state will be wrong if state cannot handle this event, so fix it
				this.SetButtons(MainProvider.StateMachineProperties);
			}
		}

		private bool HandlePrintButtonClick()
		{
			// Check that the current tab is valid
			if (!this.ValidateExportOperation(true))
			{
				return false;
			}

			// Printing always exports to Printer, whatever the current mode, once validation with
			// the print flag set has passed.
			return this.Export(DestinationType.Printer);
		}

		public void Save()
		{
			// HandleSaveButtonClick returns false when validation fails, the destination is None
			// or the form is busy.
			if (!this.HandleSaveButtonClick())
			{
				// The button state will be wrong if state cannot handle this event, so fix it
				this.SetButtons(MainProvider.StateMachineProperties);
			}
		}

		public void CloseBookSession()
		{
			// BookSession1 is treated as the state in which nothing has to be closed.
			if (BusinessEngine.Instance.ScanOperations.BookSession ==
			   GalretiaScanOperations.BookSessionType.BookSession1)
			{
				// No file has been opened, do not do anything
				return;
			}

			// Close the imported book. This is okay, because a file must have been saved
			BusinessEngine.Instance.ScanOperations.CloseBookSession();

			// Reset the buttons
			this.SetButtons(MainProvider.StateMachineProperties);

			// While a file import is running no Close event is queued; the GUI state is set to
			// ScanEmpty directly instead.
			if (BusinessEngine.Instance.StateMachine.CurrentState != StateMachine.StateType.ImportingFile)
			{
				// Remove the page from the view
				BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
			}
			else
			{
				MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
			}
		}

		/// <summary>
		/// Exports the page in the viewer to a selected destination
		/// </summary>
		/// <returns></returns>
		private bool HandleSaveButtonClick()
		{
			// Check that the current tab is valid
			if (!this.ValidateExportOperation(false))
			{
				return false;
			}

			// Saving takes its destination from GetUpdateDestination, which may prompt a Share
			// login.
			DestinationType updateDestination = this.GetUpdateDestination();

			if (updateDestination == DestinationType.None)
			{
				// This shouldn't happen, but must be handled since the mode may have changed.
				return false;
			}

			return this.Export(updateDestination);
		}

		///<summary>
		/// Checks whether if a single page or a whole multipage file should be saved, and calls the appropriate save-function. *</summary>
		///<returns>True if the file is saved. False if not.</returns>
		private bool Export(DestinationType destination)
		{
			// Same preamble as Import: a busy check, auto update held off, and the destination set
			// without a history entry.
			if (this.CheckBusyState())
			{
				return false;
			}

			this.SetAutoUpdateState(false);

			this.history.AddNextToHistory = false;

			MainProvider.ParamsDestinationCurrent.Destination = destination;

			this.history.AddNextToHistory = true;

			GalretiaFileOperations fileOperations = BusinessEngine.Instance.FileOperations;

			// A multipage export needs the File flag in the GUI state, a file format that supports
			// multipage, and a loaded multipage file; all three must hold.
			fileOperations.MultipageExport = MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) &&
											 MainProvider.ParamsDestinationCurrent.FileFormat.Value.SupportsMultipage() &&
											 BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded;

			if (fileOperations.MultipageExport)
			{
				// This path does not queue an Export event and does not switch auto update back on
				// here.
				this.SaveMultipageFile();
			}
			else
			{
				BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Export);

				this.SetAutoUpdateState(true);
			}

			return true;
		}

		/// <summary>
		/// Logs in the user to the platform
		/// </summary>
		/// <returns>True if the user is logged in, false otherwise</returns>
		private bool LoginToShare(GalretiaScanOperations so)
		{
			// The login uses the form's window handle and the share destination converted to the
			// cloud type, together with the configured tenant.
			BelmetorCloud.ResultType loginResult = BelmetorCloud.Command.LoginIfNecessary(
				this.Handle,
				so.DestinationSettings.ShareDestination.Value.ToBelmetorCloudType(),
				so.DestinationSettings.SharePlmTenant.Value);

			if (loginResult == BelmetorCloud.ResultType.Success)
			{
				// Only on Success is the share panel's logout state refreshed; any other result
				// shows the authentication error box and returns false.
				this.sharePanel.UpdateLogout();

				return true;
			}

			MessageBox.Show(
				this,
				Resources.AuthenticationFailedText,
				Resources.AuthenticationFailedTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);

			return false;
		}

		private void InitializeBelmetorProgramsMenuItems()
		{
			// Called only for non-embedded systems; the separator follows WIDEsystem support and
			// the calibrate item follows calibration support.
			this.toolStripSeparator7.Visible = WideSystemSupported;
			this.CalibrateScannerToolStripMenuItem.Visible = CalibrationSupported;
		}

		private void InitializeMenuItems()
		{
			// Scan operations may be null here, so the one-touch item and the LED handler both
			// check for it.
			GalretiaScanOperations so = BusinessEngine.Instance.ScanOperations;

			bool embedded = SystemOptions.IsEmbeddedOS;
			bool free = ProductInformation.IsFreeEdition;

			// Embedded
			this.FullScreenToolStripMenuItem.Visible = !embedded;
			this.TouchModeToolStripMenuItem.Visible = !embedded && !free;

			// Small Office
			this.PrinterSetupToolStripMenuItem.Visible = !free;
			this.EmailSetupToolStripMenuItem.Visible = !free;
			// One-touch setup needs scan operations, a keyboard layout other than Triangle, and a
			// non-free edition.
			this.oneTouchSetupToolStripMenuItem.Visible = so != null &&
				so.ScannerPropertyInterface.KeyboardLayout != OneTouchKeyboardLayoutType.Triangle &&
				!free;

            this.toolStripSeparator4.Visible = !embedded;
			// The separator is shown only on a non-embedded system with the one-touch or printer
			// item visible.
			if (!this.oneTouchSetupToolStripMenuItem.Visible &&
				!this.PrinterSetupToolStripMenuItem.Visible)
			{
				// Hide the separator, since both the oneTouchSetup and the printerSetup is hidden.
				this.toolStripSeparator4.Visible = false;
			}

			// Trial activation is shown when an opt-in trial is allowed and checked when it is
			// enabled.
			this.ActivateTrialToolStripMenuItem.Visible = ProductInformation.OptInTrialAllowed;
			this.ActivateTrialToolStripMenuItem.Checked = ProductInformation.OptInTrialEnabled;

			// embedded - should be above this line
			this.toolStripSeparator3.Visible = embedded;			// there are two separator in small office edition, in this case we need only one
																	// it can be swapped in category whether new entity have reason to become visible.
			this.DateTimeToolStripMenuItem.Visible = embedded;
			// The date, network, sleep timer, language, update, service and export items are shown
			// only on the embedded OS.
			this.NetworkSetupToolStripMenuItem.Visible = embedded;
			this.SleepTimerSetupMenuItem.Visible = embedded;
			this.toolStripSeparator9.Visible = embedded;
			this.SelectLanguageStripMenuItem.Visible = embedded;
			this.SoftwareUpdateToolStripMenuItem.Visible = embedded;
			this.ServiceToolStripMenuItem.Visible = embedded;
			this.ExportServiceFilesToolStripMenuItem.Visible = embedded;

			// Real WIDEsystem
			this.WideSystemToolStripMenuItem.Visible = WideSystemSupported;
			if (WideSystemSupported)
			{
				// The launch text is built from the LaunchProgram resource and the WIDEsystem
				// product name.
				this.WideSystemToolStripMenuItem.Text = string.Format(Resources.LaunchProgram, VelnoTiaModule.WideSystem.Product);
			}

			if (embedded)
			{
				// On the embedded OS the registration item is relabelled for upgrading the
				// scanner.
				this.RegistrationToolStripMenuItem.Text = Resources.UpgradeScanner;
			}

			if (!embedded)
			{
				this.InitializeBelmetorProgramsMenuItems();
			}

			if (so != null)
			{
				// Needs ledControlHandler to exist already; it is skipped entirely when there are
				// no scan operations.
				this.ledControlHandler.Initialize(this, so);
			}
		}

		private void WideSystemToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The menu item is hidden when WIDEsystem is not supported, but the click is still
			// guarded and logged.
			if(!WideSystemSupported)
			{
				Log.WriteLine(Log.Level.Error, "WS is not installed.");
				return;
			}
			Process.Start(WideSystemExe);
		}

		private void CalibrateScannerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (!CalibrationSupported)
			{
				Log.WriteLine(Log.Level.Error, "Calibrate Scanner not supported.");
				return;
			}

			// The embedded edition runs calibration through RunProcessAndWait with an -embedded:
			// argument; otherwise the tool is started with -calibrate: and not waited for. Both
			// pass the current scanner handle.
			if (SystemOptions.IsEmbeddedEdition)
			{
				MainHelper.RunProcessAndWait(WideSystemCalibrateExe,"-embedded:" + BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle, false, false);
			}
			else
			{
				Process.Start(WideSystemCalibrateExe, "-calibrate:" + BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle);
			}
		}

		private void DateTimeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			DateTimeSetupDialog.Run(this);
		}

		private void NetworkSetupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			NetworkSetupDialog.Run(this);
		}

		private void SleepTimerSetupMenuItem_Click(object sender, System.EventArgs e)
		{
			SleepTimerSetupDialog.Run(this);
		}

		private void EmailSetupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			EmailSetupDialog.Run(this);
		}

		private void ServiceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Checks the embedded edition, not the embedded OS that decides the item's visibility,
			// so a visible item can still show this warning.
			if (!SystemOptions.IsEmbeddedEdition)
			{
				MessageBox.Show(this, Resources.EmbeddedOnlyFeatureText, Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The same constant is handed to PasswordDialog and, for a software scanner, put on
			// the service tool's command line.
			const string PASSWORD = "<service-password>";
			using (PasswordDialog dialog = new PasswordDialog(PASSWORD))
			{
				ControlHelper.ScaleFont(dialog);
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					// A hardware scanner runs the scan test tool if it is installed, passing a
					// single space as arguments; a software scanner runs the WIDEsystem service
					// tool with the scanner handle.
					if (!BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.IsSoftwareScanner)
					{
						if (VelnoTiaModule.ScanTest.Path == null)
						{
							Log.WriteLine(Log.Level.Error, "SCANtest is not installed.");
							return;
						}
						MainHelper.RunProcessAndWait(ScanTestExe, " ", false, false);
					}
					else
					{
						MainHelper.RunProcessAndWait(WideSystemServiceExe,
													$"WIDEsystem {BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle} -psw:{PASSWORD}",
													false,
													false);
					}
				}
			}
		}

		private void ExportServiceFilesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (!SystemOptions.IsEmbeddedEdition)
			{
				MessageBox.Show(this, Resources.EmbeddedOnlyFeatureText, Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			string destination;
			// Cancelling the browser ends the handler before any file name is built.
			using (FolderBrowser folderDialog = new FolderBrowser(true, true, !SystemOptions.IsEmbeddedEdition))
			{
				folderDialog.SelectionMode = FolderBrowser.SelectionModeType.File;
				folderDialog.InitialDirectory = @"";
				if (folderDialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				destination = folderDialog.SelectedPath;
			}
			// The name carries the local time in yyyyMMdd_HHmmss form, so two exports to the same
			// folder within one second get the same name.
			var file = string.Format("ServicePackage_{0}.zip", DateTime.Now.ToString("yyyyMMdd_HHmmss"));

			using (var exportServiceFilesDialog = new ExportServiceFilesDialog(Path.Combine(destination, file)))
			{
				ControlHelper.ScaleFont(exportServiceFilesDialog);
				exportServiceFilesDialog.ShowDialog();
			}
		}

		private void SelectLanguageStripMenuItem_Click(object sender, EventArgs e)
		{
			// Any answer but Yes leaves the settings and the form untouched.
			DialogResult dialogResult = IxroRo.MessageBox.Show(this, Resources.MenuItem_ChangeLanguageText, Resources.MenuItem_ChangeLanguageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dialogResult == DialogResult.Yes)
			{
				// The keyboard culture is cleared and saved, and ExitCode is set to 8, all before
				// CloseForm(true) is called.
				Settings.Default.KeyboardCulture = "";
				Settings.Default.Save();
				// ReSharper disable once LocalizableElement
				Environment.ExitCode = 8;
				this.CloseForm(true);
			}
		}

		#endregion
	}
}
