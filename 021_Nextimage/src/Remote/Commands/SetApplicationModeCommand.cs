namespace Nextimage.Remote.Commands
{
    using IxnoRel.Settings.Group;
    using IxnoRel.StateMachine.ColorManagement;
    using static IxnoRel.Settings.TaskTab;
    using IxnoRel.TaskEngine.Interfaces;

    /// <summary>
    /// Set the application mode (copy or scan).
    /// </summary>
    public class SetApplicationModeCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets the main form.
        /// </summary>
        public NextimageForm MainForm { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetApplicationModeCommand"/> class.
        /// </summary>
        public SetApplicationModeCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Data must be exactly "Copy" or "Scan", case-sensitive. Any other value leaves the
            // mode as it is but still reports Ok.
            if (Data == "Copy")
            {
                MainForm.SetMode(Visible.Copy);           
            }
            if (Data == "Scan")
            {
                MainForm.SetMode(Visible.Scan);
            }
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
