/*
 * Answers UDP discovery broadcasts so copy clients on the network can find this program. Start
 * creates one listener whose background task binds a UdpClient to a fixed port and handles one
 * datagram at a time until the shared cancellation source is cancelled; Stop cancels, waits for
 * the task and drops the instance. Only a message reading nextimage copy, ignoring case and
 * surrounding whitespace, is answered, and only while the scanner family allows remote control;
 * the reply names the machine, the scanner and the web URL.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IxnoRel.Settings.Item;
using CtxLog;
using Nextimage.ExtensionMethods;
using IxnoRel.StateMachine;

namespace Nextimage.Remote
{
	public class RemoteBroadcastListener
	{
		public struct Options
		{
			public int BroadcastPort { get; set; }
			public Func<RemoteType, List<string>> GetSupportedScanners;
			public string RemoteWebUrl { get; set; }
		}

		private struct Broadcast
		{
			public string Message { get; set; }
			public IPEndPoint IP { get; set; }
		}

		public enum RemoteType
		{
			Unsupported,
			Copy,
		}

		private static RemoteBroadcastListener instance;
		private static CancellationTokenSource cancelSource;

		private readonly Options options;
		private Task task;

		public RemoteBroadcastListener(Options options)
		{
			this.options = options;
		}

		public static void Start(string url)
		{
			cancelSource = new CancellationTokenSource();
			instance = new RemoteBroadcastListener(new Options
			{
				BroadcastPort = 58180,
				GetSupportedScanners = GetSupportedScanners,
				RemoteWebUrl = url,
			});
			instance.DoStart(cancelSource.Token);
		}

		public static void Stop()
		{
			if (instance == null)
				return;
			cancelSource.Cancel();
			instance.DoStop();
			instance = null;
		}

		private void DoStart(CancellationToken cancelToken)
		{
			this.task = Task.Run(() =>
			{
				using (var udp = new UdpClient(this.options.BroadcastPort))
				{
					while (!cancelToken.IsCancellationRequested)
					{
						try
						{
							// Wait blocks this pool thread until one broadcast is handled;
							// exceptions from a single broadcast are logged and the loop goes on
							// until cancellation is requested.
							this.HandleOneBroadcast(udp, cancelToken).Wait();
						}
						catch (Exception x)
						{
							Log.LogException(x);
						}
					}
				}
			}, cancelToken);
		}

		private void DoStop()
		{
			if (this.task == null)
				return;
			// Blocks until the listening task ends, which disposes the UdpClient and frees the
			// port before a later Start binds it again.
			this.task.Wait();
			this.task = null;
		}

		private async Task HandleOneBroadcast(UdpClient udp, CancellationToken cancelToken)
		{
			Broadcast broadcast = await this.ReceiveBroadcast(udp, cancelToken);

			Thread.Sleep(100);

			RemoteType remoteType = this.DetermineRemoteType(broadcast.Message);
			if (remoteType == RemoteType.Unsupported)
				return;

			var supportedScanners = this.options.GetSupportedScanners(remoteType);
			// No reply is sent when no scanner is offered, for example when the family does not
			// allow remote control.
			if (supportedScanners == null || supportedScanners.Count == 0)
				return;

			var message = this.MakeResponseMessage(supportedScanners);
			await this.SendAnswer(udp, broadcast.IP, message, cancelToken);
		}

		private async Task<Broadcast> ReceiveBroadcast(UdpClient udp, CancellationToken cancelToken)
		{
			var receiveResult = await udp.ReceiveAsync().WithCancellation(cancelToken);
			return new Broadcast
			{
				IP = receiveResult.RemoteEndPoint,
				Message = Encoding.ASCII.GetString(receiveResult.Buffer)
			};
		}

		private async Task SendAnswer(UdpClient udp, IPEndPoint ip, string message, CancellationToken cancelToken)
		{
			byte[] sendBuffer = Encoding.ASCII.GetBytes(message);
			await udp.SendAsync(sendBuffer, sendBuffer.Length, ip).WithCancellation(cancelToken);
		}

		private RemoteType DetermineRemoteType(string message)
		{
			if (message.ToLower().Trim() == "nextimage copy")
				return RemoteType.Copy;
			return RemoteType.Unsupported;
		}

		private string MakeResponseMessage(List<string> supportedScanners)
		{
			string machineName = Environment.MachineName;
			string joinedSupportedScanners = string.Join("; ", supportedScanners);
			string webUrl = this.options.RemoteWebUrl;
			// Fields are tab-separated and scanners joined by semicolon and space: machine PC1
			// with scanner S1 answers PC1, a tab, S1, a tab, then the web URL.
			return machineName + "\t" + joinedSupportedScanners + "\t" + webUrl;
		}

		private static List<string> GetSupportedScanners(RemoteType remoteType)
		{
			switch (remoteType)
			{
				case RemoteType.Copy:
					// Reads the live BusinessEngine instance on every broadcast, so the answer
					// follows scanner changes without restarting the listener.
					if (BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.Family.AllowRemoteControl)
						return new List<string>
						{
							BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value
						};
					break;
			}
			return new List<string>();
		}
	}
}
