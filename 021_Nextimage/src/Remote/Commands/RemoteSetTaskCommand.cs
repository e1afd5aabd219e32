/*
 * Switches the main form between the Scan and Copy tasks using a task value deserialized from
 * Data. SetMode is called directly on the calling thread rather than queued.
 */
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using INextimage.Pipes;
using INextimage.Status;

namespace Nextimage.Remote.Commands
{
    internal class RemoteSetTaskCommand : RemoteCommand
    {
        public RemoteSetTaskCommand(CommandType type) : base(type)
        {
        }

        public NextimageForm MainForm { get; set; }

        public SetHandler SetHandler { get; set; }

        public override void Execute()
        {
            // TaskType.Other or an unknown value changes nothing but still returns Ok.
            switch (SerializeHelper.Deserialize<ControlStatus.TaskType>(Data))
            {
                case ControlStatus.TaskType.Scan:
                    // Only the switch to Scan is blocked by an open set; switching to Copy is
                    // allowed while a set is open.
                    if (SetHandler.IsOpen)
                    {
                        CommandStatus = PipeCommandStatusType.WrongState;
                        return;
                    }
                    MainForm.SetMode(Visible.Scan);
                    break;
                case ControlStatus.TaskType.Copy:
                    MainForm.SetMode(Visible.Copy);
                    break;
            }

            CommandStatus = PipeCommandStatusType.Ok;
        }
    }
}
