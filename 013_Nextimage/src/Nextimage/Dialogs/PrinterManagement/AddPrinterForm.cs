/*
 * Dialog that adds a network printer and makes it the selected destination printer. On first show
 * it locks the controls and runs a DiscoverPrinters XML command on a background task. Back on the
 * UI thread, it fills the drop-down with the discovered printers that have a predefined preset,
 * plus an entry for typing an IP address. Add takes the name and address either from the discovery
 * result or, in manual mode, by asking the engine which name belongs to the typed IP, then runs
 * AddNetworkPrinter in the background. On success it ends discovery, writes the printer name into
 * the settings of the current GUI mode and closes with OK.
 */
namespace NEXTImage.Dialogs.PrinterManagement
{
    using CtxLog;
    using IxroRo;
    using IxroRo.Progress;
    using IxnoRel.Primitives;
    using IxnoRel.StateMachine;
    using IxnoRel.TaskEngine;
    using NEXTImage.Helpers;
    using NEXTImage.Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class AddPrinterForm : Form
    {
        /// <summary>
        /// Stays null until AddPrintersToList deserializes a successful discovery reply, and
        /// remains null if discovery faulted.
        /// </summary>
        private ListOfNetworkPrinters networkPrinters;
        /// <summary>
        /// Recomputed on every EnablePrinterSelection call from whether the enter-IP item is the
        /// current selection; it decides which branch addButton_Click takes.
        /// </summary>
        private bool manualIpAddress;
        /// <summary>
        /// ipAddress and printerName are set in addButton_Click before the background add starts,
        /// and are read later by AddPrinter and AddPrinterFinished.
        /// </summary>
        private string ipAddress;
        private string printerName;
        private IContainer components;
        private System.Windows.Forms.Button addButton;
        private IxroRo.ComboBox DropDownMenu;
        private IxroRo.NumericUpDown numericUpDown1;
        private IxroRo.NumericUpDown numericUpDown2;
        private IxroRo.NumericUpDown numericUpDown3;
        private IxroRo.NumericUpDown numericUpDown4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button cancelButton;
        private ProgressWheel ProgressWheel;

        public AddPrinterForm()
        {
            this.InitializeComponent();
        }

        private void AddPrinter()
        {
            // Runs on a worker thread. The IP is handed over through the scan engine's property
            // bag, so it has to be set before DoTask, and the USB flag is set to false for this
            // add.
            ManagedTaskEngine taskEngine = BusinessEngine.Instance.ScanOperations.TaskEngine;
            taskEngine.Properties.SetValue("TE_NetworkPrinterIp", this.ipAddress);
            taskEngine.Properties.SetValue("TE_IsUsbPrinter", false);
            taskEngine.DoTask(TaskType.AddNetworkPrinter);
        }

        private void AddPrinterFinished()
        {
            // Discovery is ended and the cached printers are cleared on both the file engine and
            // the scan engine, even though the add itself went only through the scan engine.
            BusinessEngine.Instance.FileOperations.TaskEngine.DoTask(TaskType.DiscoverPrintersEnd);
            BusinessEngine.Instance.FileOperations.PrinterInterface.Clear();
            BusinessEngine.Instance.ScanOperations.TaskEngine.DoTask(TaskType.DiscoverPrintersEnd);
            BusinessEngine.Instance.ScanOperations.PrinterInterface.Clear();
            // The new printer becomes the selected printer only for the mode the state machine is
            // in: File mode stores it in the file settings, and any other state stores it in the
            // scan settings.
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
            {
                BusinessEngine.Instance.FileOperations.DestinationSettings.PrinterName.Value = this.printerName;
            }
            else
            {
                BusinessEngine.Instance.ScanOperations.DestinationSettings.PrinterName.Value = this.printerName;
            }
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void AddPrinterForm_Load(object sender, EventArgs e)
        {
            this.DropDownMenu.Text = Resources.AddPrinterForm_PrinterListLoading;
        }

        private void AddPrinterForm_Shown(object sender, EventArgs e)
        {
            // The controls are locked and the wheel started before discovery begins, so nothing
            // can be picked or added while the list loads; AddPrintersToList unlocks them again.
            this.ProgressWheel.BringToFront();
            this.EnablePrinterSelection(false);
            XmlCommand command = new XmlCommand("DiscoverPrinters", "Printer", null);
            string xmlCmdString = GenericXmlSerializer.SerializeToString<XmlCommand>(command);
            // The XML call blocks, so it runs on a pool thread to keep the UI responsive.
            Task<string> task = Task.Factory.StartNew<string>(() => BusinessEngine.Instance.FileOperations.TaskEngine.XmlTask(xmlCmdString));
            // The continuation runs off the UI thread, so BeginInvoke is needed to marshal back. A
            // faulted task is not filtered out here; AddPrintersToList handles it.
            task.ContinueWith(x => this.BeginInvoke((Action) (() => this.AddPrintersToList(x))));
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled at once so that a second click can't start another add
                // while this one is running.
                this.addButton.Enabled = false;
                int selectedIndex = this.DropDownMenu.SelectedIndex;
                if (this.manualIpAddress)
                {
                    string ipAddressArg = $"{this.numericUpDown1.Text}.{this.numericUpDown2.Text}.{this.numericUpDown3.Text}.{this.numericUpDown4.Text}";
                    List<Parameter> parameters = new List<Parameter> { new Parameter { Name = "IpAddress", Type = "string", Value = ipAddressArg } };
                    XmlCommand command = new XmlCommand("GetNameFromIpAddress", "Printer", parameters);
                    string str2 = GenericXmlSerializer.SerializeToString<XmlCommand>(command);
                    // Unlike discovery, this lookup runs synchronously on the UI thread. The reply
                    // is read as a printer list and the first entry's name is taken, so an empty
                    // list throws and lands in the catch below.
                    string xml = BusinessEngine.Instance.FileOperations.TaskEngine.XmlTask(str2);
                    ListOfNetworkPrinters printers = GenericXmlSerializer.DeserializeString<ListOfNetworkPrinters>(xml);
                    this.ipAddress = ipAddressArg;
                    this.printerName = printers.Printers[0].Name;
                }
                else
                {
                    // Returns without adding when nothing is selected or when the index is not
                    // below the number of discovered printers.
                    if ((selectedIndex < 0) || (selectedIndex >= this.networkPrinters.Printers.Count))
                    {
                        return;
                    }
                    this.printerName = this.DropDownMenu.SelectedString;
                    // The address is looked up by name among the discovered printers; if none
                    // matches, Find returns null and the member access throws into the catch
                    // below.
                    this.ipAddress = this.networkPrinters.Printers.Find(x => x.Name == this.printerName).IpAddress;
                }
                // The add runs on a pool thread. The continuation marshals back with BeginInvoke;
                // on a fault it logs, shows an error and unlocks the controls, and otherwise it
                // calls AddPrinterFinished.
                Task task = Task.Factory.StartNew(new Action(this.AddPrinter));
                task.ContinueWith(x => this.BeginInvoke((Action) (() =>
                {
                    if (x.IsFaulted)
                    {
                        CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, x.Exception.GetBaseException().Message);
                        IxroRo.MessageBox.Show(this, Resources.AddPrinterForm_AddingPrinterError_Message, Resources.AddPrinterForm_AddingPrinterError_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.EnablePrinterSelection(true);
                        return;
                    }
                    this.AddPrinterFinished();
                })));
            }
            catch (Exception exception)
            {
                // This catches only failures that happen synchronously in this handler, such as
                // the IP lookup, the parsing or the name lookup; faults of the background add are
                // handled in the continuation instead.
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, exception.Message);
                IxroRo.MessageBox.Show(this, Resources.AddPrinterForm_AddingPrinterError_Message, Resources.AddPrinterForm_AddingPrinterError_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void AddPrintersToList(Task<string> x)
        {
            // When discovery fails, the menu holds only the enter-IP item, so the user can still
            // add a printer by address.
            if (x.IsFaulted)
            {
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, x.Exception.GetBaseException().Message);
                this.DropDownMenu.MenuItemsClear();
                this.DropDownMenu.MenuItemsAdd(Resources.AddPrinterForm_MenuItem_EnterIpAddress, true, MenuItemStyle.ClearAfterSelect, null);
                this.EnablePrinterSelection(true);
                return;
            }
            string xml = x.Result;
            this.networkPrinters = GenericXmlSerializer.DeserializeString<ListOfNetworkPrinters>(xml);
            this.DropDownMenu.MenuItemsClear();
            foreach (NetworkPrinter printer in this.networkPrinters.Printers)
            {
                // Only printers for which a predefined preset is found are offered, so the menu
                // can list fewer printers than networkPrinters holds.
                string str2 = BusinessEngine.Instance.FileOperations.PrinterInterface.FindBestPredefinedPreset(printer.ToString());
                if (!string.IsNullOrEmpty(str2))
                {
                    this.DropDownMenu.MenuItemsAdd(printer.ToString(), true, MenuItemStyle.ClearAfterSelect, null);
                }
            }
            // The enter-IP item is always appended last, after the discovered printers.
            this.DropDownMenu.MenuItemsAdd(Resources.AddPrinterForm_MenuItem_EnterIpAddress, true, MenuItemStyle.ClearAfterSelect, null);
            this.EnablePrinterSelection(true);
            this.DropDownMenu.Text = Resources.AddPrinterForm_PrinterListLoaded;
            this.DropDownMenu.ShowItNow();
        }

        /// <summary>
        /// Every menu pick runs EnablePrinterSelection again, which refreshes manual mode from the
        /// new selection.
        /// </summary>
        private void dropDownTextBoxMenu1_MenuItemSelectedEvent(object sender, MenuItemSelectedEventArgs e)
        {
            this.EnablePrinterSelection(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Switches the form between busy and ready. The wheel runs only while the form is
        /// disabled, while label1 and the IP spin boxes follow the enter-IP selection whatever the
        /// enabled flag is.
        /// </summary>
        private void EnablePrinterSelection(bool enabled)
        {
            if (enabled)
            {
                this.ProgressWheel.Stop();
            }
            else
            {
                this.ProgressWheel.Start();
            }
            this.DropDownMenu.Enabled = enabled;
            this.addButton.Enabled = enabled;
            this.cancelButton.Enabled = enabled;
            // Manual mode is detected by comparing the shown item text with the resource string,
            // so the two must stay identical.
            this.manualIpAddress = this.DropDownMenu.SelectedString == Resources.AddPrinterForm_MenuItem_EnterIpAddress;
            this.label1.Enabled = this.manualIpAddress;
            this.numericUpDown1.Enabled = this.manualIpAddress;
            this.numericUpDown2.Enabled = this.manualIpAddress;
            this.numericUpDown3.Enabled = this.manualIpAddress;
            this.numericUpDown4.Enabled = this.manualIpAddress;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPrinterForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.ProgressWheel = new ProgressWheel();
            this.numericUpDown1 = new IxroRo.NumericUpDown();
            this.numericUpDown2 = new IxroRo.NumericUpDown();
            this.numericUpDown3 = new IxroRo.NumericUpDown();
            this.numericUpDown4 = new IxroRo.NumericUpDown();
            this.DropDownMenu = new IxroRo.ComboBox();
            this.numericUpDown1.BeginInit();
            this.numericUpDown2.BeginInit();
            this.numericUpDown3.BeginInit();
            this.numericUpDown4.BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new EventHandler(this.addButton_Click);
            this.ProgressWheel.BackColor = Color.Transparent;
            resources.ApplyResources(this.ProgressWheel, "ProgressWheel");
            this.ProgressWheel.Name = "ProgressWheel";
            this.ProgressWheel.Transparent = true;
            this.numericUpDown1.AutoValidation = true;
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.ValidationDelay = 0x5dc;
            this.numericUpDown1.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.numericUpDown2.AutoValidation = true;
            resources.ApplyResources(this.numericUpDown2, "numericUpDown2");
            this.numericUpDown2.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.ValidationDelay = 0x5dc;
            this.numericUpDown2.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.numericUpDown3.AutoValidation = true;
            resources.ApplyResources(this.numericUpDown3, "numericUpDown3");
            this.numericUpDown3.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown3.Name = "numericUpDown3";
            this.numericUpDown3.ValidationDelay = 0x5dc;
            this.numericUpDown3.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.numericUpDown4.AutoValidation = true;
            resources.ApplyResources(this.numericUpDown4, "numericUpDown4");
            this.numericUpDown4.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown4.Name = "numericUpDown4";
            this.numericUpDown4.ValidationDelay = 0x5dc;
            this.numericUpDown4.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.DropDownMenu.DropDownEnable = true;
            this.DropDownMenu.ForeColorDisabled = Color.Black;
            resources.ApplyResources(this.DropDownMenu, "DropDownMenu");
            this.DropDownMenu.Name = "DropDownMenu";
            this.DropDownMenu.TextAlign = ContentAlignment.MiddleCenter;
            this.DropDownMenu.MenuItemSelectedEvent += new EventHandler<MenuItemSelectedEventArgs>(this.dropDownTextBoxMenu1_MenuItemSelectedEvent);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ControlBox = false;
            this.Controls.Add(this.DropDownMenu);
            this.Controls.Add(this.numericUpDown4);
            this.Controls.Add(this.numericUpDown3);
            this.Controls.Add(this.numericUpDown2);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ProgressWheel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddPrinterForm";
            this.ShowIcon = false;
            this.Load += new EventHandler(this.AddPrinterForm_Load);
            this.Shown += new EventHandler(this.AddPrinterForm_Shown);
            this.numericUpDown1.EndInit();
            this.numericUpDown2.EndInit();
            this.numericUpDown3.EndInit();
            this.numericUpDown4.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void printersComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.EnablePrinterSelection(true);
        }

        private void PrintersComboBox_Click(object sender, EventArgs e)
        {
            this.DropDownMenu.Text = string.Empty;
        }

        /// <summary>
        /// Moves the caret to the end and shows a numeric on-screen keyboard at the box; a sender
        /// that is not a TextBox is ignored.
        /// </summary>
        private void TextBox_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.TextBox textBox = sender as System.Windows.Forms.TextBox;
            if (textBox != null)
            {
                textBox.SelectionStart = textBox.Text.Length;
                KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, sender as Control, NumericButtons.None);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="System.Char.IsNumber(System.Char)", Justification="Special implementation for digits.")]
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallows every key that is neither a digit according to char.IsNumber nor a control
            // character such as Backspace; for example '7' passes, while 'a' and '.' are dropped.
            if (!(char.IsNumber(e.KeyChar) || char.IsControl(e.KeyChar)))
            {
                e.Handled = true;
            }
        }
    }
}
