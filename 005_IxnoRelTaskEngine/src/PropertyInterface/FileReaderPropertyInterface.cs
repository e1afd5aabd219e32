/*
 * Exposes properties of an image file in the way scanner properties are exposed. Setting
 * CurrentFile resets the cached document info and checks that the file exists. It then loads
 * FileDocumentInfo through engine.GetFileDocumentInfo and starts at page 0. Page-level values such
 * as size, resolution and colour depth come from the pages entry at PageCurrent, or from an empty
 * FilePageInfo while PageCurrent is -1. Width and Length convert pixel counts to
 * GalretiaUnits.CurrentUnits using Resolution.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxnoRel.Primitives;
using IxnoRel.TaskEngine;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using GalretiaLog;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class FileReaderPropertyInterface : IFileReaderPropertyInterface
    {
        private readonly ITaskEngine engine;
        private FileDocumentInfo documentInfo;
        private List<FormatType> validFormats;
        private string currentFile;

        public FileReaderPropertyInterface(ITaskEngine engine)
        {
            this.engine = engine;
            ClearDocumentInfo();
        }

        private void ClearDocumentInfo()
        {
            // ClearPageInfo also sets PageCurrent to -1, so page getters return the empty struct
            // until a file is loaded.
            documentInfo = FileDocumentInfo.Default;
            ClearPageInfo();
        }

        private void ClearPageInfo()
        {
            PageCurrent = -1;
            IsMultipageWorkingCopyFile = false;
            MultipageOriginalFile = string.Empty;
        }

        private void UpdateDocumentInfo(string file)
        {
            // An empty path skips loading, leaving the default document info and PageCurrent at
            // -1.
            if (File.Exists(file))
            {
                var task = engine.GetFileDocumentInfo(file);
                // Blocks until the engine has read the file's document and page information.
                task.Wait();
                documentInfo = task.Result;
                PageCurrent = 0; // always start from page 0
            }
        }

        public List<FormatType> ValidFormats {
            get {
                // Built lazily once; the same list instance is returned on every call, so changes
                // a caller makes to it persist.
                if (validFormats == null) {
                    validFormats = new[] {
                        FormatType.Bmp,
                        FormatType.Cals,
                        FormatType.Jpeg,
                        FormatType.Jpeg2000,
                        FormatType.Jpeg2000Extended,
                        FormatType.Pdf,
                        FormatType.Png,
                        FormatType.Tiff
                    }.ToList();
                }
                return validFormats;
            }
        }

        public string CurrentFile
        {
            get { return currentFile; }
            set
            {
                ClearDocumentInfo(); // Need to clear before throwing the file not found exception below

                // Null is treated like an empty string, which clears the file without throwing.
                if (value == null)
                {
                    value = "";
                }
                // A missing file throws after the clear above, so currentFile keeps its old name
                // while the document info is already reset.
                if (!string.IsNullOrEmpty(value) && !File.Exists(value))
                {
                    throw new FileNotFoundException();
                }
                currentFile = value;
                UpdateDocumentInfo(value);
            }
        }

        public FormatType FileFormat
        {
            // The page count is passed along with the file format to ToLogicType.
            get { return documentInfo.format.ToLogicType(documentInfo.pageCount); }
        }

        public int Resolution
        {
            get {
                // A resolution of 0, for example with no file loaded, falls back to 300.
                if (CurrentPageInfo.resolution != 0) {
                    return CurrentPageInfo.resolution;
                }
                return 300;
            }
        }

        private int currentPage = -1;
        public int PageCurrent
        {
            get { return currentPage; }
            set
            {
                // No bounds check: CurrentPageInfo indexes pages with this value directly, so
                // callers must keep it between -1 and PageCount - 1.
                currentPage = value;
            }
        }

        public FilePageInfo CurrentPageInfo {
            get { 
                if (PageCurrent >= 0) {
                    return this.documentInfo.pages[PageCurrent];
                }
                else {
                    return new FilePageInfo(); // empty page info struct
                }
            }
        }

        public bool IsMultipageFile
        {
            get { return PageCount > 1; }
        }

        public bool IsMultipageWorkingCopyFile { get; set; }

        public string MultipageOriginalFile { get; set; } = string.Empty;

        public int PageCount
        {
            get { return documentInfo.pageCount; }
        }

        public int WidthInPixels
        {
            get { return CurrentPageInfo.width; }
        }

        public double Width
        {
            // With no file loaded, WidthInPixels is 0 and Resolution is 300.
            get { return GalretiaUnits.Convert(WidthInPixels, unitType.Pixels, GalretiaUnits.CurrentUnits, Resolution); }
        }

        public int LengthInPixels
        {
            get { return CurrentPageInfo.length; }
        }

        public double Length
        {
            get { return GalretiaUnits.Convert(LengthInPixels, unitType.Pixels, GalretiaUnits.CurrentUnits, Resolution); }
        }

        public long Pixels
        {
            // Both factors are widened before multiplying, so 50000 × 50000 = 2,500,000,000 does
            // not overflow int.
            get { return (long)LengthInPixels * (long)WidthInPixels; }
        }

        public ScanModeType NativeScanMode
        {
            get {
                if (CurrentPageInfo.colorDepth == ColorDepthType.AUTO) {
                    return ScanModeType.COLOR24BIT;  // Actually, this should never happen, but present it in a nice way anyway
                }
                return CurrentPageInfo.colorDepth.ToLogicType();
            }
        }
    }
}
