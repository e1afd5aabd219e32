using IxnoRel.TaskEngine.Interfaces;

namespace Nextimage.Remote.Commands
{
    /// <summary>
    /// Get the Paper Sources of the current printer.
    /// </summary>
    public class GetMediaListCommand : RemoteListCommand
    {
        /// <summary>
        /// Gets or sets the printer properties.
        /// </summary>
        public IPrinterPropertyInterface PrinterProperties
        {
            get; set;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GetMediaListCommand"/> class.
        /// </summary>
        public GetMediaListCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        
        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Returns the printer's valid media names in the UI language, the form that
            // SetMediaCommand expects.
            Result = PrinterProperties.ValidMediaNames.Localized;
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
