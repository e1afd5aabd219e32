/*
 * Paints ToolStrip items according to their Tag string: "#ModeButton", "#Separator",
 * "#ImageButton" and "#ActionButton". Items with these tags get no system button background, and
 * the strip border and drop-down button backgrounds are never painted. Button images are chosen
 * from the enabled, pressed, checked and hover state, and EnhancedToolStripButton's alternate
 * images are used when they are set. Action button text is moved to a fixed vertical position that
 * depends on touch mode.
 */
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using Galretia.SetupPanel;

namespace Nextimage
{
    public class EnhancedToolStripSystemRenderer : ToolStripSystemRenderer
    {
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Tags are cast to string, so every item drawn here must have a string or null Tag.
            if ((string)e.Item.Tag == "#ModeButton" ||
                (string)e.Item.Tag == "#Separator" ||
                (string)e.Item.Tag == "#ImageButton" ||
                (string)e.Item.Tag == "#ActionButton")
            {
                return;
            }
            base.OnRenderButtonBackground(e);
        }

        /// <summary>
        /// Left empty so drop-down buttons get no background.
        /// </summary>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            if ((string)e.Item.Tag == "#Separator" )
            {
                // Draws two 1-pixel vertical lines, dark then lighter one pixel to the right. With
                // height 30 and padding 3 top and bottom the rect is (0,3,1,23).
                Rectangle rect = new Rectangle(0, e.Item.Padding.Top, 1, e.Item.Height - e.Item.Padding.Size.Height - 1);
                using (Brush brush = new SolidBrush(Color.FromArgb(30, 50, 80)))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }

                rect.Offset(1, 0);

                using (Brush brush = new SolidBrush(Color.FromArgb(66, 90, 150)))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            else
            {
                base.OnRenderSeparator(e);
                // Outside drop-downs, untagged separators are painted over completely with a solid
                // blue fill after the base drawing.
                if (!e.Item.IsOnDropDown)
                {
                    using (var brush = new SolidBrush(Color.FromArgb(255, 106, 140, 203)))
                    {
                        e.Graphics.FillRectangle(brush, 0, 0, e.Item.Width, e.Item.Height);
                    }
                }
            }

        }

        /// <summary>
        /// Left empty so the strip draws no border.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            var button = e.Item as ToolStripButton;
            var enhancedButton = button as EnhancedToolStripButton;
            // Only ToolStripButtons with an image get an image here; the base method is never
            // called, so other items draw none.
            if (button?.Image == null)
                return;

            // The image is drawn at its own size from the image rectangle's origin, without
            // scaling.
            var imageStartPosition = new Rectangle(e.ImageRectangle.X, e.ImageRectangle.Y,e.Image.Width, e.Image.Height);
            
            switch ((string) e.Item.Tag)
            {
                case "#ModeButton":
                    // Mode buttons show their image only when checked, stretched to the item size
                    // minus padding and inset by 1 pixel per side. An unchecked mode button shows
                    // no image.
                    if (button.Checked)
                    {
                        e.Graphics.DrawImage(e.Item.Image,
                            new Rectangle(e.Item.Padding.Left + 1, e.Item.Padding.Top + 1,
                                e.Item.Width - e.Item.Padding.Size.Width - 2, e.Item.Height - e.Item.Padding.Size.Height - 2));
                    }
                    break;
                case "#ActionButton":
                case "#ImageButton":
                    // Disabled state comes first. A checked button uses ImageDisabled when it is
                    // set; otherwise a greyed copy is drawn on the button's back colour.
                    if (!button.Enabled)
                    {
                        if (button.Checked && enhancedButton != null && enhancedButton.ImageDisabled != null)
                        {
                            e.Graphics.DrawImage(enhancedButton.ImageDisabled, imageStartPosition);
                        }
                        else
                        {
                            ControlPaint.DrawImageDisabled(e.Graphics, e.Image, imageStartPosition.X,
                                imageStartPosition.Y, button.BackColor);
                        }
                    }
                    else if (button.Pressed)
                    {
                        Image image = button.Image;
                        // While pressed, ImageEnabled replaces the normal image when it is set.
                        if (enhancedButton != null && enhancedButton.ImageEnabled != null)
                            image = enhancedButton.ImageEnabled;
                        e.Graphics.DrawImage(image, imageStartPosition);
                    }
                    else if (button.Checked)
                    {
                        Image image = button.Image;
                        using (var brush = new SolidBrush(Color.Gray))
                        {
                            // A gray square inflated by 5 pixels on each side sits behind the
                            // image, so a 32x32 image gets a 42x42 backdrop.
                            e.Graphics.FillRectangle(brush,
                                RectangleF.Inflate(imageStartPosition, 5f, 5f));
                        }
                        e.Graphics.DrawImage(image, imageStartPosition);
                    }
                    else
                    {
                        Image image = button.Image;
                        if (enhancedButton != null)
                        {
                            if (enhancedButton.CheckOnClick && enhancedButton.Checked && enhancedButton.ImageEnabled != null)
                                image = enhancedButton.ImageEnabled;
                            // Hovering lightens whichever image was chosen.
                            if (enhancedButton.MouseOver)
                                image = ImageTransform.LightenImage(image);
                        }
                        e.Graphics.DrawImage(image, imageStartPosition);
                    }
                    break;
                // Other tags draw no image at all.
                default:
                    return;
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            var rectangle = e.TextRectangle;
            // Disabled items always get a fixed gray text colour, whatever the text colour passed
            // in.
            var color = e.Item.Enabled ? e.TextColor : Color.FromArgb(100, 100, 100);
            if ((string)e.Item.Tag == "#ActionButton")
            {
                // Action button text keeps its X and size but moves to Y 76 in touch mode or 67
                // otherwise.
                int bottomPosition = AppMode.TouchMode ? 76 : 67;
                rectangle.Location = new Point(rectangle.Location.X, bottomPosition);
                TextRenderer.DrawText(e.Graphics, e.Text, e.TextFont, rectangle, color);
            }
            else
            {
                base.OnRenderItemText(e);
            }
        }
    }
}
