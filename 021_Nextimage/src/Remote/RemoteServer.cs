/*
 * Runs the web remote helper as a separate process. Start looks for the helper executable under
 * RemoteServer beside the application, falling back to its .dll run through the dotnet host, and
 * StartProcess first stops any earlier copy. Stop kills every process with the helper's name plus
 * the process it started, and Warmup polls the web URL in the background until it answers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Threading.Tasks;
using System.Threading;
using CtxLog;

namespace Nextimage.Remote
{
	public static class RemoteServer
	{
		const string processName = "ScannerWebRemoteControl";

		public static bool IsRunning { get; private set; }

		public static void Start()
		{
			StartHelper();
			IsRunning = true;
		}

		private static void StartHelper()
		{
			string path = Path.Combine(Application.StartupPath, "RemoteServer");
			string filename = processName + ".exe";
			var file = Directory.EnumerateFiles(path, filename, SearchOption.AllDirectories).FirstOrDefault();
			// Built for .NET on another system, the helper is an assembly that the dotnet host runs.
			if (file == null)
				file = Directory.EnumerateFiles(path, processName + ".dll", SearchOption.AllDirectories).FirstOrDefault();
			StartProcess(file);
			IsRunning = true;
		}

		private static void StartProcess(string file)
		{
			Stop();
			bool hosted = file.EndsWith(".dll", StringComparison.OrdinalIgnoreCase);
			ProcessStartInfo startInfo = new ProcessStartInfo()
			{
				FileName = hosted ? "dotnet" : file,
				Arguments = hosted ? "\"" + file + "\"" : "",
				WorkingDirectory = Path.GetDirectoryName(file),
				CreateNoWindow = true,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			helper = Process.Start(startInfo);
		}

		/// <summary>
		/// The helper this class started; under the dotnet host it has the host's process name.
		/// </summary>
		private static Process helper;

		/// <summary>
		/// Killing by name reaches a helper left from an earlier run, while the stored handle
		/// covers a dotnet-hosted helper whose process name differs.
		/// </summary>
		public static void Stop()
		{
			var processes = Process.GetProcessesByName(processName);
			foreach (var process in processes)
			{
				try
				{
					process.Kill();
				}
				catch (Exception x)
				{
					Log.LogException(x);
				}
			}
			try
			{
				if (helper != null && !helper.HasExited)
					helper.Kill();
			}
			catch (Exception x)
			{
				Log.LogException(x);
			}
			helper = null;
			IsRunning = false;
		}

		public static void Warmup(string url)
		{
			// Retries once a second, with no limit, until one request gets a response; the task is
			// not awaited, so the caller returns at once.
			Task.Run(async () =>
			{
				while (true)
				{
					try
					{
						await (WebRequest.Create(url) as HttpWebRequest).GetResponseAsync();
					}
					catch
					{
						Thread.Sleep(TimeSpan.FromSeconds(1));
						continue;
					}
					break;
				}
			});
		}
	}
}
