/*
 * Turns an OriginalMoveType into its localized position-after-scan text.
 */
using Resource = ScannerWebRemoteControl.Properties.Resource;

namespace ScannerWebRemoteControl.ExtensionMethods
{
    public static class OriginalMoveTypeExtension
    {
        public static string AsText(this LanneVan.OriginalMoveType type)
        {
            // Every value other than EJECTFRONT, STRAIGHT included, falls back to the eject-back
            // text.
            string text = Resource.PositionAfterScanEjectBack;

            if (type == LanneVan.OriginalMoveType.EJECTFRONT)
            {
                text = Resource.PositionAfterScanEjectFront;
            }

            return text;
        }
    }
}
