using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using CtxLog;
using Galretia.Cloud;
using IxnoRel.TaskEngine;
using IxnoRel.StateMachine;
using IxnoRel.Settings.Group;
using IxnoRel.Features;

namespace NEXTImage
{
    /// <summary>
    /// Class for implementing the NEXTImage form
    /// </summary>
    public partial class NEXTImageForm : Form
    {
        /// <summary>
        /// Set the form title according to source, destination and update the input and output source/destination status according to the current state.
        /// </summary>
        public void SetTitleAndStatus()
        {
            // Set the form title
            String titleText = " " + VelnoTia.VelnoTiaModule.NextImage.Name.Trim();
            // Starts with a space so the status label text has the same leading gap as the title
            // text.
            String statusText = " ";

            // Update app indicators
            String currentStatus = CurrentInputStatus;

            // if image available
            if (!string.IsNullOrEmpty(currentStatus))
            {
                // according to source mode
                titleText += "  -  " + currentStatus.Trim();
                statusText += currentStatus.Trim();

                // The output part is appended only when an input status exists, so the title never
                // shows an arrow without a source in front of it.
                currentStatus = CurrentOutputStatus;
                if (!string.IsNullOrEmpty(currentStatus))
                {
                    titleText += "  -->  " + currentStatus.Trim();
                    statusText += "  -->  " + currentStatus.Trim();
                }
            }


            // The title always starts with the product name; input and output are appended only
            // when present.
            this.Text = titleText;

            if (TrayNotifyIcon.Visible)
            {
                String traytitle;
                // In TWAIN mode the tray text names the scanner in use, so several TWAIN sessions
                // can be told apart; otherwise only the product name is shown.
                if (TwainArgument != TwainArgumentType.TwainNone)
                {
                    traytitle = VelnoTia.VelnoTiaModule.NextImage.Name.Trim() + " TWAIN ";
                    traytitle += " - ";
                    if (!string.IsNullOrEmpty(BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value))
                        traytitle += BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value.Trim();
                    // Tray tooltip text is capped at 63 characters; longer titles are cut to 60
                    // and given "..." so the result is exactly 63 characters.
                    if (traytitle.Length > 63)
                        traytitle = traytitle.Substring(0, 60) + "...";
                    TrayNotifyIcon.Text = traytitle;
                }
                else
                {
                    traytitle = VelnoTia.VelnoTiaModule.NextImage.Name.Trim();
                    TrayNotifyIcon.Text = traytitle;
                }
            }

            InputToolStripStatusLabel.Text = statusText;
        }

        /// <summary>
        /// Load a file.
        /// </summary>
        /// <param name="fileName">The filename of the file to load.</param>
        /// <returns>True if file was loaded and not multi page, false of not.</returns>
        public bool LoadFile(string fileName)
        {
            CtxFileOperations fileOperations = BusinessEngine.Instance.FileOperations;
            if (String.IsNullOrEmpty(fileName))
                return false;
            // Assigning CurrentFile is the load attempt; the reader leaves the old name in place
            // when the file could not be opened, which the next check relies on.
            fileOperations.FileReaderInterface.CurrentFile = fileName;
            // if file has not been loaded: failure
            if (fileOperations.FileReaderInterface.CurrentFile != fileName)
                return false;
            // if not already in file mode
            if (!MainProvider.StateMachineProperties.IsFileMode)
                FileModeButton_Click(null, null);

            // A multipage file does not load directly: the page picker is shown, and the return
            // value is false even on success, so callers must not treat false as a load error
            // here.
            if (fileOperations.FileReaderInterface.IsMultipageFile)
            {
                // The controller must hold the file before LoadMultipageFile, because the dialog
                // reads its pages from the controller.
                BusinessEngine.Instance.MultipageController.SetMultipageFile(fileOperations.FileReaderInterface.CurrentFile);
                LoadMultipageFile(true);

                // Buttons are refreshed after the dialog because the dialog may have queued a page
                // load that changes the state.
                SetButtons(MainProvider.StateMachineProperties);

                return false;
            }

            // not a multipage file
            BusinessEngine.Instance.MultipageController.SetMultipageFile(null);
            // Clearing the multipage file first makes the multipage controls hide when the buttons
            // are refreshed for a single-page file.
            SetButtons(MainProvider.StateMachineProperties);
            // trigger load within state machine
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Load);
            // no errors happened
            return true;
        }

