/*
 * Shows a modal dialog for viewing and editing the network settings of one adapter at a time:
 * DHCP, and the IP address, subnet mask, gateway and DNS, each entered as four dotted parts. Run
 * checks the edition, gets the adapter list from NetworkSetup and shows the dialog. Building the
 * dialog groups the part fields into arrays, fills the adapter drop-down, picks a starting adapter
 * and loads its values. currentIndex names the adapter the fields show. Switching adapter or
 * pressing OK compares the edited values with that adapter and passes them to NetworkSetup.Set
 * only when they differ.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using CtxLog;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.OS.Setup;
using Nextimage.Properties;
using MessageBox = IxroRo.MessageBox.MessageBox;
using NumericUpDown = IxroRo.NumericUpDown;

namespace Nextimage.Dialogs
{
    public class NetworkSetupDialog : Form
    {
        private readonly List<AdapterInfo> adapters;
        /// <summary>
        /// Index into adapters of the adapter the fields show. It matches the drop-down's
        /// SelectedIndex except while a selection change is being handled, when it still names the
        /// previous adapter so Cancel can restore it.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Four fields each, one per dotted part, from left to right; WriteControls and
        /// ReadControls depend on this order.
        /// </summary>
        private NumericUpDown[] controlsIpAddress;
        private NumericUpDown[] controlsSubnetMask;
        private NumericUpDown[] controlsGateway;
        private NumericUpDown[] controlsDns;

        /// <summary>
        /// On a non-embedded edition it shows only a warning and still returns OK, so callers get
        /// OK both from that path and from a confirmed edit.
        /// </summary>
        public static DialogResult Run(IWin32Window parent)
        {
            if (SystemOptions.IsEmbeddedEdition == false)
            {
                MessageBox.ShowDialog(parent, Resources.EmbeddedOnlyFeatureText, Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return DialogResult.OK;
            }

            NetworkSetup.LogAdapterSettings(GalretiaLog.Log.Level.Debug);
            var adapters = NetworkSetup.GetAdapters();
            Log.WriteLine(Log.Level.Debug, adapters[0].ToString());

            // The using block disposes the dialog once ShowDialog returns.
            using (NetworkSetupDialog dialog = new NetworkSetupDialog(adapters))
            {
                dialog.ScaleFont();
                return dialog.ShowDialog(parent);
            }
        }

        private NetworkSetupDialog(List<AdapterInfo> adapters)
        {
            this.adapters = adapters;
            // InitializeComponent must run first, because Initialize reads the designer-created
            // controls.
            InitializeComponent();
            Initialize();
        }

        private AdapterInfo CurrentAdapter => adapters[currentIndex];

        private void Initialize()
        {
            // The field arrays must exist before LoadSettings writes into them, and the adapter
            // index must be picked before anything is loaded.
            InitializeControlGroups();
            InitializeAdapters();
            LoadSettings();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Edits are applied before closing; Cancel closes without applying anything.
            SaveSettings();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void checkBoxDHCP_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void InitializeControlGroups()
        {
            controlsIpAddress = new[] { numericUpDownIpAddress1, numericUpDownIpAddress2, numericUpDownIpAddress3, numericUpDownIpAddress4 };
            controlsSubnetMask = new[] { numericUpDownSubnetMask1, numericUpDownSubnetMask2, numericUpDownSubnetMask3, numericUpDownSubnetMask4 };
            controlsGateway = new[] { numericUpDownGateway1, numericUpDownGateway2, numericUpDownGateway3, numericUpDownGateway4 };
            controlsDns = new[] { numericUpDownDns1, numericUpDownDns2, numericUpDownDns3, numericUpDownDns4 };
        }

        /// <summary>
        /// Each drop-down entry reads "#n (type)": scanner text for a direct-network adapter,
        /// otherwise connected or unplugged text depending on NetEnabled.
        /// </summary>
        private void InitializeAdapters()
        {
            for (int i = 0; i < adapters.Count; ++i)
            {
                string type = adapters[i].IsDirectNetwork ? Resources.NetworkSetupDialog_Scanner : adapters[i].NetEnabled ? Resources.NetworkSetupDialog_Connected : Resources.NetworkSetupDialog_Unplugged;
                comboBoxAdapters.MenuItemsAdd(Color.Black, $"#{i + 1} ({type})");
                comboBoxAdapters.Size = new Size(comboBoxAdapters.Width, comboBoxAdapters.Height + 1);
            }

            // Picks the first IP-enabled, non-direct adapter, else the first non-direct one, else
            // index 0. For example, [direct, non-IP, IP-enabled] gives 2, and [direct, direct]
            // gives -1 twice, which Math.Max turns into 0.
            currentIndex = adapters.FindIndex(x => x.IPEnabled && !x.IsDirectNetwork);
            if (currentIndex < 0)
            {
                currentIndex = adapters.FindIndex(x => !x.IsDirectNetwork);
            }

            currentIndex = Math.Max(0, currentIndex);  // If non were found, select the first one
            comboBoxAdapters.SelectedIndex = currentIndex;
        }

        /// <summary>
        /// A direct-network adapter disables everything, including the DHCP box. Otherwise DHCP
        /// stays editable and the address rows are enabled only while DHCP is unchecked.
        /// </summary>
        private void EnableControls()
        {
            bool enable = !CurrentAdapter.IsDirectNetwork;
            checkBoxDHCP.Enabled = enable;
            enable &= !checkBoxDHCP.Checked;
            labelIpAddress.Enabled = enable;
            EnableControls(enable, controlsIpAddress);
            labelSubnetMask.Enabled = enable;
            EnableControls(enable, controlsSubnetMask);
            labelGateway.Enabled = enable;
            EnableControls(enable, controlsGateway);
            labelDns.Enabled = enable;
            EnableControls(enable, controlsDns);
        }

        private void EnableControls(bool enable, NumericUpDown[] controls)
        {
            foreach (Control c in controls)
            {
                c.Enabled = enable;
            }
        }

        private void WriteControls(string address, NumericUpDown[] controls)
        {
            string[] parts = address.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < 4; ++i)
            {
                controls[i].Text = parts[i];
            }
        }

        private string ReadControls(NumericUpDown[] controls)
        {
            IEnumerable<string> texts = controls.Select(x => x.Text);
            return string.Join(".", texts);
        }

        private void LoadSettings()
        {
            // Setting Checked can raise CheckedChanged before the address fields are filled. The
            // EnableControls call at the end sets the final enabled state anyway.
            checkBoxDHCP.Checked = CurrentAdapter.DHCP;
            labelMacAddressText.Text = CurrentAdapter.MACAddress;
            WriteControls(CurrentAdapter.IPAddress, controlsIpAddress);
            WriteControls(CurrentAdapter.SubnetMask, controlsSubnetMask);
            WriteControls(CurrentAdapter.Gateway, controlsGateway);
            WriteControls(CurrentAdapter.DNS, controlsDns);
            EnableControls();
        }

        private void SaveSettings()
        {
            AdapterInfo info = GetAdapterInfo();
            // Applies nothing when Identical reports no difference from the loaded adapter.
            if (info.Identical(CurrentAdapter) == false)
            {
                SaveSettings(info);
            }
        }

        private void SaveSettings(AdapterInfo info)
        {
            NetworkSetup.Set(info);
            NetworkSetup.LogAdapterSettings(GalretiaLog.Log.Level.Debug, false);
        }

        /// <summary>
        /// When this runs, currentIndex and the fields still belong to the previous adapter. Cancel
        /// puts the selection back and keeps the edits, Yes applies the edits and then switches,
        /// and No drops the edits and switches.
        /// </summary>
        private void comboBoxAdapters_MenuItemSelected(object sender, int index)
        {
            AdapterInfo info = GetAdapterInfo();
            if (info.Identical(CurrentAdapter) == false)
            {
                switch (MessageBox.ShowDialog(this, Resources.NetworkSetupDialog_SettingsChangedText, Resources.NetworkSetupDialog_SettingsChangedTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk))
                {
                    case DialogResult.Cancel:
                        comboBoxAdapters.SelectedIndex = currentIndex;
                        return;

                    case DialogResult.Yes:
                        SaveSettings(info);
                        break;
                }
            }

            // Reads the new index from SelectedIndex, not from the index argument.
            currentIndex = comboBoxAdapters.SelectedIndex;
            LoadSettings();
        }

        private AdapterInfo GetAdapterInfo()
        {
            // Starts from CurrentAdapter, so values the dialog does not show, such as the MAC
            // address and type flags, carry over. Only DHCP and the four addresses are taken from
            // the controls.
            AdapterInfo info = CurrentAdapter;
            info.DHCP = checkBoxDHCP.Checked;
            info.IPAddress = ReadControls(controlsIpAddress);
            info.SubnetMask = ReadControls(controlsSubnetMask);
            info.Gateway = ReadControls(controlsGateway);
            info.DNS = ReadControls(controlsDns);
            return info;
        }

        private void NetworkSetupDialog_Load(object sender, EventArgs e)
        {
            // Overrides the dark back colour that InitializeComponent gives both buttons.
            buttonCancel.BackColor = Color.DimGray;
            buttonOK.BackColor = Color.DimGray;
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-owned objects; it is disposed only on an explicit Dispose,
            // not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.CheckBoxSimple checkBoxDHCP;
        private IxroRo.LabelSimple labelIpAddress;
        private IxroRo.NumericUpDown numericUpDownIpAddress1;
        private IxroRo.LabelSimple labelSubnetMask;
        private IxroRo.LabelSimple labelMaxAddress;
        private IxroRo.LabelSimple labelMacAddressText;
        private IxroRo.NumericUpDown numericUpDownIpAddress2;
        private IxroRo.NumericUpDown numericUpDownIpAddress3;
        private IxroRo.NumericUpDown numericUpDownIpAddress4;
        private IxroRo.LabelSimple labelSimple6;
        private IxroRo.LabelSimple labelSimple7;
        private IxroRo.LabelSimple labelSimple8;
        private IxroRo.ButtonSimple buttonOK;
        private IxroRo.LabelSimple labelGateway;
        private IxroRo.NumericUpDown numericUpDownSubnetMask1;
        private IxroRo.NumericUpDown numericUpDownSubnetMask2;
        private IxroRo.NumericUpDown numericUpDownGateway1;
        private IxroRo.NumericUpDown numericUpDownGateway2;
        private IxroRo.NumericUpDown numericUpDownSubnetMask3;
        private IxroRo.NumericUpDown numericUpDownGateway3;
        private IxroRo.NumericUpDown numericUpDownSubnetMask4;
        private IxroRo.NumericUpDown numericUpDownGateway4;
        private IxroRo.LabelSimple labelSimple10;
        private IxroRo.LabelSimple labelSimple9;
        private IxroRo.LabelSimple labelSimple12;
        private IxroRo.LabelSimple labelSimple11;
        private IxroRo.LabelSimple labelSimple14;
        private IxroRo.LabelSimple labelSimple13;
        private IxroRo.TableLayoutPanelSimple tableLayoutButtons;
        private IxroRo.ButtonSimple buttonCancel;
        private IxroRo.LabelSimple labelDns;
        private IxroRo.NumericUpDown numericUpDownDns1;
        private IxroRo.NumericUpDown numericUpDownDns2;
        private IxroRo.NumericUpDown numericUpDownDns3;
        private IxroRo.NumericUpDown numericUpDownDns4;
        private IxroRo.LabelSimple labelSimple2;
        private IxroRo.LabelSimple labelSimple3;
        private IxroRo.LabelSimple labelSimple4;
        private IxroRo.ComboBox comboBoxAdapters;
        private IxroRo.LabelSimple labelAdapter;

        /// <summary>
        /// Lays out a table: adapter drop-down in row 0, DHCP in row 1, address rows 2–5, MAC in
        /// row 6 and buttons in row 8. Each address row has part fields in columns 1, 3, 5 and 7,
        /// separator labels in 2, 4 and 6, and Maximum 255 on every field. OK is the AcceptButton
        /// and Cancel the CancelButton, so Enter and Escape reach the same handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkSetupDialog));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.labelAdapter = new IxroRo.LabelSimple();
            this.checkBoxDHCP = new IxroRo.CheckBoxSimple();
            this.labelIpAddress = new IxroRo.LabelSimple();
            this.numericUpDownIpAddress1 = new IxroRo.NumericUpDown();
            this.labelSubnetMask = new IxroRo.LabelSimple();
            this.labelMaxAddress = new IxroRo.LabelSimple();
            this.labelMacAddressText = new IxroRo.LabelSimple();
            this.numericUpDownIpAddress2 = new IxroRo.NumericUpDown();
            this.numericUpDownIpAddress3 = new IxroRo.NumericUpDown();
            this.numericUpDownIpAddress4 = new IxroRo.NumericUpDown();
            this.labelSimple6 = new IxroRo.LabelSimple();
            this.labelSimple7 = new IxroRo.LabelSimple();
            this.labelSimple8 = new IxroRo.LabelSimple();
            this.labelGateway = new IxroRo.LabelSimple();
            this.numericUpDownSubnetMask1 = new IxroRo.NumericUpDown();
            this.numericUpDownSubnetMask2 = new IxroRo.NumericUpDown();
            this.numericUpDownGateway1 = new IxroRo.NumericUpDown();
            this.numericUpDownGateway2 = new IxroRo.NumericUpDown();
            this.numericUpDownSubnetMask3 = new IxroRo.NumericUpDown();
            this.numericUpDownGateway3 = new IxroRo.NumericUpDown();
            this.numericUpDownSubnetMask4 = new IxroRo.NumericUpDown();
            this.numericUpDownGateway4 = new IxroRo.NumericUpDown();
            this.labelSimple10 = new IxroRo.LabelSimple();
            this.labelSimple9 = new IxroRo.LabelSimple();
            this.labelSimple12 = new IxroRo.LabelSimple();
            this.labelSimple11 = new IxroRo.LabelSimple();
            this.labelSimple14 = new IxroRo.LabelSimple();
            this.labelSimple13 = new IxroRo.LabelSimple();
            this.tableLayoutButtons = new IxroRo.TableLayoutPanelSimple();
            this.buttonCancel = new IxroRo.ButtonSimple();
            this.buttonOK = new IxroRo.ButtonSimple();
            this.labelDns = new IxroRo.LabelSimple();
            this.numericUpDownDns1 = new IxroRo.NumericUpDown();
            this.numericUpDownDns2 = new IxroRo.NumericUpDown();
            this.numericUpDownDns3 = new IxroRo.NumericUpDown();
            this.numericUpDownDns4 = new IxroRo.NumericUpDown();
            this.labelSimple2 = new IxroRo.LabelSimple();
            this.labelSimple3 = new IxroRo.LabelSimple();
            this.labelSimple4 = new IxroRo.LabelSimple();
            this.comboBoxAdapters = new IxroRo.ComboBox();
            this.tableLayoutPanelSimple1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIpAddress1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIpAddress2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIpAddress3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIpAddress4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSubnetMask1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSubnetMask2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGateway1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGateway2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSubnetMask3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGateway3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSubnetMask4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGateway4)).BeginInit();
            this.tableLayoutButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDns1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDns2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDns3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDns4)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.labelAdapter, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.checkBoxDHCP, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelIpAddress, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownIpAddress1, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSubnetMask, 0, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelMaxAddress, 0, 6);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelMacAddressText, 1, 6);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownIpAddress2, 3, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownIpAddress3, 5, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownIpAddress4, 7, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple6, 2, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple7, 4, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple8, 6, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelGateway, 0, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownSubnetMask1, 1, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownSubnetMask2, 3, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownGateway1, 1, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownGateway2, 3, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownSubnetMask3, 5, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownGateway3, 5, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownSubnetMask4, 7, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownGateway4, 7, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple10, 2, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple9, 2, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple12, 4, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple11, 4, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple14, 6, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple13, 6, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.tableLayoutButtons, 0, 8);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelDns, 0, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownDns1, 1, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownDns2, 3, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownDns3, 5, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.numericUpDownDns4, 7, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple2, 2, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple3, 4, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple4, 6, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.comboBoxAdapters, 1, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // labelAdapter
            // 
            resources.ApplyResources(this.labelAdapter, "labelAdapter");
            this.labelAdapter.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelAdapter.Name = "labelAdapter";
            // 
            // checkBoxDHCP
            // 
            resources.ApplyResources(this.checkBoxDHCP, "checkBoxDHCP");
            this.checkBoxDHCP.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.checkBoxDHCP, 8);
            this.checkBoxDHCP.Name = "checkBoxDHCP";
            this.checkBoxDHCP.UseVisualStyleBackColor = true;
            this.checkBoxDHCP.CheckedChanged += new System.EventHandler(this.checkBoxDHCP_CheckedChanged);
            // 
            // labelIpAddress
            // 
            resources.ApplyResources(this.labelIpAddress, "labelIpAddress");
            this.labelIpAddress.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelIpAddress.Name = "labelIpAddress";
            // 
            // numericUpDownIpAddress1
            // 
            resources.ApplyResources(this.numericUpDownIpAddress1, "numericUpDownIpAddress1");
            this.numericUpDownIpAddress1.AutoValidation = true;
            this.numericUpDownIpAddress1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownIpAddress1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownIpAddress1.ForeColor = System.Drawing.Color.White;
            this.numericUpDownIpAddress1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownIpAddress1.Name = "numericUpDownIpAddress1";
            this.numericUpDownIpAddress1.ValidationDelay = 1500;
            this.numericUpDownIpAddress1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelSubnetMask
            // 
            resources.ApplyResources(this.labelSubnetMask, "labelSubnetMask");
            this.labelSubnetMask.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSubnetMask.Name = "labelSubnetMask";
            // 
            // labelMaxAddress
            // 
            resources.ApplyResources(this.labelMaxAddress, "labelMaxAddress");
            this.labelMaxAddress.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelMaxAddress.Name = "labelMaxAddress";
            // 
            // labelMacAddressText
            // 
            resources.ApplyResources(this.labelMacAddressText, "labelMacAddressText");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelMacAddressText, 7);
            this.labelMacAddressText.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelMacAddressText.Name = "labelMacAddressText";
            // 
            // numericUpDownIpAddress2
            // 
            resources.ApplyResources(this.numericUpDownIpAddress2, "numericUpDownIpAddress2");
            this.numericUpDownIpAddress2.AutoValidation = true;
            this.numericUpDownIpAddress2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownIpAddress2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownIpAddress2.ForeColor = System.Drawing.Color.White;
            this.numericUpDownIpAddress2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownIpAddress2.Name = "numericUpDownIpAddress2";
            this.numericUpDownIpAddress2.ValidationDelay = 1500;
            this.numericUpDownIpAddress2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownIpAddress3
            // 
            resources.ApplyResources(this.numericUpDownIpAddress3, "numericUpDownIpAddress3");
            this.numericUpDownIpAddress3.AutoValidation = true;
            this.numericUpDownIpAddress3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownIpAddress3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownIpAddress3.ForeColor = System.Drawing.Color.White;
            this.numericUpDownIpAddress3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownIpAddress3.Name = "numericUpDownIpAddress3";
            this.numericUpDownIpAddress3.ValidationDelay = 1500;
            this.numericUpDownIpAddress3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownIpAddress4
            // 
            resources.ApplyResources(this.numericUpDownIpAddress4, "numericUpDownIpAddress4");
            this.numericUpDownIpAddress4.AutoValidation = true;
            this.numericUpDownIpAddress4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownIpAddress4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownIpAddress4.ForeColor = System.Drawing.Color.White;
            this.numericUpDownIpAddress4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownIpAddress4.Name = "numericUpDownIpAddress4";
            this.numericUpDownIpAddress4.ValidationDelay = 1500;
            this.numericUpDownIpAddress4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelSimple6
            // 
            resources.ApplyResources(this.labelSimple6, "labelSimple6");
            this.labelSimple6.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple6.Name = "labelSimple6";
            // 
            // labelSimple7
            // 
            resources.ApplyResources(this.labelSimple7, "labelSimple7");
            this.labelSimple7.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple7.Name = "labelSimple7";
            // 
            // labelSimple8
            // 
            resources.ApplyResources(this.labelSimple8, "labelSimple8");
            this.labelSimple8.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple8.Name = "labelSimple8";
            // 
            // labelGateway
            // 
            resources.ApplyResources(this.labelGateway, "labelGateway");
            this.labelGateway.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelGateway.Name = "labelGateway";
            // 
            // numericUpDownSubnetMask1
            // 
            resources.ApplyResources(this.numericUpDownSubnetMask1, "numericUpDownSubnetMask1");
            this.numericUpDownSubnetMask1.AutoValidation = true;
            this.numericUpDownSubnetMask1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownSubnetMask1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownSubnetMask1.ForeColor = System.Drawing.Color.White;
            this.numericUpDownSubnetMask1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownSubnetMask1.Name = "numericUpDownSubnetMask1";
            this.numericUpDownSubnetMask1.ValidationDelay = 1500;
            this.numericUpDownSubnetMask1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownSubnetMask2
            // 
            resources.ApplyResources(this.numericUpDownSubnetMask2, "numericUpDownSubnetMask2");
            this.numericUpDownSubnetMask2.AutoValidation = true;
            this.numericUpDownSubnetMask2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownSubnetMask2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownSubnetMask2.ForeColor = System.Drawing.Color.White;
            this.numericUpDownSubnetMask2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownSubnetMask2.Name = "numericUpDownSubnetMask2";
            this.numericUpDownSubnetMask2.ValidationDelay = 1500;
            this.numericUpDownSubnetMask2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownGateway1
            // 
            resources.ApplyResources(this.numericUpDownGateway1, "numericUpDownGateway1");
            this.numericUpDownGateway1.AutoValidation = true;
            this.numericUpDownGateway1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownGateway1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownGateway1.ForeColor = System.Drawing.Color.White;
            this.numericUpDownGateway1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownGateway1.Name = "numericUpDownGateway1";
            this.numericUpDownGateway1.ValidationDelay = 1500;
            this.numericUpDownGateway1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownGateway2
            // 
            resources.ApplyResources(this.numericUpDownGateway2, "numericUpDownGateway2");
            this.numericUpDownGateway2.AutoValidation = true;
            this.numericUpDownGateway2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownGateway2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownGateway2.ForeColor = System.Drawing.Color.White;
            this.numericUpDownGateway2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownGateway2.Name = "numericUpDownGateway2";
            this.numericUpDownGateway2.ValidationDelay = 1500;
            this.numericUpDownGateway2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownSubnetMask3
            // 
            resources.ApplyResources(this.numericUpDownSubnetMask3, "numericUpDownSubnetMask3");
            this.numericUpDownSubnetMask3.AutoValidation = true;
            this.numericUpDownSubnetMask3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownSubnetMask3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownSubnetMask3.ForeColor = System.Drawing.Color.White;
            this.numericUpDownSubnetMask3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownSubnetMask3.Name = "numericUpDownSubnetMask3";
            this.numericUpDownSubnetMask3.ValidationDelay = 1500;
            this.numericUpDownSubnetMask3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownGateway3
            // 
            resources.ApplyResources(this.numericUpDownGateway3, "numericUpDownGateway3");
            this.numericUpDownGateway3.AutoValidation = true;
            this.numericUpDownGateway3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownGateway3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownGateway3.ForeColor = System.Drawing.Color.White;
            this.numericUpDownGateway3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownGateway3.Name = "numericUpDownGateway3";
            this.numericUpDownGateway3.ValidationDelay = 1500;
            this.numericUpDownGateway3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownSubnetMask4
            // 
            resources.ApplyResources(this.numericUpDownSubnetMask4, "numericUpDownSubnetMask4");
            this.numericUpDownSubnetMask4.AutoValidation = true;
            this.numericUpDownSubnetMask4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownSubnetMask4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownSubnetMask4.ForeColor = System.Drawing.Color.White;
            this.numericUpDownSubnetMask4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownSubnetMask4.Name = "numericUpDownSubnetMask4";
            this.numericUpDownSubnetMask4.ValidationDelay = 1500;
            this.numericUpDownSubnetMask4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownGateway4
            // 
            resources.ApplyResources(this.numericUpDownGateway4, "numericUpDownGateway4");
            this.numericUpDownGateway4.AutoValidation = true;
            this.numericUpDownGateway4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownGateway4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownGateway4.ForeColor = System.Drawing.Color.White;
            this.numericUpDownGateway4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownGateway4.Name = "numericUpDownGateway4";
            this.numericUpDownGateway4.ValidationDelay = 1500;
            this.numericUpDownGateway4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelSimple10
            // 
            resources.ApplyResources(this.labelSimple10, "labelSimple10");
            this.labelSimple10.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple10.Name = "labelSimple10";
            // 
            // labelSimple9
            // 
            resources.ApplyResources(this.labelSimple9, "labelSimple9");
            this.labelSimple9.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple9.Name = "labelSimple9";
            // 
            // labelSimple12
            // 
            resources.ApplyResources(this.labelSimple12, "labelSimple12");
            this.labelSimple12.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple12.Name = "labelSimple12";
            // 
            // labelSimple11
            // 
            resources.ApplyResources(this.labelSimple11, "labelSimple11");
            this.labelSimple11.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple11.Name = "labelSimple11";
            // 
            // labelSimple14
            // 
            resources.ApplyResources(this.labelSimple14, "labelSimple14");
            this.labelSimple14.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple14.Name = "labelSimple14";
            // 
            // labelSimple13
            // 
            resources.ApplyResources(this.labelSimple13, "labelSimple13");
            this.labelSimple13.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple13.Name = "labelSimple13";
            // 
            // tableLayoutButtons
            // 
            resources.ApplyResources(this.tableLayoutButtons, "tableLayoutButtons");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.tableLayoutButtons, 8);
            this.tableLayoutButtons.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutButtons.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutButtons.Name = "tableLayoutButtons";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonCancel.Header = false;
            this.buttonCancel.IgnoreSwipe = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.buttonOK.FlatAppearance.BorderSize = 0;
            this.buttonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonOK.Header = false;
            this.buttonOK.IgnoreSwipe = true;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelDns
            // 
            resources.ApplyResources(this.labelDns, "labelDns");
            this.labelDns.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelDns.Name = "labelDns";
            // 
            // numericUpDownDns1
            // 
            resources.ApplyResources(this.numericUpDownDns1, "numericUpDownDns1");
            this.numericUpDownDns1.AutoValidation = true;
            this.numericUpDownDns1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownDns1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownDns1.ForeColor = System.Drawing.Color.White;
            this.numericUpDownDns1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownDns1.Name = "numericUpDownDns1";
            this.numericUpDownDns1.ValidationDelay = 1500;
            this.numericUpDownDns1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownDns2
            // 
            resources.ApplyResources(this.numericUpDownDns2, "numericUpDownDns2");
            this.numericUpDownDns2.AutoValidation = true;
            this.numericUpDownDns2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownDns2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownDns2.ForeColor = System.Drawing.Color.White;
            this.numericUpDownDns2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownDns2.Name = "numericUpDownDns2";
            this.numericUpDownDns2.ValidationDelay = 1500;
            this.numericUpDownDns2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownDns3
            // 
            resources.ApplyResources(this.numericUpDownDns3, "numericUpDownDns3");
            this.numericUpDownDns3.AutoValidation = true;
            this.numericUpDownDns3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownDns3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownDns3.ForeColor = System.Drawing.Color.White;
            this.numericUpDownDns3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownDns3.Name = "numericUpDownDns3";
            this.numericUpDownDns3.ValidationDelay = 1500;
            this.numericUpDownDns3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDownDns4
            // 
            resources.ApplyResources(this.numericUpDownDns4, "numericUpDownDns4");
            this.numericUpDownDns4.AutoValidation = true;
            this.numericUpDownDns4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.numericUpDownDns4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownDns4.ForeColor = System.Drawing.Color.White;
            this.numericUpDownDns4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownDns4.Name = "numericUpDownDns4";
            this.numericUpDownDns4.ValidationDelay = 1500;
            this.numericUpDownDns4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelSimple2
            // 
            resources.ApplyResources(this.labelSimple2, "labelSimple2");
            this.labelSimple2.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple2.Name = "labelSimple2";
            // 
            // labelSimple3
            // 
            resources.ApplyResources(this.labelSimple3, "labelSimple3");
            this.labelSimple3.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple3.Name = "labelSimple3";
            // 
            // labelSimple4
            // 
            resources.ApplyResources(this.labelSimple4, "labelSimple4");
            this.labelSimple4.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple4.Name = "labelSimple4";
            // 
            // comboBoxAdapters
            // 
            this.tableLayoutPanelSimple1.SetColumnSpan(this.comboBoxAdapters, 7);
            resources.ApplyResources(this.comboBoxAdapters, "comboBoxAdapters");
            this.comboBoxAdapters.DropDownEnable = true;
            this.comboBoxAdapters.ForeColorDisabled = System.Drawing.Color.White;
            this.comboBoxAdapters.Name = "comboBoxAdapters";
            this.comboBoxAdapters.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.comboBoxAdapters.MenuItemSelected += new System.EventHandler<int>(this.comboBoxAdapters_MenuItemSelected);
            // 
            // NetworkSetupDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "NetworkSetupDialog";
            this.Load += new System.EventHandler(this.NetworkSetupDialog_Load);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIpAddress1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIpAddress2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIpAddress3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIpAddress4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSubnetMask1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSubnetMask2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGateway1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGateway2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSubnetMask3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGateway3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSubnetMask4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGateway4)).EndInit();
            this.tableLayoutButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDns1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDns2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDns3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDns4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
