namespace Nextimage.Remote.Commands
{
    using IxnoRel.Settings.Group;

    /// <summary>
    /// Get the Paper Source of the current print job.
    /// </summary>
    public class GetMediaCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets holds the printer settings used by the Print frame.
        /// </summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetMediaCommand"/> class.
        /// </summary>
        public GetMediaCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Returns the localized media name, the form that SetMediaCommand accepts.
            Result = PrinterSettings.MediaName.ValueLocalized;
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
