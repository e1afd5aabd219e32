/*
 * Lets the user switch soft handling on or off. OnGet builds a two-item choice list routed to the
 * soft handling controller. A click stores the choice in the current settings row and sends those
 * settings through a SetSoftHandling pipe command. It then reloads this page if the command fails,
 * or otherwise acts as if Back had been pressed.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Pages.Partial;
using ScannerWebRemoteControl.Utilities;
using ScannerWebRemoteControl.Properties;
using ScannerWebRemoteControl.ExtensionMethods;

namespace ScannerWebRemoteControl.Pages
{
    public class SoftHandlingModel : SingleSettingPageModel
    {
        public _ChoiceListModel Choices { get; set; }

        /// <summary>
        /// Back is the only action this page adds to the bar.
        /// </summary>
        public SoftHandlingModel(PipeCommandFactory factory, SettingsContext db) : base(factory, db)
        {
            ShownActions.Add(ActionType.Back);
        }
        private void CreateModel()
        {
            // The on text comes first and the off text second. The click handler compares the
            // returned text, not its position.
            Choices = new _ChoiceListModel()
            { 
                 Receiver = { Controller = SettingType.SoftHandling.GetController(),
                 },
                 Items = new List<string>
                 {
                     Resource.SoftHandlingOnText,
                     Resource.SoftHandlingOffText
                 }
            };
        }      
        public void OnGet()
        {
            CreateModel ();
        }

        public override IActionResult OnGetChoiceClicked(string choice)
        {
            // Any text other than the on text, including an unknown choice, stores false.
            Db.CurrentSettings().SoftHandling = choice == Resource.SoftHandlingOnText;
            Db.SaveChanges();
            var command = factory.CreateCommand(CommandType.SetSoftHandling, "", Db.CurrentSettings());
            command.DoExecute();
            // Saved again after the command runs, so anything the command changed on the tracked
            // settings object is stored as well.
            Db.SaveChanges();
            // Any status other than Ok reloads this page. The choice saved above is not rolled
            // back.
            if(command.CommandStatus != PipeCommandStatusType.Ok)
            {
                return RedirectToPage(PageNames.SoftHandling);
            }
            return OnGetActionClicked(ActionType.Back);
        }
    }
}
