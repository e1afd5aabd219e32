/*
 * Holds the image-adjustment parameters shared by derived parameter sets: geometry (invert,
 * mirror, alignment, fixed rotation, fill color), tone and color (brightness, contrast, gamma,
 * per-channel white and black points, balance, saturation), sharpening, black-and-white
 * thresholding and indexed-color settings. Protected helpers apply the defaults, resets and valid
 * ranges, and most ranges are read from the adjust specs passed to the constructor. Each public
 * setter records its values with AddValueToHistory and then makes one SubmitHistoryActions call,
 * so a dependent value, such as a white point pushed up by a new black point, is submitted with
 * the value that caused it. Change handlers keep the black-and-white threshold consistent with
 * Invert and copy the mirror state into the detection results, which also supply the values used
 * by the auto align and auto enhance setters.
 */
using System;
using System.Linq;
using Galretia.BusinessEngine;
using Galretia;
using AMS.Profile;
using QuaveBex;
using System.Drawing;

namespace Galretia.BusinessEngine
{
    public abstract class ParamsAdjustBase : ParamsWithModeBase
    {
        /// <summary>
        /// Source of the ranges applied in SetImageAdjustRanges, so it must be set before that
        /// method runs.
        /// </summary>
        private GalretiaImageAdjustSpecsBase imageAdjustSpecs;
        /// <summary>
        /// Detection results shared with this object: read by the auto setters and written by the
        /// mirror change handler.
        /// </summary>
        private GalretiaDetectionResults detection;

        public ParamItemSimple<bool> Invert;
        public ParamItemSimpleReadOnly<bool> Mirror;
        public ParamItemSimpleReadOnly<bool> AutoAlign;
        /// <summary>
        /// Limited to -90 to 90 in steps of 0.1 by SetImageAdjustRanges, a range symmetric about
        /// zero so MirrorSet can negate it.
        /// </summary>
        public ParamItemRangeSimple<double> Align;
        public ParamItemEnumSimple<double> FixedRotation;
        /// <summary>
        /// Stored as a packed ARGB integer, with opaque white as the default.
        /// </summary>
        public ParamItemSimple<int> FillColor;
        public ParamItemRangeSimple<int> Brightness;
        public ParamItemRangeSimple<int> Contrast;
        public ParamItemRangeSimple<double> Gamma;
        public ParamItemRangeSimpleReadOnly<int> WhitePointR;
        public ParamItemRangeSimpleReadOnly<int> WhitePointG;
        public ParamItemRangeSimpleReadOnly<int> WhitePointB;
        public ParamItemRangeSimpleReadOnly<int> BlackPointR;
        public ParamItemRangeSimpleReadOnly<int> BlackPointG;
        public ParamItemRangeSimpleReadOnly<int> BlackPointB;
        public ParamItemRangeSimple<int> EnhanceWhite;
        public ParamItemRangeSimple<int> EnhanceBlack;
        public ParamItemSimpleReadOnly<bool> AutoEnhanceWhite;
        public ParamItemSimpleReadOnly<bool> AutoEnhanceBlack;
        public ParamItemRangeSimple<double> UnsharpRadius;
        public ParamItemRangeSimple<int> UnsharpIntensity;
        public ParamItemRangeSimple<int> UnsharpThreshold;
        public ParamItemRangeSimple<int> Smoothen;
        public ParamItemRangeSimple<int> BalanceR;
        public ParamItemRangeSimple<int> BalanceG;
        public ParamItemRangeSimple<int> BalanceB;
        public ParamItemRangeSimple<int> Saturation;
        public ParamItemSimple<bool> EnhanceGray;
        public ParamItemRangeSimple<int> BwThreshold;
        /// <summary>
        /// The threshold as it would read with Invert off, so toggling Invert can rebuild
        /// BwThreshold without drift.
        /// </summary>
        internal int bwThresholdUncorrected;
        public ParamItemRangeSimple<int> BwAdaptiveLevel;
        public ParamItemRangeSimple<int> Despeckle;
        public ParamItemRangeSimple<int> Holefilling;
        public ParamItemSimple<GalretiaIndexedColorMap> IndexedColorMap;
        public ParamItemSimple<bool> IndexedColorShowInViewer;
        public ParamItemSimple<bool> AutoIndexedColor;
        public ParamItemRangeSimple<int> AutoIndexedWantedNumberOfColor;

