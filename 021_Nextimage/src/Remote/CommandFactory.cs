using IxnoRel.StateMachine;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using System.Windows.Forms;
using INextimage.Pipes;
using Nextimage.Remote.Commands;

namespace Nextimage.Remote
{
	/// <summary>
	/// Static command builder; its properties must be set before InterpretPipeCommand is called, or
	/// the creators throw on null.
	/// </summary>
	public static class CommandFactory
	{
		public static SetHandler SetHandler { get; set; }
		public static GalretiaScanOperations ScanOperations { get; set; }
		public static GalretiaGeneralOperations GeneralOperations { get; set; }
		public static StateMachine StateMachine { get; set; }
		public static NextimageForm MainForm { get; set; }

		public static RemoteCommand InterpretPipeCommand(CommandEventArgs args)
		{
			RemoteCommand command = CreateCommand(args.Command);
			// Unknown command types yield null and are returned as such to the caller.
			if (command != null)
			{
				command.Data = args.Data;
				// Every created command starts in production mode; a command may change this when
				// it executes.
				command.CommandStatus = PipeCommandStatusType.ProductionMode;
			}
			return command;
		}

		private static RemoteCommand CreateCommand(CommandType type)
		{
			switch (type)
			{
				case CommandType.RemoteGetInfo:
					return CreateRemoteGetInfoCommand(type);
				
				case CommandType.RemoteSetBatchMode:
					return CreateRemoteSetBatchModeCommand(type);
				
				case CommandType.RemoteCancel:
					return CreateRemoteCancelCommand(type);
				case CommandType.RemoteDelete:
					return CreateRemoteDeleteCommand(type);
				case CommandType.RemoteDeleteSet:
					return CreateRemoteDeleteSetCommand(type);
				case CommandType.RemoteRescan:
					return CreateRemoteRescanCommand(type);
				case CommandType.RemoteSetPreset:
					return CreateRemoteSetPresetCommand(type);
				case CommandType.RemoteSetFavoritePreset:
					return CreateRemoteSetFavoritePresetCommand(type);
				case CommandType.RemoteSetPreviewMode:
					return CreateRemoteSetPreviewModeCommand(type);
				case CommandType.RemoteSetSetMode:
					return CreateRemoteSetSetModeCommand(type);
				case CommandType.RemotePrint:
					return CreateRemotePrintCommand(type);
				case CommandType.RemoteScan:
					return CreateRemoteScanCommand(type);
				case CommandType.RemoteSetTask:
					return CreateRemoteSetTaskCommand(type);
				case CommandType.RemoteMessageClicked:
					return CreateRemoteMessageClickedCommand(type);
				default:
					return null;
			}
		}

		private static RemoteCommand CreateRemoteSetTaskCommand(CommandType type)
		{
			return new RemoteSetTaskCommand(type)
			{
				MainForm = MainForm,
				SetHandler = SetHandler,
			};
		}

		private static RemoteCommand CreateRemoteScanCommand(CommandType type)
		{
			// Mode is read when the command is created, not when it runs.
			return new RemoteScanCommand(type)
			{
				ActionPanelHandler = MainForm.ActionPanelHandler,
				MainForm = MainForm,
				Mode = MainProvider.StateMachineProperties.Mode,
				Remote = GeneralOperations.RemoteHandler,
			};
		}

		private static RemoteCommand CreateRemoteRescanCommand(CommandType type)
		{
			return new RemoteRescanCommand(type)
			{
				MainForm = MainForm,
				Remote = GeneralOperations.RemoteHandler,
			};
		}

		private static RemoteCommand CreateRemoteDeleteCommand(CommandType type)
		{
			return new RemoteDeleteCommand(type)
			{
				MainForm = MainForm,
				Remote = GeneralOperations.RemoteHandler,
			};
		}

		private static RemoteCommand CreateRemoteDeleteSetCommand(CommandType type)
		{
			return new RemoteDeleteSetCommand(type)
			{
				MainForm = MainForm,
				ActionPanelHandler = MainForm.ActionPanelHandler,
				SetHandler = SetHandler,
				Remote = GeneralOperations.RemoteHandler,
			};
		}

		private static RemoteCommand CreateRemotePrintCommand(CommandType type)
		{
			return new RemotePrintCommand(type)
			{
				MainForm = MainForm,
				Mode = MainProvider.StateMachineProperties.Mode,
				Remote = GeneralOperations.RemoteHandler,
				ActionPanelHandler = MainForm.ActionPanelHandler,
			};
		}

		private static RemoteCommand CreateRemoteSetPreviewModeCommand(CommandType type)
		{
			return new RemoteSetPreviewModeCommand(type)
			{
				ActionPanelHandler = MainForm.ActionPanelHandler,
			};
		}

		private static RemoteCommand CreateRemoteSetSetModeCommand(CommandType type)
		{
			return new RemoteSetSetModeCommand(type)
			{
				ActionPanelHandler = MainForm.ActionPanelHandler,
				SetHandler = SetHandler,
				Remote = GeneralOperations.RemoteHandler,
				Mode = MainProvider.StateMachineProperties.Mode
			};
		}

		private static RemoteCommand CreateRemoteSetPresetCommand(CommandType type)
		{
			return new RemoteSetPresetCommand(type)
			{
				Presets = ScanOperations.Presets,
			};
		}

		private static RemoteCommand CreateRemoteSetFavoritePresetCommand(CommandType type)
		{
			return new RemoteSetFavoritePresetCommand(type)
			{
				Presets = ScanOperations.Presets,
			};
		}

		private static RemoteCommand CreateRemoteCancelCommand(CommandType type)
		{
			return new RemoteCancelCommand(type)
			{
				MainForm = MainForm,
				Mode = MainProvider.StateMachineProperties.Mode,
				Remote = GeneralOperations.RemoteHandler,
			};
		}

		private static RemoteCommand CreateRemoteSetBatchModeCommand(CommandType type)
		{
			return new RemoteSetBatchModeCommand(type)
			{
				ActionPanelHandler = MainForm.ActionPanelHandler,
			};
		}

		private static RemoteCommand CreateRemoteGetInfoCommand(CommandType type)
		{
			// GetInfo receives every settings group so it can describe the whole application state
			// in one reply.
			return new RemoteGetInfoCommand(type)
			{
				ActionModel = MainForm.ActionPanelHandler.ActionPanelViewModel,
				ActionStateModel = MainForm.ActionPanelHandler.ActionStateViewModel,
				File = ScanOperations.DestinationSettings,
				MainForm = MainForm,
				Original = ScanOperations.OriginalSettingsScan,
				PaperSeries = GeneralOperations.PaperSeries,
				Preference = GeneralOperations.PreferenceSettings,
				Presets = ScanOperations.Presets,
				Printer = GeneralOperations.PrinterSettings,
				PrinterInterface = GeneralOperations.PrinterPropertyInterface,
				Remote = GeneralOperations.RemoteHandler,
				Scanner = ScanOperations.ScannerSettings,
				ScannerInterface = ScanOperations.ScannerPropertyInterface,
				StateMachine = MainProvider.StateMachineProperties,
				SetHandler = SetHandler
			};
		}

		private static RemoteCommand CreateRemoteMessageClickedCommand(CommandType type)
		{
			return new RemoteMessageClickedCommand(type)
			{
				MainForm = MainForm,
			};
		}
	}
}
