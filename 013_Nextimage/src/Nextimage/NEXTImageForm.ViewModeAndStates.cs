/*
 * Drives the form's display from the business engine's state machine and from the current view
 * mode. InitializeStateMachine attaches an entry and an exit handler for each scan and file state.
 * Each handler runs on the UI thread through Invoke and writes a GuiStateType into
 * MainProvider.StateMachineProperties. The zoom toolbar, SetCursor, fileState, importState,
 * dataSize and finalResolution then read that shared state, and most exit handlers reset it to
 * None before the next entry handler sets a new one. SetViewMode rebuilds fonts, sizes and layout
 * for touch or normal mode, and a shutdown helper stops usage statistics and may hand the
 * collected file to an external sender.
 */
using JalreTix;
using IxroRo.Setup;
using Helpers = Nextimage.Helpers;
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using IxnoRel.Features;
using System.Diagnostics;
using IxnoRel.Primitives;
using System;
using System.IO;

namespace Nextimage
{
    public partial class NEXTImageForm : Form
    {
        /// <summary>
        /// Shows the zoom toolbar and sets each button's enabled state from props; null props
        /// leaves the toolbar untouched. The measure button is hidden in the free edition, and the
        /// crop button is visible only in touch mode.
        /// </summary>
        private void EnableVerticalToolbar(Helpers.PropertyCollection props)
        {
            if (props == null) return;

            // Passing true means the measure button's checked state is cleared as well as the
            // area-zoom button's.
            EnableZoomButtons(props, true);

            // Button images are loaded on the first call only; an image-less ZoomAllButton is
            // taken as the sign that none of the seven buttons has images yet.
            if (ZoomAllButton.Image == null)
                InitializeZoomButtons();

            ZoomText.Visible = true;
            ZoomAllButton.Visible = true;
            ZoomAreaButton.Visible = true;
            ZoomInButton.Visible = true;
            ZoomOutButton.Visible = true;
            Zoom100PercentButton.Visible = true;
            ZoomMeasureButton.Visible = !ProductInformation.IsFreeEdition;
            ZoomCropButton.Visible = AppMode.TouchMode;
            SetZoomToolbarMargins();
        }

        /// <summary>
        /// Gives each of the seven zoom buttons its pair of images from the resources, the second
        /// of each pair being the matching _off variant.
        /// </summary>
        private void InitializeZoomButtons()
        {
            ZoomAllButton.SetImages(
                Properties.Resources.zoom_all,
                Properties.Resources.zoom_all_off);

            ZoomAreaButton.SetImages(
                Properties.Resources.zoom_area,
                Properties.Resources.zoom_area_off);

            ZoomInButton.SetImages(
                Properties.Resources.zoom_in,
                Properties.Resources.zoom_in_off);

            ZoomOutButton.SetImages(
                Properties.Resources.zoom_out,
                Properties.Resources.zoom_out_off);

            Zoom100PercentButton.SetImages(
                Properties.Resources.zoom_100,
                Properties.Resources.zoom_100_off);

            ZoomCropButton.SetImages(
                Properties.Resources.zoom_crop,
                Properties.Resources.zoom_crop_off);

            ZoomMeasureButton.SetImages(
                Properties.Resources.zoom_measure,
                Properties.Resources.zoom_measure_off);
        }

        /// <summary>
        /// Gives every zoom button a 20-pixel bottom margin and moves the crop and measure buttons
        /// to the far end of the strip with right alignment.
        /// </summary>
        private void SetZoomToolbarMargins()
        {
            var margin = new Padding(0, 0, 0, 20);
            ZoomAllButton.Margin = margin;
            ZoomAreaButton.Margin = margin;
            ZoomInButton.Margin = margin;
            ZoomOutButton.Margin = margin;
            Zoom100PercentButton.Margin = margin;
            ZoomCropButton.Margin = margin;
            ZoomMeasureButton.Margin = margin;

            ZoomCropButton.Alignment = ToolStripItemAlignment.Right;
            ZoomMeasureButton.Alignment = ToolStripItemAlignment.Right;
        }