        /// <summary>
        /// Show the Multipage Dialog and load the selected page if any.
        /// </summary>
        /// <param name="isNewMultipageFile">True if for a new multipage file, false if for an already opened multipage file.</param>
        public void LoadMultipageFile(bool isNewMultipageFile)
        {
            // Declared outside the try so the page chosen in the dialog is still available after
            // the dialog is disposed.
            IxnoRel.StateMachine.Multipage.MultipagePageInfo page = null;
            try
            {
                // For a file already open, the current view is captured as the thumbnail of the
                // active page before the dialog shows the page list.
                if (!isNewMultipageFile) // we must save out the thumbnail of the currently selected page, becuase it changed and that is okay
                    UpdateMultipageThumbnailFromViewer();

                // show the dialog
                using (Dialogs.MultipageDialog md = new Dialogs.MultipageDialog(BusinessEngine.Instance.MultipageController, isNewMultipageFile))
                {
                    md.ShowDialog(this);
                    // see if the user selected a page
                    page = md.PageSelected;
                    // Returning inside the using block still disposes the dialog.
                    if (page == null) // no specific page was selected, so we do nothing
                        return;

                }
            }
            catch (Exception ex)
            {
                // Any failure while capturing the thumbnail or showing the dialog is logged and
                // the page change is abandoned; the current page stays loaded.
                Log.WriteLine(Log.Level.err, "Failed while showing the multipage dialog:" + ex.Message);
                return;
            }

            // Picking the page already shown in an open file needs no reload; for a new file the
            // first load must always happen.
            if (page.OriginalPageNumber == BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent &&
                isNewMultipageFile == false)
            {
                // not required at all
                return;
            }

            // see if we should save the configuration for the current page
            if (!isNewMultipageFile)
            {
                // The unsaved-changes flag is copied before the preset is saved, so the page keeps
                // its modified mark after switching away.
                BusinessEngine.Instance.MultipageController.ActivePage.HasUnsavedChanges = BusinessEngine.Instance.FileOperations.ParameterChangedSinceLastSave;
                BusinessEngine.Instance.MultipageController.SavePresetForCurrentPage(MainProvider.Presets);
            }

            // proceed to load the requested file page
            DoLoadMultipagePage(page, isNewMultipageFile);
        }

        /// <summary>
        /// Created on first use and reused for every later thumbnail capture.
        /// </summary>
        public CtxThumbnailCompLib.CtxThumbnail MultipageThumbnail
        {
            get
            {
                if (multipageThumbnail == null)
                {
                    multipageThumbnail = new CtxThumbnailCompLib.CtxThumbnailClass();
                }

                return multipageThumbnail;
            }
        }

