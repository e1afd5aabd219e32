/*
 * Runs a color-calibration (CLC) wizard. It prints reference sheets to the configured printer,
 * scans a printed layout sheet back into a temporary CLC file, and saves a profile that points to
 * that file along with the user's ink level and color balance values. The constructor picks the
 * file-mode or scan-mode CLC manager and takes the shared printer, scanner and task-engine objects
 * from the business engine singleton. Each print method sets properties on that shared printer
 * interface, then hands a TransferOptions to the task engine. CreateProfile records
 * TemporaryFileOutputClc, the path ScanColorSheet writes, so the scan should finish first.
 * RestorePrinterProperties puts back only the quality afterwards.
 */
using GalretiaLog;
using Galretia.Errors;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.ExtensionMethods;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.Settings;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.Scanner;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading.Tasks;

namespace IxnoRel.StateMachine.ColorManagement
{
    public class GalretiaWizardCLC
    {
        private readonly ITaskEngine taskEngine;
        private readonly IPrinterPropertyInterface printerInterface;
        private readonly IScannerPropertyInterface scannerInterface;
        private readonly PrinterSettings printerSettings;
        private readonly GalretiaColorManagementClc colorManagementClc;
        /// <summary>
        /// Both images sit next to the executable and are printed unchanged through PrintFile.
        /// </summary>
        private readonly string FileInputGrayBalance = Path.Combine(LogicPaths.Executable, "GrayBalance.tif");
        private readonly string FileInputInkLevel = Path.Combine(LogicPaths.Executable, "InkLevel.tif");

        public GalretiaWizardCLC(bool fileMode)
        {
            // fileMode selects which CLC manager stores profiles and supplies PathClcFile, which
            // is used for the temporary scan output.
            colorManagementClc = fileMode ? BusinessEngine.Instance.FileOperations.ColorManagement.Clc : BusinessEngine.Instance.ScanOperations.ColorManagement.Clc;
            printerSettings = BusinessEngine.Instance.GeneralOperations.PrinterSettings;
            taskEngine = BusinessEngine.Instance.TaskEngine;
            scannerInterface = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface;
            printerInterface = BusinessEngine.Instance.GeneralOperations.PrinterPropertyInterface;
            // True when the scanner's LoadPositions flags include Center.
            UseCenterLoad = scannerInterface.LoadPositions.HasFlag(LoadPositionType.Center);
            PrinterName = printerSettings.Printer.Value;
            // The paper source from the printer settings is applied only when the driver reports
            // support for it.
            if (printerInterface.IsPaperSourceSupported)
            {
                printerInterface.PaperSource = printerSettings.PaperSource.Value;
            }
            // The default is sRGB when the printer accepts it, otherwise sGray. Callers can still
            // override PrinterColorSpace before printing, because every print method copies it to
            // the printer.
            if (printerInterface.ValidPrinterColorSpaces.Contains(PrinterColorSpaceType.SRGB))
            {
                PrinterColorSpace = PrinterColorSpaceType.SRGB;
            }
            else
            {
                PrinterColorSpace = PrinterColorSpaceType.SGray;
            }
        }

