/*
 * Base for pages that pick one value of a setting, where each subclass handles the chosen value in
 * its ChoiceClicked Razor handler.
 */
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.CustomModels
{
    public abstract class SingleSettingPageModel : BasePageModel
    {
        protected SingleSettingPageModel(PipeCommandFactory factory, SettingsContext db) : base(factory, db)
        {
        }

        public abstract IActionResult OnGetChoiceClicked(string choice);
    }
}
