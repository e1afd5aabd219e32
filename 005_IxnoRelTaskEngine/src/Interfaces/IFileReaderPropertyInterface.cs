/*
 * Describes the properties of the current file: its format, page count and current page, and its
 * physical size, pixel size and resolution. Only CurrentFile, PageCurrent, the multipage
 * working-copy flag and the original file name are settable.
 */
using System.Collections.Generic;
using IxnoRel.TaskEngine.Property;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Property;


namespace IxnoRel.TaskEngine.Interfaces {
	public interface IFileReaderPropertyInterface {
		string CurrentFile { get; set; }
		FilePageInfo CurrentPageInfo { get; }
		FormatType FileFormat { get; }
		bool IsMultipageFile { get; }
		bool IsMultipageWorkingCopyFile { get; set; }
		double Length { get; }
		int LengthInPixels { get; }
		string MultipageOriginalFile { get; set; }
		ScanModeType NativeScanMode { get; }
		int PageCount { get; }
		int PageCurrent { get; set; }
		long Pixels { get; }
		int Resolution { get; }
		List<FormatType> ValidFormats { get; }
		double Width { get; }
		int WidthInPixels { get; }
	}
}
