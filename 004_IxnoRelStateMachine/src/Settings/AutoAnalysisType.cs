namespace IxnoRel.StateMachine.Settings
{
    /// <summary>
    /// Specifies the analysis types that can be used during a scan.
    /// </summary>
    public enum AutoAnalysisType
    {
        /// <summary>
        /// A tuple of color values that is assigned to 7 major colors.
        /// </summary>
        Palette,

        /// <summary>
        /// A white point used in color correction operation.
        /// </summary>
        WhitePoint,

        /// <summary>
        /// A black point used in color correction operation.
        /// </summary>
        BlackPoint,

        /// <summary>
        /// A gray balance used in color correction operation.
        /// </summary>
        GrayBalance,

        /// <summary>
        /// An alignment matrix used to correct misalignments.
        /// </summary>
        Alignment,

        /// <summary>
        /// A black&amp;white point used in monochrome conversion operation.
        /// </summary>
        BwPoint,

        /// <summary>
        /// A black&amp;white level used in monochrome conversion operation.
        /// </summary>
        BwLevel,

        /// <summary>
        /// An array containing number of pixels per intensity range used in 
        /// color correction operation.
        /// </summary>
        Histogram
    }
}
