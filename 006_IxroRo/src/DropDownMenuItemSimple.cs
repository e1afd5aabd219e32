/*
 * Draws one entry of the drop-down menu, as a separator line, a text label or a button-style
 * entry, with a check mark when it is the selected entry. The mouse events record hover and press
 * state and repaint the entry, and OnPaintBackground uses that state to pick a highlight or a
 * nine-grid button image. The Style getter works out the touch-mode-dependent style each time it
 * is read, so one item changes look when the app mode changes. The parameterless constructor skips
 * the style and text setup done by the other two constructors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using IxroRo.Properties;
using Gold;
using System.Windows.Forms;


namespace IxroRo
{
    public class DropDownMenuItemSimple : Control
    {
        protected bool selectable = true;
        protected bool mouseOver;
        protected bool mouseDown;
        protected bool selected;
        protected MenuItemStyle style;

        public DropDownMenuItemSimple() { }

        public DropDownMenuItemSimple(string text, Color foreColor)
        {
            DropDownMenuItemSimpleInit(MenuItemStyle.TouchModeDependant, text, foreColor);
        }

        public DropDownMenuItemSimple(MenuItemStyle style, string text, Color foreColor)
        {
            DropDownMenuItemSimpleInit(style, text, foreColor);
        }

        /// <summary>
        /// Turns on user painting, double buffering, repaint on resize and transparent back colors
        /// before the style, text and color are set.
        /// </summary>
        protected void DropDownMenuItemSimpleInit(MenuItemStyle style, string text, Color foreColor)
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Style = style;
            Text = text;
            ForeColor = foreColor;
        }

        [System.ComponentModel.DefaultValue(MenuItemStyle.Label)]
        public MenuItemStyle Style
        {
            get
            {
                var val = style;
                // TouchModeDependant is never returned. It reads as Regular in touch mode and as
                // Label otherwise, so every style test in this class sees the resolved value.
                if (val == MenuItemStyle.TouchModeDependant)
                {
                    val = (AppMode.TouchMode ? MenuItemStyle.Regular : MenuItemStyle.Label);
                }

                return val;
            }
            set
            {
                style = value;
                Invalidate();
            }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool Selectable
        {
            get { return selectable; }
            set { selectable = value; }
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get { return selected; }
            // Only the flag is set, with no repaint; the owner invalidates or shows the menu again
            // to show the change.
            set { selected = value; }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // Clears the hover and press flags, so an item whose handle is made again does not
            // start out highlighted.
            mouseOver = false;
            mouseDown = false;
        }

        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            // The preferred size is the measured text size, and the proposed size plays no part in
            // it.
            System.Drawing.Size ret = TextRenderer.MeasureText(Text, Font);
            return ret;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mouseDown = true;
            Invalidate();
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mouseDown = false;
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            mouseOver = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseOver = false;
            Invalidate();
        } 

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Style == MenuItemStyle.Separator)
            {
                // draw drop shadow line on center
                using (Pen pen = new Pen(new SolidBrush(this.ForeColor), 1f))
                {
                    // The separator is a line in the fore color with a lighter line one pixel
                    // below it, both kept 10 pixels in from each side.
                    e.Graphics.DrawLine(pen, 10, this.Height / 2 + 1, this.Width - 10, this.Height / 2 + 1);
                }

                using (Pen pen = new Pen(new SolidBrush(this.ForeColor.Lighten(25)), 1f))
                {
                    e.Graphics.DrawLine(pen, 10, this.Height / 2 + 2, this.Width - 10, this.Height / 2 + 2);
                }
                return;
            }

            // An empty entry paints nothing in the foreground.
            if (String.IsNullOrEmpty(this.Text))
            {
                return;
            }

            Size size = TextRenderer.MeasureText(this.Text, Font);

            using (var image = Resources.CheckMark)
            {
                // The text is fitted to the width left after the check mark's width and 16 pixels.
                // It is drawn at x 25, or centered for button style, and centered vertically in
                // gray when disabled.
                var text = this.Text.GetCompressedString(Font, Width - image.Width - 16);
                size = TextRenderer.MeasureText(text, Font);
                using (Brush tb = new SolidBrush(this.Enabled ? this.ForeColor : Color.Gray))
                {
                    e.Graphics.DrawString(text, Font, tb, Style == MenuItemStyle.Button ? (Width - size.Width)/2 : 25, (Height-size.Height)/2);
                }
                if (selected)
                {
                    // The check mark sits at x 10, to the left of the text start at 25.
                    e.Graphics.DrawImage(image, new Point(10, (this.Height - image.Height) / 2));
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            
            if (this.Style == MenuItemStyle.Separator)
            {
                return;
            }

            // Button-style entries show the nine-grid image when pressed or not hovered. Hovering
            // without pressing falls through to the gradient highlight below.
            if (this.Style == MenuItemStyle.Button || this.Style == MenuItemStyle.PopUpMenuButton)
            {
                if (this.mouseDown || !this.mouseOver)
                {
                    // Each paint scales the pressed or released image to the display size and then
                    // disposes both images.
                    using (Image source = mouseDown ? Resources.spaceBar_4_On : Resources.spaceBar_4_Off)
                    using (Image image = source.TransformNineGridImage(this.DisplayRectangle.Size))
                    {
                        e.Graphics.DrawImage(image, this.DisplayRectangle);
                    }
                    return;
                }
            }

            if (this.mouseOver)
            {
                var rect = this.DisplayRectangle;
                rect.Inflate(-1, -1);
                // The hover highlight is a diagonal gradient inset by one pixel, with corners
                // rounded to 3 only in touch mode.
                using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Enabled ? Color.DarkGray : Color.Gray, Color.AliceBlue, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal))
                {
                    e.Graphics.FillRoundedRect(rect, AppMode.TouchMode ? 3 : 0, brush);
                }   
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
