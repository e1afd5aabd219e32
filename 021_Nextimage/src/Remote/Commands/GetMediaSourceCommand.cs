using IxnoRel.Settings.Group;

namespace Nextimage.Remote.Commands
{
    /// <summary>
    /// Get the current source selected in the Source control in task tab.
    /// </summary>
    public class GetMediaSourceCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets holds the printer settings used by the Print frame.
        /// </summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetMediaSourceCommand"/> class.
        /// </summary>
        public GetMediaSourceCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            Result = PrinterSettings.BidirMediaSourceName.ValueLocalized;
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
