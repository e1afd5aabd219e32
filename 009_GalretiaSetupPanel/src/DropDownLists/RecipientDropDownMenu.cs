/*
 * Keeps a process-wide list of mail recipients, stored as Recipients.xml in a folder given at
 * start-up, and turns drop-down menu choices into the recipient to show. Initialize must run
 * before Instance is read, or Instance throws. MenuItemClicked uses the clicked entry's text to
 * choose an action: save the pending recipient, delete the previously selected one, pick from the
 * global address list dialog, or look up a stored name. Save and delete write the whole list back
 * to the file. ValidateRecipient guards saving and can also be called on its own, with silent
 * suppressing its message boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using IxnoRel.Features.Mail;
using Galretia.SetupPanel.Dialogs;
using IxroRo;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.DropDownLists
{
    public class RecipientDropDownMenu
    {
        private string path;
        private const string XmlFileName = "Recipients.xml";
        /// <summary>
        /// Set when loading fails, so that SaveToXml never overwrites the stored file with the
        /// empty fallback list.
        /// </summary>
        private bool loadFailed;
        private static RecipientDropDownMenu instance;

       private RecipientDropDownMenu(){}

        public static RecipientDropDownMenu Instance
        {
            get
            {
                if (instance != null)
                    return instance;
                else throw new Exception("The singleton instance must be initialized before use.");
            }
        }

        public List<Recipient> Recipients { get; private set; }

        private void SaveToXml()
        {
            if (loadFailed)
                return;
            var settings = new XmlWriterSettings {Indent = true};
            // Serializes the full list and replaces the file. Write errors are not caught here and
            // reach the caller.
            using (XmlWriter writer = XmlWriter.Create(System.IO.Path.Combine(path, XmlFileName), settings))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<Recipient>));
                serializer.Serialize(writer, Instance.Recipients);
                writer.Close();
            }
        }

        public static void Initialize(string path)
        {
            try
            {
                // The instance is assigned before loading, so Instance works later in this method
                // and in the catch block.
                instance = new RecipientDropDownMenu {path = path};
                string filename = System.IO.Path.Combine(path, XmlFileName);
                if (!File.Exists(filename))
                {
                    Instance.Recipients = new List<Recipient>();
                }
                else
                {
                    using (XmlTextReader reader = new XmlTextReader(filename))
                    {
                        // With DTD processing prohibited, a file containing a DTD fails to load
                        // and ends in the catch block with an empty list.
                        reader.DtdProcessing = DtdProcessing.Prohibit;
                        XmlSerializer serializer = new XmlSerializer(typeof(List<Recipient>));
                        Instance.Recipients = (List<Recipient>)serializer.Deserialize(reader);
                        reader.Close();
                    }
                }
            }
            catch (Exception)
            {
                // A missing directory, unreadable or malformed file all end with an empty list
                // rather than an error; saving is then skipped so the stored file is kept.
                Instance.Recipients = new List<Recipient>();
                instance.loadFailed = true;
            }
        }

        /// <summary>
        /// These labels are read from resources when the type is first used, and MenuItemClicked
        /// and ValidateRecipient compare against them.
        /// </summary>
        public static readonly string SaveDisplayText = Resources.RecipientDropDownMenu_SaveDisplayText;
        public static readonly string DeleteDisplayText = Resources.RecipientDropDownMenu_DeleteDisplayText;
        public static readonly string GlobalAddressListText = Resources.RecipientDropDownMenu_GlobalAddressListText;

        public static readonly string RecipientNameDisallowedMessage = Resources.RecipienDropDownMenu_RecipientNameDisallowed_Message;
        public static readonly string RecipientNameDisallowedCaption = Resources.RecipientDropDownMenu_RecipientNameDisallowed_Caption;
        public static readonly string RecipientAddressEmptyMessage = Resources.RecipientDropDownMenu_RecipientAddressEmpty_Message;
        public static readonly string RecipientAddressEmptyCaption = Resources.RecipientDropDownMenu_RecipientAddressEmpty_Caption;

        private Recipient SaveClicked(Recipient floatingRecipient)
        {
            // An invalid recipient gives null and leaves the list and file unchanged. A valid one
            // is added, and the list is sorted with Recipient's default comparison before saving.
            if (!ValidateRecipient(floatingRecipient))
                return null;

            Recipients.Add(floatingRecipient);
            Recipients.Sort();
            SaveToXml();
            return floatingRecipient;
        }

        private Recipient DeleteClicked(string previouslySelectedText)
        {
           // Only the first recipient whose DisplayAs equals the previous text is removed. The
           // file is rewritten even when nothing matched, and a new empty Recipient is returned
           // either way.
           var recipient = Recipients.Find(x => x.DisplayAs == previouslySelectedText);
            if (recipient != null)
                Recipients.Remove(recipient);
            SaveToXml();
            return new Recipient();
        }

        private Recipient GlobalAddressListClicked()
        {
            using (var gald = new GlobalAddressListDialog())
            {
                IxroRo.ControlHelper.ScaleFont(gald);
                // The dialog is disposed on exit, and any result other than OK gives a new empty
                // Recipient.
                if (gald.ShowDialog() == DialogResult.OK)
                    return gald.Selected;
                return new Recipient();
            }
        }

        private Recipient NameClicked(string menuEntryClicked)
        {
            // Returns null when no stored recipient has this display text.
            var selected = Recipients.Find(x => x.DisplayAs == menuEntryClicked);
            return selected;
        }

        public Recipient MenuItemClicked(string menuEntryClicked, string previouslySelectedText, Recipient floatingRecipient)
        {
            // check for save first in case previous text edited by hand that matches a real entry
            if (menuEntryClicked == SaveDisplayText)
            {
                return SaveClicked(floatingRecipient);
            }
            if (menuEntryClicked == DeleteDisplayText)
            {
                return DeleteClicked(previouslySelectedText);
            }
            if (menuEntryClicked == GlobalAddressListText)
            {
                return GlobalAddressListClicked();
            }
            return NameClicked(menuEntryClicked);
        }


        public static bool ValidateRecipient(Recipient recipient, bool silent = false)
        {
            if (string.IsNullOrEmpty(recipient.Address))
            {
                if (!silent)
                    MessageBox.Show(RecipientAddressEmptyMessage, RecipientAddressEmptyCaption);
                return false;
            }

            var reservedNames = new System.Collections.ObjectModel.Collection<string>
            {
                SaveDisplayText,
                DeleteDisplayText,
                GlobalAddressListText
            };

            // Reserved labels are compared with the address, not the display name, ignoring case,
            // so an address spelled like a menu command is refused.
            if (reservedNames.Any(x => string.Equals(x, recipient.Address, StringComparison.InvariantCultureIgnoreCase)))
            {
                if (!silent)
                    MessageBox.Show(RecipientNameDisallowedMessage, RecipientNameDisallowedCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            try
            {
                int at = recipient.Address.LastIndexOfAny("@".ToCharArray());
                if (at == -1)
                    throw new Exception("a '@' is missing.");
                int dot = recipient.Address.IndexOf('.', at);
                if (dot == -1)
                    throw new Exception("no '.' after '@'");
                char last = recipient.Address[recipient.Address.Length - 1];
                if (!Char.IsLetterOrDigit(last))
                    throw new Exception(string.Format("address can not end with '{0}'", last));
                if (at + 1 == dot)
                    throw new Exception("the domain part of email appears to be empty");
            }
            catch (Exception exception)
            {
                if (!silent)
                    MessageBox.Show(string.Format(Resources.WrongEmailAdressText, exception.Message),
                        Resources.WrongEmailAdressTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }
}
