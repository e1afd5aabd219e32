using System;
using System.Drawing;

namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Provides functionality related to the scanner's ability to rotate 
    /// arbitrarily, which poses a few transformation wrinkles.
    /// </summary>
    public static class RotationHelper
    {
        /// <summary>
        /// Recovers the location of a rectangle's center point when the arbitrary 
        /// rotation angle changes between calculations.
        /// </summary>
        /// <param name="currentCenter">The center point in the current 
        /// rotation space.</param>
        /// <param name="oldAngleDegrees">The rotation angle (in degrees) that 
        /// was in effect when the center point was calculated.</param>
        /// <param name="newAngleDegrees">The rotation angle (in degrees) that 
        /// will be used to calculate the new center point.</param>
        /// <param name="mirror">True if the final (mirrored) axes are inverted 
        /// from their natural orientation.</param>
        /// <param name="imageSize">The unrotated image dimensions.</param>
        public static PointF RecalculateCenter(PointF currentCenter, 
            double oldAngleDegrees, double newAngleDegrees,
            bool mirror, Size imageSize)
        {
            // Round trip through unrotated space, so the old angle's translation is removed before
            // the new angle's translation is added. Both calls must get the same mirror flag and
            // image size, or the mirror applied on the way out will not cancel the one applied on
            // the way in.
            PointF unrotatedCenter = FromRotatedCoordinates(currentCenter, 
                oldAngleDegrees, mirror, imageSize);

            PointF rotatedCenter = ToRotatedCoordinates(unrotatedCenter,
                newAngleDegrees, mirror, imageSize);

            return rotatedCenter;
        }

        /// <summary>
        /// Transforms a point from rotation's coordinate space to what it would be (roughly) were 
        /// the image not rotated.  In order to make the resulting points fall in the new axes, 
        /// this calculation also takes into account directional mirroring so that a correct subsequent 
        /// calculation back to the rotated coordinates will be possible.
        /// </summary>
        /// <param name="rotatedPoint">The point to transform.</param>
        /// <param name="angleDegrees">The angle of rotation.</param>
        /// <param name="mirror">True if we're transforming back the reverse direction.</param>
        /// <param name="imageSize">The size of the unrotated image.</param>
        public static PointF FromRotatedCoordinates(PointF rotatedPoint,
            double angleDegrees, bool mirror, Size imageSize)
        {
            // Normalizing first matters because GetTranslation picks its branch from the sign and
            // size of the radian value. For example, 270 becomes -90, and -190 becomes 170.
            angleDegrees = NormalizeDegrees(angleDegrees);
            double angleRadians = Degree2Radian(angleDegrees);

            // Find the translation caused by the scanner rotating.  Arbitrary rotation will 
            // not return to the origin point, but demonstrably differing amounts depending 
            // on the angle.
            SizeF translation = GetTranslation(rotatedPoint, imageSize, angleRadians);

            // Need to rotate in the opposite direction to get back to the unrotated space
            PointF untranslatedPoint = new PointF(rotatedPoint.X - translation.Width, 
                rotatedPoint.Y - translation.Height);

            // Translate image coords back to (vaguely) unrotated coordinates.
            PointF unrotatedPoint = RotatePoint(untranslatedPoint, -angleRadians);
            
            // Apply mirroring if needed.
            if (mirror)
                unrotatedPoint.X = imageSize.Width - unrotatedPoint.X;
            
            // Steps run in the reverse order of ToRotatedCoordinates: remove the translation,
            // rotate back, then mirror. Changing this order breaks the round trip.
            return unrotatedPoint;
        }

        /// <summary>
        /// Transforms a point from the unrotated coordinate space to the one after rotation has been 
        /// applied.  In order to make the resulting points fall in the new axes, this calculation also 
        /// takes into account directional mirroring.
        /// </summary>
        /// <param name="point">The point to transform.</param>
        /// <param name="angleDegrees">The angle of rotation.</param>
        /// <param name="mirrror">True if the new axes are mirrored.</param>
        /// <param name="imageSize">The size of the unrotated image.</param>
        public static PointF ToRotatedCoordinates(PointF point,
            double angleDegrees, bool mirrror, Size imageSize)
        {
            // Angles outside +/-180 would reach the wrong quadrant branch in GetTranslation
            // without this.
            angleDegrees = NormalizeDegrees(angleDegrees);
            double angleRadians = Degree2Radian(angleDegrees);

            // Apply mirroring if needed.
            if (mirrror)
                point.X = imageSize.Width - point.X;
            
            // Find the rotated point.
            PointF rotatedPoint = RotatePoint(point, angleRadians);
            
            // Find the translation caused by the scanner rotating.  Arbitrary rotation will 
            // not return to the origin point, but demonstrably differing amounts depending 
            // on the angle.
            SizeF translation = GetTranslation(rotatedPoint, imageSize, angleRadians);

            // Adjust the point with the translation.
            rotatedPoint = new PointF(rotatedPoint.X + translation.Width, 
                rotatedPoint.Y + translation.Height);

            // The translation is computed from the already rotated point, so rotation has to come
            // before this adjustment. Mirroring uses the unrotated width, so it has to come before
            // the rotation.
            return rotatedPoint;
        }

        /// <summary>
        /// Transforms rectangles from the unrotated space into the rotated space (within scanner 
        /// tools where the origin is at (0,0)).
        /// </summary>
        /// <param name="rect">The rectangle to transform into rotated space.</param>
        /// <param name="rotationDegrees">The arbitrary rotation angle applied by the scanner.</param>
        /// <param name="alignmentDegree">Any other rotation angle to apply to the rectangle.</param>
        /// <param name="mirror">True if the new axes should be mirrored.</param>
        /// <param name="imageSize">The unrotated image size.</param>
        public static RectangleF ToRotatedCoordinates(RectangleF rect,
            double rotationDegrees, double alignmentDegree, bool mirror, Size imageSize)
        {
            // Calculate the center point of the rectangle.
            PointF rectCenter = new PointF(rect.Left + (rect.Width / 2), rect.Top + (rect.Height / 2));

            // Pixel-wise silliness.
            if (mirror && rect.Width % 2 == 1)
                rectCenter.X += 1;

            // Translate its center to the new coordinate space, taking into account the scanner 
            // rotation and any software-applied rotation.
            rectCenter = ToRotatedCoordinates(rectCenter, rotationDegrees + alignmentDegree, mirror, imageSize);
            
            // If 90 degree rotation is in use, rotate the incoming rectangle to match.
            SizeF diameter = RotateDiameterIfNeeded(rect.Size, rotationDegrees);

            // Only the center is transformed exactly. The size is only swapped near +/-90 degrees,
            // so at other angles the result is an axis-aligned box of the original size, not the
            // rotated footprint. The swap test uses rotationDegrees alone, without
            // alignmentDegree.
            return CreateRectangleF(rectCenter, diameter);
        }

        /// <summary>
        /// Transforms a rectangle from the rotated space to what would be the near equivalent position if the 
        /// image were unrotated.
        /// </summary>
        /// <param name="rect">The rectangle to transform out of rotated space.</param>
        /// <param name="rotationDegrees">The arbitrary rotation angle applied by the scanner.</param>
        /// <param name="alignmentDegree">Any other rotation angle applied to the rectangle.</param>
        /// <param name="useMirroring">True if the new axes should be mirrored.</param>
        /// <param name="imageSize">The unrotated image size.</param>
        public static RectangleF FromRotatedCoordinates(RectangleF rect,
            double rotationDegrees, double alignmentDegree, bool useMirroring, Size imageSize)
        {
            // Calculate the new center point of the rectangle.
            PointF rectCenter = FromRotatedCoordinates(new PointF(rect.Left + (rect.Width / 2), rect.Top + (rect.Height / 2)),
                rotationDegrees + alignmentDegree, useMirroring, imageSize);

            // If 90 degree rotation is in use, rotate the incoming rectangle to match.
            SizeF diameter = RotateDiameterIfNeeded(rect.Size, rotationDegrees);

            // The odd-width center adjustment made in ToRotatedCoordinates is not undone here.
            // Converting a mirrored odd-width rectangle there and back can therefore move it by
            // the amount of that adjustment.
            return CreateRectangleF(rectCenter, diameter);
        }

        // Normalize an angle (in degrees) to +/- 180 degrees
        private static double NormalizeDegrees(double angle)
        {
            // Loops rather than a modulo, so the result is in (-180, 180]: an input of 180 stays
            // 180, and -180 stays -180. Very large inputs take many iterations.
            while (angle > 180)
                angle -= 360;
            
            while (angle < -180)
                angle += 360;
            
            return angle;
        }

        // Convert an angle from degrees to radians
        private static double Degree2Radian(double angle)
        {
            // For example, 90 becomes about 1.5708 and 180 becomes about 3.1416.
            return (Math.PI * angle) / 180.0;
        }

        // Transform a point by a number of radians.
        private static PointF RotatePoint(PointF point, double angleRadians)
        {
            // Standard counter-clockwise rotation about the origin (0,0), not about the image
            // center. The translation step is what brings points back into positive image space.
            // The float cast loses precision relative to double.
            return new PointF(
                (float)(point.X * Math.Cos(angleRadians) - point.Y * Math.Sin(angleRadians)),
                (float)(point.X * Math.Sin(angleRadians) + point.Y * Math.Cos(angleRadians)));
        }

        // Calculate the translation amount to apply when converting coordinates 
        // for an arbitrary rotation.
        private static SizeF GetTranslation(PointF point, Size imageSize, double angleRadians)
        {
            // Only the image size and the angle feed the result. The point parameter is never
            // read, so the same offset applies to every point at a given angle.
            SizeF translation = SizeF.Empty;

            // Each branch gives the offset that keeps the rotated image's bounding box at positive
            // coordinates. For example, at 30 degrees with a 100 by 200 image, the 0-to-90 branch
            // gives Width = 200 * sin 30 = 100 and Height = 0.
            if (angleRadians < -Math.PI / 2) // -91 to -180        
            {
                translation.Width = (float)(imageSize.Width * Math.Cos(Math.PI - Math.Abs(angleRadians)));
                translation.Height = (float)(imageSize.Width * Math.Sin(Math.PI - Math.Abs(angleRadians)) + imageSize.Height * Math.Cos(Math.PI - Math.Abs(angleRadians)));
            }
            else if (angleRadians > Math.PI / 2) // 91 to 180
            {
                // At exactly 180 degrees this gives Width = imageSize.Width and Height =
                // -imageSize.Height, because cos 0 = 1 and sin 0 = 0.
                translation.Width = (float)(imageSize.Width * Math.Cos(Math.PI - Math.Abs(angleRadians)) + (imageSize.Height) * Math.Sin(Math.PI - Math.Abs(angleRadians)));
                translation.Height = (float)(imageSize.Height * Math.Cos(Math.PI - Math.Abs(angleRadians)));
            }
            else if (angleRadians < 0) // 0 > -91
            {
                // The sine is negative here, so the height offset is positive. For example, at -30
                // degrees with width 100, Height = 50.
                translation.Height = (float)(-imageSize.Width * Math.Sin(angleRadians));
            }
            else // 0 < 90
            {
                translation.Width = (float)((imageSize.Height) * Math.Sin(angleRadians));
            }

            return translation;
        }

        /// <summary>
        /// The width and height are swapped only within 0.1 degrees of +/-90. At 180 or 270 (which
        /// normalizes to -90) the handling follows the same rule through Has90DegreeRotation.
        /// </summary>
        private static SizeF RotateDiameterIfNeeded(SizeF diameter, double rotationDegrees)
        {
            if (Has90DegreeRotation(rotationDegrees))
            {
                float tmp = diameter.Width;
                diameter.Width = diameter.Height;
                diameter.Height = tmp;
            }
            return diameter;
        }

        // Construct a rectangle ensuring agreement between client code and that in RectangleF class.
        private static RectangleF CreateRectangleF(PointF center, SizeF diameter)
        {
            // RectangleF defines (X,Y) as the TOP LEFT corner, NOT THE CENTER
            return new RectangleF(center.X - diameter.Width / 2, 
                center.Y - diameter.Height / 2, 
                diameter.Width, diameter.Height);
        }

        // Determine if the angle is close to a 90 degree rotation.
        private static bool Has90DegreeRotation(double rotationDegrees)
        {
            // Normalizing first means 270 and -270 are also treated as 90-degree turns. For
            // example, 89.95 passes the test but 89.8 does not.
            rotationDegrees = NormalizeDegrees(rotationDegrees);
            rotationDegrees = Math.Abs(rotationDegrees);
            return (Math.Abs(90 - rotationDegrees) < 0.1);
        }
    }
}
