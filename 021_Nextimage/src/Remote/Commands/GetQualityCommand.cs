/*
 * Answers remote queries about print quality. The list command returns the valid quality names,
 * and the value command returns the current quality in localized form.
 */
using IxnoRel.Settings.Group;
using INextimage.Pipes;
using System.Linq;

namespace Nextimage.Remote.Commands
{
    public class GetQualityListCommand : RemoteListCommand
    {
        #region Public Properties

        public PrinterSettings PrinterSettings { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetQualityListCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // The list comes from ValidEnumStrings, while the value command below reports
            // ValueLocalized.
            Result = PrinterSettings.Quality.ValidEnumStrings.ToList();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }

    public class GetQualityCommand : RemoteCommand
    {
        #region Public Properties

        public PrinterSettings PrinterSettings { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetQualityCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Returns localized text. SetQualityCommand writes ValueLocalized and compares the
            // read-back with the text it was sent, so clients exchange this form.
            Result = PrinterSettings.Quality.ValueLocalized;
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
