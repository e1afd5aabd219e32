namespace Nextimage
{
  /// <summary>
  /// Summary description for NextimageForm.
  /// </summary>
  public partial class NextimageForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Layout is suspended throughout so resource values apply before any relayout.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NextimageForm));
      ViewerSetupPanelSplitContainer = new IxroRo.SplitContainerSimple();
      ViewerBorderPanel = new IxroRo.BorderPanel();
      MultipageInfoLabel = new Nextimage.Controls.InfoLabelControl();
      UserRegistrationLabel = new System.Windows.Forms.Label();
      MeasureToolLabel2 = new System.Windows.Forms.Label();
      MeasureToolLabel = new System.Windows.Forms.Label();
      ViewerHost = new System.Windows.Forms.Integration.ElementHost();
      Viewer = new TELSALIA.GUI.Viewer.MemoryViewer();
      LogoPictureBox = new Galretia.SetupPanel.LogoControl();
      SetupPanelLayoutPanel = new IxroRo.TableLayoutPanelSimple();
      PresetDropDownMenu = new IxroRo.ComboBox();
      freePanel = new Galretia.SetupPanel.FreePanel();
      SetupPanel = new Galretia.SetupPanel.MainControl();
      actionPanel = new Galretia.SetupPanel.ActionPanel.ActionPanel();
      ToolTip = new System.Windows.Forms.ToolTip(components);
      MainTableLayoutPanel = new IxroRo.TableLayoutPanelSimple();
      MainToolbar = new System.Windows.Forms.ToolStrip();
      FileMenu = new System.Windows.Forms.ToolStripDropDownButton();
      OpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      ExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ViewMenu = new System.Windows.Forms.ToolStripDropDownButton();
      MaximizeImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      FullScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      TouchModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ToolsMenu = new System.Windows.Forms.ToolStripDropDownButton();
      PrinterSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      oneTouchSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      EmailSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      ImagePropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      OptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      RemoteControlOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ProductImprovementProgramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      CalibrateScannerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      WideSystemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      NetworkSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      SleepTimerSetupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      DateTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      SelectLanguageStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      SoftwareUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ExportServiceFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      RdMenu = new System.Windows.Forms.ToolStripDropDownButton();
      EnableContinuousScanningMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ContinuousScanningSleepMenuItem = new System.Windows.Forms.ToolStripComboBox();
      toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      Use2ndPassMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      PreciseMeasurementMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      UseNewBwPointMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      UseModifiedGammaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      HelpMenu = new System.Windows.Forms.ToolStripDropDownButton();
      NEXTImageHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ReleaseNotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      RegistrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ActivateTrialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      AboutNEXTImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      LeftModeSelectorToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      ScanModeButton = new System.Windows.Forms.ToolStripButton();
      ModeSelectorCopyToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      CopyModeButton = new System.Windows.Forms.ToolStripButton();
      ModeSelectorFileToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      FileModeButton = new System.Windows.Forms.ToolStripButton();
      RightModeSelectorToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      CloseButton = new IxroRo.EnhancedToolStripButton();
      ButtonHelp = new IxroRo.EnhancedToolStripButton();
      RedoButton = new IxroRo.EnhancedToolStripButton();
      UndoButton = new IxroRo.EnhancedToolStripButton();
      historyButton = new IxroRo.EnhancedToolStripButton();
      messageButton = new IxroRo.EnhancedToolStripButton();
      MiddelRowPanel = new IxroRo.PanelSimple();
      LeftToolbar = new System.Windows.Forms.ToolStrip();
      ZoomText = new System.Windows.Forms.ToolStripLabel();
      ZoomAllButton = new IxroRo.EnhancedToolStripButton();
      ZoomAreaButton = new IxroRo.EnhancedToolStripButton();
      ZoomInButton = new IxroRo.EnhancedToolStripButton();
      ZoomOutButton = new IxroRo.EnhancedToolStripButton();
      Zoom100PercentButton = new IxroRo.EnhancedToolStripButton();
      ZoomMeasureButton = new IxroRo.EnhancedToolStripButton();
      ZoomCropButton = new IxroRo.EnhancedToolStripButton();
      ViewerSplitBar = new IxroRo.SplitBar();
      BottomStatusStrip = new System.Windows.Forms.StatusStrip();
      InputToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
      exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      TrayNotifyIcon = new System.Windows.Forms.NotifyIcon(components);
      LeftToolStripButton = new IxroRo.EnhancedToolStripButton();
      RightToolStripButton = new IxroRo.EnhancedToolStripButton();
      ((System.ComponentModel.ISupportInitialize)ViewerSetupPanelSplitContainer).BeginInit();
      ViewerSetupPanelSplitContainer.Panel1.SuspendLayout();
      ViewerSetupPanelSplitContainer.Panel2.SuspendLayout();
      ViewerSetupPanelSplitContainer.SuspendLayout();
      ViewerBorderPanel.SuspendLayout();
      LogoPictureBox.SuspendLayout();
      SetupPanelLayoutPanel.SuspendLayout();
      MainTableLayoutPanel.SuspendLayout();
      MainToolbar.SuspendLayout();
      MiddelRowPanel.SuspendLayout();
      LeftToolbar.SuspendLayout();
      BottomStatusStrip.SuspendLayout();
      contextMenuStrip1.SuspendLayout();
      this.SuspendLayout();
      //
      // ViewerSetupPanelSplitContainer
      //
      ViewerSetupPanelSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      resources.ApplyResources(ViewerSetupPanelSplitContainer, "ViewerSetupPanelSplitContainer");
      ViewerSetupPanelSplitContainer.Name = "ViewerSetupPanelSplitContainer";
      ViewerSetupPanelSplitContainer.Panel1.Controls.Add(ViewerBorderPanel);
      ViewerSetupPanelSplitContainer.Panel2.Controls.Add(SetupPanelLayoutPanel);
      //
      // ViewerBorderPanel
      //
      ViewerBorderPanel.BackColor = System.Drawing.Color.Transparent;
      ViewerBorderPanel.BorderColor = System.Drawing.Color.FromArgb(43, 43, 43);
      ViewerBorderPanel.BorderThickness = 1;
      ViewerBorderPanel.Controls.Add(MultipageInfoLabel);
      ViewerBorderPanel.Controls.Add(UserRegistrationLabel);
      ViewerBorderPanel.Controls.Add(MeasureToolLabel2);
      ViewerBorderPanel.Controls.Add(MeasureToolLabel);
      ViewerBorderPanel.Controls.Add(ViewerHost);
      ViewerBorderPanel.Controls.Add(LogoPictureBox);
      resources.ApplyResources(ViewerBorderPanel, "ViewerBorderPanel");
      ViewerBorderPanel.LeftBorder = false;
      ViewerBorderPanel.Name = "ViewerBorderPanel";
      //
      // MultipageInfoLabel
      //
      resources.ApplyResources(MultipageInfoLabel, "MultipageInfoLabel");
      MultipageInfoLabel.Name = "MultipageInfoLabel";
      //
      // UserRegistrationLabel
      //
      resources.ApplyResources(UserRegistrationLabel, "UserRegistrationLabel");
      UserRegistrationLabel.BackColor = System.Drawing.Color.White;
      UserRegistrationLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
      UserRegistrationLabel.Name = "UserRegistrationLabel";
      //
      // MeasureToolLabel2
      //
      MeasureToolLabel2.BackColor = System.Drawing.Color.FloralWhite;
      resources.ApplyResources(MeasureToolLabel2, "MeasureToolLabel2");
      MeasureToolLabel2.Name = "MeasureToolLabel2";
      //
      // MeasureToolLabel
      //
      MeasureToolLabel.BackColor = System.Drawing.Color.FloralWhite;
      MeasureToolLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(MeasureToolLabel, "MeasureToolLabel");
      MeasureToolLabel.Name = "MeasureToolLabel";
      //
      // ViewerHost
      //
      resources.ApplyResources(ViewerHost, "ViewerHost");
      ViewerHost.Name = "ViewerHost";
      ViewerHost.Child = Viewer;
      //
      // LogoPictureBox
      //
      LogoPictureBox.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(LogoPictureBox, "LogoPictureBox");
      LogoPictureBox.Name = "LogoPictureBox";
      LogoPictureBox.TabStop = false;
      //
      // SetupPanelLayoutPanel
      //
      resources.ApplyResources(SetupPanelLayoutPanel, "SetupPanelLayoutPanel");
      SetupPanelLayoutPanel.Controls.Add(PresetDropDownMenu, 0, 0);
      SetupPanelLayoutPanel.Controls.Add(freePanel, 0, 1);
      SetupPanelLayoutPanel.Controls.Add(SetupPanel, 0, 2);
      SetupPanelLayoutPanel.Controls.Add(actionPanel, 0, 3);
      SetupPanelLayoutPanel.Name = "SetupPanelLayoutPanel";
      //
      // PresetDropDownMenu
      //
      PresetDropDownMenu.BackColor = System.Drawing.Color.FromArgb(0, 114, 198);
      resources.ApplyResources(PresetDropDownMenu, "PresetDropDownMenu");
      PresetDropDownMenu.DrawBorder = false;
      PresetDropDownMenu.DropDownButtonImage = (System.Drawing.Image)resources.GetObject("PresetDropDownMenu.DropDownButtonImage");
      PresetDropDownMenu.DropDownButtonImageDisable = Nextimage.Properties.Resources.optionsButton_Disable;
      PresetDropDownMenu.DropDownButtonImagePressed = (System.Drawing.Image)resources.GetObject("PresetDropDownMenu.DropDownButtonImagePressed");
      PresetDropDownMenu.DropDownEnable = true;
      PresetDropDownMenu.ForeColor = System.Drawing.Color.White;
      PresetDropDownMenu.ForeColorDisabled = System.Drawing.Color.LightGray;
      PresetDropDownMenu.Name = "PresetDropDownMenu";
      PresetDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      //
      // freePanel
      //
      freePanel.BackColor = System.Drawing.Color.Transparent;
      freePanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(freePanel, "freePanel");
      freePanel.MonitorSettingChanges = false;
      freePanel.Name = "freePanel";
      //
      // SetupPanel
      //
      SetupPanel.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
      SetupPanel.Cursor = System.Windows.Forms.Cursors.Default;
      resources.ApplyResources(SetupPanel, "SetupPanel");
      SetupPanel.Name = "SetupPanel";
      //
      // actionPanel
      //
      resources.ApplyResources(actionPanel, "actionPanel");
      actionPanel.BackColor = System.Drawing.Color.Transparent;
      actionPanel.ForeColor = System.Drawing.Color.White;
      actionPanel.Name = "actionPanel";
      //
      // MainTableLayoutPanel
      //
      resources.ApplyResources(MainTableLayoutPanel, "MainTableLayoutPanel");
      MainTableLayoutPanel.Controls.Add(MainToolbar, 0, 0);
      MainTableLayoutPanel.Controls.Add(MiddelRowPanel, 0, 1);
      MainTableLayoutPanel.Controls.Add(BottomStatusStrip, 0, 2);
      MainTableLayoutPanel.Name = "MainTableLayoutPanel";
      //
      // MainToolbar
      //
      MainToolbar.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(MainToolbar, "MainToolbar");
      MainToolbar.CanOverflow = false;
      MainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      MainToolbar.ImageScalingSize = new System.Drawing.Size(20, 20);
      MainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        FileMenu,
        ViewMenu,
        ToolsMenu,
        RdMenu,
        HelpMenu,
        LeftModeSelectorToolStripSeparator,
        ScanModeButton,
        ModeSelectorCopyToolStripSeparator,
        CopyModeButton,
        ModeSelectorFileToolStripSeparator,
        FileModeButton,
        RightModeSelectorToolStripSeparator,
        CloseButton,
        ButtonHelp,
        RedoButton,
        UndoButton,
        historyButton,
        messageButton});
      MainToolbar.Name = "MainToolbar";
      MainToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
      MainToolbar.Tag = "1";
      //
      // FileMenu
      //
      FileMenu.AutoToolTip = false;
      FileMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      FileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        OpenMenuItem,
        toolStripSeparator6,
        ExitMenuItem});
      resources.ApplyResources(FileMenu, "FileMenu");
      FileMenu.ForeColor = System.Drawing.Color.Gainsboro;
      FileMenu.Margin = new System.Windows.Forms.Padding(13, 7, 2, 7);
      FileMenu.Name = "FileMenu";
      FileMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
      FileMenu.ShowDropDownArrow = false;
      //
      // OpenMenuItem
      //
      resources.ApplyResources(OpenMenuItem, "OpenMenuItem");
      OpenMenuItem.Name = "OpenMenuItem";
      //
      // toolStripSeparator6
      //
      toolStripSeparator6.Name = "toolStripSeparator6";
      resources.ApplyResources(toolStripSeparator6, "toolStripSeparator6");
      //
      // ExitMenuItem
      //
      resources.ApplyResources(ExitMenuItem, "ExitMenuItem");
      ExitMenuItem.Name = "ExitMenuItem";
      //
      // ViewMenu
      //
      ViewMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      ViewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        MaximizeImageToolStripMenuItem,
        FullScreenToolStripMenuItem,
        TouchModeToolStripMenuItem});
      resources.ApplyResources(ViewMenu, "ViewMenu");
      ViewMenu.ForeColor = System.Drawing.Color.Gainsboro;
      ViewMenu.Margin = new System.Windows.Forms.Padding(13, 7, 7, 7);
      ViewMenu.Name = "ViewMenu";
      ViewMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
      //
      // MaximizeImageToolStripMenuItem
      //
      MaximizeImageToolStripMenuItem.CheckOnClick = true;
      resources.ApplyResources(MaximizeImageToolStripMenuItem, "MaximizeImageToolStripMenuItem");
      MaximizeImageToolStripMenuItem.Name = "MaximizeImageToolStripMenuItem";
      //
      // FullScreenToolStripMenuItem
      //
      FullScreenToolStripMenuItem.CheckOnClick = true;
      resources.ApplyResources(FullScreenToolStripMenuItem, "FullScreenToolStripMenuItem");
      FullScreenToolStripMenuItem.Name = "FullScreenToolStripMenuItem";
      //
      // TouchModeToolStripMenuItem
      //
      resources.ApplyResources(TouchModeToolStripMenuItem, "TouchModeToolStripMenuItem");
      TouchModeToolStripMenuItem.Name = "TouchModeToolStripMenuItem";
      //
      // ToolsMenu
      //
      ToolsMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      ToolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        PrinterSetupToolStripMenuItem,
        oneTouchSetupToolStripMenuItem,
        EmailSetupToolStripMenuItem,
        toolStripSeparator4,
        ImagePropertiesToolStripMenuItem,
        toolStripSeparator2,
        OptionsToolStripMenuItem,
        RemoteControlOptionsToolStripMenuItem,
        ProductImprovementProgramToolStripMenuItem,
        toolStripSeparator7,
        CalibrateScannerToolStripMenuItem,
        WideSystemToolStripMenuItem,
        toolStripSeparator3,
        NetworkSetupToolStripMenuItem,
        SleepTimerSetupMenuItem,
        DateTimeToolStripMenuItem,
        toolStripSeparator9,
        SelectLanguageStripMenuItem,
        SoftwareUpdateToolStripMenuItem,
        ServiceToolStripMenuItem,
        ExportServiceFilesToolStripMenuItem});
      resources.ApplyResources(ToolsMenu, "ToolsMenu");
      ToolsMenu.ForeColor = System.Drawing.Color.Gainsboro;
      ToolsMenu.Margin = new System.Windows.Forms.Padding(7);
      ToolsMenu.Name = "ToolsMenu";
      ToolsMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
      ToolsMenu.DropDownOpening += new System.EventHandler(ToolsMenuOnDropDownOpening);
      //
      // PrinterSetupToolStripMenuItem
      //
      resources.ApplyResources(PrinterSetupToolStripMenuItem, "PrinterSetupToolStripMenuItem");
      PrinterSetupToolStripMenuItem.Name = "PrinterSetupToolStripMenuItem";
      //
      // oneTouchSetupToolStripMenuItem
      //
      resources.ApplyResources(oneTouchSetupToolStripMenuItem, "oneTouchSetupToolStripMenuItem");
      oneTouchSetupToolStripMenuItem.Name = "oneTouchSetupToolStripMenuItem";
      //
      // EmailSetupToolStripMenuItem
      //
      resources.ApplyResources(EmailSetupToolStripMenuItem, "EmailSetupToolStripMenuItem");
      EmailSetupToolStripMenuItem.Name = "EmailSetupToolStripMenuItem";
      //
      // toolStripSeparator4
      //
      toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(toolStripSeparator4, "toolStripSeparator4");
      //
      // ImagePropertiesToolStripMenuItem
      //
      resources.ApplyResources(ImagePropertiesToolStripMenuItem, "ImagePropertiesToolStripMenuItem");
      ImagePropertiesToolStripMenuItem.Name = "ImagePropertiesToolStripMenuItem";
      //
      // toolStripSeparator2
      //
      toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
      //
      // OptionsToolStripMenuItem
      //
      resources.ApplyResources(OptionsToolStripMenuItem, "OptionsToolStripMenuItem");
      OptionsToolStripMenuItem.Name = "OptionsToolStripMenuItem";
      //
      // RemoteControlOptionsToolStripMenuItem
      //
      resources.ApplyResources(RemoteControlOptionsToolStripMenuItem, "RemoteControlOptionsToolStripMenuItem");
      RemoteControlOptionsToolStripMenuItem.Name = "RemoteControlOptionsToolStripMenuItem";
      RemoteControlOptionsToolStripMenuItem.Click += new System.EventHandler(RemoteControlControlSetupToolStripMenuItemClick);
      //
      // ProductImprovementProgramToolStripMenuItem
      //
      resources.ApplyResources(ProductImprovementProgramToolStripMenuItem, "ProductImprovementProgramToolStripMenuItem");
      ProductImprovementProgramToolStripMenuItem.Name = "ProductImprovementProgramToolStripMenuItem";
      //
      // toolStripSeparator7
      //
      toolStripSeparator7.Name = "toolStripSeparator7";
      resources.ApplyResources(toolStripSeparator7, "toolStripSeparator7");
      //
      // CalibrateScannerToolStripMenuItem
      //
      resources.ApplyResources(CalibrateScannerToolStripMenuItem, "CalibrateScannerToolStripMenuItem");
      CalibrateScannerToolStripMenuItem.Name = "CalibrateScannerToolStripMenuItem";
      //
      // WideSystemToolStripMenuItem
      //
      resources.ApplyResources(WideSystemToolStripMenuItem, "WideSystemToolStripMenuItem");
      WideSystemToolStripMenuItem.Name = "WideSystemToolStripMenuItem";
      //
      // toolStripSeparator3
      //
      toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
      //
      // NetworkSetupToolStripMenuItem
      //
      resources.ApplyResources(NetworkSetupToolStripMenuItem, "NetworkSetupToolStripMenuItem");
      NetworkSetupToolStripMenuItem.Name = "NetworkSetupToolStripMenuItem";
      //
      // SleepTimerSetupMenuItem
      //
      SleepTimerSetupMenuItem.Name = "SleepTimerSetupMenuItem";
      resources.ApplyResources(SleepTimerSetupMenuItem, "SleepTimerSetupMenuItem");
      //
      // DateTimeToolStripMenuItem
      //
      resources.ApplyResources(DateTimeToolStripMenuItem, "DateTimeToolStripMenuItem");
      DateTimeToolStripMenuItem.Name = "DateTimeToolStripMenuItem";
      //
      // toolStripSeparator9
      //
      toolStripSeparator9.Name = "toolStripSeparator9";
      resources.ApplyResources(toolStripSeparator9, "toolStripSeparator9");
      //
      // SelectLanguageStripMenuItem
      //
      SelectLanguageStripMenuItem.Name = "SelectLanguageStripMenuItem";
      resources.ApplyResources(SelectLanguageStripMenuItem, "SelectLanguageStripMenuItem");
      //
      // SoftwareUpdateToolStripMenuItem
      //
      SoftwareUpdateToolStripMenuItem.Name = "SoftwareUpdateToolStripMenuItem";
      resources.ApplyResources(SoftwareUpdateToolStripMenuItem, "SoftwareUpdateToolStripMenuItem");
      //
      // ServiceToolStripMenuItem
      //
      resources.ApplyResources(ServiceToolStripMenuItem, "ServiceToolStripMenuItem");
      ServiceToolStripMenuItem.Name = "ServiceToolStripMenuItem";
      //
      // ExportServiceFilesToolStripMenuItem
      //
      resources.ApplyResources(ExportServiceFilesToolStripMenuItem, "ExportServiceFilesToolStripMenuItem");
      ExportServiceFilesToolStripMenuItem.Name = "ExportServiceFilesToolStripMenuItem";
      //
      // RdMenu
      //
      RdMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      RdMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        EnableContinuousScanningMenuItem,
        ContinuousScanningSleepMenuItem,
        toolStripSeparator1,
        Use2ndPassMenuItem,
        PreciseMeasurementMenuItem,
        UseNewBwPointMenuItem,
        UseModifiedGammaMenuItem});
      resources.ApplyResources(RdMenu, "RdMenu");
      RdMenu.ForeColor = System.Drawing.Color.Gainsboro;
      RdMenu.Margin = new System.Windows.Forms.Padding(7);
      RdMenu.Name = "RdMenu";
      RdMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
      //
      // EnableContinuousScanningMenuItem
      //
      EnableContinuousScanningMenuItem.CheckOnClick = true;
      EnableContinuousScanningMenuItem.Name = "EnableContinuousScanningMenuItem";
      resources.ApplyResources(EnableContinuousScanningMenuItem, "EnableContinuousScanningMenuItem");
      //
      // ContinuousScanningSleepMenuItem
      //
      ContinuousScanningSleepMenuItem.Name = "ContinuousScanningSleepMenuItem";
      resources.ApplyResources(ContinuousScanningSleepMenuItem, "ContinuousScanningSleepMenuItem");
      //
      // toolStripSeparator1
      //
      toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
      //
      // Use2ndPassMenuItem
      //
      Use2ndPassMenuItem.CheckOnClick = true;
      Use2ndPassMenuItem.Name = "Use2ndPassMenuItem";
      resources.ApplyResources(Use2ndPassMenuItem, "Use2ndPassMenuItem");
      //
      // PreciseMeasurementMenuItem
      //
      PreciseMeasurementMenuItem.CheckOnClick = true;
      PreciseMeasurementMenuItem.Name = "PreciseMeasurementMenuItem";
      resources.ApplyResources(PreciseMeasurementMenuItem, "PreciseMeasurementMenuItem");
      //
      // UseNewBwPointMenuItem
      //
      UseNewBwPointMenuItem.CheckOnClick = true;
      UseNewBwPointMenuItem.Name = "UseNewBwPointMenuItem";
      resources.ApplyResources(UseNewBwPointMenuItem, "UseNewBwPointMenuItem");
      //
      // UseModifiedGammaMenuItem
      //
      UseModifiedGammaMenuItem.CheckOnClick = true;
      UseModifiedGammaMenuItem.Name = "UseModifiedGammaMenuItem";
      resources.ApplyResources(UseModifiedGammaMenuItem, "UseModifiedGammaMenuItem");
      //
      // HelpMenu
      //
      HelpMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      HelpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        NEXTImageHelpToolStripMenuItem,
        ReleaseNotesToolStripMenuItem,
        toolStripSeparator8,
        RegistrationToolStripMenuItem,
        ActivateTrialToolStripMenuItem,
        AboutNEXTImageToolStripMenuItem});
      resources.ApplyResources(HelpMenu, "HelpMenu");
      HelpMenu.ForeColor = System.Drawing.Color.LightGray;
      HelpMenu.Margin = new System.Windows.Forms.Padding(7, 7, 165, 7);
      HelpMenu.Name = "HelpMenu";
      HelpMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
      //
      // NEXTImageHelpToolStripMenuItem
      //
      resources.ApplyResources(NEXTImageHelpToolStripMenuItem, "NEXTImageHelpToolStripMenuItem");
      NEXTImageHelpToolStripMenuItem.Name = "NEXTImageHelpToolStripMenuItem";
      //
      // ReleaseNotesToolStripMenuItem
      //
      ReleaseNotesToolStripMenuItem.Name = "ReleaseNotesToolStripMenuItem";
      resources.ApplyResources(ReleaseNotesToolStripMenuItem, "ReleaseNotesToolStripMenuItem");
      //
      // toolStripSeparator8
      //
      toolStripSeparator8.Name = "toolStripSeparator8";
      resources.ApplyResources(toolStripSeparator8, "toolStripSeparator8");
      //
      // RegistrationToolStripMenuItem
      //
      resources.ApplyResources(RegistrationToolStripMenuItem, "RegistrationToolStripMenuItem");
      RegistrationToolStripMenuItem.Name = "RegistrationToolStripMenuItem";
      //
      // ActivateTrialToolStripMenuItem
      //
      ActivateTrialToolStripMenuItem.Name = "ActivateTrialToolStripMenuItem";
      resources.ApplyResources(ActivateTrialToolStripMenuItem, "ActivateTrialToolStripMenuItem");
      //
      // AboutNEXTImageToolStripMenuItem
      //
      resources.ApplyResources(AboutNEXTImageToolStripMenuItem, "AboutNEXTImageToolStripMenuItem");
      AboutNEXTImageToolStripMenuItem.Name = "AboutNEXTImageToolStripMenuItem";
      //
      // LeftModeSelectorToolStripSeparator
      //
      resources.ApplyResources(LeftModeSelectorToolStripSeparator, "LeftModeSelectorToolStripSeparator");
      LeftModeSelectorToolStripSeparator.Margin = new System.Windows.Forms.Padding(4, 21, 0, 0);
      LeftModeSelectorToolStripSeparator.Name = "LeftModeSelectorToolStripSeparator";
      LeftModeSelectorToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 1, 0);
      LeftModeSelectorToolStripSeparator.Tag = "#Separator";
      //
      // ScanModeButton
      //
      resources.ApplyResources(ScanModeButton, "ScanModeButton");
      ScanModeButton.CheckOnClick = true;
      ScanModeButton.ForeColor = System.Drawing.Color.FromArgb(225, 225, 225);
      ScanModeButton.Image = Nextimage.Properties.Resources.ModeButtonImage;
      ScanModeButton.Margin = new System.Windows.Forms.Padding(0);
      ScanModeButton.Name = "ScanModeButton";
      ScanModeButton.Padding = new System.Windows.Forms.Padding(0, 7, 0, 1);
      ScanModeButton.Tag = "#ModeButton";
      //
      // ModeSelectorCopyToolStripSeparator
      //
      resources.ApplyResources(ModeSelectorCopyToolStripSeparator, "ModeSelectorCopyToolStripSeparator");
      ModeSelectorCopyToolStripSeparator.Name = "ModeSelectorCopyToolStripSeparator";
      ModeSelectorCopyToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 1, 0);
      ModeSelectorCopyToolStripSeparator.Tag = "#Separator";
      //
      // CopyModeButton
      //
      resources.ApplyResources(CopyModeButton, "CopyModeButton");
      CopyModeButton.CheckOnClick = true;
      CopyModeButton.ForeColor = System.Drawing.Color.FromArgb(225, 225, 225);
      CopyModeButton.Image = Nextimage.Properties.Resources.ModeButtonImage;
      CopyModeButton.Margin = new System.Windows.Forms.Padding(0);
      CopyModeButton.Name = "CopyModeButton";
      CopyModeButton.Padding = new System.Windows.Forms.Padding(0, 7, 0, 1);
      CopyModeButton.Tag = "#ModeButton";
      //
      // ModeSelectorFileToolStripSeparator
      //
      resources.ApplyResources(ModeSelectorFileToolStripSeparator, "ModeSelectorFileToolStripSeparator");
      ModeSelectorFileToolStripSeparator.Name = "ModeSelectorFileToolStripSeparator";
      ModeSelectorFileToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 1, 0);
      ModeSelectorFileToolStripSeparator.Tag = "#Separator";
      //
      // FileModeButton
      //
      resources.ApplyResources(FileModeButton, "FileModeButton");
      FileModeButton.CheckOnClick = true;
      FileModeButton.ForeColor = System.Drawing.Color.FromArgb(225, 225, 225);
      FileModeButton.Image = Nextimage.Properties.Resources.ModeButtonImage;
      FileModeButton.Margin = new System.Windows.Forms.Padding(0);
      FileModeButton.Name = "FileModeButton";
      FileModeButton.Padding = new System.Windows.Forms.Padding(0, 7, 0, 1);
      FileModeButton.Tag = "#ModeButton";
      //
      // RightModeSelectorToolStripSeparator
      //
      RightModeSelectorToolStripSeparator.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
      RightModeSelectorToolStripSeparator.Name = "RightModeSelectorToolStripSeparator";
      RightModeSelectorToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 1, 0);
      resources.ApplyResources(RightModeSelectorToolStripSeparator, "RightModeSelectorToolStripSeparator");
      RightModeSelectorToolStripSeparator.Tag = "#Separator";
      //
      // CloseButton
      //
      CloseButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      CloseButton.ForeColor = System.Drawing.Color.White;
      resources.ApplyResources(CloseButton, "CloseButton");
      CloseButton.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
      CloseButton.Name = "CloseButton";
      CloseButton.Tag = "#ActionButton";
      CloseButton.UseBelmetorColors = false;
      //
      // ButtonHelp
      //
      ButtonHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      ButtonHelp.ForeColor = System.Drawing.Color.White;
      ButtonHelp.Image = Nextimage.Properties.Resources.help1;
      resources.ApplyResources(ButtonHelp, "ButtonHelp");
      ButtonHelp.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
      ButtonHelp.Name = "ButtonHelp";
      ButtonHelp.Tag = "#ActionButton";
      ButtonHelp.UseBelmetorColors = false;
      //
      // RedoButton
      //
      RedoButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      RedoButton.ForeColor = System.Drawing.Color.White;
      RedoButton.Image = Nextimage.Properties.Resources.redo;
      resources.ApplyResources(RedoButton, "RedoButton");
      RedoButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
      RedoButton.Name = "RedoButton";
      RedoButton.Tag = "#ActionButton";
      RedoButton.UseBelmetorColors = false;
      //
      // UndoButton
      //
      UndoButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      UndoButton.ForeColor = System.Drawing.Color.White;
      UndoButton.Image = Nextimage.Properties.Resources.undo;
      resources.ApplyResources(UndoButton, "UndoButton");
      UndoButton.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
      UndoButton.Name = "UndoButton";
      UndoButton.Tag = "#ActionButton";
      UndoButton.UseBelmetorColors = false;
      //
      // historyButton
      //
      historyButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      historyButton.ForeColor = System.Drawing.Color.White;
      historyButton.Image = Nextimage.Properties.Resources.history;
      resources.ApplyResources(historyButton, "historyButton");
      historyButton.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
      historyButton.Name = "historyButton";
      historyButton.Tag = "#ActionButton";
      historyButton.UseBelmetorColors = false;
      //
      // messageButton
      //
      messageButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      messageButton.ForeColor = System.Drawing.Color.White;
      messageButton.Image = Nextimage.Properties.Resources.flag;
      resources.ApplyResources(messageButton, "messageButton");
      messageButton.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
      messageButton.Name = "messageButton";
      messageButton.Tag = "#ActionButton";
      messageButton.UseBelmetorColors = false;
      //
      // MiddelRowPanel
      //
      MiddelRowPanel.Controls.Add(LeftToolbar);
      MiddelRowPanel.Controls.Add(ViewerSplitBar);
      MiddelRowPanel.Controls.Add(ViewerSetupPanelSplitContainer);
      resources.ApplyResources(MiddelRowPanel, "MiddelRowPanel");
      MiddelRowPanel.Name = "MiddelRowPanel";
      //
      // LeftToolbar
      //
      resources.ApplyResources(LeftToolbar, "LeftToolbar");
      LeftToolbar.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
      LeftToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      LeftToolbar.ImageScalingSize = new System.Drawing.Size(20, 20);
      LeftToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        ZoomText,
        ZoomAllButton,
        ZoomAreaButton,
        ZoomInButton,
        ZoomOutButton,
        Zoom100PercentButton,
        ZoomMeasureButton,
        ZoomCropButton});
      LeftToolbar.Name = "LeftToolbar";
      LeftToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      //
      // ZoomText
      //
      ZoomText.BackColor = System.Drawing.Color.FromArgb(195, 195, 195);
      ZoomText.ForeColor = System.Drawing.Color.Black;
      ZoomText.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
      ZoomText.Name = "ZoomText";
      resources.ApplyResources(ZoomText, "ZoomText");
      //
      // ZoomAllButton
      //
      ZoomAllButton.Image = Nextimage.Properties.Resources.zoom_all;
      ZoomAllButton.ForeColor = System.Drawing.Color.White;
      resources.ApplyResources(ZoomAllButton, "ZoomAllButton");
      ZoomAllButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      ZoomAllButton.Name = "ZoomAllButton";
      ZoomAllButton.Tag = "#ImageButton";
      ZoomAllButton.UseBelmetorColors = true;
      //
      // ZoomAreaButton
      //
      ZoomAreaButton.CheckOnClick = true;
      ZoomAreaButton.Image = Nextimage.Properties.Resources.zoom_area;
      ZoomAreaButton.ForeColor = System.Drawing.Color.White;
      resources.ApplyResources(ZoomAreaButton, "ZoomAreaButton");
      ZoomAreaButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      ZoomAreaButton.Name = "ZoomAreaButton";
      ZoomAreaButton.Tag = "#ImageButton";
      ZoomAreaButton.UseBelmetorColors = true;
      //
      // ZoomInButton
      //
      ZoomInButton.Image = Nextimage.Properties.Resources.zoom_in;
      ZoomInButton.ForeColor = System.Drawing.Color.White;
      resources.ApplyResources(ZoomInButton, "ZoomInButton");
      ZoomInButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      ZoomInButton.Name = "ZoomInButton";
      ZoomInButton.Tag = "#ImageButton";
      ZoomInButton.UseBelmetorColors = true;
      //
      // ZoomOutButton
      //
      ZoomOutButton.Image = Nextimage.Properties.Resources.zoom_out;
      ZoomOutButton.ForeColor = System.Drawing.Color.White;
      resources.ApplyResources(ZoomOutButton, "ZoomOutButton");
      ZoomOutButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      ZoomOutButton.Name = "ZoomOutButton";
      ZoomOutButton.Tag = "#ImageButton";
      ZoomOutButton.UseBelmetorColors = true;
      //
      // Zoom100PercentButton
      //
      Zoom100PercentButton.Image = Nextimage.Properties.Resources.zoom_100;
      Zoom100PercentButton.ForeColor = System.Drawing.Color.White;
      resources.ApplyResources(Zoom100PercentButton, "Zoom100PercentButton");
      Zoom100PercentButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      Zoom100PercentButton.Name = "Zoom100PercentButton";
      Zoom100PercentButton.Tag = "#ImageButton";
      Zoom100PercentButton.UseBelmetorColors = true;
      //
      // ZoomMeasureButton
      //
      ZoomMeasureButton.CheckOnClick = true;
      ZoomMeasureButton.Image = Nextimage.Properties.Resources.zoom_measure;
      resources.ApplyResources(ZoomMeasureButton, "ZoomMeasureButton");
      ZoomMeasureButton.ForeColor = System.Drawing.Color.White;
      ZoomMeasureButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      ZoomMeasureButton.Name = "ZoomMeasureButton";
      ZoomMeasureButton.Tag = "#ImageButton";
      ZoomMeasureButton.UseBelmetorColors = true;
      //
      // ZoomCropButton
      //
      ZoomCropButton.CheckOnClick = true;
      ZoomCropButton.Image = Nextimage.Properties.Resources.zoom_crop;
      ZoomCropButton.ForeColor = System.Drawing.Color.White;
      resources.ApplyResources(ZoomCropButton, "ZoomCropButton");
      ZoomCropButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      ZoomCropButton.Name = "ZoomCropButton";
      ZoomCropButton.Tag = "#ImageButton";
      ZoomCropButton.UseBelmetorColors = true;
      //
      // ViewerSplitBar
      //
      ViewerSplitBar.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
      resources.ApplyResources(ViewerSplitBar, "ViewerSplitBar");
      ViewerSplitBar.Collapsed = false;
      ViewerSplitBar.Name = "ViewerSplitBar";
      ViewerSplitBar.TabStop = false;
      //
      // BottomStatusStrip
      //
      BottomStatusStrip.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
      resources.ApplyResources(BottomStatusStrip, "BottomStatusStrip");
      BottomStatusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
      BottomStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        InputToolStripStatusLabel});
      BottomStatusStrip.Name = "BottomStatusStrip";
      //
      // InputToolStripStatusLabel
      //
      resources.ApplyResources(InputToolStripStatusLabel, "InputToolStripStatusLabel");
      InputToolStripStatusLabel.ForeColor = System.Drawing.Color.DarkGray;
      InputToolStripStatusLabel.Name = "InputToolStripStatusLabel";
      InputToolStripStatusLabel.Spring = true;
      //
      // contextMenuStrip1
      //
      contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
      contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        exitToolStripMenuItem});
      contextMenuStrip1.Name = "contextMenuStrip1";
      resources.ApplyResources(contextMenuStrip1, "contextMenuStrip1");
      //
      // exitToolStripMenuItem
      //
      exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      resources.ApplyResources(exitToolStripMenuItem, "exitToolStripMenuItem");
      exitToolStripMenuItem.Click += new System.EventHandler(exitToolStripMenuItem_Click);
      //
      // TrayNotifyIcon
      //
      TrayNotifyIcon.ContextMenuStrip = contextMenuStrip1;
      resources.ApplyResources(TrayNotifyIcon, "TrayNotifyIcon");
      TrayNotifyIcon.DoubleClick += new System.EventHandler(TrayNotifyIcon_DoubleClick);
      //
      // LeftToolStripButton
      //
      LeftToolStripButton.AutoToolTip = false;
      LeftToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(LeftToolStripButton, "LeftToolStripButton");
      LeftToolStripButton.Margin = new System.Windows.Forms.Padding(0);
      LeftToolStripButton.Name = "LeftToolStripButton";
      LeftToolStripButton.Tag = "#ImageButton";
      LeftToolStripButton.UseBelmetorColors = false;
      //
      // RightToolStripButton
      //
      RightToolStripButton.AutoToolTip = false;
      RightToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(RightToolStripButton, "RightToolStripButton");
      RightToolStripButton.Margin = new System.Windows.Forms.Padding(0);
      RightToolStripButton.Name = "RightToolStripButton";
      RightToolStripButton.Tag = "#ImageButton";
      RightToolStripButton.UseBelmetorColors = false;
      //
      // NextimageForm
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
      this.Controls.Add(MainTableLayoutPanel);
      this.Cursor = System.Windows.Forms.Cursors.Default;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.KeyPreview = true;
      this.Name = "NextimageForm";
      this.Load += new System.EventHandler(OnLoad);
      this.Shown += new System.EventHandler(NextimageForm_Shown);
      ViewerSetupPanelSplitContainer.Panel1.ResumeLayout(false);
      ViewerSetupPanelSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)ViewerSetupPanelSplitContainer).EndInit();
      ViewerSetupPanelSplitContainer.ResumeLayout(false);
      ViewerBorderPanel.ResumeLayout(false);
      LogoPictureBox.ResumeLayout(false);
      SetupPanelLayoutPanel.ResumeLayout(false);
      SetupPanelLayoutPanel.PerformLayout();
      MainTableLayoutPanel.ResumeLayout(false);
      MainTableLayoutPanel.PerformLayout();
      MainToolbar.ResumeLayout(false);
      MainToolbar.PerformLayout();
      MiddelRowPanel.ResumeLayout(false);
      LeftToolbar.ResumeLayout(false);
      LeftToolbar.PerformLayout();
      BottomStatusStrip.ResumeLayout(false);
      BottomStatusStrip.PerformLayout();
      contextMenuStrip1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
