/*
 * Fills an about dialog with product, version, build, edition and registration text at run time.
 * The constructor builds the controls and keeps the registration object. OnLoad then writes the
 * fixed multi-line text of patentText. The Shown handler, wired in InitializeComponent, sets the
 * caption and the remaining labels from module and product information.
 */
using System;
using System.Windows.Forms;

using IxnoRel.Features;
using Nextimage.ExtensionMethods;
using VelnoTia;

namespace Nextimage
{
	partial class AboutBox : Form
	{
		#region Constructors

		/// <summary>
		/// InitializeComponent must run first so the labels exist before OnLoad and the Shown
		/// handler write to them.
		/// </summary>
		public AboutBox(UserRegistration userRegistration)
		{
			InitializeComponent();
			// Kept only for the Shown handler, which reads RegisteredUserLabelText from it.
			this.userRegistration = userRegistration;
		}

		#endregion

		#region Methods

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Set patent nbr text here due to Form-locale problem
			patentText.Text =
				"Patent no.: " + Environment.NewLine +
				"US 5117295, US 5377020, US 5502578, US 5642207, US 5640465, US 5926570," + Environment.NewLine +
				"USRE 37282, US 5988504, US 6034795, US 6262816, US 6295383, JP 2003219126," + Environment.NewLine +
				"US 7190379, US 8659804, CN 200880132117.8, JP 5722784, US 8686336," + Environment.NewLine +
				"CN 200980104048.4, JP 5572557, US 8675264, 2399382, JP 5215479," + Environment.NewLine +
				"CN 200980157082.11, EPJP 5747083, EP 2622836, EP 2622838, US 9118785.";
		}

		/// <summary>
		/// Runs after OnLoad, so these texts replace whatever ApplyResources put on the labels. The
		/// caption is the About resource, a space, then the product name. The first label reads
		/// product, version, the build resource and the install build, separated by spaces.
		/// </summary>
		private void AboutBox_Shown(object sender, EventArgs e)
		{
			// Set window label (about NEXTimage, about WideSystem)
			this.Text = string.Format("{0} {1}", global::Nextimage.Properties.Resources.About, VelnoTiaModule.Nextimage.Product);

			// Configure ordinary labels
			this.labelProductName.Text = VelnoTiaModule.Nextimage.Product + " " + string.Format("{0} {1} {2}", VelnoTiaModule.Nextimage.Version, global::Nextimage.Properties.Resources.AboutBoxBuild, VelnoTiaModule.Nextimage.InstallBuild);
			this.labelEdition.Text = ProductInformation.Edition.GetName();
			this.labelRegistredTo.Text = this.userRegistration.RegisteredUserLabelText;
		}

		#endregion

		#region Fields

		private readonly UserRegistration userRegistration;

		#endregion
	}
}
