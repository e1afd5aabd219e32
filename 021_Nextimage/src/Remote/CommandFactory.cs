/*
 * Turns a command received over the pipe into a RemoteCommand ready to run. InterpretPipeCommand
 * has CreateCommand pick the command class for the command type and hand it its collaborators,
 * read from the static properties at that moment. It then lets CommandData narrow the payload and
 * stamps the command as production mode. The static properties are shared by every command and are
 * filled in by Remote when it starts its web service, so commands must not be created before that.
 * Types the switch does not list produce null, and the caller gets null back with no data
 * attached.
 */
using System.Collections.Generic;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ColorManagement;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using System.Windows.Forms;
using INextimage.Pipes;
using Nextimage.Remote.Commands;

namespace Nextimage.Remote
{
	/// <summary>
	/// Keeps no per-command state: each call builds a fresh command object, so two commands of the
	/// same type never share an instance, but all of them share the objects behind the static
	/// properties.
	/// </summary>
	public static class CommandFactory
	{
		/// <summary>
		/// Set together by Remote.StartWebservice; each property is read again on every
		/// CreateCommand call, so a value replaced later reaches only commands built after the
		/// change.
		/// </summary>
		public static SetHandler SetHandler { get; set; }
		public static GalretiaScanOperations ScanOperations { get; set; }
		public static GalretiaGeneralOperations GeneralOperations { get; set; }
		public static StateMachine StateMachine { get; set; }
		public static NextimageForm MainForm { get; set; }

		/// <summary>
		/// Entry point for pipe traffic: returns a configured command, or null for a command type
		/// with no case in CreateCommand, in which case args.Data is not examined and no status is
		/// set.
		/// </summary>
		public static RemoteCommand InterpretPipeCommand(CommandEventArgs args)
		{
			RemoteCommand command = CreateCommand(args.Command);
			if (command != null)
			{
				// Data is attached only once the command exists, because CommandData needs the
				// command type to know which setting, if any, to pull out of a JSON settings
				// object.
				command.Data = CommandData(args.Command, args.Data);
				// Every command built here starts as ProductionMode; a command's Execute may
				// replace it, as RemoteCancelCommand does by setting NotSet.
				command.CommandStatus = PipeCommandStatusType.ProductionMode;
			}
			return command;
		}

