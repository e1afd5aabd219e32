/*
 * Selects the printer from a remote request and replies with the printer name the settings kept.
 */
using IxroRo;
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine.Interfaces;
using static IxnoRel.Settings.TaskTab;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class SetPrinterCommand : RemoteCommand
    {
        #region Public Properties

        public PrinterSettings PrinterSettings { get; set; }

        public IPrinterPropertyInterface PrinterPropertyInterface { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SetPrinterCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            PrinterSettings.Printer.Value = Data;
            Result = PrinterSettings.Printer.Value;
            // Error when the setting holds anything other than the exact string sent. The
            // comparison is ordinal and case-sensitive.
            CommandStatus = Result == Data ? PipeCommandStatusType.Ok : PipeCommandStatusType.Error;
        }

        #endregion Public Methods
    }
}
