/*
 * Turns the GUI state flags carried by a PropertyCollection into viewer filter chains, cursors,
 * toolbar enablement and a touch or normal layout, and routes state machine entry and exit
 * notifications to handlers on the form's thread. Each notification is marshalled with Invoke. The
 * entry handlers write a GuiStateType into the shared MainProvider.StateMachineProperties.State,
 * and the exit handlers here reset it to None. SetViewMode rebuilds fonts, icons, margins and
 * panel sizes for AppMode.TouchMode, then re-reads the shared state to enable the toolbars. Usage
 * statistics shutdown renames the collected file and hands it to a separate submit process.
 */
namespace NEXTImage {
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;

   using System.Diagnostics;
   using System.IO;
   using System.Runtime.InteropServices;
   using AxGalretiaNextImageViewerLib;
   using GalretiaNextImageViewerLib;
   using GalretiaNextImageViewerWrapper;
   using GalretiaNextImageViewerWrapper.Tools;
   using VelnoTia;
   using GalretiaWinErrorsWrapper;
   using JalreTix;
   using Galretia.Cloud;
   using Galretia.Cloud.Definitions;
   using Galretia.ContainerActivity.EventLogging;
   using IxroRo;
   using Galretia.EmbeddedSetup;
   using Galretia.Encryption;
   using Galretia.Errors;
   using Galretia.FileSystem;
   using IxnoRel.Features;
   using IxnoRel.TaskEngine;
   using IxnoRel.StateMachine;
   using IxnoRel.Primitives;
   using StateMachineToolkit;
   using IxnoRel.Settings;
   using Galretia.Maintenance;
   using Galretia.RegistryInfo;
   using Interop.CTXPROPERTYINTERFACESCOMPLib;
   using Interop.GalretiaNextImageViewerLib;
   using NEXTImage.Helpers;
   using IxnoRel.TaskEngine.TaskActions;
   using IxnoRel.Settings.Bindings;
   using IxnoRel.TaskEngine.Providers;

	public partial class NEXTImageForm : Form {
      #region Methods for Output Form

      /// <summary>
      /// Picks an image data provider and a progress manager from the state flags. If ViewerImport
      /// and ViewerExport are both set, the import branch wins. File chooses the file-based
      /// objects, and its absence chooses the scan-based ones. Import uses ImportProvider with the
      /// plain data manager, while export uses ViewProvider with the progress data manager.
      /// </summary>
      public void SetDataManagers(PropertyCollection props) {
         if (props == null) return;
         object importImageDataProvider = null;
         object progressDataManager = null;
         if (!props.State.HasFlag(GuiStateType.ViewerEmpty)) {
            if (props.State.HasFlag(GuiStateType.ViewerImport)) {
               if (props.State.HasFlag(GuiStateType.File)) {
                  importImageDataProvider = BusinessEngine.Instance.GetFileImageDataProvider(ImageDataProvider.ImportProvider);
                  progressDataManager =  BusinessEngine.Instance.GetFileDataManager();
               } else {
                  importImageDataProvider = BusinessEngine.Instance.GetScanImageDataProvider(ImageDataProvider.ImportProvider);
                  progressDataManager = BusinessEngine.Instance.GetScanDataManager();
               }   
            } else if (props.State.HasFlag(GuiStateType.ViewerExport)) {
               if (props.State.HasFlag(GuiStateType.File)) {
                  importImageDataProvider = BusinessEngine.Instance.GetFileImageDataProvider(ImageDataProvider.ViewProvider);                  
                  progressDataManager = BusinessEngine.Instance.GetFileProgressDataManager();
               } else {
                  importImageDataProvider = BusinessEngine.Instance.GetScanImageDataProvider(ImageDataProvider.ViewProvider);
                  progressDataManager = BusinessEngine.Instance.GetScanProgressDataManager();
               }
            }
         }
         // This runs even when both values are still null, that is when the viewer is empty or
         // neither import nor export is flagged. The filter chain is therefore reset to nulls
         // instead of keeping the previous pair.
         MainViewer.SetFilterChain(importImageDataProvider, progressDataManager);
      }

