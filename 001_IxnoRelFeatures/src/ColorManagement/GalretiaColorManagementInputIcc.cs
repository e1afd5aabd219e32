/*
 * Static helpers that give color-profile file locations and cache the list of installed input
 * profiles. IccAdobeRGB joins a module folder with a fixed file name, while IccSRGB returns only a
 * bare file name with no folder. CurrentEmbeddedIcc is null until UpdateEmbeddedIccGuid first
 * runs. Each later call discards the previous temporary file and assigns a new GUID-named .icm
 * path under the temp folder.
 */
using System;
using System.IO;

using IxnoRel.Features.Properties;
using IxnoRel.Primitives;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;

namespace IxnoRel.Features.ColorManagement {
    public static class GalretiaColorManagementInputIcc {
        #region AdobeRGB

        /// <summary>
        /// Returns the absolute path to the NextImage\AdobeRGB1998.icc file.
        /// </summary>
        public static string IccAdobeRGB {
            get{ return Path.Combine(VelnoTia.VelnoTiaModule.Nextimage.Path, "AdobeRGB1998.icc"); }
        }
        #endregion

        #region sRGB
        /// <summary>
        /// Returns the file name to the sRGB Color Space Profile.icm file.
        /// </summary>
        public static string IccSRGB { get { return "sRGB Color Space Profile.icm"; } }
        #endregion

        #region Scanner

#pragma warning disable S2223 // Non-constant static fields should not be visible
        /// <summary>
        /// Currently selected scanner profile.
        /// </summary>
        public static string CurrentEmbeddedIcc { get; private set; }
#pragma warning restore S2223 // Non-constant static fields should not be visible

        public static void UpdateEmbeddedIccGuid()
        {
            // Exceptions from removing the old file are swallowed, so a locked file never blocks
            // the new path. On the first call the path is null and File.Exists returns false.
            try
            {
                if (File.Exists(CurrentEmbeddedIcc))
                    File.Delete(CurrentEmbeddedIcc);
            }
            catch (Exception)
            {
                //ignore
            }
            CurrentEmbeddedIcc = Path.Combine(LogicPaths.Temp, System.Guid.NewGuid().ToString() + ".icm");
        }
        #endregion

        #region Profiles
        public static string NoProfileSelected { get { return Resource.Icc_NoProfileSelected; } }
#pragma warning disable S2223 // Non-constant static fields should not be visible
        private static EnumerationResult<string> installedInputIccProfiles;
#pragma warning restore S2223 // Non-constant static fields should not be visible

        public static EnumerationResult<string> GetInstalledInputIccProfiles(IBasePropertyInterface propertyInterface) {
            // The first caller's property interface fills the cache. Later calls ignore their
            // argument and get the same object back.
            return installedInputIccProfiles ?? (installedInputIccProfiles = propertyInterface.GetEnumeration<string>("TE_IccInstalledInputProfiles"));
        }

        public static System.Collections.Generic.List<string> GetInstalledInputIccProfilesLocalized(IBasePropertyInterface propertyInterface) {
            return GetInstalledInputIccProfiles(propertyInterface).Localized;
        }
        #endregion
    }
}
