using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Configuration;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
    /// <summary>
    /// This class is just here so that publish shows the product in release notes.  Without a page model subclass, it won't.
    /// </summary>
    public class DummyModel : SingleSettingPageModel
    {
        public void OnGet()
        {
        }

        public override IActionResult OnGetChoiceClicked(string choice)
        {
            // This page offers no choices of its own, so every choice request answers 404 rather
            // than reaching a setting.
            return NotFound();
        }

        /// <summary>
        /// The base class requires both services, so this constructor passes them through
        /// unchanged.
        /// </summary>
        public DummyModel(PipeCommandFactory factory, SettingsContext db) : base(factory, db)
        {
        }
    }
}
