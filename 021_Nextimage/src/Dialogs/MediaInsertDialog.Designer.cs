namespace Nextimage.Dialogs
{
  partial class MediaInsertDialog
  {
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Timer Timer;
    private System.Windows.Forms.Button CancelBtn;
    internal System.Windows.Forms.Label label1;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaInsertDialog));
      this.Timer = new System.Windows.Forms.Timer(this.components);
      this.CancelBtn = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // Timer
      // 
      this.Timer.Interval = 250;
      this.Timer.Tick += new System.EventHandler(this.Timer_Tick);
      // 
      // CancelBtn
      // 
      resources.ApplyResources(this.CancelBtn, "CancelBtn");
      this.CancelBtn.BackColor = System.Drawing.Color.DimGray;
      this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CancelBtn.FlatAppearance.BorderSize = 0;
      this.CancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
      this.CancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
      this.CancelBtn.Name = "CancelBtn";
      this.CancelBtn.Tag = "button1";
      this.CancelBtn.UseVisualStyleBackColor = false;
      this.CancelBtn.Click += new System.EventHandler(this.CancelButton_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // MediaInsertDialog
      // 
      this.AcceptButton = this.CancelBtn;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.CancelBtn);
      this.ForeColor = System.Drawing.Color.White;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MediaInsertDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MediaInsertDialog_FormClosing);
      this.Load += new System.EventHandler(this.MediaInsertDialog_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
