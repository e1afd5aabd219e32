/*
 * Describes a scanner model from the numeric family value the scanner reports. The value is
 * checked against ScannerFamilyType, then mapped to a short display code and to capability flags.
 * Private lookup methods compute these once, in the constructor. Unknown values are logged and
 * replaced by DemoScanner, so instances built by the factories always carry a defined family. All
 * setters are private, so the values cannot be changed from outside the struct.
 */
using GalretiaLog;

namespace IxnoRel.TaskEngine
{
    public struct ScannerFamily
    {
        /// <summary>
        ///     The values and names of this enum correspond to the possible values
        ///     of the ScannerSoftware property.
        /// </summary>
        // ReSharper disable InconsistentNaming
        internal enum ScannerFamilyType
        {
            ScanWing = 0,
            XWing24,
            XWing44,
            LightWing,
            /// <summary>
            /// Numbering jumps here and at SingWing and Robusta. The skipped numbers 4, 6, 19–22
            /// and 28–253 are not defined members, so CreateBelmetorScanner turns them into
            /// DemoScanner.
            /// </summary>
            TopWing42 = 5,
            SingWing = 7,
            EWing24,
            EWing44,
            LightWing2,
            eFlex,
            DualLed24,
            DualLed44,
            LightWing3,
            PlastWing24,
            PlastWing36,
            GoldWing60,
            FlatWing,
            Robusta = 23,
            Panda24,
            Panda36,
            Panda44,
            DualLed36,
            /// <summary>
            /// Used both as the fallback for undefined input and by CreateDemoScanner.
            /// </summary>
            DemoScanner = 254,
            NoSoftwareScanner = 255
        }

        // ReSharper restore InconsistentNaming

        public enum ImageStitchingType
        {
            /// <summary>
            /// Chosen per family by GetImageStitchingSupport; only eFlex and FlatWing get a value
            /// other than None.
            /// </summary>
            None = 0,
            v1_eFLEX,
            v2_Flatwing
        }

        /// <summary>
        /// Holds the enum number. For undefined input it is 254, the DemoScanner value, not the
        /// number the scanner reported.
        /// </summary>
        public int ID { get; private set; }

        public string Text { get; private set; }

        public bool AllowTurboResolution { get; private set; }

        public bool AllowFreeEdition { get; private set; }

        public bool AllowCloudTask { get; private set; }

        internal bool AllowMoveButtons { get; private set; }

        public bool AllowPaperLoad { get; private set; }

        public bool AllowAdvancedOptions { get; private set; }

        public ImageStitchingType ImageStitchingSupport { get; private set; }

        /// <summary>
        /// Computes every field once from the family. Because this is a struct,
        /// default(ScannerFamily) skips this constructor and has ID 0, a null Text and all flags
        /// false.
        /// </summary>
        private ScannerFamily(ScannerFamilyType family)
        {
            ID = (int) family;
            Text = GetFamilyText(family);
            AllowTurboResolution = GetAllowTurboResolution(family);
            AllowFreeEdition = GetAllowFreeEdition(family);
            AllowCloudTask = GetAllowCloud(family);
            AllowMoveButtons = GetAllowMoveButtons(family);
            AllowPaperLoad = GetAllowPaperLoad(family);
            AllowAdvancedOptions = GetAllowAdvancedScannerOptions(family);
            ImageStitchingSupport = GetImageStitchingSupport(family);
        }

        public static ScannerFamily CreateBelmetorScanner(int family)
        {
            // IsDefined accepts only exact member values; for example 4 fails, is logged, and
            // yields a demo scanner.
            if (!System.Enum.IsDefined(typeof (ScannerFamilyType), family))
            {
                Log.WriteLine(Log.Level.Error,
                    "Retrieved the family value " + family +
                    " from the scanner, but it does not match any values in the SCANNERFAMILY enumeration");

                return new ScannerFamily(ScannerFamilyType.DemoScanner);
            }

            return new ScannerFamily((ScannerFamilyType) family);
        }

        public static ScannerFamily CreateDemoScanner()
        {
            return new ScannerFamily(ScannerFamilyType.DemoScanner);
        }

