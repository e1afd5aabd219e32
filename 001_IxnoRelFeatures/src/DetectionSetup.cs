/*
 * Bundles a task engine with the viewer's area, zoom, rotation and mirror flag. The constructor
 * sets all five values and every setter is private, so a setup cannot change after it is built.
 */
using IxnoRel.TaskEngine;
using System.Drawing;

namespace IxnoRel.Features
{
    class DetectionSetup
    {
        public DetectionSetup(ManagedTaskEngine engine, Rectangle viewerArea, double viewerZoom, double viewerRotate, bool viewerMirror)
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
