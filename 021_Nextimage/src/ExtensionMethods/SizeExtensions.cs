using System;
using System.Drawing;

namespace Nextimage.ExtensionMethods
{
    /// <summary>
    /// Extensions to <see cref="Size"/>
    /// </summary>
    public static class SizeExtensions
    {
        /// <summary>
        /// Union of two sizes.
        /// Find the size that is big enough contains both sizes.
        /// </summary>
        public static Size Union(this Size a, Size b) => new Size()
        {
            Width = Math.Max(a.Width, b.Width),
            Height = Math.Max(a.Height, b.Height)
        };
    }
}
