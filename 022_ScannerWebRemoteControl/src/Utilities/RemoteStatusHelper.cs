/*
 * Asks the Nextimage program for its status over the pipe and deserializes the reply. It then
 * fills in the thumbnail list by scanning the folder the status names as its session.
 */
using System.Linq;
using INextimage.Status;
using INextimage.Pipes;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Utilities {
    public static class RemoteStatusHelper {
        public static RemoteStatus Receive(PipeCommandFactory factory) {
            RemoteStatus status = GetStatus(factory);
            // Thumbnails come from disk rather than the pipe reply, and any list in the reply is
            // replaced.
            status.Thumbnails.Items = ThumbnailHelper.EnumerateThumbnails(status.Thumbnails.Session).ToList();
            return status;
        }

        static RemoteStatus GetStatus(PipeCommandFactory factory) {
            PipeCommand cmd = factory.CreateAndExecuteRemoteCommand(CommandType.RemoteGetInfo);
            if (cmd.IsOk) {
                return SerializeHelper.Deserialize<RemoteStatus>(cmd.Result);
            }
            return default(RemoteStatus);
        }
    }
}
