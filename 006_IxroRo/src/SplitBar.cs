/*
 * A vertical splitter bar that the user drags sideways inside its parent and can collapse against
 * the parent's right edge. The bar and its stripes picture share one mouse path: a press stores a
 * screen X, each move adds the difference from it to Left and raises SplitterMoving, and the
 * release raises SplitterMoved. Collapsing stores the width to the right of the bar so that
 * expanding can restore it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public class SplitBar : UserControl
    {
        public SplitterMoveDelegate SplitterMoving;
        public SplitterMoveDelegate SplitterMoved;
        public SplitterMoveDelegate SplitterCollapsed;
        public SplitterMoveDelegate SplitterExpanded;

        private bool splitterMoving;
        /// <summary>
        /// Pointer X in screen terms at mouse-down, converted through the parent; it stays fixed
        /// for the whole drag.
        /// </summary>
        private int splitterMovingOffset;
        private bool collapsed;
        /// <summary>
        /// Parent width to the right of the bar's left edge, taken on collapse, reused on expand,
        /// and sent as the X of both events.
        /// </summary>
        private int collapsedPanel2Width;

        private System.ComponentModel.IContainer components;
        private ButtonSimple CollapseButton;
        private System.Windows.Forms.PictureBox SplitterStripesPictureBox;

        public delegate void SplitterMoveDelegate(SplitterEventArgs e);

        public SplitBar()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            CollapseButton.Click += CollapseButton_Click;
            SplitterStripesPictureBox.MouseDown += Splitter_MouseDown;
            SplitterStripesPictureBox.MouseUp += Splitter_MouseUp;
            SplitterStripesPictureBox.MouseMove += Splitter_MouseMove;
        }

        public bool Collapsed
        {
            get { return collapsed; }
            // Goes through Collapse, so setting it moves the bar and raises events just as a
            // button click does.
            set { Collapse(value); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Splitter_MouseDown(this, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Splitter_MouseUp(this, e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Splitter_MouseMove(this, e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (DesignMode) return;
            // Centers the 26-pixel stripes picture vertically, so with Height 400 its Y is 187.
            SplitterStripesPictureBox.Location = new Point(2, Height / 2 - 13);
        }

        private void Splitter_MouseDown(object sender, MouseEventArgs e)
        {
            // No drag starts while the bar is collapsed or has no parent, since positions are
            // taken through the parent.
            if (collapsed || Parent == null) return;
            splitterMoving = true;
            splitterMovingOffset = Parent.PointToScreen(e.Location).X;
        }

        private void Splitter_MouseUp(object sender, MouseEventArgs e)
        {
            if (collapsed || Parent == null) return;
            // Only a release that ends a drag raises SplitterMoved, carrying the pointer position
            // and the bar's final Location.
            bool wasMoving = splitterMoving;
            splitterMoving = false;
            if (wasMoving)
            {
                SplitterMoved?.Invoke(new SplitterEventArgs(e.X, e.Y, Location.X, Location.Y));
            }
        }

        private void Splitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (!splitterMoving || collapsed || Parent == null) return;
            // For example, pressed at screen X 500 and moved to 520, Left grows by 20 before
            // SplitterMoving fires.
            Left += Parent.PointToScreen(e.Location).X - splitterMovingOffset;
            SplitterMoving?.Invoke(new SplitterEventArgs(e.X, e.Y, Location.X, Location.Y));
        }

        private void CollapseButton_Click(object sender, EventArgs e)
        {
            Collapse(!collapsed);
        }

        private void Collapse(bool collapse)
        {
            // Repeating the current state does nothing and raises no event.
            if (collapse == collapsed) return;
            collapsed = collapse;
            SplitterMoveDelegate handler;
            if (collapsed)
            {
                handler = SplitterCollapsed;
                CollapseButton.BackgroundImage = Properties.Resources.SplitterLeft;
                // Parent must be set here. For example, parent width 1000 and Left 600 store 400,
                // and a 28-pixel bar then sits at Left 972.
                collapsedPanel2Width = Parent.Width - Left;
                Left = Math.Max(0, Parent.Width - Width);
            }
            else
            {
                handler = SplitterExpanded;
                CollapseButton.BackgroundImage = Properties.Resources.SplitterRight;
                Left = Math.Max(0, Parent.Width - collapsedPanel2Width);
            }

            if (handler != null) handler(new SplitterEventArgs(0, 0, collapsedPanel2Width, 0));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitBar));
            this.CollapseButton = new IxroRo.ButtonSimple();
            this.SplitterStripesPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.SplitterStripesPictureBox)).BeginInit();
            this.SuspendLayout();
            // CollapseButton
            this.CollapseButton.BackColor = System.Drawing.Color.Transparent;
            this.CollapseButton.BackgroundImage = global::IxroRo.Properties.Resources.SplitterRight;
            this.CollapseButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.CollapseButton.FlatAppearance.BorderSize = 0;
            this.CollapseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CollapseButton.Header = false;
            this.CollapseButton.Location = new System.Drawing.Point(1, 2);
            this.CollapseButton.Margin = new System.Windows.Forms.Padding(0);
            this.CollapseButton.Name = "CollapseButton";
            this.CollapseButton.Size = new System.Drawing.Size(24, 24);
            this.CollapseButton.TabIndex = 1;
            this.CollapseButton.Text = null;
            this.CollapseButton.UseVisualStyleBackColor = false;
            // SplitterStripesPictureBox
            this.SplitterStripesPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.SplitterStripesPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SplitterStripesPictureBox.BackgroundImage")));
            this.SplitterStripesPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.SplitterStripesPictureBox.Location = new System.Drawing.Point(1, 180);
            this.SplitterStripesPictureBox.Name = "SplitterStripesPictureBox";
            this.SplitterStripesPictureBox.Size = new System.Drawing.Size(26, 26);
            this.SplitterStripesPictureBox.TabIndex = 2;
            this.SplitterStripesPictureBox.TabStop = false;
            // SplitBar
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = GalretiaColors.BackColorFrame;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.SplitterStripesPictureBox);
            this.Controls.Add(this.CollapseButton);
            this.Name = "SplitBar";
            this.Size = new System.Drawing.Size(28, 400);
            ((System.ComponentModel.ISupportInitialize)(this.SplitterStripesPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
