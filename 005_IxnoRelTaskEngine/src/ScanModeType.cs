/*
 * Scan modes; color modes start at 100, so COLORINDEXED is 101.
 */
namespace IxnoRel.TaskEngine {
	public enum ScanModeType { 
		BWTHRESHOLD, BWADAPTIVE, GRAYTONE, COLOR24BIT = 100, COLORINDEXED
	}
}
