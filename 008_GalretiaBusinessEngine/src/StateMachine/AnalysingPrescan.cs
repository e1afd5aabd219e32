/*
 * Runs one queued analysis per pass through the analysing-prescan state. On entry it pops the next
 * task from the detection stack, picks the task engine for it, sizes the detector and starts the
 * task asynchronously. On exit it saves and applies the result through the general operations,
 * clears the busy flag and starts the next queued analysis. The stack is shared through
 * ScanOperations.m_detection, so each entry consumes one item and each exit moves on to the
 * following one.
 */
namespace Galretia.BusinessEngine.StateMachine
{
    using System;

    using CTXPROPERTYINTERFACESCOMPLib;

    using Galretia.BusinessEngine.TaskEngineWrapper;

    class AnalysingPrescan : ScanStateHandlerBase
    {
        // --------------------------------------------------------------------
        // Constructor //
        // --------------------------------------------------------------------
        #region Constructor

        internal AnalysingPrescan(GalretiaScanOperations scanOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
            : base(scanOperations, commonOperationsVars, events)
        {
            // Handlers stay attached until Close removes them with equal delegates.
            this.CommonOperationsVars.TheStateMachine.EnteringAnalysingPrescan += new EventHandler(this.OnEntering);
            this.CommonOperationsVars.TheStateMachine.ExitingAnalysingPrescan += new EventHandler(this.OnExiting);
        }

        #endregion

        // --------------------------------------------------------------------
        // Events //
        // --------------------------------------------------------------------
        #region Events

        internal override void Close()
        {
            this.CommonOperationsVars.TheStateMachine.EnteringAnalysingPrescan -= new EventHandler(this.OnEntering);
            this.CommonOperationsVars.TheStateMachine.ExitingAnalysingPrescan -= new EventHandler(this.OnExiting);
        }

        /// <summary>
        /// Takes exactly one task from DetectorStack per entry into currentAnalysis; the remaining
        /// items stay on the stack until the exit handler schedules the next one.
        /// </summary>
        internal override void OnEntering(object sender, EventArgs e)
        {
            // Turn flags up
            this.CommonOperationsVars._TaskNotStarted = false;
            // Entering marks the task as started and makes the scan state group current.
            this.CommonOperationsVars._inStateGroup = StateGroup.StateGroupScan;

            // Take from the stack only the first analysis that should be processed
            this.ScanOperations.m_detection.currentAnalysis = this.ScanOperations.m_detection.DetectorStack.Pop();

            TaskEngine engine;

            // White point, black point and gray balance run on their own detection setup engines,
            // sized from that setup; LUT and every other task run on PrescanTE, sized from
            // TheOriginalParams.
            switch (this.ScanOperations.m_detection.currentAnalysis)
            {
                case TaskEngine.Task.DetectWhitePoint:
                    engine = this.ScanOperations.GeneralOperations.DetectionSetupWhitePoint.Engine;

                    GalretiaOperationsBase.UpdateDetectorSize(this.ScanOperations.GeneralOperations.DetectionSetupWhitePoint);
                    break;

                case TaskEngine.Task.DetectBlackPoint:
                    engine = this.ScanOperations.GeneralOperations.DetectionSetupBlackPoint.Engine;

                    GalretiaOperationsBase.UpdateDetectorSize(this.ScanOperations.GeneralOperations.DetectionSetupBlackPoint);
                    break;

                case TaskEngine.Task.DetectGrayBalance:
                    engine = this.ScanOperations.GeneralOperations.DetectionSetupGrayBalance.Engine;

                    GalretiaOperationsBase.UpdateDetectorSize(this.ScanOperations.GeneralOperations.DetectionSetupGrayBalance);

                    // Gray balance also takes the scanner's current Gamma as its base, set on the
                    // engine after sizing.
                    this.ScanOperations.GeneralOperations.DetectionSetupGrayBalance.Engine.SetProperty("TE_DetectorBaseGamma", this.ScanOperations.TheScannerParams.Gamma.Value);

                    break;

                case TaskEngine.Task.DetectLUT:
                    engine = this.ScanOperations.PrescanTE;

                    // The LUT task gets the wanted colour count and a fixed 24-bit RGB mode before
                    // the detector is sized.
                    this.ScanOperations.PrescanTE.SetProperty("TE_IndexColorCountMedianCut", this.ScanOperations.TheScannerParams.AutoIndexedWantedNumberOfColor.Value);
                    this.ScanOperations.PrescanTE.SetProperty("FM_propMode", "ModeRGB24bit");

                    GalretiaOperationsBase.UpdateDetectorSize(this.ScanOperations.PrescanTE, this.ScanOperations.TheOriginalParams);
                    break;

                default:
                    engine = this.ScanOperations.PrescanTE;

                    GalretiaOperationsBase.UpdateDetectorSize(this.ScanOperations.PrescanTE, this.ScanOperations.TheOriginalParams);
                    break;
            }
            // Start analysis
            engine.DoTaskAsync(this.ScanOperations.m_detection.currentAnalysis);
        }

        internal override void OnExiting(object sender, EventArgs e)
        {
            // The result is saved and applied before the busy flag drops and before the next
            // analysis is started, so a following analysis begins only after this one's result has
            // been applied.
            this.ScanOperations.GeneralOperations.SaveAndApplyAnalysis(this.ScanOperations.m_detection, this.ScanOperations.TheScannerParams);

            // Turn flags down
            this.CommonOperationsVars._busyAnalysing = false;

            // From all the analysis than needed to be performed, schedule the eventual next one
            this.ScanOperations.GeneralOperations.StartQueuedAnalysis();
        }

        #endregion
    }
}
