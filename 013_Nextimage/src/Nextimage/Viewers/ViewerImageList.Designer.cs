using IxroRo;

namespace NEXTImage.Viewers
{
    partial class ViewerImageList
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewerImageList));
            this.ImageListPanel = new IxroRo.ImagePanel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ImageListPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // ImageListPanel
            // 
            this.ImageListPanel.ActualSize = new System.Drawing.SizeF(0F, 0F);
            resources.ApplyResources(this.ImageListPanel, "ImageListPanel");
            this.ImageListPanel.BackColor = System.Drawing.Color.White;
            this.ImageListPanel.Fitting = IxroRo.ImagePanel.PanelFitting.LeftTop;
            this.ImageListPanel.MasterItemBackColor = System.Drawing.Color.White;
            this.ImageListPanel.MasterItemBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ImageListPanel.Name = "ImageListPanel";
            // 
            // ViewerImageList
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ImageListPanel);
            this.Name = "ViewerImageList";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.ImageListPanel)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private ImagePanel ImageListPanel;
    }
}
