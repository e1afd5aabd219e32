// Stand-in for the maker's WPF image viewer TELSALIA.GUI.Viewer.MemoryViewer (a renderer, not
// rebuilt). Plain replacement that lets the program's code run: it is a WPF element that the main
// form hosts in its ElementHost, holds the zoom, rotation, mirror, sampling and tool state that the
// callers set, hands the engine a filter-options callback, and raises the events the callers
// subscribe to (zoom, tool mode, drag and drop, mouse translation). It draws nothing.
// Files: Viewer.cs (the viewer), ViewerTools.cs (its tools, helper enums, extension methods).
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using TELSALIA.GUI.Viewer.Tools;
using TELSALIA.Logic.TaskWrapper;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.Memory;

namespace TELSALIA.GUI.Viewer
{
    public class MemoryViewer : System.Windows.Controls.UserControl, IDisposable
    {
        private static int lastHandle;
        private readonly IntPtr handle = new IntPtr(Interlocked.Increment(ref lastHandle));
        private float zoom = 1;

        public MemoryViewer()
        {
            AllowDrop = true;
            Tools = new ToolCollection();
        }

        public event EventHandler<float> ZoomChanged;
        public event EventHandler TranslationDelta;
        public event EventHandler TranslationCompleted;
        public event EventHandler<System.Windows.DragEventArgs> DropOccured;

        public ToolCollection Tools { get; }

        /// <summary>The engine whose image chain the viewer shows; set by Attach.</summary>
        public ManagedTask Engine { get; private set; }

        /// <summary>The filter options the engine last handed to the viewer.</summary>
        public FilterCollectionOptions FilterOptions { get; private set; }

        public float ZoomMinimum { get; set; } = 1f / 64;
        public float ZoomMaximum { get; set; } = 64;

        /// <summary>Kept between ZoomMinimum and ZoomMaximum; a change raises ZoomChanged.</summary>
        public float Zoom
        {
            get => zoom;
            set
            {
                var clamped = Math.Max(ZoomMinimum, Math.Min(ZoomMaximum, value));
                if (clamped == zoom)
                    return;
                zoom = clamped;
                ZoomChanged?.Invoke(this, zoom);
            }
        }

        public float SamplingFactorFast { get; set; } = 1;
        public float SamplingFactorQuality { get; set; } = 1;
        public float RotationInDegrees { get; set; }
        public bool Mirror { get; set; }

        public TimeSpan DefaultSleepBetweenUpdates { get; } = TimeSpan.FromMilliseconds(100);
        public TimeSpan SleepBetweenUpdates { get; set; } = TimeSpan.FromMilliseconds(100);

        /// <summary>How many times the callers asked for the image data to be read again.</summary>
        public int UpdateCount { get; private set; }

        public Task Attach(ManagedTask engine)
        {
            Engine = engine;
            return Task.CompletedTask;
        }

        /// <summary>The calls the engine's viewer updater uses to reach this viewer.</summary>
        public ViewerChainFunctions GetInterface() => new ViewerChainFunctions
        {
            handle = handle,
            functionSetFilterOptions = SetFilterOptions
        };

        private void SetFilterOptions(IntPtr viewer, ref FilterCollectionOptions options)
        {
            FilterOptions = options;
        }

        public void UpdateData(bool automatic, bool keepView)
        {
            UpdateCount++;
        }

        /// <summary>Zooms so the rectangle (image pixels) fills the viewer, and shows it.</summary>
        public void ZoomRectangle(RectangleF rectangle)
        {
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
                return;
            if (ActualWidth > 0 && ActualHeight > 0)
                Zoom = (float)Math.Min(ActualWidth / rectangle.Width, ActualHeight / rectangle.Height);
            Tools.Image.ViewedCoordinates = rectangle;
        }

        /// <summary>Moves the viewed area so that its centre is the given image point.</summary>
        public void CenterImage(PointF center)
        {
            var viewed = Tools.Image.ViewedCoordinates;
            Tools.Image.ViewedCoordinates = new RectangleF(center.X - viewed.Width / 2, center.Y - viewed.Height / 2, viewed.Width, viewed.Height);
        }

        public void ClearImage()
        {
            Tools.Image.FullCoordinates = RectangleF.Empty;
            Tools.Image.ViewedCoordinates = RectangleF.Empty;
        }

        protected override void OnDrop(System.Windows.DragEventArgs e)
        {
            base.OnDrop(e);
            DropOccured?.Invoke(this, e);
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                TranslationDelta?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            TranslationCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Engine = null;
        }
    }
}
