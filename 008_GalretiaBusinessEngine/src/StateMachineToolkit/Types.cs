namespace StateMachineToolkit
{
	/// <summary>
	/// The user defined exit handler
	/// </summary>
	public delegate void ExitHandler();

	/// <summary>
	/// The user defined entry handler
	/// </summary>
	public delegate void EntryHandler();

	/// <summary>
	/// The user defined action handler
	/// </summary>
	public delegate void ActionHandler(params object[] args);

	/// <summary>
	/// The user defined guard handler
	/// </summary>
	public delegate bool GuardHandler(params object[] args);

	/// <summary>
	/// A delegate to point to custom exception handling routines.
	/// </summary>
	public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);

	/// <summary>
	/// Specifies the type of history pseudostate. Shallow means "remember one level down" and Deep means "remember all levels down".
	/// </summary>
	public enum HistoryType
	{
		/// <summary>
		/// None records no history, so a state that is entered again starts from its initial
		/// substate.
		/// </summary>
		None,
		Shallow, 
		Deep
	};
}
