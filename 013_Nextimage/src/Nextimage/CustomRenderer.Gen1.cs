/*
 * Gives the application's menus and tool strips a custom look. A color table supplies fixed menu
 * and image-margin colors, and a renderer built on it paints buttons, separators and item images
 * according to the string in each item's Tag. Mode buttons draw a stretched background image and
 * show their icon only when checked. Image and action buttons draw their own icons, with checked
 * and hover variants. Borders and arrows are not painted at all.
 */
using System.Drawing;
using System.Windows.Forms;

namespace NEXTImage
{
    /// <summary>
    /// Fixed colors for the professional renderer; pass an instance to CustomRenderer so menus use
    /// them.
    /// </summary>
    public class CustomColorTable : ProfessionalColorTable
    {
        // This method is used to set Menu Item Highlight Color. 
        public override Color MenuItemSelected
        {
            get { return Color.FromArgb(163, 190, 245); }
        }

        /// <summary>
        /// The first argument is alpha, so the menu border is a partly transparent black.
        /// </summary>
        public override Color MenuBorder
        {
            get { return Color.FromArgb(200, 0, 0, 0); }
        }

        public override Color ToolStripDropDownBackground
        {
            get { return Color.FromArgb(240, 240, 240); }
        }

        /// <summary>
        /// Pressed menu items and the start of the menu strip gradient share one partly transparent
        /// blue with alpha 170.
        /// </summary>
        public override Color MenuItemPressedGradientBegin
        {
            get { return Color.FromArgb(170, 140, 180, 250); }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get { return Color.FromArgb(170, 140, 180, 250); }
        }

        public override Color MenuStripGradientBegin
        {
            get { return Color.FromArgb(170, 140, 180, 250); }
        }

        public override Color ImageMarginGradientBegin
        {
            get { return Color.FromArgb(240, 240, 240); }
        }

        public override Color ImageMarginGradientMiddle
        {
            get { return Color.FromArgb(240, 240, 240); }
        }

        public override Color ImageMarginGradientEnd
        {
            get { return Color.FromArgb(240, 240, 240); }
        }
    }

    public class CustomRenderer : ToolStripProfessionalRenderer
    {
        public CustomRenderer(ProfessionalColorTable table)
            : base(table)
        {
        }

        /// <summary>
        /// Drop-down buttons get the base background only while pressed; otherwise nothing is
        /// painted behind them.
        /// </summary>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item.Pressed) // Only process background if pressed (i.e. globe)!
                base.OnRenderDropDownButtonBackground(e);
        }

        /// <summary>
        /// A button tagged "#ModeButton" draws its BackgroundImage stretched over the whole item.
        /// Buttons tagged "#ModeButton" without an image, "#Separator", "#ImageButton" or
        /// "#ActionButton" get no background. Untagged buttons, and buttons with any other tag,
        /// fall back to the base renderer.
        /// </summary>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            var button = e.Item as ToolStripButton;

            if ((string)button.Tag == "#ModeButton" && button.BackgroundImage != null)
                e.Graphics.DrawImage(button.BackgroundImage, 0, 0, e.Item.Width, e.Item.Height);
            else if ((string)button.Tag != "#ModeButton" && (string)button.Tag != "#Separator" && (string)button.Tag != "#ImageButton" && (string)button.Tag != "#ActionButton")
                base.OnRenderButtonBackground(e);
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            if ((string)e.Item.Tag == "#Separator")
            {
                // The strip is one pixel wide and sits inside the vertical padding. For a 24-pixel
                // item with 2 pixels of padding top and bottom, it starts at y 2 and is 24 - 4 - 1
                // = 19 pixels high.
                var r = new Rectangle(0, e.Item.Padding.Top, 1, e.Item.Height - e.Item.Padding.Size.Height - 1);

                using (var brush = new SolidBrush(Color.FromArgb(30, 50, 80)))
                    e.Graphics.FillRectangle(brush, r);

                // Shifting the strip one pixel right puts the lighter line beside the dark one,
                // giving a two-tone groove.
                r.Offset(1, 0);

                using (var brush = new SolidBrush(Color.FromArgb(66, 90, 150)))
                    e.Graphics.FillRectangle(brush, r);
            }
            else
            {
                // Other separators keep the base drawing. On a toolbar, that drawing is then
                // covered by a solid blue fill across the whole item, while separators on
                // drop-down menus keep the base line.
                base.OnRenderSeparator(e);

                // Only backdrop clear area if it is a separator in the toolbar
                if (!e.Item.IsOnDropDown)
                    using (var brush = new SolidBrush(Color.FromArgb(255, 106, 140, 203)))
                        e.Graphics.FillRectangle(brush, 0, 0, e.Item.Width, e.Item.Height);
            }
        }

        /// <summary>
        /// Left empty so tool strips draw no border.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        /// <summary>
        /// Left empty so this renderer draws no arrows.
        /// </summary>
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            var button = e.Item as ToolStripButton;

            // Non-button items and buttons without an image draw no image.
            if (button == null || button.Image == null)
                return;

            if ((string)button.Tag == "#ModeButton")
            {
                // A mode button shows its image only when checked, stretched to the item minus its
                // padding, with one pixel trimmed top and bottom. Unchecked mode buttons show just
                // their background.
                if (button.Checked)
                {
                    var r = new Rectangle(e.Item.Padding.Left, e.Item.Padding.Top + 1, e.Item.Width - e.Item.Padding.Size.Width, e.Item.Height - e.Item.Padding.Size.Height - 2);
                    e.Graphics.DrawImage(e.Item.Image, r); // Instead of DrawSelectedImage
                }
            }
            else if ((string)button.Tag == "#ImageButton" || (string)button.Tag == "#ActionButton")
            {
                // Disabled image and action buttons get the standard greyed image, drawn at the
                // image rectangle's corner over the button's back color.
                if (!button.Enabled)
                    ControlPaint.DrawImageDisabled(e.Graphics, e.Image, e.ImageRectangle.X, e.ImageRectangle.Y, button.BackColor);
                else
                {
                    var img = button.Image; // We need a temp non-const, image is const per definition

                    // EnhancedToolStripButton adds a checked image and a hover state; a plain
                    // ToolStripButton draws its image unchanged.
                    var button2 = button as EnhancedToolStripButton;
                    if (button2 != null)
                    {
                        if (button2.CheckOnClick && button2.Checked && button2.CheckedImage != null)
                            img = button2.CheckedImage; // This one switches page so need ckecked image support

                        if (button2.MouseOver && !e.Item.Pressed) // MouseOver unless click, use lighter image per definition
                            img = ImageTransform.LightenImage(img);
                    }

                    e.Graphics.DrawImage(img, e.ImageRectangle);
                }
            }
        }
    }
}
