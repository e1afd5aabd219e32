/*
 * Error handler modes; Normal is 0 and so the default.
 */
namespace IxnoRel.TaskEngine {
	public enum TaskErrorHandlerModeType {
		Normal, Redirect, Off
	}
}
