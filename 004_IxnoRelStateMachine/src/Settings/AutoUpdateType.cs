namespace IxnoRel.StateMachine.Settings
{
    /// <summary>
    /// Specifies the automatic update types that can be used with multiple analysis operations.
    /// </summary>
    public enum AutoUpdateType
    {
        /// <summary>
        /// Updates all analysis types at once.
        /// </summary>
        Global,

        /// <summary>
        /// Updates histogram only.
        /// </summary>
        Histogram,

        /// <summary>
        /// Updates a black&amp;white point.
        /// </summary>
        BwPoint, 

        /// <summary>
        /// Updates black&amp;white level.
        /// </summary>
        BwLevel,

        /// <summary>
        /// Updates the alignment matrix.
        /// </summary>
        AutoAlign, 

        /// <summary>
        /// Updates detector setup by automatically detecting document size and skew angle (origin depends on the settings).
        /// </summary>
        AutoSize,

        /// <summary>
        /// Updates the detection color collection.
        /// </summary>
        AutoPalette
    }
}
