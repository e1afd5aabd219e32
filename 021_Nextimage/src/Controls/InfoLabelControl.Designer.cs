namespace Nextimage.Controls
{
    partial class InfoLabelControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label = new System.Windows.Forms.Label();
            this.buttonExpand = new IxroRo.FlowPanelExpandButton();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label.AutoSize = true;
            this.label.BackColor = System.Drawing.Color.FloralWhite;
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(35, 13);
            this.label.TabIndex = 0;
            this.label.Text = "label";
            this.label.TabStop = false;
            // 
            // buttonExpand
            // 
            this.buttonExpand.UseVisualStyleBackColor = true;
            this.buttonExpand.Location = new System.Drawing.Point(70, 3);
            this.buttonExpand.Name = "buttonExpand";
            this.buttonExpand.Size = new System.Drawing.Size(75, 23);
            this.buttonExpand.TabIndex = 1;
            this.buttonExpand.Text = "buttonExpand";
            this.buttonExpand.ButtonSize = IxroRo.ExpandButtonSize.Small;
            this.buttonExpand.ButtonSimple = IxroRo.ExpandButtonState.Expanded;
            this.buttonExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonExpand.ForeColor = System.Drawing.Color.Black;
            this.buttonExpand.TabStop = false;
            // 
            // InfoLabelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FloralWhite;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.buttonExpand);
            this.Controls.Add(this.label);
            this.Name = "InfoLabelControl";
            this.Size = new System.Drawing.Size(148, 148);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label;
        private IxroRo.FlowPanelExpandButton buttonExpand;
    }
}
