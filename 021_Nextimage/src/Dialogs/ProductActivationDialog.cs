/*
 * Modal dialog that shows the registered user, email and current edition, and lets the user
 * activate or upgrade. Run and ShowEmbedded create it, scale its font and show it modally. The
 * constructor saves the global touch mode and font scale, and OnClosing writes them back. On Shown
 * and after each activation attempt, UpdateUpgradeTexts picks the explanation, button text and
 * title from ProductInformation.Edition. Closing also shuts the program down when the edition does
 * not allow running.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxroRo;
using IxroRo.MessageBox;
using IxnoRel.Features;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine.Interfaces;
using Nextimage.ExtensionMethods;
using Nextimage.Helpers;
using Nextimage.Properties;

namespace Nextimage.Dialogs
{
  public partial class ProductActivationDialog : Form
  {
    /// <summary>
    /// Touch mode and font scale captured at construction; OnClosing restores them, so toggles made
    /// while the dialog is open do not outlast it.
    /// </summary>
    private bool savedTouchMode;
    private float savedCurrentFontScaleFactor = 1f;
    private ProductInformation.EditionEnum savedVersion;

    private readonly IScannerPropertyInterface scanner;
    private readonly UserRegistration userRegistration;
    private readonly string originalText;

    private ProductActivationDialog(IScannerPropertyInterface scanner, UserRegistration userRegistration)
    {
      this.InitializeComponent();

      this.scanner = scanner;
      this.userRegistration = userRegistration;
      // Captured before any edition-specific title is set, so UpdateUpgradeTexts can return to the
      // designer title.
      this.originalText = this.Text;

      this.Initialize();
    }

    /// <summary>
    /// Shows the dialog modally over parent; the using block disposes it once ShowDialog returns.
    /// </summary>
    public static DialogResult Run(IWin32Window parent, IScannerPropertyInterface scanner, UserRegistration userRegistration)
    {
      using (ProductActivationDialog dialog = new ProductActivationDialog(scanner, userRegistration))
      {
        dialog.ScaleFont();
        return dialog.ShowDialog(parent);
      }
    }

    /// <summary>
    /// Variant without an owner, centered on screen. The Shown handler later rewrites the button
    /// text for every listed edition, so the Cancel text remains only for an edition reaching the
    /// default case.
    /// </summary>
    public static DialogResult ShowEmbedded(IScannerPropertyInterface scanner, UserRegistration userRegistration)
    {
      using (ProductActivationDialog dialog = new ProductActivationDialog(scanner, userRegistration))
      {
        dialog.ScaleFont();

        dialog.StartPosition = FormStartPosition.CenterScreen;
        dialog.PostponeOkButton.Text = Resources.Cancel;
        return dialog.ShowDialog();
      }
    }

    private void Initialize()
    {
      this.savedVersion = ProductInformation.Edition;
      this.savedTouchMode = AppMode.TouchMode;
      this.savedCurrentFontScaleFactor = AppMode.CurrentFontScaleFactor;

      this.UpdateRegisteredUserTexts();
      this.PostponeOkButton.Text = Resources.ProductActivationDialogPostpone;
      this.TouchModeButton.Visible = false;
    }

    /// <summary>
    /// Edition texts are filled when the form is shown, not in the constructor; layout is suspended
    /// while several texts change.
    /// </summary>
    private void SerialNumberDialog_Shown(object sender, EventArgs e)
    {
      this.SuspendLayout();
      this.UpdateUpgradeTexts();
      this.ResumeLayout();
    }

    private void UpdateRegisteredUserTexts()
    {
      this.textBoxRegisteredUser.ReadOnly = true;
      this.textBoxEmail.ReadOnly = true;

      this.textBoxRegisteredUser.Text = this.userRegistration.FullName;
      this.textBoxEmail.Text = this.userRegistration.Email;
    }

    /// <summary>
    /// Example: Trial with 5 hours left formats 5 into the trial text and offers Postpone, while
    /// None and Free offer OK with the not-registered text. The default case leaves the button text
    /// as it was.
    /// </summary>
    private void UpdateUpgradeTexts()
    {
      this.textBoxCurrentEdition.Text = ProductInformation.Edition.GetName();

      switch (ProductInformation.Edition)
      {
        case ProductInformation.EditionEnum.None:
        case ProductInformation.EditionEnum.Free:
          this.labelExplainingText.Text = Resources.ProductActivationDialogTextNotRegistred;
          this.PostponeOkButton.Text = Resources.ProductActivationDialogOk;
          break;

        case ProductInformation.EditionEnum.Trial:
          this.labelExplainingText.Text = string.Format(Resources.ProductActivationDialogTextTrialHours, ProductInformation.TrialHoursLeft);
          this.PostponeOkButton.Text = Resources.ProductActivationDialogPostpone;
          break;

        case ProductInformation.EditionEnum.ScanArchive:
          this.labelExplainingText.Text = Resources.ProductActivationDialogTextUpgradePossible;
          this.PostponeOkButton.Text = Resources.ProductActivationDialogOk;
          break;

        case ProductInformation.EditionEnum.Repro:
        case ProductInformation.EditionEnum.ScanArchive2ReproUpgrade:
          this.labelExplainingText.Text = Resources.ProductActivationDialogTextFullVersion;
          this.PostponeOkButton.Text = Resources.ProductActivationDialogOk;
          break;

        default:
          this.labelExplainingText.Text = Resources.ProductActivationDialogTextNotRegistred;
          break;
      }

      // ScanArchive, Repro and the upgrade edition get the upgrade title; all other editions fall
      // back to the saved original title.
      switch (ProductInformation.Edition)
      {
        case ProductInformation.EditionEnum.ScanArchive:
          this.Text = Resources.ProductActivationDialogTitleUpgrade;
          break;

        case ProductInformation.EditionEnum.Repro:
        case ProductInformation.EditionEnum.ScanArchive2ReproUpgrade:
          this.Text = Resources.ProductActivationDialogTitleUpgrade;
          break;

        case ProductInformation.EditionEnum.None:
        case ProductInformation.EditionEnum.Trial:
        case ProductInformation.EditionEnum.Free:
        default:
          this.Text = this.originalText;
          break;
      }
    }

    /// <summary>
    /// Example: touch mode was on when the dialog opened, but the edition now disallows touch.
    /// Cancel on the warning keeps the dialog open. OK lets it close with touch mode off and the
    /// saved font scale restored.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);

      if (this.savedTouchMode && !ProductInformation.AllowTouch())
      {
        if (IxroRo.MessageBox.MessageBox.ShowDialog(this, Resources.EditionWarningTouchWithoutTouchLicense, Resources.EditionScanArchive, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
        {
          e.Cancel = true;
          return;
        }
      }

      AppMode.TouchMode = this.savedTouchMode && ProductInformation.AllowTouch();
      AppMode.CurrentFontScaleFactor = this.savedCurrentFontScaleFactor;
    }

    /// <summary>
    /// None, Trial and Free run the wizard as a first activation; any other edition runs it as an
    /// upgrade.
    /// </summary>
    private async void RegisterButton_Click(object sender, EventArgs e)
    {
      switch (ProductInformation.Edition)
      {
        case ProductInformation.EditionEnum.None:
        case ProductInformation.EditionEnum.Trial:
        case ProductInformation.EditionEnum.Free:
          await this.RunActivationWizard(false);
          break;

        case ProductInformation.EditionEnum.ScanArchive:
        case ProductInformation.EditionEnum.ScanArchive2ReproUpgrade:
        case ProductInformation.EditionEnum.Repro:
        default:
          await this.RunActivationWizard(true);
          break;
      }
    }


    private async Task RunActivationWizard(bool upgrade)
    {
      // Disabling the form blocks a second click while activation is awaited.
      this.Enabled = false;

      try
      {
        await CobraHelper.ActivateNextimage(this.Handle, this.scanner, upgrade);
        ProductInformation.Update(this.scanner); // We want the current version in the dialog
      }
      finally
      {
        // Runs even if activation throws, so the form is re-enabled and shows the refreshed
        // edition; the exception still propagates to the caller.
        this.SuspendLayout();
        this.Enabled = true;
        this.UpdateUpgradeTexts();
        this.ResumeLayout();
      }
    }

    private void PostponeOkButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private async void ProductActivationDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      if (hlpevent.Handled == false)
      {
        await WebsiteHelper.OpenHelp(this);
        hlpevent.Handled = true;
      }
    }

    private async void ProductActivationDialog_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      await WebsiteHelper.OpenHelp(this);
    }

    /// <summary>
    /// Runs when the dialog closes, including through Postpone; if the current edition does not
    /// allow running, the whole program is closed.
    /// </summary>
    private void ProductActivationDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (!ProductInformation.AllowRunning())
      {
        ShutdownHelper.CloseProgram();
      }
    }

    /// <summary>
    /// Switches the global touch mode and its font scale (2.0 when on, 1.0 when off), then rescales
    /// and recenters the dialog; OnClosing restores the saved values.
    /// </summary>
    private void TouchModeButton_Click(object sender, EventArgs e)
    {
      AppMode.TouchMode = !AppMode.TouchMode;
      this.SetTouchModeButtonText();
      AppMode.CurrentFontScaleFactor = AppMode.TouchMode ? 2.0f : 1.0f;
      this.ScaleFont();
      this.CenterToParent();
    }

    private void SetTouchModeButtonText()
    {
      this.TouchModeButton.Text = AppMode.TouchMode ? Resources.ExitTouchScreenMode : Resources.TouchScreenMode;
    }

    /// <summary>
    /// After a successful registration, uploads the trimmed scanner serial only when the engine is
    /// ready, the scanner is not a demo scanner and the serial is non-empty. The user texts are
    /// refreshed either way.
    /// </summary>
    private void ChangeEmailButton_Click(object sender, EventArgs e)
    {
      if (this.userRegistration.Register(this, Thread.CurrentThread.CurrentUICulture))
      {
        if (BusinessEngine.IsInstanceReady && !BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.IsDemoScanner)
        {
          string serialNumber = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.ScannerSerial.Trim();

          if (serialNumber.Length > 0)
          {
            this.userRegistration.UploadScannerSerial(serialNumber);
          }
        }
      }

      this.UpdateRegisteredUserTexts();
    }
  }
}
