/*
 * Computes and pushes the final-scan configuration into the final engine. This covers speed,
 * auto-move, mode, resolution, geometry in 1/1200 inch, fit filter, rotation, mirror, color
 * management and scan-mode filters. It also estimates ExpectedTotalBytes. Width and length come
 * from detected sizes or from the original parameters, according to the size method, and are
 * enlarged by OverSize.
 */
using System;
using System.Drawing;

using Galretia.BusinessEngine.TaskEngineWrapper;
using AMS.Profile;

using Galretia.BusinessEngine.Properties;

using CtxLog;

namespace Galretia.BusinessEngine
{
  public partial class CtxScanOperations : CtxOperationsBase
  {
    #region Settings

    /// <summary>
    /// Returns ctxErrLogicOk, or ctxErrLogicConvert when a fit-filter size cannot be converted.
    /// During a detail scan it returns 0 immediately and leaves the final engine unchanged.
    /// </summary>
    internal QuaveBex.CtxError.ErrorCodesIxnoRel UpdateFinalScanSettings()
    {
      if (this._detailHelpers.IsDetailScanning)
      {
        return 0;
      }

      using (new CtxLog.LogRegion())
      {
        TaskEngine	taskengine = FinalTE;

		// The absolute speed limit replaces the relative one when the scanner supports it; only
		// one of the two is sent.
		if (TheScannerSpecs.ScanSpeedLimitAbsSupported)
		{
			taskengine.SetProperty("ctxScannerProp_propScanSpeedAbs", TheScannerParams.ScanSpeedLimitAbs.Value);
		}
		else
		{
			taskengine.SetProperty("ctxScannerProp_propScanSpeed", TheScannerParams.ScanSpeedLimit.Value);
		}
		
		// Auto-move is set before the geometry, based on regions, eject method and batch mode.
		SetupAutoMoveAfterScan(taskengine);

        // Output
        taskengine.SetProperty("ctxScannerProp_propScanMode", CtxScannerSpecs.ScanModeToScanModeString(this.TheScannerParams.ScanMode.Value));
        taskengine.SetProperty("ctxScannerProp_propDPIMode", CtxScannerSpecs.ResolutionMethodToResolutionMethodString(this.TheScannerParams.ResolutionMethod.Value));
        taskengine.SetProperty("ctxScannerProp_propDPI", this.TheScannerParams.Resolution.Value);

        // Percent scale; for example 150 gives a scalefactor of 1.5 for the fit-filter sizes,
        // while the engine scale properties receive the raw 150.
        double outputScale = this.TheDestinationParams.OutputScale.Value;
        double scalefactor = outputScale / 100;

        int Width, Xoffset, Length, Yoffset;

        // Width and Xoffset
        double dWidth = scalefactor * this.CalculateWidthAndXOffset(out Width, out Xoffset);

        // Length and Yoffset
        double dLength = scalefactor * this.CalculateLengthAndYOffset(out Length, out Yoffset);

        // Set TPDU values
        taskengine.CheckAndSetProperty<int>("ctxScannerProp_propXoffset", Xoffset);
        taskengine.CheckAndSetProperty<int>("ctxScannerProp_propWidth", Width);
        taskengine.CheckAndSetProperty<int>("ctxScannerProp_propYoffset", Yoffset);
        taskengine.CheckAndSetProperty<int>("ctxScannerProp_propLength", Length);

        taskengine.SetProperty("ctxScannerProp_propScaleX", outputScale);
        taskengine.SetProperty("ctxScannerProp_propScaleY", outputScale);

        // Fit Filter Width / Length
        double Factor = (100.0f + this.TheOriginalParams.OverSize.Value) / 100.0f * (100.0f + this.TheOriginalParams.OverSize.Value) / 100.0f;

        taskengine.SetProperty("ctxScannerProp_propFitFilterWidth", Convert.ToUInt32(dWidth));
        try
        {
          switch (this.TheOriginalParams.SizeMethod.Value)
          {
            case SIZEMETHOD.AUTOLENGTH:
            case SIZEMETHOD.AUTOSIZE:
              // Auto length or size with an output size method of 0 and a detected length uses the
              // computed length for the fit filter. Otherwise the fit-filter length is 0 and the
              // byte estimate uses dWidth twice.
              if ((int)this.TheDestinationParams.OutputSizeMethod.Value == 0 && Length > 0)
              {
                taskengine.SetProperty("ctxScannerProp_propFitFilterLength", Convert.ToUInt32(dLength));
                this.CommonOperationsVars.ExpectedTotalBytes = Convert.ToInt64(dWidth * dLength * Factor);
              }
              else
              {
                taskengine.SetProperty("ctxScannerProp_propFitFilterLength", 0);
                this.CommonOperationsVars.ExpectedTotalBytes = Convert.ToInt64(dWidth * dWidth * Factor);
              }
              break;
            default:
              taskengine.SetProperty("ctxScannerProp_propFitFilterLength", Convert.ToUInt32(dLength));
              this.CommonOperationsVars.ExpectedTotalBytes = Convert.ToInt64(dWidth * dLength * Factor);
              break;
          }
        }
        catch (Exception)
        {
          return QuaveBex.CtxError.ErrorCodesIxnoRel.ctxErrLogicConvert;
        }

        // Geometry map
        taskengine.SetProperty("FM_propModeFilterEnabled", false);

        // alignment
        double align = this.TheScannerParams.Align.Value + this.TheScannerParams.FixedRotation.Value;
        // Small alignments within AlignmentOnTheFlyMax go to the engine as an alignment angle plus
        // a fixed rotation; larger ones are applied as one combined rotation.
        if (Math.Abs(align) > 0.000001)
        {
          double right = this.TheScannerParams.Align.Value;
          if (Math.Abs(right) <= this.TheScannerSpecs.AlignmentOnTheFlyMax)
          {
            taskengine.SetProperty("TE_AlignmentAngle", right);

            int fixedRotation = (int)this.TheScannerParams.FixedRotation.Value;
            taskengine.SetProperty("TE_FixedRotation", fixedRotation);
          }
          else
          {
            taskengine.SetProperty("TE_Rotate", align);
          }
        }
        else
        {
          taskengine.SetProperty("TE_Rotate", 0.0);
        }

        // Mirroring is done by the scanner property, so the engine-side mirror is turned off.
        taskengine.SetProperty("ctxScannerProp_propMirror", this.TheScannerParams.Mirror.Value);
        taskengine.SetProperty("TE_Mirror", false);

        SetBackgroundColor(taskengine, TheScannerParams.FillColor.Value);

        XmlProfileColorManagement profileColorManagement = null;
        UpdateColorManagement(ref profileColorManagement);

        taskengine.SetProperty("ctxScannerProp_propMaxSlope", this.TheScannerSpecs.GammaSlopeLimit);
        taskengine.SetProperty("ctxScannerProp_propColorSpaceType", this.TheScannerSpecs.ColorSpace);
        switch (this.TheScannerParams.ScanMode.Value)
        {
          case SCANMODE.BWTHRESHOLD:
            {
              int defVal = this.TheScannerParams.WhitePointR.Default;
              UpdateSettings.BwThreshold(taskengine, this.TheScannerParams, 1.0f, true, defVal);
              // Black-and-white modes halve the byte estimate, and 24-bit color later triples it;
              // graytone and indexed keep the base estimate.
              this.CommonOperationsVars.ExpectedTotalBytes /= 2;
            }
            break;
          case SCANMODE.BWADAPTIVE:
            {
              taskengine.SetProperty("ctxScannerProp_propBwaTurboScaleX", this.TheScannerParams.BwAdaptiveTurboScaleX.Value);
              taskengine.SetProperty("ctxScannerProp_propBwaTurboScaleY", this.TheScannerParams.BwAdaptiveTurboScaleY.Value);
              this.UpdateSettings.BwAdaptive(taskengine, this.TheScannerParams, 1.0f, true);
              this.CommonOperationsVars.ExpectedTotalBytes /= 2;
            }
            break;
          case SCANMODE.GRAYTONE:
            {
              this.UpdateSettings.Grayscale(taskengine, this.TheScannerParams, 1.0f, true);
            }
            break;
          case SCANMODE.COLOR24BIT:
            {
              double[] balance = new double[] { 1.0, 1.0, 1.0 };
              // Only a built-in profile adjusts the color balance; otherwise all three channels
              // stay at 1.0.
              if (profileColorManagement != null && profileColorManagement.Type == eProfileType.Built_in)
              {
                profileColorManagement.BalanceLuminosityAdjusted(
                          ref balance[0],
                          ref balance[1],
                          ref balance[2]);
              }

              this.UpdateSettings.Color(taskengine, this.TheScannerParams, 1.0f, true, balance);
              this.CommonOperationsVars.ExpectedTotalBytes *= 3;
            }
            break;
          case SCANMODE.COLORINDEXED:
            this.UpdateSettings.IndexedColor(taskengine, this.TheScannerParams, true, true);
            break;
          default:
            CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid scanmode {0}.", this.TheScannerParams.ScanMode.Value));
            break;
        }

        this.TheScannerSpecs.ClearNoFlashMediaTopOffset();
      }
      return QuaveBex.CtxError.ErrorCodesIxnoRel.ctxErrLogicOk;
    }

