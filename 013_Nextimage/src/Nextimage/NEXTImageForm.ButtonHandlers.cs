/*
 * Handles the main form's buttons, menus and splitter drags: switching between scan, copy, file
 * and share modes, undo and redo, the zoom and measuring tools, opening files, closing and saving
 * multipage documents, checking email setup, full-screen layout and cancel requests from the
 * action panel. Most handlers read or change the shared state in
 * MainProvider.StateMachineProperties and BusinessEngine.Instance. They then call SetButtons, or
 * queue a ResetApp event so the state machine returns the GUI to a known state. Mode switches
 * first pass CheckBusyState and CheckUnsavedChanges, then cover the setup panel with a snapshot
 * while they rebuild it. Multipage saves finish on another thread and return to the UI thread
 * through BeginInvoke. The Busy property mirrors its value to KeyboardSingleton and raises
 * ProcessingDone, which the BusyDialog opened by CheckBusyState listens to.
 */
using System;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.Multipage;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel;
using Nextimage.Dialogs;
using Nextimage.Helpers;
using TaskTab = IxnoRel.Settings.TaskTab;
using IxnoRel.Features.FilePattern;
using Twain = IxnoRel.StateMachine.Twain;
using Galretia.EmbeddedSetup;
using IxnoRel.Primitives.IO;
using Galretia.SetupPanel.Dialogs;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using CtxLog;
using System.Linq;
using AppSettings = Nextimage.Properties.Settings;

namespace Nextimage
{
    /// <summary>
    /// This class is partial so that some methods can be defined elsewhere (i.e. in the designer).
    /// </summary>
    public partial class NEXTImageForm : Form
    {
        #region FIELDS

        /// <summary>
        /// Every set copies the value to KeyboardSingleton. Every set to false raises
        /// ProcessingDone with null arguments, even when the flag was already false, so a
        /// BusyDialog waiting in CheckBusyState can react.
        /// </summary>
        public bool Busy
        {
            get { return busy; }
            set
            {
                busy = value;
                // The event is null until CheckBusyState subscribes a dialog, so raising it
                // without this check would throw a NullReferenceException.
                if (!busy && ProcessingDone != null)
                {
                    ProcessingDone(this, null);
                }
                KeyboardSingleton.Busy = busy;
            }
        }

        /// <summary>
        /// SaveMultipageFile sets this to true before the asynchronous save starts, and
        /// OnMultipageSaveFinished sets it back to false.
        /// </summary>
        private bool ExportingMultipageFile { get; set; }
        /// <summary>
        /// Created in InitializeContinuousScanning from ActionPanelHandler, so
        /// InitializeActionPanelHandler must run before it; until then this is null and CloseForm
        /// or SetBatchMode would throw.
        /// </summary>
        internal ContinuousScanning ContinuousScanning { get; private set; }

        #endregion FIELDS

        #region CONTINUOUS SCANNING

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, so the simulated F2 key press is
        /// posted to the UI thread with BeginInvoke and starts a scan through the form's normal key
        /// handling.
        /// </summary>
        private void ContinuousScanning_StartScan(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.BeginInvoke(new Action(() => NEXTImageForm_KeyDown(this, new KeyEventArgs(Keys.F2))));
        }
        #endregion

        #region HISTORY

