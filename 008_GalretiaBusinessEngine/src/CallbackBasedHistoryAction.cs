/*
 * Wraps undo steps that the history framework cannot model as a pair of caller-supplied callbacks.
 * Callers attach a handler to DoCmdHandler and UndoCmdHandler, and DoCmd and UndoCmd pass through
 * private fire methods. Those methods run a handler only when exactly one is attached; with none
 * or several they return false, and with several they also log an error.
 */
using Galretia.BusinessEngine;
using GalretiaLog;

namespace Galretia.BusinessEngine
{
    /// <summary>
    /// Callback based history action.
    /// </summary>
    /// <remarks>
    ///     For history actions that can not be modeled by the framework (e.g., reconnect to scanner) callback
    ///     functions can be used.
    /// </remarks>
    public class CallbackBasedHistoryAction : HistoryAction
    {
        /// <summary>
        /// The handler's return value becomes the result of DoCmd.
        /// </summary>
        public delegate bool CmdHandler();

        CmdHandler m_DoCmdHandler;
        CmdHandler m_UndoCmdHandler;

        public CallbackBasedHistoryAction(int id)
            : base(id)
        {
            m_type = HISTORY_TYPE.CALLBACK;
        }

        private bool FireDoCmdHandler()
        {
            bool bResult;
            if (null != m_DoCmdHandler)
            {
                // A combined delegate would run every subscriber but return only the last one's
                // value, so more than one subscriber is rejected instead of invoked.
                if (m_DoCmdHandler.GetInvocationList().GetLength(0) > 1)
                {
                    Log.WriteLine(Log.Level.Error, "Only one member allowed in delegate invocation list.");
                    bResult = false;
                }
                else
                    bResult = m_DoCmdHandler();
            }
            else
                bResult = false;
            return bResult;
        }

        private bool FireUndoCmdHandler()
        {
            bool bResult;
            if (null != m_UndoCmdHandler)
            {
                if (m_UndoCmdHandler.GetInvocationList().GetLength(0) > 1)
                {
                    Log.WriteLine(Log.Level.Error, "Only one member allowed in delegate invocation list.");
                    bResult = false;
                }
                else
                    bResult = m_UndoCmdHandler();
            }
            else
                bResult = false;

            return bResult;
        }

        public override bool DoCmd()
        {
            return FireDoCmdHandler();
        }

        public override void UndoCmd()
        {
            // The undo result is discarded, so a missing or failing undo handler is not reported
            // to the caller.
            FireUndoCmdHandler();
        }

        public override string ToString()
        {
            return "Callback : " + ID.ToString();
        }

        /// <summary>
        /// Adding the same handler twice counts as two members, so DoCmd then refuses to run.
        /// </summary>
        public event CmdHandler DoCmdHandler
        {
            add
            {
                m_DoCmdHandler += value;
            }
            remove
            {
                m_DoCmdHandler -= value;
            }
        }

        public event CmdHandler UndoCmdHandler
        {
            add
            {
                m_UndoCmdHandler += value;
            }
            remove
            {
                m_UndoCmdHandler -= value;
            }
        }
    }
}
