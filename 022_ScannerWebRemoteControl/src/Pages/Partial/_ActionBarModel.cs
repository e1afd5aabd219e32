/*
 * Backs the action bar partial: pages fill ShownActions, DisabledActions and ActiveActions, and
 * the fixed left and right groups decide where shown actions sit and how wide the right bar is.
 * When the model comes from dependency injection, OnGet queries the remote for its current status
 * message over a pipe command. It splits the reply into Type, Title and Text and logs the
 * command's outcome. The message box icon links are rebuilt from ImagePath on each read.
 */
using Microsoft.AspNetCore.Mvc.RazorPages;
using ScannerWebRemoteControl.Utilities;
using System;
using System.Collections.Generic;
using ScannerWebRemoteControl.Database;
using INextimage.Pipes;
using INextimage.Pipes.Extensions;
using ScannerWebRemoteControl.Properties;

namespace ScannerWebRemoteControl.Pages.Partial
{
    public class _ActionBarModel : PageModel
    {
        public string Controller { get; set; } = "";

        public List<ActionType> ShownActions { get; set; } = new List<ActionType>();
        public List<ActionType> DisabledActions { get; set; } = new List<ActionType>();
        public List<ActionType> ActiveActions { get; set; } = new List<ActionType>();
        public List<ActionType> RightActions { get; set; } = new List<ActionType>() { ActionType.Reject, ActionType.Accept, ActionType.Scan, ActionType.Stop, ActionType.Print};
        public List<ActionType> LeftActions { get; set; } = new List<ActionType>() { ActionType.Back, ActionType.Back2, ActionType.Next, ActionType.PrintPreview, ActionType.Refresh};
        /// <summary>
        /// True when at least one shown action belongs to the left group. For example, ShownActions
        /// {Back, Scan} gives true, because Back is a left action, while {Scan, Print} gives false.
        /// </summary>
        public bool ShowLeftBar
        {
            get
            {
                foreach (ActionType type in LeftActions)
                {
                    if (ShownActions.Contains(type))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Bootstrap column class for the right group: half of the row beside a visible left bar,
        /// otherwise all twelve columns.
        /// </summary>
        public string RightBarWidth
        {
            get
            {
                if (ShowLeftBar)
                    return "col-xs-6";
                else return "col-xs-12";
            }
        }
        public string Type { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Links are computed on every read, not stored.
        /// </summary>
        public string ErrorPath => ImagePath.IconLink("MessageBox_Error.svg");
        public string WarningPath => ImagePath.IconLink("MessageBox_Exclamation.svg");
        public string InfoPath => ImagePath.IconLink("MessageBox_Information.svg");
        public string QuestionPath => ImagePath.IconLink("MessageBox_Question.svg");

        /// <summary>
        /// Expects "type:title:text". The loop starts after the title, and colons inside the text
        /// are kept: "Error:Jam:Open:cover" gives Text
        /// "Open:cover". A value with no colon throws on reading the title.
        /// </summary>
        private void InterpretRawStatusMessage(string value)
        {
            string[] parts = value.Split(':');
            int index = 0;
            Type = parts[index];
            index++;
            Title = parts[index];
            index++;
            while (index < parts.Length)
            {
                // Text starts as null, and appending to null yields just the piece. A colon is put
                // back only between pieces, never after the last. "Info:Ready" leaves Text null.
                Text += parts[index];
                index++;
                if (index < parts.Length)
                    Text += ":";
            } 
        }

        private PipeCommandFactory Factory { get; set; }
        /// <summary>
        /// The pages build this model with new and no factory, only to render the bar; built by
        /// dependency injection it gets the remote's command factory for OnGet.
        /// </summary>
        public _ActionBarModel(PipeCommandFactory factory = null)
        {
            Factory = factory;
        }
        public void OnGet()
        {
            var command = Factory.CreateCommand(CommandType.GetStatusMessage, "", null);
            command.DoExecute();
            // Only a successful reply is parsed. On failure Type, Title and Text keep their prior
            // values, but the command is logged either way at the level it reports.
            if (command.IsOk)
                InterpretRawStatusMessage(command.Result);
            CtxLog.Log.WriteLine(command.Level(), command.Log());
        }
    }
}
