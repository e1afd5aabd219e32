/*
 * Builds a new bitmap of a requested size from a source image treated as a three-by-three grid of
 * equal cells, so that borders keep their thickness while the image grows. The source is cut into
 * nine cells by dividing its PhysicalDimension by three. Corner cells are copied unscaled, edge
 * cells are stretched along one axis, and the centre cell is stretched along both. Any failure is
 * logged and turned into a null result rather than an exception.
 */
using System;
using System.Drawing;

namespace IxroRo {
    /// <summary>
    /// Stretches a 9-slice ("nine-grid") source image — three horizontal bands by three vertical
    /// bands of equal size — to an arbitrary target size while keeping the corners at their
    /// source size. The slice size is measured from <c>PhysicalDimension</c>.
    /// </summary>
    public class NineGridHelper {

        /// <summary>
        /// Composes a new image by compositing nine source sub-rectangles (corners + edges +
        /// centre) into their mapped positions within <paramref name="newSize"/>. Returns null
        /// on failure so callers can fallback gracefully.
        /// </summary>
        public static Image TransformNineGridImage(Image nineGridImage, Size newSize) {
            // A null source yields null before any bitmap is allocated.
            if (nineGridImage == null) { return null; }
            try {
                // A zero or negative requested width or height makes the Bitmap constructor throw,
                // which ends in the catch block and returns null.
                Bitmap image = new Bitmap(newSize.Width, newSize.Height);
                Graphics g = Graphics.FromImage(image);
                SizeF targetSize = new SizeF(newSize.Width, newSize.Height);
                // The cell size stays fractional, so a 31-pixel-wide source gives cells about
                // 10.33 wide. For a 30×30 source the cells are 10×10.
                SizeF sliceSize = new SizeF(nineGridImage.PhysicalDimension.Width / 3f, nineGridImage.PhysicalDimension.Height / 3f);
                
                // Top row. The corners keep the cell size, and the edge between them fills the
                // target width minus two cells. With 10×10 cells and a 100×40 target, the edge
                // spans x=10 to 90 and the right corner starts at x=90.
                g.DrawImage(nineGridImage, new RectangleF(new PointF(0f, 0f), new SizeF(sliceSize.Width, sliceSize.Height)), new RectangleF(new PointF(0f, 0f), new SizeF(sliceSize.Width, sliceSize.Height)), GraphicsUnit.Pixel);
                g.DrawImage(nineGridImage, new RectangleF(new PointF(sliceSize.Width, 0f), new SizeF(targetSize.Width - sliceSize.Width * 2f, sliceSize.Height)), new RectangleF(new PointF(sliceSize.Width, 0f), new SizeF(sliceSize.Width, sliceSize.Height)), GraphicsUnit.Pixel);
                g.DrawImage(nineGridImage, new RectangleF(new PointF(targetSize.Width - sliceSize.Width, 0f), new SizeF(sliceSize.Width, sliceSize.Height)), new RectangleF(new PointF(sliceSize.Width * 2f, 0f), new SizeF(sliceSize.Width, sliceSize.Height)), GraphicsUnit.Pixel);

                // Middle row. These cells fill the target height minus two cells, which is 20
                // pixels in the 100×40 example. The centre is stretched both ways, to 80×20.
                g.DrawImage(nineGridImage, new RectangleF(new PointF(0f, sliceSize.Height), new SizeF(sliceSize.Width, targetSize.Height - sliceSize.Height * 2f)), new RectangleF(new PointF(0f, sliceSize.Height), new SizeF(sliceSize.Width, sliceSize.Height)), GraphicsUnit.Pixel);
                g.DrawImage(nineGridImage, new RectangleF(new PointF(sliceSize.Width, sliceSize.Height), new SizeF(targetSize.Width - sliceSize.Width * 2f, targetSize.Height - sliceSize.Height * 2f)), new RectangleF(new PointF(sliceSize.Width, sliceSize.Height), new SizeF(sliceSize.Width, sliceSize.Height)), GraphicsUnit.Pixel);
                g.DrawImage(nineGridImage, new RectangleF(new PointF(targetSize.Width - sliceSize.Width, sliceSize.Height), new SizeF(sliceSize.Width, targetSize.Height - sliceSize.Height * 2f)), new RectangleF(new PointF(sliceSize.Width * 2f, sliceSize.Height), new SizeF(sliceSize.Width, sliceSize.Height)), GraphicsUnit.Pixel);

                // Bottom row, anchored at the target height minus one cell (y=30 in the example).
                g.DrawImage(nineGridImage, new RectangleF(new PointF(0f, targetSize.Height - sliceSize.Height), new SizeF(sliceSize.Width, sliceSize.Height)), new RectangleF(new PointF(0f, sliceSize.Height * 2f), new SizeF(sliceSize.Width, sliceSize.Height)), GraphicsUnit.Pixel);
                g.DrawImage(nineGridImage, new RectangleF(new PointF(sliceSize.Width, targetSize.Height - sliceSize.Height), new SizeF(targetSize.Width - sliceSize.Width * 2f, sliceSize.Height)), new RectangleF(new PointF(sliceSize.Width, sliceSize.Height * 2f), new SizeF(sliceSize.Width, sliceSize.Height)), GraphicsUnit.Pixel);
                g.DrawImage(nineGridImage, new RectangleF(new PointF(targetSize.Width - sliceSize.Width, targetSize.Height - sliceSize.Height), new SizeF(sliceSize.Width, sliceSize.Height)), new RectangleF(new PointF(sliceSize.Width * 2f, sliceSize.Height * 2f), new SizeF(sliceSize.Width, sliceSize.Height)), GraphicsUnit.Pixel);
                g.Dispose();

                return image;
            }
            catch (Exception ex) {
                // The exception is logged and null is returned, so the caller gets no partial
                // image.
                Helper.LogError(ex);
                return null;
            }
        }
    }
}
