/*
 * Answers a remote query with whether the configured printer is a color printer, replying with the
 * text of a boolean.
 */
using IxnoRel.TaskEngine.Interfaces;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetIsColorPrinterCommand : RemoteCommand
    {
        #region Public Properties

        public IPrinterPropertyInterface Properties { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetIsColorPrinterCommand( CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Gives capitalized "True" or "False". The status is always Ok because nothing is
            // checked before it is set.
            Result = Properties.IsColorPrinter.ToString();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
