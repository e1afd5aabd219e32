namespace TELSALIA.Logic.IO.Cloud.BelmetorCloud
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Diagnostics;

	using GalretiaLog;

	/// <summary>
	/// A structure that holds the entries of a result file.
	/// </summary>
	public struct OneOutputEntry
	{
		/// <summary>
		/// Gets or sets the name of this entry.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the ID of this entry.
		/// </summary>
		public int Id      { get; set; }
	}

	/// <summary>
	/// This is a static class that allows you to call functions
	/// of the One-LINK for Desktops command line executable.
	/// </summary>
	public static class Command
	{
		/// <summary>
		/// Gets and sets the location of the command line executable
		/// of One-LINK for Desktops.
		/// </summary>
		public static string OneExe
		{
			// Implementation of properties
			get; set;
		}

		/// <summary>
		/// Gets and sets the location of the optional log file.
		/// </summary>
		public static string LogFile
		{
			// Implementation of properties
			get; set;
		}

		/// <summary>
		/// This is the timeout in milliseconds for running the command line
		/// executable (login waits without a timeout).
		/// </summary>
		private const int timeout = 600 * 1000;

		/// <summary>
		/// Uploads a given file into cloud storage.
		/// </summary>
		/// 
		/// <param name="destination">
		/// Location on the cloud. Can be: OneDestinationType.Dropbox, OneDestinationType.GoogleDrive,
		/// OneDestinationType.MicrosoftOneDrive, OneDestinationType.Box or OneDestinationType.AutodeskPlm360.
		/// </param>
		/// 
		/// <param name="filename">
		/// File to be uploaded.
		/// </param>
		/// 
		/// <param name="tenant">
		/// Tenant in an Autodesk PLM 360 environment
		/// </param>
		/// 
		/// <param name="workspace">
		/// Autodesk PLM 360 workspace
		/// </param>
		/// 
		/// <param name="item">
		/// Autodesk PLM 360 item
		/// </param>
		/// 
		/// <returns>
		/// Returns ResultType.Success when successful. A negative value when the
		/// process could not be run, other values when an error has occurred.
		/// </returns>
		/// 
		/// <remarks>
		/// This function will upload a given file into a cloud storage. A OAUTH 2.0
		/// connection has to be established first. This is done using the
		/// Login(IntPtr handle, OneDestinationType destination, string tenant) function.
		/// </remarks>
		public static ResultType Upload(OneDestinationType destination,
						    string filename,
						    string tenant,
						    int    workspace,
						    int    item)
		{
			// The PLM tenant, workspace and item are passed only for AutodeskPlm360; for other
			// destinations they stay null and are left off the command line.
			var options = new OneOptions {
				Function = OneFunctionType.Upload,
				Type     = destination,
				UploadFile = filename,
				PlmTenant = destination == OneDestinationType.AutodeskPlm360 ? tenant : null,
				Upload2PlmWorkspace = (destination == OneDestinationType.AutodeskPlm360) ? (int?)workspace : null,
				UploadToPlmItem = (destination == OneDestinationType.AutodeskPlm360) ? (int?)item : null,
				LogFile = LogFile };

			// A zero handle selects the console path, which is bounded by the ten-minute timeout.
			return RunProcessAndWait(IntPtr.Zero, options, timeout);
		}

		/// <summary>
		/// Checks if the connection with a given destination is still available.
		/// </summary>
		/// 
		/// <param name="destination">
		/// Location on the cloud. Can be: OneDestinationType.Dropbox, OneDestinationType.GoogleDrive,
		/// OneDestinationType.MicrosoftOneDrive, OneDestinationType.Box or OneDestinationType.AutodeskPlm360.
		/// </param>
		/// 
		/// <param name="tenant">
		/// Tenant in an Autodesk PLM 360 environment.
		/// </param>
		/// 
		/// <returns>
		/// Returns ResultType.Success when login is successful. For other return values, see the defined
		/// constants. You might have to perform a login in those cases.
		/// </returns>
		public static ResultType CheckLogin(OneDestinationType destination,
						    string tenant)
		{
			var options = new OneOptions {
				Function = OneFunctionType.CheckLogin,
				Type     = destination,
				PlmTenant = destination == OneDestinationType.AutodeskPlm360 ? tenant : null,
				LogFile = LogFile };

			return RunProcessAndWait(IntPtr.Zero, options, timeout);
		}

		/// <summary>
		/// Logs into a given destination so you can upload files.
		/// </summary>
		/// 
		/// <param name="handle">
		/// Window handle, so we can bring our own window back in front
		/// after creating the pop-up window from the One-LINK for Desktops
		/// process.
		/// </param>
		/// 
		/// <param name="destination">
		/// Location on the cloud. Can be: OneDestinationType.Dropbox, OneDestinationType.GoogleDrive,
		/// OneDestinationType.MicrosoftOneDrive, OneDestinationType.Box or OneDestinationType.AutodeskPlm360.
		/// </param>
		/// 
		/// <param name="tenant">
		/// Tenant in an Autodesk PLM 360 environment.
		/// </param>
		public static ResultType Login(IntPtr handle,
						  OneDestinationType destination,
						  string tenant)
		{
			var options = new OneOptions {
				Function  = OneFunctionType.Login,
				Type      = destination,
				PlmTenant = destination == OneDestinationType.AutodeskPlm360 ? tenant : null,
				LogFile   = LogFile };

			// Login passes the caller's window handle, so it runs on the GUI path, which has no
			// timeout and polls until the tool exits.
			return RunProcessAndWait(handle, options, -1);
		}

		/// <summary>
		/// Logs into a given destination so you can upload files, when necessary.
		/// </summary>
		/// 
		/// <param name="handle">
		/// Window handle, so we can bring our own window back in front
		/// after creating the pop-up window from the One-LINK for Desktops
		/// process.
		/// </param>
		/// 
		/// <param name="destination">
		/// Location on the cloud. Can be: OneDestinationType.Dropbox, OneDestinationType.GoogleDrive,
		/// OneDestinationType.MicrosoftOneDrive, OneDestinationType.Box or OneDestinationType.AutodeskPlm360.
		/// </param>
		/// 
		/// <param name="tenant">
		/// Tenant in an Autodesk PLM 360 environment.
		/// </param>
		public static ResultType LoginIfNecessary(IntPtr handle, OneDestinationType destination, string tenant)
		{
			// We may already be logged in
			if (CheckLogin(destination, tenant) == ResultType.Success)
				return ResultType.Success;

			// Login
			return Login(handle, destination, tenant);
		}

		/// <summary>
		/// Logs out of a given destination.
		/// </summary>
		/// 
		/// <param name="destination">
		/// Location on the cloud. Can be: OneDestinationType.Dropbox, OneDestinationType.GoogleDrive,
		/// OneDestinationType.MicrosoftOneDrive, OneDestinationType.Box or OneDestinationType.AutodeskPlm360.
		/// </param>
		/// 
		/// <param name="tenant">
		/// Tenant in an Autodesk PLM 360 environment.
		/// </param>
		public static ResultType Logout(OneDestinationType destination,
						   string tenant)
		{
			var options = new OneOptions {
				Function  = OneFunctionType.Logout,
				Type      = destination,
				PlmTenant = destination == OneDestinationType.AutodeskPlm360 ? tenant : null,
				LogFile   = LogFile };

			return RunProcessAndWait(IntPtr.Zero, options, timeout);
		}

		/// <summary>
		/// Returns the result code and, on success, the workspace list. The list is null when the
		/// tool fails or the result file cannot be parsed.
		/// </summary>
		public static Tuple<ResultType, List<OneOutputEntry>> GetWorkspaces(OneDestinationType destination, string tenant)
		{
			// GetTempFileName creates an empty file. The tool writes its "name=id" lines into it,
			// and the file is deleted afterwards whether or not the call succeeded.
			var tempFile = Path.GetTempFileName();

			// Unlike Upload, the tenant is passed for any destination, and it is only left out
			// when it is null or empty.
			var options = new OneOptions
			{
				Function   = OneFunctionType.GetPlmWorkspaces,
				Type       = destination,
				PlmTenant  = tenant,
				ResultFile = tempFile,
				LogFile    = LogFile
			};

			var result = RunProcessAndWait(IntPtr.Zero, options, timeout);

			List<OneOutputEntry> items = null;

			if (result == ResultType.Success)
			{
				items = ParseOutputFile(tempFile);
			}

			// Remove output file if it exists
			if (File.Exists(tempFile))
				File.Delete(tempFile);

			// The caller has to check Item1 before using Item2, because Item2 is null on any
			// failure.
			return new Tuple<ResultType, List<OneOutputEntry>>(result, items);
		}

		/// <summary>
		/// Lists the items of one workspace. It follows the same temp-file, parse and delete steps
		/// as GetWorkspaces.
		/// </summary>
		public static Tuple<ResultType, List<OneOutputEntry>> GetItems(OneDestinationType destination, string tenant, int workspace)
		{
			var tempFile = Path.GetTempFileName();

			var options = new OneOptions
			{
				Function = OneFunctionType.GetPlmItems,
				Type = destination,
				PlmTenant = tenant,
				Search4ItemsInPlmWorkspace = workspace,
				ResultFile = tempFile,
				LogFile = LogFile
			};

			var result = RunProcessAndWait(IntPtr.Zero, options, timeout);

			List<OneOutputEntry> items = null;

			if (result == ResultType.Success)
			{
				items = ParseOutputFile(tempFile);
			}

			// Remove output file if it exists
			if (File.Exists(tempFile))
				File.Delete(tempFile);

			return new Tuple<ResultType, List<OneOutputEntry>>(result, items);
		}

		/// <summary>
		/// A structure with command line options.
		/// </summary>
		private struct OneOptions
		{
			public OneFunctionType   Function { get; set; }
			public OneDestinationType Type     { get; set; }
			public string            PlmTenant { get; set; }
			public int?              Search4ItemsInPlmWorkspace { get; set; }
			public int?              Upload2PlmWorkspace { get; set; }
			public int?              UploadToPlmItem { get; set; }
			public string            LogFile { get; set; }
			public string            UploadFile { get; set; }
			public string            ResultFile { get; set; }
		}

		/// <summary>
		/// Builds a space-separated "key=value" command line. Only the file paths are quoted, so
		/// tenant values that contain spaces would be split.
		/// </summary>
		private static ResultType RunProcessAndWait(IntPtr handle, OneOptions options, int timeout)
		{
			var arguments = new System.Text.StringBuilder();

			arguments.AppendFormat("function={0} type={1}", options.Function.ToOneText(), options.Type.ToOneText());

			if (!string.IsNullOrEmpty(options.PlmTenant))
				arguments.AppendFormat(" plmtenant={0}", options.PlmTenant);

			if (options.Search4ItemsInPlmWorkspace != null)
				arguments.AppendFormat(" search4itemsinplmworkspace={0}", options.Search4ItemsInPlmWorkspace.Value);

			if (options.Upload2PlmWorkspace != null)
				arguments.AppendFormat(" upload2plmworkspace={0}", options.Upload2PlmWorkspace.Value);

			if (options.UploadToPlmItem != null)
				arguments.AppendFormat(" upload2plmitem={0}", options.UploadToPlmItem.Value);

			if (!string.IsNullOrEmpty(options.LogFile))
				arguments.AppendFormat(" logfile=\"{0}\"", options.LogFile);

			if (!string.IsNullOrEmpty(options.UploadFile))
				arguments.AppendFormat(" uploadfile=\"{0}\"", options.UploadFile);

			if (!string.IsNullOrEmpty(options.ResultFile))
				arguments.AppendFormat(" resultfile=\"{0}\"", options.ResultFile);

			// A zero handle means no window has to be kept reachable. Any other handle selects the
			// GUI loop.
			if (handle == IntPtr.Zero)
				return RunProcessAndWait(arguments.ToString(), timeout);
			else
				return RunGuiProcessAndWait(handle, arguments.ToString());
		}

		/// <summary>
		/// Runs the command line exe and waits for a result.
		/// </summary>
		private static ResultType RunGuiProcessAndWait(IntPtr handle, string arguments)
		{
			Log.WriteLine(Log.Level.Debug, string.Format("FileName='{0}', Arguments='{1}'", OneExe, arguments));
			
			try
			{
				var process = new Process();

				process.StartInfo.FileName  = OneExe;
				process.StartInfo.Arguments = arguments;
				// We need to show the GUI, in case we need the user to accept something
				process.Start();
				// Polls every 500 ms with no overall limit, so a tool that never exits blocks this
				// thread forever.
				while (true)
				{
					if (process.WaitForExit(500)) // 500 msec
						break;
					// Check if the MainWindowHandle is in the foreground (while showing the upload dialog that
					// MainWindowHandle gets lost and the user cannot click OK).
					IntPtr foreGroundHandle = PInvoke.User32.GetForegroundWindow();
					// Focus is only handed to the tool while our own window is in front, so other
					// applications are never pulled behind it.
					if (handle == foreGroundHandle)
						PInvoke.User32.SetForegroundWindow(process.MainWindowHandle);
				}

				if (process.ExitCode != (int) ResultType.Success)
					Log.WriteLine(Log.Level.Warning, string.Format("FileName='{0}', Arguments='{1}', ExitCode={2}", OneExe, arguments, process.ExitCode));

				// The exit code is cast straight to ResultType. Codes that are not defined in
				// the enum still come through as raw numbers.
				return (ResultType)process.ExitCode;
			}
			catch (Exception ex)
			{
				Log.LogException(ex);
				Log.WriteLine(Log.Level.Error, string.Format("Exception caught: FileName='{0}', Arguments='{1}'", OneExe, arguments));
				return ResultType.ExceptionWhileRunningProcess;
			}
		}

		/// <summary>
		/// Runs the command line exe and waits for a result.
		/// </summary>
		private static ResultType RunProcessAndWait(string arguments, int timeout)
		{
			Log.WriteLine(Log.Level.Debug, string.Format("FileName='{0}', Arguments='{1}'", OneExe, arguments));

			try
			{
				var process = new Process();

				process.StartInfo.FileName = OneExe;
				process.StartInfo.Arguments = arguments;
				process.Start();
				// On timeout the process is killed and the call reports TimeoutWhileRunningProcess
				// (-2) instead of an exit code.
				if (!process.WaitForExit(timeout))
				{
					Log.WriteLine(Log.Level.Error, string.Format("Timeout waiting for process: FileName='{0}', Arguments='{1}', Timeout={2}", OneExe, arguments, timeout));
					process.Kill();
					return ResultType.TimeoutWhileRunningProcess;
				}

				Log.WriteLine(Log.Level.Debug, string.Format("FileName='{0}', Arguments='{1}', ExitCode={2}", OneExe, arguments, process.ExitCode));

				return (ResultType) process.ExitCode;
			}
			catch (Exception ex)
			{
				Log.LogException(ex);
				Log.WriteLine(Log.Level.Error, string.Format("Exception caught: FileName='{0}', Arguments='{1}'", OneExe, arguments));
				return ResultType.ExceptionWhileRunningProcess;
			}
		}

		/// <summary>
		/// Each line is expected as "name=id", for example "Parts=42" gives Name "Parts" and Id 42.
		/// Lines that do not split into exactly two parts are skipped. A second "=" gives three
		/// parts, so that line is dropped. A non-numeric id throws, and the whole call then returns
		/// null.
		/// </summary>
		private static List<OneOutputEntry> ParseOutputFile(string filename)
		{
			try
			{
				return File.ReadAllLines(filename)                       // Read lines
				           .Select(x => x.Split("=".ToCharArray(),       // Split line in two halves
				                           StringSplitOptions.RemoveEmptyEntries))
				           .Where (x => x.Length == 2)                   // Only use complete entries
				           .Select(x => new OneOutputEntry               // Convert lines to OneOutputEntry
								{ Name = x[0], Id = int.Parse(x[1]) })
				        .ToList();
			}
			catch (Exception ex)
			{
				Log.LogException(ex);
				return null;
			}
		}
	}
}
