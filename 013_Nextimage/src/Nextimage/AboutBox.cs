/*
 * Fills an about dialog with product details. The constructor stores the registration object,
 * OnLoad writes the fixed patent list, and the Shown handler, which InitializeComponent wires,
 * writes the window title, version and build, edition and registered user into labels.
 */
using System;
using System.Windows.Forms;
using VelnoTia;
using IxnoRel.Features;
using Nextimage.Properties;

namespace Nextimage
{
    internal partial class AboutBox : Form
    {
        private readonly UserRegistration userRegistration;

        public AboutBox(UserRegistration userRegistration)
        {
            InitializeComponent();
            this.userRegistration = userRegistration;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs after base.OnLoad and before the first display. Lines are joined with
            // Environment.NewLine, so the label breaks exactly at these points.
            patentText.Text =
                "Patent no.: " + Environment.NewLine +
                "US 5117295, US 5377020, US 5502578, US 5642207, US 5640465, US 5926570," + Environment.NewLine +
                "USRE 37282, US 5988504, US 6034795, US 6262816, US 6295383, JP 2003219126," + Environment.NewLine +
                "US 7190379, US 8659804, CN 200880132117.8, JP 5722784, US 8686336," + Environment.NewLine +
                "CN 200980104048.4, JP 5572557, US 8675264, 2399382, JP 5215479," + Environment.NewLine +
                "CN 200980157082.11, EPJP 5747083, EP 2622836, EP 2622838, US 9118785.";
        }

        private void AboutBox_Shown(object sender, EventArgs e)
        {
            Text = String.Format("{0} {1}", Resources.About, VelnoTiaModule.NextImage.Product);
            labelProductName.Text = VelnoTiaModule.NextImage.Product + " " + String.Format("{0} {1} {2}", VelnoTiaModule.NextImage.Version, Resources.AboutBoxBuild, VelnoTiaModule.NextImage.InstallBuild);
            labelEdition.Text = ProductInformation.Edition.GetName();
            // userRegistration is only dereferenced here, so a null passed to the constructor
            // fails when the dialog is shown, not when it is built.
            labelRegistredTo.Text = userRegistration.RegisteredUserLabelText;
        }
    }
}
