/*
 * Keeps the scan application's action panel in step with the application state. It maps the active
 * tab, and whether TWAIN is enabled, to an ActionModes value, and sends Start, Cancel, Save and
 * Print requests to the main form by that mode. It also recomputes which buttons and toggles are
 * enabled. Setting changes from the engine arrive through ParamChanged handlers and are written
 * into the NotifyingProperty toggles. Changes on those toggles are forwarded by
 * OnForwardPropertyChanged, which writes them back to the preferences and raises PropertyChanged
 * on this handler. MainForm and both view models must be assigned before ActiveTab changes or
 * InitializeEngine runs, because GetActionMode and the Enable* methods dereference them. Dispose
 * detaches the handlers that InitializeEngine attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CtxLog;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using Nextimage.Annotations;
using Nextimage.Helpers;

namespace Nextimage
{
    /// <summary>
    /// Acts as the panel's controller: the view models hold the button states it computes, and
    /// MainForm carries out the actions it chooses.
    /// </summary>
    public class ActionPanelHandler : IActionPanelHandler, INotifyPropertyChanged, IDisposable
    {
        #region privatefields

        /// <summary>
        /// Holds the enum's default value until ActiveTab is first assigned, so the first
        /// assignment of that same value returns early and leaves ActionMode unchanged.
        /// </summary>
        private Visible activeTab;
        private NotifyingProperty<bool> batchMode;
        private NotifyingProperty<bool> bookMode;
        private NotifyingProperty<bool> previewMode;
        private NotifyingProperty<bool> setMode;
        /// <summary>
        /// Recomputed from the tab, TWAIN state and destination. Every Enable* method and StartScan
        /// switch on its Value.
        /// </summary>
        private ManualNotifyingProperty<ActionModes> actionMode;
        private NotifyingProperty<bool> multiPageFile;
        /// <summary>
        /// The three operations objects stay null until InitializeEngine. GetActionMode and Dispose
        /// test them for that reason.
        /// </summary>
        private GalretiaFileOperations fileOperations;
        private GalretiaScanOperations scanOperations;
        private GalretiaGeneralOperations generalOperations;

        /// <summary>
        /// Snapshot flags written only by EnableButtons, from the state machine and the engine, and
        /// read by the Enable* methods and Cancel, so they are only as current as the last
        /// EnableButtons call.
        /// </summary>
        private bool isActionInProcess;
        private bool isEditing;
        /// <summary>
        /// Derived only inside EnableButtons, so it stays false until the state machine properties
        /// exist, even though isEmpty starts true.
        /// </summary>
        private bool isEditingOrEmpty;
        /// <summary>
        /// Remembered so that the parameterless EnableButtons can recompute with the last export
        /// state instead of resetting it.
        /// </summary>
        private bool isExportingMultipageFile;
        private bool isMultipageFileOpen;
        private bool isPageOpen;
        private bool isSetOpen;
        private bool isHistoryShown;
        /// <summary>
        /// Starts true so that, before the state machine reports anything, the viewer counts as
        /// empty.
        /// </summary>
        private bool isEmpty = true;
        #endregion privatefields

        #region publicproperties

        public ActionPanelViewModel ActionPanelViewModel { get; set; }

        public ActionStateViewModel ActionStateViewModel { get; set; }

        /// <summary>
        /// Write-only from outside. The handler reads it to reach the form's scan, save, print and
        /// TWAIN members.
        /// </summary>
        public NextimageForm MainForm { private get; set; }

        /// <summary>Active tab (modes as single scan or copy).</summary>
        public Visible ActiveTab
        {
            get { return activeTab; }
            set
            {
                // Reassigning the current tab skips recomputing ActionMode, which would also call
                // GetActionMode and touch MainForm.Twain.
                if (activeTab == value)
                {
                    return;
                }

                activeTab = value;

                // The tab alone does not fix the mode. An enabled TWAIN source overrides it, and
                // on the Scan tab the file destination does too.
                ActionMode.Value = GetActionMode(activeTab);
            }
        }

        public NotifyingProperty<bool> BatchMode
        {
            get { return batchMode; }
            set
            {
                // object.Equals accepts null on either side, so assigning null to a null field
                // returns early without touching subscriptions.
                if (Equals(batchMode, value))
                {
                    return;
                }

                // Detaching from the old instance before swapping means only the current toggle
                // forwards its changes. Without it, a replaced toggle would still write
                // preferences.
                if (batchMode != null)
                {
                    batchMode.PropertyChanged -= OnForwardPropertyChanged;
                }

                // Same detach, replace and attach pattern as BatchMode, so book mode changes reach
                // the BookMode preference through OnForwardPropertyChanged.
                batchMode = value;

                if (batchMode != null)
                {
                    batchMode.PropertyChanged += OnForwardPropertyChanged;
                }
            }
        }

        /// <summary>Book mode (book scanning), kept in the BookMode preference.</summary>
        public NotifyingProperty<bool> BookMode
        {
            get { return bookMode; }
            set
            {
                if (Equals(bookMode, value))
                {
                    return;
                }

                if (bookMode != null)
                {
                    bookMode.PropertyChanged -= OnForwardPropertyChanged;
                }

                bookMode = value;

                if (bookMode != null)
                {
                    bookMode.PropertyChanged += OnForwardPropertyChanged;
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

                // Preview changes are forwarded to the PreviewMode preference once the new
                // instance is attached.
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

                // Set mode changes are forwarded to the MultipageOrSetMode preference once the new
                // instance is attached.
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

                // ActionMode changes are not written to preferences. OnForwardPropertyChanged only
                // re-raises them as PropertyChanged on this handler.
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
        public NotifyingProperty<bool> MultiPageFile
        {
            get { return multiPageFile; }
            set
            {
                // MultiPageFile changes, like ActionMode, are only re-raised as PropertyChanged on
                // this handler and are not saved.
                if (multiPageFile == value)
                {
                    return;
                }

                if (multiPageFile != null)
                {
                    multiPageFile.PropertyChanged -= OnForwardPropertyChanged;
                }

                multiPageFile = value;

                if (multiPageFile != null)
                {
                    multiPageFile.PropertyChanged += OnForwardPropertyChanged;
                }
            }
        }
        #endregion publicproperties

        #region publicmethods

        public ActionPanelHandler()
        {
            // The names passed here are the same strings OnForwardPropertyChanged switches on, so
            // changing them breaks the preference write-back.
            BatchMode = new NotifyingProperty<bool>(nameof(BatchMode));
            BookMode = new NotifyingProperty<bool>(nameof(BookMode));
            PreviewMode = new NotifyingProperty<bool>(nameof(PreviewMode));
            SetMode = new NotifyingProperty<bool>(nameof(SetMode));
            // The mode starts as UnknownMode until a tab or an engine sets it. In UnknownMode every
            // Enable* method leaves its button disabled.
            ActionMode = new ManualNotifyingProperty<ActionModes>(nameof(ActionMode)) { Value = ActionModes.UnknownMode };
            MultiPageFile = new NotifyingProperty<bool>(nameof(MultiPageFile));
        }

        /// <summary>
        /// Returns ActionMode associated to a specific tab.
        /// </summary>
        /// <param name="tab">Tab (primary tab ivar).</param>
        /// <returns>ActionMode.</returns>
        private ActionModes GetActionMode(Visible tab)
        {
            // TWAIN is checked before the tab, so it wins on every tab. For example, the Copy tab
            // with TWAIN enabled gives Scan2Twain, or TwainApp in the free edition, rather than
            // Scan2Printer.
            if (MainForm.Twain.Enabled)
            {
                if (ProductInformation.IsFreeEdition)
                {
                    return ActionModes.TwainApp;
                }
                else
                {
                    return ActionModes.Scan2Twain;
                }
            }

            switch (tab)
            {
                case Visible.Scan:
                    // DestinationSettings dereferences these operations objects. Before
                    // InitializeEngine has run, the Scan tab falls through to Scan2File
                    // instead of failing.
                    if (scanOperations != null && fileOperations != null)
                    {
                        // Only EMAIL selects Scan2Mail. FOLDER and every other destination map to
                        // Scan2File.
                        switch (DestinationSettings.FileDestination.Value)
                        {
                            case FileDestinationType.EMAIL:
                                return ActionModes.Scan2Mail;
                            default:
                                return ActionModes.Scan2File;
                        }
                    }

                    break;
                case Visible.Copy:
                    return ActionModes.Scan2Printer;
                case Visible.File:
                    return ActionModes.Editor;
                default:
                    return ActionModes.Scan2File;
            }

            // This line is reached only from the Scan tab before the engine is initialised.
            return ActionModes.Scan2File;
        }

        /// <summary>Start scanning action.</summary>
        public void StartScan()
        {
            // Reads the actionMode field directly. Editor, ExternalDevice, UnknownMode and any
            // other unlisted mode only log an error and start nothing.
            switch (actionMode.Value)
            {
                case ActionModes.Scan2File:
                    MainForm.StartScan();
                    break;
                case ActionModes.Scan2Mail:
                case ActionModes.Scan2Printer:
                    // In Mail and Copy, preview applies only outside set mode. For example,
                    // PreviewMode true with SetMode true starts a normal scan.
                    if (PreviewMode.Value && !SetMode.Value)
                    {
                        MainForm.StartScanInPreviewMode();
                    }
                    else
                    {
                        MainForm.StartScan();
                    }

                    break;
                case ActionModes.Scan2Twain:
                case ActionModes.TwainApp:
                case ActionModes.File:
                    // For TWAIN and File, PreviewMode alone decides and SetMode is ignored.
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
            // Opening files is left to the main form, whatever the current mode.
            MainForm.OpenFromFile();
        }

        /// <summary>Cancel from single page singleton.</summary>
        public event EventHandler<List<string>> CancelSinglePage;

        /// <summary>Cancel from multiple page singleton.</summary>
        public event EventHandler CancelMultiPage;

        /// <summary>Cancel from set/copy.</summary>
        public event EventHandler CancelSetCopy;

        /// <summary>Cancel from History Scanning.</summary>
        public event EventHandler CancelHistoryScan;

        /// <summary>Cancel action.</summary>
        public void Cancel()
        {
            // Disabling Cancel while it runs keeps Escape or F4 from re-entering it through
            // HandleKeyDown. The finally block sets it back to true even when a handler throws.
            ActionPanelViewModel.CancelMode.IsEnabled = false;
            try
            {
                // A running analysis, import or export is stopped first, whatever the tab. The
                // tab-specific cancel events fire only when nothing is in process.
                if (isActionInProcess)
                {
                    MainForm.StopScan();
                }
                else
                {
                    // The File tab has no case, so outside a running action Cancel there raises no
                    // event.
                    switch (ActiveTab)
                    {
                        case Visible.Scan:
                            // The checks run in order of precedence: an active history view first,
                            // then an open multipage document, then a single page being edited.
                            if (isHistoryShown)
                            {
                                CancelHistoryScan?.Invoke(this, null);
                            }
                            else if (BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
                            {
                                CancelMultiPage?.Invoke(this, null);
                            }
                            else if (isEditing)
                            {
                                // Passes the save file names from the active tab's destination
                                // settings, so subscribers get the names for the current
                                // destination.
                                CancelSinglePage?.Invoke(this, DestinationSettings.SaveFileNames);
                            }
                            else
                            {
                                Log.WriteLine(Log.Level.Error, "Cancel in Scan task not possible.");
                            }

                            break;
                        case Visible.Copy:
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
            // TWAIN, File, ExternalDevice and UnknownMode fall through with no case, so updating
            // does nothing in those modes.
            switch (ActionMode.Value)
            {
                case ActionModes.Scan2File:
                case ActionModes.Scan2Mail:
                case ActionModes.Scan2Printer:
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
            // In set mode, any mode except Editor turns Save into closing the multipage or set
            // session. For example, Scan2File with SetMode true closes the session instead of
            // saving one page.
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
            // Same rule as SaveFile: in set mode outside Editor, Print closes the session instead
            // of printing.
            if (SetMode.Value && ActionMode.Value != ActionModes.Editor)
            {
                MainForm.CloseMultipageButtonClick();
            }
            else
            {
                MainForm.Print();
            }
        }

        /// <summary>
        /// Saves without looking at ActionMode or SetMode.
        /// </summary>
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
            // Only passes the flag to the main form, which decides which cursor to show.
            MainForm.SetCursor(isOverStopButton);
        }
        #endregion publicmethods

        #region privatemethods

        /// <summary>Active destination settings.</summary>
        private DestinationSettings DestinationSettings
        {
            // Dereferences fileOperations or scanOperations, so before InitializeEngine this
            // throws NullReferenceException. GetActionMode guards against that, and
            // OnDestinationParamChanged only runs after the subscriptions are made.
            get
            {
                // The File tab reads the file-side destination settings. Every other tab reads the
                // scan-side ones.
                if (ActiveTab == Visible.File)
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
        public void InitializeEngine(BusinessEngine engine)
        {
            fileOperations = engine.FileOperations;
            scanOperations = engine.ScanOperations;
            generalOperations = engine.GeneralOperations;

            // The same OnDestinationParamChanged handler serves both destination settings. It
            // reads the active tab's settings rather than the sender, so a change on the inactive
            // side is evaluated against the active one.
            generalOperations.PreferenceSettings.ParamChanged += OnPreferenceSettingsParamChanged;
            scanOperations.ScannerSettings.ParamChanged += OnScannerSettingsParamChanged;
            scanOperations.DestinationSettings.ParamChanged += OnDestinationParamChanged;
            fileOperations.DestinationSettings.ParamChanged += OnDestinationParamChanged;

            // Runs after the operations are stored, so the Scan tab can now resolve to Scan2Mail
            // from its destination instead of the Scan2File fallback.
            InitializeActionStates();
        }

        /// <summary>
        /// Actions for initialize Action States.
        /// </summary>
        private void InitializeActionStates()
        {
            ActionMode.Value = GetActionMode(ActiveTab);
            // Batch visibility comes from the state view model here. It is later recomputed from
            // the scanner type when SCAN_SCANNER changes.
            BatchMode.IsVisible = ActionStateViewModel.IsBatchModeVisible();
        }

        /// <summary>
        /// Handler for PreferenceSettings.ParamChanged event, to update batch/preview/set/action modes.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void OnPreferenceSettingsParamChanged(object sender, EventArgsSetting e)
        {
            // Copies the preference into the matching toggle. Other parameter IDs are ignored. The
            // forwarded change then writes the same value back to the preference.
            switch (e.ID)
            {
                case PARAMETER_ID.PREF_BATCH_ACTION_MODE:
                    BatchMode.Value = generalOperations.PreferenceSettings.BatchMode.Value;
                    break;
                case PARAMETER_ID.PREF_PREVIEW_ACTION_MODE:
                    PreviewMode.Value = generalOperations.PreferenceSettings.PreviewMode.Value;
                    break;
                case PARAMETER_ID.PREF_SET_ACTION_MODE:
                    SetMode.Value = generalOperations.PreferenceSettings.MultipageOrSetMode.Value;
                    break;
                case PARAMETER_ID.PREF_BOOK_ACTION_MODE:
                    BookMode.Value = generalOperations.PreferenceSettings.BookMode.Value;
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
                case PARAMETER_ID.SCAN_SCANNER:
                    // Media button support is re-read from MediaButtonHandler each time the
                    // selected scanner changes.
                    ActionPanelViewModel.MediaButtonSupport.Value = MediaButtonHandler.IsSoftwareMediaButtonAvailable;

                    // Batch mode is offered only for a real sheet-fed scanner, never for the demo
                    // scanner.
                    BatchMode.IsVisible = scanOperations.ScannerPropertyInterface.ScannerType == ScannerType.Feed
                                          && !scanOperations.ScannerPropertyInterface.IsDemoScanner;
                    // Passing false also clears the remembered export state, because EnableButtons
                    // stores its argument before recomputing.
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
                case PARAMETER_ID.DEST_FILEDESTINATION:
                    // The Scan tab follows the destination only when TWAIN has not taken over.
                    // Destinations other than File and Email leave the mode unchanged.
                    if (ActiveTab == Visible.Scan && ActionMode.Value != ActionModes.Scan2Twain
                        && BusinessEngine.Instance.ScanOperations != null)
                    {
                        // ActiveTab is Scan here, so this reads the scan-side destination
                        // settings. Destinations other than FOLDER and EMAIL leave ActionMode as
                        // it was.
                        switch (DestinationSettings.FileDestination.Value)
                        {
                            case FileDestinationType.FOLDER:
                                ActionMode.Value = ActionModes.Scan2File;
                                break;
                            case FileDestinationType.EMAIL:
                                ActionMode.Value = ActionModes.Scan2Mail;
                                break;
                        }

                        // Finish is enabled from whether a scan has been imported, independently
                        // of the EnableFinishMode rules, until the next EnableButtons.
                        ActionPanelViewModel.FinishMode.IsEnabled = scanOperations.HaveImportedScan;
                    }

                    break;
                case PARAMETER_ID.DEST_FILEFORMATTYPE_2016:
                    if (ActionMode.Value == ActionModes.Scan2File || ActionMode.Value == ActionModes.Scan2Mail)
                    {
                        // Only PDF and TIFF count as multipage. For example, choosing JPEG makes
                        // MultiPageFile false, disables SetMode and forces it false. Through
                        // OnForwardPropertyChanged, that also writes false to the
                        // MultipageOrSetMode preference.
                        MultiPageFile.Value = DestinationSettings.FileFormat.Value == FormatType.Pdf
                                              || DestinationSettings.FileFormat.Value == FormatType.Tiff;
                        // The stored preference is read before SetMode is assigned, so the user's
                        // choice comes back when switching from JPEG back to TIFF. For example,
                        // TIFF with the preference true gives SetMode enabled and true.
                        var multipageOrSetMode = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.MultipageOrSetMode.Value;
                        SetMode.IsEnabled = MultiPageFile.Value;
                        SetMode.Value = SetMode.IsEnabled && multipageOrSetMode;
                    }

                    // Copy and Editor only update MultiPageFile. SetMode keeps its enabled state
                    // and value. In Editor, DestinationSettings reads the file-side settings
                    // because the active tab is File.
                    if (ActionMode.Value == ActionModes.Scan2Printer || ActionMode.Value == ActionModes.Editor)
                    {
                        MultiPageFile.Value = DestinationSettings.FileFormat.Value == FormatType.Pdf
                                              || DestinationSettings.FileFormat.Value == FormatType.Tiff;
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
            // Returns true only when one of the hotkeys triggered an action, so unhandled keys
            // report false.
            var actionProcessed = false;
            switch (keyPressed)
            {
                case Keys.F2:
                    // && binds tighter than ||, so F2 starts when Start is enabled or when
                    // continuous scanning runs with a batch start allowed, and in both cases only
                    // outside the File GUI state. EnableStartMode keeps StartMode disabled during
                    // continuous scanning, which is why the batch branch is needed.
                    if ((ActionPanelViewModel.StartMode.IsEnabled
                        || MainForm.ContinuousScanning.Enabled && ActionPanelViewModel.BatchStartModeAllowed)
                        && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
                    {
                        ActionPanelViewModel.Start();
                        actionProcessed = true;
                    }

                    break;
                case Keys.F3:
                    // Like F2, Finish by hotkey is blocked in the File GUI state even if the
                    // button is enabled.
                    if (ActionPanelViewModel.FinishMode.IsEnabled && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
                    {
                        ActionPanelViewModel.Finish();
                        actionProcessed = true;
                    }

                    break;
                case Keys.Escape:
                // Escape and F4 share one case and both go through Cancel, which switches
                // CancelMode off and back on around its work.
                case Keys.F4:
                    if (ActionPanelViewModel.CancelMode.IsEnabled)
                    {
                        this.Cancel();
                        actionProcessed = true;
                    }

                    break;
            }

            return actionProcessed;
        }

        /// <summary>Recomputes the buttons, keeping the last known export state.</summary>
        public void EnableButtons()
        {
            EnableButtons(isExportingMultipageFile);
        }

        public void EnableButtons(bool exportingMultipageFile)
        {
            // Stored before any other work, so the Enable* methods below and later parameterless
            // calls see this export state.
            isExportingMultipageFile = exportingMultipageFile;

            var props = MainProvider.StateMachineProperties;
            // When the state machine properties are null, the editing, empty and in-process flags
            // keep their previous values.
            if (props != null)
            {
                isEditing = props.State.HasFlag(GuiStateType.ActionEditing);
                isEmpty = props.State.HasFlag(GuiStateType.ViewerEmpty);

                isEditingOrEmpty = isEditing || isEmpty;

                // An exporting multipage file counts as an action in process, so Cancel then calls
                // StopScan.
                isActionInProcess = props.State.HasFlag(GuiStateType.ActionAnalyzing)
                                    || props.State.HasFlag(GuiStateType.ViewerExport)
                                    || props.State.HasFlag(GuiStateType.ActionImporting)
                                    || isExportingMultipageFile;
            }

            // While the engine is not ready, the document, page, set and history flags keep their
            // previous values.
            if (BusinessEngine.IsInstanceReady)
            {
                isMultipageFileOpen = BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
                isPageOpen = BusinessEngine.Instance.TaskEngine.IsPageOpen;
                isSetOpen = BusinessEngine.Instance.SetHandler.IsOpen;
                isHistoryShown = BusinessEngine.Instance.GeneralOperations.History.Active;
            }

            // Order matters: EnableStartMode and EnableBatchMode both write BatchMode.IsEnabled,
            // and the later EnableBatchMode value is the one that stays.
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
                case ActionModes.Scan2File:
                case ActionModes.File:
                case ActionModes.Scan2Mail:
                case ActionModes.ExternalDevice:
                    // The form is asked with false as the export flag, so an ongoing export does
                    // not reach the form's check here, unlike EnableMediaButton.
                    enable = isEditingOrEmpty && MainForm.EnableScanAndMediaButtons(isEditingOrEmpty, false) && !isHistoryShown;
                    break;
                case ActionModes.Scan2Printer:
                    enable = isEditingOrEmpty && MainForm.EnableScanAndMediaButtons(isEditingOrEmpty, false) && !isHistoryShown
                             && ProductInformation.AllowCopyTask();
                    break;
                case ActionModes.Editor:
                    enable = isEditingOrEmpty;
                    break;
                case ActionModes.Scan2Twain:
                case ActionModes.TwainApp:
                    enable = isEditingOrEmpty && MainForm.EnableScanAndMediaButtons(isEditingOrEmpty, false) && !isHistoryShown
                             && !MainForm.UnattachedTwain;
                    break;
                default:
                    break;
            }

            // Stored even when continuous scanning disables StartMode below, which lets F2 still
            // start a batch through HandleKeyDown.
            ActionPanelViewModel.BatchStartModeAllowed = enable;
            ActionPanelViewModel.StartMode.IsEnabled = enable && !MainForm.ContinuousScanning.Enabled;
            // Overwritten by EnableBatchMode later in the same EnableButtons call.
            BatchMode.IsEnabled = enable && !MainForm.InMultipageOrSetSession();
        }

        private void EnableFinishMode()
        {
            var enable = false;

            // The in-progress flag is cleared on every recompute, whatever the mode.
            ActionStateViewModel.MultipageScanInProgress = false;

            switch (ActionMode.Value)
            {
                case ActionModes.Scan2File:
                    // Scan2File finishes only when editing or empty and with a multipage document
                    // open or the history view shown.
                    enable = isEditingOrEmpty && (isMultipageFileOpen || isHistoryShown);
                    break;
                case ActionModes.Scan2Mail:
                    // && binds tighter than ||, so this is isEditing || (isEmpty &&
                    // isMultipageFileOpen). For example, an empty viewer with no document open
                    // gives false.
                    enable = isEditing || isEmpty && isMultipageFileOpen;
                    break;
                case ActionModes.Scan2Printer:
                    // Same grouping as Scan2Mail, with an open set in place of an open document.
                    enable = isEditing || isEmpty && isSetOpen;
                    break;
                case ActionModes.Scan2Twain:
                case ActionModes.TwainApp:
                    // TWAIN finish also needs the TWAIN source to be attached.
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
                case ActionModes.Scan2File:
                case ActionModes.ExternalDevice:
                    // In Scan2File and ExternalDevice, Option1 needs editing and no history view.
                    enable = isEditing && !isHistoryShown;
                    break;
                case ActionModes.Scan2Mail:
                    enable = isEditing && isPageOpen;
                    break;
                case ActionModes.Scan2Printer:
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
            // Only the Editor mode enables Option2, and only while editing a file the reader
            // reports as multipage and no multipage export is running.
            var enable = ActionMode.Value == ActionModes.Editor && isEditing && !isExportingMultipageFile
                         && BusinessEngine.Instance.FileOperations.FileReaderInterface.IsMultipageFile;

            ActionPanelViewModel.Option2Mode.IsEnabled = enable;
        }

        private void EnableCancelMode()
        {
            var enable = false;

            switch (ActionMode.Value)
            {
                case ActionModes.Scan2File:
                    // Scan2File tests only emptiness. For example, editing a page with no document
                    // open gives true here, while Scan2Mail, which tests isEditingOrEmpty, gives
                    // false.
                    enable = !isEmpty || isMultipageFileOpen;
                    break;
                case ActionModes.Scan2Mail:
                    enable = !isEditingOrEmpty || isMultipageFileOpen;
                    break;
                case ActionModes.Scan2Printer:
                    enable = !isEditingOrEmpty || isSetOpen;
                    break;
                case ActionModes.Scan2Twain:
                case ActionModes.File:
                case ActionModes.Editor:
                case ActionModes.TwainApp:
                    enable = !isEditingOrEmpty;
                    break;
                case ActionModes.ExternalDevice:
                    // ExternalDevice follows the scan-side destination: with email it behaves like
                    // Scan2Mail without the document check, otherwise like Scan2File without it.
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
                    // UnknownMode and any mode not listed disable Cancel.
                    enable = false;
                    break;
            }

            ActionPanelViewModel.CancelMode.IsEnabled = enable;
        }

        private void EnableMediaButton()
        {
            // Enabled state comes from the main form, including the export flag. The shown value
            // depends only on the mode and on whether a software media button exists.
            ActionPanelViewModel.MediaButtonSupport.IsEnabled = MainForm.EnableScanAndMediaButtons(isEditingOrEmpty, isExportingMultipageFile);
            ActionPanelViewModel.MediaButtonSupport.Value = ActionMode.Value != ActionModes.Editor
                                                            && MediaButtonHandler.IsSoftwareMediaButtonAvailable;
        }

        private void EnableBatchMode()
        {
            // Replaces the value set by EnableStartMode, so batch mode ends up depending on
            // editing or empty state, export and history, not on the action mode.
            BatchMode.IsEnabled = isEditingOrEmpty && !isExportingMultipageFile && !BusinessEngine.Instance.GeneralOperations.History.Active;
        }

        private void EnablePreviewMode()
        {
            var enable = false;

            switch (ActionMode.Value)
            {
                case ActionModes.Scan2Twain:
                case ActionModes.File:
                case ActionModes.TwainApp:
                    enable = isEditingOrEmpty;
                    break;
                case ActionModes.ExternalDevice:
                    // With a non-email destination, ExternalDevice keeps preview disabled.
                    if (BusinessEngine.Instance.ScanOperations.DestinationSettings.Destination.IsEmail())
                    {
                        enable = isEditingOrEmpty;
                    }

                    break;
                case ActionModes.Scan2Mail:
                case ActionModes.Scan2Printer:
                    // Mail and Copy disable preview in set mode, matching StartScan, which ignores
                    // preview there.
                    enable = isEditingOrEmpty && !setMode.Value;
                    break;
                default:
                    enable = false;
                    break;
            }

            // An active history view disables preview in every mode.
            PreviewMode.IsEnabled = enable && !BusinessEngine.Instance.GeneralOperations.History.Active;
        }

        private void EnableSetMode()
        {
            // Returning here keeps the engine instance from being read while it is not ready.
            if (!BusinessEngine.IsInstanceReady)
            {
                SetMode.IsEnabled = false;
                return;
            }

            var enable = false;

            switch (ActionMode.Value)
            {
                case ActionModes.Scan2File:
                case ActionModes.Scan2Mail:
                    // The multipage check reads the scan-side file format even when another tab is
                    // active. Set mode is also disabled once a multipage document is already open.
                    enable = isEditingOrEmpty && !isMultipageFileOpen
                             && BusinessEngine.Instance.ScanOperations.DestinationSettings.FileFormat.Value.SupportsMultipage();
                    break;
                case ActionModes.Scan2Printer:
                    // Copy allows set mode only while no set is open yet.
                    enable = isEditingOrEmpty && !isSetOpen;
                    break;
            }

            // Editor, TWAIN, File and other modes leave enable false, so SetMode is disabled for
            // them.
            SetMode.IsEnabled = enable && !BusinessEngine.Instance.GeneralOperations.History.Active;
        }

        private void OnForwardPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // ActionMode and MultiPageFile have no case and only reach the re-raise below.
            switch (e.PropertyName)
            {
                case nameof(BatchMode):
                    // Batch mode is passed to the main form before it is saved as a preference.
                    MainForm.SetBatchMode(BatchMode.Value);
                    generalOperations.PreferenceSettings.BatchMode.Value = BatchMode.Value;
                    break;
                case nameof(PreviewMode):
                    generalOperations.PreferenceSettings.PreviewMode.Value = PreviewMode.Value;
                    break;
                case nameof(SetMode):
                    // SetMode is saved under MultipageOrSetMode, the same preference that
                    // OnDestinationParamChanged reads back when the file format changes.
                    generalOperations.PreferenceSettings.MultipageOrSetMode.Value = SetMode.Value;
                    break;
                case nameof(BookMode):
                    generalOperations.PreferenceSettings.BookMode.Value = BookMode.Value;
                    break;
            }

            // Re-raises every forwarded event under the toggle's own property name, so bindings on
            // this handler see changes to the inner properties.
            OnPropertyChanged(e.PropertyName);
        }

        #endregion privatemethods

        /// <summary>Stops listening to the engine's settings.</summary>
        public void Dispose()
        {
            // Each detach is guarded, so Dispose works whether or not InitializeEngine ran.
            if (generalOperations != null)
            {
                generalOperations.PreferenceSettings.ParamChanged -= OnPreferenceSettingsParamChanged;
            }

            if (scanOperations != null)
            {
                scanOperations.ScannerSettings.ParamChanged -= OnScannerSettingsParamChanged;
                // OnDestinationParamChanged was attached to both destination settings, so it is
                // detached from both.
                scanOperations.DestinationSettings.ParamChanged -= OnDestinationParamChanged;
            }

            if (fileOperations != null)
            {
                fileOperations.DestinationSettings.ParamChanged -= OnDestinationParamChanged;
            }
        }

        #region INotifyPropertyChangedimplementation

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional invoke makes raising safe when nothing is subscribed.
            // OnForwardPropertyChanged passes the name explicitly, so CallerMemberName is not used
            // there.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
