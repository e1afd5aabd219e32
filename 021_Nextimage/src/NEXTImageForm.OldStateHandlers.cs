/*
 * Entry and exit handlers for the main form's scan and file GUI states. Most entry handlers set
 * MainProvider.StateMachineProperties.State to the matching GuiStateType and prepare the viewer:
 * tool modes, sampling quality and auto update. Most exit handlers set State back to None and turn
 * auto update off again. Importing and exporting entries do nothing when the last task was
 * stopped. The static fields compute helper program paths once, from module paths that may be
 * null.
 */
using System.IO;
using System.Windows.Forms;
using IxnoRel.StateMachine;
using Nextimage.Helpers;
using VelnoTia;

namespace Nextimage
{
    public partial class NEXTImageForm : Form
	{
		#region Constants

		private static readonly bool WideSystemSupported = VelnoTiaModule.WideSystem.ProductExists;
		/// <summary>
		/// A property, so the file check runs on each access rather than once at type
		/// initialization.
		/// </summary>
		private static bool CalibrationSupported => WideSystemSupported && File.Exists(WideSystemCalibrateExe);
		/// <summary>
		/// Guarded because Path.Combine throws on a null path. Without a module path the field
		/// stays null.
		/// </summary>
		private static readonly string WideSystemExe = VelnoTiaModule.WideSystem.Path == null ? null : Path.Combine (VelnoTiaModule.WideSystem.Path, "WS.exe");
		/// <summary>
		/// Reads WideSystemExe, and static initializers run in textual order, so this line must
		/// stay below that field.
		/// </summary>
		private static readonly bool HasWideSystem = !string.IsNullOrEmpty(WideSystemExe) && File.Exists(WideSystemExe);
		private static readonly string WideSystemCalibrateExe = VelnoTiaModule.WideSystem.Path == null ? null : Path.Combine(VelnoTiaModule.WideSystem.Path, "WScalibrate.exe");
		private static readonly string WideSystemServiceExe = VelnoTiaModule.WideSystem.Path == null ? null : Path.Combine(VelnoTiaModule.WideSystem.Path, "ScanTrustServiceGui.exe");
		private static readonly string ScanTestExe = VelnoTiaModule.ScanTest.Path == null ? null : Path.Combine(VelnoTiaModule.ScanTest.Path, "SCANtst6.exe");

		#endregion

		#region Methods
		/// <summary>
		/// Refreshes scan history first. While history is saving it only reloads task settings and
		/// leaves State untouched. While history is active, the GUI state is set but continuous
		/// scanning is left as it was.
		/// </summary>
		private void OnEntryEditScan()
		{
			var engine = BusinessEngine.Instance;
			IxnoRel.StateMachine.ScanHistoryManagement.ScanHistoryManager.Update();

			if (engine.GeneralOperations.History.Saving)
			{
				TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
				return;
			}

			ActionPanelHandler.ActionPanelViewModel.ShowButtons(ActionPanelHandler.ActionMode.Value);

			MainProvider.StateMachineProperties.State = GuiStateType.ScanEdit;

			UpdateViewerState(GuiStateType.ScanEdit);

			// Edit states use quality 3, while the importing and exporting states use 1.
			this.Viewer.SamplingFactorQuality = 3;
			this.Viewer.UpdateData(false);

			if (engine.GeneralOperations.History.Active)
				return;

			// For Batch, continuous scanning needs the batch toggle both on and visible. For RD,
			// visibility alone is enough. Other methods keep their current Enabled value.
			switch (ContinuousScanning.Method)
			{
				case ContinuousScanning.MethodType.Batch:
					ContinuousScanning.Enabled = ActionPanelHandler.BatchMode.Value && ActionPanelHandler.BatchMode.IsVisible;
					break;
				case ContinuousScanning.MethodType.RD:
					ContinuousScanning.Enabled = ActionPanelHandler.BatchMode.IsVisible;
					break;
			}
		}

		/// <summary>
		/// With history active, only the buttons are refreshed, and State and the color picker stay
		/// as they are.
		/// </summary>
		private void OnExitEditScan()
		{
			if (BusinessEngine.Instance.GeneralOperations.History.Active)
			{
				SetButtons(MainProvider.StateMachineProperties);
				return;
			}

			this.viewerWrapper.ShowColorPicker = false;
			MainProvider.StateMachineProperties.State = GuiStateType.None;
		}

		private void OnEntryImportingScan()
		{
			var bussinesEngine = BusinessEngine.Instance;
			if (bussinesEngine.GeneralOperations.LastTaskResult == TaskResultType.Stopped) return;
			this.Viewer.Tools.ResetToolModes();
			// Import is signalled before the viewer state and auto update are switched for
			// importing.
			Twain.SignalImport();
			UpdateViewerState(GuiStateType.ScanImporting);
			this.Viewer.SamplingFactorQuality = 1;
			MainProvider.StateMachineProperties.State = GuiStateType.ScanImporting;
			EnableViewerAutoUpdate(true);
		}

