/*
 * Routes UI queries to either the scan-side or the file-side operations of the business engine,
 * depending on whether the state machine properties report file mode. CanBatch checks
 * StateMachineProperties for null; Presets, ParamsAdjustCurrent, ParamsDestinationCurrent and the
 * BatchEnabled setter dereference it directly, so it must be assigned before they are used.
 * ImageAvailable checks engine readiness before touching either side.
 */
namespace Nextimage
{
    using IxnoRel.Settings.Group;
    using IxnoRel.Settings.Preset;
    using IxnoRel.StateMachine;
    using TELSALIA.Logic.IO.FileSystem;
    using Nextimage.Properties;

    public static class MainProvider
    {
        public static Helpers.PropertyCollection StateMachineProperties { get; set; }

        /// <summary>
        /// Uses null-conditional access, so it yields null when the selected operations object is
        /// missing, unlike the adjustment and destination properties, which would throw.
        /// </summary>
        public static GalretiaPresets Presets
        {
            get
            {
                if (StateMachineProperties.IsFileMode)
                {
                    return BusinessEngine.Instance.FileOperations?.Presets;
                }

                return BusinessEngine.Instance.ScanOperations?.Presets;
            }
        }

        public static AdjustBaseSettings ParamsAdjustCurrent
        {
            get
            {
                if (!StateMachineProperties.IsFileMode)
                {
                    return BusinessEngine.Instance.ScanOperations.ScannerSettings;
                }

                return BusinessEngine.Instance.FileOperations.AdjustmentSettings;
            }
        }

        public static DestinationSettings ParamsDestinationCurrent
        {
            get
            {
                if (!StateMachineProperties.IsFileMode)
                {
                    return BusinessEngine.Instance.ScanOperations.DestinationSettings;
                }

                return BusinessEngine.Instance.FileOperations.DestinationSettings;
            }
        }

        /// <summary>
        /// Before state machine properties exist, only scanner support decides. Once they are set,
        /// batching also requires scan mode, so in file mode this is false even when the scanner
        /// supports batch scanning.
        /// </summary>
        public static bool CanBatch
        {
            get
            {
                if (StateMachineProperties != null)
                {
                    return !StateMachineProperties.IsFileMode &&
                        BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface
                            .BatchScanningSupported;
                }

                return BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.BatchScanningSupported;
            }
        }


        /// <summary>
        /// The getter reads the stored preference in either mode. The setter does nothing in file
        /// mode; otherwise it updates both the preference and PathCounterTag.Batch so the two stay
        /// in step.
        /// </summary>
        public static bool BatchEnabled
        { 
           get
            {
                return BusinessEngine.Instance.GeneralOperations.PreferenceSettings.BatchMode
                    .Value;
            }
           set
            {
                if (StateMachineProperties.IsFileMode)
                {
                    return;
                }

                BusinessEngine.Instance.GeneralOperations.PreferenceSettings.BatchMode.Value =
                    value;
                PathCounterTag.Batch = value;
            }
        }

        /// <summary>
        /// Returns false until the engine instance is ready, so it can be polled during start-up
        /// without touching BusinessEngine.Instance.
        /// </summary>
        public static bool ImageAvailable
        {
            get
            {
                if (!BusinessEngine.IsInstanceReady)
                {
                    return false;
                }

                if (!StateMachineProperties.IsFileMode)
                {
                    return BusinessEngine.Instance.ScanOperations.HaveImportedScan;
                }

                return BusinessEngine.Instance.FileOperations.HaveLoadedFile;
            }
        }
    }
}
