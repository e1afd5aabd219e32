/*
 * Keeps one shared list of saved mail recipients. The list is loaded from an XML file in a folder
 * given at startup, and drop-down menu choices are turned into a selected recipient. Initialize
 * must run before Instance is read: it creates the single instance, then either deserializes the
 * list or starts empty. MenuItemClicked handles the save and delete command entries, which change
 * the list and rewrite the file, and otherwise looks up a recipient by its display text.
 * ValidateRecipient guards saves and shows message boxes unless silent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using IxnoRel.Features.Properties;

namespace IxnoRel.Features.Mail
{
    public class RecipientDropDownMenu
    {
        string path;
        const string XmlFileName = "Recipients.xml";
        /// <summary>
        /// Set when Initialize caught an error, so SaveToXml never overwrites an unreadable file
        /// with the fallback empty list.
        /// </summary>
        bool loadFailed;

        public static readonly string SaveDisplayText = Resource.RecipientDropDownMenu_SaveDisplayText;
        public static readonly string DeleteDisplayText = Resource.RecipientDropDownMenu_DeleteDisplayText;

        public static readonly string RecipientNameDisallowedMessage =
            Resource.RecipienDropDownMenu_RecipientNameDisallowed_Message;
        public static readonly string RecipientNameDisallowedCaption = 
            Resource.RecipientDropDownMenu_RecipientNameDisallowed_Caption;
        public static readonly string RecipientAddressEmptyMessage = 
            Resource.RecipientDropDownMenu_RecipientAddressEmpty_Message;
        public static readonly string RecipientAddressEmptyCaption = 
            Resource.RecipientDropDownMenu_RecipientAddressEmpty_Caption;

        static RecipientDropDownMenu instance;
        private RecipientDropDownMenu() { }

        public static RecipientDropDownMenu Instance 
        {
            get
            {
                if (instance != null) return instance;
                // Reached only when Initialize has not run yet.
                throw new Exception("The singelton instance must be initialized before use.");
            }
        }

        /// <summary>
        /// Rewrites the whole file from the current list every time, unless the file could not be
        /// read at start.
        /// </summary>
        void SaveToXml()
        {
            if (loadFailed) return;
            var settings = new System.Xml.XmlWriterSettings() { Indent = true };
            using (var writer = System.Xml.XmlWriter.Create(System.IO.Path.Combine(path, XmlFileName), settings))
            {
                var ser = new System.Xml.Serialization.XmlSerializer(typeof(List<Recipient>)); 
                // Writes this same singleton's live list, in its current sorted order.
                ser.Serialize(writer, Instance.Recipients);
                writer.Close();
            }
        }

        public static void Initialize(string path)
        {
            try
            {
                // Assigned first so the catch block below can still reach the instance through
                // Instance.
                instance = new RecipientDropDownMenu() { path = path };
                var filePath = System.IO.Path.Combine(path, XmlFileName);

                if (!System.IO.File.Exists(filePath))
                {
                    Instance.Recipients = new List<Recipient>();
                }
                else
                {
                    using(var reader = new System.Xml.XmlTextReader(filePath))
                    {
                        // With no resolver, the reader does not fetch external resources that the
                        // file refers to.
                        reader.XmlResolver = null;
                        var deserializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Recipient>));
                        Instance.Recipients = (List<Recipient>)deserializer.Deserialize(reader);
                        reader.Close();
                    }
                }
            }
            catch(Exception)
            {
                // Any exception during reading ends here, leaving an empty list and disabling
                // later saves.
                Instance.Recipients = new List<Recipient>();
                instance.loadFailed = true;
            }
            
        }

        public Recipient MenuItemClicked(string menuEntryClicked, string previouslySelectedText, Recipient floatingRecipient)
        {
            // Command entries are recognised by exact, case-sensitive equality with the resource
            // texts.
            if(menuEntryClicked == SaveDisplayText)
            {
                if (!ValidateRecipient(floatingRecipient, false)) return null;
                Recipients.Add(floatingRecipient);
                // Add does not check for duplicates, so saving the same recipient twice keeps both
                // entries; Sort uses Recipient's default comparer.
                Recipients.Sort();
                SaveToXml();
                return floatingRecipient;    // The newly saved recipient becomes the selected one.

            }
            if(menuEntryClicked == DeleteDisplayText)
            {
                // Removes only the first recipient with that display text; when none matches, the
                // file is still rewritten.
                var r = Recipients.Find(x => x.DisplayAs == previouslySelectedText);
                if (r != null) Recipients.Remove(r);
                SaveToXml();
                return new Recipient(); // The default shall be selected.
            }
            // Any other entry returns the first recipient whose display text equals it, or null
            // when none does.
            return Recipients.Find(x => x.DisplayAs == menuEntryClicked);
        }

        /// <summary>
        /// Checks that recipient e-mail address appears to be valid. 
        /// Misses surrounding dots, uf surrounding spaces, double @@ etc
        /// </summary>
        public static bool ValidateRecipient(Recipient recipient, bool silent=false)
        {
            if (string.IsNullOrEmpty(recipient.Address))
            {
                if(!silent) MessageBox.Show(RecipientAddressEmptyMessage, RecipientAddressEmptyCaption);
                return false;
            }

            // The comparison ignores case, so an address equal to either command text in any
            // casing is rejected.
            if(new Collection<string>(){SaveDisplayText, DeleteDisplayText}.Any(x=>string.Equals(x, recipient.Address, StringComparison.InvariantCultureIgnoreCase)))
            {
                if (!silent) MessageBox.Show(RecipientNameDisallowedMessage, RecipientNameDisallowedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            try
            {
                var atIndex = recipient.Address.LastIndexOfAny("@".ToCharArray());
                // These exceptions only carry the reason text into the warning shown by the catch
                // below.
                if (atIndex == -1) throw new Exception("a '@' is missing.");
                var dotIndex = recipient.Address.IndexOf('.', atIndex);
                if (dotIndex == -1) throw new Exception("no '.' after '@'");
                var last = recipient.Address[recipient.Address.Length - 1];
                if (!char.IsLetterOrDigit(last)) throw new Exception(string.Format("address can not end with '{0}'", last));
                if ((atIndex + 1) == dotIndex) throw new Exception("the domain part of email appears to be empty"); 
            }
            catch (Exception e)
            {
                if (!silent) MessageBox.Show(string.Format("The email address appears to be invalid, {0}", e.Message), "Possible invalid email address!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set only by Initialize; callers get the live list, not a copy.
        /// </summary>
        public List<Recipient> Recipients { get; private set; }
    }
}
