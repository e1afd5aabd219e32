/*
 * Switches the main window between its scan, copy, share and file tasks, and sizes toolbars and
 * labels to fit the current language's text. SetMode is the entry point: it returns early when the
 * task is unchanged or the user declines to leave an open multipage file. A switch that crosses
 * into or out of file mode is wrapped in an undoable history action; any other switch runs
 * directly. For the four task modes both paths end in SetModeNoHistory, which saves the outgoing
 * task's settings, sets Mode, rewires the scan button and visible panel, then loads the new task's
 * settings. SelectLanguage sets the UI culture from an ini file next to the executable, and
 * FontAndLanguageAdjustement runs the chain of width calculations for the mode buttons, toolbars
 * and labels.
 */
namespace NEXTImage
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;

    using IxroRo;

    using CtxLog;
    using CtxNextImageViewerWrapper;

    using CtxThumbnailCompLib;

    using JalreTix;

    using CtxWinErrorsWrapper;

    using Ctx;
    using Galretia.Cloud;
    using Ctx.Colorsmart;
    using Ctx.CtxDigitalScanner;
    using Ctx.Errors;
    using IxnoRel.Errors;
    using IxnoRel.Features;
    using IxnoRel.Features.CtxThumbnail;
    using IxnoRel.Features.ImageSave;
    using IxnoRel.Features.MultipageCreation;
    using IxnoRel.Features.Scan;
    using IxnoRel.Primitives;
    using IxnoRel.Primitives.History;
    using IxnoRel.Settings;
    using IxnoRel.Settings.Group;
    using IxnoRel.Settings.Preset;
    using IxnoRel.Settings.TaskTab;
    using IxnoRel.StateMachine;
    using IxnoRel.Extensions;
    using IxnoRel.TaskEngine;
    using IxnoRel.TaskEngine.ScanSteps;
    using IxnoRel.Features.SimpleScanLogging;
    using IxnoRel.Features.ScanHistoryManagement;
    using IxnoRel.Features.ScanHistoryManagement.ScanEntry;

    using NEXTImage.Dialogs.UserRegistration;
    using NEXTImage.Helpers;
    using NEXTImage.Helpers.Startup;
    using NEXTImage.Properties;
    using NEXTImage.Templates;
    using NEXTImage.Viewers;
    using IxroRo.Enums;
    using IxroRo.TouchSupport;
    using Galretia.FileSystem;