        /// <summary>
        /// Only stores the specs and detection results; ranges and defaults are applied later by
        /// the helper methods.
        /// </summary>
        protected ParamsAdjustBase(string sectionSettings, GalretiaImageAdjustSpecsBase specs,
                                    GalretiaDetectionResults detection)
            : base(sectionSettings)
        {
            imageAdjustSpecs = specs;
            this.detection = detection;
        }

        /// <summary>
        /// Subscribes this class's three handlers before calling the base wiring.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            Mirror.ParamChanged += new EventHandler<ParamEventArgs>(Mirror_ParamChanged);
            BwThreshold.ParamChanged += new EventHandler<ParamEventArgs>(Threshold_ParamChanged);
            Invert.ParamChanged += new EventHandler<ParamEventArgs>(Invert_ParamChanged);

            base.AddPropertyEventHandlers();
        }

        /// <summary>
        /// Flips the visible threshold to match the new Invert state. For example, with an
        /// uncorrected value of 100, turning Invert on sets BwThreshold to 155 and turning it off
        /// sets 100 again. AddNextToHistory is set to false around the assignment and set to true
        /// afterwards.
        /// </summary>
        private void Invert_ParamChanged(object sender, ParamEventArgs a)
        {
            //re-set BwThreshold to new uncorrected Value
            HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
            this.BwThreshold.Value = (!this.Invert.Value) ? this.bwThresholdUncorrected : 255 - this.bwThresholdUncorrected;
            HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
        }

        private void Threshold_ParamChanged(object sender, ParamEventArgs a)
        {
            // Stores the threshold in non-inverted terms. With Invert on and BwThreshold at 200
            // this stores 55, and 255 - 55 gives 200 back when Invert_ParamChanged runs.
            this.bwThresholdUncorrected = (!this.Invert.Value) ? this.BwThreshold.Value : 255 - this.BwThreshold.Value;
        }

        private void Mirror_ParamChanged(object sender, ParamEventArgs a)
        {
            // Keeps the detection results' mirror flag equal to the Mirror parameter after every
            // change.
            detection.AlignmentMirror = this.Mirror.Value;
        }

        #region common adjust parameters

        /// <summary>
        /// Records the flag, and when it is being switched on and an alignment was detected, also
        /// records the detected angle into Align. Switching it off leaves Align as it is.
        /// </summary>
        public void AutoAlignSet(bool value)
        {
            AutoAlign.AddValueToHistory(value);
            if (value && detection.AlignmentDetected)
                Align.AddValueToHistory(detection.Alignment);

            HistoryActionManager.SubmitHistoryActions(HistoryActionManager.TheHistoryActionManager.HistoryEnabled);
        }

        public void AutoEnhanceWhiteSet(bool value)
        {
            AutoEnhanceWhite.AddValueToHistory(value);
            // The white level is copied only when the detection has a level; otherwise just the
            // flag is recorded.
            if (value && detection.BwLevelDetected)
                EnhanceWhite.AddValueToHistory(detection.BwLevelWhite);

            HistoryActionManager.SubmitHistoryActions(HistoryActionManager.TheHistoryActionManager.HistoryEnabled);
        }

        public void AutoEnhanceBlackSet(bool value)
        {
            AutoEnhanceBlack.AddValueToHistory(value);
            // Same rule as AutoEnhanceWhiteSet, using the detected black level.
            if (value && detection.BwLevelDetected)
                EnhanceBlack.AddValueToHistory(detection.BwLevelBlack);

            HistoryActionManager.SubmitHistoryActions(HistoryActionManager.TheHistoryActionManager.HistoryEnabled);
        }

        public void MirrorSet(bool value)
        {
            Mirror.AddValueToHistory(value);
            // Mirroring flips the sense of rotation, so the fixed rotation becomes 360 minus its
            // value (90 becomes 270). A value of 0 stays 0, keeping it within the listed
            // rotations 0/90/180/270.
            FixedRotation.AddValueToHistory((360.0 - FixedRotation.Value) % 360.0);
            // Mirroring also reverses the skew angle, so 2.5 becomes -2.5; the symmetric Align
            // range keeps the result valid.
            Align.AddValueToHistory(-Align.Value);
            HistoryActionManager.SubmitHistoryActions(HistoryActionManager.TheHistoryActionManager.HistoryEnabled);
        }

