/*
 * Extension methods on ScanModeType that give a color test, a mode property name, a localized
 * label, a short color-depth token and the image-transfer wrapper's color depth. Each method
 * switches over the five modes. Any other value is logged and gets a fixed answer, which is
 * grayscale for the name, label and wrapper depth, "Color" for the token and false for the color
 * test.
 */
using ScanModeTypeImageTransfer = TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType;
using System.Globalization;

namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class ScanModeTypeExtensions
    {
        public static bool IsColor(this ScanModeType scanMode)
        {
            // COLORINDEXED counts as color even though it is stored as 8-bit indexed data.
            switch (scanMode)
            {
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.GRAYTONE:
                case ScanModeType.BWADAPTIVE:
                    return false;

                case ScanModeType.COLORINDEXED:
                case ScanModeType.COLOR24BIT:
                    return true;

                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown scan mode ({scanMode})");
                    return false;
            }
        }

        public static string ToModeString(this ScanModeType mode)
        {
            switch (mode)
            {
                case ScanModeType.BWTHRESHOLD:
                    return "ModeBWThreshold";

                case ScanModeType.BWADAPTIVE:
                    return "ModeBWAdaptive";

                case ScanModeType.COLOR24BIT:
                    return "ModeRGB24bit";

                case ScanModeType.COLORINDEXED:
                    return "ModeRGB8bitIndexed";

                case ScanModeType.GRAYTONE:
                    return "ModeGraytone";

                default:
                    // The log text uses the invariant culture so it is the same on every locale.
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid scan mode {0}.", mode));
                    return "ModeGraytone";
            }
        }

        public static string ToLocalizedString(this ScanModeType mode)
        {
            switch (mode)
            {
                case ScanModeType.BWTHRESHOLD:
                    return Properties.Resource.ScanModeType_BwThreshold;

                case ScanModeType.BWADAPTIVE:
                    return Properties.Resource.ScanModeType_BwAdaptive;

                case ScanModeType.COLOR24BIT:
                    return Properties.Resource.ScanModeType_Color;

                case ScanModeType.COLORINDEXED:
                    return Properties.Resource.ScanModeType_IndexedColor;

                case ScanModeType.GRAYTONE:
                    return Properties.Resource.ScanModeType_Grayscale;

                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Invalid scan mode ({mode}).");
                    return Properties.Resource.ScanModeType_Grayscale;
            }
        }

        public static string ToColorDepth(this ScanModeType mode)
        {
            // Both black-and-white modes share "B/W", so the token cannot be reversed exactly:
            // StringExtensions.ToScanMode reads "B/W" as BWTHRESHOLD, losing BWADAPTIVE.
            switch (mode)
            {
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.BWADAPTIVE:
                    return "B/W";

                case ScanModeType.GRAYTONE:
                    return "Gray";

                case ScanModeType.COLOR24BIT:
                    return "Color";

                case ScanModeType.COLORINDEXED:
                    return "8bitIdx";

                // The fallback "Color" is read back by ToScanMode as COLOR24BIT.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Illegal SCANMODE ({mode})");
                    return "Color";
            }
        }

        public static ScanModeTypeImageTransfer ToTaskType(this ScanModeType scanMode)
        {
            // Both black-and-white modes become one wrapper value, and
            // GsColorDepthTypeExtensions.ToLogicType maps that back to BWTHRESHOLD, so adaptive
            // mode does not survive a round trip.
            switch (scanMode)
            {
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.BWADAPTIVE:
                    return ScanModeTypeImageTransfer.COLORDEPTH_BLACKANDWHITE;

                case ScanModeType.GRAYTONE:
                    return ScanModeTypeImageTransfer.COLORDEPTH_GRAY8;

                case ScanModeType.COLOR24BIT:
                    return ScanModeTypeImageTransfer.COLORDEPTH_COLOR24;

                case ScanModeType.COLORINDEXED:
                    return ScanModeTypeImageTransfer.COLORDEPTH_COLORINDEXED8;

                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown scan mode ({scanMode})");
                    return ScanModeTypeImageTransfer.COLORDEPTH_GRAY8;
            }
        }
    }
}
