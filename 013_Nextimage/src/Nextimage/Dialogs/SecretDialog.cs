/*
 * Runs a service dialog that, when shown, writes zero to several current-user policy values under
 * the System and Explorer keys. Its buttons start a command prompt, Explorer at d:\, Task Manager
 * or Control Panel, or disconnect stored network connections. Program launches go through
 * LaunchProcess, which shows any exception in a message box instead of passing it on. OK closes
 * the dialog with DialogResult.OK. The kill button first ends a single TIShell process and then
 * closes with DialogResult.Abort.
 */
using System;
using System.Windows.Forms;

using IxroRo;
using Galretia.FileSystem.Connections;
using Microsoft.Win32;
using System.Diagnostics;


namespace NEXTImage.Dialogs {
    public partial class SecretDialog : System.Windows.Forms.Form {
        public SecretDialog() {
            InitializeComponent();
        }

        /// <summary>
        /// This runs each time the form is shown, and any failure to open a key is reported with
        /// this form as owner.
        /// </summary>
        private void SecretDialog_Shown(object sender, EventArgs e) {
            EnableSystemFunctions(this);
        }

        private void buttonCommandLine_Click(object sender, EventArgs e) {
            LaunchProcess("cmd", "");
        }


        private void buttonFileExplorer_Click(object sender, EventArgs e) {
            LaunchProcess("explorer", "d:\\");
        }

        private void buttonTaskManager_Click(object sender, EventArgs e) {
            // Looks in SysWOW64 on a 64-bit OS and in system32 otherwise.
            string windowsDirectoryPath = System.Environment.GetEnvironmentVariable("windir");
            string subDirectoryName = null;
            if (Environment.Is64BitOperatingSystem) {
                subDirectoryName = "SysWOW64";
            } else {
                subDirectoryName = "system32";
            }
            // The two checks are independent. If both taskmgr.exe and _taskmgr.exe exist, two
            // processes start. If neither exists, nothing starts and no message appears.
            if (System.IO.File.Exists(windowsDirectoryPath + @"\" + subDirectoryName + @"\taskmgr.exe"))
                LaunchProcess("taskmgr", "");

            if (System.IO.File.Exists(windowsDirectoryPath + @"\" + subDirectoryName + @"\_taskmgr.exe"))
                LaunchProcess("_taskmgr", "");
        }

        private void buttonControlPanel_Click(object sender, EventArgs e) {
            LaunchProcess("control", "");
        }
        
        private void buttonClose_Click(object sender, EventArgs e) {

            Process[] processes =Process.GetProcessesByName("TIShell");
            // Kills only when exactly one TIShell process is found. With none or several, nothing
            // is killed, but the dialog still closes with Abort.
            if (processes != null && processes.Length == 1) {
                processes[0].Kill();
            }
            
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void buttonOK_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }

        private static void EnableSystemFunctions(IWin32Window parent) {
            // The key is opened writable. If it does not exist, OpenSubKey returns null and the
            // code shows a message box rather than throwing. Setting these DWORDs to 0 lifts the
            // lock-workstation, Task Manager and change-password restrictions.
            using (RegistryKey registryKeySystemPolicies = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\System", true)) {
                if (registryKeySystemPolicies != null) {
                    registryKeySystemPolicies.SetValue("DisableLockWorkstation", 0x00000000, Microsoft.Win32.RegistryValueKind.DWord);
                    registryKeySystemPolicies.SetValue("DisableTaskMgr", 0x00000000, Microsoft.Win32.RegistryValueKind.DWord);
                    registryKeySystemPolicies.SetValue("DisableChangePassword", 0x00000000, Microsoft.Win32.RegistryValueKind.DWord);
                    registryKeySystemPolicies.Close();
                } else {
                    IxroRo.MessageBox.Show(parent, "Unable to open registry key for 'System' policies ", "Registry Problem", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }

            using (RegistryKey registryKeyExplorerPolicies = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer", true)) {
                if (registryKeyExplorerPolicies != null) {
                    // Setting NoLogoff to 0 leaves log off available to the user.
                    registryKeyExplorerPolicies.SetValue("Nologoff", 0x00000000, Microsoft.Win32.RegistryValueKind.DWord);
                    registryKeyExplorerPolicies.Close();
                } else {
                    IxroRo.MessageBox.Show(parent, "Unable to open registry key for 'Explorer' policies ", "Registry Problem", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
        }

        
        /// <summary>
        /// Returns as soon as the program starts unless waitForExit is true, and no caller in this
        /// class passes true. Any exception while setting up or starting the process, such as a
        /// program that cannot be found, is shown in a message box and swallowed.
        /// </summary>
        private void LaunchProcess(string filename, string arguments, bool waitForExit = false) {
            try {
                var process = new System.Diagnostics.Process();
                process.StartInfo.FileName = filename;
                process.StartInfo.Arguments = arguments;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                process.Start();
                if (waitForExit)
                    process.WaitForExit();
            } catch (Exception e) {
                IxroRo.MessageBox.Show(this, e.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonCloseNetworkConnections_Click(object sender, EventArgs e) {
            // Runs the task returned by Disconnect on the current thread, so the dialog waits
            // until it finishes.
            StoredConnections.Instance.Disconnect().RunSynchronously();
        }
    }
}
