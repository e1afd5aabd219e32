/*
 * Declares the settings of a scanner transfer: enums for resolution method, light source,
 * alignment, original position, batch speed, live width, manual loading and scanner commands, and
 * ScannerOptions, which gathers them with the scan geometry, media offsets, speed and stitching
 * values. ScannerOptions.Default gives 300 dpi, 24-bit colour, dual light, speed 100, one exposure
 * per line and adjustment factors of 1.0. Every other field keeps its zero value, so each of the
 * other enums in it starts at its first member. SuperScannerOptions wraps the live auto-width
 * setting.
 */
using System;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;

namespace TELSALIA.Logic.TaskWrapper.Scanner
{
    public enum ResolutionMethodType
    {
        Default,
        NORMAL,
        TURBO,
        ANTIALIASING,
        Simple
    }

    public enum LightSourceType
    {
        NONE,
        TOP,
        BOTTOM,
        DUAL
    }

    public enum AlignmentMethodType
    {
        DEFAULT,
        VERSION1,
        VERSION2
    }

    public enum OriginalPositionType
    {
        Default,
        Front,
        Back,
        InFeeder,
        Tray2,
        Tray3,
        BatchInput,
        BatchOutput
    }

    public enum FastBatchType
    {
        Default,
        Normal,
        Turbo
    }

    public enum LiveWidthType
    {
        None,
        Auto
    }

    /// <summary>
    /// The values are powers of two so they can be combined; for example, Manual | AutoAlign is 3,
    /// and None (0) means no flag is set.
    /// </summary>
    [Flags]
    public enum ManualLoadFlags
    {
        None = 0,
        Manual = 1,
        AutoAlign = 2,
        Multisheet = 4
    }

    public enum ScannerCommandType
    {
        Forward,
        Reverse,
        Stop,
        Reload,
        CloseScanner,
        ConditionalSleep,
        PowerDown,
        RefreshScannerList
    }

    /// <summary>
    /// What the scanner is asked for: area in pixels at Dpi, mode, light and paper handling.
    /// </summary>
    public struct ScannerOptions
    {
        public int Dpi;
        public ResolutionMethodType resolutionMethod;
        public ColorDepthType colorDepth;
        public int colorSpace;
        public LightSourceType lightSource;
        public AlignmentMethodType alignmentMethod;
        public int xOffset;
        public int yOffset;
        public int width;
        /// <summary>
        /// 0 scans to the end of the original.
        /// </summary>
        public int length;
        public OriginalPositionType originalPosition;
        public bool highQuality;
        public ManualLoadFlags manualLoad;
        public FastBatchType fastBatch;
        public int exposuresPerLine;
        public int mediaOffsetTop;
        public int mediaOffsetLeft;
        public int mediaOffsetBottom;
        public bool enable16BitToSws;
        public bool enhancedHorizontalAccuracy;
        public bool useCustomStichingThin;
        public bool useCustomStichingThick;
        public int speed;
        public int speedAbsolute;
        public double verticalAdjustmentFactor;
        public double horizontalAdjustmentFactor;
        public int[] customStitching;

        /// <summary>
        /// Stores the array reference as given, without copying it, so later changes to corrections
        /// show through. As a method of a struct, it changes only the instance it is called on;
        /// calling it on a copy, such as a value returned from a property, leaves the original
        /// unchanged.
        /// </summary>
        public void SetCustomStitching(int[] corrections)
        {
            customStitching = corrections;
        }

        /// <summary>
        /// A new struct is built on each read, so changing the returned value never alters later
        /// defaults.
        /// </summary>
        public static ScannerOptions Default => new ScannerOptions
        {
            Dpi = 300,
            colorDepth = ColorDepthType.COLORDEPTH_COLOR24,
            lightSource = LightSourceType.DUAL,
            speed = 100,
            exposuresPerLine = 1,
            verticalAdjustmentFactor = 1.0,
            horizontalAdjustmentFactor = 1.0
        };
    }

    public struct LiveAutoWidthOptions
    {
        public LiveWidthType liveWidthType;
        public float oversize;
    }

    public struct SuperScannerOptions
    {
        public LiveAutoWidthOptions liveAutoWidth;
    }
}
