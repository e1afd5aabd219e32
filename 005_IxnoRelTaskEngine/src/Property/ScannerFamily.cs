/*
 * Describes one scanner family as a fixed set of capability values plus a short label, all derived
 * from an eScannerFamilyType value. The internal constructor fills every property from a static
 * switch keyed on the family. Setters are private, so the values never change after construction.
 * CreateBelmetorScanner turns a raw integer from the scanner into a family and falls back to the
 * demo family when the number is not a defined enum member; CreateDemoScanner builds the demo
 * family directly. A family with no case in a switch gets that switch's default branch.
 */
using Galretia.Errors;
using GalretiaLog;
using Scanner.DataTypes;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace IxnoRel.TaskEngine.Property
{
    /// <summary>
    /// As a struct, default(ScannerFamily) skips the constructor and yields ID 0, a null Text,
    /// every flag false, MaxOversizeWidth 0 and ImageStitchingSupport None; only the constructor
    /// applies the switches.
    /// </summary>
    public struct ScannerFamily
    {
        /// <summary>
        /// None is 0, which is also what ImageStitchingSupport holds in default(ScannerFamily).
        /// </summary>
        public enum ImageStitchingType
        {
            /// <summary>
            /// Scannerfamily with no support for imagestitching.
            /// </summary>
            None = 0,
            /// <summary>
            /// ImageStitching type with support of two images, v1 (eFLEX).
            /// </summary>
            v1_eFLEX = 1,
            /// <summary>
            /// ImageStitching type with support of two images, v2 (Flatwing).
            /// </summary>
            v2_Flatwing = 2
        }

        /// <summary>
        /// Holds the enum value as an integer, so a family created from a defined raw number keeps
        /// that number; the demo fallback stores the demo family's number instead.
        /// </summary>
        public int ID { get; private set; }
        public string Text { get; private set; }
        public bool AllowTurboResolution { get; private set; }
        public bool AllowFreeEdition { get; private set; }
        public bool AllowCloudTask { get; private set; }
        /// <summary>
        /// Internal, unlike the other flags, and built from the same eTiger36/eTiger42 list as the
        /// free-edition and cloud flags.
        /// </summary>
        internal bool AllowMoveButtons { get; private set; }
        public bool AllowPaperLoad { get; private set; }
        public bool AllowAdvancedOptions { get; private set; }
        public bool AllowLiveAutoSize { get; private set; }
        /// <summary>
        /// Nonzero only for eeFlex and eFlatWing, the same two families that report image
        /// stitching; every other family gets 0.
        /// </summary>
        public double MaxOversizeWidth { get; private set; }
        public bool AllowRemoteControl { get; private set; }
        public bool AllowAutoLoadToggle { get; private set; }
        public bool HasThicknessSensor { get; private set; }
        /// <summary>
        /// This is to support v1 eFLEX and Flatwing back in the days when v2 was released
        /// </summary>
        public ImageStitchingType ImageStitchingSupport { get; private set; }
        /// <summary>
        /// Only Flatwing do this, the other one don't
        /// </summary>
        public bool RequiresReloadBeforeScan { get; private set; }

        /// <summary>
        /// Each property comes from its own switch, so a new enum member needs checking in every
        /// Get method. Without a case it gets UnknownFamily as text and whatever each default
        /// branch returns, e.g. turbo, paper load, advanced options and auto-load toggle all true.
        /// </summary>
        internal ScannerFamily(eScannerFamilyType family)
        {
            ID = (int)family;
            Text = GetFamilyText(family);
            AllowTurboResolution = GetAllowTurboResolution(family);
            AllowFreeEdition = GetAllowFreeEdition(family);
            AllowCloudTask = GetAllowCloud(family);
            AllowMoveButtons = GetAllowMoveButtons(family);
            AllowPaperLoad = GetAllowPaperLoad(family);
            AllowAdvancedOptions = GetAllowAdvancedScannerOptions(family);
            ImageStitchingSupport = GetImageStitchingSupport(family);
            AllowLiveAutoSize = GetAllowLiveAutoSize(family);
            MaxOversizeWidth = GetMaxOversizeWidth(family);
            AllowRemoteControl = GetAllowRemoteControl(family);
            AllowAutoLoadToggle = GetAllowAutoLoadToggle(family);
            HasThicknessSensor = GetHasThicknessSensor(family);
            RequiresReloadBeforeScan = GetRequiresReloadBeforeScan(family);
        }

        public static ScannerFamily CreateBelmetorScanner(int family)
        {
            // Enum.IsDefined rejects any integer that is not a declared member, so an unknown
            // number from the device never becomes an undefined enum value; it is logged at ERRORS
            // level and replaced by eDemoScanner.
            if (Enum.IsDefined(typeof(eScannerFamilyType), family))
            {
                var castIdAsFamily = (eScannerFamilyType)family;
                return new ScannerFamily(castIdAsFamily);
            }
            else
            {
                Log.WriteLine(Log.Level.ERRORS, $"Retrieved the family value {family} from the scanner, but it does not match any values in the SCANNERFAMILY enumeration");
                return new ScannerFamily(eScannerFamilyType.eDemoScanner);
            }
        }

        /// <summary>
        /// Gives the same result as the fallback branch of CreateBelmetorScanner.
        /// </summary>
        public static ScannerFamily CreateDemoScanner()
        {
            var value = eScannerFamilyType.eDemoScanner;
            return new ScannerFamily(value);
        }

        private static string GetFamilyText(eScannerFamilyType family)
        {
            // eNoSoftwareScanner and any value without a case share the UnknownFamily label, while
            // eDemoScanner has its own DEMO label.
            switch (family)
            {
                case eScannerFamilyType.eScanWing:
                    return "ScW44";

                /// XWing derivates
                case eScannerFamilyType.eXWing24:
                    return "XW24";

                case eScannerFamilyType.eXWing44:
                    return "XW44";

                /// LightWing derivates
                case eScannerFamilyType.eLightWingSUL:
                    return "LiW36";

                /// TopWing's
                case eScannerFamilyType.eTopWing42:
                    return "ToW42";

                /// SingWing's
                case eScannerFamilyType.eSingWing:
                    return "SiW36";

                /// eWing derivates
                case eScannerFamilyType.eEWing24:
                    return "EW24";

                case eScannerFamilyType.eEWing44:
                    return "EW44";

                /// LightWingx36 derivates
                case eScannerFamilyType.eLightWingSUL2:
                    return "LiW236";

                case eScannerFamilyType.eLightWing21:
                    return "LiW2136";

                case eScannerFamilyType.eLightWingSUL3:
                    return "LiW336";

                case eScannerFamilyType.eLightWing31:
                    return "LiW3136";

                case eScannerFamilyType.eDemoScanner:
                    return "DEMO";

                case eScannerFamilyType.eeFlex:
                    return "eFL18";

                case eScannerFamilyType.eDualLed24:
                    return "DuL24";

                case eScannerFamilyType.eDualLed36:
                    return "DuL36";

                case eScannerFamilyType.eDualLed44:
                    return "DuL44";

                case eScannerFamilyType.ePlastWing24:
                    return "PfW24";

                case eScannerFamilyType.ePlastWing36:
                    return "PfW36";

                case eScannerFamilyType.eFlatWing:
                    return "FtW18";

                case eScannerFamilyType.ePanda24:
                    return "Pan24";

                case eScannerFamilyType.ePanda36:
                    return "Pan36";

                case eScannerFamilyType.ePanda44:
                    return "Pan44";

                case eScannerFamilyType.eTiger36:
                    return "Tgr36";

                case eScannerFamilyType.eTiger42:
                    return "Tgr42";

                case eScannerFamilyType.eTiger60:
                    return "Tgr60";

                case eScannerFamilyType.eOrca24:
                    return "Orc24";

                case eScannerFamilyType.eOrca36:
                    return "Orc36";

                case eScannerFamilyType.eOrca44:
                    return "Orc44";

                case eScannerFamilyType.eTiger36WithCBV:
                    return "TgrV36";

                case eScannerFamilyType.eTiger42WithCBV:
                    return "TgrV42";

                case eScannerFamilyType.eTiger60WithCBV:
                    return "TgrV60";

                case eScannerFamilyType.eTiger42Daylight:
                    return "TgrDL42";

                case eScannerFamilyType.eTiger60Daylight:
                    return "TgrDL60";

                case eScannerFamilyType.eDolphin36:
                    return "Dol36";

                case eScannerFamilyType.eDolphin24:
                    return "Dol24";

                case eScannerFamilyType.eDolphin44:
                    return "Dol44";

                case eScannerFamilyType.ePluto42:
                    return "Plt42";

                case eScannerFamilyType.eNoSoftwareScanner:
                default:
                    return "UnknownFamily";
            }
        }

        private static bool GetAllowTurboResolution(eScannerFamilyType family)
        {
            // Ten families turn turbo off: eTopWing42, eeFlex and all eight Tiger variants, the
            // CBV and Daylight ones included; every other family, demo included, allows it.
            switch (family)
            {
                case eScannerFamilyType.eTopWing42:     /// NO TURBO
                case eScannerFamilyType.eeFlex:         /// NO TURBO
                case eScannerFamilyType.eTiger36:       /// NO TURBO
                case eScannerFamilyType.eTiger42:       /// NO TURBO
                case eScannerFamilyType.eTiger60:       /// NO TURBO
                case eScannerFamilyType.eTiger36WithCBV:    /// NO TURBO
                case eScannerFamilyType.eTiger42WithCBV:    /// NO TURBO
                case eScannerFamilyType.eTiger60WithCBV:    /// NO TURBO
                case eScannerFamilyType.eTiger42Daylight:   /// NO TURBO
                case eScannerFamilyType.eTiger60Daylight:    /// NO TURBO
                    return false;

                default:
                    return true;
            }
        }

        private static bool GetAllowFreeEdition(eScannerFamilyType family)
        {
            // True only for eTiger36 and eTiger42, so eTiger60 and the CBV and Daylight Tigers get
            // false; GetAllowCloud and GetAllowMoveButtons use the same two-family list, so the
            // three flags match for every family.
            switch (family)
            {
                case eScannerFamilyType.eTiger36:
                case eScannerFamilyType.eTiger42:
                    return true;

                default:
                    return false;
            }
        }

        private static bool GetAllowCloud(eScannerFamilyType family)
        {
            switch (family)
            {
                case eScannerFamilyType.eTiger36:
                case eScannerFamilyType.eTiger42:
                    return true;

                default:
                    return false;
            }
        }

        private static bool GetAllowMoveButtons(eScannerFamilyType family)
        {
            switch (family)
            {
                case eScannerFamilyType.eTiger36:
                case eScannerFamilyType.eTiger42:
                    return true;

                default:
                    return false;
            }
        }

        private static bool GetAllowPaperLoad(eScannerFamilyType family)
        {
            // Paper load is off for eeFlex, eFlatWing, ePluto42 and the demo family;
            // GetAllowAutoLoadToggle uses the same list without the demo family, so demo allows
            // the toggle but not paper load.
            switch (family)
            {
                case eScannerFamilyType.eeFlex:
                case eScannerFamilyType.eFlatWing:
                case eScannerFamilyType.ePluto42:
                case eScannerFamilyType.eDemoScanner:
                    return false;

                default:
                    return true;
            }
        }
        /// <summary>
        /// This needs to be updated if another original scanner family will support v1 eFLEX/Flatwing
        /// image stitching.
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        private static ImageStitchingType GetImageStitchingSupport(eScannerFamilyType family)
        {
            // Only eeFlex maps to v1 and only eFlatWing to v2; every other family, ePluto42 and
            // demo included, reports None.
            switch (family)
            {
                case eScannerFamilyType.eeFlex:
                    return ImageStitchingType.v1_eFLEX;
                case eScannerFamilyType.eFlatWing:
                    return ImageStitchingType.v2_Flatwing;
                default:
                    return ImageStitchingType.None;
            }
        }

        private static bool GetAllowAdvancedScannerOptions(eScannerFamilyType family)
        {
            // The demo family is the only one without advanced options.
            switch (family)
            {
                case eScannerFamilyType.eDemoScanner:
                    return false;
                default:
                    return true;
            }
        }

        internal static bool GetAllowLiveAutoSize(eScannerFamilyType family)
        {
            // Internal and static, so it can be asked about a family without building a
            // ScannerFamily; unlike GetAllowPaperLoad and GetAllowAdvancedScannerOptions, it
            // returns true for the demo family.
            switch (family)
            {
                /// Check for FSM capable scanners:
                case eScannerFamilyType.eScanWing:
                case eScannerFamilyType.eLightWing21:
                case eScannerFamilyType.eLightWing31:
                /// Check for feeder capable scanners
                case eScannerFamilyType.ePanda36:
                case eScannerFamilyType.ePanda44:
                case eScannerFamilyType.ePlastWing36:
                case eScannerFamilyType.eDolphin36:
                case eScannerFamilyType.eDolphin44:
                case eScannerFamilyType.ePluto42:
                case eScannerFamilyType.eDemoScanner:
                    return true;

                default:
                    return false;
            }
        }

        internal static double GetMaxOversizeWidth(eScannerFamilyType family)
        {
            // Returns 43200.0 for eeFlex and eFlatWing and 0.0 for all other families.
            switch (family)
            {
                case eScannerFamilyType.eeFlex:
                case eScannerFamilyType.eFlatWing:
                    /// If we want to limit the image length we can set the max width to anything smaller than 36 inch
                    return 43200.0d;

                default:
                    return 0.0d;
            }
        }

        internal static bool GetAllowRemoteControl(eScannerFamilyType family)
        {
            // For the thirteen listed families the answer is Environment.Is64BitProcess, so the
            // same family reports false in a 32-bit process; the Daylight Tigers are not listed
            // and get false in any process.
            switch (family)
            {
                case eScannerFamilyType.eTiger36:
                case eScannerFamilyType.eTiger42:
                case eScannerFamilyType.eTiger60:
                case eScannerFamilyType.eOrca24:
                case eScannerFamilyType.eOrca36:
                case eScannerFamilyType.eOrca44:
                case eScannerFamilyType.eDolphin24:
                case eScannerFamilyType.eDolphin36:
                case eScannerFamilyType.eTiger36WithCBV:
                case eScannerFamilyType.eTiger42WithCBV:
                case eScannerFamilyType.eTiger60WithCBV:
                case eScannerFamilyType.eDolphin44:
                case eScannerFamilyType.eDemoScanner:
                    return Environment.Is64BitProcess;

                default:
                    return false;
            }
        }

        internal static bool GetAllowAutoLoadToggle(eScannerFamilyType family)
        {
            // Same false list as GetAllowPaperLoad minus eDemoScanner; every other family may
            // toggle auto-load.
            switch (family)
            {
                case eScannerFamilyType.eeFlex:
                case eScannerFamilyType.eFlatWing:
                case eScannerFamilyType.ePluto42:
                    return false;
                default:
                    return true;
            }
        }

        private static bool GetHasThicknessSensor(eScannerFamilyType family)
        {
            // True for eTopWing42 and all eight Tiger variants, which is the no-turbo list without
            // eeFlex.
            switch (family)
            {
                case eScannerFamilyType.eTopWing42:
                case eScannerFamilyType.eTiger36:
                case eScannerFamilyType.eTiger42:
                case eScannerFamilyType.eTiger60:
                case eScannerFamilyType.eTiger36WithCBV:
                case eScannerFamilyType.eTiger42WithCBV:
                case eScannerFamilyType.eTiger60WithCBV:
                case eScannerFamilyType.eTiger42Daylight:
                case eScannerFamilyType.eTiger60Daylight:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Only flat wing need to reload (rescan paperstop) if hole diameter is changed
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        private static bool GetRequiresReloadBeforeScan(eScannerFamilyType family)
        {
            // eeFlex, which matches eFlatWing in paper load, auto-load toggle and oversize width,
            // returns false here.
            switch (family)
            {
                case eScannerFamilyType.eFlatWing:
                    return true;

                default:
                    return false;
            }
        }
    }
}