        /// <summary>
        /// Enables the zoom controls only when the state has the ViewerImport or File flag, also
        /// has ActionEditing, and the viewer is visible. Zoom-in and area-zoom are further blocked
        /// once Viewer.Zoom reaches ZoomMaximum, and zoom-out once it reaches ZoomMinimum. For
        /// example, at the maximum zoom, zoom-in and area-zoom are disabled while zoom-out, fit-all
        /// and 100% stay enabled.
        /// </summary>
        private void EnableZoomButtons(Helpers.PropertyCollection props, bool uncheckAll)
        {
            bool enabled = (props.State.HasFlag(Helpers.GuiStateType.ViewerImport) ||
                            props.State.HasFlag(Helpers.GuiStateType.File)) &&
                            props.State.HasFlag(Helpers.GuiStateType.ActionEditing) &&
                            Viewer.IsVisible;

            ZoomText.Enabled = enabled;
            ZoomAllButton.Enabled = enabled;
            Zoom100PercentButton.Enabled = enabled;

            ZoomAreaButton.Enabled = enabled && Viewer.Zoom < Viewer.ZoomMaximum;
            // Area-zoom is unchecked on every call, unlike the measure button, which is unchecked
            // only when uncheckAll is true.
            ZoomAreaButton.Checked = false;

            ZoomInButton.Enabled = enabled && Viewer.Zoom < Viewer.ZoomMaximum;
            ZoomOutButton.Enabled = enabled && Viewer.Zoom > Viewer.ZoomMinimum;
            // Crop is enabled only in touch mode, matching its visibility rule in
            // EnableVerticalToolbar.
            ZoomCropButton.Enabled = enabled && AppMode.TouchMode;

            if (uncheckAll) ZoomMeasureButton.Checked = false;
            ZoomMeasureButton.Enabled = enabled;
        }

        /// <summary>
        /// Covers control with a still picture. It takes the control's client area in screen
        /// coordinates, moves bufferBox to that corner, fills the box with the image
        /// GraphicsHelper.GetImage returns for the rectangle, and brings it in front. HideSnapshot
        /// takes the cover away by hiding the box; the image stays assigned to it.
        /// </summary>
        private void CreateAndShowSnapshot(Control control, PictureBox bufferBox)
        {
            var controlRectangle = control.RectangleToScreen(control.ClientRectangle);
            // The location is converted to this form's client coordinates, which lines up only if
            // bufferBox sits directly on the form.
            bufferBox.Location = PointToClient(new Point(controlRectangle.X, controlRectangle.Y));
            bufferBox.Size = control.Size;
            bufferBox.Image = GraphicsHelper.GetImage(controlRectangle);
            bufferBox.Visible = true;
            bufferBox.BringToFront();
        }

        private static void HideSnapshot(PictureBox bufferBox)
        {
            bufferBox.Visible = false;
        }

        /// <summary>
        /// Passing true sends null props to the other overload, which falls through to the default
        /// cursor and clears the viewer's forced cursor; false uses the current state-machine
        /// properties.
        /// </summary>
        public void SetCursor(bool overStopButton)
        {
            SetCursor(overStopButton ? null : MainProvider.StateMachineProperties);
        }

        /// <summary>
        /// Picks the form cursor and the viewer's forced cursor from the state flags, checked in
        /// order. Either export flag wins and gives a wait cursor with the EditExport viewer
        /// cursor. ActionImporting comes next and gives AppStarting with an arrow. Anything else,
        /// null props included, restores the default cursor and removes the forced one.
        /// </summary>
        public void SetCursor(Helpers.PropertyCollection props)
        {
            if (props != null && (
                props.State.HasFlag(Helpers.GuiStateType.ViewerExport) ||
                props.State.HasFlag(Helpers.GuiStateType.ActionExporting)))
            {
                Cursor = Cursors.WaitCursor;
                Viewer.Tools.Cursors.ForcedCursor = TELSALIA.GUI.Viewer.CursorType.EditExport;
                return;
            }

            if (props != null && props.State.HasFlag(Helpers.GuiStateType.ActionImporting))
            {
                Cursor = Cursors.AppStarting;
                Viewer.Tools.Cursors.ForcedCursor = TELSALIA.GUI.Viewer.CursorType.Arrow;
                return;
            }

            Cursor = Cursors.Default;
            Viewer.Tools.Cursors.ForcedCursor = null;
        }

