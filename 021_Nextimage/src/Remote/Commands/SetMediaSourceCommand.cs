namespace Nextimage.Remote.Commands
{
    using System.Collections.Generic;
    using System.Threading;
    using IxnoRel.Settings.Group;
    using static IxnoRel.Settings.TaskTab;

    /// <summary>
    /// Set the current source selected in the Source control in task tab.
    /// </summary>
    public class SetMediaSourceCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets holds the printer settings used by the Print frame.
        /// </summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// Gets or sets the main form.
        /// </summary>
        public NextimageForm MainForm { get; set; }

        /// <summary>
        /// Holds the three follow-up commands. Items are added on each Execute and never removed,
        /// so calling Execute again grows the list.
        /// </summary>
        internal readonly IList<RemoteCommand> commands = new List<RemoteCommand>(3);

        /// <summary>
        /// Initializes a new instance of the <see cref="SetMediaSourceCommand"/> class.
        /// </summary>
        public SetMediaSourceCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            MainForm.SetMode(Visible.Copy);

            BuildMediaSourceCommands();
            ExecuteMediaSourceCommands();
        }


        private void BuildMediaSourceCommands()
        {
            // Follow-up queries, run in this order once the source has been switched.
            commands.Add(CommandFactory.InterpretPipeCommand(new INextimage.Pipes.CommandEventArgs(){Command = INextimage.Pipes.CommandType.BidirMediaSourceAutoCalculated}));
            commands.Add(CommandFactory.InterpretPipeCommand(new INextimage.Pipes.CommandEventArgs() { Command = INextimage.Pipes.CommandType.PrintedMediaWidth }));
            commands.Add(CommandFactory.InterpretPipeCommand(new INextimage.Pipes.CommandEventArgs() { Command = INextimage.Pipes.CommandType.MediaSize }));
        }

        private void ExecuteMediaSourceCommands()
        {
            // An empty Data selects the first valid source. If the printer has no sources at all,
            // the command returns with its status unchanged.
            if (string.IsNullOrEmpty(Data))
            {
                if (PrinterSettings.BidirMediaSourceName.ValidEnumStrings.Count == 0)
                {
                    return;
                }
                else
                {
                    Data = PrinterSettings.BidirMediaSourceName.ValidEnumStrings[0];
                }
            }

            PrinterSettings.BidirMediaSourceName.ValueLocalized = Data;
            Result = PrinterSettings.BidirMediaSourceName.ValueLocalized;
            // The selection counts as failed when the setting reads back a different value, for
            // example when the name is not valid for the printer.
            CommandStatus = Result == Data ? INextimage.Pipes.PipeCommandStatusType.Ok : INextimage.Pipes.PipeCommandStatusType.ActionFailed;

            if (CommandStatus != INextimage.Pipes.PipeCommandStatusType.Ok)
            {
                return;
            }

            // Wait for the printer to deliver Printed Media Width and Media Sizes.
            Thread.Sleep(3500);

            // Runs the commands in order and stops at the first one that fails. Their results are
            // not copied into this command's Result.
            foreach (var command in commands)
            {
                command.Execute();
                if (command.CommandStatus != INextimage.Pipes.PipeCommandStatusType.Ok)
                {
                    return;
                }
            }
        }
    }
}
