/*
 * Lets a derived observable run a HistoryAction through the shared HistoryActionManager when
 * UseHistory is set, or call DoCmd directly otherwise.
 */
namespace Galretia.BusinessEngine
{
  public abstract class HistoryBase : Observable
  {
    bool _bUseHistory = false;

    protected HistoryActionManager history = HistoryActionManager.TheHistoryActionManager;

    public bool UseHistory
    {
      set
      {
        _bUseHistory = value;
      }
      get
      {
        return _bUseHistory;
      }
    }

    protected void ExecuteCmd(HistoryAction cmd)
    {
      if (_bUseHistory)
        history.AddAndExecuteCmd(cmd);
      else
        cmd.DoCmd();
    }

  }
}
