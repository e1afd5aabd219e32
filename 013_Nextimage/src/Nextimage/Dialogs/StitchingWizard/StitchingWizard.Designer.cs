namespace Nextimage.Dialogs.StitchingWizard
{
    partial class StitchingWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StitchingWizard));
            IllustrationPictureBox = new System.Windows.Forms.PictureBox();
            ScanButton = new System.Windows.Forms.Button();
            CancellingButton = new System.Windows.Forms.Button();
            InstructionLabel = new System.Windows.Forms.Label();
            ProgressWheel = new IxroRo.Progress.ProgressWheel();
            OuterTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            PictureTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ButtonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            InstructionTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(IllustrationPictureBox)).BeginInit();
            OuterTableLayoutPanel.SuspendLayout();
            PictureTableLayoutPanel.SuspendLayout();
            ButtonTableLayoutPanel.SuspendLayout();
            InstructionTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // IllustrationPictureBox
            // 
            IllustrationPictureBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            IllustrationPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(IllustrationPictureBox, "IllustrationPictureBox");
            IllustrationPictureBox.Name = "IllustrationPictureBox";
            IllustrationPictureBox.TabStop = false;
            // 
            // ScanButton
            // 
            resources.ApplyResources(ScanButton, "ScanButton");
            ScanButton.BackColor = System.Drawing.Color.DimGray;
            ScanButton.FlatAppearance.BorderSize = 0;
            ScanButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            ScanButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            ScanButton.Name = "ScanButton";
            ScanButton.UseVisualStyleBackColor = false;
            ScanButton.Click += new System.EventHandler(ScanButton_Click);
            // 
            // CancellingButton
            // 
            resources.ApplyResources(CancellingButton, "CancellingButton");
            CancellingButton.BackColor = System.Drawing.Color.DimGray;
            CancellingButton.DialogResult = System.Windows.Forms.DialogResult.None;
            CancellingButton.FlatAppearance.BorderSize = 0;
            CancellingButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            CancellingButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            CancellingButton.Name = "CancellingButton";
            CancellingButton.UseVisualStyleBackColor = false;
            CancellingButton.Click += new System.EventHandler(CancelButton_Click);
            // 
            // InstructionLabel
            // 
            resources.ApplyResources(InstructionLabel, "InstructionLabel");
            InstructionLabel.Name = "InstructionLabel";
            // 
            // ProgressWheel
            // 
            ProgressWheel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(ProgressWheel, "ProgressWheel");
            ProgressWheel.Name = "ProgressWheel";
            ProgressWheel.Transparent = true;
            // 
            // OuterTableLayoutPanel
            // 
            resources.ApplyResources(OuterTableLayoutPanel, "OuterTableLayoutPanel");
            OuterTableLayoutPanel.BackColor = System.Drawing.SystemColors.ControlDark;
            OuterTableLayoutPanel.Controls.Add(PictureTableLayoutPanel, 0, 0);
            OuterTableLayoutPanel.Controls.Add(ButtonTableLayoutPanel, 0, 2);
            OuterTableLayoutPanel.Controls.Add(InstructionTableLayoutPanel, 0, 1);
            OuterTableLayoutPanel.Name = "OuterTableLayoutPanel";
            // 
            // PictureTableLayoutPanel
            // 
            resources.ApplyResources(PictureTableLayoutPanel, "PictureTableLayoutPanel");
            PictureTableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            PictureTableLayoutPanel.Controls.Add(IllustrationPictureBox, 1, 0);
            PictureTableLayoutPanel.Name = "PictureTableLayoutPanel";
            // 
            // ButtonTableLayoutPanel
            // 
            resources.ApplyResources(ButtonTableLayoutPanel, "ButtonTableLayoutPanel");
            ButtonTableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            ButtonTableLayoutPanel.Controls.Add(ScanButton, 2, 0);
            ButtonTableLayoutPanel.Controls.Add(CancellingButton, 1, 0);
            ButtonTableLayoutPanel.Name = "ButtonTableLayoutPanel";
            // 
            // InstructionTableLayoutPanel
            // 
            resources.ApplyResources(InstructionTableLayoutPanel, "InstructionTableLayoutPanel");
            InstructionTableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            InstructionTableLayoutPanel.Controls.Add(InstructionLabel, 1, 0);
            InstructionTableLayoutPanel.Name = "InstructionTableLayoutPanel";
            // 
            // StitchingWizard
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            Controls.Add(OuterTableLayoutPanel);
            Controls.Add(ProgressWheel);
            ForeColor = System.Drawing.Color.White;
            KeyPreview = true;
            Name = "StitchingWizard";
            ShowIcon = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(StitchingWizard_FormClosing);
            KeyDown += new System.Windows.Forms.KeyEventHandler(StitchingWizard_KeyDown);
            Resize += new System.EventHandler(StitchingWizard_Resize);
            ((System.ComponentModel.ISupportInitialize)(IllustrationPictureBox)).EndInit();
            OuterTableLayoutPanel.ResumeLayout(false);
            OuterTableLayoutPanel.PerformLayout();
            PictureTableLayoutPanel.ResumeLayout(false);
            PictureTableLayoutPanel.PerformLayout();
            ButtonTableLayoutPanel.ResumeLayout(false);
            ButtonTableLayoutPanel.PerformLayout();
            InstructionTableLayoutPanel.ResumeLayout(false);
            InstructionTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox IllustrationPictureBox;
        private System.Windows.Forms.Button ScanButton;
        private System.Windows.Forms.Button CancellingButton;
        private System.Windows.Forms.Label InstructionLabel;
        private IxroRo.Progress.ProgressWheel ProgressWheel;
        private System.Windows.Forms.TableLayoutPanel OuterTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel ButtonTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel InstructionTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel PictureTableLayoutPanel;
    }
}
