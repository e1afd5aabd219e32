namespace Galretia.SetupPanel.Dialogs
{
    partial class DeleteAccountsDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label labelErrorMessage;
        private IxroRo.WrapScrollPanel flowScrollPanel1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteAccountsDialog));
            this.flowScrollPanel1 = new IxroRo.WrapScrollPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1.PanelMain)).BeginInit();
            this.SuspendLayout();
            // 
            // flowScrollPanel1
            // 
            this.flowScrollPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.flowScrollPanel1, "flowScrollPanel1");
            this.flowScrollPanel1.Name = "flowScrollPanel1";
            // 
            // flowScrollPanel1.MainPanel
            // 
            this.flowScrollPanel1.PanelMain.BorderColor = System.Drawing.Color.Black;
            this.flowScrollPanel1.PanelMain.BorderThickness = 0;
            this.flowScrollPanel1.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.flowScrollPanel1.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            resources.ApplyResources(this.flowScrollPanel1.PanelMain, "flowScrollPanel1.MainPanel");
            this.flowScrollPanel1.PanelMain.ManualLayout = false;
            this.flowScrollPanel1.PanelMain.Name = "MainPanel";
            this.flowScrollPanel1.PanelMain.RoundedRectRadiusLower = 0;
            this.flowScrollPanel1.PanelMain.RoundedRectRadiusUpper = 0;
            this.flowScrollPanel1.ScrollButtonDownBackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.flowScrollPanel1.ScrollButtonUpBackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.flowScrollPanel1.ScrollPanelPadding = new System.Windows.Forms.Padding(0);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.Color.DimGray;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = System.Drawing.Color.DimGray;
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
            this.labelErrorMessage.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.labelErrorMessage.Name = "labelErrorMessage";
            // 
            // DeleteAccountsDialog
            // 
            this.AcceptButton = this.button1;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.flowScrollPanel1);
            this.Controls.Add(this.labelErrorMessage);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.button1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteAccountsDialog";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DeleteAccountsDialog_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DeleteAccountsDialog_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1.PanelMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
