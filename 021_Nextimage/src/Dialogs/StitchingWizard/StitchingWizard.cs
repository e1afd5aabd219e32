/*
 * Runs a multi-step scan-then-stitch wizard by handing the work to a state manager and redrawing
 * its controls from the manager's State. Button clicks and keys call StartScan or Cancel on the
 * manager. The manager's TaskComplete and ErrorOccurred events are queued onto the form's thread,
 * where they either refresh the GUI or close the dialog with a DialogResult. The form owns the
 * manager: it unsubscribes and disposes it when closing, and Dispose disposes it as well.
 */
using IxnoRel.TaskEngine;
using Nextimage.Properties;
using System;
using System.Windows.Forms;

using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Nextimage.Dialogs.StitchingWizard {
    public partial class StitchingWizard : Form {
        private readonly StitchingWizardStateManager stitchingWizardStateManager;

        public StitchingWizard() {
            InitializeComponent();

            stitchingWizardStateManager = new StitchingWizardStateManager();
            // Both events are subscribed before the first UpdateGui, so any completion raised
            // after construction reaches the form.
            stitchingWizardStateManager.TaskComplete += StitchingWizardStateManager_TaskComplete;
            stitchingWizardStateManager.ErrorOccurred += StitchingWizardStateManager_ErrorOccurred;

            CancellingButton.SetImage(Resources.cancel1, Resources.cancel_off);
            ScanButton.SetImage(Resources.start, Resources.start_off);

            UpdateGui();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                components?.Dispose();

                // FormClosing has also disposed this manager, so it can receive Dispose twice.
                stitchingWizardStateManager?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Enters through the button's enabled state, so a keyboard trigger during processing
        /// (button disabled) does nothing; ScanButton_Click never reads its null arguments.
        /// </summary>
        public void Scan() {
            Focus();

            if (ScanButton.Enabled) {
                ScanButton_Click(null, null);
            }
        }

        private void StitchingWizardStateManager_ErrorOccurred(object sender, TaskError error) {
                void Action() {
                    MessageBox.ShowDialog(this, Resources.StitchingWizard_Unsuccessful + Environment.NewLine, Text, MessageBoxButtons.OK, MessageBoxIcon.None);
                    DialogResult = DialogResult.Cancel;
                    Close();
                }

            // BeginInvoke queues the action on the form's UI thread and returns at once, so
            // controls are not touched from the thread that raised the event.
            BeginInvoke((Action)Action);
        }

        private void StitchingWizardStateManager_TaskComplete(object sender, TaskError error) {
            void Action() {
                // A canceled task closes with Cancel; otherwise UpdateGui redraws from the state
                // the manager now reports, which for Finished closes the form with OK.
                if (error.Canceled) {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                else {
                    UpdateGui();
                }
            }

            BeginInvoke((Action)Action);
        }

        private void ScanButton_Click(object sender, EventArgs e) {
            stitchingWizardStateManager.StartScan();
            // Redrawing right after StartScan shows the state the manager reports at once; in a
            // Processing state this disables scanning and starts the wheel.
            UpdateGui();
        }

        private void CancelButton_Click(object sender, EventArgs e) {
            // Before a scan, cancelling closes at once. During a scan it only cancels and sets the
            // result, leaving the close to TaskComplete when it reports Canceled. Stitching and
            // Finished ignore cancel.
            switch (stitchingWizardStateManager.State) {
                case StitchingStateEnum.BeforeFirstScan:
                case StitchingStateEnum.BeforeSecondScan:
                case StitchingStateEnum.BeforeThirdScan:
                    stitchingWizardStateManager.Cancel();
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
                case StitchingStateEnum.ProcessingFirstScan:
                case StitchingStateEnum.ProcessingSecondScan:
                case StitchingStateEnum.ProcessingThirdScan:
                    stitchingWizardStateManager.Cancel();
                    DialogResult = DialogResult.Cancel;
                    break;
                case StitchingStateEnum.ProcessingStitching:
                case StitchingStateEnum.Finished:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void UpdateGui() {
            bool processing = false;
            switch (stitchingWizardStateManager.State) {
                case StitchingStateEnum.BeforeFirstScan:
                case StitchingStateEnum.BeforeSecondScan:
                case StitchingStateEnum.BeforeThirdScan:
                    ScanButton.Enabled = true;
                    InstructionLabel.Text = stitchingWizardStateManager.GetIllustrationText();
                    ProgressWheel.Stop();
                    break;
                case StitchingStateEnum.ProcessingFirstScan:
                case StitchingStateEnum.ProcessingSecondScan:
                case StitchingStateEnum.ProcessingThirdScan:
                case StitchingStateEnum.ProcessingStitching:
                    ProgressWheel.Start();
                    processing = true;
                    break;
                case StitchingStateEnum.Finished:
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // These steps run for every state, so the picture and enabled flags always follow the
            // manager and the wheel is re-placed each time.
            IllustrationPictureBox.Image = stitchingWizardStateManager.GetIllustrationImage();
            ScanButton.Enabled = !processing;
            IllustrationPictureBox.Enabled = !processing;
            InstructionLabel.Enabled = !processing;
            PlaceProgressWheel();
        }

        private void StitchingWizard_FormClosing(object sender, FormClosingEventArgs e) {
            // Detaching first means the manager raises no further events into this form before it
            // is disposed.
            stitchingWizardStateManager.TaskComplete -= StitchingWizardStateManager_TaskComplete;
            stitchingWizardStateManager.ErrorOccurred -= StitchingWizardStateManager_ErrorOccurred;

            stitchingWizardStateManager.Dispose();
        }

        private void StitchingWizard_KeyDown(object sender, KeyEventArgs e) {
            // KeyPreview lets the form see these keys before the focused control; Escape behaves
            // like the cancel button, and Space or F2 go through Scan.
            switch (e.KeyCode) {
                case Keys.Escape:
                    CancelButton_Click(sender, new EventArgs());
                    break;
                case Keys.Space:
                case Keys.F2:
                    Scan();
                    break;
            }
        }

        private void PlaceProgressWheel() {
            // Centres horizontally and aligns with the picture's top; a client width of 800 and
            // wheel width of 100 give x = 350. BringToFront draws it above the layout panel, which
            // was added to Controls before it.
            ProgressWheel.Location = new System.Drawing.Point(checked(ClientSize.Width - ProgressWheel.Width) / 2, IllustrationPictureBox.Top);
            ProgressWheel.BringToFront();
            ProgressWheel.Transparent = true;
        }
    }
}
