/*
 * Keeps the black-and-white threshold controls of a setup panel in two-way sync with an
 * AdjustBaseSettings object. The constructor builds one bounded or notifying wrapper per setting
 * and hooks each to OnPropertyChangedForwarder through the private setters. EngineInitialized then
 * attaches the settings object and subscribes to its ParamChanged event. Engine-side changes flow
 * in through AdjustParams_ParamChanged, which copies ranges and values into the wrappers.
 * User-side changes flow out through the forwarder, which writes the matching setting and
 * re-raises PropertyChanged for the view. EngineInitialized has to run before any wrapper changes,
 * because the forwarder and ResetBWAThresholdLevels both write through AdjustParams.
 */
using System.ComponentModel;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.Annotations;

namespace Galretia.SetupPanel.SubPanels
{
    /// <summary>
    /// Each setting is exposed as a wrapper object rather than a plain value, so changes are
    /// detected through the wrapper's own PropertyChanged event, not through setters on this class.
    /// </summary>
    public class BwaLevelsViewModel : INotifyPropertyChanged
    {
        #region Constructor and injection site

        /// <summary>
        /// Assigning through the private setters rather than the fields is what subscribes
        /// OnPropertyChangedForwarder to each wrapper, because each setter finds a null field and
        /// hooks up the new instance.
        /// </summary>
        public BwaLevelsViewModel()
        {
            // The 0 to 100 bounds are only starting limits, which SetRange later replaces with the
            // settings object's own range. The name strings are the ones the forwarder's switch
            // matches, so a rename here needs the same rename there.
            BWAdaptiveLevel = new LimitedInt("BWAdaptiveLevel", 0, 100);
            BWAdaptiveLevel2012 = new LimitedInt("BWAdaptiveLevel2012", 0, 100);
            BWDespeckle = new LimitedInt("BWDespeckle", 0, 100);
            BWHolefilling = new LimitedInt("BWHolefilling", 0, 100);
            // Gamma is the only bounded setting held as a LimitedDouble; the rest are LimitedInt.
            Gamma = new LimitedDouble("Gamma", 0, 100);
            // Wrapper names need not equal property names: BwaWhitePoint is created as
            // "WhitePoint", and "WhitePoint" is also the forwarder's case for it.
            BwaWhitePoint = new LimitedInt("WhitePoint", 0, 100);
            BwaBlackPoint = new LimitedInt("BlackPoint", 0, 100);
            // The method and the three flags are plain notifying values with no bounds, so
            // ParamChanged copies their Value instead of calling SetRange.
            BWAMethod = new NotifyingProperty<BwaMethodType>("BWAMethod");
            BwaWhitePointAuto = new NotifyingProperty<bool>("WhitePointAuto");
            BwaBlackPointAuto = new NotifyingProperty<bool>("BlackPointAuto");
            BWInvert = new NotifyingProperty<bool>("BWInvert");
        }

        /// <summary>
        /// Until this runs, AdjustParams is unset and the wrappers keep the constructor's 0 to 100
        /// ranges. Subscribing to ParamChanged here is what lets later engine-side changes reach
        /// the wrappers.
        /// </summary>
        public void EngineInitialized(AdjustBaseSettings adjustBase, GalretiaScanOperations scannerOp)
        {
            AdjustParams = adjustBase;
            ScannerOperations = scannerOp;

            AdjustParams.ParamChanged += AdjustParams_ParamChanged;
        }

        private AdjustBaseSettings AdjustParams { get; set; }
        private GalretiaScanOperations ScannerOperations { get; set; }

