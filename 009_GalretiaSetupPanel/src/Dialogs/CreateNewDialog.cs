/*
 * Asks the user for a new name and accepts it only when it is non-empty, has no characters that
 * are invalid in a file name, and is not already in ExistingNames. Callers set DialogTitle,
 * DialogText and ExistingNames before showing the dialog, because the load handler copies the
 * title and text into the form at that point. After ShowDialog returns OK, callers read
 * EnteredName, which reads the text box directly. The OK button stays disabled while the box is
 * empty, and both the help button and F1 open the help website.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using IxroRo;
using MessageBox = IxroRo.MessageBox.MessageBox;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.Dialogs
{
    public partial class CreateNewDialog : Form
    {
        private string dialogTitle;
        private string dialogText;
        private ReadOnlyCollection<string> existingNames;

        public CreateNewDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles OK button click.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // This check repeats here even though the button is disabled for empty text, so the
            // click handler enforces the rule on its own. The dialog stays open after the message.
            if (string.IsNullOrEmpty(this.textBoxName.Text))
            {
                MessageBox.ShowDialog(this, Resources.CreateNewMissingNameError, Resources.CreateNewMissingNameErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (this.textBoxName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
            {
                string invalidChars = string.Empty;
                // Builds the list shown to the user and leaves out control characters (0x1F and
                // below), which cannot be displayed. For example, on Windows a name such as a:b is
                // rejected, and the message lists only the printable invalid characters.
                foreach (char c in Path.GetInvalidFileNameChars())
                {
                    if (c > 0x1F)
                    {
                        invalidChars += c;
                    }
                }

                string illegalCharactersMessage = string.Format(Resources.IllegalCharactersInName + " '{0}'", invalidChars);

                MessageBox.ShowDialog(this, illegalCharactersMessage, Resources.IllegalCharactersInNameTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A null ExistingNames skips this check. The comparison uses default ordinal string
            // equality, so names that differ only in case count as distinct.
            if (this.existingNames != null && this.existingNames.Contains(this.textBoxName.Text))
            {
                MessageBox.ShowDialog(this, Resources.DublicateNameText, Resources.CreateNewDialogNameAlreadyExistsTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Setting DialogResult before Close makes ShowDialog return OK. Each failed check
            // above returns early and leaves the dialog open.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Gets or sets new export folder dialog title.
        /// </summary>
        public string DialogTitle
        {
            get
            {
                return this.dialogTitle;
            }

            set
            {
                this.dialogTitle = value;
            }
        }

        /// <summary>
        /// Gets or sets the text to be shown in the dialog.
        /// </summary>
        public string DialogText
        {
            get
            {
                return this.dialogText;
            }

            set
            {
                this.dialogText = value;
            }
        }

        /// <summary>
        /// Gets or sets all existing names.
        /// </summary>
        public ReadOnlyCollection<string> ExistingNames
        {
            get
            {
                return this.existingNames;
            }

            set
            {
                this.existingNames = value;
            }
        }

        /// <summary>
        /// Gets the name entered by the user.
        /// </summary>
        public string EnteredName
        {
            get
            {
                return this.textBoxName.Text;
            }
        }

        /// <summary>
        /// Handles load of the dialog.
        /// </summary>
        private void CreateNewDialog_Load(object sender, EventArgs e)
        {
            this.Text = this.DialogTitle;
            this.label2.Text = this.DialogText;

            // OK starts disabled unless the text box already holds text when the dialog loads.
            this.buttonOK.Enabled = this.textBoxName.Text.Length > 0;

            this.textBoxName.Select();
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            this.buttonOK.Enabled = this.textBoxName.Text.Length > 0;
        }

        private async void CreateNewDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        private async void CreateNewDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!hlpevent.Handled)
            {
                await WebsiteHelper.OpenHelp(this);
                hlpevent.Handled = true;
            }
        }
    }
}
