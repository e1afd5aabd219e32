/*
 * Runs one queued image detection while the state machine is in the analysing-scan state. On entry
 * it pops the next detection type from the detector stack, refreshes the scan settings for
 * analysis, and dispatches on that type to a helper that prepares transfer options and starts the
 * matching TaskEngine job. Each helper stores the job's output in DetectionResults only when the
 * job reports OK, then passes its TaskError on. EnterAnalysis turns that TaskError into a Done or
 * Cancel event through TaskFinished. On exit the collected results are applied to the scanner
 * settings, the busy flag is cleared and the next queued analysis is started.
 */
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using GalretiaLog;
using System;
using System.Threading.Tasks;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.State
{
    internal class StateAnalysingScan : StateScanBase
    {
        /// <summary>
        /// The constructor subscribes Enter and Exit to the state machine's analysing-scan
        /// notifications, so this handler acts only when the machine enters or leaves that state.
        /// </summary>
        internal StateAnalysingScan()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryAnalysingScan += Enter;
            BusinessEngine.Instance.StateMachine.NotifyExitAnalysingScan += Exit;
        }

        protected override void Enter()
        {
            // base.Enter resets LastTaskResult to OK, so a failure from an earlier task does not
            // carry into this analysis.
            base.Enter();

            var scanOperations = BusinessEngine.Instance.ScanOperations;
            var generalOperations = BusinessEngine.Instance.GeneralOperations;
            generalOperations.CurrentStateGroup = StateGroup.Scan;

            // Get next detection in the queue
            generalOperations.Analysis.DetectionResults.CurrentAnalysis =
                generalOperations.Analysis.DetectionResults.DetectorStack.Pop();

            // Options start from the defaults and are filled by UpdateScanSettings in Analyze
            // mode. Any result other than NoError is reported to the user and queues Cancel, and
            // no detection job is started.
            var options = TransferOptions.Default;
            var result = scanOperations.UpdateScanSettings(GalretiaScanOperations.UpdateScanSettingsType.Analyze, ref options);
            if (result != IxnoRelErrors.IxnoRelErrorValue.NoError)
            {
                NotifyAndCancel(result);
                return;
            }

            EnterAnalysis(options);
        }

        protected override void Exit()
        {
            var go = BusinessEngine.Instance.GeneralOperations;
            // The results gathered in DetectionResults are applied to the scanner settings before
            // BusyAnalysing is cleared, so the next queued analysis starts with the flag already
            // false.
            go.Analysis.ApplyAnalysis(BusinessEngine.Instance.ScanOperations.ScannerSettings);
            go.Analysis.BusyAnalysing = false;
            go.Analysis.StartQueuedAnalysis();
        }

        private void EnterAnalysis(TransferOptions options)
        {
            Task<TaskError> task;
            var go = BusinessEngine.Instance.GeneralOperations;
            // CurrentAnalysis was set from the stack in Enter. Each case returns a task that
            // already carries its result-saving continuation. An unknown type is logged and
            // cancelled without starting any job.
            switch (go.Analysis.DetectionResults.CurrentAnalysis)
            {
                case DetectionType.PickWhitePoint:
                    task = EnterPickWhitePoint(options);
                    break;
                case DetectionType.PickBlackPoint:
                    task = EnterPickBlackPoint(options);
                    break;
                case DetectionType.PickGrayBalance:
                    task = EnterPickGrayBalance(options);
                    break;
                case DetectionType.Palette:
                    task = EnterDetectPalette(options);
                    break;
                case DetectionType.BWPoint:
                    task = EnterDetectBWPoint(options);
                    break;
                case DetectionType.BWLevel:
                    task = EnterDetectBWLevel(options);
                    break;
                case DetectionType.Alignment:
                    task = EnterDetectAlignment(options);
                    break;
                case DetectionType.Histogram:
                    task = EnterDetectHistogram(options);
                    break;
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, string.Format("Unsupported detection ({0}).", go.Analysis.DetectionResults.CurrentAnalysis));
                    Cancel();
                    return;
            }

            // A faulted or cancelled task has no result to read, so Cancel is queued instead of
            // calling TaskFinished.
            task.ContinueWith(x =>
            {
                // A fault inside a TaskEngine job also ends up here, because the helper
                // continuations read x.Result. Reading Result on a faulted task rethrows the fault
                // as an AggregateException, which faults the helper task too.
                if (x.IsFaulted || x.IsCanceled)
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, string.Format("Detection failed ({0}).", x.Exception));
                    Cancel();
                    return;
                }
                // TaskFinished queues Done for an OK result. It queues Cancel for a cancelled or
                // non-OK result and records which of the two occurred in LastTaskResult.
                TaskFinished(x.Result);
            });
        }

        private Task<TaskError> EnterPickBlackPoint(TransferOptions options)
        {
            var go = BusinessEngine.Instance.GeneralOperations;
            // The pick operations size the detector from their own detection setup in Analysis.
            // The detect operations further down use the private UpdateDetectorSize overload
            // instead.
            go.Analysis.UpdateDetectorSize(ref options, go.Analysis.DetectionSetupBlackPoint);
            return TaskEngine.PickBlackPoint(options).ContinueWith<TaskError>(x =>
            {
                // The picked value is stored only on OK. On any other result the earlier
                // PickedBlackPoint stays as it was, and the TaskError is still returned for
                // TaskFinished.
                if (x.Result.Item1.Result == GalretiaResult.OK)
                {
                    go.Analysis.DetectionResults.PickedBlackPoint = x.Result.Item2;
                }
                return x.Result.Item1;
            });
        }

        private Task<TaskError> EnterPickWhitePoint(TransferOptions options)
        {
            var go = BusinessEngine.Instance.GeneralOperations;
            go.Analysis.UpdateDetectorSize(ref options, go.Analysis.DetectionSetupWhitePoint);
            return TaskEngine.PickWhitePoint(options).ContinueWith<TaskError>(x =>
            {
                if (x.Result.Item1.Result == GalretiaResult.OK)
                {
                    go.Analysis.DetectionResults.PickedWhitePoint = x.Result.Item2;
                }
                return x.Result.Item1;
            });
        }

        private Task<TaskError> EnterPickGrayBalance(TransferOptions options)
        {
            var go = BusinessEngine.Instance.GeneralOperations;
            go.Analysis.UpdateDetectorSize(ref options, go.Analysis.DetectionSetupGrayBalance);
            return TaskEngine.PickGrayBalance(options).ContinueWith<TaskError>(x =>
            {
                if (x.Result.Item1.Result == GalretiaResult.OK)
                {
                    // The three doubles that follow the TaskError in the job result are packed, in
                    // their order, into a single tuple.
                    go.Analysis.DetectionResults.PickedGrayBalance = new Tuple<double, double, double>(x.Result.Item2, x.Result.Item3, x.Result.Item4);
                }
                return x.Result.Item1;
            });
        }

        /// <summary>
        /// Sizes the detector area for the detect operations from the edited original settings in
        /// scan units. When book output is on, it converts the spine crop radius from the current
        /// unit to pixels, truncated by the int cast. It also maps the area into rotated
        /// coordinates, using the scanner's book rotation and the data size.
        /// </summary>
        private void UpdateDetectorSize(ref TransferOptions options)
        {
            var so = BusinessEngine.Instance.ScanOperations;
            BusinessEngine.Instance.GeneralOperations.Analysis.UpdateDetectorSize(ref options,
                so.OriginalSettingsEdit, Primitives.GalretiaUnits.Scan);
            if (so.ShouldOutputBook)
            {
                options.sourceOptions.memoryOptions.spineCropRadius =
                    (int)Primitives.GalretiaUnits.Scan.ConvertFromCurrent(so.OriginalSettingsEdit.SpineCropRadius.Value, Primitives.unitType.pixels);
                options.sourceOptions.memoryOptions.Area = RotationHelper.ToRotatedCoordinates(
                    options.sourceOptions.memoryOptions.Area,
                    so.ScannerSettings.BookRotation, 0, false, so.DataSize);
            }
        }

        private Task<TaskError> EnterDetectBWPoint(TransferOptions options)
        {
            var go = BusinessEngine.Instance.GeneralOperations;
            UpdateDetectorSize(ref options);
            return TaskEngine.DetectBWPoint(options).ContinueWith(x =>
            {
                if (x.Result.Item1.Result == GalretiaResult.OK)
                {
                    // Item2 and Item3 of the job result go to BwPointSave in that order. This
                    // state does not interpret them itself.
                    go.Analysis.DetectionResults.BwPointSave(x.Result.Item2, x.Result.Item3);
                }
                return x.Result.Item1;
            });
        }

        private Task<TaskError> EnterDetectBWLevel(TransferOptions options)
        {
            var go = BusinessEngine.Instance.GeneralOperations;
            UpdateDetectorSize(ref options);
            return TaskEngine.DetectBWLevel(options).ContinueWith(x =>
            {
                if (x.Result.Item1.Result == GalretiaResult.OK)
                {
                    go.Analysis.DetectionResults.EnhanceBwSave(x.Result.Item2, x.Result.Item3);
                }
                return x.Result.Item1;
            });
        }

        private Task<TaskError> EnterDetectAlignment(TransferOptions options)
        {
            var go = BusinessEngine.Instance.GeneralOperations;
            UpdateDetectorSize(ref options);
            return TaskEngine.DetectAlignment(options).ContinueWith(x =>
            {
                if (x.Result.Item1.Result == GalretiaResult.OK)
                {
                    go.Analysis.DetectionResults.AlignmentSave(x.Result.Item2);
                }
                return x.Result.Item1;
            });
        }

        private Task<TaskError> EnterDetectPalette(TransferOptions options)
        {
            var so = BusinessEngine.Instance.ScanOperations;
            var go = BusinessEngine.Instance.GeneralOperations;
            UpdateDetectorSize(ref options);
            // The wanted number of colours is read from the scanner settings once, when the job is
            // started.
            return TaskEngine.DetectPalette(options, so.ScannerSettings.AutoIndexedWantedNumberOfColor.Value).ContinueWith(x =>
            {
                if (x.Result.Item1.Result == GalretiaResult.OK)
                {
                    go.Analysis.DetectionResults.ColorMapSave(x.Result.Item2);
                }
                return x.Result.Item1;
            });
        }

        private Task<TaskError> EnterDetectHistogram(TransferOptions options)
        {
            // The scan mode is read before the job starts. HistogramSave therefore files the
            // histogram under the mode in effect at start, even if ScanMode changes while the job
            // runs.
            var scanMode = BusinessEngine.Instance.ScanOperations.ScannerSettings.ScanMode.Value;
            var go = BusinessEngine.Instance.GeneralOperations;
            UpdateDetectorSize(ref options);
            return TaskEngine.DetectHistogram(options).ContinueWith(x =>
            {
                if (x.Result.Item1.Result == GalretiaResult.OK)
                {
                    go.Analysis.DetectionResults.HistogramSave(scanMode, x.Result.Item2);
                }
                return x.Result.Item1;
            });
        }
    }
}
