/*
 * Option structs for the image filters, gathered in FilterCollectionOptions so that a transfer
 * carries them as one value. Enums pick a variant of a filter, and the nested structs next to them
 * hold the settings of each variant. A zeroed struct would mean scale factor 0, gamma 0 or a white
 * point of 0. For that reason neutral starting values come from the Default members and not from a
 * plain new instance.
 */
using System.Collections.Generic;
using System.Linq;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;

namespace TELSALIA.Logic.TaskWrapper.Filter
{
    public enum ScaleType
    {
        User,
        Advanced
    }

    public enum ScaleSamplingType
    {
        NORMAL,
        Average,
        Lanczos
    }

    public enum IccRenderingIntentType
    {
        PERCEPTUAL,
        RELATIVE_COLORIMETRIC,
        SATURATION,
        ABSOLUTE_COLORIMETRIC
    }

    /// <summary>
    /// The colour space the colour-space conversion writes; values as the scanner reports them.
    /// </summary>
    public enum CscColorSpaceType
    {
        /// <summary>
        /// These members carry explicit numbers rather than positions, so Iso_Lab stays 255, and a
        /// new member needs its own value to avoid clashing with Device 0 or sRGB 1.
        /// </summary>
        Device = 0,
        sRGB = 1,
        Iso_Lab = 255
    }

    public enum BwType
    {
        btStandard,
        btAdaptive
    }

    public enum BwaVersion
    {
        BWA_NORMAL,
        BWA_GS
    }

    public enum BwErrorDiffusionType
    {
        Off,
        FloydSteinberg
    }

    public enum SizeDetectVersion
    {
        GalretiaSizeDetect4,
        GalretiaSizeDetect5
    }

    /// <summary>
    /// Each flag is its own bit, so OffsetLeft | OffsetRight gives 3 and means both offsets; None
    /// is 0.
    /// </summary>
    [System.Flags]
    public enum EdgeFlagsType
    {
        None = 0,
        OffsetLeft = 1,
        OffsetRight = 2
    }

    public struct FilterScaleOptions
    {
        public ScaleType type;
        public ScaleSamplingType sampling;
        public double factorX;
        public double factorY;

        /// <summary>
        /// Sets the same factor in both directions.
        /// </summary>
        public double Factor
        {
            // Reading Factor returns factorX only, so once factorX and factorY have been set to
            // different values, Factor reports just the horizontal one.
            get => factorX;
            set => factorX = factorY = value;
        }

        public ScaleSamplingType Sampling
        {
            get => sampling;
            set => sampling = value;
        }
    }

    public struct FilterScaleToSizeOptions
    {
        public int maxWidth;
        public int maxLength;
        public ScaleSamplingType sampling;

        /// <summary>
        /// Limits both sides to the same number of pixels.
        /// </summary>
        public int MaxSize
        {
            // Set-only: MaxSize = 2000 makes both maxWidth and maxLength 2000, and the two fields
            // are read back separately.
            set => maxWidth = maxLength = value;
        }
    }

    public struct FilterFitOptions
    {
        public int xOffset;
        public int yOffset;
        public int width;
        public int length;
    }

    public struct FilterIccOptions
    {
        public string sourcePath;
        public string targetPath;
        public IccRenderingIntentType intent;
    }

    public struct FilterCscOptions
    {
        public CscColorSpaceType colorSpace;
        public float[] cscSRGB;
        public int saturation;
    }

    public struct FilterClcOptions
    {
        public string path;
        public int whiteAdd;
        public int blackAdd;
        public bool moderateGraySaturation;
    }

    public struct FilterLutOptions
    {
        public int contrast;
        public int brightness;
        public float gamma;
        public int whitePoint;
        public int blackPoint;
        public float red;
        public float green;
        public float blue;
        public bool negative;
        public bool modified_gamma;

        /// <summary>
        /// Gamma, white point and the colour gains are set to 1, 255 and 1, because zero there
        /// would not be neutral; contrast, brightness and black point stay 0.
        /// </summary>
        public static FilterLutOptions Default => new FilterLutOptions
        {
            gamma = 1, whitePoint = 255, red = 1, green = 1, blue = 1
        };
    }

    public struct BwThresholdOptions
    {
        /// <summary>
        /// This is a byte, so it runs from 0 to 255; the collection default sets 128, the middle of
        /// that range.
        /// </summary>
        public byte threshold;
        public BwErrorDiffusionType errorDiffusion;
    }

    public struct Bwa2006Options
    {
        public int level;
    }

    public struct Bwa2012Options
    {
        public int level;
        public int details;
    }

    public struct BwAdaptiveOptions
    {
        public BwaVersion version;
        public Bwa2006Options bwa2006Options;
        public Bwa2012Options bwa2012Options;
    }

    public struct FilterColorToIndexedColorOptions
    {
        /// <summary>
        /// Default allocates both palettes at this length and starts size at 0.
        /// </summary>
        public const int MaxColors = 256;

