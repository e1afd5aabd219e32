/*
 * Tracks which status message the application should report, and chooses between a shown message
 * box, open forms and a list of entered statuses. StatusTitle turns a StatusType into a resource
 * title, and StatusMessage holds a status, title, description and an auto-discard flag that can be
 * turned into a MessageStatus. StatusController collects messages through EnterStatus and
 * LeaveStatus. GetStatus checks sources in a fixed order: the shown message box's
 * RemoteStatusMessage first, then any open form that is not exempted, then the most recently
 * entered message. If none applies, it returns an Ok message with an empty description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxroRo.MessageBox;

namespace IxroRo.Interfaces
{
    public static class StatusTitle
    {
        /// <summary>
        /// Info is the fallback, so any status other than Error, Warning or Ok gets the Info title.
        /// </summary>
        public static string Title(this StatusType status)
        {
            var title = Properties.Resources.LogInfo;
            title = status switch
            {
                StatusType.Error => Properties.Resources.LogError,
                StatusType.Warning => Properties.Resources.LogWarning,
                StatusType.Ok => Properties.Resources.DialogOk,
                _ => title
            };

            return title;
        }
    }

    public class StatusMessage
    {
        public StatusType Status { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public bool DiscardAutomatically { get; private set; }

        public StatusMessage(StatusType status, string description) : this(status, description, status.Title())
        {
        }

        /// <summary>
        /// A message built with autoErase true is purged the next time LeaveStatus runs for any
        /// message, not only for itself.
        /// </summary>
        public StatusMessage(StatusType status, string description, string title, bool autoErase = false)
        {
            Status = status;
            Description = description;
            Title = title;
            DiscardAutomatically = autoErase;
        }

        public INextimage.Status.MessageStatus GetMessageStatus()
        {
            return new INextimage.Status.MessageStatus
            {
                HasMessage = true,
                Title = Title,
                TextSections = new List<string> { Description },
                Buttons = INextimage.Status.MessageStatus.ButtonsType.None,
                Icon = Helpers.StatusTypeConverter.AsMessageStatusType(Status)
            };
        }
    }

    public class AvoidStatusMessage : Attribute { }

    public class StatusController : IStatusController
    {
        /// <summary>
        /// Order of entry matters, because GetStatus reports the last element.
        /// </summary>
        internal readonly List<StatusMessage> currentStatusList = new();
        internal readonly List<Type> nonBlockingForms = new();
        /// <summary>
        /// Defaults to the live Application.OpenForms collection and is internal, so it can be
        /// replaced.
        /// </summary>
        internal FormCollection VisibleForms = Application.OpenForms;

        public void AddTypeThatDoesNotBlockRemoteScanning(Type type)
        {
            // The check keeps the list free of duplicates, so registering a type twice has no
            // effect.
            if (!nonBlockingForms.Contains(type))
                nonBlockingForms.Add(type);
        }

        public void EnterStatus(StatusMessage msg)
        {
            currentStatusList.Add(msg);
        }

        public void LeaveStatus(StatusMessage msg)
        {
            // List.Remove drops only the first equal entry; if msg is absent nothing is removed,
            // but auto-discard entries are still purged below.
            currentStatusList.Remove(msg);

            // Walking backwards keeps RemoveAt from shifting indices that have not been visited
            // yet.
            for (var i = currentStatusList.Count - 1; i >= 0; i--)
            {
                if (currentStatusList[i].DiscardAutomatically)
                    currentStatusList.RemoveAt(i);
            }
        }

        public StatusMessage GetStatus()
        {
            var window = MessageBox.MessageBox.ShownMessageBox;
            if (window?.RemoteStatusMessage != null)
                return window.RemoteStatusMessage;

            // Types are compared exactly via GetType, so a subclass of a registered type still
            // blocks unless it carries AvoidStatusMessage.
            var blockingForm = VisibleForms.Cast<Form>().FirstOrDefault(form =>
                    !nonBlockingForms.Contains(form.GetType()) &&
                    !Attribute.GetCustomAttributes(form.GetType()).OfType<AvoidStatusMessage>().Any());
            if (blockingForm != null)
            {
                // The reported title is taken from the form that matched.
                var msg = string.Format(Properties.Resources.DialogShownStatusMessage, blockingForm.Text);
                return new StatusMessage(StatusType.Info, msg);
            }

            // Each call with an empty list returns a new Ok message rather than a shared instance.
            return currentStatusList.Count > 0 ? currentStatusList[currentStatusList.Count - 1] : new StatusMessage(StatusType.Ok, "");
        }
    }
}
