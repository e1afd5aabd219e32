using INextimage.Status;

namespace ScannerWebRemoteControl.Pages
{
    /// <summary>
    /// Carries the session and station status to the right panel partial.
    /// </summary>
    public class _RemoteRightPanelModel
    {
        // The state of the remote scanner application.
        public RemoteStatus Status { get; set; }
        // The session data.
        public SessionData Session { get; set; }

        public static string Controller = "_RemoteRightPanel";
    }
}
