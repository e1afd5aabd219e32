/*
 * Edits the shared sleep-timeout preference, an int where 0 means the timer is off and 1–60 is the
 * timeout. Run shows a warning and stops unless this is the embedded edition. The constructor
 * loads the checkbox and number from the preference. OK writes the value back to the in-memory
 * preference, and Run saves program settings only when the dialog returned OK.
 */
using System;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using TELSALIA.Logic.OS;

namespace Nextimage.Dialogs
{
    public partial class SleepTimerSetupDialog : Form
    {
        private SleepTimerSetupDialog()
        {
            InitializeComponent();

            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;
            // The number box accepts 1–60, so a stored 0 (off) is shown as 1 with the checkbox
            // cleared.
            this.numericUpDownSleepTimeout.Value = Math.Max(1, go.PreferenceSettings.SleepTimeout.Value);
            this.checkBoxEnableSleepTimer.Checked = go.PreferenceSettings.SleepTimeout.Value > 0;
        }

        public static void Run(IWin32Window parent)
        {
            if (!SystemOptions.IsEmbeddedEdition)
            {
                IxroRo.MessageBox.MessageBox.Show(parent, Properties.Resources.EmbeddedOnlyFeatureText, Properties.Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            SleepTimerSetupDialog dlg = new SleepTimerSetupDialog();

            // Fonts are scaled before ShowDialog so that the layout is already final when the
            // dialog first appears.
            IxroRo.ControlHelper.ScaleFont(dlg, null);

            DialogResult result = dlg.ShowDialog(parent);
            if (result == DialogResult.OK)
            {
                BusinessEngine.Instance.Settings.SaveProgramSettings();
            }
        }

        private void checkBoxEnableSleepTimer_Click(object sender, EventArgs e)
        {
            this.numericUpDownSleepTimeout.Enabled = this.checkBoxEnableSleepTimer.Checked;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;
            // Clearing the box stores 0 whatever number is shown; checked with 15 stores 15.
            go.PreferenceSettings.SleepTimeout.Value = this.checkBoxEnableSleepTimer.Checked ? (int)this.numericUpDownSleepTimeout.Value : 0;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Nothing was written to the preference, so cancelling leaves the stored timeout as it
            // was.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
