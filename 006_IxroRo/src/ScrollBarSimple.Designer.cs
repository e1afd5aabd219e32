namespace IxroRo
{
    partial class ScrollBarSimple
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ScrollBarSimple";
            this.Size = new System.Drawing.Size(17, 200);
            this.ResumeLayout(false);
        }
    }
}
