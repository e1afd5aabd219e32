/*
 * Selects the scanner by name from a remote request and replies with the name the settings kept.
 */
using IxroRo;
using IxnoRel.Settings.Group;
using static IxnoRel.Settings.TaskTab;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class SetScannerCommand : RemoteCommand
    {
        #region Public Properties

        public ScannerSettings ScannerSettings { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SetScannerCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            ScannerSettings.Scanner.Value = Data;
            Result = ScannerSettings.Scanner.Value;
            // Read-back check: Ok only when the stored name equals Data exactly, including case.
            CommandStatus = Result == Data ? PipeCommandStatusType.Ok : PipeCommandStatusType.Error;
        }

        #endregion Public Methods
    }
}
