/*
 * Shows a WrapPanel through a clipping holder panel and scrolls it by moving it up by the scroll
 * bar's value. LayoutControls is the central pass: it sizes the holder, lays out the inner panel,
 * shows the bar when the content is taller than the holder or in design or touch mode, sets the
 * bar's range and then places or removes the touch scroll buttons. The wheel, PixelScroll, the
 * repeat buttons and expanding FlowHeaderPanels all move the content through SetScrollBarValue,
 * which clamps the value. Each value change moves the inner panel and raises ScrollEvent. EndInit
 * hooks the FlowHeaderPanels present under the inner panel at that moment.
 */
namespace IxroRo
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using IxroRo.TouchSupport;

  public partial class WrapScrollPanel : UserControl, ISupportInitialize, ITouchScroll
  {
    /// <summary>
    /// When false, the touch-mode scroll buttons are never shown, by any panel.
    /// </summary>
    public static bool AllowScrollButtons { get; set; } = true;

    /// <summary>
    /// Raised after every change of the bar's value, whatever caused it, as EndScroll with the new
    /// value.
    /// </summary>
    public event ScrollEventHandler ScrollEvent;
    /// <summary>
    /// When false, SetScrollButtons pads the inner panel so its content starts below the top button
    /// and ends above the bottom one.
    /// </summary>
    private bool scrollButtonsOverlap = true;
    /// <summary>
    /// Inset of the holder within this control; a new value takes effect at the next
    /// LayoutControls.
    /// </summary>
    private Padding mainPanelHolderPadding = new Padding(0);
    /// <summary>
    /// Resizing the holder and inner panel raises ClientSizeChanged and VisibleChanged, which call
    /// LayoutControls again; this flag makes those calls return at once.
    /// </summary>
    private bool doingLayout;

    public WrapScrollPanel()
    {
      this.InitializeComponent();

      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

      // Whenever the inner panel's size changes this control lays out again, so the scroll range
      // follows the content height.
      this.MainPanel.ClientSizeChanged += new EventHandler(this.MainPanel_ClientSizeChanged);

      if (this.DesignMode)
      {
        this.MainPanel.Move += new EventHandler(this.MainPanel_Move);
      }

      // Value changes move the inner panel; a change in the bar's visibility relayouts, since the
      // holder's width depends on it.
      this.ScrollBar.ValueChanged += new EventHandler(this.ScrollBar_ValueChanged);
      this.ScrollBar.VisibleChanged += new EventHandler(this.ScrollBar_VisibleChanged);

      this.ScrollButtonUp.BackgroundImageUp = Properties.Resources.doubleStripesUp_Off;
      this.ScrollButtonUp.BackgroundImageDown = Properties.Resources.doubleStripesUp_On;
      this.ScrollButtonUp.BackColor = GalretiaColors.BackColorFrame;
      this.ScrollButtonDown.BackgroundImageUp = Properties.Resources.doubleStripesDown_Off;
      this.ScrollButtonDown.BackgroundImageDown = Properties.Resources.doubleStripesDown_On;
      this.ScrollButtonDown.BackColor = GalretiaColors.BackColorFrame;
    }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
      if (this.DesignMode)
      {
        this.LayoutControls();
      }

      // Only FlowHeaderPanels already under the inner panel get the listener; ones added later are
      // not hooked.
      this.AddFlowHeaderPanelSizeChangedListener(this.MainPanel);
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(false)]
    public WrapPanel PanelMain
    {
      get
      {
        return this.MainPanel;
      }

      set
      {
        this.MainPanel = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override bool AutoSize
    {
      get
      {
        return true;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public AutoSizeMode AutoSizeMode
    {
      get
      {
        return AutoSizeMode.GrowAndShrink;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int ScrollValue
    {
      get
      {
        // Reads 0 in the designer whatever the bar holds.
        return this.DesignMode ? 0 : this.ScrollBar.Value;
      }
    }

    public Color ScrollButtonUpBackColor
    {
      get
      {
        return this.ScrollButtonUp.BackColor;
      }

      set
      {
        this.ScrollButtonUp.BackColor = value;
      }
    }

    public Color ScrollButtonDownBackColor
    {
      get
      {
        return this.ScrollButtonDown.BackColor;
      }

      set
      {
        this.ScrollButtonDown.BackColor = value;
      }
    }

    [DefaultValue(true)]
    public bool ScrollButtonsOverlap
    {
      get
      {
        return this.scrollButtonsOverlap;
      }

      set
      {
        this.scrollButtonsOverlap = value;
      }
    }

    public Padding ScrollPanelPadding
    {
      get
      {
        return this.mainPanelHolderPadding;
      }

      set
      {
        this.mainPanelHolderPadding = value;
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // Laying out the inner panel makes it take its parent's width; the resulting size change
      // comes back through MainPanel_ClientSizeChanged.
      this.PanelMain.PerformLayout();
    }

    private void MainPanel_ClientSizeChanged(object sender, EventArgs e)
    {
      this.LayoutControls();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);

      this.LayoutControls();
    }

    /// <summary>
    /// Empty, so neither the base layout engine nor the Layout event runs here; placement comes
    /// only from LayoutControls.
    /// </summary>
    protected override void OnLayout(LayoutEventArgs e)
    {
    }

    public void LayoutControls()
    {
      if (AppMode.InitalizingUI)
      {
        return;
      }

      if (this.doingLayout)
      {
        return;
      }

      this.doingLayout = true;
      // The holder is as high as this control less the vertical inset, never below 0: height 148
      // with an inset of 4 all round gives 140.
      this.MainPanelHolder.Height = Math.Max(0, this.Height - this.mainPanelHolderPadding.Size.Height);
      this.MainPanelHolder.Location = new Point(this.mainPanelHolderPadding.Left, this.mainPanelHolderPadding.Top);
      // The inner panel is laid out before the visibility test, since its new height decides
      // whether the bar is shown.
      this.MainPanel.PerformLayout();
      this.ScrollBar.Visible = this.MainPanel.Height > this.MainPanelHolder.Height || this.DesignMode || AppMode.TouchMode;
      this.SetScrollbar();
      // Set after SetScrollbar, which makes the bar 0 wide in touch mode: width 242 gives 225
      // beside the 17-pixel bar, and 242 in touch mode.
      this.MainPanelHolder.Width = this.Width - (this.ScrollBar.Visible ? this.ScrollBar.Width : 0);
      this.SetScrollButtons();
      this.doingLayout = false;
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      // With Ctrl held the wheel is ignored here and the base handler is not called.
      if ((ModifierKeys & Keys.Control) != 0)
      {
        return;
      }

      // A negative delta moves one SmallChange down, any other delta one SmallChange up.
      if (e.Delta < 0)
      {
        this.SetScrollBarValue(this.ScrollBar.Value + this.ScrollBar.SmallChange);
      }
      else
      {
        this.SetScrollBarValue(this.ScrollBar.Value - this.ScrollBar.SmallChange);
      }

      HandledMouseEventArgs handledArgs = e as HandledMouseEventArgs;

      // Marking the event handled keeps the parent from also scrolling on the same wheel message.
      handledArgs.Handled = true;

      base.OnMouseWheel(handledArgs);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      // The view returns to the top before relayout, since child sizes and with them the range can
      // change with the font.
      this.ScrollBar.Value = 0;
      this.LayoutControls();
    }

    private void SetScrollBarValue(int value)
    {
      // Negative values and a hidden bar both give 0.
      if (value < 0 || !this.ScrollBar.Visible)
      {
        this.ScrollBar.Value = 0;
        return;
      }

      // The upper limit is Maximum less LargeChange, so a full page stays inside the range:
      // Maximum 303 and LargeChange 148 turn 200 into 155. If that limit falls below Minimum,
      // Minimum wins.
      int newValue = Math.Min(value, this.ScrollBar.Maximum - this.ScrollBar.LargeChange);

      newValue = Math.Max(this.ScrollBar.Minimum, newValue);
      newValue = Math.Min(this.ScrollBar.Maximum, newValue);
      this.ScrollBar.Value = newValue;
    }

    private void SetScrollbar()
    {
      if (this.ScrollBar.Visible)
      {
        this.Padding = new Padding(0, 0, this.ScrollBar.Width, 0);

        // In touch mode the bar's width becomes 0, so it stays visible to the code but takes no
        // room.
        this.ScrollBar.Bounds = new Rectangle(this.Width - this.ScrollBar.Width - 1, 0, AppMode.TouchMode ? 0 : 17, this.Height);
        // The range is the content height plus the holder's top inset plus 3; LargeChange is the
        // visible height and SmallChange a tenth of it, so a height of 148 scrolls 14 pixels per
        // wheel step.
        this.ScrollBar.Maximum = this.MainPanel.Height + this.mainPanelHolderPadding.Top + 3;
        this.ScrollBar.LargeChange = this.Height;
        this.ScrollBar.SmallChange = (this.ScrollBar.LargeChange / 10);

        // When the whole content fits, scrolling resets to 0. MainPanel.Top is minus the value, so
        // Bottom plus Top is the content height less twice the value; that sum is then clamped to
        // the new range.
        if (this.Height > this.MainPanel.Height)
        {
          this.SetScrollBarValue(0);
        }
        else if (this.Height > (this.MainPanel.Bottom + this.MainPanel.Top))
        {
          this.SetScrollBarValue(this.MainPanel.Bottom + this.MainPanel.Top);
        }
      }
      else
      {
        this.Padding = new Padding(0);
        this.SetScrollBarValue(0);
      }
    }

    private void ScrollBar_ValueChanged(object sender, EventArgs e)
    {
      // The holder clips the inner panel, so moving it up by the value shows the lower part of the
      // content.
      this.MainPanel.Location = new Point(0, 0 - this.ScrollBar.Value);

      if (AppMode.TouchMode && this.MainPanel.Height > this.Height)
      {
        // In touch mode the buttons are disabled at either end of the range.
        this.ScrollButtonUp.Enabled = this.ScrollBar.Value > this.ScrollBar.Minimum;
        this.ScrollButtonDown.Enabled = this.ScrollBar.Value < this.ScrollBar.Maximum - this.ScrollBar.LargeChange;
      }

      ScrollEventHandler handler = this.ScrollEvent;

      if (handler != null)
      {
        handler(this, new ScrollEventArgs(ScrollEventType.EndScroll, this.ScrollBar.Value));
      }
    }

    private void ScrollBar_VisibleChanged(object sender, EventArgs e)
    {
      this.LayoutControls();
    }

    private void AddFlowHeaderPanelSizeChangedListener(Control control)
    {
      foreach (Control containedControl in control.Controls)
      {
        if (containedControl is FlowHeaderPanel)
        {
          // The recursion visits every depth below the given control, hooking only
          // FlowHeaderPanels.
          containedControl.ClientSizeChanged += this.control_ClientSizeChanged;
        }

        this.AddFlowHeaderPanelSizeChangedListener(containedControl);
      }
    }

    private void control_ClientSizeChanged(object sender, EventArgs e)
    {
      FlowHeaderPanel flowHeaderPanel = sender as FlowHeaderPanel;

      if (flowHeaderPanel != null)
      {
        if (flowHeaderPanel.IsExpanding)
        {
          // Both rectangles are in screen coordinates, so a nested panel and this control compare
          // directly.
          Rectangle panelRectangle = flowHeaderPanel.RectangleToScreen(flowHeaderPanel.ClientRectangle);
          Rectangle currentRectangle = this.RectangleToScreen(this.ClientRectangle);

          if (this.ScrollBar.Visible && panelRectangle.Bottom + 1 > currentRectangle.Bottom)
          {
            // Scrolls just far enough to show the panel's bottom plus 3 pixels: value 20, panel
            // bottom 500 and visible bottom 450 give 73.
            int scrollValue = this.ScrollBar.Value + panelRectangle.Bottom + 3 - currentRectangle.Bottom;

            this.SetScrollBarValue(scrollValue);
          }
        }
      }
    }

    private void MainPanel_Move(object sender, EventArgs e)
    {
      // Moving the inner panel in the designer makes it a direct child of this control, then
      // relayouts.
      this.MainPanel.Parent = this;
      this.LayoutControls();
    }

    /// <summary>
    /// Scrolls the content by a number of pixels, down for a positive change, within the same
    /// limits as the wheel.
    /// </summary>
    public void PixelScroll(int change)
    {
      this.SetScrollBarValue(this.ScrollBar.Value + change);
    }

    public void ScrollUpLargeChange()
    {
      // The step is the first child's height plus its vertical margins, so the inner panel needs
      // at least one child: a 23-high child with margin 3 gives 29 pixels.
      this.SetScrollBarValue(this.ScrollBar.Value - (this.PanelMain.Controls[0].Height + this.PanelMain.Controls[0].Margin.Top + this.PanelMain.Controls[0].Margin.Bottom));
    }

    public void ScrollDownLargeChange()
    {
      this.SetScrollBarValue(this.ScrollBar.Value + (this.PanelMain.Controls[0].Height + this.PanelMain.Controls[0].Margin.Top + this.PanelMain.Controls[0].Margin.Bottom));
    }

    private void SetScrollButtons()
    {
      if (AllowScrollButtons && AppMode.TouchMode && this.MainPanel.Height > this.Height)
      {
        int width = 45;
        int height = 33;
        int bevelSize = 10;
        Size buttonSize = new Size(width, height);

        // The 45 by 33 buttons are centred over the holder, one at the top edge and one at the
        // bottom: holder width 225 gives x 90.
        this.ScrollButtonUp.Bounds = new Rectangle(new
        Point(this.MainPanelHolder.Width / 2 - width / 2, 0), buttonSize);
        this.ScrollButtonDown.Bounds = new Rectangle(new
        Point(this.MainPanelHolder.Width / 2 - width / 2, this.Height - height), buttonSize);

        // The outlines come from points scaled by width, height and bevelSize, shaping the up
        // button's lower corners and the down button's upper corners.
        this.ScrollButtonUp.Path = new System.Drawing.Drawing2D.GraphicsPath(new Point[] { new Point(0,
0), new Point(0, height - bevelSize),
new Point(0, height - bevelSize / 2), new Point(bevelSize / 2, height), new Point(bevelSize, height), new
Point(width - bevelSize, height),
new Point(width - bevelSize / 2, height), new Point(width, height - bevelSize / 2), new Point(width, height -
bevelSize - bevelSize / 2),
new Point(width, 0) }, new byte[] { 0, 1, 3, 3, 3, 1, 3, 3, 3,
129 });
        this.ScrollButtonDown.Path = new System.Drawing.Drawing2D.GraphicsPath(new Point[] { new Point(0,
height), new Point(0, bevelSize),
new Point(0, bevelSize / 2), new Point(bevelSize / 2, 0), new Point(bevelSize, 0), new Point(width - bevelSize,
0),
new Point(width - bevelSize / 2, 0), new Point(width, bevelSize / 2), new Point(width, bevelSize + bevelSize /
2),
new Point(width, height) }, new byte[] { 0, 1, 3, 3, 3, 1, 3, 3, 3,
129 });

        this.ScrollButtonUp.Visible = true;
        this.ScrollButtonDown.Visible = true;
        this.ScrollButtonUp.Enabled = this.ScrollBar.Value > this.ScrollBar.Minimum;
        this.ScrollButtonDown.Enabled = this.ScrollBar.Value < this.ScrollBar.Maximum - this.ScrollBar.LargeChange;
        // Added and brought to front so they paint over the holder; otherwise both are removed
        // from Controls.
        this.Controls.Add(this.ScrollButtonUp);
        this.Controls.Add(this.ScrollButtonDown);
        this.ScrollButtonUp.BringToFront();
        this.ScrollButtonDown.BringToFront();
      }
      else
      {
        this.ScrollButtonUp.Visible = false;
        this.ScrollButtonDown.Visible = false;
        this.Controls.Remove(this.ScrollButtonUp);
        this.Controls.Remove(this.ScrollButtonDown);
      }

      if (!this.scrollButtonsOverlap && this.ScrollButtonUp.Visible)
      {
        // Without overlap the inner padding clears the buttons: button height 33 and no holder
        // inset give top padding 33 and bottom padding 37.
        this.MainPanel.Padding = new Padding(1, this.ScrollButtonUp.Height - this.mainPanelHolderPadding.Top, 1,
          this.ScrollButtonDown.Height - this.mainPanelHolderPadding.Bottom + 4);
      }
      else
      {
        this.MainPanel.Padding = new Padding(1);
      }
    }

    private void ScrollButtonUp_RepeatClickIncremented(object sender, int clickCount)
    {
      // Each repeat tick scrolls one step, whatever clickCount holds.
      this.ScrollUpLargeChange();
    }

    private void ScrollButtonDown_RepeatClickIncremented(object sender, int clickCount)
    {
      this.ScrollDownLargeChange();
    }
  }
}
