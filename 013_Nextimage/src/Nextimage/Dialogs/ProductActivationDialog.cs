/*
 * Lets the user enter a product key to activate or upgrade the edition, shows the registered name
 * and email, and can rerun the user registration. Run or ShowEmbedded builds the form, and
 * Initialize saves touch mode and font scale. The Shown handler fills the texts from the current
 * edition, and the register button goes through buttonOK_Click into Key_Validation. On closing,
 * the saved values are written back to AppMode, and the FormClosing handler ends the application
 * when ProductInformation reports no edition.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Features;
using IxnoRel.StateMachine;
using Nextimage.Properties;
using MessageBox = IxroRo.MessageBox;

namespace Nextimage.Dialogs
{
    public partial class ProductActivationDialog : Form
    {
        /// <summary>
        /// Touch mode and font scale at open; OnClosing writes them back, which undoes any change
        /// made by TouchModeButton_Click.
        /// </summary>
        private bool savedTouchMode;
        private float savedCurrentFontScaleFactor = 1.0f;
        private ProductInformation.EditionEnum savedVersion;
        /// <summary>
        /// Supplies the name and email shown, and receives the product key and scanner serial
        /// uploads.
        /// </summary>
        private readonly UserRegistration userRegistration;

        #region Constructor/Destructor
        /// <summary>
        /// Private, so instances come only from Run or ShowEmbedded; userRegistration is assigned
        /// before Initialize because Initialize reads it.
        /// </summary>
        private ProductActivationDialog(UserRegistration userRegistration)
        {
            InitializeComponent();
            this.userRegistration = userRegistration;
            Initialize();
        }
        #endregion

        #region Private Enums
        private enum ValidationType
        {
            Activate,
            Upgrade
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Fonts are scaled before the form is shown modally over parent; the using block disposes
        /// the form once ShowDialog returns, so the result is the only output.
        /// </summary>
        public static DialogResult Run(IWin32Window parent, UserRegistration userRegistration)
        {
            using (var dialog = new ProductActivationDialog(userRegistration))
            {
                ControlHelper.ScaleFont(dialog, null);
                return dialog.ShowDialog(parent);
            }
        }
        public static DialogResult ShowEmbedded(UserRegistration userRegistration)
        {
            using (var dialog = new ProductActivationDialog(userRegistration))
            {
                ControlHelper.ScaleFont(dialog, null);
                // No parent is passed to ShowDialog, so the form is centred on the screen instead.
                dialog.StartPosition = FormStartPosition.CenterScreen;
                // This Cancel label survives only the default case of the Shown handler, because
                // every named edition case there replaces it.
                dialog.PostponeOkButton.Text = Resources.Cancel;
                return dialog.ShowDialog();
            }
        }
        #endregion

        #region Initalization
        private void Initialize()
        {
            savedVersion = ProductInformation.Edition;
            savedTouchMode = AppMode.TouchMode;
            savedCurrentFontScaleFactor = AppMode.CurrentFontScaleFactor;
            UpdateRegisteredUserTexts();
            PostponeOkButton.Text = Resources.ProductActivationDialogPostpone;
            TouchModeButton.Visible = false;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Register starts disabled; it is turned on later when a key is typed or, for
        /// UpgradePossible, by UpdateUpgradeTexts(true).
        /// </summary>
        private void SerialNumberDialog_Shown(object sender, EventArgs e)
        {
            SuspendLayout();
            RegisterButton.Enabled = false;
            textBoxCurrentEdition.Text = ProductInformation.Edition.GetName();
            switch (ProductInformation.Edition)
            {
                case ProductInformation.EditionEnum.Free:
                case ProductInformation.EditionEnum.Expired:
                    labelExplainingText.Text = Resources.ProductActivationDialogTextNotRegistred;
                    PostponeOkButton.Text = Resources.ProductActivationDialogOk;
                    break;

                case ProductInformation.EditionEnum.Trial:
                    // ProductInformation.DaysLeft is formatted into the trial message.
                    labelExplainingText.Text = String.Format(Resources.ProductActivationDialogTextTrial, ProductInformation.DaysLeft);
                    PostponeOkButton.Text = Resources.ProductActivationDialogPostpone;
                    break;

                case ProductInformation.EditionEnum.UpgradePossible:
                    UpdateUpgradeTexts(true);
                    labelExplainingText.Text = Resources.ProductActivationDialogTextUpgradePossible;
                    PostponeOkButton.Text = Resources.ProductActivationDialogOk;
                    break;

                // Full editions see the masked key, with the key box and Register both disabled.
                case ProductInformation.EditionEnum.FullProfessional:
                case ProductInformation.EditionEnum.FullHome:
                    UpdateUpgradeTexts(false);
                    labelExplainingText.Text = Resources.ProductActivationDialogTextFullVersion;
                    PostponeOkButton.Text = Resources.ProductActivationDialogOk;
                    break;

                // Other editions keep the button label set before showing: Postpone from
                // Initialize, or Cancel from ShowEmbedded.
                default:
                    labelExplainingText.Text = Resources.ProductActivationDialogTextNotRegistred;
                    break;
            }
            ResumeLayout();
        }
        /// <summary>
        /// Both boxes stay read-only, so name and email change only through
        /// ChangeEmailButton_Click, which calls this again to refresh them.
        /// </summary>
        private void UpdateRegisteredUserTexts()
        {
            textBoxRegisteredUser.ReadOnly = true;
            textBoxEmail.ReadOnly = true;
            textBoxRegisteredUser.Text = userRegistration.FullName;
            textBoxEmail.Text = userRegistration.Email;
        }
        private void UpdateUpgradeTexts(bool allowUpgrade)
        {
            // One asterisk per serial character, so a 5-character serial shows as ***** and the
            // stored key is never displayed; an empty serial leaves the box empty.
            textBoxProductKey.Text = new string('*', ProductInformation.SerialNumber.Length);
            Text = Resources.ProductActivationDialogTitleUpgrade;
            // Setting Text above raises TextChanged, which disables Register because of the
            // asterisks; these two assignments come afterwards and decide the final state.
            textBoxProductKey.Enabled = allowUpgrade;
            RegisterButton.Enabled = allowUpgrade;
        }
        /// <summary>
        /// Runs on each Close call, so on every exit path of this dialog.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // When touch mode was on but the edition lacks touch features, the user must confirm;
            // choosing Cancel keeps the dialog open and leaves AppMode untouched.
            if (savedTouchMode && !MainHelper.AllowTouchEditionFeatures)
            {
                if (MessageBox.Show(this, Resources.EditionWarningTouchWithoutTouchLicense, Resources.EditionScanArchive, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) ==
                    DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Touch mode is restored only if the edition allows it and is switched off otherwise;
            // the font scale always returns to its value at open.
            AppMode.TouchMode = savedTouchMode && MainHelper.AllowTouchEditionFeatures;
            AppMode.CurrentFontScaleFactor = savedCurrentFontScaleFactor;
        }
        #endregion

        #region Form Event Handler
        /// <summary>
        /// Asterisks mark the masked serial from UpdateUpgradeTexts, so Register stays off until
        /// the user replaces every masked character; empty text also keeps it off.
        /// </summary>
        private void textBoxProductKey_TextChanged(object sender, EventArgs e)
        {
            RegisterButton.Enabled = (textBoxProductKey.Text.Length > 0) && (!textBoxProductKey.Text.Contains("*"));
        }
        /// <summary>
        /// Also fires on Enter, since RegisterButton is the AcceptButton. Full editions and Unknown
        /// close with OK without validating; Free, Trial and Expired activate; any other edition,
        /// such as UpgradePossible, upgrades.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            switch (ProductInformation.Edition)
            {
                case ProductInformation.EditionEnum.FullProfessional:
                case ProductInformation.EditionEnum.FullHome:
                case ProductInformation.EditionEnum.Unknown:
                    DialogResult = DialogResult.OK;
                    Close();
                    break;

                case ProductInformation.EditionEnum.Free:
                case ProductInformation.EditionEnum.Trial:
                case ProductInformation.EditionEnum.Expired:
                    Key_Validation(ValidationType.Activate);
                    break;

                default:
                    Key_Validation(ValidationType.Upgrade);
                    break;
            }
        }

        /// <summary>
        /// The validation type only picks the success message; ProductInformation.Register does the
        /// check using the key, name and email from the boxes.
        /// </summary>
        private void Key_Validation(ValidationType validationType)
        {
            textBoxCurrentEdition.Text = ProductInformation.Edition.GetName();
            switch (ProductInformation.Register(textBoxProductKey.Text, textBoxRegisteredUser.Text, textBoxEmail.Text))
            {
                case ProductInformation.KeyValidationResult.Success:
                    if (validationType == ValidationType.Activate)
                    {
                        MessageBox.Show(this, Resources.KeyValidateErrorActivateSuccessText, Resources.KeyValidateErrorActivateSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, Resources.KeyValidateErrorUpgradeSuccessText, Resources.KeyValidateErrorUpgradeSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    // The trimmed key is uploaded only after a successful registration, and then
                    // the dialog closes with OK.
                    userRegistration.UploadProductKey(textBoxProductKey.Text.Trim());
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
                // An identical key is reported but still ends the dialog with OK.
                case ProductInformation.KeyValidationResult.ConfiguratorIdentical:
                    MessageBox.Show(this, Resources.KeyValidateInfoIdenticalText, Resources.KeyValidateInfoIdenticalNameTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
                // Failures only show a message and leave the dialog open for another key; a result
                // with no case here shows nothing.
                case ProductInformation.KeyValidationResult.Error:
                    MessageBox.Show(this, Resources.KeyValidateErrorInvalidKeyText, Resources.KeyValidateErrorInvalidKeyTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case ProductInformation.KeyValidationResult.MissingName:
                    MessageBox.Show(this, Resources.KeyValidateErrorMissingNameText, Resources.KeyValidateErrorMissingNameTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case ProductInformation.KeyValidationResult.MFPKeyMissing:
                    MessageBox.Show(this, Resources.KeyValidateErrorMFPKeyMissingText, Resources.KeyValidateErrorMFPKeyMissingTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case ProductInformation.KeyValidationResult.ScanArchiveKeyMissing:
                    MessageBox.Show(this, Resources.KeyValidateErrorScanArchiveKeyMissingText, Resources.KeyValidateErrorScanArchiveKeyMissingTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                // Reported with the same invalid-key message as Error.
                case ProductInformation.KeyValidationResult.VersionNotUpgradable:
                    MessageBox.Show(this, Resources.KeyValidateErrorInvalidKeyText, Resources.KeyValidateErrorInvalidKeyTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
            }
        }
        /// <summary>
        /// PostponeOkButton is also the CancelButton, so Escape lands here and closes with Cancel
        /// whatever the button's label says.
        /// </summary>
        private void buttonPostpone_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// F1 opens Main.htm unless a control has already handled the request, and Handled stops it
        /// from going further.
        /// </summary>
        private void ProductActivationDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!hlpevent.Handled)
            {
                GalretiaHelpProvider.ShowHelp(this, "Main.htm", "");
                hlpevent.Handled = true;
            }
        }
        private void ProductActivationDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            GalretiaHelpProvider.ShowHelp(this, "Main.htm", "");
        }
        /// <summary>
        /// When ProductInformation reports no edition, every way of closing the dialog ends the
        /// whole application.
        /// </summary>
        private void ProductActivationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ProductInformation.IsNoEdition)
                global::System.Windows.Forms.Application.Exit();
        }
        #endregion

        /// <summary>
        /// Changes go straight into the global AppMode, with a font scale of 2.0 in touch mode and
        /// 1.0 otherwise. The form is rescaled and recentred because its size changes, and
        /// OnClosing restores the values saved at open.
        /// </summary>
        private void TouchModeButton_Click(object sender, EventArgs e)
        {
            AppMode.TouchMode = !AppMode.TouchMode;
            SetTouchModeButtonText();
            AppMode.CurrentFontScaleFactor = AppMode.TouchMode ? 2.0f : 1.0f;
            ControlHelper.ScaleFont(this, null);
            CenterToParent();
        }
        private void SetTouchModeButtonText()
        {
            TouchModeButton.Text = AppMode.TouchMode ? Resources.ExitTouchScreenMode : Resources.TouchScreenMode;
        }

        /// <summary>
        /// When Register returns true, the current serial and, where available, the scanner serial
        /// are sent again for the newly registered user.
        /// </summary>
        private void ChangeEmailButton_Click(object sender, EventArgs e)
        {
            if (userRegistration.Register(this, Thread.CurrentThread.CurrentUICulture))
            {
                string productKey = ProductInformation.SerialNumber.Trim();
                if (productKey.Length > 0)
                {
                    userRegistration.UploadProductKey(productKey);
                }
                // The scanner serial is skipped when the business engine is not ready, for a demo
                // scanner, or when it is blank after trimming.
                if (BusinessEngine.IsInstanceReady && !BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.IsDemoScanner)
                {
                    string scannerSerial = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.ScannerSerial.Trim();
                    if (scannerSerial.Length > 0)
                    {
                        userRegistration.UploadScannerSerial(scannerSerial);
                    }
                }
            }
            // Runs whatever Register returned, so the boxes always show the current
            // userRegistration values.
            UpdateRegisteredUserTexts();
        }
    }
}
