/*
 * Supplies the colours a professional tool strip renderer uses for menus, replacing the selected,
 * pressed, border, drop-down and image-margin colours with fixed values. Both pressed gradient
 * ends use the same panel blue, and all three image-margin stops use one light grey, so those
 * areas paint as flat colours rather than gradients.
 */
namespace Nextimage
{
    using System.Drawing;
    using System.Windows.Forms;
    using IxroRo;

    public class CustomColorTable : ProfessionalColorTable
    {
        public override Color MenuItemSelected => Color.FromArgb(163, 190, 245);

        public override Color MenuBorder => Color.FromArgb(200, 0, 0, 0);

        public override Color ToolStripDropDownBackground => Color.FromArgb(240, 240, 240);

        public override Color MenuItemPressedGradientBegin => GalretiaColors.PanelBlue;

        public override Color MenuItemPressedGradientEnd => GalretiaColors.PanelBlue;

        public override Color MenuStripGradientBegin => GalretiaColors.PanelBlue;

        public override Color ImageMarginGradientBegin => Color.FromArgb(240, 240, 240);

        public override Color ImageMarginGradientMiddle => Color.FromArgb(240, 240, 240);

        public override Color ImageMarginGradientEnd => Color.FromArgb(240, 240, 240);
    }
}
