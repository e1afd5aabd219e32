/*
 * Runs background image analyses for scan and file editing (white point, black point, gray
 * balance, alignment, black/white levels, histogram and palette), and holds lazily created
 * preference and custom parameter sets. Parameter-change hooks check the current state group and
 * whether a prescan or loaded file exists before acting. When a change makes a result stale, they
 * set a pending flag and call StartQueuedAnalysis, which does nothing while the shared
 * _busyAnalysing flag is set. Otherwise it clears one pending flag and passes its task to
 * UpdateDetection, which pushes the task onto the scan or file detector stack and asks the shared
 * state machine to analyse. SaveAndApplyAnalysis later takes the finished result, stores it and
 * writes detected values into the adjustment parameters. The scanOperations and fileOperations
 * references must be assigned before any of these paths run, because they are dereferenced without
 * null checks.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;
using Galretia.BusinessEngine.DataManagerWrapper;
using Galretia.BusinessEngine.ImageIOWrapper;
using Galretia.BusinessEngine.PropertyInterfacesWrapper;
using Galretia.BusinessEngine.AMS;
using Galretia.BusinessEngine.TaskEngineWrapper;

using GalretiaException = QuaveBex.GalretiaException;

using System.Drawing;
using GalretiaLog;
#pragma warning disable 0105
using Galretia.BusinessEngine;
#pragma warning restore 0105
using System.Reflection;
using System.Diagnostics.CodeAnalysis;


namespace Galretia.BusinessEngine
{
	public class GalretiaGeneralOperations : GalretiaOperationsBase
	{
		#region Member Variables
		/// <summary>
		/// Sibling operation objects that supply prescan state, detection results and adjustment
		/// parameters. The constructor leaves them null, and Close sets them back to null.
		/// </summary>
		internal GalretiaScanOperations scanOperations;
		internal GalretiaFileOperations fileOperations;
		internal GalretiaSetOperations setOperations;
		/// <summary>
		/// Each of these three parameter sets is created on first access through its property,
		/// which subscribes OnGeneralParamChanged; Close unsubscribes that handler again.
		/// </summary>
		private ParamsPreferences _thePreferenceParams;
		private ParamsCustom _theCustomParams;
		private ParamsCustomOriginal _theCustomOriginalParams;
		/// <summary>
		/// Pending-analysis flags. A Queue method sets one and StartQueuedAnalysis clears it when
		/// that task is dispatched. A flag stays set while analysis is busy, so several requests
		/// can be pending at once.
		/// </summary>
		private bool _queueAnalysePaletteTask = false;
		private bool _queueAutoWhitePoint = false;
		/// <summary>
		/// Set at queue time; SaveAndApplyAnalysis later reads the engine from this setup to fetch
		/// the detected value, so a newer queue call replaces the engine the result is read from.
		/// </summary>
		private GalretiaDetectionSetup _detectionSetupWhitePoint;
		private bool _queueAutoBlackPoint = false;
		private GalretiaDetectionSetup _detectionSetupBlackPoint;
		private bool _queueAutoGrayBalance = false;
		private GalretiaDetectionSetup _detectionSetupGrayBalance;
        private bool _queueAnalyseAlignment = false;
        private bool _queueAnalyseHistogramTask = false;
        private bool _queueAnalyseBwLevelsTask = false;
        #endregion

        // Allow/Disable query of analysis after parameters are changed.
        internal bool _bEnableAutoUpdateHistogram = true;
        internal bool _bEnableAutoUpdateBWLevel = true;
        internal bool _bEnableAutoUpdateAutoAlign = true;
        internal bool _bEnableAutoUpdateAutoSize = true;
        /// <summary>
        /// QueueUpdatePaletteIfNeccessary returns immediately when this is false, as the histogram
        /// and BW-level methods do for their own switches above.
        /// </summary>
        internal bool _bEnableAutoUpdateAutoPalette = true;

		/// <summary>
		/// Only hands the events and shared variables to the base class; the sibling operation
		/// references still have to be assigned afterwards.
		/// </summary>
		internal GalretiaGeneralOperations(GalretiaBusinessLogicEvents Events, CommonOperationsVariables CommonVars)
			: base(Events, CommonVars)
		{
		}

		/// <summary>
		/// Each parameter set that was created gets the change handler removed, so the set no
		/// longer calls back into this object. After that the sibling references are dropped and
		/// the base class closes.
		/// </summary>
		internal override void Close()
		{
			if (_thePreferenceParams != null)
			{
				_thePreferenceParams.ParamChanged -= new EventHandler<ParamEventArgs>(OnGeneralParamChanged);
			}

			if (_theCustomParams != null)
			{
				_theCustomParams.ParamChanged -= new EventHandler<ParamEventArgs>(OnGeneralParamChanged);
			}

			if (this.TheCustomOriginalParams != null)
			{
				_theCustomOriginalParams.ParamChanged -= new EventHandler<ParamEventArgs>(OnGeneralParamChanged);
			}
            
			this.scanOperations = null;
			this.fileOperations = null;
			this.setOperations = null;

			base.Close();
		}
		
		internal void InitializeOperations()
		{

		}

		#region General Parameter Handling
		/// <summary>Gets the ParamsPreferences class instance with all preferences or settings related parameters</summary>
		internal ParamsPreferences ThePreferenceParams
		{
			get
			{
				// The lock makes creation and subscription happen once even if two threads read
				// the property together; two instances would each subscribe, and the handler would
				// run for both.
				lock (_thisLock)
				{
					if (_thePreferenceParams == null)
					{
						using (new LogRegion())
						{
							// Needs scanOperations already assigned, since the scanner specs are
							// passed to the preferences constructor.
							_thePreferenceParams = new ParamsPreferences(scanOperations.TheScannerSpecs);
							_thePreferenceParams.ParamChanged += new EventHandler<ParamEventArgs>(OnGeneralParamChanged);
						}
					}
					return _thePreferenceParams;
				}
			}
		}

		/// <summary>Gets the ParamsCustom class instance with all parameters belonging to 'Customerized options' </summary>
		internal ParamsCustom TheCustomParams
		{
			get
			{
				lock (_thisLock)
				{
					if (_theCustomParams == null)
					{
						using (new LogRegion())
						{
							_theCustomParams = new ParamsCustom();
							_theCustomParams.ParamChanged += new EventHandler<ParamEventArgs>(OnGeneralParamChanged);
						}
					}
					return _theCustomParams;
				}
			}
		}

		/// <summary>Gets the ParamsCustomOriginal class instance with all parameters belonging to 'Customerized options' </summary>
		internal ParamsCustomOriginal TheCustomOriginalParams
		{
			get
			{
				lock (_thisLock)
				{
					if (_theCustomOriginalParams == null)
					{
						using (new LogRegion())
						{
							_theCustomOriginalParams = new ParamsCustomOriginal();
							_theCustomOriginalParams.ParamChanged += new EventHandler<ParamEventArgs>(OnGeneralParamChanged);
						}
					}
					return _theCustomOriginalParams;
				}
			}
		}

		// Gets/Sets the resolution of the current prescan.
		internal int ActivePrescanResolution
		{
			get
			{
				// Kept in the shared CommonOperationsVars rather than in this object, so other
				// operation objects read the same active resolution.
				return CommonOperationsVars._activePrescanDpi;
			}
			set
			{
				CommonOperationsVars._activePrescanDpi = value;
			}
		}

		/// <summary>Handle state update from changed external parameter.</summary>
		internal void OnGeneralParamChanged(object sender, ParamEventArgs a)
		{
			// The log region carries the parameter id so nested log output can be traced to the
			// change that caused it.
			using (new LogRegion("id: " + a.paramId))
			{
			switch (a.paramId)
			{
				// Only a prescan-resolution change has an effect here; the other listed ids and
				// any unlisted id fall through without changing state.
				case PARAMETER_ID.PREF_PRESCANRESOLUTION:
					{
						// The prescan resolution has changed as well.
						// NOTE: if we currently have a full prescan.. don't do this.... 
						if (!scanOperations._fullPrescanAvailable)
						{
							// For example, changing the preference to 75 while no full prescan
							// exists makes 75 the active prescan resolution; with a full prescan
							// the active value is left as it was.
							ActivePrescanResolution = ThePreferenceParams.PrescanResolution.Value;
						}
					}
					break;

				case PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONFAST:
					break;

				case PARAMETER_ID.PREF_UNITS:
					break;
			 }
			}
		}
		#endregion

		#region Update Palette

		/// <summary>
		/// Decides whether a parameter change needs the palette recomputed, or the stored color map
		/// cleared, for the scan or the file side.
		/// </summary>
		internal void QueueUpdatePaletteIfNeccessary(PARAMETER_ID id)
		{
			// If we are doing a full prescan, use that as a source.if not use the prescan if there
			//is one, if not, then we are out of luck - thats the source of the palette
			if (!_bEnableAutoUpdateAutoPalette)
				return;

			// The guards return early in the set group, in the ungrouped scan state when neither a
			// partial nor a full prescan exists, and in the file group when no file is loaded.
			if ((CommonOperationsVars._inStateGroup == StateGroup.NONE) &&
				(!scanOperations.PartialPrescanAvailable) &&
				(!scanOperations.FullPrescanAvailable))
				return; 
            
			if ((CommonOperationsVars._inStateGroup == StateGroup.StateGroupFile) && (!fileOperations.HaveLoadedFile))
				return;

			if (CommonOperationsVars._inStateGroup == StateGroup.StateGroupSet)
				return;
           
			switch (id)
			{
				case PARAMETER_ID.SCAN_MODE:
				case PARAMETER_ID.SCAN_AUTO_INDEXCOLOR:
					// A mode or auto-index toggle queues analysis only when no color map has been
					// detected yet; an existing map is kept as it is.
					if ((DoAutoIndexColorOnScan()) && (!scanOperations.m_detection.ColorMapDetected))
					{
						QueueUpdatePalette();
					}
					break;
				case PARAMETER_ID.SCAN_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS:
					// A change to the wanted number of colors always recomputes the map when
					// auto-index applies, even if a map already exists.
					if (DoAutoIndexColorOnScan())
					{
						// updating the palette will cause the new value for
						// SCAN_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS to be read
						// and update the current indexed color map in ScanOperations
						QueueUpdatePalette();
					}
					else
					{
						// The color map is not longer valid.. has calculated through AutoIndexColorOnScan.
						scanOperations.m_detection.ColorMapClear();
					}
					break;

				case PARAMETER_ID.ORIGINAL_OVERSIZE:
				case PARAMETER_ID.ORIGINAL_WIDTH:
				case PARAMETER_ID.ORIGINAL_LENGHT:
				case PARAMETER_ID.ORIGINAL_YOFFSET:
				case PARAMETER_ID.ORIGINAL_XOFFSET:
				case PARAMETER_ID.ORIGINAL_PAPERSIZE:
				case PARAMETER_ID.ORIGINAL_SCANREGION:
					// Geometry changes go to the side matching the state group: scan detection
					// when ungrouped, file detection in the file group. Any other group does
					// nothing here.
					if (CommonOperationsVars._inStateGroup == StateGroup.NONE)
					{
						if (DoAutoIndexColorOnScan())
						{
							QueueUpdatePalette();
						}
						else
						{
							scanOperations.m_detection.ColorMapClear();
						}
					}
					else if (CommonOperationsVars._inStateGroup == StateGroup.StateGroupFile)
					{
						if (DoAutoIndexColorOnFile())
						{
							QueueUpdatePalette();
						}
						else
						{
							fileOperations.m_detection.ColorMapClear(); 
						}
						
					}					
					break;

				case PARAMETER_ID.FILE_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS:
					if (DoAutoIndexColorOnFile())
					{
						// updating the palette will cause the new value for
						// FILE_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS to be read
						// and update the current indexed color map in FileOperations
						QueueUpdatePalette();
					}
					else
					{
						// The color map is not longer valid.. has calculated through AutoIndexColorOnFile.
						fileOperations.m_detection.ColorMapClear();
					}
					break;

				case PARAMETER_ID.FILE_MODE:
				case PARAMETER_ID.FILE_AUTO_INDEXCOLOR:
					if ((DoAutoIndexColorOnFile()) && (!fileOperations.m_detection.ColorMapDetected))
					{
						QueueUpdatePalette();
					}
					break;

				// Changes to the preset variants of the geometry have no effect on the palette.
				case PARAMETER_ID.ORIGINAL_WIDTH_IN_PRESET:
				case PARAMETER_ID.ORIGINAL_LENGHT_IN_PRESET:
				case PARAMETER_ID.ORIGINAL_YOFFSET_IN_PRESET:
				case PARAMETER_ID.ORIGINAL_XOFFSET_IN_PRESET:
				case PARAMETER_ID.ORIGINAL_PAPERSIZE_IN_PRESET:
					break;

				default:
					break;
			}
		}
		#endregion // Update Palette

		#region Update Histogram/BW levels
		/// <summary>
		/// If on Scan or on File and AutoIndexedColorPalette are true and
		/// SCANMODE is COLORINDEXED then return true.
		/// False if otherwise.
		/// </summary>		
		internal bool DoAutoIndexColorOnScan()
		{
			// True only when auto indexed color is on and the scan mode is COLORINDEXED; either
			// condition failing gives false.
			if (scanOperations.TheScannerParams.AutoIndexedColor.Value != true)
			{
				return false;
			}

			if (scanOperations.TheScannerParams.ScanMode.Value != SCANMODE.COLORINDEXED)
			{
			   return false;
			}

			return true;
		}

		/// <summary>
		/// Same two checks as the scan version, plus a third: it returns false when the input file
		/// is already color-indexed, so no palette analysis is requested for such a file.
		/// </summary>
		internal bool DoAutoIndexColorOnFile()
		{
			if (fileOperations.TheFileAdjustParams.AutoIndexedColor.Value != true)
			{
				return false;
			}

			if (fileOperations.TheFileAdjustParams.ScanMode.Value != SCANMODE.COLORINDEXED)
			{
			   return false;
			}

			if (fileOperations.InputFileSpecs._nativeScanMode == SCANMODE.COLORINDEXED)
			{
			   return false;
			}

			return true;
		}

		internal bool DoAutoBWLevelScan()
		{
			// Auto levels apply only to graytone and 24-bit color, and then only when auto black
			// or auto white is on. Bilevel and indexed modes give false. An unknown mode is
			// logged, asserted in debug builds, and also gives false.
			SCANMODE mode = scanOperations.TheScannerParams.ScanMode.Value;
			switch (mode)
			{
			 	case SCANMODE.GRAYTONE:
				case SCANMODE.COLOR24BIT:
			   		return (scanOperations.TheScannerParams.AutoEnhanceBlack.Value==true) ||
								(scanOperations.TheScannerParams.AutoEnhanceWhite.Value == true);
				case SCANMODE.BWTHRESHOLD:
				case SCANMODE.BWADAPTIVE:
				case SCANMODE.COLORINDEXED:
					return false;

				default:
					Log.WriteLine(Log.Level.ERROR, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid parameter ({0}).", scanOperations.TheScannerParams.ScanMode.Value));
					Debug.Assert(false);
					return false;
			}
		}

		internal bool DoAutoBWLevelFile()
		{
				// Mirrors DoAutoBWLevelScan but reads the file adjustment parameters.
				SCANMODE mode = fileOperations.TheFileAdjustParams.ScanMode.Value;
			switch (mode)
			{
			 	case SCANMODE.GRAYTONE:
				case SCANMODE.COLOR24BIT:
					return (fileOperations.TheFileAdjustParams.AutoEnhanceBlack.Value == true) ||
						(fileOperations.TheFileAdjustParams.AutoEnhanceWhite.Value == true);

				case SCANMODE.BWTHRESHOLD:
				case SCANMODE.BWADAPTIVE:
				case SCANMODE.COLORINDEXED:
					return false;

				default:
					Log.WriteLine(Log.Level.ERROR, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid parameter ({0}).", fileOperations.TheFileAdjustParams.ScanMode.Value));
					Debug.Assert(false);
					return false;
			}
		}

		/// <summary>
		/// Sets the flag and tries to dispatch at once; if an analysis is running, the flag stays
		/// pending until a later StartQueuedAnalysis call.
		/// </summary>
		private void QueueUpdatePalette()
		{
			// This function runs on the GUI thread.
			_queueAnalysePaletteTask = true;
			StartQueuedAnalysis();
		}

		#endregion

		#region Auto White Black Point and Gray Balance (Detection)

		internal GalretiaDetectionSetup DetectionSetupWhitePoint
		{
			get { return _detectionSetupWhitePoint; }
		}

		/// <summary>
		/// Engine choice: filemode takes the file engine whatever detail is; otherwise detail
		/// selects the detail engine, else the prescan engine. The new setup replaces any earlier
		/// one, even if that request has not yet run.
		/// </summary>
		public void QueueAutoWhitePoint(bool filemode, bool detail, Rectangle rect, double zoom, double rotate, bool mirror)
		{
			TaskEngine engine;

			if (filemode)
				engine = fileOperations.FileTE;
			else if (detail)
				engine = scanOperations.DetailTE;
			else
				engine = scanOperations.PrescanTE;

			_detectionSetupWhitePoint = new GalretiaDetectionSetup(engine, rect, zoom, rotate, mirror);

			_queueAutoWhitePoint = true;
			StartQueuedAnalysis();
		}

		internal GalretiaDetectionSetup DetectionSetupBlackPoint
		{
			get { return _detectionSetupBlackPoint; }
		}

		/// <summary>
		/// Same engine selection and replacement rule as QueueAutoWhitePoint, stored in the
		/// black-point setup.
		/// </summary>
		public void QueueAutoBlackPoint(bool filemode, bool detail, Rectangle rect, double zoom, double rotate, bool mirror)
		{
			TaskEngine engine;

			if (filemode)
				engine = fileOperations.FileTE;
			else if (detail)
				engine = scanOperations.DetailTE;
			else
				engine = scanOperations.PrescanTE;

			_detectionSetupBlackPoint = new GalretiaDetectionSetup(engine, rect, zoom, rotate, mirror);

			_queueAutoBlackPoint = true;
			StartQueuedAnalysis();
		}

		internal GalretiaDetectionSetup DetectionSetupGrayBalance
		{
			get { return _detectionSetupGrayBalance; }
		}

		/// <summary>
		/// Same engine selection and replacement rule again, stored in the gray-balance setup.
		/// </summary>
		public void QueueAutoGrayBalance(bool filemode, bool detail, Rectangle rect, double zoom, double rotate, bool mirror)
		{
			TaskEngine engine;

			if (filemode)
				engine = fileOperations.FileTE;
			else if (detail)
				engine = scanOperations.DetailTE;
			else
				engine = scanOperations.PrescanTE;

			_detectionSetupGrayBalance = new GalretiaDetectionSetup(engine, rect, zoom, rotate, mirror);

			_queueAutoGrayBalance = true;
			StartQueuedAnalysis();
		}

		/// <summary>
		/// While busy, it returns without touching any flag, so pending requests wait for a later
		/// call made when analysis is idle. Example: with white point and histogram both pending,
		/// one idle call dispatches white point and leaves histogram pending.
		/// </summary>
		internal void StartQueuedAnalysis()
		{
			if (CommonOperationsVars._busyAnalysing)
			{
				return;
			}

			// Check for any of the auto detection flags that may have been set
			// and start the respective detection system.

			if (_queueAutoWhitePoint)
			{
				// The flag is cleared before UpdateDetection runs. If that method then returns
				// early (final scan, no prescan, or an unsupported group), the request is
				// discarded and no other pending task is tried in this call.
				_queueAutoWhitePoint = false;
				UpdateDetection(TaskEngine.Task.DetectWhitePoint);
			}

			else if (_queueAutoBlackPoint)
			{
				_queueAutoBlackPoint = false;
				UpdateDetection(TaskEngine.Task.DetectBlackPoint);
			}

			// The checks form an else-if chain, so at most one of these runs per call. The order
			// sets the priority: white point, black point, gray balance, then alignment,
			// black/white levels, histogram, and the palette last. Reordering the chain changes
			// which pending analysis runs first.
			else if (_queueAutoGrayBalance)
			{
				_queueAutoGrayBalance = false;
				UpdateDetection(TaskEngine.Task.DetectGrayBalance);
			}
			else if (_queueAnalyseAlignment)
			{
				_queueAnalyseAlignment = false;
				UpdateDetection(TaskEngine.Task.DetectAlignment);
			}
			else if (_queueAnalyseBwLevelsTask)
			{
				_queueAnalyseBwLevelsTask = false;
				UpdateDetection(TaskEngine.Task.DetectBWLevel);
			}
			else if (_queueAnalyseHistogramTask)
			{
				_queueAnalyseHistogramTask = false;
				UpdateDetection(TaskEngine.Task.DetectHistogram);
			}
			else if (_queueAnalysePaletteTask)
			{
				_queueAnalysePaletteTask = false;
				UpdateDetection(TaskEngine.Task.DetectLUT);
			}
		}
        #endregion // end Auto White Black detection
        
		#region Update BW levels
		/// <summary>
		/// Queues a BW-level analysis without checking the auto-enhance flags.
		/// </summary>
		private void QueueUpdateBwLevels()
		{
			_queueAnalyseBwLevelsTask = true;
			StartQueuedAnalysis();
		}

		/// <summary>
		/// With auto black or auto white on, a new level analysis is queued. Otherwise the stored
		/// level result is cleared, so an old detected level is not kept once auto levels are off.
		/// </summary>
		private void QueueUpdateBwLevels(GalretiaDetectionResults results,
			ParamsAdjustBase adjust)
		{
			if (adjust.AutoEnhanceBlack.Value ||
				adjust.AutoEnhanceWhite.Value) // If auto level
			{
				// Inversion does not matter for the analysis.
				QueueUpdateBwLevels();
			}
			else
			{
				results.BwLevelClear();
			}
		}

		/// <summary>
		/// Same guards as the palette method. Scan-prefixed ids use the scan detection and
		/// parameters, file-prefixed ids use the file side, whatever the state group; only the
		/// geometry ids choose by group.
		/// </summary>
		internal void QueueUpdateBwLevelsIfNeccessary(PARAMETER_ID id)
		{
			// If we are doing a full prescan, use that as a source.if not use the prescan if there
			//is one, if not, then we are out of luck
			if (!_bEnableAutoUpdateBWLevel)
				return;

			if ((CommonOperationsVars._inStateGroup == StateGroup.NONE) &&
				(!scanOperations.PartialPrescanAvailable) &&
				(!scanOperations.FullPrescanAvailable))
				return; 
            
			if ((CommonOperationsVars._inStateGroup == StateGroup.StateGroupFile) && (!fileOperations.HaveLoadedFile))
				return;

			if (CommonOperationsVars._inStateGroup == StateGroup.StateGroupSet)
				return;
           
			switch (id)
			{
				case PARAMETER_ID.ORIGINAL_OVERSIZE:
				case PARAMETER_ID.ORIGINAL_WIDTH:
				case PARAMETER_ID.ORIGINAL_LENGHT:
				case PARAMETER_ID.ORIGINAL_YOFFSET:
				case PARAMETER_ID.ORIGINAL_XOFFSET:
				case PARAMETER_ID.ORIGINAL_PAPERSIZE:
				case PARAMETER_ID.ORIGINAL_SCANREGION:
					if (CommonOperationsVars._inStateGroup == StateGroup.NONE)
					{
						QueueUpdateBwLevels(scanOperations.m_detection,
							scanOperations.TheScannerParams);
						}
					else if (CommonOperationsVars._inStateGroup == StateGroup.StateGroupFile)
					{
						QueueUpdateBwLevels(fileOperations.m_detection,
							fileOperations.TheFileAdjustParams);
					}
					break;

				case PARAMETER_ID.SCAN_RESOLUTION:
				case PARAMETER_ID.SCAN_FIXED_ROTATION:
				case PARAMETER_ID.SCAN_ENHANCE_GRAY:
				case PARAMETER_ID.SCAN_GAMMA:
				case PARAMETER_ID.SCAN_BALANCER:
				case PARAMETER_ID.SCAN_BALANCEG:
				case PARAMETER_ID.SCAN_BALANCEB:
				case PARAMETER_ID.SCAN_WHITEPOINTR:
				case PARAMETER_ID.SCAN_WHITEPOINTG:
				case PARAMETER_ID.SCAN_WHITEPOINTB:
				case PARAMETER_ID.SCAN_BLACKPOINTR:
				case PARAMETER_ID.SCAN_BLACKPOINTG:
				case PARAMETER_ID.SCAN_BLACKPOINTB:
				case PARAMETER_ID.SCAN_BRIGHTNESS:
				case PARAMETER_ID.SCAN_CONTRAST:
				case PARAMETER_ID.SCAN_SATURATION:
				case PARAMETER_ID.SCAN_UNSHARP_RADIUS:
				case PARAMETER_ID.SCAN_UNSHARP_INTENSITY:
				case PARAMETER_ID.SCAN_UNSHARP_THRESHOLD:
				case PARAMETER_ID.SCAN_INVERT:
				case PARAMETER_ID.SCAN_ALIGN:
					QueueUpdateBwLevels(scanOperations.m_detection,
						scanOperations.TheScannerParams);
			
					break;                    

					case PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE:
					case PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK:
					// Toggling auto white or auto black queues analysis only when no level has
					// been detected yet, and does so whether the flag was turned on or off; an
					// existing result is left alone.
					if (!scanOperations.m_detection.BwLevelDetected)
						QueueUpdateBwLevels();
					break;

				case PARAMETER_ID.FILE_FIXED_ROTATION:
				case PARAMETER_ID.FILE_ENHANCE_GRAY:
				case PARAMETER_ID.FILE_GAMMA:
				case PARAMETER_ID.FILE_BALANCER:
				case PARAMETER_ID.FILE_BALANCEG:
				case PARAMETER_ID.FILE_BALANCEB:
				case PARAMETER_ID.FILE_WHITEPOINTR:
				case PARAMETER_ID.FILE_WHITEPOINTG:
				case PARAMETER_ID.FILE_WHITEPOINTB:
				case PARAMETER_ID.FILE_BLACKPOINTR:
				case PARAMETER_ID.FILE_BLACKPOINTG:
				case PARAMETER_ID.FILE_BLACKPOINTB:
				case PARAMETER_ID.FILE_BRIGHTNESS:
				case PARAMETER_ID.FILE_CONTRAST:
				case PARAMETER_ID.FILE_SATURATION:
				case PARAMETER_ID.FILE_UNSHARP_RADIUS:
				case PARAMETER_ID.FILE_UNSHARP_INTENSITY:
				case PARAMETER_ID.FILE_UNSHARP_THRESHOLD:
				case PARAMETER_ID.FILE_INVERT:
				case PARAMETER_ID.FILE_ALIGN:
						QueueUpdateBwLevels(fileOperations.m_detection,
							fileOperations.TheFileAdjustParams);
					break;                    

				case PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE:
				case PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK:
					if (!fileOperations.m_detection.BwLevelDetected)
						QueueUpdateBwLevels();
					break;

				default:
					break;
			}
		}
		#endregion // end Update BW levels

		#region Auto White Black Point and Gray Balance (Detection Analysis)
		// This function runs on the GUI thread.
		private void UpdateDetection(TaskEngine.Task detectionTask)
		{
			// queue for update
			if (CommonOperationsVars._inStateGroup == StateGroup.NONE)
			{
				// In the ungrouped scan state, nothing is queued once a final scan is under way or
				// when no prescan exists.
				if (scanOperations._bFinalScan) return;
				if (!scanOperations.PrescanAvailable) return;

				// The task is pushed onto the detector stack of the matching side; this is where
				// SaveAndApplyAnalysis later gets its detection object and currentAnalysis.
				scanOperations.m_detection.DetectorStack.Push(detectionTask);
			} 
			else if (CommonOperationsVars._inStateGroup == StateGroup.StateGroupFile)
			{
				// In the file group, nothing is queued during a final file edit. Any other state
				// group returns without queuing.
				if (fileOperations._bFinalFileEdit) return;

				fileOperations.m_detection.DetectorStack.Push(detectionTask);
			}
			else
			{
				return;
			}
			// start analysis in the background
			Log.WriteLine(Log.Level.FULL, "Start Update");
			// Analysis is started on the state machine and the shared busy flag is set, which
			// makes StartQueuedAnalysis hold back further pending tasks.
			CommonOperationsVars.TheStateMachine.Analyse();
			CommonOperationsVars._busyAnalysing = true;
		}
		#endregion

		/// <summary> Can only be called from the GUI thread. </summary>
        internal void QueueUpdateAlignment()
        {
            _queueAnalyseAlignment = true;
            StartQueuedAnalysis();
        }

        /// <summary>
        /// Drops only pending histogram and BW-level requests; pending detection, alignment and
        /// palette requests stay queued.
        /// </summary>
        internal void ResetAnalysisFlags()
        {
            _queueAnalyseHistogramTask = false;
            _queueAnalyseBwLevelsTask = false;
        }
    
		#region Update Histogram
		/// <summary> Can only be called from the GUI thread. </summary>
		internal void QueueUpdateHistogram()
		{
			_queueAnalyseHistogramTask = true;
			StartQueuedAnalysis();
		}

		/// <summary> Can only be called from the GUI thread. </summary>
		internal void QueueUpdateHistogramIfNeccessary(PARAMETER_ID id)
		{
			// If we are doing a full prescan, use that as a source.if not use the prescan if there
			//is one, if not, then we are out of luck
			if (!_bEnableAutoUpdateHistogram)
				return;

			if ((CommonOperationsVars._inStateGroup == StateGroup.NONE) &&
				(!scanOperations.PartialPrescanAvailable) &&
				(!scanOperations.FullPrescanAvailable))
				return; 
            
			if ((CommonOperationsVars._inStateGroup == StateGroup.StateGroupFile) && (!fileOperations.HaveLoadedFile))
				return;

			if (CommonOperationsVars._inStateGroup == StateGroup.StateGroupSet)
				return;
           
			switch (id)
			{
				case PARAMETER_ID.ORIGINAL_OVERSIZE:
				case PARAMETER_ID.ORIGINAL_WIDTH:
				case PARAMETER_ID.ORIGINAL_LENGHT:
				case PARAMETER_ID.ORIGINAL_YOFFSET:
				case PARAMETER_ID.ORIGINAL_XOFFSET:
				case PARAMETER_ID.ORIGINAL_PAPERSIZE:
				case PARAMETER_ID.ORIGINAL_SCANREGION:
				case PARAMETER_ID.SCAN_RESOLUTION:
				case PARAMETER_ID.SCAN_FIXED_ROTATION:
				case PARAMETER_ID.SCAN_ENHANCE_GRAY:
				case PARAMETER_ID.SCAN_GAMMA:
				case PARAMETER_ID.SCAN_BALANCER:
				case PARAMETER_ID.SCAN_BALANCEG:
				case PARAMETER_ID.SCAN_BALANCEB:
				case PARAMETER_ID.SCAN_WHITEPOINTR:
				case PARAMETER_ID.SCAN_WHITEPOINTG:
				case PARAMETER_ID.SCAN_WHITEPOINTB:
				case PARAMETER_ID.SCAN_BLACKPOINTR:
				case PARAMETER_ID.SCAN_BLACKPOINTG:
				case PARAMETER_ID.SCAN_BLACKPOINTB:
				case PARAMETER_ID.SCAN_BRIGHTNESS:
				case PARAMETER_ID.SCAN_CONTRAST:
				case PARAMETER_ID.SCAN_SATURATION:
				case PARAMETER_ID.SCAN_ENHANCE_WHITE:
				case PARAMETER_ID.SCAN_ENHANCE_BLACK:
				case PARAMETER_ID.SCAN_UNSHARP_RADIUS:
				case PARAMETER_ID.SCAN_UNSHARP_INTENSITY:
				case PARAMETER_ID.SCAN_UNSHARP_THRESHOLD:
				case PARAMETER_ID.SCAN_INVERT:
				case PARAMETER_ID.SCAN_ALIGN:
					QueueUpdateHistogram();
					break;

				case PARAMETER_ID.FILE_FIXED_ROTATION:
				case PARAMETER_ID.FILE_ENHANCE_GRAY:
				case PARAMETER_ID.FILE_GAMMA:
				case PARAMETER_ID.FILE_BALANCER:
				case PARAMETER_ID.FILE_BALANCEG:
				case PARAMETER_ID.FILE_BALANCEB:
				case PARAMETER_ID.FILE_WHITEPOINTR:
				case PARAMETER_ID.FILE_WHITEPOINTG:
				case PARAMETER_ID.FILE_WHITEPOINTB:
				case PARAMETER_ID.FILE_BLACKPOINTR:
				case PARAMETER_ID.FILE_BLACKPOINTG:
				case PARAMETER_ID.FILE_BLACKPOINTB:
				case PARAMETER_ID.FILE_BRIGHTNESS:
				case PARAMETER_ID.FILE_CONTRAST:
				case PARAMETER_ID.FILE_SATURATION:
				case PARAMETER_ID.FILE_ENHANCE_WHITE:
				case PARAMETER_ID.FILE_ENHANCE_BLACK:
				case PARAMETER_ID.FILE_UNSHARP_RADIUS:
				case PARAMETER_ID.FILE_UNSHARP_INTENSITY:
				case PARAMETER_ID.FILE_UNSHARP_THRESHOLD:
				case PARAMETER_ID.FILE_INVERT:
				case PARAMETER_ID.FILE_ALIGN:
					QueueUpdateHistogram();
					break;

				default:
					break;
			 }
		}
		#endregion

		#region Save and Apply Analysis Results
		/// <summary>
		/// Applies a finished analysis to the adjustment parameters, choosing by
		/// detection.currentAnalysis. Results are saved into the detection object first, and then
		/// copied into the parameters where an auto flag allows it.
		/// </summary>
		internal void SaveAndApplyAnalysis(GalretiaDetectionResults detection,
											   ParamsAdjustBase adjust)
		{
			switch(detection.currentAnalysis)
			{
					case TaskEngine.Task.DetectAlignment:
					detection.AlignmentSave();
					if (adjust.AutoAlign.Value)
					{
                        // History recording is switched off around the assignment, so an
                        // automatically applied alignment is not added to the history as a
                        // separate step.
                        HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
						adjust.Align.Value = detection.Alignment;
                        HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
					}
					break;

				case TaskEngine.Task.DetectBWLevel:
					// Each of black and white is written only when its own auto flag is on. For
					// example, with auto black on and auto white off, only EnhanceBlack changes.
					detection.BwLevelSave();
                    HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
					if (adjust.AutoEnhanceBlack.Value)
					{
						adjust.EnhanceBlack.Value = detection.BwLevelBlack;
					}
					if (adjust.AutoEnhanceWhite.Value)
					{
						adjust.EnhanceWhite.Value = detection.BwLevelWhite;
					}
					 HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
					break;

				case TaskEngine.Task.DetectHistogram:
					// The histogram is stored together with the current scan mode; no adjustment
					// parameter is changed.
					detection.HistogramSave(adjust.ScanMode.Value);
					break;

				case TaskEngine.Task.DetectLUT:
					detection.ColorMapSave();
					if (adjust.AutoIndexedColor.Value)
					{
                        HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
						// The detected color map goes into the parameters only while auto indexed
						// color is on; it is saved in the detection object either way.
						adjust.IndexedColorMap.Value = detection.ColorMap;
                        HistoryActionManager.TheHistoryActionManager.AddNextToHistory =  true;
					}
					break;

				case TaskEngine.Task.DetectWhitePoint:
					{
						// Reads from the engine recorded when the white point was queued. The
						// property must hold a boxed int, otherwise the cast throws
						// InvalidCastException. History recording is not suspended for this write,
						// unlike the alignment, level and palette writes.
						TaskEngine engine = DetectionSetupWhitePoint.Engine;
						int white = (int)engine.GetProperty("TE_DetectedWhitePoint");
						// The one detected value is used for all three channels.
						adjust.SetWhitePoint(white, white, white);
					}
					break;

				case TaskEngine.Task.DetectBlackPoint:
					{
						TaskEngine engine = DetectionSetupBlackPoint.Engine;
						// Same approach as the white point, reading the detected black point from
						// the engine recorded at queue time.
						int black = (int)engine.GetProperty("TE_DetectedBlackPoint");
						adjust.SetBlackPoint(black, black, black);
					}
					break;

				case TaskEngine.Task.DetectGrayBalance:
					{
						TaskEngine engine = DetectionSetupGrayBalance.Engine;
						double red = (double)engine.GetProperty("TE_DetectedGammaRed");
						double green = (double)engine.GetProperty("TE_DetectedGammaGreen");
						double blue = (double)engine.GetProperty("TE_DetectedGammaBlue");

						// Each detected gamma is divided by the current gamma before conversion.
						// For example, a detected 1.2 with gamma 1.0 stays 1.2, and with gamma 2.0
						// it becomes 0.6. With doubles, a gamma of zero gives infinity or NaN
						// rather than an exception.
						red = red / adjust.Gamma.Value;
						green = green / adjust.Gamma.Value;
						blue = blue / adjust.Gamma.Value;

						// Each channel is converted with Gamma2Balance using the range -100 to
						// 100, and the three results are applied together.
						int balanceR = ParamsAdjustBase.Gamma2Balance(red, -100, 100);
						int balanceG = ParamsAdjustBase.Gamma2Balance(green, -100, 100);
						int balanceB = ParamsAdjustBase.Gamma2Balance(blue, -100, 100);	

						adjust.SetBalance(balanceR, balanceG, balanceB);
					}
					break;
				default:
					// An unexpected task is logged and asserted in debug builds; in release builds
					// no parameter is changed.
					Log.WriteLine(Log.Level.ERROR, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid analysis task ({0})", detection.currentAnalysis));
					Debug.Assert(false);
					break;
			 }
		}
		#endregion
	}
}
