using System.Linq;
using IxnoRel.Settings.Group;

namespace Nextimage.Remote.Commands
{
    /// <summary>
    /// Returns the names of the printer's media sources, in the order that the media and width
    /// lists follow.
    /// </summary>
    public class GetMediaSourceNamesCommand : RemoteListCommand
    {
        /// <summary>
        /// Gets or sets holds the printer settings used by the Print frame.
        /// </summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetMediaSourceNamesCommand"/> class.
        /// </summary>
        public GetMediaSourceNamesCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            Result = PrinterSettings.BidirMediaSourceName.ValidEnumStrings.ToList();
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
