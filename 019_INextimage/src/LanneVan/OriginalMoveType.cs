/*
 * Enumerates three move kinds with fixed integer values zero through two.
 */
namespace LanneVan
{
    public enum OriginalMoveType
    {
        EJECTFRONT = 0,
        EJECTBACK = 1,
        STRAIGHT = 2,
    }
}