      /// <summary>
      /// The zoom controls are always made visible, and only their enabled state depends on the
      /// flags. Measure needs (ViewerImport or File) plus ActionEditing plus a visible viewer, and
      /// it is hidden in the Proof edition. Crop exists only in touch mode, where it also needs
      /// ViewerImport and ActionEditing.
      /// </summary>
      private void EnableVerticalToolbar(PropertyCollection props) {
         if (props == null) return;
         EnableZoomButtons(props);
         ZoomText.Visible = true;
         ZoomAllButton.Visible = true;
         ZoomSelectButton.Visible = true;
         ZoomInButton.Visible = true;
         ZoomOutButton.Visible = true;
         Zoom100PercentButton.Visible = true;

         MeasureButton.Enabled = (props.State.HasFlag(GuiStateType.ViewerImport) || props.State.HasFlag(GuiStateType.File)) && props.State.HasFlag(GuiStateType.ActionEditing) && MainViewer.Visible;
         MeasureButton.Visible = (ProductInformation.Edition != ProductInformation.EditionEnum.Proof);
         CropButton.Enabled = AppMode.TouchMode && props.State.HasFlag(GuiStateType.ViewerImport) && MainViewer.Visible && props.State.HasFlag(GuiStateType.ActionEditing);
         CropButton.Visible = AppMode.TouchMode;
			// This must come after the visibility assignments above, because the margins depend on
			// CropButton.Visible.
			SetZoomToolbarMargins();
      }

		/// <summary>
		/// A 40 px top margin separates measure and crop from the zoom group. When the toolbar
		/// overflows, both margins shrink to 5 px to save space. In that case CropButton's margin
		/// is written even if it is hidden.
		/// </summary>
		private void SetZoomToolbarMargins() {
			MeasureButton.Margin = new Padding(0, 40, 0, 0);
			if (CropButton.Visible) {
				CropButton.Margin = new Padding(0, 40, 0, 2);
			}
			if (LeftToolbar.OverflowButton.Visible) {
				MeasureButton.Margin = new Padding(0, 5, 0, 0);
				CropButton.Margin = new Padding(0, 5, 0, 2);
			}
		}

      /// <summary>
      /// Zoom is allowed only while importing into the viewer, during editing or importing, with
      /// the viewer shown. For example, with import, editing and a visible viewer but ZoomInValid
      /// false, ZoomIn and ZoomSelect are disabled while ZoomAll, ZoomOut (if valid), 100% and the
      /// text box stay enabled.
      /// </summary>
      private void EnableZoomButtons(PropertyCollection props) {
         bool zoomEnabled = props.State.HasFlag(GuiStateType.ViewerImport) && (props.State.HasFlag(GuiStateType.ActionEditing)
                                    || props.State.HasFlag(GuiStateType.ActionImporting)) && MainViewer.Visible;

         ZoomText.Enabled = zoomEnabled;
         ZoomAllButton.Enabled = zoomEnabled;
         ZoomSelectButton.Enabled = zoomEnabled && ZoomInValid;
         ZoomInButton.Enabled = zoomEnabled && ZoomInValid;
         ZoomOutButton.Enabled = zoomEnabled && ZoomOutValid;
         Zoom100PercentButton.Enabled = zoomEnabled;
      }

      /// <summary>
      /// Takes a screen capture of the control's client area and places it in a PictureBox at the
      /// same spot. The screen rectangle is converted back to form coordinates, so the box sits
      /// exactly over the control. Brought to the front, it covers the control with a static
      /// picture while the calling handler reworks the viewer.
      /// </summary>
      private void CreateAndSetImageBuffer(Control control, PictureBox bufferBox) {
         var r = control.RectangleToScreen(control.ClientRectangle);
         bufferBox.Location = PointToClient(new Point(r.X, r.Y));
         bufferBox.Size = control.Size;
         bufferBox.Image = GraphicsHelper.GetImage(r);
         bufferBox.Visible = true;
         bufferBox.BringToFront();
      }

