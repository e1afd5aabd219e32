/*
 * Shows a modal dialog for editing the SMTP mail settings held in the program's preference
 * settings. Run copies the stored values into the text boxes, shows the dialog, and on OK writes
 * them back and saves the program settings. The stored password is kept encrypted: the Password
 * property decrypts it into the text box on set and encrypts the box text on get. TestFields gates
 * both the OK button and the test-mail button, and the test button sends a real message using the
 * values as currently typed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using Galretia.Encryption;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.Mail;
using IxnoRel.Settings.Group;
using Nextimage.Properties;

namespace Nextimage.Dialogs
{
    public class EmailSetupDialog : Form
    {
        #region Fields

        private IContainer components;
        private LabelSimple FromAddressLabel;
        private LabelSimple SmtpServerLabel;
        private LabelSimple UserNameLabel;
        private LabelSimple PasswordLabel;
        private TableLayoutPanelSimple tableLayoutPanelSimple1;
        private LabelSimple PortLabel;
        private TextBoxSimple SmtpServerTextBox;
        private TextBoxSimple FromAddressTextBox;
        private TextBoxSimple UserNameTextBox;
        /// <summary>
        /// Always holds the plain password; encryption happens only through the Password property.
        /// </summary>
        private TextBoxSimple PasswordTextBox;
        private TextBoxSimple PortTextBox;
        private ButtonSimple CancellingButton;
        private ButtonSimple OkButton;
        private ButtonSimple TestSetupButton;
        private CheckBoxSimple EnableSslCheckBox;
        private LabelSimple DisplayNameLabel;
        private TextBoxSimple DisplayNameTextBox;
        private LabelSimple SizeLimitLabel;
        private TextBoxSimple SizeLimitTextBox;
        private LabelSimple labelMB;

        #endregion Fields

        #region Constructors

        public EmailSetupDialog()
        {
            InitializeComponent();

            ControlHelper.ScaleFont(this);

            CenterToScreen();
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns OK only after the settings have been written back and saved, Cancel when the
        /// user closes the dialog without accepting, and Abort if anything throws.
        /// </summary>
        public static DialogResult Run(IWin32Window parent)
        {
            try
            {
                using (EmailSetupDialog dialog = new EmailSetupDialog())
                {
                    PreferencesSettings preferenceSettings = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
                    // Passing the stored password through InitalizeFields runs it through the
                    // Password setter, which decrypts it for display.
                    dialog.InitalizeFields(
                        preferenceSettings.FromAddress.Value, 
                        preferenceSettings.DisplayName.Value, 
                        preferenceSettings.SmtpServer.Value, 
                        preferenceSettings.Port.Value,
                        preferenceSettings.UserName.Value, 
                        preferenceSettings.Password.Value, 
                        preferenceSettings.EnableSsl.Value,
                        preferenceSettings.AttachmentSizeWarnLimit.Value.ToString());


                    ControlHelper.ScaleFont(dialog);
                    DialogResult result = dialog.ShowDialog();
                   
                    if (result == DialogResult.OK)
                    {
                        // Each value is read back through the properties, so Password yields
                        // freshly encrypted text, while Port and the other text fields are stored
                        // exactly as typed.
                        preferenceSettings.FromAddress.Value = dialog.FromAddress;
                        preferenceSettings.DisplayName.Value = dialog.DisplayName;
                        preferenceSettings.SmtpServer.Value = dialog.SmtpServer;
                        preferenceSettings.Port.Value = dialog.Port;
                        preferenceSettings.UserName.Value = dialog.UserName;
                        preferenceSettings.Password.Value = dialog.Password;
                        preferenceSettings.EnableSsl.Value = dialog.EnableSsl;
                        // The limit is shown as text and parsed back to int here; an empty or
                        // unparsable entry keeps the stored limit. Any exception in
                        // Run is logged and turns the result into Abort.
                        int sizeLimit;
                        if (Int32.TryParse(dialog.SizeLimit, out sizeLimit))
                        {
                            preferenceSettings.AttachmentSizeWarnLimit.Value = sizeLimit;
                        }
                        BusinessEngine.Instance.Settings.SaveProgramSettings();
                    }

                    return result;
                }
            }
            catch (Exception ex)
            {
                CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, ex.Message + "\r\n   Stacktrace:\r\n" + ex.StackTrace);
                return DialogResult.Abort;
            }
        } 

        #endregion Public Methods 

        #region Public Properties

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
        /// The getter and setter are inverses across the settings boundary, so a value read and
        /// then assigned back to this property shows the same plain text again.
        /// </summary>
        public string Password
        {
            get { return TextEncryption.EncryptText(PasswordTextBox.Text); }
            set { PasswordTextBox.Text = TextEncryption.DecryptText(value); }     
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

        #endregion Public Properties

        #region Event Handling

        /// <summary>
        /// Wired to the KeyPress events of the port and size-limit boxes; marking a key handled
        /// drops it, so letters are refused while digits and control keys such as Backspace still
        /// reach the box.
        /// </summary>
        private void AcceptDigitsAndControlCharactersOnly(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// TestFields runs before the try block, so an empty required field shows its own message
        /// and the send is skipped; the finally block still restores the cursor and re-enables the
        /// form.
        /// </summary>
        private void TestSetupButton_Click(object sender, EventArgs e)
        {
            bool testSuccessful = TestFields();

            try
            {
                if (testSuccessful)
                {
                    // Disabling the form keeps the user from editing or clicking again while the
                    // send blocks the UI thread.
                    Enabled = false;
                    Cursor = Cursors.WaitCursor;
                    Cursor.Show();

                    string subject = Resources.EmailSetupDialog_TestMailSubject;
                    string body = Resources.EmailSetupDialog_TestEmailBody;

                    // Uses the box texts directly, so the password goes out in plain form, and the
                    // from address appears twice in the call. Int32.Parse throws on an
                    // out-of-range port such as 99999999999, which lands in the catch below.
                    Smtp.Send(SmtpServerTextBox.Text, Int32.Parse(PortTextBox.Text), FromAddressTextBox.Text, UserNameTextBox.Text, PasswordTextBox.Text, EnableSsl, FromAddressTextBox.Text, subject, body, null);
                    IxroRo.MessageBox.MessageBox.Show(this, Resources.EmailSetupDialog_TestEmailSentSuccessfully_Message, Resources.EmailSetupDialog_TestEmailSuccessfullySent_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception)
            {
                // Every failure, from a bad port to a rejected login, gets the same generic
                // message, and the exception details are not shown.
                IxroRo.MessageBox.MessageBox.Show(this, Resources.EmailSetupDialog_SentTestEmailFailed_Message, Resources.EmailSetupDialog_TestEmailFailed_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = DefaultCursor;
                Cursor.Show();
                Enabled = true;
            }
        }

        /// <summary>
        /// The dialog closes with OK only when validation passes; otherwise it stays open after the
        /// error message. Cancel needs no handler because CancellingButton carries
        /// DialogResult.Cancel.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (TestFields())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assigns through the public properties rather than the controls, so the password is
        /// decrypted on the way in.
        /// </summary>
        public void InitalizeFields(string fromAddress, string displayName, string smtpServer, string port, string userName, string password, bool enableSsl, string sizeLimit)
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
        /// Checks only the from address, SMTP server and port, in that order, and stops at the
        /// first empty one. For example, with the from address filled and the server blank, the
        /// message names the server and the port is never checked. User name, password, display
        /// name and size limit may stay empty. With silent set to true, the result is returned
        /// without any message box.
        /// </summary>
        public bool TestFields(bool silent = false)
        {
            Tuple<TextBox, string>[] textBoxes = new Tuple<TextBox, string>[]
            {
                new Tuple<TextBox, string>(FromAddressTextBox, Resources.EmailSetupDialog_FromAddress),
                new Tuple<TextBox, string>(SmtpServerTextBox, Resources.EmailSetupDialog_SmtpServer),
                new Tuple<TextBox, string>(PortTextBox, Resources.EmailSetupDialog_Port)
            };

            foreach (var textBox in textBoxes)
            {
                if (string.IsNullOrEmpty(textBox.Item1.Text))
                {
                    if (!silent)
                    {
                        string message = string.Format(Resources.EmailSetupDialog_TestFieldNotAllowedToBeEmpty, textBox.Item2);
                        IxroRo.MessageBox.MessageBox.Show(this, message, Resources.EmailSetupDialog_MissingInformation, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
            }

            return true;
        } 

        /// <summary>
        /// Handles the title-bar help button; the F1 path below opens the same help page.
        /// </summary>
        private void EmailSetupDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            GalretiaHelpProvider.ShowHelp(this, "Email.htm", "");
        }

        private void EmailSetupDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The Handled flag keeps the help page from being opened twice when the same request
            // reaches this form more than once.
            if (!hlpevent.Handled)
            {
                GalretiaHelpProvider.ShowHelp(this, "Email.htm", "");
                hlpevent.Handled = true;
            }
        }
        #endregion Methods

        #region Designer

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not when called from a
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, places them in the table layout by column and row, and applies
        /// localized text, size and position from the form's resources. AcceptButton makes Enter
        /// trigger the OK button's click handler and its validation.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EmailSetupDialog));
            this.FromAddressLabel = new LabelSimple();
            this.SmtpServerLabel = new LabelSimple();
            this.UserNameLabel = new LabelSimple();
            this.PasswordLabel = new LabelSimple();
            this.tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
            this.PortTextBox = new TextBoxSimple();
            this.PortLabel = new LabelSimple();
            this.SmtpServerTextBox = new TextBoxSimple();
            this.FromAddressTextBox = new TextBoxSimple();
            this.UserNameTextBox = new TextBoxSimple();
            this.PasswordTextBox = new TextBoxSimple();
            this.EnableSslCheckBox = new CheckBoxSimple();
            this.DisplayNameLabel = new LabelSimple();
            this.DisplayNameTextBox = new TextBoxSimple();
            this.SizeLimitLabel = new LabelSimple();
            this.SizeLimitTextBox = new TextBoxSimple();
            this.labelMB = new LabelSimple();
            this.CancellingButton = new ButtonSimple();
            this.OkButton = new ButtonSimple();
            this.TestSetupButton = new ButtonSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // FromAddressLabel
            // 
            resources.ApplyResources(this.FromAddressLabel, "FromAddressLabel");
            this.FromAddressLabel.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            this.FromAddressLabel.Name = "FromAddressLabel";
            // 
            // SmtpServerLabel
            // 
            resources.ApplyResources(this.SmtpServerLabel, "SmtpServerLabel");
            this.SmtpServerLabel.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            this.SmtpServerLabel.Name = "SmtpServerLabel";
            // 
            // UserNameLabel
            // 
            resources.ApplyResources(this.UserNameLabel, "UserNameLabel");
            this.UserNameLabel.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            this.UserNameLabel.Name = "UserNameLabel";
            // 
            // PasswordLabel
            // 
            resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
            this.PasswordLabel.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.PortTextBox, 3, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.PortLabel, 2, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.SmtpServerTextBox, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.FromAddressTextBox, 1, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.FromAddressLabel, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.SmtpServerLabel, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.PasswordLabel, 0, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.UserNameLabel, 0, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.UserNameTextBox, 1, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.PasswordTextBox, 1, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.EnableSslCheckBox, 0, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.DisplayNameLabel, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.DisplayNameTextBox, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.SizeLimitLabel, 0, 6);
            this.tableLayoutPanelSimple1.Controls.Add(this.SizeLimitTextBox, 1, 6);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelMB, 2, 6);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // PortTextBox
            // 
            resources.ApplyResources(this.PortTextBox, "PortTextBox");
            this.PortTextBox.BackColor = Color.FromArgb(43, 43, 43);
            this.PortTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.PortTextBox.ForeColor = Color.White;
            this.PortTextBox.Name = "PortTextBox";
            this.PortTextBox.KeyPress += new KeyPressEventHandler(this.AcceptDigitsAndControlCharactersOnly);
            // 
            // PortLabel
            // 
            resources.ApplyResources(this.PortLabel, "PortLabel");
            this.PortLabel.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            this.PortLabel.Name = "PortLabel";
            // 
            // SmtpServerTextBox
            // 
            resources.ApplyResources(this.SmtpServerTextBox, "SmtpServerTextBox");
            this.SmtpServerTextBox.BackColor = Color.FromArgb(43, 43, 43);
            this.SmtpServerTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.SmtpServerTextBox.ForeColor = Color.White;
            this.SmtpServerTextBox.Name = "SmtpServerTextBox";
            // 
            // FromAddressTextBox
            // 
            resources.ApplyResources(this.FromAddressTextBox, "FromAddressTextBox");
            this.FromAddressTextBox.BackColor = Color.FromArgb(43, 43, 43);
            this.FromAddressTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.FromAddressTextBox, 3);
            this.FromAddressTextBox.ForeColor = Color.White;
            this.FromAddressTextBox.Name = "FromAddressTextBox";
            // 
            // UserNameTextBox
            // 
            resources.ApplyResources(this.UserNameTextBox, "UserNameTextBox");
            this.UserNameTextBox.BackColor = Color.FromArgb(43, 43, 43);
            this.UserNameTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.UserNameTextBox, 3);
            this.UserNameTextBox.ForeColor = Color.White;
            this.UserNameTextBox.Name = "UserNameTextBox";
            // 
            // PasswordTextBox
            // 
            resources.ApplyResources(this.PasswordTextBox, "PasswordTextBox");
            this.PasswordTextBox.BackColor = Color.FromArgb(43, 43, 43);
            this.PasswordTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.PasswordTextBox, 3);
            this.PasswordTextBox.ForeColor = Color.White;
            this.PasswordTextBox.Name = "PasswordTextBox";
            // 
            // EnableSslCheckBox
            // 
            resources.ApplyResources(this.EnableSslCheckBox, "EnableSslCheckBox");
            this.EnableSslCheckBox.BackColor = Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.EnableSslCheckBox, 4);
            this.EnableSslCheckBox.Name = "EnableSslCheckBox";
            this.EnableSslCheckBox.UseVisualStyleBackColor = true;
            // 
            // DisplayNameLabel
            // 
            resources.ApplyResources(this.DisplayNameLabel, "DisplayNameLabel");
            this.DisplayNameLabel.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            this.DisplayNameLabel.Name = "DisplayNameLabel";
            // 
            // DisplayNameTextBox
            // 
            resources.ApplyResources(this.DisplayNameTextBox, "DisplayNameTextBox");
            this.DisplayNameTextBox.BackColor = Color.FromArgb(43, 43, 43);
            this.DisplayNameTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.DisplayNameTextBox, 3);
            this.DisplayNameTextBox.ForeColor = Color.White;
            this.DisplayNameTextBox.Name = "DisplayNameTextBox";
            // 
            // SizeLimitLabel
            // 
            resources.ApplyResources(this.SizeLimitLabel, "SizeLimitLabel");
            this.SizeLimitLabel.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            this.SizeLimitLabel.Name = "SizeLimitLabel";
            // 
            // SizeLimitTextBox
            // 
            resources.ApplyResources(this.SizeLimitTextBox, "SizeLimitTextBox");
            this.SizeLimitTextBox.BackColor = Color.FromArgb(43, 43, 43);
            this.SizeLimitTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.SizeLimitTextBox.ForeColor = Color.White;
            this.SizeLimitTextBox.Name = "SizeLimitTextBox";
            this.SizeLimitTextBox.KeyPress += new KeyPressEventHandler(this.AcceptDigitsAndControlCharactersOnly);
            // 
            // labelMB
            // 
            resources.ApplyResources(this.labelMB, "labelMB");
            this.labelMB.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            this.labelMB.Name = "labelMB";
            // 
            // CancellingButton
            // 
            resources.ApplyResources(this.CancellingButton, "CancellingButton");
            this.CancellingButton.BackColor = Color.DimGray;
            this.CancellingButton.DialogResult = DialogResult.Cancel;
            this.CancellingButton.FlatAppearance.BorderSize = 0;
            this.CancellingButton.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.CancellingButton.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.CancellingButton.Header = false;
            this.CancellingButton.IgnoreSwipe = true;
            this.CancellingButton.Name = "CancellingButton";
            this.CancellingButton.UseVisualStyleBackColor = false;
            // 
            // OkButton
            // 
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.BackColor = Color.DimGray;
            this.OkButton.FlatAppearance.BorderSize = 0;
            this.OkButton.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.OkButton.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.OkButton.Header = false;
            this.OkButton.IgnoreSwipe = true;
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = false;
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            // 
            // TestSetupButton
            // 
            resources.ApplyResources(this.TestSetupButton, "TestSetupButton");
            this.TestSetupButton.BackColor = Color.DimGray;
            this.TestSetupButton.FlatAppearance.BorderSize = 0;
            this.TestSetupButton.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.TestSetupButton.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.TestSetupButton.Header = false;
            this.TestSetupButton.IgnoreSwipe = true;
            this.TestSetupButton.Name = "TestSetupButton";
            this.TestSetupButton.UseVisualStyleBackColor = false;
            this.TestSetupButton.Click += new EventHandler(this.TestSetupButton_Click);
            // 
            // EmailSetupDialog
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.TestSetupButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancellingButton);
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailSetupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new CancelEventHandler(this.EmailSetupDialog_HelpButtonClicked);
            this.HelpRequested += new HelpEventHandler(this.EmailSetupDialog_HelpRequested);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer
    }
}
