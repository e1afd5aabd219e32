/*
 * Runs the stitching workflow as a state machine over StitchingStateEnum: one scanner transfer per
 * partial scan, then a document close that performs the stitching. StartScan advances State and
 * builds transfer options whose offset and width depend on the step and on whether two or three
 * patches are needed. It then records accounting and starts a transfer into a temporary work
 * folder. Each transfer or close continuation calls TaskEngine_TaskCompleted, which advances State
 * and then either raises TaskComplete for the form or starts the stitching step. While the manager
 * is alive, task engine errors reach its ErrorOccurred event; Dispose restores the engine's
 * default error handling.
 */
using System;
using System.Drawing;
using System.IO;
using IxnoRel.Primitives;
using IxnoRel.Primitives.IO;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.Settings;
using IxnoRel.TaskEngine;
using TELSALIA.Logic.TaskWrapper.Scanner;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Nextimage.Properties;


namespace Nextimage.Dialogs.StitchingWizard
{
    public class StitchingWizardStateManager : IDisposable
    {
        #region Variables

        #region Members and Properties

        private bool disposed;
        /// <summary>
        /// Set in the constructor from the original's width: true means two partial scans, false
        /// means three.
        /// </summary>
        private readonly bool onlyTwoPatchedRequired = true;

        private readonly ITaskEngine taskEngine;

        /// <summary>
        /// Every transfer writes its bitmap here, and the constructor empties it first.
        /// </summary>
        private readonly string workPath = Path.Combine(LogicPaths.Temp, "Stitching\\");

        #endregion Members and Properties

        #endregion Variables

        #region Public Members

        /// <summary>
        /// Read by the form to choose its display; it is changed only by StartScan, AdvanceState
        /// and TaskEngine_TaskCompleted.
        /// </summary>
        public StitchingStateEnum State;
        #endregion

        #region C'Tors
        /// <summary>
        /// Default CTOR
        /// </summary>
        public StitchingWizardStateManager()
        {
            this.State = StitchingStateEnum.BeforeFirstScan;

            // search taskEngine and connect event handler
            this.taskEngine = BusinessEngine.Instance.TaskEngine;
            this.taskEngine.ErrorOccurredRedirect += TaskEngine_OnErrorOccured;
            // The engine gives no feedback of its own and redirects errors to
            // TaskEngine_OnErrorOccured, so the form shows the message; DisposeManagedResources
            // reverts both settings.
            this.taskEngine.ErrorHandlerMode = TaskErrorHandlerModeType.No_UserFeedback_ErrorRedirect;

            double origLength = IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.Width.Value;

            // Example: a 30 inch original gives true (two scans), a 36 inch original gives false
            // (three scans), and exactly 34 inches still counts as two.
            this.onlyTwoPatchedRequired = CtxUnits.Scan.ConvertFromCurrent(origLength,unitType.Inch) <= 34;

            // Clears bitmaps left by earlier sessions before this session's transfers write here.
            FileUtility.CleanFolder(this.workPath);
        }

        /// <summary>
        /// Dispose(false) only sets the flag, so the event and mode reset happen only through an
        /// explicit Dispose.
        /// </summary>
        ~StitchingWizardStateManager()
        {
            this.Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated Dispose calls reset the engine only once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.DisposeManagedResources();
                }

