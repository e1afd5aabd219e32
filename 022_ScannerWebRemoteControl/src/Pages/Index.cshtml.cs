/*
 * Redirects requests for the site root to the page named by RemoteModel.Controller.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace ScannerWebRemoteControl.Pages {
    public class IndexModel : PageModel {
        public IActionResult OnGet()
        {
            return RedirectToPage("/" + RemoteModel.Controller);
        }
    }
}
