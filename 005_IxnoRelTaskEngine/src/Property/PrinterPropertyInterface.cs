/*
 * Exposes printer settings held by the task engine as named properties, and adds printer
 * discovery, brand and profile filtering, and saved XML presets on top of the base property
 * interface. Printer names, modes and driver names come from base enumerations and are kept in
 * lazily built lists that Clear and the preset-folder change event reset to null. Presets live in
 * predefined, admin and user folders. Loading one reads its XML and writes each settable property
 * through the base setters. A virtual template property, answered only by the overrides near the
 * end, records which predefined preset matched the current driver and lets callers pick one.
 * Localized choice lists map between display labels and stored values by shared index.
 */
using GalretiaLog;
using IxnoRel.Primitives;
using TELSALIA.Logic.IO;
using IxnoRel.TaskEngine.ExtensionMethods;
using TELSALIA.Logic.TaskWrapper.Printer;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper.Property;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using IxnoRel.Primitives.IO;

namespace IxnoRel.TaskEngine.Property
{
    /// <summary>
    /// Caching rule used throughout: each lazily built list is null until first read, and the
    /// clearing methods set it back to null so the next read rebuilds it from the engine or from
    /// the folders.
    /// </summary>
    public class PrinterPropertyInterface : BasePropertyInterface, Interfaces.IPrinterPropertyInterface
    {
        #region Private Fields

