using INextimage.Pipes;
using ScannerWebRemoteControl.Database;

namespace ScannerWebRemoteControl.Utilities
{
    /// <summary>
    /// The media source as the program reports it: whether it picks the media itself (Auto), and
    /// which media and width it holds.
    /// </summary>
    public class MediaSource
    {
        public bool Auto { get; set; }
        public string Media { get; set; }
        public string Width { get; set; }

        /// <summary>
        /// Asks the program which media the stored source picks by itself (as MediaSourceController
        /// does); a media name in the answer means an automatic source, no answer leaves the stored
        /// media.
        /// </summary>
        public static MediaSource GetCurrentMediaSource(PipeCommandFactory factory, Settings settings)
        {
            var source = new MediaSource { Auto = false, Media = settings.Media };
            var cmd = factory.CreateAndExecuteCommand(CommandType.GetInputAutoMedia, "", settings);
            if (cmd.IsOk && !string.IsNullOrEmpty(cmd.Result))
            {
                source.Auto = true;
                source.Media = cmd.Result;
            }
            return source;
        }
    }
}
