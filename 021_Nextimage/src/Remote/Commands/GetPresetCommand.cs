/*
 * Answers remote queries about scan presets. One command returns the names of all presets and the
 * other returns the name of the one in use, both from the same preset store.
 */
using IxnoRel.Settings.Preset;
using INextimage.Pipes;
using System.Linq;

namespace Nextimage.Remote.Commands
{
    public class GetPresetListCommand : RemoteListCommand
    {
        #region Public Properties

        public GalretiaPresets Presets { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetPresetListCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // PresetsAll is turned into a list of names for RemoteListCommand's string-list
            // Result. An empty store gives an empty list.
            Result = Presets.PresetsAll.ToList();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }

    public class GetPresetCommand : RemoteCommand
    {
        #region Public Properties

        public GalretiaPresets Presets { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetPresetCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // CurrentPreset is returned as is. SetPresetCommand assigns this property and reads it
            // back to see whether a name was accepted.
            Result = Presets.CurrentPreset;
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
