/*
 * Searches the directory for people who have an e-mail address and whose common name or address
 * contains the typed text, then lets the user pick one of them. The Search button runs the query.
 * The query fills two collections side by side: the list of recipients and the list box that shows
 * them. Because they stay in step, a list box index is also a recipient index, and Selected reads
 * through that shared index. A double-click on a result closes the dialog with OK, just as the OK
 * button does.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Features.Mail;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.Dialogs
{
    /// <summary>
    /// Picks an e-mail recipient from the organisation's directory (the global address list): the
    /// entered text is searched in the names and addresses of the directory's people.
    /// </summary>
    public class GlobalAddressListDialog : Form
    {
        private readonly TextBoxSimple searchTextBox = new TextBoxSimple { Dock = DockStyle.Fill };
        private readonly ListBox resultList = new ListBox { Dock = DockStyle.Fill };
        /// <summary>
        /// Kept in the same order as resultList's items. Search clears both and adds to both in the
        /// same step, so Selected can use the list box's index here.
        /// </summary>
        private readonly List<Recipient> results = new List<Recipient>();

        public GlobalAddressListDialog()
        {
            Text = Resources.GlobalAddressListDialog_Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 320);
            var search = new Button { Text = Resources.GlobalAddressListDialog_Search, Dock = DockStyle.Right };
            search.Click += (s, e) => Search(searchTextBox.Text);
            var searchPanel = new Panel { Dock = DockStyle.Top, Height = 28 };
            searchPanel.Controls.Add(searchTextBox);
            searchPanel.Controls.Add(search);
            var ok = new Button { Text = Resources.Dialog_OK, DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = Resources.Dialog_Cancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            resultList.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            // The filling list is added before the docked panels. WinForms lays out docked
            // controls from the back of the collection, so the search and button panels claim
            // their edges first and the list takes what is left.
            Controls.Add(resultList);
            Controls.Add(searchPanel);
            Controls.Add(buttons);
            // Enter runs a search instead of confirming the dialog; Escape still cancels.
            AcceptButton = search;
            CancelButton = cancel;
        }

        /// <summary>The chosen recipient; an empty one when nothing was chosen.</summary>
        public Recipient Selected => resultList.SelectedIndex >= 0 ? results[resultList.SelectedIndex] : new Recipient();

        private void Search(string text)
        {
            results.Clear();
            resultList.Items.Clear();
            // Escapes the LDAP filter specials in the manner of RFC 4515 so typed text is matched
            // literally. The backslash must be replaced first, otherwise the backslashes of the
            // later escapes would be escaped again. For example, a(b becomes a\28b and a*b becomes
            // a\2ab.
            var escaped = (text ?? string.Empty).Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29");
            try
            {
                // Matches the text as a substring of either the common name or the address, and
                // only among entries that have a mail attribute. Only the cn and mail attributes
                // are loaded.
                using (var searcher = new DirectorySearcher($"(&(objectCategory=person)(mail=*)(|(cn=*{escaped}*)(mail=*{escaped}*)))", new[] { "cn", "mail" }))
                {
                    // At most 200 hits are returned, however many entries match.
                    searcher.SizeLimit = 200;
                    foreach (SearchResult result in searcher.FindAll())
                    {
                        var name = result.Properties["cn"].Count > 0 ? result.Properties["cn"][0].ToString() : string.Empty;
                        // Index 0 is read without a count check because the filter already
                        // requires a mail attribute. A missing cn becomes an empty name instead.
                        var address = result.Properties["mail"][0].ToString();
                        results.Add(new Recipient { Name = name, Address = address });
                        resultList.Items.Add($"{name} <{address}>");
                    }
                }
            }
            catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException || ex is InvalidOperationException || ex is NotSupportedException || ex is PlatformNotSupportedException)
            {
                // Without a reachable directory the list stays empty.
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Warn, $"Global address list not available: {ex.Message}");
            }
        }
    }
}
