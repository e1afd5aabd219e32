using System;
using System.Drawing;
using System.Windows.Forms;
using IxnoRel.StateMachine.ColorManagement;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.WizardOutputICC
{
    /// <summary>
    /// Runs one printing step of the output ICC wizard while a busy bar shows; Cancel stops the
    /// print job. The dialog closes when the step has ended.
    /// </summary>
    public class DialogWizardProcessing : Form
    {
        public enum Task
        {
            PRINT_INK_LEVEL,
            PRINT_SHEET
        }

        private readonly GalretiaWizardOutputICC wizard;
        private readonly Task task;
        private bool cancel;

        public DialogWizardProcessing(GalretiaWizardOutputICC galretiaWizardOutputICC, Task task)
        {
            wizard = galretiaWizardOutputICC;
            this.task = task;
            Text = Resources.WizardIcc_Processing;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            ClientSize = new Size(320, 80);
            var cancelButton = new Button { Text = Resources.Dialog_Cancel, Dock = DockStyle.Bottom, BackColor = Color.DimGray };
            cancelButton.Click += (s, e) =>
            {
                cancel = true;
                wizard.Cancel();
            };
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Top });
            Controls.Add(cancelButton);
        }

        /// <summary>The error of the step; OK when it printed or was cancelled.</summary>
        public TaskError Error { get; private set; } = TaskError.OK;

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Error = task == Task.PRINT_INK_LEVEL ? await wizard.PrintInkLevelSheet() : await wizard.PrintSheet();
            DialogResult = cancel ? DialogResult.Cancel : Error.HasError ? DialogResult.Abort : DialogResult.OK;
            Close();
        }
    }
}
