/*
 * Base for pages that list several settings. Handlers receive a position in the subclass's
 * ShownSettings and either open that setting's page or pin it.
 */
using System.Collections.Generic;
using INextimage;
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.CustomModels
{
    public abstract class MultiSettingPageModel : BasePageModel
    {
        protected abstract IList<SettingType> ShownSettings {get;}

        protected MultiSettingPageModel(PipeCommandFactory factory, SettingsContext db) : base(factory, db)
        {
        }

        public virtual IActionResult OnGetSettingClicked(int setting)
        {
            return RedirectToSetting(ShownSettings[setting]);
        }

        /// <summary>
        /// AddPinning returns false when its group already holds four pins, but that result is
        /// ignored here; the page saves and goes back either way.
        /// </summary>
        public virtual IActionResult OnGetPinClicked(int setting)
        {
            var settings = Db.CurrentSettings();
            settings.AddPinning(ShownSettings[setting]);
            Db.SaveChanges();
            return OnBackClicked();
        }
    }
}
