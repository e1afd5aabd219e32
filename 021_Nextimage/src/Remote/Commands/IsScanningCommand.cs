/*
 * Answers a remote query with a word describing the scan state machine's current state. It uses
 * the same state-to-word mapping as the last step of GetStatusCommand.
 */
using IxnoRel.StateMachine;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class IsScanningCommand : RemoteCommand
    {
        #region Public Properties

        public StateMachine StateMachine { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public IsScanningCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // States not listed leave Result as it was. For example, an idle state other than
            // EmptyScan keeps any earlier Result.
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
            }
            // Set after the switch, so every state, including those with no case, ends with Ok.
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
