/*
 * Scanner kinds; Feed is 0, so it is the default.
 */
namespace IxnoRel.TaskEngine {
	public enum ScannerType { 
		Feed, Flatbed, Table
	}
}
