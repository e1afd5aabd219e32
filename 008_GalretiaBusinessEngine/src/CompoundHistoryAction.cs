/*
 * Groups two lists of history actions, one run when the group is done and one when it is undone.
 * Each list runs in stored order between a begin and an end notification on the shared history
 * manager. The do result is true when at least one inner action succeeds.
 */
using System;
using System.Collections;

namespace Galretia.BusinessEngine
{
    /// <summary>
    /// A group of history actions that are done and undone together.
    /// </summary>
    public class CompoundHistoryAction : HistoryAction
    {
        #region "Attributes"
        private ArrayList  DoCommands;
        private ArrayList  UndoCommands;
        #endregion "Attributes"

        #region "Constructors"
        public CompoundHistoryAction(HistoryAction[] DoCommands, HistoryAction[] UndoCommands, int id)
            : base(id)
        {
            // Copies the arrays into new lists, so later changes to the caller's arrays do not
            // alter the group.
            this.DoCommands = new ArrayList(DoCommands);
            this.UndoCommands = new ArrayList(UndoCommands);
        }
        #endregion "Constructors"

        #region "Methods"
        public override void UndoCmd()
        {
            // fire compound begin undo
            HistoryActionManager.TheHistoryActionManager.FireApplyingHistoryGroupBegin();
            // Undo actions run front to back as supplied; the list is not reversed here.
            for (int x = 0; x < UndoCommands.Count; x++)
            {
                HistoryAction theAction = UndoCommands[x] as HistoryAction;
                theAction.UndoCmd();
            }
            // fire compound end undo
            HistoryActionManager.TheHistoryActionManager.FireApplyingHistoryGroupEnd();
        }

        public override bool DoCmd()
        {
            // An empty do list returns false without sending the begin or end notification.
            if (DoCommands.Count < 1)
                return false;
            // fire compound begin do
            HistoryActionManager.TheHistoryActionManager.FireApplyingHistoryGroupBegin();
            bool bRet = false;
            for (int x = 0; x < DoCommands.Count; x++)
            {
                HistoryAction theAction = DoCommands[x] as HistoryAction;
                // Every action runs even after one returns false; for example false, true, false
                // gives true.
                if(theAction.DoCmd())
                    bRet = true;
            }
            // fire compound end do
            HistoryActionManager.TheHistoryActionManager.FireApplyingHistoryGroupEnd();
            return bRet;
        }

        public override string ToString()
        {
            // An empty do list shows as None, matching DoCmd's refusal to run it.
            if (DoCommands.Count < 1)
                return "None";
            return "Compound : " + this.ID.ToString();
        }
        #endregion "Methods"
    }
}
