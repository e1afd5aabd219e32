/*
 * Holds a color picker result: the color, the selection, and the zoom, rotation and mirror state.
 */
using System.Drawing;

namespace Nextimage.Viewer
{
    public struct ColorPickerResult
    {
        public Color Color;
        public RectangleF Selection;
        public float Zoom;
        public float RotationInDegrees;
        public bool Mirror;
    }
}