		/// <summary>
		/// Maps each command type to one command class and injects its dependencies as property
		/// initialisers. Several types can share one class, which then receives the type and tells
		/// them apart itself. Members such as GeneralOperations.PrinterSettings or
		/// MainForm.ActionPanelHandler are dereferenced here, so GeneralOperations, ScanOperations
		/// and, for the cases that read through it, MainForm must already be set.
		/// </summary>
		private static RemoteCommand CreateCommand(CommandType type)
		{
			switch (type)
			{
				// The Remote... cases delegate to the Create... methods at the bottom of the
				// class; the later cases build their command inline.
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
				// The copy-app commands of the web remote.
				case CommandType.GetButtonList:
					return new GetButtonsCommand(type);
				case CommandType.ClickButton:
					return new SetButtonPushedCommand(type) { MainForm = MainForm };
				case CommandType.GetMenuStatus:
				case CommandType.GetStatusMessage:
				case CommandType.GetScanValueByMenuId:
					// Three query types share GetStatusCommand; the type passed to its constructor
					// is what differs between menu status, status message and scan value by menu
					// id.
					return new GetStatusCommand(type) { MainForm = MainForm, StateMachine = StateMachine };
				case CommandType.CancelMenu:
					return new SetStatusCommand(type) { MainForm = MainForm };
				case CommandType.Event:
					return new IsScanningCommand(type) { StateMachine = StateMachine };
				// Both types build SetClcProfileCommand; for ApplyCLC, CommandData first reduces a
				// JSON settings object to its CLC value, while SetInputOutputCLCMode data passes
				// through as sent.
				case CommandType.SetInputOutputCLCMode:
				case CommandType.ApplyCLC:
					return CreateSetClcProfileCommand(type);
				case CommandType.SetInputRoll:
					return new SetMediaSourceCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings, MainForm = MainForm };
				case CommandType.GetInputAutoMedia:
					return new GetMediaCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings };
				case CommandType.SetInputMedia:
					return CreateSetMediaCommand(type);
				case CommandType.PrintCLCPage:
					return new PrintStartCommand(type) { MainForm = MainForm, PreferencesSettings = GeneralOperations.PreferenceSettings };
				case CommandType.ScanCLCPage:
					return CreateCreateCLCProfileCommand(type);
				case CommandType.CancelCLC:
					return new DeleteCLCProfileCommand(type) { PrinterProperties = GeneralOperations.PrinterPropertyInterface, ColorManagement = ScanOperations.ColorManagement };
				case CommandType.SetSoftHandling:
					return new SetSoftHandlingCommand(type) { ScanOperations = ScanOperations, MainForm = MainForm };
				case CommandType.GetDefaultPrinter:
					return new GetPrinterCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings };
				case CommandType.IsDefaultPrinterColorful:
					return new GetIsColorPrinterCommand(type) { Properties = GeneralOperations.PrinterPropertyInterface };
				case CommandType.ShowPreview:
					return new SetPrintPreviewCommand(type) { PreferenceSettings = GeneralOperations.PreferenceSettings, MainForm = MainForm };
				case CommandType.QueryMaximumCopies:
					return new GetMaxNoOfCopiesCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings };
				// SetCopies carries no count: it answers the program's count, which the page then
				// stores. The count chosen on the page is sent with PrintPreviewCopies.
				case CommandType.SetCopies:
					return new GetNoOfCopiesCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings };
				case CommandType.PrintPreviewCopies:
					// When the page sends its whole settings object, CommandData has already
					// reduced it to the Copies value before this command sees it.
					return new SetNoOfCopiesCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings, MainForm = MainForm };
				case CommandType.RefreshApplication:
					return new RefreshApplicationCommand(type) { ScanOperations = ScanOperations, PrinterSettings = GeneralOperations.PrinterSettings, PreferenceSettings = GeneralOperations.PreferenceSettings };
				case CommandType.LogWarning:
					return new LogWarningCommand(type);
				case CommandType.GetPrinterList:
					return new GetPrinterListCommand(type) { PrinterProperty = GeneralOperations.PrinterPropertyInterface };
				case CommandType.GetPresetList:
					return new GetPresetListCommand(type) { Presets = ScanOperations.Presets };
				case CommandType.GetInputSizeList:
					return new GetInputSizeListCommand(type) { PaperSeries = GeneralOperations.PaperSeries };
				case CommandType.GetResolutionList:
					return new GetResolutionListCommand(type) { ScannerPropertyInterface = ScanOperations.ScannerPropertyInterface };
				case CommandType.GetQualityList:
					return new GetQualityListCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings };
				case CommandType.GetMediaSourceNames:
					return new GetMediaSourceNamesCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings };
				case CommandType.SetInputSize:
					return new SetInputSizeCommand(type) { ScanOperations = ScanOperations, MainForm = MainForm };
				case CommandType.SetResolution:
					return new SetResolutionCommand(type) { ScannerSettings = ScanOperations.ScannerSettings, MainForm = MainForm };
				case CommandType.SetQuality:
					return new SetQualityCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings, MainForm = MainForm };
				case CommandType.SetPositionAfterScan:
					return new SetPositionAfterScanCommand(type) { ScanOperations = ScanOperations, MainForm = MainForm };
				// Commands the program sends to itself while it handles the ones above.
				case CommandType.PrinterSelect:
					return new SetPrinterCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings, PrinterPropertyInterface = GeneralOperations.PrinterPropertyInterface, MainForm = MainForm };
				case CommandType.BidirMediaSourceAutoCalculated:
					return new GetMediaSourceMediasCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings };
				case CommandType.PrintedMediaWidth:
					return new GetMediaSourceWidthsCommand(type) { PrinterSettings = GeneralOperations.PrinterSettings, PreferencesSettings = GeneralOperations.PreferenceSettings };
				case CommandType.MediaSize:
					return new GetMediaListCommand(type) { PrinterProperties = GeneralOperations.PrinterPropertyInterface };
				// Any CommandType member without a case lands here; InterpretPipeCommand hands the
				// null straight back.
				default:
					return null;
			}
		}

		/// <summary>
		/// The copy-app pages of the web remote send their stored settings (JSON) as the data of
		/// these commands; each command takes the one setting it acts on.
		/// </summary>
		private static readonly Dictionary<CommandType, string> settingOfCommand = new Dictionary<CommandType, string>
		{
			{ CommandType.ApplyCLC, "CLC" },
			{ CommandType.SetSoftHandling, "SoftHandling" },
			{ CommandType.ShowPreview, "PrintPreview" },
			{ CommandType.PrintPreviewCopies, "Copies" },
		};

		/// <summary>
		/// Returns the payload a command should see. Null data, data not starting with an opening
		/// brace and any command type missing from settingOfCommand pass through unchanged. For a
		/// mapped type the text is parsed as a JSON object and the mapped setting is returned as a
		/// string: ApplyCLC with {"CLC":"On","Copies":"2"} gives On.
		/// </summary>
		private static string CommandData(CommandType type, string data)
		{
			string setting;
			// The brace test, made after trimming leading whitespace, keeps non-JSON payloads away
			// from the parser; data that starts with a brace but is not a valid JSON object still
			// makes JObject.Parse throw out of InterpretPipeCommand.
			if (data == null || !data.TrimStart().StartsWith("{") || !settingOfCommand.TryGetValue(type, out setting))
				return data;
			// A settings object without the mapped key yields null through the ?. operator, so the
			// command then receives null data rather than the whole object.
			return Newtonsoft.Json.Linq.JObject.Parse(data)[setting]?.ToString();
		}

		private static RemoteCommand CreateSetClcProfileCommand(CommandType type)
		{
			return new SetClcProfileCommand(type)
			{
				DestinationSettings = ScanOperations.DestinationSettings,
				ColorManagement = ScanOperations.ColorManagement,
				PrinterSettings = GeneralOperations.PrinterSettings,
			};
		}

		private static RemoteCommand CreateSetMediaCommand(CommandType type)
		{
			return new SetMediaCommand(type)
			{
				ColorManagement = ScanOperations.ColorManagement,
				PrinterSettings = GeneralOperations.PrinterSettings,
				PrinterProperties = GeneralOperations.PrinterPropertyInterface,
				DestinationSettings = ScanOperations.DestinationSettings,
				MainForm = MainForm,
			};
		}

		private static RemoteCommand CreateCreateCLCProfileCommand(CommandType type)
		{
			// A new GalretiaWizardCLC is created for each ScanCLCPage command, so no wizard
			// instance is reused between commands built here.
			return new CreateCLCProfileCommand(type)
			{
				PrinterProperties = GeneralOperations.PrinterPropertyInterface,
				ColorManagement = ScanOperations.ColorManagement,
				CLCWizard = new GalretiaWizardCLC(false),
				MainForm = MainForm,
			};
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
			// Mode is read from MainProvider.StateMachineProperties when the command is built, not
			// when it runs; the Scan, Print, Cancel and SetSetMode commands all take it this way.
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
			// Reads through MainForm.ActionPanelHandler and both operations objects, so it needs
			// MainForm, ScanOperations, GeneralOperations and SetHandler set; its state machine
			// comes from MainProvider.StateMachineProperties, not the StateMachine property.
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
