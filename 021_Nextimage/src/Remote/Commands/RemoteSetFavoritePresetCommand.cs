using IxnoRel.Settings.Preset;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    internal class RemoteSetFavoritePresetCommand : RemoteCommand
    {
        public RemoteSetFavoritePresetCommand(CommandType type) : base(type)
        {
        }

        public CtxPresets Presets { get; set; }

        public override void Execute()
        {
            var options = SerializeHelper.Deserialize<FavoritePresetOptions>(Data);
            // Any operation other than Delete is treated as Save.
            switch (options.Operation)
            {
                case FavoritePresetOptions.OperationType.Delete:
                    Helpers.FavoritePresetStorage.Remove(options.Preset);
                    break;

                case FavoritePresetOptions.OperationType.Save:
                default:
                    Helpers.FavoritePresetStorage.Add(options.Preset);
                    break;
            }

            CommandStatus = PipeCommandStatusType.Ok;
        }
    }
}
