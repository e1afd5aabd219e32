namespace IxroRo {
    public partial class ImagePanel {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.ScrollPanel = new IxroRo.WrapScrollPanel();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel.PanelMain)).BeginInit();
            this.ScrollPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScrollPanel
            // 
            this.ScrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScrollPanel.Location = new System.Drawing.Point(0, 0);
            this.ScrollPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ScrollPanel.Name = "ScrollPanel";
            this.ScrollPanel.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
            // 
            // ScrollPanel.MainPanel
            // 
            this.ScrollPanel.PanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ScrollPanel.PanelMain.BorderColor = System.Drawing.Color.Black;
            this.ScrollPanel.PanelMain.BorderThickness = 0;
            this.ScrollPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ScrollPanel.PanelMain.Location = new System.Drawing.Point(0, 0);
            this.ScrollPanel.PanelMain.Name = "MainPanel";
            this.ScrollPanel.PanelMain.Padding = new System.Windows.Forms.Padding(1);
            this.ScrollPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.ScrollPanel.PanelMain.RoundedRectRadiusUpper = 0;
            this.ScrollPanel.PanelMain.Size = new System.Drawing.Size(233, 80);
            this.ScrollPanel.PanelMain.TabIndex = 0;
            this.ScrollPanel.Size = new System.Drawing.Size(250, 200);
            this.ScrollPanel.TabIndex = 0;
            // 
            // ImagePanel
            // 
            this.Controls.Add(this.ScrollPanel);
            this.Name = "ImagePanel";
            this.Size = new System.Drawing.Size(250, 200);
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel.PanelMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel)).EndInit();
            this.ScrollPanel.ResumeLayout(false);
            this.ScrollPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private WrapScrollPanel ScrollPanel;

    }
}
