/*
 * Maps the engine's alignment method flags to the scanner wrapper's alignment method enum, one
 * named value at a time.
 */
using AlignmentMethodTypeScanner = TELSALIA.Logic.TaskWrapper.Scanner.AlignmentMethodType;

namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class AlignmentMethodTypeExtensions
    {
        public static AlignmentMethodTypeScanner ToTaskType(this AlignmentMethodType alignmentMethod)
        {
            switch (alignmentMethod)
            {
                case AlignmentMethodType.Default:
                    return AlignmentMethodTypeScanner.DEFAULT;

                case AlignmentMethodType.v1:
                    return AlignmentMethodTypeScanner.VERSION1;

                case AlignmentMethodType.v2:
                    return AlignmentMethodTypeScanner.VERSION2;

                // A combination such as v1|v2 (value 3) matches no single case, so it is logged as
                // an error and then jumps to the v2 case, giving VERSION2.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown alignment method ({alignmentMethod})");
                    goto case AlignmentMethodType.v2;
            }
        }
    }
}
