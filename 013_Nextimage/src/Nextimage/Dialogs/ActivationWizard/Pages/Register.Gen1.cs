using System;
using System.Text;
using System.Windows.Forms;
using NEXTImage.Helpers;
using IxroRo;

namespace NEXTImage.Dialogs.ActivationWizard.Pages
{
    ///////////////////////////////////////////////////////////////////////////
    // Class Register
    ///////////////////////////////////////////////////////////////////////////
    public partial class Register : UserControl
    {
        /////////////////////////////////////////////////////////////////////
        #region Fields and Defines

        // Delegates to next wizard step processing.
        public delegate void NextStepHandler(Boolean Success);
        public event NextStepHandler evNextStep;

        // Token for concatenating the string.
        private const Char TOKEN = '\t';

        // Callbacks into Full Authorization code.
        private PInvoke.SAWCallbacks callbacks;
        #endregion Fields
        /////////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////////
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public Register()
        {
            InitializeComponent();
            // The country list is filled once, when the page is constructed.
            UpdateContries();
        }
        
        #endregion Constructors
        /////////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////////
        #region Methods
        
        /// <summary>
        /// Entry point to set required information.
        /// </summary>
        /// <param name="serial">The wizard serial.</param>
        public void SetInfo(String serial)
        {
            textBoxIntro.Text = textBoxIntro.Text.Replace(@"{0}", serial);
        }

        /// <summary>
        /// Fills the country list.
        /// </summary>
        private void UpdateContries()
        {
            dropDownCountry.MenuItemsClear();
            dropDownCountry.MenuItemsAddRange(Countries.GetCountries());
        }

        /// <summary>
        /// Entry point to submit the registration.
        /// </summary>
        /// <returns>True if the registration call returned an error code, else false.</returns>
        public Boolean Submit()
        {
            // The record holds 13 fields, each followed by a tab, including the last. Fields are
            // found by position, so the order must not change, and a tab inside any entered text
            // would shift every later field.
            StringBuilder RegisterInfo = new StringBuilder(2048);
            // The added space means no field is ever empty, even when the box is blank.
            RegisterInfo.Append(textBoxCompany.Text + " "); RegisterInfo.Append(TOKEN); // Company Name
            RegisterInfo.Append(textBoxFirst.Text + " "); RegisterInfo.Append(TOKEN); // User's First Name
            RegisterInfo.Append(textBoxLast.Text + " "); RegisterInfo.Append(TOKEN); // User's Last Name
            RegisterInfo.Append(textBoxEmail.Text + " "); RegisterInfo.Append(TOKEN); // E-mail Address
            // When no country is selected, a single space keeps the field's position.
            RegisterInfo.Append((dropDownCountry.SelectedIndex != -1) ? dropDownCountry.Text : " "); RegisterInfo.Append(TOKEN); // Country Where Serial Number Will Be Activated
            // Fields from phone through postal code are not collected here; each is sent as a
            // single space.
            RegisterInfo.Append(" "); RegisterInfo.Append(TOKEN); // User's Phone
            RegisterInfo.Append(" "); RegisterInfo.Append(TOKEN); // Salesperson's Last Name
            RegisterInfo.Append(" "); RegisterInfo.Append(TOKEN); // Salesperson's First Name
            RegisterInfo.Append(" "); RegisterInfo.Append(TOKEN); // Salesperson Company
            RegisterInfo.Append(" "); RegisterInfo.Append(TOKEN); // City Where Software Will Be Used
            RegisterInfo.Append(" "); RegisterInfo.Append(TOKEN); // State Where Software Will Be Used
            RegisterInfo.Append(" "); RegisterInfo.Append(TOKEN); // Zip or PostalCode
            // The checkbox starts checked, so the flag is "1" unless the user clears it.
            RegisterInfo.Append((checkBoxMail.Checked == true) ? "1" : "0"); RegisterInfo.Append(TOKEN);	// Email Optin: "1" if the user wants to receive email updates, "0" if not.

            // Define the callbacks.
            callbacks = new PInvoke.SAWCallbacks();
            // This is the only callback this page sets.
            callbacks.nextStepEventHandler = OnNextStep;

            // The sense is the opposite of RunActivation: true means the call did not return
            // ERROR_SUCCESS.
            return (PInvoke.ManagedWorkThread2(RegisterInfo, callbacks.nextStepEventHandler) != PInvoke.ERROR_SUCCESS);
        }

        protected void OnNextStep(Int32 next, Int32 current)
        {
            if (InvokeRequired == true)
            {
                BeginInvoke(new Action(() => OnNextStep(next, current)));
                return;
            }
            NextStepHandler nextStep = evNextStep;
            if (nextStep != null)
            {
                // Always reports success, whatever step the native code names.
                nextStep(true);
            }
        }
        #endregion Methods
        /////////////////////////////////////////////////////////////////////
    }
}
