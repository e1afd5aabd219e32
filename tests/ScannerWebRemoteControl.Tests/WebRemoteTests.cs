/*
 * Hosts the web remote in memory through WebApplicationFactory and answers it over the named pipe.
 * RemoteAppFixture's listener queues each command it receives and replies with the status and
 * result a test stored in Answers. Tests request pages and API routes with an HttpClient, then
 * drain the queue with Take. They check the commands and their data, the redirect, and what the
 * remote saved, which StoredSettings reads back. One fixture and one pipe serve every test in
 * WebRemoteTests, so each test instance first resets Answers to a default status reply and empties
 * the queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using INextimage.Pipes;
using INextimage.Status;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using ScannerWebRemoteControl;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.ExtensionMethods;
using Xunit;

namespace ScannerWebRemoteControl.Tests
{
    /// <summary>
    /// The web remote as the desktop program starts it, on its own data folder, with the program's
    /// side of the "Nextimage" pipe played by 019's InterProcessPipe: it records each command and
    /// answers from Answers.
    /// </summary>
    public class RemoteAppFixture : WebApplicationFactory<Startup>
    {
        /// <summary>
        /// The GUID gives each fixture its own data folder, so settings stored by the remote do not
        /// carry over between runs.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "g022tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The queue is concurrent because the pipe handler adds to it on the listener's thread
        /// while tests drain it on their own.
        /// </summary>
        public readonly ConcurrentQueue<CommandEventArgs> Received = new ConcurrentQueue<CommandEventArgs>();
        /// <summary>
        /// A command with no entry here gets no reply set: CommandStatus and Result keep whatever
        /// the event args already held.
        /// </summary>
        public readonly ConcurrentDictionary<CommandType, Tuple<PipeCommandStatusType, string>> Answers = new ConcurrentDictionary<CommandType, Tuple<PipeCommandStatusType, string>>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly InterProcessPipe programSide = new InterProcessPipe("Nextimage");

        public RemoteAppFixture()
        {
            // %APPDATA% (the program's data folder and the remote's log) lives in the temp folder.
            Directory.CreateDirectory(DataFolder);
            // This must run before the host exists. WebApplicationFactory builds the server
            // lazily, on the first CreateClient call or Services access.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataFolder);
            programSide.CommandReceived += (sender, e) =>
            {
                // Only Command and Data are copied into a new object, so the recorded entry is not
                // touched when status and result are set on e below.
                Received.Enqueue(new CommandEventArgs { Command = e.Command, Data = e.Data });
                if (Answers.TryGetValue(e.Command, out var answer))
                {
                    e.CommandStatus = answer.Item1;
                    e.Result = answer.Item2;
                }
            };
            // Not awaited. It listens in the background until Dispose cancels the token.
            programSide.ListenForCommandsAsync(cancel.Token);
        }

        protected override IWebHostBuilder CreateWebHostBuilder()
        {
            // The host uses the remote's own Startup, so its pages, APIs and SettingsContext are
            // the real ones.
            return WebHost.CreateDefaultBuilder().UseStartup<Startup>();
        }

        public HttpClient Client()
        {
            // Redirects are not followed, so tests can assert the 302 status and the Location
            // header. Each call makes a new client. Cookies, and with them the session, live per
            // client, so tests that depend on session state (the preset drop-down, the CLC wizard)
            // keep using one client.
            return CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        }

        public void Answer(CommandType command, string result, PipeCommandStatusType status = PipeCommandStatusType.Ok)
        {
            // A later call for the same command replaces the earlier answer.
            // ButtonsApiListsClicksAndReportsFailure relies on this to turn ClickButton into an
            // error halfway through.
            Answers[command] = Tuple.Create(status, result);
        }

        public List<CommandEventArgs> Take()
        {
            var list = new List<CommandEventArgs>();
            // Drains everything received so far, in arrival order. If nothing arrived, the list is
            // empty.
            while (Received.TryDequeue(out var args))
            {
                list.Add(args);
            }
            return list;
        }

        public Settings StoredSettings()
        {
            // A fresh scope is created on each call, so the read sees what the remote has stored
            // by then rather than a context kept from an earlier read.
            using (var scope = Services.CreateScope())
            {
                return scope.ServiceProvider.GetRequiredService<SettingsContext>().CurrentSettings();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The listener is cancelled before the host is disposed.
            cancel.Cancel();
            base.Dispose(disposing);
        }
    }

    public class WebRemoteTests : IClassFixture<RemoteAppFixture>
    {
        readonly RemoteAppFixture app;

        public WebRemoteTests(RemoteAppFixture app)
        {
            this.app = app;
            // xUnit creates a new WebRemoteTests for each test but shares the fixture, so answers
            // set by an earlier test are cleared first.
            app.Answers.Clear();
            // This default status (Copy task, Importing state, two normal presets, resolution 400)
            // is what the status page and status API tests look for.
            app.Answer(CommandType.RemoteGetInfo, SerializeHelper.Serialize(new RemoteStatus
            {
                Control = new ControlStatus { Task = ControlStatus.TaskType.Copy, State = ControlStatus.StateType.Importing, ScanButtonEnabled = true },
                Settings = new SettingsStatus { Preset = "Photo Color", NormalPresetList = new List<string> { "Photo Color", "Line Drawing" }, StarPresetList = new List<string>(), Resolution = 400 },
            }));
            // Commands left over from an earlier test are discarded.
            app.Take();
        }

        /// <summary>
        /// The first link whose address holds every part, e.g. "handler=ChoiceClicked", "choice=On".
        /// </summary>
        static string Href(string html, params string[] parts)
        {
            // HtmlDecode turns &amp; back into &, so query parts such as "choice=On&" can match
            // the address as the browser would see it.
            var links = System.Text.RegularExpressions.Regex.Matches(html, "href=\"([^\"]*)\"").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value));
            // Parts are matched as substrings, so "preset=Line" finds the "Line Drawing" link. A
            // trailing "&" pins the end of a value: "choice=On&" skips a link whose choice only
            // begins with "On".
            var link = links.FirstOrDefault(l => parts.All(p => l.Contains(p)));
            Assert.True(link != null, "no link with " + string.Join(", ", parts));
            return link;
        }

        [Fact]
        public async Task RemotePageShowsTheStatusTheProgramSends()
        {
            var html = await app.Client().GetStringAsync("/Remote");

            Assert.Contains("Photo Color", html);
            Assert.Contains(">Copy</span>", html);
            Assert.Contains(">Importing</span>", html);
            // A copy being scanned can be stopped as a scan.
            Assert.Contains("Cancel (Scan)", html);
            Assert.Equal(CommandType.RemoteGetInfo, app.Take().Single().Command);
        }

        [Fact]
        public async Task ScanButtonSendsTheScanCommand()
        {
            var client = app.Client();
            // The page is loaded first to find the scan link. Take then discards its RemoteGetInfo
            // so only the click's command is left to check.
            var html = await client.GetStringAsync("/Remote");
            app.Take();

            var response = await client.GetAsync(Href(html, "handler=" + ScannerWebRemoteControl.Pages.RemoteModel.ActionScanClickedRoute));

            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            // The click is answered with a redirect back to /Remote instead of a page.
            Assert.Equal("/Remote", response.Headers.Location.OriginalString);
            Assert.Equal(CommandType.RemoteScan, app.Take().Single().Command);
        }

        [Fact]
        public async Task PresetChosenFromTheDropDownIsSentToTheProgram()
        {
            var client = app.Client();
            // The drop-down opens in the session, then lists the program's presets.
            await client.GetAsync("/Remote?handler=SettingPresetClicked");
            var html = await client.GetStringAsync("/Remote");
            app.Take();

            // The same client is used as in the two requests above, so the drop-down opened in
            // that session is still open.
            await client.GetAsync(Href(html, "handler=SettingPresetSelected", "preset=Line"));

            var sent = app.Take().Single();
            Assert.Equal(CommandType.RemoteSetPreset, sent.Command);
            // The link was found by "Line", but the full preset name is what the remote sends.
            Assert.Equal("Line Drawing", sent.Data);
            // Choosing closes the drop-down.
            Assert.DoesNotContain("SettingPresetSelected", await client.GetStringAsync("/Remote"));
        }

        [Fact]
        public async Task FavouritePresetIsAddedByDefault()
        {
            // The query names only the preset and no operation, so the remote must default to Add.
            await app.Client().GetAsync("/Remote?handler=SettingFavoritePreset&preset=Photo%20Color");

            var sent = app.Take().Single();
            Assert.Equal(CommandType.RemoteSetFavoritePreset, sent.Command);
            var options = SerializeHelper.Deserialize<FavoritePresetOptions>(sent.Data);
            Assert.Equal(FavoritePresetOptions.OperationType.Add, options.Operation);
            Assert.Equal("Photo Color", options.Preset);
        }

        [Fact]
        public async Task RemoteStatusApiReturnsTheStatusAsJson()
        {
            var json = await app.Client().GetStringAsync("/v1/RemoteStatus/GetRemoteStatus");

            var status = SerializeHelper.Deserialize<RemoteStatus>(json);
            Assert.Equal("Photo Color", status.Settings.Preset);
            Assert.Equal(400, status.Settings.Resolution);
        }

        [Fact]
        public async Task ButtonsApiListsClicksAndReportsFailure()
        {
            var client = app.Client();
            app.Answer(CommandType.GetButtonList, "Scan;Stop");
            app.Answer(CommandType.GetMenuStatus, "Scanning");

            // Both answers stay in place for the whole test. The GET returns the button list as it
            // is, and the POST clicks the button and then returns the menu status as the response
            // body.
            Assert.Equal("Scan;Stop", await client.GetStringAsync("/v1/Buttons"));
            var clicked = await client.PostAsync("/v1/Buttons?buttonId=Scan", null);
            Assert.Equal("Scanning", await clicked.Content.ReadAsStringAsync());
            var sent = app.Take();
            Assert.Equal(new[] { CommandType.GetButtonList, CommandType.ClickButton, CommandType.GetMenuStatus }, sent.Select(x => x.Command));
            Assert.Equal("Scan", sent[1].Data);

            // A click the program refuses is a bad request, and the menu status is not asked.
            app.Answer(CommandType.ClickButton, "unknown button", PipeCommandStatusType.Error);
            // The ClickButton answer now has Error status, replacing the Ok answer used above.
            var refused = await client.PostAsync("/v1/Buttons?buttonId=X", null);
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            Assert.Equal(CommandType.ClickButton, app.Take().Single().Command);
        }

        [Fact]
        public async Task StatusApiReturnsTheScanValue()
        {
            app.Answer(CommandType.GetScanValueByMenuId, "600");

            Assert.Equal("600", await app.Client().GetStringAsync("/v1/Status"));
            Assert.Equal(CommandType.GetScanValueByMenuId, app.Take().Single().Command);
        }

        [Fact]
        public void ActionBarReadsTheStatusMessageTheProgramSends()
        {
            app.Answer(CommandType.GetStatusMessage, "Error:Jam:Open:cover");
            // Built as the remote builds its page models, on the remote's services.
            var bar = ActivatorUtilities.CreateInstance<ScannerWebRemoteControl.Pages.Partial._ActionBarModel>(app.Services);

            bar.OnGet();

            // The status message is split on ':' into at most three parts. "Error:Jam:Open:cover"
            // gives "Error", "Jam" and "Open:cover", so the last colon stays in the text.
            Assert.Equal(new[] { "Error", "Jam", "Open:cover" }, new[] { bar.Type, bar.Title, bar.Text });
            Assert.Equal(CommandType.GetStatusMessage, app.Take().Single().Command);
        }

        [Fact]
        public async Task AutomaticMediaSourceStoresTheMediaTheProgramPicks()
        {
            app.Answer(CommandType.GetInputAutoMedia, "Bond Paper");

            var response = await app.Client().PostAsync("/v1/MediaSource?isMediaAuto=true", null);

            // The response body is a JSON string naming the page to go to next.
            Assert.Equal(PageNames.CopyApp, SerializeHelper.Deserialize<string>(await response.Content.ReadAsStringAsync()));
            var sent = app.Take();
            // In automatic mode the remote picks "Roll 1", then asks the program which media it
            // chose.
            Assert.Equal(new[] { CommandType.SetInputOutputCLCMode, CommandType.SetInputRoll, CommandType.GetInputAutoMedia }, sent.Select(x => x.Command));
            Assert.Equal("Roll 1", sent[1].Data);
            // The media named in the program's answer is written to the remote's stored settings.
            Assert.Equal("Bond Paper", app.StoredSettings().Media);
        }

        [Fact]
        public async Task MediaSourceStopsWhenTheProgramIsScanning()
        {
            // The first command in the sequence reports ScanningStarted, so the remote stops
            // there: it returns the result "busy" and sends no roll or media command.
            app.Answer(CommandType.SetInputOutputCLCMode, "busy", PipeCommandStatusType.ScanningStarted);

            var response = await app.Client().PostAsync("/v1/MediaSource?isMediaAuto=false", null);

            Assert.Equal("busy", SerializeHelper.Deserialize<string>(await response.Content.ReadAsStringAsync()));
            Assert.Equal(CommandType.SetInputOutputCLCMode, app.Take().Single().Command);
        }

        [Fact]
        public async Task SoftHandlingChoiceIsSavedInTheStoreAndSent()
        {
            var client = app.Client();
            var html = await client.GetStringAsync("/SoftHandling");

            var response = await client.GetAsync(Href(html, "handler=ChoiceClicked", "choice=On&"));

            Assert.True(app.StoredSettings().SoftHandling);
            var sent = app.Take();
            Assert.Equal(CommandType.SetSoftHandling, sent[0].Command);
            // SetSoftHandling carries a whole serialized Settings object rather than a bare value.
            Assert.True(SerializeHelper.Deserialize<Settings>(sent[0].Data).SoftHandling);
            // Accepted by the program: the page goes back through CancelMenu to the copy app.
            Assert.Equal(CommandType.CancelMenu, sent[1].Command);
            Assert.Equal("/CopyApp", response.Headers.Location.OriginalString);
        }
        [Fact]
        public async Task EverySettingLinkOfTheCopyAppOpensItsPage()
        {
            var client = app.Client();
            // Every list command is answered with an empty JSON array and copies with a maximum of
            // 9, so each settings page can be built without real program data.
            app.Answer(CommandType.QueryMaximumCopies, "9");
            foreach (var list in new[] { CommandType.GetPrinterList, CommandType.GetPresetList, CommandType.GetInputSizeList, CommandType.GetResolutionList, CommandType.GetQualityList, CommandType.GetMediaSourceNames, CommandType.MediaSize })
            {
                app.Answer(list, "[]");
            }
            var pages = new List<string>();
            foreach (var list in new[] { "/CopyApp", "/Destination", "/Original" })
            {
                var html = await client.GetStringAsync(list);
                // Only links that carry handler=SettingClicked are followed. Each one redirects,
                // and the page in its Location must then load with 200.
                foreach (System.Text.RegularExpressions.Match link in System.Text.RegularExpressions.Regex.Matches(html, "href=\"([^\"]*handler=SettingClicked[^\"]*)\""))
                {
                    var response = await client.GetAsync(WebUtility.HtmlDecode(link.Groups[1].Value));
                    var page = response.Headers.Location.OriginalString;
                    Assert.Equal(HttpStatusCode.OK, (await client.GetAsync(page)).StatusCode);
                    pages.Add(page);
                }
            }

            // 17 pages. The order follows CopyApp, Destination and Original in that sequence, then
            // each page's own link order, so pages linked from two of them, such as /Printer,
            // appear twice.
            Assert.Equal(new[] { "/Original", "/Destination", "/Printer", "/Quality", "/Media", "/Copies", "/Printer", "/Quality", "/MediaSource", "/Media", "/Copies", "/CLC", "/Preset", "/InputSize", "/Resolution", "/SoftHandling", "/PositionAfterScan" }, pages);
        }

        [Fact]
        public async Task SettingPagesListTheProgramsChoicesAndSendTheChosenOne()
        {
            var client = app.Client();
            // Page, the command that lists its choices, a choice, the command that sends it with its data.
            var pages = new (string, CommandType, string, CommandType, string, Func<Settings, object>)[]
            {
                ("Printer", CommandType.GetPrinterList, "Plotter 44", CommandType.PrinterSelect, "Plotter 44", s => s.Printer),
                ("Preset", CommandType.GetPresetList, "Maps colour", CommandType.RemoteSetPreset, "Maps colour", s => s.Preset),
                ("InputSize", CommandType.GetInputSizeList, "A1", CommandType.SetInputSize, "A1", s => s.InputSize),
                ("Resolution", CommandType.GetResolutionList, "300", CommandType.SetResolution, "300", s => s.Resolution.ToString()),
                ("Quality", CommandType.GetQualityList, "Best", CommandType.SetQuality, "Best", s => s.Quality),
                ("MediaSource", CommandType.GetMediaSourceNames, "Roll 2", CommandType.SetInputRoll, "Roll 2", s => s.MediaSource),
                ("Media", CommandType.MediaSize, "Matte Film", CommandType.SetInputMedia, "Matte Film", s => s.Media),
                ("PositionAfterScan", CommandType.Unknown, "Eject front", CommandType.SetPositionAfterScan, "EJECTFRONT", s => s.PositionAfterScan.ToString()),
            };
            // The rounds share one client and one settings store. Each round checks the value it
            // has just stored.
            foreach (var (page, list, choice, command, data, stored) in pages)
            {
                // Each list command answers a JSON array of two choices, "Other" and the one the
                // round will pick.
                app.Answer(list, SerializeHelper.Serialize(new[] { "Other", choice }));
                var html = await client.GetStringAsync("/" + page);
                // The commands sent while the page loads, including the list request, are
                // discarded.
                app.Take();

                // Both listed choices, not only the stored one (position after scan: its two).
                Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(html, "handler=ChoiceClicked").Count);
                // The choice is escaped as in the link, so "Plotter 44" becomes
                // "choice=Plotter%2044&". The trailing "&" keeps a longer value from matching.
                var response = await client.GetAsync(Href(html, "handler=ChoiceClicked", "choice=" + Uri.EscapeDataString(choice) + "&"));

                var sent = app.Take();
                // Only the first two commands are compared, so anything sent after them is
                // ignored. The send must come first, then CancelMenu.
                Assert.Equal(new[] { command, CommandType.CancelMenu }, sent.Take(2).Select(x => x.Command));
                Assert.Equal(data, sent[0].Data);
                // Resolution and PositionAfterScan are compared as strings. PositionAfterScan
                // displays "Eject front" but sends and stores "EJECTFRONT".
                Assert.Equal(data, stored(app.StoredSettings()));
                Assert.Equal("/CopyApp", response.Headers.Location.OriginalString);
            }
        }

        [Fact]
        public async Task ChoiceTheProgramRefusesStaysStoredAndThePageReloads()
        {
            var client = app.Client();
            var html = await client.GetStringAsync("/CLC");
            app.Take();
            // The error is set after the page has loaded, so only sending the choice fails.
            app.Answer(CommandType.SetInputOutputCLCMode, "no profile", PipeCommandStatusType.Error);

            var response = await client.GetAsync(Href(html, "handler=ChoiceClicked", "choice=Use"));

            // The choice is stored even though the program refused it. Single() shows that no
            // CancelMenu followed, and the redirect goes back to /CLC instead of the copy app.
            Assert.True(app.StoredSettings().CLC);
            var sent = app.Take().Single();
            Assert.Equal(CommandType.SetInputOutputCLCMode, sent.Command);
            // The "Use" choice is sent as "True".
            Assert.Equal("True", sent.Data);
            Assert.Equal("/CLC", response.Headers.Location.OriginalString);
        }

        [Fact]
        public async Task RefreshStoresTheSettingsTheProgramAnswers()
        {
            // The answer is a JSON object holding only two settings, Copies and Preset.
            app.Answer(CommandType.RefreshApplication, "{\"Copies\":4,\"Preset\":\"Line Drawing\"}");

            await app.Client().GetAsync("/CopyApp?handler=ActionClicked&actionType=Refresh");

            var sent = app.Take().Single();
            Assert.Equal(CommandType.RefreshApplication, sent.Command);
            // Both values from the program's answer must now be in the store.
            Assert.Equal(4, app.StoredSettings().Copies);
            Assert.Equal("Line Drawing", app.StoredSettings().Preset);
        }

        [Fact]
        public async Task CopiesPageKeepsTheCountWhenTheProgramRefusesSetCopies()
        {
            var client = app.Client();
            // The stored count is read before the requests, so it can be compared after SetCopies
            // has been refused.
            int copies = app.StoredSettings().Copies;
            app.Answer(CommandType.SetCopies, "busy", PipeCommandStatusType.Error);

            var clear = await client.GetAsync("/Copies?handler=ButtonClicked&button=Clear");
            var back = await client.GetAsync("/Copies?handler=ActionClicked&actionType=Back");

            Assert.Equal(HttpStatusCode.Redirect, clear.StatusCode);
            Assert.Equal(HttpStatusCode.Redirect, back.StatusCode);
            Assert.Equal("/CopyApp", back.Headers.Location.OriginalString);
            // Neither Clear nor Back changes the stored count while the program refuses SetCopies.
            Assert.Equal(copies, app.StoredSettings().Copies);
        }

        [Fact]
        public async Task ClcWizardStopBecomesClickableOnceTheColourSheetIsPrinted()
        {
            var client = app.Client();
            // Before the colour sheet is printed, the wizard page has no Stop link.
            Assert.DoesNotContain("actionType=Stop", await client.GetStringAsync("/ClcWizard"));

            await client.GetAsync("/ClcWizard?handler=ActionClicked&actionType=Print");
            var html = await client.GetStringAsync("/ClcWizard");
            // Back2 runs after the page has been captured, so the Stop check below uses the page
            // as it was right after Print.
            await client.GetAsync("/ClcWizard?handler=ActionClicked&actionType=Back2");

            // Href itself asserts that the Stop link exists, and its return value is not needed.
            Href(html, "handler=ActionClicked", "actionType=Stop");
            // Contains is used because the wizard may send other commands along with PrintCLCPage.
            Assert.Contains(CommandType.PrintCLCPage, app.Take().Select(x => x.Command));
        }
    }
}
