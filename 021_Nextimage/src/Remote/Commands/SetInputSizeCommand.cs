namespace Nextimage.Remote.Commands
{
    using IxnoRel.Primitives;
    using IxnoRel.StateMachine;
    using static IxnoRel.Settings.TaskTab;

    /// <summary>
    /// Set the current Input size.
    /// </summary>
    public class SetInputSizeCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets the main form.
        /// </summary>
        public NextimageForm MainForm { get; set; }

        /// <summary>
        /// Gets or sets the scan operations.
        /// </summary>
        public GalretiaScanOperations ScanOperations { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetInputSizeCommand"/> class.
        /// </summary>
        public SetInputSizeCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Switches to copy mode before changing the input size.
            MainForm.SetMode(Visible.Copy);

            // Data is compared with the localized "Auto" text, so the controller must send it in
            // the UI language. Any other text is taken as a paper format name.
            if (Data == Galretia.SetupPanel.Properties.Resources.Auto)
            {
                // Both the size policy and the stored setting are updated, so that the two agree.
                ScanOperations.SizePolicyScan.ChangeInputSizeMethod(SizeMethodType.AUTOSIZE);
                ScanOperations.OriginalSettingsScan.SizeMethod.Value = SizeMethodType.AUTOSIZE;
            }
            else
            {
                // The format is set before switching to fixed size, so the switch uses the new
                // format.
                ScanOperations.SizePolicyScan.ChangeInputPaperFormat(Data);
                ScanOperations.SizePolicyScan.ChangeInputSizeMethod(SizeMethodType.FIXEDSIZE);
                ScanOperations.OriginalSettingsScan.SizeMethod.Value = SizeMethodType.FIXEDSIZE;
            }
            // Data is echoed back as given. Whether the format was accepted is not checked.
            Result = Data;
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
