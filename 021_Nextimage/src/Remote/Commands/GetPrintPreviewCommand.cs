/*
 * Answers a remote query with whether print preview is turned on in the preferences.
 */
using IxnoRel.Settings.Group;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetPrintPreviewCommand : RemoteCommand
    {
        #region Public Properties

        public PreferencesSettings PreferenceSettings { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetPrintPreviewCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Gives "True" or "False". SetPrintPreviewCommand compares its own reply against text
            // of the same form.
            Result = PreferenceSettings.PreviewMode.Value.ToString();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
