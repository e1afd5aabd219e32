using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    /// <summary>
    /// The copy app's Refresh: answers the program's own values of the settings that the copy
    /// app sends it commands for, as JSON under the names of the web remote's settings, so that
    /// the page shows the program's state. Media source and media are left out: the copy app asks
    /// the printer for them each time it shows them (GetInputAutoMedia), and a printer without
    /// two-way communication has none.
    /// </summary>
    public class RefreshApplicationCommand : RemoteCommand
    {
        public GalretiaScanOperations ScanOperations { get; set; }

        public PrinterSettings PrinterSettings { get; set; }

        public PreferencesSettings PreferenceSettings { get; set; }

        public RefreshApplicationCommand(CommandType type)
            : base(type)
        {
        }

        public override void Execute()
        {
            Result = SerializeHelper.Serialize(new
            {
                Preset = ScanOperations.Presets.CurrentPreset,
                SoftHandling = ScanOperations.ScannerSettings.SoftLoad.Value,
                Printer = PrinterSettings.Printer.Value,
                Copies = PrinterSettings.Copies.Value,
                PrintPreview = PreferenceSettings.PreviewMode.Value,
                CLC = ScanOperations.DestinationSettings.PrintColorManagementMode.Value == ColorManagementType.CLC,
            });
            CommandStatus = PipeCommandStatusType.Ok;
        }
    }
}
