/*
 * Shuts the program down: logs the caller, stops the remote server, closes a ready engine
 * instance, then ends the process with code 0.
 */
using IxnoRel.StateMachine;
using CtxLog;
using System;
using System.Runtime.CompilerServices;

namespace Nextimage.Helpers
{
    public static class ShutdownHelper
    {
        public static void CloseProgram([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Log.AlwaysWriteLine(Log.Level.Debug, "Called from " + Log.FormatCallerInfo(memberName, sourceFilePath, sourceLineNumber));

            Nextimage.Remote.RemoteServer.Stop();

            if (BusinessEngine.IsInstanceReady)
            {
                // Cleared first, so the instance is no longer reported ready while it closes.
                BusinessEngine.IsInstanceReady = false;

                BusinessEngine.CloseInstance();
            }

            Environment.Exit(0);
        }
    }
}
