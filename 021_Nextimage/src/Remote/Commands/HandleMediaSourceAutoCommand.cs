namespace Nextimage.Remote.Commands
{
    using IxnoRel.Settings.Group;
    using static IxnoRel.Settings.TaskTab;
    using IxnoRel.StateMachine.ColorManagement;
    using IxnoRel.TaskEngine.Interfaces;

    /// <summary>
    /// contains the RemoteCommand to Take all needed actions after the
    /// identification of the media with the key-value pair. A '-' represents an empty media.
    /// </summary>
    public class HandleMediaSourceAutoCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets holds the printer settings used by the Print frame.
        /// </summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// Gets or sets the printer properties.
        /// </summary>
        public IPrinterPropertyInterface PrinterPropertyInterface
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the DestinationSettings object that holds the task information related to the Task and Color Management.
        /// </summary>
        public DestinationSettings DestinationSettings { get; set; }

        /// <summary>
        /// Gets or sets a reference to the ColorManagement object.
        /// </summary>
        public GalretiaColorManagement ColorManagement { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HandleMediaSourceAutoCommand"/> class.
        /// </summary>
        public HandleMediaSourceAutoCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Data is "printer,source,media,knownFlag". Fewer than four parts makes the indexing
            // below throw.
            string[] messageDataParts = Data.Split(',');

            string printerName = messageDataParts[0];
            // Switches the printer first, so that the capability checks below apply to the printer
            // named in the message.
            if (PrinterSettings.Printer.Value != messageDataParts[0])
            {
                RemoteCommand setPrinter = CommandFactory.InterpretPipeCommand(new INextimage.Pipes.CommandEventArgs(){Command = INextimage.Pipes.CommandType.PrinterSelect ,Data = printerName});
                setPrinter.Execute();
                // A failed printer switch passes that command's status and result straight back.
                if (!setPrinter.IsOk)
                {
                    CommandStatus = setPrinter.CommandStatus;
                    Result = setPrinter.Result;
                    return;
                }
            }

            // Without two-way communication and media-source support, the message is ignored: the
            // status is Ok and Result is "False".
            if (!PrinterPropertyInterface.IsBiDirectionalCommunicationSupported ||
                !PrinterPropertyInterface.IsBidirMediaSourcesSupported ||
                !PrinterPropertyInterface.IsBiDirectionalCommunicationUp)
            {
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
                Result = bool.FalseString;
                return;
            }

            string sourceName = messageDataParts[1];
            // A message about a source other than the printer's current one is ignored in the same
            // way.
            if (PrinterPropertyInterface.BidirMediaSourceName != sourceName)
            {
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
                Result = bool.FalseString;
                return;
            }

            string media = messageDataParts[2];

            bool isMediaKnownByPrinter;
            // A flag that is missing or not a boolean counts as false.
            bool.TryParse(messageDataParts[3], out isMediaKnownByPrinter);

            if (!isMediaKnownByPrinter)
            {
                // A media unknown to the printer cannot have a colour profile, so native colour
                // mode is forced.
                DestinationSettings.PrintColorManagementMode.Value = ColorManagementType.OFF;
                PrinterSettings.MediaName.ValueLocalized = media;
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
                Result = bool.TrueString;
                return;
            }

            bool isClcProfileAvailable = false;
            // The profile match uses the exact media name, case-sensitive.
            foreach (string validProfileName in ColorManagement.Clc.GetValidProfileNames())
            {
                isClcProfileAvailable = validProfileName == media;
                if (isClcProfileAvailable)
                {
                    break;
                }
            }

            // The media is set before colour mode and profile are chosen. When no profile matches,
            // native mode is used.
            PrinterSettings.MediaName.ValueLocalized = media;
            if (isClcProfileAvailable)
            {
                DestinationSettings.PrintColorManagementMode.Value = ColorManagementType.CLC;
                DestinationSettings.PrintCLCProfile.Value = media;
            }
            else
            {
                DestinationSettings.PrintColorManagementMode.Value = ColorManagementType.OFF;
            }

            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
            Result = bool.TrueString;
        }
    }
}
