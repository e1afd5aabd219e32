/*
 * Starts a scan-to-printer copy from a remote request. The work is queued onto the main form's UI
 * thread through a background task. The Ok reply is therefore sent before the copy begins and says
 * nothing about whether it started.
 */
using IxroRo;
using IxnoRel.Settings.Group;
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine.Interfaces;
using Galretia.SetupPanel.ActionPanel;
using INextimage.Pipes;
using System.Threading.Tasks;

namespace Nextimage.Remote.Commands
{
    public class StartCopyCommand : RemoteCommand
    {
        #region Public Properties

        public GalretiaScanOperations ScanOperations { get; set; }

        public PreferencesSettings PreferencesSettings { get; set; }

        public NextimageForm MainForm { get; set; }

        public IPrinterPropertyInterface PrinterProperty { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public StartCopyCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Task.Run together with BeginInvoke returns at once. The delegate runs later on the
            // form's thread, where the form's controls and settings are changed.
            Task.Run(() => MainForm.BeginInvoke((System.Action)(() =>
                {
                    MainForm.SetMode(Visible.Scan);
                    MainForm.Remote.IsRemotelyActivated = true;
                    MainForm.ActionPanelHandler.ActionMode.Value = ActionModes.Scan2Printer;
                    bool featureBidirCom = PrinterProperty.IsBiDirectionalCommunicationSupported;
                    bool featureBidirMediaSource = PrinterProperty.IsBidirMediaSourcesSupported;
                    bool isBidirComUp = PrinterProperty.IsBiDirectionalCommunicationUp;
                    //handle color management for CopyStart
                    if (!featureBidirCom || !isBidirComUp || !featureBidirMediaSource)
                    {
                        // If any one of the three bidirectional features is missing or down, CLC
                        // color management is forced. When all three are present, the existing
                        // mode stays.
                        ScanOperations.DestinationSettings.PrintColorManagementMode.Value = ColorManagementType.CLC;
                    }
                    // Start is called after the mode, the remote flag and the color mode are set,
                    // so it runs with them in place.
                    MainForm.ActionPanelHandler.ActionPanelViewModel.Start();
                })));
            Result = "";
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
