/*
 * The base of history commands: a numeric ID, a type tag that only subclasses can set, and paired
 * do and undo operations, where DoCmd returns a bool.
 */
namespace IxnoRel.Primitives.History
{
    public abstract class HistoryAction
    {
        public int ID { get; set; }

        public HISTORY_TYPE HistoryType { get; protected set; }

        public abstract bool DoCmd();

        public abstract void UndoCmd();

        public virtual object ValueObject()
        {
            return null;
        }

        protected HistoryAction(int id)
        {
            ID = id;
        }
    }
}
