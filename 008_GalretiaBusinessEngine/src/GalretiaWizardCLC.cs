/*
 * Drives a color-calibration wizard through one task engine. It prints an ink-level sheet, a
 * gray-balance sheet and a color sheet, scans the printed color sheet back into a CLC file, and
 * saves that file as a named media profile. The constructor opens the engine, binds printer specs
 * to it, and copies printer, paper source and scanner choices from the engine parameters for
 * either file or copy mode. Each action method writes named properties onto the shared engine and
 * then starts an asynchronous task, so a property set by one call stays in place for later calls
 * unless it is overwritten. CreateProfile records the ink level, balance and media name held here
 * when it runs, and points the profile at the temporary CLC file that ScanColorSheet's task is
 * told to write.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalretiaLog;

namespace Galretia.BusinessEngine
{
    public class GalretiaWizardCLC
    {
        /// <summary>
        /// Property keys used more than once below; each is passed unchanged to the engine's
        /// SetProperty or IsPropertySupported.
        /// </summary>
        private const string K_IMG_IO_P_INKLEVEL = "IMG_IO_P_INKLEVEL";
        private const string K_IMG_IO_P_PAPER_SOURCE = "IMG_IO_P_PAPER_SOURCE";
        private const string K_FM_PROPCOLORMANAGEMENTMODE = "FM_propColorManagementMode";
        private const string K_FM_PROPCLCFILE = "FM_propCLCFile";
        private const string K_TE_ROTATE = "TE_Rotate";

        /// <summary>
        /// The single task engine opened in the constructor; every property write and task of the
        /// wizard reaches it through WizardTE.
        /// </summary>
        private TaskEngineWrapper.TaskEngine _wizardTE;

        /// <summary>
        /// The constructor replaces this with specs built on the wizard engine, so media name and
        /// quality changes made through it apply to the wizard's own print jobs.
        /// </summary>
        private GalretiaPrinterSpecs _printerSpecs = null;
        private string _sPrinterName = null;
        /// <summary>
        /// Chosen by file or copy mode; supplies the folder for the temporary CLC output and stores
        /// finished profiles.
        /// </summary>
        private GalretiaColorManagementClc _colorManagementClc = null;
        private string _sFileInputCLC = null;

        private GalretiaBusinessEngine _engine;

        /// <summary>
        /// Defaults are full ink, a balance of 1.0 per channel, an empty media name and landscape
        /// layout; CreateProfile copies whatever these hold when it is called.
        /// </summary>
        private int _iInkLevel = 100;
        private double _dBalanceRed = 1.0;
        private double _dBalanceGreen = 1.0;
        private double _dBalanceBlue = 1.0;
        private string _sMediaProfileName = "";
        private Boolean _bLandscape = true;

        /// <summary>
        /// Percentage from 0 to 100 inclusive; PrintFile scales it to 0..255 before sending it to
        /// the printer.
        /// </summary>
        public int InkLevel
        {
            get { return _iInkLevel; }
            set
            {
                if (value < 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException("Inklevel", value, "Invalid InkLevel");
                }
                _iInkLevel = value;
            }
        }

        /// <summary>
        /// Accepts 0.5 to 2.0 inclusive, as do the green and blue balances; a value outside that
        /// range throws and the old value is kept.
        /// </summary>
        public double BalanceRed
        {
            get { return _dBalanceRed; }
            set
            {
                if ((value < 0.5) || (value > 2.0))
                {
                    throw new ArgumentOutOfRangeException("Balance Red", value, "Invalid Balance Red");
                }
                _dBalanceRed = value;
            }
        }

        public double BalanceGreen
        {
            get { return _dBalanceGreen; }
            set
            {
                if ((value < 0.5) || (value > 2.0))
                {
                    throw new ArgumentOutOfRangeException("Balance Green", value, "Invalid Balance Green");
                }
                _dBalanceGreen = value;
            }
        }

        public double BalanceBlue
        {
            get { return _dBalanceBlue; }
            set
            {
                if ((value < 0.5) || (value > 2.0))
                {
                    throw new ArgumentOutOfRangeException("Balance Blue", value, "Invalid Balance Blue");
                }
                _dBalanceBlue = value;
            }
        }

        public String MediaProfileName
        {
            get { return _sMediaProfileName; }
            set { _sMediaProfileName = value; }
        }

        public Boolean Landscape
        {
            get { return _bLandscape; }
            set { _bLandscape = value; }
        }

        /// <summary>
        /// Spins without sleeping until the engine reports that it is open, then returns it. Every
        /// method that talks to the engine goes through here, so any such call blocks its thread
        /// for as long as the engine stays closed.
        /// </summary>
        public TaskEngineWrapper.TaskEngine WizardTE
        {
            get
            {
                while (!_wizardTE.IsOpen)
                {
                }
                return _wizardTE;
            }
        }

        public String PrinterName
        {
            get { return _sPrinterName; }
            private set { _sPrinterName = value; }
        }


        /// <summary>
        /// Reads the driver type as a string and compares it with "Galretia Printer Driver"
        /// ignoring case; a null driver type throws on Equals, and a non-string value throws on the
        /// cast.
        /// </summary>
        public Boolean IsBelmetorDriver
        {
            get
            {
                String sDriver = (string)this._printerSpecs.GetProperty("IMG_IO_P_DriverType");
                return sDriver.Equals("Galretia Printer Driver", StringComparison.OrdinalIgnoreCase);
            }
        }

        public Boolean SupportsInkLevel
        {
            get { return _printerSpecs.IsPropertySupported(K_IMG_IO_P_INKLEVEL); }
        }

        public Boolean SupportsMediaList
        {
            get { return _printerSpecs.IsMediaNameSupported; }
        }

        /// <summary>
        /// Lives in the color management's CLC folder. ScanColorSheet creates that folder and names
        /// this file as the scan output, and CreateProfile stores this same path in the profile.
        /// </summary>
        public string TemporaryFileOutputClc
        {
            get { return System.IO.Path.Combine(_colorManagementClc.PathClcFile, "Temp.clc"); }
        }

        /// <summary>
        /// Scan image and measured values go to the temp folder, while the layout and the two test
        /// images are read from the executable folder.
        /// </summary>
        private static string FileOutputTif
        {
            get { return System.IO.Path.Combine(IxnoRelPaths.Temp, "ScanColorSheet.tif"); }
        }

        private static string FileOutputTxt
        {
            get { return System.IO.Path.Combine(IxnoRelPaths.Temp, "ScanColorSheet.txt"); }
        }

        public string FileInputCLC
        {
            get { return _sFileInputCLC; }
            set { _sFileInputCLC = value; }
        }

        static private string FileInputClcLayout
        {
            get { return System.IO.Path.Combine(IxnoRelPaths.Executable, "SheetLayout.txt"); }
        }

        static private string FileInputGrayBalance
        {
            get { return System.IO.Path.Combine(IxnoRelPaths.Executable, "GrayBalance.tif"); }
        }

        static private string FileInputInkLevel
        {
            get { return System.IO.Path.Combine(IxnoRelPaths.Executable, "InkLevel.tif"); }
        }

        /// <summary>
        /// A color system needs both a color-capable scanner and a color printer.
        /// </summary>
        public bool IsColorSystem
        {
            get { return ((_engine.ScannerSpecs.CanColor) && (_printerSpecs.IsColorPrinter)); }
        }


        /// <summary>
        /// The flag picks file-destination or scan-destination parameters for the printer name,
        /// paper source and color management. The engine is opened for ScanToFile before anything
        /// is read from it, and WizardTE blocks until that open completes.
        /// </summary>
        public GalretiaWizardCLC(GalretiaBusinessEngine engine, Boolean bFileMode)
        {
            _engine = engine;
            if (bFileMode)
            {
                PrinterName = engine.Parameters.FileDestinationParams.PrinterName.Value;
                _printerSpecs = engine.FilePrinterSpecs;
                _colorManagementClc = engine.FileColorManagement.Clc;
            }
            else
            {
                PrinterName = engine.Parameters.ScanDestinationParams.PrinterName.Value;
                _printerSpecs = engine.CopyPrinterSpecs;
                _colorManagementClc = engine.CopyColorManagement.Clc;
            }
            _wizardTE = new TaskEngineWrapper.TaskEngine();
            _wizardTE.Open(TaskEngineWrapper.TaskEngine.Task.ScanToFile);

            // The specs assigned from the engine above are replaced here by specs bound to the
            // wizard engine and loaded from the printer's preset.
            _printerSpecs = new GalretiaPrinterSpecs(_wizardTE);
            _printerSpecs.LoadPrinterPreset(PrinterName);

            // ignore the preset quality. We want the optimal quality for wizards
            if (_printerSpecs.IsQualitySupported)
            {
                // Takes the first entry of the localized quality list.
                _printerSpecs.Quality = _printerSpecs.ValidQualitiesLocalized[0];
            }

            // Paper source is sent only when the engine supports it, and its value again follows
            // the file or copy mode choice.
            if (WizardTE.IsPropertySupported(K_IMG_IO_P_PAPER_SOURCE))
            {
                if (bFileMode)
                {
                    WizardTE.SetProperty(K_IMG_IO_P_PAPER_SOURCE, engine.Parameters.FileDestinationParams.PrintPaperSource.Value);
                }
                else
                {
                    WizardTE.SetProperty(K_IMG_IO_P_PAPER_SOURCE, engine.Parameters.ScanDestinationParams.PrintPaperSource.Value);
                }
            }

            // The scanner comes from the scan parameters in both modes.
            WizardTE.SetProperty("galretiaScannerProp_propScanner", engine.Parameters.ScanParams.CurrentScanner);
        }

        /// <summary>
        /// Requests cancellation of the running task and returns without waiting for it to stop.
        /// </summary>
        public void Cancel()
        {
            WizardTE.TaskCancelAsync();
        }

        /// <summary>
        /// Prints the ink-level test image with color management off. Rotation is 0 degrees in
        /// landscape and -90 otherwise, and the job name is built by PrintFile.
        /// </summary>
        public void PrintInkLevelSheet()
        {
            WizardTE.SetProperty(K_FM_PROPCOLORMANAGEMENTMODE, "ColorManagementModeNone");
            WizardTE.SetProperty(K_TE_ROTATE, Landscape ? 0.0 : -90.0);

            PrintFile(FileInputInkLevel, string.Empty);
        }

        public void PrintGrayBalanceSheet()
        {
            PrintGrayBalanceSheet(string.Empty);
        }

        /// <summary>
        /// Prints the gray-balance test image through the CLC file named by FileInputCLC, with
        /// metamerism correction off. It sends whatever FileInputCLC holds at call time, which is
        /// null until it is set. An empty job name lets PrintFile build one from the file name.
        /// </summary>
        public void PrintGrayBalanceSheet(string printJobName)
        {
            WizardTE.SetProperty(K_FM_PROPCOLORMANAGEMENTMODE, "ColorManagementModeCLC");
            WizardTE.SetProperty(K_FM_PROPCLCFILE, FileInputCLC);
            WizardTE.SetProperty("FM_propCLCCorrectMetamerisms", false);
            WizardTE.SetProperty(K_TE_ROTATE, Landscape ? 0.0 : -90.0);

            PrintFile(FileInputGrayBalance, printJobName);
        }

        public void PrintColorSheet()
        {
            PrintColorSheet(string.Empty);
        }

        /// <summary>
        /// Prints the color sheet from the layout file with the ClcToPrinter task rather than from
        /// an image. Rotation is forced to 0 and orientation goes to the engine as
        /// TE_ClcUseLandscape instead, which overrides any rotation left by the other print
        /// methods. A null job name throws on Length; the overload without an argument passes an
        /// empty string.
        /// </summary>
        public void PrintColorSheet(string printJobName)
        {
            using (new GalretiaLog.LogRegion())
            {
                // An empty name becomes "<application name> - CLC", or just "CLC" when no
                // application name is set.
                if (printJobName.Length == 0)
                {
                    var prefix = String.IsNullOrEmpty(IxnoRelSettings.ApplicationName)
                                 ? "" 
                                 : IxnoRelSettings.ApplicationName + " - ";
                    printJobName = prefix + "CLC";
                }

                // When setting the magic number, the profile from the current print job is loaded. We only need to change the profile.
                if (_printerSpecs.IsMediaNameSupported)
                {
                    _printerSpecs.MediaName = this.MediaProfileName;
                }

                WizardTE.SetProperty(K_FM_PROPCOLORMANAGEMENTMODE, "ColorManagementModeNone");
                WizardTE.SetProperty("TE_ClcLayoutFile", FileInputClcLayout);
                WizardTE.SetProperty("TE_ClcUseLandscape", Landscape);
                WizardTE.SetProperty(K_TE_ROTATE, 0.0);

                // The job name is sent only when the engine supports it; otherwise it is dropped.
                if (WizardTE.IsPropertySupported("IMG_IO_P_JobName"))
                {
                    WizardTE.SetProperty("IMG_IO_P_JobName", printJobName);
                }

                WizardTE.DoTaskAsync(TaskEngineWrapper.TaskEngine.Task.ClcToPrinter);
            }
        }

        /// <summary>
        /// Resets the scan settings, then scans the printed sheet with the ScanToClc task. That
        /// task is given the layout, the temporary CLC output, a text file of measured values, and
        /// an LZW-compressed color TIFF of the scan.
        /// </summary>
        public void ScanColorSheet()
        {
            using (new GalretiaLog.LogRegion())
            {
                ClearScannerAdjustments();

                // create the temporary output CLC folder if required
                GalretiaFileUtility.CreateFolder(_colorManagementClc.PathClcFile);

                WizardTE.SetProperty("TE_ClcLayoutFile", FileInputClcLayout);
                WizardTE.SetProperty("TE_ClcOutputFile", TemporaryFileOutputClc);
                WizardTE.SetProperty("TE_ClcOutputValuesFile", FileOutputTxt);

                WizardTE.SetProperty("IMG_IO_W_Format", "TIFF");
                WizardTE.SetProperty("IMG_IO_W_FileName", FileOutputTif);
                WizardTE.SetProperty("IMG_IO_W_ColorDepth", "Color");
                WizardTE.SetProperty("IMG_IO_W_TIF_Compression", "LZW");

                WizardTE.DoTaskAsync(TaskEngineWrapper.TaskEngine.Task.ScanToClc);
            }
        }

        /// <summary>
        /// EJECTBACK runs the Unload task and EJECTFRONT the Load task; any other value only logs
        /// an error and starts no task.
        /// </summary>
        public void EjectPaper()
        {
            Galretia.BusinessEngine.EJECTMETHOD ejectMethod = _engine.Parameters.ScanParams.EjectMethod.Value;
            switch (ejectMethod)
            {
                case Galretia.BusinessEngine.EJECTMETHOD.EJECTBACK:
                    {
                        WizardTE.DoTaskAsync(TaskEngineWrapper.TaskEngine.Task.Unload);
                    }
                    break;
                case Galretia.BusinessEngine.EJECTMETHOD.EJECTFRONT:
                    {
                        WizardTE.DoTaskAsync(TaskEngineWrapper.TaskEngine.Task.Load);
                    }
                    break;
                default:
                    GalretiaLog.Log.WriteLine(
                    GalretiaLog.Log.Level.Error,
                    String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                            "Invalid eject method ({0})",
                                            _engine.Parameters.ScanParams.EjectMethod.Value));
                    break;
            }
        }

        /// <summary>
        /// Builds a CLC profile titled by MediaProfileName, with no scanner, version 1, and the
        /// current ink level and color balances, and returns the color management's save result.
        /// The profile refers to the file ScanColorSheet asks the engine to write; this method does
        /// not check that the file exists.
        /// </summary>
        public Boolean CreateProfile()
        {
            XmlProfileColorManagement profile = new XmlProfileColorManagement();
            profile.Type = XmlProfileColorManagement.eColorManagementProfileType.CLC;
            profile.Title = MediaProfileName;
            profile.FilePath = TemporaryFileOutputClc;
            profile.Printer = PrinterName;
            profile.Scanner = "";
            profile.InkLevel = InkLevel;
            profile.BalanceRed = BalanceRed;
            profile.BalanceGreen = BalanceGreen;
            profile.BalanceBlue = BalanceBlue;
            profile.ClcVersion = 1;

            return _colorManagementClc.SaveProfile(profile);
        }

        /// <summary>
        /// Returns null when the printer has no media list. Otherwise it returns the printer's
        /// localized media names minus those already used as profile names, in the printer's order.
        /// For example, valid {Plain, Glossy, Matte} with taken {Glossy} gives {Plain, Matte}.
        /// Matching uses default string equality, so it is case-sensitive.
        /// </summary>
        public ReadOnlyCollection<string> GetValidNewMediaNames()
        {
            if (!SupportsMediaList)
            {
                return null;
            }

            ReadOnlyCollection<string> validMedia = _printerSpecs.ValidMediaNamesLocalized;
            ReadOnlyCollection<string> takenMedia = _colorManagementClc.GetValidProfileNames();

            List<string> filtered = new List<string>();
            foreach (var s in validMedia)
            {
                if (!takenMedia.Contains(s))
                    filtered.Add(s);
            }
            return new ReadOnlyCollection<string>(filtered);
        }

        /// <summary>
        /// Reads at most the first ten lines of the layout file, splitting each on spaces and tabs
        /// and using it only when it has exactly two tokens. SHEETWIDTH sets width and SHEETHEIGHT
        /// sets length. A missing key leaves the caller's value unchanged, and the end of the file
        /// stops the loop early.
        /// </summary>
        private static void DetermineScanDimensions(ref int width, ref int length)
        {
            using (StreamReader file = new StreamReader(FileInputClcLayout))
            {
                for (int i = 0; i < 10; ++i)
                {
                    String sLine = file.ReadLine();
                    if (sLine == null)
                    {
                        return;
                    }
                    String[] split = sLine.Split(" \t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length == 2)
                    {
                        if (split[0].Equals("SHEETHEIGHT", StringComparison.OrdinalIgnoreCase))
                        {
                            // Commas become dots, so "8,5" and "8.5" both parse with the invariant
                            // culture; other text throws FormatException.
                            split[1] = split[1].Replace(',', '.');
                            double dLength = double.Parse(split[1], CultureInfo.InvariantCulture);
                            // The sheet size is enlarged by a quarter before conversion, so
                            // SHEETHEIGHT 8 becomes 10.0 inches; the width below is scaled the
                            // same way.
                            const double k_ScanSize_dLength = 1.25;
                            dLength *= k_ScanSize_dLength;
                            length = (int)GalretiaUnits.Convert(dLength, GalretiaUnits.unitType.inch, GalretiaUnits.unitType.inchDiv1200);
                        }
                        else if (split[0].Equals("SHEETWIDTH", StringComparison.OrdinalIgnoreCase))
                        {
                            split[1] = split[1].Replace(',', '.');
                            double dWidth = double.Parse(split[1], CultureInfo.InvariantCulture);
                            const double k_ScanSize_dWidth = 1.25;
                            dWidth *= k_ScanSize_dWidth;
                            width = (int)GalretiaUnits.Convert(dWidth, GalretiaUnits.unitType.inch, GalretiaUnits.unitType.inchDiv1200);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the scanner into a fixed state for measuring the sheet. It sets speed, 24-bit color
        /// mode, resolution and scan area, and sets scaling, filtering, sharpening, tone and color
        /// management to zero, unity or off.
        /// </summary>
        private void ClearScannerAdjustments()
        {
            WizardTE.SetProperty("galretiaScannerProp_propScanSpeed", 100);
            WizardTE.SetProperty("galretiaScannerProp_propScanMode", GalretiaScannerSpecs.ScanModeToScanModeString(SCANMODE.COLOR24BIT));
            // Uses the lower physical resolution, capped at 600: a 1200x600 scanner gets 600, and
            // a 400x300 one gets 300.
            WizardTE.SetProperty("galretiaScannerProp_propDPI", Math.Min(600, Math.Min(_engine.ScannerSpecs.PhysicalResX, _engine.ScannerSpecs.PhysicalResY)));

            // Both values start at the scanner's maximum width, converted to inchDiv1200.
            // DetermineScanDimensions fills iScanLength from SHEETWIDTH and iScanOffset from
            // SHEETHEIGHT, so iScanLength ends up as the scan width and iScanOffset as the scan
            // length.
            int iScanWidth = (int)GalretiaUnits.Convert(_engine.ScannerSpecs.MaxWidth, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            int iScanLength = iScanWidth;
            int iScanOffset = 0;
            DetermineScanDimensions(ref iScanLength, ref iScanOffset);

            // Centres the scan area across the bed: with a maximum width of 12000 and a sheet scan
            // width of 10000, the X offset is (12000 - 10000) / 2 = 1000. Without SHEETWIDTH the
            // offset is 0 and the full width is scanned; without SHEETHEIGHT the length stays 0.
            WizardTE.CheckAndSetProperty("galretiaScannerProp_propXoffset", (iScanWidth - iScanLength) / 2);
            WizardTE.CheckAndSetProperty("galretiaScannerProp_propWidth", iScanLength);
            WizardTE.CheckAndSetProperty("galretiaScannerProp_propYoffset", 0);
            WizardTE.CheckAndSetProperty("galretiaScannerProp_propLength", iScanOffset);

            WizardTE.SetProperty("galretiaScannerProp_propScaleX", 100.0);
            WizardTE.SetProperty("galretiaScannerProp_propScaleY", 100.0);
            WizardTE.SetProperty("galretiaScannerProp_propFitFilterWidth", 0);
            WizardTE.SetProperty("galretiaScannerProp_propFitFilterLength", 0);
            WizardTE.SetProperty("FM_propModeFilterEnabled", false);

            WizardTE.SetProperty("galretiaScannerProp_propInvert", false);

            WizardTE.SetProperty("galretiaScannerProp_propMaxSlope", _engine.ScannerSpecs.GammaSlopeLimit);
            WizardTE.SetProperty("galretiaScannerProp_propBlur", 0);
            WizardTE.SetProperty("galretiaScannerProp_propSharpening", 0);
            WizardTE.SetProperty("galretiaScannerProp_propUnsharpIntensity", 0);
            WizardTE.SetProperty("galretiaScannerProp_propUnsharpRadius", 1.0);
            WizardTE.SetProperty("galretiaScannerProp_propUnsharpThreshold", 0);
            WizardTE.SetProperty("galretiaScannerProp_propSaturation", 0);

            // A color space of 0 gets white point 214 and gamma 1.0; any other value gets white
            // point 232 and gamma 2.2.
            if (_engine.ScannerSpecs.ColorSpace == 0)    // Linear
            {
                WizardTE.SetProperty("galretiaScannerProp_propWhitePointR", 214);
                WizardTE.SetProperty("galretiaScannerProp_propWhitePointG", 214);
                WizardTE.SetProperty("galretiaScannerProp_propWhitePointB", 214);
            }
            else                                            // Non-Linear
            {
                WizardTE.SetProperty("galretiaScannerProp_propWhitePointR", 232);
                WizardTE.SetProperty("galretiaScannerProp_propWhitePointG", 232);
                WizardTE.SetProperty("galretiaScannerProp_propWhitePointB", 232);
            }

            WizardTE.SetProperty("galretiaScannerProp_propBlackPointR", 0);
            WizardTE.SetProperty("galretiaScannerProp_propBlackPointG", 0);
            WizardTE.SetProperty("galretiaScannerProp_propBlackPointB", 0);

            if (_engine.ScannerSpecs.ColorSpace == 0)        // Linear
            {
                WizardTE.SetProperty("galretiaScannerProp_propGammaValueR", 1.0);
                WizardTE.SetProperty("galretiaScannerProp_propGammaValueG", 1.0);
                WizardTE.SetProperty("galretiaScannerProp_propGammaValueB", 1.0);
            }
            else                                        // Non-Linear
            {
                WizardTE.SetProperty("galretiaScannerProp_propGammaValueR", 2.2);
                WizardTE.SetProperty("galretiaScannerProp_propGammaValueG", 2.2);
                WizardTE.SetProperty("galretiaScannerProp_propGammaValueB", 2.2);
            }

            WizardTE.SetProperty("galretiaScannerProp_propContrastR", 0);
            WizardTE.SetProperty("galretiaScannerProp_propContrastG", 0);
            WizardTE.SetProperty("galretiaScannerProp_propContrastB", 0);
            WizardTE.SetProperty("galretiaScannerProp_propBrightnessR", 0);
            WizardTE.SetProperty("galretiaScannerProp_propBrightnessG", 0);
            WizardTE.SetProperty("galretiaScannerProp_propBrightnessB", 0);

            // Turns off scanner-side color management as well as the CLC enhancement options.
            WizardTE.SetProperty("galretiaScannerProp_propColorManagementMode", "ColorManagementModeNone");
            WizardTE.SetProperty("galretiaScannerProp_propDummyCLCEnhanceGray", false);
            WizardTE.SetProperty("galretiaScannerProp_propDummyCLCEnhanceWhite", 0);
            WizardTE.SetProperty("galretiaScannerProp_propDummyCLCEnhanceBlack", 0);

            // Media offsets are zeroed only when the scanner supports this adjustment, and the
            // left offset only when that is also supported.
            if (_engine.ScannerSpecs.SupportNoFlashPaperAdjust)
            {
                if (_engine.ScannerSpecs.LeftOffsetSupported)
                {
                    WizardTE.SetProperty("galretiaScannerProp_propMediaOffsetLeftNoFlash", 0);
                }
                WizardTE.SetProperty("galretiaScannerProp_propMediaOffsetTopNoFlash", 0);
                WizardTE.SetProperty("galretiaScannerProp_propMediaOffsetBottomNoFlash", 0);
            }
        }

        /// <summary>
        /// Sends an image file to the printer with the FileToPrinter task, after setting the ink
        /// level, media name and job name where the engine or printer supports them. Color
        /// management and rotation stay as the caller set them.
        /// </summary>
        private void PrintFile(string sInputFile, string printJobName)
        {
            if (printJobName.Length == 0)
            {
                string sFileName = System.IO.Path.GetFileName(sInputFile);
                var prefix = String.IsNullOrEmpty(IxnoRelSettings.ApplicationName) 
                             ? "" 
                             : IxnoRelSettings.ApplicationName + " - ";
                printJobName = prefix + sFileName;    // as seen by printing application
            }

            WizardTE.SetProperty("IMG_IO_R_FileName", sInputFile);

            if (WizardTE.IsPropertySupported(K_IMG_IO_P_INKLEVEL))
            {
                // Integer arithmetic maps the 0..100 percentage onto 0..255: 100 gives 255, and 50
                // gives 12750 / 100 = 127.
                WizardTE.SetProperty(K_IMG_IO_P_INKLEVEL, InkLevel * 255 / 100);
            }
            // When setting the magic number, the profile from the current print job is loaded. We only need to change the profile.
            if (_printerSpecs.IsMediaNameSupported)
            {
                _printerSpecs.MediaName = this.MediaProfileName;
            }

            if (WizardTE.IsPropertySupported("IMG_IO_P_JobName"))
            {
                WizardTE.SetProperty("IMG_IO_P_JobName", printJobName);
            }
            WizardTE.DoTaskAsync(TaskEngineWrapper.TaskEngine.Task.FileToPrinter);
        }
    }
}