        /// <summary>
        /// Undo is ignored unless the state has the ViewerEmpty or ActionEditing flag;
        /// protectPresetSet is raised only for the single undo step.
        /// </summary>
        private void UndoButton_Click(object sender, EventArgs e)
        {
            if (!MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerEmpty) && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing))
            {
                return;
            }
            protectPresetSet = true;
            history.Undo(1);
            protectPresetSet = false;
        }

        /// <summary>
        /// Uses the same state guard and protectPresetSet bracket as UndoButton_Click, stepping
        /// forward one entry instead.
        /// </summary>
        private void RedoButton_Click(object sender, EventArgs e)
        {
            if (!MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerEmpty) && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing))
            {
                return;
            }
            protectPresetSet = true;
            history.Redo(1);
            protectPresetSet = false;
        }

        #endregion HISTORY

        #region FORM BUTTON HANDLING
        private event EventHandler<EventArgs> ProcessingDone;

        /// <summary>
        /// In touch mode, help is requested by sending an F1 key press through SendWait, so it goes
        /// through the form's keyboard handling; otherwise the menu item's handler is called
        /// directly.
        /// </summary>
        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            if (AppMode.TouchMode)
            {
                SendKeys.SendWait("{F1}");
            }
            else
            {
                NEXTImageHelpToolStripMenuItem_Click(sender, e);
            }
        }
        
        private void CloseButton_Click(object sender, EventArgs e)
        {
            CloseForm(false);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the guard is Busy || (Mode == File &amp;&amp;
        /// !CheckUnsavedChanges()), so unsaved changes are only checked when leaving file mode. A
        /// refused switch unchecks the button, and the snapshot hides the setup panel while SetMode
        /// rebuilds it.
        /// </summary>
        private void ScanModeButton_Click(object sender, EventArgs e)
        {
            if (CheckBusyState() || MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File && !CheckUnsavedChanges())
            {
                ScanModeButton.Checked = false;
                return;
            }

            CreateAndShowSnapshot(SetupPanel, snapshot);

            // do all the work and refresh for not hogging the GUI when loading the form
            ScanModeButton.Checked = !ScanModeButton.Checked;
            SetMode(IxnoRel.Settings.TaskTab.Visible.Scan);
            HistoryButtonShow(true);

            HideSnapshot(snapshot);
        }

        /// <summary>
        /// Same guard and snapshot sequence as ScanModeButton_Click; copy mode also shows the
        /// history button.
        /// </summary>
        private void CopyModeButton_Click(object sender, EventArgs e)
        {
            if (CheckBusyState() || MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File && !CheckUnsavedChanges())
            {
                CopyModeButton.Checked = false;
                return;
            }

            CreateAndShowSnapshot(SetupPanel, snapshot);

            // do all the work and refresh for not hogging the GUI when loading the form
            CopyModeButton.Checked = !CopyModeButton.Checked;
            SetMode(IxnoRel.Settings.TaskTab.Visible.Copy);
            HistoryButtonShow(true);

            HideSnapshot(snapshot);
        }

        /// <summary>
        /// The guard is inverted here (Mode != File), so unsaved changes are checked when entering
        /// file mode from another mode; file mode hides the history button.
        /// </summary>
        private void FileModeButton_Click(object sender, EventArgs e)
        {
            if (CheckBusyState() || MainProvider.StateMachineProperties.Mode != TaskTab.Visible.File && !CheckUnsavedChanges())
            {
                FileModeButton.Checked = false;
                return;
            }

            CreateAndShowSnapshot(SetupPanel, snapshot);

            // do all the work and refresh for not hogging the GUI when loading the form
            FileModeButton.Checked = !FileModeButton.Checked;
            SetMode(TaskTab.Visible.File);
            HistoryButtonShow(false);

            HideSnapshot(snapshot);
        }

        /// <summary>
        /// Same guard as the scan and copy buttons; share mode hides the history button like file
        /// mode.
        /// </summary>
        private void ShareModeButton_Click(object sender, EventArgs e)
        {
            if (CheckBusyState() || MainProvider.StateMachineProperties.Mode == TaskTab.Visible.File && !CheckUnsavedChanges())
            {
                ShareModeButton.Checked = false;
                return;
            }

            CreateAndShowSnapshot(SetupPanel, snapshot);

            // do all the work and refresh for not hogging the GUI when loading the form
            ShareModeButton.Checked = !ShareModeButton.Checked;
            SetMode(TaskTab.Visible.Share);
            HistoryButtonShow(false);

            HideSnapshot(snapshot);
        }

        private void ZoomCropButtonCheckedChanged(object sender, EventArgs e)
        {
            // Crop mode follows the button's checked state in both directions.
            ViewerCropMode = ZoomCropButton.Checked;
        }

        /// <summary>
        /// Measuring and area selection are exclusive: unchecking the area button raises its
        /// CheckedChanged handler, which turns off the Selection tool, before the MeasureLine tool
        /// follows this button.
        /// </summary>
        private void ZoomMeasureButtonCheckedChanged(object sender, EventArgs e)
        {
            ZoomAreaButton.Checked = false;
            TELSALIA.GUI.Viewer.Tools.ToolModeType mode = ZoomMeasureButton.Checked ? TELSALIA.GUI.Viewer.Tools.ToolModeType.Active : TELSALIA.GUI.Viewer.Tools.ToolModeType.Inactive;
            Viewer.Tools.SetToolMode(Viewer.Tools.MeasureLine, mode);
        }

        private void ZoomAreaButtonCheckedChanged(object sender, EventArgs e)
        {
            TELSALIA.GUI.Viewer.Tools.ToolModeType mode = ZoomAreaButton.Checked ? TELSALIA.GUI.Viewer.Tools.ToolModeType.Active : TELSALIA.GUI.Viewer.Tools.ToolModeType.Inactive;
            Viewer.Tools.SetToolMode(Viewer.Tools.Selection, mode);
        }

        private void ZoomAllButtonClick(object sender, EventArgs e)
        {
            // Holding Alt while clicking switches from fit-to-frame to 1:1 zoom.
            if ((ModifierKeys & Keys.Alt) == 0)
            {
                ZoomToFrame();  // zoom such that the displayed image fits within the available area in the viewer
            }
            else
            {
                ZoomToImage();  // zoom to actual image size.... i.e. 1:1
            }
        }

        private void ZoomInButtonClick(object sender, EventArgs e)
        {
            // The factor √2 means two clicks double the zoom, for example 1.0 → 1.414 → 2.0;
            // ReRender makes the viewer redraw at the new scale.
            Viewer.Zoom *= (float)Math.Sqrt(2);
            Viewer.UpdateData(TELSALIA.GUI.Viewer.MemoryViewer.UpdateMethodFlags.ReRender);
        }

        private void ZoomOutButtonClick(object sender, EventArgs e)
        {
            // Inverse of ZoomInButtonClick: two clicks halve the zoom, for example 1.0 → 0.707 →
            // 0.5.
            Viewer.Zoom /= (float)Math.Sqrt(2);
            Viewer.UpdateData(TELSALIA.GUI.Viewer.MemoryViewer.UpdateMethodFlags.ReRender);
        }

        private void Zoom100PercentButtonClick(object sender, EventArgs e)
        {
            Viewer.Zoom = 1.0f;
            Viewer.UpdateData(TELSALIA.GUI.Viewer.MemoryViewer.UpdateMethodFlags.ReRender);
        }

        /// <summary>
        /// When history mode is active, the app is reset through the state machine instead of
        /// aborting a transfer. In both branches any pending image clear is cancelled at the end.
        /// </summary>
        public void StopScan()
        {
            if (BusinessEngine.Instance.GeneralOperations.History.Active) // cancel history mode
            {
                BusinessEngine.Instance.StateMachine.QueueEvent(IxnoRel.StateMachine.StateMachine.EventIdType.ResetApp);
            }
            else
            {
                try
                {
                    BusinessEngine.Instance.AbortCurrentTransfer();
                }
                catch (Exception)
                {
                    // An abort that throws is swallowed, and the GUI state is forced to the empty
                    // state of the current side: FileEmpty if the File flag is set, otherwise
                    // ScanEmpty.
                    MainProvider.StateMachineProperties.State = MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) ? GuiStateType.FileEmpty : GuiStateType.ScanEmpty;
                }
            }

            imageClearHandler.CancelClearImage();
        }

        //this is called from the button (and can also be called from the code)
        public void CloseMultipageButtonClick()
        {
            // A false result means the close was declined or stopped early, so the buttons are
            // refreshed from the current state to undo any change the click made.
            if (!HandleCloseMultipageButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// Returns false when the user keeps unsaved changes or when no email attachment exists
        /// after closing; true once the state has been reset.
        /// </summary>
        private bool HandleCloseMultipageButtonClick()
        {
            if (!CheckUnsavedChanges())
            {
                return false;
            }

            CtxScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            // Copy mode with the multipage-or-set preference on does not close the document here;
            // the result of Export decides the return value.
            if (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.Copy && BusinessEngine.Instance.GeneralOperations.PreferenceSettings.MultipageOrSetMode.Value)
            {
                //after scanning a set with pages, we must export the multipage file
                //scenario is: user has chosen set-mode and has scanned the pages for a set
                BusinessEngine.Instance.SetHandler.ShouldExportSet = true;
                return Export(DestinationType.Close);
            }

            // Both values are read before CloseDocument, so the email check below refers to the
            // document as it was before closing; Wait blocks the UI thread until the close
            // finishes.
            bool isDocumentOpen = BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
            bool isFileDestinationEmail = scanOperations.DestinationSettings.FileDestination.Value == FileDestinationType.Email;
            BusinessEngine.Instance.TaskEngine.CloseDocument(false).Wait();
            UpdateCloseMultipageButton();

            if (isDocumentOpen && isFileDestinationEmail)
            {
                string filename = scanOperations.MultipageTempFile;
                // A missing temp file returns false early, which also skips the state reset at the
                // end.
                bool shouldSave = FileUtility.FileExists(filename);
                if (!shouldSave)
                {
                    return false;
                }

                FileInfo fileInfo = new FileInfo(filename);
                double byteCount = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AttachmentSizeWarnLimit.Value; // it is MB
                // The limit is stored in megabytes; for example, 10 becomes 10 × 1,048,576 =
                // 10,485,760 bytes, so a 12,000,000-byte file makes the user confirm before
                // sending.
                byteCount *= Math.Pow(2, 20);  // convert to bytes
                if (fileInfo.Length > byteCount)
                {
                    shouldSave = businessLayer_NotifyAskUserToContinueSendingLargeEmail(fileInfo.Length);
                }

                if (shouldSave)
                {
                    businessLayer_NotifySendEmail(this, filename);
                }
            }

            //Reset the Scan State- queue if this state is a file state
            if (BusinessEngine.Instance.StateMachine.CurrentState != IxnoRel.StateMachine.StateMachine.StateType.Scan)
            {
                // Outside the Scan state, the state machine is asked to reset; in the Scan state
                // the GUI state is set to ScanEmpty directly.
                BusinessEngine.Instance.StateMachine.QueueEvent(IxnoRel.StateMachine.StateMachine.EventIdType.ResetApp);
            }
            else
            {
                MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
            }
            return true;
        }


        /// <summary>
        /// The multipageDialogOpen flag drops a second click while LoadMultipageFile is still
        /// running, for example while its dialog pumps messages.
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
            if (!HandleOpenButtonClick())
            {
                SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// Analysis auto-update stays off during validation and browsing and is turned back on for
        /// both the failed-validation path and the normal path.
        /// </summary>
        private bool HandleOpenButtonClick()
        {
            if (!CheckUnsavedChanges())
            {
                return false;
            }

            SetAutoUpdateState(autoUpdate: false);
            if (!SetupPanel.Validate(ValidateOperation.Loading))
            {
                SetAutoUpdateState(autoUpdate: true);
                return false;
            }

            List<string> exts = BusinessEngine.Instance.FileOperations.FileReaderInterface.ValidFormats.Select(x => x.GetExtension()).ToList();
            // Extensions are sorted and joined with semicolons; for example, tif, png and bmp give
            // "*.bmp;*.png;*.tif".
            string filter = string.Join(";", exts.OrderBy(x => x).Select(x => "*." + x));
            bool handleOpen = AppMode.TouchMode ? ShowTouchBrowser(filter) : ShowWindowsBrowser(filter);

            SetAutoUpdateState(autoUpdate: true);
            return handleOpen;
        }

        private bool ShowWindowsBrowser(string filter)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // The filter string has description|pattern pairs: first the supported image
                // types, then all files.
                openFileDialog.Filter = Nextimage.Properties.Resources.ImageFiles + @"|" + filter + @"|" + Nextimage.Properties.Resources.AllFiles + @"|*.*";
                openFileDialog.Title = Nextimage.Properties.Resources.SelectAImageFile;
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                return LoadFile(openFileDialog.FileName);
            }
        }

        private bool ShowTouchBrowser(string filter)
        {
            // The hyperlink feature is turned off in the embedded edition; the browser starts in
            // the last opened folder, or an empty path before the first open.
            using (FolderBrowser folderBrowser = new FolderBrowser(initializeRootDevice: true, setRootToDevice: true, activateHyperlinkFeature: !EmbeddedOptions.IsEmbeddedEdition))
            {
                folderBrowser.SelectionMode = FolderBrowser.SelectionModeType.File;
                folderBrowser.Title = Nextimage.Properties.Resources.SelectAImageFile;
                folderBrowser.Filter = filter;
                folderBrowser.InitialDirectory = lastOpenedDirectory ?? "";

                if (folderBrowser.ShowDialog() != DialogResult.OK)
                {
               		return false;
            	}

            	// The folder is remembered as soon as a file is chosen, even if LoadFile then
            	// fails.
            	lastOpenedDirectory = Path.GetDirectoryName(folderBrowser.SelectedPath);
            	return LoadFile(folderBrowser.SelectedPath);
            }
        }

        private void SaveMultipageFile()
        {
            // The current page's preset is stored before the save starts, then the page info is
            // captured for the return after the save.
            BusinessEngine.Instance.MultipageController.SavePresetForCurrentPage(MainProvider.Presets);
            MultipagePageInfo current = BusinessEngine.Instance.MultipageController.GetCurrentPageInfo();
            ExportingMultipageFile = true;
            // The current page is captured before the asynchronous save starts, so the viewer can
            // return to it once the save finishes. The continuation reads x.Result, so a faulted
            // save task rethrows there. OnMultipageSaveFinished is marshalled to the UI thread.
            BusinessEngine.Instance.MultipageController.StartMultipageSave(MainProvider.Presets).ContinueWith(x =>
            {
                MultipageWriteResult result = x.Result;
                this.BeginInvoke(new Action(() => OnMultipageSaveFinished(current, result)));
            });
        }

        /// <summary>
        /// The finally block restores the page number, the page preset, the buttons, the title and
        /// the FileEdit state whether the save succeeded, failed or the message box threw.
        /// </summary>
        private void OnMultipageSaveFinished(MultipagePageInfo pageInfo, MultipageWriteResult result)
        {
            try
            {
                ExportingMultipageFile = false;
                SetAutoUpdateState(autoUpdate: true);

                if (result == MultipageWriteResult.Failed)
                {
                    // Only a Failed result is reported; any other result closes silently.
                    IxroRo.MessageBox.Show(this, Nextimage.Properties.Resources.Multipage_FailedToSave, Nextimage.Properties.Resources.Multipage_FailedToSave_Title, MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
            finally
            {
                BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent = pageInfo.OriginalPageNumber;
                BusinessEngine.Instance.MultipageController.LoadPresetForNewPage(MainProvider.Presets, pageInfo);
                SetButtons(MainProvider.StateMachineProperties);
                SetTitleAndStatus();
                MainProvider.StateMachineProperties.State = GuiStateType.FileEdit;
            }
        }

        /// <summary>
        /// Returns false only when email is the destination, the stored settings fail TestFields,
        /// and the user declines the question or cancels the setup dialog.
        /// </summary>
        private bool TestScanToEmailIsReady()
        {
            if (Twain.Enabled) // if true then the "Export Settings" dialog will be shown! In tht dialog we can set the email settings! (Therefore the question before must be answered).
            {
                return true;
            }

            if (BusinessEngine.Instance.ScanOperations.DestinationSettings.FileDestination.Value != FileDestinationType.Email) // answer question only when email is selected as destination
            {
                return true;
            }

            using (EmailSetupDialog setup = new EmailSetupDialog())
            {
                PreferencesSettings preferenceSettings = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
                setup.InitalizeFields(preferenceSettings.FromAddress.Value, preferenceSettings.DisplayName.Value, preferenceSettings.SmtpServer.Value, preferenceSettings.Port.Value,
                    preferenceSettings.UserName.Value, preferenceSettings.Password.Value, preferenceSettings.EnableSsl.Value, preferenceSettings.AttachmentSizeWarnLimit.Value.ToString());

                // When the stored fields pass the test, no dialog is shown and nothing is written
                // back.
                if (!setup.TestFields(true))
                {
                    if (IxroRo.MessageBox.Show(this, Nextimage.Properties.Resources.MissingEmailSetup_Text, Nextimage.Properties.Resources.MissingEmailSetup_Title,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return false;
                    }

                    if (setup.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }

                    // All eight settings are copied back from the dialog only after it returns OK.
                    preferenceSettings.FromAddress.Value = setup.FromAddress;
                    preferenceSettings.DisplayName.Value = setup.DisplayName;
                    preferenceSettings.SmtpServer.Value = setup.SmtpServer;
                    preferenceSettings.Port.Value = setup.Port;
                    preferenceSettings.UserName.Value = setup.UserName;
                    preferenceSettings.Password.Value = setup.Password;
                    preferenceSettings.EnableSsl.Value = setup.EnableSsl;
                    preferenceSettings.AttachmentSizeWarnLimit.Value = int.Parse(setup.SizeLimit);
                }
            }

            return true;
        }

        /// <summary>
        /// Continuous scanning is turned off whether batch mode is being enabled or disabled.
        /// </summary>
        public void SetBatchMode(bool batch)
        {
            MainProvider.BatchEnabled = batch;
            this.ContinuousScanning.Enabled = false;
        }

        private static void SetAutoUpdateState(bool autoUpdate)
        {
            // NOTE: There are some controls.. when docked.. that automatically trigger / BREAK THINGS without letting you know... trigger off .scan task!
            //       ("bypass analysis if possible" preference etc. for histogram when opening a Png file. It breaks the Analysis state flow., without any developer
            //        knowing).

            BusinessEngine.Instance.GeneralOperations.Analysis.EnableAutoUpdate = autoUpdate;
        }

        private void EnableContinuousScanningMenuItem_Click(object sender, EventArgs e)
        {
            // A checked item uses the FileOrPage method and enables scanning; an unchecked item
            // sets the method to Off and disables it.
            this.ContinuousScanning.Method = this.EnableContinuousScanningMenuItem.Checked ? ContinuousScanning.MethodType.FileOrPage : ContinuousScanning.MethodType.Off;
            this.ContinuousScanning.Enabled = EnableContinuousScanningMenuItem.Checked;
        }

        private void Use2ndPassMenuItem_Click(object sender, EventArgs e)
        {
            BusinessEngine.Instance.GeneralOperations.PreferenceSettings.Use2ndPass = Use2ndPassMenuItem.Checked;
        }

        private void MaximizeImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // hide or restore the resultpanel depending on the maximize state
            ViewerSetupPanelSplitContainer.Panel2Collapsed = MaximizeImageToolStripMenuItem.Checked;
            // The split bar's collapsed flag follows the setup panel, so SetViewerSplitBarLocation
            // pins it to the right edge.
            ViewerSplitBar.Collapsed = ViewerSetupPanelSplitContainer.Panel2Collapsed;
        }

        private void FullScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The setting is saved at once, so the choice persists before the layout is applied.
            AppSettings.Default.FullScreen = FullScreenToolStripMenuItem.Checked;
            AppSettings.Default.Save();

            ApplyFullScreenMode();
        }

        /// <summary>
        /// Leaving full screen only restores the sizable border, while the window state stays as it
        /// was. The status strip is shown only in full screen, and the close button in full screen
        /// or touch mode.
        /// </summary>
        private void ApplyFullScreenMode()
        {
            if (AppSettings.Default.FullScreen)
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }
            else
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            }

            this.BottomStatusStrip.Visible = AppSettings.Default.FullScreen;

            // The menu check is set only when it differs, which keeps it in line when this runs
            // from stored settings rather than from the menu click.
            if (this.FullScreenToolStripMenuItem.Checked != AppSettings.Default.FullScreen)
            {
                this.FullScreenToolStripMenuItem.Checked = AppSettings.Default.FullScreen;
            }
            bool visible = AppSettings.Default.FullScreen || AppMode.TouchMode;
            this.CloseButton.Visible = visible;

            // The embedded edition always shows full screen as checked and locks the menu item,
            // whatever the stored setting is.
            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                this.FullScreenToolStripMenuItem.Checked = true;
                this.FullScreenToolStripMenuItem.Enabled = false;
            }
        }

        #endregion FORM BUTTON HANDLING

        #region SPLITTER SETUP

        /// <summary>
        /// A resize of the left panel moves the split bar and the multipage label, then redraws the
        /// border panel.
        /// </summary>
        private void VerticalSplitContainer_Panel1_SizeChanged(object sender, EventArgs e)
        {
            this.SetViewerSplitBarLocation();
            this.ViewerBorderPanel.Refresh();
        }

        private void VerticalSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            this.SetViewerSplitBarLocation();
        }

        /// <summary>
        /// SplitX plus half the bar width is the bar's centre; subtracting the container's Left
        /// gives a splitter distance. Panel2 is refreshed only when this distance is greater than
        /// the current one.
        /// </summary>
        private void ViewerSplitBar_SplitterMoving(SplitterEventArgs e)
        {
            if ((e.SplitX + this.ViewerSplitBar.Width / 2 - this.ViewerSetupPanelSplitContainer.Left) > this.ViewerSetupPanelSplitContainer.SplitterDistance)
            {
                // if splitter area enlarges then we need to refresh some controls
                this.ViewerSetupPanelSplitContainer.Panel2.Refresh();
            }
        }

        private void ViewerSplitBar_SplitterMoved(SplitterEventArgs e)
        {
            // For example, SplitX 500, bar width 10 and Left 20 give 500 + 5 − 20 = 485; the floor
            // is 20 + 10 = 30, so the distance becomes 485.
            int desiredLocation = e.SplitX + this.ViewerSplitBar.Width / 2 - this.ViewerSetupPanelSplitContainer.Left;
            int minimalLocation = this.ViewerSetupPanelSplitContainer.Left + this.ViewerSplitBar.Width;
            this.ViewerSetupPanelSplitContainer.SplitterDistance = Math.Max(minimalLocation, desiredLocation);
            this.SetViewerSplitBarLocation();
        }

        /// <summary>
        /// Only a visible bar is placed. A collapsed bar sits against the container's right edge;
        /// an expanded bar is centred on the splitter at Left + SplitterDistance − Width/2. Both
        /// span the border panel's height.
        /// </summary>
        private void SetViewerSplitBarLocation()
        {
            if (this.ViewerSplitBar.Visible)
            {
                if (this.ViewerSplitBar.Collapsed)
                {
                    this.ViewerSplitBar.Bounds = new Rectangle(new Point(this.ViewerSetupPanelSplitContainer.Right - this.ViewerSplitBar.Width, 0), new Size(this.ViewerSplitBar.Width, this.ViewerBorderPanel.Height));
                }
                else
                {
                    this.ViewerSplitBar.Bounds = new Rectangle(new Point(this.ViewerSetupPanelSplitContainer.Left + this.ViewerSetupPanelSplitContainer.SplitterDistance - this.ViewerSplitBar.Width / 2, 0), new Size(this.ViewerSplitBar.Width, this.ViewerBorderPanel.Height));
                }
            }

            // The multipage label is pinned 4 px above the bottom and 3 px inside the right edge
            // of the border panel. Top and Left are assigned only when they differ, to avoid extra
            // layout passes.
            if (this.MultipageInfoLabel.Top != this.ViewerBorderPanel.Bottom - this.MultipageInfoLabel.Height - 4)
            {
                this.MultipageInfoLabel.Top = this.ViewerBorderPanel.Bottom - this.MultipageInfoLabel.Height - 4;
            }
            if (this.MultipageInfoLabel.Left != this.ViewerBorderPanel.Right - this.MultipageInfoLabel.Width - 3)
            {
                this.MultipageInfoLabel.Left = this.ViewerBorderPanel.Right - this.MultipageInfoLabel.Width - 3;
            }
        }

        /// <summary>
        /// In touch mode the splitter distance is computed from the release point; for example,
        /// width 1000, SplitX 300 and bar width 10 give 1000 − 300 + 5 + 1 = 706.
        /// </summary>
        private void ViewerSplitBar_SplitterExpanded(SplitterEventArgs e)
        {
            this.ViewerSetupPanelSplitContainer.Panel2Collapsed = false;
            if (AppMode.TouchMode)
            {
                this.ViewerSetupPanelSplitContainer.SplitterDistance = this.ViewerSetupPanelSplitContainer.Width - e.SplitX + this.ViewerSplitBar.Width / 2 + 1;
            }
        }

        private void ViewerSplitBar_SplitterCollapsed(SplitterEventArgs e)
        {
            this.ViewerSetupPanelSplitContainer.Panel2Collapsed = true;
            // This uses the same right-edge position as the collapsed case of
            // SetViewerSplitBarLocation.
            this.ViewerSplitBar.Location = new Point(this.ViewerSetupPanelSplitContainer.Right - this.ViewerSplitBar.Width, 0);
        }

        #endregion SPLITTER SETUP

        /// <summary>
        /// When not busy it returns false at once. Otherwise it shows a modal BusyDialog subscribed
        /// to ProcessingDone and returns true after the dialog closes, so the caller still abandons
        /// its action.
        /// </summary>
        private bool CheckBusyState()
        {
            if (!Busy)
            {
                return false;
            }

            using (var busyDialog = new BusyDialog())
            {
                this.ProcessingDone += busyDialog.ProcessingDone;
                ControlHelper.ScaleFont(busyDialog, null);
                busyDialog.ShowDialog();
            }
            return true;
        }

        /// <summary>
        /// skipCloseWarning is stored before Close so the closing code can read it. Continuous
        /// scanning is stopped first so its timer cannot post an F2 scan while the form closes.
        /// </summary>
        private void CloseForm(bool skipWarning)
        {
            this.skipCloseWarning = skipWarning;
            this.ContinuousScanning.Enabled = false; // Stop scanning
            KeyboardSingleton.CloseKeyboard();
            ClosePossibleOpenControls();
            this.Close();
        }

        private void ClosePossibleOpenControls()
        {
            // The preset drop-down is hidden only when it is open.
            if (PresetDropDownMenu.IsDropeddDown)
            {
                PresetDropDownMenu.HideItNow();
            }
        }

        /// <summary>
        /// With history already active, StopScan resets the app; otherwise the current task
        /// settings are saved for the mode and Twain flag first. Both paths clear LastTaskResult
        /// and enter history mode.
        /// </summary>
        private void HistoryButton_Click(object sender, EventArgs e)
        {
            if (BusinessEngine.Instance.GeneralOperations.History.Active)
            {
                StopScan();
            }
            else
            {
                TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
            }

            BusinessEngine.Instance.GeneralOperations.LastTaskResult = TaskResultType.NotStarted;
            EnterScanHistoryMode();
        }

        private void MessageButtonClick(object sender, EventArgs e)
        {
            using (SoftwareUpdateDialog d = new SoftwareUpdateDialog())
            {
                // Only an OK result hides the message button; any other result leaves it visible.
                switch (d.ShowDialog())
                {
                    case DialogResult.OK:
                        messageButton.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Connects the handler to the panel's two view models and the form, and subscribes the
        /// four cancel events. It must run before InitializeContinuousScanning, which passes this
        /// handler on.
        /// </summary>
        private void InitializeActionPanelHandler()
        {
            ActionPanelHandler = new ActionPanelHandler();
            actionPanel.ActionPanelHandler = ActionPanelHandler;
            ActionPanelHandler.MainForm = this;
            ActionPanelHandler.ActionPanelViewModel = actionPanel.ViewModel;
            ActionPanelHandler.ActionStateViewModel = actionPanel.ActionStateView.ViewModel;
            ActionPanelHandler.CancelSinglepage += ActionPanelHandler_CancelSinglepage;
            ActionPanelHandler.CancelMultipage += ActionPanelHandler_CancelMultipage;
            ActionPanelHandler.CancelSetCopy += ActionPanelHandler_CancelSetCopy;
            ActionPanelHandler.CancelHistoryScan += new EventHandler(ActionPanelHandler_CancelHistoryScan);
        }

        private void InitializeContinuousScanning()
        {
            this.ContinuousScanning = new ContinuousScanning(this.ActionPanelHandler);
            this.ContinuousScanning.StartScan += ContinuousScanning_StartScan;
        }

        private void ActionPanelHandler_CancelHistoryScan(object sender, EventArgs e)
        {
            // Cancelling a history scan resets the app through the state machine.
            BusinessEngine.Instance.StateMachine.QueueEvent(IxnoRel.StateMachine.StateMachine.EventIdType.ResetApp);
        }

        private void ActionPanelHandler_CancelSinglepage(object sender, string currentFile)
        {
            string question = Nextimage.Properties.Resources.CancelSinglepage_Text;
            string caption = Nextimage.Properties.Resources.CancelSinglepage_Title;

            // The file is deleted only when the user answers Yes; No leaves it in place.
            if (IxroRo.MessageBox.Show(this, question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                DeleteCurrentFile(currentFile);
            }
        }

        /// <summary>
        /// A failed delete is logged and shown, then returns without changing BatchCount or
        /// resetting. A successful delete, or a file that was already absent, decrements
        /// BatchCount.
        /// </summary>
        private void DeleteCurrentFile(string currentFile)
        {
            try
            {
                if (File.Exists(currentFile))
                {
                    File.Delete(currentFile);
                }
            }
            catch (Exception exception)
            {
                Log.WriteLine(Log.Level.Error, exception.Message);
                IxroRo.MessageBox.Show(this, exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }
            FilePatternFormat.BatchCount--;
            try
            {
                // Failures while deleting the 16-bit raw duplicate are only logged, so the
                // ResetApp event below is still queued.
                string rawFile = DestinationSettings.Determine16BitRawFileDuplicateFilename(currentFile);
                if (File.Exists(rawFile))
                {
                    File.Delete(rawFile);
                }
            }
            catch (Exception exception)
            {
                Log.WriteLine(Log.Level.Error, exception.Message);
            }
            BusinessEngine.Instance.StateMachine.QueueEvent(IxnoRel.StateMachine.StateMachine.EventIdType.ResetApp);
        }
    }
}
