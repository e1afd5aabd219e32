/*
 * Listens on a named inter-process pipe for remote commands and answers each by writing a status
 * and result back into its event arguments. The constructor subscribes to the pipe's
 * CommandReceived event and starts the listening task. Disposal unsubscribes, cancels that task
 * and waits up to five seconds for it. Commands run on the owner form's UI thread when an owner is
 * set, except LaunchNextimage. HandleCommand rejects a command when remote access is off, the
 * version is not 1, or the scanner family disallows remote control; otherwise it builds the
 * command from the factory and runs it.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxroRo;
using TELSALIA.Logic.IO;
using INextimage.Pipes;
using Nextimage.Remote.Commands;
using IxroRo.Interfaces;

namespace Nextimage.Remote
{
	public class RemoteWebService : IDisposable
	{
		internal IStatusController StatusController { get; }

		/// <summary>
		/// The default comes from the BusinessEngine singleton when the object is created; the
		/// setter lets another instance be supplied.
		/// </summary>
		internal GalretiaScanOperations ScanOperations { get; set; } = BusinessEngine.Instance.ScanOperations;

		internal GalretiaGeneralOperations GeneralOperations { get; set; } = BusinessEngine.Instance.GeneralOperations;

		public RemoteHandler.StateType CurrentState
		{
			// Yields None when operations or handler are null.
			get => GeneralOperations?.RemoteHandler?.CurrentState ?? RemoteHandler.StateType.None;
			// The multipage-or-set preference is passed along, and is false when any link in that
			// chain is null.
			set => GeneralOperations?.RemoteHandler?.SetCurrentState(value, GeneralOperations?.PreferenceSettings?.MultipageOrSetMode?.Value ?? false);
		}

		public NextimageForm Owner { get; set; }

		public Galretia.SetupPanel.ActionPanel.ActionPanelViewModel ActionPanelViewModel { get; set; }

		private readonly InterProcessPipe nextimagePipe = new InterProcessPipe("Nextimage");
		private readonly Task listenToPipe;
		private readonly CancellationTokenSource cancelSource = new CancellationTokenSource();

		private bool disposed;

		public RemoteWebService(IStatusController statusController)
		{
			StatusController = statusController;
			nextimagePipe.CommandReceived += NextimagePipeOnCommandReceived; // must unsubscribe !!
			try
			{
				// The task is kept so that disposal can wait for the listener to end after
				// cancellation.
				listenToPipe = nextimagePipe.ListenForCommandsAsync(cancelSource.Token);
			}
			catch (AggregateException aex)
			{
				aex.Flatten();
				foreach (var ex in aex.InnerExceptions)
					Console.Out.WriteLine(@" exception, probably when cleaning up= {0}", ex.Message);
			}
		}


		/// <summary>
		/// With disposing false, the finalizer only sets the disposed flag.
		/// </summary>
		~RemoteWebService()
		{
			Dispose(false);
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Because of this flag, a second Dispose call does nothing.
			if (!disposed)
			{
				if (disposing)
				{
					// Dispose managed resources here...
					DisposeManagedResources();
				}

				disposed = true;
			}
		}

		private void DisposeManagedResources()
		{
			nextimagePipe.CommandReceived -= NextimagePipeOnCommandReceived;
			try
			{
				cancelSource.Cancel();
				// If the listener has not ended after 5000 ms, disposal goes on anyway. Exceptions
				// here are swallowed.
				listenToPipe.Wait(5000);
				cancelSource.Dispose();
			}
			catch
			{
				// intentionally left empty
			}
		}


		internal void NextimagePipeOnCommandReceived(object sender, CommandEventArgs args)
		{
			var invokeGui = Owner != null;

			// LaunchNextimage runs on the pipe's thread even when a form is set.
			if (args.Command == CommandType.LaunchNextimage)
			{
				invokeGui = false;
			}

			// Invoke blocks until HandleCommand returns, so args already holds the answer when
			// this handler returns.
			if (invokeGui)
				Owner.Invoke(new Action<CommandEventArgs>(HandleCommand), args);
			else
				HandleCommand(args);
		}

		internal void HandleCommand(CommandEventArgs args)
		{
			if (!GeneralOperations.PreferenceSettings.RemoteAccessAllowed.Value)
			{
				args.CommandStatus = PipeCommandStatusType.Failure;
				args.Result = Properties.Resources.ErrorMessageRemoteAccessNotAllowed;
				return;
			}

			// Remote mode is switched on only after the access check passes.
			AppMode.RemoteMode = true;
			try
			{
				CtxLog.Log.D($"Version: {args.Version}, Command: {args.Command}, Data: {args.Data ?? "null"}");

				if (args.Version != 1)
				{
					args.CommandStatus = PipeCommandStatusType.Failure;
					args.Result = $"PipeCommand not correct version: expected v.1, got v.{args.Version}.";
					return;
				}

				RemoteCommand cmd;

				if (!ScanOperations.ScannerPropertyInterface.Family.AllowRemoteControl)
				{
					var scannerName = ScanOperations.ScannerSettings.Scanner.Value;

					args.CommandStatus = PipeCommandStatusType.Failure;
					args.Result = string.Format(Properties.Resources.RemoteCommandNotSupported, scannerName);

					return;
				}

				cmd = CommandFactory.InterpretPipeCommand(args);

				cmd?.Execute();
				// A list command keeps its list in its own Result; it is answered as JSON.
				var result = cmd is RemoteListCommand list ? SerializeHelper.Serialize(list.Result) : cmd.Result;
				CtxLog.Log.D("Result: " + (result ?? "null"));

				// The command's own status goes into the answer, with its Result unless it failed.
				args.CommandStatus = cmd.CommandStatus;
				// A failed command sends a null Result, even if the command set a message.
				if (args.CommandStatus != PipeCommandStatusType.Failure)
				{
					args.Result = result;
				}
				else
				{
					args.Result = null;
				}
			}
			catch (Exception e)
			{
				CtxLog.Log.LogException(e);
				CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, e.Message);
				// Any exception becomes a Failure whose result is the exception message.
				args.CommandStatus = PipeCommandStatusType.Failure;
				args.Result = e.Message;
			}
		}
	}
}
