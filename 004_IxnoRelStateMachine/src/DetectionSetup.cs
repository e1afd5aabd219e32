using System.Drawing;


namespace IxnoRel.StateMachine
{
    /// <summary>
    /// This is set up information for 3 (3 colors) 1 (1 contiguous area) calibration scan
    /// </summary>
    public struct DetectionSetup
    {
        /// <summary>
        /// area is the single area coordinates in inches, width == height 
        /// </summary>
        /// <param name="area">area in inches</param>
        /// <param name="zoom">zoom value between 2 and 50, recommended value is 20 but has to be tested 
        /// on a case by case, zoom is used as the interval for measurement</param>
        /// <param name="rotateInDegrees">rotate in degrees rotates clockwise around center</param>
        /// <param name="mirror">mirror horizontally only right now, left until end</param>
        /// <remarks>in case of using default values of 2 contiguous areas, horizontal 25% (the third is not needed) 0.125 means 1/8 of an inch</remarks>
        public DetectionSetup(Rectangle area, double zoom, double rotateInDegrees, bool mirror)
        {
            // Values are stored exactly as given; nothing here checks the zoom range, a square
            // area or the rotation angle, so callers must pass valid values.
            Area = area;
            RotateInDegrees = rotateInDegrees;
            Zoom = zoom;
            Mirror = mirror;
        }

        /// <summary>
        /// area physical set up
        /// </summary>
        public Rectangle Area { get; }


        /// <summary>
        /// zoom if specified
        /// </summary>
        public double Zoom { get; }


        /// <summary>
        /// rotate in degrees just rotates the image calling LoadedFile.RotateImage API (clockwise 
        /// </summary>
        public double RotateInDegrees { get; }

        /// <summary>
        /// Mirror horizontally or not
        /// </summary>
        public bool Mirror { get; }
    }
}
