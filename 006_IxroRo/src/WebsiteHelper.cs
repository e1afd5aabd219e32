using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Opens the application's help and local pages in the help viewer.
    /// </summary>
    public static class WebsiteHelper
    {
        /// <summary>
        /// Shows the main help page, the free edition's own page in the free edition.
        /// </summary>
        public static Task OpenHelp(Control parent)
        {
            GalretiaHelpProvider.ShowHelp(parent, null, null);
            return Task.CompletedTask;
        }

        public static void OpenLocal(string path)
        {
            GalretiaHelpProvider.ShowUrl(path);
        }
    }
}
