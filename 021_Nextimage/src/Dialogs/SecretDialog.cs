/*
 * Admin panel that, once shown, writes zero to several current-user policy values so the lock,
 * task manager, password change and logoff functions are no longer disabled. Its buttons then
 * start the command prompt, Explorer, Task Manager or Control Panel, drop stored network
 * connections, or close the panel. Each launch goes through LaunchProcess, which shows any start
 * failure in a message box instead of letting it escape. Closing returns OK, or Abort after trying
 * to end the TIShell process, so the caller can tell the two apart.
 */
using TELSALIA.Logic.IO.FileSystem;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Nextimage.Dialogs
{
    public partial class SecretDialog : Form
    {
        public SecretDialog()
        {
            InitializeComponent();
        }

        private void SecretDialog_Shown(object sender, EventArgs e)
        {
            EnableSystemFunctions(this);
        }

        private void buttonCommandLine_Click(object sender, EventArgs e)
        {
            LaunchProcess("cmd", "");
        }

        private void buttonFileExplorer_Click(object sender, EventArgs e)
        {
            LaunchProcess("explorer", @"d:\");
        }

        private void buttonTaskManager_Click(object sender, EventArgs e)
        {
            var systemPath = Environment.GetEnvironmentVariable("windir");
            string subFolder = null;
            if (Environment.Is64BitOperatingSystem)
            {
                subFolder = "SysWOW64";
            }
            else
            {
                subFolder = "system32";
            }

            // The file checks only decide whether to launch; the launch passes the bare name, so
            // the system resolves it on its own search path. If both taskmgr.exe and _taskmgr.exe
            // exist, both are started.
            string taskmgrPath = $"{systemPath}\\{subFolder}\\taskmgr.exe";
            if (File.Exists(taskmgrPath))
            {
                LaunchProcess("taskmgr", "");
            }

            string _taskmgrPath = $"{systemPath}\\{subFolder}\\_taskmgr.exe";

            if (File.Exists(_taskmgrPath))
            {
                LaunchProcess("_taskmgr", "");
            }
        }

        private void buttonControlPanel_Click(object sender, EventArgs e)
        {
            LaunchProcess("control", "");
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            var processes = Process.GetProcessesByName("TIShell");
            if(processes != null)
            {
                // A kill happens only when exactly one TIShell process is found; with none or
                // several nothing is killed, but the dialog still closes with Abort.
                if(processes.Length == 1)
                {
                    processes[0].Kill();
                }
            }
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private static void EnableSystemFunctions(IWin32Window parent)
        {
            // The key is opened writable; a missing key is reported in a message box rather than
            // created, and the Explorer key below is still tried.
            using (var myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\System", true))
            {
                if (myKey != null)
                {
                    // Writing 0 as a DWORD turns each of these policies off, re-enabling the
                    // related function.
                    myKey.SetValue("DisableLockWorkstation", 0, RegistryValueKind.DWord);
                    myKey.SetValue("DisableTaskMgr", 0, RegistryValueKind.DWord);
                    myKey.SetValue("DisableChangePassword", 0, RegistryValueKind.DWord);
                    myKey.Close();
                }
                else
                {
                    IxroRo.MessageBox.MessageBox.ShowDialog(parent, "Unable to open registry key for 'System' policies ", "Registry Problem", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
            using (var myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer", true))
            {
                if (myKey != null)
                {
                    myKey.SetValue("Nologoff", 0, RegistryValueKind.DWord);
                    myKey.Close();
                }
                else
                {
                    IxroRo.MessageBox.MessageBox.ShowDialog(parent, "Unable to open registry key for 'Explorer' policies ", "Registry Problem", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
        }

        private void LaunchProcess(string filename, string arguments, bool waitForExit = false)
        {
            try
            {
                var proc = new Process();

                proc.StartInfo.FileName = filename;
                proc.StartInfo.Arguments = arguments;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                proc.Start();
                // No caller here passes waitForExit, so every launch returns at once and the
                // dialog stays responsive.
                if(waitForExit)
                {
                    proc.WaitForExit();
                }
            }
            catch(Exception exception)
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, exception.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonCloseNetworkConnections_Click(object sender, EventArgs e)
        {
            // Exceptions from this call are not caught here, unlike launch failures, which
            // LaunchProcess reports.
            StoredConnections.Instance.Disconnect().RunSynchronously();
        }
    }
}
