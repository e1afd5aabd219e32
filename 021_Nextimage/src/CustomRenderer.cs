/*
 * Customizes how Windows Forms tool strips are painted, choosing a drawing path for each item from
 * the string in its Tag. Items tagged "#ModeButton", "#ImageButton", "#ActionButton" or
 * "#Separator" get custom or suppressed painting, while other items fall back to the professional
 * renderer built on the given color table. Borders and arrows are never drawn. Each item's Tag
 * must be null or a string, because the tag is cast directly.
 */
using System.Windows.Forms;
using IxroRo;
namespace Nextimage
{
	public class CustomRenderer : ToolStripProfessionalRenderer
	{
        public CustomRenderer(ProfessionalColorTable table)
            : base(table)
        {
        }

		/// <summary>
		/// Skipping the base call leaves unpressed drop-down buttons with no background at all.
		/// </summary>
		protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
		{
			if (e.Item.Pressed == true)
			{
				base.OnRenderDropDownButtonBackground(e);
			}
		}

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            System.Drawing.Image image = null;
            // A null Tag goes to the default case and gets the base background, while a non-string
            // Tag makes this cast throw.
            string tag = (string)e.Item.Tag;
            switch (tag)
            {
                case "#ModeButton":
                    ToolStripButton buttonMode = e.Item as ToolStripButton;
                    image = buttonMode != null ? buttonMode.BackgroundImage : null;
                    break;

                case "#ImageButton":
                    // Image buttons draw their own Image stretched over the whole item as the
                    // background, then return.
                    EnhancedToolStripButton button = e.Item as EnhancedToolStripButton;
                    if (button != null)
                    {
                        System.Drawing.Image imageButton = button.Image;
                        e.Graphics.DrawImage(imageButton, 0, 0, e.Item.Width, e.Item.Height);
                    }
                    return;

	    		case "#Separator":

	    		// Separator and action tags draw no background, because image stays null.
	    		case "#ActionButton":

                    break;

                default:
                    base.OnRenderButtonBackground(e);
                    break;
            }

            // Only mode buttons reach here with an image, which is stretched to the item's full
            // size.
            if (image != null)
            {
                e.Graphics.DrawImage(image, 0, 0, e.Item.Width, e.Item.Height);
                return;
            }

        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            if ((string)e.Item.Tag == "#Separator")
            {
                // Draws a 1-pixel-wide line inside the vertical padding; for height 20 with top
                // and bottom padding 2, it starts at y 2 with height 15.
                System.Drawing.Rectangle rc = new System.Drawing.Rectangle(0, e.Item.Padding.Top, 1, e.Item.Height - e.Item.Padding.Size.Height - 1);
                using (System.Drawing.Brush b = new System.Drawing.SolidBrush ( GalretiaColors.BackColorFrame ))
                {
                    e.Graphics.FillRectangle(b, rc);
                }
            }
            else
            {
                base.OnRenderSeparator(e);
                // Separators on the strip itself, not in a drop-down, are then overpainted with a
                // solid blue fill across their whole bounds.
                if (e.Item.IsOnDropDown == false)
                {
                    using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 106, 140, 203)))
                    {
                        e.Graphics.FillRectangle(br, 0, 0, e.Item.Width, e.Item.Height);
                    }
                }
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        // Here removing the 
        // arrows from each toolstrip items.
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            // Non-button items and buttons without an image draw no image.
            ToolStripButton button = e.Item as ToolStripButton;
            // If the button is null then return the execution
            if (button?.Image == null)
                return;

            string tag = (string) e.Item.Tag;
            switch (tag)
            {
                case "#ModeButton":
                {
                    // Unchecked mode buttons draw no image; for example, a checked 24x24 item with
                    // padding 2 on each side gets the rectangle (2, 3, 20, 18).
                    if (button.Checked == true)
                    {
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(e.Item.Padding.Left,
                            e.Item.Padding.Top + 1,
                            e.Item.Width - e.Item.Padding.Size.Width,
                            e.Item.Height - e.Item.Padding.Size.Height - 2);
                        e.Graphics.DrawImage(e.Item.Image, rect);
                    }

                    break;
                }

                case "#ImageButton":

                case "#ActionButton":

                    // These tags use the layout's image rectangle rather than stretching the
                    // image.
                    e.Graphics.DrawImage(button.Image, e.ImageRectangle);
                    break;

                default:
                    base.OnRenderItemImage(e);
                    break;
            }
        }
	}
}
