namespace JalreTix
{
    /// <summary>
    /// Consent levels for statistics: NotSet until the user chooses, then logging with submission,
    /// logging only, or nothing.
    /// </summary>
    public enum CusParticipation
    {
        NotSet,
        LogAndSubmit,
        LogOnly,
        NoLogging
    }
}
