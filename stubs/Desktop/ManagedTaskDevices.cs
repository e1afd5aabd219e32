// Stand-in for the scanner and printer behind TELSALIA.Logic.TaskWrapper.ManagedTask (see
// ManagedTask.cs): the property tables both devices answer, the scanner's folder of page
// images, the printer's output folder, its queue and the device commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galretia.Errors;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.Printer;
using TELSALIA.Logic.TaskWrapper.Property;
using TELSALIA.Logic.TaskWrapper.Scanner;

namespace TELSALIA.Logic.TaskWrapper
{
    public partial class ManagedTask
    {
        private const string ScannerPrefix = "galretiaScannerProp_";
        private const string PrinterPrefix = "IMG_IO_P_";
        private const string ScannerName = "Wide Format Feed Scanner 44";
        private const string BookScannerName = "Flatbed Book Scanner 18";
        private const int PhysicalDpi = 600;
        /// <summary>
        /// A scan reads its original in stripes, so a cancel can stop it part way.
        /// </summary>
        private const int ScanStripes = 8;
        private const int StripeMilliseconds = 25;

        private static readonly string[] pageExtensions = { ".tif", ".tiff", ".png", ".jpg", ".jpeg", ".bmp" };

        private sealed class DeviceProperty
        {
            public PropertyType Type;
            public object Value;
            public object Default;
            public bool Writable;
            public IList Hardcoded;
            public List<string> Localized;
            public object Minimum;
            public object Maximum;
            public object Increment;
            public Func<object> Read;
        }

        private readonly Dictionary<string, DeviceProperty> properties = new Dictionary<string, DeviceProperty>(StringComparer.OrdinalIgnoreCase);
        private readonly List<PrinterQueueItem> printQueue = new List<PrinterQueueItem>();
        private readonly List<string> addedPrinters = new List<string>();
        private int originalIndex;
        private int nextJobId = 1;
        private volatile bool scanning;

        #region Settings

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrWhiteSpace(value) ? fallback : value;
        }

        private static string ScannerFolder => Setting("NEXTIMAGE_SCANNER_PAGES", Path.Combine(Path.GetTempPath(), "NextimageScanner"));

        /// <summary>
        /// NEXTIMAGE_SCANNER_TYPE=book makes the scanner a flatbed book scanner; any other value
        /// leaves the feed scanner.
        /// </summary>
        private static bool BookScanner => string.Equals(Setting("NEXTIMAGE_SCANNER_TYPE", "feed"), "book", StringComparison.OrdinalIgnoreCase);

        private static string PrinterFolder => Setting("NEXTIMAGE_PRINTER_FOLDER", Path.Combine(Path.GetTempPath(), "NextimagePrinter"));

