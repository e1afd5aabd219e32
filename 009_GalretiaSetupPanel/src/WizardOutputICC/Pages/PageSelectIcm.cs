/*
 * Lists the registered profiles by description while keeping their file paths in a parallel list,
 * so the selected row maps back to a path. The refresh button only raises an event; the list
 * changes when the owner calls SetRegisteredIcm.
 */
namespace Galretia.SetupPanel.WizardOutputICC.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Galretia.SetupPanel.Properties;

    /// <summary>Chooses the measured ICM profile among the ones registered with the system.</summary>
    public class PageSelectIcm : UserControl
    {
        private readonly ListBox icmList = new ListBox { Dock = DockStyle.Fill };
        private List<string> files = new List<string>();

        public PageSelectIcm()
        {
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            Size = new Size(480, 300);
            icmList.BackColor = BackColor;
            icmList.ForeColor = ForeColor;
            var refresh = new Button { Dock = DockStyle.Bottom, BackColor = Color.DimGray, FlatStyle = FlatStyle.Flat, Text = Resources.WizardIcc_Refresh };
            refresh.Click += (s, e) => RefreshRegisteredIcm?.Invoke(this, e);
            // The filling list is added first so it is docked last and takes only the space left
            // by the button and label.
            Controls.Add(icmList);
            Controls.Add(refresh);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 60, Text = Resources.WizardIcc_SelectIcmText });
        }

        public event EventHandler RefreshRegisteredIcm;

        public string SelectedIcmFile => icmList.SelectedIndex >= 0 ? files[icmList.SelectedIndex] : null;

        /// <summary>Lists the profiles by description; the previous choice stays selected when it is still listed.</summary>
        public void SetRegisteredIcm(List<string> icmFiles, List<string> descriptions)
        {
            // Read before the lists are replaced, since clearing the items drops the selection.
            var selected = SelectedIcmFile;
            files = icmFiles ?? new List<string>();
            icmList.Items.Clear();
            for (var i = 0; i < files.Count; i++)
                icmList.Items.Add(descriptions != null && i < descriptions.Count ? descriptions[i] : files[i]);
            // Matched by exact path; a path listed twice selects the first, and one no longer
            // listed leaves nothing selected.
            var index = selected == null ? -1 : files.IndexOf(selected);
            if (index >= 0)
                icmList.SelectedIndex = index;
        }
    }
}
