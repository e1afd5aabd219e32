/*
 * Handles the prescan state of the scan state machine. It attaches its own handlers to the state
 * machine's prescanning enter and exit events and removes them in Close. OnEntering stops on
 * earlier errors or unsuitable scanner conditions, centres the scan area, sets fixed levels on the
 * prescan task engine and starts the scan asynchronously. OnExiting puts the region parameters
 * back, saves the detected size after a normal run, records whether a full or partial prescan is
 * available and reapplies any automatic size method without adding a history entry.
 */
using System;
using VelnetoScannerNameSpace;
using Galretia.BusinessEngine.TaskEngineWrapper;
using Galretia.BusinessEngine.DataManagerWrapper;
using GalretiaProperties;

namespace Galretia.BusinessEngine.StateMachine
{
    internal class Prescanning : ScanStateHandlerBase
    {
        /// <summary>
        /// Subscribes to the shared state machine's events, so Close must be called to detach this
        /// handler from it.
        /// </summary>
        internal Prescanning(GalretiaScanOperations scanOperations,
                             CommonOperationsVariables commonOperationsVars,
                             GalretiaBusinessLogicEvents events): base(scanOperations, commonOperationsVars, events)
        {
            // add our own event handler to things of interest
            CommonOperationsVars.TheStateMachine.EnteringPrescanning += new EventHandler(OnEntering);
            CommonOperationsVars.TheStateMachine.ExitingPrescanning += new EventHandler(OnExiting);
        }

        internal override void Close() 
        {
            // remove our own event handler to things of interest
            CommonOperationsVars.TheStateMachine.EnteringPrescanning -= new EventHandler(OnEntering);
            // A new delegate built from the same instance and method compares equal to the one
            // added, so -= removes the earlier subscription.
            CommonOperationsVars.TheStateMachine.ExitingPrescanning -= new EventHandler(OnExiting);
        }

        internal override void OnEntering(object sender, EventArgs e) 
        {
            // Set first, so it is already false when one of the checks below returns early.
            CommonOperationsVars._TaskNotStarted = false;
            CommonOperationsVars._inStateGroup = StateGroup.StateGroupScan;

            // An error left over from an earlier step cancels the scan before anything is sent to
            // the task engine.
            if (CommonOperationsVars._bUnresolvedError)
            {
                ScanOperations.CleanupAndCancelScan();
                return;
            }

            // Prescanning is refused when the paper guide is extended while soft load is both
            // supported and switched on; the user interface is told and the scan is cancelled.
            if (ScanOperations.TheScannerSpecs.IsPaperGuideInExtendedPosition &&
                ScanOperations.TheScannerSpecs.SoftLoadSupported &&
                ScanOperations.TheScannerParams.SoftLoad.Value)
            {
                Events.FireNotifyPrescanNotAllowed();
                ScanOperations.CleanupAndCancelScan();
                return;
            }

            // If either readiness check fails, the method stops before the task engine is
            // configured or started.
            if (!ScanOperations.CheckReadyForScanning())
                return;

            if (!ScanOperations.CheckIsScannerAdjustingReady())
                return;

            ScanOperations.ResetDetailScans();
            ScanOperations.GeneralOperations.ResetAnalysisFlags();

            /* 
             * send Prescan to the task engine
             */

            // in case the numscanregions were whacked on'em...place back at default
            if (ScanOperations.TheRegionParams.NumScanRegions <= 1 && !ScanOperations._bFinalScan)
            {
                // With at most one region and no final scan, the area is centred; history is
                // switched off so the offset change is not recorded, then put back to its earlier
                // setting.
                bool bSaveHistory = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
                HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

                // Centres the width within the scanner's maximum width; for example a MaxWidth of
                // 8500 and a Width of 6000 give an XOffset of 1250.
                ScanOperations.TheOriginalParams.XOffset.Value =
                    (ScanOperations.TheScannerSpecs.MaxWidth - ScanOperations.TheOriginalParams.Width.Value) / 2;
                ScanOperations.TheOriginalParams.YOffset.Value = 0;

                HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bSaveHistory;

            }

            // set cache location in case user switched drives
            ScanOperations.PrescanTE.SetProperty("TE_DataManagerCachePath", 
                                                 ScanOperations.GeneralOperations.ThePreferenceParams.DataManagerCacheLocation.Value);

            // set some parameters for prescanning
            ScanOperations.PrescanTE.SetProperty("galretiaScannerProp_propWhitePoint", 255);
            // Together with the white point above, these give the prescan fixed levels (black at
            // 0, gamma 1.0) plus the scanner's colour space.
            ScanOperations.PrescanTE.SetProperty("galretiaScannerProp_propBlackPoint", 0);
            ScanOperations.PrescanTE.SetProperty("galretiaScannerProp_propGammaValue", 1.0);
            ScanOperations.PrescanTE.SetProperty("galretiaScannerProp_propColorSpaceType", ScanOperations.TheScannerSpecs.ColorSpace);

            // Starts the scan and returns at once; the task runs asynchronously, so OnEntering
            // ends while it is still going.
            ScanOperations.PrescanTE.DoTaskAsync(TaskEngine.Task.ScanToDataManager);
        }

