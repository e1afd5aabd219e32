/*
 * Starts a remote scan using the preset named in the data. The steps run on the main form's UI
 * thread through a background task and BeginInvoke, so the Ok status and empty Result are set
 * before the scan starts. On that thread, the preset is selected, Finish is called on the action
 * panel, and the action is started again as a remote one. The final output file names are then
 * worked out and cut down to their base names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IxroRo;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.State;
using Galretia.SetupPanel.ActionPanel;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class StartScannerCommand : RemoteCommand
    {
        #region Public Properties

        public GalretiaScanOperations ScanOperations { get; set; }

        public PreferencesSettings PreferencesSettings { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public StartScannerCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            Task.Run(() => MainForm.BeginInvoke((System.Action) (() =>
                                                                    {
                                                                        // Uses the global MainProvider presets, not a
                                                                        // property of this command. The preset is set before
                                                                        // Start so that the new scan uses it.
                                                                        MainProvider.Presets.CurrentPreset = Data;
                                                                        MainForm.ActionPanelHandler.ActionPanelViewModel
                                                                            .Finish();
                                                                        // Raised after Finish and before Start, so Start
                                                                        // runs with the remote flag already set.
                                                                        MainForm.Remote.IsRemotelyActivated = true;
                                                                        MainForm.ActionPanelHandler.ActionPanelViewModel
                                                                            .Start();
                                                                        // Book output counts only when the result is not
                                                                        // also multipage or a set.
                                                                        bool isBook = ScanOperations.ShouldOutputBook &&
                                                                                      !ScanOperations.
                                                                                           ShouldOutputMultipageOrSet;
                                                                        // The page number passed for naming is 2 for book
                                                                        // output and 1 otherwise. For example, a book scan
                                                                        // builds its names for page 2.
                                                                        int pageForName = isBook ? 2 : 1;
                                                                        // The names are built from the destination settings,
                                                                        // the batch-mode preference and that page number.
                                                                        List<string> finalFiles =
                                                                            FilenameHandler.
                                                                                CreateFinalFilenames(
                                                                                                     ScanOperations.
                                                                                                         DestinationSettings,
                                                                                                     PreferencesSettings
                                                                                                         .BatchMode.Value,
                                                                                                     pageForName);
                                                                        List<string> result =
                                                                            new List<string>(finalFiles.Count);
                                                                        foreach (var file in finalFiles)
                                                                        {
                                                                            // The last forward or backward slash marks where the
                                                                            // file name starts. With no slash, the index is -1
                                                                            // and the whole string is kept. For example,
                                                                            // "out\scan_0001.tif" gives "scan_0001.tif".
                                                                            var index = file.LastIndexOfAny(new[]
                                                                                                            {
                                                                                                                '/',
                                                                                                                '\\'
                                                                                                            });
                                                                            result.Add(file.Substring(index + 1));
                                                                        }
                                                                    })));
            // Empty because the reply is sent before the queued work has run.
            Result = "";
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
