/*
 * Drives the scanner's remote control page. OnGet reads the scanner status through the injected
 * PipeCommandFactory and the per-user SessionData, then decides which dialog to show. Each button
 * is a GET page handler whose name a static ...Route property publishes. Most handlers forward one
 * remote command through the factory or edit session state, then redirect back here, so a fresh
 * OnGet rebuilds the display. Dialogs take two requests: one handler stores an internal message
 * and a MessageType in the session, and a later click handler clears them and acts on the message
 * type sent back with the click.
 */
using System.Collections.Generic;
using System.IO;
using INextimage.Pipes;
using INextimage.Status;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.AspNetCore.Routing;
using ScannerWebRemoteControl.Properties;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
    public class RemoteModel : PageModel
    {
        #region Fields
        /// <summary>
        /// Injected through the constructor and shared by every handler. All status reads and
        /// scanner commands in this page go through it.
        /// </summary>
        private readonly PipeCommandFactory Factory;
        #endregion
        #region Constructors
        public RemoteModel(PipeCommandFactory factory)
        {
            Factory = factory;
        }
        #endregion
        #region Properties
        // The session data.
        public SessionData Session { get; set; }
        // The state of the remote scanner application.
        public RemoteStatus Status { get; set; }
        #endregion
        /// <summary>
        /// Status must be loaded before UpdateMessage reads it, and the session before
        /// UpdateMessage writes to it, so these three steps must stay in this order.
        /// </summary>
        public void OnGet()
        {
            // Load the remote scanner status.
            Status = RemoteStatusHelper.Receive(Factory);
            // Load the session data.
            Session = SessionData.Load(HttpContext.Session);
            // Update the message.
            UpdateMessage();
        }
        /// <summary>
        /// A message raised by the scanner itself takes priority: it wipes any internal dialog and
        /// marks the type External. Otherwise, set mode together with the Scan task raises the
        /// multipage warning again on every page load until one of those conditions changes. With
        /// neither, the session is left as loaded and is not saved, so an internal dialog opened by
        /// an earlier click stays shown.
        /// </summary>
        private void UpdateMessage()
        {
            // Check whether an external message exists.
            if (Status.Message.HasMessage)
            {
                // Reset an internal message.
                Session.InternalMessage = new MessageStatus { HasMessage = false };
                // Reset the current message type.
                Session.CurrentMessageType = SessionData.MessageType.External;
                // Update the session data.
                Session.Save(HttpContext.Session);
            }
            else if (Status.Control.SetMode && (Status.Control.Task == ControlStatus.TaskType.Scan))
            {
                // Signal an unsupported multipage message.
                Session.CurrentMessageType = SessionData.MessageType.UnsupportedMultipage;
                //
                // Update the internal message.
                //
                Session.InternalMessage = new MessageStatus
                {
                    HasMessage = true,
                    Title = Resource.Remote_UnsupportedMultipageTitle,
                    TextSections = new List<string> { Resource.Remote_UnsupportedMultipageText },
                    Icon = MessageStatus.IconType.Warning,
                    Buttons = MessageStatus.ButtonsType.YesNoCancel,
                    CustomButtons = new List<string> { Resource.Remote_UnsupportedMultipageButtonText }
                };
                // Update the session data.
                Session.Save(HttpContext.Session);
            }
        }

        /// <summary>
        /// Each returned name must equal its handler method's name minus the OnGet prefix. Razor
        /// Pages binds a handler value such as MessageButtonClicked to OnGetMessageButtonClicked,
        /// and the same rule holds for every ...Route property below.
        /// </summary>
        public static string MessageButtonClickedRoute
        {
            get
            {
                return "MessageButtonClicked";
            }
        }
        /// <summary>
        /// Closes whatever dialog is open. The message type and internal message are reset and
        /// saved, and no scanner command is sent, whichever standard button was pressed.
        /// </summary>
        public IActionResult OnGetMessageButtonClicked(MessageStatus.ResultType result, SessionData.MessageType messageType)
        {
            // Load the session data.
            Session = SessionData.Load(HttpContext.Session);
            // Reset the message state.
            Session.CurrentMessageType = SessionData.MessageType.None;
            // Remove an internal messages.
            Session.InternalMessage = new MessageStatus { HasMessage = false };
            // Update the session data.
            Session.Save(HttpContext.Session);
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string MessageCustomButtonClickedRoute
        {
            get
            {
                return "MessageCustomButtonClicked";
            }
        }
        /// <summary>
        /// index is the position of the clicked custom button in the dialog's CustomButtons list.
        /// The session is reset before dispatching, and the switch uses the messageType sent with
        /// the click, not the one stored in the session.
        /// </summary>
        public IActionResult OnGetMessageCustomButtonClicked(int index, SessionData.MessageType messageType)
        {
            // Load the session data.
            Session = SessionData.Load(HttpContext.Session);
            // Reset the message state.
            Session.CurrentMessageType = SessionData.MessageType.None;
            // Remove an internal messages.
            Session.InternalMessage = new MessageStatus { HasMessage = false };
            // Update the session data.
            Session.Save(HttpContext.Session);
            // Process the message type.
            switch (messageType)
            {
                case SessionData.MessageType.Rescan:
                    HandleRescanMessageButtonClicked(index);
                    break;
                case SessionData.MessageType.DeleteRescan:
                    HandleDeleteRescanMessageButtonClicked(index);
                    break;
                case SessionData.MessageType.UnsupportedMultipage:
                    HandleUnsupportedMultipageButtonClicked();
                    break;
                case SessionData.MessageType.DeleteSet:
                    HandleDeleteSetMessageButtonClicked(index);
                    break;
                default:
                    // External messages, and any type without its own case, pass the raw button
                    // index on to the scanner application.
                    Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteMessageClicked, index);
                    break;
            }
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        /// <summary>
        /// Rescan dialogs list {Rescan, Cancel}, while delete-and-rescan dialogs list {Delete,
        /// Rescan, Cancel}, so shifting by one reuses the same dispatch. Rescan at 0 becomes 1 and
        /// sends RemoteRescan; Cancel at 1 becomes 2 and sends nothing. checked makes int.MaxValue
        /// throw OverflowException instead of wrapping.
        /// </summary>
        private void HandleRescanMessageButtonClicked(int index)
        {
            HandleDeleteRescanMessageButtonClicked(checked(index + 1));
        }
        /// <summary>
        /// Status is not loaded on this request, so it is read again here. Index 0 sends
        /// RemoteDelete and 1 sends RemoteRescan for the selected thumbnail; any other index, such
        /// as Cancel at 2, does nothing.
        /// </summary>
        private void HandleDeleteRescanMessageButtonClicked(int index)
        {
            // Load the remote scanner status.
            Status = RemoteStatusHelper.Receive(Factory);
            // Fetch the filename.
            int selectedImageIndex = Session.GetIndex(Status.Thumbnails.Items.Count);
            // The thumbnail is picked with the same GetIndex call OnGetImageMainClicked used to
            // build the dialog, so both requests target the same image as long as the thumbnail
            // count and session index have not changed in between. The full FilePath, not the
            // display Filename, goes to the scanner.
            string filename = Status.Thumbnails.Items[selectedImageIndex].FilePath;
            // Process the button index.
            switch (index)
            {
                case 0:
                    Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteDelete, filename);
                    break;
                case 1:
                    Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteRescan, filename);
                    break;
            }
        }
        /// <summary>
        /// Only the first custom button, Delete in the dialog built by OnGetModeDeleteSetClicked,
        /// sends RemoteDeleteSet. Keep at index 1 does nothing.
        /// </summary>
        private void HandleDeleteSetMessageButtonClicked(int index)
        {
            if (index == 0)
            {
                Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteDeleteSet, "");
            }
        }
        /// <summary>
        /// Any custom button of the multipage warning turns set mode off through the same command
        /// OnGetModeSetClicked uses. Once the status reports set mode off, UpdateMessage no longer
        /// raises the warning.
        /// </summary>
        private void HandleUnsupportedMultipageButtonClicked()
        {
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteSetSetMode, false);
        }

        public static string SettingPresetClickedRoute
        {
            get
            {
                return "SettingPresetClicked";
            }
        }
        /// <summary>
        /// Toggles the settings drop-down: Preset becomes None, and None or any other drop-down
        /// state becomes Preset. No scanner command is sent.
        /// </summary>
        public IActionResult OnGetSettingPresetClicked()
        {
            // Load the session data.
            SessionData session = SessionData.Load(HttpContext.Session);
            // Toggle the drop down state between preset and none.
            session.SettingDropDown = session.SettingDropDown == SessionData.SettingDropDownType.Preset ? SessionData.SettingDropDownType.None : SessionData.SettingDropDownType.Preset;
            // Update the session data.
            session.Save(HttpContext.Session);
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string SettingPresetSelectedRoute
        {
            get
            {
                return "SettingPresetSelected";
            }
        }
        /// <summary>
        /// The drop-down is closed and saved before the preset is sent. If the query carries no
        /// preset, an empty string is forwarded.
        /// </summary>
        public IActionResult OnGetSettingPresetSelected(string preset = "")
        {
            // Load the session data.
            SessionData session = SessionData.Load(HttpContext.Session);
            // Set the drop down state to none.
            session.SettingDropDown = SessionData.SettingDropDownType.None;
            // Update the session data.
            session.Save(HttpContext.Session);
            //
            // Update the preset settings.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteSetPreset, preset);
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string SettingFavoritePresetRoute
        {
            get
            {
                return "SettingFavoritePreset";
            }
        }
        /// <summary>
        /// Without an operation in the query the request defaults to Add. The session is not
        /// touched.
        /// </summary>
        public IActionResult OnGetSettingFavoritePreset(string preset = "", FavoritePresetOptions.OperationType operation = FavoritePresetOptions.OperationType.Add)
        {
            //
            // Add, set or delete a favorite preset.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteSetFavoritePreset, new FavoritePresetOptions { Operation = operation, Preset = preset });
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }

        public static string TaskScanClickedRoute
        {
            get
            {
                return "TaskScanClicked";
            }
        }
        /// <summary>
        /// Only the scanner's task changes here; the page learns the new task from the status read
        /// by the next OnGet.
        /// </summary>
        public IActionResult OnGetTaskScanClicked()
        {
            //
            // Change the task to scan.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteSetTask, ControlStatus.TaskType.Scan);
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string TaskCopyClickedRoute
        {
            get
            {
                return "TaskCopyClicked";
            }
        }
        public IActionResult OnGetTaskCopyClicked()
        {
            //
            // Change the task to copy.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteSetTask, ControlStatus.TaskType.Copy);
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }

        public static string ActionScanClickedRoute
        {
            get
            {
                return "ActionScanClicked";
            }
        }
        public IActionResult OnGetActionScanClicked()
        {
            //
            // Start the scan or copy task.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteScan, "");
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string ActionStopClickedRoute
        {
            get
            {
                return "ActionStopClicked";
            }
        }
        public IActionResult OnGetActionStopClicked()
        {
            //
            // Stop the scan or copy task.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteCancel, "");
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string ActionPrintClickedRoute
        {
            get
            {
                return "ActionPrintClicked";
            }
        }
        public IActionResult OnGetActionPrintClicked()
        {
            //
            // Trigger the print / end finishing button.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemotePrint, "");
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string ActionHelpClickedRoute
        {
            get
            {
                return "ActionHelpClicked";
            }
        }
        /// <summary>
        /// Sends no scanner command and only navigates to the help page via
        /// RemoteHelpModel.Controller.
        /// </summary>
        public IActionResult OnGetActionHelpClicked()
        {
            //
            // Load help page.
            //
            return RedirectToPage("/" + RemoteHelpModel.Controller);
        }

        public static string ModeBatchClickedRoute
        {
            get
            {
                return "ModeBatchClicked";
            }
        }
        /// <summary>
        /// enable comes from the query string. If it is missing, model binding leaves it false, so
        /// the mode is switched off.
        /// </summary>
        public IActionResult OnGetModeBatchClicked(bool enable)
        {
            //
            // Change the mode to or from batch.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteSetBatchMode, enable);
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string ModePreviewClickedRoute
        {
            get
            {
                return "ModePreviewClicked";
            }
        }
        public IActionResult OnGetModePreviewClicked(bool enable)
        {
            //
            // Change the mode to or from preview.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteSetPreviewMode, enable);
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string ModeSetClickedRoute
        {
            get
            {
                return "ModeSetClicked";
            }
        }
        public IActionResult OnGetModeSetClicked(bool enable)
        {
            //
            // Change the mode to or from set / multipage.
            //
            Factory.CreateAndExecuteRemoteCommand(CommandType.RemoteSetSetMode, enable);
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }
        public static string ModeDeleteSetClickedRoute
        {
            get
            {
                return "ModeDeleteSetClicked";
            }
        }
        /// <summary>
        /// Opens the delete-set confirmation by storing it in the session. Nothing is sent to the
        /// scanner until OnGetMessageCustomButtonClicked receives DeleteSet with index 0.
        /// CustomButtonDefaults holds one flag per custom button, in the same order.
        /// </summary>
        public IActionResult OnGetModeDeleteSetClicked()
        {
            // Load the remote scanner status.
            Status = RemoteStatusHelper.Receive(Factory);
            // Load the session data.
            Session = SessionData.Load(HttpContext.Session);
            //
            // Update the message state.
            //
            Session.CurrentMessageType = SessionData.MessageType.DeleteSet;
            //
            // Generate a delete set message.
            //
            Session.InternalMessage = new MessageStatus
            {
                HasMessage = true,
                Title = Resource.Remote_DeleteSetMessageTitle,
                TextSections = new List<string> { Resource.Remote_DeleteSetMessageText },
                Icon = MessageStatus.IconType.Information,
                Buttons = MessageStatus.ButtonsType.YesNoCancel,
                CustomButtons = new List<string> { Resource.Remote_DeleteSetButtonDelete, Resource.Remote_DeleteSetButtonKeep },
                CustomButtonDefaults = new List<bool> { true, false }
            };
            // Update the session data.
            Session.Save(HttpContext.Session);
            // Reload the page.
            return RedirectToPage("/" + Controller);
        }

        public static string ImageMainClickedRoute
        {
            get
            {
                return "ImageMainClicked";
            }
        }
        /// <summary>
        /// Builds a delete-or-rescan dialog for the selected thumbnail. In the Copy task, delete is
        /// always offered and names lose their extension; otherwise delete is offered only when the
        /// selected index is above 0. For example, in the Scan task index 0 gives a Rescan dialog
        /// with {Rescan, Cancel}, while index 2 gives DeleteRescan with {Delete, Rescan, Cancel}.
        /// </summary>
        public IActionResult OnGetImageMainClicked()
        {
            // Add a delete or rescan message.
            Status = RemoteStatusHelper.Receive(Factory);
            Session = SessionData.Load(HttpContext.Session);
            bool addDeleteButton = true;
            MessageStatus message = new MessageStatus { HasMessage = true, Icon = MessageStatus.IconType.Information, Buttons = MessageStatus.ButtonsType.YesNoCancel };
            int selectedImageIndex = Session.GetIndex(Status.Thumbnails.Items.Count);
            if (Status.Control.Task == ControlStatus.TaskType.Copy)
            {
                string filename = Path.GetFileNameWithoutExtension(Status.Thumbnails.Items[selectedImageIndex].Filename);
                message.Title = string.Format(Resource.Remote_DeleteOrRescanTitle, filename);
                addDeleteButton = true;
                message.TextSections = new List<string> { string.Format(Resource.Remote_DeletePageText, filename), string.Format(Resource.Remote_RescanPageText, filename) };
            }
            else
            {
                string filename = Status.Thumbnails.Items[selectedImageIndex].Filename;
                message.Title = string.Format(Resource.Remote_DeleteOrRescanTitle, filename);
                // Index 0 never offers delete, so its dialog carries only the rescan text.
                addDeleteButton = selectedImageIndex > 0;
                if (addDeleteButton)
                {
                    message.TextSections = new List<string> { string.Format(Resource.Remote_DeleteFileText, filename), string.Format(Resource.Remote_RescanFileText, filename) };
                }
                else
                {
                    message.TextSections = new List<string> { string.Format(Resource.Remote_RescanFileText, filename) };
                }
            }
            // The button order must stay Delete, Rescan, Cancel or Rescan, Cancel, because the
            // click handlers map positions to commands by index.
            if (addDeleteButton)
            {
                Session.CurrentMessageType = SessionData.MessageType.DeleteRescan;
                message.CustomButtons = new List<string> { Resource.Remote_DeleteButtonText, Resource.Remote_RescanButtonText, Resource.Remote_CancelButtonText };
                message.CustomButtonDefaults = new List<bool> { true, true, false };
            }
            else
            {
                Session.CurrentMessageType = SessionData.MessageType.Rescan;
                message.CustomButtons = new List<string> { Resource.Remote_RescanButtonText, Resource.Remote_CancelButtonText };
                message.CustomButtonDefaults = new List<bool> { true, false };
            }
            // Nothing reaches the scanner here. The dialog is shown by the next OnGet and acted on
            // by OnGetMessageCustomButtonClicked.
            Session.InternalMessage = message;
            Session.Save(HttpContext.Session);
            return RedirectToPage("/" + Controller);
        }
        public static string ImageHistoryClickedRoute
        {
            get
            {
                return "ImageHistoryClicked";
            }
        }
        /// <summary>
        /// Stores the clicked history index in the session as ReverseImageIndex and also passes it
        /// as an index route value on the redirect.
        /// </summary>
        public IActionResult OnGetImageHistoryClicked(int index)
        {
            // Load the session data.
            SessionData session = SessionData.Load(HttpContext.Session);
            // Update the selected thumbnail index.
            session.ReverseImageIndex = index;
            // Update the session data.
            session.Save(HttpContext.Session);
            // Reload the page and pass the index as route value.
            return RedirectToPage("/" + Controller, new { index });
        }
        /// <summary>
        /// Page name used to build the "/Remote" redirect path. The help pages also use it to
        /// return here.
        /// </summary>
        public static string Controller = "Remote";
    }
}
