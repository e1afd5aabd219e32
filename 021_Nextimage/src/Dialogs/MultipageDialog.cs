/*
 * Shows one thumbnail per page of a multipage file in a modal dialog, where the user can select,
 * reorder, reverse and delete pages, or click a page to open it. On load it builds placeholder
 * thumbnails from the controller's page infos, then a ThumbnailLoader fills in images through its
 * ShowThumbnail event while a timer animates loading progress. Reorder and delete only rewrite
 * CurrentPageNumber and IsDeleted on the shared MultipagePageInfo objects; LayoutThumbnails then
 * re-adds the controls in that order. Closing cancels the loader, disposes the thumbnails and, for
 * a new file with no page chosen, falls back to the first page.
 */
namespace Nextimage.Dialogs {
    using Galretia;
    using IxroRo;
    using IxnoRel.StateMachine.Multipage;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    public partial class MultipageDialog : Form {
        /// <summary>
        /// Set by ViewPage when a thumbnail is clicked and reset to null in OnLoad; after Escape or
        /// Cancel it stays null unless the new-file fallback in FormClosed fills it.
        /// </summary>
        public MultipagePageInfo PageSelected { get; private set; }

        readonly MultipageController controller;
        /// <summary>
        /// When true, the Cancel button is disabled and closing without a choice selects the first
        /// page.
        /// </summary>
        readonly bool isNewMultipageFile;
        /// <summary>
        /// Created once per dialog in StartLoadingThumbnails; while it is non-null, a second start
        /// does nothing.
        /// </summary>
        ThumbnailLoader loader;
        /// <summary>
        /// Holds one wrapper per page, deleted pages included; deleted ones stay here but are left
        /// out of layout, ordering and button state.
        /// </summary>
        readonly List<ThumbnailWrapper> items = new List<ThumbnailWrapper>();
        private WrapScrollPanel flowScrollPanel1;
        private Button CancelBtn;
        private TextBoxSimple textBoxSimple1;
        private System.Windows.Forms.Timer updateTimer;
        private ToolTip toolTip1;
        private Button btDelete;
        private Button btReverse;
        private Button btMoveDown;
        private Button btMoveUp;
        private TableLayoutPanelSimple tableLayoutPanelSimple1;

        private static readonly Size ThumbnailSize = new Size(184, 184);

        public MultipageDialog(MultipageController multipageController, bool isNewMultipageFile) {
            controller = multipageController;
            this.isNewMultipageFile = isNewMultipageFile;
            InitializeComponent();
            Application.DoEvents();
            flowScrollPanel1.PanelMain.Resize += PanelMain_Resize;
            FormClosed += MultipageDialog_FormClosed;
            PreviewKeyDown += MultipageDialog_PreviewKeyDown;
            // Each 150 ms tick adds 0.05 to every pending bar, so one sweep from 0.05 to 1 takes
            // about twenty ticks, roughly three seconds.
            updateTimer.Interval = 150;
            updateTimer.Tick += updateTimer_Tick;
            CancelBtn.Enabled = !isNewMultipageFile;
        }

        void updateTimer_Tick(object sender, EventArgs e) {
            if (!UpdateLoadingProgress()) {
                updateTimer.Stop();
            }
        }

        /// <summary>
        /// Returns true while any thumbnail still has no image, advancing its progress by 0.05 and
        /// wrapping back to 0.05 once it reaches 1 so the indicator cycles; with no items or all
        /// images loaded it returns false and the tick stops the timer.
        /// </summary>
        private bool UpdateLoadingProgress() {
            bool loading = false;
            foreach (var item in items) {
                if (item.ThumbnailItem != null && item.ThumbnailItem.ThumbnailImage == null) {
                    loading = true;
                    if (item.ThumbnailItem.LoadingProgress >= 1) {
                        item.ThumbnailItem.LoadingProgress = 0.05;
                    } else {
                        item.ThumbnailItem.LoadingProgress += 0.05;
                    }
                }
            }
            return loading;
        }

        private void PanelMain_Resize(object sender, EventArgs e) {
            LayoutThumbnails();
        }

        private void MultipageDialog_FormClosed(object sender, FormClosedEventArgs e) {
            var timer = new Stopwatch();
            timer.Start();
            // Polls every 100 ms for at most about 3 seconds, setting Cancel each time; if the
            // loader has still not finished, closing carries on anyway.
            while (!loader.IsCompleted && timer.ElapsedMilliseconds <= 3000) {
                loader.Cancel = true;
                Thread.Sleep(100);
            }
            timer.Stop();
            controller.StopLoadingThumbnails();
            loader = null;
            ClearItems();
            // A new file closed without viewing a page gets its first page info, or null when
            // there are no pages.
            if (isNewMultipageFile && PageSelected == null) {
                // on close - show first page
                var firstItem = controller.GetPageInfos().FirstOrDefault();
                PageSelected = firstItem;
            }
        }

        private void MultipageDialog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            // Escape closes with Cancel even when the Cancel button is disabled for a new file.
            if (e.KeyCode == Keys.Escape) {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            textBoxSimple1.ScaleFont();
            CancelBtn.ScaleFont();
            btDelete.ScaleFont();
            btMoveDown.ScaleFont();
            btMoveUp.ScaleFont();
            btReverse.ScaleFont();
            PageSelected = null;
            StartLoadingThumbnails();
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            var buttons = new[] { btDelete, btMoveDown, btMoveUp, btReverse, CancelBtn };
            // Keeps the size of the widest button, with its height, and makes it every button's
            // minimum; e.g. widths 80, 95 and 90 give all five the 95-wide size. On equal widths
            // the earlier button wins.
            var max = buttons.Aggregate(buttons[0].Size, (current, b) => (current.Width < b.Size.Width) ? b.Size : current);
            foreach (var btn in buttons) {
                btn.MinimumSize = max;
            }
        }

        private void StartLoadingThumbnails() {
            if (loader != null) {
                return;
            }
            MultipagePageInfo[] pageInfos = controller.GetPageInfos();
            // Placeholders must exist before the loader starts, because OnShowThumbnail finds its
            // target among these items.
            ClearAndLoadPlaceholderThumbnails(pageInfos);
            UpdateButtons();
            loader = new ThumbnailLoader(controller);
            loader.ShowThumbnail += OnShowThumbnail;
            loader.Start();
        }

        private void LayoutThumbnails() {
            // Rebuilds the panel from scratch: deleted pages are skipped and the rest are added in
            // CurrentPageNumber order, so control order always follows page numbers.
            var orderedItems = items.Where(x => !x.PageInfo.IsDeleted).OrderBy(x => x.PageInfo.CurrentPageNumber).ToArray();
            flowScrollPanel1.SuspendLayout();
            flowScrollPanel1.PanelMain.SuspendLayout();
            flowScrollPanel1.PanelMain.Controls.Clear();
            foreach (ThumbnailWrapper item in orderedItems) {
                flowScrollPanel1.PanelMain.Controls.Add(item.ThumbnailItem);
            }
            flowScrollPanel1.PanelMain.ResumeLayout();
            flowScrollPanel1.ResumeLayout();
            UpdateButtons();
        }

        private void ClearAndLoadPlaceholderThumbnails(MultipagePageInfo[] pageInfos) {
            ClearItems();
            var margin = new Padding(5);
            flowScrollPanel1.SuspendLayout();
            flowScrollPanel1.PanelMain.SuspendLayout();
            foreach (MultipagePageInfo pageInfo in pageInfos) {
                ThumbnailWrapper wrapper = new ThumbnailWrapper(pageInfo, new ThumbnailItem {
                    Size = ThumbnailSize,
                    Margin = margin,
                    Padding = new Padding(0),
                    ForeColor = Color.DarkGray,
                    NotSelectedBackColor = Color.LightGray,
                    SelectedBackColor = Color.SkyBlue,
                    Tag = pageInfo,
                    ShowLoading = true
                });
                // bind events
                wrapper.ThumbnailItem.ThumbnailClicked += (s, e) => { ViewPage(wrapper); };
                wrapper.ThumbnailItem.Selected += (s, e) => { TogglePageSelection(wrapper); };
                flowScrollPanel1.PanelMain.Controls.Add(wrapper.ThumbnailItem);
                items.Add(wrapper);
                wrapper.UpdateMeta();
                // These items are added in page-info order; LayoutThumbnails below clears them and
                // re-adds them sorted.
                wrapper.UpdateImage(); // shows loading on placeholder final image set later
            }
            flowScrollPanel1.PanelMain.ResumeLayout();
            flowScrollPanel1.ResumeLayout();
            updateTimer.Start();
            LayoutThumbnails();
        }

        private void TogglePageSelection(ThumbnailWrapper wrapper) {
            wrapper.IsSelected = !wrapper.IsSelected;
            wrapper.UpdateMeta();
            UpdateButtons();
        }

        private void ViewPage(ThumbnailWrapper wrapper) {
            PageSelected = wrapper.PageInfo;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ClearItems() {
            foreach (var item in items) {
                if (item.ThumbnailItem.Parent != null) {
                    item.ThumbnailItem.Parent.Controls.Remove(item.ThumbnailItem);
                }
                item.ThumbnailItem.Dispose();
            }
            items.Clear();
        }

        /// <summary>
        /// Matches the page by reference; a null or unknown page, e.g. one arriving after
        /// ClearItems, is ignored.
        /// </summary>
        private void OnShowThumbnail(object sender, MultipagePageInfo multipagePageInfo) {
            if (multipagePageInfo == null) return;
            var wrapper = items.FirstOrDefault(x => x.PageInfo == multipagePageInfo);
            if (wrapper == null) return;
            wrapper.UpdateImage();
        }

        private void UpdateButtons() {
            // Move and Delete are enabled only while at least one selected page is not deleted;
            // Reverse stays enabled.
            btMoveDown.Enabled = items.Any(x => x.IsSelected && !x.PageInfo.IsDeleted);
            btMoveUp.Enabled = btMoveDown.Enabled;
            btDelete.Enabled = btMoveDown.Enabled;
        }

        private async void MultipageDialog_HelpButtonClicked(object sender, CancelEventArgs e) {
            await WebsiteHelper.OpenHelp(this);
        }

        private async void MultipageDialog_HelpRequested(object sender, HelpEventArgs hlpevent) {
            // Skips events already handled so help opens once per request.
            if (!hlpevent.Handled) {
                await WebsiteHelper.OpenHelp(this);
                hlpevent.Handled = true;
            }
        }

        private void btMoveUp_Click(object sender, EventArgs e) {
            var orderedList = items.Where(x => !x.PageInfo.IsDeleted).OrderBy(x => x.PageInfo.CurrentPageNumber).ToArray();
            ChangeOrder(orderedList);
        }

        private void btMoveDown_Click(object sender, EventArgs e) {
            // Descending order makes the "previous" item the next higher page, so the same swap
            // logic moves pages down.
            var orderedList = items.Where(x => !x.PageInfo.IsDeleted).OrderByDescending(x => x.PageInfo.CurrentPageNumber).ToArray();
            ChangeOrder(orderedList);
        }

        /// <summary>
        /// Each selected item swaps numbers with the nearest earlier unselected item, which then
        /// stays as previousItem. Pages 0-3 with 1 and 2 selected, moving up: 1 swaps with 0, then
        /// 2 swaps with that same item, giving order 1,2,0,3. A selected item with no unselected
        /// item before it clears previousItem, so a selected run at the edge stays put.
        /// </summary>
        private void ChangeOrder(ThumbnailWrapper[] orderedList) {
            ThumbnailWrapper previousItem = null;
            foreach (var item in orderedList) {
                if (item.IsSelected && previousItem != null) {
                    var tmp = previousItem.PageInfo.CurrentPageNumber;
                    previousItem.PageInfo.CurrentPageNumber = item.PageInfo.CurrentPageNumber;
                    item.PageInfo.CurrentPageNumber = tmp;
                    item.UpdateMeta();
                    previousItem.UpdateMeta();
                } else {
                    previousItem = item.IsSelected ? null : item;
                }
            }
            LayoutThumbnails();
        }

        private void btReverse_Click(object sender, EventArgs e) {
            var orderedList = items.Where(x => !x.PageInfo.IsDeleted).OrderBy(x => x.PageInfo.CurrentPageNumber).ToArray();
            // Swaps numbers pairwise from both ends toward the middle; with 5 pages it swaps (0,4)
            // and (1,3), and the middle page keeps its number.
            for (var index = 0; index < orderedList.Length; index++) {
                var reverseIndex = orderedList.Length - 1 - index;
                // Stops once the indices meet, so no pair is swapped back.
                if (reverseIndex <= index) {
                    break;
                }
                var item = orderedList[index];
                var reverseItem = orderedList[reverseIndex];
                var tmp = item.PageInfo.CurrentPageNumber;
                item.PageInfo.CurrentPageNumber = reverseItem.PageInfo.CurrentPageNumber;
                reverseItem.PageInfo.CurrentPageNumber = tmp;
                item.UpdateMeta();
                reverseItem.UpdateMeta();
            }
            LayoutThumbnails();
        }

        private void btDelete_Click(object sender, EventArgs e) {
            var selectedItems = items.Where(x => x.IsSelected).ToList();
            foreach (var item in selectedItems) {
                item.IsSelected = false;
                // Deleted pages get number -1 and lose their control but stay in items; ClearItems
                // disposes them later.
                item.PageInfo.IsDeleted = true;
                item.PageInfo.CurrentPageNumber = -1;
                if (item.ThumbnailItem.Parent != null) {
                    item.ThumbnailItem.Parent.Controls.Remove(item.ThumbnailItem);
                }
            }
            var index = 0;
            // Renumbers the remaining pages consecutively from 0; e.g. deleting 1 and 3 from 0-4
            // turns 0,2,4 into 0,1,2.
            var orderedList = items.Where(x => !x.PageInfo.IsDeleted).OrderBy(x => x.PageInfo.CurrentPageNumber).ToArray();
            foreach (var item in orderedList) {
                item.PageInfo.CurrentPageNumber = index++;
                item.UpdateMeta();
            }
            LayoutThumbnails();
        }
    }
}
