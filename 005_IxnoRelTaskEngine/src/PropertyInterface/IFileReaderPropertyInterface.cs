/*
 * Declares the properties of a file and its pages. Callers can set only the current file, the
 * current page, the multipage original file and the working-copy flag. Every other member is
 * read-only, including the page count, format, resolution and the sizes in both units and pixels.
 */
using TELSALIA.Logic.TaskWrapper.File;
using System.Collections.Generic;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public interface IFileReaderPropertyInterface
    {
        string CurrentFile { get; set; }
		FilePageInfo CurrentPageInfo { get; }
        FormatType FileFormat { get; }
        bool IsMultipageFile { get; }
		bool IsMultipageWorkingCopyFile { get;set; }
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
