/*
 * An integer-only combo box that keeps a clamped Value in step with its Text. Each key press
 * restarts a one-shot timer. DoValidate parses Text into Value and raises ValueChanged when that
 * timer fires, when the control validates while the timer is still pending, or when a list item is
 * selected. In touch mode, a click opens an on-screen numeric keyboard unless the list is open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxroRo.TouchSupport;

namespace IxroRo
{
    public class NumericIntComboBox : System.Windows.Forms.ComboBox
    {
        /// <summary>
        /// One-shot debounce timer: each accepted key press restarts it, so DoValidate runs
        /// validationDelay milliseconds after the last keystroke.
        /// </summary>
        private Timer timer = new Timer();
        private int validationDelay = 2000;
        /// <summary>
        /// Valamilyen oknál fogva a DropDown állapottal nem lehet eldönteni, hogy a lista nyitva van-e vagy sem, így magam figyelek erre.
        /// </summary>
        private bool dropDownOpen = false;

        public NumericIntComboBox()
        {
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = validationDelay;
            AutoValidation = true;
            // This matches the DefaultValue(100) attribute, while Minimum relies on the int
            // default of 0.
            Maximum = 100;
        }

        public event EventHandler ValueChanged;

        [System.ComponentModel.DefaultValue(true)]
        public bool AutoValidation { get; set; }

        [System.ComponentModel.DefaultValue(0)]
        public int Minimum { get; set; }

        [System.ComponentModel.DefaultValue(100)]
        public int Maximum { get; set; }

        public int ValidationDelay
        {
            get
            {
                return validationDelay;
            }
            set
            {
                validationDelay = value;
                // The new delay is applied to the timer at once, so the next restart uses it.
                timer.Interval = validationDelay;
            }
        }

        private int value;

        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                // Clamps into the Minimum..Maximum range. With 0..100, setting 150 gives
                // Min(100,150)=100, then Max(0,100)=100.
                int newValue = Math.Max(Minimum, Math.Min(Maximum, value));
                // Text is only rewritten when it differs, and this setter never raises
                // ValueChanged itself.
                if (Text != newValue.ToString())
                {
                    Text = newValue.ToString();
                }
                this.value = newValue;
            }
        }

        #region Billentyűzet kezelése

        protected override void OnDropDown(EventArgs e)
        {
            // The flag is set before base, so DropDown handlers already see the list as open.
            dropDownOpen = true;
            base.OnDropDown(e);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            dropDownOpen = false;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Clicks that arrive while a touch scroll is in progress are ignored.
            if (TouchScrollSupporter.ScrollingNow)
            {
                return;
            }
            base.OnMouseClick(e);
            if (AppMode.TouchMode && Visible && Enabled && !dropDownOpen)
            {
                NumericButtons numericButtons = NumericButtons.None;
                if (Minimum < 0)
                {
                    // The on-screen keyboard offers a sign key only when negative values are
                    // allowed.
                    numericButtons |= NumericButtons.Negate;
                }
                KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, this, numericButtons);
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

        #endregion

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            // A pending timer means the typed text is not yet in Value, so it is committed now,
            // before focus moves on.
            if (timer.Enabled)
            {
                timer.Stop();
                DoValidate();
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Enter is swallowed before any other key handling.
            if (e.KeyChar == (char)13 || e.KeyChar == (char)13)
            {
                e.Handled = true;
                return;
            }
            
            base.OnKeyPress(e);
            // While the list is open, characters pass through unfiltered and do not restart the
            // timer.
            if (DroppedDown)
            {
                return;
            }

            if (AutoValidation)
            {
                timer.Stop();
                timer.Start();
            }

            // Characters that InputCharHelper.IsIntegerChar rejects are discarded.
            e.Handled = !InputCharHelper.IsIntegerChar(e.KeyChar);
        }

        /// <summary>
        /// Hogyha tele van a mező, akkor a legnagyobbat megkapjuk.
        /// Hogyha üres, akkor a legkisebbet adja.
        /// Hogyha minimum 0 és -42 van akkor is minimum lesz.
        /// </summary>
        private void DoValidate()
        {
            try
            {
                // Convert.ToInt32 throws on non-numeric text or on values outside the int range.
                Value = Convert.ToInt32(Text);
            }
            catch (Exception)
            {
                // Empty text falls back to Minimum. Any other unparsable text, such as "abc" or
                // "99999999999", becomes Maximum, and both then pass through the clamping setter.
                Value = this.Text.Length == 0 ? this.Minimum : this.Maximum;
            }
            // The event is raised on every validation, even when Value did not change.
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            DoValidate();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire only once per burst of typing.
            timer.Stop();
            DoValidate();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on explicit disposal, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
        #endregion
    }
}
