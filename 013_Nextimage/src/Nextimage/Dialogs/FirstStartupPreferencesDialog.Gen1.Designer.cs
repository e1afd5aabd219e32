namespace NEXTImage.Dialogs
{
    partial class FirstStartupPreferencesDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirstStartupPreferencesDialog));
            this.tableLayoutPanelSimple = new IxroRo.TableLayoutPanelSimple();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.UnitsPanel = new System.Windows.Forms.Panel();
            this.radioButtonARCH = new System.Windows.Forms.RadioButton();
            this.radioButtonANSI = new System.Windows.Forms.RadioButton();
            this.radioButtonISOB = new System.Windows.Forms.RadioButton();
            this.radioButtonISOA = new System.Windows.Forms.RadioButton();
            this.FullScreenPanel = new System.Windows.Forms.Panel();
            this.radioButtonFullScreenOn = new System.Windows.Forms.RadioButton();
            this.radioButtonFullScreenOff = new System.Windows.Forms.RadioButton();
            this.labelTouchMode = new System.Windows.Forms.Label();
            this.labelFullScreen = new System.Windows.Forms.Label();
            this.labelUnits = new System.Windows.Forms.Label();
            this.TouchScreenPanel = new System.Windows.Forms.Panel();
            this.radioButtonTouchModeOn = new System.Windows.Forms.RadioButton();
            this.radioButtonTouchModeOff = new System.Windows.Forms.RadioButton();
            this.OKButton = new System.Windows.Forms.Button();
            this.tableLayoutPanelSimple.SuspendLayout();
            this.UnitsPanel.SuspendLayout();
            this.FullScreenPanel.SuspendLayout();
            this.TouchScreenPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple, "tableLayoutPanelSimple");
            this.tableLayoutPanelSimple.Controls.Add(this.textBoxDescription, 0, 0);
            this.tableLayoutPanelSimple.Controls.Add(this.UnitsPanel, 1, 1);
            this.tableLayoutPanelSimple.Controls.Add(this.FullScreenPanel, 1, 2);
            this.tableLayoutPanelSimple.Controls.Add(this.labelTouchMode, 0, 3);
            this.tableLayoutPanelSimple.Controls.Add(this.labelFullScreen, 0, 2);
            this.tableLayoutPanelSimple.Controls.Add(this.labelUnits, 0, 1);
            this.tableLayoutPanelSimple.Controls.Add(this.TouchScreenPanel, 1, 3);
            this.tableLayoutPanelSimple.Controls.Add(this.OKButton, 1, 4);
            this.tableLayoutPanelSimple.Name = "tableLayoutPanelSimple";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanelSimple.SetColumnSpan(this.textBoxDescription, 2);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.TabStop = false;
            // 
            // UnitsPanel
            // 
            resources.ApplyResources(this.UnitsPanel, "UnitsPanel");
            this.UnitsPanel.Controls.Add(this.radioButtonARCH);
            this.UnitsPanel.Controls.Add(this.radioButtonANSI);
            this.UnitsPanel.Controls.Add(this.radioButtonISOB);
            this.UnitsPanel.Controls.Add(this.radioButtonISOA);
            this.UnitsPanel.Name = "UnitsPanel";
            // 
            // radioButtonARCH
            // 
            resources.ApplyResources(this.radioButtonARCH, "radioButtonARCH");
            this.radioButtonARCH.Name = "radioButtonARCH";
            this.radioButtonARCH.UseVisualStyleBackColor = true;
            // 
            // radioButtonANSI
            // 
            resources.ApplyResources(this.radioButtonANSI, "radioButtonANSI");
            this.radioButtonANSI.Name = "radioButtonANSI";
            this.radioButtonANSI.UseVisualStyleBackColor = true;
            // 
            // radioButtonISOB
            // 
            resources.ApplyResources(this.radioButtonISOB, "radioButtonISOB");
            this.radioButtonISOB.Name = "radioButtonISOB";
            this.radioButtonISOB.UseVisualStyleBackColor = true;
            // 
            // radioButtonISOA
            // 
            resources.ApplyResources(this.radioButtonISOA, "radioButtonISOA");
            this.radioButtonISOA.Checked = true;
            this.radioButtonISOA.Name = "radioButtonISOA";
            this.radioButtonISOA.TabStop = true;
            this.radioButtonISOA.UseVisualStyleBackColor = true;
            // 
            // FullScreenPanel
            // 
            resources.ApplyResources(this.FullScreenPanel, "FullScreenPanel");
            this.FullScreenPanel.Controls.Add(this.radioButtonFullScreenOn);
            this.FullScreenPanel.Controls.Add(this.radioButtonFullScreenOff);
            this.FullScreenPanel.Name = "FullScreenPanel";
            // 
            // radioButtonFullScreenOn
            // 
            resources.ApplyResources(this.radioButtonFullScreenOn, "radioButtonFullScreenOn");
            this.radioButtonFullScreenOn.Name = "radioButtonFullScreenOn";
            this.radioButtonFullScreenOn.UseVisualStyleBackColor = true;
            // 
            // radioButtonFullScreenOff
            // 
            resources.ApplyResources(this.radioButtonFullScreenOff, "radioButtonFullScreenOff");
            this.radioButtonFullScreenOff.Checked = true;
            this.radioButtonFullScreenOff.Name = "radioButtonFullScreenOff";
            this.radioButtonFullScreenOff.TabStop = true;
            this.radioButtonFullScreenOff.UseVisualStyleBackColor = true;
            // 
            // labelTouchMode
            // 
            resources.ApplyResources(this.labelTouchMode, "labelTouchMode");
            this.labelTouchMode.Name = "labelTouchMode";
            // 
            // labelFullScreen
            // 
            resources.ApplyResources(this.labelFullScreen, "labelFullScreen");
            this.labelFullScreen.Name = "labelFullScreen";
            // 
            // labelUnits
            // 
            resources.ApplyResources(this.labelUnits, "labelUnits");
            this.labelUnits.Name = "labelUnits";
            // 
            // TouchScreenPanel
            // 
            resources.ApplyResources(this.TouchScreenPanel, "TouchScreenPanel");
            this.TouchScreenPanel.Controls.Add(this.radioButtonTouchModeOn);
            this.TouchScreenPanel.Controls.Add(this.radioButtonTouchModeOff);
            this.TouchScreenPanel.Name = "TouchScreenPanel";
            // 
            // radioButtonTouchModeOn
            // 
            resources.ApplyResources(this.radioButtonTouchModeOn, "radioButtonTouchModeOn");
            this.radioButtonTouchModeOn.Name = "radioButtonTouchModeOn";
            this.radioButtonTouchModeOn.UseVisualStyleBackColor = true;
            // 
            // radioButtonTouchModeOff
            // 
            resources.ApplyResources(this.radioButtonTouchModeOff, "radioButtonTouchModeOff");
            this.radioButtonTouchModeOff.Checked = true;
            this.radioButtonTouchModeOff.Name = "radioButtonTouchModeOff";
            this.radioButtonTouchModeOff.TabStop = true;
            this.radioButtonTouchModeOff.UseVisualStyleBackColor = true;
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FirstStartupPreferencesDialog
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirstStartupPreferencesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanelSimple.ResumeLayout(false);
            this.tableLayoutPanelSimple.PerformLayout();
            this.UnitsPanel.ResumeLayout(false);
            this.UnitsPanel.PerformLayout();
            this.FullScreenPanel.ResumeLayout(false);
            this.FullScreenPanel.PerformLayout();
            this.TouchScreenPanel.ResumeLayout(false);
            this.TouchScreenPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple;
        private System.Windows.Forms.Panel UnitsPanel;
        private System.Windows.Forms.Panel FullScreenPanel;
        private System.Windows.Forms.Panel TouchScreenPanel;
        private System.Windows.Forms.Label labelUnits;
        private System.Windows.Forms.RadioButton radioButtonANSI;
        private System.Windows.Forms.RadioButton radioButtonISOB;
        private System.Windows.Forms.RadioButton radioButtonISOA;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.RadioButton radioButtonARCH;
        private System.Windows.Forms.RadioButton radioButtonFullScreenOn;
        private System.Windows.Forms.RadioButton radioButtonFullScreenOff;
        private System.Windows.Forms.Label labelTouchMode;
        private System.Windows.Forms.Label labelFullScreen;
        private System.Windows.Forms.RadioButton radioButtonTouchModeOn;
        private System.Windows.Forms.RadioButton radioButtonTouchModeOff;
        private System.Windows.Forms.Button OKButton;
    }
}
