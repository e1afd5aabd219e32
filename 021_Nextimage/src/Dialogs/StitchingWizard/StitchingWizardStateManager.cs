/*
 * Drives a multi-pass stitching scan as a state machine over StitchingStateEnum, for two scanner
 * families that differ in illustrations and scan geometry. The owner subscribes to TaskComplete,
 * calls StartScan once per pass, and reads GetIllustrationText and GetIllustrationImage to show
 * what to do next. StartScan advances into a Processing state and starts a transfer on the shared
 * task engine. Its completion flows through TaskEngine_TaskCompleted, which advances again,
 * notifies the owner, or starts the alignment step. While the instance lives, engine errors are
 * redirected to it and reported through ErrorOccurred. Dispose restores the engine's normal error
 * handling.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using IxroRo;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.Settings;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using static IxnoRel.TaskEngine.Property.ScannerFamily;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.TaskWrapper.Scanner;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Nextimage.Properties;
using Task = System.Threading.Tasks.Task;

namespace Nextimage.Dialogs.StitchingWizard
{
    public class StitchingWizardStateManager : IDisposable
    {
        private bool disposed;
        private readonly ITaskEngine taskEngine;
        public StitchingStateEnum State;
        /// <summary>
        /// Overwritten in the constructor. True when two passes cover the wanted width, false when
        /// three are needed.
        /// </summary>
        private readonly bool onlyTwoPatchedRequired = true;
        /// <summary>
        /// Folder that receives the per-pass TIFF files. It is emptied in the constructor, so each
        /// new wizard starts without files from an earlier run.
        /// </summary>
        private readonly string workPath = Path.Combine(LogicPaths.Temp, @"Stitching\");

        public StitchingWizardStateManager()
        {
            State = StitchingStateEnum.BeforeFirstScan;
            taskEngine = BusinessEngine.Instance.TaskEngine;
            // Subscribing here and switching to Redirect mode hands engine errors to this instance
            // until DisposeManagedResources undoes both. Without the subscription, redirected
            // errors would have no handler.
            taskEngine.ErrorOccurredRedirect += TaskEngine_OnErrorOccured;
            taskEngine.ErrorHandlerMode = TaskErrorHandlerModeType.Redirect;
            // Two passes are enough when two full scanner widths exceed the wanted width by at
            // least two inches of overlap. Example in inches: maxWidth 25 and wantedWidth 46 give
            // 50 - 46 = 4 ≥ 2, so true. With wantedWidth 49 the difference is 1, so three passes
            // are used.
            onlyTwoPatchedRequired = 2.0 * maxWidth - wantedWidth >= 2.0 * oneInch;
            FileUtility.CleanFolder(workPath);
        }


        ~StitchingWizardStateManager()
        {
            // The finalizer path passes false, so the engine's error mode and event subscription
            // are not restored. Only an explicit Dispose does that.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    DisposeManagedResources();
                }
                disposed = true; 
            }
        }
        
        /// <summary>
        /// Reverts the constructor's engine changes. It goes through BusinessEngine.Instance, not
        /// the cached taskEngine field.
        /// </summary>
        public void DisposeManagedResources()
        {
            BusinessEngine.Instance.TaskEngine.ErrorHandlerMode = TaskErrorHandlerModeType.Normal;
            BusinessEngine.Instance.TaskEngine.ErrorOccurredRedirect -= TaskEngine_OnErrorOccured;
        }

        /// <summary>
        /// These properties are read from the BusinessEngine singleton on every access, so the
        /// geometry and settings below always reflect the current scanner and scan settings.
        /// </summary>
        private GalretiaScanOperations so => BusinessEngine.Instance.ScanOperations;
        private GalretiaGeneralOperations go => BusinessEngine.Instance.GeneralOperations;

        private ImageStitchingType stitchingType => so.ScannerPropertyInterface.Family.ImageStitchingSupport;
        private double maxWidth => so.ScannerPropertyInterface.MaxWidth;
        private double maxLength => so.ScannerPropertyInterface.MaxLength;
        private double wantedWidth => so.OriginalSettingsScan.Width.Value;
        private double wantedLength => so.OriginalSettingsScan.Length.Value;
        /// <summary>
        /// One inch expressed in the current scan unit. All widths and offsets in this class are in
        /// that unit until StartScan converts them.
        /// </summary>
        private double oneInch => GalretiaUnits.Scan.ConvertToCurrent(1.0, unitType.inch);

        public event EventHandler<TaskError> TaskComplete;
        public event EventHandler<TaskError> ErrorOccurred;

        #region Public methods
        /// <summary>
        /// Private despite the region name. Finished wraps to BeforeFirstScan, and every other
        /// state moves to the next enum value, so the enum's declaration order defines the wizard's
        /// step order.
        /// </summary>
        private void AdvanceState()
        {
            // move to the next step in the logic
            if (State == StitchingStateEnum.Finished)
            {
                State = StitchingStateEnum.BeforeFirstScan;
            }
            else {
                ++State;
            }
        }

        public string GetIllustrationText()
        {
            switch (stitchingType)
            {
                case ImageStitchingType.v1_eFLEX:
                    return GetIFlexText();
                case ImageStitchingType.v2_Flatwing:
                    return GetFlatWingText();
            }
            // Unsupported stitching types get an empty text, whereas GetIllustrationImage throws
            // for them.
            return string.Empty;
        }

        string GetFlatWingText()
        {
            var isTouchMode = AppMode.TouchMode;
            switch (State)
            {
                case StitchingStateEnum.BeforeFirstScan:
                    // Only the first prompt includes the pass count, filled into the resource
                    // string's placeholder.
                    var numberOfScans = onlyTwoPatchedRequired ? 2 : 3;
                    return !isTouchMode
                        ? string.Format(Resources.StitchingWizardStateManager_FlatWingIllustrationText1, numberOfScans)
                        : string.Format(Resources.StitchingWizardStateManager_TouchFlatWingIllustrationText1, numberOfScans);
                case StitchingStateEnum.BeforeSecondScan:
                // Flatwing shows the same second prompt before the second and third passes. eFlex
                // has a separate third text.
                case StitchingStateEnum.BeforeThirdScan:
                    return !isTouchMode
                        ? string.Format(Resources.StitchingWizardStateManager_FlatWingIllustrationText2)
                        : string.Format(Resources.StitchingWizardStateManager_TouchFlatWingIllustrationText2);
                default:
                    return string.Empty;
            }
        }

        string GetIFlexText()
        {
            var isTouchMode = AppMode.TouchMode;
            switch (State)
            {
                case StitchingStateEnum.BeforeFirstScan:
                    var numberOfScans = onlyTwoPatchedRequired ? 2 : 3;
                    return !isTouchMode
                        ? string.Format(Resources.StitchingWizardStateManager_IFlexIllustrationText1, numberOfScans)
                        : string.Format(Resources.StitchingWizardStateManager_TouchIFlexIllustrationText1, numberOfScans);
                case StitchingStateEnum.BeforeSecondScan:
                    return !isTouchMode
                        ? string.Format(Resources.StitchingWizardStateManager_IFlexIllustrationText2)
                        : string.Format(Resources.StitchingWizardStateManager_TouchIFlexIllustrationText2);
                case StitchingStateEnum.BeforeThirdScan:
                    return !isTouchMode
                        ? string.Format(Resources.StitchingWizardStateManager_IFlexIllustrationText3)
                        : string.Format(Resources.StitchingWizardStateManager_TouchIFlexIllustrationText3);
                default:
                    return string.Empty;
            }
        }

        public Image GetIllustrationImage()
        {
            switch (stitchingType)
            {
                case ImageStitchingType.v1_eFLEX:
                    return GetIFlexImage();
                case ImageStitchingType.v2_Flatwing:
                    return GetFlatWingImage();
            }
            // Reached for any stitching type other than the two handled above.
            throw new ArgumentOutOfRangeException();
        }

        private Image GetIFlexImage()
        {
            switch (State)
            {
                case StitchingStateEnum.BeforeFirstScan:
                    return Resources.scanIFlex1Open;
                case StitchingStateEnum.ProcessingFirstScan:
                    return Resources.scanIFlex1Closed;
                case StitchingStateEnum.BeforeSecondScan:
                    return Resources.scanIFlex2Open;
                case StitchingStateEnum.ProcessingSecondScan:
                    return Resources.scanIFlex2Closed;
                case StitchingStateEnum.BeforeThirdScan:
                    return Resources.scanIFlex3Open;
                case StitchingStateEnum.ProcessingThirdScan:
                    return Resources.scanIFlex3Closed;
                case StitchingStateEnum.Finished:
                         // The final picture matches the last pass actually taken: pass 2 when
                         // only two are required, otherwise pass 3.
                         return onlyTwoPatchedRequired ? Resources.scanIFlex2Closed : Resources.scanIFlex3Closed;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private Image GetFlatWingImage()
        {
            switch (State)
            {
                case StitchingStateEnum.BeforeFirstScan:
                    return Resources.IQ_FLEX_Load1;
                case StitchingStateEnum.ProcessingFirstScan:
                    return Resources.IQ_FLEX_Scan1;
                case StitchingStateEnum.BeforeSecondScan:
                case StitchingStateEnum.BeforeThirdScan:
                return Resources.IQ_FLEX_Load2;
                case StitchingStateEnum.ProcessingSecondScan:
                case StitchingStateEnum.ProcessingThirdScan:
                    return Resources.IQ_FLEX_Scan2;
                case StitchingStateEnum.Finished:
                    return Resources.IQ_FLEX_Scan2;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void Cancel()
        {
            // All Wait calls block the caller until the engine task ends.
            switch (State)
            {
                case StitchingStateEnum.BeforeFirstScan:
                case StitchingStateEnum.BeforeSecondScan:
                case StitchingStateEnum.BeforeThirdScan:
                    // we are at the beginning, simply close the wizard
                    taskEngine.CloseStitchWizard(true).Wait();
                    break;
                case StitchingStateEnum.ProcessingFirstScan:
                case StitchingStateEnum.ProcessingSecondScan:
                case StitchingStateEnum.ProcessingThirdScan:
                    // cancel only the transfer and close the wizard
                    taskEngine.CancelTransfer().Wait();
                    taskEngine.CloseStitchWizard(true).Wait();
                    break;
                // Once stitching has started or finished there is nothing to abort, so cancelling
                // does nothing.
                case StitchingStateEnum.ProcessingStitching:                    
                case StitchingStateEnum.Finished:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void StartScan()
        {
            // Pass results are reported only through TaskComplete. Without a subscriber, the
            // wizard could never learn that a pass ended.
            if (TaskComplete == null)
            {
                throw new Exception(
                    "The 'TaskComplete' event must be connected prior starting a scan - otherwise the logic won't work!");
            }
            
            // Moves from a Before state to the matching Processing state. The offset, width and
            // last-scan checks below read the new state.
            AdvanceState();

            // create new scan options -- these values are specific for the stitching wizard
            var options = TransferOptions.Default;

            // source options
            options.sourceOptions.source = TransferSourceType.Scanner;
            options.sourceOptions.scannerOptions.originalPosition = OriginalPositionType.InFeeder;
            options.sourceOptions.scannerOptions.colorDepth = so.ScannerSettings.GetColorDepth();
            options.sourceOptions.scannerOptions.resolutionMethod = so.ScannerPropertyInterface.IsDemoScanner
                ? TELSALIA.Logic.TaskWrapper.Scanner.ResolutionMethodType.Default
                : so.ScannerSettings.ResolutionMethod.Value.ToTaskType();
            options.sourceOptions.scannerOptions.Dpi = so.ScannerSettings.Resolution.Value;
            options.sourceOptions.scannerOptions.exposuresPerLine = so.ScannerSettings.GetUsedExposuresPerLine();

            // An automatic length scans the scanner's full length instead of the original's.
            var length = so.OriginalSettingsScan.SizeMethod.Value == SizeMethodType.AUTOLENGTH
                ? maxLength
                : wantedLength;
            // Returns (x offset, width) in the current unit for the current pass. Each value is
            // then converted to inches and scaled by 1000. For example, 24 inches becomes 24000.
            // The checked casts throw OverflowException instead of wrapping when a value exceeds
            // the int range.
            var offset = GetOffsetAndWidth();
            options.sourceOptions.scannerOptions.xOffset = checked((int)(GalretiaUnits.Scan.ConvertFromCurrent(offset.Item1, unitType.inch) * 1000));
            options.sourceOptions.scannerOptions.width = checked((int)(GalretiaUnits.Scan.ConvertFromCurrent(offset.Item2, unitType.inch) * 1000));
            options.sourceOptions.scannerOptions.yOffset = 0;
            options.sourceOptions.scannerOptions.length = checked((int)(GalretiaUnits.Scan.ConvertFromCurrent(length, unitType.inch) * 1000));
            options.sourceOptions.scannerOptions.colorSpace = so.ScannerSettings.ScanBitMode == ScanBitModeType.SCANMODE_8BIT
                ? 0
                : 255;

            // For stitching we should just use the settings seen on the scan setup panel (so we ignore the MedioOffset settings on the calibration page)
            options.sourceOptions.scannerOptions.mediaOffsetTop = checked((int)so.ScannerSettings.TopOffset.RawValue);
            options.sourceOptions.scannerOptions.mediaOffsetBottom = checked((int)so.ScannerSettings.BottomOffset.RawValue);
            options.sourceOptions.scannerOptions.mediaOffsetLeft = checked((int)so.ScannerSettings.LeftOffset.RawValue);


            // target options
            var scanType = so.DestinationSettings.Destination.IsPrinter()
                ? ScanType.Copy
                : ScanType.Scan;

            // With two passes the second is the last; otherwise the third is. This flag is passed
            // on to the accounting record.
            var isLastScan = State == StitchingStateEnum.ProcessingSecondScan && onlyTwoPatchedRequired ||
                             State == StitchingStateEnum.ProcessingThirdScan;
            options.targetOptions.target = TransferTargetType.File1File;
            options.targetOptions.file1.baseOptions.outputPath = workPath;
            options.targetOptions.file1.fileFormat = TELSALIA.Logic.TaskWrapper.File.FileFormatType.FILETYPE_TIFF;
            options.targetOptions.file1.StitchOptions.rotateWhenStitching = so.ScannerPropertyInterface.Family.ImageStitchingSupport ==
                                                                            ImageStitchingType.v1_eFLEX;

            // memory writer
            string dataManagerCacheLocation = go.PreferenceSettings.DataManagerCacheLocation.Value;
            options.memoryWriterOptions.cachePath = Path.Combine(dataManagerCacheLocation, "GS.Memory.dmp");
            options.memoryWriterOptions.memoryLimitPercent = (float)go.PreferenceSettings.DataManagerMemoryLimitPercent.Value;
            options.transferType = TransferType.Once;

            // Copy-versus-scan was read from the destination just above, before it is overwritten
            // with Memory here. Swapping these steps would always record a Scan.
            so.DestinationSettings.Destination = DestinationType.Memory; 
            so.SetAccountingScanRecord(scanType, taskEngine.PropertyInterface, true, isLastScan);
            // final destination is a file
            taskEngine.StitchWizardTransfer(options)
                .ContinueWith(x => TaskEngine_TaskCompleted(this, ResultOf(x)));
        }

        private Tuple<double, double> GetOffsetAndWidth()
        {
            switch (stitchingType)
            {
                case ImageStitchingType.v1_eFLEX:
                    return GetOffsetAndWidth_eFlex();
                case ImageStitchingType.v2_Flatwing:
                default:
                    return GetOffsetAndWidth_Flatwing();
            }
        }

        private Tuple<double, double> GetOffsetAndWidth_eFlex()
        {
            switch (State)
            {
                case StitchingStateEnum.ProcessingFirstScan:
                case StitchingStateEnum.ProcessingSecondScan:
                    // For the first two passes, each pass covers half the wanted width plus one
                    // inch of overlap. When three passes are needed, each instead covers the full
                    // scanner width. Example: wantedWidth 46 gives a width of 24 with a zero
                    // offset.
                    return Tuple.Create(0.0, onlyTwoPatchedRequired ? (wantedWidth / 2) + oneInch : maxWidth);
                case StitchingStateEnum.ProcessingThirdScan:
                    // The third eFlex pass starts four inches before the middle of the original.
                    return Tuple.Create(wantedWidth / 2 - (4 * oneInch), wantedWidth - (32 * oneInch));
                default:
                    return Tuple.Create(0.0, 0.0);
            }
        }

        private Tuple<double, double> GetOffsetAndWidth_Flatwing()
        {
            // Flatwing widths grow by how far the scanner's maximum width exceeds 18 inches. The
            // second pass is placed so that it ends at the scanner's maximum width.
            var offset = maxWidth - GalretiaUnits.Scan.ConvertToCurrent(18, unitType.inch);
            var width =  wantedWidth/2 + offset;
            switch (State)
            {
                case StitchingStateEnum.ProcessingFirstScan:
                    return Tuple.Create(0.0, width);
                case StitchingStateEnum.ProcessingSecondScan:
                    return Tuple.Create(maxWidth - width, width);
                case StitchingStateEnum.ProcessingThirdScan:
                default:
                    return Tuple.Create(0.0, 0.0);
            }
        }
        
        private void CalculateAlignment()
        {
            // Passing false asks the engine to close the wizard without cancelling. Its result
            // re-enters TaskEngine_TaskCompleted in the state that follows the last scan pass.
            taskEngine.CloseStitchWizard(false).ContinueWith(x => TaskEngine_TaskCompleted(this, ResultOf(x)));
        }

        /// <summary>
        /// A faulted or cancelled task has no result to read, so it is reported as cancelled.
        /// </summary>
        private static TaskError ResultOf(Task<TaskError> task)
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, "Stitching task did not complete: " + task.Exception);
                // Reading Result on a faulted task would throw inside the continuation. A
                // synthetic cancelled error reaches subscribers instead.
                return new TaskError { Canceled = true };
            }
            return task.Result;
        }
        #endregion

        #region Event handler
        private void TaskEngine_TaskCompleted(object sender, TaskError error)
        {
            // A cancelled result is forwarded without changing State.
            if (error.Canceled)
            {
                TaskComplete?.Invoke(sender, error);
                return;
            }

            switch (State)
            {
                case StitchingStateEnum.ProcessingFirstScan:
                    {   
                        // move to next state
                        AdvanceState();
                        TaskComplete?.Invoke(sender, error);
                        break;
                    }
                case StitchingStateEnum.ProcessingSecondScan:
                    {
                        // process the third image when 3 images are required
                        if (onlyTwoPatchedRequired)
                        {
                            State = StitchingStateEnum.ProcessingThirdScan;
                            goto case StitchingStateEnum.ProcessingThirdScan;
                        }
                        AdvanceState();
                        TaskComplete?.Invoke(sender, error);
                        break;
                    }
                case StitchingStateEnum.ProcessingThirdScan:
                    AdvanceState();
                    // No TaskComplete here. The owner is notified once alignment completes and
                    // this handler runs again in the ProcessingStitching state.
                    CalculateAlignment();
                    break;
                case StitchingStateEnum.ProcessingStitching:
                    AdvanceState();
                    TaskComplete?.Invoke(sender, error); // return to scan setup panel
                    break;
                default:
                    // A completion arriving in a Before or Finished state throws from inside the
                    // task continuation, not on the caller's thread.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void TaskEngine_OnErrorOccured(object sender, TaskError error)
        {
            // Closes the wizard with cancel before reporting, so subscribers see the error only
            // after the engine's stitch session has ended.
            taskEngine.CloseStitchWizard(true).Wait();
            ErrorOccurred?.Invoke(this, error);
        }

        #endregion
    }
}
