/*
 * Brightens an image by drawing it through a GDI+ color matrix onto a new bitmap of the same size.
 * The matrix is built on first use and reused by later calls.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Nextimage
{
    internal static class ImageTransform
    {
        private static ColorMatrix _matrixLighten;

        /// <summary>
        /// Scales red, green and blue by 1.2, leaves alpha alone and adds 0.001 on the 0–1 scale. A
        /// channel of 100 becomes about 120, while 230 would reach 276 and is clamped to 255.
        /// </summary>
        private static ColorMatrix MatrixLighten
        {
            get
            {
                if (_matrixLighten == null)
                {
                    _matrixLighten = new ColorMatrix(new[]
                    {
                        new[] {1.2f, 0f, 0f, 0f, 0f}, 
                        new[] {0f, 1.2f, 0f, 0f, 0f},
                        new[] {0f, 0f, 1.2f, 0f, 0f}, 
                        new[] {0f, 0f, 0f, 1f, 0f}, 
                        new[] {0.001f, 0.001f, 0.001f, 0f, 1f}
                    });
                }
                return _matrixLighten;
            }
        }

        /// <summary>
        /// The caller owns the returned bitmap and must dispose it. The graphics and attributes are
        /// disposed here once drawing is done.
        /// </summary>
        private static Bitmap ApplyMatrix(Image inputImage, ColorMatrix matrix)
        {
            var newBitmap = new Bitmap(inputImage.Width, inputImage.Height);
            var graphics = Graphics.FromImage(newBitmap);
            var attributes = new ImageAttributes();
            attributes.SetColorMatrix(matrix);
            graphics.DrawImage(inputImage, new Rectangle(0, 0, inputImage.Width, inputImage.Height), 0, 0,
                inputImage.Width, inputImage.Height, GraphicsUnit.Pixel, attributes);
            graphics.Dispose();
            attributes.Dispose();
            return newBitmap;
        }

        internal static Bitmap LightenImage(Image inputImage)
        {
            return ApplyMatrix(inputImage, MatrixLighten);
        }
    }
}
