using System;
using System.Diagnostics;
using System.Globalization;

using IxnoRel.StateMachine.XmlProfile;
using IxnoRel.TaskEngine;

using TELSALIA.Logic.TaskWrapper.TaskEngine;

using IxnoRel.Settings.Group;
using GalretiaLog;

namespace IxnoRel.StateMachine.ColorManagement
{
    /// <summary>
    /// Represents the color management to load and save profiles of following type:
    /// Clc
    /// Icc output
    /// </summary>
    public class GalretiaColorManagement
    {
        #region DATA

        internal const string _sExtension = ".xml";

        /// <summary>
        /// Provide a mechanism to access all clc profile, in order to lauch clc tasks and so on...
        /// </summary>
        public GalretiaColorManagementClc Clc;

        /// <summary>
        /// Provide a mechanism to access all icc output profile, in order to launch icc Output tasks and so on...
        /// </summary>
        public GalretiaColorManagementOutputIcc IccOutput;

        private readonly AdjustBaseSettings paramsAdjustments;
        internal DestinationSettings paramsDestination;

        private readonly PrinterSettings printerSettings;
        #endregion

        #region Constructor - Destructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal GalretiaColorManagement()
        {
        }

        /// <summary>
        /// Main constructor.
        /// </summary>
        /// <param name="paramsDestination">Paramaters of the different destinations.</param>
        /// <param name="paramsAdjustments">Parameters of the different scan adjustments.</param>
        /// <param name="printerSettings">Parameters of the different printers.</param>
        internal GalretiaColorManagement(DestinationSettings paramsDestination, AdjustBaseSettings paramsAdjustments, PrinterSettings printerSettings)
        {
            // Null arguments only break into an attached debugger. Without a debugger, execution
            // goes on with whatever was passed.
            if (paramsDestination == null || paramsAdjustments == null || printerSettings == null)
            {
                Debugger.Break();
            }

            var generalOperations = BusinessEngine.Instance.GeneralOperations;
            this.paramsAdjustments = paramsAdjustments;
            this.paramsDestination = paramsDestination;
            this.printerSettings = printerSettings;

            // Creates the different color management objects
            Clc = new GalretiaColorManagementClc(generalOperations.PrinterPropertyInterface, printerSettings);
            IccOutput = new GalretiaColorManagementOutputIcc(generalOperations.PrinterPropertyInterface, printerSettings);

            // The profile-list events of both subclass instances are forwarded as this object's
            // own events.
            Clc.evNotifyProfileListChanged += Clc_evNotifyClcProfileListChanged;
            IccOutput.evNotifyProfileListChanged += IccOutput_evNotifyOutputIccProfileListChanged;
        }

        #endregion

        #region Notification
        /// <summary>
        /// Notify change on Named Profile list.
        /// </summary>
        /// <param name="sender">the galretiaProfilesDirectories</param>
        /// <param name="a">event argument</param>
        private void Clc_evNotifyClcProfileListChanged(object sender, EventArgs a)
        {
            this.OnClcProfileListChanged();
        }

        /// <summary>
        /// Notify change on Named Profile list.
        /// </summary>
        /// <param name="sender">the galretiaProfilesDirectories</param>
        /// <param name="a">event argument</param>
        private void IccOutput_evNotifyOutputIccProfileListChanged(object sender, EventArgs a)
        {
            this.OnOutputIccProfileListChanged();
        }

        /// <summary>
        /// Trigger an event.
        /// </summary>
        public event EventHandler NotifyOutputIccProfileListChanged;

        /// <summary>
        /// Fire the event.
        /// </summary>
        internal void OnOutputIccProfileListChanged()
        {
            if (this.NotifyOutputIccProfileListChanged != null)
            {
                // The event is raised with null EventArgs, not EventArgs.Empty.
                this.NotifyOutputIccProfileListChanged(this, null);
            }
        }

        /// <summary>
        /// Trigger an event.
        /// </summary>
        public event EventHandler NotifyClcProfileListChanged;

        /// <summary>
        /// Fire the event.
        /// </summary>
        internal void OnClcProfileListChanged()
        {
            this.NotifyClcProfileListChanged?.Invoke(this, null);
        }
        #endregion

        #region operational methods

