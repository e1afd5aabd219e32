/*
 * Shows the pages of a multipage file as thumbnails and lets the user select, reorder, reverse or
 * delete them by rewriting each page info's CurrentPageNumber and IsDeleted, or pick one page by
 * clicking its thumbnail. On load it builds one placeholder ThumbnailItem per page info from the
 * controller, starts a timer that animates loading progress, and starts a background thread whose
 * ThumbnailLoader asks the controller for thumbnails and passes each finished page info to
 * ShowThumbnail. ThumbnailWrapper moves its control updates onto the UI thread with BeginInvoke.
 * Closing the form sets m_cancel, waits briefly for the loader, clears m_loadingThread and
 * disposes the thumbnails, leaving the chosen page in PageSelected.
 */
using IxroRo;
using IxnoRel.StateMachine.Multipage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NEXTImage.Properties;

namespace NEXTImage.Dialogs
{
    /// <summary>
    /// Dialog that displayes the user all the pages in the multipage file,
    /// allowing them to delete, move, and view them.
    /// </summary>
    public class MultipageDialog : Form
    {
        /// <summary>
        /// Width and height of the thumbnail
        /// </summary>
        private static readonly Size ThumbnailSize = new Size(184, 184);

        /// <summary>
        /// The controller that we get our page infos from
        /// </summary>
        private readonly MultipageController m_multipageController;

        /// <summary>
        /// The thread that is used to load the thumbnails
        /// </summary>
        private Thread m_loadingThread;

        /// <summary>
        /// Flag that indicates time to cancel, checked in several places.
        /// </summary>
        private bool m_cancel;

        /// <summary>
        /// List of items that the user can interact with - each element contains a different repesentation of the data.
        /// </summary>
        private readonly List<ThumbnailWrapper> m_items = new List<ThumbnailWrapper>();
        /// <summary>
        /// When true, the Cancel button is disabled, and closing without clicking a page still sets
        /// PageSelected to the first page info.
        /// </summary>
        private readonly bool m_isNewMultipageFile;

        /// <summary>
        /// Constructor for the Multipage dialog
        /// </summary>
        /// <param name="multipageController">Helper that provides us the data about the thumbnails</param>
        /// <param name="isNewMultipageFile">True if the Multipage file is brand new ever loaded</param>
        public MultipageDialog(MultipageController multipageController, bool isNewMultipageFile)
        {
            m_multipageController = multipageController;
            m_isNewMultipageFile = isNewMultipageFile;
            InitializeComponent();

            //this is a hack - a forced repaint of some sort, otherwise initial position not rendered properly
            Application.DoEvents();

            // Every resize of the inner panel re-runs LayoutThumbnails, which rebuilds its control
            // list from m_items in page order.
            flowScrollPanel1.PanelMain.Resize += PanelMain_Resize;
            FormClosed += MultipageDialog_FormClosed;
            PreviewKeyDown += MultipageDialog_PreviewKeyDown;

            // Each tick adds 0.05 to every still-loading thumbnail's progress, so one sweep from 0
            // to 1 takes about 20 ticks, roughly 3 seconds at 150 ms.
            updateTimer.Interval = 150;
            updateTimer.Tick += updateTimer_Tick;

            //there is no point in canceling the thumbnail view when it is newly opened, so disable the cancel button
            CancelBtn.Enabled = !isNewMultipageFile;
        }

        /// <summary>
        /// Timer used for "loading..." animation of the thumbnails.
        /// </summary>
        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // Set when any thumbnail still has no image; once a tick finds none, the timer stops
            // itself, and ClearAndLoadPlaceholderThumbnails restarts it.
            var active = false;
            foreach (var item in m_items)
            {
                if (item.ThumbnailItem != null && item.ThumbnailItem.ThumbnailImage == null)
                {
                    active = true;
                    // Progress wraps back to 0.05 once it reaches 1, so the animation loops until
                    // the image arrives.
                    if (item.ThumbnailItem.LoadingProgress >= 1)
                        item.ThumbnailItem.LoadingProgress = 0.05;
                    else
                        item.ThumbnailItem.LoadingProgress += 0.05;
                }
            }
            if (!active)
            {
                updateTimer.Stop();
            }
        }

