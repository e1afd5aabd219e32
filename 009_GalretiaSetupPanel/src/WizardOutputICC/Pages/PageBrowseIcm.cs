/*
 * Lets the user pick an ICM or ICC profile file with a file dialog or by typing its path, and
 * checks a file's header to tell whether it is an output profile. The dialog only fills the text
 * box; the path is read back trimmed.
 */
namespace Galretia.SetupPanel.WizardOutputICC.Pages
{
    using System.Drawing;
    using System.Windows.Forms;
    using IxroRo;
    using Galretia.SetupPanel.Properties;

    /// <summary>Chooses the measured ICM profile file by browsing for it.</summary>
    public class PageBrowseIcm : UserControl
    {
        private readonly TextBoxSimple icmTextBox = new TextBoxSimple { Dock = DockStyle.Top };

        public PageBrowseIcm()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            var browse = new Button { Dock = DockStyle.Top, BackColor = Color.DimGray, FlatStyle = FlatStyle.Flat, Text = Resources.Browse };
            browse.Click += (s, e) =>
            {
                // Description and pattern are the same text, so both extensions show in one filter
                // entry.
                using (var dialog = new OpenFileDialog { Filter = "*.icm;*.icc|*.icm;*.icc" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        icmTextBox.Text = dialog.FileName;
                }
            };
            Controls.Add(browse);
            Controls.Add(icmTextBox);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 60, Text = Resources.WizardIcc_BrowseIcmText });
        }

        public string SelectedIcmFile => icmTextBox.Text.Trim();

        /// <summary>
        /// True for an ICC profile of the output device class: the header holds "acsp" at byte 36
        /// and the class "prtr" at byte 12.
        /// </summary>
        public static bool IsOutputProfile(string file)
        {
            try
            {
                var header = new byte[40];
                using (var stream = System.IO.File.OpenRead(file))
                {
                    // A file shorter than the 40 header bytes needed, such as one of 30 bytes, is
                    // not a profile.
                    if (stream.Read(header, 0, header.Length) < header.Length)
                        return false;
                }
                return System.Text.Encoding.ASCII.GetString(header, 36, 4) == "acsp" &&
                       System.Text.Encoding.ASCII.GetString(header, 12, 4) == "prtr";
            }
            catch (System.IO.IOException)
            {
                // Only IOException, which includes a missing file or folder, gives false; other
                // errors from opening the file reach the caller.
                return false;
            }
        }
    }
}
