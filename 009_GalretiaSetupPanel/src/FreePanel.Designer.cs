namespace Galretia.SetupPanel
{
	partial class FreePanel
	{
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreePanel));
			this.mainTable = new IxroRo.TableLayoutPanelSimple();
			this.brightnessSlider = new IxroRo.SliderControl();
			this.inputSizeLabel = new IxroRo.LabelSimple();
			this.resolutionLabel = new IxroRo.LabelSimple();
			this.imageTypeLabel = new IxroRo.LabelSimple();
			this.brightnessLabel = new IxroRo.LabelSimple();
			this.rotateLabel = new IxroRo.LabelSimple();
			this.folderLabel = new IxroRo.LabelSimple();
			this.fileNameLabel = new IxroRo.LabelSimple();
			this.saveAsTypeLabel = new IxroRo.LabelSimple();
			this.folderNameTextBox = new IxroRo.TextBoxSimple();
			this.negativeOriginalCheckBox = new IxroRo.CheckBoxSimple();
			this.mirrorCheckBox = new IxroRo.CheckBoxSimple();
			this.fileNameTextBox = new IxroRo.TextBoxSimple();
			this.paperInputSizeDropDown = new IxroRo.ComboBox();
			this.resolutionDropDownMenu = new IxroRo.ComboBox();
			this.imageTypeDropDownMenu = new IxroRo.ComboBox();
			this.fileTypeDropDownMenu = new IxroRo.ComboBox();
			this.rotateDropDownMenu = new IxroRo.ComboBox();
			this.autoAlignCheckBox = new IxroRo.CheckBoxSimple();
			this.bwaBrightnessSlider = new IxroRo.SliderControl();
			this.bwaBrightnessLabel = new IxroRo.LabelSimple();
			this.destinationLabel = new IxroRo.LabelSimple();
			this.destinationDropDownMenu = new IxroRo.ComboBox();
			this.browseButtonPanel = new System.Windows.Forms.Panel();
			this.fileBrowseButton = new System.Windows.Forms.Button();
			this.mainTable.SuspendLayout();
			this.browseButtonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainTable
			// 
			this.mainTable.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mainTable, "mainTable");
			this.mainTable.Controls.Add(this.brightnessSlider, 1, 3);
			this.mainTable.Controls.Add(this.inputSizeLabel, 0, 0);
			this.mainTable.Controls.Add(this.resolutionLabel, 0, 1);
			this.mainTable.Controls.Add(this.imageTypeLabel, 0, 2);
			this.mainTable.Controls.Add(this.brightnessLabel, 0, 3);
			this.mainTable.Controls.Add(this.rotateLabel, 0, 7);
			this.mainTable.Controls.Add(this.folderLabel, 0, 12);
			this.mainTable.Controls.Add(this.fileNameLabel, 0, 13);
			this.mainTable.Controls.Add(this.saveAsTypeLabel, 0, 15);
			this.mainTable.Controls.Add(this.folderNameTextBox, 1, 12);
			this.mainTable.Controls.Add(this.negativeOriginalCheckBox, 0, 6);
			this.mainTable.Controls.Add(this.mirrorCheckBox, 0, 9);
			this.mainTable.Controls.Add(this.fileNameTextBox, 1, 13);
			this.mainTable.Controls.Add(this.paperInputSizeDropDown, 1, 0);
			this.mainTable.Controls.Add(this.resolutionDropDownMenu, 1, 1);
			this.mainTable.Controls.Add(this.imageTypeDropDownMenu, 1, 2);
			this.mainTable.Controls.Add(this.fileTypeDropDownMenu, 1, 15);
			this.mainTable.Controls.Add(this.rotateDropDownMenu, 1, 7);
			this.mainTable.Controls.Add(this.autoAlignCheckBox, 0, 8);
			this.mainTable.Controls.Add(this.bwaBrightnessSlider, 1, 4);
			this.mainTable.Controls.Add(this.bwaBrightnessLabel, 0, 4);
			this.mainTable.Controls.Add(this.destinationLabel, 0, 10);
			this.mainTable.Controls.Add(this.destinationDropDownMenu, 1, 10);
			this.mainTable.Controls.Add(this.browseButtonPanel, 1, 14);
			this.mainTable.ForeColor = System.Drawing.Color.White;
			this.mainTable.Name = "mainTable";
			// 
			// brightnessSlider
			// 
			this.brightnessSlider.AutoTics = true;
			this.brightnessSlider.AutoValidation = true;
			this.brightnessSlider.BackColor = System.Drawing.Color.Transparent;
			this.mainTable.SetColumnSpan(this.brightnessSlider, 3);
			this.brightnessSlider.DelayedValueChangedEvent = true;
			this.brightnessSlider.DelayedValueChangedEventDelay = 800;
			resources.ApplyResources(this.brightnessSlider, "brightnessSlider");
			this.brightnessSlider.ForeColor = System.Drawing.Color.White;
			this.brightnessSlider.LargeChange = 25D;
			this.brightnessSlider.Maximum = 100D;
			this.brightnessSlider.Minimum = -100D;
			this.brightnessSlider.Name = "brightnessSlider";
			this.brightnessSlider.NumericFormat = "F0";
			this.brightnessSlider.Reset = 0D;
			this.brightnessSlider.SliderEnabled = true;
			this.brightnessSlider.SmallChange = 1D;
			this.brightnessSlider.TickFrequency = 25D;
			this.brightnessSlider.Title = "";
			this.brightnessSlider.TitleWidth = 5;
			this.brightnessSlider.ValidationDelay = 2000;
			this.brightnessSlider.Value = 0D;
			this.brightnessSlider.ValueChanged += new System.EventHandler(this.BrightnessSliderValueChangedEvent);
			// 
			// inputSizeLabel
			// 
			resources.ApplyResources(this.inputSizeLabel, "inputSizeLabel");
			this.inputSizeLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.inputSizeLabel.Name = "inputSizeLabel";
			// 
			// resolutionLabel
			// 
			resources.ApplyResources(this.resolutionLabel, "resolutionLabel");
			this.resolutionLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.resolutionLabel.Name = "resolutionLabel";
			// 
			// imageTypeLabel
			// 
			resources.ApplyResources(this.imageTypeLabel, "imageTypeLabel");
			this.imageTypeLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.imageTypeLabel.Name = "imageTypeLabel";
			// 
			// brightnessLabel
			// 
			resources.ApplyResources(this.brightnessLabel, "brightnessLabel");
			this.brightnessLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.brightnessLabel.Name = "brightnessLabel";
			// 
			// rotateLabel
			// 
			resources.ApplyResources(this.rotateLabel, "rotateLabel");
			this.rotateLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.rotateLabel.Name = "rotateLabel";
			// 
			// folderLabel
			// 
			resources.ApplyResources(this.folderLabel, "folderLabel");
			this.folderLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.folderLabel.Name = "folderLabel";
			// 
			// fileNameLabel
			// 
			resources.ApplyResources(this.fileNameLabel, "fileNameLabel");
			this.fileNameLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.fileNameLabel.Name = "fileNameLabel";
			// 
			// saveAsTypeLabel
			// 
			resources.ApplyResources(this.saveAsTypeLabel, "saveAsTypeLabel");
			this.saveAsTypeLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.saveAsTypeLabel.Name = "saveAsTypeLabel";
			// 
			// folderNameTextBox
			// 
			resources.ApplyResources(this.folderNameTextBox, "folderNameTextBox");
			this.folderNameTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.folderNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mainTable.SetColumnSpan(this.folderNameTextBox, 3);
			this.folderNameTextBox.ForeColor = System.Drawing.Color.White;
			this.folderNameTextBox.Name = "folderNameTextBox";
			this.folderNameTextBox.Enter += new System.EventHandler(this.FolderTextBox_GotFocus);
			this.folderNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FolderTextBox_KeyPress);
			this.folderNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.FolderTextBox_Validating);
			this.folderNameTextBox.Validated += new System.EventHandler(this.FolderTextBox_Validated);
			// 
			// negativeOriginalCheckBox
			// 
			resources.ApplyResources(this.negativeOriginalCheckBox, "negativeOriginalCheckBox");
			this.negativeOriginalCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.mainTable.SetColumnSpan(this.negativeOriginalCheckBox, 4);
			this.negativeOriginalCheckBox.Name = "negativeOriginalCheckBox";
			this.negativeOriginalCheckBox.UseVisualStyleBackColor = false;
			this.negativeOriginalCheckBox.CheckedChanged += new System.EventHandler(this.NegativeOriginalCheckBoxCheckedChangedEvent);
			// 
			// mirrorCheckBox
			// 
			resources.ApplyResources(this.mirrorCheckBox, "mirrorCheckBox");
			this.mirrorCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.mainTable.SetColumnSpan(this.mirrorCheckBox, 4);
			this.mirrorCheckBox.Name = "mirrorCheckBox";
			this.mirrorCheckBox.UseVisualStyleBackColor = false;
			this.mirrorCheckBox.CheckedChanged += new System.EventHandler(this.MirrorCheckBoxCheckedChangedEvent);
			// 
			// fileNameTextBox
			// 
			this.fileNameTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.fileNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mainTable.SetColumnSpan(this.fileNameTextBox, 3);
			resources.ApplyResources(this.fileNameTextBox, "fileNameTextBox");
			this.fileNameTextBox.ForeColor = System.Drawing.Color.White;
			this.fileNameTextBox.Name = "fileNameTextBox";
			this.fileNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FileNameTextBox_KeyPress);
			this.fileNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.FileNameTextBox_Validating);
			this.fileNameTextBox.Validated += new System.EventHandler(this.FileNameTextBox_Validated);
			// 
			// paperInputSizeDropDown
			// 
			resources.ApplyResources(this.paperInputSizeDropDown, "paperInputSizeDropDown");
			this.mainTable.SetColumnSpan(this.paperInputSizeDropDown, 3);
			this.paperInputSizeDropDown.DropDownEnable = true;
			this.paperInputSizeDropDown.ForeColorDisabled = System.Drawing.Color.White;
			this.paperInputSizeDropDown.Name = "paperInputSizeDropDown";
			this.paperInputSizeDropDown.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.paperInputSizeDropDown.MenuItemSelected += new System.EventHandler<int>(this.OnPaperSizeDropDownMenuItemSelected);
			this.paperInputSizeDropDown.DroppingDown += new System.EventHandler(this.OnPaperInputSizeDropDown);
			// 
			// resolutionDropDownMenu
			// 
			resources.ApplyResources(this.resolutionDropDownMenu, "resolutionDropDownMenu");
			this.mainTable.SetColumnSpan(this.resolutionDropDownMenu, 3);
			this.resolutionDropDownMenu.DropDownEnable = true;
			this.resolutionDropDownMenu.ForeColorDisabled = System.Drawing.Color.White;
			this.resolutionDropDownMenu.Name = "resolutionDropDownMenu";
			this.resolutionDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.resolutionDropDownMenu.MenuItemSelected += new System.EventHandler<int>(this.ResolutionDropDownMenuItemSelected);
			// 
			// imageTypeDropDownMenu
			// 
			resources.ApplyResources(this.imageTypeDropDownMenu, "imageTypeDropDownMenu");
			this.mainTable.SetColumnSpan(this.imageTypeDropDownMenu, 3);
			this.imageTypeDropDownMenu.DropDownEnable = true;
			this.imageTypeDropDownMenu.ForeColorDisabled = System.Drawing.Color.White;
			this.imageTypeDropDownMenu.Name = "imageTypeDropDownMenu";
			this.imageTypeDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.imageTypeDropDownMenu.MenuItemSelected += new System.EventHandler<int>(this.ImageTypeDropDownMenuItemSelected);
			// 
			// fileTypeDropDownMenu
			// 
			resources.ApplyResources(this.fileTypeDropDownMenu, "fileTypeDropDownMenu");
			this.mainTable.SetColumnSpan(this.fileTypeDropDownMenu, 3);
			this.fileTypeDropDownMenu.DropDownEnable = true;
			this.fileTypeDropDownMenu.ForeColorDisabled = System.Drawing.Color.White;
			this.fileTypeDropDownMenu.Name = "fileTypeDropDownMenu";
			this.fileTypeDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.fileTypeDropDownMenu.MenuItemSelected += new System.EventHandler<int>(this.OnSaveAsTypeDropDownMenuItemSelected);
			this.fileTypeDropDownMenu.DroppingDown += new System.EventHandler(this.OnSaveAsTypeDropDownMenuDropDown);
			// 
			// rotateDropDownMenu
			// 
			resources.ApplyResources(this.rotateDropDownMenu, "rotateDropDownMenu");
			this.mainTable.SetColumnSpan(this.rotateDropDownMenu, 3);
			this.rotateDropDownMenu.DropDownEnable = true;
			this.rotateDropDownMenu.ForeColorDisabled = System.Drawing.Color.White;
			this.rotateDropDownMenu.Name = "rotateDropDownMenu";
			this.rotateDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rotateDropDownMenu.MenuItemSelected += new System.EventHandler<int>(this.RotateDropDownMenuItemSelected);
			// 
			// autoAlignCheckBox
			// 
			resources.ApplyResources(this.autoAlignCheckBox, "autoAlignCheckBox");
			this.autoAlignCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.mainTable.SetColumnSpan(this.autoAlignCheckBox, 4);
			this.autoAlignCheckBox.Name = "autoAlignCheckBox";
			this.autoAlignCheckBox.UseVisualStyleBackColor = true;
			this.autoAlignCheckBox.CheckedChanged += new System.EventHandler(this.AutoAlignCheckBoxCheckedChangedEvent);
			// 
			// bwaBrightnessSlider
			// 
			resources.ApplyResources(this.bwaBrightnessSlider, "bwaBrightnessSlider");
			this.bwaBrightnessSlider.AutoTics = false;
			this.bwaBrightnessSlider.AutoValidation = true;
			this.mainTable.SetColumnSpan(this.bwaBrightnessSlider, 3);
			this.bwaBrightnessSlider.DelayedValueChangedEvent = false;
			this.bwaBrightnessSlider.DelayedValueChangedEventDelay = 800;
			this.bwaBrightnessSlider.LargeChange = 2D;
			this.bwaBrightnessSlider.Maximum = 10D;
			this.bwaBrightnessSlider.Minimum = 0D;
			this.bwaBrightnessSlider.Name = "bwaBrightnessSlider";
			this.bwaBrightnessSlider.NumericFormat = "F0";
			this.bwaBrightnessSlider.Reset = 0D;
			this.bwaBrightnessSlider.SliderEnabled = true;
			this.bwaBrightnessSlider.SmallChange = 1D;
			this.bwaBrightnessSlider.TickFrequency = 5D;
			this.bwaBrightnessSlider.Title = null;
			this.bwaBrightnessSlider.TitleWidth = 5;
			this.bwaBrightnessSlider.ValidationDelay = 2000;
			this.bwaBrightnessSlider.Value = 0D;
			this.bwaBrightnessSlider.ValueChanged += new System.EventHandler(this.BwaBrightnessSliderValueChangedEvent);
			// 
			// bwaBrightnessLabel
			// 
			resources.ApplyResources(this.bwaBrightnessLabel, "bwaBrightnessLabel");
			this.bwaBrightnessLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.bwaBrightnessLabel.Name = "bwaBrightnessLabel";
			// 
			// destinationLabel
			// 
			resources.ApplyResources(this.destinationLabel, "destinationLabel");
			this.destinationLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(175, 175, 175);
			this.destinationLabel.Name = "destinationLabel";
			// 
			// destinationDropDownMenu
			// 
			resources.ApplyResources(this.destinationDropDownMenu, "destinationDropDownMenu");
			this.mainTable.SetColumnSpan(this.destinationDropDownMenu, 3);
			this.destinationDropDownMenu.DropDownEnable = true;
			this.destinationDropDownMenu.ForeColorDisabled = System.Drawing.Color.White;
			this.destinationDropDownMenu.Name = "destinationDropDownMenu";
			this.destinationDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.destinationDropDownMenu.MenuItemSelected += new System.EventHandler<int>(this.DestinationDropDownMenuItemSelected);
			// 
			// browseButtonPanel
			// 
			resources.ApplyResources(this.browseButtonPanel, "browseButtonPanel");
			this.mainTable.SetColumnSpan(this.browseButtonPanel, 3);
			this.browseButtonPanel.Controls.Add(this.fileBrowseButton);
			this.browseButtonPanel.ForeColor = System.Drawing.Color.Transparent;
			this.browseButtonPanel.Name = "browseButtonPanel";
			// 
			// fileBrowseButton
			// 
			resources.ApplyResources(this.fileBrowseButton, "fileBrowseButton");
			this.fileBrowseButton.BackColor = System.Drawing.Color.DimGray;
			this.fileBrowseButton.FlatAppearance.BorderSize = 0;
			this.fileBrowseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
			this.fileBrowseButton.ForeColor = System.Drawing.Color.White;
			this.fileBrowseButton.Name = "fileBrowseButton";
			this.fileBrowseButton.UseVisualStyleBackColor = false;
			this.fileBrowseButton.Click += new System.EventHandler(this.FileBrowseButtonClickEvent);
			// 
			// FreePanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.Controls.Add(this.mainTable);
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "FreePanel";
			this.mainTable.ResumeLayout(false);
			this.mainTable.PerformLayout();
			this.browseButtonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private IxroRo.TableLayoutPanelSimple mainTable;
		private IxroRo.LabelSimple inputSizeLabel;
		private IxroRo.LabelSimple resolutionLabel;
		private IxroRo.LabelSimple imageTypeLabel;
		private IxroRo.LabelSimple brightnessLabel;
		private IxroRo.LabelSimple rotateLabel;
		private IxroRo.LabelSimple folderLabel;
		private IxroRo.LabelSimple fileNameLabel;
		private IxroRo.LabelSimple saveAsTypeLabel;
		private System.Windows.Forms.Button fileBrowseButton;
		private IxroRo.TextBoxSimple folderNameTextBox;
		private IxroRo.TextBoxSimple fileNameTextBox;
		private IxroRo.CheckBoxSimple mirrorCheckBox;
		private IxroRo.CheckBoxSimple negativeOriginalCheckBox;
		private IxroRo.SliderControl brightnessSlider;
		private IxroRo.ComboBox paperInputSizeDropDown;
		private IxroRo.ComboBox resolutionDropDownMenu;
		private IxroRo.ComboBox imageTypeDropDownMenu;
		private IxroRo.ComboBox rotateDropDownMenu;
		private IxroRo.CheckBoxSimple autoAlignCheckBox;
		private IxroRo.SliderControl bwaBrightnessSlider;
		private IxroRo.LabelSimple bwaBrightnessLabel;
		private IxroRo.LabelSimple destinationLabel;
		private IxroRo.ComboBox destinationDropDownMenu;
		internal IxroRo.ComboBox fileTypeDropDownMenu;
		private System.Windows.Forms.Panel browseButtonPanel;
	}
}
