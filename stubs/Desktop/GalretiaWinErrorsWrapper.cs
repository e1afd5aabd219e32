// Stand-in for the maker's missing WinErrors wrapper (native error-record logger): appends one
// error record a line to the log file the caller names.
using System;
using System.IO;

namespace Galretia.WinErrorsWrapper
{
    public static class CGalretiaWinErrorsWrapper
    {
        public static void LogErrorRecord(int code, string product, string version, string build, string message, string logFile)
        {
            try
            {
                string folder = Path.GetDirectoryName(logFile);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                string line = string.Join("\t", DateTime.Now.ToString("u"), $"0x{code:X8}", product, version, build,
                    (message ?? "").Replace(Environment.NewLine, " ").Replace('\n', ' '));
                File.AppendAllText(logFile, line + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
