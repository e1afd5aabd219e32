#region Namespaces
#endregion
namespace IxnoRel.TaskEngine
{
	/// <summary>
	/// The type of task to be performed to execute all the CTXI  API features. They are broken down based on the API function to use
	/// as well as the source media, and destination media.  The valid values are as follows:
	/// </summary>
	public enum TaskType
	{
		/// <summary>
		/// No Task Defined.
		/// </summary>
		None = 0, Initialized, Load, Eject, Reject, Unload, ScanToDataManager, ScanToFile,
		/// <summary>
		/// Only None has an explicit value, so every later member is numbered by its position:
		/// ScanToFile is 7 and ScanToPrinter is 8. Inserting or reordering members shifts every
		/// number after that point.
		/// </summary>
		ScanToPrinter, ScanToFileAndPrinter, ScanToTwain, ScanToDataManagerAndFile, ScanToDataManagerAndPrinter,
		ScanToDataManagerAndTwain, ScanToStitcher, StitcherCalculateAlignment, FileToDataManager, FileToFile,
		FileToPrinter, FileToFileNoViewer, StitchToFileAndDataManager, StitchToDataManager,
		StitchToPrinterAndDataManager, DataManagerToFile, DataManagerToPrinter, DataManagerToFileAndPrinter,
		DataManagerToTwain, FileListToFile, FileListToPrinter, DetectAlignment, DetectBWLevel, DetectHistogram,
		DetectLUT, DetectWhitePoint, DetectBlackPoint, DetectGrayBalance, DetectBWPoint, ScanToClc,
		ClcToPrinter, CleanupUsbPrinters, ChangePrinter, ReinitializePrinterList, DataManagerToEmail,
		/// <summary>
		/// To keep the existing numeric values unchanged, add new members after this one.
		/// </summary>
		ScanToEmail
	}
}
