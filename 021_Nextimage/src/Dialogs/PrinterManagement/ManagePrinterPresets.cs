/*
 * Shows the printer presets held by the injected printer property interface, leaving out hot
 * folders, and lets the user add, edit or remove them through PrinterPresetsDialog.
 * RefreshPrinterList does the central work. It waits for the business engine's printer refresh,
 * rebuilds the list, restores the previous selection by name and then recomputes which buttons are
 * enabled. It runs at construction, on each activation and on every five-second timer tick while
 * the form is active; deactivation stops the timer. SelectedPreset is read on Load to preselect a
 * row and is rewritten when the dialog closes.
 */
using IxnoRel.TaskEngine.Property;
using System;
using System.Windows.Forms;
using IxnoRel.TaskEngine.Interfaces;
using Nextimage.Properties;
using IxroRo.MessageBox;
using IxnoRel.StateMachine;
using TELSALIA.Logic.OS;
using IxroRo;
using IxnoRel.Settings;

namespace Nextimage.Dialogs.PrinterManagement
{
    public partial class ManagePrinterPresets : Form
    {
        /// <summary>
        /// Supplies the preset names, the deletability checks and deletion, and is passed on to
        /// every PrinterPresetsDialog opened here.
        /// </summary>
        private readonly IPrinterPropertyInterface _printerSpecs;
        public ManagePrinterPresets(IPrinterPropertyInterface printerSpecs)
        {
            InitializeComponent();
            HelpButtonClicked += ManagePrinterPresets_HelpButtonClicked;
            this.HelpRequested += ManagePrinterPresets_HelpRequested;
            _printerSpecs = printerSpecs;
            RefreshPrinterList();
        }

        /// <summary>
        /// On close, holds the selected row's text, or null when no row is selected.
        /// </summary>
        public string SelectedPreset { get; set; }

        #region Helper methods

        private void RefreshPrinterList()
        {
            // The selected name is saved before the list is cleared so that the row can be
            // selected again after the rebuild.
            string lastSelectedPrinter = null;
            if (listViewProfiles.SelectedItems.Count == 1)
            {
                lastSelectedPrinter = listViewProfiles.SelectedItems[0].Text;
            }
            // Blocks the UI thread until the refresh task completes.
            BusinessEngine.Instance.GeneralOperations.PrinterPropertyInterface.RefreshPrinterList().Wait();
            listViewProfiles.Items.Clear();
            foreach (string item in _printerSpecs.PrinterPresets)
            {
                if (!PrinterPropertyInterface.IsHotFolder(item))
                    listViewProfiles.Items.Add(item);
            }
            if (!string.IsNullOrEmpty(lastSelectedPrinter))
            {
                foreach(ListViewItem foundItem  in listViewProfiles.Items)
                {
                    // The match is exact and case-sensitive, so a renamed preset loses the
                    // selection.
                    if (string.Compare(foundItem.Text, lastSelectedPrinter) == 0)
                        foundItem.Selected = true;
                }
            }

            // The rebuild may have dropped the selected row, so the button states are recomputed.
            this.UpdateButtonState();
        }
        private ListViewItem GetSelectedItem()
        {
            foreach (ListViewItem item in listViewProfiles.Items)
            {
                if (item.Selected)
                {
                    return item;
                }
            }
            return null;
        }

         

        /// <summary>
        /// A null or unmatched name leaves the current selection as it is.
        /// </summary>
        private void SetSelectedItem(string name)
        {
            foreach (ListViewItem pi in listViewProfiles.Items)
            {
                if (pi.Text == name)
                {
                    pi.Selected = true;
                    return;
                }
            }
        }
        private void UpdateButtonState()
        {
            bool itemSelected = null != GetSelectedItem();
            this.buttonAdd.Enabled = SystemOptions.IsEmbeddedOS || itemSelected;
            this.buttonChange.Enabled = itemSelected;
            // On an embedded OS, Remove depends only on having a selection. Elsewhere the selected
            // preset must also be deletable. The && skips dereferencing GetSelectedItem when
            // nothing is selected.
            this.buttonRemove.Enabled = SystemOptions.IsEmbeddedOS ? itemSelected : (itemSelected && _printerSpecs.IsDeletable(GetSelectedItem().Text));
        }
        #endregion

        #region Event handlers

        private void ManagePrinterPresets_Load(object sender, EventArgs e)
        {
            //Dynamically set the column width
            listViewProfiles.Columns.Add(Properties.Resources.ManagePrinterPresetsListViewTitleCol1, listViewProfiles.Width - SystemInformation.VerticalScrollBarWidth, HorizontalAlignment.Left);
            // Runs after the column exists and applies the preset the caller chose.
            this.SetSelectedItem(this.SelectedPreset);
        }
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // This tests IsEmbeddedEdition, while UpdateButtonState tests IsEmbeddedOS. In the
            // embedded edition, clicking only shows a message.
            if (SystemOptions.IsEmbeddedEdition)
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, "Adding network printers not supported", "NOT SUPPORTED");
                return;
            }
            // The current selection's name, or null, becomes the dialog's starting preset.
            using (var dlg = new PrinterPresetsDialog(_printerSpecs, GetSelectedItem() != null ? GetSelectedItem().Text : null))
            {
                dlg.State = PrinterPresetsDialog.DialogState.New;
                dlg.ScaleFont(null);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    RefreshPrinterList();
                    SetSelectedItem(dlg.SelectedPreset);
                }
            }
        }

        private void buttonChange_Click(object sender, EventArgs e)
        {
            // Assumes a row is selected; with none selected this throws a NullReferenceException.
            using (var dlg = new PrinterPresetsDialog(_printerSpecs, GetSelectedItem().Text))
            {
                dlg.State = PrinterPresetsDialog.DialogState.Edit;
                dlg.ScaleFont(null);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    RefreshPrinterList();
                }
                // The dialog's preset is selected again even when the dialog is cancelled.
                this.SetSelectedItem(dlg.SelectedPreset);
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (SystemOptions.IsEmbeddedEdition)
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, "Removing network printer not implemented", "NOT IMPLEMENTED");
                return;
            }

            _printerSpecs.DeleteCustomPrinterProfile(GetSelectedItem().Text);
            RefreshPrinterList();
            // After a delete, the first remaining row is selected; when the list is empty, nothing
            // is selected.
            if (listViewProfiles.Items.Count > 0)
                listViewProfiles.Items[0].Selected = true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Close always reports OK, whether or not a row is selected.
            DialogResult = DialogResult.OK;
            SelectedPreset = GetSelectedItem() != null ? GetSelectedItem().Text : null;
            this.Close();
        }

        private void listViewProfiles_DoubleClick(object sender, EventArgs e)
        {
            // A double-click acts exactly like the Change button.
            buttonChange_Click(null, null);
        }

        private void listViewProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtonState();
        }
        #endregion

        private async void ManagePrinterPresets_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        private async void ManagePrinterPresets_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            RefreshPrinterList();
        }

        private void ManagePrinterPresets_Activated(object sender, EventArgs e)
        {
            RefreshPrinterList();
            // Starting here and stopping in Deactivate limits polling to the time the form has
            // focus.
            RefreshTimer.Start();
        }

        private void ManagePrinterPresets_Deactivate(object sender, EventArgs e)
        {
            RefreshTimer.Stop();
        }
    }
}
