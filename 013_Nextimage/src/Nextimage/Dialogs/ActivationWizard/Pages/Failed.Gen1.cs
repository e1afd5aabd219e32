/*
 * A wizard page that reports an activation failure: SetInfo appends the caller's error text to the
 * message loaded from resources, and SaveErrorFile lets the user choose a folder and copies an
 * error file into it.
 */
namespace NEXTImage.Dialogs.ActivationWizard.Pages
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO;
    using Ctx;
    using Galretia.SetupPanel.Dialogs;

    public class Failed : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private IxroRo.PictureBoxSimple pictureBoxError;
        private IxroRo.TextBoxSimple textBoxContact;
        private IxroRo.TextBoxSimple textBoxSaveAdvice;
        private IxroRo.TextBoxSimple textBoxErrorText;

        public Failed()
        {
            InitializeComponent();
        }
        public void SetInfo(string errorText)
        {
            // Each call adds a space and then the new text, so repeated calls pile up; a box
            // holding "Error:" becomes "Error: timeout" after SetInfo("timeout").
            textBoxErrorText.Text = textBoxErrorText.Text + " " + errorText;
        }
        public void SaveErrorFile(string ErrorFile)
        {
            FolderBrowser f = new FolderBrowser(true, true, !EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition);
            f.SelectionMode = FolderBrowser.SelectionModeType.ONLY_FOLDERS;
            f.InitialDirectory = "";
            // If the dialog is cancelled nothing is copied.
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The copy keeps the source file name and overwrites any file of that name in the
                // chosen folder; any exception File.Copy throws propagates to the caller.
                System.IO.File.Copy(ErrorFile, Path.Combine(f.SelectedPath, Path.GetFileName(ErrorFile)), true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Failed));
            pictureBoxError = new IxroRo.PictureBoxSimple();
            textBoxContact = new IxroRo.TextBoxSimple();
            textBoxSaveAdvice = new IxroRo.TextBoxSimple();
            textBoxErrorText = new IxroRo.TextBoxSimple();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxError)).BeginInit();
            this.SuspendLayout();
            // pictureBoxError
            resources.ApplyResources(pictureBoxError, "pictureBoxError");
            pictureBoxError.Name = "pictureBoxError";
            pictureBoxError.TabStop = false;
            // textBoxContact
            textBoxContact.BackColor = System.Drawing.SystemColors.Control;
            textBoxContact.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(textBoxContact, "textBoxContact");
            textBoxContact.Name = "textBoxContact";
            textBoxContact.ReadOnly = true;
            textBoxContact.TabStop = false;
            // textBoxSaveAdvice
            textBoxSaveAdvice.BackColor = System.Drawing.SystemColors.Control;
            textBoxSaveAdvice.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(textBoxSaveAdvice, "textBoxSaveAdvice");
            textBoxSaveAdvice.Name = "textBoxSaveAdvice";
            textBoxSaveAdvice.ReadOnly = true;
            textBoxSaveAdvice.TabStop = false;
            // textBoxErrorText
            textBoxErrorText.BackColor = System.Drawing.SystemColors.Control;
            textBoxErrorText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(textBoxErrorText, "textBoxErrorText");
            textBoxErrorText.Name = "textBoxErrorText";
            textBoxErrorText.ReadOnly = true;
            // Failed
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(textBoxErrorText);
            this.Controls.Add(textBoxSaveAdvice);
            this.Controls.Add(textBoxContact);
            this.Controls.Add(pictureBoxError);
            this.Name = "Failed";
            ((System.ComponentModel.ISupportInitialize)(pictureBoxError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
