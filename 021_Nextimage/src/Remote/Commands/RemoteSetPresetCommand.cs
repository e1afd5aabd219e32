/*
 * Makes the preset named by Data current and reads it back. WrongState means the current preset
 * afterwards differs from Data.
 */
using IxnoRel.Settings.Preset;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    internal class RemoteSetPresetCommand : RemoteCommand
    {
        public RemoteSetPresetCommand(CommandType type) : base(type)
        {
        }

        public GalretiaPresets Presets { get; set; }

        public override void Execute()
        {
            Presets.CurrentPreset = Data;
            CommandStatus = ((Presets.CurrentPreset == Data) ? PipeCommandStatusType.Ok : PipeCommandStatusType.WrongState);
        }
    }
}
