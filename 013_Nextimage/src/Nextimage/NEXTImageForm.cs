/*
 * Sets the UI language at startup, sizes toolbar buttons and labels to fit their measured text,
 * and switches the form between the File, Copy, Share and Set tasks. A user switch enters through
 * SetMode, which blocks the change while a multipage, copy or set session is open. It then either
 * wraps the change in an undoable history action or runs it directly. Both paths end in
 * SetModeNoHistory, which saves the old task's settings, shows the matching panel through
 * SelectPanel, refreshes the presets and loads the new task's settings. The delegates from
 * GetActionHandler may also queue a state machine event.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Drawing;
using System.Globalization;
using System.Threading;

using AMS.Profile;

using TELSALIA.GUI.Viewer;
using TELSALIA.GUI.Viewer.Tools;

using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxroRo.TouchSupport;

using IxnoRel.Settings;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;

using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.Features;

using Galretia.SetupPanel.ActionPanel;

using CtxLog;

using Nextimage.General;
using Nextimage.Handlers;
using Nextimage.Helpers;

namespace Nextimage
{
    public partial class NEXTImageForm : System.Windows.Forms.Form
    {
        #region Fields

        private static double lastRotation;
        private List<PARAMETER_ID> scanParamsNotToUpdate;
        private bool presetChanging;
        private bool bFormLoaded;
        private bool dontShowAgain;
        /// <summary>
        /// Undo/redo stack that SetMode pushes task changes onto through AddAndExecuteCmd, so a
        /// task switch can be undone and redone like an edit.
        /// </summary>
        private HistoryActionManager history;
        private System.Windows.Forms.Timer iconizeTimer;
        private System.Windows.Forms.Timer messageDelayTimer;
        private System.Windows.Forms.Message messageReceived;
        private string openWithFile;
        private bool skipCloseWarning;
        private Nextimage.Dialogs.StitchingWizard.StitchingWizard stitchingWizard;
        private TouchScrollSupporter setupPanelTouchScroll;
        private bool startIconized;
        private bool oneTouchEnabled;
        private ApplicationModes? startingMode;
        private int? oneTouchScannerId;
        private BackgroundWorker workerHandleOneTouch;
        private IContainer components;
        private System.Windows.Forms.ToolTip ToolTip;
        private IxroRo.CtxHelpProvider helpProvider;
        private IxroRo.SplitBar ViewerSplitBar;
        private IxroRo.TableLayoutPanelSimple MainTableLayoutPanel;
        private IxroRo.SplitContainerSimple ViewerSetupPanelSplitContainer;
        private IxroRo.BorderPanel ViewerBorderPanel;
        private System.Windows.Forms.Label MeasureToolLabel2;
        private System.Windows.Forms.Label MeasureToolLabel;
        private System.Windows.Forms.Label FileLoadLabel;
        internal Galretia.SetupPanel.LogoControl LogoPictureBox;
        private ToolStrip LeftToolbar;
        private ToolStripLabel ZoomText;
        private IxroRo.EnhancedToolStripButton ZoomAllButton;
        private IxroRo.EnhancedToolStripButton ZoomAreaButton;
        private IxroRo.EnhancedToolStripButton ZoomInButton;
        private IxroRo.EnhancedToolStripButton ZoomOutButton;
        private IxroRo.EnhancedToolStripButton Zoom100PercentButton;
        private IxroRo.EnhancedToolStripButton ZoomCropButton;
        private IxroRo.EnhancedToolStripButton ZoomMeasureButton;
        private IxroRo.TableLayoutPanelSimple SetupPanelLayoutPanel;
        private IxroRo.PanelSimple MiddelRowPanel;
        private ToolStrip MainToolbar;
        private ToolStripDropDownButton FileMenu;
        private ToolStripMenuItem OpenMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem ExitMenuItem;
        private ToolStripDropDownButton ViewMenu;
        private ToolStripMenuItem MaximizeImageToolStripMenuItem;
        private ToolStripMenuItem FullScreenToolStripMenuItem;
        private ToolStripMenuItem TouchModeToolStripMenuItem;
        private ToolStripDropDownButton ToolsMenu;
        private ToolStripMenuItem PrinterSetupToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem ImagePropertiesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem OptionsToolStripMenuItem;
        private ToolStripMenuItem ProductImprovementProgramToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem CalibrateScannerToolStripMenuItem;
        private ToolStripMenuItem WideSystemToolStripMenuItem;
        private ToolStripDropDownButton HelpMenu;
        private ToolStripMenuItem NEXTImageHelpToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem RegistrationToolStripMenuItem;
        private ToolStripMenuItem AboutNEXTImageToolStripMenuItem;
        private ToolStripSeparator LeftModeSelectorToolStripSeparator;
        private ToolStripButton ScanModeButton;
        private ToolStripSeparator ModeSelectorShareToolStripSeparator;
        private ToolStripButton CopyModeButton;
        private ToolStripSeparator ModeSelectorFileToolStripSeparator;
        private ToolStripButton FileModeButton;
        private ToolStripSeparator RightModeSelectorToolStripSeparator;
        private IxroRo.EnhancedToolStripButton CloseButton;
        private IxroRo.EnhancedToolStripButton ButtonHelp;
        private IxroRo.EnhancedToolStripButton RedoButton;
        private IxroRo.EnhancedToolStripButton UndoButton;
        private Galretia.SetupPanel.ActionPanel.ActionPanel actionPanel;
        private IxroRo.EnhancedToolStripButton LeftToolStripButton;
        private IxroRo.EnhancedToolStripButton RightToolStripButton;
        private StatusStrip BottomStatusStrip;
        private ToolStripStatusLabel InputToolStripStatusLabel;
        private Galretia.SetupPanel.MainControl SetupPanel;
        private IxroRo.ComboBox PresetDropDownMenu;
        private NotifyIcon TrayNotifyIcon;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripDropDownButton RdMenu;
        private ToolStripMenuItem EnableContinuousScanningMenuItem;
        private ToolStripMenuItem oneTouchSetupToolStripMenuItem;
        private System.Windows.Forms.Label MultipageInfoLabel;
        private System.Windows.Forms.Label UserRegistrationLabel;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem ServiceToolStripMenuItem;
        private ToolStripMenuItem ExportServiceFilesToolStripMenuItem;
        private ToolStripMenuItem NetworkSetupToolStripMenuItem;
        private ToolStripMenuItem DateTimeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem EmailSetupToolStripMenuItem;
        private ToolStripMenuItem Use2ndPassMenuItem;
        private ToolStripMenuItem ReleaseNotesToolStripMenuItem;
        private ToolStripMenuItem SelectLanguageStripMenuItem;
        private ToolStripMenuItem SoftwareUpdateToolStripMenuItem;
        private ToolStripMenuItem SleepTimerSetupMenuItem;
        private IxroRo.EnhancedToolStripButton historyButton;
        /// <summary>
        /// Only watches for setting changes while it is the selected panel, because SelectPanel
        /// turns MonitorSettingChanges on for it and off for every other panel.
        /// </summary>
        private Galretia.SetupPanel.FreePanel freePanel;
        private ToolStripButton ShareModeButton;
        private ToolStripSeparator ModeSelectorCopyToolStripSeparator;
        private IxroRo.EnhancedToolStripButton cloudQueueButton;
        private Galretia.SetupPanel.ShareControl sharePanel;
        private IxroRo.EnhancedToolStripButton messageButton;
        private ToolStripMenuItem ActivateTrialToolStripMenuItem;
        private ElementHost ViewerHost;
        private MemoryViewer Viewer;
        private bool busy;
        private const int defaultPanelWidth = 430;
        private ImageClearHandler imageClearHandler;
        private LedControlHandler ledControlHandler;
        private bool multipageDialogOpen;
        internal ActionPanelHandler ActionPanelHandler;
        /// <summary>
        /// True only while SetModeNoHistory runs; its finally block clears it even if the switch
        /// throws partway through.
        /// </summary>
        private bool protectPresetSet;
        private bool unattachedTwain;
        private System.Windows.Threading.DispatcherTimer viewerUpdateTimer;
        private bool viewerCropMode;
        private const float zoomBorderPixels = 10f;

        #endregion

        #region Helper functions

        /// <summary>
        /// Reads the language code from Language.ini, and initializes the UI Language accordingly...
        /// </summary>
        private static void SelectLanguage()
        {
            // Kept when Language.ini is missing or unreadable, or when it has no Code value in its
            // Main section.
            var selectedLanguageCode = "en-US";  // Default.
            try
            {
                // The file is read from the application's startup directory, not from the current
                // working directory.
                var language = new Ini(Path.Combine(Application.StartupPath, "Language.ini"));
                var code = language.GetValue("Main", "Code");

                if (code != null)
                {
                    // An exception while reading, including a failed cast, lands in the catch
                    // below and leaves the en-US default in place.
                    selectedLanguageCode = (string)code;
                }
            }
            catch
            {
                Log.WriteLine(Log.Level.Error, "Unable to determine selected language.");
            }

            // An unknown culture code is logged and the default language is used instead.
            try
            {
                // A code that is read but does not name a usable culture throws ArgumentException
                // here rather than in the read step above.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(selectedLanguageCode);
            }
            catch (ArgumentException)
            {
                Log.WriteLine(Log.Level.Error, "Unable to determine selected language.");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            }
            // Runs after the UI culture has been fixed, whichever of the two branches set it.
            Culture.Set();
        }

        /// <summary>
        /// If we use big fonts. we want to increase the width of the mode buttons
        /// with the same amount, so that they get wider...
        /// </summary>
        private void FontAndLanguageAdjustement()
        {
            // All four mode buttons are given one shared width, so they line up regardless of
            // which label is longest in the current language and font.
            var buttons = new[] { ScanModeButton, CopyModeButton, ShareModeButton,
                                  FileModeButton };

            // Takes the widest measured label and adds 40 pixels of padding. For example, if the
            // widest label measures 85 pixels, all four buttons become 125 pixels wide.
            var maxWidth = buttons.Select(x => (int)TextRenderer.MeasureText(x.Text, x.Font).Width).Max();

            maxWidth += 40;

            foreach (var button in buttons)
            {
                button.Width = maxWidth;
            }

            // We have to recalculate the position of the buttons...
            SetModeButtonsPosition();
            // These depend on the font as well. AdjustZoomButtonToolbar also moves the splitter
            // container, so it runs after the mode buttons are placed.
            AdjustZoomButtonToolbar();
            CalcMeasureToolLabelWidth();
            CalcFileLoadLabelWidth();
        }

        /// <summary>
        /// The zoom buttons get the width of their widest text, within a limit,
        /// and are aligned so that the text and icon look correct.
        /// </summary>
        private void AdjustZoomButtonToolbar()
        {
            var bestWidth = GetZoomButtonToolBarMaxWidth();
            SetZoomButtonToolBarWidth(bestWidth);
        }

        /// <summary>
        /// Only items that show text are measured, and each measured width is capped at 40 plus
        /// FontScaledValue(30). The result is at least 58 and includes a 4 pixel margin. If
        /// FontScaledValue returns 30, a 120 pixel label is capped to 70 and the method returns 74.
        /// A toolbar with only icon items, or with labels 54 pixels wide or narrower, returns 58.
        /// </summary>
        private int GetZoomButtonToolBarMaxWidth()
        {
            var width = 0;

            foreach (ToolStripItem item in LeftToolbar.Items)
            {
                if (item.DisplayStyle != ToolStripItemDisplayStyle.Image)
                {
                    var size = TextRenderer.MeasureText(item.Text, item.Font);
                    if (size.Width > width)
                        width = Math.Min(40 + IxroRo.AppMode.FontScaledValue(30), size.Width);
                }
            }

            return Math.Max(58, width + 4);
        }

        private void SetZoomButtonToolBarWidth(int width)
        {
            // The toolbar width is set first, because the container bounds below are computed from
            // its new Right edge and Width.
            LeftToolbar.Width = width;

            // The container starts one pixel left of the toolbar's right edge, so the two borders
            // overlap. It fills the rest of MiddelRowPanel's width and all of its height.
            ViewerSetupPanelSplitContainer.Bounds =
                new Rectangle(new Point(LeftToolbar.Right - 1, 0),
                    new Size(MiddelRowPanel.Width - LeftToolbar.Width, MiddelRowPanel.Height));

            foreach (ToolStripItem item in LeftToolbar.Items)
            {
                item.ImageAlign = ContentAlignment.TopCenter;
                item.TextAlign = ContentAlignment.BottomCenter;
                item.Alignment = ToolStripItemAlignment.Left;

                var size = TextRenderer.MeasureText(item.Text, item.Font);
                // An item whose text is wider than the capped toolbar width keeps its own text
                // width, so the toolbar width acts only as a minimum for items.
                item.Width = Math.Max(width, size.Width);
            }
        }

        /// <summary>
        /// Calculate the MeasureToolLabel and MeasureToolLabel2's width and height
        /// as well as the location of the MeasureToolLabel2.
        /// </summary>
        private void CalcMeasureToolLabelWidth()
        {
            // Measures the two captions stacked on two lines. This sets the left column's width
            // and the height that both labels share.
            Size strLength = TextRenderer.MeasureText(Properties.Resources.Length + ":\n" +
                                                     Properties.Resources.Angle + ":", MeasureToolLabel.Font);

            // Measures a worst-case value text: 999.99 cm with 99999 x 99999 pixels, and -180.0
            // degrees with a delta of -180.0 degrees. Real readings should then fit without
            // resizing the label.
            Size strSize = TextRenderer.MeasureText(999.99 + " " + unitType.Cm.Text() + " (" + 99999 + " x " +
                                                     99999 + " " + Properties.Resources.Pixels + ")\n" +
                                                     (-180).ToString("F1") + '\u00B0' + " (" + '\u0394' + " " +
                                                     (-180).ToString("F1") + '\u00B0' + ")", MeasureToolLabel2.Font);
            
            // Calc the new location of the measureToolLabel2.
            MeasureToolLabel2.Location = new Point(MeasureToolLabel.Location.X + strLength.Width + 10,
                                                   MeasureToolLabel.Location.Y +1);
            // The second label sits 10 pixels right of the caption text, and 1 pixel lower so that
            // it lies inside the first label.
            MeasureToolLabel2.Width = strSize.Width + 10;

            // MeasureToolLabel.
            MeasureToolLabel.Width = (MeasureToolLabel2.Right - MeasureToolLabel.Left) + 1;
            // Heights follow the caption block plus 10 pixels, and the inner label is 2 pixels
            // shorter. For example, a caption block 60 by 30 pixels puts the second label 70
            // pixels right of the first label's left edge, with heights of 40 and 38.
            MeasureToolLabel.Height = strLength.Height + 10;
            MeasureToolLabel2.Height = MeasureToolLabel.Height -2;
        }

        /// <summary>
        /// Calculate the file load Label width so that it fits
        /// its text at 100 %...
        /// </summary>
        private void CalcFileLoadLabelWidth()
        {
            // Formatting with 100 gives a three-digit value, the widest that the summary's 100
            // percent limit allows, so lower percentages fit the same width.
            Size strSize = TextRenderer.MeasureText(string.Format(Properties.Resources.FileLoadLabel, 100), FileLoadLabel.Font);
            FileLoadLabel.Width = strSize.Width;
        }

        /// <summary>
        /// This function checks whether we are in session or not...
        /// <remarks>
        /// At the moment we try to swtich from two mode, we confirm with
        /// the user...
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        internal bool InMultipageOrSetSession()
        {
            // Multipage and Copy both count as in session while the task engine has a document
            // open. Set counts while the set handler is open. Any other action mode never counts
            // as a session.
            switch (ActionPanelHandler.ActionMode.Value)
            {
                case ActionModes.Multipage:
                case ActionModes.Copy:
                    return BusinessEngine.Instance.TaskEngine.IsDocumentOpen;

                case ActionModes.Set:
                    return BusinessEngine.Instance.SetHandler.IsOpen;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Change the mode to according to the StatusObject.Mode, it does
        /// not change whether we save the file or email it or send it to
        /// a FTP site, or ocr it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="scanMode"></param>
        public void SetHistoryMode(object sender, ScanEntry.ScanModeEnum scanMode)
        {
            // Maps a scan history entry's mode onto a task tab. Fax shares the Copy task and Twain
            // goes to Share. Undefined leaves the current mode unchanged. Going through SetMode
            // means the same session check and history recording apply.
            switch (scanMode)
            {
                case ScanEntry.ScanModeEnum.Undefined:
                    break;

                case ScanEntry.ScanModeEnum.Normal:
                    this.SetMode(TaskTab.Visible.File);
                    break;

                case ScanEntry.ScanModeEnum.Copy:
                    this.SetMode(TaskTab.Visible.Copy);
                    break;

                case ScanEntry.ScanModeEnum.Fax:
                    this.SetMode(TaskTab.Visible.Copy);
                    break;

                case ScanEntry.ScanModeEnum.Twain:
                    this.SetMode(TaskTab.Visible.Share);
                    break;
            }
        }

        /// <summary>
        /// Select the tasks. We restore the settings...
        /// </summary>
        /// <param name="mode"></param>
        private void SetMode(TaskTab.Visible mode)
        {
            // Continuous scanning is turned off before the early return, so even choosing the mode
            // that is already active turns it off.
            ContinuousScanning.Enabled = false;

            // Stop unnecessary events firing.
            if (MainProvider.StateMachineProperties.Mode == mode)
                return;

            // The switch is abandoned with a message while a session is open. Both text and title
            // use the current set mode text.
            if (InMultipageOrSetSession())
            {
                var text = String.Format(Properties.Resources.InMultipageOrSetSession_Text, ActionPanelHandler.ActionStateViewModel.SetModeText.Value);
                var title = String.Format(Properties.Resources.InMultipageOrSetSession_Title, ActionPanelHandler.ActionStateViewModel.SetModeText.Value);
                IxroRo.MessageBox.Show(this, text, title, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }
            if (mode == TaskTab.Visible.Copy &&
               !MainHelper.AllowCopyEditionFeatures)
            {
                IxroRo.MessageBox.Show(this,
                    Properties.Resources.EditionErrorCopyTaskDialogText,
                    Properties.Resources.EditionErrorDialogTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // We take it as a meta-command, and put it on the history.
            Viewer.Tools.SetToolMode(Viewer.Tools.ColorPicker, ToolModeType.Off);
            // A value above -1 means the change is recorded in history. Otherwise it is applied
            // directly.
            var paramID = GetTaskChangeParamID(mode);
            if (paramID > -1)
            {
                // Part 0: Prepare it so that the meta action can handle the different type.
                var meta = new CallbackBasedHistoryAction(paramID);
                // The redo side applies the new mode. The undo side is built from the mode that is
                // active now, so undoing returns to it. Both delegates are created before the
                // switch, so each captures the file mode state from before the change.
                meta.DoCmdHandler += GetActionHandler(mode);
                meta.UndoCmdHandler += GetActionHandler(MainProvider.StateMachineProperties.Mode);

                // Part 5: Drop it onto the history.
                history.AddAndExecuteCmd(meta);

                // Part 6. Update the titles as well as the status strip.
                SetTitleAndStatus();
            }
            else
            {
                // Applies the same handler straight away, so the task changes but nothing is added
                // to the undo stack.
                var action = GetActionHandler(mode);
                action(); // No history.
            }
        }

        /// <summary>
        /// Select a specific panel...
        /// </summary>
        /// <param name="panel"></param>
        private void SelectPanel(PanelType panel)
        {
            // The order matches layout rows 1 to 3; row 0 of SetupPanelLayoutPanel is never
            // touched.
            var rows = new[] { PanelType.FreePanel, PanelType.SharePanel, PanelType.SetupPanel };

            for (int i = 0; i < rows.Length; i++)
            {
                // Can we bypass.
                var oldRowStyle = SetupPanelLayoutPanel.RowStyles[1 + i];
                // The chosen panel's row takes 100 percent and the others take 0, so only one of
                // the three panels shows.
                var percent = rows[i] == panel ? 100 : 0;

                // The style is removed and a new one is inserted at the same index, which keeps
                // the rows in their original order.
                SetupPanelLayoutPanel.RowStyles.Remove(oldRowStyle);
                SetupPanelLayoutPanel.RowStyles.Insert(1 + i, new RowStyle(SizeType.Percent, percent));
            }

            // Prevents unwanted event storm...
            freePanel.MonitorSettingChanges = (panel == PanelType.FreePanel);
        }

        /// <summary>
        /// Used for changes that are not user induce...
        /// </summary>
        /// <param name="visibleTask"></param>
        /// <param name="updateSettings"></param>
        private void SetModeNoHistory(TaskTab.Visible visibleTask, bool updateSettings)
        {
            // The setup panels are disabled for the duration of the switch and re-enabled in
            // finally, even if saving or loading throws.
            SetupPanelLayoutPanel.Enabled = false;
            protectPresetSet = true;
            try
            {
                // Saving runs before Mode is reassigned below, so the settings are stored under
                // the old task and not the new one.
                if (updateSettings)
                {
                    // The current preset is copied into the custom settings only once presets have
                    // been loaded.
                    if (MainProvider.Presets != null && MainProvider.Presets.CurrentPreset != null)
                    {
                        // Save data...if it has been loaded...
                        BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value =
                            MainProvider.Presets.CurrentPreset;
                    }

                    TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
                }

                // From here on, the mode property reports the new task. The Load calls below rely
                // on this to read the new task's settings.
                MainProvider.StateMachineProperties.Mode = visibleTask;
                switch (visibleTask)
                {
                    case IxnoRel.Settings.TaskTab.Visible.File:
                        // File mode shows the free panel in the free edition and the setup panel
                        // otherwise. It is the only task that passes the Twain state to the
                        // panels, and every other task turns Twain off.
                        SelectPanel((IxnoRel.Features.ProductInformation.IsFreeEdition) ? PanelType.FreePanel : PanelType.SetupPanel);
                        SetupPanel.EnableTwain = Twain.Enabled;
                        freePanel.SetTwain(Twain.Enabled);
                        SetupPanel.Mode = Galretia.SetupPanel.Mode.FileLoad;
                        break;

                    case IxnoRel.Settings.TaskTab.Visible.Copy:
                        SelectPanel(PanelType.SetupPanel);
                        SetupPanel.EnableTwain = false;
                        SetupPanel.Mode = Galretia.SetupPanel.Mode.Copy;
                        break;

                    case IxnoRel.Settings.TaskTab.Visible.Share:
                        SelectPanel(PanelType.SharePanel);
                        SetupPanel.EnableTwain = false;
                        SetupPanel.Mode = Galretia.SetupPanel.Mode.Share;
                        break;

                    case IxnoRel.Settings.TaskTab.Visible.Set:
                        SelectPanel(PanelType.SetupPanel);
                        SetupPanel.EnableTwain = false;
                        SetupPanel.Mode = Galretia.SetupPanel.Mode.Set;
                        break;
                }

                // Update Dropdown preset menu since mode has changed.
                UpdatePresetDropDownMenu();

                // Loads the new task's settings, applies the stored current preset to the scan
                // presets, and then loads the task settings once more.
                if (updateSettings)
                {
                    // Now we load...
                    TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
                    ((CtxPresets)BusinessEngine.Instance.ScanOperations.Presets).CurrentPreset = BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value;
                    TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
                }
            }
            finally
            {
                protectPresetSet = false;
                SetupPanelLayoutPanel.Enabled = true;
            }
        }

        /// <summary>
        /// Select a specific Id according to the visual mode.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private int GetTaskChangeParamID(TaskTab.Visible mode)
        {   
            // Gives a history ID only in two cases: a File, Copy or Share target while the state
            // machine is in file mode, or a Set target while it is not. For example, with
            // IsFileMode true, Copy returns 3842 and Set returns -1.
            switch (mode)
            {
                case TaskTab.Visible.File:
                case TaskTab.Visible.Copy:
                case TaskTab.Visible.Share:
                    if (MainProvider.StateMachineProperties.IsFileMode)
                    {
                        return 3842;
                    }
                    break;

                case TaskTab.Visible.Set:
                    if (!MainProvider.StateMachineProperties.IsFileMode)
                    {
                        return 3841;
                    }
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Action handler...
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private CallbackBasedHistoryAction.CmdHandler GetActionHandler(TaskTab.Visible mode)
        {
            // If we transition within the same mode, we tell the statemachine.
            var wasFileMode = MainProvider.StateMachineProperties.IsFileMode;

            // wasFileMode is read when the delegate is built, not when it runs. An undo or redo
            // executed later still acts on the state from when SetMode created it.
            switch (mode)
            {
                case TaskTab.Visible.Copy:
                case TaskTab.Visible.File:
                case TaskTab.Visible.Share:
                    // Switches to the task and queues CommandScanWithSettings only if file mode
                    // was active when the delegate was built. It reports success with true.
                    return delegate
                    {
                        SetModeNoHistory(mode, true);
                        if (wasFileMode)
                        {
                            // Need to tell the statemachine..that we are changing the task.
                            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.CommandScanWithSettings);
                        }
                        return true;
                    };
                case TaskTab.Visible.Set:
                    // Switches to Set and queues SetStartScan only if file mode was not active
                    // when the delegate was built.
                    return delegate
                    {
                        SetModeNoHistory(mode, true);
                        if (!wasFileMode)
                        {
                            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.SetStartScan);
                        }
                        return true;
                    };
                default:
                    // Modes outside the four task tabs get no handler.
                    return null;
            }
        }
 #endregion
    }
}
