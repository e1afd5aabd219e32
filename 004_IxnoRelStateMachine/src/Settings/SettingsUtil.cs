/*
 * Turns a scanner status into display text through an extension method on ScanStatusType.
 */
using IxnoRel.StateMachine.Properties;
using IxnoRel.TaskEngine;

namespace IxnoRel.StateMachine.Settings
{
    public static class SettingsUtil
    {
        internal static string ToResourceString(this ScanStatusType sst)
        {
            switch (sst)
            {
                case ScanStatusType.ProgrammingMode: return Resource.ScannerProgramming;

                case ScanStatusType.Initializing: return Resource.ScannerInitializing;

                case ScanStatusType.WarmingUp: return Resource.ScannerWarmingUp;

                // Ready returns fixed English text rather than a resource string, so it is not
                // localized.
                case ScanStatusType.Ready: return "Scanner is ready";

                case ScanStatusType.Error: return Resource.ScannerError;

                case ScanStatusType.TestMode: return Resource.ScannerTestMode;

                case ScanStatusType.SelfTest: return Resource.ScannerSelfTestMode;

                case ScanStatusType.Calibrating: return Resource.ScannerCalibrating;

                case ScanStatusType.AutoAdjusting: return Resource.ScannerAdjusting;

                case ScanStatusType.Standby: return Resource.ScannerSleep;

                // Any value not listed, such as an undefined integer cast to the enum, also gets
                // fixed English text.
                default: return "Scanner is in unknown state";
            }
        }
    }
}
