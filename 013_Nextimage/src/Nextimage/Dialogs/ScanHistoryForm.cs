/*
 * Shows scan history entries, leaving out previews, as pages of up to eight file buttons, and lets
 * the user pick one. Initialize must be called after construction: it filters the history,
 * computes the page count and loads page 0, and the page buttons then move currentPage and reload.
 * LoadPage writes each entry's file, destination and timestamp into a button as tab-separated
 * text. FileButton_Click maps the clicked button back to its entry, stores it in SelectedScanEntry
 * and closes with DialogResult.OK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine.ScanHistoryManagement;

namespace Nextimage.Dialogs {
    public partial class ScanHistoryForm : Form {
        /// <summary>
        /// InitializeButtons overwrites this with the number of buttons, so the page size always
        /// matches the buttons list.
        /// </summary>
        private uint MaxItemsPerPage = 8;
        /// <summary>
        /// Holds button1 through button8 in order, so list position i shows the i-th entry of the
        /// current page.
        /// </summary>
        private readonly List<ButtonSimple> buttons = new List<ButtonSimple>();

        private int totalPages;
        private int currentPage;

        /// <summary>
        /// Stays null until Initialize runs, and LoadPage and FileButton_Click read it.
        /// </summary>
        private List<ScanEntry> historyItems;

        public ScanEntry SelectedScanEntry { get; set; }

        public ScanHistoryForm() {
            InitializeComponent();
            InitializeButtons();
        }

        public void Initialize(ScanHistory scanHistory) {
            historyItems = scanHistory.Items.Where(x => !x.Preview).ToList();
            // For example, 17 entries at 8 per page give ceil(2.125) = 3 pages. No entries give 0
            // pages, which LoadPage reports with the empty label.
            totalPages = (int)System.Math.Ceiling((double)this.historyItems.Count / MaxItemsPerPage);
            LoadPage(currentPage = 0);
        }

        private void InitializeButtons() {
            this.buttons.Add(this.button1);
            this.buttons.Add(this.button2);
            this.buttons.Add(this.button3);
            this.buttons.Add(this.button4);
            this.buttons.Add(this.button5);
            this.buttons.Add(this.button6);
            this.buttons.Add(this.button7);
            this.buttons.Add(this.button8);

            this.MaxItemsPerPage = (uint)this.buttons.Count;

            for (int i = 0; i < this.buttons.Count; ++i) {
                // The rows get the same ColumnPosition value as the header, so the header and the
                // rows are laid out alike.
                this.buttons[i].ColumnPosition = "25,75";
            }

            this.buttonHeader.ColumnPosition = "25,75";
            this.buttonHeader.Text = Properties.Resources.ScanHistoryForm_File + "\t" + Properties.Resources.ScanHistoryForm_Destination + "\t" + Properties.Resources.ScanHistoryForm_Date;
        }

        private void LoadPage(int page) {
            SuspendLayout();

            // hide and show buttons as we need to. Some pages might not have
            // a full complement of buttons.

            for (int i = 0; i < this.buttons.Count; ++i) {
                buttons[i].Hide();
            }

            // For example, page 2 at 8 per page starts at entry 16. With 17 entries, only button1
            // is filled, and the loop stops when the index reaches 17.
            int currentIndex = (int)(page * this.MaxItemsPerPage);
            for (int i = 0; i < this.buttons.Count; ++i) {
                if (currentIndex + i >= this.historyItems.Count) break;
                this.buttons[i].Text =
                    this.historyItems[currentIndex + i].TargetFile + "\t" +
                    this.historyItems[currentIndex + i].Destination + "\t" +
                    this.historyItems[currentIndex + i].TimeStamp.ToShortDateString() +  " " + 
                    this.historyItems[currentIndex + i].TimeStamp.ToShortTimeString()
                    ;
                this.buttons[i].Show();
            }

            // page information
            this.previousPageButton.Enabled = currentPage > 0;
            // With 0 pages both buttons end up disabled, because currentPage 0 is neither above 0
            // nor below -1.
            this.nextPageButton.Enabled = currentPage < (totalPages - 1);
            this.scanHistoryLabel.Text = totalPages == 0 ? Properties.Resources.ScanHistoryForm_ScanHistoryLabel_Empty : string.Format(Properties.Resources.ScanHistoryForm_ScanHistoryLabel, currentPage + 1, totalPages);

            ResumeLayout();
        }

        private void PreviousPageButton_Click(object sender, System.EventArgs e) {
            // The Enabled states set in LoadPage keep currentPage between 0 and totalPages - 1.
            LoadPage(--currentPage);
        }

        private void NextPageButton_Click(object sender, System.EventArgs e) {
            LoadPage(++currentPage);
        }

        private void FileButton_Click(object sender, System.EventArgs e) {
            ButtonSimple button = sender as ButtonSimple;

            // The slot comes from the control's name: "button3" gives "3" and so index 2. The
            // designer names must therefore keep matching the list order.
            int index = System.Convert.ToInt32(button.Name.Substring(6)) - 1;
            if (index < 0) return;

            int currentIndex = (int)(currentPage * this.MaxItemsPerPage);
            SelectedScanEntry = this.historyItems[currentIndex + index];

            // A multipage entry only triggers a warning. It is still selected and the dialog still
            // closes with OK.
            if (SelectedScanEntry.IsMultipage) {
                IxroRo.MessageBox.MessageBox.Show(this, Properties.Resources.ScanHistoryForm_WarnMultipage_Message, Properties.Resources.ScanHistoryForm_WarnMultipage_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
