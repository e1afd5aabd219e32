// Stand-in for the maker's CtxLog logger (not available): writes levelled lines to a log file.
// Only the members the callers use; the level spellings are those found in the callers.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace CtxLog
{
    /// <summary>Where the log file is written and how large it may grow.</summary>
    public static class LogFileSettings
    {
        private static string fileFullPath = Path.Combine(Path.GetTempPath(), "CtxLog.txt");

        public static string FileFullPath
        {
            get { return fileFullPath; }
            set { fileFullPath = string.IsNullOrEmpty(value) ? Path.Combine(Path.GetTempPath(), "CtxLog.txt") : value; }
        }

        /// <summary>Bytes; past this the file is moved to FileFullPath + ".old" and a new one begun. 0 = no limit.</summary>
        public static long MaxFileSize { get; set; } = 10 * 1024 * 1024;
    }

    public static class Log
    {
        /// <summary>Levels; tens give the severity (0 detail, 1 debug, 2 info, 3 warning, 4 error, 5 fatal).</summary>
        public enum Level
        {
            Verbose = 0, DETAIL = 1,
            Debug = 10, DEBUG = 11, Custom = 12, Messages = 13,
            Info = 20, INFO = 21,
            Warning = 30, WARNING = 31, WARN = 32, warn = 33,
            Error = 40, ERROR = 41, Errors = 42, err = 43,
            Critical = 50, Fatal = 51,
        }

        public delegate void ErrorOccurredHandler(string logEntry);

        /// <summary>Raised with the written line for each error or fatal line.</summary>
        public static event ErrorOccurredHandler ErrorOccurred;

        /// <summary>Lines below this level are not written (AlwaysWriteLine ignores it).</summary>
        public static Level MinimumLevel { get; set; } = Level.Verbose;

        private static readonly object sync = new object();

        public static int Severity(Level level)
        {
            return (int)level / 10;
        }

        public static bool IsLogLevelEnabled(Level level)
        {
            return Severity(level) >= Severity(MinimumLevel);
        }

        public static void WriteLine(Level level, string message, params object[] args)
        {
            if (IsLogLevelEnabled(level))
                AlwaysWriteLine(level, message, args);
        }

        public static void WriteLineIf(bool condition, Level level, string message, params object[] args)
        {
            if (condition)
                WriteLine(level, message, args);
        }

        public static void AlwaysWriteLine(Level level, string message, params object[] args)
        {
            if (args != null && args.Length > 0)
                message = string.Format(message, args);
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2,-8} {3}",
                DateTime.Now, Thread.CurrentThread.ManagedThreadId, NameOf(level), message);
            Write(line);
            if (Severity(level) >= Severity(Level.Error))
                ErrorOccurred?.Invoke(line);
        }

        /// <summary>Debug line.</summary>
        public static void D(string message)
        {
            WriteLine(Level.Debug, message);
        }

        public static void Warning(string message)
        {
            WriteLine(Level.Warning, message);
        }

        public static void LogException(Exception exception)
        {
            LogException(Level.Error, exception, null);
        }

        public static void LogException(Exception exception, string message)
        {
            LogException(Level.Error, exception, message);
        }

        public static void LogException(Level level, Exception exception, string message = null)
        {
            if (exception == null) return;
            WriteLine(level, (message == null ? "" : message + ": ") + exception);
        }

        public static string FormatCallerInfo(string memberName, string sourceFilePath, int sourceLineNumber)
        {
            return string.Format("{0} ({1}:{2})", memberName, Path.GetFileName(sourceFilePath ?? ""), sourceLineNumber);
        }

        /// <summary>Lines are written as they come; kept for callers that flush before reading the file.</summary>
        public static void Flush()
        {
            lock (sync) { }
        }

        private static string NameOf(Level level)
        {
            switch (Severity(level))
            {
                case 0: return "DETAIL";
                case 1: return "DEBUG";
                case 2: return "INFO";
                case 3: return "WARNING";
                case 4: return "ERROR";
                default: return "FATAL";
            }
        }

        private static void Write(string line)
        {
            lock (sync)
            {
                try
                {
                    string path = LogFileSettings.FileFullPath;
                    string dir = Path.GetDirectoryName(path);
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    var info = new FileInfo(path);
                    if (LogFileSettings.MaxFileSize > 0 && info.Exists && info.Length > LogFileSettings.MaxFileSize)
                    {
                        string old = path + ".old";
                        if (File.Exists(old)) File.Delete(old);
                        File.Move(path, old);
                    }
                    File.AppendAllText(path, line + Environment.NewLine);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("CtxLog: " + ex.Message + " / " + line);
                }
            }
        }
    }

    /// <summary>Writes an enter line when created and a leave line (with the time taken) when disposed.</summary>
    public sealed class LogRegion : IDisposable
    {
        private readonly string name;
        private readonly Stopwatch watch = Stopwatch.StartNew();

        public LogRegion([CallerMemberName] string name = "")
        {
            this.name = name;
            Log.WriteLine(Log.Level.Debug, "Enter " + name);
        }

        public void Dispose()
        {
            Log.WriteLine(Log.Level.Debug, "Leave " + name + " (" + watch.ElapsedMilliseconds + " ms)");
        }
    }
}
