/*
 * Shows a modal form that offers three radio choices: overwrite, automatic rename, or a new folder
 * and file name. The caller sets Extension, ExtensionFilter, Folder, FileName, FileMode and Action
 * before showing it. Setting Action checks the matching radio, and that radio's CheckedChanged
 * handler enables the folder and name fields only for the new-name choice. Browse opens either a
 * touch browser or the standard Windows save dialog and writes the chosen folder and name back
 * into the text boxes. OK copies the radio state into Action and closes with DialogResult.OK,
 * after which the caller reads Action, Folder and FileName.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using IxroRo;
using Galretia.EmbeddedSetup;
using Galretia.SetupPanel;
using Galretia.SetupPanel.Dialogs;

namespace NEXTImage.Dialogs
{
    public partial class SaveFileDialog : Form
    {
        /// <summary>
        /// Holds the value last written through Action; it matches the radios only after the caller
        /// or OK has set it.
        /// </summary>
        private ActionEnum action;
        /// <summary>
        /// Appended after a "." by Browse, so "pdf" turns a picked "report.tif" into "report.pdf".
        /// </summary>
        private String extension;
        /// <summary>
        /// The standard dialog takes the whole filter, but the touch browser takes only the text
        /// after the first '|'. It must be set before Browse is clicked, because the touch branch
        /// calls IndexOf on it.
        /// </summary>
        private string extensionFilter;

        public SaveFileDialog()
        {
            InitializeComponent();

            // Change Controls to be non - checked.
            NewNameRadioButton.Checked = false;
            OverWriteRadioButton.Checked = false;
            AutoRenameRadioButton.Checked = false;

        }

        public ActionEnum Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
                // Checking a radio runs its CheckedChanged handler, which enables or disables
                // NewFileNameGroupBox. A value outside these three cases only stores the field.
                switch (action)
                {
                    case ActionEnum.Overwrite:
                        OverWriteRadioButton.Checked = true;
                        break;
                    case ActionEnum.Rename:
                        AutoRenameRadioButton.Checked = true;
                        break;
                    case ActionEnum.NewFileName:
                        NewNameRadioButton.Checked = true;
                        // Focus moves to the name box so the new name can be typed at once.
                        ActiveControl = FileNameTextBox;
                        break;
                }
            }
        }

        public String Extension
        {
            set
            {
                extension = value;
            }
        }

        public String ExtensionFilter
        {
            set
            {
                extensionFilter = value;
            }
        }

        public String FileName
        {
            get
            {
                return FileNameTextBox.Text;
            }
            set
            {
                // Only the bare name is kept, so "C:\out\scan.pdf" shows as "scan". The getter
                // returns the box text as it stands, which after Browse includes the extension.
                FileNameTextBox.Text = Path.GetFileNameWithoutExtension(value);
            }
        }

        public String Folder
        {
            get
            {
                return FolderTextBox.Text;
            }
            set
            {
                FolderTextBox.Text = value;
            }
        }

        /// <summary>
        /// Copied into OutputFileControl on each name check, so it must be set before the form is
        /// shown.
        /// </summary>
        public bool FileMode { get; set; }

        protected override void OnShown(EventArgs e)
        {
            // Puts the caret after the last character with nothing selected, so typing appends to
            // the name instead of replacing it.
            FileNameTextBox.SelectionStart = FileNameTextBox.Text.Length;
            FileNameTextBox.SelectionLength = 0;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that ShowDialog returns OK. Reassigning Action
            // re-checks the chosen radio.
            DialogResult = DialogResult.OK;

            // Test values and lock in setting.
            if (NewNameRadioButton.Checked)
                Action = ActionEnum.NewFileName;
            else if (OverWriteRadioButton.Checked)
                Action = ActionEnum.Overwrite;
            else // Automatic renaming
                Action = ActionEnum.Rename;

            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // CancelBtn already carries DialogResult.Cancel from the designer; it is set again
            // here before closing.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            if(AppMode.TouchMode) // Need to use the touch screen dialog
            {
                FolderBrowser f = new FolderBrowser(true, true, !EmbeddedOptions.IsEmbeddedEdition); // this is actually a file dialog
                f.InitialDirectory = Folder;
                // Keeps the text after the first '|', so "JPEG|*.jpg" gives "*.jpg". With no '|',
                // IndexOf returns -1 and the whole string is kept.
                f.Filter =  extensionFilter.Substring(extensionFilter.IndexOf('|') + 1);
                f.SelectionMode = FolderBrowser.SelectionModeType.SaveFile;

                if (f.ShowDialog() == DialogResult.OK)
                {
                    // A folder pick changes only the folder; a file pick sets the folder and also
                    // the bare name plus Extension.
                    if (!f.IsSelectedFile)
                    {
                        FolderTextBox.Text = f.SelectedPath;
                    }
                    else
                    {
                        FolderTextBox.Text = Path.GetDirectoryName(f.SelectedPath);
                        if (f.IsSelectedFile)
                            FileNameTextBox.Text = Path.GetFileNameWithoutExtension(f.SelectedPath) + "." + extension;
                    }
                }
            }
            else // Use the Windows System standard dialog
            {
                System.Windows.Forms.SaveFileDialog browseSaveDlg = new System.Windows.Forms.SaveFileDialog();
                // Seeds the dialog with the current name box text. With AddExtension and
                // OverwritePrompt both false, the extension and the choice about an existing file
                // stay with this form.
                browseSaveDlg.FileName = Path.GetFileName(FileName);
                browseSaveDlg.Filter = extensionFilter;
                browseSaveDlg.AddExtension = false;
                browseSaveDlg.DefaultExt = extension;
                browseSaveDlg.OverwritePrompt = false;

                if (browseSaveDlg.ShowDialog() == DialogResult.OK)
                {
                    FolderTextBox.Text = Path.GetDirectoryName(browseSaveDlg.FileName);
                    // Any extension the user typed is replaced, so "a.tif" with Extension "pdf"
                    // becomes "a.pdf".
                    FileNameTextBox.Text = Path.GetFileNameWithoutExtension(browseSaveDlg.FileName) + "." + extension;
                }
            }
        }

        private void NewNameRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Only the new-name choice enables the folder and file name fields; the other two
            // handlers disable them.
            NewFileNameGroupBox.Enabled = true;
        }

        private void OverWriteRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            NewFileNameGroupBox.Enabled = false;
        }

        private void AutoRenameRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            NewFileNameGroupBox.Enabled = false;
        }

        private void SaveFileDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CtxHelpProvider.ShowHelp(this, "Main.htm", "OutputFileSaveAs");
        }

        private void SaveFileDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // HelpRequested bubbles from the focused control up to the form until Handled is true.
            // Checking and then setting the flag keeps one F1 press from opening the topic twice.
            if (!hlpevent.Handled)
            {
                CtxHelpProvider.ShowHelp(this, "Main.htm", "OutputFileSaveAs");
                hlpevent.Handled = true;
            }
        }

        private void FileNameTextBox_Validated(object sender, EventArgs e)
        {
            // A new helper is created on each validation, which happens after the name box loses
            // focus and passes validation.
            UpdateFileName updatefilename = new UpdateFileName();
            // The check runs on the UI thread and finishes before this handler returns.
            updatefilename.Updatefilename(FileMode, ref FileNameTextBox);
        }

        private class UpdateFileName
        {
            /// <summary>
            /// Builds a fresh OutputFileControl with this form's FileMode and hands it the form's
            /// own text box.
            /// </summary>
            public void Updatefilename(bool FileMode, ref TextBoxSimple FileNameTextBox)
            {
                OutputFileControl cls = new OutputFileControl();
                cls.FileMode = FileMode;
                // The text box is passed by ref, so the callee can read and rewrite the box the
                // form holds.
                cls.CheckAndSetFileNameAndExtension(ref FileNameTextBox);
            }
        }
    }
}
