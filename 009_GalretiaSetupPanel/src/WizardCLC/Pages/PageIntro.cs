/*
 * Shows the CLC wizard's opening text as one label filling a fixed-size dark page; it takes no
 * input and raises no events.
 */
namespace Galretia.SetupPanel.WizardCLC.Pages
{
    using System.Drawing;
    using System.Windows.Forms;
    using Galretia.SetupPanel.Properties;

    /// <summary>First page of the CLC wizard: what the wizard does.</summary>
    public class PageIntro : UserControl
    {
        public PageIntro()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = Resources.WizardClc_IntroText });
        }
    }
}