        /// <summary>
        /// Each case pairs a SCAN_ and a FILE_ id and handles both identically, so the panel
        /// follows whichever of the two changed; ids not listed are ignored.
        /// </summary>
        private void AdjustParams_ParamChanged(object sender, EventArgsSetting e)
        {
            switch (e.ID)
            {
                // A method change refreshes the whole panel: it re-reads the range of every
                // bounded wrapper and copies every flag, not only the method value.
                case PARAMETER_ID.SCAN_BWAMETHOD:
                case PARAMETER_ID.FILE_BWAMETHOD:
                    BWAMethod.Value = AdjustParams.BWAMethod.Value;
                    BWAdaptiveLevel.SetRange(AdjustParams.BwAdaptiveLevel);
                    BWAdaptiveLevel2012.SetRange(AdjustParams.BwAdaptiveLevel2012);
                    BWDespeckle.SetRange(AdjustParams.Despeckle);
                    BWHolefilling.SetRange(AdjustParams.Holefilling);
                    Gamma.SetRange(AdjustParams.Gamma);
                    BwaWhitePoint.SetRange(AdjustParams.WhitePoint);
                    BwaWhitePointAuto.Value = AdjustParams.AutoWhitePoint.Value;
                    BwaBlackPoint.SetRange(AdjustParams.BlackPoint);
                    BwaBlackPointAuto.Value = AdjustParams.AutoBlackPoint.Value;
                    BWInvert.Value = AdjustParams.Invert.Value;
                    break;

                // A mode change only re-reads the method value; the ranges are left as they were.
                case PARAMETER_ID.SCAN_MODE:
                case PARAMETER_ID.FILE_MODE:
                    BWAMethod.Value = AdjustParams.BWAMethod.Value;
                    break;

                case PARAMETER_ID.SCAN_LEVEL:
                case PARAMETER_ID.FILE_LEVEL:
                    BWAdaptiveLevel.SetRange(AdjustParams.BwAdaptiveLevel);
                    break;

                case PARAMETER_ID.SCAN_LEVEL2012:
                case PARAMETER_ID.FILE_LEVEL2012:
                    BWAdaptiveLevel2012.SetRange(AdjustParams.BwAdaptiveLevel2012);
                    break;

                case PARAMETER_ID.SCAN_DESPECLE:
                case PARAMETER_ID.FILE_DESPECLE:
                    BWDespeckle.SetRange(AdjustParams.Despeckle);
                    break;

                case PARAMETER_ID.SCAN_HOLEFILLING:
                case PARAMETER_ID.FILE_HOLEFILLING:
                    BWHolefilling.SetRange(AdjustParams.Holefilling);
                    break;

                case PARAMETER_ID.SCAN_GAMMA:
                case PARAMETER_ID.FILE_GAMMA:
                    Gamma.SetRange(AdjustParams.Gamma);
                    break;

                case PARAMETER_ID.SCAN_WHITEPOINT:
                case PARAMETER_ID.FILE_WHITEPOINT:
                    BwaWhitePoint.SetRange(AdjustParams.WhitePoint);
                    break;

                case PARAMETER_ID.SCAN_AUTO_WHITEPOINT:
                case PARAMETER_ID.FILE_AUTO_WHITEPOINT:
                    BwaWhitePointAuto.Value = AdjustParams.AutoWhitePoint.Value;
                    break;

                case PARAMETER_ID.SCAN_BLACKPOINT:
                case PARAMETER_ID.FILE_BLACKPOINT:
                    BwaBlackPoint.SetRange(AdjustParams.BlackPoint);
                    break;

                case PARAMETER_ID.SCAN_AUTO_BLACKPOINT:
                case PARAMETER_ID.FILE_AUTO_BLACKPOINT:
                    BwaBlackPointAuto.Value = AdjustParams.AutoBlackPoint.Value;
                    break;
                case PARAMETER_ID.SCAN_INVERT:
                case PARAMETER_ID.FILE_INVERT:
                    BWInvert.Value = AdjustParams.Invert.Value;
                    break;
            }
        }

        /// <summary>
        /// Raised from OnPropertyChanged, which the forwarder calls after every wrapper change it
        /// receives.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Constructor and injection site

        #region Exposed CONTENT

        private LimitedInt bwAdaptiveLevel;

