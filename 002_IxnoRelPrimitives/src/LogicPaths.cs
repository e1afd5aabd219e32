/*
 * Central registry of the program's folder paths. ProgramData, PredefinedPath, AdminPath and
 * UserPath are built on first read from the standard application-data folders plus the brand and
 * product names; predefined and admin sit under ProgramData. These three program-data folders are
 * created only when the process runs as administrator. The user folder, and the settings,
 * accounts, remote and cloud-queue folders, are created whenever they are set or derived to a
 * non-empty value. The static constructor creates six empty PathGroup instances, each holding its
 * own user, admin and predefined paths.
 */
using System;
using System.IO;
using VelnoTia;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;
using IxnoRel.Primitives.IO;

namespace IxnoRel.Primitives
{
    public static class LogicPaths
    {
        private static string programData;
        private static string predefinedPath;
        private static string adminPath;
        private static string userPath;
        /// <summary>
        /// Starts as the system temp path. Only assigning through Temp calls CleanFolder; this
        /// initial value is not passed to it.
        /// </summary>
        private static string temp = Path.GetTempPath();
        private static string programSettings;
        private static string accounts;
        /// <summary>
        /// Writing this public field directly skips the folder creation that the Remote setter
        /// performs.
        /// </summary>
        public  static string remote;
        private static string cloudQueue;

        // Paths
        static LogicPaths()
        {
            // Built with the parameterless constructor, so their paths stay null and no folders
            // exist until PathsSet is called on each group.
            PaperSeries = new PathGroup();
            PrinterProfiles = new PathGroup();
            ClcProfiles = new PathGroup();
            IccOutputProfiles = new PathGroup();
            PresetsRootPath = new PathGroup();
            EmailRecipients = new PathGroup();
        }

        public static string Executable { get; set; }

        public static string ProgramData
        {
            get
            {
                // Computed only on the first read. Once a value is assigned through the setter,
                // later reads return that value.
                if (programData == null)
                {
                    programData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), VelnoTiaModule.Nextimage.Brand, VelnoTiaModule.Nextimage.Product);
                    // Without administrator rights the path is returned, but the folder is not
                    // created here.
                    if (SystemOptions.IsAdministrator.Value)
                        FileUtility.CreateFolder(programData, true);
                }

                return programData;
            }

            set
            {
                programData = value;
                if (SystemOptions.IsAdministrator.Value)
                    FileUtility.CreateFolder(programData, true);
            }
        }

        public static string PredefinedPath
        {
            get
            {
                if (predefinedPath == null)
                {
                    // Built from ProgramData, so reading this first also triggers ProgramData's
                    // setup. Changing ProgramData after this has been read does not move this
                    // path.
                    predefinedPath = Path.Combine(ProgramData, "Predefined");
                    if (SystemOptions.IsAdministrator.Value)
                        FileUtility.CreateFolder(predefinedPath, true);
                }

                return predefinedPath;
            }
            set
            {
                predefinedPath = value;
                if (SystemOptions.IsAdministrator.Value)
                    FileUtility.CreateFolder(predefinedPath, true);
            }
        }

        public static string AdminPath
        {
            get
            {
                if (adminPath == null)
                {
                    // Derived the same way, but as the "Custom" subfolder of ProgramData.
                    adminPath = Path.Combine(ProgramData, "Custom");
                    if (SystemOptions.IsAdministrator.Value)
                        FileUtility.CreateFolder(adminPath, true);
                }

                return adminPath;
            }
            set
            {
                adminPath = value;
                if (SystemOptions.IsAdministrator.Value)
                    FileUtility.CreateFolder(adminPath, true);
            }
        }

        public static string UserPath
        {
            get
            {
                if (userPath == null)
                {
                    userPath = Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                            VelnoTiaModule.Nextimage.Brand,
                            VelnoTiaModule.Nextimage.Product);
                    // The user folder is created regardless of administrator rights, unlike the
                    // program-data folders.
                    FileUtility.CreateFolder(userPath, true);
                }

                return userPath;
            }
            set
            {
                userPath = value;
                FileUtility.CreateFolder(userPath, true);
            }
        }

        public static string Temp
        {
            get => temp;

            set
            {
                temp = value;
                // Each assignment calls FileUtility.CleanFolder on the newly set folder.
                FileUtility.CleanFolder(Temp);
            }
        }

        public static string ProgramSettings
        {
            // This has no default and stays null until it is set.
            get => programSettings;

            set
            {
                programSettings = value;
                if (!string.IsNullOrEmpty(programSettings))
                {
                    FileUtility.CreateFolder(programSettings, true);
                }
            }
        }

        /// <summary>
        /// Path.Combine throws ArgumentNullException if ProgramSettings has not been set yet.
        /// </summary>
        public static string ProgramSettingsFile => Path.Combine(ProgramSettings, "GalretiaEngine.xml");

        public static string Accounts
        {
            get => accounts;

            set
            {
                accounts = value;
                if (!string.IsNullOrEmpty(accounts))
                {
                    FileUtility.CreateFolder(accounts, true);
                }
            }
        }

        public static string Remote
        {
            get => remote;

            set
            {
                remote = value;
                if (!string.IsNullOrEmpty(remote))
                {
                    FileUtility.CreateFolder(remote, true);
                }
            }
        }

        /// <summary>
        /// Folder of the cloud upload queue (Queue.xml and the files waiting for upload).
        /// </summary>
        public static string CloudQueue
        {
            get => cloudQueue;

            set
            {
                cloudQueue = value;
                if (!string.IsNullOrEmpty(cloudQueue))
                {
                    FileUtility.CreateFolder(cloudQueue, true);
                }
            }
        }

        public static PathGroup PaperSeries { get; }

        public static PathGroup PrinterProfiles { get; }

        public static PathGroup ClcProfiles { get; }

        public static PathGroup IccOutputProfiles { get; }
        
        public static PathGroup PresetsRootPath { get; }

        public static PathGroup EmailRecipients { get; }
    }
}
