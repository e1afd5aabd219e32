using System;
using System.Collections.Generic;
using System.IO;
using Galretia.BusinessEngine.Properties;
using Galretia.BusinessEngine.TaskEngineWrapper;
using System.Collections.ObjectModel;

namespace Galretia.BusinessEngine
{
    /// <summary>
    /// This class is a container for static functions related to input ICC
    /// </summary>
    public static class GalretiaColorManagementInputIcc
    {
        #region "Attributes"

        /// <summary>
        /// The path of the profile ICC that is dynamically added to the list of available profiles
        /// </summary>
        internal static string FileAttachedIcc
        {
            // Rebuilt on each read from the temp folder, so it follows any change to that folder.
            get { return Path.Combine(IxnoRelPaths.Temp, "FILE.ICC"); }
        }

        /// <summary>
        /// The string summarising the meaning of the "FileAttachedIcc" in the list of available ICCs
        /// </summary>
        internal static string FileAttachedIccString
        {
            get { return Resource.GalretiaColorManagementInputIcc_Embedded; }
        }

        /// <summary>
        /// The string summarising the fact that no ICC has been selected
        /// </summary>
        internal static string NoProfileSelected
        {
            get { return Resource.NoProfileSelected; }
        } 

        #endregion

        #region "Methods"

        /// <summary>
        /// Given the name of an ICC profile, it returns the corresponding path
        /// </summary>
        /// <param name="sName">name of the profile</param>
        /// <returns></returns>
        internal static string GetFileName(string sName)
        {
            // Display names map back to paths case-insensitively: the embedded-profile label gives
            // the temp file, the no-profile label gives an empty string, and any other name passes
            // through unchanged.
            if (sName.Equals(FileAttachedIccString, StringComparison.OrdinalIgnoreCase))
                return FileAttachedIcc;
            else
                if (sName.Equals(NoProfileSelected, StringComparison.OrdinalIgnoreCase))
                    return "";
            return sName;
        }

        /// <summary>
        /// It returns a collection of the ICCs installed and available for the specific engine
        /// </summary>
        /// <param name="engine">engine to be considered</param>
        /// <param name="fromFile">set to true for File operations</param>
        /// <returns></returns>
        static List<string> GetIccInstalledInputProfiles(TaskEngine engine, bool fromFile)
        {
            object oAvailableProfiles;
            object oUnused;
            if (fromFile)
            {
                // File mode and scan mode read different engine properties; an engine without the
                // property gives an empty list, not an error.
                if (engine.IsPropertySupported("TE_IccInstalledInputProfiles"))
                    engine.GetPropertySettings("TE_IccInstalledInputProfiles", out oAvailableProfiles, out oUnused);
                else
                    oAvailableProfiles = null;
            }
            else
            {
                if (engine.IsPropertySupported("galretiaScannerProp_propIccScannerProfiles"))
                    engine.GetPropertySettings("galretiaScannerProp_propIccScannerProfiles", out oAvailableProfiles, out oUnused);
                else
                    oAvailableProfiles = null;
            }

            if (oAvailableProfiles == null)
                return new List<string>();

            List<string> listAvailableProfiles = new List<string>();
            // The property value is assumed to be an object array of strings; any other shape
            // throws on the cast.
            foreach (string s in (object[])oAvailableProfiles)
            {
                listAvailableProfiles.Add(s);
            }
            return listAvailableProfiles;

        }

        /// <summary>
        /// It returns a collection containing the names of the profiles available for this engine
        /// </summary>
        /// <param name="engine">engine to be considered</param>
        /// <param name="fromFile">set to true for File operations</param>
        /// <returns></returns>
        public static ReadOnlyCollection<string> GetValidProfileNames(TaskEngine engine, bool fromFile, bool addEmpty)
        {
            List<string> profiles = GetIccInstalledInputProfiles(engine, fromFile);

            // The embedded entry appears only in file mode and only while the temp file exists,
            // placed first.
            if (fromFile && File.Exists(FileAttachedIcc))
                profiles.Insert(0, FileAttachedIccString);

            // Inserted after the embedded entry so "no profile" ends up at index 0 and the
            // embedded entry at index 1, e.g. [none, embedded, A, B].
            if (addEmpty)
                profiles.Insert(0, NoProfileSelected);

            // Read-only so callers cannot change the list; it is built afresh on each call.
            return new ReadOnlyCollection<string>(profiles); 
        }

        #endregion
    }
}
