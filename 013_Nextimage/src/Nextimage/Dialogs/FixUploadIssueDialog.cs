/*
 * Asks the user how to resolve a failed upload to a cloud destination: retry, authenticate and
 * retry, or delete the job. The description names the destination, and after the dialog closes
 * with OK the caller reads the choice from Solution. Retry starts checked.
 */
using System;
using System.Windows.Forms;
using IxnoRel.Settings;
using IxnoRel.Primitives;
using IxnoRel.StateMachine;
using Galretia.Cloud.One;

namespace Nextimage.Dialogs
{
	public class FixUploadIssueDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
		private IxroRo.RadioButtonSimple radioButtonAuthenticateAndRetry;
		private IxroRo.RadioButtonSimple radioButtonDelete;
		private IxroRo.ButtonSimple buttonOK;
		private IxroRo.ButtonSimple buttonCancel;
		private IxroRo.TextBoxSimple textBoxDescription;
		private IxroRo.RadioButtonSimple radioButtonRetry;

		public FixUploadIssueDialog(OneDestinationType destination)
		{
			InitializeComponent();

			this.textBoxDescription.Text = string.Format(Nextimage.Properties.Resources.FixUploadIssueDialog_Description, GetDestinationText(destination));
		}

		public enum SolutionType { AuthenticateAndRetryJob, RetryJob, DeleteJob };
		/// <summary>
		/// Checks the radio buttons in a fixed order and returns the first that is checked; if none
		/// is checked, it logs an error and falls back to RetryJob, which matches the default
		/// selection.
		/// </summary>
		public SolutionType Solution
		{
			get
			{
				if (radioButtonRetry.Checked)
				{
					return SolutionType.RetryJob;
				}
				else if (radioButtonAuthenticateAndRetry.Checked)
				{
					return SolutionType.AuthenticateAndRetryJob;
				}
				else if (radioButtonDelete.Checked)
				{
					return SolutionType.DeleteJob;
				}
				else
				{
					CtxLog.Log.WriteLine(CtxLog.Log.Level.Errors, "No radio button selected.");
					return SolutionType.RetryJob;
				}
			}
		}

		/// <summary>
		/// Any destination not listed here is shown as "???" in the description rather than
		/// throwing.
		/// </summary>
		private string GetDestinationText(OneDestinationType destination)
		{
			switch (destination)
			{
				case OneDestinationType.AutodeskFusion360:
					return "Autodesk PLM 360";
				case OneDestinationType.Box:
					return "Box";
				case OneDestinationType.Dropbox:
					return "Dropbox";
				case OneDestinationType.GoogleDrive:
					return "Google Drive";
				case OneDestinationType.OneDrive:
					return "Microsoft OneDrive";
				default:
					return "???";
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// The Cancel button also carries DialogResult.Cancel from the designer, so the result is
		/// Cancel whether set here or by the button itself.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixUploadIssueDialog));
			this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
			this.radioButtonRetry = new IxroRo.RadioButtonSimple();
			this.radioButtonDelete = new IxroRo.RadioButtonSimple();
			this.buttonOK = new IxroRo.ButtonSimple();
			this.buttonCancel = new IxroRo.ButtonSimple();
			this.radioButtonAuthenticateAndRetry = new IxroRo.RadioButtonSimple();
			this.textBoxDescription = new IxroRo.TextBoxSimple();
			this.tableLayoutPanelSimple1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelSimple1
			// 
			resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
			this.tableLayoutPanelSimple1.Controls.Add(this.radioButtonRetry, 0, 1);
			this.tableLayoutPanelSimple1.Controls.Add(this.radioButtonDelete, 0, 3);
			this.tableLayoutPanelSimple1.Controls.Add(this.buttonOK, 0, 4);
			this.tableLayoutPanelSimple1.Controls.Add(this.buttonCancel, 1, 4);
			this.tableLayoutPanelSimple1.Controls.Add(this.radioButtonAuthenticateAndRetry, 0, 2);
			this.tableLayoutPanelSimple1.Controls.Add(this.textBoxDescription, 0, 0);
			this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
			// 
			// radioButtonRetry
			// 
			resources.ApplyResources(this.radioButtonRetry, "radioButtonRetry");
			this.radioButtonRetry.Checked = true;
			this.tableLayoutPanelSimple1.SetColumnSpan(this.radioButtonRetry, 2);
			this.radioButtonRetry.Name = "radioButtonRetry";
			this.radioButtonRetry.TabStop = true;
			this.radioButtonRetry.UseVisualStyleBackColor = true;
			// 
			// radioButtonDelete
			// 
			resources.ApplyResources(this.radioButtonDelete, "radioButtonDelete");
			this.tableLayoutPanelSimple1.SetColumnSpan(this.radioButtonDelete, 2);
			this.radioButtonDelete.Name = "radioButtonDelete";
			this.radioButtonDelete.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.BackColor = System.Drawing.Color.DimGray;
			this.buttonOK.FlatAppearance.BorderSize = 0;
			this.buttonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
			this.buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
			this.buttonOK.Header = false;
			this.buttonOK.IgnoreSwipe = true;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = false;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackColor = System.Drawing.Color.DimGray;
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
			// radioButtonAuthenticateAndRetry
			// 
			resources.ApplyResources(this.radioButtonAuthenticateAndRetry, "radioButtonAuthenticateAndRetry");
			this.tableLayoutPanelSimple1.SetColumnSpan(this.radioButtonAuthenticateAndRetry, 2);
			this.radioButtonAuthenticateAndRetry.Name = "radioButtonAuthenticateAndRetry";
			this.radioButtonAuthenticateAndRetry.UseVisualStyleBackColor = true;
			// 
			// textBoxDescription
			// 
			resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
			this.textBoxDescription.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.textBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tableLayoutPanelSimple1.SetColumnSpan(this.textBoxDescription, 2);
			this.textBoxDescription.ForeColor = System.Drawing.Color.White;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ReadOnly = true;
			// 
			// FixUploadIssueDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.ControlBox = false;
			this.Controls.Add(this.tableLayoutPanelSimple1);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FixUploadIssueDialog";
			this.ShowIcon = false;
			this.tableLayoutPanelSimple1.ResumeLayout(false);
			this.tableLayoutPanelSimple1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
