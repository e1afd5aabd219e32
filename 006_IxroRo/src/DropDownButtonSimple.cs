/*
 * Provides a button control that opens a list of menu items in a separate drop-down window. Items
 * are held in a list on each button, while the open window, its background worker and its thread
 * are kept in static fields, so one drop-down can be open at a time across all buttons. A mouse
 * press calls ShowItNow, which works out a screen rectangle and passes it to ShowDropDown.
 * ShowDropDown starts the worker, whose DoWork sizes and places the window and runs its message
 * loop. An item click reports progress to the starting thread, which closes the window and raises
 * MenuItemSelectedEvent. When the loop ends, the message filter is removed and the static fields
 * are cleared so the next open can start.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using IxroRo.Properties;
using System.Windows.Forms;
using System.Linq;

namespace IxroRo
{
    /// <summary>
    /// As an IMessageFilter, the button watches application messages while its drop-down is open,
    /// so that it can close the window on clicks outside it.
    /// </summary>
    public class DropDownButtonSimple : Control, IMessageFilter
    {
        /// <summary>
        /// Raised from OnMouseDown before the drop-down opens, so subscribers can refill or change
        /// the items first.
        /// </summary>
        public delegate void PreDropDownEventHandler();
        public event EventHandler<MenuItemSelectedEventArgs> MenuItemSelectedEvent;
        public event PreDropDownEventHandler evPreDropDownEventHandler;

        /// <summary>
        /// Static: it is non-null only while a drop-down from any button is open, and ShowDropDown
        /// uses that to toggle the window closed.
        /// </summary>
        protected static BackgroundWorker backgroundWorker;
        /// <summary>
        /// Static window built in DoWork; it is null whenever no drop-down is open, so
        /// CloseDropDown and PreFilterMessage test it first.
        /// </summary>
        protected static DropDownMenuSimple dropDownMenu;
        protected DropDownMenuItemSimple selectedItem;
        /// <summary>
        /// Items in display order; indexes in this list are the ones reported through
        /// MenuItemSelectedEvent.
        /// </summary>
        protected SemiConcurrentList<DropDownMenuItemSimple> itemList = new SemiConcurrentList<DropDownMenuItemSimple>();
        /// <summary>
        /// When set and the app is in touch mode, the drop-down is centered over this control's
        /// screen area instead of hanging under the button.
        /// </summary>
        protected Control boundsControl;
        protected bool scrollButtonsOverlap;
        protected Image dropDownButtonImagedesable;
        protected Image dropDownButtonImage;
        protected Image dropDownButtonImagePressed;
        protected Image dropDownMenuBackgroundImage;
        /// <summary>
        /// Shows the disabled image and stops ShowDropDown from opening anything when false.
        /// </summary>
        private bool dropDownEnable = true;
        /// <summary>
        /// Set while the pointer is over the button; it only changes the fill color of the fallback
        /// arrow painted in OnPaint.
        /// </summary>
        protected bool mouseOver;

        public DropDownButtonSimple()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// Runs for each application message while the filter is registered, which is from
        /// ShowDropDown until RunWorkerCompleted.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Only these three message ids are checked; any of them with the pointer outside the
            // open window closes it.
            if (m.Msg == 0x101 || m.Msg == 0xa1 || m.Msg == 0x201)
            {
                if (dropDownMenu != null)
                {
                    Point position = dropDownMenu.PointToClient(MousePosition);
                    if (!dropDownMenu.ClientRectangle.Contains(position))
                    {
                        CloseDropDown();
                    }
                }
            }
            // Returning false lets every message continue to its normal target, so a click outside
            // the menu both closes it and still reaches the control under it.
            return false;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control BoundsControl    
        {
            get { return boundsControl;  }
            set { boundsControl = value; }    
        }

        [DefaultValue(null)]
        public Image DropDownPanelImage
        {
            get { return dropDownMenuBackgroundImage; }
            set { dropDownMenuBackgroundImage = value; }
        }

        [DefaultValue(null)]
        public Image DropDownButtonImage
        {
            get { return dropDownButtonImage; }
            set { dropDownButtonImage = value; }
        }

        [DefaultValue(null)]
        public Image DropDownButtonImagePressed
        {
            get { return dropDownButtonImagePressed; }
            set { dropDownButtonImagePressed = value; }
        }

        [DefaultValue(null)]
        public Image DropDownButtonImageDesable
        {
            get { return dropDownButtonImagedesable; }
            set { dropDownButtonImagedesable = value; }
        }

        public bool DropDownEnable
        {
            get { return dropDownEnable; }
            // The background image is updated at once, showing the idle image when enabled and the
            // disabled image otherwise.
            set { dropDownEnable = value; SetDropDownImage(dropDownEnable); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<DropDownMenuItemSimple> DropDownItems
        {
            // Returns a read-only snapshot, so callers cannot change the item list through it.
            get { return itemList.GetReadOnlyCollection();  } 
        }
        
        [DefaultValue(false)]
        public bool ScrollButtonsOverlap
        {
            get { return scrollButtonsOverlap; }
            set { scrollButtonsOverlap = value;  }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DropDownMenuItemSimple SelectedItem
        {
            get { return selectedItem; }
            set { SetSelectedItem(value); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get
            {
                // Gives -1 when nothing is selected, because the lookup is by item reference.
                return itemList.IndexOf(selectedItem);
            }
            set
            {
                ReadOnlyCollection<DropDownMenuItemSimple> Items = itemList.GetReadOnlyCollection();
                // An out-of-range index such as -1 or Count clears the selection instead of
                // throwing.
                if (value >= 0 && value < Items.Count)
                {
                    SelectedItem = Items[value];
                }
                else
                {
                    SelectedItem = null;
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get
            {
                if (selectedItem == null)
                    return String.Empty;

                return selectedItem.Text;
            }
            set
            {
                // The first item whose Text equals the value is selected; a value with no match,
                // or null, clears the selection.
                var items = itemList.GetReadOnlyCollection().ToList();
                SelectedItem = items.FirstOrDefault(x => x.Text.Equals(value));
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MenuItemsCount
        {
            get { return itemList.Count; }
        }
        
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Sets the idle image, or the disabled image when DropDownEnable is false.
            SetDropDownImage(false);
            if (Parent != null)
            {
                Parent.LostFocus  += new EventHandler(Parent_LostFocus); 
            }
            // Loss of focus on either the parent or the button closes any open drop-down.
            this.LostFocus += new EventHandler(Parent_LostFocus); 
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Closes an open drop-down before the handle goes away.
            CloseDropDown();
            base.OnHandleDestroyed(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            if (evPreDropDownEventHandler != null)
            {
                evPreDropDownEventHandler();
            }
            ShowItNow();
        }

        public void ShowItNow()
        {
            // Shows the pressed image; OnMouseUp switches it back to the idle one.
            SetDropDownImage(true);
            if (Parent != null)
            {
                Parent.Focus();
                // In touch mode with a BoundsControl, the drop-down is centered over that
                // control's screen rectangle. Otherwise it gets a zero-size rectangle at the
                // button's lower-left corner and is aligned to the right.
                if (BoundsControl != null && AppMode.TouchMode)
                {
                    var screenRect = new Rectangle(BoundsControl.PointToScreen(new Point()), BoundsControl.Size);
                    ShowDropDown(HorizontalAlignment.Center, screenRect, Screen.FromControl(this));
                }
                else
                {
                    Point screenPoint = Parent.PointToScreen(Location);
                    // Moves the anchor point below the button. The zero size tells DoWork that no
                    // width or height limit applies.
                    screenPoint.Y += Height;
                    var screenRect = new Rectangle(screenPoint, new Size());
                    ShowDropDown(HorizontalAlignment.Right, screenRect, Screen.FromControl(this));
                }

                Parent.Focus();
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            SetDropDownImage(false);
        }

        public void SetDropDownImage(bool down)
        {
            // When disabled, the disabled image is shown whatever the pressed state.
            if (DropDownEnable)
                BackgroundImage = down ? dropDownButtonImagePressed : dropDownButtonImage;
            else 
                BackgroundImage = dropDownButtonImagedesable;
        }

        public void MenuItemsClear()
        {
            itemList.Clear();
        }

        public DropDownMenuItemSimple MenuItemsGetByIndex(int index)
        {
            ReadOnlyCollection<DropDownMenuItemSimple> Items = itemList.GetReadOnlyCollection();
            if (index >= 0 && index < Items.Count)
            {
                return Items[index];
            }
            return null;
        }

        public DropDownMenuItemSimple MenuItemsFind(string item)
        {
            if (item == null)
            {
                return null;
            }

            ReadOnlyCollection<DropDownMenuItemSimple> Items = itemList.GetReadOnlyCollection();
            return Items.FirstOrDefault(x => x.Text.Equals(item));
        }

        public void MenuItemsAdd(MenuItemStyle style)
        {
            // Separators are given light gray for their line and no click handler; other styles
            // use black text.
            MenuItemsAdd(style, "", style == MenuItemStyle.Separator ? Color.LightGray : Color.Black, null);
        }

        public void MenuItemsAdd(string text, EventHandler eventHandler)
        {
            MenuItemsAdd(text, Color.Black, eventHandler);
        }

        public void MenuItemsAdd(string text, bool selectable, EventHandler eventHandler)
        {
            var menu =  new DropDownMenuItemSimple(text, Color.Black);
            menu.Selectable = selectable;
            MenuItemsAdd(menu, eventHandler);
        }

        public void MenuItemsAdd(string text, Color foreColor, EventHandler eventHandler)
        {
            DropDownMenuItemSimple item = new DropDownMenuItemSimple(text, foreColor);
            MenuItemsAdd(item, eventHandler);
        }

        public void MenuItemsAdd(MenuItemStyle style, string text, Color foreColor, EventHandler eventHandler)
        {
            DropDownMenuItemSimple item = new DropDownMenuItemSimple(style, text, foreColor);
            MenuItemsAdd(item, eventHandler);
        }

        public void MenuItemsAdd(string text, bool selectable, Color foreColor)
        {
            var menu =  new DropDownMenuItemSimple(text, foreColor);
            menu.Selectable = selectable;
            MenuItemsAdd(menu);
        }

        public void MenuItemsAdd(DropDownMenuItemSimple item)
        {
            MenuItemsAdd(item, null);
        }

        public void MenuItemsAdd(DropDownMenuItemSimple item, EventHandler eventHandler)
        {
            // Separators get no click handlers at all, so they never change the selection or
            // report a click.
            if (item.Style != MenuItemStyle.Separator)
            {
                // The internal handler is attached first, so the selection is already updated when
                // the caller's handler runs.
                item.Click += new EventHandler(item_Click); 
                if (eventHandler != null)
                {
                    item.Click += eventHandler;
                }
            }
            itemList.Add(item);
        }

        private void item_Click(object sender, EventArgs e)
        {
            // Only clicks raised by menu items are handled.
            var item = sender as DropDownMenuItemSimple;
            if (item == null)
                return;

            var index = itemList.IndexOf(item);
            // Items marked not selectable still report their click, but leave the current
            // selection as it is.
            if (item.Selectable)
            {
                SelectedIndex = index;
            }

            // The click is passed through the worker's progress report so that ProgressChanged
            // handles it on the thread that started the worker.
            this.NotifyBackgroundWorker(DropDownAsyncEnum.ItemSelected, index);
        }

        public List<string> MenuItemsGetList()
        {
            ReadOnlyCollection<DropDownMenuItemSimple> Items = itemList.GetReadOnlyCollection();
            return Items.Select(x => x.Text).ToList();
        }

        public virtual void ShowDropDown(HorizontalAlignment align, Rectangle r, Screen screen)
        {
            // If a drop-down is already open, from this button or another, the call closes it and
            // returns. A second press therefore acts as a toggle.
            if (backgroundWorker != null)
            {
                CloseDropDown();
                return;
            }

            if (DropDownEnable)
            {
                // The filter and the worker are set up only when the drop-down is enabled. A
                // disabled button shows nothing and registers nothing.
                System.Windows.Forms.Application.AddMessageFilter(this);
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
                backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
                // The argument array order (rectangle, alignment, screen) must match the indexes
                // 0, 2 and 1 read back in DoWork.
                backgroundWorker.RunWorkerAsync(new object[] { r, align, screen });
            }
        }

        protected void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The snapshot of items is taken once and used for both the width pass and the height
            // pass.
            var items = DropDownItems;
            try
            {
                var args = ((object[])e.Argument);
                Rectangle r = (Rectangle)args[0];
                Screen screen = (Screen)args[2];
                dropDownMenu = new DropDownMenuSimple();
                dropDownMenu.ScrollButtonsOverlap = scrollButtonsOverlap;

                var calculatedMenuWidth = 25;
                // The first pass marks the selected item, copies the button's font and adds each
                // item to the window. It also finds the widest text, with 25 pixels as the
                // minimum.
                foreach (DropDownMenuItemSimple di in items)
                {
                    di.Selected = (SelectedItem == di);
                    di.Font = this.Font;
                    calculatedMenuWidth = Math.Max(TextRenderer.MeasureText(di.Text, di.Font).Width, calculatedMenuWidth);
                    dropDownMenu.Controls.Add(di);
                }

                // With a bounded rectangle the text width is ignored. A 200-pixel rectangle gives
                // a width of 180, with the window shifted 10 pixels right to center it.
                if (r.Size.Width != 0)
                {
                    calculatedMenuWidth = Math.Max(30, r.Size.Width - 20); // assumption: drop-down really appears on the left.
                    r.X += 10;
                }
                else
                {
                    // With an unbounded rectangle, 60 pixels are added to the widest text and the
                    // result is capped by a font-scaled 250. For example, text 80 wide gives a
                    // menu 140 wide.
                    calculatedMenuWidth = Math.Min(calculatedMenuWidth + 60, AppMode.FontScaledValue(250));
                }

                // Fixed vertical padding, added before each item's height.
                var dropDownHeight = AppMode.TouchMode ? 14 /* padding */ : 8;  /* padding */ ;
                foreach (DropDownMenuItemSimple di in items)
                {
                    // Each item height starts at 10 pixels. Separators use the font height plus 6,
                    // and buttons use a font-scaled font height with a 3-pixel margin in touch
                    // mode.
                    var margin = 10;
                    if (di.Style == MenuItemStyle.Separator)
                    {
                        margin = Convert.ToInt32(Font.Height) + 6;
                        di.Margin = AppMode.TouchMode ? new Padding(0) : new Padding(0);
                    }
                    else if (di.Style == MenuItemStyle.Button)
                    {
                        margin = AppMode.FontScaledValue(Font.Height);
                        di.Margin = AppMode.TouchMode ? new Padding(3) : new Padding(0);
                    }

                    di.Size = new Size(calculatedMenuWidth, margin);
                    // The total height adds each item's height and its vertical margin.
                    dropDownHeight += di.Height + di.Margin.Size.Height;
                }


                // A bounded rectangle also caps the height, so the menu never grows past the area
                // it covers.
                if (r.Size.Height != 0)
                {
                    if (dropDownHeight > r.Size.Height)
                    {
                        dropDownHeight = r.Size.Height;  // assumption: drop-down really appears under the control I am associated with
                    }
                }

                // trying to make sure the drop-down will be on desktop
                if (dropDownHeight > screen.WorkingArea.Height - r.Y - 5)
                {
                    // not enough space below, open upwards when low on the screen
                    if (r.Y > screen.WorkingArea.Height * 0.66)
                    {
                        // Opens upward above the button, no higher than 5 pixels from the top.
                        // With a working height of 1000, r.Y 900, a button height of 20 and 300
                        // needed, r.Y becomes 580 and the height stays 300. If 1000 were needed,
                        // r.Y becomes 5 and the height 875.
                        var oldY = r.Y;
                        r.Y = Math.Max(5, r.Y - Height - dropDownHeight);
                        dropDownHeight = oldY - Height - r.Y;
                    }
                    else
                    {
                        // adjust the height as far as we can
                        dropDownHeight = Math.Min(dropDownHeight, screen.WorkingArea.Height - r.Y - 5);
                    }
                }

                // FormSize is set together with Size, and both take the same computed value.
                dropDownMenu.FormSize = new Size(calculatedMenuWidth, dropDownHeight);
                dropDownMenu.Size = dropDownMenu.FormSize;
                // In touch mode without a panel image, the built-in drop-down background is used.
                if (this.dropDownMenuBackgroundImage == null && AppMode.TouchMode)
                {
                    dropDownMenu.BackgroundImage = Resources.DropDownBackground;
                }
                else
                {
                    dropDownMenu.BackgroundImage = this.dropDownMenuBackgroundImage;
                }
                // With a background image, white pixels are made see-through, so the image's white
                // areas show what is behind the window.
                if (dropDownMenu.BackgroundImage != null)
                {
                    dropDownMenu.BackgroundImageLayout = ImageLayout.Stretch;
                    dropDownMenu.BackColor = Color.Transparent;
                    dropDownMenu.TransparencyKey = Color.White;
                }

                HorizontalAlignment align = (HorizontalAlignment)args[1];
                // For right alignment the menu's right edge is lined up with the button's right
                // edge. It is then clamped to stay at least 10 pixels inside both sides of the
                // working area.
                if (align == HorizontalAlignment.Right)
                {

                    r.X = Math.Max(screen.WorkingArea.Left + 10, r.X - dropDownMenu.Width + Width);
                    r.X = Math.Min(screen.WorkingArea.Right - dropDownMenu.Width - 10, r.X);
                }

                dropDownMenu.Bounds = r;

                // Runs a message loop for the window on the worker thread. DoWork returns only
                // when the window closes, and that ends the worker.
                System.Windows.Forms.Application.Run(dropDownMenu);
            }
            catch (Exception ex)
            {
                // Errors are logged, not thrown, so the worker still completes and clears the
                // shared state.
                Helper.LogError(ex);
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // The progress value carries the DropDownAsyncEnum kind, and UserState carries the
                // clicked item's index.
                if ((DropDownAsyncEnum)e.ProgressPercentage == DropDownAsyncEnum.ItemSelected)
                {
                    CloseDropDown();
                    // The handler is copied to a local before the null check and the call.
                    var selectMenuItem = MenuItemSelectedEvent;
                    if (selectMenuItem != null)
                    {
                        selectMenuItem(this, new MenuItemSelectedEventArgs((int)e.UserState));
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
            }
        }

        /// <summary>
        /// Runs once the drop-down loop has ended. Clearing both static fields is what lets
        /// ShowDropDown open a new drop-down later.
        /// </summary>
        protected void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            System.Windows.Forms.Application.RemoveMessageFilter(this);
            dropDownMenu = null;

            if (backgroundWorker != null)
            {
                backgroundWorker.DoWork -= new DoWorkEventHandler(backgroundWorker_DoWork);
                backgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
                backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            }
            backgroundWorker = null;
        }

        public void NotifyBackgroundWorker(DropDownAsyncEnum progress, object userState)
        {
            try
            {
                // Does nothing when no drop-down is open.
                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress((int)progress, userState);
                }
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
            }
        }

        protected void Parent_LostFocus(object sender, EventArgs e)
        {
            CloseDropDown();
        }

        /// <summary>
        /// Static, so any button or caller can close whichever drop-down is open. It does nothing
        /// when none is.
        /// </summary>
        public static void CloseDropDown()
        {
            if (dropDownMenu != null)
            {
                dropDownMenu.CloseDropDown();
            }
        }

        private void SetSelectedItem(DropDownMenuItemSimple item)
        {
            // Setting the same item again does nothing, and neither does setting null when nothing
            // is selected.
            if (item == selectedItem)
            {
                return;
            }

            if (selectedItem != null)
            {
                // The old item is repainted at once to drop its check mark. The new item is only
                // flagged; DoWork sets every item's flag again when the menu opens.
                selectedItem.Selected = false;
                selectedItem.Invalidate();
            }

            selectedItem = item;

            if (selectedItem != null)
            {
                selectedItem.Selected = true;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            mouseOver = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseOver = false;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A disabled button paints nothing, not even the base background.
            if (!DropDownEnable)
                return;

            base.OnPaint(e);

            // Without a background image, a gray square holding a chevron is drawn in place of
            // one.
            if (BackgroundImage == null)
            {
                var val = 0;
                // The square's side is always odd. In touch mode it is the height less one when
                // even. Otherwise it comes from the height table below, or for heights over 33
                // from two-thirds of the height plus one, rounded and made odd: a height of 40
                // gives 28, then 27.
                if (AppMode.TouchMode)
                {
                    val = Height;
                    if (Height > Width)
                    {
                        Height = Width;  // special hack
                    }

                    if (Helper.IsEven(val))
                    {
                        val = val - 1;
                    }
                }
                else if (Height <= 12)
                {
                    val = 9;
                }
                else if (Height <= 16)
                {
                    val = 11;
                }
                else if (Height <= 20)
                {
                    val = 13;
                }
                else if (Height <= 22)
                {
                    val = 15;
                }
                else if (Height <= 24)
                {
                    val = 17;
                }
                else if (Height <= 26)
                {
                    val = 19;
                }
                else if (Height <= 30)
                {
                    val = 21;
                }
                else if (Height <= 33)
                {
                    val = 23;
                }
                else
                {
                    val = Convert.ToInt32((Height * 2f / 3f) + 1);
                    if (Helper.IsEven(val))
                    {
                        val = val - 1;
                    }
                }

                // Sets both the stroke length and the depth of the chevron. A height of 18 gives
                // 3.
                var lineWidth = Height / 6;

                // The chevron starts half its width left of center and sits about mid-height.
                // Point 2 is its lower tip and point 3 its right end.
                var point1 = new Point(((Width - val) / 2) + (val / 2) - lineWidth, (Height / 2) - ((lineWidth + 3) / 2));
                var point2 = new Point(point1.X + lineWidth, point1.Y + lineWidth);
                var point3 = new Point(point1.X + (lineWidth * 2), point1.Y);
                // The "a" points repeat the chevron one pixel lower. The "b" points widen it by a
                // further pixel on each side, so it looks thicker.
                var point1a = new Point(point1.X, point1.Y + 1);
                var point2a = new Point(point2.X, point2.Y + 1);
                var point3a = new Point(point3.X, point3.Y + 1);
                var pointb = new Point(point1a.X - 1, point1a.Y);
                var point2b = new Point(point2a.X, point2a.Y + 1);
                var point3b = new Point(point3a.X + 1, point3a.Y);

                // A square of side val-1 is centered in the control. Its fill is darker while the
                // pointer is over the button.
                var rect = new Rectangle((Width - val) / 2, (Height - val) / 2, val - 1, val - 1);
                using (Brush brush = new SolidBrush(this.mouseOver ? Color.FromArgb(197, 197, 197) : Color.Gainsboro))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }

                using (Pen pen = new Pen(Color.DimGray))
                {
                    e.Graphics.DrawLine(pen, point1, point2);
                    e.Graphics.DrawLine(pen, point2, point3);

                    e.Graphics.DrawLine(pen, point1a, point2a);
                    e.Graphics.DrawLine(pen, point2a, point3a);

                    // 12 line height is the smallest that this second set of lines can be drawn without to many artifacts
                    if (Height > 12)
                    {
                        e.Graphics.DrawLine(pen, pointb, point2b);
                        e.Graphics.DrawLine(pen, point2b, point3b);
                    }
                }

                using (Pen pen = new Pen(Color.DarkGray))
                {
                    e.Graphics.DrawRectangle(pen, rect);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
