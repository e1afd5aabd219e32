namespace IxroRo.Interfaces
{
    /// <summary>
    /// Kind of an application status reported to the remote control. Hourglass is a busy state
    /// that carries no message.
    /// </summary>
    public enum StatusType
    {
        None,
        Ok,
        Info,
        Hourglass,
        NonCritical,
        Warning,
        Error
    }
}
