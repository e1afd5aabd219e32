using AxCtxNextImageViewerLib;
using IxroRo;

namespace NEXTImage.Viewers
{
    partial class ViewerRollControl
    {
        private System.ComponentModel.IContainer components = null;
        private SplitContainerSimple SplitContainer;
        private ViewerRoll ViewerRollDetail;
        private ViewerRoll ViewerRollOverview;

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
            this.SplitContainer = new IxroRo.SplitContainerSimple();
            this.ViewerRollDetail = new NEXTImage.Viewers.ViewerRoll();
            this.ViewerRollOverview = new NEXTImage.Viewers.ViewerRoll();
            this.SplitContainer.Panel1.SuspendLayout();
            this.SplitContainer.Panel2.SuspendLayout();
            this.SplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ViewerRollDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewerRollOverview)).BeginInit();
            this.SuspendLayout();
            // 
            // SplitContainer
            // 
            this.SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer.Location = new System.Drawing.Point(0, 0);
            this.SplitContainer.Name = "SplitContainer";
            this.SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SplitContainer.Panel1
            // 
            this.SplitContainer.Panel1.Controls.Add(this.ViewerRollDetail);
            // 
            // SplitContainer.Panel2
            // 
            this.SplitContainer.Panel2.Controls.Add(this.ViewerRollOverview);
            this.SplitContainer.Size = new System.Drawing.Size(618, 372);
            this.SplitContainer.SplitterDistance = 211;
            this.SplitContainer.TabIndex = 0;
            this.SplitContainer.MouseEnter += new System.EventHandler(this.SplitContainer_MouseEnter);
            // 
            // ViewerRollDetail
            // 
            this.ViewerRollDetail.AutoZoomOnTimerElpased = false;
            this.ViewerRollDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ViewerRollDetail.ImageCenter = new System.Drawing.Point(0, 0);
            this.ViewerRollDetail.Location = new System.Drawing.Point(0, 0);
            this.ViewerRollDetail.Name = "ViewerRollDetail";
            this.ViewerRollDetail.Size = new System.Drawing.Size(618, 211);
            this.ViewerRollDetail.TabIndex = 0;
            // 
            // ViewerRollOverview
            // 
            this.ViewerRollOverview.AutoZoomOnTimerElpased = false;
            this.ViewerRollOverview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ViewerRollOverview.ImageCenter = new System.Drawing.Point(0, 0);
            this.ViewerRollOverview.Location = new System.Drawing.Point(0, 0);
            this.ViewerRollOverview.Name = "ViewerRollOverview";
            this.ViewerRollOverview.Size = new System.Drawing.Size(618, 157);
            this.ViewerRollOverview.TabIndex = 0;
            // 
            // ViewerRollControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.SplitContainer);
            this.Name = "ViewerRollControl";
            this.Size = new System.Drawing.Size(618, 372);
            this.SplitContainer.Panel1.ResumeLayout(false);
            this.SplitContainer.Panel2.ResumeLayout(false);
            this.SplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ViewerRollDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewerRollOverview)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
