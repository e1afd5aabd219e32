/*
 * Entry and exit handlers for the GUI's scan and file states. Each entry handler publishes its
 * GuiStateType to the shared MainProvider.StateMachineProperties.State and prepares the viewer.
 * Each exit handler sets State back to None, except that leaving scan editing keeps the state
 * while edit history is active. The import and export entry handlers return early when the last
 * task was cancelled, and leave State as it was. The static properties resolve helper executable
 * paths under the VelnoTia module folders.
 */
using System;
using System.IO;
using System.Windows.Forms;
using IxnoRel.StateMachine;
using VelnoTia;
using Nextimage.Helpers;

namespace Nextimage
{
    public partial class NextimageForm : Form
    {
        private enum PanelType
        {
            FreePanel,

            SetupPanel
        }

        private struct ContinuousScanningSleepEntry
        {
            public string Text { get; set; }

            public TimeSpan Value { get; set; }
        }

        private enum PresetMenuCommand
        {
            Preset,

            Save,

            SaveAs,

            Delete,

            ResetAllSettings
        }

        private delegate void InitializeDelegate();

        public delegate void MediaButtonEnabledEventHandler(object sender, bool enable);

        /// <summary>
        /// Static auto-property initializers are evaluated once, when the type is initialized, so
        /// these values do not follow later changes on disk.
        /// </summary>
        private static bool WideSystemSupported { get; } = VelnoTiaModule.WideSystem.ProductExists;

        private static bool CalibrationSupported { get; } = WideSystemSupported && File.Exists(WideSystemCalibrateExe);

        /// <summary>
        /// This is null when the WideSystem module reports no path, so any user of this path has to
        /// handle null.
        /// </summary>
        private static string WideSystemExe { get; } = (VelnoTiaModule.WideSystem.Path == null) ? null : Path.Combine(VelnoTiaModule.WideSystem.Path, "WS.exe");

        /// <summary>
        /// This is false when the path is null or empty, and also when the file does not exist.
        /// </summary>
        private static bool HasWideSystem { get; } = !string.IsNullOrEmpty(WideSystemExe) && File.Exists(WideSystemExe);
        private static string WideSystemCalibrateExe { get; } = (VelnoTiaModule.WideSystem.Path == null) ? null : Path.Combine(VelnoTiaModule.WideSystem.Path, "WScalibrate.exe");

        private static string WideSystemServiceExe { get; } = (VelnoTiaModule.WideSystem.Path == null) ? null : Path.Combine(VelnoTiaModule.WideSystem.Path, "ScanTrustServiceGui.exe");

        /// <summary>
        /// Like the WideSystem paths, this is null when the ScanTest module has no path.
        /// </summary>
        private static string ScanTestExe { get; } = (VelnoTiaModule.ScanTest.Path == null) ? null : Path.Combine(VelnoTiaModule.ScanTest.Path, "SCANtst6.exe");

        private void OnExitEditScan()
        {
            // While edit history is active, only the buttons are refreshed. State is not reset to
            // None, and the color picker stays as it is.
            if (BusinessEngine.Instance.GeneralOperations.History.Active)
            {
                SetButtons(MainProvider.StateMachineProperties);
                return;
            }
            viewerWrapper.ShowColorPicker = false;
            MainProvider.StateMachineProperties.State = GuiStateType.None;
        }

        private void OnEntryImportingScan()
        {
            // A cancelled previous task skips all of this setup, so the tool modes, sampling
            // factor, State and auto-update are left unchanged.
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.Cancel)
            {
                return;
            }
            Viewer.Tools.ResetToolModes();
            Twain.SignalImport();
            UpdateViewerState(GuiStateType.ScanImporting);
            // Import and export use sampling factor 1, while file editing uses 3.
            Viewer.SamplingFactorQuality = 1f;
            MainProvider.StateMachineProperties.State = GuiStateType.ScanImporting;
            // Auto-update is switched on after State is published, and the matching exit handler
            // switches it off again.
            EnableViewerAutoUpdate(enable: true);
        }

