/*
 * Shows a modal dialog listing printer names from a caller-supplied list and lets the user add or
 * remove entries. ManagePrinters opens it: it keeps the list reference, builds the two columns,
 * fills the rows and blocks in ShowDialog until the dialog closes. Add and remove change that same
 * list in place, so the caller sees the edits afterwards, and each edit rebuilds every row from
 * the list. The remove button is disabled by each removal and enabled again by a selection change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using NEXTImage.Properties;

namespace NEXTImage.Dialogs.PrinterManagement
{
    public partial class ManagePrintersForm : Form
    {
        private List<string> printers;

        public ManagePrintersForm()
        {
            InitializeComponent();
        }

        public void ManagePrinters(List<string> printers)
        {
            this.printers = printers;
            InitializeColumns();
            // Rows are added in list order, so a row index equals the matching list index, which
            // RemoveButton_Click relies on.
            UpdateList();
            ShowDialog();
        }

        private void InitializeColumns()
        {
            printersListView.Columns.Clear();
            printersListView.Columns.Add("NameKey", "Name", 120);
            printersListView.Columns.Add("ConnectionKey", "Connection", 120);
        }

        /// <summary>
        /// Updates the printers list.
        /// </summary>
        private void UpdateList()
        {
            printersListView.Items.Clear();
            if (printers == null)
            {
                return;
            }

            try
            {
                foreach (var printer in printers)
                {
                    printersListView.Items.Add(new ListViewItem(new[] { printer, "USB" }));
                }
            }
            catch { }
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            // The new name comes from the current count: with two printers the entry added is
            // "Printer 2".
            printers.Add("Printer " + printers.Count);

            var taskEngine = BusinessEngine.Instance.ScanOperations.TaskEngine;

            taskEngine.XmlTask("Test!");
            UpdateList();
        }

        private void TaskEngine_TaskComplete(object sender, IxnoRel.TaskEngine.TaskCompleteEventArgs taskCompleteEventArgs)
        {
            if (taskCompleteEventArgs.Error != null)
            {
                return;
            }

            IxroRo.MessageBox.Show(this, "Task completed successfully", Text, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        private void TaskEngine_Error(uint hresultErrcode, string message)
        {
            IxroRo.MessageBox.Show(this, "Task error occurred!", Text, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            try
            {
                removeButton.Enabled = false;
                removeButton.Update();
                // With no selection, SelectedIndices[0] throws ArgumentOutOfRangeException, which
                // is caught; selecting row 1 of A, B, C removes B.
                printers.RemoveAt(printersListView.SelectedIndices[0]);
            }
            catch (ArgumentOutOfRangeException) { }
            finally
            {
                UpdateList();
            }
        }

        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            removeButton.Enabled = true;
        }
    }
}
