using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using Galretia.EmbeddedSetup;
using Ctx.Errors;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.Multipage;
using IxnoRel.TaskEngine;
using Ctx.Np600Usb;
using VelnoTia;
using JalreTix;
using TELSALIA.Logic.TaskWrapper;
using TELSALIA.Logic.TaskWrapper.Preset;
using Nextimage.Dialogs;
using Nextimage.Dialogs.ActivationWizard;
using Nextimage.Dialogs.PrinterManagement;
using Nextimage.Helpers;
using Nextimage.Processes;
using Nextimage.Properties;
using Galretia.SetupPanel;
using Galretia.SetupPanel.Annotations;
using Ctx.Errors.BusinessEngine;
using TELSALIA.GUI.Viewer.Images.Layers;
using IxnoRel.TaskEngine.OperationSettings.Output;
using IxnoRel.Features.DocumentRequest;
using IxnoRel.DocumentBucket.Uploader;
using IxnoRel.Connection.Ping;
using IxnoRel.Cloud.Interfaces;
using IxnoRel.Cloud.Models.Documents;
using IxnoRel.Cloud;
using Nextimage.Dialogs.History;
using IxnoRel.Features.History;
using Nextimage.Dialogs.Clouds;
using Nextimage.Dialogs.Clouds.UploadAndInsert;
using Nextimage.Dialogs.Clouds.UploadAndOpen;
using Galretia.SetupPanel.ActionViews;
using Nextimage.Exceptions;
using IxnoRel.ScanSettings.Setup;
using Nextimage.Dialogs.Setups;
using Galretia.SetupPanel.ActionViewModels;
using System.IO.Compression;

namespace Nextimage
{
  public partial class NEXTImageForm
  {
    private void PrinterSetupToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var businessEngine = BusinessEngine.Instance.GeneralOperations;

      using (var manager = new ManagePrinterPresets(businessEngine.PrinterPropertyInterface))
      {
        manager.ScaleFont();
        manager.SelectedPreset = businessEngine.PrinterSettings.Printer.Value;
        manager.ShowDialog();
        // The preset is reloaded after the dialog whatever its result, since the dialog may have
        // edited or removed the selected preset.
        businessEngine.PrinterPropertyInterface.LoadPreset(businessEngine.PrinterSettings.Printer.Value, true);
      }
    }

    private void OneTouchSetupToolStripMenuItem_Click(object sender, EventArgs e)
    {
      using (OneTouchConfigurationDialog oneTouchConfigurationDialog = new OneTouchConfigurationDialog())
      {
        oneTouchConfigurationDialog.ScaleFont();
        oneTouchConfigurationDialog.ShowDialog();
      }
    }

