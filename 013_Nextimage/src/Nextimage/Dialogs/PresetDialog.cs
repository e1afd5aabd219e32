/*
 * A modal editor for a preset's name and the set of setting groups it includes. The caller sets
 * PresetName, PresetGroup, IsFileMode, IsCopyEdition and, optionally, ExistingNames before showing
 * the form. Load copies the group's flags into the checkboxes, with file mode locking the
 * scan-only boxes and routing InputSize through the crop box instead. OK validates the name and
 * requires at least one checked box, then writes every checkbox back into the group and closes
 * with DialogResult.OK. Cancel closes without touching the group. The include list opens hidden
 * and is toggled by the More/Less button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using Nextimage.Properties;
using MessageBox = IxroRo.MessageBox;

namespace Nextimage.Dialogs
{
    ///<Summary>
    /// A dialog to handle the look and contents of galretia presets     
    /// File mode control
    ///The following checkboxes are only set in file mode
    ///
    ///Checkbox                        FileMode                          default 3.2
    ///True  on load                   FileCropCheckbox      InputSize   value fom xml file
    ///False on load                   ScanInputCheckBox     InputSize   false
    ///False on load                   ResolutionCheckBox    Resolution  false
    ///False on load                   OptionCheckBox        Option      false
    ///False on load                   FileDestinationCheckBox File      false
    /// </Summary>
    public partial class PresetDialog : Form
    {
        /// <summary>
        /// Load reads every flag from this group, so it must be set before the form is shown; OK
        /// writes the checkbox states back into this field, and the caller reads them through
        /// PresetGroup.
        /// </summary>
        private PresetGroups presetGroup;
        /// <summary>
        /// Starts true; DialogExpand and DialogCollapse keep it in step with panelPresets.Visible
        /// and the toggle button's text.
        /// </summary>
        bool dialogCollapsed = true;

        public PresetDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When false, Load disables the five printing checkboxes, so they keep the loaded values
        /// and OK writes those values back unchanged.
        /// </summary>
        public bool IsCopyEdition { get; set; }

        /// <summary>
        /// Chooses between the file and scan preset stores in Presets, and decides which checkbox
        /// maps to the InputSize flag.
        /// </summary>
        public bool IsFileMode { get; set; }

        /// <summary>
        /// On input it seeds the name box; it is assigned from the box only when OK passes every
        /// check.
        /// </summary>
        public string PresetName { get; set; }

        /// <summary>
        /// Name of all existing presets to check new name versus dublicates.
        /// Only used in PresetEdit mode.
        /// </summary>
        public List<string> ExistingNames { get; set; }

        public PresetGroups PresetGroup { get => presetGroup; set => presetGroup = value; }

        /// <summary>
        /// Supplies the store whose HasNonDeletable check stops OK from reusing a predefined
        /// preset's name.
        /// </summary>
        private GalretiaPresets Presets
        {
            get
            {
                if (!IsFileMode)
                    return BusinessEngine.Instance.ScanOperations.Presets;
                return BusinessEngine.Instance.FileOperations.Presets;
            }
        }

        private void PresetDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Help can pop up only once.            
            if (!hlpevent.Handled)
            {
                GalretiaHelpProvider.ShowHelp(this, "Main.htm", "SettingPresets");
                // Marking the event handled also keeps it from being passed on to the parent
                // control.
                hlpevent.Handled = true;
            }
        }

        private void PresetDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Shows the same help topic as the F1 path above.
            GalretiaHelpProvider.ShowHelp(this, "Main.htm", "SettingPresets");
        }

        private void PresetDialog_Load(object sender, EventArgs e)
        {
            buttonEditIncludes.Text = (Resources.ButtonMore + " >>");
            textBoxPresetName.Text = PresetName;
            if (IsFileMode)
            {
                // Scan input, resolution, option and file destination do not apply to files, so
                // they are cleared and locked, and the crop box carries the InputSize flag
                // instead.
                ScanInputCheckBox.Checked = false; ResolutionCheckBox.Checked = false; OptionCheckBox.Checked = false;
                FileDestinationCheckBox.Checked = false;
                ScanInputCheckBox.Enabled = false; ResolutionCheckBox.Enabled = false; OptionCheckBox.Enabled = false;
                FileDestinationCheckBox.Enabled = false;                
                FileCropCheckBox.Checked = presetGroup.InputSize;
            }
            else
            {
                ScanInputCheckBox.Checked = presetGroup.InputSize;
                ResolutionCheckBox.Checked = presetGroup.Resolution;
                OptionCheckBox.Checked = presetGroup.Option;
                // In scan mode the crop box is unused, so it is cleared and locked.
                FileCropCheckBox.Checked = false; FileCropCheckBox.Enabled = false;
            }
            ImageTypeCheckBox.Checked = presetGroup.ImageType;
            LevelsAndThresholdCheckBox.Checked = presetGroup.LevelsAndThresholding;
            ColorAndPaletteCheckBox.Checked = presetGroup.ColorAndPalette;
            SharpenAndBlurCheckBox.Checked = presetGroup.SharpenAndBlur;
            RotationAndMirrorCheckBox.Checked = presetGroup.RotationAndMirror;
            OutputResizeCheckBox.Checked = presetGroup.Resize;
            // This runs after the mode branch for both modes, so in file mode the locked
            // destination box still shows the group's stored value.
            FileDestinationCheckBox.Checked = presetGroup.FileDestination;
            FilenameCheckBox.Checked = presetGroup.FileName;
            OptionsCheckBox.Checked = presetGroup.Options;
            AccountCheckBox.Checked = presetGroup.Account;
            PrinterCheckBox.Checked = presetGroup.Printer;
            CopiesCheckBox.Checked = presetGroup.Copies;
            QualityCheckBox.Checked = presetGroup.Quality;
            MediaSourceCheckBox.Checked = presetGroup.MediaSource;
            ColorManagementCheckBox.Checked = presetGroup.ColorManagement;
            if (!IsCopyEdition)
            {
                PrinterCheckBox.Enabled = false;
                CopiesCheckBox.Enabled = false;
                QualityCheckBox.Enabled = false;
                MediaSourceCheckBox.Enabled = false;
                ColorManagementCheckBox.Enabled = false;
            }

            // The 20 added to the width gives 10 pixels on each side, matching the 10-pixel left
            // offset on the next line; the panel is hidden afterwards, so the dialog opens
            // collapsed.
            Width = panelPresets.Width + 20;
            panelPresets.Location = new System.Drawing.Point(10, 95);
            DialogCollapse();
        }

        private void DialogExpand()
        {
            buttonEditIncludes.Text = (Resources.ButtonLess + " <<");
            dialogCollapsed = false;
            panelPresets.Visible = true;
        }
        private void DialogCollapse()
        {
            buttonEditIncludes.Text = (Resources.ButtonMore + " >>");
            dialogCollapsed = true;
            panelPresets.Visible = false;
        }

        /// <summary>
        /// The checks run in order: empty name, characters not allowed in a file name, no included
        /// group, predefined name, then duplicate name; any failed check returns and leaves the
        /// dialog open.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxPresetName.Text))
            {
                MessageBox.Show(this, Resources.PresetEditMsgBoxMissingName, Resources.PresetEditMsgBoxMissingNameTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (textBoxPresetName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                var invalidChars = string.Empty;
                // Control characters (0x00 to 0x1F) cannot be displayed, so they are left out of
                // the listed characters; for example, '<' and '?' appear in the message but a tab
                // does not.
                foreach (var c in Path.GetInvalidFileNameChars())
                {
                    if (c > 0x1f)
                        invalidChars += c;
                }
                var message = string.Format(Resources.MessageBoxIllegalCharactersInName + " '{0}'", invalidChars);
                MessageBox.Show(this, message, Resources.MessageBoxIllegalCharactersInNameTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Check for empty preset groups
            Boolean avaliablePreset = true;
            // Any checked CheckBox among the panel's direct children counts as a selection,
            // including a disabled one.
            foreach (Control control in panelPresets.Controls)
            {
                if (control is CheckBox && ((CheckBox)control).Checked)
                    avaliablePreset = false;
            }

            if (avaliablePreset)
            {
                MessageBox.Show(this, Resources.PresetDialogMsgNoPresetsSelectedMsg, Resources.PresetDialogMsgNoPresetsSelectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The panel is expanded so the user can see the boxes to tick; null arguments are
                // fine because the handler ignores them.
                if (dialogCollapsed)
                    buttonEditIncludes_Click(null, null);
                return;
            }
            // Check for Overwrite of predefined presets
            if (Presets.HasNonDeletable(textBoxPresetName.Text))
            {
                MessageBox.Show(this, Resources.PresetOverwritePredefinedWarningDialogText, Resources.PresetOverwritePredefinedWarningDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // Check for dublicate names
            if (ExistingNames != null && ExistingNames.Contains(textBoxPresetName.Text) && !Presets.HasNonDeletable(textBoxPresetName.Text)
                && MessageBox.Show(this, Resources.PresetEditMsgBoxDublicateName, Resources.PresetEditMsgBoxDublicateNameTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                return;

            // This point is reached only after the checks pass; a duplicate name goes through only
            // if the user confirms with OK, and a null ExistingNames skips the duplicate check
            // entirely.
            PresetName = textBoxPresetName.Text;
            if (!IsFileMode)
            {
                // In file mode, Resolution and Option are not written, so they keep whatever the
                // group already held.
                presetGroup.InputSize = ScanInputCheckBox.Checked;
                presetGroup.Resolution = ResolutionCheckBox.Checked;
                presetGroup.Option = OptionCheckBox.Checked;
            }
            else
            {
                presetGroup.InputSize = FileCropCheckBox.Checked;
            }
            presetGroup.ImageType = ImageTypeCheckBox.Checked;
            presetGroup.LevelsAndThresholding = LevelsAndThresholdCheckBox.Checked;
            presetGroup.ColorAndPalette = ColorAndPaletteCheckBox.Checked;
            presetGroup.SharpenAndBlur = SharpenAndBlurCheckBox.Checked;
            presetGroup.RotationAndMirror = RotationAndMirrorCheckBox.Checked;
            presetGroup.Resize = OutputResizeCheckBox.Checked;
            presetGroup.FileDestination = FileDestinationCheckBox.Checked;
            presetGroup.FileName = FilenameCheckBox.Checked;
            presetGroup.Options = OptionsCheckBox.Checked;
            presetGroup.Printer = PrinterCheckBox.Checked;
            presetGroup.Copies = CopiesCheckBox.Checked;
            presetGroup.Quality = QualityCheckBox.Checked;
            presetGroup.MediaSource = MediaSourceCheckBox.Checked;
            presetGroup.ColorManagement = ColorManagementCheckBox.Checked;
            presetGroup.Account = AccountCheckBox.Checked;
            if (!IsFileMode)
            {
                // FastLoad follows the Option box in scan mode and is left unchanged in file mode.
                presetGroup.FastLoad = OptionCheckBox.Checked;
            }
            presetGroup.ColorAndPalette = ColorAndPaletteCheckBox.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        
        /// <summary>
        /// The button's Click event and the empty-selection path in OK both use this handler to
        /// flip between the collapsed and expanded states.
        /// </summary>
        private void buttonEditIncludes_Click(object sender, EventArgs e)
        {
            if (dialogCollapsed)
                DialogExpand();
            else
                DialogCollapse();
        }
    }
}
