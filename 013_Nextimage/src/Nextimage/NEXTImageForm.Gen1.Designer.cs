using NEXTImage.Viewers;

namespace NEXTImage
{
    public partial class NEXTImageForm : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NEXTImageForm));
            this.ViewerSetupPanelSplitContainer = new IxroRo.SplitContainerSimple();
            this.ViewerBorderPanel = new IxroRo.BorderPanel();
            this.MultipageInfoLabel = new System.Windows.Forms.Label();
            this.MeasureToolLabel2 = new System.Windows.Forms.Label();
            this.MeasureToolLabel = new System.Windows.Forms.Label();
            this.FileLoadLabel = new System.Windows.Forms.Label();
            this.MainViewer = new NEXTImage.Viewers.ViewerMain();
            this.LogoPictureBox = new System.Windows.Forms.PictureBox();
            this.SetupPanelLayoutPanel = new IxroRo.TableLayoutPanelSimple();
            this.SetupPanel = new Galretia.SetupPanel.MainControl();
            this.PresetTableLayoutPanel = new IxroRo.TableLayoutPanelSimple();
            this.PresetRoundPanel = new IxroRo.RoundPanel();
            this.PresetDropDownMenu = new IxroRo.ComboBox();
            this.BottomLayoutPanel = new IxroRo.TableLayoutPanelSimple();
            this.BottomToolbar = new System.Windows.Forms.ToolStrip();
            this.ScanButton = new EnhancedToolStripButton();
            this.StopButton = new EnhancedToolStripButton();
            this.MediaButton = new UpDownEnhancedToolStripsButtons();
            this.SaveButton = new EnhancedToolStripButton();
            this.PrintButton = new NEXTImage.EnhancedToolStripButton();
            this.PreviewButton = new EnhancedToolStripButton();
            this.CloseMultipageButton = new EnhancedToolStripButton();
            this.OpenButton = new EnhancedToolStripButton();
            this.BatchButton = new EnhancedToolStripButton();
            this.MultiPageDialogButton = new EnhancedToolStripButton();
            this.quickPanel = new Galretia.SetupPanel.FreePanel();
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
            this.CloseButton = new EnhancedToolStripButton();
            this.ButtonHelp = new EnhancedToolStripButton();
            this.RedoButton = new EnhancedToolStripButton();
            this.UndoButton = new EnhancedToolStripButton();
            this.cloudButton = new EnhancedToolStripButton();
            this.historyButton = new EnhancedToolStripButton();
            this.notifyButton = new NEXTImage.EnhancedToolStripButton();
            this.MiddelRowPanel = new IxroRo.PanelSimple();
            this.LeftToolbarRoundPanel = new IxroRo.RoundPanel();
            this.LeftToolbar = new System.Windows.Forms.ToolStrip();
            this.ZoomText = new System.Windows.Forms.ToolStripLabel();
            this.ZoomAllButton = new NEXTImage.EnhancedToolStripButton();
            this.ZoomSelectButton = new NEXTImage.EnhancedToolStripButton();
            this.ZoomInButton = new NEXTImage.EnhancedToolStripButton();
            this.ZoomOutButton = new NEXTImage.EnhancedToolStripButton();
            this.Zoom100PercentButton = new EnhancedToolStripButton();
            this.CropButton = new EnhancedToolStripButton();
            this.MeasureButton = new EnhancedToolStripButton();
            this.ViewerSplitBar = new IxroRo.SplitBar();
            this.BottomStatusStrip = new System.Windows.Forms.StatusStrip();
            this.InputToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.helpProvider = new IxroRo.CtxHelpProvider(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TrayNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.LeftToolStripButton = new NEXTImage.EnhancedToolStripButton();
            this.RightToolStripButton = new NEXTImage.EnhancedToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.ViewerSetupPanelSplitContainer)).BeginInit();
            this.ViewerSetupPanelSplitContainer.Panel1.SuspendLayout();
            this.ViewerSetupPanelSplitContainer.Panel2.SuspendLayout();
            this.ViewerSetupPanelSplitContainer.SuspendLayout();
            this.ViewerBorderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainViewer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).BeginInit();
            this.SetupPanelLayoutPanel.SuspendLayout();
            this.PresetTableLayoutPanel.SuspendLayout();
            this.PresetRoundPanel.SuspendLayout();
            this.BottomLayoutPanel.SuspendLayout();
            this.BottomToolbar.SuspendLayout();
            this.MainTableLayoutPanel.SuspendLayout();
            this.MainToolbar.SuspendLayout();
            this.MiddelRowPanel.SuspendLayout();
            this.LeftToolbarRoundPanel.SuspendLayout();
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
            this.ViewerBorderPanel.BorderColor = System.Drawing.Color.Black;
            this.ViewerBorderPanel.BorderThickness = 1;
            this.ViewerBorderPanel.Controls.Add(this.MultipageInfoLabel);
            this.ViewerBorderPanel.Controls.Add(this.MeasureToolLabel2);
            this.ViewerBorderPanel.Controls.Add(this.MeasureToolLabel);
            this.ViewerBorderPanel.Controls.Add(this.FileLoadLabel);
            this.ViewerBorderPanel.Controls.Add(this.MainViewer);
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
            // MainViewer
            // 
            this.MainViewer.AutoZoomOnTimerElapsed = false;
            resources.ApplyResources(this.MainViewer, "MainViewer");
            this.MainViewer.ImageCenter = new System.Drawing.Point(0, 0);
            this.MainViewer.Name = "MainViewer";
            this.MainViewer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("MainViewer.OcxState")));
            this.helpProvider.SetShowHelp(this.MainViewer, true);
            // 
            // LogoPictureBox
            // 
            this.LogoPictureBox.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.LogoPictureBox, "LogoPictureBox");
            this.LogoPictureBox.Image = global::NEXTImage.Properties.Resources.LogoEmpty;
            this.LogoPictureBox.Name = "LogoPictureBox";
            this.helpProvider.SetShowHelp(this.LogoPictureBox, true);
            this.LogoPictureBox.TabStop = false;
            // 
            // SetupPanelLayoutPanel
            // 
            resources.ApplyResources(this.SetupPanelLayoutPanel, "SetupPanelLayoutPanel");
            this.SetupPanelLayoutPanel.Controls.Add(this.SetupPanel, 0, 3);
            this.SetupPanelLayoutPanel.Controls.Add(this.PresetTableLayoutPanel, 0, 0);
            this.SetupPanelLayoutPanel.Controls.Add(this.BottomLayoutPanel, 0, 4);
            this.SetupPanelLayoutPanel.Controls.Add(this.quickPanel, 0, 1);
            this.SetupPanelLayoutPanel.Controls.Add(this.sharePanel, 0, 2);
            this.SetupPanelLayoutPanel.Name = "SetupPanelLayoutPanel";
            this.helpProvider.SetShowHelp(this.SetupPanelLayoutPanel, true);
            // 
            // SetupPanel
            // 
            this.SetupPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(175)))), ((int)(((byte)(235)))));
            this.SetupPanel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.SetupPanel, "SetupPanel");
            this.SetupPanel.EnableTwain = false;
            this.SetupPanel.FileChangedSinceLoaded = false;
            this.SetupPanel.Mode = Galretia.SetupPanel.Mode.Standby;
            this.SetupPanel.Name = "SetupPanel";
            this.helpProvider.SetShowHelp(this.SetupPanel, true);
            // 
            // PresetTableLayoutPanel
            // 
            resources.ApplyResources(this.PresetTableLayoutPanel, "PresetTableLayoutPanel");
            this.PresetTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.PresetTableLayoutPanel.Controls.Add(this.PresetRoundPanel, 0, 0);
            this.PresetTableLayoutPanel.Name = "PresetTableLayoutPanel";
            this.helpProvider.SetShowHelp(this.PresetTableLayoutPanel, true);
            // 
            // PresetRoundPanel
            // 
            this.PresetRoundPanel.AmbientColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.PresetRoundPanel, "PresetRoundPanel");
            this.PresetRoundPanel.BackColor = System.Drawing.Color.Transparent;
            this.PresetRoundPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.PresetRoundPanel.BorderColorDarkFactor = 15;
            this.PresetRoundPanel.BorderColorLightFactor = 25;
            this.PresetRoundPanel.BorderStyle = IxroRo.BorderStyle.Shaded;
            this.PresetRoundPanel.BorderThickness = 1;
            this.PresetRoundPanel.Controls.Add(this.PresetDropDownMenu);
            this.PresetRoundPanel.Gradient = IxroRo.GradientFlags.Vertical;
            this.PresetRoundPanel.LowerLeftCornerRadius = 2;
            this.PresetRoundPanel.LowerRightCornerRadius = 2;
            this.PresetRoundPanel.Name = "PresetRoundPanel";
            this.PresetRoundPanel.PanelColor = System.Drawing.Color.Transparent;
            this.helpProvider.SetShowHelp(this.PresetRoundPanel, true);
            this.PresetRoundPanel.UpperLeftCornerRadius = 2;
            this.PresetRoundPanel.UpperRightCornerRadius = 2;
            // 
            // PresetDropDownMenu
            // 
            resources.ApplyResources(this.PresetDropDownMenu, "PresetDropDownMenu");
            this.PresetDropDownMenu.DropDownButtonImage = ((System.Drawing.Image)(resources.GetObject("PresetDropDownMenu.DropDownButtonImage")));
            this.PresetDropDownMenu.DropDownButtonImageDisable = global::NEXTImage.Properties.Resources.optionsButton_Disable;
            this.PresetDropDownMenu.DropDownButtonImagePressed = ((System.Drawing.Image)(resources.GetObject("PresetDropDownMenu.DropDownButtonImagePressed")));
            this.PresetDropDownMenu.DropDownEnable = true;
            this.PresetDropDownMenu.DropDownPanelImage = ((System.Drawing.Image)(resources.GetObject("PresetDropDownMenu.DropDownPanelImage")));
            this.PresetDropDownMenu.ForeColor = System.Drawing.Color.White;
            this.PresetDropDownMenu.ForeColorDisabled = System.Drawing.Color.LightGray;
            this.PresetDropDownMenu.Name = "PresetDropDownMenu";
            this.helpProvider.SetShowHelp(this.PresetDropDownMenu, true);
            this.PresetDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BottomLayoutPanel
            // 
            this.BottomLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.BottomLayoutPanel, "BottomLayoutPanel");
            this.BottomLayoutPanel.Controls.Add(this.BottomToolbar, 0, 0);
            this.BottomLayoutPanel.Name = "BottomLayoutPanel";
            this.helpProvider.SetShowHelp(this.BottomLayoutPanel, true);
            // 
            // BottomToolbar
            // 
            this.BottomToolbar.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.BottomToolbar, "BottomToolbar");
            this.BottomToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.BottomToolbar.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.BottomToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ScanButton,
            this.StopButton,
            this.MediaButton,
            this.SaveButton,
            this.PrintButton,
            this.PreviewButton,
            this.CloseMultipageButton,
            this.OpenButton,
            this.BatchButton,
            this.MultiPageDialogButton});
            this.BottomToolbar.Name = "BottomToolbar";
            this.BottomToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.helpProvider.SetShowHelp(this.BottomToolbar, true);
            this.BottomToolbar.TabStop = true;
            // 
            // ScanButton
            // 
            this.ScanButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ScanButton, "ScanButton");
            this.ScanButton.CheckedImage = null;
            this.ScanButton.CheckedImageDisabled = null;
            this.ScanButton.ForeColor = System.Drawing.Color.White;
            this.ScanButton.Image = global::NEXTImage.Properties.Resources.ScanButton;
            this.ScanButton.Margin = new System.Windows.Forms.Padding(0, 1, 17, 2);
            this.ScanButton.Name = "ScanButton";
            this.ScanButton.Tag = "#ActionButton";
            // 
            // StopButton
            // 
            this.StopButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.StopButton, "StopButton");
            this.StopButton.CheckedImage = null;
            this.StopButton.CheckedImageDisabled = null;
            this.StopButton.ForeColor = System.Drawing.Color.White;
            this.StopButton.Image = global::NEXTImage.Properties.Resources.CancelButton;
            this.StopButton.Name = "StopButton";
            this.StopButton.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.StopButton.Tag = "#ActionButton";
            // 
            // MediaButton
            // 
            this.MediaButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.MediaButton, "MediaButton");
            this.MediaButton.CheckedImage = null;
            this.MediaButton.CheckedImageDisabled = null;
            this.MediaButton.ForeColor = System.Drawing.Color.White;
            this.MediaButton.Image = global::NEXTImage.Properties.Resources.Media;
            this.MediaButton.Name = "MediaButton";
            this.MediaButton.Tag = "#ActionButton";
            // 
            // SaveButton
            // 
            this.SaveButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.SaveButton, "SaveButton");
            this.SaveButton.CheckedImage = null;
            this.SaveButton.CheckedImageDisabled = null;
            this.SaveButton.ForeColor = System.Drawing.Color.White;
            this.SaveButton.Image = global::NEXTImage.Properties.Resources.SaveButton;
            this.SaveButton.Margin = new System.Windows.Forms.Padding(0, 1, 19, 2);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Tag = "#ActionButton";
            // 
            // PrintButton
            // 
            this.PrintButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.PrintButton, "PrintButton");
            this.PrintButton.CheckedImage = null;
            this.PrintButton.CheckedImageDisabled = null;
            this.PrintButton.ForeColor = System.Drawing.Color.White;
            this.PrintButton.Image = global::NEXTImage.Properties.Resources.PrintButton;
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Tag = "#ActionButton";
            // 
            // PreviewButton
            // 
            this.PreviewButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.PreviewButton, "PreviewButton");
            this.PreviewButton.BackColor = System.Drawing.Color.Transparent;
            this.PreviewButton.CheckedImage = null;
            this.PreviewButton.CheckedImageDisabled = null;
            this.PreviewButton.ForeColor = System.Drawing.Color.White;
            this.PreviewButton.Image = global::NEXTImage.Properties.Resources.PreviewButton;
            this.PreviewButton.Name = "PreviewButton";
            this.PreviewButton.Tag = "#ActionButton";
            // 
            // CloseMultipageButton
            // 
            this.CloseMultipageButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.CloseMultipageButton, "CloseMultipageButton");
            this.CloseMultipageButton.BackColor = System.Drawing.Color.Transparent;
            this.CloseMultipageButton.CheckedImage = null;
            this.CloseMultipageButton.CheckedImageDisabled = null;
            this.CloseMultipageButton.ForeColor = System.Drawing.Color.White;
            this.CloseMultipageButton.Image = global::NEXTImage.Properties.Resources.CloseMultipageButtonTouch;
            this.CloseMultipageButton.Name = "CloseMultipageButton";
            this.CloseMultipageButton.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.CloseMultipageButton.Tag = "#ActionButton";
            // 
            // OpenButton
            // 
            this.OpenButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.OpenButton, "OpenButton");
            this.OpenButton.BackColor = System.Drawing.Color.Transparent;
            this.OpenButton.CheckedImage = null;
            this.OpenButton.CheckedImageDisabled = null;
            this.OpenButton.ForeColor = System.Drawing.Color.White;
            this.OpenButton.Image = global::NEXTImage.Properties.Resources.OpenButton;
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Tag = "#ActionButton";
            // 
            // BatchButton
            // 
            resources.ApplyResources(this.BatchButton, "BatchButton");
            this.BatchButton.BackColor = System.Drawing.Color.Transparent;
            this.BatchButton.CheckedImage = NEXTImage.Properties.Resources.BatchButtonOn;
            this.BatchButton.CheckedImageDisabled = NEXTImage.Properties.Resources.BatchButtonOnDisabled;
            this.BatchButton.CheckOnClick = true;
            this.BatchButton.ForeColor = System.Drawing.Color.White;
            this.BatchButton.Image = global::NEXTImage.Properties.Resources.BatchButtonOff;
            this.BatchButton.Margin = new System.Windows.Forms.Padding(15, 1, 0, 2);
            this.BatchButton.Name = "BatchButton";
            this.BatchButton.Tag = "#ActionButton";
            // 
            // MultiPageDialogButton
            // 
            resources.ApplyResources(this.MultiPageDialogButton, "MultiPageDialogButton");
            this.MultiPageDialogButton.BackColor = System.Drawing.Color.Transparent;
            this.MultiPageDialogButton.CheckedImage = null;
            this.MultiPageDialogButton.CheckedImageDisabled = null;
            this.MultiPageDialogButton.CheckOnClick = true;
            this.MultiPageDialogButton.ForeColor = System.Drawing.Color.White;
            this.MultiPageDialogButton.Image = global::NEXTImage.Properties.Resources.Multipage;
            this.MultiPageDialogButton.Margin = new System.Windows.Forms.Padding(15, 1, 0, 2);
            this.MultiPageDialogButton.Name = "MultiPageDialogButton";
            this.MultiPageDialogButton.Tag = "#ActionButton";
            // 
            // quickPanel
            // 
            this.quickPanel.BackColor = System.Drawing.SystemColors.Control;
            this.quickPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.quickPanel, "quickPanel");
            this.quickPanel.MonitorSettingChanges = false;
            this.quickPanel.Name = "quickPanel";
            // 
            // sharePanel
            // 
            resources.ApplyResources(this.sharePanel, "sharePanel");
            this.sharePanel.BackColor = System.Drawing.SystemColors.Control;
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

            this.cloudButton,
            this.historyButton,
            this.notifyButton,

            });
            this.MainToolbar.Name = "MainToolbar";
            this.MainToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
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
            this.ToolsMenu.Margin = new System.Windows.Forms.Padding(7, 7, 7, 7);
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
            this.RdMenu.Margin = new System.Windows.Forms.Padding(7, 7, 7, 7);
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
            this.NEXTImageHelpToolStripMenuItem.Name = "NEXTImageHelpToolStripMenuItem";
            resources.ApplyResources(this.NEXTImageHelpToolStripMenuItem, "NEXTImageHelpToolStripMenuItem");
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
            this.ScanModeButton.CheckOnClick = true;
            this.ScanModeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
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
            this.ShareModeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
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
            this.CopyModeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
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
            this.FileModeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            this.FileModeButton.Margin = new System.Windows.Forms.Padding(0);
            this.FileModeButton.Name = "FileModeButton";
            this.FileModeButton.Padding = new System.Windows.Forms.Padding(0, 7, 0, 1);
            this.FileModeButton.Tag = "#ModeButton";
            // 
            // RightModeSelectorToolStripSeparator
            // 
            this.RightModeSelectorToolStripSeparator.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.RightModeSelectorToolStripSeparator.Name = "RightModeSelectorToolStripSeparator";
            this.RightModeSelectorToolStripSeparator.Padding = new System.Windows.Forms.Padding(0, 7, 0, 0);
            resources.ApplyResources(this.RightModeSelectorToolStripSeparator, "RightModeSelectorToolStripSeparator");
            this.RightModeSelectorToolStripSeparator.Tag = "#Separator";
            // 
            // CloseButton
            // 
            this.CloseButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.CheckedImage = null;
            this.CloseButton.CheckedImageDisabled = null;
            this.CloseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Tag = "#ActionButton";
            // 
            // ButtonHelp
            // 
            this.ButtonHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.CheckedImage = null;
            this.ButtonHelp.CheckedImageDisabled = null;
            this.ButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ButtonHelp.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.Tag = "#ActionButton";
            // 
            // RedoButton
            // 
            this.RedoButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.RedoButton, "RedoButton");
            this.RedoButton.CheckedImage = null;
            this.RedoButton.CheckedImageDisabled = null;
            this.RedoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RedoButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.RedoButton.Name = "RedoButton";
            this.RedoButton.Tag = "#ActionButton";
            // 
            // UndoButton
            // 
            this.UndoButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.UndoButton, "UndoButton");
            this.UndoButton.CheckedImage = null;
            this.UndoButton.CheckedImageDisabled = null;
            this.UndoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.UndoButton.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.UndoButton.Name = "UndoButton";
            this.UndoButton.Tag = "#ActionButton";
            // 
            // cloudButton
            // 
            this.cloudButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.cloudButton, "cloudButton");
            this.cloudButton.CheckedImage = null;
            this.cloudButton.CheckedImageDisabled = null;
            this.cloudButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cloudButton.Image = global::NEXTImage.Properties.Resources.CloudWarning;
            this.cloudButton.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
            this.cloudButton.Name = "cloudButton";
            this.cloudButton.Tag = "#ActionButton";
            // 
            // historyButton
            // 
            this.historyButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.historyButton, "historyButton");
            this.historyButton.CheckedImage = null;
            this.historyButton.CheckedImageDisabled = null;
            this.historyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.historyButton.Image = global::NEXTImage.Properties.Resources.ScanHistory;
            this.historyButton.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
            this.historyButton.Name = "historyButton";
            this.historyButton.Tag = "#ActionButton";
            //
            // notifyButton
            //
            this.notifyButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.notifyButton, "notifyButton");
            this.notifyButton.CheckedImage = null;
            this.notifyButton.CheckedImageDisabled = null;
            this.notifyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.notifyButton.Image = global::NEXTImage.Properties.Resources.NotifyOn;
            this.notifyButton.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
            this.notifyButton.Name = "notifyButton";
            this.notifyButton.Tag = "#ActionButton";
            // MiddelRowPanel
            // 
            this.MiddelRowPanel.Controls.Add(this.LeftToolbarRoundPanel);
            this.MiddelRowPanel.Controls.Add(this.ViewerSplitBar);
            this.MiddelRowPanel.Controls.Add(this.ViewerSetupPanelSplitContainer);
            resources.ApplyResources(this.MiddelRowPanel, "MiddelRowPanel");
            this.MiddelRowPanel.Name = "MiddelRowPanel";
            this.helpProvider.SetShowHelp(this.MiddelRowPanel, true);
            // 
            // LeftToolbarRoundPanel
            // 
            this.LeftToolbarRoundPanel.AmbientColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.LeftToolbarRoundPanel, "LeftToolbarRoundPanel");
            this.LeftToolbarRoundPanel.BackColor = System.Drawing.Color.Transparent;
            this.LeftToolbarRoundPanel.BorderColor = System.Drawing.Color.Black;
            this.LeftToolbarRoundPanel.BorderColorDarkFactor = 15;
            this.LeftToolbarRoundPanel.BorderColorLightFactor = 25;
            this.LeftToolbarRoundPanel.BorderStyle = IxroRo.BorderStyle.Embossed;
            this.LeftToolbarRoundPanel.BorderThickness = 1;
            this.LeftToolbarRoundPanel.Controls.Add(this.LeftToolbar);
            this.LeftToolbarRoundPanel.Gradient = IxroRo.GradientFlags.Vertical;
            this.LeftToolbarRoundPanel.LowerLeftCornerRadius = 7;
            this.LeftToolbarRoundPanel.LowerRightCornerRadius = 0;
            this.LeftToolbarRoundPanel.Name = "LeftToolbarRoundPanel";
            this.LeftToolbarRoundPanel.PanelColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(175)))), ((int)(((byte)(235)))));
            this.helpProvider.SetShowHelp(this.LeftToolbarRoundPanel, false);
            this.LeftToolbarRoundPanel.UpperLeftCornerRadius = 7;
            this.LeftToolbarRoundPanel.UpperRightCornerRadius = 0;
            // 
            // LeftToolbar
            // 
            resources.ApplyResources(this.LeftToolbar, "LeftToolbar");
            this.LeftToolbar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(175)))), ((int)(((byte)(235)))));
            this.LeftToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.LeftToolbar.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.LeftToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ZoomText,
            this.ZoomAllButton,
            this.ZoomSelectButton,
            this.ZoomInButton,
            this.ZoomOutButton,
            this.Zoom100PercentButton,
            this.CropButton,
            this.MeasureButton,});
            this.LeftToolbar.Name = "LeftToolbar";
            this.LeftToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.helpProvider.SetShowHelp(this.LeftToolbar, true);
            // ZoomText
            this.ZoomText.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.ZoomText.Name = "ZoomText";
            resources.ApplyResources(this.ZoomText, "ZoomText");
            // 
            // ZoomAllButton
            // 
            this.ZoomAllButton.CheckedImage = ((System.Drawing.Image)(resources.GetObject("ZoomAllButton.CheckedImage")));
            this.ZoomAllButton.CheckedImageDisabled = null;
            resources.ApplyResources(this.ZoomAllButton, "ZoomAllButton");
            this.ZoomAllButton.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.ZoomAllButton.Name = "ZoomAllButton";
            this.ZoomAllButton.Tag = "#ImageButton";
            // 
            // ZoomSelectButton
            // 
            this.ZoomSelectButton.CheckedImage = ((System.Drawing.Image)(resources.GetObject("ZoomSelectButton.CheckedImage")));
            this.ZoomSelectButton.CheckedImageDisabled = null;
            this.ZoomSelectButton.CheckOnClick = true;
            resources.ApplyResources(this.ZoomSelectButton, "ZoomSelectButton");
            this.ZoomSelectButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ZoomSelectButton.Name = "ZoomSelectButton";
            this.ZoomSelectButton.Tag = "#ImageButton";
            // 
            // ZoomInButton
            // 
            this.ZoomInButton.CheckedImage = ((System.Drawing.Image)(resources.GetObject("ZoomInButton.CheckedImage")));
            this.ZoomInButton.CheckedImageDisabled = null;
            resources.ApplyResources(this.ZoomInButton, "ZoomInButton");
            this.ZoomInButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ZoomInButton.Name = "ZoomInButton";
            this.ZoomInButton.Tag = "#ImageButton";
            // 
            // ZoomOutButton
            // 
            this.ZoomOutButton.CheckedImage = ((System.Drawing.Image)(resources.GetObject("ZoomOutButton.CheckedImage")));
            this.ZoomOutButton.CheckedImageDisabled = null;
            resources.ApplyResources(this.ZoomOutButton, "ZoomOutButton");
            this.ZoomOutButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ZoomOutButton.Name = "ZoomOutButton";
            this.ZoomOutButton.Tag = "#ImageButton";
            // 
            // Zoom100PercentButton
            // 
            this.Zoom100PercentButton.CheckedImage = ((System.Drawing.Image)(resources.GetObject("Zoom100PercentButton.CheckedImage")));
            this.Zoom100PercentButton.CheckedImageDisabled = null;
            resources.ApplyResources(this.Zoom100PercentButton, "Zoom100PercentButton");
            this.Zoom100PercentButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.Zoom100PercentButton.Name = "Zoom100PercentButton";
            this.Zoom100PercentButton.Tag = "#ImageButton";
            // 
            // CropButton
            // 
            this.CropButton.CheckedImage = ((System.Drawing.Image)(resources.GetObject("CropButton.CheckedImage")));
            this.CropButton.CheckedImageDisabled = null;
            this.CropButton.CheckOnClick = true;
            resources.ApplyResources(this.CropButton, "CropButton");
            this.CropButton.Margin = new System.Windows.Forms.Padding(0, 40, 0, 2);
            this.CropButton.Name = "CropButton";
            this.CropButton.Tag = "#ImageButton";
            // 
            // MeasureButton
            // 
            this.MeasureButton.CheckedImage = ((System.Drawing.Image)(resources.GetObject("MeasureButton.CheckedImage")));
            this.MeasureButton.CheckedImageDisabled = null;
            this.MeasureButton.CheckOnClick = true;
            resources.ApplyResources(this.MeasureButton, "MeasureButton");
            this.MeasureButton.Margin = new System.Windows.Forms.Padding(0, 40, 0, 0);
            this.MeasureButton.Name = "MeasureButton";
            this.MeasureButton.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.MeasureButton.Tag = "#ImageButton";
            // 
            // ViewerSplitBar
            // 
            resources.ApplyResources(this.ViewerSplitBar, "ViewerSplitBar");
            this.ViewerSplitBar.Collapsed = false;
            this.ViewerSplitBar.Name = "ViewerSplitBar";
            this.helpProvider.SetShowHelp(this.ViewerSplitBar, true);
            this.ViewerSplitBar.TabStop = false;
            // 
            // BottomStatusStrip
            // 
            this.BottomStatusStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(32)))), ((int)(((byte)(52)))));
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
            // LeftToolStripButton
            // 
            this.LeftToolStripButton.AutoToolTip = false;
            this.LeftToolStripButton.CheckedImage = null;
            this.LeftToolStripButton.CheckedImageDisabled = null;
            this.LeftToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.LeftToolStripButton, "LeftToolStripButton");
            this.LeftToolStripButton.Margin = new System.Windows.Forms.Padding(0);
            this.LeftToolStripButton.Name = "LeftToolStripButton";
            this.LeftToolStripButton.Tag = "#ImageButton";
            // 
            // RightToolStripButton
            // 
            this.RightToolStripButton.AutoToolTip = false;
            this.RightToolStripButton.CheckedImage = null;
            this.RightToolStripButton.CheckedImageDisabled = null;
            this.RightToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.RightToolStripButton, "RightToolStripButton");
            this.RightToolStripButton.Margin = new System.Windows.Forms.Padding(0);
            this.RightToolStripButton.Name = "RightToolStripButton";
            this.RightToolStripButton.Tag = "#ImageButton";

            // 
            // NEXTImageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(104)))), ((int)(((byte)(130)))));
            this.Controls.Add(this.MainTableLayoutPanel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.helpProvider.SetHelpPage(this, "Main.htm");
            this.helpProvider.SetHelpSection(this, "");
            this.KeyPreview = true;
            this.Name = "NEXTImageForm";
            this.helpProvider.SetShowHelp(this, true);
            this.Load += new System.EventHandler(this.NEXTImageForm_Load);
            this.Shown += new System.EventHandler(this.NEXTImageForm_Shown);
            this.ViewerSetupPanelSplitContainer.Panel1.ResumeLayout(false);
            this.ViewerSetupPanelSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ViewerSetupPanelSplitContainer)).EndInit();
            this.ViewerSetupPanelSplitContainer.ResumeLayout(false);
            this.ViewerBorderPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainViewer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).EndInit();
            this.SetupPanelLayoutPanel.ResumeLayout(false);
            this.SetupPanelLayoutPanel.PerformLayout();
            this.PresetTableLayoutPanel.ResumeLayout(false);
            this.PresetRoundPanel.ResumeLayout(false);
            this.BottomLayoutPanel.ResumeLayout(false);
            this.BottomLayoutPanel.PerformLayout();
            this.BottomToolbar.ResumeLayout(false);
            this.BottomToolbar.PerformLayout();
            this.MainTableLayoutPanel.ResumeLayout(false);
            this.MainTableLayoutPanel.PerformLayout();
            this.MainToolbar.ResumeLayout(false);
            this.MainToolbar.PerformLayout();
            this.MiddelRowPanel.ResumeLayout(false);
            this.LeftToolbarRoundPanel.ResumeLayout(false);
            this.LeftToolbar.ResumeLayout(false);
            this.LeftToolbar.PerformLayout();
            this.BottomStatusStrip.ResumeLayout(false);
            this.BottomStatusStrip.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion        
    }
}