        /// <summary>
        /// Tries "Best", then "Enhanced", then the first hardcoded quality, matching
        /// case-insensitively against the Hardcoded names. It assigns the Localized name at the
        /// same index, so the two lists must be parallel. The third candidate always exists in the
        /// list, so a non-empty list always yields a match, while an empty Hardcoded list throws at
        /// index 0. For example, with Hardcoded ["Draft", "Normal", "best"], "Best" matches index
        /// 2, so Quality becomes Localized[2].
        /// </summary>
        private void SetBestQuality()
        {
            if (!printerInterface.IsQualitySupported)
            {
                return;
            }

            EnumerationResult<string> validQualities = printerInterface.ValidQualities;
            string[] preferredQualities = new string[]
            {
                "Best",
                "Enhanced",
                validQualities.Hardcoded[0]
            };
            for (int i = 0; i < preferredQualities.Length; i++)
            {
                string match = preferredQualities[i];
                int index = validQualities.Hardcoded.FindIndex((string x) => x.Equals(match, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                {
                    printerInterface.Quality = validQualities.Localized[index];
                    return;
                }
            }
        }

        /// <summary>
        /// Only quality is restored, using the localized settings value, because SetBestQuality
        /// assigns localized names. Media name, color space, ink level and job name keep whatever
        /// printing left on the interface.
        /// </summary>
        public void RestorePrinterProperties()
        {
            if (printerInterface.IsQualitySupported)
            {
                printerInterface.Quality = printerSettings.Quality.ValueLocalized;
            }
        }

        /// <summary>
        /// PrintFile scales this to 0..255 with integer arithmetic, and CreateProfile stores it
        /// unchanged.
        /// </summary>
        public int InkLevel { get; set; }

        /// <summary>
        /// The three balance values are not used for printing; CreateProfile copies them into the
        /// profile.
        /// </summary>
        public double BalanceRed { get; set; }

        public double BalanceGreen { get; set; }

        public double BalanceBlue { get; set; }

        public string MediaProfileName { get; set; }

        public bool Landscape { get; set; }

        public string PrinterName { get; private set; }

        /// <summary>
        /// True when the printer's driver-type property equals the given driver string, ignoring
        /// case.
        /// </summary>
        public bool IsBelmetorDriver => printerInterface.GetValue<string>("IMG_IO_P_DriverType").Equals("Galretia Printer Driver", StringComparison.OrdinalIgnoreCase);

        public bool SupportsInkLevel => printerInterface.IsSupported("IMG_IO_P_INKLEVEL");

        public bool SupportsMediaList => printerInterface.IsMediaNameSupported;

        /// <summary>
        /// ScanColorSheet writes here and CreateProfile stores it as the profile's file path; the
        /// path is the same on every call.
        /// </summary>
        public string TemporaryFileOutputClc => Path.Combine(colorManagementClc.PathClcFile, "Temp.clc");

        /// <summary>
        /// This layout text file is the print source for PrintColorSheet, the layout for
        /// ScanColorSheet, and the source of sheet dimensions in DetermineScanDimensions.
        /// </summary>
        private static string FileInputClcLayout => Path.Combine(LogicPaths.Executable, "SheetLayout.txt");

        /// <summary>
        /// Read only by PrintGrayBalanceSheet, where it becomes the CLC filter path.
        /// </summary>
        public string FileInputCLC { get; set; }

        public bool IsColorSystem
        {
            get
            {
                // The scanner is read from the business engine each time rather than through the
                // cached scannerInterface field.
                return BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.CanColor && printerInterface.IsColorPrinter;
            }
        }

        public PrinterColorSpaceType PrinterColorSpace { get; set; }
        public bool UseCenterLoad { get; private set; }

        public void Cancel()
        {
            taskEngine.CancelTransfer();
        }

        public Task<TaskError> PrintInkLevelSheet()
        {
            TransferOptions options = TransferOptions.Default;
            // An empty job name makes PrintFile build one from the image file name.
            return PrintFile(FileInputInkLevel, string.Empty, options);
        }

        public Task<TaskError> PrintGrayBalanceSheet()
        {
            return PrintGrayBalanceSheet(string.Empty);
        }

        public Task<TaskError> PrintGrayBalanceSheet(string printJobName)
        {
            TransferOptions options = TransferOptions.Default;
            // The gray balance sheet is printed through the CLC filter, so FileInputCLC must be
            // set before this call.
            options.filterOptions.clcOptions.path = FileInputCLC;
            return PrintFile(FileInputGrayBalance, printJobName, options);
        }

        public Task<TaskError> PrintColorSheet()
        {
            return PrintColorSheet(string.Empty);
        }

        /// <summary>
        /// Sets media, quality, color space and job name directly on the printer and then transfers
        /// the layout file as CLC_Layout, honoring Landscape. Unlike PrintFile, it does not set the
        /// ink-level property.
        /// </summary>
        public Task<TaskError> PrintColorSheet(string printJobName)
        {
            // The log region ends as soon as Transfer returns its task, which may be before the
            // transfer finishes.
            using (new LogRegion("PrintColorSheet"))
            {
                // printJobName must not be null, because its Length is read; an empty name is
                // replaced by one built from "CLC".
                if (printJobName.Length == 0)
                {
                    printJobName = PrinterSettings.CreateJobName("CLC");
                }

                if (printerInterface.IsMediaNameSupported)
                {
                    printerInterface.MediaName = MediaProfileName;
                }

                SetBestQuality();

                printerInterface.PrinterColorSpace = PrinterColorSpace;
                if (printerInterface.IsSupported("IMG_IO_P_JobName"))
                {
                    printerInterface.SetValue("IMG_IO_P_JobName", printJobName);
                }

                TransferOptions options = TransferOptions.Default;
                options.targetOptions.target = TransferTargetType.Printer;

                options.sourceOptions.source = TransferSourceType.File;
                options.sourceOptions.fileOptions.pathOptions.inputPath = FileInputClcLayout;
                options.sourceOptions.fileOptions.format = FileFormatType.CLC_Layout;
                options.sourceOptions.fileOptions.clcOptions.landscape = Landscape;
                options.transferType = TransferType.FileToPrinter;

                return taskEngine.Transfer(options);
            }
        }

        /// <summary>
        /// Fills the scanner source and filter settings, writes the accounting scan record, ensures
        /// the output folder exists, and then targets a CLC_Layout file writer. That writer uses
        /// the layout file and the temp folder to turn the scanned sheet into
        /// TemporaryFileOutputClc.
        /// </summary>
        public Task<TaskError> ScanColorSheet()
        {
            using (new LogRegion("ScanColorSheet"))
            {
                TransferOptions options = TransferOptions.Default;
                // This also reads the layout file for sheet dimensions, so a missing or malformed
                // SheetLayout.txt fails here, before any transfer starts.
                ClearScannerAdjustments(ref options);
                SetAccountingScanRecord();
                // Because multipage files are stored, this folder must exist
                FileUtility.CreateFolder(colorManagementClc.PathClcFile, true);

                // Target
                options.targetOptions.target = TransferTargetType.File1File;
                options.targetOptions.file1.fileFormat = FileFormatType.CLC_Layout;
                options.targetOptions.file1.baseOptions.outputPath = TemporaryFileOutputClc;
                options.targetOptions.file1.clcOptions.layoutFile = FileInputClcLayout;
                options.targetOptions.file1.clcOptions.tmpFolder = LogicPaths.Temp;
                options.targetOptions.file1.clcOptions.centerLoad = true;
                options.transferType = TransferType.Default;

                return taskEngine.Transfer(options);
            }
        }

        /// <summary>
        /// Builds a markup fragment with image type COLOR24BIT and scan type System and stores it
        /// on the scanner property before the scan starts.
        /// </summary>
        private void SetAccountingScanRecord()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("<imageType>{0}</imageType>", ScanModeType.COLOR24BIT.ToString());
            builder.AppendFormat("<scanType>{0}</scanType>", ScanType.System.ToString());
            scannerInterface.SetValue("galretiaScannerProp_propAccountingScanInfo", builder.ToString());
        }

        /// <summary>
        /// Builds a CLC profile titled with MediaProfileName, with ClcVersion 1 and no scanner. It
        /// returns the manager's SaveProfile result.
        /// </summary>
        public bool CreateProfile()
        {
            XmlProfile.XmlProfileColorManagement profile = new XmlProfile.XmlProfileColorManagement();
            profile.Type = ColorManagementProfileType.CLC;
            profile.Title = MediaProfileName;
            profile.FilePath = TemporaryFileOutputClc;
            profile.Printer = PrinterName;
            // Do not specify a scanner profile !
            profile.Scanner = string.Empty;

            profile.InkLevel = InkLevel;
            profile.BalanceRed = BalanceRed;
            profile.BalanceGreen = BalanceGreen;
            profile.BalanceBlue = BalanceBlue;
            profile.ClcVersion = 1;
            profile.PrinterColorSpace = PrinterColorSpace;

            return colorManagementClc.SaveProfile(profile);
        }

        /// <summary>
        /// Returns null when the printer has no media list, so callers must check for null.
        /// Otherwise it returns the printer's localized media names that are not already profile
        /// names, in printer order, compared case-sensitively. For example, media [Plain, Glossy,
        /// Matte] with profiles [Glossy] gives [Plain, Matte].
        /// </summary>
        public ReadOnlyCollection<string> GetValidNewMediaNames()
        {
            if (!SupportsMediaList)
            {
                return null;
            }

            IReadOnlyList<string> list = this.printerInterface.ValidMediaNames.Localized;
            ReadOnlyCollection<string> profileNames = colorManagementClc.GetValidProfileNames();

            List<string> stringList = new List<string>();
            foreach (string s in list)
            {
                if (!profileNames.Contains(s))
                {
                    stringList.Add(s);
                }
            }
            return new ReadOnlyCollection<string>(stringList);
        }

        /// <summary>
        /// Scans at most the first ten lines of the layout file. Only lines with exactly two space-
        /// or tab-separated tokens count. A SHEETHEIGHT line sets length and a SHEETWIDTH line sets
        /// width; each value is multiplied by 1.25, read as 1/1200 inch, and converted to the
        /// current scan unit. A missing key leaves its ref argument unchanged. For example,
        /// "SHEETWIDTH 8000" gives 10000 in 1/1200 inch.
        /// </summary>
        private void DetermineScanDimensions(ref double width, ref double length)
        {
            using (StreamReader reader = new StreamReader(FileInputClcLayout))
            {
                for (int i = 0; i < 10; ++i)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }

                    string[] split = line.Split(" \t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    if (split.Length != 2)
                    {
                        continue;
                    }

                    if (split[0].Equals("SHEETHEIGHT", StringComparison.OrdinalIgnoreCase))
                    {
                        // Turning a comma into a dot lets "8,5" and "8.5" both parse under the
                        // invariant culture; any other non-number throws FormatException.
                        split[1] = split[1].Replace(',', '.');
                        length = double.Parse(split[1], CultureInfo.InvariantCulture);
                        length = GalretiaUnits.Scan.ConvertToCurrent(length * 1.25, unitType.inchDiv1200);
                    }
                    else if (split[0].Equals("SHEETWIDTH", StringComparison.OrdinalIgnoreCase))
                    {
                        split[1] = split[1].Replace(',', '.');
                        width = double.Parse(split[1], CultureInfo.InvariantCulture);
                        width = GalretiaUnits.Scan.ConvertToCurrent(width * 1.25, unitType.inchDiv1200);
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the general scan settings and then forces 24-bit color and a resolution of
        /// at most 600 dpi. It sets a scan area derived from the layout sheet, the media offsets
        /// from settings, lookup-table and color-conversion values chosen by the scanner color
        /// space, and the original position from the eject method.
        /// </summary>
        private void ClearScannerAdjustments(ref TransferOptions options)
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            // Source
            options.sourceOptions.source = TransferSourceType.Scanner;
            options.sourceOptions.scannerOptions.ApplyGeneralScanSettings(scanOperations.ScannerSettings, scanOperations.ScannerPropertyInterface);

            options.sourceOptions.scannerOptions.colorDepth = ColorDepthType.COLORDEPTH_COLOR24;
            // For example, a physical resolution of 1200 gives 600, and 400 stays 400.
            options.sourceOptions.scannerOptions.Dpi = Math.Min(600, scanOperations.ScannerPropertyInterface.PhysicalRes);

            // Determine from input file how to scan the sheet:
            // Position should be as accurate as possible.
            // Therefor a recalculation of the settings-positions is done, based on the sheet-position.
            double width = scanOperations.ScannerPropertyInterface.MaxWidth;
            double length = 0.0;
            DetermineScanDimensions(ref width, ref length);
            // The X offset is computed from the final width, so the sheet's horizontal placement
            // follows the layout width.
            double offset = scanOperations.OriginalSettingsScan.CalculateOffsetX(width);

            // Values are converted from the current unit back to 1/1200 inch and truncated to int.
            options.sourceOptions.scannerOptions.xOffset = (int)GalretiaUnits.Scan.ConvertFromCurrent(offset, unitType.inchDiv1200);
            options.sourceOptions.scannerOptions.width = (int)GalretiaUnits.Scan.ConvertFromCurrent(width, unitType.inchDiv1200);
            options.sourceOptions.scannerOptions.yOffset = 0;
            options.sourceOptions.scannerOptions.length = (int)GalretiaUnits.Scan.ConvertFromCurrent(length, unitType.inchDiv1200);

            options.sourceOptions.scannerOptions.colorSpace = 1;
            options.sourceOptions.scannerOptions.mediaOffsetTop = (int)scanOperations.ScannerSettings.TopOffset.RawValue;
            options.sourceOptions.scannerOptions.mediaOffsetBottom = (int)scanOperations.ScannerSettings.BottomOffset.RawValue;
            options.sourceOptions.scannerOptions.mediaOffsetLeft = (int)scanOperations.ScannerSettings.LeftOffset.RawValue;

            // Scanner color space 0 selects white point 214 and gamma 1.0; any other value selects
            // 232 and 2.2.
            options.filterOptions.lutOptions.whitePoint = scanOperations.ScannerPropertyInterface.ColorSpace == 0 ? 214 : 232;
            options.filterOptions.lutOptions.gamma = scanOperations.ScannerPropertyInterface.ColorSpace == 0 ? 1.0f : 2.2f;

            // Adjustments color
            options.sourceOptions.scannerOptions.colorSpace = 255;
            options.filterOptions.cscOptions.colorSpace = (CscColorSpaceType)scanOperations.ScannerPropertyInterface.ColorSpace;

            // The property arrives as an object array and each element is unboxed to float, so
            // elements that are not boxed floats throw InvalidCastException.
            options.filterOptions.cscOptions.cscSRGB = scanOperations.ScannerPropertyInterface.GetValue<object[]>("galretiaScannerProp_propColorSpaceMatrix_sRGB").Cast<float>().ToArray<float>();

            switch (scanOperations.ScannerSettings.EjectMethod.Value)
            {
                case EjectMethodType.EJECTFRONT:
                    options.sourceOptions.scannerOptions.originalPosition = OriginalPositionType.Front;
                    break;

                case EjectMethodType.EJECTBACK:
                    options.sourceOptions.scannerOptions.originalPosition = OriginalPositionType.Back;
                    break;

                default:
                    Log.WriteLine(Log.Level.Error, string.Format("Unknown eject direction ({0})", scanOperations.ScannerSettings.EjectMethod.Value), "ClearScannerAdjustments");
                    /* For robustness we default on front direction */
                    options.sourceOptions.scannerOptions.originalPosition = OriginalPositionType.Front;
                    break;
            }
        }

        /// <summary>
        /// Shared by the ink-level and gray-balance sheets. It derives a job name from the file
        /// name when none is given, writes the scaled ink level, job name, color space, media and
        /// best quality to the printer, and then starts a file-to-printer transfer of inputFile.
        /// </summary>
        private Task<TaskError> PrintFile(string inputFile, string printJobName, TransferOptions options)
        {
            if (printJobName.Length == 0)
            {
                printJobName = PrinterSettings.CreateJobName(Path.GetFileName(inputFile));
            }

            options.targetOptions.target = TransferTargetType.Printer;

            if (printerInterface.IsSupported("IMG_IO_P_INKLEVEL"))
            {
                // InkLevel 0..100 maps to 0..255 with integer division; for example, 75 gives
                // 19125 / 100 = 191.
                printerInterface.SetValue("IMG_IO_P_INKLEVEL", (InkLevel * 255) / 100);
            }

            if (printerInterface.IsSupported("IMG_IO_P_JobName"))
            {
                printerInterface.SetValue("IMG_IO_P_JobName", printJobName);
            }

            // Printer
            printerInterface.PrinterColorSpace = PrinterColorSpace;

            if (printerInterface.IsMediaNameSupported)
            {
                printerInterface.MediaName = MediaProfileName;
            }

            SetBestQuality();

            // Source
            options.sourceOptions.source = TransferSourceType.File;
            options.sourceOptions.fileOptions.pathOptions.inputPath = inputFile;

            options.transferType = TransferType.FileToPrinter;
            return taskEngine.Transfer(options);
        }
    }
}
