/*
 * Translates the GUI state flags of a PropertyCollection into the form's control enablement,
 * visibility, viewer area, cursors and zoom toolbar look. SetButtons and SetViewers read flags
 * such as ActionImporting, ActionExporting, ScanAnalyzing and ActionEditing, and SetButtons
 * finishes through EnableVerticalToolbar, which drives EnableZoomButtons and lazily loads zoom
 * images. InitializeStateMachine makes the form the state machine's synchronizing object and
 * subscribes lambdas that marshal each entry or exit notification through Invoke to handlers
 * writing MainProvider.StateMachineProperties.State. SetViewMode rescales fonts, heights and split
 * layout for touch or normal mode and then reapplies SetButtons. On shutdown the usage statistics
 * are stopped and, when old enough and consented, the CUS file is renamed and handed to a
 * submitter process.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

using GalretiaLog;
using Galretia.Errors;
using JalreTix;
using IxroRo;
using IxnoRel.Features;
using IxnoRel.Settings;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ScanHistoryManagement;
using TELSALIA.Logic.OS;

namespace Nextimage
{  
    public partial class NextimageForm : Form
    {        
        /// <summary>
        /// Applies enablement and visibility of the main toolbar, setup panel, mode buttons and
        /// action panel from the state flags, then refreshes the vertical zoom toolbar and
        /// multipage controls unless an analysis is running.
        /// </summary>
        public void SetButtons(Nextimage.Helpers.PropertyCollection props)
        {
            // SetViewMode passes MainProvider.StateMachineProperties, which may be null, so a null
            // collection leaves every control as it was.
            if (props == null) return;

            // Controls are locked while any of importing, exporting or scan analyzing is set; for
            // example State = ViewerImport | ActionImporting gives enabled = false.
            bool enabled = ((!props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionImporting)
                                    && !props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionExporting))
                                    && !props.State.HasFlag(Nextimage.Helpers.GuiStateType.ScanAnalyzing));
            SetupPanel.Enabled = enabled;
            PresetDropDownMenu.DropDownEnable = enabled;
            // Inverse of the panel enablement, so critical setup controls are disabled exactly
            // when the panel is.
            SetupPanel.DisableCriticalControls = !enabled;
            PresetDownEnabled();

            foreach (ToolStripItem toolbarItem in MainToolbar.Items)
            {
                // RdMenu, Undo, Redo, the message button and the history button are skipped, so
                // their enablement is kept as set elsewhere during imports and exports.
                if (!ReferenceEquals(toolbarItem, RdMenu) && !ReferenceEquals(toolbarItem, UndoButton) 
                    && !ReferenceEquals(toolbarItem, RedoButton) && !ReferenceEquals(toolbarItem, messageButton) 
                    && !ReferenceEquals(toolbarItem, historyButton))
                    toolbarItem.Enabled = enabled;
            }

            // In TWAIN mode the three mode selector buttons and their three separators are hidden.
            if (Twain.Enabled)
            {
                FileModeButton.Visible = false;
                CopyModeButton.Visible = false;
                ScanModeButton.Visible = false;

                LeftModeSelectorToolStripSeparator.Visible = false;
                RightModeSelectorToolStripSeparator.Visible = false;
                ModeSelectorFileToolStripSeparator.Visible = false;
            }
            else
                FileModeButton.Enabled = !ProductInformation.UseFreeEditionUI();
            
            // True while the viewer is editing an image or is empty; it gates the copy and file
            // mode buttons and the Open menu item.
            bool editingOrEmpty = props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionEditing) ||
                                                     props.State.HasFlag(Nextimage.Helpers.GuiStateType.ViewerEmpty);

            CopyModeButton.Enabled = (editingOrEmpty && ProductInformation.AllowCopyTask());
            FileModeButton.Enabled = (editingOrEmpty && ProductInformation.AllowFileTask());
            // Open stays disabled while a multipage file is being exported, even in an editing or
            // empty state.
            OpenMenuItem.Enabled = editingOrEmpty && ExportingMultipageFile == false;

            // The free panel's view model is only refreshed while that panel is shown.
            if (freePanel.Visible)
                freePanel.ViewModel.UpdateButtons(editingOrEmpty, ExportingMultipageFile);

			this.ActionPanelHandler.EnableButtons(ExportingMultipageFile);
            // The history button's enablement is recomputed from its current visibility.
            HistoryButtonEnable(historyButton.Visible);

            // During ActionAnalyzing the steps above still apply, but the vertical toolbar and
            // multipage controls keep their previous state.
            if (props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionAnalyzing))
                return;

            EnableVerticalToolbar(props);
            UpdateMultipageControls(props);
        }

        public event MediaButtonEnabledEventHandler MediaButtonsChanged;
        /// <summary>
        /// Computes whether scan and media buttons may be used, raises MediaButtonsChanged with
        /// that value and returns it; true only when editing or empty, no multipage save is running
        /// and unattachedTwain is false, so editingOrEmpty = true with a save in progress gives
        /// false.
        /// </summary>
        internal bool EnableScanAndMediaButtons(bool editingOrEmpty, bool multipageSaveInProgress)
        {
            bool state = editingOrEmpty && multipageSaveInProgress == false && this.unattachedTwain == false;
            MediaButtonsChanged?.Invoke(this, state);

            return state;
        }

        /// <summary>
        /// Chooses between viewer and logo, clears the viewer at the start of an import or export,
        /// resets the zoom text when no image is loaded and refreshes title and status; props is
        /// dereferenced at once, so it must not be null.
        /// </summary>
        public void SetViewers(Nextimage.Helpers.PropertyCollection props)
        {
            if (props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionAnalyzing))
                return;

            // The viewer is cleared when an import begins while the import or export viewer is
            // showing, or when an export begins in scan mode, so the old image is not shown during
            // the operation.
            if ((props.State.HasFlag(Nextimage.Helpers.GuiStateType.ViewerImport) ||
                  props.State.HasFlag(Nextimage.Helpers.GuiStateType.ViewerExport)) &&
                    props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionImporting))
                    viewerWrapper.Clear();
            else if (props.State.HasFlag(Nextimage.Helpers.GuiStateType.Scan) &&
                    props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionExporting))
                    viewerWrapper.Clear();

            // In file mode with no image available the zoom field reads zero followed by the
            // localized percent text.
            if (!MainProvider.ImageAvailable && props.State.HasFlag(Nextimage.Helpers.GuiStateType.File))
                ZoomText.Text = string.Format("0 {0}", Nextimage.Properties.Resources.Percent);

            // The viewer is shown only for the import or export viewer flags; every other state
            // shows the logo.
            bool showViewer = props.State.HasFlag(Nextimage.Helpers.GuiStateType.ViewerImport) || props.State.HasFlag(Nextimage.Helpers.GuiStateType.ViewerExport);

            // The visibility change is marshalled to the UI thread when this is called from
            // another thread; Invoke waits until it has run.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => UpdateViewerArea(showViewer)));
            }
            else
            {
                UpdateViewerArea(showViewer);
            }

            if (props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionAnalyzing) == false)
            {
                SetTitleAndStatus();
            }

            // The setup panel is told it has an image only in the ActionEditing state.
            SetupPanel.ViewerHasImage = props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionEditing);

        }

        // Helper method to update the viewer area
        private void UpdateViewerArea(bool showViewer)
        {
            // Exactly one of the viewer host and the logo picture is visible afterwards; Select
            // moves focus to the viewer when it is shown.
            if (showViewer)
            {
                ViewerHost.Visible = true;
                ViewerHost.Select();
                LogoPictureBox.Visible = false;
            }
            else
            {
                LogoPictureBox.Visible = true;
                ViewerHost.Visible = false;
            }
            UpdateUserRegistrationLabel();
        }

        /// <summary>
        /// Makes the vertical zoom toolbar visible, sets its enablement and margins, and loads
        /// button images on first use.
        /// </summary>
        private void EnableVerticalToolbar(Nextimage.Helpers.PropertyCollection props)
        {
            if (props == null) return;
            // uncheckAll is true here, so the measure button is always unchecked when the toolbar
            // is refreshed.
            EnableZoomButtons(props, true);

            // Images are assigned only once, detected by the zoom-all button still having no
            // image.
            if (ZoomAllButton.Image == null)
                InitializeZoomButtons();

            ZoomText.Visible = true;
            ZoomAllButton.Visible = true;
            ZoomAreaButton.Visible = true;
            ZoomInButton.Visible = true;
            ZoomOutButton.Visible = true;
            Zoom100PercentButton.Visible = true; 
            // Measure is hidden in the free edition UI and crop is shown only in touch mode; the
            // other zoom controls are always visible.
            ZoomMeasureButton.Visible = !IxnoRel.Features.ProductInformation.UseFreeEditionUI(); 
            ZoomCropButton.Visible = AppMode.TouchMode;

            SetZoomToolbarMargins();
        }

        private void InitializeZoomButtons()
        {
            // Each button gets an active image and an "_off" image, presumably used when disabled.
            ZoomAllButton.SetImages(Nextimage.Properties.Resources.zoom_all, Nextimage.Properties.Resources.zoom_all_off);     
            ZoomAreaButton.SetImages(Nextimage.Properties.Resources.zoom_area, Nextimage.Properties.Resources.zoom_area_off); 
            ZoomInButton.SetImages(Nextimage.Properties.Resources.zoom_in, Nextimage.Properties.Resources.zoom_in_off);         
            ZoomOutButton.SetImages(Nextimage.Properties.Resources.zoom_out, Nextimage.Properties.Resources.zoom_out_off);       
            Zoom100PercentButton.SetImages(Nextimage.Properties.Resources.zoom_100, Nextimage.Properties.Resources.zoom_100_off); 
            ZoomCropButton.SetImages(Nextimage.Properties.Resources.zoom_crop, Nextimage.Properties.Resources.zoom_crop_off);     
            ZoomMeasureButton.SetImages(Nextimage.Properties.Resources.zoom_measure, Nextimage.Properties.Resources.zoom_measure_off); 
        }

        /// <summary>
        /// Gives every zoom button 20 pixels of bottom spacing and moves crop and measure to the
        /// right-aligned end of the toolbar.
        /// </summary>
        private void SetZoomToolbarMargins()
        {
            Padding padding = new Padding(0, 0, 0, 20);
            ZoomAllButton.Margin = padding;
            ZoomAreaButton.Margin = padding;
            ZoomInButton.Margin = padding;
            ZoomOutButton.Margin = padding;
            Zoom100PercentButton.Margin = padding;
            ZoomCropButton.Margin = padding;
            ZoomMeasureButton.Margin = padding;

            ZoomCropButton.Alignment = ToolStripItemAlignment.Right;
            ZoomMeasureButton.Alignment = ToolStripItemAlignment.Right;
        }

        private void EnableZoomButtons(Nextimage.Helpers.PropertyCollection props, bool uncheckAll)
        {
            // Zoom controls work only while editing with the viewer visible, in either the import
            // viewer or file mode.
            bool enabled = (props.State.HasFlag(Nextimage.Helpers.GuiStateType.ViewerImport) ||
                props.State.HasFlag(Nextimage.Helpers.GuiStateType.File)) &&
                props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionEditing) &&
                    this.Viewer.IsVisible;

            ZoomText.Enabled = enabled;
            ZoomAllButton.Enabled = enabled;
            Zoom100PercentButton.Enabled = enabled;

            // Zoom in and zoom area stop at the viewer's maximum and zoom out stops at its
            // minimum; for example, at Zoom == ZoomMaximum zoom in and area are disabled while
            // zoom out stays enabled if Zoom exceeds ZoomMinimum.
            ZoomAreaButton.Enabled = enabled && this.Viewer.Zoom < this.Viewer.ZoomMaximum;
            // The area tool is unchecked on every refresh, unlike measure, which is unchecked only
            // when uncheckAll is true.
            ZoomAreaButton.Checked = false;
            ZoomInButton.Enabled = enabled && this.Viewer.Zoom < this.Viewer.ZoomMaximum;
            ZoomOutButton.Enabled = enabled && this.Viewer.Zoom > this.Viewer.ZoomMinimum;

            // Crop can be enabled only in touch mode, matching its visibility rule.
            ZoomCropButton.Enabled = enabled && AppMode.TouchMode;

            if (uncheckAll)
                ZoomMeasureButton.Checked = false; 
            ZoomMeasureButton.Enabled = enabled;
        }

        /// <summary>
        /// Covers a control with a static picture of its current on-screen pixels, placed over it
        /// in form coordinates and brought to the front; HideSnapshot removes the cover again.
        /// </summary>
        private void CreateAndShowSnapshot(Control control, PictureBox snapshot)
        {
            // The client rectangle is converted to screen coordinates for the screen capture, then
            // its corner is converted back to this form's client coordinates for placement.
            Rectangle rect = control.RectangleToScreen(control.ClientRectangle);
            snapshot.Location = this.PointToClient(new Point(rect.X, rect.Y));
            snapshot.Size = control.Size;
            snapshot.Image = GraphicsHelper.GetImage(rect);
            snapshot.Visible = true;
            snapshot.BringToFront();
        }

        private static void HideSnapshot(PictureBox snapshot)
        {
            snapshot.Visible = false;
        }

        /// <summary>
        /// Over the stop button a null collection is passed, which skips the busy branches and
        /// restores default cursors.
        /// </summary>
        public void SetCursor(bool overStopButton)
        {
            SetCursor(overStopButton ? null : MainProvider.StateMachineProperties);
        }

        /// <summary>
        /// Nothing changes when the viewer has no tools object.
        /// </summary>
        public void SetCursor(Nextimage.Helpers.PropertyCollection props)
        {
            //Here we handle the cursors of the Viewers which varies by the operations being processed 

            if (this.Viewer.Tools != null)
            {
                if (props != null)
                    if (props.State.HasFlag(Nextimage.Helpers.GuiStateType.ViewerExport) || props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionExporting))
                {
                    // Exporting shows the wait cursor on the whole form and forces the viewer's
                    // busy cursor.
                    this.Cursor = Cursors.WaitCursor;
                    this.Viewer.Tools.Cursors.ForcedCursor = TELSALIA.GUI.Viewer.Helpers.ViewerCursorType.Busy;
                    return;
                }

                //The trick with cursors for the importing state is that while you can move the mouse over image
                //and reset the zoom of the image, on the Setup panel and its toolbar the cursor remains the default
                if (props != null && props.State.HasFlag(Nextimage.Helpers.GuiStateType.ActionImporting))
                {
                    this.Cursor = Cursors.AppStarting;//default is Cursors.WaitCursor
                    // ForcedCursor None keeps the viewer usable for moving and zooming during an
                    // import, while the form shows AppStarting.
                    this.Viewer.Tools.Cursors.ForcedCursor = TELSALIA.GUI.Viewer.Helpers.ViewerCursorType.None;
                    return; 
                }

                // In any other state, including null properties, the form cursor returns to
                // default and the viewer's forced cursor is cleared.
                this.Cursor = Cursors.Default;
                this.Viewer.Tools.Cursors.ForcedCursor = null;
            }
        }

        /// <summary>
        /// Stops usage statistics if running; when the data is at least seven days old and
        /// participation is enabled, renames CUS.xml to a unique name and starts SubmitCus.exe on
        /// it.
        /// </summary>
        private void StopUsageStatisticsAndLaunchDaemon()
        {
            try
            {
                if (UsageStatistics.IsRunning)
                {
                    // Close activity
                    int dataDays = UsageStatistics.GetDataAge();
                    // The data age is read before Stop is called.
                    UsageStatistics.Stop();

                    // Check data age
                    if (dataDays < 7)
                        return;

                    // Check consent
                    if (UsageStatisticsConfiguration.Participation != CusParticipation.Enabled)
                        return;

                    // Move CUS file so it doesn't get overwritten by a possibly relaunch of NEXTImage
                    string cusDefaultPath = Path.Combine(usageStatisticsOutputPath, "CUS.xml");
                    // The target name joins the product, a UTC timestamp to the second and the CUS
                    // GUID, so a later run writing CUS.xml cannot overwrite the file being
                    // submitted.
                    string cusTargetPath = Path.Combine(usageStatisticsOutputPath, VelnoTia.VelnoTiaModule.Nextimage.Product
                        + "_" + DateTime.UtcNow.ToString("yyyy-MM-dd_HH.mm.ss")
                        + "_" + UsageStatisticsConfiguration.CusGuid.ToString()
                        + "_CUS.xml");

                    // An existing file with the target name is deleted first, because File.Move
                    // fails when the destination exists.
                    if (File.Exists(cusTargetPath))
                        File.Delete(cusTargetPath);

                    // No default file means nothing to submit.
                    if (!File.Exists(cusDefaultPath))
                        return;

                    File.Move(cusDefaultPath, cusTargetPath);
                    // Submission is launched only when the renamed file is actually found at the
                    // target path.
                    if (!File.Exists(cusTargetPath))
                        return;

                    // The path is quoted so a folder with spaces reaches the submitter as one
                    // argument; the process runs hidden with no window.
                    ProcessStartInfo submitProcessInfo = new ProcessStartInfo(Path.Combine(Application.StartupPath, "SubmitCus.exe"))
                    {
                        Arguments = "\"" + cusTargetPath + "\"",
                        UseShellExecute = false,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true,
                    };
                    Process.Start(submitProcessInfo);
                }
            }
            catch (Exception ex)
            {
                // Any failure in stopping, moving or launching is logged with message and stack
                // trace and not rethrown, so shutdown continues.
                Log.WriteLine(Log.Level.ERROR, ex.Message + "\r\n   " +
                    "Stacktrace:" + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Rebuilds fonts, sizes and layout for the current touch or normal mode; the form is
        /// disabled and layout suspended while controls are rescaled, and re-enabled before
        /// SetButtons recomputes enablement.
        /// </summary>
        private void SetViewMode()
        {
            this.Enabled = false;
            this.SuspendLayout();
            TouchModeToolStripMenuItem.Checked = AppMode.TouchMode;
            TouchModeToolStripMenuItem.Enabled = IxnoRel.Features.ProductInformation.AllowTouch();

            // Touch mode uses TouchFontScaleFactor, otherwise the factor is 1.
            AppMode.CurrentFontScaleFactor = AppMode.TouchMode ? AppMode.TouchFontScaleFactor : 1f;
            // Touch mode switches input to the on-screen keyboard's culture; normal mode restores
            // the system default input language.
            if (AppMode.TouchMode)
                Helper.SetCurrentInputLanguage(KeyboardSingleton.KeyboardCulture);
            else
                InputLanguage.CurrentInputLanguage = InputLanguage.DefaultInputLanguage;

            // Size is 6 + 3 × factor points, so 9 pt at factor 1.
            Font fontStatusStrip = new Font("Tahoma", 6 + 3 * AppMode.CurrentFontScaleFactor, FontStyle.Regular, GraphicsUnit.Point, 0);
            BottomStatusStrip.Font = fontStatusStrip;

            SetupPanelLayoutPanel.SuspendLayout();
            // Update fonts
            PresetDropDownMenu.ScaleFont(fontStatusStrip.FontFamily);
            // Touch mode widens the preset drop-down buttons from 30 to 51 pixels; scroll buttons
            // are set to overlap only in normal mode.
            PresetDropDownMenu.DropDownButtonSize = AppMode.TouchMode ? new Size(51, 32) : new Size(30, 32);
            if (!AppMode.TouchMode)
                PresetDropDownMenu.ScrollButtonsOverlap = true;
            UpdatePresetDropDownMenu();

            // InitalizingUI is true only while the setup panel rescales its fonts.
            AppMode.InitalizingUI = true;
            SetupPanel.ScaleFont(fontStatusStrip.FontFamily);
            AppMode.InitalizingUI = false;
            SetupPanelLayoutPanel.ResumeLayout();

            // On Touch mode, all ToolStripButtons need to be a little higher
            MainToolbar.Height = 40 + AppMode.FontScaledValue(10);
            ScanModeButton.Height = MainToolbar.Height;
            CopyModeButton.Height = MainToolbar.Height;
            FileModeButton.Height = MainToolbar.Height;

            // The close button is shown in full-screen or touch mode.
            CloseButton.Visible = FullScreenToolStripMenuItem.Checked || AppMode.TouchMode;
            CloseButton.Image = Nextimage.Properties.Resources.close1;

            // Update MainToolbar and menus with the right font size
            Padding topMargin = new Padding(AppMode.TouchMode ? 4 : 0);
            // Same size formula as the status strip, but bold.
            Font fontToolbar = new Font("Tahoma", 6 + 3 * AppMode.CurrentFontScaleFactor, FontStyle.Bold, GraphicsUnit.Point, 0);
            SetFont(MainToolbar.Items, fontToolbar);
            SetFont(ViewMenu.DropDownItems, fontStatusStrip, topMargin);
            SetFont(ToolsMenu.DropDownItems, fontStatusStrip, topMargin);
            SetFont(HelpMenu.DropDownItems, fontStatusStrip, topMargin);

            //Japanese font is uppercase so kind of hard to read when the scale is small, so we need to manually enlarge the size.
            if (SystemOptions.IsEmbeddedEdition)
            {
                for (int i = 0; i < ViewMenu.DropDownItems.Count; i++)
                    ViewMenu.DropDownItems[i].Font = PresetDropDownMenu.Font;

                for (int i = 0; i < ToolsMenu.DropDownItems.Count; i++)
                    ToolsMenu.DropDownItems[i].Font = PresetDropDownMenu.Font;

                for (int i = 0; i < HelpMenu.DropDownItems.Count; i++)
                    HelpMenu.DropDownItems[i].Font = PresetDropDownMenu.Font;
            }

            // Update LefToolbar with the right font size
            Font fontLeftToolbar = new Font("Tahoma", 7 + 2 * AppMode.CurrentFontScaleFactor, FontStyle.Regular, GraphicsUnit.Point, 0);
            SetFont(LeftToolbar.Items, fontLeftToolbar);

            ViewerSplitBar.Visible = AppMode.TouchMode;
            ViewerSplitBar.Collapsed = false;
            // In touch mode each side of the split container is padded by half the split bar width
            // so the bar sits between the panels.
            ViewerSetupPanelSplitContainer.Panel1.Padding = new Padding(0, 0, AppMode.TouchMode ? ViewerSplitBar.Width / 2 : 0, 0);
            ViewerSetupPanelSplitContainer.Panel2.Padding = new Padding(AppMode.TouchMode ? ViewerSplitBar.Width / 2 : 0, 0, 0, 0);
            ViewerSetupPanelSplitContainer.Panel2Collapsed = false;
            // The splitter is 1 pixel wide in touch mode and 3 pixels otherwise.
            ViewerSetupPanelSplitContainer.SplitterWidth = AppMode.TouchMode ? 1 : 3;

            FontAndLanguageAdjustement();

            // The vertical toolbar is refreshed only once the properties exist and the business
            // engine is ready.
            if (MainProvider.StateMachineProperties != null && IxnoRel.StateMachine.BusinessEngine.IsInstanceReady)
                EnableVerticalToolbar(MainProvider.StateMachineProperties);

            this.Enabled = true;

            this.SetButtons(MainProvider.StateMachineProperties);
            this.ResumeLayout();
        }

        /// <summary>
        /// Sets font and margin on each item, recursing into every drop-down submenu.
        /// </summary>
        private static void SetFont(ToolStripItemCollection items, Font font, Padding margin)
        {
            foreach (ToolStripItem item in items)
            {
                item.Font = font;
                item.Margin = margin;
                var dropDown = item as ToolStripDropDownItem;
                if (dropDown != null && dropDown.HasDropDownItems)
                    SetFont(dropDown.DropDownItems, font, margin);
            }
        }

        /// <summary>
        /// Same recursion as the overload above, but item margins are left unchanged.
        /// </summary>
        private static void SetFont(ToolStripItemCollection items, Font font)
        {
            foreach (ToolStripItem item in items)
            {
                item.Font = font;
                var dropDown = item as ToolStripDropDownItem;
                if (dropDown != null && dropDown.HasDropDownItems)
                    SetFont(dropDown.DropDownItems, font);
            }
        }

        /// <summary>
        /// The form becomes the state machine's synchronizing object, then handlers are attached,
        /// then CheckSubscriptions runs, so the check sees the handlers that were just added.
        /// </summary>
        private void InitializeStateMachine()
        {
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.SynchronizingObject = this;
            StatemachineSubscribe();
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.CheckSubscriptions();
        }

        private void StatemachineSubscribe()
        {
            // Each notification calls Invoke, so the handler runs on the UI thread and the raising
            // thread waits until it finishes.
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryEmptyScan += () => { this.Invoke(new Action(OnEntryEmptyScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryPreviewingScan += () => { this.Invoke(new Action(OnEntryPreviewingScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryImportingScan += () => { this.Invoke(new Action(OnEntryImportingScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryAnalysingScan += () => { this.Invoke(new Action(OnEntryAnalysingScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryEditScan += () => { this.Invoke(new Action(OnEntryEditScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryExportingScan += () => { this.Invoke(new Action(OnEntryExportingScan)); };
            
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryEmptyFile += () => { this.Invoke(new Action(OnEntryEmptyFile)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryImportingFile += () => { this.Invoke(new Action(OnEntryImportingFile)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryAnalysingFile += () => { this.Invoke(new Action(OnEntryAnalysingFile)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryEditFile += () => { this.Invoke(new Action(OnEntryEditFile)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryExportingFile += () => { this.Invoke(new Action(OnEntryExportingFile)); };

            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitEmptyScan += () => { this.Invoke(new Action(OnExitEmptyScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitPreviewingScan += () => { this.Invoke(new Action(OnExitPreviewingScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitImportingScan += () => { this.Invoke(new Action(OnExitImportingScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitAnalysingScan += () => { this.Invoke(new Action(OnExitAnalysingScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitEditScan += () => { this.Invoke(new Action(OnExitEditScan)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitExportingScan += () => { this.Invoke(new Action(OnExitExportingScan)); };

            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitEmptyFile += () => { this.Invoke(new Action(OnExitEmptyFile)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitImportingFile += () => { this.Invoke(new Action(OnExitImportingFile)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitAnalysingFile += () => { this.Invoke(new Action(OnExitAnalysingFile)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitEditFile += () => { this.Invoke(new Action(OnExitEditFile)); };
            IxnoRel.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitExportingFile += () => { this.Invoke(new Action(OnExitExportingFile)); };
        }

        /// <summary>
        /// If a history item was active, task settings are reloaded for the current mode and TWAIN
        /// flag and both history flags are cleared before the GUI enters ScanEmpty.
        /// </summary>
        private void OnEntryEmptyScan()
        {
            GalretiaGeneralOperations genOp = BusinessEngine.Instance.GeneralOperations;
            if (genOp.History.Active)
            {
                Nextimage.Helpers.TaskSettings.Load(MainProvider.StateMachineProperties.Mode, this.Twain.Enabled);
                genOp.History.Active = false;
                genOp.History.Saving = false;
            } 

            this.Viewer.Tools.ResetToolModes();
            MainProvider.StateMachineProperties.State = Nextimage.Helpers.GuiStateType.ScanEmpty;
            UpdateViewerState(Nextimage.Helpers.GuiStateType.ScanEmpty);
        }

        private void OnExitEmptyScan()
        {
            // Each exit handler resets the GUI state to None until the next entry handler sets it.
            MainProvider.StateMachineProperties.State = Nextimage.Helpers.GuiStateType.None;
        }

        private void OnEntryPreviewingScan()
        {
            // After a multipage empty scan result the preview entry leaves tools, sampling and
            // state unchanged.
            if(BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.MultipageEmptyScan)
                return;
            this.Viewer.Tools.ResetToolModes();
            // Previewing uses a sampling factor of 1; editing raises it to 3.
            this.Viewer.SamplingFactorQuality = 1f;
            MainProvider.StateMachineProperties.State = Nextimage.Helpers.GuiStateType.ScanImporting;
        }

        private void OnExitPreviewingScan()
        {            
            MainProvider.StateMachineProperties.State = Nextimage.Helpers.GuiStateType.None;            
        }

        private void OnEntryAnalysingScan()
        {
            MainProvider.StateMachineProperties.State = Nextimage.Helpers.GuiStateType.ScanAnalyzing;
        }

        private void OnExitAnalysingScan()
        {
            MainProvider.StateMachineProperties.State = Nextimage.Helpers.GuiStateType.None;
        }

        /// <summary>
        /// Updates scan history, then either reloads settings while history is being saved or sets
        /// up the edit state and re-enables continuous scanning.
        /// </summary>
        private void OnEntryEditScan()
        {
            BusinessEngine engine = BusinessEngine.Instance;

            // Update the ScanHistory
            ScanHistoryManager.Update();
            if (engine.GeneralOperations.History.Saving)
            {
                // While history is being saved, only task settings are reloaded and the GUI state
                // is not switched to ScanEdit.
                Nextimage.Helpers.TaskSettings.Load(MainProvider.StateMachineProperties.Mode, this.Twain.Enabled);
                return;
            }

            // Update the ActionPanel
            this.ActionPanelHandler.ActionPanelViewModel.ShowButtons(this.ActionPanelHandler.ActionMode.Value);

            MainProvider.StateMachineProperties.State = Nextimage.Helpers.GuiStateType.ScanEdit;
            UpdateViewerState(Nextimage.Helpers.GuiStateType.ScanEdit);
            this.Viewer.SamplingFactorQuality = 3f;
            this.Viewer.UpdateData(false, false);

            // When a history item is active, continuous scanning is left as it was.
            if (engine.GeneralOperations.History.Active)
                return;

            // Re-initialize continuous scanning
            switch (ContinuousScanning.Method)
            {
                case Nextimage.Helpers.ContinuousScanning.MethodType.Batch:
                    // Batch scanning continues only when batch mode is both on and visible in the
                    // action panel.
                    ContinuousScanning.Enabled = this.ActionPanelHandler.BatchMode.Value && this.ActionPanelHandler.BatchMode.IsVisible;
                    break;
                case Nextimage.Helpers.ContinuousScanning.MethodType.RD:
                    // RD always re-enables continuous scanning; any other method leaves Enabled
                    // unchanged.
                    ContinuousScanning.Enabled = true;
                    break;
            }
        }
    }
}
