/*
 * Holds a measurement: integer width and height, a length and two angles in degrees.
 */
namespace Nextimage.Viewer
{
    public struct MeasureResult
    {
        public int Width;
        public int Height;
        public double Length;
        public double AngleInDegrees;
        public double AngleChangeInDegrees;
    }
}
