/*
 * Checks the settings layer on a real TaskEngine: undoable values, saving and loading a settings
 * group, scan presets, the input and output size policy, and task tab functions. ScanSettings
 * builds one full set of scan settings in a given folder, handing each group the ones it depends
 * on, and disposes the engine when done. The tests change values through these groups and read the
 * results back through the same objects or through the Xml file helper. History state is shared,
 * so the tests clear it, and the HistoryActionManager collection keeps this class and
 * PrimitivesTests from running at once.
 */
using System;
using System.IO;
using AMS.Profile;
using IxnoRel.Features;
using IxnoRel.Features.PaperSeries;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.IO;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.Settings.SizePolicy;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Property;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Xunit;

namespace Nextimage.Tests
{
    // 003 settings: undoable settings, settings files, scan presets, the size policy and the task
    // tabs, with the groups joined the way GalretiaScanOperations and BusinessEngine join them.
    [Collection("HistoryActionManager")]
    public class SettingsTests
    {
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "SettingsTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The scan-side settings over the stand-in engine, built in the order of
        /// GalretiaGeneralOperations, GalretiaScanOperations and BusinessEngine.
        /// </summary>
        private sealed class ScanSettings : IDisposable
        {
            /// <summary>
            /// Created here and initialized at the start of the constructor, before anything that
            /// takes it is built.
            /// </summary>
            public readonly TaskEngine Engine = new TaskEngine();
            public readonly ScannerPropertyInterface Scanner;
            public readonly PreferencesSettings Preferences;
            public readonly ScannerSettings ScannerSettings;
            public readonly DestinationSettings Destination;
            public readonly OriginalSettings Original;
            public readonly TIInputOutputSizePolicy SizePolicy;
            public readonly GalretiaScanPresets Presets;

            public ScanSettings(string folder)
            {
                Assert.False(Engine.Initialize(folder, new DriverSetup(), "").Result.HasError);
                // Gives each component its own user, admin and predefined folders under the root,
                // so files of one never mix with another's.
                PathGroup Paths(string name) => PathGroup.Create(Path.Combine(folder, name, "user"), Path.Combine(folder, name, "admin"), Path.Combine(folder, name, "predefined"));

                var paperSeries = new PaperSeries(Paths("paper"));
                Preferences = new PreferencesSettings(paperSeries);
                var printer = new PrinterPropertyInterface(Engine, Paths("printer"), "", "");
                var detection = new DetectionResults();

                Scanner = new ScannerPropertyInterface(Engine);
                // Resets the specs before ScannerSettings is built on this interface.
                Scanner.ResetSpecs();
                ScannerSettings = new ScannerSettings(Scanner, detection);
                Destination = new DestinationSettings(new DestinationSettings.Setup
                {
                    Engine = Engine,
                    Printer = printer,
                    Scanner = Scanner,
                    SectionName = "Scan Destination",
                    IsScanDestination = true
                });
                Original = new OriginalSettings("Scan Original", new OriginalSettings.SettingsOriginalSetup
                {
                    Mode = OriginalSettings.ModeType.Scan,
                    PreferenceSettings = Preferences,
                    ScannerInterface = Scanner,
                    ScannerSettings = ScannerSettings
                });
                // Built from the groups above, so the order of these statements matters: the size
                // policy needs Original and Destination, and the presets need all of them.
                SizePolicy = new TIInputOutputSizePolicy(new InputOutputSizePolicy.SizePolicySetup
                {
                    ScannerInterface = Scanner,
                    ScannerSettings = ScannerSettings,
                    OriginalSettings = Original,
                    DestinationSettings = Destination,
                    PaperSeries = paperSeries,
                    PreferenceSettings = Preferences,
                    DetectionResults = detection,
                    Units = GalretiaUnits.Scan
                });
                var printerSettings = new PrinterSettings();
                printerSettings.Initialize(new PrinterSettings.Setup { Printer = printer, Scanner = Scanner, ScannerSettings = ScannerSettings });
                // The presets take every other group and keep their files under their own folders.
                Presets = new GalretiaScanPresets(new GalretiaPresets.PresetSetup
                {
                    PresetsRootPath = Paths("presets"),
                    PresetSetting = Preferences.ScanPreset,
                    ScannerSettings = ScannerSettings,
                    OriginalSettings = Original,
                    PrinterSettings = printerSettings,
                    DestinationSettings = Destination,
                    AccountingSettings = new AccountingSettings(),
                    CustomSettings = new CustomSettings(),
                    CustomOriginalSettings = new CustomOriginalSettings(),
                    ScannerInterface = Scanner,
                    SizePolicy = SizePolicy
                });
            }

            public void Dispose()
            {
                // Only the engine is disposed.
                Engine.Dispose();
            }
        }

