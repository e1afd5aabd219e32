/*
 * Draws the application's tool strips over the system renderer, using each item's Tag string to
 * choose a look: #ModeButton, #ImageButton, #ActionButton and #Separator items get custom drawing,
 * others mostly fall back to the base renderer. Button backgrounds of tagged items, drop-down
 * backgrounds and the strip border are suppressed, so the images and text drawn here form the
 * whole look of tagged buttons. Extra image states come from EnhancedToolStripButton when an item
 * is one, and hover lightening goes through ImageTransform.
 */
using System.Drawing;
using System.Windows.Forms;
using IxroRo;

namespace Nextimage
{
    public class EnhancedToolStripSystemRenderer : ToolStripSystemRenderer
    {
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            var name = (string)e.Item.Tag;
            // Tagged buttons get no background at all; any other tag, or none, falls through to
            // the system background.
            if (name == "#ModeButton" || name == "#Separator" || name == "#ImageButton" || name == "#ActionButton")
            {
                return;
            }

            base.OnRenderButtonBackground(e);
        }

        /// <summary>
        /// Left empty so drop-down buttons draw no background.
        /// </summary>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            if ((string)e.Item.Tag == "#Separator")
            {
                // A #Separator is two one-pixel vertical lines, a dark one at x 0 and a lighter
                // one at x 1, spanning the item height minus its vertical padding.
                Rectangle rectangle = new Rectangle(0, e.Item.Padding.Top, 1, e.Item.Height - e.Item.Padding.Size.Height - 1);
                using (Brush brush = new SolidBrush(Color.FromArgb(30, 50, 80)))
                {
                    e.Graphics.FillRectangle(brush, rectangle);
                }
                rectangle.Offset(1, 0);
                using (Brush brush = new SolidBrush(Color.FromArgb(66, 90, 150)))
                {
                    e.Graphics.FillRectangle(brush, rectangle);
                }
            }
            else
            {
                base.OnRenderSeparator(e);
                // Other separators outside a drop-down are then filled completely with solid blue,
                // covering what the base renderer drew.
                if (!e.Item.IsOnDropDown)
                {
                    using (var brush = new SolidBrush(Color.FromArgb(0xff, 106, 140, 203)))
                    {
                        e.Graphics.FillRectangle(brush, 0, 0, e.Item.Width, e.Item.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty so the strip has no border.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            var button = e.Item as ToolStripButton;
            var enhancedButton = button as EnhancedToolStripButton;

            // Items that are not ToolStripButton, or have no image, are drawn by the system renderer.
            if (button?.Image == null)
            {
                base.OnRenderItemImage(e);
                return;
            }

            // Images are drawn at their own pixel size from the top-left of the image rectangle,
            // not scaled to it.
            var rectangle = new Rectangle(e.ImageRectangle.X, e.ImageRectangle.Y, e.Image.Width, e.Image.Height);
            string name = (string)button.Tag;
            switch (name)
            {
                case "#ModeButton":
                    // A mode button shows its image only when checked, stretched to the area
                    // inside its padding less one pixel per side; unchecked, it draws no image.
                    if (button.Checked)
                    {
                        e.Graphics.DrawImage(e.Item.Image, new Rectangle(e.Item.Padding.Left + 1, e.Item.Padding.Top + 1, e.Item.Width - e.Item.Padding.Size.Width - 2, e.Item.Height - e.Item.Padding.Size.Height - 2));
                    }
                    return;
                case "#ActionButton":
                case "#ImageButton":
                    // States are tested in priority order: disabled, pressed, checked, then
                    // normal.
                    if (!button.Enabled)
                    {
                        // The dedicated disabled image is used only for a checked button;
                        // otherwise the system greys the normal image against the button's back
                        // color.
                        if (button.Checked && enhancedButton?.ImageDisabled != null)
                        {
                            e.Graphics.DrawImage(enhancedButton.ImageDisabled, rectangle);
                        }
                        else
                        {
                            ControlPaint.DrawImageDisabled(e.Graphics, e.Image, rectangle.X, rectangle.Y, button.BackColor);
                        }
                    }
                    else if (button.Pressed)
                    {
                        var image = button.Image;
                        if (enhancedButton?.ImageEnabled != null)
                        {
                            image = enhancedButton.ImageEnabled;
                        }

                        e.Graphics.DrawImage(image, rectangle);
                    }
                    else if (button.Checked)
                    {
                        var image = button.Image;
                        using (var brush = new SolidBrush(Color.Gray))
                        {
                            // A gray plate five pixels larger on each side is drawn behind the
                            // image.
                            e.Graphics.FillRectangle(brush, RectangleF.Inflate(rectangle, 5, 5));
                        }
                        e.Graphics.DrawImage(image, rectangle);
                    }
                    else
                    {
                        var image = button.Image;
                        if (enhancedButton != null)
                        {
                            // A checked check-on-click button shows ImageEnabled, and hovering
                            // replaces whichever image was chosen with a lightened copy.
                            if (enhancedButton.CheckOnClick && enhancedButton.Checked && enhancedButton.ImageEnabled != null)
                            {
                                image = enhancedButton.ImageEnabled;
                            }

                            if (enhancedButton.MouseOver)
                            {
                                image = ImageTransform.LightenImage(image);
                            }
                        }

                        e.Graphics.DrawImage(image, rectangle);
                    }
                    return;
                default:
                    base.OnRenderItemImage(e);
                    return;
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            var rect = e.TextRectangle;
            // The fixed gray for disabled text is applied only to action buttons; other items use
            // the base renderer's colors.
            var textColor = e.Item.Enabled ? e.TextColor : Color.FromArgb(100, 100, 100);
            if ((string)e.Item.Tag == "#ActionButton")
            {
                // Action button text sits at a fixed y, 76 in touch mode and 67 otherwise, keeping
                // the text rectangle's x and size.
                int vertical = (AppMode.TouchMode) ? 76 : 67;
                rect.Location = new Point(rect.Location.X, vertical);
                TextRenderer.DrawText(e.Graphics, e.Text, e.TextFont, rect, textColor);
            }
            else
            {
                base.OnRenderItemText(e);
            }
        }
    }
}
