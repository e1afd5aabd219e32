using IxroRo;
using IxroRo.Interfaces;
using static IxnoRel.Settings.TaskTab;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class SetStatusCommand : RemoteCommand
    {
        #region Public Properties

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SetStatusCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            // data might be an invalid enum value at this position
            PipeCommandStatusType status;
            // A failed parse leaves status at the enum's default value.
            System.Enum.TryParse(Data, true, out status);
            // remove a potential old status in case of the use has resolved the status type via the user interface
            StatusMessage message = MainForm.Remote.StatusController.GetStatus();
            // Only Ok clears the current status; any other value leaves it in place and only
            // reports.
            if (status == PipeCommandStatusType.Ok)
            {
                MainForm.Remote.StatusController.LeaveStatus(message);
            }
            // check if the status is set as expected
            message = MainForm.Remote.StatusController.GetStatus();
            // Ok only when no status type and no description remain; otherwise Warning.
            CommandStatus = (message.Status == StatusType.None && string.IsNullOrEmpty(message.Description)) ? PipeCommandStatusType.Ok : PipeCommandStatusType.Warning;
        }

        #endregion Public Methods
    }
}
