/*
 * Backs the help page, which holds no state. Its two handlers only redirect, to the video
 * tutorials or back to the remote page.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace ScannerWebRemoteControl.Pages
{
    public class RemoteHelpModel : PageModel
    {
        public void OnGet()
        {
        }

        public static string VideoTutorialsClickedRoute
        {
            get
            {
                return "VideoTutorialsClicked";
            }
        }
        public IActionResult OnGetVideoTutorialsClicked()
        {
            return RedirectToPage("/" + RemoteVideoTutorialsModel.Controller);
        }

        public static string BackClickedRoute
        {
            get
            {
                return "BackClicked";
            }
        }
        /// <summary>
        /// Uses RemoteModel.Controller so the path stays in step with the remote page's name.
        /// </summary>
        public IActionResult OnGetBackClicked()
        {
            return RedirectToPage("/" + RemoteModel.Controller);
        }

        public static string Controller = "RemoteHelp";
    }
}
