namespace Nextimage.Remote.Commands
{
    using IxnoRel.Settings.Group;
    using IxnoRel.StateMachine.State;

    /// <summary>
    /// Get the file name of the current file to be printed.
    /// </summary>
    public class GetImageCommand : RemoteCommand
    {
        /// <summary>Gets or sets the DestinationSettings object that holds all the destination-related input used for building resulting file names and paths.</summary>
        /// <value>The destination settings.</value>
        public DestinationSettings DestinationSettings { get; set; }
        

        /// <summary>
        /// Initializes a new instance of the <see cref="GetImageCommand" /> class.
        /// </summary>
        public GetImageCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Without destination settings no name can be built, so the command fails instead of
            // throwing.
            if (DestinationSettings == null)
            {
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.ActionFailed;
                return;
            }

            // Asks for the name of one file only. Only the first entry is used.
            var files = FilenameHandler.CreateFinalFilenames(DestinationSettings, false, 1);

            if (files == null || files.Count <= 0)
            {
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.ActionFailed;
                return;
            }

            string filename = files[0];

            // Both separators are accepted. With no separator, index is -1 and the whole string is
            // kept, for example "C:\out\img001.tif" becomes "img001.tif".
            int index = filename.LastIndexOfAny(new[] { '/', '\\' });

            Result = filename.Substring(index + 1);
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
