using System;
using System.Drawing;
using System.Windows.Forms;
using IxroRo.Interfaces;
using Nextimage.Properties;

namespace NextimageDll.Dialogs
{
    /// <summary>
    /// Asks the user to insert the thick original and start the scan, either with the dialog's
    /// Scan button or with the scanner's scan button (CloseDialog(true)).
    /// </summary>
    public class ThickOriginalWarningDialog : Form, IModalWpfDialog
    {
        private readonly Label textLabel = new Label();
        private readonly Button scanButton = new Button();
        private readonly Button cancelButton = new Button();

        public ThickOriginalWarningDialog()
        {
            Text = Resources.ThickOriginalWarningTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(400, 120);

            textLabel.SetBounds(12, 12, 376, 60);
            textLabel.Text = Resources.ThickOriginalWarningText;
            scanButton.SetBounds(182, 82, 100, 28);
            scanButton.Text = Resources.ThickOriginalWarningScanButton;
            scanButton.DialogResult = DialogResult.OK;
            cancelButton.SetBounds(288, 82, 100, 28);
            cancelButton.Text = Resources.DialogCancel;
            cancelButton.DialogResult = DialogResult.Cancel;
            AcceptButton = scanButton;
            CancelButton = cancelButton;
            Controls.AddRange(new Control[] { textLabel, scanButton, cancelButton });
        }

        /// <summary>Shows the dialog over the window with the given handle; true means scan.</summary>
        public bool? ShowDialog(IntPtr ownerHandle)
        {
            var owner = ownerHandle == IntPtr.Zero ? null : Control.FromHandle(ownerHandle);
            var result = owner == null ? ShowDialog() : ShowDialog(owner);
            switch (result)
            {
                case DialogResult.OK:
                    return true;
                case DialogResult.Cancel:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>Closes the open dialog with the given result; may be called from any thread.</summary>
        public void CloseDialog(bool result)
        {
            if (!IsHandleCreated)
                return;
            BeginInvoke(new Action(() =>
            {
                DialogResult = result ? DialogResult.OK : DialogResult.Cancel;
                Close();
            }));
        }
    }
}
