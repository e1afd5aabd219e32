/*
 * Builds a drop-down selector from one display child (a label by default, or an editable text box
 * when UseTextBox is set) and a drop-down button that owns the menu items and the selection. Most
 * properties forward to one of these children. The control keeps its own raw text, while the
 * display child shows a converted and width-compressed form of it. Clicks on the display child
 * open or close the button's list, and a selection made there flows back through
 * dropDownButton_MenuItemSelected into Text and then out as MenuItemSelected. Layout puts the
 * button at the right edge and sizes the display child to the remaining width.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxroRo.TouchSupport;

#endregion

namespace IxroRo
{
    public class ComboBox : Control
    {
        /// <summary>
        /// The constructor adds only the label and the button to Controls, so the text box stays
        /// out of Controls until UseTextBox is set to true.
        /// </summary>
        protected LabelSimple label = new LabelSimple();
        protected TextBoxSimple textBox = new TextBoxSimple();
        protected DropDownButton dropDownButton = new DropDownButton();
        private bool useTextBox;
        /// <summary>
        /// Raw text as last set or typed; the display child's Text can differ because it holds the
        /// converted, shortened form plus an optional marker.
        /// </summary>
        protected string text;

        [DefaultValue(true)]
        public bool DropDownOnTextBoxClick { get; set; } = true;

        [DefaultValue(true)]
        public bool DrawBorder { get; set; } = true;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size DropDownButtonSize { get; set; } = Size.Empty;

        /// <summary>
        /// Both display children route their clicks to OnMouseClick and textBox_Click, so whichever
        /// child is shown behaves the same way.
        /// </summary>
        public ComboBox()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Controls.Add(label);
            Controls.Add(dropDownButton);
            dropDownButton.MenuItemSelected += dropDownButton_MenuItemSelected;
            dropDownButton.DroppingDown += DropDownButton_OnDroppingDown;
            textBox.MouseClick += OnMouseClick;
            textBox.TextChanged += textBox_TextChanged;
            textBox.Click += textBox_Click;
            label.MouseClick += OnMouseClick;
            label.Click += textBox_Click;
            Resize += OnResize;
        }

        /// <summary>
        /// All three children are disposed here, including whichever of label and textBox is not in
        /// Controls at the time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                label?.Dispose();
                textBox?.Dispose();
                dropDownButton?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Declared with new, so the children are only updated when this is set through a
        /// ComboBox-typed reference; setting Control.Enabled directly skips them.
        /// </summary>
        public new bool Enabled
        {
            get => base.Enabled;
            
            set
            {
                base.Enabled = value;
                label.Enabled = value;
                textBox.Enabled = value;
                dropDownButton.Enabled = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control BoundsControl
        {
            get => dropDownButton.BoundsControl;
            set => dropDownButton.BoundsControl = value;
        }

        /// <summary>
        /// Acts on whichever child TextBox returns at that moment, so the result depends on whether
        /// UseTextBox was set before or after.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowTextField
        {
            get => TextBox.Visible;
            set => TextBox.Visible = value;
        }

        /// <summary>
        /// Swaps which child sits in Controls; the child that is taken out keeps its state and
        /// event handlers.
        /// </summary>
        [DefaultValue(false)]
        public bool UseTextBox
        {
            get => useTextBox;

            set
            {
                useTextBox = value;

                if (useTextBox)
                {
                    Controls.Add(textBox);
                    Controls.Remove(label);
                }
                else
                {
                    Controls.Add(label);
                    Controls.Remove(textBox);
                }
            }
        }

        [DefaultValue(false)]
        public bool TextBoxReadOnly
        {
            get => textBox.ReadOnly;
            set => textBox.ReadOnly = value;
        }

        public Color ForeColorDisabled
        {
            get => label.ForeColorDisabled;
            set => label.ForeColorDisabled = value;
        }

        /// <summary>
        /// Returns early when the value is unchanged, so the refreshes run only on a real toggle;
        /// the shown display child is enabled or disabled together with the button.
        /// </summary>
        public bool DropDownEnable
        {
            get => dropDownButton.DropDownEnable;
            set
            {
                if (dropDownButton.DropDownEnable == value)
                    return;

                dropDownButton.DropDownEnable = value;
                dropDownButton.Refresh();
                TextBox.Enabled = value;
                TextBox.Refresh();
            }
        }

        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment TextAlign
        {
            get => label.TextAlign;
            set => label.TextAlign = value;
        }

        [DefaultValue(null)]
        public Image DropDownButtonImage
        {
            get => dropDownButton.DropDownButtonImage;
            set => dropDownButton.DropDownButtonImage = value;
        }

        [DefaultValue(null)]
        public Image DropDownButtonImagePressed
        {
            get => dropDownButton.DropDownButtonImagePressed;
            set => dropDownButton.DropDownButtonImagePressed = value;
        }

        [DefaultValue(null)]
        public Image DropDownButtonImageDisable
        {
            get => dropDownButton.DropDownButtonImageDisable;
            set => dropDownButton.DropDownButtonImageDisable = value;
        }

        /// <summary>
        /// The culture-aware comparison skips redundant updates. Under string.Compare, null and
        /// empty are unequal, so switching between them still runs the update. The button's
        /// SelectedText is kept in step with the raw text.
        /// </summary>
        [DefaultValue("")]
        public new string Text
        {
            get => text;

            set
            {
                if (string.Compare(text, value, StringComparison.CurrentCulture) == 0)
                    return;

                SetTextWithoutSelection(value);
                dropDownButton.SelectedText = text;
            }
        }

        /// <summary>
        /// When true, SetTextWithoutSelection reserves 5 more pixels and appends an asterisk; a
        /// menu selection resets it to false.
        /// </summary>
        [DefaultValue(false)]
        public bool MarkedText { get; set; }

        [DefaultValue(false)]
        public bool ScrollButtonsOverlap
        {
            get => dropDownButton.ScrollButtonsOverlap;
            set => dropDownButton.ScrollButtonsOverlap = value;
        }

        public List<MenuItemAdapter> DropDownMenuItems => dropDownButton.DropDownItems;

        /// <summary>
        /// Whichever child is currently shown; sizing, layout and display text all go through this
        /// instead of a fixed field.
        /// </summary>
        internal Control TextBox => UseTextBox ? (Control) textBox : label;
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedString
        {
            // Empty when nothing is selected; otherwise the selected item's text converted back
            // from its display form.
            get =>
                dropDownButton.SelectedItem == null ? "" : ControlHelper.ConvertFromDisplayName(dropDownButton.SelectedItem.Text);
                
            // Compares against the item's unconverted text. When MenuItemsFind finds no match, the
            // selection becomes null and Text is cleared to empty.
            set
            {
                if (string.Compare(value, dropDownButton.SelectedItem?.Text, StringComparison.CurrentCulture) == 0)
                    return;

                var it = dropDownButton.MenuItemsFind(value);
                dropDownButton.SelectedItem = it;
                Text = it != null ? it.Text : string.Empty;
            }
        }

        /// <summary>
        /// Text changes only when the new index resolves to an item; an index that leaves no
        /// selection keeps the previous Text.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex
        {
            get => dropDownButton.SelectedIndex;

            set
            {
                dropDownButton.SelectedIndex = value;

                if (dropDownButton.SelectedItem != null)
                    Text = dropDownButton.SelectedItem.Text;
            }
        }

        public int MenuItemsCount => dropDownButton.DropDownItems.Count;

        public bool IsDroppedDown => dropDownButton != null && dropDownButton.IsDroppedDown;

        #region Methods

        public void ShowItNow()
        {
            dropDownButton.ShowItNow();
        }

        public void HideItNow()
        {
            dropDownButton.HideItNow();
        }

        /// <summary>
        /// The value is converted to display form and compressed to fit the child's width minus 10
        /// pixels (15 with MarkedText), and then the marker is appended. For example, a 120-pixel
        /// child with MarkedText allows 105 pixels before the asterisk. Unlike the Text setter,
        /// this does not update the button's SelectedText.
        /// </summary>
        public void SetTextWithoutSelection(string value)
        {
            TextBox.Text = ControlHelper.GetCompressedString(ControlHelper.ConvertToDisplayName(value), Font,
                               TextBox.Width - 10 - (MarkedText ? 5 : 0)) + (MarkedText ? "*" : "");
            // Assigned after the child's text is set, because in text-box mode that assignment
            // raises TextChanged, which writes the display form into text; this line puts the raw
            // value back.
            text = value;
        }

        public void MenuItemsClear()
        {
            dropDownButton.DropDownItems.Clear();
        }

        public void MenuItemsAddSeparator()
        {
            dropDownButton.MenuItemsAddSeparator();
        }

        /// <summary>
        /// Adds the item in black through the colored overload.
        /// </summary>
        public void MenuItemsAdd(string text = "", bool selectable = true,
            MenuItemStyle style = MenuItemStyle.TouchModeDependant, EventHandler eventHandler = null)
        {
            MenuItemsAdd(Color.Black, text, selectable, style, eventHandler);
        }

        public void MenuItemsAdd(Color foreColor, string text = "", bool selectable = true,
            MenuItemStyle style = MenuItemStyle.TouchModeDependant, EventHandler eventHandler = null)
        {
            dropDownButton.MenuItemsAdd(foreColor, text, selectable, style, eventHandler);
        }

        /// <summary>
        /// Appends the adapter straight to the button's list instead of going through the button's
        /// MenuItemsAdd.
        /// </summary>
        public void MenuItemsAdd(MenuItemAdapter menuItemAdapter)
        {
            dropDownButton.DropDownItems.Add(menuItemAdapter);
        }

        /// <summary>
        /// items must not be null, because foreach over a null array throws; each entry is added as
        /// a selectable black item.
        /// </summary>
        public void MenuItemsAddRange(string[] items)
        {
            foreach (var item in items)
                dropDownButton.MenuItemsAdd(Color.Black, item, true, MenuItemStyle.TouchModeDependant, null);
        }

        /// <summary>
        /// The ?. guards only against a null list; an out-of-range index still throws from the list
        /// indexer.
        /// </summary>
        public MenuItemAdapter MenuItemsGetByIndex(int index)
        {
            return dropDownButton.DropDownItems?[index];
        }

        public bool MenuItemsContains(string item)
        {
            return dropDownButton.MenuItemsFind(item) != null;
        }
        #endregion
        
        #region Events

        public event EventHandler<int> MenuItemSelected;
        public event EventHandler DroppingDown;

        #endregion

        #region EventMethods

        /// <summary>
        /// Re-raises the button's event with this control as the sender.
        /// </summary>
        private void DropDownButton_OnDroppingDown(object sender, EventArgs e)
        {
            DroppingDown?.Invoke(this, e);
        }

        /// <summary>
        /// Typed edits update the raw text directly, with no display-name conversion.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            text = textBox.Text;
        }

        public void OnMouseClick(object sender, MouseEventArgs e)
        {
            // While the list is open, a click only closes it.
            if (dropDownButton.IsDropdownShown)
            {
                dropDownButton.CloseDropDown();
                return;
            }

            // Clicks that arrive during a touch scroll are ignored.
            if (TouchScrollSupporter.ScrollingNow)
                return;

            // In label mode the button image is set with true before focusing and with false again
            // just before the list opens.
            if (DropDownOnTextBoxClick && !UseTextBox)
                dropDownButton.SetDropDownImage(true);

            if (UseTextBox)
                textBox.Focus();
            else
                Focus();

            // In text-box mode, or when DropDownOnTextBoxClick is off, handling stops after
            // focusing, so the list never opens from these clicks.
            if (!DropDownOnTextBoxClick || UseTextBox)
                return;

            dropDownButton.SetDropDownImage(false);

            // A parent is required because GetRectangleToDropDown reads its width.
            if (Parent == null)
                return;

            // In touch mode with a bounds control, the list is centred on that control's screen
            // rectangle; otherwise it is right-aligned at the rectangle computed below this
            // control.
            if (BoundsControl != null && AppMode.TouchMode)
            {
                var rec = new Rectangle(BoundsControl.PointToScreen(new Point(0, 0)), BoundsControl.Size);
                dropDownButton.ShowDropDown(HorizontalAlignment.Center, rec, Screen.FromControl(this));
            }
            else
            {
                var rec = GetRectangleToDropDown(TextBox.Location);
                dropDownButton.ShowDropDown(HorizontalAlignment.Right, rec, Screen.FromControl(this));
            }
        }

        /// <summary>
        /// Maps location to screen coordinates and moves it down by this control's height and right
        /// by its width; the result has zero height and the parent's width. Example: a location
        /// that maps to (300, 205) on a 150x30 control gives (450, 235). Parent must not be null.
        /// </summary>
        internal Rectangle GetRectangleToDropDown(Point location)
        {
            var p = PointToScreen(location);
            p.Y += Height;
            p.X += Width;
            var s = new Size();
            s.Width = Parent.Width;
            return new Rectangle(p, s);
        }

        /// <summary>
        /// Raises DroppingDown with null event args; it is virtual, so derived classes can replace
        /// this behaviour.
        /// </summary>
        protected virtual void textBox_Click(object sender, EventArgs e)
        {
            DroppingDown?.Invoke(this, null);
        }

        /// <summary>
        /// MarkedText is cleared before Text is set so the shown text has no asterisk. The event
        /// fires last, so handlers already see the new Text.
        /// </summary>
        void dropDownButton_MenuItemSelected(object sender, int index)
        {
            MarkedText = false;
            Text = dropDownButton.SelectedText;
            MenuItemSelected?.Invoke(this, index);
        }

        #endregion

        #region OverridedMethods

        /// <summary>
        /// Also overwrites the label's disabled color with the same value, replacing any
        /// ForeColorDisabled set before.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            textBox.ForeColor = ForeColor;
            label.ForeColor = ForeColor;
            label.ForeColorDisabled = ForeColor;
        }

        /// <summary>
        /// Runs on every layout pass, so outside changes to the children's dock, margin, border and
        /// alignment are overwritten each time; a TextAlign set through this control is replaced by
        /// MiddleRight.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            SetControlBounds();
            textBox.BackColor = GalretiaColors.BackColorControlInFrame;
            textBox.BorderStyle = BorderStyle.None;
            textBox.TextAlign = HorizontalAlignment.Right;
            textBox.Dock = DockStyle.Right;
            textBox.Margin = new Padding(0);
            label.TextAlign = ContentAlignment.MiddleRight;
            label.AutoEllipsis = false;
            label.AutoSize = false;
            label.Dock = DockStyle.Right;
            label.Margin = new Padding(0);
            dropDownButton.Dock = DockStyle.Right;
            Text = Text;
        }

        /// <summary>
        /// The margin is 3 in touch mode and 1 otherwise. Without a background image the button is
        /// a square of Height - 2*margin. Example: with Height 30 and no touch mode the button is
        /// 28x28 at Width-28, y=1, and the display child gets Width-30.
        /// </summary>
        protected virtual void SetControlBounds()
        {
            var margin = AppMode.TouchMode ? 3 : 1;

            var imageSize = dropDownButton.BackgroundImage != null
                                ? dropDownButton.BackgroundImage.Size
                                : new Size(Height - margin * 2, Height - margin * 2);

            dropDownButton.Bounds = new Rectangle(Width - imageSize.Width, (Height - imageSize.Height)/2, imageSize.Width,
                imageSize.Height);

            var width = dropDownButton.Left - 2 * margin;

            TextBox.SetBounds(0, (Height - TextBox.Height)/2, width, TextBox.Height);

            TextBox.Margin = new Padding(margin);
        }

        /// <summary>
        /// The border is drawn one pixel inside the client area, before base painting.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (DrawBorder)
            {
                var borderRectangle = ClientRectangle;
                borderRectangle.Inflate(-1, -1);

                using (var pen = new Pen(GalretiaColors.BackColorControlInFrame))
                {
                    e.Graphics.DrawRectangle(pen, borderRectangle);
                }
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Runs only when the control is anchored both left and right. The text box then fills the
        /// client area inset by 2 pixels on each side, and the shown text is compressed again for
        /// the new width.
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            if (!Anchor.HasFlag(AnchorStyles.Left) || !Anchor.HasFlag(AnchorStyles.Right))
                return;

            var inflated = Rectangle.Inflate(ClientRectangle, -2, -2);
            
            textBox.SetBounds(inflated.Left, inflated.Top, inflated.Width, inflated.Height);
            SetTextWithoutSelection(Text);
        }

        #endregion
    }
}
