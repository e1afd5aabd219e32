/*
 * Reports engine and task errors: each is appended to an error file when product information
 * exists, formatted, logged at warning or error level, and shown in a message box. One guard flag
 * keeps a single box pending or open, so errors arriving meanwhile are dropped. Before the owner
 * form has a handle the box shows at once; while the form is hidden or starting iconized the first
 * message waits for ShowSavedMessage; otherwise the box runs on the form's thread.
 */
using IxroRo.Helpers;
using IxroRo.Interfaces;
using IxroRo.MessageBox;
using MessageBox = IxroRo.MessageBox.MessageBox;
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.StateMachine.ErrorHandling;
using IxnoRel.TaskEngine;
using CtxLog;
using VelnoTia;
using Galretia.WinErrorsWrapper;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace Nextimage.Helpers
{
    public static class ErrorHandler
    {
        /// <summary>
        /// Readable only inside this class; while it is null or has no handle, boxes are shown with
        /// no owner.
        /// </summary>
        public static NextimageForm OwnerForm { private get; set; } = null;
        /// <summary>
        /// When set, messages go through the form even if it is hidden, and the process exits once
        /// the box closes.
        /// </summary>
        internal static bool ExitApplication { get; set; } = false;

        public static void Handle(GalretiaErrorException exception)
        {
            Handle(exception.GalretiaResult, exception.Message);
        }

        public static void Handle(TaskError error)
        {
            Handle(error.Result, error.Message);
        }

        public static void Handle(GalretiaResult result, string message)
        {
            if (VelnoTiaModule.Nextimage.ProductExists)
            {
                // The record goes to ErrorLog.txt in a brand-named folder under the common
                // application data folder.
                var commonAppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                commonAppData = Path.Combine(commonAppData, VelnoTiaModule.Nextimage.Brand);
                commonAppData = Path.Combine(commonAppData, "ErrorLog.txt");

                CGalretiaWinErrorsWrapper.LogErrorRecord((int)result.Code,
                    VelnoTiaModule.Nextimage.Product,
                    VelnoTiaModule.Nextimage.Version,
                    "Build " + VelnoTiaModule.Nextimage.InstallBuild,
                    message,
                    commonAppData);
            }

            var text = IxnoRelErrorsHandling.Format(result, message, true);

            Log.Level level;
            MessageBoxIcon icon;
            // Logic-category results count as warnings with the exclamation icon; any other
            // category is an error with the hand icon.
            if (result.Category == GalretiaErrorCategory.Logic)
            {
                level = Log.Level.Warning;
                icon = MessageBoxIcon.Exclamation;
            }
            else
            {
                level = Log.Level.Error;
                icon = MessageBoxIcon.Hand;
            }

            Log.WriteLine(level, $"HandleCtxError: {text}");

            ShowMessageBox(new MessageOptions() { Level = level, Message = text, Buttons = MessageBoxButtons.OK, Icon = icon });
        }

        public static void HandleCriticalError(string text)
        {
            Log.WriteLine(Log.Level.Error, $"HandleCtxErrorStop: {text}");

            ShowMessageBox(new MessageOptions() { Level = Log.Level.Error, Message = text, Buttons = MessageBoxButtons.OK, Icon = MessageBoxIcon.Hand });
        }

        private struct MessageOptions
        {
            public Log.Level Level { get; set; }
            public string Message { get; set; }
            public MessageBoxButtons Buttons { get; set; }
            public MessageBoxIcon Icon { get; set; }
        }

        private static bool alreadyShowingAnError = false;
        private static MessageOptions? savedMessage = null;

        private static void ShowMessageBox(MessageOptions message)
        {
            if (alreadyShowingAnError)
            {
                return;
            }

            alreadyShowingAnError = true;

            // Without a handle Invoke cannot be used, so the box is shown modally on the calling
            // thread and the guard is cleared when it returns.
            if (!(OwnerForm?.IsHandleCreated ?? false))
            {
                ShowMessageBoxHelper(null, message);
                alreadyShowingAnError = false;
            }
            else if (OwnerForm.Visible && !OwnerForm.StartIconized || ExitApplication)
            {
                // The guard is cleared inside the UI callback, after the box closes.
                ShowMessageBoxAsync(message);
            }
            else if (!savedMessage.HasValue)
            {
                // Only the first deferred message is kept; the guard stays set, so later errors
                // are dropped until ShowSavedMessage shows this one.
                savedMessage = message;
            }
        }

        public static void ShowSavedMessage()
        {
            // Until the form has a handle, the saved message stays pending.
            if (savedMessage.HasValue && (OwnerForm?.IsHandleCreated ?? false))
            {
                ShowMessageBoxAsync(savedMessage.Value);
                savedMessage = null;
            }
        }

        private static void ShowMessageBoxAsync(MessageOptions message)
        {
            // Task.Run returns to the caller at once; Invoke then blocks a pool thread until the
            // box on the form's thread is closed.
            Task.Run(() => OwnerForm.Invoke(new System.Action(() =>
            {
                IStatusController statusController = OwnerForm?.Remote?.StatusController;

                var statusMessage = new StatusMessage(StatusTypeConverter.AsStatusType(message.Level), message.Message);

                // The status controller holds the message only while the box is open.
                statusController?.EnterStatus(statusMessage);

                ShowMessageBoxHelper(OwnerForm, message);

                statusController?.LeaveStatus(statusMessage);

                alreadyShowingAnError = false;

                if (ExitApplication)
                {
                    System.Environment.Exit(0);
                }
            })));
        }

        private static void ShowMessageBoxHelper(IWin32Window owner, MessageOptions message)
        {
            var productName = VelnoTiaModule.Nextimage.Product;

            MessageBox.ShowDialog(owner, message.Message, productName, message.Buttons, message.Icon);
        }
    }
}
