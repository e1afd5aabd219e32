/*
 * Implements a horizontal slider: a title drawn on the left, a painted track with a thumb or
 * progress fill, and an optional numeric text box and drop-down button placed to the right as
 * child controls. Every input path (thumb drag, clicks on the track, swipes, the mouse wheel,
 * arrow and page keys, typed text, the reset menu item) ends by assigning Value. The Value setter
 * clamps the number to Minimum..Maximum, rounds it through NumericFormat, writes the text box and
 * recomputes the thumb's pixel offset. ValueChanged is raised separately by each path: at once,
 * after a debounce timer, or after a typing-pause validation timer. Geometry is computed only in
 * ControlLayout, which does nothing until OnCreateControl sets initialized. The resulting
 * sliderRectangle is shared by painting, hit testing and the value-to-pixel conversions.
 */
using System;
using System.Drawing;
using System.Resources;

using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using TELSALIA.Logic.OS;
using System.Drawing.Drawing2D;
using IxroRo.TouchSupport;
using GalretiaLog;

namespace IxroRo
{
    /// <summary>
    /// Hosts the text box and drop-down button as child controls and paints the title, track, thumb
    /// and tick marks itself.
    /// </summary>
    public sealed class SliderControl : Control
    {
        /// <summary>
        /// Callback type for SliderReset; ResetValue calls it after Value has been set to Reset and
        /// before ValueChanged is posted.
        /// </summary>
        public delegate void SliderResetHandler();

        /// <summary>
        /// Supplies colours, margins, images and visibility flags for layout and painting.
        /// ControlLayout reruns when it raises PropertyChanged, but the handler is attached only in
        /// OnCreateControl, to the instance present at that moment.
        /// </summary>
        public SliderControlAppearance Appearance { get; set; } = new SliderControlAppearance();

        private SliderResetHandler sliderResetHandler;

        private readonly TextBox sliderTextBox;
        private readonly DropDownButton sliderDropDownButton;
        private readonly ContextMenuStrip sliderContextMenu = new ContextMenuStrip();
        /// <summary>
        /// One-shot timer restarted by every key press in the text box while AutoValidation is on,
        /// so the typed text is parsed only after a pause of ValidationDelay milliseconds.
        /// </summary>
        private readonly Timer validationTimer = new Timer();
        /// <summary>
        /// Drives the debounced ValueChanged; each 100 ms tick adds to delayTimerElapsed.
        /// </summary>
        private readonly Timer delayTimer = new Timer();

        private Rectangle titleRectangle;
        /// <summary>
        /// Track area; its X is the origin for sliderPos, and its Width is the pixel span of
        /// Minimum..Maximum.
        /// </summary>
        private Rectangle sliderRectangle = new Rectangle();
        /// <summary>
        /// Thumb image bounds from the most recent paint, used by CheckHighLight for hover hit
        /// testing.
        /// </summary>
        private Rectangle sliderImageRectangle = new Rectangle();

        /// <summary>
        /// When assigned through Value, holds the clamped number after rounding through
        /// numericFormat.
        /// </summary>
        private double sliderValue;
        private double minimumValue;
        private double maximumValue = 10;
        private double smallChange = 1;
        private double largeChange = 2;
        private double tickFrequency = 5;
        private double reset = 0;
        private string numericFormat = "F0";
        private string title;
        private int titleWidth = 90;
        private int validationDelay = 2000;
        /// <summary>
        /// Thumb offset in pixels from sliderRectangle.X; 0 is Minimum and sliderRectangle.Width is
        /// Maximum.
        /// </summary>
        private int sliderPos;
        /// <summary>
        /// Milliseconds accumulated by delayTimer since the last DelayedOnValueChanged call reset
        /// it to 0.
        /// </summary>
        private int delayTimerElapsed;
        private bool sliderEnabled = true;
        private bool delayTimerRunning;
        /// <summary>
        /// Set by a thumb drag; it keeps ValidateText from raising ValueChanged until OnMouseUp
        /// raises it once and clears the flag.
        /// </summary>
        private bool sliderMoved;
        private bool highLight;
        /// <summary>
        /// Records whether the left press began over the thumb; only then does OnMouseMove drag,
        /// and OnMouseUp skips swipe detection.
        /// </summary>
        private bool mouseDownOnHighLight;
        private bool autoTics;
        /// <summary>
        /// Stays false until OnCreateControl; OnFontChanged and ControlLayout return early before
        /// then.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Press position and time are kept so OnMouseUp can recognise a quick horizontal swipe.
        /// </summary>
        private MouseEventArgs mouseDownEventArgs;
        private DateTime mouseDownTime;
        private readonly KeyboardBase keyboard;
        public bool AutoValidation { get; set; } = true;

        /// <summary>
        /// Keeps the field and the timer interval in step; the constructor sets the interval to
        /// 2000 to match the field default.
        /// </summary>
        public int ValidationDelay
        {
            get { return validationDelay; }
            set
            {
                validationDelay = value;
                validationTimer.Interval = validationDelay;
            }
        }

        /// <summary>
        /// Enabling recomputes tickFrequency and largeChange from the current range at once;
        /// disabling keeps the last computed values.
        /// </summary>
        public bool AutoTics
        {
            get
            {
                return autoTics;
            }
            set
            {
                autoTics = value;
                if (autoTics)
                {
                    CalcAutoTics();
                }
            }
        }

