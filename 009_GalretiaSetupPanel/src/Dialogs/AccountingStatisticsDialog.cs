/*
 * Shows scan and print counts and areas for one account or for all accounts over a chosen date
 * range, and exports the matching log entries to an XML file. Update and Export each build a
 * LogFilter from the date pickers and the selected account, store a pair of delegates in m_worker
 * and start the single BackgroundWorker. Its DoWork handler runs the job delegate off the UI
 * thread, and RunWorkerCompleted runs the completion delegate, which stops the pulsing progress
 * label and shows the results. Closing the form sets m_closed and requests cancellation, which the
 * LogParser can read through the function it is given. The last confirmed date range is kept in
 * static fields, and the export folder and file name are written to the accounting settings as
 * they change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Galretia.SetupPanel.Accounting;
using Galretia.SetupPanel.ExtensionMethods;
using IxnoRel.StateMachine;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;
using IxnoRel.Primitives;

namespace Galretia.SetupPanel.Dialogs
{
    public partial class AccountingStatisticsDialog : Form
    {
		/// <summary>
		/// Account name used as the filter; null stands for all accounts, because the selection
		/// handler clears it whenever the chosen item is not a known account.
		/// </summary>
		private string m_selectedAccount;
        /// <summary>
        /// Set once the form starts closing; completion delegates check it so they do not update
        /// controls after the dialog is gone.
        /// </summary>
        private bool m_closed;
        /// <summary>
        /// Phase of the pulsing progress label, advanced by the timer and turned into a grey level
        /// by SetProgressOpacity.
        /// </summary>
        private double m_progress;
        /// <summary>
        /// Delegates for the job that is running or last ran; replaced for each new job and read by
        /// both BackgroundWorker handlers.
        /// </summary>
        private Worker m_worker;
        /// <summary>
        /// Static, so the range survives between dialog instances in one process; MinValue means no
        /// range has been confirmed yet.
        /// </summary>
        private static DateTime m_lastSelectedFrom = DateTime.MinValue;
        private static DateTime m_lastSelectedTo = DateTime.MinValue;
        /// <summary>
        /// Position of the all-accounts entry in the combo box, or -1 until SetupAccountList has
        /// run.
        /// </summary>
        private int m_indexOfAllAccounts = -1;

        public AccountingStatisticsDialog()
        {
            InitializeComponent();
			labelErrorMessage.Text = string.Empty;

            // Read before InitializeControls so SetupAccountList can preselect the remembered
            // account.
            m_selectedAccount = BusinessEngine.Instance.GeneralOperations.AccountingSettings.LastAccountName.Value;
            // Assigning these texts fires the TextChanged handlers, which write the same values
            // back to the settings.
            FolderTextBox.Text = BusinessEngine.Instance.GeneralOperations.AccountingSettings.LastExportFolder.Value;
            // In touch mode the folder can only be changed through the browse button.
            FolderTextBox.Enabled = !IxroRo.AppMode.TouchMode;
            textboxFileName.Text = BusinessEngine.Instance.GeneralOperations.AccountingSettings.LastExportFileName.Value;
            this.FormClosing += AccountingStatisticsDialog_FormClosing;
            dateTimePickerLogPeriodFrom.UseSimpleDateTimePicker = IxroRo.AppMode.TouchMode;
            dateTimePickerLogPeriodTo.UseSimpleDateTimePicker = IxroRo.AppMode.TouchMode;
            // Without a remembered range the default is the fourteen days up to now.
            dateTimePickerLogPeriodFrom.Value = m_lastSelectedFrom != DateTime.MinValue ? m_lastSelectedFrom : DateTime.Now.Subtract(TimeSpan.FromDays(14));
            dateTimePickerLogPeriodTo.Value = m_lastSelectedTo != DateTime.MinValue ? m_lastSelectedTo : DateTime.Now;

            Localize();
            InitializeControls();

        }
        
		void AccountingStatisticsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancellation is only requested here; the job may still finish, and its completion
            // delegate then returns early because of m_closed.
            m_closed = true;
            backgroundWorkerLogParser.CancelAsync();
        }

		void ButtonOK_Click(object sender, EventArgs e)
        {
            labelErrorMessage.Text = string.Empty;
            // Only confirming with OK stores the range; closing the dialog any other way leaves
            // the previous range in place.
            m_lastSelectedFrom = dateTimePickerLogPeriodFrom.Value;
            m_lastSelectedTo = dateTimePickerLogPeriodTo.Value;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void  OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            buttonUpdate.BackColor = Color.DimGray;
            buttonLogExport.BackColor = Color.DimGray;
            buttonBrowse.BackColor = Color.DimGray;
            comboBoxLogAccountName.Focus();
            // Statistics are computed once on load, using the default or remembered range.
            this.UpdateStatistics();
        }
        
		/// <summary>
		/// Fills the combo box with every account, then an extra resource entry if there is at
		/// least one account, then the all-accounts entry. With accounts A and B the items are
		/// A(0), B(1), extra(2), all(3); if the remembered account is not in the list, index 3 is
		/// selected.
		/// </summary>
		private void SetupAccountList()
        {
			var operations = BusinessEngine.Instance.GeneralOperations;

            this.comboBoxLogAccountName.BeginUpdate();
            this.comboBoxLogAccountName.Items.Clear();
            int selectedIndex = -1;
            foreach (string account in operations.Accounting.AllAccounts)
            {
                var index = comboBoxLogAccountName.Items.Add(account);
                if (account == m_selectedAccount)
                {
                    selectedIndex = index;
                }
            }
            if (operations.Accounting.NumberOfAccounts > 0)
            {
                comboBoxLogAccountName.Items.Add(Properties.Resources.comboBoxLog_____);
            }
            m_indexOfAllAccounts = comboBoxLogAccountName.Items.Add(Properties.Resources.comboBoxLog_AllAccount); 
            // Assigning SelectedIndex raises SelectedIndexChanged, which sets m_selectedAccount
            // from the chosen item.
            comboBoxLogAccountName.SelectedIndex = selectedIndex >= 0 ? selectedIndex : m_indexOfAllAccounts;
            this.comboBoxLogAccountName.EndUpdate();
        }

        // Public interface
        public void InitializeControls()
        {
            this.SetupAccountList();
        }

        // Functions
		private void Localize()
        {
        }

        /// <summary>
        /// Any item that is not a real account, such as the extra entry or all-accounts itself,
        /// moves the selection to all-accounts and clears the filter account to null.
        /// </summary>
        private void comboBoxLogAccountName_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedAccount = comboBoxLogAccountName.SelectedItem as string;
            if (!BusinessEngine.Instance.GeneralOperations.Accounting.HasAccount(selectedAccount))
            {
                comboBoxLogAccountName.SelectedIndex = m_indexOfAllAccounts;
                m_selectedAccount = null;
            }
            else
                m_selectedAccount = selectedAccount;
        }

        /// <summary>
        /// Compares full date and time values, so on the same day a From time later than the To
        /// time is rejected, even though GetLogFilter would widen both to whole days.
        /// </summary>
        private bool IsDateRangeValid()
        {
            return dateTimePickerLogPeriodFrom.IsValidDate && dateTimePickerLogPeriodTo.IsValidDate &&
                dateTimePickerLogPeriodFrom.Value <= dateTimePickerLogPeriodTo.Value;
        }

        /// <summary>
        /// Widens the range to whole days with StartOfDay and EndOfDay and converts both ends to
        /// UTC, so picking the 3rd to the 5th covers from the start of the 3rd to the end of the
        /// 5th, local time.
        /// </summary>
        private LogFilter GetLogFilter()
        {
            var filter = new LogFilter
            {
                StartDate = dateTimePickerLogPeriodFrom.Value.StartOfDay().ToUniversalTime(),
                EndDate = dateTimePickerLogPeriodTo.Value.EndOfDay().ToUniversalTime(),
                Account = m_selectedAccount
            };
            return filter;
        }

        private void buttonLogExport_Click(object sender, EventArgs e)
        {
            // Each check shows its own message and stops the export, so nothing is written until
            // all of them pass.
            if (!IsDateRangeValid())
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, Properties.Resources.AccountingStatisticsDialog_InvalidDateRange,
                    Properties.Resources.AccountingStatisticsDialog_InvalidDateRange_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }
            // The file name is checked without its extension, so a name that is only ".xml" counts
            // as empty.
            if (string.IsNullOrEmpty(FolderTextBox.Text) || string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(textboxFileName.Text)))
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, Properties.Resources.AccountingStatisticsDialog_PleaseSelectFileAndFolder,
                    Properties.Resources.AccountingStatisticsDialog_PleaseSelectFileAndFolder_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // Any result other than OK from the temporary login ends the export without a message.
            if (UseridPasswordDialog.ShowTemporaryLoginIfNecessary(this, FolderTextBox.Text) != DialogResult.OK)
            {
                return;
            }

            // The folder's existence is checked afterwards rather than relying on CreateFolder to
            // report failure.
            FileUtility.CreateFolder(FolderTextBox.Text, true);
            if (!Directory.Exists(FolderTextBox.Text))
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, Properties.Resources.AccountingStatisticsDialog_CannotCreateFolder,
                    Properties.Resources.AccountingStatisticsDialog_CannotCreateFolder_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            var exportFileName = string.Empty;
            try
            {
                // Path.Combine can throw on illegal path characters, which the catch reports as an
                // invalid file or folder. A name without an .xml extension gets one appended, so
                // "report" becomes "report.xml" and "report.txt" becomes "report.txt.xml".
                exportFileName = Path.Combine(FolderTextBox.Text, textboxFileName.Text);
                if (!Path.GetExtension(exportFileName).Equals(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    exportFileName +=  ".xml";
                }
            }
            catch(Exception)
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, Properties.Resources.AccountingStatisticsDialog_FileAndFolderInvalid,
                    Properties.Resources.AccountingStatisticsDialog_FileAndFolderInvalid_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // The save dialog's own overwrite prompt is off, so this is the single confirmation
            // before an existing file is replaced.
            if (File.Exists(exportFileName))
            {
                var result = IxroRo.MessageBox.MessageBox.ShowDialog(this,
                    string.Format(Properties.Resources.AccountingStatisticsDialog_ConfirmOverwrite, exportFileName),
                    Properties.Resources.AccountingStatisticsDialog_ConfirmOverwriteTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.None);
                if (result == DialogResult.No)
                {
                    return;
                }
            }

            var filter = GetLogFilter();
            // Keeps NothingToExport if the job never assigns a result; WorkDone shows no message
            // for that value.
            var exportResult = LogParser.ExportResult.NothingToExport;
            // Checked after all prompts, so if a job is still running the click ends here without
            // any message.
            if (backgroundWorkerLogParser.IsBusy)
            {
                return;
            }
            m_worker = new Worker();
            // The parser gets a function rather than a flag, so it can see a cancellation
            // requested after it starts.
            var parser = new LogParser(() => backgroundWorkerLogParser.CancellationPending);

            m_worker.DoWork = () =>
                                  {
                                      // Runs on the worker thread; exportResult is a captured
                                      // local that WorkDone reads on completion.
                                      exportResult = parser.ExportWithFilter(filter, exportFileName);
                                  };

            m_worker.WorkDone = () =>
                                    {
                                        if (m_closed)
                                        {
                                            return;
                                        }
                                        StopShowingProgress();
                                        if (exportResult == LogParser.ExportResult.Success)
                                        {
                                            IxroRo.MessageBox.MessageBox.ShowDialog(
                                                this,
                                                Properties.Resources.AccountingStatisticsDialog_ExportCompleted,
                                                Properties.Resources.AccountingStatisticsDialog_ExportCompleted_Title,
                                                MessageBoxButtons.OK, MessageBoxIcon.None);
                                        }
                                        else if (exportResult == LogParser.ExportResult.FailedToSave ||
                                                 exportResult == LogParser.ExportResult.InternalFailure)
                                        {
                                            IxroRo.MessageBox.MessageBox.ShowDialog(
                                                this,
                                                Properties.Resources.AccountingStatisticsDialog_ExportFailed,
                                                Properties.Resources.AccountingStatisticsDialog_ExportFailedTitle,
                                                MessageBoxButtons.OK, MessageBoxIcon.None);
                                        }
                                    };

            // Starting the progress display before the job disables the three buttons, so a second
            // job cannot be started from them while this one runs.
            StartShowingProgress(Properties.Resources.AccountingStatisticsDialog_Exporting);
            backgroundWorkerLogParser.RunWorkerAsync();
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            this.UpdateStatistics();
        }

        private void UpdateStatistics()
        {
            if (!IsDateRangeValid())
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, Properties.Resources.AccountingStatisticsDialog_InvalidDateRange,
                    Properties.Resources.AccountingStatisticsDialog_InvalidDateRange_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }
            var filter = GetLogFilter();
            if (backgroundWorkerLogParser.IsBusy)
            {
                return;
            }
            m_worker = new Worker();
            var parser = new LogParser(() => backgroundWorkerLogParser.CancellationPending);
            LogUtilization utilization = null;
            backgroundWorkerLogParser.CancelAsync();

            m_worker.DoWork = () =>
                                  {
                                      // Runs on the worker thread; a null result is treated as a
                                      // failure by WorkDone.
                                      utilization = parser.CountUtilization(filter);
                                  };

            m_worker.WorkDone = () =>
                                    {
                                        if (m_closed)
                                        {
                                            return;
                                        }
                                        StopShowingProgress();
                                        
                                        // On failure a message is shown and all four values are
                                        // then set to "-" instead of keeping the old figures.
                                        if (utilization == null)
                                        {
                                            IxroRo.MessageBox.MessageBox.ShowDialog(this,
                                                Properties.Resources.AccountingStatisticsDialog_UpdateStatisticsFailed,
                                                Properties.Resources.AccountingStatisticsDialog_ExportFailedTitle,
                                                MessageBoxButtons.OK, MessageBoxIcon.None);
                                        }

                                        this.labelScanCount.Text = utilization == null ? "-" : utilization.Scans.ToString();
                                        this.labelScanArea.Text = utilization == null ? "-" : WithAreaUnit(utilization.ScanArea);
                                        this.labelPrintCount.Text = utilization == null ? "-" : utilization.Prints.ToString();
                                        this.labelPrintArea.Text = utilization == null ? "-" : WithAreaUnit(utilization.PrintArea);
                                    };

            StartShowingProgress(Properties.Resources.AccountingStatisticsDialog_Updating);
            backgroundWorkerLogParser.RunWorkerAsync();
        }

        /// <summary>
        /// Formats with at most one decimal in the current culture, for example 12.34 as "12.3" and
        /// 5 as "5", followed by square feet when inch units are active and square metres
        /// otherwise.
        /// </summary>
        private string WithAreaUnit(double area)
        {
            return GalretiaUnits.CurrentUnits == unitType.inch
                           ? string.Format("{0:0.#} {1}", area, Properties.Resources.AccountingStatisticsDialog_Sqft)
                           : string.Format("{0:0.#} {1}", area, Properties.Resources.AccountingStatisticsDialog_m2);
        }

        // Functions

        public void StartShowingProgress(string label)
        {
            // A call while the timer is running is ignored, so the label of the running job is
            // kept.
            if (timerProgress.Enabled)
            {
                return;
            }
            this.labelProgressText.Text = label;
            m_progress = 0;

            SetProgressOpacity();
            buttonBrowse.Enabled = false;
            buttonLogExport.Enabled = false;
            buttonUpdate.Enabled = false;
            timerProgress.Start();
        }

        private void SetProgressOpacity()
        {
            // Marshals to the UI thread when called from elsewhere, since control properties must
            // be set on the thread that created them.
            if (labelProgressText.InvokeRequired)
            {
                labelProgressText.BeginInvoke((Action) SetProgressOpacity);
                return;
            }

            // Maps the phase to a grey level: 0 gives 126, 0.5 gives 189, and values near 1 reach
            // the 255 cap.
            var intensity = Math.Min(255, (int) (m_progress*126 + 126));
            labelProgressText.ForeColor = Color.FromArgb(intensity, intensity, intensity);
        }

        public void StopShowingProgress()
        {
            // Also clears the label, so the pulse colour left behind has no visible text.
            timerProgress.Stop();
            this.labelProgressText.Text = string.Empty;
            buttonBrowse.Enabled = true;
            buttonLogExport.Enabled = true;
            buttonUpdate.Enabled = true;
        }

        void timerProgress_Tick(object sender, EventArgs e)
        {
            // Adds 0.05 per tick and restarts once the phase reaches 1, so the label brightens
            // over about twenty ticks and then drops back to dim.
            if (m_progress >= 1.0)
                m_progress = 0.0;
            m_progress += 0.05;
            SetProgressOpacity();
        }

        /// <summary>
        /// Runs on the BackgroundWorker's thread; the null checks let a start without a prepared
        /// job do nothing.
        /// </summary>
        private void backgroundWorkerLog_DoWork(object sender, DoWorkEventArgs e)
        {
            if (m_worker != null && m_worker.DoWork != null)
            {
                m_worker.DoWork();
            }
        }

        private void backgroundWorkerLog_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // WorkDone runs whether the job finished normally, was cancelled or threw, so each
            // completion delegate must cope with its result never having been assigned.
            if (m_worker != null && m_worker.WorkDone != null)
            {
                m_worker.WorkDone();
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (IxroRo.AppMode.TouchMode)
            {
                ShowTouchBrowser();
            }
            else
            {
                ShowWindowsBrowser();
            }
        }

        private void ShowTouchBrowser()
        {
            // The browser lets the user pick either a folder or an XML file and opens at the
            // current folder.
            using (var folderBrowser = new FolderBrowser(true, true, !SystemOptions.IsEmbeddedEdition))
            {
                folderBrowser.SelectionMode = FolderBrowser.SelectionModeType.Both;
                folderBrowser.Filter = "*.xml";
                folderBrowser.InitialDirectory = FolderTextBox.Text;

                if (folderBrowser.ShowDialog() != DialogResult.OK)
                    return;

                // Picking a folder changes only the folder and keeps the existing file name.
                if (!folderBrowser.IsSelectedFile)
                {
                    //the selected path is a directory path
                    FolderTextBox.Text = folderBrowser.SelectedPath;
                    return;
                }

                // A picked file is split into name and folder; the TextChanged handlers then store
                // both in the settings.
                textboxFileName.Text = Path.GetFileName(folderBrowser.SelectedPath);
                FolderTextBox.Text = Path.GetDirectoryName(folderBrowser.SelectedPath);
            }
        }

        private void ShowWindowsBrowser()
        {
            // Overwrite prompting is left to the export click; AddExtension and DefaultExt make
            // the chosen name end in .xml when typed without an extension.
            saveFileDialogExportLog.FileName = textboxFileName.Text;
            saveFileDialogExportLog.Filter = Properties.Resources.AccountingControl_XmlFiles + "|*.xml";
            saveFileDialogExportLog.FilterIndex = 0;
            saveFileDialogExportLog.InitialDirectory = FolderTextBox.Text;
            saveFileDialogExportLog.OverwritePrompt = false;
            saveFileDialogExportLog.AddExtension = true;
            saveFileDialogExportLog.DefaultExt = ".xml";

            if (saveFileDialogExportLog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The chosen path is split into the two text boxes, which the export later joins again
            // with Path.Combine.
            textboxFileName.Text = Path.GetFileName(saveFileDialogExportLog.FileName);
            FolderTextBox.Text = Path.GetDirectoryName(saveFileDialogExportLog.FileName);
        }

		/// <summary>
		/// Opens the help page when the caption help button is clicked.
		/// </summary>
		private async void AccountingStatisticsDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            await IxroRo.WebsiteHelper.OpenHelp(this);
        }

		private async void AccountingStatisticsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled stops it from also being raised on the parent.
            if (!hlpevent.Handled)
            {
                await IxroRo.WebsiteHelper.OpenHelp(this);
                hlpevent.Handled = true;
            }
        }

		/// <summary>
		/// Every text change, keystroke by keystroke, is written to the accounting settings, so the
		/// next dialog starts with the last value.
		/// </summary>
		private void FolderTextBox_TextChanged(object sender, EventArgs e)
        {
            BusinessEngine.Instance.GeneralOperations.AccountingSettings.LastExportFolder.Value = FolderTextBox.Text;
        }
            
        private void textboxFileName_TextChanged(object sender, EventArgs e)
        {
            BusinessEngine.Instance.GeneralOperations.AccountingSettings.LastExportFileName.Value = textboxFileName.Text;
        }

        /// <summary>
        /// Holds the job delegate and the completion delegate, which the BackgroundWorker handlers
        /// call on the worker thread and on completion respectively.
        /// </summary>
        private class Worker
        {
            public Action DoWork;
            public Action WorkDone;
        }

    }
}
