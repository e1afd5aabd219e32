/*
 * Paints tool strip items according to the string stored in each item's Tag, and leaves untagged
 * items to the base professional renderer. The background, image, separator and text handlers all
 * switch on the same tag values, so an item's final look comes from several handlers together. For
 * example, a mode button always shows its background image, and shows its item image only while
 * checked. Strip borders and arrows are never drawn, and touch mode changes only how action button
 * text is placed.
 */
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using Nextimage.Properties;

namespace Nextimage
{
    public class CustomRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// The color table goes straight to the base renderer, which uses it for every item that
        /// falls through to default drawing.
        /// </summary>
        public CustomRenderer(ProfessionalColorTable table) : base(table)
        {
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // A drop-down button gets a background only while pressed, so at rest and on hover the
            // strip shows through.
            if (e.Item.Pressed)
            {
                base.OnRenderDropDownButtonBackground(e);
            }
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Tag must be a string or null. A null tag reaches the default branch, but a tag of
            // any other type makes this cast throw.
            switch ((string)e.Item.Tag)
            {
                case "#ModeButton":
                {
                    // Stretched to the whole item size rather than the image rectangle, so the
                    // image also covers the padding.
                    var button = e.Item as ToolStripButton;
                    var image = button?.BackgroundImage;
                    if (image != null)
                        e.Graphics.DrawImage(image, 0, 0, e.Item.Width, e.Item.Height);
                    break;
                }
                case "#ImageButton":
                {
                    // Only the enhanced button type is drawn here. Its Image fills the whole item,
                    // and OnRenderItemImage then draws the same image again inside the image
                    // rectangle.
                    var button = e.Item as EnhancedToolStripButton;
                    if (button != null)
                    {
                        Image image = button.Image;
                        e.Graphics.DrawImage(image, 0, 0, e.Item.Width, e.Item.Height);  
                    }
                    break;
                }
                // These tags get no background at all, so hover and pressed states show no
                // highlight.
                case "#Separator":
                case "#ActionButton":
                    break;
                default:
                    base.OnRenderButtonBackground(e);
                    break;
            }
        }
        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            var buttonType = (string)e.Item.Tag;
            if (buttonType == "#Separator")
            {
                // Draws a bar one pixel wide inside the vertical padding. For a 40-pixel item with
                // 4 pixels of padding above and below, the bar starts at y 4 and is 31 pixels
                // tall.
                var bounds = new Rectangle(0, e.Item.Padding.Top, 1, e.Item.Height - e.Item.Padding.Size.Height - 1);
                using (Brush brush = new SolidBrush(CtxColors.BackColorFrame))
                {
                    e.Graphics.FillRectangle(brush, bounds);
                }
                return;
            }
            base.OnRenderSeparator(e);
            // On a tool strip, as opposed to a drop-down, the base drawing is then covered
            // completely by a fixed color.
            if (e.Item.IsOnDropDown == false)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 106, 140, 203)))
                {
                    e.Graphics.FillRectangle(brush, 0, 0, e.Item.Width, e.Item.Height);
                }
            }
        }

        private void DrawLine(ToolStripSeparatorRenderEventArgs e, Rectangle bounds, Color color)
        {
            using (var pen = new Pen(color))
            {
                e.Graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);    
            }
        }

        /// <summary>
        /// This override and the next are empty, which suppresses the strip border and all arrows.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            var button = e.Item as ToolStripButton;
            // Items that are not a ToolStripButton, such as drop-down buttons, leave here and get
            // no image drawn.
            if (button?.Image == null)
                return;

            var buttonType = (string) e.Item.Tag;
            switch (buttonType)
            {
                case "#ModeButton":
                    if (button.Checked)
                    {
                        // Draws inside the padding, one pixel lower and two pixels shorter. A 60
                        // by 50 item with 2 pixels of padding on each side gets the rectangle (2,
                        // 3, 56, 44).
                        Rectangle bounds = new Rectangle(e.Item.Padding.Left, e.Item.Padding.Top + 1,
                            e.Item.Width - e.Item.Padding.Size.Width,
                            e.Item.Height - e.Item.Padding.Size.Height - 2);
                        e.Graphics.DrawImage(e.Item.Image,bounds);
                    }
                    break;
                case "#ImageButton":
                {
                    if (button.Enabled)
                        e.Graphics.DrawImage(button.Image, e.ImageRectangle);
                    else
                    {
                        // Greys the image at its natural size at the image rectangle's origin,
                        // against the button's back color.
                        ControlPaint.DrawImageDisabled(e.Graphics, e.Image, e.ImageRectangle.X, e.ImageRectangle.Y, button.BackColor);                         
                    }
                    break;
                }
                case "#ActionButton":
                {
                    if (button.Enabled)
                        e.Graphics.DrawImage(button.Image, e.ImageRectangle);
                    else
                    {
                        ControlPaint.DrawImageDisabled(e.Graphics, e.Image, e.ImageRectangle.X, e.ImageRectangle.Y, button.BackColor);
                    }
                    break;
                }
                default:
                    base.OnRenderItemImage(e);
                    break;
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (AppMode.TouchMode == false)
            {
                base.OnRenderItemText(e);
                return;
            }
            
            System.Drawing.Rectangle textRectangle = e.TextRectangle;
            // Only the action branch uses this color.
            var textColor = (e.Item.Enabled) ? e.TextColor : CtxColors.DisabledImageColor;
            switch ((string) e.Item.Tag)
            {
                case "#ActionButton":
                {
                    var addYOffset = 35;
                    var newFont = new System.Drawing.Font("Segoe UI", 9.0F);
                    // Keeps the X position but places the text at a fixed Y of 35, using a 9-point
                    // font created on each paint.
                    textRectangle.Location = new System.Drawing.Point(textRectangle.Location.X, addYOffset);
                   TextRenderer.DrawText(e.Graphics, e.Text, newFont, textRectangle, textColor);
                    break;
                }
                default:
                    base.OnRenderItemText(e);
                    break;
            }
        }
    }
}
