/*
 * Shows a button that opens a list of MenuItemAdapter entries in a DropDownListForm. That form
 * runs its own message loop on a pool thread started by Task.Run. ShowItNow picks the screen
 * rectangle the list hangs from: a bounds control in touch mode, a hosting ComboBox, or the
 * button's bottom edge. It then passes that rectangle to ShowDropDown. While the list is open, the
 * button sits in the application message filter chain and closes the list when certain input lands
 * outside it. A pick in the list comes back through DropDownListFormOnItemSelected, which moves to
 * the UI thread, marks the item, runs its Click handler and raises MenuItemSelected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxroRo.Properties;
using GalretiaLog;

namespace IxroRo
{
    public class DropDownButton : Control, IMessageFilter
    {
        /// <summary>
        /// Shared by every DropDownButton instance. It is set when a list form is created and reset
        /// by the cleanup continuation only if it still refers to that same form, so a newer form
        /// opened meanwhile is not cleared.
        /// </summary>
        protected static DropDownListForm DropDownListForm;
        public List<MenuItemAdapter> DropDownItems { get; } = new List<MenuItemAdapter>();
        /// <summary>
        /// Backing field for SelectedItem; it changes only through SetSelectedItem, which also
        /// keeps each item's Selected flag in step.
        /// </summary>
        protected MenuItemAdapter selectedItem;
        /// <summary>
        /// Set on mouse enter and cleared on leave; OnPaint uses it to choose the fill colour
        /// behind the arrow.
        /// </summary>
        protected bool mouseOver;
        private IContainer components;

        /// <summary>
        /// Guards the selection callback against the cleanup continuation in ShowDropDown; the
        /// callback only tries to take it and drops the selection if cleanup holds it.
        /// </summary>
        private readonly object lockDropDownListFormOnItemSelected = new object();

        /// <summary>
        /// Turns on owner-drawn, double-buffered painting that redraws on resize and allows a
        /// transparent back colour; background images are stretched over the whole control.
        /// </summary>
        public DropDownButton()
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
        /// When set and the app is in touch mode, ShowItNow centres the list on this control's
        /// screen rectangle instead of opening it below the button.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control BoundsControl { get; set; }


        [DefaultValue(null)]
        public Image DropDownPanelImage { get; set; }

        [DefaultValue(null)]
        public Image DropDownButtonImage { get; set; }

        [DefaultValue(null)]
        public Image DropDownButtonImagePressed { get; set; }

        [DefaultValue(null)]
        public Image DropDownButtonImageDisable { get; set; }

        private bool dropDownEnable = true;

        /// <summary>
        /// The setter refreshes the background image at once; while false, ShowDropDown returns
        /// without opening and OnPaint draws nothing.
        /// </summary>
        public bool DropDownEnable
        {
            get { return dropDownEnable; }
            set { dropDownEnable = value; SetDropDownImage(dropDownEnable); }
        }

        /// <summary>
        /// Passed unchanged to DropDownListForm.Initialize when the list is opened.
        /// </summary>
        [DefaultValue(false)]
        public bool ScrollButtonsOverlap { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MenuItemAdapter SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                SetSelectedItem(value);
            }
        }

        /// <summary>
        /// The getter gives -1 when nothing is selected. The setter clears the selection instead of
        /// throwing for out-of-range values, e.g. with 3 items both 3 and -1 set SelectedItem to
        /// null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get
            {
                return DropDownItems.IndexOf(selectedItem);
            }
            set
            {
                if (value >= 0 && value < DropDownItems.Count)
                {
                    SelectedItem = DropDownItems[value];
                }
                else
                {
                    SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// The getter returns an empty string when nothing is selected. The setter picks the first
        /// item whose text equals the value exactly; a null or unmatched value clears the
        /// selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get
            {
                if (selectedItem != null)
                    return selectedItem.Text;

                return String.Empty;
            }
            set
            {
                SelectedItem = DropDownItems.FirstOrDefault(x => x.Text.Equals(value));
            }
        }

        /// <summary>
        /// Reads the shared static form, so it can report a list that another instance opened.
        /// </summary>
        public bool IsDroppedDown => DropDownListForm != null && DropDownListForm.DroppedDown;

        /// <summary>
        /// Set on the worker thread as the list form is built, and cleared by the continuation once
        /// the form's message loop has ended.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDropdownShown { get; private set; }

        /// <summary>
        /// Acts as a toggle: a call while the list is shown closes it instead. Otherwise the form
        /// is created and run on a pool thread and the call returns at once. Exceptions while
        /// building or running the form are logged and swallowed, and the cleanup continuation
        /// still runs.
        /// </summary>
        public virtual void ShowDropDown(HorizontalAlignment align, Rectangle rectangle, Screen screen)
        {
            if (IsDropdownShown)
            {
                CloseDropDown();
                return;
            }
            if (!DropDownEnable)
            {
                return;
            }

            // Registered on the calling thread before the worker starts, so outside clicks are
            // seen as soon as the form appears.
            Application.AddMessageFilter(this);
            DropDownListForm form = null;
            Task.Run(() =>
            {
                try
                {
                    IsDropdownShown = true;
                    form = new DropDownListForm();
                    DropDownListForm = form;
                    form.Initialize(DropDownItems, Width, Height, rectangle, align, screen, ScrollButtonsOverlap);
                    form.ItemSelected += DropDownListFormOnItemSelected;
                    // Blocks this worker thread in the form's own message loop until the form
                    // closes; only then does the continuation run.
                    Application.Run(form);
                }
                catch (Exception e)
                {
                    e.LogError();
                }

            })

            .ContinueWith((task) =>
            {
                // Removes the filter, detaches the selection handler and resets IsDropdownShown,
                // so the next ShowDropDown opens a list rather than closing one.
                lock (lockDropDownListFormOnItemSelected)
                {
                    Application.RemoveMessageFilter(this);
                    if (form != null)
                        form.ItemSelected -= DropDownListFormOnItemSelected;
                    if (DropDownListForm == form)
                        DropDownListForm = null;
                    IsDropdownShown = false;
                }
            });
        }

        /// <summary>
        /// Reacts only to three listed message ids and lets every other message pass. It always
        /// returns false, so no message is consumed; it just closes the list as a side effect when
        /// the cursor is outside the checked area.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != 0x0201 && m.Msg != 0xA1 && m.Msg != 0x0101)
                return false;

            if (DropDownListForm == null)
                return false;

            var formBounds = DropDownListForm.RectangleToScreen(DropDownListForm.ClientRectangle);
            var containerBounds = RectangleToScreen(ClientRectangle);
            var parentContainerBounds = Parent.RectangleToScreen(Parent.ClientRectangle);

            // Rectangle.Union gives the smallest box holding both rectangles. A click in a gap
            // between the list form, the button and the parent therefore still counts as inside
            // and leaves the list open.
            var allRectangles = Rectangle.Union(formBounds, containerBounds);
            allRectangles = Rectangle.Union(parentContainerBounds, allRectangles);

            if (allRectangles.Contains(MousePosition))
                return false;

            CloseDropDown();

            return false;
        }

        /// <summary>
        /// Marks the image as pressed even when there is no parent, then returns without opening.
        /// The parent is focused before and after ShowDropDown so focus stays with the hosting
        /// control.
        /// </summary>
        public void ShowItNow()
        {
            SetDropDownImage(true);

            if (Parent == null)
                return;

            Parent.Focus();

            if (BoundsControl != null && (AppMode.TouchMode))
            {
                var bounds  = new Rectangle(BoundsControl.PointToScreen(new Point()), BoundsControl.Size);
                ShowDropDown(HorizontalAlignment.Center, bounds, Screen.FromControl(this));
            }
            else if (Parent is ComboBox)
            {
                // In a ComboBox, the anchor's left edge is the combo's text box, taken at the
                // button's Bottom in combo coordinates. The width is the full combo width unless
                // the text box has zero width, in which case it is 0.
                var comboBox = Parent as ComboBox;
                var parentLocation = comboBox.PointToScreen(new Point(comboBox.TextBox.Left, Bottom));
                var parentSize = new Size{Width = comboBox.TextBox.Width == 0 ? 0 : comboBox.Width, Height = 0};
                ShowDropDown(HorizontalAlignment.Right, new Rectangle(parentLocation, parentSize), Screen.FromControl(this));
            }
            else
            {
                // Location is in parent coordinates, so converting it through the parent gives the
                // button's top-left on screen; adding Height moves the anchor to its bottom edge.
                var parentLocation = Parent.PointToScreen(Location);
                parentLocation.Y += Height;

                ShowDropDown(HorizontalAlignment.Right, new Rectangle(parentLocation, Size.Empty), Screen.FromControl(this));
            }

            Parent.Focus();
        }

        public void HideItNow()
        {
            SetDropDownImage(false);
            CloseDropDown();
        }

        /// <summary>
        /// With the drop-down disabled, the disabled image is used whatever the down flag says.
        /// </summary>
        public void SetDropDownImage(bool down)
        {
            if (DropDownEnable)
                BackgroundImage = down ? DropDownButtonImagePressed : DropDownButtonImage;
            else
                BackgroundImage = DropDownButtonImageDisable;
        }

        /// <summary>
        /// Returns the first item whose text matches exactly, or null if none matches.
        /// </summary>
        public MenuItemAdapter MenuItemsFind(string item)
        {
            return DropDownItems.FirstOrDefault(x => x.Text.Equals(item));
        }

        /// <summary>
        /// Added as not selectable, so SetSelectedItem ignores it.
        /// </summary>
        public void MenuItemsAddSeparator()
        {
            MenuItemsAdd(Color.LightGray, "", false, MenuItemStyle.Separator, null);
        }

        public void MenuItemsAdd(string text = "", bool selectable = true, MenuItemStyle style = MenuItemStyle.TouchModeDependant, EventHandler eventHandler = null)
        {
            MenuItemsAdd(Color.Black, text, selectable, style, eventHandler);
        }

        public void MenuItemsAdd(Color foreColor, string text = "", bool selectable = true, MenuItemStyle style = MenuItemStyle.TouchModeDependant, EventHandler eventHandler = null)
        {
            MenuItemsAdd(new MenuItemAdapter(foreColor, text, selectable, true, style, eventHandler));
        }

        /// <summary>
        /// Appends to the end with no check for duplicates; the new item's position is the index
        /// later passed to MenuItemSelected.
        /// </summary>
        public void MenuItemsAdd(MenuItemAdapter item)
        {
            DropDownItems.Add(item);
        }

        /// <summary>
        /// Null clears selectedItem but leaves every item's Selected flag as it was. A
        /// non-selectable item leaves the selection unchanged. Otherwise every item's flag is
        /// cleared before the new one is set, so at most one flag stays true.
        /// </summary>
        private void SetSelectedItem(MenuItemAdapter item)
        {
            if (item == null)
            {
                selectedItem = null;
                return;
            }

            if (!item.Selectable)
                return;

            foreach (var dropdown in DropDownItems)
            {
                dropdown.Selected = false;
            }

             item.Selected = true;
             selectedItem = item;
        }

        /// <summary>
        /// Raised with the chosen index after the item's own Click handler has run.
        /// </summary>
        public event EventHandler<int> MenuItemSelected;
        /// <summary>
        /// Raised with null arguments on each click that is not part of a touch scroll, before the
        /// list opens.
        /// </summary>
        public event EventHandler DroppingDown;

        private void Parent_LostFocus(object sender, EventArgs e)
        {
            CloseDropDown();
        }

        /// <summary>
        /// Asking the form to close ends its message loop, which lets the continuation in
        /// ShowDropDown finish the cleanup; it does nothing when no form exists.
        /// </summary>
        public void CloseDropDown()
        {
            Application.RemoveMessageFilter(this);
            DropDownListForm?.CloseDropDown();
        }

        /// <summary>
        /// Called from the list form's thread. TryEnter does not wait, so a selection arriving
        /// while cleanup holds the lock is dropped. BeginInvoke only posts the work, so the lock is
        /// released before the helper runs on the UI thread.
        /// </summary>
        private void DropDownListFormOnItemSelected(int index)
        {
            if (!Monitor.TryEnter(lockDropDownListFormOnItemSelected))
                return;

            try
            {
                if (DropDownListForm == null)
                    return;

                if (this.InvokeRequired)
                    BeginInvoke(new Action(() => { DropDownListFormOnItemSelectedHelper(index); }));
                else
                    DropDownListFormOnItemSelectedHelper(index);
            }
            finally
            {
                Monitor.Exit(lockDropDownListFormOnItemSelected);
            }
        }

        /// <summary>
        /// Detaches itself from the form first, so further selections from the same form are
        /// ignored; bad input is logged as a warning rather than thrown.
        /// </summary>
        private void DropDownListFormOnItemSelectedHelper(int index)
        {
            if (DropDownListForm == null)
            {
                GalretiaLog.Log.Warning("DropDownListForm == null");
            }
            else
            {
                DropDownListForm.ItemSelected -= DropDownListFormOnItemSelected;
            }
            
            if (DropDownItems == null)
            {
                GalretiaLog.Log.Warning("DropDownItems == null");
                return;
            }

            // For example, with 4 items index 4 logs a warning and returns without changing the
            // selection.
            if (index < 0 || index >= DropDownItems.Count)
            {
                GalretiaLog.Log.Warning($"Invalid index: {index}, DropDownItems.Count: {DropDownItems.Count}");
                return;
            }
            
            var menuItemAdapter = DropDownItems[index];
            if (menuItemAdapter == null)
            {
                GalretiaLog.Log.Warning("menuItemAdapter == null");
                return;
            }
            
            SetSelectedItem(menuItemAdapter);

            // The item's Click handler gets this button as sender.
            if (menuItemAdapter.Click != null)
                menuItemAdapter.Click(this, new EventArgs());

            MenuItemSelected?.Invoke(this, index);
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

        /// <summary>
        /// Draws nothing at all while the drop-down is disabled, and only the base painting when a
        /// background image is set. Otherwise it works out an odd arrow width from Height and draws
        /// a chevron of three stacked strokes.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!DropDownEnable)
                return;

            base.OnPaint(e);

            if (BackgroundImage != null)
                return;

            int width;
            if (AppMode.TouchMode)
            {
                // In touch mode the width follows Height and is made odd, e.g. Height 24 gives 23.
                width = Height;
                if (Height > Width)
                    Height = Width;
                
                if (Helper.IsEven(width))
                    width--;
            }
            // Normal Mode
            else
            {
                // Height steps map to fixed odd widths, e.g. Height 18 gives 13.
                if (Height <= 12)
                    width = 9;
                else if (Height <= 16)
                    width = 11;
                else if (Height <= 20)
                    width = 13;
                else if (Height <= 22)
                    width = 15;
                else if (Height <= 24)
                    width = 17;
                else if (Height <= 26)
                    width = 19;
                else if (Height <= 30)
                    width = 21;
                else if (Height <= 33)
                    width = 23;
                else
                {
                    // For Height 34: 34*2/3+1 is about 23.67, which rounds to 24; being even, it
                    // becomes 23.
                    var value = Convert.ToInt32((Height * 2.0f) / 3.0f + 1);
                    if (Helper.IsEven(value))
                        value--;

                    width = value;
                }
            }

            // The V is 2*padding wide and padding tall. For example, Width 20 and Height 24 in
            // normal mode give width 17 and padding 4, so p1=(5,9), p2=(9,13), p3=(13,9). p4 to p6
            // repeat the V one pixel lower, and p7 to p9 widen the third stroke by a pixel at each
            // end.
            var padding = Height/6;
            var p1 = new Point((Width - width) / 2 + width / 2 - padding, Height / 2 - (padding + 3) / 2);
            var p2 = new Point(p1.X + padding, p1.Y + padding);
            var p3 = new Point(p1.X + padding * 2, p1.Y);
            var p4 = new Point(p1.X, p1.Y + 1);
            var p5 = new Point(p2.X, p2.Y + 1);
            var p6 = new Point(p3.X, p3.Y + 1);
            var p7 = new Point(p4.X - 1, p4.Y);
            var p8 = new Point(p5.X, p5.Y + 1);
            var p9 = new Point(p6.X + 1, p6.Y);
            
            // Hovering fills with the disabled fore colour; otherwise the fill uses the parent's
            // back colour to blank the area.
            using (Brush brush =
                    new SolidBrush(mouseOver ? GalretiaColors.ForeColorDisabled : Parent.BackColor))
            {
                Rectangle bounds;

                if (AppMode.TouchMode)
                    bounds = new Rectangle(Bounds.X, Bounds.Y - 3, Bounds.Width - 2, Bounds.Height - 1);
                else
                    bounds = new Rectangle(Bounds.X + 8, Bounds.Y, Bounds.Width - 6, Bounds.Height - 2);

                e.Graphics.FillRectangle(brush, bounds);
            }

            using (Pen pen = new Pen(Color.DimGray))
            {
                e.Graphics.DrawLine(pen, p1, p2);
                e.Graphics.DrawLine(pen, p2, p3);
                e.Graphics.DrawLine(pen, p4, p5);
                e.Graphics.DrawLine(pen, p5, p6);
                // Heights of 12 or less get only the first two strokes.
                if (Height <= 12) return;
                e.Graphics.DrawLine(pen, p7, p8);
                e.Graphics.DrawLine(pen, p8, p9);
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // initial background image does not change if this.Parent == null, so assign it here
            SetDropDownImage(false);
            if (Parent != null)
            {
                // Focus leaving either the parent or the button closes the list.
                Parent.LostFocus += Parent_LostFocus;
            }
            LostFocus += Parent_LostFocus;
        }

        /// <summary>
        /// Closes the list and removes the message filter so neither outlives the handle.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            CloseDropDown();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// A ComboBox host, other than a NumericComboBox, handles the click itself. Otherwise the
        /// image is reset to unpressed right after ShowItNow, because ShowDropDown returns without
        /// waiting for the list.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (TouchSupport.TouchScrollSupporter.ScrollingNow)
                return;

            DroppingDown?.Invoke(this, null);

            if (Parent is ComboBox && !(Parent is NumericComboBox))
                (Parent as ComboBox).OnMouseClick(this, e);
            else
            {
                ShowItNow();
                base.OnMouseClick(e);
                SetDropDownImage(false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }
    }
}
