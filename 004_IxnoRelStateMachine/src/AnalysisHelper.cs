/*
 * Decides when the image detections (palette, black/white points, black/white levels, histogram,
 * alignment and picked points) must be rerun, and writes their results back into the scan or file
 * adjustment settings. Parameter-change handlers map a changed setting ID to the detections it
 * affects. For each one they either clear the stale result in DetectionResults or raise that
 * detection's flag in queueAnalysis. StartQueuedAnalysis starts one flagged detection at a time:
 * it pushes it on DetectionResults.DetectorStack and, in an edit state, queues an Analyse event
 * and sets BusyAnalysing, so later requests wait as flags. ApplyAnalysis copies the finished
 * result named by DetectionResults.CurrentAnalysis into the settings. BuildAnalysisStack refills
 * the stack for a full analysis pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using GalretiaLog;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;
using Item = IxnoRel.Settings.Item;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using IxnoRel.TaskEngine;
using static IxnoRel.StateMachine.StateMachine;

namespace IxnoRel.StateMachine
{
    /// <summary>
    /// State shared by all members: DetectionResults holds detected values and the detector stack,
    /// queueAnalysis holds pending requests, and BusyAnalysing decides whether a pending request
    /// may start now.
    /// </summary>
    public class AnalysisHelper
    {
        /// <summary>
        /// fo, go and so re-read BusinessEngine.Instance on every access, so they always use the
        /// operations objects the engine holds at call time, not at construction.
        /// </summary>
        private GalretiaFileOperations fo => BusinessEngine.Instance.FileOperations;
        private GalretiaGeneralOperations go => BusinessEngine.Instance.GeneralOperations;
        private GalretiaScanOperations so => BusinessEngine.Instance.ScanOperations;

        //Detection Results
        public DetectionResults DetectionResults { get; } = new DetectionResults();

        //Detector update flags
        public bool EnableAutoUpdate { get; set; } = true;

        /// <summary>
        /// One auto-update switch per DetectionType, all starting true. IsAutoUpdateEnabled ANDs
        /// the entry with EnableAutoUpdate, so either one can suppress a detection type. Because it
        /// is built from Enum.GetValues, every defined value has an entry and the indexer does not
        /// throw for them.
        /// </summary>
        private readonly Dictionary<DetectionType, bool> autoUpdateDictionary = Enum
            .GetValues(typeof(DetectionType)).Cast<DetectionType>().ToDictionary(x => x, x => true);

        /// <summary>
        /// Pending requests, one per DetectionType, all starting false. StartQueuedAnalysis clears
        /// an entry when it starts that detection, so repeated requests made before then collapse
        /// into a single run.
        /// </summary>
        private readonly Dictionary<DetectionType, bool> queueAnalysis = Enum
            .GetValues(typeof(DetectionType)).Cast<DetectionType>().ToDictionary(x => x, x => false);

        //MISC FUNCTIONS BEGIN
        public void QueueAutoWhitePoint(DetectionSetup setup)
        {
            // The setup is stored before the flag is raised because StartQueuedAnalysis may start
            // the request at once. Unlike the parameter handlers, this path skips
            // IsAutoUpdateEnabled, so a pick is queued even with auto update switched off.
            DetectionSetupWhitePoint = setup;
            queueAnalysis[DetectionType.PickWhitePoint] = true;
            StartQueuedAnalysis();
        }

        /// <summary>
        /// Same pattern as QueueAutoWhitePoint. A second call before the pick runs overwrites the
        /// stored setup, and the request stays a single flag.
        /// </summary>
        public void QueueAutoBlackPoint(DetectionSetup setup)
        {
            DetectionSetupBlackPoint = setup;
            queueAnalysis[DetectionType.PickBlackPoint] = true;
            StartQueuedAnalysis();
        }

        /// <summary>
        /// Same pattern for gray balance; the three picked gamma values are turned into balances
        /// later in ApplyAnalysis.
        /// </summary>
        public void QueueAutoGrayBalance(DetectionSetup setup)
        {
            DetectionSetupGrayBalance = setup;
            queueAnalysis[DetectionType.PickGrayBalance] = true;
            StartQueuedAnalysis();
        }

        /// <summary>
        /// Set to true by UpdateDetection when it queues an Analyse event. While it is true,
        /// StartQueuedAnalysis starts nothing and requests stay as flags in queueAnalysis. Those
        /// flags only run once StartQueuedAnalysis is called again after this is cleared.
        /// </summary>
        internal bool BusyAnalysing { get; set; }

        /// <summary>
        /// Maps a changed parameter to palette detection. Nothing happens when palette auto update
        /// is off or the active Scan or File group has no image yet. Otherwise a relevant change
        /// queues palette detection if auto indexed colour applies, and otherwise clears the stale
        /// colour map.
        /// </summary>
        internal void QueueUpdatePaletteIfNeccessary(Item.PARAMETER_ID id)
        {
            if (!IsAutoUpdateEnabled(DetectionType.Palette)) return;
            // These guards only cover the Scan and File groups; in any other group the switch
            // still runs.
            if (go.CurrentStateGroup == StateGroup.Scan && !so.HaveImportedScan) return;
            if (go.CurrentStateGroup == StateGroup.File && !fo.HaveLoadedFile) return;

            switch (id)
            {
                // Mode, bit depth, format, resolution and scale IDs are shared by both groups, so
                // the current group decides which settings DoAutoIndexColor... checks. In any
                // other group nothing is done.
                case Item.PARAMETER_ID.SCAN_MODE:
                case Item.PARAMETER_ID.FILE_MODE:
                case Item.PARAMETER_ID.DEST_SCANMODE:
                case Item.PARAMETER_ID.SCAN_ENABLE_16BIT_FROM_SCANNER_TO_SWS:
                case Item.PARAMETER_ID.DEST_FILEFORMATTYPE_2016:
                case Item.PARAMETER_ID.SCAN_RESOLUTION:
                case Item.PARAMETER_ID.DEST_OUTPUTSCALE:
                    if (go.CurrentStateGroup == StateGroup.Scan)
                    {
                        if (DoAutoIndexColorOnScan())
                            QueueUpdateAnalysis(DetectionType.Palette);
                        else
                            DetectionResults.ColorMapClear();
                    }
                    else if (go.CurrentStateGroup == StateGroup.File)
                    {
                        if (DoAutoIndexColorOnFile())
                            QueueUpdateAnalysis(DetectionType.Palette);
                        else
                            DetectionResults.ColorMapClear();
                    }
                    return;
                // File adjustment IDs are always checked against the file settings, whatever group
                // is current.
                case Item.PARAMETER_ID.FILE_BRIGHTNESS:
                case Item.PARAMETER_ID.FILE_CONTRAST:
                case Item.PARAMETER_ID.FILE_GAMMA:
                case Item.PARAMETER_ID.FILE_SATURATION:
                case Item.PARAMETER_ID.FILE_BALANCER:
                case Item.PARAMETER_ID.FILE_BALANCEG:
                case Item.PARAMETER_ID.FILE_BALANCEB:
                case Item.PARAMETER_ID.FILE_INVERT:
                case Item.PARAMETER_ID.FILE_ENHANCE_GRAY:
                case Item.PARAMETER_ID.FILE_THRESHOLD_ERROR_DIFFUSION:
                case Item.PARAMETER_ID.FILE_SMOOTHEN_INTENSITY:
                case Item.PARAMETER_ID.FILE_DESPECLE:
                case Item.PARAMETER_ID.FILE_HOLEFILLING:
                case Item.PARAMETER_ID.FILE_THRESHOLD:
                case Item.PARAMETER_ID.FILE_ENHANCE_BLACK:
                case Item.PARAMETER_ID.FILE_ENHANCE_WHITE:
                case Item.PARAMETER_ID.FILE_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS:
                case Item.PARAMETER_ID.FILE_UNSHARP_INTENSITY:
                case Item.PARAMETER_ID.FILE_SMOOTHEN_RADIUS:
                    if (DoAutoIndexColorOnFile())
                        QueueUpdateAnalysis(DetectionType.Palette);
                    else
                        DetectionResults.ColorMapClear();
                    return;
                // Scan adjustment IDs are likewise always checked against the scanner settings.
                case Item.PARAMETER_ID.SCAN_BRIGHTNESS:
                case Item.PARAMETER_ID.SCAN_CONTRAST:
                case Item.PARAMETER_ID.SCAN_GAMMA:
                case Item.PARAMETER_ID.SCAN_SATURATION:
                case Item.PARAMETER_ID.SCAN_BALANCER:
                case Item.PARAMETER_ID.SCAN_BALANCEG:
                case Item.PARAMETER_ID.SCAN_BALANCEB:
                case Item.PARAMETER_ID.SCAN_INVERT:
                case Item.PARAMETER_ID.SCAN_ENHANCE_GRAY:
                case Item.PARAMETER_ID.SCAN_THRESHOLD_ERROR_DIFFUSION:
                case Item.PARAMETER_ID.SCAN_SMOOTHEN_INTENSITY:
                case Item.PARAMETER_ID.SCAN_DESPECLE:
                case Item.PARAMETER_ID.SCAN_HOLEFILLING:
                case Item.PARAMETER_ID.SCAN_THRESHOLD:
                case Item.PARAMETER_ID.SCAN_ENHANCE_BLACK:
                case Item.PARAMETER_ID.SCAN_ENHANCE_WHITE:
                case Item.PARAMETER_ID.SCAN_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS:
                case Item.PARAMETER_ID.SCAN_UNSHARP_INTENSITY:
                case Item.PARAMETER_ID.SCAN_SMOOTHEN_RADIUS:
                    if (DoAutoIndexColorOnScan())
                        QueueUpdateAnalysis(DetectionType.Palette);
                    else
                        DetectionResults.ColorMapClear();
                    return;
                // Toggling auto indexing or editing the map queues detection only while no colour
                // map has been detected. An existing result is neither recomputed nor cleared
                // here. Example: with ColorMapDetected true, switching FILE_AUTO_INDEXCOLOR on
                // changes nothing.
                case Item.PARAMETER_ID.FILE_AUTO_INDEXCOLOR:
                case Item.PARAMETER_ID.FILE_INDEXCOLOR_MAP:
                    if (DoAutoIndexColorOnFile() && !DetectionResults.ColorMapDetected)
                        QueueUpdateAnalysis(DetectionType.Palette);
                    return;
                case Item.PARAMETER_ID.SCAN_AUTO_INDEXCOLOR:
                case Item.PARAMETER_ID.SCAN_INDEXCOLOR_MAP:
                    if (DoAutoIndexColorOnScan() && !DetectionResults.ColorMapDetected)
                        QueueUpdateAnalysis(DetectionType.Palette);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Uses the same image guards as the palette handler, but gated on the BWLevel auto-update
        /// switch. That switch also gates the BWPoint requests made here. For most IDs both points
        /// and levels are refreshed. Each helper queues its detection when the matching auto flags
        /// are on, and otherwise clears the old result.
        /// </summary>
        internal void QueueUpdateBwLevelsIfNeccessary(Item.PARAMETER_ID id)
        {
            if (!IsAutoUpdateEnabled(DetectionType.BWLevel)) return;
            if (go.CurrentStateGroup == StateGroup.Scan && !so.HaveImportedScan) return;
            if (go.CurrentStateGroup == StateGroup.File && !fo.HaveLoadedFile) return;

            switch (id)
            {
                case Item.PARAMETER_ID.SCAN_MODE:
                case Item.PARAMETER_ID.FILE_MODE:
                case Item.PARAMETER_ID.DEST_SCANMODE:
                case Item.PARAMETER_ID.SCAN_ENABLE_16BIT_FROM_SCANNER_TO_SWS:
                case Item.PARAMETER_ID.DEST_FILEFORMATTYPE_2016:
                case Item.PARAMETER_ID.SCAN_RESOLUTION:
                case Item.PARAMETER_ID.DEST_OUTPUTSCALE:
                    if (go.CurrentStateGroup == StateGroup.Scan)
                    {
                        // Points are refreshed before levels; Scan reads ScannerSettings and File
                        // reads AdjustmentSettings.
                        QueueUpdateBwPoints(DetectionResults, so.ScannerSettings);
                        QueueUpdateBwLevels(DetectionResults, so.ScannerSettings);
                    }
                    else if (go.CurrentStateGroup == StateGroup.File)
                    {
                        QueueUpdateBwPoints(DetectionResults, fo.AdjustmentSettings);
                        QueueUpdateBwLevels(DetectionResults, fo.AdjustmentSettings);
                    }
                    return;
                case Item.PARAMETER_ID.FILE_BRIGHTNESS:
                case Item.PARAMETER_ID.FILE_CONTRAST:
                case Item.PARAMETER_ID.FILE_GAMMA:
                case Item.PARAMETER_ID.FILE_SATURATION:
                case Item.PARAMETER_ID.FILE_BALANCER:
                case Item.PARAMETER_ID.FILE_BALANCEG:
                case Item.PARAMETER_ID.FILE_BALANCEB:
                case Item.PARAMETER_ID.FILE_INVERT:
                case Item.PARAMETER_ID.FILE_ENHANCE_GRAY:
                case Item.PARAMETER_ID.FILE_THRESHOLD_ERROR_DIFFUSION:
                case Item.PARAMETER_ID.FILE_SMOOTHEN_INTENSITY:
                case Item.PARAMETER_ID.FILE_DESPECLE:
                case Item.PARAMETER_ID.FILE_HOLEFILLING:
                case Item.PARAMETER_ID.FILE_THRESHOLD:
                    QueueUpdateBwPoints(DetectionResults, fo.AdjustmentSettings);
                    QueueUpdateBwLevels(DetectionResults, fo.AdjustmentSettings);
                    return;
                // Enhance black or white values affect levels only, so point results are left as
                // they are.
                case Item.PARAMETER_ID.FILE_ENHANCE_BLACK:
                case Item.PARAMETER_ID.FILE_ENHANCE_WHITE:
                    QueueUpdateBwLevels(DetectionResults, fo.AdjustmentSettings);
                    return;
                // Switching an auto point queues point detection only when no point result exists
                // yet. Levels are re-evaluated either way.
                case Item.PARAMETER_ID.FILE_AUTO_BLACKPOINT:
                case Item.PARAMETER_ID.FILE_AUTO_WHITEPOINT:
                    if (!DetectionResults.AutoBwPointDetected) QueueUpdateAnalysis(DetectionType.BWPoint);
                    QueueUpdateBwLevels(DetectionResults, fo.AdjustmentSettings);
                    return;
                case Item.PARAMETER_ID.SCAN_BRIGHTNESS:
                case Item.PARAMETER_ID.SCAN_CONTRAST:
                case Item.PARAMETER_ID.SCAN_GAMMA:
                case Item.PARAMETER_ID.SCAN_SATURATION:
                case Item.PARAMETER_ID.SCAN_BALANCER:
                case Item.PARAMETER_ID.SCAN_BALANCEG:
                case Item.PARAMETER_ID.SCAN_BALANCEB:
                case Item.PARAMETER_ID.SCAN_INVERT:
                case Item.PARAMETER_ID.SCAN_ENHANCE_GRAY:
                case Item.PARAMETER_ID.SCAN_THRESHOLD_ERROR_DIFFUSION:
                case Item.PARAMETER_ID.SCAN_SMOOTHEN_INTENSITY:
                case Item.PARAMETER_ID.SCAN_DESPECLE:
                case Item.PARAMETER_ID.SCAN_HOLEFILLING:
                case Item.PARAMETER_ID.SCAN_THRESHOLD:
                    QueueUpdateBwPoints(DetectionResults, so.ScannerSettings);
                    QueueUpdateBwLevels(DetectionResults, so.ScannerSettings);
                    return;
                case Item.PARAMETER_ID.SCAN_ENHANCE_BLACK:
                case Item.PARAMETER_ID.SCAN_ENHANCE_WHITE:
                    QueueUpdateBwLevels(DetectionResults, so.ScannerSettings);
                    return;
                case Item.PARAMETER_ID.SCAN_AUTO_BLACKPOINT:
                case Item.PARAMETER_ID.SCAN_AUTO_WHITEPOINT:
                    if (!DetectionResults.AutoBwPointDetected) QueueUpdateAnalysis(DetectionType.BWPoint);
                    QueueUpdateBwLevels(DetectionResults, so.ScannerSettings);
                    return;
                // The auto-enhance toggles of both groups share one branch. It does not check the
                // current group and queues level detection only when no enhance result has been
                // detected.
                case Item.PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK:
                case Item.PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE:
                case Item.PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK:
                case Item.PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE:
                    if (!DetectionResults.AutoEnhanceBwDetected) QueueUpdateAnalysis(DetectionType.BWLevel);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Any listed image-affecting parameter, from either group, queues a histogram update.
        /// There is no settings check and nothing is cleared. Auto-index, auto-point and
        /// auto-enhance toggles are not listed, so they leave the histogram alone.
        /// </summary>
        internal void QueueUpdateHistogramIfNeccessary(Item.PARAMETER_ID id)
        {
            if (!IsAutoUpdateEnabled(DetectionType.Histogram)) return;
            if (go.CurrentStateGroup == StateGroup.Scan && !so.HaveImportedScan) return;
            if (go.CurrentStateGroup == StateGroup.File && !fo.HaveLoadedFile) return;

            switch (id)
            {
                case Item.PARAMETER_ID.SCAN_MODE:
                case Item.PARAMETER_ID.FILE_MODE:
                case Item.PARAMETER_ID.DEST_SCANMODE:
                case Item.PARAMETER_ID.SCAN_ENABLE_16BIT_FROM_SCANNER_TO_SWS:
                case Item.PARAMETER_ID.DEST_FILEFORMATTYPE_2016:
                case Item.PARAMETER_ID.SCAN_RESOLUTION:
                case Item.PARAMETER_ID.DEST_OUTPUTSCALE:
                case Item.PARAMETER_ID.FILE_BRIGHTNESS:
                case Item.PARAMETER_ID.FILE_CONTRAST:
                case Item.PARAMETER_ID.FILE_GAMMA:
                case Item.PARAMETER_ID.FILE_SATURATION:
                case Item.PARAMETER_ID.FILE_BALANCER:
                case Item.PARAMETER_ID.FILE_BALANCEG:
                case Item.PARAMETER_ID.FILE_BALANCEB:
                case Item.PARAMETER_ID.FILE_INVERT:
                case Item.PARAMETER_ID.FILE_ENHANCE_GRAY:
                case Item.PARAMETER_ID.FILE_THRESHOLD_ERROR_DIFFUSION:
                case Item.PARAMETER_ID.FILE_SMOOTHEN_INTENSITY:
                case Item.PARAMETER_ID.FILE_DESPECLE:
                case Item.PARAMETER_ID.FILE_HOLEFILLING:
                case Item.PARAMETER_ID.FILE_THRESHOLD:
                case Item.PARAMETER_ID.FILE_ENHANCE_BLACK:
                case Item.PARAMETER_ID.FILE_ENHANCE_WHITE:
                case Item.PARAMETER_ID.FILE_UNSHARP_INTENSITY:
                case Item.PARAMETER_ID.FILE_SMOOTHEN_RADIUS:
                case Item.PARAMETER_ID.SCAN_BRIGHTNESS:
                case Item.PARAMETER_ID.SCAN_CONTRAST:
                case Item.PARAMETER_ID.SCAN_GAMMA:
                case Item.PARAMETER_ID.SCAN_SATURATION:
                case Item.PARAMETER_ID.SCAN_BALANCER:
                case Item.PARAMETER_ID.SCAN_BALANCEG:
                case Item.PARAMETER_ID.SCAN_BALANCEB:
                case Item.PARAMETER_ID.SCAN_INVERT:
                case Item.PARAMETER_ID.SCAN_ENHANCE_GRAY:
                case Item.PARAMETER_ID.SCAN_THRESHOLD_ERROR_DIFFUSION:
                case Item.PARAMETER_ID.SCAN_SMOOTHEN_INTENSITY:
                case Item.PARAMETER_ID.SCAN_DESPECLE:
                case Item.PARAMETER_ID.SCAN_HOLEFILLING:
                case Item.PARAMETER_ID.SCAN_THRESHOLD:
                case Item.PARAMETER_ID.SCAN_ENHANCE_BLACK:
                case Item.PARAMETER_ID.SCAN_ENHANCE_WHITE:
                case Item.PARAMETER_ID.SCAN_UNSHARP_INTENSITY:
                case Item.PARAMETER_ID.SCAN_SMOOTHEN_RADIUS:
                    QueueUpdateAnalysis(DetectionType.Histogram);
                    return;
                default:
                    return;
            }
        }

        #region Private Area

        /// <summary>
        /// Queues BWPoint detection if auto black or auto white point is on. With both off, the
        /// previous point result is cleared from results instead.
        /// </summary>
        private void QueueUpdateBwPoints(DetectionResults results, AdjustBaseSettings adjust)
        {
            if (adjust.AutoBlackPoint.Value || adjust.AutoWhitePoint.Value)
                QueueUpdateAnalysis(DetectionType.BWPoint);
            else
                results.BwPointClear();
        }

        /// <summary>
        /// Same rule for levels: either auto enhance flag queues BWLevel, and with both off the
        /// enhance result is cleared.
        /// </summary>
        private void QueueUpdateBwLevels(DetectionResults results, AdjustBaseSettings adjust)
        {
            if (adjust.AutoEnhanceBlack.Value || adjust.AutoEnhanceWhite.Value)
                QueueUpdateAnalysis(DetectionType.BWLevel);
            else
                results.EnhanceBwClear();
        }

        /// <summary>
        /// Raises the flag and tries to start at once; if the helper is busy, the flag waits for a
        /// later StartQueuedAnalysis call.
        /// </summary>
        internal void QueueUpdateAnalysis(DetectionType analysis)
        {
            queueAnalysis[analysis] = true;
            StartQueuedAnalysis();
        }

        /// <summary>
        /// Both the global switch and the per-type entry must be true.
        /// </summary>
        internal bool IsAutoUpdateEnabled(DetectionType autoUpdateType)
        {
            return EnableAutoUpdate && autoUpdateDictionary[autoUpdateType];
        }
        #endregion

        #region Analysis

        /// <summary>
        /// Starts at most one detection per call. Enum.GetValues returns values in ascending order
        /// of their underlying numbers, so when several flags are set the lowest-valued
        /// DetectionType starts and the rest stay flagged. Example: with Palette and Histogram both
        /// flagged, only the one with the smaller value starts now.
        /// </summary>
        internal void StartQueuedAnalysis()
        {
            if (BusyAnalysing) return;

            foreach (DetectionType queuedDetection in Enum.GetValues(typeof(DetectionType)))
            {
                if (!queueAnalysis[queuedDetection]) continue;
                // The flag is cleared before UpdateDetection runs. If that method returns early
                // (no image, scanning, exporting, or another group), the request is dropped rather
                // than kept.
                queueAnalysis[queuedDetection] = false;
                UpdateDetection(queuedDetection);
                return;
            }
        }

        private void UpdateDetection(DetectionType detection)
        {
            // Case guards are tested in order. A Scan or File group that is busy or has no image
            // returns before the plain Scan and File cases; any other group returns too.
            switch (go.CurrentStateGroup)
            {
                case StateGroup.Scan when so.Scanning || !so.HaveImportedScan:
                case StateGroup.File when fo.Exporting || !fo.HaveLoadedFile:
                    return;
                case StateGroup.Scan:
                case StateGroup.File:
                    break;
                default:
                    return;
            }

            // Each DetectionType may appear on the stack at most twice. A further request is not
            // pushed but still reaches the Analyse event below. Example: with Palette already
            // pushed twice, a third palette request adds nothing to the stack.
            if (DetectionResults.DetectorStack.Count(o=>o.Equals(detection))<2)
                DetectionResults.DetectorStack.Push(detection);

            // Only EditScan and EditFile start analysis. In other states the detection stays on
            // the stack and BusyAnalysing stays false, so the next request can start another
            // detection.
            StateType state = BusinessEngine.Instance.StateMachine.CurrentState;
            if (state == StateType.EditScan || state == StateType.EditFile)
            {
                GalretiaLog.Log.WriteLine(Log.Level.Verbose, "Start Update");
                BusinessEngine.Instance.StateMachine.QueueEvent(EventIdType.Analyse);
                BusyAnalysing = true;
            }
        }
        #endregion

        #region Do Auto

        /// <summary>
        /// Palette detection on scan needs both auto indexed colour on and indexed colour as the
        /// scan mode.
        /// </summary>
        internal bool DoAutoIndexColorOnScan()
        {
            if (!so.ScannerSettings.AutoIndexedColor.Value) 
                return false;
            if (so.ScannerSettings.ScanMode.Value != ScanModeType.COLORINDEXED) 
                return false;
            return true;
        }

        /// <summary>
        /// Same two rules as the scan check, plus a third: when the file reader reports the file as
        /// natively indexed colour, no palette is detected for it.
        /// </summary>
        internal bool DoAutoIndexColorOnFile()
        {
            if (!fo.AdjustmentSettings.AutoIndexedColor.Value) 
                return false;
            if (fo.AdjustmentSettings.ScanMode.Value != ScanModeType.COLORINDEXED) 
                return false;
            if (fo.FileReaderInterface.NativeScanMode == ScanModeType.COLORINDEXED) 
                return false;
            return true;

        }

        /// <summary>
        /// Auto enhance applies only to gray and adaptive black/white modes, and there only when
        /// auto enhance black or white is on. Colour, threshold and indexed modes return false. Any
        /// other mode value logs an error and also returns false.
        /// </summary>
        internal bool DoAutoEnhanceBw(AdjustBaseSettings adjust)
        {
            switch (adjust.ScanMode.Value)
            {
                case ScanModeType.GRAYTONE:
                case ScanModeType.BWADAPTIVE:
                    return adjust.AutoEnhanceBlack.Value || adjust.AutoEnhanceWhite.Value;
                case ScanModeType.COLOR24BIT:
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.COLORINDEXED:
                    return false;
                default:
                    Log.WriteLine(Log.Level.Error,
                        string.Format(CultureInfo.InvariantCulture, "Invalid parameter ({0}).", adjust.ScanMode.Value));
                    return false;
            }
        }

        /// <summary>
        /// Unlike auto enhance, auto points also cover black/white threshold mode; the colour modes
        /// always return false.
        /// </summary>
        internal bool DoAutoBwPoint(AdjustBaseSettings adjust)
        {
            switch (adjust.ScanMode.Value)
            {
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.GRAYTONE:
                case ScanModeType.BWADAPTIVE:
                    return adjust.AutoWhitePoint.Value || adjust.AutoBlackPoint.Value;
                case ScanModeType.COLOR24BIT:
                case ScanModeType.COLORINDEXED:
                    return false;
                default:
                    Log.WriteLine(Log.Level.Error,
                        string.Format(CultureInfo.InvariantCulture, "Invalid parameter ({0}).", adjust.ScanMode.Value));
                    return false;
            }
        }
        #endregion

        #region Apply Analysis


        /// <summary>
        /// Written only through the private setters, which the QueueAuto... methods call before
        /// raising the matching pick flag.
        /// </summary>
        internal DetectionSetup DetectionSetupWhitePoint { get; private set; }
        internal DetectionSetup DetectionSetupBlackPoint { get; private set; }
        internal DetectionSetup DetectionSetupGrayBalance { get; private set; }

        #region Private Area

        /// <summary>
        /// Clears pending point, histogram and level requests but leaves palette, alignment and
        /// pick requests in place.
        /// </summary>
        private void ResetAnalysisFlags()
        {
            queueAnalysis[DetectionType.BWPoint] = false;
            queueAnalysis[DetectionType.Histogram] = false;
            queueAnalysis[DetectionType.BWLevel] = false;
        }

        #endregion

        /// <summary>
        /// Writes the result for DetectionResults.CurrentAnalysis into the given settings, then
        /// resets CurrentAnalysis to None. None has no case, so a second call with no new analysis
        /// only logs an invalid-task error.
        /// </summary>
        internal void ApplyAnalysis(AdjustBaseSettings adjust)
        {
            var results = DetectionResults;
            switch (results.CurrentAnalysis)
            {
                case DetectionType.Histogram:
                    break;
                case DetectionType.Alignment:
                    if (!adjust.AutoAlign.Value) break;
                    // AddNextToHistory is switched off around each automatic write and back on
                    // afterwards, so values set by detection are not added to history.
                    HistoryActionManager.Instance.AddNextToHistory = false;
                    adjust.Align.Value = results.Alignment;
                    HistoryActionManager.Instance.AddNextToHistory = true;
                    break;
                case DetectionType.BWPoint:
                    HistoryActionManager.Instance.AddNextToHistory = false;
                    // Each point is written only if its own auto flag is on, and through
                    // ValueInternal rather than Value.
                    if (adjust.AutoBlackPoint.Value)
                        adjust.BlackPoint.ValueInternal = results.BlackPoint;
                    if (adjust.AutoWhitePoint.Value)
                        adjust.WhitePoint.ValueInternal = results.WhitePoint;
                    HistoryActionManager.Instance.AddNextToHistory = true;
                    break;
                case DetectionType.BWLevel:
                    HistoryActionManager.Instance.AddNextToHistory = false;
                    if (adjust.AutoEnhanceBlack.Value)
                        adjust.EnhanceBlack.Value = results.EnhanceBlack;
                    if (adjust.AutoEnhanceWhite.Value)
                        adjust.EnhanceWhite.Value = results.EnhanceWhite;
                    HistoryActionManager.Instance.AddNextToHistory = true;
                    break;
                case DetectionType.Palette:
                    // With auto indexed colour off, a detected colour map is discarded and the
                    // settings keep their map.
                    if (!adjust.AutoIndexedColor.Value) break;
                    HistoryActionManager.Instance.AddNextToHistory = false;
                    adjust.IndexedColorMap.Value = results.ColorMap;
                    HistoryActionManager.Instance.AddNextToHistory = true;
                    break;
                // Picked values go through SetWhitePoint and SetBlackPoint without suppressing
                // history. The (int) cast truncates a floating-point result toward zero: 200.7
                // becomes 200.
                case DetectionType.PickWhitePoint:
                    adjust.SetWhitePoint((int)results.PickedWhitePoint);
                    break;
                case DetectionType.PickBlackPoint:
                    adjust.SetBlackPoint((int)results.PickedBlackPoint);
                    break;
                case DetectionType.PickGrayBalance:
                    // Each picked gamma is converted to a balance separately and passed in Item1,
                    // Item2, Item3 order.
                    adjust.SetBalance(
                        AdjustBaseSettings.Gamma2Balance(results.PickedGrayBalance.Item1),
                        AdjustBaseSettings.Gamma2Balance(results.PickedGrayBalance.Item2),
                        AdjustBaseSettings.Gamma2Balance(results.PickedGrayBalance.Item3));
                    break;
                default:
                    Log.WriteLine(Log.Level.Error,
                        string.Format(CultureInfo.InvariantCulture, "Invalid analysis task ({0})",
                            results.CurrentAnalysis));
                    break;
            }

            results.CurrentAnalysis = DetectionType.None;
        }


        /// <summary>
        /// Sets the analysis area to the original's offset and size, converted from the current
        /// units to pixels, as (x, y, width, length). ref makes the write land in the caller's
        /// variable. Only Area is set; scale, rotation and flip keep their earlier values.
        /// </summary>
        internal void UpdateDetectorSize(ref TransferOptions options, OriginalSettings paramsOriginal, GalretiaUnits units)
        {
            using (new LogRegion("UpdateDetectorSize"))
            {
                options.sourceOptions.memoryOptions.Area = new RectangleF(
                    (float) units.ConvertFromCurrent(paramsOriginal.XOffset.Value, unitType.pixels),
                    (float) units.ConvertFromCurrent(paramsOriginal.YOffset.Value, unitType.pixels),
                    (float) units.ConvertFromCurrent(paramsOriginal.Width.Value, unitType.pixels),
                    (float) units.ConvertFromCurrent(paramsOriginal.Length.Value, unitType.pixels));
            }
        }

        /// <summary>
        /// Copies area, zoom, rotation and mirror from a pick setup, so all four memory options are
        /// overwritten, not just the area.
        /// </summary>
        internal void UpdateDetectorSize(ref TransferOptions options, DetectionSetup setup)
        {
            using (new LogRegion("UpdateDetectorSize"))
            {
                options.sourceOptions.memoryOptions.Area = setup.Area;
                options.sourceOptions.memoryOptions.scale = setup.Zoom;
                options.sourceOptions.memoryOptions.RotateInDegrees = setup.RotateInDegrees;
                options.sourceOptions.memoryOptions.horizontalFlip = setup.Mirror;
            }
        }


        #endregion


        /// <summary>
        /// Rebuilds DetectorStack for a full pass. After clearing it, each detection type whose
        /// auto update is on and whose result is not already detected has its old result cleared.
        /// It is then pushed if the settings call for it. Pushes happen in the order Alignment,
        /// BWPoint, BWLevel, Palette, Histogram, and the method returns true on every path.
        /// </summary>
        internal bool BuildAnalysisStack(bool fileMode)
        {
            using (new LogRegion("BuildAnalysisStack"))
            {
                var fileOperations = BusinessEngine.Instance.FileOperations;
                var scanOperations = BusinessEngine.Instance.ScanOperations;
                var generalOperations = BusinessEngine.Instance.GeneralOperations;
                // fileMode chooses between file adjustment settings and scanner settings, and
                // every check below reads this one object.
                AdjustBaseSettings settings = fileMode ? fileOperations.AdjustmentSettings : (AdjustBaseSettings) scanOperations.ScannerSettings;
                generalOperations.Analysis.DetectionResults.DetectorStack.Clear();

                // A detected alignment is kept and not pushed again. Otherwise the old result is
                // cleared even if alignment then does not run.
                if (generalOperations.Analysis.IsAutoUpdateEnabled(DetectionType.Alignment) && !generalOperations.Analysis.DetectionResults.AlignmentDetected)
                {
                    generalOperations.Analysis.DetectionResults.AlignmentClear();
                    // Alignment is skipped while book output is active, whatever AutoAlign says.
                    if (settings.AutoAlign.Value && !scanOperations.ShouldOutputBook)
                        generalOperations.Analysis.DetectionResults.DetectorStack.Push(DetectionType.Alignment);
                }

                if (generalOperations.Analysis.IsAutoUpdateEnabled(DetectionType.BWPoint) && !generalOperations.Analysis.DetectionResults.AutoBwPointDetected)
                {
                    generalOperations.Analysis.DetectionResults.BwPointClear();
                    if (generalOperations.Analysis.DoAutoBwPoint(settings))
                        generalOperations.Analysis.DetectionResults.DetectorStack.Push(DetectionType.BWPoint);
                }

                if (generalOperations.Analysis.IsAutoUpdateEnabled(DetectionType.BWLevel) && !generalOperations.Analysis.DetectionResults.AutoEnhanceBwDetected)
                {
                    generalOperations.Analysis.DetectionResults.EnhanceBwClear();
                    if (generalOperations.Analysis.DoAutoEnhanceBw(settings))
                        generalOperations.Analysis.DetectionResults.DetectorStack.Push(DetectionType.BWLevel);
                }

                if (generalOperations.Analysis.IsAutoUpdateEnabled(DetectionType.Palette) && !generalOperations.Analysis.DetectionResults.ColorMapDetected)
                {
                    generalOperations.Analysis.DetectionResults.ColorMapClear();
                    // Palette uses the file or scan rule according to fileMode, not the current
                    // state group.
                    if (fileMode ? generalOperations.Analysis.DoAutoIndexColorOnFile() : generalOperations.Analysis.DoAutoIndexColorOnScan())
                        generalOperations.Analysis.DetectionResults.DetectorStack.Push(DetectionType.Palette);
                }

                // Histogram has no already-detected check: when its auto update is on and the mode
                // rules below hold, the old histogram is cleared and pushed every time.
                if (generalOperations.Analysis.IsAutoUpdateEnabled(DetectionType.Histogram))
                {
                    if (fileMode)
                    {
                        // For files the histogram is skipped when the native mode is black/white
                        // threshold or 24-bit colour, and the old histogram is then left
                        // untouched.
                        if (fileOperations.FileReaderInterface.NativeScanMode != ScanModeType.BWTHRESHOLD && fileOperations.FileReaderInterface.NativeScanMode != ScanModeType.COLOR24BIT) 
                        {
                            generalOperations.Analysis.DetectionResults.HistogramClear();
                            generalOperations.Analysis.DetectionResults.DetectorStack.Push(DetectionType.Histogram);
                        }
                    }
                    else
                    {
                        // For scans it is skipped for a TWAIN destination or when batch mode is
                        // on.
                        if (!scanOperations.DestinationSettings.Destination.IsTwain() && !generalOperations.PreferenceSettings.BatchMode.Value)
                        {
                            generalOperations.Analysis.DetectionResults.HistogramClear();
                            generalOperations.Analysis.DetectionResults.DetectorStack.Push(DetectionType.Histogram);
                        }
                    }
                }
            }
            return true;
        }

    }
}
