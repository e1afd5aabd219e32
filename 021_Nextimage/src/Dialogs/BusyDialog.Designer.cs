namespace Nextimage.Dialogs
{
  partial class BusyDialog
  {
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Timer Timer;
    private System.Windows.Forms.Label Label;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BusyDialog));
      this.Timer = new System.Windows.Forms.Timer(this.components);
      this.Label = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // Timer
      // 
      this.Timer.Enabled = true;
      this.Timer.Interval = 1000;
      this.Timer.Tick += new System.EventHandler(this.Timer_Tick);
      // 
      // Label
      // 
      resources.ApplyResources(this.Label, "Label");
      this.Label.Name = "Label";
      // 
      // BusyDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
      this.ControlBox = false;
      this.Controls.Add(this.Label);
      this.ForeColor = System.Drawing.Color.White;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BusyDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
