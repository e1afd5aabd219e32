namespace Galretia.SetupPanel.WizardCLC.Pages
{
    using System.Drawing;
    using System.Windows.Forms;
    using Galretia.SetupPanel.Properties;

    /// <summary>Tells the user how to feed the printed colour sheet into the scanner.</summary>
    public class PageScanColorSheet : UserControl
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill };

        public PageScanColorSheet()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            Controls.Add(label);
            SetText(false);
        }

        /// <summary>A scanner that loads in the centre takes the sheet centred, others at the side.</summary>
        public void SetText(bool centerLoaded)
        {
            label.Text = centerLoaded ? Resources.WizardClc_ScanColorSheetCenter : Resources.WizardClc_ScanColorSheetSide;
        }
    }
}
