/*
 * Switches set mode from a boolean deserialized from Data, refusing with WrongState while a set is
 * open. Once past that check, the remote session path is cleared even if the new value does not
 * take, and Ok is reported only when the read-back matches.
 */
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.ActionPanel;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    internal class RemoteSetSetModeCommand : RemoteCommand
    {
        public RemoteSetSetModeCommand(CommandType type)
            : base(type)
        {
        }

        public IActionPanelHandler ActionPanelHandler { get; set; }

        public SetHandler SetHandler { get; set; }

        public RemoteHandler Remote { get; set; }

        public Visible Mode { get; set; }

        public override void Execute()
        {
            if (SetHandler.IsOpen)
            {
                CommandStatus = PipeCommandStatusType.WrongState;
                return;
            }
            bool setMode = SerializeHelper.Deserialize<bool>(Data);
            ActionPanelHandler.SetMode.Value = setMode;
            Remote.SessionPath = "";
            CommandStatus = ((ActionPanelHandler.SetMode.Value == setMode) ? PipeCommandStatusType.Ok : PipeCommandStatusType.WrongState);
        }
    }
}
