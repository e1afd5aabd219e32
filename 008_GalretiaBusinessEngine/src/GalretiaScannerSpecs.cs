namespace Galretia.BusinessEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;

    using Galretia.BusinessEngine.Properties;
    using Galretia.BusinessEngine.TaskEngineWrapper;
    using QuaveBex;
    using GalretiaLog;

    /// <summary>
    /// Exposes properties specific to scanners.
    /// </summary>
    public class GalretiaScannerSpecs : GalretiaImageAdjustSpecsBase
    {
        #region TaskEngine Properties

        private int _ScannerType;
        private int _Generation; // Scanner generation
        private int _firmwareRevision;
        private int _NumberOfCameras;
        private int _MinResX;
        private int _MaxResX;
        private bool _LoadNumberSupported;
        private int _numberOfLoads;

        /// <summary>
        /// Indicates whether the scanner supports fast batch mode scanning.  This
        /// can be used to check whether GalretiaScanner.UseFastBatchMode can be true.
        /// </summary>
        private bool _bFastBatchModeSupported;

        /// <summary>
        /// Indicates whether the scanner supports automatic lens shading correction (ALE).
        /// </summary>
        private bool _bALESupported;

        /// <summary>
        /// Indicates the default state of the scanner's lens shading correction (ALE)
        /// feature.
        /// </summary>
        private bool _bALEDef;

        /// <summary>
        /// Indicates whether the scanner's lens shading correction (ALE) needs to be
        /// set when preparing the next scan.
        /// </summary>
        private bool _bALEChanged;

        /// <summary>
        /// Indicates the scanner's lens shading correction (ALE) setting.
        /// </summary>
        private bool bALE;

        /// <summary>
        /// Indicates whether the scanner supports automatic lens shading correction (EHA).
        /// </summary>
        private bool _bEHASupported;

        /// <summary>
        /// Indicates the default state of the scanner's lens shading correction (EHA)
        /// feature.
        /// </summary>
        private bool _bEHADef = true;

        /// <summary>
        /// Indicates whether the scanner's lens shading correction (EHA) needs to be
        /// set when preparing the next scan.
        /// </summary>
        private bool _bEHAChanged;

        /// <summary>
        /// Indicates the scanner's lens shading correction (EHA) setting.
        /// </summary>
        private bool bEHA;

        /// <summary>
        /// Indicates whether the scanner supports high quality modes.
        /// </summary>
        private bool _bHQSupported;

        /// <summary>
        /// Indicates the default state of the scanner's HQ feature.
        /// </summary>
        private bool _bHQDef;

        /// <summary>
        /// Indicates whether the scanner's HQ state needs to be set when preparing
        /// the next scan.
        /// </summary>
        private bool _bHQChanged;

        /// <summary>
        /// Indicates the scanner's HQ setting.
        /// </summary>
        private bool bHQ;

        private int _SupportNoFlashPaperAdjust;
        private int _iColorSpace = 1;
        private int _iColorSupport = 0;

        private bool _hardiskScanner;
        private double _gammaSlopeLimit;
        private double _MaxWidth; // stored in inches / 1200
        private int _PhysResX;
        private int _PhysResY;

        private List<RESOLUTIONMETHOD> _ValidResolutionMethods = new List<RESOLUTIONMETHOD>();

        /// <summary>
        /// Indicates whether the scanner supports pure mid-bin ("Stitch Thin") combining.
        /// </summary>
        private bool _stitchThinSupported;

        /// <summary>
        /// Indicates the default state of the pure mid-bin ("Stitch Thin") setting.
        /// </summary>
        private bool _stitchThinDef;

        /// <summary>
        /// Indicates whether the scanner's pure mid-bin ("Stitch Thin") state needs to be
        /// set when preparing the next scan.
        /// </summary>
        private bool _stitchThinChanged;

        /// <summary>
        /// Indicates the scanner's pure mid-bin ("Stitch Thin") setting.
        /// </summary>
        private bool _stitchThin;

        /// <summary>
        /// Indicates whether the scanner supports pure edge ("Stitch Thick") combining.
        /// </summary>
        private bool _stitchThickSupported;

        /// <summary>
        /// Indicates the default state of the pure edge ("Stitch Thick") setting.
        /// </summary>
        private bool _stitchThickDef = true;

        /// <summary>
        /// Indicates whether the scanner's pure edge ("Stitch Thick") state needs to be
        /// set when preparing the next scan.
        /// </summary>
        private bool _stitchThickChanged;

        /// <summary>
        /// Indicates the scanner's pure edge ("Stitch Thick") setting.
        /// </summary>
        private bool _stitchThick = true;

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the A/B overlap.
        /// </summary>
        private bool _stitchABSupported;

        /// <summary>
        /// The minimum value supported for custom alignment between cameras A and B.
        /// </summary>
        private int _minStitchAB;

        /// <summary>
        /// The maximum value supported for custom alignment between cameras A and B.
        /// </summary>
        private int _maxStitchAB;

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras A and B.
        /// </summary>
        private int _incStitchAB;

        /// <summary>
        /// The default value for custom alignment between cameras A and B.
        /// </summary>
        private int _stitchABDef;

        /// <summary>
        /// Indicates whether the scanner's custom alignment for cameras A and B
        /// needs to be set when preparing the next scan.
        /// </summary>
        private bool _stitchABChanged;

        /// <summary>
        /// The scanner's custom alignment for cameras A and B.
        /// </summary>
        private int _stitchAB;

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the B/C overlap.
        /// </summary>
        private bool _stitchBCSupported;

        /// <summary>
        /// The minimum value supported for custom alignment between cameras B and C.
        /// </summary>
        private int _minStitchBC;

        /// <summary>
        /// The maximum value supported for custom alignment between cameras B and C.
        /// </summary>
        private int _maxStitchBC;

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras B and C.
        /// </summary>
        private int _incStitchBC;

        /// <summary>
        /// The default value for custom alignment between cameras B and C.
        /// </summary>
        private int _stitchBCDef;

        /// <summary>
        /// Indicates whether the scanner's custom alignment for cameras B and C
        /// needs to be set when preparing the next scan.
        /// </summary>
        private bool _stitchBCChanged;

        /// <summary>
        /// The scanner's custom alignment for cameras B and C.
        /// </summary>
        private int _stitchBC;

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the C/D overlap.
        /// </summary>
        private bool _stitchCDSupported;

        /// <summary>
        /// The minimum value supported for custom alignment between cameras C and D.
        /// </summary>
        private int _minStitchCD;

        /// <summary>
        /// The maximum value supported for custom alignment between cameras C and D.
        /// </summary>
        private int _maxStitchCD;

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras C and D.
        /// </summary>
        private int _incStitchCD;

        /// <summary>
        /// The default value for custom alignment between cameras C and D.
        /// </summary>
        private int _stitchCDDef;

        /// <summary>
        /// Indicates whether the scanner's custom alignment for cameras C and D
        /// needs to be set when preparing the next scan.
        /// </summary>
        private bool _stitchCDChanged;

        /// <summary>
        /// The scanner's custom alignment for cameras C and D.
        /// </summary>
        private int _stitchCD;

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the D/E overlap.
        /// </summary>
        private bool _stitchDESupported;

        /// <summary>
        /// The minimum value supported for custom alignment between cameras D and E.
        /// </summary>
        private int _minStitchDE;

        /// <summary>
        /// The maximum value supported for custom alignment between cameras D and E.
        /// </summary>
        private int _maxStitchDE;

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras D and E.
        /// </summary>
        private int _incStitchDE;

        /// <summary>
        /// The default value for custom alignment between cameras D and E.
        /// </summary>
        private int _stitchDEDef;

        /// <summary>
        /// Indicates whether the scanner's custom alignment for cameras D and E
        /// needs to be set when preparing the next scan.
        /// </summary>
        private bool _stitchDEChanged;

        /// <summary>
        /// The scanner's custom alignment for cameras D and E.
        /// </summary>
        private int _stitchDE;

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the E/F overlap.
        /// </summary>
        private bool _stitchEFSupported;

        /// <summary>
        /// The minimum value supported for custom alignment between cameras E and F.
        /// </summary>
        private int _minStitchEF;

        /// <summary>
        /// The maximum value supported for custom alignment between cameras E and F.
        /// </summary>
        private int _maxStitchEF;

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras E and F.
        /// </summary>
        private int _incStitchEF;

        /// <summary>
        /// The default value for custom alignment between cameras E and F.
        /// </summary>
        private int _stitchEFDef;

        /// <summary>
        /// Indicates whether the scanner's custom alignment for cameras E and F
        /// needs to be set when preparing the next scan.
        /// </summary>
        private bool _stitchEFChanged;

        /// <summary>
        /// The scanner's custom alignment for cameras E and F.
        /// </summary>
        private int _stitchEF;

        private double _minAlignment;
        private double _maxAlignment;
        private double _incAlignment;

        /// <summary>
        /// Indicates whether the scanner supports vertical output adjustment factor.
        /// </summary>
        private bool _bVertAdjFactSupported;

        /// <summary>
        /// INdicates the default vertical adjustment factor.
        /// </summary>
        private double _vertAdjFactDef;

        /// <summary>
        /// Indicates whether the scanner's vertical adjustment factor
        /// needs to be set when preparing the next scan.
        /// </summary>
        private bool _vertAdjFactChanged;

        /// <summary>
        /// Indicates the scanner's vertical adjustment factor.
        /// </summary>
        private double _vertAdjFact;

        private double _minVertAdjFact;
        private double _maxVertAdjFact;
        private double _incVertAdjFact;

        /// <summary>
        /// Indicates whether the scanner supports horizontal output adjustment factor.
        /// </summary>
        private bool _bHorizAdjFactSupported;

        /// <summary>
        /// INdicates the default horizontalal adjustment factor.
        /// </summary>
        private double _HorizAdjFactDef;

        /// <summary>
        /// Indicates whether the scanner's horizontal adjustment factor
        /// needs to be set when preparing the next scan.
        /// </summary>
        private bool _HorizAdjFactChanged;

        /// <summary>
        /// Indicates the scanner's horizontal adjustment factor.
        /// </summary>
        private double _HorizAdjFact;

        private double _minHorizAdjFact;
        private double _maxHorizAdjFact;
        private double _incHorizAdjFact;

        /// <summary>
        /// Indicates whether the scanner supports auto paper roll foward after after paper has been loaded.
        /// </summary>
        private bool _bAutoPaperLoadSupported;

        /// <summary>
        /// Indicates whether the scanner supports auto paper roll foward delay after paper has been loaded.
        /// </summary>
        private bool _bAutoPaperLoadDelaySupported;

        /// <summary>
        /// The default value for the auto paper roll foward delay after paper has been loaded (seconds float)
        /// </summary>
        private double _autoPaperLoadDelayDef;

        /// <summary>
        /// The current value for the auto paper roll foward delay after paper has been loaded (seconds float) 
        /// </summary>
        private double _autoPaperLoadDelay;

        private double _minAutoLoadDelay;
        private double _maxAutoLoadDelay;
        private double _incAutoLoadDelay;

        /// <summary>
        /// The default value for the auto-paper roll foward after paper has been loaded. (On/Off) 
        /// </summary>
        private bool _autoPaperLoadDef = true;

        /// <summary>
        /// The current value for the auto-paper roll foward after paper has been loaded. (On/Off) 
        /// </summary>
        private bool _autoPaperLoad = true;

        /// <summary>
        /// Indicates whether the scanner supports 'fast load'.
        /// </summary>
        private bool _bFastLoadSupported;

        /// <summary>
        /// The default value for the 'fast load' functionality..
        /// </summary>
        private bool _fastLoadDef = true;

        /// <summary>
        /// The current value for the 'fast load' functionality..
        /// </summary>
        private bool _fastLoad = true;

        /// <summary>
        /// Indicates whether the scanner supports 'soft load'.
        /// </summary>
        private bool _bSoftLoadSupported;

        /// <summary>
        /// The default value for the 'soft load' functionality..
        /// </summary>
        private bool _softLoadDef = true;

        /// <summary>
        /// The current value for the 'soft load' functionality..
        /// </summary>
        private bool _softLoad = true;

        /// <summary>
        /// Indicates whether the scanner supports top (leading edge) scan offset.
        /// </summary>
        private bool _bTopOffsetSupported;

        /// <summary>
        /// The default value for the top (leading edge) scan offset.
        /// </summary>
        private double _topOffsetDef;

        /// <summary>
        /// Indicates whether top (leading edge) scan offset needs to be set when
        /// preparing the next scan.
        /// </summary>
        private bool _topOffsetChanged;

        /// <summary>
        /// The scanner's top (leading edge) scan offset.
        /// </summary>
        private double _topOffset;

        private double _minTopOffset;
        private double _maxTopOffset;
        private double _incTopOffset;

        /// <summary>
        /// Indicates whether the scanner supports left side (left  edge) scan offset.
        /// </summary>
        private bool _bLeftOffsetSupported;

        /// <summary>
        /// The default value for the left (leading edge) scan offset.
        /// </summary>
        private double _leftOffsetDef;

        /// <summary>
        /// Indicates whether left (leading edge) scan offset needs to be set when
        /// preparing the next scan.
        /// </summary>
        private bool _leftOffsetChanged;

        /// <summary>
        /// The scanner's left (leading edge) scan offset.
        /// </summary>
        private double _leftOffset;

        private double _minLeftOffset;
        private double _maxLeftOffset;
        private double _incLeftOffset;

        /// <summary>
        /// Indicates whether the scanner supports bottom (trailing edge) scan offset.
        /// </summary>
        private bool _bBottomOffsetSupported;

        /// <summary>
        /// The default value for the bottom (trailing edge) scan offset.
        /// </summary>
        private double _bottomOffsetDef;

        /// <summary>
        /// Indicates whether bottom (trailing edge) scan offset needs to be set when
        /// preparing the next scan.
        /// </summary>
        private bool _bottomOffsetChanged;

        /// <summary>
        /// The scanner's bottom (trailing edge) scan offset.
        /// </summary>
        private double _bottomOffset;

        private double _minBottomOffset;
        private double _maxBottomOffset;
        private double _incBottomOffset;

        /// <summary>
        /// Indicates whether the scanner supports a maximum scan speed relative to minimum.
        /// </summary>
        private bool _bScanSpeedLimitSupported;

        /// <summary>
        /// The default value for the scanner's maximum scan speed relative to minimum.
        /// </summary>
        private int _scanSpeedLimitDef;

        /// <summary>
        /// Indicates whether the scanner's maximum scan speed relative to the minimum needs
        /// to be set when preparing the next scan.
        /// </summary>
        private bool _scanSpeedLimitChanged;

        /// <summary>
        /// The scanner's maximum scan speed relative to the minimum.
        /// </summary>
        private int _scanSpeedLimit;

        private int _minScanSpeedLimit;
        private int _maxScanSpeedLimit;
        private int _incScanSpeedLimit;

        /// <summary>
        /// Indicates whether the scanner supports an absolute maximum scan speed.
        /// </summary>
        private bool _bScanSpeedLimitAbsSupported;

        /// <summary>
        /// The default value for the scanner's maximum scan speed.
        /// </summary>
        private double _scanSpeedLimitAbsDef;

        /// <summary>
        /// The scanner's maximum scan speed.
        /// </summary>
        private double _scanSpeedLimitAbs;

        /// <summary>
        /// Indicates whether the scanner's maximum scan speed needs
        /// to be set when preparing the next scan.
        /// </summary>
        private bool _scanSpeedLimitAbsChanged;

        private double _minScanSpeedLimitAbs;
        private double _maxScanSpeedLimitAbs;
        private double _incScanSpeedLimitAbs;

        #endregion TaskEngine Properties

        private bool _bNoFlashMediaOffsetsSet;

        private ReadOnlyCollection<short> _scanDpiLegalSet;

        private ReadOnlyCollection<string> _scanModes;
        private SCANMODE _currentScanMode;

        private ReadOnlyCollection<SCANMODE> _scanModeLegalSet;
        private ReadOnlyCollection<string> _scanModeLegalSetLocalized;

        private ReadOnlyCollection<string> _scanners;
        private ReadOnlyCollection<int> _scannerHandles;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="newTE">The TaskEngine to use to get scanner properties.</param>
        public GalretiaScannerSpecs(TaskEngine newTE) : base(newTE, "galretiaScannerProp_")
        {
            // Reads every capability from the TaskEngine at once, so the TaskEngine must already
            // have a scanner selected when this object is built.
            ResetSpecs(true);
        }

#region Public Properties

        /// <summary>
        /// The type of scanner in this system.
        /// </summary>
        public SCANNERTYPE ScannerType
        {
            get
            {
                // The raw type code maps to a layout here and to a camera technology in
                // CameraTechnology; the two switches differ, since code 1 is CCD there but falls
                // to the default here.
                switch (_ScannerType)
                {
                    case 0:
                    case 7:
                        return SCANNERTYPE.WIDEFORMAT;

                    case 3:
                        return SCANNERTYPE.FLATBED;
                    
                    // Unknown codes are logged and treated as wide-format rather than thrown, so
                    // CanBatchScan and CanAutoSize still return an answer.
                    default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.WARNING, String.Format(
                        CultureInfo.InvariantCulture,
                        "Invalid scanner type {0}.",
                        _ScannerType));
                    return SCANNERTYPE.WIDEFORMAT;
                }
            }
        }

        /// <summary>
        /// The camera technology in this system.
        /// </summary>
        public CAMERATECHNOLOGY CameraTechnology
        {
            get
            {
                switch (_ScannerType)
                {
                    case 0:
                    case 1:
                    case 3:
                        return CAMERATECHNOLOGY.CCD;

                    case 7:
                        return CAMERATECHNOLOGY.CIS;

                    // Unknown codes are logged and fall back to CCD so callers always get a value.
                    default:
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.WARNING, String.Format(
                            CultureInfo.InvariantCulture,
                            "Invalid scanner type {0}.",
                            _ScannerType));
                        return CAMERATECHNOLOGY.CCD;
                }
            }
        }

        /// <summary>
        /// The scanner's "generation", a general indication of software/firmware capabilities.
        /// </summary>
        internal int Generation
        {
            get { return _Generation; }
        }

        /// <summary>
        /// The scanner's firmware revision number.
        /// </summary>
        internal int FirmwareRevision
        {
            get { return _firmwareRevision; }
        }

        /// <summary>
        /// The number of cameras in this scanner.
        /// </summary>
        public int NumberOfCameras
        {
            get { return _NumberOfCameras; }
        }

        /// <summary>
        /// The minimum scan resolution.
        /// </summary>
        public int ResolutionMinX
        {
            get { return _MinResX; }
        }

        /// <summary>
        /// The maximum scan resolution.
        /// </summary>
        public int ResolutionMaxX
        {
            get { return _MaxResX; }
        }

        /// <summary>
        /// Returns true if Number of Loads property is supported (write-only).
        /// </summary>
        internal bool LoadNumberSupported
        {
            get { return _LoadNumberSupported; }
        }

        /// <summary>
        /// Gets the number of loads the scanner added to the buffer.
        /// </summary>
        internal int NumberOfLoads
        {
            get
            {
                // The count is read live from the device on every get when supported; otherwise
                // the last cached value is returned, which stays 0 until a read succeeds.
                if (LoadNumberSupported)
                {
                    _numberOfLoads = (int)TE.GetProperty("galretiaScannerProp_propNumberOfLoads");
                }
                return _numberOfLoads;
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports fast batch mode scanning.  This
        /// can be used to check whether GalretiaScanner.UseFastBatchMode can be true.
        /// </summary>
        public bool FastBatchModeSupported
        {
            get { return _bFastBatchModeSupported; }
        }

        /// <summary>
        /// Indicates whether the scanner supports automatic lens shading correction (ALE).
        /// </summary>
        public bool ALESupported
        {
            get { return _bALESupported; }
        }

        /// <summary>
        /// Indicates the scanner's lens shading correction (ALE) setting.
        /// </summary>
        internal bool ALE
        {
            get { return bALE; }
            set
            {
                // A setter changes nothing on an unsupported scanner and does not flag an
                // unchanged value, so only real edits are written by UpdateChangedFlashParameters.
                if (_bALESupported &&
                    (value != bALE))
                {
                    bALE = value;
                    // The flag stays set until SetIfChanged_ALE writes the value to the device.
                    _bALEChanged = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports automatic edge halo removal (EHA).
        /// </summary>
        public bool EHASupported
        {
            get { return _bEHASupported; }
        }

        /// <summary>
        /// Indicates the scanner's edge halo removal (EHA) setting.
        /// </summary>
        internal bool EHA
        {
            get { return bEHA; }
            set
            {
                // The same rule as ALE: unsupported or unchanged values are ignored, and the write
                // is deferred until the next scan is prepared.
                if (_bEHASupported &&
                    (value != bEHA))
                {
                    bEHA = value;
                    _bEHAChanged = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports high quality modes.
        /// </summary>
        public bool HQSupported
        {
            get { return _bHQSupported; }
        }

        /// <summary>
        /// Indicates the scanner's HQ setting.
        /// </summary>
        internal bool HQ
        {
            get { return bHQ; }
            set
            {
                // HQ follows the same deferred-write rule; the value is sent as a bool by
                // SetIfChanged_HQ.
                if (_bHQSupported &&
                    (value != bHQ))
                {
                    bHQ = value;
                    _bHQChanged = true;
                }
            }
        }

        /// <summary>
        /// Indicates if the scanner is built to support batch scanning.
        /// </summary>
        /// Note that even if this is true, you still may need to check a
        /// particular system's configuration to determine if batch scanning
        /// is allowed.
        public bool CanBatchScan
        {
            // This depends only on the mapped layout, so any unknown type code also reports batch
            // support because ScannerType falls back to wide-format.
            get { return (ScannerType == SCANNERTYPE.WIDEFORMAT); }
        }

        /// <summary>
        /// Indicates if the scanner is a demo scanner.
        /// </summary>
        public bool IsDemoScanner
        {
            // Queried live on every access. Any value other than 1 counts as a demo scanner.
            get { return (1 != (int)TE.GetProperty("galretiaScannerProp_naIsRealScanner")); }
        }

        /// <summary>
        /// Indicates if the scanner is a software scanner.
        /// </summary>
        public bool IsSoftwareScanner
        {
            get
            {
                // A demo scanner is never reported as a software scanner, even if the TaskEngine
                // flag says so.
                if (IsDemoScanner) return false;
                return (0 != ((int)TE.GetProperty("galretiaScannerProp_naIsSoftwareScanner")));
            }
        }

        /// <summary>
        /// Indicates if the scanner supports calibration that relies mostly on
        /// white conversion (as opposed to darkfield) level adjustment, which
        /// is needed for "paper-size" calibration.
        /// </summary>
        internal bool SupportNoFlashPaperAdjust
        {
            get
            {
                // The raw flag is read only when a new scanner is selected in ResetSpecs, so a
                // scan-mode reset does not refresh it.
                if (0 == _SupportNoFlashPaperAdjust)
                {
                    return false;
                }

                switch (Generation)
                {
                    case 7:
                        // On generation 7, a disk-equipped unit needs firmware revision 18011 or
                        // later; for example, revision 18010 reports false here.
                        if ((true == HardiskScanner) &&
                            (FirmwareRevision < 18011))
                        {
                            // These scanners only support auto-paper level adjustment with an old firmware
                            // version that has a bug.  We won't explicitly support auto-paper adjustment
                            // unless the firmware is newer.
                            return false;
                        }
                        return true;

                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// The top (lead edge) scan offset value typically required for auto-sizing.
        /// </summary>
        internal int AutoSizeTopOffset
        {
            get
            {
                // Without no-flash paper adjust, auto-sizing uses no extra top offset.
                if (false == SupportNoFlashPaperAdjust)
                {
                    return 0;
                }

                // This is a raw device value and is not passed through GalretiaUnits, unlike the
                // TopOffset properties. Callers hand it on unchanged, for example to
                // SetNoFlashMediaTopOffset.
                return -240;
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports scanning to fit the size
        /// of the material.
        /// </summary>
        public bool
            CanAutoSize
        {
            get
            {
                switch (ScannerType)
                {
                    // On wide-format models, auto-size depends on the same no-flash capability
                    // check, including the firmware rule for generation 7.
                    case SCANNERTYPE.WIDEFORMAT:
                        return SupportNoFlashPaperAdjust;
                    case SCANNERTYPE.FLATBED:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports color scanning.
        /// </summary>
        public bool
            CanColor
        {
            // The value comes from ResetSpecs; zero also forces ColorSpace to 0 there.
            get { return (_iColorSupport != 0); }
        }

        /// <summary>
        /// Gets the scanner's gray conversion method, for scanning in 8-bit grayscale.
        /// </summary>
        public int ColorSpace
        {
            get { return _iColorSpace; }
            // ResetSpecs overwrites this with 0 whenever the scanner reports no color support, so
            // a value set here does not survive that reset on a mono scanner.
            internal set { _iColorSpace = value; }
        }

        /// <summary>
        /// Indicates whether the scanner has a hard disk (as opposed to just being a "scanner-only") device.
        /// </summary>
        public bool HardiskScanner
        {
            get { return _hardiskScanner; }
        } 

        /// <summary>
        /// The gamma slope applied by the scanner.
        /// </summary>
        internal double GammaSlopeLimit
        {
            get { return _gammaSlopeLimit; }
        }

        /// <summary>
        /// The scanner's max scan width, in GalretiaUnits.CurrentUnits units.
        /// </summary>
        public double MaxWidth
        {
            // The stored width is in 1/1200 inch; for example, a raw 43200 converts to 36 when
            // CurrentUnits is inches.
            get { return GalretiaUnits.Convert(_MaxWidth, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// This is the scanner's physical resolution in X.  If you don't want
        /// to know APIs you should use the GetOptimalResolution
        /// function to tell you an appropriate resolution for your
        /// application
        /// </summary>
        internal int PhysicalResX
        {
            get { return _PhysResX; }
        }

        /// <summary>
        /// This is the scanner's physical resolution in Y.  If you don't want
        /// to know APIs you should use the GetOptimalResolution
        /// function to tell you an appropriate resolution for your
        /// application
        /// </summary>
        internal int PhysicalResY
        {
            get { return _PhysResY; }
        }

        /// <summary>
        /// Returns a valid list of resolution methods.
        /// </summary>
        public ReadOnlyCollection<RESOLUTIONMETHOD> ValidResolutionMethods
        {
            // A new read-only wrapper is returned each time, but it wraps the same list.
            // SetValidResolutionMethods clears and refills that list, so an earlier wrapper shows
            // the new contents.
            get { return new ReadOnlyCollection<RESOLUTIONMETHOD>(_ValidResolutionMethods); }
        }

        /// <summary>
        /// Indicates whether the scanner supports pure mid-bin ("Stitch Thin") combining.
        /// </summary>
        public bool StitchThinSupported
        {
            get { return _stitchThinSupported; }
        }

        /// <summary>
        /// Indicates the default state of the pure mid-bin ("Stitch Thin") setting.
        /// </summary>
        internal bool StitchThinDef
        {
            get { return _stitchThinDef; }
        }

        /// <summary>
        /// Indicates the scanner's pure mid-bin ("Stitch Thin") setting.
        /// </summary>
        internal bool StitchThin
        {
            get { return _stitchThin; }
            set
            {
                // Stitch settings follow the deferred rule: the device is written only in
                // UpdateChangedFlashParameters, and only if the value is supported and differs.
                if (_stitchThinSupported && (value != _stitchThin))
                {
                    _stitchThin = value;
                    _stitchThinChanged = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports pure edge ("Stitch Thick") combining.
        /// </summary>
        public bool StitchThickSupported
        {
            get { return _stitchThickSupported; }
        }

        /// <summary>
        /// Indicates the default state of the pure edge ("Stitch Thick") setting.
        /// </summary>
        internal bool StitchThickDef
        {
            get { return _stitchThickDef; }
        }

        /// <summary>
        /// Indicates the scanner's pure edge ("Stitch Thick") setting.
        /// </summary>
        internal bool StitchThick
        {
            get { return _stitchThick; }
            set
            {
                if (_stitchThickSupported && (value != _stitchThick))
                {
                    _stitchThick = value;
                    _stitchThickChanged = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the A/B overlap.
        /// </summary>
        public bool StitchABSupported
        {
            get { return _stitchABSupported; }
        }

        /// <summary>
        /// The minimum value supported for custom alignment between cameras A and B.
        /// </summary>
        internal int StitchABMin
        {
            get { return _minStitchAB; }
        }

        /// <summary>
        /// The maximum value supported for custom alignment between cameras A and B.
        /// </summary>
        internal int StitchABMax
        {
            get { return _maxStitchAB; }
        }

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras A and B.
        /// </summary>
        internal int StitchABIncrement
        {
            get { return _incStitchAB; }
        }

        /// <summary>
        /// The default value for custom alignment between cameras A and B.
        /// </summary>
        internal int StitchABDef
        {
            get { return _stitchABDef; }
        }

        /// <summary>
        /// The scanner's custom alignment for cameras A and B.
        /// </summary>
        internal int StitchAB
        {
            get { return _stitchAB; }
            set
            {
                // No range check is made against StitchABMin/StitchABMax here; callers must keep
                // the value within those bounds and on the increment.
                if (_stitchABSupported && (value != _stitchAB))
                {
                    _stitchAB = value;
                    _stitchABChanged = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the B/C overlap.
        /// </summary>
        public bool StitchBCSupported
        {
            get { return _stitchBCSupported; }
        }

        /// <summary>
        /// The minimum value supported for custom alignment between cameras B and C.
        /// </summary>
        internal int StitchBCMin
        {
            get { return _minStitchBC; }
        }

        /// <summary>
        /// The maximum value supported for custom alignment between cameras B and C.
        /// </summary>
        internal int StitchBCMax
        {
            get { return _maxStitchBC; }
        }

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras B and C.
        /// </summary>
        internal int StitchBCIncrement
        {
            get { return _incStitchBC; }
        }

        /// <summary>
        /// The default value for custom alignment between cameras B and C.
        /// </summary>
        internal int StitchBCDef
        {
            get { return _stitchBCDef; }
        }

        /// <summary>
        /// The scanner's custom alignment for cameras B and C.
        /// </summary>
        internal int StitchBC
        {
            get { return _stitchBC; }
            set
            {
                if (_stitchBCSupported && (value != _stitchBC))
                {
                    _stitchBC = value;
                    _stitchBCChanged = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the C/D overlap.
        /// </summary>
        public bool StitchCDSupported
        {
            get { return _stitchCDSupported; }
        }

        /// <summary>
        /// The minimum value supported for custom alignment between cameras C and D.
        /// </summary>
        internal int StitchCDMin
        {
            get { return _minStitchCD; }
        }

        /// <summary>
        /// The maximum value supported for custom alignment between cameras C and D.
        /// </summary>
        internal int StitchCDMax
        {
            get { return _maxStitchCD; }
        }

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras C and D.
        /// </summary>
        internal int StitchCDIncrement
        {
            get { return _incStitchCD; }
        }

        /// <summary>
        /// The default value for custom alignment between cameras C and D.
        /// </summary>
        internal int StitchCDDef
        {
            get { return _stitchCDDef; }
        }

        /// <summary>
        /// The scanner's custom alignment for cameras C and D.
        /// </summary>
        internal int StitchCD
        {
            get { return _stitchCD; }
            set
            {
                if (_stitchCDSupported && (value != _stitchCD))
                {
                    _stitchCD = value;
                    _stitchCDChanged = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the D/E overlap.
        /// </summary>
        public bool StitchDESupported
        {
            get { return _stitchDESupported; }
        }

        /// <summary>
        /// The minimum value supported for custom alignment between cameras D and E.
        /// </summary>
        internal int StitchDEMin
        {
            get { return _minStitchDE; }
        }

        /// <summary>
        /// The maximum value supported for custom alignment between cameras D and E.
        /// </summary>
        internal int StitchDEMax
        {
            get { return _maxStitchDE; }
        }

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras D and E.
        /// </summary>
        internal int StitchDEIncrement
        {
            get { return _incStitchDE; }
        }

        /// <summary>
        /// The default value for custom alignment between cameras D and E.
        /// </summary>
        internal int StitchDEDef
        {
            get { return _stitchDEDef; }
        }

        /// <summary>
        /// The scanner's custom alignment for cameras D and E.
        /// </summary>
        internal int StitchDE
        {
            get { return _stitchDE; }
            set
            {
                if (_stitchDESupported && (value != _stitchDE))
                {
                    _stitchDE = value;
                    _stitchDEChanged = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports custom edge alignment for
        /// the E/F overlap.
        /// </summary>
        public bool StitchEFSupported
        {
            get { return _stitchEFSupported; }
        }

        /// <summary>
        /// The minimum value supported for custom alignment between cameras E and F.
        /// </summary>
        internal int StitchEFMin
        {
            get { return _minStitchEF; }
        }

        /// <summary>
        /// The maximum value supported for custom alignment between cameras E and F.
        /// </summary>
        internal int StitchEFMax
        {
            get { return _maxStitchEF; }
        }

        /// <summary>
        /// The increment between supported values for custom alignment between
        /// cameras E and F.
        /// </summary>
        internal int StitchEFIncrement
        {
            get { return _incStitchEF; }
        }

        /// <summary>
        /// The default value for custom alignment between cameras E and F.
        /// </summary>
        internal int StitchEFDef
        {
            get { return _stitchEFDef; }
        }

        /// <summary>
        /// The scanner's custom alignment for cameras E and F.
        /// </summary>
        internal int StitchEF
        {
            get { return _stitchEF; }
            set
            {
                if (_stitchEFSupported && (value != _stitchEF))
                {
                    _stitchEF = value;
                    _stitchEFChanged = true;
                }
            }
        }

        private bool IsScannerReadyForWriteBufferCommand()
        {
            // This is a fresh device query each time. The listed status codes block buffer writes;
            // every other code, including unknown ones, counts as ready.
            int scannerStatus = (int)TE.GetProperty("galretiaScannerProp_propOriginalStatus");
            switch (scannerStatus)
            {
                // Code 19 is the one IsPaperJam reports as a jam, and 36 is the one IsScanning
                // reports as scanning, so no writes are made during a jam or a scan.
                case 17:
                case 19:
                case 32:
                case 33:
                case 34:
                case 35:
                case 36:
                case 37:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The minimum value supported for alignment between cameras in on-the-fly
        /// alignment mode.
        /// </summary>
        internal double AlignmentOnTheFlyMin
        {
            get { return _minAlignment; }
        }

        /// <summary>
        /// The maximum value supported for alignment between cameras in on-the-fly
        /// alignment mode.
        /// </summary>
        internal double AlignmentOnTheFlyMax
        {
            get { return _maxAlignment; }
        }

        /// <summary>
        /// Indicates whether the scanner supports vertical output adjustment factor.
        /// </summary>
        public bool VertAdjFactSupported
        {
            get { return _bVertAdjFactSupported; }
        }

        /// <summary>
        /// The default vertical adjustment factor.
        /// </summary>
        internal double VertAdjFactDef
        {
            get { return _vertAdjFactDef; }
        }

        /// <summary>
        /// The scanner's vertical adjustment factor.
        /// </summary>
        internal double VertAdjFact
        {
            get { return _vertAdjFact; }
            set
            {
                // The value is kept as a factor and scaled by 1000 only when written to the device
                // in SetIfChanged_VertAdjFact.
                if (_bVertAdjFactSupported && (value != _vertAdjFact))
                {
                    _vertAdjFact = value;
                    _vertAdjFactChanged = true;
                }
            }
        }

        /// <summary>
        /// The minimum value supported for vertical adjustment.
        /// </summary>
        internal double VertAdjFactMin
        {
            get { return _minVertAdjFact; }
        }

        /// <summary>
        /// The maximum value supported for vertical adjustment.
        /// </summary>
        internal double VertAdjFactMax
        {
            get { return _maxVertAdjFact; }
        }

        /// <summary>
        /// The increment between supported values for vertical adjustment.
        /// </summary>
        internal double VertAdjFactIncr
        {
            get { return _incVertAdjFact; }
        }

        /// <summary>
        /// Indicates whether the scanner supports horizontal output adjustment factor.
        /// </summary>
        public bool HorizAdjFactSupported
        {
            get { return _bHorizAdjFactSupported; }
        }

        /// <summary>
        /// The default horizontal adjustment factor.
        /// </summary>
        internal double HorizAdjFactDef
        {
            get { return _HorizAdjFactDef; }
        }

        /// <summary>
        /// The scanner's horizontal adjustment factor.
        /// </summary>
        internal double HorizAdjFact
        {
            get { return _HorizAdjFact; }
            set
            {
                // Like the vertical factor, this is scaled by 1000 on write, and only when
                // supported and changed.
                if (_bHorizAdjFactSupported && (value != _HorizAdjFact))
                {
                    _HorizAdjFact = value;
                    _HorizAdjFactChanged = true;
                }
            }
        }

        /// <summary>
        /// The minimum value supported for horizontal adjustment.
        /// </summary>
        internal double HorizAdjFactMin
        {
            get { return _minHorizAdjFact; }
        }

        /// <summary>
        /// The maximum value supported for horizontal adjustment.
        /// </summary>
        internal double HorizAdjFactMax
        {
            get { return _maxHorizAdjFact; }
        }

        /// <summary>
        /// The increment between supported values for horizontal adjustment.
        /// </summary>
        internal double HorizAdjFactIncr
        {
            get { return _incHorizAdjFact; }
        }

        /// <summary>
        /// Indicates whether the scanner supports auto-paper roll foward after after paper has been loaded.
        /// </summary>
        public bool AutoPaperLoadSupported
        {
            get { return _bAutoPaperLoadSupported; }
        }

        /// <summary>
        /// The default auto-paper roll foward after paper has been loaded. (On/Off)
        /// </summary>
        internal bool AutoPaperLoadDef
        {
            get { return _autoPaperLoadDef; }
        }

        /// <summary>
        /// The scanner's auto-paper roll foward after paper has been loaded. (On/Off)
        /// </summary>
        internal bool AutoPaperLoad
        {
            get { return _autoPaperLoad; }
            set
            {
                // Unlike most settings, this one is written to the device at once rather than
                // deferred, so there is no changed flag. The device value 2 means on and 0 means
                // off.
                if (_bAutoPaperLoadSupported && (value != _autoPaperLoad))
                {
                    _autoPaperLoad = value;
                    SetProperty(
                        "galretiaScannerProp_propMediaLoadMode",
                        _autoPaperLoad ? 2 : 0);
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports auto-paper roll foward delay after after paper has been loaded.
        /// </summary>
        public bool AutoPaperLoadDelaySupported
        {
            get { return _bAutoPaperLoadDelaySupported; }
        }

        /// <summary>
        /// The default value for the auto-paper roll foward delay after paper has been loaded (seconds float)
        /// </summary>
        internal double AutoPaperLoadDelayDef
        {
            get { return _autoPaperLoadDelayDef; }
        }

        /// <summary>
        /// The current value for the auto-paper roll foward delay after paper has been loaded (seconds float) 
        /// </summary>
        internal double AutoPaperLoadDelay
        {
            get { return _autoPaperLoadDelay; }
            set
            {
                // Written at once. The device takes tenths of a second, truncated toward zero; for
                // example, 1.5 s is sent as 15, and 1.57 s is also sent as 15.
                if (_bAutoPaperLoadDelaySupported && (value != _autoPaperLoadDelay))
                {
                    _autoPaperLoadDelay = value;
                    // The tenths value is truncated, so the cached seconds value can differ
                    // slightly from what the device holds.
                    SetProperty(
                        "galretiaScannerProp_propMediaLoadTimeout",
                        (int)(_autoPaperLoadDelay * 10));
                }
            }
        }

        /// <summary>
        /// The minimum value supported for auto-paper roll foward delay after paper has been
        /// loaded (seconds float) 
        /// </summary>
        internal double AutoLoadDelayMin
        {
            get { return _minAutoLoadDelay; }
        }

        /// <summary>
        /// The maximum value supported for auto-paper roll foward delay after paper has been
        /// loaded (seconds float) 
        /// </summary>
        internal double AutoLoadDelayMax
        {
            get { return _maxAutoLoadDelay; }
        }

        /// <summary>
        /// The increment between supported values for auto-paper roll foward delay after paper
        /// has been loaded (seconds float) 
        /// </summary>
        internal double AutoLoadDelayIncr
        {
            get { return _incAutoLoadDelay; }
        }

        /// <summary>
        /// Indicates whether the scanner supports 'Fast Load' (ie. don't stop and re-load the media)
        /// </summary>
        public bool FastLoadSupported
        {
            get { return _bFastLoadSupported; }
        }

        /// <summary>
        /// The default value for the 'fast load' functionality..
        /// </summary>
        internal bool FastLoadDef
        {
            get { return _fastLoadDef; }
        }

        /// <summary>
        /// The current value for the 'fast load' functionality..
        /// </summary>
        internal bool FastLoad
        {
            get { return _fastLoad; }
            set
            {
                // Written at once as 1 or 0; no deferred flag exists for fast load.
                if (_bFastLoadSupported && (value != _fastLoad))
                {
                    _fastLoad = value;
                    SetProperty(
                        "galretiaScannerProp_propFastLoad",
                        _fastLoad ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports 'Soft Load'
        /// </summary>
        public bool SoftLoadSupported
        {
            get { return _bSoftLoadSupported; }
        }

        /// <summary>
        /// The default value for the 'soft load' functionality..
        /// </summary>
        internal bool SoftLoadDef
        {
            get { return _softLoadDef; }
        }

        /// <summary>
        /// The current value for the 'soft load' functionality..
        /// </summary>
        internal bool SoftLoad
        {
            get { return _softLoad; }
            set
            {
                // Written at once as 1 or 0, like fast load.
                if (_bSoftLoadSupported && (value != _softLoad))
                {
                    _softLoad = value;
                    SetProperty(
                        "galretiaScannerProp_propSoftLoad",
                        _softLoad ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Indicates whether the scanner supports top (leading edge) scan offset.
        /// </summary>
        public bool TopOffsetSupported
        {
            get { return _bTopOffsetSupported; }
        }

        /// <summary>
        /// The default top (leading edge) scan offset.
        /// </summary>
        internal double TopOffsetDef
        {
            get { return GalretiaUnits.Convert(_topOffsetDef, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// The scanner's top (leadinge edge) scan offset.
        /// </summary>
        internal double TopOffset
        {
            get { return GalretiaUnits.Convert(_topOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
            set
            {
                // The value is converted to 1/1200 inch before comparing, so two inputs that
                // convert to the same device value do not mark the offset as changed.
                if (_bTopOffsetSupported == true)
                {
                    // For example, 0.5 inch in inch units becomes 600; SetIfChanged_TopOffset
                    // later truncates it to an int.
                    double val = GalretiaUnits.Convert(value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
                    if (val != _topOffset)
                    {
                        _topOffset = val;
                        _topOffsetChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// The minimum top (leading edge) scan offset supported.
        /// </summary>
        internal double TopOffsetMin
        {
            get { return GalretiaUnits.Convert(_minTopOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// The maximum top (leading edge) scan offset supported.
        /// </summary>
        internal double TopOffsetMax
        {
            get { return GalretiaUnits.Convert(_maxTopOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// The increment between supported values for top (leading edge) scan offsets.
        /// </summary>
        internal double TopOffsetIncr
        {
            // The step is a fixed 0.01 inch, which is 12 units of 1/1200 inch. It is not taken
            // from the range the device reported.
            get { return GalretiaUnits.Convert(0.01, GalretiaUnits.unitType.inch, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// Indicates whether the scanner supports left side (left  edge) scan offset.
        /// </summary>
        public bool LeftOffsetSupported
        {
            get { return _bLeftOffsetSupported; }
        }

        /// <summary>
        /// The default left (leading edge) scan offset.
        /// </summary>
        internal double LeftOffsetDef
        {
            get { return GalretiaUnits.Convert(_leftOffsetDef, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// The scanner's left (leading edge) scan offset.
        /// </summary>
        internal double LeftOffset
        {
            get { return GalretiaUnits.Convert(_leftOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
            set
            {
                if (_bLeftOffsetSupported == true)
                {
                    // The same conversion and comparison in 1/1200-inch units as for the top
                    // offset.
                    double val = GalretiaUnits.Convert(value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
                    if (val != _leftOffset)
                    {
                        _leftOffset = val;
                        _leftOffsetChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// The minimum left (leading edge) scan offset supported.
        /// </summary>
        internal double LeftOffsetMin
        {
            get { return GalretiaUnits.Convert(_minLeftOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// The maximum left (leading edge) scan offset supported.
        /// </summary>
        internal double LeftOffsetMax
        {
            get { return GalretiaUnits.Convert(_maxLeftOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// The increment between supported values for left (leading edge) scan offsets.
        /// </summary>
        internal double LeftOffsetIncr
        {
            // A fixed 0.01-inch step, as for the top offset.
            get { return GalretiaUnits.Convert(0.01, GalretiaUnits.unitType.inch, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// Indicates whether the scanner supports bottom (trailing edge) scan offset.
        /// </summary>
        public bool BottomOffsetSupported
        {
            get { return _bBottomOffsetSupported; }
        }

        /// <summary>
        /// The default bottom (trailing edge) scan offset.
        /// </summary>
        internal double BottomOffsetDef
        {
            get { return GalretiaUnits.Convert(_bottomOffsetDef, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// The scanner's bottom (trailing edge) scan offset.
        /// </summary>
        internal double BottomOffset
        {
            get { return GalretiaUnits.Convert(_bottomOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
            set
            {
                if (_bBottomOffsetSupported == true)
                {
                    // The same conversion and comparison in 1/1200-inch units as for the top
                    // offset.
                    double val = GalretiaUnits.Convert(value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
                    if (val != _bottomOffset)
                    {
                        _bottomOffset = val;
                        _bottomOffsetChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// The minimum bottom (trailing edge) scan offset supported.
        /// </summary>
        internal double BottomOffsetMin
        {
            get { return GalretiaUnits.Convert(_minBottomOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// The maximum bottom (trailing edge) scan offset supported.
        /// </summary>
        internal double BottomOffsetMax
        {
            get { return GalretiaUnits.Convert(_maxBottomOffset, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// The increment between supported values for bottom (trailing edge) scan offsets.
        /// </summary>
        internal double BottomOffsetIncr
        {
            // A fixed 0.01-inch step, as for the top offset.
            get { return GalretiaUnits.Convert(0.01, GalretiaUnits.unitType.inch, GalretiaUnits.CurrentUnits); }
        }

        /// <summary>
        /// Indicates whether the scanner supports a maximum scan speed relative to minimum.
        /// </summary>
        public bool ScanSpeedLimitSupported
        {
            get { return _bScanSpeedLimitSupported; }
        }

        /// <summary>
        /// The default value for the scanner's maximum scan speed relative to minimum.
        /// </summary>
        internal int ScanSpeedLimitDef
        {
            get { return _scanSpeedLimitDef; }
        }

        /// <summary>
        /// The scanner's maximum scan speed relative to the minimum.
        /// </summary>
        internal int ScanSpeedLimit
        {
            get { return _scanSpeedLimit; }
            set
            {
                // The deferred write happens in SetIfChanged_ScanSpeedLimit; no range check is
                // made here.
                if (_bScanSpeedLimitSupported && (value != _scanSpeedLimit))
                {
                    _scanSpeedLimit = value;
                    _scanSpeedLimitChanged = true;
                }
            }
        }

        /// <summary>
        /// The minimum maximum scan speed relative to the minimum supported.
        /// </summary>
        internal int ScanSpeedLimitMin
        {
            get { return _minScanSpeedLimit; }
        }

        /// <summary>
        /// The maximum maximum scan speed relative to the minimum supported.
        /// </summary>
        internal int ScanSpeedLimitMax
        {
            get { return _maxScanSpeedLimit; }
        }

        /// <summary>
        /// The increment between supported values for the maximum scan speed relative to the minimum.
        /// </summary>
        internal int ScanSpeedLimitIncr
        {
            get { return _incScanSpeedLimit; }
        }

        /// <summary>
        /// Indicates whether the scanner supports an absolute maximum scan speed.
        /// </summary>
        public bool ScanSpeedLimitAbsSupported
        {
            get { return _bScanSpeedLimitAbsSupported; }
        }

        /// <summary>
        /// The default value for the scanner's maximum scan speed.
        /// </summary>
        internal double ScanSpeedLimitAbsDef
        {
            get { return _scanSpeedLimitAbsDef; }
        }

        /// <summary>
        /// The scanner's maximum scan speed.
        /// </summary>
        internal double ScanSpeedLimitAbs
        {
            get { return _scanSpeedLimitAbs; }
            set
            {
                // The deferred write happens in SetIfChanged_ScanSpeedLimitAbs; no range check is
                // made here.
                if (_bScanSpeedLimitAbsSupported && (value != _scanSpeedLimitAbs))
                {
                    _scanSpeedLimitAbs = value;
                    _scanSpeedLimitAbsChanged = true;
                }
            }
        }

        /// <summary>
        /// The minimum maximum scan speed supported.
        /// </summary>
        internal double ScanSpeedLimitAbsMin
        {
            get { return _minScanSpeedLimitAbs; }
        }

        /// <summary>
        /// The maximum maximum scan speed supported.
        /// </summary>
        internal double ScanSpeedLimitAbsMax
        {
            get { return _maxScanSpeedLimitAbs; }
        }

        /// <summary>
        /// The increment between supported values for the scanner's maximum scan speed.
        /// </summary>
        internal double ScanSpeedLimitAbsIncr
        {
            get { return _incScanSpeedLimitAbs; }
        }

        /// <summary>
        /// Checks if scanner is ready for write buffer and sets it if so.
        /// </summary>
        /// <param name="bIsReadyChecked">Is scanner checked that it's ready to write buffer.</param>
        /// <returns>Returns true if the operation succeed. Return false otherwise.</returns>
        private bool CheckReadyForWrite(ref bool bIsReadyChecked)
        {
            // The device status is queried at most once per update pass; after the first success,
            // later setters in the same pass skip the query.
            if (false == bIsReadyChecked)
            {
                // Not ready stops the pass before anything is written for this setting, and its
                // changed flag stays set for the next attempt.
                if (false == IsScannerReadyForWriteBufferCommand()) return false;

                bIsReadyChecked = true;
            }

            return true;
        }

        /// <summary>
        /// Updates all parameters related to the scanner paper path and scan buffer
        /// if changed from default and is supported on the scanner.
        /// </summary>
        /// <returns>Returns true if all NA parameters is successfully set in the TaskEngine, or false otherwise.</returns>
        internal bool UpdateChangedFlashParameters()
        {
            // Shared across all steps so the readiness query runs once, and only if some setting
            // actually needs writing.
            bool bIsReadyChecked = false;

            // Each step returns false only when the scanner is not ready. Settings written before
            // that point have their flags cleared, and the rest keep theirs, so a later call
            // resumes where this one stopped.
            if (false == SetIfChanged_ALE(ref bIsReadyChecked)) return false; // ALE can be changed without resetting the Task Engine

            if (false == SetIfChanged_EHA(ref bIsReadyChecked)) return false; // EHA can be changed without resetting the Task Engine

            if (false == SetIfChanged_HQ(ref bIsReadyChecked)) return false; // Image Quality can be changed without resetting the Task Engine

            if (false == SetIfChanged_StitchThin(ref bIsReadyChecked)) return false; // StitchThin can be changed without resetting the Task Engine
            if (false == SetIfChanged_StitchThick(ref bIsReadyChecked)) return false; // StitchThick can be changed without resetting the Task Engine
            if (false == SetIfChanged_StitchAB(ref bIsReadyChecked)) return false; // StitchAB can be changed without resetting the Task Engine
            if (false == SetIfChanged_StitchBC(ref bIsReadyChecked)) return false; // StitchBC can be changed without resetting the Task Engine
            if (false == SetIfChanged_StitchCD(ref bIsReadyChecked)) return false; // StitchCD can be changed without resetting the Task Engine
            if (false == SetIfChanged_StitchDE(ref bIsReadyChecked)) return false; // StitchDE can be changed without resetting the Task Engine
            if (false == SetIfChanged_StitchEF(ref bIsReadyChecked)) return false; // StitchEF can be changed without resetting the Task Engine

            if (false == SetIfChanged_VertAdjFact(ref bIsReadyChecked)) return false; // Vert Adjust Factor can be changed without resetting the Task Engine
            if (false == SetIfChanged_HorizAdjFact(ref bIsReadyChecked)) return false; // Horiz Adjust Factor can be changed without resetting the Task Engine

            if (false == SetIfChanged_TopOffset(ref bIsReadyChecked)) return false; // Camera Top Offset can be changed without resetting the Task Engine
            if (false == SetIfChanged_LeftOffset(ref bIsReadyChecked)) return false; // Camera Left Offset can be changed without resetting the Task Engine
            if (false == SetIfChanged_BottomOffset(ref bIsReadyChecked)) return false; // Camera Bottom Offset can be changed without resetting the Task Engine

            if (false == SetIfChanged_ScanSpeedLimit(ref bIsReadyChecked)) return false; // Scanner speed limit can be changed without resetting the Task Engine
            if (false == SetIfChanged_ScanSpeedLimitAbs(ref bIsReadyChecked)) return false; // Scanner absolute speed limit can be changed without resetting the Task Engine

            return true;
        }

        private bool SetIfChanged_ScanSpeedLimitAbs(ref bool bIsReadyChecked)
        {
            // Both the changed flag and support must hold; an unsupported setting keeps any flag
            // and is never written.
            if (_scanSpeedLimitAbsChanged && ScanSpeedLimitAbsSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                // The absolute speed is the only speed value sent as a double; the relative limit
                // goes as an int.
                SetProperty("galretiaScannerProp_propScanSpeedAbs", (double)_scanSpeedLimitAbs);
                // The flag is cleared only after the write call, whatever SetProperty reports.
                _scanSpeedLimitAbsChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_ScanSpeedLimit(ref bool bIsReadyChecked)
        {
            if (_scanSpeedLimitChanged && ScanSpeedLimitSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                SetProperty("galretiaScannerProp_propScanSpeed", _scanSpeedLimit);
                _scanSpeedLimitChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_BottomOffset(ref bool bIsReadyChecked)
        {
            if (_bottomOffsetChanged && BottomOffsetSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                // The cast truncates toward zero; for example, 600.9 is sent as 600 and -0.5 as 0.
                SetProperty("galretiaScannerProp_propMediaOffsetBottom", (int)_bottomOffset);
                _bottomOffsetChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_LeftOffset(ref bool bIsReadyChecked)
        {
            if (_leftOffsetChanged && LeftOffsetSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                SetProperty("galretiaScannerProp_propMediaOffsetLeft", (int)_leftOffset);
                _leftOffsetChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_TopOffset(ref bool bIsReadyChecked)
        {
            if (_topOffsetChanged && TopOffsetSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                SetProperty("galretiaScannerProp_propMediaOffsetTop", (int)_topOffset);
                _topOffsetChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_VertAdjFact(ref bool bIsReadyChecked)
        {
            if (_vertAdjFactChanged && VertAdjFactSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                // The device takes thousandths, truncated; for example, a factor of 1.0025 is sent
                // as 1002.
                SetProperty("galretiaScannerProp_propVertAdjFactor", (int)(_vertAdjFact * 1000));
                _vertAdjFactChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_HorizAdjFact(ref bool bIsReadyChecked)
        {
            if (_HorizAdjFactChanged && HorizAdjFactSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                // Thousandths, truncated, the same as the vertical factor; for example, 0.9995 is
                // sent as 999.
                SetProperty("galretiaScannerProp_propHorizAdjFactor", (int)(HorizAdjFact * 1000));
                _HorizAdjFactChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_StitchEF(ref bool bIsReadyChecked)
        {
            if (_stitchEFChanged && StitchEFSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                SetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraEF", _stitchEF);
                _stitchEFChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_StitchDE(ref bool bIsReadyChecked)
        {
            if (_stitchDEChanged && StitchDESupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                SetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraDE", _stitchDE);
                _stitchDEChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_StitchCD(ref bool bIsReadyChecked)
        {
            if (_stitchCDChanged && StitchCDSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                SetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraCD", _stitchCD);
                _stitchCDChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_StitchBC(ref bool bIsReadyChecked)
        {
            if (_stitchBCChanged && StitchBCSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                SetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraBC", _stitchBC);
                _stitchBCChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_StitchAB(ref bool bIsReadyChecked)
        {
            if (_stitchABChanged && StitchABSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                SetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraAB", _stitchAB);
                _stitchABChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_StitchThick(ref bool bIsReadyChecked)
        {
            if (_stitchThickChanged && StitchThickSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                // The device takes 1 or 0 for this flag.
                SetProperty("galretiaScannerProp_propStitchThick", _stitchThick ? 1 : 0);
                _stitchThickChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_StitchThin(ref bool bIsReadyChecked)
        {
            if (_stitchThinChanged && StitchThinSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                SetProperty("galretiaScannerProp_propStitchThin", _stitchThin ? 1 : 0);
                _stitchThinChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_HQ(ref bool bIsReadyChecked)
        {
            if (_bHQChanged && HQSupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked)) return false;

                // HQ is passed as a bool, matching the bool that ResetHighQuality reads back.
                SetProperty("galretiaScannerProp_propHighQuality", HQ);
                _bHQChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_ALE(ref bool bIsReadyChecked)
        {
            if (_bALEChanged && ALESupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked))
                    return false;

                // The device takes 1 or 0, which matches how ResetALE decodes a non-zero value as
                // true.
                SetProperty("galretiaScannerProp_propALE", ALE ? 1 : 0);
                _bALEChanged = false;
            }
            return true;
        }

        private bool SetIfChanged_EHA(ref bool bIsReadyChecked)
        {
            if (_bEHAChanged && EHASupported)
            {
                if (false == CheckReadyForWrite(ref bIsReadyChecked))
                    return false;

                SetProperty("galretiaScannerProp_propEHA", EHA ? 1 : 0);
                _bEHAChanged = false;
            }
            return true;
        }

        /// <summary>
        /// Sets scan top offset ("media offset") to the specified value if we are
        /// using no-flash level adjustment.  This allows for white-level adjustment
        /// based on white conversion and is therefore more accurate given the material
        /// it is being used on.
        /// </summary>
        internal bool SetNoFlashMediaTopOffset(int val)
        {
            // Flatbed scanners skip no-flash offsets entirely and report success.
            if (ScannerType == SCANNERTYPE.FLATBED)
                return true;

            // The offset is set at most once until ClearNoFlashMediaTopOffset resets the flag;
            // repeated calls do nothing.
            if (SupportNoFlashPaperAdjust && (false == _bNoFlashMediaOffsetsSet))
            {
                bool bRetry = true;
                int retryCount = 0;

                // The loop polls once a second. After the 21st not-ready result it stops, roughly
                // 21 seconds in, and the method still returns true with the flag unset, so a later
                // call tries again.
                while (bRetry && (false == _bNoFlashMediaOffsetsSet))
                {
                    if (false == IsScannerReadyForWriteBufferCommand())
                    {
                        retryCount += 1;
                        Thread.Sleep(1000);
                        if (retryCount > 20)
                        {
                            bRetry = false;
                        }
                    }
                    else
                    {
                        // A failed write returns false at once and leaves the flag unset.
                        if (false == TE.SetProperty("galretiaScannerProp_propMediaOffsetTopNoFlash", val))
                            return false;

                        // Setting the flag also ends the loop, because the while condition checks
                        // it.
                        _bNoFlashMediaOffsetsSet = true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Restores scan top offset ("media offset") to the specified value if 
        /// &quot;no-flash&quot; level adjustment was in effect.
        /// </summary>
        internal bool ClearNoFlashMediaTopOffset()
        {
            if (ScannerType == SCANNERTYPE.FLATBED)
                return true;

            // This only undoes a change made by SetNoFlashMediaTopOffset; with the flag unset it
            // does nothing.
            if (SupportNoFlashPaperAdjust && _bNoFlashMediaOffsetsSet)
            {
                bool bRetry = true;
                int retryCount = 0;

                // The same 1-second poll as the set path, giving up after more than 20 retries and
                // still returning true.
                while (bRetry && _bNoFlashMediaOffsetsSet)
                {
                    if (false == IsScannerReadyForWriteBufferCommand())
                    {
                        retryCount += 1;
                        Thread.Sleep(1000);
                        if (retryCount > 20)
                        {
                            bRetry = false;
                        }
                    }
                    else
                    {
                        // The normal top offset is copied into the no-flash slot, which restores
                        // the no-flash offset to match it.
                        int val = (int)TE.GetProperty("galretiaScannerProp_propMediaOffsetTop");
                        if (false == TE.SetProperty("galretiaScannerProp_propMediaOffsetTopNoFlash", val))
                            return false;

                        _bNoFlashMediaOffsetsSet = false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A collection of legal scan DPI.
        /// </summary>
        public ReadOnlyCollection<short> ScanDpiLegalSet
        {
            get
            {
                // Cached after the first read; ResetSpecs sets the cache to null so the next get
                // re-reads it for the new mode or scanner.
                if (_scanDpiLegalSet == null)
                {
                    _scanDpiLegalSet = GetPropertyLegalSet<short>("galretiaScannerProp_propFixedResolutions");
                }
                return _scanDpiLegalSet;
            }
        }


        /// <summary>
        /// A collection of supported scan modes.
        /// </summary>
        public ReadOnlyCollection<string> ScanModes
        {
            get
            {
                // Lazily cached, and invalidated by ResetSpecs like the DPI set.
                if (_scanModes == null)
                {
                    _scanModes = GetPropertyLegalSet<string>(
                        "galretiaScannerProp_propScanMode");
                }
                return _scanModes;
            }
        }

        /// <summary>
        /// Initialize the collections of legal scan modes available.
        /// </summary>
        private void InitializeModeSets()
        {
            // The plain and localized lists are read separately and paired by index, so both must
            // have the same order and count.
            ReadOnlyCollection<string> modes = GetPropertyLegalSet<string>(
                "galretiaScannerProp_propScanMode");
            ReadOnlyCollection<string> modesLocalized = GetPropertyLegalSet<string>(
                "galretiaScannerProp_propScanMode", true);
            Collection<SCANMODE> scanModeSet = new Collection<SCANMODE>();
            Collection<string> scanModeLocalized =
                new Collection<string>();

            // Build a list of scan modes available to the application.
            // Color modes are only included if the scanner supports color.
            for (int i = 0; i < modes.Count; i++)
            {
                // Mode strings not matched below are dropped silently. The two output lists stay
                // index-aligned because each add happens to both together.
                switch (modes[i])
                {
                    case "ModeBWThreshold":
                        scanModeSet.Add(SCANMODE.BWTHRESHOLD);
                        scanModeLocalized.Add(modesLocalized[i]);
                        break;

                    case "ModeBWAdaptive":
                        scanModeSet.Add(SCANMODE.BWADAPTIVE);
                        scanModeLocalized.Add(modesLocalized[i]);
                        break;

                    case "ModeGraytone":
                        scanModeSet.Add(SCANMODE.GRAYTONE);
                        scanModeLocalized.Add(modesLocalized[i]);
                        break;

                    case "ModeRGB24bit":
                        // Color modes are left out on mono scanners even when the TaskEngine lists
                        // them.
                        if (CanColor)
                        {
                            scanModeSet.Add(SCANMODE.COLOR24BIT);
                            scanModeLocalized.Add(modesLocalized[i]);
                        }
                        break;

                    case "ModeRGB8bitIndexed":
                        if (CanColor)
                        {
                            scanModeSet.Add(SCANMODE.COLORINDEXED);
                            scanModeLocalized.Add(modesLocalized[i]);
                        }
                        break;
                }
            }

            _scanModeLegalSet = new ReadOnlyCollection<SCANMODE>(scanModeSet);
            _scanModeLegalSetLocalized = new ReadOnlyCollection<string>(scanModeLocalized);
        }

        /// <summary>
        /// A collection of legal scan modes, which indicates what
        /// scan modes are currently available for the application.
        /// </summary>
        public ReadOnlyCollection<SCANMODE> ScanModeLegalSet
        {
            get
            {
                // One call builds both lists, so either getter fills the other's cache as well.
                if (_scanModeLegalSet == null)
                {
                    InitializeModeSets();
                }
                return _scanModeLegalSet;
            }
        }

        /// <summary>
        /// A collection of localized legal scan modes, which indicates
        /// what scan modes are currently available for the application.
        /// </summary>
        public ReadOnlyCollection<string> ScanModeLegalSetLocalized
        {
            get
            {
                if (_scanModeLegalSetLocalized == null)
                {
                    InitializeModeSets();
                }
                return _scanModeLegalSetLocalized;
            }
        }

        /// <summary>
        /// A collection of names for the available scanners.  This includes both
        /// real (attached) scanners and demo scanners.
        /// </summary>
        public ReadOnlyCollection<string> AvailableScanners
        {
            get
            {
                if (_scanners == null)
                {
                    // Lazily cached but never cleared by ResetSpecs, so it keeps the list from the
                    // first read.
                    _scanners = GetPropertyLegalSet<string>(
                        "galretiaScannerProp_propScanner", true);
                }

                return _scanners;
            }
        }

        /// <summary>
        /// A collection of handles for the available scanners.
        /// </summary>
        /// <remarks>This can be passed as a scanner "name" as input to pick a different scanner
        /// at startup/shutdown.</remarks>
        public ReadOnlyCollection<int> AvailableScannerHandles
        {
            get
            {
                // Also cached for the object's lifetime; it is not refreshed by ResetSpecs.
                if (_scannerHandles == null)
                {
                    _scannerHandles = GetPropertyLegalSet<int>(
                        "galretiaScannerProp_propScannerHandle");
                }

                return _scannerHandles;
            }
        }

        /// <summary>
        /// Maintain the current fixed resolution settings.
        /// Populated when setting scan res
        /// </summary>
        private List<int> _FixedResolutions = new List<int>();

        /// <summary>
        /// Current fixed resolution settings.
        /// </summary>
        public ReadOnlyCollection<int> FixedResolutions
        {
            get
            {
                // An empty list triggers a re-query, so if no legal value lies in the DPI range,
                // every get queries the TaskEngine again.
                if(_FixedResolutions.Count == 0)
                {
                    SetFixedResolutions();
                }

                // A new wrapper over the same list, so a later SetFixedResolutions shows through
                // earlier wrappers.
                return new ReadOnlyCollection<int>(_FixedResolutions);
            } 
        }

#endregion Public Properties

#region internal interface

        /// <summary>
        /// Resets the TaskEngine for a resolution method change.
        /// </summary>
        /// <param name="resMethod">The resolution method that will be requested.</param>
        internal void ResetResolutionSpecs(RESOLUTIONMETHOD resMethod)
        {
            // Anything changing the DPI can change the list of valid scan DPI, which
            // we track in the TaskEngine DPI property.  TaskEngine DPI also depends on
            // scan mode, so set that back first (if different), then change the DPI mode,
            // then query the DPI, and lastly put the scan mode back (if different).

            string originalMode = (string)GetProperty("galretiaScannerProp_propScanMode");

            // The target mode is the one last set through CurrentScanMode, which is BWTHRESHOLD's
            // enum default until it is set.
            string currentMode = ScanModeToScanModeString(_currentScanMode);

            // The device's own mode is switched only when it differs, which saves two property
            // writes in the common case.
            if (originalMode != currentMode)
            {
                SetProperty("galretiaScannerProp_propScanMode", currentMode);
            }

            // The DPI mode must be set before the range read below, because the DPI range depends
            // on it.
            SetProperty("galretiaScannerProp_propDPIMode",
                ResolutionMethodToResolutionMethodString(resMethod));

            int unused;
            // Only min and max are kept; the increment is discarded.
            GetPropertyRange<int>("galretiaScannerProp_propDPI", out _MinResX, out _MaxResX, out unused);

            // The valid methods are re-read while the target mode is active, before the original
            // mode is restored.
            SetValidResolutionMethods();

            // The device is put back in the mode it had on entry, so this call leaves scan mode
            // unchanged but leaves the new DPI mode in place.
            if (originalMode != currentMode)
            {
                SetProperty("galretiaScannerProp_propScanMode", originalMode);
            }
        }

        /// <summary>
        /// Indicates the scan mode the resolution properties are set up for.
        /// </summary>
        internal SCANMODE CurrentScanMode
        {
            set
            {
                // The field is stored before the reset so that ResetResolutionSpecs, called later,
                // targets this mode.
                _currentScanMode = value;
                string originalMode = (string)GetProperty("galretiaScannerProp_propScanMode");
                string mode = ScanModeToScanModeString(value);

                if (originalMode != mode)
                {
                    SetProperty("galretiaScannerProp_propScanMode", mode);
                }

                // Runs with the target mode active, so DPI range, fixed resolutions and defaults
                // describe that mode. Passing false keeps user edits whose changed flags are set.
                ResetSpecs(false);

                // The device's original mode is restored afterwards; only the cached specs reflect
                // the new mode.
                if (originalMode != mode)
                {
                    SetProperty("galretiaScannerProp_propScanMode", originalMode);
                }
            }
        }

        /// <summary>
        /// Converts GalretiaScanner.ScanMode to the Task Engine string used
        /// as a value for scan mode.
        /// </summary>
        /// <param name="mode">The scan mode to convert.</param>
        /// <returns>The string value used to set scan mode.</returns>
        internal static string ScanModeToScanModeString(SCANMODE mode)
        {
            switch (mode)
            {
                case SCANMODE.BWTHRESHOLD:
                    return "ModeBWThreshold";

                case SCANMODE.BWADAPTIVE:
                    return "ModeBWAdaptive";

                case SCANMODE.COLOR24BIT:
                    return "ModeRGB24bit";

                case SCANMODE.COLORINDEXED:
                    return "ModeRGB8bitIndexed";

                case SCANMODE.GRAYTONE:
                    return "ModeGraytone";

                // An unknown enum value is logged and sent as graytone rather than failing.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.WARNING, String.Format(
                         CultureInfo.InvariantCulture,
                         "Invalid scan mode {0}.", mode));

                    return "ModeGraytone";
            }
        }

        /// <summary>
        /// Gets a user string describing the scanner's current state, as indicated by the
        /// ScanStatus argument.
        /// </summary>
        /// <param name="sst">The scanner status to describe.</param>
        /// <returns>A string describing the scanner's current condition.</returns>
        internal static string ScannerStateToString(TaskEngineWrapper.ScanStatus sst)
        {
            switch (sst)
            {
                case ScanStatus.ProgrammingMode:
                    return Resource.ScannerProgramming;
                case ScanStatus.Initializing:
                    return Resource.ScannerInitializing;
                case ScanStatus.WarmingUp:
                    return Resource.ScannerWarmingUp;
                case ScanStatus.Ready:
                    // This state uses a fixed English string; the other states use resources.
                    return "Scanner is ready";
                case ScanStatus.Error:
                    return Resource.ScannerError;
                case ScanStatus.TestMode:
                    return Resource.ScannerTestMode;
                case ScanStatus.SelfTest:
                    return Resource.ScannerSelfTestMode;
                case ScanStatus.Calibrating:
                    return Resource.ScannerCalibrating;
                case ScanStatus.AutoAdjusting:
                    return Resource.ScannerAdjusting;
                case ScanStatus.Standby:
                    return Resource.ScannerSleep;
                // The default shares the Unknown branch, so any status value not listed maps to
                // the unknown-state text.
                default:
                case ScanStatus.Unknown:
                    return "Scanner is in unknown state";
            }
        }

        /// <summary>
        /// Converts GalretiaScanner.RESOLUTIONMETHOD to the Task Engine string used
        /// as a value for resolution method.
        /// </summary>
        /// <param name="method">The resolution method to convert.</param>
        /// <returns>The string value used to set resolution method.</returns>
        internal static string ResolutionMethodToResolutionMethodString(RESOLUTIONMETHOD method)
        {
            switch (method)
            {
                case RESOLUTIONMETHOD.ANTIALIASING:
                    return "DPIModeAntialiasing";

                case RESOLUTIONMETHOD.NORMAL:
                    return "DPIModeNormal";

                case RESOLUTIONMETHOD.TURBO:
                    return "DPIModeTurbo";

                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.WARNING, String.Format(
                        CultureInfo.InvariantCulture,
                        "Invalid resolution method {0}.",
                        method));

                    return "DPIModeNormal";
            }
        }

        /// <summary>
        /// Indicates if the output drawer is in its extended position.
        /// </summary>
        internal bool IsPaperGuideInExtendedPosition
        {
            get
            {
                // An unsupported property is reported as not extended.
                if (false == IsPropertySupported("galretiaScannerProp_propPaperGuidePosition"))
                    return false; // don't know what it is!

                int state = (int)GetProperty("galretiaScannerProp_propPaperGuidePosition");
                // Only the value 1 counts as extended; any other value is not extended.
                if (state == 1)
                    return true;
                return false; // otherwise not extended
            }
        }

        /// <summary>
        /// Checks if media is loaded in the paper path of the scanner (even if it's not being scanned)
        /// </summary>
        /// <param name="bIncludeCheckMoving">Include check loaded and moving(scanning) in this status</param>
        /// <returns>Success - true/ Error - false</returns>
        public bool IsMediaPresent(bool bIncludeCheckMoving)
        {
            int scannerStatus;

            using (new LogRegion())
            {
                // A single live status read, using the same codes as
                // IsScannerReadyForWriteBufferCommand.
                scannerStatus = (int)TE.GetProperty("galretiaScannerProp_propOriginalStatus");
                switch (scannerStatus)
                {
                    // These codes mean no media: 19 is a jam per IsPaperJam and 36 is scanning per
                    // IsScanning, so media in either state is not reported as present.
                    case 0:
                    case 19:
                    case 36:
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.INFORMATION, "Media status is: " + scannerStatus.ToString(CultureInfo.InvariantCulture));
                        return false;
                    case 32:
                    case 33:
                    case 34:
                    case 35:
                        //media is loaded and we want to know about this since we do not want to
                        //try and reload or move media automatically when loading media that is
                        //already loaded
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.INFORMATION, "Media status is: " + scannerStatus.ToString(CultureInfo.InvariantCulture));
                        // With moving media included, these codes count as absent so that the
                        // caller's media-source change goes ahead.
                        if (bIncludeCheckMoving)
                        {
                            //if include moving media we treat this as if media is not present and set to true the request to change the media source.
                            return false;
                        }
                        else
                            return true;
                    // Every other code, including unknown ones, counts as media present.
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Checks if paper jam ocurred.
        /// </summary>
        /// <returns>Success - true/ Error - false</returns>
        public bool IsPaperJam()
        {
            int scannerStatus;

            using (new LogRegion())
            {
                scannerStatus = (int)TE.GetProperty("galretiaScannerProp_propOriginalStatus");
                switch (scannerStatus)
                {
                    // Only code 19 counts as a jam.
                    case 19:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Checks if scanner is scanning.
        /// </summary>
        /// <returns>Success - true/ Error - false</returns>
        public bool IsScanning()
        {
            int scannerStatus;

            using (new LogRegion())
            {
                scannerStatus = (int)TE.GetProperty("galretiaScannerProp_propOriginalStatus");
                switch (scannerStatus)
                {
                    // Only code 36 counts as scanning.
                    case 36:
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.INFORMATION, "Media status is: " + scannerStatus.ToString());
                        return true;
                    default:
                        return false;
                }
            }

        }

        /// <summary>
        /// To be called when TaskEngine changes.
        /// </summary>
        /// <param name="bNewScanner">
        /// Indicates whether a new scanner is being selected.  If
        /// the same scanner is being reset (maybe because scan mode or
        /// DPI mode changed), this parameter should be false.
        /// </param>
        internal void ResetSpecs(bool bNewScanner)
        {
            // These capability reads run on every reset, including mode changes, not just when a
            // new scanner is selected.
            _iColorSupport = (int)TE.GetProperty("galretiaScannerProp_naColorSupport");
            // A mono scanner forces ColorSpace back to 0, overriding any value set earlier.
            if (_iColorSupport == 0)
            {
                _iColorSpace = 0;
            }

            _bFastBatchModeSupported = ((int)TE.GetProperty("galretiaScannerProp_naIsFastBatchModeSupported") == 1);

            _Generation = (int)TE.GetProperty("galretiaScannerProp_naGeneration");

            if (IsPropertySupported("galretiaScannerProp_naGammaSlopeLimit"))
            {
                object val = TE.GetProperty("galretiaScannerProp_naGammaSlopeLimit");
                // The device reports thousandths; for example, 2500 becomes a limit of 2.5.
                _gammaSlopeLimit = (int)val / 1000.0;
            }
            else
            {
                _gammaSlopeLimit = 0;
            }

            if (IsPropertySupported("galretiaScannerProp_naDeviceFeatureStorage"))
            {
                object val = TE.GetProperty("galretiaScannerProp_naDeviceFeatureStorage");
                // Any non-zero value means a disk is present; this feeds the firmware rule in
                // SupportNoFlashPaperAdjust.
                _hardiskScanner = ((int)val == 0) ? false : true;
            }
            else
            {
                _hardiskScanner = false;
            }
       
            // Get firmware revision.
            string phrase = (string)TE.GetProperty("galretiaScannerProp_saFirmwareRevision");
            // An empty string gives revision 0. Int32.Parse throws on text that is not a plain
            // number, which aborts the rest of the reset.
            if (0 == phrase.Length)
                _firmwareRevision = 0;
            else
                _firmwareRevision = Int32.Parse(phrase.Trim());

            _NumberOfCameras = (int)TE.GetProperty("galretiaScannerProp_naNumberOfCameras");

            // The raw value is kept in 1/1200 inch and converted only when MaxWidth is read.
            _MaxWidth = (int)TE.GetProperty("galretiaScannerProp_naMaxScanWidth");

            // This calls TE directly, not the base class helper used by the other capability
            // checks.
            _LoadNumberSupported = TE.IsPropertySupported("galretiaScannerProp_propNumberOfLoads");

            _PhysResX = (int)TE.GetProperty("galretiaScannerProp_naPhysicalDpiX");

            _PhysResY = (int)TE.GetProperty("galretiaScannerProp_naPhysicalDpiY");

            int unused;
            // Read before SetFixedResolutions below, which filters the legal set against this
            // min/max.
            GetPropertyRange<int>("galretiaScannerProp_propDPI",
                out _MinResX, out _MaxResX, out unused);

            ResetALE(bNewScanner);

            ResetEHA(bNewScanner);

            ResetHighQuality(bNewScanner);

            // The image-adjust ranges are read only for a new scanner; a mode change keeps them.
            if (bNewScanner)
            {
                BrightnessRange.GetPropertyRange(TE, "galretiaScannerProp_propBrightness");
                ContrastRange.GetPropertyRange(TE, "galretiaScannerProp_propContrast");
                GammaRange.GetPropertyRange(TE, "galretiaScannerProp_propGammaValue");
                WhitePointRange.GetPropertyRange(TE, "galretiaScannerProp_propWhitePoint");
                BlackPointRange.GetPropertyRange(TE, "galretiaScannerProp_propBlackPoint");
                EnhanceWhiteRange.GetPropertyRange(TE, "galretiaScannerProp_propDummyCLCEnhanceWhite");
                EnhanceBlackRange.GetPropertyRange(TE, "galretiaScannerProp_propDummyCLCEnhanceBlack");
                UnsharpRadiusRange.GetPropertyRange(TE, "galretiaScannerProp_propUnsharpRadius");
                UnsharpIntensityRange.GetPropertyRange(TE, "galretiaScannerProp_propUnsharpIntensity");
                UnsharpThresholdRange.GetPropertyRange(TE, "galretiaScannerProp_propUnsharpThreshold");
                SmoothenRange.GetPropertyRange(TE, "galretiaScannerProp_propBlur");
                SaturationRange.GetPropertyRange(TE, "galretiaScannerProp_propSaturation");
                BwThresholdRange.GetPropertyRange(TE, "galretiaScannerProp_propThreshold");
                BwAdaptiveLevelRange.GetPropertyRange(TE, "galretiaScannerProp_propBWAdaptiveLevel");
                DespeckleRange.GetPropertyRange(TE, "galretiaScannerProp_Despeckle");
                HolefillRange.GetPropertyRange(TE, "galretiaScannerProp_Holefill");
            }

            // Stitch support must be reset before the pair ranges. The pairs must run in AB, BC,
            // CD, DE, EF order, because each later pair narrows the shared min/max left by the
            // earlier ones.
            ResetIsCustomStitchingSupported();
            ResetExtendedStitchOffsetCameraAB(bNewScanner);
            ResetExtendedStitchOffsetCameraBC(bNewScanner);
            ResetExtendedStitchOffsetCameraCD(bNewScanner);
            ResetExtendedStitchOffsetCameraDE(bNewScanner);
            ResetExtendedStitchOffsetCameraEF(bNewScanner);


            ResetVertAdjFactor(bNewScanner);
            ResetHorizAdjFactor(bNewScanner);

            ResetMediaLoadTimeout(bNewScanner);
            ResetMediaLoadMode(bNewScanner);
            ResetFastLoad(bNewScanner);
            ResetSoftLoad(bNewScanner);

            ResetMediaOffsetTop(bNewScanner);
            ResetMediaOffsetLeft(bNewScanner);
            ResetMediaOffsetBottom(bNewScanner);

            ResetScanSpeed(bNewScanner);
            ResetScanSpeedAbs(bNewScanner);

            ResetAlignment(bNewScanner);

            // The type is read only for a new scanner. A mode reset keeps it, so ScannerType does
            // not re-query.
            if (bNewScanner)
            {
                _ScannerType = (int)TE.GetProperty("galretiaScannerProp_naType");
            }

            // After the DPI range above, so the methods and fixed resolutions reflect the current
            // mode.
            SetValidResolutionMethods();

            SetFixedResolutions();

            if (bNewScanner)
            {
                // Read only for a new scanner, like the scanner type.
                _SupportNoFlashPaperAdjust = (int)TE.GetProperty("galretiaScannerProp_naIsNoFlashPaperAdjustSupported");
            }

            // These caches were filled under the previous mode or scanner; clearing them forces a
            // re-read on next use.
            _scanModes = null;
            _scanDpiLegalSet = null;
            _scanModeLegalSet = null;
            _scanModeLegalSetLocalized = null;
        }

        private void ResetAlignment(bool bNewScanner)
        {
            if (IsPropertySupported("TE_AlignmentAngle"))
            {
                if (bNewScanner)
                {
                    // The range is fetched only for a new scanner; a mode reset keeps the previous
                    // range.
                    GetPropertyRange<double>("TE_AlignmentAngle",
                        out _minAlignment, out _maxAlignment, out _incAlignment);
                }

                // An increment below 1e-4, including 0 or an unreported one, is replaced with 0.1
                // so callers stepping through the range always move.
                if (_incAlignment < 1e-4)
                {
                    _incAlignment = 0.1;
                }
            }
            else
            {
                _minAlignment = 0;
                _maxAlignment = 0;
                _incAlignment = 0;
            }
        }

        private void ResetScanSpeedAbs(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propScanSpeedAbs"))
            {
                _bScanSpeedLimitAbsSupported = true;
                if (bNewScanner)
                {
                    GetPropertyRange<double>("galretiaScannerProp_propScanSpeedAbs",
                        out _minScanSpeedLimitAbs, out _maxScanSpeedLimitAbs, out _incScanSpeedLimitAbs);
                    // Current and default are read separately; the device default may differ from
                    // the value in effect at selection time.
                    _scanSpeedLimitAbs = (double)GetProperty("galretiaScannerProp_propScanSpeedAbs");
                    _scanSpeedLimitAbsDef = (double)GetDefaultValue("galretiaScannerProp_propScanSpeedAbs");
                }
                else
                {
                    // A mode reset keeps a user edit until it is written, and otherwise restores
                    // the default.
                    if (_scanSpeedLimitAbsChanged == false)
                    {
                        _scanSpeedLimitAbs = _scanSpeedLimitAbsDef;
                    }
                }

                // A maximum of 0 or below means no usable range, so support is turned off even
                // though the property exists.
                if (0.0 >= _maxScanSpeedLimitAbs)
                {
                    _bScanSpeedLimitAbsSupported = false;
                }
            }
            else
            {
                _bScanSpeedLimitAbsSupported = false;
                _scanSpeedLimitAbs = _scanSpeedLimitAbsDef;
                _minScanSpeedLimitAbs = 0;
                _maxScanSpeedLimitAbs = 0;
                _incScanSpeedLimitAbs = 0;
            }
        }

        private void ResetScanSpeed(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propScanSpeed"))
            {
                _bScanSpeedLimitSupported = true;
                if (bNewScanner)
                {
                    GetPropertyRange<int>("galretiaScannerProp_propScanSpeed",
                        out _minScanSpeedLimit, out _maxScanSpeedLimit, out _incScanSpeedLimit);
                    _scanSpeedLimit = (int)GetProperty("galretiaScannerProp_propScanSpeed");
                    // The value in effect at selection time becomes the default; there is no
                    // separate default query, unlike the absolute speed.
                    _scanSpeedLimitDef = _scanSpeedLimit;
                }
                else
                {
                    if (_scanSpeedLimitChanged == false)
                    {
                        _scanSpeedLimit = _scanSpeedLimitDef;
                    }
                }
            }
            else
            {
                _bScanSpeedLimitSupported = false;
                _scanSpeedLimit = _scanSpeedLimitDef; // make method UpdateChangedFlashParameters() not do anything with it
                _minScanSpeedLimit = 0;
                // These are placeholder bounds for an unsupported scanner: 0 to 100 in steps of 1,
                // so range-driven controls still get a sane span.
                _maxScanSpeedLimit = 100;
                _incScanSpeedLimit = 1;
            }
        }

        private void ResetHighQuality(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propHighQuality"))
            {
                if (bNewScanner)
                {
                    // Current and default both start from the device value when a scanner is
                    // selected.
                    _bHQDef = bHQ = (bool)GetProperty("galretiaScannerProp_propHighQuality");
                    _bHQSupported = true;
                }
                else
                {
                    // On a mode reset, an unchanged HQ value becomes the new default; an edited
                    // value keeps its pending write and the old default.
                    if (_bHQChanged == false)
                    {
                        _bHQDef = bHQ;
                    }
                }
            }
            else
            {
                _bHQSupported = false;
                _bHQDef = bHQ = false;
            }
        }

        private void ResetALE(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propALE"))
            {
                if (bNewScanner)
                {
                    // Any non-zero device value means on.
                    _bALEDef = bALE = ((int)GetProperty("galretiaScannerProp_propALE") == 0) ? false : true;
                    // Support comes from the lens-correction capability, not from the property
                    // merely existing.
                    _bALESupported = ((int)GetProperty("galretiaScannerProp_naLensCorrection") == 0) ? false : true;
                }
                else
                {
                    // The same rule as HQ: an unedited value is adopted as the default on a mode
                    // reset.
                    if (_bALEChanged == false)
                    {
                        _bALEDef = bALE;
                    }
                }
            }
            else
            {
                _bALESupported = false;
                _bALEDef = bALE = false;
            }
        }

        private void ResetEHA(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propEHA"))
            {
                if (bNewScanner)
                {
                    _bEHADef = bEHA = ((int)GetProperty("galretiaScannerProp_propEHA") == 0) ? false : true;

                    // EHA requires ALE be supported
                    _bEHASupported = ((int)GetProperty("galretiaScannerProp_naLensCorrection") == 0) ? false : true;
                }
                else
                {
                    if (_bEHAChanged == false)
                    {
                        _bEHADef = bEHA;
                    }
                }
            }
            else
            {
                _bEHASupported = false;
                _bEHADef = bEHA = false;
            }
        }

        private void ResetIsCustomStitchingSupported()
        {
            // Only the value 1 enables custom stitching. In both branches the defaults are thick
            // on and thin off, and the current thin/thick values are not reset here.
            if ((int)GetProperty("galretiaScannerProp_naIsCustomStitchingSupported") == 1)
            {
                _stitchThinSupported = true;
                _stitchThickSupported = true;

                _stitchThickDef = true;
                _stitchThinDef = false;
            }
            else
            {
                _stitchThinSupported = _stitchThickSupported = false;

                _stitchThickDef = true;
                _stitchThinDef = false;
            }
        }

        private void ResetExtendedStitchOffsetCameraAB(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propExtendedStitchOffsetCameraAB"))
            {
                _stitchABSupported = true;
                if (bNewScanner)
                {
                    GetPropertyRange<int>("galretiaScannerProp_propExtendedStitchOffsetCameraAB",
                        out _minStitchAB, out _maxStitchAB, out _incStitchAB);
                    // The device value at selection time is both the current value and the
                    // default.
                    _stitchAB = _stitchABDef = (int)GetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraAB");
                }
                else
                {
                    // A mode reset restores the default only if the user has not edited the value;
                    // a pending edit survives until it is written.
                    if (_stitchABChanged == false)
                    {
                        _stitchAB = _stitchABDef;
                    }
                }
            }
            else
            {
                _stitchABSupported = false;
                // With no support, the range and values are all zero, which the later pairs then
                // intersect with.
                _minStitchAB = _maxStitchAB = _incStitchAB = _stitchAB = _stitchABDef = 0;
            }

        }

        private void ResetExtendedStitchOffsetCameraBC(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propExtendedStitchOffsetCameraBC"))
            {
                _stitchBCSupported = true;
                if (bNewScanner)
                {
                    GetPropertyRange<int>("galretiaScannerProp_propExtendedStitchOffsetCameraBC",
                        out _minStitchBC, out _maxStitchBC, out _incStitchBC);
                    _stitchBC = _stitchBCDef = (int)GetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraBC");

                    // This narrows AB and BC to their common range. For example, AB -10..10 and BC
                    // -8..12 both become -8..10.
                    if (_minStitchAB < _minStitchBC)
                    {
                        _minStitchAB = _minStitchBC;
                    }
                    else
                    {
                        _minStitchBC = _minStitchAB;
                    }

                    if (_maxStitchAB > _maxStitchBC)
                    {
                        _maxStitchAB = _maxStitchBC;
                    }
                    else
                    {
                        _maxStitchBC = _maxStitchAB;
                    }
                }
                else
                {
                    if (_stitchBCChanged == false)
                    {
                        _stitchBC = _stitchBCDef;
                    }
                }
            }
            else
            {
                _stitchBCSupported = false;
                _minStitchBC = _maxStitchBC = _incStitchBC = _stitchBC = _stitchBCDef = 0;
            }
        }

        private void ResetExtendedStitchOffsetCameraCD(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propExtendedStitchOffsetCameraCD"))
            {
                _stitchCDSupported = true;
                if (bNewScanner)
                {
                    GetPropertyRange<int>("galretiaScannerProp_propExtendedStitchOffsetCameraCD",
                        out _minStitchCD, out _maxStitchCD, out _incStitchCD);
                    _stitchCD = _stitchCDDef = (int)GetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraCD");

                    // By this point AB and BC already share one range, so assigning from BC in the
                    // else branch equals assigning from AB.
                    if (_minStitchAB < _minStitchCD)
                    {
                        _minStitchAB = _minStitchBC = _minStitchCD;
                    }
                    else
                    {
                        _minStitchCD = _minStitchAB = _minStitchBC;
                    }

                    if (_maxStitchAB > _maxStitchCD)
                    {
                        _maxStitchAB = _maxStitchBC = _maxStitchCD;
                    }
                    else
                    {
                        _maxStitchCD = _maxStitchBC = _maxStitchAB;
                    }
                }
                else
                {
                    if (_stitchCDChanged == false)
                    {
                        _stitchCD = _stitchCDDef;
                    }
                }
            }
            else
            {
                _stitchCDSupported = false;
                _minStitchCD = _maxStitchCD = _incStitchCD = _stitchCD = _stitchCDDef = 0;
            }
        }

        private void ResetExtendedStitchOffsetCameraDE(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propExtendedStitchOffsetCameraDE"))
            {
                _stitchDESupported = true;
                if (bNewScanner)
                {
                    GetPropertyRange<int>("galretiaScannerProp_propExtendedStitchOffsetCameraDE",
                        out _minStitchDE, out _maxStitchDE, out _incStitchDE);
                    _stitchDE = _stitchDEDef = (int)GetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraDE");

                    // This extends the same intersection to DE, so all supported pairs end with
                    // one shared min and max.
                    if (_minStitchAB < _minStitchDE)
                    {
                        _minStitchAB = _minStitchBC = _minStitchCD = _minStitchDE;
                    }
                    else
                    {
                        _minStitchDE = _minStitchAB = _minStitchBC = _minStitchCD;
                    }

                    if (_maxStitchAB > _maxStitchDE)
                    {
                        _maxStitchAB = _maxStitchBC = _maxStitchCD = _maxStitchDE;
                    }
                    else
                    {
                        _maxStitchDE = _maxStitchCD = _maxStitchBC = _maxStitchAB;
                    }
                }
                else
                {
                    if (_stitchDEChanged == false)
                    {
                        _stitchDE = _stitchDEDef;
                    }
                }
            }
            else
            {
                _stitchDESupported = false;
                _minStitchDE = _maxStitchDE = _incStitchDE = _stitchDE = _stitchDEDef = 0;
            }
        }

        private void ResetExtendedStitchOffsetCameraEF(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propExtendedStitchOffsetCameraEF"))
            {
                _stitchEFSupported = true;
                if (bNewScanner)
                {
                    GetPropertyRange<int>("galretiaScannerProp_propExtendedStitchOffsetCameraEF",
                        out _minStitchEF, out _maxStitchEF, out _incStitchEF);
                    _stitchEF = _stitchEFDef = (int)GetProperty("galretiaScannerProp_propExtendedStitchOffsetCameraEF");

                    // This is the last step of the chain; afterwards AB through EF hold identical
                    // bounds when all are supported.
                    if (_minStitchAB < _minStitchEF)
                    {
                        _minStitchAB = _minStitchBC = _minStitchCD = _minStitchDE = _minStitchEF;
                    }
                    else
                    {
                        _minStitchEF = _minStitchAB = _minStitchBC = _minStitchCD = _minStitchDE;
                    }

                    if (_maxStitchAB > _maxStitchEF)
                    {
                        _maxStitchAB = _maxStitchBC = _maxStitchCD = _maxStitchDE = _maxStitchEF;
                    }
                    else
                    {
                        _maxStitchEF = _maxStitchDE = _maxStitchCD = _maxStitchBC = _maxStitchAB;
                    }
                }
                else
                {
                    if (_stitchEFChanged == false)
                    {
                        _stitchEF = _stitchEFDef;
                    }
                }
            }
            else
            {
                _stitchEFSupported = false;
                _minStitchEF = _maxStitchEF = _incStitchEF = _stitchEF = _stitchEFDef = 0;
            }
        }

        private void ResetVertAdjFactor(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propVertAdjFactor"))
            {
                _bVertAdjFactSupported = true;
                if (bNewScanner)
                {
                    int
                        iMin,
                        iMax,
                        iInc;

                    GetPropertyRange<int>("galretiaScannerProp_propVertAdjFactor",
                        out iMin, out iMax, out iInc);

                    // The device works in thousandths; for example, a range of 990..1010 step 1
                    // becomes 0.990..1.010 step 0.001.
                    _minVertAdjFact = (double)iMin / 1000;
                    _maxVertAdjFact = (double)iMax / 1000;
                    _incVertAdjFact = (double)iInc / 1000;
                    _vertAdjFact = (int)GetProperty("galretiaScannerProp_propVertAdjFactor") / 1000.0;
                    _vertAdjFactDef = _vertAdjFact;
                }
                else
                {
                    // A mode reset keeps a user edit until it is written, and otherwise restores
                    // the default.
                    if (_vertAdjFactChanged == false)
                    {
                        _vertAdjFact = _vertAdjFactDef;
                    }
                }
            }
            else
            {
                _bVertAdjFactSupported = false;
                // With no support, the value falls back to whatever default is left from the last
                // supported scanner, or 0 if there never was one.
                _vertAdjFact = _vertAdjFactDef;
            }
        }

        private void ResetHorizAdjFactor(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propHorizAdjFactor"))
            {
                _bHorizAdjFactSupported = true;
                if (bNewScanner)
                {
                    int
                        iMin,
                        iMax,
                        iInc;

                    GetPropertyRange<int>("galretiaScannerProp_propHorizAdjFactor",
                        out iMin, out iMax, out iInc);

                    // Thousandths, like the vertical factor; for example, a raw 1005 means 1.005.
                    _minHorizAdjFact = (double)iMin / 1000;
                    _maxHorizAdjFact = (double)iMax / 1000;
                    _incHorizAdjFact = (double)iInc / 1000;
                    _HorizAdjFact = (int)GetProperty("galretiaScannerProp_propHorizAdjFactor") / 1000.0;
                    _HorizAdjFactDef = _HorizAdjFact;
                }
                else
                {
                    if (_HorizAdjFactChanged == false)
                    {
                        _HorizAdjFact = _HorizAdjFactDef;
                    }
                }
            }
            else
            {
                _bHorizAdjFactSupported = false;
                _HorizAdjFact = _HorizAdjFactDef;
            }
        }

        private void ResetMediaLoadTimeout(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propMediaLoadTimeout"))
            {
                _bAutoPaperLoadDelaySupported = true;
                if (bNewScanner)
                {
                    int
                        iMin,
                        iMax,
                        iInc;

                    GetPropertyRange<int>("galretiaScannerProp_propMediaLoadTimeout",
                        out iMin, out iMax, out iInc);

                    // The device works in tenths of a second; for example, a range of 0..100 step
                    // 5 becomes 0..10 s step 0.5 s.
                    _minAutoLoadDelay = (double)iMin / 10;
                    _maxAutoLoadDelay = (double)iMax / 10;
                    _incAutoLoadDelay = (double)iInc / 10;
                    _autoPaperLoadDelay = (int)GetProperty("galretiaScannerProp_propMediaLoadTimeout") / 10.0;
                    _autoPaperLoadDelayDef = _autoPaperLoadDelay;
                }
                else
                {
                    // No changed flag exists because the setter writes at once; a mode reset
                    // restores the cached default here without writing it to the device.
                    _autoPaperLoadDelay = _autoPaperLoadDelayDef;
                }
            }
            else
            {
                _bAutoPaperLoadDelaySupported = false;
                _autoPaperLoadDelay = _autoPaperLoadDelayDef;
            }
        }

        private void ResetMediaLoadMode(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propMediaLoadMode"))
            {
                _bAutoPaperLoadSupported = true;
                if (bNewScanner)
                {
                    // Only the device value 2 counts as auto-load on, matching the 2/0 the setter
                    // writes.
                    _autoPaperLoadDef = _autoPaperLoad = ((int)GetProperty("galretiaScannerProp_propMediaLoadMode") == 2) ? true : false;
                }
                else
                {
                    // This restores only the cached value; the device keeps whatever the setter
                    // last wrote.
                    _autoPaperLoad = _autoPaperLoadDef;
                }
            }
            else
            {
                _bAutoPaperLoadSupported = false;
                _autoPaperLoad = _autoPaperLoadDef;
            }
        }

        private void ResetFastLoad(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propFastLoad"))
            {
                _bFastLoadSupported = true;
                if (bNewScanner)
                {
                    // Only 1 counts as on.
                    _fastLoadDef = _fastLoad = ((int)GetProperty("galretiaScannerProp_propFastLoad") == 1) ? true : false;
                }
                else
                {
                    _fastLoad = _fastLoadDef;
                }
            }
            else
            {
                _bFastLoadSupported = false;
                _fastLoad = _fastLoadDef;
            }
        }

        private void ResetSoftLoad(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propSoftLoad"))
            {
                _bSoftLoadSupported = true;
                if (bNewScanner)
                {
                    // Only 1 counts as on.
                    _softLoadDef = _softLoad = ((int)GetProperty("galretiaScannerProp_propSoftLoad") == 1) ? true : false;
                }
                else
                {
                    _softLoad = _softLoadDef;
                }
            }
            else
            {
                _bSoftLoadSupported = false;
                _softLoad = _softLoadDef;
            }
        }

        private void ResetMediaOffsetTop(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propMediaOffsetTop"))
            {
                _bTopOffsetSupported = true;
                if (bNewScanner)
                {
                    int
                        iMin,
                        iMax,
                        iInc;

                    GetPropertyRange<int>("galretiaScannerProp_propMediaOffsetTop",
                        out iMin, out iMax, out iInc);
                    // Bounds and the current value stay in raw 1/1200-inch device units; the
                    // properties convert them on read.
                    _minTopOffset = iMin;
                    _maxTopOffset = iMax;
                    _incTopOffset = iInc;
                    // The device value at selection time is both the default and the current
                    // offset.
                    _topOffsetDef = _topOffset = (int)GetProperty("galretiaScannerProp_propMediaOffsetTop");
                }
                else
                {
                    if (_topOffsetChanged == false)
                    {
                        _topOffset = _topOffsetDef;
                    }
                }
            }
            else
            {
                _bTopOffsetSupported = false;
                // With no support, the value keeps the last default; the range collapses to zero.
                _topOffset = _topOffsetDef;
                _minTopOffset = 0;
                _maxTopOffset = 0;
                _incTopOffset = 0;
            }
        }

        private void ResetMediaOffsetLeft(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propMediaOffsetLeft"))
            {
                _bLeftOffsetSupported = true;
                if (bNewScanner)
                {
                    int
                        iMin,
                        iMax,
                        iInc;

                    GetPropertyRange<int>("galretiaScannerProp_propMediaOffsetLeft",
                        out iMin, out iMax, out iInc);
                    _minLeftOffset = iMin;
                    _maxLeftOffset = iMax;
                    _incLeftOffset = iInc;
                    // The same raw 1/1200-inch storage as the top offset.
                    _leftOffsetDef = _leftOffset = (int)GetProperty("galretiaScannerProp_propMediaOffsetLeft");
                }
                else
                {
                    if (_leftOffsetChanged == false)
                    {
                        _leftOffset = _leftOffsetDef;
                    }
                }
            }
            else
            {
                _bLeftOffsetSupported = false;
                _leftOffset = _leftOffsetDef;
                _minLeftOffset = 0;
                _maxLeftOffset = 0;
                _incLeftOffset = 0;
            }
        }

        private void ResetMediaOffsetBottom(bool bNewScanner)
        {
            if (IsPropertySupported("galretiaScannerProp_propMediaOffsetBottom"))
            {
                _bBottomOffsetSupported = true;
                if (bNewScanner)
                {
                    int
                        iMin,
                        iMax,
                        iInc;

                    GetPropertyRange<int>("galretiaScannerProp_propMediaOffsetBottom",
                        out iMin, out iMax, out iInc);
                    _minBottomOffset = iMin;
                    _maxBottomOffset = iMax;
                    _incBottomOffset = iInc;
                    // The same raw 1/1200-inch storage as the top offset.
                    _bottomOffsetDef = _bottomOffset = (int)GetProperty("galretiaScannerProp_propMediaOffsetBottom");
                }
                else
                {
                    if (_bottomOffsetChanged == false)
                    {
                        _bottomOffset = _bottomOffsetDef;
                    }
                }
            }
            else
            {
                _bBottomOffsetSupported = false;
                _bottomOffset = _bottomOffsetDef;
                _minBottomOffset = 0;
                _maxBottomOffset = 0;
                _incBottomOffset = 0;
            }
        }

        private void SetValidResolutionMethods()
        {
            // Read for the DPI mode currently active on the device, which ResetResolutionSpecs
            // arranges before calling here.
            ArrayList settings = GetPropertySettings("galretiaScannerProp_propDPIMode");

            // The list is cleared in place so existing ValidResolutionMethods wrappers see the
            // update. The order is always Normal, Turbo, Antialiasing, whatever order the device
            // lists them in.
            _ValidResolutionMethods.Clear();

            if (settings.Contains("DPIModeNormal"))
            {
                _ValidResolutionMethods.Add(RESOLUTIONMETHOD.NORMAL);
            }

            if (settings.Contains("DPIModeTurbo"))
            {
                _ValidResolutionMethods.Add(RESOLUTIONMETHOD.TURBO);
            }

            if (settings.Contains("DPIModeAntialiasing"))
            {
                _ValidResolutionMethods.Add(RESOLUTIONMETHOD.ANTIALIASING);
            }
        }

        private void SetFixedResolutions()
        {
            // Uses the current device state and the DPI range that ResetSpecs or
            // ResetResolutionSpecs just loaded.
            ReadOnlyCollection<short> settings = GetPropertyLegalSet<short>(
                "galretiaScannerProp_propFixedResolutions");

            _FixedResolutions.Clear();            

            // Append to our list the values from the Legal Set queried above. 
            // The only exceptions are that if the Resolution is outside our Min/Max Range it's not added and if the Resolution is already in the list we don't want to add a duplicate.
            foreach(short sh in settings)
            {
                // Values outside the range or repeated are skipped. For example, a legal set of
                // 100, 200, 200, 1200 with range 150..600 yields only 200.
                if (sh >= ResolutionMinX && sh <= ResolutionMaxX && !_FixedResolutions.Contains(sh))
                   _FixedResolutions.Add(sh);
            }
        }

#endregion internal interface
    }
}
