/*
 * Translates the adjustment values of a ParamsAdjustBase into TaskEngine property writes, one
 * public method per scan mode. Each write picks a preview or final-scan property name from
 * finalScan. Only preview calls also set the engine's mode property; final-scan calls leave the
 * mode untouched. Two private helpers share the zoom-dependent filter settings: sharpen and
 * smoothen for colour and grayscale, despeckle and hole filling for the two black-and-white modes.
 * The class holds no state, and every call writes straight to the engine it is given.
 */
using System;
using Log = GalretiaLog.Log;
using VelnoTia;
using Galretia.BusinessEngine;
using Galretia.BusinessEngine.TaskEngineWrapper;
using AMS.Profile;

namespace Galretia.BusinessEngine
{
	/// <summary>
	/// Each method sends one scan mode's adjustments to the engine. Preview properties use the
	/// "FM_" names and final-scan properties use the "galretiaScannerProp_" names.
	/// </summary>
	static class UpdateSettings
	{
		#region color
		/// <summary>
		/// printGamma must hold at least three entries, read in order as red, green and blue. Each
		/// one is passed through the matching GammaWithBalance method of adjust before being sent.
		/// </summary>
		static internal void Color(Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine engine, ParamsAdjustBase adjust, double zoom, bool finalScan, double[] printGamma)
		{
			if (!finalScan)
				engine.SetProperty("FM_propMode", "ModeRGB24bit");

			// Adjust params for Unsharp Mask
			SetSharpenSmoothen(engine, adjust, zoom, finalScan);

			// Color Scan mode: Contrast
			engine.SetProperty(finalScan ? "galretiaScannerProp_propContrastR" : "FM_propContrastR", adjust.Contrast.Value);
			// One contrast value goes to all three channels, and the same holds for brightness
			// below, while white and black points are sent per channel.
			engine.SetProperty(finalScan ? "galretiaScannerProp_propContrastG" : "FM_propContrastG", adjust.Contrast.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propContrastB" : "FM_propContrastB", adjust.Contrast.Value);

			// Color Scan mode: Brightness
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBrightnessR" : "FM_propBrightnessR", adjust.Brightness.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBrightnessG" : "FM_propBrightnessG", adjust.Brightness.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBrightnessB" : "FM_propBrightnessB", adjust.Brightness.Value);

			// Color Scan mode: White Point
			engine.SetProperty(finalScan ? "galretiaScannerProp_propWhitePointR" : "FM_propWhitePointR", adjust.WhitePointR.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propWhitePointG" : "FM_propWhitePointG", adjust.WhitePointG.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propWhitePointB" : "FM_propWhitePointB", adjust.WhitePointB.Value);

			// Color Scan mode: Black Point
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBlackPointR" : "FM_propBlackPointR", adjust.BlackPointR.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBlackPointG" : "FM_propBlackPointG", adjust.BlackPointG.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBlackPointB" : "FM_propBlackPointB", adjust.BlackPointB.Value);

			// Color Scan mode: Gamma
			engine.SetProperty(finalScan ? "galretiaScannerProp_propGammaValueR" : "FM_propGammaValueR", adjust.GammaWithBalanceR(printGamma[0]));
			engine.SetProperty(finalScan ? "galretiaScannerProp_propGammaValueG" : "FM_propGammaValueG", adjust.GammaWithBalanceG(printGamma[1]));
			engine.SetProperty(finalScan ? "galretiaScannerProp_propGammaValueB" : "FM_propGammaValueB", adjust.GammaWithBalanceB(printGamma[2]));

			// Saturation
			engine.SetProperty(finalScan ? "galretiaScannerProp_propSaturation" : "FM_propSaturation", adjust.Saturation.Value);

			// Enhance
			engine.SetProperty(finalScan ? "galretiaScannerProp_propDummyCLCEnhanceGray" : "FM_propDummyCLCEnhanceGray", adjust.EnhanceGray.Value);
			// Colour is the only mode that sends EnhanceGray; grayscale sends just the white and
			// black enhancements.
			engine.SetProperty(finalScan ? "galretiaScannerProp_propDummyCLCEnhanceWhite" : "FM_propDummyCLCEnhanceWhite", adjust.EnhanceWhite.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propDummyCLCEnhanceBlack" : "FM_propDummyCLCEnhanceBlack", adjust.EnhanceBlack.Value);

			// Negative Image
			engine.SetProperty(finalScan ? "galretiaScannerProp_propInvert" : "FM_propInvert", adjust.Invert.Value);
		}
		#endregion
		#region grayscale
		/// <summary>
		/// Grayscale sends one value per setting and reuses the red-channel white and black points
		/// as the single gray point. Gamma is the plain Gamma value, with no printGamma involved.
		/// </summary>
		static internal void Grayscale(Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine engine, ParamsAdjustBase adjust, double zoom, bool finalScan)
		{
			if (!finalScan)
				engine.SetProperty("FM_propMode", "ModeGraytone");

			// Required for Unsharp Mask
			SetSharpenSmoothen(engine, adjust, zoom, finalScan);

			engine.SetProperty(finalScan ? "galretiaScannerProp_propContrast" : "FM_propContrast", adjust.Contrast.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBrightness" : "FM_propBrightness", adjust.Brightness.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propGammaValue" : "FM_propGammaValue", adjust.Gamma.Value);

			// White Point
			engine.SetProperty(finalScan ? "galretiaScannerProp_propWhitePoint" : "FM_propWhitePoint", adjust.WhitePointR.Value);

			// Black Point
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBlackPoint" : "FM_propBlackPoint", adjust.BlackPointR.Value);

			// Enhance
			engine.SetProperty(finalScan ? "galretiaScannerProp_propDummyCLCEnhanceWhite" : "FM_propDummyCLCEnhanceWhite", adjust.EnhanceWhite.Value);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propDummyCLCEnhanceBlack" : "FM_propDummyCLCEnhanceBlack", adjust.EnhanceBlack.Value);

			// Negative Image
			engine.SetProperty(finalScan ? "galretiaScannerProp_propInvert" : "FM_propInvert", adjust.Invert.Value);
		}
		#endregion
		#region indexed color
		/// <summary>
		/// Takes no zoom because no filter sizes are set here. When applyIndex is false, preview
		/// runs in 24-bit RGB and no colour map is sent. Invert, white, black and gamma are still
		/// written, with neutral values rather than the ones adjust currently holds.
		/// </summary>
		static internal void IndexedColor(Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine engine, ParamsAdjustBase adjust, bool finalScan, bool applyIndex)
		{
			if (!finalScan)
			{
				if (applyIndex)
					engine.SetProperty("FM_propMode", "ModeRGB8bitIndexed");
				else
					engine.SetProperty("FM_propMode", "ModeRGB24bit");
			}

			if (applyIndex)
			{
				object[] pIndex;
				object[] p24Bit;
				// The first array from ToArrays goes to the input table and the second to the
				// output table, so their order must match what ToArrays produces.
				adjust.IndexedColorMap.Value.ToArrays(out pIndex, out p24Bit);
				engine.SetProperty(finalScan ? "galretiaScannerProp_propIndexedColorMapInput" : "FM_propIndexedColorMapInput", pIndex);
				engine.SetProperty(finalScan ? "galretiaScannerProp_propIndexedColorMapOutput" : "FM_propIndexedColorMapOutput", p24Bit);
			}
			// Force negative off
			engine.SetProperty(finalScan ? "galretiaScannerProp_propInvert" : "FM_propInvert", false);

			// Set white points to the default values and black points to 0
			engine.SetProperty(finalScan ? "galretiaScannerProp_propWhitePointR" : "FM_propWhitePointR", adjust.WhitePointR.Default);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propWhitePointG" : "FM_propWhitePointG", adjust.WhitePointG.Default);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propWhitePointB" : "FM_propWhitePointB", adjust.WhitePointB.Default);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBlackPointR" : "FM_propBlackPointR", 0);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBlackPointG" : "FM_propBlackPointG", 0);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBlackPointB" : "FM_propBlackPointB", 0);

			// Set gamma values to the default
			engine.SetProperty(finalScan ? "galretiaScannerProp_propGammaValueR" : "FM_propGammaValueR", adjust.Gamma.Default);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propGammaValueG" : "FM_propGammaValueG", adjust.Gamma.Default);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propGammaValueB" : "FM_propGammaValueB", adjust.Gamma.Default);
		}
		#endregion
		#region bwThreshold
		/// <summary>
		/// whitePoint comes from the caller rather than from adjust, unlike the adaptive mode,
		/// which uses the red white-point default.
		/// </summary>
		static internal void BwThreshold(Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine engine, ParamsAdjustBase adjust, double zoom, bool finalScan, int whitePoint)
		{
			if (finalScan == false)
				engine.SetProperty("FM_propMode", "ModeBWThreshold");

			// Threshold mode: non-adjustables
			engine.SetProperty(finalScan ? "galretiaScannerProp_propGammaValue" : "FM_propGammaValue", 1d);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propWhitePoint" : "FM_propWhitePoint", whitePoint);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBlackPoint" : "FM_propBlackPoint", 0);

