/*
 * Counts how many load positions are set in a LoadPositionType combination.
 */
namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class LoadPositionTypeExtensions
    {
        public static int SetBitCount(this LoadPositionType positions)
        {
            int bits = (int)positions;
            int count = 0;

            while (bits != 0)
            {
                // Each pass clears the lowest set bit, so the loop runs once per set bit:
                // Left|Right (5) goes 5, 4, 0, giving 2.
                bits &= checked(bits - 1);
                count = checked(count + 1);
            }

            return count;
        }

    }
}
