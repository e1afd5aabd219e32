namespace Nextimage.Dialogs
{
    partial class SleepTimerSetupDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SleepTimerSetupDialog));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.checkBoxEnableSleepTimer = new IxroRo.CheckBoxSimple();
            this.numericUpDownSleepTimeout = new IxroRo.NumericUpDown();
            this.labelSimple1 = new IxroRo.LabelSimple();
            this.panelSimple1 = new IxroRo.PanelSimple();
            this.buttonOK = new IxroRo.ButtonSimple();
            this.buttonCancel = new IxroRo.ButtonSimple();
            this.labelSimple2 = new IxroRo.LabelSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSleepTimeout)).BeginInit();
            this.panelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.checkBoxEnableSleepTimer, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownSleepTimeout, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple1, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.panelSimple1, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple2, 2, 1);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // checkBoxEnableSleepTimer
            // 
            resources.ApplyResources(this.checkBoxEnableSleepTimer, "checkBoxEnableSleepTimer");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.checkBoxEnableSleepTimer, 3);
            this.checkBoxEnableSleepTimer.Name = "checkBoxEnableSleepTimer";
            this.checkBoxEnableSleepTimer.UseVisualStyleBackColor = true;
            this.checkBoxEnableSleepTimer.Click += new System.EventHandler(this.checkBoxEnableSleepTimer_Click);
            // 
            // numericUpDownSleepTimeout
            // 
            resources.ApplyResources(this.numericUpDownSleepTimeout, "numericUpDownSleepTimeout");
            this.numericUpDownSleepTimeout.AutoValidation = true;
            this.numericUpDownSleepTimeout.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDownSleepTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownSleepTimeout.Name = "numericUpDownSleepTimeout";
            this.numericUpDownSleepTimeout.ValidationDelay = 1500;
            this.numericUpDownSleepTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelSimple1
            // 
            resources.ApplyResources(this.labelSimple1, "labelSimple1");
            this.labelSimple1.Name = "labelSimple1";
            // 
            // panelSimple1
            // 
            this.tableLayoutPanelSimple1.SetColumnSpan(this.panelSimple1, 3);
            this.panelSimple1.Controls.Add(this.buttonOK);
            this.panelSimple1.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelSimple1, "panelSimple1");
            this.panelSimple1.Name = "panelSimple1";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOK.Header = false;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Header = false;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelSimple2
            // 
            resources.ApplyResources(this.labelSimple2, "labelSimple2");
            this.labelSimple2.Name = "labelSimple2";
            // 
            // SleepTimerSetupDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SleepTimerSetupDialog";
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSleepTimeout)).EndInit();
            this.panelSimple1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.CheckBoxSimple checkBoxEnableSleepTimer;
        private IxroRo.NumericUpDown numericUpDownSleepTimeout;
        private IxroRo.LabelSimple labelSimple1;
        private IxroRo.PanelSimple panelSimple1;
        private IxroRo.ButtonSimple buttonOK;
        private IxroRo.ButtonSimple buttonCancel;
        private IxroRo.LabelSimple labelSimple2;
    }
}
