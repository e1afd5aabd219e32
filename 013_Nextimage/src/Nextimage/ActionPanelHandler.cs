using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CtxLog;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using Galretia.SetupPanel.Annotations;
using Nextimage.Helpers;

namespace Nextimage
{
    /// <summary>
    /// Keeps the action panel's buttons and modes (batch, preview, set, multipage) in step with the
    /// GUI state machine, the engine state and the saved preferences. The mode properties relay
    /// their change events through this object.
    /// </summary>
    public class ActionPanelHandler : IActionPanelHandler, INotifyPropertyChanged
    {
        #region privatefields

        private Visible activeTab;
        private NotifyingProperty<bool> batchMode;
        private NotifyingProperty<bool> previewMode;
        private NotifyingProperty<bool> setMode;
        private ManualNotifyingProperty<ActionModes> actionMode;
        private NotifyingProperty<bool> multipageFile;
        private CtxFileOperations fileOperations;
        private CtxScanOperations scanOperations;
        private CtxGeneralOperations generalOperations;

        private bool isActionInProcess;
        private bool isEditing;
        private bool isEditingOrEmpty;
        private bool isExportingMultipageFile;
        private bool isMultipageFileOpen;
        private bool isPageOpen;
        private bool isSetOpen;
        private bool isHistoryShown;
        private bool isEmpty = true;
        #endregion privatefields

        #region publicproperties

        public ActionPanelViewModel ActionPanelViewModel { get; set; }

        public ActionStateViewModel ActionStateViewModel { get; set; }

        public NEXTImageForm MainForm { private get; set; }

        /// <summary>Active tab (modes as single scan or copy).</summary>
        public Visible ActiveTab
        {
            private get { return activeTab; }
            set
            {
                // Returning on an unchanged tab skips GetActionMode, which reads MainForm.
                // MainForm must therefore be assigned before the first real tab change.
                if (activeTab == value)
                {
                    return;
                }

                activeTab = value;

                // The tab alone does not fix the mode. An enabled TWAIN source overrides it, and
                // on Task1 the file destination does too.
                ActionMode.Value = GetActionMode(activeTab);
            }
        }

        public NotifyingProperty<bool> BatchMode
        {
            get { return batchMode; }
            set
            {
                // Without this check, assigning the same instance would unsubscribe and
                // resubscribe the handler for no reason. Detaching from the old instance first
                // keeps a replaced property from still driving this handler and the preferences.
                if (Equals(batchMode, value))
                {
                    return;
                }

                if (batchMode != null)
                {
                    batchMode.PropertyChanged -= OnForwardPropertyChanged;
                }

                batchMode = value;

                if (batchMode != null)
                {
                    batchMode.PropertyChanged += OnForwardPropertyChanged;
                }
            }
        }

        public NotifyingProperty<bool> PreviewMode
        {
            get { return previewMode; }
            set
            {
                if (Equals(previewMode, value))
                {
                    return;
                }

                if (previewMode != null)
                {
                    previewMode.PropertyChanged -= OnForwardPropertyChanged;
                }

                previewMode = value;

                if (previewMode != null)
                {
                    previewMode.PropertyChanged += OnForwardPropertyChanged;
                }
            }
        }

        public NotifyingProperty<bool> SetMode
        {
            get { return setMode; }
            set
            {
                if (Equals(setMode, value))
                {
                    return;
                }

                if (setMode != null)
                {
                    setMode.PropertyChanged -= OnForwardPropertyChanged;
                }

                setMode = value;

                if (setMode != null)
                {
                    setMode.PropertyChanged += OnForwardPropertyChanged;
                }
            }
        }

        /// <summary>Active action mode.</summary>
        public ManualNotifyingProperty<ActionModes> ActionMode
        {
            get { return actionMode; }
            set
            {
                if (Equals(actionMode, value))
                {
                    return;
                }

                if (actionMode != null)
                {
                    actionMode.PropertyChanged -= OnForwardPropertyChanged;
                }

                actionMode = value;

                if (actionMode != null)
                {
                    actionMode.PropertyChanged += OnForwardPropertyChanged;
                }
            }
        }

