/*
 * Shows an activation failure page on a dark background, with an error message that callers extend
 * through SetInfo and a way to copy an error file into a folder the user picks.
 */
using Nextimage.Properties;
using IxroRo;
using Galretia.SetupPanel.Dialogs;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static Nextimage.Dialogs.ActivationWizard.FormActivationWizard;
using static Galretia.SetupPanel.Dialogs.FolderBrowser;

namespace Nextimage.Dialogs.ActivationWizard.Pages
{
    public class Failed : UserControl
    {
        public Failed()
        {
            this.InitializeComponent();
        }

        public void SetInfo(string errorText)
        {
            // Appends after one space rather than replacing, so the text loaded in
            // InitializeComponent stays and repeated calls keep adding to it.
            this.textBoxErrorText.Text += " " + errorText;
        }

        public void SaveErrorFile(string ErrorFile)
        {

            using (FolderBrowser dlg = new FolderBrowser(true,true,!TELSALIA.Logic.OS.SystemOptions.IsEmbeddedEdition))
            {
                dlg.SelectionMode = SelectionModeType.FolderDialogOnly;
                dlg.InitialDirectory = "";
                // Copies only on OK, so nothing is written if the user cancels. The file keeps its
                // own name, and overwrite is true, so a file of that name in the chosen folder is
                // replaced.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    File.Copy(ErrorFile, Path.Combine(dlg.SelectedPath, Path.GetFileName(ErrorFile)), true);
                }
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
            this.pictureBoxError = new IxroRo.PictureBoxSimple();
            this.textBoxContact = new IxroRo.TextBoxSimple();
            this.textBoxSaveAdvice = new IxroRo.TextBoxSimple();
            this.textBoxErrorText = new IxroRo.TextBoxSimple();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxError
            // 
            resources.ApplyResources(this.pictureBoxError, "pictureBoxError");
            this.pictureBoxError.Name = "pictureBoxError";
            this.pictureBoxError.TabStop = false;
            // 
            // textBoxContact
            // 
            this.textBoxContact.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxContact.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxContact.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxContact, "textBoxContact");
            this.textBoxContact.Name = "textBoxContact";
            this.textBoxContact.ReadOnly = true;
            this.textBoxContact.TabStop = false;
            // 
            // textBoxSaveAdvice
            // 
            this.textBoxSaveAdvice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxSaveAdvice.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSaveAdvice.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxSaveAdvice, "textBoxSaveAdvice");
            this.textBoxSaveAdvice.Name = "textBoxSaveAdvice";
            this.textBoxSaveAdvice.ReadOnly = true;
            this.textBoxSaveAdvice.TabStop = false;
            // 
            // textBoxErrorText
            // 
            this.textBoxErrorText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxErrorText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxErrorText, "textBoxErrorText");
            this.textBoxErrorText.ForeColor = System.Drawing.Color.White;
            this.textBoxErrorText.Name = "textBoxErrorText";
            this.textBoxErrorText.ReadOnly = true;
            // 
            // Failed
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.Controls.Add(this.textBoxErrorText);
            this.Controls.Add(this.textBoxSaveAdvice);
            this.Controls.Add(this.textBoxContact);
            this.Controls.Add(this.pictureBoxError);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "Failed";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private IxroRo.PictureBoxSimple pictureBoxError;
        private IxroRo.TextBoxSimple textBoxContact;
        private IxroRo.TextBoxSimple textBoxSaveAdvice;
        private IxroRo.TextBoxSimple textBoxErrorText;
    }
}