        /// <summary>
        /// Callback for when the panel main is resized.
        /// </summary>
        private void PanelMain_Resize(object sender, EventArgs e)
        {
            LayoutThumbnails();
        }

        /// <summary>
        /// Callback for the form closing, in which it must stop the loading thread if alive.
        /// </summary>
        private void MultipageDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // Waits up to about 3 seconds in 100 ms steps for the loading thread to end, setting
            // m_cancel so the loader's Stop check returns early; the UI thread is blocked during
            // this wait, and closing continues even if the thread is still alive afterwards.
            while (m_loadingThread.IsAlive && stopWatch.ElapsedMilliseconds <= 3000)
            {
                m_cancel = true;
                Thread.Sleep(100);
            }
            stopWatch.Stop();
            m_multipageController.StopLoadingThumbnails();
            // Clearing the field also makes ThumbnailLoader.Stop true and makes the loader's outer
            // catch return without logging.
            m_loadingThread = null;

            // The thumbnails are disposed only after the loader has been asked to stop.
            ClearItems();

            //if we opened a brand new multipage file and we didn't select any of the pages, we'll show the first one anyway
            if (m_isNewMultipageFile && PageSelected == null)
            {
                // FirstOrDefault gives null when the file has no pages, so PageSelected then stays
                // null.
                var pageInfo = m_multipageController.GetPageInfos().FirstOrDefault();
                PageSelected = pageInfo;
            }
        }

        /// <summary>
        /// Callback for the Multipage dialog capturing the escape key being pressed. It will then close the dialog.
        /// </summary>
        private void MultipageDialog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // PageSelected is not set here, so it stays null.
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        #region Initialization

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ControlHelper.ScaleFont(textBoxSimple1);
            ControlHelper.ScaleFont(CancelBtn);
            ControlHelper.ScaleFont(btDelete);
            ControlHelper.ScaleFont(btMoveDown);
            ControlHelper.ScaleFont(btMoveUp);
            ControlHelper.ScaleFont(btReverse);

            // Reset before loading so that only a click during this showing of the dialog, or the
            // close fallback for a new file, sets it.
            PageSelected = null;
            StartLoadingThumbnails();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Gives all five buttons the same minimum size, the size of the widest one; only a
            // strictly wider button replaces the candidate, so ties keep the earlier one. With
            // widths 80, 95 and 90, all get the 95-wide button's size, its height included.
            var buttons = new[] { btDelete, btMoveDown, btMoveUp, btReverse, CancelBtn };

            var finalSize = buttons[0].Size;
            foreach(var button in buttons)
            {
                if(button.Size.Width > finalSize.Width)
                    finalSize = button.Size;
            }
            foreach (var button in buttons)
            {
                button.MinimumSize = finalSize;
            }
        }
        #endregion

        /// <summary>
        /// Prepare for and start loading the thumbnails
        /// </summary>
        private void StartLoadingThumbnails()
        {
            // A non-null field means a load is running or has not yet been cleared, so this
            // returns without rebuilding the placeholders.
            if (m_loadingThread != null)
            {
                //Already loading, wait for it
                return;
            }

            var pageInfos = m_multipageController.GetPageInfos();
            ClearAndLoadPlaceholderThumbnails(pageInfos);

            UpdateButtons();
            // The loader keeps a reference to this dialog so it can read m_cancel and
            // m_loadingThread; m_cancel is reset first so that an earlier cancel does not stop the
            // new thread at once.
            var loader = new ThumbnailLoader(this, m_multipageController);
            m_cancel = false;
            m_loadingThread = new Thread(loader.LoadThumbnails);
            m_loadingThread.Start();
        }

        /// <summary>
        /// Layout the thumbnails so that they are refreshed.
        /// </summary>
        private void LayoutThumbnails()
        {
            // Deleted pages are left out and the rest are ordered by CurrentPageNumber, so the
            // panel order always follows the numbers that the move, reverse and delete handlers
            // rewrite; controls are removed and re-added rather than reordered.
            var visibleItems = m_items.Where(x => !x.PageInfo.IsDeleted).OrderBy(x => x.PageInfo.CurrentPageNumber).ToArray();

            // Layout is suspended on both panels so the adds do not trigger a layout pass each.
            flowScrollPanel1.SuspendLayout();
            flowScrollPanel1.PanelMain.SuspendLayout();
            flowScrollPanel1.PanelMain.Controls.Clear();
            foreach (var item in visibleItems)
            {
                flowScrollPanel1.PanelMain.Controls.Add(item.ThumbnailItem);
            }
            flowScrollPanel1.PanelMain.ResumeLayout();
            flowScrollPanel1.ResumeLayout();

            // Button states are recomputed because deleting or toggling selection may have changed
            // which pages are selected and not deleted.
            UpdateButtons();
        }

        /// <summary>
        /// Clear thumbnails and load placeholder thumbnail.
        /// </summary>
        /// <param name="pageInfos">Metadata of each page</param>
        private void ClearAndLoadPlaceholderThumbnails(MultipagePageInfo[] pageInfos)
        {
            // Existing thumbnails are removed and disposed before the new placeholders are built.
            ClearItems();

            var margin = new Padding(5);
            flowScrollPanel1.SuspendLayout();
            flowScrollPanel1.PanelMain.SuspendLayout();
            foreach (var pageInfo in pageInfos)
            {
                // Each placeholder starts with ShowLoading true, which is the state UpdateImage
                // waits in until the page info has a thumbnail path or a load error.
                var item = new ThumbnailItem
                {
                    Size = ThumbnailSize,
                    Margin = margin,
                    Padding = new Padding(0),
                    ForeColor = Color.DarkGray,
                    NotSelectedBackColor = Color.LightGray,
                    SelectedBackColor = Color.SkyBlue,
                    Tag = pageInfo,
                    ShowLoading = true
                };
                var wrapper = new ThumbnailWrapper(pageInfo, item);
                // The lambdas capture this wrapper: clicking the thumbnail ends the dialog on this
                // page, and the Selected event toggles its selection.
                wrapper.ThumbnailItem.ThumbnailClicked += (s, e) => ViewPage(wrapper);
                wrapper.ThumbnailItem.Selected += (s, e) => TogglePageSelection(wrapper);

                flowScrollPanel1.PanelMain.Controls.Add(wrapper.ThumbnailItem);
                m_items.Add(wrapper);
                // Calling UpdateImage at once shows a thumbnail right away if the page info
                // already carries a path or an error, without waiting for the loader.
                wrapper.UpdateMeta();
                wrapper.UpdateImage();
            }

            flowScrollPanel1.PanelMain.ResumeLayout();
            flowScrollPanel1.ResumeLayout();

            // The timer animates the placeholders and stops itself once every thumbnail has an
            // image.
            updateTimer.Start();
            LayoutThumbnails();
        }

        /// <summary>
        /// Callback for when a thumbnail is selected.
        /// </summary>
        private void TogglePageSelection(ThumbnailWrapper wrapper)
        {
            // Selection is held in the wrapper; UpdateMeta copies it to the control.
            wrapper.IsSelected = !wrapper.IsSelected;
            wrapper.UpdateMeta();
            UpdateButtons();
        }

        /// <summary>
        /// We used specified to do something to this page, so we must quit this dialog and make change
        /// </summary>
        private void ViewPage(ThumbnailWrapper wrapper)
        {
            // PageSelected is set before Close so that the FormClosed fallback to the first page
            // does not replace it; FormClosed then stops the loading thread.
            PageSelected = wrapper.PageInfo;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Clear items and thumbnails
        /// </summary>
        private void ClearItems()
        {
            foreach (var item in m_items)
            {
                // Each thumbnail is detached from its parent and its image and error are cleared
                // before it is disposed.
                if (item.ThumbnailItem.Parent != null)
                    item.ThumbnailItem.Parent.Controls.Remove(item.ThumbnailItem);
                item.ThumbnailItem.ThumbnailImage = null;
                item.ThumbnailItem.ThumbnailError = null;
                item.ThumbnailItem.Dispose();
            }
            m_items.Clear();
        }

        /// <summary>
        /// Show thumbnail at file path on screen
        /// </summary>
        private void ShowThumbnail(MultipagePageInfo multipagePageInfo)
        {
            // Called from the loading thread's callback; the page info is matched by reference, so
            // null or an info not in m_items is ignored, and UpdateImage moves itself onto the UI
            // thread.
            if (multipagePageInfo == null)
                return;
            var item = m_items.FirstOrDefault(x => x.PageInfo == multipagePageInfo);
            if (item == null)
                return;
            item.UpdateImage();
        }

        /// <summary>
        /// Class that wraps all the different kinds of input needed for each item.
        /// </summary>
        private class ThumbnailWrapper
        {
            public ThumbnailWrapper(MultipagePageInfo pageInfo, ThumbnailItem item)
            {
                PageInfo = pageInfo;
                ThumbnailItem = item;
            }

            /// <summary>
            /// PageInfo and ThumbnailItem are fixed at construction; IsSelected is the dialog's
            /// selection state, which UpdateMeta copies to the control.
            /// </summary>
            public MultipagePageInfo PageInfo { get; private set; }
            public ThumbnailItem ThumbnailItem { get; private set; }
            public bool IsSelected { get; set; }

            public override string ToString()
            {
                // For example, a page now third that was originally fifth and is selected gives "3
                // (5) SELECTED".
                return String.Format("{0} ({1}){2}", PageInfo.CurrentPageNumber, PageInfo.OriginalPageNumber, IsSelected ? " SELECTED" : "");
            }

            /// <summary>
            /// Updates the image so that it reflects the page info.
            /// </summary>
            public void UpdateImage()
            {
                // May run on the loading thread; it then posts itself to the UI thread with
                // BeginInvoke and returns without waiting.
                if (ThumbnailItem.InvokeRequired)
                {
                    ThumbnailItem.BeginInvoke(new Action(UpdateImage));
                    return;
                }

                try
                {
                    // Acts only while the loading state is shown, so after the first image or
                    // error is set, later calls do nothing; the condition holds when a path is set
                    // or a load error is flagged.
                    if (ThumbnailItem.ShowLoading)
                    {
                        if (!String.IsNullOrEmpty(PageInfo.ThumbnailFilePath) || (String.IsNullOrEmpty(PageInfo.ThumbnailFilePath) && PageInfo.ThumbnailLoadError))
                        {
                            ThumbnailItem.ShowLoading = false;

                            // An empty path, meaning the error case, or a path to a missing file
                            // shows the exclamation image instead.
                            if (String.IsNullOrEmpty(PageInfo.ThumbnailFilePath) || !File.Exists(PageInfo.ThumbnailFilePath))
                            {
                                ThumbnailItem.ThumbnailError = Resources.Exclamation;
                            }
                            else
                            {
                                // Image.FromFile keeps the file open until the image is disposed.
                                var image = Image.FromFile(PageInfo.ThumbnailFilePath);
                                ThumbnailItem.ThumbnailImage = image;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while loading shows the exclamation image and is logged.
                    ThumbnailItem.ThumbnailError = Resources.Exclamation;
                    CtxLog.Log.LogException(ex);
                }
            }

            /// <summary>
            /// Updates the meta data related to the page.
            /// </summary>
            public void UpdateMeta()
            {
                if (ThumbnailItem.InvokeRequired)
                {
                    // Posted to the UI thread like UpdateImage.
                    ThumbnailItem.BeginInvoke(new Action(UpdateMeta));
                    return;
                }

                try
                {
                    ThumbnailItem.IsSelected = IsSelected;
                    // Deleted pages show "-"; others show the resource text followed by the
                    // current page number, for example the text plus 4.
                    ThumbnailItem.ThumbnailText = PageInfo.IsDeleted ? "-" : Resources.MultipageDialog_Page + PageInfo.CurrentPageNumber;
                }
                catch (Exception ex)
                {
                    CtxLog.Log.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Class that assists with loading the thumbnails from the multipage controller
        /// </summary>
        private class ThumbnailLoader
        {
            /// <summary>
            /// The owner reference gives the loader access to the dialog's m_cancel,
            /// m_loadingThread and ShowThumbnail.
            /// </summary>
            private readonly MultipageDialog m_owner;
            private MultipageController m_controller;

            public ThumbnailLoader(MultipageDialog owner, MultipageController controller)
            {
                m_controller = controller;
                m_owner = owner;
            }

            //Loading thread sets this to null when done so things can continue
            private bool Stop { get { return m_owner.m_cancel || m_owner.m_loadingThread == null; } }

            /// <summary>
            /// Load all thumbnails
            /// </summary>
            public void LoadThumbnails()
            {
                try
                {
                    // Thumbnails are requested at up to 700 by 700, larger than the 184 by 184
                    // tiles they are shown in.
                    const int thumbnailMaxWidth = 700;
                    const int thumbnailMaxHeight = 700;
                    var thumbnailSize = new Size(thumbnailMaxWidth, thumbnailMaxHeight);
                    if (Stop)
                        return;

                    // The callback ignores results once Stop is true, logs and skips a null info,
                    // and otherwise passes the page info to ShowThumbnail.
                    m_controller.StartLoadingThumbnails(thumbnailSize, thumbnailInfo =>
                    {
                        if (Stop)
                            return;
                        if (thumbnailInfo == null)
                        {
                            CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, "Thumbnail info was null, cannot display");
                            return;
                        }
                        try
                        {
                            // On an exception the failure is logged and ShowThumbnail is called a
                            // second time; an exception from that second call leaves the callback.
                            m_owner.ShowThumbnail(thumbnailInfo);
                        }
                        catch (Exception ex)
                        {
                            CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, "Failed to load thumbnails. Information:  " + thumbnailInfo);
                            CtxLog.Log.LogException(ex);
                            //Try again to display so that we see the "error" image
                            m_owner.ShowThumbnail(thumbnailInfo);
                        }
                    });
                }
                catch(Exception e)
                {
                    //This was probably called on Dispose
                    if (m_owner.m_loadingThread == null)
                        return;

                    // Reached for failures while loading is still wanted, since a cleared
                    // m_loadingThread returns above.
                    CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, "Failed to load thumbnails for multipage " + m_controller.MultipageOriginalFileName);
                    CtxLog.Log.LogException(e);
                }
            }
        }

        /// <summary>
        /// The page the user clicked, or the first page when a new file is closed without a click;
        /// otherwise null.
        /// </summary>
        public MultipagePageInfo PageSelected { get; private set; }

        /// <summary>
        /// Update the "up/down" arrows availability to the proper values.
        /// </summary>
        private void UpdateButtons()
        {
            // Move up, move down and delete are enabled exactly when at least one selected page is
            // not deleted; Reverse and Cancel are not changed here.
            btMoveDown.Enabled = m_items.Any(x => x.IsSelected && !x.PageInfo.IsDeleted);
            btMoveUp.Enabled = btMoveDown.Enabled;
            btDelete.Enabled = btMoveDown.Enabled;
        }

        private void MultipageDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CtxHelpProvider.ShowHelp(this, "Main.htm", "");
        }

        private void MultipageDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!hlpevent.Handled)
            {
                CtxHelpProvider.ShowHelp(this, "Main.htm", "");
                hlpevent.Handled = true;
            }
        }

        /// <summary>
        /// Apply the "Move up" action to the selected items.
        /// </summary>
        /// <remarks>
        /// Sorts the list by the current page number and walks it,
        /// swapping each selected item with the previous unselected one.
        /// </remarks>
        private void btMoveUp_Click(object sender, EventArgs e)
        {
            // Ascending order makes the shared walk in ChangeOrder move selected pages toward
            // lower numbers.
            var orderedList = m_items.Where(x => !x.PageInfo.IsDeleted).OrderBy(x => x.PageInfo.CurrentPageNumber).ToArray();
            ChangeOrder(orderedList);
        }

        /// <summary>
        /// Apply the "Move down" action to the selected items.
        /// </summary>
        /// <remarks>
        /// Sorts the list by the current page number in reverse form and walks it,
        /// swapping each selected item with the previous unselected one.
        /// </remarks>
        private void btMoveDown_Click(object sender, EventArgs e)
        {
            // Descending order makes the same walk move selected pages toward higher numbers.
            var orderedList = m_items.Where(x => !x.PageInfo.IsDeleted).OrderByDescending(x => x.PageInfo.CurrentPageNumber).ToArray();
            ChangeOrder(orderedList);
        }

        /// <summary>
        /// Change the order of the selected pages, either up or down.
        /// </summary>
        private void ChangeOrder(ThumbnailWrapper[] orderedList)
        {
            // prev is the last unselected page seen, and a selected page swaps numbers with it
            // while prev keeps pointing at that same page, so a run of selected pages carries it
            // past the whole run. With pages 1 to 4 and pages 2 and 3 selected, ascending: 2 swaps
            // with 1, then 3 swaps with the page now numbered 2, giving the order 2, 3, 1, 4.
            ThumbnailWrapper prev = null;
            foreach (var current in orderedList)
            {
                if (current.IsSelected && prev != null)
                {
                    var temp = prev.PageInfo.CurrentPageNumber;
                    prev.PageInfo.CurrentPageNumber = current.PageInfo.CurrentPageNumber;
                    current.PageInfo.CurrentPageNumber = temp;
                    current.UpdateMeta();
                    prev.UpdateMeta();
                }
                else
                {
                    // An unselected page becomes the next swap partner; a selected page with no
                    // partner resets prev to null, so a selected block at the start stays where it
                    // is.
                    prev = current.IsSelected ? null : current;
                }
            }
            LayoutThumbnails();
        }

        private void btReverse_Click(object sender, EventArgs e)
        {
            // Swaps numbers from both ends inward over all non-deleted pages, whether selected or
            // not, stopping when the indexes meet; with pages 1 to 5 it swaps 1 with 5 and 2 with
            // 4, and 3 stays.
            var pages = m_items.Where(x => !x.PageInfo.IsDeleted).OrderBy(x => x.PageInfo.CurrentPageNumber).ToArray();
            for (var idx = 0; idx < (pages.Length); idx++)
            {
                var j = pages.Length - 1 - idx;
                if (j <= idx)
                    break;

                var first = pages[idx];
                var second = pages[j];
                var temp = first.PageInfo.CurrentPageNumber;
                first.PageInfo.CurrentPageNumber = second.PageInfo.CurrentPageNumber;
                second.PageInfo.CurrentPageNumber = temp;
                first.UpdateMeta();
                second.UpdateMeta();
            }
            LayoutThumbnails();
        }

        /// <summary>
        /// Delete the selected pages
        /// </summary>
        private void btDelete_Click(object sender, EventArgs e)
        {
            // The list is copied first because the loop changes the flags it would filter on.
            var selectedItems = m_items.Where(x => x.IsSelected).ToList();
            foreach (var item in selectedItems)
            {
                item.IsSelected = false;
                item.PageInfo.IsDeleted = true;
                // Deleted pages stay in m_items with number -1 and IsDeleted set, which
                // LayoutThumbnails and the other handlers filter out.
                item.PageInfo.CurrentPageNumber = -1;
                if (item.ThumbnailItem.Parent != null)
                    item.ThumbnailItem.Parent.Controls.Remove(item.ThumbnailItem);
            }
            {
                // The remaining pages are renumbered from 1 in their current order; deleting pages
                // 2 and 4 of 5 turns 1, 3, 5 into 1, 2, 3.
                var i = 1;
                foreach (var item in m_items.Where(x => !x.PageInfo.IsDeleted).OrderBy(x => x.PageInfo.CurrentPageNumber))
                {
                    item.PageInfo.CurrentPageNumber = i++;
                    item.UpdateMeta();
                }
                LayoutThumbnails();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container holds updateTimer and toolTip1, so disposing it also
            // disposes the timer.
            if (disposing
                && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its PanelMain holds the thumbnail controls that LayoutThumbnails rebuilds.
        /// </summary>
        private IxroRo.WrapScrollPanel flowScrollPanel1;
        private System.Windows.Forms.Button CancelBtn;
        private IxroRo.TextBoxSimple textBoxSimple1;
        private System.Windows.Forms.Timer updateTimer;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.Button btReverse;
        private System.Windows.Forms.Button btMoveDown;
        private System.Windows.Forms.Button btMoveUp;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipageDialog));
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.CancelBtn = new System.Windows.Forms.Button();
            this.btMoveUp = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.btReverse = new System.Windows.Forms.Button();
            this.btMoveDown = new System.Windows.Forms.Button();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.flowScrollPanel1 = new IxroRo.WrapScrollPanel();
            this.textBoxSimple1 = new IxroRo.TextBoxSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1.PanelMain)).BeginInit();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.toolTip1.SetToolTip(this.CancelBtn, resources.GetString("CancelBtn.ToolTip"));
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // btMoveUp
            // 
            resources.ApplyResources(this.btMoveUp, "btMoveUp");
            this.btMoveUp.Name = "btMoveUp";
            this.toolTip1.SetToolTip(this.btMoveUp, resources.GetString("btMoveUp.ToolTip"));
            this.btMoveUp.UseVisualStyleBackColor = true;
            this.btMoveUp.Click += new System.EventHandler(this.btMoveUp_Click);
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.toolTip1.SetToolTip(this.btDelete, resources.GetString("btDelete.ToolTip"));
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btReverse
            // 
            resources.ApplyResources(this.btReverse, "btReverse");
            this.btReverse.Name = "btReverse";
            this.toolTip1.SetToolTip(this.btReverse, resources.GetString("btReverse.ToolTip"));
            this.btReverse.UseVisualStyleBackColor = true;
            this.btReverse.Click += new System.EventHandler(this.btReverse_Click);
            // 
            // btMoveDown
            // 
            resources.ApplyResources(this.btMoveDown, "btMoveDown");
            this.btMoveDown.Name = "btMoveDown";
            this.toolTip1.SetToolTip(this.btMoveDown, resources.GetString("btMoveDown.ToolTip"));
            this.btMoveDown.UseVisualStyleBackColor = true;
            this.btMoveDown.Click += new System.EventHandler(this.btMoveDown_Click);
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.btMoveUp, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.flowScrollPanel1, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.btReverse, 3, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.CancelBtn, 5, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.btMoveDown, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.btDelete, 2, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxSimple1, 0, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // flowScrollPanel1
            // 
            resources.ApplyResources(this.flowScrollPanel1, "flowScrollPanel1");
            this.flowScrollPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;            
            this.tableLayoutPanelSimple1.SetColumnSpan(this.flowScrollPanel1, 6);
            this.flowScrollPanel1.Name = "flowScrollPanel1";
            // 
            // flowScrollPanel1.PanelMain
            // 
            this.flowScrollPanel1.PanelMain.BorderColor = System.Drawing.Color.Black;
            this.flowScrollPanel1.PanelMain.BorderThickness = 0;
            this.flowScrollPanel1.PanelMain.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.flowScrollPanel1.PanelMain.Location = ((System.Drawing.Point)(resources.GetObject("resource.Location")));
            this.flowScrollPanel1.PanelMain.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("resource.Margin")));
            this.flowScrollPanel1.PanelMain.Name = "MainPanel";
            this.flowScrollPanel1.PanelMain.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("resource.Padding")));
            this.flowScrollPanel1.PanelMain.RoundedRectRadiusLower = 0;
            this.flowScrollPanel1.PanelMain.RoundedRectRadiusUpper = 0;
            this.flowScrollPanel1.PanelMain.Size = ((System.Drawing.Size)(resources.GetObject("resource.Size")));
            this.flowScrollPanel1.PanelMain.TabIndex = ((int)(resources.GetObject("resource.TabIndex")));
            this.flowScrollPanel1.ScrollButtonDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(104)))), ((int)(((byte)(130)))));
            this.flowScrollPanel1.ScrollButtonUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(104)))), ((int)(((byte)(130)))));
            this.flowScrollPanel1.ScrollPanelPadding = new System.Windows.Forms.Padding(0);
            // 
            // textBoxSimple1
            // 
            resources.ApplyResources(this.textBoxSimple1, "textBoxSimple1");
            this.textBoxSimple1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.textBoxSimple1, 6);
            this.textBoxSimple1.Name = "textBoxSimple1";
            this.textBoxSimple1.ReadOnly = true;
            this.textBoxSimple1.TabStop = false;
            // 
            // MultipageDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultipageDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MultipageDialog_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MultipageDialog_HelpRequested);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1.PanelMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
