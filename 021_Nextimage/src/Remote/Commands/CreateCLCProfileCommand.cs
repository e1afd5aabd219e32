namespace Nextimage.Remote.Commands
{
    using System.Threading.Tasks;
    using IxnoRel.StateMachine.ColorManagement;
    using static IxnoRel.Settings.TaskTab;
    using IxnoRel.TaskEngine;
    using IxnoRel.TaskEngine.Interfaces;

    /// <summary>
    /// Create a profile for either the current Paper Source or Paper Source selected by a printer-dll interface.
    /// </summary>
    public class CreateCLCProfileCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets the printer properties.
        /// </summary>
        public IPrinterPropertyInterface PrinterProperties
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a reference to the ColorManagement object.
        /// </summary>
        public GalretiaColorManagement ColorManagement { get; set; }

        /// <summary>
        /// Gets or sets a reference to the CLC Wizard.
        /// </summary>
        public GalretiaWizardCLC CLCWizard { get; set; }

        /// <summary>
        /// Gets or sets the main form.
        /// </summary>
        public NextimageForm MainForm { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCLCProfileCommand"/> class.
        /// </summary>
        public CreateCLCProfileCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // The literal "None" means delete the current media's profile instead of creating one.
            bool optionNone = Data == "None";
            // The profile is always named after the printer's current media.
            string profileName = PrinterProperties.MediaName;
            if (optionNone)
            {
                ColorManagement.Clc.DeleteProfile(profileName, true);
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
                return;
            }

            // On a system without colour support the command returns with the status it started
            // with.
            if (!CLCWizard.IsColorSystem)
            {
                return;
            }

            // Marks the wizard as remote-driven before it is configured and run.
            MainForm.Remote.IsRemotelyActivated = true;
            CLCWizard.Landscape = true;
            CLCWizard.MediaProfileName = profileName;
            // The wizard starts from full ink and neutral colour balance, 1.0 for each channel.
            CLCWizard.InkLevel = 100;
            CLCWizard.BalanceRed = 1.0;
            CLCWizard.BalanceGreen = 1.0;
            CLCWizard.BalanceBlue = 1.0;
            MainForm.Remote.IsRemotelyActivated = true;
            Task<TaskError> task = CLCWizard.ScanColorSheet();
            // Blocks until the colour sheet is scanned.
            task.Wait();
            var error = task.Result;

            if (!error.HasError)
            {
                CLCWizard.CreateProfile();
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
            }
            else
            {
                // On a scan error no profile is made, so one the media already has is kept. The
                // error text is returned.
                Result = error.Message;
            }
        }
    }
}