        /// <summary>
        /// Records new black points per channel while keeping each white point at least 10 above
        /// its black point. If a requested black point reaches the current white point, the white
        /// point is raised to black + 10. If that would pass the white maximum, white is set to the
        /// maximum and black is pulled down to max - 10. Example with a maximum of 255: bpR = 250
        /// gives 260, so white becomes 255 and black 245.
        /// </summary>
        public void SetBlackPoint(int bpR, int bpG, int bpB)
        {
            if (bpR >= WhitePointR.Value)
            {
                int wPoint = bpR + 10;
                if (wPoint > WhitePointR.Max)
                {
                    wPoint = WhitePointR.Max;
                    bpR = wPoint - 10;
                }
                WhitePointR.AddValueToHistory(wPoint);
            }
            BlackPointR.AddValueToHistory(bpR);


            // The same check against the green white point; each channel is handled on its own.
            if (bpG >= WhitePointG.Value)
            {
                int wPoint = bpG + 10;
                if (wPoint > WhitePointG.Max)
                {
                    wPoint = WhitePointG.Max;
                    bpG = wPoint - 10;
                }
                WhitePointG.AddValueToHistory(wPoint);
            }
            BlackPointG.AddValueToHistory(bpG);




            // The same check for blue; the comparison uses the current WhitePointB value, not one
            // recorded earlier in this call.
            if (bpB >= WhitePointB.Value)
            {
                int wPoint = bpB + 10;
                if (wPoint > WhitePointB.Max)
                {
                    wPoint = WhitePointB.Max;
                    bpB = wPoint - 10;
                }
                WhitePointB.AddValueToHistory(wPoint);
            }

            BlackPointB.AddValueToHistory(bpB);

            // Submits with UseHistory, while the auto and mirror setters pass HistoryEnabled.
            HistoryActionManager.SubmitHistoryActions(UseHistory);
        }

        /// <summary>
        /// The mirror of SetBlackPoint: each white point stays at least 10 above its black point. A
        /// white point at or below the current black point lowers black to white - 10, clamped at
        /// the black minimum, with white then set to min + 10. Example with a minimum of 0 and a
        /// black point of 20: wpR = 5 gives -5, so black becomes 0 and white 10.
        /// </summary>
        public void SetWhitePoint(int wpR, int wpG, int wpB)
        {
            if (wpR <= BlackPointR.Value)
            {
                int bPoint = wpR - 10;
                if (bPoint < BlackPointR.Min)
                {
                    bPoint = BlackPointR.Min;
                    wpR = bPoint + 10;
                }
                BlackPointR.AddValueToHistory(bPoint);
            }
            WhitePointR.AddValueToHistory(wpR);


            if (wpG <= BlackPointG.Value)
            {
                int bPoint = wpG - 10;
                if (bPoint < BlackPointG.Min)
                {
                    bPoint = BlackPointG.Min;
                    wpG = bPoint + 10;
                }
                BlackPointG.AddValueToHistory(bPoint);
            }
            WhitePointG.AddValueToHistory(wpG);




            if (wpB <= BlackPointB.Value)
            {
                int bPoint = wpB - 10;
                if (bPoint < BlackPointB.Min)
                {
                    bPoint = BlackPointB.Min;
                    wpB = bPoint + 10;
                }
                BlackPointB.AddValueToHistory(bPoint);
            }
            WhitePointB.AddValueToHistory(wpB);

            HistoryActionManager.SubmitHistoryActions(UseHistory);
        }


        /// <summary>
        /// All three channels are recorded before a single submit, so the three changes are
        /// submitted together.
        /// </summary>
        public void SetBalance(int bR, int bG, int bB)
        {
            BalanceR.AddValueToHistory(bR);
            BalanceG.AddValueToHistory(bG);
            BalanceB.AddValueToHistory(bB);
            HistoryActionManager.SubmitHistoryActions(UseHistory);
        }

