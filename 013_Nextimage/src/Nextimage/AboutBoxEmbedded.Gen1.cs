/*
 * Fills in this about dialog when it is first shown: the title, image versions read from a fixed
 * registry key under the current user, build numbers, and the scanner name, firmware and optional
 * software option. The secret button is turned on only in the embedded edition with a service key
 * present; its click opens a secret dialog whose result becomes this form's result before the form
 * closes.
 */
using VelnoTia;
using IxroRo;
using System.Windows.Forms;
using Microsoft.Win32;
using NEXTImage.Dialogs;
using Galretia.EmbeddedSetup;

namespace NEXTImage
{
	internal partial class AboutBoxEmbedded : Form
	{
		public AboutBoxEmbedded()
		{
			InitializeComponent();
		}

		private void AboutBoxEmbedded_Shown(object sender, System.EventArgs e) {
			Text = string.Format("{0} {1}", Properties.Resources.About, VelnoTiaModule.NextImage.Name);

			// If the key is missing, both image labels keep their resource text; each value is
			// copied only when it exists.
			using (RegistryKey tishell = Registry.CurrentUser.OpenSubKey(@"Software\Belmetor\TIShell")) {
				if (tishell != null) {
					if (tishell.GetValue("SystemSW") != null) {
						SystemImage.Text = tishell.GetValue("SystemSW").ToString();
					}
					if (tishell.GetValue("RecoverySW") != null) {
						RecoveryImage.Text = tishell.GetValue("RecoverySW").ToString();
					}
				}
			}

			// Build suffixes are appended even when the registry gave nothing, e.g. "(b123, b456)"
			// after the resource text.
			SystemImage.Text += " (b" + VelnoTiaModule.NextImage.InstallBuild + ", b" + VelnoTiaModule.WideSystem.InstallBuild + ")";
			ScannerModel.Text = IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.ScannerInterface.ScannerName + " (b" + IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.ScannerInterface.FirmwareRevision + ")";
			if (IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.ScannerInterface.SoftwareOption != IxnoRel.TaskEngine.SoftwareOptionType.None) {
				ScannerModel.Text += "(" + IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.ScannerInterface.SoftwareOptionText + ")";
			}

			// Secret dialog, embedded, serial key present
			if (EmbeddedOptions.IsEmbeddedEdition && ServiceKey.IsKeyPresent()) {
				this.buttonSecret.Visible = true;
				this.buttonSecret.Enabled = true;
			}
		}

		private void buttonSecret_Click(object sender, System.EventArgs e) {
			SecretDialog sd = new SecretDialog();
			ControlHelper.ScaleFont(sd);
			// The secret dialog's result is copied to this form, so the code that showed the about
			// box gets it after Close.
			DialogResult = sd.ShowDialog();
			Close();
		}
	}
}
