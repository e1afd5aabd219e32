using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using Galretia.Cloud.One;
using IxroRo;
using IxnoRel.Features.FilePattern;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Complex;
using IxnoRel.Settings.Features.Accounting;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Section.CloudSettings;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.FileEncryption;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Xml;
using IxnoRel.TwainEngine;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using Nextimage.Dialogs;
using Nextimage.Helpers;
using Nextimage.Properties;
using Ctx.Embedded_Verify;
using Ctx.Errors;
using Nextimage.Dialogs.StitchingWizard;
using Galretia.EmbeddedSetup;
using IxnoRel.Features;
using IxnoRel.Settings.Item.Simple;
using IxnoRel.Settings.Section;
using Galretia.SetupPanel.SetupTabs;
using CtxLog;
using CtxLog.Enums;
using VelnoTia;
using Nextimage.Properties.LanguageTranslator;
using Microsoft.Win32;
using IxnoRel.Settings.Section.Cloud.One;
using IxnoRel.Settings.Features.FilePattern;
using IxnoRel.Settings.Section.Cloud;
using IxnoRel.StateMachine.Types;
using Galretia.SetupPanel.Dialogs;
using MessageBox = IxroRo.MessageBox;

namespace Nextimage
{
    // ReSharper disable once InheritdocConsiderUsage
    /// <inheritdoc />
    /// <summary>
    ///   The main NEXTimage form.
    /// </summary>
    public partial class NEXTImageForm : Form
    {
        #region Action Panel Handlers

