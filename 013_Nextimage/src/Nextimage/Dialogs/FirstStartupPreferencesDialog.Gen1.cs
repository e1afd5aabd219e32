/*
 * Shows a first-start preferences dialog whose radio buttons are preselected from the stored
 * application settings and the engine's unit preference. On OK it writes touch mode and full
 * screen back to the application settings, and writes units, paper series visibility and scan
 * history size to the engine's preferences. Run builds the dialog and scales its font. Because the
 * OK button carries DialogResult.OK, the click handler runs before ShowDialog returns, so Run
 * saves the program settings file after the handler has updated them.
 */
using System;
using System.Windows.Forms;
using AMS.Profile;
using IxroRo;
using Galretia.EmbeddedSetup;
using IxnoRel.StateMachine;
using IxnoRel.Primitives;

namespace NEXTImage.Dialogs
{
    public partial class FirstStartupPreferencesDialog : Form
    {
        private FirstStartupPreferencesDialog()
        {
            InitializeComponent();
            
            // Runs after InitializeComponent so that stored values replace the designer's defaults
            // of ISO A, full screen off and touch mode off.
            InitializeCorrectRadio();

            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                // Rows 2 and 3 hold the full screen and touch mode choices. In the embedded
                // edition they collapse to zero height, but their buttons keep their initialized
                // values and are still saved on OK.
                tableLayoutPanelSimple.RowStyles[2].SizeType = SizeType.Absolute;
                tableLayoutPanelSimple.RowStyles[2].Height = 0f;
                tableLayoutPanelSimple.RowStyles[3].SizeType = SizeType.Absolute;
                tableLayoutPanelSimple.RowStyles[3].Height = 0f;
            }
        }


        public static void Run(IWin32Window parent)
        {
            var dialog = new FirstStartupPreferencesDialog();
            ControlHelper.ScaleFont(dialog, null);

            if (dialog.ShowDialog(parent) == DialogResult.OK)
            {
                BusinessEngine.Instance.SaveProgramSettings(
                    IxnoRelPaths.ProgramSettingsFile);
            }
        }
        
        private void InitializeCorrectRadio()
        {
            InitializeCorrectRadioTouchScreen();
            InitializeCorrectRadioFullScreen();
            InitializeCorrectRadioUnits();
        }

        private void InitializeCorrectRadioTouchScreen()
        {
            if (Properties.Settings.Default.TouchMode)
            {
                radioButtonTouchModeOn.Checked = true;
            }
            else
            {
                radioButtonTouchModeOff.Checked = true;
            }
        }

        private void InitializeCorrectRadioFullScreen()
        {
            if (Properties.Settings.Default.FullScreen)
            {
                radioButtonFullScreenOn.Checked = true;
            }
            else
            {
                radioButtonFullScreenOff.Checked = true;
            }
        }

        private void InitializeCorrectRadioUnits()
        {
            unitType unit = BusinessEngine.Instance.GeneralOperations.
                PreferenceSettings.Units.Value;
                
            // The unit preference has only two states, so ftin always shows as ANSI and anything
            // else as ISO A, even if ARCH or ISO B was picked earlier.
            if (unit == unitType.ftin)
            {
                radioButtonANSI.Checked = true;
            }
            else
            {
                radioButtonISOA.Checked = true;
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.TouchMode = radioButtonTouchModeOn.Checked;
            Properties.Settings.Default.FullScreen = radioButtonFullScreenOn.Checked;
            Properties.Settings.Default.Save();

            var preferences = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
            // For example, choosing ISO B gives mm, shows the ISO A and ISO B series and hides
            // ANSI and Arch; ANSI or ARCH gives ftin and shows both ANSI and Arch.
            preferences.Units.Value = radioButtonANSI.Checked || radioButtonARCH.Checked
                ? unitType.ftin
                : unitType.mm; 

            preferences.ShowPaperSeriesIsoA.Value = radioButtonISOA.Checked || radioButtonISOB.Checked;
            preferences.ShowPaperSeriesIsoB.Value = radioButtonISOB.Checked;

            preferences.ShowPaperSeriesAnsi.Value = radioButtonANSI.Checked || radioButtonARCH.Checked;            
            preferences.ShowPaperSeriesArch.Value = radioButtonANSI.Checked || radioButtonARCH.Checked;

            // instead of setting it to 25, it's adjusted to the edition
            int maxHistory = EmbeddedOptions.IsEmbeddedEdition ? 1000 : 25;
            preferences.ScanHistoryMaxEntries.Value = maxHistory;

            // we update the original scan settings
            BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.UpdateAutoSizeMethodsDefault(true);
        }
    }
}
