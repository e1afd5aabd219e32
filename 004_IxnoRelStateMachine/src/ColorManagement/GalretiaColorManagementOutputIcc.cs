using System;
using System.Runtime.InteropServices;
using System.Text;

using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.Settings;
using IxnoRel.StateMachine.XmlProfile;
using IxnoRel.TaskEngine.Interfaces;

using TELSALIA.Logic.IO.FileSystem;

using System.IO;

namespace IxnoRel.StateMachine.ColorManagement
{
    /// <summary>
    /// ICC output profiles: each XML profile refers to an .icc file. The file is copied next to the
    /// XML on save.
    /// </summary>
    public class GalretiaColorManagementOutputIcc : GalretiaColorManagementBase
    {
        #region pinvoke methods

        /// <summary>
        /// This fills pBuffer with the system colour directory. On entry pdwSize gives the buffer
        /// size.
        /// </summary>
        [DllImport("Mscms.dll", CharSet = CharSet.Auto, BestFitMapping = false)]
        internal static extern bool GetColorDirectory(
         IntPtr pMachineName,
         StringBuilder pBuffer,
         ref uint pdwSize
         );

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GalretiaColorManagementOutputIcc(IPrinterPropertyInterface printerSpecs, PrinterSettings printerSettings)
            :
            base(printerSpecs, printerSettings, LogicPaths.IccOutputProfiles)
        {
            m_profileType = ColorManagementProfileType.ICC_OUPUT;
        }

        #endregion

        #region Operational methods

        /// <summary>
        /// Copies ICC and XML profiles to the destination folder. Uses the profile title as filename.
        /// </summary>
        /// <param name="profile">The profile to store.</param>
        /// <param name="savePath">The destination file and path name.</param>
        /// <returns>True, on success. False on failure.</returns>
        protected override bool SaveProfile(XmlProfileColorManagement profile, string savePath)
        {
            // We have to move also file before saving the XML file to have the correct path in the XML profile
            string saveFileName = Path.GetFileNameWithoutExtension(savePath);
            string oldProfileFileName = profile.FilePath;
            // A FilePath with no '\' is taken as a bare file name inside the system colour
            // directory.
            if (!oldProfileFileName.Contains("\\"))
            {
                // If the filepath doesn't contain a backslash, we assume that the icc file is belong to global Windows folder
                // C:\Windows\System32\spool\drivers\color\sRGB Color Space Profile.icm
                uint iBufferSize = 1024;
                StringBuilder sb = new StringBuilder((int)iBufferSize); // Initialize the string builder.
                // The return value is not checked. If the call fails, sb stays empty and the bare
                // file name is used as is; where Mscms.dll is absent the call fails the same way.
                try { GetColorDirectory(IntPtr.Zero, sb, ref iBufferSize); }
                catch (DllNotFoundException) { }
                oldProfileFileName = Path.Combine(sb.ToString(), oldProfileFileName);
            }

            // The ICC copy always gets the .icc extension and the same base name as the XML, in
            // the same folder.
            string newFilePath = Path.Combine(Path.GetDirectoryName(savePath), saveFileName + ".icc");

            // An existing target is overwritten. Exceptions from the copy are not caught here, so
            // a copy failure throws instead of returning false, and the cache is not reset.
            if (!string.Equals(Path.GetFullPath(oldProfileFileName), Path.GetFullPath(newFilePath), StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(oldProfileFileName, newFilePath, true);
            }
            profile.FilePath = newFilePath;

            return base.SaveProfile(profile, savePath);
        }

        #endregion
    }
}
