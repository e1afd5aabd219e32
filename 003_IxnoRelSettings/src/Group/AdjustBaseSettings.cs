/*
 * Holds the image-adjustment settings shared by derived settings groups and turns user actions
 * into history entries. The public *Set methods queue one or more related values with
 * AddValueToHistory and then commit them with one SubmitHistoryActions call. This records coupled
 * values together, such as black and white point or mirror, rotation and alignment. Three event
 * handlers keep side state in step: the detection results receive the mirror flag, and
 * bwThresholdUncorrected tracks the threshold as it would be without inversion. The protected
 * defaults, reset and range methods are not called in this class and are left for derived classes.
 */
using System;
using System.Diagnostics;
using AMS.Profile;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;

namespace IxnoRel.Settings.Group
{
    public abstract class AdjustBaseSettings : WithModeBaseSettings
    {
        public double BookRotation { get; } = 90;
        /// <summary>
        /// Detection results that the auto-set methods read and the mirror handler writes; the
        /// object passed to the constructor is kept by reference.
        /// </summary>
        private readonly DetectionResults detection;

        protected AdjustBaseSettings(string sectionSettings,
            DetectionResults detection)
            : base(sectionSettings)
        {
            // A null argument only requests a debugger break; construction then goes on and stores
            // the null.
            if (detection == null) Debugger.Break();
            this.detection = detection;
        }

        /// <summary>
        /// Total rotation is the fine alignment plus the quarter-turn fixed rotation, e.g. Align
        /// 1.5 with FixedRotation 90 gives 91.5.
        /// </summary>
        public double FullRotation
        {
            get { return Align.Value + FixedRotation.Value; }
        }

        #region creation

        /// <summary>
        /// Subscribes the three handlers that keep derived state in step, then lets the base class
        /// subscribe its own forwarding listeners.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            Mirror.ParamChanged += Mirror_ParamChanged;
            BwThreshold.ParamChanged += Threshold_ParamChanged;
            Invert.ParamChanged += Invert_ParamChanged;
            base.AddPropertyEventHandlers();
        }
        #endregion



        /// <summary>
        /// Recomputes the visible threshold from the stored uncorrected one when inversion changes,
        /// with history switched off around the assignment so the derived change is not recorded;
        /// e.g. uncorrected 150 gives BwThreshold 105 with Invert on, and 150 again with Invert
        /// off.
        /// </summary>
        private void Invert_ParamChanged(object sender, EventArgsSetting a)
        {
            HistoryActionManager.Instance.AddNextToHistory = false;
            // If this assignment raises Threshold_ParamChanged, that handler maps the value back
            // to the same uncorrected number (255 - 105 = 150), so the two values stay consistent.
            BwThreshold.Value = Invert.Value ? (0xFF - bwThresholdUncorrected) : bwThresholdUncorrected;
            HistoryActionManager.Instance.AddNextToHistory = true;
        }
        /// <summary>
        /// Stores the threshold in uninverted form so a later Invert toggle can restore it: with
        /// Invert on, a threshold of 100 is kept as 155.
        /// </summary>
        private void Threshold_ParamChanged(object sender, EventArgsSetting a)
        {
            bwThresholdUncorrected = Invert.Value
                ? (0xff - BwThreshold.Value)
                : BwThreshold.Value;
        }

        /// <summary>
        /// Copies the new mirror flag into the shared detection results.
        /// </summary>
        private void Mirror_ParamChanged(object sender, EventArgsSetting a)
        {
            detection.AlignmentMirror = Mirror.Value;
        }

