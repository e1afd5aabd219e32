/*
 * Immutable bundle of a task engine with the viewer's area, zoom, rotation and mirror flag, read
 * by UpdateDetectorSize to write that engine's detector properties.
 */
using System.Drawing;
using IxnoRel.TaskEngine;

namespace IxnoRel.StateMachine
{
    internal class GalretiaDetectionSetup
    {
        /// <summary>
        /// Zoom comes before rotate in the argument order, unlike the assignment order below.
        /// </summary>
        public GalretiaDetectionSetup(
            ManagedTaskEngine engine,
            Rectangle viewerArea,
            double viewerZoom,
            double viewerRotate,
            bool viewerMirror)
        {
            Engine = engine;
            ViewerArea = viewerArea;
            ViewerRotate = viewerRotate;
            ViewerZoom = viewerZoom;
            ViewerMirror = viewerMirror;
        }

        public ManagedTaskEngine Engine { get; private set; }
        public Rectangle ViewerArea { get; private set; }
        public double ViewerZoom { get; private set; }
        public double ViewerRotate { get; private set; }
        public bool ViewerMirror { get; private set; }
    }
}
