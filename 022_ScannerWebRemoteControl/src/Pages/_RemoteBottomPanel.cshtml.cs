using INextimage.Status;

namespace ScannerWebRemoteControl.Pages
{
    /// <summary>
    /// Carries the session and station status to the bottom panel partial.
    /// </summary>
    public class _RemoteBottomPanelModel
    {
        // The session data.
        public SessionData Session { get; set; }
        // The state of the remote scanner application.
        public RemoteStatus Status { get; set; }

        public static string Controller = "_RemoteBottomPanel";
    }
}
