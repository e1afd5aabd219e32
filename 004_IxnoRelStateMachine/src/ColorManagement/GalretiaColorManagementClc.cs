using System;

using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.Settings;
using IxnoRel.StateMachine.XmlProfile;
using IxnoRel.TaskEngine.Interfaces;

using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;

using System.IO;

namespace IxnoRel.StateMachine.ColorManagement
{
    /// <summary>
    /// CLC profiles: each XML profile refers to a separate CLC or 3D LUT file through FilePath.
    /// </summary>
    public class GalretiaColorManagementClc : GalretiaColorManagementBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GalretiaColorManagementClc(IPrinterPropertyInterface printerSpecs, PrinterSettings printerSettings)
            :
            base(printerSpecs, printerSettings, LogicPaths.ClcProfiles)
        {
            m_profileType = ColorManagementProfileType.CLC;
        }

        #endregion

        #region Operational methods

        /// <summary>
        /// Gets the path to the CLC directory.
        /// </summary>
        internal string PathClcFile
        {
            get
            {
                // This follows the same admin/user split as DetermineSavePath.
                if (SystemOptions.IsAdministrator.Value)
                {
                    return PrinterPathCustomAdmin;
                }

                return PrinterPathCustomUser;
            }
        }

        /// <summary>
        /// Saves the CLC profile to file.
        /// </summary>
        /// <param name="profile">The CLC profile to save.</param>
        /// <param name="sSavePath">The resulting path to save the file.</param>
        /// <returns>If true, save is successfull. If false, save is unsuccessfull.</returns>
        protected override bool SaveProfile(XmlProfileColorManagement profile, string sSavePath)
        {
            // We have to move also file before saving the XML file to have the correct path in the XML profile
            string sSaveFileName = Path.GetFileNameWithoutExtension(sSavePath);
            string sOldProfileFileName = Path.GetFileNameWithoutExtension(profile.FilePath);
            // When the title changes, the referenced file is renamed to match, keeping its
            // extension, before the XML is written. Otherwise the saved XML would point to the old
            // name. The move stays in the file's current folder.
            if (!sSaveFileName.Equals(sOldProfileFileName, StringComparison.OrdinalIgnoreCase))
            {
                // If save profile name <> of old one
                // Will change the profile name
                // And must move also the CLC or 3dclut file
                FileInfo f = new FileInfo(profile.FilePath);
                string sNewFilePath = Path.Combine(f.DirectoryName, sSaveFileName + f.Extension);

                FileUtility.MoveFile(profile.FilePath, sNewFilePath, true);
                profile.FilePath = sNewFilePath;
            }

            // Save XML profile
            return base.SaveProfile(profile, sSavePath);
        }

        #endregion
    }
}
