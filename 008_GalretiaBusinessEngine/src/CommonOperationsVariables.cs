using System;
using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
  ///<summary>
  /// Class contains the variables used in CommonOperations.
  ///</summary>
  public class CommonOperationsVariables
  {
    internal StateGroup _inStateGroup;
    internal bool _TaskNotStarted;
    internal bool _busyAnalysing;
    internal long ExpectedTotalBytes;
    internal int _activePrescanDpi;
    internal bool _bUnresolvedError;
    internal bool _bPrescanTEInitialized;
    internal bool _bFinalTEInitialized;
    internal bool _bFileTEInitialized;
    internal bool _bSetTEInitialized;

    /// <summary>
    /// Boolean value which indicates if the GalretiaBusinessLogic shall initialize the scan settings and image io settings.
    /// </summary>
    internal bool _bInitializeScanCopy;
    internal bool _bInitializeFile;
    internal bool _bInitializeSet;

    /// <summary>
    /// Check for initialized TE t
    /// oo avoid Taskstarting
    /// </summary>
    /// <returns></returns>
    internal bool IsInitialized()
    {
      // Must be initialized if initialized is set
      if (_bInitializeScanCopy)
      {
        // Both the prescan and the final task engines must be ready before scan or copy can start;
        // one of them alone is not enough.
        if (!_bPrescanTEInitialized || !_bFinalTEInitialized)
          return false;
      }
      if (_bInitializeSet && !_bSetTEInitialized)
        return false;
      if (_bInitializeFile && !_bFileTEInitialized)
        return false;

      return true;
    }

    /// <summary>
    /// All three initialize flags start true, so IsInitialized returns false until every task
    /// engine reports ready.
    /// </summary>
    internal CommonOperationsVariables()
    {
      _inStateGroup = StateGroup.StateGroupScan;
      _bInitializeScanCopy = true;
      _bInitializeFile = true;
      _bInitializeSet = true;
    }

    private GalretiaStateMachine _theStateMachine;
    internal GalretiaStateMachine TheStateMachine
    {
      get { return _theStateMachine; }
      set { _theStateMachine = value; }
    }
  }
}
