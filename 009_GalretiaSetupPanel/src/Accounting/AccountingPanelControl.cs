/*
 * Hosts an AccountingControl under a header with a one-item Reset menu, plus a button that opens
 * the accounting statistics dialog. EngineInitialized forwards the engine to the inner control and
 * subscribes to the engine's request for accounting information. That request is answered with a
 * modal prompt dialog bound to the inner control's view model. Reset writes the default account
 * settings into their histories and submits them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Primitives.History;
using IxnoRel.Settings;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.Dialogs;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.Accounting
{
    public class AccountingPanelControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        #region Constructor / Destructor

        public AccountingPanelControl()
        {
            InitializeComponent();

            // Set styles for this control 
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            if (accountDropDownMenu != null)
            {
                accountDropDownMenu.BackColor = Color.Transparent;
                // The only menu entry; AccountSelected ignores the index, so choosing it resets.
                accountDropDownMenu.MenuItemsAdd(Resources.Reset, false, MenuItemStyle.TopMenu, null);
                accountDropDownMenu.MenuItemSelected += AccountSelected;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();

                // Detaches from BusinessEngine.Instance, which removes the handler only if that is
                // the engine passed to EngineInitialized.
                accountDropDownMenu.MenuItemSelected -= AccountSelected;
                BusinessEngine.Instance.Events.AskUserForAccountingInformation -= Events_AskUserForAccountingInformation;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Public Methods

        public void EngineInitialized(BusinessEngine engine)
        {
            if (accountingControl != null)
            {
                accountingControl.EngineInitialized(engine);
            }
            // Each call adds one more subscription.
            engine.Events.AskUserForAccountingInformation += Events_AskUserForAccountingInformation;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Returns true only when the user confirms with OK. Without an inner control no dialog is
        /// shown and the answer is false. The dialog works on the panel's own view model instance,
        /// not a copy.
        /// </summary>
        private bool Events_AskUserForAccountingInformation()
        {
            bool returnValue = false;

            using (var accountingPromptDialog = new AccountingPromptDialog())
            {
                if (accountingControl != null)
                {
                    accountingPromptDialog.AccountingViewModel = accountingControl.ViewModel;
                    accountingPromptDialog.AccountingViewModel.TouchAll();
                    accountingPromptDialog.ScaleFont();

                    returnValue = accountingPromptDialog.ShowDialog() == DialogResult.OK;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Selects the default account name, records the default of each of the four accounting
        /// settings in its history, then submits the pending history actions.
        /// </summary>
        private void AccountSelected(object sender, int index)
        {
            var settings = BusinessEngine.Instance.GeneralOperations.AccountingSettings;

            accountingControl.ViewModel.AccountName.Selected = settings.LastAccountName.Default;

            settings.LastAccountName.AddValueToHistory(settings.LastAccountName.Default);
            settings.Comment.AddValueToHistory(settings.Comment.Default);
            settings.PromptBeforeEveryScan.AddValueToHistory(settings.PromptBeforeEveryScan.Default);
            settings.PromptBeforeEveryBatchScan.AddValueToHistory(settings.PromptBeforeEveryBatchScan.Default);

            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        private void buttonStatistics_Click(object sender, EventArgs e)
        {
            // The statistics dialog opens only while the accounting view model is enabled.
            if (!accountingControl.ViewModel.Enabled.Value)
            {
                return;
            }            

            using (var dialog = new AccountingStatisticsDialog())
            {
                dialog.ScaleFont();
                dialog.ShowDialog();
            }
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Gives the inner control a fresh AccountingViewModel, replacing the one its constructor
        /// made; the ViewModel setter unhooks the old instance.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingPanelControl));
            Galretia.SetupPanel.Accounting.AccountingViewModel accountingViewModel1 = new Galretia.SetupPanel.Accounting.AccountingViewModel();
            this.flowPanelHeaderAccount = new IxroRo.FlowHeaderPanel();
            this.flowPanelAppearance = new IxroRo.FlowPanelAppearance(this.components);
            this.accountDropDownMenu = new IxroRo.ComboBox();
            this.tableLayoutPanelSimple = new IxroRo.TableLayoutPanelSimple();
            this.accountingControl = new Galretia.SetupPanel.Accounting.AccountingControl();
            this.statisticsButton = new IxroRo.ButtonSimple();
            this.flowPanel = new IxroRo.WrapPanel();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount.PanelHeader)).BeginInit();
            this.flowPanelHeaderAccount.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount.PanelMain)).BeginInit();
            this.flowPanelHeaderAccount.PanelMain.SuspendLayout();
            this.flowPanelHeaderAccount.SuspendLayout();
            this.tableLayoutPanelSimple.SuspendLayout();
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
            // flowPanelHeaderAccount.HeaderPanel
            // 
            resources.ApplyResources(this.flowPanelHeaderAccount.PanelHeader, "flowPanelHeaderAccount.HeaderPanel");
            this.flowPanelHeaderAccount.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            this.flowPanelHeaderAccount.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.flowPanelHeaderAccount.PanelHeader.BorderThickness = 0;
            this.flowPanelHeaderAccount.PanelHeader.Controls.Add(this.accountDropDownMenu);
            this.flowPanelHeaderAccount.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.Auto;
            this.flowPanelHeaderAccount.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.flowPanelHeaderAccount.PanelHeader.ManualLayout = false;
            this.flowPanelHeaderAccount.PanelHeader.Name = "HeaderPanel";
            this.flowPanelHeaderAccount.PanelHeader.RoundedRectRadiusLower = 0;
            this.flowPanelHeaderAccount.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // flowPanelHeaderAccount.MainPanel
            // 
            this.flowPanelHeaderAccount.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.flowPanelHeaderAccount.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.flowPanelHeaderAccount.PanelMain.BorderThickness = 0;
            this.flowPanelHeaderAccount.PanelMain.Controls.Add(this.tableLayoutPanelSimple);
            this.flowPanelHeaderAccount.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.Auto;
            resources.ApplyResources(this.flowPanelHeaderAccount.PanelMain, "flowPanelHeaderAccount.MainPanel");
            this.flowPanelHeaderAccount.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanelHeaderAccount.PanelMain.ManualLayout = false;
            this.flowPanelHeaderAccount.PanelMain.Name = "MainPanel";
            this.flowPanelHeaderAccount.PanelMain.RoundedRectRadiusLower = 0;
            this.flowPanelHeaderAccount.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // flowPanelAppearance
            // 
            this.flowPanelAppearance.BorderColor = System.Drawing.Color.Transparent;
            this.flowPanelAppearance.ButtonAlignment = IxroRo.Alignment.MiddleRight;
            this.flowPanelAppearance.ButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance.ButtonMargin = new System.Windows.Forms.Padding(5, 0, 7, 0);
            this.flowPanelAppearance.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
            this.flowPanelAppearance.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance.ExpandButtonForeColor = System.Drawing.Color.DimGray;
            this.flowPanelAppearance.ExpandButtonSize = IxroRo.ExpandButtonSize.Standard;
            this.flowPanelAppearance.HeaderBackgroundImage = null;
            this.flowPanelAppearance.HeaderColor = System.Drawing.Color.FromArgb(165, 165, 165);
            this.flowPanelAppearance.HeaderHeight = 20;
            this.flowPanelAppearance.HeaderMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowPanelAppearance.LineColor = System.Drawing.Color.LightGray;
            this.flowPanelAppearance.PanelColor = System.Drawing.Color.Transparent;
            this.flowPanelAppearance.PanelExpandCollapseTime = 250;
            this.flowPanelAppearance.RoundedRectRadius = 0;
            this.flowPanelAppearance.ShowHeaderLineWhenExpanded = true;
            // 
            // accountDropDownMenu
            // 
            resources.ApplyResources(this.accountDropDownMenu, "accountDropDownMenu");
            this.accountDropDownMenu.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            this.accountDropDownMenu.DropDownEnable = true;
            this.accountDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.accountDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.accountDropDownMenu.Name = "accountDropDownMenu";
            this.accountDropDownMenu.ShowTextField = false;
            this.accountDropDownMenu.Tag = "1";
            this.accountDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tableLayoutPanelSimple
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple, "tableLayoutPanelSimple");
            this.tableLayoutPanelSimple.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple.Controls.Add(this.accountingControl, 0, 0);
            this.tableLayoutPanelSimple.Controls.Add(this.statisticsButton, 0, 1);
            this.tableLayoutPanelSimple.ForeColor = System.Drawing.Color.White;
            this.tableLayoutPanelSimple.Name = "tableLayoutPanelSimple";
            // 
            // accountingControl
            // 
            resources.ApplyResources(this.accountingControl, "accountingControl");
            this.accountingControl.BackColor = System.Drawing.Color.Transparent;
            this.accountingControl.ForeColor = System.Drawing.Color.White;
            this.accountingControl.Name = "accountingControl";
            this.accountingControl.ViewModel = accountingViewModel1;
            // 
            // statisticsButton
            // 
            resources.ApplyResources(this.statisticsButton, "statisticsButton");
            this.statisticsButton.BackColor = System.Drawing.Color.DimGray;
            this.statisticsButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.statisticsButton.FlatAppearance.BorderSize = 0;
            this.statisticsButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.statisticsButton.ForeColor = System.Drawing.Color.White;
            this.statisticsButton.Header = true;
            this.statisticsButton.IgnoreSwipe = false;
            this.statisticsButton.Name = "statisticsButton";
            this.statisticsButton.UseVisualStyleBackColor = false;
            this.statisticsButton.Click += new System.EventHandler(this.buttonStatistics_Click);
            // 
            // flowPanel
            // 
            resources.ApplyResources(this.flowPanel, "flowPanel");
            this.flowPanel.BackColor = System.Drawing.Color.Transparent;
            this.flowPanel.BorderColor = System.Drawing.Color.Black;
            this.flowPanel.BorderThickness = 0;
            this.flowPanel.Controls.Add(this.flowPanelHeaderAccount);
            this.flowPanel.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.Auto;
            this.flowPanel.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanel.ForeColor = System.Drawing.Color.White;
            this.flowPanel.ManualLayout = false;
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.RoundedRectRadiusLower = 0;
            this.flowPanel.RoundedRectRadiusUpper = 0;
            // 
            // AccountingPanelControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flowPanel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "AccountingPanelControl";
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount.PanelHeader)).EndInit();
            this.flowPanelHeaderAccount.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount.PanelMain)).EndInit();
            this.flowPanelHeaderAccount.PanelMain.ResumeLayout(false);
            this.flowPanelHeaderAccount.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanelHeaderAccount)).EndInit();
            this.flowPanelHeaderAccount.ResumeLayout(false);
            this.flowPanelHeaderAccount.PerformLayout();
            this.tableLayoutPanelSimple.ResumeLayout(false);
            this.tableLayoutPanelSimple.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanel)).EndInit();
            this.flowPanel.ResumeLayout(false);
            this.flowPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IxroRo.FlowPanelAppearance flowPanelAppearance;
        private IxroRo.WrapPanel flowPanel;
        private IxroRo.FlowHeaderPanel flowPanelHeaderAccount;
        private IxroRo.ButtonSimple statisticsButton;
        private IxroRo.ComboBox accountDropDownMenu;
        private AccountingControl accountingControl;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple;
        #endregion
    }
}