        private void OnExitImportingScan()
        {
            EnableViewerAutoUpdate(enable: false);
            // The scan is marked done before the frame is refreshed and zoomed to fit.
            Twain.AutoScanDone = true;
            MainProvider.StateMachineProperties.State = GuiStateType.None;
            viewerWrapper.UpdateFrame();
            viewerWrapper.ZoomToFrame();
            UpdateCloseMultipageButton();
        }

        private void OnEntryExportingScan()
        {
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.Cancel)
            {
                return;
            }
            Viewer.SamplingFactorQuality = 1f;
            MainProvider.StateMachineProperties.State = GuiStateType.ScanExporting;
            viewerWrapper.SetViewersRotationAndMirror();
        }

        private void OnExitExportingScan()
        {
            // Auto-update is turned off whatever its current setting, so leaving export always
            // ends with it disabled.
            EnableViewerAutoUpdate(enable: false);
            MainProvider.StateMachineProperties.State = GuiStateType.None;
            UpdateCloseMultipageButton();
        }

        private void OnEntryEmptyFile()
        {
            Viewer.Tools.ResetToolModes();
            MainProvider.StateMachineProperties.State = GuiStateType.FileEmpty;
            UpdateViewerState(GuiStateType.FileEmpty);
        }

        private void OnExitEmptyFile()
        {
            MainProvider.StateMachineProperties.State = GuiStateType.None;
        }

        private void OnEntryImportingFile()
        {
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.Cancel)
            {
                return;
            }
            Viewer.Tools.ResetToolModes();
            Viewer.SamplingFactorQuality = 1f;
            // The zoom readout shows 0 followed by the localized percent text while a file is
            // importing.
            ZoomText.Text = $"0 {Nextimage.Properties.Resources.Percent}";
            MainProvider.StateMachineProperties.State = GuiStateType.FileImporting;
            EnableViewerAutoUpdate(enable: true);
        }

        private void OnExitImportingFile()
        {
            EnableViewerAutoUpdate(enable: false);
            // After an import the setup panel's change flag is cleared, so the newly loaded file
            // counts as unchanged.
            SetupPanel.FileChangedSinceLoaded = false;
            MainProvider.StateMachineProperties.State = GuiStateType.None;
            viewerWrapper.UpdateFrame();
            viewerWrapper.ZoomToFrame();
        }

        private void OnEntryAnalysingFile()
        {
            MainProvider.StateMachineProperties.State = GuiStateType.FileAnalyzing;
            // Busy stays set for the whole analysis and is cleared only by OnExitAnalysingFile, so
            // entry and exit must come in pairs.
            Busy = true;
        }

        private void OnExitAnalysingFile()
        {
            MainProvider.StateMachineProperties.State = GuiStateType.None;
            Busy = false;
        }

        private void OnEntryEditFile()
        {
            MainProvider.StateMachineProperties.State = GuiStateType.FileEdit;
            UpdateViewerState(GuiStateType.FileEdit);
            // Editing raises the sampling factor from 1 to 3, and the viewer data is then
            // refreshed with the new factor.
            Viewer.SamplingFactorQuality = 3f;
            Viewer.UpdateData(false, false);
        }

        private void OnExitEditFile()
        {
            viewerWrapper.ShowColorPicker = false;
            MainProvider.StateMachineProperties.State = GuiStateType.None;
        }

        private void OnEntryExportingFile()
        {
            // This is the same cancel guard as for scan export: nothing changes when the last task
            // was cancelled.
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.Cancel)
            {
                return;
            }
            Viewer.SamplingFactorQuality = 1f;
            MainProvider.StateMachineProperties.State = GuiStateType.FileExporting;
            viewerWrapper.SetViewersRotationAndMirror();
        }

        private void OnExitExportingFile()
        {
            EnableViewerAutoUpdate(enable: false);
            MainProvider.StateMachineProperties.State = GuiStateType.None;
        }
    }
}
