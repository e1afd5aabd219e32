namespace Nextimage
{
    /// <summary>
    /// Exit codes that tell the program that started Nextimage why it closed.
    /// </summary>
    internal enum ExitCode
    {
        Update = 3,
        ResetKeyboardCulture = 8
    }
}