        /// <summary>
        /// Builds a 24-bit bitmap of the given image rectangle with the current alignment, fixed
        /// rotation and mirroring applied, so the thumbnail matches what the viewer shows.
        /// </summary>
        Bitmap CreateBitmapFromDataManager(CtxThumbnailCompLib.CtxThumbnail theThumbnail, Rectangle rect)
        {
            // convert the rectangle to account for rotation
            rect = MainHelper.PixelRectToRotatedPixelRect(rect, false);
            // The rectangle is first mapped from view pixels into unrotated image pixels, then
            // flipped if the image is mirrored, because the thumbnail reads the unrotated file
            // data.
            rect = MainHelper.InvertRectangleLocationIfRotatedAndInverted(rect, MainViewer.ImageFullSize);

            // The data manager and provider are attached only for the capture and removed right
            // after, so the thumbnail object holds no file data between calls.
            theThumbnail.SetDataManager(BusinessEngine.Instance.GetFileDataManager());
            theThumbnail.SetImageDataProvider(BusinessEngine.Instance.GetFileImageDataProvider(ImageDataProvider.Provider4));
            // Align plus fixed rotation, in degrees, converted to radians; for example 90 + 2
            // degrees gives 92 * PI / 180, about 1.606 radians.
            double degreesToRotate = Math.PI * (Convert.ToDouble(MainProvider.ParamsAdjustCurrent.Align.Value) + Convert.ToDouble(MainProvider.ParamsAdjustCurrent.FixedRotation.Value)) / 180.0;
            bool invertImage = MainProvider.ParamsAdjustCurrent.Mirror.Value;
            // With a mirrored image the rotation runs the other way, so the angle is negated.
            if (invertImage)
                degreesToRotate = -degreesToRotate;

            theThumbnail.CreateThumbnailFromWindow(rect.Left, rect.Top, rect.Width, rect.Height, degreesToRotate);
            theThumbnail.RemoveImageDataProvider();
            theThumbnail.RemoveDataManager();

            // convert the data to bitmap
            int thumbnailWidth = unchecked((int)theThumbnail.width);
            int thumbnailHeight = unchecked((int)theThumbnail.height);
            Bitmap thumbnailBMP = new Bitmap(thumbnailWidth, thumbnailHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            for (int y = 0; y < thumbnailHeight; y++)
                for (int x = 0; x < thumbnailWidth; x++)
                {
                    // Channels are read as 0, 1, 2 and passed to FromArgb in reverse order, so
                    // channel 2 becomes red.
                    int red = theThumbnail.get_Pixel(x, y, 0);
                    int green = theThumbnail.get_Pixel(x, y, 1);
                    int blue = theThumbnail.get_Pixel(x, y, 2);

                    // Mirroring is applied here by writing each column at width - x - 1; for width
                    // 700, column 0 goes to column 699.
                    thumbnailBMP.SetPixel(invertImage ? thumbnailWidth - x - 1 : x, y, Color.FromArgb(blue, green, red));
                }

            return thumbnailBMP;
        }

        void UpdateMultipageThumbnailFromViewer()
        {
            // when creating a thumbnail from the current view, at the ABBYY controls level the center of the rectangle
            // is not at the center of the viewer, but at the center of the asprect ratio in which the viewer fits the
            // image (excluding skew angle taken into account separately at the thumbnail generation function). Thus the 
            // thumbnail will not match the visible portion for large skew angles.

            // NOTE: We use the ImageAreaShown as a replacement for the visible rectangle, because veraVisViewer returns
            // the wrong visible rectangle in no-selection, zoom smaller than 100% counter-rotation cases.
            Rectangle region = MainViewer.PaperFrame == null ? MainViewer.ImageAreaShown : MainViewer.PaperFrame.Position;
            // The region is in rotated view pixels and must be turned back into image pixels
            // before capture.
            Rectangle imageRect = MainHelper.RotatedPixelRectToPixelRect(region, true); // need to invert, not invert rotation was already accounted for
            // 700 x 700 is an upper bound; the thumbnail keeps the aspect ratio of the region, so
            // one side may come out smaller.
            Size thumbnailSize = new Size(700, 700); // NOTE: this size will be constrained to the relationship of the width and height in the region passed in
            MultipageThumbnail.SetThumbnailSize(thumbnailSize.Width, thumbnailSize.Height);

            Bitmap bmp = CreateBitmapFromDataManager(MultipageThumbnail, imageRect); // region is already in pixels

            // tell the thumbnail to the controller
            BusinessEngine.Instance.MultipageController.SetThumbnailBitmap(bmp);
        }

        /// <summary>
        /// Starts loading a page by setting the reader's page number and queuing a Load event; the
        /// page preset is applied only once the state machine leaves file importing.
        /// </summary>
        static void DoLoadMultipagePage(IxnoRel.StateMachine.Multipage.MultipagePageInfo pageInfo, bool isNewMultipageFile)
        {
            if (pageInfo == null)
                return;

            // DestinationSettings will always load out of the start presets
            BusinessEngine.Instance.FileOperations.DestinationSettings.SetParametersLoadFile(isNewMultipageFile);

            // handler to rebuild state for the new page
            StateMachine.StateChangeHandler handler = null;
            // The handler removes itself on its first call, so each page load applies its preset
            // exactly once and handlers do not pile up over page changes.
            handler = new StateMachine.StateChangeHandler(() =>
            {
                // remove handler
                BusinessEngine.Instance.StateMachine.NotifyExitImportingFile -= handler;
                // load in the preset for the page (this does not set the current file page)
                BusinessEngine.Instance.MultipageController.LoadPresetForNewPage(MainProvider.Presets, pageInfo);
            });

            // The handler is attached before the Load event is queued, so the exit notification of
            // this load cannot be missed.
            BusinessEngine.Instance.StateMachine.NotifyExitImportingFile += handler;

            // set the original page number to the desired one
            BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent = pageInfo.OriginalPageNumber;
            // queue a load event
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Load);
        }

