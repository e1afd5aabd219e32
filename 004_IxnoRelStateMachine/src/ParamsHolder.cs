/*
 * Parameter holder with history enabled, whose reset methods return the scan-copy or file side to
 * a clean state by clearing the current preset and the global action history. The scan-copy reset
 * also reapplies the original size method and clears the detection results.
 */
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;

namespace IxnoRel.StateMachine
{
    public class ParamsHolder : 
        HistoryBase
    {
        internal ParamsHolder()
        {
            UseHistory = true;
        }       

        public void ResetScanCopyParameters(bool bNotify)
        {
            var scanOperations = BusinessEngine.Instance.ScanOperations;

            scanOperations.Presets.CurrentPresetClear();
            HistoryActionManager.Instance.ClearHistory();

            scanOperations.SizePolicyScan.ChangeInputSizeMethod(
                scanOperations.OriginalSettingsScan.SizeMethod.Value);

            BusinessEngine.Instance.GeneralOperations.Analysis.DetectionResults.ClearAll();
        }

        public void ResetFileParameters(bool bNotify)
        {
            BusinessEngine.Instance.FileOperations.Presets.CurrentPresetClear();
            HistoryActionManager.Instance.ClearHistory();
        }
   }
}