        /// <summary>
        /// Neutral defaults: no invert or rotation, gamma 1.0, zero balance, full 0 to 255 white
        /// and black points, and a threshold of 150. Automatic indexed color is on by default, with
        /// 256 wanted colors, the top of its range.
        /// </summary>
        protected virtual void SetImageAdjustDefaults()
        {
            Invert.SetDefault(false);

            Mirror.SetDefault(false);
            AutoAlign.SetDefault(false);
            Align.SetDefault(0.0);
            FixedRotation.SetDefault(0);
            FillColor.SetDefault(Color.White.ToArgb());
            Brightness.SetDefault(0);
            Contrast.SetDefault(0);
            Gamma.SetDefault(1.0);
            WhitePointR.SetDefault(255);
            WhitePointG.SetDefault(255);
            WhitePointB.SetDefault(255);
            BlackPointR.SetDefault(0);
            BlackPointG.SetDefault(0);
            BlackPointB.SetDefault(0);
            EnhanceWhite.SetDefault(0);
            EnhanceBlack.SetDefault(0);
            AutoEnhanceWhite.SetDefault(false);
            AutoEnhanceBlack.SetDefault(false);
            Smoothen.SetDefault(0);
            UnsharpRadius.SetDefault(1.0);
            UnsharpIntensity.SetDefault(0);
            UnsharpThreshold.SetDefault(0);
            Saturation.SetDefault(0);
            BalanceR.SetDefault(0);
            BalanceG.SetDefault(0);
            BalanceB.SetDefault(0);
            EnhanceGray.SetDefault(false);
            Despeckle.SetDefault(0);
            Holefilling.SetDefault(0);
            BwThreshold.SetDefault(150);
            BwAdaptiveLevel.SetDefault(0);
            IndexedColorMap.SetDefault(new GalretiaIndexedColorMap());
            IndexedColorShowInViewer.SetDefault(false);
            AutoIndexedColor.SetDefault(true);
            AutoIndexedWantedNumberOfColor.SetDefault(256);
        }

        /// <summary>
        /// Restores every parameter to its default; the defaults must already be set by
        /// SetImageAdjustDefaults.
        /// </summary>
        protected void ResetImageAdjustParameters()
        {
            Invert.Reset();
            Mirror.Reset();
            AutoAlign.Reset();
            Align.Reset();
            FixedRotation.Reset();
            FillColor.Reset();
            Brightness.Reset();
            Contrast.Reset();
            Gamma.Reset();
            WhitePointR.Reset();
            WhitePointG.Reset();
            WhitePointB.Reset();
            BlackPointR.Reset();
            BlackPointG.Reset();
            BlackPointB.Reset();
            EnhanceWhite.Reset();
            EnhanceBlack.Reset();
            AutoEnhanceWhite.Reset();
            AutoEnhanceBlack.Reset();
            Smoothen.Reset();
            UnsharpRadius.Reset();
            UnsharpIntensity.Reset();
            UnsharpThreshold.Reset();
            BalanceR.Reset();
            BalanceG.Reset();
            BalanceB.Reset();
            Saturation.Reset();
            EnhanceGray.Reset();
            Despeckle.Reset();
            Holefilling.Reset();
            BwThreshold.Reset();
            // Reset sets the values without a change event, so the uncorrected threshold is
            // derived here from the reset Invert and BwThreshold.
            this.bwThresholdUncorrected = (!this.Invert.Value) ? this.BwThreshold.Value : 255 - this.BwThreshold.Value;
            BwAdaptiveLevel.Reset();
            IndexedColorMap.Reset();
            IndexedColorShowInViewer.Reset();
            AutoIndexedColor.Reset();
            AutoIndexedWantedNumberOfColor.Reset();
        }