		/// <summary>
		/// Auto update is stopped first, then the frame is updated and zoomed so the view shows the
		/// finished import.
		/// </summary>
		private void OnExitImportingScan()
		{
			EnableViewerAutoUpdate(false);
			Twain.AutoScanDone = true;
			MainProvider.StateMachineProperties.State = GuiStateType.None;
			this.viewerWrapper.UpdateFrame();
			this.viewerWrapper.ZoomToFrame();

			UpdateCloseMultipageButton();
		}

		/// <summary>
		/// Unlike importing, this entry does not enable auto update, although the exit handler
		/// still disables it.
		/// </summary>
		private void OnEntryExportingScan()
		{
			var bussinesEngine = BusinessEngine.Instance;
			if (bussinesEngine.GeneralOperations.LastTaskResult == TaskResultType.Stopped) return;

			this.Viewer.SamplingFactorQuality = 1;
			MainProvider.StateMachineProperties.State = GuiStateType.ScanExporting;
			this.viewerWrapper.SetViewersRotationAndMirror();
		}

		private void OnExitExportingScan()
		{
			EnableViewerAutoUpdate(false);
			MainProvider.StateMachineProperties.State = GuiStateType.None;
			UpdateCloseMultipageButton();
		}

		private void OnEntryEmptyFile()
		{
			this.Viewer.Tools.ResetToolModes();
			MainProvider.StateMachineProperties.State = GuiStateType.FileEmpty;
			UpdateViewerState(GuiStateType.FileEmpty);
		}

		private void OnExitEmptyFile()
		{
			MainProvider.StateMachineProperties.State = GuiStateType.None;
		}

		private void OnEntryImportingFile()
		{
			var bussinesEngine = BusinessEngine.Instance;
			if (bussinesEngine.GeneralOperations.LastTaskResult == TaskResultType.Stopped) return;
			var fileOperations = bussinesEngine.FileOperations;

			this.Viewer.Tools.ResetToolModes();
			this.Viewer.SamplingFactorQuality = 1;
			// The zoom display starts at 0 followed by the percent resource until the imported
			// image is framed.
			this.ZoomText.Text = string.Format("0 {0}", global::Nextimage.Properties.Resources.Percent);

			MainProvider.StateMachineProperties.State = GuiStateType.FileImporting;
			EnableViewerAutoUpdate(true);
		}

		/// <summary>
		/// Clears FileChangedSinceLoaded so a freshly imported file starts out unchanged.
		/// </summary>
		private void OnExitImportingFile()
		{
			var fileOperations = BusinessEngine.Instance.FileOperations;

			EnableViewerAutoUpdate(false);

			this.SetupPanel.FileChangedSinceLoaded = false;
			MainProvider.StateMachineProperties.State = GuiStateType.None;
			this.viewerWrapper.UpdateFrame();
			this.viewerWrapper.ZoomToFrame();
		}

		/// <summary>
		/// Busy stays true for the whole analysis and is cleared only by OnExitAnalysingFile.
		/// </summary>
		private void OnEntryAnalysingFile()
		{
			MainProvider.StateMachineProperties.State = GuiStateType.FileAnalyzing;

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
			this.Viewer.SamplingFactorQuality = 3;
			this.Viewer.UpdateData(false);
		}

		private void OnExitEditFile()
		{
			viewerWrapper.ShowColorPicker = false;
			MainProvider.StateMachineProperties.State = GuiStateType.None;
		}

		private void OnEntryExportingFile()
		{
			var bussinesEngine = BusinessEngine.Instance;
			if (bussinesEngine.GeneralOperations.LastTaskResult == TaskResultType.Stopped) return;
			this.Viewer.SamplingFactorQuality = 1;
			MainProvider.StateMachineProperties.State = GuiStateType.FileExporting;
			this.viewerWrapper.SetViewersRotationAndMirror();
		}

		private void OnExitExportingFile()
		{
			EnableViewerAutoUpdate(false);
			MainProvider.StateMachineProperties.State = GuiStateType.None;
		}

		#endregion

		#region Nested types

		private enum PanelType
		{
			FreePanel,
			SharePanel,
			SetupPanel,
		}

		private enum PresetMenuCommand
		{
			Preset,
			Save,
			SaveAs,
			Delete,
			ResetAllSettings,
		}

		private delegate void InitializeDelegate();

		public delegate void MediaButtonEnabledEventHandler(object sender, bool enable);

		#endregion
	}
}
