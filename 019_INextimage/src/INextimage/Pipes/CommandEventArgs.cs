/*
 * Carries one received command and its data to handlers, which set Result and CommandStatus to
 * shape the reply sent back.
 */
namespace INextimage.Pipes {
    public class CommandEventArgs
    {
        public CommandType Command { get; set; }
        public string Data { get; set; }
        public virtual string Result { get; set; }
        public PipeCommandStatusType CommandStatus { get; set; }
        public bool IsOk => CommandStatus == PipeCommandStatusType.Ok;
        public decimal Version { get; set; } = 1.0m;
    }
}
