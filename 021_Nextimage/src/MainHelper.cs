/*
 * Launches external programs. RunScannerSoftwareUpdater maps an SSUActions value to a command-line
 * switch and passes the updater executable to RunProcessAndWait. RunProcessAndWait starts the
 * process and can block until it exits. It logs any failure instead of rethrowing it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GalretiaLog;
using TELSALIA.Logic.OS;

namespace Nextimage
{
	public static class MainHelper
	{
		public enum ExitCodeType
		{
			Reset,
			PowerOff,
			RebootNormal,
			RebootService,
			Standby,
			ShareMode,
			DoNothing,
			RestartProgram,
			ChangeLanguage
		}

		public enum SSUActions
		{
			Check,
			Download,
			Install,
			Reset,
			Stop,
			Clear
		}

		public static void RunScannerSoftwareUpdater(SSUActions action)
		{
			// The updater is looked for in the WideSystem module folder. If it is not there, the
			// call does nothing.
			string updaterPath = Path.Combine(VelnoTia.VelnoTiaModule.WideSystem.Path, "ScannerSoftwareUpdater.exe");
			if (!File.Exists(updaterPath))
			{
				return;
			}
			string arguments = "";
			switch (action)
			{
			case SSUActions.Check:
				arguments = "-CHECK";
				break;
			case SSUActions.Download:
				arguments = "-DOWNLOAD";
				break;
			case SSUActions.Install:
				arguments = "-INSTALL";
				break;
			case SSUActions.Reset:
				arguments = "-RESET";
				break;
			case SSUActions.Stop:
				arguments = "-STOP";
				break;
			case SSUActions.Clear:
				arguments = "-CLEAR";
				break;
			}
			// noWait is true, so the updater runs in the background and this method returns as
			// soon as it has started.
			RunProcessAndWait(updaterPath, arguments, hide: false, noWait: true);
		}

		public static void RunProcessAndWait(string Path, string Arguments, bool hide = false, bool noWait = false)
		{
			try
			{
				PowerManagement.ActivelySuspendTimer = true;
				Process process = new Process();
				process.StartInfo.FileName = Path;
				process.StartInfo.Arguments = Arguments;
				process.StartInfo.WindowStyle = (hide ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal);
				process.StartInfo.CreateNoWindow = !hide;
				process.Start();
				if (!noWait)
				{
					process.WaitForExit();
				}
			}
			catch (Exception e)
			{
				GalretiaLog.Log.LogException(e);
				GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, "Command: '" + Path + "','" + Arguments + "'");
			}
			finally
			{
				// This is reset in finally, so the flag is cleared whether or not the start
				// failed. With noWait it is cleared right after the process starts, not when it
				// exits.
				PowerManagement.ActivelySuspendTimer = false;
			}
			if (SystemOptions.IsEmbeddedEdition && SystemOptions.IsEmbeddedOS)
			{
				Cursor.Hide();
			}
			// This and the cursor step run after success and failure alike, because they sit
			// outside the try block.
			Messages.ClearQueuedUserInput();
		}
	}
}
