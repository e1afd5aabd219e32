using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetIsColorPresetCommand : RemoteCommand
    {
        #region Public Properties

        public GalretiaScanOperations ScanOperations { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetIsColorPresetCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            Result = IsColorManagementSupported().ToString();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods

        #region Internal Methods

        internal bool IsColorManagementSupported()
        {
            // True only when the scanner can scan in color and the scan mode is a color mode
            // (24-bit or indexed); every other mode gives False.
            return ScanOperations.ScannerPropertyInterface.CanColor
                   && (ScanOperations.ScannerSettings.ScanMode.Value == ScanModeType.COLOR24BIT
                       || ScanOperations.ScannerSettings.ScanMode.Value == ScanModeType.COLORINDEXED);
        }

        #endregion Internal Methods
    }
}