        internal override void OnExiting(object sender, EventArgs e)
        {
            // The top offset is cleared only when no unresolved error is pending.
            if (!CommonOperationsVars._bUnresolvedError)
            {
                // clearout the top offset hack if present
                ScanOperations.TheScannerSpecs.ClearNoFlashMediaTopOffset();
            }

            // reset the left/top offset if it was adjusted for centering prescan.
            ScanOperations.TheRegionParams.Reset();
            ScanOperations.TheRegionParams.ForceNotifyParams();
            
            // The detected size is saved only after a normal run: no unresolved error, task
            // started, not cancelled, and auto-update enabled.
            if (!CommonOperationsVars._bUnresolvedError && !CommonOperationsVars._TaskNotStarted && !ScanOperations.PrescanTE.TaskCanceled &&
                ScanOperations.GeneralOperations._bEnableAutoUpdateAutoSize)
                  ScanOperations.m_detection.SizeSave(ScanOperations.GeneralOperations.ActivePrescanResolution, ScanOperations.TheScannerSpecs.ScannerType);

            // Exactly one of the two availability flags ends up true, depending on whether a
            // full-length prescan was used.
            if (ScanOperations._bUsingFullLengthPrescan)
            {
                ScanOperations.FullPrescanAvailable = true;
                ScanOperations.PartialPrescanAvailable = false;
            }
            else
            {
                ScanOperations.FullPrescanAvailable = false;
                ScanOperations.PartialPrescanAvailable = true;
            }

            // The current automatic size method is applied again with AddNextToHistory off, so the
            // change is not recorded. The flag is set to true afterwards, not back to its previous
            // value. Size methods other than these three are left unchanged.
            if (ScanOperations.m_detection.SizeDetected)
            {
                if (ScanOperations.TheOriginalParams.SizeMethod.Value == SIZEMETHOD.AUTOSIZE)
                {
                    HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
                    ScanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(SIZEMETHOD.AUTOSIZE);
                    HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;

                }
                else if (ScanOperations.TheOriginalParams.SizeMethod.Value == SIZEMETHOD.AUTOWIDTH)
                {
                    HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
                    ScanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(SIZEMETHOD.AUTOWIDTH);
                    HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
                }
                else if (ScanOperations.TheOriginalParams.SizeMethod.Value == SIZEMETHOD.AUTOLENGTH)
                {
                    HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
                    ScanOperations.InputOutputSizePolicy.ChangeInputSizeMethod(SIZEMETHOD.AUTOLENGTH);
                    HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
                }
            }
        }
    }
}
