using System;

namespace StateMachineToolkit
{
  /// <summary>
  /// Event arguments for the exception related events
  /// </summary>
  public class ExceptionEventArgs : EventArgs
  {
    /// <summary>
    /// The wrapped exception is stored as passed; null is not rejected.
    /// </summary>
    private Exception ex;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="ex"></param>
    public ExceptionEventArgs(Exception ex)
    {
      this.ex = ex;
    }

    /// <summary>
    /// returns the exception object
    /// </summary>
    public Exception Exception
    {
      get { return this.ex; }
    }
  }
}
