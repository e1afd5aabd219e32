/*
 * Holds what is known about the image file currently opened for reading, and the limits of the
 * preview filters, by querying a task engine through properties prefixed "IMG_IO_R_" and "FM_".
 * Setting the current file name validates the file, hands it to the engine, and derives the native
 * scan mode from the engine's reported color depth. Assigning that scan mode writes "FM_propMode"
 * and then calls ResetSpecs, which re-reads format, size and resolution and refreshes every filter
 * range. The lists of formats, extensions, color depths and modes are fetched lazily and cached.
 * ResetSpecs clears only the color-depth and mode caches, so formats and extensions are fetched
 * once. A batch list of file paths is kept separately from the current file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Galretia.BusinessEngine;
using Galretia.BusinessEngine.TaskEngineWrapper;
using System.Runtime.CompilerServices;
using GalretiaLog;
using System.Globalization;

namespace Galretia.BusinessEngine
{

    /// <summary>
    /// The base receives the task engine and the "IMG_IO_R_" prefix. Every property name this class
    /// passes to GetProperty and SetProperty is written out in full, including the "FM_" ones.
    /// </summary>
    public class GalretiaInputFileSpecs : GalretiaImageAdjustSpecsBase
    {
         
        string _fileName;                   // This is display filename , because acuscan3 does not have a display filename                             
        string _fileNameDisplay;            // this is used by [lib]Acuscan3 only to track the display filename that it is accessing so that the 
                                            // 'save settings as..' feature can use the file name
        string _fileFormat;
        int _resolution;
        internal Double _width, _length;

        ReadOnlyCollection<string> _formats;
        ReadOnlyCollection<string> _formatsLocalized;
        IList<string> _invalidExtensionsFilter;
        ReadOnlyCollection<string> _extensions;
        ReadOnlyCollection<string> _validExtensions;
        ReadOnlyCollection<string> _colorDepths;
        ReadOnlyCollection<SCANMODE> _modeLegalSet;
        ReadOnlyCollection<string> _modeLegalSetLocalized;
        /// <summary>
        /// Kept apart from the current file. Paths are stored exactly as given and compared with
        /// case-sensitive string equality.
        /// </summary>
        Collection<string> _batchFileList = new Collection<string>();

        /// <summary>
        /// Derived from the color depth the engine reports for the loaded file, and reset to
        /// COLOR24BIT when the file name is cleared.
        /// </summary>
        internal SCANMODE _nativeScanMode = SCANMODE.COLOR24BIT;
        /// <summary>
        /// Written only through the CurrentScanMode setter, which also pushes the mode to the
        /// engine and refreshes the specs.
        /// </summary>
        SCANMODE _currentScanMode;

       

        
        public GalretiaInputFileSpecs(TaskEngine newTE)
            : base(newTE, "IMG_IO_R_")
        {
            // No file is set yet, so ResetSpecs skips the file properties and only loads the
            // filter ranges.
            ResetSpecs();
        }

      

        /// <summary>
        /// Null and empty values are treated alike and clear all file specs. Any other value must
        /// name an existing file, or FileNotFoundException is thrown.
        /// </summary>
        internal string CurrentFileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if ((value == null) || (value.Length == 0))
                {
                    _fileFormat = "";
                    _resolution = 0;
                    _width = 0;
                    _length = 0;
                    _fileName = "";
                    _nativeScanMode = SCANMODE.COLOR24BIT;
                    // Going through the setter runs ResetSpecs. Because _fileName is already
                    // empty, only the ranges are reloaded and the cached sets are cleared.
                    CurrentScanMode = _nativeScanMode;
                    // When the engine refuses the empty name, the method returns before
                    // CurrentFileNameDisplay is updated.
                    if (!SetProperty("IMG_IO_R_FileName", _fileName, false))
                        return;

                
                }
                else
                {
                    if (!System.IO.File.Exists(value))
                        throw new FileNotFoundException();

                    // The specs are zeroed before the engine is asked. If the engine rejects the
                    // file, these zeros remain while _fileName keeps the previous path.
                    _fileFormat = "";
                    _resolution = 0;
                    _width = 0;
                    _length = 0;

                    // Both a false result and an exception end the setter quietly. In that case
                    // _fileName and the display name are left unchanged.
                    try
                    {
                        if (!SetProperty("IMG_IO_R_FileName", value, false))
                            return;
                    }
                    catch
                    {
                        return; 
                    }

                    // This must be assigned before CurrentScanMode is set below. ResetSpecs reads
                    // file properties only when CurrentFileName is non-empty.
                    _fileName = value;

                    // The color depth comes from the engine after it has opened the file. Each
                    // recognised string fixes the native mode, and the CurrentScanMode assignment
                    // in that branch reloads format, size and resolution through ResetSpecs.
                    string colorDepth = (string)GetProperty("IMG_IO_R_ColorDepth");

                    if (colorDepth == "Gray")
                    {
                        _nativeScanMode = SCANMODE.GRAYTONE;
                        CurrentScanMode = _nativeScanMode;
                    }
                    else if (colorDepth == "8bitIdx")
                    {
                        _nativeScanMode = SCANMODE.COLORINDEXED;
                        CurrentScanMode = _nativeScanMode;
                    }
                    else if (colorDepth == "Color")
                    {
                        _nativeScanMode =  SCANMODE.COLOR24BIT;
                        CurrentScanMode = _nativeScanMode;
                    }
                    else if (colorDepth == "B/W")
                    {
                        _nativeScanMode = SCANMODE.BWTHRESHOLD;
                         CurrentScanMode = _nativeScanMode;
                    }

              

                }

                // Reached after a successful set or a successful clear, so the display name
                // follows the accepted file name.
                CurrentFileNameDisplay = _fileName;
            }
        }

        /// <summary>
        /// The internal setter lets code in this assembly show a name different from the loaded
        /// path.
        /// </summary>
        public string CurrentFileNameDisplay
        {
            get
            {
                return _fileNameDisplay;
            }
            internal set
            {
                _fileNameDisplay = value;
            }
        }

        /// <summary>
        /// This write-only public entry point runs the same validation and can throw the same
        /// FileNotFoundException as CurrentFileName.
        /// </summary>
        public string FileToLoad
        {
            set { CurrentFileName = value; }
        }

        public string FileFormat
        {
            get
            {
                return _fileFormat;
            }
        }

        /// <summary>
        /// Depends on the file's native mode, not on the mode currently selected. A gray or
        /// black-and-white file reports false even if a color mode is chosen later.
        /// </summary>
        public bool CanColor
        {
            get
            {
                return _nativeScanMode == SCANMODE.COLOR24BIT;
            }
        }

        public int Resolution
        {
            get
            {
                return _resolution;
            }
        }
        public Double WidthInPixels
        {
            get
            {
                return _width;
            }
        }

        /// <summary>
        /// The stored pixel count is converted to GalretiaUnits.CurrentUnits, with _resolution
        /// passed as the pixel density. ResetSpecs replaces a resolution of 0 with 300 when a file
        /// is loaded.
        /// </summary>
        public Double Width
        {
            get
            {

                Double value = GalretiaUnits.Convert(_width, GalretiaUnits.unitType.pixels,
                        GalretiaUnits.CurrentUnits, _resolution);

                return value;
            }
        }
        public Double LengthInPixels
        {
            get
            {
                return _length;
            }
        }

        public Double Length
        {
            get
            {

                Double value = GalretiaUnits.Convert(_length, GalretiaUnits.unitType.pixels,
                        GalretiaUnits.CurrentUnits, _resolution);

                return value;
            }
        }

        /// <summary>
        /// Each dimension is truncated to long before multiplying, so the product is computed in 64
        /// bits. For example, 2550 by 3300 gives 8415000.
        /// </summary>
        public long Pixels
        {
            get
            {
                return (long)_length * (long)_width;
            }
        }

        public bool CanBatch
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// A new list is built on every call. The caller's snapshot does not follow later adds or
        /// removes.
        /// </summary>
        public ReadOnlyCollection<string> BatchFileList
        {
            get
            {
                // return copy of list 
                return new ReadOnlyCollection<string>(new List<string>(_batchFileList));

            }
        }

        /// <summary>
        /// An empty path or a path to a missing file throws FileNotFoundException. A path already
        /// in the list is ignored, so each path appears once.
        /// </summary>
        public void AddFileToBatchList(string fullFilePath)
        {
            // throw FileNotFoundEx if it does not really exist
            if ((fullFilePath.Length == 0) || (!System.IO.File.Exists(fullFilePath)))
                throw new FileNotFoundException();

            if (_batchFileList.Contains(fullFilePath))
                return;

            _batchFileList.Add(fullFilePath);
        }


        /// <summary>
        /// Quietly does nothing when the list is empty, the path is empty, or the path is not in
        /// the list.
        /// </summary>
        public void RemoveFileFromBatchList(string fullFilePath)
        {
            if (_batchFileList.Count < 1)
                return;

            if (fullFilePath.Length == 0)
                return;

            if (!_batchFileList.Contains(fullFilePath))
                return;

            _batchFileList.Remove(fullFilePath);
        }

        /// <summary>
        /// Cached after the first fetch, and never cleared by ResetSpecs.
        /// </summary>
        public ReadOnlyCollection<string> Formats
        {
            get
            {
                if (_formats == null)
                {
                    _formats = GetPropertyLegalSet<string>("IMG_IO_R_FileFormat",false);
                }
                return _formats;
            }
        }

        /// <summary>
        /// Fetches the same "IMG_IO_R_FileFormat" legal set with the flag set to true, and caches
        /// it separately from Formats.
        /// </summary>
        public ReadOnlyCollection<string> FormatsLocalized
        {
            get
            {
                if (_formatsLocalized == null)
                {
                    _formatsLocalized = GetPropertyLegalSet<string>("IMG_IO_R_FileFormat",true);
                }
                return _formatsLocalized;
            }
        }

        /// <summary>
        /// This is a list of invalid File Extensions (not formats) for input files.
        /// This list can be used to prevent the document from even trying to open 
        /// certain FileExtensions. 
        /// For example if a client does not ship its input gui with the 'Pdf reader' (to reduce complexity)
        /// it can add 'pdf', 'PDF' to this list which will prevent this class from even attempting to try
        /// and open pdf files causing an error pop up and basically maintaning the original 'selected file'.
        /// This way the document will not have to deal with the guy typing in c:\temp\foo.pdf into the imput
        /// filename box.. this way it never allows the document/input file-selection to save a file even
        /// appear to be editing a file that is invalid for the input box -- because the validate on save will
        /// always look at this list of invalid extensions...
        /// </summary>
        public virtual IList<string> InvalidExtensionsFilter
        {
            get
            {
                return _invalidExtensionsFilter;
            }
            set
            {
                // The list is kept by reference, but the filtered result is computed only here.
                // Later edits to the same list take effect only when it is assigned again.
                _invalidExtensionsFilter = value;
                UpdateValidExtensions();
            }
        }

        /// <summary>
        /// Clears the ValidExtensions and recalculates them based on the valid Extensions and the
        /// InvalidExtensionsFilter
        /// </summary>
        private void UpdateValidExtensions()
        {
            // The raw extension list is fetched once. If the engine returns null, the fetch is
            // retried on each call.
            if (_extensions == null)
            {
                _extensions = GetPropertyLegalSet<string>("IMG_IO_R_Extension",false);
            }


            if (_extensions == null)
            {
                _validExtensions = null;
            }
            else
            {

                // If no invalid Extensions filter, then we are done and just use the _extensions
                if (InvalidExtensionsFilter == null)
                {
                    // With no filter, the engine's list is used as is, by reference.
                    _validExtensions = _extensions;
                    return;
                }

                // Loop through the  _extensions and remove invalidExtensions
                List<string> tempExtensionList = new List<string>();

                bool bIsInvalidExtension;
                // Each extension is kept unless it matches a filter entry ordinally while ignoring
                // case. For example, {"tif","pdf","jpg"} filtered by {"PDF"} gives {"tif","jpg"}.
                foreach (string s in _extensions)
                {

                    bIsInvalidExtension = false;
                    // Add any string to list if that string is not in _invalidExtensionsFilter
                    foreach (string invalidExtension in InvalidExtensionsFilter)
                    {
                        if (s.Equals(invalidExtension, StringComparison.OrdinalIgnoreCase))
                        {
                            bIsInvalidExtension = true;
                            break;
                        }
                    }

                    if (!bIsInvalidExtension)
                    {
                        tempExtensionList.Add(s);
                    }
                }

                _validExtensions = new ReadOnlyCollection<string>(tempExtensionList);

            }
        }

        public ReadOnlyCollection<string> Extensions
        {
            get
            {
                // Null means either not yet computed or unavailable from the engine. In both cases
                // a recalculation is attempted.
                if (_validExtensions == null)
                {
                    UpdateValidExtensions();
                }
                return _validExtensions;
            }
        }


        public ReadOnlyCollection<string> ColorDepths
        {
            get
            {
                if (_colorDepths == null)
                {
                    _colorDepths = GetPropertyLegalSet<string>("IMG_IO_R_ColorDepth",false);
                }
                return _colorDepths;
            }
        }

        /// <summary>
        /// Builds two parallel lists from the engine's mode strings. Entries in the raw and
        /// localized sets are paired by index, so both sets must come back in the same order and
        /// length.
        /// </summary>
        private void InitializeModeSets()
        {
            ReadOnlyCollection<string> scanStrs = GetPropertyLegalSet<string>("FM_propMode",false);
            ReadOnlyCollection<string> scanStrsLocalized = GetPropertyLegalSet<string>("FM_propMode", true);
            Collection<SCANMODE> tempModes = new Collection<SCANMODE>();
            Collection<string> tempModesLocalized = new Collection<string>();

            // Skipped entries are left out of both lists together, which keeps positions aligned.
            // For example, {"ModeBWThreshold","ModeRGB8bitIndexed","ModeGraytone"} yields
            // BWTHRESHOLD and GRAYTONE with localized entries 0 and 2.
            for (int x = 0; x < scanStrs.Count; x++)
            {
                switch (scanStrs[x])
                {

                    // TE currently returns a mode that it can not handle - 9/9/2001
                    case "ModeRGB8bitIndexed":
                        // COLORINDEXED therefore never appears in ModeLegalSet, even though a file
                        // can report it as its native mode.
                        continue;

                    case "ModeBWThreshold":
                        tempModes.Add(SCANMODE.BWTHRESHOLD);
                        tempModesLocalized.Add(scanStrsLocalized[x]);

                        continue;

                    case "ModeBWAdaptive":
                        tempModes.Add(SCANMODE.BWADAPTIVE);
                        tempModesLocalized.Add(scanStrsLocalized[x]);
                        
                        continue;

                    case "ModeGraytone":
                        tempModes.Add(SCANMODE.GRAYTONE);
                        tempModesLocalized.Add(scanStrsLocalized[x]);
                        
                        continue;


                    case "ModeRGB24bit":
                        tempModes.Add(SCANMODE.COLOR24BIT);
                        tempModesLocalized.Add(scanStrsLocalized[x]);
                        continue;


                    // Unrecognised mode strings are dropped from both lists.
                    default:
                        continue;
                }
            }

            _modeLegalSet = new ReadOnlyCollection<SCANMODE>(tempModes);
            _modeLegalSetLocalized = new ReadOnlyCollection<string>(tempModesLocalized);
        }


        /// <summary>
        /// ResetSpecs sets this to null after every scan mode change, so the next read queries the
        /// engine again.
        /// </summary>
        public ReadOnlyCollection<SCANMODE> ModeLegalSet
        {
            get
            {
                if (_modeLegalSet == null)
                {
                    InitializeModeSets();
                }
                return _modeLegalSet;
            }
        }
        // This is the localized version of public ReadOnlyCollection<SCANMODE> ModeLegalSet
        public ReadOnlyCollection<string> ModeLegalSetLocalized
        {
            get
            {
                if (_modeLegalSetLocalized == null)
                {
                    InitializeModeSets();
                }
                return _modeLegalSetLocalized;
            }
        }

        internal SCANMODE CurrentScanMode
        {
            get
            {
                return _currentScanMode;
            }
            set
            {
                // The result of SetProperty is not checked. The field and ResetSpecs run whether
                // or not the engine accepted the mode.
                _currentScanMode = value;
                string scanModeStr = ScanModeToScanModeString(value);
                SetProperty("FM_propMode", scanModeStr, false);
                // Runs after the mode is written, so the ranges and reloaded file specs are
                // queried with the new mode already set.
                ResetSpecs();
            }
        }

        public SCANMODE NativeScanMode
        {
            get
            {
                return _nativeScanMode;
            }
        }

        /// <summary>
        /// Maps a mode to the engine's "FM_propMode" string. Values outside the five listed are
        /// logged at Alert level and mapped to "ModeGraytone".
        /// </summary>
        public static string ScanModeToScanModeString(SCANMODE mode)
        {
            switch (mode)
            {
                case SCANMODE.BWTHRESHOLD:
                    return ("ModeBWThreshold");

                case SCANMODE.BWADAPTIVE:
                    return ("ModeBWAdaptive");

                case SCANMODE.COLOR24BIT:
                    return ("ModeRGB24bit");

                case SCANMODE.COLORINDEXED:
                    return ("ModeRGB8bitIndexed");

                case SCANMODE.GRAYTONE:
                    return ("ModeGraytone");

                default:
                    Log.WriteLine(Log.Level.Alert, string.Format(CultureInfo.InvariantCulture, "Invalid scan mode {0}.", mode));
                    return ("ModeGraytone");
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Any string not listed, including "bmp" in lower
        /// case, comes back unchanged.
        /// </summary>
        private static string ConvertReaderFormatToWriterFormat(string fileName)
        {
            if (fileName == "Bmp")
            {
                return "BMP";
            }
            else if (fileName == "Tiff")
            {
                return "TIFF";
            }
            else if (fileName == "Jpeg")
            {
                return "JPG";
            }
            else if (fileName == "Pdf")
            {
                return "PDF";
            }
            else if (fileName == "Cals")
            {
                return "CALS";
            }
            else if (fileName == "Jp2")
            {
                return "JP2";
            }
            else if (fileName == "Jpx")
            {
                return "JPX";
            }
            else 
            {
                return fileName;
            }
        }

 

        /// <summary>
        /// Reloads format, width, length and resolution from the engine only when a task engine and
        /// a non-empty file name exist. It always re-reads every filter range from the engine and
        /// always clears the color-depth and mode caches.
        /// </summary>
        private void ResetSpecs()
        {
            if (TE != null && CurrentFileName != null && CurrentFileName.Length > 0)
            {
                _fileFormat = (string)GetProperty("IMG_IO_R_FileFormat");
                _fileFormat = ConvertReaderFormatToWriterFormat(_fileFormat);

                // The engine's values are unboxed as int. A boxed value of any other type throws
                // InvalidCastException.
                _width = (int)GetProperty("IMG_IO_R_ImageWidth");
                _length = (int)GetProperty("IMG_IO_R_ImageLength");
                _resolution = (int)GetProperty("IMG_IO_R_Resolution");
                // A file that reports no resolution is treated as 300, so Width and Length still
                // have a non-zero density to convert with.
                if (_resolution == 0)
                {
                    _resolution = 300;
                }
            }
    
            // 'FM_' parameters are preview filters 
            BrightnessRange.GetPropertyRange(TE, "FM_propBrightness");
            ContrastRange.GetPropertyRange(TE, "FM_propContrast");
            GammaRange.GetPropertyRange(TE, "FM_propGammaValue");
            WhitePointRange.GetPropertyRange(TE, "FM_propWhitePoint");
            BlackPointRange.GetPropertyRange(TE, "FM_propBlackPoint");
            EnhanceWhiteRange.GetPropertyRange(TE, "FM_propDummyCLCEnhanceWhite"); 
            EnhanceBlackRange.GetPropertyRange(TE, "FM_propDummyCLCEnhanceBlack"); 
            UnsharpRadiusRange.GetPropertyRange(TE, "FM_propUnsharpRadius");
            UnsharpIntensityRange.GetPropertyRange(TE, "FM_propUnsharpIntensity");
            UnsharpThresholdRange.GetPropertyRange(TE, "FM_propUnsharpThreshold");
            SmoothenRange.GetPropertyRange(TE, "FM_propBlur");

            SaturationRange.GetPropertyRange(TE, "FM_propSaturation");
            BwThresholdRange.GetPropertyRange(TE, "FM_propThreshold");
            BwAdaptiveLevelRange.GetPropertyRange(TE, "FM_propAdaptiveLevel");
            DespeckleRange.GetPropertyRange(TE, "FM_propDespeckle");
            HolefillRange.GetPropertyRange(TE, "FM_propHolefill");

            // Forces ColorDepths, ModeLegalSet and ModeLegalSetLocalized to be fetched again after
            // a mode or file change.
            _colorDepths = null;
            _modeLegalSet = null;
            _modeLegalSetLocalized = null;
        }
    }
}
