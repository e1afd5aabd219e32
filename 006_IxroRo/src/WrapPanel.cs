/*
 * Positions the panel's children itself and fits its own height to them, either in wrapping rows
 * or in one full-width column. Resize and layout events both go to LayoutControls, which picks a
 * pass by Flow and does nothing when ManualLayout is set. Each pass sets TabIndex in Controls
 * order, places the visible children, then writes the height back, with a shared flag stopping the
 * size changes it causes from re-entering. GetPreferredHeight computes the same height from the
 * children's current bounds without moving them. OnPaint draws an optional square or rounded
 * border.
 */
namespace IxroRo
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;

  public partial class WrapPanel : Panel, ISupportInitialize
  {
    /// <summary>
    /// Set while a pass runs; changing Width or Height inside a pass raises resize and layout
    /// again, and this flag makes those nested calls return the current height instead of laying
    /// out twice.
    /// </summary>
    private bool doingLayout;

    public WrapPanel()
    {
      this.InitializeComponent();
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      // ResizeRedraw makes the border repaint on every size change, since its rectangle depends on
      // Width and Height.
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      this.BorderStyle = BorderStyle.None;
      this.BorderColor = Color.Black;
      this.BorderThickness = 1;
      this.RoundedRectRadiusLower = 0;
      this.RoundedRectRadiusUpper = 0;
      this.Flow = FlowDirection.LeftToRight;
      // A padding of 1 starts the children inside the one-pixel border drawn at the control's
      // outer edge.
      this.Padding = new Padding(1);
    }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }

    public Color BorderColor { get; set; }

    public int BorderThickness { get; set; }

    public int RoundedRectRadiusUpper { get; set; }

    public int RoundedRectRadiusLower { get; set; }

    public FlowDirection Flow { get; set; }

    /// <summary>
    /// Order in which the children are placed. Every value keeps the order of Controls, which is
    /// the order the designer added them in.
    /// </summary>
    public enum ControlSortingMethodEnum
    {
      None,
      DockInOrder,
      Width,
      UseControlOrder,
      Auto,
      DontSort
    }

    public ControlSortingMethodEnum ControlSortingMethod { get; set; }

    /// <summary>
    /// When set, the panel places no children itself; its owner lays them out.
    /// </summary>
    public bool ManualLayout { get; set; }

    /// <summary>
    /// The getter returns true, so both layout passes write the computed height back to Height.
    /// </summary>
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
    public override AutoSizeMode AutoSizeMode
    {
      get
      {
        return AutoSizeMode.GrowAndShrink;
      }
    }

    protected override void OnResize(EventArgs eventargs)
    {
      // The base runs first so the new size is in place; the pass may change Width again to follow
      // the parent, and doingLayout stops that from nesting.
      base.OnResize(eventargs);
      this.LayoutControls();
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
      // The base layout is not called, so docking and anchoring of children do not apply;
      // positions come only from the passes below.
      this.LayoutControls();
    }

    private void LayoutControls()
    {
      if (this.ManualLayout)
      {
        return;
      }

      // Flow values other than LeftToRight and TopDown leave every child where it is.
      if (this.Flow == FlowDirection.LeftToRight)
      {
        this.LayoutControlsLeftToRight(false);
      }
      else if (this.Flow == FlowDirection.TopDown)
      {
        this.LayoutControlsTopDown(false);
      }
    }

    /// <summary>
    /// Stacks the visible children one under the other, each as wide as the panel less the
    /// padding and its own margins, and fits the height to them. With padding 1, width 100 and
    /// children 20 and 30 high, they sit at y 1 and 21, 98 wide, and the height becomes 52.
    /// </summary>
    public int LayoutControlsTopDown(bool force)
    {
      // While the UI is being initialized no child is moved and the current height is returned
      // unchanged.
      if (AppMode.InitalizingUI)
      {
        return this.Height;
      }

      // Passing force true runs a pass even while another one is under way.
      if (this.doingLayout && !force)
      {
        return this.Height;
      }

      this.doingLayout = true;
      try
      {
        if (this.Parent != null)
        {
          // The width follows the parent's width less its horizontal padding, so a parent 225 wide
          // with no padding gives 225.
          this.Width = this.Parent.Width - this.Parent.Padding.Size.Width;
        }

        int y = this.Padding.Top;
        int currentTabIndex = 0;

        foreach (Control control in this.Controls)
        {
          // Tab order follows Controls order and counts hidden children too, so each child keeps
          // its position in the sequence when it is hidden.
          control.TabIndex = currentTabIndex++;

          if (!control.Visible)
          {
            continue;
          }

          control.SetBounds(
            this.Padding.Left + control.Margin.Left,
            y + control.Margin.Top,
            Math.Max(0, this.Width - this.Padding.Horizontal - control.Margin.Horizontal),
            control.Height);
          // The next child starts below this one's bottom margin; each child keeps its own height.
          y = control.Bottom + control.Margin.Bottom;
        }

        int maxY = y + this.Padding.Bottom;
        // An empty panel, whose height would be its padding alone, is given 80 in the designer
        // instead.
        if (this.DesignMode && maxY == this.Padding.Size.Height)
        {
          maxY = 80;
        }

        if (this.AutoSize)
        {
          this.Height = maxY;
        }

        return maxY;
      }
      finally
      {
        this.doingLayout = false;
      }
    }

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      // After the base call, any bound the caller left unspecified is taken from the current
      // bounds; if the control still differs from the request, UpdateBounds records the requested
      // values.
      base.SetBoundsCore(x, y, width, height, specified);
      if (!specified.HasFlag(BoundsSpecified.X))
      {
        x = this.Left;
      }

      if (!specified.HasFlag(BoundsSpecified.Y))
      {
        y = this.Top;
      }

      if (!specified.HasFlag(BoundsSpecified.Width))
      {
        width = this.Width;
      }

      if (!specified.HasFlag(BoundsSpecified.Height))
      {
        height = this.Height;
      }

      if (x != this.Left || y != this.Top || width != this.Width || height != this.Height)
      {
        this.UpdateBounds(x, y, width, height);
      }
    }

    public int LayoutControlsLeftToRight(bool force)
    {
      if (AppMode.InitalizingUI)
      {
        return this.Height;
      }

      if (this.doingLayout && !force)
      {
        return this.Height;
      }

      this.doingLayout = true;
      try
      {
        if (this.Parent != null)
        {
          this.Width = this.Parent.Width - this.Parent.Padding.Size.Width;
        }

        int startY = this.Padding.Top;
        int startX = this.Padding.Left;
        int maxY = this.Padding.Top;
        // Right limit for the running outer width: width 100 with padding 1 gives 98.
        int maxX = this.Width - this.Padding.Size.Width;
        int rowHeight = 0;
        int currentTabIndex = 0;

        foreach (Control control in this.Controls)
        {
          int tabIndex = currentTabIndex++;

          control.TabIndex = tabIndex;

          if (!control.Visible)
          {
            continue;
          }

          Size controlSize = control.Size;
          // The outer size adds the child's own padding and margins to its size: a 40 by 20 child
          // with margin 3 all round and no padding takes 46 by 26.
          int outerX = control.Padding.Horizontal + control.Margin.Horizontal + controlSize.Width;
          int outerY = control.Padding.Vertical + control.Margin.Vertical + controlSize.Height;
          // A child that would pass the right edge starts a new row. The row advances by the
          // tallest outer height in the row before. With padding 1, width 100 and children 40
          // wide, the third child wraps, since 81 + 40 > 99.
          if (startX + outerX > maxX)
          {
            startX = this.Padding.Left;
            startY += rowHeight;
            rowHeight = 0;
          }

          // The location carries no margin offset; margins only widen the step to the next child.
          // A child wider than a whole row still starts at the left edge of its own row and runs
          // past the right side.
          control.Location = new Point(startX, startY);
          // Tracks the lowest child bottom, margins excluded: three 40 by 20 children in width 100
          // with padding 1 end at 41, so the height becomes 42.
          maxY = Math.Max(maxY, control.Bottom);
          startX += outerX;
          rowHeight = Math.Max(rowHeight, outerY);
        }

        maxY += this.Padding.Bottom;
        if (this.DesignMode)
        {
          if (maxY == this.Padding.Size.Height)
          {
            maxY = 80;
          }
        }

        if (this.AutoSize)
        {
          this.Height = maxY;
        }

        return maxY;
      }
      finally
      {
        this.doingLayout = false;
      }
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
      // The proposed size is ignored; the current width and the height found from the children's
      // present bounds are passed on.
      return base.GetPreferredSize(new Size(this.Width, this.GetPreferredHeight()));
    }

    public int GetPreferredHeight()
    {
      if (AppMode.InitalizingUI)
      {
        return this.Height;
      }

      // Reads bounds as they stand and moves nothing; with no visible child the result is the
      // vertical padding, or 80 in the designer.
      int maxY = this.Padding.Top;

      foreach (Control control in this.Controls)
      {
        if (control.Visible)
        {
          maxY = Math.Max(control.Bounds.Bottom, maxY);
        }
      }

      maxY += this.Padding.Bottom;
      if (this.DesignMode)
      {
        if (maxY == this.Padding.Size.Height)
        {
          maxY = 80;
        }
      }

      return maxY;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // BorderThickness only decides whether a border is drawn; the pen is built from the color
      // alone, and a transparent color also skips drawing.
      if (this.BorderColor.Equals(Color.Transparent) || this.BorderThickness < 1)
      {
        return;
      }

      e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
      using (Pen borderPen = new Pen(this.BorderColor))
      {
        // One less than the size keeps the right and bottom lines inside the control, since a
        // drawn rectangle covers one pixel more than its size.
        Rectangle borderRect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);

        if (this.RoundedRectRadiusUpper == 0 && this.RoundedRectRadiusLower == 0)
        {
          e.Graphics.DrawRectangle(borderPen, borderRect);
        }
        else
        {
          // With either radius nonzero the outline comes from ControlHelper using the upper and
          // lower radii, and the path is disposed after drawing.
          using (GraphicsPath borderPath = ControlHelper.GetRoundedRectPath(borderRect, this.RoundedRectRadiusUpper, this.RoundedRectRadiusLower))
          {
            e.Graphics.DrawPath(borderPen, borderPath);
          }
        }
      }
    }

    public void SimulateMouseClick(Control control, int xpos, int ypos)
    {
      this.PerformLayout();
    }
  }
}
