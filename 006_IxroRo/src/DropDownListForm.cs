/*
 * Shows a borderless, topmost list of menu items in a scroll panel without taking focus, sized and
 * placed from a launcher rectangle and a screen. Initialize builds the items and computes the size
 * and position. OnLoad lays the items out, sets droppedDown and starts a static background worker
 * that sleeps while droppedDown is true. CloseDropDown reports progress 0, so the items are
 * removed on the form's thread and droppedDown is cleared. The worker then ends, and its
 * completion closes the form and clears the static worker. The worker, item list and touch
 * scroller are static and so are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxroRo.TouchSupport;

namespace IxroRo
{

    public class DropDownListForm : Form
    {
        /// <summary>
        /// Static, so at most one list runs a worker at a time; null means no list is open, and
        /// OnLoad waits for that.
        /// </summary>
        protected static BackgroundWorker ListBackgroundWorker;
        /// <summary>
        /// Static and cleared on every Initialize, so the indexes passed to ItemSelected are
        /// positions in the most recently initialized list.
        /// </summary>
        protected static List<MenuItem> MenuItemList;
        /// <summary>
        /// Replaced by every constructor; CloseDropDown disposes it and sets it to null.
        /// </summary>
        protected static TouchScrollSupporter touchScrollSupporter;
        protected Size formSize;
        /// <summary>
        /// True from OnLoad until CleanUpPreCloseDropDown runs; the worker's loop lasts exactly
        /// that long.
        /// </summary>
        protected bool droppedDown;

        protected bool scrollButtonsOverlap;
        protected Image dropDownMenuBackgroundImage;

        /// <summary>
        /// Guards the creation, progress report and teardown of the static worker.
        /// </summary>
        private readonly object thisLock = new object();

        private System.ComponentModel.IContainer components;
        private WrapScrollPanel scrollPanel;
        /// <summary>
        /// Raised with the clicked item's index in MenuItemList, just before the list closes.
        /// </summary>
        public event Action<int> ItemSelected;

        public DropDownListForm()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.White;
            scrollPanel.BackColor = Color.Transparent;
            scrollPanel.BorderStyle = BorderStyle.None;
            scrollPanel.ScrollPanelPadding = new Padding(0, AppMode.FontScaledValue(3), 0, AppMode.FontScaledValue(3));
            Padding = new Padding(3, 0, 3, 0);
            ControlHelper.ScaleFont(this, null);
            // Reading Handle creates the window now, because the touch scroller is bound to that
            // handle.
            touchScrollSupporter = new TouchScrollSupporter(Handle, scrollPanel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                dropDownMenuBackgroundImage?.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // The no-activate style means clicking the list leaves focus on the window that
                // opened it.
                cp.ExStyle = cp.ExStyle |
                             0x08000000 | //WS_EX_NOACTIVATE
                             0x00000008;  //WS_EX_TOPMOST   Draw always on top of all windows
                return cp;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size FormSize
        {
            get
            {
                return formSize;
            }
            set
            {
                formSize = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DroppedDown => droppedDown;

        [DefaultValue(false)]
        public bool ScrollButtonsOverlap
        {
            get
            {
                return scrollButtonsOverlap;
            }
            set
            {
                scrollButtonsOverlap = value;
            }
        }

        /// <summary>
        /// Must run before the form is shown. Rectangle supplies the launcher's position, and a
        /// zero size means no width or height limit. ControlHeight is used only when the list opens
        /// above the launcher, and controlWidth only for right alignment.
        /// </summary>
        public void Initialize(IEnumerable<MenuItemAdapter> itemAdapters, int controlWidth, int controlHeight, Rectangle rectangle, HorizontalAlignment align, Screen screen, bool scrollButtonsOverlap)
        {
            if (MenuItemList == null)
            {
                MenuItemList = new List<MenuItem>();
            }
            MenuItemList.Clear();
            foreach (var item in itemAdapters)
            {
                var menuItem = MenuItem.FromMenuItemAdapter(item);
                menuItem.Click += MenuItemOnClick;
                MenuItemList.Add(menuItem);
            }

            try
            {
                ScrollButtonsOverlap = scrollButtonsOverlap;

                // The width is the widest item text, with 25 as the floor.
                var width = 25;
                foreach (var item in MenuItemList)
                {
                    item.Font = Font;
                    width = Math.Max(TextRenderer.MeasureText(item.Text, item.Font).Width, width);
                    Controls.Add(item);
                }
                // For example, if the widest text is 80 and the launcher is 300 wide, 80 < 150, so
                // the width is min(140, scaled 250). A text 200 wide gives 280 instead, and X
                // moves right by 10 to centre the list.
                if ((rectangle.Size.Width == 0)||(width < (rectangle.Size.Width / 2)))
                {
                    width = Math.Min(width + 60, AppMode.FontScaledValue(250));
                }
                else
                {
                    width = Math.Max(30, rectangle.Size.Width - 20);
                    rectangle.X += 10;
                }

                // The starting value is the list's own space above and below the items, larger in
                // touch mode.
                var height = AppMode.TouchMode ? 14 : 8;

                foreach (var item in MenuItemList)
                {
                    // Styles other than Normal and Button keep a height of 10 and their existing
                    // margin.
                    int itemHeight = 10;
                    if (item.Style == MenuItemStyle.Normal)
                    {
                        // For example, a font height of 15 gives an item 21 high.
                        itemHeight = Convert.ToInt32((Font.Height)) + 6; //padding top and bottom
                        item.Margin = new Padding(0);
                    }
                    else if (item.Style == MenuItemStyle.Button)
                    {
                        itemHeight = AppMode.FontScaledValue((Font.Height));
                        item.Margin = AppMode.TouchMode ? new Padding(3) : new Padding(0);
                    }
                    item.Size = new Size(width, itemHeight);
                    height += item.Height + item.Margin.Size.Height;
                }

                if (rectangle.Size.Height != 0)
                {
                    //Let's not be larger than the control that launched us
                    if (height > rectangle.Size.Height)
                    {
                        height = rectangle.Size.Height;
                    }
                }

                //Check not to draw off the screen
                if (height > (screen.WorkingArea.Bottom - rectangle.Y - 5))
                {
                    // Near the bottom third, the list opens above the launcher instead. It is
                    // moved up by the launcher's height plus the list height, with at least 5
                    // from the top, and the height is then cut to the space left above.
                    if (rectangle.Y > (screen.WorkingArea.Top + screen.WorkingArea.Height * 0.66))
                    {
                        // Example: with a working area of 0 to 1000, Y 800, controlHeight 30 and
                        // height 400, there is only 195 of room below. Y becomes max(5, 370) =
                        // 370, and the height becomes 800 - 30 - 370 = 400. With a height of 900,
                        // Y is 5 and the height shrinks to 765.
                        int testY = rectangle.Y;
                        //You are opening something close to the bottom of the screen
                        rectangle.Y = Math.Max(screen.WorkingArea.Top + 5, rectangle.Y - controlHeight - height);
                        height = testY - controlHeight - rectangle.Y;
                    }
                    else
                    {
                        // Higher up the screen, the list stays below and is cut to the room left.
                        height = Math.Min(height, (screen.WorkingArea.Bottom - rectangle.Y - 5));
                    }
                }
                else
                {
                    //clamp eternal height, much like above but for when the overall height is small
                    height = Math.Min(height, (screen.WorkingArea.Bottom - rectangle.Y - 5));
                }

                // Kept in FormSize because Bounds below also applies the rectangle's size, and
                // OnLoad restores this one.
                FormSize = new Size(width, height);
                Size = FormSize;

                // Touch mode without an image uses a solid colour; otherwise the image, which may
                // be null, is set.
                if ((dropDownMenuBackgroundImage == null) && AppMode.TouchMode)
                {
                    BackColor = GalretiaColors.DisabledImageColor;
                }
                else
                {
                    BackgroundImage = dropDownMenuBackgroundImage;
                }

                // With an image, white areas become see-through, so its non-rectangular edges show
                // the window below.
                if (BackgroundImage != null)
                {
                    BackgroundImageLayout = ImageLayout.Stretch;
                    BackColor = Color.Transparent;
                    TransparencyKey = Color.White;
                }

                // The list's right edge is lined up with the launcher's right edge, kept 10 inside
                // the working area on both sides. For example, with X 500, Width 200 and
                // controlWidth 100, X becomes 400.
                if (align == HorizontalAlignment.Right)
                {
                    rectangle.X = Math.Max(screen.WorkingArea.Left + 10, rectangle.X - Width + controlWidth);
                    rectangle.X = Math.Min(screen.WorkingArea.Right - Width - 10, rectangle.X);
                }

                Bounds = rectangle;
            }
            catch (Exception e)
            {
                // On failure the error is only logged, and the form keeps whatever was set before
                // the exception.
                Helper.LogError(e);
            }
        }

        private void MenuItemOnClick(object sender, EventArgs eventArgs)
        {
            // A click that ends a touch scroll only clears the hover highlight, and the list stays
            // open.
            if (TouchScrollSupporter.ScrollingNow)
            {
                foreach (var item in MenuItemList)
                {
                    item.ClearMouseOver();
                }
                return;
            }

            if (sender is MenuItem menuItem)
            {
                // IndexOf gives -1 if the sender is no longer in the shared list.
                var index = MenuItemList.IndexOf(menuItem);
                ItemSelected?.Invoke(index);
            }
            CloseDropDown();
        }

        /// <summary>
        /// Hides the base property: once scrollPanel sits on this form, items added go into its
        /// inner panel. During InitializeComponent, scrollPanel has no parent yet, so adding
        /// scrollPanel itself reaches the form. Calls made through a Control reference still use
        /// the base collection.
        /// </summary>
        public new Control.ControlCollection Controls
        {
            get
            {
                if ((scrollPanel != null) && (scrollPanel.Parent != null) && (scrollPanel.Parent.Equals(this)))
                {
                    return scrollPanel.PanelMain.Controls;
                }
                return base.Controls;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // Initialize's Bounds assignment may have applied the launcher's size, so the
                // computed size is set again here.
                Size = formSize;
                if (BackgroundImage != null)
                {
                    // Stretches the background to the final size using the nine-grid
                    // transformation.
                    BackgroundImage = NineGridHelper.TransformNineGridImage(BackgroundImage, formSize);
                }
                scrollPanel.ScrollButtonsOverlap = scrollButtonsOverlap;
                scrollPanel.LayoutControls();
                droppedDown = true;
                // Blocks until the previous list's completion handler sets the static worker to
                // null.
                while (ListBackgroundWorker != null)
                {
                    Thread.Sleep(50);
                }
                lock (thisLock)
                {
                    ListBackgroundWorker = new BackgroundWorker
                    {
                        WorkerReportsProgress = true
                    };
                    ListBackgroundWorker.DoWork += ListBackgroundWorkerDoWork;
                    ListBackgroundWorker.ProgressChanged += ListBackgroundWorkerProgressChanged;
                    ListBackgroundWorker.RunWorkerCompleted += ListBackgroundWorkerRunWorkerCompleted;
                    ListBackgroundWorker.RunWorkerAsync(new object[0]);
                }
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
                CleanUpPreCloseDropDown();
                CleanUpPostCloseDropDown();
            }
        }

        protected void ListBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Polls every 50 ms. The worker finishes only after CleanUpPreCloseDropDown clears
                // droppedDown.
                while (droppedDown)
                {
                    Thread.Sleep(50);
                }
            }
            catch (Exception exception)
            {
                Helper.LogError(exception);
                CloseDropDown();
            }
        }

        protected void ListBackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Under Mono the worker reports on the first window thread, not the list's own: it
                // goes on here, so the list's windows are only changed on their thread.
                if (InvokeRequired)
                {
                    // Re-posts the call to the form's thread and returns without acting.
                    BeginInvoke(new ProgressChangedEventHandler(ListBackgroundWorkerProgressChanged), sender, e);
                }
                else if (e.ProgressPercentage == 0)
                {
                    // Only progress 0, which CloseDropDown sends, starts the teardown.
                    CleanUpPreCloseDropDown();
                }
            }
            catch (Exception exception)
            {
                Helper.LogError(exception);
            }
        }

        protected void ListBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                // Completion is handled on the form's thread, where Close must run.
                BeginInvoke(new RunWorkerCompletedEventHandler(ListBackgroundWorkerRunWorkerCompleted), sender, e);
                return;
            }
            CleanUpPostCloseDropDown();
        }

        public void CloseDropDown()
        {
            try
            {
                lock (thisLock)
                {
                    // With no worker running, the call does nothing, because the list is not
                    // loaded or is already closing.
                    if (ListBackgroundWorker != null)
                    {
                        if (touchScrollSupporter != null)
                        {
                            touchScrollSupporter.Dispose();
                            touchScrollSupporter = null;
                        }
                        // Starts the close chain: ProgressChanged clears droppedDown, the worker
                        // loop ends, and RunWorkerCompleted closes the form.
                        ListBackgroundWorker.ReportProgress(0);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
                // If the chain cannot start, both teardown steps run directly.
                CleanUpPreCloseDropDown();
                CleanUpPostCloseDropDown();
            }
        }

        private void CleanUpPreCloseDropDown()
        {
            // Removes the items first so nothing can be clicked while the worker finishes, and
            // disposes them here, on the list's own thread.
            var items = scrollPanel.PanelMain.Controls.Cast<Control>().ToArray();
            scrollPanel.PanelMain.Controls.Clear();
            foreach (var item in items)
            {
                item.Dispose();
            }
            droppedDown = false;
        }

        private void CleanUpPostCloseDropDown()
        {
            // After closing, the handlers are unhooked and the static worker cleared, which
            // releases any OnLoad waiting to open a new list.
            Close();
            lock (thisLock)
            {
                if (ListBackgroundWorker != null)
                {
                    ListBackgroundWorker.DoWork -= ListBackgroundWorkerDoWork;
                    ListBackgroundWorker.ProgressChanged -= ListBackgroundWorkerProgressChanged;
                    ListBackgroundWorker.RunWorkerCompleted -= ListBackgroundWorkerRunWorkerCompleted;
                }
                ListBackgroundWorker = null;
            }
        }
        /// <summary>
        /// Builds the scroll panel to fill the form, with items flowing top-down, inside a
        /// borderless form placed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.scrollPanel = new IxroRo.WrapScrollPanel();
            ((System.ComponentModel.ISupportInitialize)(this.scrollPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scrollPanel.PanelMain)).BeginInit();
            this.SuspendLayout();
            //
            // scrollPanel
            //
            this.scrollPanel.BackColor = System.Drawing.Color.White;
            this.scrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollPanel.Location = new System.Drawing.Point(10, 10);
            this.scrollPanel.Margin = new System.Windows.Forms.Padding(0);
            this.scrollPanel.Name = "scrollPanel";
            this.scrollPanel.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
            //
            // scrollPanel.PanelMain
            //
            this.scrollPanel.PanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scrollPanel.PanelMain.BorderColor = System.Drawing.Color.Black;
            this.scrollPanel.PanelMain.BorderThickness = 0;
            this.scrollPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.scrollPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.scrollPanel.PanelMain.Location = new System.Drawing.Point(0, 0);
            this.scrollPanel.PanelMain.ManualLayout = false;
            this.scrollPanel.PanelMain.Name = "MainPanel";
            this.scrollPanel.PanelMain.Padding = new System.Windows.Forms.Padding(1);
            this.scrollPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.scrollPanel.PanelMain.RoundedRectRadiusUpper = 0;
            this.scrollPanel.PanelMain.Size = new System.Drawing.Size(247, 80);
            this.scrollPanel.PanelMain.TabIndex = 0;
            this.scrollPanel.ScrollButtonDownBackColor = IxroRo.GalretiaColors.BackColorFrame;
            this.scrollPanel.ScrollButtonUpBackColor = IxroRo.GalretiaColors.BackColorFrame;
            this.scrollPanel.ScrollPanelPadding = new System.Windows.Forms.Padding(0);
            this.scrollPanel.Size = new System.Drawing.Size(264, 244);
            this.scrollPanel.TabIndex = 0;
            //
            // DropDownListForm
            //
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.Controls.Add(this.scrollPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DropDownListForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            ((System.ComponentModel.ISupportInitialize)(this.scrollPanel.PanelMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scrollPanel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
