/*
 * Runs one pending image analysis on the currently open file while the state machine is in the
 * analysing-file state. Enter builds transfer options that read the current file with no output
 * target, applies the file edit settings, pops the next detection from the detector stack, and
 * starts the matching TaskEngine call. Each Enter… helper stores its detector's result in
 * DetectionResults only when the call reports GalretiaResult.OK, and passes the TaskError on to
 * TaskFinished; a faulted or cancelled task leads to Cancel instead. Exit applies the collected
 * analysis to the adjustment settings, clears BusyAnalysing and starts any queued analysis.
 */
using System;
using System.Threading.Tasks;

using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.TaskEngine;
using GalretiaLog;
using TELSALIA.Logic.TaskWrapper;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.State
{
    internal class StateAnalysingFile : StateFileBase
    {
        /// <summary>
        /// Enter and Exit run only through the entry and exit notifications subscribed here.
        /// </summary>
        internal StateAnalysingFile()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryAnalysingFile += Enter;
            BusinessEngine.Instance.StateMachine.NotifyExitAnalysingFile += Exit;
        }

        protected override void Enter()
        {
            base.Enter();

            // Starting from TransferOptions.Default, only the source is set to the open file and
            // the target to None, so the transfer reads the image without producing output.
            TransferOptions options = TransferOptions.Default;

            options.sourceOptions.source = TransferSourceType.File;
            options.sourceOptions.fileOptions.pathOptions.inputPath = BusinessEngine.Instance.FileOperations.FileReaderInterface.CurrentFile;
            options.targetOptions.target = TransferTargetType.None;

            // File edit settings go into options before dispatch, so every detection runs with
            // them in place.
            BusinessEngine.Instance.FileOperations.UpdateFileEditSettings(ref options);

            EnterAnalysis(options);
        }

        protected override void Exit()
        {
            GalretiaGeneralOperations generalOperations = BusinessEngine.Instance.GeneralOperations;

            // ApplyAnalysis runs before BusyAnalysing is cleared and StartQueuedAnalysis is
            // called, so a queued analysis starts only after the current results are applied.
            generalOperations.Analysis.ApplyAnalysis(BusinessEngine.Instance.FileOperations.AdjustmentSettings);

            generalOperations.Analysis.BusyAnalysing = false;
            generalOperations.Analysis.StartQueuedAnalysis();
        }

        private void EnterAnalysis(TransferOptions options)
        {
            Task<TaskError> task;
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

            // Pop removes the detection about to run, so each pass through this state consumes one
            // stack entry. GuardsFile reports analysis as needed while entries remain.
            go.Analysis.DetectionResults.CurrentAnalysis = go.Analysis.DetectionResults.DetectorStack.Pop();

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
                // An unknown detection is logged, and Cancel is called without starting any task.
                default:
                    Log.WriteLine(Log.Level.Normal, string.Format("Unsupported detection ({0}).", go.Analysis.DetectionResults.CurrentAnalysis));
                    Cancel();

                    return;
            }

            // Failure and cancellation go to Cancel, and everything else goes to TaskFinished with
            // the TaskError. This continuation follows the inner result-saving one, so the result
            // is stored before TaskFinished runs. If the TaskEngine task itself faulted, reading
            // x.Result in the inner continuation throws, which faults the task checked here.
            task.ContinueWith(x =>
            {
                if (x.IsFaulted || x.IsCanceled)
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, string.Format("Detection failed ({0}).", x.Exception));
                    Cancel();
                    return;
                }
                TaskFinished(x.Result);
            });
        }

        /// <summary>
        /// The pick helpers size the detector from their own DetectionSetup… values. The detect
        /// helpers below use FileOperations.OriginalSettings in GalretiaUnits.File instead.
        /// </summary>
        private Task<TaskError> EnterPickBlackPoint(TransferOptions options)
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

            go.Analysis.UpdateDetectorSize(ref options, go.Analysis.DetectionSetupBlackPoint);

            return TaskEngine.PickBlackPoint(options).ContinueWith(x =>
                {
                    if (x.Result.Item1.Result == GalretiaResult.OK)
                    {
                        go.Analysis.DetectionResults.PickedBlackPoint = x.Result.Item2;
                    }

                    return x.Result.Item1;
                });
        }

        private Task<TaskError> EnterPickWhitePoint(TransferOptions options)
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;
            go.Analysis.UpdateDetectorSize(ref options, go.Analysis.DetectionSetupWhitePoint);

            return TaskEngine.PickWhitePoint(options).ContinueWith(x =>
                {
                    if (x.Result.Item1.Result == GalretiaResult.OK)
                    {
                        go.Analysis.DetectionResults.PickedWhitePoint = x.Result.Item2;
                    }

                    return x.Result.Item1;
                });
        }

        /// <summary>
        /// Items 2 to 4 of the engine result are kept together as one three-part tuple in
        /// PickedGrayBalance.
        /// </summary>
        private Task<TaskError> EnterPickGrayBalance(TransferOptions options)
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;
            go.Analysis.UpdateDetectorSize(ref options, go.Analysis.DetectionSetupGrayBalance);

            return TaskEngine.PickGrayBalance(options).ContinueWith(x =>
                {
                    if (x.Result.Item1.Result == GalretiaResult.OK)
                    {
                        go.Analysis.DetectionResults.PickedGrayBalance = Tuple.Create(x.Result.Item2, x.Result.Item3, x.Result.Item4);
                    }

                    return x.Result.Item1;
                });
        }

        private Task<TaskError> EnterDetectBWPoint(TransferOptions options)
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

            go.Analysis.UpdateDetectorSize(ref options, BusinessEngine.Instance.FileOperations.OriginalSettings, GalretiaUnits.File);

            return TaskEngine.DetectBWPoint(options).ContinueWith(x =>
                {
                    if (x.Result.Item1.Result == GalretiaResult.OK)
                    {
                        go.Analysis.DetectionResults.BwPointSave(x.Result.Item2, x.Result.Item3);
                    }

                    return x.Result.Item1;
                });
        }

        private Task<TaskError> EnterDetectBWLevel(TransferOptions options)
        {
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

            go.Analysis.UpdateDetectorSize(ref options, BusinessEngine.Instance.FileOperations.OriginalSettings, GalretiaUnits.File);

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
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

            go.Analysis.UpdateDetectorSize(ref options, BusinessEngine.Instance.FileOperations.OriginalSettings, GalretiaUnits.File);

            return TaskEngine.DetectAlignment(options).ContinueWith(x =>
                {
                    if (x.Result.Item1.Result == GalretiaResult.OK)
                    {
                        go.Analysis.DetectionResults.AlignmentSave(x.Result.Item2);
                    }

                    return x.Result.Item1;
                });
        }

        /// <summary>
        /// The wanted number of colours comes from AutoIndexedWantedNumberOfColor in the adjustment
        /// settings and is read when the task is started.
        /// </summary>
        private Task<TaskError> EnterDetectPalette(TransferOptions options)
        {
            GalretiaFileOperations fo = BusinessEngine.Instance.FileOperations;
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

            go.Analysis.UpdateDetectorSize(ref options, BusinessEngine.Instance.FileOperations.OriginalSettings, GalretiaUnits.File);

            return TaskEngine.DetectPalette(options, fo.AdjustmentSettings.AutoIndexedWantedNumberOfColor.Value).ContinueWith(x =>
            {
                if (x.Result.Item1.Result == GalretiaResult.OK)
                {
                    go.Analysis.DetectionResults.ColorMapSave(x.Result.Item2);
                }

                return x.Result.Item1;
            });
        }

        /// <summary>
        /// ScanMode is read before the task starts, so the histogram is saved under the mode in
        /// effect at that moment, even if the setting changes while detection runs.
        /// </summary>
        private Task<TaskError> EnterDetectHistogram(TransferOptions options)
        {
            ScanModeType scanMode = BusinessEngine.Instance.FileOperations.AdjustmentSettings.ScanMode.Value;
            GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

            go.Analysis.UpdateDetectorSize(ref options, BusinessEngine.Instance.FileOperations.OriginalSettings, GalretiaUnits.File);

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
