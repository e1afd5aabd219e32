/*
 * Helps log a handled command: Log builds one line such as "Ok: RemoteScan( abc ) => done" from
 * status, command, data and result. Level maps Ok, Info, Warning and Error to the matching log
 * level. Every other status, from Failure to ScanningFinished, maps to Fatal.
 */
using CtxLog;

namespace INextimage.Pipes.Extensions {
    public static class CommandEventArgsExtensions {
        public static string Log(this CommandEventArgs args) {
            var log  = $@"{args.CommandStatus.ToString()}: ";
            log += $@"{args.Command.ToString()}";
            log += $@"( {args.Data} ) => {args.Result}";
            return log;
        }
        public static Log.Level Level(this CommandEventArgs args) {
            switch (args.CommandStatus) {
                case PipeCommandStatusType.Ok:
                    return CtxLog.Log.Level.Debug;
                case PipeCommandStatusType.Info:
                    return CtxLog.Log.Level.Info;
                case PipeCommandStatusType.Warning:
                    return CtxLog.Log.Level.Warning;
                case PipeCommandStatusType.Error:
                    return CtxLog.Log.Level.Error;
                default:
                    return CtxLog.Log.Level.Fatal;
            }
        }
    }
}
