/*
 * Runs an output ICC profiling wizard. It loads the configured printer preset, prints the
 * ink-level sheet or a user-supplied sheet with the chosen media, best quality and color space,
 * and saves an ICC output profile that points at an ICC file path the caller supplies. The
 * constructor picks the file-mode or scan-mode ICC manager and then loads the printer. Both print
 * methods go through PrintFile. PrintFile sets properties on the shared printer interface and
 * writes an accounting record to the scanner interface before starting a file-to-printer transfer.
 * GetRegisteredIcm reloads the preset and lists the ICC files registered with the printer.
 */
using GalretiaLog;
using Galretia.Errors;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.Settings;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Security;
using System.Text;
using System.Threading.Tasks;

namespace IxnoRel.StateMachine.ColorManagement
{
    public class GalretiaWizardOutputICC
    {
        private readonly ITaskEngine taskEngine;
        private readonly IPrinterPropertyInterface printerInterface;
        private readonly IFileReaderPropertyInterface readerInterface;
        private readonly IScannerPropertyInterface scannerInterface;
        private readonly PrinterSettings printerSettings;
        private readonly GalretiaColorManagementOutputIcc _colorManagementOutputIcc;

        public GalretiaWizardOutputICC(bool fileMode)
        {
            if (fileMode)
            {
                _colorManagementOutputIcc = BusinessEngine.Instance.FileOperations.ColorManagement.IccOutput;
            }
            else
            {
                _colorManagementOutputIcc = BusinessEngine.Instance.ScanOperations.ColorManagement.IccOutput;
            }

            printerSettings = BusinessEngine.Instance.GeneralOperations.PrinterSettings;
            PrinterName = printerSettings.Printer.Value;

            taskEngine = BusinessEngine.Instance.TaskEngine;
            readerInterface = BusinessEngine.Instance.FileOperations.FileReaderInterface;
            scannerInterface = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface;
            printerInterface = BusinessEngine.Instance.GeneralOperations.PrinterPropertyInterface;

            // Loading here applies the paper source and sets the default PrinterColorSpace before
            // any caller changes it.
            LoadPrinter(PrinterName);
        }

        /// <summary>
        /// Only quality is restored, from the settings' Value.
        /// </summary>
        public void RestorePrinterProperties()
        {
            if (printerInterface.IsQualitySupported)
            {
                printerInterface.Quality = printerSettings.Quality.Value;
            }
        }

        public int InkLevel { get; set; }

        public string MediaProfileName { get; set; }

        public string UserSheet { get; set; }

        public string IccFilePath { get; set; }

        public string PrinterName { get; private set; }

        /// <summary>
        /// A hot-folder printer name counts as true regardless of driver type; otherwise the
        /// driver-type property must equal the driver string, ignoring case.
        /// </summary>
        public bool IsBelmetorDriver
        {
            get
            {
                if (PrinterPropertyInterface.IsHotFolder(printerInterface.GetValue<string>("IMG_IO_P_PrinterName")))
                {
                    return true;
                }
                else
                {
                    string driverType = printerInterface.GetValue<string>("IMG_IO_P_DriverType");
                    return (driverType.Equals("Galretia Printer Driver", StringComparison.OrdinalIgnoreCase));
                }
            }
        }

        public bool SupportsInkLevel => printerInterface.IsSupported("IMG_IO_P_INKLEVEL");

        public bool SupportsMediaList => printerInterface.IsMediaNameSupported;

        private static string FileInputInkLevel => Path.Combine(LogicPaths.Executable, "InkLevel.tif");

        public PrinterColorSpaceType PrinterColorSpace { get; set; }

        /// <summary>
        /// Loads the preset for printerName, applies the paper source when supported, and resets
        /// PrinterColorSpace to sRGB or sGray. Any call therefore discards a color space the caller
        /// set earlier, including the call from GetRegisteredIcm.
        /// </summary>
        private void LoadPrinter(string printerName)
        {
            printerInterface.LoadPreset(printerName, true);
            if (printerInterface.IsPaperSourceSupported)
            {
                printerInterface.PaperSource = printerSettings.PaperSource.Value;
            }
            if (printerInterface.ValidPrinterColorSpaces.Contains((PrinterColorSpaceType.SRGB)))
            {
                PrinterColorSpace = PrinterColorSpaceType.SRGB;
            }
            else
            {
                PrinterColorSpace = PrinterColorSpaceType.SGray;
            }
        }

        /// <summary>
        /// Uses the same preference order as the CLC wizard: "Best", then "Enhanced", then the
        /// first hardcoded quality. It assigns the Localized name at the matching index and stops
        /// at the first hit.
        /// </summary>
        private void SetBestQuality()
        {
            if (printerInterface.IsQualitySupported)
            {
                EnumerationResult<string> qualities = printerInterface.ValidQualities;
                string[] preferredQualities = new string[] { "Best", "Enhanced", qualities.Hardcoded[0] };
                foreach (string match in preferredQualities)
                {
                    int index = qualities.Hardcoded.FindIndex((string x) => x.Equals(match, StringComparison.OrdinalIgnoreCase));
                    if (index >= 0)
                    {
                        printerInterface.Quality = qualities.Localized[index];
                        break;
                    }
                }
            }
        }

        public void Cancel()
        {
            taskEngine.CancelTransfer();
        }

        public Task<TaskError> PrintInkLevelSheet()
        {
            TransferOptions options = TransferOptions.Default;
            return PrintFile(FileInputInkLevel, ref options);
        }

