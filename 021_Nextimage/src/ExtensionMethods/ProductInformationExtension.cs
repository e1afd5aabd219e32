/*
 * Maps each edition value to a display name taken from the program's resources, so the shown text
 * comes from the resource file rather than from the enum's member names.
 */
using IxnoRel.Features;

namespace Nextimage.ExtensionMethods
{
    /// <summary>
    /// Extensions to <see cref="ProductInformation.EditionEnum"/> to deduce its editions
    /// </summary>
    public static class ProductInformationExtension
    {
        /// <summary>
        /// Gets the name of edition of built program from <see cref="ProductInformation.EditionEnum"/>
        /// </summary>
        public static string GetName(this ProductInformation.EditionEnum edition)
        {
            switch (edition)
            {
            case ProductInformation.EditionEnum.None:        return Properties.Resources.EditionNone;
            case ProductInformation.EditionEnum.ScanArchive: return Properties.Resources.EditionScanArchive;
            case ProductInformation.EditionEnum.Repro:       return Properties.Resources.EditionRepro;
            // The ScanArchive-to-Repro upgrade has its own resource entry, separate from plain
            // Repro.
            case ProductInformation.EditionEnum.ScanArchive2ReproUpgrade: return Properties.Resources.EditionRepro_Upg;
            case ProductInformation.EditionEnum.Free:        return Properties.Resources.EditionFree;
            case ProductInformation.EditionEnum.Trial:       return Properties.Resources.EditionTrial;
            // Any value not listed above, including a number cast to the enum that matches no
            // member, falls back to the unknown-edition text, so an unexpected edition still
            // yields a name.
            default:                                         return Properties.Resources.EditionUnknown;
            }
        }
    }
}
