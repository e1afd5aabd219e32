/*
 * Groups control, settings, message and thumbnail status into one value.
 */
namespace INextimage.Status {
    public struct RemoteStatus {
        public ControlStatus Control;
        public SettingsStatus Settings;
        public MessageStatus Message;
        public ThumbnailStatus Thumbnails;
    }
}
