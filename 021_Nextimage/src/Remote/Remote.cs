/*
 * Starts and stops remote control of the program. Start(Options) stores the options, registers the
 * owner form and DropDownListForm as windows that do not block remote scanning, and subscribes to
 * scanner parameter changes. The private Start then writes the hosting config and, when both the
 * scanner family and the preferences allow it, launches the helper server, the web service, the
 * UDP broadcast listener and a warm-up request. Each of those four steps runs under
 * HandleException, so a failing step is logged and shown in a dialog while the following steps
 * still run.
 */
using System;
using IxnoRel.StateMachine;
using IxroRo.Interfaces;
using IxroRo.MessageBox;
using IxroRo;
using System.Windows.Forms;
using CtxLog;
using IxnoRel.Settings.Item;
using static IxnoRel.Settings.TaskTab;
using Galretia.SetupPanel.ActionPanel;
using static IxnoRel.StateMachine.RemoteHandler;

namespace Nextimage.Remote
{
	public class Remote
	{
		public struct Options
		{
			public BusinessEngine BusinessEngine { get; set; }
			public GalretiaGeneralOperations GeneralOperations { get; set; }
			public GalretiaScanOperations ScanOperations { get; set; }
			public SetHandler SetHandler { get; set; }
			public ActionPanelViewModel ActionPanelViewModel { get; set; }
			public NextimageForm Owner { get; set; }
		}

		private Options options;

		public RemoteWebService WebService { get; internal set; }

		/// <summary>
		/// Set while a remote command drives the program (a scan, copy or CLC wizard it started).
		/// </summary>
		public bool IsRemotelyActivated { get; set; }
		private RemoteConfiguration configuration;

		public IStatusController statusController;
		public IStatusController StatusController
		{
			get
			{
				return this.statusController;
			}
			set
			{
				// Assignments through this property keep AppMode.StatusController pointing at the
				// same controller.
				AppMode.StatusController = this.statusController = value;
			}
		}

		/// <summary>
		/// Reports None (no remote session) while no web service exists, and a write is dropped in
		/// that case.
		/// </summary>
		public StateType CurrentState { get { return this.WebService == null ? StateType.None : this.WebService.CurrentState; } set { if (this.WebService != null) { this.WebService.CurrentState = value; } } }

		public Remote()
		{
			this.StatusController = new StatusController();
		}

		public void Start(Options options)
		{
			this.options = options;
			// With no status controller nothing is started and no scanner event is subscribed,
			// although the options are already stored.
			if (this.StatusController == null) return;

			this.StatusController.AddTypeThatDoesNotBlockRemoteScanning(options.Owner.GetType());
			this.StatusController.AddTypeThatDoesNotBlockRemoteScanning(typeof(DropDownListForm));

			options.ScanOperations.ScannerSettings.Scanner.ParamChanged += this.Scanner_ParamChanged;

			this.Start();
		}

		private void Scanner_ParamChanged(object sender, EventArgsSetting e)
		{
			// Restarts only when the family's remote-control permission disagrees with whether the
			// helper server runs: switching to a scanner that allows it while the server is
			// stopped starts everything, and switching to one that forbids it leaves everything
			// stopped, since the private Start then returns early.
			if (this.options.ScanOperations.ScannerPropertyInterface.Family.AllowRemoteControl != RemoteServer.IsRunning)
			{
				this.Restart();
			}
		}

		public void Restart()
		{
			this.Stop();
			this.Start();
		}

		private void Start()
		{
			if (this.options.GeneralOperations == null)
				return;
			this.configuration = new RemoteConfiguration(options.GeneralOperations.PreferenceSettings);
			// The config file is written before the permission checks, so it is refreshed even
			// when remote access stays off.
			this.configuration.WriteToRemoteConfigFile();
			if (!this.options.ScanOperations.ScannerPropertyInterface.Family.AllowRemoteControl)
			{
				return;
			}
			if (!this.options.GeneralOperations.PreferenceSettings.RemoteAccessAllowed.Value)
			{
				return;
			}

			this.HandleException(() =>
			{
				RemoteServer.Start();
			});
			this.HandleException(() =>
			{
				this.StartWebservice();
			});
			this.HandleException(() =>
			{
				RemoteBroadcastListener.Start(this.configuration.RemoteControlWebUrl);
			});
			this.HandleException(() =>
			{
				RemoteServer.Warmup(this.configuration.RemoteControlWebUrl);
			});
		}

		public void Stop()
		{
			try
			{
				RemoteServer.Stop();
				this.StopWebservice();
				RemoteBroadcastListener.Stop();
			}
			catch (Exception x)
			{
				string message = "Failed trying to stop remote access: " + x.Message;
				Log.WriteLine(Log.Level.Error, message);
			}
		}

		private void HandleException(Action action)
		{
			try
			{
				action();
			}
			catch (Exception x)
			{
				// Prefers the inner exception's message when one exists.
				var message = x.InnerException?.Message ?? x.Message;
				Log.WriteLine(Log.Level.Error, message);
				IxroRo.MessageBox.MessageBox.ShowDialog(this.options.Owner, message, "Error", MessageBoxButtons.OK);
			}
		}

		private void StartWebservice()
		{
			this.WebService = new RemoteWebService(this.StatusController)
			{
				Owner = this.options.Owner,
				ActionPanelViewModel = this.options.ActionPanelViewModel,
			};
			// Filling CommandFactory here is what lets pipe commands get their dependencies;
			// before the first StartWebservice the factory's static properties are unset.
			CommandFactory.SetHandler = this.options.SetHandler;
			CommandFactory.GeneralOperations = this.options.GeneralOperations;
			CommandFactory.ScanOperations = this.options.ScanOperations;
			CommandFactory.StateMachine = this.options.BusinessEngine.StateMachine;
			CommandFactory.MainForm = this.options.Owner;
		}

		private void StopWebservice()
		{
			if (this.WebService != null)
			{
				this.WebService.Dispose();
				this.WebService = null;
			}
		}
	}
}
