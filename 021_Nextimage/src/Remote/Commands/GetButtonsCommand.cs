/*
 * Answers a remote query for the buttons currently offered to the user, returning their captions
 * as one comma-separated string in Result. Three sources are tried in order: the shown message
 * box, a pending warning status, then the topmost open form if it is a media insert dialog. Each
 * helper sets CommandStatus to Ok only when it produced an answer, and Execute uses that status to
 * decide whether to try the next source. Execute always finishes with Ok, so a caller sees success
 * even when no source matched.
 */
using System.Windows.Forms;
using IxroRo;
using static IxroRo.AppMode;
using IxroRo.Interfaces;

namespace Nextimage.Remote.Commands
{
    using IxroRo.MessageBox;
    using Dialogs;

    /// <summary>
    /// Get the buttons of the currently showing Message Box.
    /// </summary>
    public class GetButtonsCommand : RemoteCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetButtonsCommand"/> class.
        /// </summary>
        public GetButtonsCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Starting from ActionFailed lets the checks below tell whether the message box lookup
            // found anything.
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.ActionFailed;
            GetButtonsFromMessageBox();
            if (CommandStatus != INextimage.Pipes.PipeCommandStatusType.Ok)
            {

                // GetWarningButton sets CommandStatus to Ok when a warning is pending, so the dialog
                // lookup is then skipped.
                GetWarningButton();
            }

            if (CommandStatus != INextimage.Pipes.PipeCommandStatusType.Ok)
            {
                GetButtonsFromDialog();
            }

            // This replaces whatever status the helpers left, so a query with no buttons found
            // still reports Ok.
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }


        private void GetWarningButton()
        {
            // A pending warning is reported as a single button, the clear-warning caption.
            if (AppMode.StatusController.GetStatus().Status == StatusType.Warning)
            {
                Result = Properties.Resources.ClearWarningButtonText;
                CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
            }
        }

        internal void GetButtonsFromDialog()
        {
            // A single open form is taken to mean that no dialog is shown.
            if (Application.OpenForms.Count == 1)
            {
                return;
            }

            // The last entry in OpenForms is treated as the frontmost form.
            Form form = Application.OpenForms[Application.OpenForms.Count - 1];
            if (form.GetType() == typeof(DropDownListForm))
            {
                return;
            }
            
            // Only a MediaInsertDialog is read; any other topmost form leaves Result and
            // CommandStatus unchanged.
            if (form.GetType() != typeof(MediaInsertDialog))
            {
                return;
            }

            string button1 = "";
            string button2 = "";
            string button3 = "";
            // Buttons are matched by their Tag text, not their position, so captions come out in
            // button1, button2, button3 order whatever the control order is. A later button with
            // the same tag overwrites an earlier one.
            var buttons = form.GetAllChildControlsOfType<Button>();
            foreach (Button b in buttons)
            {
                if (b.Tag != null)
                {
                    string tag = b.Tag.ToString();

                    if (string.CompareOrdinal(tag, "button1") == 0)
                    {
                        button1 = b.Text;
                    }

                    if (string.CompareOrdinal(tag, "button2") == 0)
                    {
                        button2 = b.Text;
                    }

                    if (string.CompareOrdinal(tag, "button3") == 0)
                    {
                        button3 = b.Text;
                    }
                }
            }
           
            if (!string.IsNullOrEmpty(button1))
            {
                Result = button1;
            }

            if (!string.IsNullOrEmpty(button2))
            {
                // Empty captions leave no gap: with button1 empty, button2 "OK" and button3
                // "Cancel", Result becomes "OK,Cancel".
                Result += string.IsNullOrEmpty(Result) ? button2 : "," + button2;
            }

            if (!string.IsNullOrEmpty(button3))
            {
                Result += string.IsNullOrEmpty(Result) ? button3 : "," + button3;
            }

            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        
        }
        internal void GetButtonsFromMessageBox()
        {
            if (IxroRo.MessageBox.MessageBox.ShownMessageBox == null)
            {
                return;
            }

            var mb = IxroRo.MessageBox.MessageBox.ShownMessageBox;

            // The message box's button captions, joined with commas as the other sources are.
            Result = string.Join(",", mb.GetButtonsInfo());
           
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        
        }
    }
}