        /// <summary>
        ///   Invoked when one or more multipage pages need to be cancelled
        /// </summary>
        /// <param name="sender">
        ///   The object invoking the event
        /// </param>
        /// <param name="args">
        ///   The event arguments
        /// </param>
        void ActionPanelHandler_CancelMultipage(object sender, EventArgs args)
        {
            using (CancelMultipageDialog dialog = new CancelMultipageDialog())
            {
                dialog.DocumentOpen = BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
                dialog.PageOpen = BusinessEngine.Instance.ScanOperations.HaveImportedScan;
                dialog.PageCount = BusinessEngine.Instance.TaskEngine.PageCount;
                dialog.ShowDialog();

                switch (dialog.Result)
                {
                    case CancelMultipageDialog.ResultType.Page:
                        // Only the page is closed; the import-done event is queued after the close
                        // finishes so the state machine returns to the imported scan.
                        BusinessEngine.Instance.TaskEngine.ClosePage(true)
                            .ContinueWith(x => { BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ScanImportDone); });

                        break;
                    case CancelMultipageDialog.ResultType.Document:
                        // PageOpen is read from the dialog inside the continuation, captured
                        // before the dialog is disposed; with a page still imported the
                        // import-done event is queued, otherwise the view goes back to empty.
                        BusinessEngine.Instance.TaskEngine.CloseDocument(true).ContinueWith(x =>
                        {
                            if (dialog.PageOpen)
                            {
                                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ScanImportDone);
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


        /// <summary>
        ///   Invoked when one or more set pages need to be cancelled
        /// </summary>
        /// <param name="sender">
        ///   The object invoking the event
        /// </param>
        /// <param name="e">
        ///   The event arguments
        /// </param>
        void ActionPanelHandler_CancelSetCopy(object sender, EventArgs e)
        {
            using (CancelMultipageDialog dialog = new CancelMultipageDialog())
            {
                dialog.DocumentOpen = BusinessEngine.Instance.SetHandler.IsOpen;
                dialog.PageOpen = BusinessEngine.Instance.ScanOperations.HaveImportedScan;
                dialog.PageCount = BusinessEngine.Instance.SetHandler.Count;
                dialog.ShowDialog();

                switch (dialog.Result)
                {
                    case CancelMultipageDialog.ResultType.Page:
                        BusinessEngine.Instance.SetHandler.CancelPage();
                        break;
                    case CancelMultipageDialog.ResultType.Document:
                        BusinessEngine.Instance.SetHandler.CancelDocument();
                        // The set is cancelled synchronously, so the empty state is set at once
                        // when no page was imported.
                        if (!dialog.PageOpen)
                        {
                            MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
                        }
                        break;
                }
            }
        }

        #endregion

        #region Image Clean Handler

        /// <summary>
        ///   Initializes the Image Clean Handler.
        /// </summary>
        void InitializeImageCleanHandler()
        {
            imageClearHandler = new ImageClearHandler(this);
        }

        #endregion

        #region LED Control Handler

        /// <summary>
        ///   Initializes the Led Control Handler.
        /// </summary>
        void InitializeLedControlHandler()
        {
            ledControlHandler = new LedControlHandler();
        }

        #endregion

        #region Scan and Export handling

        /// <summary>
        ///   Tests to determine if the scan import operation can be performed.
        /// </summary>
        /// <returns>
        ///   True if operation can be performed, false otherwise.
        /// </returns>
        bool ValidateImportOperation()
        {
            // The task tab function is derived from the mode and whether TWAIN is off; scan and
            // preview share one branch because only scan mode is validated here.
            switch (TaskTab.GetTabFunction(MainProvider.StateMachineProperties.Mode, !Twain.Enabled))
            {
                case TaskTab.Function.Scan:
                case TaskTab.Function.Preview:
                    if (MainProvider.StateMachineProperties.IsScanMode)
                    {
                        // we can handle preview/scan validation in one, because only scan mode gets validated

                        if (!SetupPanel.Validate(ValidateOperation.Scan))
                        {
                            return false;
                        }

                        // The scan-to-email check is skipped in the free edition.
                        if (!ProductInformation.IsFreeEdition && !TestScanToEmailIsReady())
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!MainHelper.AllowCopyEditionFeatures)
                        {
                            MessageBox.Show(this, Resources.EditionErrorCopyTaskDialogText, Resources.EditionErrorDialogTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return false;
                        }

                        if (!SetupPanel.Validate(ValidateOperation.Copy))
                        {
                            return false;
                        }
                    }

                    break;
                case TaskTab.Function.Read:
                case TaskTab.Function.Set:
                    // Read and Set only validate the free panel when scan operations exist.
                    if (BusinessEngine.Instance.ScanOperations != null && freePanel.ValidateChildren() == false)
                    {
                        return false;
                    }
                    break;
                case TaskTab.Function.Open:
                    if (!sharePanel.Validate(ValidateOperation.Share))
                    {
                        return false;
                    }
                    break;
                case TaskTab.Function.None:
                    return false;
                case TaskTab.Function.Edit:
                    break;
                default:
                    // Any function not listed is treated as a programming error rather than
                    // silently allowed.
                    throw new ArgumentOutOfRangeException();
            }

            return true;
        }

        /// <summary>
        ///   Handles the pressing of the scan preview to screen button.
        /// </summary>
        /// <returns>
        ///   True if the scan import operaion succeeded, false otherwise.
        /// </returns>
        bool HandlePreviewButtonClick()
        {
            if (!SetupPanel.Validate(ValidateOperation.Prepare))
            {
                return false;
            }

            return Import(DestinationType.Preview);
        }

        /// <summary>
        ///   Asks the user whether unsaved changes of the current image may be discarded.
        /// </summary>
        /// <returns>
        ///   True if there are no unsaved changes or the user agreed to discard them, false otherwise.
        /// </returns>
        bool CheckUnsavedChanges()
        {
            if (!MainProvider.ImageAvailable)
            {
                return true;
            }

            // In edit mode both file parameter changes and multipage edits count as unsaved; in
            // other modes only scan parameter changes do.
            if (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.Edit)
            {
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

            // Returns true only when the user confirms with OK in the dialog.
            using (UnsavedChangesDialog dialog = new UnsavedChangesDialog())
            {
                dialog.ScaleFont();
                return DialogResult.OK == dialog.ShowDialog();
            }
        }

        /// <summary>
        ///   Performs a scan preview on screen operation.
        /// </summary>
        public void StartScanInPreviewMode()
        {
            // Does nothing unless the action panel is in preview mode.
            if (!ActionPanelHandler.PreviewMode.Value)
            {
                return;
            }

            // Buttons are only refreshed when starting failed; on success the state machine drives
            // the update.
            if (HandlePreviewButtonClick())
            {
                return;
            }

            SetButtons(MainProvider.StateMachineProperties);
        }

        /// <summary>
        ///   Performs a scan import operation.
        /// </summary>
        public void StartScan()
        {
            // The ready LED is switched off and the clear-image listener started before
            // validation, so both happen even when the scan is then refused.
            BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.ReadyLedOn = false;
            imageClearHandler.StartListeningToScan();

            if (HandleScanButtonClick())
            {
                return;
            }

            SetButtons(MainProvider.StateMachineProperties);
        }

        /// <summary>
        ///   Returns scan scan destination determined by settings and context.
        /// </summary>
        DestinationType GetScanDestination()
        {
            // TWAIN overrides every mode and always gets the TWAIN destination.
            if (Twain.Enabled) return DestinationType.Twain;

            switch (MainProvider.StateMachineProperties.Mode)
            {
                case TaskTab.Visible.Copy:
                    return DestinationType.Printer;
                case TaskTab.Visible.Share:
                    if (LoginToShare(BusinessEngine.Instance.ScanOperations) == false)
                        return DestinationType.None;
                    return DestinationType.Share;
                case TaskTab.Visible.Free:
                    if (BusinessEngine.Instance.ScanOperations.DestinationSettings.FileDestination.Value == FileDestinationType.Email)
                        return DestinationType.Email;
                    return DestinationType.File;
                default:
                    CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, $"Invalid mode ({MainProvider.StateMachineProperties.Mode})");
                    return DestinationType.None;
            }
        }

        /// <summary>
        ///   Returns the save destination determined by settings and context.
        /// </summary>
        DestinationType GetUpdateDestination()
        {
            if (Twain.Enabled) return DestinationType.Twain;

            switch (MainProvider.StateMachineProperties.Mode)
            {
                // Edit mode can only save back to file, so it is valid for saving but falls into
                // the error branch when scanning.
                case TaskTab.Visible.Edit:
                    return DestinationType.File;
                case TaskTab.Visible.Copy:
                    return DestinationType.Printer;
                case TaskTab.Visible.Share:
                    if (LoginToShare(BusinessEngine.Instance.ScanOperations))
                        return DestinationType.Share;
                    return DestinationType.None;
                case TaskTab.Visible.Free:
                    if (BusinessEngine.Instance.ScanOperations.DestinationSettings.FileDestination.Value == FileDestinationType.Email)
                        return DestinationType.Email;
                    return DestinationType.File;
                default:
                    CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, $"Invalid mode ({MainProvider.StateMachineProperties.Mode})");
                    return DestinationType.None;
            }
        }

        /// <summary>
        ///   Handles the pressing of the scan import button.
        /// </summary>
        /// <returns>
        ///   True if the scan import operaion succeeded, false otherwise.
        /// </returns>
        bool HandleScanButtonClick()
        {
            CtxScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            if (!ValidateImportOperation())
            {
                return false;
            }

            if (CheckUnsavedChanges() == false)
            {
                return false;
            }

            // Scan again
            if (stitchingWizard != null && !stitchingWizard.IsDisposed)
            {
                stitchingWizard.Scan();
                return false;
            }

            HistoryButtonShow(true);

            bool sheetFeed = scanOperations.ScannerPropertyInterface.ScannerType == ScannerType.SheetFeed;
            // Originals wider than 18 inches, converted into the current scan unit, count as wide;
            // on a sheet-feed scanner these need stitching or are rejected.
            bool wideOriginal =
                scanOperations.OriginalSettingsScan.Width.Value > CtxUnits.Scan.ConvertToCurrent(18,unitType.Inch);
            SizeMethodType sizeMethod = scanOperations.OriginalSettingsScan.SizeMethod.Value;

            // Auto size cannot be combined with a wide original on a sheet-feed scanner, so the
            // scan is refused before any stitching or destination work starts.
            if (sheetFeed && wideOriginal && sizeMethod == SizeMethodType.AutoSize)
            {
                MessageBox.Show(this, Resources.ScanButtonClick_FeatureCombinationNotPossible_Message,
                    Resources.ScanButtonClick_FeatureCombinationNotPossible_Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Stitching is only set up for manual size and never under TWAIN, where the scan is
            // handed to the TWAIN destination instead.
            scanOperations.StitchingRequired =
                sheetFeed && wideOriginal && sizeMethod == SizeMethodType.ManualSize && !Twain.Enabled;

            if (scanOperations.StitchingRequired)
            {
                // The wizard is assigned to the field and disposed when the using block ends, so a
                // later scan sees it as disposed and starts a fresh wizard instead of calling Scan
                // on it.
                using (stitchingWizard = new StitchingWizard())
                {
                    stitchingWizard.ScaleFont();
                    if (stitchingWizard.ShowDialog() != DialogResult.OK)
                        return false;
                }
            }

            // The destination is resolved after stitching, because a Share destination opens a
            // login and a failed login must cancel the scan.
            DestinationType destination = GetScanDestination();
            if (destination == DestinationType.None)
                return false;

            return Import(destination);
        }

        /// <summary>
        ///   Sets the appropriate parameters for a scan import
        /// </summary>
        /// <param name="destination">
        ///   The scan destination
        /// </param> 
        /// <returns>
        ///   True if the scan import operaion succeeded, false otherwise.
        /// </returns>
        bool Import(DestinationType destination)
        {
            // Import and Export both refuse to start while busy, before touching history, the
            // destination or auto update.
            if (CheckBusyState()) return false;
            CtxScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;
            SetAutoUpdateState(false);

            // Start of batch -- don't add to history yet

            history.AddNextToHistory = false;

            MainProvider.ParamsDestinationCurrent.Destination = destination;

            // End of batch -- new history entry for current parameters

            history.AddNextToHistory = true;

            // In batch mode the batch counter in file names only advances while continuous
            // scanning is still on and the file destination is unchanged; otherwise a new batch
            // starts and the accounting prompt is shown again.
            if (ActionPanelHandler.BatchMode.Value)
            {
                ContinuousScanning.Method = ContinuousScanning.MethodType.Batch;
                if (ContinuousScanning.Enabled && !scanOperations.HasFileDestinationChanged)
                {
                    FilePatternFormat.BatchCount++;
                }
                else
                {
                    BusinessEngine.Instance.GeneralOperations.AccountingSettings.HasPromptedForAccountingInformationInThisBatch = false;
                    FilePatternFormat.ResetBatchCount();
                }
            }

            // Continuous scanning is cleared before queuing the scan, so the next Import sees it
            // as enabled only if something sets it again after this scan.
            ContinuousScanning.Enabled = false;
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Scan);

            SetAutoUpdateState(true);

            return true;
        }

        /// <summary>
        ///   Tests to determine if the scan export operation can be performed.
        /// </summary>
        /// <param name="print">
        ///   True if printing the image, False otherwise.
        /// </param>
        /// <returns>
        ///   True if operation can be performed, false otherwise.
        /// </returns>
        bool ValidateExportOperation(bool print)
        {
            switch (MainProvider.StateMachineProperties.Mode)
            {
                case TaskTab.Visible.Copy:
                    if (!MainHelper.AllowCopyEditionFeatures)
                    {
                        MessageBox.Show(this, Resources.EditionErrorCopyTaskDialogText, Resources.EditionErrorDialogTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }

                    if (!SetupPanel.Validate(ValidateOperation.Copy))
                    {
                        return false;
                    }

                    break;
                case TaskTab.Visible.Free:
                    if (!SetupPanel.Validate(ValidateOperation.Free))
                    {
                        return false;
                    }

                    break;
                case TaskTab.Visible.Edit:
                    if (!MainHelper.AllowCopyEditionFeatures)
                    {
                        // Without copy edition features, colour management for printing must be
                        // off; the user may switch it off or cancel the export.
                        if (MainProvider.ParamsDestinationCurrent.PrintColorManagementMode.Value !=
                            ColorManagementType.Off)
                        {
                            if (MessageBox.Show(this, Resources.EditionErrorColorManagementDialogText,
                                    Resources.EditionErrorDialogTitle, MessageBoxButtons.OKCancel,
                                    MessageBoxIcon.Information) == DialogResult.OK)
                            {
                                MainProvider.ParamsDestinationCurrent.PrintColorManagementMode.Value =
                                        ColorManagementType.Off;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }

                    // In edit mode the validation follows the action: copy rules for printing,
                    // free rules for saving.
                    if (!SetupPanel.Validate(print ? ValidateOperation.Copy : ValidateOperation.Free))
                    {
                        return false;
                    }

                    break;
                case TaskTab.Visible.Share:
                    // Share validation here uses the overload without an operation, unlike import
                    // which validates for the Share operation.
                    if (sharePanel.Validate() == false)
                        return false;

                    break;
            }

            return true;
        }

        /// <summary>
        ///   Performs the print operation.
        /// </summary>
        public void Print()
        {
            if (HandlePrintButtonClick() == false)
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        ///   Handles the pressing of the scan print button.
        /// </summary>
        /// <returns>
        ///   True if the scan import operaion succeeded, false otherwise.
        /// </returns>
        bool HandlePrintButtonClick()
        {
            // Validate common settings
            if (!ValidateExportOperation(true))
            {
                return false;
            }

            // Start export
            return Export(DestinationType.Printer);
        }

        /// <summary>
        ///   Performs the save to file operation.
        /// </summary>
        public void Save()
        {
            if (HandleSaveButtonClick() == false)
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        ///   Handles the pressing of the save button.
        /// </summary>
        /// <returns>
        ///   True if the scan import operaion succeeded, false otherwise.
        /// </returns>
        bool HandleSaveButtonClick()
        {
            // Validate common settings
            if (!ValidateExportOperation(false))
            {
                return false;
            }

            //Get destination
            DestinationType destination = GetUpdateDestination();
            if (destination == DestinationType.None)
                return false;


            // Start export
            return Export(destination);
        }

        /// <summary>
        ///   Sets the destination and initiates the E transition.
        /// </summary>
        /// <param name="destination">
        ///   The export destination.
        /// </param>
        /// <returns>
        ///   True if the scan import operaion succeeded, false otherwise.
        /// </returns>
        bool Export(DestinationType destination)
        {
            if (CheckBusyState()) return false;
            SetAutoUpdateState(false);

            // Start of batch -- don't add to history yet

            history.AddNextToHistory = false;

            MainProvider.ParamsDestinationCurrent.Destination = destination;

            // End of batch -- new history entry for current parameters

            history.AddNextToHistory = true;

            CtxFileOperations fileOperations = BusinessEngine.Instance.FileOperations;
            // A multipage export needs a file state, a format that supports multipage and a loaded
            // multipage file; it then goes through SaveMultipageFile instead of the state machine
            // Save event.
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
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Save);
                // Auto update is only switched back on here for a single-page save; the multipage
                // branch leaves it off.
                SetAutoUpdateState(true);
            }

            return true;
        }

        /// <summary>
        ///   Logs the user in (if necessary) to their selected cloud share.
        /// </summary>
        bool LoginToShare(CtxScanOperations so)
        {
            // Logs in only when the selected share and tenant need it; on success the logout
            // control is refreshed.
            OneResultType oneResult = Command.LoginIfNecessary(Handle,
                        so.DestinationSettings.ShareDestination.Value.ToOneType(),
                        so.DestinationSettings.SharePlmTenant.Value);

            if (OneResultType.Success == oneResult)
            {
                sharePanel.UpdateLogout();
                return true;
            }

            MessageBox.Show(this, Resources.AuthenticationFailedText, Resources.AuthenticationFailedTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return false;
        }

        #endregion

        #region Application Menu handling

        /// <summary>
        ///   Intitializes the context menu for the wide system programs:
        ///   WideSystem, and ScanTest/Service
        /// </summary>
        void InitializeBelmetorProgramsMenuItems()
        {
            toolStripSeparator7.Visible = WideSystemSupported;
            CalibrateScannerToolStripMenuItem.Visible = CalibrationSupported;
        }

        /// <summary>
        ///   Adapts the menu to the functional requirements of the typeof edition 
        ///   (embedded or PC).
        /// </summary>
        void InitializeMenuItems()
        {
            CtxScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            bool embedded = EmbeddedOptions.IsEmbeddedOS;
            bool freeEdition = ProductInformation.IsFreeEdition;

            FullScreenToolStripMenuItem.Visible = !embedded;
            TouchModeToolStripMenuItem.Visible = !embedded && !freeEdition;

            PrinterSetupToolStripMenuItem.Visible = !freeEdition;
            EmailSetupToolStripMenuItem.Visible = !freeEdition;
            // The one-touch setup item needs scan operations, an enabled one-touch keyboard layout
            // and a non-free edition.
            oneTouchSetupToolStripMenuItem.Visible = scanOperations != null && scanOperations.ScannerPropertyInterface.KeyboardLayout != OneTouchKeyboardLayoutType.Disabled && !freeEdition;
            toolStripSeparator4.Visible = !embedded;

            // Hide the separator if neither the printer nor the oneTouch items are available
            if (!oneTouchSetupToolStripMenuItem.Visible && !PrinterSetupToolStripMenuItem.Visible)
            {
                toolStripSeparator4.Visible = false;
            }

            ActivateTrialToolStripMenuItem.Visible = ProductInformation.OptInTrialAllowed;
            ActivateTrialToolStripMenuItem.Checked = ProductInformation.OptInTrialEnabled;

            toolStripSeparator3.Visible = embedded;
            DateTimeToolStripMenuItem.Visible = embedded;
            NetworkSetupToolStripMenuItem.Visible = embedded;
            SleepTimerSetupMenuItem.Visible = embedded;
            toolStripSeparator9.Visible = embedded;

            SelectLanguageStripMenuItem.Visible = embedded;
            SoftwareUpdateToolStripMenuItem.Visible = embedded;
            ServiceToolStripMenuItem.Visible = embedded;
            ExportServiceFilesToolStripMenuItem.Visible = embedded;


            WideSystemToolStripMenuItem.Visible = WideSystemSupported;
            if (WideSystemSupported)
            {
                // Overwrite the text with the name of the installed program
                WideSystemToolStripMenuItem.Text = string.Format(Resources.LaunchProgram, VelnoTiaModule.WideSystem.Product);
            }

            // Embedded units rename registration to the scanner upgrade; the wide system program
            // items are only set up on PC.
            if (embedded)
            {
                RegistrationToolStripMenuItem.Text = Resources.UpgradeScanner;
            }
            else
            {
                InitializeBelmetorProgramsMenuItems();
            }

            // LEDs are only initialised when scan operations exist.
            if (scanOperations != null)
            {
                ledControlHandler.Initialize(this, scanOperations);
            }
        }

        /// <summary>
        ///   Handles the Click event of the <see cref="WideSystemToolStripMenuItem" />.
        /// </summary>
        void WideSystemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!WideSystemSupported)
            {
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, "WS is not installed.");
                return;
            }

            System.Diagnostics.Process.Start(WideSystemExe);
        }

        /// <summary>
        ///   Invoked when the CalibrateScannerToolStripMenu item is clicked
        /// </summary>
        /// <param name="sender">
        ///   The object invoking the event
        /// </param>
        /// <param name="e">
        ///   The event arguments
        /// </param>
        void CalibrateScannerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CalibrationSupported)
            {
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, "Calibrate Scanner not supported.");
                return;
            }

            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                // The embedded edition waits for calibration to finish; the PC edition starts it
                // and returns at once.
                MainHelper.RunProcessAndWait(WideSystemCalibrateExe, "-embedded:" + BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle);
            }
            else
            {
                // Use settings from the currently selected scanner and start calibration
                System.Diagnostics.Process.Start(WideSystemCalibrateExe, "-calibrate:" + BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle);
            }
        }

        /// <summary>
        ///   Invoked when the DateTimeSetupToolStripMenu item is clicked
        /// </summary>
        private void DateTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DateTimeSetupDialog.Run(this);
        }

