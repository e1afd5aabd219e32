/*
 * Converts settings-side enum values into the task wrapper's enum types and into localized display
 * names, and tests which kind a destination is. Each conversion is a switch with one case per
 * known value. Any other value falls to a default branch that writes an Error-level line through
 * GalretiaLog and returns a fixed fallback instead of throwing. The methods share no state and can
 * be called in any order.
 */
namespace IxnoRel.Settings.Group
{
    /// <summary>
    /// The ToTaskType overloads are chosen by the enum type they are called on. The fully qualified
    /// TELSALIA return types keep the same-named task enums apart from the settings enums used as
    /// parameters.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Return a string with the localized name appropriate for this colour space.
        /// </summary>
        /// <param name="colorSpace">Colour space to return the name for.</param>
        public static string ToLocalizedString(this ColorSpaceType colorSpace)
        {
            // The three known colour spaces return resource strings. Anything else is logged and
            // returns colorSpace.ToString(), which is an unlocalized member name or, for an
            // undefined number such as (ColorSpaceType)7, the text "7".
            switch (colorSpace)
            {
                case ColorSpaceType.sRGB:
                    return Properties.Resource.ColorSpace_sRGB;
                case ColorSpaceType.AdobeRGB:
                    return Properties.Resource.ColorSpace_AdobeRGB;
                case ColorSpaceType.DeviceRGB:
                    return Properties.Resource.ColorSpace_DeviceRGB;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown color space ({0})", colorSpace));
                    return colorSpace.ToString();
            }
        }

        /// <summary>
        /// Returns true if the specified destination is a TWAIN destination.
        /// </summary>
        /// <param name="destinationType">Destination to check.</param>
        public static bool IsTwain(this DestinationType destinationType)
        {
            // The destination tests are plain equality checks with no logging, so an unknown value
            // simply gives false.
            return DestinationType.Twain == destinationType;
        }

        /// <summary>
        /// Returns true if the specified destination is a printer destination.
        /// </summary>
        /// <param name="destinationType">Destination to check.</param>
        public static bool IsPrinter(this DestinationType destinationType)
        {
            return DestinationType.Printer == destinationType;
        }

        /// <summary>
        /// Returns true if the specified destination is a file destination.
        /// </summary>
        /// <param name="destinationType">Destination to check.</param>
        public static bool IsFile(this DestinationType destinationType)
        {
            return DestinationType.File == destinationType;
        }

        /// <summary>
        /// True only for DestinationType.Email, following the same pattern as the tests above.
        /// </summary>
        public static bool IsEmail(this DestinationType destinationType)
        {
            return DestinationType.Email == destinationType;
        }

        /// <summary>
        /// Example of the fallback path: (BmpCompressionType)99 matches no case, so the method logs
        /// "Unknown compression (99)" and returns Uncompressed.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.File.BmpCompressionType ToTaskType(this BmpCompressionType compression)
        {
            switch (compression)
            {
                case BmpCompressionType.Uncompressed:
                    return TELSALIA.Logic.TaskWrapper.File.BmpCompressionType.Uncompressed;
                case BmpCompressionType.RunLengthEncoded:
                    return TELSALIA.Logic.TaskWrapper.File.BmpCompressionType.RunLengthEncoded;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown compression ({0})", compression));
                    return TELSALIA.Logic.TaskWrapper.File.BmpCompressionType.Uncompressed;
            }
        }

        /// <summary>
        /// The four orientations map by name; any other value is logged and becomes Deg0.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.File.CalsOrientationType ToTaskType(this CalsOrientationType orientation)
        {
            switch (orientation)
            {
                case CalsOrientationType.Deg0:
                    return TELSALIA.Logic.TaskWrapper.File.CalsOrientationType.Deg0;
                case CalsOrientationType.Deg90:
                    return TELSALIA.Logic.TaskWrapper.File.CalsOrientationType.Deg90;
                case CalsOrientationType.Deg180:
                    return TELSALIA.Logic.TaskWrapper.File.CalsOrientationType.Deg180;
                case CalsOrientationType.Deg270:
                    return TELSALIA.Logic.TaskWrapper.File.CalsOrientationType.Deg270;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown orientation ({0})", orientation));
                    return TELSALIA.Logic.TaskWrapper.File.CalsOrientationType.Deg0;
            }
        }

        /// <summary>
        /// The member names differ between the two enums: Type1 maps to SourceOnly, Type2 to Black
        /// and Type4 to Color. Any other value is logged and mapped to SourceOnly.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.File.CalsSubType ToTaskType(this CalsSubTypeType subType)
        {
            switch (subType)
            {
                case CalsSubTypeType.Type1:
                    return TELSALIA.Logic.TaskWrapper.File.CalsSubType.SourceOnly;
                case CalsSubTypeType.Type2:
                    return TELSALIA.Logic.TaskWrapper.File.CalsSubType.Black;
                case CalsSubTypeType.Type4:
                    return TELSALIA.Logic.TaskWrapper.File.CalsSubType.Color;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown sub type ({0})", subType));
                    return TELSALIA.Logic.TaskWrapper.File.CalsSubType.SourceOnly;
            }
        }

        /// <summary>
        /// The three colour TIFF compressions map by name; an unknown value is logged and treated
        /// as Uncompressed.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.File.TiffCompressionType ToTaskType(this TiffCompressionType compression)
        {
            switch (compression)
            {
                case TiffCompressionType.LZW:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.LZW;
                case TiffCompressionType.Packbit:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Packbit;
                case TiffCompressionType.Uncompressed:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Uncompressed;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown compression ({0})", compression));
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Uncompressed;
            }
        }

