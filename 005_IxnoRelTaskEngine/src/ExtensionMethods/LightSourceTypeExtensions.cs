/*
 * Translates the engine's LightSourceType into the scanner wrapper's light source enum, one case
 * for each of the four values.
 */
using LightSourceTypeScanner = TELSALIA.Logic.TaskWrapper.Scanner.LightSourceType;

namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class LightSourceTypeExtensions
    {
        public static LightSourceTypeScanner ToTaskType(this LightSourceType lightSource)
        {
            switch (lightSource)
            {
                case LightSourceType.Dual:
                    return LightSourceTypeScanner.DUAL;

                case LightSourceType.Bottom:
                    return LightSourceTypeScanner.BOTTOM;

                case LightSourceType.Top:
                    return LightSourceTypeScanner.TOP;

                case LightSourceType.None:
                    return LightSourceTypeScanner.NONE;

                // Any other value is logged and sent as DUAL, which is also the zero value of
                // LightSourceType.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown light source ({lightSource})");
                    return LightSourceTypeScanner.DUAL;
            }
        }
    }
}
