/*
 * Answers a remote query with the upper limit of the copy-count setting, as text.
 */
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetMaxNoOfCopiesCommand : RemoteCommand
    {
        #region Public Properties

        public PrinterSettings PrinterSettings { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetMaxNoOfCopiesCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Reports the setting's Max, not its current Value. A client can use it to bound the
            // number it later sends to SetNoOfCopiesCommand.
            Result = PrinterSettings.Copies.Max.ToString();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
