namespace Galretia.SetupPanel {
    using IxroRo;
    using System.Windows.Forms;
    
    public partial class AccountingControl : UserControl {
        private System.ComponentModel.IContainer components;
        private IxroRo.FlowPanelAppearance flowPanelAppearance;
        private IxroRo.WrapPanel flowPanel;
        private IxroRo.FlowHeaderPanel flowPanelHeaderAccount;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanel1;
        private IxroRo.ButtonSimple buttonStatistics;
        private IxroRo.GalretiaHelpProvider helpProvider;
        private IxroRo.CheckBoxSimple checkBoxPromptBatchScan;
        private IxroRo.CheckBoxSimple checkBoxPromptScans;
        private IxroRo.LabelSimple labelAccountName;
        private IxroRo.LabelSimple labelAccountComments;
        private IxroRo.TextBoxSimple textBoxAccountComments;
        private IxroRo.ComboBox AccountDropDownMenu;
        private IxroRo.ComboBox accountNameMenu;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingControl));
            this.flowPanelHeaderAccount = new IxroRo.FlowHeaderPanel();
            this.flowPanelAppearance = new IxroRo.FlowPanelAppearance(this.components);
            this.AccountDropDownMenu = new IxroRo.ComboBox();
            this.tableLayoutPanel1 = new IxroRo.TableLayoutPanelSimple();
            this.checkBoxPromptBatchScan = new IxroRo.CheckBoxSimple();
            this.checkBoxPromptScans = new IxroRo.CheckBoxSimple();
            this.labelAccountName = new IxroRo.LabelSimple();
            this.labelAccountComments = new IxroRo.LabelSimple();
            this.textBoxAccountComments = new IxroRo.TextBoxSimple();
            this.buttonStatistics = new IxroRo.ButtonSimple();
            this.accountNameMenu = new IxroRo.ComboBox();
            this.flowPanel = new IxroRo.WrapPanel();
            this.helpProvider = new IxroRo.GalretiaHelpProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount.PanelHeader)).BeginInit();
            this.flowPanelHeaderAccount.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount.PanelMain)).BeginInit();
            this.flowPanelHeaderAccount.PanelMain.SuspendLayout();
            this.flowPanelHeaderAccount.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanel)).BeginInit();
            this.flowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowPanelHeaderAccount
            // 
            this.flowPanelHeaderAccount.Appearance = this.flowPanelAppearance;
            this.flowPanelHeaderAccount.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.flowPanelHeaderAccount, "flowPanelHeaderAccount");
            this.flowPanelHeaderAccount.ForeColor = System.Drawing.Color.Black;
            this.flowPanelHeaderAccount.HeaderOnly = false;
            this.flowPanelHeaderAccount.Name = "flowPanelHeaderAccount";
            // 
            // flowPanelHeaderAccount.PanelHeader
            // 
            resources.ApplyResources(this.flowPanelHeaderAccount.PanelHeader, "flowPanelHeaderAccount.HeaderPanel");
            this.flowPanelHeaderAccount.PanelHeader.BackColor = System.Drawing.Color.FromArgb(197, 197, 202);
            this.flowPanelHeaderAccount.PanelHeader.BorderColor = System.Drawing.Color.FromArgb(140, 140, 150);
            this.flowPanelHeaderAccount.PanelHeader.BorderThickness = 1;
            this.flowPanelHeaderAccount.PanelHeader.Controls.Add(this.AccountDropDownMenu);
            this.flowPanelHeaderAccount.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.flowPanelHeaderAccount.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.helpProvider.SetHelpPage(this.flowPanelHeaderAccount.PanelHeader, "Main.htm");
            this.helpProvider.SetHelpSection(this.flowPanelHeaderAccount.PanelHeader, "AccountingAccount");
            this.flowPanelHeaderAccount.PanelHeader.ManualLayout = false;
            this.flowPanelHeaderAccount.PanelHeader.Name = "HeaderPanel";
            this.flowPanelHeaderAccount.PanelHeader.RoundedRectRadiusLower = 0;
            this.flowPanelHeaderAccount.PanelHeader.RoundedRectRadiusUpper = 1;
            this.helpProvider.SetShowHelp(this.flowPanelHeaderAccount.PanelHeader, true);
            // 
            // flowPanelHeaderAccount.PanelMain
            // 
            this.flowPanelHeaderAccount.PanelMain.BackColor = System.Drawing.Color.FromArgb(222, 222, 226);
            this.flowPanelHeaderAccount.PanelMain.BorderColor = System.Drawing.Color.FromArgb(140, 140, 150);
            this.flowPanelHeaderAccount.PanelMain.BorderThickness = 1;
            this.flowPanelHeaderAccount.PanelMain.Controls.Add(this.tableLayoutPanel1);
            this.flowPanelHeaderAccount.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(this.flowPanelHeaderAccount.PanelMain, "flowPanelHeaderAccount.MainPanel");
            this.flowPanelHeaderAccount.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanelHeaderAccount.PanelMain.ManualLayout = false;
            this.flowPanelHeaderAccount.PanelMain.Name = "MainPanel";
            this.flowPanelHeaderAccount.PanelMain.RoundedRectRadiusLower = 1;
            this.flowPanelHeaderAccount.PanelMain.RoundedRectRadiusUpper = 0;
            this.helpProvider.SetShowHelp(this.flowPanelHeaderAccount.PanelMain, true);
            this.helpProvider.SetShowHelp(this.flowPanelHeaderAccount, true);
            // 
            // flowPanelAppearance
            // 
            this.flowPanelAppearance.BorderColor = System.Drawing.Color.FromArgb(140, 140, 150);
            this.flowPanelAppearance.ButtonAlignment = IxroRo.Alignment.Left;
            this.flowPanelAppearance.ButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance.ButtonMargin = new System.Windows.Forms.Padding(5, 0, 7, 0);
            this.flowPanelAppearance.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
            this.flowPanelAppearance.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance.ExpandButtonForeColor = System.Drawing.Color.DimGray;
            this.flowPanelAppearance.ExpandButtonSize = IxroRo.ExpandButtonSize.Normal;
            this.flowPanelAppearance.HeaderBackgroundImage = null;
            this.flowPanelAppearance.HeaderColor = System.Drawing.Color.FromArgb(197, 197, 202);
            this.flowPanelAppearance.HeaderHeight = 20;
            this.flowPanelAppearance.HeaderMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowPanelAppearance.LineColor = System.Drawing.Color.LightGray;
            this.flowPanelAppearance.PanelColor = System.Drawing.Color.FromArgb(222, 222, 226);
            this.flowPanelAppearance.PanelExpandCollapseTime = 250;
            this.flowPanelAppearance.RoundedRectRadius = 1;
            this.flowPanelAppearance.ShowHeaderLineWhenExpanded = true;
            // 
            // AccountDropDownMenu
            // 
            resources.ApplyResources(this.AccountDropDownMenu, "AccountDropDownMenu");
            this.AccountDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.AccountDropDownMenu.DropDownEnable = true;
            this.AccountDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.AccountDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.helpProvider.SetHelpPage(this.AccountDropDownMenu, "Main.htm");
            this.helpProvider.SetHelpSection(this.AccountDropDownMenu, "AccountingAccount");
            this.AccountDropDownMenu.Name = "AccountDropDownMenu";
            this.helpProvider.SetShowHelp(this.AccountDropDownMenu, true);
            this.AccountDropDownMenu.ShowTextField = false;
            this.AccountDropDownMenu.Tag = "1";
            this.AccountDropDownMenu.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.checkBoxPromptBatchScan, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxPromptScans, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelAccountName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelAccountComments, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAccountComments, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonStatistics, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.accountNameMenu, 1, 0);
            this.helpProvider.SetHelpPage(this.tableLayoutPanel1, "Main.htm");
            this.helpProvider.SetHelpSection(this.tableLayoutPanel1, "AccountingAccount");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.helpProvider.SetShowHelp(this.tableLayoutPanel1, true);
            // 
            // checkBoxPromptBatchScan
            // 
            resources.ApplyResources(this.checkBoxPromptBatchScan, "checkBoxPromptBatchScan");
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxPromptBatchScan, 3);
            this.checkBoxPromptBatchScan.Name = "checkBoxPromptBatchScan";
            this.helpProvider.SetShowHelp(this.checkBoxPromptBatchScan, true);
            this.checkBoxPromptBatchScan.UseVisualStyleBackColor = true;
            this.checkBoxPromptBatchScan.CheckedChanged += new System.EventHandler(this.checkBoxPromptBatchScan_CheckedChanged);
            // 
            // checkBoxPromptScans
            // 
            resources.ApplyResources(this.checkBoxPromptScans, "checkBoxPromptScans");
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxPromptScans, 3);
            this.checkBoxPromptScans.Name = "checkBoxPromptScans";
            this.helpProvider.SetShowHelp(this.checkBoxPromptScans, true);
            this.checkBoxPromptScans.UseVisualStyleBackColor = true;
            this.checkBoxPromptScans.CheckedChanged += new System.EventHandler(this.checkBoxPromptScans_CheckedChanged);
            // 
            // labelAccountName
            // 
            resources.ApplyResources(this.labelAccountName, "labelAccountName");
            this.labelAccountName.Name = "labelAccountName";
            this.helpProvider.SetShowHelp(this.labelAccountName, true);
            // 
            // labelAccountComments
            // 
            resources.ApplyResources(this.labelAccountComments, "labelAccountComments");
            this.labelAccountComments.Name = "labelAccountComments";
            this.helpProvider.SetShowHelp(this.labelAccountComments, true);
            // 
            // textBoxAccountComments
            // 
            resources.ApplyResources(this.textBoxAccountComments, "textBoxAccountComments");
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxAccountComments, 2);
            this.textBoxAccountComments.Name = "textBoxAccountComments";
            this.helpProvider.SetShowHelp(this.textBoxAccountComments, true);
            // 
            // buttonStatistics
            // 
            resources.ApplyResources(this.buttonStatistics, "buttonStatistics");
            this.tableLayoutPanel1.SetColumnSpan(this.buttonStatistics, 2);
            this.buttonStatistics.Header = false;
            this.helpProvider.SetHelpPage(this.buttonStatistics, "Main.htm");
            this.helpProvider.SetHelpSection(this.buttonStatistics, "AccountingAccount");
            this.buttonStatistics.Name = "buttonStatistics";
            this.helpProvider.SetShowHelp(this.buttonStatistics, true);
            this.buttonStatistics.UseVisualStyleBackColor = true;
            this.buttonStatistics.Click += new System.EventHandler(this.buttonStatistics_Click);
            // 
            // accountNameMenu
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.accountNameMenu, 2);
            resources.ApplyResources(this.accountNameMenu, "accountNameMenu");
            this.accountNameMenu.DropDownEnable = true;
            this.accountNameMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.accountNameMenu.Name = "accountNameMenu";
            this.accountNameMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // flowPanel
            // 
            resources.ApplyResources(this.flowPanel, "flowPanel");
            this.flowPanel.BackColor = System.Drawing.Color.Transparent;
            this.flowPanel.BorderColor = System.Drawing.Color.Black;
            this.flowPanel.BorderThickness = 0;
            this.flowPanel.Controls.Add(this.flowPanelHeaderAccount);
            this.flowPanel.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.flowPanel.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanel.ForeColor = System.Drawing.Color.Black;
            this.flowPanel.ManualLayout = false;
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.RoundedRectRadiusLower = 0;
            this.flowPanel.RoundedRectRadiusUpper = 0;
            this.helpProvider.SetShowHelp(this.flowPanel, true);
            // 
            // AccountingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowPanel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "AccountingControl";
            this.helpProvider.SetShowHelp(this, true);
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount.PanelHeader)).EndInit();
            this.flowPanelHeaderAccount.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount.PanelMain)).EndInit();
            this.flowPanelHeaderAccount.PanelMain.ResumeLayout(false);
            this.flowPanelHeaderAccount.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount)).EndInit();
            this.flowPanelHeaderAccount.ResumeLayout(false);
            this.flowPanelHeaderAccount.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanel)).EndInit();
            this.flowPanel.ResumeLayout(false);
            this.flowPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
