/*
 * Exposes a task engine's printer settings as named properties, and adds printer-list and
 * preset-file management on top of BasePropertyInterface. The printer names and their modes come
 * from the engine's enumerations. They can be narrowed by preset availability and by
 * SoftwareOption, and they stay cached until Clear or a preset-folder change resets them. Presets
 * are XML files in predefined, user and admin folders. Selecting a printer looks up the longest
 * predefined preset name found in its driver name and applies it, and the PRINTERSPECS_TEMPLATE
 * pseudo-property exposes that choice through the same GetNames/GetValue/SetValue calls as engine
 * properties. Most typed properties translate between a localized display string and a hardcoded
 * engine value by their shared index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Galretia.Errors;
using IxnoRel.Primitives;
using IxnoRel.Primitives.IO;
using IxnoRel.Property;
using GalretiaLog;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper.Printer;
using TELSALIA.Logic.TaskWrapper.Property;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    /// <summary>
    /// Every override below checks for the template pseudo-tag first and otherwise defers to the
    /// base class, so the engine never receives PRINTERSPECS_TEMPLATE. Many setters in this class
    /// call base.SetValue directly. That skips the preset-name reset that the SetValue override
    /// performs.
    /// </summary>
    public class PrinterPropertyInterface : BasePropertyInterface, IPrinterPropertyInterface
    {
        #region tag definitions

        // These have to be visible for backward compatibility to .profile files
        public const string tagPrinterMode = "IMG_IO_P_PrinterMode";
        public const string tagPrinter = "IMG_IO_P_PrinterName";
        public const string tagDevMode = "IMG_IO_P_DEVMODE";
        private const string tagQuality = "IMG_IO_P_QUALITY";
        /// <summary>
        /// Supplies the Predefined, User and Admin preset folders. The constructor subscribes to
        /// its PathsChanged event, so any folder change drops the cached preset lists through
        /// OnPresetsChanged.
        /// </summary>
        private PathGroup printerProfilesPath;
        public const string tagDriverName = "IMG_IO_P_DriverName";
        private const string tagDriverNames = "IMG_IO_P_DriverNames";
        private const string tagDriverType = "IMG_IO_P_DriverType";
        private const string tagMediaName = "IMG_IO_P_MEDIA_NAME";
        private const string tagMediaNameVal = "IMG_IO_P_MEDIA_NAME_VAL";
        private const string tagCopies = "IMG_IO_P_COPIES";
        private const string tagPaperSource = "IMG_IO_P_PAPER_SOURCE";
        private const string tagScaling = "IMG_IO_P_SCALING";
        private const string tagColorDevice = "IMG_IO_P_ColorDevice";
        private const string tagJobName = "IMG_IO_P_JobName";
        private const string tagGenericStatus = "IMG_IO_P_GenericPrinterStatus";
        private const string tagPrintQueue = "IMG_IO_P_PrintQueue";
        private const string tagPrinterIccFiles = "IMG_IO_P_PrinterIccFiles";

        private const string tagBidirectinalCommunicationUp = "IMG_IO_P_BIDISupport";

        private const string tagSelectedMediaWidth = "IMG_IO_P_SELECTED_MEDIA_WIDTH";

        // These are used for HDR
        private const string tagCIFormat = "IMG_IO_P_CI_FORMAT";
        private const string tagPrintedWidth = "IMG_IO_P_PrintedWidth";
        private const string tagPrintedLength = "IMG_IO_P_PrintedLength";
        private const string tagPrinterColorSpace = "IMG_IO_P_PRINTER_COLOR_SPACE";
        private const string tagMarginLeft = "IMG_IO_P_MarginLeft";
        private const string tagMarginTop = "IMG_IO_P_MarginTop";
        private const string tagMarginRight = "IMG_IO_P_MarginRight";
        private const string tagMarginBottom = "IMG_IO_P_MarginBottom";
        private const string tagPrintToFile = "IMG_IO_P_PrintToFile";
        private const string tagIncludedMargin = "IMG_IO_P_INCLUDED_MARGIN";
        private const string tagMediaDestination = "IMG_IO_P_MEDIA_DESTINATION";
        private const string tagFoldingStyle = "IMG_IO_P_FOLDING_STYLE";

        /// <summary>
        /// Compared case-insensitively with the driver-type property in GetNames and IsHPPrinter.
        /// Only this value enables the template entry and the CI-format check.
        /// </summary>
        private const string tagValueDriverTypeGalretia = "Galretia Printer Driver";
        /// <summary>
        /// Each raster value from here down is one CI format that IsHPPrinter accepts. A format
        /// string outside this set makes IsHPPrinter return false, even for the Galretia driver
        /// type.
        /// </summary>
        private const string tagValueCIFOrmatHPRaster = "HP_RASTER";
        private const string tagValueCIFOrmatHPRaster2011 = "HP_RASTER_2011";
        private const string tagValueCIFOrmatHPRaster2013_2 = "HP_RASTER_2013-2";
        private const string tagValueCIFOrmatHPRaster2014_1 = "HP_RASTER_2014-1";
        private const string tagValueCIFOrmatHPRaster2014_2 = "HP_RASTER_2014-2";
        private const string tagValueCIFOrmatHPRaster2014_3 = "HP_RASTER_2014-3";
        private const string tagValueCIFOrmatHPRaster2015_1 = "HP_RASTER_2015-1";
        private const string tagValueCIFOrmatHPRaster2015_2 = "HP_RASTER_2015-2";
        private const string tagValueCIFOrmatHPRasterStream = "HP_RASTER_STREAM";
        private const string tagValueCIFOrmatHPRaster2015_3 = "HP_RASTER_2015-3";
        private const string tagValueCIFOrmatHPRaster2015_4 = "HP_RASTER_2015-4";
        private const string tagValueCIFOrmatHPRaster2016_1 = "HP_RASTER_2016-1";
        private const string tagValueCIFOrmatHPRaster2018_1 = "HP_RASTER_2018-1";
        private const string tagValueCIFOrmatHP_LFP_SDK = "HP_LFP_SDK";
        // This one is special case...we managed it internally instead of through the plugin
        private const string tagPrinterTemplate = "PRINTERSPECS_TEMPLATE";

        // Properties hidden from the property list
        private string[] arrPropertyFilter = new string[]
        {
            tagDevMode.ToUpperInvariant(),
            tagDriverName.ToUpperInvariant(),
            tagDriverNames.ToUpperInvariant(),
            tagQuality.ToUpperInvariant(),
            tagMediaName.ToUpperInvariant(),
            tagMediaNameVal.ToUpperInvariant(),
            tagCopies.ToUpperInvariant(),
            tagPaperSource.ToUpperInvariant(),
            tagScaling.ToUpperInvariant(),
            tagJobName.ToUpperInvariant(),
            tagGenericStatus.ToUpperInvariant(),
            tagPrintQueue.ToUpperInvariant(),
            tagPrinterIccFiles.ToUpperInvariant(),
            tagBidirectinalCommunicationUp.ToUpperInvariant(),
            tagPrintedWidth.ToUpperInvariant(),
            tagPrintedLength.ToUpperInvariant(),
            tagPrinterColorSpace.ToUpperInvariant(),
            tagMarginLeft.ToUpperInvariant(),
            tagMarginTop.ToUpperInvariant(),
            tagMarginRight.ToUpperInvariant(),
            tagMarginBottom.ToUpperInvariant(),
            tagIncludedMargin.ToUpperInvariant(),
            tagMediaDestination.ToUpperInvariant(),
            tagFoldingStyle.ToUpperInvariant()
        };
        #endregion

        // This is set by the manager to handle things differently
        public static bool HidePrintersWithoutProfile { get; set; } = false;
        /// <summary>
        /// Chooses the name filter in FilterPrinters. That filter runs only when the printer list
        /// is rebuilt, so a new value takes effect after Clear or another reset of the cached
        /// lists.
        /// </summary>
        public SoftwareOptionType SoftwareOption { get; set; } = SoftwareOptionType.Default;

        /// <summary>
        /// Every tag constant starts with the prefix passed to the base constructor. The profile
        /// path group is required, because it is dereferenced straight away to subscribe to
        /// PathsChanged.
        /// </summary>
        public PrinterPropertyInterface( ITaskEngine engine,
                                         PathGroup printerProfilesPath,
                                         string localizedTemplateName,
                                         string localizedDeviceName )
            : base( engine, "IMG_IO_P_" )

        {
            if (printerProfilesPath == null)
            {
                System.Diagnostics.Debugger.Break();
            }

            this.printerProfilesPath = printerProfilesPath;
            printerProfilesPath.PathsChanged += OnPresetsChanged;
            // A null or empty localized name falls back to "Template". The template label and the
            // device label both use this same fallback text.
            this.LocalizedTemplateName = ( (string.IsNullOrEmpty(localizedTemplateName)) ? "Template" : localizedTemplateName );
            this.LocalizedDeviceName = ( (string.IsNullOrEmpty(localizedDeviceName)) ? "Template" : localizedDeviceName );
        }

        // This is for the the multi-dim bucket
        private string LocalizedTemplateName { get; set; }
        private string LocalizedDeviceName { get; set; }


        #region Clear / FoundPrintersChanged
        /// <summary>
        /// Raised when the found printers change
        /// </summary>
        public event EventHandler FoundPrintersChanged;

        /// <summary>
        /// Clears all the values
        /// </summary>
        public void Clear()
        {
            // Drops every cached printer and preset list, then raises FoundPrintersChanged with
            // null event args. Listeners that re-read Printers cause the lists to be rebuilt on
            // demand.
            this.ClearPrinters();
            FoundPrintersChanged?.Invoke( this, null );
        }

        /// <summary>
        /// Refreshes and resets the found printers
        /// </summary>
        private void ClearPrinters()
        {
            // Setting these fields to null is what triggers the lazy rebuild in the Printers,
            // PrinterModes and found-printer getters on their next read.
            this.printers = null;
            this.printerModes = null;
            this.foundPrinters = null;
            this.foundPrintersReformatted = null;
            this.ClearPresets();
        }
        #endregion

        #region Printers / PrinterModes/ Filters

        /// <summary>
        /// Valid printers
        /// </summary>
        public ReadOnlyCollection<string> Printers
        {
            get
            {
                // Built on first access and reused; a null field means the list is stale.
                // UpdatePrinters fills printers and printerModes together, so the two always have
                // the same length.
                if (this.printers == null)
                    this.UpdatePrinters();
                return this.printers;
            }
        }
        private ReadOnlyCollection<string> printers;

        /// <summary>
        /// The value of printers's mode
        /// </summary>
        private ReadOnlyCollection<PrinterModeType> PrinterModes
        {
            get
            {
                if (this.printerModes == null)
                    this.UpdatePrinters();
                return this.printerModes;
            }
        }
        private ReadOnlyCollection<PrinterModeType> printerModes;
        #endregion

        #region UpdatePrinters / UpdateFoundPrinters / FilterPrinters

        /// <summary>
        /// Updates the found printers
        /// </summary>
        private void UpdatePrinters()
        {
            // Both lists come from the Hardcoded side of the engine enumerations and are
            // positional twins: printerModes[i] is the mode of printers[i]. Every filtering step
            // below reduces both lists with the same index sequence, which keeps that pairing
            // intact.
            this.printers = this.GetEnumeration<string>(tagPrinter).Hardcoded.ToReadOnlyCollection();
            this.printerModes = this.GetEnumeration<PrinterModeType>(tagPrinterMode).Hardcoded.ToReadOnlyCollection();
            FilterPrinters();
        }

        /// <summary>
        /// Filters printers for a specific printer
        /// </summary>
        private void FilterPrinters()
        {
            // listPrinters holds the indices to keep. The driver-name filters return indices into
            // the full driver-name list, so this code relies on that list being in the same order
            // as the full printer list.
            IEnumerable<int> listPrinters;
            List<int> profileIndices = null;

            if (HidePrintersWithoutProfile) 
            {
                // The profile step runs first, and its indices are kept in profileIndices, because
                // once printers is reduced the full-list indices from later filters no longer line
                // up with it. printerModes on the next line is still the full list when it is
                // read, so both lines use the same indices.
                listPrinters = profileIndices = this.FilterHasProfile().ToList();
                printers = listPrinters.Select(x => printers[x]).ToReadOnlyCollection();
                printerModes = listPrinters.Select(x => this.printerModes[x]).ToReadOnlyCollection();
            }

            switch (SoftwareOption)
            {
                // Default and unknown options return here. The lists are left either in full or
                // reduced by the profile step above.
                case SoftwareOptionType.Default:
                    {
                        // Unchanged
                        return;
                    }
                case SoftwareOptionType.HP_T520:
                    {
                        // Model filters are case-insensitive substring matches on the driver name.
                        // The trailing space in the model text is part of what must match.
                        listPrinters = FilterModel("HP DesignJet T520 ");
                        break;
                    }
                case SoftwareOptionType.HP_T7100:
                    {
                        listPrinters = FilterModel("HP DesignJet T7100");
                        break;
                    }
                case SoftwareOptionType.HP_PRINTERS:
                    {
                        // Manufacturer filters are case-insensitive prefix matches on the driver
                        // name.
                        listPrinters = FilterManufacturer("HP ");
                        break;
                    }
                case SoftwareOptionType.CANON_PRINTERS:
                    {
                        listPrinters = FilterManufacturer("Canon ");
                        break;
                    }
                case SoftwareOptionType.EPSON_PRINTERS:
                    {
                        listPrinters = FilterManufacturer("Epson ");
                        break;
                    }
                case SoftwareOptionType.MUTOH_PRINTERS:
                    {
                        listPrinters = FilterManufacturer("Mutoh ");
                        break;
                    }
                default:
                    {
                        GalretiaLog.Log.WriteLine(Log.Level.ERROR, $"Unknown SoftwareOption ({SoftwareOption})");
                        return;
                    }
            }

            // Indices from the full driver list are mapped to positions in the reduced lists.
            if (profileIndices != null)
                listPrinters = listPrinters.Where(x => profileIndices.Contains(x)).Select(x => profileIndices.IndexOf(x)).ToList();

            // Example: driver names at indices 0..3 with profiles only for 1 and 3 give
            // profileIndices [1,3] and reduced printers [P1,P3]. If the manufacturer filter
            // returns [0,3], index 0 is dropped and 3 becomes IndexOf(3) = 1, so printers[1] of
            // the reduced list selects P3. Without profile filtering, the indices apply directly
            // to the full lists.
            printers = listPrinters.Select(x => printers[x]).ToReadOnlyCollection();
            printerModes = listPrinters.Select(x => this.printerModes[x]).ToReadOnlyCollection();
        }

        private IEnumerable<int> FilterManufacturer(String manufacturer)
        {
            // Both sides are lowercased with the invariant culture, so "HP " matches "hp designjet
            // t520" but not "hpx...". The driver-name list is read fresh from the engine on each
            // call.
            manufacturer = manufacturer.ToLowerInvariant();
            List<string> driverNames = this.GetEnumeration<string>(tagDriverNames).Hardcoded.Select(x => x.ToLowerInvariant()).ToList();
            
            return Enumerable.Range(0, driverNames.Count).Where(x => driverNames[x].StartsWith(manufacturer));
        }

        private IEnumerable<int> FilterModel(String model)
        {
            // Unlike FilterManufacturer, this accepts the model text anywhere in the driver name,
            // not only at the start.
            model = model.ToLowerInvariant();
            List<string> driverNames = this.GetEnumeration<string>(tagDriverNames).Hardcoded.Select(x => x.ToLowerInvariant()).ToList();

            return Enumerable.Range(0, driverNames.Count).Where(x => driverNames[x].Contains(model));
        }
        private IEnumerable<int> FilterHasProfile()
        {
            // A driver counts as having a profile when FindBestPredefinedPreset finds any
            // predefined preset name inside it. The predefined folder is read the first time
            // PredefinedPresets is used.
            List<string> driverNames = this.GetEnumeration<string>(tagDriverNames).Hardcoded.ToList();

            return Enumerable.Range(0, driverNames.Count).Where(x => !String.IsNullOrEmpty(FindBestPredefinedPreset(driverNames[x])));
        }
        #endregion

        #region FoundPrinters

        /// <summary>
        /// Valid which printers that aren't templates or hot folders
        /// </summary>
        private ReadOnlyCollection<string> FoundPrinters
        {
            get
            {
                // Lazy like Printers. UpdateFoundPrinters fills this list and its reformatted twin
                // in one pass.
                if (this.foundPrinters == null)
                    this.UpdateFoundPrinters();
                return this.foundPrinters;
            }
        }
        private ReadOnlyCollection<string> foundPrinters;

        private ReadOnlyCollection<string> FoundPrintersReformatted
        {
            get
            {
                if (this.foundPrintersReformatted == null)
                    this.UpdateFoundPrinters();
                // Returns a new ReadOnlyCollection wrapper on every read, so each call allocates a
                // view over the same cached list.
                return new ReadOnlyCollection<string>(this.foundPrintersReformatted);
            }
        }

        private void UpdateFoundPrinters()
        {
            // Empty names and the hot folder entry are dropped, and then raw names and display
            // names are sorted together by display name. Example: \\srv\Plot1 becomes "Plot1 on
            // srv" and sorts under P. The two resulting lists share indices, which
            // UndoReformatPrinterName depends on.
            var list = Printers.Where(x => x != "")
                               .Where(x => IsHotFolder(x) == false)
                               .Select(x => new { RawName = x, FormattedName = ReformatPrinterName(x) })
                               .OrderBy(x => x.FormattedName)
                               .ToList();
            foundPrinters = list.Select( x => x.RawName ).ToReadOnlyCollection();
            foundPrintersReformatted = list.Select(x => x.FormattedName ).ToReadOnlyCollection();
        }

        public PrinterModeType GetPrinterMode( string presetOrPrinter )
        {
            // Accepts a user or admin preset name, a display name or a raw printer name. A preset
            // resolves to its stored printer, a display name maps back to the raw name, and the
            // raw name's position in Printers indexes the parallel PrinterModes. A name that
            // resolves to no entry in Printers gives index -1, which the indexer rejects with
            // ArgumentOutOfRangeException.
            var sReal = PresetToPrinter( presetOrPrinter );
            sReal = UndoReformatPrinterName( sReal );
            int i = Printers.IndexOf( sReal );
            return PrinterModes[ i ];
        }

        private ReadOnlyCollection<string> foundPrintersReformatted;
        #endregion

        #region Presets

        /// <summary>
        /// Preset files are found by this extension and named after the preset, so preset "A" lives
        /// in "A.xml" inside its folder.
        /// </summary>
        private const string presetExtension = ".xml";

        /// <summary>
        /// Resets the presets
        /// </summary>
        private void ClearPresets()
        {
            // Resets the user, admin, combined and template lists. predefinedPresets is not reset
            // here, so the predefined folder is read once and kept.
            adminPresets = null;
            userPresets = null;
            printerPresets = null;
            validTemplates = null;
        }

        public void OnPresetsChanged( object sender, EventArgs e )
        {
            // Caches are cleared before the notification, so handlers that read PrinterPresets see
            // the folders' current contents.
            ClearPresets();
            this.OnPrinterProfileListChanged();
        }

        /// <summary>
        /// Gets the valid predefined presets
        /// </summary>
        public ReadOnlyCollection<string> PredefinedPresets
        {
            get
            {
                // Predefined presets are listed without the printer check, so every valid preset
                // file in that folder appears here.
                if ( predefinedPresets == null )
                    predefinedPresets = this.GetPresets( printerProfilesPath.Predefined, false );
                return predefinedPresets;
            }
        }
        private ReadOnlyCollection<string> predefinedPresets;

        /// <summary>
        /// Admin presets
        /// </summary>
        private ReadOnlyCollection<string> AdminPresets
        {
            get
            {
                // Admin and user lists pass requireWindowsPrinter. A saved preset therefore
                // appears only while its recorded printer is still in Printers.
                if ( adminPresets == null )
                    adminPresets = this.GetPresets( printerProfilesPath.Admin, true );
                return adminPresets;
            }
        }
        private ReadOnlyCollection<string> adminPresets;

        /// <summary>
        /// User presets
        /// </summary>
        private ReadOnlyCollection<string> UserPresets
        {
            get
            {
                if ( userPresets == null )
                    userPresets = this.GetPresets( printerProfilesPath.User, true );
                return userPresets;
            }
        }
        private ReadOnlyCollection<string> userPresets;

        /// <summary>
        /// Gets the presets from a path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="requireWindowsPrinter"></param>
        /// <returns></returns>
        private ReadOnlyCollection<string> GetPresets( string path, bool requireWindowsPrinter )
        {
            // A missing folder yields an empty list rather than an exception.
            if ( !Directory.Exists( path ) )
                return new List<string>().ToReadOnlyCollection();

            // Files are checked in parallel, because each check may load and parse XML. The
            // results are then sorted by name, so the order does not depend on how the parallel
            // query finished. Only the top folder is searched, and names are returned without
            // their extension.
            return
                Directory
                .EnumerateFiles( path, "*.xml", SearchOption.TopDirectoryOnly )
                .AsParallel()
                .Where( x => IsPresetFile( x, requireWindowsPrinter) )
                .Select( x => Path.GetFileNameWithoutExtension( x ) )
                .OrderBy( x => x )
                .ToReadOnlyCollection();
        }

        /// <summary>
        /// Gets whether a file is a preset file
        /// </summary>
        /// <param name="presetfile"></param>
        /// <param name="requireWindowsPrinter"></param>
        /// <returns></returns>
        private bool IsPresetFile( string presetfile, bool requireWindowsPrinter )
        {
            // The extension is checked again, exactly and ignoring case, so only names ending in
            // .xml pass, whatever the wildcard search returned.
            if ( !Path.GetExtension( presetfile ).Equals( presetExtension, StringComparison.OrdinalIgnoreCase ) )
                return false;

            // XmlProfilePrinter.IsPreset decides whether the file is a preset. Files it rejects
            // are left out before any full load in this method.
            if ( !XmlProfilePrinter.IsPreset( presetfile ) )
                return false;

            if ( !requireWindowsPrinter )
                return true; // no printer requirement

            // The whole profile is loaded just to read its printer tag. Contains compares that
            // value with the raw names in Printers, not with display names.
            var profile = this.ReadPreset( presetfile );
            return this.Printers.Contains( profile.Properties[ tagPrinter ] );
        }

        public ReadOnlyCollection<string> PrinterPresets
        {
            get
            {
                if ( printerPresets == null )
                {
                    // Found printers enter in display form, and saved presets are merged with them
                    // into one sorted list that stays cached until ClearPresets. Union drops exact
                    // duplicates, so a preset saved under a printer's display name appears only
                    // once.
                    printerPresets = 
                        FoundPrintersReformatted.Union( this.UserPresets ).Union( this.AdminPresets )
                                                     .OrderBy( x => x )
                                                     .ToReadOnlyCollection();
                }
                return printerPresets;
            }
        }
        private ReadOnlyCollection<string> printerPresets;

        /// <summary>
        /// Converts preset names to printer names
        /// </summary>
        /// <param name="preset"></param>
        /// <returns></returns>
        private string PresetToPrinter( string preset )
        {
            string sPresetPath;
            // User presets are checked before admin ones, so a name present in both resolves to
            // the user file. Any other name is returned unchanged and treated as a printer name.
            if ( this.UserPresets.Contains( preset ) )
                sPresetPath = printerProfilesPath.User;
            else if (this.AdminPresets.Contains( preset ) )
                sPresetPath = printerProfilesPath.Admin;
            else
                return preset; // this is a raw printer name

            sPresetPath = Path.Combine( sPresetPath, preset + presetExtension );
            XmlProfilePrinter xml = this.ReadPreset( sPresetPath );
            // The printer stored in the preset file is read from its tagPrinter entry and cast to
            // string.
            return (string)xml.Properties[ PrinterPropertyInterface.tagPrinter ];
        }

        /// <summary>
        /// Valid templates for finding
        /// </summary>
        private ReadOnlyCollection<string> ValidTemplates
        {
            get
            {
                // The empty entry added below stands for "no template", and sorting places it
                // first. SetValue treats a zero-length template name as clearing presetName.
                if (validTemplates == null)
                {
                    // Add empty template
                    validTemplates = this.PredefinedPresets.Concat( new string[] { "" } ).OrderBy( x => x ).ToReadOnlyCollection();
                }
                return validTemplates;
            }
        }
        private ReadOnlyCollection<string> validTemplates;

        /// <summary>
        /// Undo the formatting change
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal string UndoReformatPrinterName( string name )
        {
            // Looks the display name up in the reformatted list and returns the raw name at the
            // same index. A name that is not found, such as one that is already raw, is returned
            // as given. Example: "Plot1 on srv" at index 2 returns FoundPrinters[2], which is
            // \\srv\Plot1.
            int i = FoundPrintersReformatted.IndexOf( name );
            if ( i != -1)
                return FoundPrinters[ i ];
            return name;
        }

        /// <summary>
        /// Reformats a printer for presentation purposes
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ReformatPrinterName( string name )
        {
            var s = name; // copy
            // Only names containing a double backslash are rearranged. Example: \\srv\Plot1 loses
            // its \\ to become srv\Plot1. The first backslash, at position 3, splits the host
            // "srv" from \Plot1, the remaining backslashes are removed, and the result is "Plot1
            // on srv".
            if ( s.IndexOf( @"\\" ) != -1 && !String.IsNullOrEmpty( name ) )
            {
                s = s.Replace( @"\\", string.Empty );
                int i = s.IndexOf( @"\" );
                // If no backslash remains after the \\ is removed, or the name starts with one,
                // the original name is returned exactly as given. Such a name also skips the
                // character replacement below.
                if ( i <= 0 )
                    return name; // don't reformat or we get confused!
                var printer = s.Substring( 0, i );
                s = s.Substring( i );
                s = s.Replace( @"\", string.Empty );
                s = s + @" on " + printer;
            }
            // Every character that is invalid in a file name becomes '-'. On Windows this set
            // includes characters such as : * ? and |, so "Printer:1" becomes "Printer-1".
            foreach ( char cInvalid in Path.GetInvalidFileNameChars() )
            {
                s = s.Replace( cInvalid, '-' );
            }
            return s;
        }

        /// <summary>
        /// Returns if printers/presets can be deleted
        /// </summary>
        /// <param name="profileName"></param>
        /// <returns></returns>
        public bool IsDeletable( string profileName )
        {
            // Only saved presets can be deleted: user presets always, and admin presets only for
            // an administrator. Printer names and predefined presets return false.
            if ( this.UserPresets.Contains( profileName ) )
                return true;
            if ( SystemOptions.IsAdministrator.Value && this.AdminPresets.Contains( profileName ))
                return true;
            return false;
        }

        /// <summary>
        /// Deletes a custom printer
        /// </summary>
        /// <param name="sProfileName"></param>
        /// <returns></returns>
        public bool DeleteCustomPrinterProfile( string sProfileName )
        {
            // The user folder is tried first, and the admin folder only for administrators,
            // following the same rules as IsDeletable. Each successful delete calls
            // OnPresetsChanged, so cached lists are rebuilt and listeners are notified. False
            // means no matching file was found in a folder the caller may delete from.
            string sPath = Path.Combine( printerProfilesPath.User, sProfileName + presetExtension );
            if ( File.Exists( sPath ) )
            {
                FileUtility.DeleteFile( sPath );
                this.OnPresetsChanged( this, null );
                return true;
            }
            
            if ( SystemOptions.IsAdministrator.Value )
            {
                sPath = Path.Combine( printerProfilesPath.Admin, sProfileName + presetExtension );
                if ( File.Exists( sPath ) )
                {
                    FileUtility.DeleteFile( sPath );
                    this.OnPresetsChanged( this, null );
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds whether the current printer preset exists
        /// </summary>
        /// <param name="presetName"></param>
        /// <returns></returns>
        public bool PrinterPresetExists( string presetName )
        {
            // The comparison here ignores case, unlike the Contains checks in LoadPreset and
            // PresetToPrinter, which are case-sensitive.
            return this.PrinterPresets.Any( x => x.Equals( presetName, StringComparison.OrdinalIgnoreCase ) );
        }

        public void SavePreset( string presetName, string type )
        {
            // Administrators save into the admin folder and everyone else into the user folder.
            // The path is built from the preset name, with no existence check in this method.
            string presetFile = System.IO.Path.Combine(SystemOptions.IsAdministrator.Value ? printerProfilesPath.Admin : printerProfilesPath.User,
                                                       presetName + presetExtension);
            // The profile holds every settable property that GetNames lists, as read now.
            // OnPresetsChanged then rebuilds the preset lists so the new name appears.
            var profile = CreateProfile( type );
            profile.Save( presetFile );
            this.OnPresetsChanged( this, null );
        }

        /// <summary>
        /// Load previously saved printer setting
        /// </summary>
        /// <param name="presetName"></param>
        /// <param name="allow"></param>
        public void LoadPreset( string presetName, bool allow )
        {
            using ( new LogRegion( presetName ) )
            {
                // Find the preset and apply it if it's found
                string sFileName = null;
                // The existence test and the file path both use presetName exactly.
                if ( UserPresets.Contains( presetName ) )
                    sFileName = Path.Combine( printerProfilesPath.User, presetName + presetExtension );
                else if ( AdminPresets.Contains( presetName ) )
                    sFileName = Path.Combine( printerProfilesPath.Admin, presetName + presetExtension );

                // When a user or admin file is found, its properties are applied directly, with
                // the user file winning as in PresetToPrinter.
                bool isApplyPreset = !String.IsNullOrEmpty( sFileName );
                if ( isApplyPreset )
                    ApplyPreset( sFileName );

                // Assume one-shot printers
                if ( FoundPrintersReformatted.Contains( presetName ) && !isApplyPreset )
                {
                    // A display name with no preset file selects the printer behind it.
                    // isApplyPreset is set so that the raw-name step below runs only if allow is
                    // true.
                    this.ResetCurrentPrinter( this.UndoReformatPrinterName( presetName ) );
                    isApplyPreset = true;
                }
                // Because | binds tighter than &&, this reads FoundPrinters.Contains(presetName)
                // && (!isApplyPreset | allow). A raw printer name selects that printer when
                // nothing has been applied yet, or whenever allow is true, even after a preset was
                // applied.
                if ( FoundPrinters.Contains( presetName ) && !isApplyPreset | allow)
                    this.ResetCurrentPrinter( presetName );

                // Clear caches
                validMediaDestinations = null;
                validFoldingStyles = null;
                validPaperSources = null;
                validQualities = null;
            }
        }


        private XmlProfilePrinter ReadPreset( string filename )
        {
            using (new LogRegion( filename) )
            {
                // Each call loads the file again and no parsed preset is kept, so preset checks
                // and applies always read the file's current contents.
                XmlProfilePrinter xml = new XmlProfilePrinter();
                xml.Load( filename );

                return xml;
            }
        }

        #endregion

        #region OnPrinterProfileListChanged / NotifyPrinterProfileListChanged

        public event EventHandler NotifyPrinterProfileListChanged;

        internal void OnPrinterProfileListChanged()
        {
            // Raised with null event args after the preset folders change or a preset is saved or
            // deleted.
            NotifyPrinterProfileListChanged?.Invoke( this, null );
        }
        #endregion

        #region ValidQualities / IsQualitySupported / Quality

        public void ValidQualitiesClear() 
        {
            // Forces the next ValidQualities read to query the engine again. LoadPreset is the
            // only other place that resets this cache.
            validQualities = null;
        }
        /// <summary>
        /// All valid qualities
        /// </summary>
        public EnumerationResult<string> ValidQualities
        {
            get
            {
                if ( validQualities == null )
                    validQualities = this.IsQualitySupported ? this.GetEnumeration<string>( tagQuality ) : new EnumerationResult<string>( new List<string>(), new List<string>() );
                return validQualities;
            }
        }
        private EnumerationResult<string> validQualities;

        /// <summary>
        /// Whether qualities are supported
        /// </summary>
        public bool IsQualitySupported => this.IsSupported( tagQuality );

        /// <summary>
        /// The current quality
        /// </summary>
        public string Quality
        {
            get
            {
                // The getter returns the localized name of the engine's current value. The setter
                // takes a localized name and stores the hardcoded value at the same index.
                return this.GetLocalizedNameHelper( tagQuality, this.ValidQualities );
            }
            set
            {
                this.SetLocalizedNameHelper( tagQuality, value, this.ValidQualities );
            }
        }
        #endregion

        #region ValidMediaDestinations / IsMediaDestinationSupported / MediaDestination
        /// <summary>
        /// All media destinations
        /// </summary>
        public EnumerationResult<string> ValidMediaDestinations
        {
            get
            {
                if ( validMediaDestinations == null )
                    validMediaDestinations = this.IsMediaDestinationSupported ?
                                                 this.GetEnumeration<string>( tagMediaDestination ) :
                                                 new EnumerationResult<string>( new List<string>(), new List<string>() );
                return validMediaDestinations;
            }
        }
        private EnumerationResult<string> validMediaDestinations;

        /// <summary>
        /// Whether media destinations are supported
        /// </summary>
        public bool IsMediaDestinationSupported => this.IsSupported( tagMediaDestination );

        /// <summary>
        /// The current media destination
        /// </summary>
        public string MediaDestination
        {
            get
            {
                return this.GetLocalizedNameHelper( tagMediaDestination, this.ValidMediaDestinations );
            }
            set
            {
                this.SetLocalizedNameHelper( tagMediaDestination, value, this.ValidMediaDestinations );
                // Dropping the cached folding styles makes the next ValidFoldingStyles read query
                // the engine after the destination has changed.
                this.validFoldingStyles = null;
            }
        }

        #endregion

        #region ValidFoldingStyles / IsFoldingStyleSupported / FoldingStyle
        /// <summary>
        /// All folding styles
        /// </summary>
        public EnumerationResult<string> ValidFoldingStyles
        {
            get
            {
                // Cached like the other lists. It is reset by LoadPreset and by the
                // MediaDestination setter.
                if ( validFoldingStyles == null )
                    validFoldingStyles = this.IsFoldingStyleSupported ?
                                             this.GetEnumeration<string>( tagFoldingStyle ) :
                                             new EnumerationResult<string>( new List<string>(), new List<string>() );
                return validFoldingStyles;
            }
        }
        private EnumerationResult<string> validFoldingStyles;

        /// <summary>
        /// Whether folding styles are supported
        /// </summary>
        public bool IsFoldingStyleSupported => IsSupported( tagFoldingStyle );

        /// <summary>
        /// The current folding style
        /// </summary>
        public string FoldingStyle
        {
            get
            {
                return GetLocalizedNameHelper( tagFoldingStyle, this.ValidFoldingStyles );
            }
            set
            {
                SetLocalizedNameHelper( tagFoldingStyle, value, this.ValidFoldingStyles );
            }
        }
        #endregion

        #region ValidPaperSources / IsPaperSourceSupported / PaperSource
        /// <summary>
        /// Available paper sources
        /// </summary>
        public EnumerationResult<string> ValidPaperSources
        {
            get
            {
                // Cached until LoadPreset clears it. When paper source is unsupported, both lists
                // are empty.
                if ( validPaperSources == null )
                    validPaperSources = this.IsPaperSourceSupported ?
                                            this.GetEnumeration<string>( tagPaperSource ) :
                                            new EnumerationResult<string>( new List<string>(), new List<string>() );
                return validPaperSources;
            }
        }
        private EnumerationResult<string> validPaperSources;

        /// <summary>
        /// Whether or not paper source is supported
        /// </summary>
        public bool IsPaperSourceSupported => this.IsSupported( tagPaperSource );

        /// <summary>
        /// Paper source
        /// </summary>
        public string PaperSource
        {
            get
            {
                return GetLocalizedNameHelper(tagPaperSource, ValidPaperSources);
            }
            set
            {
                SetLocalizedNameHelper(tagPaperSource, value, ValidPaperSources);
            }
        }


        #endregion

        #region ValidMediaNames / IsMediaNameSupported / MediaName / MediaNameFromLocalized / MediaNameToLocalized / DefaultMediaName
        public string DefaultMediaName
        {
            get
            {
                // Returns null, not an empty string, when media names are unsupported.
                return this.IsMediaNameSupported ? this.GetDefault<string>( tagMediaName ) : null;
            }
        }
        public EnumerationResult<string> ValidMediaNames
        {
            get
            {
                // Not cached: every read queries the engine enumeration again, including each
                // MediaName get or set and each name translation.
                return this.IsMediaNameSupported ? this.GetEnumeration<string>( tagMediaName ) : new EnumerationResult<string>( new List<string>(), new List<string>() );
            }
        }

        /// <summary>
        /// Whether media name is supported
        /// </summary>
        public bool IsMediaNameSupported => this.IsSupported( tagMediaName );

        /// <summary>
        /// Translates a localized media name to its hard coded version
        /// </summary>
        /// <param name="sLocalized"></param>
        /// <returns></returns>
        public String MediaNameFromLocalized( string sLocalized )
        {
            var result = ValidMediaNames;
            // Hardcoded and Localized are parallel lists, so the matching index translates between
            // them. Example: localized "Glossy Photo" at index 2 returns Hardcoded[2]. The
            // comparison ignores case, and no match returns null.
            int i = result.Localized.FindIndex( x => x.Equals( sLocalized, StringComparison.OrdinalIgnoreCase ) );
            if ( i >= 0 )
                return result.Hardcoded[ i ];
            return null;
        }

        /// <summary>
        /// Translates a non-localized media name to its localized version
        /// </summary>
        /// <param name="sNonLocalized"></param>
        /// <param name="sDefault"></param>
        /// <returns></returns>
        public String MediaNameToLocalized( string sNonLocalized, String sDefault )
        {
            var result = ValidMediaNames;
            // The reverse of MediaNameFromLocalized. The caller's sDefault is returned when the
            // hardcoded name is not listed.
            int i = result.Hardcoded.FindIndex( x => x.Equals( sNonLocalized, StringComparison.OrdinalIgnoreCase ) );
            if ( i >= 0 )
                return result.Localized[i];
            return sDefault;
        }

        /// <summary>
        /// The current media name
        /// </summary>
        public string MediaName
        {
            get
            {
                return this.GetLocalizedNameHelper( tagMediaName, this.ValidMediaNames );
            }
            set
            {
                this.SetLocalizedNameHelper( tagMediaName, value, this.ValidMediaNames );
            }
        }

        /// <summary>
        /// Gets or sets the media name as a value; no enumeration (used in HDR)
        /// </summary>
        public string MediaNameVal
        {
            get
            {
            
                // Reads the plain value tag rather than the enumeration, so whatever string the
                // engine holds is returned.
                return this.GetValue<string>( tagMediaNameVal );
            }
            set
            {
                // Goes through base.SetValue, so the preset name is kept. A failed set is only
                // logged, with the message formatted under the invariant culture.
                GalretiaLog.Log.WriteLineIf( !base.SetValue( tagMediaNameVal, value ), Log.Level.ERROR,
                    String.Format( new System.Globalization.CultureInfo( "" ), "Error setting property ({0}) to ({1})", tagMediaNameVal, value ) );
            }
        }
        #endregion

        #region IsColorPrinter / PrinterColorSpace / ValidPrinterColorSpaces / PrinterColorSpaceName
        /// <summary>
        /// Whether the printer is a color printer; it doesn't mean the print is in color
        /// </summary>
        public bool IsColorPrinter => this.IsSupported( tagColorDevice ) && this.GetValue<bool>( tagColorDevice );

        /// <summary>
        /// Converts from the stored string with ToPrinterColorSpaceType, and the setter stores
        /// value.ToString(), so the engine only ever holds the string form.
        /// </summary>
        public PrinterColorSpaceType PrinterColorSpace
        {
            get
            {
                return PrinterColorSpaceName.ToPrinterColorSpaceType();
            }
            set
            {
                PrinterColorSpaceName = value.ToString();
            }
        }

        private string PrinterColorSpaceName
        {
            get
            {
                return this.GetValue<string>(tagPrinterColorSpace);
            }
            set
            {
                // base.SetValue keeps the current preset name, and its success flag is discarded.
                base.SetValue<string>(tagPrinterColorSpace, value);
            }
        }
        public ReadOnlyCollection<PrinterColorSpaceType> ValidPrinterColorSpaces
        {
            get
            {
                // Builds a new list from the engine's hardcoded names on every read; nothing is
                // cached.
                return this.ValidPrinterColorSpaceNames.Select(x => x.ToPrinterColorSpaceType()).ToList().AsReadOnly();
            }
        }
        private ReadOnlyCollection<string> ValidPrinterColorSpaceNames
        {
            get
            {
                return this.GetEnumeration<string>(tagPrinterColorSpace).Hardcoded.ToReadOnlyCollection();
            }
        }


        #endregion

        #region IsCopiesSupported / Copies
        public bool IsCopiesSupported => this.IsSupported( tagCopies );

        /// <summary>
        /// Number of copies to print
        /// </summary>
        public int Copies
        {
            get
            {
                // Unlike the margin getters, this reads the value without checking
                // IsCopiesSupported. The setter writes through base.SetValue.
                return this.GetValue<int>(tagCopies);
            }
            set
            {
                base.SetValue<int>(tagCopies, value);
            }
        }
        #endregion

        #region SelectedMediaWidth
        public double SelectedMediaWidth
        {
            get
            {
                // Returns 0.0 when the engine does not support the tag, instead of reading it.
                if ( !IsSupported( tagSelectedMediaWidth ) )
                    return 0.0;
                return this.GetValue<double>(tagSelectedMediaWidth);
            }
        }
        #endregion

        #region IsMarginsSupported / MarginLeft / MarginTop / MarginRight / MarginBottom
        /// <summary>
        /// Support for all four margins is judged by the left-margin tag alone, and each getter
        /// returns 0.0 when that tag is missing.
        /// </summary>
        public bool IsMarginsSupported => this.IsSupported( tagMarginLeft );
        public double MarginLeft
        {
            get
            {
                return IsMarginsSupported ? this.GetValue<double>(tagMarginLeft) : 0.0;
            }
        }
        public double MarginTop
        {
            get
            {
                return IsMarginsSupported ? this.GetValue<double>(tagMarginTop) : 0.0;
            }
        }
        public double MarginRight
        {
            get
            {
                return IsMarginsSupported ? this.GetValue<double>(tagMarginRight) : 0.0;
            }
        }
        public double MarginBottom
        {
            get
            {
                return IsMarginsSupported ? this.GetValue<double>(tagMarginBottom) : 0.0;
            }
        }
        #endregion

        #region IsIncludedMarginsSupported / IncludedMargins
        /// <summary>
        /// Requires both the margin tags and the included-margin tag. The setter below checks
        /// neither and writes through base.SetValue.
        /// </summary>
        public bool IsIncludedMarginsSupported => this.IsMarginsSupported && this.IsSupported( tagIncludedMargin );
        public int IncludedMargins
        {
            set
            {
                base.SetValue<int>(tagIncludedMargin, value);
            }
        }
        #endregion

        #region IsBidirectionCommunicationSupported / IsBidirectionCommunicationUp

        /// <summary>
        /// Whether or not bidirectional communications is supported
        /// </summary>
        public bool IsBidirectionCommunicationSupported => this.IsSupported( tagBidirectinalCommunicationUp );

        /// <summary>
        /// Whether bidirectional communications is up; requires supported
        /// </summary>
        public bool IsBidirectionCommunicationUp
        {
            get
            {
                // Returns false when the tag is unsupported, so false alone does not distinguish
                // unsupported from down; IsBidirectionCommunicationSupported tells them apart.
                return IsBidirectionCommunicationSupported ? this.GetValue<bool>(tagBidirectinalCommunicationUp) : false;
            }
        }
        #endregion

        #region StatusSimpleGet

        /// <summary>
        /// Gets the simple status bitmap
        /// </summary>
        /// <returns></returns>
        public UInt32 StatusSimpleGet()
        {
            // A zero bitmap is returned both when the tag is unsupported and when the engine
            // reports zero.
            return this.IsSupported( tagGenericStatus ) ? this.GetValue<UInt32>( tagGenericStatus ) : 0;
        }

        #endregion

        #region SendPrinterCommand / DiscoverNetworkPrinters / GetNetworkPrinterName / CalibratePrinter / AddPrinter / CleanupUsbPrinters
        /// <summary>
        /// Refreshes the printer list
        /// </summary>
        /// <returns></returns>
        public Task RefreshPrinterList()
        {
            // ContinueWith runs Clear once the refresh command completes, whether it succeeded,
            // faulted or was cancelled. Cached lists are therefore dropped and
            // FoundPrintersChanged raised in every case. The returned task is the continuation,
            // not the command task.
            return this.taskEngine.SendPrinterCommand( PrinterCommandType.Refresh ).ContinueWith( x =>
            {
                this.Clear();
            } );
        }

        /// <summary>
        /// Discovers the network printers
        /// </summary>
        /// <returns></returns>
        public Task<List<NetworkPrinterItem>> DiscoverNetworkPrinters()
        {
            // Forwards to the engine. No printer caches are cleared here, unlike in
            // RefreshPrinterList.
            return this.taskEngine.DiscoverNetworkPrinters();
        }

        public Task<string> GetNetworkPrinterName( string ipAddress )
        {
            return this.taskEngine.GetNetworkPrinterName( ipAddress );
        }

        /// <summary>
        /// Sends printer command to calibrate 
        /// </summary>
        /// <returns></returns>
        public Task CalibratePrinter()
        {
            return this.taskEngine.SendPrinterCommand( PrinterCommandType.Calibrate );
        }

        /// <summary>
        /// Adds a printer
        /// </summary>
        /// <param name="usb"></param>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public Task AddPrinter( bool usb, string ipAddress )
        {
            // Forwards to the engine and leaves the cached printer list as it is.
            // RefreshPrinterList or Clear rebuilds it.
            return this.taskEngine.AddPrinter( usb, ipAddress );
        }

        /// <summary>
        /// Cleans up the USB printers
        /// </summary>
        /// <returns></returns>
        public Task<bool> CleanupUsbPrinters()
        {
            return this.taskEngine.CleanupUsbPrinters();
        }
        #endregion

        #region GetPrinterQueue / RemovePrinter / CancelAllPrintJobs/ CancelPrintJob
        /// <summary>
        /// Gets a printer queue
        /// </summary>
        /// <returns></returns>
        public Task<PrinterQueueList> GetPrinterQueue()
        {
            return this.taskEngine.GetPrinterQueue();
        }

        /// <summary>
        /// Removes a printer
        /// </summary>
        /// <param name="printer"></param>
        /// <returns></returns>
        public Task RemovePrinter( string printer )
        {
            return this.taskEngine.RemovePrinter( printer );
        }

        /// <summary>
        /// Cancels all printer jobs
        /// </summary>
        /// <returns></returns>
        public Task CancelAllPrintJobs()
        {
            // Uses the generic command path, whereas cancelling a single job has its own engine
            // call taking the job id.
            return this.taskEngine.SendPrinterCommand( PrinterCommandType.CancelAll );
        }

        /// <summary>
        /// Cancels an individual printer job
        /// </summary>
        /// <param name="jobId"></param>
        /// <returns></returns>
        public Task CancelPrintJob( string jobId )
        {
            return this.taskEngine.CancelPrintJob( jobId );
        }
        #endregion

        #region GetLocalizedNameHelper / SetLocalizedNameHelper
        /// <summary>
        /// Gets the localized name
        /// </summary>
        /// <param name="tag">The tag identifier for the property</param>
        /// <param name="enumeration">The EnumerationResult object associated with the tag</param>
        /// <returns></returns>
        private string GetLocalizedNameHelper( string tag, EnumerationResult<string> enumeration, [ CallerMemberName ] string callerName = "" )
        {
            // Unsupported tags read as empty without logging. A missing enumeration or hardcoded
            // list is logged with the caller's member name, which CallerMemberName fills in, for
            // example "Quality".
            if ( !this.IsSupported( tag ) )
                return "";

            if ( enumeration == null )
            {
                GalretiaLog.Log.WriteLine(Log.Level.ERROR, callerName + " - enumeration == null");
                return "";
            }
            if ( enumeration.Hardcoded == null )
            {
                GalretiaLog.Log.WriteLine( Log.Level.ERROR, callerName + " - enumeration.Hardcoded == null" );
                return "";
            }

            string value = this.GetValue<string>( tag );
            // Matching ignores case. Example: engine value "PLAIN" with Hardcoded ["plain",
            // "photo"] and Localized ["Plain paper", "Photo"] finds index 0 and returns "Plain
            // paper".
            int i = enumeration.Hardcoded.ToList().FindIndex( x => x.Equals( value, StringComparison.OrdinalIgnoreCase ) );
            if ( i < 0 )
            {
                // A null or empty engine value is a silent no-match; only a non-empty value
                // missing from the list is logged.
                if (!string.IsNullOrEmpty( value ) )
                    GalretiaLog.Log.WriteLine( Log.Level.ERROR, string.Format( "{0} - Hardcoded value not found ({1})", callerName, value ) );
                return "";
            }
            return enumeration.Localized[ i ];
        }
        /// <summary>
        /// Sets the localized name
        /// </summary>
        /// <param name="tag">The tag identifier for the property</param>
        /// <param name="value">The localized value to check for</param>
        /// <param name="enumeration">The EnumerationResult object associated with the tag</param>
        private void SetLocalizedNameHelper( string tag, string value, EnumerationResult<string> enumeration, [ CallerMemberName ] string callerName = "" )
        {
            // The reverse of GetLocalizedNameHelper: the localized text is looked up ignoring
            // case, and the hardcoded value at the same index is stored.
            if ( !this.IsSupported( tag ) )
                return;

            if ( enumeration == null )
            {
                GalretiaLog.Log.WriteLine(Log.Level.ERROR, callerName + " - enumeration == null");
                return;
            }
            if ( enumeration.Localized == null )
            {
                GalretiaLog.Log.WriteLine( Log.Level.ERROR, callerName + " - enumeration.Localized == null" );
                return;
            }

            int i = enumeration.Localized.ToList().FindIndex( x => x.Equals( value, StringComparison.OrdinalIgnoreCase ) );
            if ( i < 0 )
            {
                // Unknown or empty input leaves the property unchanged, and only non-empty unknown
                // text is logged.
                if (!string.IsNullOrEmpty( value ) )
                    GalretiaLog.Log.WriteLine( Log.Level.ERROR, string.Format( "{0} - Localized value not found ({1})", callerName, value ) );
                return;
            }

            // Written through base.SetValue, so choosing a quality, media, destination or paper
            // source does not clear the template preset name the way the SetValue override would.
            if (!base.SetValue( tag, enumeration.Hardcoded[ i ] ) )
                GalretiaLog.Log.WriteLine(Log.Level.ERROR, string.Format( "{0} - Error setting property ({1})", callerName, enumeration.Hardcoded[ i ] ) );
        }
        #endregion

        #region NoPrinterSelected / PrintToFile

        /// <summary>
        ///  Flag to indicate no printer is selected
        /// </summary>
        public bool NoPrinterSelected => string.IsNullOrEmpty( this.GetValue<string>( tagPrinter ) );

        /// <summary>
        /// Whether printer is printing to a file
        /// </summary>
        public bool PrintToFile => this.IsSupported( tagPrintToFile) ? this.GetValue<bool>( tagPrintToFile ) : false;

        /// <summary>
        /// Checks to see whether a printer is a Hot Folder
        /// </summary>
        /// <param name="printer">The printer name string</param>
        /// <returns></returns>
        public static bool IsHotFolder( string printer )
        {
            // An exact, case-insensitive match on the hot folder entry. The name must not be null,
            // because Equals is called on it.
            return printer.Equals( "<Hot Folder>", StringComparison.OrdinalIgnoreCase );
        }

        #endregion

        #region PropertyNames / IProperty functions

        #region GetEnumeration

        /// <summary>
        /// The template pseudo-tag is answered from ValidTemplates, using the same names as both
        /// hardcoded and localized values. Cast&lt;T&gt; needs T to be string or a type that
        /// strings convert to by reference, such as object. All other names go to the engine.
        /// </summary>
        public override EnumerationResult<T> GetEnumeration<T>( string name )
        {
            // This is a special case...we handle it internally
            if ( name.Equals( PrinterPropertyInterface.tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) )
            {
                var templates = ValidTemplates;
                return new EnumerationResult<T>( templates.ToList().Cast<T>().ToList(), templates.ToList() );
            }

            return base.GetEnumeration<T>( name );
        }
        #endregion

        #region GetNames / GetLocalizedName / GetValue / SetValue
        public override List<string> GetNames()
        {
            // Hidden tags are removed by comparing upper-cased names, so the filter ignores case.
            // Because CreateProfile saves only the names returned here, hidden tags are also left
            // out of saved presets.
            var names = base.GetNames().Where( x => !this.arrPropertyFilter.Contains(x.ToUpperInvariant())).ToList();

            /////////////////////////////////////////////
            // Add the template name item
            int i = names.FindIndex( x => x.Equals( PrinterPropertyInterface.tagDriverType, StringComparison.OrdinalIgnoreCase ) );
            // The template entry is inserted right after the driver type, and only for the Galretia
            // driver type.
            if ( i > -1 )
            {
                // Make sure it's the data we can handle
                if ( this.GetValue<string>( PrinterPropertyInterface.tagDriverType ).Equals( PrinterPropertyInterface.tagValueDriverTypeGalretia, StringComparison.OrdinalIgnoreCase ) )
                    names.Insert( i + 1, PrinterPropertyInterface.tagPrinterTemplate );
            }

            return names;
        }

        public override string GetLocalizedName( string name )
        {
            // Labels for the template pseudo-tag and the printer tag come from the constructor
            // arguments; all other labels come from the engine.
            if ( name.Equals( tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) )
                return this.LocalizedTemplateName;
            else if ( name.Equals( tagPrinter, StringComparison.OrdinalIgnoreCase ) )
                return this.LocalizedDeviceName;
            return base.GetLocalizedName( name );
        }

        /// <summary>
        /// The template pseudo-tag returns presetName through an object cast, which only succeeds
        /// when T is string or object.
        /// </summary>
        public override T GetValue<T>( string name )
        {
            // This is a special case...we handle it internally
            if ( name.Equals( PrinterPropertyInterface.tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) )
                return (T)(object)this.presetName;
            return base.GetValue<T>( name );
        }

        /// <summary>
        /// Name of the predefined preset last applied, or empty. ResetCurrentPrinter and template
        /// selection set it, and the SetValue override clears it for any ordinary property. It is
        /// never sent to the engine.
        /// </summary>
        private string presetName = "";

        public override bool SetValue<T>( string name, T value )
        {
            // This is a special case...we handle it internally
            if ( name.Equals( PrinterPropertyInterface.tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) )
            {
                string s = value as string;
                // A zero-length name clears the template choice without touching any engine
                // property.
                if ( s.Length <= 0 )
                {
                    this.presetName = "";
                    return true;
                }

                // See if we can find a preset
                var sPreset = this.FindBestPredefinedPreset( s );
                GalretiaLog.Log.WriteLine(Log.Level.ERROR, "FindBestPredefinedPreset(" + s + ")=" + sPreset);
                // A name with no predefined match is refused and changes nothing. Matching is by
                // substring, so "HP DesignJet T520 24in" can select a preset named "HP DesignJet
                // T520".
                if ( String.IsNullOrEmpty( sPreset ) )
                    return false;   // not valid preset

                // Set the preset
                this.presetName = sPreset;

                // presetName is set before ApplyPreset. ApplyProfile writes through base.SetValue,
                // so applying the file leaves presetName as set here.
                string presetFile = Path.Combine( this.printerProfilesPath.Predefined, this.presetName + presetExtension );
                this.ApplyPreset( presetFile );
                return true;
            }
            else if ( name.Equals( tagPrinter, StringComparison.OrdinalIgnoreCase ) )
            {
                // Selecting a printer goes through ResetCurrentPrinter, which also chooses and
                // applies a matching predefined preset.
                return this.ResetCurrentPrinter( value as string );
            }

            // The preset needs to be reset on any property change
            this.presetName = "";

            return base.SetValue( name, value );
        }

        /// <summary>
        /// Reports the template pseudo-tag as a string. For the same tag, GetRange below returns
        /// default values and GetAccessRights reports read and write.
        /// </summary>
        public override PropertyType GetType( string name )
        {
            if ( name.Equals( PrinterPropertyInterface.tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) )
                return PropertyType.STRING;
            return base.GetType( name );
        }
        #endregion

        #region GetRange / GetAccessRights

        public override void GetRange<T>( string name, out T min, out T max, out T inc)
        {
            if ( name.Equals( PrinterPropertyInterface.tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) )
            {
                min = default(T);
                max = default(T);
                inc = default(T);
                return;
            }
            base.GetRange<T>( name, out min, out max, out inc );
        }

        public override void GetAccessRights( string name, out bool getSupported, out bool setSupported )
        {
            if ( name.Equals( PrinterPropertyInterface.tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) )
            {
                getSupported = setSupported = true;
                return;
            }

            base.GetAccessRights( name, out getSupported, out setSupported );
        }

        #endregion
        #endregion

        #region DefaultPrintername
        public string DefaultPrintername()
        {
            // Fallback order: the engine's default for the printer tag, then the first printer
            // whose mode has the Default flag, then the first printer of all, then "". Example:
            // Printers [A, B], where only B's mode has the Default flag and there is no engine
            // default, gives B in display form.
            string sDefault = this.GetDefault<string>( tagPrinter );
            if ( String.IsNullOrEmpty( sDefault ) )
            {
                var printers = Printers;
                // Zip pairs each mode with the printer at the same index, relying on the two lists
                // being parallel; it stops at the end of the shorter list.
                sDefault = PrinterModes.Zip( printers, ( k, v ) => new { Key = k, Value = v } )
                                       .Where( x => x.Key.HasFlag( PrinterModeType.Default ) )
                                       .Select( x => x.Value )
                                       .FirstOrDefault();
            }
            if ( string.IsNullOrEmpty( sDefault ) )
                sDefault = Printers?.FirstOrDefault();
            // Whichever source wins, the result goes through ReformatPrinterName, so it matches
            // entries in FoundPrintersReformatted and PrinterPresets rather than raw names.
            return String.IsNullOrEmpty( sDefault ) ? "" : ReformatPrinterName( sDefault );
        }
        #endregion

        #region ResetCurrentPrinter

        private bool ResetCurrentPrinter( string printer )
        {
            using ( new LogRegion( printer) )
            {
                // Cleared first, so a failed set or a hot folder leaves no stale preset name
                // behind.
                this.presetName = "";       // force the preset to get updated
                
                // Set the printer
                if ( !base.SetValue( tagPrinter, printer ) )
                {
                    GalretiaLog.Log.WriteLine(Log.Level.WARN, "Unable to set printer.");
                    return false;
                }

                // A hot folder gets no predefined preset lookup and keeps an empty presetName.
                if ( IsHotFolder( printer ) ) // <hot folder> printer requested
                {
                    GalretiaLog.Log.WriteLine(Log.Level.WARN, "<HOT FOLDER>");
                    return true;
                }

                // Apply any preset that might be there
                string sDriverName = this.GetValue<string>( tagDriverName );
                // The driver name is read after the printer has been set, and the longest
                // predefined preset name contained in it is chosen. FindBestPredefinedPreset
                // returns null when nothing matches.
                this.presetName = this.FindBestPredefinedPreset( sDriverName );
                if ( !String.IsNullOrEmpty( this.presetName ) )
                {
                    string s = Path.Combine( this.printerProfilesPath.Predefined, this.presetName + presetExtension );
                    GalretiaLog.Log.WriteLine(Log.Level.WARN, "Preset file: " + s);
                    this.ApplyPreset( s );
                }
                else
                {
                    GalretiaLog.Log.WriteLine(Log.Level.WARN, "No preset file");

                    // Without a preset, the driver type is set to the Windows driver value through
                    // the SetValue override, which also turns presetName from null into "". If the
                    // engine keeps that value, GetNames omits the template entry, because the
                    // driver type no longer equals the Galretia value.
                    this.SetValue(tagDriverType, "Windows Printer Driver");
                }
                return true;
            }
        }
        #endregion

        #region ApplyPreset(s)
        /// <summary>
        /// Loads and displays the specified profile.
        /// </summary>
        /// <param name="profile"></param>
        private void ApplyProfile( XmlProfilePrinter profile )
        {
            // Each key in the profile is applied on its own, in the profile's key order. Keys the
            // engine does not support are logged and skipped, keys without set rights are skipped
            // silently, and the rest are written.
            bool getSupported = false, setSupported = false;

            foreach ( var sKey in profile.PropertyKeys )
            {
                if ( !this.IsSupported( sKey ) )
                {
                    GalretiaLog.Log.WriteLine(Log.Level.INFO, string.Format("Property not supported ({0}).", sKey));
                    continue;
                }

                base.GetAccessRights( sKey, out getSupported, out setSupported );
                if ( setSupported == false )
                    continue;

                var value = profile.Properties[ sKey ];
                // The file value is passed to GalretiaConvert.DoObjectCorrection together with the
                // runtime type of the property's current value, and the result is what gets
                // written. base.SetValue keeps presetName, and its success flag is ignored.
                Type typeExisting = base.GetValue<object>( sKey ).GetType();
                value = GalretiaConvert.DoObjectCorrection( value, typeExisting );
                base.SetValue( sKey, value );
            }
        }
        /// <summary>
        /// Loads a preset
        /// </summary>
        /// <param name="filename">The filename to load the preset from</param>
        private void ApplyPreset( string filename )
        {
            // Reads the file on every call and applies it with ApplyProfile. It never sets
            // presetName, so callers set that themselves.
            var xml = ReadPreset( filename );
            this.ApplyProfile( xml );
        }
        #endregion

        #region CreateProfile
        /// <summary>
        /// Creates a profile of the current state of the printer interface 
        /// </summary>
        /// <returns></returns>
        private XmlProfilePrinter CreateProfile( string type )
        {
            var xml = new XmlProfilePrinter();

            // Only names from GetNames are saved, so hidden tags are left out and the template
            // pseudo-tag is skipped. Read-only properties are left out too, which are the same
            // keys ApplyProfile would skip on load.
            foreach ( var element in this.GetNames() )
            {
                if ( element.Equals(PrinterPropertyInterface.tagPrinterTemplate, StringComparison.OrdinalIgnoreCase ) )
                    continue; // special case handled internally

                bool getSupported, setSupported;
                base.GetAccessRights( element, out getSupported, out setSupported );
                if ( setSupported == false )
                    continue;

                // Uses the GetValue override, which for ordinary names returns the engine value as
                // an object.
                var value = GetValue<object>( element );
                xml.AddProperty( element, value );
            }

            return xml;
        }
        #endregion
     
        #region FindBestPredefinedPreset / IsHPPrinter

        /// <summary>
        /// Finds the printer preset for the printer
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        public string FindBestPredefinedPreset( string printerName )
        {
            using (new LogRegion( printerName ) )
            {
                // Candidates are predefined preset names found anywhere in printerName, ignoring
                // case, and sorting by length then taking the last picks the longest. Example: "HP
                // DesignJet" and "HP DesignJet T520" both occur in "HP DesignJet T520 24in", and
                // the longer one wins. Names of equal length keep their alphabetical order, so the
                // later one wins, and no match gives null.
                var result = this.PredefinedPresets.Where(x => printerName.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0)
                                                   .OrderBy(x => x.Length)
                                                   .LastOrDefault();
                GalretiaLog.Log.WriteLine(Log.Level.WARN, "Preset: " + result);
                return result;
            }
        }

        public bool IsHPPrinter()
        {
            // When no printer is selected, the method returns before any driver property is read.
            if ( this.NoPrinterSelected )
                return false;

            // Only the Galretia driver type is examined. A Windows driver always returns false
            // here.
            if ( this.IsSupported( tagDriverType ) && this.GetValue<string>( tagDriverType ).Equals( tagValueDriverTypeGalretia, StringComparison.OrdinalIgnoreCase ) )
            {
                // The CI format is compared, ignoring case, against the fixed list of raster
                // formats declared with the tags. Any other format, including an empty one,
                // returns false.
                var cifFormat = this.GetValue<string>( tagCIFormat );
                if ( cifFormat.Equals(tagValueCIFOrmatHPRaster, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2011, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2013_2, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2014_1, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2014_2, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2014_3, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2015_1, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2015_2, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRasterStream, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2015_3, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2015_4, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2016_1, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHPRaster2018_1, StringComparison.OrdinalIgnoreCase )
                     || cifFormat.Equals(tagValueCIFOrmatHP_LFP_SDK, StringComparison.OrdinalIgnoreCase ) )
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
