namespace Nextimage.Remote.Commands
{
    using IxnoRel.Settings.Group;
    using IxnoRel.StateMachine.ColorManagement;

    /// <summary>
    /// Set the CLC Profile type for the current print job.
    /// </summary>
    public class SetClcProfileCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets the DestinationSettings object that holds the task information related to the Task and Color Management.
        /// </summary>
        public DestinationSettings DestinationSettings { get; set; }

        /// <summary>
        /// Gets or sets a reference to the ColorManagement object.
        /// </summary>
        public GalretiaColorManagement ColorManagement { get; set; }

        /// <summary>
        /// Gets or sets holds the printer settings used by the Print frame.
        /// </summary>
        public PrinterSettings PrinterSettings { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="SetClcProfileCommand"/> class.
        /// </summary>
        public SetClcProfileCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Data must be "True" or "False", in any case. Anything else makes bool.Parse throw.
            DestinationSettings.PrintColorManagementMode.Value = bool.Parse(Data) ? ColorManagementType.CLC : ColorManagementType.OFF;
            if (DestinationSettings.PrintColorManagementMode.Value == ColorManagementType.CLC)
            {
                // The profile is looked up by the localized media name. Profiles are named after
                // their media.
                string profile = PrinterSettings.MediaName.ValueLocalized;

                if (ColorManagement.Clc.GetProfileState(profile) == GalretiaColorManagementBase.ProfileStateType.NonExisting)
                {
                    CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, string.Format(Properties.Resources.CLCProfileMissingForMedia, profile));
                    // Result starts empty, so the controller receives ",True" here. The CLC mode
                    // stays set although no profile is assigned.
                    Result += "," + bool.TrueString;
                }
                else
                {
                    DestinationSettings.PrintCLCProfile.Value = profile;
                }
            }

            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
