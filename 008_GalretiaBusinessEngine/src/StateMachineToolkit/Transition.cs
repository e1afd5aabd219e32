namespace StateMachineToolkit
{
	/// <summary>
	/// A transition to a target state, taken when its guard (if any) allows it; its action
	/// (if any) runs between leaving the source and entering the target.
	/// </summary>
	public class Transition
	{
		private GuardHandler guard;
		private ActionHandler action;
		private State target;

		public Transition(GuardHandler guard, ActionHandler action, State target)
		{
			this.guard = guard;
			this.action = action;
			this.target = target;
		}

		/// <summary>
		/// A transition without guard is always allowed.
		/// </summary>
		internal bool IsAllowed(object[] args)
		{
			return guard == null || guard(args);
		}

		internal void RunAction(object[] args)
		{
			if (action != null)
				action(args);
		}

		public State Target
		{
			get { return target; }
		}
	}
}
