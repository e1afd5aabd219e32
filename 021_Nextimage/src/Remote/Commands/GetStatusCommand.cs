/*
 * Answers a remote status query from up to three sources, tried in order. First comes a pending
 * message from the remote status controller, then the same message reported as Info, and last a
 * word for the state machine's current scan state. Each step returns true once it has claimed the
 * reply, which stops the chain.
 */
using IxroRo;
using IxroRo.Interfaces;
using IxroRo.Helpers;
using IxnoRel.StateMachine;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetStatusCommand : RemoteCommand
    {
        #region Public Properties

        public NextimageForm MainForm { get; set; }

        public StateMachine StateMachine { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetStatusCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            if (GetWebserviceStatus()) return;
            if (GetStatusMessage()) return;
            GetStateMachineStatus();
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Converts the controller's status type to a pipe status. It claims the reply when the
        /// text is non-empty or the status maps to Error. A null status leaves Result and
        /// CommandStatus untouched.
        /// </summary>
        internal bool GetWebserviceStatus()
        {
            StatusMessage status = MainForm.Remote.StatusController.GetStatus();
            if (status == null) return false;
            Result = status.AsText();
            CommandStatus = StatusTypeConverter.AsPipeCommandStatusType(status.Status);
            // When this returns false, Result and CommandStatus may still have been assigned here.
            // The later steps either overwrite them or leave them in place.
            return !string.IsNullOrEmpty(Result) || CommandStatus == PipeCommandStatusType.Error;
        }

        /// <summary>
        /// Reached only when the first step did not claim the reply. It fetches the status again
        /// and reports any status other than None as Info.
        /// </summary>
        internal bool GetStatusMessage()
        {
            StatusMessage status = MainForm.Remote.StatusController.GetStatus();
            if (status == null || status.Status == StatusType.None) return false;
            Result = status.AsText();
            CommandStatus = PipeCommandStatusType.Info;
            return true;
        }

        /// <summary>
        /// Any state outside the listed cases returns false without touching Result. In that case,
        /// whatever the earlier steps left behind becomes the reply.
        /// </summary>
        internal bool GetStateMachineStatus()
        {
            switch (StateMachine.CurrentState)
            {
                case StateMachine.StateType.EmptyScan:
                    Result = "ScanEmpty";
                    CommandStatus = PipeCommandStatusType.Ok;
                    break;
                case StateMachine.StateType.ImportingScan:
                case StateMachine.StateType.AnalysingScan:
                case StateMachine.StateType.ExportingScan:
                    Result = "Scanning";
                    CommandStatus = PipeCommandStatusType.Ok;
                    break;
                case StateMachine.StateType.EditScan:
                    Result = "ScanDone";
                    CommandStatus = PipeCommandStatusType.Ok;
                    break;
                case StateMachine.StateType.PreviewingScan:
                    Result = "ScanPreview";
                    CommandStatus = PipeCommandStatusType.Ok;
                    break;
                default:
                    return false;
            }
            return true;
        }

        #endregion Internal Methods
    }
}