        /// <summary>
        /// Prints UserSheet, which must be set first because it is both the input path and the base
        /// of the job name.
        /// </summary>
        public Task<TaskError> PrintSheet()
        {
            if (printerInterface.IsMediaNameSupported)
            {
                printerInterface.MediaName = MediaProfileName;
            }

            SetBestQuality();

            TransferOptions options = TransferOptions.Default;
            return PrintFile(UserSheet, ref options);
        }

        /// <summary>
        /// Output ICC profiles carry no balance or CLC data, so the balances and ClcVersion are
        /// zero. FilePath comes from IccFilePath, which the caller sets.
        /// </summary>
        public bool CreateProfile()
        {
            XmlProfile.XmlProfileColorManagement profile = new XmlProfile.XmlProfileColorManagement();
            profile.Type = ColorManagementProfileType.ICC_OUPUT;
            profile.Title = MediaProfileName;
            profile.FilePath = IccFilePath;
            profile.Printer = PrinterName;
            // Do not specify a scanner profile !
            profile.Scanner = string.Empty;

            profile.InkLevel = InkLevel;
            profile.BalanceRed = 0;
            profile.BalanceGreen = 0;
            profile.BalanceBlue = 0;
            profile.ClcVersion = 0;
            profile.PrinterColorSpace = PrinterColorSpace;

            return _colorManagementOutputIcc.SaveProfile(profile);
        }

        /// <summary>
        /// Returns null when the printer has no media list. Otherwise it returns the printer's
        /// localized media names that are not yet profile names, in printer order, compared
        /// case-sensitively.
        /// </summary>
        public ReadOnlyCollection<string> GetValidNewMediaNames()
        {
            if (!SupportsMediaList)
            {
                return null;
            }

            IReadOnlyList<string> list = printerInterface.ValidMediaNames.Localized;
            ReadOnlyCollection<string> profileNames = _colorManagementOutputIcc.GetValidProfileNames();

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
        /// Reloads the printer first, which also resets PrinterColorSpace. Hardcoded entries become
        /// file names and Localized entries become the parallel descriptions. When the property is
        /// unsupported, both out lists are empty rather than null.
        /// </summary>
        public void GetRegisteredIcm(out List<string> colFiles, out List<string> colDescriptions)
        {
            LoadPrinter(PrinterName);
            string iccFilesProperty = "IMG_IO_P_PrinterIccFiles";
            if (printerInterface.IsSupported(iccFilesProperty))
            {
                EnumerationResult<string> result = printerInterface.GetEnumeration<string>(iccFilesProperty);
                colFiles = result.Hardcoded;
                colDescriptions = result.Localized;
            }
            else
            {
                colFiles = new List<string>();
                colDescriptions = new List<string>();
            }
        }

        /// <summary>
        /// The job name is always built from the input file name, because no caller-supplied name
        /// reaches this method. Ink level, job name, color space, media and quality are written to
        /// the printer, then the accounting record, and finally the transfer starts.
        /// </summary>
        private Task<TaskError> PrintFile(string sInputFile, ref TransferOptions options)
        {
            options.targetOptions.target = TransferTargetType.Printer;

            if (printerInterface.IsSupported("IMG_IO_P_INKLEVEL"))
            {
                // Integer scaling from 0..100 to 0..255; for example, 40 gives 10200 / 100 = 102.
                printerInterface.SetValue("IMG_IO_P_INKLEVEL", (InkLevel * 255) / 100);
            }

            string fileName = Path.GetFileName(sInputFile);
            if (printerInterface.IsSupported("IMG_IO_P_JobName"))
            {
                string jobName = PrinterSettings.CreateJobName(fileName);
                printerInterface.SetValue("IMG_IO_P_JobName", jobName);
            }

            // Printer
            printerInterface.PrinterColorSpace = PrinterColorSpace;

            if (printerInterface.IsMediaNameSupported)
            {
                printerInterface.MediaName = MediaProfileName;
            }

            SetBestQuality();
            SetAccountingPrintRecord();

            // Source
            options.sourceOptions.source = TransferSourceType.File;
            options.sourceOptions.fileOptions.pathOptions.inputPath = sInputFile;

            options.transferType = TransferType.FileToPrinter;
            return taskEngine.Transfer(options);
        }

        /// <summary>
        /// Builds a markup record from the file reader's current image type, size and resolution
        /// and the printer name, then stores it on a scanner property. SecurityElement.Escape keeps
        /// characters such as &lt; and &amp; in the printer name from breaking the markup.
        /// </summary>
        private void SetAccountingPrintRecord()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("<imageType>{0}</imageType>", readerInterface.NativeScanMode);
            builder.AppendFormat("<printType>{0}</printType>", PrintType.System.ToString());
            builder.AppendFormat("<printer>{0}</printer>", SecurityElement.Escape(PrinterName));
            // The unit attribute states 1/1200 inch, so the conversion target
            // unitType.inchDiv1200 must stay in that unit.
            builder.AppendFormat("<width unit='1/1200\"'>{0}</width>", (int)GalretiaUnits.Convert(readerInterface.WidthInPixels, unitType.pixels, unitType.inchDiv1200, readerInterface.Resolution));
            // Pixels convert to 1/1200 inch at the reader's resolution, truncated; for example,
            // 2400 pixels at 300 dpi gives 8 inches, which is 9600.
            builder.AppendFormat("<length unit='1/1200\"'>{0}</length>", (int)GalretiaUnits.Convert(readerInterface.LengthInPixels, unitType.pixels, unitType.inchDiv1200, readerInterface.Resolution));
            scannerInterface.SetValue("galretiaScannerProp_propAccountingPrintInfo", builder.ToString());
        }
    }
}
