using IxnoRel.Settings.Group;

namespace Nextimage.Remote.Commands
{
    /// <summary>
    /// Get the medias for each media source with names specified, by the
    /// BidirMediaSourceNamesCommand, using the key-value pair. A '-' represents an empty media.
    /// </summary>
    public class GetMediaSourceMediasCommand : RemoteListCommand
    {
        /// <summary>
        /// Gets or sets holds the printer settings used by the Print frame.
        /// </summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetMediaSourceMediasCommand"/> class.
        /// </summary>
        public GetMediaSourceMediasCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Returns the media for each source in the same order as the source names. A '-' marks
            // a source with no media.
            Result = PrinterSettings.BidirMediaSourcesMedia;
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
