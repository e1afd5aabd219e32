/*
 * Part of the main window that sets the UI culture at startup, sizes the mode buttons and the left
 * zoom toolbar to their translated text, and switches the visible task between scan, copy and
 * file. SetMode refuses a switch while a multipage document or print set is open. A switch into or
 * out of the file task is wrapped in an undoable history action whose do and undo handlers come
 * from GetActionHandler; a switch between scan and copy runs the handler directly. Either way
 * SetModeNoHistory saves the old task's settings, shows the matching setup panel and loads the new
 * task's settings. The book scan checks decide whether a scan may start and show a warning dialog
 * when it may not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AMS.Profile;
using CtxLog;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using Galretia.Errors;
using IxnoRel.StateMachine;
using IxnoRel.Primitives;
using IxnoRel.Settings.Item;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Dynamic;
using System.Windows.Automation;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using IxroRo;
using IxroRo.TouchSupport;
using IxroRo;
using IxnoRel.Features;
using IxnoRel.Settings;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.TaskEngine;
using IxnoRel.Primitives.History;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using TELSALIA.GUI.Viewer;
using TELSALIA.GUI.Viewer.Tools;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.OS;
using Nextimage.Controls;
using Nextimage.Helpers;
using Nextimage.Properties;
using Microsoft.Win32;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Nextimage.Viewer;
using StateMachineToolkit;
using StateMachine = IxnoRel.StateMachine.StateMachine;
using Nextimage.Dialogs.StitchingWizard;
using TELSALIA.Logic.TaskWrapper;

namespace Nextimage
{
    public partial class NextimageForm : Form
    {
		private List<PARAMETER_ID> scanParamsNotToUpdate;
		private ViewerWrapper viewerWrapper;
		private MeasureLabelHandler measureLabelHandler;
		private bool presetChanging;
		private bool bFormLoaded;
		private bool dontShowAgain;
		private HistoryActionManager history;
		private System.Windows.Forms.Timer iconizeTimer;
		private System.Windows.Forms.Timer messageDelayTimer;
		private System.Windows.Forms.Message messageReceived;
		private string openWithFile;
		bool skipCloseWarning;
		private StitchingWizard stitchingWizard;
		private TouchScrollSupporter setupPanelTouchScroll;
		private bool oneTouchEnabled;
		private ApplicationModes? startingMode;
		private int? oneTouchScannerId;
		private BackgroundWorker workerHandleOneTouch;
		private bool WasParameterChangedSinceLastSave;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTip;
		internal IxroRo.SplitBar ViewerSplitBar;
		private IxroRo.TableLayoutPanelSimple MainTableLayoutPanel;
		internal IxroRo.SplitContainerSimple ViewerSetupPanelSplitContainer;
		internal IxroRo.BorderPanel ViewerBorderPanel;
		private System.Windows.Forms.Label MeasureToolLabel2;
		private System.Windows.Forms.Label MeasureToolLabel;
		internal Galretia.SetupPanel.LogoControl LogoPictureBox;
		internal System.Windows.Forms.ToolStrip LeftToolbar;
		private System.Windows.Forms.ToolStripLabel ZoomText;
		internal IxroRo.EnhancedToolStripButton ZoomAllButton;
		internal IxroRo.EnhancedToolStripButton ZoomAreaButton;
		internal IxroRo.EnhancedToolStripButton ZoomInButton;
		internal IxroRo.EnhancedToolStripButton ZoomOutButton;
		internal IxroRo.EnhancedToolStripButton Zoom100PercentButton;
		internal IxroRo.EnhancedToolStripButton ZoomCropButton;
		internal IxroRo.EnhancedToolStripButton ZoomMeasureButton;
		private IxroRo.TableLayoutPanelSimple SetupPanelLayoutPanel;
		internal IxroRo.PanelSimple MiddelRowPanel;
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
		private System.Windows.Forms.ToolStripMenuItem RemoteControlOptionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ProductImprovementProgramToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripMenuItem CalibrateScannerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem WideSystemToolStripMenuItem;
		internal System.Windows.Forms.ToolStripDropDownButton HelpMenu;
		private System.Windows.Forms.ToolStripMenuItem NEXTImageHelpToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripMenuItem RegistrationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem AboutNEXTImageToolStripMenuItem;
		internal System.Windows.Forms.ToolStripSeparator LeftModeSelectorToolStripSeparator;
		private System.Windows.Forms.ToolStripButton ScanModeButton;
		private System.Windows.Forms.ToolStripButton CopyModeButton;
		private System.Windows.Forms.ToolStripSeparator ModeSelectorFileToolStripSeparator;
		private System.Windows.Forms.ToolStripButton FileModeButton;
		internal System.Windows.Forms.ToolStripSeparator RightModeSelectorToolStripSeparator;
		private IxroRo.EnhancedToolStripButton CloseButton;
		private IxroRo.EnhancedToolStripButton ButtonHelp;
		private IxroRo.EnhancedToolStripButton RedoButton;
		internal IxroRo.EnhancedToolStripButton UndoButton;
		private Galretia.SetupPanel.ActionPanel.ActionPanel actionPanel;
		private IxroRo.EnhancedToolStripButton LeftToolStripButton;
		private IxroRo.EnhancedToolStripButton RightToolStripButton;
		private System.Windows.Forms.StatusStrip BottomStatusStrip;
		private System.Windows.Forms.ToolStripStatusLabel InputToolStripStatusLabel;
		private Galretia.SetupPanel.MainControl SetupPanel;
		private IxroRo.ComboBox PresetDropDownMenu;
		private System.Windows.Forms.NotifyIcon TrayNotifyIcon;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton RdMenu;
		private System.Windows.Forms.ToolStripMenuItem EnableContinuousScanningMenuItem;
		private System.Windows.Forms.ToolStripMenuItem oneTouchSetupToolStripMenuItem;
		private Nextimage.Controls.InfoLabelControl MultipageInfoLabel;
		private System.Windows.Forms.Label UserRegistrationLabel;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem ServiceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ExportServiceFilesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem NetworkSetupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem DateTimeToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripMenuItem EmailSetupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem Use2ndPassMenuItem;
		private System.Windows.Forms.ToolStripMenuItem UseNewBwPointMenuItem;
		private System.Windows.Forms.ToolStripMenuItem PreciseMeasurementMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ReleaseNotesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem SelectLanguageStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem SoftwareUpdateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem SleepTimerSetupMenuItem;
		private IxroRo.EnhancedToolStripButton historyButton;
		private Galretia.SetupPanel.FreePanel freePanel;
		private System.Windows.Forms.ToolStripSeparator ModeSelectorCopyToolStripSeparator;
		private IxroRo.EnhancedToolStripButton messageButton;
		private System.Windows.Forms.ToolStripMenuItem ActivateTrialToolStripMenuItem;
		private System.Windows.Forms.Integration.ElementHost ViewerHost;
		private TELSALIA.GUI.Viewer.MemoryViewer Viewer;
		private System.Windows.Forms.ToolStripComboBox ContinuousScanningSleepMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem UseModifiedGammaMenuItem;

		/// <summary>
		/// Reads the culture code from the Code key in the Main section of Language.ini in the
		/// startup folder. If the file can't be read, the error is logged and en-US is kept; a null
		/// value also keeps en-US.
		/// </summary>
		private static void SelectLanguage()
		{
			var defaultLanguage = "en-US";
			try {
				IReadOnlyProfile langini = new Ini(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Language.ini"));
				var code = langini.GetValue("Main", "Code");
				if (code != null) {
					// The cast throws for a value that is not a string, and the catch below logs
					// that too.
					defaultLanguage = (string)code;
				}
			}
			catch {
				CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, @"Unable to determine selected language.");
			}

			// An invalid culture code in the file is logged and the default language is used.
			try {
				Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(defaultLanguage);  // for showing dialogs in short time
			}
			catch (ArgumentException) {
				CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, @"Unable to determine selected language.");
				Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
			}
			// Runs on both paths, after this thread's UI culture has been assigned.
			TELSALIA.Logic.OS.Culture.Set();
		}

		const int defaultPanelWidth = 430;
		ImageClearHandler imageClearHandler;
		LedControlHandler ledControlHandler;
		bool multipageDialogOpen;
		internal ActionPanelHandler ActionPanelHandler;

        /// <summary>
        /// Gives the three mode buttons one shared width, then repositions them and refits the zoom
        /// toolbar and measure labels for the current font and language.
        /// </summary>
        private void FontAndLanguageAdjustement()
		{
			ToolStripButton[] toolStripButtons =
			{
				ScanModeButton,
				CopyModeButton,
				FileModeButton
			};
			
			// Takes the widest measured text plus 40 pixels; for example, texts of 60, 72 and 55
			// px make every button 112 px wide.
			var buttonsWidth = toolStripButtons.Select(x => TextRenderer.MeasureText(x.Text, x.Font).Width).Max();
			buttonsWidth += 40;
			foreach(var toolStripButton in toolStripButtons)
			{
				toolStripButton.Width = buttonsWidth;
			}
			SetModeButtonsPosition();
			AdjustZoomButtonToolbar();
			MeasureLabelHandler.AdjustSize(MeasureToolLabel, MeasureToolLabel2);
		}

		private void AdjustZoomButtonToolbar()
		{
			var fitWidth = GetZoomButtonToolBarMaxWidth();
			SetZoomButtonToolBarWidth(fitWidth);
		}

		/// <summary>
		/// Finds a width for the zoom toolbar items from their text, capped per item and floored at
		/// 58.
		/// </summary>
		private int GetZoomButtonToolBarMaxWidth()
		{
			var maxWidth = 0;
			foreach(ToolStripItem item in LeftToolbar.Items)
			{
				// Image-only items are skipped, so only items that show text affect the width.
				if (item.DisplayStyle != ToolStripItemDisplayStyle.Image)
				{
					var textSize = TextRenderer.MeasureText(item.Text, item.Font);
					// maxWidth changes only when a text is wider than the current value, and each
					// new value is capped at 40 + FontScaledValue(30). If that call returned 30,
					// the cap would be 70: texts of 50 and 90 px give 70, and the result is
					// max(58, 74) = 74.
					if (textSize.Width > maxWidth) {
						maxWidth = Math.Min(40 + AppMode.FontScaledValue(30), textSize.Width);
					}
				}
			}
			// Adds 4 pixels of margin and never returns less than 58, even when every item is
			// image-only and maxWidth stays 0.
			return Math.Max(58, maxWidth+4);
		}

		/// <summary>
		/// Resizes the toolbar and fits the viewer/setup split container into the rest of
		/// MiddelRowPanel, starting one pixel left of the toolbar's right edge.
		/// </summary>
		private void SetZoomButtonToolBarWidth(int width)
		{
			LeftToolbar.Width = 2*width;  // toolbar width must be dynamic
			// The container's width is the panel width minus the new toolbar width, so the toolbar
			// width must be set first.
			ViewerSetupPanelSplitContainer.Bounds = new Rectangle(new Point(LeftToolbar.Right - 1, 0),
					new Size(MiddelRowPanel.Width - LeftToolbar.Width, MiddelRowPanel.Height));
			foreach (ToolStripItem item in LeftToolbar.Items)
			{
				item.ImageAlign = ContentAlignment.TopCenter;
				item.TextAlign = ContentAlignment.BottomCenter;
				item.Alignment = ToolStripItemAlignment.Left;
				var textSize = TextRenderer.MeasureText(item.Text, item.Font);
				// Each item is at least the given width, but a wider text keeps its own width;
				// with width 74, a 90 px text gives a 90 px item.
				item.Width = Math.Max(width, textSize.Width);
			}
		}

		/// <summary>
		/// For file and mail actions this is true while a multipage document is open; for printer
		/// actions, while a print set is open; for any other action mode it is false. SetMode uses
		/// it to block task switches.
		/// </summary>
		internal bool InMultipageOrSetSession()
		{
			switch (ActionPanelHandler.ActionMode.Value)
			{
				case ActionModes.Scan2File:
				case ActionModes.Scan2Mail:
					return BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
				case ActionModes.Scan2Printer:
					return BusinessEngine.Instance.SetHandler.IsOpen;
				default:
					return false;
			}
		}

		/// <summary>
		/// Scans to file, TWAIN or e-mail return to the scan task, while scans to the printer
		/// return to the copy task. Other scan modes leave the task unchanged.
		/// </summary>
		public void SetHistoryMode(object sender, ScanEntry.ScanModeEnum scanMode)
		{
			switch (scanMode)
			{
				case ScanEntry.ScanModeEnum.ScanToFile:
				case ScanEntry.ScanModeEnum.ScanToTwain:
					SetMode(TaskTab.Visible.Scan);
					break;
				case ScanEntry.ScanModeEnum.ScanToEmail:
					SetMode(TaskTab.Visible.Scan);
					break;
				case ScanEntry.ScanModeEnum.ScanToPrinter:
					SetMode(TaskTab.Visible.Copy);
					break;
			}
		}

		public void SetMode(TaskTab.Visible mode)
        {
            // Continuous scanning is turned off on every call, even when the mode is unchanged or
            // the switch is refused below.
            ContinuousScanning.Enabled = false;

            // Choosing the task that is already active does nothing more.
            if (MainProvider.StateMachineProperties.Mode == mode)
            {
                return;
            }

            // The dialog names the current action's set mode text in both the message and the
            // caption.
            if (InMultipageOrSetSession())
            {
                var message = string.Format(Properties.Resources.InMultipageOrSetSession_Text, ActionPanelHandler.ActionStateViewModel.SetModeText.Value);
                var caption = string.Format(Properties.Resources.InMultipageOrSetSession_Title, ActionPanelHandler.ActionStateViewModel.SetModeText.Value);
                IxroRo.MessageBox.MessageBox.ShowDialog(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // This branch does not return: after the edition dialog is closed, the switch to copy
            // goes ahead.
            if (mode == TaskTab.Visible.Copy && !ProductInformation.AllowCopyTask())
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, Properties.Resources.EditionErrorCopyTaskDialogText,
                    Properties.Resources.EditionErrorDialogTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }

            // Puts the color picker tool into no mode before the task changes.
            Viewer.Tools.SetToolMode(Viewer.Tools.ColorPicker, TELSALIA.GUI.Viewer.Helpers.ToolModeType.None);

            var paramId = GetTaskChangeParamID(mode);
            // A param ID exists only when the change crosses the file task boundary, so only those
            // switches become undoable history entries.
            if (paramId > -1)
            {
                var action = new CallbackBasedHistoryAction(paramId);
                action.DoCmdHandler += GetActionHandler(mode);
                // Built before AddAndExecuteCmd runs, so undo returns to the mode being left, not
                // the new one.
                action.UndoCmdHandler += GetActionHandler(MainProvider.StateMachineProperties.Mode);
                history.AddAndExecuteCmd(action);
                // The title and status are refreshed only on the history path.
                SetTitleAndStatus();
            }
            else
            {
                // A switch between scan and copy runs its handler at once, without a history
                // entry.
                GetActionHandler(mode)();
            }
        }

		/// <summary>
		/// Shows the layout control whose panel type matches and hides the other typed panels,
		/// giving the shown panel's row 100 percent height and the rest 0. Controls that are
		/// neither MainControl nor FreePanel are left untouched. The preset drop-down is bound to
		/// the shown panel.
		/// </summary>
		private void SelectPanel(PanelType panel)
        {
            for (int i = 0; i < SetupPanelLayoutPanel.Controls.Count; i++)
            {
                var controlAtI = SetupPanelLayoutPanel.Controls[i];

                var panelType = GetPanelType(controlAtI);
                if (panelType == null)
                {
                    continue;
                }

				var currentPanelSelected = panelType == panel;
				if (currentPanelSelected)
				{
					SetupPanelLayoutPanel.Controls[i].Show();
				}
				else
				{
					SetupPanelLayoutPanel.Controls[i].Hide();
				}

                var row = this.SetupPanelLayoutPanel.GetRow(controlAtI);
				this.SetupPanelLayoutPanel.RowStyles[row] = new RowStyle(SizeType.Percent, currentPanelSelected ? 100 : 0);

				if (currentPanelSelected) {
					PresetDropDownMenu.BoundsControl = controlAtI;
                }
			}

			// Hack to enable live update of free preset panel when settings are changed
			freePanel.MonitorSettingChanges = panel == PanelType.FreePanel;
		}
		/// <summary>
		/// Maps a control to its panel kind by type; null marks a control that SelectPanel skips.
		/// </summary>
		private PanelType? GetPanelType(Control control)
		{
			if (control is MainControl)
			{
				return PanelType.SetupPanel;
			}
			if (control is FreePanel)
			{
				return PanelType.FreePanel;
			}
			return null;
		}

		/// <summary>
		/// Set to true for the whole of SetModeNoHistory and cleared in its finally block.
		/// </summary>
		private bool protectPresetSet;
		private bool busy;
		private bool unattachedTwain;

		/// <summary>
		/// Applies a task change without history. The setup layout stays disabled and
		/// protectPresetSet stays set until the finally block, which also runs when an exception is
		/// thrown.
		/// </summary>
		private void SetModeNoHistory(TaskTab.Visible visibleTask, bool updateSettings)
		{
			SetupPanelLayoutPanel.Enabled = false;

			protectPresetSet = true;
			try
			{
				if(updateSettings)
				{
					if (MainProvider.Presets != null && MainProvider.Presets.CurrentPreset != null)
					{
						// Stores the current preset in the custom settings before the task
						// settings are saved, but only when both Presets and its current preset
						// are non-null.
						BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value =
							MainProvider.Presets.CurrentPreset;
					}
					// Saves under the task being left, because Mode is assigned only on the next
					// step.
					TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
				}

				MainProvider.StateMachineProperties.Mode = visibleTask;

				switch (visibleTask)
				{
					case TaskTab.Visible.Scan:
						// Only the scan task can use the free panel, when the free edition UI is
						// active; copy and file always use the setup panel with TWAIN off.
						SelectPanel(ProductInformation.UseFreeEditionUI() ? PanelType.FreePanel : PanelType.SetupPanel);
						SetupPanel.EnableTwain = Twain.Enabled;
						freePanel.SetTwain(Twain.Enabled);
						SetupPanel.Mode = Mode.Scan;
						break;
					case TaskTab.Visible.Copy:
						SelectPanel(PanelType.SetupPanel);
						SetupPanel.EnableTwain = false;
						SetupPanel.Mode = Mode.Copy;
						break;
					case TaskTab.Visible.File:
						SelectPanel(PanelType.SetupPanel);
						SetupPanel.EnableTwain = false;
						SetupPanel.Mode = Mode.File;
						break;
				}

				// Updates the preset list after the new mode and panel are set.
				UpdatePresetDropDownMenu();

				if (updateSettings)
				{
					// Loads the new task's settings and makes its stored custom preset current,
					// then loads the settings again with the same arguments.
					TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
					BusinessEngine.Instance.ScanOperations.Presets.CurrentPreset =
						BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value;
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
		/// Returns a history parameter ID only for a change that crosses the file task boundary:
		/// Scan or Copy while in file mode, or File while not in file mode. Every other case
		/// returns -1, which SetMode treats as no history entry.
		/// </summary>
		private int GetTaskChangeParamID(TaskTab.Visible mode)
		{
			switch (mode)
			{
				case TaskTab.Visible.Scan:
				case TaskTab.Visible.Copy:
					if (MainProvider.StateMachineProperties.IsFileMode)
					{
						return (int)PARAMETER_ID.TASK_CHANGE_FROM_FILETASK;
					}
					break;
				case TaskTab.Visible.File:
					if (!MainProvider.StateMachineProperties.IsFileMode)
					{
						return (int)PARAMETER_ID.TASK_CHANGE_TO_FILETASK;
					}
					break;
			}
			return -1;
		}

		/// <summary>
		/// Builds the handler that enters the given mode. The file mode flag is read when the
		/// handler runs, before the mode changes, so the same delegate works for both do and undo.
		/// Modes other than the three listed return null.
		/// </summary>
		private CallbackBasedHistoryAction.CmdHandler GetActionHandler(TaskTab.Visible mode)
		{

			switch (mode)
			{
				case TaskTab.Visible.Scan:
				case TaskTab.Visible.Copy:
					return delegate
					{
						// The ToScan state machine event is queued only when this handler actually
						// leaves the file task; scan to copy queues nothing.
						var fileModeBeforeChange = MainProvider.StateMachineProperties.IsFileMode;
						SetModeNoHistory(mode, true);

						if (fileModeBeforeChange)
						{
						    BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ToScan);
						}
						return true;
					};				    
				case TaskTab.Visible.File:
					return delegate
					{
						var fileModeBeforeChange = MainProvider.StateMachineProperties.IsFileMode;
						// ToFile is queued only when entering the file task from scan or copy, so
						// running this handler while already in file mode queues nothing.
						SetModeNoHistory(mode, true);

						if (!fileModeBeforeChange)
						{
							BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ToFile);
						}
						return true;
					};
			}
			return null;
		}

		/// <summary>
		/// Book mode is checked only when its option is visible; otherwise this returns true.
		/// </summary>
		private bool IsReadyToStartScan(TaskTab.Visible mode, bool twain)
        {
            if (this.ActionPanelHandler.BookMode.IsVisible && !VerifyBookScan(mode, twain))
            {
                return false;
            }
			return true;
		}

		private bool VerifyBookScan(TaskTab.Visible mode, bool twain)
		{
			// Passes when book mode is off. When it is on, the scanner must support it and the
			// setup must pass. The && stops at the first failure, so at most one warning dialog
			// appears.
			return !this.ActionPanelHandler.BookMode.Value || (IsBookScanningSupported() && IsBookScanningConfiguredCorrect(mode, twain));
		}

		private bool IsBookScanningSupported()
		{
			// Shows an error dialog when the scanner reports no book scanning support, then
			// returns that result.
			var isBookScanSupported = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.BookScanningSupported;
			if (!isBookScanSupported)
			{
				IxroRo.MessageBox.MessageBox.ShowDialog(this, Properties.Resources.BookScanWarning_notSupportedByScanner, Properties.Resources.BookScanWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return isBookScanSupported;
		}

		private bool IsBookScanningConfiguredCorrect(TaskTab.Visible mode, bool twain)
		{
			// The file name rule applies only to non-TWAIN scan tasks that are not exporting a
			// multipage file; every other case passes.
			if (!twain && mode == TaskTab.Visible.Scan && !ExportingMultipageFile)
			{
				var destinationFileName = BusinessEngine.Instance.ScanOperations.DestinationSettings.FileNameWithoutExtension.Value;
				// Matches angle brackets that hold only digits, zero or more of them; for example
				// "page<000>" and "page<>" pass, while "page" and "page<a>" fail.
				const string desiredPattern = @"<[0123456789]*>";
				var isCorrect = System.Text.RegularExpressions.Regex.IsMatch(destinationFileName, desiredPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

				if (!isCorrect)
				{
					IxroRo.MessageBox.MessageBox.ShowDialog(this, Properties.Resources.BookScanWarning_FileNameNeedsNumber, Properties.Resources.BookScanWarningUserCorrect, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				return isCorrect;
			}
			return true;
		}
    }
}
