/*
 * Builds and runs the main window. The constructor sets the TWAIN state, language and paths,
 * closes stored network connections and starts the driver engine before InitializeComponent. It
 * then reads touch, font and keyboard settings, falling back to defaults when they can't be read.
 * OnLoad creates the handlers and state machine properties, picks the starting task mode, restores
 * window geometry and wires drag-drop, key and panel events. WndProc holds back custom broadcast
 * messages through messageDelayTimer so only one is pending at a time, and messageDelayTimer_Tick
 * handles it later. OnFormClosing either cancels the close, hides to the tray when running
 * resident, or tears down the viewer and engine.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Runtime;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using TELSALIA.Logic.OS;
using CtxLog;
using IxroRo;
using IxroRo.TouchSupport;
using IxnoRel.Settings;
using IxnoRel.Primitives;
using TELSALIA.Logic.IO.FileSystem;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.Features;
using static IxnoRel.StateMachine.StateMachine;
using Galretia.SetupPanel.ActionPanel;
using Galretia.SetupPanel;
using static IxnoRel.StateMachine.Events;
using Galretia.SetupPanel.Dialogs;
using Nextimage.Helpers;
using MessageBox = IxroRo.MessageBox;

namespace Nextimage
{
	/// <summary>
	/// NEXTImage User interface.
	/// </summary>
	public partial class NextimageForm : Form
	{
		/// <summary>
		/// Set only by the constructor. OnLoad reads it to start invisible, and it also forces
		/// RunResident.
		/// </summary>
		private bool startIconized;

		internal bool StartIconized => startIconized;

		/// <summary>
		/// Initializes a new instance of the <see cref="NextimageForm"/> class from the command line.
		/// </summary>
		internal NextimageForm(CmdArguments cmdArguments) : this(cmdArguments.TwainArgument, cmdArguments.StartIconized)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NextimageForm"/> class.
		/// </summary>
		/// <param name="twainArgument">The twain argument.</param>
		/// <param name="startIconized">if set to <c>true</c> start in iconized mode.</param>
		internal NextimageForm(TwainArgumentType twainArgument, bool startIconized)
		{
			// Assigned before anything below reads the TWAIN state.
			Twain.Argument = twainArgument;
			this.startIconized = startIconized;
			AutoScaleMode = AutoScaleMode.None;
			UnattachedTwain = Twain.Enabled;

			SelectLanguage();

			// Runs before the other Properties.Settings reads below, so an unreadable user config
			// is handled before the touch and keyboard settings are read.
			HandleCorruptUserConfig();

			if (startIconized)
			{
				// A resident run makes OnFormClosing hide to the tray instead of tearing down.
				RunResident = true;
			}

			SetPaths();

			// As soon as NextImage start, close all network connections we have previously
			StoredConnections.Instance.Disconnect().RunSynchronously();
			
			// Initialize drivers before InitializeComponent; we need the cache code setup that is done here before UI gets setup.
			StartInitializeEngine(new TELSALIA.Logic.TaskWrapper.TaskEngine.DriverSetup()
			{
				Belmetor = (HasWideSystem ? TELSALIA.Logic.TaskWrapper.TaskEngine.DriverSetup.Type.Metazine : TELSALIA.Logic.TaskWrapper.TaskEngine.DriverSetup.Type.WideCameras),
				Colortrac = TELSALIA.Logic.TaskWrapper.TaskEngine.DriverSetup.Type.None
			});
			
			// InitalizingUI is true only while the designer controls are created and
			// SetupPanel.MainForm is assigned.
			AppMode.InitalizingUI = true;
			InitializeComponent();
			SetupPanel.MainForm = this;
			AppMode.InitalizingUI = false;

			Controls.Add(snapshot);
			// Double buffering, with all painting done in WM_PAINT and user painting, lets the
			// form draw itself off-screen.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);

			// Every TWAIN mode except Off opens the application event and starts Twain.Timer,
			// whose ticks go to twainTimer_Tick.
			if (twainArgument != TwainArgumentType.Off)
			{
				TrayNotifyIcon.Text = "Nextimage TWAIN";
				
				Twain.ApplicationEvent.Open();
				Twain.Timer.Tick += twainTimer_Tick;
				Twain.Timer.Start();
			}

			// Touch mode needs both the user setting and the product allowance. Any exception
			// while reading them leaves touch mode off.
			try { AppMode.TouchMode = Properties.Settings.Default.TouchMode && ProductInformation.AllowTouch(); }
			catch { AppMode.TouchMode = false; }


			if (AppMode.TouchMode)
			{
				TELSALIA.Logic.IO.FileSystem.Browse.NetworkNode.UpdateAsync(-1);
			}

			// Falls back to a scale factor of 2 when the setting can't be read.
			try { AppMode.TouchFontScaleFactor = Properties.Settings.Default.TouchFontScaleFactor; }
			catch { AppMode.TouchFontScaleFactor = 2f; }

			try
			{
				// An empty stored keyboard culture is seeded from the current KeyboardSingleton
				// culture and saved, so the parse below always has a name.
				if (string.IsNullOrEmpty(Properties.Settings.Default.KeyboardCulture))
				{
					Properties.Settings.Default.KeyboardCulture = KeyboardSingleton.KeyboardCulture.Name;
					Properties.Settings.Default.Save();
				}

				// If the stored name isn't a valid culture, CultureInfo throws, and the catch
				// overwrites the stored value with the current culture name.
				KeyboardSingleton.KeyboardCulture = new CultureInfo(Properties.Settings.Default.KeyboardCulture);

				if (AppMode.TouchMode)
				{
					// The input language is switched only in touch mode.
					Helper.SetCurrentInputLanguage(KeyboardSingleton.KeyboardCulture);
				}
			}
			catch
			{
				Properties.Settings.Default.KeyboardCulture = KeyboardSingleton.KeyboardCulture.Name;
				Properties.Settings.Default.Save();
			}

			FileMenu.Visible = false;
			TouchModeToolStripMenuItem.Visible = true;

			SetViewMode();

			AppMode.AllowRdFeatures = false;

			Icon = Properties.Resources.SmallLogo;
			TrayNotifyIcon.Icon = Properties.Resources.SmallLogo;
			LogoPictureBox.Image = Properties.Resources.Logo;

			// The toolbar, undo and redo buttons, and the preset menu all start disabled here.
			MainToolbar.Enabled = false;

			MainToolbar.Renderer = new CustomRenderer(new CustomColorTable());
			LeftToolbar.Renderer = new EnhancedToolStripSystemRenderer();

			UndoButton.Enabled = false;
			RedoButton.Enabled = false;

			PresetDropDownMenu.DropDownEnable = false;
			PresetDropDownMenu.Enabled = false;
			PresetDropDownMenu.BoundsControl = SetupPanel;
			PresetDropDownMenu.DropDownButtonImage = Properties.Resources.optionsButton_Off;
			PresetDropDownMenu.DropDownButtonImagePressed = Properties.Resources.optionsButton_On;
			PresetDropDownMenu.MenuItemSelected += PresetDropDownMenu_MenuItemSelected;

			AboutNEXTImageToolStripMenuItem.Text = string.Format("{0} {1}", Properties.Resources.About, VelnoTia.VelnoTiaModule.Nextimage.Product);
			NEXTImageHelpToolStripMenuItem.Text = string.Format("{0} {1}...", VelnoTia.VelnoTiaModule.Nextimage.Product, Properties.Resources.Help);

			// Scroll buttons are offered only outside the embedded edition.
			WrapScrollPanel.AllowScrollButtons = !SystemOptions.IsEmbeddedEdition;
		}

		/// <summary>
		/// Reading WindowSize forces the user settings to load. A ConfigurationErrorsException
		/// there makes the code expect the inner exception to be of the same type so it can get the
		/// file name. It then deletes that file, restarts the application and kills the current
		/// process, so the constructor never continues with those settings.
		/// </summary>
		private static void HandleCorruptUserConfig()
		{
			try
			{
				var windowSize = Properties.Settings.Default.WindowSize;
			}
			catch (System.Configuration.ConfigurationErrorsException ex)
			{
				SplashScreen.Stop();
				MessageBox.MessageBox.Show(null, Properties.Resources.CorruptUserSettings, Properties.Resources.CorruptUserSettingsTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
				File.Delete(((System.Configuration.ConfigurationErrorsException)ex.InnerException).Filename);
				Application.Restart();
				Process.GetCurrentProcess().Kill();
			}
		}

		/// <summary>
		/// Runs once, 500 ms after OnLoad set opacity to 0. It stops itself, hides the form and
		/// shows the tray icon.
		/// </summary>
		private void iconizeTimer_Tick(object sender, EventArgs e)
		{
			iconizeTimer.Stop();
			Hide();
			TrayNotifyIcon.Visible = true;
			SetTitleAndStatus();
		}

		/// <summary>
		/// Keeps the RD flag and the visibility of the RD menu in step.
		/// </summary>
		public void SetAllowRdFeatures(bool allowRdFeatures)
		{
			AppMode.AllowRdFeatures = allowRdFeatures;
			RdMenu.Visible = allowRdFeatures;
		}

		/// <summary>
		/// Handles the message that WndProc stored after its delay has passed. The timer is stopped
		/// first so it fires only once. Clearing messageDelayTimer at the end lets WndProc accept
		/// the next message.
		/// </summary>
		private void messageDelayTimer_Tick(object sender, EventArgs e)
		{
			messageDelayTimer.Stop();

			if (messageReceived.Msg == Program.nextimageBroadcastMessage)
			{
				HandleBroadcastWndProc(messageReceived);
			}
			else if (messageReceived.Msg == Program.activationBroadcastMessage)
			{

				// TWAIN Activate message wnen already running
				// Ignore the message if we are busy with a scan or not in main state
				// Also ignore if we are runnign in the backeground using the device
				if (!MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting) && !TrayNotifyIcon.Visible)
				{
					// If in wide mode, reconnect. Otherwise, do nothing. User will click Scan to rescan.
					if (HasWideSystem)
					{
						RefreshScannerDialog.SearchScanner(this, true);
					}
				}
			}
			else if (messageReceived.Msg == Program.OneTouchMessage)
			{
				messageDelayTimer = null; // Set it to null here because OneTouchHandleWndProc uses messageDelayTimer

				OneTouchHandleWndProc(messageReceived);
			}

			messageDelayTimer = null;
		}

		/// <summary>
		/// Four custom message IDs are taken here. The keep-alive query is answered at once, while
		/// the other three are stored in messageReceived and handled after a delay. The update
		/// message only changes the flag button. Every other message goes to the base WndProc.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// Only allow one message at the time to be handled.
			if (m.Msg == Program.nextimageBroadcastMessage || m.Msg == Program.activationBroadcastMessage || m.Msg == Program.keepScannerAliveQuery || m.Msg == Program.OneTouchMessage)
			{
				if (m.Msg == Program.keepScannerAliveQuery)
				{
					// WParam carries the querying process ID. Only a query from this process while
					// the tray icon is visible gets the fixed result code, and any other query
					// goes to the base handler.
					int queryProcessId = (int)m.WParam;
					Process process = Process.GetCurrentProcess();
					int ourProcessId = process.Id;

					// Our own query while resting in the system tray is answered with the reject code
					if (ourProcessId == queryProcessId && TrayNotifyIcon.Visible)
					{
						m.Result = new IntPtr(1112363332);
						return;
					}

					base.WndProc(ref m);
					return;
				}

				// While a timer is pending, a new message is discarded, not queued, so only the
				// first of a burst is handled.
				if (messageDelayTimer != null)
				{
					return;
				}

				messageReceived = m;

				messageDelayTimer = new System.Windows.Forms.Timer();
				messageDelayTimer.Tick += messageDelayTimer_Tick;

				// The delay is 25 ms when the action panel's start mode is enabled, and 2000 ms
				// otherwise.
				messageDelayTimer.Interval = ActionPanelHandler.ActionPanelViewModel.StartMode.IsEnabled ? 25 : 2000;
				messageDelayTimer.Start();

				return;
			}

			if (m.Msg == Program.ssuUserBroadcastMessage)
			{
				//indicates that there is a new update available
				bool newUpdateAvailable = m.LParam == IntPtr.Zero;
				messageButton.Image = newUpdateAvailable ? Properties.Resources.flag : null;
				messageButton.Visible = newUpdateAvailable && BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value;

				return;
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// The handlers are created before the state machine properties, and those before the top
		/// bar and menus. The starting mode is Scan under TWAIN or the embedded edition, File when
		/// a file was passed to open, and otherwise the saved AppMode, with Scan if reading it
		/// fails. For example, a saved File mode with AllowFileTask false becomes Scan.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			if (startIconized)
			{
				// Opacity 0 keeps the window unseen until iconizeTimer hides it.
				Opacity = 0;

				iconizeTimer = new System.Windows.Forms.Timer();
				iconizeTimer.Tick += iconizeTimer_Tick;
				iconizeTimer.Interval = 500;
				iconizeTimer.Start();
			}

			bFormLoaded = true;

			if (SystemOptions.IsEmbeddedEdition)
			{
				if (SystemOptions.IsEmbeddedOS)
				{
					Cursor.Hide();
				}
			}

			CreateLedControlHandler();
			InitializeActionPanelHandler();
			InitializeContinuousScanning();

			// Created with Scan and no GUI state. The actual state is set below once the starting
			// mode is chosen.
			MainProvider.StateMachineProperties = new PropertyCollection(TaskTab.Visible.Scan, GuiStateType.None, this);

			InitializeTopbarButtons();
			InitializeMenuItems();

			TaskTab.Visible startingMode;

			if (Twain.Enabled || SystemOptions.IsEmbeddedEdition)
				startingMode = TaskTab.Visible.Scan;
			else if (!string.IsNullOrEmpty(openWithFile))
				startingMode = TaskTab.Visible.File;
			else
			{
				try { startingMode = (TaskTab.Visible)Properties.Settings.Default.AppMode; }
				catch (Exception) { startingMode = TaskTab.Visible.Scan; }
			}

			if (startingMode == TaskTab.Visible.Copy && !ProductInformation.AllowCopyTask())
				startingMode = TaskTab.Visible.Scan;
			if (startingMode == TaskTab.Visible.File && !ProductInformation.AllowFileTask())
				startingMode = TaskTab.Visible.Scan;

			SetModeNoHistory(startingMode, false);

			switch (startingMode)
			{
				// Copy shares the Scan GUI state; only File uses its own.
				case TaskTab.Visible.Scan:
				case TaskTab.Visible.Copy:
					MainProvider.StateMachineProperties.State = GuiStateType.Scan;
					break;
				case TaskTab.Visible.File:
					MainProvider.StateMachineProperties.State = GuiStateType.File;
					break;
			}

			Size = SettingsWrapper.WindowSize;
			ViewerSetupPanelSplitContainer.Panel2MinSize = defaultPanelWidth;
			// The splitter sits at the container width minus the splitter width minus the saved
			// panel width, and never below 25. For example, 1200 − 4 − 350 gives 846, while a
			// saved panel wider than the container gives 25.
			ViewerSetupPanelSplitContainer.SplitterDistance = Math.Max(25, ViewerSetupPanelSplitContainer.Width - ViewerSetupPanelSplitContainer.SplitterWidth - SettingsWrapper.SetupPanelWidth);
			SetViewerSplitBarLocation();

			// An Autoscan run that doesn't show TWAIN progress starts minimized. Otherwise the
			// saved window state is restored.
			if (Twain.Argument == TwainArgumentType.Autoscan && !SettingsWrapper.ShowTwainProgress)
			{
				WindowState = FormWindowState.Minimized;
				Icon = Properties.Resources.SmallLogo;
			}
			else
			{
				WindowState = SettingsWrapper.WindowState;

				if (WindowState == FormWindowState.Minimized)
				{
					//Note: If you minimize when the maximized window is open, we need to restore to the Normal windows state before calling ShowWindow to properly restore the main window.
					Messages.RestoreWindow(Handle);
				}
			}

			ApplyFullScreenMode();

			AllowDrop = true;
			DragEnter += MainForm_DragEnter;
			DragDrop += MainForm_DragDrop;

			FormClosing += OnFormClosing;

			KeyDown += NextimageForm_KeyDown;
			KeyUp += NextimageForm_KeyUp;

			SetupPanel.ColorPicker += SetupPanel_ColorPicker;
			SetupPanel.ColorPickerStop += SetupPanel_ColorPickerStop;
			SetupPanel.AlignedToMeasureTool += SetupPanel_AlignedToMeasureTool;
			SetupPanel.EnabledChanged += SetupPanel_EnabledChanged;

			Viewer.ZoomChanged += SetupPanel.OnZoomChangedInView;

			InitializeTopbarButtons();

			if (SystemOptions.IsEmbeddedEdition)
			{
				DisableToolTips(this);
			}

			CreateImageCleanHandler();
		}

		private void InitializeTopbarButtons()
		{
			InitButton(messageButton, Properties.Resources.flag, Properties.Resources.flag_off, Properties.Resources.MessageText);
			messageButton.Visible = false; // initially hidden

			InitButton(historyButton, Properties.Resources.history, Properties.Resources.history_off, Properties.Resources.ScanHistoryText);

			InitButton(UndoButton, Properties.Resources.undo, Properties.Resources.undo_off, Properties.Resources.UndoText);
			InitButton(RedoButton, Properties.Resources.redo, Properties.Resources.redo_off, Properties.Resources.RedoText);
			InitButton(ButtonHelp, Properties.Resources.help1, Properties.Resources.help_off, Properties.Resources.Help);
			InitButton(CloseButton, Properties.Resources.close1, Properties.Resources.close_off, Properties.Resources.Close);
		}

		/// <summary>
		/// Configures a top bar button with its enabled and disabled images, and places its text
		/// under the image.
		/// </summary>
		private static void InitButton(EnhancedToolStripButton button, Image enabled, Image disabled, string text)
		{
			button.SetImages(enabled, disabled);
			button.Text = text;
			button.BackColor = Color.Transparent;
			button.ImageAlign = ContentAlignment.TopCenter;
			button.TextAlign = ContentAlignment.BottomCenter;
			button.TextImageRelation = TextImageRelation.ImageAboveText;
		}

		/// <summary>
		/// Matches the exact type name, so subclasses such as MenuStrip or StatusStrip don't match.
		/// It recurses through every child control.
		/// </summary>
		private void DisableToolTips(Control parentControl)
		{
			if (parentControl.GetType().FullName.Equals("System.Windows.Forms.ToolStrip"))
			{
				((ToolStrip)parentControl).ShowItemToolTips = false;
			}

			foreach (Control control in parentControl.Controls)
			{
				DisableToolTips(control);
			}
		}

		/// <summary>
		/// Called when application is closing.
		/// </summary>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			GalretiaScanOperations so = BusinessEngine.Instance.ScanOperations;
			GalretiaFileOperations fo = BusinessEngine.Instance.FileOperations;

			AttachTouchScrollToSetupPanel(false);

			ContinuousScanning.Enabled = false;

			StoreProperties();
			StoreHistory(so);

			try
			{
				// Autoscan closes without the exit check. A declined exit restores the error
				// handler owner and the log subscription, then cancels the close.
				if (Twain.Argument != TwainArgumentType.Autoscan && !VerifyExit(e))
				{
					ErrorHandler.OwnerForm = this;
					Log.ErrorOccurred += Log_ErrorOccurred;
					e.Cancel = true;
					AttachTouchScrollToSetupPanel(true);
					return;
				}

				EnableViewerAutoUpdate(false);

				PowerManagement.StopMonitoringIdle();

				if (BusinessEngine.IsInstanceReady)
				{
					BusinessEngine.Instance.TaskEngine.CloseDocument(false);
				}

				// For a resident run, an Autoscan session deletes its preset, and any current
				// preset with that name is cleared. A non-resident run cleans up TWAIN instead.
				if (RunResident)
				{
					if (Twain.Argument == TwainArgumentType.Autoscan)
					{
						so.Presets.DeleteCustomPreset(GalretiaPresets.AutoScanPresetName);
					}

					if (so.Presets.CurrentPreset == GalretiaPresets.AutoScanPresetName)
					{
						so.Presets.CurrentPresetClear();
					}
				}
				else
				{
					TwainCleanup();
				}

				// Autoscan clears the loaded file and scan and reloads the task settings instead
				// of saving them.
				if (Twain.Argument == TwainArgumentType.Autoscan)
				{
					if (fo != null && fo.HaveLoadedFile)
					{
						fo.ClearCurrentFile();
					}

					if (so != null && so.HaveImportedScan)
					{
						so.ClearCurrentScan();
					}

					TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
				}
				else
				{
					SaveSettings();
				}

				// Resident runs that aren't terminating close any open editing action and hide to
				// the tray if they aren't there yet. Everything else is torn down.
				if (RunResident && startingMode != ApplicationModes.Terminate)
				{
					if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing))
					{
						BusinessEngine.Instance.StateMachine.QueueEvent(EventIdType.Close);

						UpdateViewerArea(false);
						viewerWrapper.Clear();
					}

					if(!TrayNotifyIcon.Visible)
						CloseToSystemTray(e);
				}
				else
				{
					ledControlHandler.LedOn = false;

					SetupPanel.Save();

					Log.ErrorOccurred -= Log_ErrorOccurred;
					ErrorHandler.OwnerForm = null;

					ContinuousScanning.Dispose();
					ContinuousScanning = null;

					ActionPanelHandler.Dispose();

					// As soon as NextImage close, close all network connections we have previously
					StoredConnections.Instance.Disconnect().RunSynchronously();

					MainProvider.StateMachineProperties.State = GuiStateType.None;

					StopUsageStatisticsAndLaunchDaemon();

					// The viewer is detached from the updater before it is disposed. The engine is
					// marked not ready before its instance is closed.
					BusinessEngine.Instance.ViewerUpdater.Detach(Viewer.GetInterface().handle);

					Viewer.Dispose();

					history = null;

					if (ScanHistoryManager.Enabled)
					{
						ScanHistoryManager.Update();
					}

					TELSALIA.Logic.IO.Cloud.UploadQueue.UploadWorker.DisposeInstance();
					BusinessEngine.IsInstanceReady = false;
					BusinessEngine.CloseInstance();
				}
			}
			catch (Exception ex)
			{
				Log.WriteLine(Log.Level.ERROR, string.Format("FormClosing exception: {0}", ex.Message));
			}

		}

		/// <summary>
		/// Clears the imported scan only when scan operations exist and scan history is enabled.
		/// </summary>
		private void StoreHistory(GalretiaScanOperations so)
		{
			if (so == null)
				return;

			if (!ScanHistoryManager.Enabled)
				return;

			if (so.HaveImportedScan)
			{
				so.ClearCurrentScan();
			}
		}

		/// <summary>
		/// Calling this twice is harmless: attaching is skipped when a supporter exists, and
		/// detaching is skipped when none does.
		/// </summary>
		private void AttachTouchScrollToSetupPanel(bool attach)
		{
			if (attach)
			{
				if (setupPanelTouchScroll != null)
				{
					return;
				}

				setupPanelTouchScroll = new TouchScrollSupporter(Handle, SetupPanel);
			}
			else
			{
				if (setupPanelTouchScroll == null)
				{
					return;
				}

				setupPanelTouchScroll.Dispose();
				setupPanelTouchScroll = null;
			}
		}

		/// <summary>
		/// Dropping files is allowed only in the ImportFiles action mode, while editing or while
		/// the viewer is empty.
		/// </summary>
		private bool StateAllowsDragDrop
		{
			get
			{
				return ActionPanelHandler.ActionMode.Value == ActionModes.ImportFiles &&
					(MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing) || MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerEmpty));
			}
		}

		/// <summary>
		/// Handles the WPF event type. It returns null when the data isn't a WPF DataObject.
		/// </summary>
		private static List<string> GetDropFileList(System.Windows.DragEventArgs e)
		{
			var dropData = e.Data as System.Windows.DataObject;

			if (dropData == null)
			{
				return null;
			}

			return dropData.GetFileDropList().Cast<string>().ToList();
		}

		/// <summary>
		/// Handles the WinForms event type. It returns null when the data isn't a WinForms
		/// DataObject.
		/// </summary>
		private static List<string> GetDropFileList(System.Windows.Forms.DragEventArgs e)
		{
			var dropData = e.Data as System.Windows.Forms.DataObject;

			if (dropData == null)
			{
				return null;
			}

			return dropData.GetFileDropList().Cast<string>().ToList();
		}

		private void MainForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A null list makes the lifted comparison false, so a drop without files shows no
			// effect.
			e.Effect = (StateAllowsDragDrop && GetDropFileList(e)?.Count > 0)
				? System.Windows.Forms.DragDropEffects.Copy
				: System.Windows.Forms.DragDropEffects.None;
		}

		private void MainForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			var dropFileList = GetDropFileList(e);

			if (dropFileList != null && dropFileList.Count() > 0)
			{
				// Only the first dropped file is loaded, and any others are ignored.
				LoadFile(dropFileList[0]);
			}
		}

		private void MainForm_DragEnter(object sender, System.Windows.DragEventArgs e)
		{
			e.Effects = (StateAllowsDragDrop && GetDropFileList(e)?.Count > 0) ? System.Windows.DragDropEffects.Copy : System.Windows.DragDropEffects.None;
		}

		private void MainForm_DragDrop(object sender, System.Windows.DragEventArgs e)
		{
			var dropFileList = GetDropFileList(e);

			if (dropFileList != null && dropFileList.Count() > 0)
			{
				LoadFile(dropFileList[0]);
			}
		}

		/// <summary>
		/// Shortcut keys: the action panel's keys (F2 start, F3 finish, Esc/F4 cancel) first, then
		/// undo/redo, zoom, full screen and the software media button (F9/F10).
		/// </summary>
		private void NextimageForm_KeyDown(object sender, KeyEventArgs e)
		{
			// The action panel gets the key first, and a key it handles goes no further.
			if (ActionPanelHandler != null && ActionPanelHandler.HandleKeyDown(e.KeyCode))
			{
				e.Handled = true;
				return;
			}

			switch (e.KeyCode)
			{
				// Each shortcut fires only when its button is enabled and visible. Zoom in and
				// zoom out accept both the keypad key and the main keyboard key with Ctrl, while
				// the keypad multiply key for zoom all needs no modifier.
				case Keys.Z when e.Control && UndoButton.Enabled && UndoButton.Visible:
					UndoButton_Click(null, null);
					e.Handled = true;
					break;
				case Keys.Y when e.Control && RedoButton.Enabled && RedoButton.Visible:
					RedoButton_Click(null, null);
					e.Handled = true;
					break;
				case Keys.Multiply when ZoomAllButton.Enabled && ZoomAllButton.Visible:
					ZoomAllButtonClick(null, null);
					e.Handled = true;
					break;
				case Keys.Add when e.Control && ZoomInButton.Enabled && ZoomInButton.Visible:
				case Keys.Oemplus when e.Control && ZoomInButton.Enabled && ZoomInButton.Visible:
					ZoomInButtonClick(null, null);
					e.Handled = true;
					break;
				case Keys.Subtract when e.Control && ZoomOutButton.Enabled && ZoomOutButton.Visible:
				case Keys.OemMinus when e.Control && ZoomOutButton.Enabled && ZoomOutButton.Visible:
					ZoomOutButtonClick(null, null);
					e.Handled = true;
					break;
				case Keys.Return when e.Alt && FullScreenToolStripMenuItem.Enabled:
					// Checked is flipped before the click handler is called.
					FullScreenToolStripMenuItem.Checked = !FullScreenToolStripMenuItem.Checked;
					FullScreenToolStripMenuItem_Click(null, null);
					e.Handled = true;
					break;
				case Keys.F9:
				case Keys.F10:
					// F9 and F10 are marked handled only when the software media button is
					// available.
					if (Galretia.SetupPanel.ActionPanel.MediaButtonHandler.IsSoftwareMediaButtonAvailable)
					{
						actionPanel.MediaButtonHandler.OnKeyDown(e.KeyCode);
						e.Handled = true;
					}
					break;
			}
		}

		/// <summary>
		/// Ends remote control (pipe service, discovery listener and the web remote process) when
		/// the program closes.
		/// </summary>
		internal void StopRemoteCallService(bool closing)
		{
			// Does nothing unless closing is true.
			if (closing)
			{
				Remote.Stop();
			}
		}

		/// <summary>
		/// Called when window is shown.
		/// </summary>
		private void NextimageForm_Shown(object sender, EventArgs e)
		{
			// Raises the size-change handling once, when the form is first shown.
			OnSizeChanged(new EventArgs());
		}

		private void InitializePreferences(PreferencesSettings preferences)
		{
			string cacheLocation = preferences.DataCacheLocation;

			// Any failure to create the cache directory is swallowed. The second check then shows
			// a warning and opens the options.
			if (!Directory.Exists(cacheLocation))
			{
				try
				{
					DirectoryInfo directoryInfo = new DirectoryInfo(cacheLocation);
					directoryInfo.Create();
				}
				catch { }
			}

			if (!Directory.Exists(cacheLocation))
			{
				MessageBox.MessageBox.Show(this,
								Properties.Resources.NEXTImageForm_DataManageCacheDoesNotExist_Message,
								Properties.Resources.NEXTImageForm_DataManageCacheDoesNotExist_Caption,
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);

				ShowOptions();
			}

			// These steps run whether or not the cache directory exists.
			InitializeLEDHandling();
			InitializeImageCleanHandling();
			AttachTouchScrollToSetupPanel(true);
		}

		private void InitializeHistoryHandling(PreferencesSettings preferences)
		{
			// Some apps do not support history
			if (ProductInformation.IsNoEdition || ProductInformation.IsFreeEdition)
			{
				// SetMode stays visible for the no-edition case and is hidden for the free
				// edition. History is hidden in both cases.
				ActionPanelHandler.ActionStateViewModel.SetMode.IsVisible = (!ProductInformation.IsFreeEdition);
				HistoryButtonShow(false);
			}
			else
			{
				// History lives in the data cache location and is limited by the minimum free
				// drive space in GB and the maximum number of entries.
				double minimumFreeSpaceGb = preferences.ScanHistoryMinimumFreeSpaceOnDriveGb.Value;
				int maximumHistorySize = preferences.ScanHistoryMaxEntries.Value;
				ScanHistoryManager.Initialize(preferences.DataCacheLocation, minimumFreeSpaceGb, maximumHistorySize);
				HistoryButtonShow(true);
			}
		}

		private void InitializeLEDHandling()
		{
			ledControlHandler.Initialize(this, BusinessEngine.Instance.ScanOperations);

			// After initialization the LED is switched on and then left off.
			ledControlHandler.LedOn = true;
			ledControlHandler.LedOn = false;
		}

		private void InitializeImageCleanHandling()
		{
			// Image clearing is enabled for every timeout option except Never.
			imageClearHandler.Enabled = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ImageClearTimeOptions.Value != ImageClearTimeOuts.Never;
		}
	}
}