	/// <summary>
	/// Chooses what the scanner does with the original after scanning. With pending scan regions it
	/// stays in the unit. Otherwise the eject method and batch mode pick EJECT, UNLOAD, REJECT or
	/// LOAD, and any other eject method leaves the property unchanged.
	/// </summary>
	private void SetupAutoMoveAfterScan(TaskEngine taskengine)
	{
		if (taskengine.IsPropertySupported("ctxScannerProp_propAutoMoveAfterScan"))
		{
			// Don't auto move the original out if we are using regions because we have to position
			// the unscanned region back into the unit before we can scan the next region.
			if (this.TheRegionParams._scanRegionIds != null && this.TheRegionParams._scanRegionIds.Count > 0)
			{
				taskengine.SetProperty("ctxScannerProp_propAutoMoveAfterScan", "OFF");
			}
			else
			{
				switch (this.TheScannerParams.EjectMethod.Value)
				{
					// Scan to front, move original back out after scanning
					case EJECTMETHOD.EJECTBACK:
						{
							if (this._bShouldBatchScan)
							{
								taskengine.SetProperty("ctxScannerProp_propAutoMoveAfterScan", "EJECT");
							}
							else
							{
								taskengine.SetProperty("ctxScannerProp_propAutoMoveAfterScan", "UNLOAD");
							}
						}
						break;
					// Scan to rear, move original out the front after scanning
					case EJECTMETHOD.EJECTFRONT:
						{
							if (this._bShouldBatchScan)
							{
								taskengine.SetProperty("ctxScannerProp_propAutoMoveAfterScan", "REJECT");
							}
							else
							{
								taskengine.SetProperty("ctxScannerProp_propAutoMoveAfterScan", "LOAD");
							}
						}
						break;
				}
			}
		}
	}

