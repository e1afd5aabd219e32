/*
 * Draws one entry of a drop-down list, built directly or from a MenuItemAdapter whose colour,
 * text, selectability, style, selected and enabled state and Click handler are copied. Style
 * resolves TouchModeDependant when read, and painting branches on the result. Separators draw two
 * horizontal lines; other styles draw shortened text, plus a check mark at the left when selected.
 * Mouse enter, leave, down and up flags drive the background: nine-grid images for button styles,
 * and a gradient fill on hover.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxroRo.Properties;

namespace IxroRo
{
    public class MenuItem : Control
    {
        protected bool mouseOver;
        protected bool mouseDown;
        protected bool selectable = true;
        protected bool selected;
        protected MenuItemStyle style;
        private IContainer components;

        /// <summary>
        /// Skips DropDownMenuItemSimpleInit, so the owner-draw styles are not set and the
        /// components container stays null.
        /// </summary>
        public MenuItem()
        {
        }

        /// <summary>
        /// The Click handler is wired only when the adapter has one.
        /// </summary>
        public static MenuItem FromMenuItemAdapter(MenuItemAdapter adapter)
        {
            var item = new MenuItem(adapter.ForeColor, adapter.Text, adapter.Selectable, adapter.Style) { Selected = adapter.Selected, Enabled = adapter.Enabled };

            if (adapter.Click != null)
                item.Click += adapter.Click;

            return item;
        }

        public MenuItem(Color foreColor, string text, bool selectable = true, MenuItemStyle style = MenuItemStyle.TouchModeDependant)
        {
            DropDownMenuItemSimpleInit(foreColor, text, selectable, style);
        }

        /// <summary>
        /// Must run before drawing, since it sets the owner-draw styles. The caller's selectable
        /// flag is stored directly, bypassing the property.
        /// </summary>
        protected void DropDownMenuItemSimpleInit(Color foreColor, string text, bool selectable, MenuItemStyle style)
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
            this.selectable = selectable;
        }

        [DefaultValue(MenuItemStyle.Label)]
        public MenuItemStyle Style
        {
            // Resolved on each read, so switching AppMode.TouchMode changes how existing items
            // look on their next paint.
            get
            {
                var result = style;

                if (result == MenuItemStyle.TouchModeDependant)
                    result = AppMode.TouchMode ? MenuItemStyle.Button : MenuItemStyle.Label;

                return result;
            }

            // Stores the raw value, including TouchModeDependant, and repaints.
            set
            {
                style = value;
                Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool Selectable
        {
            get { return selectable; }
            set { selectable = value; }
        }

        /// <summary>
        /// The setter does not repaint; callers must invalidate to show the change.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public override string ToString()
        {
            return Text;
        }

        #region EventHandling
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            mouseOver = false;
            mouseDown = false;
        }

        /// <summary>
        /// Ignores the proposed size and returns the measured text size alone, with no room for the
        /// check mark or margins.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return TextRenderer.MeasureText(Text, Font);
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
        #endregion

        #region Paint
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Style == MenuItemStyle.Separator)
            {
                PaintSeparator(e);
                return;
            }

            // The check mark image is loaded and disposed on every paint.
            using (var image = Resources.CheckMark) // 체크 마크
            {
                if (!String.IsNullOrEmpty(Text))
                {
                    PaintText(e, image.Width);
                }

                if (selected)
                {
                    // Drawn at x=10 and centred vertically; text in non-button styles starts at
                    // x=25, which leaves room for it.
                    checked { e.Graphics.DrawImage(image, new Point(10, (Height - image.Height) / 2)); }
                }
            }
        }

        /// <summary>
        /// Two lines one pixel apart just below mid-height, inset 10 pixels at each end; the second
        /// uses a lightened fore colour.
        /// </summary>
        private void PaintSeparator(PaintEventArgs e)
        {

            using (var brush = new SolidBrush(ForeColor))
            {
                using (var pen = new Pen(brush))
                {
                    checked { e.Graphics.DrawLine(pen, 10, Height / 2 + 1, Width - 10, Height / 2 + 1); }
                }
            }
            using (var brush = new SolidBrush(ForeColor.Lighten(25)))
            {
                using (var pen = new Pen(brush))
                {
                    checked { e.Graphics.DrawLine(pen, 10, Height / 2 + 2, Width - 10, Height / 2 + 2); }
                }
            }
        }

        private void PaintText(PaintEventArgs e, int imageWidth)
        {
            Size textSize = TextRenderer.MeasureText(Text, Font);
            string text = Text;
            // Shortens the text to fit the width minus the image width and 16 pixels; the size is
            // measured again from the shortened text.
            checked { text = ControlHelper.GetCompressedString(text, Font, Width - imageWidth - 16); }
            textSize = TextRenderer.MeasureText(text, Font);

            // Disabled items draw their text in gray whatever ForeColor is.
            using (Brush brush = new SolidBrush(Enabled ? ForeColor : Color.Gray))
            {
                // 라벨 위치 - 오른쪽 몰림 현상 원인 제거
                Point textPos;

                if (Style == MenuItemStyle.Button)
                {
                    checked { textPos = new Point((Width - textSize.Width) / 2, (Height - textSize.Height) / 2); }
                }
                else
                {
                    checked { textPos = new Point(25, (Height - textSize.Height) / 2); }
                }

                e.Graphics.DrawString(text, Font, brush,
                    textPos.X, textPos.Y);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            if (Style == MenuItemStyle.Separator)
                return;

            // Button and PopUpMenuButton styles show the pressed or released image, stretched by
            // nine-grid to the display size. Hovering without pressing falls through to the
            // gradient below instead.
            if (Style == MenuItemStyle.Button || Style == MenuItemStyle.PopUpMenuButton)
                if (mouseDown || !mouseOver)
                {
                    using (Image source = mouseDown ? Resources.spaceBar_4_On : Resources.spaceBar_4_Off)
                    using (Image image = NineGridHelper.TransformNineGridImage(source, DisplayRectangle.Size))
                    {
                        e.Graphics.DrawImage(image, DisplayRectangle);
                    }
                    return;
                }

            if (mouseOver)
            {
                var r = DisplayRectangle;
                r.Inflate(-1, -1);

                using (var brush = new LinearGradientBrush(r, Enabled ? Color.DarkGray : Color.Gray, Color.AliceBlue, LinearGradientMode.ForwardDiagonal))
                {
                    // Corners are rounded with radius 3 only in touch mode.
                    e.Graphics.FillRoundedRect(r, AppMode.TouchMode ? 3 : 0, brush);
                }
            }
        }
        #endregion

        /// <summary>
        /// Clears the hover flag without repainting; the change shows on the next paint.
        /// </summary>
        public void ClearMouseOver()
        {
            mouseOver = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
