/*
 * Answers remote queries about soft handling of originals. The list command offers the two boolean
 * choices taken from resources, and the value command reports the SoftLoad flag.
 */
using System.Collections.Generic;
using IxnoRel.TaskEngine.Interfaces;
using INextimage.Pipes;
using Nextimage.Properties;

namespace Nextimage.Remote.Commands
{
    public class GetSoftHandlingListCommand : RemoteListCommand
    {
        public GetSoftHandlingListCommand(CommandType type)
            : base(type)
        {
        }

        public override void Execute()
        {
            // The offered strings come from localized resources, while the value command below
            // replies with bool.TrueString or bool.FalseString.
            Result = new List<string>{Resources.Bool_true, Resources.Bool_false};
            CommandStatus = PipeCommandStatusType.Ok;
        }
    }

    public class GetSoftHandlingCommand : RemoteCommand
    {
        #region Public Properties

        public IScannerPropertyInterface ScannerPropertyInterface { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetSoftHandlingCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Replies "True" or "False". This value is read from the scanner property interface,
            // while SetSoftHandlingCommand writes the scanner settings.
            Result = ScannerPropertyInterface.SoftLoad.Value ? bool.TrueString : bool.FalseString;
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
