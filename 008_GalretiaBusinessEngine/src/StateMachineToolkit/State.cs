using System;
using System.Collections.Generic;

namespace StateMachineToolkit
{
	/// <summary>
	/// A state of the machine: its entry and exit handlers, its transitions per event id, its
	/// superstate and the kind of history it keeps of its substates.
	/// </summary>
	public class State
	{
		private EntryHandler entryHandler;
		private ExitHandler exitHandler;
		private TransitionCollection transitions;
		private HistoryType historyType = HistoryType.None;
		private State superstate;
		// The substate that was active when this state was last left.
		private State historyState;

		public State(uint eventCount, EntryHandler entryHandler, ExitHandler exitHandler)
		{
			this.entryHandler = entryHandler;
			this.exitHandler = exitHandler;
			transitions = new TransitionCollection(eventCount);
		}

		public TransitionCollection Transitions
		{
			get { return transitions; }
		}

		public HistoryType HistoryType
		{
			get { return historyType; }
			set { historyType = value; }
		}

		public State Superstate
		{
			get { return superstate; }
			set { superstate = value; }
		}

		internal void Entry()
		{
			if (superstate != null)
				superstate.historyState = this;
			if (entryHandler != null)
				entryHandler();
		}

		internal void Exit()
		{
			if (exitHandler != null)
				exitHandler();
		}

		/// <summary>
		/// Enters the remembered substate (one level for Shallow, all levels for Deep) and
		/// returns the innermost state now active.
		/// </summary>
		internal State EnterByHistory()
		{
			State s = this;
			HistoryType type = historyType;
			while (type != HistoryType.None && s.historyState != null)
			{
				s = s.historyState;
				s.Entry();
				if (type == HistoryType.Shallow)
					type = s.historyType;
			}
			return s;
		}

		/// <summary>
		/// Handles an event; args[0] is the event id. The first allowed transition of this state
		/// for the event fires, else the superstate's. Exit handlers run from this state up to the
		/// common superstate, then the action, then entry handlers down to the target.
		/// </summary>
		internal TransitionResult Dispatch(object[] args)
		{
			int eventId = Convert.ToInt32(args[0]);
			for (State source = this; source != null; source = source.superstate)
			{
				foreach (Transition transition in source.transitions[eventId])
				{
					bool allowed;
					try
					{
						allowed = transition.IsAllowed(args);
					}
					catch (Exception ex)
					{
						return new TransitionResult(false, this, ex);
					}
					if (allowed)
						return Fire(source, transition, args);
				}
			}
			return new TransitionResult(false, this, null);
		}

		private TransitionResult Fire(State source, Transition transition, object[] args)
		{
			State target = transition.Target;
			State next = target;
			try
			{
				// states that contain the target stay active (a self transition leaves and re-enters)
				List<State> targetChain = new List<State>();
				for (State s = target; s != null; s = s.superstate)
					targetChain.Insert(0, s);
				State active = this;
				while (active != null && (active == source && active == target || !targetChain.Contains(active)))
				{
					active.Exit();
					active = active.superstate;
				}
				transition.RunAction(args);
				int start = active == null ? 0 : targetChain.IndexOf(active) + 1;
				for (int i = start; i < targetChain.Count; i++)
					targetChain[i].Entry();
				next = target.EnterByHistory();
			}
			catch (Exception ex)
			{
				return new TransitionResult(true, next, ex);
			}
			return new TransitionResult(true, next, null);
		}
	}
}
