/*
 * Dialog for entering a recipient name, address, subject and message, with a dropdown of saved
 * recipients. The dropdown menu is rebuilt from the shared recipient list each time it opens.
 * Choosing an item passes its text and the current fields to that list, and any recipient it
 * returns is copied back into the fields. OK closes the dialog only after the recipient validates,
 * and the four properties read and write the text boxes directly.
 */
using IxroRo;
using IxnoRel.Features.Mail;
using Galretia.SetupPanel.DropDownLists;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Galretia.SetupPanel.Dialogs
{
    public partial class EmailInputForm : Form
    {
        public EmailInputForm()
        {
            this.InitializeComponent();
            this.ScaleFont();
            this.CenterToScreen();
            OkButton.Click += this.OkButtonOnClick;
            this.savedNamesDropDown.MenuItemSelected += this.savedNamesDropDownOnMenuItemSelected;
            this.savedNamesDropDown.DroppingDown += this.RefreshSavedNamesDropDown;
        }

        private void OkButtonOnClick(object sender, EventArgs eventArgs)
        {
            // If the name and address fail validation, the dialog stays open and the fields are
            // unchanged.
            if (!RecipientDropDownMenu.ValidateRecipient(new Recipient { Name = this.RecipientName, Address = this.Address }))
            {
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        [Description("Name of recipient")]
        public string RecipientName
        {
            get => this.NameTextBox.Text;
            set => this.NameTextBox.Text = value;
        }

        [Description("Email address of Recipient")]
        public string Address
        {
            get => this.AddressTextBox.Text;
            set => this.AddressTextBox.Text = value;
        }

        [Description("Email subject")]
        public string Subject
        {
            get => this.SubjectTextBox.Text;
            set => this.SubjectTextBox.Text = value;
        }


        [Description("Email body")]
        public string Message
        {
            get => this.MessageTextBox.Text;
            set => this.MessageTextBox.Text = value;
        }

        /// <summary>
        /// Runs when the dropdown opens. The menu order is the saved recipients, then a separator
        /// only if any recipients exist, then the save entry. The save entry is enabled only when
        /// the address is non-empty and no menu text equals the display form of the current name
        /// and address. For example, with an empty address it stays disabled.
        /// </summary>
        private void RefreshSavedNamesDropDown(object sender, EventArgs args)
        {
            this.savedNamesDropDown.DropDownItems.Clear();
            foreach (Recipient recipient in RecipientDropDownMenu.Instance.Recipients)
            {
                this.savedNamesDropDown.MenuItemsAdd(recipient.DisplayAs);
            }
            if (RecipientDropDownMenu.Instance.Recipients.Any())
            {
                this.savedNamesDropDown.MenuItemsAddSeparator();
            }
            this.savedNamesDropDown.MenuItemsAdd(RecipientDropDownMenu.SaveDisplayText);
            var floatingRecipient = new Recipient { Address = AddressTextBox.Text, Name = NameTextBox.Text };
            this.savedNamesDropDown.DropDownItems.First(x => x.Text == RecipientDropDownMenu.SaveDisplayText).Enabled =
                !string.IsNullOrEmpty(AddressTextBox.Text)
                && this.savedNamesDropDown.DropDownItems.All(x=>x.Text != floatingRecipient.DisplayAs);
        }

        private void savedNamesDropDownOnMenuItemSelected(object sender, int index)
        {
            var itemSelected = this.savedNamesDropDown.DropDownItems?[index];
            var currentSelection = this.savedNamesDropDown.SelectedIndex < 0
                ? null
                : this.savedNamesDropDown.DropDownItems?[this.savedNamesDropDown.SelectedIndex]?.Text;
            // The current name and address are passed along with the selected text. A null result
            // leaves the fields unchanged.
            Recipient recipient = RecipientDropDownMenu.Instance.MenuItemClicked(
                itemSelected.Text, string.Empty, new Recipient { Name = NameTextBox.Text, Address = AddressTextBox.Text });
            if (recipient != null)
            {
                // The menu is rebuilt before the fields are overwritten, so the save entry's
                // enabled state is computed from the fields as they were when the item was picked.
                this.RefreshSavedNamesDropDown(sender, null);
                this.NameTextBox.Text = recipient.Name;
                this.AddressTextBox.Text = recipient.Address;
            }
        }
    }
}
