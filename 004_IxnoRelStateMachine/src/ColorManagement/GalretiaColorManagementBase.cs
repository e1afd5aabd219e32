using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;

using IxnoRel.Primitives;
using IxnoRel.Primitives.IO;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.Settings;
using IxnoRel.StateMachine.XmlProfile;
using IxnoRel.TaskEngine.Interfaces;

using GalretiaLog;

namespace IxnoRel.StateMachine.ColorManagement
{
    /// <summary>
    /// Base for one kind of colour profile (set by m_profileType in the subclass). It keeps three
    /// lazily built lists per printer, predefined, admin and user, and empties them whenever the
    /// printer or the configured paths change.
    /// </summary>
    public abstract class GalretiaColorManagementBase
    {
        #region Enums

        /// <summary>
        /// Where a profile title is found, as seen by the current user. Worked out in
        /// GetProfileState.
        /// </summary>
        public enum ProfileStateType
        {
            NonExisting,
            Predefined,
            PredefinedAndUser,
            User
        }

        #endregion

        #region Non public Data

        /// <summary>
        /// Used for testing if color management must use the current printer.
        /// </summary>
        private readonly PrinterSettings printerSettings;

        // The interface to perform printer hardware specific operations.
        private readonly IPrinterPropertyInterface printerPropertyInterface;

        /// <summary>
        /// Represents the profiles of the selected profile type.
        /// </summary>
        protected ColorManagementProfileType m_profileType;

        /// <summary>
        /// Represents the current predefined profiles.
        /// </summary>
        private ReadOnlyCollection<XmlProfileColorManagement> _profilesPredefined;

        /// <summary>
        /// Represents the current custom made profiles for admin.
        /// </summary>
        private ReadOnlyCollection<XmlProfileColorManagement> _profilesCustomAdmin;

        /// <summary>
        /// Represents the current custom made profiles for user.
        /// </summary>
        private ReadOnlyCollection<XmlProfileColorManagement> _profilesCustomUser;

