/*
 * Shows a CustomPropertyList in a PropertyGrid and uses reflection to reach the base grid's
 * private view, its entry list and its edit text box. OnCreateControl fills gridView, gridEntries
 * and info, and AutoSetSplitter and the key filter depend on them; AutoSetSplitter returns early
 * while gridEntries is still null. Refresh rebinds the list and then refits the label column,
 * which resizing and enabling AutoSizeSplitter also do. Typed keys are dropped when the resulting
 * text would not convert to the property's real type. In touch mode, releasing the mouse in the
 * edit box opens an on-screen keyboard chosen by that type, and losing focus closes it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using IxroRo;

namespace IxroRo.PropertyGridEx
{
    public class PropertyGridEx : PropertyGrid
    {
        #region Attributes

        /// <summary>
        /// The same instance is returned by Items and bound as SelectedObject by Refresh, so edits
        /// made through Items appear after a Refresh.
        /// </summary>
        private readonly CustomPropertyList customPropertyList = new CustomPropertyList();

        /// <summary>
        /// Also replaceable through the TextBox setter, but the key handler reads it again from the
        /// view's field on every key press.
        /// </summary>
        private TextBox propertyGridViewEditTextBox;

        #endregion

        public PropertyGridEx()
        {
            this.InitializeComponent();

            // enable control double buffering
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Each resize calls AutoSetSplitter, so the label column is refitted to the new width.
            this.Resize += new EventHandler(this.PropertyGridEx_Resize);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // get private fields
            this.gridView = this.GetType().BaseType.InvokeMember("gridView",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this, null);
            // DeclaredOnly limits the lookup to fields declared on the view's own runtime type,
            // not its base types.
            this.gridEntries = this.gridView.GetType().GetField("allGridEntries",
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            this.info = this.gridView.GetType().GetField("edit",
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);

            // get reference to textbox
            this.propertyGridViewEditTextBox = this.info.GetValue(this.gridView) as TextBox;
            // The key, mouse and focus handlers are attached only when the view's edit field holds
            // a TextBox.
            if (this.propertyGridViewEditTextBox != null)
            {
                // add events handlers for numeric input
                this.propertyGridViewEditTextBox.KeyPress +=
                    this.propertyGridViewEditTextBox_KeyPress;
                this.propertyGridViewEditTextBox.MouseUp += this.propertyGridViewEditTextBox_MouseUp;
                this.propertyGridViewEditTextBox.LostFocus += this.propertyGridViewEditTextBox_LostFocus;
            }
        }

        public CustomPropertyList Items
        {
            get
            {
                return this.customPropertyList;
            }
        }

        #region Splitter management

        /// <summary>
        /// Additional space added to the measured label width.
        /// </summary>
        private const int SplitterMargin = 32;

        private object gridView;
        private FieldInfo gridEntries;
        private FieldInfo info;
        /// <summary>
        /// False by default, so the splitter stays where the grid puts it until AutoSizeSplitter is
        /// set to true.
        /// </summary>
        private bool autoSizeSplitter;

        public bool AutoSizeSplitter
        {
            get
            {
                return this.autoSizeSplitter;
            }

            set
            {
                this.autoSizeSplitter = value;
                // Setting true sizes the splitter at once; setting false leaves it where it is.
                if (this.autoSizeSplitter)
                {
                    this.AutoSetSplitter();
                }
            }
        }

        #endregion

        public TextBox TextBox
        {
            get
            {
                return this.propertyGridViewEditTextBox;
            }

            set
            {
                this.propertyGridViewEditTextBox = value;
            }
        }

        /// <summary>
        /// Refresh and enable changes and newly added and removed properties
        /// </summary>
        public override void Refresh()
        {
            // Assigning SelectedObject again makes the grid rebuild its entries from the list, so
            // properties that were added or removed appear before the repaint and the splitter
            // refit.
            this.SelectedObject = this.customPropertyList;
            base.Refresh();
            this.AutoSetSplitter();
        }

        /// <summary>
        /// Auto size the splitter.
        /// </summary>
        protected void AutoSetSplitter()
        {
            if (!this.autoSizeSplitter)
            {
                return;
            }

            if (this.gridEntries == null)
            {
                return;
            }

            GridItemCollection arrItems = (GridItemCollection)this.gridEntries.GetValue(this.gridView);
            if (arrItems == null)
            {
                return;
            }

            int labelWidth = 0;
            // The using statement covers the whole foreach below, so the Graphics object is
            // disposed after all labels are measured.
            using (Graphics g = Graphics.FromHwnd(this.Handle))

            // Find largest width needed to draw the text of a label
            foreach (GridItem item in arrItems)
            {
                // Only property rows are measured, so category headings never widen the column.
                // For labels measuring 80.6 and 120.2 pixels, the width is truncated to 80 and
                // 120, plus 32 gives 112 and 152, and the result is 152.
                if (item.GridItemType == GridItemType.Property)
                {
                    labelWidth = Math.Max(
                        labelWidth,
                        checked((int)g.MeasureString(item.Label, this.Font).Width + PropertyGridEx.SplitterMargin));
                }
            }

            // The width is capped at the grid width minus 50, so the value column keeps 50 pixels.
            // With a width of 180 the cap is 130. Checked arithmetic throws on overflow instead of
            // wrapping.
            labelWidth = Math.Min(labelWidth, checked(this.Width - 50));
            this.gridView.GetType().InvokeMember(
                "MoveSplitterTo",
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod,
                null,
                this.gridView,
                new object[] { labelWidth });
        }

        /// <summary>
        /// Checks if type is valid and if the input char is valid. Set <c>e.Handled</c> according to this.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void propertyGridViewEditTextBox_KeyPress(
            object sender,
            KeyPressEventArgs e)
        {
            // The edit box is read again from the view so the check applies to the box the grid is
            // using now.
            this.propertyGridViewEditTextBox = this.info.GetValue(this.gridView) as TextBox;

            // Control characters such as backspace always pass. A '-' passes when it would replace
            // all of the text, meaning the box is empty or fully selected, so a value can start
            // with a minus sign even though "-" alone would not convert.
            if (char.IsControl(e.KeyChar) || (e.KeyChar == '-'
                && checked(this.propertyGridViewEditTextBox.Text.Length
                    - this.propertyGridViewEditTextBox.SelectionLength) == 0))
            {
                return;
            }

            // With no selected item or descriptor the key is accepted without a check.
            if (this.SelectedGridItem == null
                || this.SelectedGridItem.PropertyDescriptor == null)
            {
                return;
            }

            try
            {
                // Builds the text as it would be after the key: the part before the selection,
                // then the key, then the part after the selection. With text "12", the caret at 1
                // and key '5', the result is "152", which is then converted. A failed conversion,
                // such as 'x' for an int, or a descriptor of another type ends in the catch block.
                Convert.ChangeType(
                    this.propertyGridViewEditTextBox.Text.Substring(
                        0,
                        this.propertyGridViewEditTextBox.SelectionStart) + e.KeyChar
                    + this.propertyGridViewEditTextBox.Text.Substring(
                        checked(
                            this.propertyGridViewEditTextBox.SelectionStart
                            + this.propertyGridViewEditTextBox.SelectionLength)),
                    ((CustomProperty.CustomPropertyDescriptor)this.SelectedGridItem.PropertyDescriptor)
                    .PropertyRealType);
            }
            catch (Exception)
            {
                // Marking the key as handled stops the text box from inserting it.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Auto set splitter on resize
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void PropertyGridEx_Resize(
            object sender,
            EventArgs e)
        {
            this.AutoSetSplitter();
        }

        /// <summary>
        /// Open numeric keyboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void propertyGridViewEditTextBox_MouseUp(
            object sender,
            MouseEventArgs e)
        {
            // Returns while any mouse button is still held, so the keyboard reacts only after
            // every button is released.
            if ((int)System.Windows.Forms.Control.MouseButtons > 0)
            {
                return;
            }

            if (AppMode.TouchMode && this.Enabled)
            {
                Type type = ((CustomProperty.CustomPropertyDescriptor)this.SelectedGridItem.PropertyDescriptor)
                    .PropertyRealType;
                if (type == typeof(int)
                    || type == typeof(double) || type == typeof(float))
                {
                    // Int, double and float get a negate key; only double and float also get a
                    // decimal separator.
                    NumericButtons buttons = NumericButtons.Negate;
                    if (type == typeof(double) || type == typeof(float))
                    {
                        buttons |= NumericButtons.DecimalSeparator;
                    }

                    KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, this, buttons);
                }
                else if (((CustomProperty.CustomPropertyDescriptor)this.SelectedGridItem.PropertyDescriptor)
                    .PropertyRealType == typeof(string))
                {
                    CustomProperty prop = ((CustomProperty.CustomPropertyDescriptor)
                        this.SelectedGridItem.PropertyDescriptor).CustomProperty as CustomProperty;
                    // A string with a Choice list, or a property that is not a CustomProperty,
                    // closes the keyboard instead of opening the alpha keyboard.
                    if (prop != null && prop.Choice == null)
                    {
                        KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Alpha, this);
                    }
                    else
                    {
                        KeyboardSingleton.CloseKeyboard();
                    }
                }
            }
            else
            {
                // Outside touch mode, or when the grid is disabled, any open keyboard is closed.
                KeyboardSingleton.CloseKeyboard();
            }
        }

        /// <summary>
        /// Close the virtual keyboard when propety grid loses focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void propertyGridViewEditTextBox_LostFocus(object sender, EventArgs e)
        {
            KeyboardSingleton.CloseKeyboard();
        }
        #region Component Designer generated code

        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
