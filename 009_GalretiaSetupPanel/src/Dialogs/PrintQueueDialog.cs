/*
 * Shows the printer's job queue in a list view and lets the user cancel the selected job or all
 * jobs, each after a Yes/No/Cancel confirmation. A one-second timer started in the constructor
 * calls RefreshListView. That method merges the result of GetPrinterQueue into the existing rows,
 * matching them by job id. Every row also holds two subitems that no column header shows: index 4
 * is the job id used for matching and cancelling, and index 5 is a stale mark used to drop
 * finished jobs. The timer is stopped when the window handle is destroyed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine.Interfaces;
using Galretia.SetupPanel.Properties;
using TELSALIA.Logic.TaskWrapper.Printer;

namespace Galretia.SetupPanel.Dialogs
{
	public class PrintQueueDialog : Form
	{
		private readonly IPrinterPropertyInterface printerPropertyInterface;
		/// <summary>
		/// This is a Windows Forms timer, so Tick runs on the UI thread and RefreshListView can
		/// change the controls directly.
		/// </summary>
		private readonly Timer refreshTimer = new Timer();

		private IContainer components;
		private ListViewSimple QueueListView;
		private ButtonSimple ButtonOK;
		private ColumnHeader ColumnDocument;
		private ColumnHeader ColumnStatus;
		private ColumnHeader ColumnOwner;
		private ColumnHeader ColumnSubmitTime;
		private ButtonSimple CancelJobButton;
		private ButtonSimple CancelAllJobsButton;
		private TableLayoutPanelSimple tableLayoutPanelSimple1;

		public PrintQueueDialog(bool fileMode)
		{
			InitializeComponent();

			ColumnDocument.Text = Resources.PrintQueueDialog_DocumentHeader;
			ColumnStatus.Text = Resources.PrintQueueDialog_StatusHeader;
			ColumnOwner.Text = Resources.PrintQueueDialog_OwnerHeader;
			ColumnSubmitTime.Text = Resources.PrintQueueDialog_SubmitTimeHeader;

			printerPropertyInterface = BusinessEngine.Instance.GeneralOperations.PrinterPropertyInterface;

			refreshTimer.Interval = 1000;
			refreshTimer.Tick += refreshTimer_Tick;
			refreshTimer.Start();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();
				refreshTimer?.Dispose();
			}

			base.Dispose(disposing);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Each dimension is a fixed part plus a font-scaled part, so the dialog grows with the
			// font scale. The buttons are then resized to their measured text plus 20 pixels and
			// aligned with the OK button's top and height.
			Size = new Size(300 + AppMode.FontScaledValue(300), 150 + AppMode.FontScaledValue(125));
			CancelJobButton.Bounds = new Rectangle(new Point(CancelJobButton.Left, ButtonOK.Top), new Size(
				TextRenderer.MeasureText(CancelJobButton.Text, CancelJobButton.Font).Width + 20, ButtonOK.Height));
			CancelAllJobsButton.Bounds = new Rectangle(new Point(CancelJobButton.Right + 20, ButtonOK.Top), new Size(
				TextRenderer.MeasureText(CancelAllJobsButton.Text, CancelAllJobsButton.Font).Width + 20, ButtonOK.Height));
			CenterToParent();

			RefreshListView();

			AdjustColumnWidth(ColumnStatus, 80, 110, ColumnHeaderAutoResizeStyle.ColumnContent);
			AdjustColumnWidth(ColumnOwner, 90, 120, ColumnHeaderAutoResizeStyle.ColumnContent);
			AdjustColumnWidth(ColumnSubmitTime, 120, 150, ColumnHeaderAutoResizeStyle.ColumnContent);
			// The document column takes whatever width the other three columns leave, minus 5
			// pixels. It is then clamped with style None, so its content never auto-sizes it.
			ColumnDocument.Width = QueueListView.Width - ColumnStatus.Width - ColumnOwner.Width - ColumnSubmitTime.Width - 5;
			AdjustColumnWidth(ColumnDocument, 200, 350, ColumnHeaderAutoResizeStyle.None);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed(e);
			refreshTimer.Stop();
		}

		private void AdjustColumnWidth(ColumnHeader column, int min, int max, ColumnHeaderAutoResizeStyle style)
		{
			column.AutoResize(style);
			// Only half of each bound is font-scaled. For example, if FontScaledValue(40) returned
			// 60, a minimum of 80 would become 40 + 60 = 100.
			min = min / 2 + AppMode.FontScaledValue(min / 2);
			max = max / 2 + AppMode.FontScaledValue(max / 2);
			column.Width = Math.Max(Math.Min(column.Width, max), min);
		}

		private void CancelJobButton_Click(object sender, EventArgs e)
		{
			// Returns unless exactly one row is selected and the first row has the hidden job-id
			// subitem at index 4.
			if (printerPropertyInterface == null || QueueListView.SelectedIndices.Count != 1 ||
				QueueListView.Items[0].SubItems.Count < 5)
				return;
			// Only Yes cancels the job; No and Cancel both leave the queue alone.
			if (IxroRo.MessageBox.MessageBox.ShowDialog(this, Resources.CancelDocument, Resources.CancelDocumentHeader, MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question) == DialogResult.Yes)
				printerPropertyInterface.CancelPrintJob(QueueListView.Items[QueueListView.SelectedIndices[0]].SubItems[4].Text);
		}

		private void CancelAllJobsButton_Click(object sender, EventArgs e)
		{
			if (IxroRo.MessageBox.MessageBox.ShowDialog(this, Resources.CancelAllDocuments, Resources.CancelAllDocumentsHeader, MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question) == DialogResult.Yes)
				printerPropertyInterface.CancelAllPrintJobs();
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void QueueListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			CancelJobButton.Enabled = QueueListView.SelectedIndices.Count == 1;
		}

		private void refreshTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// Stopping the timer during the refresh keeps ticks from stacking up while the
				// blocking queue query runs. The finally block restarts the timer even if the
				// refresh throws.
				refreshTimer.Stop();
				RefreshListView();
			}
			finally
			{
				refreshTimer.Start();
			}
		}

		private void RefreshListView()
		{
			if (printerPropertyInterface == null)
				return;

			#region Refreshing ListView

			// Marks every existing row as stale. Rows that the new queue still contains are
			// unmarked below.
			for (var i = 0; i < QueueListView.Items.Count; i++)
				QueueListView.Items[i].SubItems[5].Text = "x";
			var task = printerPropertyInterface.GetPrinterQueue();
			// Blocks the UI thread until the queue query completes.
			task.Wait();
			PrinterQueueList list = task.Result;
			// Only the first count entries of items are read.
			foreach (var printerQueueItem in list.items.Take(list.count))
			{
				var item = QueueListView.Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[4].Text == printerQueueItem.jobId);
				if (item == null)
					QueueListView.Items.Add(new ListViewItem(new[]
					{
						printerQueueItem.documentName, printerQueueItem.status, printerQueueItem.user, printerQueueItem.submitTime,
						printerQueueItem.jobId, ""
					}));
				else
				{
					item.SubItems[0].Text = printerQueueItem.documentName;
					item.SubItems[1].Text = printerQueueItem.status;
					item.SubItems[2].Text = printerQueueItem.user;
					item.SubItems[3].Text = printerQueueItem.submitTime;
					// The job is still queued, so its stale mark is cleared.
					item.SubItems[5].Text = "";
				}
			}

			// Rows still marked were missing from the latest queue and are removed.
			foreach (ListViewItem item in QueueListView.Items)
				if (item.SubItems[5].Text == "x")
					QueueListView.Items.Remove(item);

			// Cancel-all is enabled only while at least one job is listed.
			CancelAllJobsButton.Enabled = QueueListView.Items.Count > 0;
			#endregion
		}

		private async void PrintQueueDialog_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			await WebsiteHelper.OpenHelp(this);
		}

		private async void PrintQueueDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Skips the help request if it has already been handled, and marks it handled
			// afterwards.
			if (!hlpevent.Handled)
			{
				await WebsiteHelper.OpenHelp(this);
				hlpevent.Handled = true;
			}
		}

		/// <summary>
		/// The list spans all four table columns in row 0. The buttons sit in row 1 at columns 0, 1
		/// and 3, and OnLoad later overrides the bounds of the two cancel buttons.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintQueueDialog));
			this.QueueListView = new ListViewSimple();
			this.ColumnDocument = new ColumnHeader();
			this.ColumnStatus = new ColumnHeader();
			this.ColumnOwner = new ColumnHeader();
			this.ColumnSubmitTime = new ColumnHeader();
			this.ButtonOK = new ButtonSimple();
			this.CancelJobButton = new ButtonSimple();
			this.CancelAllJobsButton = new ButtonSimple();
			this.tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
			this.tableLayoutPanelSimple1.SuspendLayout();
			this.SuspendLayout();
			// 
			// QueueListView
			// 
			resources.ApplyResources(this.QueueListView, "QueueListView");
			this.QueueListView.BackColor = Color.FromArgb(43, 43, 43);
			this.QueueListView.BorderStyle = BorderStyle.FixedSingle;
			this.QueueListView.Columns.AddRange(new ColumnHeader[]
			{
				this.ColumnDocument,
				this.ColumnStatus,
				this.ColumnOwner,
				this.ColumnSubmitTime
			});
			this.tableLayoutPanelSimple1.SetColumnSpan(this.QueueListView, 4);
			this.QueueListView.ForeColor = Color.White;
			this.QueueListView.FullRowSelect = true;
			this.QueueListView.HideSelection = false;
			this.QueueListView.MultiSelect = false;
			this.QueueListView.Name = "QueueListView";
			this.QueueListView.UseCompatibleStateImageBehavior = false;
			this.QueueListView.View = View.Details;
			this.QueueListView.SelectedIndexChanged += new EventHandler(this.QueueListView_SelectedIndexChanged);
			// 
			// ColumnDocument
			// 
			resources.ApplyResources(this.ColumnDocument, "ColumnDocument");
			// 
			// ColumnStatus
			// 
			resources.ApplyResources(this.ColumnStatus, "ColumnStatus");
			// 
			// ColumnOwner
			// 
			resources.ApplyResources(this.ColumnOwner, "ColumnOwner");
			// 
			// ColumnSubmitTime
			// 
			resources.ApplyResources(this.ColumnSubmitTime, "ColumnSubmitTime");
			// 
			// ButtonOK
			// 
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.BackColor = Color.FromArgb(43, 43, 43);
			this.ButtonOK.FlatAppearance.BorderSize = 0;
			this.ButtonOK.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			this.ButtonOK.FlatAppearance.MouseOverBackColor = Color.DimGray;
			this.ButtonOK.Header = false;
			this.ButtonOK.IgnoreSwipe = true;
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.UseVisualStyleBackColor = false;
			this.ButtonOK.Click += new EventHandler(this.ButtonOK_Click);
			// 
			// CancelJobButton
			// 
			resources.ApplyResources(this.CancelJobButton, "CancelJobButton");
			this.CancelJobButton.BackColor = Color.FromArgb(43, 43, 43);
			this.CancelJobButton.FlatAppearance.BorderSize = 0;
			this.CancelJobButton.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			this.CancelJobButton.FlatAppearance.MouseOverBackColor = Color.DimGray;
			this.CancelJobButton.Header = false;
			this.CancelJobButton.IgnoreSwipe = true;
			this.CancelJobButton.Name = "CancelJobButton";
			this.CancelJobButton.UseVisualStyleBackColor = false;
			this.CancelJobButton.Click += new EventHandler(this.CancelJobButton_Click);
			// 
			// CancelAllJobsButton
			// 
			resources.ApplyResources(this.CancelAllJobsButton, "CancelAllJobsButton");
			this.CancelAllJobsButton.BackColor = Color.FromArgb(43, 43, 43);
			this.CancelAllJobsButton.FlatAppearance.BorderSize = 0;
			this.CancelAllJobsButton.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			this.CancelAllJobsButton.FlatAppearance.MouseOverBackColor = Color.DimGray;
			this.CancelAllJobsButton.Header = false;
			this.CancelAllJobsButton.IgnoreSwipe = true;
			this.CancelAllJobsButton.Name = "CancelAllJobsButton";
			this.CancelAllJobsButton.UseVisualStyleBackColor = false;
			this.CancelAllJobsButton.Click += new EventHandler(this.CancelAllJobsButton_Click);
			// 
			// tableLayoutPanelSimple1
			// 
			resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
			this.tableLayoutPanelSimple1.Controls.Add(this.CancelJobButton, 0, 1);
			this.tableLayoutPanelSimple1.Controls.Add(this.QueueListView, 0, 0);
			this.tableLayoutPanelSimple1.Controls.Add(this.ButtonOK, 3, 1);
			this.tableLayoutPanelSimple1.Controls.Add(this.CancelAllJobsButton, 1, 1);
			this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
			// 
			// PrintQueueDialog
			// 
			this.AcceptButton = this.ButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(43, 43, 43);
			this.Controls.Add(this.tableLayoutPanelSimple1);
			this.ForeColor = Color.White;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintQueueDialog";
			this.ShowIcon = false;
			this.HelpButtonClicked += new CancelEventHandler(this.PrintQueueDialog_HelpButtonClicked);
			this.HelpRequested += new HelpEventHandler(this.PrintQueueDialog_HelpRequested);
			this.tableLayoutPanelSimple1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