        /// <summary>
        /// Update the mode buttons (Scan/Copy/File), according to the current state.
        /// </summary>
        /// <param name="props">a PropertyCollection representing the current state</param>
        public void SetModeButtons(NEXTImage.Helpers.PropertyCollection props)
        {
            // Each mode button reflects its own flag; only one is expected to be set at a time.
            if (props == null) return;

            ScanModeButton.Checked = props.IsScanMode;
            CopyModeButton.Checked = props.IsCopyMode;
            FileModeButton.Checked = props.IsFileMode;
            ShareModeButton.Checked = props.IsShareMode;
        }

        bool IsBatchAllowed
        {
            get
            {
                // Batch needs a ready engine, no TWAIN session, provider support, and a
                // non-freeware edition.
                return BusinessEngine.IsInstanceReady &&
                    // cannot batch from TWAIN interface
                    TwainArgument == TwainArgumentType.TwainNone &&
                    MainProvider.CanBatch &&
                    ProductInformation.Edition != ProductInformation.EditionEnum.Freeware;
            }
        }

        /// <summary>
        /// Update the visibility of the action buttons (Preview/Save/Print/any other), according to the current state.
        /// </summary>
        /// <param name="props">a PropertyCollection representing the current state</param>
        public void SetActionButtonsVisible(NEXTImage.Helpers.PropertyCollection props)
        {
            if (props == null) return;
            // when this method is called, assume we do not know the state

            bool softwareMediaButtons = MediaButtonHandler.AreSoftwareMediaButtonsRequired;

            // Sets which bottom toolbar buttons exist for the mode; enabling is done separately in
            // SetButtons.
            switch (props.Mode)
            {
                case IxnoRel.Settings.TaskTab.Visible.Copy:
                    BatchButton.Visible = IsBatchAllowed;
                    PreviewButton.Visible = true;
                    ScanButton.Visible = true;
                    SaveButton.Visible = false;
                    PrintButton.Visible = true;
                    OpenButton.Visible = false;
                    MediaButton.Visible = softwareMediaButtons;
                    break;

                case IxnoRel.Settings.TaskTab.Visible.Scanner:
                    BatchButton.Visible = false;
                    PreviewButton.Visible = true;
                    ScanButton.Visible = true;
                    SaveButton.Visible = true;
                    PrintButton.Visible = false;
                    OpenButton.Visible = false;
                    MediaButton.Visible = softwareMediaButtons;
                    break;

                case IxnoRel.Settings.TaskTab.Visible.Share:
                    BatchButton.Visible = false;
                    PreviewButton.Visible = false;
                    ScanButton.Visible = false;
                    SaveButton.Visible = true;
                    PrintButton.Visible = true;
                    OpenButton.Visible = true;
                    MediaButton.Visible = false;
                    break;

                // An unknown or not yet loaded mode falls through to the File layout, which shows
                // the widest set of buttons.
                default: // we assume the mode is still not yet configured/loaded, so we show all buttons in worst case scenario (scan-copy-file)
                case IxnoRel.Settings.TaskTab.Visible.File:
                    BatchButton.Visible = IsBatchAllowed;
                    // In File mode, Preview is shown only under TWAIN or when the file destination
                    // sends to mail.
                    PreviewButton.Visible = TwainArgument != TwainArgumentType.TwainNone || BusinessEngine.Instance.ScanOperations.DestinationSettings.FileDestination.Value == FileDestinationType.TransferToMail;
                    ScanButton.Visible = true;
                    SaveButton.Visible = true;
                    PrintButton.Visible = false;
                    OpenButton.Visible = false;
                    MediaButton.Visible = softwareMediaButtons;
                    break;
            }

            // Stop is always visible; SetButtons decides when it is enabled.
            StopButton.Visible = true;

            // this function assumes that the visible flag is already set for the buttons,
            // and that the order of painting is the order of the buttons in the collection
            UpdateCloseMultipageButton();
            // Widths can only be measured after visibility is set, so the toolbar is sized after
            // the switch and after the close-multipage button is updated.
            AdjustBottomToolBarWidth();

            SetViewerSplitBarLocation();
        }

        void UpdateMultipageControls(NEXTImage.Helpers.PropertyCollection props)
        {
            if (!BusinessEngine.IsInstanceReady)
                return;

            // The page dialog button appears only in File mode with a multipage file loaded, and
            // is usable only while editing and not while saving pages.
            MultiPageDialogButton.Visible = props.IsFileMode && BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded;
            MultiPageDialogButton.Enabled = MultiPageDialogButton.Visible && props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionEditing) && this.MultipageSaveInProgress == false;

