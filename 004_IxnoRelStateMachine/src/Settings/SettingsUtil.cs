using IxnoRel.StateMachine.Properties;
using IxnoRel.TaskEngine;

namespace IxnoRel.StateMachine.Settings
{
    public static class SettingsUtil
    {
        /// <summary>
        /// Maps a scanner state to display text; states not listed here fall to the unknown text.
        /// </summary>
        internal static string ToResourceString(this ScanStatusType sst)
        {
            switch (sst)
            {
                case ScanStatusType.PROGRAMMING: return Resource.ScannerProgramming;

                case ScanStatusType.INITIALIZING: return Resource.ScannerInitializing;

                case ScanStatusType.WARMINGUP: return Resource.ScannerWarmingUp;

                // Unlike the other states, the ready and unknown texts are fixed English rather
                // than localised resources.
                case ScanStatusType.READY: return "Scanner is ready";

                case ScanStatusType.ERROR: return Resource.ScannerError;

                case ScanStatusType.TESTMODE: return Resource.ScannerTestMode;

                case ScanStatusType.SELFTEST: return Resource.ScannerSelfTestMode;

                case ScanStatusType.CALIBRATE: return Resource.ScannerCalibrating;

                case ScanStatusType.ADJUST: return Resource.ScannerAdjusting;

                case ScanStatusType.SLEEP: return Resource.ScannerSleep;

                default: return "Scanner is in unknown state";
            }
        }
    }
}