        /// <summary>
        /// Stops usage-statistics collection when it is running. If the data is old enough and
        /// participation is Yes, it renames the collected CUS.xml to a unique name and starts
        /// SubmitCus.exe on it in the background. Every exception is caught and logged, so a
        /// failure here never reaches the caller.
        /// </summary>
        private void StopUsageStatisticsAndLaunchDaemon()
        {
            try
            {
                if (!UsageStatistics.IsRunning) return;

                // The age is read while collection is still running; Stop is then called whether
                // or not anything will be sent.
                var age = UsageStatistics.GetDataAge();
                UsageStatistics.Stop();

                // With an age below 7 or any participation other than Yes, collection has stopped
                // but nothing is sent.
                if (age < 7 ||
                    UsageStatisticsConfiguration.Participation != CusParticipation.Yes)
                    return;

                // The new name joins the product, a UTC timestamp and the statistics GUID, giving
                // for example P_<date>_14.05.09_<guid>_CUS.xml for product P at 14:05:09. The time
                // uses dots because colons are not allowed in Windows file names.
                var cusDefaultPath = Path.Combine(usageStatisticsOutputPath, "CUS.xml");
                var fileToSend = Path.Combine(
                    usageStatisticsOutputPath,
                    $"{VelnoTia.VelnoTiaModule.NextImage.Product}_" +
                    $"{DateTime.UtcNow.ToString("yyyy-MM-dd_HH.mm.ss")}_" +
                    $"{UsageStatisticsConfiguration.CusGuid}_CUS.xml");

                // A leftover file of the same name is deleted first because File.Move throws when
                // the destination already exists.
                if (File.Exists(fileToSend)) File.Delete(fileToSend);
                // Without a collected file there is nothing to send, and the method returns
                // quietly.
                if (!File.Exists(cusDefaultPath)) return;

                File.Move(cusDefaultPath, fileToSend);
                // The sender is launched only once the renamed file is confirmed present.
                if (!File.Exists(fileToSend)) return;

                // The sender runs hidden, with no shell and no console window, and the process is
                // not awaited. Its path argument is quoted so that spaces in the output folder do
                // not split it.
                Process.Start(new ProcessStartInfo(
                    Path.Combine(Application.StartupPath, "SubmitCus.exe"))
                {
                    Arguments = $"\"{fileToSend}\"",
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                });
            }
            catch (Exception exception)
            {
                // Both the message and the stack trace go to the log at error level; nothing is
                // rethrown.
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Error,
                    $"{exception.Message}\r\n   Stacktrace:\r\n{exception.StackTrace}");
            }
        }