	/// <summary>
	/// Fills Width and Xoffset in 1/1200 inch, from detection for auto width or size, or from the
	/// original parameters otherwise. It applies OverSize and returns the width converted to
	/// pixels.
	/// </summary>
	private double CalculateWidthAndXOffset(out int Width, out int Xoffset)
	{
		// Width calculations
		switch(this.TheOriginalParams.SizeMethod.Value)
		{
			case SIZEMETHOD.AUTOWIDTH:
			case SIZEMETHOD.AUTOSIZE:
			{
				Width = (int)CtxUnits.Convert((double)m_detection.Size.Width, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200);
				Xoffset = (int)CtxUnits.Convert((double)m_detection.Size.XOffset, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200);
			}
			break;
			case SIZEMETHOD.AUTOLENGTH:
			default:
			{
                Width = Convert.ToInt32(CtxUnits.Convert((double)this.TheOriginalParams.Width.Value, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200));
                Xoffset = Convert.ToInt32(CtxUnits.Convert((double)this.TheOriginalParams.XOffset.Value, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200));
			}
			break;
		}

		// Factor in OverSize parameter
		if (this.TheOriginalParams.OverSize.Value > 0)
		{
			// Oversize grows the width and centers it. Example: Width 12000 with OverSize 10 gives
			// tmp 1200, so Width becomes 13200 and Xoffset moves back by 600.
			double tmp = (Width * this.TheOriginalParams.OverSize.Value) / 100.0;
			Width = Width + (int)tmp;
			Xoffset = Xoffset - (int)(tmp / 2.0);
		}

		// scale in inchDiv1200, to be subsequently scaled to pixels
		return CtxUnits.Convert((double)Width, CtxUnits.unitType.inchDiv1200, CtxUnits.unitType.pixels);
	}