        /// <summary>
        /// Fixed ranges cover alignment, balance and the wanted indexed color count; the rest come
        /// from the specs. FixedRotation accepts only the four right-angle values.
        /// </summary>
        protected void SetImageAdjustRanges()
        {
            Align.SetRange(-90.0, 90.0, 0.1);
            FixedRotation.SetValidEnumsUnfiltered(new double[]{ 0.0, 90.0, 180.0, 270.0 });
            Brightness.SetRange(imageAdjustSpecs.BrightnessRange);
            Contrast.SetRange(imageAdjustSpecs.ContrastRange);
            Gamma.SetRange(imageAdjustSpecs.GammaRange);
            WhitePointR.SetRange(imageAdjustSpecs.WhitePointRange);
            WhitePointG.SetRange(imageAdjustSpecs.WhitePointRange);
            WhitePointB.SetRange(imageAdjustSpecs.WhitePointRange);
            BlackPointR.SetRange(imageAdjustSpecs.BlackPointRange);
            BlackPointG.SetRange(imageAdjustSpecs.BlackPointRange);
            BlackPointB.SetRange(imageAdjustSpecs.BlackPointRange);
            EnhanceWhite.SetRange(imageAdjustSpecs.EnhanceWhiteRange);
            EnhanceBlack.SetRange(imageAdjustSpecs.EnhanceBlackRange);
            UnsharpRadius.SetRange(imageAdjustSpecs.UnsharpRadiusRange);
            UnsharpThreshold.SetRange(imageAdjustSpecs.UnsharpThresholdRange);
            UnsharpIntensity.SetRange(imageAdjustSpecs.UnsharpIntensityRange);
            Smoothen.SetRange(imageAdjustSpecs.SmoothenRange);

            // -100 to 100 matches the span that Balance2Gamma maps onto gamma factors from 0.5 to
            // 2.0.
            BalanceR.SetRange(-100, 100, 1);
            BalanceG.SetRange(-100, 100, 1);
            BalanceB.SetRange(-100, 100, 1);
            Saturation.SetRange(imageAdjustSpecs.SaturationRange);
            Despeckle.SetRange(imageAdjustSpecs.DespeckleRange);
            Holefilling.SetRange(imageAdjustSpecs.HolefillRange);
            BwThreshold.SetRange(imageAdjustSpecs.BwThresholdRange);
            BwAdaptiveLevel.SetRange(imageAdjustSpecs.BwAdaptiveLevelRange);
            // Two colors is the smallest palette allowed and 256 the largest.
            AutoIndexedWantedNumberOfColor.SetRange(2, 256, 1);
        }

        #endregion

        #region Balance
        // combine gamma, channel balance and an extra gamma factor
        public double GammaWithBalanceR(double dExtraGamma)
        {
            // The result is a product of factors. For example, gamma 1.2 with balance 50 (factor
            // 1.5) and an extra factor of 1.0 gives 1.8.
            return CombineGammaAndBalance(this.Gamma.Value, this.BalanceR.Value, dExtraGamma);
        }

        public double GammaWithBalanceG(double dExtraGamma)
        {
            return CombineGammaAndBalance(this.Gamma.Value, this.BalanceG.Value, dExtraGamma);
        }

        public double GammaWithBalanceB(double dExtraGamma)
        {
            return CombineGammaAndBalance(this.Gamma.Value, this.BalanceB.Value, dExtraGamma);
        }

        /// <summary>
        /// The third argument is a plain multiplier; a value of 1.0 leaves gamma times balance
        /// unchanged.
        /// </summary>
        private static double CombineGammaAndBalance(double dGamma, int iBalance, double dPrinterBalance)
        {
            double dBalance = ParamsAdjustBase.Balance2Gamma(iBalance);
            return dGamma * dBalance * dPrinterBalance;
        }

        // convert balance to gamma
        public static double Balance2Gamma(int balance)
        {
            // Positive balances add balance/100 and negative ones balance/200, so 100 gives 2.0, 0
            // gives 1.0 and -100 gives 0.5. Each side then scales evenly in its own direction.
            if(balance>=0)
                return 1.0+(double)balance/100.0;
            else
                return 1.0+(double)balance/200.0;
        }

        // convert gamma to a balance value between -100 and 100
        public static int Gamma2Balance(double gamma)
        {
            // Inverse of Balance2Gamma: 2.0 gives 100 and 0.5 gives -100. Gamma 1.0 takes the
            // second branch and gives 0. Convert.ToInt32 rounds to the nearest integer, so 1.234
            // gives 23. Gammas outside 0.5 to 2.0 give values beyond ±100, for example 3.0 gives
            // 200.
            if (gamma > 1.0)
                return Convert.ToInt32(100.0*(gamma-1));
            else
                return Convert.ToInt32(200.0*(gamma-1));
        }

        /// <summary>
        /// Clamps the converted balance into the given bounds. For example, gamma 3.0 with bounds
        /// -100 and 100 gives 100 instead of 200.
        /// </summary>
        public static int Gamma2Balance(double gamma, int minBalance, int maxBalance)
        {
            int balance = Gamma2Balance(gamma);
            return Math.Max(minBalance, Math.Min(maxBalance, balance));
        }
        #endregion
    }
}
