/*
 * Drives the remote-control layer against a real BusinessEngine. CommandFactory turns pipe
 * commands into command objects, RemoteWebService answers them over the pipe named Nextimage, and
 * RemoteBroadcastListener answers discovery packets over UDP. Each test gets a fresh engine in a
 * new temp folder, built in the constructor and closed in Dispose, with the factory's static
 * handles pointed at it. Some tests show a message box or dialog and press its buttons through
 * commands, driven by a WinForms timer while the modal loop runs. The TaskEngine collection keeps
 * its other tests from using the singleton engine at the same time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using INextimage.Pipes;
using IxnoRel.StateMachine;
using Nextimage.Remote;
using Nextimage.Remote.Commands;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Xunit;

namespace Nextimage.Tests
{
    // 021 remote: the pipe commands of the web remote (022) turned into the program's command
    // classes by CommandFactory, and answered by RemoteWebService over 019's pipe. The factory is
    // set up as Remote.StartWebservice sets it; the main form is not created (WPF viewer).
    [Collection("TaskEngine")]
    public class RemoteCommandTests : IDisposable
    {
        private readonly BusinessEngine engine;

        public RemoteCommandTests()
        {
            var folder = Path.Combine(Path.GetTempPath(), "RemoteCommandTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "pages"));
            // Set before the engine is created and removed again in Dispose, where setting a
            // variable to null deletes it.
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", Path.Combine(folder, "pages"));
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", Path.Combine(folder, "printed"));
            BusinessEngineTests.SetPathsUnder(folder);

            // xUnit builds a new class instance for each test, so the previous engine is closed
            // and a new one created here.
            BusinessEngine.CloseInstance();
            engine = BusinessEngine.Instance;
            Assert.False(engine.Initialize(new BusinessEngineSettings { DriverSetup = new DriverSetup() }).Result.HasError);
            // Marked ready only after Initialize has reported no error.
            BusinessEngine.IsInstanceReady = true;

            // The factory holds these as static fields, so they must be set before any command is
            // interpreted.
            CommandFactory.SetHandler = engine.SetHandler;
            CommandFactory.GeneralOperations = engine.GeneralOperations;
            CommandFactory.ScanOperations = engine.ScanOperations;
            CommandFactory.StateMachine = engine.StateMachine;
        }

        public void Dispose()
        {
            BusinessEngine.IsInstanceReady = false;
            BusinessEngine.CloseInstance();
            Environment.SetEnvironmentVariable("NEXTIMAGE_SCANNER_PAGES", null);
            Environment.SetEnvironmentVariable("NEXTIMAGE_PRINTER_FOLDER", null);
        }

        /// <summary>
        /// Wraps a command type and its data into event args, as the pipe delivers them.
        /// </summary>
        private static RemoteCommand Interpret(CommandType type, string data = "") =>
            CommandFactory.InterpretPipeCommand(new CommandEventArgs { Command = type, Data = data });

        [Fact]
        public void FactoryCreatesTheCommandClassOfEachCommand()
        {
            var table = new (CommandType, Type)[]
            {
                (CommandType.GetButtonList, typeof(GetButtonsCommand)),
                (CommandType.ClickButton, typeof(SetButtonPushedCommand)),
                (CommandType.GetMenuStatus, typeof(GetStatusCommand)),
                (CommandType.GetStatusMessage, typeof(GetStatusCommand)),
                (CommandType.GetScanValueByMenuId, typeof(GetStatusCommand)),
                (CommandType.CancelMenu, typeof(SetStatusCommand)),
                (CommandType.Event, typeof(IsScanningCommand)),
                (CommandType.SetInputOutputCLCMode, typeof(SetClcProfileCommand)),
                (CommandType.ApplyCLC, typeof(SetClcProfileCommand)),
                (CommandType.SetInputRoll, typeof(SetMediaSourceCommand)),
                (CommandType.GetInputAutoMedia, typeof(GetMediaCommand)),
                (CommandType.SetInputMedia, typeof(SetMediaCommand)),
                (CommandType.PrintCLCPage, typeof(PrintStartCommand)),
                (CommandType.ScanCLCPage, typeof(CreateCLCProfileCommand)),
                (CommandType.CancelCLC, typeof(DeleteCLCProfileCommand)),
                (CommandType.SetSoftHandling, typeof(SetSoftHandlingCommand)),
                (CommandType.GetDefaultPrinter, typeof(GetPrinterCommand)),
                (CommandType.IsDefaultPrinterColorful, typeof(GetIsColorPrinterCommand)),
                (CommandType.ShowPreview, typeof(SetPrintPreviewCommand)),
                (CommandType.QueryMaximumCopies, typeof(GetMaxNoOfCopiesCommand)),
                (CommandType.SetCopies, typeof(GetNoOfCopiesCommand)),
                (CommandType.PrintPreviewCopies, typeof(SetNoOfCopiesCommand)),
                (CommandType.PrinterSelect, typeof(SetPrinterCommand)),
                (CommandType.BidirMediaSourceAutoCalculated, typeof(GetMediaSourceMediasCommand)),
                (CommandType.PrintedMediaWidth, typeof(GetMediaSourceWidthsCommand)),
                (CommandType.MediaSize, typeof(GetMediaListCommand)),
                (CommandType.RemoteSetTask, typeof(RemoteSetTaskCommand)),
                (CommandType.RemoteSetPreset, typeof(RemoteSetPresetCommand)),
                (CommandType.RemoteSetFavoritePreset, typeof(RemoteSetFavoritePresetCommand)),
                (CommandType.RemoteDelete, typeof(RemoteDeleteCommand)),
                (CommandType.RemoteRescan, typeof(RemoteRescanCommand)),
                (CommandType.RemoteMessageClicked, typeof(RemoteMessageClickedCommand)),
                (CommandType.RefreshApplication, typeof(RefreshApplicationCommand)),
                (CommandType.LogWarning, typeof(LogWarningCommand)),
                (CommandType.GetPrinterList, typeof(GetPrinterListCommand)),
                (CommandType.GetPresetList, typeof(GetPresetListCommand)),
                (CommandType.GetInputSizeList, typeof(GetInputSizeListCommand)),
                (CommandType.GetResolutionList, typeof(GetResolutionListCommand)),
                (CommandType.GetQualityList, typeof(GetQualityListCommand)),
                (CommandType.GetMediaSourceNames, typeof(GetMediaSourceNamesCommand)),
                (CommandType.SetInputSize, typeof(SetInputSizeCommand)),
                (CommandType.SetResolution, typeof(SetResolutionCommand)),
                (CommandType.SetQuality, typeof(SetQualityCommand)),
                (CommandType.SetPositionAfterScan, typeof(SetPositionAfterScanCommand)),
            };
            foreach (var (type, commandClass) in table)
            {
                // The same data "2" goes to every command, so the check shows it is passed through
                // unchanged for each entry.
                var command = Interpret(type, "2");
                Assert.IsType(commandClass, command);
                Assert.Equal(type, command.Command);
                Assert.Equal("2", command.Data);
                // A newly created command starts in ProductionMode until it is executed.
                Assert.Equal(PipeCommandStatusType.ProductionMode, command.CommandStatus);
            }

            // A command the program has no class for yields none.
            Assert.Null(Interpret(CommandType.Unknown));
        }

        [Fact]
        public void CopyAppCommandsTakeTheirSettingFromTheSettingsThePageSends()
        {
            // The JSON the copy app sends with a command; a command that reads one setting takes
            // just that value as its data.
            const string settings = "{\"SoftHandling\":false,\"PrintPreview\":true,\"Copies\":3,\"CLC\":true,\"Media\":\"Bond\"}";

            // Booleans come back in .NET's text form, True or False, and the copy count as "3".
            Assert.Equal("True", Interpret(CommandType.ShowPreview, settings).Data);
            Assert.Equal("False", Interpret(CommandType.SetSoftHandling, settings).Data);
            Assert.Equal("3", Interpret(CommandType.PrintPreviewCopies, settings).Data);
            Assert.Equal("True", Interpret(CommandType.ApplyCLC, settings).Data);
            // Plain data, and settings sent to a command that reads no single setting, stay as sent.
            Assert.Equal("False", Interpret(CommandType.SetInputOutputCLCMode, "False").Data);
            Assert.Equal(settings, Interpret(CommandType.ScanCLCPage, settings).Data);
        }

        [Fact]
        public async Task PipeCommandIsAnsweredByTheRemoteWebService()
        {
            var printer = engine.GeneralOperations.PrinterSettings;
            // Remote access is on before the service starts; the last step turns it off while the
            // service still runs, so the permission is read for each command.
            engine.GeneralOperations.PreferenceSettings.RemoteAccessAllowed.Value = true;
            // The service exists only for this using block.
            using (new RemoteWebService(new IxroRo.Interfaces.StatusController()))
            {
                // Sends under the name Nextimage, which the test expects the service to be
                // listening on.
                var remote = new InterProcessPipe("Nextimage");

                var maximum = await remote.SendCommandAsync(CommandType.QueryMaximumCopies);
                var copies = await remote.SendCommandAsync(CommandType.SetCopies);

                Assert.Equal(PipeCommandStatusType.Ok, maximum.Item1);
                // Answers are strings: the maximum and the current copy count as decimal text.
                Assert.Equal(printer.Copies.Max.ToString(), maximum.Item2);
                Assert.Equal(printer.Copies.Value.ToString(), copies.Item2);

                // A list is answered as JSON, a refused choice with the command's own status.
                var printers = await remote.SendCommandAsync(CommandType.GetPrinterList);
                var refusedPreset = await remote.SendCommandAsync(CommandType.RemoteSetPreset, "NoSuchPreset");
                // The test expects the list to hold exactly one printer, the current one.
                Assert.Equal(new[] { printer.Printer.Value }, SerializeHelper.Deserialize<string[]>(printers.Item2));
                // An unknown preset name gets WrongState, not Failure, so it differs from the
                // refusal below.
                Assert.Equal(PipeCommandStatusType.WrongState, refusedPreset.Item1);

                // Without the user's permission every command is refused.
                engine.GeneralOperations.PreferenceSettings.RemoteAccessAllowed.Value = false;
                var refused = await remote.SendCommandAsync(CommandType.QueryMaximumCopies);
                Assert.Equal(PipeCommandStatusType.Failure, refused.Item1);
            }
        }

        [Fact]
        public async Task DiscoveryBroadcastIsAnsweredWithMachineScannerAndWebAddress()
        {
            // The URL given here comes back as the third field of the reply.
            RemoteBroadcastListener.Start("http://127.0.0.1:8080");
            try
            {
                // Port 0 lets the system choose a free local port, and the reply is sent back to
                // it.
                using (var phone = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    var question = Encoding.ASCII.GetBytes(" NEXTimage Copy\n");
                    // Receiving starts before the first send so an early reply is not missed.
                    var answer = phone.ReceiveAsync();
                    // The listener binds its port on a worker thread, so the question is repeated
                    // until it is heard.
                    for (int i = 0; i < 10 && !answer.IsCompleted; i++)
                    {
                        // At most ten sends half a second apart, about five seconds in all, before
                        // the assertion gives up.
                        await phone.SendAsync(question, question.Length, new IPEndPoint(IPAddress.Loopback, 58180));
                        await Task.WhenAny(answer, Task.Delay(500));
                    }

                    Assert.True(answer.IsCompleted);
                    // The reply is ASCII text with tab-separated fields: machine name, scanner
                    // name and web address.
                    var parts = Encoding.ASCII.GetString(answer.Result.Buffer).Split('\t');
                    Assert.Equal(new[] { Environment.MachineName, engine.ScanOperations.ScannerSettings.Scanner.Value, "http://127.0.0.1:8080" }, parts);
                }
            }
            finally
            {
                // Stopped in finally, so a failed assertion does not leave the listener holding
                // the port.
                RemoteBroadcastListener.Stop();
            }
        }
        [Fact]
        public async Task CopyAppRefreshAndReadOnlyWarningAreAnsweredOk()
        {
            var printer = engine.GeneralOperations.PrinterSettings;
            engine.GeneralOperations.PreferenceSettings.RemoteAccessAllowed.Value = true;
            using (new RemoteWebService(new IxroRo.Interfaces.StatusController()))
            {
                var remote = new InterProcessPipe("Nextimage");

                // The page's settings go along as JSON, and the answer is JSON of the program's
                // settings.
                var refresh = await remote.SendCommandAsync(CommandType.RefreshApplication, "{\"Copies\":7,\"Quality\":\"Best\"}");
                // The GUID makes the text unique, so only this run's entry can match in the shared
                // log.
                var text = "Preview file read-only " + Guid.NewGuid();
                var warning = await remote.SendCommandAsync(CommandType.LogWarning, text);

                Assert.Equal(PipeCommandStatusType.Ok, refresh.Item1);
                var settings = Newtonsoft.Json.Linq.JObject.Parse(refresh.Item2);
                // Compared with the engine's values read after the call, whatever those are.
                Assert.Equal(printer.Copies.Value, (int)settings["Copies"]);
                Assert.Equal(printer.Printer.Value, (string)settings["Printer"]);
                Assert.Equal(engine.GeneralOperations.PreferenceSettings.PreviewMode.Value, (bool)settings["PrintPreview"]);
                Assert.Equal(PipeCommandStatusType.Ok, warning.Item1);
                // The warning must appear in the log on a line marked WARNING that ends with the
                // exact text sent.
                Assert.Contains(File.ReadAllLines(CtxLog.LogFileSettings.FileFullPath), line => line.Contains("WARNING") && line.EndsWith(text));
            }
        }

        [Fact]
        public void MessageBoxButtonPressedFromThePhoneIsPressed()
        {
            var results = new System.Collections.Generic.List<string>();
            // Two ways to press a button, each tried against its own message box.
            foreach (var press in new Func<string>[]
            {
                // The remote page's message panel sends a 0-based index, the copy app's button a 1-based one.
                () => { var c = Interpret(CommandType.RemoteMessageClicked, "1"); c.Execute(); return c.CommandStatus + " " + c.Result; },
                () => { var c = (SetButtonPushedCommand)Interpret(CommandType.ClickButton, "1"); c.ClickButtonOnMessageBox(); return c.CommandStatus + " " + c.Result; },
            })
            {
                // A WinForms timer ticks on the UI thread, so it keeps firing inside the modal
                // loop of ShowDialog below.
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // Ticks until the box is shown; then the timer stops so the press happens
                        // only once.
                        if (IxroRo.MessageBox.MessageBox.ShownMessageBox == null) return;
                        timer.Stop();
                        // The press result is added during the dialog, before ShowDialog returns
                        // and adds the button the box closed with.
                        results.Add(press());
                    };
                    timer.Start();
                    // ShowDialog blocks until the press from the timer closes the box.
                    results.Add(IxroRo.MessageBox.MessageBox.ShowDialog(null, "Overwrite?", "Save", System.Windows.Forms.MessageBoxButtons.YesNo).ToString());
                }
            }

            // Index 1 is the second button, No, when 0-based, and the first button, Yes, when
            // 1-based. Each press reports Ok with the button's text, then the box returns that
            // button.
            Assert.Equal(new[] { "Ok " + IxroRo.Properties.Resources.No, "No", "Ok " + IxroRo.Properties.Resources.Yes, "Yes" }, results);
        }

        [Fact]
        public void PendingWarningIsTheOnlyButtonWhileTheMediaInsertDialogWaits()
        {
            var controller = new IxroRo.Interfaces.StatusController();
            var previous = IxroRo.AppMode.StatusController;
            // The controller is swapped in for this test and put back in finally, so later tests
            // see the old one.
            IxroRo.AppMode.StatusController = controller;
            try
            {
                using (var mainForm = new System.Windows.Forms.Form())
                using (var dialog = new Nextimage.Dialogs.MediaInsertDialog(controller))
                {
                    // The main form is registered as not blocking, so only the media insert dialog
                    // counts as an open window.
                    controller.AddTypeThatDoesNotBlockRemoteScanning(mainForm.GetType());
                    mainForm.Show();
                    dialog.Show();
                    // A scanner warning comes while the dialog waits for a sheet.
                    controller.EnterStatus(new IxroRo.Interfaces.StatusMessage(IxroRo.Interfaces.StatusType.Warning, "Paper jam"));

                    var command = Interpret(CommandType.GetButtonList);
                    // A warning is pending and the dialog is waiting, so the button list should
                    // hold only the clear-warning button.
                    command.Execute();

                    Assert.Equal(PipeCommandStatusType.Ok, command.CommandStatus);
                    Assert.Equal(Nextimage.Properties.Resources.ClearWarningButtonText, command.Result);
                }
            }
            finally
            {
                IxroRo.AppMode.StatusController = previous;
            }
        }
    }
}