        public int size;
        public RGBQUAD[] input;
        public RGBQUAD[] output;

        /// <summary>
        /// Default is a property, so each read builds new arrays, and two defaults never share a
        /// palette.
        /// </summary>
        public static FilterColorToIndexedColorOptions Default => new FilterColorToIndexedColorOptions
        {
            size = 0,
            input = new RGBQUAD[MaxColors],
            output = new RGBQUAD[MaxColors]
        };
    }

    public struct FilterColorDepthOptions
    {
        public ColorDepthType colorDepth;
        public BwType bwType;
        public BwThresholdOptions bwThresholdOptions;
        public BwAdaptiveOptions bwAdaptiveOptions;
        public FilterColorToIndexedColorOptions indexedColorOptions;
    }

    public struct SizeDetect4Options
    {
        public bool isSideLoad;
    }

    public struct FilterCropOptions
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    public struct SizeDetectEdgeOptions
    {
        public EdgeFlagsType edgeFlags;
    }

    public struct SizeDetect5Options
    {
        public FilterCropOptions cropOptions;
        public SizeDetectEdgeOptions detectOptions;
    }

    public struct FilterAutoSizeDetectOptions
    {
        public SizeDetectVersion version;
        public SizeDetect4Options sizeDetect4Options;
        public SizeDetect5Options sizeDetect5Options;
        public float topBackgroundInches;
        public float bottomBackgroundInches;
    }

    /// <summary>
    /// Detected original in pixels of the image it was found in (right and bottom exclusive).
    /// </summary>
    public struct FilterSizeDetectResult
    {
        /// <summary>
        /// Right and bottom are exclusive, so left 10 and right 110 mean a width of 100 pixels; at
        /// a dpiX of 100 that width is one inch.
        /// </summary>
        public bool hasResult;
        public int left;
        public int top;
        public int right;
        public int bottom;
        public int dpiX;
        public int dpiY;
    }

    public struct FilterSnapLengthOptions
    {
        public int allowedOversize;
        public int[] lengths;

        /// <summary>
        /// Copies the sequence into a new array, so later changes to the source do not reach
        /// lengths; a null argument makes ToArray throw. As a struct method it changes only the
        /// instance it runs on, so calling it on a copy leaves the original as it was.
        /// </summary>
        public void SetSnapLengths(IEnumerable<int> snapLengths)
        {
            lengths = snapLengths.ToArray();
        }
    }

    public struct FilterMirrorOptions
    {
        public bool mirror;
    }

    public struct FilterBwPointOptions
    {
        public byte blackpoint;
        public byte whitepoint;
    }

    public struct FilterSharpenOptions
    {
        public int intensity;
        public double radius;
        public int threshold;
    }

    public struct FilterSizeOptions
    {
        public int size;
    }

    public struct FilterBilateralOptions
    {
        public int Radius;
        public int Intensity;
    }

    /// <summary>
    /// Every filter a transfer may run; a group left at its default does nothing.
    /// </summary>
    public struct FilterCollectionOptions
    {
        public FilterScaleOptions scaleOptions;
        public FilterScaleToSizeOptions scaleToSizeOptions;
        public FilterFitOptions fitOptions;
        public FilterPrinterMarginsOptions printerMarginOptions;
        public FilterIccOptions iccOptions;
        public FilterCscOptions cscOptions;
        public FilterClcOptions clcOptions;
        public FilterLutOptions lutOptions;
        public FilterColorDepthOptions colorDepthOptions;
        public FilterAutoSizeDetectOptions sizeDetectOptions;
        public FilterSnapLengthOptions snapLengthOptions;
        public FilterMirrorOptions mirrorOptions;
        public FilterBwPointOptions bwPointOptions;
        public FilterSharpenOptions sharpenOptions;
        /// <summary>
        /// Despeckle and hole fill share this struct type but have separate fields, so each keeps
        /// its own size.
        /// </summary>
        public FilterSizeOptions despeckleOptions;
        public FilterSizeOptions holefillOptions;
        public FilterBilateralOptions bilateralOptions;

        /// <summary>
        /// Scale starts at factor 1 in both directions, colour depth at ColorDepthType.Default with
        /// threshold 128, and the black and white points at 0 and 255; every other group stays
        /// zeroed. Each read builds a fresh collection, including fresh palette arrays.
        /// </summary>
        public static FilterCollectionOptions Default => new FilterCollectionOptions
        {
            scaleOptions = new FilterScaleOptions { type = ScaleType.User, factorX = 1, factorY = 1 },
            printerMarginOptions = FilterPrinterMarginsOptions.Default,
            lutOptions = FilterLutOptions.Default,
            colorDepthOptions = new FilterColorDepthOptions
            {
                colorDepth = ColorDepthType.Default,
                bwThresholdOptions = new BwThresholdOptions { threshold = 128 },
                indexedColorOptions = FilterColorToIndexedColorOptions.Default
            },
            bwPointOptions = new FilterBwPointOptions { blackpoint = 0, whitepoint = 255 }
        };
    }
}
