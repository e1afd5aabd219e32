using System;
using System.Collections;
using System.Threading;
using System.ComponentModel;

namespace StateMachineToolkit
	{
	/// <summary>
	/// This class is the entry point to implement a state machine.
	/// To use it, inherit this class, then call the Initialize() method
	/// to setup the initial state.
	/// Finally, create and initialize your inherited class to start the state machine.
	/// 
    /// The call to Send() will effectively send an event to the state machine for
    /// processing. If the state machine runs in a synchronous context, it will dispatch
    /// the event immediately in the calling thread. Otherwise, the state machine
    /// runs in a multitreaded context and Send() will return right away, although
    /// processing of the event will be done asynchronously. In that case, you may
    /// want to signal a blocking EventWaitHandle to synchronize things.
	/// </summary>
	public abstract class StateMachine
		{
		/// <summary>
		/// Matches Dispatch so that it can be marshalled through ISynchronizeInvoke.
		/// </summary>
		private delegate void DispatchCallback (object[] args);

		private ISynchronizeInvoke synchronizingObject;
		private State currentState;
		private DispatchCallback dispatchMethod;

		public StateMachine ()
			{
			// The delegate is created once here and reused for every queued send.
			dispatchMethod = Dispatch;
			}

		/// <summary>
		/// Send the event using the currently assigned synchronizng object. This
        /// method will be non blocking whenever a synchronizing object is set, even
        /// if that object does a synchronous invoke.
		/// </summary>
		/// <param name="args">Events passed to the state machine.</param>
		protected IAsyncResult Send (params object[] args)
			{
			IAsyncResult r = null;

			// Args is wrapped in a one-element array so the whole event array arrives as
			// Dispatch's single parameter, not spread into separate arguments.
			if (synchronizingObject != null)
				r = synchronizingObject.BeginInvoke(dispatchMethod, new object[]{args});
			else
				Dispatch(args);

			// Null when no synchronizing object is set, because the event has already been
			// handled.
			return r;
			}

		/// <summary>
		/// Like Send() but blocking.
		/// </summary>
		protected void SendSynchronously (params object[] args)
			{
			if (synchronizingObject != null)
				synchronizingObject.Invoke(dispatchMethod, new object[]{args});
			else
				Dispatch(args);
			}

		/// <summary>
		/// Initialize the state machine to a given starting point. This function should
		/// be called only once, from the consurctor of the inherited class.
		/// </summary>
		protected void Initialize (State initialState)
			{
			// enter all the superstates from top to bottom
			State s = initialState;
			// The chain is collected innermost first and popped outermost first. For A containing
			// B containing C, with C initial, the push order is C, B, A and the entry order is A,
			// B, C.
			Stack stack = new Stack();

			// push each state from bottom to top
			while (s != null)
				{
				stack.Push(s);
				s = s.Superstate;
				}

			// pop each state from top to bottom and enter it
			while (stack.Count > 0)
				{
				s = (State)stack.Pop();
				s.Entry();
				}

			// Adjust the current state to match a possible historypseudostate
			currentState = initialState.EnterByHistory();
			}

		/// <summary>
		/// This method runs on the context of the synchronizing object.
		/// It generates an event to the current state and triggers a transition if any.
		/// </summary>
		/// <param name="args">Events passed to the state machine.</param>
		internal void Dispatch (object[] args)
			{
			// Needs Initialize to have run first, otherwise currentState is null here.
			TransitionResult tr = currentState.Dispatch(args);

			if (tr.HasFired)
				{
				// The state changes before any exception is rethrown, so the machine stays in the
				// new state.
				currentState = tr.NextState;

				if (tr.HasExceptionOccurred)
					throw tr.Exception;
				}
			}

		/// <summary>
		/// An synchronizing object is applied to all the underlying state machine and all
        /// its registered states. This is the one and only point where you need to set
		/// an ISynchronizeInvoke interface implementation if you wish to serialize
        /// all the state machine execution. Typically is should be set to a Form object.
		/// </summary>
		public virtual ISynchronizeInvoke SynchronizingObject
			{
			get
				{
				return synchronizingObject;
				}
			set
				{
				synchronizingObject = value;
				}
			}
		}
	}
