namespace Nextimage
{
    using IxroRo;
    using Galretia.FileSystem;
    using Galretia.SetupPanel;
    using Galretia.SetupPanel.ActionPanel;
    using Galretia.SetupPanel.FreePanel;
    using Ctx.Settings;
    using Ctx.Utilities;
    using TELSALIA.GUI.Viewer;
    using TELSALIA.Logic.TaskWrapper;
    using GS.ScannerTapSelector;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    public partial class NEXTImageForm : Form
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NEXTImageForm));
            this.ViewerSetupPanelSplitContainer = new IxroRo.SplitContainerSimple();
            this.ViewerBorderPanel = new IxroRo.BorderPanel();
            this.MultipageInfoLabel = new System.Windows.Forms.Label();
            this.UserRegistrationLabel = new System.Windows.Forms.Label();
            this.MeasureToolLabel2 = new System.Windows.Forms.Label();
            this.MeasureToolLabel = new System.Windows.Forms.Label();
            this.FileLoadLabel = new System.Windows.Forms.Label();
            this.ViewerHost = new System.Windows.Forms.Integration.ElementHost();
            this.Viewer = new TELSALIA.GUI.Viewer.MemoryViewer();
            this.LogoPictureBox = new Galretia.SetupPanel.LogoControl();
            this.SetupPanelLayoutPanel = new IxroRo.TableLayoutPanelSimple();
            this.SetupPanel = new Galretia.SetupPanel.MainControl();
            this.PresetDropDownMenu = new IxroRo.ComboBox();
            this.actionPanel = new Galretia.SetupPanel.ActionPanel.ActionPanel();
            this.freePanel = new Galretia.SetupPanel.FreePanel();
            this.sharePanel = new Galretia.SetupPanel.ShareControl();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.MainTableLayoutPanel = new IxroRo.TableLayoutPanelSimple();
            this.MainToolbar = new System.Windows.Forms.ToolStrip();
            this.FileMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.OpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.ExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ViewMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.MaximizeImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FullScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TouchModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolsMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.PrinterSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oneTouchSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EmailSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ImagePropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.OptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ProductImprovementProgramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.CalibrateScannerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WideSystemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.NetworkSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SleepTimerSetupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DateTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.SelectLanguageStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SoftwareUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportServiceFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RdMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.EnableContinuousScanningMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Use2ndPassMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.NEXTImageHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ReleaseNotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.RegistrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ActivateTrialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AboutNEXTImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LeftModeSelectorToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ScanModeButton = new System.Windows.Forms.ToolStripButton();
            this.ModeSelectorShareToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ShareModeButton = new System.Windows.Forms.ToolStripButton();
            this.ModeSelectorCopyToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.CopyModeButton = new System.Windows.Forms.ToolStripButton();
            this.ModeSelectorFileToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.FileModeButton = new System.Windows.Forms.ToolStripButton();
            this.RightModeSelectorToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.CloseButton = new IxroRo.EnhancedToolStripButton();
            this.ButtonHelp = new IxroRo.EnhancedToolStripButton();
            this.RedoButton = new IxroRo.EnhancedToolStripButton();
            this.UndoButton = new IxroRo.EnhancedToolStripButton();
            this.cloudQueueButton = new IxroRo.EnhancedToolStripButton();
            this.historyButton = new IxroRo.EnhancedToolStripButton();
            this.messageButton = new IxroRo.EnhancedToolStripButton();
            this.MiddelRowPanel = new IxroRo.PanelSimple();
            this.LeftToolbar = new System.Windows.Forms.ToolStrip();
            this.ZoomText = new System.Windows.Forms.ToolStripLabel();
            this.ZoomAllButton = new IxroRo.EnhancedToolStripButton();
            this.ZoomAreaButton = new IxroRo.EnhancedToolStripButton();
            this.ZoomInButton = new IxroRo.EnhancedToolStripButton();
            this.ZoomOutButton = new IxroRo.EnhancedToolStripButton();
            this.Zoom100PercentButton = new IxroRo.EnhancedToolStripButton();
            this.ZoomCropButton = new IxroRo.EnhancedToolStripButton();
            this.ZoomMeasureButton = new IxroRo.EnhancedToolStripButton();
            this.ViewerSplitBar = new IxroRo.SplitBar();
            this.BottomStatusStrip = new System.Windows.Forms.StatusStrip();
            this.InputToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.helpProvider = new IxroRo.CtxHelpProvider(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TrayNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.LeftToolStripButton = new IxroRo.EnhancedToolStripButton();
            this.RightToolStripButton = new IxroRo.EnhancedToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.ViewerSetupPanelSplitContainer)).BeginInit();
            this.ViewerSetupPanelSplitContainer.Panel1.SuspendLayout();
            this.ViewerSetupPanelSplitContainer.Panel2.SuspendLayout();
            this.ViewerSetupPanelSplitContainer.SuspendLayout();
            this.ViewerBorderPanel.SuspendLayout();
            this.LogoPictureBox.SuspendLayout();
            this.SetupPanelLayoutPanel.SuspendLayout();
            this.MainTableLayoutPanel.SuspendLayout();
            this.MainToolbar.SuspendLayout();
            this.MiddelRowPanel.SuspendLayout();
            this.LeftToolbar.SuspendLayout();
            this.BottomStatusStrip.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ViewerSetupPanelSplitContainer
            // 
            this.ViewerSetupPanelSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            resources.ApplyResources(this.ViewerSetupPanelSplitContainer, "ViewerSetupPanelSplitContainer");
            this.ViewerSetupPanelSplitContainer.Name = "ViewerSetupPanelSplitContainer";
            // 
            // ViewerSetupPanelSplitContainer.Panel1
            // 
            this.ViewerSetupPanelSplitContainer.Panel1.Controls.Add(this.ViewerBorderPanel);
            this.helpProvider.SetShowHelp(this.ViewerSetupPanelSplitContainer.Panel1, true);
            // 
            // ViewerSetupPanelSplitContainer.Panel2
            // 
            this.ViewerSetupPanelSplitContainer.Panel2.Controls.Add(this.SetupPanelLayoutPanel);
            this.helpProvider.SetShowHelp(this.ViewerSetupPanelSplitContainer.Panel2, true);
            this.helpProvider.SetShowHelp(this.ViewerSetupPanelSplitContainer, true);
            // 
            // ViewerBorderPanel
            // 
            this.ViewerBorderPanel.BackColor = System.Drawing.Color.Transparent;
            this.ViewerBorderPanel.BorderColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.ViewerBorderPanel.BorderThickness = 1;
            this.ViewerBorderPanel.Controls.Add(this.MultipageInfoLabel);
            this.ViewerBorderPanel.Controls.Add(this.UserRegistrationLabel);
            this.ViewerBorderPanel.Controls.Add(this.MeasureToolLabel2);
            this.ViewerBorderPanel.Controls.Add(this.MeasureToolLabel);
            this.ViewerBorderPanel.Controls.Add(this.FileLoadLabel);
            this.ViewerBorderPanel.Controls.Add(this.ViewerHost);
            this.ViewerBorderPanel.Controls.Add(this.LogoPictureBox);
            resources.ApplyResources(this.ViewerBorderPanel, "ViewerBorderPanel");
            this.ViewerBorderPanel.LeftBorder = false;
            this.ViewerBorderPanel.Name = "ViewerBorderPanel";
            this.helpProvider.SetShowHelp(this.ViewerBorderPanel, true);
            // 
            // MultipageInfoLabel
            // 
            resources.ApplyResources(this.MultipageInfoLabel, "MultipageInfoLabel");
            this.MultipageInfoLabel.BackColor = System.Drawing.Color.FloralWhite;
            this.MultipageInfoLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MultipageInfoLabel.Name = "MultipageInfoLabel";
            this.helpProvider.SetShowHelp(this.MultipageInfoLabel, false);
            // 
            // UserRegistrationLabel
            // 
            resources.ApplyResources(this.UserRegistrationLabel, "UserRegistrationLabel");
            this.UserRegistrationLabel.BackColor = System.Drawing.Color.White;
            this.UserRegistrationLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.UserRegistrationLabel.Name = "UserRegistrationLabel";
            this.helpProvider.SetShowHelp(this.UserRegistrationLabel, false);
            // 
            // MeasureToolLabel2
            // 
            this.MeasureToolLabel2.BackColor = System.Drawing.Color.FloralWhite;
            resources.ApplyResources(this.MeasureToolLabel2, "MeasureToolLabel2");
            this.MeasureToolLabel2.Name = "MeasureToolLabel2";
            this.helpProvider.SetShowHelp(this.MeasureToolLabel2, true);
            // 
            // MeasureToolLabel
            // 
            this.MeasureToolLabel.BackColor = System.Drawing.Color.FloralWhite;
            this.MeasureToolLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.MeasureToolLabel, "MeasureToolLabel");
            this.MeasureToolLabel.Name = "MeasureToolLabel";
            this.helpProvider.SetShowHelp(this.MeasureToolLabel, true);
            // 
            // FileLoadLabel
            // 
            this.FileLoadLabel.BackColor = System.Drawing.Color.FloralWhite;
            this.FileLoadLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.FileLoadLabel, "FileLoadLabel");
            this.FileLoadLabel.Name = "FileLoadLabel";
            this.helpProvider.SetShowHelp(this.FileLoadLabel, true);
            // 
            // ViewerHost
            // 
            resources.ApplyResources(this.ViewerHost, "ViewerHost");
            this.ViewerHost.Name = "ViewerHost";
            this.ViewerHost.Child = this.Viewer;
            // 
            // LogoPictureBox
            // 
            this.LogoPictureBox.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.LogoPictureBox, "LogoPictureBox");
            this.LogoPictureBox.Name = "LogoPictureBox";
            this.helpProvider.SetShowHelp(this.LogoPictureBox, true);
            this.LogoPictureBox.TabStop = false;
            // 
            // SetupPanelLayoutPanel
            // 
            resources.ApplyResources(this.SetupPanelLayoutPanel, "SetupPanelLayoutPanel");
            this.SetupPanelLayoutPanel.Controls.Add(this.SetupPanel, 0, 3);
            this.SetupPanelLayoutPanel.Controls.Add(this.PresetDropDownMenu, 0, 0);
            this.SetupPanelLayoutPanel.Controls.Add(this.actionPanel, 0, 4);
            this.SetupPanelLayoutPanel.Controls.Add(this.freePanel, 0, 1);
            this.SetupPanelLayoutPanel.Controls.Add(this.sharePanel, 0, 2);
            this.SetupPanelLayoutPanel.Name = "SetupPanelLayoutPanel";
            this.helpProvider.SetShowHelp(this.SetupPanelLayoutPanel, true);
            // 
            // SetupPanel
            // 
            this.SetupPanel.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.SetupPanel.Cursor = Cursors.Default;
            resources.ApplyResources(this.SetupPanel, "SetupPanel");
            this.SetupPanel.Name = "SetupPanel";
            this.helpProvider.SetShowHelp(this.SetupPanel, true);
            // 
            // PresetDropDownMenu
            // 
            this.PresetDropDownMenu.BackColor = System.Drawing.Color.FromArgb(0, 114, 198);
            resources.ApplyResources(this.PresetDropDownMenu, "PresetDropDownMenu");
            this.PresetDropDownMenu.DropDownButtonImage = ((System.Drawing.Image)(resources.GetObject("PresetDropDownMenu.DropDownButtonImage")));
            this.PresetDropDownMenu.DropDownButtonImageDisable = global::Nextimage.Properties.Resources.optionsButton_Disable;
            this.PresetDropDownMenu.DropDownButtonImagePressed = ((System.Drawing.Image)(resources.GetObject("PresetDropDownMenu.DropDownButtonImagePressed")));
            this.PresetDropDownMenu.DropDownEnable = true;
            this.PresetDropDownMenu.ForeColor = System.Drawing.Color.White;
            this.PresetDropDownMenu.ForeColorDisabled = System.Drawing.Color.LightGray;
            this.PresetDropDownMenu.Name = "PresetDropDownMenu";
            this.PresetDropDownMenu.DrawBorder = false;
            this.helpProvider.SetShowHelp(this.PresetDropDownMenu, true);
            this.PresetDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // actionPanel
            // 
            resources.ApplyResources(this.actionPanel, "actionPanel");
            this.actionPanel.BackColor = System.Drawing.Color.Transparent;
            this.actionPanel.ForeColor = System.Drawing.Color.White;
            this.actionPanel.Name = "actionPanel";
            // 
            // freePanel
            // 
            this.freePanel.BackColor = System.Drawing.Color.Transparent;
            this.freePanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.freePanel, "freePanel");
            this.freePanel.MonitorSettingChanges = false;
            this.freePanel.Name = "freePanel";
            // 
            // sharePanel
            // 
            resources.ApplyResources(this.sharePanel, "sharePanel");
            this.sharePanel.BackColor = System.Drawing.Color.Transparent;
            this.sharePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sharePanel.Name = "sharePanel";
            // 
            // MainTableLayoutPanel
            // 
            resources.ApplyResources(this.MainTableLayoutPanel, "MainTableLayoutPanel");
            this.MainTableLayoutPanel.Controls.Add(this.MainToolbar, 0, 0);
            this.MainTableLayoutPanel.Controls.Add(this.MiddelRowPanel, 0, 1);
            this.MainTableLayoutPanel.Controls.Add(this.BottomStatusStrip, 0, 2);
            this.MainTableLayoutPanel.Name = "MainTableLayoutPanel";
            this.helpProvider.SetShowHelp(this.MainTableLayoutPanel, true);
            // 
            // MainToolbar
            // 
            this.MainToolbar.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.MainToolbar, "MainToolbar");
            this.MainToolbar.CanOverflow = false;
            this.MainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.MainToolbar.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.MainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileMenu,
            this.ViewMenu,
            this.ToolsMenu,
            this.RdMenu,
            this.HelpMenu,
            this.LeftModeSelectorToolStripSeparator,
            this.ScanModeButton,
            this.ModeSelectorShareToolStripSeparator,
            this.ShareModeButton,
            this.ModeSelectorCopyToolStripSeparator,
            this.CopyModeButton,
            this.ModeSelectorFileToolStripSeparator,
            this.FileModeButton,
            this.RightModeSelectorToolStripSeparator,
            this.CloseButton,
            this.ButtonHelp,
            this.RedoButton,
            this.UndoButton,
            this.cloudQueueButton,
            this.historyButton,
            this.messageButton});
            this.MainToolbar.Name = "MainToolbar";
            this.MainToolbar.RenderMode = ToolStripRenderMode.Professional;
            this.helpProvider.SetShowHelp(this.MainToolbar, false);
            this.MainToolbar.Tag = "1";
            // 
            // FileMenu
            // 
            this.FileMenu.AutoToolTip = false;
            this.FileMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenMenuItem,
            this.toolStripSeparator6,
            this.ExitMenuItem});
            resources.ApplyResources(this.FileMenu, "FileMenu");
            this.FileMenu.ForeColor = System.Drawing.Color.Gainsboro;
            this.FileMenu.Margin = new System.Windows.Forms.Padding(13, 7, 2, 7);
            this.FileMenu.Name = "FileMenu";
            this.FileMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.FileMenu.ShowDropDownArrow = false;
            // 
            // OpenMenuItem
            // 
            resources.ApplyResources(this.OpenMenuItem, "OpenMenuItem");
            this.OpenMenuItem.Name = "OpenMenuItem";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // ExitMenuItem
            // 
            resources.ApplyResources(this.ExitMenuItem, "ExitMenuItem");
            this.ExitMenuItem.Name = "ExitMenuItem";
            // 
            // ViewMenu
            // 
            this.ViewMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ViewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MaximizeImageToolStripMenuItem,
            this.FullScreenToolStripMenuItem,
            this.TouchModeToolStripMenuItem});
            resources.ApplyResources(this.ViewMenu, "ViewMenu");
            this.ViewMenu.ForeColor = System.Drawing.Color.Gainsboro;
            this.ViewMenu.Margin = new System.Windows.Forms.Padding(13, 7, 7, 7);
            this.ViewMenu.Name = "ViewMenu";
            this.ViewMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // MaximizeImageToolStripMenuItem
            // 
            this.MaximizeImageToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.MaximizeImageToolStripMenuItem, "MaximizeImageToolStripMenuItem");
            this.MaximizeImageToolStripMenuItem.Name = "MaximizeImageToolStripMenuItem";
            // 
            // FullScreenToolStripMenuItem
            // 
            this.FullScreenToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.FullScreenToolStripMenuItem, "FullScreenToolStripMenuItem");
            this.FullScreenToolStripMenuItem.Name = "FullScreenToolStripMenuItem";
            // 
            // TouchModeToolStripMenuItem
            // 
            resources.ApplyResources(this.TouchModeToolStripMenuItem, "TouchModeToolStripMenuItem");
            this.TouchModeToolStripMenuItem.Name = "TouchModeToolStripMenuItem";
            // 
            // ToolsMenu
            // 
            this.ToolsMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ToolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PrinterSetupToolStripMenuItem,
            this.oneTouchSetupToolStripMenuItem,
            this.EmailSetupToolStripMenuItem,
            this.toolStripSeparator4,
            this.ImagePropertiesToolStripMenuItem,
            this.toolStripSeparator2,
            this.OptionsToolStripMenuItem,
            this.ProductImprovementProgramToolStripMenuItem,
            this.toolStripSeparator7,
            this.CalibrateScannerToolStripMenuItem,
            this.WideSystemToolStripMenuItem,
            this.toolStripSeparator3,
            this.NetworkSetupToolStripMenuItem,
            this.SleepTimerSetupMenuItem,
            this.DateTimeToolStripMenuItem,
            this.toolStripSeparator9,
            this.SelectLanguageStripMenuItem,
            this.SoftwareUpdateToolStripMenuItem,
            this.ServiceToolStripMenuItem,
            this.ExportServiceFilesToolStripMenuItem});
            resources.ApplyResources(this.ToolsMenu, "ToolsMenu");
            this.ToolsMenu.ForeColor = System.Drawing.Color.Gainsboro;
            this.ToolsMenu.Margin = new System.Windows.Forms.Padding(7);
            this.ToolsMenu.Name = "ToolsMenu";
            this.ToolsMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // PrinterSetupToolStripMenuItem
            // 
            resources.ApplyResources(this.PrinterSetupToolStripMenuItem, "PrinterSetupToolStripMenuItem");
            this.PrinterSetupToolStripMenuItem.Name = "PrinterSetupToolStripMenuItem";
            // 
            // oneTouchSetupToolStripMenuItem
            // 
            resources.ApplyResources(this.oneTouchSetupToolStripMenuItem, "oneTouchSetupToolStripMenuItem");
            this.oneTouchSetupToolStripMenuItem.Name = "oneTouchSetupToolStripMenuItem";
            // 
            // EmailSetupToolStripMenuItem
            // 
            resources.ApplyResources(this.EmailSetupToolStripMenuItem, "EmailSetupToolStripMenuItem");
            this.EmailSetupToolStripMenuItem.Name = "EmailSetupToolStripMenuItem";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // ImagePropertiesToolStripMenuItem
            // 
            resources.ApplyResources(this.ImagePropertiesToolStripMenuItem, "ImagePropertiesToolStripMenuItem");
            this.ImagePropertiesToolStripMenuItem.Name = "ImagePropertiesToolStripMenuItem";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // OptionsToolStripMenuItem
            // 
            resources.ApplyResources(this.OptionsToolStripMenuItem, "OptionsToolStripMenuItem");
            this.OptionsToolStripMenuItem.Name = "OptionsToolStripMenuItem";
            // 
            // ProductImprovementProgramToolStripMenuItem
            // 
            resources.ApplyResources(this.ProductImprovementProgramToolStripMenuItem, "ProductImprovementProgramToolStripMenuItem");
            this.ProductImprovementProgramToolStripMenuItem.Name = "ProductImprovementProgramToolStripMenuItem";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // CalibrateScannerToolStripMenuItem
            // 
            resources.ApplyResources(this.CalibrateScannerToolStripMenuItem, "CalibrateScannerToolStripMenuItem");
            this.CalibrateScannerToolStripMenuItem.Name = "CalibrateScannerToolStripMenuItem";
            // 
            // WideSystemToolStripMenuItem
            // 
            resources.ApplyResources(this.WideSystemToolStripMenuItem, "WideSystemToolStripMenuItem");
            this.WideSystemToolStripMenuItem.Name = "WideSystemToolStripMenuItem";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // NetworkSetupToolStripMenuItem
            // 
            resources.ApplyResources(this.NetworkSetupToolStripMenuItem, "NetworkSetupToolStripMenuItem");
            this.NetworkSetupToolStripMenuItem.Name = "NetworkSetupToolStripMenuItem";
            // 
            // SleepTimerSetupMenuItem
            // 
            this.SleepTimerSetupMenuItem.Name = "SleepTimerSetupMenuItem";
            resources.ApplyResources(this.SleepTimerSetupMenuItem, "SleepTimerSetupMenuItem");
            // 
            // DateTimeToolStripMenuItem
            // 
            resources.ApplyResources(this.DateTimeToolStripMenuItem, "DateTimeToolStripMenuItem");
            this.DateTimeToolStripMenuItem.Name = "DateTimeToolStripMenuItem";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // SelectLanguageStripMenuItem
            // 
            this.SelectLanguageStripMenuItem.Name = "SelectLanguageStripMenuItem";
            resources.ApplyResources(this.SelectLanguageStripMenuItem, "SelectLanguageStripMenuItem");
            // 
            // SoftwareUpdateToolStripMenuItem
            // 
            this.SoftwareUpdateToolStripMenuItem.Name = "SoftwareUpdateToolStripMenuItem";
            resources.ApplyResources(this.SoftwareUpdateToolStripMenuItem, "SoftwareUpdateToolStripMenuItem");
            // 
            // ServiceToolStripMenuItem
            // 
            resources.ApplyResources(this.ServiceToolStripMenuItem, "ServiceToolStripMenuItem");
            this.ServiceToolStripMenuItem.Name = "ServiceToolStripMenuItem";
            // 
            // ExportServiceFilesToolStripMenuItem
            // 
            resources.ApplyResources(this.ExportServiceFilesToolStripMenuItem, "ExportServiceFilesToolStripMenuItem");
            this.ExportServiceFilesToolStripMenuItem.Name = "ExportServiceFilesToolStripMenuItem";
            // 
            // RdMenu
            // 
            this.RdMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.RdMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.EnableContinuousScanningMenuItem,
            this.Use2ndPassMenuItem});
            resources.ApplyResources(this.RdMenu, "RdMenu");
            this.RdMenu.ForeColor = System.Drawing.Color.Gainsboro;
            this.RdMenu.Margin = new System.Windows.Forms.Padding(7);
            this.RdMenu.Name = "RdMenu";
            this.RdMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // EnableContinuousScanningMenuItem
            // 
            this.EnableContinuousScanningMenuItem.CheckOnClick = true;
            this.EnableContinuousScanningMenuItem.Name = "EnableContinuousScanningMenuItem";
            resources.ApplyResources(this.EnableContinuousScanningMenuItem, "EnableContinuousScanningMenuItem");
            // 
            // Use2ndPassMenuItem
            // 
            this.Use2ndPassMenuItem.CheckOnClick = true;
            this.Use2ndPassMenuItem.Name = "Use2ndPassMenuItem";
            resources.ApplyResources(this.Use2ndPassMenuItem, "Use2ndPassMenuItem");
            // 
            // HelpMenu
            // 
            this.HelpMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.HelpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NEXTImageHelpToolStripMenuItem,
            this.ReleaseNotesToolStripMenuItem,
            this.toolStripSeparator8,
            this.RegistrationToolStripMenuItem,
            this.ActivateTrialToolStripMenuItem,
            this.AboutNEXTImageToolStripMenuItem});
            resources.ApplyResources(this.HelpMenu, "HelpMenu");
            this.HelpMenu.ForeColor = System.Drawing.Color.LightGray;
            this.HelpMenu.Margin = new System.Windows.Forms.Padding(7, 7, 165, 7);
            this.HelpMenu.Name = "HelpMenu";
            this.HelpMenu.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // NEXTImageHelpToolStripMenuItem
            // 
            resources.ApplyResources(this.NEXTImageHelpToolStripMenuItem, "NEXTImageHelpToolStripMenuItem");
            this.NEXTImageHelpToolStripMenuItem.Name = "NEXTImageHelpToolStripMenuItem";
            // 
            // ReleaseNotesToolStripMenuItem
            // 
            this.ReleaseNotesToolStripMenuItem.Name = "ReleaseNotesToolStripMenuItem";
            resources.ApplyResources(this.ReleaseNotesToolStripMenuItem, "ReleaseNotesToolStripMenuItem");
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // RegistrationToolStripMenuItem
            // 
            resources.ApplyResources(this.RegistrationToolStripMenuItem, "RegistrationToolStripMenuItem");
            this.RegistrationToolStripMenuItem.Name = "RegistrationToolStripMenuItem";
            // 
            // ActivateTrialToolStripMenuItem
            // 
            this.ActivateTrialToolStripMenuItem.Name = "ActivateTrialToolStripMenuItem";
            resources.ApplyResources(this.ActivateTrialToolStripMenuItem, "ActivateTrialToolStripMenuItem");
            this.ActivateTrialToolStripMenuItem.Click += new System.EventHandler(this.ActivateTrialToolStripMenuItem_Click);
            // 
            // AboutNEXTImageToolStripMenuItem
            // 
            resources.ApplyResources(this.AboutNEXTImageToolStripMenuItem, "AboutNEXTImageToolStripMenuItem");
            this.AboutNEXTImageToolStripMenuItem.Name = "AboutNEXTImageToolStripMenuItem";
            // 
            // LeftModeSelectorToolStripSeparator
            // 
            resources.ApplyResources(this.LeftModeSelectorToolStripSeparator, "LeftModeSelectorToolStripSeparator");
            this.LeftModeSelectorToolStripSeparator.Margin = new System.Windows.Forms.Padding(4, 21, 0, 0);
            this.LeftModeSelectorToolStripSeparator.Name = "LeftModeSelectorToolStripSeparator";
            this.LeftModeSelectorToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 1, 0);
            this.LeftModeSelectorToolStripSeparator.Tag = "#Separator";
            // 
            // ScanModeButton
            // 
            resources.ApplyResources(this.ScanModeButton, "ScanModeButton");
            this.ScanModeButton.Image = global::Nextimage.Properties.Resources.ModeButtonImage;
            this.ScanModeButton.CheckOnClick = true;
            this.ScanModeButton.ForeColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.ScanModeButton.Margin = new System.Windows.Forms.Padding(0);
            this.ScanModeButton.Name = "ScanModeButton";
            this.ScanModeButton.Padding = new System.Windows.Forms.Padding(0, 7, 0, 1);
            this.ScanModeButton.Tag = "#ModeButton";
            // 
            // ModeSelectorShareToolStripSeparator
            // 
            resources.ApplyResources(this.ModeSelectorShareToolStripSeparator, "ModeSelectorShareToolStripSeparator");
            this.ModeSelectorShareToolStripSeparator.Name = "ModeSelectorShareToolStripSeparator";
            this.ModeSelectorShareToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 1, 0);
            this.ModeSelectorShareToolStripSeparator.Tag = "#Separator";
            // 
            // ShareModeButton
            // 
            resources.ApplyResources(this.ShareModeButton, "ShareModeButton");
            this.ShareModeButton.CheckOnClick = true;
            this.ShareModeButton.Image = global::Nextimage.Properties.Resources.ModeButtonImage;
            this.ShareModeButton.ForeColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.ShareModeButton.Margin = new System.Windows.Forms.Padding(0);
            this.ShareModeButton.Name = "ShareModeButton";
            this.ShareModeButton.Padding = new System.Windows.Forms.Padding(0, 7, 0, 1);
            this.ShareModeButton.Tag = "#ModeButton";
            // 
            // ModeSelectorCopyToolStripSeparator
            // 
            resources.ApplyResources(this.ModeSelectorCopyToolStripSeparator, "ModeSelectorCopyToolStripSeparator");
            this.ModeSelectorCopyToolStripSeparator.Name = "ModeSelectorCopyToolStripSeparator";
            this.ModeSelectorCopyToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 1, 0);
            this.ModeSelectorCopyToolStripSeparator.Tag = "#Separator";
            // 
            // CopyModeButton
            // 
            resources.ApplyResources(this.CopyModeButton, "CopyModeButton");
            this.CopyModeButton.CheckOnClick = true;
            this.CopyModeButton.Image = global::Nextimage.Properties.Resources.ModeButtonImage;
            this.CopyModeButton.ForeColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.CopyModeButton.Margin = new System.Windows.Forms.Padding(0);
            this.CopyModeButton.Name = "CopyModeButton";
            this.CopyModeButton.Padding = new System.Windows.Forms.Padding(0, 7, 0, 1);
            this.CopyModeButton.Tag = "#ModeButton";
            // 
            // ModeSelectorFileToolStripSeparator
            // 
            resources.ApplyResources(this.ModeSelectorFileToolStripSeparator, "ModeSelectorFileToolStripSeparator");
            this.ModeSelectorFileToolStripSeparator.Name = "ModeSelectorFileToolStripSeparator";
            this.ModeSelectorFileToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 1, 0);
            this.ModeSelectorFileToolStripSeparator.Tag = "#Separator";
            // 
            // FileModeButton
            // 
            resources.ApplyResources(this.FileModeButton, "FileModeButton");
            this.FileModeButton.CheckOnClick = true;
            this.FileModeButton.Image = global::Nextimage.Properties.Resources.ModeButtonImage;
            this.FileModeButton.ForeColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.FileModeButton.Margin = new System.Windows.Forms.Padding(0);
            this.FileModeButton.Name = "FileModeButton";
            this.FileModeButton.Padding = new System.Windows.Forms.Padding(0, 7, 0, 1);
            this.FileModeButton.Tag = "#ModeButton";
            // 
            // RightModeSelectorToolStripSeparator
            // 
            this.RightModeSelectorToolStripSeparator.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.RightModeSelectorToolStripSeparator.Name = "RightModeSelectorToolStripSeparator";
            this.RightModeSelectorToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 1, 0);
            resources.ApplyResources(this.RightModeSelectorToolStripSeparator, "RightModeSelectorToolStripSeparator");
            this.RightModeSelectorToolStripSeparator.Tag = "#Separator";
            // 
            // CloseButton
            // 
            this.CloseButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.CloseButton.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Tag = "#ActionButton";
            this.CloseButton.UseBelmetorColors = false;
            // 
            // ButtonHelp
            // 
            this.ButtonHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ButtonHelp.ForeColor = System.Drawing.Color.White;
            this.ButtonHelp.Image = global::Nextimage.Properties.Resources.help1;
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.Tag = "#ActionButton";
            this.ButtonHelp.UseBelmetorColors = false;
            // 
            // RedoButton
            // 
            this.RedoButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.RedoButton.ForeColor = System.Drawing.Color.White;
            this.RedoButton.Image = global::Nextimage.Properties.Resources.redo;
            resources.ApplyResources(this.RedoButton, "RedoButton");
            this.RedoButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.RedoButton.Name = "RedoButton";
            this.RedoButton.Tag = "#ActionButton";
            this.RedoButton.UseBelmetorColors = false;
            // 
            // UndoButton
            // 
            this.UndoButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.UndoButton.ForeColor = System.Drawing.Color.White;
            this.UndoButton.Image = global::Nextimage.Properties.Resources.undo;
            resources.ApplyResources(this.UndoButton, "UndoButton");
            this.UndoButton.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.UndoButton.Name = "UndoButton";
            this.UndoButton.Tag = "#ActionButton";
            this.UndoButton.UseBelmetorColors = false;
            // 
            // cloudQueueButton
            // 
            this.cloudQueueButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.cloudQueueButton.ForeColor = System.Drawing.Color.White;
            this.cloudQueueButton.Image = global::Nextimage.Properties.Resources.cloud;
            resources.ApplyResources(this.cloudQueueButton, "cloudQueueButton");
            this.cloudQueueButton.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
            this.cloudQueueButton.Name = "cloudQueueButton";
            this.cloudQueueButton.Tag = "#ActionButton";
            this.cloudQueueButton.UseBelmetorColors = false;
            // 
            // historyButton
            // 
            this.historyButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.historyButton.ForeColor = System.Drawing.Color.White;
            this.historyButton.Image = global::Nextimage.Properties.Resources.history;
            resources.ApplyResources(this.historyButton, "historyButton");
            this.historyButton.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
            this.historyButton.Name = "historyButton";
            this.historyButton.Tag = "#ActionButton";
            this.historyButton.UseBelmetorColors = false;
            // 
            // messageButton
            // 
            this.messageButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.messageButton.ForeColor = System.Drawing.Color.White;
            this.messageButton.Image = global::Nextimage.Properties.Resources.flag;
            resources.ApplyResources(this.messageButton, "messageButton");
            this.messageButton.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
            this.messageButton.Name = "messageButton";
            this.messageButton.Tag = "#ActionButton";
            this.messageButton.UseBelmetorColors = false;
            // 
            // MiddelRowPanel
            // 
            this.MiddelRowPanel.Controls.Add(this.LeftToolbar);
            this.MiddelRowPanel.Controls.Add(this.ViewerSplitBar);
            this.MiddelRowPanel.Controls.Add(this.ViewerSetupPanelSplitContainer);
            resources.ApplyResources(this.MiddelRowPanel, "MiddelRowPanel");
            this.MiddelRowPanel.Name = "MiddelRowPanel";
            this.helpProvider.SetShowHelp(this.MiddelRowPanel, true);
            // 
            // LeftToolbar
            // 
            resources.ApplyResources(this.LeftToolbar, "LeftToolbar");
            this.LeftToolbar.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.LeftToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.LeftToolbar.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.LeftToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ZoomText,
            this.ZoomAllButton,
            this.ZoomAreaButton,
            this.ZoomInButton,
            this.ZoomOutButton,
            this.Zoom100PercentButton,
            this.ZoomMeasureButton,
            this.ZoomCropButton});
            this.LeftToolbar.Name = "LeftToolbar";
            this.LeftToolbar.RenderMode = ToolStripRenderMode.System;
            this.helpProvider.SetShowHelp(this.LeftToolbar, true);
            // 
            // ZoomText
            // 
            this.ZoomText.BackColor = System.Drawing.Color.FromArgb(195, 195, 195);
            this.ZoomText.ForeColor = System.Drawing.Color.Black;
            this.ZoomText.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.ZoomText.Name = "ZoomText";
            resources.ApplyResources(this.ZoomText, "ZoomText");
            // 
            // ZoomAllButton
            // 
            this.ZoomAllButton.Image = global::Nextimage.Properties.Resources.zoom_all;
            resources.ApplyResources(this.ZoomAllButton, "ZoomAllButton");
            this.ZoomAllButton.ForeColor = System.Drawing.Color.White;
            this.ZoomAllButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ZoomAllButton.Name = "ZoomAllButton";
            this.ZoomAllButton.Tag = "#ImageButton";
            this.ZoomAllButton.UseBelmetorColors = true;
            // 
            // ZoomAreaButton
            // 
            this.ZoomAreaButton.CheckOnClick = true;
            this.ZoomAreaButton.Image = global::Nextimage.Properties.Resources.zoom_area;
            resources.ApplyResources(this.ZoomAreaButton, "ZoomAreaButton");
            this.ZoomAreaButton.ForeColor = System.Drawing.Color.White;
            this.ZoomAreaButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ZoomAreaButton.Name = "ZoomAreaButton";
            this.ZoomAreaButton.Tag = "#ImageButton";
            this.ZoomAreaButton.UseBelmetorColors = true;
            // 
            // ZoomInButton
            // 
            this.ZoomInButton.Image = global::Nextimage.Properties.Resources.zoom_in;
            resources.ApplyResources(this.ZoomInButton, "ZoomInButton");
            this.ZoomInButton.ForeColor = System.Drawing.Color.White;
            this.ZoomInButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ZoomInButton.Name = "ZoomInButton";
            this.ZoomInButton.Tag = "#ImageButton";
            this.ZoomInButton.UseBelmetorColors = true;
            // 
            // ZoomOutButton
            // 
            this.ZoomOutButton.Image = global::Nextimage.Properties.Resources.zoom_out;
            resources.ApplyResources(this.ZoomOutButton, "ZoomOutButton");
            this.ZoomOutButton.ForeColor = System.Drawing.Color.White;
            this.ZoomOutButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ZoomOutButton.Name = "ZoomOutButton";
            this.ZoomOutButton.Tag = "#ImageButton";
            this.ZoomOutButton.UseBelmetorColors = true;
            // 
            // Zoom100PercentButton
            // 
            this.Zoom100PercentButton.Image = global::Nextimage.Properties.Resources.zoom_100;
            resources.ApplyResources(this.Zoom100PercentButton, "Zoom100PercentButton");
            this.Zoom100PercentButton.ForeColor = System.Drawing.Color.White;
            this.Zoom100PercentButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.Zoom100PercentButton.Name = "Zoom100PercentButton";
            this.Zoom100PercentButton.Tag = "#ImageButton";
            this.Zoom100PercentButton.UseBelmetorColors = true;
            // 
            // ZoomCropButton
            // 
            this.ZoomCropButton.CheckOnClick = true;
            this.ZoomCropButton.Image = global::Nextimage.Properties.Resources.zoom_crop;
            resources.ApplyResources(this.ZoomCropButton, "ZoomCropButton");
            this.ZoomCropButton.ForeColor = System.Drawing.Color.White;
            this.ZoomCropButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ZoomCropButton.Name = "ZoomCropButton";
            this.ZoomCropButton.Tag = "#ImageButton";
            this.ZoomCropButton.UseBelmetorColors = true;
            // 
            // ZoomMeasureButton
            // 
            this.ZoomMeasureButton.CheckOnClick = true;
            this.ZoomMeasureButton.Image = global::Nextimage.Properties.Resources.zoom_measure;
            resources.ApplyResources(this.ZoomMeasureButton, "ZoomMeasureButton");
            this.ZoomMeasureButton.ForeColor = System.Drawing.Color.White;
            this.ZoomMeasureButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ZoomMeasureButton.Name = "ZoomMeasureButton";
            this.ZoomMeasureButton.Tag = "#ImageButton";
            this.ZoomMeasureButton.UseBelmetorColors = true;
            // 
            // ViewerSplitBar
            // 
            this.ViewerSplitBar.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            resources.ApplyResources(this.ViewerSplitBar, "ViewerSplitBar");
            this.ViewerSplitBar.Collapsed = false;
            this.ViewerSplitBar.Name = "ViewerSplitBar";
            this.helpProvider.SetShowHelp(this.ViewerSplitBar, true);
            this.ViewerSplitBar.TabStop = false;
            // 
            // BottomStatusStrip
            // 
            this.BottomStatusStrip.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            resources.ApplyResources(this.BottomStatusStrip, "BottomStatusStrip");
            this.BottomStatusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.BottomStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.InputToolStripStatusLabel});
            this.BottomStatusStrip.Name = "BottomStatusStrip";
            this.helpProvider.SetShowHelp(this.BottomStatusStrip, true);
            // 
            // InputToolStripStatusLabel
            // 
            resources.ApplyResources(this.InputToolStripStatusLabel, "InputToolStripStatusLabel");
            this.InputToolStripStatusLabel.ForeColor = System.Drawing.Color.DarkGray;
            this.InputToolStripStatusLabel.Name = "InputToolStripStatusLabel";
            this.InputToolStripStatusLabel.Spring = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.helpProvider.SetShowHelp(this.contextMenuStrip1, true);
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // TrayNotifyIcon
            // 
            this.TrayNotifyIcon.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.TrayNotifyIcon, "TrayNotifyIcon");
            this.TrayNotifyIcon.DoubleClick += new System.EventHandler(this.TrayNotifyIcon_DoubleClick);
            // 
            // LeftToolStripButton
            // 
            this.LeftToolStripButton.AutoToolTip = false;
            this.LeftToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.LeftToolStripButton, "LeftToolStripButton");
            this.LeftToolStripButton.Margin = new System.Windows.Forms.Padding(0);
            this.LeftToolStripButton.Name = "LeftToolStripButton";
            this.LeftToolStripButton.Tag = "#ImageButton";
            this.LeftToolStripButton.UseBelmetorColors = false;
            // 
            // RightToolStripButton
            // 
            this.RightToolStripButton.AutoToolTip = false;
            resources.ApplyResources(this.RightToolStripButton, "RightToolStripButton");
            this.RightToolStripButton.Margin = new System.Windows.Forms.Padding(0);
            this.RightToolStripButton.Name = "RightToolStripButton";
            this.RightToolStripButton.Tag = "#ImageButton";
            this.RightToolStripButton.UseBelmetorColors = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.MainTableLayoutPanel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.helpProvider.SetHelpPage(this, "Main.htm");
            this.helpProvider.SetHelpSection(this, "");
            this.KeyPreview = true;
            this.Name = "NEXTImageForm";
            this.helpProvider.SetShowHelp(this, true);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Shown += new System.EventHandler(this.NEXTImageForm_Shown);
            this.ViewerSetupPanelSplitContainer.Panel1.ResumeLayout(false);
            this.ViewerSetupPanelSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ViewerSetupPanelSplitContainer)).EndInit();
            this.ViewerSetupPanelSplitContainer.ResumeLayout(false);
            this.ViewerBorderPanel.ResumeLayout(false);
            this.LogoPictureBox.ResumeLayout(false);
            this.SetupPanelLayoutPanel.ResumeLayout(false);
            this.SetupPanelLayoutPanel.PerformLayout();
            this.MainTableLayoutPanel.ResumeLayout(false);
            this.MainTableLayoutPanel.PerformLayout();
            this.MainToolbar.ResumeLayout(false);
            this.MainToolbar.PerformLayout();
            this.MiddelRowPanel.ResumeLayout(false);
            this.LeftToolbar.ResumeLayout(false);
            this.LeftToolbar.PerformLayout();
            this.BottomStatusStrip.ResumeLayout(false);
            this.BottomStatusStrip.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
