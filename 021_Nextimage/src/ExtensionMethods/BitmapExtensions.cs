using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace Nextimage.ExtensionMethods
{
    /// <summary>
    /// Provides common and often used methods with <see cref="Bitmap"/>
    /// </summary>
    public static class BitmapExtensions
    {
        /// <summary>
        /// Converts <see cref="Bitmap"/> to <see cref="BitmapImage"/>
        /// </summary>
        public static BitmapImage ToBitmapImage(this Bitmap bitmap)
        {
            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Png);
                // The stream is rewound so BitmapImage decodes from the start of the PNG data just
                // written.
                memory.Position = 0;

                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad decodes the whole image in EndInit, so the image remains usable after the
                // using block disposes the stream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();

                return bitmapImage;
            }
        }
    }
}
