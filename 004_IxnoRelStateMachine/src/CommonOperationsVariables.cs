/*
 * Holds shared flags for the state machine: the current state group, run and error status, the
 * expected byte count, and which engines must be initialized and which already are. A new instance
 * starts in the Scan group and requires both the scan-copy and file engines, with neither yet
 * initialized. IsInitialized therefore reports false until both engine flags are set.
 */
namespace IxnoRel.StateMachine
{
    public class CommonOperationsVariables
    {  
        internal CommonOperationsVariables()
        {            
            CurrentStateGroup = StateGroup.Scan;

            InitializeScanCopy = true;
            InitializeFile = true;

            ScanEngineInitialized = false;
            FileEngineInitialized = false;

        }

        /// <summary>
        /// Gets or sets the current state group
        /// </summary>
        internal StateGroup CurrentStateGroup { get; set; }


        #region Running
        /// <summary>
        /// Gets or sets if a task is not started.
        /// </summary>
        /// <value>
        ///   <c>true</c> if task is not started; otherwise, <c>false</c>.
        /// </value>
        internal bool TaskNotStarted { get; set; }

        internal bool BusyAnalysing { get; set; }
        #endregion

        #region Copy Data
        internal long ExpectedTotalBytes { get; set; }
        #endregion

        #region Error
        internal bool UnresolvedError { get; set; }
        #endregion

        #region Initialization
        internal bool ScanEngineInitialized { get; set; }
        internal bool FileEngineInitialized { get; set; }

        internal bool InitializeScanCopy { get; set; }
        internal bool InitializeFile { get; set; }        

        /// <summary>
        /// An engine only counts when its Initialize flag is set. For example, InitializeScanCopy
        /// true, InitializeFile false and ScanEngineInitialized true gives true even though
        /// FileEngineInitialized is false; setting InitializeFile back to true makes the result
        /// false.
        /// </summary>
        internal bool IsInitialized()
        {
            if (InitializeScanCopy)
            {
                if (!ScanEngineInitialized)
                {
                    return false;
                }
            }

            if (InitializeFile)
            {
                if (!FileEngineInitialized)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

    }
}
