/*
 * Runs history commands either through the shared HistoryActionManager via AddAndExecuteCmd or
 * directly through DoCmd, depending on UseHistory. UseHistory is false until set, so commands run
 * directly by default.
 */
namespace IxnoRel.Settings.Item
{
    using Primitives.History;

    public abstract class HistoryBase : Observable
    {
        #region FIELDS

        protected HistoryActionManager history = HistoryActionManager.Instance;
        #endregion

        #region Constructor

        protected HistoryBase()
        {
        }

        #endregion

        #region PROPERTIES

        public bool UseHistory { get; set; }

        #endregion

        #region METHODS-PROTECTED

        protected void ExecuteCmd(HistoryAction cmd)
        {
            if (UseHistory)
            {
                history.AddAndExecuteCmd(cmd);
            }
            else
            {
                cmd.DoCmd();
            }

        }
        #endregion
    }
}
