namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Contains settings used by class library IxnoRel.StateMachine
    /// </summary>
    public static class IxnoRelSettings
    {
        /// <summary>
        /// Explicit static constructor keeps the type from being marked beforefieldinit, so
        /// ApplicationName stays null until a caller sets it.
        /// </summary>
        static IxnoRelSettings()
        {
        }

        /// <summary>
        /// Gets or sets the name of the calling application.
        /// </summary>
        public static string ApplicationName { get; set; }
    }
}
