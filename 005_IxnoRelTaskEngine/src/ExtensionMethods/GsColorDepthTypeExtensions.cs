/*
 * Converts the image-transfer wrapper's color depth enum into the engine's ScanModeType and into
 * localized labels. The mode mapping drops bit depth: 8- and 16-bit gray both become GRAYTONE, and
 * 24- and 48-bit color both become COLOR24BIT, while the labels keep all six depths apart.
 */
using GsColorDepthType = TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType;

namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class GsColorDepthTypeExtensions
    {
        public static ScanModeType ToLogicType(this GsColorDepthType colorDepth)
        {
            switch (colorDepth)
            {
                case GsColorDepthType.COLORDEPTH_BLACKANDWHITE:
                    return ScanModeType.BWTHRESHOLD;

                // Example: COLORDEPTH_GRAY16 gives GRAYTONE, and ScanModeTypeExtensions.ToTaskType
                // turns that into COLORDEPTH_GRAY8, so the 16-bit depth is lost on a round trip.
                case GsColorDepthType.COLORDEPTH_GRAY8:
                case GsColorDepthType.COLORDEPTH_GRAY16:
                    return ScanModeType.GRAYTONE;

                case GsColorDepthType.COLORDEPTH_COLOR24:
                case GsColorDepthType.COLORDEPTH_COLOR48:
                    return ScanModeType.COLOR24BIT;

                case GsColorDepthType.COLORDEPTH_COLORINDEXED8:
                    return ScanModeType.COLORINDEXED;

                // An unknown depth is logged and treated as grayscale.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown color depth ({colorDepth})");
                    return ScanModeType.GRAYTONE;
            }
        }

        public static string ToLocalizedString(this GsColorDepthType colorDepth)
        {
            switch (colorDepth)
            {
                case GsColorDepthType.COLORDEPTH_BLACKANDWHITE:
                    return Properties.Resource.ScanModeType_BwThreshold;
                case GsColorDepthType.COLORDEPTH_GRAY8:
                    return Properties.Resource.ScanModeType_Grayscale;
                case GsColorDepthType.COLORDEPTH_COLOR24:
                    return Properties.Resource.ScanModeType_Color;
                case GsColorDepthType.COLORDEPTH_COLORINDEXED8:
                    return Properties.Resource.ScanModeType_IndexedColor;
                case GsColorDepthType.COLORDEPTH_GRAY16:
                    return Properties.Resource.ScanModeType_Gray16;
                case GsColorDepthType.COLORDEPTH_COLOR48:
                    return Properties.Resource.ScanModeType_Color16;
                // An unknown depth is logged and shown with the color label, unlike ToLogicType,
                // which falls back to grayscale.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Invalid scan mode ({colorDepth}).");
                    return Properties.Resource.ScanModeType_Color;
            }
        }
    }
}
