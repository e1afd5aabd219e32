/*
 * A history action whose do and undo steps come from callbacks subscribed to two events. Each
 * event may have at most one subscriber, and DoCmd returns that subscriber's result. With no
 * subscriber, or with more than one (logged as an error), nothing runs and the do step gives
 * false.
 */
using GalretiaLog;

namespace IxnoRel.Primitives.History
{
    public class CallbackBasedHistoryAction : HistoryAction
    {
        public delegate bool CmdHandler();

        public event CmdHandler DoCmdHandler;
        public event CmdHandler UndoCmdHandler;

        private bool FireDoCmdHandler()
        {
            if (DoCmdHandler != null)
            {
                // The length of the invocation list is the number of subscribed handlers. With
                // several handlers, a delegate that returns a value would report only the last
                // handler's result.
                if (DoCmdHandler.GetInvocationList().GetLength(0) > 1)
                    Log.WriteLine(Log.Level.ERROR, "Only one member allowed in delegate invocation list.");
                else
                    return DoCmdHandler.Invoke();
            }

            return false;
        }

        private bool FireUndoCmdHandler()
        {
            if (UndoCmdHandler != null)
            {
                if (UndoCmdHandler.GetInvocationList().GetLength(0) > 1)
                    Log.WriteLine(Log.Level.ERROR, "Only one member allowed in delegate invocation list.");
                else
                    return UndoCmdHandler.Invoke();
            }

            return false;
        }

        public override bool DoCmd()
        {
            return FireDoCmdHandler();
        }

        public override void UndoCmd()
        {
            FireUndoCmdHandler();
        }

        public override string ToString()
        {
            return "Callback : " + ID;
        }
        
        public CallbackBasedHistoryAction(int id) : base(id)
        {
            HistoryType = HISTORY_TYPE.CALLBACK;
        }
    }
}
