/*
 * Answers a remote query with whether two-way communication with the printer is usable, replying
 * with the text of a boolean.
 */
using IxnoRel.TaskEngine.Interfaces;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetBiDirComCommand : RemoteCommand
    {
        #region Public Properties

        public IPrinterPropertyInterface PrinterPropertyInterface { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetBiDirComCommand( CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Both conditions must hold. A printer that supports the feature but whose link is
            // down replies "False". bool.ToString gives "True" or "False".
            Result =
                (PrinterPropertyInterface.IsBiDirectionalCommunicationSupported
                 && PrinterPropertyInterface.IsBiDirectionalCommunicationUp).ToString();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
