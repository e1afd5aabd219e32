/*
 * Starts printing on a remote request. The text "CLColor" opens a modal wizard that prints a color
 * calibration sheet, and any other data calls the main form's Print. The preview preference is
 * saved first and written back afterwards.
 */
using IxroRo;
using IxnoRel.Settings.Group;
using INextimage.Pipes;
using IxnoRel.StateMachine.ColorManagement;
using Galretia.SetupPanel.WizardCLC;

namespace Nextimage.Remote.Commands
{
    public class PrintStartCommand : RemoteCommand
    {
        #region Public Properties

        public NextimageForm MainForm { get; set; }

        public PreferencesSettings PreferencesSettings { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public PrintStartCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // handle temporary persistent setting issue with PreviewMode property
            bool oldPreview = PreferencesSettings.PreviewMode.Value;
            // The match is exact and case-sensitive, so "clcolor" takes the normal print path.
            if (Data == "CLColor")
            {
                // Preview is forced on only for the color-sheet run, and the saved value is put
                // back below.
                PreferencesSettings.PreviewMode.Value = true;
                GalretiaWizardCLC clc = new GalretiaWizardCLC(false);
                clc.Landscape = true;
                using (FormWizardProcessing form = new FormWizardProcessing(clc,
                                                                            FormWizardProcessing.TaskType.PrintColorSheet)
                                                  )
                {
                    // Fonts are scaled before the dialog appears. ShowDialog blocks until the
                    // wizard closes, so the preview restore below runs after it.
                    ControlHelper.ScaleFont(form, null);
                    form.ShowDialog();
                }
            }
            else
            {
                MainForm.Print();
            }
            PreferencesSettings.PreviewMode.Value = oldPreview;
            CommandStatus = PipeCommandStatusType.Ok;
        }
        #endregion Public Methods
    }
}
