/*
 * Asks for a tenant name in one text box; the OK button is enabled only while the trimmed text is
 * not empty, and Tenant returns that trimmed text.
 */
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.Dialogs
{
    /// <summary>Asks for the tenant of the PLM share that the user logs in to.</summary>
    public class EnterTenantDialog : Form
    {
        private readonly TextBoxSimple tenantTextBox = new TextBoxSimple { Dock = DockStyle.Top };

        public EnterTenantDialog()
        {
            Text = Resources.EnterTenantDialog_Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 100);
            // OK starts disabled and the TextChanged handler below enables it only for non-blank
            // text, so typing "   " leaves it disabled.
            var ok = new Button { Text = Resources.Dialog_OK, DialogResult = DialogResult.OK, Dock = DockStyle.Right, Enabled = false };
            var cancel = new Button { Text = Resources.Dialog_Cancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            tenantTextBox.TextChanged += (s, e) => ok.Enabled = Tenant.Length > 0;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            // Docked controls added later are laid out first, so the label added next sits above
            // the text box and the button panel takes the bottom edge.
            Controls.Add(tenantTextBox);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = Resources.EnterTenantDialog_Text });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Trimmed on every read, so leading and trailing spaces never reach the caller.
        /// </summary>
        public string Tenant => tenantTextBox.Text.Trim();
    }
}
