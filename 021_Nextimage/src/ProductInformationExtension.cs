/*
 * Maps each product edition value to a localized display string from the application's resources,
 * so the edition can be shown in the current culture.
 */
using IxnoRel.Features;

namespace Nextimage 
{
    public static class ProductInformationExtension
    {
        /// <summary>
        /// Gets the name for this Edition.
        /// </summary>
        /// <param name="edition">The edition to get the name for.</param>
        /// <returns>Name for this edition using current culture.</returns>
        public static string GetName(this ProductInformation.EditionEnum edition)
        {
            switch (edition)
            {
                case ProductInformation.EditionEnum.None:
                    return Properties.Resources.EditionNone;
                case ProductInformation.EditionEnum.ScanArchive:
                    return Properties.Resources.EditionScanArchive;
                case ProductInformation.EditionEnum.Repro:
                    return Properties.Resources.EditionRepro;
                // RetroFit is shown with the EditionRepro_Upg resource string, not a resource
                // named after RetroFit.
                case ProductInformation.EditionEnum.RetroFit:
                    return Properties.Resources.EditionRepro_Upg;
                case ProductInformation.EditionEnum.Embedded:
                    return Properties.Resources.EditionEmbedded;
                case ProductInformation.EditionEnum.Free:
                    return Properties.Resources.EditionFree;
                case ProductInformation.EditionEnum.Trial:
                    return Properties.Resources.EditionTrial;
                // Any value not listed above, such as an integer cast to the enum, gets the
                // EditionUnknown string instead of throwing.
                default:
                    return Properties.Resources.EditionUnknown;
            }
        }
    }
}
