namespace NEXTImage
{
    /// <summary>
    /// Parameters which can be passed to the application when
    /// launching it via command line arguments or by any other way
    /// </summary>
    enum TwainArgument
    {
        /// <summary>
        /// First member, so it has value 0 and is the default for an unset TwainArgument.
        /// </summary>
        Off,
        /// <summary>
        /// Launches twain acquisition
        /// </summary>
        Twain,
        /// <summary>
        /// Launches acquisition with autoscan, without user interface
        /// </summary>
        Autoscan,
        /// <summary>
        /// Launches twain only - e.g. without SuccessOrFailureForm
        /// </summary>
        UIOnly
        
    }
}
