using System.IO;
using IxnoRel.Primitives.IO;
using TELSALIA.Logic.IO.FileSystem;

namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Contains paths used by class library IxnoRel.StateMachine
    /// </summary>
    public static class IxnoRelPaths
    {
        private static string programSettings;
        private static string accounts;
        private static string cloudQueue;
        /// <summary>
        /// The path groups are created once and never replaced; callers fill or change their
        /// contents instead of assigning new groups.
        /// </summary>
        private static readonly PathGroup paperSeries = new PathGroup();
        private static readonly PathGroup printerProfiles = new PathGroup();
        private static readonly PathGroup clcProfiles = new PathGroup();
        private static readonly PathGroup iccOutputProfiles = new PathGroup();
        private static readonly PathGroup presetsRootPath = new PathGroup();
        private static readonly PathGroup emailRecipients = new PathGroup();

        /// <summary>
        /// Gets or sets path which is used to retrieve the executable.
        /// <para>Required by:</para>
        /// <para>ControlCenter</para>
        /// </summary>
        public static string Executable { get; set; }

        /// <summary>
        /// Gets or sets the path for the program settings.
        /// <para>Required by:</para>
        /// <para>ControlCenter</para>
        /// </summary>
        public static string ProgramSettings
        {
            get { return programSettings; }
            // Setting a non-empty path creates the folder at once; null or empty is stored without
            // touching the disk.
            set
            {
                programSettings = value;
                if (!string.IsNullOrEmpty(programSettings))
                {
                    FileUtility.CreateFolder(programSettings);
                }
            }
        }

        /// <summary>
        /// Gets the actual filename (including the path) for the program settings.
        /// </summary>
        public static string ProgramSettingsFile
        {
            get
            {
                // Path.Combine throws if ProgramSettings is still null, so ProgramSettings must be
                // set before this is read.
                return Path.Combine(ProgramSettings, "GalretiaEngine.xml");                
            }
        }
        /// <summary>
        /// Gets or sets the path for account files.
        /// <para>Required by:</para>
        /// <para>ControlCenter</para>
        /// <para>IxnoRel.StateMachine</para>
        /// </summary>
        public static string Accounts
        {
            get { return accounts; }
            // As with ProgramSettings, assigning a non-empty value creates the folder immediately.
            set
            {
                accounts = value;
                if (!string.IsNullOrEmpty(accounts))
                {
                    FileUtility.CreateFolder(accounts);
                }
            }
        }

        /// <summary>
        /// Gets or sets the path for the cloud queue.
        /// </summary>
        public static string CloudQueue
        {
            get { return cloudQueue; }
            // Null or empty is accepted and stored; only a non-empty value creates the folder.
            set
            {
                cloudQueue = value;
                if (!string.IsNullOrEmpty(cloudQueue))
                {
                    FileUtility.CreateFolder(cloudQueue);                    
                }
            }
        }

        /// <summary>
        /// Gets the path group for paper series.
        /// <para>Required by:</para>
        /// <para>IxnoRel.StateMachine</para>
        /// </summary>
        public static PathGroup PaperSeries
        {
            get { return paperSeries; }
        }

        /// <summary>
        /// Gets the path group for printer profiles.
        /// <para>Required by:</para>
        /// <para>ControlCenter</para>
        /// <para>IxnoRel.StateMachine</para>
        /// </summary>
        public static PathGroup PrinterProfiles
        {
            get { return printerProfiles; }
        }

        /// <summary>
        /// Gets the path group for clc profiles.
        /// <para>Required by:</para>
        /// <para>ControlCenter</para>
        /// <para>IxnoRel.StateMachine</para>
        /// </summary>
        public static PathGroup ClcProfiles
        {
            get { return clcProfiles; }
        }

        /// <summary>
        /// Gets the path group for icc output profiles.
        /// <para>Required by:</para>
        /// <para>ControlCenter</para>
        /// <para>IxnoRel.StateMachine</para>
        /// </summary>
        public static PathGroup IccOutputProfiles
        {
            get { return iccOutputProfiles; }
        }

        /// <summary>
        /// Gets the path group for presets like (colors for printer, copier, cleaning brush).
        /// <para>Required by:</para>
        /// <para>ControlCenter</para>
        /// <para>IxnoRel.StateMachine</para>
        /// </summary>
        public static PathGroup PresetsRootPath
        {
            get { return presetsRootPath; }
        }

        /// <summary>
        /// Gets the path for email recipients.
        /// </summary>
        public static PathGroup EmailRecipients
        {
            get { return emailRecipients; }
        }
    }
}
