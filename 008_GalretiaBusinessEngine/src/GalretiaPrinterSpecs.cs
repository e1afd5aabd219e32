using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CTXIMAGEIOCOMPLib;
using CTXPROPERTYINTERFACESCOMPLib;
using Galretia.BusinessEngine.Properties;
using System.Globalization;
using System.IO;


namespace Galretia.BusinessEngine {
  /// <summary>
  /// Information related to printing.
  /// </summary>
  public class GalretiaPrinterSpecs : GalretiaBaseSpecs {

    // static fields

    public const string tagPrinter = "IMG_IO_P_PrinterName";        //the name of the printer driver
    public const string tagDevMode = "IMG_IO_P_DEVMODE";            //devmode data
    private const string sTagQuality = "IMG_IO_P_QUALITY";          //resolution (with special support for 'Image Quality')
    private const string sTagDriverName = "IMG_IO_P_DriverName";    //name of the driver that will handle the output files
    private const string tagDriverType = "IMG_IO_P_DriverType";     // type of the driver
    private const string sTagMediaName = "IMG_IO_P_MEDIA_NAME";
    private const string sTagMediaNameVal = "IMG_IO_P_MEDIA_NAME_VAL"; // Get, i.e. the media name set in the CT by the user
    private const string sTagCopies = "IMG_IO_P_COPIES";            //indicates the number of copies to print
    private const string sTagPaperSource = "IMG_IO_P_PAPER_SOURCE"; // The source tray ie tray 1, tray2, ...
    private const string sTagScaling = "IMG_IO_P_SCALING";          //a scaling factor that is applied to the output file and not to the metadata
    private const string sTagColorDevice = "IMG_IO_P_ColorDevice";
    private const string sTagJobName = "IMG_IO_P_JobName";          // Next print jobname         
    private const string sTagGenericStatus = "IMG_IO_P_GenericPrinterStatus"; // Returns the general status
    private const string sTagPrintQueue = "IMG_IO_P_PrintQueue"; // The print queue
    private const string sTagPrinterIccFiles = "IMG_IO_P_PrinterIccFiles"; // ICC files, currently no use
    private const string sTagBidirectinalCommunicationUp = "IMG_IO_P_BIDISupport"; // Is bidirectional communication to Printer working?
    private const string sTagSelectedMediaWidth = "IMG_IO_P_SELECTED_MEDIA_WIDTH"; // Get, user visible information about the media width (if supported)
    private const string tagCIFormat = "IMG_IO_P_CI_FORMAT";

    private const string tagValueDriverTypeGalretia = "Galretia Printer Driver"; // Value of tagDriverType

    // Pseudo printers
    private const string tagValuePrinterHotFolder = "<Hot Folder>"; // The supported pseudoprinter a'la Hot folder printing ...
    // 	Name of the HP raster printer driver 
    private const string tagValueCIFOrmatHPRaster = "HP_RASTER";

    // Printer templates
    private const string tagPrinterTemplate = "PRINTERSPECS_TEMPLATE";

    // extension
    private const string _sExtension = ".xml";

    // The printer status for the given status code
    private Dictionary<uint, string> PrinterStatusDict; // As ulong = not CLS compliant

    // A list of printers
    private ReadOnlyCollection<string> _printers = null;

    // quality based on the current printer specs, case-insensitive
    private ReadOnlyCollection<string> _validQualities = null;

    // quality based on the current printer specs, localized
    private ReadOnlyCollection<string> _validQualitiesLocalized = null;

    // paper sources based on the current printer specs, case-insensitive
    private ReadOnlyCollection<string> _validPaperSources = null;

    // paper sources based on the current printer specs, localized
    private ReadOnlyCollection<string> _validPaperSourcesLocalized = null;

    private GalretiaPrintQueue _queueWrapper;                        // The print queue

    /// <summary>
    /// Constructor; also automatically registers GalretiaPrinterSpecs for various events
    /// that might trigger a lot of internal data reset
    /// </summary>                                                
    public GalretiaPrinterSpecs(TaskEngineWrapper.TaskEngine newTE )
      : base( newTE, "IMG_IO_P_" ) {

      // Add an eventhandler - 
      IxnoRelPaths.PrinterProfiles.PathsChanged += new PathGroup.PathsChangedHandler( PathsPrinterProfiles_PathsChanged );
    }

    /// <summary>
    /// Clears the cached printer and printer preset lists. 
    /// </summary>
    internal void ClearPrinters() {
      // The preset caches hang on the printer list, through printer validation and the
      // found-printer entries, so they are all dropped together. _foundPrintersReformatted is
      // cleared, not nulled, because other code fills it only when _foundPrinters is null.
      _printers = null;
      _foundPrinters = null;
      _foundPrintersReformatted.Clear();
      _customUserPrinterPresets = null;
      _customAdminPrinterPresets = null;
      _predefinedPrinterPresets = null;
      _printerPresets = null;
      _validPrinterTemplateSettings = null;
    }


    /// <summary>
    /// Gets a printer list based on the current settings of the engine
    /// </summary>
    public ReadOnlyCollection<string> Printers {
      get {
        // Lazy initialization
        if( _printers == null ) {
          _printers = GetPropertyLegalSet<string>( tagPrinter, false );
        }
        return _printers;
      }
    }

    /// <summary>
    /// Clears the cached lists of valid qualities
    /// </summary>
    internal void ValidQualitiesClear() {
      _validQualities = null;
      _validQualitiesLocalized = null;
    }

    /// <summary>
    /// Provides the list of valid qualities; note that the printer has to be set
    /// beforehand for this to work properly
    /// </summary>
    public ReadOnlyCollection<string> ValidQualities {
      get {
        // Lazy initialization
        if( _validQualities == null && IsQualitySupported ) {
          _validQualities = GetPropertyLegalSet<string>( sTagQuality, false );
        }
        return _validQualities;
      }
    }

