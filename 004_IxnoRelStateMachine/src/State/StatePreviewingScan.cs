/*
 * Runs the low-resolution preview pass that measures the original. On entry it checks readiness,
 * fixes the horizontal scan area from the paper sensor, and fills the transfer options. It then
 * starts an asynchronous transfer whose result goes to TaskFinished or, on fault or cancellation,
 * to Cancel. The area kept in xOffset and width is shared between entry and exit: after a
 * successful task, the detected size is shifted by the same offset and saved next to the full
 * preview size as autosize data. The book session moves from Off to Undecided on entry and back to
 * Off on an unsuccessful exit.
 */
using IxnoRel.Primitives;
using IxnoRel.Settings.ExtensionMethods;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.Settings;
using IxnoRel.TaskEngine;
using GalretiaLog;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.Scanner;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.State
{
    internal class StatePreviewingScan : StateScanBase
    {
        /// <summary>
        /// Entry and exit are driven by the state machine's notifications rather than called
        /// directly.
        /// </summary>
        internal StatePreviewingScan()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryPreviewingScan += Enter;
            BusinessEngine.Instance.StateMachine.NotifyExitPreviewingScan += Exit;
        }

        protected override void Enter()
        {
            // The base entry marks the current state group as Scan before any check below can
            // cancel.
            base.Enter();

            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            // make undecided from unknown
            if (scanOperations.BookSession == GalretiaScanOperations.BookSessionType.Off)
                scanOperations.SetBookSession(GalretiaScanOperations.BookSessionType.Undecided);

            // A failed check cancels the state before any option is built or any transfer is
            // started.
            if (!CheckReady())
            {
                Cancel();
                return;
            }

            // Must precede FillScannerOptions, which copies xOffset and width into the options.
            DetermineScanArea();

            TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions.Default;
            FillDestinationOptions(ref options);
            FillMemoryOptions(ref options);
            // Scanner options must come before size detection options, because the latter shift
            // the media offsets set here.
            FillScannerOptions(ref options);
            FillSizeDetectionOptions(ref options);
            scanOperations.FillColorSpaceOptions(ref options.filterOptions, false);

            BusinessEngine.Instance.GeneralOperations.Analysis.DetectionResults.ClearAll();

            scanOperations.SetAccountingScanRecord(ScanType.Prescan, TaskEngine.PropertyInterface, false, false);
            BusinessEngine.Instance.ScanOperations.UpdateLastFileOptions(ScanBitModeType.SCANMODE_24BIT, PreviewDpi);
            options.transferType = TransferType.Default;

            // A faulted or cancelled transfer is logged with its exception and cancels the state;
            // only a completed one reaches TaskFinished.
            TaskEngine.Transfer(options).ContinueWith(x =>
            {
                if (x.IsFaulted || x.IsCanceled)
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, "Transfer did not complete: " + x.Exception);
                    Cancel();
                    return;
                }
                TaskFinished(x.Result);
            });
        }

        /// <summary>
        /// An OK last task result is read as a finished preview. Anything else undoes the Undecided
        /// book session set on entry and leaves other session types as they are.
        /// </summary>
        protected override void Exit()
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            // detection only saved if scan was successful (we assume returning
            // to scanready state from previewingscan means as much)
            if (BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.OK)
            {
                FilterSizeDetectResult detectedSize = GetDetectedSize();
                FilterSizeDetectResult fullSize = GetFullSize();

                scanOperations.SaveAutosizeDetection(fullSize, detectedSize, scanOperations.SizePolicyScan);
            }
            else
            {
                // scan was cancelled (or error occurred) and therefore
                // we want to reset the SeesionType to Off
                if (scanOperations.BookSession == GalretiaScanOperations.BookSessionType.Undecided)
                    scanOperations.SetBookSession(GalretiaScanOperations.BookSessionType.Off);
            }
        }

        /// <summary>
        /// Moves both horizontal edges by the scan-area offset, converted through GalretiaUnits at
        /// the detection's horizontal dpi, so the width of the detected box is unchanged.
        /// </summary>
        private FilterSizeDetectResult GetDetectedSize()
        {
            FilterSizeDetectResult result = TaskEngine.DetectSize();

            // x scan result needs to be shifted between left and right coordinates
            int offsetX = checked((int)GalretiaUnits.Convert(xOffset, unitType.pixels, unitType.pixels, result.dpiX));

            result.left += offsetX;
            result.right += offsetX;

            return result;
        }

        /// <summary>
        /// The full area is the preview image held in memory, from 0,0 to its data width and
        /// height, at PreviewDpi in both directions.
        /// </summary>
        private FilterSizeDetectResult GetFullSize()
        {
            FilterSizeDetectResult result = new FilterSizeDetectResult()
            {
                dpiX = PreviewDpi,
                dpiY = PreviewDpi,
                left = 0,
                top = 0,
                hasResult = true
            };

            TaskEngine.GetMemoryDataSize(out result.right, out result.bottom);

            return result;
        }

        /// <summary>
        /// With no sensor data, the whole bed width is scanned from 0. Otherwise the span from the
        /// leftmost to the rightmost sensed edge is used. Example: a bed of 3600 px and a sensed
        /// span of 4000 px starting right of zero give xOffset 200 and width 3600. A span starting
        /// at zero keeps its converted left edge as the offset.
        /// </summary>
        private void DetermineScanArea()
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;
            var maxWidth = checked((int)GalretiaUnits.Scan.ConvertFromCurrent(scanOperations.ScannerPropertyInterface.MaxWidth, unitType.pixels));
            PaperSensorData paperSensorData = scanOperations.ScannerPropertyInterface.PaperSensorData;

            if (paperSensorData.IsEmpty)
            {
                xOffset = 0;
                width = maxWidth;
            }
            else
            {
                xOffset = checked((int)GalretiaUnits.Scan.ConvertFromCurrent(paperSensorData.MinimumLeft, unitType.pixels));
                width = checked((int)GalretiaUnits.Scan.ConvertFromCurrent(paperSensorData.MaximumRight - paperSensorData.MinimumLeft, unitType.pixels));

                // A sensed span wider than the bed is cut to maxWidth; when the left edge is not
                // at zero, the offset becomes half the excess, never negative.
                if (width > maxWidth)
                {
                    if (paperSensorData.MinimumLeft > 0.000001)
                        xOffset = System.Math.Max(0, checked(width - maxWidth) / 2);
                    width = maxWidth;
                }
            }
        }

        /// <summary>
        /// Sets Scanning before any check and stops at the first failed check, so later prompts are
        /// not shown. The thick original question is asked only when the paper guide is in the
        /// extended position.
        /// </summary>
        private bool CheckReady()
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;
            GalretiaGeneralOperations generalOperations = BusinessEngine.Instance.GeneralOperations;

            scanOperations.Scanning = true;

            ClearDataManager();
            if (!scanOperations.CheckReadyForScanning())
                return false;

            if (!scanOperations.CheckIsScannerAdjustingReady())
                return false;

            if (scanOperations.ScannerPropertyInterface.IsPaperGuideInExtendedPosition &&
                !BusinessEngine.Instance.Events.FireAskUserToSupportThickOriginal())
                return false;

            // Raise the accounting event to see if user has entered any account details
            if (!AccountingHelper.PromptUserToAcceptAccountingInformation())
                return false;

            return true;
        }

        /// <summary>
        /// The preview length is fixed to one inch converted to pixels, at PreviewDpi, across the
        /// area chosen by DetermineScanArea. The top, bottom and left media offsets come from the
        /// raw scanner settings. A failed flash parameter update is only logged as a warning, and
        /// the scan continues.
        /// </summary>
        private void FillScannerOptions(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            options.sourceOptions.scannerOptions.ApplyGeneralScanSettings(scanOperations.ScannerSettings, scanOperations.ScannerPropertyInterface);

            options.sourceOptions.source = TransferSourceType.Default;
            options.sourceOptions.scannerOptions.resolutionMethod = TELSALIA.Logic.TaskWrapper.Scanner.ResolutionMethodType.Default;
            options.sourceOptions.scannerOptions.Dpi = PreviewDpi;
            options.sourceOptions.scannerOptions.colorDepth = ColorDepthType.Default;
            options.sourceOptions.scannerOptions.xOffset = xOffset;
            options.sourceOptions.scannerOptions.width = width;
            options.sourceOptions.scannerOptions.yOffset = 0;
            options.sourceOptions.scannerOptions.length = checked((int)GalretiaUnits.Scan.Convert(1, unitType.inch, unitType.pixels));
            options.sourceOptions.scannerOptions.colorSpace = scanOperations.ScannerPropertyInterface.ColorSpace;
            options.sourceOptions.scannerOptions.fastBatch = FastBatchType.Default;
            options.sourceOptions.scannerOptions.originalPosition = OriginalPositionType.Default;

            options.sourceOptions.scannerOptions.mediaOffsetTop = checked((int)scanOperations.ScannerSettings.TopOffset.RawValue);
            options.sourceOptions.scannerOptions.mediaOffsetBottom = checked((int)scanOperations.ScannerSettings.BottomOffset.RawValue);
            options.sourceOptions.scannerOptions.mediaOffsetLeft = checked((int)scanOperations.ScannerSettings.LeftOffset.RawValue);

            if (!scanOperations.ScannerPropertyInterface.UpdateChangedFlashParameters())
                Log.WriteLine(Log.Level.Warning, "UpdateChangedFlashParameters", "FillScannerOptions");
        }

        /// <summary>
        /// Only table scanners get size detection changes. The top margin is always widened, the
        /// bottom margin only under the two-pass auto width strategy, and side loading is set for
        /// any load position other than Center.
        /// </summary>
        public static void FillSizeDetectionOptions(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            if (scanOperations.ScannerPropertyInterface.ScannerType == ScannerType.Table)
            {
                DetectionUpdateTopOffset(ref options);

                if (scanOperations.GetAutoWidthStrategy() == GalretiaScanOperations.AutoWidthStrategyType.TwoPass)
                    DetectionUpdateBottomOffset(ref options);

                options.filterOptions.sizeDetectOptions.version = TELSALIA.Logic.TaskWrapper.Filter.SizeDetectVersion.GalretiaSizeDetect4;
                options.filterOptions.sizeDetectOptions.sizeDetect4Options.isSideLoad =
                    scanOperations.ScannerSettings.UsedLoadPosition != LoadPositionType.Center;
            }
        }

        /// <summary>
        /// Widens the top by the room between the device's minimum top offset and the set offset,
        /// capped at 600 px by autoSizeTopOffset and never below 0. Example: a range minimum of
        /// -300 and a set offset of 0 give max(-600, -300) = -300, so 300 px. That amount is taken
        /// off mediaOffsetTop and reported as top background converted at 600 dpi.
        /// </summary>
        private static void DetectionUpdateTopOffset(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            int topMediaOffsetRangeMin = checked(0 - System.Math.Max(autoSizeTopOffset, scanOperations.ScannerPropertyInterface.TopMediaOffsetRange.Min - checked((int)scanOperations.ScannerSettings.TopOffset.RawValue)));
            topMediaOffsetRangeMin = System.Math.Max(0, topMediaOffsetRangeMin);
            options.sourceOptions.scannerOptions.mediaOffsetTop -= topMediaOffsetRangeMin;
            options.filterOptions.sizeDetectOptions.topBackgroundInches = (float)GalretiaUnits.Convert(topMediaOffsetRangeMin, unitType.pixels, unitType.inch, 600);
        }

        /// <summary>
        /// Does the same for the bottom, using the maximum of the top media offset range. With a
        /// maximum of 1000 and a bottom offset of 200 the room is 800; it is capped to 600 px and
        /// added to mediaOffsetBottom.
        /// </summary>
        private static void DetectionUpdateBottomOffset(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            int topMediaOffsetRangeMax = System.Math.Min(autoSizeBottomOffset, checked(scanOperations.ScannerPropertyInterface.TopMediaOffsetRange.Max - checked((int)scanOperations.ScannerSettings.BottomOffset.RawValue)));
            topMediaOffsetRangeMax = System.Math.Max(0, topMediaOffsetRangeMax);
            options.sourceOptions.scannerOptions.mediaOffsetBottom += topMediaOffsetRangeMax;
            options.filterOptions.sizeDetectOptions.bottomBackgroundInches = (float)GalretiaUnits.Convert(topMediaOffsetRangeMax, unitType.pixels, unitType.inch, 600);
        }

        private void FillDestinationOptions(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            options.targetOptions.target = TransferTargetType.Default;
        }

        /// <summary>
        /// Resolution of the preview scan and of the full-size box in GetFullSize.
        /// </summary>
        private const int PreviewDpi = 100;

        /// <summary>
        /// Bounds, in pixels, on how far size detection may widen the top and bottom margins.
        /// </summary>
        private const int autoSizeTopOffset = -600;
        private const int autoSizeBottomOffset = 600;

        /// <summary>
        /// Set by DetermineScanArea on entry and read again on exit by GetDetectedSize.
        /// </summary>
        private int xOffset;

        private int width;
    }
}
