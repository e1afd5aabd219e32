/*
 * Turns typed or chosen text into a double kept inside [Minimum, Maximum]. Each keypress restarts
 * a one-shot timer. The timer's tick, leaving the box while that timer is pending, and choosing a
 * list item all run DoValidate. DoValidate parses the text in the current culture, stores it
 * through Value and raises ValueChanged. In touch mode a click opens the numeric touch keyboard
 * for this box, and that keyboard shows a negate key only when Minimum is below zero.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using IxroRo.TouchSupport;

namespace IxroRo
{
    /// <summary>
    /// Combo box for a decimal number: the typed or chosen text is checked after a pause in
    /// typing, on leaving and on choosing, clamped to the range and reported through ValueChanged.
    /// </summary>
    public class NumericFloatComboBox : System.Windows.Forms.ComboBox
    {
        /// <summary>
        /// Restarted on each key and stopped in its Tick, so each pause in typing validates once.
        /// </summary>
        private readonly Timer timer = new Timer();
        private int validationDelay = 2000;
        private double value;

        public NumericFloatComboBox()
        {
            timer.Tick += timer_Tick;
            timer.Interval = validationDelay;
        }

        public event EventHandler ValueChanged;

        [DefaultValue(true)]
        public bool AutoValidation { get; set; } = true;

        [DefaultValue(0D)]
        public double Minimum { get; set; }

        [DefaultValue(100D)]
        public double Maximum { get; set; } = 100;

        public int ValidationDelay
        {
            get { return validationDelay; }
            set
            {
                validationDelay = value;
                timer.Interval = validationDelay;
            }
        }

        /// <summary>
        /// Clamped into [Minimum, Maximum]; the text follows the value.
        /// </summary>
        public double Value
        {
            get { return value; }
            set
            {
                // For example, 150 with the range [0, 100] becomes 100, and the text then shows
                // 100.
                double newValue = Math.Max(Minimum, Math.Min(Maximum, value));
                string text = newValue.ToString(CultureInfo.CurrentCulture);
                // Text is written only when it differs, which avoids a redundant text change when
                // it already matches.
                if (Text != text)
                    Text = text;
                this.value = newValue;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // A click that ends a touch scroll neither opens nor closes the keyboard.
            if (TouchScrollSupporter.ScrollingNow)
                return;
            base.OnMouseClick(e);
            if (AppMode.TouchMode && Visible && Enabled && !DroppedDown)
            {
                NumericButtons buttons = NumericButtons.DecimalSeparator;
                if (Minimum < 0)
                    buttons |= NumericButtons.Negate;
                KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, this, buttons);
                SelectAll();
            }
            else
            {
                KeyboardSingleton.CloseKeyboard();
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            KeyboardSingleton.CloseKeyboard();
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            // Validates on leaving only when a typed change is still pending; otherwise the value
            // is already up to date.
            if (timer.Enabled)
            {
                timer.Stop();
                DoValidate();
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Return is swallowed without validating; the timer, leaving the box or choosing an
            // item validates instead.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                return;
            }

            base.OnKeyPress(e);
            // While the list is open, keys neither restart the timer nor go through the number
            // filter below.
            if (DroppedDown)
                return;

            if (AutoValidation)
            {
                timer.Stop();
                timer.Start();
            }

            // Keys that IsFloat rejects are dropped, though the timer has already been restarted
            // for them.
            e.Handled = !e.KeyChar.IsFloat();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            DoValidate();
        }

        /// <summary>
        /// Text that is no number becomes Minimum when empty and keeps the last value otherwise.
        /// </summary>
        private void DoValidate()
        {
            // Text that does not parse becomes Minimum when it is empty and returns to the last
            // value otherwise; for example, "abc" puts the previous number back.
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed))
                Value = parsed;
            else
                Value = Text.Length == 0 ? Minimum : value;
            // Raised on every validation, even when the value stays the same.
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            DoValidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
