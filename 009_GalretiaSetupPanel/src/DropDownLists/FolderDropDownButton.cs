/*
 * Provides a drop-down button that lists stored folders plus Save and Delete commands, backed by
 * the shared StoredFolderInfo store. The list is rebuilt from the store each time it opens, and
 * the current folder comes from whoever handles RetrieveCurrentFolder. Choosing an entry either
 * raises FolderSelected with its path or runs Save or Delete. Save adds the current folder to the
 * store, with an optional permanent login for network paths. Delete removes the selected folder,
 * and for stored network folders it first removes the saved connection. Delete maps the list's
 * SelectedIndex straight into the store, so folder entries must stay first in the list and in
 * store order.
 */
namespace Galretia.SetupPanel.DropDownLists
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using IxroRo;
    using Galretia.SetupPanel.Dialogs;
    using Galretia.SetupPanel.Properties;

    using TELSALIA.Logic.IO.FileSystem;
    using TELSALIA.Logic.OS;
    public class FolderDropDownButton : DropDownButton
    {
        MenuItemAdapter saveItem;
        MenuItemAdapter deleteItem;

        public FolderDropDownButton()
        {
            // Every choice, whether a folder or a command, arrives through this one handler as an
            // index into DropDownItems.
            MenuItemSelected += new EventHandler<int>(this.FolderDropDownList_MenuItemSelectedEvent);
        }

        public override void ShowDropDown(HorizontalAlignment align, Rectangle r, Screen screen)
        {
            // Rebuilding before the base shows the list keeps the entries, and the enabled state
            // of Save and Delete, in step with the store and the current folder.
            UpdateEntries();
            base.ShowDropDown(align, r, screen);
        }

        public delegate void FolderSelectedDelegate(string folder);
        public event FolderSelectedDelegate FolderSelected;
        void DoFolderSelected(string folder)
        {
            if (this.FolderSelected != null)
                this.FolderSelected(folder);
        }

        public delegate string RetrieveCurrentFolderDelegate();
        public event RetrieveCurrentFolderDelegate RetrieveCurrentFolder;
        /// <summary>
        /// Returns an empty string when no handler is subscribed, and DoSave then does nothing.
        /// </summary>
        public string DoRetrieveCurrentFolder()
        {
            if (this.RetrieveCurrentFolder != null)
                return this.RetrieveCurrentFolder();
            return "";
        }

        private void FolderDropDownList_MenuItemSelectedEvent(Object sender, int index)
        {
            MenuItemAdapter item = DropDownItems?[index];
            // Commands are recognised by their localized label text, and any other text is taken
            // to be a folder path.
            if (item.Text == Resources.FolderDropDownButton_Save)
            {
                DoSave();
            }
            else if (item.Text == Resources.FolderDropDownButton_Delete)
            {
                DoDelete();
            }
            else
                DoFolderSelected(item.Text);
        }

        private void DoSave()
        {
            string current = this.DoRetrieveCurrentFolder();
            if (String.IsNullOrEmpty(current)) return;

            bool savePassword = false;

            // Only paths starting with two backslashes get a login prompt, and only in the
            // embedded edition. OK saves the password, Cancel or Abort drops the save, and any
            // other result saves the folder without a password.
            if (SystemOptions.IsEmbeddedEdition && current.Length > 2 && current.StartsWith(@"\\"))
            {
                DialogResult dlgRes = UseridPasswordDialog.ShowPermanentLogin(this, current);
                switch (dlgRes)
                {
                    case DialogResult.OK:
                        savePassword = true;
                        break;
                    case DialogResult.Cancel:
                    case DialogResult.Abort:
                        return;
                    default:
                        // no password, but ok to continue
                        break;
                }
            }

            StoredFolderInfo.Instance.Add(current, savePassword);
        }

        private void DoDelete()
        {
            // SelectedIndex counts list entries, which match the store's order only for the folder
            // entries that UpdateEntries adds first. An index at or past the folder count, such as
            // the separator or a command, stops here.
            if (this.SelectedIndex >= StoredFolderInfo.Instance.FolderInfo.Count) return;

            Folder selectedItem = StoredFolderInfo.Instance.FolderInfo[this.SelectedIndex];
            if (selectedItem.StoredNetwork)
            {
                // first remove information from store and delete stored password
                var tRemove = StoredConnections.Instance.Remove(selectedItem.Path);
                // The stored connection is removed and waited for before the folder entry. If that
                // fails, the error is shown and the folder stays in the store.
                tRemove.RunSynchronously();
                if (tRemove.Result != FileSystemResult.OK)
                {
                    string errtext = FolderBrowser.GetErrorText(tRemove.Result);
                    IxroRo.MessageBox.MessageBox.ShowDialog(this, errtext, Resources.Browse_AccessError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }

            StoredFolderInfo.Instance.Remove(selectedItem.Path);
        }

        void UpdateEntries()
        {
            this.DropDownItems.Clear();

            var infos = from x in StoredFolderInfo.Instance.FolderInfo
                        select x.Path;

            foreach (string folder in infos)
                this.MenuItemsAdd(folder, true);

            // The separator is added only when at least one folder comes before the commands.
            if (this.DropDownItems.Count > 0)
                this.MenuItemsAddSeparator();
            this.MenuItemsAdd(Resources.FolderDropDownButton_Save, false);
            // The item just added is the last one, so its reference is kept for UpdateSelected to
            // enable or disable.
            saveItem = this.DropDownItems[this.DropDownItems.Count - 1];
            this.MenuItemsAdd(Resources.FolderDropDownButton_Delete, false);
            deleteItem = this.DropDownItems[this.DropDownItems.Count - 1];
            UpdateSelected();
        }

        public void UpdateSelected()
        {
            string selected = this.DoRetrieveCurrentFolder();
            this.SelectedText = selected;
            // Save is enabled only when the current folder matches no listed entry, and Delete
            // only when it does. The null checks cover calls made before the list has ever been
            // built.
            if (saveItem != null)
                saveItem.Enabled = this.SelectedItem == null;
            if (deleteItem != null)
                deleteItem.Enabled = this.SelectedItem != null;
        }
    }
}