      /// <summary>
      /// Only hides the box. The captured image stays assigned until the next
      /// CreateAndSetImageBuffer replaces it.
      /// </summary>
      private static void ClearImageBuffer(PictureBox bufferBox) {
         bufferBox.Visible = false;
      }

      /// <summary>
      /// Export states are checked first, so they win over ActionImporting. Export gives a wait
      /// cursor and a no-drop viewer cursor, while importing gives AppStarting with an hourglass.
      /// In both cases automatic viewer cursor updates are turned off so the forced cursor stays. A
      /// null props, or any other state, restores the default cursor and automatic updates.
      /// </summary>
      public void SetCursor(PropertyCollection props) {
         if (props != null && (props.State.HasFlag(GuiStateType.ViewerExport) || props.State.HasFlag(GuiStateType.ActionExporting))) {
            Cursor = Cursors.WaitCursor;
            MainViewer.AutoCursorUpdate = false;
            MainViewer.CurrentCursor = eGalretiaNextImageViewer_Cursor.eCTXNEXTIMAGEVIEWER_CURSOR_NODROP;
         } else if (props != null && props.State.HasFlag(GuiStateType.ActionImporting)) {
            Cursor = Cursors.AppStarting;
            MainViewer.AutoCursorUpdate = false;
            MainViewer.CurrentCursor = eGalretiaNextImageViewer_Cursor.eCTXNEXTIMAGEVIEWER_CURSOR_HOURGLASS;
         }
         else {
            Cursor = Cursors.Default;
            MainViewer.AutoCursorUpdate = true;
         }
      }

      /// <summary>
      /// Bitonal and Fine map to 1, Grayscale and Photocopy to 8, and Color and any unlisted mode
      /// to 24.
      /// </summary>
      public static int GetBitsPerPixel(ScanModeType scanMode) {
         switch (scanMode) {
            case ScanModeType.Bitonal:
            case ScanModeType.Fine:
               return 1;
            case ScanModeType.Grayscale:
            case ScanModeType.Photocopy:
               return 8;
            case ScanModeType.Color:
               return 24;
            default:
               return 24;
         }
      }

      /// <summary>
      /// Does nothing unless statistics are running. The data age is read before Stop, and only
      /// when it is at least 7 and participation is Yes is the collected file submitted. Any
      /// exception, including one from the file moves or the process start, is logged and not
      /// rethrown.
      /// </summary>
      private void StopUsageStatisticsAndLaunchDaemon() {
         try {
            if (UsageStatistics.IsRunning) {
               int dataAge = UsageStatistics.GetDataAge();
               UsageStatistics.Stop();
               // Below 7 the statistics are still stopped, but CUS.xml is left under its temporary
               // name.
               if (dataAge >= 7) {
                  if (UsageStatisticsConfiguration.Participation == CusParticipation.Yes) {
                     string cusXmlTmp = Path.Combine(UsageStatisticsOutputPath, "CUS.xml");
                     // The target name is built as module name, UTC timestamp
                     // (yyyy-MM-dd_HH.mm.ss), participant GUID and "CUS.xml", joined by
                     // underscores.
                     string cusXml = Path.Combine(UsageStatisticsOutputPath, (VelnoTiaModule.NextImage.Name + "_" + (DateTime.UtcNow.ToString("yyyy-MM-dd_HH.mm.ss") + "_" + UsageStatisticsConfiguration.CusGuid + "_" + "CUS.xml")));
                     // File.Move throws when the destination exists, so any file with the same
                     // name is deleted first.
                     if (File.Exists(cusXml)) {
                        File.Delete(cusXml);
                     }
                     if (File.Exists(cusXmlTmp)) {
                        File.Move(cusXmlTmp, cusXml);
                        if (File.Exists(cusXml)) {
                           string path = Path.Combine(Application.StartupPath, "SubmitCus.exe");
                           ProcessStartInfo inf = new ProcessStartInfo(path);
                           // The path is quoted so that a directory containing spaces reaches
                           // SubmitCus.exe as one argument. The process runs hidden with no
                           // window, and it is not waited on.
                           inf.Arguments = ("\"" + cusXml + "\"");
                           inf.UseShellExecute = false;
                           inf.WindowStyle = ProcessWindowStyle.Hidden;
                           inf.CreateNoWindow = true;
                           Process.Start(inf);
                        }
                     }
                  }
               }
            }
         }
         catch (Exception e) {
            // Message and stack trace are written at the minimum log level. The method then
            // returns normally.
            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Min, e.Message + "\r\n" + ("   Stacktrace:" + ("\r\n" + e.StackTrace)));
         }
      }

