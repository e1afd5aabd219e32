/*
 * A WinForms user control that lets the user pick a share destination from a grid of state buttons
 * and, for the PLM destination, a tenant, workspace and item. Button clicks and drop-down
 * selections write into the view model, and its PropertyChanged handler restyles the buttons,
 * reloads PLM lists and refreshes the logout button. UpdateAll reads Settings, so Initialize has
 * to run before a Settings change notification can be handled. Workspace and item lists are
 * fetched synchronously through Command, while the login check behind the logout button runs on a
 * background task whose result is applied only if no newer check has started.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.Dialogs;
using TELSALIA.Logic.IO.Cloud.BelmetorCloud;
using TELSALIA.Logic.IO.Cloud;
using GalretiaLog;
using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Galretia.SetupPanel
{
    public partial class ShareControl : UserControl
    {
        /// <summary>
        /// Filled by Initialize; UpdateAll compares the view model's current share against its
        /// ShareDestination to decide whether a refresh is needed.
        /// </summary>
        private DestinationSettings Settings { get; set; }
        private readonly ShareControlViewModel viewModel;
        /// <summary>
        /// Generation counter for UpdateLogout: each call takes the next number, and a finished
        /// background check may touch the button only if its number is still the latest.
        /// </summary>
        private int logoutCount;
        /// <summary>
        /// Guards logoutCount between the UI thread that increments it and the task continuation
        /// that reads it.
        /// </summary>
        private readonly object logoutSync = new object();

        public ShareControl()
        {
            viewModel = new ShareControlViewModel();
            viewModel.PropertyChanged += OnViewModelPropertyChanged;

            InitializeComponent();

            // Each opening of a drop-down rebuilds its menu from the view model, so the menu
            // always mirrors the current workspace or item list.
            dropDownPlmItems.DroppingDown += OnPlmItemsDropDownEvent;
            dropDownPlmWorkspaces.DroppingDown += OnPlmWorkspacesDropDownEvent;

            // The PLM button stays hidden here, and the PLM panel stays hidden until UpdateButtons
            // shows it for the PLM destination.
            buttonAutodeskPlm360.Visible = false;
            tableLayoutAutodeskPlm360.Visible = false;

            // Created is still false inside the constructor, so this call returns without touching
            // the button; later calls do the real work.
            UpdateLogout();
        }

        private void OnPlmWorkspacesDropDownEvent(object sender, EventArgs eventArgs)
        {
            // Clearing first means a null list leaves an empty menu; names are added in list
            // order, so a menu index maps straight back to a list index in the selection handlers.
            dropDownPlmWorkspaces.MenuItemsClear();
            dropDownPlmWorkspaces.Text = "";

            if (viewModel.CurrentPlmWorkspaces != null)
            {
                dropDownPlmWorkspaces.MenuItemsAddRange(viewModel.CurrentPlmWorkspaces.Select(x => x.Name).ToArray());
            }
        }

        private void OnPlmItemsDropDownEvent(object sender, EventArgs eventArgs)
        {
            dropDownPlmItems.MenuItemsClear();
            dropDownPlmItems.Text = "";

            if (viewModel.CurrentPlmItems != null)
            {
                dropDownPlmItems.MenuItemsAddRange(viewModel.CurrentPlmItems.Select(x => x.Name).ToArray());
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Workspace or item changes only restyle and recheck login, while a tenant change
                // also drops the items, which belonged to the previous tenant's workspace.
                case nameof(viewModel.CurrentPlmWorkspace):
                case nameof(viewModel.CurrentPlmItem):
                    UpdateButtons();
                    UpdateLogout();
                    break;

                case nameof(viewModel.CurrentPlmTenant):
                    labelPlmTenantText.Text = viewModel.CurrentPlmTenant.Value;
                    ClearPlmItems();
                    UpdateButtons();
                    UpdateLogout();
                    break;

                // A share change reloads the PLM tenant, workspace and item only when the new
                // destination is PLM; other destinations have no second level.
                case nameof(viewModel.CurrentShare):
                    UpdateButtons();
                    if (viewModel.CurrentShare.Value == ShareDestinationType.AutodeskPlm360)
                    {
                        UpdatePlm();
                    }
                    UpdateLogout();
                    break;

                // UpdateAll(false) skips the refresh when the current share already equals the
                // stored destination.
                case nameof(Settings):
                    UpdateAll(false);
                    break;
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            if (sender == buttonDropbox)
            {
                viewModel.CurrentShare.Value = ShareDestinationType.Dropbox;
            }

            if (sender == buttonBox)
            {
                viewModel.CurrentShare.Value = ShareDestinationType.Box;
            }

            if (sender == buttonAutodeskPlm360)
            {
                viewModel.CurrentShare.Value = ShareDestinationType.AutodeskPlm360;
            }

            if (sender == buttonGoogleDrive)
            {
                viewModel.CurrentShare.Value = ShareDestinationType.GoogleDrive;
            }

            if (sender == buttonMicrosoftOneDrive)
            {
                viewModel.CurrentShare.Value = ShareDestinationType.MicrosoftOneDrive;
            }

            UpdateButtons();

            // Only the PLM button needs UpdatePlm, which logs in to the stored tenant and restores
            // the workspace and item selection.
            if (sender == buttonAutodeskPlm360)
            {
                UpdatePlm();
            }

            UpdateLogout();
        }

        /// <summary>
        /// A cancelled dialog changes nothing; a failed login shows an error and keeps the previous
        /// tenant. On success the tenant is stored, its workspaces fetched and the workspace reset
        /// to -1, the value Validate treats as not chosen.
        /// </summary>
        private void buttonTenant_Click(object sender, EventArgs e)
        {
            using (var dialog = new EnterTenantDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                var result = Command.LoginIfNecessary(Handle, viewModel.CurrentShare.Value.ToBelmetorCloudType(), dialog.Tenant);
                if (result != ResultType.Success)
                {
                    MessageBox.Show(this, Galretia.SetupPanel.Properties.Resources.ShareControl_AutodeskPlm360_InvalidTenantText, Galretia.SetupPanel.Properties.Resources.ShareControl_AutodeskPlm360_InvalidTenantTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
                viewModel.CurrentPlmTenant.Value = dialog.Tenant;
                viewModel.CurrentPlmWorkspaces = GetWorkspaces(dialog.Tenant);
                viewModel.CurrentPlmWorkspace.Value = -1;
            }
        }

        private void buttonLogout_Click(object sender, EventArgs e)
        {
            // On failure the error is shown and all state is kept; on success a PLM destination
            // also forgets its tenant, workspaces and items.
            var result = Command.Logout(viewModel.CurrentShare.Value.ToBelmetorCloudType(), viewModel.CurrentPlmTenant.Value);
            if (result != ResultType.Success)
            {
                MessageBox.Show(this, Galretia.SetupPanel.Properties.Resources.ShareControl_LogoutFailedText, Galretia.SetupPanel.Properties.Resources.ShareControl_LogoutFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (viewModel.CurrentShare.Value == ShareDestinationType.AutodeskPlm360)
            {
                ClearPlmTenant();
            }

            UpdateLogout();
        }

        private void dropDownPlmWorkspace_MenuItemSelected(object sender, int index)
        {
            // Reads SelectedIndex instead of the index argument and relies on the menu order
            // matching CurrentPlmWorkspaces; the items of the new workspace are fetched and the
            // item choice reset to -1.
            viewModel.CurrentPlmWorkspace.Value = viewModel.CurrentPlmWorkspaces[dropDownPlmWorkspaces.SelectedIndex].Id;
            viewModel.CurrentPlmItems = GetItems(viewModel.CurrentPlmWorkspace.Value);
            viewModel.CurrentPlmItem.Value = -1;
        }

        private void dropDownPlmItem_MenuItemSelected(object sender, int index)
        {
            viewModel.CurrentPlmItem.Value = viewModel.CurrentPlmItems[dropDownPlmItems.SelectedIndex].Id;
        }

        /// <summary>
        /// Clearing cascades downward: tenant clears workspaces, workspaces clear items, so no
        /// lower level outlives the one above it.
        /// </summary>
        private void ClearPlmTenant()
        {
            viewModel.CurrentPlmTenant.Value = "";
            labelPlmTenantText.Text = "";
            ClearPlmWorkspaces();
        }

        private void ClearPlmWorkspaces()
        {
            viewModel.CurrentPlmWorkspaces = null;
            viewModel.CurrentPlmWorkspace.Value = -1;
            ClearPlmItems();
        }

        private void ClearPlmItems()
        {
            viewModel.CurrentPlmItems = null;
            viewModel.CurrentPlmItem.Value = -1;
        }

        /// <summary>
        /// Loads the destination settings, lets the view model initialize from them, then forces a
        /// full refresh regardless of whether the share matches.
        /// </summary>
        public void Initialize()
        {
            Settings = BusinessEngine.Instance.ScanOperations.DestinationSettings;
            viewModel.InitializeEngine(Settings);
            UpdateAll(true);
        }

        private void UpdateAll(bool force)
        {
            // Example: not forced, current share Dropbox and stored destination Dropbox, so
            // nothing is redrawn; if the stored one were Box the buttons, PLM panel and logout
            // would all refresh.
            if (!force && viewModel.CurrentShare.Value == Settings.ShareDestination.Value)
            {
                return;
            }
            
            UpdateButtons();

            if (viewModel.CurrentShare.Value == ShareDestinationType.AutodeskPlm360)
            {
                UpdatePlm();
            }

            UpdateLogout();
        }

        /// <summary>
        /// An empty tenant or a failed login clears the whole PLM state. Otherwise the stored
        /// workspace id is looked up in the freshly fetched list; if it is missing, say id 42
        /// absent or a null list, workspace and items are reset. The same lookup then restores the
        /// item.
        /// </summary>
        private void UpdatePlm()
        {
            if (string.IsNullOrEmpty(viewModel.CurrentPlmTenant.Value) || 
                Command.LoginIfNecessary(Handle, viewModel.CurrentShare.Value.ToBelmetorCloudType(), viewModel.CurrentPlmTenant.Value) != ResultType.Success)
            {
                ClearPlmTenant();
                return;
            }

            labelPlmTenantText.Text = viewModel.CurrentPlmTenant.Value;
            viewModel.CurrentPlmWorkspaces = GetWorkspaces(viewModel.CurrentPlmTenant.Value);

            var workspaceIndex = -1;
            if (viewModel.CurrentPlmWorkspaces != null)
            {
                workspaceIndex = viewModel.CurrentPlmWorkspaces.FindIndex(x => x.Id == viewModel.CurrentPlmWorkspace.Value);
            }

            if (workspaceIndex < 0)
            {
                viewModel.CurrentPlmWorkspace.Value = -1;
                ClearPlmItems();
                return;
            }

            dropDownPlmWorkspaces.SelectedIndex = workspaceIndex;
            viewModel.CurrentPlmItems = GetItems(viewModel.CurrentPlmWorkspace.Value);

            var itemIndex = -1;
            if (viewModel.CurrentPlmItems != null)
            {
                itemIndex = viewModel.CurrentPlmItems.FindIndex(x => x.Id == viewModel.CurrentPlmItem.Value);
            }

            if (itemIndex < 0)
            {
                viewModel.CurrentPlmItem.Value = -1;
                return;
            }

            dropDownPlmItems.SelectedIndex = itemIndex;
        }
        
        /// <summary>
        /// Any result other than Success yields null without a message; callers treat null as an
        /// empty list.
        /// </summary>
        private List<OneOutputEntry> GetWorkspaces(string tenant)
        {
            var response = Command.GetWorkspaces(viewModel.CurrentShare.Value.ToBelmetorCloudType(), tenant);
            var result = response.Item1;
            var workspaces = response.Item2;
            switch (result)
            {
                case ResultType.Success:
                    return workspaces;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Token failures show an error before falling through to null; any other non-success
        /// result returns null silently.
        /// </summary>
        private List<OneOutputEntry> GetItems(int workspace)
        {
            var response = Command.GetItems(viewModel.CurrentShare.Value.ToBelmetorCloudType(), viewModel.CurrentPlmTenant.Value, workspace);
            var result = response.Item1;
            var items = response.Item2;
            switch (result)
            {
                case ResultType.Success:
                    return items;

                case ResultType.TokenNotValid:
                case ResultType.TokenExpired:
                    MessageBox.Show(this, Galretia.SetupPanel.Properties.Resources.ShareControl_AutodeskPlm360_InvalidWorkspaceText, Galretia.SetupPanel.Properties.Resources.ShareControl_AutodeskPlm360_InvalidWorkspaceTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Do not return now to clear items
                    break;
            }

            return null;
        }

        /// <summary>
        /// All five buttons are reset before the matching one is selected, so a share value with no
        /// case leaves every button deselected. Layout is suspended so the restyling and the PLM
        /// panel toggle are laid out once.
        /// </summary>
        private void UpdateButtons()
        {
            SuspendLayout();

            DeselectButton(buttonBox);
            DeselectButton(buttonDropbox);
            DeselectButton(buttonGoogleDrive);
            DeselectButton(buttonAutodeskPlm360);
            DeselectButton(buttonMicrosoftOneDrive);

            switch (viewModel.CurrentShare.Value)
            {
                case ShareDestinationType.Box:
                    SelectButton(buttonBox);
                    break;

                case ShareDestinationType.Dropbox:
                    SelectButton(buttonDropbox);
                    break;

                case ShareDestinationType.GoogleDrive:
                    SelectButton(buttonGoogleDrive);
                    break;

                case ShareDestinationType.AutodeskPlm360:
                    SelectButton(buttonAutodeskPlm360);
                    break;

                case ShareDestinationType.MicrosoftOneDrive:
                    SelectButton(buttonMicrosoftOneDrive);
                    break;
            }

            tableLayoutAutodeskPlm360.Visible = viewModel.CurrentShare.Value == ShareDestinationType.AutodeskPlm360;

            ResumeLayout();
        }

        /// <summary>
        /// Resets only the active state and background; the flat style and border set by
        /// SelectButton stay on the button afterwards.
        /// </summary>
        private static void DeselectButton(StateButton button)
        {
            button.IsActiveState = false;
            button.BackColor = Color.Transparent;
        }

        /// <summary>
        /// The border colour has alpha 0, so the flat border is fully transparent; TabStop is
        /// cleared on the selected button.
        /// </summary>
        private static void SelectButton(StateButton button)
        {
            button.IsActiveState = true;
            button.BackColor = Color.DimGray;
            button.TabStop = false;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
        }

        /// <summary>
        /// Preview always passes. Share passes for every destination except PLM, which needs a
        /// non-empty tenant and workspace and item ids of at least 0, and shows an error when they
        /// are missing. Any other operation is logged and fails.
        /// </summary>
        public bool Validate(ValidateOperation operation)
        {
            switch (operation)
            {
                case ValidateOperation.Preview:
                    return true;

                case ValidateOperation.Share:
                    {
                        if (viewModel.CurrentShare.Value == ShareDestinationType.AutodeskPlm360)
                        {
                            var result = !string.IsNullOrEmpty(viewModel.CurrentPlmTenant.Value) && viewModel.CurrentPlmWorkspace.Value >= 0 && viewModel.CurrentPlmItem.Value >= 0;
                            if (!result)
                            {
                                MessageBox.Show(this, Galretia.SetupPanel.Properties.Resources.ShareControl_AutodeskPlm360_InvalidSettingsText, Galretia.SetupPanel.Properties.Resources.ShareControl_AutodeskPlm360_InvalidSettingsTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                            return result;
                        }

                        return true;
                    }

                default:
                    Log.WriteLine(Log.Level.Error, $"Invalid opertation ({operation})");
                    return false;
            }
        }

        /// <summary>
        /// The button is disabled at once, then enabled only if the background login check
        /// succeeds. Example: calls numbered 3 and 4 start quickly; when check 3 finishes the
        /// counter is 4, so its result is dropped and only check 4 sets the button.
        /// </summary>
        public void UpdateLogout()
        {
            if (!Created)
            {
                return;
            }

            int myLogoutCount;
            lock (logoutSync)
            {
                myLogoutCount = ++logoutCount;
            }

            buttonLogout.BackColor = Color.DimGray;
            buttonLogout.ForeColor = Color.White;
            buttonLogout.Enabled = false;

            // PLM without a tenant has nothing to log out of, so the button stays disabled and no
            // check starts.
            if (viewModel.CurrentShare.Value == ShareDestinationType.AutodeskPlm360 && string.IsNullOrEmpty(viewModel.CurrentPlmTenant.Value))
            {
                return;
            }

            Task.Factory.StartNew(() => Command.CheckLogin(viewModel.CurrentShare.Value.ToBelmetorCloudType(), viewModel.CurrentPlmTenant.Value)).ContinueWith(antecendent =>
            {
                lock (logoutSync)
                {
                    if (myLogoutCount == logoutCount)
                    {
                        // The continuation runs off the UI thread, so the Enabled change is posted
                        // back with BeginInvoke.
                        BeginInvoke(new Action(() => buttonLogout.Enabled = antecendent.Result == ResultType.Success));
                    }
                }
            });
        }

        public void ScaleByFont(Font font)
        {
            ScaleFont(this, font);
        }

        /// <summary>
        /// Recursively assigns the same font to this control and every nested child, down through
        /// the layout panels.
        /// </summary>
        private void ScaleFont(Control control, Font font)
        {
            control.Font = font;
            foreach (Control c in control.Controls)
            {
                this.ScaleFont(c, font);
            }
        }
    }
}
