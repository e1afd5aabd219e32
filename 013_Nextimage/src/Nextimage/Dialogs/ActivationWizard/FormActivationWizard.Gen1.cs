/*
 * Runs the scanner activation or upgrade dialog as a set of page controls stacked in one panel,
 * with one page shown at a time. InvokeWizard must run before the form is shown: it sets up the
 * native layer, stores the serial and picks the start page, which is SERIAL for a short serial and
 * otherwise SELECT by default. On Shown, SelectPage moves event handlers from the old page to the
 * new one, fills the new page from PInvoke calls, sets the bottom buttons and makes only that page
 * visible. Pages report back through evNextStep and evButtonHandler, while both _controlLastStep
 * overloads and all three button handlers branch on _ePageCurrent to choose the next page or close
 * with OK or Retry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxroRo;
using CtxLog;
using NEXTImage.Dialogs.ActivationWizard.Pages;
using NEXTImage.Properties;

namespace NEXTImage.Dialogs.ActivationWizard
{

    public partial class FormActivationWizard : Form
    {
        /// <summary>
        /// Minimum serial length; InvokeWizard and buttonAction_Click both treat a shorter serial
        /// as missing.
        /// </summary>
        public static Int32 SERIALNUMBERLENGTH = 12;  // size of serial number in characters

        /// <summary>
        /// SELECT has value 0, so it is the start page unless InvokeWizard sets SERIAL.
        /// </summary>
        public enum ePAGE
        {
            SELECT, MANUAL, ONLINE, REGISTER, OK, FAILED, SERIAL, GUIDE
        }

        private List<Control> _listControls = null;

        /// <summary>
        /// Built on first access, which is AutoSizeWizard during construction; the page fields
        /// below are created by their initializers before the constructor body runs, so none of the
        /// added entries is null.
        /// </summary>
        private List<Control> ListControls
        {
            get
            {
                if (_listControls == null)
                {
                    _listControls = new List<Control>();

                    // This is the list of all UserControls containing pages of the
                    // activation wizard.
                    _listControls.Add(_controlSelectType);
                    _listControls.Add(_controlManual);
                    _listControls.Add(_controlOnline);
                    _listControls.Add(_controlRegister);
                    _listControls.Add(_controlOk);
                    _listControls.Add(_controlFailed);
                    _listControls.Add(_controlSerial);
                    _listControls.Add(_controlGuide);
                }

                return _listControls;
            }
        }

        /// <summary>
        /// Each page control is created once per wizard and reused; SelectPage only changes which
        /// one is visible.
        /// </summary>
        private SelectType _controlSelectType = new SelectType();
        private Manual _controlManual = new Manual();
        private Online _controlOnline = new Online();
        private Register _controlRegister = new Register();
        private Ok _controlOk = new Ok();
        private Failed _controlFailed = new Failed();
        private Serial _controlSerial = new Serial();
        private Guide _controlGuide = new Guide();
        
        /// <summary>
        /// Besides the shown page, this decides which handlers SelectPage detaches next and how the
        /// buttons and _controlLastStep react.
        /// </summary>
        private ePAGE _ePageCurrent;
        private int _scannerHandle;
        /// <summary>
        /// Starts empty; set by InvokeWizard and replaced after a successful serial entry. Its
        /// length decides the SERIAL start page and whether closing gives Retry.
        /// </summary>
        private String _serial = "";
        /// <summary>
        /// Set only by SetUpgradeMode; it picks uKey over mKey, the Upgrade button text, and skips
        /// the out-of-box check on close.
        /// </summary>
        private bool upgrade;

        public FormActivationWizard()
        {
            // InitializeComponent must come first because Initialize reads panelTop.Size and adds
            // the pages to panelTop.
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// Call before the form is shown so the title, the select page and the flag agree from the
        /// first page on.
        /// </summary>
        public void SetUpgradeMode()
        {
            Text = Resources.ScannerUpgrade;
            _controlSelectType.SetUpgradeMode();
            upgrade = true;
        }

        private void Initialize()
        {
            AutoSizeWizard();
            AddControlsToPanel();
            // The selector handler is attached once for the life of the form; the other page
            // handlers are moved by SelectPage.
            SubscribeToDelegates();
        }

        /// <summary>
        /// Makes every page as large as the largest page and grows the form by the same amount.
        /// Example: panelTop 400x300 and largest page 500x280 give sizeMax 500x300, so every page
        /// becomes 500x300 and the form grows by 100x0. The border style is set to Sizable only
        /// while the size changes and is then restored.
        /// </summary>
        private void AutoSizeWizard()
        {
            // Starting from panelTop's size means the result is never smaller than the panel.
            Size sizeMax = panelTop.Size;
            foreach (Control c in ListControls)
            {
                Size sizeNew = c.Size;
                sizeMax.Height = Math.Max(sizeMax.Height, sizeNew.Height);
                sizeMax.Width = Math.Max(sizeMax.Width, sizeNew.Width);
            }
            foreach (Control c in ListControls)
            {
                c.Size = sizeMax;
            }

            FormBorderStyle layout = this.FormBorderStyle;
            this.FormBorderStyle = FormBorderStyle.Sizable;
            // Subtracting two Size values gives the growth needed, which is zero in a dimension
            // where no page is larger than the panel.
            this.Size += sizeMax - panelTop.Size;
            this.FormBorderStyle = layout;
        }

        private void AddControlsToPanel()
        {
            foreach (Control c in ListControls)
            {
                // Every page lives in panelTop, and the visibility loop in SelectPage relies on
                // this.
                this.panelTop.Controls.Add(c);
            }
        }

        private void SubscribeToDelegates()
        {
            _controlSelectType.evButtonSelector += this._controlSelectType_evButtonSelector;
        }


        private void FormActivationWizard_Shown(object sender, EventArgs e)
        {
            // Centering happens here, after AutoSizeWizard has changed the size; the page shown is
            // the one InvokeWizard chose.
            CenterToScreen();
            SelectPage(_ePageCurrent);
        }

        /// <summary>
        /// Switches pages in two passes: it detaches the handlers of _ePageCurrent, then prepares
        /// the target page and attaches its handlers. On the first call from Shown, the old page
        /// and the target are the same page.
        /// </summary>
        private void SelectPage (ePAGE ePageSelect)
        {
            this.SuspendLayout();

            // remove delegates from last page
            switch (_ePageCurrent)
            {
                case ePAGE.SELECT:
                    _controlSelectType.evNextStep -= this._controlLastStep;
                    _controlSelectType.evButtonHandler -= this._controlButtons;
                    break;
                case ePAGE.MANUAL:
                    _controlManual.evNextStep -= this._controlLastStep;
                    _controlManual.evButtonHandler -= this._controlButtons;
                    break;
                case ePAGE.ONLINE:
                    _controlOnline.evNextStep -= this._controlLastStep;
                    _controlOnline.evButtonHandler -= this._controlButtons;
                    break;
                case ePAGE.OK:
                    _controlOk.evButtonHandler -= this._controlButtons;
                    break;
                case ePAGE.SERIAL:
                    _controlSerial.evNextStep -= this._controlLastStep;
                    _controlSerial.evButtonHandler -= this._controlButtons;
                    break;
            }
            
            Control controlShow = null;
            
            // prepare new page / adding is time critical, visible last one
            switch (ePageSelect)
            {
                case ePAGE.SELECT:
                    // SELECT hides Activate but already sets its text for the pages that follow,
                    // using Upgrade or Activate.
                    _controlSelectType.SetInfo(_serial, PInvoke.GetOutOffBoxTime());
                    controlShow = _controlSelectType;
                    buttonActivate.Visible = false;
                    buttonActivate.Text = upgrade ? Resources.Upgrade : Resources.Activate;
                    _controlButtons(true, false);
                    _controlSelectType.evNextStep += this._controlLastStep;
                    _controlSelectType.evButtonHandler += this._controlButtons;
                    break;

                case ePAGE.MANUAL:
                    // GetCodeTypes fills the aCode, mKey and uKey fields; MANUAL shows aCode.
                    PInvoke.GetCodeTypes (aCode, mKey, uKey);
                    _controlManual.SetInfo(aCode.ToString());
                    controlShow = _controlManual;
                    buttonActivate.Visible = true;
                    // Activate starts disabled; the page can enable it through evButtonHandler,
                    // which maps to _controlButtons.
                    buttonActivate.Enabled = false;
                    buttonGuide.Visible = true;
                    _controlManual.evNextStep += this._controlLastStep;
                    _controlManual.evButtonHandler += this._controlButtons;
                    break;

                case ePAGE.ONLINE:
                    PInvoke.GetCodeTypes (aCode, mKey, uKey);
                    // In upgrade mode the online page gets uKey, otherwise mKey.
                    _controlOnline.SetInfo(upgrade ? uKey.ToString() : mKey.ToString());
                    controlShow = _controlOnline;
                    buttonActivate.Visible = true;
                    _controlButtons (true, false);
                    _controlOnline.evNextStep += this._controlLastStep;
                    _controlOnline.evButtonHandler += this._controlButtons;
                    break;

                case ePAGE.REGISTER:
                    buttonActivate.Visible = false;
                    buttonAction.Text = Resources.Next;
                    _controlButtons (true, false);
                    _controlRegister.SetInfo(_serial);
                    controlShow = _controlRegister;
                    _controlRegister.evNextStep += this._controlLastStep;
                    break;

                case ePAGE.OK:
                    buttonAction.Text = Resources.Close;
                    buttonActivate.Visible = false;
                    controlShow = _controlOk;
                    _controlOk.evButtonHandler += this._controlButtons;
                    // A failed reboot is only logged; the OK page is still shown.
                    if (false == _controlOk.RebootScanner())
                    {
                        Log.WriteLine(Log.Level.ERROR, "Unable to reboot the scanner after successful activation");
                    }
                    break;

                case ePAGE.FAILED:
                    // ErrorFile filled here is what the Save button later passes to SaveErrorFile.
                    PInvoke.ManagedGetErrorInfo(ErrorText, ErrorFile);
                    buttonActivate.Text = Resources.Save;
                    buttonActivate.Show();
                    // Both buttons are enabled here so that Save is usable right away.
                    _controlButtons (true, true);
                    _controlFailed.SetInfo(ErrorText.ToString());
                    controlShow = _controlFailed;
                    break;

                case ePAGE.SERIAL:
                    buttonActivate.Text = Resources.SetSerialNumber;
                    buttonActivate.Visible = true;
                    _controlButtons (true, false);
                    controlShow = _controlSerial;
                    _controlSerial.evNextStep += this._controlLastStep;
                    _controlSerial.evButtonHandler += this._controlButtons;
                    break;

                case ePAGE.GUIDE:
                    controlShow = _controlGuide;
                    buttonAction.Text = Resources.Close;
                    buttonActivate.Visible = false;
                    buttonGuide.Visible = false;
                    _controlButtons(true, false);

                    StringBuilder HWID = new StringBuilder("xxxx-xxxx-xxxx-xxxx-xxxx-xxxx-xxxx");
                    // The HWID buffer is filled by GetHWID and shown with the serial on the guide
                    // page.
                    PInvoke.GetHWID(HWID);
                    _controlGuide.SetInfo(_serial, HWID.ToString());
                    break;

                // Logs the unknown value and falls back to showing the select control with only
                // Close enabled.
                default:
                    Log.WriteLine(Log.Level.ERROR, "Invalid page " + ePageSelect);
                    buttonAction.Text = Resources.Close;
                    controlShow = _controlSelectType;
                    _controlButtons(true, false);
                    break;
            }
            
            // Set after both switches so the next call detaches this page's handlers.
            _ePageCurrent = ePageSelect;

            // must be at the end because if the buttonAction.focus is called with control or the button is invisible (cancel with checking scanner fails because the _controlButtons call)
            //   the button is not working
            buttonAction.Visible = true;
            buttonAction.Focus();

            // Hides every page except the prepared one.
            foreach (Control c in panelTop.Controls)
            {
                c.Visible = (c == controlShow);
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// Online asks the select page for pre-activation. A true result is logged as a failure and
        /// handled like a Close click, which ends the dialog through buttonAction_Click's default
        /// branch. Offline goes to the MANUAL page.
        /// </summary>
        private void  _controlSelectType_evButtonSelector (bool Online)
        {
            if (Online)
            {
                if (_controlSelectType.GetPreActivation())
                {
                    Log.WriteLine(Log.Level.ERROR, "Unable to start PreActivation");
                    buttonAction_Click(null, null);
                    return;
                }
            }
            else
            {
                SelectPage(ePAGE.MANUAL);
            }
        }

        /// <summary>
        /// The first flag is for the Close/Next button and the second for Activate; pages call this
        /// through evButtonHandler.
        /// </summary>
        private void _controlButtons(bool cancel, bool ok)
        {
            buttonAction.Enabled = cancel;
            buttonActivate.Enabled = ok;
        }

        /// <summary>
        /// Outcome callback from a page. SERIAL success stores the entered serial and returns to
        /// SELECT. ONLINE success starts a scanner reboot, logs it if it fails, and goes to
        /// REGISTER. REGISTER always goes to OK, whatever the flag. On SERIAL, ONLINE and any other
        /// page, failure goes to FAILED; on pages other than these three, success goes to OK.
        /// </summary>
        private void _controlLastStep(bool Success)
        {
            switch (_ePageCurrent)
            {
                case ePAGE.SERIAL:
                    if (Success)
                    {
                        _serial = _controlSerial.GetSerial();
                        SelectPage(ePAGE.SELECT);
                    }
                    else
                    {
                        SelectPage(ePAGE.FAILED);
                    }
                    break;
                case ePAGE.ONLINE:
                    if(Success)
                    {
                        if (false == _controlOk.RebootScanner())
                        {
                            Log.WriteLine(Log.Level.ERROR, "Failed to initiate reboot of scanner");
                        }
                        SelectPage(ePAGE.REGISTER);
                    }
                    else
                    {
                        SelectPage(ePAGE.FAILED);
                    }
                    break;
                case ePAGE.REGISTER:
                    SelectPage(ePAGE.OK);
                    break;
                default:
                    if (Success)
                    {
                        SelectPage(ePAGE.OK);
                    }
                    else
                    {
                        SelectPage(ePAGE.FAILED);
                    }
                    break;
            }
        }

        /// <summary>
        /// Next-page callback, accepted only while SELECT is current. REGISTER starts a scanner
        /// reboot first; ONLINE and FAILED are shown as asked. Any other target, or a call from
        /// another page, is logged and leads to FAILED.
        /// </summary>
        private void _controlLastStep(ePAGE NextPage)
        {
            if (ePAGE.SELECT == _ePageCurrent)
            {
                switch (NextPage)
                {
                    case ePAGE.REGISTER:
                        if (_controlOk.RebootScanner() == false)
                        {
                            Log.WriteLine(Log.Level.ERROR, "Failed to initiate reboot of scanner");
                        }
                        SelectPage(ePAGE.REGISTER);
                        break;
                    case ePAGE.ONLINE:
                    case ePAGE.FAILED:
                        SelectPage(NextPage);
                        break;
                    default:
                        Log.WriteLine(Log.Level.ERROR, "Internal activation error - next page is " + NextPage);
                        SelectPage(ePAGE.FAILED);
                    break;
                }
            }//if

            else
            {
                Log.WriteLine(Log.Level.ERROR, "Internal activation error - current page is " + _ePageCurrent);
                SelectPage(ePAGE.FAILED);
            }
        }

        /// <summary>
        /// Close/Next button. From GUIDE it returns to MANUAL and refreshes the activation code
        /// after that page is shown.
        /// </summary>
        private void buttonAction_Click(object sender, EventArgs e)
        {
            switch (_ePageCurrent)
            {
                case ePAGE.GUIDE:
                    SelectPage(ePAGE.MANUAL);
                    _controlManual.RefreshActivationCode();
                    break;
                case ePAGE.REGISTER:
                    // Both buttons are disabled while the registration is submitted. A failed
                    // submit is logged and the OK page is shown anyway; after a successful submit
                    // this method leaves the page as it is.
                    _controlButtons(false, false);
                    if (_controlRegister.Submit() == false)
                    {
                        Log.WriteLine(Log.Level.ERROR, "Failed to submit user registration");
                        SelectPage(ePAGE.OK);
                    }
                    break;
                case ePAGE.OK:
                case ePAGE.FAILED:
                    // OK and FAILED both close with Retry.
                    DialogResult = DialogResult.Retry;
                    Close();
                    break;
                default:
                    // Example: serial "ABC" is shorter than 12, so the result is Retry. A
                    // 12-character serial with out-of-box time 0 and no upgrade also gives Retry.
                    // Any other case gives OK, and upgrade mode skips the time check.
                    if( (_serial.Length < SERIALNUMBERLENGTH) || ((PInvoke.GetOutOffBoxTime() == 0) && !upgrade)) 
                    {
                        DialogResult = DialogResult.Retry;
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                    }
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Activate button, whose meaning and text depend on the page.
        /// </summary>
        private void buttonActivate_Click(object sender, EventArgs e)
        {
            switch (_ePageCurrent)
            {
                case ePAGE.MANUAL:
                    
                    // Guide, Activate and Close are turned off before RunActivation. A true result
                    // is logged as a failed start and closes the dialog through
                    // buttonAction_Click's default branch.
                    buttonGuide.Hide();
                    buttonActivate.Enabled = false;
                    buttonAction.Enabled = false;
                    if (_controlManual.RunActivation())
                    {
                        Log.WriteLine(Log.Level.ERROR, "Start of Manual activation failed");
                        buttonAction_Click(sender, e);  
                    }
                    break;
                case ePAGE.FAILED:
                    // Save is disabled after one use and writes the file named in ErrorFile; the
                    // Close text and focus point the user to leaving.
                    buttonActivate.Enabled = false;
                    _controlFailed.SaveErrorFile(ErrorFile.ToString());
                    buttonAction.Text = Resources.Close;
                    buttonAction.Focus();
                    break;
                case ePAGE.ONLINE:
                    if (_controlOnline.RunActivation())
                    {
                        Log.WriteLine(Log.Level.ERROR, "Start of Online activation failed");
                        buttonAction_Click(sender, e);
                    }
                    break;
                case ePAGE.SERIAL:
                    // On failure only Close is enabled again; on success both buttons stay
                    // disabled.
                    if (_controlSerial.SetSerial() == false)
                    {
                        Log.WriteLine(Log.Level.ERROR, "Failed to store Serial in scanner");
                        _controlButtons(true, false);
                    }
                    else
                    {
                        _controlButtons(false, false);
                    }
                    break;
                default:
                    // Activate on any other page is logged and closes with OK.
                    Log.WriteLine(Log.Level.ERROR, "Invalid page " + _ePageCurrent + " in buttonActivate_Click");
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
            }   //switch
        }

        private void buttonGuide_Click(object sender, EventArgs e)
        {
            // The guide is reachable only from MANUAL; a click on any other page is logged and
            // closes with OK.
            switch (_ePageCurrent)
            {
                case ePAGE.MANUAL:
                    SelectPage(ePAGE.GUIDE);
                    break;
                default:
                    Log.WriteLine(Log.Level.ERROR, "Invalid page " + _ePageCurrent + " in buttonGuide_Click");
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
            }
        }

        #region __PUBLIC_SECTION__

        /// <summary>
        /// InvokeWizard - start Activation Wizard
        /// </summary>
        /// <param name="scannerHandle">Handle from PI</param>
        /// <param name="srn">Serial Number</param>
        /// <returns>true, if wizard should be invoked</returns>
        public bool InvokeWizard(int scannerHandle, String srn)
        {
            // Must run before the dialog is shown, since Shown reads the page set here. It returns
            // false when ManagedSetup returns nonzero or reports a version below 100. A short
            // serial starts on SERIAL and returns true. Otherwise it returns true only when
            // IsActivated returns 0.
            _scannerHandle = scannerHandle;
            _serial = srn;

            int iversion = 0;
            int ret = PInvoke.ManagedSetup(scannerHandle, ref iversion);
            if (ret != 0)
            {
                Log.WriteLine(Log.Level.ERROR, "Activation Wizard setup failed!");
                return false;
            }

            if (iversion < 100)
            {
                Log.WriteLine(Log.Level.ERROR, "Update WIDEsystem to get proper version of ActivationWizard.dll!");
                return false;
            }
            if (srn.Length < SERIALNUMBERLENGTH)
            {
                _ePageCurrent = ePAGE.SERIAL;
                return true;
            }

            int ScannerStat = PInvoke.IsActivated(scannerHandle);
            if (ScannerStat == 0)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region __EPILOG_SECTION__

        private void FormActivationWizard_HelpButtonClicked(object sender, CancelEventArgs e)
        {
        }
        #endregion

        private void FormActivationWizard_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the request handled keeps it from being passed on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Filled by ManagedGetErrorInfo when FAILED is shown; ErrorFile is read again when Save is
        /// clicked.
        /// </summary>
        StringBuilder ErrorText = new StringBuilder(255);
        readonly StringBuilder ErrorFile = new StringBuilder(255);

        /// <summary>
        /// Refilled by GetCodeTypes each time MANUAL or ONLINE is shown, and read with ToString.
        /// </summary>
        readonly StringBuilder aCode = new StringBuilder("xx");
        readonly StringBuilder mKey = new StringBuilder("xx");
        readonly StringBuilder uKey = new StringBuilder("xx");
    }
}
