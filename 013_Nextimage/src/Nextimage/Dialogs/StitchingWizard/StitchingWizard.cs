/*
 * Runs a dialog that guides the user through two or three partial scans of one original, then
 * waits while the scans are stitched. The form owns a StitchingWizardStateManager and sends it
 * Scan requests from the button, Space or F3, and cancel requests from the button or Escape. It
 * redraws itself from the manager's State in UpdateGui. The manager reports results from task
 * continuations, so both of its event handlers switch to the UI thread with BeginInvoke before
 * they touch any control. The dialog ends with OK when the manager reaches Finished, or with
 * Cancel after a cancellation or an error.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Nextimage.Dialogs.StitchingWizard
{
    public partial class StitchingWizard : Form
    {
        #region Members

        /// <summary>
        /// Story board and control entities
        /// </summary>
        private StitchingWizardStateManager stitchingWizardStateManager;

        #endregion Members

        #region CTORs

        /// <summary>
        /// Default CTOR
        /// </summary>
        public StitchingWizard()
        {
            InitializeComponent();

            // create and connect statemachine
            this.stitchingWizardStateManager = new StitchingWizardStateManager();
            // Subscribe before any scan can start, because StartScan throws if TaskComplete has no
            // handler.
            this.stitchingWizardStateManager.TaskComplete += StitchingWizardStateManager_TaskComplete;
            this.stitchingWizardStateManager.ErrorOccurred += StitchingWizardStateManager_ErrorOccurred;

            // fill initial content
            this.UpdateGui();
        }

        #endregion CTORs

        #region Public Methods

        /// <summary>
        /// Starts the scan procedure
        /// </summary>
        public void Scan()
        {
            this.Focus();

            // UpdateGui enables the button only in the Before states, so Space or F3 pressed
            // during processing does nothing. ScanButton_Click ignores its arguments, so passing
            // nulls is fine.
            if (this.ScanButton.Enabled)
            {
                this.ScanButton_Click(null, null);
            }
        }

        #endregion Public Methods

        #region Event Handlers

        private void StitchingWizardStateManager_ErrorOccurred(object sender, IxnoRel.TaskEngine.TaskError error)
        {
            // Raised on the task engine's thread, so the message box and the Close call are queued
            // onto the UI thread.
            this.BeginInvoke(new Action(() =>
            {
                IxroRo.MessageBox.Show(
                            this,
                            Properties.Resources.StitchingWizard_Unsuccessful + System.Environment.NewLine,
                            Text,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.None);

                DialogResult = DialogResult.Cancel;
                Close();
            }));
        }

        private void StitchingWizardStateManager_TaskComplete(object sender, IxnoRel.TaskEngine.TaskError error)
        {
            this.BeginInvoke(new Action(() =>
            {
                // A canceled transfer leaves the manager in its Processing state, so the form
                // closes instead of redrawing.
                if (error.Canceled)
                {
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }

                // The new state is either a Before state, which waits for the next scan, or
                // Finished, which closes with OK.
                this.UpdateGui();
            }));
        }

        private void ScanButton_Click(object sender, EventArgs e)
        {
            // StartScan moves State to a Processing state before the transfer runs, so this redraw
            // starts the wheel and disables the controls.
            this.stitchingWizardStateManager.StartScan();
            this.UpdateGui();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            switch (this.stitchingWizardStateManager.State)
            {
                case StitchingStateEnum.BeforeFirstScan:
                case StitchingStateEnum.BeforeSecondScan:
                case StitchingStateEnum.BeforeThirdScan:
                    {
                        // form was closed, before any scan was executed
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;
                    }

                case StitchingStateEnum.ProcessingFirstScan:
                case StitchingStateEnum.ProcessingSecondScan:
                case StitchingStateEnum.ProcessingThirdScan:
                    {
                        // form was closed, yet while scanning process
                        this.stitchingWizardStateManager.CancelCurrentTask();
                        // Keeps the form open; the canceled transfer then raises TaskComplete with
                        // Canceled set, and that handler closes the form with Cancel.
                        this.DialogResult = DialogResult.None;
                        break;
                    }

                // Stitching and Finished cannot be canceled from here, so the button and Escape
                // are ignored in these states.
                case StitchingStateEnum.ProcessingStitching:
                    {
                        break;
                    }

                case StitchingStateEnum.Finished:
                    {
                        break;
                    }

                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        #endregion Event Handlers

        #region Private

        private void UpdateGui()
        {
            // Decides the Enabled flags applied after the switch, so every handled state gets them
            // set.
            bool animateWheel = false;
            switch (this.stitchingWizardStateManager.State)
            {
                case StitchingStateEnum.BeforeFirstScan:
                case StitchingStateEnum.BeforeSecondScan:
                case StitchingStateEnum.BeforeThirdScan:
                    this.ScanButton.Enabled = true;
                    this.InstructionLabel.Text = this.stitchingWizardStateManager.GetIllustrationText();
                    this.ProgressWheel.Stop();
                    animateWheel = false;
                    break;

                case StitchingStateEnum.ProcessingFirstScan:
                case StitchingStateEnum.ProcessingSecondScan:
                case StitchingStateEnum.ProcessingThirdScan:
                case StitchingStateEnum.ProcessingStitching:
                    // do not change text for processing steps
                    this.ProgressWheel.Start();
                    animateWheel = true;
                    break;

                // The lines after the switch still run on the closing form.
                case StitchingStateEnum.Finished:
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    break;

                default:
                    // Any state without a case here would throw if UpdateGui ran in that state.
                    throw new ArgumentOutOfRangeException();
            }

            // GetIllustrationImage throws for ProcessingStitching. The manager raises no
            // TaskComplete when it enters that state, so the form does not redraw during
            // stitching.
            this.IllustrationPictureBox.Image = this.stitchingWizardStateManager.GetIllustrationImage();
            // Processing states disable the button, picture and text; Before states enable them.
            this.ScanButton.Enabled = !animateWheel;
            this.IllustrationPictureBox.Enabled = !animateWheel;
            this.InstructionLabel.Enabled = !animateWheel;
        }
        /// <summary>
        /// Disposing the manager restores the task engine's default error handling and drops its
        /// error redirect.
        /// </summary>
        private void StitchingWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // disconnect GUI event handler
            this.stitchingWizardStateManager.TaskComplete -= StitchingWizardStateManager_TaskComplete;

            this.stitchingWizardStateManager.ErrorOccurred -= StitchingWizardStateManager_ErrorOccurred;
            
            this.stitchingWizardStateManager.Dispose();
        }

        /// <summary>
        /// KeyPreview is set in the designer, so the form receives these keys before the focused
        /// control does.
        /// </summary>
        private void StitchingWizard_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    {
                        // simulate as the cancel button was clicked
                        this.CancelButton_Click(sender, new EventArgs());
                        break;
                    }

                case Keys.Space:
                case Keys.F3:
                    {
                        // user wants to start the scan
                        this.Scan();
                        break;
                    }
            }
        }

        private void StitchingWizard_Resize(object sender, EventArgs e)
        {
            PlaceProgressWheel();
        }

        /// <summary>
        ///     Place the progress wheel control, so it is shown at the lower
        ///     left corner of the image illustration.
        /// </summary>
        private void PlaceProgressWheel()
        {
            // Example: a picture box at (10, 20) with height 300 and a wheel 40 high gives (12,
            // 278), 2 pixels in from the box's lower-left corner.
            this.ProgressWheel.Location = new Point
                                              {
                                                  X = this.IllustrationPictureBox.Location.X + 2,
                                                  Y =
                                                      this.IllustrationPictureBox.Location.Y +
                                                      this.IllustrationPictureBox.Height - this.ProgressWheel.Height - 2
                                              };

            // The wheel is added to the form after the outer layout panel, which places it behind
            // the panel; this brings it back on top.
            this.ProgressWheel.BringToFront();
        }

        #endregion Private
    }
}