        /// <summary>
        /// Milliseconds of quiet before a delayed ValueChanged fires. Ticks come every 100 ms and
        /// the test is strictly greater, so 800 fires on the ninth tick, at 900 ms.
        /// </summary>
        public int DelayedValueChangedEventDelay { get; set; } = 800;
        public bool DelayedValueChangedEvent { get; set; }

        /// <summary>
        /// Reads as enabled only when both this flag and Control.Enabled are true; the setter
        /// changes only the flag and the text box.
        /// </summary>
        public bool SliderEnabled
        {
            get
            {
                return sliderEnabled && Enabled;
            }
            set
            {
                sliderEnabled = value;
                sliderTextBox.Enabled = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Standard .NET numeric format used to display Value and to round it. "F0" and "F1" also
        /// select the arrow, wheel and SmallChange step sizes. The text already shown is not
        /// reformatted until Value is next assigned.
        /// </summary>
        public string NumericFormat
        {
            get
            {
                return numericFormat;
            }
            set
            {
                numericFormat = value;
                ValidateSmallChange();
                Invalidate();
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Raw width, passed through AppMode.FontScaledValue when the title area is laid out.
        /// </summary>
        public int TitleWidth
        {
            get
            {
                return titleWidth;
            }
            set
            {
                titleWidth = value;
                ControlLayout();
            }
        }

        /// <summary>
        /// Target of ResetValue; no range check here, so it is clamped only when assigned through
        /// Value.
        /// </summary>
        public double Reset
        {
            get
            {
                return reset;
            }
            set
            {
                reset = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Recomputes auto ticks and the thumb offset. sliderValue itself is not re-clamped, so a
        /// value now outside the range stays as it is until Value is next assigned.
        /// </summary>
        public double Minimum
        {
            get
            {
                return minimumValue;
            }
            set
            {
                minimumValue = value;
                if (AutoTics)
                {
                    CalcAutoTics();
                }
                sliderPos = ValueToSliderPosition(sliderValue);
                Invalidate();
            }
        }

        public double Maximum
        {
            get
            {
                return maximumValue;
            }
            set
            {
                maximumValue = value;
                if (AutoTics)
                {
                    CalcAutoTics();
                }
                sliderPos = ValueToSliderPosition(sliderValue);
                Invalidate();
            }
        }

        /// <summary>
        /// While AutoTics is on, the assigned value is discarded and largeChange is recomputed from
        /// the range instead.
        /// </summary>
        public double LargeChange
        {
            get
            {
                return largeChange;
            }
            set
            {
                if (AutoTics)
                {
                    CalcAutoTics();
                    return;
                }
                largeChange = value;
            }
        }

        /// <summary>
        /// A zero or negative step is replaced right away by 0.1 under "F1" or by 1 otherwise.
        /// </summary>
        public double SmallChange
        {
            get
            {
                return smallChange;
            }
            set
            {
                smallChange = value;
                ValidateSmallChange();
            }
        }

        /// <summary>
        /// While AutoTics is on, the assigned value is ignored and the frequency is derived from
        /// the range.
        /// </summary>
        public double TickFrequency
        {
            get
            {
                return tickFrequency;
            }
            set
            {
                if (AutoTics)
                {
                    CalcAutoTics();
                }
                else
                {
                    tickFrequency = value;
                }
                Invalidate();
            }
        }

        public double Value
        {
            get
            {
                return sliderValue;
            }
            // Does not raise ValueChanged; each caller decides whether and when to raise it.
            set
            {
                var newValue = ValidateValue(value);
                // Round-trips through the display format so the stored number equals what is
                // shown; with "F0", 3.6 becomes "4" and then 4.0.
                sliderValue = Convert.ToDouble(ValueToText(newValue), Culture.OSCulture);
                sliderTextBox.Text = ValueToText(sliderValue);
                if (AppMode.TouchMode)
                {
                    // In touch mode the caret goes to the end of the text, ready for the on-screen
                    // keyboard.
                    sliderTextBox.SelectionStart = sliderTextBox.Text.Length;
                }
                // Must follow the sliderValue update, because the thumb offset is derived from the
                // rounded value.
                sliderPos = ValueToSliderPosition(sliderValue);
                Invalidate();
            }
        }


        public SliderControl()
        {
            sliderTextBox = new TextBox
            {
                TextAlign = HorizontalAlignment.Center,
                TabStop = false,
                BorderStyle = BorderStyle.FixedSingle,
                AutoSize = true
            };
            sliderDropDownButton = new DropDownButton();
            // The menu text is read from the default Appearance at construction time; later
            // Appearance changes do not rename this item.
            sliderDropDownButton.MenuItemsAdd(Appearance.MenuItemResetText, false, MenuItemStyle.TouchModeDependant, ResetToolStripMenuItem_Click);
            sliderDropDownButton.AutoSize = true;
            Controls.Add(sliderTextBox);
            Controls.Add(sliderDropDownButton);

            Name = "SliderControl";
            TabStop = true;
            Padding = new Padding(0);
            ContextMenuStrip = sliderContextMenu;

            // Owner-drawn and double-buffered; ResizeRedraw repaints the whole control on every
            // size change.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);


            // Pushes the initial value through clamping and formatting so the text box shows it,
            // "0" with the default 0..10 range. The track is still empty here, so sliderPos is 0.
            Value = sliderValue;

            sliderTextBox.Leave += SliderTextBox_Leave;
            sliderTextBox.KeyPress += SliderTextBox_KeyPress;
            sliderTextBox.MouseClick += (o, e) => SliderTextBox_MouseClick();
            sliderTextBox.LostFocus += SliderTextBox_LostFocus;
            sliderDropDownButton.Click += SliderDropDownButton_Click;

            // The timers are wired but not started; key presses and DelayedOnValueChanged start
            // them.
            validationTimer.Tick += ValidationTimer_Tick;
            validationTimer.Interval = 2000;
            delayTimer.Tick += DelayTimer_Tick;
            delayTimer.Interval = 100;
            // When focus validation passes for this control, any pending typed text is applied at
            // once.
            Validated += SliderControl_Validated;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                sliderTextBox?.Dispose();
                sliderDropDownButton?.Dispose();
                sliderContextMenu?.Dispose();
                validationTimer?.Dispose();
                delayTimer?.Dispose();
                keyboard?.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// initialized must be set before OnFontChanged runs, because that call performs the first
        /// real layout and returns early while the flag is false.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Appearance != null)
            {
                Appearance.PropertyChanged += Appearance_PropertyChanged;
            }
            initialized = true;
            OnFontChanged(new EventArgs());
            Invalidate();
        }
        /// <summary>
        /// Applies the typed text once and stops; the next key press in the text box restarts the
        /// timer.
        /// </summary>
        private void ValidationTimer_Tick(object sender, EventArgs e)
        {
            ValidateText();

            validationTimer.Stop();
        }

        /// <summary>
        /// delayTimerRunning becomes true only on the first tick. OnValueChanged stops the timer
        /// and clears the counters through StopDelayedOnValueChanged, so each debounce cycle fires
        /// at most once.
        /// </summary>
        private void DelayTimer_Tick(object sender, EventArgs e)
        {
            delayTimerElapsed += delayTimer.Interval;
            delayTimerRunning = true;

            if (delayTimerElapsed > DelayedValueChangedEventDelay)
            {
                OnValueChanged();
            }
        }

        /// <summary>
        /// Stops any pending typing timer first so the same text is not parsed again later.
        /// </summary>
        private void SliderControl_Validated(object sender, EventArgs e)
        {
            if (AutoValidation)
            {
                validationTimer.Stop();
            }
            ValidateText();
        }

        /// <summary>
        /// Any appearance change can alter margins, visibility or fonts, so the whole layout is
        /// recomputed.
        /// </summary>
        private void Appearance_PropertyChanged(object sender, EventArgs e)
        {
            ControlLayout();
        }


        /// <summary>
        /// Chooses a tick spacing by range bracket; Convert.ToInt32 rounds the range to the nearest
        /// integer first. For example, 0..30 gives range 30, so ticks every 5 and largeChange 5.
        /// 0..1 gives tick 0.1, but largeChange stays at least 1. 0..1000 gives 100.
        /// </summary>
        private void CalcAutoTics()
        {
            int range = Convert.ToInt32(maximumValue - minimumValue);
            if (range <= 1)
            {
                tickFrequency = 0.1;
            }
            else if (range <= 10)
            {
                tickFrequency = 1;
            }
            else if (range <= 50)
            {
                tickFrequency = 5;
            }
            else if (range <= 100)
            {
                tickFrequency = 10;
            }
            else if (range <= 256)
            {
                tickFrequency = 25;
            }
            else if (range <= 500)
            {
                tickFrequency = 50;
            }
            else
            {
                tickFrequency = (maximumValue - minimumValue) / 10.0;
            }

            largeChange = Math.Max(1, tickFrequency);
        }

        /// <summary>
        /// Room for two lines of the current font plus the title margin's vertical size.
        /// </summary>
        internal int TitleHeightWithMargin => Appearance.TitleMargin.Size.Height + 2 * Font.Height;
        private int TitleWidthWithMargin => Appearance.TitleMargin.Size.Height + AppMode.FontScaledValue(titleWidth);
        private int SliderHeight => Appearance.ShowTickMarks ? 3 : 3;
        /// <summary>
        /// Each size helper yields 0 when its part is hidden, so the layout closes up without it.
        /// </summary>
        private int SliderTextBoxHeightWithMargin => Appearance.ShowTextBox ? sliderTextBox.Height + Appearance.NumericTextBoxMargin.Size.Height : 0;
        private int SliderTextBoxWidthWithMargin => Appearance.ShowTextBox ? Appearance.NumericTextBoxWidth + AppMode.FontScaledValue(Appearance.NumericTextBoxMargin.Size.Width) : 0;
        private int DropDownMenuHeightWithMargin => sliderDropDownButton.Size.Height + Appearance.DropDownMenuMargin.Size.Height;
        /// <summary>
        /// Right edge of the track in client pixels, after reserving room for the text box and the
        /// drop-down button. For example, Width 300, no right padding, a text box of 40 plus a 6
        /// margin gives 254. A 16-pixel button with a 4 margin and the extra pixel then leaves 233.
        /// </summary>
        private int SliderPositionRight
        {
            get
            {
                int sliderPositionRight = Width - Padding.Right - SliderTextBoxWidthWithMargin;
                if (Appearance.ShowDropDownMenu)
                {
                    sliderPositionRight -= (sliderDropDownButton.Size.Width + Appearance.DropDownMenuMargin.Size.Width + 1);
                }
                if (!Appearance.ShowTextBox)
                {
                    sliderPositionRight -= Appearance.SliderMargin.Right;
                }
                return sliderPositionRight;
            }
        }

        /// <summary>
        /// A padding change moves every part, so the layout is recomputed.
        /// </summary>
        protected override void OnPaddingChanged(EventArgs e)
        {
            ControlLayout();
        }
        /// <summary>
        /// Pushes the control's font to the child controls and appearance, then lays out again.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (!initialized) return;
            sliderContextMenu.Font = Font;
            sliderTextBox.Font = Font;
            sliderDropDownButton.Font = Font;

            // The drop-down button is square, one font line high.
            sliderDropDownButton.Size = new Size(Font.Height, Font.Height);
            Appearance.NumericTextFont = (Font)Font.Clone();
            // The text box is sized to fit four digits in the new font.
            Appearance.NumericTextBoxWidth = TextRenderer.MeasureText("9999", Font).Width;
            ControlLayout();
            // Reassigning the same value reformats the text and recomputes sliderPos against the
            // new track width.
            Value = Value;
        }


        private void ControlLayout()
        {
            // Both guards make layout a no-op during UI initialisation and before the control is
            // created.
            if (AppMode.InitalizingUI) return;
            if (!initialized) return;

            sliderTextBox.Font = Appearance.NumericTextFont;
            sliderTextBox.Width = Appearance.NumericTextBoxWidth;
            sliderTextBox.BackColor = Appearance.TextBoxColor;
            sliderTextBox.ForeColor = Appearance.TextColor;
            sliderTextBox.Visible = Appearance.ShowTextBox;
            sliderDropDownButton.Visible = Appearance.ShowDropDownMenu;

            // Row height is the taller of text box and title, plus 3 pixels for tick marks when
            // they are shown; h2 is the centre line everything is aligned on.
            int h = Math.Max(SliderTextBoxHeightWithMargin, TitleHeightWithMargin) + (Appearance.ShowTickMarks ? 3 : 0);
            int h2 = (h / 2);

            titleRectangle.Location = new Point(Padding.Left + Appearance.TitleMargin.Left, Padding.Top + (h2 - (TitleHeightWithMargin / 2)));
            titleRectangle.Size = new Size(TitleWidthWithMargin - Appearance.TitleMargin.Size.Width, TitleHeightWithMargin - Appearance.TitleMargin.Size.Height);

            int y = AppMode.TouchMode ? 2 : 0;
            // The track is centred on h2 and starts after the title area; in touch mode it sits 2
            // pixels lower.
            sliderRectangle.Location = new Point(Padding.Left + TitleWidthWithMargin, Padding.Top + (h2 - (SliderHeight / 2)) + y);
            sliderRectangle.Size = new Size(SliderPositionRight - sliderRectangle.Location.X, SliderHeight);
            
            if (Appearance.ShowTextBox)
            {
                int deltay = !AppMode.TouchMode ? 1 : 0;
                sliderTextBox.Location = new Point(SliderPositionRight + AppMode.FontScaledValue(Appearance.NumericTextBoxMargin.Left), Padding.Top + Appearance.NumericTextBoxMargin.Top + (h2 - (SliderTextBoxHeightWithMargin / 2)) + deltay);
                // Grows the row height if the text box, with its bottom margin, would extend past
                // it.
                h = Math.Max((sliderTextBox.Location.Y + sliderTextBox.Height + Appearance.NumericTextBoxMargin.Bottom), h);
            }
            if (Appearance.ShowDropDownMenu)
            {
                int deltay = !AppMode.TouchMode ? 1 : 0;
                sliderDropDownButton.Location = new Point(SliderPositionRight + SliderTextBoxWidthWithMargin + Appearance.DropDownMenuMargin.Left, Padding.Top + Appearance.DropDownMenuMargin.Top + (h2 - (DropDownMenuHeightWithMargin / 2)) + deltay);
                h = Math.Max((sliderDropDownButton.Location.Y + sliderDropDownButton.Height + Appearance.DropDownMenuMargin.Bottom), h);
            }
            // Only the height is set, and width is kept. A real height change raises
            // OnSizeChanged, which runs this layout again with the same inputs, so the height then
            // stays unchanged.
            Size = new Size(Width, h + Padding.Bottom);

            Invalidate();
        }


        /// <summary>
        /// Linear map from value to pixels. With 0..10 and a 200-pixel track, 2.5 maps to 50. An
        /// empty range maps everything to 0.
        /// </summary>
        private int ValueToSliderPosition(double value)
        {
            if (maximumValue - minimumValue == 0)
                return 0;

            return (int)Math.Round((value - minimumValue) * sliderRectangle.Width / (maximumValue - minimumValue));
        }

        /// <summary>
        /// Inverse of ValueToSliderPosition: 50 pixels on a 200-pixel track with 0..10 gives 2.5. A
        /// zero-width track returns 0, not Minimum.
        /// </summary>
        private double SliderPositionToValue(int sliderPos)
        {
            if (sliderRectangle.Width == 0)
                return 0;

            return minimumValue + (sliderPos * (maximumValue - minimumValue) / sliderRectangle.Width);
        }

        /// <summary>
        /// Formats with the OS culture, so the decimal separator matches what
        /// SliderTextBox_KeyPress accepts and ValidateText parses.
        /// </summary>
        private string ValueToText(double val)
        {
            return val.ToString(numericFormat, Culture.OSCulture);
        }

        /// <summary>
        /// Clamps into Minimum..Maximum and logs a warning with a stack trace; with 0..10, an input
        /// of 12 becomes 10 and -3 becomes 0.
        /// </summary>
        private double ValidateValue(double value)
        {
            if (value > maximumValue || value < minimumValue)
            {
                var newValue = Math.Max(minimumValue, Math.Min(maximumValue, value));
                Log.WriteStackTrace(Log.Level.Warn, $"Out of range: Value={value}, Min={minimumValue}, Max={maximumValue}, NewValue={newValue}");
                return newValue;
            }
            return value;
        }

        /// <summary>
        /// Guards against a step that would leave the value unchanged or reverse it.
        /// </summary>
        private void ValidateSmallChange()
        {
            if (smallChange <= 0)
            {
                if (numericFormat == "F1")
                {
                    smallChange = 0.1;
                    return;
                }
                smallChange = 1;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DropDownButton DropDownButton => sliderDropDownButton;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SliderResetHandler SliderReset { get => sliderResetHandler; set => sliderResetHandler = value; }

        /// <summary>
        /// Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ValueInt => Convert.ToInt32(sliderValue);

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ValueText
        {
            get => sliderTextBox.Text;
            // Writes the text only; Value changes when ValidateText later parses it.
            set => sliderTextBox.Text = value;
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle GetSliderRectangle => sliderRectangle;

        public void ResetValue()
        {
            // Assigning through Value clamps Reset to the current range.
            Value = Reset;

            if (sliderResetHandler != null)
                sliderResetHandler();

            // Reading Handle forces the window handle to exist so BeginInvoke can post to it.
            _ = Handle;
            // ValueChanged is queued to run after the current message finishes, so it comes after
            // the reset callback and any layout triggered by this call.
            BeginInvoke(new MethodInvoker(() => OnValueChanged()));
        }

        /// <summary>
        /// Measures Text, which is the string OnPaint draws in the title area.
        /// </summary>
        public int MeasureTitleWidth() => TextRenderer.MeasureText(Text, Font).Width;

        private void SliderTextBox_MouseClick()
        {
            // Clicks that are part of a touch scroll gesture are ignored.
            if (TouchScrollSupporter.ScrollingNow)
                return;

            if (keyboard != null)
            {
                var isActive = KeyboardSingleton.TypeOf(KeyboardType.Numeric);
                KeyboardSingleton.CloseKeyboard();
                if (isActive) return;
            }
            // In touch mode a tap opens the numeric on-screen keyboard, with extra keys chosen
            // from the format and range.
            if (AppMode.TouchMode && SliderEnabled)
            {
                NumericButtons buttons = 
                    NumericButtons.Increment | 
                    NumericButtons.LargeIncrement | 
                    NumericButtons.DropDown;
                
                if (NumericFormat != "F0") buttons |= NumericButtons.DecimalSeparator;
                // Negate is offered only when the range goes below minus one small step; Minimum
                // -5 with SmallChange 1 qualifies, Minimum -0.5 does not.
                if (Minimum < 0 && Minimum < -SmallChange) buttons |= NumericButtons.Negate;

                KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, this, buttons);
                sliderTextBox.SelectAll();
            }
            Invalidate();
        }

        /// <summary>
        /// Losing focus in the text box also closes any open on-screen keyboard.
        /// </summary>
        private void SliderTextBox_LostFocus(object sender, EventArgs e)
        {
            KeyboardSingleton.CloseKeyboard();
            Invalidate();
        }

        public void OnValueChanged()
        {
            // Cancels a pending delayed raise so one change yields one event.
            StopDelayedOnValueChanged();
            ValueChanged?.Invoke(this, new EventArgs());
        }

        private void SliderTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is swallowed so the text box does not react to it; Keys.Enter and '\r' are
            // both 13.
            if (e.KeyChar == (char)Keys.Enter || e.KeyChar == '\r')
            {
                e.Handled = true;
                return;
            }

            // The typing timer restarts on every key, including keys rejected below.
            if (AutoValidation)
            {
                validationTimer.Stop();
                validationTimer.Start();
            }

            // Digits, control keys such as Backspace, and the culture's sign characters are
            // accepted anywhere in the text; malformed results are caught in ValidateText.
            if (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar) || Convert.ToString(e.KeyChar).Equals(Culture.OSCulture.NumberFormat.NegativeSign) || Convert.ToString(e.KeyChar).Equals(Culture.OSCulture.NumberFormat.PositiveSign))
            {
                return;
            }

            // The decimal separator is accepted only when the format is not "F0".
            if (numericFormat != null && numericFormat != "F0" && Convert.ToString(e.KeyChar) == Culture.OSCulture.NumberFormat.NumberDecimalSeparator)
            {
                return;
            }

            // Any other character is dropped.
            e.Handled = true;
        }

        /// <summary>
        /// Parses the text box, applies it as Value and raises ValueChanged when the number
        /// actually changed.
        /// </summary>
        private void ValidateText()
        {
            try
            {
                var val = 0.0;
                if (!string.IsNullOrEmpty(sliderTextBox.Text))
                {
                    // Empty text is treated as 0.
                    val = Convert.ToDouble(sliderTextBox.Text, Culture.OSCulture);
                }

                // A result within 1e-9 of the current value counts as no change, so no event is
                // raised.
                if (Math.Abs(val - Value) < 1e-9) return;
                Value = ValidateValue(val);

                sliderTextBox.Text = ValueToText(Value);

                // During a drag the event is held back; OnMouseUp raises it once the button is
                // released.
                if (!sliderMoved)
                {
                    OnValueChanged();
                }
            }
            catch (Exception)
            {
                // Unparsable text such as "1-2" throws, and the last valid value's text is shown
                // again.
                sliderTextBox.Text = ValueToText(Value);
            }
        }

        private void SliderTextBox_Leave(object sender, EventArgs e)
        {
            ValidateText();
        }

        /// <summary>
        /// Repaints only when hover over the thumb starts or ends.
        /// </summary>
        private void CheckHighLight(MouseEventArgs e)
        {
            var newHighLight = sliderImageRectangle.Contains(e.X, e.Y);
            if (highLight != newHighLight)
            {
                Invalidate();
            }
            highLight = newHighLight;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            // The focus frame is drawn only when this flag is on and the slider is enabled; touch
            // mode uses two nested rounded outlines instead of the dotted rectangle.
            if (ContainsFocus || keyboard != null)
            {
                if (Appearance.ShowFocusRect && SliderEnabled)
                {
                    if (AppMode.TouchMode)
                    {
                        var focusRect = new Rectangle(0, 0, Width, Height);
                        GraphicsHelper.DrawRoundedRect(pe.Graphics, focusRect, 2, GalretiaColors.PanelBlue);
                        focusRect = new Rectangle(1, 1, Width - 2, Height - 2);
                        GraphicsHelper.DrawRoundedRect(pe.Graphics, focusRect, 2, GalretiaColors.PanelBlue);
                    }
                    else
                    {
                        ControlPaint.DrawFocusRectangle(pe.Graphics, ClientRectangle);
                    }
                }
            }

            // The title is drawn from Text, greyed while the slider is disabled.
            TextRenderer.DrawText(pe.Graphics, Text, Font, titleRectangle, SliderEnabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter);

            DrawSlider(pe);
        }

        private void DrawSlider(PaintEventArgs pe)
        {
            // Nothing is drawn before layout has given the track a size.
            if (sliderRectangle.Width < 1 || sliderRectangle.Height < 1)
                return;

            // Desktop track: fill, top border, bottom and right lower borders, and a dark grey
            // left edge.
            if (!AppMode.TouchMode)
            {
                using (var br = new SolidBrush(Appearance.SliderBackgroundColor))
                {
                    pe.Graphics.FillRectangle(br, sliderRectangle);
                }
                using (var p = new Pen(Appearance.SliderUpperBorderColor))
                {
                    pe.Graphics.DrawLine(p, sliderRectangle.Left, sliderRectangle.Top, sliderRectangle.Right, sliderRectangle.Top);
                }
                using (var p = new Pen(Appearance.SliderLowerBorderColor))
                {
                    pe.Graphics.DrawLine(p, sliderRectangle.Left, sliderRectangle.Bottom - 1, sliderRectangle.Right, sliderRectangle.Bottom - 1);
                    pe.Graphics.DrawLine(p, sliderRectangle.Right, sliderRectangle.Top, sliderRectangle.Right, sliderRectangle.Bottom - 1);
                }
                using (var p = new Pen(Color.DarkGray))
                {
                    pe.Graphics.DrawLine(p, sliderRectangle.Left, sliderRectangle.Top + 1, sliderRectangle.Left, sliderRectangle.Bottom - 1);
                }
            }

            Rectangle textBoxRect;
            Color brushColor;
            if (AppMode.TouchMode)
            {
                // Touch mode draws a framed bar from y 6 and fills it from the left up to
                // sliderPos, like a progress bar; sliderPos 0 leaves it unfilled.
                textBoxRect = new Rectangle(sliderRectangle.X - 2, 6, sliderRectangle.Width + 4, sliderRectangle.Bottom + 2);
                ControlPaint.DrawBorder3D(pe.Graphics, textBoxRect);

                brushColor = SliderEnabled ? Color.Black : SystemColors.GrayText;

                using (var lgb = new LinearGradientBrush(textBoxRect, brushColor, Color.AliceBlue, LinearGradientMode.ForwardDiagonal))
                using (var penBrush = new Pen(lgb, 3))
                {
                    textBoxRect = new Rectangle(sliderRectangle.X, textBoxRect.Y + 2, sliderPos, textBoxRect.Height - 4);
                    pe.Graphics.FillRectangle(penBrush.Brush, textBoxRect);
                }
            }
            else
            {
                // The alternate thumb image is used while the mouse hovers over the thumb.
                Image img = highLight ? Appearance.SliderButton2 : Appearance.SliderButton;
                if (img != null)
                {
                    // Scales the image against the 8.25-point default font; at 16.5 points a 10 by
                    // 20 image becomes 20 by 40.
                    img = img.GetThumbnailImage(Convert.ToInt32(img.Width * Font.SizeInPoints / 8.25), Convert.ToInt32(img.Height * Font.SizeInPoints / 8.25), null, IntPtr.Zero);
                    // Centres the thumb horizontally on sliderPos; the stored rectangle is also
                    // the hover target.
                    sliderImageRectangle = new Rectangle(sliderRectangle.X + sliderPos - img.Width / 2, (Height / 2) - img.Height + 5, img.Width, img.Height);
                    if (SliderEnabled)
                    {
                        pe.Graphics.DrawImage(img, sliderImageRectangle);
                    }
                    else
                    {
                        ControlPaint.DrawImageDisabled(pe.Graphics, img, sliderImageRectangle.X, sliderImageRectangle.Y, Appearance.SliderBackgroundColor);
                    }
                }
                // Disposes the scaled copy made above, not the Appearance image.
                img?.Dispose();


                if (Appearance.ShowTickMarks && !AppMode.TouchMode)
                {
                    // Starts at the first multiple of tickFrequency at or above Minimum. Minimum 3
                    // with frequency 5 truncates to 0 and steps up to 5. Minimum -7 gives -5.
                    double tickValue = ((int)(minimumValue / tickFrequency)) * tickFrequency;
                    if (tickValue < minimumValue)
                        tickValue += tickFrequency;
                    while (tickValue <= maximumValue)
                    {
                        DrawTicMark(tickValue, pe.Graphics);
                        tickValue += tickFrequency;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a 3-pixel vertical mark starting 6 pixels below the track at the value's x
        /// position.
        /// </summary>
        private void DrawTicMark(double value, Graphics graphics)
        {
            var x = sliderRectangle.X + ValueToSliderPosition(value);
            using (var p = new Pen(Appearance.TicsMarkColor))
            {
                graphics.DrawLine(p, x, sliderRectangle.Bottom + 6, x, sliderRectangle.Bottom + 9);
            }
        }




        public event EventHandler ValueChanged;


        private void ResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetValue();
        }

        private void SliderDropDownButton_Click(object sender, EventArgs e)
        {
            KeyboardSingleton.CloseKeyboard();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // Keeps the drop-down button's background matching the slider.
            sliderDropDownButton.BackColor = BackColor;
        }


        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Layout is skipped during UI initialisation and in the designer.
            if (AppMode.InitalizingUI) return;
            if (this.DesignMode) return;

            if (AutoTics)
            {
                CalcAutoTics();
            }

            ControlLayout();

            // The thumb offset is recomputed after layout so it matches the new track width.
            sliderPos = ValueToSliderPosition(Value);
        }

        // ReSharper disable once UnusedMember.Global
        public void DelayedOnValueChanged()
        {
            // Debounce: each call resets the elapsed time to 0, so the event fires only after
            // DelayedValueChangedEventDelay milliseconds without further calls. When disabled, it
            // fires at once.
            if (DelayedValueChangedEvent)
            {
                delayTimerElapsed = 0;

                if (!delayTimerRunning)
                {
                    delayTimer.Start();
                }
            }
            else
            {
                OnValueChanged();
            }
        }

        private void StopDelayedOnValueChanged()
        {
            delayTimer.Stop();
            delayTimerElapsed = 0;
            delayTimerRunning = false;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!SliderEnabled) return;

            // With Ctrl held the wheel is left alone and not marked handled.
            if ((ModifierKeys & Keys.Control) != 0) return;

            HandledMouseEventArgs me = e as HandledMouseEventArgs;
            // Marked handled so a scrollable parent does not also scroll.
            me.Handled = true;
            // Add shift as a very easy and intuitive way to emit and handle minor changes 
            if ((ModifierKeys & Keys.Shift) != 0)
            {
                if (numericFormat != null && numericFormat == "F1")
                {
                    // Delta / 120 is integer division, so one notch of 120 gives one step and a
                    // Delta of 60 gives none. Shift steps by 0.1 under "F1", otherwise by 1.
                    Value += me.Delta / 120 * 0.1;
                }
                else
                {
                    Value += me.Delta / 120 * 1;
                }
            }
            else
            {
                Value += me.Delta / 120 * SmallChange;
            }
            // Wheel steps are debounced so a quick run of notches raises one event.
            DelayedOnValueChanged();

            CheckHighLight(e);

            base.OnMouseWheel(me);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Any button press takes focus, so keys and the focus frame work afterwards.
            Focus();

            if (e.Button != MouseButtons.Left) return;
            if (!SliderEnabled) return;
            if (AppMode.TouchMode) return;

            // Only left presses in desktop mode on an enabled slider are recorded for drag and
            // swipe.
            mouseDownEventArgs = e;
            mouseDownTime = DateTime.Now;
            mouseDownOnHighLight = highLight;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // A swipe is a release within one second (10,000,000 ticks) that moved more than 20
            // pixels horizontally and did not start on the thumb. It takes one Left or Right key
            // step and raises the event.
            if (!mouseDownOnHighLight && mouseDownEventArgs != null && (DateTime.Now.Ticks - mouseDownTime.Ticks < 10000000 && Math.Abs(e.X - mouseDownEventArgs.X) > 20))
            {
                OnKeyDown(new KeyEventArgs(e.X > mouseDownEventArgs.X ? Keys.Right : Keys.Left));
                OnValueChanged();
                return;
            }
            mouseDownOnHighLight = false;

            if (e.Button != MouseButtons.Left) return;
            if (!SliderEnabled) return;
            if (AppMode.TouchMode) return;

            // Ends a drag: applies the text and raises the single deferred ValueChanged.
            if (sliderMoved)
            {
                ValidateText();
                OnValueChanged();
                sliderMoved = false;
                return;
            }

            // The hit area spans the control's full height over the track's horizontal extent.
            var rect = sliderRectangle;
            rect.Y = 1;
            rect.Height = Height - 2;
            if (rect.Contains(e.X, e.Y))
            {
                // A click beside the thumb moves by LargeChange but not past the clicked point;
                // Value 2, LargeChange 2, and a click mapping to 3 gives min(4, 3) = 3.
                if (e.X > sliderRectangle.X + sliderPos)
                {
                    Value = Math.Min(Value + LargeChange, SliderPositionToValue(e.X - sliderRectangle.X));
                }
                else
                {
                    Value = Math.Max(Value - LargeChange, SliderPositionToValue(e.X - sliderRectangle.X));
                }
                OnValueChanged();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!SliderEnabled) return;
            if (AppMode.TouchMode) return;

            CheckHighLight(e);

            if (e.Button != MouseButtons.Left) return;
            if (!mouseDownOnHighLight) return;

            // Limits the offset to the track, then guards the mapped value against the range.
            sliderPos = Math.Max(0, e.X - sliderRectangle.X);
            sliderPos = Math.Min(sliderPos, sliderRectangle.Width);
            double val = SliderPositionToValue(sliderPos);
            if (val < minimumValue)
            {
                sliderPos = ValueToSliderPosition(minimumValue);
            }
            else if (val > maximumValue)
            {
                sliderPos = ValueToSliderPosition(maximumValue);
            }

            Invalidate();

            // The Value setter rounds and recomputes sliderPos, so the thumb snaps to format
            // steps. With "F0", 0..10 and 200 pixels, offset 53 gives 2.65, then 3, then 60.
            Value = SliderPositionToValue(sliderPos);
            sliderMoved = true;
        }

        /// <summary>
        /// Makes arrow and Page Up/Down keys reach OnKeyDown instead of being used for focus
        /// navigation.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Prior:
                case Keys.Next:
                case Keys.Right:
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }

            return false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!SliderEnabled) return;

            // Cancels a pending delayed event; the matching OnKeyUp schedules a new one.
            StopDelayedOnValueChanged();

            if (e.KeyCode == Keys.Right)
            {
                // Left and Right step by 0.1 under "F1" and by 1 otherwise; Up and Down use
                // SmallChange, and Page keys use LargeChange.
                if (numericFormat != null && numericFormat == "F1")
                {
                    Value += 0.1;
                }
                else
                {
                    Value += 1;
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                if (numericFormat != null && numericFormat == "F1")
                {
                    Value -= 0.1;
                }
                else
                {
                    Value -= 1;
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                Value += smallChange;
            }
            else if (e.KeyCode == Keys.Down)
            {
                Value -= smallChange;
            }
            else if (e.KeyCode == Keys.Prior)
            {
                Value += largeChange;
            }
            else if (e.KeyCode == Keys.Next)
            {
                Value -= largeChange;
            }

            else if ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9))
            {
                // D0 to D9 share codes with '0' to '9' (48 to 57); a NumPad key is shifted by its
                // offset from NumPad0, so NumPad7 gives '7'.
                var key = (char)((e.KeyCode <= Keys.D9) ? (ushort)e.KeyCode : (ushort)(e.KeyCode - Keys.NumPad0 + '0'));

                // A digit moves focus to the text box and starts its content with that digit, with
                // the caret after it.
                sliderTextBox.Focus();
                sliderTextBox.Text = key.ToString();
                sliderTextBox.SelectionStart = 1;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (!SliderEnabled) return;

            // Every stepping key schedules the debounced event on release, so holding a key down
            // raises one event afterwards.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down)
            {
                DelayedOnValueChanged();
            }
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up)
            {
                DelayedOnValueChanged();
            }
            else if (e.KeyCode == Keys.Next)
            {
                DelayedOnValueChanged();
            }
            else if (e.KeyCode == Keys.Prior)
            {
                DelayedOnValueChanged();
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Hover is cleared so the normal thumb image is drawn while unfocused.
            highLight = false;
            KeyboardSingleton.CloseKeyboard();
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (TouchScrollSupporter.ScrollingNow) return;
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left) return;
            // Uses the current cursor position rather than the event coordinates.
            var mp = PointToClient(Control.MousePosition);
            // Only clicks between TitleWidth and the track's right edge open the slider keyboard
            // in touch mode.
            if (mp.X > TitleWidth && mp.X < SliderPositionRight)
            {

                if (keyboard != null)
                {
                    bool isActive = KeyboardSingleton.TypeOf(KeyboardType.Slider);
                    KeyboardSingleton.CloseKeyboard();
                    if (isActive) return;
                }

                if (AppMode.TouchMode && SliderEnabled)
                {
                    KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Slider, this);
                }
            }
            // Focus is taken after the keyboard handling, whatever was clicked.
            Focus();

        }
    }
}
