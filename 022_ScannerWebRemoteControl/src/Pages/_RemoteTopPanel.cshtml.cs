/*
 * Works out whether, and as what, the top panel's cancel control should act, from the scanner's
 * task, state and modes in RemoteStatus.
 */
using INextimage.Status;

namespace ScannerWebRemoteControl.Pages
{
    public class _RemoteTopPanelModel
    {
        /// <summary>
        /// Result of GetCancelState: Off when nothing is cancellable, otherwise whether the job
        /// counts as a scan or a print.
        /// </summary>
        public enum CancelStateType
        {
            Off,
            Scan,
            Print
        }

        // The state of the remote scanner application.
        public RemoteStatus Status { get; set; }
        public CancelStateType GetCancelState()
        {
            switch (Status.Control.Task)
            {
                case ControlStatus.TaskType.Scan:
                    // In scan mode any state other than Passive can be cancelled as a scan.
                    switch (Status.Control.State)
                    {
                        case ControlStatus.StateType.Passive:
                            return CancelStateType.Off;
                        default:
                            return CancelStateType.Scan;
                    }
                // In the Copy task, Importing counts as a scan, and any state other than Importing
                // or Exporting is Off.
                case ControlStatus.TaskType.Copy:
                    switch (Status.Control.State)
                    {
                        case ControlStatus.StateType.Importing:
                            return CancelStateType.Scan;
                        case ControlStatus.StateType.Exporting:
                            // Exporting counts as Print in preview mode, or in set mode with an
                            // empty Thumbnails.Session. For example, set mode on, preview off and
                            // Session "" gives Print; the same with a non-empty Session gives
                            // Scan.
                            if (Status.Control.PreviewMode || (Status.Control.SetMode && string.IsNullOrEmpty(Status.Thumbnails.Session)))
                            {
                                return CancelStateType.Print;
                            }
                            else
                            {
                                return CancelStateType.Scan;
                            }
                        default:
                            return CancelStateType.Off;
                    }
            }
            return CancelStateType.Off;
        }

        public static string Controller = "_RemoteTopPanel";
    }
}
