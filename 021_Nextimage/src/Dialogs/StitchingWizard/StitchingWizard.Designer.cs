namespace Nextimage.Dialogs.StitchingWizard {
    using IxroRo;
    using IxroRo.Progress;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class StitchingWizard {
        private IContainer components = null;

        private PictureBox IllustrationPictureBox;
        private StateButton ScanButton;
        private StateButton CancellingButton;
        private LabelSimple InstructionLabel;
        private ProgressWheel ProgressWheel;
        private TableLayoutPanel OuterTableLayoutPanel;
        private TableLayoutPanel ButtonTableLayoutPanel;

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(StitchingWizard));
            this.IllustrationPictureBox = new PictureBox();
            this.ScanButton = new StateButton();
            this.CancellingButton = new StateButton();
            this.InstructionLabel = new LabelSimple();
            this.ProgressWheel = new ProgressWheel();
            this.OuterTableLayoutPanel = new TableLayoutPanel();
            this.ButtonTableLayoutPanel = new TableLayoutPanel();
            ((ISupportInitialize)(this.IllustrationPictureBox)).BeginInit();
            this.OuterTableLayoutPanel.SuspendLayout();
            this.ButtonTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // IllustrationPictureBox
            // 
            this.IllustrationPictureBox.BackColor = Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this.IllustrationPictureBox, "IllustrationPictureBox");
            this.IllustrationPictureBox.Name = "IllustrationPictureBox";
            this.IllustrationPictureBox.TabStop = false;
            // 
            // ScanButton
            // 
            resources.ApplyResources(this.ScanButton, "ScanButton");
            this.ScanButton.BackColor = Color.FromArgb(0, 114, 198);
            this.ScanButton.BackgroundImage = global::Nextimage.Properties.Resources.start;
            this.ScanButton.FlatAppearance.BorderSize = 0;
            this.ScanButton.Header = false;
            this.ScanButton.IgnoreSwipe = false;
            this.ScanButton.ImageSizeIsFixed = true;
            this.ScanButton.Name = "ScanButton";
            this.ScanButton.UseVisualStyleBackColor = false;
            this.ScanButton.Click += new System.EventHandler(this.ScanButton_Click);
            // 
            // CancellingButton
            // 
            resources.ApplyResources(this.CancellingButton, "CancellingButton");
            this.CancellingButton.BackColor = System.Drawing.Color.FromArgb(0, 114, 198);
            this.CancellingButton.BackgroundImage = global::Nextimage.Properties.Resources.cancel1;
            this.CancellingButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.CancellingButton.FlatAppearance.BorderSize = 0;
            this.CancellingButton.Header = false;
            this.CancellingButton.IgnoreSwipe = false;
            this.CancellingButton.ImageSizeIsFixed = false;
            this.CancellingButton.Name = "CancellingButton";
            this.CancellingButton.UseVisualStyleBackColor = false;
            this.CancellingButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // InstructionLabel
            // 
            this.InstructionLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this.InstructionLabel, "InstructionLabel");
            this.InstructionLabel.ForeColor = System.Drawing.Color.White;
            this.InstructionLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.InstructionLabel.Name = "InstructionLabel";
            // 
            // ProgressWheel
            // 
            this.ProgressWheel.BackColor = Color.Transparent;
            resources.ApplyResources(this.ProgressWheel, "ProgressWheel");
            this.ProgressWheel.Name = "ProgressWheel";
            this.ProgressWheel.Transparent = true;
            // 
            // OuterTableLayoutPanel
            // 
            resources.ApplyResources(this.OuterTableLayoutPanel, "OuterTableLayoutPanel");
            this.OuterTableLayoutPanel.BackColor = Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.OuterTableLayoutPanel.Controls.Add(this.IllustrationPictureBox, 0, 0);
            this.OuterTableLayoutPanel.Controls.Add(this.InstructionLabel, 0, 1);
            this.OuterTableLayoutPanel.Controls.Add(this.ButtonTableLayoutPanel, 0, 2);
            this.OuterTableLayoutPanel.Name = "OuterTableLayoutPanel";
            // 
            // ButtonTableLayoutPanel
            // 
            resources.ApplyResources(this.ButtonTableLayoutPanel, "ButtonTableLayoutPanel");
            this.ButtonTableLayoutPanel.BackColor = Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ButtonTableLayoutPanel.Controls.Add(this.ScanButton, 2, 0);
            this.ButtonTableLayoutPanel.Controls.Add(this.CancellingButton, 1, 0);
            this.ButtonTableLayoutPanel.Name = "ButtonTableLayoutPanel";
            // 
            // StitchingWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ControlBox = false;
            this.Controls.Add(this.OuterTableLayoutPanel);
            this.Controls.Add(this.ProgressWheel);
            this.ForeColor = System.Drawing.Color.White;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "StitchingWizard";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new FormClosingEventHandler(this.StitchingWizard_FormClosing);
            this.KeyDown += new KeyEventHandler(this.StitchingWizard_KeyDown);
            ((ISupportInitialize)(this.IllustrationPictureBox)).EndInit();
            this.OuterTableLayoutPanel.ResumeLayout(false);
            this.OuterTableLayoutPanel.PerformLayout();
            this.ButtonTableLayoutPanel.ResumeLayout(false);
            this.ButtonTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
