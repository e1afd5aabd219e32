/*
 * Keeps the paper sizes offered by the engine, read lazily from XML profile files in a predefined,
 * a user and an admin folder and cached per folder. PaperSeriesAll merges the three caches on each
 * read, and the name lookups, size searches and PaperSeriesNamesEnabled all go through it. Saving
 * or deleting a profile, a change of folder paths or a change of a series visibility preference
 * clears only the caches it affects and raises NotifyPaperSeriesListUpdatedHandler, so the next
 * access reloads from disk. The static Recalculate methods derive a percent output scale from two
 * sizes, or an output size from a size and a scale.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;

namespace Galretia.BusinessEngine
{
    public class GalretiaPaperSeries
    {
        #region Local Variables
        /// <summary>
        /// Used for the file search pattern, the exact extension check, and the file names built
        /// when saving and deleting profiles.
        /// </summary>
        internal const string _sExtension = ".xml";
        private ParamsPreferences _paramPreferences;

        /// <summary>
        /// The three per-folder caches below use null to mean "not loaded"; each is filled on first
        /// use and set back to null to force a reload from disk.
        /// </summary>
        private ReadOnlyCollection<InputOutputFormatSize> _paperSeriesPredefined;
        private ReadOnlyCollection<InputOutputFormatSize> _paperSeriesCustomUser;
        private ReadOnlyCollection<InputOutputFormatSize> _paperSeriesCustomAdmin;
        /// <summary>
        /// Cached result of PaperSeriesNamesEnabled; it depends on the visibility preferences as
        /// well as the files, so it is cleared on both kinds of change.
        /// </summary>
        private ReadOnlyCollection<String> _paperSeriesNamesEnabled;
        #endregion

        #region Public Class

        internal GalretiaPaperSeries(ParamsPreferences paramPreferences)
        {
            _paramPreferences = paramPreferences;
            // All five visibility flags share one handler, which only drops the enabled-names
            // cache, since the flags do not change which sizes exist.
            _paramPreferences.ShowPaperSeriesAnsi.ParamChanged += ShowPaperSeries_ParamChanged;
            _paramPreferences.ShowPaperSeriesArch.ParamChanged += ShowPaperSeries_ParamChanged;
            _paramPreferences.ShowPaperSeriesIsoA.ParamChanged += ShowPaperSeries_ParamChanged;
            _paramPreferences.ShowPaperSeriesIsoB.ParamChanged += ShowPaperSeries_ParamChanged;
            _paramPreferences.ShowPaperSeriesGeneric.ParamChanged += ShowPaperSeries_ParamChanged;

            // A path change can point any folder elsewhere, so that handler drops every cache, not
            // just the custom ones.
            IxnoRelPaths.PaperSeries.PathsChanged += PathsPaperSeries_PathsChanged;
        }

        private void PathsPaperSeries_PathsChanged()
        {
            _paperSeriesCustomUser = null;
            _paperSeriesCustomAdmin = null;
            _paperSeriesPredefined = null;
            _paperSeriesNamesEnabled = null;
            // ReinitializePaperSeriesList is called here only to raise the update event; the
            // caches it clears are already null.
            ReinitializePaperSeriesList();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Rebuilt into a new list on every read; only the three folder caches are reused. Order is
        /// predefined, then user, then admin, and the first-match searches below depend on that
        /// order.
        /// </summary>
        public ReadOnlyCollection<InputOutputFormatSize> PaperSeriesAll
        {
            get
            {
// Read in Predefined File Size Formats, if not read in already
                if (_paperSeriesPredefined == null)
                {
                    _paperSeriesPredefined = GetPaperSeries(IxnoRelPaths.PaperSeries.Predefined);
                }

// Read in Custom User File Size Formats, if not read in already
                if (_paperSeriesCustomUser == null)
                {
                    _paperSeriesCustomUser = GetPaperSeries(IxnoRelPaths.PaperSeries.User);
                }

// Read in Custom Admin File Size Formats, if not read in already, and condensate them
                if (_paperSeriesCustomAdmin == null)
                {
                    _paperSeriesCustomAdmin = GetPaperSeries(IxnoRelPaths.PaperSeries.Admin);
                }

                // Predefined and user entries are added unconditionally, so a user size with the
                // same series and name as a predefined one appears twice.
                var obCollectionResult = new List<InputOutputFormatSize>();
                obCollectionResult.AddRange(_paperSeriesPredefined);
                obCollectionResult.AddRange(_paperSeriesCustomUser);

                // An admin entry is left out when a user entry has both the same PaperSerie and
                // the same Name (case-sensitive), so the user's version wins. For example, an
                // admin "Poster" and a user "Poster" in the same series give only the user one.
                foreach (InputOutputFormatSize objAdminPaperSeries in _paperSeriesCustomAdmin)
                {
                    bool bIsAlreadyPresent = false;
                    foreach (InputOutputFormatSize objUserPaperSeries in _paperSeriesCustomUser)
                    {
                        if ((objAdminPaperSeries.PaperSerie == objUserPaperSeries.PaperSerie) &&
                            (objAdminPaperSeries.Name == objUserPaperSeries.Name))
                        {
                            bIsAlreadyPresent = true;
                            break;
                        }
                    }
                    if (!bIsAlreadyPresent)
                    {                    
                        obCollectionResult.Add(objAdminPaperSeries);
                    }
                }
                
                
                return new ReadOnlyCollection<InputOutputFormatSize>(obCollectionResult);
            }
        }

        /// <summary>
        /// Built once and cached until a save, delete, path change or visibility change clears it.
        /// Each GetPaperSeriesNames call below rebuilds PaperSeriesAll.
        /// </summary>
        public ReadOnlyCollection<String> PaperSeriesNamesEnabled
        {
            get
            {
                if (_paperSeriesNamesEnabled == null)
                {
                    var obCollResult = new List<string>();
                    
                    // The order of these blocks is the order of names in the result: generic,
                    // custom, the portrait series, then the landscape series.
                    if (ShowPaperSeries(PAPERSERIES.GENERIC))
                    {
                        obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.GENERIC));
                    }
                    
                    // Custom names are always included, matching ShowPaperSeries returning true
                    // for CUSTOM.
                    obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.CUSTOM));
                    
                    if (ShowPaperSeries(PAPERSERIES.ISOA))
                    {
                        obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.ISOA));
                    }
                    
                    if (ShowPaperSeries(PAPERSERIES.ISOB))
                    {
                        obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.ISOB));
                    }
                    
                    if (ShowPaperSeries(PAPERSERIES.ANSI))
                    {
                        obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.ANSI));
                    }
                    
                    if (ShowPaperSeries(PAPERSERIES.ARCH))
                    {
                        obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.ARCH));
                    }

/// *** Landscape ***
                    if (ShowPaperSeries(PAPERSERIES.ISOA))
                    {
                        // Landscape variants have no flag of their own; each is shown whenever its
                        // portrait series is, as ShowPaperSeries also maps both to one preference.
                        obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.ISOA_L));
                    }

                    if (ShowPaperSeries(PAPERSERIES.ISOB))
                    {
                        obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.ISOB_L));
                    }

                    if (ShowPaperSeries(PAPERSERIES.ANSI))
                    {
                        obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.ANSI_L));
                    }

                    if (ShowPaperSeries(PAPERSERIES.ARCH))
                    {
                        obCollResult.AddRange(GetPaperSeriesNames(PAPERSERIES.ARCH_L));
                    }
                    
                    _paperSeriesNamesEnabled = new ReadOnlyCollection<String>(obCollResult);
                }

                return _paperSeriesNamesEnabled;
            }
        }

        /// <summary>
        /// Maps a series to its visibility preference; portrait and landscape variants of a series
        /// share one flag.
        /// </summary>
        public bool ShowPaperSeries(PAPERSERIES series)
        {
            switch (series)
            {
                case PAPERSERIES.ANSI:
// Fall Thru
                case PAPERSERIES.ANSI_L:
                    return _paramPreferences.ShowPaperSeriesAnsi.Value;

                case PAPERSERIES.ARCH:
// Fall Thru
                case PAPERSERIES.ARCH_L:
                    return _paramPreferences.ShowPaperSeriesArch.Value;

                case PAPERSERIES.ISOA:
// Fall Thru
                case PAPERSERIES.ISOA_L:
                    return _paramPreferences.ShowPaperSeriesIsoA.Value;

                case PAPERSERIES.ISOB:
// Fall Thru
                case PAPERSERIES.ISOB_L:
                    return _paramPreferences.ShowPaperSeriesIsoB.Value;

                case PAPERSERIES.CUSTOM:
                    return true;

                case PAPERSERIES.GENERIC:
                    return _paramPreferences.ShowPaperSeriesGeneric.Value;

                // Any series not listed here, including any added to the enum later, is hidden.
                default:
                    return false;
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Filters the merged list by series, keeping merge order; an empty collection is returned
        /// when no size belongs to the series.
        /// </summary>
        public ReadOnlyCollection<String> GetPaperSeriesNames(PAPERSERIES series)
        {
            var obCollection = new List<String>();
            
            foreach (InputOutputFormatSize ioFormatSize in PaperSeriesAll)
            {
                if (ioFormatSize.PaperSerie == series)
                {
                    obCollection.Add(ioFormatSize.Name);
                }
            }
            
            return new ReadOnlyCollection<String>(obCollection);
        }

        /// <summary>
        /// Reads the cached user and admin lists directly, not through PaperSeriesAll. If those
        /// caches are null (never loaded, or cleared by a save or delete), they are read from disk first.
        /// Admin sizes can only be deleted when the current user is an administrator.
        /// </summary>
        public bool IsDeletable(String sProfile)
        {
            // The user list is always checked; the admin list counts only for an administrator, so
            // a non-admin gets false for an admin-only size.
            if (_paperSeriesCustomUser == null)
            {
                _paperSeriesCustomUser = GetPaperSeries(IxnoRelPaths.PaperSeries.User);
            }
            if (_paperSeriesCustomAdmin == null)
            {
                _paperSeriesCustomAdmin = GetPaperSeries(IxnoRelPaths.PaperSeries.Admin);
            }

            // Check the name in user file size format List
            foreach (InputOutputFormatSize format in _paperSeriesCustomUser)
            {
                // Matching here ignores case, unlike the series-and-name merge in PaperSeriesAll.
                if (format.Name.Equals(sProfile, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            if (IxnoRelSettings.AdminUser)
            {
                // Check the name in admin file size format List
                foreach (InputOutputFormatSize format in _paperSeriesCustomAdmin)
                {
                    if (format.Name.Equals(sProfile, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region Private Method

// Get the text from the file and initialize the name, width and length fields
        static private ReadOnlyCollection<InputOutputFormatSize> GetPaperSeries(String sPath)
        {
            // A missing folder yields an empty collection, so callers can always enumerate the
            // result and the cache is set to non-null.
            var obCollection = new List<InputOutputFormatSize>();

            if (Directory.Exists(sPath))
            {
                DirectoryInfo di = new DirectoryInfo(sPath);
                
                // Subfolders are searched too, so profiles in nested folders are included.
                foreach (FileInfo file in di.GetFiles("*" + _sExtension, SearchOption.AllDirectories))
                {
                    // The search pattern can also return files whose extension only starts with
                    // the pattern's extension, so IsProfile checks the exact extension before
                    // reading content.
                    if (IsProfile(file))
                    {
                        var obScanResult = new XmlProfilePaperSeries(file.FullName);
                        
                        // The type test also rejects a null format, so unreadable or other-kind
                        // profiles are skipped silently.
                        if (obScanResult.format is InputOutputFormatSize)
                        {
                            obCollection.Add(new InputOutputFormatSize(obScanResult.format));
                        }
                    }
                }
            }
            return new ReadOnlyCollection<InputOutputFormatSize>(obCollection);
        }
        static private bool IsProfile(FileInfo file)
        {
            if (!file.Extension.Equals(_sExtension, StringComparison.OrdinalIgnoreCase))
                return false;

            // The content check is delegated, so a .xml file that is not a paper series profile is
            // skipped.
            return XmlProfilePaperSeries.IsProfile(file.FullName);
        }

        /// <summary>
        /// The file name is the format's name plus the extension, so saving a name that already
        /// exists in that folder targets the same file. Returns false if Save throws; the caches
        /// are cleared and the event raised either way.
        /// </summary>
        public bool SaveProfile(XmlProfilePaperSeries profile)
        {
            String sFilePath;

            // Administrators write into the admin folder, everyone else into the user folder; the
            // same choice decides which cache is cleared below.
            if (IxnoRelSettings.AdminUser)
            {
                sFilePath = Path.Combine(IxnoRelPaths.PaperSeries.Admin, profile.format.Name + _sExtension);
            }
            else
            {
                sFilePath = Path.Combine(IxnoRelPaths.PaperSeries.User, profile.format.Name + _sExtension);
            }

            try
            {
                profile.Save(sFilePath);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // This finally block also runs after the catch, so listeners are notified even
                // when saving failed.
                if (IxnoRelSettings.AdminUser)
                {
                    _paperSeriesCustomAdmin = null;
                }
                else
                {
                    _paperSeriesCustomUser = null;
                }

                // The enabled-names list is derived from PaperSeriesAll, so it must be dropped
                // whenever a folder cache is.
                _paperSeriesNamesEnabled = null;

                FireNotifyPaperSeriesListUpdatedHandler();
            }

            return true;
        }

        /// <summary>
        /// The user folder is tried first, so when the same name exists in both folders only the
        /// user file is removed and the admin one then becomes visible again. Returns false when
        /// nothing was deleted; the update event is raised in every case.
        /// </summary>
        public bool DeleteProfile(String sProfile)
        {
            String sPath = Path.Combine(IxnoRelPaths.PaperSeries.User, sProfile + _sExtension);
            
            // First Check if its on User File size format Path
            if (DeleteProfileHelper(sPath))
            {
                // Need to reinitialize the user file size format
                _paperSeriesCustomUser = null;
                _paperSeriesNamesEnabled = null;

                // Only the user cache is cleared here; the predefined and admin caches stay valid.
                FireNotifyPaperSeriesListUpdatedHandler();

                return true;
            }

            // If profile is in Admin Path
            if (IxnoRelSettings.AdminUser)
            {
                sPath = Path.Combine(IxnoRelPaths.PaperSeries.Admin, sProfile + _sExtension);
                
                // Delete if Found
                if (DeleteProfileHelper(sPath))
                {
                    // ReinitializePaperSeriesList clears the admin cache and the names cache and
                    // raises the event, which is exactly what an admin deletion needs.
                    ReinitializePaperSeriesList();
                    return true;
                }
            }
            // Raised even when nothing was deleted, so listeners may refresh on a failed delete.
            FireNotifyPaperSeriesListUpdatedHandler();

            return false;
        }

        /// <summary>
        /// Clears only the admin and enabled-names caches; the user and predefined caches stay
        /// loaded unless cleared elsewhere.
        /// </summary>
        public void ReinitializePaperSeriesList()
        {
            _paperSeriesCustomAdmin = null;
            _paperSeriesNamesEnabled = null;

            FireNotifyPaperSeriesListUpdatedHandler();
        }

        /// <summary>
        /// Returns false both when the file is absent and when deletion throws; the exception is
        /// logged at INFO level and not rethrown.
        /// </summary>
        internal static bool DeleteProfileHelper(string sPath)
        {
            if (!File.Exists(sPath))
            {
                return false;
            }

            try
            {
                GalretiaFileUtility.DeleteFile(sPath);
                return true;
            }
            catch (Exception exc)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.INFO, "GalretiaPaperSeries.DeleteProfile: " + exc.Message);
                return false;
            }
        }
        
        /// <summary>
        /// Find a InputOutputFormatSize by its name
        /// </summary>
        internal InputOutputFormatSize FindSizeFormat(String name)
        {
            // Matching ignores case and returns the first hit in merge order (predefined, user,
            // admin). The name must not be null, since Equals is called on it.
            foreach (InputOutputFormatSize format in PaperSeriesAll)
            {
                if (name.Equals(format.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return format;
                }
            }

            return null;
        }

        /// <summary>
        /// Both dimensions must differ by strictly less than the deviation, and width is compared
        /// only to width, so a rotated size does not match. With deviation 1.0, 210.4 × 296.6
        /// matches 210 × 297; with deviation 0 nothing can match.
        /// </summary>
        internal InputOutputFormatSize FindSizeFormat(double dWidth, double dLength, double dMaxDeviation)
        {
            // Find a Size
            foreach (InputOutputFormatSize format in PaperSeriesAll)
            {
                if (Math.Abs(dWidth - format.Width) < dMaxDeviation
                    && Math.Abs(dLength - format.Length) < dMaxDeviation)
                {
                    return format;
                }
            }

            return null;
        }

        /// <summary>
        /// This method should match the dimensions and the "resize method"
        /// </summary>
        public InputOutputFormatSize FindSizeFormat(double dWidth, double dLength, SIZEMETHOD sizeMethod)
        {
            // Find a Size
            foreach (InputOutputFormatSize format in PaperSeriesAll)
            {
                // The tolerance is the user preference, reread for each format; unlike the
                // overload above, the size method must also be equal.
                double dMaxDeviation = _paramPreferences.PaperSizeMaxDeviation.Value;
                if (Math.Abs(dWidth - format.Width) < dMaxDeviation
                    && Math.Abs(dLength - format.Length) < dMaxDeviation
                    && (format.SizeMethod == sizeMethod))
                {
                    return format;
                }
            }

            return null;
        }
        /// <summary>
        /// The comparison is case-sensitive, unlike FindSizeFormat(name). Returns 0.0 when no name
        /// matches, which a caller cannot tell apart from a format whose width is 0.
        /// </summary>
        public double GetWidthFromProfileName(String profileName)
        {
            foreach (InputOutputFormatSize format in PaperSeriesAll)
            {
                if (format.Name.Equals(profileName))
                {
                    return format.Width;
                }
            }

            return 0.0D;
        }

        /// <summary>
        /// Uses the preference tolerance but ignores the size method, so it can return the name of
        /// a size with any method.
        /// </summary>
        public String FindSizeFormatName(double dWidth, double dLength)
        {
            InputOutputFormatSize format = FindSizeFormat(dWidth, dLength, _paramPreferences.PaperSizeMaxDeviation.Value);

            if (format == null)
                return null;

            return format.Name;
        }
        
        /// <summary>
        /// A size is valid when every dimension its method fixes is positive; a dimension the
        /// method leaves automatic may be zero. For example AUTOWIDTH with length 297 and width 0
        /// is valid.
        /// </summary>
        static private bool IsValid(InputOutputFormatSize format)
        {
            switch (format.SizeMethod)
            {
                case SIZEMETHOD.FIXEDSIZE:
                    return (format.Width > 0.0) && (format.Length > 0.0);
                case SIZEMETHOD.AUTOWIDTH:
                    return (format.Length > 0.0);
                case SIZEMETHOD.AUTOLENGTH:
                    return (format.Width > 0.0);
                case SIZEMETHOD.AUTOSIZE:
                    return true;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, String.Format(CultureInfo.InvariantCulture, "Invalid size method {0}.", format.SizeMethod));
                    return false;
            }
        }

        /// <summary>
        /// A fixed scale must be positive; an automatic scale is valid regardless of its Scale
        /// value.
        /// </summary>
        static private bool IsValid(InputOutputFormatScale format)
        {
            if (format.AutoScale)
                return true;
            return format.Scale > 0.0;
        }

        /// <summary>
        /// Scale is written as a percent. AutoScale ends up false only when the input method
        /// guarantees a positive value for every dimension the output method uses, so the computed
        /// ratio is reliable.
        /// </summary>
        public static bool RecalculateOutputScale(InputOutputFormatSize inputSize, InputOutputFormatSize outputSize, ref InputOutputFormatScale outputScale)
        {
            // Returns false without touching outputScale when either size is invalid; otherwise it
            // returns true.
            if (!IsValid(inputSize) || !IsValid(outputSize))
                return false;

            switch (outputSize.SizeMethod)
            {
                case SIZEMETHOD.FIXEDSIZE:
                    if ((inputSize.Length > 0.0) && (outputSize.Length > 0.0) && (inputSize.Width > 0.0) && (outputSize.Width > 0.0))
                    {
                        // The smaller ratio keeps the whole input inside the output. Input 100 ×
                        // 200, output 50 × 150: min(0.5, 0.75) × 100 gives 50.
                        outputScale.Scale = 100.0 * Math.Min(outputSize.Length / inputSize.Length, outputSize.Width / inputSize.Width);
                    }
                    else
                    {
                        outputScale.Scale = 0.0;
                    }
                    // Only a FIXEDSIZE input guarantees both width and length positive; every
                    // other input method makes the scale automatic.
                    switch (inputSize.SizeMethod)
                    {
                        case SIZEMETHOD.FIXEDSIZE:
                            outputScale.AutoScale = false;
                            break;
                        case SIZEMETHOD.AUTOWIDTH:
                        case SIZEMETHOD.AUTOLENGTH:
                        case SIZEMETHOD.AUTOSIZE:
                            outputScale.AutoScale = true;
                            break;
                        default:
                            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, String.Format(CultureInfo.InvariantCulture, "Invalid input size method {0}.", inputSize.SizeMethod));
                            break;
                    }
                    break;
                // Only the length ratio is used. Input length 297, output length 420: 420 / 297 ×
                // 100 is about 141.4.
                case SIZEMETHOD.AUTOWIDTH:
                    if ((inputSize.Length > 0.0) && (outputSize.Length > 0.0))
                    {
                        outputScale.Scale = outputSize.Length / inputSize.Length * 100.0;
                    }
                    else
                    {
                        outputScale.Scale = 0.0;
                    }
                    // FIXEDSIZE and AUTOWIDTH inputs are the ones whose validity guarantees a
                    // positive length.
                    switch (inputSize.SizeMethod)
                    {
                        case SIZEMETHOD.FIXEDSIZE:
                        case SIZEMETHOD.AUTOWIDTH:
                            outputScale.AutoScale = false;
                            break;
                        case SIZEMETHOD.AUTOLENGTH:
                        case SIZEMETHOD.AUTOSIZE:
                            outputScale.AutoScale = true;
                            break;
                        default:
                            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, String.Format(CultureInfo.InvariantCulture, "Invalid input size method {0}.", inputSize.SizeMethod));
                            break;
                    }
                    break;
                // Only the width ratio is used; FIXEDSIZE and AUTOLENGTH inputs are the ones whose
                // validity guarantees a positive width.
                case SIZEMETHOD.AUTOLENGTH:
                    if ((inputSize.Width > 0.0) && (outputSize.Width > 0.0))
                    {
                        outputScale.Scale = outputSize.Width / inputSize.Width * 100.0;
                    }
                    else
                    {
                        outputScale.Scale = 0.0;
                    }
                    switch (inputSize.SizeMethod)
                    {
                        case SIZEMETHOD.FIXEDSIZE:
                        case SIZEMETHOD.AUTOLENGTH:
                            outputScale.AutoScale = false;
                            break;
                        case SIZEMETHOD.AUTOWIDTH:
                        case SIZEMETHOD.AUTOSIZE:
                            outputScale.AutoScale = true;
                            break;
                        default:
                            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, String.Format(CultureInfo.InvariantCulture, "Invalid input size method {0}.", inputSize.SizeMethod));
                            break;
                    }
                    break;
                // An automatic output size leaves outputScale exactly as the caller passed it.
                case SIZEMETHOD.AUTOSIZE:
                    break;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, String.Format(CultureInfo.InvariantCulture, "Invalid output size method {0}.", outputSize.SizeMethod));
                    break;
            }
            return true;
        }

        /// <summary>
        /// The inverse of RecalculateOutputScale: each dimension is scaled by Scale / 100 and
        /// SizeMethod is copied from the input.
        /// </summary>
        public static bool RecalculateOutputSize(InputOutputFormatSize inputSize, InputOutputFormatScale outputScale, ref InputOutputFormatSize outputSize)
        {
            if (!IsValid(inputSize) || !IsValid(outputScale))
                return false;
            // With an automatic scale, outputSize is returned unchanged and the call still reports
            // success.
            if (outputScale.AutoScale)
                return true;
            // Input 210 × 297 at scale 50 gives 105 × 148.5; an input dimension that is 0, as in
            // an automatic one, stays 0.
            if ((inputSize.Length > 0.0) && (outputScale.Scale > 0))
            {
                outputSize.Length = inputSize.Length * outputScale.Scale / 100.0;
            }
            else
            {
                outputSize.Length = 0.0;
            }
            if ((inputSize.Width > 0.0) && (outputScale.Scale > 0.0))
            {
                outputSize.Width = inputSize.Width * outputScale.Scale / 100.0;
            }
            else
            {
                outputSize.Width = 0.0;
            }
            outputSize.SizeMethod = inputSize.SizeMethod;

            return true;
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised after any cache invalidation, so subscribers should re-read PaperSeriesAll or
        /// PaperSeriesNamesEnabled.
        /// </summary>
        public event EventHandler<EventArgs> NotifyPaperSeriesListUpdatedHandler;

        // And here's where you raise the event, i.e., invoke the delegate
        private void FireNotifyPaperSeriesListUpdatedHandler()
        {
            if (NotifyPaperSeriesListUpdatedHandler != null)
                NotifyPaperSeriesListUpdatedHandler(this, new EventArgs());
        }

        /// <summary>
        /// The visibility flags only filter names, so only the names cache is dropped; the loaded
        /// file lists stay valid.
        /// </summary>
        private void ShowPaperSeries_ParamChanged(object sender, ParamEventArgs param)
        {
            _paperSeriesNamesEnabled = null;
            FireNotifyPaperSeriesListUpdatedHandler();
        }

        #endregion
    }
}
