namespace Nextimage.Remote.Commands
{
    using IxnoRel.Settings.Group;
    using IxnoRel.StateMachine.State;

    /// <summary>
    /// Get the file path of the current file to be printed.
    /// </summary>
    public class GetImagePathCommand : RemoteCommand
    {
        /// <summary>Gets or sets the DestinationSettings object that holds all the destination-related input used for building resulting file names and paths.</summary>
        /// <value>The destination settings.</value>
        public DestinationSettings DestinationSettings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetImagePathCommand" /> class.
        /// </summary>
        public GetImagePathCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Without destination settings no path can be built, so the command fails instead of
            // throwing.
            if (DestinationSettings == null)
            {
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.ActionFailed;
                return;
            }

            // Builds the same single final name as GetImageCommand but returns it with the
            // directory part kept.
            var files = FilenameHandler.CreateFinalFilenames(DestinationSettings, false, 1);

            if (files == null || files.Count <= 0)
            {
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.ActionFailed;
                return;
            }

            // Only the first of the generated names is returned.
            Result = files[0];
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
