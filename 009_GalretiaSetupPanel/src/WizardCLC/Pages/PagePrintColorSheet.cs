/*
 * Shows the colour sheet step: a landscape check box and a print button, each passed on to the
 * owner as an event with the page as sender.
 */
namespace Galretia.SetupPanel.WizardCLC.Pages
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Galretia.SetupPanel.Properties;

    /// <summary>Prints the colour sheet, in landscape or portrait.</summary>
    public class PagePrintColorSheet : UserControl
    {
        /// <summary>
        /// Checked by default, so the sheet starts in landscape.
        /// </summary>
        private readonly CheckBox landscape = new CheckBox { Dock = DockStyle.Top, Checked = true };

        public PagePrintColorSheet()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            landscape.Text = Resources.WizardClc_Landscape;
            // Fires for clicks and for setting Landscape to a different value.
            landscape.CheckedChanged += (s, e) => LandscapeChanged?.Invoke(this, e);
            var print = new Button { Dock = DockStyle.Top, BackColor = Color.DimGray, FlatStyle = FlatStyle.Flat, Text = Resources.WizardClc_PrintColorSheet };
            print.Click += (s, e) => PrintColorSheet?.Invoke(this, e);
            // Added before the check box and label so that, docked at top, it ends up lowest.
            Controls.Add(print);
            Controls.Add(landscape);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 80, Text = Resources.WizardClc_PrintColorSheetText });
        }

        public event EventHandler PrintColorSheet;

        public event EventHandler LandscapeChanged;

        public bool Landscape
        {
            get => landscape.Checked;
            set => landscape.Checked = value;
        }
    }
}
