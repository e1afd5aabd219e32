namespace Galretia.SetupPanel.WizardOutputICC.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using IxroRo;
    using Galretia.SetupPanel.Properties;

    /// <summary>
    /// Prints the measuring sheet: the built-in one, or a sheet file of the user's in one of the
    /// formats the program can read.
    /// </summary>
    public class PagePrintSheet : UserControl
    {
        private readonly TextBoxSimple sheetTextBox = new TextBoxSimple { Dock = DockStyle.Top };

        public PagePrintSheet()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            var browse = new Button { Dock = DockStyle.Top, BackColor = Color.DimGray, FlatStyle = FlatStyle.Flat, Text = Resources.Browse };
            browse.Click += (s, e) => Browse();
            var print = new Button { Dock = DockStyle.Top, BackColor = Color.DimGray, FlatStyle = FlatStyle.Flat, Text = Resources.WizardIcc_PrintSheet };
            print.Click += (s, e) => PrintSheet?.Invoke(this, e);
            Controls.Add(print);
            Controls.Add(browse);
            Controls.Add(sheetTextBox);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 80, Text = Resources.WizardIcc_PrintSheetText });
        }

        public event EventHandler PrintSheet;

        /// <summary>Extensions such as ".tif"; the browse dialog offers only these.</summary>
        public List<string> ValidExtensions { get; set; } = new List<string>();

        /// <summary>The user's sheet file; empty for the built-in sheet.</summary>
        public string UserSheet => sheetTextBox.Text.Trim();

        private void Browse()
        {
            var patterns = string.Join(";", ValidExtensions.Select(x => "*" + x));
            using (var dialog = new OpenFileDialog { Filter = string.IsNullOrEmpty(patterns) ? "*.*|*.*" : patterns + "|" + patterns })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    sheetTextBox.Text = dialog.FileName;
            }
        }
    }
}
