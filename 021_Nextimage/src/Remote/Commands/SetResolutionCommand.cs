/*
 * Sets the scan resolution from a remote request and echoes the sent text.
 */
using IxroRo;
using IxnoRel.Settings.Group;
using static IxnoRel.Settings.TaskTab;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class SetResolutionCommand : RemoteCommand
    {
        #region Public Properties

        public ScannerSettings ScannerSettings { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties


        public SetResolutionCommand(CommandType type)
            : base(type)
        {
        }

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            // int.Parse throws on data that is not an integer, so no status is set in that case.
            ScannerSettings.Resolution.Value = int.Parse(Data);
            // The reply echoes Data instead of reading the setting back, so it is Ok whatever
            // value the setting kept.
            Result = Data;
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