            // The page label shows the pages scanned so far while a multipage output file is open
            // in Scan mode, or the current page of a loaded multipage file in File mode.
            bool showInfoLabel =
                (props.IsScanMode && BusinessEngine.Instance.ScanOperations.FileWriterInterface.MultipageFileOpen) ||
                (props.IsFileMode && (BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded));
            MultipageInfoLabel.Visible = showInfoLabel;
            if (showInfoLabel)
            {
                // determine the pagenumber
                String pageWords = this.MultipageSaveInProgress ? Properties.Resources.NEXTImageForm_MultipageInfo_Saving : Properties.Resources.MultipageDialog_Page;
                String pageNumberLabel = "";
                if (props.IsFileMode)
                {
                    var operations = BusinessEngine.Instance.FileOperations;
                    if (BusinessEngine.Instance.MultipageController.ActivePage != null)
                    {
                        // While saving, the reader's page number is shown because it moves through
                        // the pages being written; otherwise the controller's active page number
                        // is used.
                        if (this.MultipageSaveInProgress)
                            pageNumberLabel = String.Format("{2}{0} {3} {1}", operations.FileReaderInterface.PageCurrent, operations.FileReaderInterface.PageCount, pageWords, Properties.Resources.MultipageDialog_Pageof);
                        else
                            pageNumberLabel = String.Format("{2}{0} {3} {1}", BusinessEngine.Instance.MultipageController.ActivePage.CurrentPageNumber, BusinessEngine.Instance.MultipageController.ActivePageCount, pageWords, Properties.Resources.MultipageDialog_Pageof);
                    }
                    else
                    {
                        pageNumberLabel = String.Format("{2}{0} {3} {1}", operations.FileReaderInterface.PageCurrent, operations.FileReaderInterface.PageCount, pageWords, Properties.Resources.MultipageDialog_Pageof);
                    }
                }
                else if (props.IsScanMode)
                {
                    var operations = BusinessEngine.Instance.ScanOperations;
                    // "Pages" is used for every count except 1, so 0 scanned pages reads as
                    // plural.
                    if (operations.FileWriterInterface.PageCount >= 0)
                    {
                        // When the close button is visible, its text is added after the page count
                        // so the label explains the button.
                        if (!CloseMultipageButton.Visible)
                        {
                            if (operations.FileWriterInterface.PageCount != 1)
                                pageNumberLabel = String.Format("{0} {1}", operations.FileWriterInterface.PageCount, Properties.Resources.MultipageDialog_ScanningPages);
                            else
                                pageNumberLabel = String.Format("{0} {1}", operations.FileWriterInterface.PageCount, Properties.Resources.MultipageDialog_ScanningPage);
                        }
                        else
                        {
                            if (operations.FileWriterInterface.PageCount != 1)
                                pageNumberLabel = String.Format("{0} {1}  {2}", operations.FileWriterInterface.PageCount, Properties.Resources.MultipageDialog_ScanningPages, Properties.Resources.Multipage_close);
                            else
                                pageNumberLabel = String.Format("{0} {1}  {2}", operations.FileWriterInterface.PageCount, Properties.Resources.MultipageDialog_ScanningPage, Properties.Resources.Multipage_close);
                        }
                    }
                }

                // make it fit exactly
                var newSize = TextRenderer.MeasureText(pageNumberLabel, MultipageInfoLabel.Font);
                // Label width is fitted to the text plus 5 pixels, then placed 4 pixels from the
                // viewer panel's right edge so it stays right-aligned.
                MultipageInfoLabel.Width = newSize.Width + 5;

                // be sure it is to the right
                if (MultipageInfoLabel.Left != ViewerBorderPanel.Right - MultipageInfoLabel.Width - 4)
                    MultipageInfoLabel.Left = ViewerBorderPanel.Right - MultipageInfoLabel.Width - 4;

                // set the text
                MultipageInfoLabel.Text = pageNumberLabel;
            }
        }

        /// <summary>
        /// Close multipage is offered only in Scan mode while a multipage output file is open;
        /// presets are locked during that time so settings cannot change between pages.
        /// </summary>
        void UpdateCloseMultipageButton()
        {
            // first time timing
            if (MainProvider.StateMachineProperties == null)
                return;

            // Called during startup as well, before the state or engine exists, so both are
            // checked first.
            if (!BusinessEngine.IsInstanceReady)
                return;

            var operations = BusinessEngine.Instance.ScanOperations;

            if (MainProvider.StateMachineProperties.IsScanMode)
            {
                this.CloseMultipageButton.Visible = operations.FileWriterInterface.MultipageFileOpen;
                this.CloseMultipageButton.Enabled = operations.FileWriterInterface.MultipageFileOpen;
            }
            else
            {
                this.CloseMultipageButton.Visible = false;
                this.CloseMultipageButton.Enabled = false;
            }

            this.SetupPanel.UpdateEnabled();
            // Locked whenever an output file is open, even outside Scan mode.
            this.PresetDropDownMenu.Enabled = !operations.FileWriterInterface.MultipageFileOpen;

            UpdateMultipageControls(MainProvider.StateMachineProperties);
        }

        /// <summary>
        /// Gives all visible text buttons the same width and moves the splitter left when the
        /// buttons need more room than the panel has.
        /// </summary>
        void AdjustBottomToolBarWidth()
        {
            // when the toolbar change is completed, the event Paint is triggered
            // (in NEXTImage.MainForm.OnPaint) and therefore reach this function again
            // we want to avoid a recursion, so we simply ignore the triggered Paint event in such case
            if (adjustingBottomToolBarWidth) return;

            // The finally block clears the guard even if layout throws, otherwise the toolbar
            // would never resize again.
            try
            {
                adjustingBottomToolBarWidth = true;

                // button height always constant
                int bottomPanelButtonHeight = 90;
                // calculate minimum space needed by each button
                var fittingTextSize = BottomToolbar.Items.Cast<ToolStripItem>().Where(x => x.Visible && x.DisplayStyle == ToolStripItemDisplayStyle.ImageAndText && !x.Name.Equals("ScanButton")).Select(
                    x => TextRenderer.MeasureText(x.Text, x.Font).Width
                    ).ToList();
                // Text buttons get the width of the widest visible label, at least 50 pixels; the
                // Scan button is excluded because it is sized on its own.
                int actualTextSize = Math.Max(50, fittingTextSize.Count == 0 ? 0 : fittingTextSize.Max());
                // iterate over all items
                // for the buttons in the bottom toolbar
                int sumWidth = 0;
                foreach (ToolStripItem item in BottomToolbar.Items)
                    if (item.Visible)
                    {
                        if (item.Name.Equals("ScanButton"))
                        {
                            // The Scan button's label switches between Scan and Copy, so it is
                            // sized for the wider of both texts and the image, and its width stays
                            // the same when the mode changes.
                            if (this.ScanButton.DisplayStyle == ToolStripItemDisplayStyle.Image)
                            {
                                item.Size = new Size(this.ScanButton.Image.Width + 2, bottomPanelButtonHeight);
                            }
                            else
                            {
                                int scanButtonActualTitleSize = Math.Max(this.ScanButton.Image.Width + 2,
                                    TextRenderer.MeasureText(Properties.Resources.Scan, this.ScanButton.Font).Width);
                                scanButtonActualTitleSize = Math.Max(scanButtonActualTitleSize,
                                    TextRenderer.MeasureText(Properties.Resources.Copy, this.ScanButton.Font).Width);
                                item.Size = new Size(scanButtonActualTitleSize, bottomPanelButtonHeight);
                            }
                        }
                        else
                        {
                            item.Size = new Size(actualTextSize, bottomPanelButtonHeight);
                        }

                        // Margins are counted so the sum matches the space the toolbar really
                        // takes.
                        sumWidth += item.Width + item.Margin.Left + item.Margin.Right;
                    }

                SplitContainer fullSplit = ViewerSetupPanelSplitContainer;
                // AFAIK there is no way of instructing the parent SplitContainer to fit by itself
                // so we find the width available in the lower panel and adjust the distance between them
                // by the different needed adjusting, which incorporates both the toolbar height and the parent layout
                int width = fullSplit.Panel2.Width; // setup panel width
                // the splitbar is therefore the
                // measured as: W = actualPanelWidth - othercontrols accounted
                if (MainProvider.StateMachineProperties != null)
                {
                    // Subtracts the 12-pixel splitter and the toolbar margin, 17 in File mode and
                    // 6 otherwise; for a 600-pixel panel in File mode, 571 pixels remain.
                    width -= 12 /* _splitter.Width */ + (MainProvider.StateMachineProperties.IsFileMode ? 17 : 6) /* tollbar.Margin */;
                }
                // The splitter only moves left to make room; the buttons never shrink, and the
                // distance is kept from going below 0.
                int adjustingWidth = Math.Max(0, sumWidth - width);
                if (adjustingWidth > 0)
                {
                    // Layout is suspended so the distance change is applied in one pass.
                    fullSplit.SuspendLayout();
                    int actualDistance = Math.Max(fullSplit.SplitterDistance - adjustingWidth, 0);
                    fullSplit.SplitterDistance = actualDistance;
                    fullSplit.ResumeLayout();
                }
            }
            finally
            {
                adjustingBottomToolBarWidth = false;
            }
        }

        /// <summary>
        /// Disable completely the bottom toolbar action buttons.
        /// </summary>
        public void DisableActionButtons()
        {
            // The cast assumes every bottom toolbar item is an EnhancedToolStripButton; any other
            // item type would throw.
            foreach (EnhancedToolStripButton button in BottomToolbar.Items.Cast<EnhancedToolStripButton>())
            {
                button.Enabled = false;
            }
        }

        /// <summary>
        /// Update the bottom toolbar upon Main Provider state change process.
        /// </summary>
        public void StateChanged()
        {
            SetupPanel.UpdateEnabled();
        }

        /// <summary>
        /// Update the action buttons according to the current state.
        /// </summary>
        /// <param name="props">a PropertyCollection representing the current state</param>
        public void SetButtons(NEXTImage.Helpers.PropertyCollection props)
        {
            // Import, export and scan analysis lock the setup panel, presets and most toolbar
            // items.
            if (props == null) return;

            // at the beginning of import and export, all buttons should be disabled
            bool activateButtons =
                !props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionImporting) &&
                !props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionExporting) &&
                !props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ScanAnalyzing);


            // availability of setup panel controls is stricter than toolbar insofar the OCR was processing
            SetupPanel.Enabled = activateButtons;
            PresetDropDownMenu.DropDownEnable = activateButtons;
            // because setup panel does not receive state parameter, we have to trigger the control itself
            SetupPanel.DisableCriticalControls = !activateButtons;

            // set the MainToolbar items
            foreach (ToolStripItem item in MainToolbar.Items)
            {
                // The menu, undo, redo and notify items are left as they are; they are handled
                // elsewhere.
                if (item != RdMenu && item != UndoButton && item != RedoButton && item != notifyButton)
                    item.Enabled = activateButtons;
            }

            // influence the modes depending on the arguments passedd
            if (TwainArgument != TwainArgumentType.TwainNone)
            {
                // In a TWAIN session the mode selectors, cloud button and separators are all
                // hidden, since only the scan flow is used.
                FileModeButton.Visible = false;
                CopyModeButton.Visible = false;
                ScanModeButton.Visible = false;
                ShareModeButton.Visible = false;
                cloudButton.Visible = false;
                LeftModeSelectorToolStripSeparator.Visible = false;
                RightModeSelectorToolStripSeparator.Visible = false;
                ModeSelectorShareToolStripSeparator.Visible = false;
                ModeSelectorFileToolStripSeparator.Visible = false;

                ModeSelectorShareToolStripSeparator.Visible = false; 
            }
            else
            {
                // Share mode, its separator and the cloud button appear only when cloud features
                // are allowed; the cloud button also needs an image.
                ShareModeButton.Visible = MainHelper.AllowCloudFeatures;
                cloudButton.Visible = cloudButton.Image != null && MainHelper.AllowCloudFeatures;
                ModeSelectorShareToolStripSeparator.Visible = MainHelper.AllowCloudFeatures;
            }


            // an image is already loaded
            bool imageLoaded = props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionEditing);

            // an image has been loaded or the viewer is empty
            bool editingOrEmpty = props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionEditing) || props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ViewerEmpty);

            // Print and Save need a loaded image and are blocked during a multipage save.
            PrintButton.Enabled = imageLoaded && !MultipageSaveInProgress;
            SaveButton.Enabled = imageLoaded && !MultipageSaveInProgress;

            FileModeButton.Enabled = editingOrEmpty && MainHelper.AllowScanEditionFeatures;
            ScanModeButton.Enabled = editingOrEmpty;
            // Historian can be opened from FILE and SCAN mode.
            CopyModeButton.Enabled = editingOrEmpty && MainHelper.AllowCopyEditionFeatures;

            BatchButton.Enabled = editingOrEmpty && !MultipageSaveInProgress && !BusinessEngine.Instance.Session.ScanHistoryMode;
            PreviewButton.Enabled = !UnattachedTwain && editingOrEmpty && !MultipageSaveInProgress && !BusinessEngine.Instance.Session.ScanHistoryMode;
            OpenMenuItem.Enabled = editingOrEmpty && !MultipageSaveInProgress;
            OpenButton.Enabled = editingOrEmpty && !MultipageSaveInProgress;
            // Shares one rule with the media button; scan history mode also blocks scanning.
            ScanButton.Enabled = EnableScanAndMediaButtons(editingOrEmpty) && !BusinessEngine.Instance.Session.ScanHistoryMode;

            // Stop is enabled only while something is running that can be stopped: analysis,
            // export, import, a multipage save, or scan history mode.
            StopButton.Enabled =
                props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionAnalyzing) ||
                props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ViewerExport) ||
                props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionImporting) ||
                MultipageSaveInProgress || BusinessEngine.Instance.Session.ScanHistoryMode;

            // Close multipage follows the Scan button, so the open file cannot be closed while
            // scanning is blocked.
            CloseMultipageButton.Enabled = ScanButton.Enabled;

            MediaButton.Enabled = EnableScanAndMediaButtons(editingOrEmpty);

            // don't disable undo/redo because of just analyzing
            // see NEXTImage.CtxAppStateMachine.SetUndoStack
            if (props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionAnalyzing))
                return;

            // depending on the mode, enable the vertical bar
            EnableVerticalToolbar(props);

            UpdateMultipageControls(props);
        }

        public delegate void MediaButtonEnabledEventHandler(object sender, bool enabled);

        /// <summary>
        /// Raised each time the scan and media enable state is computed, not only when it changes.
        /// </summary>
        public event MediaButtonEnabledEventHandler MediaButtonsChanged
        {
            add { dj += value; }
            remove { dj -= value; }
        }

        /// <summary>
        /// Enable or Disable the ScanButton and MediaButton according to the current state.
        /// </summary>
        /// <param name="editingOrEmpty">True if the state is editing or  viewer empty.</param>
        bool EnableScanAndMediaButtons(bool editingOrEmpty)
        {
            // Blocked for an unattached TWAIN session, during a multipage save, and unless editing
            // or the viewer is empty.
            var enabled = !UnattachedTwain && editingOrEmpty && !MultipageSaveInProgress;
            if (dj != null)
                dj(this, enabled);

            return enabled;
        }

        /// <summary>
        /// Set the viewers according to the current state.
        /// </summary>
        /// <param name="props">a PropertyCollection representing the current state</param>
        public void SetViewers(NEXTImage.Helpers.PropertyCollection props)
        {
            // Analysis does not change the viewer, so nothing is updated, not even the title.
            if (props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionAnalyzing))
                return;

            // in an import or export, we reset the NEXTImage viewer and any of its tools
            if ((props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ViewerImport) ||
                props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ViewerExport)) &&
                props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionImporting))
            {
                // The old image is cleared at the start of an import, and when a scan is exported,
                // so no stale image remains shown.
                MainViewer.ClearImage();
            }
            else if (props.State.HasFlag(NEXTImage.Helpers.GuiStateType.Scan) && props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionExporting))
            {
                MainViewer.ClearImage();
            }

            // A file state with no image shows 0 percent zoom.
            if (!MainProvider.ImageAvailable && props.State.HasFlag(NEXTImage.Helpers.GuiStateType.File))
                this.ZoomText.Text = String.Format("0 {0}", Properties.Resources.Percent);

            if (props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ViewerImport) ||
                props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ViewerExport))
            {
                // The viewer is shown only in import or export view; in all other states the logo
                // replaces it.
                this.MainViewer.Visible = true;
                this.LogoPictureBox.Visible = false;
            }
            else
            {
                this.LogoPictureBox.Visible = true;
                this.MainViewer.Visible = false;
            }

            if (props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionImporting) ||
                props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionExporting))
            {
                if (MainProvider.ImageAvailable == false && MainViewer.PaperFrame != null)
                {
                    // With no image the paper frame tool is switched off, so it cannot act on an
                    // empty viewer during import or export.
                    MainViewer.PaperFrame.Mode = CtxNextImageViewerWrapper.Tools.ToolMode.Off;
                }
            }

            if (!props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionAnalyzing))
                this.SetTitleAndStatus();

            // The setup panel treats the viewer as holding an image only in the editing state.
            this.SetupPanel.ViewerHasImage = props.State.HasFlag(NEXTImage.Helpers.GuiStateType.ActionEditing);
        }
    }
}
