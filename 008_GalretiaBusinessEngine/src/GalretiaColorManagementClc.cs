/*
 * Specializes the shared color-management base for CLC profiles. It hands the CLC profile folder
 * to the base constructor and tags the profile type. Before a save is passed on to the base, it
 * renames the profile's file on disk whenever the chosen name differs.
 */
using System;
using System.IO;

namespace Galretia.BusinessEngine
{
    public class GalretiaColorManagementClc : GalretiaColorManagementBase
    {
        public GalretiaColorManagementClc(GalretiaPrinterSpecs printerSpecs, ParamsDestination paramsDestination)
            : base(printerSpecs, paramsDestination, IxnoRelPaths.ClcProfiles)
        {
            m_profileType = XmlProfileColorManagement.eColorManagementProfileType.CLC;
        }

        internal string PathClcFile
        {
            // The profile location depends on whether the current settings mark the user as admin.
            get { return IxnoRelSettings.AdminUser ? PrinterPathCustomAdmin : PrinterPathCustomUser; }

        }
        protected override bool SaveProfile(XmlProfileColorManagement profile, string sSavePath)
        {
            string file = Path.GetFileNameWithoutExtension(sSavePath);
            string prevFile = Path.GetFileNameWithoutExtension(profile.FilePath);
            // Names are compared without extension or case. Saving "Sky.xml" over "sky.icc" moves
            // nothing, while "Sea" over "sky" moves the file to "Sea" with the old extension kept.
            if (!file.Equals(prevFile, StringComparison.OrdinalIgnoreCase))
            {
                FileInfo pathInfo = new FileInfo(profile.FilePath);
                string newPath = Path.Combine(pathInfo.DirectoryName, file + pathInfo.Extension);
                GalretiaFileUtility.MoveFile(profile.FilePath, newPath, true);
                profile.FilePath = newPath;
            }
            return base.SaveProfile(profile, sSavePath);
        }
    }
}
