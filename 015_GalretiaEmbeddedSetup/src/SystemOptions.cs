using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using TELSALIA.Logic.OS.Setup;

namespace TELSALIA.Logic.OS
{
    /// <summary>
    /// The options of the running system that the program asks for besides the embedded flags.
    /// </summary>
    public static partial class SystemOptions
    {
        /// <summary>
        /// Whether the process runs with administrator rights; worked out once.
        /// </summary>
        public static readonly Lazy<bool> IsAdministrator = new Lazy<bool>(() =>
            new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator));

        /// <summary>
        /// The product name the program runs under (used in print job names).
        /// </summary>
        public static string ApplicationName { get; set; }

        /// <summary>
        /// Whether the system may go to sleep. False keeps the system awake while the program
        /// waits for the scanner.
        /// </summary>
        public static bool AllowSleep
        {
            get { return allowSleep; }
            set
            {
                allowSleep = value;
                // kernel32 exists on Windows only; elsewhere the flag is only kept.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    SetThreadExecutionState(value ? ES_CONTINUOUS : ES_CONTINUOUS | ES_SYSTEM_REQUIRED);
            }
        }

        private static bool allowSleep = true;

        /// <summary>
        /// Whether a service key (a removable drive with the developer setting) is plugged in.
        /// </summary>
        public static bool HasServiceKey()
        {
            return ServiceKey.IsKeyPresent();
        }

        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);
    }
}
