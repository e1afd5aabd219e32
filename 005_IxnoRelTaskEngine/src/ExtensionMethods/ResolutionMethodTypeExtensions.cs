/*
 * Turns a ResolutionMethodType into a property name string and into the scanner wrapper's
 * resolution enum. Both methods switch over ANTIALIASING, NORMAL and TURBO, and any other value is
 * logged and treated as NORMAL.
 */
using System.Globalization;
using ResolutionTypeScanner = TELSALIA.Logic.TaskWrapper.Scanner.ResolutionMethodType;

namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class ResolutionMethodTypeExtensions
    {
        /// <summary>
        /// Each name is "DPIMode" followed by the method in title case, e.g. TURBO gives
        /// "DPIModeTurbo".
        /// </summary>
        public static string ToPropertyName(this ResolutionMethodType method)
        {
            switch (method)
            {
                case ResolutionMethodType.ANTIALIASING:
                    return "DPIModeAntialiasing";

                case ResolutionMethodType.NORMAL:
                    return "DPIModeNormal";

                case ResolutionMethodType.TURBO:
                    return "DPIModeTurbo";

                default:
                    // The log text is formatted with the invariant culture, so it reads the same
                    // on every locale.
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid resolution method {0}.", method));
                    return "DPIModeNormal";
            }
        }

        public static ResolutionTypeScanner ToTaskType(this ResolutionMethodType resolutionMethod)
        {
            switch (resolutionMethod)
            {
                case ResolutionMethodType.NORMAL:
                    return ResolutionTypeScanner.NORMAL;

                case ResolutionMethodType.TURBO:
                    return ResolutionTypeScanner.TURBO;

                case ResolutionMethodType.ANTIALIASING:
                    return ResolutionTypeScanner.ANTIALIASING;

                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown resolution method ({resolutionMethod})");
                    return ResolutionTypeScanner.NORMAL;
            }
        }
    }
}
