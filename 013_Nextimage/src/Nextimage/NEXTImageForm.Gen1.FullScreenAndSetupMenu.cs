/*
 * Handles the view layout and the setup menu of the main form. Full-screen mode is kept in the
 * saved settings and applied by ApplyFullScreenMode, which also keeps the menu check, the status
 * strip and the close button in line. The split-bar handlers keep the custom ViewerSplitBar, the
 * container's splitter, the multipage label and the bottom toolbar column aligned, mostly through
 * SetViewerSplitBarLocation. InitializeMenuItems shows or hides items by edition and by installed
 * modules. The click handlers launch external tools or open setup dialogs, and the embedded-only
 * ones check the edition again when clicked.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IxnoRel.PeripheralDevice;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.E5000;
using GalretiaLog;
using NEXTImage.Dialogs;
using NEXTImage.Helpers;
using NEXTImage.Properties;
using VelnoTia;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Process;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.Method;
using IxnoRel.Timer;
using IxroRo;
using IxroRo.TaskProgress;
using IxnoRel.Features;

namespace NEXTImage {
    public partial class NEXTImageForm : Form
    {
        private void MaximizeImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Maximizing collapses the setup panel and marks the split bar collapsed, so the two
            // stay in agreement.
            ViewerSetupPanelSplitContainer.Panel2Collapsed = MaximizeImageToolStripMenuItem.Checked;
            ViewerSplitBar.Collapsed = ViewerSetupPanelSplitContainer.Panel2Collapsed;
        }

        private void FullScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.FullScreen = FullScreenToolStripMenuItem.Checked;
            Settings.Default.Save();
            ApplyFullScreenMode();
        }

        private void ApplyFullScreenMode()
        {
            if (Settings.Default.FullScreen)
            {
                FormBorderStyle = FormBorderStyle.None;
                // Leaving full screen only restores the sizable border; the window state is left
                // as it is, so a maximized window stays maximized.
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                FormBorderStyle = FormBorderStyle.Sizable;
            }
            BottomStatusStrip.Visible = Settings.Default.FullScreen;

            if (FullScreenToolStripMenuItem.Checked != Settings.Default.FullScreen)
            {
                FullScreenToolStripMenuItem.Checked = Settings.Default.FullScreen;
            }
            bool showAppCloseButton = Settings.Default.FullScreen || AppMode.TouchMode;
            CloseButton.Visible = showAppCloseButton;
            // In the embedded edition the item appears checked and disabled, whatever the saved
            // setting.
            if (Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition)
            {
                FullScreenToolStripMenuItem.Checked = true;
                FullScreenToolStripMenuItem.Enabled = false;
            }
        }

        private void VerticalSplitContainer_Panel1_SizeChanged(object sender, EventArgs e)
        {
            SetViewerSplitBarLocation();
            // NOTE repainting the border panel prevents issues with page navigation buttons on parent panel, 
            // possibly because the parent panel is not a child of the split bar.
            ViewerBorderPanel.Refresh();
        }
        private void VerticalSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            SetViewerSplitBarLocation();
        }
        // In order to display partial image view, we have to repaint the other panel because it caches a copy previous before the splitbar has moved.
        private void ViewerSplitBar_SplitterMoving(SplitterEventArgs e)
        {
            // The bar's centre relative to the container is SplitX + Width/2 - Left. With SplitX
            // 400, Width 8 and Left 10 that gives 394, and Panel2 is refreshed only when this
            // passes the current SplitterDistance.
            if (e.SplitX + ViewerSplitBar.Width / 2 - ViewerSetupPanelSplitContainer.Left > ViewerSetupPanelSplitContainer.SplitterDistance)
            {
                ViewerSetupPanelSplitContainer.Panel2.Refresh();
            }
        }
        private void ViewerSplitBar_SplitterMoved(SplitterEventArgs e)
        {
            int maxx = ViewerSetupPanelSplitContainer.Left + ViewerSplitBar.Width;
            // The new splitter distance is at least Left + bar width: with Left 10 and Width 8, a
            // SplitX of 5 gives 5 + 4 - 10 = -1, which is raised to 18.
            int x = Math.Max(maxx, e.SplitX + ViewerSplitBar.Width / 2 - ViewerSetupPanelSplitContainer.Left);
            ViewerSetupPanelSplitContainer.SplitterDistance = x;
            SetViewerSplitBarLocation();
        }
        public void SetViewerSplitBarLocation()
        {
            if (ViewerSplitBar.Visible)
            {
                // A collapsed bar sits against the container's right edge. Otherwise it is centred
                // on the splitter, and in both cases it is as tall as ViewerBorderPanel.
                if (ViewerSplitBar.Collapsed)
                {
                    ViewerSplitBar.Bounds = 
                        new Rectangle(new Point(ViewerSetupPanelSplitContainer.Right - ViewerSplitBar.Width, 0), 
                                      new Size(ViewerSplitBar.Width, ViewerBorderPanel.Height));
                }
                else
                {
                    ViewerSplitBar.Bounds =
                        new Rectangle(new Point(ViewerSetupPanelSplitContainer.Left + ViewerSetupPanelSplitContainer.SplitterDistance - ViewerSplitBar.Width / 2, 0),
                                      new Size(ViewerSplitBar.Width, ViewerBorderPanel.Height));
                }
            }

            // The multipage label is pinned 4 px above the bottom and 3 px in from the right of
            // the border panel, and it is assigned only when its position differs.
            if (MultipageInfoLabel.Top != ViewerBorderPanel.Bottom - MultipageInfoLabel.Height - 4)
                MultipageInfoLabel.Top = ViewerBorderPanel.Bottom - MultipageInfoLabel.Height - 4;
            
            if (MultipageInfoLabel.Left != ViewerBorderPanel.Right - MultipageInfoLabel.Width - 3)
                MultipageInfoLabel.Left = ViewerBorderPanel.Right - MultipageInfoLabel.Width - 3;

            BottomLayoutPanel.SuspendLayout();

            AdjustBottomToolBarWidth();
            // Column 1 follows the setup panel: a 300 px panel gives 300 plus the bar width in
            // touch mode, or 302 otherwise.
            int width1 = SetupPanel.Width + (AppMode.TouchMode ? ViewerSplitBar.Width : 2);
            BottomLayoutPanel.ColumnStyles[1].Width = width1;

            BottomLayoutPanel.ResumeLayout();
        }
        private void ViewerSplitBar_SplitterExpanded(SplitterEventArgs e)
        {
            // Panel2 is restored because collapsed never restored the panel
            ViewerSetupPanelSplitContainer.Panel2Collapsed = false;
            if (AppMode.TouchMode)
            {
                // In touch mode the distance comes from the release point: container width 1000,
                // SplitX 700 and bar width 20 give 1000 - 700 + 10 + 1 = 311.
                ViewerSetupPanelSplitContainer.SplitterDistance = ViewerSetupPanelSplitContainer.Width - e.SplitX + ViewerSplitBar.Width / 2 + 1;
            }

        }
        private void ViewerSplitBar_SplitterCollapsed(SplitterEventArgs e)
        {
            ViewerSetupPanelSplitContainer.Panel2Collapsed = true;
                ViewerSplitBar.Location = new Point(ViewerSetupPanelSplitContainer.Right - ViewerSplitBar.Width, 0);
        }
        private void InitializeBelmetorProgramsMenuItems()
        {
            // The separator needs the WideSystem module, and the calibrate item also needs the
            // calibrate executable to exist.
            toolStripSeparator7.Visible = WideSystemSupported;
            CalibrateScannerToolStripMenuItem.Visible = CalibrationSupported;
        }
        private void InitializeMenuItems()
        {
            var scanOperations = BusinessEngine.Instance.ScanOperations;
            bool isEmbedded = Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition;
            bool isInspecEdition = ProductInformation.Edition == ProductInformation.EditionEnum.Inspec;

            // The full-screen and touch-mode items are hidden in the embedded edition, and touch
            // mode is also hidden in the Inspec edition.
            FullScreenToolStripMenuItem.Visible = !isEmbedded;
            TouchModeToolStripMenuItem.Visible = !isEmbedded && !isInspecEdition;
            
            PrinterSetupToolStripMenuItem.Visible = !isInspecEdition;
            EmailSetupToolStripMenuItem.Visible = !isInspecEdition;
            oneTouchSetupToolStripMenuItem.Visible =
                scanOperations.ScannerInterface.KeyboardLayout != OneTouchKeyboardLayoutType.No
                && !isInspecEdition;
            toolStripSeparator4.Visible = !isEmbedded;

            // Separator 4 is hidden when neither the one-touch nor the printer setup item is
            // visible, in any edition.
            if (!oneTouchSetupToolStripMenuItem.Visible && !PrinterSetupToolStripMenuItem.Visible)
                toolStripSeparator4.Visible = false;

            ActivateTrialToolStripMenuItem.Visible = ProductInformation.OptInTrialAllowed;
            ActivateTrialToolStripMenuItem.Checked = ProductInformation.OptInTrialEnabled;

            // The date/time, network, sleep-timer, language, software-update, service and export
            // items are visible only in the embedded edition.
            toolStripSeparator3.Visible = isEmbedded;
            DateTimeToolStripMenuItem.Visible = isEmbedded;
            NetworkSetupToolStripMenuItem.Visible = isEmbedded;
            SleepTimerSetupMenuItem.Visible = isEmbedded;

            toolStripSeparator9.Visible = isEmbedded;
            SelectLanguageStripMenuItem.Visible = isEmbedded;
            SoftwareUpdateToolStripMenuItem.Visible = isEmbedded;
            ServiceToolStripMenuItem.Visible = isEmbedded;
            ExportServiceFilesToolStripMenuItem.Visible = isEmbedded;
            WideSystemToolStripMenuItem.Visible = WideSystemSupported;
            if (WideSystemSupported)
                WideSystemToolStripMenuItem.Text = string.Format(Resources.LaunchProgram, VelnoTiaModule.WideSystem.Name);
            // General menu item changes
            if (isEmbedded)
            {
                RegistrationToolStripMenuItem.Text = Resources.UpgradeScanner;
            }
            // In the embedded edition, the separator 7 and calibrate items are left unchanged by
            // this method.
            if (!isEmbedded)
            {
                InitializeBelmetorProgramsMenuItems();
            }
        }

        private bool WideSystemSupported { get { return VelnoTiaModule.WideSystem.ProductExists; } }
        private bool CalibrationSupported
        {
            get
            {
                if (!WideSystemSupported)
                    return false;

                // Calibration needs both the WideSystem module and the calibrate executable in the
                // module's folder.
                return File.Exists(WideSystemCalibrateExe);
            }
        }
        private string WideSystemExe { get { return Path.Combine(VelnoTiaModule.WideSystem.Path, "WS.exe"); } }
        private string WideSystemCalibrateExe { get { return Path.Combine(VelnoTiaModule.WideSystem.Path, "WScalibrate.exe"); } }
        private string WideSystemServiceExe { get { return Path.Combine(VelnoTiaModule.WideSystem.Path, "ScanTrustServiceGui.exe"); } }
        private string ScanTestExe { get { return Path.Combine(VelnoTiaModule.ScanTest.Path, "SCANtst6.exe"); } }

        private void WideSystemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without the module the click only writes an error to the log. Otherwise the tool is
            // started without waiting for it.
            if (!WideSystemSupported)
            {
                Log.WriteLine(Log.Level.Error, "WS is not installed.");
                return;
            }
            System.Diagnostics.Process.Start(WideSystemExe);
        }
        private void CalibrateScannerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CalibrationSupported)
            {
                Log.WriteLine(Log.Level.Error, "Calibrate Scanner not supported.");
                return;
            }
            // The embedded edition waits for calibration and passes -embedded:. Other editions
            // start it with -calibrate: and return at once. Both pass the current scanner handle.
            if (Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition)
                MainHelper.RunProcessAndWait(WideSystemCalibrateExe, "-embedded:" + BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle, 
                                             false, false);
            else
                System.Diagnostics.Process.Start(WideSystemCalibrateExe, "-calibrate:" + BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle);
        }
        // Embedded
        private void DateTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DateTimeSetupDialog.Run(this);
        }
        private void NetworkSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NetworkSetupDialog.Run(this);
        }
        private void SleepTimerSetupMenuItem_Click(object sender, EventArgs e)
        {
            SleepTimerSetupDialog.Run(this);
        }
        private void EmailSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EmailSetupDialog.Run(this);
        }
        // Not Embedded modes
        private void ServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The item is checked here as well as hidden by InitializeMenuItems: outside the
            // embedded edition the click only shows a warning.
            if (!Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition)
            {
                IxroRo.MessageBox.Show(this, NEXTImage.Properties.Resources.EmbeddedOnlyFeatureText, NEXTImage.Properties.Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Service password - special case for WS start
            var password = "<service-password>";
            // The same password string validates the dialog input and is passed to the WideSystem
            // service tool after -psw:.
            var dlg = new PasswordDialog(password);
            dlg.ScaleFont();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The two enum values are compared as ints. A Ksu family runs SCANtest, and any
                // other family runs the WideSystem service tool.
                bool isScantest = (int) BusinessEngine.Instance.ScanOperations.ScannerInterface.ScannerFamily == (int) ScannerListType.Ksu;
                if (isScantest)
                {
                    if (VelnoTiaModule.ScanTest.Path == null)
                    {
                        Log.WriteLine(Log.Level.Error, "SCANtest is not installed.");
                        return;
                    }
                    // NOTE: you can use " " as a parameter or it will show that the program failed.  Maybe ProcessStarter needs some fixing.
                    // Hack: ProcessStarter does not write string terminator and therefore SCANtest gets a param in form "-blankX...".. Special case.
                    MainHelper.RunProcessAndWait(ScanTestExe, " ", false, false);
                }
                else
                {
                    MainHelper.RunProcessAndWait(WideSystemServiceExe, "WIDEsystem " + BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle + " -psw:" + password, false, false);
                }
            }	
        }

        private void ExportServiceFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition)
            {
                IxroRo.MessageBox.Show(this, NEXTImage.Properties.Resources.EmbeddedOnlyFeatureText, NEXTImage.Properties.Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Only local drives can be chosen, and cancelling the browser ends the export without
            // a dialog.
            var folderBrowser = new Galretia.SetupPanel.Dialogs.FolderBrowser(true, true, !Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition)
            {
                SelectionMode = Galretia.SetupPanel.Dialogs.FolderBrowser.SelectionModeType.OnlyLocalDrives,
                InitialDirectory = ""
            };
            if (folderBrowser.ShowDialog() != DialogResult.OK)
                return;
            // The default name stamps the local time as yyyyMMdd_HHmmss, so exports made in
            // different seconds get distinct names.
            string defaultFile = string.Format("ServicePackage_{0}.zip", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            var dlg = new ExportServiceFilesDialog(Path.Combine(folderBrowser.SelectedPath, defaultFile));
            dlg.ScaleFont();
            dlg.ShowDialog();
        }

        private void SelectLanguageStripMenuItem_Click(object sender, EventArgs e)
        {
            if (IxroRo.MessageBox.Show(this, NEXTImage.Properties.Resources.MenuItem_ChangeLanguageText, NEXTImage.Properties.Resources.MenuItem_ChangeLanguageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The cleared culture is saved before the form closes with exit code 8, so the
                // change is stored when the process ends.
                Settings.Default.KeyboardCulture = "";
                Settings.Default.Save();
                Environment.ExitCode = 8;
                CloseForm(true);
            }
        }

        private void SoftwareUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (IxroRo.MessageBox.Show(this, NEXTImage.Properties.Resources.MenuItem_SoftwareUpdateText, NEXTImage.Properties.Resources.MenuItem_SoftwareUpdateTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The exit code is set before CloseForm, so it is in place when the process ends.
                Environment.ExitCode = 3;
                CloseForm(true);
            }
        }

        private void SetupPanel_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses in the setup panel go to the form's key handler, so the same shortcuts
            // work while the setup panel has focus.
            NEXTImageForm_KeyDown(sender, e);
        }

    }
}
