namespace Galretia.SetupPanel.ActionPanel
{
    partial class ActionPanel
    {
        public ActionStateView ActionStateView;
        
        private IxroRo.StateButton StartButton; 
        private IxroRo.StateButton FinishButton;
        private IxroRo.StateButton Option1Button;
        private IxroRo.StateButton Option2Button;
        private IxroRo.StateButton CancelButton;
        private IxroRo.StateButton MediaForwardButton;
        private IxroRo.StateButton MediaBackButton;
        private IxroRo.LabelSimple mediaLabel;
        private IxroRo.LabelSimple cancelLabel;
        private IxroRo.LabelSimple option2Label;
        private IxroRo.LabelSimple option1Label;
        private IxroRo.LabelSimple finishLabel;
        private IxroRo.LabelSimple startLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;
        

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionPanel));
            this.StartButton = new IxroRo.StateButton();
            this.FinishButton = new IxroRo.StateButton();
            this.Option1Button = new IxroRo.StateButton();
            this.Option2Button = new IxroRo.StateButton();
            this.CancelButton = new IxroRo.StateButton();
            this.MediaForwardButton = new IxroRo.StateButton();
            this.MediaBackButton = new IxroRo.StateButton();
            this.mediaLabel = new IxroRo.LabelSimple();
            this.cancelLabel = new IxroRo.LabelSimple();
            this.option2Label = new IxroRo.LabelSimple();
            this.option1Label = new IxroRo.LabelSimple();
            this.finishLabel = new IxroRo.LabelSimple();
            this.startLabel = new IxroRo.LabelSimple();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ActionStateView = new Galretia.SetupPanel.ActionPanel.ActionStateView();
            this.SuspendLayout();
            // 
            // StartButton
            // 
            this.StartButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            resources.ApplyResources(this.StartButton, "StartButton");
            this.StartButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.StartButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.StartButton.Header = false;
            this.StartButton.IgnoreSwipe = true;
            this.StartButton.Name = "StartButton";
            this.StartButton.Tag = "#ActionButton";
            this.StartButton.UseVisualStyleBackColor = false;
            // 
            // FinishButton
            // 
            this.FinishButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            resources.ApplyResources(this.FinishButton, "FinishButton");
            this.FinishButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.FinishButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.FinishButton.Header = false;
            this.FinishButton.IgnoreSwipe = true;
            this.FinishButton.Name = "FinishButton";
            this.FinishButton.Tag = "#ActionButton";
            this.FinishButton.UseVisualStyleBackColor = false;
            // 
            // Option1Button
            // 
            this.Option1Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            resources.ApplyResources(this.Option1Button, "Option1Button");
            this.Option1Button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.Option1Button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.Option1Button.Header = false;
            this.Option1Button.IgnoreSwipe = true;
            this.Option1Button.Name = "Option1Button";
            this.Option1Button.Tag = "#ActionButton";
            this.Option1Button.UseVisualStyleBackColor = false;
            // 
            // Option2Button
            // 
            this.Option2Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            resources.ApplyResources(this.Option2Button, "Option2Button");
            this.Option2Button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.Option2Button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.Option2Button.Header = false;
            this.Option2Button.IgnoreSwipe = true;
            this.Option2Button.Name = "Option2Button";
            this.Option2Button.Tag = "#ActionButton";
            this.Option2Button.UseVisualStyleBackColor = false;
            // 
            // CancelButton
            // 
            this.CancelButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            resources.ApplyResources(this.CancelButton, "CancelButton");
            this.CancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.CancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.CancelButton.Header = false;
            this.CancelButton.IgnoreSwipe = true;
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Tag = "#ActionButton";
            this.CancelButton.UseVisualStyleBackColor = false;
            // 
            // MediaForwardButton
            // 
            this.MediaForwardButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            resources.ApplyResources(this.MediaForwardButton, "MediaForwardButton");
            this.MediaForwardButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.MediaForwardButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.MediaForwardButton.Header = false;
            this.MediaForwardButton.IgnoreSwipe = true;
            this.MediaForwardButton.Name = "MediaForwardButton";
            this.MediaForwardButton.Tag = "#ActionButton";
            this.MediaForwardButton.UseVisualStyleBackColor = false;
            // 
            // MediaBackButton
            // 
            this.MediaBackButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            resources.ApplyResources(this.MediaBackButton, "MediaBackButton");
            this.MediaBackButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.MediaBackButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.MediaBackButton.Header = false;
            this.MediaBackButton.IgnoreSwipe = true;
            this.MediaBackButton.Name = "MediaBackButton";
            this.MediaBackButton.Tag = "#ActionButton";
            this.MediaBackButton.UseVisualStyleBackColor = false;
            // 
            // mediaLabel
            // 
            this.mediaLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            this.mediaLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mediaLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            resources.ApplyResources(this.mediaLabel, "mediaLabel");
            this.mediaLabel.Name = "mediaLabel";
            // 
            // cancelLabel
            // 
            this.cancelLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            this.cancelLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            resources.ApplyResources(this.cancelLabel, "cancelLabel");
            this.cancelLabel.Name = "cancelLabel";
            this.cancelLabel.Tag = "#ActionButton";
            // 
            // option2Label
            // 
            this.option2Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            this.option2Label.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.option2Label.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            resources.ApplyResources(this.option2Label, "option2Label");
            this.option2Label.Name = "option2Label";
            this.option2Label.Tag = "#ActionButton";
            // 
            // option1Label
            // 
            this.option1Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            this.option1Label.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.option1Label.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            resources.ApplyResources(this.option1Label, "option1Label");
            this.option1Label.Name = "option1Label";
            this.option1Label.Tag = "#ActionButton";
            // 
            // finishLabel
            // 
            this.finishLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            this.finishLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.finishLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            resources.ApplyResources(this.finishLabel, "finishLabel");
            this.finishLabel.Name = "finishLabel";
            this.finishLabel.Tag = "#ActionButton";
            // 
            // startLabel
            // 
            this.startLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            this.startLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.startLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            resources.ApplyResources(this.startLabel, "startLabel");
            this.startLabel.Name = "startLabel";
            this.startLabel.Tag = "#ActionButton";
            // 
            // ActionStateView
            // 
            resources.ApplyResources(this.ActionStateView, "ActionStateView");
            this.ActionStateView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ActionStateView.Name = "ActionStateView";
            // 
            // ActionPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            this.Controls.Add(this.startLabel);
            this.Controls.Add(this.finishLabel);
            this.Controls.Add(this.option1Label);
            this.Controls.Add(this.option2Label);
            this.Controls.Add(this.cancelLabel);
            this.Controls.Add(this.mediaLabel);
            this.Controls.Add(this.MediaBackButton);
            this.Controls.Add(this.MediaForwardButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.Option2Button);
            this.Controls.Add(this.Option1Button);
            this.Controls.Add(this.FinishButton);
            this.Controls.Add(this.StartButton);
            this.Controls.Add(this.ActionStateView);
            this.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Name = "ActionPanel";
            this.ResumeLayout(false);
        }



        #endregion
    }
}
