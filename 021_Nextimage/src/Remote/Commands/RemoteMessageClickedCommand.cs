/*
 * Clicks a button of whatever message is showing, on a remote request. Data is deserialized into a
 * zero-based button index, which is applied to the shown message box, else the topmost form that
 * is not the main form, else a warning status. The warning case dismisses it whatever the index.
 * Real buttons return their caption as Result; when nothing applies the status is WrongState.
 */
using IxroRo;
using IxroRo.Helpers;
using IxroRo.Interfaces;
using IxroRo.MessageBox;
using INextimage.Pipes;
using System.Windows.Threading;
using WinFormsApp = System.Windows.Forms.Application;
using WinFormsButton = System.Windows.Forms.Button;
using WinFormsForm = System.Windows.Forms.Form;

namespace Nextimage.Remote.Commands
{
    public class RemoteMessageClickedCommand : RemoteCommand
    {
        /// <summary>
        /// Holds -1 until Execute has deserialized the requested index.
        /// </summary>
        private int buttonIndex = -1;

        public RemoteMessageClickedCommand(CommandType type)
            : base(type)
        {
        }

        public NextimageForm MainForm { get; set; }

        public override void Execute()
        {
            buttonIndex = SerializeHelper.Deserialize<int>(Data);
            CommandStatus = HandleClick() ? PipeCommandStatusType.Ok : PipeCommandStatusType.WrongState;
        }

        private bool HandleClick()
        {
            if (ClickButtonOnMessageBox())
            {
                return true;
            }
            if (ClickButtonDialog())
            {
                return true;
            }
            if (ClickVirtualButton())
            {
                return true;
            }
            return false;
        }

        private bool ClickVirtualButton()
        {
            StatusMessage status = AppMode.StatusController.GetStatus();
            if (status == null || status.Status != StatusType.Warning)
            {
                return false;
            }
            // Dismissing the warning counts as the click; the index is not used here.
            AppMode.StatusController.LeaveStatus(status);
            return true;
        }

        private bool ClickButtonDialog()
        {
            // The most recently opened form is used; when that is the main form, there is no
            // dialog to click.
            var lastForm = WinFormsApp.OpenForms[WinFormsApp.OpenForms.Count - 1];
            if (lastForm == MainForm)
            {
                return false;
            }
            // The index selects among all Button controls the helper returns, in the helper's
            // order.
            var button = lastForm.GetAllChildControlsOfType<WinFormsButton>()[buttonIndex];
            Result = button.Text;
            button.PerformClick();
            return true;
        }

        private bool ClickButtonOnMessageBox()
        {
            if (MessageBox.ShownMessageBox == null)
                return false;

            var button = MessageBox.ShownMessageBox.GetLogicalChildCollection<WinFormsButton>()[buttonIndex];
            Result = button.Text;
            button.PerformClick();
            return true;
        }
    }
}
