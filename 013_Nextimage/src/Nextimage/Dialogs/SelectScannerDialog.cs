/*
 * Shows a list of scanner names for the user to pick one; after the dialog closes with OK, the
 * caller reads the choice from SelectedScanner. The Select button and a double-click on an item
 * both lead to the same OK path. Pressing Select with nothing highlighted is treated as Cancel, so
 * OK always comes with a non-null selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxnoRel.StateMachine;

namespace Nextimage.Dialogs
{
    public partial class SelectScannerDialog : Form
    {
        /// <summary>
        /// Read live from the list box, so it is null whenever no row is highlighted; the setter
        /// ignores any value.
        /// </summary>
        public string SelectedScanner
        {
            get
            {
                return (string)listScanners.SelectedItem;
            }
            private set { }
        }

        public SelectScannerDialog(List<string> scanners)
        {
            InitializeComponent();

            listScanners.Items.Clear();
            // With an empty list the box is disabled, so the user can only get Cancel, either
            // directly or through Select.
            if (scanners.Count > 0)
            {
                foreach (string scanner in scanners)
                {
                    listScanners.Items.Add(scanner);
                }
            }
            else
            {
                listScanners.Enabled = false;
            }
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            if (listScanners.SelectedItem == null)
            {
                buttonCancel_Click(sender, e);
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void listScanners_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on blank space leaves nothing selected; the dialog then stays open
            // instead of cancelling, unlike the Select button.
            if (listScanners.SelectedItem == null)
                return;
            else
                buttonSelect_Click(sender, e);
        }
    }
}
