/*
 * Pairs a list query and a value query for where the original goes after scanning. The list
 * command returns every valid eject-method string, and the value command returns the current one.
 * Both read the same scanner settings through the scan operations object.
 */
using System.Linq;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetPositionAfterScanListCommand: RemoteListCommand
    {
        #region Public Properties

        public GalretiaScanOperations ScanOperations { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetPositionAfterScanListCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // ToList builds a new list from ValidEnumStrings, which goes into RemoteListCommand's
            // string-list Result.
            Result = ScanOperations.ScannerSettings.EjectMethod.ValidEnumStrings.ToList();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Reports only the current eject method. Nothing here checks it against the list that
    /// GetPositionAfterScanListCommand returns.
    /// </summary>
    public class GetPositionAfterScanCommand : RemoteCommand
    {
        #region Public Properties

        public GalretiaScanOperations ScanOperations { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetPositionAfterScanCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Replies with the enum name of the current eject method, not the EJECTFRONT or EJECTBACK names
            // the set command takes.
            Result = ScanOperations.ScannerSettings.EjectMethod.Value.ToString();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
