/*
 * Lets the user pick an accounting account, edit its comment and set the two prompt-before-scan
 * options, keeping those controls in step with the application's accounting settings.
 * EngineInitialized must run after construction and before any user edit, because it creates the
 * binding that every change handler and refresh reads. Settings changes raise the binding's Update
 * event, and DoUpdate copies the values into the controls and rebuilds the account list. User
 * edits flow the other way, through the handlers into the binding's setters. The isUpdating flag
 * keeps code-driven control changes from being written back. Menu entries for None, create and
 * delete are matched by their display text and routed to reset or dialog paths.
 */
namespace Galretia.SetupPanel
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using IxroRo;
    using TELSALIA.Logic.OS;
    using IxnoRel.Primitives.History;
    using IxnoRel.Settings.Group;
    using IxnoRel.StateMachine;
    using Galretia.SetupPanel.Dialogs;
    using GalretiaLog;
    using Application = IxnoRel.StateMachine.BusinessEngine;
    using FlowPanel = IxroRo.WrapPanel;

    public partial class AccountingControl : UserControl
    {
        /// <summary>
        /// These fixed items carry only display text; their Account stays null. m_none is what
        /// selectedAccountItem holds after an account is cleared or deleted.
        /// </summary>
        private readonly AccountingItem m_none = new AccountingItem(Properties.Resources.AccountingInfoControl_None);
        private readonly AccountingItem m_create = new AccountingItem(Properties.Resources.AccountingInfoControl_Create_Account);
        private readonly AccountingItem m_delete = new AccountingItem(Properties.Resources.AccountingInfoControl_Delete_Account);

        // The current account item
        private AccountingItem selectedAccountItem;

        // fields
        private bool suppressChanges;
        /// <summary>
        /// Widest control width seen so far. It only ever grows, so the check boxes never shrink
        /// back after the control narrows.
        /// </summary>
        private int maxSize;

        /// <summary>
        /// Stays null until EngineInitialized assigns it.
        /// </summary>
        private IAccountingInfoBinding binding;

        /// <summary>
        /// True while code, not the user, is writing control values, so the TextChanged,
        /// CheckedChanged and menu handlers return without touching the binding.
        /// </summary>
        private bool isUpdating;

        #region Public section.

        public AccountingControl()
        {
            this.InitializeComponent();
            // AllPaintingInWmPaint together with OptimizedDoubleBuffer paints through an
            // off-screen buffer. ResizeRedraw repaints the whole control whenever it is resized.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            accountNameMenu.MenuItemSelectedEvent += (_, __) => this.AccountNameMenuItemSelectedEvent();
            textBoxAccountComments.TextChanged += textBoxAccountComments_TextChanged;
            // Only this check box's SizeChanged is hooked. FixCheckBoxSize widens both boxes
            // together.
            checkBoxPromptScans.SizeChanged += this.FixCheckBoxSize;

            // Reset is the only entry in the header menu, so any selection there runs Reset.
            this.AccountDropDownMenu.MenuItemsAdd(Properties.Resources.Reset, false, MenuItemStyle.PictureFirst);
            this.AccountDropDownMenu.MenuItemSelectedEvent += (_, __) => this.Reset();
        }

        /// <summary>
        /// Fixes the layout of the embedded accounting control: in the embedded edition
        /// the check boxes are widened to at least the width of the control.
        /// </summary>
        private void FixCheckBoxSize(object sender, EventArgs e)
        {
            if (!SystemOptions.IsEmbeddedEdition)
            {
                // we should apply this fix only if we're an embedded edition.
                return;
            }

            // Setting Width below raises SizeChanged again and re-enters this method. The flag
            // turns that nested call into a no-op.
            if (this.suppressChanges)
            {
                return;
            }

            this.suppressChanges = true;

            // Find the widest control
            this.maxSize = Math.Max(this.maxSize, this.Width);

            // Example: control width 300, maxSize 0 and boxes 250 wide give maxSize 300, and both
            // boxes become 300. If the control later shrinks to 200, maxSize stays 300 and so do
            // the boxes.
            this.checkBoxPromptScans.Width = Math.Max(this.maxSize, this.checkBoxPromptScans.Width);
            this.checkBoxPromptBatchScan.Width = Math.Max(this.maxSize, this.checkBoxPromptBatchScan.Width);
            this.suppressChanges = false;
        }

        public void EngineInitialized()
        {
            // Visibility is set now and again on each scanner parameter change, since batch
            // support depends on the scanner.
            this.DetermineVisibility();
            Application.Instance.ScanOperations.ScannerSettings.Scanner.ParamChanged += (_, __) => this.DetermineVisibility();

            // The binding must exist before DoUpdate, which reads it. Each call subscribes again,
            // so calling this method twice refreshes the control twice per settings change.
            this.binding = new PanelAccountingInfoBinding();
            this.binding.Update += (_, __) => this.DoUpdate();
            this.DoUpdate(); // init

            // The engine gets true only when the user closes the prompt dialog with OK.
            Application.Instance.Events.AskUserForAccountingInformation += this.Events_AskUserForAccountingInformation;
        }

        /// <summary>
        /// Applies user changes before setup is committed.
        /// </summary>
        internal void ApplyChanges()
        {
            // Skipped when EngineInitialized has not yet created the binding.
            if (this.binding != null)
            {
                this.binding.Apply();
            }
        }

        private void Localize()
        {
        }

        public void InitializeControls()
        {
        }

        private bool Events_AskUserForAccountingInformation()
        {
            var dialog = new AccountingPromptDialog();
            ControlHelper.ScaleFont(dialog, null);

            var result = dialog.ShowDialog();
            return result == DialogResult.OK;
        }

        private void buttonStatistics_Click(object sender, EventArgs e)
        {
            var dialog = new AccountingStatisticsDialog();
            ControlHelper.ScaleFont(dialog, null);

            dialog.ShowDialog();
        }

        private void DoUpdate()
        {
            // The flag is cleared before the list rebuild because SetupAccountDropDownList sets
            // and clears it on its own.
            this.isUpdating = true;
            this.checkBoxPromptScans.Checked = this.binding.PromptBeforeEveryScan;
            this.checkBoxPromptBatchScan.Checked = this.binding.PromptBeforeEveryBatchScan;
            this.textBoxAccountComments.Text = this.binding.AccountComment;
            this.isUpdating = false;

            this.SetupAccountDropDownList();
        }

        private void DetermineVisibility()
        {
            this.checkBoxPromptBatchScan.Visible = Application.Instance.ScanOperations.ScannerPropertyInterface.CanBatchScan;
        }

        /// <summary>
        /// Rebuilds the menu as None, one entry per account, then a separator, Create and Delete
        /// when administrative tasks are allowed. Example: accounts A and B with current B gives
        /// None, A, B, separator, Create and an enabled Delete, with B selected. If the current
        /// account is C, Delete is disabled and None is selected.
        /// </summary>
        private void SetupAccountDropDownList()
        {
            this.isUpdating = true;

            this.accountNameMenu.MenuItemsClear();

            this.accountNameMenu.MenuItemsAdd(
                Properties.Resources.AccountingInfoControl_None, true, MenuItemStyle.PictureFirst);

            // Rebuild the account list
            AccountingItem selectedAccount = null;

            var count = 0;
            foreach (var account in this.binding.AllAccounts)
            {
                ++count;

                var item = new AccountingItem(account) { Account = account };
                this.accountNameMenu.MenuItemsAdd(account, true, MenuItemStyle.PictureFirst);

                // String == is an ordinal, case-sensitive comparison, so a current name differing
                // only in case matches no entry.
                if (item.Account == this.binding.CurrentAccount)
                {
                    selectedAccount = item;
                }
            }

            if (this.binding.AllowAdministrativeTasks)
            {
                this.accountNameMenu.MenuItemsAddSeparator();
                this.accountNameMenu.MenuItemsAdd(
                    Properties.Resources.AccountingInfoControl_Create_Account, true, MenuItemStyle.PictureFirst);
                this.accountNameMenu.MenuItemsAdd(
                    new MenuItemAdapter(
                        Properties.Resources.AccountingInfoControl_Delete_Account, true, true, MenuItemStyle.PictureFirst)
                    {
                        Enabled = count > 0 && selectedAccount != null
                    });
            }

            // An empty current account counts as no account, and None is shown.
            if (selectedAccount != null && !string.IsNullOrEmpty(selectedAccount.Account))
            {
                // Select the current account
                this.accountNameMenu.SelectedString = selectedAccount.Account;
                this.selectedAccountItem = selectedAccount;
            }
            else
            {
                // Select "None" item.
                this.accountNameMenu.SelectedString = Properties.Resources.AccountingInfoControl_None;
                this.selectedAccountItem = null; // The None
            }

            this.isUpdating = false;
        }

        private void UpdateAccountDropDownList()
        {
        }

        /// <summary>
        /// Checks run in a fixed order: empty or None, then Create, then Delete, and anything else
        /// is taken as an account name.
        /// </summary>
        private void AccountNameMenuItemSelectedEvent()
        {
            if (this.isUpdating)
            {
                return;
            }

            var selectedItem = this.accountNameMenu.SelectedString;

            if (string.IsNullOrEmpty(this.accountNameMenu.SelectedString) ||
                this.accountNameMenu.SelectedString == Properties.Resources.AccountingInfoControl_None)
            {
                // Empty means none.
                this.ResetAccount();
                return;
            }
            
            if (this.accountNameMenu.SelectedString == Properties.Resources.AccountingInfoControl_Create_Account)
            {
                // Create item was selected.
                this.ShowCreateAccount();
                return;
            }

            if (this.accountNameMenu.SelectedString == Properties.Resources.AccountingInfoControl_Delete_Account)
            {
                // Delete item was selected
                this.ShowDeleteAccount();
                return;
            }

            // An account was selected, find the account and set it as the current one.
            this.ResetComments();
            this.binding.CurrentAccount = selectedItem;
            this.selectedAccountItem = new AccountingItem(selectedItem) { Account = selectedItem };
        }

        private void ShowDeleteAccount()
        {
            // With no current account there is nothing to confirm and the method returns without
            // acting.
            if (!string.IsNullOrEmpty(this.binding.CurrentAccount))
            {
                var accountName = this.binding.CurrentAccount;
                var dlgResult = IxroRo.MessageBox.Show(this, Properties.Resources.AccountingControl_ShowDeleteAccount + accountName,
                    Properties.Resources.DeleteAccountsDialog_ConfirmDeleteTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.None);

                if (DialogResult.OK == dlgResult)
                {
                    // A failed delete is only logged. The account is still cleared and the list
                    // rebuilt, so the menu shows whatever accounts remain.
                    if (!Application.Instance.GeneralOperations.Accounting.DeleteAccount(accountName))
                    {
                        Log.WriteLine(Log.Level.Error, "Failed to delete account named: " + accountName);
                    }

                    this.ResetAccount();
                    this.selectedAccountItem = this.m_none;

                    this.SetupAccountDropDownList();
                }
                else
                {
                    // On cancel, the menu goes back to the account selected before Delete was
                    // picked.
                    this.accountNameMenu.SelectedString = this.selectedAccountItem.Account;
                }
            }
        }

        private void ShowCreateAccount()
        {
            var dialog = new CreateAccountDialog();
            ControlHelper.ScaleFont(dialog, null);

            var result = dialog.ShowDialog();

            // On OK, the old account and its comment are cleared first. The created name is then
            // stored as the last account and set as current, so the rebuilt list selects it if
            // AllAccounts contains it.
            if (result == DialogResult.OK)
            {
                this.ResetAccount();
                Application.Instance.GeneralOperations.AccountingSettings.LastAccountName.Value = dialog.AccountNameCreated;

                this.binding.CurrentAccount = dialog.AccountNameCreated;

                this.SetupAccountDropDownList();
            }
            else
            {
                // On cancel, the selection returns to the previous account, or to the None label
                // when no item is recorded.
                this.accountNameMenu.SelectedString = this.selectedAccountItem != null
                    ? this.selectedAccountItem.Account
                    : Properties.Resources.AccountingInfoControl_None;
            }
        }

        private void Reset()
        {
            // Records each of the four accounting settings' defaults through AddValueToHistory,
            // then submits them in one SubmitHistoryActions call, passing the current
            // HistoryEnabled flag.
            var settingsAccounting = Application.Instance.GeneralOperations.AccountingSettings;
            settingsAccounting.LastAccountName.AddValueToHistory(settingsAccounting.LastAccountName.Default);
            settingsAccounting.Comment.AddValueToHistory(settingsAccounting.Comment.Default);
            settingsAccounting.PromptBeforeEveryScan.AddValueToHistory(settingsAccounting.PromptBeforeEveryScan.Default);
            settingsAccounting.PromptBeforeEveryBatchScan.AddValueToHistory(settingsAccounting.PromptBeforeEveryBatchScan.Default);

            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        private void ResetAccount()
        {
            this.selectedAccountItem = this.m_none;
            // An empty account name is what SetupAccountDropDownList treats as None.
            this.binding.CurrentAccount = string.Empty;
            this.ResetComments();
        }

        private void ResetComments()
        {
            // Clearing the text box raises TextChanged, which also writes the empty comment unless
            // isUpdating is set.
            this.textBoxAccountComments.Text = string.Empty;
            this.binding.AccountComment = string.Empty;
        }

        private void textBoxAccountComments_TextChanged(object sender, EventArgs e)
        {
            if (this.isUpdating)
            {
                return;
            }

            // Each keystroke writes the comment straight through to the binding.
            this.binding.AccountComment = this.textBoxAccountComments.Text;
        }

        private void checkBoxPromptScans_CheckedChanged(object sender, EventArgs e)
        {
            if (this.isUpdating)
            {
                return;
            }

            this.binding.PromptBeforeEveryScan = this.checkBoxPromptScans.Checked;
        }

        private void checkBoxPromptBatchScan_CheckedChanged(object sender, EventArgs e)
        {
            if (this.isUpdating)
            {
                return;
            }

            this.binding.PromptBeforeEveryBatchScan = this.checkBoxPromptBatchScan.Checked;
        }

        /// <summary>
        /// Give focus to the combo box.
        /// </summary>
        public void SetInitialFocus()
        {
            this.accountNameMenu.Focus();
        }
        #endregion

        /// <summary>
        /// An item in the combo box drop down list.
        /// </summary>
        private class AccountingItem
        {
            public AccountingItem(string displayString)
            {
                this.DisplayString = displayString;
            }

            public string DisplayString { get; set; }

            public string Account { get; set; }

            public override string ToString()
            {
                return this.DisplayString;
            }
        }

        #region Dialog/bind Implementation

        /// <summary>
        /// Decouples the control from the settings store. Update tells the control to re-read every
        /// value.
        /// </summary>
        private interface IAccountingInfoBinding
        {
            bool AllowAdministrativeTasks { get; }

            IEnumerable<string> AllAccounts { get; }

            string CurrentAccount { get; set; }

            string AccountComment { get; set; }

            bool PromptBeforeEveryScan { get; set; }

            bool PromptBeforeEveryBatchScan { get; set; }

            void Apply();

            event EventHandler Update;
        }

        private class PanelAccountingInfoBinding : IAccountingInfoBinding
        {
            public PanelAccountingInfoBinding()
            {
                // Forwards every accounting settings ParamChanged as Update, with this binding as
                // sender and the original event args.
                Application.Instance.GeneralOperations.AccountingSettings.ParamChanged += (s, e) => this.Update(this, e);
            }

            public bool AllowAdministrativeTasks 
            { 
                get 
                { 
                    // Always true for this binding, so the Create and Delete entries are always
                    // listed.
                    return true; 
                } 
            }

            public IEnumerable<string> AllAccounts
            {
                get
                {
                    // Each read returns whatever the accounting operations currently report, so
                    // the list reflects accounts created or deleted since the last rebuild.
                    return Application.Instance.GeneralOperations.Accounting.AllAccounts;
                }
            }

            public string CurrentAccount
            {
                get
                {
                    return Application.Instance.GeneralOperations.AccountingSettings.LastAccountName.Value;
                }

                set
                {
                    // Writes go straight to the setting, so a change takes effect at once rather
                    // than when Apply is called.
                    Application.Instance.GeneralOperations.AccountingSettings.LastAccountName.Value = value;
                }
            }

            public string AccountComment
            {
                get
                {
                    return Application.Instance.GeneralOperations.AccountingSettings.Comment.Value;
                }

                set
                {
                    Application.Instance.GeneralOperations.AccountingSettings.Comment.Value = value;
                }
            }

            public bool PromptBeforeEveryScan
            {
                get
                {
                    return Application.Instance.GeneralOperations.AccountingSettings.PromptBeforeEveryScan.Value;
                }

                set
                {
                    Application.Instance.GeneralOperations.AccountingSettings.PromptBeforeEveryScan.Value = value;
                }
            }

            public bool PromptBeforeEveryBatchScan
            {
                get
                {
                    return Application.Instance.GeneralOperations.AccountingSettings.PromptBeforeEveryBatchScan.Value;
                }

                set
                {
                    Application.Instance.GeneralOperations.AccountingSettings.PromptBeforeEveryBatchScan.Value = value;
                }
            }

            public void Apply()
            {
            }

            /// <summary>
            /// The empty starting handler keeps the Update invocation at construction from ever
            /// running on a null delegate when nothing has subscribed.
            /// </summary>
            public event EventHandler Update = (_, __) => { };
        }
        #endregion
    }
}