	/// <summary>
	/// Fills Length and Yoffset in 1/1200 inch. Auto length or size uses detection, or 0 so the
	/// engine chooses, depending on the prescan length and the output size method. It applies
	/// OverSize and the vertical adjustment, and returns the pixel length computed before the
	/// adjustment.
	/// </summary>
	private double CalculateLengthAndYOffset(out int Length, out int Yoffset)
	{
		// Length calculations
		switch(this.TheOriginalParams.SizeMethod.Value)
		{
			case SIZEMETHOD.AUTOLENGTH:
			case SIZEMETHOD.AUTOSIZE:
			{
				// A full-length prescan is present, either just done or still held;
				// NeedFullPrescan then decides between detected values and zero.
				if (this._bUsingFullLengthPrescan ||	// Full length prescan done
					this._fullPrescanAvailable)			// Full length prescan available
				{
					if (NeedFullPrescan)
					{
						Length = (int)CtxUnits.Convert((double)this.m_detection.Size.Length, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200);
						Yoffset = (int)CtxUnits.Convert((double)this.m_detection.Size.OutputYOffset, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200);
					}
					else
					{
						// Set length = 0 (the TE will fix it according to the scanner specs)
						Length = 0;
						Yoffset = 0;
					}
				}
				else // Short prescan (length: 10 inches)
				{
					// Short prescan with an output size method of 0: the detected length is used
					// and the offset is 0.
					if ((int)TheDestinationParams.OutputSizeMethod.Value == 0)
					{
						Length = (int)CtxUnits.Convert((double)this.m_detection.Size.Length, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200);
						Yoffset = 0;
					}
					else
					{
						// A short prescan is shorter than the diagonal in all circumstances. We allow 0.55 difference.
						if (Math.Abs(this.generalOperations.ThePreferenceParams.AutoScanLength.Value - (double)CtxUnits.Convert(this.m_detection.Size.Length, CtxUnits.CurrentUnits, CtxUnits.CurrentUnits)) <=
							CtxUnits.Convert(0.55, CtxUnits.unitType.inch, CtxUnits.CurrentUnits))
						{
							Length = 0;
						}
						else if (this.TheOriginalParams.SizeMethod.Value == SIZEMETHOD.AUTOLENGTH && !this._bUsingFullLengthPrescan)
						{
							Length = 0;
						}
						else if (TheDestinationParams.OutputSizeMethod.Value == SIZEMETHOD.AUTOSIZE)
						{
							Length = (int)CtxUnits.Convert((double)this.m_detection.Size.Length, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200);
						}
						else
						{
							Length = 0;
						}
						Yoffset = 0;
					}
				}
			}
			break;
			default:
			{
				Length = Convert.ToInt32(CtxUnits.Convert((double)this.TheOriginalParams.Length.Value, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200));
				Yoffset = Convert.ToInt32(CtxUnits.Convert((double)this.TheOriginalParams.YOffset.Value, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200));

			}
			break;
		}

		// Factor in OverSize parameter
		if (this.TheOriginalParams.OverSize.Value > 0)
		{
			// Oversize grows the length and centers it, with the offset clamped at 0. Example:
			// Yoffset 300 and Length 12000 at 10 percent gives tmp 1200; 300 - 600 < 0, so Yoffset
			// becomes 0 and Length becomes 13200.
			double tmp = (Length * this.TheOriginalParams.OverSize.Value) / 100.0;
			Length = Length + (int)tmp;
			if (Yoffset - (int)(tmp / 2.0) < 0)
			{
				Yoffset = 0;
			}
			else
			{
				Yoffset = Yoffset - (int)(tmp / 2.0);
			}
		}

		// Position DPI to select TPDU scale
		double ret = CtxUnits.Convert((double)Length, CtxUnits.unitType.inchDiv1200, CtxUnits.unitType.pixels);

		// Media length is reduced by applying the vertical adjustment factor in case its negative,
		// due to scanned image length extension.
		if (this.TheScannerParams.VerticalAdjustmentFactor.Value < -0.000000001)
		{
			// For a negative factor, Length is multiplied by 1 minus factor/100. Example: -2 gives
			// 1.02, so 12000 becomes 12240. The returned pixel value keeps the earlier length.
			Length = (int)(Length * (1 - (this.TheScannerParams.VerticalAdjustmentFactor.Value / 100)));
		}

		return ret;
	}

	#endregion
	}
}
