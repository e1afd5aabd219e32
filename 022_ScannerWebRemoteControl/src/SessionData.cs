/*
 * Carries per-user UI state across requests by reading it from the ASP.NET Core session and
 * writing it back. The state is a pending message, its type, which settings drop-down is open, and
 * an image position counted from the end. Load supplies a default for each key not yet stored.
 * Changes persist only when Save is called on the same session.
 */
using Microsoft.AspNetCore.Http;
using INextimage.Status;
using ScannerWebRemoteControl.ExtensionMethods;

namespace ScannerWebRemoteControl
{
    public class SessionData
    {
        public MessageStatus InternalMessage { get; set; }
        public MessageType CurrentMessageType { get; set; }
        public SettingDropDownType SettingDropDown { get; set; }

        public int ReverseImageIndex { get; set; }

        public int GetIndex(int count)
        {
            return GetReverseIndex(ReverseImageIndex, count);
        }

        public static int GetReverseIndex(int index, int count)
        {
            // An index of 0 or less, or one at least count, maps to 0. Otherwise the position is
            // counted from the end: index 2 with count 5 gives 3.
            if (index <= 0 || index >= count)
                { return 0; }

            return (count - index);
        }

        public static SessionData Load(ISession session)
        {
            return new SessionData
            {
                SettingDropDown = session.Get<SettingDropDownType>("SettingDropDown", SettingDropDownType.None),
                ReverseImageIndex = session.Get<int>("ReverseImageIndex", 0),
                InternalMessage = session.Get<MessageStatus>("InternalMessage", new MessageStatus { HasMessage = false }),
                CurrentMessageType = session.Get<MessageType>("CurrentMessageType", MessageType.None),
            };
        }

        public void Save(ISession session)
        {
            session.Set<SettingDropDownType>("SettingDropDown", SettingDropDown);
            session.Set<int>("ReverseImageIndex", ReverseImageIndex);
            session.Set<MessageStatus>("InternalMessage", InternalMessage);
            session.Set<MessageType>("CurrentMessageType", CurrentMessageType);
        }

        // Types
        public enum MessageType
        {
            None,
            External,
            DeleteRescan,
            Rescan,
            UnsupportedMultipage,
            DeleteSet,
        }

        public enum SettingDropDownType
        {
            None,
            Preset
        }
    }
}