    private void RegistrationToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (EmbeddedOptions.IsEmbeddedEdition)
      {
        using (FormActivationWizard activate = new FormActivationWizard())
        {
          activate.InvokeWizard(BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle, BusinessEngine.Instance.TaskEngine.PropertyInterface.GetValue<string>("ctxScannerProp_saSerialNumber"));
          if (BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.CobraActivated)
          {
            activate.SetUpgradeMode();
          }
          activate.ScaleFont(); // needs to be done before ShowDialog
          // Retry from the wizard means an upgrade: the app exits with code 7 and touch mode off
          // so the next start is not in touch mode.
          if (activate.ShowDialog() == DialogResult.Retry)
          {
            Environment.ExitCode = 7; // EXIT_CODE_UPGRADE
            AppMode.TouchMode = false;
            Application.Exit();
          }
        };
      }
      else
      {
        ShowProductRegistrationDialog();
      }
    }

    private void AboutNEXTImageToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var aboutBox = !EmbeddedOptions.IsEmbeddedEdition
        ? new AboutBox(userRegistration.Value)
        : new AboutBoxEmbedded() as Form;
      using (aboutBox)
      {
        aboutBox.ScaleFont(); // needs to be done before ShowDialog

        // Abort from the about box closes the main form.
        if (aboutBox.ShowDialog() == DialogResult.Abort)
        {
          // also needed for activation flow
          CloseForm(true);
        }
      }
    }

    private void NEXTImageHelpToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CtxHelpProvider.ShowHelp(this, "Help.htm", string.Empty);
    }

    private void ReleaseNotesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CtxHelpProvider.ShowReleaseNotes(this, string.Empty);
    }

    private void OptionsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ShowOptions();
    }

    private void ShowOptions()
    {
      using (OptionsDialog options = new OptionsDialog())
      {
        options.ScaleFont();
        if (options.ShowDialog() == DialogResult.OK)
        {
          BusinessEngine.Instance.Settings.SaveProgramSettings();
        }
      }

      // HACK: Some settings affect properties in the presets which are shown
      // in the preset drop-down-menu (e.g. text of the "Save" item depends 
      // on the settings 'keep translated files') -> Update items.
      UpdatePresetDropDownMenu(); 

      // Touch mode uses its own font scale; if the options changed the current scale, the view is
      // rebuilt to match.
      if (AppMode.TouchMode && AppMode.CurrentFontScaleFactor != AppMode.TouchFontScaleFactor)
      {
        SetViewMode();
      }

      if (BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value)
      {
        MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
      }
      else
      {
        // With automatic updates off, the update message button is hidden instead of checked.
        messageButton.Visible = false;
      }
   
    }

    private void ProductImprovementProgramToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        CustomerImprovementProgramDialog dlg = new CustomerImprovementProgramDialog();
        dlg.ScaleFont();
        // Any state other than No, including an unset one, shows as participating.
        dlg.ParticipateInProgram = UsageStatisticsConfiguration.Participation != CusParticipation.No;
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          // Only an OK result writes the choice; failures are logged and swallowed so the menu
          // never throws.
          UsageStatisticsConfiguration.Participation = dlg.ParticipateInProgram ? CusParticipation.Yes : CusParticipation.No;
          UsageStatisticsConfiguration.WriteData();
        }
      }
      catch (Exception ex)
      {
        CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, ex.Message + "\r\n" + "   Stacktrace:\r\n" + ex.StackTrace);
      }
    }
    private void OpenMenuItem_Click(object sender, EventArgs e)
    {
      OpenFromFile();
    }

    private void ExitMenuItem_Click(object sender, EventArgs e)
    {
      CloseForm(false);
    }

    private void TouchModeToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (!MainHelper.AllowTouchEditionFeatures)
      {
        // A bit harsh to prevent the operation entirely,
        // but currently that should only be possible by pressing the hotkey (Ctrl+Shift+T).
        return;
      }

      // The menu check mark is the source of the mode; AppMode follows it.
      TouchModeToolStripMenuItem.Checked = !TouchModeToolStripMenuItem.Checked;
      AppMode.TouchMode = TouchModeToolStripMenuItem.Checked;
      if (!AppMode.TouchMode)
      {
        // Crop mode is dropped when leaving touch mode.
        this.ViewerCropMode = false;
      }
      //there might be an resize event while setting the value, so order is important here
      ViewerSetupPanelSplitContainer.Panel2MinSize = defaultPanelWidth;

      // Reset the splitter distance if it's still at default (i.e. it wasn't changed 
      // by the user in desktop mode and the user switched to Touch mode)
      if (Settings.Default.SetupPanelWidth == 290 && !Settings.Default.TouchMode)
      {
        ViewerSetupPanelSplitContainer.SplitterDistance = this.Width - 200;
      }

      SetViewMode();

      // Saved last so a restart opens in the mode just chosen.
      Settings.Default.TouchMode = AppMode.TouchMode; // remember the mode
      Settings.Default.Save();
    }

    private void ActivateTrialToolStripMenuItem_Click(object sender, EventArgs e)
    {

      if (!ProductInformation.OptInTrialStarted)
      {
        if (IxroRo.MessageBox.Show(this, Resources.OptInTrialActivate_Text, Resources.OptInTrialActivate_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
          return;
        }
      }
      
      // The scan settings belong to the mode, so they are saved before the opt-in flag changes and
      // loaded again afterwards; swapping the order would store settings under the wrong trial
      // state.
      TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);//Save the ScanSetting to the current mode before toggleing OptIn
      ActivateTrialToolStripMenuItem.Checked = !ActivateTrialToolStripMenuItem.Checked;
      ProductInformation.OptInTrialEnabled = ActivateTrialToolStripMenuItem.Checked;
      // Toggling the trial can remove the right to touch features, so touch mode is checked again
      // before the mode is reapplied.
      DisableTouchModeIfNotAllowed();
      SetModeNoHistory(MainProvider.StateMachineProperties.Mode, false);
      TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);//Switch to ScanSetting for the current mode

      if (EmbeddedOptions.IsEmbeddedEdition == false)
      {
        // Outside the embedded edition the trial toggle always leaves touch mode and restores the
        // standard logo.
        AppMode.TouchMode = false;
        LogoPictureBox.Image = Resources.Logo;
      }

    }

    private static String CurrentInputStatus
    {
      get
      {
        // Null until the engine is ready, so callers such as SetTitleAndStatus show the bare
        // product name.
        if (!BusinessEngine.IsInstanceReady)
        {
          return null;
        }

        if (MainProvider.StateMachineProperties.IsFileMode)
        {
          // if a multi-page file is open, display the file name of the multi-page file
          if (BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded)
          {
            return BusinessEngine.Instance.MultipageController.MultipageOriginalFileName;
          }
          else if (MainProvider.ImageAvailable)
          {
            return BusinessEngine.Instance.FileOperations.FileReaderInterface.CurrentFile;
          }
        }
        else
        {
          // Outside file mode the input shown is the selected scanner name.
          return BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value;
        }
        return null;
        
      }
    }

    private static String CurrentOutputStatus
    {
      get
      {

        if (!BusinessEngine.IsInstanceReady)
        {
          return null;
        }
        if (MainProvider.StateMachineProperties.IsFileMode)
        {
          // If a multi-page file is saved, display the new file name for the multi-page file
          if (BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded &&
              !String.IsNullOrWhiteSpace(BusinessEngine.Instance.MultipageController.FileNameWhenSaving))
          {
            return BusinessEngine.Instance.MultipageController.FileNameWhenSaving;
          }
          else if (MainProvider.ImageAvailable)
          {
            return BusinessEngine.Instance.FileOperations.DestinationSettings.SaveFileName;
          }
        }
        else if (MainProvider.StateMachineProperties.IsScanMode)
        {
          // Without a save name no output is shown, even for e-mail destinations.
          if (String.IsNullOrEmpty(BusinessEngine.Instance.ScanOperations.DestinationSettings.SaveFileName))
          {
            return null;
          }
          else if (MainProvider.ParamsDestinationCurrent.FileDestination.Value == FileDestinationType.Email)
          {
            return Resources.DestinationEmail;
          }
          return BusinessEngine.Instance.ScanOperations.DestinationSettings.SaveFileName;
        }
        return null;
      }

    }



    public static Boolean RunResident
    {
      get
      {
        // Embedded editions never run resident; otherwise any stored value except "0" counts as
        // on, and a missing value defaults to 1.
        return !EmbeddedOptions.IsEmbeddedEdition &&
               UserInfo.Instance.GetValue(UserInfo.SectionType.Software, "Auto", 1).ToString() != "0";
      }
      set
      {
        UserInfo.Instance.SetValue(UserInfo.SectionType.Software, "Auto", (value ? "1" : "0"));
      }
    }

    /// <summary>
    /// Indicates whether the application has been un-attached from the Twain DataSource.
    /// </summary>
    public Boolean UnattachedTwain
    {
      get
      {
        // In UI-only TWAIN mode the form counts as unattached whatever the stored flag holds.
        return Twain.Argument == TwainArgumentType.UIOnly || unattachedTwain;
      }
      private set
      {
        // SetButtons runs only on a real change, so setting the same value twice does not refresh
        // the toolbar.
        var stateChanged = unattachedTwain != value;
        unattachedTwain = value;
        if (stateChanged)
        {
          SetButtons(MainProvider.StateMachineProperties);
        }
      }
    }

    private Boolean IsBatchAllowed
    {
      get
      {
        // Batch needs a ready engine, no TWAIN, a non-free edition, batch support and a visible
        // batch control; any one false blocks it.
        return BusinessEngine.IsInstanceReady &&
               !Twain.Enabled &&
               MainProvider.CanBatch &&
               !ProductInformation.IsFreeEdition &&
               this.ActionPanelHandler.ActionStateViewModel.IsBatchModeVisible();
      }
    }

    private void SetTitleAndStatus()
    {
      // Title takes the form " Product  -  input  -->  output"; output is added only when an input
      // is present, so a lone output is never shown.
      string title = ' ' + VelnoTiaModule.NextImage.Product.Trim();
      string statusText = " ";

      string inputStatus = CurrentInputStatus;
      if (!string.IsNullOrEmpty(inputStatus))
      {
        title += "  -  " + inputStatus.Trim();
        statusText += inputStatus.Trim();

        string outputStatus = CurrentOutputStatus;
        if (!string.IsNullOrEmpty(outputStatus))
        {
          title += "  -->  " + outputStatus.Trim();
          statusText += "  -->  " + outputStatus.Trim();
        }
      }

      this.Text = title;

      if (TrayNotifyIcon.Visible)
      {
        String notifyString;
        if (Twain.Enabled)
        {
          notifyString = VelnoTiaModule.NextImage.Product.Trim() + " TWAIN ";
          notifyString += " - ";
          if (!String.IsNullOrEmpty(BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value))
          {
            notifyString += BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value.Trim();

          }
          // Longer tray texts are cut to 60 characters plus "...", 63 in all, so the tooltip stays
          // within the length NotifyIcon.Text accepts.
          if (notifyString.Length > 63)
          {
            notifyString = notifyString.Substring(0, 60) + "...";
          }
          TrayNotifyIcon.Text = notifyString;
        }
        else
        {
          notifyString = VelnoTiaModule.NextImage.Product.Trim();
          TrayNotifyIcon.Text = notifyString;
        }
      }

      InputToolStripStatusLabel.Text = statusText;
    }

    private Boolean LoadFile(string fileName)
    {
      var fileOps = BusinessEngine.Instance.FileOperations;

      // fileName can be null (when launching Nextimage from the explorer:
      // "nextimage.exe "%1"")
      if (string.IsNullOrEmpty(fileName))
      {
        return false;
      }

      fileOps.FileReaderInterface.CurrentFile = fileName;
      // Assigning CurrentFile is the load attempt; if the reader rejects the file, CurrentFile
      // keeps another value, so a mismatch with fileName means the load failed and nothing else
      // may change.
      if (fileOps.FileReaderInterface.CurrentFile != fileName)
      {
        // The file could not be loaded
        return false;
      }

      if (!MainProvider.StateMachineProperties.IsFileMode)
      {
        FileModeButton_Click(null, null);
      }

      if (fileOps.FileReaderInterface.IsMultipageFile)
      {
        BusinessEngine.Instance.MultipageController.SetMultipageFile(fileOps.FileReaderInterface.CurrentFile);
        // Returns false even on success for a multi-page file, because the page to show is chosen
        // in the page dialog and queued from there rather than by the ButtonFileOpen event below.
        LoadMultipageFile(true);//If we just loaded the multipage file we ned to start over and open the first page, this does NOT include first time opening an multipage file while another is active (already handled)
        SetButtons(MainProvider.StateMachineProperties);
        return false;
      }

      // Clearing the multi-page file here keeps the controller from pointing at an earlier
      // multi-page file once a single-page file is open.
      BusinessEngine.Instance.MultipageController.SetMultipageFile(null);
      SetButtons(MainProvider.StateMachineProperties);
      BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ButtonFileOpen);
      return true;
    }

    private void LoadMultipageFile(Boolean isNewMultipageFile)
    {
      MultipagePageInfo clickedOnPage;
      try
      {
        // Save thumbnail for active page
        if (!isNewMultipageFile)
        {
          UpdateActivePageThumbnail();
        }

        using (MultipageDialog multipageDialog = new MultipageDialog(BusinessEngine.Instance.MultipageController, isNewMultipageFile))
        {
          multipageDialog.ShowDialog(this);
          clickedOnPage = multipageDialog.PageSelected;
          // A null page means the dialog was closed without a choice, so the current page stays as
          // it is.
          if (clickedOnPage == null)
          {
            return;
          }
        }
      }
      catch (Exception e)
      {
        CtxLog.Log.WriteLine(CtxLog.Log.Level.WARNING, "Failed while showing the multi page dialog:" + e.Message);
        return;
      }

      // Picking the page already shown is ignored only for an open file; for a newly opened file
      // the chosen page is always loaded, even if its number matches.
      if (clickedOnPage.OriginalPageNumber == BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent && !isNewMultipageFile)
      {
        // We clicked on the currently loaded page => ignore
        return;
      }

      // remember presets for current page
      if (!isNewMultipageFile)
      {
        //First grab the HasUnsavedChanges Flag, as we lose it on exiting the importingFile state
        BusinessEngine.Instance.MultipageController.ActivePage.HasUnsavedChanges = BusinessEngine.Instance.FileOperations.ParameterChangedSinceLastSave;
        BusinessEngine.Instance.MultipageController.SavePresetForCurrentPage(MainProvider.Presets);
      }

      DoLoadMultipagePage(clickedOnPage, isNewMultipageFile);
    }

    private void UpdateActivePageThumbnail()
    {
      RectangleF pageCoordinates = Viewer.Tools.Frame.Visible ? Viewer.Tools.Frame.ImageCoordinates : Viewer.Tools.Image.FullCoordinates;
      BusinessEngine.Instance.MultipageController.UpdateActivePageThumbnail(pageCoordinates);
    }

    private static void DoLoadMultipagePage(MultipagePageInfo pageInfo, Boolean isNewMultipageFile)
    {
      if (pageInfo == null)
      {
        return;
      }
      BusinessEngine.Instance.FileOperations.DestinationSettings.SetParametersLoadFile(isNewMultipageFile);

      // Set up a handler to set the presets AFTER the file has been DISPLAYED
      StateMachine.StateChangeHandler handler = null;
      // One-shot handler: it unsubscribes itself on the first NotifyExitImportingFile, so the page
      // presets are applied exactly once, after the page is displayed, and never again on later
      // imports.
      handler = () =>
      {
        BusinessEngine.Instance.StateMachine.NotifyExitImportingFile -= handler;
        BusinessEngine.Instance.MultipageController.LoadPresetForNewPage(MainProvider.Presets, pageInfo);
      };
      // The handler must be attached before the page number is set and the open event queued,
      // otherwise the exit from the importing state could fire before anyone listens.
      BusinessEngine.Instance.StateMachine.NotifyExitImportingFile += handler;

      BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent = pageInfo.OriginalPageNumber;
      BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ButtonFileOpen);
    }

    public void SetModeButtons(PropertyCollection props)
    {
      if (props == null)
      {
        return;
      }
      ScanModeButton.Checked = props.IsScanMode;
      CopyModeButton.Checked = props.IsCopyMode;
      FileModeButton.Checked = props.IsFileMode;
      ShareModeButton.Checked = props.IsShareMode;
    }

    /// <exception cref="ArgumentNullException"><paramref name="props"/> is null.</exception>
    private void SetActionButtonsVisible([NotNull] PropertyCollection props)
    {
      // Unlike SetModeButtons, a null collection is an error here rather than a silent return.
      if (props == null) throw new ArgumentNullException("props");

      UpdateCloseMultipageButton();
      SetViewerSplitBarLocation();
    }

    private Boolean ShowMultipageInfoLabel(PropertyCollection props)
    {
      switch (props.Mode)
      {
        case TaskTab.Visible.Scan: return BusinessEngine.Instance.TaskEngine.IsDocumentOpen && BusinessEngine.Instance.ScanOperations.ShouldOutputMultipageOrSet;
        case TaskTab.Visible.Set: return BusinessEngine.Instance.SetHandler.IsOpen && BusinessEngine.Instance.ScanOperations.ShouldOutputMultipageOrSet;
        case TaskTab.Visible.File: return BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded;
        default:
          return false;
      }
    }

    private string GetMultipageInfoLabelText(PropertyCollection props)
    {
      switch (props.Mode)
      {
        case TaskTab.Visible.Scan:
          return GetMultipageScanInfoLabelText(BusinessEngine.Instance.TaskEngine.PageCount);
        case TaskTab.Visible.Set:
          return GetMultipageScanInfoLabelText(BusinessEngine.Instance.SetHandler.Count);
        case TaskTab.Visible.File:
          return GetMultipageFileInfoLabelText();
        default:
          return String.Empty;
      }
    }

    private string GetMultipageFileInfoLabelText()
    {
      string pageLabel = ExportingMultipageFile ? Resources.NEXTImageForm_MultipageInfo_Saving : Resources.MultipageDialog_Page;

      var fileOperations = BusinessEngine.Instance.FileOperations;

      if (BusinessEngine.Instance.MultipageController.ActivePage == null)
      {
        // Have not "created" the Multipage File yet
        return String.Format("{2}{0} {3} {1}", fileOperations.FileReaderInterface.PageCurrent + 1,
                                               fileOperations.FileReaderInterface.PageCount,
                                               pageLabel,
                                               Resources.MultipageDialog_Pageof);
      }

      if (ExportingMultipageFile)
      {
        return String.Format("{2}{0} {3} {1}", fileOperations.FileReaderInterface.PageCurrent + 1,
                                               fileOperations.FileReaderInterface.PageCount,
                                               pageLabel,
                                               Resources.MultipageDialog_Pageof);
      }

      // Once pages exist, the active page's number and the controller's page count are used
      // instead, also shifted by one.
      return String.Format("{2}{0} {3} {1}",
                           BusinessEngine.Instance.MultipageController.ActivePage.CurrentPageNumber + 1,//Original total page count starts at 0
                           BusinessEngine.Instance.MultipageController.ActivePageCount,
                           pageLabel,
                           Resources.MultipageDialog_Pageof);
    }

    private string GetMultipageScanInfoLabelText(int pageCount)
    {
      // Exactly one page uses the singular text; zero and more use the plural form with the count.
      return (pageCount == 1 ? Resources.MultipageInfoLabel_PageScanned : String.Format(Resources.MultipageInfoLabel_PagesScanned, pageCount)) + Environment.NewLine +
             String.Format(Resources.MultipageInfoLabel_Update, this.ActionPanelHandler.ActionPanelViewModel.Option1Mode.Text) + Environment.NewLine +
             String.Format(Resources.MultipageInfoLabel_Finish, this.ActionPanelHandler.ActionPanelViewModel.FinishMode.Text, this.ActionPanelHandler.ActionStateViewModel.SetModeText.Value);
    }

    private void UpdateUserRegistrationLabel()
    {
      Label userregistrationlabel = UserRegistrationLabel; // Can't seem to access the underlying UserRegistrationLabel directly
      userregistrationlabel.SuspendLayout();
      // The registration label shows only over the logo and never together with the multi-page
      // label, which sits in the same bottom-right corner.
      userregistrationlabel.Visible = LogoPictureBox.Visible && !MultipageInfoLabel.Visible;

      if (userregistrationlabel.Visible)
      {
        userregistrationlabel.Text = userRegistration.Value.RegisteredUserLabelText; // In case of translation 
        Size size = TextRenderer.MeasureText(userregistrationlabel.Text, userregistrationlabel.Font);
        // Five pixels of padding around the measured text, placed 4 pixels inside the viewer
        // border's bottom-right corner.
        userregistrationlabel.Size = new Size(size.Width + 5, size.Height + 5);
        userregistrationlabel.Location = new Point(ViewerBorderPanel.Right - userregistrationlabel.Width - 4, ViewerBorderPanel.Bottom - userregistrationlabel.Height - 4);
      }

      userregistrationlabel.ResumeLayout();
    }

    private void UpdateMultipageInfoLabel(PropertyCollection props)
    {
      MultipageInfoLabel.SuspendLayout();

      bool showInfoLabel = ShowMultipageInfoLabel(props);
      MultipageInfoLabel.Visible = showInfoLabel;
      if (showInfoLabel)
      {
        string labelText = GetMultipageInfoLabelText(props);
        Size size = TextRenderer.MeasureText(labelText, MultipageInfoLabel.Font);
        MultipageInfoLabel.Width = size.Width + 5;
        MultipageInfoLabel.Height = size.Height + 5;
        MultipageInfoLabel.Left = ViewerBorderPanel.Right - MultipageInfoLabel.Width - 4;
        MultipageInfoLabel.Top = ViewerBorderPanel.Bottom - MultipageInfoLabel.Height - 4;
        // Size and position are set from the measured text before the text is assigned, inside
        // SuspendLayout.
        MultipageInfoLabel.Text = labelText;
      }

      MultipageInfoLabel.ResumeLayout();

      // This is the label with the "Registered to" text on it, it's a little silly that the preceding multipageinfo begs us to draw in a different Lable BUT that's just the way it is
      UpdateUserRegistrationLabel();
    }

    private void UpdateMultipageControls(PropertyCollection props)
    {
      if (!BusinessEngine.IsInstanceReady)
      {
        return;
      }
      UpdateMultipageInfoLabel(props);
    }

    private void UpdateCloseMultipageButton()
    {
      // The state properties are null in the designer, so nothing is updated there.
      if (MainProvider.StateMachineProperties == null)
      { // Occurs in the designer
        return;
      }
      if (!BusinessEngine.IsInstanceReady)
      {
        return;
      }

      SetupPanel.UpdateEnabled();
      PresetDownEnabled();
      UpdateMultipageControls(MainProvider.StateMachineProperties);
    }

    private void PresetDownEnabled()
    {
      Boolean presetDownEnabled = false;
      if (BusinessEngine.IsInstanceReady)
      {
        presetDownEnabled = this.ActionPanelHandler.MultipageFile.Value;
        // The preset menu is disabled only when a multi-page file is flagged and a document or set
        // is open.
        presetDownEnabled &= BusinessEngine.Instance.SetHandler.IsOpen || BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
      }
      // Don't activate the preset dropdown in multipage mode, as the presets already displayed 
      // refer to the different pages => It would mix presets of different pages.
      PresetDropDownMenu.Enabled = presetDownEnabled == false;
    }
    /// <summary>
    /// Certain GUI items depend also on the status of 
    /// objects of the MainProvider.
    /// E.g. the availability (enabled/disabled) of the 
    /// undo button depends on the availability of data. 
    /// Update the GUI-state here.
    /// </summary>
    public void StateChanged()
    {
      SetupPanel.UpdateEnabled();
    }

    public void SetButtons(PropertyCollection props)
    {
      if (props == null)
      {
        return;
      }

      // Controls stay disabled while importing, exporting or analyzing a scan; any of these flags
      // turns buttonsEnabled off.
      var buttonsEnabled = !props.State.HasFlag(GuiStateType.ActionImporting) &&
                           !props.State.HasFlag(GuiStateType.ActionExporting) &&
                           !props.State.HasFlag(GuiStateType.ScanAnalyzing);

      SetupPanel.Enabled = buttonsEnabled;

      PresetDropDownMenu.DropDownEnable = buttonsEnabled;
      SetupPanel.DisableCriticalControls = !buttonsEnabled;

      PresetDownEnabled();

      foreach (var button in this.MainToolbar.Items)
      {
        // These toolbar items keep their own enabled state and are left out of the bulk enable.
        if (!button.Equals(RdMenu)
          && !button.Equals(UndoButton)
          && !button.Equals(RedoButton)
          && !button.Equals(messageButton)
          && !button.Equals(historyButton))
        {
          ((ToolStripItem)button).Enabled = buttonsEnabled;
        }
      }

      //We removed the option to register or sign-in a scanner, so that presumes all users are NON twainmode.
      //TWAIN does not support this operations, if it's twain (who isn't by default) that has hidden the modebuttons permanently.
      if (Twain.Enabled)
      {
        FileModeButton.Visible = false;
        CopyModeButton.Visible = false;
        ScanModeButton.Visible = false;
        // no twain
        ShareModeButton.Visible = false;

        cloudQueueButton.Visible = false;
        LeftModeSelectorToolStripSeparator.Visible = false;
        RightModeSelectorToolStripSeparator.Visible = false;
        ModeSelectorShareToolStripSeparator.Visible = false;
        ModeSelectorFileToolStripSeparator.Visible = false;
        ModeSelectorShareToolStripSeparator.Visible = false;
      }
      else
      {
        bool isLicensed = ProductInformation.AllowCloudFeatures;
        ShareModeButton.Visible = isLicensed;
        // The queue button shows only when an image has been set and cloud features are licensed;
        // the non-short-circuit & evaluates both sides.
        cloudQueueButton.Visible = cloudQueueButton.Image != null & isLicensed;
        ModeSelectorShareToolStripSeparator.Visible = isLicensed;
        FileModeButton.Enabled = !ProductInformation.IsFreeEdition;
      }

      // copy-mode and OPEN button should only be available in edit mode or when viewer is empty (PDFs, Batch reuse of presets)
      bool isEditingOrEmpty = props.State.HasFlag(GuiStateType.ActionEditing) || props.State.HasFlag(GuiStateType.ViewerEmpty);
      // Copy mode and Open are offered only while editing or with an empty viewer.
      CopyModeButton.Enabled = isEditingOrEmpty && MainHelper.AllowCopyEditionFeatures;
      // We don't want SCAN to be available (or at least to be discouraged) when we are in Edit or viewerEmpty, so piggyback on same rule (FRYD-633).
      FileModeButton.Enabled = isEditingOrEmpty && MainHelper.AllowScanEditionFeatures;

      this.OpenMenuItem.Enabled = isEditingOrEmpty && !ExportingMultipageFile;

      //Slide the revealdeck panel 
      if (freePanel.Visible)
      {
        freePanel.ViewModel.UpdateButtons(isEditingOrEmpty, ExportingMultipageFile);

      }
      this.ActionPanelHandler.EnableButtons(ExportingMultipageFile);

      HistoryButtonEnable(historyButton.Visible);
      // Everything before this point is updated even while analyzing; the vertical toolbar and
      // multi-page controls are not.
      if (props.State.HasFlag(GuiStateType.ActionAnalyzing))
      {
        // Don't touch anything if we are analyzing
        return;
      }

      EnableVerticalToolbar(props);

      UpdateMultipageControls(props);
    }

    /// <summary>
    /// Delegate used from the setup-panel when media button should be enabled.
    /// </summary>
    /// <param name="sender">NextimageForm-instance.</param>
    /// <param name="enabled">Specifies whether the buttons are available (<code>true</code>) 
    /// or not (<code>false</code>)</param>
    public delegate void MediaButtonEnabledEventHandler(NEXTImageForm sender, bool enabled);

    public event MediaButtonEnabledEventHandler MediaButtonsChanged;

    /// <summary>
    /// Can enable/disable buttons like the refresh-button, the "clear all"-button etc. .
    /// Called from the setup-panel.
    /// A hack in the setup-panel: there we don't have one single place for refreshing the media-buttons,
    /// so we piggy-back on this function.
    /// </summary>
    internal Boolean EnableScanAndMediaButtons(Boolean editingOrEmpty, Boolean multipageSaveInProgress)
    {
      // Both the returned value and the MediaButtonsChanged event report the same flag, so
      // listeners and callers agree.
      bool enabled = editingOrEmpty && !multipageSaveInProgress && !this.unattachedTwain;

      // NEXT-370
      if (MediaButtonsChanged != null)
      {
        MediaButtonsChanged(this, enabled);
      }

      return enabled;
    }

    public void SetViewers(PropertyCollection props)
    {
      if (props.State.HasFlag(GuiStateType.ActionAnalyzing))
      {
        // Don't touch anything if we are analyzing
        return;
      }

      // The viewer is emptied when an import begins and when a scan exports, so an old image is
      // not shown alongside the new one.
      if ((props.State.HasFlag(GuiStateType.ViewerImport) || props.State.HasFlag(GuiStateType.ViewerExport)) && props.State.HasFlag(GuiStateType.ActionImporting))
      {
        Viewer.ClearImage();
      }
      else if ((props.State.HasFlag(GuiStateType.Scan) && props.State.HasFlag(GuiStateType.ActionExporting)))
      {
        Viewer.ClearImage();
      }

      if (!MainProvider.ImageAvailable && props.State.HasFlag(GuiStateType.File))
      {
        // With no image in file mode the zoom text reads as zero percent.
        this.ZoomText.Text = string.Format("0 {0}", Resources.Percent);
      }

      bool showViewer = props.State.HasFlag(GuiStateType.ViewerImport) || props.State.HasFlag(GuiStateType.ViewerExport);
      UpdateViewerArea(showViewer);

      if (!props.State.HasFlag(GuiStateType.ActionAnalyzing))
      {
        // Also update status line
        SetTitleAndStatus();
      }

      // Setup panel treats the viewer as having an image only in the editing state.
      SetupPanel.ViewerHasImage = props.State.HasFlag(GuiStateType.ActionEditing);
    }

    private void UpdateViewerArea(Boolean showViewer)
    {
      if (showViewer)
      {
        ViewerHost.Visible = true;
        LogoPictureBox.Visible = false;
      }
      else
      {
        LogoPictureBox.Visible = true;
        ViewerHost.Visible = false;
      }

      UpdateUserRegistrationLabel();
    }
  }
}
