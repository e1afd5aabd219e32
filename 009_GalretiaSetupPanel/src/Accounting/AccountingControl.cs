/*
 * Binds an AccountingViewModel to an account-name combo box, a comment text box and two prompt
 * check boxes. Values reach the controls once in OnLoad, then through the view model's
 * PropertyChanged event, keyed by strings such as "AccountName.Selected". Edits return through the
 * check box, key-up and menu handlers. The combo box also acts as a command menu: it is rebuilt on
 * every drop-down with None, the accounts, Create and Delete, and the chosen text decides whether
 * to select, create or delete an account.
 */
using System;
using System.Windows.Forms;
using GalretiaLog;
using IxroRo;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.Dialogs;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.Accounting
{
    public class AccountingControl : UserControl
    {
        /// <summary>
        /// Backing field for ViewModel; the setter moves the single PropertyChanged subscription to
        /// whichever instance it holds.
        /// </summary>
        private AccountingViewModel viewModel;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel accountPanelLayoutTabel;
        private IxroRo.LabelSimple accountNameLabel;
        private IxroRo.LabelSimple accountCommentsLabel;
        private IxroRo.ComboBox accountNameComboBox;
        private IxroRo.TextBoxSimple accountCommentsTextBox;
        private IxroRo.CheckBoxSimple promptBatchScanCheckBox;
        private IxroRo.CheckBoxSimple promptScansCheckBox;

        public AccountingViewModel ViewModel
        {
            get => viewModel;
            set
            {
                // Assigning the same instance again returns early, so the handler is not attached
                // a second time.
                if (Equals(viewModel, value))
                {
                    return;
                }

                // Detaching first stops a replaced view model from still driving these controls.
                if (viewModel != null)
                {
                    viewModel.PropertyChanged -= ViewModelOnPropertyChanged;
                }

                viewModel = value;

                if (viewModel != null)
                {
                    viewModel.PropertyChanged += ViewModelOnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// These three resource texts are both the labels OnDroppingDown puts in the menu and the
        /// values OnItemSelected compares the combo text against, so each label and its match come
        /// from the same field.
        /// </summary>
        private readonly string none = Resources.AccountingControl_None;

        private readonly string create = Resources.AccountingControl_Create_Account;

        private readonly string delete = Resources.AccountingControl_Delete_Account;

        public AccountingControl()
        {
            InitializeComponent();

            // Set styles for this control 
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // A default view model lets the control work on its own; a host that assigns ViewModel
            // later replaces it, and the setter unhooks this one.
            ViewModel = new AccountingViewModel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                RemoveEventHandlers();
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            accountNameComboBox.Focus();
            accountNameComboBox.Text = ViewModel.AccountName.Value;
            accountCommentsTextBox.Text = ViewModel.Comment.Value;
            promptScansCheckBox.Checked = ViewModel.PromptBeforeEveryScan.Value;
            promptBatchScanCheckBox.Visible = ViewModel.PromptBeforeEveryBatchScan.IsVisible;
            promptBatchScanCheckBox.Checked = ViewModel.PromptBeforeEveryBatchScan.Value;

            // Combo handlers are attached only after the initial values have been copied into the
            // controls.
            AddEventHandlers();
        }

        private void AddEventHandlers()
        {
            accountNameComboBox.DroppingDown += OnDroppingDown;
            accountNameComboBox.MenuItemSelected += OnItemSelected;
        }

        private void RemoveEventHandlers()
        {
            accountNameComboBox.DroppingDown -= OnDroppingDown;
            accountNameComboBox.MenuItemSelected -= OnItemSelected;
        }

        public void EngineInitialized(BusinessEngine engine)
        {
            ViewModel.EngineInitialized(engine);
        }

        private void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Value changes arrive as "Member" and flag changes as "Member.Flag". nameof on a
            // nested member yields only its last name, so the first label is the string
            // "AccountName.Selected". Names not listed are ignored.
            switch (e.PropertyName)
            {
                case nameof(AccountingViewModel.AccountName) + "." + nameof(AccountingViewModel.AccountName.Selected):
                    // An empty account value is shown as the None label rather than a blank box.
                    accountNameComboBox.Text = string.IsNullOrEmpty(ViewModel.AccountName.Value) ? none : ViewModel.AccountName.Value;
                    break;
                case nameof(AccountingViewModel.AccountName) + "." + nameof(AccountingViewModel.AccountName.Enabled):
                    var enabled = ViewModel.AccountName.IsEnabled;
                    accountNameComboBox.Enabled = enabled;
                    accountNameLabel.Enabled = enabled;
                    break;
                case nameof(AccountingViewModel.Comment) + "." + nameof(AccountingViewModel.Comment.Enabled):
                    accountCommentsTextBox.Enabled = ViewModel.Comment.IsEnabled;
                    break;
                case nameof(AccountingViewModel.Comment):
                    accountCommentsTextBox.Text = ViewModel.Comment.Value;
                    break;
                case nameof(AccountingViewModel.PromptBeforeEveryScan) + "." + nameof(AccountingViewModel.PromptBeforeEveryScan.Enabled):
                    promptScansCheckBox.Enabled = ViewModel.PromptBeforeEveryScan.IsEnabled;
                    break;
                case nameof(AccountingViewModel.PromptBeforeEveryScan):
                    promptScansCheckBox.Checked = ViewModel.PromptBeforeEveryScan.Value;
                    break;
                case nameof(AccountingViewModel.PromptBeforeEveryBatchScan) + "." + nameof(AccountingViewModel.PromptBeforeEveryBatchScan.Visible):
                    promptBatchScanCheckBox.Visible = ViewModel.PromptBeforeEveryBatchScan.IsVisible;
                    break;
                case nameof(AccountingViewModel.PromptBeforeEveryBatchScan) + "." + nameof(AccountingViewModel.PromptBeforeEveryBatchScan.Enabled):
                    promptBatchScanCheckBox.Enabled = ViewModel.PromptBeforeEveryBatchScan.IsEnabled;
                    break;
                case nameof(AccountingViewModel.PromptBeforeEveryBatchScan):
                    promptBatchScanCheckBox.Checked = ViewModel.PromptBeforeEveryBatchScan.Value;
                    break;
                // Enables or disables the whole control, children included, from the view model's
                // flag.
                case nameof(AccountingViewModel.Enabled):
                    Enabled = viewModel.Enabled.Value;
                    break;
            }
        }

        /// <summary>
        /// With no selected account this does nothing. Cancel puts back the current account name,
        /// because the menu choice has already replaced the combo text with the Delete label.
        /// </summary>
        private void DeleteAccount()
        {
            if (string.IsNullOrEmpty(ViewModel.AccountName.Selected))
            {
                return;
            }

            string account = ViewModel.AccountName.Selected;
            var diagResult = IxroRo.MessageBox.MessageBox.ShowDialog(this, $"{Resources.DeleteAccountsDialog_ConfirmDeleteText}{account}", Resources.DeleteAccountsDialog_ConfirmDeleteTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.None);
            if (DialogResult.OK != diagResult)
            {
                accountNameComboBox.Text = viewModel.AccountName.Value;
                return;
            }

            // The box is cleared before the view model deletes; a failed delete is only logged,
            // with no message to the user.
            accountNameComboBox.Text = string.Empty;
            if (!ViewModel.DeleteAccount())
            {
                Log.WriteLine(Log.Level.Error, $"{Resources.AccountingControl_Failed2Delete}{account}");
            }
        }

        /// <summary>
        /// The name dialog receives the existing account names. Cancel restores the combo text as
        /// in DeleteAccount; on OK only the view model is told, and the text is not set here.
        /// </summary>
        private void CreateAccount()
        {
            using (var dlg = new CreateNewDialog { DialogTitle = create, DialogText = Resources.AccountingControl_NewAccountName, ExistingNames = ViewModel.AccountName.Entries.AsReadOnly() })
            {
                dlg.ScaleFont();
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    accountNameComboBox.Text = viewModel.AccountName.Value;
                    return;
                }
                ViewModel.CreateAccount(dlg.EnteredName);
            }
        }

        private void promptScansCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ViewModel.PromptBeforeEveryScan.Value = promptScansCheckBox.Checked;
        }

        private void promptBatchScanCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ViewModel.PromptBeforeEveryBatchScan.Value = promptBatchScanCheckBox.Checked;
        }

        /// <summary>
        /// Sends the whole comment on every key release, so the view model follows the typing
        /// rather than waiting for the box to lose focus.
        /// </summary>
        private void textBoxAccountComments_KeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.Comment.Value = accountCommentsTextBox.Text;
        }

        private void OnClick(object sender, EventArgs eventArgs)
        {
            ViewModel.AccountName.Value = accountNameComboBox.SelectedString;
        }

        /// <summary>
        /// Rebuilt on each drop-down so the menu matches the current accounts. The order is None,
        /// each account, a separator, Create, and then Delete only when at least one account
        /// exists.
        /// </summary>
        private void OnDroppingDown(object sender, EventArgs eventArgs)
        {
            accountNameComboBox.MenuItemsClear();
            accountNameComboBox.MenuItemsAdd(none, true, MenuItemStyle.TopMenu, null);

            foreach (string name in ViewModel.AccountName.Entries)
            {
                accountNameComboBox.MenuItemsAdd(name, true, MenuItemStyle.TopMenu, null);
            }

            accountNameComboBox.MenuItemsAddSeparator();
            accountNameComboBox.MenuItemsAdd(create, true, MenuItemStyle.TopMenu, null);
            if (ViewModel.AccountName.Entries.Count > 0)
            {
                accountNameComboBox.MenuItemsAdd(delete, true, MenuItemStyle.TopMenu, null);
            }

            var accountSelected = !string.IsNullOrEmpty(ViewModel.AccountName.Value);
            var selectedItem = accountSelected ? ViewModel.AccountName.Value : none;

            var selectedIndex = accountNameComboBox.DropDownMenuItems.FindIndex(x => x.Text == selectedItem);
            // The last item is Delete when accounts exist. It is disabled while None is current
            // (index 0), because nothing is selected to delete. With no accounts the last item is
            // Create and stays enabled. Example: accounts A and B with an empty value give None,
            // index 0, and a disabled Delete. With value B the index is B's position and Delete is
            // enabled. A value not in the list gives -1 and an enabled Delete.
            accountNameComboBox.DropDownMenuItems[accountNameComboBox.DropDownMenuItems.Count - 1].Enabled = selectedIndex != 0 || ViewModel.AccountName.Entries.Count == 0;
            accountNameComboBox.SelectedString = selectedItem;
            accountNameComboBox.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Acts on the text the menu choice left in the combo box, not on the index. The None,
        /// Create and Delete labels are matched first, so they take precedence over an account with
        /// the same name. Empty text changes nothing.
        /// </summary>
        private void OnItemSelected(object sender, int index)
        {
            switch (accountNameComboBox.Text)
            {
                case var s when s == null || s == none:
                    ViewModel.AccountName.Selected = string.Empty;
                    accountNameComboBox.Text = none;
                    break;
                case var s when s == create:
                    CreateAccount();
                    break;
                case var s when s == delete:
                    DeleteAccount();
                    break;
                case var s when s == string.Empty:
                    break;
                default:
                    ViewModel.AccountName.Selected = accountNameComboBox.Text;
                    break;
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingControl));
            this.accountPanelLayoutTabel = new System.Windows.Forms.TableLayoutPanel();
            this.promptBatchScanCheckBox = new IxroRo.CheckBoxSimple();
            this.promptScansCheckBox = new IxroRo.CheckBoxSimple();
            this.accountNameLabel = new IxroRo.LabelSimple();
            this.accountCommentsLabel = new IxroRo.LabelSimple();
            this.accountNameComboBox = new IxroRo.ComboBox();
            this.accountCommentsTextBox = new IxroRo.TextBoxSimple();
            this.accountPanelLayoutTabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // accountPanelLayoutTabel
            // 
            resources.ApplyResources(this.accountPanelLayoutTabel, "accountPanelLayoutTabel");
            this.accountPanelLayoutTabel.BackColor = System.Drawing.Color.Transparent;
            this.accountPanelLayoutTabel.Controls.Add(this.promptBatchScanCheckBox, 0, 3);
            this.accountPanelLayoutTabel.Controls.Add(this.promptScansCheckBox, 0, 2);
            this.accountPanelLayoutTabel.Controls.Add(this.accountNameLabel, 0, 0);
            this.accountPanelLayoutTabel.Controls.Add(this.accountCommentsLabel, 0, 1);
            this.accountPanelLayoutTabel.Controls.Add(this.accountNameComboBox, 1, 0);
            this.accountPanelLayoutTabel.Controls.Add(this.accountCommentsTextBox, 1, 1);
            this.accountPanelLayoutTabel.Name = "accountPanelLayoutTabel";
            // 
            // promptBatchScanCheckBox
            // 
            resources.ApplyResources(this.promptBatchScanCheckBox, "promptBatchScanCheckBox");
            this.promptBatchScanCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.accountPanelLayoutTabel.SetColumnSpan(this.promptBatchScanCheckBox, 2);
            this.promptBatchScanCheckBox.Name = "promptBatchScanCheckBox";
            this.promptBatchScanCheckBox.UseVisualStyleBackColor = false;
            this.promptBatchScanCheckBox.CheckedChanged += new System.EventHandler(this.promptBatchScanCheckBox_CheckedChanged);
            // 
            // promptScansCheckBox
            // 
            resources.ApplyResources(this.promptScansCheckBox, "promptScansCheckBox");
            this.promptScansCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.accountPanelLayoutTabel.SetColumnSpan(this.promptScansCheckBox, 2);
            this.promptScansCheckBox.FlatAppearance.BorderSize = 0;
            this.promptScansCheckBox.Name = "promptScansCheckBox";
            this.promptScansCheckBox.UseVisualStyleBackColor = false;
            this.promptScansCheckBox.CheckedChanged += new System.EventHandler(this.promptScansCheckBox_CheckedChanged);
            // 
            // accountNameLabel
            // 
            resources.ApplyResources(this.accountNameLabel, "accountNameLabel");
            this.accountNameLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.accountNameLabel.Name = "accountNameLabel";
            // 
            // accountCommentsLabel
            // 
            resources.ApplyResources(this.accountCommentsLabel, "accountCommentsLabel");
            this.accountCommentsLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.accountCommentsLabel.Name = "accountCommentsLabel";
            // 
            // accountNameComboBox
            // 
            this.accountNameComboBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.accountNameComboBox, "accountNameComboBox");
            this.accountNameComboBox.DropDownEnable = true;
            this.accountNameComboBox.ForeColor = System.Drawing.Color.White;
            this.accountNameComboBox.ForeColorDisabled = System.Drawing.Color.White;
            this.accountNameComboBox.Name = "accountNameComboBox";
            this.accountNameComboBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // accountCommentsTextBox
            // 
            this.accountCommentsTextBox.BackColor = System.Drawing.Color.FromArgb(103, 103, 103);
            this.accountCommentsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.accountCommentsTextBox, "accountCommentsTextBox");
            this.accountCommentsTextBox.ForeColor = System.Drawing.Color.White;
            this.accountCommentsTextBox.Name = "accountCommentsTextBox";
            this.accountCommentsTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxAccountComments_KeyUp);
            // 
            // AccountingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.accountPanelLayoutTabel);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "AccountingControl";
            this.accountPanelLayoutTabel.ResumeLayout(false);
            this.accountPanelLayoutTabel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
