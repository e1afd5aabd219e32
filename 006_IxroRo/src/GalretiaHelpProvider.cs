using TELSALIA.Logic.OS;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Provides context-sensitive help for other controls.
    /// </summary>
    [ProvideProperty("HelpString", typeof(Control))]
    [ProvideProperty("HelpPage", typeof(Control))]
    [ProvideProperty("HelpSection", typeof(Control))]
    [ProvideProperty("ShowHelp", typeof(Control))]
    [ToolboxItemFilter("System.Windows.Forms")]
    public class GalretiaHelpProvider : System.ComponentModel.Component, IExtenderProvider
    {
        /// <summary>
        /// The tables are keyed by the control instance. Entries are never removed when a control
        /// is disposed, so each control stays referenced as long as this provider exists.
        /// </summary>
        private readonly System.Collections.Hashtable hashHelpStrings = new System.Collections.Hashtable();
        private readonly System.Collections.Hashtable hashShowHelp = new System.Collections.Hashtable();
        private readonly System.Collections.Hashtable hashBoundControls = new System.Collections.Hashtable();
        private readonly System.Collections.Hashtable hashHelpPages = new System.Collections.Hashtable();
        private readonly System.Collections.Hashtable hashHelpSections = new System.Collections.Hashtable();

        private const string defaultHelpLanguage = "en-US";
        private const string defaultHelpPage = "Main.htm";
        /// <summary>
        /// Shared by all providers and both Show methods, so only one help window is open at a
        /// time.
        /// </summary>
        private static HelpViewer helpViewer;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GalretiaHelpProvider"/> class without parent.
        /// </summary>
        public GalretiaHelpProvider()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GalretiaHelpProvider"/> class with the specified parent.
        /// </summary>
        /// <param name="container">The parent container</param>
        public GalretiaHelpProvider(System.ComponentModel.IContainer container)
        {
            // Required for Windows.Forms Class Composition Designer support
            container.Add(this);
        }

        #endregion

        /// <summary>
        /// Determines if this object can extend properties to the target object.
        /// </summary>
        /// <param name="target">The object being considered for extension.</param>
        /// <returns><c>True</c> if the target object can be extended.</returns>
        public virtual bool CanExtend(object target)
        {
            // Only extends controls.
            return target is Control;
        }

        /// <summary>
        /// Gets the help page associated with the control.
        /// </summary>
        /// <param name="ctl">The control to get the help page for.</param>
        /// <returns>A string containing the help page for the control.</returns>
        [DefaultValue(null)]
        [Localizable(false)]
        public virtual string GetHelpPage(Control ctl)
        {
            return (string)hashHelpPages[ctl];
        }

        /// <summary>
        /// Gets the help section (the anchor within the help page) associated with the control.
        /// </summary>
        [DefaultValue(null)]
        [Localizable(false)]
        public virtual string GetHelpSection(Control ctl)
        {
            return (string)hashHelpSections[ctl];
        }

        /// <summary>
        /// Gets the help string associated with the control.
        /// </summary>
        /// <param name="ctl">The control to get the help string for.</param>
        /// <returns>The help string for the control.</returns>
        [DefaultValue(null)]
        [Localizable(true)]
        public virtual string GetHelpString(Control ctl)
        {
            return (string)hashHelpStrings[ctl];
        }

        /// <summary>
        /// Gets a value indicating whether a control should display help.
        /// </summary>
        /// <param name="ctl">The control to get the display help setting for.</param>
        /// <returns><c>True</c> if the control should display help, otherwise <c>False</c>.</returns>
        [Localizable(false)]
        public virtual bool GetShowHelp(Control ctl)
        {
            // A control with no stored value is treated as not showing help.
            var o = hashShowHelp[ctl];
            return (o != null) && (bool)o;
        }

        /// <summary>
        /// Walks up the parent chain only while the page is empty; a section set on a control
        /// without a page is overwritten by the parent's values.
        /// </summary>
        private void GetHelpPageRecursive(Control ctl, out string helpPage, out string helpSection)
        {
            helpPage = GetHelpPage(ctl);
            helpSection = GetHelpSection(ctl);
            if (String.IsNullOrEmpty(helpPage))
            {
                if (ctl.Parent != null)
                {
                    GetHelpPageRecursive(ctl.Parent, out helpPage, out helpSection);
                }
            }
        }

        /// <summary>
        /// Returns the first non-empty help string from the control up through its parents, or the
        /// empty/null value of the topmost control if none is found.
        /// </summary>
        private string GetHelpStringRecursive(Control ctl)
        {
            var HelpString = GetHelpString(ctl);
            if (String.IsNullOrEmpty(HelpString))
            {
                if (ctl.Parent != null)
                {
                    HelpString = GetHelpStringRecursive(ctl.Parent);
                }
            }
            return HelpString;
        }

        /// <summary>
        /// Called when a help event is received to display the appropriate help.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="hevent">Event arguments.</param>
        private void OnControlHelp(object sender, HelpEventArgs hevent)
        {
            var Ctl = (Control)sender;
            if (!GetShowHelp(Ctl))
                return;

            // A mouse button held while F1 is pressed selects the short popup; without one, the
            // help page is opened instead.
            if (Control.MouseButtons != MouseButtons.None)
            {
                var HelpString = GetHelpStringRecursive(Ctl);
                if (!String.IsNullOrEmpty(HelpString))
                {
                    Help.ShowPopup(Ctl, HelpString, hevent.MousePos);
                    hevent.Handled = true;
                }
            }
            // Also reached when a button was held but no help string was found up the parent
            // chain, so the page is the fallback in that case.
            if (!hevent.Handled)
            {
                // The page and section are taken from the same control, the nearest one with a
                // non-empty page, so a section is never paired with another control's page. When
                // no ancestor has a page, both come back from the topmost control and the page may
                // be empty.
                GetHelpPageRecursive(Ctl, out var HelpPage, out var HelpSection);
                ShowHelp(Ctl, HelpPage, HelpSection);
                hevent.Handled = true;
            }
        }

        /// <summary>
        /// Called when a help event is received on a control.
        /// </summary>
        /// <param name="sender">The control sending the event.</param>
        /// <param name="e">Event data.</param>
        private void OnQueryAccessibilityHelp(object sender, QueryAccessibilityHelpEventArgs e)
        {
            var Ctl = (Control)sender;
            // Accessibility data is read from this control only, without the parent-chain lookup
            // that F1 uses.
            e.HelpString = GetHelpString(Ctl);
            e.HelpKeyword = GetHelpSection(Ctl);
            e.HelpNamespace = GetHelpPage(Ctl);
        }

        /// <summary>
        /// Sets the help string to display for the control.
        /// </summary>
        /// <param name="ctl">The control to set the help string for.</param>
        /// <param name="helpString">The help string to set for the control.</param>
        public virtual void SetHelpString(Control ctl, string helpString)
        {
            hashHelpStrings[ctl] = helpString;
            // Setting a non-empty value turns ShowHelp on, but clearing it never turns ShowHelp
            // off; that has to be done through SetShowHelp.
            if ((helpString != null) && (helpString.Length > 0))
            {
                SetShowHelp(ctl, true);
            }
            UpdateEventBinding(ctl);
        }

        /// <summary>
        /// Sets the Help Page for a control
        /// </summary>
        /// <param name="ctl">The control to set the help page for.</param>
        /// <param name="page">The help page for the control.</param>
        public virtual void SetHelpPage(Control ctl, string page)
        {
            hashHelpPages[ctl] = page;
            if ((page != null) && (page.Length > 0))
            {
                SetShowHelp(ctl, true);
            }
            UpdateEventBinding(ctl);
        }

        /// <summary>
        /// Sets the Help Section for a control
        /// </summary>
        /// <param name="ctl">The control to set the help section for.</param>
        /// <param name="section">The help section for the control.</param>
        public virtual void SetHelpSection(Control ctl, string section)
        {
            hashHelpSections[ctl] = section;
            if ((section != null) && (section.Length > 0))
            {
                SetShowHelp(ctl, true);
            }
            UpdateEventBinding(ctl);
        }

        /// <summary>
        /// Sets the value indicating whether the control should display help.
        /// </summary>
        /// <param name="ctl">The control to set the display help setting for.</param>
        /// <param name="value">True if the control should display help, false otherwise.</param>
        public virtual void SetShowHelp(Control ctl, bool value)
        {
            // Every assignment adds a key, even false, so ShouldSerializeShowHelp reports it as
            // set from then on.
            hashShowHelp[ctl] = value;
            UpdateEventBinding(ctl);
        }

        /// <summary>
        /// Gets a value indicating whether to persist the ShowHelp value.
        /// </summary>
        /// <param name="ctl">The control to check for persisted contents.</param>
        internal virtual bool ShouldSerializeShowHelp(Control ctl)
        {
            return hashShowHelp.ContainsKey(ctl);
        }

        /// <summary>
        /// Removes the ShowHelp value stored for the control.
        /// </summary>
        /// <param name="ctl">The control to reset the display help setting for.</param>
        public virtual void ResetShowHelp(Control ctl)
        {
            // Only the stored value is removed; the handlers stay attached until
            // UpdateEventBinding runs again for this control.
            hashShowHelp.Remove(ctl);
        }

        /// <summary>
        /// Attaches or detaches the help event handlers of the control
        /// according to its current ShowHelp value.
        /// </summary>
        /// <param name="ctl">The control to update.</param>
        private void UpdateEventBinding(Control ctl)
        {
            // The bound-controls table keeps each handler from being attached twice, since the Set
            // methods call this method again for every property.
            if (GetShowHelp(ctl))
            {
                if (!hashBoundControls.ContainsKey(ctl))
                {
                    ctl.HelpRequested += OnControlHelp;
                    ctl.QueryAccessibilityHelp += OnQueryAccessibilityHelp;
                    hashBoundControls[ctl] = ctl;
                }
            }
            else
            {
                if (hashBoundControls.ContainsKey(ctl))
                {
                    ctl.HelpRequested -= OnControlHelp;
                    ctl.QueryAccessibilityHelp -= OnQueryAccessibilityHelp;
                    hashBoundControls.Remove(ctl);
                }
            }
        }

        private static string GetHelpURL(string page, string section)
        {
            var LocalizedFile = Path.Combine(Application.StartupPath, "HelpPacks");

            // The help pack folder is chosen by the full UI culture name, such as "de-DE"; when
            // that folder is missing, the "en-US" pack is used, with no fallback to a neutral
            // culture like "de".
            var CultureFile = Path.Combine(LocalizedFile, Culture.UICulture.Name);
            if (Directory.Exists(CultureFile))
                LocalizedFile = CultureFile;
            else
                LocalizedFile = Path.Combine(LocalizedFile, defaultHelpLanguage);

            // Example: page "Setup.htm", section "proxy" under a de-DE pack gives
            // "<startup>\HelpPacks\de-DE\Setup.htm#proxy". The page file itself is not checked for
            // existence.
            LocalizedFile = Path.Combine(LocalizedFile, String.IsNullOrEmpty(page) ? defaultHelpPage : page);
            if (!String.IsNullOrEmpty(section))
                LocalizedFile += "#" + section;
            return LocalizedFile;
        }

        /// <summary>
        /// Displays help for the specified control.
        /// </summary>
        /// <param name="parent">The control whose help information should be displayed</param>
        /// <param name="page">The helppage</param>
        /// <param name="section">The helpsection</param>
        public static void ShowHelp(Control parent, string page, string section)
        {
            // Free editions are sent to their own start page only when no page is given or the
            // default page is named (case-insensitive); explicit pages are kept.
            if ((String.IsNullOrEmpty(page) || page.Equals(defaultHelpPage, StringComparison.OrdinalIgnoreCase)) && IxnoRel.Features.ProductInformation.IsFreeEdition)
                page = "Main - Free.htm";
            ShowUrl(GetHelpURL(page, section));
        }

        public static void ShowReleaseNotes(Control parent, string filePath = "")
        {
            if ((helpViewer == null) || (helpViewer.IsDisposed))
                helpViewer = new HelpViewer();
            helpViewer.ScaleFont(null);
            // A fixed size wider than the default used by ShowUrl.
            helpViewer.Size = new Size(1100, 600);
            // An empty path opens the release notes file in the application's startup folder.
            if (filePath == "")
                helpViewer.Navigate(Path.Combine(Application.StartupPath, "readme.htm"));
            else
                helpViewer.Navigate(filePath);
            helpViewer.Text = IxroRo.Properties.Resources.ReleaseNote;
            helpViewer.Show();
            helpViewer.Focus();
        }

        /// <summary>
        /// Displays the specified url in the help viewer.
        /// </summary>
        /// <param name="url">The url to display</param>
        /// <param name="w">The width of the viewer</param>
        /// <param name="h">The height of the viewer</param>
        /// <param name="title">The title of the viewer, or null to keep it</param>
        public static void ShowUrl(string url, int w = 800, int h = 600, string title = null)
        {
            if ((helpViewer == null) || (helpViewer.IsDisposed))
                helpViewer = new HelpViewer();
            // Font and size are reapplied on each call because the shared viewer may have been
            // resized by the previous caller.
            helpViewer.ScaleFont(null);
            helpViewer.Size = new Size(w, h);
            helpViewer.Navigate(url);
            helpViewer.Show();
            helpViewer.Focus();
            // The title is set after navigation; a null title keeps whatever text the viewer
            // already has.
            if (title != null)
                helpViewer.Text = title;
        }
    }
}
