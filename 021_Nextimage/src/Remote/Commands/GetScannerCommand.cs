/*
 * Answers remote queries about scanners. The list command returns every scanner the property
 * interface reports as available, and the value command returns the scanner named in the scanner
 * settings.
 */
using System.Linq;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.TaskEngine.Interfaces;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetScannerListCommand  : RemoteListCommand
    {
        #region Public Properties

        public IScannerPropertyInterface ScannerPropertyInterface { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetScannerListCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // AvailableScanners is turned into a new list. If no scanners are reported, the reply
            // is an empty list.
            Result = ScannerPropertyInterface.AvailableScanners.ToList();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }

    public class GetScannerCommand : RemoteCommand
    {
        #region Public Properties

        public ScannerSettings ScannerSettings { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetScannerCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // The stored name is returned as is. SetScannerCommand writes this same property and
            // reports Error when the read-back differs from what was sent.
            Result = ScannerSettings.Scanner.Value;
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
