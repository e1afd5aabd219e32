/*
 * Busy form whose designer timer appends a dot to its label each second. ProcessingDone closes it
 * with OK at once, while CloseOnCallback only sets a flag that the next tick acts on.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace Nextimage.Dialogs
{
  /// <summary>
  /// Busy dialog.
  /// </summary>
  public partial class BusyDialog : Form
  {
    private bool close;

    public BusyDialog()
    {
      this.InitializeComponent();
    }

    public void CloseOnCallback(IAsyncResult ar)
    {
      this.close = true;
    }

    public void ProcessingDone(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      this.Label.Text += ".";
      if (this.close)
      {
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }
  }
}
