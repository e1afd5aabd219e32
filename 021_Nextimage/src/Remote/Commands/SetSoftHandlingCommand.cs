/*
 * Turns soft handling of originals on or off from a remote request and replies with the stored
 * flag as "True" or "False".
 */
using IxroRo;
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class SetSoftHandlingCommand : RemoteCommand
    {
        #region Public Properties

        public GalretiaScanOperations ScanOperations { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SetSoftHandlingCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            bool softHandling;
            // Unreadable data leaves softHandling false, which switches the feature off.
            bool.TryParse(Data, out softHandling);
            ScanOperations.ScannerSettings.SoftLoad.Value = softHandling;
            Result = ScanOperations.ScannerSettings.SoftLoad.Value ? bool.TrueString : bool.FalseString;
            // Sending "true" sets the flag but reports Error, because the reply is "True".
            CommandStatus = Result == Data ? PipeCommandStatusType.Ok : PipeCommandStatusType.Error;
        }

        #endregion Public Methods
    }
}
