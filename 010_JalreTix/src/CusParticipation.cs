namespace JalreTix
{
    /// <summary>
    /// Consent levels for statistics: Undecided until the user chooses, then logging with submission
    /// (Enabled), logging only, or nothing (Disabled).
    /// </summary>
    public enum CusParticipation
    {
        Undecided,
        Enabled,
        LogOnly,
        Disabled
    }
}
