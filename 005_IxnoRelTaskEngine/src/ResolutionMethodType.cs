/*
 * Lists resolution methods; NORMAL is 0, the default value.
 */
namespace IxnoRel.TaskEngine {
	public enum ResolutionMethodType { 
		NORMAL, TURBO, ANTIALIASING
	}
}
