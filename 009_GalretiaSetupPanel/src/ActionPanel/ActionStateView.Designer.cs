namespace Galretia.SetupPanel.ActionPanel
{
    partial class ActionStateView
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionStateView));
            this.tableLayoutPanelSimple = new IxroRo.TableLayoutPanelSimple();
            this.bookButton = new IxroRo.StateButton();
            this.batchButton = new IxroRo.StateButton();
            this.bookLabel = new IxroRo.LabelSimple();
            this.batchLabel = new IxroRo.LabelSimple();
            this.previewLabel = new IxroRo.LabelSimple();
            this.setButton = new IxroRo.StateButton();
            this.setLabel = new System.Windows.Forms.Label();
            this.previewButton = new IxroRo.StateButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanelSimple.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple, "tableLayoutPanelSimple");
            this.tableLayoutPanelSimple.Controls.Add(this.bookButton, 0, 1);
            this.tableLayoutPanelSimple.Controls.Add(this.batchButton, 0, 2);
            this.tableLayoutPanelSimple.Controls.Add(this.bookLabel, 1, 1);
            this.tableLayoutPanelSimple.Controls.Add(this.batchLabel, 1, 2);
            this.tableLayoutPanelSimple.Controls.Add(this.previewLabel, 1, 3);
            this.tableLayoutPanelSimple.Controls.Add(this.setButton, 0, 4);
            this.tableLayoutPanelSimple.Controls.Add(this.setLabel, 1, 4);
            this.tableLayoutPanelSimple.Controls.Add(this.previewButton, 0, 3);
            this.tableLayoutPanelSimple.ForeColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple.Name = "tableLayoutPanelSimple";
            // 
            // bookButton
            // 
            resources.ApplyResources(this.bookButton, "bookButton");
            this.bookButton.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.bookButton.FlatAppearance.BorderSize = 0;
            this.bookButton.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
            this.bookButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bookButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bookButton.Header = false;
            this.bookButton.IgnoreSwipe = true;
            this.bookButton.ImageSizeIsFixed = false;
            this.bookButton.Name = "bookButton";
            this.bookButton.TabStop = false;
            this.bookButton.UseVisualStyleBackColor = false;
            this.bookButton.Click += new System.EventHandler(this.bookButton_Click);
            // 
            // batchButton
            // 
            resources.ApplyResources(this.batchButton, "batchButton");
            this.batchButton.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.batchButton.FlatAppearance.BorderSize = 0;
            this.batchButton.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
            this.batchButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.batchButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.batchButton.Header = false;
            this.batchButton.IgnoreSwipe = true;
            this.batchButton.ImageSizeIsFixed = false;
            this.batchButton.Name = "batchButton";
            this.batchButton.TabStop = false;
            this.batchButton.UseVisualStyleBackColor = false;
            this.batchButton.Click += new System.EventHandler(this.batchButton_Click);
            // 
            // bookLabel
            // 
            resources.ApplyResources(this.bookLabel, "bookLabel");
            this.bookLabel.BackColor = System.Drawing.Color.Transparent;
            this.bookLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bookLabel.ForeColor = System.Drawing.Color.White;
            this.bookLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.bookLabel.Name = "bookLabel";
            this.bookLabel.Click += new System.EventHandler(this.bookButton_Click);
            // 
            // batchLabel
            // 
            resources.ApplyResources(this.batchLabel, "batchLabel");
            this.batchLabel.BackColor = System.Drawing.Color.Transparent;
            this.batchLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.batchLabel.ForeColor = System.Drawing.Color.White;
            this.batchLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.batchLabel.Name = "batchLabel";
            this.batchLabel.Click += new System.EventHandler(this.batchButton_Click);
            // 
            // previewLabel
            // 
            resources.ApplyResources(this.previewLabel, "previewLabel");
            this.previewLabel.BackColor = System.Drawing.Color.Transparent;
            this.previewLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.previewLabel.ForeColor = System.Drawing.Color.White;
            this.previewLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.previewLabel.Name = "previewLabel";
            this.previewLabel.Click += new System.EventHandler(this.previewButton_Click);
            // 
            // setButton
            // 
            resources.ApplyResources(this.setButton, "setButton");
            this.setButton.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.setButton.FlatAppearance.BorderSize = 0;
            this.setButton.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
            this.setButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.setButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.setButton.Header = false;
            this.setButton.IgnoreSwipe = true;
            this.setButton.ImageSizeIsFixed = false;
            this.setButton.Name = "setButton";
            this.setButton.TabStop = false;
            this.setButton.UseVisualStyleBackColor = false;
            this.setButton.Click += new System.EventHandler(this.setButton_Click);
            // 
            // setLabel
            // 
            resources.ApplyResources(this.setLabel, "setLabel");
            this.setLabel.BackColor = System.Drawing.Color.Transparent;
            this.setLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.setLabel.ForeColor = System.Drawing.Color.White;
            this.setLabel.Name = "setLabel";
            this.setLabel.Click += new System.EventHandler(this.setButton_Click);
            // 
            // previewButton
            // 
            resources.ApplyResources(this.previewButton, "previewButton");
            this.previewButton.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.previewButton.FlatAppearance.BorderSize = 0;
            this.previewButton.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
            this.previewButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.previewButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.previewButton.Header = false;
            this.previewButton.IgnoreSwipe = true;
            this.previewButton.ImageSizeIsFixed = false;
            this.previewButton.Name = "previewButton";
            this.previewButton.TabStop = false;
            this.previewButton.UseVisualStyleBackColor = false;
            this.previewButton.Click += new System.EventHandler(this.previewButton_Click);
            // 
            // toolTip
            // 
            this.toolTip.ShowAlways = true;
            // 
            // ActionStateView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.tableLayoutPanelSimple);
            resources.ApplyResources(this, "$this");
            this.Name = "ActionStateView";
            this.tableLayoutPanelSimple.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        internal IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple;
        private System.Windows.Forms.Label setLabel;
        private IxroRo.LabelSimple previewLabel;
        private IxroRo.StateButton batchButton;
        private IxroRo.StateButton bookButton;
        private IxroRo.LabelSimple bookLabel;
        private IxroRo.StateButton previewButton;
        internal IxroRo.StateButton setButton;
        private IxroRo.LabelSimple batchLabel;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
