/*
 * Tests the program's start-up arguments, window size limits, per-mode task settings and the
 * dialogs the main window opens, each run against a temporary folder made for that test. The
 * constructor points the scanner-page and printer-output environment variables into that folder.
 * Tests that need the engine call StartEngine, which marks the shared engine singleton so Dispose
 * closes it. Modal dialogs are driven by Windows Forms timers. Each timer polls every 50 ms inside
 * the dialog's own message loop, then reads controls, fills fields and clicks buttons. Registry
 * keys and tool scripts for the system-software tests are created as each test needs them, and the
 * keys are deleted in finally blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using Microsoft.Win32;
using Nextimage.Dialogs;
using Nextimage.Helpers;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Xunit;

namespace Nextimage.Tests
{
    // 021, the program: its command line, window settings, per-mode task settings and the
    // dialogs the main window opens on the engine.
    [Collection("TaskEngine")]
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Per-test root under the temp path; xUnit builds a new instance for each test, so each
        /// test gets its own GUID-named folder.
        /// </summary>
        private readonly string folder;
        /// <summary>
        /// Set only by StartEngine, so Dispose closes the static engine only for the tests that
        /// started it.
        /// </summary>
        private bool engineStarted;

        /// <summary>
        /// Creates the pages folder up front but not the printed folder; the environment variables
        /// are process-wide, which is one reason this class joins the serialized TaskEngine
        /// collection.
        /// </summary>
        public ProgramTests()
        {
            folder = Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "pages"));
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", Path.Combine(folder, "pages"));
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", Path.Combine(folder, "printed"));
        }

        /// <summary>
        /// Clears the ready flag and closes the singleton, so the next test's StartEngine
        /// initializes it afresh; the environment variables are then reset to null.
        /// </summary>
        public void Dispose()
        {
            if (engineStarted)
            {
                BusinessEngine.IsInstanceReady = false;
                BusinessEngine.CloseInstance();
            }
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", null);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", null);
        }

        // The engine as the main form starts it, with its paths under the test folder.
        private BusinessEngine StartEngine()
        {
            BusinessEngineTests.SetPathsUnder(folder);
            Directory.CreateDirectory(LogicPaths.ProgramSettings);

            // Set before Initialize, so Dispose still closes the engine if Initialize throws or
            // the assertion fails.
            engineStarted = true;
            var error = BusinessEngine.Instance.Initialize(new BusinessEngineSettings { DriverSetup = new DriverSetup() }).Result;
            Assert.False(error.HasError, error.Message);
            BusinessEngine.IsInstanceReady = true;
            // Reads product details from the scanner interface of the engine just initialized, so
            // it must come after Initialize.
            ProductInformation.Update(BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface);
            // Loads program settings from the file under the test folder, whose directory was
            // created above.
            BusinessEngine.Instance.Settings.LoadProgramSettings(false, LogicPaths.ProgramSettingsFile);
            return BusinessEngine.Instance;
        }

        // Runs show while a timer answers the first message box it opens with the box's first
        // button; whileShown runs as the box stands. Returns the box's text, or null when none opened.
        private static string AnswerMessageBox(Action show, Action whileShown = null)
        {
            string text = null;
            // The timer is a Windows Forms timer, so its ticks run on this thread while show's
            // modal box pumps messages.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var box = IxroRo.MessageBox.MessageBox.ShownMessageBox;
                    // Polling continues until a box appears; if show returns without one, the
                    // using disposes the timer and text stays null.
                    if (box == null) return;
                    // Stops first so the description read, whileShown and the click happen once,
                    // even if clicking opens another box.
                    timer.Stop();
                    text = box.Description;
                    whileShown?.Invoke();
                    box.GetLogicalChildCollection<Button>().First().PerformClick();
                };
                timer.Start();
                show();
            }
            return text;
        }

        [Fact]
        public void CommandLine_EachStartModeIsRead()
        {
            var expected = new[]
            {
                Tuple.Create("-scan", ApplicationModes.OneTouchScan, TwainArgumentType.Off),
                Tuple.Create("/print", ApplicationModes.OneTouchPrint, TwainArgumentType.Off),
                Tuple.Create("-EMAIL", ApplicationModes.OneTouchEmail, TwainArgumentType.Off),
                Tuple.Create("-start", ApplicationModes.OneTouchStart, TwainArgumentType.Off),
                Tuple.Create("-twain", ApplicationModes.TwainMode, TwainArgumentType.Twain),
                Tuple.Create("-autoscan", ApplicationModes.TwainAuto, TwainArgumentType.Autoscan),
                Tuple.Create("-uionly", ApplicationModes.TwainUionly, TwainArgumentType.UIOnly),
                Tuple.Create("-nrt", ApplicationModes.Terminate, TwainArgumentType.Off),
            };
            // Each option is read on a fresh CmdArguments, so no mode carries over; the set shows
            // '-' and '/' prefixes and any letter case are accepted.
            foreach (var item in expected)
            {
                var args = new CmdArguments();
                Assert.True(args.ReadArguments(new[] { item.Item1 }));
                Assert.Equal(item.Item2, args.startInMode);
                Assert.Equal(item.Item3, args.TwainArgument);
                Assert.False(args.StartIconized);
            }

            // -rt is a resident TWAIN start: TWAIN and iconized at once.
            var resident = new CmdArguments();
            // Two flags in one call: -rt alone sets both the mode and the iconized start, and -rd
            // adds the extra features flag.
            resident.ReadArguments(new[] { "-rt", "-rd" });
            Assert.Equal(ApplicationModes.TwainMode, resident.startInMode);
            Assert.True(resident.StartIconized);
            Assert.True(resident.AllowRdFeatures);
        }

        [Fact]
        public void CommandLine_BadArgumentsLeaveANormalStart()
        {
            var args = new CmdArguments();
            // An unknown option, a file that does not exist and a non-numeric handle after -ws:
            // together still yield a normal start.
            args.ReadArguments(new[] { "-nosuchoption", "missing.tif", "-ws:x" });

            Assert.Equal(ApplicationModes.NormalMode, args.startInMode);
            Assert.Equal(TwainArgumentType.Off, args.TwainArgument);
            Assert.Null(args.File);
            // A scanner handle that is no number is dropped, but the single instance still holds.
            Assert.True(args.SingleInstance);
            Assert.Null(args.useScannerHandle);

            // A file that exists is the one to open (given relative: a leading '/' marks an option).
            var current = Environment.CurrentDirectory;
            try
            {
                // Current directory is process-wide, so it is switched to the test folder for the
                // relative name and restored in finally.
                Environment.CurrentDirectory = folder;
                File.WriteAllText("drawing.tif", "x");
                var withFile = new CmdArguments();
                withFile.ReadArguments(new[] { "-ws:12", "drawing.tif" });
                // The number after the colon of -ws:12 becomes the handle, 12.
                Assert.Equal(12, withFile.useScannerHandle);
                Assert.Equal("drawing.tif", withFile.File);
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void WindowSettings_KeepTheMinimumWindowSize()
        {
            var saved = SettingsWrapper.WindowSize;
            try
            {
                // Each dimension is raised on its own to the 1024 x 800 minimum: 640 x 480 reads
                // back as 1024 x 800.
                SettingsWrapper.WindowSize = new Size(640, 480);
                Assert.Equal(new Size(1024, 800), SettingsWrapper.WindowSize);

                // Width 1600 is above the minimum and kept, while height 700 is raised to 800,
                // giving 1600 x 800.
                SettingsWrapper.WindowSize = new Size(1600, 700);
                Assert.Equal(new Size(1600, 800), SettingsWrapper.WindowSize);
            }
            finally
            {
                // The setting is shared program state, so the value found before the test is put
                // back.
                SettingsWrapper.WindowSize = saved;
            }
        }

        [Fact]
        public void TaskSettings_EachModeKeepsItsOwnSettings()
        {
            var engine = StartEngine();
            // Points user and predefined task folders into the test folder, so Load and Save touch
            // no real profile.
            TaskSettings.SetPaths(Path.Combine(folder, "User", "Tasks"), Path.Combine(folder, "Predefined", "Tasks"));
            var format = engine.ScanOperations.DestinationSettings.FileFormat;

            // The first visit of a mode loads its defaults; after that its settings are saved.
            TaskSettings.Load(TaskTab.Visible.Scan, false);
            format.Value = FormatType.Pdf;
            TaskSettings.Save(TaskTab.Visible.Scan, false);
            Assert.True(File.Exists(Path.Combine(TaskSettings.GetPath(TaskTab.Visible.Scan, false), "CtxEngine.xml")));
            // Saving the Scan mode writes nothing into the File mode's folder.
            Assert.False(Directory.EnumerateFiles(TaskSettings.GetPath(TaskTab.Visible.File, false)).Any());
            // TWAIN scanning has a folder of its own.
            Assert.NotEqual(TaskSettings.GetPath(TaskTab.Visible.Scan, false), TaskSettings.GetPath(TaskTab.Visible.Scan, true));

            // Jpeg is set only in memory; the reload must bring back the Pdf saved before, proving
            // Load reads the saved file.
            format.Value = FormatType.Jpeg;
            TaskSettings.Load(TaskTab.Visible.Scan, false);
            Assert.Equal(FormatType.Pdf, format.Value);
        }

        [Fact]
        public void EmailSetup_WritesTheDialogIntoThePreferences()
        {
            var engine = StartEngine();
            var preferences = engine.GeneralOperations.PreferenceSettings;
            preferences.SmtpServer.Value = "";

            // An incomplete setup is refused without asking.
            using (var dialog = new EmailSetupDialog())
            {
                // All text fields are empty apart from the size limit "10"; TestFields(true) still
                // fails, without a message box stopping the test.
                dialog.InitalizeFields("", "", "", "", "", "", false, "10");
                Assert.False(dialog.TestFields(true));
            }

            // Polls the open forms for the dialog that Run shows modally, fills it, and accepts it
            // once.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<EmailSetupDialog>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                dialog.FromAddress = "scanner@example.org";
                dialog.DisplayName = "Scanner";
                dialog.SmtpServer = "127.0.0.1";
                dialog.Port = "2525";
                dialog.SizeLimit = "25";
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            var result = EmailSetupDialog.Run(null);
            // Disposed only after Run returns, since the ticks run inside the dialog's loop.
            timer.Dispose();

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("scanner@example.org", preferences.FromAddress.Value);
            Assert.Equal("127.0.0.1", preferences.SmtpServer.Value);
            Assert.Equal("2525", preferences.Port.Value);
            // The size limit text "25" is stored as the integer 25.
            Assert.Equal(25, preferences.AttachmentSizeWarnLimit.Value);
            Assert.True(File.Exists(LogicPaths.ProgramSettingsFile));
        }

        [Fact]
        public void OneTouchSetup_ScannerWithoutKeysHasNothingToMap()
        {
            // The engine's scanner has no application keys, so the one-touch layout is NoButtons:
            // the dialog lists no modes and OK leaves the stored key modes as they were.
            var engine = StartEngine();
            Assert.Equal(OneTouchKeyboardLayoutType.NoButtons, engine.ScanOperations.ScannerPropertyInterface.KeyboardLayout);
            var settings = engine.ScanOperations.OneTouchSettings;
            settings.AppKey1Mode.Value = OneTouchModeType.Scan;
            settings.AppKey2Mode.Value = OneTouchModeType.Copy;

            // -1 marks "never read", so a tick that did not run cannot pass as an empty list of 0.
            int listed = -1;
            using (var dialog = new OneTouchConfigurationDialog())
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // ShowDialog has not made the form visible yet on early ticks; waiting avoids
                    // clicking before the dialog loop runs.
                    if (!dialog.Visible) return;
                    timer.Stop();
                    listed = ((ComboBox)dialog.Controls.Find("comboBoxScanCopyButton1", true).Single()).Items.Count;
                    ((Button)dialog.Controls.Find("OKButton", true).Single()).PerformClick();
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                timer.Dispose();
            }

            Assert.Equal(0, listed);
            Assert.Equal(OneTouchModeType.Scan, settings.AppKey1Mode.Value);
            Assert.Equal(OneTouchModeType.Copy, settings.AppKey2Mode.Value);
        }

        [Fact]
        public void PresetSaveAs_RefusesAnIllegalNameThenCreatesThePreset()
        {
            var presets = StartEngine().ScanOperations.Presets;
            string refusal = null;
            // ExistingNames gives the dialog the current preset names to test the new name
            // against.
            using (var dialog = new PresetDialog { IsFileMode = false, IsCopyEdition = ProductInformation.AllowCopyTask(), PresetName = "", ExistingNames = presets.PresetsAll.ToList() })
            {
                dialog.PresetGroup = new PresetGroups { ImageType = true, Resolution = true };
                // The refusal is a message box of its own, answered by a second timer while the
                // first one waits for the dialog's OK to return.
                var boxTimer = new Timer { Interval = 50 };
                // This timer is never stopped, so it answers every box that appears until it is
                // disposed after ShowDialog returns.
                boxTimer.Tick += (s, e) =>
                {
                    var box = IxroRo.MessageBox.MessageBox.ShownMessageBox;
                    if (box == null) return;
                    refusal = box.Description;
                    box.GetLogicalChildCollection<Button>().First().PerformClick();
                };
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    if (!dialog.Visible) return;
                    timer.Stop();
                    var name = (TextBox)dialog.Controls.Find("textBoxPresetName", true).Single();
                    // A name with a '/' is the one refused; the refusal box opens inside this
                    // PerformClick, where boxTimer answers it.
                    name.Text = "bad/name";
                    dialog.AcceptButton.PerformClick();
                    // The refusal keeps the dialog open for another name.
                    name.Text = "Drawings A0";
                    dialog.AcceptButton.PerformClick();
                };
                boxTimer.Start();
                timer.Start();
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                timer.Dispose();
                boxTimer.Dispose();

                Assert.NotNull(refusal);
                Assert.Equal("Drawings A0", dialog.PresetName);
                Assert.True(dialog.PresetGroup.ImageType);
                // As the main window's Save as does with the result.
                presets.CreatePreset(dialog.PresetName, dialog.PresetGroup);
            }

            // The new preset is listed under the name accepted on the second try.
            Assert.Contains("Drawings A0", presets.PresetsAll);
        }

        [Fact]
        public void ServicePassword_RefusesTheRightLettersInTheWrongCase()
        {
            string refusal = null;
            // The expected password is passed in; the test enters it first in capitals and then as
            // given.
            using (var dialog = new PasswordDialog("Service1"))
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    if (!dialog.Visible) return;
                    timer.Stop();
                    var text = Control<IxroRo.TextBoxSimple>(dialog, "textBoxPassword");
                    text.Text = "SERVICE1";
                    // The box opens inside the OK click, so AnswerMessageBox must wrap the click
                    // to catch its text.
                    refusal = AnswerMessageBox(() => Control<IxroRo.ButtonSimple>(dialog, "buttonSimpleOK").PerformClick());
                    // The refusal keeps the dialog open for another try.
                    text.Text = "Service1";
                    Control<IxroRo.ButtonSimple>(dialog, "buttonSimpleOK").PerformClick();
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                timer.Dispose();
            }

            // The refusal text is the resource text; the dialog still returned OK after the
            // exact-case password.
            Assert.Equal(Properties.Resources.PasswordDialog_InvalidPasswordText, refusal);
        }

        [Fact]
        public void DependencyCheck_WarnsWhenSystemSoftwareOrFirmwareIsTooOld()
        {
            var scanner = StartEngine().ScanOperations.ScannerPropertyInterface;
            // WIDEsystem 3.1 build 45 is installed; the program reads its key once, on first use.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Galretia\WideSystem"))
            {
                key.SetValue("Version", "3.1");
                key.SetValue("InstallBuild", "45");
                key.SetValue("Path", WideSystemFolder);
            }
            // The dependency file is read from beside the running executable, so it is written
            // there and deleted in finally.
            var ini = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Dependency.ini");
            Func<string, string, string> check = (firmware, widesystem) =>
            {
                // Writes a section named for the scanner's family with the firmware it wants, and
                // a Software section with the wanted system software as version-build.
                File.WriteAllText(ini, "[" + scanner.Family.Text + "]\r\nWantedFirmware=" + firmware + "\r\n[Software]\r\nWantedWidesystem=" + widesystem + "\r\n");
                return AnswerMessageBox(() => DependencyCheck.Run(null));
            };
            try
            {
                // The scanner's own firmware and the installed build are enough.
                Assert.Null(check(scanner.FirmwareRelease, "3.1-45"));
                // Installed 3.1 build 45 meets "3.1-45", so only the firmware wanted, 99.0, is too
                // high and gets the firmware text.
                Assert.Equal(Properties.Resources.DependencyChecks_WantsNeedFirmwareText, check("99.0", "3.1-45"));
                // Too old system software is told first, and the firmware is then not looked at.
                Assert.Equal(Properties.Resources.DependencyChecks_WantsNeedWidesystemText, check("99.0", "3.1-46"));
            }
            finally
            {
                File.Delete(ini);
                // The false argument lets deletion pass quietly when the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Galretia\WideSystem", false);
            }
        }

        [Fact]
        public void NetworkSetup_IsOnlyForTheEmbeddedEdition()
        {
            Assert.False(TELSALIA.Logic.OS.SystemOptions.IsEmbeddedEdition);
            // whileShown runs while the refusal box stands and finds no setup dialog open, so Run
            // refuses before creating it.
            string refusal = AnswerMessageBox(() => NetworkSetupDialog.Run(null),
                () => Assert.Empty(Application.OpenForms.OfType<NetworkSetupDialog>()));

            Assert.Equal(Properties.Resources.EmbeddedOnlyFeatureText, refusal);
        }

        // The WIDEsystem folder of the tests that read its key (read once a process, so the values
        // are the same whichever test runs first).
        private static string WideSystemFolder => Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "WideSystem");

        /// <summary>
        /// Creates the tool folder and writes version 3.1 build 45 with that folder as the install
        /// path.
        /// </summary>
        private static void InstallWideSystem()
        {
            Directory.CreateDirectory(WideSystemFolder);
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Galretia\WideSystem"))
            {
                key.SetValue("Version", "3.1");
                key.SetValue("InstallBuild", "45");
                key.SetValue("Path", WideSystemFolder);
            }
        }

        // A WIDEsystem tool here: a shell script that runs the given body.
        private static void InstallTool(string name, string body)
        {
            string tool = Path.Combine(WideSystemFolder, name);
            // The tool keeps the name the program looks for but is a shell script run through its
            // first line.
            File.WriteAllText(tool, "#!/bin/sh\n" + body + "\n");
            // Waits for chmod so the script is executable before the program starts it.
            System.Diagnostics.Process.Start("chmod", "+x \"" + tool + "\"").WaitForExit();
        }

        // Runs an embedded-only dialog's Run as the main window's menu does, with the edition on as
        // the -embedded start turns it on; whileShown acts on the dialog once it is up.
        private static DialogResult RunEmbedded<T>(Func<DialogResult> run, Action<T> whileShown) where T : Form
        {
            // Reset in finally, even if run throws, so later tests see the edition off again.
            TELSALIA.Logic.OS.SystemOptions.IsEmbeddedEdition = true;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
                // Waits for a form of type T that is also visible before acting, then stops so
                // whileShown runs once.
                if (dialog == null || !dialog.Visible) return;
                timer.Stop();
                whileShown(dialog);
            };
            try
            {
                timer.Start();
                return run();
            }
            finally
            {
                timer.Dispose();
                TELSALIA.Logic.OS.SystemOptions.IsEmbeddedEdition = false;
            }
        }

        /// <summary>
        /// Searches nested controls; Single throws unless exactly one control has the name, and the
        /// cast throws on a wrong type.
        /// </summary>
        private static T Control<T>(Form dialog, string name) where T : Control => (T)dialog.Controls.Find(name, true).Single();

        [Fact]
        public void DateTimeSetup_ShowsTheClockAndZoneAndKeepsTheDayWithinTheMonth()
        {
            decimal year = 0, day = 0;
            string zone = null;
            var result = RunEmbedded<DateTimeSetupDialog>(() => DateTimeSetupDialog.Run(null), dialog =>
            {
                // Year and zone are read before any edit, so they reflect what the dialog loaded
                // from the clock.
                year = Control<NumericUpDown>(dialog, "numericUpDownYear").Value;
                zone = Control<IxroRo.ComboBox>(dialog, "dropDownTextBoxMenuTimezone").Text;
                Control<NumericUpDown>(dialog, "numericUpDownYear").Value = 2024;
                Control<NumericUpDown>(dialog, "numericUpDownMonth").Value = 1;
                Control<NumericUpDown>(dialog, "numericUpDownDay").Value = 31;
                // The month's up button, then the check that leaving the field runs.
                Control<NumericUpDown>(dialog, "numericUpDownMonth").UpButton();
                dialog.ValidateChildren();
                day = Control<NumericUpDown>(dialog, "numericUpDownDay").Value;
                // Cancel leaves the system clock as it was.
                Control<Button>(dialog, "buttonCancel").PerformClick();
            });

            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(DateTime.Now.Year, year);
            Assert.EndsWith(TimeZoneInfo.Local.Id, zone);
            Assert.Equal(29, day);
        }

        [Fact]
        public void NetworkSetup_ShowsTheAdapterAndOkWithoutEditsLeavesItAsItIs()
        {
            string address = null;
            var result = RunEmbedded<NetworkSetupDialog>(() => NetworkSetupDialog.Run(null), dialog =>
            {
                // Joins the four address boxes as a.b.c.d, which must match one adapter's address.
                address = string.Join(".", Enumerable.Range(1, 4).Select(i => Control<NumericUpDown>(dialog, "numericUpDownIpAddress" + i).Text));
                Control<Button>(dialog, "buttonOK").PerformClick();
            });

            // Unchanged settings are not written (writing needs the system's adapter setup).
            Assert.Equal(DialogResult.OK, result);
            Assert.Contains(address, TELSALIA.Logic.OS.Setup.NetworkSetup.GetAdapters().Select(a => a.IPAddress));
        }

        [Fact]
        public void SoftwareUpdate_ListsTheComponentsAndStartsTheDownload()
        {
            InstallWideSystem();
            // The updater's settings, its status file and the updater itself, which notes its arguments.
            File.WriteAllText(Path.Combine(WideSystemFolder, "ScannerSoftwareUpdater.ini"), "[General]\r\nLocalFolder=" + folder + "\r\nStatusFile=status.xml\r\n");
            // The status file has root Software and one Firmware section with current 2.1 build
            // 10, latest 2.2.0 build 12 and status DOWNLOAD.
            var status = new AMS.Profile.Xml(Path.Combine(folder, "status.xml")) { RootName = "Software" };
            status.SetValue("Firmware", "CurrentVersion", "2.1");
            status.SetValue("Firmware", "CurrentBuild", 10);
            status.SetValue("Firmware", "LatestVersion", "2.2.0");
            status.SetValue("Firmware", "LatestBuild", 12);
            status.SetValue("Firmware", "Status", "DOWNLOAD");
            // The fake updater writes its arguments into updater.txt, so the test can see what it
            // was started with.
            InstallTool("ScannerSoftwareUpdater.exe", "echo \"$@\" > \"" + Path.Combine(folder, "updater.txt") + "\"");
            try
            {
                string[] row = null;
                string explanation = null;
                // As the main window's message button opens it.
                using (var dialog = new SoftwareUpdateDialog())
                {
                    var timer = new Timer { Interval = 50 };
                    timer.Tick += (s, e) =>
                    {
                        if (!dialog.Visible) return;
                        timer.Stop();
                        row = new[] { "labelSoftware1", "labelCurrent1", "labelLatest1" }.Select(n => Control<Label>(dialog, n).Text).ToArray();
                        explanation = Control<Label>(dialog, "labelExplain").Text;
                        Control<Button>(dialog, "buttonAction").PerformClick();
                    };
                    timer.Start();
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                    timer.Dispose();
                }

                // Versions are shown in three parts with the build: 2.1 with build 10 shows as
                // "2.1.0  (b 10)".
                Assert.Equal(new[] { "Firmware", "2.1.0  (b 10)", "2.2.0  (b 12)" }, row);
                Assert.Equal(Properties.Resources.SoftwareUpdate_DOWNLOAD, explanation);
                string noted = Path.Combine(folder, "updater.txt");
                // The updater runs as a separate process, so the file is polled for up to 10 s
                // until it holds -DOWNLOAD.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => File.Exists(noted) && File.ReadAllText(noted).Trim() == "-DOWNLOAD", 10000));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Galretia\WideSystem", false);
            }
        }

        // A TIFF of one uncompressed RGB page a colour, written by hand: the imaging library here
        // cannot add frames.
        internal static void WritePages(string path, params Color[] colors)
        {
            // Each page is 16 x 12 pixels at 3 bytes, giving strips of 576 bytes; 9 directory
            // entries of 12 bytes each.
            const int width = 16, height = 12, entries = 9;
            using (var o = new BinaryWriter(File.Create(path)))
            {
                // Little-endian TIFF header, then the offset 8 of the first page directory, just
                // past these 8 bytes.
                o.Write(new byte[] { 0x49, 0x49, 42, 0 });
                o.Write(8);
                for (int page = 0; page < colors.Length; page++)
                {
                    // The 3-short bits-per-sample value comes after the entry count (2), entries
                    // (108) and next offset (4); at position 8 that gives 122, with pixels 6 bytes
                    // later at 128.
                    int bits = (int)o.BaseStream.Position + 2 + entries * 12 + 4, pixels = bits + 6;
                    // Writes one 12-byte entry: tag, type (3 short, 4 long), count and a 4-byte
                    // value whose short values sit first in little-endian order.
                    Action<short, short, int, int> tag = (id, type, count, value) => { o.Write(id); o.Write(type); o.Write(count); o.Write(value); };
                    o.Write((short)entries);
                    tag(256, 4, 1, width);
                    tag(257, 4, 1, height);
                    // Three shorts do not fit in the 4-byte field, so the entry holds the offset
                    // of the three 8s written after the directory.
                    tag(258, 3, 3, bits);
                    tag(259, 3, 1, 1);
                    tag(262, 3, 1, 2);
                    tag(273, 4, 1, pixels);
                    tag(277, 3, 1, 3);
                    tag(278, 4, 1, height);
                    tag(279, 4, 1, width * height * 3);
                    // Next page's directory follows this page's pixels, 128 + 576 = 704 for the
                    // first page; the last page writes 0 to end the chain.
                    o.Write(page == colors.Length - 1 ? 0 : pixels + width * height * 3);
                    o.Write(new short[] { 8, 8, 8 }.SelectMany(BitConverter.GetBytes).ToArray());
                    for (int i = 0; i < width * height; i++)
                        o.Write(new[] { colors[page].R, colors[page].G, colors[page].B });
                }
            }
        }

        [Fact]
        public void MultipageFile_DialogShowsEveryPageAndOpensTheOneClicked()
        {
            var engine = StartEngine();
            string file = Path.Combine(folder, "three pages.tif");
            WritePages(file, Color.Red, Color.Green, Color.Blue);
            // As the main window's LoadFile opens a multipage file.
            var reader = engine.FileOperations.FileReaderInterface;
            reader.CurrentFile = file;
            // The reader reports the three-page file as multipage before the controller is given
            // its path.
            Assert.True(reader.IsMultipageFile);
            engine.MultipageController.SetMultipageFile(reader.CurrentFile);

            string[] labels = null;
            using (var dialog = new MultipageDialog(engine.MultipageController, true))
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    if (!dialog.Visible) return;
                    timer.Stop();
                    // The thumbnails are the direct children of MainPanel, in page order.
                    var thumbnails = dialog.Controls.Find("MainPanel", true).Single().Controls.Cast<Control>().ToList();
                    labels = thumbnails.Select(t => (string)t.GetType().GetProperty("ThumbnailText").GetValue(t)).ToArray();
                    // A click on the second page, away from its selection box.
                    typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(thumbnails[1], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 80, 0) });
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                timer.Dispose();

                // Counted from 1, as the main window counts the pages.
                Assert.Equal(new[] { 1, 2, 3 }.Select(n => Properties.Resources.MultipageDialog_Page + n), labels);
                // The second thumbnail gives original page number 1, while the labels above count
                // the same page as 2.
                Assert.Equal(1, dialog.PageSelected.OriginalPageNumber);
            }
        }

        [Fact]
        public void MultipageInfoLabel_TakesItsTextBeforeTheWindowIsShown()
        {
            // As the main window sets the label before it is shown.
            using (var form = new Form())
            {
                var infoLabel = new Nextimage.Controls.InfoLabelControl();
                // The label is added to a form that is never shown, so SetText runs without its
                // handles made.
                form.Controls.Add(infoLabel);
                infoLabel.SetText("2 pages scanned");
                Assert.Equal("2 pages scanned", infoLabel.Controls.OfType<Label>().Single().Text);
            }
        }

        [Fact]
        public void ExportServiceFiles_WritesThePackageIntoTheChosenFolder()
        {
            StartEngine();
            InstallWideSystem();
            // WIDEsystem's support package tool, given its settings and the package to write.
            InstallTool("SupportPackage.exe", "echo \"$1\" > \"$2\"");
            string package = Path.Combine(folder, "usb", "ServicePackage_20240102_030405.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(package));
            // The window thread's context, to which the dialog's worker reports its end.
            var context = new WindowThreadContext();
            try
            {
                // As the main window's Export Service Files menu runs it, on the folder chosen.
                string told = AnswerMessageBox(() =>
                {
                    using (var dialog = new ExportServiceFilesDialog(package))
                    {
                        IxroRo.ControlHelper.ScaleFont(dialog);
                        // ShowDialog returns once the worker's end is handled, and the success box
                        // that follows is what AnswerMessageBox answers.
                        dialog.ShowDialog();
                    }
                });

                Assert.Equal(Properties.Resources.ExportingServiceFiles_ResultSuccessText, told);
                // The package holds the settings path the tool was given, which is
                // SupportPackage.xml in the tool folder.
                Assert.Equal(Path.Combine(WideSystemFolder, "SupportPackage.xml"), File.ReadAllText(package).Trim());
            }
            finally
            {
                context.Dispose();
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Galretia\WideSystem", false);
            }
        }

        [Fact]
        public void EmailSetup_ClearedSizeLimitKeepsTheStoredLimitAndSavesTheRest()
        {
            var preferences = StartEngine().GeneralOperations.PreferenceSettings;
            // Stored as 12 before the dialog opens, so a cleared box can be shown to leave it
            // unchanged.
            preferences.AttachmentSizeWarnLimit.Value = 12;

            // The size limit is not a required field: OK with the box cleared still saves the rest.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<EmailSetupDialog>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                dialog.FromAddress = "scanner@example.org";
                dialog.SmtpServer = "127.0.0.1";
                dialog.Port = "2525";
                dialog.SizeLimit = "";
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            var result = EmailSetupDialog.Run(null);
            timer.Dispose();

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("scanner@example.org", preferences.FromAddress.Value);
            // The empty size limit left 12 in place, while the address fields were still saved to
            // the settings file.
            Assert.Equal(12, preferences.AttachmentSizeWarnLimit.Value);
            Assert.True(File.Exists(LogicPaths.ProgramSettingsFile));
        }
    }
}
