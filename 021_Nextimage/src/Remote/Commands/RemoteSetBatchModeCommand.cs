/*
 * Sets batch mode from a boolean deserialized from Data, on the calling thread, then reads it
 * back. The status is Ok only when the property now holds the requested value, and WrongState
 * otherwise.
 */
using Galretia.SetupPanel.ActionPanel;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    internal class RemoteSetBatchModeCommand : RemoteCommand
    {
        public RemoteSetBatchModeCommand(CommandType type)
            : base(type)
        {
        }

        public IActionPanelHandler ActionPanelHandler { get; set; }

        public override void Execute()
        {
            bool batchMode = SerializeHelper.Deserialize<bool>(Data);
            ActionPanelHandler.BatchMode.Value = batchMode;
            CommandStatus = ((ActionPanelHandler.BatchMode.Value == batchMode) ? PipeCommandStatusType.Ok : PipeCommandStatusType.WrongState);
        }
    }
}
