namespace TELSALIA.Logic.IO.FileSystem.Browse {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Management;

    /// <summary>
    /// File system representation of a local drive
    /// </summary>
    public class DriveNode : DirectoryNode {

        /// <summary>
        /// Creates a new DriveNode from a LocalNode object and a DriveInfo object
        /// </summary>
        internal DriveNode(LocalNode parent, DriveInfo driveInfo) : base(parent, new DirectoryInfo(driveInfo.Name)) {
            // DriveInfo must be set before SetName, which reads its label and name.
            this.DriveInfo = driveInfo;
            SetName();
        }

        /// <summary>
        /// Information about the drive
        /// </summary>
        public DriveInfo DriveInfo { get; private set; }

        /// <summary>
        /// Sets the Name property of this node based on the DriveNameMethod property
        /// </summary>
        private void SetName() {
            bool showLabel = false;
            bool showLetter = false;

            switch (Setup.DriveNameMethod) {
                case BrowseSetup.DriveNameMethodType.Label:
                    showLabel = true;
                    break;
                case BrowseSetup.DriveNameMethodType.Letter:
                    showLetter = true;
                    break;
                case BrowseSetup.DriveNameMethodType.Both:
                    showLetter = true;
                    showLabel = true;
                    break;
            }
            // A missing label forces the letter form so the name is never empty.
            if (showLabel && String.IsNullOrEmpty(this.DriveInfo.VolumeLabel)) {
                showLabel = false;
                showLetter = true;
            }

            if (showLabel) {
                if (showLetter) {
                    Name = String.Format("{0} ({1})", this.DriveInfo.VolumeLabel, this.DriveInfo.Name);
                } else {
                    Name = this.DriveInfo.VolumeLabel;
                }
            } else {
                Name = this.DriveInfo.Name;
            }
        }

        /// <summary>
        /// Determines if the drive should be displayed based a given setup
        /// </summary>
        public bool IsValidDrive(BrowseSetup setup) {
            // A null setup falls back to the setup inherited from the parent.
            return IsValidDrive(this.DriveInfo, setup ?? Setup);
        }

        /// <summary>
        /// Determines if a given DriveInfo should be presented to this user
        /// </summary>
        public static bool IsValidDrive(DriveInfo info, BrowseSetup setup) {
            // Drives that are not ready, such as an empty card reader, are never shown.
            if (!info.IsReady) {
                return false;
            }
            switch (info.DriveType) {
                case DriveType.Fixed:
                    if (IsExternalDrive(info)) {
                        return setup.ShowExternalDrives;
                    } else {
                        return setup.ShowInternalDrives;
                    }
                case DriveType.Network:
                    // Mapped network drives are grouped with internal drives, not with the network
                    // switch.
                    return setup.ShowInternalDrives;
                case DriveType.Removable:
                    return setup.ShowExternalDrives;
                default:
                    // CD-ROM, RAM and unknown drive types are always excluded.
                    return false;
            }
        }

        /// <summary>
        /// Determines if a given DriveInfo represents a removable drive
        /// </summary>
        public static bool IsRemovableDrive(DriveInfo info) {
            switch (info.DriveType) {
                case DriveType.Fixed:
                    return IsExternalDrive(info);
                case DriveType.Removable:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines if a given DriveInfo represents an external drive
        /// The first time this is called the results are stored in a dictionary for fast
        /// lookup for added performance
        /// This mechanism may need to be refreshed if hardware is added or removed...
        /// </summary>
        public static bool IsExternalDrive(DriveInfo info) {
            // Drives are keyed by lower-case letter, e.g. "E:\" becomes 'e'.
            char letter = info.Name.ToLower()[0];

            bool result;
            // Results are cached per letter for the process lifetime, including misses, so drives
            // added later keep their old answer.
            if (IsExternalDriveDictionary.TryGetValue(letter, out result)) {
                return result;
            }

            // Outside Windows there is no WMI to ask; the drive then counts as not external, as a
            // letter that WMI does not find.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) {
                IsExternalDriveDictionary[letter] = false;
                return false;
            }

            // WMI walks disk, then partition, then logical disk to find which physical disk holds
            // this letter.
            ManagementObjectCollection mbsList = new ManagementObjectSearcher("select DeviceID, MediaType,InterfaceType from Win32_DiskDrive").Get();
            foreach (ManagementObject mo in mbsList) {
                ManagementObjectCollection partitions = new ManagementObjectSearcher(
                    String.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} where AssocClass = Win32_DiskDriveToDiskPartition",
                    mo["DeviceID"])).Get();
                foreach (ManagementObject partition in partitions) {
                    if (partition != null) {
                        ManagementObjectCollection logicalDisks = new ManagementObjectSearcher(
                            String.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} where AssocClass= Win32_LogicalDiskToPartition",
                            partition["DeviceID"])).Get();
                        foreach (ManagementObject logDisk in logicalDisks) {
                            if (logDisk != null) {
                                ManagementObjectCollection.ManagementObjectEnumerator list = new ManagementObjectSearcher(
                                    String.Format("select DeviceID from Win32_LogicalDisk where Name='{0}'",
                                    logDisk["Name"])).Get().GetEnumerator();
                                list.MoveNext();
                                ManagementObject queryObj = (ManagementObject)list.Current;
                                if (letter == queryObj["DeviceID"].ToString().ToLower()[0]) {
                                    // A disk counts as external only when its WMI MediaType text
                                    // contains "external".
                                    result = mo["MediaType"].ToString().ToLower().Contains("external");
                                    IsExternalDriveDictionary[letter] = result;
                                    return result;
                                }
                            }
                        }
                    }
                }
            }

            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, letter + " not found");
            // Letters not found on any physical disk are cached as not external.
            IsExternalDriveDictionary[letter] = false;
            return false;
        }

        public static Dictionary<char, bool> IsExternalDriveDictionary = new Dictionary<char, bool>();
    }
}
