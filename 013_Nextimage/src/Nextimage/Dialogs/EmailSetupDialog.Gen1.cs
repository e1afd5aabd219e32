/*
 * Edits the outgoing mail settings in a modal dialog and writes them back to the preference
 * settings. Run copies the stored values into the fields through InitalizeFields, shows the
 * dialog, and only on OK reads the properties back, assigns them and saves the program settings
 * file. Both OK and Test setup first call TestFields, which requires the sender address, SMTP
 * server and port to be non-empty. Test setup then sends a real message using the raw field
 * values. The port and size limit boxes accept only digits and control keys as they are typed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NEXTImage.Properties;
using IxroRo;
using IxnoRel.StateMachine;
using IxnoRel.Settings.Group;
using MessageBox = IxroRo.MessageBox;

namespace NEXTImage.Dialogs
{
    public partial class EmailSetupDialog : Form
    {
        public EmailSetupDialog()
        {
            // Fonts are scaled after the designer layout is built, and the form is then centered
            // on screen.
            InitializeComponent();
            ControlHelper.ScaleFont(this);
            CenterToScreen();
        }

        /// <summary>
        /// Returns the dialog's own result, or Abort when anything in the load, show or save path
        /// throws; the exception is logged instead of propagating to the caller.
        /// </summary>
        public static DialogResult Run(IWin32Window parent)
        {
            try
            {
                using (EmailSetupDialog dlg = new EmailSetupDialog())
                {
                    SettingsPreferences settings = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;

                    // The integer size limit is shown as its decimal text, and the stored password
                    // goes through the Password setter, which decrypts it for display.
                    dlg.InitalizeFields(settings.FromAddress.Value, settings.DisplayName.Value, 
                                        settings.SmtpServer.Value, settings.Port.Value, settings.UserName.Value, 
                                        settings.Password.Value, settings.EnableSsl.Value, settings.AttachmentSizeWarnLimit.Value.ToString());

                    ControlHelper.ScaleFont(dlg);
                    DialogResult result = dlg.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        // This is parsed before any setting is assigned. An empty size limit,
                        // which TestFields does not check, or one too large for Int32 such as
                        // 99999999999, throws here and leaves every setting as it was; the catch
                        // then returns Abort.
                        int sizeLimit = Int32.Parse(dlg.SizeLimit);
                        settings.FromAddress.Value = dlg.FromAddress;
                        settings.DisplayName.Value = dlg.DisplayName;
                        settings.SmtpServer.Value = dlg.SmtpServer;
                        settings.Port.Value = dlg.Port;
                        settings.UserName.Value = dlg.UserName;
                        // The Password getter runs EncryptText, so the setting receives the
                        // encrypted form, matching what the setter decrypted on load.
                        settings.Password.Value = dlg.Password;
                        settings.EnableSsl.Value = dlg.EnableSsl;
                        settings.AttachmentSizeWarnLimit.Value = sizeLimit;

                        // This is reached only after every value has been assigned; on Cancel
                        // nothing is written.
                        BusinessEngine.Instance.SaveProgramSettings(IxnoRelPaths.ProgramSettingsFile);
                    }

                    return result;
                }
            }
            catch(Exception exception)
            {
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, exception.Message + "\r\n   Stacktrace:\r\n" + exception.StackTrace);

                return DialogResult.Abort;
            }
        }

        #region Public properties

        public string FromAddress
        {
            get { return FromAddressTextBox.Text; }
            set { FromAddressTextBox.Text = value; }
        }

        public string DisplayName
        {
            get { return DisplayNameTextBox.Text; }
            set { DisplayNameTextBox.Text = value; }
        }

        public string SmtpServer
        {
            get { return SmtpServerTextBox.Text; }
            set { SmtpServerTextBox.Text = value; }
        }

        public string Port
        {
            get { return PortTextBox.Text; }
            set { PortTextBox.Text = value; }
        }

        public string UserName
        {
            get { return UserNameTextBox.Text; }
            set { UserNameTextBox.Text = value; }
        }

        /// <summary>
        /// The text box always holds plain text while the property exposes the encrypted form, so
        /// passing a stored value through the setter and back out of the getter keeps the setting
        /// in that form.
        /// </summary>
        public string Password
        {
            get { return Ctx.Encryption.TextEncryption.EncryptText(PasswordTextBox.Text); }
            set { PasswordTextBox.Text = Ctx.Encryption.TextEncryption.DecryptText(value); }
        }

        public bool EnableSsl
        {
            get { return EnableSslCheckBox.Checked; }
            set { EnableSslCheckBox.Checked = value; }
        }

        public string SizeLimit
        {
            get { return SizeLimitTextBox.Text; }
            set { SizeLimitTextBox.Text = value; }
        }

        #endregion

        #region Private event handlers

        private void AcceptDigitsAndControlCharactersOnly(object sender, KeyPressEventArgs e) 
        {
            // Marking the key as handled drops it, so letters and punctuation never reach the box
            // while Backspace and other control characters still edit it.
            if ( !Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }        
        }

        private void TestSetupButton_Click(object sender, EventArgs e)
        {
            // The test message is sent from the sender address to itself. It uses the plain
            // password from the box rather than the Password property, which would hand the
            // encrypted text to the SMTP call.
            bool canAccept = TestFields();

            try
            {
                if (canAccept)
                {
                    // The form is disabled and shows a wait cursor during the blocking send. The
                    // finally block restores both, including when validation failed and the try
                    // block did nothing.
                    Enabled = false;
                    Cursor = Cursors.WaitCursor;
                    Cursor.Show();

                    string subject = Resources.EmailSetupDialog_TestMailSubject;
                    string body = Resources.EmailSetupDialog_TestEmailBody;
                    // A port made only of digits but too large for Int32 throws here, and it is
                    // reported through the same failure message as a send error.
                    IxnoRel.StateMachine.Mail.Smtp.Send(SmtpServerTextBox.Text, Int32.Parse(PortTextBox.Text),
                                           FromAddressTextBox.Text, UserNameTextBox.Text, PasswordTextBox.Text,
                                           EnableSsl, FromAddressTextBox.Text, subject, body, null);

                    MessageBox.Show(this, Resources.EmailSetupDialog_TestEmailSentSuccessfully_Message,
                                    Resources.EmailSetupDialog_TestEmailSuccessfullySent_Caption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(this, Resources.EmailSetupDialog_SentTestEmailFailed_Message,
                                Resources.EmailSetupDialog_TestEmailFailed_Caption,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = DefaultCursor;
                Cursor.Show();
                Enabled = true;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // OkButton has no DialogResult of its own, so the dialog stays open behind the
            // validation message until the three required fields are filled.
            bool canAccept = TestFields();
            
            if (canAccept)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion

        #region Public methods

        public void InitalizeFields(string fromAddress, string displayName, string smtpServer,
                                    string port, string userName, string password, bool enableSsl, string sizeLimit)
        {
            FromAddress = fromAddress;
            DisplayName = displayName;
            SmtpServer = smtpServer;
            Port = port;
            UserName = userName;
            Password = password;
            EnableSsl = enableSsl;

            SizeLimit = sizeLimit;
        }

        /// <summary>
        /// Fields are checked in the order sender, server, port, and the first empty one ends the
        /// check, so at most one message is shown; silent suppresses it. Text made only of
        /// whitespace counts as filled.
        /// </summary>
        public bool TestFields(bool silent = false)
        {
            var fields = new List<Tuple<TextBox, string>>
                                    {
                                        new Tuple<TextBox, string>(FromAddressTextBox, Resources.EmailSetupDialog_FromAddress),
                                        new Tuple<TextBox, string>(SmtpServerTextBox, Resources.EmailSetupDialog_SmtpServer),
                                        new Tuple<TextBox, string>(PortTextBox, Resources.EmailSetupDialog_Port)
                                    };
            foreach (var field in fields)
            {
                if (String.IsNullOrEmpty(field.Item1.Text))
                {
                    if (!silent)
                    {
                        string message = String.Format(Resources.EmailSetupDialog_TestFieldNotAllowedToBeEmpty,
                                                       field.Item2);
                        MessageBox.Show(this, message, Resources.EmailSetupDialog_MissingInformation,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    return false;
                }    
            }

            return true;
        }

        #endregion

        #region Help

        /// <summary>
        /// Both the title-bar help button and HelpRequested open the same help page.
        /// </summary>
        private void EmailSetupDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CtxHelpProvider.ShowHelp(this, "Email.htm", "");
        }

        private void EmailSetupDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // A request that a child control has already handled is skipped, and this one is
            // marked handled so it does not travel further.
            if (!hlpevent.Handled)
            {
                CtxHelpProvider.ShowHelp(this, "Email.htm", "");
                hlpevent.Handled = true;
            }
        }

        #endregion
    }
}
