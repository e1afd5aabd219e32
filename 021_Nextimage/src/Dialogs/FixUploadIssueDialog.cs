/*
 * Asks the user how to resolve a failed upload to a cloud destination. The constructor puts the
 * destination's display name into the read-only description. OK and Cancel set DialogResult and
 * close the form, and the caller reads Solution afterwards to learn which radio button was
 * checked.
 */
using System;
using System.Windows.Forms;
using BelmetorCloud = TELSALIA.Logic.IO.Cloud.BelmetorCloud;


namespace Nextimage.Dialogs
{
	public partial class FixUploadIssueDialog : Form
	{
		public enum SolutionType
		{
			AuthenticateAndRetryJob,
			RetryJob,
			DeleteJob,
		}

		public FixUploadIssueDialog(BelmetorCloud.OneDestinationType destination)
		{
			InitializeComponent();
			this.textBoxDescription.Text = string.Format(global::Nextimage.Properties.Resources.FixUploadIssueDialog_Description, GetDestinationText(destination));

		}

		/// <summary>
		/// Checks the buttons in a fixed order: retry, then authenticate-and-retry, then delete. If
		/// none is checked it logs an error and falls back to RetryJob. The designer checks
		/// radioButtonRetry, so retry is also the starting choice.
		/// </summary>
		public SolutionType Solution
		{
			get
			{
				if (this.radioButtonRetry.Checked)
				{
					return SolutionType.RetryJob;
				}
				else if (this.radioButtonAuthenticateAndRetry.Checked)
				{
					return SolutionType.AuthenticateAndRetryJob;
				}
				else if (this.radioButtonDelete.Checked)
				{
					return SolutionType.DeleteJob;
				}
				else
				{
					CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, "No radio button selected.");
					return SolutionType.RetryJob;
				}
			}
		}



		/// <summary>
		/// Turns the destination into the name shown in the description text. Any value not listed
		/// here yields a placeholder string.
		/// </summary>
		private string GetDestinationText(BelmetorCloud.OneDestinationType destination)
		{
			switch (destination)
			{
				case BelmetorCloud.OneDestinationType.AutodeskPlm360:
					return "Autodesk PLM 360";
				case BelmetorCloud.OneDestinationType.Box:
					return "Box";
				case BelmetorCloud.OneDestinationType.Dropbox:
					return "Dropbox";
				case BelmetorCloud.OneDestinationType.GoogleDrive:
					return "Google Drive";
				case BelmetorCloud.OneDestinationType.MicrosoftOneDrive:
					return "Microsoft OneDrive";
				default:
					return "???";
			}
		}



		/// <summary>
		/// The designer gives buttonOK no DialogResult, so it is set here before closing.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Replaces the designer's dark back color of both buttons once the form loads.
		/// </summary>
		private void FixUploadIssueDialog_Load(object sender, EventArgs e)
		{
			this.buttonCancel.BackColor = System.Drawing.Color.DimGray;
			this.buttonOK.BackColor = System.Drawing.Color.DimGray;

		}
	}
}