		#region Methods for Input Form 
		/// <summary>
		/// Each bottom-toolbar button gets its Touch resource variant in touch mode. The batch
		/// toggle needs three images, for the off, on and on-disabled states. Six of these buttons
		/// get 8 px left and right margins in touch mode and zero otherwise. ScanButton,
		/// MediaButton, BatchButton and MultiPageDialogButton keep their margins.
		/// </summary>
		private void SetBottomToolbarIcons() {
			StopButton.Image = AppMode.TouchMode ? Properties.Resources.CancelButtonTouch : Properties.Resources.CancelButton;
			PreviewButton.Image = AppMode.TouchMode ? Properties.Resources.PreviewButtonTouch : Properties.Resources.PreviewButton;
			SaveButton.Image = AppMode.TouchMode ? Properties.Resources.SaveButtonTouch : Properties.Resources.SaveButton;
			OpenButton.Image = AppMode.TouchMode ? Properties.Resources.OpenButtonTouch : Properties.Resources.OpenButton;
			PrintButton.Image = AppMode.TouchMode ? Properties.Resources.PrintButtonTouch : Properties.Resources.PrintButton;
			ScanButton.Image = AppMode.TouchMode ? Properties.Resources.ScanButtonTouch : Properties.Resources.ScanButton;
			MediaButton.Image = AppMode.TouchMode ? Properties.Resources.MediaTouch : Properties.Resources.Media;
			BatchButton.Image = AppMode.TouchMode ? Properties.Resources.BatchButtonOffTouch : Properties.Resources.BatchButtonOff;
			BatchButton.CheckedImage = AppMode.TouchMode ? Properties.Resources.BatchButtonOnTouch : Properties.Resources.BatchButtonOn;
			BatchButton.CheckedImageDisabled = AppMode.TouchMode ? Properties.Resources.BatchButtonOnDisabledTouch : Properties.Resources.BatchButtonOnDisabled;
			MultiPageDialogButton.Image = AppMode.TouchMode ? Properties.Resources.MultipageTouch : Properties.Resources.Multipage;
			CloseMultipageButton.Image = AppMode.TouchMode ? Properties.Resources.CloseMultipageButtonTouch : Properties.Resources.CloseMultipageButton;
			Padding normalPadding = new Padding(0, 0, 0, 0);
			Padding touchPadding = new Padding(8, 0, 8, 0);
			StopButton.Margin = AppMode.TouchMode ? touchPadding : normalPadding;
			OpenButton.Margin = AppMode.TouchMode ? touchPadding : normalPadding;
			PrintButton.Margin = AppMode.TouchMode ? touchPadding : normalPadding;
			SaveButton.Margin = AppMode.TouchMode ? touchPadding : normalPadding;
			CloseMultipageButton.Margin = AppMode.TouchMode ? touchPadding : normalPadding;
			PreviewButton.Margin = AppMode.TouchMode ? touchPadding : normalPadding;
		}

