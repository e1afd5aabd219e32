/*
 * Option structs for writing and reading image files. AutoWriterOptions and FileReaderOptions each
 * hold a format value next to one nested struct per format, and FileDocumentInfo describes the
 * pages of a file. All of them are structs, so nested blocks are copied on assignment, and a
 * changed copy has to be written back into its parent. The static Default members supply non-zero
 * starting values such as JPEG quality 85 and LZW TIFF compression.
 */
using TELSALIA.Logic.TaskWrapper.ImageTransfer;

namespace TELSALIA.Logic.TaskWrapper.File
{
    /// <summary>
    /// Members without explicit values count up from 0 in declaration order, so inserting one
    /// shifts the value of every member after it.
    /// </summary>
    public enum FileFormatType
    {
        FILETYPE_TIFF,
        FILETYPE_JPEG,
        FILETYPE_JPEG2000,
        FILETYPE_PNG,
        FILETYPE_BMP,
        FILETYPE_PDF,
        FILETYPE_CALS,
        FILETYPE_DWF,
        /// <summary>
        /// TIFF written with one IFD a page, as the stitching and book paths expect.
        /// </summary>
        Tiff6Ifd,
        Stitch,
        CLC_Layout,
        NestingXml,
        NestingSequence
    }

    public enum TiffCompressionType
    {
        Uncompressed,
        LZW,
        Packbit,
        Group3FAX,
        Group4FAX
    }

    public enum BmpCompressionType
    {
        Uncompressed,
        RunLengthEncoded
    }

    public enum CalsOrientationType
    {
        Deg0,
        Deg90,
        Deg180,
        Deg270
    }

    public enum CalsSubType
    {
        SourceOnly,
        Black,
        Color
    }

    public enum Jpeg2000CompressionModeType
    {
        FixedRatio,
        FixedFileSize,
        Lossless
    }

    public enum Jpeg2000SubType
    {
        Jp2,
        Jpx
    }

    public enum PdfVersion
    {
        Pdf16,
        PdfA1
    }

    public struct BaseWriterOptions
    {
        public string outputPath;
        public string iccPath;
        public bool commitJob;
    }

    public struct TIFWriterOptions
    {
        /// <summary>
        /// A zeroed struct means Uncompressed, the first member; AutoWriterOptions.Default picks
        /// LZW instead.
        /// </summary>
        public TiffCompressionType compression;
        public bool motorolaFormat;
        public bool bigTiff;
    }

    public struct JPGWriterOptions
    {
        /// <summary>
        /// 1 to 100.
        /// </summary>
        public int quality;

        /// <summary>
        /// A plain new JPGWriterOptions has quality 0, which is outside the 1 to 100 range, so
        /// Default sets 85.
        /// </summary>
        public static JPGWriterOptions Default => new JPGWriterOptions { quality = 85 };
    }

    public struct PNGWriterOptions
    {
        public int compression;
    }

    public struct JPG2000WriterOptions
    {
        public Jpeg2000CompressionModeType compressionMode;
        public Jpeg2000SubType subType;
        public int layers;
        public int ratio;
        public int sizeKb;
    }

    public struct PDFWriterOptions
    {
        public PdfVersion version;
        public bool flateCompression;
        /// <summary>
        /// PDF has its own JPEG block, separate from AutoWriterOptions.jpgOptions;
        /// AutoWriterOptions.Default sets both of them to quality 85.
        /// </summary>
        public JPGWriterOptions jpgOptions;
    }

    public struct DWFWriterOptions
    {
        /// <summary>
        /// AutoWriterOptions.Default fills only the JPEG block here, so the DWF TIFF block stays
        /// Uncompressed.
        /// </summary>
        public TIFWriterOptions tifOptions;
        public JPGWriterOptions jpgOptions;
    }

    public struct CALSWriterOptions
    {
        public CalsOrientationType orientation;
        public CalsSubType subType;
    }

    public struct BMPWriterOptions
    {
        public bool topUp;
        public BmpCompressionType compression;
    }

    public struct CLCWriterOptions
    {
        public string layoutFile;
        public string tmpFolder;
        public bool centerLoad;
    }

    public struct StitchWriterOptions
    {
        public bool rotateWhenStitching;
    }

    /// <summary>
    /// One output file: the format picks which of the per-format blocks the writer reads.
    /// </summary>
    public struct AutoWriterOptions
    {
        public FileFormatType fileFormat;
        public BaseWriterOptions baseOptions;
        public TIFWriterOptions tifOptions;
        public PNGWriterOptions pngOptions;
        public JPGWriterOptions jpgOptions;
        public JPG2000WriterOptions jpg2000Options;
        public PDFWriterOptions pdfOptions;
        public DWFWriterOptions dwfOptions;
        public CALSWriterOptions calsOptions;
        public BMPWriterOptions bmpOptions;
        public CLCWriterOptions clcOptions;
        public StitchWriterOptions StitchOptions;

        /// <summary>
        /// Starts as LZW TIFF with every JPEG block at quality 85. baseOptions is left zeroed, so
        /// outputPath and iccPath stay null and commitJob stays false until they are set; all other
        /// blocks also stay zeroed.
        /// </summary>
        public static AutoWriterOptions Default => new AutoWriterOptions
        {
            fileFormat = FileFormatType.FILETYPE_TIFF,
            tifOptions = new TIFWriterOptions { compression = TiffCompressionType.LZW },
            jpgOptions = JPGWriterOptions.Default,
            pdfOptions = new PDFWriterOptions { version = PdfVersion.Pdf16, jpgOptions = JPGWriterOptions.Default },
            dwfOptions = new DWFWriterOptions { jpgOptions = JPGWriterOptions.Default }
        };
    }

    public struct FilePathOptions
    {
        /// <summary>
        /// The file to read; for nesting and sequence prints, the list of files.
        /// </summary>
        public string inputPath;
        public string outputIccPath;
    }

    public struct CLCReaderOptions
    {
        public bool landscape;
    }

    public struct NestingOptions
    {
        public float max_width;
    }

    public struct FileReaderOptions
    {
        public FileFormatType format;
        public FilePathOptions pathOptions;
        public CLCReaderOptions clcOptions;
        public NestingOptions nestingOptions;

        /// <summary>
        /// Only the format is set; pathOptions.inputPath stays null until the caller fills it.
        /// </summary>
        public static FileReaderOptions Default => new FileReaderOptions { format = FileFormatType.FILETYPE_TIFF };
    }

    public struct FilePageInfo
    {
        public int width;
        public int length;
        public int resolution;
        public ColorDepthType colorDepth;
    }

    public struct FileDocumentInfo
    {
        public FileFormatType format;
        public int pageCount;
        public FilePageInfo[] pages;

        /// <summary>
        /// pages starts as an empty array rather than null, matching pageCount 0, so it can be
        /// enumerated without a null check.
        /// </summary>
        public static FileDocumentInfo Default => new FileDocumentInfo
        {
            format = FileFormatType.FILETYPE_TIFF,
            pageCount = 0,
            pages = new FilePageInfo[0]
        };
    }
}
