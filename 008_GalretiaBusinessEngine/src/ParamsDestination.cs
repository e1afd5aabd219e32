/*
 * Keeps the destination settings of a scan or file job as parameter items: scan mode, file or
 * printer destination, file name and format, output sizing, print options, ICC choices and
 * thumbnail options. It keeps those items in step with the output file specs and printer specs
 * objects, and saves or loads them through profiles. A scan mode change goes through
 * ChangeScanMode and SetDestinationScanMode into UpdateFileFormatList. That path writes the colour
 * depth to the file specs, rebuilds the valid format list, and picks a format for the mode from a
 * per-mode memory. Advanced file properties are built on first access into a dictionary keyed by
 * property name, with their first value taken from the last loaded settings file, and are synced
 * again on every format change and reset. A printer name change loads that printer's preset and
 * rebuilds the quality, paper source, copies and media lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using AMS.Profile;
// errorhandling
using GalretiaLog;

namespace Galretia.BusinessEngine
{
    using Galretia.BusinessEngine.TaskEngineWrapper;

    /// <summary>
    /// ParamDestination class
    /// </summary>
    public class ParamsDestination : ParamsWithModeBase
    {
        #region fields

        /// <summary>
        /// _theRegionParams
        /// </summary>
        private ParamsScanRegions _theRegionParams;

        /// <summary>
        /// Output file specs shared by almost every method here: the colour depth, the format and
        /// each advanced property value are pushed into it, and valid format and property lists are
        /// read back from it.
        /// </summary>
        private readonly GalretiaOutputFileSpecs FileSpecs;
        private readonly GalretiaPrinterSpecs PrinterSpecs;
        /// <summary>
        /// Engine handed only to the input ICC profile name lookup in UpdateInputIccEnums.
        /// </summary>
        private readonly TaskEngine _engine;
        private GalretiaInputFileSpecs _inputFileSpecs;
        private GalretiaScannerSpecs _scannerSpecs;

        // in ChangeScanMode there might be a loop because selection of a format also tries to set the scanmode. To prevent this
        // we use this boolean.
        private bool inChangeScanmode;

        // to prevent call of Update Printer if the printerName is set to the same value
        private string _sOldPrinterName;

        /// <summary>
        /// Name of the profile passed to the last LoadSettings; GetAdvancedFileProperty opens this
        /// file to read the saved value of an advanced property when it first builds the entry.
        /// </summary>
        private string _settingsFileName;
        private string _saveFilename;
        /// <summary>
        /// Destination parameters created in CreateProperties; each one that is listed there in
        /// ParamsWithNullArg is loaded and saved by the base class unless it is also listed in
        /// ParamsNotToSaveAndLoad.
        /// </summary>
        public ParamItemEnumSimple<DESTINATIONS> Destination;
        public ParamItemEnumSimple<FILEDESTINATIONS> FileDestination;
        public ParamItemUnitSimpleReadOnly OutputWidth;
        public ParamItemRangeSimpleReadOnly<double> OutputScale;
        public ParamItemUnitSimpleReadOnly OutputLength;
        public ParamItemUnitSimpleReadOnly OutputXOffset;
        public ParamItemUnitSimpleReadOnly OutputYOffset;
        public ParamItemEnumSimpleReadOnly<SIZEMETHOD> OutputSizeMethod;
        public ParamItemSimple<string> FileName;
        public ParamItemSimple<string> FilePath;
        /// <summary>
        /// Valid values come from FileSpecs.Formats with FileSpecs.FormatsLocalized as display
        /// strings, rebuilt on every scan mode change.
        /// </summary>
        public ParamItemEnumSimple<string> FileFormat;
        public ParamItemEnumSimple<IFFILEEXISTS> IfFileExists;
        public ParamItemEnumSimple<string> FileIccFile;
        public ParamItemSimple<bool> InheritFilename;
        public ParamItemSimple<string> PrinterName;
        /// <summary>
        /// Its range and default follow the selected printer; UpdatePrintNumberOfCopies clamps the
        /// value into that range.
        /// </summary>
        public ParamItemRangeSimple<int> NumPrintCopies;
        public ParamItemEnumSimple<COLORMANAGEMENTMODE> PrintColorManagementMode;
        public ParamItemEnumSimple<string> PrintICCFileSource;
        public ParamItemSimple<string> ThumbnailFilename;
        public ParamItemSimple<bool> ThumbnailFileActivated;
        public ParamItemSimple<int> ThumbnailWidth;

        public ParamItemSimple<string> PrintICCProfileDestination;
        public ParamItemEnumSimple<ICCRENDERINTENT> PrintICCRenderIntent;
        public ParamItemSimple<string> PrintCLCProfile;
        public ParamItemEnumSimple<string> PrintMediaName;
        public ParamItemEnumSimple<string> PrintQuality;
        public ParamItemEnumSimple<string> PrintPaperSource;

        /// <summary>
        /// Chosen in the constructor; when false, output sizes default from InputFileSpecs instead
        /// of ScannerSpecs, ScanMode is neither loaded nor saved, and Destination, FileIccFile and
        /// PrintICCFileSource are left out of persistence.
        /// </summary>
        private bool _bIsScanDestination = true;
        /// <summary>
        /// Advanced file properties keyed by the file spec property name, filled lazily by
        /// GetAdvancedFileProperty or SetAdvancedFileProperty; each entry forwards its ParamChanged
        /// as a destination parameter change, and ClearUnsafeAdvancedProps prunes it on scan mode
        /// changes.
        /// </summary>
        private Dictionary<string, ParamItemSimple<object>> _advancedFilePropsDict =
            new Dictionary<string, ParamItemSimple<object>>();
        /// <summary>
        /// For each scan mode, the list of valid file formats seen the last time
        /// UpdateFileFormatList ran while that mode was active; modes never visited have no entry.
        /// </summary>
        private Dictionary<SCANMODE, List<string>> _validFormatsInModes = new Dictionary<SCANMODE, List<string>>();
        /// <summary>
        /// Last format chosen per scan mode; SetFileDefaults seeds the five modes it names, and
        /// UpdateFileFormatList indexes this dictionary by the current mode, so the mode must have
        /// an entry before a format fallback is needed.
        /// </summary>
        private Dictionary<SCANMODE, string> _lastFormatInModes = new Dictionary<SCANMODE, string>();

        #endregion

        #region constructors and Init

        /// <summary>
        /// The call order matters: parameters must exist before handlers attach, printer lists and
        /// valid enums must be set before Reset checks defaults against them, Reset seeds the
        /// per-mode format memory that UpdateFileFormatList reads, and ChangeScanMode finally
        /// applies the mode to the file specs and fires DEST_SCANMODE.
        /// </summary>
        public ParamsDestination(GalretiaOutputFileSpecs fileSpecs, GalretiaPrinterSpecs printerSpecs,
                                 TaskEngine engine, string destination, bool bIsScanDestination)
            : base(destination)
        {
            _bIsScanDestination = bIsScanDestination;
            FileSpecs = fileSpecs;
            PrinterSpecs = printerSpecs;
            _engine = engine;
            UseHistory = true;
            CreateProperties();
            AddPropertyEventHandlers();
            // Builds the quality, paper source, copies and media lists from PrinterSpecs without
            // loading any printer preset, because no printer name has been chosen yet.
            UpdatePrinter(false);
            SetValidEnums();
            Reset();
            ChangeScanMode();
        }


        #endregion

        /// <summary>
        /// The getter is private and is read only by UpdateCurrentScanRegion, which skips the
        /// update while this is null.
        /// </summary>
        internal ParamsScanRegions TheRegionParams
        {
            private  get { return _theRegionParams; }
            set { _theRegionParams = value; }
        }

        internal GalretiaInputFileSpecs InputFileSpecs
        {
            private get { return _inputFileSpecs; }
            // Setting new input specs runs Reset again, so the output width and length defaults of
            // a non-scan destination come from the new input.
            set { _inputFileSpecs = value; this.Reset(); }
        }

        internal GalretiaScannerSpecs ScannerSpecs
        {
            private get { return _scannerSpecs; }
            // Setting new scanner specs runs Reset again, so the output width default of a scan
            // destination becomes the new scanner's MaxWidth.
            set { _scannerSpecs = value; this.Reset(); }
        }

        /// <summary>
        /// Returns the settings for a specific name (gui) from the settings file(s) (outputconfig and preset)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="bGetLocalizedIfExists">Return the localized settings if they exist (with type enum)</param>
        /// <returns></returns>
        public ArrayList GetAdvancedPropertySettings(string name, bool bGetLocalizedIfExists)
        {
            ParamItemSimple<object> param;
            // A name with no entry yet is only logged; param then stays null, the type test below
            // fails and the method returns null, so an entry must first be made by
            // GetAdvancedFileProperty or SetAdvancedFileProperty.
            if (!_advancedFilePropsDict.TryGetValue(name, out param))
            {
                GalretiaLog.Log.WriteLine(Log.Level.ErrInt, String.Format(CultureInfo.InvariantCulture,
                    "Settings for {0} not found: ", name));
            }
            // Only enum entries have a settings list; range, flag and plain entries fall through
            // and return null.
            if (param is ParamItemEnumSimple<object>)
            {
                ArrayList arSettings = new ArrayList();
                ParamItemEnumSimple<object> paramEnum = param as ParamItemEnumSimple<object>;

                // The current property value is read here only for its type: a string value
                // selects the localized list below, any other type reuses the raw values as
                // display strings.
                object oDefaultValue = FileSpecs.GetProperty(name);		// gets and sets the default value from xml

                List<object> fileSpecs = new List<object>();
                foreach (string s in FileSpecs.GetPropertySettings(name))
                {
                    fileSpecs.Add(s);
                }

                // The localized list must line up index by index with the raw list, because
                // SetAdvancedFileProperty maps a display string to the raw value at the same
                // index.
                List<string> localisedspecs = new List<string>();
                if (oDefaultValue is string)
                {
                    foreach (object o in FileSpecs.GetLocalizedPropertySettings(name))
                    {
                        localisedspecs.Add(o.ToString());
                    }
                }
                else
                {
                    foreach (object o in fileSpecs)
                    {
                        localisedspecs.Add(o.ToString());
                    }
                }

                // The valid lists are rebuilt from the file specs on every call, so the result
                // follows the current format and colour depth.
                paramEnum.SetValidEnumsUnfiltered(fileSpecs, localisedspecs);

                // Returns the display strings when they are asked for and present, otherwise the
                // raw values, in both cases as a new ArrayList.
                if (bGetLocalizedIfExists && paramEnum.ValidEnumStrings != null)
                {
                    arSettings.AddRange(paramEnum.ValidEnumStrings);
                }
                else
                {
                    arSettings.AddRange(paramEnum.ValidEnums);
                }

                return arSettings;
            }
            return null;
        }


        /// <summary>
        /// Set a file Advanced Property setting
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetAdvancedFileProperty(string name, object value)
        {
            // Returns true on every path, whether or not the value was accepted.
            ParamItemSimple<object> param;
            // A missing entry is created as a plain parameter, never as an enum, so the enum
            // matching below only runs for entries first built by GetAdvancedFileProperty.
            if (!_advancedFilePropsDict.TryGetValue(name, out param))
            {
                // create a parameter from the corresponding xml specs
                param =
                    ParamItemSimple<object>.CreateNew(PARAMETER_ID.DEST_ADVANCED_FILE_PROP,
                                                      PARAMETER_ID.DEST_FILENAME_IN_PRESET, true);
                // Re-raises the item's own change as a change of this destination, using the
                // item's parameter id and forced flag.
                param.ParamChanged += delegate(object sender, ParamEventArgs a) { FireParamChanged(a.paramId, a.bForced); };

                _advancedFilePropsDict.Add(name, param);

                // The current file spec value becomes both default and value of the new entry
                // before the passed value is applied.
                object oDefaultValue = FileSpecs.GetProperty(name);		// gets and sets the default value from xml
                param.SetDefault(oDefaultValue);
                param.Reset();
            }

            // An enum value may arrive either as a display string or as a raw value; either way
            // the raw value at the matching index is what reaches FileSpecs. For example, with
            // ValidEnumStrings ["Hoch","Niedrig"] and ValidEnums ["High","Low"], passing "Niedrig"
            // sets "Low" in FileSpecs.
            if (param is ParamItemEnumSimple<object>)
            {
                bool bEnumIsValid = false;
                ParamItemEnumSimple<object> paramEnum = param as ParamItemEnumSimple<object>;

                // The loop does not stop at the first match, so with duplicate display strings the
                // raw value of the last matching index is written last.
                if (paramEnum.ValidEnumStrings != null)
                {
                    for (int i = 0; i < paramEnum.ValidEnumStrings.Count; i++)
                    {
                        if (value.Equals((string)paramEnum.ValidEnumStrings[i]))
                        {
                            bEnumIsValid = true;

                            FileSpecs.SetProperty(name,
                                                  paramEnum.ValidEnums[i],
                                                  true);
                        }
                    }
                }
                // Raw values are tried only when no display string matched.
                if (!bEnumIsValid)
                {
                    for (int i = 0; i < paramEnum.ValidEnums.Count; i++)
                    {
                        if (value.Equals(paramEnum.ValidEnums[i]))
                        {
                            bEnumIsValid = true;

                            FileSpecs.SetProperty(name,
                                                  paramEnum.ValidEnums[i],
                                                  true);
                        }
                    }
                }

                // The entry keeps the value exactly as passed, so in the example above its Value
                // is "Niedrig" while FileSpecs holds "Low"; an unmatched value is stored too and
                // then logged.
                param.Value = value;

                if (!bEnumIsValid)
                {
                    GalretiaLog.Log.WriteLine(Log.Level.ErrInt, String.Format(CultureInfo.InvariantCulture,
                        "Settings value for {0} not valid: {1}", name, value.ToString()));
                }
            }
            else
            {
                // Non-enum values go to FileSpecs and to the entry unchanged, with no range or
                // type check here.
                FileSpecs.SetProperty(name, value, true);
                param.Value = value;
            }
            return true;
        }

        /// <summary>
        /// Called by Reset. It re-applies the scan mode first, so the colour depth and format in
        /// FileSpecs are current before the valid lists are rebuilt.
        /// </summary>
        private bool ResetAdvancedProperties()
        {
            // for mode dependent valid enums
            SetDestinationScanMode(ScanMode.Value);

            // Entries whose property the current format does not support are skipped and keep
            // their values.
            foreach (string name in _advancedFilePropsDict.Keys)
            {
                ParamItemSimple<object> param;
                if (_advancedFilePropsDict.TryGetValue(name, out param))
                {
                    // The valid lists are rebuilt the same way as in GetAdvancedPropertySettings,
                    // since they depend on the format and colour depth just applied.
                    if (FileSpecs.IsPropertySupported(name))
                    {
                        if (param is ParamItemEnumSimple<object>)
                        {
                            ParamItemEnumSimple<object> paramEnum = param as ParamItemEnumSimple<object>;
                            // file specs
                            object oDefaultValue = FileSpecs.GetProperty(name);

                            object default2 = FileSpecs.GetDefaultValue(name);

                            List<object> fileSpecs = new List<object>();
                            foreach (string s in FileSpecs.GetPropertySettings(name))
                            {
                                fileSpecs.Add(s);
                            }

                            List<string> localisedspecs = new List<string>();
                            if (oDefaultValue is string)
                            {
                                foreach (object o in FileSpecs.GetLocalizedPropertySettings(name))
                                {
                                    localisedspecs.Add(o.ToString());
                                }
                            }
                            else
                            {
                                foreach (object o in fileSpecs)
                                {
                                    localisedspecs.Add(o.ToString());
                                }
                            }

                            // An enum entry is reset only while its default is still among the new
                            // valid values; otherwise it keeps its current value.
                            paramEnum.SetValidEnumsUnfiltered(fileSpecs, localisedspecs);
                            if(paramEnum.ValidEnums.Contains(param.Default))
                                param.Reset();

                        }
                        else
                            param.Reset();
                    }
                }
            }
            // Always reports true.
            return true;
        }

        /// <summary>
        /// Return the advanced files porperty with the given name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="retVal">out. value </param>
        /// <param name="bGetLocalizedIfExists">
        /// Return the localized settings if they exist (with type enum)</param>
        /// <returns></returns>
        public bool GetAdvancedFileProperty(string name, out object retVal, bool bGetLocalizedIfExists)
        {
            // An unknown name builds a parameter whose type follows the file spec property type:
            // range, enum or flag. Any other type is logged and then handled as a plain
            // parameter.
            ParamItemSimple<object> param;
            // The first access builds the entry, seeds it from the settings file, and returns
            // true; later accesses only read the entry and return false.
            if (!_advancedFilePropsDict.TryGetValue(name, out param))
            {
                // file specs
                object oDefaultValue = FileSpecs.GetProperty(name);

                // create a parameter from the corresponding xml specs
                switch (FileSpecs.GetPropertyType(name))
                {
                    // Range properties take their minimum, maximum and default from the file
                    // specs.
                    case CTXPROPERTYINTERFACESCOMPLib.GalretiaPropertyType.GALRETIA_PROPERTY_TYPE_TAG_NUMBER_RANGE:
                        ParamItemRangeSimple<object> paramRange =
                            ParamItemRangeSimple<object>.CreateNew(PARAMETER_ID.DEST_ADVANCED_FILE_PROP,
                                                                   PARAMETER_ID.DEST_FILENAME_IN_PRESET, true);
                        object oMin;
                        object oMax;
                        object oDefault;
                        // The third out value becomes the range's own default, separate from the
                        // default set further down.
                        FileSpecs.GetPropertyRange(name, out oMin, out oMax, out oDefault);
                        paramRange.SetRange(oMin, oMax, oDefault);
                        param = paramRange;
                        break;
                    // Enum properties get raw settings and display strings built the same way as
                    // in GetAdvancedPropertySettings, so the two lists share indices.
                    case CTXPROPERTYINTERFACESCOMPLib.GalretiaPropertyType.GALRETIA_PROPERTY_TYPE_ENUM:
                        ParamItemEnumSimple<object> paramEnum =
                            ParamItemEnumSimple<object>.CreateNew(
                                PARAMETER_ID.DEST_ADVANCED_FILE_PROP,
                                PARAMETER_ID.DEST_FILENAME_IN_PRESET,
                                true);

                        List<object> fileSpecs = new List<object>();
                        foreach (string s in FileSpecs.GetPropertySettings(name))
                        {
                            fileSpecs.Add(s);
                        }

                        List<string> localisedspecs = new List<string>();
                        // oDefaultValue being a string decides whether the file specs' localized
                        // list is used or the raw values double as display strings.
                        if (oDefaultValue is string)
                        {
                            foreach (object o in FileSpecs.GetLocalizedPropertySettings(name))
                            {
                                localisedspecs.Add(o.ToString());
                            }
                        }
                        else
                        {
                            foreach (object o in fileSpecs)
                            {
                                localisedspecs.Add(o.ToString());
                            }
                        }
                        paramEnum.SetValidEnumsUnfiltered(fileSpecs, localisedspecs);
                        param = paramEnum;
                        break;
                    // Flag properties and unknown types both become plain parameters; the unknown
                    // case is logged first.
                    case CTXPROPERTYINTERFACESCOMPLib.GalretiaPropertyType.GALRETIA_PROPERTY_TYPE_FLAG:
                        param =
                            ParamItemSimple<object>.CreateNew(PARAMETER_ID.DEST_ADVANCED_FILE_PROP,
                                                              PARAMETER_ID.DEST_FILENAME_IN_PRESET, true);
                        break;
                    default:
                        GalretiaLog.Log.WriteLine(Log.Level.ErrInt, String.Format(CultureInfo.InvariantCulture,
                            "Invalid property type ({0})", FileSpecs.GetPropertyType(name)));
                        param =
                            ParamItemSimple<object>.CreateNew(PARAMETER_ID.DEST_ADVANCED_FILE_PROP,
                                                              PARAMETER_ID.DEST_FILENAME_IN_PRESET, true);
                        break;
                }

                // try to get settings from inifile
                object oSetting = null;
                // The file spec default is the fallback whenever the settings file is missing or
                // holds no value for this name.
                object oValue = FileSpecs.GetDefaultValue(name);
                // The value is read from the SectionSettings section of the profile last given to
                // LoadSettings; a non-empty name of a file that does not exist is logged, and a
                // null or empty name is passed over silently.
                if (File.Exists(_settingsFileName))
                {
                    IProfile pf = new Xml(_settingsFileName);
                    if (pf != null)
                        oSetting = pf.GetValue(SectionSettings, name);
                }
                else if (_settingsFileName != null && _settingsFileName.Length > 0)
                {
                    GalretiaLog.Log.WriteLine(Log.Level.ErrInt,
                        String.Format(CultureInfo.InvariantCulture,
                        "Settings file does not exist: {0}", _settingsFileName));
                }
                // The entry is registered before its value is set, so the change events raised by
                // SetDefault and Reset below already reach FireParamChanged.
                param.ParamChanged += delegate(object sender, ParamEventArgs a) { FireParamChanged(a.paramId, a.bForced); };
                _advancedFilePropsDict.Add(name, param);

                // A null from the profile means the name was not saved, so the file spec default
                // is used.
                if (oSetting == null)
                    oSetting = oValue;

                // Profiles return strings, so a saved "80" for a property whose default is numeric
                // becomes the integer 80; a string that is not a number makes Convert.ToInt32
                // throw a FormatException here.
                if (oSetting is string && !(oValue is string))
                {
                    // ugly hack for jpeg quality
                    oSetting = Convert.ToInt32((string)oSetting);
                }

                // For non-enum properties modifiedValue stays the file spec default, so the entry
                // ends with the saved value as Value but the spec default as Default.
                object modifiedValue = oValue;


                // A saved enum string is first matched against the raw values, then against the
                // display strings and mapped to the raw value at the same index, and when neither
                // matches it falls back to the file spec default.
                if ((oSetting is string) && (FileSpecs.GetPropertyType(name) == CTXPROPERTYINTERFACESCOMPLib.GalretiaPropertyType.GALRETIA_PROPERTY_TYPE_ENUM))
                {
                    // check if the setting is among valid values
                    bool bEnumIsValid = false;
                    ParamItemEnumSimple<object> paramEnums = param as ParamItemEnumSimple<object>;

                    // is setting localized 
                    for (int i = 0; i < paramEnums.ValidEnums.Count; i++)
                    {
                        // The string casts assume the enum values of this property are strings.
                        if (((string)oSetting).Equals((string)paramEnums.ValidEnums[i]))
                        {
                            oSetting = paramEnums.ValidEnums[i];
                            modifiedValue = paramEnums.ValidEnums[i];
                            bEnumIsValid = true;
                            break;
                        }
                    }
                    if (!bEnumIsValid)
                    {
                        // This runs only when no raw value matched, and converts a saved display
                        // string back into its raw value.
                        for (int i = 0; i < paramEnums.ValidEnumStrings.Count; i++)
                        {
                            if (((string)oSetting).Equals((string)paramEnums.ValidEnumStrings[i]))
                            {
                                oSetting = paramEnums.ValidEnums[i];
                                modifiedValue = paramEnums.ValidEnums[i];
                                bEnumIsValid = true;
                                break;
                            }
                        }
                        // An unknown saved string is dropped in favour of the file spec default.
                        if (!bEnumIsValid)
                        {
                            // Set to default
                            oSetting = oValue;
                            modifiedValue = oValue;
                        }
                    }
                }
                // The chosen value is written to the file specs before the entry is set, so both
                // sides agree.
                FileSpecs.SetProperty(name, oSetting, true);
                // SetDefault then Reset is used to load the chosen value into the entry; the
                // second SetDefault only changes what later Reset calls return to.
                param.SetDefault(oSetting);
                param.Reset();
                // For example, a numeric property with spec default 50 and a saved "80" ends with
                // Value 80 and Default 50.
                param.SetDefault(modifiedValue);

                // A localized result is returned only for enum properties whose value is a string.
                if (bGetLocalizedIfExists && oSetting is string &&
                    FileSpecs.GetPropertyType(name) == CTXPROPERTYINTERFACESCOMPLib.GalretiaPropertyType.GALRETIA_PROPERTY_TYPE_ENUM)
                {
                    // When the value is not among the raw settings of the current format, the
                    // fresh entry is removed and the method calls itself to rebuild it; the
                    // recursive call's value and return flag are passed back.
                    if (FileSpecs.GetPropertySettings(name).Contains((string)param.Value))
                    {
                        retVal = ((ParamItemEnumSimple<object>)param).ValueLocalized;
                        return true;
                    }
                    else
                    {
                        _advancedFilePropsDict.Remove(name);
                        return this.GetAdvancedFileProperty(name, out retVal, bGetLocalizedIfExists);
                    }
                }
                // Returns true to tell the caller that the entry was built by this call.
                retVal = param.Value;
                return true;
            }
            else
            {
                // For an existing entry, the property type is read again from the file specs,
                // which may have changed format since the entry was made.
                CTXPROPERTYINTERFACESCOMPLib.GalretiaPropertyType type = FileSpecs.GetPropertyType(name);
                if (bGetLocalizedIfExists && param.Value is string
                     && type == CTXPROPERTYINTERFACESCOMPLib.GalretiaPropertyType.GALRETIA_PROPERTY_TYPE_ENUM)
                {
                    retVal = ((ParamItemEnumSimple<object>)param).ValueLocalized;
                }
                else
                {
                    retVal = param.Value;
                }

                // Returns false for an entry that already existed, even though retVal holds its
                // value.
                return false;
            }
        }

        /// <summary>
        /// ScanMode is created here as well as the declared fields, but it is kept out of
        /// ParamsWithNullArg and is loaded and saved separately in LoadSettings and SaveSettings.
        /// </summary>
        private void CreateProperties()
        {
            #region parameters

            // mode
            AddToAllParams(ScanMode =
                ParamItemEnumSimple<SCANMODE>.CreateNew(PARAMETER_ID.DEST_SCANMODE,
                PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));

            // Each item is registered through AddToAllParams with its own parameter id and the id
            // of its preset group.
            AddToAllParams(Destination = ParamItemEnumSimple<DESTINATIONS>.CreateNew(
                                             PARAMETER_ID.DEST_DESTINATION,
                                             PARAMETER_ID.DEST_DESTINATION_IN_PRESET, true));
            AddToAllParams(FileDestination =
                           ParamItemEnumSimple<FILEDESTINATIONS>.CreateNew(PARAMETER_ID.DEST_FILEDESTINATION,
                                                                           PARAMETER_ID.DEST_FILEDESTINATION_IN_PRESET, true));

            AddToAllParams(OutputScale = ParamItemRangeSimpleReadOnly<double>.CreateNew(
                                                    PARAMETER_ID.DEST_OUTPUTSCALE,
                                                    PARAMETER_ID.DEST_OUTPUTSCALE_IN_PRESET, true));

            AddToAllParams(OutputWidth = ParamItemUnitSimpleReadOnly.CreateNew(
                                                    PARAMETER_ID.DEST_OUTPUTWIDTH,
                                                    PARAMETER_ID.DEST_OUTPUTWIDTH_IN_PRESET, true));

            AddToAllParams(OutputLength = ParamItemUnitSimpleReadOnly.CreateNew(
                                                    PARAMETER_ID.DEST_OUTPUTLENGTH,
                                                    PARAMETER_ID.DEST_OUTPUTLENGTH_IN_PRESET, true));

            AddToAllParams(OutputXOffset =
                           ParamItemUnitSimpleReadOnly.CreateNew(PARAMETER_ID.DEST_OUTPUTXOFFSET,
                                                                 PARAMETER_ID.DEST_OUTPUTXOFFSET_IN_PRESET, true));

            AddToAllParams(OutputYOffset =
                           ParamItemUnitSimpleReadOnly.CreateNew(PARAMETER_ID.DEST_OUTPUTYOFFSET,
                                                                 PARAMETER_ID.DEST_OUTPUTYOFFSET_IN_PRESET, true));

            AddToAllParams(OutputSizeMethod =
                           ParamItemEnumSimpleReadOnly<SIZEMETHOD>.CreateNew(PARAMETER_ID.DEST_OUTPUTSIZEMETHOD,
                                                                             PARAMETER_ID.DEST_OUTPUTSIZEMETHOD_IN_PRESET, true));

            AddToAllParams(PrinterName = ParamItemSimple<string>.CreateNew(
                                                    PARAMETER_ID.DEST_PRINTER,
                                                    PARAMETER_ID.DEST_PRINTER_IN_PRESET, true));

            AddToAllParams(FileName = ParamItemSimple<string>.CreateNew(
                                                    PARAMETER_ID.DEST_FILENAME,
                                                    PARAMETER_ID.DEST_FILENAME_IN_PRESET, true));
            AddToAllParams(FilePath = ParamItemSimple<string>.CreateNew(
                                                    PARAMETER_ID.DEST_FILEFOLDER,
                                                    PARAMETER_ID.DEST_FILEFOLDER_IN_PRESET, true));

            AddToAllParams(FileFormat =
                           ParamItemEnumSimple<string>.CreateNew(PARAMETER_ID.DEST_FILEFORMAT,
                                                                 PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));

            AddToAllParams(IfFileExists =
                ParamItemEnumSimple<IFFILEEXISTS>.CreateNew(PARAMETER_ID.DEST_IFFILEEXISTS,
                                                            PARAMETER_ID.DEST_IFFILEEXISTS_INPRESET, true));

            AddToAllParams(FileIccFile =
                ParamItemEnumSimple<string>.CreateNew(PARAMETER_ID.DEST_FILE_ICC_FILE,
                                                      PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET, true));

            AddToAllParams(NumPrintCopies = ParamItemRangeSimple<int>.CreateNew(PARAMETER_ID.DEST_PRINTCOPIES,
                                                   PARAMETER_ID.DEST_PRINTCOPIES_IN_PRESET, true));

            AddToAllParams(PrintICCFileSource =
                ParamItemEnumSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTICCFILESOURCE,
                                                    PARAMETER_ID.DEST_PRINTICCFILESOURCE_IN_PRESET, true));

            AddToAllParams(PrintICCProfileDestination =
                ParamItemSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION,
                                                PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION_IN_PRESET, true));

            AddToAllParams(PrintICCRenderIntent =
                ParamItemEnumSimple<ICCRENDERINTENT>.CreateNew(PARAMETER_ID.DEST_PRINTICCRENDERINTENT,
                                                            PARAMETER_ID.DEST_PRINTICCRENDERINTENT_IN_PRESET, true));

            AddToAllParams(PrintCLCProfile =
                ParamItemSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTCLCPROFILE,
                                                PARAMETER_ID.DEST_PRINTCLCPROFILE_IN_PRESET, true));

            AddToAllParams(PrintMediaName =
                ParamItemEnumSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTMEDIANAME,
                                                PARAMETER_ID.DEST_PRINTMEDIANAME_IN_PRESET, true));

            AddToAllParams(PrintQuality =
                ParamItemEnumSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTQUALITY,
                                                PARAMETER_ID.DEST_PRINTQUALITY_IN_PRESET, true));

            AddToAllParams(PrintPaperSource =
                ParamItemEnumSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTPAPERSOURCE,
                                                PARAMETER_ID.DEST_PRINTPAPERSOURCE_IN_PRESET, true));

            AddToAllParams(PrintColorManagementMode =
                ParamItemEnumSimple<COLORMANAGEMENTMODE>.CreateNew(PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE,
                                                                   PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE_IN_PRESET, true));

            // The two branches differ only in the third CreateNew argument, false for a scan
            // destination and true otherwise.
            if (_bIsScanDestination)
            {
                AddToAllParams(InheritFilename = ParamItemSimple<bool>.CreateNew(
                                                        PARAMETER_ID.DEST_INHERIT_FILENAME,
                                                        PARAMETER_ID.DEST_INHERIT_FILENAME_IN_PRESET,
                                                        false));
            }
            else
            {
                AddToAllParams(InheritFilename = ParamItemSimple<bool>.CreateNew(
                                                        PARAMETER_ID.DEST_INHERIT_FILENAME,
                                                        PARAMETER_ID.DEST_INHERIT_FILENAME_IN_PRESET,
                                                        true));
            }
            AddToAllParams(ThumbnailFilename = ParamItemSimple<string>.CreateNew(
                                                    PARAMETER_ID.DEST_THUMBNAIL_FILENAME,
                                                    PARAMETER_ID.DEST_THUMBNAIL_IN_PRESET, false));
            AddToAllParams(ThumbnailWidth =
                           ParamItemSimple<int>.CreateNew(PARAMETER_ID.DEST_THUMBNAIL_WIDTH,
                                                          PARAMETER_ID.DEST_THUMBNAIL_IN_PRESET, false));
            AddToAllParams(ThumbnailFileActivated = ParamItemSimple<bool>.CreateNew(
                                                    PARAMETER_ID.DEST_THUMBNAIL_ACTIVATED,
                                                    PARAMETER_ID.DEST_THUMBNAIL_IN_PRESET, false));

            #endregion

            // These items are loaded and saved by the base class under the settings section;
            // ScanMode is not among them.
            ParamsWithNullArg = new ISettingPersistance[]
            {
                Destination, FileDestination,
                OutputScale, OutputWidth, OutputLength, OutputXOffset, OutputYOffset, OutputSizeMethod,
                PrinterName, FileName, FilePath, FileFormat, IfFileExists, FileIccFile,
                NumPrintCopies, PrintICCFileSource, PrintICCProfileDestination,
                PrintICCRenderIntent, PrintCLCProfile,
                PrintMediaName, PrintQuality, PrintPaperSource, PrintColorManagementMode,
                InheritFilename, ThumbnailFileActivated, ThumbnailFilename, ThumbnailWidth
            };

            // The output size items are always excluded here because LoadSettings and SaveSettings
            // handle them explicitly; a non-scan destination also leaves out Destination,
            // FileIccFile and PrintICCFileSource.
            if (!_bIsScanDestination)
            {
                ParamsNotToSaveAndLoad = new ISettingPersistance[]
                {
                    Destination, FileIccFile, OutputScale, OutputWidth, OutputLength, OutputXOffset, OutputYOffset,
                    OutputSizeMethod, PrintICCFileSource
                };
            }
            else
            {
                // scan mode
                ParamsNotToSaveAndLoad = new ISettingPersistance[]
                {
                    OutputScale, OutputWidth, OutputLength, OutputXOffset, OutputYOffset, OutputSizeMethod
                };
            }
        }

        /// <summary>
        /// Pushes a colour depth string for the mode into the file specs, resets them, refreshes
        /// the format list, and writes the current format back; a mode not listed in the switch
        /// leaves the colour depth unchanged.
        /// </summary>
        internal void SetDestinationScanMode(SCANMODE mode)
        {
            switch (mode)
            {
                case SCANMODE.BWTHRESHOLD:
                    FileSpecs.SetProperty("IMG_IO_W_ColorDepth", "B/W", false);
                    break;
                case SCANMODE.BWADAPTIVE:
                    FileSpecs.SetProperty("IMG_IO_W_ColorDepth", "B/W", false);
                    break;
                case SCANMODE.GRAYTONE:
                    FileSpecs.SetProperty("IMG_IO_W_ColorDepth", "Gray", false);
                    break;
                case SCANMODE.COLOR24BIT:
                    FileSpecs.SetProperty("IMG_IO_W_ColorDepth", "Color", false);
                    break;
                case SCANMODE.COLORINDEXED:
                    FileSpecs.SetProperty("IMG_IO_W_ColorDepth", "8bitIdx", false);
                    break;
            }
            // The file specs are reset after the colour depth is written and before
            // UpdateFileFormatList reads FileSpecs.Formats.
            FileSpecs.Reset();
            UpdateFileFormatList();
            // The format is written again after the reset; while FileFormat is null, no format is
            // written.
            if (FileFormat.Value != null)
                FileSpecs.SetProperty("IMG_IO_W_Format", FileFormat.Value, false);
        }

        /// <summary>
        /// Reached from the ScanMode change handler and from the constructor.
        /// </summary>
        private void ChangeScanMode()
        {
            // Re-entry is ignored while a mode change is in progress, since picking a format can
            // itself lead back here.
            if (inChangeScanmode)
            {
                return;
            }

            // The finally block clears the flag even when a step throws, so a failed change does
            // not block later mode changes.
            try
            {
                inChangeScanmode = true;

                FileSpecs.Reset();
                // Entries that are not on the kept list are dropped before the mode is applied, so
                // they are rebuilt from the file specs of the new mode on their next access.
                ClearUnsafeAdvancedProps();
                SetDestinationScanMode(ScanMode.Value);
                FireParamChanged(PARAMETER_ID.DEST_SCANMODE, false);
            }
            finally
            {
                inChangeScanmode = false;
            }
        }

        /// <summary>
        /// Removes from the advanced property dictionary every name that is not on the fixed list;
        /// names on the list keep their entries and values across mode changes.
        /// </summary>
        private void ClearUnsafeAdvancedProps()
        {
            if (_advancedFilePropsDict != null && _advancedFilePropsDict.Count > 0)
            {
                string[] acceptableSettingList
                    = new string[]{
                                              "IMG_IO_PROP_TIF_Segmentation",
                                              "IMG_IO_PROP_TIF_Strip height",
                                              "IMG_IO_PROP_TIF_Tile width",
                                              "IMG_IO_PROP_TIF_Tile length",
                                              "IMG_IO_PROP_TIF_Byte order",
                                              "IMG_IO_PROP_TIF_Description",
                                              "IMG_IO_W_TIF_Segmentation",
                                              "IMG_IO_W_TIF_Strip height",
                                              "IMG_IO_W_TIF_Tile width",
                                              "IMG_IO_W_TIF_Tile length",
                                              "IMG_IO_W_TIF_Byte order",
                                              "IMG_IO_W_TIF_Description",
                                              "IMG_IO_W_EMBEDDED_ICC",
                                              "IMG_IO_W_BMP_Compression",
                                              "IMG_IO_W_BMP_Direction",
                                              "IMG_IO_W_CALS_Orientation",
                                              "IMG_IO_W_CALS_SubType",
                                              "IMG_IO_W_JP2_COMP_MODE",
                                              "IMG_IO_W_JP2_RATIO",
                                              "IMG_IO_W_JP2_SIZE",
                                              "IMG_IO_W_JP2_LAYERS",
                                              "IMG_IO_PROP_JPG_Quality",
                                              "IMG_IO_PROP_JPG_Smoothing",
                                              "IMG_IO_PROP_PDF_TIF_SEGMENTATION",
                                              "IMG_IO_PROP_PDF_TIF_STRIP_HEIGHT", 
                                              "IMG_IO_PROP_PDF_TIF_TILE_WIDTH",
                                              "IMG_IO_PROP_PDF_TIF_TILE_LENGHT",
                                              "IMG_IO_PROP_PDF_TIF_BYTE_ORDER", 
                                              "IMG_IO_PROP_PDF_TIF_DESC", 
                                              "IMG_IO_PROP_PDF_JPG_Quality",
                                              "IMG_IO_W_JPG_Quality",
                                              "IMG_IO_PROP_PDF_JPG_Smoothing",
                                              "IMG_IO_W_JPG_Smoothing",
                                              "IMG_IO_W_DWF_Compression",
                                              "IMG_IO_W_DWG_Quality",
                                              "IMG_IO_W_DWG_Smoothing"
                };
                // Despite its name, this list holds the names that are kept.
                List<string> unsafeSettingList = new List<string>(acceptableSettingList);
                List<string> unsafeNameList = new List<string>();
                // Names are collected first and removed in a second loop, because removing from a
                // Dictionary while enumerating its Keys throws InvalidOperationException.
                foreach (string name in _advancedFilePropsDict.Keys)
                {
                    if (!unsafeSettingList.Contains(name)) { unsafeNameList.Add(name); }
                }
                foreach (string rmName in unsafeNameList)
                {
                    _advancedFilePropsDict.Remove(rmName);
                }
            }
        }

        /// <summary>
        /// Rebuilds the valid formats for the current mode and picks a format in this order: keep
        /// the current one if still valid, else the last format used in this mode, else whatever
        /// SetValidValue chooses. For example, switching from COLOR24BIT with JPG to BWTHRESHOLD
        /// where JPG is not offered selects CALS if the new list contains it.
        /// </summary>
        private void UpdateFileFormatList()
        {
            // The current format is saved before the valid list is replaced, so it can be tested
            // against the new list.
            string sFileFormat = FileFormat.Value;
            FileFormat.SetValidEnumsUnfiltered(FileSpecs.Formats, FileSpecs.FormatsLocalized);

            // The mode's entry is replaced rather than merged, so it always holds the latest list
            // for that mode.
            if (_validFormatsInModes.ContainsKey(ScanMode.Value))
            {
                _validFormatsInModes.Remove(ScanMode.Value);
            }
            _validFormatsInModes.Add(ScanMode.Value, FileFormat.ValidEnums);

            // When the current format stays valid the method returns at once, without updating the
            // per-mode memory.
            if (FileFormat.ValidEnums.Contains(sFileFormat))
            {
                FileFormat.Value = sFileFormat;
                return;
            }
            else if (FileFormat.ValidEnums.Contains(_lastFormatInModes[ScanMode.Value]))
            {
                // This lookup throws KeyNotFoundException if the current mode has no entry in
                // _lastFormatInModes.
                FileFormat.Value = _lastFormatInModes[ScanMode.Value];
            }
            else
            {
                FileFormat.SetValidValue();
            }
            // The chosen format is recorded as the last format of every mode whose known list
            // contains it, not only of the current mode.
            foreach (SCANMODE scanMode in Enum.GetValues(typeof(SCANMODE)))
            {
                if (_validFormatsInModes.ContainsKey(scanMode)
                    && _validFormatsInModes[scanMode].Contains(FileFormat.Value))
                {
                    _lastFormatInModes[scanMode] = FileFormat.Value;
                }
            }
        }

        /// <summary>
        /// Attaches the change handlers of this class before the base class attaches its own.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            // outputscale outputwidth need another handler
            ScanMode.ParamChanged += ScanMode_ParamChanged;
            // Media, quality and paper source changes are forwarded to PrinterSpecs.
            PrintMediaName.ParamChanged += PrintMediaName_ParamChanged;
            PrinterName.ParamChanged += PrinterName_ParamChanged;
            FileName.ParamChanged += FileName_ParamChanged;
            FileFormat.ParamChanged += FileFormat_ParamChanged;
            PrintQuality.ParamChanged += PrintQuality_ParamChanged;
            PrintPaperSource.ParamChanged += PrintPaperSource_ParamChanged;
            // Every output size item shares one handler that refreshes the current scan region.
            OutputLength.ParamChanged += UpdateCurrentScanRegion;
            OutputScale.ParamChanged += UpdateCurrentScanRegion;
            OutputWidth.ParamChanged += UpdateCurrentScanRegion;
            OutputXOffset.ParamChanged += UpdateCurrentScanRegion;
            OutputYOffset.ParamChanged += UpdateCurrentScanRegion;
            base.AddPropertyEventHandlers();
        }

        /// <summary>
        /// Does nothing while no region parameters have been assigned.
        /// </summary>
        private void UpdateCurrentScanRegion(object sender, ParamEventArgs a)
        {
            if(TheRegionParams!=null)
                TheRegionParams.UpdateCurrentRegion();
        }

        /// <summary>
        /// The localized media name is passed to the printer only when the printer supports media
        /// names and colour management is OFF; the quality list is rebuilt after every media
        /// change, since it is cleared first.
        /// </summary>
        void PrintMediaName_ParamChanged(object sender, ParamEventArgs a)
        {
            // just update localized kind so it can be retrieved for general printing
            if (PrinterSpecs.IsMediaNameSupported && PrintColorManagementMode.Value == COLORMANAGEMENTMODE.OFF)
            {
                // The printer receives the display string, not the raw value.
                PrinterSpecs.MediaName = PrintMediaName.ValueLocalized;
            }
            PrinterSpecs.ValidQualitiesClear();
            UpdatePrintQuality();
        }

        /// <summary>
        /// Passes the localized paper source only to printers that support paper source selection.
        /// </summary>
        void PrintPaperSource_ParamChanged(object sender, ParamEventArgs a)
        {
            if (PrinterSpecs.IsPaperSourceSupported)
            {
                PrinterSpecs.PaperSource = PrintPaperSource.ValueLocalized;
            }
        }

        /// <summary>
        /// Passes the localized quality only to printers that support quality selection.
        /// </summary>
        void PrintQuality_ParamChanged(object sender, ParamEventArgs a)
        {
            if (PrinterSpecs.IsQualitySupported)
            {
                PrinterSpecs.Quality = PrintQuality.ValueLocalized;
            }
        }

        /// <summary>
        /// The selected format becomes the new default, so a later Reset keeps it.
        /// </summary>
        void FileFormat_ParamChanged(object sender, ParamEventArgs a)
        {
            FileFormat.SetDefault(FileFormat.Value);
            // Same per-mode memory update as at the end of UpdateFileFormatList.
            foreach (SCANMODE scanMode in Enum.GetValues(typeof(SCANMODE)))
            {
                if (_validFormatsInModes.ContainsKey(scanMode)
                    && _validFormatsInModes[scanMode].Contains(FileFormat.Value))
                {
                    _lastFormatInModes[scanMode] = FileFormat.Value;
                }
            }

            // An empty format is not sent to the file specs, but the file name extension is still
            // updated.
            if (FileFormat.Value.Length > 0)
            {
                FileSpecs.SetProperty("IMG_IO_W_Format", FileFormat.Value, false);
                // For each advanced property of the new format, Get builds the entry if needed
                // (from the saved or default value) and Set writes that value back into the file
                // specs, so the specs of the new format carry the stored values.
                List<string> advancedFilePropertyList = FileSpecs.GetAdvancedFilePropertyNames();
                foreach (string name in advancedFilePropertyList)
                {
                    object obj;
                    this.GetAdvancedFileProperty(name, out obj, false);
                    this.SetAdvancedFileProperty(name, obj);
                }
            }
            // Runs after the format is applied, so the file name extension follows the new format.
            UpdateFileNameExtension();
        }

        private void FileName_ParamChanged(object sender, ParamEventArgs a)
        {
            UpdateFileNameExtension();
        }

        /// <summary>
        /// Replaces the text after the last dot of FileName with the extension at the same index as
        /// the current format in FileSpecs.Formats. For example, "scan01.tif" with a format whose
        /// extension is "jpg" becomes "scan01.jpg".
        /// </summary>
        private void UpdateFileNameExtension()
        {
            string sFileNameBase = FileName.Value;
            // A null name, or a name without a dot, is left unchanged, so no extension is ever
            // added where none was typed.
            if (sFileNameBase == null)
            {
                return;
            }
            int index = FileName.Value.LastIndexOf('.');
            if (-1 == index)
            {
                return;
            }
            // Keeps everything before the last dot, so "a.b.tif" becomes "a.b" before the new
            // extension is added.
            sFileNameBase = sFileNameBase.Remove(index);

            // FileSpecs.Formats and FileSpecs.Extensions are indexed in parallel, so
            // FileFormat.Value must be present in Formats for this lookup.
            int index2 = FileSpecs.Formats.IndexOf(FileFormat.Value);
            string sExtension = FileSpecs.Extensions[index2];

            sFileNameBase = sFileNameBase + "." + sExtension;

            // Assigning FileName raises FileName_ParamChanged, which calls this method again; the
            // second pass builds the same string and stops here, so the loop ends after one round.
            if (sFileNameBase != FileName.Value)
            {
                FileName.Value = sFileNameBase;
            }
        }

        private void ScanMode_ParamChanged(object sender, ParamEventArgs a)
        {
            ChangeScanMode();
        }

        /// <summary>
        /// An empty printer name is ignored; otherwise the printer preset is loaded and the lists
        /// are rebuilt whenever the name differs from the one last loaded, so repeated events with
        /// the same name do no work.
        /// </summary>
        void PrinterName_ParamChanged(object sender, ParamEventArgs a)
        {
            if (PrinterName.Value.Length > 0)
            {
                if (((_sOldPrinterName == null) && !a.bForced) || (_sOldPrinterName != PrinterName.Value))
                {
                    UpdatePrinter(true);
                    // The loaded name is recorded only after UpdatePrinter has run.
                    _sOldPrinterName = PrinterName.Value;
                }
            }
        }

        #region defaults

        /// <summary>
        /// Sets every default and then resets the items to those defaults; UpdatePrinter(false) in
        /// between rebuilds the printer lists without loading a preset.
        /// </summary>
        private void ResetParamDefaults()
        {
            // COLOR24BIT is the default mode when it is valid, else GRAYTONE; nothing is set while
            // ScanMode has no valid list yet.
            if (ScanMode.ValidEnums != null)
            {
                if (ScanMode.ValidEnums.Contains(SCANMODE.COLOR24BIT))
                {
                    ScanMode.SetDefault(SCANMODE.COLOR24BIT);
                }
                else
                {
                    ScanMode.SetDefault(SCANMODE.GRAYTONE);
                }
            }

            Destination.SetDefault(DESTINATIONS.FILE);
            FileDestination.SetDefault(FILEDESTINATIONS.FOLDER);
            SetFileDefaults();
            SetOutputSizeDefaults();
            SetPrintDefaults();
            // The printer name default has just been set, but it is not applied here;
            // PrinterName.Reset below applies it.
            UpdatePrinter(false);	// update properties except printer name
            UpdateInputIccDefaults();
            SetThumbnailDefaults();

            if (ScanMode.ValidEnums != null)
                ScanMode.Reset();
            Destination.Reset();
            FileDestination.Reset();
            InheritFilename.Reset();
            PrinterName.Reset();
            FileName.Reset();
            FilePath.Reset();
            FileFormat.Reset();
            IfFileExists.Reset();
            FileIccFile.Reset();
            OutputSizeMethod.Reset();
            OutputScale.Reset();
            OutputWidth.Reset();
            OutputLength.Reset();
            OutputXOffset.Reset();
            OutputYOffset.Reset();
            NumPrintCopies.Reset();
            PrintColorManagementMode.Reset();
            PrintICCFileSource.Reset();
            PrintICCProfileDestination.Reset();
            PrintICCRenderIntent.Reset();
            PrintCLCProfile.Reset();
            // Media, quality and paper source are reset here only when they have no valid list,
            // because the UpdatePrinter call above already reset any value that was not valid.
            if (PrintMediaName.ValidEnums == null)
                PrintMediaName.Reset();
            if (PrintQuality.ValidEnums == null)
                PrintQuality.Reset();
            if (PrintPaperSource.ValidEnums == null)
                PrintPaperSource.Reset();
            ThumbnailFileActivated.Reset();
            ThumbnailFilename.Reset();
            ThumbnailWidth.Reset();
        }

        private void SetFileDefaults()
        {
            // InheritFilename defaults to true for both kinds of destination.
            InheritFilename.SetDefault(true);
            FileName.SetDefault("");
            FilePath.SetDefault("");

            // set the format for some modes differently
            _lastFormatInModes[SCANMODE.BWTHRESHOLD] = "CALS";
            _lastFormatInModes[SCANMODE.BWADAPTIVE] = "CALS";
            _lastFormatInModes[SCANMODE.GRAYTONE] = "TIFF";
            _lastFormatInModes[SCANMODE.COLOR24BIT] = "JPG";
            _lastFormatInModes[SCANMODE.COLORINDEXED] = "TIFF";

            // Besides the TIFF default, the per-mode entries above give UpdateFileFormatList a
            // fallback format for each of the five modes named.
            FileFormat.SetDefault("TIFF");
            IfFileExists.SetDefault(IFFILEEXISTS.ASK);
        }

        private void SetPrintDefaults()
        {
            if (PrinterSpecs != null)
            {
                PrinterName.SetDefault(PrinterSpecs.DefaultPrintername());
            }
            else
            {
                PrinterName.SetDefault("");
            }
            PrintColorManagementMode.SetDefault(COLORMANAGEMENTMODE.OFF);
            PrintICCProfileDestination.SetDefault("");
            PrintICCRenderIntent.SetDefault(ICCRENDERINTENT.PERCEPTUAL);
            PrintCLCProfile.SetDefault("");
        }

        /// <summary>
        /// History is switched off for the thumbnail items, and it stays off because nothing in
        /// this class turns it on again.
        /// </summary>
        private void SetThumbnailDefaults()
        {
            ThumbnailFileActivated.SetDefault(false);
            ThumbnailFilename.SetDefault("");
            ThumbnailWidth.SetDefault(500);
            // never use history for those
            ThumbnailFileActivated.UseHistory = false;
            ThumbnailFilename.UseHistory = false;
            ThumbnailWidth.UseHistory = false;
        }

        /// <summary>
        /// Scale defaults to 100. A scan destination takes its size default from the scanner (or
        /// 100 when no scanner specs are set); a file destination takes it from the input file (or
        /// 0 when no input specs are set).
        /// </summary>
        private void SetOutputSizeDefaults()
        {
            OutputScale.SetDefault(100.0);
            if (_bIsScanDestination)
            {
                if (ScannerSpecs != null)
                {
                    OutputWidth.SetDefault(ScannerSpecs.MaxWidth);
                    OutputLength.SetDefault(ScannerSpecs.MaxWidth);
                }
                else
                {
                    OutputWidth.SetDefault(100.0);
                    OutputLength.SetDefault(100.0);
                }
            }
            else
            {
                if (InputFileSpecs != null)
                {
                    OutputWidth.SetDefault(InputFileSpecs.Width);
                    OutputLength.SetDefault(InputFileSpecs.Length);
                }
                else
                {
                    OutputWidth.SetDefault(0);
                    OutputLength.SetDefault(0);
                }
            }
            OutputXOffset.SetDefault(0);
            OutputYOffset.SetDefault(0);
            OutputSizeMethod.SetDefault(SIZEMETHOD.AUTOSIZE);
        }

        #endregion

        #region valid enumerations

        /// <summary>
        /// Enum-typed items accept every value of their enum; FileFormat takes the formats the file
        /// specs offer at this moment.
        /// </summary>
        private void SetValidEnums()
        {
            // The cast works because Enum.GetValues returns a runtime array of the enum type, and
            // such an array implements IList of that type.
            ScanMode.SetValidEnumsUnfiltered((IList<SCANMODE>)Enum.GetValues(typeof(SCANMODE)));
            Destination.SetValidEnumsUnfiltered((IList<DESTINATIONS>)Enum.GetValues(typeof(DESTINATIONS)));
            FileDestination.SetValidEnumsUnfiltered((IList<FILEDESTINATIONS>)Enum.GetValues(typeof(FILEDESTINATIONS)));
            IfFileExists.SetValidEnumsUnfiltered((IList<IFFILEEXISTS>)Enum.GetValues(typeof(IFFILEEXISTS)));
            OutputSizeMethod.SetValidEnumsUnfiltered((IList<SIZEMETHOD>)Enum.GetValues(typeof(SIZEMETHOD)));
            PrintColorManagementMode.SetValidEnumsUnfiltered((IList<COLORMANAGEMENTMODE>)Enum.GetValues(typeof(COLORMANAGEMENTMODE)));
            PrintICCRenderIntent.SetValidEnumsUnfiltered((IList<ICCRENDERINTENT>)Enum.GetValues(typeof(ICCRENDERINTENT)));
            // Gives FileFormat a valid list before the first Reset, so that SetDefault("TIFF") and
            // Reset see real formats.
            FileFormat.SetValidEnumsUnfiltered(FileSpecs.Formats, FileSpecs.FormatsLocalized);

            UpdateInputIccEnums();
        }

        #endregion

        /// <summary>
        /// Order matters: defaults first, then the scale range, then the advanced properties, which
        /// also re-apply the scan mode to the file specs.
        /// </summary>
        public void Reset()
        {
            ResetParamDefaults();
            SetRanges();
            ResetAdvancedProperties();
        }

        /// <summary>
        /// Limits OutputScale to the range 1 to 10000 with the third SetRange argument .001.
        /// </summary>
        private void SetRanges()
        {
            OutputScale.SetRange(1, 10000, .001);
        }

        /// <summary>
        /// Update when a new printer is selected
        /// sets enums but not printer name
        /// </summary>
        /// <param name="loadPrinter">true if the theprinter preset has to be loaded</param>
        private void UpdatePrinter(bool loadPrinter)
        {
            // Only with loadPrinter true is the preset of the named printer loaded into
            // PrinterSpecs before the lists are rebuilt.
            if (loadPrinter)
            {
                PrinterSpecs.LoadPrinterPreset(PrinterName.Value);
            }
            UpdatePrintQuality();
            UpdatePrintPaperSource();
            UpdatePrintNumberOfCopies();
            UpdateMediaNames();
        }

        /// <summary>
        /// Takes the valid qualities from the printer, or none when PrinterSpecs is null, then
        /// defaults to the first entry. For example, with qualities ["Draft","Normal"] and a
        /// current value "Best", the default becomes "Draft" and the value is reset to it.
        /// </summary>
        private void UpdatePrintQuality()
        {
            if (PrinterSpecs == null)
            {
                PrintQuality.SetValidEnumsUnfiltered(null);
            }
            else
            {
                PrintQuality.SetValidEnumsUnfiltered(PrinterSpecs.ValidQualities,
                                           PrinterSpecs.ValidQualitiesLocalized);
            }
            // History is off while the value is adjusted, and it is set to true afterwards
            // whatever it was before.
            PrintQuality.UseHistory = false;
            // An empty or missing list gives an empty default and value.
            if (PrintQuality.ValidEnums == null || PrintQuality.ValidEnums.Count <= 0)
            {
                PrintQuality.SetDefault("");
                PrintQuality.Reset();
            }
            else
            {
                // The value is reset only when the current one is not valid, so a still valid
                // choice survives a printer change.
                PrintQuality.SetDefault(PrintQuality.ValidEnums[0]);
                if (!PrintQuality.ValidEnums.Contains(PrintQuality.Value))
                {
                    PrintQuality.Reset();
                }
            }
            PrintQuality.UseHistory = true;
        }

        /// <summary>
        /// Same pattern as UpdatePrintQuality, applied to the printer's paper sources.
        /// </summary>
        private void UpdatePrintPaperSource()
        {
            if (PrinterSpecs == null)
            {
                PrintPaperSource.SetValidEnumsUnfiltered(null);
            }
            else
            {
                PrintPaperSource.SetValidEnumsUnfiltered(PrinterSpecs.ValidPaperSources,
                                               PrinterSpecs.ValidPaperSourcesLocalized);
            }
            PrintPaperSource.UseHistory = false;
            if (PrintPaperSource.ValidEnums == null || PrintPaperSource.ValidEnums.Count <= 0)
            {
                PrintPaperSource.SetDefault("");
                PrintPaperSource.Reset();
            }
            else
            {
                PrintPaperSource.SetDefault(PrintPaperSource.ValidEnums[0]);
                if (!PrintPaperSource.ValidEnums.Contains(PrintPaperSource.Value))
                {
                    PrintPaperSource.Reset();
                }
            }
            PrintPaperSource.UseHistory = true;
        }

        /// <summary>
        /// Unlike the list updaters, this one puts back the previous UseHistory setting instead of
        /// forcing it to true.
        /// </summary>
        private void UpdatePrintNumberOfCopies()
        {
            // num. of copies
            bool hist = NumPrintCopies.UseHistory;
            NumPrintCopies.UseHistory = false;
            if (PrinterSpecs != null && PrinterSpecs.IsCopiesSupported)
            {
                NumPrintCopies.SetRange(PrinterSpecs.CopiesRange);
                NumPrintCopies.SetDefault(1);

                // Clamps the current value into the printer's range; with a range of 1 to 99, 150
                // becomes 99 and 0 becomes 1.
                NumPrintCopies.Value = Math.Max(NumPrintCopies.Min, Math.Min(NumPrintCopies.Max, NumPrintCopies.Value));
            }
            else
            {
                // Without PrinterSpecs, or with a printer that does not support copies, range,
                // default and value are all 0.
                NumPrintCopies.SetRange(0, 0, 0);
                NumPrintCopies.SetDefault(0);
                NumPrintCopies.Value = 0;
            }
            NumPrintCopies.UseHistory = hist;
        }

        /// <summary>
        /// user has to call this as if otherwise no event could be thrown
        /// </summary>
        public void UpdateMediaNames()
        {
            // Same pattern as UpdatePrintQuality, applied to the printer's media names.
            if (PrinterSpecs == null)
            {
                PrintMediaName.SetValidEnumsUnfiltered(null);
            }
            else
            {
                PrintMediaName.SetValidEnumsUnfiltered(PrinterSpecs.ValidMediaNames,
                                             PrinterSpecs.ValidMediaNamesLocalized);
            }
            PrintMediaName.UseHistory = false;
            if (PrintMediaName.ValidEnums == null || PrintMediaName.ValidEnums.Count <= 0)
            {
                PrintMediaName.SetDefault("");
                PrintMediaName.Reset();
            }
            else
            {
                PrintMediaName.SetDefault(PrintMediaName.ValidEnums[0]);
                if (!PrintMediaName.ValidEnums.Contains(PrintMediaName.Value))
                {
                    PrintMediaName.Reset();
                }
            }
            PrintMediaName.UseHistory = true;
        }

        /// <summary>
        /// Setting of input icc profiles
        /// </summary>
        internal void UpdateInputIcc()
        {
            // Reloads the lists, then the defaults, then resets both ICC items to those defaults.
            UpdateInputIccEnums();
            UpdateInputIccDefaults();
            PrintICCFileSource.Reset();
            FileIccFile.Reset();
            // Forces change events even when the reset left the value unchanged, so listeners
            // always see the new list.
            PrintICCFileSource.ForceNotifyValueChanged();
            FileIccFile.ForceNotifyValueChanged();
        }

        /// <summary>
        /// Updates the input icc enums. (should be called before updating the input file)
        /// </summary>
        private void UpdateInputIccEnums()
        {
            // Both lists are fetched with the same engine and the same flag, which is true for a
            // non-scan destination; PrintICCFileSource gets the raw names and FileIccFile the
            // localized ones.
            var inputProfiles = GalretiaColorManagementInputIcc.GetValidProfileNames(this._engine,!_bIsScanDestination, false);
            var inputProfilesLocalized = GalretiaColorManagementInputIcc.GetValidProfileNames(this._engine,!_bIsScanDestination, true);
            PrintICCFileSource.SetValidEnumsUnfiltered(inputProfiles);
            FileIccFile.SetValidEnumsUnfiltered(inputProfilesLocalized);
        }

        /// <summary>
        /// Starts from an empty source and the no-profile entry. A scan destination then takes the
        /// first valid profile when the list is not empty; a file destination takes the
        /// file-attached entry when it is offered.
        /// </summary>
        private void UpdateInputIccDefaults()
        {
            PrintICCFileSource.SetDefault("");
            FileIccFile.SetDefault(GalretiaColorManagementInputIcc.NoProfileSelected);
            if (_bIsScanDestination)
            {
                if (PrintICCFileSource.ValidEnums != null && PrintICCFileSource.ValidEnums.Count > 0)
                {
                    PrintICCFileSource.SetDefault(PrintICCFileSource.ValidEnums[0]);
                    FileIccFile.SetDefault(PrintICCFileSource.ValidEnums[0]);
                }
            }
            else
            {
                //source: PDF only
                if (PrintICCFileSource.ValidEnums != null && PrintICCFileSource.ValidEnums.Contains(GalretiaColorManagementInputIcc.FileAttachedIccString))
                {
                    PrintICCFileSource.SetDefault(GalretiaColorManagementInputIcc.FileAttachedIccString);
                    FileIccFile.SetDefault(GalretiaColorManagementInputIcc.FileAttachedIccString);
                }
            }
        }

        /// <summary>
        /// Loads the presetsettings to history.
        /// If there are values that are not saved and which depend on the data, we have to replace them (for example combo boxes that are discarded)
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="historyActions">The history actions.</param>
        /// <returns></returns>
        internal bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
        {
            // A profile without the preset section changes nothing and still returns true.
            bool bSectionFound = false;
            foreach (string s in profile.GetSectionNames())
            {
                if (s == presetsection)
                {
                    bSectionFound = true;
                }
            }
            if (!bSectionFound)
            { return true; }
            
            // Quality and paper source actions are taken out and appended again afterwards, which
            // puts them after every other action of the preset.
            this.LoadSettingsToHistory(ref profile, presetsection, ref historyActions);
            // remove actions, these have to be done afterwards:
            historyActions.RemoveAll(ExcludeFromActions);

            // print quality & paper source
            object ob = PrintQuality.LoadSetting(profile, presetsection);
            // Each is added only when the preset section holds a value for it.
            if (ob != null)
            {
                PrintQuality.AddValueToHistory(ob, ref historyActions);
            }
            object ob2 = PrintPaperSource.LoadSetting(profile, presetsection);
            if (ob2 != null)
            {
                PrintPaperSource.AddValueToHistory(ob2, ref historyActions);
            }
            return true;
        }

        /// <summary>
        /// Predicate for RemoveAll: true only for the quality and paper source ids; every other id,
        /// render intent included, stays in the list.
        /// </summary>
        private static bool ExcludeFromActions(HistoryAction hs)
        {
            switch (hs.ID)
            {
                case PARAMETER_ID.DEST_PRINTQUALITY:
                case PARAMETER_ID.DEST_PRINTPAPERSOURCE:
                    return true;
                case PARAMETER_ID.DEST_PRINTICCRENDERINTENT:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Controls if the presetgroups can be set in the current preset
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="presetGroupes"></param>
        /// <returns></returns>
        internal bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetsection, ref GalretiaPresets.presetGroupType presetGroupes)
        {
            // An invalid preset returns false and leaves every group flag untouched.
            if (!CheckPresetValid(ref profile,presetsection))
            {
                return false;
            }
            // Destination Group
            if (this.FileDestination.LoadSetting(profile, presetsection) != null)
            {
                // Flags are only ever set to true, never cleared, so flags set by the caller
                // before this call are kept.
                presetGroupes.FileDestination = true;
            }
            // Filename Group
            if (this.FileFormat.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.FileName = true;
            }
            else if (this.FileName.LoadSetting(profile,presetsection) != null)
            {
                presetGroupes.FileName = true;
            }
            // Options Group
            if (!presetGroupes.Options)
            {
                // The options group is checked only while it is still false, so a flag set earlier
                // skips these lookups.
                if (this.IfFileExists.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.Options = true;
                }
                else if (this.FileIccFile.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.Options = true;
                }
            }
            // ScanDestination
            if (this.OutputSizeMethod.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.Resize = presetGroupes.Resize = true;
            }
            else if (this.OutputScale.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.Resize = presetGroupes.Resize = true;
            }
            else if (this.OutputWidth.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.Resize = presetGroupes.Resize = true;
            }
            else if (this.OutputLength.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.Resize = presetGroupes.Resize = true;
            }
            else if (this.OutputXOffset.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.Resize = presetGroupes.Resize = true;
            }
            else if (this.OutputYOffset.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.Resize = presetGroupes.Resize = true;
            }
            // Print Destination
            if (this.PrinterName.LoadSetting(profile, presetsection) != null)
            {
                // The printer, copies, quality and media source groups are each set independently,
                // from a single item each.
                presetGroupes.Printer = true;
            }
            if (this.NumPrintCopies.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.Copies = true;
            }
            if (this.PrintQuality.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.Quality = true;
            }
            if (this.PrintPaperSource.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.MediaSource = true;
            }
            // Color management Group
            if (this.PrintICCFileSource.LoadSetting(profile, presetsection) != null)
            {
                // The colour management group is set by the first of the ICC items, the colour
                // management mode or the media name that the section holds.
                presetGroupes.ColorManagement = true;
            }
            else if (this.PrintICCProfileDestination.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.ColorManagement = true;
            }
            else if (this.PrintICCRenderIntent.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.ColorManagement = true;
            }
            else if (this.PrintCLCProfile.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.ColorManagement = true;
            }
            else if (this.PrintColorManagementMode.LoadSetting(profile, presetsection) != null)
            {
                presetGroupes.ColorManagement = true;
            }
            else if (this.PrintMediaName.LoadSetting(profile, presetsection) != null)
            {
                // The media name is counted under colour management, not under the printer groups.
                presetGroupes.ColorManagement = true;
            }

            // Returns true once the preset is valid, whether or not any group was found.
            return true;
        }

        #region override SaveSetting and LoadSetting

        /// <summary>
        /// Sets all parameters to the values in the profile
        /// Notify or not depends on the flag bNotify
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="bNotify">
        /// true if event has to be fired. has to be false if a loop (eg update prestfiles will be the results)</param>
        internal override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
        {
            // The profile name is kept so that advanced properties built later read their saved
            // values from this file.
            _settingsFileName = profile.Name;
            if (_bIsScanDestination)
            {
                ScanMode.LoadSetting(profile, SectionSettings, bNotify);
            }
            // The scan mode is applied before the base class loads FileFormat, so the saved format
            // is checked against the format list of the loaded mode.
            SetDestinationScanMode(ScanMode.Value);
            base.LoadSettings(profile, bNotify);
            ICollection<ISettingPersistance> paramsWithNullArg = ParamsWithNullArg;
            // PrinterName is in ParamsWithNullArg as set up by CreateProperties, so this branch
            // loads the printer preset and then loads media, quality and paper source, whose valid
            // lists depend on that printer.
            if (paramsWithNullArg != null && paramsWithNullArg.Contains(PrinterName))
            {
                UpdatePrinter(true);
                PrintMediaName.LoadSetting(profile, SectionSettings, bNotify);
                PrintQuality.LoadSetting(profile, SectionSettings, bNotify);
                PrintPaperSource.LoadSetting(profile, SectionSettings, bNotify);
            }

            // since output size method, width, length, xoffset, yoffset together have to be
            // set as atom operation, we load them from the profile and we dont wait for the events to be called
            if (_bIsScanDestination)
            {
                // The output size items are loaded together here, because the base class skips
                // them through ParamsNotToSaveAndLoad.
                OutputSizeMethod.LoadSetting(profile, SectionSettings, bNotify);
                OutputLength.LoadSetting(profile, SectionSettings, bNotify);
                OutputWidth.LoadSetting(profile, SectionSettings, bNotify);
                OutputXOffset.LoadSetting(profile, SectionSettings, bNotify);
                OutputYOffset.LoadSetting(profile, SectionSettings, bNotify);
                OutputScale.LoadSetting(profile, SectionSettings, bNotify);
                // A loaded width above OutputScale.Max times 10000 cm converted to the current
                // units is replaced by the scanner's MaxWidth, with history off so the correction
                // is not recorded.
                if (OutputWidth.Value > OutputScale.Max * GalretiaUnits.Convert(10000,GalretiaUnits.unitType.cm, GalretiaUnits.CurrentUnits))
                {
                    bool use = OutputWidth.UseHistory;
                    OutputWidth.UseHistory = false;
                    OutputWidth.Value = this.ScannerSpecs.MaxWidth;
                    OutputWidth.UseHistory = use;
                }
                // A length above the same limit is replaced by the current width.
                if (OutputLength.Value > OutputScale.Max * GalretiaUnits.Convert(10000, GalretiaUnits.unitType.cm, GalretiaUnits.CurrentUnits))
                {
                    bool use = OutputLength.UseHistory;
                    OutputLength.UseHistory = false;
                    OutputLength.Value = this.OutputWidth.Value;
                    OutputLength.UseHistory = use;
                }
            }
            else
            {
                // A file destination that inherits the file name clears the loaded path and name
                // back to their empty defaults.
                if (InheritFilename.Value == true)
                {
                    FilePath.Reset();
                    FileName.Reset();
                }
            }
            // A printer name that is not among the printers known to PrinterSpecs, after
            // UndoReformatPrinterName, is reset to the default printer name.
            if (!PrinterSpecs.Printers.Contains(PrinterSpecs.UndoReformatPrinterName(PrinterName.Value)))
                PrinterName.Reset();
        }

        /// <summary>
        /// Save to the passed profile
        /// </summary>
        /// <param name="profile"></param>
        internal override void SaveSettings(IProfile profile)
        {
            // ScanMode is written only for a scan destination, matching LoadSettings.
            if (_bIsScanDestination)
            {
                ScanMode.SaveSetting(profile, SectionSettings);
            }
            base.SaveSettings(profile);
            // The output size items are written explicitly for both kinds of destination, even
            // though LoadSettings reads them back only for a scan destination.
            OutputSizeMethod.SaveSetting(profile, SectionSettings);
            OutputScale.SaveSetting(profile, SectionSettings);
            OutputLength.SaveSetting(profile, SectionSettings);
            OutputWidth.SaveSetting(profile, SectionSettings);
            OutputXOffset.SaveSetting(profile, SectionSettings);
            OutputYOffset.SaveSetting(profile, SectionSettings);
            // Each advanced property is saved under its own property name in the settings section,
            // which is the key GetAdvancedFileProperty reads back.
            foreach (string name in _advancedFilePropsDict.Keys)
            {
                ParamItemSimple<object> param;
                if (_advancedFilePropsDict.TryGetValue(name, out param))
                {
                    // Enum entries are saved through their own SaveSetting with the property name
                    // as key; the other entries are written as their raw value.
                    if (param is ParamItemEnumSimple<object>)
                    {
                        ((ParamItemEnumSimple<object>)param).SaveSetting(profile, SectionSettings, name);
                    }
                    else
                    {
                        profile.SetValue(SectionSettings, name, param.Value);
                    }
                }
            }
        }
        #endregion

        public string SaveFileName
        {
            get { return _saveFilename; }
            internal set { _saveFilename = value; }
        }

        public bool DoesCurrentFileTypeSupportIcc
        {
            get {
                // Asks the file specs whether the embedded ICC property is supported by the format
                // currently set in them.
                return this.FileSpecs.IsPropertySupported("IMG_IO_W_EMBEDDED_ICC");
            }
        }
    }
}
