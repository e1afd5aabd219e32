/*
 * Selects a scan preset by name from a remote request and checks the choice by reading it back.
 */
using IxroRo;
using IxnoRel.Settings.Preset;
using static IxnoRel.Settings.TaskTab;
using INextimage.Pipes;
using Nextimage.Properties;

namespace Nextimage.Remote.Commands
{
    public class SetPresetCommand : RemoteCommand
    {
        #region Public Properties

        public GalretiaPresets Presets { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SetPresetCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            // Success is judged by reading CurrentPreset back. If the store does not take the
            // name, the read-back differs from Data.
            Presets.CurrentPreset = Data;
            Result = Presets.CurrentPreset;
            CommandStatus = Result == Data ? PipeCommandStatusType.Ok : PipeCommandStatusType.Error;
            if (CommandStatus == PipeCommandStatusType.Error)
            {
                // The read-back name is replaced by a resource-formatted error text that contains
                // the requested name.
                Result = string.Format(Resources.PresetSetCommandError, Data);
            }
        }

        #endregion Public Methods
    }
}
