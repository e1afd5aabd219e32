// Stand-in for the maker's GalretiaLog logger (not available): writes levelled lines to the
// desktop program's log file through the CtxLog stand-in (the file Program.SetupLogSettings sets),
// so that error lines of every part reach CtxLog.Log.ErrorOccurred. Only the members the callers use;
// the level spellings are those found in the callers.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GalretiaLog
{
    public static class Log
    {
        /// <summary>Levels; tens give the severity (0 detail, 1 debug, 2 info, 3 warning, 4 error, 5 fatal).</summary>
        public enum Level
        {
            NOISE = 0, finer = 1, Trace = 2, VERBOSE = 3, Verbose = 4, FULL = 5, DAT = 6, Detailed = 7, Low = 8, Min = 9,
            Debug = 10, DEBUG = 11, debug = 12, SIMPLE = 13,
            Info = 20, INFO = 21, INFO_ = 22, INFORMATION = 23, MESSAGE = 24, Normal = 25, IMPORTANT = 26, important = 27,
            Warning = 30, WARNING = 31, Warn = 32, WARN = 33, Alert = 34,
            Error = 40, ERROR = 41, ERROR_ = 42, ERR = 43, Err = 44, err = 45, error = 46, ErrInt = 47, ERRORS = 48, Exception = 49,
            Critical = 50, DIE = 51,
        }

        private static CtxLog.Log.Level ToCtx(Level level)
        {
            switch ((int)level / 10)
            {
                case 0: return CtxLog.Log.Level.Verbose;
                case 1: return CtxLog.Log.Level.Debug;
                case 2: return CtxLog.Log.Level.Info;
                case 3: return CtxLog.Log.Level.Warning;
                case 4: return CtxLog.Log.Level.Error;
                default: return CtxLog.Log.Level.Fatal;
            }
        }

        public static bool IsLogLevelEnabled(Level level)
        {
            return CtxLog.Log.IsLogLevelEnabled(ToCtx(level));
        }

        public static void WriteLine(Level level, string message, params object[] args)
        {
            CtxLog.Log.WriteLine(ToCtx(level), message, args);
        }

        public static void WriteLineIf(bool condition, Level level, string message, params object[] args)
        {
            if (condition)
                WriteLine(level, message, args);
        }

        public static void AlwaysWriteLine(Level level, string message, params object[] args)
        {
            CtxLog.Log.AlwaysWriteLine(ToCtx(level), message, args);
        }

        /// <summary>Writes the line followed by the stack trace of the caller.</summary>
        public static void WriteStackTrace(Level level, string message)
        {
            if (IsLogLevelEnabled(level))
                WriteLine(level, message + Environment.NewLine + new StackTrace(1, true));
        }

        public static void Warning(string message)
        {
            WriteLine(Level.Warning, message);
        }

        public static void LogException(Exception exception)
        {
            CtxLog.Log.LogException(exception);
        }

        public static void LogException(Exception exception, string message)
        {
            CtxLog.Log.LogException(exception, message);
        }
    }

    /// <summary>Writes an enter line when created and a leave line when disposed.</summary>
    public sealed class LogRegion : IDisposable
    {
        private readonly CtxLog.LogRegion region;

        public LogRegion([CallerMemberName] string name = "")
        {
            region = new CtxLog.LogRegion(name);
        }

        /// <summary>A region of the named member with a text that tells what it handles.</summary>
        public LogRegion(string text, string name)
        {
            region = new CtxLog.LogRegion(name + ": " + text);
        }

        public void Dispose()
        {
            region.Dispose();
        }
    }
}
