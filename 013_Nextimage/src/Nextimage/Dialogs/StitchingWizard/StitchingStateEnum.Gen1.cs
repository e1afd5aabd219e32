/*
 * Ordered steps of a three-scan stitching flow: each scan has a waiting and a processing state,
 * followed by stitching and finished.
 */
namespace NEXTImage.Dialogs.StitchingWizard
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
        Finished,
    }
}
