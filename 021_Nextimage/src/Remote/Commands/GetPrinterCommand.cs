/*
 * Answers remote queries about printers. The list command returns printer presets with hot folders
 * filtered out, and the value command returns the printer currently chosen in the printer
 * settings.
 */
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;
using INextimage.Pipes;
using System.Linq;

namespace Nextimage.Remote.Commands
{
    public class GetPrinterListCommand : RemoteListCommand
    {
        #region Public Properties

        public IPrinterPropertyInterface PrinterProperty { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetPrinterListCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // IsHotFolder is called statically on the concrete PrinterPropertyInterface class,
            // while the presets come from the injected interface instance. Any preset for which it
            // returns true is left out of the reply.
            Result =  PrinterProperty.PrinterPresets.Where(preset => !PrinterPropertyInterface.IsHotFolder(preset)).ToList();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }

    public class GetPrinterCommand : RemoteCommand
    {
        #region Public Properties

        public PrinterSettings PrinterSettings { get; set; }

        public PrinterPropertyInterface Properties { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetPrinterCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // No hot-folder filtering is applied here; the stored printer value is returned
            // unchanged.
            Result = PrinterSettings.Printer.Value;
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
