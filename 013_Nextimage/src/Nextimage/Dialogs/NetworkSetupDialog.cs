/*
 * Shows and edits the network settings (DHCP, IP address, subnet mask, gateway, DNS) of the
 * machine's network adapters, but only in the embedded edition. Run checks the edition, logs the
 * adapters it fetches and opens the dialog modally. Construction lays out the controls, groups the
 * four octet spinners of each address, fills the adapter combo box and chooses a starting adapter,
 * then loads that adapter into the controls. The field currentIndex decides which adapter every
 * read, write and save uses. OK saves the edits only if they differ from the adapter, and
 * switching adapters asks whether to save, discard or stay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using Galretia.EmbeddedSetup;
using CtxLog;
using NEXTImage.Properties;
using ComboBox = IxroRo.ComboBox;
using MessageBox = IxroRo.MessageBox;
using NumericUpDown = IxroRo.NumericUpDown;

namespace NEXTImage.Dialogs {
  public class NetworkSetupDialog : Form {
    /// <summary>
    /// Adapter list from NetworkSetup.GetAdapters; its order matches the combo box items, so a
    /// combo index is also a list index.
    /// </summary>
    private readonly List<AdapterInfo> adapters;
    /// <summary>
    /// Index into adapters of the adapter shown in the controls; it changes only in
    /// InitializeAdapters and after a confirmed combo selection.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Each of these arrays holds the four octet spinners of one address, left to right, filled by
    /// InitializeControlGroups.
    /// </summary>
    private NumericUpDown[] controlsIpAddress;
    private NumericUpDown[] controlsSubnetMask;
    private NumericUpDown[] controlsGateway;
    private NumericUpDown[] controlsDns;
    private IContainer components;
    private TableLayoutPanelSimple tableLayoutPanelSimple1;
    private CheckBoxSimple checkBoxDHCP;
    private LabelSimple labelIpAddress;
    private NumericUpDown numericUpDownIpAddress1;
    private LabelSimple labelSubnetMask;
    private LabelSimple labelMaxAddress;
    private LabelSimple labelMacAddressText;
    private NumericUpDown numericUpDownIpAddress2;
    private NumericUpDown numericUpDownIpAddress3;
    private NumericUpDown numericUpDownIpAddress4;
    private LabelSimple labelSimple6;
    private LabelSimple labelSimple7;
    private LabelSimple labelSimple8;
    private ButtonSimple buttonOK;
    private LabelSimple labelGateway;
    private NumericUpDown numericUpDownSubnetMask1;
    private NumericUpDown numericUpDownSubnetMask2;
    private NumericUpDown numericUpDownGateway1;
    private NumericUpDown numericUpDownGateway2;
    private NumericUpDown numericUpDownSubnetMask3;
    private NumericUpDown numericUpDownGateway3;
    private NumericUpDown numericUpDownSubnetMask4;
    private NumericUpDown numericUpDownGateway4;
    private LabelSimple labelSimple10;
    private LabelSimple labelSimple9;
    private LabelSimple labelSimple12;
    private LabelSimple labelSimple11;
    private LabelSimple labelSimple14;
    private LabelSimple labelSimple13;
    private TableLayoutPanelSimple tableLayoutButtons;
    private ButtonSimple buttonCancel;
    private LabelSimple labelDns;
    private NumericUpDown numericUpDownDns1;
    private NumericUpDown numericUpDownDns2;
    private NumericUpDown numericUpDownDns3;
    private NumericUpDown numericUpDownDns4;
    private LabelSimple labelSimple2;
    private LabelSimple labelSimple3;
    private LabelSimple labelSimple4;
    private ComboBox comboBoxAdapters;
    private LabelSimple labelAdapter;

    /// <summary>
    /// InitializeComponent must run first, because Initialize reads the control fields it creates.
    /// </summary>
    private NetworkSetupDialog(List<AdapterInfo> adapters) {
      this.adapters = adapters;
      InitializeComponent();
      Initialize();
    }

    /// <summary>
    /// Shows the User Interface for user to set up network configuration
    /// if edition is embedded
    /// </summary>
    /// <param name="parent">Parent window</param>
    /// <returns>
    /// Returns the result of the dialog box if edition is embedded 
    /// otherwise shows a warning and returns OK
    /// </returns>
    public static DialogResult Run(IWin32Window parent) {
      if (!EmbeddedOptions.IsEmbeddedEdition) {
        MessageBox.Show(parent, Resources.EmbeddedOnlyFeatureText, Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return DialogResult.OK;
      }

      // Writes the current adapter settings to the log before the dialog opens, so the state
      // before any change is recorded.
      NetworkSetup.LogAdapterSettings(Log.Level.Custom, true);

      var adapters = NetworkSetup.GetAdapters();

      // Only the first adapter is written to the log here.
      Log.WriteLine(Log.Level.Custom, adapters[0].ToString());

      var dlg = new NetworkSetupDialog(adapters);

      // Scales the font on demand
      ControlHelper.ScaleFont(dlg);

      //Show dialog box
      return dlg.ShowDialog(parent);
    }

    /// <summary>
    /// Follows currentIndex, so reassigning currentIndex changes which adapter is read and saved.
    /// </summary>
    private AdapterInfo CurrentAdapter {
      get {
        return adapters[currentIndex];
      }
    }

    #region Methods

    /// <summary>
    /// Order matters: LoadSettings needs the octet arrays from InitializeControlGroups and the
    /// currentIndex chosen by InitializeAdapters.
    /// </summary>
    private void Initialize() {
      InitializeControlGroups();
      InitializeAdapters();
      LoadSettings();
    }

    #endregion

    #region Event handlers
    private void buttonOK_Click(object sender, EventArgs e) // NO SONAR
    {
      // Changes are applied before the dialog closes; SaveSettings returns early when nothing was
      // edited.
      SaveSettings();
      DialogResult = DialogResult.OK;
      Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e) // NO SONAR
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void checkBoxDHCP_CheckedChanged(object sender, EventArgs e) // NO SONAR
    {
      EnableControls();
    }
    #endregion

    /// <summary>
    /// Initialize Control Groups
    /// </summary>
    private void InitializeControlGroups() // NO SONAR
    {
      controlsIpAddress = new[] { numericUpDownIpAddress1, numericUpDownIpAddress2, numericUpDownIpAddress3, numericUpDownIpAddress4 };
      controlsSubnetMask = new[] { numericUpDownSubnetMask1, numericUpDownSubnetMask2, numericUpDownSubnetMask3, numericUpDownSubnetMask4 };
      controlsGateway = new[] { numericUpDownGateway1, numericUpDownGateway2, numericUpDownGateway3, numericUpDownGateway4 };
      controlsDns = new[] { numericUpDownDns1, numericUpDownDns2, numericUpDownDns3, numericUpDownDns4 };
    }

    /// <summary>
    /// Initialize network adapters
    /// </summary>
    private void InitializeAdapters() // NO SONAR
    {
      for (int i = 0; i < adapters.Count; i++) {
        string text = adapters[i].IsDirectNetwork ?
          Resources.NetworkSetupDialog_Scanner :
          (adapters[i].NetEnabled ? Resources.NetworkSetupDialog_Connected : Resources.NetworkSetupDialog_Unplugged);

        // Items are numbered from one, e.g. the third adapter, if unplugged, reads "#3 (" plus the
        // unplugged text plus ")".
        comboBoxAdapters.MenuItemsAdd(Color.Black, String.Format("#{0} ({1})", i + 1, text), true, MenuItemStyle.SeparateSelection);

        // Avoid software scaling
        comboBoxAdapters.Size = new Size(comboBoxAdapters.Width, comboBoxAdapters.Height + 1);
      }

      // Prefers the first IP-enabled adapter that is not a direct network. E.g. for [direct,
      // non-IP, IP-enabled] this gives 2.
      currentIndex = adapters.FindIndex(x => x.IPEnabled && !x.IsDirectNetwork);

      if (currentIndex < 0) {
        // With no IP-enabled candidate, falls back to the first adapter that is not a direct
        // network.
        currentIndex = adapters.FindIndex(x => !x.IsDirectNetwork);
      }

      // If every adapter is a direct network, both searches return -1 and this clamps the start to
      // 0.
      currentIndex = Math.Max(0, currentIndex);
      comboBoxAdapters.SelectedIndex = currentIndex;
    }

    /// <summary>
    /// Enable controls
    /// </summary>
    private void EnableControls() // NO SONAR
    {
      // A direct-network adapter disables every setting, DHCP included. Otherwise a checked DHCP
      // box disables only the address fields.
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

    /// <summary>
    /// Enable controls group
    /// </summary>
    private void EnableControls(bool enable, NumericUpDown[] controls) // NO SONAR
    {
      foreach (NumericUpDown numericUpDown in controls)
        numericUpDown.Enabled = enable;
    }

    /// <summary>
    /// Write controls
    /// </summary>
    private void WriteControls(string address, NumericUpDown[] controls) // NO SONAR
    {
      string[] split = address.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      for (int i = 0; i < 4; i++)
        controls[i].Text = split[i];
    }

    /// <summary>
    /// Read controls
    /// </summary>
    private string ReadControls(NumericUpDown[] controls) // NO SONAR
    {
      var values = controls.Select(x => x.Text);
      return string.Join(".", values);
    }

    private void LoadSettings() {
      // The DHCP box is set before EnableControls runs at the end, so the enabled state matches
      // the loaded value.
      checkBoxDHCP.Checked = CurrentAdapter.DHCP;

      labelMacAddressText.Text = CurrentAdapter.MACAddress;

      WriteControls(CurrentAdapter.IPAddress, controlsIpAddress);
      WriteControls(CurrentAdapter.SubnetMask, controlsSubnetMask);
      WriteControls(CurrentAdapter.Gateway, controlsGateway);
      WriteControls(CurrentAdapter.DNS, controlsDns);

      EnableControls();
    }

    private void SaveSettings() {
      var info = GetAdapterInfo();

      // An unchanged configuration is not sent to NetworkSetup.Set.
      if (info.Identical(CurrentAdapter)) {
        return;
      }

      SaveSettings(info);
    }

    private void SaveSettings(AdapterInfo info) {
      // Applies the settings, then logs the adapter state after the change.
      NetworkSetup.Set(info);
      NetworkSetup.LogAdapterSettings(Log.Level.Custom, false);
    }

    // NO SONAR
    private void comboBoxAdapters_MenuItemSelectedEvent(object sender, MenuItemSelectedEventArgs e) {
      // Must read the controls before currentIndex changes, because GetAdapterInfo starts from
      // CurrentAdapter.
      var info = GetAdapterInfo();

      if (!info.Identical(CurrentAdapter)) {
        DialogResult result = MessageBox.Show(this, Resources.NetworkSetupDialog_SettingsChangedText, Resources.NetworkSetupDialog_SettingsChangedTitle,
          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);

        switch (result) {
          case DialogResult.Cancel:
            // Cancel puts the combo back on the previous adapter and keeps the edits on screen.
            comboBoxAdapters.SelectedIndex = currentIndex;
            return;
          case DialogResult.Yes:
            // Yes applies the edits to the old adapter. No falls through and drops them when the
            // new adapter loads.
            SaveSettings(info);
            break;
        }
      }

      // Switching to the new adapter replaces all control contents with its stored settings.
      currentIndex = comboBoxAdapters.SelectedIndex;
      LoadSettings();
    }

    /// <summary>
    /// Builds the adapter's settings from the current control values: the DHCP flag and four dotted
    /// addresses.
    /// </summary>
    private AdapterInfo GetAdapterInfo() {
      var info = CurrentAdapter;

      info.DHCP = checkBoxDHCP.Checked;
      info.IPAddress = ReadControls(controlsIpAddress);
      info.SubnetMask = ReadControls(controlsSubnetMask);
      info.Gateway = ReadControls(controlsGateway);
      info.DNS = ReadControls(controlsDns);

      return info;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    /// true if managed resources should be disposed; otherwise, false.
    /// </param>
    protected override void Dispose(bool disposing) {
      // The components container exists only when the designer created one, hence the null check.
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() // NO SONAR
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(NetworkSetupDialog));
      tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
      labelAdapter = new LabelSimple();
      checkBoxDHCP = new CheckBoxSimple();
      labelIpAddress = new LabelSimple();
      numericUpDownIpAddress1 = new NumericUpDown();
      labelSubnetMask = new LabelSimple();
      labelMaxAddress = new LabelSimple();
      labelMacAddressText = new LabelSimple();
      numericUpDownIpAddress2 = new NumericUpDown();
      numericUpDownIpAddress3 = new NumericUpDown();
      numericUpDownIpAddress4 = new NumericUpDown();
      labelSimple6 = new LabelSimple();
      labelSimple7 = new LabelSimple();
      labelSimple8 = new LabelSimple();
      labelGateway = new LabelSimple();
      numericUpDownSubnetMask1 = new NumericUpDown();
      numericUpDownSubnetMask2 = new NumericUpDown();
      numericUpDownGateway1 = new NumericUpDown();
      numericUpDownGateway2 = new NumericUpDown();
      numericUpDownSubnetMask3 = new NumericUpDown();
      numericUpDownGateway3 = new NumericUpDown();
      numericUpDownSubnetMask4 = new NumericUpDown();
      numericUpDownGateway4 = new NumericUpDown();
      labelSimple10 = new LabelSimple();
      labelSimple9 = new LabelSimple();
      labelSimple12 = new LabelSimple();
      labelSimple11 = new LabelSimple();
      labelSimple14 = new LabelSimple();
      labelSimple13 = new LabelSimple();
      tableLayoutButtons = new TableLayoutPanelSimple();
      buttonCancel = new ButtonSimple();
      buttonOK = new ButtonSimple();
      labelDns = new LabelSimple();
      numericUpDownDns1 = new NumericUpDown();
      numericUpDownDns2 = new NumericUpDown();
      numericUpDownDns3 = new NumericUpDown();
      numericUpDownDns4 = new NumericUpDown();
      labelSimple2 = new LabelSimple();
      labelSimple3 = new LabelSimple();
      labelSimple4 = new LabelSimple();
      comboBoxAdapters = new ComboBox();
      tableLayoutPanelSimple1.SuspendLayout();
      ((ISupportInitialize)(numericUpDownIpAddress1)).BeginInit();
      ((ISupportInitialize)(numericUpDownIpAddress2)).BeginInit();
      ((ISupportInitialize)(numericUpDownIpAddress3)).BeginInit();
      ((ISupportInitialize)(numericUpDownIpAddress4)).BeginInit();
      ((ISupportInitialize)(numericUpDownSubnetMask1)).BeginInit();
      ((ISupportInitialize)(numericUpDownSubnetMask2)).BeginInit();
      ((ISupportInitialize)(numericUpDownGateway1)).BeginInit();
      ((ISupportInitialize)(numericUpDownGateway2)).BeginInit();
      ((ISupportInitialize)(numericUpDownSubnetMask3)).BeginInit();
      ((ISupportInitialize)(numericUpDownGateway3)).BeginInit();
      ((ISupportInitialize)(numericUpDownSubnetMask4)).BeginInit();
      ((ISupportInitialize)(numericUpDownGateway4)).BeginInit();
      tableLayoutButtons.SuspendLayout();
      ((ISupportInitialize)(numericUpDownDns1)).BeginInit();
      ((ISupportInitialize)(numericUpDownDns2)).BeginInit();
      ((ISupportInitialize)(numericUpDownDns3)).BeginInit();
      ((ISupportInitialize)(numericUpDownDns4)).BeginInit();
      SuspendLayout();
      // 
      // tableLayoutPanelSimple1
      // 
      resources.ApplyResources(tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
      tableLayoutPanelSimple1.Controls.Add(labelAdapter, 0, 0);
      tableLayoutPanelSimple1.Controls.Add(checkBoxDHCP, 0, 1);
      tableLayoutPanelSimple1.Controls.Add(labelIpAddress, 0, 2);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownIpAddress1, 1, 2);
      tableLayoutPanelSimple1.Controls.Add(labelSubnetMask, 0, 3);
      tableLayoutPanelSimple1.Controls.Add(labelMaxAddress, 0, 6);
      tableLayoutPanelSimple1.Controls.Add(labelMacAddressText, 1, 6);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownIpAddress2, 3, 2);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownIpAddress3, 5, 2);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownIpAddress4, 7, 2);
      tableLayoutPanelSimple1.Controls.Add(labelSimple6, 2, 2);
      tableLayoutPanelSimple1.Controls.Add(labelSimple7, 4, 2);
      tableLayoutPanelSimple1.Controls.Add(labelSimple8, 6, 2);
      tableLayoutPanelSimple1.Controls.Add(labelGateway, 0, 4);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownSubnetMask1, 1, 3);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownSubnetMask2, 3, 3);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownGateway1, 1, 4);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownGateway2, 3, 4);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownSubnetMask3, 5, 3);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownGateway3, 5, 4);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownSubnetMask4, 7, 3);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownGateway4, 7, 4);
      tableLayoutPanelSimple1.Controls.Add(labelSimple10, 2, 3);
      tableLayoutPanelSimple1.Controls.Add(labelSimple9, 2, 4);
      tableLayoutPanelSimple1.Controls.Add(labelSimple12, 4, 3);
      tableLayoutPanelSimple1.Controls.Add(labelSimple11, 4, 4);
      tableLayoutPanelSimple1.Controls.Add(labelSimple14, 6, 3);
      tableLayoutPanelSimple1.Controls.Add(labelSimple13, 6, 4);
      tableLayoutPanelSimple1.Controls.Add(tableLayoutButtons, 0, 8);
      tableLayoutPanelSimple1.Controls.Add(labelDns, 0, 5);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownDns1, 1, 5);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownDns2, 3, 5);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownDns3, 5, 5);
      tableLayoutPanelSimple1.Controls.Add(numericUpDownDns4, 7, 5);
      tableLayoutPanelSimple1.Controls.Add(labelSimple2, 2, 5);
      tableLayoutPanelSimple1.Controls.Add(labelSimple3, 4, 5);
      tableLayoutPanelSimple1.Controls.Add(labelSimple4, 6, 5);
      tableLayoutPanelSimple1.Controls.Add(comboBoxAdapters, 1, 0);
      tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
      // 
      // labelAdapter
      // 
      resources.ApplyResources(labelAdapter, "labelAdapter");
      labelAdapter.Name = "labelAdapter";
      // 
      // checkBoxDHCP
      // 
      resources.ApplyResources(checkBoxDHCP, "checkBoxDHCP");
      tableLayoutPanelSimple1.SetColumnSpan(checkBoxDHCP, 8);
      checkBoxDHCP.Name = "checkBoxDHCP";
      checkBoxDHCP.UseVisualStyleBackColor = true;
      checkBoxDHCP.CheckedChanged += new EventHandler(checkBoxDHCP_CheckedChanged);
      // 
      // labelIpAddress
      // 
      resources.ApplyResources(labelIpAddress, "labelIpAddress");
      labelIpAddress.Name = "labelIpAddress";
      // 
      // numericUpDownIpAddress1
      // 
      resources.ApplyResources(numericUpDownIpAddress1, "numericUpDownIpAddress1");
      numericUpDownIpAddress1.AutoValidation = true;
      numericUpDownIpAddress1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownIpAddress1.Name = "numericUpDownIpAddress1";
      numericUpDownIpAddress1.ValidationDelay = 1500;
      numericUpDownIpAddress1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // labelSubnetMask
      // 
      resources.ApplyResources(labelSubnetMask, "labelSubnetMask");
      labelSubnetMask.Name = "labelSubnetMask";
      // 
      // labelMaxAddress
      // 
      resources.ApplyResources(labelMaxAddress, "labelMaxAddress");
      labelMaxAddress.Name = "labelMaxAddress";
      // 
      // labelMacAddressText
      // 
      resources.ApplyResources(labelMacAddressText, "labelMacAddressText");
      tableLayoutPanelSimple1.SetColumnSpan(labelMacAddressText, 7);
      labelMacAddressText.Name = "labelMacAddressText";
      // 
      // numericUpDownIpAddress2
      // 
      resources.ApplyResources(numericUpDownIpAddress2, "numericUpDownIpAddress2");
      numericUpDownIpAddress2.AutoValidation = true;
      numericUpDownIpAddress2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownIpAddress2.Name = "numericUpDownIpAddress2";
      numericUpDownIpAddress2.ValidationDelay = 1500;
      numericUpDownIpAddress2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownIpAddress3
      // 
      resources.ApplyResources(numericUpDownIpAddress3, "numericUpDownIpAddress3");
      numericUpDownIpAddress3.AutoValidation = true;
      numericUpDownIpAddress3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownIpAddress3.Name = "numericUpDownIpAddress3";
      numericUpDownIpAddress3.ValidationDelay = 1500;
      numericUpDownIpAddress3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownIpAddress4
      // 
      resources.ApplyResources(numericUpDownIpAddress4, "numericUpDownIpAddress4");
      numericUpDownIpAddress4.AutoValidation = true;
      numericUpDownIpAddress4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownIpAddress4.Name = "numericUpDownIpAddress4";
      numericUpDownIpAddress4.ValidationDelay = 1500;
      numericUpDownIpAddress4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // labelSimple6
      // 
      resources.ApplyResources(labelSimple6, "labelSimple6");
      labelSimple6.Name = "labelSimple6";
      // 
      // labelSimple7
      // 
      resources.ApplyResources(labelSimple7, "labelSimple7");
      labelSimple7.Name = "labelSimple7";
      // 
      // labelSimple8
      // 
      resources.ApplyResources(labelSimple8, "labelSimple8");
      labelSimple8.Name = "labelSimple8";
      // 
      // labelGateway
      // 
      resources.ApplyResources(labelGateway, "labelGateway");
      labelGateway.Name = "labelGateway";
      // 
      // numericUpDownSubnetMask1
      // 
      resources.ApplyResources(numericUpDownSubnetMask1, "numericUpDownSubnetMask1");
      numericUpDownSubnetMask1.AutoValidation = true;
      numericUpDownSubnetMask1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownSubnetMask1.Name = "numericUpDownSubnetMask1";
      numericUpDownSubnetMask1.ValidationDelay = 1500;
      numericUpDownSubnetMask1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownSubnetMask2
      // 
      resources.ApplyResources(numericUpDownSubnetMask2, "numericUpDownSubnetMask2");
      numericUpDownSubnetMask2.AutoValidation = true;
      numericUpDownSubnetMask2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownSubnetMask2.Name = "numericUpDownSubnetMask2";
      numericUpDownSubnetMask2.ValidationDelay = 1500;
      numericUpDownSubnetMask2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownGateway1
      // 
      resources.ApplyResources(numericUpDownGateway1, "numericUpDownGateway1");
      numericUpDownGateway1.AutoValidation = true;
      numericUpDownGateway1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownGateway1.Name = "numericUpDownGateway1";
      numericUpDownGateway1.ValidationDelay = 1500;
      numericUpDownGateway1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownGateway2
      // 
      resources.ApplyResources(numericUpDownGateway2, "numericUpDownGateway2");
      numericUpDownGateway2.AutoValidation = true;
      numericUpDownGateway2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownGateway2.Name = "numericUpDownGateway2";
      numericUpDownGateway2.ValidationDelay = 1500;
      numericUpDownGateway2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownSubnetMask3
      // 
      resources.ApplyResources(numericUpDownSubnetMask3, "numericUpDownSubnetMask3");
      numericUpDownSubnetMask3.AutoValidation = true;
      numericUpDownSubnetMask3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownSubnetMask3.Name = "numericUpDownSubnetMask3";
      numericUpDownSubnetMask3.ValidationDelay = 1500;
      numericUpDownSubnetMask3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownGateway3
      // 
      resources.ApplyResources(numericUpDownGateway3, "numericUpDownGateway3");
      numericUpDownGateway3.AutoValidation = true;
      numericUpDownGateway3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownGateway3.Name = "numericUpDownGateway3";
      numericUpDownGateway3.ValidationDelay = 1500;
      numericUpDownGateway3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownSubnetMask4
      // 
      resources.ApplyResources(numericUpDownSubnetMask4, "numericUpDownSubnetMask4");
      numericUpDownSubnetMask4.AutoValidation = true;
      numericUpDownSubnetMask4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownSubnetMask4.Name = "numericUpDownSubnetMask4";
      numericUpDownSubnetMask4.ValidationDelay = 1500;
      numericUpDownSubnetMask4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownGateway4
      // 
      resources.ApplyResources(numericUpDownGateway4, "numericUpDownGateway4");
      numericUpDownGateway4.AutoValidation = true;
      numericUpDownGateway4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownGateway4.Name = "numericUpDownGateway4";
      numericUpDownGateway4.ValidationDelay = 1500;
      numericUpDownGateway4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // labelSimple10
      // 
      resources.ApplyResources(labelSimple10, "labelSimple10");
      labelSimple10.Name = "labelSimple10";
      // 
      // labelSimple9
      // 
      resources.ApplyResources(labelSimple9, "labelSimple9");
      labelSimple9.Name = "labelSimple9";
      // 
      // labelSimple12
      // 
      resources.ApplyResources(labelSimple12, "labelSimple12");
      labelSimple12.Name = "labelSimple12";
      // 
      // labelSimple11
      // 
      resources.ApplyResources(labelSimple11, "labelSimple11");
      labelSimple11.Name = "labelSimple11";
      // 
      // labelSimple14
      // 
      resources.ApplyResources(labelSimple14, "labelSimple14");
      labelSimple14.Name = "labelSimple14";
      // 
      // labelSimple13
      // 
      resources.ApplyResources(labelSimple13, "labelSimple13");
      labelSimple13.Name = "labelSimple13";
      // 
      // tableLayoutButtons
      // 
      resources.ApplyResources(tableLayoutButtons, "tableLayoutButtons");
      tableLayoutPanelSimple1.SetColumnSpan(tableLayoutButtons, 8);
      tableLayoutButtons.Controls.Add(buttonCancel, 2, 0);
      tableLayoutButtons.Controls.Add(buttonOK, 1, 0);
      tableLayoutButtons.Name = "tableLayoutButtons";
      // 
      // buttonCancel
      // 
      resources.ApplyResources(buttonCancel, "buttonCancel");
      buttonCancel.DialogResult = DialogResult.Cancel;
      buttonCancel.Header = false;
      buttonCancel.Name = "buttonCancel";
      buttonCancel.UseVisualStyleBackColor = true;
      buttonCancel.Click += new EventHandler(buttonCancel_Click);
      // 
      // buttonOK
      // 
      resources.ApplyResources(buttonOK, "buttonOK");
      buttonOK.Header = false;
      buttonOK.Name = "buttonOK";
      buttonOK.UseVisualStyleBackColor = true;
      buttonOK.Click += new EventHandler(buttonOK_Click);
      // 
      // labelDns
      // 
      resources.ApplyResources(labelDns, "labelDns");
      labelDns.Name = "labelDns";
      // 
      // numericUpDownDns1
      // 
      resources.ApplyResources(numericUpDownDns1, "numericUpDownDns1");
      numericUpDownDns1.AutoValidation = true;
      numericUpDownDns1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownDns1.Name = "numericUpDownDns1";
      numericUpDownDns1.ValidationDelay = 1500;
      numericUpDownDns1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownDns2
      // 
      resources.ApplyResources(numericUpDownDns2, "numericUpDownDns2");
      numericUpDownDns2.AutoValidation = true;
      numericUpDownDns2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownDns2.Name = "numericUpDownDns2";
      numericUpDownDns2.ValidationDelay = 1500;
      numericUpDownDns2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownDns3
      // 
      resources.ApplyResources(numericUpDownDns3, "numericUpDownDns3");
      numericUpDownDns3.AutoValidation = true;
      numericUpDownDns3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownDns3.Name = "numericUpDownDns3";
      numericUpDownDns3.ValidationDelay = 1500;
      numericUpDownDns3.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // numericUpDownDns4
      // 
      resources.ApplyResources(numericUpDownDns4, "numericUpDownDns4");
      numericUpDownDns4.AutoValidation = true;
      numericUpDownDns4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      numericUpDownDns4.Name = "numericUpDownDns4";
      numericUpDownDns4.ValidationDelay = 1500;
      numericUpDownDns4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      // 
      // labelSimple2
      // 
      resources.ApplyResources(labelSimple2, "labelSimple2");
      labelSimple2.Name = "labelSimple2";
      // 
      // labelSimple3
      // 
      resources.ApplyResources(labelSimple3, "labelSimple3");
      labelSimple3.Name = "labelSimple3";
      // 
      // labelSimple4
      // 
      resources.ApplyResources(labelSimple4, "labelSimple4");
      labelSimple4.Name = "labelSimple4";
      // 
      // comboBoxAdapters
      // 
      tableLayoutPanelSimple1.SetColumnSpan(comboBoxAdapters, 7);
      resources.ApplyResources(comboBoxAdapters, "comboBoxAdapters");
      comboBoxAdapters.DropDownEnable = true;
      comboBoxAdapters.ForeColorDisabled = Color.Black;
      comboBoxAdapters.Name = "comboBoxAdapters";
      comboBoxAdapters.TextAlign = ContentAlignment.TopRight;
      comboBoxAdapters.MenuItemSelectedEvent += new EventHandler<MenuItemSelectedEventArgs>(comboBoxAdapters_MenuItemSelectedEvent);
      // 
      // NetworkSetupDialog
      // 
      AcceptButton = buttonOK;
      resources.ApplyResources(this, "$this");
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      CancelButton = buttonCancel;
      ControlBox = false;
      Controls.Add(tableLayoutPanelSimple1);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      Name = "NetworkSetupDialog";
      tableLayoutPanelSimple1.ResumeLayout(false);
      tableLayoutPanelSimple1.PerformLayout();
      ((ISupportInitialize)(numericUpDownIpAddress1)).EndInit();
      ((ISupportInitialize)(numericUpDownIpAddress2)).EndInit();
      ((ISupportInitialize)(numericUpDownIpAddress3)).EndInit();
      ((ISupportInitialize)(numericUpDownIpAddress4)).EndInit();
      ((ISupportInitialize)(numericUpDownSubnetMask1)).EndInit();
      ((ISupportInitialize)(numericUpDownSubnetMask2)).EndInit();
      ((ISupportInitialize)(numericUpDownGateway1)).EndInit();
      ((ISupportInitialize)(numericUpDownGateway2)).EndInit();
      ((ISupportInitialize)(numericUpDownSubnetMask3)).EndInit();
      ((ISupportInitialize)(numericUpDownGateway3)).EndInit();
      ((ISupportInitialize)(numericUpDownSubnetMask4)).EndInit();
      ((ISupportInitialize)(numericUpDownGateway4)).EndInit();
      tableLayoutButtons.ResumeLayout(false);
      ((ISupportInitialize)(numericUpDownDns1)).EndInit();
      ((ISupportInitialize)(numericUpDownDns2)).EndInit();
      ((ISupportInitialize)(numericUpDownDns3)).EndInit();
      ((ISupportInitialize)(numericUpDownDns4)).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion
  }
}
