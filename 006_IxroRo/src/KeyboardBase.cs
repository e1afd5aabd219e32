/*
 * Provides a borderless, non-activating on-screen keyboard form whose key buttons act on
 * DestinationControl. Key clicks are hooked as controls are added and go through KeyClicked. For
 * numeric, combo, text, slider and property-grid destinations, KeyClicked turns increment,
 * decrement and negate keys into messages; every other key goes to SendKey for keystrokes, typed
 * text or closing. A BackgroundWorker that only idles while doWork is true acts as a message
 * channel: NotifyBackgroundWorker reports an AsyncEnum code with a payload, and ProgressChanged
 * handles close, cursor and placement on the UI thread. The form starts off-screen at 1 x 1 until
 * placement moves it beside the target rectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace IxroRo
{
  public class KeyboardBase : Form
  {
    private IContainer components;
    protected BackgroundWorker backgroundWorker = new BackgroundWorker();
    /// <summary>
    /// Keeps the idle worker loop running; it is cleared when the window handle is destroyed so
    /// DoWork returns and the worker thread finishes.
    /// </summary>
    protected Boolean doWork = true;
    /// <summary>
    /// Derived keyboards that wire their own button events clear this before adding controls; while
    /// it is true, every added control is routed through KeyClicked.
    /// </summary>
    protected Boolean addDefaultControlListener = true;

    public KeyboardBase()
    {
      InitializeComponent();

      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);


      // The worker is started here on the UI thread, so ProgressChanged, and with it every message
      // sent through NotifyBackgroundWorker, is raised on that thread.
      backgroundWorker = new BackgroundWorker();
      backgroundWorker.WorkerReportsProgress = true;
      backgroundWorker.DoWork += backgroundWorker_DoWork;
      backgroundWorker.ProgressChanged += backgroundWorker_ProgressChanged;
      backgroundWorker.RunWorkerAsync();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.components?.Dispose();
        this.backgroundWorker?.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        // Keeping the keyboard from activating leaves keyboard focus on the destination control,
        // so SendKeys and SendText on key clicks reach that control and not this form.
        cp.ExStyle = cp.ExStyle | 0x08000000 | 0x00000008; // turn on WS_EX_NOACTIVATE
        return cp;
      }
    }

    /// <summary>
    /// Control the keys act on; KeyClicked picks its behaviour from this control's runtime type,
    /// and placement uses the screen that contains it.
    /// </summary>
    public virtual Control DestinationControl { get; set; }

    protected override void OnCreateControl()
    {
      base.OnCreateControl();
      // In the designer the form keeps its designed bounds.
      if (this.DesignMode)
      {
        return;
      }

      // Set hidden location
      this.Bounds = new Rectangle(new Point(SystemInformation.PrimaryMonitorSize.Width, SystemInformation.PrimaryMonitorSize.Height), new Size(1, 1));
      this.AutoSize = false;

      KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.KeyboardLocation, null);
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
      this.doWork = false;

      KeyboardSingleton.CloseKeyboard();

      base.OnHandleDestroyed(e);
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
      base.OnControlAdded(e);

      // Hooks the added control together with all of its current descendants.
      if (this.addDefaultControlListener)
      {
        this.AddClickListener(e.Control);
      }
    }

    /// <summary>
    /// Recurses into children first, so keys nested inside panels are hooked too. A RepeatButton
    /// calls KeyClicked on each repeat increment instead of on Click, so holding it repeats the
    /// key; every other control uses Click.
    /// </summary>
    void AddClickListener(Control control)
    {
      foreach (Control childControl in control.Controls)
      {
        this.AddClickListener(childControl);
      }

      if (control is RepeatButton repeatControl)
      {
        repeatControl.RepeatClickIncremented += repeat_RepeatClickIncremented;
      }
      else
      {
        control.Click += control_Click;
      }
    }

    void repeat_RepeatClickIncremented(object sender, int clickCount)
    {
      KeyClicked(sender as KeyButton);
    }

    void control_Click(object sender, EventArgs e)
    {
      // Clicks from controls that are not KeyButtons reach KeyClicked as null and are ignored.
      KeyClicked(sender as KeyButton);
    }

    /// <summary>
    /// Increment, decrement and negate keys become worker messages only for the destination types
    /// tested below. For any other destination every key, those three included, goes to SendKey,
    /// whose switch has no case for them.
    /// </summary>
    protected virtual void KeyClicked(KeyButton key)
    {
      if (key == null)
      {
        return;
      }

      SliderControl sliderControl = DestinationControl as SliderControl;
      NumericUpDown numericUpDown = DestinationControl as NumericUpDown;
      ComboBox comboBox = DestinationControl as ComboBox;
      TextBox textBox = DestinationControl as TextBox;
      PropertyGridEx.PropertyGridEx propertyGrid = DestinationControl as PropertyGridEx.PropertyGridEx;
      NumericComboBox numericComboBox = this.DestinationControl as NumericComboBox;
      if ((comboBox != null) || (textBox != null) || (propertyGrid != null) || (numericComboBox != null) || (numericUpDown != null) || (sliderControl != null))
      {
        switch (key.Function)
        {
          case KeyButtonFunction.IncrementUp:
            // Example: a NumericComboBox showing "7" sends 8; text that does not parse as an
            // integer, empty text included, throws and sends Minimum instead. A NumericUpDown gets
            // the key function itself, and a slider gets its value plus SmallChange as a delayed
            // update. A ComboBox, TextBox or property grid gets nothing for this key.
            if (numericComboBox != null)
            {
              try
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, Convert.ToInt32(numericComboBox.Text) + 1);
              }
              catch
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, numericComboBox.Minimum);
              }
            }
            else if (numericUpDown != null)
            {
              KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericUpDown, key.Function);
            }
            else if (sliderControl != null)
            {
              try
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, Convert.ToDouble(sliderControl.ValueText) + sliderControl.SmallChange);
              }
              catch
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, sliderControl.Reset);
              }
            }
            break;

          case KeyButtonFunction.IncrementDown:
            if (numericComboBox != null)
            {
              try
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, Convert.ToInt32(numericComboBox.Text) - 1);
              }
              catch
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, numericComboBox.Minimum);
              }
            }
            else if (numericUpDown != null)
            {
              KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericUpDown, key.Function);
            }
            else if (sliderControl != null)
            {
              try
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, Convert.ToDouble(sliderControl.ValueText) - sliderControl.SmallChange);
              }
              catch
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControlDelayed, sliderControl.Reset);
              }
            }
            break;

          // ComboBox, TextBox and property-grid text is sent unchanged as the payload. Numeric
          // combo and slider text is negated by Helper.GetNegatedValue and parsed, falling back to
          // Minimum or Reset. Unlike increments, the slider result goes out as an immediate
          // SliderControl message, not a delayed one.
          case KeyButtonFunction.Negate:
            if (comboBox != null)
            {
              KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.ComboBox, comboBox.Text);
            }
            else if (textBox != null)
            {
              KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.TextBox, textBox.Text);
            }
            else if (numericComboBox != null)
            {
              try
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, Convert.ToInt32(Helper.GetNegatedValue(numericComboBox.Text)));
              }
              catch
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericDropDownMenu, numericComboBox.Minimum);
              }
            }
            else if (numericUpDown != null)
            {
              KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.NumericUpDown, key.Function);
            }
            else if ((propertyGrid != null) && (propertyGrid.TextBox != null))
            {
              KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.PropertyGrid, propertyGrid.TextBox.Text);
            }
            else if (sliderControl != null)
            {
              try
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, Convert.ToDouble(Helper.GetNegatedValue(sliderControl.ValueText)));
              }
              catch
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, sliderControl.Reset);
              }
            }
            break;

          // These navigation and editing keys end up exactly like the default branch: sent as
          // keystrokes.
          case KeyButtonFunction.Left:
          case KeyButtonFunction.Right:
          case KeyButtonFunction.Up:
          case KeyButtonFunction.Down:
          case KeyButtonFunction.Enter:
          case KeyButtonFunction.BackSpace:
              {
                SendKey(key);
              }
            break;

          default:
            this.SendKey(key);
            break;
        }
      }
      else
      {
        this.SendKey(key);
      }
    }

    protected virtual void SendKey(KeyButton key)
    {
      switch (key.Function)
      {
        case KeyButtonFunction.Left:
        case KeyButtonFunction.Right:
        case KeyButtonFunction.Up:
        case KeyButtonFunction.Down:
        case KeyButtonFunction.Enter:
        case KeyButtonFunction.BackSpace:
          // The upper-cased enum name forms the SendKeys code, e.g. BackSpace becomes {BACKSPACE}
          // and Enter {ENTER}; SendWait blocks until the keystroke has been processed.
          SendKeys.SendWait("{" + key.Function.ToString().ToUpper() + "}");
          break;

        // For a slider destination, Ok commits the typed value. Blank or whitespace text sends
        // Reset, and unparseable text throws and also sends Reset. The keyboard closes for every
        // destination.
        case KeyButtonFunction.Ok:
          {
            if (this.DestinationControl is SliderControl sliderControl)
            {
              try
              {
                if (sliderControl.ValueText.Trim().Length > 0)
                {
                  KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, Convert.ToDouble(sliderControl.ValueText));
                }
                else
                {
                  KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, sliderControl.Reset);
                }
              }
              catch
              {
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, sliderControl.Reset);
              }
            }

            KeyboardSingleton.CloseKeyboard();
          }
          break;

        // Cancel does nothing here, and functions without a case are ignored as well.
        case KeyButtonFunction.Cancel:
          break;

        case KeyButtonFunction.Alpha:
          // Alpha keys type the key's own text rather than a SendKeys code.
          IxroRo.Helpers.SendInputHelper.SendText(key.Text);
          break;
      }
    }

    private void backgroundWorker_DoWork(Object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      // Idles in 100 ms steps without reporting anything itself; it only keeps the worker running
      // so that ReportProgress calls from NotifyBackgroundWorker raise ProgressChanged.
      while (this.doWork)
      {
        System.Threading.Thread.Sleep(100);
      }
    }

    void backgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
    {
      try
      {
        // ProgressPercentage carries the AsyncEnum code and UserState its payload. Codes without a
        // case are ignored, and any exception, such as a payload of the wrong type, is logged.
        switch ((AsyncEnum)e.ProgressPercentage)
        {
          case AsyncEnum.CloseKeyboard:
            {
              this.Close();
            }
            break;
          case AsyncEnum.Busy:
            {
              this.Cursor = (Cursor)e.UserState;
            }
            break;

          // Centres the keyboard on the target rectangle, or right-aligns it for a NumericKeyboard
          // serving a slider, then keeps it 10 px inside the working area. Example: target (400,
          // 300, 200 x 24) and size 300 x 200 give X = 400 + 100 - 150 = 350. Since 324 + 200 + 10
          // = 534 is within a working-area bottom of 1040, Y = 300 + 24 + 10 = 334; near the
          // bottom it would go 210 px above the target, at Y = 90.
          case AsyncEnum.KeyboardLocation:
            {
              Rectangle rect_location = (Rectangle)e.UserState;
              Size size = GetPreferredSize(Size);
              Point location = new Point(rect_location.X, rect_location.Y);

              Screen screen = Screen.FromControl(this.DestinationControl);

              if ((this is NumericKeyboard) && (this.DestinationControl is SliderControl))
              {
                location.X += rect_location.Width - size.Width;
              }
              else
              {
                location.X += rect_location.Width / 2 - size.Width / 2;
              }
              // Min is applied last, so a keyboard wider than the working area ends up at the
              // right-hand limit.
              location.X = Math.Max(screen.WorkingArea.Left + 10, location.X);
              location.X = Math.Min(screen.WorkingArea.Right - size.Width - 10, location.X);
              int offset = 10;
              IxroRo.AlphaKeyboard alphaKeyboard = this as IxroRo.AlphaKeyboard;
              // A CHS alpha keyboard leaves 60 px instead of 10 below the target; placement above
              // the target still uses a 10 px gap.
              if ((alphaKeyboard != null) && (alphaKeyboard.cultureInfo.ThreeLetterWindowsLanguageName == "CHS"))
              {
                offset = 60;
              }
              if ((rect_location.Bottom + size.Height + offset) > screen.WorkingArea.Bottom)
              {
                location.Y -= (size.Height + 10);
              }
              else
              {
                location.Y += (rect_location.Height + offset);
              }

              this.Bounds = new Rectangle(location, size);

              this.Refresh();
            }
            break;
        }
      }
      catch (Exception ex)
      {
        Helper.LogError(ex);
      }
    }

    public void NotifyBackgroundWorker(AsyncEnum progress, object userState)
    {
      try
      {
        // Callable from any thread; the ?. skips the call when the worker is null, and failures
        // are logged rather than thrown to the caller.
        this.backgroundWorker?.ReportProgress((int)progress, userState);
      }
      catch (Exception e)
      {
        Helper.LogError(e);
      }
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.AutoScaleDimensions = new SizeF(8F, 16F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(379, 325);
      this.FormBorderStyle = FormBorderStyle.None;
      this.Margin = new Padding(4, 4, 4, 4);
      this.Name = "KeyboardBase";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);
    }
  }
}
