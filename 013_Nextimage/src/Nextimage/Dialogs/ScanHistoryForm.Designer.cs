using IxroRo;
namespace Nextimage.Dialogs
{
    partial class ScanHistoryForm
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanHistoryForm));
            this.nextPageButton = new System.Windows.Forms.Button();
            this.previousPageButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.scanHistoryLabel = new System.Windows.Forms.Label();
            this.button8 = new IxroRo.ButtonSimple();
            this.button7 = new IxroRo.ButtonSimple();
            this.button6 = new IxroRo.ButtonSimple();
            this.button5 = new IxroRo.ButtonSimple();
            this.button4 = new IxroRo.ButtonSimple();
            this.button3 = new IxroRo.ButtonSimple();
            this.buttonHeader = new IxroRo.ButtonSimple();
            this.button2 = new IxroRo.ButtonSimple();
            this.button1 = new IxroRo.ButtonSimple();
            this.SuspendLayout();
            // 
            // nextPageButton
            // 
            resources.ApplyResources(this.nextPageButton, "nextPageButton");
            this.nextPageButton.Name = "nextPageButton";
            this.nextPageButton.UseVisualStyleBackColor = true;
            this.nextPageButton.Click += new System.EventHandler(this.NextPageButton_Click);
            // 
            // previousPageButton
            // 
            resources.ApplyResources(this.previousPageButton, "previousPageButton");
            this.previousPageButton.Name = "previousPageButton";
            this.previousPageButton.UseVisualStyleBackColor = true;
            this.previousPageButton.Click += new System.EventHandler(this.PreviousPageButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // scanHistoryLabel
            // 
            resources.ApplyResources(this.scanHistoryLabel, "scanHistoryLabel");
            this.scanHistoryLabel.Name = "scanHistoryLabel";
            // 
            // button8
            // 
            this.button8.Header = false;
            resources.ApplyResources(this.button8, "button8");
            this.button8.Name = "button8";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.FileButton_Click);
            // 
            // button7
            // 
            this.button7.Header = false;
            resources.ApplyResources(this.button7, "button7");
            this.button7.Name = "button7";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.FileButton_Click);
            // 
            // button6
            // 
            this.button6.Header = false;
            resources.ApplyResources(this.button6, "button6");
            this.button6.Name = "button6";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.FileButton_Click);
            // 
            // button5
            // 
            this.button5.Header = false;
            resources.ApplyResources(this.button5, "button5");
            this.button5.Name = "button5";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.FileButton_Click);
            // 
            // button4
            // 
            this.button4.Header = false;
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.FileButton_Click);
            // 
            // button3
            // 
            this.button3.Header = false;
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.FileButton_Click);
            // 
            // buttonHeader
            // 
            this.buttonHeader.Header = true;
            resources.ApplyResources(this.buttonHeader, "buttonHeader");
            this.buttonHeader.Name = "buttonHeader";
            this.buttonHeader.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Header = false;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.FileButton_Click);
            // 
            // button1
            // 
            this.button1.Header = false;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.FileButton_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button8);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.buttonHeader);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.scanHistoryLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.previousPageButton);
            this.Controls.Add(this.nextPageButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanHistoryForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Button nextPageButton;
        private System.Windows.Forms.Button previousPageButton;
        private System.Windows.Forms.Button cancelButton;
        private IxroRo.ButtonSimple button2;
        private IxroRo.ButtonSimple buttonHeader;
        private System.Windows.Forms.Label scanHistoryLabel;
        private ButtonSimple button3;
        private ButtonSimple button4;
        private ButtonSimple button5;
        private ButtonSimple button6;
        private ButtonSimple button7;
        private ButtonSimple button8;
        private ButtonSimple button1;
    }
}
