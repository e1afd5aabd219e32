/*
 * Base for commands whose reply is a list of strings. It hides the text Result of RemoteCommand
 * with a list-typed Result.
 */
using System.Collections.Generic;
using System.Linq;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public abstract class RemoteListCommand : RemoteCommand
    {
        #region Public Properties

        public List<string> Result { get; protected set; }

        #endregion Public Properties

        protected RemoteListCommand(CommandType type)
            : base(type)
        {
        }

        #region Public Methods

        public override void Execute()
        {
            base.Execute(); // just to be save	
            if (IsOk)
            {
                // After the base Execute, an Ok reply's text Result is deserialized into the list.
                // Any other status leaves the list unset.
                Result = SerializeHelper.Deserialize<List<string>>(base.Result).ToList();
            }
        }

        #endregion Public Methods
    }
}
