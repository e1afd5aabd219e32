/*
 * Base for Razor page models that drive the scanner's menus. It holds the injected pipe command
 * factory and settings context, three action lists for subclasses and views to fill, and shared
 * navigation. A Back action cancels the scanner menu, saves the settings and redirects to the
 * CopyApp page.
 */
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Utilities;
using System.Collections.Generic;

namespace ScannerWebRemoteControl.CustomModels
{
    public class BasePageModel : PageModel
    {
        public List<ActionType> ShownActions { get; set; } = new List<ActionType>();

        public List<ActionType> DisabledActions { get; set; } = new List<ActionType>();

        public List<ActionType> ActiveActions { get; set; } = new List<ActionType>();

        internal SettingsContext Db { get; set; }

        internal readonly PipeCommandFactory factory;

        protected BasePageModel(PipeCommandFactory factory, SettingsContext db)
        {
            this.factory = factory;
            Db = db;
        }

        /// <summary>
        /// This is the named Razor handler reached with handler=ActionClicked. Only Back and Back2
        /// are handled here, and any other action yields null, so subclasses override it to add
        /// their own actions.
        /// </summary>
        public virtual IActionResult OnGetActionClicked(ActionType actionType)
        {
            switch (actionType)
            {
                case ActionType.Back:
                case ActionType.Back2:
                    return OnBackClicked();
            }

            return null;
        }

        public IActionResult RedirectToSetting(SettingType settingType)
        {
            // The status command's result is discarded; the command only runs before the redirect.
            var statusCommand = factory.CreateCommand(CommandType.GetScanValueByMenuId, "");
            statusCommand.DoExecute();
            return RedirectToPage(settingType.GetController());
        }

        public virtual IActionResult OnBackClicked()
        {
            var settings = Db.CurrentSettings();
            factory.CreateAndExecuteCommand(CommandType.CancelMenu, "", settings);
            Db.SaveChanges();
            return RedirectToSetting(SettingType.CopyApp);
        }
    }
}
