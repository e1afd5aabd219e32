/*
 * A dialog that lets the user allow remote control and pick the address and port, showing the
 * resulting URL as these change. The constructor fills the controls from the given configuration
 * and routes every change to UpdateControls. The configuration is written back only when the form
 * closes with OK, and ShowDialog(IntPtr) adapts the form to the modal dialog interface.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxroRo.Interfaces;
using Nextimage.Properties;
using Nextimage.Remote;

namespace Nextimage.Dialogs
{
    /// <summary>
    /// Lets the user allow remote control and choose the address and port the web remote listens
    /// on. The choice is put into RemoteConfig when the user presses OK.
    /// </summary>
    public class RemoteControlSetupDlg : Form, IModalWpfDialog
    {
        private readonly CheckBox allowCheckBox = new CheckBox();
        private readonly ComboBox addressComboBox = new ComboBox();
        private readonly NumericUpDown portUpDown = new NumericUpDown();
        private readonly Label urlLabel = new Label();

        public RemoteConfiguration RemoteConfig { get; }

        /// <summary>
        /// The chosen list entry, or the configured address when nothing is selected, for example
        /// when the list is empty.
        /// </summary>
        public string SelectedIPAddress => addressComboBox.SelectedItem as string ?? RemoteConfig.SelectedIpAddress;

        public RemoteControlSetupDlg(RemoteConfiguration config, bool touchMode)
        {
            RemoteConfig = config;

            Text = Resources.RemoteControlSetupTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            if (touchMode)
                Font = new Font(Font.FontFamily, Font.Size * 1.5f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(420, 190);

            allowCheckBox.SetBounds(12, 12, 396, 24);
            allowCheckBox.Text = Resources.RemoteControlSetupAllow;
            allowCheckBox.Checked = config.AllowRemote;

            var addressLabel = new Label { Text = Resources.RemoteControlSetupAddress };
            addressLabel.SetBounds(12, 48, 150, 24);
            addressComboBox.SetBounds(170, 44, 238, 24);
            addressComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            if (config.IpAddressList != null)
                addressComboBox.Items.AddRange(config.IpAddressList.ToArray());
            // If the configured address is not in the list, nothing is selected and the first
            // entry is taken instead; an empty list leaves the selection empty.
            addressComboBox.SelectedItem = config.SelectedIpAddress;
            if (addressComboBox.SelectedIndex < 0 && addressComboBox.Items.Count > 0)
                addressComboBox.SelectedIndex = 0;

            var portLabel = new Label { Text = Resources.RemoteControlSetupPort };
            portLabel.SetBounds(12, 82, 150, 24);
            portUpDown.SetBounds(170, 78, 100, 24);
            // The range is set before Value, and Value is clamped into it: a configured 0 becomes
            // 1 and 70000 becomes 65535, since NumericUpDown throws on a value outside its range.
            portUpDown.Minimum = 1;
            portUpDown.Maximum = 65535;
            portUpDown.Value = Math.Min(Math.Max(config.PortNo, 1), 65535);

            urlLabel.SetBounds(12, 114, 396, 24);

            var okButton = new Button { Text = Resources.DialogOk, DialogResult = DialogResult.OK };
            okButton.SetBounds(202, 150, 100, 28);
            var cancelButton = new Button { Text = Resources.DialogCancel, DialogResult = DialogResult.Cancel };
            cancelButton.SetBounds(308, 150, 100, 28);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { allowCheckBox, addressLabel, addressComboBox, portLabel, portUpDown, urlLabel, okButton, cancelButton });

            // Handlers are attached after the initial values are set, so UpdateControls is called
            // once by hand to set up the initial state.
            allowCheckBox.CheckedChanged += (_, __) => UpdateControls();
            addressComboBox.SelectedIndexChanged += (_, __) => UpdateControls();
            portUpDown.ValueChanged += (_, __) => UpdateControls();
            UpdateControls();
        }

        private void UpdateControls()
        {
            addressComboBox.Enabled = portUpDown.Enabled = allowCheckBox.Checked;
            urlLabel.Text = allowCheckBox.Checked
                ? string.Format("http://{0}:{1}", SelectedIPAddress, portUpDown.Value)
                : string.Empty;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only OK writes back; Cancel or closing the window leaves RemoteConfig unchanged.
            if (DialogResult == DialogResult.OK)
            {
                RemoteConfig.SelectedIpAddress = SelectedIPAddress;
                RemoteConfig.PortNo = (int)portUpDown.Value;
                RemoteConfig.AllowRemote = allowCheckBox.Checked;
            }
            base.OnFormClosing(e);
        }

        /// <summary>Shows the dialog over the window with the given handle; true means OK.</summary>
        public bool? ShowDialog(IntPtr ownerHandle)
        {
            // A zero handle, or one that is not a Windows Forms control, shows the dialog without
            // an owner.
            var owner = ownerHandle == IntPtr.Zero ? null : Control.FromHandle(ownerHandle);
            var result = owner == null ? ShowDialog() : ShowDialog(owner);
            // Only true or false is returned, never null.
            return result == DialogResult.OK;
        }
    }
}
