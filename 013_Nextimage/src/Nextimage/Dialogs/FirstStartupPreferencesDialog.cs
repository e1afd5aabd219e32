/*
 * Loads the stored touch-mode, full-screen and unit preferences into the radio buttons, shows them
 * modally, and writes the choices back. The OK button handler stores the values before the dialog
 * closes with OK, so Run saves program settings only after they are updated. Cancelling is not
 * offered, since the form has no control box.
 */
namespace Nextimage.Dialogs
{
    using System;
    using System.Windows.Forms;

    using IxroRo;
    using IxnoRel.StateMachine;
    using IxnoRel.Settings.Group;
    using IxnoRel.Primitives;
    using IxnoRel.Features;
    using TELSALIA.Logic.OS;

    /// <summary>
    /// Asks for the basic preferences on the first startup.
    /// </summary>
    public partial class FirstStartupPreferencesDialog : Form
    {
        private FirstStartupPreferencesDialog()
        {
            this.InitializeComponent();

            if (Properties.Settings.Default.TouchMode)
            {
                this.radioButtonTouchModeOn.Checked = true;
            }
            else
            {
                this.radioButtonTouchModeOff.Checked = true;
            }

            // Full screen
            if (Properties.Settings.Default.FullScreen)
            {
                this.radioButtonFullScreenOn.Checked = true;
            }
            else
            {
                this.radioButtonFullScreenOff.Checked = true;
            }

            // Inch units preselect ANSI and any other unit preselects ISO A, so ARCH and ISO B
            // start unchecked.
            var unit = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.Units.Value;
            if (unit == unitType.inch)
            {
                this.radioButtonANSI.Checked = true;
            }
            else 
            {
                this.radioButtonISOA.Checked = true;
            }

            if (SystemOptions.IsEmbeddedEdition)
            {
                // in embedded mode we only show Description and OK button, entries are hidden
                this.tableLayoutPanelSimple1.RowStyles[2].SizeType = SizeType.Absolute;
                // Rows 2 and 3 hold the full-screen and touch entries; an absolute height of 0
                // collapses them without removing the controls.
                this.tableLayoutPanelSimple1.RowStyles[2].Height = 0;

                this.tableLayoutPanelSimple1.RowStyles[3].SizeType = SizeType.Absolute;
                this.tableLayoutPanelSimple1.RowStyles[3].Height = 0;
            }

            // Hidden buttons keep their checked state, so OK still writes the stored touch value
            // back.
            if (!ProductInformation.AllowTouch())
            {
                this.TouchScreenPanel.Hide();
                this.labelTouchMode.Hide();
                this.radioButtonTouchModeOn.Hide();
                this.radioButtonTouchModeOff.Hide();
            }
        }

        public static void Run(IWin32Window parent)
        {
            using (var dlg = new FirstStartupPreferencesDialog())
            {
                dlg.ScaleFont();
                // The OK click handler has already stored the choices when ShowDialog returns OK.
                if (dlg.ShowDialog(parent) == DialogResult.OK)
                {
                    BusinessEngine.Instance.Settings.SaveProgramSettings();
                }
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.TouchMode = this.radioButtonTouchModeOn.Checked;
            Properties.Settings.Default.FullScreen = this.radioButtonFullScreenOn.Checked;
            Properties.Settings.Default.Save();

            PreferencesSettings pSettings = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;

            // One unit choice maps to two series: ISO B gives mm and shows ISO A and ISO B; ANSI
            // or ARCH gives inch and shows both ANSI and ARCH series.
            pSettings.Units.Value = this.radioButtonANSI.Checked || this.radioButtonARCH.Checked ? unitType.inch : unitType.mm;
            pSettings.ShowPaperSeriesIsoA.Value = this.radioButtonISOA.Checked || this.radioButtonISOB.Checked;
            pSettings.ShowPaperSeriesIsoB.Value = this.radioButtonISOB.Checked;
            pSettings.ShowPaperSeriesAnsi.Value = this.radioButtonANSI.Checked || this.radioButtonARCH.Checked;
            pSettings.ShowPaperSeriesArch.Value = this.radioButtonANSI.Checked || this.radioButtonARCH.Checked;

            // The embedded edition keeps 1000 scan history entries and other editions keep 25.
            int scanHistoryMaxEntries = SystemOptions.IsEmbeddedEdition ? 1000 : 25;
            pSettings.ScanHistoryMaxEntries.Value = scanHistoryMaxEntries;

            BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.UpdateAutoSizeMethodsDefault(true);
        }
    }
}