        /// <summary>
        /// When auto-align is enabled and an alignment was detected, the detected angle is queued
        /// before the flag, and both go into the batch submitted at the end. Disabling leaves Align
        /// at its current value. This method and the other auto setters pass the manager's
        /// HistoryEnabled to SubmitHistoryActions, whereas the point and balance setters pass
        /// UseHistory.
        /// </summary>
        public void AutoAlignSet(bool value)
        {
            if (value && detection.AlignmentDetected)
                Align.AddValueToHistory(detection.Alignment);
            AutoAlign.AddValueToHistory(value);
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        /// <summary>
        /// Same pattern as AutoAlignSet, except the flag is queued first; the detected white
        /// enhancement follows only when AutoEnhanceBwDetected is set.
        /// </summary>
        public void AutoEnhanceWhiteSet(bool value)
        {
            AutoEnhanceWhite.AddValueToHistory(value);
            if (value && detection.AutoEnhanceBwDetected)
                EnhanceWhite.AddValueToHistory(detection.EnhanceWhite);
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        /// <summary>
        /// Counterpart of AutoEnhanceWhiteSet for black, gated by the same AutoEnhanceBwDetected
        /// flag.
        /// </summary>
        public void AutoEnhanceBlackSet(bool value)
        {
            AutoEnhanceBlack.AddValueToHistory(value);
            if (value && detection.AutoEnhanceBwDetected)
                EnhanceBlack.AddValueToHistory(detection.EnhanceBlack);
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        /// <summary>
        /// Queues the flag and, only when black and white points were detected, the detected white
        /// point; AutoBlackPointSet does the same for the black point.
        /// </summary>
        public void AutoWhitePointSet(bool value)
        {
            AutoWhitePoint.AddValueToHistory(value);
            if (value && detection.AutoBwPointDetected)
                WhitePoint.AddValueToHistory(detection.WhitePoint);
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        public void AutoBlackPointSet(bool value)
        {
            AutoBlackPoint.AddValueToHistory(value);
            if (value && detection.AutoBwPointDetected)
                BlackPoint.AddValueToHistory(detection.BlackPoint);
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        /// <summary>
        /// Flag, rotation and alignment are all computed from the current values and queued before
        /// the single submit, so they form one history step.
        /// </summary>
        public void MirrorSet(bool value)
        {
            Mirror.AddValueToHistory(value);
            // Records the mirrored fixed rotation (90 becomes 270) in the same history batch, so an
            // undo of mirroring also brings back the fixed rotation.
            FixedRotation.AddValueToHistory((360 - FixedRotation.Value) % 360);
            // The alignment angle changes sign, e.g. 2.5 becomes -2.5, which stays inside the
            // ±89.9 range.
            Align.AddValueToHistory(-Align.Value);
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        /// <summary>
        /// Keeps the black point 10 below the white point. If bp reaches the current white point,
        /// the white point moves to bp + 10. When that exceeds WhitePoint.Max, the white point is
        /// set to Max and bp is pulled down to Max - 10. Example with white point 200 and Max 255:
        /// bp 250 gives wp 260, which is clamped to 255, so bp becomes 245. Both values go into one
        /// batch.
        /// </summary>
        public void SetBlackPoint(int bp)
        {
            if (bp >= WhitePoint.Value)
            {
                var wp = bp + 10;
                if (wp > WhitePoint.Max)
                {
                    wp = WhitePoint.Max;
                    bp = wp - 10;
                }
                WhitePoint.AddValueToHistory(wp);
            }
            BlackPoint.AddValueToHistory(bp);
            HistoryActionManager.Instance.SubmitHistoryActions(UseHistory);
        }

        /// <summary>
        /// Counterpart of SetBlackPoint: with black point 50 and Min 0, wp 5 gives bp -5, which is
        /// clamped to 0, so wp becomes 10.
        /// </summary>
        public void SetWhitePoint(int wp)
        {
            if (wp <= BlackPoint.Value)
            {
                var bp = wp - 10;
                if (bp < BlackPoint.Min)
                {
                    bp = BlackPoint.Min;
                    wp = bp + 10;
                }
                BlackPoint.AddValueToHistory(bp);
            }
            WhitePoint.AddValueToHistory(wp);
            HistoryActionManager.Instance.SubmitHistoryActions(UseHistory);
        }

        /// <summary>
        /// Queues all three channel balances so that one submit records them as a single step.
        /// </summary>
        public void SetBalance(int bR, int bG, int bB)
        {
            BalanceR.AddValueToHistory(bR);
            BalanceG.AddValueToHistory(bG);
            BalanceB.AddValueToHistory(bB);

            HistoryActionManager.Instance.SubmitHistoryActions(UseHistory);
        }

        /// <summary>
        /// Assigns defaults to the image-adjust settings; bwThresholdUncorrected is derived from
        /// whatever Invert and BwThreshold hold at that point.
        /// </summary>
        protected virtual void SetImageAdjustDefaults()
        {
            Invert.SetDefault(false);
            bwThresholdUncorrected = Invert.Value
                ? (0xff - BwThreshold.Value)
                : BwThreshold.Value;
            Mirror.SetDefault(false);
            AutoAlign.SetDefault(false);
            Align.SetDefault(0);
            FixedRotation.SetDefault(0);
            Brightness.SetDefault(0);
            Contrast.SetDefault(0);
            Gamma.SetDefault(1);
            WhitePoint.SetDefault(255);
            BlackPoint.SetDefault(0);
            AutoWhitePoint.SetDefault(false);
            AutoBlackPoint.SetDefault(false);
            EnhanceWhite.SetDefault(0);
            EnhanceBlack.SetDefault(0);
            AutoEnhanceWhite.SetDefault(false);
            AutoEnhanceBlack.SetDefault(false);
            SmoothenRadius.SetDefault(1);
            SmoothenIntensity.SetDefault(0);
            UnsharpRadius.SetDefault(1);
            UnsharpIntensity.SetDefault(0);
            UnsharpThreshold.SetDefault(0);
            Saturation.SetDefault(0);
            BalanceR.SetDefault(0);
            BalanceG.SetDefault(0);
            BalanceB.SetDefault(0);
            EnhanceGray.SetDefault(false);
            Despeckle.SetDefault(0);
            Holefilling.SetDefault(0);
            // For both enum settings, the valid value list is set before the default.
            BwErrorDiffusion.SetValidEnumsUnfiltered();
            BwErrorDiffusion.SetDefault(BwErrorDiffusionType.Off);
            BwThreshold.SetDefault(150);
            BwAdaptiveLevel.SetDefault(0);
            BwAdaptiveLevel2012.SetDefault(0);
            BWAMethod.SetValidEnumsUnfiltered();
            BWAMethod.SetDefault(BwaMethodType.BWANormal);
            IndexedColorMap.SetDefault(new IndexedColorMap());
            IndexedColorShowInViewer.SetDefault(true);
            AutoIndexedColor.SetDefault(true);
            AutoIndexedWantedNumberOfColor.SetDefault(256);
        }

        /// <summary>
        /// Resets every image-adjust setting with notification set to Never. bwThresholdUncorrected
        /// is recomputed only after both Invert and BwThreshold are reset, so it matches their
        /// reset values; e.g. BwThreshold 150 with Invert off gives 150.
        /// </summary>
        protected void ResetImageAdjustParameters()
        {
            Invert.Reset(ParameterNotifyType.Never);
            Mirror.Reset(ParameterNotifyType.Never);
            AutoAlign.Reset(ParameterNotifyType.Never);
            Align.Reset(ParameterNotifyType.Never);
            FixedRotation.Reset(ParameterNotifyType.Never);
            Brightness.Reset(ParameterNotifyType.Never);
            Contrast.Reset(ParameterNotifyType.Never);
            Gamma.Reset(ParameterNotifyType.Never);
            WhitePoint.Reset(ParameterNotifyType.Never);
            BlackPoint.Reset(ParameterNotifyType.Never);
            AutoWhitePoint.Reset(ParameterNotifyType.Never);
            AutoBlackPoint.Reset(ParameterNotifyType.Never);
            EnhanceWhite.Reset(ParameterNotifyType.Never);
            EnhanceBlack.Reset(ParameterNotifyType.Never);
            AutoEnhanceWhite.Reset(ParameterNotifyType.Never);
            AutoEnhanceBlack.Reset(ParameterNotifyType.Never);
            SmoothenRadius.Reset(ParameterNotifyType.Never);
            SmoothenIntensity.Reset(ParameterNotifyType.Never);
            UnsharpRadius.Reset(ParameterNotifyType.Never);
            UnsharpIntensity.Reset(ParameterNotifyType.Never);
            UnsharpThreshold.Reset(ParameterNotifyType.Never);
            BalanceR.Reset(ParameterNotifyType.Never);
            BalanceG.Reset(ParameterNotifyType.Never);
            BalanceB.Reset(ParameterNotifyType.Never);
            Saturation.Reset(ParameterNotifyType.Never);
            EnhanceGray.Reset(ParameterNotifyType.Never);
            Despeckle.Reset(ParameterNotifyType.Never);
            Holefilling.Reset(ParameterNotifyType.Never);
            BwErrorDiffusion.Reset(ParameterNotifyType.Never);
            BwThreshold.Reset(ParameterNotifyType.Never);
            bwThresholdUncorrected = Invert.Value
                ? (0xff - BwThreshold.Value)
                : BwThreshold.Value;
            BwAdaptiveLevel.Reset(ParameterNotifyType.Never);
            BwAdaptiveLevel2012.Reset(ParameterNotifyType.Never);
            BWAMethod.Reset(ParameterNotifyType.Never);
            IndexedColorMap.Reset(ParameterNotifyType.Never);
            IndexedColorShowInViewer.Reset(ParameterNotifyType.Never);
            AutoIndexedColor.Reset(ParameterNotifyType.Never);
            AutoIndexedWantedNumberOfColor.Reset(ParameterNotifyType.Never);
        }

        /// <summary>
        /// Declares allowed ranges and step sizes; the 0 to 255 ranges of WhitePoint and BlackPoint
        /// supply the Min and Max that SetBlackPoint and SetWhitePoint clamp against.
        /// </summary>
        protected void SetImageAdjustRanges()
        {
            Align.SetRange(-89.9, 89.9, 0.1);
            // Only quarter turns are valid, and MirrorSet's (360 - v) % 360 maps this set onto
            // itself: 0 and 180 stay, while 90 and 270 swap.
            FixedRotation.SetValidEnumsUnfiltered(new[] {0.0, 90, 180, 270});
            Brightness.SetRange(-100, +100, 1);
            Contrast.SetRange(-100, +100, 1);
            Gamma.SetRange(0.1, 5, 0.1);
            WhitePoint.SetRange(0, 255, 1);
            BlackPoint.SetRange(0, 255, 1);
            EnhanceWhite.SetRange(0, 255, 1);
            EnhanceBlack.SetRange(0, 255, 1);
            UnsharpRadius.SetRange(0, 4, 0.1);
            UnsharpThreshold.SetRange(0, 40, 1);
            UnsharpIntensity.SetRange(0, 50, 1);
            SmoothenRadius.SetRange(0, 10, 1);
            SmoothenIntensity.SetRange(0, 255, 1);
            BalanceR.SetRange(-100, +100, 1);
            BalanceG.SetRange(-100, +100, 1);
            BalanceB.SetRange(-100, +100, 1);
            Saturation.SetRange(-100, +100, 1);
            Despeckle.SetRange(0, 15, 1);
            Holefilling.SetRange(0, 15, 1);
            BwThreshold.SetRange(0, 255, 1);
            BwAdaptiveLevel.SetRange(-100, +200, 1);
            BwAdaptiveLevel2012.SetRange(-10,+20, 1);
            AutoIndexedWantedNumberOfColor.SetRange(2, 256, 1);
        }

        /// <summary>
        /// Maps a balance of -100..100 to a gamma factor, with different slopes on each side of
        /// zero: 100 gives 2.0, 0 gives 1.0 and -100 gives 0.5.
        /// </summary>
        public static double Balance2Gamma(int balance)
        {
            return balance >= 0 ? 1.0 + ((double)balance/100) : 1.0 + ((double)balance/200);
        }

        /// <summary>
        /// Inverse of Balance2Gamma, rounded by Convert.ToInt32 (ties go to the even integer) and
        /// clamped to -100..100: gamma 0.5 gives -100, 1.25 gives 25, and 3.0 gives 200, which is
        /// clamped to 100.
        /// </summary>
        public static int Gamma2Balance(double gamma)
        {
            int balance = gamma > 1.0 ? Convert.ToInt32(100.0*(gamma - 1.0)) : Convert.ToInt32(200.0*(gamma - 1.0));
            return Math.Max(-100, Math.Min(100, balance));
        }


        /// <summary>
        /// The default threshold as seen under the current Invert value: a default of 150 reads as
        /// 105 when inverted.
        /// </summary>
        public int BwThresholdDefault => Invert.Value
            ? (255 - BwThreshold.Default)
            : BwThreshold.Default;

        #region ParametersImageAdjust

        public SimpleSetting<bool> Invert;
        /// <summary>
        /// Mirror, AutoAlign, the point settings and their auto flags use readonly setting types
        /// and are changed here only through AddValueToHistory in the *Set methods.
        /// </summary>
        public SimpleReadonlySetting<bool> Mirror;
        public SimpleReadonlySetting<bool> AutoAlign;
        public RangeSetting<double> Align;
        public EnumSetting<double> FixedRotation;
        public RangeSetting<int> Brightness;
        public RangeSetting<int> Contrast;
        public RangeSetting<double> Gamma;
        public RangeReadonlySetting<int> WhitePoint;
        public RangeReadonlySetting<int> BlackPoint;
        public SimpleReadonlySetting<bool> AutoWhitePoint;
        public SimpleReadonlySetting<bool> AutoBlackPoint;
        public RangeSetting<int> EnhanceWhite;
        public RangeSetting<int> EnhanceBlack;
        public SimpleReadonlySetting<bool> AutoEnhanceWhite;
        public SimpleReadonlySetting<bool> AutoEnhanceBlack;
        public RangeSetting<double> UnsharpRadius;
        public RangeSetting<int> UnsharpIntensity;
        public RangeSetting<int> UnsharpThreshold;
        public RangeSetting<int> SmoothenRadius;
        public RangeSetting<int> SmoothenIntensity;
        public RangeSetting<int> BalanceR;
        public RangeSetting<int> BalanceG;
        public RangeSetting<int> BalanceB;
        public RangeSetting<int> Saturation;
        public SimpleSetting<bool> EnhanceGray;
        public EnumSetting<BwErrorDiffusionType> BwErrorDiffusion;
        public RangeSetting<int> BwThreshold;
        /// <summary>
        /// Threshold as it would be without inversion; it is updated only by the threshold and
        /// invert handlers, by the defaults and by the reset.
        /// </summary>
        public int bwThresholdUncorrected;
        public RangeSetting<int> BwAdaptiveLevel;
        public RangeSetting<int> BwAdaptiveLevel2012;
        public EnumSetting<BwaMethodType> BWAMethod;
        public RangeSetting<int> Despeckle;
        public RangeSetting<int> Holefilling;
        public SimpleSetting<IndexedColorMap> IndexedColorMap;
        public SimpleSetting<bool> IndexedColorShowInViewer;
        public SimpleSetting<bool> AutoIndexedColor;
        public RangeSetting<int> AutoIndexedWantedNumberOfColor;
        #endregion
    }
}
