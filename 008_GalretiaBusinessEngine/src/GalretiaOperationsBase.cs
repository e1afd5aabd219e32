using System;
using System.Globalization;
using GalretiaLog;
using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
  /// <summary>
  /// Base class for other Operation classes
  /// </summary>
  public class GalretiaOperationsBase
  {
    /// <summary>
    /// Base for operation classes: holds the events and shared variables that Close releases.
    /// </summary>
    protected GalretiaBusinessLogicEvents events;
    private CommonOperationsVariables commonOperationsVars;
    internal GalretiaDetectionResults m_detection;
    protected ParamsAdjustBase m_adjust = null;
    protected GalretiaOutputFileSpecs m_outputFileSpecs = null;
    protected ParamsDestination m_destinationParams = null;
    protected ParamsOriginal m_originalParams = null;
    protected ParamsScanRegions m_regionParams = null;
    protected GalretiaPrinterSpecs m_printerSpecs = null;
    protected GalretiaColorManagement m_colorManagement = null;
    /// <summary>
    /// Static, so every operations instance and thread locks on the same object.
    /// </summary>
    internal static object _thisLock = new object(); // support for thread safe shared object...
    private bool _bIntializeFired = false;
    private InputOutputSizePolicy _inputOutputSizePolicy;

    internal virtual ParamsDestination TheDestinationParams { get; private set; }

    internal virtual GalretiaOutputFileSpecs TheOutputFileSpecs { get; private set; }

    internal virtual ParamsOriginal TheOriginalParams { get; private set; }

    internal virtual ParamsScanRegions TheRegionParams { get; private set; }

    internal virtual GalretiaPrinterSpecs PrinterSpecs { get; private set; }

    /// <summary>
    /// Gets CommonOperationsVariables.
    /// </summary>
    internal CommonOperationsVariables CommonOperationsVars
    {
      // Read under the shared lock; after Close this returns null.
      get
      {
        CommonOperationsVariables vars;
        lock (_thisLock)
        {
          vars = this.commonOperationsVars;
        }

        return vars;
      }
    } // CommonOperationsVars

    /// <summary>
    /// Constructor of the operations base class.
    /// </summary>
    /// <param name="Events">Events interface.</param>
    /// <param name="CommonVars">Common variables.</param>
    internal GalretiaOperationsBase(GalretiaBusinessLogicEvents Events, CommonOperationsVariables CommonVars)
    {
      events = Events;
      commonOperationsVars = CommonVars;
    }

    /// <summary>
    /// Close operations.
    /// </summary>
    internal virtual void Close()
    {
      // After Close, any call that raises events or reads the variables fails, so Close must come
      // last.
      events = null;
      commonOperationsVars = null;
    }

    /// <summary>
    /// TaskEngine error handler
    /// </summary>
    /// <param name="hresultErrcode">galretiaErrorCode</param>
    /// <param name="message">errorMessage</param>
    protected void TEErrorMessageHandler(int hresultErrcode, string message)
    {
      events.FireNotifyErrorMessage(message, hresultErrcode);
    }

    /// <summary>
    /// Check if the engine is initialized...
    /// </summary>
    /// <param name="e">Event args of execute done</param>
    protected void CheckIfInitialized(TaskEngine.TaskCompleteEventArgs e)
    {
      // Several engine callbacks can arrive; the lock and the flag let exactly one of them raise
      // the initialized or failed notification.
      lock (_thisLock)
      {
        // Can't fire this event twice, CI buffers for each caller
        if (!this.commonOperationsVars.IsInitialized())
        {
          return;
        }

        if (this._bIntializeFired)
        {
          return;
        }

        this._bIntializeFired = true;

        // With an unresolved error, the failure notification is raised with the error from the
        // completion arguments, and not the success notification.
        if (commonOperationsVars._bUnresolvedError)
        {
          // black list failed...
          QuaveBex.GalretiaErrorException exc = e.Error as QuaveBex.GalretiaErrorException;
          events.FireNotifyFailedToInitialize(exc.Message, exc.GalretiaErrorCode);
          return;
        }

        events.FireNotifyBusinessLogicInitialized();
      }
    } // CheckIfInitialized

    /// <summary>
    /// Gets and sets the input output policy.
    /// </summary>
    /// <value>The input output size policy.</value>
    internal InputOutputSizePolicy InputOutputSizePolicy
    {
      get
      {
        return this._inputOutputSizePolicy;
      }

      set
      {
        this._inputOutputSizePolicy = value;
      }
    }

    /// <summary>
    /// Sets the background color.
    /// </summary>
    /// <param name="taskengine">The task engine.</param>
    /// <param name="color">The new color.</param>
    internal virtual void SetBackgroundColor(TaskEngine taskengine, int color)
    {
      taskengine.SetProperty("TE_FillColor", color);
    }

    /// <summary>
    /// Updates the color management settings in surface analysis.
    /// </summary>
    /// <param name="profileColorManagement">Xml color management profile.</param>
    internal virtual void UpdateColorManagement(ref XmlProfileColorManagement profileColorManagement)
    {
    }

    /// <summary>
    /// Check ands sets color management settings for destination.
    /// </summary>
    /// <param name="destination">Destination params.</param>
    /// <param name="adjust">Adjust params.</param>
    /// <param name="colorManagement">Color management operation object.</param>
    /// <param name="profileColorManagement">Xml profile color management.</param>
    /// <returns>True if we are using color management, false if not.</returns>
    internal static bool UseColorManagement(ParamsDestination destination, ParamsAdjustBase adjust, GalretiaColorManagement colorManagement, ref XmlProfileColorManagement profileColorManagement)
    {
      // Color management applies only to printer output.
      if (destination.Destination.Value != DESTINATIONS.PRINTER)
      {
        return false;
      }

      switch (destination.PrintColorManagementMode.Value)
      {
        // A profile that fails to load is logged and turns color management off for this job.
        case COLORMANAGEMENTMODE.CLC:
          {
            profileColorManagement = colorManagement.Clc.LoadProfile(destination.PrintCLCProfile.Value);
            Log.WriteLineIf(profileColorManagement == null, Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid clc profile ({0}).", destination.PrintCLCProfile.Value));
            return (profileColorManagement != null);
          }

        case COLORMANAGEMENTMODE.ICC:
          {
            profileColorManagement = colorManagement.IccOutput.LoadProfile(destination.PrintICCProfileDestination.Value);
            Log.WriteLineIf(profileColorManagement == null, Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid icc profile ({0}).", destination.PrintICCProfileDestination.Value));
            return (profileColorManagement != null);
          }

        case COLORMANAGEMENTMODE.OFF:
        default:
          return false;
      }
    } // UseColorManagement

    /// <summary>
    /// Gets the icc render intent string.
    /// </summary>
    /// <param name="intent">The icc render intent.</param>
    /// <returns>String representing the icc render intent.</returns>
    internal static string GetIccRenderIntentString(ICCRENDERINTENT intent)
    {
      switch (intent)
      {
        case ICCRENDERINTENT.ABSOLUTE_COLORIMETRIC:
          return "ICCRenderIntentAbsoluteColorimetric";

        case ICCRENDERINTENT.SATURATION:
          return "ICCRenderIntentSaturation";

        case ICCRENDERINTENT.RELATIVE_COLORIMETRIC:
          return "ICCRenderIntentRelativeColorimetric";

        case ICCRENDERINTENT.PERCEPTUAL:
          return "ICCRenderIntentPerceptual";

        // An unknown intent is logged and falls back to perceptual.
        default:
          Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid intent {0}", intent));
          return "ICCRenderIntentPerceptual";
      }
    } // GetIccRenderIntentString

    /// <summary>
    /// Offsets and sizes are converted from the current UI units to 1/1200 inch before going to the
    /// engine.
    /// </summary>
    internal static void UpdateDetectorSize(TaskEngine engine, ParamsOriginal paramsOriginal)
    {
      using (LogRegion log = new LogRegion())
      {
        engine.SetProperty("TE_DetectorOffsetX",
          GalretiaUnits.Convert(paramsOriginal.XOffset.Value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200));
        engine.SetProperty("TE_DetectorOffsetY",
          GalretiaUnits.Convert(paramsOriginal.YOffset.Value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200));
        engine.SetProperty("TE_DetectorLength",
          GalretiaUnits.Convert(paramsOriginal.Length.Value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200));
        engine.SetProperty("TE_DetectorWidth",
          GalretiaUnits.Convert(paramsOriginal.Width.Value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200));
      }
    } // UpdateDetectorSize (TaskEngine engine, ParamsOriginal paramsOriginal)

    /// <summary>
    /// Takes the viewer area, zoom, rotation and mirror as they are, with no unit conversion.
    /// </summary>
    internal static void UpdateDetectorSize(GalretiaDetectionSetup setup)
    {
      TaskEngine engine;

      using (LogRegion log = new LogRegion())
      {
        engine = setup.Engine;
        engine.SetProperty("TE_DetectorOffsetX", setup.ViewerArea.Left);
        engine.SetProperty("TE_DetectorOffsetY", setup.ViewerArea.Top);
        engine.SetProperty("TE_DetectorWidth", setup.ViewerArea.Width);
        engine.SetProperty("TE_DetectorLength", setup.ViewerArea.Height);
        engine.SetProperty("TE_DetectorZoom", setup.ViewerZoom);
        engine.SetProperty("TE_DetectorRotate", setup.ViewerRotate);
        engine.SetProperty("TE_DetectorMirror", setup.ViewerMirror);
      }
    }
  } // class GalretiaOperationsBase
} // namespace Galretia.BusinessEngine
