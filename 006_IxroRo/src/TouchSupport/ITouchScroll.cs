using System.Drawing;

namespace IxroRo.TouchSupport
{
    /// <summary>
    /// A control that a touch drag scrolls by pixels.
    /// </summary>
    public interface ITouchScroll
    {
        Size ClientSize { get; }

        Point PointToClient(Point p);

        void PixelScroll(int pixels);
    }
}