        /// <summary>Multipage File, according to file format and SetMode enabled.</summary>
        public NotifyingProperty<bool> MultipageFile
        {
            get { return multipageFile; }
            set
            {
                // Unlike the other mode setters, this one compares by reference with == rather
                // than Equals. The subscribe and unsubscribe rules are the same.
                if (multipageFile == value)
                {
                    return;
                }

                if (multipageFile != null)
                {
                    multipageFile.PropertyChanged -= OnForwardPropertyChanged;
                }

                multipageFile = value;

                if (multipageFile != null)
                {
                    multipageFile.PropertyChanged += OnForwardPropertyChanged;
                }
            }
        }
        #endregion publicproperties

        #region publicmethods

        public ActionPanelHandler()
        {
            // The constructor assigns through the setters rather than the fields, so each property
            // is hooked to OnForwardPropertyChanged from the start.
            BatchMode = new NotifyingProperty<bool>(nameof(BatchMode));
            PreviewMode = new NotifyingProperty<bool>(nameof(PreviewMode));
            SetMode = new NotifyingProperty<bool>(nameof(SetMode));
            // The mode starts as NoAction until a tab or an engine sets it. In NoAction every
            // Enable* method leaves its button disabled.
            ActionMode = new ManualNotifyingProperty<ActionModes>(nameof(ActionMode)) { Value = ActionModes.NoAction };
            MultipageFile = new NotifyingProperty<bool>(nameof(MultipageFile));
        }

        /// <summary>
        /// Returns ActionMode associated to a specific tab.
        /// </summary>
        /// <param name="tab">Tab (primary tab ivar).</param>
        /// <returns>ActionMode.</returns>
        private ActionModes GetActionMode(Visible tab)
        {
            // An enabled TWAIN source wins over the active tab. The free edition gets the TwainApp
            // variant.
            if (MainForm.Twain.Enabled)
            {
                if (ProductInformation.IsFreeEdition)
                {
                    return ActionModes.TwainApp;
                }
                else
                {
                    return ActionModes.Twain;
                }
            }

            switch (tab)
            {
                case Visible.Task1:
                    // DestinationSettings dereferences these operations objects. Before
                    // InitializeEngine has run, Task1 falls through to Scan instead of failing.
                    if (scanOperations != null && fileOperations != null)
                    {
                        switch (DestinationSettings.FileDestination.Value)
                        {
                            case FileDestinationType.Email:
                                return ActionModes.Mail;
                            default:
                                return ActionModes.Scan;
                        }
                    }

                    break;
                case Visible.Task2:
                    return ActionModes.Copy;
                case Visible.Task4:
                    return ActionModes.File;
                case Visible.Task3:
                    return ActionModes.Editor;
                default:
                    return ActionModes.Scan;
            }

            // This line is reached only from Task1 before the engine is initialised.
            return ActionModes.Scan;
        }

        /// <summary>Start scanning action.</summary>
        public void StartScan()
        {
            switch (actionMode.Value)
            {
                case ActionModes.Scan:
                    MainForm.StartScan();
                    break;
                case ActionModes.Mail:
                case ActionModes.Copy:
                    // Mail and Copy honour preview only when set mode is off. Twain and File
                    // honour preview regardless of set mode.
                    if (PreviewMode.Value && !SetMode.Value)
                    {
                        MainForm.StartScanInPreviewMode();
                    }
                    else
                    {
                        MainForm.StartScan();
                    }

                    break;
                case ActionModes.Twain:
                case ActionModes.File:
                    if (PreviewMode.Value)
                    {
                        MainForm.StartScanInPreviewMode();
                    }
                    else
                    {
                        MainForm.StartScan();
                    }

                    break;
                default:
                    Log.WriteLine(Log.Level.Error, $"ActionMode not supported ({actionMode}).");
                    break;
            }
        }

        /// <summary>Load image(s) from file action.</summary>
        public void LoadFile()
        {
            MainForm.OpenFromFile();
        }

        /// <summary>Cancel from single page singleton.</summary>
        public event EventHandler<string> CancelSinglepage;

        /// <summary>Cancel from multiple page singleton.</summary>
        public event EventHandler CancelMultipage;

        /// <summary>Cancel from set/copy.</summary>
        public event EventHandler CancelSetCopy;

