/*
 * Builds a collapsible panel from a header strip (an expand button, a text label and any extra
 * header controls) and a content panel placed just below it. A click on the header, the label or
 * the button, pressing Enter on the label, or a call to Expand, Collapse or PanelStateSwap all go
 * through ExpandButton_Click. That method sets the new state and starts a timer, and the timer
 * grows or shrinks Height one step per tick. LayoutControls positions every child and recomputes
 * the collapsed and expanded heights that the timer and GetPreferredSize use. Changes to the
 * shared FlowPanelAppearance are pushed to the children through SetAppearanceValues.
 */
using IxroRo.TouchSupport;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    [Designer(typeof(FlowHeaderPanelDesigner))]
    public class FlowHeaderPanel : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Expanding and Collapsing only last while the size timer is animating; the other two are
        /// the resting states.
        /// </summary>
        public enum PanelState
        {
            Expanded,
            Expanding,
            Collapsed,
            Collapsing
        }
        /// <summary>
        /// Expanding and Collapsing are raised when an animated toggle starts, and Expanded and
        /// Collapsed when it ends. The instant methods raise only the final event. All four pass
        /// null as the event arguments.
        /// </summary>
        public event EventHandler
            Expanding,
            Expanded,
            Collapsing,
            Collapsed;
        [DefaultValue(true)]
        public bool CollapseAllOtherPanels { get; set; } = true;
        /// <summary>
        /// When set, the header and main panels take their colours from Appearance.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoColor { get; set; } = true;
        private IContainer
            components = null;
        protected WrapPanel
            HeaderPanel,
            MainPanel;
        protected HeaderTextControl
            HeaderLabel;
        protected FlowPanelExpandButton
            ButtonExpand;
        protected FlowPanelAppearance
            appearance = new FlowPanelAppearance();
        /// <summary>
        /// The panel starts collapsed, which matches MainPanel being disabled in the constructor.
        /// </summary>
        protected PanelState
            panelState = PanelState.Collapsed;
        private readonly Timer
            sizeTimer = new Timer();
        private bool
            headerOnly = false;
        /// <summary>
        /// maxHeight is the fully expanded height and is recomputed at the end of every
        /// LayoutControls pass. headerHeight is the collapsed height. panelStep is recomputed on
        /// each toggle.
        /// </summary>
        private int
            maxHeight = 100,
            panelStep = 40,
            headerHeight = 20;
        /// <summary>
        /// Guards against re-entry, because setting child bounds inside LayoutControls raises size
        /// events that call LayoutControls again.
        /// </summary>
        private bool
            doingLayout = false;
        public FlowHeaderPanel() : base()
        {
            InitializeComponent();
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor,
                true);

            appearance.PropertyChanged += Appearance_PropertyChanged;

            // Enter in the label toggles the panel, and clicks on the label or the header
            // background behave like a click on the expand button.
            HeaderLabel.KeyPress += HeaderLabel_KeyPress;
            HeaderLabel.Click += ExpandButton_Click;

            HeaderPanel.Click += ExpandButton_Click;

            MainPanel.ClientSizeChanged += MainPanel_ClientSizeChanged;

            if (DesignMode)
            {
                HeaderPanel.Move += HeaderPanel_Move;
                MainPanel.Move += MainPanel_Move;
            }

            sizeTimer.Tick += sizeTimer_Tick;
            // The tick interval is also the divisor in the step-size calculation in
            // ExpandButton_Click.
            sizeTimer.Interval = 75;

            // Content is disabled while collapsed, so its controls cannot take input; it is
            // enabled when expanding starts.
            MainPanel.Enabled = false;
            // The header's children are placed by LayoutControls, not by the header panel.
            HeaderPanel.ManualLayout = true;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                appearance?.Dispose();
                sizeTimer?.Dispose();
            }
            base.Dispose(disposing);
        }
        public void BeginInit()
        {
        }
        /// <summary>
        /// Sizes the header from the measured label text: each pixel of text height above 13 is
        /// added to appearance.HeaderHeight. For example, HeaderHeight 20 with a text height of 16
        /// gives 23, and text 13 or shorter adds nothing. The control is then collapsed to that
        /// height.
        /// </summary>
        public void EndInit()
        {
            HeaderPanel.ManualLayout = true;
            SetAppearanceValues();
            Size size = TextRenderer.MeasureText(HeaderLabel.Text, HeaderLabel.Font);
            headerHeight = appearance.HeaderHeight + Math.Max(0, size.Height - 13);
            Height = headerHeight;
            if (DesignMode)
                LayoutControls();
        }
        public FlowPanelAppearance Appearance
        {
            get => appearance;
            set
            {
                appearance = value;
                SetAppearanceValues();
            }
        }
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WrapPanel PanelHeader
        {
            get => HeaderPanel;
            set => HeaderPanel = value;
        }
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WrapPanel PanelMain
        {
            get => MainPanel;
            set => MainPanel = value;
        }
        
        [Browsable(true),
         Localizable(true),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get => HeaderLabel.Text;
            set => HeaderLabel.Text = value;
        }
        /// <summary>
        /// Always reports true, so the control reports itself as auto-sized to the preferred size
        /// that GetPreferredSize works out from the panel state.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AutoSize
        {
            get => true;
        }
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AutoSizeMode AutoSizeMode
        {
            get => AutoSizeMode.GrowAndShrink;
        }
        public bool IsExpanded
        {
            get => panelState == PanelState.Expanded;
        }
        public bool IsExpanding
        {
            get => panelState == PanelState.Expanding;
        }
        public bool IsCollapsed
        {
            get => panelState == PanelState.Collapsed;
        }
        public bool IsCollapsing
        {
            get => panelState == PanelState.Collapsing;
        }
        /// <summary>
        /// Does nothing if the panel is already expanded or on its way there; otherwise it starts
        /// the animated toggle.
        /// </summary>
        public void Expand()
        {
            if ((panelState == PanelState.Expanded) ||
                (panelState == PanelState.Expanding))
                return;
            ExpandButton_Click(null, null);
        }
        public void Collapse()
        {
            if ((panelState == PanelState.Collapsed) ||
                (panelState == PanelState.Collapsing))
                return;
            ExpandButton_Click(null, null);
        }
        /// <summary>
        /// Skips the animation. LayoutControls runs before Height is set so that maxHeight is
        /// current, and runs again afterwards to place the children for the new size.
        /// </summary>
        public void InstantExpand()
        {
            sizeTimer.Stop();
            HeaderLabel.Focus();
            panelState = PanelState.Expanded;
            LayoutControls();
            Height = maxHeight;
            ButtonExpand.ButtonSimple = ExpandButtonState.Expanded;
            MainPanel.Enabled = true;
            LayoutControls();
            Expanded?.Invoke(this, null);
        }
        /// <summary>
        /// Stops any running animation and snaps straight to the header height, raising only
        /// Collapsed.
        /// </summary>
        public void InstantCollapse()
        {
            sizeTimer.Stop();
            HeaderLabel.Focus();
            panelState = PanelState.Collapsed;
            Height = headerHeight;
            MainPanel.Enabled = false;
            ButtonExpand.ButtonSimple = ExpandButtonState.Collapsed;
            LayoutControls();
            Collapsed?.Invoke(this, null);
        }
        public void PanelStateSwap()
        {
            ExpandButton_Click(null, null);
        }
        /// <summary>
        /// A header-only panel hides the button and the content, and every toggle request returns
        /// early in ExpandButton_Click.
        /// </summary>
        public bool HeaderOnly
        {
            set
            {
                headerOnly = value;
                ButtonExpand.Visible = 
                    !headerOnly;
                MainPanel.Visible =
                    !headerOnly;
            }
            get => headerOnly;
        }
        /// <summary>
        /// Walks the whole control tree under parent recursively. Any open or animating
        /// FlowHeaderPanel is collapsed at once, except panel itself and any panel that contains
        /// it, so an ancestor of panel stays open.
        /// </summary>
        public void CollpaseAllButThis(Control parent, FlowHeaderPanel panel)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is FlowHeaderPanel p)
                    if (!p.IsCollapsed)
                        if ((p != panel) &&
                            !p.Contains(panel))
                        {
                            p.InstantCollapse();
                        }
                CollpaseAllButThis(c, panel);
            }
        }
        /// <summary>
        /// Clicks are ignored while a touch scroll is in progress. A click during an animation
        /// reverses its direction and continues from the current height.
        /// </summary>
        private void ExpandButton_Click(object sender, EventArgs e)
        {
            if (TouchScrollSupporter.ScrollingNow)
                return;

            if (DesignMode)
                LayoutControls();

            if (headerOnly)
                return;

            sizeTimer.Stop();
            HeaderLabel.Focus();

            if ((panelState == PanelState.Expanded) ||
                (panelState == PanelState.Expanding))
            {
                panelState = PanelState.Collapsing;
                Collapsing?.Invoke(this, null);
            }
            else if ((panelState == PanelState.Collapsed) ||
                     (panelState == PanelState.Collapsing))
            {
                panelState = PanelState.Expanding;
                Expanding?.Invoke(this, null);
                MainPanel.Enabled = true;
            }

            // The step aims to cover maxHeight within PanelExpandCollapseTime but is never below
            // 40 pixels. For example, maxHeight 300 with a 300 ms time gives 300/75 = 4 ticks and
            // a step of 75. A time under 75 ms makes the divisor 0, which Math.Max lifts to 1, so
            // the step is the whole height. In the designer the change happens in one tick.
            panelStep = DesignMode ? 
                         maxHeight :
                         Math.Max(40, maxHeight / Math.Max(1, appearance.PanelExpandCollapseTime / sizeTimer.Interval));
            sizeTimer.Start();
        }
        /// <summary>
        /// The timer is stopped on entry and restarted only when the target has not been reached,
        /// so each tick moves exactly one step and the height is clamped to the target.
        /// </summary>
        private void sizeTimer_Tick(object sender, EventArgs e)
        {
            sizeTimer.Stop();
            if (panelState == PanelState.Expanding)
            {
                if (Height < maxHeight)
                {
                    Height = Math.Min(
                        Height + panelStep,
                        maxHeight);
                }
                if (Height >= maxHeight)
                {
                    panelState = PanelState.Expanded;
                    ButtonExpand.ButtonSimple = ExpandButtonState.Expanded;
                    Expanded?.Invoke(this, null);
                }
                else
                    sizeTimer.Start();
            }
            else if (panelState == PanelState.Collapsing)
            {
                // Collapsing stops at the header panel's current height rather than at
                // headerHeight; LayoutControls keeps the two equal.
                if (Height > HeaderPanel.Height)
                {
                    Height = Math.Max(
                        Height - panelStep,
                        HeaderPanel.Height);
                }
                if (Height <= HeaderPanel.Height)
                {
                    panelState = PanelState.Collapsed;
                    MainPanel.Enabled = false;
                    ButtonExpand.ButtonSimple = ExpandButtonState.Collapsed;
                    Collapsed?.Invoke(this, null);
                }
                else
                    sizeTimer.Start(); 
            }
        }
        private void Appearance_PropertyChanged(object sender, EventArgs e)
        {
            SetAppearanceValues();
        }
        /// <summary>
        /// When the content resizes, LayoutControls recomputes maxHeight, and an expanded panel is
        /// resized to match it.
        /// </summary>
        private void MainPanel_ClientSizeChanged(object sender, EventArgs e)
        {
            LayoutControls();
            if (panelState == PanelState.Expanded)
                Height = maxHeight;
        }
        /// <summary>
        /// Puts the header padding back to 1 pixel after a font change.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            HeaderPanel.Padding = new Padding(1);
        }
        /// <summary>
        /// Children are laid out before the base class raises SizeChanged, so handlers see them
        /// already placed.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            LayoutControls();
            base.OnSizeChanged(e);
        }
        /// <summary>
        /// Left empty so that the base layout engine does not move the children; all placement is
        /// done in LayoutControls.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
        }
        /// <summary>
        /// While animating, the preferred size is the current size, so an auto-sizing parent does
        /// not fight the timer.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return panelState switch
            {
                PanelState.Expanded => new Size(Width, maxHeight),
                PanelState.Collapsed => new Size(Width, headerHeight),
                _ => Size,
            };
        }
        private bool ButtonOnLeft =>
            appearance.ButtonAlignment == Alignment.Left || appearance.ButtonAlignment == Alignment.MiddleLeft;

        /// <summary>
        /// Skipped while the application is initialising its UI, and when already running. The
        /// header height is recalculated the same way as in EndInit.
        /// </summary>
        public void LayoutControls()
        {
            if (AppMode.InitalizingUI)
                return;
            if (doingLayout)
                return;
            doingLayout = true;

            Size size = TextRenderer.MeasureText(HeaderLabel.Text, HeaderLabel.Font);
            headerHeight = appearance.HeaderHeight + Math.Max(0, size.Height - 13);
            HeaderPanel.Bounds = new Rectangle(0, 0, Width, headerHeight);
            // The content panel starts one pixel above the bottom of the header, so the two
            // borders overlap into a single line.
            if (!headerOnly)
                MainPanel.Bounds = new Rectangle(
                    0,
                    headerHeight - 1,
                    Width,
                    MainPanel.Height
                );
            // The button is centred vertically: a header of 23 with a 9-pixel button puts it at y
            // = 7. With the button on the left, the label follows it after both margins; otherwise
            // the label starts at the header margin and the button sits against the right edge.
            if (ButtonOnLeft)
            {
                ButtonExpand.Location = new Point(
                    appearance.ButtonMargin.Left,
                    (headerHeight - ButtonExpand.Size.Height) / 2);
                HeaderLabel.Location = new Point(
                    ButtonExpand.Location.X + ButtonExpand.Size.Width +
                        appearance.ButtonMargin.Right + appearance.HeaderMargin.Left,
                    (headerHeight - size.Height) / 2);
            }
            else
            {
                ButtonExpand.Location = new Point(
                    Width - ButtonExpand.Size.Width - appearance.ButtonMargin.Right,
                    (headerHeight - ButtonExpand.Size.Height) / 2);
                HeaderLabel.Location = new Point(
                    appearance.HeaderMargin.Left,
                    (headerHeight - size.Height) / 2);
            }
            // Extra header controls are sized to the header height minus padding and margins. A
            // control anchored to exactly Left and Right is stretched from the label to the right
            // edge, or to the button when the button is on the right. Any other control is placed
            // beside the button.
            foreach (Control c in HeaderPanel.Controls)
            {
                if (!c.Equals(HeaderLabel))
                    if (!c.Equals(ButtonExpand))
                    {
                        c.Height = HeaderPanel.Height - HeaderPanel.Padding.Size.Height - c.Margin.Size.Height;
                        int top = (HeaderLabel.Height < c.Height) ?
                            (c.Margin.Top + HeaderPanel.Padding.Top) :
                            (HeaderLabel.Bottom - c.Height);
                        if (ButtonOnLeft)
                        {
                            if (c.Anchor == (AnchorStyles.Left | AnchorStyles.Right))
                            {
                                c.Location = new Point(
                                    HeaderLabel.Right + HeaderLabel.Margin.Right + c.Margin.Left,
                                    top);
                                c.Width =
                                    Width - Margin.Right - c.Left - c.Margin.Right;
                            }
                            else
                            {
                                c.Location = new Point(
                                    ButtonExpand.Location.X + ButtonExpand.Size.Width +
                                        appearance.ButtonMargin.Right + c.Margin.Left,
                                    top);
                            }
                        }
                        else
                        {
                            if (c.Anchor == (AnchorStyles.Left | AnchorStyles.Right))
                            {
                                c.Location = new Point(
                                    HeaderLabel.Right + HeaderLabel.Margin.Right + c.Margin.Left,
                                    top);
                                c.Width =
                                    ButtonExpand.Location.X - appearance.ButtonMargin.Left - c.Left - c.Margin.Right;
                            }
                            else
                            {
                                c.Location = new Point(
                                    ButtonExpand.Location.X - appearance.ButtonMargin.Left -
                                        c.Margin.Right - c.Width,
                                    top);
                            }
                        }
                    }
            }
            // The content is laid out only when it is visible, so that its height, and hence
            // maxHeight, is current.
            if (!headerOnly)
                if (!IsCollapsed)
                    MainPanel.PerformLayout();
            // The 1 is the overlap between the header and content panels. For example, a header of
            // 23 and content of 80 give 102.
            maxHeight = MainPanel.Height + HeaderPanel.Height - 1;
            doingLayout = false;
        }
        /// <summary>
        /// Colours are copied only when AutoColor is set. The radius rounds only the header's upper
        /// corners and the content's lower corners, so the two panels read as one rounded shape.
        /// </summary>
        private void SetAppearanceValues()
        {
            ButtonExpand.ForeColor = appearance.ExpandButtonForeColor;
            ButtonExpand.BackColor = appearance.ExpandButtonBackColor;
            ButtonExpand.FlatAppearance.BorderColor = appearance.ExpandButtonBorderColor;
            ButtonExpand.ButtonSize = appearance.ExpandButtonSize;

            if (AutoColor)
            {
                HeaderPanel.BackColor = appearance.HeaderColor;
                HeaderPanel.BorderColor = appearance.BorderColor;
                MainPanel.BackColor = appearance.PanelColor;
                MainPanel.BorderColor = appearance.BorderColor;
            }
            HeaderPanel.RoundedRectRadiusUpper = appearance.RoundedRectRadius;
            HeaderPanel.BackgroundImage = appearance.HeaderBackgroundImage;
            MainPanel.RoundedRectRadiusLower = appearance.RoundedRectRadius;

            // Puts both panels back at their fixed positions, including the one-pixel overlap.
            HeaderPanel.Location = new Point(0, 0);
            HeaderPanel.Height = headerHeight;
            MainPanel.Location = new Point(0, headerHeight - 1);
        }
        private void HeaderLabel_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.Equals('\r'))
            {
                // Marking the key as handled stops any other handling of the Enter key.
                e.Handled = true;
                ExpandButton_Click(null, null);
            }
        }
        /// <summary>
        /// Only a click on the header panel toggles; the coordinates are not used.
        /// </summary>
        public void SimulateMouseClick(Control control, int xpos, int ypos)
        {
            if (control.Equals(HeaderPanel))
                ExpandButton_Click(null, null);
        }

        /// <summary>
        /// In the designer, a header panel that has been dragged is put back under this control and
        /// its layout is restored.
        /// </summary>
        private void HeaderPanel_Move(object sender, EventArgs e)
        {
            HeaderPanel.Parent = this;
            SetAppearanceValues();
            LayoutControls();
        }
        private void MainPanel_Move(object sender, EventArgs e)
        {
            MainPanel.Parent = this;
            SetAppearanceValues();
            LayoutControls();
        }
        /// <summary>
        /// Builds the child controls with designer defaults. Both panels start with ManualLayout
        /// false, and the constructor then sets it to true for the header.
        /// </summary>
        private void InitializeComponent()
        {
            HeaderPanel = new WrapPanel();
            ButtonExpand = new FlowPanelExpandButton();
            HeaderLabel = new HeaderTextControl();
            MainPanel = new WrapPanel();
            ((ISupportInitialize)HeaderPanel).BeginInit();
            HeaderPanel.SuspendLayout();
            ((ISupportInitialize)MainPanel).BeginInit();
            SuspendLayout();

            HeaderPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            HeaderPanel.BackColor = SystemColors.Control;
            HeaderPanel.BorderColor = Color.Transparent;
            HeaderPanel.BorderThickness = 0;
            HeaderPanel.Controls.Add(ButtonExpand);
            HeaderPanel.Controls.Add(HeaderLabel);
            HeaderPanel.ControlSortingMethod = WrapPanel.ControlSortingMethodEnum.None;
            HeaderPanel.Flow = FlowDirection.LeftToRight;
            HeaderPanel.Location = new Point(0, 0);
            HeaderPanel.ManualLayout = false;
            HeaderPanel.Name = "HeaderPanel";
            HeaderPanel.Padding = new Padding(1);
            HeaderPanel.RoundedRectRadiusLower = 0;
            HeaderPanel.RoundedRectRadiusUpper = 0;
            HeaderPanel.Size = new Size(250, 20);
            HeaderPanel.TabIndex = 0;

            ButtonExpand.ButtonSize = ExpandButtonSize.VerySmall;
            ButtonExpand.ButtonSimple = ExpandButtonState.Collapsed;
            ButtonExpand.FlatStyle = FlatStyle.Flat;
            ButtonExpand.ForeColor = Color.Black;
            ButtonExpand.Location = new Point(236, 5);
            ButtonExpand.Name = "ButtonExpand";
            ButtonExpand.Size = new Size(9, 9);
            ButtonExpand.TabIndex = 1;
            ButtonExpand.TabStop = false;
            ButtonExpand.UseVisualStyleBackColor = true;
            ButtonExpand.Click += ExpandButton_Click;

            HeaderLabel.BackColor = Color.Transparent;
            HeaderLabel.ForeColorDisabled = Color.FromArgb(100, 100, 100);
            HeaderLabel.Location = new Point(4, 4);
            HeaderLabel.Name = "HeaderLabel";
            HeaderLabel.Size = new Size(63, 13);
            HeaderLabel.TabIndex = 0;
            HeaderLabel.Text = "HeaderText";

            MainPanel.BorderColor = Color.Transparent;
            MainPanel.BorderThickness = 0;
            MainPanel.ControlSortingMethod = WrapPanel.ControlSortingMethodEnum.None;
            MainPanel.Flow = FlowDirection.TopDown;
            MainPanel.Location = new Point(0, 19);
            MainPanel.ManualLayout = false;
            MainPanel.Name = "MainPanel";
            MainPanel.Padding = new Padding(1);
            MainPanel.RoundedRectRadiusLower = 0;
            MainPanel.RoundedRectRadiusUpper = 0;
            MainPanel.Size = new Size(250, 80);
            MainPanel.TabIndex = 1;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(HeaderPanel);
            Controls.Add(MainPanel);
            Name = "FlowHeaderPanel";
            Size = new Size(250, 100);
            ((ISupportInitialize)HeaderPanel).EndInit();
            HeaderPanel.ResumeLayout(false);
            ((ISupportInitialize)MainPanel).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
