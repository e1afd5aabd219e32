/*
 * Sets preview mode from a boolean deserialized from Data, then reads it back. The status is
 * WrongState when the property did not take the requested value, and Ok otherwise.
 */
using Galretia.SetupPanel.ActionPanel;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    internal class RemoteSetPreviewModeCommand : RemoteCommand
    {
        public RemoteSetPreviewModeCommand(CommandType type)
            : base(type)
        {
        }

        public IActionPanelHandler ActionPanelHandler { get; set; }

        public override void Execute()
        {
            bool previewMode = SerializeHelper.Deserialize<bool>(Data);
            ActionPanelHandler.PreviewMode.Value = previewMode;
            CommandStatus = ((ActionPanelHandler.PreviewMode.Value != previewMode) ? PipeCommandStatusType.WrongState : PipeCommandStatusType.Ok);
        }
    }
}
