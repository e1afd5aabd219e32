namespace Nextimage.Dialogs
{
    using System.Drawing;
    using System.Windows.Forms;
    
    /// <summary>
    /// Asks for the basic preferences on the first startup.
    /// </summary>
    public partial class FirstStartupPreferencesDialog
    {
        #region Private fields
        #pragma warning disable 169
        private System.ComponentModel.IContainer components = null;
        private Button OKButton;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private Panel UnitsPanel;
        private Panel FullScreenPanel;
        private Panel TouchScreenPanel;
        private Label labelUnits;
        private RadioButton radioButtonANSI;
        private RadioButton radioButtonISOB;
        private RadioButton radioButtonISOA;
        private TextBox textBoxDescription;
        private RadioButton radioButtonARCH;
        private RadioButton radioButtonFullScreenOn;
        private RadioButton radioButtonFullScreenOff;
        private Label labelTouchMode;
        private Label labelFullScreen;
        private RadioButton radioButtonTouchModeOn;
        private RadioButton radioButtonTouchModeOff;
        #pragma warning restore 169
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirstStartupPreferencesDialog));
            this.OKButton = new Button();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.textBoxDescription = new TextBox();
            this.UnitsPanel = new Panel();
            this.radioButtonARCH = new RadioButton();
            this.radioButtonANSI = new RadioButton();
            this.radioButtonISOB = new RadioButton();
            this.radioButtonISOA = new RadioButton();
            this.FullScreenPanel = new Panel();
            this.radioButtonFullScreenOn = new RadioButton();
            this.radioButtonFullScreenOff = new RadioButton();
            this.labelTouchMode = new Label();
            this.labelFullScreen = new Label();
            this.labelUnits = new Label();
            this.TouchScreenPanel = new Panel();
            this.radioButtonTouchModeOn = new RadioButton();
            this.radioButtonTouchModeOff = new RadioButton();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.UnitsPanel.SuspendLayout();
            this.FullScreenPanel.SuspendLayout();
            this.TouchScreenPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.BackColor = Color.DimGray;
            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.FlatAppearance.BorderSize = 0;
            this.OKButton.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.OKButton.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = false;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxDescription, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.UnitsPanel, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.FullScreenPanel, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelTouchMode, 0, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelFullScreen, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelUnits, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.TouchScreenPanel, 1, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.OKButton, 1, 4);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.BackColor = Color.FromArgb(43, 43, 43);
            this.textBoxDescription.BorderStyle = BorderStyle.None;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.textBoxDescription, 2);
            this.textBoxDescription.ForeColor = Color.White;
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
            this.radioButtonARCH.BackColor = Color.DimGray;
            this.radioButtonARCH.FlatAppearance.BorderSize = 0;
            this.radioButtonARCH.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.radioButtonARCH.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.radioButtonARCH.Name = "radioButtonARCH";
            this.radioButtonARCH.UseVisualStyleBackColor = false;
            // 
            // radioButtonANSI
            // 
            resources.ApplyResources(this.radioButtonANSI, "radioButtonANSI");
            this.radioButtonANSI.BackColor = Color.DimGray;
            this.radioButtonANSI.FlatAppearance.BorderSize = 0;
            this.radioButtonANSI.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.radioButtonANSI.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.radioButtonANSI.Name = "radioButtonANSI";
            this.radioButtonANSI.UseVisualStyleBackColor = false;
            // 
            // radioButtonISOB
            // 
            resources.ApplyResources(this.radioButtonISOB, "radioButtonISOB");
            this.radioButtonISOB.BackColor = Color.DimGray;
            this.radioButtonISOB.FlatAppearance.BorderSize = 0;
            this.radioButtonISOB.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.radioButtonISOB.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.radioButtonISOB.Name = "radioButtonISOB";
            this.radioButtonISOB.UseVisualStyleBackColor = false;
            // 
            // radioButtonISOA
            // 
            resources.ApplyResources(this.radioButtonISOA, "radioButtonISOA");
            this.radioButtonISOA.BackColor = Color.DimGray;
            this.radioButtonISOA.Checked = true;
            this.radioButtonISOA.FlatAppearance.BorderSize = 0;
            this.radioButtonISOA.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.radioButtonISOA.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.radioButtonISOA.Name = "radioButtonISOA";
            this.radioButtonISOA.TabStop = true;
            this.radioButtonISOA.UseVisualStyleBackColor = false;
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
            this.radioButtonFullScreenOn.BackColor = Color.DimGray;
            this.radioButtonFullScreenOn.FlatAppearance.BorderSize = 0;
            this.radioButtonFullScreenOn.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.radioButtonFullScreenOn.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.radioButtonFullScreenOn.Name = "radioButtonFullScreenOn";
            this.radioButtonFullScreenOn.UseVisualStyleBackColor = false;
            // 
            // radioButtonFullScreenOff
            // 
            resources.ApplyResources(this.radioButtonFullScreenOff, "radioButtonFullScreenOff");
            this.radioButtonFullScreenOff.BackColor = Color.DimGray;
            this.radioButtonFullScreenOff.Checked = true;
            this.radioButtonFullScreenOff.FlatAppearance.BorderSize = 0;
            this.radioButtonFullScreenOff.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.radioButtonFullScreenOff.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.radioButtonFullScreenOff.Name = "radioButtonFullScreenOff";
            this.radioButtonFullScreenOff.TabStop = true;
            this.radioButtonFullScreenOff.UseVisualStyleBackColor = false;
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
            this.radioButtonTouchModeOn.BackColor = Color.DimGray;
            this.radioButtonTouchModeOn.FlatAppearance.BorderSize = 0;
            this.radioButtonTouchModeOn.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.radioButtonTouchModeOn.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.radioButtonTouchModeOn.Name = "radioButtonTouchModeOn";
            this.radioButtonTouchModeOn.UseVisualStyleBackColor = false;
            // 
            // radioButtonTouchModeOff
            // 
            resources.ApplyResources(this.radioButtonTouchModeOff, "radioButtonTouchModeOff");
            this.radioButtonTouchModeOff.BackColor = Color.DimGray;
            this.radioButtonTouchModeOff.Checked = true;
            this.radioButtonTouchModeOff.FlatAppearance.BorderSize = 0;
            this.radioButtonTouchModeOff.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.radioButtonTouchModeOff.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.radioButtonTouchModeOff.Name = "radioButtonTouchModeOff";
            this.radioButtonTouchModeOff.TabStop = true;
            this.radioButtonTouchModeOff.UseVisualStyleBackColor = false;
            // 
            // FirstStartupPreferencesDialog
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirstStartupPreferencesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.UnitsPanel.ResumeLayout(false);
            this.UnitsPanel.PerformLayout();
            this.FullScreenPanel.ResumeLayout(false);
            this.FullScreenPanel.PerformLayout();
            this.TouchScreenPanel.ResumeLayout(false);
            this.TouchScreenPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
