/*
 * Groups several history actions into one step. DoCmd runs the do list in order and UndoCmd runs
 * the undo list in order, each bracketed by the manager's group-begin and group-end notifications.
 * Both lists are copied at construction, so later changes to the caller's lists have no effect.
 */
using System.Collections.Generic;

namespace IxnoRel.Primitives.History
{
    /// <summary>
    /// Class to create a HistoryAction of immediate commands. 
    /// Creation is done by calling CmdLst.BeginHistoryGroup(); before execution Commands, 
    /// and then call CmdLst.EndHistoryGroup() after execution of commands.
    /// Example:
    /// IScripter.Instance.CmdLst.BeginHistoryGroup();
    /// IScripter.Instance.CmdLst.XYZ();
    /// IScripter.Instance.CmdLst.ZYX();
    /// IScripter.Instance.CmdLst.EndHistoryGroup();
    /// </summary>
    public class CompoundHistoryAction : HistoryAction
    {
        private readonly List<HistoryAction> DoCommands;
        private readonly List<HistoryAction> UndoCommands;
        
        public CompoundHistoryAction(IList<HistoryAction> DoCommands, IList<HistoryAction> UndoCommands, int id) : base(id)
        {
            this.DoCommands = new List<HistoryAction>(DoCommands);
            this.UndoCommands = new List<HistoryAction>(UndoCommands);
        }

        public override void UndoCmd()
        {
            HistoryActionManager.Instance.FireApplyingHistoryGroupBegin();
            // The undo list runs in the order given and is not reversed, so the caller must supply
            // it already in undo order.
            foreach (var cmd in UndoCommands)
            {
                cmd.UndoCmd();
            }
            HistoryActionManager.Instance.FireApplyingHistoryGroupEnd();
        }

        public override bool DoCmd()
        {
            HistoryActionManager.Instance.FireApplyingHistoryGroupBegin();
            var doReturn = false;
            foreach (var cmd in DoCommands)
            {
                // The |= lets every command run even after one returns true; the result is true if
                // any command returned true.
                doReturn |= cmd.DoCmd();
            }
            HistoryActionManager.Instance.FireApplyingHistoryGroupEnd();
            return doReturn;
        }

        public override string ToString()
        {
            // A group with no do commands is shown as "None".
            return DoCommands.Count >= 1 ? "Compound : " + ID : "None";
        }
    }
}
