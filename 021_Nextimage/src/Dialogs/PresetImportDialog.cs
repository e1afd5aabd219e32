/*
 * Shows a read-only text with a show-log button and an OK button. Show-log opens LogPath in
 * Notepad, so the caller sets LogPath before showing the dialog.
 */
using IxroRo;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Nextimage.Dialogs
{
    public partial class PresetImportDialog : Form
    {
        public string LogPath { get; set; }

        public PresetImportDialog()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Replaces the Cancel result the designer gives this button, so a click reports OK to
            // the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonShowLog_Click(object sender, EventArgs e)
        {
            Process.Start("notepad.exe", LogPath);
        }

        private void PresetImportDialog_Load(object sender, EventArgs e)
        {
            buttonOK.BackColor = System.Drawing.Color.DimGray;
            buttonShowLog.BackColor = System.Drawing.Color.DimGray;
        }
    }
}
