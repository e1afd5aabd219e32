/*
 * Takes a snapshot of each WMI Win32_NetworkAdapter instance as a NetworkAdapter struct.
 * Win32_NetworkAdapter.GetList asks WMI for every instance of the class and builds one struct per
 * instance, whose constructor passes the object to Load to copy each property. A snapshot does not
 * follow later changes on the machine, so current values need a fresh GetList. GetHeader and
 * ToString give matching tab-separated lines for logging, and the three Is properties classify an
 * adapter from its type ID and name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;

namespace TELSALIA.Logic.OS.Setup.Network
{
    /// <summary>
    /// As a struct, a NetworkAdapter is copied on assignment, so calling Load on a copy leaves the
    /// original unchanged.
    /// </summary>
    struct NetworkAdapter
    {
        public string AdapterType { get; private set; }
        /// <summary>
        /// Value-type properties are nullable because WMI can return null for a property the
        /// adapter does not report; string and array properties carry null the same way.
        /// </summary>
        public ushort? AdapterTypeID { get; private set; }
        public bool? AutoSense { get; private set; }
        public ushort? Availability { get; private set; }
        public string Caption { get; private set; }
        public uint? ConfigManagerErrorCode { get; private set; }
        public bool? ConfigManagerUserConfig { get; private set; }
        public string CreationClassName { get; private set; }
        public string Description { get; private set; }
        public string DeviceID { get; private set; }
        public bool? ErrorCleared { get; private set; }
        public string ErrorDescription { get; private set; }
        public string GUID { get; private set; }
        public uint? Index { get; private set; }
        public string InstallDate { get; private set; }
        public bool? Installed { get; private set; }
        public uint? InterfaceIndex { get; private set; }
        public uint? LastErrorCode { get; private set; }
        public string MACAddress { get; private set; }
        public string Manufacturer { get; private set; }
        public uint? MaxNumberControlled { get; private set; }
        public ulong? MaxSpeed { get; private set; }
        public string Name { get; private set; }
        public string NetConnectionID { get; private set; }
        public ushort? NetConnectionStatus { get; private set; }
        public bool? NetEnabled { get; private set; }
        public string[] NetworkAddresses { get; private set; }
        public string PermanentAddress { get; private set; }
        public bool? PhysicalAdapter { get; private set; }
        public string PNPDeviceID { get; private set; }
        public ushort[] PowerManagementCapabilities { get; private set; }
        public bool? PowerManagementSupported { get; private set; }
        public string ProductName { get; private set; }
        public string ServiceName { get; private set; }
        public ulong? Speed { get; private set; }
        public string Status { get; private set; }
        public ushort? StatusInfo { get; private set; }
        public string SystemCreationClassName { get; private set; }
        public string SystemName { get; private set; }
        public string TimeOfLastReset { get; private set; }

        /// <summary>
        /// Chaining to this() zeroes every auto-property's backing field first, because a struct
        /// constructor may not call an instance member such as Load until all fields are assigned.
        /// </summary>
        public NetworkAdapter(ManagementObject mo)
            : this()
        {
            this.Load(mo);
        }

        /// <summary>
        /// Each cast is an unboxing, so the CLR type must match the WMI type exactly, as ushort for
        /// uint16 and uint for uint32; a mismatch throws InvalidCastException, while a null value
        /// yields a null property. Datetime properties such as InstallDate stay as the string WMI
        /// delivers and are not parsed.
        /// </summary>
        public void Load(ManagementObject mo)
        {
            AdapterType = (string)mo["AdapterType"];
            AdapterTypeID = (ushort?)mo["AdapterTypeID"];
            AutoSense = (bool?)mo["AutoSense"];
            Availability = (ushort?)mo["Availability"];
            Caption = (string)mo["Caption"];
            ConfigManagerErrorCode = (uint?)mo["ConfigManagerErrorCode"];
            ConfigManagerUserConfig = (bool?)mo["ConfigManagerUserConfig"];
            CreationClassName = (string)mo["CreationClassName"];
            Description = (string)mo["Description"];
            DeviceID = (string)mo["DeviceID"];
            ErrorCleared = (bool?)mo["ErrorCleared"];
            ErrorDescription = (string)mo["ErrorDescription"];
            GUID = (string)mo["GUID"];
            Index = (uint?)mo["Index"];
            InstallDate = (string)mo["InstallDate"];
            Installed = (bool?)mo["Installed"];
            InterfaceIndex = (uint?)mo["InterfaceIndex"];
            LastErrorCode = (uint?)mo["LastErrorCode"];
            MACAddress = (string)mo["MACAddress"];
            Manufacturer = (string)mo["Manufacturer"];
            MaxNumberControlled = (uint?)mo["MaxNumberControlled"];
            MaxSpeed = (ulong?)mo["MaxSpeed"];
            Name = (string)mo["Name"];
            NetConnectionID = (string)mo["NetConnectionID"];
            NetConnectionStatus = (ushort?)mo["NetConnectionStatus"];
            NetEnabled = (bool?)mo["NetEnabled"];
            NetworkAddresses = (string[])mo["NetworkAddresses"];
            PermanentAddress = (string)mo["PermanentAddress"];
            PhysicalAdapter = (bool?)mo["PhysicalAdapter"];
            PNPDeviceID = (string)mo["PNPDeviceID"];
            PowerManagementCapabilities = (ushort[])mo["PowerManagementCapabilities"];
            PowerManagementSupported = (bool?)mo["PowerManagementSupported"];
            ProductName = (string)mo["ProductName"];
            ServiceName = (string)mo["ServiceName"];
            Speed = (ulong?)mo["Speed"];
            Status = (string)mo["Status"];
            StatusInfo = (ushort?)mo["StatusInfo"];
            SystemCreationClassName = (string)mo["SystemCreationClassName"];
            SystemName = (string)mo["SystemName"];
            TimeOfLastReset = (string)mo["TimeOfLastReset"];
        }

        /// <summary>
        /// Column names follow the same order as the values in ToString, so a header line and any
        /// number of adapter lines form one tab-separated table of 40 columns; every name, the last
        /// included, is followed by a tab.
        /// </summary>
        public static string GetHeader()
        {
            var sb = new StringBuilder();

          sb.Append("AdapterType\t");
          sb.Append("AdapterTypeID\t");
          sb.Append("AutoSense\t");
          sb.Append("Availability\t");
          sb.Append("Caption\t");
          sb.Append("ConfigManagerErrorCode\t");
          sb.Append("ConfigManagerUserConfig\t");
          sb.Append("CreationClassName\t");
          sb.Append("Description\t");
          sb.Append("DeviceID\t");
          sb.Append("ErrorCleared\t");
          sb.Append("ErrorDescription\t");
          sb.Append("GUID\t");
          sb.Append("Index\t");
          sb.Append("InstallDate\t");
          sb.Append("Installed\t");
          sb.Append("InterfaceIndex\t");
          sb.Append("LastErrorCode\t");
          sb.Append("MACAddress\t");
          sb.Append("Manufacturer\t");
          sb.Append("MaxNumberControlled\t");
          sb.Append("MaxSpeed\t");
          sb.Append("Name\t");
          sb.Append("NetConnectionID\t");
          sb.Append("NetConnectionStatus\t");
          sb.Append("NetEnabled\t");
          sb.Append("NetworkAddresses\t");
          sb.Append("PermanentAddress\t");
          sb.Append("PhysicalAdapter\t");
          sb.Append("PNPDeviceID\t");
          sb.Append("PowerManagementCapabilities\t");
          sb.Append("PowerManagementSupported\t");
          sb.Append("ProductName\t");
          sb.Append("ServiceName\t");
          sb.Append("Speed\t");
          sb.Append("Status\t");
          sb.Append("StatusInfo\t");
          sb.Append("SystemCreationClassName\t");
          sb.Append("SystemName\t");
          sb.Append("TimeOfLastReset\t");
          return sb.ToString();
        }

        /// <summary>
        /// Concatenation turns a null string or an empty nullable into an empty cell and a bool
        /// into True or False, so a missing value still keeps its column.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append(AdapterType + "\t");
            sb.Append(AdapterTypeID + "\t");
            sb.Append(AutoSense + "\t");
            sb.Append(Availability + "\t");
            sb.Append(Caption + "\t");
            sb.Append(ConfigManagerErrorCode + "\t");
            sb.Append(ConfigManagerUserConfig + "\t");
            sb.Append(CreationClassName + "\t");
            sb.Append(Description + "\t");
            sb.Append(DeviceID + "\t");
            sb.Append(ErrorCleared + "\t");
            sb.Append(ErrorDescription + "\t");
            sb.Append(GUID + "\t");
            sb.Append(Index + "\t");
            sb.Append(InstallDate + "\t");
            sb.Append(Installed + "\t");
            sb.Append(InterfaceIndex + "\t");
            sb.Append(LastErrorCode + "\t");
            sb.Append(MACAddress + "\t");
            sb.Append(Manufacturer + "\t");
            sb.Append(MaxNumberControlled + "\t");
            sb.Append(MaxSpeed + "\t");
            sb.Append(Name + "\t");
            sb.Append(NetConnectionID + "\t");
            sb.Append(NetConnectionStatus + "\t");
            sb.Append(NetEnabled + "\t");
            // An array would print as its type name, so its entries are joined with semicolons:
            // addresses "a" and "b" give "a;b", and null gives an empty cell.
            sb.Append((this.NetworkAddresses == null ? "" : string.Join(";", NetworkAddresses)) + "\t");
            sb.Append(PermanentAddress + "\t");
            sb.Append(PhysicalAdapter + "\t");
            sb.Append(PNPDeviceID + "\t");
            // The numeric capability codes get the same treatment, so values 3 and 4 give "3;4".
            sb.Append((this.PowerManagementCapabilities == null ? "" : string.Join(";", PowerManagementCapabilities)) + "\t");
            sb.Append(PowerManagementSupported + "\t");
            sb.Append(ProductName + "\t");
            sb.Append(ServiceName + "\t");
            sb.Append(Speed + "\t");
            sb.Append(Status + "\t");
            sb.Append(StatusInfo + "\t");
            sb.Append(SystemCreationClassName + "\t");
            sb.Append(SystemName + "\t");
            // The row also ends in a tab, which matches the header.
            sb.Append(TimeOfLastReset + "\t");
            return sb.ToString();
        }

        /// <summary>
        /// Returns true if the adapter type is Ethernet 802.3.
        /// </summary>
        public bool IsEthernetAdapter
        {
            // A missing AdapterTypeID counts as not Ethernet rather than throwing, so only an ID
            // of exactly 0 gives true.
            get
            {
                return this.AdapterTypeID == null ? false : AdapterTypeID.Value == 0;
            }
        }

        /// <summary>
        /// Name is lowered before the search, so "virtual" matches anywhere in it regardless of
        /// case; a Name such as "My VIRTUAL Port" gives true.
        /// </summary>
        public bool IsVirtualAdapter
        {
            get
            {
                return this.Name.ToLower().Contains("virtual");
            }
        }

        /// <summary>
        /// Uses the same case-insensitive substring test as IsVirtualAdapter, applied to
        /// "bluetooth".
        /// </summary>
        public bool IsBluetooth
        {
            get
            {
                return this.Name.ToLower().Contains("bluetooth");
            }
        }
    }

    class Win32_NetworkAdapter
    {
        /// <summary>
        /// GetInstances enumerates every instance of the class, and AsParallel spreads the
        /// per-instance Load over several threads. The query has no AsOrdered, so the list order
        /// can differ from WMI's own order and from one call to the next. ToList runs the whole
        /// query before returning, so every property has been read by then.
        /// </summary>
        public static List<NetworkAdapter> GetList()
        {
            var searcher = new ManagementClass("Win32_NetworkAdapter");

            return
                (from ManagementObject x in searcher.GetInstances().AsParallel()
                 select new NetworkAdapter(x)).ToList();
        }

    }
}
