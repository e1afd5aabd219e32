/*
 * Builds pipe commands bound to the factory's pipe and can run them at once. The CreateAndExecute
 * variants run the command synchronously and return it, so callers read CommandStatus and Result
 * from the returned object. Typed data is serialized with SerializeHelper before sending. The
 * copy-app variants send the stored settings when they are given no data of their own.
 */
using INextimage.Status;
using INextimage.Pipes;
using ScannerWebRemoteControl.Database;

namespace ScannerWebRemoteControl.Utilities {
    public class PipeCommandFactory {
        public IInterProcessPipe Pipe { get; set; }

        public PipeCommand CreateRemoteCommand(CommandType type, string data = "") {
            return new PipeCommand {
                Command = type,
                Pipe = Pipe,
                Factory = this,
                Data = data
            };
        }

        public PipeCommand CreateAndExecuteRemoteCommand(CommandType type, string data = "") {
            PipeCommand cmd = CreateRemoteCommand(type, data);
            cmd.DoExecute();
            return cmd;
        }

        public PipeCommand CreateAndExecuteRemoteCommand<T>(CommandType type, T data) {
            PipeCommand cmd = CreateRemoteCommand(type, SerializeHelper.Serialize<T>(data));
            cmd.DoExecute();
            return cmd;
        }

        /// <summary>
        /// A copy-app command. When it carries no data of its own, the stored settings go along as
        /// its data (JSON), so the program works with what the page shows.
        /// </summary>
        public PipeCommand CreateCommand(CommandType type, string data = "", Settings settings = null) {
            // Explicit data wins: with data "x" the settings are ignored, and with empty data and
            // null settings an empty string is sent.
            if (string.IsNullOrEmpty(data) && settings != null) {
                data = SerializeHelper.Serialize(settings);
            }
            return CreateRemoteCommand(type, data);
        }

        public PipeCommand CreateAndExecuteCommand(CommandType type, string data = "", Settings settings = null) {
            PipeCommand cmd = CreateCommand(type, data, settings);
            cmd.DoExecute();
            return cmd;
        }
    }
}
