/*
 * Form filled by a WebBrowser; Navigate loads the given address in it.
 */
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Window that shows a help or release-notes page.
    /// </summary>
    public class HelpViewer : Form
    {
        private readonly WebBrowser browser = new WebBrowser();

        public HelpViewer()
        {
            browser.Dock = DockStyle.Fill;
            // Script errors on the page are not shown to the user as dialogs.
            browser.ScriptErrorsSuppressed = true;
            Controls.Add(browser);
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        public void Navigate(string url)
        {
            browser.Navigate(url);
        }
    }
}
