namespace Nextimage.Remote.Commands
{
    using IxnoRel.StateMachine.ColorManagement;
    using IxnoRel.TaskEngine.Interfaces;

    /// <summary>
    /// Delete the profile with the given name.
    /// </summary>
    public class DeleteCLCProfileCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets the printer properties.
        /// </summary>
        public IPrinterPropertyInterface PrinterProperties
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a reference to the ColorManagement object.
        /// </summary>
        public GalretiaColorManagement ColorManagement { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteCLCProfileCommand"/> class.
        /// </summary>
        public DeleteCLCProfileCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Data is the profile name, which by convention is the media name.
            ColorManagement.Clc.DeleteProfile( Data, true);
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
