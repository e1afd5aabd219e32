using INextimage.Status;

namespace ScannerWebRemoteControl.Pages
{
    /// <summary>
    /// Carries the session and station status to the message panel partial.
    /// </summary>
    public class _RemoteMessagePanelModel
    {
        // The state of the remote scanner application.
        public RemoteStatus Status { get; set; }
        // The session data.
        public SessionData Session { get; set; }

        public static string Controller = "_RemoteMessagePanel";
    }
}
