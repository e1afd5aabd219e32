namespace Galretia.SetupPanel.Dialogs
{
    partial class AccountingStatisticsDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingStatisticsDialog));
            this.button1 = new System.Windows.Forms.Button();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.tableLayoutPanelLog = new System.Windows.Forms.TableLayoutPanel();
            this.buttonBrowse = new IxroRo.ButtonSimple();
            this.labelSimple2 = new IxroRo.LabelSimple();
            this.labelLogPeriodTo = new IxroRo.LabelSimple();
            this.labelLogPeriodFrom = new IxroRo.LabelSimple();
            this.labelLogAccountName = new IxroRo.LabelSimple();
            this.labelLogScans = new IxroRo.LabelSimple();
            this.labelLogPrints = new IxroRo.LabelSimple();
            this.horizontalLine1 = new IxroRo.HorizontalLine();
            this.horizontalLine2 = new IxroRo.HorizontalLine();
            this.buttonLogExport = new IxroRo.ButtonSimple();
            this.comboBoxLogAccountName = new System.Windows.Forms.ComboBox();
            this.dateTimePickerLogPeriodFrom = new IxroRo.GalretiaDateTimePicker();
            this.dateTimePickerLogPeriodTo = new IxroRo.GalretiaDateTimePicker();
            this.labelScanCount = new IxroRo.LabelSimple();
            this.labelPrintCount = new IxroRo.LabelSimple();
            this.labelScanArea = new IxroRo.LabelSimple();
            this.labelPrintArea = new IxroRo.LabelSimple();
            this.buttonUpdate = new IxroRo.ButtonSimple();
            this.labelSimple1 = new IxroRo.LabelSimple();
            this.FolderTextBox = new IxroRo.TextBoxSimple();
            this.textboxFileName = new IxroRo.TextBoxSimple();
            this.labelProgressText = new IxroRo.LabelSimple();
            this.backgroundWorkerLogParser = new System.ComponentModel.BackgroundWorker();
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialogExportLog = new System.Windows.Forms.SaveFileDialog();
            this.tableLayoutPanelLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = System.Drawing.Color.DimGray;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // labelErrorMessage
            // 
            resources.ApplyResources(this.labelErrorMessage, "labelErrorMessage");
            this.labelErrorMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.labelErrorMessage.Name = "labelErrorMessage";
            // 
            // tableLayoutPanelLog
            // 
            resources.ApplyResources(this.tableLayoutPanelLog, "tableLayoutPanelLog");
            this.tableLayoutPanelLog.Controls.Add(this.buttonBrowse, 1, 9);
            this.tableLayoutPanelLog.Controls.Add(this.labelSimple2, 0, 7);
            this.tableLayoutPanelLog.Controls.Add(this.button1, 3, 11);
            this.tableLayoutPanelLog.Controls.Add(this.labelLogPeriodTo, 0, 2);
            this.tableLayoutPanelLog.Controls.Add(this.labelLogPeriodFrom, 0, 1);
            this.tableLayoutPanelLog.Controls.Add(this.labelLogAccountName, 0, 0);
            this.tableLayoutPanelLog.Controls.Add(this.labelLogScans, 0, 4);
            this.tableLayoutPanelLog.Controls.Add(this.labelLogPrints, 0, 5);
            this.tableLayoutPanelLog.Controls.Add(this.horizontalLine1, 0, 3);
            this.tableLayoutPanelLog.Controls.Add(this.horizontalLine2, 0, 6);
            this.tableLayoutPanelLog.Controls.Add(this.buttonLogExport, 3, 7);
            this.tableLayoutPanelLog.Controls.Add(this.comboBoxLogAccountName, 1, 0);
            this.tableLayoutPanelLog.Controls.Add(this.dateTimePickerLogPeriodFrom, 1, 1);
            this.tableLayoutPanelLog.Controls.Add(this.dateTimePickerLogPeriodTo, 1, 2);
            this.tableLayoutPanelLog.Controls.Add(this.labelScanCount, 1, 4);
            this.tableLayoutPanelLog.Controls.Add(this.labelPrintCount, 1, 5);
            this.tableLayoutPanelLog.Controls.Add(this.labelScanArea, 2, 4);
            this.tableLayoutPanelLog.Controls.Add(this.labelPrintArea, 2, 5);
            this.tableLayoutPanelLog.Controls.Add(this.buttonUpdate, 3, 4);
            this.tableLayoutPanelLog.Controls.Add(this.labelSimple1, 0, 8);
            this.tableLayoutPanelLog.Controls.Add(this.FolderTextBox, 1, 7);
            this.tableLayoutPanelLog.Controls.Add(this.textboxFileName, 1, 8);
            this.tableLayoutPanelLog.Controls.Add(this.labelProgressText, 2, 9);
            this.tableLayoutPanelLog.Name = "tableLayoutPanelLog";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.BackColor = System.Drawing.Color.DimGray;
            this.buttonBrowse.FlatAppearance.BorderSize = 0;
            this.buttonBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonBrowse.Header = false;
            this.buttonBrowse.IgnoreSwipe = false;
            this.buttonBrowse.Name = "buttonBrowse";
            this.tableLayoutPanelLog.SetRowSpan(this.buttonBrowse, 2);
            this.buttonBrowse.UseVisualStyleBackColor = false;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // labelSimple2
            // 
            resources.ApplyResources(this.labelSimple2, "labelSimple2");
            this.labelSimple2.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple2.Name = "labelSimple2";
            // 
            // labelLogPeriodTo
            // 
            resources.ApplyResources(this.labelLogPeriodTo, "labelLogPeriodTo");
            this.labelLogPeriodTo.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelLogPeriodTo.Name = "labelLogPeriodTo";
            // 
            // labelLogPeriodFrom
            // 
            resources.ApplyResources(this.labelLogPeriodFrom, "labelLogPeriodFrom");
            this.labelLogPeriodFrom.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelLogPeriodFrom.Name = "labelLogPeriodFrom";
            // 
            // labelLogAccountName
            // 
            resources.ApplyResources(this.labelLogAccountName, "labelLogAccountName");
            this.labelLogAccountName.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelLogAccountName.Name = "labelLogAccountName";
            // 
            // labelLogScans
            // 
            resources.ApplyResources(this.labelLogScans, "labelLogScans");
            this.labelLogScans.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelLogScans.Name = "labelLogScans";
            // 
            // labelLogPrints
            // 
            resources.ApplyResources(this.labelLogPrints, "labelLogPrints");
            this.labelLogPrints.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelLogPrints.Name = "labelLogPrints";
            // 
            // horizontalLine1
            // 
            resources.ApplyResources(this.horizontalLine1, "horizontalLine1");
            this.horizontalLine1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelLog.SetColumnSpan(this.horizontalLine1, 4);
            this.horizontalLine1.DoubleLine = false;
            this.horizontalLine1.ForeColor = System.Drawing.Color.Black;
            this.horizontalLine1.LineColor = System.Drawing.SystemColors.ControlDark;
            this.horizontalLine1.LineMargin = new System.Windows.Forms.Padding(0);
            this.horizontalLine1.Name = "horizontalLine1";
            this.horizontalLine1.TabStop = false;
            // 
            // horizontalLine2
            // 
            resources.ApplyResources(this.horizontalLine2, "horizontalLine2");
            this.horizontalLine2.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelLog.SetColumnSpan(this.horizontalLine2, 4);
            this.horizontalLine2.DoubleLine = false;
            this.horizontalLine2.ForeColor = System.Drawing.Color.Black;
            this.horizontalLine2.LineColor = System.Drawing.SystemColors.ControlDark;
            this.horizontalLine2.LineMargin = new System.Windows.Forms.Padding(0);
            this.horizontalLine2.Name = "horizontalLine2";
            this.horizontalLine2.TabStop = false;
            // 
            // buttonLogExport
            // 
            resources.ApplyResources(this.buttonLogExport, "buttonLogExport");
            this.buttonLogExport.BackColor = System.Drawing.Color.DimGray;
            this.buttonLogExport.FlatAppearance.BorderSize = 0;
            this.buttonLogExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonLogExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonLogExport.Header = false;
            this.buttonLogExport.IgnoreSwipe = false;
            this.buttonLogExport.Name = "buttonLogExport";
            this.tableLayoutPanelLog.SetRowSpan(this.buttonLogExport, 2);
            this.buttonLogExport.UseVisualStyleBackColor = false;
            this.buttonLogExport.Click += new System.EventHandler(this.buttonLogExport_Click);
            // 
            // comboBoxLogAccountName
            // 
            resources.ApplyResources(this.comboBoxLogAccountName, "comboBoxLogAccountName");
            this.comboBoxLogAccountName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.tableLayoutPanelLog.SetColumnSpan(this.comboBoxLogAccountName, 3);
            this.comboBoxLogAccountName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLogAccountName.ForeColor = System.Drawing.Color.White;
            this.comboBoxLogAccountName.FormattingEnabled = true;
            this.comboBoxLogAccountName.Name = "comboBoxLogAccountName";
            this.comboBoxLogAccountName.SelectedIndexChanged += new System.EventHandler(this.comboBoxLogAccountName_SelectedIndexChanged);
            // 
            // dateTimePickerLogPeriodFrom
            // 
            resources.ApplyResources(this.dateTimePickerLogPeriodFrom, "dateTimePickerLogPeriodFrom");
            this.tableLayoutPanelLog.SetColumnSpan(this.dateTimePickerLogPeriodFrom, 3);
            this.dateTimePickerLogPeriodFrom.Name = "dateTimePickerLogPeriodFrom";
            this.dateTimePickerLogPeriodFrom.UseSimpleDateTimePicker = false;
            this.dateTimePickerLogPeriodFrom.Value = new System.DateTime(2011, 5, 17, 9, 55, 18, 567);
            // 
            // dateTimePickerLogPeriodTo
            // 
            resources.ApplyResources(this.dateTimePickerLogPeriodTo, "dateTimePickerLogPeriodTo");
            this.tableLayoutPanelLog.SetColumnSpan(this.dateTimePickerLogPeriodTo, 3);
            this.dateTimePickerLogPeriodTo.Name = "dateTimePickerLogPeriodTo";
            this.dateTimePickerLogPeriodTo.UseSimpleDateTimePicker = false;
            this.dateTimePickerLogPeriodTo.Value = new System.DateTime(2011, 5, 17, 9, 55, 18, 576);
            // 
            // labelScanCount
            // 
            resources.ApplyResources(this.labelScanCount, "labelScanCount");
            this.labelScanCount.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelScanCount.Name = "labelScanCount";
            // 
            // labelPrintCount
            // 
            resources.ApplyResources(this.labelPrintCount, "labelPrintCount");
            this.labelPrintCount.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelPrintCount.Name = "labelPrintCount";
            // 
            // labelScanArea
            // 
            resources.ApplyResources(this.labelScanArea, "labelScanArea");
            this.labelScanArea.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelScanArea.Name = "labelScanArea";
            // 
            // labelPrintArea
            // 
            resources.ApplyResources(this.labelPrintArea, "labelPrintArea");
            this.labelPrintArea.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelPrintArea.Name = "labelPrintArea";
            // 
            // buttonUpdate
            // 
            resources.ApplyResources(this.buttonUpdate, "buttonUpdate");
            this.buttonUpdate.BackColor = System.Drawing.Color.DimGray;
            this.buttonUpdate.FlatAppearance.BorderSize = 0;
            this.buttonUpdate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonUpdate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonUpdate.Header = false;
            this.buttonUpdate.IgnoreSwipe = false;
            this.buttonUpdate.Name = "buttonUpdate";
            this.tableLayoutPanelLog.SetRowSpan(this.buttonUpdate, 2);
            this.buttonUpdate.UseVisualStyleBackColor = false;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // labelSimple1
            // 
            resources.ApplyResources(this.labelSimple1, "labelSimple1");
            this.labelSimple1.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple1.Name = "labelSimple1";
            // 
            // FolderTextBox
            // 
            resources.ApplyResources(this.FolderTextBox, "FolderTextBox");
            this.FolderTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.FolderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanelLog.SetColumnSpan(this.FolderTextBox, 2);
            this.FolderTextBox.ForeColor = System.Drawing.Color.White;
            this.FolderTextBox.Name = "FolderTextBox";
            this.FolderTextBox.TextChanged += new System.EventHandler(this.FolderTextBox_TextChanged);
            // 
            // textboxFileName
            // 
            resources.ApplyResources(this.textboxFileName, "textboxFileName");
            this.textboxFileName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textboxFileName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanelLog.SetColumnSpan(this.textboxFileName, 2);
            this.textboxFileName.ForeColor = System.Drawing.Color.White;
            this.textboxFileName.Name = "textboxFileName";
            this.textboxFileName.TextChanged += new System.EventHandler(this.textboxFileName_TextChanged);
            // 
            // labelProgressText
            // 
            resources.ApplyResources(this.labelProgressText, "labelProgressText");
            this.tableLayoutPanelLog.SetColumnSpan(this.labelProgressText, 2);
            this.labelProgressText.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelProgressText.Name = "labelProgressText";
            // 
            // backgroundWorkerLogParser
            // 
            this.backgroundWorkerLogParser.WorkerSupportsCancellation = true;
            this.backgroundWorkerLogParser.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLog_DoWork);
            this.backgroundWorkerLogParser.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLog_RunWorkerCompleted);
            // 
            // timerProgress
            // 
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // AccountingStatisticsDialog
            // 
            this.AcceptButton = this.button1;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.Controls.Add(this.tableLayoutPanelLog);
            this.Controls.Add(this.labelErrorMessage);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountingStatisticsDialog";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.AccountingStatisticsDialog_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AccountingStatisticsDialog_HelpRequested);
            this.tableLayoutPanelLog.ResumeLayout(false);
            this.tableLayoutPanelLog.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label labelErrorMessage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLog;
        private IxroRo.LabelSimple labelProgressText;
        private IxroRo.ButtonSimple buttonUpdate;
        private IxroRo.LabelSimple labelLogPeriodTo;
        private IxroRo.LabelSimple labelLogPeriodFrom;
        private IxroRo.LabelSimple labelLogAccountName;
        private IxroRo.LabelSimple labelLogScans;
        private IxroRo.LabelSimple labelLogPrints;
        private IxroRo.HorizontalLine horizontalLine1;
        private IxroRo.HorizontalLine horizontalLine2;
        private IxroRo.ButtonSimple buttonLogExport;
        private System.Windows.Forms.ComboBox comboBoxLogAccountName;
        private IxroRo.GalretiaDateTimePicker dateTimePickerLogPeriodFrom;
        private IxroRo.GalretiaDateTimePicker dateTimePickerLogPeriodTo;
        private IxroRo.LabelSimple labelScanCount;
        private IxroRo.LabelSimple labelPrintCount;
        private IxroRo.LabelSimple labelScanArea;
        private IxroRo.LabelSimple labelPrintArea;
        private System.ComponentModel.BackgroundWorker backgroundWorkerLogParser;
        private System.Windows.Forms.Timer timerProgress;
        private System.Windows.Forms.SaveFileDialog saveFileDialogExportLog;
        private IxroRo.LabelSimple labelSimple2;
        private IxroRo.LabelSimple labelSimple1;
        private IxroRo.ButtonSimple buttonBrowse;
        private IxroRo.TextBoxSimple FolderTextBox;
        private IxroRo.TextBoxSimple textboxFileName;
    }
}
