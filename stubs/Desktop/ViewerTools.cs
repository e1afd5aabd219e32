// Stand-in for the tools of the maker's image viewer (TELSALIA.GUI.Viewer, a renderer, not
// rebuilt; see Viewer.cs): the tools hold the coordinates and modes the program sets and read, and
// raise ToolModeChanged; nothing is drawn. Also the viewer's helper enums and the rectangle
// extension methods the program calls.
using System;
using System.Drawing;

namespace TELSALIA.GUI.Viewer.Helpers
{
    public enum ToolModeType
    {
        None,
        Move,
        Resize,
        Edit
    }

    public enum ViewerCursorType
    {
        None,
        Busy
    }
}

namespace TELSALIA.GUI.Viewer.ExtensionMethods
{
    public static class RectangleExtensions
    {
        public static PointF GetCenter(this RectangleF rectangle) => new PointF(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);

        /// <summary>The rectangle grown by the border on every side.</summary>
        public static RectangleF AddInflate(this RectangleF rectangle, float border) => RectangleF.Inflate(rectangle, border, border);
    }
}

namespace TELSALIA.GUI.Viewer
{
    public static class ViewerRectangleExtensions
    {
        public static Rectangle ToRectangle(this RectangleF rectangle) => Rectangle.Round(rectangle);
    }
}

namespace TELSALIA.GUI.Viewer.Tools
{
    public class Tool
    {
        public event EventHandler<Helpers.ToolModeType> ToolModeChanged;

        public Helpers.ToolModeType Mode { get; private set; }

        public bool Visible => Mode != Helpers.ToolModeType.None;

        /// <summary>Image pixels covered by the tool.</summary>
        public RectangleF ImageCoordinates { get; set; }

        internal void SetMode(Helpers.ToolModeType mode)
        {
            if (mode == Mode)
                return;
            Mode = mode;
            ToolModeChanged?.Invoke(this, mode);
        }
    }

    public class ImageTool : Tool
    {
        public RectangleF FullCoordinates { get; set; }
        public RectangleF ViewedCoordinates { get; set; }

        /// <summary>The stand-in holds no pixels, so no colour can be averaged.</summary>
        public Color GetAverageColor(RectangleF imageCoordinates) => Color.Empty;
    }

    public class BookFrameTool : Tool
    {
        public float SpineRadius { get; set; }
    }

    public class ColorPickerTool : Tool
    {
        public RectangleF SelectedImageCoordinates { get; set; }
    }

    /// <summary>A line from the start to the end point of ImageCoordinates.</summary>
    public class MeasureLineTool : Tool
    {
        public double Width => ImageCoordinates.Width;
        public double Height => ImageCoordinates.Height;
        public double Length => Math.Sqrt(Width * Width + Height * Height);
        public double AngleInDegrees => Math.Atan2(Height, Width) * 180 / Math.PI;
        /// <summary>The angle that turns the line back to the nearest axis.</summary>
        public double AngleChangeInDegrees => -(AngleInDegrees - Math.Round(AngleInDegrees / 90) * 90);
    }

    public class ViewerCursors
    {
        /// <summary>A cursor shown whatever tool is active; null lets the tool choose.</summary>
        public Helpers.ViewerCursorType? ForcedCursor { get; set; }
    }

    public class ToolCollection
    {
        public ImageTool Image { get; } = new ImageTool();
        public Tool PaperFrame { get; } = new Tool();
        public BookFrameTool BookFrame { get; } = new BookFrameTool();
        public Tool Selection { get; } = new Tool();
        public ColorPickerTool ColorPicker { get; } = new ColorPickerTool();
        public MeasureLineTool MeasureLine { get; } = new MeasureLineTool();
        public ViewerCursors Cursors { get; } = new ViewerCursors();

        /// <summary>The tool last switched on, the one a mouse gesture works with.</summary>
        public Tool Last { get; private set; }

        public void SetToolMode(Tool tool, Helpers.ToolModeType mode)
        {
            tool.SetMode(mode);
            if (mode != Helpers.ToolModeType.None)
                Last = tool;
            else if (Last == tool)
                Last = null;
        }

        public void ResetToolModes()
        {
            foreach (var tool in new Tool[] { Image, PaperFrame, BookFrame, Selection, ColorPicker, MeasureLine })
                SetToolMode(tool, Helpers.ToolModeType.None);
        }
    }
}
