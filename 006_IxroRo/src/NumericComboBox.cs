/*
 * A combo box for whole numbers. Typed keys are limited to digits, and each key press restarts a
 * two-second timer. The timer firing, menu selection or validation all run DoValidate, which
 * parses the text, clamps the number into Minimum..Maximum and raises ValueChanged. The full text
 * is kept in text while a width-shortened copy is shown in the text box. In touch mode a click
 * opens a numeric on-screen keyboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo;

public class NumericComboBox : ComboBox
{
    private int value;

    /// <summary>
    /// Debounce timer: validation runs 2000 ms after the last key press.
    /// </summary>
    private readonly Timer timer = new();

    public int Maximum { get; set; } = 100;

    public NumericComboBox()
    {
        Validating += delegate { DoValidate(); };
        MenuItemSelected += (_, _) => DoValidate();
        textBox.KeyPress += NumericDropDownMenu_KeyPress;
        timer.Tick += timer_Tick;
        Resize += OnResize;
        timer.Interval = 2000;
        textBox.BackColor = SystemColors.Control;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            timer?.Dispose();
        }

        base.Dispose(disposing);
    }

    public event EventHandler? ValueChanged;

    public int Value
    {
        get => value;
        set
        {
            // Clamping example with Minimum 0 and Maximum 100: 150 becomes 100 and -5 becomes 0.
            // Because Maximum is checked second, it wins if the two bounds cross.
            if (value < Minimum)
            {
                value = Minimum;
            }

            if (value > Maximum)
            {
                value = Maximum;
            }

            if (MenuItemsContains(value.ToString()))
            {
                dropDownButton.SelectedText = value.ToString();
            }

            Text = value.ToString();
            // Places the caret at the end of the shown, possibly shortened text.
            textBox.SelectionStart = TextBox.Text.Length;
            this.value = value;
        }
    }

    [DefaultValue("")]
    public new string Text
    {
        get => text;
        set
        {
            text = value;
            dropDownButton.SelectedText = value;
            CompressDisplayedText();
        }
    }

    public int Minimum { get; set; }

    public Color TextboxBackColor
    {
        get
        {
            return textBox.BackColor;
        }

        set
        {
            textBox.BackColor = value;
        }
    }

    private void CompressDisplayedText()
    {
        // The full text is saved before writing the shortened version and restored afterwards. The
        // width budget is TextBox.Width minus 10, minus 5 more when MarkedText is set, which also
        // appends "*".
        var fullText = text;
        TextBox.Text = ControlHelper.GetCompressedString(ControlHelper.ConvertToDisplayName(Text), Font, TextBox.Width - 10 - (MarkedText ? 5 : 0)) + (MarkedText ? "*" : "");
        text = fullText;
    }

    private void timer_Tick(object? sender, EventArgs e)
    {
        timer.Stop();
        DoValidate();
    }

    protected override void OnValidating(CancelEventArgs e)
    {
        base.OnValidating(e);
        // Raising the base event already runs DoValidate through the Validating handler. A pending
        // timer is also stopped here and validated at once.
        if (timer.Enabled)
        {
            timer.Stop();
            DoValidate();
        }
    }

    private void NumericDropDownMenu_KeyPress(object? sender, KeyPressEventArgs e)
    {
        // Enter is swallowed so it does not reach the text box.
        if (e.KeyChar == '\r' || e.KeyChar == '\r')
        {
            e.Handled = true;
            return;
        }

        // Any non-integer character is suppressed.
        e.Handled = !e.KeyChar.IsInteger();
        timer.Stop();
        timer.Start();
    }

    public void DoValidate()
    {
        // Only the first space-separated token is parsed, so "25 mm" gives 25. Text that cannot be
        // parsed yields 0, which is then clamped to Minimum. ValueChanged fires even when the
        // number is unchanged.
        _ = int.TryParse(text.Split(' ')[0], out int result);
        Value = result;
        ValueChanged?.Invoke(this, new EventArgs());
    }

    protected override void textBox_Click(object? sender, EventArgs e)
    {
        if (AppMode.TouchMode && Visible && Enabled && !textBox.ReadOnly)
        {
            // The increment button is always offered on the touch keyboard.
            NumericButtons negateButton = NumericButtons.Increment;
            // The sign key is offered only when negative values are allowed.
            if (Minimum < 0)
            {
                negateButton |= NumericButtons.Negate;
            }

            KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, this, negateButton);
            textBox.SelectAll();
        }
        else
        {
            KeyboardSingleton.CloseKeyboard();
        }
    }

    protected override void OnLayout(LayoutEventArgs @event)
    {
        base.OnLayout(@event);
        // Each layout pass resets the background, replacing any value set through
        // TextboxBackColor.
        textBox.BackColor = GalretiaColors.BackColorFrame;
        CompressDisplayedText();
    }

    internal void OnResize(object? sender, EventArgs e)
    {
        int bHeight = Bounds.Height;
        // Caps the text box and label heights at the control height minus the vertical margin, for
        // example 30 - 6 = 24.
        if (textBox.Height >= bHeight - Margin.Vertical)
        {
            textBox.Height = bHeight - Margin.Vertical;
        }
        if (label.Height >= bHeight - Margin.Vertical)
        {
            label.Height = bHeight - Margin.Vertical;
        }
    }
}