			// Threshold mode: Invert is half-handled by engine (threshold must be calculated in a previous stage where black and white is not still inverted)
			int unInvertedThreshold;
			// With invert on, the threshold is mirrored on the 0 to 255 scale: an uncorrected
			// threshold of 100 is sent as 155, and the inversion itself is then applied through
			// the Invert property written below.
			if (adjust.Invert.Value == true)
				unInvertedThreshold = 255 - adjust.bwThresholdUncorrected;
			else
				unInvertedThreshold = adjust.bwThresholdUncorrected;
			engine.SetProperty(finalScan ? "galretiaScannerProp_propThreshold" : "FM_propThreshold", unInvertedThreshold);

			// Holefilling and Despeckle
			SetDespeckleHolefill(engine, adjust, zoom, finalScan);

			// Negative Image
			engine.SetProperty(finalScan ? "galretiaScannerProp_propInvert" : "FM_propInvert", adjust.Invert.Value);
		}
		#endregion

		#region bwAdaptive
		/// <summary>
		/// Adaptive mode sends a level instead of a threshold and takes its white point from the
		/// red white-point default rather than from a caller value.
		/// </summary>
		static internal void BwAdaptive(Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine engine, ParamsAdjustBase adjust, double zoom, bool finalScan)
		{
			if (finalScan == false)
				engine.SetProperty("FM_propMode", "ModeBWAdaptive");

			// Adaptive mode: non-adjustables
			engine.SetProperty(finalScan ? "galretiaScannerProp_propGammaValue" : "FM_propGammaValue", 1.0);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propWhitePoint" : "FM_propWhitePoint", adjust.WhitePointR.Default);
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBlackPoint" : "FM_propBlackPoint", 0);

			// AdaptiveMode mode adjustables
			engine.SetProperty(finalScan ? "galretiaScannerProp_propBWAdaptiveLevel" : "FM_propAdaptiveLevel", adjust.BwAdaptiveLevel.Value);

			// Holefilling and Despeckle
			SetDespeckleHolefill(engine, adjust, zoom, finalScan);

			// Negative Image
			engine.SetProperty(finalScan ? "galretiaScannerProp_propInvert" : "FM_propInvert", adjust.Invert.Value);
		}
		#endregion
		#region auxilary methods
		/// <summary>
		/// Only the radius and the blur scale with zoom, and only downward: min(1, zoom) leaves
		/// them unchanged at zoom 1 or above, while intensity and threshold are sent as stored.
		/// Blur is rounded with Math.Round's default half-to-even rule, so smoothen 3 at zoom 0.5
		/// gives 1.5 and becomes 2, and 5 at zoom 0.5 gives 2.5 and also becomes 2. Blur goes
		/// through CheckAndSetProperty instead of SetProperty.
		/// </summary>
		static void SetSharpenSmoothen(Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine engine, ParamsAdjustBase adjust, double zoom, bool finalScan)
		{
			// Unsharp mask
			engine.SetProperty(finalScan ? "galretiaScannerProp_propUnsharpIntensity" : "FM_propUnsharpIntensity", adjust.UnsharpIntensity.Value);
			// Example: a radius of 2.0 at zoom 0.5 is sent as 1.0, and at zoom 2 it stays 2.0.
			engine.SetProperty(finalScan ? "galretiaScannerProp_propUnsharpRadius" : "FM_propUnsharpRadius", (double)(adjust.UnsharpRadius.Value * Math.Min(1.0, zoom)));
			engine.SetProperty(finalScan ? "galretiaScannerProp_propUnsharpThreshold" : "FM_propUnsharpThreshold", adjust.UnsharpThreshold.Value);

			// Smoothen
			engine.CheckAndSetProperty(finalScan ? "galretiaScannerProp_propBlur" : "FM_propBlur", (int)Math.Round((double)adjust.Smoothen.Value * (double)Math.Min(1.0, zoom)));
		}

		/// <summary>
		/// Unlike sharpening, these values scale with zoom in both directions and are rounded up.
		/// Hole filling 3 at zoom 0.4 gives 1.2 and is sent as 2, and at zoom 2 it becomes 6. A
		/// zero value stays 0, while any positive product sends at least 1.
		/// </summary>
		static void SetDespeckleHolefill(Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine engine, ParamsAdjustBase adjust, double zoom, bool finalScan)
		{
			// round up as fraction is more perceivable than erasing steps
			engine.CheckAndSetProperty(finalScan ? "galretiaScannerProp_Holefill" : "FM_propHolefill", (int)Math.Ceiling(adjust.Holefilling.Value * zoom));
			// The final-scan names here lack the "prop" part that the preview names and the other
			// final names carry, so the two names differ in more than the prefix.
			engine.CheckAndSetProperty(finalScan ? "galretiaScannerProp_Despeckle" : "FM_propDespeckle", (int)Math.Ceiling(adjust.Despeckle.Value * zoom));
		}
		#endregion
	}
}