        /// <summary>
        /// The black-and-white TIFF values go to the same task TiffCompressionType as the colour
        /// overload, with Group3 and Group4 mapped to the FAX-suffixed members. There is no LZW
        /// case, so only these four values convert without logging.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.File.TiffCompressionType ToTaskType(this TiffBwCompressionType compression)
        {
            switch (compression)
            {
                case TiffBwCompressionType.Group3:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Group3FAX;
                case TiffBwCompressionType.Group4:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Group4FAX;
                case TiffBwCompressionType.Packbit:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Packbit;
                case TiffBwCompressionType.Uncompressed:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Uncompressed;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown compression ({0})", compression));
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Uncompressed;
            }
        }

        /// <summary>
        /// The four intents map by name; an unknown intent is logged and becomes PERCEPTUAL.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.Filter.IccRenderingIntentType ToTaskType(this IccRenderIntentType intent)
        {
            switch (intent)
            {
                case IccRenderIntentType.PERCEPTUAL:
                    return TELSALIA.Logic.TaskWrapper.Filter.IccRenderingIntentType.PERCEPTUAL;
                case IccRenderIntentType.SATURATION:
                    return TELSALIA.Logic.TaskWrapper.Filter.IccRenderingIntentType.SATURATION;
                case IccRenderIntentType.RELATIVE_COLORIMETRIC:
                    return TELSALIA.Logic.TaskWrapper.Filter.IccRenderingIntentType.RELATIVE_COLORIMETRIC;
                case IccRenderIntentType.ABSOLUTE_COLORIMETRIC:
                    return TELSALIA.Logic.TaskWrapper.Filter.IccRenderingIntentType.ABSOLUTE_COLORIMETRIC;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown rendering intent ({0})", intent));
                    return TELSALIA.Logic.TaskWrapper.Filter.IccRenderingIntentType.PERCEPTUAL;
            }
        }

        /// <summary>
        /// The three modes map by name; an unknown mode is logged and falls back to FixedRatio.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.File.Jpeg2000CompressionModeType ToTaskType(this Jpeg2000CompressionModeType compressionMode)
        {
            switch (compressionMode)
            {
                case Jpeg2000CompressionModeType.FixedRatio:
                    return TELSALIA.Logic.TaskWrapper.File.Jpeg2000CompressionModeType.FixedRatio;
                case Jpeg2000CompressionModeType.FixedFileSize:
                    return TELSALIA.Logic.TaskWrapper.File.Jpeg2000CompressionModeType.FixedFileSize;
                case Jpeg2000CompressionModeType.Lossless:
                    return TELSALIA.Logic.TaskWrapper.File.Jpeg2000CompressionModeType.Lossless;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown compression mode ({0})", compressionMode));
                    return TELSALIA.Logic.TaskWrapper.File.Jpeg2000CompressionModeType.FixedRatio;
            }
        }

        /// <summary>
        /// The DWF black-and-white compressions also go to the task TiffCompressionType. Unlike the
        /// TiffBwCompressionType overload, this one includes LZW, giving five mapped values.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.File.TiffCompressionType ToTaskType(this DwfBwCompressionType compression)
        {
            switch (compression)
            {
                case DwfBwCompressionType.Group3:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Group3FAX;
                case DwfBwCompressionType.Group4:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Group4FAX;
                case DwfBwCompressionType.LZW:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.LZW;
                case DwfBwCompressionType.Packbit:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Packbit;
                case DwfBwCompressionType.Uncompressed:
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Uncompressed;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown compression ({0})", compression));
                    return TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Uncompressed;
            }
        }

        /// <summary>
        /// BWANormal maps to BWA_NORMAL and BWAGrayscale to BWA_GS. The fallback is BWA_GS, so an
        /// unknown method gets the grayscale variant rather than the normal one.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.Filter.BwaVersion ToTaskType(this BwaMethodType bwaMethod)
        {
            switch (bwaMethod)
            {
                case BwaMethodType.BWANormal:
                    return TELSALIA.Logic.TaskWrapper.Filter.BwaVersion.BWA_NORMAL;
                case BwaMethodType.BWAGrayscale:
                    return TELSALIA.Logic.TaskWrapper.Filter.BwaVersion.BWA_GS;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown BWA method ({0})", bwaMethod));
                    return TELSALIA.Logic.TaskWrapper.Filter.BwaVersion.BWA_GS;
            }
        }

        /// <summary>
        /// Off and FloydSteinberg map by name; an unknown method is logged and becomes Off.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.Filter.BwErrorDiffusionType ToTaskType(this BwErrorDiffusionType errorFiffusion)
        {
            switch (errorFiffusion)
            {
                case BwErrorDiffusionType.Off:
                    return TELSALIA.Logic.TaskWrapper.Filter.BwErrorDiffusionType.Off;
                case BwErrorDiffusionType.FloydSteinberg:
                    return TELSALIA.Logic.TaskWrapper.Filter.BwErrorDiffusionType.FloydSteinberg;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown Error diffusion method ({0})", errorFiffusion));
                    return TELSALIA.Logic.TaskWrapper.Filter.BwErrorDiffusionType.Off;
            }
        }
    }
}
