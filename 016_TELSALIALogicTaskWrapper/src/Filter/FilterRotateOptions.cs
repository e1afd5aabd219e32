/*
 * Holds one rotation angle in a sequentially laid-out struct for marshalling; callers set it in
 * degrees and it is kept as single-precision radians.
 */
using System;
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.TaskWrapper.Filter
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FilterRotateOptions
    {
        private float rotate;

        public bool IsDisabled()
        {
            return Math.Abs(rotate) % 360 < 1e-06f;
        }

        public double RotateInDegrees
        {
            // Converts degrees to radians before narrowing to float, so 90 is stored as about
            // 1.5708.
            set => rotate = (float) (value * Math.PI / 180);
        }

        /// <summary>
        /// Zero rotation, for which IsDisabled returns true.
        /// </summary>
        public static FilterRotateOptions Default =>
            new FilterRotateOptions()
            {
                rotate = 0
            };
    }
}
