/*
 * Adds or removes a preset name in the favorite-preset storage using options deserialized from
 * Data, and reports Ok after either operation. RemoteGetInfoCommand reads the same storage to
 * split presets into star and normal lists.
 */
using IxnoRel.Settings.Preset;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    internal class RemoteSetFavoritePresetCommand : RemoteCommand
    {
        public RemoteSetFavoritePresetCommand(CommandType type) : base(type)
        {
        }

        public GalretiaPresets Presets { get; set; }

        public override void Execute()
        {
            var options = SerializeHelper.Deserialize<FavoritePresetOptions>(Data);
            // Any operation other than Remove is treated as Add.
            switch (options.Operation)
            {
                case FavoritePresetOptions.OperationType.Remove:
                    Helpers.FavoritePresetStorage.Remove(options.Preset);
                    break;

                case FavoritePresetOptions.OperationType.Add:
                default:
                    Helpers.FavoritePresetStorage.Add(options.Preset);
                    break;
            }

            CommandStatus = PipeCommandStatusType.Ok;
        }
    }
}
