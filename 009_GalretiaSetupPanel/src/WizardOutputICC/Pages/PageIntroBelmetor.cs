namespace Galretia.SetupPanel.WizardOutputICC.Pages
{
    using System.Drawing;
    using System.Windows.Forms;
    using Galretia.SetupPanel.Properties;

    /// <summary>First page of the output ICC wizard for a printer with the Belmetor driver.</summary>
    public class PageIntroBelmetor : UserControl
    {
        public PageIntroBelmetor()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = Resources.WizardIcc_IntroBelmetor });
        }
    }
}