        /// <summary>
        ///   Invoked when the NetworkSetupToolStripMenu item is clicked
        /// </summary>
        private void NetworkSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NetworkSetupDialog.Run(this);
        }

        /// <summary>
        ///   Invoked when the SleepTimerSetupDialog item is clicked
        /// </summary>
        void SleepTimerSetupMenuItem_Click(object sender, EventArgs e)
        {
            SleepTimerSetupDialog.Run(this);
        }

        /// <summary>
        ///   Invoked when the EmailSetupDialog item is clicked
        /// </summary>
        void EmailSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EmailSetupDialog.Run(this);
        }

        /// <summary>
        ///   Invoked when the ServiceMenuItem item is clicked
        /// </summary>
        void ServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!EmbeddedOptions.IsEmbeddedEdition)
            {
                MessageBox.Show(this, Resources.EmbeddedOnlyFeatureText,
                    Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            // Show the service password dialog before starting the service program
            string password = "<service-password>";

            using (PasswordDialog passwordDialog = new PasswordDialog(password))
            {
                passwordDialog.ScaleFont();
                if (passwordDialog.ShowDialog() == DialogResult.OK)
                {
                    // Hardware scanners use SCANtest if it is installed; software scanners start
                    // the wide system service on the current scanner and pass it the password.
                    if (!BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.IsSoftwareScanner)
                    {
                        if (VelnoTiaModule.ScanTest.Path == null)
                        {
                            CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, "SCANtest is not installed.");
                            return;
                        }

                        // Start ScanTest, not embedded...
                        MainHelper.RunProcessAndWait(ScanTestExe, @" ");
                    }
                    else
                    {
                        // Connect to default device
                        MainHelper.RunProcessAndWait(WideSystemServiceExe,
                            $@"WIDEsystem {BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle} -psw:{password}");
                    }
                }
            }
        }


        /// <summary>
        ///   Invoked when the ExportServiceFiles item is clicked
        /// </summary>
        void ExportServiceFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!EmbeddedOptions.IsEmbeddedEdition)
            {
                MessageBox.Show(this, Resources.EmbeddedOnlyFeatureText,
                    Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            string path;

            using (FolderBrowser folderBrowserDlg = new FolderBrowser(true, true, !EmbeddedOptions.IsEmbeddedEdition)
            {
                SelectionMode = FolderBrowser.SelectionModeType.AllFoldersExceptMyComputerAndRoot,
                InitialDirectory = ""
            })
            {
                if (folderBrowserDlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                path = folderBrowserDlg.SelectedPath;
            }

            // The file name carries a timestamp down to seconds, so repeated exports into one
            // folder get separate names.
            string filename = $@"ServicePackage_{DateTime.Now.ToString("yyyyMMdd_HHmmss")}.zip";

            using (ExportServiceFilesDialog dlg = new ExportServiceFilesDialog(Path.Combine(path, filename)))
            {
                dlg.ScaleFont();
                dlg.ShowDialog();
            }
        }

        /// <summary>
        ///   Invoked when the SelectLanguageStripMenu item is clicked
        /// </summary>
        void SelectLanguageStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show(this, Resources.MenuItem_ChangeLanguageText, Resources.MenuItem_ChangeLanguageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                // The keyboard culture is cleared and saved before exiting with code 8, so the
                // next start asks for a language.
                Settings.Default.KeyboardCulture = "";
                Settings.Default.Save();

                Environment.ExitCode = 8;
                CloseForm(true);
            }
        }

        /// <summary>
        ///   Invoked when the SoftwareUpdateToolStripMenu item is clicked
        /// </summary>
        void SoftwareUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes ==
                 MessageBox.Show(this, Resources.MenuItem_SoftwareUpdateText, Resources.MenuItem_SoftwareUpdateTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                // Exit code 3 is passed to whatever started the application when the user asks for
                // a software update.
                Environment.ExitCode = 3;
                CloseForm(true);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        ///   Invoked when a key is released
        /// </summary>
        /// <param name="sender">
        ///   The object invoking the event
        /// </param>
        /// <param name="e">
        ///   The event arguments
        /// </param>
        void NEXTImageForm_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F9:
                case Keys.F10:
                {
                    // F9 and F10 go to the software media buttons only when these are available;
                    // otherwise the key is left unhandled.
                    if (MediaButtonHandler.IsSoftwareMediaButtonAvailable)
                    {
                        actionPanel.MediaButtonHandler.OnKeyUp(e.KeyCode);
                        e.Handled = true;
                    }
                }
                    break;
            }
        }

        #endregion

        #region History

        /// <summary>
        ///   Open the history mode form.
        /// </summary>
        void EnterScanHistoryMode()
        {
            CtxGeneralOperations generalOperations = BusinessEngine.Instance.GeneralOperations;

            using (ScanHistoryForm dlg = new ScanHistoryForm())
            {
                dlg.Initialize(ScanHistoryManager.ScanHistory);
                dlg.ScaleFont();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    generalOperations.History.SelectedScanEntry = dlg.SelectedScanEntry;
                    generalOperations.History.Active = true;
                    // The handler is registered before the scan event is queued so it is in place
                    // when history playback starts; it removes itself after the first active
                    // playback.
                    BusinessEngine.Instance.StateMachine.NotifyEntryEditScan +=
                        StateMachineOnNotifyEntryEditScan;
                    BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Scan);
                }
            }
        }

        /// <summary>
        ///   Invoked when the state machine has triggered the history play back
        /// </summary>
        void StateMachineOnNotifyEntryEditScan()
        {
            // Calls made while history is not active are ignored and leave the handler registered.
            if (!BusinessEngine.Instance.GeneralOperations.History.Active)
            {
                return;
            }

            imageClearHandler.ReStartClearImageTimer();
            BusinessEngine.Instance.StateMachine.NotifyEntryEditScan -= StateMachineOnNotifyEntryEditScan;
        }

        #endregion
    }
}
