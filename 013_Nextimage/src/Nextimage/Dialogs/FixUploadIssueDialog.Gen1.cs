/*
 * Modal dialog that tells the user an upload to a cloud destination ran into a problem and lets
 * them pick one of three remedies by radio button. The constructor fills the read-only description
 * from a resource format string and the destination's display name. OK and Cancel set DialogResult
 * and close the form, and the caller then reads Solution to learn which remedy was picked. Retry
 * starts checked, so Solution has a value even if the user changes nothing.
 */
namespace NEXTImage.Dialogs
{
    using CtxLog;
    using Galretia.Cloud.One;
    using IxroRo;
    using NEXTImage.Properties;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class FixUploadIssueDialog : Form
    {
        private IContainer components;
        private TableLayoutPanelSimple tableLayoutPanelSimple1;
        private RadioButtonSimple radioButtonAuthenticateAndRetry;
        private RadioButtonSimple radioButtonDelete;
        private RadioButtonSimple radioButtonRetry;
        private ButtonSimple buttonOK;
        private ButtonSimple buttonCancel;
        private TextBoxSimple textBoxDescription;

        public FixUploadIssueDialog(OneDestinationType destination)
        {
            this.InitializeComponent();
            // GetDestinationText supplies the only format argument, so a placeholder beyond {0} in
            // the resource string would make string.Format throw FormatException.
            this.textBoxDescription.Text = string.Format(Resources.FixUploadIssueDialog_Description, this.GetDestinationText(destination));
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // buttonOK gets no DialogResult of its own in InitializeComponent, so this handler is
            // what makes the dialog report OK.
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private string GetDestinationText(OneDestinationType destination)
        {
            switch (destination)
            {
                case OneDestinationType.Autodesk360:
                    return "Autodesk PLM 360";

                case OneDestinationType.Box:
                    return "Box";

                case OneDestinationType.Dropbox:
                    return "Dropbox";

                case OneDestinationType.GoogleDrive:
                    return "Google Drive";

                case OneDestinationType.OneDrive:
                    return "Microsoft OneDrive";
            }
            // A destination value with no case above falls through to this placeholder text
            // instead of throwing.
            return "???";
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(FixUploadIssueDialog));
            this.tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
            this.radioButtonRetry = new RadioButtonSimple();
            this.radioButtonDelete = new RadioButtonSimple();
            this.buttonOK = new ButtonSimple();
            this.buttonCancel = new ButtonSimple();
            this.radioButtonAuthenticateAndRetry = new RadioButtonSimple();
            this.textBoxDescription = new TextBoxSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.radioButtonRetry, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.radioButtonDelete, 0, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonOK, 0, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonCancel, 1, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.radioButtonAuthenticateAndRetry, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxDescription, 0, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            manager.ApplyResources(this.radioButtonRetry, "radioButtonRetry");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.radioButtonRetry, 2);
            this.radioButtonRetry.Checked = true;
            this.radioButtonRetry.Name = "radioButtonRetry";
            this.radioButtonRetry.TabStop = true;
            this.radioButtonRetry.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.radioButtonDelete, "radioButtonDelete");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.radioButtonDelete, 2);
            this.radioButtonDelete.Name = "radioButtonDelete";
            this.radioButtonDelete.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Header = false;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            manager.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Header = false;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            manager.ApplyResources(this.radioButtonAuthenticateAndRetry, "radioButtonAuthenticateAndRetry");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.radioButtonAuthenticateAndRetry, 2);
            this.radioButtonAuthenticateAndRetry.Name = "radioButtonAuthenticateAndRetry";
            this.radioButtonAuthenticateAndRetry.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.BorderStyle = BorderStyle.None;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.textBoxDescription, 2);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            manager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            base.Controls.Add(this.tableLayoutPanelSimple1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            base.Name = "FixUploadIssueDialog";
            this.ShowIcon = false;
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            base.ResumeLayout(false);
        }

        public SolutionType Solution
        {
            get
            {
                // The buttons are tested in this order, and the first checked one decides the
                // result.
                if (this.radioButtonRetry.Checked)
                {
                    return SolutionType.RetryJob;
                }
                if (this.radioButtonAuthenticateAndRetry.Checked)
                {
                    return SolutionType.AuthenticateAndRetryJob;
                }
                if (this.radioButtonDelete.Checked)
                {
                    return SolutionType.DeleteJob;
                }
                // Reached only when no button is checked; after logging a warning it falls back to
                // RetryJob, which matches the button checked by default.
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, "No radio button selected.");
                return SolutionType.RetryJob;
            }
        }

        /// <summary>
        /// The values are explicit, so each name keeps its number whatever the declaration order:
        /// RetryJob is 1 even though it is declared last.
        /// </summary>
        public enum SolutionType
        {
            AuthenticateAndRetryJob = 0,
            DeleteJob = 2,
            RetryJob = 1
        }
    }
}
