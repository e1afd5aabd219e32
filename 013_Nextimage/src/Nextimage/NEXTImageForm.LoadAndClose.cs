/*
 * Drives the main window's lifecycle: OnLoad picks the starting GUI mode, restores the saved
 * layout and wires the form and setup-panel events, and the closing path decides whether to
 * cancel, hide to the tray or shut the engine down. StoreProperties and SaveSettings persist what
 * OnLoad and the engine read on the next start, including the window size, the setup-panel width,
 * the app mode and the current preset. The form and the shared MainProvider.StateMachineProperties
 * state decide whether drag-drop is allowed, whether history is offered and whether exit needs
 * confirmation. The tray, drag-drop and setup-panel handlers route user actions into the viewer,
 * the business engine or a restart with new command-line arguments.
 */
using System.Collections.Generic;
using CtxLog;

namespace Nextimage
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Galretia.Cloud.UploadQueue;
    using IxroRo;
    using Galretia.EmbeddedSetup;
    using Galretia.FileSystem.Connections;
    using IxnoRel.Features;
    using IxnoRel.Primitives.History;
    using IxnoRel.Settings;
    using IxnoRel.Settings.Task;
    using IxnoRel.StateMachine;
    using IxnoRel.StateMachine.ScanHistoryManagement;
    using IxnoRel.TaskEngine;
    using Galretia.SetupPanel;
    using Galretia.SetupPanel.ActionPanel;
    using TELSALIA.GUI.Viewer;
    using TELSALIA.GUI.Viewer.Tools;
    using Helpers;
    using IxnoRel.Settings.Preset;
    using IxnoRel.Settings.Group;
    using IxnoRel.Features.Eula;

    public partial class NEXTImageForm : Form
    {
        private void OnLoad(object sender, EventArgs e)
        {
            // When starting iconized the form is made fully transparent rather than hidden, so the
            // load sequence below still runs; a 500 ms timer is then left to handle the window
            // afterwards.
            if (this.startIconized)
            {
                this.Opacity = 0.0;
                this.iconizeTimer = new Timer();
                this.iconizeTimer.Tick += this.iconizeTimer_Tick;
                this.iconizeTimer.Interval = 500;
                this.iconizeTimer.Start();
            }
            this.bFormLoaded = true;
            // The cursor is hidden only when both the embedded edition and the embedded OS flags
            // are set.
            if (EmbeddedOptions.IsEmbeddedEdition && EmbeddedOptions.IsEmbeddedOS)
            {
                Cursor.Hide();
            }
            this.InitializeLedControlHandler();
            this.InitializeActionPanelHandler();
            this.InitializeContinuousScanning();
            // The shared state properties must exist before the mode is chosen, because
            // SetModeNoHistory and the State assignments below write into this collection.
            MainProvider.StateMachineProperties = new PropertyCollection(TaskTab.Visible.GS_CLEANGUI, GuiStateType.None, this);
            this.InitializeTopbarButtons();
            this.InitializeMenuItems();
            TaskTab.Visible mode;
            // Mode priority: TWAIN or the embedded edition always gets the clean GUI, a file
            // passed to "open with" gets the reader GUI, otherwise the mode stored at the last
            // close is used.
            if (Twain.Enabled || EmbeddedOptions.IsEmbeddedEdition)
            {
                mode = TaskTab.Visible.GS_CLEANGUI;
            }
            else if (!String.IsNullOrEmpty(this.openWithFile))
            {
                mode = TaskTab.Visible.GS_READERGUI;
            }
            else
            {
                try
                {
                    // The stored int is cast back to the enum; any exception while reading it
                    // falls back to the clean GUI.
                    mode = (TaskTab.Visible)Properties.Settings.Default.AppMode;
                }
                catch (System.Exception)
                {
                    mode = TaskTab.Visible.GS_CLEANGUI;
                }
            }
            // Each mode is downgraded to the clean GUI when its edition feature is not allowed.
            // For example, a saved GS_CLOUDGUI with cloud features off becomes GS_CLEANGUI, and
            // the switch below then sets the state to Scan.
            if (mode == TaskTab.Visible.GS_EDITGUI && MainHelper.AllowCopyEditionFeatures == false)
            {
                mode = TaskTab.Visible.GS_CLEANGUI;
            }
            if (mode == TaskTab.Visible.GS_READERGUI && MainHelper.AllowScanEditionFeatures == false)
            {
                mode = TaskTab.Visible.GS_CLEANGUI;
            }
            if (mode == TaskTab.Visible.GS_CLOUDGUI && ProductInformation.AllowCloudFeatures == false)
            {
                mode = TaskTab.Visible.GS_CLEANGUI;
            }
            this.SetModeNoHistory(mode, false);
            // The reader GUI starts in the File state; the other three handled modes start in
            // Scan.
            switch (mode)
            {
                case TaskTab.Visible.GS_CLEANGUI:
                case TaskTab.Visible.GS_EDITGUI:
                case TaskTab.Visible.GS_CLOUDGUI:
                    MainProvider.StateMachineProperties.State = GuiStateType.Scan;
                    break;
                case TaskTab.Visible.GS_READERGUI:
                    MainProvider.StateMachineProperties.State = GuiStateType.File;
                    break;
            }
            this.ViewersInitialize();
            this.Size = SettingsWrapper.WindowSize;
            this.ViewerSetupPanelSplitContainer.Panel2MinSize = NEXTImageForm.defaultPanelWidth;
            // Converts the saved setup-panel width back into a splitter distance, kept at 25 or
            // more. For example, a width of 1200, a splitter of 4 and a saved panel width of 300
            // give 896; StoreProperties performs the inverse subtraction.
            this.ViewerSetupPanelSplitContainer.SplitterDistance = Math.Max(25, this.ViewerSetupPanelSplitContainer.Width - this.ViewerSetupPanelSplitContainer.SplitterWidth - SettingsWrapper.SetupPanelWidth);
            this.SetViewerSplitBarLocation();
            // The window state is applied after the size, so the saved size stays the one used
            // when the window is restored from maximized.
            this.WindowState = SettingsWrapper.WindowState;
            this.ApplyFullScreenMode();
            // Drop handling is attached here; NEXTImageForm_DragEnter decides per drag whether a
            // copy is accepted.
            this.AllowDrop = true;
            this.DragEnter += this.NEXTImageForm_DragEnter;
            this.DragDrop += this.NEXTImageForm_DragDrop;
            // The closing handler is attached only once loading has reached this point.
            this.FormClosing += this.OnFormClosing;
            this.KeyDown += this.NEXTImageForm_KeyDown;
            this.KeyUp += this.NEXTImageForm_KeyUp;
            this.SetupPanel.ColorPicker += this.SetupPanel_ColorPicker;
            this.SetupPanel.ColorPickerStop += this.SetupPanel_ColorPickerStop;
            this.SetupPanel.AlignedToMeasureTool += this.SetupPanel_AlignedToMeasureTool;
            this.SetupPanel.EnabledChanged += this.SetupPanel_EnabledChanged;
            this.Viewer.ZoomChanged += this.SetupPanel.OnZoomChangedInView;
            this.InitializeTopbarButtons();
            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                // On the embedded edition, tooltips are switched off for every ToolStrip in the
                // whole control tree.
                this.DisableToolTips(this);                
            }
            this.InitializeImageCleanHandler();            
        }

        private void InitializeTopbarButtons()
        {
            // Each top-bar button gets an enabled and a disabled image plus a caption laid out
            // under the image; the message button is set up but kept hidden.
            InitButton(this.messageButton, Properties.Resources.flag, Properties.Resources.flag_off, Properties.Resources.MessageText);
            this.messageButton.Visible = false;
            InitButton(this.historyButton, Properties.Resources.history, Properties.Resources.history_off, Properties.Resources.ScanHistoryText);
            InitButton(this.UndoButton, Properties.Resources.undo, Properties.Resources.undo_off, Properties.Resources.UndoText);
            InitButton(this.RedoButton, Properties.Resources.redo, Properties.Resources.redo_off, Properties.Resources.RedoText);
            InitButton(this.ButtonHelp, Properties.Resources.help1, Properties.Resources.help_off, Properties.Resources.Help);
            InitButton(this.CloseButton, Properties.Resources.close1, Properties.Resources.close_off, Properties.Resources.Close);
        }

        private static void InitButton(EnhancedToolStripButton button, Image enabled, Image disabled, string text)
        {
            button.SetImages(enabled, disabled);
            button.Text = text;
            button.BackColor = Color.Transparent;
            button.ImageAlign = ContentAlignment.TopCenter;
            button.TextAlign = ContentAlignment.BottomCenter;
            button.TextImageRelation = TextImageRelation.ImageAboveText;
        }

        private void DisableToolTips(Control parentControl)
        {
            // The exact full type name is compared, so only plain ToolStrip instances match;
            // derived strip types are not turned off here, although their children are still
            // visited.
            if (parentControl.GetType().FullName.Equals("System.Windows.Forms.ToolStrip"))
            {
                ((ToolStrip)parentControl).ShowItemToolTips = false;
            }

            // Recurses depth-first through every child control so that nested toolbars are reached
            // too.
            foreach (Control childControl in parentControl.Controls)
            {
                this.DisableToolTips(childControl);
            }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // The operation objects are read before anything else, because the engine instance is
            // closed at the end of a full shutdown.
            var so = BusinessEngine.Instance.ScanOperations;
            var fo = BusinessEngine.Instance.FileOperations;
            var co = BusinessEngine.Instance.GeneralOperations;
            
            // Touch scrolling and continuous scanning are stopped, and the window and history data
            // stored, before the exit is confirmed, so these steps run even when the close is
            // later cancelled.
            this.AttachTouchScrollToSetupPanel(false);
            this.ContinuousScanning.Enabled = false;
            this.StoreProperties();
            this.StoreHistory(so);
            try
            {                
                // An autoscan run skips the exit confirmation. When the user declines, the close
                // is cancelled and the error handler and touch scrolling are restored so the form
                // keeps working.
                if (Twain.Argument != TwainArgumentType.Autoscan && !this.VerifyExit(e))
                {                    
                    ErrorHandler.OwnerForm = this;
                    Log.ErrorOccurred += Log_ErrorOccurred;
                    e.Cancel = true;
                    this.AttachTouchScrollToSetupPanel(true);
                    return;
                }


                this.ViewerTimerStop();
                PowerManagement.StopMonitoringIdle();
                
                // The open document is closed only when the engine reports itself ready.
                if (IxnoRel.StateMachine.BusinessEngine.IsInstanceReady)
                    BusinessEngine.Instance.TaskEngine.CloseDocument(false);
                // A resident instance keeps running, so only the temporary TWAIN autoscan preset
                // is removed or deselected; a non-resident instance runs the full TWAIN cleanup
                // instead.
                if (RunResident)
                {
                    if (Twain.Argument == TwainArgumentType.Autoscan)
                        so.Presets.DeleteCustomPreset("TwainAutoScanPreset");
                    if (so.Presets.CurrentPreset == "TwainAutoScanPreset")
                        so.Presets.CurrentPresetClear();
                }
                else
                {
                    this.TwainCleanup();
                }
                // After autoscan the loaded file and the imported scan are dropped and the task
                // settings are reloaded instead of saved, so the autoscan session does not
                // overwrite them; every other close saves settings.
                if (Twain.Argument == TwainArgumentType.Autoscan)
                {
                    if (fo != null && fo.HaveLoadedFile)
                        fo.ClearCurrentFile();
                    if (so != null && so.HaveImportedScan)
                        so.ClearCurrentScan();
                    TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
                }
                else
                    SaveSettings();

                // A resident instance that is not being terminated closes any document being
                // edited, goes to the tray and returns, so none of the teardown below runs.
                if (RunResident)
                {
                    if (startingMode == null || startingMode != ApplicationModes.Terminate)
                    {
                        if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing))
                        {
                            BusinessEngine.Instance.StateMachine.QueueEvent(IxnoRel.StateMachine.StateMachine.EventIdType.CloseDocument);
                            this.UpdateViewerArea(false);
                            this.Viewer.ClearImage();
                        }
                        if (!this.TrayNotifyIcon.Visible)
                        {
                            this.CloseToSystemTray(e);
                        }
                        return;
                    }
                }
                // Full shutdown: the LED is turned off, the error logging hook and owner are
                // released, and continuous scanning is disposed.
                ledControlHandler.LedOn = false;
                SetupPanel.Save();
                Log.ErrorOccurred -= Log_ErrorOccurred;

                ErrorHandler.OwnerForm = null;
                
                ContinuousScanning.Dispose();
                ContinuousScanning = null;
                
                // The stored connections are disconnected synchronously before the GUI state is
                // reset to None.
                StoredConnections.Instance.Disconnect().RunSynchronously();
                MainProvider.StateMachineProperties.State = GuiStateType.None;
                
                this.StopUsageStatisticsAndLaunchDaemon();
                
                // The viewer is detached from the engine's updater before it is disposed, so the
                // updater no longer targets the freed handle.
                BusinessEngine.Instance.ViewerUpdater.Detach(this.Viewer.GetInterface().handle);
                this.Viewer.Dispose();
                this.history = null;
                // History is written only while scan-history management is enabled; the upload
                // worker is disposed and the engine is marked not ready before it is closed.
                if (ScanHistoryManager.Enabled)
                {
                    co.History.Save();
                }
                UploadWorker.DisposeInstance();
                IxnoRel.StateMachine.BusinessEngine.IsInstanceReady = false;
                IxnoRel.StateMachine.BusinessEngine.CloseInstance();
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Log.WriteLine(Log.Level.Critical, String.Format("FormClosing exception: {0}", msg));
            }
        }

        /// <summary>
        /// Despite its name this only clears the current imported scan, and only when an operations
        /// object exists, scan history is enabled and a scan is loaded.
        /// </summary>
        private void StoreHistory(CtxScanOperations so)
        {
            if (so == null)
            {
                return;
            }
            if (!ScanHistoryManager.Enabled)
            {
                return;
            }
            if (so.HaveImportedScan)
            {
                so.ClearCurrentScan();
            }
        }
        /// <summary>
        /// Idempotent toggle: attaching when a supporter already exists, or detaching when none
        /// exists, does nothing, so repeated calls from the load, tray and closing paths do not
        /// stack supporters.
        /// </summary>
        private void AttachTouchScrollToSetupPanel(bool attach)
        {
            if (attach)
            {
                if (this.setupPanelTouchScroll != null)
                {
                    return;
                }
                this.setupPanelTouchScroll = new IxroRo.TouchSupport.TouchScrollSupporter(this.Handle, this.SetupPanel);
            }
            else
            {
                if (this.setupPanelTouchScroll == null)
                {
                    return;
                }
                this.setupPanelTouchScroll.Dispose();
                this.setupPanelTouchScroll = null;
            }
        }

        /// <summary>
        /// Dropping is allowed only in set action mode, and only while an action is being edited or
        /// the viewer is empty.
        /// </summary>
        private bool StateAllowsDragDrop
        {
            get
            {
                return this.ActionPanelHandler.ActionMode.Value == ActionModes.SetMode && (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing) || MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerEmpty));
            }
        }

        /// <summary>
        /// Overload for WPF drag events; it returns null when the payload is not a DataObject,
        /// otherwise the dropped paths as strings.
        /// </summary>
        private static System.Collections.Generic.List<string> GetDropFileList(System.Windows.DragEventArgs e)
        {
            var dataObject = e.Data as System.Windows.DataObject;
            if (dataObject == null)
            {
                return null;
            }
            return dataObject.GetFileDropList().Cast<string>().ToList();
        }

        /// <summary>
        /// The same extraction for Windows Forms drag events.
        /// </summary>
        private static System.Collections.Generic.List<string> GetDropFileList(System.Windows.Forms.DragEventArgs e)
        {
            var dataObject = e.Data as System.Windows.Forms.DataObject;
            if (dataObject == null)
            {
                return null;
            }
            return dataObject.GetFileDropList().Cast<string>().ToList();
        }

        private void NEXTImageForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // The null-conditional makes a null list compare as false, so Copy is offered only
            // when dropping is allowed and at least one file is present.
            e.Effect = this.StateAllowsDragDrop && GetDropFileList(e)?.Count > 0
                       ? System.Windows.Forms.DragDropEffects.Copy
                       : System.Windows.Forms.DragDropEffects.None;
        }

        private void NEXTImageForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only the first dropped path is passed to LoadFile; any further files are ignored.
            var fileList = GetDropFileList(e);
            if (fileList != null && fileList.Count() >= 0)
            {
                this.LoadFile(fileList[0]);
            }
        }

        /// <summary>
        /// The WPF counterpart of the drag-enter check, setting Effects instead of Effect.
        /// </summary>
        private void NextimageForm_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            e.Effects = this.StateAllowsDragDrop && GetDropFileList(e)?.Count > 0
                       ? System.Windows.DragDropEffects.Copy
                       : System.Windows.DragDropEffects.None;
        }

        /// <summary>
        /// The WPF counterpart of the drop handler, also loading only the first file.
        /// </summary>
        private void NEXTImageForm_DragDrop(object sender, System.Windows.DragEventArgs e)
        {
            var fileList = GetDropFileList(e);
            if (fileList != null && fileList.Count()>=0)
            {
                this.LoadFile(fileList[0]);
            }
        }

        private void NEXTImageForm_Shown(object sender, EventArgs e)
        {
            // Raises a size change once the form is first shown so that layout depending on the
            // final size runs again.
            this.OnSizeChanged(new EventArgs());
        }

        private void InitializePreferences(PreferencesSettings preferences)
        {
            String dataCacheLocation = preferences.DataCacheLocation;

            // Creation errors are swallowed; the second Exists check decides whether the user is
            // warned and sent to the options dialog.
            if (!Directory.Exists(dataCacheLocation))
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(dataCacheLocation);
                    di.Create();
                }
                catch { }
            }
            if (!Directory.Exists(dataCacheLocation))
            {
                IxroRo.MessageBox.Show(this, 
                                     Properties.Resources.NEXTImageForm_DataManageCacheDoesNotExist_Message,
                                     Properties.Resources.NEXTImageForm_DataManageCacheDoesNotExist_Caption,
                                     MessageBoxButtons.OK, 
                                     MessageBoxIcon.Warning);

                this.ShowOptions();
            }
            // LED handling and touch scrolling are set up after the cache check, whatever its
            // outcome.
            this.InitializeLEDHandling();
            this.AttachTouchScrollToSetupPanel(true);
        }

        private void InitializeHistoryHandling(PreferencesSettings preferences)
        {
            // The no and free editions skip history initialization entirely; set mode stays
            // visible for the no edition but is hidden for the free edition.
            if (ProductInformation.IsNoEdition || ProductInformation.IsFreeEdition)
            {
                ActionPanelHandler.ActionStateViewModel.SetMode.IsVisible = !ProductInformation.IsFreeEdition;
                HistoryButtonShow(false);
                return;
            }
            else
            {
                double historyMinFreeSpaceOnDrive = preferences.ScanHistoryMinimumFreeSpaceOnDriveGb.Value;
                int historyMaxEntries = preferences.ScanHistoryMaxEntries.Value;

                // History is initialized with the cache folder, a minimum free space in GB and a
                // maximum entry count, all read from preferences.
                ScanHistoryManager.Initialize(preferences.DataCacheLocation, historyMinFreeSpaceOnDrive, historyMaxEntries);
                HistoryButtonShow(true);
            }
        }

        private void InitializeLEDHandling()
        {
            ledControlHandler.Initialize(this, BusinessEngine.Instance.ScanOperations);
            // The LED is switched on and straight back off, so it ends this initialization off.
            ledControlHandler.LedOn = true; 
            ledControlHandler.LedOn = false;
        }

        private void HistoryButtonShow(bool show)
        {
            // The history button is always hidden for the no and free editions and in set mode,
            // whatever show is.
            if (ProductInformation.IsNoEdition || ProductInformation.IsFreeEdition || ActionPanelHandler.ActionMode.Value == ActionModes.SetMode)
            {
                this.historyButton.Visible = false;
                return;
            }
            // The non-short-circuit & still evaluates both sides. With a maximum of 0 entries the
            // button stays hidden even when show is true.
            this.historyButton.Visible = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ScanHistoryMaxEntries.Value > 0 & show;
            this.HistoryButtonEnable(show);
        }

        private void HistoryButtonEnable(bool enable)
        {
            // Enabled only when history holds at least one item and no multipage edit is active.
            bool haveScans = ScanHistoryManager.ScanHistory != null && ScanHistoryManager.ScanHistory.Items.Count > 0;

            bool editActive = false;
            if (BusinessEngine.IsInstanceReady)
            {
                // An edit counts as active only when the engine is ready, the multipage option is
                // on, a set or document is open and history is not active, so a multipage edit
                // blocks history access.
                editActive = ActionPanelHandler.MultipageFile.Value;
                editActive = editActive && (BusinessEngine.Instance.SetHandler.IsOpen ||
                                            BusinessEngine.Instance.TaskEngine.IsDocumentOpen);
                editActive = editActive &&
                             !BusinessEngine.Instance.GeneralOperations.History.Active;
            }        

            this.historyButton.Enabled = enable & haveScans & !editActive;
        }

        private void StartInitializeEngine()
        {
            ErrorHandler.OwnerForm = this;
            Log.ErrorOccurred += this.Log_ErrorOccurred;
            BusinessEngineSettings settings = new BusinessEngineSettings() { HidePrintersWithoutProfile = false };
            // Initialization runs asynchronously; the continuation reads Result, which rethrows if
            // initialization faulted, and then passes the outcome to the initialized callback.
            BusinessEngine.Instance.Initialize(settings).ContinueWith(x => this.businessLayer_OnBusinessLogicInitialized(x.Result));
        }

        private void SaveSettings()
        {
            // Nothing is saved before the engine is ready.
            if (!BusinessEngine.IsInstanceReady)
                return;
            var so = BusinessEngine.Instance.ScanOperations;
            // The preset name is kept only when it is unchanged from its stored version; a
            // modified or missing preset is saved as "None".
            if (so.Presets.CurrentPreset != null && !so.Presets.IsChangedFromCurrentPreset) //auto save changes
                BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value = so.Presets.CurrentPreset;
            else //save with none selected
                BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value = "None";

            // Program settings are saved first, then the task settings for the current mode and
            // TWAIN flag.
            BusinessEngine.Instance.Settings.SaveProgramSettings();
            TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
        }

        private void CloseToSystemTray(FormClosingEventArgs e)
        {
            var bs = MainProvider.StateMachineProperties.State;
            // These are equality checks, so the transfer is aborted only when the state is exactly
            // importing or exporting.
            if (bs == GuiStateType.ScanImporting || bs == GuiStateType.ScanExporting)
            {
                this.ViewerTimerStop();
                BusinessEngine.Instance.AbortCurrentTransfer();
            }
            else if (Twain.Enabled)
            {
                // With TWAIN on, the application event is closed and reopened one second later,
                // and the session is marked unattached.
                UnattachedTwain = true;
                Twain.ApplicationEvent.Close();
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
                Twain.ApplicationEvent.Open();
            }
            // The window is hidden and the tray icon shown; cancelling the close keeps the process
            // alive.
            this.Hide();
            this.TrayNotifyIcon.Visible = true;
            this.SetTitleAndStatus();
            e.Cancel = true;
        }

        private bool VerifyExit(FormClosingEventArgs e)
        {
            // skipCloseWarning bypasses every prompt.
            if (this.skipCloseWarning)
            {
                return true;
            }
            else if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting) || MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionExporting))
            {
                // During an import or export the user must confirm cancelling it; on Yes the
                // transfer is aborted and exit goes ahead.
                if (IxroRo.MessageBox.Show(this, Properties.Resources.CancelOperationDialogText,
                                        Properties.Resources.CancelOperationDialogTitle, MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return false;
                }
                this.CancelOperation(e);
            }
            else
            {
                // Otherwise unsaved changes are checked first, and touch mode adds a second close
                // confirmation.
                if (!this.CheckUnsavedChanges())
                {
                    return false;
                }
                if (AppMode.TouchMode
                    && IxroRo.MessageBox.Show(this, Properties.Resources.WantToClose,
                                           Properties.Resources.CloseApplicationTitle, MessageBoxButtons.YesNo,
                                           MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
            }
            return true;
        }
        
        private void CancelOperation(FormClosingEventArgs e)
        {
            var i = new DateTime();
            // The wait starts before the abort is requested, so the time taken by the abort call
            // counts towards the limit.
            var lastTime = DateTime.Now.Ticks;

            this.ViewerTimerStop();
            BusinessEngine.Instance.AbortCurrentTransfer();
            this.Cursor = Cursors.WaitCursor;
            // Messages are pumped so the state machine can clear the importing and exporting
            // flags. The loop also stops once 200 * 1000 ticks have passed, which at 100 ns per
            // tick is 20 ms.
            while (( MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting) || MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionExporting)))
            {
                Application.DoEvents();
                if (DateTime.Now.Ticks - lastTime > (200 * 1000))
                {
                    break;
                }
            }
            // The close is re-allowed whether or not the flags cleared in time.
            e.Cancel = false;
        }

        private void StoreProperties()
        {
            try
            {
                // The current mode is stored so OnLoad can restore it on the next start.
                Properties.Settings.Default.AppMode = (int)MainProvider.StateMachineProperties.Mode;
                // In full screen the stored state is Normal, so full screen itself is not saved as
                // the window state.
                if (Properties.Settings.Default.FullScreen)
                {
                    Properties.Settings.Default.WindowState = FormWindowState.Normal;
                }
                else
                {
                    Properties.Settings.Default.WindowState = this.WindowState;
                }
                // The size is stored only from the normal state, so a maximized or minimized close
                // keeps the last restored size.
                if (this.WindowState == FormWindowState.Normal)
                {
                    Properties.Settings.Default.WindowSize = this.Size;
                }
                // Stored as the panel width, not the splitter distance, so OnLoad can rebuild the
                // distance for any window width.
                Properties.Settings.Default.SetupPanelWidth = this.ViewerSetupPanelSplitContainer.Width - this.ViewerSetupPanelSplitContainer.SplitterWidth - this.ViewerSetupPanelSplitContainer.SplitterDistance;
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
        }

        private void Log_ErrorOccurred(string logEntry)
        {
            // Once the user answers No, log errors are no longer shown for the rest of the
            // session.
            if (this.dontShowAgain)
            {
                return;
            }
            string message = logEntry + Environment.NewLine + Environment.NewLine + "Do you want to continue seeing log errors.";
            string caption = "Log_ErrorOccurred";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            MessageBoxIcon icon = MessageBoxIcon.Hand;
            // Without a window handle a plain system message box is shown synchronously; otherwise
            // the dialog is marshalled onto the form's thread through Invoke from a background
            // task, so the logging caller does not wait for the answer.
            if (!this.IsHandleCreated)
            {
                if (System.Windows.Forms.MessageBox.Show(message, caption, buttons, icon) == DialogResult.No)
                {
                    this.dontShowAgain = true;
                    return;
                }
            }
            else
            {
                System.Threading.Tasks.Task.Run(
                    () => this.Invoke(
                        new Action(() =>
                        {
                            this.GainFocus();
                            if (IxroRo.MessageBox.Show(this, message, caption, buttons, icon) == DialogResult.No)
                            {
                                this.dontShowAgain = true;
                            }
                        })));
            }
        }

        private void SetupPanel_ColorPicker(object sender, EventArgs e)
        {
            // The color picker is activated in the viewer when the setup panel asks for it, and
            // reset to no mode when picking stops.
            this.Viewer.Tools.SetToolMode(this.Viewer.Tools.ColorPicker, ToolModeType.Active);
        }

        private void SetupPanel_ColorPickerStop(object sender, EventArgs e)
        {
            this.Viewer.Tools.SetToolMode(this.Viewer.Tools.ColorPicker, ToolModeType.None);
        }

        private void SetupPanel_EnabledChanged(object sender, EventArgs e)
        {
            // The panel is repainted whenever its enabled state changes.
            this.SetupPanel.Refresh();
        }


        private void SetupPanel_AlignedToMeasureTool(object sender, EventArgs e)
        {
            // After alignment to the measuring line finishes, the measure tool is switched off.
            this.Viewer.Tools.SetToolMode(this.Viewer.Tools.MeasureLine, ToolModeType.None);
        }

        private void Toolbar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Any top-toolbar click closes the on-screen keyboard.
            IxroRo.KeyboardSingleton.CloseKeyboard();
        }

        private void TrayNotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            this.Opacity = 100;
            this.Show();
            this.Activate();
            bool doExternalScannersScan = true;
            // A click with no mouse button marks a restore that should not search for external
            // scanners.
            if (e != null && (e as System.Windows.Forms.MouseEventArgs).Button == MouseButtons.None)
            {
                doExternalScannersScan = false;
            }
            // A visible tray icon means the window is coming back from the tray: the icon is
            // hidden and the startup dialogs, scanner search, dependency check and usage
            // statistics run, but only once the engine is ready.
            if (this.TrayNotifyIcon.Visible)
            {
                this.TrayNotifyIcon.Visible = false;
                if (!IxnoRel.StateMachine.BusinessEngine.IsInstanceReady)
                {
                    // Before the engine is ready the iconized start is cancelled and the method
                    // returns early, skipping the touch scroll and action mode refresh below.
                    this.startIconized = false;
                    return;
                }
                
                ShowFirstStartupPreferencesDialogIfNeeded();
                if (doExternalScannersScan)
                    Galretia.SetupPanel.Dialogs.RefreshScannerDialog.SearchScanner(this, true);

                ShowProductRegistrationDialogIfNeeded();

                DependencyCheck.Run(this);

                SetupUsageStatistics();
            }
            else
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    // A minimized window is restored with a system restore command before it is
                    // shown and activated.
                    PInvoke.User32.SendMessage(this.Handle, PInvoke.User32.WM_SYSCOMMAND, PInvoke.User32.SC_RESTORE, IntPtr.Zero);
                }
                this.Show();
                this.TrayNotifyIcon.Visible = false;
                this.Activate();
                this.Refresh();
            }
            // Touch scrolling is reattached because the closing path detached it, and the action
            // mode is touched so its listeners run again.
            this.AttachTouchScrollToSetupPanel(true);
            this.ActionPanelHandler.ActionMode.Touch();
        }


        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // pass the exit mode as the message LParam
            Message message = new Message();
            // The message is handled synchronously by the form's own WndProc, as if the
            // application broadcast had been received.
            message.Msg = (int)Program.nextimageBroadcastMessage;
            message.HWnd = this.Handle;
            message.LParam = new IntPtr(6);
            message.WParam = IntPtr.Zero;
            this.WndProc(ref message);
        }

        private void RestartAndClose(Message m)
        {
            // The mode comes from LParam and WParam becomes the "-ws:" argument. For example,
            // WParam 3 with OneTouchScan gives "-ws:3 -scan".
            ApplicationModes mode = (ApplicationModes)(int)m.LParam;
            string cmdLine = "-ws:" + m.WParam.ToString() + " -";

            switch (mode)
            {
                case ApplicationModes.OneTouchEmail:
                    cmdLine += "email";
                    break;
                case ApplicationModes.OneTouchScan:
                    cmdLine += "scan";
                    break;
                case ApplicationModes.OneTouchPrint:
                    cmdLine += "print";
                    break;
                case ApplicationModes.OneTouchStart:
                    cmdLine += "start";
                    break;
            }
            // A new process of the same executable is started with the built arguments.
            System.Diagnostics.Process.Start(Application.ExecutablePath, cmdLine);

        }
    }
}
