/*
 * Exposes the file writer properties under the IMG_IO_W_ prefix and keeps three parallel lists,
 * Extensions, Formats and FormatsLocalized, in step with the current color depth. Formats are
 * sorted by name and followed by multipage variants carrying the MULTIPAGE_ prefix; SanitizeFormat
 * strips that prefix before a format is written to the engine. The SetValue override routes color
 * depth changes through SetColorDepth, which rebuilds the lists, and Initialize uses this to
 * snapshot the formats valid for each ScanModeType. LastFormat holds the most recent format per
 * scan mode, updated by UpdateLastFormat.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalretiaLog;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class FileWriterPropertyInterface : BasePropertyInterface
    {
        const string multipage = "MULTIPAGE_";
        public FileWriterPropertyInterface(ManagedTaskEngine engine) : base(engine, "IMG_IO_W_")
        {
            // Set before Initialize so the first list build already includes multipage formats.
            SupportMultipageFormats = true;
            Initialize();
        }

        public bool SupportMultipageFormats { private get; set; }
        public ReadOnlyCollection<string> Extensions { get; private set; }
        public ReadOnlyCollection<string> Formats { get; private set; }
        public ReadOnlyCollection<string> FormatsLocalized { get; private set; }
        private IDictionary<ScanModeType, List<string>> ValidFormats { get; set; }
        public IDictionary<ScanModeType, string> LastFormat { get; private set; }

        /// <summary>
        /// Order matters: Formats must exist before InitializeValidFormats copies it.
        /// </summary>
        private void Initialize()
        {
            ResetCurrentFormats();
            InitializeValidFormats();
            InitializeLastFormat();
        }

        /// <summary>
        /// Removes the prefix wherever it occurs, case-sensitively; MULTIPAGE_TIFF becomes TIFF.
        /// </summary>
        public static string SanitizeFormat(string format)
        {
            return format.Replace(multipage, "");
        }

        /// <summary>
        /// Setting the color depth goes through the SetValue override and so rebuilds Formats,
        /// which is then copied for that scan mode. The engine is left at the color depth of the
        /// last ScanModeType value.
        /// </summary>
        private void InitializeValidFormats()
        {
            ValidFormats = new Dictionary<ScanModeType, List<string>>();
            foreach (ScanModeType scanMode in Enum.GetValues(typeof(ScanModeType)))
            {
                string colorDepth = scanMode.ToColorDepth();
                SetValue("IMG_IO_W_ColorDepth", colorDepth, false);
                ValidFormats[scanMode] = new List<string>(Formats);
            }
        }

        private void InitializeLastFormat()
        {
            LastFormat = new Dictionary<ScanModeType, string>();
            foreach (ScanModeType scanMode in Enum.GetValues(typeof(ScanModeType)))
            {
                // Every scan mode starts at TIFF until UpdateLastFormat records another format.
                LastFormat[scanMode] = "TIFF";
            }
        }

        /// <summary>
        /// Reads the engine's current color depth and format and stores that format for the
        /// matching scan mode.
        /// </summary>
        public void UpdateLastFormat()
        {
            string colorDepth = (string) GetValue("IMG_IO_W_ColorDepth");
            ScanModeType scanMode = colorDepth.ToScanMode();
            string fileFormat = (string) GetValue("IMG_IO_W_Format");
            LastFormat[scanMode] = fileFormat;
        }

        /// <summary>
        /// The three enumerations are taken as parallel lists of equal length, since one index
        /// picks from each.
        /// </summary>
        private void ResetCurrentFormats()
        {
            List<string> extensionsCurrent = GetEnumeration<string>("IMG_IO_W_Extension", false);
            List<string> formatsCurrent = GetEnumeration<string>("IMG_IO_W_Format", false);
            List<string> formatsLocalizedCurrent = GetEnumeration<string>("IMG_IO_W_Format", true);

            // The lists are copied in format order so that the unsorted current lists keep their
            // index order, which is used below to find each format's extension.
            List<int> order = Enumerable.Range(0, formatsCurrent.Count).OrderBy(i => formatsCurrent[i]).ToList();
            // Example: current formats TIFF, JPEG, PDF give order 1, 2, 0, so formats become JPEG,
            // PDF, TIFF and each extension and localized name moves with its format.
            List<string> extensions = order.Select(i => extensionsCurrent[i]).ToList();
            List<string> formats = order.Select(i => formatsCurrent[i]).ToList();
            List<string> formatsLocalized = order.Select(i => formatsLocalizedCurrent[i]).ToList();
            if (SupportMultipageFormats)
            {
                List<string> multipageFormats = GetEnumeration<string>("IMG_IO_W_MultipageFormats", false);
                List<string> multipageFormatsLocalized = GetEnumeration<string>("IMG_IO_W_MultipageFormats", true);
                // Each multipage format found among the current formats is appended after the
                // sorted list with its plain format's extension, so PDF becomes MULTIPAGE_PDF.
                // Formats not found are skipped, and the appended entries are not sorted.
                for (int i = 0; i < multipageFormats.Count; ++i)
                {
                    int indexOfFormat = formatsCurrent.IndexOf(multipageFormats[i]);
                    if (indexOfFormat >= 0)
                    {
                        extensions.Add(extensionsCurrent[indexOfFormat]);
                        formats.Add(multipage + multipageFormats[i]);
                        formatsLocalized.Add(multipageFormatsLocalized[i]);
                    }
                }
            }
            Extensions = new ReadOnlyCollection<string>(extensions);
            Formats = new ReadOnlyCollection<string>(formats);
            FormatsLocalized = new ReadOnlyCollection<string>(formatsLocalized);
        }

        /// <summary>
        /// The lists are rebuilt even when the engine rejects the value.
        /// </summary>
        private bool SetColorDepth(string value)
        {
            bool retVal = base.SetValue("IMG_IO_W_ColorDepth", value, false);
            ResetCurrentFormats();
            return retVal;
        }

        public int PageCount { get; set; }

        /// <summary>
        /// Write-only; writes 1 or 0, and does nothing when the engine lacks the property.
        /// </summary>
        public bool AddLastPage
        {
            set
            {
                if (IsSupported("IMG_IO_W_MULTIPAGE_ADD_PAGE"))
                {
                    SetValue("IMG_IO_W_MULTIPAGE_ADD_PAGE", value ? 1 : 0, false);
                }
            }
        }

        /// <summary>
        /// Case-insensitive prefix check, unlike the case-sensitive removal in SanitizeFormat.
        /// </summary>
        public static bool IsMultipageFormat(string format)
        {
            return format.StartsWith(multipage, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads false and ignores writes when the engine lacks the property.
        /// </summary>
        public bool MultipageFileOpen
        {
            get
            {
                if (!IsSupported("IMG_IO_W_MULTIPAGE_MODE"))
                {
                    return false;
                }
                return (bool) GetValue("IMG_IO_W_MULTIPAGE_MODE");
            }
            set
            {
                if (!IsSupported("IMG_IO_W_MULTIPAGE_MODE"))
                {
                    return;
                }
                SetValue("IMG_IO_W_MULTIPAGE_MODE", value, false);
            }
        }

        public string MultipageTempFile { get; set; }

        /// <summary>
        /// Returns the prefixed name only if it is in the current Formats, otherwise null; the
        /// comparison is exact.
        /// </summary>
        public string GetMultipageFormat(string fileFormat)
        {
            string potentialMultipageFormat = multipage + fileFormat;
            return Formats.FirstOrDefault(x => (x == potentialMultipageFormat));
        }

        /// <summary>
        /// Classifies by FormatType; any type not listed is logged and treated as having no ICC
        /// support.
        /// </summary>
        public static bool SupportsIcc(string formatName)
        {
            FormatType formatType = formatName.ToFormatType();
            switch (formatType)
            {
                case FormatType.Bmp:
                case FormatType.Cals:
                case FormatType.Dwf:
                    return false;
                case FormatType.Jpeg:
                case FormatType.Jpeg2000:
                case FormatType.Jpeg2000Extended:
                case FormatType.Pdf:
                case FormatType.Tiff:
                case FormatType.Png:
                    return true;
                default:
                    Log.WriteLine(Log.Level.Error, string.Format("Unknown format ({0})", formatType));
                    return false;
            }
        }

        /// <summary>
        /// Names are matched case-insensitively. A color depth goes through SetColorDepth so the
        /// lists follow it, and a format value is written without its MULTIPAGE_ prefix; both cases
        /// read the value with as string. Other names reach the base with correctValue unchanged.
        /// </summary>
        public override bool SetValue(string name, object value, bool correctValue)
        {
            if (name.Equals("IMG_IO_W_ColorDepth", StringComparison.OrdinalIgnoreCase))
            {
                return SetColorDepth(value as string);
            }
            if(name.Equals("IMG_IO_W_Format", StringComparison.OrdinalIgnoreCase))
            {
                return base.SetValue("IMG_IO_W_Format", SanitizeFormat(value as string), false);
            }
            return base.SetValue(name, value, correctValue);
        }
    }
}
