namespace Galretia.BusinessEngine.TaskEngineWrapper
{
	/// Taskengine.ScanInfo.Status - Return current status of the task engine
	internal enum ScanStatus	
	{
		/// <summary>
		/// Unknown is 0, the default for an unset field; the real states start at 1.
		/// </summary>
		Unknown = 0,
		ProgrammingMode = 1,
		Initializing,
		WarmingUp,
		Ready,
        Error,
		TestMode,
		SelfTest,
		Calibrating,
		AutoAdjusting,
		Standby

	}

}
