/*
 * Lists the ways a histogram can be scaled.
 */
namespace Galretia.SetupPanel.ExtensionMethods
{
    public enum EHistogramScaleMethod
    {
        AutoScaling,
        Fit,
        FitSkipEnds,
        Percentage
    }
}
