/*
 * Extends the numeric up-down control. In touch mode it lays a docked inner text box over the
 * control and opens an on-screen numeric keyboard when that box is clicked. Key presses, on either
 * the control or the inner box, are filtered to float characters. With AutoValidation on, each
 * edit restarts a timer. When the timer fires, the typed text is copied into a clamped Value and
 * ValueChanged is raised, so listeners hear only about settled input. Enter, validation and losing
 * focus commit the pending text right away.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using IxroRo.TouchSupport;

namespace IxroRo
{
   public class NumericUpDown : System.Windows.Forms.NumericUpDown
   {
      /// <summary>
      /// Delays commits until typing pauses. Its interval follows validationDelay, which defaults
      /// to 1500 ms.
      /// </summary>
      private readonly Timer timer = new Timer();
      public bool AutoValidation { get; set; } = true;
      private int validationDelay = 1500;
      private readonly TextBox textBox = new TextBox();

      public NumericUpDown()
         : base()
      {
         this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
         this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
         this.SetStyle(ControlStyles.ResizeRedraw, true);
         this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

         this.KeyPress += NumericUpDown_KeyPress;
         this.Enter += NumericUpDown_Enter;
         this.Leave += NumericUpDown_Leave;
         this.GotFocus += NumericUpDown_GotFocus;

         // The inner box shares the outer control's handlers, so filtering and the timer work
         // whichever one receives the keys.
         textBox.KeyPress += NumericUpDown_KeyPress;
         textBox.Enter += NumericUpDown_Enter;
         textBox.Leave += NumericUpDown_Leave;
         textBox.Click += textBox_Click;
         textBox.LostFocus += textBox_LostFocus;
         textBox.Dock = DockStyle.Fill;

         timer.Tick += timer_Tick;
         timer.Interval = validationDelay;
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            timer?.Dispose();

            textBox?.Dispose();
         }

         base.Dispose(disposing);
      }

      public override string Text
      {
         get => base.Text;
         set
         {
            // In touch mode the overlaid box is what the user sees, so it is kept in sync and its
            // caret is placed at the end.
            if (AppMode.TouchMode)
            {
               textBox.Text = value;
               textBox.SelectionStart = textBox.Text.Length;
            }

            base.Text = value;
         }
      }


      public new decimal Value
      {
         get => base.Value;
         set
         {
            // Out-of-range values are clamped; with Minimum 0 and Maximum 100, setting 150 stores
            // 100.
            if (value < Minimum)
               value = Minimum;
            else if (value > Maximum)
               value = Maximum;

            if (AppMode.TouchMode)
            {
               // With DecimalPlaces 2 the format becomes "{0:F2}", so 3.5 is shown as "3.50".
               textBox.Text = string.Format("{0:F" + DecimalPlaces.ToString() + "}", value);
               textBox.SelectionStart = textBox.Text.Length;
            }
            base.Value = value;
         }
      }

      public int ValidationDelay
      {
         get => validationDelay;
         set
         {
            validationDelay = value;
            timer.Interval = validationDelay;
         }
      }

      private void NumericUpDown_GotFocus(object sender, EventArgs e)
      {
         if (AppMode.TouchMode)
            textBox.Focus();
      }

      private void NumericUpDown_Enter(object sender, EventArgs e)
      {
         Select(0, Text.Length);
      }

      private void NumericUpDown_Leave(object sender, EventArgs e)
      {
         if (Text.Equals(string.Empty))
            Text = Value.ToString(CultureInfo.CurrentCulture);
      }

      private void NumericUpDown_KeyPress(object sender, KeyPressEventArgs e)
      {
         // Any character that IsFloat rejects is swallowed.
         e.Handled = !e.KeyChar.IsFloat();

         if (!AutoValidation)
            return;

         // Each key restarts the countdown; Return stops it without restarting it.
         timer.Stop();

         if (e.KeyChar != (char)Keys.Return && e.KeyChar != '\r')
            timer.Start();
      }

      private void timer_Tick(object sender, EventArgs e)
      {
         // Stopping the timer first makes each pause commit only once.
         timer.Stop();
         VerifyValue();
         base.OnValueChanged(new EventArgs());
      }

      protected override void OnValidating(CancelEventArgs e)
      {
         VerifyValue();
         base.OnValidating(e);

         // A countdown still pending at validation is cancelled and reported now, so the change
         // event is not lost.
         if (timer.Enabled)
         {
            timer.Stop();
            base.OnValueChanged(new EventArgs());
         }
      }

      protected override void OnTextBoxKeyDown(object source, KeyEventArgs e)
      {
         if (AutoValidation)
         {
            timer.Stop();

            if (e.KeyValue == '.')
               timer.Start();
         }

         base.OnTextBoxKeyDown(source, e);
      }

      protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
      {
         // Enter commits immediately and is marked handled, so the base control does not process
         // it.
         if (e.KeyChar == '\r')
         {
            if (AutoValidation)
               timer_Tick(null, new EventArgs());
            e.Handled = true;
         }
         else
            base.OnTextBoxKeyPress(source, e);
      }

      protected override void OnValueChanged(EventArgs e)
      {
         // With AutoValidation on, the base control's own change events are dropped. ValueChanged
         // then comes only from the direct base calls in the tick, validation and the buttons.
         if (AutoValidation)
            return;
         VerifyValue();
         base.OnValueChanged(e);
      }

      public override void UpButton()
      {
         // Sets Text rather than Value; with Value 5 and Increment 1 the text becomes "6". The
         // change is reported after the countdown.
         Text = (Value + Increment).ToString(CultureInfo.CurrentCulture);

         if (AutoValidation)
         {
            timer.Stop();
            timer.Start();
         }
         else
            base.OnValueChanged(new EventArgs());
      }

      public override void DownButton()
      {
         // Mirrors UpButton, subtracting Increment instead.
         Text = (Value - Increment).ToString(CultureInfo.CurrentCulture);

         if (AutoValidation)
         {
            timer.Stop();
            timer.Start();
         }
         else
            base.OnValueChanged(new EventArgs());
      }

      protected override void OnFontChanged(EventArgs e)
      {
         base.OnFontChanged(e);

         if (AppMode.TouchMode)
         {
            // Reassigning Text runs the setter, which copies the current text into the inner box
            // before it is attached.
            Text = Text;
            Controls.Add(textBox);
            textBox.BringToFront();
         }
         else
         {
            Controls.Remove(textBox);
         }
      }

      private void VerifyValue()
      {
         // Does nothing outside touch mode. Empty text keeps the current value. Text that
         // Convert.ToDecimal cannot parse falls back to base.Value, and assigning through Value
         // clamps the result and reformats the box.
         if (!AppMode.TouchMode)
            return;

         try
         {
            Value = string.IsNullOrEmpty(textBox.Text) ? base.Value : Convert.ToDecimal(textBox.Text);
         }
         catch (Exception)
         {
            Value = base.Value;
         }
      }

      private void textBox_Click(object sender, EventArgs e)
      {
         if (AppMode.TouchMode &&
             this.Visible &&
             this.Enabled && !TouchScrollSupporter.ScrollingNow)
         {
            NumericButtons buttons = NumericButtons.Increment;

            // The keypad always gets Increment and shows a separator only when decimals are
            // allowed.
            if (this.DecimalPlaces > 0)
               buttons |= NumericButtons.DecimalSeparator;

            // Negate appears only when Minimum is below -Increment; Minimum -5 with Increment 1
            // shows it, while Minimum -1 does not.
            if (this.Minimum < 0 && this.Minimum < -Increment)
               buttons |= NumericButtons.Negate;

            KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, this, buttons);
            textBox.SelectAll();
         }
         else
         {
            // When the keypad cannot be shown, any typed text is committed and the keyboard is
            // closed.
            VerifyValue();
            KeyboardSingleton.CloseKeyboard();
         }
      }

      private void textBox_LostFocus(object sender, EventArgs e)
      {
         VerifyValue();
         KeyboardSingleton.CloseKeyboard();
      }
   }
}
