/*
 * Picks which thumbnail the left panel shows from the remote status and the session's selected
 * index.
 */
using INextimage.Status;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
    public class _RemoteLeftPanelModel
    {
        // The session data.
        public SessionData Session { get; set; }
        // The state of the remote scanner application.
        public RemoteStatus Status { get; set; }
        // Get the selected thumbnail.
        public ThumbnailInfo GetSelectedThumbnail()
        {
            int selectedImageIndex = Session.GetIndex(Status.Thumbnails.Items.Count);
            switch (Status.Control.Task)
            {
                case ControlStatus.TaskType.Scan:
                    return Status.Thumbnails.Items[selectedImageIndex];
                case ControlStatus.TaskType.Copy:
                    // In the Copy task the selection only counts in set mode; otherwise the first
                    // thumbnail is shown, whatever index the session holds.
                    if (Status.Control.SetMode)
                    {
                        return Status.Thumbnails.Items[selectedImageIndex];
                    }
                    else
                    {
                        return Status.Thumbnails.Items[0];
                    }
            }
            // Any task other than Scan or Copy returns the default value of ThumbnailInfo rather
            // than an item.
            return default(ThumbnailInfo);
        }

        public static string Controller = "_RemoteLeftPanel";
    }
}
