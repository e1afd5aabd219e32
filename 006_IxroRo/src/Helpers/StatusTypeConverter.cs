using INextimage.Pipes;
using INextimage.Status;
using IxroRo.Interfaces;

namespace IxroRo.Helpers
{
    /// <summary>
    /// Maps application status kinds to the remote protocol's kinds and back from log levels.
    /// </summary>
    public static class StatusTypeConverter
    {
        public static MessageStatus.IconType AsMessageStatusType(StatusType status)
        {
            switch (status)
            {
                case StatusType.Error:
                    return MessageStatus.IconType.Error;
                case StatusType.Warning:
                case StatusType.NonCritical:
                    return MessageStatus.IconType.Warning;
                default:
                    return MessageStatus.IconType.Information;
            }
        }

        public static PipeCommandStatusType AsPipeCommandStatusType(StatusType status)
        {
            switch (status)
            {
                case StatusType.None:
                    return PipeCommandStatusType.NotSet;
                case StatusType.Ok:
                    return PipeCommandStatusType.Ok;
                case StatusType.Warning:
                case StatusType.NonCritical:
                    return PipeCommandStatusType.Warning;
                case StatusType.Error:
                    return PipeCommandStatusType.Error;
                default:
                    return PipeCommandStatusType.Info;
            }
        }

        /// <summary>
        /// Error levels and above give Error, warning levels Warning, all lower levels Info.
        /// </summary>
        public static StatusType AsStatusType(CtxLog.Log.Level level)
        {
            if (level >= CtxLog.Log.Level.Error)
                return StatusType.Error;
            if (level >= CtxLog.Log.Level.Warning)
                return StatusType.Warning;
            return StatusType.Info;
        }

        /// <summary>
        /// The text the remote control shows for a status: its description.
        /// </summary>
        public static string AsText(this StatusMessage status)
        {
            return status?.Description ?? "";
        }
    }
}
