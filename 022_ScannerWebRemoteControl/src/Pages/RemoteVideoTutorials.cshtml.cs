/*
 * Backs the video tutorials page, whose only handler redirects back to the remote page.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace ScannerWebRemoteControl.Pages
{
    public class RemoteVideoTutorialsModel : PageModel
    {
        public void OnGet()
        {
        }

        public static string BackClickedRoute
        {
            get
            {
                return "BackClicked";
            }
        }
        public IActionResult OnGetBackClicked()
        {
            return RedirectToPage("/" + RemoteModel.Controller);
        }

        /// <summary>
        /// Page name that RemoteHelpModel uses to build its redirect.
        /// </summary>
        public static string Controller = "RemoteVideoTutorials";
    }
}
