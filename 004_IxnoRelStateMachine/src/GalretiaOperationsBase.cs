/*
 * Base for the engine operation classes, sharing a one-time initialization report and helpers that
 * push settings into task engine properties. On each task completion, CheckIfInitialized waits
 * under the shared business engine lock until every required engine is initialized. It then raises
 * either an initialized or a failed-to-initialize event once per instance. Static helpers pick a
 * color management profile for print-type destinations and map render intents to property strings.
 * They also write detector geometry either from original-size settings or from a viewer setup.
 */
using System.Globalization;
using System.Threading;
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.ColorManagement;
using IxnoRel.StateMachine.XmlProfile;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.PropertyInterface;
using GalretiaLog;

namespace IxnoRel.StateMachine
{
    public abstract class GalretiaOperationsBase
    {
        /// <summary>
        /// Result code that marks an unresolved error as an activation issue rather than a fatal
        /// one in CheckIfInitialized.
        /// </summary>
        private const uint UserNeedsActivationCode = 0x8064C60Cu;

        /// <summary>
        /// Set once all engines are initialized, so later completions skip the report; nothing
        /// clears it, so success or failure is reported only once.
        /// </summary>
        private bool initializeFired;
        internal GalretiaOperationsBase() { }

        // Public properties.
        public DetectionResults DetectionResults { get; protected set; }

        public abstract SettingsDestination DestinationSettings { get; }

        public abstract GalretiaColorManagement ColorManagement { get; }

        /// <summary>
        /// Forwards a task engine error text and its HRESULT code to the shared event hub as an
        /// error notification.
        /// </summary>
        protected void TEErrorMessageHandler(uint hresultErrcode, string message)
        {
            BusinessEngine.Instance.Events.FireNotifyErrorMessage(message, hresultErrcode);
        }

        public abstract FileWriterPropertyInterface FileWriterInterface { get; }

        #region On Task Complete
        protected void CheckIfInitialized(TaskCompleteEventArgs e)
        {
            // The lock serializes concurrent task completions, so the initialized check and the
            // initializeFired flag are read and set together.
            lock (BusinessEngine.Instance.Lock)
            {
                // Proceed if all initialization event have been fired
                if (!BusinessEngine.Instance.CommonOperationsVars.IsInitialized())
                {
                    return;
                }

                if (initializeFired)
                {
                    return;
                }

                // Marked before the error check, so the failure branch below also counts as the
                // single report.
                initializeFired = true;

                // Check for unresolved errors.
                if (BusinessEngine.Instance.CommonOperationsVars.UnresolvedError)
                {
                    // This step assumes e.Error is a GalretiaErrorException whenever
                    // UnresolvedError is set; any other error type leaves error null.
                    GalretiaErrorException error = e.Error as GalretiaErrorException;
                    GalretiaResult galretiaResult = error.GalretiaResult;

                    // Needs to be activated.
                    if (galretiaResult.Code == UserNeedsActivationCode)
                    {
                        Log.WriteLine(Log.Level.Error, "CheckIfInitialized : The scanner needs to be activated.");
                    }
                    else // Fatal error, notify customers.
                    {
                        // Any other code raises the failure event with the error text and code,
                        // then returns without raising the initialized event.
                        BusinessEngine.Instance.Events.FireNotifyFailedToInitialize(error.Message, error.GalretiaResult.Code);

                        return;
                    }
                }

                BusinessEngine.Instance.Events.FireNotifyBusinessLogicInitialized();
            }
        }
        #endregion

        internal virtual void SetBackgroundColor(
           BasePropertyInterface propertyInterface,
           int color)
        {
            // Derived classes may override this; the base writes the color value unchanged to
            // TE_FillColor.
            propertyInterface.SetValue("TE_FillColor", color);
        }

        internal virtual void UpdateColorManagement(
            ref XmlProfileColorManagement profileColorManagement)
        {
        }

