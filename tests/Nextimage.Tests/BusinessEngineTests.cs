using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.TaskEngine;
using Nextimage.Helpers;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Xunit;

namespace Nextimage.Tests
{
    // 004 business engine: the state machine, operations and events, joined as 021 joins them,
    // over the engine stand-in (pages from a folder, printer into a folder).
    [Collection("TaskEngine")]
    public class BusinessEngineTests : IDisposable
    {
        /// <summary>
        /// A new GUID names this folder for each test instance, and xUnit constructs the class once
        /// per test, so no two tests share files.
        /// </summary>
        private readonly string folder;
        private readonly string pages;
        private readonly string printed;
        private readonly string output;
        /// <summary>
        /// Entries are appended by state machine notifications and read by the polling test thread,
        /// so every access goes through lock(states).
        /// </summary>
        private readonly List<StateMachine.StateType> states = new List<StateMachine.StateType>();
        /// <summary>
        /// Captured at construction so Dispose can restore the process-wide unit setting that
        /// SetupScanToFile switches to inches.
        /// </summary>
        private readonly unitType units = GalretiaUnits.CurrentUnits;

        // The paths as the main form's SetPaths lays them out, under the given test folder.
        internal static void SetPathsUnder(string folder)
        {
            // The derived paths below are built from properties set just above them, so the order
            // matters: UserPath must be assigned before Temp, ProgramSettings, Accounts, Remote
            // and the three PathsSet calls read it.
            LogicPaths.Executable = folder;
            LogicPaths.ProgramData = Path.Combine(folder, "ProgramData");
            LogicPaths.PredefinedPath = Path.Combine(folder, "Predefined");
            LogicPaths.AdminPath = Path.Combine(folder, "Admin");
            LogicPaths.UserPath = Path.Combine(folder, "User");
            LogicPaths.Temp = Path.Combine(LogicPaths.UserPath, "Temp");
            LogicPaths.ProgramSettings = Path.Combine(LogicPaths.UserPath, "Program Settings");
            LogicPaths.Accounts = Path.Combine(LogicPaths.UserPath, "Accounts");
            LogicPaths.Remote = Path.Combine(LogicPaths.UserPath, "Remote");
            // Each PathsSet call takes the user, admin and predefined roots in that order,
            // mirroring the user-over-admin-over-predefined layout.
            LogicPaths.PrinterProfiles.PathsSet(Path.Combine(LogicPaths.UserPath, "Printer Profiles"), Path.Combine(LogicPaths.AdminPath, "Printer Profiles"), Path.Combine(LogicPaths.PredefinedPath, "Printer Profiles"));
            LogicPaths.PaperSeries.PathsSet(Path.Combine(LogicPaths.UserPath, "Paper Series"), Path.Combine(LogicPaths.AdminPath, "Paper Series"), Path.Combine(LogicPaths.PredefinedPath, "Paper Series"));
            LogicPaths.PresetsRootPath.PathsSet(Path.Combine(LogicPaths.UserPath, "Presets"), Path.Combine(LogicPaths.AdminPath, "Presets"), Path.Combine(LogicPaths.PredefinedPath, "Presets"));
        }

        public BusinessEngineTests()
        {
            // The "N" format gives the GUID as 32 hex digits with no hyphens, so the folder name
            // has no separators.
            folder = Path.Combine(Path.GetTempPath(), "BusinessEngineTests", Guid.NewGuid().ToString("N"));
            pages = Path.Combine(folder, "pages");
            printed = Path.Combine(folder, "printed");
            output = Path.Combine(folder, "output");
            Directory.CreateDirectory(pages);
            Directory.CreateDirectory(output);
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", pages);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", printed);

            // Paths come before the engine start, because StartEngine initialises the scan history
            // under UserPath and loads settings from ProgramSettingsFile.
            SetPathsUnder(folder);
            StartEngine();
        }

        private void StartEngine()
        {
            // Engine start as StartInitializeEngine and OnEngineReady do it.
            var error = BusinessEngine.Instance.Initialize(new BusinessEngineSettings { DriverSetup = new DriverSetup() }).Result;
            Assert.False(error.HasError, error.Message);
            // The engine is marked ready only after a start without error.
            BusinessEngine.IsInstanceReady = true;
            ProductInformation.Update(Engine.ScanOperations.ScannerPropertyInterface);
            // The history lives under UserPath, which is where ScanHistory_RecordsTheScan looks
            // for history/ScanHistory.xml.
            ScanHistoryManager.Initialize(LogicPaths.UserPath, 0, 10);
            Engine.Settings.LoadProgramSettings(false, LogicPaths.ProgramSettingsFile);

            // Ten entry notifications, one per state type. Each records its state, so the list
            // becomes the trail that Run, WaitForRest and the assertions read.
            StateMachine sm = Engine.StateMachine;
            sm.NotifyEntryEmptyScan += () => Entered(StateMachine.StateType.EmptyScan);
            sm.NotifyEntryImportingScan += () => Entered(StateMachine.StateType.ImportingScan);
            sm.NotifyEntryAnalysingScan += () => Entered(StateMachine.StateType.AnalysingScan);
            sm.NotifyEntryExportingScan += () => Entered(StateMachine.StateType.ExportingScan);
            sm.NotifyEntryEditScan += () => Entered(StateMachine.StateType.EditScan);
            sm.NotifyEntryEmptyFile += () => Entered(StateMachine.StateType.EmptyFile);
            sm.NotifyEntryImportingFile += () => Entered(StateMachine.StateType.ImportingFile);
            sm.NotifyEntryAnalysingFile += () => Entered(StateMachine.StateType.AnalysingFile);
            sm.NotifyEntryExportingFile += () => Entered(StateMachine.StateType.ExportingFile);
            sm.NotifyEntryEditFile += () => Entered(StateMachine.StateType.EditFile);
        }

        /// <summary>A fresh engine start on the book scanner (the setting is cleared in Dispose).</summary>
        private void StartBookScanner()
        {
            // The scanner type is set before the close and restart so that the new start sees the
            // book scanner. Dispose clears the variable again.
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_TYPE", "book");
            // This is the same order of clearing readiness and closing as Dispose uses.
            BusinessEngine.IsInstanceReady = false;
            BusinessEngine.CloseInstance();
            StartEngine();
        }

