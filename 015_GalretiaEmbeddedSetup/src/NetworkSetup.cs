/*
 * Reads and changes the IPv4 setup of a machine's wired network adapters. GetAdapters turns each
 * matching adapter into an AdapterInfo, from WMI on Windows or from the runtime's network
 * interfaces elsewhere. Set and Swap write settings through Win32_NetworkAdapterConfiguration.
 * They then poll GetAdapters once a second until the live adapters match the wanted list or
 * Timeout milliseconds pass. Swap works on the first two adapters that GetAdapters returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GalretiaLog;
using TELSALIA.Logic.OS.Setup.Network;

namespace TELSALIA.Logic.OS.Setup
{
    public struct AdapterInfo
    {
        public string Caption;
        public bool IPEnabled;
        public uint InterfaceIndex;
        public string MACAddress;

        public string IPAddress;
        public string SubnetMask;
        public string Gateway;
        public string DNS;
        public bool DHCP;

        public bool NetEnabled;

        /// <summary>
        /// Null flags become false and a null interface index becomes 0xFFFFFFFF. Only the first
        /// entry of each address array is kept, so an adapter with two addresses reports just the
        /// first one listed. NetEnabled comes from Element, and the rest comes from Setting.
        /// </summary>
        internal AdapterInfo(NetworkAdapterSetting info)
            : this()
        {
            Caption = info.Setting.Caption;
            IPEnabled = info.Setting.IPEnabled ?? false;
            InterfaceIndex = info.Setting.InterfaceIndex ?? 0xFFFFFFFF;
            MACAddress = info.Setting.MACAddress;

            IPAddress = info.Setting.IPAddress == null ? "0.0.0.0" : info.Setting.IPAddress[0];
            SubnetMask = info.Setting.IPSubnet == null ? "0.0.0.0" : info.Setting.IPSubnet[0];
            Gateway = info.Setting.DefaultIPGateway == null ? "0.0.0.0" : info.Setting.DefaultIPGateway[0];
            DNS = info.Setting.DNSServerSearchOrder == null ? "0.0.0.0" : info.Setting.DNSServerSearchOrder[0];
            DHCP = info.Setting.DHCPEnabled ?? false;
            NetEnabled = info.Element.NetEnabled ?? false;
        }

        /// <summary>
        /// Interface index and DHCP flag must agree, and the four addresses are compared only for
        /// static setups. So two DHCP entries with the same index but different IP addresses count
        /// as identical, while static entries must match string for string.
        /// </summary>
        public bool Identical(AdapterInfo other)
        {
            if (this.InterfaceIndex != other.InterfaceIndex) return false;
            if (this.DHCP != other.DHCP) return false;

            if (!this.DHCP)
            {
                if (this.IPAddress != other.IPAddress) return false;
                if (this.SubnetMask != other.SubnetMask) return false;
                if (this.Gateway != other.Gateway) return false;
                if (this.DNS != other.DNS) return false;
            }

            return true;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append("Caption: " + this.Caption + "\t");

            sb.Append("InterfaceIndex: " + this.InterfaceIndex + "\t");

            sb.Append("MACAddress: " + this.MACAddress + "\t");

            sb.Append("IPEnabled: " + this.IPEnabled + "\t");

            sb.Append("DHCP: " + this.DHCP + "\t");
            sb.Append("IPAddress: " + this.IPAddress + "\t");
            sb.Append("SubnetMask: " + this.SubnetMask + "\t");
            sb.Append("Gateway: " + this.Gateway + "\t");
            sb.Append("DNS: " + this.DNS + "\t");

            return sb.ToString();
        }

        internal static AdapterInfo Default
        {
            get
            {
                return new AdapterInfo
                {
                    Caption = "",
                    InterfaceIndex = 0xFFFFFFFF,
                    MACAddress = "00:00:00:00:00:00",

                    IPEnabled = false,
                    DHCP = false,
                    IPAddress = "0.0.0.0",
                    SubnetMask = "0.0.0.0",
                    Gateway = "0.0.0.0",
                    DNS = "0.0.0.0",
                };
            }
        }

        public bool IsDirectNetwork
        {
            get
            {
                return this.DHCP && this.IPAddress != null && this.IPAddress.StartsWith("169.254.");
            }
        }
    }

    public class NetworkSetup
    {
        static NetworkSetup()
        {
            Timeout = 30000;
        }

        public static int Timeout { get; set; }

        public static List<AdapterInfo> GetAdapters()
        {
            // Outside Windows there is no WMI; the adapters then come from the network interfaces
            // that the runtime lists.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return GetAdaptersWithoutWmi();

            // Keeps only adapters whose Element reports the Ethernet type and whose name contains
            // neither virtual nor bluetooth.
            var adapterList =
                Win32_NetworkAdapterSetting.GetList().
                    Where(x => x.Element.IsEthernetAdapter && !x.Element.IsVirtualAdapter && !x.Element.IsBluetooth).
                    Select(x => new AdapterInfo(x));
            return adapterList.ToList();
        }

        private static List<AdapterInfo> GetAdaptersWithoutWmi()
        {
            // For each Ethernet interface, the first IPv4 unicast address, gateway and DNS server
            // are taken; anything missing keeps its value from AdapterInfo.Default.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                .Select(x =>
                {
                    var properties = x.GetIPProperties();
                    var address = properties.UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                    var gateway = properties.GatewayAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                    var dns = properties.DnsAddresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                    var ipv4 = properties.GetIPv4Properties();
                    var info = AdapterInfo.Default;
                    info.Caption = x.Description;
                    info.InterfaceIndex = ipv4 == null ? 0xFFFFFFFF : (uint)ipv4.Index;
                    // Each MAC byte becomes two upper-case hex digits, and the pairs are joined by
                    // colons, so bytes 0x0A and 0xFF give "0A:FF".
                    info.MACAddress = string.Join(":", x.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                    info.IPEnabled = address != null;
                    info.DHCP = ipv4 != null && ipv4.IsDhcpEnabled;
                    info.IPAddress = address == null ? "0.0.0.0" : address.Address.ToString();
                    info.SubnetMask = address == null ? "0.0.0.0" : address.IPv4Mask.ToString();
                    info.Gateway = gateway == null ? "0.0.0.0" : gateway.Address.ToString();
                    info.DNS = dns == null ? "0.0.0.0" : dns.ToString();
                    info.NetEnabled = x.OperationalStatus == OperationalStatus.Up;
                    return info;
                }).ToList();
        }

        /// <summary>
        /// Checks the level first, so no adapter query runs when the entry would be dropped. With
        /// logAll, every WMI adapter is written, virtual and Bluetooth ones included; otherwise the
        /// GetAdapters filter applies. The output is a single entry: a header line, then one
        /// tab-separated line per adapter.
        /// </summary>
        public static void LogAdapterSettings(Log.Level level, bool logAll = false)
        {
            if (!Log.IsLogLevelEnabled(level)) return;
            // Outside Windows there is no WMI: the adapters GetAdapters lists are written.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                Log.WriteLine(level, string.Join(Environment.NewLine, GetAdapters()));
                return;
            }

            var adapterList = Win32_NetworkAdapterSetting.GetList().Where(x => logAll || (x.Element.IsEthernetAdapter && !x.Element.IsVirtualAdapter && !x.Element.IsBluetooth)).ToList();
            var logMessage = new StringBuilder();
            logMessage.AppendLine(NetworkAdapterSetting.GetHeader());
            foreach (var adapterSettings in adapterList)
            {
                logMessage.AppendLine(adapterSettings.ToString());
            }

            Log.WriteLine(level, logMessage.ToString());
        }

        /// <summary>
        /// Blocks until the change shows or Timeout ends. The wanted list is the current list with
        /// the entry of the same interface index replaced by info. This is because WaitForIpUpdate
        /// needs every live adapter to match some wanted entry, and the untouched adapters then
        /// match their own current state.
        /// </summary>
        public static void Set(AdapterInfo info)
        {
            var others = GetAdapters();

            var infoIndex = others.FindIndex(x => x.InterfaceIndex == info.InterfaceIndex);
            others[infoIndex] = info;

            SetWithoutWait(info);
            WaitForIpUpdate(others);
        }

        private static void SetWithoutWait(AdapterInfo info)
        {
            Log.WriteLine(Log.Level.Debug, info.ToString());
            Win32_NetworkAdapterConfiguration.Set(
                info.InterfaceIndex,
                info.DHCP,
                info.IPAddress,
                info.SubnetMask,
                info.Gateway,
                info.DNS);
        }

        public static bool IsSwapRecommended
        {
            get
            {
                var adapters = GetAdapters();
                if (adapters.Count != 2) return false;
                if (adapters.Any(x => x.IsDirectNetwork)) return false;
                return adapters.Any(x => !x.DHCP);
            }
        }

        public static void Swap()
        {
            // The list is copied to an array because ref can reach a field of an array element but
            // not a field of a List element.
            var adapters = GetAdapters().ToArray();

            // Exchanging index and caption moves each adapter's DHCP flag and addresses onto the
            // other interface.
            Swap(ref adapters[0].InterfaceIndex, ref adapters[1].InterfaceIndex);
            Swap(ref adapters[0].Caption, ref adapters[1].Caption);

            // If adapters[0] uses DHCP, staticIndex is 0 and element 0 is written first, then
            // element 1; otherwise element 1 goes first, then element 0, one second apart.
            var staticIndex = (adapters[0].DHCP ? 0 : 1);

            SetWithoutWait(adapters[staticIndex == 0 ? 0 : 1]);
            Thread.Sleep(1000);
            SetWithoutWait(adapters[staticIndex == 0 ? 1 : 0]);

            WaitForIpUpdate(adapters);
        }

        private static void Swap<T>(ref T t1, ref T t2)
        {
            T temp = t1;
            t1 = t2;
            t2 = temp;
        }

        /// <summary>
        /// Each round sleeps a second, rereads the adapters, logs them at debug level and succeeds
        /// once every live adapter is Identical to some wanted entry; surplus wanted entries are
        /// not required. The time check comes before the sleep, so with a Timeout of 30000 a round
        /// that starts at 29999 ms still runs.
        /// </summary>
        private static bool WaitForIpUpdate(IList<AdapterInfo> wantedSetup)
        {
            var sw = new Stopwatch();
            sw.Start();

            while (sw.ElapsedMilliseconds < Timeout)
            {
                Thread.Sleep(1000);
                var newSetup = GetAdapters();
                if (Log.IsLogLevelEnabled(Log.Level.Debug))
                {
                    var logMessage = new StringBuilder();
                    foreach (var ai in newSetup)
                    {
                        logMessage.AppendLine(ai.ToString());
                    }

                    Log.WriteLine(Log.Level.Debug, logMessage.ToString());
                };
                if (newSetup.All(x => wantedSetup.Any(y => x.Identical(y))))
                {
                    Log.WriteLine(Log.Level.Debug, "Setup changed.");
                    return true;
                }
            }

            Log.WriteLine(Log.Level.Error, "Timeout.");

            return false;
        }
    }
}
