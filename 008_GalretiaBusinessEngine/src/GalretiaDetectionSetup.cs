/*
 * Bundles a task engine with the viewer's area, zoom, rotation and mirror state into one read-only
 * object; the constructor fixes every value and the properties only return them.
 */
using System.Drawing;
using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
    class GalretiaDetectionSetup
    {
        private readonly TaskEngine engine;
        private readonly Rectangle viewerArea;
        private readonly double viewerZoom;
        private readonly double viewerRotate;
        private readonly bool viewerMirror;

        /// <summary>
        /// Arguments are stored as given without checks; the engine reference is shared with the
        /// caller.
        /// </summary>
        public GalretiaDetectionSetup(TaskEngine engine,
            Rectangle viewerArea,
            double viewerZoom,
            double viewerRotate,
            bool viewerMirror)
        {
            this.engine = engine;
            this.viewerArea = viewerArea;
            this.viewerRotate = viewerRotate;
            this.viewerZoom = viewerZoom;
            this.viewerMirror = viewerMirror;
        }

        public TaskEngine Engine
        {
            get { return engine; }
        }

        public Rectangle ViewerArea
        {
            get { return viewerArea; }
        }

        public double ViewerZoom
        {
            get { return viewerZoom; }
        }

        public double ViewerRotate
        {
            get { return viewerRotate; }
        }

        public bool ViewerMirror
        {
            get { return viewerMirror; }
        }
    }
}
