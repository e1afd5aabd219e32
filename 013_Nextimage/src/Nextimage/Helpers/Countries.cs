using System.Globalization;
using System.Linq;

namespace Nextimage.Helpers
{
    /// <summary>
    /// Country names for the registration page of the activation wizard.
    /// </summary>
    internal static class Countries
    {
        /// <summary>
        /// English names of the countries the framework knows, sorted and each named once.
        /// </summary>
        public static string[] GetCountries()
        {
            return CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(culture => new RegionInfo(culture.Name).EnglishName)
                .Distinct()
                .OrderBy(name => name)
                .ToArray();
        }
    }
}
