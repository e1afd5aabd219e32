/*
 * Runs real scans to a TIFF file through the business engine singleton and checks what usage
 * statistics write into CUS.xml and CUSConfiguration.xml in a per-test Info folder. The
 * constructor points scanner pages, printer output and the logic paths at a fresh temporary
 * folder, closes any earlier engine and initializes a new one. Dispose stops statistics and closes
 * the engine again for the next test. Each test saves and rereads consent through
 * StartWithConsent, scans with ScanToFile, then stops statistics before Read and Count parse the
 * XML.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using JalreTix;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Xunit;

namespace Nextimage.Tests
{
    // 010 usage statistics: the business engine's scans recorded into CUS.xml, as the main form
    // sets it up (consent from CUSConfiguration.xml, then UsageStatistics.Start).
    [Collection("TaskEngine")]
    public class UsageStatisticsTests : IDisposable
    {
        /// <summary>
        /// Unique temp folder built from a new GUID, so repeated runs do not share files; it also
        /// serves as executable and user path.
        /// </summary>
        private readonly string folder;
        /// <summary>
        /// Folder named by NEXTIMAGE_SCANNER_PAGES; ScanToFile saves its page image here before
        /// each scan.
        /// </summary>
        private readonly string pages;
        /// <summary>
        /// Output folder for both statistics files; it is never created here, so CUS.xml is absent
        /// until statistics write it, which the consent-off test relies on.
        /// </summary>
        private readonly string info;
        private readonly BusinessEngine engine;

        public UsageStatisticsTests()
        {
            folder = Path.Combine(Path.GetTempPath(), "UsageStatisticsTests", Guid.NewGuid().ToString("N"));
            pages = Path.Combine(folder, "pages");
            info = Path.Combine(folder, "Info");
            Directory.CreateDirectory(pages);
            // Environment variables are process-wide, which is why Dispose resets both to null.
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", pages);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", Path.Combine(folder, "printed"));
            LogicPaths.Executable = folder;
            LogicPaths.UserPath = folder;

            // Closing first discards any instance an earlier test left behind, so Instance builds
            // a new engine for these settings.
            BusinessEngine.CloseInstance();
            engine = BusinessEngine.Instance;
            // Result blocks on initialization; an error fails the test before it starts.
            Assert.False(engine.Initialize(new BusinessEngineSettings { DriverSetup = new DriverSetup() }).Result.HasError);
            BusinessEngine.IsInstanceReady = true;
        }

        public void Dispose()
        {
            // Statistics are stopped before the engine they observe is closed.
            UsageStatistics.Stop();
            BusinessEngine.IsInstanceReady = false;
            BusinessEngine.CloseInstance();
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", null);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", null);
        }

        /// <summary>
        /// The user's choice is saved, then read back at the next start, which starts collecting
        /// unless it is Disabled (NextimageForm's SetupUsageStatistics).
        /// </summary>
        private void StartWithConsent(CusParticipation participation)
        {
            // Output path and edition are set before ReadData so the configuration is read from
            // and written to the Info folder.
            UsageStatisticsConfiguration.SetOutputPath(info);
            UsageStatisticsConfiguration.SetEdition("Standard");
            UsageStatisticsConfiguration.ReadData();
            UsageStatisticsConfiguration.Participation = participation;
            Assert.True(UsageStatisticsConfiguration.WriteData());

            // Resetting to Undecided before rereading shows the value comes back from the saved
            // file, not from memory.
            UsageStatisticsConfiguration.Participation = CusParticipation.Undecided;
            UsageStatisticsConfiguration.ReadData();
            Assert.Equal(participation, UsageStatisticsConfiguration.Participation);
            // Only Disabled keeps collection off; Undecided still starts it.
            if (UsageStatisticsConfiguration.Participation != CusParticipation.Disabled)
            {
                UsageStatistics.Start(info);
            }
        }

        /// <summary>
        /// Scans one 10 x 5 inch original (100 dpi image) to a TIFF file, as the scan button does,
        /// and waits until the machine rests again. Returns the result of the import.
        /// </summary>
        private TaskResultType ScanToFile()
        {
            // 1000 x 500 pixels at 100 dpi makes the 10 x 5 inch original; the black rectangle
            // gives the white page some content.
            using (var page = new Bitmap(1000, 500, PixelFormat.Format24bppRgb))
            {
                page.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Black, 100, 100, 300, 200);
                }
                page.Save(Path.Combine(pages, "page1.png"), ImageFormat.Png);
            }
            GalretiaScanOperations so = engine.ScanOperations;
            // Output goes to a file named scan in the out subfolder, as TIFF.
            so.DestinationSettings.Destination = DestinationType.File;
            so.DestinationSettings.FilePath.Value = Path.Combine(folder, "out");
            so.DestinationSettings.FileNameWithoutExtension.Value = "scan";
            so.DestinationSettings.FileFormat.Value = FormatType.Tiff;

            // The handler is attached before Import is queued so the exit cannot be missed, and it
            // captures LastTaskResult at that moment; it stays attached, which is harmless since
            // each test scans once on a new engine.
            var imported = new ManualResetEventSlim();
            TaskResultType result = TaskResultType.NotStarted;
            engine.StateMachine.NotifyExitImportingScan += () =>
            {
                result = engine.GeneralOperations.LastTaskResult;
                imported.Set();
            };
            engine.StateMachine.QueueEvent(StateMachine.EventIdType.Import);
            // Waits at most 60 seconds for the importing state to be left.
            Assert.True(imported.Wait(TimeSpan.FromSeconds(60)), "the scan did not end");
            // Leaving import does not yet mean idle, so this polls every 50 ms for up to 60
            // seconds; the assert below turns a timeout into a failure instead of a silent return.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!Resting(engine.StateMachine.CurrentState) && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            Assert.True(Resting(engine.StateMachine.CurrentState));
            return result;
        }

        private static bool Resting(StateMachine.StateType state)
        {
            return state == StateMachine.StateType.EmptyScan || state == StateMachine.StateType.EditScan;
        }

        /// <summary>
        /// Walks from the root through children matched by local name, ignoring namespaces; Single
        /// throws on zero or several matches, failing the test, and an empty path returns the root.
        /// </summary>
        private XElement Read(string file, params string[] path)
        {
            XElement element = XDocument.Load(Path.Combine(info, file)).Root;
            foreach (string name in path)
            {
                element = element.Elements().Single(x => x.Name.LocalName == name);
            }
            return element;
        }

        private int Count(params string[] path)
        {
            // int.Parse throws on empty or non-numeric text, so each counter element must hold a
            // number.
            return int.Parse(Read("CUS.xml", path).Value);
        }

        [Fact]
        public void ConsentOn_ScanByEngine_LandsInCusXmlWithItsSettings()
        {
            StartWithConsent(CusParticipation.Enabled);
            // Settings changed after Start still count: resolution 400 is expected under
            // UpTo400Dpi and GRAYTONE under GrayScale.
            ScannerSettings settings = engine.ScanOperations.ScannerSettings;
            settings.Resolution.Value = 400;
            settings.ScanMode.Value = ScanModeType.GRAYTONE;
            Assert.True(UsageStatistics.IsRunning);

            Assert.Equal(TaskResultType.OK, ScanToFile());
            // Stopped before reading, so the files are read only once collection has ended.
            UsageStatistics.Stop();

            Assert.False(UsageStatistics.IsRunning);
            Assert.Equal(1, Count("ActionsData", "TotalCount", "Scans"));
            Assert.Equal(0, Count("ActionsData", "TotalCount", "CancelledScan"));
            Assert.Equal(1, Count("PrimaryProperties", "TotalCountScansAndCopies", "ImageType", "GrayScale"));
            Assert.Equal(1, Count("PrimaryProperties", "TotalCountScansAndCopies", "Resolution", "UpTo400Dpi"));
            Assert.Equal(1, Count("SystemData", "TotalActiveWorkingDays"));
            // The model is compared after trimming the scanner name.
            Assert.Equal(settings.Scanner.Value.Trim(), Read("CUS.xml", "SystemData", "CurrentScannerModel").Value);
            Assert.Equal("Standard", Read("CUS.xml", "SystemData", "Edition").Value);
            Assert.NotEqual(Guid.Empty, new Guid(Read("CUSConfiguration.xml", "CusGuid").Value));
        }

        [Fact]
        public void ConsentOff_ScanByEngine_RecordsNothing()
        {
            StartWithConsent(CusParticipation.Disabled);
            Assert.False(UsageStatistics.IsRunning);

            Assert.Equal(TaskResultType.OK, ScanToFile());

            // With consent off no CUS.xml is written at all.
            Assert.False(File.Exists(Path.Combine(info, "CUS.xml")));
        }

        [Fact]
        public void DemoScanner_ScanIsNotRecordedNorItsModel()
        {
            StartWithConsent(CusParticipation.Enabled);
            // With the demo scanner, the scan still succeeds, but the counters, working days and
            // model below stay empty.
            engine.ScanOperations.ScannerSettings.ChangeScanner("Demo scanner");
            Assert.True(engine.ScanOperations.ScannerPropertyInterface.IsDemoScanner);

            Assert.Equal(TaskResultType.OK, ScanToFile());
            UsageStatistics.Stop();

            Assert.Equal(0, Count("ActionsData", "TotalCount", "Scans"));
            Assert.Equal(0, Count("SystemData", "TotalActiveWorkingDays"));
            Assert.Equal("", Read("CUS.xml", "SystemData", "CurrentScannerModel").Value);
            Assert.Equal(0, Count("SystemData", "MaxNumberOfScanners"));
        }

        [Fact]
        public void ScanThatCannotBeWritten_CountsAsCancelledAndItsErrorIsClassified()
        {
            StartWithConsent(CusParticipation.Enabled);
            // A plain file at the out path blocks the output folder, so the import ends with a
            // result other than OK.
            File.WriteAllText(Path.Combine(folder, "out"), "a file where the output folder should be");

            Assert.NotEqual(TaskResultType.OK, ScanToFile());
            UsageStatistics.Stop();

            Assert.Equal(0, Count("ActionsData", "TotalCount", "Scans"));
            Assert.Equal(1, Count("ActionsData", "TotalCount", "CancelledScan"));
            // The error counters are summed because the test does not fix which of the four
            // buckets the failure falls into.
            string[] buckets = { "WindowsErrors", "SoftwareErrors", "ScannerErrors", "OtherErrors" };
            Assert.True(buckets.Sum(x => Count("Errors", x)) > 0);
        }
    }
}
