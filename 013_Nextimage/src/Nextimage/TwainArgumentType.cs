namespace Nextimage
{
    /// <summary>
    /// Argument type for Twain Commandline.
    /// </summary>
    internal enum TwainArgumentType
    {
        /// <summary>
        /// Off comes first and is the default value 0 when no twain argument is set.
        /// </summary>
        Off,

        Twain,

        Autoscan,

        UIOnly
    }
}
