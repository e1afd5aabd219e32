using System.Collections.Generic;
using System.Linq;
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Pages.Partial;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.CustomModels
{
    /// <summary>
    /// A page for one setting, as SoftHandling is: a choice list that the program's list command
    /// answers (or the setting's Fill, for a setting without one), with only Back shown. The choice
    /// is stored in the settings row and sent to the program with the command it has for the setting.
    /// </summary>
    public abstract class SettingChoicePageModel : SingleSettingPageModel
    {
        public string Title { get; set; }

        public _ChoiceListModel Choices { get; set; }

        protected abstract SettingType Setting { get; }

        protected SettingChoicePageModel(PipeCommandFactory factory, SettingsContext db) : base(factory, db)
        {
            ShownActions.Add(ActionType.Back);
        }

        /// <summary>
        /// The program's command that answers the setting's choices as a JSON list, or Unknown.
        /// </summary>
        protected virtual CommandType ListCommand => CommandType.Unknown;

        /// <summary>
        /// The list the program answers; without one, the value the setting's tile shows (settings
        /// with two values override this with both).
        /// </summary>
        protected virtual List<string> GetChoices(SettingOptions options)
        {
            var list = ListCommand == CommandType.Unknown ? null : factory.CreateAndExecuteCommand(ListCommand);
            return list != null && list.IsOk ? SerializeHelper.Deserialize<List<string>>(list.Result) : options.Text.Take(1).ToList();
        }

        /// <summary>
        /// Stores the choice in the settings and returns the command that sends it, or null.
        /// </summary>
        protected abstract PipeCommand Store(Settings settings, string choice);

        public void OnGet()
        {
            var options = new SettingOptions();
            options.Fill(factory, Db.CurrentSettings(), Setting);
            Title = options.Title;
            Choices = new _ChoiceListModel
            {
                Receiver = { Controller = Setting.GetController() },
                Items = GetChoices(options)
            };
        }

        public override IActionResult OnGetChoiceClicked(string choice)
        {
            var command = Store(Db.CurrentSettings(), choice);
            Db.SaveChanges();
            // As on SoftHandling: a refused choice stays stored and reloads the page; otherwise
            // the page acts as if Back was pressed.
            if (command != null && command.DoExecute() != PipeCommandStatusType.Ok)
            {
                return RedirectToPage(Setting.GetController());
            }
            return OnGetActionClicked(ActionType.Back);
        }
    }
}