        /// <summary>
        /// Reapplies the UI for the current AppMode. Touch mode sets the font scale factor to
        /// TouchFontScaleFactor, otherwise it is 1, and every font and size below derives from it.
        /// The form stays disabled and its layout suspended throughout, so half-applied changes can
        /// neither be clicked nor laid out; both are restored at the end.
        /// </summary>
        private void SetViewMode()
        {
            Enabled = false;

            SuspendLayout();

            // The touch-mode menu item mirrors the mode but can be toggled only when copy-edition
            // features are allowed.
            TouchModeToolStripMenuItem.Checked = AppMode.TouchMode;
            TouchModeToolStripMenuItem.Enabled = MainHelper.AllowCopyEditionFeatures;
            AppMode.CurrentFontScaleFactor = AppMode.TouchMode ?
                AppMode.TouchFontScaleFactor : 1F;

            // Touch mode switches input to KeyboardSingleton's keyboard culture; normal mode
            // returns to the system's default input language.
            if (AppMode.TouchMode)
                Helper.SetCurrentInputLanguage(KeyboardSingleton.KeyboardCulture);
            else
                InputLanguage.CurrentInputLanguage = InputLanguage.DefaultInputLanguage;

            // The base size is 6 + 3 × scale points: 9 pt at scale 1, and 12 pt at a scale of 2.
            var font = new Font("Tahoma", 6F + 3F * AppMode.CurrentFontScaleFactor,
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            BottomStatusStrip.Font = font;

            SetupPanelLayoutPanel.SuspendLayout();
            ControlHelper.ScaleFont(PresetDropDownMenu, font.FontFamily);
            // Touch mode widens the drop-down button from 30 to 51 pixels, keeping the height at
            // 32.
            PresetDropDownMenu.DropDownButtonSize = AppMode.TouchMode ?
                new Size(51, 32) : new Size(30, 32);
            // ScrollButtonsOverlap is set only outside touch mode; this method never clears it
            // when touch mode is on.
            if (AppMode.TouchMode == false) PresetDropDownMenu.ScrollButtonsOverlap = true;
            UpdatePresetDropDownMenu();

            // InitalizingUI is true only while the setup panel's fonts are scaled, which marks
            // that span for any code that reads the flag.
            AppMode.InitalizingUI = true;
            ControlHelper.ScaleFont(SetupPanel, font.FontFamily);
            AppMode.InitalizingUI = false;
            SetupPanelLayoutPanel.ResumeLayout();

            // The toolbar height is 40 plus FontScaledValue(10), and the four mode buttons are
            // then matched to it.
            MainToolbar.Height = 40 +
                AppMode.FontScaledValue(10);

            ScanModeButton.Height = MainToolbar.Height;
            CopyModeButton.Height = MainToolbar.Height;
            FileModeButton.Height = MainToolbar.Height;
            ShareModeButton.Height = MainToolbar.Height;

            // The close button is shown in full-screen mode or touch mode.
            CloseButton.Visible = FullScreenToolStripMenuItem.Checked || AppMode.TouchMode;
            CloseButton.Image = Properties.Resources.close1;

            // Touch mode adds a 4-pixel margin on all sides of every menu item. The mode tabs on
            // the main toolbar get only the bold font and keep their margins, because the
            // two-argument SetFont leaves margins alone.
            var margin = new Padding(AppMode.TouchMode ? 4 : 0);
            var modeTabFont = new Font("Tahoma", 6F + 3F * AppMode.CurrentFontScaleFactor,
                FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            SetFont(MainToolbar.Items, modeTabFont);
            SetFont(ViewMenu.DropDownItems, font, margin);
            SetFont(ToolsMenu.DropDownItems, font, margin);
            SetFont(HelpMenu.DropDownItems, font, margin);
            sharePanel.ScaleByFont(font);

            // The embedded edition replaces the fonts just set on the top-level menu items with
            // the preset menu's font; deeper nested items keep the font from SetFont.
            if (Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition)
            {
                for (var i = 0; i < ViewMenu.DropDownItems.Count; ++i)
                    ViewMenu.DropDownItems[i].Font = PresetDropDownMenu.Font;

                for (var i = 0; i < ToolsMenu.DropDownItems.Count; ++i)
                    ToolsMenu.DropDownItems[i].Font = PresetDropDownMenu.Font;

                for (var i = 0; i < HelpMenu.DropDownItems.Count; ++i)
                    HelpMenu.DropDownItems[i].Font = PresetDropDownMenu.Font;
            }

            // The left toolbar uses 7 + 2 × scale. That gives the same 9 pt at scale 1 but grows
            // more slowly, for example 11 pt instead of 12 at scale 2.
            font = new Font("Tahoma", 7F + 2F * AppMode.CurrentFontScaleFactor,
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SetFont(LeftToolbar.Items, font);

            // The split bar is visible only in touch mode. Each panel is padded by half the bar's
            // width on the side facing the splitter, so a 20-pixel bar gives 10 pixels on each
            // side, and the splitter narrows from 3 to 1.
            ViewerSplitBar.Visible = AppMode.TouchMode;
            ViewerSplitBar.Collapsed = false;
            ViewerSetupPanelSplitContainer.Panel1.Padding =
                new Padding(0, 0, AppMode.TouchMode ? ViewerSplitBar.Width / 2 : 0, 0);
            ViewerSetupPanelSplitContainer.Panel2.Padding =
                new Padding(AppMode.TouchMode ? ViewerSplitBar.Width / 2 : 0, 0, 0, 0);
            ViewerSetupPanelSplitContainer.Panel2Collapsed = false;
            ViewerSetupPanelSplitContainer.SplitterWidth = AppMode.TouchMode ? 1 : 3;

            FontAndLanguageAdjustement();

            // Skipped until state properties exist and the business engine reports it is ready.
            if (MainProvider.StateMachineProperties != null &&
                BusinessEngine.IsInstanceReady)
                EnableVerticalToolbar(MainProvider.StateMachineProperties);

            Enabled = true;
            SetButtons(MainProvider.StateMachineProperties);

            ResumeLayout();
        }

        /// <summary>
        /// Applies the font and margin to every item and, by recursion, to nested drop-down items
        /// at any depth.
        /// </summary>
        private static void SetFont(ToolStripItemCollection items, Font font, Padding margin)
        {
            foreach (ToolStripItem item in items)
            {
                var ddi = item as ToolStripDropDownItem;
                item.Font = font;
                item.Margin = margin;
                if (ddi != null && ddi.HasDropDownItems)
                    SetFont(ddi.DropDownItems, font, margin);
            }
        }

        /// <summary>
        /// Uses the same recursion as the overload above but leaves margins untouched.
        /// </summary>
        private static void SetFont(ToolStripItemCollection items, Font font)
        {
            foreach (ToolStripItem item in items)
            {
                var ddi = item as ToolStripDropDownItem;
                item.Font = font;
                if (ddi != null && ddi.HasDropDownItems)
                    SetFont(ddi.DropDownItems, font);
            }
        }

        /// <summary>
        /// Sets the form as the state machine's SynchronizingObject, attaches all handlers, then
        /// calls CheckSubscriptions once they are in place. Call this once: each call adds another
        /// full set of handlers.
        /// </summary>
        private void InitializeStateMachine()
        {
            BusinessEngine.Instance.StateMachine.SynchronizingObject = this;
            StatemachineSubscribe();
            BusinessEngine.Instance.StateMachine.CheckSubscriptions();
        }

        /// <summary>
        /// Each of the eleven entry and eleven exit notifications is wired to the handler of the
        /// same name through Control.Invoke. Invoke blocks the notifying thread until that handler
        /// has finished on the form's UI thread.
        /// </summary>
        private void StatemachineSubscribe()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryEmptyScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryEmptyScan)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryPreviewingScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryPreviewingScan)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryImportingScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryImportingScan)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryAnalysingScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryAnalysingScan)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryEditScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryEditScan)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryExportingScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryExportingScan)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryEmptyFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryEmptyFile)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryImportingFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryImportingFile)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryAnalysingFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryAnalysingFile)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryEditFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryEditFile)); });
            BusinessEngine.Instance.StateMachine.NotifyEntryExportingFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnEntryExportingFile)); });

            BusinessEngine.Instance.StateMachine.NotifyExitEmptyScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitEmptyScan)); });
            BusinessEngine.Instance.StateMachine.NotifyExitPreviewingScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitPreviewingScan)); });
            BusinessEngine.Instance.StateMachine.NotifyExitImportingScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitImportingScan)); });
            BusinessEngine.Instance.StateMachine.NotifyExitAnalysingScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitAnalysingScan)); });
            BusinessEngine.Instance.StateMachine.NotifyExitEditScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitEditScan)); });
            BusinessEngine.Instance.StateMachine.NotifyExitExportingScan +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitExportingScan)); });
            BusinessEngine.Instance.StateMachine.NotifyExitEmptyFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitEmptyFile)); });
            BusinessEngine.Instance.StateMachine.NotifyExitImportingFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitImportingFile)); });
            BusinessEngine.Instance.StateMachine.NotifyExitAnalysingFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitAnalysingFile)); });
            BusinessEngine.Instance.StateMachine.NotifyExitEditFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitEditFile)); });
            BusinessEngine.Instance.StateMachine.NotifyExitExportingFile +=
                new StateMachine.StateChangeHandler(delegate
                { Invoke(new Action(OnExitExportingFile)); });
        }

        /// <summary>
        /// When history mode is active, entering this state first reloads the task settings for the
        /// current mode and ends history mode, clearing both Active and Saving. The tools are then
        /// reset and ScanEmpty is published.
        /// </summary>
        private void OnEntryEmptyScan()
        {
            var gen = BusinessEngine.Instance.GeneralOperations;
            if (gen.History.Active)
            {
                Helpers.TaskSettings.Load(
                    MainProvider.StateMachineProperties.Mode,
                    Twain.Enabled);
                gen.History.Active = false;
                gen.History.Saving = false;
            }

            Viewer.Tools.ResetToolModes();
            // The shared state is set before UpdateViewerState, so anything that reads the
            // properties during the update already sees ScanEmpty.
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.ScanEmpty;
            UpdateViewerState(Helpers.GuiStateType.ScanEmpty);
        }

        private void OnExitEmptyScan()
        {
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
        }

        /// <summary>
        /// After a hardware error this handler does nothing, leaving the tools and the shared state
        /// as they were.
        /// </summary>
        private void OnEntryPreviewingScan()
        {
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult ==
                TaskResultType.HardwareError)
                return;

            Viewer.Tools.ResetToolModes();
            Viewer.SamplingFactorQuality = 1F;
            // Previewing publishes ScanImporting, the same state as a real import, but it neither
            // signals Twain nor starts the viewer timer.
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.ScanImporting;
        }

        private void OnExitPreviewingScan()
        {
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
        }

        private void OnEntryAnalysingScan()
        {
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.ScanAnalyzing;
        }

        private void OnExitAnalysingScan()
        {
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
        }

        /// <summary>
        /// History.Save runs first. If Saving is still set afterwards, only the task settings are
        /// reloaded and ScanEdit is not published. Otherwise the state becomes ScanEdit, the viewer
        /// switches to sampling quality 3 and refreshes source information, and outside history
        /// mode continuous scanning is re-evaluated.
        /// </summary>
        private void OnEntryEditScan()
        {
            var engine = BusinessEngine.Instance;
            engine.GeneralOperations.History.Save();

            if (engine.GeneralOperations.History.Saving)
            {
                Helpers.TaskSettings.Load(MainProvider.StateMachineProperties.Mode,
                    Twain.Enabled);
                return;
            }

            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.ScanEdit;
            UpdateViewerState(Helpers.GuiStateType.ScanEdit);

            Viewer.SamplingFactorQuality = 3f;
            Viewer.UpdateData(TELSALIA.GUI.Viewer.MemoryViewer.UpdateMethodFlags.SourceInformation);

            if (engine.GeneralOperations.History.Active)
                return;

            // Batch needs the batch option both on and visible, RD needs it only visible, and any
            // other method leaves Enabled unchanged.
            switch (ContinuousScanning.Method)
            {
                case Helpers.ContinuousScanning.MethodType.Batch:
                    ContinuousScanning.Enabled = ActionPanelHandler.BatchMode.Value &&
                        ActionPanelHandler.BatchMode.IsVisible;
                    break;

                case Helpers.ContinuousScanning.MethodType.RD:
                    ContinuousScanning.Enabled = ActionPanelHandler.BatchMode.IsVisible;
                    break;
            }
        }

        /// <summary>
        /// While history is active the state is kept and only the buttons are refreshed; otherwise
        /// the color picker tool is switched off and the state cleared.
        /// </summary>
        private void OnExitEditScan()
        {
            if (BusinessEngine.Instance.GeneralOperations.History.Active)
            {
                SetButtons(MainProvider.StateMachineProperties);
                return;
            }

            Viewer.Tools.SetToolMode(Viewer.Tools.ColorPicker, TELSALIA.GUI.Viewer.Tools.ToolModeType.None);
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
        }

        /// <summary>
        /// A hardware error skips the whole entry. Otherwise Twain is signalled, ScanImporting is
        /// published and the viewer timer is started, which OnExitImportingScan stops.
        /// </summary>
        private void OnEntryImportingScan()
        {
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult ==
                TaskResultType.HardwareError)
                return;

            Viewer.Tools.ResetToolModes();
            Twain.SignalImport();
            Viewer.SamplingFactorQuality = 1F;
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.ScanImporting;
            ViewerTimerStart();
        }

        /// <summary>
        /// Marks the automatic scan as done, clears the state, then updates the paper frame before
        /// zooming to it.
        /// </summary>
        private void OnExitImportingScan()
        {
            ViewerTimerStop();
            Twain.AutoScanDone = true;
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
            UpdatePaperFrame();
            ZoomToFrame();
            UpdateCloseMultipageButton();
        }

        /// <summary>
        /// After a hardware error nothing changes; otherwise the viewer drops to sampling quality 1
        /// and ScanExporting is published before the viewers' rotation and mirroring are set.
        /// </summary>
        private void OnEntryExportingScan()
        {
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult ==
                TaskResultType.HardwareError)
                return;

            Viewer.SamplingFactorQuality = 1F;
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.ScanExporting;
            SetViewersRotationAndMirror();
        }

        private void OnExitExportingScan()
        {
            ViewerTimerStop();
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
            UpdateCloseMultipageButton();
        }

        private void OnEntryEmptyFile()
        {
            Viewer.Tools.ResetToolModes();
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.FileEmpty;
            UpdateViewerState(Helpers.GuiStateType.FileEmpty);
        }

        private void OnExitEmptyFile()
        {
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
        }

        private void OnEntryImportingFile()
        {
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult ==
                TaskResultType.HardwareError)
                return;

            Viewer.Tools.ResetToolModes();
            Viewer.SamplingFactorQuality = 1F;
            // While the file loads, the zoom text reads 0 followed by the Percent resource string.
            ZoomText.Text = string.Format("0 {0}", Nextimage.Properties.Resources.Percent);
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.FileImporting;
            ViewerTimerStart();
        }

        /// <summary>
        /// A freshly imported file counts as unchanged, so FileChangedSinceLoaded is cleared before
        /// the frame is updated and zoomed.
        /// </summary>
        private void OnExitImportingFile()
        {
            ViewerTimerStop();
            SetupPanel.FileChangedSinceLoaded = false;
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
            UpdatePaperFrame();
            ZoomToFrame();
        }

        /// <summary>
        /// Only file analysis sets Busy, and the exit handler clears it again; scan analysis does
        /// not touch it.
        /// </summary>
        private void OnEntryAnalysingFile()
        {
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.FileAnalyzing;
            Busy = true;
        }

        private void OnExitAnalysingFile()
        {
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
            Busy = false;
        }

        /// <summary>
        /// Mirrors OnEntryEditScan without the history check or the continuous-scanning step.
        /// </summary>
        private void OnEntryEditFile()
        {
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.FileEdit;
            UpdateViewerState(Helpers.GuiStateType.FileEdit);

            Viewer.SamplingFactorQuality = 3f;
            Viewer.UpdateData(TELSALIA.GUI.Viewer.MemoryViewer.UpdateMethodFlags.SourceInformation);
        }

        private void OnExitEditFile()
        {
            Viewer.Tools.SetToolMode(Viewer.Tools.ColorPicker, TELSALIA.GUI.Viewer.Tools.ToolModeType.None);
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
        }

        /// <summary>
        /// After a hardware error nothing changes; otherwise FileExporting is published and the
        /// viewers' rotation and mirroring are set, as for a scan export.
        /// </summary>
        private void OnEntryExportingFile()
        {
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult ==
                TaskResultType.HardwareError)
                return;

            Viewer.SamplingFactorQuality = 1F;
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.FileExporting;
            SetViewersRotationAndMirror();
        }

        private void OnExitExportingFile()
        {
            ViewerTimerStop();
            MainProvider.StateMachineProperties.State = Helpers.GuiStateType.None;
        }

        /// <summary>
        /// True when the shared state carries the File flag; dataSize and finalResolution use it to
        /// choose between file and scan operations.
        /// </summary>
        private bool fileState
        { get { return MainProvider.StateMachineProperties.State.HasFlag(Helpers.GuiStateType.File); } }

        /// <summary>
        /// True when the shared state carries the ViewerImport flag.
        /// </summary>
        private bool importState
        { get { return MainProvider.StateMachineProperties.State.HasFlag(Helpers.GuiStateType.ViewerImport); } }

        /// <summary>
        /// Reads from file operations in a file state and from scan operations otherwise, including
        /// when the state is None.
        /// </summary>
        private Size dataSize
        {
            get
            {
                return fileState ?
                    BusinessEngine.Instance.FileOperations.DataSize :
                    BusinessEngine.Instance.ScanOperations.DataSize;
            }
        }

        /// <summary>
        /// In a file state the resolution comes from the file reader; otherwise it is the Value of
        /// the scanner's resolution setting.
        /// </summary>
        private int finalResolution
        {
            get
            {
                return fileState ?
                    BusinessEngine.Instance.FileOperations.FileReaderInterface.Resolution :
                    BusinessEngine.Instance.ScanOperations.ScannerSettings.Resolution.Value;
            }
        }
    }
}
