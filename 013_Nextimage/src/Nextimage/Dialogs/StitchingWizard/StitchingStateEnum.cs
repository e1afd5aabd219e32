namespace Nextimage.Dialogs.StitchingWizard
{
    /// <summary>
    /// Defines state of a stitching.
    /// </summary>
    public enum StitchingStateEnum
    {
        /// <summary>
        /// The members follow the wizard order: three scans, each waiting and then processing, then
        /// stitching, then finished.
        /// </summary>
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
