/*
 * Holds view state shared across the UI, keeping the image center, zoom factor and data size
 * separately for scan and file mode. It exposes the current presets and settings objects by
 * choosing between BusinessEngine's file and scan operations on StateMachineProperties.IsFileMode.
 * StateMachineProperties must be assigned before DataSize, Presets, the Params properties,
 * ImageAvailable or the BatchEnabled setter are used, since only CanBatch checks it for null.
 */
using System.Drawing;
using IxnoRel.StateMachine;
using NEXTImage.Helpers;
using IxnoRel.Settings.Preset;
using IxnoRel.Features;
using IxnoRel.Features.FilePattern;
using IxnoRel.Settings.Group;

namespace NEXTImage
{
    public static class MainProvider
    {
        /// <summary>
        /// Sets the zoom factors to 1.0 and the points and sizes to empty, so readers get defined
        /// values before anything assigns them.
        /// </summary>
        static MainProvider()
        {
            ScanImageCenter = new Point();
            FileImageCenter = new Point();
            ScanZoomFactor = 1.0;
            FileZoomFactor = 1.0;
            ScanDataSize = new Size();
            FileDataSize = new Size();
        }
        public static PropertyCollection StateMachineProperties { get; set; }

        public static Point ScanImageCenter { get; set; }
        public static Point FileImageCenter { get; set; }
        public static double ScanZoomFactor { get; set; }
        public static double FileZoomFactor { get; set; }
        public static Size ScanDataSize { get; set; }
        public static Size FileDataSize { get; set; }

        /// <summary>
        /// The rotation helpers in MainHelper take their image width and height from here.
        /// </summary>
        public static Size DataSize
        {
            get
            {
                if (StateMachineProperties.IsFileMode)
                    return FileDataSize;
                return ScanDataSize;
            }
        }

        public static CtxPresets Presets
        {
            get
            {
                if (StateMachineProperties.IsFileMode)
                    return BusinessEngine.Instance.FileOperations.Presets;
                return BusinessEngine.Instance.ScanOperations.Presets;
            }
        }

        /// <summary>
        /// Supplies the FixedRotation, Align and Mirror values that MainHelper's rotation helpers
        /// read; in scan mode it returns ScannerSettings.
        /// </summary>
        public static SettingsAdjustBase ParamsAdjustCurrent
        {
            get
            {
                if (StateMachineProperties.IsFileMode == true)
                    return BusinessEngine.Instance.FileOperations.AdjustmentSettings;
                return BusinessEngine.Instance.ScanOperations.ScannerSettings;
            }
        }

        public static SettingsOriginal ParamsEditOriginalCurrent
        {
            get
            {
                if (StateMachineProperties.IsFileMode == true)
                    return BusinessEngine.Instance.FileOperations.OriginalSettings;
                return BusinessEngine.Instance.ScanOperations.OriginalSettingsEdit;
            }
        }

        public static SettingsDestination ParamsDestinationCurrent
        {
            get
            {
                if (StateMachineProperties.IsFileMode == true)
                    return BusinessEngine.Instance.FileOperations.DestinationSettings;
                return BusinessEngine.Instance.ScanOperations.DestinationSettings;
            }
        }

        /// <summary>
        /// Before StateMachineProperties is set this reflects only the scanner's ability;
        /// afterwards, file mode always yields false.
        /// </summary>
        public static bool CanBatch
        {
            get
            {
                if (StateMachineProperties == null)
                    return BusinessEngine.Instance.ScanOperations.ScannerInterface.CanBatchScan;
                else
                    return !StateMachineProperties.IsFileMode && BusinessEngine.Instance.ScanOperations.ScannerInterface.CanBatchScan;
            }
        }

        /// <summary>
        /// The getter reads the scan batch setting in either mode. The setter is ignored in file
        /// mode and keeps FilePatternFormat.Batch in step with the setting.
        /// </summary>
        public static bool BatchEnabled
        {
            get
            {
                return BusinessEngine.Instance.ScanOperations.BatchSettings.EnableBatchScan.Value;
            }
            set
            {
                if (StateMachineProperties.IsFileMode == true)
                    return;

                BusinessEngine.Instance.ScanOperations.BatchSettings.EnableBatchScan.Value = value;
                FilePatternFormat.Batch = value;
            }
        }


        /// <summary>
        /// Returns false until BusinessEngine reports its instance ready, then reports whether the
        /// active mode has a loaded file or an imported scan.
        /// </summary>
        public static bool ImageAvailable
        {
            get
            {
                if (!BusinessEngine.IsInstanceReady)
                    return false;

                return StateMachineProperties.IsFileMode ? BusinessEngine.Instance.FileOperations.HaveLoadedFile : BusinessEngine.Instance.ScanOperations.HaveImportedScan;
            }
        }
    }
}
