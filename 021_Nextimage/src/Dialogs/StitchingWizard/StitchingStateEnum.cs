/*
 * Stitching wizard steps in order: three scans, each waiting then processing, then stitching and
 * finished.
 */
namespace Nextimage.Dialogs.StitchingWizard
{
    public enum StitchingStateEnum
    {
        BeforeFirstScan,
        ProcessingFirstScan,
        BeforeSecondScan,
        ProcessingSecondScan,
        BeforeThirdScan,
        ProcessingThirdScan,
        ProcessingStitching,
        Finished
    }
}
