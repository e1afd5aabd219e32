/*
 * Answers a remote query with the copy count currently held in the printer settings, as text.
 */
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.TaskEngine;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetNoOfCopiesCommand : RemoteCommand
    {
        #region Public Properties

        public PrinterSettings PrinterSettings { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetNoOfCopiesCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Reports the current Value, which is the same property SetNoOfCopiesCommand assigns
            // and reads back. GetMaxNoOfCopiesCommand reports Max instead.
            Result = PrinterSettings.Copies.Value.ToString();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
