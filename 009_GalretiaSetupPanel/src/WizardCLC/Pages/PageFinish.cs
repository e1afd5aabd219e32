/*
 * Shows the CLC wizard's closing text, built from a resource format string and two names set from
 * outside. Each setter stores its name and rebuilds the text, so the names can be set in any
 * order; until one is set the label stays blank.
 */
namespace Galretia.SetupPanel.WizardCLC.Pages
{
    using System.Drawing;
    using System.Windows.Forms;
    using Galretia.SetupPanel.Properties;

    /// <summary>Last page: names the profile that was made and the printer it belongs to.</summary>
    public class PageFinish : UserControl
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill };
        private string printerName = string.Empty;
        private string mediaProfileName = string.Empty;

        public PageFinish()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            Controls.Add(label);
        }

        public string PrinterName
        {
            get => printerName;
            set { printerName = value ?? string.Empty; UpdateText(); }
        }

        public string MediaProfileName
        {
            get => mediaProfileName;
            set { mediaProfileName = value ?? string.Empty; UpdateText(); }
        }

        private void UpdateText()
        {
            // The profile name fills {0} and the printer name {1} of the format string.
            label.Text = string.Format(Resources.WizardClc_FinishText, mediaProfileName, printerName);
        }
    }
}