		/// <summary>
		/// The form is disabled and layout suspended for the whole rebuild, and both are released
		/// only at the end. Font sizes follow 6 + 3 × scale. For example, a scale of 1.0 gives 9 pt
		/// for the setup and main toolbar fonts, and 7 + 2 × 1.0 = 9 pt for the left toolbar.
		/// </summary>
		private void SetViewMode() {
			Enabled = false;
			SuspendLayout();

			SetBottomToolbarIcons();

			TouchModeToolStripMenuItem.Checked = AppMode.TouchMode;
			TouchModeToolStripMenuItem.Enabled = MainHelper.AllowCopyEditionFeatures;
			// The scale factor must be set before any Font or FontScaledValue below, since they
			// all read it.
			AppMode.CurrentFontScaleFactor = AppMode.TouchMode ? AppMode.TouchFontScaleFactor : 1.0F;

			// Touch mode switches the input language to the on-screen keyboard's culture, and
			// normal mode returns to the system default.
			if (AppMode.TouchMode)
			   Helper.SetCurrentInputLanguage(KeyboardSingleton.KeyboardCulture);
			else
				InputLanguage.CurrentInputLanguage = InputLanguage.DefaultInputLanguage;

			var setupFont = new Font("Tahoma", 6F + 3F * AppMode.CurrentFontScaleFactor, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

			BottomStatusStrip.Font = setupFont;

			SetupPanelLayoutPanel.SuspendLayout();
			// The preset row height is 37 + FontScaledValue(11). The round panel below is centred
			// in it through its top margin, which is (row height − panel height) / 2.
			PresetTableLayoutPanel.Height = 37 + AppMode.FontScaledValue(11);
			ControlHelper.ScaleFont(PresetDropDownMenu, setupFont.FontFamily);
         PresetDropDownMenu.DropDownButtonSize = AppMode.TouchMode ? new Size(51, 32) : new Size(30, 32);
			PresetDropDownMenu.DropDownPanelImage = AppMode.TouchMode ? Properties.Resources.DropDownBackground : null;

			// Only in normal mode are the drop-down's scroll buttons set to overlap its items.
			if (!AppMode.TouchMode) {
				PresetDropDownMenu.ScrollButtonsOverlap = true;
			}

			// The menu contents are refreshed before its height is tied to PresetRoundPanel, which
			// the next lines size.
			UpdatePresetDropDownMenu();
			PresetRoundPanel.Height = 20 + AppMode.FontScaledValue(10);
			PresetDropDownMenu.Height = PresetRoundPanel.Height;
			PresetRoundPanel.Margin = new Padding(10, (PresetTableLayoutPanel.Height - PresetRoundPanel.Height) / 2, 10, 3);

			// InitalizingUI is raised only for the duration of the SetupPanel font scaling and
			// lowered right after.
			AppMode.InitalizingUI = true; 
			ControlHelper.ScaleFont(SetupPanel, setupFont.FontFamily);
			AppMode.InitalizingUI = false;
			SetupPanelLayoutPanel.ResumeLayout();

			// The four mode buttons copy the toolbar height so they fill it, and the height is 40
			// + FontScaledValue(10).
			MainToolbar.Height = 40 + AppMode.FontScaledValue(10);
			ScanModeButton.Height = MainToolbar.Height;  
			CopyModeButton.Height = MainToolbar.Height;  
			FileModeButton.Height = MainToolbar.Height;  
			ShareModeButton.Height = MainToolbar.Height;
			// CloseButton is shown in fullscreen mode or in touch mode, because the window frame's
			// close control is not used there.
			CloseButton.Visible = FullScreenToolStripMenuItem.Checked || AppMode.TouchMode; //closebutton visible when in fullscreen mode or in touch mode


			// Menu items get a 4 px margin on every side in touch mode and none otherwise. The
			// main toolbar uses the bold variant without a margin change.
			var denseMargin = new Padding(AppMode.TouchMode ? 4 : 0);
			var mainToolBarFont = new Font("Tahoma", 6F + 3F * AppMode.CurrentFontScaleFactor, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

			SetFont(MainToolbar.Items, mainToolBarFont);
			SetFont(ViewMenu.DropDownItems, setupFont, denseMargin);
			SetFont(ToolsMenu.DropDownItems, setupFont, denseMargin);
			SetFont(HelpMenu.DropDownItems, setupFont, denseMargin);

			sharePanel.ScaleByFont(setupFont);

         
         // The embedded edition then overrides the top-level items of the three menus with the
         // preset menu's font. Nested sub-items keep setupFont from the calls above.
         if (EmbeddedOptions.IsEmbeddedEdition) {
            for (int i = 0; i < ViewMenu.DropDownItems.Count; i++) {
               ViewMenu.DropDownItems[i].Font = PresetDropDownMenu.Font;
            }
            for (int i = 0; i < ToolsMenu.DropDownItems.Count; i++) {
               ToolsMenu.DropDownItems[i].Font = PresetDropDownMenu.Font;
            }
            for (int i = 0; i < HelpMenu.DropDownItems.Count; i++) {
               HelpMenu.DropDownItems[i].Font = PresetDropDownMenu.Font;
            }
         }



			var touchLeftToolbarFont = new Font("Tahoma", 7F + 2F * AppMode.CurrentFontScaleFactor, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

			SetFont(LeftToolbar.Items, touchLeftToolbarFont);
			// The split bar exists only in touch mode. Each side panel is padded by half the bar's
			// width so the bar does not cover panel content.
			ViewerSplitBar.Visible = AppMode.TouchMode;
			ViewerSplitBar.Collapsed = false;

			ViewerSetupPanelSplitContainer.Panel1.Padding = new Padding(0, 0, AppMode.TouchMode ? ViewerSplitBar.Width / 2 : 0, 0);
			ViewerSetupPanelSplitContainer.Panel2.Padding = new Padding(AppMode.TouchMode ? ViewerSplitBar.Width / 2 : 0, 0, 0, 0);
			ViewerSetupPanelSplitContainer.Panel2Collapsed = false;
			ViewerSetupPanelSplitContainer.SplitterWidth = AppMode.TouchMode ? 1 : 3;

			FontAndLanguageAdjustement();

			MainViewer.TouchMode = AppMode.TouchMode;
			// Crop mode is switched off on every view mode change, so it is not carried across the
			// switch.
			SetCropMode(false);

			// The vertical toolbar reads the state properties and the viewer, so it is refreshed
			// only once both the properties and the business engine exist.
			if (MainProvider.StateMachineProperties != null &&
				BusinessEngine.IsInstanceReady) {
				EnableVerticalToolbar(MainProvider.StateMachineProperties);
			}

			// The form is re-enabled before SetButtons, which receives the state properties even
			// when they are null.
			Enabled = true;
			SetButtons(MainProvider.StateMachineProperties);

			ResumeLayout();
		}

      /// <summary>
      /// Walks the item tree recursively, setting the font and margin on every item at every depth.
      /// </summary>
      private static void SetFont(ToolStripItemCollection items, Font font, Padding margin) {
         foreach (ToolStripItem item in items) {
            item.Font = font;
            item.Margin = margin;

            if (item is ToolStripDropDownItem && ((ToolStripDropDownItem)item).HasDropDownItems) {
               SetFont(((ToolStripDropDownItem)item).DropDownItems, font, margin);
            }
         }
      }

      /// <summary>
      /// Same recursion as the overload above, but item margins are left unchanged.
      /// </summary>
      private static void SetFont(ToolStripItemCollection items, Font font) {
         foreach (ToolStripItem item in items) {
            item.Font = font;

            if (item is ToolStripDropDownItem && ((ToolStripDropDownItem)item).HasDropDownItems) {
               SetFont(((ToolStripDropDownItem)item).DropDownItems, font);
            }
         }
		}

		/// <summary>
		/// Only touch mode with Crop unchecked yields NormalHorizontal. Every non-touch case, and
		/// touch with Crop checked, yields CropVertical.
		/// </summary>
		private ToolMode GetToolModeChange() {
			return (AppMode.TouchMode && !CropButton.Checked) ? ToolMode.NormalHorizontal : ToolMode.CropVertical;
		}

		#endregion

      #region State Machine Event Handling
      /// <summary>
      /// The state machine's synchronizing object is set to this form before any handler is
      /// attached.
      /// </summary>
      private void InitializeStateMachine() {
         BusinessEngine.Instance.StateMachine.SynchronizingObject = this;
         StatemachineSubscribe();
      }

      /// <summary>
      /// Each notification calls Invoke, which blocks the raising thread until the handler has run
      /// on the UI thread. Every call to this method adds another copy of every handler, so it must
      /// run once.
      /// </summary>
      private void StatemachineSubscribe() {
         BusinessEngine.Instance.StateMachine.NotifyEntryEmptyScan += () => Invoke(new Action(OnEntryEmptyScan));
         BusinessEngine.Instance.StateMachine.NotifyEntryPreviewingScan += () => Invoke(new Action(OnEntryPreviewingScan));
         BusinessEngine.Instance.StateMachine.NotifyEntryImportingScan += () => Invoke(new Action(OnEntryImportingScan));
         BusinessEngine.Instance.StateMachine.NotifyEntryAnalysingScan += () => Invoke(new Action(OnEntryAnalysingScan));
         BusinessEngine.Instance.StateMachine.NotifyEntryEditScan += () => Invoke(new Action(OnEntryEditScan));
         BusinessEngine.Instance.StateMachine.NotifyEntryExportingScan += () => Invoke(new Action(OnEntryExportingScan));

         BusinessEngine.Instance.StateMachine.NotifyEntryEmptyFile += () => Invoke(new Action(OnEntryEmptyFile));
         BusinessEngine.Instance.StateMachine.NotifyEntryImportingFile += () => Invoke(new Action(OnEntryImportingFile));
         BusinessEngine.Instance.StateMachine.NotifyEntryAnalysingFile += () => Invoke(new Action(OnEntryAnalysingFile));
         BusinessEngine.Instance.StateMachine.NotifyEntryEditFile += () => Invoke(new Action(OnEntryEditFile));
         BusinessEngine.Instance.StateMachine.NotifyEntryExportingFile += () => Invoke(new Action(OnEntryExportingFile));

         BusinessEngine.Instance.StateMachine.NotifyExitEmptyScan += () => Invoke(new Action(OnExitEmptyScan));
         BusinessEngine.Instance.StateMachine.NotifyExitPreviewingScan += () => Invoke(new Action(OnExitPreviewingScan));
         BusinessEngine.Instance.StateMachine.NotifyExitImportingScan += () => Invoke(new Action(OnExitImportingScan));
         BusinessEngine.Instance.StateMachine.NotifyExitAnalysingScan += () => Invoke(new Action(OnExitAnalysingScan));
         BusinessEngine.Instance.StateMachine.NotifyExitEditScan += () => Invoke(new Action(OnExitEditScan));
         BusinessEngine.Instance.StateMachine.NotifyExitExportingScan += () => Invoke(new Action(OnExitExportingScan));

         BusinessEngine.Instance.StateMachine.NotifyExitEmptyFile += () => Invoke(new Action(OnExitEmptyFile));
         BusinessEngine.Instance.StateMachine.NotifyExitImportingFile += () => Invoke(new Action(OnExitImportingFile));
         BusinessEngine.Instance.StateMachine.NotifyExitAnalysingFile += () => Invoke(new Action(OnExitAnalysingFile));
         BusinessEngine.Instance.StateMachine.NotifyExitEditFile += () => Invoke(new Action(OnExitEditFile));
         BusinessEngine.Instance.StateMachine.NotifyExitExportingFile += () => Invoke(new Action(OnExitExportingFile));
      }
      #endregion

      #region State Handling
      /// <summary>
      /// Leaving scan history mode reloads the task settings for the current mode and clears both
      /// history flags. The viewer is then covered by the snapshot while tools end and the viewer
      /// switches, and uncovered afterwards.
      /// </summary>
      private void OnEntryEmptyScan() {
         if (BusinessEngine.Instance.Session.ScanHistoryMode) {
            TaskSettings.Load(MainProvider.StateMachineProperties.Mode);
            BusinessEngine.Instance.Session.ScanHistoryMode = false;
            BusinessEngine.Instance.Session.SavingHistoryScan = false;
         }
         CreateAndSetImageBuffer(ViewerBorderPanel, bufferPictureBox);
         ToolsEnd();
         // The state is written before OnSwitchToScanViewer runs.
         MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
         OnSwitchToScanViewer();
         ClearImageBuffer(bufferPictureBox);
      }

      private void OnExitEmptyScan() {
         MainProvider.StateMachineProperties.State = GuiStateType.None;
      }

      /// <summary>
      /// If the task has not started, the handler returns at once, and the state keeps the None
      /// written by the preceding exit handler.
      /// </summary>
      private void OnEntryPreviewingScan() {
         if (BusinessEngine.Instance.TaskNotStarted) return;
         ToolsEnd();
         // The high sample zoom is reset to 1 before the preview import begins.
         MainViewer.SampleZoomHigh = 1;
         MainProvider.StateMachineProperties.State = GuiStateType.ScanImporting;
      }

      private void OnExitPreviewingScan() {
         MainProvider.StateMachineProperties.State = GuiStateType.None;
      }

      private void OnEntryAnalysingScan() {
         MainProvider.StateMachineProperties.State = GuiStateType.ScanAnalyzing;
      }

      private void OnExitAnalysingScan() {
         MainProvider.StateMachineProperties.State = GuiStateType.None;
      }

      /// <summary>
      /// While a history scan is being saved, entering edit only reloads the task settings. The
      /// snapshot, tool setup and timer handling are all skipped.
      /// </summary>
      private void OnEntryEditScan() {
         if (BusinessEngine.Instance.Session.SavingHistoryScan) {
            TaskSettings.Load(MainProvider.StateMachineProperties.Mode);
            return;
         }
         CreateAndSetImageBuffer(ViewerBorderPanel, bufferPictureBox);
         MainProvider.StateMachineProperties.State = GuiStateType.ScanEdit;
         // The crop tool mode is forced before the viewer switch. The paper-frame tool is added
         // only if it is not already defined, so re-entering edit does not add a second one.
         MainViewer.ToolImage.Mode = ToolMode.CropVertical;
         OnSwitchToScanViewer();
         if (!ToolDefined(Tool.PaperFrame)) {
            ToolBegin(Tool.PaperFrame);
         }
         ClearImageBuffer(bufferPictureBox);
         // History mode stops here, so continuous scanning is never restarted for a history scan.
         if (BusinessEngine.Instance.Session.ScanHistoryMode) return;
         // Batch scanning enables the timer only when the Batch button is checked, Rd scanning
         // always enables it, and any other method leaves the timer as it was.
         switch (continouosScanningMethod) {
            case ContinouosScanningMethodType.BatchScanning :
               ContinuousScanningTimer.Enabled = BatchButton.Checked;
               break;
            case ContinouosScanningMethodType.RdScanning :
               ContinuousScanningTimer.Enabled = true;
               break;
            default :
               break;
         }         
      }
      #endregion
      #endregion
   }
}
