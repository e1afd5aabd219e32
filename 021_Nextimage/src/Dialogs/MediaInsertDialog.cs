/*
 * Waits for the user to insert an original. Once the form loads, a 250 ms timer polls the scanner
 * and closes with OK when an original is ready and no paper jam is reported; Cancel closes with
 * Cancel. A status message is entered on construction and left when the form closes.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using IxroRo.Interfaces;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;

namespace Nextimage.Dialogs
{
  public partial class MediaInsertDialog : Form
  {
    private GalretiaScanOperations ScanOperations { get; set; } = BusinessEngine.Instance.ScanOperations;
    private readonly StatusMessage statusMessage;
    private readonly IStatusController statusController;

    public MediaInsertDialog(IStatusController statusController)
    {
      this.statusController = statusController;

      this.InitializeComponent();

      // Built after InitializeComponent so the label text and title already hold their resource
      // values.
      this.statusMessage = new StatusMessage(StatusType.NonCritical, this.label1.Text, this.Text, false);
      this.statusController.EnterStatus(this.statusMessage);
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      if (this.ScanOperations.ScannerPropertyInterface.GetOriginalReadyStatus(true) == OriginalReadyStatusType.Ready && !this.ScanOperations.ScannerPropertyInterface.HasPaperJam)
      {
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }

    private void MediaInsertDialog_Load(object sender, EventArgs e)
    {
      this.statusController.AddTypeThatDoesNotBlockRemoteScanning(this.GetType());
      this.CenterToScreen();
      this.Timer.Start();
    }

    private void MediaInsertDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Pairs with the EnterStatus in the constructor and runs for both OK and Cancel closes.
      this.Timer.Stop();
      this.statusController.LeaveStatus(this.statusMessage);
    }
  }
}
