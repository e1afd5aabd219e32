/*
 * Makes a brightened copy of an image for hover effects by drawing it through a GDI+ color matrix
 * into a new bitmap of the same size.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Nextimage
{
    internal static class ImageTransform
    {
        private static ColorMatrix matrixLighten;
        private static ColorMatrix MatrixLighten
        {
            get
            {
                if (matrixLighten == null)
                {
                    // Scales red, green and blue by 1.2 and adds 0.001, leaving alpha unchanged: a
                    // channel of 200 out of 255 becomes about 0.942, roughly 240, and results
                    // above 1 clip to full intensity. Built once, on first use.
                    matrixLighten = new ColorMatrix(
                            new float[][]
                            {
                            new float[] {1.2f, 0f, 0f, 0f, 0f},
                            new float[] {0f, 1.2f, 0f, 0f, 0f},
                            new float[] {0f, 0f, 1.2f, 0f, 0f},
                            new float[] {0f, 0f, 0f, 1f, 0f},
                            new float[] {0.001F, 0.001F, 0.001F, 0f, 1f}
                            });
                }
                return matrixLighten;
            }
        }

        private static Bitmap ApplyMatrix(Image inputImage, ColorMatrix matrix)
        {
            // Each call returns a new bitmap that the caller owns; the input image is left
            // unchanged.
            Bitmap output = new Bitmap(inputImage.Width, inputImage.Height);

            Graphics g = Graphics.FromImage(output);
            ImageAttributes ia = new ImageAttributes();
            ia.SetColorMatrix(matrix);
            g.DrawImage(inputImage, new Rectangle(0, 0, inputImage.Width, inputImage.Height), 0, 0, inputImage.Width, inputImage.Height, GraphicsUnit.Pixel, ia);
            g.Dispose();
            ia.Dispose();
            return output;
        }

        internal static Bitmap LightenImage(Image inputImage)
        {
            return ApplyMatrix(inputImage, MatrixLighten);
        }
    }
}
