/*
 * Scanner status values; Unknown is 0 and so the default.
 */
namespace IxnoRel.TaskEngine {
	public enum ScanStatusType { 
		Unknown, ProgrammingMode, Initializing, WarmingUp, Ready, Error, TestMode, SelfTest,
		Calibrating, AutoAdjusting, Standby, NotExisting
	}
}