        /// <summary>
        /// Returns true only when the destination is Office or SaveToFilePrint, the print mode is
        /// Clc or IccOutput, and the named profile loads. In those two modes the load result,
        /// possibly null, is written to the ref argument. For any other destination or mode the ref
        /// argument is left as passed and false is returned.
        /// </summary>
        internal static bool UseColorManagement(
            SettingsDestination destination,
            SettingsAdjustBase adjust,
            GalretiaColorManagement colorManagement, 
            ref XmlProfileColorManagement profileColorManagement)
        {
            switch (destination.Destination.Value)
            {
                case DestinationType.Office:
                case DestinationType.SaveToFilePrint:
                    {
                        switch (destination.PrintColorManagementMode.Value)
                        {
                            case ColorManagementType.Clc:
                                {
                                    profileColorManagement =
                                        colorManagement.Clc.LoadProfile(destination.PrintCLCProfile.Value);

                                    // A profile that fails to load is logged with its name and the
                                    // method returns false.
                                    Log.WriteLineIf(profileColorManagement == null,
                                        Log.Level.Error,
                                        string.Format(CultureInfo.InvariantCulture,
                                            "Invalid clc profile ({0}).",
                                            destination.PrintCLCProfile.Value));

                                    return profileColorManagement != null;
                                }
                                
                            case ColorManagementType.IccOutput:
                                {
                                    profileColorManagement =
                                        colorManagement.IccOutput.LoadProfile(destination.PrintICCProfileDestination.Value);

                                    Log.WriteLineIf(profileColorManagement == null,
                                        Log.Level.Error,
                                        string.Format(CultureInfo.InvariantCulture,
                                            "Invalid icc profile ({0}).",
                                            destination.PrintICCProfileDestination.Value));

                                    return profileColorManagement != null;
                                }                   
                             
                            default:
                                
                                return false;
                        }
                    } 
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps a render intent to the property string the task engine expects; an unknown value is
        /// logged and falls back to the perceptual string, so callers always get a usable value.
        /// </summary>
        internal static string GetIccRenderIntentString(IccRenderIntentType intent)
        {
            switch (intent)
            {
                case IccRenderIntentType.AbsoluteColorimetric:
                    return "ICCRenderIntentAbsoluteColorimetric";
                case IccRenderIntentType.Saturation:
                    return "ICCRenderIntentSaturation";
                case IccRenderIntentType.RelativeColorimetric:
                    return "ICCRenderIntentRelativeColorimetric";
                case IccRenderIntentType.Perceptual:
                    return "ICCRenderIntentPerceptual";
                default:
                    Log.WriteLine(Log.Level.Error,
                                string.Format(CultureInfo.InvariantCulture,
                                "Invalid intent {0}", intent));

                    return "ICCRenderIntentPerceptual";
            }
        }

        /// <summary>
        /// Converts the original's offsets and size from the current scan unit to pixels before
        /// writing them, with Length and Width going to the matching detector properties.
        /// </summary>
        internal static void UpdateDetectorSize(
            BasePropertyInterface propertyInterface,
            SettingsOriginal paramsOriginal)
        {
            using (new LogRegion())
            {
                propertyInterface.SetValue("TE_DetectorOffsetX",
                    GalretiaUnits.Scan.ConvertFromCurrent(paramsOriginal.XOffset.Value, unitType.Pixel));

                propertyInterface.SetValue("TE_DetectorOffsetY",
                    GalretiaUnits.Scan.ConvertFromCurrent(paramsOriginal.YOffset.Value, unitType.Pixel));

                propertyInterface.SetValue("TE_DetectorLength",
                    GalretiaUnits.Scan.ConvertFromCurrent(paramsOriginal.Length.Value, unitType.Pixel));

                propertyInterface.SetValue("TE_DetectorWidth",
                    GalretiaUnits.Scan.ConvertFromCurrent(paramsOriginal.Width.Value, unitType.Pixel));
            }
        }
  
        /// <summary>
        /// Writes the viewer rectangle as-is, with no unit conversion: Left and Top become the
        /// offsets, Width the width and Height the detector length; zoom, rotation and mirror are
        /// passed through as well.
        /// </summary>
        internal static void UpdateDetectorSize(GalretiaDetectionSetup setup)
        {
            using (new LogRegion())
            {
                BasePropertyInterface properties = setup.Engine.Properties;

                properties.SetValue("TE_DetectorOffsetX", setup.ViewerArea.Left);
                properties.SetValue("TE_DetectorOffsetY", setup.ViewerArea.Top);

                properties.SetValue("TE_DetectorWidth", setup.ViewerArea.Width);
                properties.SetValue("TE_DetectorLength", setup.ViewerArea.Height);

                properties.SetValue("TE_DetectorZoom", setup.ViewerZoom);
                properties.SetValue("TE_DetectorRotate", setup.ViewerRotate);
                properties.SetValue("TE_DetectorMirror", setup.ViewerMirror);
            }
        }

    }
}
