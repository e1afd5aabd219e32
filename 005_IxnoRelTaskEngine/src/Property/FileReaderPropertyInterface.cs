/*
 * Exposes the format, page count and per-page size, resolution and color depth of one file,
 * fetched from the task engine when CurrentFile is set. Setting CurrentFile first resets all
 * document and page state, then loads the file's document info synchronously. Page-level
 * properties read documentInfo.pages at PageCurrent. When PageCurrent is -1 they read an empty
 * FilePageInfo instead. Width and Length convert those pixel counts into the current units at
 * Resolution.
 */
using System.Collections.Generic;
using System.Linq;
using IxnoRel.Primitives;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.TaskEngine.Interfaces;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;

namespace IxnoRel.TaskEngine.Property
{
    public class FileReaderPropertyInterface : IFileReaderPropertyInterface
    {
        private readonly ITaskEngine engine;
        protected FileDocumentInfo documentInfo;
        private List<FormatType> validFormats;
        private string currentFile;

        public FileReaderPropertyInterface(ITaskEngine engine)
        {
            this.engine = engine;
            ClearDocumentInfo();
        }

        private void ClearDocumentInfo()
        {
            documentInfo = FileDocumentInfo.Default;
            ClearPageInfo();
        }

        private void ClearPageInfo()
        {
            PageCurrent = -1;
            IsMultipageWorkingCopyFile = false;
            MultipageOriginalFile = string.Empty;
        }

        /// <summary>
        /// Blocks on the engine task with Wait. Info is accepted only when it reports at least one
        /// page, and then the first page is selected. A missing or zero-page file returns false and
        /// leaves the cleared default info in place.
        /// </summary>
        private bool UpdateDocumentInfo(string file)
        {
            if (System.IO.File.Exists(file))
            {
                var extraction = engine.GetFileDocumentInfo(file);
                extraction.Wait();
                if (extraction.Result.pageCount > 0)
                {
                    documentInfo = extraction.Result;
                    PageCurrent = 0;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Built once on first access, so every caller gets the same list instance and any change
        /// made to it persists.
        /// </summary>
        public List<FormatType> ValidFormats
            => validFormats ?? (validFormats = new[]
            {
                FormatType.Bmp,
                FormatType.Cals,
                FormatType.Jpeg,
                FormatType.Jpeg2000,
                FormatType.Jpeg2000Extended,
                FormatType.Pdf,
                FormatType.Png,
                FormatType.Tiff,
            }.ToList());

        public string CurrentFile
        {
            get => currentFile;
            set
            {
                // Runs before validation, so a FileNotFoundException leaves the document info
                // cleared while currentFile keeps its previous value.
                ClearDocumentInfo();
                // Null and empty both become "", which skips the existence check and ends with
                // currentFile "", unloading the file.
                value = value ?? "";
                if (!string.IsNullOrEmpty(value) && !System.IO.File.Exists(value))
                {
                    throw new System.IO.FileNotFoundException();
                }
                if (UpdateDocumentInfo(value))
                {
                    currentFile = value;
                }
                else
                {
                    // Reached for an existing file whose info reports zero pages.
                    currentFile = "";
                }
            }
        }

        public FormatType FileFormat => documentInfo.format.ToLogicType(documentInfo.pageCount);
        /// <summary>
        /// A resolution of 0, including the empty page used when nothing is loaded, falls back to
        /// 300.
        /// </summary>
        public int Resolution => (CurrentPageInfo.resolution != 0) ? CurrentPageInfo.resolution : 300;
        public int PageCurrent { get; set; }
        /// <summary>
        /// PageCurrent is publicly settable, so callers must keep it between 0 and PageCount - 1 or
        /// set it to -1.
        /// </summary>
        public FilePageInfo CurrentPageInfo => (PageCurrent >= 0) ? documentInfo.pages[PageCurrent] : new FilePageInfo();
        public bool IsMultipageFile => PageCount > 1;
        public bool IsMultipageWorkingCopyFile { get; set; }
        public string MultipageOriginalFile { get; set; }
        public int PageCount => documentInfo.pageCount;
        public int WidthInPixels => CurrentPageInfo.width;
        public double Width => GalretiaUnits.Convert(WidthInPixels, unitType.pixels, GalretiaUnits.CurrentUnits, Resolution);
        public int LengthInPixels => CurrentPageInfo.length;
        public double Length => GalretiaUnits.Convert(LengthInPixels, unitType.pixels, GalretiaUnits.CurrentUnits, Resolution);
        /// <summary>
        /// Multiplies in long, so 100000 by 100000 gives 10000000000, which would overflow int.
        /// Checked throws if even long overflows.
        /// </summary>
        public long Pixels => checked((long)LengthInPixels * WidthInPixels);
        /// <summary>
        /// A Default color depth is reported as 24-bit color.
        /// </summary>
        public ScanModeType NativeScanMode => (CurrentPageInfo.colorDepth == ColorDepthType.Default) ? ScanModeType.COLOR24BIT : CurrentPageInfo.colorDepth.ToLogicType();
        public ColorDepthType ColorDepth => CurrentPageInfo.colorDepth;
        public bool Is16Bit => CurrentPageInfo.colorDepth == ColorDepthType.COLORDEPTH_GRAY16 || CurrentPageInfo.colorDepth == ColorDepthType.COLORDEPTH_COLOR48;
    }
}
