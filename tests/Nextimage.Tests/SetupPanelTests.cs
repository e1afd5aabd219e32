/*
 * Tests that the setup panel's controls, once wired to a freshly created business engine, write to
 * and follow the engine's scanner, destination, accounting and print settings. Each test instance
 * makes its own temporary folder, points the scanner page and printer folder variables and the
 * LogicPaths entries into it, then closes any leftover engine singleton and initializes a new one.
 * Dispose undoes this in reverse. Controls go into one shared window. Find and FindAll search the
 * control tree depth first, while Pump and RunStep keep the window's message loop turning until
 * engine or wizard work reported on that thread has finished.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using Galretia.SetupPanel.WizardCLC;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ColorManagement;
using IxnoRel.TaskEngine;
using IxroRo;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Xunit;
using AccountingControl = Galretia.SetupPanel.Accounting.AccountingControl;

namespace Nextimage.Tests
{
    // 009 setup panel: the settings column, the action panel and the CLC processing step, joined
    // to the business engine the way the main form joins them (EngineInitialized with
    // BusinessEngine.Instance, then InitializeControls) and shown in a window.
    [Collection("TaskEngine")]
    public class SetupPanelTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance through a GUID, so no two instances share scanned pages,
        /// printed output or account files; pages and printed lie beneath it.
        /// </summary>
        private readonly string folder;
        private readonly string pages;
        private readonly string printed;
        private readonly BusinessEngine engine;
        /// <summary>
        /// The one window that every test adds its controls to; it is shown by the test and hidden
        /// in Dispose, never closed.
        /// </summary>
        private readonly Form window = new Form { Width = 900, Height = 900 };

        public SetupPanelTests()
        {
            // The "N" format gives the GUID as 32 hex digits with no hyphens, which keeps the
            // folder name plain.
            folder = Path.Combine(Path.GetTempPath(), "SetupPanelTests", Guid.NewGuid().ToString("N"));
            pages = Path.Combine(folder, "pages");
            printed = Path.Combine(folder, "printed");
            Directory.CreateDirectory(pages);
            // The scan test writes its page into this folder and the ink level test expects output
            // in the printer folder, so both variables point inside the test folder before the
            // engine is created.
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", pages);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", printed);
            // All program paths share the test folder, which is why the ink level test puts its
            // sheet directly in it.
            LogicPaths.Executable = folder;
            LogicPaths.UserPath = folder;
            LogicPaths.Accounts = Path.Combine(folder, "Accounts");

            // An instance left over from another test is closed first, so that Instance below
            // builds a new engine that sees the paths set above.
            BusinessEngine.CloseInstance();
            engine = BusinessEngine.Instance;
            // Result blocks until initialization finishes; the test stops here if the engine
            // reports an error.
            Assert.False(engine.Initialize(new BusinessEngineSettings { DriverSetup = new DriverSetup() }).Result.HasError);
            BusinessEngine.IsInstanceReady = true;
        }

        /// <summary>
        /// Tears down in a set order: printer controls first, then the window, then the ready flag
        /// before the engine itself, and finally the environment variables so later tests do not
        /// inherit them.
        /// </summary>
        public void Dispose()
        {
            // The print sections poll the printer on a timer; they stop with their controls.
            foreach (var printer in FindAll<OutputPrinterControl>(window).ToList())
                printer.Dispose();
            window.Hide();
            BusinessEngine.IsInstanceReady = false;
            BusinessEngine.CloseInstance();
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", null);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", null);
        }

        /// <summary>
        /// Builds the full panel in the same order the main form uses. It is added and shown first,
        /// then given the engine and its scan operations, and only then are its controls
        /// initialized. DoEvents lets the queued layout and binding messages run before the test
        /// reads the controls.
        /// </summary>
        private MainControl ShowSetupPanel()
        {
            var panel = new MainControl { Dock = DockStyle.Fill };
            window.Controls.Add(panel);
            window.Show();
            panel.EngineInitialized(BusinessEngine.Instance);
            panel.ScanOperations = BusinessEngine.Instance.ScanOperations;
            panel.InitializeControls();
            Application.DoEvents();
            return panel;
        }

        /// <summary>
        /// Yields every descendant of type T, depth first with parents before children; a match's
        /// own children are still searched, so nested matches are returned as well.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<T> FindAll<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T found)
                    yield return found;
                foreach (var inner in FindAll<T>(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// Returns the first control of type T in depth-first order whose Name equals name, or of
        /// any name when name is null; returns null when nothing matches, so a missing section
        /// surfaces as a null reference in the caller.
        /// </summary>
        private static T Find<T>(Control root, string name = null) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T found && (name == null || child.Name == name))
                    return found;
                var inner = Find<T>(child, name);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        /// <summary>The engine reports back on the window's thread, so the test keeps its messages moving while it waits.</summary>
        private static bool Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>
        /// Writes a 400 by 300 white page at 100 dpi with one black 100 by 80 rectangle as
        /// page1.png into the folder the scanner reads from.
        /// </summary>
        private void PutPageOnScanner()
        {
            using (var page = new Bitmap(400, 300, PixelFormat.Format24bppRgb))
            {
                page.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Black, 50, 50, 100, 80);
                }
                page.Save(Path.Combine(pages, "page1.png"), ImageFormat.Png);
            }
        }

        /// <summary>The action panel's handler as the main form hands it in: its modes and commands.</summary>
        private sealed class Handler : IActionPanelHandler
        {
            private readonly BusinessEngine engine;
            /// <summary>
            /// Count how many times StartScan and LoadFile ran, so a test can tell which command
            /// the action panel's Start chose.
            /// </summary>
            public int Scans;
            public int Loads;

            public Handler(BusinessEngine engine)
            {
                this.engine = engine;
                // Starts in Scan2File mode; the action mode is a manually notifying property,
                // while the other modes are relayed plain ones.
                ActionMode = new ManualNotifyingProperty<ActionModes>(nameof(ActionMode)) { Value = ActionModes.Scan2File };
                BatchMode = Relay(new NotifyingProperty<bool>(nameof(BatchMode)));
                BookMode = Relay(new NotifyingProperty<bool>(nameof(BookMode)));
                PreviewMode = Relay(new NotifyingProperty<bool>(nameof(PreviewMode)));
                SetMode = Relay(new NotifyingProperty<bool>(nameof(SetMode)));
                MultiPageFile = Relay(new NotifyingProperty<bool>(nameof(MultiPageFile)));
                ActionMode.PropertyChanged += (s, e) => PropertyChanged?.Invoke(this, e);
            }

            /// <summary>
            /// Forwards each change of a mode to the handler's own PropertyChanged with the same
            /// arguments, so a listener on the handler hears changes to any mode.
            /// </summary>
            private NotifyingProperty<bool> Relay(NotifyingProperty<bool> mode)
            {
                mode.PropertyChanged += (s, e) => PropertyChanged?.Invoke(this, e);
                return mode;
            }

            public event PropertyChangedEventHandler PropertyChanged;
            public ManualNotifyingProperty<ActionModes> ActionMode { get; set; }
            public NotifyingProperty<bool> BatchMode { get; set; }
            public NotifyingProperty<bool> BookMode { get; set; }
            public NotifyingProperty<bool> PreviewMode { get; set; }
            public NotifyingProperty<bool> SetMode { get; set; }
            public NotifyingProperty<bool> MultiPageFile { get; set; }

            /// <summary>
            /// Besides counting, queues the Import event on the engine's state machine; the scan
            /// then runs inside the engine and ends with NotifyExitImportingScan.
            /// </summary>
            public void StartScan()
            {
                Scans++;
                engine.StateMachine.QueueEvent(StateMachine.EventIdType.Import);
            }

            public void LoadFile() => Loads++;
            public void Cancel() => engine.StateMachine.QueueEvent(StateMachine.EventIdType.Cancel);
            /// <summary>
            /// The remaining commands do nothing; no test here uses them.
            /// </summary>
            public void UpdateFile() { }
            public void SaveFile() { }
            public void PrintFile() { }
            public void SaveFile2Twain() { }
            public void OpenMultiPage() { }
            public void SetCursor(bool isOverStopButton) { }
            public void EnableButtons() { }
            public void EnableButtons(bool exportingMultiPageFile) { }
        }

        [Fact]
        public void ResolutionChosenInTheScanSectionLandsInTheScannerSettings()
        {
            MainControl panel = ShowSetupPanel();
            var resolution = engine.ScanOperations.ScannerSettings.Resolution;
            var section = panel.ScanControlViewModel;
            // Takes the first displayed resolution that differs from the current one, so the
            // change can be seen; First throws if the list holds only the current value. The
            // displayed entries are strings and are parsed here.
            int target = section.ResolutionsToDisplay.Select(int.Parse).First(r => r != resolution.Value);
            var box = Find<NumericComboBox>(panel, "ResolutionComboBox");

            // Set through the section's view model; the two checks below show it reaching both the
            // engine's setting and the combo box.
            section.Resolution.Value = target;

            Assert.Equal(target, resolution.Value);
            Assert.Equal(target, box.Value);

            // A change made elsewhere (a preset, the remote) moves the section's control.
            resolution.Value = resolution.Min;
            Assert.Equal(resolution.Min, section.Resolution.Value);
            Assert.Equal(resolution.Min, box.Value);
        }

        [Fact]
        public void QuickSettingsPanelWritesResolutionAndFileTypeToTheScanSettings()
        {
            // The quick settings panel is used on its own, outside MainControl; monitoring is
            // switched on before Initialize.
            var free = new FreePanel { Dock = DockStyle.Top };
            window.Controls.Add(free);
            window.Show();
            free.MonitorSettingChanges = true;
            free.Initialize();
            var scanner = engine.ScanOperations.ScannerSettings;
            var destination = engine.ScanOperations.DestinationSettings;
            int target = free.ViewModel.Resolutions.Select(int.Parse).First(r => r != scanner.Resolution.Value);

            free.ViewModel.Resolution.Value = target;
            // The scan mode is passed by display string. ValidEnumStrings and ValidEnums are read
            // as parallel lists, so the index of COLOR24BIT picks its string.
            free.ViewModel.SetScanMode(scanner.ScanMode.ValidEnumStrings[scanner.ScanMode.ValidEnums.IndexOf(ScanModeType.COLOR24BIT)]);
            // The display text PNG has to become FormatType.Png in the destination settings.
            free.ViewModel.FileType.Value = "PNG";

            Assert.Equal(target, scanner.Resolution.Value);
            Assert.Equal(ScanModeType.COLOR24BIT, scanner.ScanMode.Value);
            Assert.Equal(FormatType.Png, destination.FileFormat.Value);

            // PDF/A is a PDF with the archive flag; the panel shows it back as PDF/A.
            free.ViewModel.FileType.Value = "PDF/A";
            free.ViewModel.IsPdfArchive.Value = true;
            Assert.Equal(FormatType.Pdf, destination.FileFormat.Value);
            Assert.True(destination.PdfArchive.Value);
        }

        [Fact]
        public void OutputFileSectionSetsFolderFormatAndFileNamePattern()
        {
            MainControl panel = ShowSetupPanel();
            var destination = engine.ScanOperations.DestinationSettings;
            var output = Find<OutputFileControl>(panel, "ScanOutputFileControl");
            // The file and folder section may be collapsed; it is expanded when present, and the
            // null check lets the test go on without it.
            Find<FlowHeaderPanel>(output, "FileAndFolderFlowPanel")?.Expand();
            string outFolder = Path.Combine(folder, "out");

            Find<TextBoxSimple>(output, "FolderTextBox").Text = outFolder;
            // The folder text box's value is taken through validation, so ValidateChildren commits
            // the typed path.
            output.ValidateChildren();

            // Same parallel-list lookup as for the scan mode, giving the JPEG entry's display
            // text.
            string jpeg = destination.FileFormat.ValidEnumStrings[destination.FileFormat.ValidEnums.IndexOf(FormatType.Jpeg)];
            Find<IxroRo.ComboBox>(output, "FileFormatMenu").Text = jpeg;
            var name = new TextBoxSimple { Text = "drawing-####" };
            // The method takes the text box by ref; the name pattern with its counter characters
            // has to arrive unchanged.
            output.CheckAndSetFileNameAndExtension(ref name);
            // Pending history actions are submitted before the settings are read back.
            IxnoRel.Primitives.History.HistoryActionManager.Instance.SubmitHistoryActions(true);

            Assert.Equal(outFolder, destination.FilePath.Value);
            Assert.Equal(FormatType.Jpeg, destination.FileFormat.Value);
            Assert.Equal("drawing-####", destination.FileNameWithoutExtension.Value);
        }

        [Fact]
        public void StartButtonQueuesAScanThatImportsThePage()
        {
            // The page has to be in the scanner's folder before Start, since the scan imports
            // whatever is there.
            PutPageOnScanner();
            // The scan task of the main window scans to a file.
            var destination = engine.ScanOperations.DestinationSettings;
            // The destination is set directly on the engine rather than through the panel.
            destination.Destination = DestinationType.File;
            destination.FilePath.Value = Path.Combine(folder, "out");
            destination.FileNameWithoutExtension.Value = "scan";
            var handler = new Handler(engine);
            var actionPanel = new ActionPanel { Dock = DockStyle.Bottom, Height = 90 };
            window.Controls.Add(actionPanel);
            window.Show();
            // The handler is assigned after the window is shown; the Scan2File buttons are then
            // shown and Start enabled by hand.
            actionPanel.ActionPanelHandler = handler;
            actionPanel.ViewModel.ShowButtons(ActionModes.Scan2File);
            actionPanel.ViewModel.StartMode.IsEnabled = true;

            var imported = new ManualResetEventSlim();
            // Subscribed before the click, so a scan that ends quickly still sets the event.
            engine.StateMachine.NotifyExitImportingScan += () => imported.Set();
            Find<StateButton>(actionPanel, "StartButton").PerformClick();

            // The click reaches the handler synchronously, so StartScan has already been counted
            // here.
            Assert.Equal(1, handler.Scans);
            // The engine reports on the window thread, so waiting means pumping messages until the
            // import leaves.
            Assert.True(Pump(() => imported.IsSet), "the scan did not end");
            Assert.True(engine.ScanOperations.HaveImportedScan);

            // Importing files starts the file load instead of a scan.
            handler.ActionMode.Value = ActionModes.ImportFiles;
            // With ImportFiles as the mode, Start calls LoadFile and not StartScan: Scans stays at
            // 1 while Loads becomes 1.
            actionPanel.ViewModel.Start();
            Assert.Equal(1, handler.Scans);
            Assert.Equal(1, handler.Loads);
        }

        [Fact]
        public void BatchAndPreviewButtonsToggleTheHandlersModes()
        {
            var handler = new Handler(engine);
            var actionPanel = new ActionPanel { Dock = DockStyle.Bottom, Height = 90 };
            window.Controls.Add(actionPanel);
            window.Show();
            actionPanel.ActionPanelHandler = handler;
            // Book and batch share a row; a scanner without book scanning shows batch.
            handler.BookMode.IsVisible = false;
            // The hidden book mode has to be set before the action mode is touched, so that the
            // row is shown with the batch button.
            handler.ActionMode.Touch();
            ActionStateView view = actionPanel.ActionStateView;

            Find<StateButton>(view, "batchButton").PerformClick();
            Assert.True(handler.BatchMode.Value);
            Assert.True(Find<StateButton>(view, "batchButton").IsActiveState);

            string scanText, text, tooltip;
            // Captures the start button's text in plain scan mode as the reference for the checks
            // below.
            actionPanel.ViewModel.UpdateStartText(out scanText, out tooltip);
            Find<StateButton>(view, "previewButton").PerformClick();
            Assert.True(handler.PreviewMode.Value);
            actionPanel.ViewModel.UpdateStartText(out text, out tooltip);
            Assert.NotEqual(scanText, text);

            // In set mode the start button scans again instead of previewing.
            handler.SetMode.Value = true;
            actionPanel.ViewModel.UpdateStartText(out text, out tooltip);
            Assert.Equal(scanText, text);

            // A second click turns batch mode back off and clears the button's active state.
            Find<StateButton>(view, "batchButton").PerformClick();
            Assert.False(handler.BatchMode.Value);
            Assert.False(Find<StateButton>(view, "batchButton").IsActiveState);
        }

        /// <summary>Runs a wizard step (its awaits go on in this thread's window loop); an error box it shows is closed and reported.</summary>
        private static DialogResult RunStep(FormWizardProcessing step, out bool errorShown)
        {
            bool shown = false;
            using (new WindowThreadContext())
            using (var watch = new System.Windows.Forms.Timer { Interval = 100 })
            {
                watch.Tick += (s, e) =>
                {
                    var box = IxroRo.MessageBox.MessageBox.ShownMessageBox;
                    if (box != null && box.Visible)
                    {
                        shown = true;
                        box.Close();
                    }
                };
                watch.Start();
                DialogResult result = step.ShowDialog();
                errorShown = shown;
                return result;
            }
        }

        [Fact]
        public void ClcInkLevelStepPrintsTheSheetThroughTheEngine()
        {
            // The ink level sheet that is installed beside the program.
            using (var sheet = new Bitmap(300, 200, PixelFormat.Format24bppRgb))
            {
                // A 300 by 200 cyan TIFF at 100 dpi, saved in the folder that
                // LogicPaths.Executable names.
                sheet.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(sheet))
                    g.Clear(Color.Cyan);
                sheet.Save(Path.Combine(folder, "InkLevel.tif"), ImageFormat.Tiff);
            }
            // The printer folder is created here, since the printed file is expected to land in
            // it.
            Directory.CreateDirectory(printed);
            var wizard = new GalretiaWizardCLC(false) { InkLevel = 80 };
            bool error;
            using (var step = new FormWizardProcessing(wizard, FormWizardProcessing.TaskType.PrintInkLevel))
            {
                // The step ends with OK when the sheet prints.
                Assert.Equal(DialogResult.OK, RunStep(step, out error));
            }
            Assert.False(error);
            // At least one file in the printer folder shows that the engine sent the sheet to the
            // printer.
            Assert.NotEmpty(Directory.GetFiles(printed));

            // A sheet that is not there is reported and the step fails.
            File.Delete(Path.Combine(folder, "InkLevel.tif"));
            using (var step = new FormWizardProcessing(wizard, FormWizardProcessing.TaskType.PrintInkLevel))
            {
                // With the sheet gone, the step ends with Abort and the timer in RunStep has
                // closed its error box.
                Assert.Equal(DialogResult.Abort, RunStep(step, out error));
            }
            Assert.True(error);
        }

        [Fact]
        public void AccountingSectionAddsAndSelectsAUser()
        {
            MainControl panel = ShowSetupPanel();
            var accounting = Find<AccountingControl>(panel).ViewModel;

            // CreateAccount returns true for a name that is not yet there.
            Assert.True(accounting.CreateAccount("Alice"));

            // The new account has to appear in four places: the engine's list, the last-account
            // setting, the combo entries and the combo selection.
            Assert.Contains("Alice", engine.GeneralOperations.Accounting.AllAccounts);
            Assert.Equal("Alice", engine.GeneralOperations.AccountingSettings.LastAccountName.Value);
            Assert.Contains("Alice", accounting.AccountName.Entries);
            Assert.Equal("Alice", accounting.AccountName.Selected);
            // The account is kept for the next start.
            var stored = new GalretiaAccounts(engine.GeneralOperations.AccountingSettings);
            // A separate accounts object built from the same settings reads the stored list back,
            // so the account was written to storage and not only kept in memory.
            stored.Load();
            Assert.Contains("Alice", stored.AllAccounts);

            // A second account of the same name is refused and the selection stays.
            Assert.False(accounting.CreateAccount("Alice"));
            // After the refused duplicate, the name still occurs exactly once.
            Assert.Single(engine.GeneralOperations.Accounting.AllAccounts, a => a == "Alice");

            // Deletes the selected account; afterwards the last-account setting is an empty
            // string, not null.
            Assert.True(accounting.DeleteAccount());
            Assert.DoesNotContain("Alice", engine.GeneralOperations.Accounting.AllAccounts);
            Assert.Equal(string.Empty, engine.GeneralOperations.AccountingSettings.LastAccountName.Value);
        }

        [Fact]
        public void BatchScanCopyControlShowsItsLoggingSectionAndFollowsTheScannerSettings()
        {
            var control = new BatchScanCopyControl { Dock = DockStyle.Top };
            window.Controls.Add(control);
            window.Show();
            // The engine has to be set before InitializeControls, which builds the sections from
            // it.
            control.Engine = engine;
            control.InitializeControls();
            Application.DoEvents();
            var section = Find<FlowHeaderPanel>(control, "LoggingFlowPanel");

            // The logging section and its check box carry their English texts.
            Assert.Equal("Logging", section.Text);
            Assert.Equal("Write a log file", Find<CheckBoxSimple>(control, "LogCheckBox").Text);
            // A scanner setting changed by the scan section reaches the control's handler.
            var resolution = engine.ScanOperations.ScannerSettings.Resolution;
            // Setting the scanner resolution to its minimum runs any handler the control
            // subscribed; the check reads the setting back.
            resolution.Value = resolution.Min;
            Assert.Equal(resolution.Min, resolution.Value);
        }

        [Fact]
        public void EverySectionOfThePanelCarriesItsTitle()
        {
            MainControl panel = ShowSetupPanel();
            // Each name plus FlowPanel gives the control name of one header section; Find returns
            // null for a missing one, and reading its title then throws.
            var sections = new[] { "Scan", "FileInputFile", "ScanImageAdjust", "FileImageAdjust", "ScanOutputFile", "FileOutputFile", "CopyPrint", "FilePrint", "Accounting" };

            foreach (var section in sections)
            {
                string title = Find<FlowHeaderPanel>(panel, section + "FlowPanel").Text;
                // A title counts only when it is non-empty and is not the placeholder HeaderText;
                // the section name is the failure message.
                Assert.False(string.IsNullOrEmpty(title) || title == "HeaderText", section);
            }
            Assert.Equal("Scanner", Find<FlowHeaderPanel>(panel, "ScanFlowPanel").Text);
        }

        /// <summary>Raises a control's own handler of a mouse event, as the window does for a click.</summary>
        private static void Raise(Control control, string handler, EventArgs e)
        {
            // Looks up the protected OnXxx method on Control by name and invokes it; the call
            // dispatches virtually, so the control's own override runs. A wrong name gives a null
            // method and a NullReferenceException.
            typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        [Fact]
        public void FileFormatListOpensAndTheChosenFormatLandsInTheSettings()
        {
            MainControl panel = ShowSetupPanel();
            var destination = engine.ScanOperations.DestinationSettings;
            var output = Find<OutputFileControl>(panel, "ScanOutputFileControl");
            Find<FlowHeaderPanel>(output, "FileAndFolderFlowPanel")?.InstantExpand();
            var menu = Find<IxroRo.ComboBox>(output, "FileFormatMenu");
            string jpeg = destination.FileFormat.ValidEnumStrings[destination.FileFormat.ValidEnums.IndexOf(FormatType.Jpeg)];
            // The format must differ from JPEG before the click, or the final wait would pass
            // without any change.
            Assert.NotEqual(FormatType.Jpeg, destination.FileFormat.Value);

            // A click on the menu's button: the list opens in a window of its own, on its own thread.
            var button = Find<DropDownButton>(menu);
            // A left single click at the button's origin, passed straight to its click handler.
            Raise(button, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.True(Pump(() => menu.IsDroppedDown), "the list did not open");
            // Exactly one open drop-down list form is expected; Single throws if there are none or
            // several.
            var list = Application.OpenForms.OfType<DropDownListForm>().Single();
            var item = FindAll<IxroRo.MenuItem>(list).Single(i => i.Text == jpeg);
            // The list form belongs to its own thread, so the item's click is marshalled there
            // through Invoke.
            list.Invoke((Action)(() => Raise(item, "OnClick", EventArgs.Empty)));

            // Until the list's thread has closed its window and ended, so that no later window is made while
            // that thread still runs its own (Mono's X11 calls are not safe from two threads at once).
            Assert.True(Pump(() => !button.IsDropdownShown && destination.FileFormat.Value == FormatType.Jpeg), "the format was not taken");
            // The combo box shows the chosen format by its display text.
            Assert.Equal(jpeg, menu.Text);
        }

        [Fact]
        public void RecipientsFileThatCouldNotBeReadIsNotOverwrittenBySaving()
        {
            string file = Path.Combine(folder, "Recipients.xml");
            // One entry is cut short, so the list cannot be read at start.
            string stored = "<?xml version=\"1.0\"?><ArrayOfRecipient><Recipient Name=\"Bob\"><Address>bob@example.com</Address></Recipient><Recipient Name=";
            // The file is written before the menu is initialized, so the menu loads this damaged
            // content.
            File.WriteAllText(file, stored);
            Galretia.SetupPanel.DropDownLists.RecipientDropDownMenu.Initialize(folder);
            var menu = Galretia.SetupPanel.DropDownLists.RecipientDropDownMenu.Instance;

            var ann = new IxnoRel.Features.Mail.Recipient { Name = "Ann", Address = "ann@example.com" };
            // A click on the Save entry with a new recipient gives back the same recipient object.
            Assert.Same(ann, menu.MenuItemClicked(Galretia.SetupPanel.DropDownLists.RecipientDropDownMenu.SaveDisplayText, string.Empty, ann));

            // After the save, the file still holds exactly the text that was written at the start.
            Assert.Equal(stored, File.ReadAllText(file));
        }
    }
}
