using System;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.Settings;
using IxnoRel.TaskEngine;
using NEXTImage.Properties;
using System.Drawing;
using System.IO;

namespace NEXTImage.Dialogs.StitchingWizard
{
	/// <summary>
	/// Drives the strip sequence on one task engine: Before/Processing for each strip, then
	/// ProcessingStitching, then Finished. The values are stepped in enum order by AdvanceState.
	/// </summary>
	public class StitchingWizardStateManager:IDisposable
	{
		public StitchingStateEnum State;
		private readonly ManagedTaskEngine stitchingTaskEngine;
		//the onlyTwoPatchedRequired flag will be set if the width of the sample document is so small
		//that only two patches are needed
		//otherwise three patches will be scanned and stitched together
		private readonly bool onlyTwoPatchedRequired = true;

		#region constructor

		public StitchingWizardStateManager()
		{
			State = StitchingStateEnum.BeforeFirstScan;
	
			//open the stitching task engine
			stitchingTaskEngine = new ManagedTaskEngine();
			// The Error and TaskComplete subscriptions below use the property getter, which waits
			// until the engine reports open.
			stitchingTaskEngine.Open(TaskType.TE_OscSize);

			//if any error occurs, forward this event
			StitchingTaskEngine.Error += StitchingTaskEngine_ErrorMessage;
			
			StitchingTaskEngine.TaskComplete += StitchingTaskEngine_TaskComplete;

			//determine if only two scans shall be needed, or if three scans will be required
			var widthInCurrentUnit = BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.Width.Value;
			var widthInInch = CtxUnits.Scan.ConvertFromCurrent(widthInCurrentUnit, unitType.TE_inch);
			// For example, a document 30 inches wide needs two strips and one 40 inches wide needs
			// three. 34 inches is the limit.
			onlyTwoPatchedRequired = widthInInch <= 34 ;
		}

		#endregion

		#region properties

		private ManagedTaskEngine StitchingTaskEngine
		{
			get
			{
				//wait until the task engine is open and usable
				do
				{

				} while (!stitchingTaskEngine.IsOpen);

				return stitchingTaskEngine;
			}
		}

		#endregion

		#region private methodes

		/// <summary>
		/// Relies on the enum values being declared in sequence order, because ++ moves to the next
		/// declared value. Finished wraps back to BeforeFirstScan.
		/// </summary>
		private void AdvanceState()
		{
			if (State == StitchingStateEnum.Finished)
				State = StitchingStateEnum.BeforeFirstScan;
			else
				State = ++State;
		}

		#endregion

		#region public methodes

