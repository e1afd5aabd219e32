namespace NEXTImage.Helpers
{
    /// <summary>
    /// All the properties available for interaction between user and Scanner Feature
    /// </summary>
    public enum StateMode
    {
        /// <summary>
        /// Numbering starts at 1, so default(StateMode), which is 0, names no mode.
        /// </summary>
        ModeScan = 1,
        ModeCopy = 2,
        ModeFile = 3,
    }
}
