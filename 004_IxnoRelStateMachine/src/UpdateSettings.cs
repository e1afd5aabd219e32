/*
 * Fills a FilterCollectionOptions, passed by ref, from an AdjustBaseSettings group for one output
 * mode: black and white by threshold or adaptive method, colour, grayscale, or indexed colour.
 * Each entry method sets the colour depth, then shared helpers copy the sharpen and smoothing
 * values, and the colour paths add LUT, colour enhancement and saturation through SetColor. Some
 * values come from global preference settings rather than from adjust, such as the modified gamma
 * flag and, in SetColor, which stage gets the black and white points. Fields a method does not set
 * keep what the caller's options already held.
 */
namespace IxnoRel.StateMachine
{
    using IxnoRel.Features.ColorManagement;
    using IxnoRel.Settings.Group;
    using GalretiaLog;
    using TELSALIA.Logic.TaskWrapper.Filter;
    using TELSALIA.Logic.TaskWrapper.ImageTransfer;

    internal static class UpdateSettings
    {
        #region BW
        /// <summary>
        /// The LUT is reduced to a plain range here: gamma 1, black point 0 and the caller's white
        /// point instead of adjust.WhitePoint.
        /// </summary>
        internal static void BwThreshold(ref FilterCollectionOptions options, AdjustBaseSettings adjust, int whitePoint)
        {
            UpdateSettings.SetSharpenSmoothen(ref options, adjust);
            options.colorDepthOptions.colorDepth = ColorDepthType.COLORDEPTH_BLACKANDWHITE;
            options.colorDepthOptions.bwType = BwType.btStandard;
            options.colorDepthOptions.bwThresholdOptions.errorDiffusion = adjust.BwErrorDiffusion.Value.ToTaskType();
            // With Invert on, the threshold is mirrored on the 0..255 scale, e.g. 100 becomes 155.
            var threshold = adjust.Invert.Value ? 255 - adjust.bwThresholdUncorrected : adjust.bwThresholdUncorrected;
            // The cast keeps only the low 8 bits, so a value outside 0..255 would wrap.
            options.colorDepthOptions.bwThresholdOptions.threshold = (byte)threshold;
            options.lutOptions.gamma = 1;
            options.lutOptions.whitePoint = whitePoint;
            options.lutOptions.blackPoint = 0;
            SetDespeckleHolefill(ref options, adjust);
            options.lutOptions.negative = adjust.Invert.Value;
        }

        /// <summary>
        /// Unlike BwThreshold, the LUT takes gamma and both points from adjust, and both adaptive
        /// level fields are filled whatever BWAMethod selects.
        /// </summary>
        internal static void BwAdaptive(ref FilterCollectionOptions options, AdjustBaseSettings adjust)
        {
            options.colorDepthOptions.colorDepth = ColorDepthType.COLORDEPTH_BLACKANDWHITE;
            options.colorDepthOptions.bwType = BwType.btAdaptive;

            SetSharpenSmoothen(ref options, adjust);

            options.lutOptions.gamma = (float)adjust.Gamma.Value;
            options.lutOptions.whitePoint = adjust.WhitePoint.Value;
            options.lutOptions.blackPoint = adjust.BlackPoint.Value;
            options.lutOptions.modified_gamma = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.UseModifiedGamma;
            options.colorDepthOptions.bwAdaptiveOptions.version = adjust.BWAMethod.Value.ToTaskType();
            options.colorDepthOptions.bwAdaptiveOptions.bwa2006Options.level = adjust.BwAdaptiveLevel.Value;
            options.colorDepthOptions.bwAdaptiveOptions.bwa2012Options.level = adjust.BwAdaptiveLevel2012.Value;
            // A fixed value, not taken from the settings.
            options.colorDepthOptions.bwAdaptiveOptions.bwa2012Options.details = 37;

            SetDespeckleHolefill(ref options, adjust);
            options.lutOptions.negative = adjust.Invert.Value;
        }
        #endregion
        internal static void Color(ref FilterCollectionOptions options, AdjustBaseSettings adjust, double[] printGamma, bool scan, bool outputAs16Bit)
        {
            // outputAs16Bit picks 48-bit over 24-bit colour.
            options.colorDepthOptions.colorDepth = outputAs16Bit ? ColorDepthType.COLORDEPTH_COLOR48 : ColorDepthType.COLORDEPTH_COLOR24;

            SetSharpenSmoothen(ref options, adjust);
            SetColor(ref options, adjust, printGamma);
        }

        /// <summary>
        /// Sets the LUT fields directly instead of via SetColor, so no channel balance, print
        /// gamma, saturation or preference-based black and white point routing applies.
        /// </summary>
        internal static void Grayscale(ref FilterCollectionOptions options, AdjustBaseSettings adjust, bool scan, bool outputAs16Bit)
        {
            options.colorDepthOptions.colorDepth = outputAs16Bit ? ColorDepthType.COLORDEPTH_GRAY16 : ColorDepthType.COLORDEPTH_GRAY8;

            SetSharpenSmoothen(ref options, adjust);
            options.lutOptions.contrast = adjust.Contrast.Value;
            options.lutOptions.brightness = adjust.Brightness.Value;
            options.lutOptions.gamma = (float)adjust.Gamma.Value;
            options.lutOptions.whitePoint = adjust.WhitePoint.Value;
            options.lutOptions.blackPoint = adjust.BlackPoint.Value;
            options.lutOptions.negative = adjust.Invert.Value;
            options.lutOptions.modified_gamma = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.UseModifiedGamma;

            // The white enhancement goes to whiteAdd and the black enhancement to blackAdd here,
            // the same mapping as in SetColor.
            options.clcOptions.whiteAdd = adjust.EnhanceWhite.Value;
            options.clcOptions.blackAdd = adjust.EnhanceBlack.Value;
        }