        public void Dispose()
        {
            // What a test leaves running (an analysis that a setting change starts) ends first: a task of this
            // engine that ends after the engine is closed queues its Cancel into the next test's engine.
            WaitForRest(StateMachine.StateType.EmptyScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyFile, StateMachine.StateType.EditFile);
            BusinessEngine.IsInstanceReady = false;
            BusinessEngine.CloseInstance();
            GalretiaUnits.CurrentUnits = units;
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_TYPE", null);
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", null);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", null);
            // Only an IOException is swallowed, so a file still held open leaves the folder behind
            // rather than failing the test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Instance is read on every use, so after StartBookScanner the property refers to whatever
        /// instance the restart produced.
        /// </summary>
        private static BusinessEngine Engine => BusinessEngine.Instance;

        /// <summary>
        /// This is called from the state machine's entry notifications, and the lock serialises it
        /// against the snapshot in States.
        /// </summary>
        private void Entered(StateMachine.StateType state)
        {
            lock (states)
                states.Add(state);
        }

        private List<StateMachine.StateType> States
        {
            // The property returns a copy taken under the lock, so callers can enumerate it with
            // LINQ while notifications keep appending.
            get { lock (states) return states.ToList(); }
        }

        private void WaitFor(Func<bool> condition, int seconds = 20)
        {
            // The condition is polled every 20 ms, so the default of 20 seconds allows about 1000
            // checks. A condition that is already true returns at once, without any assertion.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                // The failure message carries the trail of entered states, which shows where the
                // machine stopped.
                Assert.True(DateTime.Now < end, "timed out after " + Trail);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Queues the event as the form does, then waits until the machine has passed the given
        /// state and rests in one of the others with no further state change for a moment.
        /// </summary>
        private void Run(StateMachine.EventIdType eventId, StateMachine.StateType through, params StateMachine.StateType[] restIn)
        {
            // Only states entered after this count are searched. For example, on a second Import
            // when the trail already holds 4 entries, Skip(4) keeps the first run's ImportingScan
            // from satisfying the wait.
            int before = States.Count;
            Engine.StateMachine.QueueEvent(eventId);
            // Passing through comes first. Otherwise the rest check below could succeed on the
            // state the machine was in before it handled the event.
            WaitFor(() => States.Skip(before).Contains(through));
            WaitForRest(restIn);
        }

        /// <summary>
        /// Waits until the machine rests in one of the given states with no further state change for a moment.
        /// </summary>
        private void WaitForRest(params StateMachine.StateType[] restIn)
        {
            // Starting at -1 makes the first poll always differ from seen, so the quiet period is
            // measured from the first observation.
            int seen = -1;
            DateTime quietSince = DateTime.Now;
            WaitFor(() =>
            {
                var now = States;
                if (now.Count != seen)
                {
                    seen = now.Count;
                    quietSince = DateTime.Now;
                }
                // Three conditions must all hold: the last recorded entry is a resting state (or
                // nothing was entered), CurrentState is a resting state, and more than 300 ms have
                // passed with no new entry. For a trail ending "ExportingScan EditScan" and a rest
                // in EditScan, the wait returns about 300 ms after EditScan is appended, unless
                // another state follows.
                return (now.Count == 0 || restIn.Contains(now.Last())) && restIn.Contains(Engine.StateMachine.CurrentState)
                    && (DateTime.Now - quietSince).TotalMilliseconds > 300;
            });
        }

        /// <summary>
        /// The states are joined by single spaces using their enum names, which is the text the
        /// StartsWith, EndsWith and Equal assertions compare.
        /// </summary>
        private string Trail => string.Join(" ", States);

        /// <summary>An original of width x length inches at 100 dpi in the scanner's page folder.</summary>
        private string PutPage(string name, double width, double length, Color color)
        {
            // The pixel size is the inch size times 100, truncated. For example, 6 x 5 inches
            // becomes 600 x 500 pixels, and SetResolution marks it as 100 dpi so the page measures
            // 6 x 5 inches.
            string file = Path.Combine(pages, name);
            using (var page = new Bitmap((int)(width * 100), (int)(length * 100), PixelFormat.Format24bppRgb))
            {
                page.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(page))
                    g.Clear(color);
                // The file is saved as PNG whatever extension the name carries.
                page.Save(file, ImageFormat.Png);
            }
            return file;
        }

        /// <summary>Scan settings for a 4 x 3 inch manual area at 50 dpi, saved to the output folder.</summary>
        private void SetupScanToFile(FormatType format, string name)
        {
            // A 4 x 3 inch area at 50 dpi gives the 200 x 150 pixel images that the scan tests
            // assert: 4 × 50 = 200 and 3 × 50 = 150.
            var so = Engine.ScanOperations;
            // Units go to inches before ChangeInputSize, so the numbers passed there are read as
            // inches. Dispose restores the previous units.
            GalretiaUnits.CurrentUnits = unitType.inch;
            so.ScannerSettings.Resolution.Value = 50;
            // The destination follows the scan mode, and the scan mode decides the formats offered.
            so.ScannerSettings.ScanMode.Value = ScanModeType.GRAYTONE;
            // The manual size method is chosen before the size is given. With an origin of 0, 0
            // the area spans 4 inches across and 3 down.
            so.SizePolicyScan.ChangeInputSizeMethod(SizeMethodType.MANUAL);
            so.SizePolicyScan.ChangeInputSize(0, 0, 4, 3);
            so.DestinationSettings.Destination = DestinationType.File;
            so.DestinationSettings.FilePath.Value = output;
            so.DestinationSettings.FileNameWithoutExtension.Value = name;
            // The format is assigned last, after the scan mode and destination that decide which
            // formats are offered.
            so.DestinationSettings.FileFormat.Value = format;
        }

        private static Size ImageSize(string file)
        {
            // The using block disposes the image before returning, so the file is not held open
            // when Dispose deletes the folder.
            using (var image = Image.FromFile(file))
                return image.Size;
        }

        [Fact]
        public void ScanToFile_RunsImportAnalysisAndExport_WritesTheAskedFormatAndSize()
        {
            // The 6 x 5 inch page is larger than the 4 x 3 inch scan area, so the area is taken
            // from within the page.
            PutPage("a.png", 6, 5, Color.DarkBlue);
            SetupScanToFile(FormatType.Tiff, "scan");
            // Automatic alignment puts a detector on the stack, so the scan is analysed and exported.
            Engine.ScanOperations.ScannerSettings.AutoAlign.Value = true;

            // EmptyScan is among the resting states, so a failed scan ends the wait and the
            // assertions below report it instead of a timeout.
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);

