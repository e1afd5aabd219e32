/*
 * Fills a fixed-size About dialog with product, image, build and scanner details each time its
 * Shown event fires. The title comes from a resource string plus the product name. The system and
 * recovery image texts come from two current-user registry values, and build numbers and scanner
 * details are appended after them. On the embedded edition with a service key, a second button
 * opens a nested dialog and passes that dialog's result out as this form's result.
 * InitializeComponent builds the layout and wires both handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using Nextimage.Dialogs;
using Nextimage.Properties;
using VelnoTia;
using TELSALIA.Logic.OS;
using Microsoft.Win32;

namespace Nextimage
{
    internal class AboutBoxEmbedded : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelSystemImage;
        private System.Windows.Forms.Label labelRecoveryImage;
        private System.Windows.Forms.Label labelScannerModel;
        private IxroRo.GalretiaGroupBox groupBox1;
        private System.Windows.Forms.Button button1;
        private IxroRo.LabelSimple labelSimple1;
        private System.Windows.Forms.Button buttonSecret;
        private System.Windows.Forms.Label ScannerModel;
        private System.Windows.Forms.Label RecoveryImage;
        private System.Windows.Forms.Label SystemImage;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private Galretia.SetupPanel.LogoControl logoControl;

        public AboutBoxEmbedded()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registry values replace the designer text only when the key and each value exist;
        /// otherwise the resource text stays.
        /// </summary>
        private void AboutBoxEmbedded_Shown(object sender, EventArgs e)
        {
            Text = string.Format("{0} {1}", Resources.About, VelnoTiaModule.Nextimage.Product);

            RegistryKey currUser = Registry.CurrentUser;
            RegistryKey subKey = currUser.OpenSubKey("Software\\Belmetor\\TIShell");
            if (subKey != null)
            {
                if (subKey.GetValue("SystemSW") != null)
                {
                    SystemImage.Text = subKey.GetValue("SystemSW").ToString();
                }
                if (subKey.GetValue("RecoverySW") != null)
                {
                    RecoveryImage.Text = subKey.GetValue("RecoverySW").ToString();
                }
            }

            // The build suffix is appended whether or not the registry value was found, giving for
            // example "X (b12, b34)" from builds 12 and 34.
            SystemImage.Text += " (b" + VelnoTiaModule.Nextimage.InstallBuild + ", b" + VelnoTiaModule.WideSystem.InstallBuild + ")";

            ScannerModel.Text = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.ScannerName + " (b" + BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.FirmwareRevision + ")";
            if (BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.SoftwareOption != IxnoRel.TaskEngine.SoftwareOptionType.Default)
            {
                ScannerModel.Text += "(" + BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.SoftwareOptionText + ")";
            }

            // The button is enabled and shown only when both checks pass; otherwise it keeps its
            // designer state.
            if (SystemOptions.IsEmbeddedEdition)
            {
                if (SystemOptions.HasServiceKey())
                {
                    buttonSecret.Visible = true;
                    buttonSecret.Enabled = true;
                }
            }
        }

        private void buttonSecret_Click(object sender, EventArgs e)
        {
            using (SecretDialog box = new SecretDialog())
            {
                IxroRo.ControlHelper.ScaleFont(box, null);
                // The nested dialog's result becomes this form's DialogResult, so the caller's
                // ShowDialog returns it once Close runs.
                DialogResult = box.ShowDialog();
            }
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table puts captions in column 0 and values in column 1 on rows 0 to 2. The accept
        /// button returns Cancel, so Enter also closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBoxEmbedded));
            this.labelSystemImage = new System.Windows.Forms.Label();
            this.labelRecoveryImage = new System.Windows.Forms.Label();
            this.labelScannerModel = new System.Windows.Forms.Label();
            this.groupBox1 = new IxroRo.GalretiaGroupBox();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.SystemImage = new System.Windows.Forms.Label();
            this.RecoveryImage = new System.Windows.Forms.Label();
            this.ScannerModel = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonSecret = new System.Windows.Forms.Button();
            this.labelSimple1 = new IxroRo.LabelSimple();
            this.logoControl = new Galretia.SetupPanel.LogoControl();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.labelSystemImage, "labelSystemImage");
            this.labelSystemImage.Name = "labelSystemImage";

            resources.ApplyResources(this.labelRecoveryImage, "labelRecoveryImage");
            this.labelRecoveryImage.Name = "labelRecoveryImage";
            this.labelRecoveryImage.UseMnemonic = false;

            resources.ApplyResources(this.labelScannerModel, "labelScannerModel");
            this.labelScannerModel.Name = "labelScannerModel";

            this.groupBox1.BorderColor = System.Drawing.Color.White;
            this.groupBox1.Controls.Add(this.tableLayoutPanelSimple1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;

            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.SystemImage, 1, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelScannerModel, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.RecoveryImage, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSystemImage, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelRecoveryImage, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.ScannerModel, 1, 2);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";

            resources.ApplyResources(this.SystemImage, "SystemImage");
            this.SystemImage.Name = "SystemImage";

            resources.ApplyResources(this.RecoveryImage, "RecoveryImage");
            this.RecoveryImage.Name = "RecoveryImage";

            resources.ApplyResources(this.ScannerModel, "ScannerModel");
            this.ScannerModel.Name = "ScannerModel";

            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = System.Drawing.Color.DimGray;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;

            resources.ApplyResources(this.buttonSecret, "buttonSecret");
            this.buttonSecret.BackColor = System.Drawing.Color.DimGray;
            this.buttonSecret.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonSecret.FlatAppearance.BorderSize = 0;
            this.buttonSecret.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonSecret.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonSecret.Name = "buttonSecret";
            this.buttonSecret.UseVisualStyleBackColor = false;
            this.buttonSecret.Click += new System.EventHandler(this.buttonSecret_Click);

            resources.ApplyResources(this.labelSimple1, "labelSimple1");
            this.labelSimple1.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.labelSimple1.Name = "labelSimple1";

            this.logoControl.BackColor = System.Drawing.Color.White;
            this.logoControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.logoControl.Image = Nextimage.Properties.Resources.Logo;
            resources.ApplyResources(this.logoControl, "logoControl");
            this.logoControl.Name = "logoControl";

            this.AcceptButton = this.button1;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.logoControl);
            this.Controls.Add(this.buttonSecret);
            this.Controls.Add(this.labelSimple1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBoxEmbedded";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.AboutBoxEmbedded_Shown);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
