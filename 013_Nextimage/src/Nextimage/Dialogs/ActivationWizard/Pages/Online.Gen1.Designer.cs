namespace NEXTImage.Dialogs.ActivationWizard.Pages
{
    partial class Online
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Online));
            this.textBoxIntro = new IxroRo.TextBoxSimple();
            this.labelActivationCode = new IxroRo.LabelSimple();
            this.textBoxActivationCode = new IxroRo.TextBoxSimple();
            this.textBoxStartsWith = new IxroRo.TextBoxSimple();
            this.textBoxHelp = new IxroRo.TextBoxSimple();
            this.textBoxProgress = new IxroRo.TextBoxSimple();
            this.SuspendLayout();
            // 
            // textBoxIntro
            // 
            this.textBoxIntro.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxIntro, "textBoxIntro");
            this.textBoxIntro.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxIntro.Name = "textBoxIntro";
            this.textBoxIntro.ReadOnly = true;
            this.textBoxIntro.TabStop = false;
            // 
            // labelActivationCode
            // 
            resources.ApplyResources(this.labelActivationCode, "labelActivationCode");
            this.labelActivationCode.Name = "labelActivationCode";
            // 
            // textBoxActivationCode
            // 
            resources.ApplyResources(this.textBoxActivationCode, "textBoxActivationCode");
            this.textBoxActivationCode.Name = "textBoxActivationCode";
            this.textBoxActivationCode.TextChanged += new System.EventHandler(this.OnCodeChanged);
            // 
            // textBoxStartsWith
            // 
            this.textBoxStartsWith.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxStartsWith, "textBoxStartsWith");
            this.textBoxStartsWith.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxStartsWith.Name = "textBoxStartsWith";
            this.textBoxStartsWith.ReadOnly = true;
            this.textBoxStartsWith.TabStop = false;
            // 
            // textBoxHelp
            // 
            this.textBoxHelp.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxHelp, "textBoxHelp");
            this.textBoxHelp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxHelp.Name = "textBoxHelp";
            this.textBoxHelp.ReadOnly = true;
            this.textBoxHelp.TabStop = false;
            // 
            // textBoxProgress
            // 
            resources.ApplyResources(this.textBoxProgress, "textBoxProgress");
            this.textBoxProgress.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxProgress.Name = "textBoxProgress";
            this.textBoxProgress.ReadOnly = true;
            this.textBoxProgress.TabStop = false;
            // 
            // Online
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxProgress);
            this.Controls.Add(this.textBoxHelp);
            this.Controls.Add(this.textBoxStartsWith);
            this.Controls.Add(this.textBoxActivationCode);
            this.Controls.Add(this.labelActivationCode);
            this.Controls.Add(this.textBoxIntro);
            this.Name = "Online";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private IxroRo.TextBoxSimple textBoxIntro;
        private IxroRo.LabelSimple labelActivationCode;
        private IxroRo.TextBoxSimple textBoxActivationCode;
        private IxroRo.TextBoxSimple textBoxStartsWith;
        private IxroRo.TextBoxSimple textBoxHelp;
        private IxroRo.TextBoxSimple textBoxProgress;
    }
}