        /// <summary>Cancel from History Scanning.</summary>
        public event EventHandler CancelHistoryScan;

        /// <summary>Cancel action.</summary>
        public void Cancel()
        {
            // The cancel button is disabled during the call, and HandleKeyDown checks the same
            // flag, so Escape or F4 cannot start a second cancel meanwhile. The finally block
            // re-enables it even if a handler throws. EnableButtons later recomputes the real
            // state.
            ActionPanelViewModel.CancelMode.IsEnabled = false;
            try
            {
                // A running import, analysis or export is stopped first. The per-tab cancel events
                // apply only when nothing is in progress.
                if (isActionInProcess)
                {
                    MainForm.StopScan();
                }
                else
                {
                    switch (ActiveTab)
                    {
                        case Visible.Task1:
                            // The order sets the precedence: the history view, then an open
                            // multipage document, then single-page editing.
                            if (isHistoryShown)
                            {
                                CancelHistoryScan?.Invoke(this, null);
                            }
                            else if (BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
                            {
                                CancelMultipage?.Invoke(this, null);
                            }
                            else if (isEditing)
                            {
                                CancelSinglepage?.Invoke(this, DestinationSettings.SaveFileName);
                            }
                            else
                            {
                                Log.WriteLine(Log.Level.Error, "Cancel in Scan task not possible.");
                            }

                            break;
                        case Visible.Task2:
                            if (BusinessEngine.Instance.SetHandler.IsOpen)
                            {
                                CancelSetCopy?.Invoke(this, null);
                            }
                            else
                            {
                                Log.WriteLine(Log.Level.Error, "Cancel in Copy task not possible.");
                            }

                            break;
                    }
                }
            }
            finally
            {
                ActionPanelViewModel.CancelMode.IsEnabled = true;
            }
        }

        /// <summary>
        /// Update file action.
        /// </summary>
        public void UpdateFile()
        {
            switch (ActionMode.Value)
            {
                case ActionModes.Scan:
                case ActionModes.Mail:
                case ActionModes.Copy:
                case ActionModes.Editor:
                    MainForm.Save();
                    break;
            }
        }

        /// <summary>
        /// Save file action.
        /// </summary>
        public void SaveFile()
        {
            // In set mode outside the editor, Save and Print both end the multipage or set session
            // instead of saving or printing.
            if (SetMode.Value && ActionMode.Value != ActionModes.Editor)
            {
                MainForm.CloseMultipageButtonClick();
            }
            else
            {
                MainForm.Save();
            }
        }

        /// <summary>Print file action.</summary>
        public void PrintFile()
        {
            if (SetMode.Value && ActionMode.Value != ActionModes.Editor)
            {
                MainForm.CloseMultipageButtonClick();
            }
            else
            {
                MainForm.Print();
            }
        }

        public void SaveFile2Twain()
        {
            MainForm.Save();
        }

        /// <summary>Open multipage file.</summary>
        public void OpenMultiPage()
        {
            MainForm.MultiPageDialogButtonClick();
        }

        /// <summary>
        /// Set 'Stop' cursor.
        /// </summary>
        public void SetCursor(bool isOverStopButton)
        {
            MainForm.SetCursor(isOverStopButton);
        }
        #endregion publicmethods

        #region privatemethods

        /// <summary>Active destination settings.</summary>
        private DestinationSettings DestinationSettings
        {
            get
            {
                // Task3 reads the file-side destination settings. Every other tab reads the
                // scan-side ones.
                if (ActiveTab == Visible.Task3)
                {
                    return fileOperations.DestinationSettings;
                }
                else
                {
                    return scanOperations.DestinationSettings;
                }
            }
        }

        /// <summary>
        /// Initialize Engine handlers.
        /// </summary>
        public void InitializeEngine(CtxGeneralOperations genOp, CtxFileOperations fileOp, CtxScanOperations scanOp)
        {
            fileOperations = fileOp;
            scanOperations = scanOp;
            generalOperations = genOp;

            {
                var observable = generalOperations.PreferenceSettings;
                // Both destination settings share one handler. Which one is read afterwards is
                // decided by ActiveTab, not by the sender.
                observable.ParamChanged += OnPreferenceSettingsParamChanged;
            }
            {
                var observable = scanOperations.ScannerSettings;
                observable.ParamChanged += OnScannerSettingsParamChanged;
            }
            {
                var observable = scanOperations.DestinationSettings;
                observable.ParamChanged += OnDestinationParamChanged;
            }
            {
                var observable = fileOperations.DestinationSettings;
                observable.ParamChanged += OnDestinationParamChanged;
            }

            // ActionStateViewModel and MainForm must be assigned before this call, because
            // InitializeActionStates uses both.
            InitializeActionStates();
        }

        /// <summary>
        /// Actions for initialize Action States.
        /// </summary>
        private void InitializeActionStates()
        {
            ActionMode.Value = GetActionMode(ActiveTab);
            BatchMode.IsVisible = ActionStateViewModel.IsBatchModeVisible();
        }

        /// <summary>
        /// Handler for PreferenceSettings.ParamChanged event, to update batch/preview/set/action modes.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void OnPreferenceSettingsParamChanged(object sender, EventArgsSetting e)
        {
            switch (e.ID)
            {
                case PREFERENCE_ID.BatchMode:
                    // Setting Value here raises PropertyChanged. OnForwardPropertyChanged then
                    // writes the same value back to the preference and, for batch mode, to
                    // MainForm.
                    BatchMode.Value = generalOperations.PreferenceSettings.BatchMode.Value;
                    break;
                case PREFERENCE_ID.PreviewMode:
                    PreviewMode.Value = generalOperations.PreferenceSettings.PreviewMode.Value;
                    break;
                case PREFERENCE_ID.MultipageOrSetMode:
                    SetMode.Value = generalOperations.PreferenceSettings.MultipageOrSetMode.Value;
                    break;
            }
        }

        /// <summary>Handler for ScannerSettings.ParamChanged event, to update media button and batch mode.</summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void OnScannerSettingsParamChanged(object sender, EventArgsSetting e)
        {
            switch (e.ID)
            {
                case SCANNER_ID.TypeSelected:
                    ActionPanelViewModel.MediaButtonSupport.Value = MediaButtonHandler.IsSoftwareMediaButtonAvailable;

                    // Batch mode is offered only for a real TWAIN scanner, never for the demo
                    // scanner.
                    BatchMode.IsVisible = scanOperations.ScannerPropertyInterface.ScannerType == ScannerType.Twain
                                          && !scanOperations.ScannerPropertyInterface.IsDemoScanner;
                    // A different scanner type can change which buttons apply, so the whole panel
                    // is recomputed without an export in progress.
                    EnableButtons(false);
                    break;
            }
        }

        /// <summary>Handler for DestinationSettings.ParamChanged event, to update action mode.</summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void OnDestinationParamChanged(object sender, EventArgsSetting e)
        {
            switch (e.ID)
            {
                case DESTINATION_ID.FILE_DESTINATION:
                    // Task1 follows the destination only when TWAIN has not taken over.
                    // Destinations other than File and Email leave the mode unchanged.
                    if (ActiveTab == Visible.Task1 && ActionMode.Value != ActionModes.Twain
                        && BusinessEngine.Instance.ScanOperations != null)
                    {
                        switch (DestinationSettings.FileDestination.Value)
                        {
                            case FileDestinationType.File:
                                ActionMode.Value = ActionModes.Scan;
                                break;
                            case FileDestinationType.Email:
                                ActionMode.Value = ActionModes.Mail;
                                break;
                        }

                        // Switching destination resets Finish to whether an imported scan exists.
                        // The usual state rules are not re-run here.
                        ActionPanelViewModel.FinishMode.IsEnabled = scanOperations.HaveImportedScan;
                    }

                    break;
                case DESTINATION_ID.FILE_FORMAT:
                    if (ActionMode.Value == ActionModes.Scan || ActionMode.Value == ActionModes.Mail)
                    {
                        // Only PDF and TIFF count as multipage. For example, choosing JPEG makes
                        // MultipageFile false, disables SetMode and forces it false. Through
                        // OnForwardPropertyChanged, that also writes false to the
                        // MultipageOrSetMode preference.
                        MultipageFile.Value = DestinationSettings.FileFormat.Value == FormatType.PDF
                                              || DestinationSettings.FileFormat.Value == FormatType.TIFF;
                        var multipageOrSetMode = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.MultipageOrSetMode.Value;
                        SetMode.IsEnabled = MultipageFile.Value;
                        // Set mode returns to the saved preference only while the format allows
                        // it.
                        SetMode.Value = SetMode.IsEnabled && multipageOrSetMode;
                    }

                    // Copy and Editor track the multipage flag but leave SetMode as it is.
                    if (ActionMode.Value == ActionModes.Copy || ActionMode.Value == ActionModes.Editor)
                    {
                        MultipageFile.Value = DestinationSettings.FileFormat.Value == FormatType.PDF
                                              || DestinationSettings.FileFormat.Value == FormatType.TIFF;
                    }

                    break;
            }
        }

        /// <summary>
        /// Handle KeyDown events, and define actions for hotkeys.
        /// </summary>
        /// <param name="keyPressed">Keys pressed.</param>
        /// <returns>Action processed.</returns>
        public bool HandleKeyDown(Keys keyPressed)
        {
            var actionProcessed = false;
            switch (keyPressed)
            {
                case Keys.F2:
                    // F2 also works during continuous scanning, when StartMode itself is disabled,
                    // as long as batch start is allowed. Both F2 and F3 are ignored while the GUI
                    // is in the File state.
                    if ((ActionPanelViewModel.StartMode.IsEnabled
                        || MainForm.ContinuousScanning.Enabled && ActionPanelViewModel.BatchStartModeAllowed)
                        && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
                    {
                        ActionPanelViewModel.Start();
                        actionProcessed = true;
                    }

                    break;
                case Keys.F3:
                    if (ActionPanelViewModel.FinishMode.IsEnabled && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
                    {
                        ActionPanelViewModel.Finish();
                        actionProcessed = true;
                    }

                    break;
                case Keys.Escape:
                case Keys.F4:
                    if (ActionPanelViewModel.CancelMode.IsEnabled)
                    {
                        this.Cancel();
                        actionProcessed = true;
                    }

                    break;
            }

            // A true result tells the caller the key was consumed.
            return actionProcessed;
        }

        public void EnableButtons(bool exportingMultipageFile)
        {
            // This value is cached because later Enable* calls and EnableOption2Mode read it.
            isExportingMultipageFile = exportingMultipageFile;

            var props = MainProvider.StateMachineProperties;
            // Without state machine properties the flags keep their previous values, and isEmpty
            // starts as true.
            if (props != null)
            {
                isEditing = props.State.HasFlag(GuiStateType.ActionEditing);
                isEmpty = props.State.HasFlag(GuiStateType.ViewerEmpty);

                isEditingOrEmpty = isEditing || isEmpty;

                isActionInProcess = props.State.HasFlag(GuiStateType.ActionAnalyzing)
                                    || props.State.HasFlag(GuiStateType.ViewerExport)
                                    || props.State.HasFlag(GuiStateType.ActionImporting)
                                    || isExportingMultipageFile;
            }

            // The engine flags are refreshed only once the engine exists. Until then they keep
            // their last values.
            if (BusinessEngine.IsInstanceReady)
            {
                isMultipageFileOpen = BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
                isPageOpen = BusinessEngine.Instance.TaskEngine.IsPageOpen;
                isSetOpen = BusinessEngine.Instance.SetHandler.IsOpen;
                isHistoryShown = BusinessEngine.Instance.GeneralOperations.History.Active;
            }

            // The order matters. EnableStartMode sets BatchMode.IsEnabled, and EnableBatchMode
            // later overwrites it, so the later rule is the one that takes effect.
            this.EnableStartMode();
            this.EnableFinishMode();
            this.EnableOption1Mode();
            this.EnableOption2Mode();
            this.EnableCancelMode();
            this.EnableMediaButton();
            this.EnableBatchMode();
            this.EnablePreviewMode();
            this.EnableSetMode();
        }

        private void EnableStartMode()
        {
            var enable = false;
            switch (ActionMode.Value)
            {
                case ActionModes.Scan:
                case ActionModes.File:
                case ActionModes.Mail:
                case ActionModes.ExternalDevice:
                    // Start requires an editing or empty viewer, the main form's scan-button rule
                    // (ignoring export) and no history view.
                    enable = isEditingOrEmpty && MainForm.EnableScanAndMediaButtons(isEditingOrEmpty, false) && !isHistoryShown;
                    break;
                case ActionModes.Copy:
                    enable = isEditingOrEmpty && MainForm.EnableScanAndMediaButtons(isEditingOrEmpty, false) && !isHistoryShown
                             && MainHelper.AllowCopyEditionFeatures;
                    break;
                case ActionModes.Editor:
                    enable = isEditingOrEmpty;
                    break;
                case ActionModes.Twain:
                case ActionModes.TwainApp:
                    enable = isEditingOrEmpty && MainForm.EnableScanAndMediaButtons(isEditingOrEmpty, false) && !isHistoryShown
                             && !MainForm.UnattachedTwain;
                    break;
                default:
                    break;
            }

            // BatchStartModeAllowed keeps the raw result so F2 can still start during continuous
            // scanning. The visible Start button stays disabled in that case.
            ActionPanelViewModel.BatchStartModeAllowed = enable;
            ActionPanelViewModel.StartMode.IsEnabled = enable && !MainForm.ContinuousScanning.Enabled;
            // This value is replaced by EnableBatchMode within the same EnableButtons pass.
            BatchMode.IsEnabled = enable && !MainForm.InMultipageOrSetSession();
        }

        private void EnableFinishMode()
        {
            var enable = false;

            // This flag is always cleared on each recompute, and this method never sets it.
            ActionStateViewModel.MultipageScanInProgress = false;

            switch (ActionMode.Value)
            {
                case ActionModes.Scan:
                    // In Scan mode, Finish needs an open multipage document or the history view,
                    // and the viewer must be editing or empty.
                    enable = isEditingOrEmpty && (isMultipageFileOpen || isHistoryShown);
                    break;
                case ActionModes.Mail:
                    // Because && binds tighter than ||, this reads as editing, or an empty viewer
                    // with an open multipage document.
                    enable = isEditing || isEmpty && isMultipageFileOpen;
                    break;
                case ActionModes.Copy:
                    // This follows the same precedence, with an open set in place of the document.
                    enable = isEditing || isEmpty && isSetOpen;
                    break;
                case ActionModes.Twain:
                case ActionModes.TwainApp:
                    enable = isEditing && !MainForm.UnattachedTwain;
                    break;
                case ActionModes.File:
                case ActionModes.ExternalDevice:
                    enable = isEditing;
                    break;
                case ActionModes.Editor:
                    enable = isEditing;
                    break;
                default:
                    break;
            }

            ActionPanelViewModel.FinishMode.IsEnabled = enable;
        }

        private void EnableOption1Mode()
        {
            var enable = false;

            switch (ActionMode.Value)
            {
                case ActionModes.Scan:
                case ActionModes.ExternalDevice:
                    enable = isEditing && !isHistoryShown;
                    break;
                case ActionModes.Mail:
                    enable = isEditing && isPageOpen;
                    break;
                case ActionModes.Copy:
                    enable = isEditing && isSetOpen;
                    break;
                case ActionModes.Editor:
                    enable = isEditing;
                    break;
                default:
                    break;
            }

            ActionPanelViewModel.Option1Mode.IsEnabled = enable;
        }

        private void EnableOption2Mode()
        {
            var enable = ActionMode.Value == ActionModes.Editor && isEditing && !isExportingMultipageFile
                         && BusinessEngine.Instance.FileOperations.FileReaderInterface.IsMultipageFile;

            ActionPanelViewModel.Option2Mode.IsEnabled = enable;
        }

        private void EnableCancelMode()
        {
            var enable = false;

            switch (ActionMode.Value)
            {
                case ActionModes.Scan:
                    // Scan allows cancel whenever the viewer has content or a multipage document
                    // is open.
                    enable = !isEmpty || isMultipageFileOpen;
                    break;
                case ActionModes.Mail:
                    enable = !isEditingOrEmpty || isMultipageFileOpen;
                    break;
                case ActionModes.Copy:
                    enable = !isEditingOrEmpty || isSetOpen;
                    break;
                case ActionModes.Twain:
                case ActionModes.File:
                case ActionModes.Editor:
                case ActionModes.TwainApp:
                    enable = !isEditingOrEmpty;
                    break;
                case ActionModes.ExternalDevice:
                    // External devices follow the Mail rule when the destination is email, and the
                    // looser Scan-like rule otherwise.
                    if (BusinessEngine.Instance.ScanOperations.DestinationSettings.Destination.IsEmail())
                    {
                        enable = !isEditingOrEmpty;
                    }
                    else
                    {
                        enable = !isEmpty;
                    }

                    break;
                default:
                    enable = false;
                    break;
            }

            ActionPanelViewModel.CancelMode.IsEnabled = enable;
        }

        private void EnableMediaButton()
        {
            // Unlike Start, the media button takes the export state into account.
            ActionPanelViewModel.MediaButtonSupport.IsEnabled = MainForm.EnableScanAndMediaButtons(isEditingOrEmpty, isExportingMultipageFile);
            // The media button is hidden in the editor regardless of whether it is enabled.
            ActionPanelViewModel.MediaButtonSupport.Value = ActionMode.Value != ActionModes.Editor
                                                            && MediaButtonHandler.IsSoftwareMediaButtonAvailable;
        }

        private void EnableBatchMode()
        {
            // Batch mode is disabled while exporting or while history is active.
            BatchMode.IsEnabled = isEditingOrEmpty && !isExportingMultipageFile && !BusinessEngine.Instance.GeneralOperations.History.Active;
        }

        private void EnablePreviewMode()
        {
            var enable = false;

            switch (ActionMode.Value)
            {
                case ActionModes.Twain:
                case ActionModes.File:
                case ActionModes.TwainApp:
                    enable = isEditingOrEmpty;
                    break;
                case ActionModes.ExternalDevice:
                    if (BusinessEngine.Instance.ScanOperations.DestinationSettings.Destination.IsEmail())
                    {
                        enable = isEditingOrEmpty;
                    }

                    break;
                case ActionModes.Mail:
                case ActionModes.Copy:
                    // Preview is offered for Mail and Copy only while set mode is off, which
                    // matches StartScan ignoring preview in set mode.
                    enable = isEditingOrEmpty && !setMode.Value;
                    break;
                default:
                    enable = false;
                    break;
            }

            PreviewMode.IsEnabled = enable && !BusinessEngine.Instance.GeneralOperations.History.Active;
        }

        private void EnableSetMode()
        {
            // Without an engine, set mode cannot be judged, so it is disabled and the mode rules
            // are skipped.
            if (!BusinessEngine.IsInstanceReady)
            {
                SetMode.IsEnabled = false;
                return;
            }

            var enable = false;

            switch (ActionMode.Value)
            {
                case ActionModes.Scan:
                case ActionModes.Mail:
                    // Set mode cannot be switched while a document is already open. It also needs
                    // a format that supports multiple pages.
                    enable = isEditingOrEmpty && !isMultipageFileOpen
                             && BusinessEngine.Instance.ScanOperations.DestinationSettings.FileFormat.Value.SupportsMultipage();
                    break;
                case ActionModes.Copy:
                    // For Copy, set mode is locked once a set is open.
                    enable = isEditingOrEmpty && !isSetOpen;
                    break;
            }

            SetMode.IsEnabled = enable && !BusinessEngine.Instance.GeneralOperations.History.Active;
        }

        private void OnForwardPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(BatchMode):
                    // Batch mode is pushed to the main form as well as to the preferences. Preview
                    // and set mode go only to the preferences.
                    MainForm.SetBatchMode(BatchMode.Value);
                    generalOperations.PreferenceSettings.BatchMode.Value = BatchMode.Value;
                    break;
                case nameof(PreviewMode):
                    generalOperations.PreferenceSettings.PreviewMode.Value = PreviewMode.Value;
                    break;
                case nameof(SetMode):
                    generalOperations.PreferenceSettings.MultipageOrSetMode.Value = SetMode.Value;
                    break;
            }

            // The event is re-raised under the same property name so that bindings on this handler
            // see the change of each mode property.
            OnPropertyChanged(e.PropertyName);
        }

        #endregion privatemethods

        #region INotifyPropertyChangedimplementation

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
