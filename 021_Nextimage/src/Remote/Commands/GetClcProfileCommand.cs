namespace Nextimage.Remote.Commands
{
    using IxnoRel.Settings.Group;
    using IxnoRel.StateMachine.ColorManagement;

    /// <summary>
    /// Get the CLC Profile type for the current print job.
    /// </summary>
    public class GetClcProfileCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets the DestinationSettings object that holds the task information related to the Task and Color Management.
        /// </summary>
        public DestinationSettings DestinationSettings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetClcProfileCommand"/> class.
        /// </summary>
        public GetClcProfileCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Returns "True" or "False" in bool.ToString form.
            Result = (DestinationSettings.PrintColorManagementMode.Value == ColorManagementType.CLC).ToString();
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