        /// <summary>
        /// Path references to use within the different color management modes.
        /// </summary>
        private readonly PathGroup _paths;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="printerSpecs">Interface to perform printer hardware specific operations.</param>
        /// <param name="printerSettings">Used to listen to printer modification</param>
        /// <param name="paths">The paths to configured directories</param>
        public GalretiaColorManagementBase(IPrinterPropertyInterface printerSpecs, PrinterSettings printerSettings,
            PathGroup paths)
        {
            printerPropertyInterface = printerSpecs;
            this.printerSettings = printerSettings;

            _paths = paths;

            // Both subscriptions live as long as the settings and path objects do. Each one
            // empties the cached lists so the next access reads the folders again.
            this.printerSettings.Printer.ParamChanged += PrinterName_ParamChanged;
            paths.PathsChanged += paths_PathsChanged;
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Current printer.
        /// </summary>
        private string PrinterName
        {
            get
            {
                return printerSettings.Printer.Value;
            }
        }

        /// <summary>
        /// Called when the printer name has been changed. Clears the cached profile lists.
        /// </summary>
        /// <param name="sender">the setting</param>
        /// <param name="a">the new value</param>
        private void PrinterName_ParamChanged(object sender, IxnoRel.Settings.Item.EventArgsSetting a)
        {
            // Setting the caches to null is enough: each list property rebuilds from disk on its
            // next access, using the new printer's folder.
            _profilesPredefined = null;
            _profilesCustomAdmin = null;
            _profilesCustomUser = null;

            OnProfileListChanged();
        }

        /// <summary>
        /// Gets profiles listed in the directory for profiles.
        /// </summary>
        private ReadOnlyCollection<XmlProfileColorManagement> ProfilesPredefined
        {
            get
            {
                // Null means the list is stale. A folder that is missing or empty gives an empty
                // collection, not null, so it is not read again until the next reset.
                if (_profilesPredefined == null)
                {
                    _profilesPredefined = GetProfiles(PrinterPathPredefined);
                }

                return _profilesPredefined;
            }
        }

        /// <summary>
        /// Gets custom made profiles for admin listed in the directory for admin profiles.
        /// </summary>
        private ReadOnlyCollection<XmlProfileColorManagement> ProfilesCustomAdmin
        {
            get
            {
                if (_profilesCustomAdmin == null)
                {
                    _profilesCustomAdmin = GetProfiles(PrinterPathCustomAdmin);
                }

                return _profilesCustomAdmin;
            }
        }

        /// <summary>
        /// Gets custom made profiles for user listed in the directory for user's profiles.
        /// </summary>
        private ReadOnlyCollection<XmlProfileColorManagement> ProfilesCustomUser
        {
            get
            {
                if (_profilesCustomUser == null)
                {
                    _profilesCustomUser = GetProfiles(PrinterPathCustomUser);
                }

                return _profilesCustomUser;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Gets the list of profiles within a directory.
        /// </summary>
        /// <param name="sPath">Directory used to search xml profiles.</param>
        /// <returns>List of profiles present in the directory.</returns>
        private ReadOnlyCollection<XmlProfileColorManagement> GetProfiles(string sPath)
        {
            // Reads every .xml file under sPath, subfolders included. It keeps only profiles whose
            // printer matches the current one (ignoring case) and whose type matches this
            // instance. A missing directory gives an empty list.
            var collection = new List<XmlProfileColorManagement>();

            if (Directory.Exists(sPath))
            {
                var dir = new DirectoryInfo(sPath);
                foreach (FileInfo file in dir.GetFiles("*.xml",
                    SearchOption.AllDirectories))
                {
                    if (IsProfile(file))
                    {
                        var profile = new XmlProfileColorManagement(file.FullName);
                        // m_profileType is set in the subclass constructor after the base
                        // constructor has run. The lists must therefore not be built before then,
                        // or nothing would match the type.
                        if (profile.Printer.Equals(PrinterName, StringComparison.OrdinalIgnoreCase) &&
                            (profile.Type == m_profileType))
                        {
                            collection.Add(profile);
                        }
                    }
                }
            }


            return new ReadOnlyCollection<XmlProfileColorManagement>(collection);
        }

        /// <summary>
        /// Gets one collection of all (overloaded) color management modes.
        /// All overloaded color management modes must first be added with a collection from these modes.
        /// </summary>
        /// <returns>The collection containing the color management modes.</returns>
        private ReadOnlyCollection<XmlProfileColorManagement> GetValidProfiles()
        {
            // Order sets precedence: user before admin before predefined. This matches the lookup
            // order in LoadProfile.
            var collection = new List<XmlProfileColorManagement>();

            collection.AddRange(ProfilesCustomUser);
            collection.AddRange(ProfilesCustomAdmin);
            collection.AddRange(ProfilesPredefined);

            return new ReadOnlyCollection<XmlProfileColorManagement>(collection);
        }

        /// <summary>
        /// Gets a list of valid color management modes.
        /// </summary>
        /// <returns>An array with the valid/available color management modes.</returns>
        public ReadOnlyCollection<string> GetValidProfileNames()
        {
            var collection = new List<string>();

            foreach (XmlProfileColorManagement p in GetValidProfiles())
            {
                // One title can exist in more than one layer. Only its first, highest-precedence
                // occurrence is listed. The title check here is case-sensitive.
                if (!collection.Contains(p.Title))
                {
                    collection.Add(p.Title);
                }
            }

            return new ReadOnlyCollection<string>(collection);
        }

        /// <summary>
        /// Forces all three lists to be read from disk again on next access, and tells listeners
        /// the list changed.
        /// </summary>
        internal void ResetList()
        {
            _profilesCustomAdmin = null;
            _profilesCustomUser = null;
            _profilesPredefined = null;

            OnProfileListChanged();
        }

        #endregion

        #region Private/Internal Methods

        /// <summary>
        /// Gets the directory path for user profile in the printer folder.
        /// </summary>
        internal string PrinterPathCustomUser
        {
            get
            {
                // For example, user root "U" and printer "P1" give "U\P1". GetProfiles searches
                // below this folder recursively.
                return Path.Combine(_paths.User, PrinterName2FolderStructure(PrinterName));
            }
        }

        /// <summary>
        /// Gets the directory path for admin profile in the printer folder.
        /// </summary>
        internal string PrinterPathCustomAdmin
        {
            get
            {
                return Path.Combine(_paths.Admin, PrinterName2FolderStructure(PrinterName));
            }
        }

        /// <summary>
        /// Gets the directory path for predefined profile in the printer folder.
        /// </summary>
        internal string PrinterPathPredefined
        {
            get
            {
                return Path.Combine(_paths.Predefined, PrinterName2FolderStructure(PrinterName));
            }
        }

        /// <summary>
        /// Replaces invalid file character or empty search path request with '_' character.
        /// </summary>
        /// <param name="printerName">The printer filename</param>
        /// <returns>
        /// The printer filename with search path invalid filename characters substituted with '_' character.
        /// </returns>
        public static string PrinterName2FolderStructure(string printerName)
        {
            // Only path-invalid characters are replaced. Separators such as '\' in the middle of
            // the name stay, so the name can give nested folders. Leading and trailing spaces and
            // slashes are then trimmed. A null printerName throws.
            string folder = printerName;
            var invalids = Path.GetInvalidPathChars();

            foreach (char invalid in invalids)
            {
                folder = folder.Replace(invalid, '_');
            }

            folder = folder.Trim(" /\\".ToCharArray());

            return folder;
        }

        /// <summary>
        /// Path changed
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The Event argument.</param>
        private void paths_PathsChanged(object sender, EventArgs e)
        {
            _profilesCustomUser = null;
            _profilesCustomAdmin = null;
            _profilesPredefined = null;
            OnProfileListChanged();
        }

        /// <summary>
        /// Get the state of profile in the current context.
        /// </summary>
        /// <param name="sProfile">Profile to analyze.</param>
        /// <returns>Returned profile State.</returns>
        public ProfileStateType GetProfileState(string sProfile)
        {
            // Each layer is checked with a case-sensitive title match.
            bool bUserExists = GetProfile(sProfile, ProfilesCustomUser) != null;
            bool bAdminExists = GetProfile(sProfile, ProfilesCustomAdmin) != null;
            bool bPredefinedExists = GetProfile(sProfile, ProfilesPredefined) != null;

            if (!bUserExists && !bAdminExists && !bPredefinedExists)
            {
                return ProfileStateType.NonExisting;
            }

            // Without a predefined profile the result is User, unless the caller is not an
            // administrator and an admin profile exists. That case falls through to the checks
            // below.
            if (!bPredefinedExists)
            {
                if (SystemOptions.IsAdministrator.Value || !bAdminExists)
                {
                    return ProfileStateType.User;
                }
            }

            // With no user profile, an administrator who has an admin copy gets PredefinedAndUser.
            // Everyone else gets Predefined. For a non-administrator, the admin layer counts as
            // predefined.
            if (!bUserExists)
            {
                if (!SystemOptions.IsAdministrator.Value || !bAdminExists)
                {
                    return ProfileStateType.Predefined;
                }
            }

            return ProfileStateType.PredefinedAndUser;
        }

        /// <summary>
        /// Determine if the file provided is really a profile.
        /// </summary>
        /// <param name="file">File to analyze.</param>
        /// <returns>True if is a valid profile, false otherwise.</returns>
        private static bool IsProfile(FileInfo file)
        {
            // GetFiles("*.xml") can also return extensions that only start with ".xml", so the
            // exact extension is checked again here.
            if (!file.Extension.Equals(".xml", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return XmlProfileColorManagement.IsProfile(file.FullName);
        }

        /// <summary>
        /// Will fill profile from file according to the Profile parameter.
        /// </summary>
        /// <param name="sProfile">Provide the name of the profile to load from file.</param>
        /// <returns>Will return a XmlProfileColorManagement.</returns>
        public XmlProfileColorManagement LoadProfile(string sProfile)
        {
            // The first match wins, so a user profile hides an admin one, and an admin profile
            // hides a predefined one with the same title.
            XmlProfileColorManagement profile =
                this.LoadProfile(sProfile, ProfilesCustomUser);
            if (profile == null)
            {
                profile =
                    this.LoadProfile(sProfile, ProfilesCustomAdmin);
            }

            if (profile == null)
            {
                profile = this.LoadProfile(sProfile, ProfilesPredefined);
            }

            return profile;
        }

        /// <summary>
        /// Will fill profile from file according to the Profile parameter.
        /// </summary>
        /// <param name="sProfile">Provide the name of the profile to load from file.</param>
        /// <param name="collection">Indicate which collection is used for loading.</param>
        /// <returns>XmlProfileColorManagement.</returns>
        private XmlProfileColorManagement LoadProfile(string sProfile, ReadOnlyCollection<XmlProfileColorManagement> collection)
        {
            XmlProfileColorManagement profile = this.GetProfile(sProfile, collection);
            if (profile == null)
            {
                return null;
            }

            // Translate profile title to the current ui language, and translate profile to the current printer system language, if it's possible.
            if (printerPropertyInterface.IsMediaNameSupported)
            {
                // A fresh instance is read from the file, so the cached instance keeps its
                // original title for later lookups.
                profile = new XmlProfileColorManagement(profile.FileName);
                profile.Title = printerPropertyInterface.MediaNameToLocalized(
                    profile.PrinterMediaId, profile.Title);
            }

            return profile;
        }

        /// <summary>
        /// Search a profile in a collection.
        /// </summary>
        /// <param name="sProfile">Profile to seek.</param>
        /// <param name="collection">Collection where the profile is search.</param>
        /// <returns>The profile found if any. null otherwise.</returns>
        private XmlProfileColorManagement GetProfile(string sProfile,
            ReadOnlyCollection<XmlProfileColorManagement> collection)
        {
            // Ordinal, case-sensitive match. DetermineFileName matches without regard to case, so
            // the two lookups can disagree on titles that differ only in case.
            return collection.Where(x => x.Title.Equals(sProfile)).FirstOrDefault();
        }

        /// <summary>
        /// Save profile to list of profiles for the printer currently set.
        /// </summary>
        /// <param name="profile">Profile to save.</param>
        /// <returns>
        /// if return true, save is successfull.
        /// if return false, save is unsuccessfull.
        /// </returns>
        public bool SaveProfile(XmlProfileColorManagement profile)
        {
            string sSavePath = DetermineSavePath(profile);
            if (sSavePath == null)
            {
                return false;
            }

            return SaveProfile(profile, sSavePath);
        }

        /// <summary>
        /// Calculate the path to a save location of a profile.
        /// </summary>
        /// <param name="profile">The profile to consider.</param>
        /// <returns>The calculated path.</returns>
        private string DetermineSavePath(XmlProfileColorManagement profile)
        {
            // The file name comes from the title, or from the media id where media names are
            // supported. A title that maps to no media id gives an empty name; that is logged
            // here, and null is returned so nothing is saved.
            string filename = profile.Title;

            // Storage paths don't support localized media names.
            if (printerPropertyInterface.IsMediaNameSupported)
            {
                // This also updates PrinterMediaId on the profile being saved, so the stored XML
                // carries the hardware media id.
                profile.PrinterMediaId = printerPropertyInterface.MediaNameFromLocalized(profile.Title);
                filename = profile.PrinterMediaId;
            }

            if (string.IsNullOrEmpty(filename))
            {
                Log.WriteLine(Log.Level.ERROR, "Empty filename.");
                Log.WriteLine(Log.Level.ERROR, "*** profile.Title=" + profile.Title);
                var valid = printerPropertyInterface.ValidMediaNames;
                Log.WriteLine(Log.Level.ERROR, "*** _printerSpecs.ValidMediaNamesLocalized=" + string.Join(";", valid.Localized));
                Log.WriteLine(Log.Level.ERROR, "*** _printerSpecs.ValidMediaNames=" + string.Join(";", valid.Hardcoded));
                return null;
            }

            // Characters that are not allowed in file names become '-'. For example, "Glossy/Matt"
            // gives "Glossy-Matt.xml".
            var invalids = Path.GetInvalidFileNameChars();
            foreach (char invalid in invalids)
            {
                filename = filename.Replace(invalid, '-');
            }

            string sSavePath;
            // Administrators save to the admin tree, all other users to the user tree. The folder
            // comes from profile.Printer, not from the current printer.
            if (SystemOptions.IsAdministrator.Value)
            {
                sSavePath = Path.Combine(_paths.Admin, PrinterName2FolderStructure(profile.Printer));
            }
            else
            {
                sSavePath = Path.Combine(_paths.User, PrinterName2FolderStructure(profile.Printer));
            }

            // The target folder is created before the path is returned, so the save does not fail
            // on a missing directory.
            FileUtility.CreateFolder(sSavePath, true);

            sSavePath = Path.Combine(sSavePath, filename + ".xml");

            return sSavePath;
        }

        /// <summary>
        /// Saves a profile in the correct folder.
        /// </summary>
        /// <param name="profile">The profile to save.</param>
        /// <param name="sSavePath">The location where to save.</param>
        /// <returns>if method returns true, save is successfull.if method returns false, save is unsuccessfull.</returns>
        protected virtual bool SaveProfile(XmlProfileColorManagement profile, string sSavePath)
        {
            // Any exception from Save is reported as false rather than thrown.
            try
            {
                profile.Save(sSavePath);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The finally block runs on success and on failure, so the cache of the layer that
                // was written to is always cleared and listeners are always told.
                if (SystemOptions.IsAdministrator.Value)
                {
                    _profilesCustomAdmin = null;
                }
                else
                {
                    _profilesCustomUser = null;
                }

                OnProfileListChanged();
            }

            return true;
        }

        /// <summary>
        /// Delete one profile from disk and internal lists.
        /// </summary>
        /// <param name="sProfile">Profile to delete.</param>
        /// <param name="bDeleteAttachedFiles">Indicate if we delete attached files.</param>
        /// <returns>If true, delete is successful (ie. the file is Deleted or internally deleted). If false, delete is unsuccessful.</returns>
        public bool DeleteProfile(string sProfile, bool bDeleteAttachedFiles)
        {
            // User profiles are tried first, for all callers. Only administrators fall back to the
            // admin layer. Predefined profiles are never deleted here.
            string filename = DetermineFileName(sProfile, ProfilesCustomUser);
            if (!string.IsNullOrEmpty(filename))
            {
                _profilesCustomUser = null;
            }
            else if (SystemOptions.IsAdministrator.Value)
            {
                filename = DetermineFileName(sProfile, ProfilesCustomAdmin);
                if (!string.IsNullOrEmpty(filename))
                {
                    _profilesCustomAdmin = null;
                }
                else
                {
                    return false;
                }
            }

            // A non-administrator with no matching user profile gets here with a null filename.
            // File.Exists(null) is false, so the result is false. Listeners are notified even
            // then.
            bool deleted = DeleteProfileHelper(filename, bDeleteAttachedFiles);

            OnProfileListChanged();

            return deleted;
        }

        /// <summary>
        /// Determine the file path for the matching profile in the collection
        /// </summary>
        /// <param name="sProfile">The profile name to look for.</param>
        /// <param name="collection">The collection to analyze.</param>
        /// <returns>The profile file path. Null if not found.</returns>
        private static string DetermineFileName(string sProfile, ReadOnlyCollection<XmlProfileColorManagement> collection)
        {
            foreach (XmlProfileColorManagement p in collection)
            {
                // This match ignores case, unlike GetProfile.
                if (sProfile.Equals(p.Title, StringComparison.OrdinalIgnoreCase))
                {
                    return p.FileName;
                }
            }

            return null;
        }

        /// <summary>
        /// Called to delete a profile on disk.
        /// </summary>
        /// <param name="sPath">Profile file name.</param>
        /// <param name="bDeleteReferedFile">Determine if we delete attached file.</param>
        /// <returns>True if successfull, false otherwise.</returns>
        private static bool DeleteProfileHelper(string sPath, bool bDeleteReferedFile)
        {
            // A missing file returns false, and no attached file is deleted.
            if (!File.Exists(sPath))
            {
                return false;
            }

            try
            {
                // The attached file is deleted before the XML that refers to it, because its path
                // is read from that XML.
                if (bDeleteReferedFile)
                {
                    // Delete external file(s) referred in the XML
                    DeleteReferedFile(sPath);
                }

                FileUtility.DeleteFile(sPath);

                return true;
            }
            catch (System.Exception e)
            {
                Log.WriteLine(Log.Level.WARNING, "GalretiaColorManagement.DeleteProfile: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Called to delete external XML file referred in the XML file
        /// </summary>
        /// <param name="sPath">Full path to the XML referrer file</param>
        private static void DeleteReferedFile(string sPath)
        {
            var profile = new XmlProfileColorManagement(sPath);
            // An attached file that does not exist is skipped without error.
            if (File.Exists(profile.FilePath))
            {
                FileUtility.DeleteFile(profile.FilePath);
            }
        }
        #endregion

        #region Notification
        public event EventHandler<EventArgs> evNotifyProfileListChanged;
        /// <summary>
        /// Raised after every change to the cached lists, including resets triggered by printer or
        /// path changes.
        /// </summary>
        private void OnProfileListChanged()
        {
            evNotifyProfileListChanged?.Invoke(this, new EventArgs());
        }
        #endregion
    }
}
