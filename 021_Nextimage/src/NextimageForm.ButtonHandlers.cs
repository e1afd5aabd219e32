/*
 * Handles the main form's toolbar, menu and split-bar events: mode switching, undo and redo, zoom,
 * opening files, closing or exporting multipage documents, e-mail setup checks and cancel requests
 * from the action panel. Most handlers first check shared state (the Busy flag, the state and mode
 * in MainProvider.StateMachineProperties, and unsaved changes) before acting. When they refuse,
 * they either uncheck the pressed button or call SetButtons so the toolbar matches the state
 * again. Changes to business state go through BusinessEngine.Instance, often by queuing Cancel or
 * Close events on its state machine. Busy and ProcessingDone connect long-running work to the
 * BusyDialog, and the continuous-scanning timer starts scans by simulating an F2 key press on the
 * UI thread.
 */
namespace Nextimage
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Security.Principal;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using IxroRo;
    using CtxLog;
    using VelnoTia;
    using JalreTix;
    using IxroRo;
    using IxnoRel.Features;
    using IxnoRel.Settings;
    using IxnoRel.Settings.Group;
    using IxnoRel.Settings.Item;
    using IxnoRel.StateMachine;
    using IxnoRel.StateMachine.Multipage;
    using static IxnoRel.StateMachine.RemoteHandler;
    using IxnoRel.TaskEngine;
    using IxnoRel.TaskEngine.ExtensionMethods;
    using Galretia.SetupPanel;
    using Galretia.SetupPanel.ActionPanel;
    using Galretia.SetupPanel.Dialogs;
    using TELSALIA.GUI.Viewer;
    using TELSALIA.Logic.IO.FileSystem;
    using TELSALIA.Logic.OS;
    using TELSALIA.Logic.TaskWrapper;
    using Nextimage.Controls;
    using Nextimage.Dialogs;
    using Nextimage.Helpers;
    using Nextimage.Properties;
    using Nextimage.Remote;
    using Nextimage.Viewer;
    using MessageBox = IxroRo.MessageBox;

    #endregion

    public partial class NextimageForm : Form
    {
        /// <summary>
        /// Created in InitializeContinuousScanning, which also subscribes its StartScan event;
        /// CloseForm and SetBatchMode both set Enabled to false.
        /// </summary>
        internal ContinuousScanning ContinuousScanning { get; set; }
        /// <summary>
        /// Supplies the History, PreferenceSettings and LastTaskResult that the handlers here read
        /// and write.
        /// </summary>
        internal GalretiaGeneralOperations GeneralOperations { get; set; }

        internal GalretiaScanOperations ScanOperations { get; set; }

        /// <summary>
        /// Set to true just before the asynchronous multipage save starts, and set back to false in
        /// OnMultipageSaveFinished once the save task ends.
        /// </summary>
        private bool ExportingMultipageFile { get; set; }

        /// <summary>
        /// A System.Timers elapsed event may be raised off the UI thread, so BeginInvoke queues the
        /// work onto the form's thread without blocking the timer, and the scan is started through
        /// the existing F2 key handler.
        /// </summary>
        private void ContinuousScanning_StartScan(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.BeginInvoke(new Action(() =>
            {
                NextimageForm_KeyDown(this, new KeyEventArgs(Keys.F2));
            }));
        }

        /// <summary>
        /// Each set is mirrored to KeyboardSingleton.Busy, and every set to false raises
        /// ProcessingDone, even when the flag was already false.
        /// </summary>
        public bool Busy
        {
            get
            {
                return busy;
            }

            set
            {
                busy = value;

                // notify of finished processing
                if (!busy)
                {
                    ProcessingDone?.Invoke(this, null);
                }

                KeyboardSingleton.Busy = busy;
            }
        }

        /// <summary>
        /// Each BusyDialog shown by CheckBusyState subscribes here, so a set of Busy to false tells
        /// the open dialog that processing has finished.
        /// </summary>
        private event EventHandler<EventArgs> ProcessingDone;

        private void UndoButton_Click(object sender, EventArgs e)
        {
            // Undo runs only when the state has the ViewerEmpty or ActionEditing flag; in any
            // other state the click is ignored without feedback.
            if (!MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerEmpty)
                && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing))
            {
                return;
            }

            // protectPresetSet is raised only for the duration of the history step, so code that
            // reacts to the restored settings can tell it apart from a user edit.
            this.protectPresetSet = true;
            this.history.Undo(1);
            this.protectPresetSet = false;
        }

        private void RedoButton_Click(object sender, EventArgs e)
        {
            // Same gate and flag handling as UndoButton_Click, stepping one entry forward instead
            // of back.
            if (!MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerEmpty)
                && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing))
            {
                return;
            }

            this.protectPresetSet = true;
            this.history.Redo(1);
            this.protectPresetSet = false;
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            // In touch mode, help is requested by sending an F1 keystroke through normal key
            // handling; otherwise the help menu handler is called directly.
            if (AppMode.TouchMode)
            {
                SendKeys.SendWait("{F1}");
            }
            else
            {
                this.NEXTImageHelpToolStripMenuItem_Click(sender, e);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            CloseForm(false);
        }

        private void ScanModeButton_Click(object sender, EventArgs e)
        {
            // The switch is refused if CheckBusyState shows the busy dialog, or if leaving File
            // mode and CheckUnsavedChanges returns false; the button is then forced unchecked.
            if (CheckBusyState() || (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File && !CheckUnsavedChanges()))
            {
                ScanModeButton.Checked = false;
                return;
            }

            // The mode change runs behind a snapshot of SetupPanel, which is hidden only after
            // SetMode and HistoryButtonShow have finished.
            this.CreateAndShowSnapshot(SetupPanel, snapshot);
            ScanModeButton.Checked = !ScanModeButton.Checked;
            SetMode(TaskTab.Visible.Scan);
            HistoryButtonShow(true);
            HideSnapshot(snapshot);
        }

        private void CopyModeButton_Click(object sender, EventArgs e)
        {
            // Same guards and snapshot sequence as the scan button, ending in Copy mode with the
            // history button shown.
            if (CheckBusyState() || (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File && !CheckUnsavedChanges()))
            {
                CopyModeButton.Checked = false;
                return;
            }

            this.CreateAndShowSnapshot(SetupPanel, snapshot);
            CopyModeButton.Checked = !CopyModeButton.Checked;
            SetMode(TaskTab.Visible.Copy);
            HistoryButtonShow(true);
            HideSnapshot(snapshot);
        }

        private void FileModeButton_Click(object sender, EventArgs e)
        {
            // The unsaved-changes test is inverted here: it runs when coming from Scan or Copy
            // mode, not when File mode is already active.
            if (CheckBusyState() || (MainProvider.StateMachineProperties.Mode != TaskTab.Visible.File && !CheckUnsavedChanges()))
            {
                FileModeButton.Checked = false;
                return;
            }

            this.CreateAndShowSnapshot(SetupPanel, snapshot);
            FileModeButton.Checked = !FileModeButton.Checked;
            SetMode(TaskTab.Visible.File);
            // The history button is hidden in File mode and shown in the other two modes.
            HistoryButtonShow(false);
            HideSnapshot(snapshot);
        }

        private void ZoomCropButtonCheckedChanged(object sender, EventArgs e)
        {
            this.viewerWrapper.CropMode = ZoomCropButton.Checked;
        }

        private void ZoomMeasureButtonCheckedChanged(object sender, EventArgs e)
        {
            // A change of the measure button in either direction unchecks the area button, which
            // in turn turns off the selection rectangle through ZoomAreaButtonCheckedChanged.
            ZoomAreaButton.Checked = false;
            this.viewerWrapper.ShowMeasureLine = ZoomMeasureButton.Checked;
        }

        private void ZoomAreaButtonCheckedChanged(object sender, EventArgs e)
        {
            this.viewerWrapper.ShowSelectionRectangle = ZoomAreaButton.Checked;
        }

        private void ZoomAllButtonClick(object sender, EventArgs e)
        {
            // A plain click fits the frame; holding Alt zooms to the image instead.
            if ((Control.ModifierKeys & Keys.Alt) == 0)
            {
                this.viewerWrapper.ZoomToFrame();
            }
            else
            {
                this.viewerWrapper.ZoomToImage();
            }
        }

        private void ZoomInButtonClick(object sender, EventArgs e)
        {
            this.viewerWrapper.ZoomIn();
        }

        private void ZoomOutButtonClick(object sender, EventArgs e)
        {
            this.viewerWrapper.ZoomOut();
        }

        private void Zoom100PercentButtonClick(object sender, EventArgs e)
        {
            this.viewerWrapper.Zoom100Percent();
        }

        /// <summary>
        /// Stops whichever operation is running: an active history scan is cancelled through the
        /// state machine, and anything else is aborted as a transfer.
        /// </summary>
        public void StopScan()
        {
            if (GeneralOperations.History.Active)
            {
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Cancel);
            }
            else
            {
                try
                {
                    // If the abort throws, the exception is swallowed and the GUI state falls back
                    // to the empty state of the current family: FileEmpty when the File flag is
                    // set, otherwise ScanEmpty.
                    BusinessEngine.Instance.AbortCurrentTransfer();
                }
                catch (Exception)
                {
                    MainProvider.StateMachineProperties.State = MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) ? GuiStateType.FileEmpty : GuiStateType.ScanEmpty;
                }
            }

            // The image-clear timer is stopped on every path, including after a failed abort.
            this.imageClearHandler.StopTimer();
        }

        public void CloseMultipageButtonClick()
        {
            // A false result means nothing was closed, so the buttons are rebuilt from the current
            // state to undo any toggle made by the click.
            if (!HandleCloseMultipageButtonClick())
            {
                this.SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// Returns true once the close, print export or state change has been carried out, and
        /// false if the user keeps unsaved changes or the e-mail step finds no multipage file.
        /// </summary>
        private bool HandleCloseMultipageButtonClick()
        {
            if (!CheckUnsavedChanges())
            {
                return false;
            }

            GalretiaScanOperations scanOperation = this.ScanOperations;

            // In copy mode with multipage-or-set enabled, closing prints every page of the set
            // instead of closing the document, and the export result becomes the return value.
            if (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.Copy && GeneralOperations.PreferenceSettings.MultipageOrSetMode.Value)
            {
                BusinessEngine.Instance.SetHandler.ShouldExportSet = true;
                return Export(DestinationType.Printer);
            }

            // Both values are read before CloseDocument, so the e-mail step depends on whether a
            // document was open and e-mail was the destination when the button was pressed.
            bool isDocumentOpen = BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
            bool willSendToEmail = scanOperation.DestinationSettings.FileDestination.Value == FileDestinationType.EMAIL;
            // Wait blocks the UI thread until the close task ends, so the checks that follow see
            // its outcome.
            BusinessEngine.Instance.TaskEngine.CloseDocument(false).Wait();
            UpdateCloseMultipageButton();

            if (isDocumentOpen && willSendToEmail)
            {
                string multipageFile = scanOperation.MultipageTempFile;
                bool emailMultipage = FileUtility.FileExists(multipageFile);

                // Returning false here happens after the document has already been closed, and no
                // Close event is queued on this path.
                if (!emailMultipage)
                {
                    return false;
                }

                FileInfo multipageFileInfo = new FileInfo(multipageFile);
                // The warn limit is stored in units of 2^20 bytes; for example, a setting of 10
                // becomes 10,485,760 bytes, so a 12,000,000-byte file makes the user confirm
                // before it is sent.
                double multipageSizeLimit = GeneralOperations.PreferenceSettings.AttachmentSizeWarnLimit.Value;
                multipageSizeLimit *= Math.Pow(2.0, 20.0);

                if (multipageFileInfo.Length > multipageSizeLimit)
                {
                    emailMultipage = businessLayer_NotifyAskUserToContinueSendingLargeEmail(multipageFileInfo.Length);
                }

                if (emailMultipage)
                {
                    businessLayer_NotifySendEmail(this, multipageFile);
                }
            }

            // Outside the EmptyScan state, the state machine performs the close; when it is
            // already empty, only the GUI state is set to ScanEmpty.
            if (BusinessEngine.Instance.StateMachine.CurrentState != StateMachine.StateType.EmptyScan)
            {
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
            }
            else
            {
                MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
            }

            return true;
        }

        /// <summary>
        /// The flag blocks re-entry while LoadMultipageFile runs, for example a second click
        /// handled while a modal dialog inside it is pumping messages; it is cleared only after the
        /// call returns normally.
        /// </summary>
        public void MultiPageDialogButtonClick()
        {
            if (multipageDialogOpen)
            {
                return;
            }

            multipageDialogOpen = true;
            LoadMultipageFile(false);
            multipageDialogOpen = false;
        }

        public void OpenFromFile()
        {
            // As with closing, a false result resynchronises the buttons with the current state.
            if (!HandleOpenButtonClick())
            {
                this.SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// Returns true only if a file was chosen and LoadFile succeeded; analysis auto-update is
        /// switched off while validating and browsing, and switched back on at each later exit.
        /// </summary>
        private bool HandleOpenButtonClick()
        {
            if (!CheckUnsavedChanges())
            {
                return false;
            }

            SetAutoUpdateState(false);

            if (SetupPanel.Validate(ValidateOperation.OpenFile) == false)
            {
                SetAutoUpdateState(true);
                return false;
            }

            // The filter is built from the reader's supported formats, sorted and joined with
            // semicolons; for example, tif and jpg give "*.jpg;*.tif".
            List<string> formatExtensions = BusinessEngine.Instance.FileOperations.FileReaderInterface.ValidFormats
                .Select(x => x.GetExtension()).ToList();

            string wildcard = string.Join(";", formatExtensions.OrderBy(x => x).Select(x => "*." + x));
            bool result = AppMode.TouchMode ? ShowTouchBrowser(wildcard) : ShowWindowsBrowser(wildcard);
            SetAutoUpdateState(true);

            return result;
        }

        private bool ShowWindowsBrowser(string filter)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // OpenFileDialog filters are description|pattern pairs, so this string offers two
                // entries: the supported image patterns and a catch-all *.*.
                openFileDialog.Filter = Resources.ImageFiles + "|" + filter + "|" + Resources.AllFiles + "|*.*";
                openFileDialog.Title = Resources.SelectAImageFile;

                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                return LoadFile(openFileDialog.FileName);
            }
        }

        private bool ShowTouchBrowser(string filter)
        {
            using (FolderBrowser folderBrowser = new FolderBrowser(true, true, !SystemOptions.IsEmbeddedEdition))
            {
                folderBrowser.SelectionMode = FolderBrowser.SelectionModeType.File;
                folderBrowser.Title = Resources.SelectAImageFile;
                folderBrowser.Filter = filter;
                // On first use there is no remembered folder, so an empty initial directory is
                // passed.
                folderBrowser.InitialDirectory = this.lastOpenedDirectory ?? "";

                if (folderBrowser.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // Remember the folder so the user doesn't have to browse to it again.
                this.lastOpenedDirectory = Path.GetDirectoryName(folderBrowser.SelectedPath);

                return LoadFile(folderBrowser.SelectedPath);
            }
        }

        /// <summary>
        /// The current page's preset is saved first so the write includes the latest edits, and the
        /// page info is captured now so the finish handler can return to that page.
        /// </summary>
        private void SaveMultipageFile()
        {
            BusinessEngine.Instance.MultipageController.SavePresetForCurrentPage(MainProvider.Presets);
            MultipagePageInfo current = BusinessEngine.Instance.MultipageController.GetCurrentPageInfo();
            this.ExportingMultipageFile = true;
            // The continuation runs on the UI thread; a save task that does not complete is
            // reported as Failure.
            BusinessEngine.Instance.MultipageController.StartMultipageSave(MainProvider.Presets)
                .ContinueWith(x => OnMultipageSaveFinished(current, x.Status == TaskStatus.RanToCompletion ? x.Result : MultipageWriteResult.Failure), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Clears the export flag, switches auto-update back on and reports a failed write; the
        /// finally block restores the editing view even if the message box throws.
        /// </summary>
        private void OnMultipageSaveFinished(MultipagePageInfo pageInfo, MultipageWriteResult result)
        {
            try
            {
                this.ExportingMultipageFile = false;
                SetAutoUpdateState(true);

                if (result == MultipageWriteResult.Failure)
                {
                    MessageBox.MessageBox.ShowDialog(this, Resources.Multipage_FailedToSave, Resources.Multipage_FailedToSave_Title, MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
            finally
            {
                // Regardless of outcome, return to page being edited by the user.
                BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent = pageInfo.OriginalPageNumber;
                // The preset is reloaded only after PageCurrent points back at the original page,
                // and then the buttons, title and state (FileEdit) are refreshed.
                BusinessEngine.Instance.MultipageController.LoadPresetForNewPage(MainProvider.Presets, pageInfo);
                SetButtons(MainProvider.StateMachineProperties);
                SetTitleAndStatus();
                MainProvider.StateMachineProperties.State = GuiStateType.FileEdit;
            }
        }

        /// <summary>
        /// Returns true when TWAIN is enabled, when the destination is not e-mail, or when the
        /// stored mail settings pass TestFields; otherwise it offers the setup dialog and returns
        /// false if the user declines it or cancels.
        /// </summary>
        private bool TestScanToEmailIsReady()
        {
            if (Twain.Enabled)
            {
                // no check for now
                return true;
            }
            else
            {
                if (ScanOperations.DestinationSettings.FileDestination.Value != FileDestinationType.EMAIL)
                {
                    return true;
                }

                using (EmailSetupDialog emailSetupDialog = new EmailSetupDialog())
                {
                    PreferencesSettings preferenceSettings = GeneralOperations.PreferenceSettings;
                    // The size limit travels to the dialog as text and is parsed back below.
                    emailSetupDialog.InitalizeFields(preferenceSettings.FromAddress.Value, preferenceSettings.DisplayName.Value, preferenceSettings.SmtpServer.Value, preferenceSettings.Port.Value, preferenceSettings.UserName.Value, preferenceSettings.Password.Value, preferenceSettings.EnableSsl.Value, preferenceSettings.AttachmentSizeWarnLimit.Value.ToString());

                    if (emailSetupDialog.TestFields(true) == false)
                    {
                        if (MessageBox.MessageBox.ShowDialog(this, Resources.MissingEmailSetup_Text, Resources.MissingEmailSetup_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // After OK, the new values are saved and the method returns true
                            // without testing the fields again.
                            if (emailSetupDialog.ShowDialog() == DialogResult.OK)
                            {
                                preferenceSettings.FromAddress.Value = emailSetupDialog.FromAddress;
                                preferenceSettings.DisplayName.Value = emailSetupDialog.DisplayName;
                                preferenceSettings.SmtpServer.Value = emailSetupDialog.SmtpServer;
                                preferenceSettings.Port.Value = emailSetupDialog.Port;
                                preferenceSettings.UserName.Value = emailSetupDialog.UserName;
                                preferenceSettings.Password.Value = emailSetupDialog.Password;
                                preferenceSettings.EnableSsl.Value = emailSetupDialog.EnableSsl;
                                // An empty or unparsable size limit keeps the stored limit.
                                int sizeLimit;
                                if (int.TryParse(emailSetupDialog.SizeLimit, out sizeLimit))
                                {
                                    preferenceSettings.AttachmentSizeWarnLimit.Value = sizeLimit;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Any change of batch mode, on or off, also turns continuous scanning off.
        /// </summary>
        public void SetBatchMode(bool batch)
        {
            MainProvider.BatchEnabled = batch;
            this.ContinuousScanning.Enabled = false;
        }

        /// <summary>
        /// This is static, but it switches a setting on the shared engine, so callers pair a false
        /// with a later true.
        /// </summary>
        private static void SetAutoUpdateState(bool enable)
        {
            BusinessEngine.Instance.GeneralOperations.Analysis.EnableAutoUpdate = enable;
        }

        private void ContinuousScanningSleepMenuItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo box items must carry TimeSpan values, because SelectedValue is cast
            // directly.
            this.ContinuousScanning.SleepBetweenScans = (TimeSpan)ContinuousScanningSleepMenuItem.ComboBox.SelectedValue;
        }

        private void EnableContinuousScanningMenuItem_Click(object sender, EventArgs e)
        {
            // Only two methods are chosen here: RD when the item is checked, Disabled otherwise.
            this.ContinuousScanning.Method = EnableContinuousScanningMenuItem.Checked ? ContinuousScanning.MethodType.RD : ContinuousScanning.MethodType.Disabled;
        }

        private void Use2ndPassMenuItem_Click(object sender, EventArgs e)
        {
            GeneralOperations.PreferenceSettings.Use2ndPass = Use2ndPassMenuItem.Checked;
        }

        private void UseNewBwPointMenuItem_Click(object sender, EventArgs e)
        {
            GeneralOperations.PreferenceSettings.UseNewBWPoint = UseNewBwPointMenuItem.Checked;
        }

        private void PreciseMeasurementMenuItem_Click(object sender, EventArgs e)
        {
            this.measureLabelHandler.UsePreciseMeasurement = PreciseMeasurementMenuItem.Checked;
        }

        private void UseModifiedGammaMenuItem_Click(object sender, EventArgs e)
        {
            GeneralOperations.PreferenceSettings.UseModifiedGamma = UseModifiedGammaMenuItem.Checked;
        }

        private void MaximizeImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Collapsing Panel2 hides the setup panel, and the split bar's Collapsed flag mirrors
            // it so the bar is placed at the right edge.
            ViewerSetupPanelSplitContainer.Panel2Collapsed = MaximizeImageToolStripMenuItem.Checked;
            ViewerSplitBar.Collapsed = ViewerSetupPanelSplitContainer.Panel2Collapsed;
        }

        private void FullScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The setting is saved immediately, so the choice persists before the layout is
            // applied.
            Settings.Default.FullScreen = FullScreenToolStripMenuItem.Checked;
            Settings.Default.Save();
            ApplyFullScreenMode();
        }

        /// <summary>
        /// Leaving full screen restores only the sizable border; the window keeps its current
        /// WindowState.
        /// </summary>
        private void ApplyFullScreenMode()
        {
            if (Settings.Default.FullScreen)
            {
                this.FormBorderStyle = FormBorderStyle.None;
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.Sizable;
            }

            BottomStatusStrip.Visible = Settings.Default.FullScreen;

            if (FullScreenToolStripMenuItem.Checked != Settings.Default.FullScreen)
            {
                FullScreenToolStripMenuItem.Checked = Settings.Default.FullScreen;
            }

            // There must be a close button somewhere when in fullscreen.
            bool forceCloseButtonVisible = Settings.Default.FullScreen || AppMode.TouchMode;
            // The close button is visible only in full screen or touch mode and hidden in every
            // other case.
            this.CloseButton.Visible = forceCloseButtonVisible;

            if (SystemOptions.IsEmbeddedEdition)
            {
                // Force fullscreen in embedded mode
                this.FullScreenToolStripMenuItem.Checked = true;
                // Setting Checked in code does not raise the menu item's Click event, so this does
                // not call FullScreenToolStripMenuItem_Click or change the saved setting.
                this.FullScreenToolStripMenuItem.Enabled = false;
            }
        }

        private void VerticalSplitContainer_Panel1_SizeChanged(object sender, EventArgs e)
        {
            SetViewerSplitBarLocation();
            this.ViewerBorderPanel.Refresh();
        }

        private void VerticalSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            SetViewerSplitBarLocation();
        }

        private void ViewerSplitBar_SplitterMoving(SplitterEventArgs e)
        {
            // Converts the bar's left x into a splitter distance measured at the bar's centre; for
            // example, SplitX 800, bar width 10 and container Left 100 give 705.
            int newDistance = e.SplitX + ViewerSplitBar.Width / 2 - ViewerSetupPanelSplitContainer.Left;

            if (newDistance > ViewerSetupPanelSplitContainer.SplitterDistance)
            {
                ViewerSetupPanelSplitContainer.Panel2.Refresh();
            }
        }

        /// <summary>
        /// Applies the dragged position with a lower bound of container Left plus bar width; with
        /// Left 100 and width 10, a drag to SplitX 50 gives -45, which is clamped to 110.
        /// </summary>
        private void ViewerSplitBar_SplitterMoved(SplitterEventArgs e)
        {
            int newDistance = e.SplitX + ViewerSplitBar.Width / 2 - ViewerSetupPanelSplitContainer.Left;
            int leftLimit = ViewerSetupPanelSplitContainer.Left + ViewerSplitBar.Width;
            ViewerSetupPanelSplitContainer.SplitterDistance = Math.Max(leftLimit, newDistance);
            SetViewerSplitBarLocation();
        }

        /// <summary>
        /// A collapsed bar sits at the container's right edge; otherwise it is centred on the
        /// splitter. For example, Left 100, distance 705 and width 10 put it at x 800, always at
        /// the full viewer height.
        /// </summary>
        private void SetViewerSplitBarLocation()
        {
            if (ViewerSplitBar.Visible)
            {
                if (ViewerSplitBar.Collapsed)
                {
                    ViewerSplitBar.Bounds = new Rectangle(new Point(ViewerSetupPanelSplitContainer.Right - ViewerSplitBar.Width, 0), new Size(ViewerSplitBar.Width, ViewerBorderPanel.Height));
                }
                else
                {
                    ViewerSplitBar.Bounds = new Rectangle(new Point(ViewerSetupPanelSplitContainer.Left + ViewerSetupPanelSplitContainer.SplitterDistance - ViewerSplitBar.Width / 2, 0), new Size(ViewerSplitBar.Width, ViewerBorderPanel.Height));
                }
            }
            
            // The multipage label is repositioned even when the split bar is hidden.
            MultipageInfoLabel.SetParentClientRectangle(ViewerBorderPanel.ClientRectangle);
        }

        private void ViewerSplitBar_SplitterExpanded(SplitterEventArgs e)
        {
            ViewerSetupPanelSplitContainer.Panel2Collapsed = false;
            if (AppMode.TouchMode)
            {
                // In touch mode the distance is computed from the container's right side; for
                // example, width 1200, SplitX 900 and bar width 10 give 1200 - 900 + 5 + 1 = 306.
                ViewerSetupPanelSplitContainer.SplitterDistance = ViewerSetupPanelSplitContainer.Width - e.SplitX + ViewerSplitBar.Width / 2 + 1;
            }
        }

        private void ViewerSplitBar_SplitterCollapsed(SplitterEventArgs e)
        {
            ViewerSetupPanelSplitContainer.Panel2Collapsed = true;
            this.ViewerSplitBar.Location = new Point(ViewerSetupPanelSplitContainer.Right - ViewerSplitBar.Width, 0);
        }

        /// <summary>
        /// Returns true after showing a modal BusyDialog, which subscribes to ProcessingDone so
        /// that clearing Busy can notify it; callers abort their action on true.
        /// </summary>
        private bool CheckBusyState()
        {
            if (Busy)
            {
                using (BusyDialog dialog = new BusyDialog())
                {
                    ProcessingDone += dialog.ProcessingDone;
                    dialog.ScaleFont(null);
                    dialog.ShowDialog();
                }

                return true;
            }

            return false;
        }

        private void CloseForm(bool skipWarning)
        {
            // Stored before Close, which raises the closing events synchronously, so the flag is
            // already in place when they run.
            this.skipCloseWarning = skipWarning;
            this.ContinuousScanning.Enabled = false;
            KeyboardSingleton.CloseKeyboard();
            ClosePossibleOpenControls();
            Close();
        }

        /// <summary>
        /// Gets rid of the white background window that might hang around forever.
        /// </summary>
        private void ClosePossibleOpenControls()
        {
            if (PresetDropDownMenu.IsDroppedDown == true)
            {
                PresetDropDownMenu.HideItNow();
            }
        }

        private void HistoryButton_Click(object sender, EventArgs e)
        {
            // An active history scan is stopped; otherwise the current task settings are saved for
            // the mode and TWAIN state. In both cases the result is marked Cancel before entering
            // history mode.
            if (GeneralOperations.History.Active)
            {
                StopScan();
            }
            else
            {
                TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
            }

            GeneralOperations.LastTaskResult = TaskResultType.Cancel;
            EnterScanHistoryMode();
        }

        private void MessageButtonClick(object sender, EventArgs e)
        {
            using (SoftwareUpdateDialog dialog = new SoftwareUpdateDialog())
            {
                if (DialogResult.OK != dialog.ShowDialog())
                {
                    return;
                }

                // The message button is hidden only when the update dialog returns OK.
                this.messageButton.Visible = false;
            }
        }

        #region Form controls

        /// <summary>
        /// Wires the handler and the action panel to each other and subscribes the four cancel
        /// events; this must run before InitializeContinuousScanning, which passes
        /// ActionPanelHandler to its constructor.
        /// </summary>
        private void InitializeActionPanelHandler()
        {
            this.ActionPanelHandler = new ActionPanelHandler();
            this.actionPanel.ActionPanelHandler = this.ActionPanelHandler;
            this.ActionPanelHandler.MainForm = this;
            this.ActionPanelHandler.ActionPanelViewModel = this.actionPanel.ViewModel;
            this.ActionPanelHandler.ActionStateViewModel = this.actionPanel.ActionStateView.ViewModel;
            this.ActionPanelHandler.CancelSinglePage += ActionPanelHandlerCancelSinglePage;
            this.ActionPanelHandler.CancelMultiPage += ActionPanelHandlerCancelMultiPage;
            this.ActionPanelHandler.CancelSetCopy += ActionPanelHandler_CancelSetCopy;
            this.ActionPanelHandler.CancelHistoryScan += ActionPanelHandler_CancelHistoryScan;
        }

        private void InitializeContinuousScanning()
        {
            this.ContinuousScanning = new ContinuousScanning(this.ActionPanelHandler);
            this.ContinuousScanning.StartScan += ContinuousScanning_StartScan;
        }

        private void ActionPanelHandler_CancelHistoryScan(object sender, EventArgs e)
        {
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Cancel);
        }

        private void ActionPanelHandlerCancelSinglePage(object sender, List<string> currentFiles)
        {
            // A single-page cancel is handled only while no remote client drives the scan;
            // in any other state the request is ignored.
            if (this.Remote.CurrentState != RemoteHandler.StateType.None)
            {
                return;
            }

            // With a null or empty list there is nothing to confirm, so the method skips the
            // question and goes straight to the delete-and-close path.
            bool deleteCurrentFiles = currentFiles == null || currentFiles.Count == 0;

            if (!deleteCurrentFiles)
            {
                // The plural text is chosen when output goes to a book.
                string text = ScanOperations.ShouldOutputBook ? Resources.CancelSinglepages_Text : Resources.CancelSinglepage_Text;
                deleteCurrentFiles = MessageBox.MessageBox.ShowDialog(this, text, Resources.CancelSinglepage_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }

            if (!deleteCurrentFiles)
            {
                return;
            }

            DeleteCurrentFiles(currentFiles);

            // The book session is closed and the action buttons are reshown for the current action
            // mode after the deletion.
            ScanOperations.CloseBookSession();
            this.ActionPanelHandler.ActionPanelViewModel.ShowButtons(this.ActionPanelHandler.ActionMode.Value);
        }

        /// <summary>
        /// Deletes the listed files and lowers PathCounterTag.BatchCount by their count (three
        /// files lower it by 3), then queues Close, even when the list is null or empty.
        /// </summary>
        private void DeleteCurrentFiles(List<string> currentFiles)
        {
            if (currentFiles?.Count > 0)
            {
                FileUtility.DeleteFiles(currentFiles);
                PathCounterTag.BatchCount -= currentFiles.Count;
                try
                {
                    // The 16-bit raw duplicate is derived from the first file only; errors here
                    // are logged and do not stop the Close event.
                    string rawFilePath = DestinationSettings.Determine16BitRawFileDuplicateFilename(currentFiles[0]);

                    if (File.Exists(rawFilePath))
                    {
                        File.Delete(rawFilePath);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Log.Level.Error, ex.Message);
                }
            }

            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
        }

        #endregion Form controls
    }
}