        /// <summary>
        /// Setter pattern shared by every wrapper property below: assigning the same wrapper again
        /// does nothing, the old wrapper is unhooked so it stops forwarding, and a non-null new
        /// wrapper is hooked. In this class only the constructor assigns these, once each.
        /// </summary>
        public LimitedInt BWAdaptiveLevel
        {
            get { return bwAdaptiveLevel; }
            private set
            {
                if (bwAdaptiveLevel == value) return;
                if (bwAdaptiveLevel != null)
                    bwAdaptiveLevel.PropertyChanged -= OnPropertyChangedForwarder;
                bwAdaptiveLevel = value;
                if (bwAdaptiveLevel != null)
                    bwAdaptiveLevel.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private LimitedInt bwAdaptiveLevel2012;

        public LimitedInt BWAdaptiveLevel2012
        {
            get { return bwAdaptiveLevel2012; }
            private set
            {
                if (bwAdaptiveLevel2012 == value) return;
                if (bwAdaptiveLevel2012 != null)
                    bwAdaptiveLevel2012.PropertyChanged -= OnPropertyChangedForwarder;
                bwAdaptiveLevel2012 = value;
                if (bwAdaptiveLevel2012 != null)
                    bwAdaptiveLevel2012.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private LimitedInt bwDespeckle;

        public LimitedInt BWDespeckle
        {
            get { return bwDespeckle; }
            private set
            {
                if (bwDespeckle == value) return;
                if (bwDespeckle != null)
                    bwDespeckle.PropertyChanged -= OnPropertyChangedForwarder;
                bwDespeckle = value;
                if (bwDespeckle != null)
                    bwDespeckle.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private LimitedInt bwHolefilling;

        public LimitedInt BWHolefilling
        {
            get { return bwHolefilling; }
            private set
            {
                if (bwHolefilling == value) return;
                if (bwHolefilling != null)
                    bwHolefilling.PropertyChanged -= OnPropertyChangedForwarder;
                bwHolefilling = value;
                if (bwHolefilling != null)
                    bwHolefilling.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private LimitedDouble gamma;

        public LimitedDouble Gamma
        {
            get { return gamma; }
            private set
            {
                if (gamma == value) return;
                if (gamma != null)
                    gamma.PropertyChanged -= OnPropertyChangedForwarder;
                gamma = value;
                if (gamma != null)
                    gamma.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private LimitedInt bwaWhitePoint;

        public LimitedInt BwaWhitePoint
        {
            get { return bwaWhitePoint; }
            private set
            {
                if (bwaWhitePoint == value) return;
                if (bwaWhitePoint != null)
                    bwaWhitePoint.PropertyChanged -= OnPropertyChangedForwarder;
                bwaWhitePoint = value;
                if (bwaWhitePoint != null)
                    bwaWhitePoint.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private NotifyingProperty<bool> bwaWhitePointAuto;

        public NotifyingProperty<bool> BwaWhitePointAuto
        {
            get { return bwaWhitePointAuto; }
            private set
            {
                if (bwaWhitePointAuto == value) return;
                if (bwaWhitePointAuto != null)
                    bwaWhitePointAuto.PropertyChanged -= OnPropertyChangedForwarder;
                bwaWhitePointAuto = value;
                if (bwaWhitePointAuto != null)
                    bwaWhitePointAuto.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private LimitedInt bwaBlackPoint;

        public LimitedInt BwaBlackPoint
        {
            get { return bwaBlackPoint; }
            private set
            {
                if (bwaBlackPoint == value) return;
                if (bwaBlackPoint != null)
                    bwaBlackPoint.PropertyChanged -= OnPropertyChangedForwarder;
                bwaBlackPoint = value;
                if (bwaBlackPoint != null)
                    bwaBlackPoint.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private NotifyingProperty<bool> bwaBlackPointAuto;

        public NotifyingProperty<bool> BwaBlackPointAuto
        {
            get { return bwaBlackPointAuto; }
            private set
            {
                if (bwaBlackPointAuto == value) return;
                if (bwaBlackPointAuto != null)
                    bwaBlackPointAuto.PropertyChanged -= OnPropertyChangedForwarder;
                bwaBlackPointAuto = value;
                if (bwaBlackPointAuto != null)
                    bwaBlackPointAuto.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private NotifyingProperty<bool> bwInvert;

        public NotifyingProperty<bool> BWInvert
        {
            get { return bwInvert; }
            private set
            {
                if (bwInvert == value) return;
                if (bwInvert != null)
                    bwInvert.PropertyChanged -= OnPropertyChangedForwarder;
                bwInvert = value;
                if (bwInvert != null)
                    bwInvert.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        private NotifyingProperty<BwaMethodType> bwaMethod;

        public NotifyingProperty<BwaMethodType> BWAMethod
        {
            get { return bwaMethod; }
            private set
            {
                if (bwaMethod == value) return;
                if (bwaMethod != null)
                    bwaMethod.PropertyChanged -= OnPropertyChangedForwarder;
                bwaMethod = value;
                if (bwaMethod != null)
                    bwaMethod.PropertyChanged += OnPropertyChangedForwarder;
            }
        }

        /// <summary>
        /// Runs for every change raised by any of the wrappers. The name the wrapper raised selects
        /// which AdjustParams setting receives the new value; for example, a change raised as
        /// "Gamma" copies Gamma.Value into AdjustParams.Gamma.Value. Names with no case still reach
        /// OnPropertyChanged, so the view hears about them without any write to the settings.
        /// </summary>
        private void OnPropertyChangedForwarder(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "BWAMethod":
                    AdjustParams.BWAMethod.Value = BWAMethod.Value;
                    break;

                case "BWAdaptiveLevel":
                    AdjustParams.BwAdaptiveLevel.Value = BWAdaptiveLevel.Value;
                    break;

                case "BWAdaptiveLevel2012":
                    AdjustParams.BwAdaptiveLevel2012.Value = BWAdaptiveLevel2012.Value;
                    break;

                case "BWDespeckle":
                    AdjustParams.Despeckle.Value = BWDespeckle.Value;
                    break;

                case "BWHolefilling":
                    AdjustParams.Holefilling.Value = BWHolefilling.Value;
                    break;

                case "Gamma":
                    AdjustParams.Gamma.Value = Gamma.Value;
                    break;

                case "WhitePoint":
                    AdjustParams.WhitePoint.Value = BwaWhitePoint.Value;
                    break;

                // The two auto flags are written through AutoWhitePointSet and AutoBlackPointSet
                // rather than by direct Value assignment like the other settings.
                case "WhitePointAuto":
                    AdjustParams.AutoWhitePointSet(BwaWhitePointAuto.Value);
                    break;

                case "BlackPoint":
                    AdjustParams.BlackPoint.Value = BwaBlackPoint.Value;
                    break;

                case "BlackPointAuto":
                    AdjustParams.AutoBlackPointSet(BwaBlackPointAuto.Value);
                    break;

                case "BWInvert":
                    AdjustParams.Invert.Value = BWInvert.Value;
                    break;
            }

            // The event carries the name the wrapper raised, such as "WhitePoint" for
            // BwaWhitePoint, not this class's property name.
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Restores every control to the settings object's defaults, then records the resulting
        /// values in each setting's history and submits the pending history actions.
        /// </summary>
        public void ResetBWAThresholdLevels()
        {
            // Each assignment goes through a wrapper, so any change it raises reaches the
            // forwarder and is written to AdjustParams like a user edit. The values added to
            // history below are read back from the wrappers after these writes.
            BWAMethod.Value = AdjustParams.BWAMethod.Default;
            BWAdaptiveLevel.Value = AdjustParams.BwAdaptiveLevel.Default;
            BWAdaptiveLevel2012.Value = AdjustParams.BwAdaptiveLevel2012.Default;
            BWDespeckle.Value = AdjustParams.Despeckle.Default;
            BWHolefilling.Value = AdjustParams.Holefilling.Default;
            Gamma.Value = AdjustParams.Gamma.Default;
            BwaWhitePoint.Value = AdjustParams.WhitePoint.Default;
            BwaWhitePointAuto.Value = AdjustParams.AutoWhitePoint.Default;
            BwaBlackPoint.Value = AdjustParams.BlackPoint.Default;
            BwaBlackPointAuto.Value = AdjustParams.AutoBlackPoint.Default;
            BWInvert.Value = AdjustParams.Invert.Default;


            // Only nine settings get history entries here: the two auto flags are reset above but
            // have no AddValueToHistory call.
            AdjustParams.BWAMethod.AddValueToHistory(BWAMethod.Value);
            AdjustParams.BwAdaptiveLevel.AddValueToHistory(BWAdaptiveLevel.Value);
            AdjustParams.BwAdaptiveLevel2012.AddValueToHistory(BWAdaptiveLevel2012.Value);
            AdjustParams.Despeckle.AddValueToHistory(BWDespeckle.Value);
            AdjustParams.Holefilling.AddValueToHistory(BWHolefilling.Value);
            AdjustParams.Gamma.AddValueToHistory(Gamma.Value);
            AdjustParams.WhitePoint.AddValueToHistory(BwaWhitePoint.Value);
            AdjustParams.BlackPoint.AddValueToHistory(BwaBlackPoint.Value);
            AdjustParams.Invert.AddValueToHistory(BWInvert.Value);

            // Submission is called whether or not history is enabled, with the current
            // HistoryEnabled flag passed as its argument.
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        /// <summary>
        /// Every call in this class passes an explicit name, so the CallerMemberName default is not
        /// used here. When nothing is subscribed, the null-conditional invoke does nothing.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Exposed CONTENT
    }
}