        /// <summary>
        /// Determine the type of profile within the current printing pipeline and load it.
        /// </summary>
        /// <param name="profileColorManagement">The profile read from the configuration.</param>
        /// <returns>True, on success. False on failure (no valid profile is found).</returns>
        private bool UseColorManagement(ref XmlProfileColorManagement profileColorManagement)
        {
            // Loads the profile named in the destination settings for the active mode. Returns
            // false for None or for an unknown mode, and also when no profile has that name. A
            // missing profile is logged.
            switch (paramsDestination.PrintColorManagementMode.Value)
            {
                case ColorManagementType.CLC:
                    profileColorManagement = this.Clc.LoadProfile(paramsDestination.PrintCLCProfile.Value);
                    Log.WriteLineIf(profileColorManagement == null, Log.Level.ERROR,
                        string.Format(CultureInfo.InvariantCulture, "Invalid clc profile ({0}).", paramsDestination.PrintCLCProfile.Value));
                    return profileColorManagement != null;
                case ColorManagementType.ICC:
                    profileColorManagement = this.IccOutput.LoadProfile(paramsDestination.PrintICCProfileDestination.Value);
                    Log.WriteLineIf(profileColorManagement == null, Log.Level.ERROR,
                        string.Format(CultureInfo.InvariantCulture, "Invalid icc profile ({0}).", paramsDestination.PrintICCProfileDestination.Value));
                    return profileColorManagement != null;
                case ColorManagementType.OFF:
                default:
                    return false;
            }
        }

        /// <summary>
        /// This method is used to manage color management.
        /// </summary>
        /// <param name="profileColorManagement">Profile to use (only if color management is used).</param>
        /// <param name="options">Transfer options</param>
        internal void UpdateColorManagement(ref XmlProfileColorManagement profileColorManagement,ref TransferOptions options)
        {
            // The printer colour space is reset to Normal on every call, even for destinations
            // that are not printers. A setting left over from an earlier job therefore never
            // carries into this one.
            var generalOperations = BusinessEngine.Instance.GeneralOperations;

            // Default value = normal.
            generalOperations.PrinterPropertyInterface.PrinterColorSpace = IxnoRel.TaskEngine.PrinterColorSpaceType.SRGB;

            // Need to setup the mode according to the current destination and the current color management mode.
            if (!paramsDestination.Destination.IsPrinter())
            {
                return;
            }

            // Determine the type of profile within the current printing pipeline and load it.
            if (!UseColorManagement(ref profileColorManagement))
            {
                // If state machine decides to not use color management we use other default parameters.
                if (generalOperations.PrinterPropertyInterface.IsMediaNameSupported)
                {
                    // Fallback path: the media name comes from the printer settings. The ICC
                    // transform goes from the default source profile to sRGB, with relative
                    // intent.
                    generalOperations.PrinterPropertyInterface.MediaNameVal = printerSettings.MediaName.Value;
                }

                options.filterOptions.iccOptions.sourcePath = this.paramsDestination.PrintIccFileSource.Default;

                options.filterOptions.iccOptions.targetPath = IxnoRel.Features.ColorManagement.GalretiaColorManagementInputIcc.IccSRGB;

                options.filterOptions.iccOptions.intent = TELSALIA.Logic.TaskWrapper.Filter.IccRenderingIntentType.RELATIVE_COLORIMETRIC;
                return;
            }
            else
            {
                // If state machine decides to use color management we use other parameters.
                if (generalOperations.PrinterPropertyInterface.IsMediaNameSupported)
                {
                    generalOperations.PrinterPropertyInterface.MediaNameVal = profileColorManagement.PrinterMediaId;
                }

                // Black-and-white and grayscale scans get no ICC or CLC filter. They also return
                // before the colour space and ink level are set, which leaves the colour space at
                // Normal.
                var scanMode = this.paramsAdjustments.ScanMode.Value;
                switch (scanMode)
                {
                    case ScanModeType.BWTHRESHOLD:
                    case ScanModeType.GRAYTONE:
                        return;
                    default:
                        switch (paramsDestination.PrintColorManagementMode.Value)
                        {
                            case ColorManagementType.ICC:
                                {
                                    options.filterOptions.iccOptions.sourcePath = paramsDestination.PrintIccFileSource.Value;
                                    options.filterOptions.iccOptions.targetPath = profileColorManagement.FilePath;
                                    options.filterOptions.iccOptions.intent = paramsDestination.PrintICCRenderIntent.Value.ToTaskType();
                                    break;
                                }

                            case ColorManagementType.CLC:
                                options.filterOptions.clcOptions.path = profileColorManagement.FilePath;
                                break;
                            default:
                                Log.WriteLine(Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Invalid color management mode {0}", paramsDestination.PrintColorManagementMode.Value));
                                break;
                        }

                        break;
                }

                // Subcase for printer color space, must be notify AFTER CLC/ICC Out configuration.
                generalOperations.PrinterPropertyInterface.PrinterColorSpace = profileColorManagement.PrinterColorSpace;

                // Set ink level.
                if (generalOperations.PrinterPropertyInterface.IsSupported("IMG_IO_P_INKLEVEL"))
                {
                    generalOperations.PrinterPropertyInterface.SetValue("IMG_IO_P_INKLEVEL", profileColorManagement.InkLevel * 255 / 100);
                }
            }
        }
        #endregion
    }
}
