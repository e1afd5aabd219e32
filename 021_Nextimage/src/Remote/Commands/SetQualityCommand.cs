/*
 * Sets print quality from a remote request using the localized quality name, the same form that
 * GetQualityCommand returns.
 */
using IxroRo;
using IxnoRel.Settings.Group;
using static IxnoRel.Settings.TaskTab;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class SetQualityCommand : RemoteCommand
    {
        #region Public Properties

        public PrinterSettings PrinterSettings { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SetQualityCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            PrinterSettings.Quality.ValueLocalized = Data;
            Result = PrinterSettings.Quality.ValueLocalized;
            // Ordinal comparison: Ok only when the setting reads back exactly the localized text
            // that was sent.
            CommandStatus = Result == Data ? PipeCommandStatusType.Ok : PipeCommandStatusType.Error;
        }

        #endregion Public Methods
    }
}
