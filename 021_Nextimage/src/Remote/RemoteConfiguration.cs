/*
 * Holds the remote web address taken from the preferences and hands it to the helper server. The
 * constructor copies the access flag, IP address and port, refreshes the preferences' list of
 * available addresses and keeps it. WriteToRemoteConfigFile stores IP, port and current UI
 * language as JSON in hostingConfig.json.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Group;
using IxnoRel.Primitives;

namespace Nextimage.Remote
{
	public class RemoteConfiguration
	{
		public string SelectedIpAddress { get; set; }
		public List<string> IpAddressList { get; }
		private bool allowRemote;
		public bool AllowRemote
		{
			get
			{
				// True only when access is enabled and SelectedIpAddress parses as an IP address;
				// a null or malformed address reports false even with access enabled.
				if (!this.allowRemote)
				{
					return this.allowRemote;
				}
				return IPAddress.TryParse(this.SelectedIpAddress, out _);
			}
			set
			{
				this.allowRemote = value;
			}
		}
		public string RemoteControlWebUrl
		{
			get
			{
				return string.Format("http://{0}:{1}", this.SelectedIpAddress, this.PortNo);
			}
		}
		public int PortNo { get; set; } = 8080;
		public RemoteConfiguration(PreferencesSettings preferences)
		{
			this.AllowRemote = preferences.RemoteAccessAllowed.Value;
			this.SelectedIpAddress = preferences.RemoteIPAddress.Value;
			this.PortNo = preferences.RemotePortNo.Value;
			preferences.RefreshRemoteIPAddresses();
			this.IpAddressList = preferences.RemoteIPAddress.ValidEnums;
		}
		public void WriteToRemoteConfigFile()
		{
			string text = string.Concat(new string[]
			{
				"{'IPAddress':'",
				this.SelectedIpAddress,
				"',",
				string.Format("'Port':{0}", this.PortNo),
				",'Language':'",
				Thread.CurrentThread.CurrentUICulture.Name,
				"'}"
			}).Replace("'", "\"");
			File.WriteAllText(Path.Combine(LogicPaths.Remote, "hostingConfig.json"), text);
		}
	}
}
