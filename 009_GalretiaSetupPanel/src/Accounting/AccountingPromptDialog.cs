using System.Drawing;
using System.Windows.Forms;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.Accounting
{
    /// <summary>
    /// Asked before a scan when the accounting settings say so: shows the accounting section on the
    /// panel's own view model, so the account chosen here is the one the scan is booked on.
    /// </summary>
    public class AccountingPromptDialog : Form
    {
        private readonly AccountingControl accountingControl = new AccountingControl { Dock = DockStyle.Fill };

        public AccountingPromptDialog()
        {
            Text = Resources.AccountingPromptDialog_Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            ClientSize = new Size(360, 200);
            var ok = new Button { Text = Resources.Dialog_OK, DialogResult = DialogResult.OK, Dock = DockStyle.Right, BackColor = Color.DimGray };
            var cancel = new Button { Text = Resources.Dialog_Cancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right, BackColor = Color.DimGray };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(accountingControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The shared view model is let go on close, so it no longer reaches this dialog's controls.</summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            accountingControl.ViewModel = null;
            base.OnFormClosed(e);
        }

        public AccountingViewModel AccountingViewModel
        {
            get => accountingControl.ViewModel;
            set => accountingControl.ViewModel = value;
        }
    }
}
