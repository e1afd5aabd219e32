/*
 * Turns print preview on or off from a remote request and replies with the stored setting.
 */
using IxroRo;
using IxnoRel.Settings.Group;
using static IxnoRel.Settings.TaskTab;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class SetPrintPreviewCommand : RemoteCommand
    {
        #region Public Properties

        public PreferencesSettings PreferenceSettings { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SetPrintPreviewCommand( CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            bool enablePrintPreview;
            // TryParse accepts "true" or "false" in any case and yields false for anything else,
            // so unreadable data turns preview off.
            bool.TryParse(Data, out enablePrintPreview);
            PreferenceSettings.PreviewMode.Value = enablePrintPreview;
            Result = PreferenceSettings.PreviewMode.Value.ToString();
            // The reply is "True" or "False", so only data spelled exactly that way is Ok. For
            // example, "true" still turns preview on but reports Error.
            CommandStatus = Result == Data ? PipeCommandStatusType.Ok : PipeCommandStatusType.Error;
        }

        #endregion Public Methods
    }
}