        /// <summary>
        /// Source of the three preset folders (Predefined, Admin, User); its PathsChanged event
        /// drops the preset caches.
        /// </summary>
        private readonly PathGroup printerProfilesPath;
        /// <summary>
        /// Display name returned for the virtual template property by GetLocalizedName.
        /// </summary>
        private string LocalizedTemplateName { get; set; }
        /// <summary>
        /// Display name returned for tagPrinter by GetLocalizedName in place of the base label.
        /// </summary>
        private string LocalizedDeviceName { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Engine property names; each begins with the prefix passed to the base constructor.
        /// </summary>
        public const string tagPrinterMode = "IMG_IO_P_PrinterMode";
        public const string tagPrinter = "IMG_IO_P_PrinterName";
        public const string tagDevMode = "IMG_IO_P_DEVMODE";
        private const string tagQuality = "IMG_IO_P_QUALITY";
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
        private const string tagBidirMediaSourcesName = "IMG_IO_P_MEDIA_SOURCE";
        private const string tagBidirMediaSourcesMedia = "IMG_IO_P_ROLL_MEDIA";
        private const string tagBidirMediaSourcesWidth = "IMG_IO_P_ROLL_WIDTH";
        private const string tagCollate = "IMG_IO_P_Collate";
        /// <summary>
        /// Tags hidden by GetNames, stored upper-cased so a name matches after ToUpperInvariant
        /// whatever its case. Because CreateProfile iterates GetNames, these tags are also never
        /// written to a saved preset. Tags not listed here, such as tagPrinter, tagDriverType,
        /// tagCIFormat and tagPrintToFile, stay visible.
        /// </summary>
        private readonly string[] arrPropertyFilter = { tagDevMode.ToUpperInvariant(), tagDriverName.ToUpperInvariant(), tagDriverNames.ToUpperInvariant(), tagQuality.ToUpperInvariant(), tagMediaName.ToUpperInvariant(), tagMediaNameVal.ToUpperInvariant(), tagCopies.ToUpperInvariant(), tagPaperSource.ToUpperInvariant(), tagScaling.ToUpperInvariant(), tagJobName.ToUpperInvariant(), tagGenericStatus.ToUpperInvariant(), tagPrintQueue.ToUpperInvariant(), tagPrinterIccFiles.ToUpperInvariant(), tagBidirectinalCommunicationUp.ToUpperInvariant(), tagPrintedWidth.ToUpperInvariant(), tagPrintedLength.ToUpperInvariant(), tagPrinterColorSpace.ToUpperInvariant(), tagMarginLeft.ToUpperInvariant(), tagMarginTop.ToUpperInvariant(), tagMarginRight.ToUpperInvariant(), tagMarginBottom.ToUpperInvariant(), tagIncludedMargin.ToUpperInvariant(), tagMediaDestination.ToUpperInvariant(), tagFoldingStyle.ToUpperInvariant(), tagBidirMediaSourcesName.ToUpperInvariant(), tagBidirMediaSourcesMedia.ToUpperInvariant(), tagBidirMediaSourcesWidth.ToUpperInvariant(), tagCollate.ToUpperInvariant() };
        /// <summary>
        /// Driver type value that enables the template entry in GetNames and the format check in
        /// IsHPPrinter.
        /// </summary>
        private const string tagValueDriverTypeGalretia = "Galretia Printer Driver";
        /// <summary>
        /// Format values accepted by IsHPPrinter, compared without regard to case.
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
        /// <summary>
        /// Parallel lists: printers[i] has mode printerModes[i]. Every filter step narrows both
        /// with the same index sequence to keep that pairing.
        /// </summary>
        private ReadOnlyCollection<string> printers;
        private ReadOnlyCollection<PrinterModeType> printerModes;
        /// <summary>
        /// Raw and display names of printers other than empty entries and the hot folder, in the
        /// same order, so an index converts between the two lists.
        /// </summary>
        private ReadOnlyCollection<string> foundPrinters;
        private ReadOnlyCollection<string> foundPrintersReformatted;
        /// <summary>
        /// Name of a virtual property that exists only in this class; the overrides below answer it
        /// themselves rather than passing it to the base.
        /// </summary>
        private const string tagPrinterTemplate = "PRINTERSPECS_TEMPLATE";
        /// <summary>
        /// Predefined preset currently applied, or empty. A direct SetValue on any tag other than
        /// the template or printer resets it.
        /// </summary>
        private string presetName = "";

        #endregion

        #region Construction

        /// <summary>
        /// Leaves every field at its default, including printerProfilesPath.
        /// </summary>
        protected PrinterPropertyInterface()
        {
        }

        /// <summary>
        /// The base is given the tag prefix shared by all the constants above.
        /// </summary>
        public PrinterPropertyInterface(ITaskEngine engine, PathGroup printerProfilesPath, string localizedTemplateName, string localizedDeviceName)
            : base(engine, "IMG_IO_P_")
        {
            if (printerProfilesPath == null)
                System.Diagnostics.Debugger.Break();
            // Default applies no brand or model filter in FilterPrinters.
            SoftwareOption = SoftwareOptionType.Default;
            this.printerProfilesPath = printerProfilesPath;
            // The handler keeps this instance reachable from the PathGroup for as long as the
            // subscription lasts.
            printerProfilesPath.PathsChanged += OnPresetsChanged;
            // A null or empty localized name falls back to the literal default label.
            LocalizedTemplateName = string.IsNullOrEmpty(localizedTemplateName) ? "Template" : localizedTemplateName;
            LocalizedDeviceName = string.IsNullOrEmpty(localizedDeviceName) ? "Template" : localizedDeviceName;
        }

        /// <summary>
        /// Shared by every instance. It is read only in FilterPrinters, so a change shows after the
        /// printer cache is cleared and rebuilt.
        /// </summary>
        public static bool HidePrintersWithoutProfile { get; set; }

        /// <summary>
        /// Selects the model or manufacturer filter in FilterPrinters; like the static flag, it
        /// takes effect on the next rebuild.
        /// </summary>
        public SoftwareOptionType SoftwareOption { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised by Clear with null EventArgs after all printer and preset caches are dropped.
        /// </summary>
        public event EventHandler FoundPrintersChanged;

        #endregion

        #region Printers

        /// <summary>
        /// Drops every cached list so the next read queries the engine again, then tells listeners.
        /// </summary>
        public void Clear()
        {
            ClearPrinters();
            if (FoundPrintersChanged != null)
                FoundPrintersChanged(this, null);
        }

        /// <summary>
        /// Preset caches are dropped too, because user and admin presets are kept only when their
        /// printer is in Printers.
        /// </summary>
        private void ClearPrinters()
        {
            printers = null;
            printerModes = null;
            foundPrinters = null;
            foundPrintersReformatted = null;
            ClearPresets();
        }

        /// <summary>
        /// Filled on first read with printer names from the tagPrinter enumeration, narrowed by the
        /// profile and SoftwareOption filters.
        /// </summary>
        public ReadOnlyCollection<string> Printers
        {
            get
            {
                if (printers == null)
                    UpdatePrinters();
                return printers;
            }
        }

        private ReadOnlyCollection<PrinterModeType> PrinterModes
        {
            get
            {
                if (printerModes == null)
                    UpdatePrinters();
                return printerModes;
            }
        }

        /// <summary>
        /// Names and modes are read one after the other from the engine, and FilterPrinters relies
        /// on both lists lining up by index.
        /// </summary>
        private void UpdatePrinters()
        {
            printers = GetEnumeration<string>(tagPrinter).Hardcoded.ToReadOnlyCollection();
            printerModes = GetEnumeration<PrinterModeType>(tagPrinterMode).Hardcoded.ToReadOnlyCollection();
            FilterPrinters();
        }

        /// <summary>
        /// Applies up to two filters. If HidePrintersWithoutProfile is set, it keeps only the
        /// indexes whose driver name matches a predefined preset. SoftwareOption then picks driver
        /// names by model substring or manufacturer prefix. Both selectors index the full
        /// driver-name list, so that list must line up with the unfiltered printer list.
        /// </summary>
        private void FilterPrinters()
        {
            IEnumerable<int> varSelector;
            List<int> profileSelector = null;
            if (HidePrintersWithoutProfile)
            {
                profileSelector = FilterHasProfile().ToList();
                // Example: five printers with profiles found for indexes 1, 3 and 4. Printers
                // becomes the original entries 1, 3 and 4, now at positions 0, 1 and 2.
                printers = profileSelector.Select(x => printers[x]).ToReadOnlyCollection();
                printerModes = profileSelector.Select(x => printerModes[x]).ToReadOnlyCollection();
            }
            switch (SoftwareOption)
            {
                case SoftwareOptionType.Default:
                    // Default keeps the list as left by the profile filter.
                    return;
                case SoftwareOptionType.HP_T520:
                    varSelector = FilterModel("HP DesignJet T520 ");
                    break;
                case SoftwareOptionType.HP_T7100:
                    varSelector = FilterModel("HP DesignJet T7100");
                    break;
                case SoftwareOptionType.HP_PRINTERS:
                    varSelector = FilterManufacturer("HP ");
                    break;
                case SoftwareOptionType.CANON_PRINTERS:
                    varSelector = FilterManufacturer("Canon ");
                    break;
                case SoftwareOptionType.EPSON_PRINTERS:
                    varSelector = FilterManufacturer("Epson ");
                    break;
                case SoftwareOptionType.MUTOH_PRINTERS:
                    varSelector = FilterManufacturer("Mutoh ");
                    break;
                // An unknown option is logged and, like Default, leaves the list without a brand
                // filter.
                default:
                    {
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.SIMPLE, string.Format("Unknown SoftwareOption ({0})", SoftwareOption));
                        return;
                    }
            }
            // With the profile filter, the full-list indexes are mapped to positions in the
            // already narrowed lists.
            if (profileSelector != null)
                varSelector = varSelector.Where(x => profileSelector.Contains(x)).Select(x => profileSelector.IndexOf(x));
            // varSelector is lazy, so it is evaluated once here and again on the next line.
            printers = varSelector.Select(x => printers[x]).ToReadOnlyCollection();
            // Continuing the example, a model match on original indexes 0 and 3 drops 0, which has
            // no profile, and maps 3 to position 1. Both lists end with the single entry that was
            // original printer 3.
            printerModes = varSelector.Select(x => printerModes[x]).ToReadOnlyCollection();
        }

        /// <summary>
        /// Returns the indexes of driver names that start with the prefix. Both sides are
        /// lower-cased invariantly, so case does not matter. The result is lazy and reads the
        /// captured list on each enumeration.
        /// </summary>
        private IEnumerable<int> FilterManufacturer(string manufacturer)
        {
            manufacturer = manufacturer.ToLowerInvariant();
            var driverNames = GetEnumeration<string>(tagDriverNames).Hardcoded.Select(x => x.ToLowerInvariant()).ToList();
            return Enumerable.Range(0, driverNames.Count).Where(x => driverNames[x].StartsWith(manufacturer));
        }

        /// <summary>
        /// Like FilterManufacturer, but the text may appear anywhere in the driver name, so any
        /// trailing space in the argument is part of what must match.
        /// </summary>
        private IEnumerable<int> FilterModel(string model)
        {
            model = model.ToLowerInvariant();
            var driverNames = GetEnumeration<string>(tagDriverNames).Hardcoded.Select(x => x.ToLowerInvariant()).ToList();
            return Enumerable.Range(0, driverNames.Count).Where(x => driverNames[x].Contains(model));
        }

        /// <summary>
        /// Indexes of driver names for which FindBestPredefinedPreset finds a preset. That lookup
        /// reads only the predefined folder, which needs no printer check, so it does not re-enter
        /// Printers while Printers is being built.
        /// </summary>
        private IEnumerable<int> FilterHasProfile()
        {
            var driverNames = GetEnumeration<string>(tagDriverNames).Hardcoded.ToList();
            return Enumerable.Range(0, driverNames.Count).Where(x => !string.IsNullOrEmpty(FindBestPredefinedPreset(driverNames[x])));
        }

        private ReadOnlyCollection<string> FoundPrinters
        {
            get
            {
                if (foundPrinters == null)
                    UpdateFoundPrinters();
                return foundPrinters;
            }
        }

        /// <summary>
        /// Returns a fresh read-only wrapper around the cached list on each read.
        /// </summary>
        private ReadOnlyCollection<string> FoundPrintersReformatted
        {
            get
            {
                if (foundPrintersReformatted == null)
                    UpdateFoundPrinters();
                return new ReadOnlyCollection<string>(foundPrintersReformatted);
            }
        }

        /// <summary>
        /// Both caches are rebuilt together from one sorted list, so they always share length and
        /// order. Example: \\srv\A is shown as 'A on srv' and sorts under A.
        /// </summary>
        private void UpdateFoundPrinters()
        {
            // The local list keeps raw and display names as pairs, so sorting by display name
            // keeps each pair together; it shadows the fields, which are set through this at the
            // end.
            var foundPrinters = Printers.Where(x => x != "")
                .Where(x => (!IsHotFolder(x)))
                .Select(x => new { RawName = x, FormattedName = ReformatPrinterName(x) })
                .OrderBy(x => (x.FormattedName))
                .ToList();
            this.foundPrinters = foundPrinters.Select(x => x.RawName).ToReadOnlyCollection();
            this.foundPrintersReformatted = foundPrinters.Select(x => x.FormattedName).ToReadOnlyCollection();
        }

        /// <summary>
        /// Accepts a user or admin preset name, a display name or a raw name. A preset resolves to
        /// its stored printer, a display name to its raw name, and the raw name is then looked up
        /// in Printers. If it is not there, IndexOf gives -1 and the PrinterModes indexer throws.
        /// </summary>
        public PrinterModeType GetPrinterMode(string presetOrPrinter)
        {
            string printer = PresetToPrinter(presetOrPrinter);
            printer = UndoReformatPrinterName(printer);
            int index = Printers.IndexOf(printer);
            return PrinterModes[index];
        }

        #endregion

        #region Presets

        /// <summary>
        /// predefinedPresets stays cached. validTemplates, which is built from it, is rebuilt from
        /// that cached list on its next read.
        /// </summary>
        private void ClearPresets()
        {
            adminPresets = null;
            userPresets = null;
            printerPresets = null;
            validTemplates = null;
        }

        /// <summary>
        /// Handler for PathGroup.PathsChanged, also called after a preset is saved or deleted;
        /// sender and e are not read.
        /// </summary>
        public void OnPresetsChanged(object sender, EventArgs e)
        {
            ClearPresets();
            OnPrinterProfileListChanged();
        }

        private ReadOnlyCollection<string> predefinedPresets;
        /// <summary>
        /// Sorted names, without extension, of the preset files in the predefined folder; no
        /// installed-printer check is made for these.
        /// </summary>
        public ReadOnlyCollection<string> PredefinedPresets
        {
            get
            {
                if (predefinedPresets == null)
                    predefinedPresets = GetPresets(printerProfilesPath.Predefined, false);
                return predefinedPresets;
            }
        }

        /// <summary>
        /// Extension of every preset file; the names exchanged with callers omit it.
        /// </summary>
        private const string presetExtension = ".xml";

        private ReadOnlyCollection<string> adminPresets;
        /// <summary>
        /// Admin presets whose stored printer is in the current Printers list.
        /// </summary>
        private ReadOnlyCollection<string> AdminPresets
        {
            get
            {
                if (adminPresets == null)
                    adminPresets = GetPresets(printerProfilesPath.Admin, true);
                return adminPresets;
            }
        }

        private ReadOnlyCollection<string> userPresets;
        private ReadOnlyCollection<string> UserPresets
        {
            get
            {
                if (userPresets == null)
                    userPresets = GetPresets(printerProfilesPath.User, true);
                return userPresets;
            }
        }

        /// <summary>
        /// Returns an empty list when the folder is missing. Files are checked in parallel and then
        /// sorted by name, so the result order does not depend on thread timing.
        /// </summary>
        private ReadOnlyCollection<string> GetPresets(string path, bool requireWindowsPrinter)
        {
            if (!Directory.Exists(path))
                return (new List<string>()).ToReadOnlyCollection();
            return Directory.EnumerateFiles(path, "*" + presetExtension, SearchOption.TopDirectoryOnly).AsParallel().Where(x => IsPresetFile(x, requireWindowsPrinter)).Select(x => Path.GetFileNameWithoutExtension(x)).OrderBy(x => x).ToReadOnlyCollection();
        }

        private bool IsPresetFile(string presetfile, bool requireWindowsPrinter)
        {
            // A Windows search pattern with a three-letter extension can also match longer
            // extensions that begin the same way, so the extension is checked again exactly.
            if (!Path.GetExtension(presetfile).Equals(presetExtension, StringComparison.OrdinalIgnoreCase))
                return false;
            // Files that XmlProfilePrinter.IsPreset rejects are skipped before any load through
            // ReadPreset.
            if (!XmlProfilePrinter.IsPreset(presetfile))
                return false;
            if (!requireWindowsPrinter)
                return true;
            // For the user and admin folders, a preset is kept only if its stored printer is in
            // the filtered Printers list, so a hidden or removed printer also hides its presets.
            XmlProfilePrinter preset = ReadPreset(presetfile);
            return Printers.Contains(preset.Properties[tagPrinter]);
        }

        private ReadOnlyCollection<string> printerPresets;
        /// <summary>
        /// Combined choice list: display names of found printers plus user and admin preset names,
        /// with duplicates removed by exact string match, then sorted.
        /// </summary>
        public ReadOnlyCollection<string> PrinterPresets
        {
            get
            {
                if (printerPresets == null)
                    printerPresets = FoundPrintersReformatted.Union(UserPresets).Union(AdminPresets).OrderBy(x => x).ToReadOnlyCollection();
                return printerPresets;
            }
        }

        /// <summary>
        /// A user preset wins over an admin preset of the same name. A name in neither list is
        /// returned unchanged and treated as a printer name.
        /// </summary>
        private string PresetToPrinter(string preset)
        {
            string folder;
            if (UserPresets.Contains(preset))
                folder = printerProfilesPath.User;
            else
                if (AdminPresets.Contains(preset))
                folder = printerProfilesPath.Admin;
            else
                return preset;
            string file = Path.Combine(folder, preset + presetExtension);
            return (string)ReadPreset(file).Properties[tagPrinter];
        }

        private ReadOnlyCollection<string> validTemplates;
        /// <summary>
        /// Predefined preset names plus an empty entry that stands for no template; sorting puts
        /// the empty string first.
        /// </summary>
        private ReadOnlyCollection<string> ValidTemplates
        {
            get
            {
                if (validTemplates == null)
                    validTemplates = PredefinedPresets.Concat(new string[] { "" }).OrderBy(x => x).ToReadOnlyCollection();
                return validTemplates;
            }
        }
        #endregion

        #region Common

        /// <summary>
        /// Maps a display name back to its raw name by shared index. Names not in the display list
        /// pass through unchanged, so raw names are accepted too.
        /// </summary>
        internal string UndoReformatPrinterName(string name)
        {
            int index = FoundPrintersReformatted.IndexOf(name);
            if (index != -1)
                return FoundPrinters[index];
            return name;
        }

        /// <summary>
        /// Turns a UNC name such as \\server\printer into 'printer on server', then replaces the
        /// characters that file names cannot hold with '-'. A name without a double backslash gets
        /// only the character replacement.
        /// </summary>
        public static string ReformatPrinterName(string name)
        {
            string result = name;
            if ((result.IndexOf(@"\\") != -1) && (!string.IsNullOrEmpty(name)))
            {
                result = result.Replace(@"\\", string.Empty);
                // posx is 0 when a backslash remains at the start, as in \\\x. In that case the
                // original name is returned without the character replacement.
                int posx = result.IndexOf(@"\");
                if (posx > 0)
                {
                    string printServer = result.Substring(0, posx);
                    // Example: after '\\' is removed, 'srv\P1' splits at 3 into 'srv' and '\P1'.
                    // Every remaining backslash is dropped, giving 'P1 on srv', and 'srv\a\b'
                    // would give 'ab on srv'.
                    result = result.Substring(posx);
                    result = result.Replace(@"\", string.Empty);
                    result = result + @" on " + printServer;
                }
                else
                    return name;
            }
            // Clean printer name to make it compatible as a Windows file system
            // part of the Driver data folder file location.
            foreach (char itemChar in System.IO.Path.GetInvalidFileNameChars())
            {
                result = result.Replace(itemChar, '-');
            }
            return result;
        }

        /// <summary>
        /// Mirrors DeleteCustomPrinterProfile: a user preset is deletable by anyone, an admin
        /// preset only by an administrator. A name found only among predefined presets or printers
        /// returns false.
        /// </summary>
        public bool IsDeletable(string profileName)
        {
            if (UserPresets.Contains(profileName))
                return (true);
            if (SystemOptions.IsAdministrator.Value
            && AdminPresets.Contains(profileName))
            {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// The user file is tried first. Only when it is absent, and only for an administrator, is
        /// the admin file tried. Either deletion refreshes the preset caches and notifies
        /// listeners. False means nothing was deleted.
        /// </summary>
        public bool DeleteCustomPrinterProfile(string sProfileName)
        {
            // user
            string loc = System.IO.Path.Combine(printerProfilesPath.User, sProfileName + presetExtension);
            if (System.IO.File.Exists(loc))
            {
                TELSALIA.Logic.IO.FileSystem.FileUtility.DeleteFile(loc);
                OnPresetsChanged(this, null);
                return true;
            }
            // admin
            if (SystemOptions.IsAdministrator.Value)
            {
                loc = System.IO.Path.Combine(printerProfilesPath.Admin, sProfileName + presetExtension);
                if (System.IO.File.Exists(loc))
                {
                    TELSALIA.Logic.IO.FileSystem.FileUtility.DeleteFile(loc);
                    OnPresetsChanged(this, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares without regard to case, unlike the Contains checks used by LoadPreset and
        /// IsDeletable.
        /// </summary>
        public bool PrinterPresetExists(string presetName)
        {
            return this.PrinterPresets.Any(x => x.Equals(presetName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Administrators write to the admin folder, everyone else to the user folder. The caches
        /// are refreshed afterwards, so the new name appears in PrinterPresets once its stored
        /// printer is in Printers.
        /// </summary>
        public void SavePreset(string presetName, string type)
        {
            var usertarget = SystemOptions.IsAdministrator.Value ? printerProfilesPath.Admin : printerProfilesPath.User;
            string filename = System.IO.Path.Combine(usertarget, presetName + presetExtension);
            // Captures every visible, settable property through the overridden GetValue.
            XmlProfilePrinter preset = CreateProfile(type);
            preset.Save(filename);
            OnPresetsChanged(this, null);
        }

        /// <summary>
        /// Tries three things in order: a stored user or admin preset, then a found printer given
        /// by display name, then a found printer given by raw name. When allow is true, a raw name
        /// also resets the printer after a preset was applied, which replaces the preset's settings
        /// with the printer's predefined preset.
        /// </summary>
        public void LoadPreset(string presetName, bool allow)
        {
            using (new LogRegion(presetName))
            {
                string filename = null;
                // This matches a stored preset with exactly this name, and the file that is opened
                // is built from presetName itself.
                if (UserPresets.Contains(presetName))
                    filename = System.IO.Path.Combine(printerProfilesPath.User, presetName + presetExtension);
                else
                    if (AdminPresets.Contains(presetName))
                    filename = System.IO.Path.Combine(printerProfilesPath.Admin, presetName + presetExtension);
                bool success = !string.IsNullOrEmpty(filename);
                if (success)
                    ApplyPreset(filename);
                // A display name is turned back into its raw name before the printer is set.
                if ((FoundPrintersReformatted.Contains(presetName)) && (!success))
                {
                    this.ResetCurrentPrinter(this.UndoReformatPrinterName(presetName));
                    success = true;
                }
                if ((FoundPrinters.Contains(presetName)) && ((!success) || (allow)))
                    this.ResetCurrentPrinter(presetName);
                // These cached choice lists depend on the selected printer. They are dropped
                // whichever branch ran, even when nothing matched.
                this.validMediaDestinations = null;
                this.validFoldingStyles = null;
                this.validPaperSources = null;
                validQualities = null;
            }
        }

        /// <summary>
        /// Raised with null EventArgs whenever the preset caches are dropped.
        /// </summary>
        public event EventHandler NotifyPrinterProfileListChanged;

        internal void OnPrinterProfileListChanged()
        {
            if (NotifyPrinterProfileListChanged != null)
                NotifyPrinterProfileListChanged(this, null);
        }

        #endregion

        #region Qualities

        /// <summary>
        /// Forces the next ValidQualities read to query the engine again.
        /// </summary>
        public void ValidQualitiesClear()
        {
            validQualities = null;
        }

        private EnumerationResult<string> validQualities;

        /// <summary>
        /// Cached choice list; it is empty rather than null when the printer lacks the quality
        /// property.
        /// </summary>
        public EnumerationResult<string> ValidQualities
        {
            get
            {
                if (validQualities == null)
                    validQualities = IsQualitySupported ? GetEnumeration<string>(tagQuality) : EnumerationResult<string>.Empty;
                return validQualities;
            }
        }

        public bool IsQualitySupported
        {
            get { return IsSupported(tagQuality); }
        }

        /// <summary>
        /// Gets and sets the localized label, while the engine stores the hardcoded value at the
        /// same index.
        /// </summary>
        public string Quality
        {
            get { return GetLocalizedNameHelper(tagQuality, ValidQualities); }
            set { SetLocalizedNameHelper(tagQuality, value, ValidQualities); }
        }

        #endregion

        #region Printing

        #region MediaDestination

        private EnumerationResult<string> validMediaDestinations;

        public EnumerationResult<string> ValidMediaDestinations
        {
            get
            {
                if (validMediaDestinations == null)
                    validMediaDestinations = IsMediaDestinationSupported ? GetEnumeration<string>(tagMediaDestination) : EnumerationResult<string>.Empty;
                return validMediaDestinations;
            }
        }

        public bool IsMediaDestinationSupported
        {
            get { return IsSupported(tagMediaDestination); }
        }

        public string MediaDestination
        {
            get { return GetLocalizedNameHelper(tagMediaDestination, ValidMediaDestinations); }
            // The folding-style cache is cleared after each set, even when the label was not
            // found, so the next read queries the engine again after the destination change.
            set { SetLocalizedNameHelper(tagMediaDestination, value, ValidMediaDestinations); this.validFoldingStyles = null; }
        }

        #endregion

        #region FoldingStyle

        private EnumerationResult<string> validFoldingStyles;

        public EnumerationResult<string> ValidFoldingStyles
        {
            get
            {
                if (validFoldingStyles == null)
                    validFoldingStyles = IsFoldingStyleSupported ? GetEnumeration<string>(tagFoldingStyle) : EnumerationResult<string>.Empty;
                return validFoldingStyles;
            }
        }

        public bool IsFoldingStyleSupported
        {
            get { return IsSupported(tagFoldingStyle); }
        }

        public string FoldingStyle
        {
            get { return GetLocalizedNameHelper(tagFoldingStyle, ValidFoldingStyles); }
            set { SetLocalizedNameHelper(tagFoldingStyle, value, ValidFoldingStyles); }
        }

        #endregion

        #region PaperSource

        private EnumerationResult<string> validPaperSources;

        public EnumerationResult<string> ValidPaperSources
        {
            get
            {
                if (validPaperSources == null)
                    validPaperSources = IsPaperSourceSupported ? GetEnumeration<string>(tagPaperSource) : EnumerationResult<string>.Empty;
                return validPaperSources;
            }
        }

        public bool IsPaperSourceSupported
        {
            get { return IsSupported(tagPaperSource); }
        }

        public string PaperSource
        {
            get { return GetLocalizedNameHelper(tagPaperSource, ValidPaperSources); }
            set { SetLocalizedNameHelper(tagPaperSource, value, ValidPaperSources); }
        }

        #endregion

        #region MediaName

        /// <summary>
        /// Null when unsupported, unlike the empty string that MediaName returns in that case.
        /// </summary>
        public string DefaultMediaName
        {
            get
            {
                if (!IsMediaNameSupported)
                    return null;
                return (GetDefault<string>(tagMediaName));
            }
        }

        /// <summary>
        /// Not cached: each read queries the engine, so MediaName and the two conversion helpers
        /// always see the current list.
        /// </summary>
        public EnumerationResult<string> ValidMediaNames
        {
            get
            {
                if (!IsMediaNameSupported)
                    return EnumerationResult<string>.Empty;
                return GetEnumeration<string>(tagMediaName);
            }
        }

        public bool IsMediaNameSupported
        {
            get { return IsSupported(tagMediaName); }
        }

        /// <summary>
        /// Converts a localized label to its hardcoded value by shared index, ignoring case;
        /// returns null when the label is unknown.
        /// </summary>
        public string MediaNameFromLocalized(string sLocalized)
        {
            EnumerationResult<string> labels = ValidMediaNames;
            int index = labels.Localized.FindIndex(x => x.Equals(sLocalized, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
                return (labels.Hardcoded[index]);
            return (null);
        }

        /// <summary>
        /// Reverse lookup. It returns sDefault when the value is unknown or when media names are
        /// unsupported and the list is empty.
        /// </summary>
        public string MediaNameToLocalized(string sNonLocalized, string sDefault)
        {
            EnumerationResult<string> labels = ValidMediaNames;
            int index = labels.Hardcoded.FindIndex(x => x.Equals(sNonLocalized, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
                return (labels.Localized[index]);
            return (sDefault);
        }

        public string MediaName
        {
            get { return GetLocalizedNameHelper(tagMediaName, ValidMediaNames); }
            set { SetLocalizedNameHelper(tagMediaName, value, ValidMediaNames); }
        }

        /// <summary>
        /// Plain value with no localization; a failed set is only logged.
        /// </summary>
        public string MediaNameVal
        {
            get { return GetValue<string>(tagMediaNameVal); }
            set
            {
                GalretiaLog.Log.WriteLineIf(!base.SetValue<string>(tagMediaNameVal, value), GalretiaLog.Log.Level.SIMPLE, string.Format(CultureInfo.InvariantCulture, "Error setting property ({0}) to ({1})", tagMediaNameVal, value));
            }
        }

        #endregion

        /// <summary>
        /// Support is checked first, so an unsupported tag is never read.
        /// </summary>
        public bool IsColorPrinter
        {
            get
            {
                return IsSupported(tagColorDevice) && GetValue<bool>(tagColorDevice);
            }
        }

        #region PrinterColorSpaceType

        /// <summary>
        /// Stored as the enum value's name; the getter converts the stored name back through
        /// ToPrinterColorSpaceType.
        /// </summary>
        public PrinterColorSpaceType PrinterColorSpace
        {
            get
            {
                return (PrinterColorSpaceName.ToPrinterColorSpaceType());
            }
            set
            {
                PrinterColorSpaceName = value.ToString();
            }
        }

        private string PrinterColorSpaceName
        {
            get { return GetValue<string>(tagPrinterColorSpace); }
            set { base.SetValue(tagPrinterColorSpace, value); }
        }

        public ReadOnlyCollection<PrinterColorSpaceType> ValidPrinterColorSpaces
        {
            get { return ValidPrinterColorSpaceNames.Select(x => x.ToPrinterColorSpaceType()).ToList().AsReadOnly(); }
        }

        private ReadOnlyCollection<string> ValidPrinterColorSpaceNames
        {
            get { return GetEnumeration<string>(tagPrinterColorSpace).Hardcoded.ToReadOnlyCollection(); }
        }

        #endregion

        #region Copies

        public int Copies
        {
            get { return (GetValue<int>(tagCopies)); }
            // Uses base.SetValue directly, so, unlike a set through the override, it leaves
            // presetName as it is; the same holds for the other setters in this class.
            set { base.SetValue<int>(tagCopies, value); }
        }

        #endregion

        #region Margins

        /// <summary>
        /// Returns 0 when unsupported, so callers cannot tell an unsupported width from a zero
        /// width.
        /// </summary>
        public double SelectedMediaWidth
        {
            get
            {
                if (!IsSupported(tagSelectedMediaWidth))
                    return 0;
                return GetValue<double>(tagSelectedMediaWidth);
            }
        }

        /// <summary>
        /// Support for all four margins is judged from the left margin alone.
        /// </summary>
        public bool IsMarginsSupported
        {
            get { return IsSupported(tagMarginLeft); }
        }

        public double MarginLeft { get { if (!IsMarginsSupported) return 0; return (GetValue<double>(tagMarginLeft)); } }

        public double MarginTop { get { if (!IsMarginsSupported) return 0; return (GetValue<double>(tagMarginTop)); } }

        public double MarginRight { get { if (!IsMarginsSupported) return 0; return (GetValue<double>(tagMarginRight)); } }

        public double MarginBottom { get { if (!IsMarginsSupported) return 0; return (GetValue<double>(tagMarginBottom)); } }

        public bool IsIncludedMarginsSupported
        {
            get { return (IsMarginsSupported && IsSupported(tagIncludedMargin)); }
        }

        /// <summary>
        /// Write-only; the value goes straight to the engine.
        /// </summary>
        public int IncludedMargins
        {
            set { base.SetValue<int>(tagIncludedMargin, value); }
        }

        #endregion

        #region BiDir Media Sources

        /// <summary>
        /// All three bidirectional source lists, including media and width, are gated by the
        /// support of the name tag alone.
        /// </summary>
        public EnumerationResult<string> ValidBidirMediaSourcesName
        {
            get
            {
                if (!IsBidirMediaSourcesSupported)
                    return EnumerationResult<string>.Empty;
                return GetEnumeration<string>(tagBidirMediaSourcesName);
            }
        }

        public EnumerationResult<string> ValidBidirMediaSourcesMedia
        {
            get
            {
                if (!IsBidirMediaSourcesSupported)
                    return EnumerationResult<string>.Empty;
                return GetEnumeration<string>(tagBidirMediaSourcesMedia);
            }
        }

        public EnumerationResult<double> ValidBidirMediaSourcesWidth
        {
            get
            {
                if (!IsBidirMediaSourcesSupported)
                    return EnumerationResult<double>.Empty;
                return GetEnumeration<double>(tagBidirMediaSourcesWidth);
            }
        }

        public bool IsBidirMediaSourcesSupported
        {
            get { return IsSupported(tagBidirMediaSourcesName); }
        }

        public string BidirMediaSourceName
        {
            get { return GetLocalizedNameHelper(tagBidirMediaSourcesName, ValidBidirMediaSourcesName); }
            set { SetLocalizedNameHelper(tagBidirMediaSourcesName, value, ValidBidirMediaSourcesName); }
        }

        #endregion

        #region BidirCommunicationUp

        public bool IsBiDirectionalCommunicationSupported
        {
            get { return (IsSupported(tagBidirectinalCommunicationUp)); }
        }

        public bool IsBiDirectionalCommunicationUp
        {
            get { if (!IsBiDirectionalCommunicationSupported) return false; return (GetValue<bool>(tagBidirectinalCommunicationUp)); }
        }

        #endregion

        #region Status

        /// <summary>
        /// Returns 0 when the status tag is unsupported.
        /// </summary>
        public uint StatusSimpleGet()
        {
            if (!IsSupported(tagGenericStatus)) return 0;
            return GetValue<uint>(tagGenericStatus);
        }

        #endregion

        public bool IsCollateSupported
        {
            get { return (IsSupported(tagCollate)); }
        }


        #endregion

        #region Print Functions

        /// <summary>
        /// The continuation runs once the command task ends, whether it succeeded, failed or was
        /// cancelled, then empties the caches and raises FoundPrintersChanged. The returned task is
        /// the continuation, so a failed command does not surface through it.
        /// </summary>
        public Task RefreshPrinterList()
        {
            return taskEngine.SendPrinterCommand(PrinterCommandType.REFRESH).ContinueWith(x => Clear());
        }

        /// <summary>
        /// These commands forward to the engine and leave the caches untouched.
        /// </summary>
        public Task CalibratePrinter()
        {
            return taskEngine.SendPrinterCommand(PrinterCommandType.CALIBRATE_PRINTER);
        }

        public Task<bool> CleanupUsbPrinters()
        {
            return taskEngine.CleanupUsbPrinters();
        }

        public Task<PrinterQueueList> GetPrinterQueue()
        {
            return taskEngine.GetPrinterQueue();
        }

        public Task CancelAllPrintJobs()
        {
            return taskEngine.SendPrinterCommand(PrinterCommandType.CLEAR_JOB);
        }

        public Task CancelPrintJob(string jobId)
        {
            return taskEngine.CancelPrintJob(jobId);
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Reads the stored hardcoded value and returns the localized label at the same index. It
        /// returns empty when the tag is unsupported, when the list or its hardcoded side is
        /// missing, or when the value is not listed. A non-empty value that is not listed is logged
        /// with the calling member's name.
        /// </summary>
        private string GetLocalizedNameHelper(string tag, EnumerationResult<string> enumeration, [CallerMemberName] string callerName = "")
        {
            if (!IsSupported(tag))
                return "";
            if (enumeration == null)
            {
                Log.WriteLine(Log.Level.SIMPLE, callerName + " - enumeration == null");
                return ("");
            }
            if (enumeration.Hardcoded == null)
            {
                Log.WriteLine(Log.Level.SIMPLE, callerName + " - enumeration.Hardcoded == null");
                return ("");
            }
            var value = GetValue<string>(tag);
            // Example: a stored 'HIGH' with Hardcoded [Draft, High] and Localized [L0, L1] matches
            // index 1 and returns L1.
            int index = enumeration.Hardcoded.ToList().FindIndex(x => x.Equals(value, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                if (!string.IsNullOrEmpty(value))
                    Log.WriteLine(Log.Level.SIMPLE, string.Format(CultureInfo.InvariantCulture, "{0} - Hardcoded value not found ({1})", callerName, value));
                return ("");
            }
            return (enumeration.Localized[index]);
        }

        /// <summary>
        /// Inverse of GetLocalizedNameHelper. It finds the label without regard to case and writes
        /// the hardcoded value at that index through base.SetValue, which keeps presetName. An
        /// unknown label is ignored and logged unless it is empty.
        /// </summary>
        private void SetLocalizedNameHelper(string tag, string value, EnumerationResult<string> enumeration, [CallerMemberName] string callerName = "")
        {
            if (!IsSupported(tag))
                return;
            if (enumeration == null)
            {
                Log.WriteLine(Log.Level.SIMPLE, callerName + " - enumeration == null");
                return;
            }
            if (enumeration.Localized == null)
            {
                Log.WriteLine(Log.Level.SIMPLE, callerName + " - enumeration.Localized == null");
                return;
            }
            int index = enumeration.Localized.ToList().FindIndex(x => x.Equals(value, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                if (!string.IsNullOrEmpty(value))
                    Log.WriteLine(Log.Level.SIMPLE, string.Format(CultureInfo.InvariantCulture, "{0} - Localized value not found ({1})", callerName, value));
                return;
            }
            if (!base.SetValue(tag, enumeration.Hardcoded[index]))
                Log.WriteLine(Log.Level.SIMPLE, string.Format(CultureInfo.InvariantCulture, "{0} - Error setting property ({1})", callerName, enumeration.Hardcoded[index]));
        }

        #endregion

        /// <summary>
        /// True when the engine reports a null or empty printer name.
        /// </summary>
        public bool NoPrinterSelected
        {
            get
            {
                string printer = GetValue<string>(tagPrinter);
                return (string.IsNullOrEmpty(printer));
            }
        }

        public bool PrintToFile
        {
            get
            {
                if (!IsSupported(tagPrintToFile))
                    return false;
                return (GetValue<bool>(tagPrintToFile));
            }
        }

        /// <summary>
        /// Matches the hot-folder pseudo printer, which UpdateFoundPrinters excludes and
        /// ResetCurrentPrinter sets without a preset lookup.
        /// </summary>
        public static bool IsHotFolder(string printer)
        {
            return (printer.Equals("<Hot Folder>", StringComparison.OrdinalIgnoreCase));
        }

        #region BasePropertyInterface

        /// <summary>
        /// For the template tag, the template names serve as both the hardcoded and the localized
        /// list; T must be string or object, or the Cast throws.
        /// </summary>
        public override EnumerationResult<T> GetEnumeration<T>(string name)
        {
            if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
            {
                return (new EnumerationResult<T>(ValidTemplates.Cast<T>().ToList(), ValidTemplates.ToList()));
            }
            return base.GetEnumeration<T>(name);
        }

        /// <summary>
        /// Hides internal tags. The filter stores them in upper case to compare without regard to
        /// case. The virtual template entry is placed right after the driver type, and only for the
        /// Galretia driver.
        /// </summary>
        public override List<string> GetNames()
        {
            List<string> names = base.GetNames().Where(x => (!arrPropertyFilter.Contains(x.ToUpperInvariant()))).ToList();
            int index = names.FindIndex(x => x.Equals(tagDriverType, StringComparison.OrdinalIgnoreCase));
            if ((index > -1) && GetValue<string>(tagDriverType).Equals(tagValueDriverTypeGalretia, StringComparison.OrdinalIgnoreCase))
            {
                // Example: names [A, IMG_IO_P_DriverType, B] become [A, IMG_IO_P_DriverType,
                // PRINTERSPECS_TEMPLATE, B].
                names.Insert(index + 1, tagPrinterTemplate);
            }
            return (names);
        }

        /// <summary>
        /// Both special names use the labels given to the constructor; every other tag gets the
        /// base label.
        /// </summary>
        public override string GetLocalizedName(string name)
        {
            if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
                return (LocalizedTemplateName);
            if (name.Equals(tagPrinter, StringComparison.OrdinalIgnoreCase))
                return (LocalizedDeviceName);
            return base.GetLocalizedName(name);
        }

        /// <summary>
        /// The template's value is presetName; the cast succeeds only when T is string or object.
        /// </summary>
        public override T GetValue<T>(string name)
        {
            if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
            {
                return ((T)((object)(presetName)));
            }
            return base.GetValue<T>(name);
        }

        /// <summary>
        /// Three routes: the template tag selects or clears a predefined preset, tagPrinter changes
        /// the printer and looks up its preset, and any other tag is a direct edit that first
        /// clears presetName.
        /// </summary>
        public override bool SetValue<T>(string name, T value)
        {
            if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
            {
                string val = value as string;
                // An empty value means no template and only clears presetName; no settings are
                // changed.
                if (val.Length <= 0)
                {
                    this.presetName = "";
                    return true;
                }
                else
                {
                    // Example: the value 'Model X Pro' with presets 'Model X' and 'Model X Pro'
                    // picks the longer 'Model X Pro'.
                    string lookup = FindBestPredefinedPreset(val);
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.SIMPLE, "FindBestPredefinedPreset(" + val + ")=" + lookup);
                    // Succeeds only when some predefined preset name is contained in val. That
                    // preset is the one kept and applied.
                    if (!string.IsNullOrEmpty(lookup))
                    {
                        this.presetName = lookup;
                        string presetFile = System.IO.Path.Combine(printerProfilesPath.Predefined, presetName + presetExtension);
                        ApplyPreset(presetFile);
                        return true;
                    }
                    else
                        return false;
                }
            }
            if (name.Equals(tagPrinter, StringComparison.OrdinalIgnoreCase))
                return ResetCurrentPrinter(value as string);
            // After a direct change the settings may no longer match the applied preset, so the
            // template value is reset.
            presetName = "";
            return base.SetValue<T>(name, value);
        }

        /// <summary>
        /// The template is reported as a character property with no range and full access, and the
        /// engine is never asked about it.
        /// </summary>
        public override PropertyType GetType(string name)
        {
            if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
            {
                return (PropertyType.CHAR);
            }
            return base.GetType(name);
        }

        public override void GetRange<T>(string name, out T min, out T max, out T inc)
        {
            if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
            {
                min = default(T);
                max = default(T);
                inc = default(T);
                return;
            }
            base.GetRange<T>(name, out min, out max, out inc);
        }

        public override void GetAccessRights(string name, out bool getSupported, out bool setSupported)
        {
            if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
            {
                getSupported = true;
                setSupported = true;
                return;
            }
            base.GetAccessRights(name, out getSupported, out setSupported);
        }

        #endregion

        #region Helper

        /// <summary>
        /// Fallback chain: the engine default, then the first printer whose mode has the Default
        /// flag, then the first printer. The result is the display form, or empty when nothing is
        /// found.
        /// </summary>
        public string DefaultPrintername()
        {
            string printer = GetDefault<string>(tagPrinter);

            // Zip pairs each printer with its mode by position; in the anonymous type, Key holds
            // the mode and Value the printer.
            if (string.IsNullOrEmpty(printer))
                printer = Printers.Zip(PrinterModes, (key, value) => (new { Key = value, Value = key })).Where(x => (x.Key.HasFlag(PrinterModeType.Default))).Select(x => x.Value).FirstOrDefault();
            if (string.IsNullOrEmpty(printer))
                printer = Printers?.FirstOrDefault();
            if (!string.IsNullOrEmpty(printer))
                return (ReformatPrinterName(printer));
            return ("");
        }

        /// <summary>
        /// Clears presetName, sets the printer in the engine, then applies the predefined preset
        /// that best matches the new driver name. The hot folder skips the lookup. Without a match,
        /// the driver type is set to the plain Windows value through the override, which also turns
        /// the null lookup result back into an empty presetName. Returns false only when the engine
        /// refuses the printer.
        /// </summary>
        private bool ResetCurrentPrinter(string printer)
        {
            using (new LogRegion(printer))
            {
                presetName = "";
                // base.SetValue is used because the override would route tagPrinter back into this
                // method.
                if (!base.SetValue(tagPrinter, printer))
                {
                    Log.WriteLine(Log.Level.MESSAGE, "Unable to set printer.");
                    return false;
                }
                if (IsHotFolder(printer))
                {
                    Log.WriteLine(Log.Level.MESSAGE, "<HOT FOLDER>");
                    return true;
                }
                var driverName = GetValue<string>(tagDriverName);
                presetName = FindBestPredefinedPreset(driverName);
                if (!string.IsNullOrEmpty(presetName))
                {
                    var presetfile = Path.Combine(printerProfilesPath.Predefined, presetName + presetExtension);
                    Log.WriteLine(Log.Level.MESSAGE, "Preset file: " + presetfile);
                    ApplyPreset(presetfile);
                }
                else
                {
                    Log.WriteLine(Log.Level.MESSAGE, "No preset file");
                    this.SetValue<string>(tagDriverType, "Windows Printer Driver");
                }
                return true;
            }
        }

        /// <summary>
        /// Wraps the load in a LogRegion labelled with the file name.
        /// </summary>
        private XmlProfilePrinter ReadPreset(string filename)
        {
            using (new LogRegion(filename))
            {
                XmlProfilePrinter preset = new XmlProfilePrinter();
                preset.Load(filename);
                return preset;
            }
        }

        private void ApplyPreset(string filename)
        {
            XmlProfilePrinter preset = ReadPreset(filename);
            ApplyProfile(preset);
        }

        /// <summary>
        /// Writes each stored property through base.SetValue, so presetName is kept. Unsupported
        /// keys are logged and skipped, and read-only keys are skipped silently. Each stored value
        /// is converted to the runtime type of the property's current value before it is written.
        /// </summary>
        private void ApplyProfile(XmlProfilePrinter profile)
        {
            bool getSupported, setSupported;
            foreach (var key in profile.PropertyKeys)
            {
                if (!IsSupported(key))
                {
                    Log.WriteLine(Log.Level.ERROR, string.Format("Property not supported ({0}).", key));
                    continue;
                }
                base.GetAccessRights(key, out getSupported, out setSupported);
                if (setSupported)
                {
                    var value = profile.Properties[key];
                    var type = base.GetValue<object>(key).GetType();
                    value = GalretiaConvert.DoObjectCorrection(value, type);
                    base.SetValue<object>(key, value);
                }
            }
        }

        /// <summary>
        /// Builds a preset from the visible names only, so tags hidden by arrPropertyFilter are
        /// never saved. The template entry is skipped, and only settable properties are stored.
        /// </summary>
        private XmlProfilePrinter CreateProfile(string type)
        {
            XmlProfilePrinter preset = new XmlProfilePrinter();
            foreach (var name in GetNames())
            {
                if (name.Equals(tagPrinterTemplate, StringComparison.OrdinalIgnoreCase))
                    continue;
                bool getSupported, setSupported;
                base.GetAccessRights(name, out getSupported, out setSupported);
                if (setSupported)
                {
                    var value = GetValue<object>(name);
                    preset.AddProperty(name, value);
                }
            }
            return preset;
        }

        /// <summary>
        /// Returns the longest predefined preset name found inside printerName, ignoring case, or
        /// null if none is found. Among names of equal length, the stable sort keeps alphabetical
        /// order, so the alphabetically last one wins. Example: 'ABC 100 PS' with presets 'ABC' and
        /// 'ABC 100' gives 'ABC 100'.
        /// </summary>
        public string FindBestPredefinedPreset(string printerName)
        {
            using (new LogRegion(printerName))
            {
                return PredefinedPresets.Where(x => printerName.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0).OrderBy(x => x.Length).LastOrDefault();
            }
        }

        /// <summary>
        /// Only a Galretia driver whose format is one of the listed raster formats counts as HP. A
        /// Windows driver never counts.
        /// </summary>
        public bool IsHPPrinter()
        {
            if (NoPrinterSelected)
                return (false);
            if (IsSupported(tagDriverType) && GetValue<string>(tagDriverType).Equals(tagValueDriverTypeGalretia, StringComparison.OrdinalIgnoreCase))
            {
                // The format is read without its own support check and compared without regard to
                // case against each listed constant.
                var format = this.GetValue<string>(tagCIFormat);
                if (format.Equals(tagValueCIFOrmatHPRaster, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2011, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2013_2, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2014_1, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2014_2, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2014_3, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2015_1, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2015_2, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRasterStream, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2015_3, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2015_4, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2016_1, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHPRaster2018_1, StringComparison.OrdinalIgnoreCase)
                    || format.Equals(tagValueCIFOrmatHP_LFP_SDK, StringComparison.OrdinalIgnoreCase)
                    )
                {
                    return (true);
                }
            }
            return (false);
        }
        #endregion
    }
}
