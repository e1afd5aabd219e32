/*
 * Tells the main viewer (0) apart from the logo viewer (1).
 */
namespace Nextimage.Helpers
{
    public enum ViewerTypes
    {
        ViewerMain = 0,
        ViewerLogo = 1,
    }
}
