/*
 * Reads network adapter data from WMI and changes an adapter's addressing through netsh.
 * NetworkAdapterConfiguration copies the properties of one Win32_NetworkAdapterConfiguration
 * instance into nullable properties. It prints them as a tab-separated row whose columns line up
 * with its GetHeader. NetworkAdapterSetting follows one Win32_NetworkAdapterSetting association to
 * its adapter and configuration objects, loads both in parallel and joins the two rows with a
 * "*****" cell. The Win32_ classes enumerate the WMI classes into lists, and Set turns an
 * interface index plus DHCP or static addresses into two netsh commands, IP first and DNS second,
 * logging each exit code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Text;
using GalretiaLog;

namespace TELSALIA.Logic.OS.Setup.Network
{
    /// <summary>
    /// Snapshot of one adapter configuration whose properties are written only by Load; nullable
    /// values and null arrays stand for properties the WMI instance leaves empty, and ToString
    /// prints both as empty cells.
    /// </summary>
    struct NetworkAdapterConfiguration
    {
        public bool? ArpAlwaysSourceRoute { get; private set; }
        public bool? ArpUseEtherSNAP { get; private set; }
        public string Caption { get; private set; }
        public string DatabasePath { get; private set; }
        public bool? DeadGWDetectEnabled { get; private set; }
        public string[] DefaultIPGateway { get; private set; }
        public byte? DefaultTOS { get; private set; }
        public byte? DefaultTTL { get; private set; }
        public string Description { get; private set; }
        public bool? DHCPEnabled { get; private set; }
        public string DHCPLeaseExpires { get; private set; }
        public string DHCPLeaseObtained { get; private set; }
        public string DHCPServer { get; private set; }
        public string DNSDomain { get; private set; }
        public string[] DNSDomainSuffixSearchOrder { get; private set; }
        public bool? DNSEnabledForWINSResolution { get; private set; }
        public string DNSHostName { get; private set; }
        public string[] DNSServerSearchOrder { get; private set; }
        public bool? DomainDNSRegistrationEnabled { get; private set; }
        public uint? ForwardBufferMemory { get; private set; }
        public bool? FullDNSRegistrationEnabled { get; private set; }
        public ushort[] GatewayCostMetric { get; private set; }
        public byte? IGMPLevel { get; private set; }
        public uint? Index { get; private set; }
        public uint? InterfaceIndex { get; private set; }
        public string[] IPAddress { get; private set; }
        public uint? IPConnectionMetric { get; private set; }
        public bool? IPEnabled { get; private set; }
        public bool? IPFilterSecurityEnabled { get; private set; }
        public bool? IPPortSecurityEnabled { get; private set; }
        public string[] IPSecPermitIPProtocols { get; private set; }
        public string[] IPSecPermitTCPPorts { get; private set; }
        public string[] IPSecPermitUDPPorts { get; private set; }
        public string[] IPSubnet { get; private set; }
        public bool? IPUseZeroBroadcast { get; private set; }
        public string IPXAddress { get; private set; }
        public bool? IPXEnabled { get; private set; }
        public uint[] IPXFrameType { get; private set; }
        public uint? IPXMediaType { get; private set; }
        public string[] IPXNetworkNumber { get; private set; }
        public string IPXVirtualNetNumber { get; private set; }
        public uint? KeepAliveInterval { get; private set; }
        public uint? KeepAliveTime { get; private set; }
        public string MACAddress { get; private set; }
        public uint? MTU { get; private set; }
        public uint? NumForwardPackets { get; private set; }
        public bool? PMTUBHDetectEnabled { get; private set; }
        public bool? PMTUDiscoveryEnabled { get; private set; }
        public string ServiceName { get; private set; }
        public string SettingID { get; private set; }
        public uint? TcpipNetbiosOptions { get; private set; }
        public uint? TcpMaxConnectRetransmissions { get; private set; }
        public uint? TcpMaxDataRetransmissions { get; private set; }
        public uint? TcpNumConnections { get; private set; }
        public bool? TcpUseRFC1122UrgentPointer { get; private set; }
        public ushort? TcpWindowSize { get; private set; }
        public bool? WINSEnableLMHostsLookup { get; private set; }
        public string WINSHostLookupFile { get; private set; }
        public string WINSPrimaryServer { get; private set; }
        public string WINSScopeID { get; private set; }
        public string WINSSecondaryServer { get; private set; }

        /// <summary>
        /// Chaining to this() zero-initialises every auto-property backing field, which a struct
        /// constructor must do before it may call an instance method such as Load.
        /// </summary>
        public NetworkAdapterConfiguration(ManagementObject mo): this()
        {
            Load(mo);
        }

        /// <summary>
        /// Each cast unboxes the raw WMI value: a null value yields null, but a value boxed as a
        /// different type than the cast throws InvalidCastException, so every property type here
        /// must match the type WMI reports. Asking for a property name the class lacks throws
        /// ManagementException.
        /// </summary>
        public void Load(ManagementObject mo)
        {
            this.ArpAlwaysSourceRoute = (bool?)mo["ArpAlwaysSourceRoute"];
            this.ArpUseEtherSNAP = (bool?)mo["ArpUseEtherSNAP"];
            this.Caption = (string)mo["Caption"];
            this.DatabasePath = (string)mo["DatabasePath"];
            this.DeadGWDetectEnabled = (bool?)mo["DeadGWDetectEnabled"];
            this.DefaultIPGateway = (string[])mo["DefaultIPGateway"];
            this.DefaultTOS = (byte?)mo["DefaultTOS"];
            this.DefaultTTL = (byte?)mo["DefaultTTL"];
            this.Description = (string)mo["Description"];
            this.DHCPEnabled = (bool?)mo["DHCPEnabled"];
            this.DHCPLeaseExpires = (string)mo["DHCPLeaseExpires"];
            this.DHCPLeaseObtained = (string)mo["DHCPLeaseObtained"];
            this.DHCPServer = (string)mo["DHCPServer"];
            this.DNSDomain = (string)mo["DNSDomain"];
            this.DNSDomainSuffixSearchOrder = (string[])mo["DNSDomainSuffixSearchOrder"];
            this.DNSEnabledForWINSResolution = (bool?)mo["DNSEnabledForWINSResolution"];
            this.DNSHostName = (string)mo["DNSHostName"];
            this.DNSServerSearchOrder = (string[])mo["DNSServerSearchOrder"];
            this.DomainDNSRegistrationEnabled = (bool?)mo["DomainDNSRegistrationEnabled"];
            this.ForwardBufferMemory = (uint?)mo["ForwardBufferMemory"];
            this.FullDNSRegistrationEnabled = (bool?)mo["FullDNSRegistrationEnabled"];
            this.GatewayCostMetric = (ushort[])mo["GatewayCostMetric"];
            this.IGMPLevel = (byte?)mo["IGMPLevel"];
            this.Index = (uint?)mo["Index"];
            this.InterfaceIndex = (uint?)mo["InterfaceIndex"];
            this.IPAddress = (string[])mo["IPAddress"];
            this.IPConnectionMetric = (uint?)mo["IPConnectionMetric"];
            this.IPEnabled = (bool?)mo["IPEnabled"];
            this.IPFilterSecurityEnabled = (bool?)mo["IPFilterSecurityEnabled"];
            this.IPPortSecurityEnabled = (bool?)mo["IPPortSecurityEnabled"];
            this.IPSecPermitIPProtocols = (string[])mo["IPSecPermitIPProtocols"];
            this.IPSecPermitTCPPorts = (string[])mo["IPSecPermitTCPPorts"];
            this.IPSecPermitUDPPorts = (string[])mo["IPSecPermitUDPPorts"];
            this.IPSubnet = (string[])mo["IPSubnet"];
            this.IPUseZeroBroadcast = (bool?)mo["IPUseZeroBroadcast"];
            this.IPXAddress = (string)mo["IPXAddress"];
            this.IPXEnabled = (bool?)mo["IPXEnabled"];
            this.IPXFrameType = (uint[])mo["IPXFrameType"];
            this.IPXMediaType = (uint?)mo["IPXMediaType"];
            this.IPXNetworkNumber = (string[])mo["IPXNetworkNumber"];
            this.IPXVirtualNetNumber = (string)mo["IPXVirtualNetNumber"];
            this.KeepAliveInterval = (uint?)mo["KeepAliveInterval"];
            this.KeepAliveTime = (uint?)mo["KeepAliveTime"];
            this.MACAddress = (string)mo["MACAddress"];
            this.MTU = (uint?)mo["MTU"];
            this.NumForwardPackets = (uint?)mo["NumForwardPackets"];
            this.PMTUBHDetectEnabled = (bool?)mo["PMTUBHDetectEnabled"];
            this.PMTUDiscoveryEnabled = (bool?)mo["PMTUDiscoveryEnabled"];
            this.ServiceName = (string)mo["ServiceName"];
            this.SettingID = (string)mo["SettingID"];
            this.TcpipNetbiosOptions = (uint?)mo["TcpipNetbiosOptions"];
            this.TcpMaxConnectRetransmissions = (uint?)mo["TcpMaxConnectRetransmissions"];
            this.TcpMaxDataRetransmissions = (uint?)mo["TcpMaxDataRetransmissions"];
            this.TcpNumConnections = (uint?)mo["TcpNumConnections"];
            this.TcpUseRFC1122UrgentPointer = (bool?)mo["TcpUseRFC1122UrgentPointer"];
            this.TcpWindowSize = (ushort?)mo["TcpWindowSize"];
            this.WINSEnableLMHostsLookup = (bool?)mo["WINSEnableLMHostsLookup"];
            this.WINSHostLookupFile = (string)mo["WINSHostLookupFile"];
            this.WINSPrimaryServer = (string)mo["WINSPrimaryServer"];
            this.WINSScopeID = (string)mo["WINSScopeID"];
            this.WINSSecondaryServer = (string)mo["WINSSecondaryServer"];
        }

        /// <summary>
        /// Column names in the exact order ToString writes values; adding or moving a property
        /// means changing Load, GetHeader and ToString together or header and rows drift apart.
        /// Every name, the last included, ends with a tab, so lines end with an empty trailing
        /// cell.
        /// </summary>
        public static string GetHeader()
        {
            StringBuilder s = new StringBuilder();
            s.Append("ArpAlwaysSourceRoute\t");
            s.Append("ArpUseEtherSNAP\t");
            s.Append("Caption\t");
            s.Append("DatabasePath\t");
            s.Append("DeadGWDetectEnabled\t");
            s.Append("DefaultIPGateway\t");
            s.Append("DefaultTOS\t");
            s.Append("DefaultTTL\t");
            s.Append("Description\t");
            s.Append("DHCPEnabled\t");
            s.Append("DHCPLeaseExpires\t");
            s.Append("DHCPLeaseObtained\t");
            s.Append("DHCPServer\t");
            s.Append("DNSDomain\t");
            s.Append("DNSDomainSuffixSearchOrder\t");
            s.Append("DNSEnabledForWINSResolution\t");
            s.Append("DNSHostName\t");
            s.Append("DNSServerSearchOrder\t");
            s.Append("DomainDNSRegistrationEnabled\t");
            s.Append("ForwardBufferMemory\t");
            s.Append("FullDNSRegistrationEnabled\t");
            s.Append("GatewayCostMetric\t");
            s.Append("IGMPLevel\t");
            s.Append("Index\t");
            s.Append("InterfaceIndex\t");
            s.Append("IPAddress\t");
            s.Append("IPConnectionMetric\t");
            s.Append("IPEnabled\t");
            s.Append("IPFilterSecurityEnabled\t");
            s.Append("IPPortSecurityEnabled\t");
            s.Append("IPSecPermitIPProtocols\t");
            s.Append("IPSecPermitTCPPorts\t");
            s.Append("IPSecPermitUDPPorts\t");
            s.Append("IPSubnet\t");
            s.Append("IPUseZeroBroadcast\t");
            s.Append("IPXAddress\t");
            s.Append("IPXEnabled\t");
            s.Append("IPXFrameType\t");
            s.Append("IPXMediaType\t");
            s.Append("IPXNetworkNumber\t");
            s.Append("IPXVirtualNetNumber\t");
            s.Append("KeepAliveInterval\t");
            s.Append("KeepAliveTime\t");
            s.Append("MACAddress\t");
            s.Append("MTU\t");
            s.Append("NumForwardPackets\t");
            s.Append("PMTUBHDetectEnabled\t");
            s.Append("PMTUDiscoveryEnabled\t");
            s.Append("ServiceName\t");
            s.Append("SettingID\t");
            s.Append("TcpipNetbiosOptions\t");
            s.Append("TcpMaxConnectRetransmissions\t");
            s.Append("TcpMaxDataRetransmissions\t");
            s.Append("TcpNumConnections\t");
            s.Append("TcpUseRFC1122UrgentPointer\t");
            s.Append("TcpWindowSize\t");
            s.Append("WINSEnableLMHostsLookup\t");
            s.Append("WINSHostLookupFile\t");
            s.Append("WINSPrimaryServer\t");
            s.Append("WINSScopeID\t");
            s.Append("WINSSecondaryServer\t");

            return s.ToString();
        }


        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append(this.ArpAlwaysSourceRoute + "\t");
            s.Append(this.ArpUseEtherSNAP+ "\t");
            s.Append(this.Caption+ "\t");
            s.Append(this.DatabasePath+ "\t");
            s.Append(this.DeadGWDetectEnabled + "\t");
            // Checked for null first because string.Join throws ArgumentNullException on a null
            // array.
            s.Append((this.DefaultIPGateway==null?"":string.Join(";",this.DefaultIPGateway)) + "\t");
            s.Append(this.DefaultTOS + "\t");
            s.Append(this.DefaultTTL + "\t");
            s.Append(this.Description + "\t");
            s.Append(this.DHCPEnabled + "\t");
            s.Append(this.DHCPLeaseExpires + "\t");
            s.Append(this.DHCPLeaseObtained + "\t");
            s.Append(this.DHCPServer + "\t");
            s.Append(this.DNSDomain + "\t");
            s.Append((this.DNSDomainSuffixSearchOrder == null ? "" : string.Join(";", this.DNSDomainSuffixSearchOrder)) + "\t");
            s.Append(this.DNSEnabledForWINSResolution + "\t");
            s.Append(this.DNSHostName + "\t");
            s.Append((this.DNSServerSearchOrder == null ? "" : string.Join(";", this.DNSServerSearchOrder)) + "\t");
            s.Append(this.DomainDNSRegistrationEnabled + "\t");
            s.Append(this.ForwardBufferMemory + "\t");
            s.Append(this.FullDNSRegistrationEnabled + "\t");
            s.Append((this.GatewayCostMetric == null ? "" : string.Join(";", this.GatewayCostMetric)) + "\t");
            s.Append(this.IGMPLevel + "\t");
            s.Append(this.Index + "\t");
            s.Append(this.InterfaceIndex + "\t");
            s.Append((this.IPAddress == null ? "" : string.Join(";", this.IPAddress)) + "\t");
            s.Append(this.IPConnectionMetric + "\t");
            s.Append(this.IPEnabled + "\t");
            s.Append(this.IPFilterSecurityEnabled + "\t");
            s.Append(this.IPPortSecurityEnabled + "\t");
            s.Append((this.IPSecPermitIPProtocols == null ? "" : string.Join(";", this.IPSecPermitIPProtocols)) + "\t");
            s.Append((this.IPSecPermitTCPPorts == null ? "" : string.Join(";", this.IPSecPermitTCPPorts)) + "\t");
            s.Append((this.IPSecPermitUDPPorts == null ? "" : string.Join(";", this.IPSecPermitUDPPorts)) + "\t");
            s.Append((this.IPSubnet == null ? "" : string.Join(";", this.IPSubnet)) + "\t");
            s.Append(this.IPUseZeroBroadcast + "\t");
            s.Append(this.IPXAddress + "\t");
            s.Append(this.IPXEnabled + "\t");
            s.Append((this.IPXFrameType == null ? "" : string.Join(";", this.IPXFrameType)) + "\t");
            s.Append(this.IPXMediaType + "\t");
            s.Append((this.IPXNetworkNumber == null ? "" : string.Join(";", this.IPXNetworkNumber)) + "\t");
            s.Append(this.IPXVirtualNetNumber + "\t");
            s.Append(this.KeepAliveInterval + "\t");
            s.Append(this.KeepAliveTime + "\t");
            s.Append(this.MACAddress + "\t");
            s.Append(this.MTU + "\t");
            s.Append(this.NumForwardPackets + "\t");
            s.Append(this.PMTUBHDetectEnabled + "\t");
            s.Append(this.PMTUDiscoveryEnabled + "\t");
            s.Append(this.ServiceName + "\t");
            s.Append(this.SettingID + "\t");
            s.Append(this.TcpipNetbiosOptions + "\t");
            s.Append(this.TcpMaxConnectRetransmissions + "\t");
            s.Append(this.TcpMaxDataRetransmissions + "\t");
            s.Append(this.TcpNumConnections + "\t");
            s.Append(this.TcpUseRFC1122UrgentPointer + "\t");
            s.Append(this.TcpWindowSize + "\t");
            s.Append(this.WINSEnableLMHostsLookup + "\t");
            s.Append(this.WINSHostLookupFile + "\t");
            s.Append(this.WINSPrimaryServer + "\t");
            s.Append(this.WINSScopeID + "\t");
            s.Append(this.WINSSecondaryServer + "\t");
            return s.ToString();
        }

    }

    class Win32_NetworkAdapterConfiguration
    {

        /// <summary>
        /// Builds one snapshot per WMI instance. AsParallel spreads the casts and copies over
        /// threads, and without AsOrdered PLINQ does not keep enumeration order, so list order can
        /// differ between calls.
        /// </summary>
        public static List<NetworkAdapterConfiguration> GetList()
        {
            // A bare class name resolves against the default WMI namespace, root\cimv2.
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            return mc.GetInstances().AsParallel().Cast<ManagementObject>()
               .Select(x => new NetworkAdapterConfiguration(x)).ToList();
        }

        /// <summary>
        /// With dhcp true the address arguments are not used.
        /// </summary>
        public static void Set(uint interfaceIndex, bool dhcp, string ipAddress, string subnetMask, string gateway, string dns)
        {
            ShellSet(interfaceIndex, dhcp, ipAddress, subnetMask, gateway, dns);
        }

        private static void ShellSet(uint interfaceIndex, bool dhcp, string ipAddress, string subnetMask, string gateway, string dns)
        {
            string ipSetCommand = "netsh interface ip set address name=" + interfaceIndex;
            string dnsSetCommand = "netsh interface ip set dns name=" + interfaceIndex;
            int exitCode;
            if (dhcp)
            {
                exitCode = CommandLine.Run(ipSetCommand + " dhcp");
                Log.WriteLine(Log.Level.finer, "Return: " + exitCode);
                exitCode = CommandLine.Run(dnsSetCommand + " dhcp");
                Log.WriteLine(Log.Level.finer, "Return: " + exitCode);
            }
            else
            {
                // Every address goes through SanitizeAddress before it is spliced into the command
                // text; the trailing 1 fills netsh's gateway-metric position. A null address
                // formats as an empty string, leaving its position blank.
                exitCode = CommandLine.Run(string.Format("{0} static {1} {2} {3} 1", ipSetCommand, SanitizeAddress(ipAddress), SanitizeAddress(subnetMask), SanitizeAddress(gateway)));
                Log.WriteLine(Log.Level.finer, "Return: " + exitCode);
                exitCode = CommandLine.Run(string.Format("{0} static {1}", dnsSetCommand, SanitizeAddress(dns)));
                Log.WriteLine(Log.Level.finer, "Return: " + exitCode);
            }
        }

        private static string SanitizeAddress(string value)
        {
            // Null passes through as null rather than becoming an empty string.
            if (value == null) return null;
            return new string(value.Where(c => Uri.IsHexDigit(c) || c == '.' || c == ':').ToArray());
        }

        /// <summary>
        /// Returns the raw WMI objects whose InterfaceIndex equals the given number; the null test
        /// comes first because unboxing a null InterfaceIndex to uint would throw.
        /// </summary>
        private static List<ManagementObject> GetInterfaces(uint interfaceIndex)
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            return mc.GetInstances().AsParallel().Cast<ManagementObject>()
                .Where(mo => mo["InterfaceIndex"] != null && (uint)mo["InterfaceIndex"] == interfaceIndex).ToList();
        }

    }
    /// <summary>
    /// Pairs an adapter with its configuration, as named by one Win32_NetworkAdapterSetting
    /// association instance.
    /// </summary>
    struct NetworkAdapterSetting
    {
        public NetworkAdapter Element { get; private set; }
        public NetworkAdapterConfiguration Setting { get; private set; }

        /// <summary>
        /// Element and Setting hold WMI object paths as strings; each is bound to a new
        /// ManagementObject and loaded on its own task. Parallel.Invoke returns only after both
        /// finish and rethrows their failures wrapped in an AggregateException.
        /// </summary>
        public NetworkAdapterSetting(ManagementObject mo):this()
        {
            // Lambdas in a struct constructor cannot capture this, so the loads work on locals.
            // The closures capture the variables themselves, so Load's changes to these struct
            // locals are visible after Parallel.Invoke and are then copied into the properties.
            var element = new NetworkAdapter();
            var setting = new NetworkAdapterConfiguration();
            Parallel.Invoke(
                () => element.Load(new ManagementObject((string)mo["Element"])),
                () => setting.Load(new ManagementObject((string)mo["Setting"]))
            );
            this.Element = element;
            this.Setting = setting;
        }

        /// <summary>
        /// Header and row both put a "*****" cell between the adapter columns and the configuration
        /// columns, so the two halves can be told apart in one tab-separated line.
        /// </summary>
        public static string GetHeader()
        {
            return NetworkAdapter.GetHeader() + "*****\t" 
            + NetworkAdapterConfiguration.GetHeader();
        }

        /// <summary>
        /// String concatenation calls each part's ToString: the adapter row, the separator cell,
        /// then the configuration row in GetHeader order.
        /// </summary>
        public override string ToString()
        {
            return Element + "*****\t" 
            + Setting;
        }
    }

    class Win32_NetworkAdapterSetting
    {

        /// <summary>
        /// One entry per association instance. Each constructor makes two more WMI fetches, and the
        /// outer AsParallel runs several at once, with the same unordered result as the
        /// configuration list.
        /// </summary>
        public static List<NetworkAdapterSetting> GetList()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterSetting");
            return mc.GetInstances().AsParallel().Cast<ManagementObject>()
               .Select(x => new NetworkAdapterSetting(x)).ToList();
        }

    }
}
