/*
 * Checks two command-line arguments, a non-empty program name and an install type of 1 or 2, then
 * passes them to a native install function and prints its result. ParseArguments stores the values
 * in private properties, which DoWork reads only after parsing returns OK. On a failed check,
 * DoWork prints the ErrorType name and returns its negative value as the exit code.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace InstallNet
{
    public enum ErrorType
    {
        OK = 0,
        InvalidNumberOfArguments = -1001,   // 参数数量错误
        InvalidProgramName = -1002,         // ProgramName无效
        InvalidInstallType = -1003,         // InstallType无效
        InvalidDllPath = -1004,             // Path无效
        FindDllFailed = -1005,              // 找不到DLL
        LoadDllFailed = -1006,              // 加载DLL失败
        GetFunctionFailed = -1007,          // 获取方法失败
        ExceptionCaught = -1008,            // 抛异常
    }

    public class Worker
    {
        /// <summary>
        /// The native return value is printed and returned as the exit code unchanged.
        /// </summary>
        [DllImport("cnwioks.dll", EntryPoint = "Cn_Start_Ios_Install", CharSet = CharSet.Ansi, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern int Cn_Start_Ios_Install(string programName, int installType);


        public static int Run(string[] args)
        {
            return new Worker().DoWork(args);
        }

        public int DoWork(string[] args)
        {
            var err = ParseArguments(args);
            if (err != ErrorType.OK)
            {
                Console.WriteLine($"Result: {err}");
                return (int)err;
            }

            // Both properties are set here because ParseArguments returned OK.
            var ret = Cn_Start_Ios_Install(ProgramName, InstallType);
            Console.WriteLine($"Result: {ret}");
            return ret;
        }

        #region properties

        private string ProgramName { get; set; }
        private int InstallType { get; set; }

        #endregion

        private ErrorType ParseArguments(string[] args)
        {
            if (args.Count() != 2)
            {
                return ErrorType.InvalidNumberOfArguments;
            }

            ProgramName = args[0];
            if (string.IsNullOrEmpty(ProgramName))
            {
                return ErrorType.InvalidProgramName;
            }

            try
            {
                // Non-numeric or too-large text such as "abc" or "99999999999" throws and maps to
                // InvalidInstallType.
                InstallType = Convert.ToInt32(args[1]);
            }
            catch
            {
                return ErrorType.InvalidInstallType;
            }

            // Text like "0" parses but is rejected here, since only 1 and 2 pass.
            if (InstallType < 1 || InstallType > 2)
            {
                return ErrorType.InvalidInstallType;
            }
            return ErrorType.OK;
        }
    }
}
