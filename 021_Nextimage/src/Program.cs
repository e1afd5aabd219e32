/*
 * Starts the application. It registers the window messages used to talk to other instances, parses
 * the command line, and resolves a running prior instance in the same session, either by handing
 * it the request or by shutting it down. It then holds a named mutex while the main form runs.
 * Exceptions from the UI thread and the app domain end in HandleException, which closes the splash
 * screen before reporting. In the normal path, logging and exception handlers are set up before
 * the splash and main form are created.
 */
namespace Nextimage
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using IxroRo;
    using IxroRo.MessageBox;
    using Galretia.Errors;
    using Nextimage.Helpers;
    using Nextimage.Properties;
    using Nextimage.Remote;
    using CtxLog;
    using VelnoTia;
    using TELSALIA.Logic.OS;
    using MessageBox = IxroRo.MessageBox.MessageBox;
    public class Program
    {
        /// <summary>
        /// Window message number posted directly to other instances' main windows by
        /// SignalOneTouch, unlike the registered messages below.
        /// </summary>
        internal const int OneTouchMessage = 0x8065;

        private static readonly CmdArguments cmdArguments = new CmdArguments();

        /// <summary>
        /// Assigned at start-up from Messages.Register; used to send start modes and terminate
        /// requests to a prior instance.
        /// </summary>
        public static uint nextimageBroadcastMessage;

        public static uint activationBroadcastMessage;

        public static uint keepScannerAliveQuery;

        public static uint ssuUserBroadcastMessage;

        /// <summary>
        /// Returns another process in the current session with the same process name and module
        /// name, or null. A ".vshost" suffix is stripped so a debugger-hosted process still matches
        /// the plain executable, and module names compare case-insensitively.
        /// </summary>
        public static Process PriorProcess()
        {
            int activeSessionId = Process.GetCurrentProcess().SessionId;
            Process currentProcess = Process.GetCurrentProcess();
            string moduleName = currentProcess.MainModule.ModuleName;
            string processName = currentProcess.ProcessName;
            if (processName.EndsWith(".vshost"))
            {
                moduleName = moduleName.Replace(".vshost", "");
                processName = processName.Replace(".vshost", "");
            }
            foreach (Process p in Process.GetProcessesByName(processName).ToList())
            {
                // Reading MainModule of a process this one cannot inspect throws Win32Exception;
                // such processes are skipped.
                try
                {
                    if (p.SessionId == activeSessionId && p.Id != currentProcess.Id && p.MainModule.ModuleName.ToUpper() == moduleName.ToUpper())
                    {
                        return p;
                    }
                }
                catch (Win32Exception)
                {
                }
            }

            return null;
        }

        [STAThread]
        public static void Main(string[] args) => StartNextimage(args);

        public static void StartNextimage(string[] args)
        {
            Environment.ExitCode = 0;

            // The same name identifies both the registered broadcast message and the
            // single-instance mutex below.
            string mutexName = "{2F301FE4-6E83-4561-AE4F-08DD2B1E6DCD}";
            nextimageBroadcastMessage = Messages.Register(mutexName);
            activationBroadcastMessage = Messages.Register("{6ED2CEDB-FC9D-41DD-A032-08AB1132E583}");
            keepScannerAliveQuery = Messages.Register("{1B1BCD7E-341E-40AF-9560-1924E0E7D1DF}");
            ssuUserBroadcastMessage = Messages.Register("{1EDE71C6-EFFF-4737-8174-52B98EB42373}");

            // Each check returns false when start-up must end; the method then returns with exit
            // code 0.
            if (!cmdArguments.ReadArguments(args))
            {
                return;
            }

            if (!VerifyEmbedded())
            {
                return;
            }

            if (!VerifyOtherInstance())
            {
                return;
            }

            bool firstInstance;
            // Passing initiallyOwned as true makes firstInstance report whether this process
            // created the mutex; the using block keeps it held until the main form has closed.
            using (Mutex mutex = new Mutex(true, mutexName, out firstInstance))
            {
                bool showSplashScreen = true;

                // A missing setting keeps the splash on. When the setting is present, only "yes"
                // in any letter case enables it, so "no" or "true" turn it off.
                string setting = ConfigurationManager.AppSettings["ShowSplashScreen"];
                if (setting != null)
                {
                    showSplashScreen = setting.Equals("yes", StringComparison.OrdinalIgnoreCase);
                }

                if (cmdArguments.Embedded)
                {
                    showSplashScreen = false; // never showscreen
                }
                else
                {
                    // Non-embedded starts set up logging and exception handling here; embedded
                    // starts already did this in EmbeddedSetup.
                    RemoteServer.Stop();

                    SetupLogSettings();
                    ApplyExceptionHandlers();

                    // A process that did not create the mutex but was given a start mode forwards
                    // that mode to the running instance's window and exits without opening its
                    // own.
                    if (!firstInstance && cmdArguments.startInMode != null)
                    {
                        SignalOneTouch();
                        return;
                    }

                    if (cmdArguments.StartIconized)
                    {
                        showSplashScreen = false; // don't show 
                    }

                    if (showSplashScreen)
                    {
                        SplashScreen.RunAsync();
                    }

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                }

                // Turns off WinForms' cross-thread access check. Without this, setting the splash
                // form, which runs on its own thread, to have this thread's form as Owner would
                // throw.
                Control.CheckForIllegalCrossThreadCalls = false;

                RunMainForm(firstInstance, showSplashScreen);
                Trace.Close();

                // On the embedded edition and OS, an exit code of 0 becomes 1; any other nonzero
                // code set during the run is kept.
                if (SystemOptions.IsEmbeddedEdition && SystemOptions.IsEmbeddedOS)
                {
                    if (Environment.ExitCode == 0)
                    {
                        Environment.ExitCode = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Creates and runs the main window. Kept apart from the start so that everything before it
        /// runs even where the window's viewer host cannot be loaded.
        /// </summary>
        private static void RunMainForm(bool firstInstance, bool showSplashScreen)
        {
            NextimageForm form = new NextimageForm(cmdArguments);
            if (showSplashScreen)
            {
                SplashScreen.Instance.Owner = form;
            }

            form.OneTouchInitialize(
                firstInstance,
                cmdArguments.startInMode,
                cmdArguments.useScannerHandle);
            form.SetAllowRdFeatures(cmdArguments.AllowRdFeatures);
            form.OpenWithFile = cmdArguments.File;

            Application.Run(form);

            // Application.Run returns only when the form closes, so the remote call service is
            // stopped after the UI has ended.
            form.StopRemoteCallService(true);
        }

        private static bool VerifyEmbedded()
        {
            if (cmdArguments.Embedded)
            {
                MessageBox.ShowDialog(null, "Embedded license is no longer supported, fix if needed", "Nextimage", MessageBoxButtons.OK, MessageBoxIcon.None);
                // EmbeddedSetup always returns true, so this path carries on with start-up in
                // touch, full-screen mode.
                SystemOptions.IsEmbeddedEdition = EmbeddedSetup();
                if (!SystemOptions.IsEmbeddedEdition)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when start-up should go on. If a prior instance's TWAIN state matches the
        /// request, this process only forwards the start mode (when a scanner handle was given) and
        /// quits. Otherwise the prior instance is told to terminate and is waited for.
        /// </summary>
        private static bool VerifyOtherInstance()
        {
            Process priorProcess = PriorProcess();
            if (priorProcess != null)
            {
                if (cmdArguments.startInMode != ApplicationModes.Terminate && AreRunningProcessInRightMode())
                {
                    if (!cmdArguments.useScannerHandle.HasValue)
                    {
                        return false; // Starting a second instance does nothing
                    }

                    if (cmdArguments.startInMode != null)
                    {
                        Messages.Broadcast(
                            nextimageBroadcastMessage,
                            (IntPtr)cmdArguments.useScannerHandle.Value,
                            (IntPtr)(int)cmdArguments.startInMode);
                    }

                    return false;
                }

                // Shut it down and wait for it
                for (int count = 0; count < 20; ++count)
                {
                    Messages.Broadcast(nextimageBroadcastMessage, IntPtr.Zero, (IntPtr)(int)ApplicationModes.Terminate);
                    if (priorProcess.WaitForExit(1000))
                    {
                        break;
                    }

                    // Still alive...
                    if (count == 19)
                    {
                        return false; // Give up
                    }
                }

                // A Terminate request is met once the prior instance exits, so no new window is
                // opened.
                if (cmdArguments.startInMode == ApplicationModes.Terminate)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The existence of the TWAIN ready event marks a running instance as being in TWAIN mode.
        /// The result is true when that matches whether a TWAIN mode is requested; a null mode
        /// counts as not TWAIN. For example, a running non-TWAIN instance and a TwainAuto request
        /// give false, so the prior instance is shut down.
        /// </summary>
        private static bool AreRunningProcessInRightMode()
        {
            bool AlreadyTwainActive;
            try
            {
                EventWaitHandle ewh = EventWaitHandle.OpenExisting(TwainHelper.ReadyEvent);
                ewh.Dispose();
                AlreadyTwainActive = true;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                AlreadyTwainActive = false;
            }

            bool TryingTwain = cmdArguments.startInMode == ApplicationModes.TwainMode
                               || cmdArguments.startInMode == ApplicationModes.TwainAuto
                               || cmdArguments.startInMode == ApplicationModes.TwainUionly;
            return AlreadyTwainActive == TryingTwain;
        }

        /// <summary>
        /// Sets up logging and exception handlers itself because the embedded path skips the block
        /// in StartNextimage that does so. It then switches to touch mode with a font scale of 2
        /// and full screen.
        /// </summary>
        private static bool EmbeddedSetup()
        {
            SetupLogSettings();
            ApplyExceptionHandlers();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AppMode.TouchMode = true;
            AppMode.CurrentFontScaleFactor = 2f;
            MessageBox.ShowDialog(null, "Embedded license is no longer supported, fix if needed", "Nextimage", MessageBoxButtons.OK, MessageBoxIcon.None);
            Settings.Default.TouchMode = true;
            Settings.Default.FullScreen = true;
            return true;
        }

        /// <summary>
        /// Posts OneTouchMessage to the main window of every other process with this process's
        /// name. The message carries the scanner handle, or 0 when none was given, and the start
        /// mode.
        /// </summary>
        private static void SignalOneTouch()
        {
            if (cmdArguments.startInMode == null)
            {
                return;
            }

            Process currentProcess = Process.GetCurrentProcess();
            List<IntPtr> handleList = Process
                .GetProcessesByName(currentProcess.ProcessName)
                .Where(p => p.Id != currentProcess.Id)
                .Select(p => p.MainWindowHandle)
                .ToList();

            int whichHandle = cmdArguments.useScannerHandle.GetValueOrDefault();

            foreach (IntPtr handle in handleList)
            {
                Messages.Post(
                    handle,
                    OneTouchMessage,
                    (IntPtr)whichHandle,
                    (IntPtr)(int)cmdArguments.startInMode);
            }
        }

        private static void SetupLogSettings()
        {
            // The log goes to ApplicationData\brand\product\CtxLog.txt, using the brand and
            // product names of the module.
            LogFileSettings.FileFullPath = Path.Combine(
                Path.Combine(
                    Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        VelnoTiaModule.Nextimage.Brand),
                    VelnoTiaModule.Nextimage.Product),
                "CtxLog.txt");
            // 10 * 1024 * 1024 = 10,485,760 bytes.
            LogFileSettings.MaxFileSize = 10 * 1024 * 1024;
            Log.AlwaysWriteLine(
                Log.Level.Info,
                VelnoTiaModule.Nextimage.Product + " "
                                                + VelnoTiaModule.Nextimage.Version + " build "
                                                + VelnoTiaModule.Nextimage.InstallBuild);
        }

        /// <summary>
        /// CatchException sends UI-thread exceptions to ThreadException instead of ending the
        /// process; exceptions on other threads reach UnhandledException. WinForms requires
        /// SetUnhandledExceptionMode to run before the first window is created.
        /// </summary>
        private static void ApplyExceptionHandlers()
        {
            Application.ThreadException += Application_ThreadException;
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += Application_UnhandledException;
        }

        private static void Application_ThreadException(
            object sender,
            ThreadExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }

        private static void Application_UnhandledException(
            object sender,
            UnhandledExceptionEventArgs e)
        {
            HandleException(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// Galretia errors go to ErrorHandler.Handle and are logged unless their category is
        /// Framework. Any other exception is logged and reported as a critical error with the
        /// application error text.
        /// </summary>
        private static void HandleException(Exception e)
        {
            SplashScreen.Stop();
            GalretiaErrorException ctxException = e as GalretiaErrorException;
            if (ctxException != null)
            {
                ErrorHandler.Handle(ctxException);
                if (ctxException.GalretiaResult.Category != GalretiaErrorCategory.Framework)
                {
                    Log.LogException(ctxException);
                }
            }
            else
            {
                Log.LogException(e);
                ErrorHandler.HandleCriticalError(Resources.AppErrorDialogText);
            }
        }

    }
}
