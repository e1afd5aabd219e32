using System;

namespace StateMachineToolkit
{
	/// <summary>
	/// What happened when a state handled an event: whether a transition fired, the state the
	/// machine is in afterwards, and an exception thrown by a guard, action or handler.
	/// </summary>
	public class TransitionResult
	{
		private bool hasFired;
		private State nextState;
		private Exception exception;

		public TransitionResult(bool hasFired, State nextState, Exception exception)
		{
			this.hasFired = hasFired;
			this.nextState = nextState;
			this.exception = exception;
		}

		public bool HasFired
		{
			get { return hasFired; }
		}

		public State NextState
		{
			get { return nextState; }
		}

		public bool HasExceptionOccurred
		{
			get { return exception != null; }
		}

		public Exception Exception
		{
			get { return exception; }
		}
	}
}
