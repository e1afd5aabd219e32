/*
 * Speed levels; Full is 0, so it is the default.
 */
namespace IxnoRel.TaskEngine {
	public enum SpeedControlType { 
		Full, Medium, Slow
	}
}