    /// <summary>
    /// Provides the list of valid, localized qualities; note that
    /// the printer has to be set beforehand for this to work
    /// </summary>
    public ReadOnlyCollection<string> ValidQualitiesLocalized {
      get {
        // Lazy initialization
        if( _validQualitiesLocalized == null && IsQualitySupported ) {
          _validQualitiesLocalized = GetPropertyLegalSet<string>( sTagQuality, true );
        }
        // Relies on the localized and non-localized legal sets coming back in the same order and
        // length. Quality and PaperSource map between them by index.
        return _validQualitiesLocalized;
      }
    }

    public bool IsQualitySupported {
      get {
        return base.IsPropertySupported( sTagQuality );
      }
    }

    /// <summary>
    /// Gets and sets the current value for the setting (case-localized)
    /// </summary>
    internal string Quality {
      get {
        // Both lists are null when the property is unsupported; "" then means "no value" to
        // callers.
        if( ValidQualities == null ) {
          GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, "ValidQualities == null" );
          return "";
        }
        string sQuality = (string)GetProperty( sTagQuality );
        for( int i = 0; i < ValidQualities.Count; i++ ) {
          if( ValidQualities[i].Equals( sQuality, StringComparison.OrdinalIgnoreCase ) ) {
            return ValidQualitiesLocalized[i];
          }
        }
        GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "No localized quality for ({0})", sQuality ) );
        return "";
      }
      set {
        if( ValidQualitiesLocalized == null ) {
          GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, "ValidQualitiesLocalized == null" );
          return;
        }
        for( int i = 0; i < ValidQualitiesLocalized.Count; i++ ) {
          if( ValidQualitiesLocalized[i].Equals( value, StringComparison.OrdinalIgnoreCase ) ) {
            // The engine always gets the non-localized value at the same index as the matching
            // localized one.
            bool bSuccess = base.SetProperty( sTagQuality, ValidQualities[i], true );
            GalretiaLog.Log.WriteLineIf( !bSuccess, GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "Error setting property ({0}) to ({1})", sTagQuality, ValidQualities[i] ) );
            return;
          }
        }
        GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "No non-localized quality for ({0})", value ) );
      }
    }

    /// <summary>
    /// Provides a list of valid paper sources (source tray); the list will
    /// be null if paper sources are not supported
    /// </summary>
    public ReadOnlyCollection<string> ValidPaperSources {
      get {
        // Lazy initialization
        if( _validPaperSources == null && IsPaperSourceSupported ) {
          _validPaperSources = GetPropertyLegalSet<string>( sTagPaperSource, false );
        }
        return _validPaperSources;
      }
    }

    /// <summary>
    /// Provides a list of valid, localized paper sources (source tray); the list will
    /// be null if paper sources are not supported
    /// </summary>
    public ReadOnlyCollection<string> ValidPaperSourcesLocalized {
      get {
        // Lazy initialization
        if( _validPaperSourcesLocalized == null && IsPaperSourceSupported ) {
          _validPaperSourcesLocalized = GetPropertyLegalSet<string>( sTagPaperSource, true );
        }
        return _validPaperSourcesLocalized;
      }
    }

    public bool IsPaperSourceSupported {
      get {
        return base.IsPropertySupported( sTagPaperSource );
      }
    }

    /// <summary>
    /// Gets and sets the current value for the setting
    /// </summary>
    internal string PaperSource {
      get {
        if( ValidPaperSources == null ) {
          GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, "ValidPaperSources == null" );
          return "";
        }
        string sPaperSource = (string)GetProperty( sTagPaperSource );
        for( int i = 0; i < ValidPaperSources.Count; i++ ) {
          if( ValidPaperSources[i].Equals( sPaperSource, StringComparison.OrdinalIgnoreCase ) ) {
            return ValidPaperSourcesLocalized[i];
          }
        }
        GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "No localized paper source for ({0})", sPaperSource ) );
        return "";
      }
      set {
        if( ValidPaperSourcesLocalized == null ) {
          GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, "ValidPaperSourcesLocalized == null" );
          return;
        }
        for( int i = 0; i < ValidPaperSourcesLocalized.Count; i++ ) {
          if( ValidPaperSourcesLocalized[i].Equals( value, StringComparison.OrdinalIgnoreCase ) ) {
            bool bSuccess = base.SetProperty( sTagPaperSource, ValidPaperSources[i], true );
            GalretiaLog.Log.WriteLineIf( !bSuccess, GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "Error setting property ({0}) to ({1})", sTagPaperSource, ValidPaperSources[i] ) );
            return;
          }
        }
        GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "No non-localized paper source for ({0})", value ) );
      }
    }


    /// <summary>
    /// Provides a list of valid media names; this will only
    /// be non-empty for specific printers
    /// </summary>
    public ReadOnlyCollection<string> ValidMediaNames {
      get {
        if( IsMediaNameSupported ) {
          // Not cached: every read asks the engine again, so the lists follow printer changes, at
          // the cost of one engine call per access. MediaNameFromLocalized and
          // MediaNameToLocalized fetch both lists on each loop pass.
          return GetPropertyLegalSet<string>( sTagMediaName, false );
        }
        // An empty list, never null, when media names are unsupported. The null checks in
        // MediaName therefore never trigger.
        return new ReadOnlyCollection<string>( new List<string>() );
      }
    }

    /// <summary>
    /// Provides a list of valid, localized media names; this will only
    /// be non-empty for specific printers
    /// </summary>
    public ReadOnlyCollection<string> ValidMediaNamesLocalized {
      get {
        if( IsMediaNameSupported ) {
          return GetPropertyLegalSet<string>( sTagMediaName, true );
        }
        return new ReadOnlyCollection<string>( new List<string>() );
      }
    }

    /// <summary>
    /// Returns whether media name is supported for this printer (though this works the same
    /// across all printers, we provide a more targeted set of API calls for the various
    /// printer capabilities)
    /// </summary>
    public bool IsMediaNameSupported {
      get {
        return base.IsPropertySupported( sTagMediaName );
      }
    }

    /// <summary>
    /// Helper method; given a value for the localized media name it returns the non-localized
    /// media name; returns the non-localized name on success, null on error
    /// </summary>
    internal string MediaNameFromLocalized( string sLocalized ) {
      for( int i = 0; i < ValidMediaNamesLocalized.Count; i++ ) {
        if( ValidMediaNamesLocalized[i].Equals( sLocalized, StringComparison.OrdinalIgnoreCase ) ) {
          return ValidMediaNames[i];
        }
      }
      return null;
    }

    /// <summary>
    /// Helper method; given a value for the non-localized media name it returns the localized
    /// media name (or sDefault if not found)
    /// </summary>
    internal string MediaNameToLocalized( string sNonLocalized, string sDefault ) {
      for( int i = 0; i < ValidMediaNames.Count; i++ ) {
        if( ValidMediaNames[i].Equals( sNonLocalized, StringComparison.OrdinalIgnoreCase ) ) {
          return ValidMediaNamesLocalized[i];
        }
      }
      return sDefault;
    }

    /// <summary>
    /// Gets and sets the current value for the setting media name (localized);
    /// on error returns null
    /// </summary>
    public string MediaName {
      get {
        if( ValidMediaNames == null ) {
          GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, "ValidMediaNames == null" );
          return null;
        }
        string sMediaName = (string)GetProperty( sTagMediaName );
        // An unset media name gives null, the same result as a lookup failure, but without logging
        // an error.
        if( String.IsNullOrEmpty( sMediaName ) ) {
          return null;
        }
        string sMediaLocalized = MediaNameToLocalized( sMediaName, null );
        if( sMediaLocalized == null ) {
          GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "No localized media name for ({0})", sMediaName ) );
          return null;
        }
        return sMediaLocalized;
      }
      set {
        if( ValidMediaNamesLocalized == null ) {
          GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, "ValidMediaNamesLocalized == null" );
          return;
        }
        string sMediaName = MediaNameFromLocalized( value );
        if( sMediaName == null ) {
          GalretiaLog.Log.WriteLine( GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "No non-localized media name for ({0})", value ) );
          return;
        }
        bool bSuccess = base.SetProperty( sTagMediaName, sMediaName, true );
        GalretiaLog.Log.WriteLineIf( !bSuccess, GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "Error setting property ({0}) to ({1})", sTagMediaName, sMediaName ) );
      }
    }

    /// <summary>
    /// Returns the media name value which has been set for this job
    /// </summary>
    public string MediaNameVal {
      get {
        return (string)GetProperty( sTagMediaNameVal );
      }
      set {
        bool bSuccess = base.SetProperty( sTagMediaNameVal, value, true );
        GalretiaLog.Log.WriteLineIf( !bSuccess, GalretiaLog.Log.Level.Error, String.Format( CultureInfo.InvariantCulture, "Error setting property ({0}) to ({1})", sTagMediaNameVal, value ) );
      }
    }

    /// <summary>
    /// Returns whether the current printer is a color printer or not
    /// We're using a slightly inverted logic, so as to avoid misunderstanding
    /// the meaning of 'isMonochromeModel'
    /// </summary>
    public bool IsColorPrinter {
      get {
        if( !base.IsPropertySupported( sTagColorDevice ) ) {
          // With no color-device property the printer counts as color, so color choices stay
          // available.
          return true; // really: we don't know and assume one can choose colors
        }
        return (bool)GetProperty( sTagColorDevice );
      }
    }

    /// <summary>
    /// Returns whether we have the ability to get/set the number of copies to
    /// be printed
    /// </summary>
    public bool IsCopiesSupported {
      get {
        return( base.IsPropertySupported( sTagCopies ) );
      }
    }

    /// <summary>
    /// Gets and sets the number of copies to print
    /// </summary>
    public int Copies {
      get {
        return (int)GetProperty( sTagCopies );
      }
      set {
        // No value correction: an out-of-range count is not adjusted, and a failure is not
        // reported.
        base.SetProperty( sTagCopies, value, false );
      }
    }
    /// <summary>
    /// Provides the range in which the number of copies can be set
    /// </summary>
    public PropertyRange<int> CopiesRange {
      get {
        PropertyRange<int> rangeResult = new PropertyRange<int>();
        
        // The range is read fresh on each access, so it follows the current printer.
        rangeResult.GetPropertyRange( TE, sTagCopies );
        return rangeResult;
      }
    }

    /// <summary>
    /// Returns the width of the currently selected media; note that this
    /// value only makes sense if there is a single selected media (eg if
    /// one chooses via media type or media source; if tiling has been
    /// selected then the value is meaningless)
    /// </summary>
    public double SelectedMediaWidth {
      get {
        return (double)GetProperty( sTagSelectedMediaWidth );
      }
    }

    /// <summary>
    /// Returns whether the printer has bidirectional communication or not
    /// </summary>
    public bool IsBidirectionCommunicationUp {
      get {
        return (bool)GetProperty( sTagBidirectinalCommunicationUp );
      }
    }

    /// <summary>
    /// Returns the status for the currently selected printer
    /// (reflects things like go light, warming up, out of ink, etc)
    /// </summary>
    [CLSCompliant( false )]
    public UInt32 StatusSimpleGet() {
      return (UInt32)GetProperty( sTagGenericStatus );
    }

    /// <summary>
    /// The printers queue where the print jobs are managed
    /// </summary>
    public GalretiaPrintQueue QueueWrapper {
      get {
        if( _queueWrapper == null ) {
          // Created once and kept. A later printer change does not replace this wrapper.
          IGalretiaPrintQueue queue = (IGalretiaPrintQueue)GetProperty( sTagPrintQueue );
          _queueWrapper = new GalretiaPrintQueue( queue );
        }
        return _queueWrapper;
      }
    }

    public bool IsHotFolder {
      get {
        // Throws if the engine has no printer name set.
        string printer = (string)( GetProperty( tagPrinter ) );
        return printer.Equals( tagValuePrinterHotFolder, StringComparison.OrdinalIgnoreCase );
      }
    }

    public override ReadOnlyCollection<T> GetPropertyLegalSet<T>( string name, bool localized ) {
      if( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
        List<T> retval = new List<T>();
        for( int i = 0; i < ValidPrinterTemplateSettings.Count; ++i ) {
          retval.Add( (T)(object)ValidPrinterTemplateSettings[i] );
        }
        return new ReadOnlyCollection<T>( retval );
      }
      return base.GetPropertyLegalSet<T>( name, localized );
    }

    /// <summary>
    /// Obtains the list of all property names supported by the printer engine
    /// </summary>
    /// <returns></returns>
    public override List<string> GetPropertyNames() {
      // The filter hides properties that have their own members here or that must not be set from
      // a profile. Whatever passes is what CreateProfile saves and IsPropertySupported accepts.
      List<string> allprops = base.GetPropertyNames();
      List<string> retval = new List<string>();
      for( int i = 0; i < allprops.Count; ++i ) {
        string s = allprops[i];
        // these are the supported printer properties
        if( !s.Equals( tagDevMode, StringComparison.OrdinalIgnoreCase ) &&
          !s.Equals( sTagDriverName, StringComparison.OrdinalIgnoreCase ) &&
          !s.Equals( sTagQuality, StringComparison.OrdinalIgnoreCase ) &&
          !s.Equals( sTagMediaName, StringComparison.OrdinalIgnoreCase ) &&
          !s.Equals( sTagMediaNameVal, StringComparison.OrdinalIgnoreCase ) && // the madia name val is not settable by user
          !s.Equals( sTagCopies, StringComparison.OrdinalIgnoreCase ) && 
          !s.Equals( sTagPaperSource, StringComparison.OrdinalIgnoreCase ) &&
          !s.Equals( sTagScaling, StringComparison.OrdinalIgnoreCase ) &&
          !s.Equals( sTagJobName, StringComparison.OrdinalIgnoreCase ) &&
          !s.Equals( sTagGenericStatus, StringComparison.OrdinalIgnoreCase ) && // this is used through the StatusSimpleGet() method
          !s.Equals( sTagPrintQueue, StringComparison.OrdinalIgnoreCase ) &&  // this is handled through the PrintQueue getter
          !s.Equals( sTagPrinterIccFiles, StringComparison.OrdinalIgnoreCase ) && // ICC files; they are not used to specify anything
          !s.Equals( sTagBidirectinalCommunicationUp, StringComparison.OrdinalIgnoreCase ) ) // this is provided via a special getter
        {
          retval.Add( s ); // this is a good add
          // Add the printer template property if the current driver is the Galretia driver.
          if( s.Equals( tagDriverType, StringComparison.OrdinalIgnoreCase ) ) {
            // The template pseudo-property is offered only when the engine reports the Galretia
            // driver type. It sits right after the driver-type entry.
            object printerdriver = GetProperty( s ); // the task engine always returns a value
            if( printerdriver.ToString().Equals( tagValueDriverTypeGalretia, StringComparison.OrdinalIgnoreCase ) ) {
              retval.Add( tagPrinterTemplate );
            }
          }
        }
      }
      return retval;
    }

    /// <summary>
    /// Returns the localized name for the property; in the case of metadata this
    /// is the localized name as specified by the GalretiaMetaData table,
    /// otherwise its the name as defined in the TE source
    /// </summary>
    public override string GetLocalizedPropertyName( string name ) {
      if( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
        return Resource.GalretiaPrinterSpecs_Template;
      }
      if( name.Equals( tagPrinter, StringComparison.OrdinalIgnoreCase ) ) {
        return Resource.GalretiaPrinterSpecs_Device;
      }
      return base.GetLocalizedPropertyName( name );
    }

    /// <summary>
    /// Obtains the value of a property
    /// </summary>
    public override object GetProperty( string name ) {
      if( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
        return _sTemplateValue;
      }
      return base.GetProperty( name );
    }

    /// <summary>
    /// Tests whether a given property is supported by the printer engine
    /// </summary>
    public override bool IsPropertySupported( string name ) {
      // The supported set is the filtered list, so a property removed by GetPropertyNames reports
      // unsupported here even if the engine has it. That is why Quality, PaperSource and MediaName
      // checks can never be true through this path.
      List<string> retval = GetPropertyNames();
      return retval.Contains( name );   
    }

    /// <summary>
    /// Sets the value of a property; if bCorrectValue is true then this method
    /// attempts to correct any value that is out of range; if false, out of
    /// range values will produce an error
    /// </summary>
    public override bool SetProperty( string name, object value, bool bCorrectValue ) {
      // The template property lives only in this class and never reaches the engine; its value is
      // kept in _sTemplateValue.
      if( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
        string sPreset = value as string; // it better be a string; we can't do any type checking here, though.
        // An empty string clears the template without changing any printer setting. A non-string
        // value makes sPreset null and this line throws.
        if( sPreset.Length <= 0 ) {
          // unset the template
          _sTemplateValue = "";
          return true;
        } else {
          // check that we have a template matching the current printer; if
          // not try and find a matching one
          string sBestPreset = FindBestPredefinedPrinterPreset( sPreset );
          if( sBestPreset.Length <= 0 ) {
            // we don't have a matching template
            return false;
          } else {
            _sTemplateValue = sBestPreset;
            // Load the printer preferences
            string sPresetFile = System.IO.Path.Combine( IxnoRelPaths.PrinterProfiles.Predefined, _sTemplateValue + _sExtension );
            ReadPrinterPresetFile( sPresetFile );
            return true;
          }
        }
      }
      // If the printer is set then reset the template first
      if( name.Equals( tagPrinter, StringComparison.OrdinalIgnoreCase ) ) {
        return ResetCurrentPrinter( value as string );
      }
      // Any other direct property change means the settings no longer match a template, so the
      // template value is cleared before the change.
      _sTemplateValue = "";
      return base.SetProperty( name, value, bCorrectValue );
    }

    /// <summary>
    /// Get the typeof a property
    /// </summary>
    [CLSCompliant( false )]
    public override GalretiaPropertyType GetPropertyType( string name ) {
      if( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
        return GalretiaPropertyType.StrSEnum; // it's a string enum because the printer templates are from a list
      }
      return base.GetPropertyType( name );
    }

    /// <summary>
    /// Gets the range of a property; not valid for most printer properties
    /// </summary>
    public override bool GetPropertyRange<T>( string name, out T min, out T max, out T inc ) {
      // Custom properties
      if( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
        min = default( T );
        max = default( T );
        inc = default( T );
        return false;
      }
      return base.GetPropertyRange<T>( name, out min, out max, out inc );
    }

    /// <summary>
    /// Gets the possible settings of a property; returns null if this property has no list of
    /// possible settings
    /// </summary>
    public override ArrayList GetPropertySettings( string name ) {
      // Custom properties
      if( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
        return new ArrayList( ValidPrinterTemplateSettings );
      }
      return base.GetPropertySettings( name );
    }
    
    /// <summary>
    /// Gets the possible settings of a property; note that this returns localized
    /// settings and is primarly use by GUI code; returns null if this property
    /// has no list of possible settings
    /// </summary>
    public override ArrayList GetLocalizedPropertySettings( string name ) {
      // Custom properties
      if( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
        return new ArrayList( ValidPrinterTemplateSettings );
      }
      return base.GetLocalizedPropertySettings( name );
    }

    /// <summary>
    /// Retrieves the access rights (get/set) of this property; returns true if
    /// the property is supported by the TE or false otherwise
    /// </summary>
    public override bool GetPropertyAccessRights( string name, out bool getSupported, out bool setSupported ) {
      if( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
        getSupported = true;
        setSupported = true;
        return true;
      }
      return base.GetPropertyAccessRights( name, out getSupported, out setSupported );
    }

    /// <summary>
    /// Gets called (indirectly) when the user changes the printer profile directory paths.  This will trigger
    /// a cascade of code to make sure updates go through.
    /// </summary>
    private void PathsPrinterProfiles_PathsChanged() {
      // _printerPresets is left set, but PrinterPresets rebuilds whenever the user or admin list
      // is null.
      _customUserPrinterPresets = null;
      _customAdminPrinterPresets = null;
      _predefinedPrinterPresets = null;

      OnPrinterProfileListChanged();
    }


    #region Printer Templates

    // All printer profiles (user, admin and predefined)
    private ReadOnlyCollection<string> _predefinedPrinterPresets = null;
    private ReadOnlyCollection<string> _customUserPrinterPresets = null;
    private ReadOnlyCollection<string> _customAdminPrinterPresets = null;

    // Any printer that is available.
    private List<string> _foundPrinters = null;

    // user-visible printer template values; if the template is not ready then the
    // property is ""
    private ReadOnlyCollection<string> _validPrinterTemplateSettings = null;
    private string _sTemplateValue = "";

    // The list of available printer presets at this time; this does not know
    // what templates make sense to the current printer and is predominately
    // used as the list of available templates for the configuration TAB GUI
    private ReadOnlyCollection<string> _printerPresets = null;

    // The reformatted names of those printers which are available on this system.
    private List<string> _foundPrintersReformatted = new List<string>();

    public delegate void NotifyPrinterProfileListChangedHandler();

    /// <summary>
    /// The default supported printer templates for the current printer, represented
    /// by no pretty name
    /// </summary>
    public ReadOnlyCollection<string> PredefinedPrinterPresets {
      get {
        if( _predefinedPrinterPresets == null ) {
          _predefinedPrinterPresets = GetPrinterPresets( IxnoRelPaths.PrinterProfiles.Predefined, false );
        }
        return _predefinedPrinterPresets;
      }
    }

    /// <summary>
    /// Read-only list of supported printer templates for the current printer,
    /// including an empty entry.
    /// </summary>
    private ReadOnlyCollection<string> ValidPrinterTemplateSettings {
      get {
        // Also rebuilds when only the predefined list was dropped (as on a path change), so the
        // template choices follow the new predefined folder even though
        // _validPrinterTemplateSettings itself was kept.
        if( _validPrinterTemplateSettings == null || _predefinedPrinterPresets == null ) {
          List<string> printerTemplateSettings = new List<string>( PredefinedPrinterPresets );
          // The empty entry stands for "no template" and sorts first, so the list always holds at
          // least one item even with no predefined presets.
          printerTemplateSettings.Add( "" );
          printerTemplateSettings.Sort();
          _validPrinterTemplateSettings = new ReadOnlyCollection<string>( printerTemplateSettings );
        }
        return _validPrinterTemplateSettings;
      }
    }

    /// <summary>
    /// The all printer presets used by the configuration TAB GUI
    /// </summary>
    public ReadOnlyCollection<string> PrinterPresets {
      get {
        // Also rebuilds when the user or admin caches were dropped separately (after a save,
        // delete or path change) and _printerPresets was left set. _foundPrintersReformatted is
        // never null, so that test has no effect.
        if( _printerPresets == null || _customUserPrinterPresets == null || _customAdminPrinterPresets == null || _foundPrintersReformatted == null ) {
          ReadOnlyCollection<string> user = CustomUserPrinterPresets;
          ReadOnlyCollection<string> admin = CustomAdminPrinterPresets;
          ReadOnlyCollection<string> printers = FoundPrintersReformatted;
          List<string> allItems = new List<string>();
          // User presets come first. Admin presets and found printers are added only when no
          // earlier source has the same name, so each name appears once and a user preset hides an
          // admin preset or printer of the same name.
          allItems.AddRange( user );
          if( admin != null ) {
            foreach( string s in admin ) {
              if( ( user == null ) || !user.Contains( s ) ) {
                allItems.Add( s );
              }
            }
          }
          if( printers != null ) {
            foreach( string s in printers ) {
              if( ( user == null ) || !user.Contains( s ) ) {
                if( ( admin == null ) || !admin.Contains( s ) ) {
                  allItems.Add( s );
                }
              }
            }
          }
          allItems.Sort();
          _printerPresets = new ReadOnlyCollection<string>( allItems );
        }
        return _printerPresets;
      }
    }


    /// <summary>
    /// Provides the original printer name for a reformatted (display) printer name;
    /// if the name is not a reformatted printer name it is returned unchanged.
    /// </summary>
    internal string UndoReformatPrinterName( string name ) {
      // Relies on _foundPrintersReformatted and _foundPrinters being filled together in the same
      // order. They are, in InitializeFoundPrinterList.
      int index = FoundPrintersReformatted.IndexOf( name );
      if( index != -1 ) {
        return FoundPrinters[ index ];
      }
      return name;     
    }

    /// <summary>
    /// Provides the given printer name without any searver paths formatting.
    /// </summary>
    private static string ReformatPrinterName( string name ) {
      string display = name;

      // The display printer name
      int doubleserverpath = display.IndexOf( "\\\\" );
      // A UNC-style name "\\server\printer" becomes "printer <separator> server". A local name
      // with no "\\" only gets invalid file-name characters replaced.
      if( doubleserverpath != -1 && !String.IsNullOrEmpty( name ) ) {
        display = display.Replace( "\\\\", String.Empty );
        int printer = display.IndexOf( "\\" );
        // printer == 0 cannot happen after the "\\" removal unless the name had more backslashes.
        // In that case, or with none left, the original name is returned as is.
        if( printer <= 0 ) {
          // the display printer is a local printer or is the printer argument here
          return name;
        } else {
          string computername = display.Substring( 0, printer );
          display = display.Substring( printer );
          display = display.Replace( "\\", String.Empty );
          display = display + " " + Resource.printer_ON_servername_separator + " " + computername; 
        }
      }
      // we shouldn't have an invalid filenames as the PRZ name should be fine.How
      // ever, as we also use the printer name when calling the task engine for
      // form/resource stuff we can't just change the printer name; so we do some
      // simple search-and-do
      char[] invalidFilenameChar = System.IO.Path.GetInvalidFileNameChars();
      // Every character not allowed in a file name becomes '-', so the display name can act as a
      // preset name. Only the display form changes; the real name is still kept in _foundPrinters.
      for( int i = 0; i < invalidFilenameChar.Length; i++ ) {
        display = display.Replace( invalidFilenameChar[i], '-' );
      }
      return display;        
    }

    /// <summary>
    /// Returns wheter an assumed printer profile (based by extension) can be deleted or not
    /// </summary>
    public bool IsDeletable( string sProfileName ) {
      // Non-admin users can only delete their own presets. Predefined presets and printer entries
      // are never deletable.
      if( CustomUserPrinterPresets.Contains( sProfileName ) ) {
        return true;
      } else if( IxnoRelSettings.AdminUser && CustomAdminPrinterPresets.Contains( sProfileName ) ) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Deletes the selected IxnoRel-internal "User"-saved printer profile (not from driver)
    /// </summary>
    /// <returns>true if the profile was able to be deleted; false otherwise</returns>
    public bool DeleteCustomPrinterProfile( string sProfileName ) {
      // The user folder is tried first. If a user and an admin preset share a name, the user one
      // is deleted and the admin one stays.
      string sFilename = System.IO.Path.Combine( IxnoRelPaths.PrinterProfiles.User, sProfileName + _sExtension );
      if( System.IO.File.Exists( sFilename ) ) {
        // Delete item from user directory
        GalretiaFileUtility.DeleteFile( sFilename );
        _customUserPrinterPresets = null;
        OnPrinterProfileListChanged();
        return true;
      }
      if( IxnoRelSettings.AdminUser ) {
        sFilename = System.IO.Path.Combine( IxnoRelPaths.PrinterProfiles.Admin, sProfileName + _sExtension );
        if( System.IO.File.Exists( sFilename ) ) {
          // Delete item from admin directory
          GalretiaFileUtility.DeleteFile( sFilename );
          _customAdminPrinterPresets = null;
          OnPrinterProfileListChanged();
          return true;
        }
      }
      // Listeners are told even when nothing was deleted, so a stale GUI list is refreshed.
      OnPrinterProfileListChanged();
      return false;
    }

    /// <summary>
    /// Returns whether or not the give printer abstract template exists regardless of where
    /// it is stored
    /// </summary>
    /// <param name="sPresetName">Preset name to test</param>
    /// <returns>true if the template exists; false otherwise</returns>
    public bool PrinterPresetExists( string sPresetName ) {
      foreach( string s in PrinterPresets ) {
        if( s.Equals( sPresetName, StringComparison.OrdinalIgnoreCase ) ) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Saves all the current printer settings to the internal IxnoRel file-system prefs path
    /// </summary>
    public void SaveCustomPrinterPreset( string sPresetName ) {
      string sPath;
      // Admins always save to the admin folder and others to the user folder. An existing file of
      // the same name there is overwritten.
      if( IxnoRelSettings.AdminUser ) {
        sPath = System.IO.Path.Combine( IxnoRelPaths.PrinterProfiles.Admin, sPresetName + _sExtension );
      } else {
        sPath = System.IO.Path.Combine( IxnoRelPaths.PrinterProfiles.User, sPresetName + _sExtension );
      }
      XmlProfilePrinter profile = CreateProfile();
      profile.Save( sPath );
      if( IxnoRelSettings.AdminUser ) {
        _customAdminPrinterPresets = null;
      } else {
        _customUserPrinterPresets = null;
      }
      OnPrinterProfileListChanged();
    }

    /// <summary>
    /// Loads a user specified user printer profile (IxnoRel-internal).
    /// </summary>
    /// <param name="sPresetName">The preset itself</param>
    public void LoadPrinterPreset( string sPresetName ) {
      // the admin user has no user entries; we also check for the found printers later on
      if( CustomUserPrinterPresets.Contains( sPresetName ) ) {
        string sFilename = System.IO.Path.Combine( IxnoRelPaths.PrinterProfiles.User, sPresetName + _sExtension );
        ReadPrinterPresetFile( sFilename );
      } else if( CustomAdminPrinterPresets.Contains( sPresetName ) ) {
        string sFilename = System.IO.Path.Combine( IxnoRelPaths.PrinterProfiles.Admin, sPresetName + _sExtension );
        ReadPrinterPresetFile( sFilename );
      } else if( FoundPrintersReformatted.Contains( sPresetName ) ) {
        ResetCurrentPrinter( UndoReformatPrinterName( sPresetName ) );
      }
      // After a load the printer may differ, so the cached quality and tray lists are dropped. The
      // printer list and presets are kept.
      _validPaperSources = null;
      _validPaperSourcesLocalized = null;
      _validQualities = null;
      _validQualitiesLocalized = null;
    }

    /// <summary>
    /// Registers for change notification when the list of printer profiles changes
    /// </summary>
    public event NotifyPrinterProfileListChangedHandler evNotifyPrinterProfileListChanged;

    internal void OnPrinterProfileListChanged() {
      if( evNotifyPrinterProfileListChanged != null ) {
        evNotifyPrinterProfileListChanged();
      }
    }    
    /// <summary>
    /// Returns a copy of IxnoRel's internal list of currently available USER printer presets
    /// </summary>
    private ReadOnlyCollection<string> CustomUserPrinterPresets {
      get {
        if( _customUserPrinterPresets == null ) {
          _customUserPrinterPresets = GetPrinterPresets( IxnoRelPaths.PrinterProfiles.User, true );
        }
        // A new wrapper is handed out on each access so that callers never hold the cached field.
        return new ReadOnlyCollection<string>( _customUserPrinterPresets );
      }
    }

    /// <summary>
    /// Returns a copy of IxnoRel's internal list of currently available ADMIN printer presets
    /// </summary>
    private ReadOnlyCollection<string> CustomAdminPrinterPresets {
      get {
        if( _customAdminPrinterPresets == null ) {
          _customAdminPrinterPresets = GetPrinterPresets( IxnoRelPaths.PrinterProfiles.Admin, true );
        }
        return new ReadOnlyCollection<string>( _customAdminPrinterPresets );
      }
    }

    // Either user or admin profiles.
    private ReadOnlyCollection<string> GetPrinterPresets( string sPath, bool bValidatePrinter ) {
      List<string> retval = new List<string>();
      if( Directory.Exists( sPath ) ) {
        DirectoryInfo dirInfo = new DirectoryInfo( sPath );
        // The pattern uses "*.xml", but IsPrinterPresetFile checks the extension again, because
        // wildcard matching can also return files with longer extensions.
        foreach( FileInfo file in dirInfo.GetFiles( "*.xml", SearchOption.TopDirectoryOnly ) ) {
          // User and admin presets are listed only when their stored printer is still installed.
          // Predefined presets are not checked this way because they are matched by driver name
          // instead.
          if( IsPrinterPresetFile( file, bValidatePrinter ) ) {
            // The name is cut at the last ".xml", so "a.xml.xml" gives "a.xml".
            string sProfileName = file.Name.Remove( file.Name.LastIndexOf( _sExtension, StringComparison.OrdinalIgnoreCase ) );
            retval.Add( sProfileName );
          }
        }
      }
      return new ReadOnlyCollection<string>( retval );
    }

    private ReadOnlyCollection<string> FoundPrintersReformatted {
      get {
        InitializeFoundPrinterList();
        return new ReadOnlyCollection<string>( _foundPrintersReformatted );
      }
    }

    private ReadOnlyCollection<string> FoundPrinters {
      get {
        InitializeFoundPrinterList();
        return new ReadOnlyCollection<string>( _foundPrinters );
      }
    }

    /// <summary>
    /// Initializes the found printers and also builds the found reformatted printer list,
    /// which is the pretty name of the printer without server path formatting
    /// </summary>
    /// <returns>Returns a copy of the found printers (with exact name)</returns>
    private ReadOnlyCollection<string> InitializeFoundPrinterList() {
      // Both lists are filled together only while _foundPrinters is null. Every reset must also
      // clear _foundPrintersReformatted, or entries would be appended twice.
      if( _foundPrinters == null ) {
        _foundPrinters = new List<string>();
        foreach( string printer in Printers ) {
          // Don't include hot folder printer in any case
          if( !printer.Equals( tagValuePrinterHotFolder, StringComparison.OrdinalIgnoreCase ) ) {
            _foundPrinters.Add( printer );
            _foundPrintersReformatted.Add( ReformatPrinterName( printer ) );
          }
        }
      }
      return new ReadOnlyCollection<string>( _foundPrinters );
    }

    /// <summary>
    /// Provides the default printer name, reformatted for display (server paths
    /// are removed from the printer name)
    /// </summary>
    internal string DefaultPrintername() {
      // obtain the default value and return the string representation
      string value = (string)GetDefaultValue( tagPrinter );
      if( !String.IsNullOrEmpty( value ) ) {
        return ReformatPrinterName( value );
      }
      return "";
    }

    /// <summary>
    /// Clears the found printers list
    /// </summary>
    internal void ResetList() {
      // Printer presets are dropped with the found printers because user and admin lists are
      // filtered by installed printers.
      _customAdminPrinterPresets = null;
      _customUserPrinterPresets = null;
      _foundPrinters = null;
      _foundPrintersReformatted.Clear();
      OnPrinterProfileListChanged();
    }

    // * one of the privileged methods that bypass property order handling
    private bool ResetCurrentPrinter( string sPrinter ) {
      // The template is cleared first so that a failed printer change or a hot folder printer
      // leaves no template selected.
      _sTemplateValue = "";
      if( !base.SetProperty( tagPrinter, sPrinter, true ) ) {
        return false;
      }
      // for a Hot Folder Printer we do not want any default values
      if( sPrinter.Equals( tagValuePrinterHotFolder, StringComparison.OrdinalIgnoreCase ) ) {
        return true;
      }
      // The template is matched against the driver name, not the printer name, so renamed or
      // network printers with the same driver get the same preset.
      string sPrinterDriverName = (string)GetProperty( sTagDriverName );
      _sTemplateValue = FindBestPredefinedPrinterPreset( sPrinterDriverName );
      if( _sTemplateValue.Length > 0 ) {
        string sPreset = System.IO.Path.Combine( IxnoRelPaths.PrinterProfiles.Predefined, _sTemplateValue + _sExtension );
        ReadPrinterPresetFile( sPreset );
      } else {
        // This goes through this class's SetProperty, so it clears _sTemplateValue again. That
        // value is already "" on this path.
        SetProperty( tagDriverType, "Windows Printer Driver", true ); // * want to avoid using specific printdriver
      }
      return true;
    }

    // * because it can contain values that are not supported here (like a printer name or driver name property
    //   change), we're calling the specialized method that can go around the odering tests
    // * after doing that, we update the local frame to reflect the TE
    private void ReadPrinterPresetFile( string sFilename ) {
      XmlProfilePrinter profile = new XmlProfilePrinter();
      profile.Load( sFilename );
      ApplyProfile( profile );
    }

    /// <summary>
    /// Reads a profile printer/preference structure and then sets all the properties to the
    /// printer engine accordingly.
    /// </summary>
    /// <param name="profile"></param>
    private void ApplyProfile( XmlProfilePrinter profile ) {
      // loop over all entries
      bool getSupported = false; // set/get support
      bool setSupported = false;
      for( int i = 0; i < profile.PrinterProperties.Count; ++i ) {
        XmlProfilePrinter.PrinterProperty printerProperty = profile.PrinterProperties[i];
        string entry = printerProperty.Entry;
        // The base access-rights check is used, so an entry for the template property (handled
        // only here) is never applied from a file. Entries the engine does not support report no
        // set right and are skipped.
        base.GetPropertyAccessRights( entry, out getSupported, out setSupported );
        if( setSupported ) {
          // * We need to get/set the property with as much representation as our local variables/properties
          object value = profile.PrinterProperties[i].Value;
          // The stored value is converted to the runtime type of the property's current value, so
          // the engine gets the type it already holds. This relies on base.GetProperty returning
          // non-null for every settable entry.
          Type type = base.GetProperty( entry ).GetType();
          value = GalretiaConvert.DoObjectCorrection( value, type );
          // Correction is on, so out-of-range values from an older or foreign preset are adjusted
          // instead of rejected. The result is not checked, and one failing entry does not stop
          // the rest.
          base.SetProperty( entry, value, true );
        }
      }
    }

    /// <summary>
    /// Once a printer has been choosen this method creates a profile/preferemce structure
    /// that reflects the chosen printer from the driver; this profile structure then can be 
    /// used to serialize printer preferences
    /// </summary>
    /// <returns></returns>
    private XmlProfilePrinter CreateProfile() {
      XmlProfilePrinter profile = new XmlProfilePrinter();
      bool getsupported = false, setsupported = false;
      List<string> propnames = GetPropertyNames();
      foreach( string s in propnames ) {
        // The template is left out of saved profiles, so loading a custom preset never selects a
        // template by itself.
        if( !s.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) ) {
          // Only settable properties are saved, since ApplyProfile would skip read-only ones
          // anyway.
          GetPropertyAccessRights( s, out getsupported, out setsupported );
          if( setsupported ) {
            object value = GetProperty( s );
            profile.PrinterProperties.Add( new XmlProfilePrinter.PrinterProperty( s, value ) );
          }
        }
      }
      return profile;
    }

    // it returns "" if there is none...
    private string FindBestPredefinedPrinterPreset( string sPrinterName ) {
      // Picks the predefined preset whose name is the longest substring of sPrinterName; an exact
      // (case-insensitive) match wins at once. Example: for "HP Designjet 500 PS" with presets
      // "Designjet" and "Designjet 500", the result is "Designjet 500". Returns "" rather than
      // null when nothing matches, and callers test Length on it.
      string bestMatchingKey = null;
      int bestMatchCount = 0;
      foreach( string key in PredefinedPrinterPresets ) {
        // does the key fit either exactly or in-exactly inside the printer name?
        if( sPrinterName.Equals( key, StringComparison.OrdinalIgnoreCase ) ) {
          // exact match; no need to continue
          return key;
        } else {
          // non-exact match, try to find the longest key that matches
          int match = sPrinterName.IndexOf( key, StringComparison.OrdinalIgnoreCase );
          // Strict ">" keeps the first of two equally long matching keys in
          // PredefinedPrinterPresets order.
          if( match != -1 && key.Length > bestMatchCount ) {
            bestMatchCount = key.Length;
            bestMatchingKey = key;
          }
        }
      }
      if( bestMatchingKey == null ) {
        return "";
      }
      return bestMatchingKey;
    }

    private bool IsPrinterPresetFile( FileInfo file, bool bValidatePrinter ) {
      // matching extension is required
      if( !file.Extension.Equals( _sExtension, StringComparison.OrdinalIgnoreCase ) ) {
        return false;
      }
      if( bValidatePrinter ) {
        // Reading the printer name opens each file, so listing the user or admin folders costs one
        // file read per preset.
        string name = XmlProfilePrinter.PrinterName( file.FullName );
        if( !Printers.Contains( name ) ) {
          return false;
        }
      }
      return XmlProfilePrinter.IsPreset( file.FullName );
    }

    #endregion Printer Templates

    /// <summary>
    /// Return true when current printer is an HP-raster printer
    /// </summary>
    /// <returns></returns>
    public bool IsHPPrinter() {
      object tagValue = GetProperty( tagDriverType );
      // Both checks are needed: the CI format is looked at only under the Galretia driver.
      if( tagValue.ToString().Equals( tagValueDriverTypeGalretia, StringComparison.OrdinalIgnoreCase ) ) {
        tagValue = GetProperty( tagCIFormat );
        if( tagValue.ToString().Equals( tagValueCIFOrmatHPRaster, StringComparison.OrdinalIgnoreCase ) ) {
          return true;
        }
      }
      return false;
    }

  }
}
