/*
 * Runs a task engine end to end against real files in a fresh temporary folder for each test. The
 * constructor sets the scanner-pages, printer-folder and printer-list environment variables to
 * places and names inside that folder, then initializes the engine, and Dispose clears the
 * variables again. A test writes an original with MakeOriginal, builds TransferOptions (mostly
 * through ScanTo), waits on Transfer, then opens the output with Open and checks its size and
 * colours with AssertNear. Expected pixel sizes come from the original's 2 x 1 inch at the
 * requested dpi. Environment variables and the current units are process-wide, so the class sits
 * in a named xUnit collection, whose tests do not run in parallel with each other.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Galretia.Errors;
using IxnoRel.Primitives;
using IxnoRel.Primitives.IO;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Property;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Xunit;

namespace Nextimage.Tests
{
    // 005 task engine over the scanner, printer and file engine, as BusinessEngine drives it.
    [Collection("TaskEngine")]
    public class TaskEngineTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so folder is a new GUID-named directory each
        /// time. Only pages is created here; it holds the originals. printed is only named, and
        /// Print_File expects the print transfer to fill it.
        /// </summary>
        private readonly string folder;
        private readonly string pages;
        private readonly string printed;
        private readonly TaskEngine engine;

        public TaskEngineTests()
        {
            folder = Path.Combine(Path.GetTempPath(), "TaskEngineTests", Guid.NewGuid().ToString("N"));
            pages = Path.Combine(folder, "pages");
            printed = Path.Combine(folder, "printed");
            Directory.CreateDirectory(pages);
            // The variables are set before the engine is constructed and initialized. The printer
            // list is a single string with names separated by ';', and Print_File expects it back
            // as the two names in this order.
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", pages);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", printed);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTERS", "Plotter A;Plotter B");
            engine = new TaskEngine();
            // Initialize is waited on through .Result, so a failure here stops the test before any
            // transfer runs, since every test needs an open engine.
            Assert.False(engine.Initialize(folder, new DriverSetup(), "").Result.HasError);
        }

        public void Dispose()
        {
            engine.Dispose();
            // Setting a variable to null removes it, so these values do not reach tests that run
            // after this one.
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", null);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", null);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTERS", null);
        }

        /// <summary>
        /// A 2 x 1 inch original at 96 dpi (192 x 96 pixels): red left half, blue right half.
        /// </summary>
        private string MakeOriginal(string name = "page1.png")
        {
            // With the default name, each call overwrites the same page1.png in pages, the folder
            // named by the scanner-pages variable.
            string file = Path.Combine(pages, name);
            using (var page = new Bitmap(192, 96, PixelFormat.Format24bppRgb))
            {
                // Recording 96 dpi makes the file measure 192 / 96 = 2 inches wide and 96 / 96 = 1
                // inch long, which the file-reader test checks.
                page.SetResolution(96, 96);
                using (Graphics g = Graphics.FromImage(page))
                {
                    // Columns 0-95 are red and 96-191 are blue. The tests sample well away from
                    // this seam (for example x 50 and 350 after scaling to 200 dpi), so blur from
                    // resampling at the boundary does not affect them.
                    g.FillRectangle(Brushes.Red, 0, 0, 96, 96);
                    g.FillRectangle(Brushes.Blue, 96, 0, 96, 96);
                }
                page.Save(file, ImageFormat.Png);
            }
            return file;
        }

        /// <summary>
        /// Builds scanner-to-single-file options from the defaults, with 24-bit colour. Callers
        /// then change transferType, area or depth on the returned value.
        /// </summary>
        private static TransferOptions ScanTo(FileFormatType format, string output, int dpi)
        {
            TransferOptions options = TransferOptions.Default;
            options.sourceOptions.source = TransferSourceType.Scanner;
            options.sourceOptions.scannerOptions.Dpi = dpi;
            options.sourceOptions.scannerOptions.colorDepth = ColorDepthType.COLORDEPTH_COLOR24;
            options.targetOptions.target = TransferTargetType.File1File;
            options.targetOptions.file1.fileFormat = format;
            options.targetOptions.file1.baseOptions.outputPath = output;
            return options;
        }

        /// <summary>
        /// The whole file is read into memory and the decoded image is copied into a new Bitmap.
        /// The returned bitmap therefore does not depend on the stream the using block disposes,
        /// and the file is never held open.
        /// </summary>
        private static Bitmap Open(string file)
        {
            using (var stream = new MemoryStream(File.ReadAllBytes(file)))
            {
                return new Bitmap(Image.FromStream(stream));
            }
        }

        /// <summary>
        /// Allows 40 either way on each channel to absorb JPEG and resampling error. For Color.Red
        /// (255, 0, 0) this accepts R from 215 to 255 and G and B from 0 to 40, because a byte
        /// cannot leave 0-255.
        /// </summary>
        private static void AssertNear(Color expected, Color actual)
        {
            Assert.InRange(actual.R, expected.R - 40, expected.R + 40);
            Assert.InRange(actual.G, expected.G - 40, expected.G + 40);
            Assert.InRange(actual.B, expected.B - 40, expected.B + 40);
        }

        [Fact]
        public void Scanner_ReadThroughPropertyInterface_IsUnlicensedFeedScanner()
        {
            MakeOriginal();
            var errors = new System.Collections.Generic.List<TaskError>();
            // Errors are collected through the Normal-mode event, and the last assertion checks
            // that reading all these properties raised none.
            engine.ErrorHandlerMode = TaskErrorHandlerModeType.Normal;
            engine.ErrorOccurredNormal += (s, e) => errors.Add(e);
            var scanner = new ScannerPropertyInterface(engine);
            scanner.ResetSpecs();

            Assert.True(engine.IsOpen);
            Assert.False(scanner.IsDemoScanner);
            Assert.False(scanner.IsSoftwareScanner);
            Assert.Equal(ScannerType.Feed, scanner.ScannerType);
            Assert.True(scanner.PhysicalScannerFound);
            Assert.Contains(scanner.ScannerName, scanner.AvailableScanners);
            Assert.Contains(600, scanner.FixedResolutions);
            Assert.Equal(OriginalReadyStatusType.Ready, scanner.GetOriginalReadyStatus());
            Assert.True(scanner.CobraSoftwareLicenseSupported);
            Assert.False(scanner.CobraActivated);
            LicenseInfo license = scanner.CobraSoftwareLicense;
            Assert.False(license.HasLicense);
            Assert.False(license.CopyAllowed);
            Assert.Equal(0, license.OobSeconds);
            Assert.Empty(errors);
        }

        [Fact]
        public void FileReader_WidthAndLength_AreTakenAtEachFilesResolution()
        {
            // The original is 192 x 96 pixels at 96 dpi; the TIFF, 16 x 12 pixels with no
            // resolution recorded, is read at 300.
            string tiff = Path.Combine(folder, "page.tif");
            ProgramTests.WritePages(tiff, Color.Red);
            var reader = new FileReaderPropertyInterface(engine);
            // CurrentUnits is static. Its old value is saved here and restored in finally, even
            // when an assertion fails, so later tests do not read lengths in inches.
            unitType units = GalretiaUnits.CurrentUnits;
            GalretiaUnits.CurrentUnits = unitType.inch;
            try
            {
                reader.CurrentFile = MakeOriginal();
                // 192 pixels / 96 dpi = 2.0 inches and 96 / 96 = 1.0 inch, compared to 6 decimal
                // places.
                Assert.Equal(2.0, reader.Width, 6);
                Assert.Equal(1.0, reader.Length, 6);
                reader.CurrentFile = tiff;
                // 16 / 300 ≈ 0.053333 and 12 / 300 = 0.04 inches. This shows the second file is
                // measured at its own resolution, not at the 96 dpi of the file read before it.
                Assert.Equal(16 / 300.0, reader.Width, 6);
                Assert.Equal(12 / 300.0, reader.Length, 6);
            }
            finally
            {
                GalretiaUnits.CurrentUnits = units;
            }
        }

        [Fact]
        public void Scan_ToTiff_WritesPageAtRequestedResolution()
        {
            MakeOriginal();
            // The "out" subfolder does not exist yet, so the transfer must create it for Open to
            // succeed.
            string tiff = Path.Combine(folder, "out", "scan.tif");

            TaskError error = engine.Transfer(ScanTo(FileFormatType.FILETYPE_TIFF, tiff, 200)).Result;

            Assert.False(error.HasError);
            // A plain scan to a file leaves no document open, unlike the CopyMultiPage transfers
            // below.
            Assert.False(engine.IsDocumentOpen);
            using (Bitmap result = Open(tiff))
            {
                // 2 x 1 inch at 200 dpi gives 400 x 200 pixels. x 50 lies in the red half (0-199)
                // and x 350 in the blue half (200-399).
                Assert.Equal(new Size(400, 200), result.Size);
                AssertNear(Color.Red, result.GetPixel(50, 100));
                AssertNear(Color.Blue, result.GetPixel(350, 100));
            }
        }

        [Fact]
        public void Scan_ToPdf_WrapsOnePageJpegSizedFromResolution()
        {
            MakeOriginal();
            string pdf = Path.Combine(folder, "scan.pdf");

            Assert.False(engine.Transfer(ScanTo(FileFormatType.FILETYPE_PDF, pdf, 96)).Result.HasError);

            byte[] data = File.ReadAllBytes(pdf);
            // The PDF is searched as text. Slicing data at indexes found in text only works
            // because this decoding maps each byte to exactly one character.
            string text = Encoding.GetEncoding(28591).GetString(data);
            Assert.StartsWith("%PDF", text);
            Assert.Contains("/Count 1", text);
            Assert.Contains("/MediaBox [0 0 144 72]", text); // 2 x 1 inch
            // The JPEG bytes begin after the first "stream\n" that follows /DCTDecode (7 is the
            // length of "stream\n") and end before "\nendstream". The MediaBox above counts 72
            // points per inch, so 2 x 1 inch is 144 x 72.
            int start = text.IndexOf("stream\n", text.IndexOf("/DCTDecode", StringComparison.Ordinal), StringComparison.Ordinal) + 7;
            int end = text.IndexOf("\nendstream", start, StringComparison.Ordinal);
            using (var jpeg = new Bitmap(new MemoryStream(data.Skip(start).Take(end - start).ToArray())))
            {
                // At 96 dpi the scan keeps the original's 192 x 96 pixels, and GetFileDocumentInfo
                // reports the same width of 192 for the first page.
                Assert.Equal(new Size(192, 96), jpeg.Size);
                AssertNear(Color.Red, jpeg.GetPixel(20, 50));
                AssertNear(Color.Blue, jpeg.GetPixel(170, 50));
            }
            FileDocumentInfo info = engine.GetFileDocumentInfo(pdf).Result;
            Assert.Equal(FileFormatType.FILETYPE_PDF, info.format);
            Assert.Equal(192, info.pages[0].width);
        }

        [Fact]
        public void Scan_ToMemoryThenExport_WritesRequestedAreaOfScan()
        {
            MakeOriginal();
            // A MemoryTransformed transfer to Memory keeps the scan in the engine and writes no
            // file. At 192 dpi the 2 x 1 inch original becomes 384 x 192 pixels, which
            // GetMemoryDataSize reports.
            TransferOptions import = TransferOptions.Default;
            import.transferType = TransferType.MemoryTransformed;
            import.sourceOptions.source = TransferSourceType.Scanner;
            import.sourceOptions.scannerOptions.Dpi = 192;
            import.targetOptions.target = TransferTargetType.Memory;
            Assert.False(engine.Transfer(import).Result.HasError);
            engine.GetMemoryDataSize(out int width, out int length);
            Assert.Equal(384, width);
            Assert.Equal(192, length);

            string tiff = Path.Combine(folder, "export.tif");
            // The export reuses ScanTo for its TIFF target, switched to Copy with an Area of (192,
            // 0, 192, 192). That is the right half of the 384 x 192 memory scan, x 192-383, so the
            // test expects a 192 x 192 blue image.
            TransferOptions export = ScanTo(FileFormatType.FILETYPE_TIFF, tiff, 192);
            export.transferType = TransferType.Copy;
            export.sourceOptions.memoryOptions.Area = new RectangleF(192, 0, 192, 192);
            Assert.False(engine.Transfer(export).Result.HasError);

            using (Bitmap result = Open(tiff))
            {
                Assert.Equal(new Size(192, 192), result.Size);
                AssertNear(Color.Blue, result.GetPixel(5, 5));
            }
            // The histogram of the same options counts each pixel of the area once: 192 * 192 =
            // 36864.
            var histogram = engine.DetectHistogram(export).Result;
            Assert.Equal(192 * 192, histogram.Item2.Sum());
        }

        [Fact]
        public void MultipageScans_AddPagesToOneDocumentUntilClosed()
        {
            MakeOriginal();
            string tiff = Path.Combine(folder, "document.tif");
            TransferOptions options = ScanTo(FileFormatType.FILETYPE_TIFF, tiff, 96);
            // CopyMultiPage keeps the document open between transfers, so the two calls below add
            // pages 1 and 2 to the same file.
            options.transferType = TransferType.CopyMultiPage;

            Assert.False(engine.Transfer(options).Result.HasError);
            Assert.False(engine.Transfer(options).Result.HasError);

            Assert.True(engine.IsDocumentOpen);
            Assert.Equal(2, engine.PageCount);
            Assert.Equal(2, engine.GetFileDocumentInfo(tiff).Result.pageCount);
            // CloseDocument(false) ends the document and sets PageCount back to 0. The next
            // transfer starts a new document at the same path, so the file then holds 1 page, not
            // 3.
            Assert.False(engine.CloseDocument(false).Result.HasError);
            Assert.False(engine.IsDocumentOpen);
            Assert.Equal(0, engine.PageCount);

            Assert.False(engine.Transfer(options).Result.HasError);
            Assert.Equal(1, engine.GetFileDocumentInfo(tiff).Result.pageCount);
        }

        [Fact]
        public void Scan_AreaAndGreyDepth_AreAppliedToPixels()
        {
            MakeOriginal();
            string png = Path.Combine(folder, "area.png");
            TransferOptions options = ScanTo(FileFormatType.FILETYPE_PNG, png, 96);
            // The area starts at xOffset 96 and must come out exactly 50 x 40. The test expects
            // the centre pixel (25, 20) to be blue rendered in GRAY8, which makes R, G and B
            // equal.
            options.sourceOptions.scannerOptions.xOffset = 96;
            options.sourceOptions.scannerOptions.width = 50;
            options.sourceOptions.scannerOptions.length = 40;
            options.sourceOptions.scannerOptions.colorDepth = ColorDepthType.COLORDEPTH_GRAY8;

            Assert.False(engine.Transfer(options).Result.HasError);

            using (Bitmap result = Open(png))
            {
                Assert.Equal(new Size(50, 40), result.Size);
                Color pixel = result.GetPixel(25, 20);
                Assert.Equal(pixel.R, pixel.G);
                Assert.Equal(pixel.G, pixel.B);
                // For example, 0.114 × 255 ≈ 29 with the common luma weights.
                Assert.InRange(pixel.R, 20, 40); // luminance of pure blue
            }
        }

        [Fact]
        public void Scan_WithoutOriginal_RaisesEngineError()
        {
            // MakeOriginal is not called here, so pages is empty when the scan runs.
            TaskError raised = default(TaskError);
            engine.ErrorHandlerMode = TaskErrorHandlerModeType.Normal;
            // The handler keeps the last raised error. The test checks that it carries the same
            // Result as the error Transfer returns, so the error reaches both the caller and the
            // event.
            engine.ErrorOccurredNormal += (s, e) => raised = e;

            TaskError error = engine.Transfer(ScanTo(FileFormatType.FILETYPE_TIFF, Path.Combine(folder, "none.tif"), 100)).Result;

            Assert.True(error.HasError);
            Assert.Equal(100, error.Result.Module);
            Assert.Equal(error.Result, raised.Result);
            Assert.False(string.IsNullOrEmpty(error.Message));
            // A failed scan must leave no partial output file behind.
            Assert.False(File.Exists(Path.Combine(folder, "none.tif")));
        }

        [Fact]
        public void Print_File_WritesPageIntoPrinterFolderAndQueue()
        {
            string original = MakeOriginal();
            // The user, admin and predefined preset folders all lie inside the test folder, so
            // saved presets stay within this test's files.
            var printer = new PrinterPropertyInterface(engine, PathGroup.Create(Path.Combine(folder, "user"), Path.Combine(folder, "admin"), Path.Combine(folder, "predefined")), "", "");
            Assert.Equal(new[] { "Plotter A", "Plotter B" }, printer.Printers);
            Assert.True(printer.SetValue(PrinterPropertyInterface.tagPrinter, "Plotter B"));

            TransferOptions options = TransferOptions.Default;
            options.transferType = TransferType.FileToPrinter;
            options.sourceOptions.source = TransferSourceType.File;
            options.sourceOptions.fileOptions.pathOptions.inputPath = original;
            options.targetOptions.target = TransferTargetType.Printer;
            Assert.False(engine.Transfer(options).Result.HasError);

            // Single() also asserts that exactly one page file was printed. Its name must begin
            // with the selected printer.
            string page = Directory.GetFiles(printed).Single();
            Assert.StartsWith("Plotter B", Path.GetFileName(page));
            using (Bitmap result = Open(page))
            {
                Assert.Equal(new Size(192, 96), result.Size);
                AssertNear(Color.Red, result.GetPixel(10, 10));
            }
            var queue = printer.GetPrinterQueue().Result;
            Assert.Equal(1, queue.count);
            // Wait() blocks until the cancel completes, so the queue read afterwards already shows
            // the job removed.
            printer.CancelPrintJob(queue.items[0].jobId).Wait();
            Assert.Equal(0, printer.GetPrinterQueue().Result.count);
        }

        [Fact]
        public void CancelTransfer_StopsScanWithCanceledResult()
        {
            MakeOriginal();
            string tiff = Path.Combine(folder, "canceled.tif");

            // Transfer is started but not awaited, so CancelTransfer runs while the scan is under
            // way. The result must then be Canceled without HasError, with no file written and no
            // page left open.
            var transfer = engine.Transfer(ScanTo(FileFormatType.FILETYPE_TIFF, tiff, 100));
            engine.CancelTransfer().Wait();
            TaskError error = transfer.Result;

            Assert.True(error.Canceled);
            Assert.False(error.HasError);
            Assert.False(File.Exists(tiff));
            Assert.False(engine.IsPageOpen);
        }

        [Fact]
        public void LoadPreset_PrinterNamedInsideAPresetName_SelectsThatPrinter()
        {
            var printer = new PrinterPropertyInterface(engine, PathGroup.Create(Path.Combine(folder, "user"), Path.Combine(folder, "admin"), Path.Combine(folder, "predefined")), "", "");
            Assert.True(printer.SetValue(PrinterPropertyInterface.tagPrinter, "Plotter B"));
            // The preset is saved while Plotter B is selected, under a name that begins with that
            // printer's name.
            printer.SavePreset("Plotter B Draft", "");
            Assert.Contains("Plotter B Draft", printer.PrinterPresets);
            Assert.True(printer.SetValue(PrinterPropertyInterface.tagPrinter, "Plotter A"));

            // "Plotter B" matches no saved preset exactly, but it is a printer name and the start
            // of "Plotter B Draft". The test expects the printer to end up as Plotter B even
            // though Plotter A was selected just before.
            printer.LoadPreset("Plotter B", false);

            Assert.Equal("Plotter B", printer.GetValue<string>(PrinterPropertyInterface.tagPrinter));
        }
    }
}