            // StartsWith and EndsWith leave room for any states the analysis passes through
            // between these.
            Assert.StartsWith("ImportingScan AnalysingScan ", Trail);
            Assert.EndsWith(" ExportingScan EditScan", Trail);
            // The Tiff format is written with the .tif extension.
            string file = Path.Combine(output, "scan.tif");
            Assert.Equal(new[] { file }, Engine.ScanOperations.DestinationSettings.SaveFileNames);
            using (var image = Image.FromFile(file))
            {
                Assert.Equal(ImageFormat.Tiff.Guid, image.RawFormat.Guid);
                Assert.Equal(new Size(200, 150), image.Size);
            }
            Assert.True(Engine.ScanOperations.HaveImportedScan);
        }

        [Fact]
        public void Copy_ScansToThePrinter_PagePrinted()
        {
            PutPage("a.png", 6, 5, Color.Green);
            SetupScanToFile(FormatType.Tiff, "unused");
            // The destination is switched to the printer after the file setup. The "unused" name
            // must never reach the output folder, as the last assertion checks.
            Engine.ScanOperations.DestinationSettings.Destination = DestinationType.Printer;
            Engine.GeneralOperations.PrinterSettings.Printer.Value = "Nextimage Image Printer";

            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);

            Assert.Equal(StateMachine.StateType.EditScan, Engine.StateMachine.CurrentState);
            // Exactly one printed page, sized like the scan area: 200 x 150.
            string page = Assert.Single(Directory.GetFiles(printed, "*.png"));
            Assert.Equal(new Size(200, 150), ImageSize(page));
            Assert.Empty(Directory.GetFiles(output));
        }

        [Fact]
        public void OpenFile_AdjustAndSave_WritesTheAdjustedFile()
        {
            // The 3 x 2 inch page at 100 dpi is 300 x 200 pixels.
            string input = PutPage("drawing.png", 3, 2, Color.Red);
            var fo = Engine.FileOperations;
            // ToFile both enters and rests in EmptyFile, which switches the machine to file mode
            // with nothing loaded.
            Run(StateMachine.EventIdType.ToFile, StateMachine.StateType.EmptyFile, StateMachine.StateType.EmptyFile);

            // LoadFile: setting the current file opens it, the Import event reads it.
            fo.FileReaderInterface.CurrentFile = input;
            Assert.Equal(input, fo.FileReaderInterface.CurrentFile);
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingFile, StateMachine.StateType.EditFile, StateMachine.StateType.EmptyFile);
            Assert.Equal(StateMachine.StateType.EditFile, Engine.StateMachine.CurrentState);
            Assert.True(fo.HaveLoadedFile);

            fo.SizePolicy.ChangeOutputScaleOnly(50);
            fo.DestinationSettings.Destination = DestinationType.File;
            fo.DestinationSettings.FilePath.Value = output;
            fo.DestinationSettings.FileNameWithoutExtension.Value = "turned";
            fo.DestinationSettings.FileFormat.Value = FormatType.Jpeg;
            // A file export returns to editing, so EditFile is the only resting state accepted.
            Run(StateMachine.EventIdType.Export, StateMachine.StateType.ExportingFile, StateMachine.StateType.EditFile);

            using (var image = Image.FromFile(Path.Combine(output, "turned.jpg")))
            {
                Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
                // The 300 x 200 original at half its size.
                Assert.Equal(new Size(150, 100), image.Size);
            }
        }

        [Fact]
        public void MultipageSet_PagesCollected_SavedAsOneFile()
        {
            // One page file serves both imports, and the engine's document is expected to hold one
            // page per import.
            PutPage("a.png", 6, 5, Color.Red);
            SetupScanToFile(FormatType.Tiff, "set");
            Engine.GeneralOperations.PreferenceSettings.MultipageOrSetMode.Value = true;
            // Each page is analysed and then exported into the open multipage document.
            Engine.ScanOperations.ScannerSettings.AutoAlign.Value = true;
            // The check confirms the setting took effect before any scan is started.
            Assert.True(Engine.ScanOperations.ShouldOutputMultipageOrSet);

            // Here EditScan is the only resting state, so an import that fails and falls back to
            // EmptyScan times out with the trail in the message.
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan);
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan);
            Assert.True(Engine.TaskEngine.IsDocumentOpen);
            Assert.Equal(2, Engine.TaskEngine.PageCount);

            // Closing the multipage document writes it, then the image is closed (HandleCloseMultipageButtonClick).
            Assert.False(Engine.TaskEngine.CloseDocument(false).Result.HasError);
            Run(StateMachine.EventIdType.Close, StateMachine.StateType.EmptyScan, StateMachine.StateType.EmptyScan);

            // Exactly one file is written for the whole set, and the frame count shows both pages
            // are in it.
            string file = Assert.Single(Directory.GetFiles(output));
            using (var image = Image.FromFile(file))
                Assert.Equal(2, image.GetFrameCount(FrameDimension.Page));
        }

        [Fact]
        public void ScanHistory_RecordsTheScan()
        {
            PutPage("a.png", 6, 5, Color.Blue);
            SetupScanToFile(FormatType.Png, "kept");

            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);

            Assert.True(ScanHistoryManager.Enabled);
            // The first history item is the scan just made. Assert.Same requires it to be the very
            // object held as the current scan entry.
            ScanEntry entry = ScanHistoryManager.ScanHistory.Items.First();
            Assert.Same(Engine.GeneralOperations.History.CurrentScanEntry, entry);
            Assert.Equal(ScanEntry.ScanModeEnum.ScanToFile, entry.ScanMode);
            // TargetFile holds only the file name with its extension, while Destination holds the
            // folder.
            Assert.Equal("kept.png", entry.TargetFile);
            Assert.Equal(output, entry.Destination);
            Assert.True(File.Exists(entry.GeneralSettingsFile));
            // The history file sits under UserPath because StartEngine initialised the history
            // there.
            Assert.Contains("kept.png", File.ReadAllText(Path.Combine(LogicPaths.UserPath, "history", "ScanHistory.xml")));
        }

        [Fact]
        public void ScanToEmail_SentThroughTheSmtpServerOfTheSettings()
        {
            PutPage("a.png", 6, 5, Color.Blue);
            SetupScanToFile(FormatType.Jpeg, "mailed");
            // The sink listens on a free loopback port. Disposing it at the end of the block stops
            // the listener.
            using (var server = new SmtpSink())
            {
                var prefs = Engine.GeneralOperations.PreferenceSettings;
                prefs.SmtpServer.Value = "127.0.0.1";
                // The port is stored as text in the preferences.
                prefs.Port.Value = server.Port.ToString();
                prefs.EnableSsl.Value = false;
                prefs.FromAddress.Value = "scanner@example.org";
                prefs.DisplayName.Value = "Scanner";
                prefs.UserName.Value = "scanner";
                // The settings keep the password encrypted, as the e-mail setup dialog stores it.
                prefs.Password.Value = Galretia.Encryption.TextEncryption.EncryptText("s3cret");
                Assert.NotEqual("s3cret", prefs.Password.Value);
                var dest = Engine.ScanOperations.DestinationSettings;
                dest.Destination = DestinationType.Email;
                dest.ToAddress.Value = "office@example.org";
                dest.Subject.Value = "Drawing";
                dest.Message.Value = "Here it is";

                Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);

                // Run can return before the mail has gone out. Message is set on the sink's thread
                // only after the whole DATA block has been read.
                WaitFor(() => server.Message != null);
                // The sink decodes the password from the client's second AUTH LOGIN reply, so this
                // shows the engine decrypted the stored value before logging in.
                Assert.Equal("s3cret", server.Password);
                // Commands holds every line received outside the DATA block, so the recipient
                // command can be matched exactly.
                Assert.Contains("RCPT TO:<office@example.org>", server.Commands);
                Assert.Contains("Subject: Drawing", server.Message);
                // Passing the whole message as the failure text shows the mail when the attachment
                // name is missing.
                Assert.True(server.Message.Contains("mailed.jpg"), server.Message);
            }
            // The attachment is removed once it was sent.
            Assert.False(File.Exists(Path.Combine(output, "mailed.jpg")));
        }

        [Fact]
        public void ScanToEmail_ServerDown_UserIsTold()
        {
            PutPage("a.png", 6, 5, Color.Blue);
            SetupScanToFile(FormatType.Jpeg, "mailed");
            int failed = 0;
            Engine.Events.NotifySendEmailFailed += (_, __) => failed++;
            var prefs = Engine.GeneralOperations.PreferenceSettings;
            prefs.SmtpServer.Value = "127.0.0.1";
            // FreePort returns a port whose listener was already stopped, so nothing answers there
            // and the connection is refused.
            prefs.Port.Value = SmtpSink.FreePort().ToString();
            prefs.FromAddress.Value = "scanner@example.org";
            prefs.UserName.Value = "";
            Engine.ScanOperations.DestinationSettings.Destination = DestinationType.Email;
            Engine.ScanOperations.DestinationSettings.ToAddress.Value = "office@example.org";

            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);

            // Exactly one failure notification for the one scan.
            Assert.Equal(1, failed);
        }

        [Fact]
        public void Accounting_UserScan_RecordsTheAccountAndRefusedPromptCancels()
        {
            PutPage("a.png", 6, 5, Color.Blue);
            SetupScanToFile(FormatType.Png, "account");
            var accounting = Engine.GeneralOperations.Accounting;
            // AddAccount returning true and the two validations confirm the account exists and
            // checks its password before it is used for a scan.
            Assert.True(accounting.AddAccount("alice", "pass-1234"));
            Assert.True(accounting.ValidateUserPassword("alice", "pass-1234"));
            Assert.False(accounting.ValidateUserPassword("alice", "wrong"));
            var settings = Engine.GeneralOperations.AccountingSettings;
            // This is the account the scan is charged to, as the record read below shows.
            settings.LastAccountName.Value = "alice";

            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);

            // The accounting record is read back by its property key as XML text.
            string record = Engine.TaskEngine.PropertyInterface.GetValue<string>("galretiaScannerProp_propAccountingScanInfo");
            Assert.Contains("<account>alice</account>", record);
            Assert.Contains("<fileName>account.png</fileName>", record);

            // A user who declines the accounting prompt gets no scan.
            Run(StateMachine.EventIdType.Close, StateMachine.StateType.EmptyScan, StateMachine.StateType.EmptyScan);
            File.Delete(Path.Combine(output, "account.png"));
            settings.PromptBeforeEveryScan.Value = true;
            // The handler answers false to the prompt that PromptBeforeEveryScan turns on.
            Engine.Events.AskUserForAccountingInformation += () => false;
            // Because EmptyScan is accepted as a rest, the refused scan ends the wait instead of
            // timing out.
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);
            Assert.Equal(StateMachine.StateType.EmptyScan, Engine.StateMachine.CurrentState);
            Assert.Empty(Directory.GetFiles(output));
        }

        [Fact]
        public void OutputFileNames_FromThePattern()
        {
            var dest = Engine.ScanOperations.DestinationSettings;
            dest.Destination = DestinationType.File;
            dest.FilePath.Value = output;
            // Both tokens are filled in when the names are made. Per the expected names below,
            // <yyyy> becomes the four-digit year and <001> a three-digit counter.
            dest.FileNameWithoutExtension.Value = "plan_<yyyy>_<001>";
            dest.FileFormat.Value = FormatType.Png;
            // The year is read from the clock on the same thread just before the names are made,
            // matching what the pattern expands to.
            string year = DateTime.Now.ToString("yyyy");

            // A request for 2 names on an empty folder gives counters 001 and 002, joined here
            // with a space for a single comparison.
            Assert.Equal(Path.Combine(output, "plan_" + year + "_001.png") + " " + Path.Combine(output, "plan_" + year + "_002.png"),
                string.Join(" ", IxnoRel.StateMachine.State.FilenameHandler.CreateFinalFilenames(dest, false, 2)));

            // The counter goes on after the files already in the folder.
            File.WriteAllText(Path.Combine(output, "plan_" + year + "_001.png"), "");
            Assert.Equal(Path.Combine(output, "plan_" + year + "_002.png"),
                IxnoRel.StateMachine.State.FilenameHandler.CreateFinalFilenames(dest, false, 1).Single());

            // A folder that can't be made is reported and gives no names.
            string message = null;
            // The error is captured from the engine's event, because the only direct sign of
            // failure is the null return.
            Engine.Events.NotifyErrorMessage += (_, error) => message = error.Message;
            // The folder path runs through an existing file, so the folder cannot be created.
            dest.FilePath.Value = Path.Combine(output, "plan_" + year + "_001.png", "below");
            Assert.Null(IxnoRel.StateMachine.State.FilenameHandler.CreateFinalFilenames(dest, false, 1));
            Assert.Equal("Unable to create the folder.", message);
        }

        [Fact]
        public void CancelDuringScan_BackToEmpty_NothingWritten()
        {
            PutPage("a.png", 6, 5, Color.Blue);
            SetupScanToFile(FormatType.Tiff, "cancelled");
            // Stop as the scan has started, as the stop button does (StopScan).
            Engine.StateMachine.NotifyEntryImportingScan += () => Engine.AbortCurrentTransfer();

            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);

            // The exact trail shows that no analysing or exporting state followed the aborted
            // import.
            Assert.Equal("ImportingScan EmptyScan", Trail);
            Assert.False(Engine.ScanOperations.HaveImportedScan);
            Assert.Empty(Directory.GetFiles(output));
        }

        /// <summary>
        /// A minimal SMTP server on a free local port: takes one mail, with AUTH LOGIN, and keeps
        /// the commands, the password and the message.
        /// </summary>
        private sealed class SmtpSink : IDisposable
        {
            private readonly System.Net.Sockets.TcpListener listener;
            private readonly Thread thread;
            /// <summary>
            /// The server thread fills this list. The tests read it only after Message is set,
            /// which happens later on the same thread.
            /// </summary>
            public readonly List<string> Commands = new List<string>();
            /// <summary>
            /// Message is volatile because the test thread polls it while the server thread writes
            /// it, and it is assigned only after the DATA block is complete.
            /// </summary>
            public volatile string Message;
            public string Password;

            public SmtpSink()
            {
                // Port 0 lets the operating system choose a free port, which the Port property
                // reads back from the bound endpoint.
                listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                listener.Start();
                // A background thread does not keep the process alive if the sink is still waiting
                // for a client.
                thread = new Thread(Serve) { IsBackground = true };
                thread.Start();
            }

            public int Port => ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;

            /// <summary>
            /// The listener is stopped before returning, so the port is free and nothing listens on
            /// it. The server-down test relies on that.
            /// </summary>
            public static int FreePort()
            {
                var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                l.Start();
                int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                return port;
            }

            private void Serve()
            {
                try
                {
                    // Exactly one client is accepted. When that connection ends or QUIT arrives,
                    // Serve returns and the sink takes no further mail.
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    using (var reader = new StreamReader(stream))
                    using (var writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true })
                    {
                        Func<string, string> b64 = x => System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(x));
                        // The server speaks first in SMTP, so the 220 greeting is written before
                        // any command is read.
                        writer.WriteLine("220 localhost");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            Commands.Add(line);
                            // The verb is the first space-separated token, upper-cased. For
                            // example, a "MAIL FROM:..." line yields MAIL, which the last branch
                            // answers with 250.
                            string verb = line.Split(' ')[0].ToUpperInvariant();
                            if (verb == "EHLO")
                            {
                                // This is a multiline reply: the "250-" line continues and the
                                // "250 " line ends it, advertising AUTH LOGIN as the one
                                // mechanism.
                                writer.WriteLine("250-localhost");
                                writer.WriteLine("250 AUTH LOGIN");
                            }
                            else if (verb == "AUTH")
                            {
                                // There are two 334 challenges. The first reply is read and
                                // discarded, and the second is Base64-decoded as UTF-8 into
                                // Password.
                                writer.WriteLine("334 VXNlcm5hbWU6");
                                reader.ReadLine();
                                writer.WriteLine("334 UGFzc3dvcmQ6");
                                Password = b64(reader.ReadLine());
                                writer.WriteLine("235 ok");
                            }
                            else if (verb == "DATA")
                            {
                                writer.WriteLine("354 go on");
                                var text = new System.Text.StringBuilder();
                                // Lines are collected until a line holding a single dot. The lines
                                // are kept as received and are not added to Commands.
                                while ((line = reader.ReadLine()) != null && line != ".")
                                    text.AppendLine(line);
                                writer.WriteLine("250 queued");
                                Message = text.ToString();
                            }
                            else if (verb == "QUIT")
                            {
                                writer.WriteLine("221 bye");
                                // Breaking out of the loop lets the using blocks close the
                                // connection.
                                break;
                            }
                            else
                                writer.WriteLine("250 ok");
                        }
                    }
                }
                catch (Exception)
                {
                    // the test sees no message
                }
            }

            public void Dispose()
            {
                listener.Stop();
            }
        }

        [Fact]
        public void CopySet_Finish_PrintsEveryPageOfTheSet()
        {
            PutPage("a.png", 6, 5, Color.Green);
            SetupScanToFile(FormatType.Tiff, "unused");
            // Copy mode (GetScanDestination: Printer) with set mode on: each scan is a page of the set.
            Engine.ScanOperations.DestinationSettings.Destination = DestinationType.Printer;
            Engine.GeneralOperations.PrinterSettings.Printer.Value = "Nextimage Image Printer";
            // Set mode with the printer destination collects each scan as a page of the set
            // instead of printing it.
            Engine.GeneralOperations.PreferenceSettings.MultipageOrSetMode.Value = true;
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);
            // Two pages collected, and the printed folder still absent, shows nothing was printed
            // during collection.
            Assert.Equal(2, Engine.SetHandler.Count);
            Assert.False(Directory.Exists(printed));

            // Finish, as HandleCloseMultipageButtonClick and Export(Printer) do it.
            Engine.SetHandler.ShouldExportSet = true;
            // The destination is assigned again right before the export that finishes the set.
            Engine.ScanOperations.DestinationSettings.Destination = DestinationType.Printer;
            // EmptyScan is the first resting state because finishing the set closes the scan, as
            // the next assertion checks.
            Run(StateMachine.EventIdType.Export, StateMachine.StateType.ExportingScan, StateMachine.StateType.EmptyScan, StateMachine.StateType.EditScan);

            Assert.Equal(StateMachine.StateType.EmptyScan, Engine.StateMachine.CurrentState);
            // One PNG per collected page, and the set is closed afterwards.
            Assert.Equal(2, Directory.GetFiles(printed, "*.png").Length);
            Assert.False(Engine.SetHandler.IsOpen);
        }

        [Fact]
        public void OpenFile_FromScanMode_LoadsTheFile()
        {
            string input = PutPage("drawing.png", 3, 2, Color.Red);
            var fo = Engine.FileOperations;

            // LoadFile in scan mode: the file is opened, set again as the empty file state is
            // entered, the mode switch queues ToFile, then Import.
            fo.FileReaderInterface.CurrentFile = input;
            // The variable is declared before the lambda so the lambda can refer to itself and
            // unsubscribe. It runs once, on the first EmptyFile entry, and later entries leave the
            // file alone.
            StateMachine.StateChangeHandler setFileAgain = null;
            setFileAgain = () =>
            {
                Engine.StateMachine.NotifyEntryEmptyFile -= setFileAgain;
                fo.FileReaderInterface.CurrentFile = input;
            };
            Engine.StateMachine.NotifyEntryEmptyFile += setFileAgain;
            // ToFile is queued without waiting. Run then queues Import behind it, so the switch is
            // handled first.
            Engine.StateMachine.QueueEvent(StateMachine.EventIdType.ToFile);
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingFile, StateMachine.StateType.EditFile, StateMachine.StateType.EmptyFile);

            // The exact trail shows no state of scan mode was entered on the way.
            Assert.Equal("EmptyFile ImportingFile EditFile", Trail);
            Assert.True(fo.HaveLoadedFile);
            Assert.Equal(input, fo.FileReaderInterface.CurrentFile);
        }

        [Fact]
        public void OpenFile_ScannerOnIndexedColour_FileNotAnalysedForAPalette()
        {
            string input = PutPage("drawing.png", 3, 2, Color.Red);
            // Auto indexed colour is on for both sides, but only the scanner is set to indexed colour.
            Engine.ScanOperations.ScannerSettings.ScanMode.Value = ScanModeType.COLORINDEXED;
            // The assertion confirms the scanner accepted indexed colour before switching to file
            // mode.
            Assert.Equal(ScanModeType.COLORINDEXED, Engine.ScanOperations.ScannerSettings.ScanMode.Value);
            Run(StateMachine.EventIdType.ToFile, StateMachine.StateType.EmptyFile, StateMachine.StateType.EmptyFile);

            Engine.FileOperations.FileReaderInterface.CurrentFile = input;
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingFile, StateMachine.StateType.EditFile, StateMachine.StateType.EmptyFile);

            // The trail has no AnalysingFile between importing and editing.
            Assert.Equal("EmptyFile ImportingFile EditFile", Trail);
        }

        [Fact]
        public void FileModeSizeBox_ChangesTheFileOutputSize()
        {
            string input = PutPage("drawing.png", 3, 2, Color.Red);
            var fo = Engine.FileOperations;
            Run(StateMachine.EventIdType.ToFile, StateMachine.StateType.EmptyFile, StateMachine.StateType.EmptyFile);
            fo.FileReaderInterface.CurrentFile = input;
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingFile, StateMachine.StateType.EditFile, StateMachine.StateType.EmptyFile);
            // The file panel's image adjust section, as MainControl and ImageAdjustControl join it.
            var adjust = new Galretia.SetupPanel.ImageAdjustViewModel { FileMode = true };
            adjust.EngineInitialized(Engine.ScanOperations, fo);

            adjust.SetScale(50);

            // A scale of 50 given to the view model arrives as the file side's output scale.
            Assert.Equal(50, fo.DestinationSettings.OutputScale.Value);
        }

        [Fact]
        public void ScanToEmail_NoRecipient_SendFails()
        {
            PutPage("a.png", 6, 5, Color.Blue);
            SetupScanToFile(FormatType.Jpeg, "mailed");
            int failed = 0;
            Engine.Events.NotifySendEmailFailed += (_, __) => failed++;
            using (var server = new SmtpSink())
            {
                var prefs = Engine.GeneralOperations.PreferenceSettings;
                prefs.SmtpServer.Value = "127.0.0.1";
                prefs.Port.Value = server.Port.ToString();
                prefs.FromAddress.Value = "scanner@example.org";
                prefs.UserName.Value = "";
                Engine.ScanOperations.DestinationSettings.Destination = DestinationType.Email;
                // The recipient is empty while the server is reachable, so only the missing
                // address can fail the send.
                Engine.ScanOperations.DestinationSettings.ToAddress.Value = "";

                Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);

                Assert.Equal(1, failed);
                // The sink never received a DATA block.
                Assert.Null(server.Message);
            }
        }

        [Fact]
        public void OpenFile_TurnedAndMirrored_SavedTurned()
        {
            // 300 x 200 pixels: red left half, blue right half.
            string input = PutPage("drawing.png", 3, 2, Color.Red);
            // Copying into a new Bitmap gives a drawable image, and saving the copy under input +
            // ".png" keeps the two files apart.
            using (var page = new Bitmap(input))
            using (var copy = new Bitmap(page))
            {
                using (Graphics g = Graphics.FromImage(copy))
                    g.FillRectangle(Brushes.Blue, 150, 0, 150, 200);
                copy.Save(input + ".png", ImageFormat.Png);
            }
            var fo = Engine.FileOperations;
            Run(StateMachine.EventIdType.ToFile, StateMachine.StateType.EmptyFile, StateMachine.StateType.EmptyFile);
            // The two-colour copy is the file loaded, not the plain red page.
            fo.FileReaderInterface.CurrentFile = input + ".png";
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingFile, StateMachine.StateType.EditFile, StateMachine.StateType.EmptyFile);

            // The quarter turn swaps the dimensions: 300 x 200 becomes 200 x 300.
            fo.AdjustmentSettings.FixedRotation.Value = 90;
            fo.AdjustmentSettings.MirrorSet(true);
            fo.DestinationSettings.Destination = DestinationType.File;
            fo.DestinationSettings.FilePath.Value = output;
            fo.DestinationSettings.FileNameWithoutExtension.Value = "turned";
            fo.DestinationSettings.FileFormat.Value = FormatType.Png;
            Run(StateMachine.EventIdType.Export, StateMachine.StateType.ExportingFile, StateMachine.StateType.EditFile);

            // Mirroring the turned image mirrors the turn too (90 becomes 270): mirrored (red to the
            // right), then turned a quarter anticlockwise (the right half on top), as the turned image
            // mirrored left to right.
            using (var image = new Bitmap(Path.Combine(output, "turned.png")))
            {
                // The sampled points lie in the top half (100, 50) and the bottom half (100, 250)
                // of the 200 x 300 result.
                Assert.Equal(new Size(200, 300), image.Size);
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(100, 50).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(100, 250).ToArgb());
            }
        }

        [Fact]
        public void MultipageSet_ScansWithoutAnalysis_GoIntoOneFile()
        {
            PutPage("a.png", 6, 5, Color.Red);
            SetupScanToFile(FormatType.Tiff, "set");
            Engine.GeneralOperations.PreferenceSettings.MultipageOrSetMode.Value = true;

            // No automatic alignment is set here, so the imports go straight to editing. Three
            // imports should give three pages.
            for (int i = 0; i < 3; i++)
                Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan);
            Assert.Equal(3, Engine.TaskEngine.PageCount);
            // Closing the document writes the file without a Close event on the state machine.
            Assert.False(Engine.TaskEngine.CloseDocument(false).Result.HasError);

            string file = Assert.Single(Directory.GetFiles(output));
            using (var image = Image.FromFile(file))
                Assert.Equal(3, image.GetFrameCount(FrameDimension.Page));
        }

        [Fact]
        public void BatchScan_NextSheetIn_TimerStartsOneScanWithTheBatchStillOn()
        {
            PutPage("a.png", 6, 5, Color.Red);
            PutPage("b.png", 6, 5, Color.Green);
            SetupScanToFile(FormatType.Png, "batch");
            // Continuous scanning on the action panel's handler, as the main window joins them, in
            // batch mode with the start button enabled and the scan open for editing.
            var handler = new ActionPanelHandler { ActionPanelViewModel = new ActionPanelViewModel(), BatchMode = new NotifyingProperty<bool>("BatchMode", true) };
            handler.ActionPanelViewModel.StartMode.IsEnabled = true;
            // The state machine properties are process-wide, so the finally block resets them to
            // null for the tests that follow.
            MainProvider.StateMachineProperties = new PropertyCollection(TaskTab.Visible.Scan, GuiStateType.ScanEdit);
            // The blocking collection lets the test thread wait for a StartScan raised on another
            // thread, with a timeout.
            var started = new System.Collections.Concurrent.BlockingCollection<bool>();
            try
            {
                using (var continuous = new ContinuousScanning(handler))
                {
                    // What the scan's Import reads to carry the batch on.
                    continuous.StartScan += (s, e) => started.Add(continuous.Enabled);
                    // A press scans the first sheet in batch mode; the edit state arms the timer.
                    continuous.Method = ContinuousScanning.MethodType.Batch;
                    // The first sheet is scanned before Enabled is set. Enabling in the edit state
                    // is what arms the timer.
                    Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan);
                    continuous.Enabled = true;

                    bool enabled;
                    // Up to 5 seconds are allowed for the timer to start the next scan, and the
                    // value taken is Enabled as it was at that moment.
                    Assert.True(started.TryTake(out enabled, 5000), "no scan started for the next sheet");
                    Assert.True(enabled);
                    // No second scan while the first is on its way.
                    Assert.False(started.TryTake(out enabled, 500));
                    Assert.True(continuous.Enabled);
                }
            }
            finally
            {
                MainProvider.StateMachineProperties = null;
            }
        }

        [Fact]
        public void BookScanner_BookSessionStarts_StitchingWizardOpens()
        {
            // A fresh engine start finds the book scanner.
            StartBookScanner();
            PutPage("a.png", 6, 5, Color.Red);
            SetupScanToFile(FormatType.Png, "book");
            Engine.GeneralOperations.PreferenceSettings.BookMode.Value = true;
            // No license is reported on the book scanner.
            Assert.False(Engine.ScanOperations.ScannerPropertyInterface.CobraSoftwareLicense.HasLicense);

            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan);
            // After one import in book mode, the engine has a book session running.
            Assert.Equal(GalretiaScanOperations.BookSessionType.On, Engine.ScanOperations.BookSession);

            using (var wizard = new Nextimage.Dialogs.StitchingWizard.StitchingWizard())
                Assert.False(wizard.IsDisposed);
        }

        [Fact]
        public void StitchedScan_WiderThanTheBookScanner_PassesJoinedSideBySide()
        {
            StartBookScanner();
            // A 24 x 5 inch original on the 18 inch scanner: red, green from 12 inches on.
            using (var page = new Bitmap(2400, 500, PixelFormat.Format24bppRgb))
            {
                page.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.Red);
                    g.FillRectangle(Brushes.Lime, 1200, 0, 1200, 500);
                }
                page.Save(Path.Combine(pages, "wide.png"), ImageFormat.Png);
            }
            SetupScanToFile(FormatType.Tiff, "stitched");
            var so = Engine.ScanOperations;
            // 24-bit colour lets the exact ARGB comparisons below match the drawn colours.
            so.ScannerSettings.ScanMode.Value = ScanModeType.COLOR24BIT;
            // The scan area is widened to the whole original, replacing the 4 x 3 inch area from
            // the setup.
            so.SizePolicyScan.ChangeInputSize(0, 0, 24, 5);

            // The wizard's two passes, each started by its Scan button once the last one is done.
            var done = new System.Collections.Concurrent.BlockingCollection<TaskError>();
            using (var wizard = new Nextimage.Dialogs.StitchingWizard.StitchingWizardStateManager())
            {
                wizard.TaskComplete += (s, e) => done.Add(e);
                wizard.ErrorOccurred += (s, e) => done.Add(e);
                for (int pass = 0; pass < 2; pass++)
                {
                    wizard.StartScan();
                    TaskError error;
                    Assert.True(done.TryTake(out error, 20000), "pass " + pass);
                    Assert.False(error.HasError, error.Message);
                }
                Assert.Equal(Nextimage.Dialogs.StitchingWizard.StitchingStateEnum.Finished, wizard.State);
            }
            // The wizard's OK: the main form's Import with stitching, into the file destination.
            so.StitchingRequired = true;
            so.DestinationSettings.Destination = DestinationType.File;
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan, StateMachine.StateType.EmptyScan);

            // At 50 dpi: the first pass (0-12 in) on the left, the second (6-18 in) on the right.
            using (var image = new Bitmap(Path.Combine(output, "stitched.tif")))
            {
                // 24 inches × 50 dpi = 1200 and 5 × 50 = 250. Each pass covers 600 pixels. At x =
                // 550 (11 inches into the first pass) and x = 650 (1 inch into the second, 7
                // inches on the original) the image is red. At x = 1150 (17 inches on the
                // original) it is lime.
                Assert.Equal(new Size(1200, 250), image.Size);
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(550, 100).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(650, 100).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), image.GetPixel(1150, 100).ToArgb());
            }
        }

        [Fact]
        public void ScanHistory_ReopenedScan_ExportsItsOwnImage()
        {
            // The cache folder as the options keep it (a trailing backslash), the history in it as the form starts it.
            var prefs = Engine.GeneralOperations.PreferenceSettings;
            // The history is re-initialised inside the cache folder, so its cache files land under
            // cache/history, as counted below.
            prefs.DataCacheLocation = Path.Combine(folder, "cache");
            ScanHistoryManager.Initialize(prefs.DataCacheLocation, 0, 10);
            PutPage("a.png", 6, 5, Color.Blue);
            SetupScanToFile(FormatType.Png, "kept");
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan);
            ScanEntry entry = Engine.GeneralOperations.History.CurrentScanEntry;
            Run(StateMachine.EventIdType.Close, StateMachine.StateType.EmptyScan, StateMachine.StateType.EmptyScan);
            Size size;
            Color scanned;
            using (var image = new Bitmap(Path.Combine(output, "kept.png")))
            {
                size = image.Size;
                // (100, 75) is the centre of the 200 x 150 scan. Size and colour are kept to
                // compare against the reopened scan.
                scanned = image.GetPixel(100, 75);
            }
            // Both the output file and the original page are removed, so a kept.png that appears
            // later can only come from the history.
            File.Delete(Path.Combine(output, "kept.png"));
            File.Delete(Path.Combine(pages, "a.png"));
            PutPage("b.png", 6, 5, Color.Red);
            SetupScanToFile(FormatType.Png, "other");
            // A 3 x 2 inch area gives the second scan a different size, so exporting the wrong
            // entry would fail the size check.
            Engine.ScanOperations.SizePolicyScan.ChangeInputSize(0, 0, 3, 2);
            // The history names a scan's files by the second it starts in; a user's next scan starts in a later one.
            Thread.Sleep(1100);
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan);
            Run(StateMachine.EventIdType.Close, StateMachine.StateType.EmptyScan, StateMachine.StateType.EmptyScan);
            // Both scans have a cache file on disk and in the history's cache folder.
            Assert.Equal(2, ScanHistoryManager.ScanHistory.Items.Count(x => File.Exists(x.CacheFile)));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(folder, "cache", "history"), "*.cache").Length);

            // As the scan history dialog's OK does it, with another sheet in the scanner.
            PutPage("c.png", 6, 5, Color.Green);
            // This selects the first scan's entry and turns history on before the import that
            // reopens it.
            Engine.GeneralOperations.History.SelectedScanEntry = entry;
            Engine.GeneralOperations.History.Active = true;
            Run(StateMachine.EventIdType.Import, StateMachine.StateType.ImportingScan, StateMachine.StateType.EditScan);
            // Saved history closes the scan after its export.
            Run(StateMachine.EventIdType.Export, StateMachine.StateType.ExportingScan, StateMachine.StateType.EmptyScan);

            // The name kept.png comes from the reopened entry, since the current settings name
            // files "other". The size and centre pixel match the first scan, not the green sheet
            // now in the scanner.
            using (var image = new Bitmap(Path.Combine(output, "kept.png")))
            {
                Assert.Equal(size, image.Size);
                Assert.Equal(scanned.ToArgb(), image.GetPixel(100, 75).ToArgb());
            }
        }

        [Fact]
        public void CloseInstance_EngineNotStarted_Closes()
        {
            // The program closes before the engine's start has run, or after it failed.
            BusinessEngine.IsInstanceReady = false;
            BusinessEngine.CloseInstance();
            // Instance still returns an object after the close, and a second close raises nothing,
            // since Record.Exception returns null when the action does not throw.
            Assert.NotNull(BusinessEngine.Instance);
            Assert.Null(Record.Exception(() => BusinessEngine.CloseInstance()));
        }

        [Fact]
        public void MultipageFile_MovedPageLeft_ThumbnailShowsThatPage()
        {
            string file = Path.Combine(folder, "two pages.tif");
            // The colours are given in page order. The final check expects page 0 to be bright.
            ProgramTests.WritePages(file, Color.White, Color.Black);
            // As the main window opens a multipage file and its dialog loads the thumbnails.
            Engine.FileOperations.FileReaderInterface.CurrentFile = file;
            var controller = Engine.MultipageController;
            controller.SetMultipageFile(file);
            int loaded = 0;
            // Thumbnails are counted with Interlocked because the callback may run off the test
            // thread. The wait ends when both are loaded.
            controller.StartLoadingThumbnails(x => Interlocked.Increment(ref loaded));
            WaitFor(() => loaded == 2);
            // Loading the thumbnails leaves the file on the page it was opened on.
            Assert.Equal(0, controller.GetCurrentPageInfo().OriginalPageNumber);
            // The dialog swaps the two pages, and the first page of the file is opened.
            var pageInfos = controller.GetPageInfos();
            // The two current page numbers are swapped, as the dialog would swap them, before page
            // 0 is loaded.
            pageInfos[0].CurrentPageNumber = 1;
            pageInfos[1].CurrentPageNumber = 0;
            controller.LoadPresetForNewPage(Engine.FileOperations.Presets, pageInfos[0]);

            // Leaving the page renews its thumbnail from that page, not from the page now in its place.
            controller.UpdateActivePageThumbnail(new RectangleF(0, 0, 16, 12));
            using (var thumbnail = new Bitmap(pageInfos[0].ThumbnailFilePath))
                Assert.True(thumbnail.GetPixel(thumbnail.Width / 2, thumbnail.Height / 2).GetBrightness() > 0.5f);
        }
    }
}
