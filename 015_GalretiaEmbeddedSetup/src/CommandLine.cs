/*
 * Logs the command line at debug level, runs it through cmd.exe /C in a hidden window, blocks
 * until it ends and returns its exit code.
 */
using System.Diagnostics;
using GalretiaLog;

namespace TELSALIA.Logic.OS.Setup
{
    internal class CommandLine
    {
        public static int Run(string commandLine)
        {
            Log.WriteLine(Log.Level.Debug, commandLine);

            var p = new Process();
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.Arguments = "/C " + commandLine;
            p.Start();
            p.WaitForExit();

            return p.ExitCode;
        }
    }
}
