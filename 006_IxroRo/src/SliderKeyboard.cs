/*
 * Shows a slider keyboard: a drawn track with a draggable knob, tick marks, increment and
 * decrement repeat buttons and an OK key, all mapped onto the range of a SliderControl
 * destination. Setting DestinationControl copies the slider's range, step and tick spacing, then
 * its value. SliderValue clamps to that range and positions the knob. Dragging, repeat clicks and
 * track clicks update the value and report it through KeyboardSingleton. While the value keeps
 * changing they send SliderControlDelayed, and when a gesture ends or a track click lands they
 * send SliderControl.
 */
namespace IxroRo
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using IxroRo.Properties;

  public class SliderKeyboard : KeyboardBase
  {
    private double sliderValue;
    /// <summary>
    /// Range, step and tick spacing default to 0..10, 1 and 2 until a SliderControl destination
    /// replaces them.
    /// </summary>
    private double smallChange = 1;
    private double minimumValue;
    private double maximumValue = 10;
    private double tickFrequency = 2;
    /// <summary>
    /// True only between a knob MouseDown and MouseUp; mouseMovingOffset holds the screen X
    /// recorded at that MouseDown.
    /// </summary>
    private bool mouseDown;
    private int mouseMovingOffset;
    /// <summary>
    /// Track area in client pixels, x 33 to 283 and y 14 to 50; every value/pixel conversion is
    /// relative to its left edge.
    /// </summary>
    private readonly Rectangle sliderRectangle = new Rectangle(33, 14, 250, 36);
    private IContainer components;
    private KeyButtonIncrement DecrementButton;
    private KeyButtonIncrement IncrementButton;
    private SliderControlAppearance sliderControlAppearance1;
    private TableLayoutPanelSimple tableLayoutPanelSimple1;
    private KeyButton KeyButtonOK;
    private ButtonSimple SliderButton;
    public SliderKeyboard()
    {
      // Cleared before InitializeComponent adds the buttons, so the base class does not route them
      // through KeyClicked; the handlers below are wired explicitly instead.
      this.addDefaultControlListener = false;

      this.InitializeComponent();

      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

      this.SliderButton.MouseDown += this.SliderButton_MouseDown;
      this.SliderButton.MouseUp += this.SliderButton_MouseUp;
      this.SliderButton.MouseMove += this.SliderButton_MouseMove;
      this.IncrementButton.RepeatClickIncremented += this.IncrementButton_RepeatClickIncremented;
      this.IncrementButton.RepeatClickDone += this.IncrementButton_RepeatClickDone;
      this.DecrementButton.RepeatClickIncremented += this.DecrementButton_RepeatClickIncremented;
      this.DecrementButton.RepeatClickDone += this.IncrementButton_RepeatClickDone;
      this.KeyButtonOK.Click += this.KeyButtonOK_Click;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.components?.Dispose();
      }

      base.Dispose(disposing);
    }

    public override Control DestinationControl
    {
      get
      {
        return base.DestinationControl;
      }
      set
      {
        base.DestinationControl = value;

        // Range and step are copied before the value, so SliderValue clamps against the new range
        // and not the previous one.
        if (this.DestinationControl is SliderControl sliderControl)
        {
          smallChange = sliderControl.SmallChange;

          minimumValue = sliderControl.Minimum;
          maximumValue = sliderControl.Maximum;
          tickFrequency = sliderControl.TickFrequency;
          this.SliderValue = sliderControl.Value;
        }
      }
    }

    public double SliderValue
    {
      get
      {
        return sliderValue;
      }
      set
      {
        // Example with range 0..10: value 4 maps to pixel round(4 * 250 / 10) = 100, so the 40 px
        // knob's Left is 100 - 20 + 33 = 113, centring the knob on that pixel.
        value = Math.Max(value, minimumValue);
        value = Math.Min(value, maximumValue);

        sliderValue = value;
        SliderButton.Left = ValueToSliderPosition(sliderValue) - (SliderButton.Width / 2) + sliderRectangle.Left;
      }
    }

    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);
      // Only clicks on the form surface inside the track set the value. For example, client X 158
      // is 125 px into the track, giving 0 + 125 * 10 / 250 = 5 for range 0..10.
      Point position = this.PointToClient(Control.MousePosition);
      if (sliderRectangle.Contains(position))
      {
        this.SliderValue = this.SliderPositionToValue(position.X - sliderRectangle.Left);
        KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, sliderValue);
      }
    }

    private void SliderButton_MouseDown(object sender, MouseEventArgs e)
    {
      this.SliderButton.BackgroundImage = Resources.sliderButton_On;

      this.mouseDown = true;
      this.mouseMovingOffset = this.PointToScreen(e.Location).X;
    }

    private void SliderButton_MouseUp(object sender, MouseEventArgs e)
    {
      this.SliderButton.BackgroundImage = Resources.sliderButton_Off;

      // A final non-delayed update is sent only when a drag had actually started.
      if (this.mouseDown)
      {
        KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, sliderValue);
      }
      this.mouseDown = false;
    }

    private void SliderButton_MouseMove(object sender, MouseEventArgs e)
    {
      if (!this.mouseDown)
      {
        return;
      }

      // Adds the screen distance moved since MouseDown to the knob's current centre, then clamps
      // the result to the track.
      int position = (this.SliderButton.Left + (SliderButton.Width / 2)) + this.PointToScreen(e.Location).X - mouseMovingOffset;
      position = Math.Max(position, sliderRectangle.Left);
      position = Math.Min(position, sliderRectangle.Right);

      this.SliderValue = this.SliderPositionToValue(position - sliderRectangle.Left);
      KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, sliderValue);
    }

    private void IncrementButton_RepeatClickIncremented(object sender, int clickCount)
    {
      // The setter clamps, so repeats at Maximum keep sending Maximum.
      this.SliderValue += this.smallChange;
      KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, sliderValue);
    }

    private void DecrementButton_RepeatClickIncremented(object sender, int clickCount)
    {
      this.SliderValue -= this.smallChange;
      KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, sliderValue);
    }

    /// <summary>
    /// Shared by both repeat buttons: when repeating stops, the value is sent once more as an
    /// immediate update.
    /// </summary>
    private void IncrementButton_RepeatClickDone(object sender, int clickCount)
    {
      KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, sliderValue);
    }

    private void KeyButtonOK_Click(object sender, EventArgs e)
    {
      KeyboardSingleton.CloseKeyboard();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // The first tick is the smallest multiple of tickFrequency not below minimumValue. For
      // minimum 3 and spacing 2, (int)1.5 = 1 gives 2, which is raised to 4, so the ticks are 4,
      // 6, 8 and 10. For minimum -3, (int)-1.5 = -1 gives -2, already in range.
      double v = ((int)(minimumValue / tickFrequency)) * tickFrequency;
      if (v < minimumValue)
      {
        v += tickFrequency;
      }

      for (; v <= maximumValue; v += tickFrequency)
      {
        this.DrawTicMark(v, e.Graphics);
      }
    }

    private void DrawTicMark(double value, Graphics graphics)
    {
      // Draws a mark 2 px wide and 3 px tall just above the track's bottom edge, centred on the
      // value's pixel.
      int position = this.sliderRectangle.X + ValueToSliderPosition(value) - 1;

      using (Pen pen = new Pen(Color.LightGray))
      {
        graphics.DrawLine(pen, position, sliderRectangle.Bottom - 3, position, sliderRectangle.Bottom - 6);
        graphics.DrawLine(pen, position + 1, sliderRectangle.Bottom - 3, position + 1, sliderRectangle.Bottom - 6);
      }
    }

    private int ValueToSliderPosition(double value)
    {
      // An empty or inverted range puts every value at the track's left edge.
      if (this.maximumValue <= minimumValue)
      {
        return 0;
      }

      return (int)Math.Round((value - minimumValue) * sliderRectangle.Width / (maximumValue - minimumValue));
    }

    private double SliderPositionToValue(int sliderPos)
    {
      // A zero-width track or an empty range yields 0 rather than minimumValue.
      if (this.sliderRectangle.Width == 0 || maximumValue <= minimumValue)
      {
        return 0;
      }

      return minimumValue + (sliderPos * (maximumValue - minimumValue) / sliderRectangle.Width);
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(SliderKeyboard));
      this.IncrementButton = new KeyButtonIncrement();
      this.DecrementButton = new KeyButtonIncrement();
      this.sliderControlAppearance1 = new SliderControlAppearance(this.components);
      this.tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
      this.KeyButtonOK = new KeyButton();
      this.SliderButton = new ButtonSimple();
      this.SuspendLayout();

      this.IncrementButton.AccessibleDescription = "";
      this.IncrementButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.IncrementButton.AutoSize = true;
      this.IncrementButton.BackColor = Color.Transparent;
      this.IncrementButton.BackgroundImage = (Image)resources.GetObject("IncrementButton.BackgroundImage");
      this.IncrementButton.BackgroundImageDown = (Image)resources.GetObject("IncrementButton.BackgroundImageDown");
      this.IncrementButton.BackgroundImageLayout = ImageLayout.Center;
      this.IncrementButton.FlatAppearance.BorderSize = 0;
      this.IncrementButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
      this.IncrementButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
      this.IncrementButton.FlatStyle = FlatStyle.Flat;
      this.IncrementButton.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.IncrementButton.Function = KeyButtonFunction.IncrementUp;
      this.IncrementButton.Increment = 0;
      this.IncrementButton.Location = new Point(173, 64);
      this.IncrementButton.Margin = new Padding(0);
      this.IncrementButton.Name = "IncrementButton";
      this.IncrementButton.Size = new Size(48, 48);
      this.IncrementButton.TabIndex = 3;
      this.IncrementButton.UseVisualStyleBackColor = false;

      this.DecrementButton.AccessibleDescription = "";
      this.DecrementButton.BackColor = Color.Transparent;
      this.DecrementButton.BackgroundImage = (Image)resources.GetObject("DecrementButton.BackgroundImage");
      this.DecrementButton.BackgroundImageDown = (Image)resources.GetObject("DecrementButton.BackgroundImageDown");
      this.DecrementButton.BackgroundImageLayout = ImageLayout.Center;
      this.DecrementButton.FlatAppearance.BorderSize = 0;
      this.DecrementButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
      this.DecrementButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
      this.DecrementButton.FlatStyle = FlatStyle.Flat;
      this.DecrementButton.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.DecrementButton.Function = KeyButtonFunction.IncrementDown;
      this.DecrementButton.Increment = 0;
      this.DecrementButton.Location = new Point(95, 64);
      this.DecrementButton.Margin = new Padding(0);
      this.DecrementButton.Name = "DecrementButton";
      this.DecrementButton.Size = new Size(48, 48);
      this.DecrementButton.TabIndex = 2;
      this.DecrementButton.UseVisualStyleBackColor = false;

      this.sliderControlAppearance1.DropDownMenuMargin = new Padding(3);
      this.sliderControlAppearance1.MenuItemResetText = "Reset";
      this.sliderControlAppearance1.NumericTextBoxMargin = new Padding(10, 3, 3, 3);
      this.sliderControlAppearance1.NumericTextBoxWidth = 31;
      this.sliderControlAppearance1.NumericTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.sliderControlAppearance1.ShowDropDownMenu = false;
      this.sliderControlAppearance1.ShowFocusRect = false;
      this.sliderControlAppearance1.ShowTextBox = false;
      this.sliderControlAppearance1.ShowTickMarks = true;
      this.sliderControlAppearance1.SliderBackgroundColor = SystemColors.ControlLight;
      this.sliderControlAppearance1.SliderButton = (Image)resources.GetObject("sliderControlAppearance1.SliderButton");
      this.sliderControlAppearance1.SliderButton2 = (Image)resources.GetObject("sliderControlAppearance1.SliderButton2");
      this.sliderControlAppearance1.SliderLowerBorderColor = Color.FromArgb(250, 250, 250);
      this.sliderControlAppearance1.SliderMargin = new Padding(3, 3, 22, 3);
      this.sliderControlAppearance1.SliderUpperBorderColor = Color.FromArgb(40, 40, 40);
      this.sliderControlAppearance1.TextBoxColor = SystemColors.Window;
      this.sliderControlAppearance1.TicsMarkColor = Color.DarkGray;
      this.sliderControlAppearance1.TitleMargin = new Padding(0);

      this.tableLayoutPanelSimple1.AutoSize = true;
      this.tableLayoutPanelSimple1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanelSimple1.ColumnCount = 6;
      this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanelSimple1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanelSimple1.Location = new Point(3, 3);
      this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
      this.tableLayoutPanelSimple1.RowCount = 1;
      this.tableLayoutPanelSimple1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanelSimple1.Size = new Size(0, 0);
      this.tableLayoutPanelSimple1.TabIndex = 5;

      this.KeyButtonOK.BackColor = Color.Transparent;
      this.KeyButtonOK.BackgroundImage = (Image)resources.GetObject("KeyButtonOK.BackgroundImage");
      this.KeyButtonOK.BackgroundImageDown = (Image)resources.GetObject("KeyButtonOK.BackgroundImageDown");
      this.KeyButtonOK.BackgroundImageLayout = ImageLayout.Stretch;
      this.KeyButtonOK.FlatAppearance.BorderSize = 0;
      this.KeyButtonOK.FlatAppearance.MouseDownBackColor = Color.Transparent;
      this.KeyButtonOK.FlatAppearance.MouseOverBackColor = Color.Transparent;
      this.KeyButtonOK.FlatStyle = FlatStyle.Flat;
      this.KeyButtonOK.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.KeyButtonOK.Function = KeyButtonFunction.Ok;
      this.KeyButtonOK.Location = new Point(311, 73);
      this.KeyButtonOK.Margin = new Padding(14, 0, 1, 1);
      this.KeyButtonOK.Name = "KeyButtonOK";
      this.KeyButtonOK.Size = new Size(45, 45);
      this.KeyButtonOK.TabIndex = 19;
      this.KeyButtonOK.UseVisualStyleBackColor = false;

      this.SliderButton.BackColor = Color.Transparent;
      this.SliderButton.BackgroundImage = Resources.sliderButton_Off;
      this.SliderButton.BackgroundImageLayout = ImageLayout.Stretch;
      this.SliderButton.FlatAppearance.BorderSize = 0;
      this.SliderButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
      this.SliderButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
      this.SliderButton.FlatStyle = FlatStyle.Flat;
      this.SliderButton.Header = false;
      this.SliderButton.Location = new Point(12, 19);
      this.SliderButton.Name = "SliderButton";
      this.SliderButton.Size = new Size(40, 40);
      this.SliderButton.TabIndex = 20;
      this.SliderButton.Text = null;
      this.SliderButton.UseVisualStyleBackColor = false;

      this.AutoScaleMode = AutoScaleMode.None;
      this.BackColor = Color.White;
      this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
      this.BackgroundImageLayout = ImageLayout.Center;
      this.ClientSize = new Size(359, 126);
      this.Controls.Add(this.SliderButton);
      this.Controls.Add(this.KeyButtonOK);
      this.Controls.Add(this.DecrementButton);
      this.Controls.Add(this.IncrementButton);
      this.Controls.Add(this.tableLayoutPanelSimple1);
      this.MaximumSize = new Size(359, 126);
      this.MinimumSize = new Size(359, 126);
      this.Name = "SliderKeyboard";
      this.TransparencyKey = Color.Lime;
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