        private List<string> Printers => Setting("NEXTIMAGE_PRINTERS", "Nextimage Image Printer")
            .Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).Concat(addedPrinters).Distinct().ToList();

        #endregion

        #region Scanner

        private static List<string> Originals()
        {
            if (!Directory.Exists(ScannerFolder))
            {
                return new List<string>();
            }
            return Directory.GetFiles(ScannerFolder)
                .Where(x => pageExtensions.Contains(Path.GetExtension(x).ToLowerInvariant()))
                .OrderBy(x => x, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        private void NextOriginal()
        {
            originalIndex++;
        }

        /// <summary>
        /// Scans the loaded original: the requested area at the requested resolution and colour
        /// depth. The page image stands for the original at the image's own resolution.
        /// </summary>
        private Bitmap Scan(ScannerOptions options, CancellationToken token, out GalretiaResult result)
        {
            List<string> originals = Originals();
            if (originals.Count == 0)
            {
                result = Error(EngineError.NoOriginal);
                return null;
            }
            scanning = true;
            try
            {
                Bitmap original = LoadPage(originals[originalIndex % originals.Count], 0);
                try
                {
                    double imageDpi = Resolution(original.HorizontalResolution);
                    int dpi = options.Dpi > 0 ? options.Dpi : (int)imageDpi;
                    double factor = dpi / imageDpi;
                    // The requested area in pixels of the original, cut at its edges.
                    double x = options.xOffset / factor, y = options.yOffset / factor;
                    double width = Math.Min(options.width > 0 ? options.width / factor : original.Width, original.Width - x);
                    double height = Math.Min(options.length > 0 ? options.length / factor : original.Height, original.Height - y);
                    if (width <= 0 || height <= 0)
                    {
                        result = Error(EngineError.InvalidValue);
                        return null;
                    }
                    for (int stripe = 0; stripe < ScanStripes; stripe++)
                    {
                        if (token.IsCancellationRequested)
                        {
                            result = Error(EngineError.Canceled);
                            return null;
                        }
                        Thread.Sleep(StripeMilliseconds);
                    }
                    Bitmap page = Render(original, new RectangleF((float)x, (float)y, (float)width, (float)height),
                        Math.Max(1, (int)Math.Round(width * factor)), Math.Max(1, (int)Math.Round(height * factor)));
                    page.SetResolution(dpi, dpi);
                    ApplyColorDepth(page, options.colorDepth, 128);
                    result = GalretiaResult.OK;
                    return page;
                }
                finally
                {
                    original.Dispose();
                }
            }
            finally
            {
                scanning = false;
            }
        }

        private int OriginalStatus()
        {
            if (scanning)
            {
                return 0x24; // busy scanning
            }
            return Originals().Count > 0 ? 0x30 : 0; // loaded, or no media
        }

        public Task<GalretiaResult> SendScannerCommand(ScannerCommandType command)
        {
            return Task.FromResult(Initialized ? GalretiaResult.OK : Error(EngineError.NotInitialized));
        }

        private void CreateScannerProperties()
        {
            void Value(string name, PropertyType type, object value, bool writable = false) =>
                properties[ScannerPrefix + name] = new DeviceProperty { Type = type, Value = value, Default = value, Writable = writable };
            void Range(string name, int value, int min, int max, int inc) =>
                properties[ScannerPrefix + name] = new DeviceProperty { Type = PropertyType.Interval, Value = value, Default = value, Writable = true, Minimum = min, Maximum = max, Increment = inc };

            bool book = BookScanner;
            string scannerName = book ? BookScannerName : ScannerName;
            properties[ScannerPrefix + "naIsRealScanner"] = new DeviceProperty { Type = PropertyType.INT, Read = () => Equals(properties[ScannerPrefix + "propScanner"].Value, "Demo scanner") ? 0 : 1 };
            Value("naIsSoftwareScanner", PropertyType.INT, 0);
            // eOrca44: a 44 inch wide-format feed scanner with a CIS camera (type FeedCis); or
            // eFlatWing: an 18 inch flatbed (type FlatbedCis) that scans books and stitches
            // wider originals from two scans.
            Value("naScannerFamily", PropertyType.INT, book ? 18 : 35);
            Value("naType", PropertyType.INT, book ? 8 : 7);
            Value("naHardwareConnectionType", PropertyType.INT, 1);
            // Licence support is reported, but no licence: not activated, licence bit clear, copy
            // not allowed, out-of-box time 0.
            Value("naCobraSupport", PropertyType.INT, 1 | 64);
            Value("propNextimage7License", PropertyType.UINT, 0UL);
            Value("naSoftwareOption", PropertyType.INT, 0);
            Value("propSoftwareOptionText", PropertyType.STRING, "");
            Value("naColorSupport", PropertyType.INT, 1);
            Value("naNumberOfCameras", PropertyType.INT, 1);
            Value("naMaxScanWidth", PropertyType.INT, book ? 18 : 44);
            Value("naPhysicalScanWidth", PropertyType.INT, book ? 18 : 44);
            Value("naMaxScanLength", PropertyType.INT, book ? 25 : 600);
            Value("naPhysicalDpiX", PropertyType.INT, PhysicalDpi);
            Value("naMaxExposuresPerLine", PropertyType.INT, 1);
            // Center load; bit 3 tells a book scanner.
            Value("naLoadPosition", PropertyType.INT, book ? 1 | 8 : 1);
            Value("CurrentLoadPosition", PropertyType.INT, 1);
            Value("naManualLoadSupported", PropertyType.INT, 0);
            Value("naLensCorrection", PropertyType.INT, 0);
            Value("naRaw16BitsFileSupport", PropertyType.INT, 0);
            Value("naIsHighQualitySupported", PropertyType.INT, 0);
            Value("naPaperOffsetSupported", PropertyType.INT, 0);
            Value("naWakeUpSupported", PropertyType.INT, 0);
            Value("naSupportsBraille", PropertyType.INT, 0);
            Value("naApplicationKey1", PropertyType.INT, 0);
            Value("naApplicationKey2", PropertyType.INT, 0);
            Value("naApplicationKey3", PropertyType.INT, 0);
            Value("naApplicationKey4", PropertyType.INT, 0);
            Value("naDisplayKeyMask", PropertyType.INT, 0);
            Value("naDisplayLedMask", PropertyType.INT, 0);
            Value("naDisplaySensorMask", PropertyType.INT, 0);
            Value("propSupportedAlignmentMethods", PropertyType.INT, 0);
            Value("propSupportsMultipleColorSpaces", PropertyType.BOOL, false);
            Value("propSupportsOffsetLoad", PropertyType.BOOL, false);
            Value("propScannerMode", PropertyType.INT, 4); // ready
            Value("propMediaLoadMode", PropertyType.INT, 0, true);
            Value("propForceScannerRefresh", PropertyType.INT, 0, true);
            Value("ReadyLedOn", PropertyType.BOOL, false, true);
            Value("saFirmwareRelease", PropertyType.STRING, "1.0");
            Value("saFirmwareRevision", PropertyType.STRING, "1");
            Value("saSerialNumber", PropertyType.STRING, "000000");
            Value("propAccountingScanInfo", PropertyType.STRING, "", true);
            Value("propAccountingPrintInfo", PropertyType.STRING, "", true);
            Value("propColorSpaceMatrix_sRGB", PropertyType.Array, new object[] { 1f, 0f, 0f, 0f, 1f, 0f, 0f, 0f, 1f });
            Range("propDPI", 300, 50, 1200, 1);
            Range("propMediaLoadTimeout", 20, 0, 100, 5);
            Range("propMediaOffsetTop", 0, 0, 1000, 1);
            Range("propMediaOffsetLeft", 0, 0, 1000, 1);
            Range("propMediaOffsetBottom", 0, 0, 1000, 1);
            properties[ScannerPrefix + "propFixedResolutions"] = new DeviceProperty
            {
                Type = PropertyType.Enumeration, Value = 300, Default = 300,
                Hardcoded = new List<object> { 100, 150, 200, 300, 400, 600, 1200 }
            };
            properties[ScannerPrefix + "propScanner"] = new DeviceProperty
            {
                Type = PropertyType.Enumeration, Value = scannerName, Default = scannerName, Writable = true,
                Hardcoded = new List<object> { "Demo scanner", scannerName }
            };
            properties[ScannerPrefix + "propScannerHandle"] = new DeviceProperty
            {
                Type = PropertyType.Enumeration, Value = 1, Default = 1, Hardcoded = new List<object> { 0, 1 }
            };
            properties[ScannerPrefix + "propOriginalStatus"] = new DeviceProperty { Type = PropertyType.INT, Read = () => OriginalStatus() };
            // Each page taken from the folder is a load: the one in the scanner and those before it.
            properties[ScannerPrefix + "propNumberOfLoads"] = new DeviceProperty { Type = PropertyType.INT, Read = () => Originals().Count > 0 ? originalIndex + 1 : 0 };
        }

        #endregion

        #region Printer

        private string CurrentPrinter => properties[PrinterPrefix + "PrinterName"].Value as string;

        private GalretiaResult PrintPages(List<Bitmap> pages)
        {
            string printer = CurrentPrinter;
            int copies = Math.Max(1, Convert.ToInt32(properties[PrinterPrefix + "COPIES"].Value, CultureInfo.InvariantCulture));
            string safeName = string.Concat(printer.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            try
            {
                Directory.CreateDirectory(PrinterFolder);
                int job;
                lock (stateLock)
                {
                    job = nextJobId++;
                }
                for (int p = 0; p < pages.Count; p++)
                {
                    for (int copy = 1; copy <= copies; copy++)
                    {
                        string file = Path.Combine(PrinterFolder, $"{safeName}_job{job:D4}_page{p + 1:D3}_copy{copy}.png");
                        pages[p].Save(file, System.Drawing.Imaging.ImageFormat.Png);
                    }
                }
                lock (stateLock)
                {
                    printQueue.Add(new PrinterQueueItem
                    {
                        jobId = job.ToString(CultureInfo.InvariantCulture),
                        documentName = properties[PrinterPrefix + "JobName"].Value as string,
                        status = "Printed",
                        user = Environment.UserName,
                        submitTime = DateTime.Now.ToString("g", CultureInfo.CurrentCulture)
                    });
                }
                return GalretiaResult.OK;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Runtime.InteropServices.ExternalException)
            {
                return Error(EngineError.FileError);
            }
        }

        public Task<GalretiaResult> SendPrinterCommand(PrinterCommandType command)
        {
            if (command == PrinterCommandType.CLEAR_JOB)
            {
                lock (stateLock)
                {
                    printQueue.Clear();
                }
            }
            else if (command == PrinterCommandType.REFRESH)
            {
                RefreshPrinterList();
            }
            return Task.FromResult(GalretiaResult.OK);
        }

        public Task<GalretiaResult> CancelPrintJob(string jobId)
        {
            lock (stateLock)
            {
                return Task.FromResult(printQueue.RemoveAll(x => x.jobId == jobId) > 0 ? GalretiaResult.OK : Error(EngineError.UnknownPrintJob));
            }
        }

        public Task<Tuple<GalretiaResult, PrinterQueueList>> GetPrinterQueue()
        {
            lock (stateLock)
            {
                var list = new PrinterQueueList { count = printQueue.Count, items = printQueue.ToArray() };
                return Task.FromResult(Tuple.Create(GalretiaResult.OK, list));
            }
        }

        public Task<Tuple<GalretiaResult, bool>> CleanupUsbPrinters()
        {
            return Task.FromResult(Tuple.Create(GalretiaResult.OK, false));
        }

        public Task<GalretiaResult> AddPrinter(bool usb, string ipAddress)
        {
            addedPrinters.Add(ipAddress);
            RefreshPrinterList();
            return Task.FromResult(GalretiaResult.OK);
        }

        public Task<GalretiaResult> RemovePrinter(string printer)
        {
            addedPrinters.Remove(printer);
            RefreshPrinterList();
            return Task.FromResult(GalretiaResult.OK);
        }

        /// <summary>
        /// Printers are not searched for on the network; only the configured ones exist.
        /// </summary>
        public Task<Tuple<GalretiaResult, List<NetworkPrinterItem>>> DiscoverNetworkPrinters()
        {
            return Task.FromResult(Tuple.Create(GalretiaResult.OK, new List<NetworkPrinterItem>()));
        }

        public Task<Tuple<GalretiaResult, string>> GetNetworkPrinterName(string ipAddress)
        {
            return Task.FromResult(Tuple.Create(GalretiaResult.OK, ipAddress));
        }

        private void RefreshPrinterList()
        {
            DeviceProperty name = properties[PrinterPrefix + "PrinterName"];
            List<string> printers = Printers;
            name.Hardcoded = printers.Cast<object>().ToList();
            name.Localized = printers;
            // Mode and driver lists run parallel to the printer list.
            foreach (string list in new[] { "PrinterMode", "DriverNames" })
            {
                properties[PrinterPrefix + list].Localized = null;
            }
            properties[PrinterPrefix + "PrinterMode"].Hardcoded = printers.Select(x => (object)2).ToList();
            properties[PrinterPrefix + "DriverNames"].Hardcoded = printers.Select(x => (object)"Image File Writer").ToList();
            if (!printers.Contains(name.Value as string))
            {
                name.Value = printers[0];
            }
        }

        private void CreatePrinterProperties()
        {
            void Value(string name, PropertyType type, object value, bool writable = true) =>
                properties[PrinterPrefix + name] = new DeviceProperty { Type = type, Value = value, Default = value, Writable = writable };
            void Choice(string name, string value, params string[] choices) =>
                properties[PrinterPrefix + name] = new DeviceProperty
                {
                    Type = PropertyType.Enumeration, Value = value, Default = value, Writable = true,
                    Hardcoded = choices.Cast<object>().ToList(), Localized = choices.ToList()
                };

            Choice("PrinterName", "");
            Choice("PrinterMode", "");
            Choice("DriverNames", "Image File Writer");
            RefreshPrinterList();
            properties[PrinterPrefix + "PrinterName"].Default = properties[PrinterPrefix + "PrinterName"].Value;
            Value("DriverName", PropertyType.STRING, "Image File Writer", false);
            Value("DriverType", PropertyType.STRING, "Image File Driver");
            Value("DEVMODE", PropertyType.STRING, "");
            Value("COPIES", PropertyType.INT, 1);
            Value("Collate", PropertyType.BOOL, false);
            Value("ColorDevice", PropertyType.BOOL, true, false);
            Value("JobName", PropertyType.STRING, "Nextimage");
            Value("GenericPrinterStatus", PropertyType.UINT, 0u, false);
            Value("BIDISupport", PropertyType.BOOL, false, false);
            Value("CI_FORMAT", PropertyType.STRING, "", false);
            Value("PrintToFile", PropertyType.BOOL, true, false);
            Value("SCALING", PropertyType.INT, 100);
            Value("INCLUDED_MARGIN", PropertyType.INT, 0);
            Value("MarginLeft", PropertyType.DOUBLE, 0.0, false);
            Value("MarginTop", PropertyType.DOUBLE, 0.0, false);
            Value("MarginRight", PropertyType.DOUBLE, 0.0, false);
            Value("MarginBottom", PropertyType.DOUBLE, 0.0, false);
            Value("PrintedWidth", PropertyType.DOUBLE, 0.0, false);
            Value("PrintedLength", PropertyType.DOUBLE, 0.0, false);
            Value("SELECTED_MEDIA_WIDTH", PropertyType.DOUBLE, 36.0, false);
            Value("MEDIA_NAME_VAL", PropertyType.STRING, "Roll 36 in");
            Choice("MEDIA_NAME", "Roll 36 in", "Roll 36 in", "Roll 24 in", "A4");
            Choice("PAPER_SOURCE", "Roll", "Roll");
            Choice("QUALITY", "Normal", "Draft", "Normal", "Best");
            Choice("PRINTER_COLOR_SPACE", "sRGB", "sRGB");
            Choice("MEDIA_DESTINATION", "Basket", "Basket");
            Choice("FOLDING_STYLE", "None", "None");
        }

        #endregion

        #region Properties

        private bool TryGet(string name, out DeviceProperty property)
        {
            return properties.TryGetValue(name, out property);
        }

        private static T ConvertValue<T>(object value)
        {
            if (value is T same)
            {
                return same;
            }
            Type type = typeof(T);
            if (type.IsEnum)
            {
                return (T)Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (type.IsArray && value is IEnumerable items)
            {
                Type element = type.GetElementType();
                object[] converted = items.Cast<object>().Select(x => Convert.ChangeType(x, element, CultureInfo.InvariantCulture)).ToArray();
                Array array = Array.CreateInstance(element, converted.Length);
                Array.Copy(converted, array, converted.Length);
                return (T)(object)array;
            }
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private object CurrentValue(DeviceProperty property)
        {
            return property.Read != null ? property.Read() : property.Value;
        }

        public Task<bool> IsPropertySupported(string name)
        {
            return Task.FromResult(properties.ContainsKey(name));
        }

        public Task<PropertyValueResult<T>> GetPropertyValue<T>(string name)
        {
            return Task.Run(() =>
            {
                if (!TryGet(name, out DeviceProperty property))
                {
                    return new PropertyValueResult<T> { Result = Error(EngineError.PropertyNotSupported) };
                }
                try
                {
                    return new PropertyValueResult<T> { Result = GalretiaResult.OK, Value = ConvertValue<T>(CurrentValue(property)) };
                }
                catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
                {
                    return new PropertyValueResult<T> { Result = Error(EngineError.InvalidValue) };
                }
            });
        }

        public Task<PropertyValueResult<T>> GetPropertyDefault<T>(string name)
        {
            return Task.Run(() =>
            {
                if (!TryGet(name, out DeviceProperty property))
                {
                    return new PropertyValueResult<T> { Result = Error(EngineError.PropertyNotSupported) };
                }
                return new PropertyValueResult<T> { Result = GalretiaResult.OK, Value = ConvertValue<T>(property.Default ?? CurrentValue(property)) };
            });
        }

        public Task<PropertyArrayResult<T>> GetPropertyArray<T>(string name)
        {
            return GetPropertyValue<T[]>(name).ContinueWith(x => new PropertyArrayResult<T> { Result = x.Result.Result, Value = x.Result.Value });
        }

        public Task<GalretiaResult> SetPropertyValue<T>(string name, T value)
        {
            return Task.Run(() =>
            {
                if (!TryGet(name, out DeviceProperty property))
                {
                    return Error(EngineError.PropertyNotSupported);
                }
                if (!property.Writable)
                {
                    return Error(EngineError.PropertyReadOnly);
                }
                if (property.Hardcoded != null && !property.Hardcoded.Cast<object>().Any(x => string.Equals(x.ToString(), value?.ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    return Error(EngineError.InvalidValue);
                }
                if (property.Minimum != null)
                {
                    double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    if (number < Convert.ToDouble(property.Minimum, CultureInfo.InvariantCulture) || number > Convert.ToDouble(property.Maximum, CultureInfo.InvariantCulture))
                    {
                        return Error(EngineError.InvalidValue);
                    }
                }
                property.Value = value;
                return GalretiaResult.OK;
            });
        }

        public Task<PropertyValueResult<string>> GetLocalizedName(string name)
        {
            return Task.Run(() =>
            {
                if (!properties.ContainsKey(name))
                {
                    return new PropertyValueResult<string> { Result = Error(EngineError.PropertyNotSupported) };
                }
                string shortName = name.StartsWith(PrinterPrefix, StringComparison.OrdinalIgnoreCase) ? name.Substring(PrinterPrefix.Length)
                    : name.StartsWith(ScannerPrefix, StringComparison.OrdinalIgnoreCase) ? name.Substring(ScannerPrefix.Length) : name;
                return new PropertyValueResult<string> { Result = GalretiaResult.OK, Value = shortName.Replace('_', ' ') };
            });
        }

        public Task<PropertyInfoResult> GetPropertyInfo(string name)
        {
            return Task.Run(() =>
            {
                if (!TryGet(name, out DeviceProperty property))
                {
                    return new PropertyInfoResult { Result = Error(EngineError.PropertyNotSupported) };
                }
                return new PropertyInfoResult
                {
                    Result = GalretiaResult.OK,
                    Info = new PropertyInfo { type = property.Type, readable = true, writable = property.Writable }
                };
            });
        }

        public Task<PropertyIntervalResult<T>> GetPropertyInterval<T>(string name)
        {
            return Task.Run(() =>
            {
                if (!TryGet(name, out DeviceProperty property) || property.Minimum == null)
                {
                    return new PropertyIntervalResult<T> { Result = Error(EngineError.PropertyNotSupported) };
                }
                return new PropertyIntervalResult<T>
                {
                    Result = GalretiaResult.OK,
                    Minimum = ConvertValue<T>(property.Minimum),
                    Maximum = ConvertValue<T>(property.Maximum),
                    Increment = ConvertValue<T>(property.Increment)
                };
            });
        }

        public Task<PropertyEnumerationResult<T>> GetPropertyEnumeration<T>(string name)
        {
            return Task.Run(() =>
            {
                if (!TryGet(name, out DeviceProperty property) || property.Hardcoded == null)
                {
                    return new PropertyEnumerationResult<T> { Result = Error(EngineError.PropertyNotSupported) };
                }
                List<T> hardcoded = property.Hardcoded.Cast<object>().Select(ConvertValue<T>).ToList();
                return new PropertyEnumerationResult<T>
                {
                    Result = GalretiaResult.OK,
                    Hardcoded = hardcoded,
                    Localized = property.Localized ?? hardcoded.Select(x => Convert.ToString(x, CultureInfo.CurrentCulture)).ToList()
                };
            });
        }

        public Task<PropertyNamesResult> GetPropertyNames(string filter)
        {
            return Task.FromResult(new PropertyNamesResult
            {
                Result = GalretiaResult.OK,
                Names = properties.Keys.Where(x => x.StartsWith(filter ?? "", StringComparison.OrdinalIgnoreCase)).ToList()
            });
        }

        #endregion
    }
}
