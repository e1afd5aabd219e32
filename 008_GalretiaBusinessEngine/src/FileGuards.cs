namespace Galretia.BusinessEngine
{
  /// <summary>
  /// File associated guards.
  /// </summary>
  internal class FileGuards : StateGuardBase
  {
    /// <summary>
    /// Guards read loaded-file and analysis state from this object.
    /// </summary>
    protected GalretiaFileOperations FileOperations;

    internal FileGuards(GalretiaFileOperations fileOperations, CommonOperationsVariables commonOperationsVars)
      : base(commonOperationsVars)
    {
      FileOperations = fileOperations;

      // Each guard answers one transition question; Close removes the same list.
      CommonOperationsVars.TheStateMachine.HaveLoadedFileGuard += OnHaveLoadedFileGuard;
      CommonOperationsVars.TheStateMachine.IsOkToLoadFileGuard += OnIsOkToLoadFileGuard;
      CommonOperationsVars.TheStateMachine.ShouldAnalyseFileGuard += OnShouldAnalysisFileGuard;
      CommonOperationsVars.TheStateMachine.ShouldAnalysisFileBeforeFinalFileEditGuard += OnShouldAnalysisFileBeforeFinalFileEditGuard;
      CommonOperationsVars.TheStateMachine.ShouldSwitchToFileEditGuard += OnShouldSwitchToFileEditGuard;
      CommonOperationsVars.TheStateMachine.OkToCloseFileGuard += OnOkToCloseFileGuard;
      CommonOperationsVars.TheStateMachine.ShouldFinalFileEditGuard += OnShouldFinalFileEditGuard;
      CommonOperationsVars.TheStateMachine.SwitchToFileEditGuard += OnSwitchToFileEditGuard;
      CommonOperationsVars.TheStateMachine.SwitchToFileEditAfterCancelFinalFileEditGuard += OnSwitchToFileEditAfterCancelFinalFileEditGuard;
    }

    /// <summary>
    /// Mirrors the constructor's subscriptions one for one.
    /// </summary>
    internal override void Close()
    {
      CommonOperationsVars.TheStateMachine.HaveLoadedFileGuard -= OnHaveLoadedFileGuard;
      CommonOperationsVars.TheStateMachine.IsOkToLoadFileGuard -= OnIsOkToLoadFileGuard;
      CommonOperationsVars.TheStateMachine.ShouldAnalyseFileGuard -= OnShouldAnalysisFileGuard;
      CommonOperationsVars.TheStateMachine.ShouldAnalysisFileBeforeFinalFileEditGuard -= OnShouldAnalysisFileBeforeFinalFileEditGuard;
      CommonOperationsVars.TheStateMachine.ShouldSwitchToFileEditGuard -= OnShouldSwitchToFileEditGuard;
      CommonOperationsVars.TheStateMachine.OkToCloseFileGuard -= OnOkToCloseFileGuard;
      CommonOperationsVars.TheStateMachine.ShouldFinalFileEditGuard -= OnShouldFinalFileEditGuard;
      CommonOperationsVars.TheStateMachine.SwitchToFileEditGuard -= OnSwitchToFileEditGuard;
      CommonOperationsVars.TheStateMachine.SwitchToFileEditAfterCancelFinalFileEditGuard -= OnSwitchToFileEditAfterCancelFinalFileEditGuard;
    }

    /// <summary>
    /// Should analysis file before final file edit guard.
    /// </summary>
    /// <param name="args">Event args.</param>
    /// <returns>True if we should analyze the file, false if not.</returns>
    protected bool OnShouldAnalysisFileBeforeFinalFileEditGuard(object[] args)
    {
      // The final-edit flag is raised before the stack is built and stays raised only when at
      // least one detector was queued.
      FileOperations._bFinalFileEdit = true;
      FileOperations.BuildFileAnalysisStack();
      if (FileOperations.m_detection.DetectorStack.Count > 0)
      {
        return true;
      }
      else
      {
        // If no analysis to be performed, don't tell the world...
        FileOperations._bFinalFileEdit = false;
        return false;
      }
    } // OnShouldAnalysisFileBeforeFinalFileEditGuard
    
    /// <summary>
    /// Should analysis file guard.
    /// </summary>
    /// <param name="args">Event args.</param>
    /// <returns>True if the file should be analyzed, false if not.</returns>
    protected bool OnShouldAnalysisFileGuard(object[] args)
    {
      // Does not rebuild the detector stack; it uses whatever the last build left, so an empty
      // stack means no analysis.
      if (FileOperations.m_detection.DetectorStack.Count > 0)
      {
        return true;
      }
      else
      {
        return false;
      }
    } // OnShouldAnalysisFileGuard
    
    /// <summary>
    /// Should switch to file edit guard.
    /// </summary>
    /// <param name="args">Event args.</param>
    /// <returns>True if we should switch to file edit, false if not.</returns>
    protected bool OnShouldSwitchToFileEditGuard(object[] args)
    {
      // Always false, so this transition is never taken through this guard.
      return false;
    } // OnShouldSwitchToFileEditGuard
    
    /// <summary>
    /// Ok to close file guard.
    /// </summary>
    /// <param name="args">Event args.</param>
    /// <returns>Always false.</returns>
    protected bool OnOkToCloseFileGuard(object[] args)
    {
      // Logs an error on every call and always refuses the close.
      GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, "Not implemented.");
      return false;
    } // OnOkToCloseFileGuard
    
    /// <summary>
    /// Should final file edit guard.
    /// </summary>
    /// <param name="args">Event args.</param>
    /// <returns>True to return FileOperations._bFinalFileEdit.</returns>
    protected bool OnShouldFinalFileEditGuard(object[] args)
    {
      // True only after the before-final-edit guard found detectors to run.
      return FileOperations._bFinalFileEdit;
    } // OnShouldFinalFileEditGuard
    
    /// <summary>
    /// Switch to file edit guard.
    /// </summary>
    /// <param name="args">Event args.</param>
    /// <returns>True if there is a file loaded.</returns>
    protected bool OnSwitchToFileEditGuard(object[] args)
    {
      // The same loaded-file test as OnHaveLoadedFileGuard.
      return FileOperations.HaveLoadedFile;
    } // OnSwitchToFileEditGuard
    
    /// <summary>
    /// Switch to file edit after cancel final file edit guard.
    /// </summary>
    /// <param name="args">Event args.</param>
    /// <returns>True if there is a file loaded.</returns>
    protected bool OnSwitchToFileEditAfterCancelFinalFileEditGuard(object[] args)
    {
      return FileOperations.HaveLoadedFile;
    } // OnSwitchToFileEditAfterCancelFinalFileEditGuard
    
    /// <summary>
    /// Have loaded file guard.
    /// </summary>
    /// <param name="args">Event args.</param>
    /// <returns>True if there is a file loaded.</returns>
    protected bool OnHaveLoadedFileGuard(object[] args)
    {
      // Blocks transitions that need a file when nothing is loaded.
      return FileOperations.HaveLoadedFile;
    }

    /// <summary>
    /// Is ok to load file guard.
    /// </summary>
    /// <param name="args">Event args.</param>
    /// <returns>Always true.</returns>
    protected bool OnIsOkToLoadFileGuard(object[] args)
    {
      // Loading is never blocked by this guard.
      return true;
    }
  }
} // namespace Galretia.BusinessEngine