                this.disposed = true;
            }
        }

        #endregion IDisposable Members

        /// <summary>
        /// Public, so it can be called directly, but a direct call does not set disposed.
        /// </summary>
        public void DisposeManagedResources()
        {
            // find and disconnect from task engine 
            BusinessEngine.Instance.TaskEngine.ErrorHandlerMode = TaskErrorHandlerModeType.Default;
            BusinessEngine.Instance.TaskEngine.ErrorOccurredRedirect -= TaskEngine_OnErrorOccured;
        }

        #endregion C'Tors

        #region EventHandlers

        public event EventHandler<TaskError> TaskComplete;
        public event EventHandler<TaskError> ErrorOccurred;

        #endregion EventHandlers

        #region Private

        /// <summary>
        /// State++ steps to the next enum value, so the flow depends on the declaration order. Each
        /// Before state must be followed by its Processing state, and ProcessingThirdScan by
        /// ProcessingStitching and then Finished. Advancing from Finished wraps to BeforeFirstScan.
        /// </summary>
        private void AdvanceState()
        {
            if (this.State == StitchingStateEnum.Finished)
            {
                this.State = StitchingStateEnum.BeforeFirstScan;
                return;
            }

            this.State++;
        }

        #region Scan

        #region GUI

        public string GetIllustrationText()
        {
            switch (this.State)
            {
                case StitchingStateEnum.BeforeFirstScan:
                    {
                        // The first prompt tells the user how many patches to scan; the patch
                        // count and a newline are the format arguments.
                        int hmPatches = this.onlyTwoPatchedRequired ? 2 : 3;
                        return string.Format(Resources.StitchingWizardStateManager_GetIllustrationText_Scan1, hmPatches, Environment.NewLine);
                    }

                case StitchingStateEnum.BeforeSecondScan:
                    {
                        return string.Format(Resources.StitchingWizardStateManager_GetIllustrationText_Scan2, Environment.NewLine);
                    }

                case StitchingStateEnum.BeforeThirdScan:
                    {
                        return string.Format(Resources.StitchingWizardStateManager_GetIllustrationText_Scan3, Environment.NewLine);
                    }

                // Processing and Finished states have no prompt; the form asks for text only in
                // Before states.
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        public Image GetIllustrationImage()
        {
            switch (this.State)
            {
                case StitchingStateEnum.BeforeFirstScan:
                    {
                        return Resources.scanIFlex1Open;
                    }

                case StitchingStateEnum.ProcessingFirstScan:
                    {
                        return Resources.scanIFlex1Closed;
                    }

                case StitchingStateEnum.BeforeSecondScan:
                    {
                        return Resources.scanIFlex2Open;
                    }

                case StitchingStateEnum.ProcessingSecondScan:
                    {
                        return Resources.scanIflex2Closed;
                    }

                case StitchingStateEnum.BeforeThirdScan:
                    {
                        return Resources.scanIFlex3Open;
                    }

                case StitchingStateEnum.ProcessingThirdScan:
                    {
                        return Resources.scanIFlex3Closed;
                    }

                case StitchingStateEnum.Finished:
                    {
                        // the illustration of the last scan stays visible
                        if (this.onlyTwoPatchedRequired)
                        {
                            return Resources.scanIflex2Closed;
                        }
                        return Resources.scanIFlex3Closed;
                    }

                // ProcessingStitching has no image and ends here, which throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void CancelCurrentTask()
        {
            switch (this.State)
            {
                case StitchingStateEnum.ProcessingFirstScan:
                case StitchingStateEnum.ProcessingSecondScan:
                case StitchingStateEnum.ProcessingThirdScan:
                    {
                        // Only scanner transfers can be canceled; the stitching close cannot.
                        this.taskEngine.CancelTransfer();
                        return;
                    }

                case StitchingStateEnum.BeforeFirstScan:
                case StitchingStateEnum.BeforeSecondScan:
                case StitchingStateEnum.BeforeThirdScan:
                case StitchingStateEnum.ProcessingStitching:
                case StitchingStateEnum.Finished:
                    {
                        // nothing to cancel
                        return;
                    }

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion GUI

        #region TaskEngine

        public void StartScan()
        {
            // TaskEngine_TaskCompleted raises TaskComplete without a null check inside the
            // continuation. This check makes the call fail early on the caller's thread instead.
            if (this.TaskComplete == null)
            {
                throw new Exception("The 'TaskComplete' event must be connected prior starting a scan - otherwise the logic won't work!");
            }

            CtxScanOperations instance = BusinessEngine.Instance.ScanOperations;
            // Advancing first means the offset switch and the accounting flag below see this
            // scan's Processing state.
            this.AdvanceState();

            TransferOptions option = TransferOptions.Default;
            option.sourceOptions.source = TransferSourceType.device;

            option.sourceOptions.scannerOptions.originalPosition = OriginalPositionType.pushMode;

            option.sourceOptions.scannerOptions.colorDepth = instance.ScannerSettings.ScanBitMode == ScanBitModeType.BitoneMode ? TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.bi_level_BW : TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.Color_24;

            option.sourceOptions.scannerOptions.resolutionMethod = instance.ScannerSettings.ResolutionMethod.Value.ToTaskType();
            option.sourceOptions.scannerOptions.Dpi = instance.ScannerSettings.Resolution.Value;

            SizeMethodType sizeMethod = IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.SizeMethod.Value;
            double orgScanWidth = instance.OriginalSettingsScan.Width.Value;
            // A roll has no fixed length, so each patch is scanned 24 inches long; other size
            // methods use the configured length.
            double orgScanLength = sizeMethod == SizeMethodType.Roll ? CtxUnits.Scan.ConvertToCurrent(24, unitType.Inch) : instance.OriginalSettingsScan.Length.Value;
            double orgScanXOffset = 0;
            double orgScanWidthOffset = 0;
            switch (this.State)
            {
                case StitchingStateEnum.ProcessingFirstScan:
                case StitchingStateEnum.ProcessingSecondScan:
                {
                    orgScanXOffset = 0;

                    // Example, with current units in inches and a 30 inch original: each two-patch
                    // scan starts at 0 and is 30/2 + 1 = 16 inches wide. The first two scans of a
                    // three-patch job use the scanner's full MaxWidth.
                    orgScanWidthOffset = (this.onlyTwoPatchedRequired
                        ? (orgScanWidth/2 + CtxUnits.Scan.ConvertToCurrent(1, unitType.Inch))
                        : instance.ScannerPropertyInterface.MaxWidth);

                    break;
                }
                case StitchingStateEnum.ProcessingThirdScan:
                {
                    double start1 = orgScanWidth/2;
                    double ende2 = orgScanWidth;

                    // Example for a 40 inch original: the offset is 40/2 - 4 = 16 inches and the
                    // width is 40 - 32 = 8 inches.
                    orgScanXOffset = start1 - CtxUnits.Scan.ConvertToCurrent(4, unitType.Inch);
                    orgScanWidthOffset = ende2 - CtxUnits.Scan.ConvertToCurrent(32, unitType.Inch);
                    break;
                }
            }

            // Offsets and sizes are passed to the scanner in Thousandth units, and the int cast
            // drops any fraction.
            option.sourceOptions.scannerOptions.xOffset = (int) CtxUnits.Scan.ConvertFromCurrent(
                orgScanXOffset, IxnoRel.Primitives.unitType.Thousandth);

            option.sourceOptions.scannerOptions.width =
                (int)
                    CtxUnits.Scan.ConvertFromCurrent(
                        orgScanWidthOffset, IxnoRel.Primitives.unitType.Thousandth);

            option.sourceOptions.scannerOptions.yOffset = 0;

            option.sourceOptions.scannerOptions.length =
                (int)
                    CtxUnits.Scan.ConvertFromCurrent(
                        orgScanLength,
                        IxnoRel.Primitives.unitType.Thousandth);

            option.sourceOptions.scannerOptions.colorSpace = 1;
            option.sourceOptions.scannerOptions.mediaOffsetTop =
                (int) BusinessEngine.Instance.ScanOperations.ScannerSettings.TopOffset.RawValue;

            option.sourceOptions.scannerOptions.mediaOffsetBottom =
                (int) BusinessEngine.Instance.ScanOperations.ScannerSettings.BottomOffset.RawValue;

            option.sourceOptions.scannerOptions.mediaOffsetLeft =
                (int) BusinessEngine.Instance.ScanOperations.ScannerSettings.LeftOffset.RawValue;

            // now that all scanner settings are set - save accounting records
            ScanType scanType = instance.DestinationSettings.Destination.IsPrinter()
                ? ScanType.Print
                : ScanType.WriteToImage;
            // The last scan of the job merges its accounting record with the previous one: the
            // second scan in two-patch mode, or the third scan.
            bool mergeLastRecordWithPrevious = (this.State == StitchingStateEnum.ProcessingSecondScan &&
                                                this.onlyTwoPatchedRequired) ||
                                               this.State == StitchingStateEnum.ProcessingThirdScan;

            instance.SetAccountingScanRecord(scanType, this.taskEngine.PropertyInterface, true,
                mergeLastRecordWithPrevious);

            option.targetOptions.target = TransferTargetType.File;
            option.targetOptions.writerOptions.baseOptions.outputPath = this.workPath;
            option.targetOptions.writerOptions.fileFormat = TELSALIA.Logic.TaskWrapper.File.FileFormatType.bitmap;
            option.transferType = TransferType.OriginalSize;

            // The continuation runs off the UI thread once the transfer ends and passes its
            // TaskError result to the completion handler.
            this.taskEngine.Transfer(option).ContinueWith(x =>
            {
                this.TaskEngine_TaskCompleted(this, x.Result);
            });
        }

        private void CalculateAlignment()
        {
            // Closing the document is the stitching step; its result reaches the same handler
            // while State is ProcessingStitching.
            this.taskEngine.CloseDocument(false).ContinueWith(x =>
            {
                TaskEngine_TaskCompleted(this, x.Result);
            });
        }

        private void TaskEngine_TaskCompleted(object sender, TaskError error)
        {
            // A canceled task leaves State unchanged and is passed straight to the form, which
            // closes.
            if (error.Canceled)
            {
                // cancel stitch wizard
                // do not advance state here due to the fact that GUI event tells the cancellation
                this.TaskComplete(sender, error);
                return;
            }

            // process image buffer in chronological order of the scans
            switch (this.State)
            {
                case StitchingStateEnum.ProcessingFirstScan:
                {
                    this.AdvanceState();
                    this.TaskComplete(sender, error);
                    break;
                }

                case StitchingStateEnum.ProcessingSecondScan:
                {
                    if (this.onlyTwoPatchedRequired)
                    {
                        // Two-patch mode skips the third scan: setting ProcessingThirdScan and
                        // then advancing lands on ProcessingStitching. No TaskComplete is raised
                        // until stitching ends.
                        this.State = StitchingStateEnum.ProcessingThirdScan;
                        this.AdvanceState();
                        this.CalculateAlignment();
                    }
                    else
                    {
                        this.AdvanceState();
                        this.TaskComplete(sender, error);
                    }
                    break;
                }

                case StitchingStateEnum.ProcessingThirdScan:
                {
                    // The third scan is done, so this moves to ProcessingStitching and starts the
                    // close.
                    this.AdvanceState();
                    this.CalculateAlignment();
                    break;
                }

                case StitchingStateEnum.ProcessingStitching:
                {
                    // Moves to Finished; the form closes with OK when it handles this event.
                    this.AdvanceState();
                    this.TaskComplete(sender, error);
                    break;
                }

                // Before states and Finished have no running task, so a completion in them throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion TaskEngine

        private void TaskEngine_OnErrorOccured(object sender, TaskError error)
        {
            // Forwarded only when someone is subscribed, with the manager as sender in place of
            // the engine.
            if (this.ErrorOccurred != null)
            {
                this.ErrorOccurred(this, error);
            }
        }

        #endregion Scan

        #endregion Private
    }
}
