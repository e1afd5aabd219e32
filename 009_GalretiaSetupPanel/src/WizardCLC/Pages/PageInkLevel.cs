/*
 * Lets the user ask, through an event, for the ink level sheet to be printed, then enter the best
 * level read from it as a whole number from 0 to 400.
 */
namespace Galretia.SetupPanel.WizardCLC.Pages
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Galretia.SetupPanel.Properties;

    /// <summary>
    /// Prints the ink level sheet; the user reads the best ink level from it and enters it here.
    /// </summary>
    public class PageInkLevel : UserControl
    {
        /// <summary>
        /// Starts at 100, the value shown until the owner sets another.
        /// </summary>
        private readonly NumericUpDown inkLevel = new NumericUpDown { Minimum = 0, Maximum = 400, Value = 100, Dock = DockStyle.Top };
        private readonly Button print = new Button { Dock = DockStyle.Top, BackColor = Color.DimGray, FlatStyle = FlatStyle.Flat };

        public PageInkLevel()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            print.Text = Resources.WizardClc_PrintInkLevelSheet;
            // The owner's handler gets the page, not the button, as sender.
            print.Click += (s, e) => PrintInkLevelSheet?.Invoke(this, e);
            Controls.Add(inkLevel);
            Controls.Add(print);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 80, Text = Resources.WizardClc_InkLevelText });
        }

        public event EventHandler PrintInkLevelSheet;

        public int InkLevel
        {
            get => (int)inkLevel.Value;
            // Clamps instead of letting the control throw: 450 becomes 400 and -5 becomes 0.
            set => inkLevel.Value = Math.Max(inkLevel.Minimum, Math.Min(inkLevel.Maximum, value));
        }
    }
}