using CtxPropertyInterfacesWin;
using Ctx.Errors.Enums;
    using NEXTImage.Dialogs.StitchingWizard;
    using Galretia.FileSystem.Export.Excel;
    using IxnoRel.Primitives.ExportResults;
    using System.Timers;
    using System.Linq;

    public partial class NEXTImageForm : Form
    {
        #region Events
        private bool applyingHistoryGroup;
        private bool applyingHistoryGroupViewerUpdate;
        #endregion Events

        /// <summary>
        /// Specify which settings are not to be updated according to scanner
        /// </summary>
        private List<IxnoRel.Settings.Item.PARAMETER_ID> _scanParamsNotToUpdate;

        private double dFilePrevRotation;
        private double dScanPrevRotation;

        /// <summary>
        /// User registration monitor object.
        /// </summary>
        private NEXTImage.Dialogs.UserRegistration.MonitorUserRegistration mur;

        /// <summary>
        /// The dialog in progress is the monitor user registration dialog.
        /// </summary>
        private bool isBusyUserRegistration = false;

        private System.Windows.Forms.Timer iconizeTimer;
        private TouchScrollSupporter setupPanelTouchScroll;
        /// <summary>
        /// Receives the undoable task-switch actions that SetMode builds when a switch crosses the
        /// file-mode boundary.
        /// </summary>
        private HistoryActionManager history;
        private bool bFormLoaded;
        private System.Windows.Forms.Timer messageDelayTimer;
        private System.Windows.Forms.Message messageReceived;
        private NEXTImage.Dialogs.StitchingWizard.StitchingWizard stitchingWizard;
        private string openWithFile;

        /// <summary>
        /// Reads the culture code from key Code in section Main of Language.ini in the startup
        /// folder, applies it to the current thread's UI culture, and then calls Culture.Set. A
        /// failure while reading the file only logs a warning and keeps the default code. A code
        /// that CultureInfo rejects raises ArgumentException, which is logged and replaced by
        /// en-US, so Culture.Set runs with a culture in place in both cases.
        /// </summary>
        private static void SelectLanguage()
        {
            // Used when Language.ini is missing, cannot be read or has no Code entry, or holds an
            // invalid code.
            string code = "en-US"; //Default is English.
            // read the lang code from languages.ini. the file must be located at installation path
            try
            {
                string path = System.IO.Path.Combine(Application.StartupPath, "Language.ini");
                var iniFile = new AMS.Profile.Ini(path);
                var result = iniFile.GetValue("Main", "Code");
                // When the lookup yields null the default code stays; a non-null value is cast to
                // string, and a failed cast is caught below like any other read failure.
                if (result != null)
                {
                    code = (string)result;
                }
            }
            catch
            {
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, "Unable to determine selected language.");
            }
            // A second try is needed because the first one only guards the file read; a code that
            // was read successfully can still name a culture that does not exist.
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(code);
            }
            catch (ArgumentException)
            {
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, "Unable to determine selected language.");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            }
            Culture.Set();
        }

        private bool presetChanging;

        /// <summary>
        /// Maps a scan mode recorded in history onto a task tab. ScanMode and ScanModeNoFilename
        /// both select the Scan tab, and any other value leaves the task unchanged because the
        /// switch has no default branch.
        /// </summary>
        public void SetHistoryMode(ScanModeEnum scanMode)
        {
            switch (scanMode)
            {
                case ScanModeEnum.ScanMode:
                    this.SetMode(IxnoRel.Settings.TaskTab.Visible.Scan);
                    break;
                case ScanModeEnum.ScanModeNoFilename:
                    this.SetMode(IxnoRel.Settings.TaskTab.Visible.Scan);
                    break;
                case ScanModeEnum.Copy:
                    this.SetMode(IxnoRel.Settings.TaskTab.Visible.Copy);
                    break;
                case ScanModeEnum.Share:
                    this.SetMode(IxnoRel.Settings.TaskTab.Visible.Share);
                    break;
            }
        }

        /// <summary>
        /// The order of the steps matters: the unchanged-task check comes first so a repeated click
        /// does nothing, the multipage prompt can abort before any state changes, and the color
        /// picker is ended before the switch itself runs.
        /// </summary>
        public void SetMode(Visible mode)
        {
            if (MainProvider.StateMachineProperties.Mode == mode)
            {
                return;
            }

            // The user is asked only when the close-multipage button is both visible and enabled;
            // short-circuit evaluation keeps the prompt from appearing otherwise. Cancel makes
            // OnLeavingMultipage return false and the switch is abandoned.
            if (this.CloseMultipageButton.Visible &&
                this.CloseMultipageButton.Enabled &&
                !this.OnLeavingMultipage())
            {
                return;
            }

            // warning
            if (mode == IxnoRel.Settings.TaskTab.Visible.Copy && !MainHelper.AllowCopyEditionFeatures)
            {
                // The notice is informational only: after it is closed the method carries on and
                // still switches to Copy.
                IxroRo.MessageBox.Show(this, NEXTImage.Properties.Resources.EditionErrorCopyTaskDialogText, NEXTImage.Properties.Resources.EditionErrorDialogTitle,
                   MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // end color picker if it is on
            if (this.ActiveTool == NEXTImage.Helpers.Tool.ColorPicker)
            {
                // An active color picker is ended so that it does not stay active across the task
                // change.
                this.ToolEnd();
            }

            // A non-negative id marks a switch across the file-mode boundary, and only that kind
            // is recorded in history. Example: while in file mode, choosing Copy yields 3842 and
            // goes through history; choosing Scan while in Copy yields -1 and runs directly below.
            var changeParamId = this.GetTaskChangeParamID(mode);
            if (changeParamId > -1)
            {
                var action = new CallbackBasedHistoryAction(changeParamId);
                action.DoCmdHandler += GetActionHandler(mode);
                // The undo handler is built from the task that is current before the switch, so
                // undo restores the previous task. Both handlers are built here, so each captures
                // the file-mode flag as it stands before the switch.
                action.UndoCmdHandler += GetActionHandler(MainProvider.StateMachineProperties.Mode);
                this.history.AddAndExecuteCmd(action);
                // Title and status are refreshed only on this recorded path; the direct path below
                // does not call it.
                this.SetTitleAndStatus();
            }
            else
            {
                // Switches that stay on one side of the file-mode boundary, such as Scan to Copy,
                // are not undoable and run at once.
                var actionHandler = GetActionHandler(mode);
                actionHandler();
            }
        }

        /// <summary>
        /// The member order matches the layout rows that SelectPanel controls: FreePanel drives row
        /// style 1, SharePanel row style 2 and SetupPanel row style 3; row style 0 is never
        /// touched.
        /// </summary>
        private enum PanelType
        {
            FreePanel,
            SharePanel,
            SetupPanel
        }

        /// <summary>
        /// Shows exactly one of the three panel rows by giving it 100 percent height and the other
        /// two 0 percent. Each row style is removed and a new one inserted at the same index.
        /// Example: SharePanel sets row 1 to 0, row 2 to 100 and row 3 to 0 percent.
        /// </summary>
        private void SelectPanel(PanelType panel)
        {
            foreach (var item in new[] { new { sizeRole = PanelType.FreePanel },
                                         new { sizeRole = PanelType.SharePanel },
                                         new { sizeRole = PanelType.SetupPanel } }.Select((value, index) => new { index, value }))
            {
                var rs = this.SetupPanelLayoutPanel.RowStyles[1 + item.index];
                var newPercent = item.value.sizeRole == panel ? 100 : 0;
                this.SetupPanelLayoutPanel.RowStyles.Remove(rs);
                this.SetupPanelLayoutPanel.RowStyles.Insert(1 + item.index, new RowStyle { SizeType = SizeType.Percent, Height = newPercent });
            }
            // Setting-change monitoring on the quick panel is on only while the free panel is the
            // one shown, and off for the share and setup panels.
            this.quickPanel.MonitorSettingChanges = panel == PanelType.FreePanel;
        }

        /// <summary>
        /// Set true while SetModeNoHistory runs and cleared in its finally block, even when the
        /// switch throws.
        /// </summary>
        private bool protectPresetSet;

        /// <summary>
        /// Performs the actual task switch without recording history; the history handlers call it
        /// with updateSettings true. The layout panel is disabled for the duration so it takes no
        /// input while the panels are half updated, and both it and protectPresetSet are restored
        /// in finally.
        /// </summary>
        private void SetModeNoHistory(Visible visibleTask, bool updateSettings)
        {
            this.SetupPanelLayoutPanel.Enabled = false;
            this.protectPresetSet = true;

            try
            {
                // Load task settings unless we are going from Scan to Copy
                if (updateSettings)
                {
                    // update current settings preset on current preset only when changing task
                    if (MainProvider.Presets.CurrentPreset != null)
                    {
                        // The current preset is stored into the custom settings before the save,
                        // so the outgoing task's saved settings include it; this is skipped when
                        // no preset is current.
                        BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value = MainProvider.Presets.CurrentPreset;
                    }

                    // This saves under the old task because Mode has not been changed yet; moving
                    // it below the assignment would store the old task's settings under the new
                    // task.
                    TaskSettings.Save(MainProvider.StateMachineProperties.Mode);
                }

                // From here on Mode reports the new task, so the Load calls below read the new
                // task's settings.
                MainProvider.StateMachineProperties.Mode = visibleTask;

                switch (visibleTask)
                {
                    case IxnoRel.Settings.TaskTab.Visible.Scan:
                        this.ScanButton.Text = NEXTImage.Properties.Resources.Scan;
                        this.ScanButton.ToolTipText = NEXTImage.Properties.Resources.ScanButtonToolTip;
                        // Scan shows the free panel only for the N3760 edition and the full setup
                        // panel otherwise; Twain is enabled on both panels unless the Twain
                        // argument is Off.
                        this.SelectPanel(ProductInformation.Edition == ProductInformation.EditionEnum.N3760 ? PanelType.FreePanel : PanelType.SetupPanel);
                        this.SetupPanel.EnableTwain = TwainArgument != TwainArgumentType.Off;
                        this.quickPanel.SetTwain(TwainArgument != TwainArgumentType.Off);
                        this.SetupPanel.Mode = Galretia.SetupPanel.Mode.Scan;
                        break;
                    case IxnoRel.Settings.TaskTab.Visible.Copy:
                        this.ScanButton.Text = NEXTImage.Properties.Resources.Copy;
                        this.ScanButton.ToolTipText = NEXTImage.Properties.Resources.CopyButtonToolTip;
                        this.SelectPanel(PanelType.SetupPanel);
                        this.SetupPanel.EnableTwain = false;
                        this.SetupPanel.Mode = Galretia.SetupPanel.Mode.Copy;
                        break;
                    case IxnoRel.Settings.TaskTab.Visible.Share:
                        this.ScanButton.Text = NEXTImage.Properties.Resources.Scan;
                        this.ScanButton.ToolTipText = NEXTImage.Properties.Resources.ScanButtonToolTip;
                        this.SelectPanel(PanelType.SharePanel);
                        this.SetupPanel.EnableTwain = false;
                        this.SetupPanel.Mode = Galretia.SetupPanel.Mode.Share;
                        break;
                    // File mode leaves the scan button's text and tooltip as the previous task set
                    // them.
                    case IxnoRel.Settings.TaskTab.Visible.File:
                        this.SelectPanel(PanelType.SetupPanel);
                        this.SetupPanel.EnableTwain = false;
                        this.SetupPanel.Mode = Galretia.SetupPanel.Mode.File;
                        break;
                }

                // Rebuilt after Mode is set, so it runs against the new task.
                this.UpdatePresetDropDownMenu();

                if (updateSettings)
                {
                    // Settings are loaded twice: the first load brings in the new task's stored
                    // custom settings, including its saved preset, which is then made the current
                    // scanning preset; the second load applies values again now that this preset
                    // is current.
                    TaskSettings.Load(MainProvider.StateMachineProperties.Mode);
                    BusinessEngine.Instance.ScanOperations.Presets.CurrentPreset = BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value;

                    // reload settings with new values according to preset group
                    TaskSettings.Load(MainProvider.StateMachineProperties.Mode);
                }
            }
            finally
            {
                this.protectPresetSet = false;
                this.SetupPanelLayoutPanel.Enabled = true;
            }
        }

        /// <summary>
        /// Returns a history parameter id only when the switch crosses the file-mode boundary, else
        /// -1. Scan, Copy and Share give 3842 when leaving file mode; File gives 3841 when not
        /// already in file mode; any other task gives -1.
        /// </summary>
        private int GetTaskChangeParamID(Visible mode)
        {
            switch (mode)
            {
                case IxnoRel.Settings.TaskTab.Visible.Scan:
                case IxnoRel.Settings.TaskTab.Visible.Copy:
                case IxnoRel.Settings.TaskTab.Visible.Share:
                    return MainProvider.StateMachineProperties.IsFileMode ? 3842 : -1;
                case IxnoRel.Settings.TaskTab.Visible.File:
                    return !MainProvider.StateMachineProperties.IsFileMode ? 3841 : -1;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Builds the delegate that switches to mode. isFileMode is read once here, so the handler
        /// acts on the file-mode state at build time, not when it is later executed, undone or
        /// redone. Leaving file mode queues ReloadImage; entering it queues ClearImage; switches
        /// that do not cross the boundary queue nothing. Any other task value returns null.
        /// </summary>
        private CallbackBasedHistoryAction.CmdHandler GetActionHandler(Visible mode)
        {
            CallbackBasedHistoryAction.CmdHandler newHandler;
            var isFileMode = MainProvider.StateMachineProperties.IsFileMode;

            switch (mode)
            {
                case IxnoRel.Settings.TaskTab.Visible.Scan:
                case IxnoRel.Settings.TaskTab.Visible.Copy:
                case IxnoRel.Settings.TaskTab.Visible.Share:
                    newHandler = () =>
                    {
                        // updateSettings is true, so the outgoing task's settings are saved and
                        // the new task's settings loaded.
                        this.SetModeNoHistory(mode, true);
                        if (isFileMode)
                        {
                            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ReloadImage);
                        }
                        return true;
                    };
                    break;
                case IxnoRel.Settings.TaskTab.Visible.File:
                    newHandler = () =>
                    {
                        this.SetModeNoHistory(mode, true);
                        if (!isFileMode)
                        {
                            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ClearImage);
                        }
                        return true;
                    };
                    break;
                default:
                    return null;
            }

            return newHandler;
        }

        /// <summary>
        /// Zoom buttons toolbar adjuster
        /// </summary>
        private void AdjustZoomButtonToolbar()
        {
            // get maximal width of the toolbar items
            var maxWidth = this.GetZoomButtonToolBarMaxWidth();

            // adjust zoom toolbar width
            this.SetZoomButtonToolBarWidth(maxWidth);
        }

        /// <summary>
        /// Gets the maximal text width of items in the zoom buttons toolbar
        /// </summary>
        /// <returns>Maximal text width of the items</returns>
        private int GetZoomButtonToolBarMaxWidth()
        {
            // Image-only items are skipped. The maximum grows only when a text is wider than the
            // current maximum, and each new value is capped at 40 plus the font-scaled 30. The
            // result is that width plus 4, but never under 58. Example: with FontScaledValue(30)
            // giving 30, a 120-pixel text gives min(70, 120) = 70 and returns 74; a 40-pixel text
            // gives 44, raised to 58.
            var maxWidth = 0;

            // get maximal width necessary for buttons in the tool bar
            foreach (ToolStripItem item in this.LeftToolbar.Items)
            {
                var displayImageOnly = item.DisplayStyle == ToolStripItemDisplayStyle.Image;
                if (displayImageOnly)
                {
                    continue;
                }

                var size = System.Windows.Forms.TextRenderer.MeasureText(item.Text, item.Font);
                if (size.Width > maxWidth)
                {
                    maxWidth = Math.Min(40 + IxroRo.AppMode.FontScaledValue(30), size.Width);
                }
            }

            return Math.Max(58, maxWidth + 4);
        }

        /// <summary>
        /// Sets the toolbar widths
        /// </summary>
        /// <param name="width">Toolbar maximal width</param>
        private void SetZoomButtonToolBarWidth(int width)
        {
            // The round panel is 6 pixels wider than the toolbar it frames. The split container
            // starts one pixel left of the panel's right edge and takes the rest of the middle row
            // at full height. Example: width 74 gives an 80-pixel panel; with the panel at x 0 in
            // a 1000-pixel row, the container starts at 79 and is 920 wide.
            this.LeftToolbarRoundPanel.Width = width + 6;
            this.LeftToolbar.Width = width;

            // adjust split container with new toolbar width
            this.ViewerSetupPanelSplitContainer.Bounds = new Rectangle(
                new Point(this.LeftToolbarRoundPanel.Right - 1, 0),
                new Size(this.MiddelRowPanel.Width - this.LeftToolbarRoundPanel.Width, this.MiddelRowPanel.Height));

            foreach (ToolStripItem item in this.LeftToolbar.Items)
            {
                item.ImageAlign = ContentAlignment.TopCenter;
                item.TextAlign = ContentAlignment.BottomCenter;
                item.Alignment = ToolStripItemAlignment.Left;
                var size = TextRenderer.MeasureText(item.Text, item.Font);
                // An item whose own text is wider than the toolbar keeps its text width, so it can
                // be wider than the width set above.
                item.Width = Math.Max(width, size.Width);
            }
        }

        private ContinouosScanningMethodType continouosScanningMethod;
        private System.Timers.Timer continuousScanningTimer;
        private bool busy;

        /// <summary>
        /// Adjust measure tool label's width and height
        /// </summary>
        private void CalcMeasureToolLabelWidth()
        {
            // set MeasureToolLabel width according to using fonts
            Size size1 = TextRenderer.MeasureText(string.Format("{0}:\n{1}:", Resources.Length, Resources.Angle), this.MeasureToolLabel.Font);
            // The second label is sized for a sample built from wide placeholder values in its own
            // font, so readings of that size fit without resizing.
            Size size2 = TextRenderer.MeasureText(string.Format("{0} {1} ({2} x {3} {4})\n{5:F1}{6} ({7} {8:F1}{9})",
                999.99, unitType.I.Text(), 99999, 99999, Resources.Pixels, -180, (char)0x00b0, (char)0x0394, -180, (char)0x00b0), this.MeasureToolLabel2.Font);

            // The second label sits 10 pixels past the first label's caption text and one pixel
            // lower; the first label is then widened to end one pixel past the second's right
            // edge, so it frames both texts.
            MeasureToolLabel2.Location = new Point(MeasureToolLabel.Location.X + size1.Width + 10, MeasureToolLabel.Location.Y + 1);
            MeasureToolLabel2.Width = size2.Width + 10;
            MeasureToolLabel.Width = MeasureToolLabel2.Right - MeasureToolLabel.Left + 1;

            // set MeasureToolLabel height according to using fonts
            MeasureToolLabel.Height = size1.Height + 10;
            // The outer label is its caption height plus 10, and the inner label is 2 pixels
            // shorter than that.
            MeasureToolLabel2.Height = MeasureToolLabel.Height - 2;
        }

        /// <summary>
        /// Adjust file loading label's width according to text
        /// </summary>
        private void CalcFileLoadLabelWidth()
        {
            // see what's the longest message
            Size size1 = TextRenderer.MeasureText(string.Format(Resources.FileLoadLabel, 100/*Just for width size*/), this.FileLoadLabel.Font);
            // Width is exactly the measured text with 100 filled into the format, with no padding
            // added.
            FileLoadLabel.Width = size1.Width;
        }

        /// <summary>
        /// Adjust scan button's toolbar sizes according to text and it buttons count
        /// </summary>
        private void AdjustScanButtonToolBar()
        {
            // get maximal width of the toolbar items
            var buttonTextMaxWidth = this.BottomToolbar.Items.Cast<ToolStripItem>().Max(x => System.Windows.Forms.TextRenderer.MeasureText(x.Text, x.Font).Width);
            // Scan and Copy are also measured in the scan button's font because that button's text
            // changes between them with the task, so the chosen layout fits either. Max throws if
            // the bottom toolbar has no items.
            buttonTextMaxWidth = Math.Max(buttonTextMaxWidth, System.Windows.Forms.TextRenderer.MeasureText(Resources.Scan, this.ScanButton.Font).Width);
            buttonTextMaxWidth = Math.Max(buttonTextMaxWidth, System.Windows.Forms.TextRenderer.MeasureText(Resources.Copy, this.ScanButton.Font).Width);

            // set image and text alignment for all toolbar items
            var displayOnTwoRows = buttonTextMaxWidth > 2 * this.ScanButton.Image.Width;
            // When the widest text exceeds twice the scan button's image width, every item becomes
            // image only. Example: a 32-pixel image with a widest text of 70 gives image only,
            // while 60 keeps image and text.
            foreach (ToolStripItem item in this.BottomToolbar.Items)
            {
                item.ImageAlign = ContentAlignment.TopCenter;
                item.DisplayStyle = displayOnTwoRows ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            }

            // Runs last so it works with the display styles just set.
            this.AdjustBottomToolBarWidth();
        }

        /// <summary>
        /// Select font according to current windows system language
        /// </summary>
        private void FontAndLanguageAdjustement()
        {
            // Gives the four mode buttons one common width, the widest text plus 40, then
            // positions them and runs the toolbar and label sizing steps; positions are set only
            // after all widths are final.
            var buttons = new[]
                              {
                                  this.ScanModeButton, this.CopyModeButton, this.ShareModeButton, this.FileModeButton
                              };

            // get maximal width of the toolbar items
            var buttonTextMaxWidth = buttons.Select(x => System.Windows.Forms.TextRenderer.MeasureText(x.Text, x.Font).Width).Max();

            buttonTextMaxWidth += 40;

            foreach (var button in buttons)
            {
                button.Width = buttonTextMaxWidth;
            }

            this.SetModeButtonsPosition();
            this.AdjustScanButtonToolBar();
            this.AdjustZoomButtonToolbar();
            this.CalcMeasureToolLabelWidth();
            this.CalcFileLoadLabelWidth();
        }

        /// <summary>
        /// Handle leaving multipage when user presses mode button or clicks exit
        /// </summary>
        private bool OnLeavingMultipage()
        {
            // OK closes the open multipage file by clearing MultipageFileOpen and returns true so
            // the caller goes on; Cancel or closing the box returns false and the caller stops.
            var ret = IxroRo.MessageBox.Show(this, Resources.ExitingMultipageFile_Text, Resources.ExitingMultipageFile_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.None);
            if (ret == System.Windows.Forms.DialogResult.OK)
            {
                // Complete multi-page file
                BusinessEngine.Instance.ScanOperations.FileWriterInterface.MultipageFileOpen = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool m_multipageDialogOpen = false;
        #region Private Members
        private bool dontShowAgain = false;
        private System.Threading.EventWaitHandle g_NIAppEvent;
        private System.Threading.EventWaitHandle g_NIBatchEvent;
        System.Windows.Forms.Timer twainTimer = null;
        private bool bSignaledOnce = false;
        bool startIconized = false;
        private bool bTwainAutoScanDone = false;
        private int TwainScannerHandle = 0;
        private System.ComponentModel.BackgroundWorker TwainWorker;
        private bool oneTouchEnabled = false;
        private System.ComponentModel.BackgroundWorker workerHandleOneTouch;
        private bool skipCloseWarning;
        private ImageClearHandler imageClearHandler = null;
        private MediaButtonHandler mediaButtonHandler = null;
        private bool adjustingBottomToolBarWidth = false;
        private bool unattachedTwain;
        private CtxThumbnailCompLib.CtxThumbnail multipageThumbnail;
        #endregion Private Members

        #region Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTip;
        private IxroRo.CtxHelpProvider helpProvider;
        private IxroRo.SplitBar ViewerSplitBar;
        private IxroRo.RoundPanel PresetRoundPanel;
        private IxroRo.TableLayoutPanelSimple PresetTableLayoutPanel;
        private IxroRo.TableLayoutPanelSimple MainTableLayoutPanel;
        private IxroRo.SplitContainerSimple ViewerSetupPanelSplitContainer;
        private IxroRo.BorderPanel ViewerBorderPanel;
        private System.Windows.Forms.Label MeasureToolLabel2;
        private System.Windows.Forms.Label MeasureToolLabel;
        private System.Windows.Forms.Label FileLoadLabel;
        internal System.Windows.Forms.PictureBox LogoPictureBox;
        private ViewerMain MainViewer;
        private IxroRo.RoundPanel LeftToolbarRoundPanel;
        private System.Windows.Forms.ToolStrip LeftToolbar;
        private System.Windows.Forms.ToolStripLabel ZoomText;
        private EnhancedToolStripButton ZoomAllButton;
        private EnhancedToolStripButton ZoomSelectButton;
        private EnhancedToolStripButton ZoomInButton;
        private EnhancedToolStripButton ZoomOutButton;
        private EnhancedToolStripButton Zoom100PercentButton;
        private EnhancedToolStripButton MeasureButton;
        /// <summary>
        /// Row styles 1 to 3 follow PanelType order and are replaced by SelectPanel;
        /// SetModeNoHistory disables the whole panel while a task switch runs.
        /// </summary>
        private IxroRo.TableLayoutPanelSimple SetupPanelLayoutPanel;
        private IxroRo.PanelSimple MiddelRowPanel;
        private System.Windows.Forms.ToolStrip MainToolbar;
        private System.Windows.Forms.ToolStripDropDownButton FileMenu;
        private System.Windows.Forms.ToolStripMenuItem OpenMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem ExitMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton ViewMenu;
        private System.Windows.Forms.ToolStripMenuItem MaximizeImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FullScreenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem TouchModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton ToolsMenu;
        private System.Windows.Forms.ToolStripMenuItem PrinterSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem ImagePropertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem OptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ProductImprovementProgramToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem CalibrateScannerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem WideSystemToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton HelpMenu;
        private System.Windows.Forms.ToolStripMenuItem NEXTImageHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem RegistrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AboutNEXTImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator LeftModeSelectorToolStripSeparator;
        private System.Windows.Forms.ToolStripButton ScanModeButton;
        private System.Windows.Forms.ToolStripSeparator ModeSelectorShareToolStripSeparator;
        private System.Windows.Forms.ToolStripButton CopyModeButton;
        private System.Windows.Forms.ToolStripSeparator ModeSelectorFileToolStripSeparator;
        private System.Windows.Forms.ToolStripButton FileModeButton;
        private System.Windows.Forms.ToolStripSeparator RightModeSelectorToolStripSeparator;
        private EnhancedToolStripButton CloseButton;
        private EnhancedToolStripButton ButtonHelp;
        private EnhancedToolStripButton RedoButton;
        private EnhancedToolStripButton UndoButton;
        private System.Windows.Forms.ToolStrip BottomToolbar;
        /// <summary>
        /// Text and tooltip change between the Scan and Copy strings with the task;
        /// AdjustScanButtonToolBar measures both so either fits.
        /// </summary>
        private EnhancedToolStripButton ScanButton;
        private UpDownEnhancedToolStripsButtons MediaButton;
        private EnhancedToolStripButton SaveButton;
        private EnhancedToolStripButton PrintButton;
        internal EnhancedToolStripButton StopButton;
        private EnhancedToolStripButton PreviewButton;
        private EnhancedToolStripButton OpenButton;
        private EnhancedToolStripButton BatchButton;
        private EnhancedToolStripButton LeftToolStripButton;
        private EnhancedToolStripButton RightToolStripButton;
        private IxroRo.TableLayoutPanelSimple BottomLayoutPanel;
        private System.Windows.Forms.StatusStrip BottomStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel InputToolStripStatusLabel;
        /// <summary>
        /// Its Mode and EnableTwain are set for each task by SetModeNoHistory.
        /// </summary>
        private Galretia.SetupPanel.MainControl SetupPanel;
        private IxroRo.ComboBox PresetDropDownMenu;
        private EnhancedToolStripButton CropButton;
        private System.Windows.Forms.NotifyIcon TrayNotifyIcon;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton RdMenu;
        private System.Windows.Forms.ToolStripMenuItem EnableContinuousScanningMenuItem;
        private EnhancedToolStripButton CloseMultipageButton;
        private System.Windows.Forms.ToolStripMenuItem oneTouchSetupToolStripMenuItem;
        private EnhancedToolStripButton MultiPageDialogButton;
        private System.Windows.Forms.Label MultipageInfoLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ServiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExportServiceFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NetworkSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DateTimeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem EmailSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Use2ndPassMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ReleaseNotesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SelectLanguageStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SoftwareUpdateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SleepTimerSetupMenuItem;
        private EnhancedToolStripButton historyButton;
        /// <summary>
        /// Its setting-change monitoring is switched by SelectPanel and is on only while the free
        /// panel row is shown.
        /// </summary>
        private Galretia.SetupPanel.FreePanel quickPanel;
        private System.Windows.Forms.ToolStripButton ShareModeButton;
        private System.Windows.Forms.ToolStripSeparator ModeSelectorCopyToolStripSeparator;
        private EnhancedToolStripButton cloudButton;
        private Galretia.SetupPanel.ShareControl sharePanel;
        private EnhancedToolStripButton notifyButton;
        private System.Windows.Forms.ToolStripMenuItem ActivateTrialToolStripMenuItem;
        #endregion Controls
    }
}
