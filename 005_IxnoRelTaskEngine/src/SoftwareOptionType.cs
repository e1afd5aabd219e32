/*
 * Software option targets; Default is 0, the default value.
 */
namespace IxnoRel.TaskEngine {
	public enum SoftwareOptionType { 
		Default, HP_T520, HP_T7100, HP_PRINTERS, CANON_PRINTERS, EPSON_PRINTERS, MUTOH_PRINTERS
	}
}
