/*
 * Cancels a running scan from a remote request, first deleting a color profile named by the data
 * if one is given. The work is queued onto the main form's thread, so the fixed reply is returned
 * before cancellation happens.
 */
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.ColorManagement;
using Galretia.SetupPanel.ActionPanel;
using INextimage.Pipes;
using System.Threading.Tasks;
using IxroRo;

namespace Nextimage.Remote.Commands
{
    public class StopScannerCommand : RemoteCommand
    {
        #region Public Properties

        public NextimageForm MainForm { get; set; }

        public ScannerSettings ScannerSettings { get; set; }

        public GalretiaColorManagement ColorManagement { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public StopScannerCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            Task.Run(() => MainForm.BeginInvoke((System.Action) (() =>
                                                                    {
                                                                        // Null or empty data skips profile deletion; any
                                                                        // other text is passed on as the profile to delete.
                                                                        if (!string.IsNullOrEmpty(Data))
                                                                        {
                                                                            ColorManagement.Clc.DeleteProfile(Data, true);
                                                                        }
                                                                        // The remote flag is raised only around Cancel and
                                                                        // lowered right after it. Remote mode is then
                                                                        // switched off for the whole application.
                                                                        MainForm.Remote.IsRemotelyActivated = true;
                                                                        MainForm.ActionPanelHandler.ActionPanelViewModel.Cancel();
                                                                        MainForm.Remote.IsRemotelyActivated = false;
                                                                        AppMode.RemoteMode = false;
                                                                    })));
            // A fixed path string is returned whatever the queued work later does.
            Result = "images/clear.tif";
            CommandStatus = PipeCommandStatusType.Ok;
        }
        #endregion Public Methods
    }
}