        /// <summary>
        /// LightWing3 and NoSoftwareScanner have no case here and fall to the default
        /// "UnknownFamily".
        /// </summary>
        private static string GetFamilyText(ScannerFamilyType family)
        {
            switch (family)
            {
                case ScannerFamilyType.ScanWing:
                    return "ScW44";
                case ScannerFamilyType.XWing24:
                    return "XW24";
                case ScannerFamilyType.XWing44:
                    return "XW44";
                case ScannerFamilyType.LightWing:
                    return "LiW36";
                case ScannerFamilyType.TopWing42:
                    return "ToW42";
                case ScannerFamilyType.SingWing:
                    return "SiW36";
                case ScannerFamilyType.EWing24:
                    return "EW24";
                case ScannerFamilyType.EWing44:
                    return "EW44";
                case ScannerFamilyType.LightWing2:
                    return "LiW236";
                case ScannerFamilyType.DemoScanner:
                    return "DEMO";
                case ScannerFamilyType.eFlex:
                    return "eFL18";
                case ScannerFamilyType.DualLed24:
                    return "DuL24";
                case ScannerFamilyType.DualLed36:
                    return "DuL36";
                case ScannerFamilyType.DualLed44:
                    return "DuL44";
                case ScannerFamilyType.PlastWing24:
                    return "PfW24";
                case ScannerFamilyType.PlastWing36:
                    return "PfW36";
                case ScannerFamilyType.GoldWing60:
                    return "GW60";
                case ScannerFamilyType.FlatWing:
                    return "FtW18";
                case ScannerFamilyType.Robusta:
                    return "Rub36";
                case ScannerFamilyType.Panda24:
                    return "Pan24";
                case ScannerFamilyType.Panda36:
                    return "Pan36";
                case ScannerFamilyType.Panda44:
                    return "Pan44";
                default:
                    return "UnknownFamily";
            }
        }

        private static bool GetAllowTurboResolution(ScannerFamilyType family)
        {
            // True for every family except TopWing42 and eFlex, including DemoScanner.
            return !(family == ScannerFamilyType.TopWing42 || family == ScannerFamilyType.eFlex);
        }

        /// <summary>
        /// This method and the next two return true for the same two families, PlastWing24 and
        /// PlastWing36, and false for all others.
        /// </summary>
        private static bool GetAllowFreeEdition(ScannerFamilyType family)
        {
            return family == ScannerFamilyType.PlastWing24 || family == ScannerFamilyType.PlastWing36;
        }

        private static bool GetAllowCloud(ScannerFamilyType family)
        {
            return family == ScannerFamilyType.PlastWing24 || family == ScannerFamilyType.PlastWing36;
        }

        private static bool GetAllowMoveButtons(ScannerFamilyType family)
        {
            return family == ScannerFamilyType.PlastWing24 || family == ScannerFamilyType.PlastWing36;
        }

        private static bool GetAllowPaperLoad(ScannerFamilyType family)
        {
            // False for eFlex, FlatWing, the three Panda models and DemoScanner. Every other
            // family, including NoSoftwareScanner, gets true.
            switch (family)
            {
                case ScannerFamilyType.eFlex:
                case ScannerFamilyType.FlatWing:
                case ScannerFamilyType.Panda24:
                case ScannerFamilyType.Panda36:
                case ScannerFamilyType.Panda44:
                case ScannerFamilyType.DemoScanner:
                    return false;
            }

            return true;
        }

        private static ImageStitchingType GetImageStitchingSupport(ScannerFamilyType family)
        {
            switch (family)
            {
                case ScannerFamilyType.eFlex:
                    return ImageStitchingType.v1_eFLEX;
                case ScannerFamilyType.FlatWing:
                    return ImageStitchingType.v2_Flatwing;
                default:
                    return ImageStitchingType.None;
            }
        }

        private static bool GetAllowAdvancedScannerOptions(ScannerFamilyType family)
        {
            // Only the three Panda models and DemoScanner are denied advanced options.
            switch (family)
            {
                case ScannerFamilyType.Panda24:
                case ScannerFamilyType.Panda36:
                case ScannerFamilyType.Panda44:
                case ScannerFamilyType.DemoScanner:
                    return false;
            }

            return true;
        }
    }
}
