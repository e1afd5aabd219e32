using System;
using System.Collections.Generic;

namespace StateMachineToolkit
{
	/// <summary>
	/// The transitions of one state, per event id. Several transitions may share an event id;
	/// they are tried in the order they were added and the first allowed one fires.
	/// </summary>
	public class TransitionCollection
	{
		private List<Transition>[] transitions;

		public TransitionCollection(uint eventCount)
		{
			transitions = new List<Transition>[eventCount];
		}

		public void Add(int eventId, Transition transition)
		{
			if (eventId < 0 || eventId >= transitions.Length)
				throw new ArgumentOutOfRangeException("eventId");
			if (transitions[eventId] == null)
				transitions[eventId] = new List<Transition>();
			transitions[eventId].Add(transition);
		}

		/// <summary>
		/// The transitions registered for the event, in the order they were added; empty for an
		/// event this state does not know.
		/// </summary>
		public IList<Transition> this[int eventId]
		{
			get
			{
				if (eventId < 0 || eventId >= transitions.Length || transitions[eventId] == null)
					return new Transition[0];
				return transitions[eventId];
			}
		}
	}
}
