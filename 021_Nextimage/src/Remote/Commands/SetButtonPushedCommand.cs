/*
 * Handles a remote request to press a button, where Data holds a 1-based button number. It
 * switches the main form to copy mode. It then tries the shown message box, then the topmost open
 * form other than the main form, and finally a pending warning status, stopping at the first one
 * that sets CommandStatus to Ok. For the two button cases, the pressed button's caption is
 * returned in Result.
 */
namespace Nextimage.Remote.Commands
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using IxroRo;
    using IxroRo.Helpers;
    using IxroRo.MessageBox;
    using static IxnoRel.Settings.TaskTab;

    /// <summary>
    /// Press a button on the shown MessageBox.
    /// </summary>
    public class SetButtonPushedCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets the main form.
        /// </summary>
        public NextimageForm MainForm { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetButtonPushedCommand"/> class.
        /// </summary>
        public SetButtonPushedCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            MainForm.SetMode(Visible.Copy);
            // If no source handles the press, the command stays at ActionFailed.
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.ActionFailed;
            ClickButtonOnMessageBox();
            if (CommandStatus != INextimage.Pipes.PipeCommandStatusType.Ok)
            {
                ClickButtonDialog();  
            }

            if (CommandStatus != INextimage.Pipes.PipeCommandStatusType.Ok)
            {
                ClickVirtualButton();
            }
        }

        internal void ClickVirtualButton()
        {
            var status = IxroRo.AppMode.StatusController.GetStatus();
            // Leaving the warning status stands for pressing its clear button; Data is not used
            // here, and Result is not set.
            if (status == null || status.Status != IxroRo.Interfaces.StatusType.Warning)
            {
                return;
            }

            IxroRo.AppMode.StatusController.LeaveStatus(status);
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }

        private void ClickButtonDialog()
        {
            // The last entry in OpenForms is taken as the topmost form; if that is the main form,
            // no dialog is open.
            Form form = System.Windows.Forms.Application.OpenForms[System.Windows.Forms.Application.OpenForms.Count - 1];
            if (form == MainForm)
            {
                return;
            }

            var buttons = form.GetAllChildControlsOfType<Button>();

            int buttonIndex;
            // Data "1" picks the first button in the order GetAllChildControlsOfType returns them.
            int.TryParse(Data, out buttonIndex);
            Button button = buttons[buttonIndex - 1];

            Result = button.Text;
            // The caption is read before the click, and PerformClick raises the button's Click
            // event as a user click would.
            button.PerformClick();
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }

        internal void ClickButtonOnMessageBox()
        {
            if (IxroRo.MessageBox.MessageBox.ShownMessageBox == null)
            {
                return;
            }

            var mb = IxroRo.MessageBox.MessageBox.ShownMessageBox;

            IList<Button> buttons = mb.GetLogicalChildCollection<Button>();
            int buttonIndex;
            int.TryParse(Data, out buttonIndex);
            // The same 1-based index is used here: Data "2" selects the second button, counted
            // from the left.
            Button button = buttons[buttonIndex - 1];

            Result = button.Text;
            button.PerformClick();
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