        [Fact]
        public void Setting_ChangedUndoneAndRedone()
        {
            var history = HistoryActionManager.Instance;
            history.HistoryEnabled = true;
            using (var scan = new ScanSettings(NewFolder()))
            {
                history.ClearHistory();
                var brightness = scan.ScannerSettings.Brightness;
                int before = brightness.Value;
                // Steps one away from the current value, down if it is already at Max, so the new
                // value is always in range and different.
                int after = before == brightness.Max ? before - 1 : before + 1;
                PARAMETER_ID changed = PARAMETER_ID.NONE;
                // Records the ID of the last changed parameter.
                scan.ScannerSettings.ParamChanged += (_, a) => changed = a.ID;

                brightness.Value = after;
                Assert.Equal(PARAMETER_ID.SCAN_BRIGHTNESS, changed);
                Assert.True(history.UndoEnabled);

                history.Undo(1);
                Assert.Equal(before, brightness.Value);
                Assert.True(history.RedoEnabled);

                history.Redo(1);
                Assert.Equal(after, brightness.Value);

                // A value outside the range is clamped to it.
                brightness.Value = brightness.Max + 50;
                // For example, Max + 50 is stored as Max.
                Assert.Equal(brightness.Max, brightness.Value);
            }

            // Accounting values are kept out of the history: the change stays after an undo.
            history.ClearHistory();
            var accounting = new AccountingSettings();
            accounting.Comment.Value = "job 18";
            Assert.Equal("job 18", accounting.Comment.Value);
            // A change made outside the history leaves nothing to undo.
            Assert.False(history.UndoEnabled);
        }

        [Fact]
        public void Group_SavedToFile_ReadBackIntoFreshGroup()
        {
            HistoryActionManager.Instance.ClearHistory();
            string folder = NewFolder();
            string file = Path.Combine(folder, "Settings.xml");
            // Two separate engines in their own folders, so values in the second can come only
            // from the file.
            using (var first = new ScanSettings(Path.Combine(folder, "first")))
            using (var second = new ScanSettings(Path.Combine(folder, "second")))
            {
                var saved = first.Destination;
                // Picks a format different from the current one, so loading it back proves
                // something.
                FormatType format = saved.FileFormat.Value == FormatType.Pdf ? FormatType.Tiff : FormatType.Pdf;
                saved.FileFormat.Value = format;
                saved.FilePath.Value = Path.Combine(folder, "out");
                saved.ShareDestination.Value = ShareDestinationType.GoogleDrive;
                saved.SharePlmTenant.Value = "tenant-7";
                saved.SaveSettings(new Xml(file));

                // The keys in the file are the PARAMETER_ID names, under the group's section.
                Assert.Equal("tenant-7", new Xml(file).GetValue(saved.SectionSettings, PARAMETER_ID.DEST_SHARE_PLM_TENANT.ToString(), ""));

                var loaded = second.Destination;
                // Confirms the second group starts from a different share target before loading.
                Assert.NotEqual(ShareDestinationType.GoogleDrive, loaded.ShareDestination.Value);
                loaded.LoadSettings(new Xml(file), false);
                Assert.Equal(format, loaded.FileFormat.Value);
                Assert.Equal(Path.Combine(folder, "out"), loaded.FilePath.Value);
                Assert.Equal(ShareDestinationType.GoogleDrive, loaded.ShareDestination.Value);
                Assert.Equal("tenant-7", loaded.SharePlmTenant.Value);
            }

            // A file without the group's entries leaves the defaults in place.
            var untouched = new AccountingSettings();
            // Empty.xml is never written, so the load finds no entries.
            untouched.LoadSettings(new Xml(Path.Combine(folder, "Empty.xml")), false);
            Assert.Equal(new AccountingSettings().LastAccountName.Value, untouched.LastAccountName.Value);
        }

        [Fact]
        public void ScanPreset_SavedListedLoadedAndDeleted()
        {
            HistoryActionManager.Instance.ClearHistory();
            HistoryActionManager.Instance.HistoryEnabled = true;
            using (var scan = new ScanSettings(NewFolder()))
            {
                var presets = scan.Presets;
                // Chooses 300 when the current value is 200 and 200 otherwise, so the setting
                // really changes.
                int resolution = scan.ScannerSettings.Resolution.Value == 200 ? 300 : 200;
                scan.ScannerSettings.Resolution.Value = resolution;

                // Saves only the resolution and image type groups; the new preset becomes the
                // current one.
                Assert.True(presets.CreatePreset("Blueprints", new PresetGroups { Resolution = true, ImageType = true }));
                Assert.Contains("Blueprints", presets.PresetsAll);
                Assert.Equal("Blueprints", presets.CurrentPreset);

                // A changed resolution differs from the preset until the preset is loaded again.
                scan.ScannerSettings.Resolution.Value = resolution == 200 ? 400 : 600;
                // The resolution was just moved off the saved value (200 to 400, or 300 to 600);
                // setting the same preset name again loads it and puts the saved resolution back.
                presets.CurrentPreset = "Blueprints";
                Assert.Equal(resolution, scan.ScannerSettings.Resolution.Value);
                Assert.Contains(PARAMETER_ID.SCAN_RESOLUTION, presets.IdsInPreset);

                presets.DeleteCustomPreset("Blueprints");
                Assert.DoesNotContain("Blueprints", presets.PresetsAll);
                // Deleting the current preset leaves none selected.
                Assert.Null(presets.CurrentPreset);
            }
        }

