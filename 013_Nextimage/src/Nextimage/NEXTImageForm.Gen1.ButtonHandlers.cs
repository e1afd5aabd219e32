/*
 * Handles the main form's toolbar and action buttons: undo and redo, help, switching between scan,
 * copy, file and share modes, crop, measure and zoom tools, and the import (preview, scan) and
 * export (print, save) paths. Each action button follows one pattern: its Click handler disables
 * the action buttons, then calls a Handle…Click method, and it restores them through SetButtons
 * only when that method returns false. Import and Export set the destination parameter while
 * history recording is off, then queue a state machine event (ImportPreview or ExportDone) instead
 * of doing the work directly. Mode switches and loads are gated by CheckBusyState and
 * CheckUnsavedChanges.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using CtxLog;
using CtxNextImageViewerWrapper.Tools;
using Galretia.Cloud.One;
using IxroRo;
using Galretia.EmbeddedSetup;
using IxnoRel.Features;
using IxnoRel.Features.FilePattern;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.IO;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel;
using Galretia.SetupPanel.Dialogs;
using NEXTImage.Dialogs;
using NEXTImage.Dialogs.StitchingWizard;
using NEXTImage.Helpers;
using Helpers = NEXTImage.Helpers;
using NEXTImage.Properties;
using NEXTImage.Viewers;
using MessageBox = IxroRo.MessageBox;

namespace NEXTImage
{
    public partial class NEXTImageForm : Form
    {
        /// <summary>
        /// Lock-free accessors: each retry rebuilds the combined delegate from the latest snapshot
        /// of processingDone. The loop ends only once CompareExchange confirms no other thread
        /// swapped processingDone in between, so a concurrent add or remove is never lost.
        /// </summary>
        private event EventHandler<EventArgs> ProcessingDone
        {
            add
            {
                EventHandler<EventArgs> seen = processingDone;
                EventHandler<EventArgs> expected;
                do
                {
                    expected = seen;
                    var updated = (EventHandler<EventArgs>)Delegate.Combine(expected, value);
                    // CompareExchange returns whatever processingDone held before the call, so
                    // equality with expected is the only sign that the swap took effect.
                    seen = Interlocked.CompareExchange(ref processingDone, updated, expected);
                }
                while (!ReferenceEquals(seen, expected));
            }
            // Mirrors the add accessor. Delegate.Remove returns null when the last handler goes,
            // which leaves processingDone null rather than an empty delegate.
            remove
            {
                EventHandler<EventArgs> seen = processingDone;
                EventHandler<EventArgs> expected;
                do
                {
                    expected = seen;
                    var updated = (EventHandler<EventArgs>)Delegate.Remove(expected, value);
                    seen = Interlocked.CompareExchange(ref processingDone, updated, expected);
                }
                while (!ReferenceEquals(seen, expected));
            }
        }

        private void UndoButton_Click(object sender, EventArgs e)
        {
            // Undo runs only when the GUI state carries the ViewerEmpty or ActionEditing flag. In
            // any other state the click is ignored.
            if (!MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerEmpty) && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing))
            {
                return;
            }
            // protectPresetSet is raised only for the duration of the history replay and is
            // cleared right after it.
            protectPresetSet = true;
            history.Undo(1);
            protectPresetSet = false;
        }

        private void RedoButton_Click(object sender, EventArgs e)
        {
            if (!MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerEmpty) && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing))
            {
                return;
            }
            // Same flag bracketing as in UndoButton_Click, around a single redo step.
            protectPresetSet = true;
            history.Redo(1);
            protectPresetSet = false;
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            // Help clicked with Ctrl+Shift+Alt all held opens the current log file instead of
            // help. If that fails, it falls through to the normal F1 help.
            if (ModifierKeys.HasFlag(Keys.Shift) && ModifierKeys.HasFlag(Keys.Control) && ModifierKeys.HasFlag(Keys.Alt))
            {
                if (TryShowCurrentLogFile())
                {
                    return;
                }
            }
            // SendWait posts an F1 keystroke and waits for it to be processed, so the form's
            // regular F1 help handling runs.
            SendKeys.SendWait("{F1}");
        }

        private bool TryShowCurrentLogFile()
        {
            // Every exception is swallowed and yields false, so the help button still falls back
            // to F1 on any failure.
            try
            {
                var currentLog = new FileInfo(CtxLog.LogFileSettings.FileFullPath);
                if (currentLog.Exists)
                {
                    // Flushing before Notepad opens the file makes buffered log entries visible in
                    // it.
                    CtxLog.Log.Flush();

                    var notepad = new Process { StartInfo = new ProcessStartInfo("notepad.exe", currentLog.FullName) };
                    return notepad.Start();
                }
            }
            catch
            {
            }
            // Also reached when the log file does not exist.
            return false;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            CloseForm(false);
        }

        private void ScanModeButton_Click(object sender, EventArgs e)
        {
            // Leaving File mode asks about unsaved changes first. A refusal, or a busy state,
            // forces the button back to unchecked.
            if (CheckBusyState() || (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File && !CheckUnsavedChanges()))
            {
                ScanModeButton.Checked = false;
            }
            else
            {
                // The button's check state is flipped here. History-button refresh and the mode
                // switch follow only when the guards pass.
                ScanModeButton.Checked = !ScanModeButton.Checked;
                UpdateHistoryButton(true);
                SetMode(TaskTab.Visible.Scan);
            }
        }

        private void CopyModeButton_Click(object sender, EventArgs e)
        {
            if (CheckBusyState() || (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File && !CheckUnsavedChanges()))
            {
                CopyModeButton.Checked = false;
            }
            else
            {
                CopyModeButton.Checked = !CopyModeButton.Checked;
                UpdateHistoryButton(true);
                SetMode(TaskTab.Visible.Copy);
            }
        }

        private void FileModeButton_Click(object sender, EventArgs e)
        {
            // The guard is mirrored here: unsaved changes are checked when entering File mode from
            // another mode, not when already in it.
            if (CheckBusyState() || (MainProvider.StateMachineProperties.Mode != TaskTab.Visible.File && !CheckUnsavedChanges()))
            {
                FileModeButton.Checked = false;
                return;
            }
            FileModeButton.Checked = !FileModeButton.Checked;
            SetMode(TaskTab.Visible.File);

            // Unlike Scan and Copy, the history button is refreshed with false and after SetMode.
            UpdateHistoryButton(false);
        }

        private void ShareModeButton_Click(object sender, EventArgs e)
        {
            // Same guard as the Scan and Copy buttons: unsaved changes matter only when leaving
            // File mode.
            if (CheckBusyState() || (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File && !CheckUnsavedChanges()))
            {
                ShareModeButton.Checked = false;
                return;
            }
            ShareModeButton.Checked = !ShareModeButton.Checked;
            SetMode(TaskTab.Visible.Share);

            UpdateHistoryButton(false);
        }

        private void CropButton_Click(object sender, EventArgs e)
        {
            SetCropMode(CropButton.Checked);
        }

        /// <summary>
        /// Keeps the button, the viewer's touch crop flag and the paper frame mode in step. The
        /// paper frame mode is computed last, after both crop flags are updated.
        /// </summary>
        private void SetCropMode(bool on)
        {
            CropButton.Checked = on;
            MainViewer.TouchModeCrop = on;
            MainViewer.PaperFrame.Mode = GetToolModeChange();
        }

        private void MeasureButton_Click(object sender, EventArgs e)
        {
            // Acts as a toggle. If a measure tool already exists, it is made the active tool and
            // then ended.
            if (ToolDefined(Tool.Measure))
            {
                ActiveTool = Tool.Measure;
                ToolEnd();
            }
            else
            {
                // Any other active tool is ended first, except the paper frame, which stays active
                // alongside the measure tool.
                if (ActiveTool != Tool.PaperFrame)
                {
                    ToolEnd();
                }
                ToolBegin(Tool.Measure);
                MainViewer.ToolMeasure.Mode = ToolMode.Freeinsert;
                // Resets the readout to a zero size and zero values before the first measurement
                // is drawn.
                SetMeasureToolLabelText(new Size(0, 0), 0.0, 0.0, 0.0);
                MeasureToolLabel.Visible = true;
                MeasureToolLabel2.Visible = true;
                MeasureButton.Checked = true;
            }
        }

        private void ZoomAllButton_Click(object sender, EventArgs e)
        {
            // Only this button turns the timer-driven auto zoom on. Every manual zoom button below
            // turns it off.
            MainViewer.AutoZoomOnTimerElapsed = true;
            // Holding Alt passes true to ZoomToAllFrames.
            MainViewer.ZoomToAllFrames((ModifierKeys & Keys.Alt) != Keys.None);
            MainViewer.UpdateImage();
        }

        private void ZoomSelectButton_Click(object sender, EventArgs e)
        {
            // Toggle behaviour: a second click while Select is active ends it and stops. An active
            // color picker is ended and the select tool then starts.
            switch (ActiveTool)
            {
                case Tool.Select:
                    ToolEnd();
                    return;
                case Tool.ColorPicker:
                    ToolEnd();
                    break;
            }
            MainViewer.AutoZoomOnTimerElapsed = false;
            MainViewer.ToolAnts.Mode = ToolMode.Freeinsert;
            // The paper frame is set idle only while the viewer timer is not running.
            if (!MainViewer.IsTimerRunning)
            {
                MainViewer.PaperFrame.Mode = ToolMode.Idle;
            }
            ToolBegin(Tool.Select);
        }

        private void ZoomInButton_Click(object sender, EventArgs e)
        {
            MainViewer.AutoZoomOnTimerElapsed = false;
            // Steps zoom by the square root of two, so two clicks double it. For example, 1.0
            // becomes 1.414, then 2.0.
            MainViewer.Zoom *= Math.Sqrt(2.0);
            MainViewer.UpdateImage();
        }

        private void ZoomOutButton_Click(object sender, EventArgs e)
        {
            MainViewer.AutoZoomOnTimerElapsed = false;
            MainViewer.Zoom /= Math.Sqrt(2.0);
            MainViewer.UpdateImage();
        }

        private void Zoom100PercentButton_Click(object sender, EventArgs e)
        {
            MainViewer.AutoZoomOnTimerElapsed = false;
            MainViewer.Zoom = 1.0;
            MainViewer.UpdateImage();
        }

        /// <summary>
        /// Returns true when an import (scan or preview) may start. The task function comes from
        /// the mode and whether the TWAIN argument is Off.
        /// </summary>
        private bool ValidateImportOperation()
        {
            switch (TaskTab.GetTabFunction(MainProvider.StateMachineProperties.Mode, TwainArgument == TwainArgumentType.Off))
            {
                case TaskTab.Function.File:
                case TaskTab.Function.Thumbnail:
                    // Scanning to file must pass ScanToFile validation. After that, the Embedded
                    // edition passes directly and other editions depend on TestScanToEmailIsReady.
                    if (MainProvider.StateMachineProperties.IsScanMode)
                    {
                        if (!SetupPanel.Validate(ValidateOperation.ScanToFile))
                        {
                            return false;
                        }
                        if (ProductInformation.Edition == ProductInformation.EditionEnum.Embedded || TestScanToEmailIsReady())
                        {
                            return true;
                        }
                        return false;
                    }
                    // Outside scan mode the import is a copy, which needs copy-edition features.
                    // Without them, an edition error box is shown.
                    if (!MainHelper.AllowCopyEditionFeatures)
                    {
                        MessageBox.Show(this, Resources.EditionErrorCopyTaskDialogText, Resources.EditionErrorDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                    if (SetupPanel.Validate(ValidateOperation.ScanToCopy))
                    {
                        return true;
                    }
                    return false;
                case TaskTab.Function.Production:
                case TaskTab.Function.File_Simple:
                    if (quickPanel.ValidateChildren())
                    {
                        return true;
                    }
                    return false;
                case TaskTab.Function.UploadOnly:
                    if (sharePanel.Validate(ValidateOperation.ScanToShareUploadOnly))
                    {
                        return true;
                    }
                    return false;
                case TaskTab.Function.UploadAndShare:
                    // Upload-and-share imports are always refused here.
                    return false;
                default:
                    // Any function not listed throws. None needs no validation and always passes.
                    throw new ArgumentOutOfRangeException();
                case TaskTab.Function.None:
                    return true;
            }
        }

        private void PreviewButton_Click(object sender, EventArgs e)
        {
            DisableActionButtons();
            if (!HandlePreviewButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// Preview imports with destination Nil once validation passes.
        /// </summary>
        private bool HandlePreviewButtonClick()
        {
            if (!ValidateImportOperation())
            {
                return false;
            }
            return Import(DestinationType.Nil);
        }

        /// <summary>
        /// Returns true when the caller may go on. A true result means there is nothing to lose or
        /// the user confirmed in the dialog.
        /// </summary>
        private bool CheckUnsavedChanges()
        {
            if (!MainProvider.ImageAvailable)
            {
                return true;
            }
            // Any non-Off TWAIN argument skips the unsaved-changes check entirely.
            if (TwainArgument != 0)
            {
                return true;
            }
            if (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File)
            {
                // In File mode, changes count if file parameters changed since the last save or
                // the multipage controller reports unsaved pages. Other modes look only at the
                // scan parameters.
                if (!BusinessEngine.Instance.FileOperations.ParameterChangedSinceLastSave && !BusinessEngine.Instance.MultipageController.HasUnsavedChanges())
                {
                    return true;
                }
            }
            else if (!BusinessEngine.Instance.ScanOperations.ParameterChangedSinceLastSave)
            {
                return true;
            }
            var dlg = new UnsavedChangesDialog();
            dlg.ScaleFont();
            // Only an OK result from the dialog lets the caller proceed. Any other result cancels
            // the action.
            return DialogResult.OK == dlg.ShowDialog();
        }

        private void ScanButton_Click(object sender, EventArgs e)
        {
            // The scanner LED is switched off before anything else, even if validation later
            // fails.
            BusinessEngine.Instance.ScanOperations.ScannerInterface.LedOn = false;

            DisableActionButtons();
            // The image clear handler starts listening before the scan is handled.
            imageClearHandler.StartListeningToScan();
            if (!HandleScanButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        private bool HandleScanButtonClick()
        {
            // Order of checks: validation, unsaved changes, an open stitching wizard, the
            // forbidden head-tracker combination, the stitching wizard, the share login, and
            // finally the destination choice.
            CtxScanOperations so = BusinessEngine.Instance.ScanOperations;
            if (!ValidateImportOperation())
            {
                return false;
            }
            if (!CheckUnsavedChanges())
            {
                return false;
            }
            // While a stitching wizard is still open, the click is forwarded to it. Returning
            // false restores the buttons, because no new import was queued.
            if (stitchingWizard != null && !stitchingWizard.IsDisposed)
            {
                stitchingWizard.Scan();
                return false;
            }
            UpdateHistoryButton(true);
            bool isHeadTrackerScanner = so.ScannerInterface.ScannerFamily == ScannerFamilyType.HeadTracker;
            // Width is compared against 18 inches converted to the current scan units. For
            // example, a 24-inch width gives useStitching true.
            bool useStitching = so.OriginalSettingsScan.Width.Value > CtxUnits.Scan.ConvertToCurrent(18.0, unitType.Inch);
            bool isSizeMethodCustom = so.OriginalSettingsScan.SizeMethod.Value == SizeMethodType.Custom;
            // A head-tracker scanner with a wide custom-size scan is rejected with a message.
            if (isHeadTrackerScanner && useStitching && isSizeMethodCustom)
            {
                string message = Resources.ScanButtonClick_FeatureCombinationNotPossible_Message;
                MessageBox.Show(this, message, Resources.ScanButtonClick_FeatureCombinationNotPossible_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Stitching is needed only for a head-tracker scanner with a wide auto-size scan and
            // no TWAIN argument.
            so.StitchingRequired = isHeadTrackerScanner && useStitching && so.OriginalSettingsScan.SizeMethod.Value == SizeMethodType.Auto && TwainArgument == TwainArgumentType.Off;
            if (so.StitchingRequired)
            {
                // The wizard is modal and disposed after the using block. The field keeps the
                // disposed instance, which is why the check above also tests IsDisposed.
                using (stitchingWizard = new StitchingWizard())
                {
                    stitchingWizard.ScaleFont();
                    DialogResult result = stitchingWizard.ShowDialog();
                    if (result != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }
            // In share mode a failed login aborts the scan. LoginToShare has already shown the
            // error.
            if (MainProvider.StateMachineProperties.IsShareMode && !LoginToShare(so))
            {
                return false;
            }
            DestinationType destination;
            // Copy maps to Print and Share maps to Email. Every other mode scans to file.
            switch (MainProvider.StateMachineProperties.Mode)
            {
                case TaskTab.Visible.Copy:
                    destination = DestinationType.Print;
                    break;
                case TaskTab.Visible.Share:
                    destination = DestinationType.Email;
                    break;
                default:
                    destination = DestinationType.ScanToFile;
                    break;
            }
            // With a TWAIN argument set, scan-to-file becomes ScanToARX.
            if (destination == DestinationType.ScanToFile && TwainArgument != 0)
            {
                destination = DestinationType.ScanToARX;
            }
            // The stitcher's work folder is a Stitching subfolder under the user's temp directory,
            // passed to the task engine by property name.
            string workPath = Path.Combine(SystemUser.Temp, @"Stitching\");
            so.TaskEngine.Properties.SetValue("TE_ImageStitcherWorkPath", workPath);
            return Import(destination);
        }

        /// <summary>
        /// Queues the import through the state machine. It returns false only when busy, and in
        /// that case nothing has been changed.
        /// </summary>
        private bool Import(DestinationType destination)
        {
            if (CheckBusyState())
            {
                return false;
            }
            CtxScanOperations so = BusinessEngine.Instance.ScanOperations;
            SetAutoUpdateState(false);
            // The destination change is made with history recording off, so it is not added to the
            // undo history. Recording is turned back on immediately after.
            history.AddNextToHistory = false;
            MainProvider.ParamsDestinationCurrent.Destination.Value = destination;
            history.AddNextToHistory = true;

            if (BatchButton.Checked)
            {
                continouosScanningMethod = ContinouosScanningMethodType.BatchScanning;
                // In batch mode, a scan while the continuous timer runs and the file path is
                // unchanged continues the batch and bumps BatchCount. Otherwise a new batch
                // starts, with a reset count and a fresh accounting prompt.
                if (ContinuousScanningTimer.Enabled && so.IsFilePathUnchanged)
                {
                    FilePatternFormat.BatchCount += 1L;
                }
                else
                {
                    so.BatchSettings.HasPromptedForAccountingInformationInThisBatch = false;
                    FilePatternFormat.ResetBatchCount();
                }
            }
            // The continuous scanning timer is stopped before the import event is queued.
            ContinuousScanningTimer.Enabled = false;
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ImportPreview);

            SetAutoUpdateState(true);

            // The writer's page count is reset to 0 only when no multipage file is open, that is,
            // when the close-multipage button is hidden.
            if (!CloseMultipageButton.Visible)
            {
                so.FileWriterInterface.PageCount = 0;
            }

            return true;
        }

        /// <summary>
        /// Returns true when an export may run. Print and save use different validation in File
        /// mode.
        /// </summary>
        private bool ValidateExportOperation(bool print)
        {
            switch (MainProvider.StateMachineProperties.Mode)
            {
                case TaskTab.Visible.Copy:
                    if (!MainHelper.AllowCopyEditionFeatures)
                    {
                        MessageBox.Show(this, Resources.EditionErrorCopyTaskDialogText, Resources.EditionErrorDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                    if (!SetupPanel.Validate(ValidateOperation.ScanToCopy))
                    {
                        return false;
                    }
                    break;
                case TaskTab.Visible.Scan:
                    if (!SetupPanel.Validate(ValidateOperation.SaveToFile))
                    {
                        return false;
                    }
                    break;
                case TaskTab.Visible.File:
                    // In File mode, without copy-edition features, color management must be None.
                    // OK in the prompt switches it to None and continues, while Cancel aborts the
                    // export.
                    if (!MainHelper.AllowCopyEditionFeatures && MainProvider.ParamsDestinationCurrent.PrintColorManagementMode.Value != ColorManagementType.None)
                    {
                        if (MessageBox.Show(this, Resources.EditionErrorColorManagementDialogText, Resources.EditionErrorDialogTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                        {
                            MainProvider.ParamsDestinationCurrent.PrintColorManagementMode.Value = ColorManagementType.None;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    // File mode validates as ScanToCopy when printing and as SaveToFile when
                    // saving.
                    if (!SetupPanel.Validate(print ? ValidateOperation.ScanToCopy : ValidateOperation.SaveToFile))
                    {
                        return false;
                    }
                    break;
                case TaskTab.Visible.Share:
                    if (!sharePanel.Validate())
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }

        private void PrintButton_Click(object sender, EventArgs e)
        {
            DisableActionButtons();
            if (!HandlePrintButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// Printing exports with destination Copy.
        /// </summary>
        private bool HandlePrintButtonClick()
        {
            if (!ValidateExportOperation(print: true))
            {
                return false;
            }
            return Export(DestinationType.Copy);
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            DisableActionButtons();
            if (!HandleSaveButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        private bool HandleSaveButtonClick()
        {
            CtxScanOperations so = BusinessEngine.Instance.ScanOperations;
            // Destination precedence: a TWAIN argument gives ARX, then share mode gives Share,
            // otherwise File.
            DestinationType destination = DestinationType.File;
            if (TwainArgument != 0)
            {
                destination =  DestinationType.ARX;
            }
            else if (MainProvider.StateMachineProperties.IsShareMode)
            {
                destination = DestinationType.Share;

                // The share login happens before export validation, so the login prompt can appear
                // even if validation then fails.
                if (!LoginToShare(so))
                {
                    return false;
                }
            }
            if (!ValidateExportOperation(false))
            {
                return false;
            }
            // AddLastPage is cleared before every save export.
            so.FileWriterInterface.AddLastPage = false;
            return Export(destination);
        }

        /// <summary>
        /// Mirrors Import. A busy state returns false, and otherwise the destination is set outside
        /// the history and ExportDone is queued.
        /// </summary>
        private bool Export(DestinationType destination)
        {
            if (CheckBusyState())
            {
                return false;
            }
            SetAutoUpdateState(false);

            history.AddNextToHistory = false;
            MainProvider.ParamsDestinationCurrent.Destination.Value = destination;
            history.AddNextToHistory = true;
            // A loaded multipage file in File state with a multipage format is saved directly by
            // SaveMultipageFile. On that path no ExportDone event is queued.
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) && PropertyInterface.FileWriterPropertyInterface.IsMultipageFormat(MainProvider.ParamsDestinationCurrent.FileFormat.Value) && BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded)
            {
                SaveMultipageFile();
                return true;
            }
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ExportDone);

            SetAutoUpdateState(true);

            return true;
        }

        private bool LoginToShare(CtxScanOperations so)
        {
            // Logs in to the configured share destination and tenant only if needed.
            var res = Command.LoginIfNecessary(Handle, so.DestinationSettings.ShareDestination.Value.ToOneType(), so.DestinationSettings.SharePlmTenant.Value);
            switch (res)
            {
                case OneResultType.Success:
                    sharePanel.UpdateLogout();
                    return true;
                // Every result other than Success counts as a failure and shows the authentication
                // error.
                default:
                    MessageBox.Show(this, Resources.AuthenticationFailedText, Resources.AuthenticationFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
            }
        }

        internal void StopButton_Click(object sender, EventArgs e)
        {
            // In scan history mode the abort goes through the state machine as an Aborted event.
            // Otherwise the running task is aborted directly.
            if (BusinessEngine.Instance.Session.ScanHistoryMode)
            {
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Aborted);
            }
            else
            {
                try
                {
                    BusinessEngine.Instance.AbortCurrentTask();
                }
                catch (Exception)
                {
                    // override is necessary to make sure GUI is responsive again even if engine is not completely ready
                    MainProvider.StateMachineProperties.State = MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) ? GuiStateType.FileView : GuiStateType.ScanEmpty;
                }
            }
            // A pending image clear is cancelled on both paths.
            imageClearHandler.CancelClearImage();
        }

        private void CloseMultipageButton_Click(object sender, EventArgs e)
        {
            DisableActionButtons();
            if (!HandleCloseMultipageButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// Closes the open multipage file. If it was bound for email, it also offers to send it,
        /// then returns the GUI to an empty scan state.
        /// </summary>
        private bool HandleCloseMultipageButtonClick()
        {
            if (!CheckUnsavedChanges())
            {
                return false;
            }
            CtxScanOperations so = BusinessEngine.Instance.ScanOperations;
            // The open state and the email destination are read before MultipageFileOpen is
            // cleared, because clearing it is what closes the file.
            bool multipageOpen = so.FileWriterInterface.MultipageFileOpen;
            bool isEmail = so.DestinationSettings.FileDestination.Value == FileDestinationType.EMail;
            so.FileWriterInterface.MultipageFileOpen = false;
            UpdateCloseMultipageButton();
            if (multipageOpen && isEmail)
            {
                string filename = so.FileWriterInterface.MultipageTempFile;
                // A missing temp file returns false, so the action buttons are restored.
                bool canNotifySendEmail = FileUtility.FileExists(filename);
                if (!canNotifySendEmail)
                {
                    return false;
                }
                var fi = new FileInfo(filename);
                double fileSizeThreshold = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AttachmentSizeWarnLimit.Value;
                // The warn limit is multiplied by 2^20, treating it as mebibytes. For example, 10
                // becomes 10,485,760 bytes.
                fileSizeThreshold *= Math.Pow(2, 20);
                if (fi.Length > fileSizeThreshold)
                {
                    // Only files above the limit ask the user. Smaller files are sent without
                    // asking.
                    canNotifySendEmail = businessLayer_NotifyAskUserToContinueSendingLargeEmail(fi.Length);
                }
                if (canNotifySendEmail)
                {
                    businessLayer_NotifySendEmail(filename);
                }
            }
            // If the state machine is not in View, the close goes through an Aborted event. In
            // View, the GUI state is set directly to ScanEmpty.
            if (BusinessEngine.Instance.StateMachine.CurrentState != StateMachine.StateType.View)
            {
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Aborted);
            }
            else
            {
                MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
            }
            return true;
        }

        private bool MultipageSaveInProgress { get; set; }

        private void MultiPageDialogButton_Click(object sender, EventArgs e)
        {
            // Re-entry guard: a click while LoadMultipageFile is still running is ignored.
            if (m_multipageDialogOpen)
            {
                return;
            }
            m_multipageDialogOpen = true;
            LoadMultipageFile(false);
            m_multipageDialogOpen = false;
        }

        private void OpenButton_Click(object sender, EventArgs e)
        {
            DisableActionButtons();
            if (!HandleOpenButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// Loads an image chosen by the user. Auto update is off from validation until the dialog
        /// and load finish, and it is turned back on for every return after it is switched off.
        /// </summary>
        private bool HandleOpenButtonClick()
        {
            if (!CheckUnsavedChanges())
            {
                return false;
            }
            SetAutoUpdateState(false);
            if (!SetupPanel.Validate(ValidateOperation.ScanToOpen))
            {
                SetAutoUpdateState(true);
                return false;
            }
            // Builds a semicolon-joined, alphabetically sorted pattern list from the reader's
            // extensions. For example, {"tif", "jpg"} gives "*.jpg;*.tif".
            string filter = string.Join(";", BusinessEngine.Instance.FileOperations.FileReaderInterface.Extensions.OrderBy(x => x).Select(x => "*." + x));
            bool result = false;
            // Touch mode uses the file-only FolderBrowser, while the desktop uses the standard
            // OpenFileDialog.
            if (AppMode.TouchMode)
            {
                var fb = new FolderBrowser(true, true, !EmbeddedOptions.IsEmbeddedEdition)
                {
                    SelectionMode = FolderBrowser.SelectionModeType.FileOnly,
                    Title = Resources.SelectAImageFile,
                    Filter = filter,
                    InitialDirectory = lastOpenenedDirectory ?? ""
                };
                if (fb.ShowDialog() == DialogResult.OK)
                {
                    // Only the touch path remembers the last folder, and it reopens there next
                    // time.
                    lastOpenenedDirectory = Path.GetDirectoryName(fb.SelectedPath);
                    result = LoadFile(fb.SelectedPath);
                }
            }
            else
            {
                var dlg = new OpenFileDialog
                {
                    Filter = Resources.ImageFiles + "|" + filter + "|" + Resources.AllFiles + "|*.*",
                    Title = Resources.SelectAImageFile
                };
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    result = LoadFile(dlg.FileName);
                }
            }
            SetAutoUpdateState(true);

            // False when the dialog is cancelled or when LoadFile fails.
            return result;
        }
    }
}