		/// <summary>
		/// Returns the instructions that shall be displayed to the user before he starts the current scan
		/// </summary>
		/// <returns></returns>
		public string GetIllustrationText()
		{
			//create a string list that contains the instructions for the  first, second and third scan in that order
			switch (State)
			{
				case StitchingStateEnum.BeforeFirstScan:
					// Only the first instruction text carries the number of strips. The format
					// string gets the count as {0} and a newline as {1}.
					var numberOfScansToPlaceOnDocument = onlyTwoPatchedRequired ? 2 : 3;
					return string.Format(Resources.StitchingWizardStateManager_GetIllustrationText_Scan1, numberOfScansToPlaceOnDocument, Environment.NewLine);
				case StitchingStateEnum.BeforeSecondScan:
					return string.Format(Resources.StitchingWizardStateManager_GetIllustrationText_Scan2, Environment.NewLine);
				case StitchingStateEnum.BeforeThirdScan:
					return string.Format(Resources.StitchingWizardStateManager_GetIllustrationText_Scan3, Environment.NewLine);
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Returns the image that shall be displayed to the user before (and while) the start the current scan
		/// </summary>
		/// <returns></returns>
		public Image GetIllustrationImage()
		{
			switch (State)
			{
				case StitchingStateEnum.BeforeFirstScan:
					return Resources.FirstScan;
				case StitchingStateEnum.ProcessingFirstScan:
					return Resources.FirstScanClosed;
				case StitchingStateEnum.BeforeSecondScan:
					return Resources.SecondScan;
				case StitchingStateEnum.ProcessingSecondScan:
					return Resources.SecondScanClosed;
				case StitchingStateEnum.BeforeThirdScan:
					return Resources.ThirdScan;
				case StitchingStateEnum.ProcessingThirdScan:
					return Resources.ThirdScanClosed;
				case StitchingStateEnum.Finished:
					// Finished shows the image of the last strip actually scanned.
					return onlyTwoPatchedRequired ? Resources.SecondScanClosed : Resources.ThirdScanClosed;
				default:
					 throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Cancels the current task
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public void CancelCurrentTask()
		{
			switch (State)
			{
				case StitchingStateEnum.ProcessingFirstScan:
				case StitchingStateEnum.ProcessingSecondScan:
				case StitchingStateEnum.ProcessingThirdScan:
					// Only requests cancellation. Completion arrives later as a TaskComplete event
					// with Cancelled set.
					stitchingTaskEngine.TaskCancelAsync();
					break;
				case StitchingStateEnum.BeforeFirstScan:
				case StitchingStateEnum.BeforeSecondScan:
				case StitchingStateEnum.BeforeThirdScan:
				case StitchingStateEnum.ProcessingStitching:
				case StitchingStateEnum.Finished:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		#endregion

		#region events

		public event EventHandler<TaskCompleteEventArgs> TaskComplete;
		public event ManagedTaskEngine.ErrorMessageDelegate TaskEngineErrorMessage;

		#endregion

		/// <summary>
		/// Starts the scan
		/// </summary>
		public void StartScan()
		{
			if (TaskComplete == null)
			{
				throw new Exception("The 'TaskComplete' event must be connected prior starting a scan - otherwise the logic won't work!");
			}

			//start the current scan...
			var scanOperation = BusinessEngine.Instance.ScanOperations;
			string stitchingFolder;


			//if this is the first scan, create the folder for the stitching image
			if (State == StitchingStateEnum.BeforeFirstScan)
			{
				// The work folder is set once, on the first strip. Later strips reuse the engine's
				// stored path.
				stitchingFolder = Path.Combine(SystemUser.Temp, @"Stitching\");
				if (!Directory.Exists(stitchingFolder))
				{
					Directory.CreateDirectory(stitchingFolder);
				}
				StitchingTaskEngine.Properties.SetValue("TE_ImageStitcherWorkPath", stitchingFolder);
			}

			// The state moves to Processing before the geometry switch below, so that switch only
			// sees Processing values.
			AdvanceState();
			//set all relevant settings

			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propScanSpeed", 100);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propAutoMoveAfterScan", "LOAD");
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propScanMode", scanOperation.ScannerSettings.ScanBitMode == ScanBitModeType.Grey ? "ModeGraytone" : "ModeRGB24bit");
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propDPIMode", scanOperation.ScannerSettings.ResolutionMethod.Value.ToPropertyName());
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propDPI", scanOperation.ScannerSettings.Resolution.Value);

			var sizeMethod = BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.SizeMethod.Value;
			double length;
			double radius;
			var origWidth = scanOperation.OriginalSettingsScan.Width.Value;

			//for sizeMethod ignore length it is set to 24, because it will later be filled completely
			if (sizeMethod == SizeMethodType.IgnoreLength)
			{
				// With IgnoreLength the scan length is fixed at 24 inches in the current unit, and
				// radius gets the same value.
				radius = CtxUnits.Scan.ConvertToCurrent(24, unitType.TE_inch);
				length = radius;
			}
			else
			{
				length = scanOperation.OriginalSettingsScan.Length.Value;
				radius = 0;
			}

			const int patchMaxWidth = 52;
			var sampleXorigin = 0.0;
			var sampleWidth = 0.0;
			switch (State)
			{
				case (StitchingStateEnum.ProcessingFirstScan):
				case (StitchingStateEnum.ProcessingSecondScan):
					sampleXorigin = 0;
					//if only two patches required, add an overlap
					sampleWidth = onlyTwoPatchedRequired
						? (origWidth / 2 + CtxUnits.Scan.ConvertToCurrent(1, unitType.TE_inch))
						: scanOperation.ScannerInterface.MaxWidth;
					break;
				case (StitchingStateEnum.ProcessingThirdScan):
					// Third strip: the width is the document width minus 32 in (52 - 20), and the
					// start is half the width minus 4 in. For example, with 50 in the strip is 18
					// in wide and starts at 21 in.
					sampleWidth = origWidth - CtxUnits.Scan.ConvertToCurrent(patchMaxWidth - 20, unitType.TE_inch);
					sampleXorigin = (origWidth / 2 - CtxUnits.Scan.ConvertToCurrent(24 - 20, unitType.TE_inch));
					break;
			}

			// The engine takes offsets and sizes in millimetres, converted from the current unit.
			StitchingTaskEngine.Properties.CheckAndSetProperty("ctxScannerProp_propXoffset", CtxUnits.Scan.ConvertFromCurrent(sampleXorigin, unitType.TE_mm));
			StitchingTaskEngine.Properties.CheckAndSetProperty("ctxScannerProp_propWidth", CtxUnits.Scan.ConvertFromCurrent(sampleWidth, unitType.TE_mm));
			StitchingTaskEngine.Properties.CheckAndSetProperty("ctxScannerProp_propYoffset", 0);
			StitchingTaskEngine.Properties.CheckAndSetProperty("ctxScannerProp_propLength", CtxUnits.Scan.ConvertFromCurrent(length, unitType.TE_mm));
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propScaleX", 100.0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propScaleY", 100.0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propFitFilterWidth", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propFitFilterLength", 0);
			StitchingTaskEngine.Properties.SetValue("FM_propModeFilterEnabled", false);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propInvert", false);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propMaxSlope", scanOperation.ScannerInterface.GammaSlopeLimit);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propBlur", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propSharpening", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propUnsharpIntensity", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propUnsharpRadius", 1.0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propUnsharpThreshold", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propSaturation", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propWhitePoint", 255);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propBlackPoint", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propGammaValue", 1.0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propGammaValueR", 1.0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propGammaValueG", 1.0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propGammaValueB", 1.0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propContrast", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propBrightness", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propColorManagementMode", "ColorManagementModeNone");
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propColorSpaceType", 1);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propColorSpaceType", scanOperation.ScannerInterface.IsSoftwareScanner && scanOperation.ScannerSettings.ScanMode.Value.IsColor() ? 255 : 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propDummyCLCEnhanceGray", false);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propDummyCLCEnhanceWhite", 0);
			StitchingTaskEngine.Properties.SetValue("ctxScannerProp_propDummyCLCEnhanceBlack", 0);
			scanOperation.ScannerInterface.SetMediaOffsets(0, 0, 0);

			//for the last scan create a new data record
			var scanType = scanOperation.DestinationSettings.Destination.Value == DestinationType.Send2Storage ? ScanType.Stitching : ScanType.Standard;
			// The accounting record is created only with the last strip: the second strip when two
			// are enough, otherwise the third.
			var createNewDataRecord = (State == StitchingStateEnum.ProcessingSecondScan && onlyTwoPatchedRequired) || (State == StitchingStateEnum.ProcessingThirdScan);
			scanOperation.SetAccountingScanRecord(scanType, StitchingTaskEngine.Properties, true, createNewDataRecord);

			// Asynchronous. The next step is taken in StitchingTaskEngine_TaskComplete.
			StitchingTaskEngine.DoTaskAsync(TaskType.TE_DnInit);
		}


		/// <summary>
		/// This method is called every time a task has been completed on the stitching task engine
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="taskCompleteEventArgs"></param>
		private void StitchingTaskEngine_TaskComplete(object sender, TaskCompleteEventArgs taskCompleteEventArgs)
		{
			//on cancel:
			if (taskCompleteEventArgs.Cancelled)
			{
				//forward the event
				TaskComplete(sender, taskCompleteEventArgs);
				return;
			}
			//on a normal scan init event:
			switch (State)
			{
				// Each finished strip moves to the next Before state and notifies the form so it
				// can show the next instruction.
				case StitchingStateEnum.ProcessingFirstScan:
					//advance to the next scan
					AdvanceState();
					//forward the event to enable the wizard to come to the next stage
					TaskComplete(sender, taskCompleteEventArgs);
					break;
				case StitchingStateEnum.ProcessingSecondScan:
					//if only two patches are required, advance to the third scan
					if (onlyTwoPatchedRequired)
					{
						// With two strips there is no third scan. Jumping to ProcessingThirdScan
						// and calling this handler again goes straight on to stitching.
						State = StitchingStateEnum.ProcessingThirdScan;
						//and come back well
						StitchingTaskEngine_TaskComplete(sender, taskCompleteEventArgs);
					}
					else
					{
						//else we are done here.... so advance and forward
						AdvanceState();
						TaskComplete(sender, taskCompleteEventArgs);
					}
					break;
				case StitchingStateEnum.ProcessingThirdScan:
					//advance (to processing_stitching)
					AdvanceState();
					//the task is now to stitch the two images together
					StitchingTaskEngine.DoTaskAsync(TaskType.TE_DnTerm);
					break;
				case StitchingStateEnum.ProcessingStitching:
					//simple state advance
					AdvanceState();
					//and forward the event
					TaskComplete(sender, taskCompleteEventArgs);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Forwarded only if someone subscribed. Otherwise the error is silently dropped.
		/// </summary>
		private void StitchingTaskEngine_ErrorMessage(uint hresulterrcode, string message)
		{
			if (TaskEngineErrorMessage != null)
			{
				TaskEngineErrorMessage(hresulterrcode, message);
			}
		}

		#region IDisposable

		public void Dispose()
		{
			// Unsubscribes before disposing the engine so no event fires into this object
			// afterwards.
			stitchingTaskEngine.Error -= StitchingTaskEngine_ErrorMessage;
			stitchingTaskEngine.TaskComplete -= StitchingTaskEngine_TaskComplete;
			stitchingTaskEngine.Dispose();
		}
		#endregion

	}
}
