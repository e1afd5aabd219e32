/*
 * Runs the scanner activation dialog page by page. Eight page controls share one panel, and
 * SelectPage shows one of them at a time while it rewires that page's events and sets the
 * captions, visibility and enablement of the two lower buttons. InvokeWizard runs first: it sets
 * up the native library and picks the start page, which the Shown handler then selects. Pages
 * report results through the _controlLastStep overloads and toggle buttons through
 * _controlButtons, while the click handlers branch on _ePageCurrent. The serial, the upgrade flag
 * and the native text buffers are shared across pages, and every close path sets DialogResult to
 * Retry or OK.
 */
using Nextimage.Dialogs.ActivationWizard.Pages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Nextimage.Dialogs.ActivationWizard
{
  public partial class FormActivationWizard : Form
  {
    /// <summary>
    /// Minimum serial length. A shorter serial makes InvokeWizard start on the serial page, and
    /// makes the Close path in buttonAction_Click's default branch return Retry.
    /// </summary>
    public static int SERIALNUMBERLENGTH = 12;
    List<Control> _listControls;
    /// <summary>
    /// Built on first use, in the same order as ePAGE, and read by AutoSizeWizard and
    /// AddControlsToPanel.
    /// </summary>
    List<Control> ListControls
    {
      get
      {
        if (_listControls == null)
        {
          _listControls = new List<Control>();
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


    SelectType _controlSelectType = new SelectType();
    Manual _controlManual = new Manual();
    Online _controlOnline = new Online();
    Register _controlRegister = new Register();
    Ok _controlOk = new Ok();
    Failed _controlFailed = new Failed();
    Serial _controlSerial = new Serial();
    Guide _controlGuide = new Guide();
    /// <summary>
    /// Starts as the serial passed to InvokeWizard, is replaced after a successful serial page, and
    /// is shown on the select, register and guide pages.
    /// </summary>
    string _serial = "";
    /// <summary>
    /// Filled by ManagedGetErrorInfo on entry to the failed page. ErrorFile is later handed to
    /// SaveErrorFile.
    /// </summary>
    StringBuilder ErrorText = new StringBuilder(255);
    StringBuilder ErrorFile = new StringBuilder(255);
    /// <summary>
    /// Output buffers for GetCodeTypes; the initial text only seeds the StringBuilder that the
    /// native call writes into.
    /// </summary>
    StringBuilder aCode = new StringBuilder("xx");
    StringBuilder mKey = new StringBuilder("xx");
    StringBuilder uKey = new StringBuilder("xx");

    /// <summary>
    /// SELECT is zero, so _ePageCurrent starts on the select page unless InvokeWizard sets SERIAL.
    /// </summary>
    public enum ePAGE
    {
      SELECT=0,
      MANUAL,
      ONLINE,
      REGISTER,
      OK,
      FAILED,
      SERIAL,
      GUIDE
    };
    ePAGE _ePageCurrent;
    

    /// <summary>
    /// InitializeComponent must run first, because Initialize measures panelTop and adds the pages
    /// to it.
    /// </summary>
    public FormActivationWizard()
    {
      InitializeComponent();

      Initialize();
    }

    int _scannerHandle;

    /// <summary>
    /// Set by SetUpgradeMode. It picks the Activate caption, the key shown on the online page, and
    /// whether a zero out-of-box time forces Retry on close.
    /// </summary>
    bool upgrade = false;

    public void SetUpgradeMode()
    {
      Text = Nextimage.Properties.Resources.ScannerUpgrade;
      _controlSelectType.SetUpgradeMode();
      upgrade = true;
    }


    /// <summary>
    /// Pages are sized before being added to panelTop. Only the long-lived selector event is wired
    /// here; per-page events are wired in SelectPage.
    /// </summary>
    void Initialize()
    {
      AutoSizeWizard();

      AddControlsToPanel();

      SubscribeToDelegates();
    }

    /// <summary>
    /// Example: a 400x300 panel and a largest page of 500x280 give NewSize 500x300, so every page
    /// becomes 500x300 and the form grows by 100x0.
    /// </summary>
    void AutoSizeWizard()
    {
      Size NewSize = panelTop.Size;

      foreach (Control c in ListControls)
      {
        Size s = c.Size;

        NewSize.Height = Math.Max(NewSize.Height, s.Height);
        NewSize.Width = Math.Max(NewSize.Width, s.Width);
      }

      foreach (Control c in ListControls)
      {
        c.Size = NewSize;
      }
      FormBorderStyle saveBorderStyle = FormBorderStyle;

      FormBorderStyle = FormBorderStyle.Sizable;

      // The border style is made Sizable only for this size change and restored right after.
      Size += (NewSize - panelTop.Size);

      FormBorderStyle = saveBorderStyle;
    }

    void AddControlsToPanel()
    {
      foreach (Control c in ListControls)
      {
        panelTop.Controls.Add(c);
      }
    }


    void SubscribeToDelegates()
    {
      _controlSelectType.evButtonSelector += new SelectType.ButtonSelectorHandler(_controlSelectType_evButtonSelector);

    }


    /// <summary>
    /// Shows the start page chosen by InvokeWizard (SELECT by default).
    /// </summary>
    private void FormActivationWizard_Shown(object source, System.EventArgs ev)
    {
      CenterToScreen();

      SelectPage(_ePageCurrent);
    }

    /// <summary>
    /// Shows one page. It first removes the handlers that were added when the current page was
    /// entered, so a page visited again does not fire each handler twice. Then it prepares the new
    /// page and its buttons and adds that page's handlers.
    /// </summary>
    void SelectPage(ePAGE ePageSelect)
    {
      // first unsubscribe to event handlers!
      SuspendLayout();

      #region Unsubscribe
      // On the first call nothing was subscribed yet; removing a delegate that is not in the
      // invocation list does nothing.
      switch (_ePageCurrent)
      {
        case ePAGE.SELECT:
          _controlSelectType.evNextStep -= new SelectType.NextStepHandler(_controlLastStep);
          _controlSelectType.evButtonHandler -= new SelectType.ButtonHandler(_controlButtons);
          break;
        case ePAGE.MANUAL:
          _controlManual.evNextStep -= new Manual.NextStepHandler(_controlLastStep);
          _controlManual.evButtonHandler -= new Manual.ButtonHandler(_controlButtons);
          break;
        case ePAGE.ONLINE:
          _controlOnline.evNextStep -= new Online.NextStepHandler(_controlLastStep);
          _controlOnline.evButtonHandler -= new Online.ButtonHandler(_controlButtons);
          break;
        case ePAGE.OK:
          _controlOk.evButtonHandler -= new Ok.ButtonHandler(_controlButtons);
          break;
        case ePAGE.SERIAL:
          _controlSerial.evNextStep -= new Serial.NextStepHandler(_controlLastStep);
          _controlSerial.evButtonHandler -= new Serial.ButtonHandler(_controlButtons);
          break;
      }
      #endregion
      Control controlFront = null;

      switch (ePageSelect)
      {
        case ePAGE.SELECT:
          {
            // The select page gets the serial and the native out-of-box time on every visit.
            _controlSelectType.SetInfo(_serial, PInvoke.GetOutOffBoxTime());

            controlFront = _controlSelectType;

            buttonActivate.Visible = false;
            // The caption is set here while the button is still hidden, so later pages that show
            // the button without setting text inherit the activate or upgrade wording.
            buttonActivate.Text = upgrade ? Nextimage.Properties.Resources.Upgrade : Nextimage.Properties.Resources.Activate;

            _controlButtons(true, false);


            _controlSelectType.evNextStep += new SelectType.NextStepHandler(_controlLastStep);
            _controlSelectType.evButtonHandler += new SelectType.ButtonHandler(_controlButtons);
          }
          break;
        case ePAGE.MANUAL:
          {
            // The manual page shows the activation code. Activate stays disabled until the page
            // enables it through _controlButtons.
            PInvoke.GetCodeTypes(aCode, mKey, uKey);
            _controlManual.SetInfo(aCode.ToString());

            controlFront = _controlManual;

            buttonActivate.Visible = true;
            buttonActivate.Enabled = false;
            buttonGuide.Visible = true;

            _controlManual.evNextStep += new Manual.NextStepHandler(_controlLastStep);
            _controlManual.evButtonHandler += new Manual.ButtonHandler(_controlButtons);
          }
          break;

        case ePAGE.ONLINE:
          {
            PInvoke.GetCodeTypes(aCode, mKey, uKey);
            // In upgrade mode the online page gets the upgrade key; otherwise it gets the model
            // key.
            _controlOnline.SetInfo(upgrade ? uKey.ToString() : mKey.ToString());

            controlFront = _controlOnline;

            buttonActivate.Visible = true;

            _controlButtons(true, false);

            _controlOnline.evNextStep += new Online.NextStepHandler(_controlLastStep);
            _controlOnline.evButtonHandler += new Online.ButtonHandler(_controlButtons);

          }
          break;
        case ePAGE.REGISTER:
          {
            buttonActivate.Visible = false;
            buttonAction.Text = Nextimage.Properties.Resources.Next;

            _controlButtons(true, false);          

            _controlRegister.SetInfo(_serial);

            controlFront = _controlRegister;

            _controlRegister.evNextStep += new Register.NextStepHandler(_controlLastStep);           
          }
          break;
        case ePAGE.OK:
          {
            buttonAction.Text = Nextimage.Properties.Resources.Close;
            buttonActivate.Visible = false;

            controlFront = _controlOk;
            _controlOk.evButtonHandler += new Ok.ButtonHandler(_controlButtons);
            // Entering the OK page asks the scanner to reboot; a failed reboot is only logged and
            // the page is still shown.
            if (! _controlOk.RebootScanner())
            {
              CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Unable to reboot the scanner after successful activation");
            }
          }
          break;
        case ePAGE.FAILED:
          {
            // The native error text and file are fetched before the page is shown. Activate
            // becomes Save, and both buttons are enabled.
            PInvoke.ManagedGetErrorInfo(ErrorText, ErrorFile);
            buttonActivate.Text = Nextimage.Properties.Resources.Save;
            buttonActivate.Visible = true;
            _controlButtons(true, true);
            _controlFailed.SetInfo(ErrorText.ToString());

            controlFront = _controlFailed;
          }
          break;
        case ePAGE.SERIAL:
          {
            buttonActivate.Text = Nextimage.Properties.Resources.SetSerialNumber;
            buttonActivate.Visible = true;

            _controlButtons(true, false);
            controlFront = _controlSerial;
            _controlSerial.evNextStep += new Serial.NextStepHandler(_controlLastStep);
            _controlSerial.evButtonHandler += new Serial.ButtonHandler(_controlButtons);

          }
          break;
        case ePAGE.GUIDE:
          {
            controlFront = _controlGuide;

            buttonAction.Text = Nextimage.Properties.Resources.Close;
            buttonActivate.Visible = false;
            buttonGuide.Visible = false;
            _controlButtons(true, false);

            // The placeholder text only sizes the buffer that GetHWID writes into.
            StringBuilder hw = new StringBuilder("xxxx-xxxx-xxxx-xxxx-xxxx-xxxx-xxxx");
            PInvoke.GetHWID(hw);

            _controlGuide.SetInfo(_serial, hw.ToString());

          }
          break;
        default:
          {
            CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Invalid page " + ePageSelect);
            buttonAction.Text = Nextimage.Properties.Resources.Close;
            // An unknown page falls back to showing the select control with a Close button.
            controlFront = _controlSelectType;

            _controlButtons(true, false);
          }
          break;
      }
      // Updated only after rewiring, because the unsubscribe switch at the top must see the page
      // being left.
      _ePageCurrent = ePageSelect;

      buttonAction.Visible = true;
      buttonAction.Focus();

      // Hides every page except controlFront, which every branch sets.
      foreach (Control c in panelTop.Controls)
      {
        c.Visible = (c == controlFront);
      }
      ResumeLayout();
    }


    /// <summary>
    /// Handles the online or offline choice. For online, a true result from GetPreActivation is
    /// logged as a failed start and handled like the Close button on the select page (Retry or OK
    /// by the serial and out-of-box check). Offline goes to the manual page.
    /// </summary>
    private void _controlSelectType_evButtonSelector(bool Online)
    {
      if (Online == true)
      {
        if (_controlSelectType.GetPreActivation())
        {
          // PreActivation is not started!
          CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Unable to start PreActivation");
          buttonAction_Click(null, null);
        }

      }
      else
        SelectPage(ePAGE.MANUAL);

    }

    /// <summary>
    /// The first flag enables buttonAction (Close/Next) and the second enables buttonActivate.
    /// Pages call this through their ButtonHandler events.
    /// </summary>
    private void _controlButtons(bool cancel, bool ok)
    {
      buttonAction.Enabled = cancel;
      buttonActivate.Enabled = ok;
    }




    /// <summary>
    /// Handles the bool result a page reports. Which overload a page's event binds to follows the
    /// signature of that page's NextStepHandler delegate.
    /// </summary>
    private void _controlLastStep(bool Success)
    {
      switch (_ePageCurrent)
      {
        case ePAGE.SERIAL:
          {
            if (Success)
            {
              // The entered serial is stored before returning to the select page, so SetInfo there
              // shows it.
              _serial = _controlSerial.GetSerial();
              SelectPage(ePAGE.SELECT);
            }
            else
            {
              SelectPage(ePAGE.FAILED);
            }
          }
          break;
        case ePAGE.ONLINE:
          {
            if (Success)
            {
              if (!_controlOk.RebootScanner())
              {
                CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Failed to initiate reboot of scanner");
              }
              // A successful online activation asks for a scanner reboot and then moves to
              // registration; a failed reboot is only logged.
              SelectPage(ePAGE.REGISTER);
            }
            else
              SelectPage(ePAGE.FAILED);
          }
          break;

        // These handles the register result
        case ePAGE.REGISTER:
          {
            // register cannot fail!
            SelectPage(ePAGE.OK);
          }
          break;

        default:
          {
            // Covers the manual page and any other page: success goes to OK and failure goes to
            // FAILED.
            if (Success)
              SelectPage(ePAGE.OK);
            else
              SelectPage(ePAGE.FAILED);
          }
          break;
      }
    }

    /// <summary>
    /// Handles a requested next page; only valid while the select page is current
    /// </summary>
    /// <param name="NextPage"></param>
    private void _controlLastStep(ePAGE NextPage)
    {
      // Any current page other than SELECT is logged as an internal error and leads to FAILED.
      switch (_ePageCurrent)
      {
        case ePAGE.SELECT:
          {
            switch (NextPage)
            {
              case ePAGE.REGISTER:
                {
                  // Going straight from selection to registration also requests the reboot, as
                  // after a successful online activation.
                  if (!_controlOk.RebootScanner())
                  {
                    CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Failed to initiate reboot of scanner");
                  }
                  SelectPage(ePAGE.REGISTER);
                }
                break;

              case ePAGE.ONLINE:
              case ePAGE.FAILED:
                SelectPage(NextPage);
                break;

              default:
                {
                  CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Internal activation error - next page is " + NextPage);
                  SelectPage(ePAGE.FAILED);
                }
                break;
            }
          }
          break;

        default:
          {
            CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Internal activation error - current page is " +_ePageCurrent);
            SelectPage(ePAGE.FAILED);
          }
          break;
      }
    }

    /// <summary>
    /// The meaning of the main button depends on the current page: back, submit, or close.
    /// </summary>
    private void buttonAction_Click(object sender, EventArgs e)
    {
      switch (_ePageCurrent)
      {
        case ePAGE.GUIDE:
          {
            SelectPage(ePAGE.MANUAL);
            // The activation code is refreshed after SelectPage has shown the manual page and
            // filled it from GetCodeTypes.
            _controlManual.RefreshActivationCode();
          }
          break;
        case ePAGE.REGISTER:
          {
            // Both buttons are disabled during submission. If submission fails, the wizard jumps
            // to OK; otherwise the move to OK comes through the register page's next-step event.
            _controlButtons(false, false);
            if(! _controlRegister.Submit())
            {
              CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Failed to submit user registration");
              SelectPage(ePAGE.OK);
            }
          }
          break;
        
        case ePAGE.OK:
        case ePAGE.FAILED:
          DialogResult = DialogResult.Retry;
          Close();
          break;

        default:
          {
            // Example: serial "ABC" (3 < 12) gives Retry. A 12-character serial with out-of-box
            // time 0 gives Retry unless in upgrade mode. Otherwise the result is OK.
            if (_serial.Length < SERIALNUMBERLENGTH || (PInvoke.GetOutOffBoxTime() == 0 && !upgrade))
              DialogResult = DialogResult.Retry;
            else
              DialogResult = DialogResult.OK;
            Close();
          }
          break;
      }
    }

    /// <summary>
    /// The meaning of the Activate button depends on the current page: start activation, save the
    /// error file, or store the serial.
    /// </summary>
    private void buttonActivate_Click(object sender, EventArgs e)
    {
      switch (_ePageCurrent)
      {
        case ePAGE.MANUAL:
          {
            // Guide is hidden and both buttons are disabled while manual activation runs. A true
            // return from RunActivation is logged as a failed start and handled like Close.
            buttonGuide.Hide();
            buttonActivate.Enabled = false;
            buttonAction.Enabled = false;
            if (_controlManual.RunActivation())
            {
              CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Start of Manual activation failed");
              buttonAction_Click(sender, e);
            }
          }
          break;
        case ePAGE.FAILED:
          {
            buttonActivate.Enabled = false;
            // After saving, the main button reads Close; pressing it on the failed page returns
            // Retry.
            _controlFailed.SaveErrorFile(ErrorFile.ToString());
            buttonAction.Text = Nextimage.Properties.Resources.Close;
            buttonAction.Focus();
          }
          break;

        case ePAGE.ONLINE:
          {
            if (_controlOnline.RunActivation())
            {
              CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Start of Online activation failed");
              buttonAction_Click(sender, e);
            }

          }
          break;

        case ePAGE.SERIAL:
          {
            // If storing fails, only Close is re-enabled. On success both buttons stay disabled
            // until the serial page reports its next step.
            if (!_controlSerial.SetSerial())
            {
              CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Failed to store Serial in scanner");
              _controlButtons(true, false);
            }
            else
            {
              _controlButtons(false, false);
            }
          }
          break;
        default:
          {
            CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Invalid page " + _ePageCurrent + " in buttonActivate_Click");
            DialogResult = DialogResult.OK;
            Close();
          }
          break;
      }
    }

    /// <summary>
    /// The guide is reachable only from the manual page; from any other page the dialog closes with
    /// OK.
    /// </summary>
    private void buttonGuide_Click(object sender, EventArgs e)
    {
      if (_ePageCurrent == ePAGE.MANUAL)
      {
        SelectPage(ePAGE.GUIDE);
      }
      else
      {
        CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Invalid page " + _ePageCurrent + " in buttonGuide_Click");
        DialogResult = DialogResult.OK;
        Close();
      }
    }

    /// <summary>
    /// Returns true when the wizard must be shown. It returns false when setup fails, when the
    /// reported version is below 100, or when the scanner is already activated. Example: srn "123"
    /// sets the start page to SERIAL and returns true without checking activation.
    /// </summary>
    public bool InvokeWizard(int scannerHandle, string srn)
    {
      _scannerHandle = scannerHandle;
      _serial = srn;
      int version = 0;
      if (PInvoke.ManagedSetup(scannerHandle, ref version) != (int)SetupRetval.OK)
      {
        CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Activation Wizard setup failed!");
        return false;
      }


      if (version < 100)
      {
        CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Update WIDEsystem to get proper version of ActivationWizard.dll!");
        return false;
      }
      if (srn.Length < SERIALNUMBERLENGTH)
      {
        _ePageCurrent = ePAGE.SERIAL;
        return true;
      }

      if (PInvoke.IsActivated(scannerHandle) == 0)      // = must enter ActivationWizard
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Catch HELP from help-button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormActivationWizard_HelpButtonClicked(object sender, CancelEventArgs e)
    {
    }

    /// <summary>
    /// Catch HELP from F1-key
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="hlpevent"></param>
    private void FormActivationWizard_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // Marking the event handled stops the F1 help request from going any further.
      hlpevent.Handled = true;
    }

    /// <summary>
    /// Disposes the designer container before the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
