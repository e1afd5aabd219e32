/*
 * Lets the user name a preset and choose which setting groups it includes. The caller sets
 * PresetName, PresetGroup, IsFileMode, IsCopyEdition and optionally ExistingNames before showing
 * the dialog. The Load handler copies the group flags into the check boxes and disables the boxes
 * that do not apply to the mode or edition. buttonOk_Click validates the name and the selection
 * against the preset store chosen by Presets. It writes the boxes back into PresetGroup and
 * PresetName only when every check passes, then closes with OK. The dialog opens collapsed, and
 * dialogCollapsed tracks whether the check-box panel is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using Nextimage.Properties;
using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Nextimage.Dialogs
{
    public partial class PresetDialog : Form
    {
        /// <summary>
        /// Must be assigned through PresetGroup before the dialog loads, because the Load handler
        /// reads every flag from it.
        /// </summary>
        private PresetGroups presetGroup;

        /// <summary>
        /// Variables that decides if the dialog is big or small.
        /// </summary>
        private bool dialogCollapsed = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public PresetDialog()
        {
            // Creates the controls and wires the Load, help and button handlers used below.
            InitializeComponent();
        }

        /// <summary>
        /// Sets if copy editions or regular edition.
        /// True = copy, false = regular.
        /// </summary>
        public bool IsCopyEdition { get; set; }

        /// <summary>
        /// If the dialog is in file mode.
        /// </summary>
        public bool IsFileMode { get; set; }

        /// <summary>
        /// Supplies the initial text of the name box; after OK it holds the accepted name.
        /// </summary>
        public string PresetName { get; set; }

        /// <summary>
        /// Use this list to check so the user name doesent exist, exept the preset the user is editing
        /// </summary>
        public List<string> ExistingNames { get; set; }

        /// <summary>
        /// Carries the include flags in before Load and out again after OK; buttonOk_Click
        /// overwrites them only on success.
        /// </summary>
        public PresetGroups PresetGroup
        {
            get => this.presetGroup;
            set => this.presetGroup = value;
        }

        /// <summary>
        /// Returns the correct PresetHandler.
        /// </summary>
        private GalretiaPresets Presets
        {
            get
            {
                // File mode checks names against the file-operations store and scan mode against
                // the scan store, so a non-deletable name in one store does not block the other.
                return this.IsFileMode ?
                    BusinessEngine.Instance.FileOperations.Presets :
                    BusinessEngine.Instance.ScanOperations.Presets;
            }
        }

        /// <summary>
        /// The click event handler of the HelpButton
        /// </summary>
        private async void PresetDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        /// <summary>
        /// The HelpRequest event handler.
        /// </summary>
        private async void PresetDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // An event that is already marked handled is left alone, so the help is not opened
            // twice for one request.
            if (hlpevent.Handled)
            {
                return;
            }

            await WebsiteHelper.OpenHelp(this);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The Load event handler.
        /// </summary>
        private void PresetDialog_Load(object sender, EventArgs e)
        {
            //Language
            this.buttonEditIncludes.Text = Resources.ButtonMore + " >>";

            //Name
            this.textBoxPresetName.Text = this.PresetName;

            // file destination not in use
            if (this.IsFileMode)
            {
                // In file mode the scan boxes are unchecked and disabled. The InputSize flag is
                // shown on the file crop box instead, and buttonOk_Click reads it back from that
                // box.
                this.ScanInputCheckBox.Checked = false;
                this.ResolutionCheckBox.Checked = false;
                this.OptionCheckBox.Checked = false;
                this.FileDestinationCheckBox.Checked = false;

                this.ScanInputCheckBox.Enabled = false;
                this.ResolutionCheckBox.Enabled = false;
                this.OptionCheckBox.Enabled = false;
                this.FileDestinationCheckBox.Enabled = false;

                // enable file crop
                this.FileCropCheckBox.Checked = this.presetGroup.InputSize;
            }
            else
            {
                // regular scan type
                this.ScanInputCheckBox.Checked = this.presetGroup.InputSize;
                // In scan mode InputSize, Resolution and Option map to the scan boxes, and the
                // file crop box is cleared and locked below.
                this.ResolutionCheckBox.Checked = this.presetGroup.Resolution;
                this.OptionCheckBox.Checked = this.presetGroup.Option;

                // disable file crop
                this.FileCropCheckBox.Checked = false;
                this.FileCropCheckBox.Enabled = false;
            }

            //Image Adjustment
            this.ImageTypeCheckBox.Checked = this.presetGroup.ImageType;
            this.LevelsAndThresholdCheckBox.Checked = this.presetGroup.LevelsAndThresholding;
            this.ColorAndPaletteCheckBox.Checked = this.presetGroup.ColorAndPalette;
            this.SharpenAndBlurCheckBox.Checked = this.presetGroup.SharpenAndBlur;
            this.RotationAndMirrorCheckBox.Checked = this.presetGroup.RotationAndMirror;
            this.OutputResizeCheckBox.Checked = this.presetGroup.Resize;

            // File
            this.FileDestinationCheckBox.Checked = this.presetGroup.FileDestination;
            this.FilenameCheckBox.Checked = this.presetGroup.FileName;
            this.OptionsCheckBox.Checked = this.presetGroup.Options;
            this.AccountCheckBox.Checked = this.presetGroup.Account;

            //Print stuff
            this.PrinterCheckBox.Checked = this.presetGroup.Printer;
            this.CopiesCheckBox.Checked = this.presetGroup.Copies;
            this.QualityCheckBox.Checked = this.presetGroup.Quality;
            this.MediaSourceCheckBox.Checked = this.presetGroup.MediaSource;
            this.ColorManagementCheckBox.Checked = this.presetGroup.ColorManagement;
            this.PrintOtherCheckBox.Checked = this.presetGroup.PrintOther;

            // if it is not copy, print properties are not allowed
            if (!this.IsCopyEdition)
            {
                // Outside the copy edition these print boxes cannot be changed. They keep the
                // state loaded above, which buttonOk_Click writes back unchanged.
                this.PrinterCheckBox.Enabled = false;
                this.CopiesCheckBox.Enabled = false;
                this.QualityCheckBox.Enabled = false;
                this.MediaSourceCheckBox.Enabled = false;
                this.ColorManagementCheckBox.Enabled = false;
                this.PrintOtherCheckBox.Checked = false;
            }

            //Dialog Properties
            // Width with a little margin
            Width = this.panelPresets.Width + 20;
            // The panel is placed below the name row, and the dialog then starts collapsed with
            // the panel hidden and the button showing the More text.
            this.panelPresets.Location = new Point(10, 95);
            DialogCollapse();
        }

        /// <summary>
        /// Expand the dialog, show preset include handling.
        /// </summary>
        private void DialogExpand()
        {
            // dialogCollapsed must stay in step with the panel's visibility, because
            // buttonEditIncludes_Click and buttonOk_Click decide from it whether to expand.
            this.buttonEditIncludes.Text = Resources.ButtonLess + " <<";
            this.dialogCollapsed = false;
            this.panelPresets.Visible = true;
        }

        /// <summary>
        /// Collapse the dialog, to make the dialog small.
        /// </summary>
        private void DialogCollapse()
        {
            this.buttonEditIncludes.Text = Resources.ButtonMore + " >>";
            this.dialogCollapsed = true;
            this.panelPresets.Visible = false;
        }

        /// <summary>
        /// The click event handler of the buttonOk, handles change and set values to the presetproperties.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            //Missing name
            if (string.IsNullOrEmpty(this.textBoxPresetName.Text))
            {
                // An empty name shows a message and returns without closing, leaving PresetName
                // and the flags untouched.
                MessageBox.ShowDialog(this, Resources.PresetEditMsgBoxMissingName,
                    Resources.PresetEditMsgBoxMissingNameTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }

            //Check illegal characters in filename
            if (this.textBoxPresetName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                // remove control characters - those up to 32 - or THE 'ä' became 'ï'.....
                string illegal = string.Empty;
                // The full invalid set is used for the check above, but only characters with codes
                // of 32 or more are listed in the message. For example, a tab (9) is left out,
                // while '<' (60) is shown.
                foreach (char c in Path.GetInvalidFileNameChars())
                {
                    if (c > 31)
                    {
                        illegal += c.ToString();
                    }
                }

                string message = string.Format(Resources.MessageBoxIllegalCharactersInName + " '{0}'", illegal);
                MessageBox.ShowDialog(this, message, Resources.MessageBoxIllegalCharactersInNameTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //Check no presets checked
            bool noChecks = true;
            // Only direct children of panelPresets are inspected, and disabled boxes count too.
            // Any one checked box is enough to pass.
            foreach (Control control in this.panelPresets.Controls)
            {
                if (control is CheckBox && ((CheckBox)control).Checked)
                {
                    noChecks = false;
                }
            }

            if (noChecks)
            {
                MessageBox.ShowDialog(this, Resources.PresetDialogMsgNoPresetsSelectedMsg,
                    Resources.PresetDialogMsgNoPresetsSelectedTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                // When nothing is checked and the panel is hidden, the dialog is expanded so the
                // user can see the boxes to tick.
                if (this.dialogCollapsed)
                {
                    this.buttonEditIncludes_Click(null, null);
                }

                return;
            }

            // check so user is not trying to overwrite a nondeltable preset
            if (this.Presets.HasNonDeletable(this.textBoxPresetName.Text))
            {
                // A name that matches a non-deletable preset in the current store is refused
                // outright, with no option to overwrite it.
                MessageBox.ShowDialog(
                    this,
                    Resources.PresetOverwritePredefinedWarningDialogText,
                    Resources.PresetOverwritePredefinedWarningDialogTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // The conditions short-circuit, so the overwrite prompt appears only when
            // ExistingNames is set and contains the name. Choosing Cancel keeps the dialog open,
            // and choosing OK continues and accepts the duplicate name.
            if (this.ExistingNames != null
                && this.ExistingNames.Contains(this.textBoxPresetName.Text)
                && ! this.Presets.HasNonDeletable(this.textBoxPresetName.Text)
                && MessageBox.ShowDialog(
                    this,
                    Resources.PresetEditMsgBoxDublicateName,
                    Resources.PresetEditMsgBoxDublicateNameTitle,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                return;
            }

            // Results are written only after every check has passed, so a rejected or cancelled
            // attempt leaves PresetName and PresetGroup as they were.
            this.PresetName = this.textBoxPresetName.Text;

            //Scan
            // file destination not in use
            if (!this.IsFileMode)
            {
                // InputSize comes from the scan box in scan mode and from the file crop box in
                // file mode, matching how the Load handler displayed it.
                this.presetGroup.InputSize = this.ScanInputCheckBox.Checked;
                this.presetGroup.Resolution = this.ResolutionCheckBox.Checked;
                this.presetGroup.Option = this.OptionCheckBox.Checked;
            }
            else
            {
                this.presetGroup.InputSize = this.FileCropCheckBox.Checked;
            }

            //Image Adjustment
            this.presetGroup.ImageType = this.ImageTypeCheckBox.Checked;
            this.presetGroup.LevelsAndThresholding = this.LevelsAndThresholdCheckBox.Checked;
            this.presetGroup.ColorAndPalette = this.ColorAndPaletteCheckBox.Checked;
            this.presetGroup.SharpenAndBlur = this.SharpenAndBlurCheckBox.Checked;
            this.presetGroup.RotationAndMirror = this.RotationAndMirrorCheckBox.Checked;
            this.presetGroup.Resize = this.OutputResizeCheckBox.Checked;

            //File \ output image
            this.presetGroup.FileDestination = this.FileDestinationCheckBox.Checked;
            this.presetGroup.FileName = this.FilenameCheckBox.Checked;
            this.presetGroup.Options = this.OptionsCheckBox.Checked;
            this.presetGroup.Printer = this.PrinterCheckBox.Checked;
            this.presetGroup.Copies = this.CopiesCheckBox.Checked;
            this.presetGroup.Quality = this.QualityCheckBox.Checked;
            this.presetGroup.MediaSource = this.MediaSourceCheckBox.Checked;
            this.presetGroup.ColorManagement = this.ColorManagementCheckBox.Checked;
            this.presetGroup.PrintOther = this.PrintOtherCheckBox.Checked;
            this.presetGroup.Account = this.AccountCheckBox.Checked;
            if (!this.IsFileMode)
            {
                // FastLoad follows the same box as Option, but only in scan mode; in file mode its
                // previous value is kept.
                this.presetGroup.FastLoad = this.OptionCheckBox.Checked;
            }


            this.presetGroup.ColorAndPalette = this.ColorAndPaletteCheckBox.Checked;

            // The caller reads PresetName and PresetGroup after the dialog returns OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closing with Cancel skips every write-back, so the caller's values stay as they were
            // given.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void buttonEditIncludes_Click(object sender, EventArgs e)
        {
            // Toggles between the two sizes. buttonOk_Click also calls this with null arguments to
            // force the panel open.
            if (this.dialogCollapsed)
            {
                DialogExpand();
            }
            else
            {
                DialogCollapse();
            }
        }
    }
}
