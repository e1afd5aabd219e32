/*
 * Sets the copy count from a remote request after switching the main form to scan mode, and
 * replies with the number the setting kept.
 */
using IxroRo;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using static IxnoRel.Settings.TaskTab;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class SetNoOfCopiesCommand : RemoteCommand
    {
        #region Public Properties

        public PrinterSettings PrinterSettings { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SetNoOfCopiesCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            // int.Parse throws on non-numeric or null data, so no status is set in that case.
            int copies = int.Parse(Data);
            PrinterSettings.Copies.Value = copies;
            Result = PrinterSettings.Copies.Value.ToString();
            // Error when the stored number's text differs from what was sent. For example, "5" is
            // Ok, but " 5" parses to 5 and reads back as "5", which gives Error.
            CommandStatus = Result == Data ? PipeCommandStatusType.Ok : PipeCommandStatusType.Error;
        }

        #endregion Public Methods
    }
}