        [Fact]
        public void SizePolicy_OutputSizeFollowsInputSizeAndScale()
        {
            HistoryActionManager.Instance.ClearHistory();
            HistoryActionManager.Instance.HistoryEnabled = true;
            using (var scan = new ScanSettings(NewFolder()))
            {
                // A static unit setting; all sizes below are millimetres.
                GalretiaUnits.CurrentUnits = unitType.mm;
                // The scale is set before the input, so the input change computes the output from
                // 50 %.
                scan.SizePolicy.ChangeOutputScaleOnly(50);
                scan.SizePolicy.ChangeInputSize(0, 0, 420, 594);

                Assert.Equal(50, scan.Destination.OutputScale.Value, 3);
                Assert.Equal(SizeMethodType.AUTOSIZE, scan.Destination.OutputSizeMethod.Value);
                Assert.Equal(210, scan.Destination.OutputWidth.Value, 1);
                // 420 x 594 mm at 50 % gives 210 x 297 mm; the last argument is the number of
                // decimal places compared.
                Assert.Equal(297, scan.Destination.OutputLength.Value, 1);

                // A fixed output size gives the scale instead: 840 mm out of 420 mm is 200 %.
                scan.SizePolicy.ChangeOutputSize(0, 0, 840, 1188);
                Assert.Equal(SizeMethodType.FIXEDSIZE, scan.Destination.OutputSizeMethod.Value);
                Assert.Equal(200, scan.Destination.OutputScale.Value, 1);

                // The whole change is one undo step.
                HistoryActionManager.Instance.Undo(1);
                // One undo takes the output back to the 210 mm width from the scale step.
                Assert.Equal(210, scan.Destination.OutputWidth.Value, 1);
            }
        }

        [Fact]
        public void TaskTab_FunctionPerVisibleTab_AndFreeEditionPresetsKeptApart()
        {
            using (var scan = new ScanSettings(NewFolder()))
            {
                // The stand-in scanner reports no licence and a family without a free edition, so
                // the program runs the trial edition with the full scan functions.
                ProductInformation.Update(scan.Scanner);
                Assert.False(ProductInformation.UseFreeEditionUI());
                // On the scan tab the second argument selects Scan or Twain; the copy tab gives
                // Scan in the case checked here.
                Assert.Equal(TaskTab.Function.Scan, TaskTab.GetTabFunction(TaskTab.Visible.Scan, true));
                Assert.Equal(TaskTab.Function.Twain, TaskTab.GetTabFunction(TaskTab.Visible.Scan, false));
                Assert.Equal(TaskTab.Function.Scan, TaskTab.GetTabFunction(TaskTab.Visible.Copy, false));
                Assert.Equal(TaskTab.Function.File, TaskTab.GetTabFunction(TaskTab.Visible.File, true));
                // A value outside the enum gives Undefined.
                Assert.Equal(TaskTab.Function.Undefined, TaskTab.GetTabFunction((TaskTab.Visible)9, true));

                // The free edition's scan tab has its own preset folder: a preset made there is not
                // offered on the full scan tab, and is offered again back on the free one.
                var presets = scan.Presets;
                // Switching the function changes the folder the presets come from, and
                // ResetPresets then reloads the list from it.
                presets.UpdatePresetPaths(TaskTab.Function.ScanFree);
                Assert.True(presets.CreatePreset("Free preset", new PresetGroups { Resolution = true }));
                presets.UpdatePresetPaths(TaskTab.Function.Scan);
                presets.ResetPresets();
                Assert.DoesNotContain("Free preset", presets.PresetsAll);
                presets.UpdatePresetPaths(TaskTab.Function.ScanFree);
                presets.ResetPresets();
                Assert.Contains("Free preset", presets.PresetsAll);
            }
        }

        [Fact]
        public void Group_ValueThatIsNoNumberInFile_LoadsTheDefault()
        {
            HistoryActionManager.Instance.ClearHistory();
            string folder = NewFolder();
            string file = Path.Combine(folder, "Settings.xml");
            using (var scan = new ScanSettings(Path.Combine(folder, "engine")))
            {
                var destination = scan.Destination;
                // Writes non-numeric text straight into the file under the JPEG quality key.
                new Xml(file).SetValue(destination.SectionSettings, PARAMETER_ID.DEST_FILE_JPEG_QUALITY.ToString(), "high");
                // Moves the value off the default, to 60 if the default is 50 and to 50 otherwise,
                // so a reset is visible.
                destination.JpegQuality.Value = destination.JpegQuality.Default == 50 ? 60 : 50;

                destination.LoadSettings(new Xml(file), false);
                // The unreadable entry loads as the default instead of keeping the value held
                // before the load.
                Assert.Equal(destination.JpegQuality.Default, destination.JpegQuality.Value);
            }
        }
    }
}
