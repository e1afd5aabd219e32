/*
 * Wraps a standard vertical scroll bar, two step buttons and a touch scroll indicator in one
 * control that exposes a single value range. The public properties pass through to the scroll bar,
 * while Value and Maximum also update the indicator. On each layout pass the control reads
 * AppMode.TouchMode and shows either the indicator alone or the scroll bar, with the buttons only
 * when the control is wider than 17 pixels. Button clicks change Value, and the scroll bar's own
 * change event is re-raised as ValueChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace IxroRo
{
    public partial class ScrollBarSimple : UserControl
    {
        public event EventHandler ValueChanged;

        private const int ScrollBarWidth = 17;

        private readonly Button UpButton = new Button();
        private readonly Button DownButton = new Button();
        private readonly VScrollBar ScrollBar = new VScrollBar();
        private readonly ScrollIndicator TouchScrollIndicator = new ScrollIndicator();

        /// <summary>
        /// Set to the control's width on each non-touch layout, so the buttons are square.
        /// </summary>
        private int buttonHeight;

        public ScrollBarSimple()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            Controls.Add(UpButton);
            Controls.Add(DownButton);
            Controls.Add(ScrollBar);
            Controls.Add(TouchScrollIndicator);

            BackColor = SystemColors.Control;
            UpButton.Click += UpButton_Click;
            DownButton.Click += DownButton_Click;
            ScrollBar.ValueChanged += ScrollBar_ValueChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();

                UpButton?.Dispose();
                DownButton?.Dispose();
                ScrollBar?.Dispose();
                TouchScrollIndicator?.Dispose();
            }

            base.Dispose(disposing);
        }

        public int Value
        {
            get { return ScrollBar.Value; }
            set
            {
                // Values past Maximum minus LargeChange snap to the highest position the thumb can
                // reach; for Minimum 0, Maximum 100 and LargeChange 10, a request of 95 becomes
                // 91.
                if (value > ScrollBar.Maximum - ScrollBar.LargeChange)
                {
                    value = Math.Max(ScrollBar.Minimum, ScrollBar.Maximum - ScrollBar.LargeChange + 1);
                }
                else
                {
                    value = Math.Max(value, ScrollBar.Minimum);
                    value = Math.Min(value, ScrollBar.Maximum);
                }

                // The indicator gets the same clamped value before the scroll bar, whose change
                // can then raise ValueChanged.
                TouchScrollIndicator.Value = value;
                ScrollBar.Value = value;
            }
        }

        public int SmallChange
        {
            get { return ScrollBar.SmallChange; }
            set { ScrollBar.SmallChange = value; }
        }

        public int LargeChange
        {
            get { return ScrollBar.LargeChange; }
            set { ScrollBar.LargeChange = value; }
        }

        public int Maximum
        {
            get { return ScrollBar.Maximum; }
            set
            {
                ScrollBar.Maximum = value;
                TouchScrollIndicator.Maximum = value;
            }
        }

        public int Minimum
        {
            get { return ScrollBar.Minimum; }
            set { ScrollBar.Minimum = value; }
        }

        private void UpButton_Click(object sender, EventArgs e)
        {
            // Stepping goes through the Value setter, so repeated clicks stop at the clamped
            // limits.
            Value = Value - ScrollBar.SmallChange;
        }

        private void DownButton_Click(object sender, EventArgs e)
        {
            Value = Value + ScrollBar.SmallChange;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            if (AppMode.TouchMode)
            {
                TouchScrollIndicator.Bounds = new Rectangle(new Point(0, 0), new Size(Width, Height));
                TouchScrollIndicator.Visible = true;
                UpButton.Visible = false;
                DownButton.Visible = false;
                ScrollBar.Visible = false;
            }
            else
            {
                buttonHeight = Width;
                bool showButtons = Width > ScrollBarWidth;
                if (showButtons)
                {
                    UpButton.Bounds = new Rectangle(new Point(0, 0), new Size(Width, buttonHeight));
                    DownButton.Bounds = new Rectangle(new Point(0, Height - buttonHeight), new Size(Width, buttonHeight));
                    // The scroll bar starts 17 pixels above the up button's lower edge and ends 17
                    // below the down button's upper edge, so its ends lie under the buttons, which
                    // were added earlier and sit in front; for Width 25 and Height 200 it spans y
                    // 8 to 192 while the buttons cover 0 to 25 and 175 to 200.
                    ScrollBar.Bounds = new Rectangle(new Point(0, buttonHeight - ScrollBarWidth), new Size(Width, Height - (2 * buttonHeight) + (2 * ScrollBarWidth)));
                }
                else
                {
                    ScrollBar.Bounds = new Rectangle(new Point(0, 0), new Size(Width, Height));
                }

                ScrollBar.Visible = true;
                UpButton.Visible = showButtons;
                DownButton.Visible = showButtons;
                TouchScrollIndicator.Visible = false;
            }
        }

        private void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Re-raises the scroll bar's change with this control as sender and null arguments, so
            // handlers must not rely on e.
            ValueChanged?.Invoke(this, null);
        }
    }
}
