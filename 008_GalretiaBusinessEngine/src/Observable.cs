using System;


namespace Galretia.BusinessEngine
{
  public abstract class Observable
  {
    static int nestedCallsCount = 0;
    static protected object thisLock = new object();
    // Using event keyword to prevent clients from firing it
    public event EventHandler<ParamEventArgs> ParamChanged;

    // Derived classes wrap this method to get their own
    // event arg objects, added their own event info
    protected virtual void FireParamChanged(PARAMETER_ID paramId, bool bForced)
    {
      lock (thisLock)
      {
        // Limits the depth of re-entrant notifications. A handler that changes a parameter again
        // stops being notified after 11 nested calls, and later calls are silently dropped. The
        // lock and the counter are static, so they are shared by all observables.
        if (nestedCallsCount > 10)
          return;
        
        try
        {
          nestedCallsCount++;

          if (ParamChanged != null)
            ParamChanged(this, new ParamEventArgs(paramId, bForced));
        }
        finally
        {
          nestedCallsCount--;
        }
      }
    }
  }
}