        internal static void IndexedColor(ref FilterCollectionOptions options, AdjustBaseSettings adjust, double[] printGamma, bool applyIndex, bool outputAs16Bit)
        {
            // Indexed 8-bit output takes precedence over outputAs16Bit when applyIndex is set.
            options.colorDepthOptions.colorDepth = applyIndex
                ? ColorDepthType.COLORDEPTH_COLORINDEXED8
                : outputAs16Bit ? ColorDepthType.COLORDEPTH_COLOR48 : ColorDepthType.COLORDEPTH_COLOR24;

            if (applyIndex)
            {
                // The map is split into parallel source and target colour lists; entry idx of one
                // maps to entry idx of the other.
                var indexedMap = adjust.IndexedColorMap.Value.ToArrays();
                var source = indexedMap.Item1;
                var target = indexedMap.Item2;
                // Resets the indexed options to Default before the size and the new pairs are
                // written, so earlier content of these options is not carried over.
                options.colorDepthOptions.indexedColorOptions = FilterColorToIndexedColorOptions.Default;
                options.colorDepthOptions.indexedColorOptions.size = source.Count;
                for (int idx = 0; idx < source.Count; ++idx)
                {
                    options.colorDepthOptions.indexedColorOptions.input[idx].rgbRed = source[idx].R;
                    options.colorDepthOptions.indexedColorOptions.input[idx].rgbGreen = source[idx].G;
                    options.colorDepthOptions.indexedColorOptions.input[idx].rgbBlue = source[idx].B;

                    options.colorDepthOptions.indexedColorOptions.output[idx].rgbRed = target[idx].R;
                    options.colorDepthOptions.indexedColorOptions.output[idx].rgbGreen = target[idx].G;
                    options.colorDepthOptions.indexedColorOptions.output[idx].rgbBlue = target[idx].B;
                }
            }

            SetSharpenSmoothen(ref options, adjust);
            SetColor(ref options, adjust, printGamma);
        }

        /// <summary>
        /// Copies contrast, brightness, gamma, per-channel balance, invert, colour enhancement and
        /// saturation into the options; shared by Color and IndexedColor.
        /// </summary>
        private static void SetColor(ref FilterCollectionOptions options, AdjustBaseSettings adjust, double[] printGamma)
        {
            options.lutOptions.contrast = adjust.Contrast.Value;
            options.lutOptions.brightness = adjust.Brightness.Value;

            // BW%
            if (BusinessEngine.Instance.GeneralOperations.PreferenceSettings.UseNewBWPoint)
            {
                options.lutOptions.blackPoint = 0;
                options.lutOptions.whitePoint = 255;
                options.bwPointOptions.blackpoint = (byte)adjust.BlackPoint.Value;
                options.bwPointOptions.whitepoint = (byte)adjust.WhitePoint.Value;

            }
            else
            {
                options.lutOptions.blackPoint = adjust.BlackPoint.Value;
                options.lutOptions.whitePoint = adjust.WhitePoint.Value;
                options.bwPointOptions.blackpoint = 0;
                options.bwPointOptions.whitepoint = 255;
            }

            options.lutOptions.gamma = (float)adjust.Gamma.Value;
            // Each channel's gamma is its balance converted by Balance2Gamma times the matching
            // printGamma entry, so printGamma needs at least three values, red, green and blue in
            // that order.
            options.lutOptions.red = (float)(AdjustBaseSettings.Balance2Gamma(adjust.BalanceR.Value) * printGamma[0]);
            options.lutOptions.green = (float)(AdjustBaseSettings.Balance2Gamma(adjust.BalanceG.Value) * printGamma[1]);
            options.lutOptions.blue = (float)(AdjustBaseSettings.Balance2Gamma(adjust.BalanceB.Value) * printGamma[2]);
            options.lutOptions.negative = adjust.Invert.Value;
            options.lutOptions.modified_gamma = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.UseModifiedGamma;

            options.clcOptions.whiteAdd = adjust.EnhanceWhite.Value;
            options.clcOptions.blackAdd = adjust.EnhanceBlack.Value;
            options.clcOptions.moderateGraySaturation = adjust.EnhanceGray.Value;

            options.cscOptions.saturation = adjust.Saturation.Value;
        }

        /// <summary>
        /// Called by every output mode, so smoothing and unsharp values apply in all of them.
        /// </summary>
        private static void SetSharpenSmoothen(ref FilterCollectionOptions options, AdjustBaseSettings adjust)
        {
            options.bilateralOptions.Radius = adjust.SmoothenRadius.Value;
            options.bilateralOptions.Intensity = adjust.SmoothenIntensity.Value;

            options.sharpenOptions.intensity = adjust.UnsharpIntensity.Value;
            options.sharpenOptions.radius = adjust.UnsharpRadius.Value;
            options.sharpenOptions.threshold = adjust.UnsharpThreshold.Value;
        }

        /// <summary>
        /// Used only by the two black-and-white modes.
        /// </summary>
        private static void SetDespeckleHolefill(ref FilterCollectionOptions options, AdjustBaseSettings adjust)
        {
            options.holefillOptions.size = adjust.Holefilling.Value;
            options.despeckleOptions.size = adjust.Despeckle.Value;
        }
    }
}
