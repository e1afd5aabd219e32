/*
 * Offers a button that asks the owner, through an event, to print the gray balance sheet, and
 * three fields for the red, green and blue corrections read from it; the values live only in the
 * controls.
 */
namespace Galretia.SetupPanel.WizardCLC.Pages
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Galretia.SetupPanel.Properties;

    /// <summary>Prints the gray balance sheet and takes the red, green and blue corrections read from it.</summary>
    public class PageGrayBalance : UserControl
    {
        private readonly NumericUpDown red = Balance();
        private readonly NumericUpDown green = Balance();
        private readonly NumericUpDown blue = Balance();

        private static NumericUpDown Balance()
        {
            // Range -10 to 10 in steps of 0.5, one decimal shown, so -1.5 is valid.
            return new NumericUpDown { Minimum = -10, Maximum = 10, DecimalPlaces = 1, Increment = 0.5m, Dock = DockStyle.Top };
        }

        public PageGrayBalance()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            var print = new Button { Dock = DockStyle.Top, BackColor = Color.DimGray, FlatStyle = FlatStyle.Flat, Text = Resources.WizardClc_PrintGrayBalanceSheet };
            print.Click += (s, e) => PrintGrayBalanceSheet?.Invoke(this, e);
            // Top-docked controls added later sit higher, so this order puts text, button, then
            // red, green, blue from the top.
            Controls.Add(blue);
            Controls.Add(green);
            Controls.Add(red);
            Controls.Add(print);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 80, Text = Resources.WizardClc_GrayBalanceText });
        }

        public event EventHandler PrintGrayBalanceSheet;

        /// <summary>
        /// Setting a value outside -10 to 10 makes NumericUpDown throw.
        /// </summary>
        public double BalanceRed { get => (double)red.Value; set => red.Value = (decimal)value; }
        public double BalanceGreen { get => (double)green.Value; set => green.Value = (decimal)value; }
        public double BalanceBlue { get => (double)blue.Value; set => blue.Value = (decimal)value; }
    }
}
