namespace TELSALIA.Logic.IO.FileSystem.Browse {

    using TELSALIA.Logic.IO.FileSystem.PInvoke;

    /// <summary>
    /// Configures how file system will work
    /// </summary>
    public class BrowseSetup {

        /// <summary>
        /// Creates a new BrowseSetup
        /// </summary>
        public BrowseSetup() {
            // Every category is shown by default; hidden items follow the shell's own
            // show-all-objects setting.
            ShowNetworkDrives = true;
			ShowInternalDrives = true;
			ShowExternalDrives = true;
            ShowFiles = true;
            ShowHidden = ManagedShell32.ShowAllObjects;
            DriveNameMethod = DriveNameMethodType.Both;
            // An empty filter matches no extension, so with files shown no file passes until a
            // filter is set.
            ExtensionFilter = "";
        }

        /// <summary>
        /// Indicates if network drives will be shown
        /// </summary>
        public bool ShowNetworkDrives { get; set; }

        /// <summary>
        /// Indicates if internal drives will be shown
        /// </summary>
        public bool ShowInternalDrives { get; set; }
        
        /// <summary>
        /// Indicates if external drives will be shown
        /// </summary>
        public bool ShowExternalDrives { get; set; }

        /// <summary>
        /// Indicates if files will be shown
        /// </summary>
        public bool ShowFiles { get; set; }

        /// <summary>
        /// Indicates if hidden files will be shown
        /// </summary>
        public bool ShowHidden { get; set; }
        
        /// <summary>
        /// A semicolon SPACE delimited list of any extension that should be enabled to display
        /// </summary>
        public string ExtensionFilter { get; set; }

        /// <summary>
        /// Used to control how drives are displayed
        /// </summary>
        public DriveNameMethodType DriveNameMethod { get; set; }
        /// <summary>
        /// Both gives "Label (Letter)"; a drive without a label always falls back to the letter.
        /// </summary>
        public enum DriveNameMethodType {
            Letter,
            Label,
            Both
        }
    }
}
