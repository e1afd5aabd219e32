/*
 * Tests the library's feature code against real temporary folders and a fake scanner. The file
 * pattern tests build names in a fresh folder, so the counter tag sees only the files the test
 * writes. The paper series tests save XML presets into a user/admin/predefined path group and read
 * them back through a new PaperSeries instance. The edition tests pass ProductInformation.Update a
 * transparent proxy that answers for IScannerPropertyInterface, with a licence value packed by
 * Licence, and then read the static state that Update leaves behind. Static flags a test changes,
 * Batch and OptInTrialEnabled, are reset in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using IxnoRel.Features;
using IxnoRel.Features.FilePattern;
using IxnoRel.Features.PaperSeries;
using IxnoRel.Primitives;
using IxnoRel.Primitives.InputOutputFormat;
using IxnoRel.Primitives.IO;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;
using Scanner.DataTypes;
using Xunit;
using PaperSeriesPresets = IxnoRel.Features.PaperSeries.PaperSeries;

namespace Nextimage.Tests
{
    // 001 features: file name patterns, paper series presets, edition gates and activation.
    public class FeaturesTests
    {
        /// <summary>
        /// Each call makes a new folder under the temp path, named by a fresh GUID in its
        /// hyphen-free "N" form, so no test sees another test's files.
        /// </summary>
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "FeaturesTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void FilePattern_DateUserAndCounterTagsExpandToNextFreeName()
        {
            string dir = NewFolder();
            string pattern = Path.Combine(dir, "scan_<USER>_<yyyy>-<MM>-<dd>_<001>.tif");
            DateTime now = DateTime.Now;
            string stem = $"scan_{Environment.UserName}_{now:yyyy}-{now:MM}-{now:dd}_";

            Assert.True(FilePatternFormat.IsFormatValid(pattern));
            // The folder is empty, so the counter starts at the tag's own number, 001, and keeps
            // the tag's three digits.
            Assert.Equal(Path.Combine(dir, stem + "001.tif"), FilePatternFormat.FormatString(pattern));

            // The counter continues after the highest number already in the folder.
            File.WriteAllText(Path.Combine(dir, stem + "041.tif"), "");
            File.WriteAllText(Path.Combine(dir, stem + "007.tif"), "");
            // With 041 and 007 present, the highest is 41, so the next name is 42, padded to three
            // digits as in the tag.
            Assert.Equal(Path.Combine(dir, stem + "042.tif"), FilePatternFormat.FormatString(pattern));

            // In a batch the folder is read once; later files do not move the counter.
            FilePatternFormat.Batch = true;
            try
            {
                // The batch count is reset first, so this first batch call reads the folder and
                // finds 041, giving 042.
                FilePatternFormat.ResetBatchCount();
                Assert.Equal(Path.Combine(dir, stem + "042.tif"), FilePatternFormat.FormatString(pattern));
                File.WriteAllText(Path.Combine(dir, stem + "099.tif"), "");
                // The second batch call gives 042 again, so within this batch neither the new 099
                // file nor the earlier call moves the counter.
                Assert.Equal(Path.Combine(dir, stem + "042.tif"), FilePatternFormat.FormatString(pattern));
            }
            finally
            {
                // Batch is static, so it is switched off even when an assertion fails, and later
                // tests do not run in batch mode.
                FilePatternFormat.Batch = false;
            }
            // Outside the batch the folder is read again: the highest number is now 99, so 100
            // follows, which still fits the three digits.
            Assert.Equal(Path.Combine(dir, stem + "100.tif"), FilePatternFormat.FormatString(pattern));
        }

        [Fact]
        public void FilePattern_InvalidCounterTagsAreRejected()
        {
            string dir = NewFolder();
            // Two counter tags in one name are invalid, and so is a counter tag in a folder part
            // of the path.
            Assert.False(FilePatternFormat.IsFormatValid(Path.Combine(dir, "a<01>_<02>.tif")));
            Assert.False(FilePatternFormat.IsFormatValid(Path.Combine(dir, "<01>", "a.tif")));
            Assert.Equal(FileTagFormatError.EMPTY_TAG,
                Assert.Throws<FileTagFormatException>(() => FilePatternFormat.FormatString(Path.Combine(dir, "a<>.tif"))).Error);
            Assert.Equal(FileTagFormatError.UNKNOWN_TAG,
                Assert.Throws<FileTagFormatException>(() => FilePatternFormat.FormatString(Path.Combine(dir, "a<NAME>.tif"))).Error);
            // Here 4 and 7 give "<0007>": four digits, with the 7 zero-padded.
            Assert.Equal("<0007>", FilePatternFormat.GetTagAutoCount(4, 7));
        }

        /// <summary>
        /// Writes the preset straight to "&lt;Name&gt;.xml" in the given folder without going
        /// through PaperSeries. This is how the predefined folder is filled.
        /// </summary>
        private static void SavePreset(string folder, InputOutputFormatBase format)
        {
            Assert.True(new XmlProfilePaperSeries(format).Save(Path.Combine(folder, format.Name + ".xml")));
        }

        /// <summary>
        /// Every size in these tests goes through this conversion from millimetres into the current
        /// scan unit, so expected and found values share one unit.
        /// </summary>
        private static double Mm(double mm) => GalretiaUnits.Scan.ConvertToCurrent(mm, unitType.mm);

        [Fact]
        public void PaperSeries_SavedPresetIsLoadedAndItsSizeFound()
        {
            string root = NewFolder();
            var paths = PathGroup.Create(Path.Combine(root, "user"), Path.Combine(root, "admin"), Path.Combine(root, "predefined"));
            var series = new PaperSeriesPresets(paths);

            Assert.True(series.SaveProfile(new XmlProfilePaperSeries(
                new InputOutputFormatSize("Poster", PaperSeriesType.CUSTOM, SizeMethodType.FIXEDSIZE, 600, 900, unitType.mm))));
            Assert.True(series.SaveProfile(new XmlProfilePaperSeries(new InputOutputFormatScale("Half", 50, false))));

            // A new instance is used so the lookups below check what was written to disk, not a
            // list held in memory.
            var reloaded = new PaperSeriesPresets(paths);
            InputOutputFormatSize poster = reloaded.FindSizeFormat(Mm(600.4), Mm(899.7), Mm(1));
            Assert.Equal("Poster", poster.Name);
            Assert.Equal(PaperSeriesType.CUSTOM, poster.PaperSerie);
            Assert.Equal(SizeMethodType.FIXEDSIZE, poster.SizeMethod);
            Assert.Equal(Mm(900), poster.Length, 6);
            Assert.Null(reloaded.FindSizeFormat(Mm(602), Mm(900), Mm(1)));
            Assert.Equal(50, reloaded.FindScaleFormat(50).Scale);
            // The lower-case "poster" still matches the preset named "Poster".
            Assert.True(reloaded.IsDeletable("poster"));

            Assert.True(reloaded.DeleteProfile("Poster"));
            Assert.Null(reloaded.FindFormat("Poster"));
            // The preset is already gone, so a second delete returns false.
            Assert.False(reloaded.DeleteProfile("Poster"));
        }

        [Fact]
        public void PaperSeries_SnapsWidthsAndFiltersDisabledSeries()
        {
            string root = NewFolder();
            string predefined = Path.Combine(root, "predefined");
            Directory.CreateDirectory(predefined);
            SavePreset(predefined, new InputOutputFormatSize("A4", PaperSeriesType.ISOA, SizeMethodType.FIXEDSIZE, 210, 297, unitType.mm));
            SavePreset(predefined, new InputOutputFormatSize("A3", PaperSeriesType.ISOA, SizeMethodType.FIXEDSIZE, 297, 420, unitType.mm));
            SavePreset(predefined, new InputOutputFormatSize("A2", PaperSeriesType.ISOA, SizeMethodType.FIXEDSIZE, 420, 594, unitType.mm));
            SavePreset(predefined, new InputOutputFormatSize("ANSI D", PaperSeriesType.ANSI, SizeMethodType.FIXEDSIZE, 558.8, 863.6, unitType.mm));
            // Only the predefined folder holds presets here. The user and admin folders are named
            // but nothing is written to them.
            var series = new PaperSeriesPresets(PathGroup.Create(Path.Combine(root, "user"), Path.Combine(root, "admin"), predefined));

            // The ISO A sizes above give the values 210, 297, 420 and 594. For 290, with a maximum
            // of 1000, the result is 297.
            Assert.Equal(Mm(297), series.SnapWidth(Mm(290), AutoSizeMethodType.SnapToIsoA, Mm(1000)), 6);
            // Only widths below the maximum count.
            Assert.Equal(Mm(297), series.SnapWidth(Mm(415), AutoSizeMethodType.SnapToIsoA, Mm(420)), 6);
            // Both 210 and 297 lie between 200 and 300, and 297 comes back. With two candidates
            // the size is not unique, which is why the next line expects false.
            Assert.Equal(Mm(297), series.FindBestSnapTo(Mm(200), Mm(300), AutoSizeMethodType.SnapToIsoA), 6);
            Assert.False(series.HasUniquePaperSize(Mm(200), Mm(300), AutoSizeMethodType.SnapToIsoA));
            // ANSI D's values are 558.8 and 863.6, and only 558.8 lies between 500 and 600, so the
            // size is unique.
            Assert.True(series.HasUniquePaperSize(Mm(500), Mm(600), AutoSizeMethodType.SnapToAnsi));
            // Nothing in range: the maximum itself comes back.
            Assert.Equal(Mm(150), series.FindBestSnapTo(Mm(100), Mm(150), AutoSizeMethodType.SnapToIsoA), 6);

            series.EnabledPaperSeries = new Dictionary<PaperSeriesType, bool> { { PaperSeriesType.ISOA, true }, { PaperSeriesType.ANSI, false } };
            // With ANSI switched off, ANSI D is left out of the valid formats, and the three ISO A
            // presets come in the order A2, A3, A4.
            Assert.Equal(new[] { "A2", "A3", "A4" }, series.ValidSizeFormats.Select(x => x.Name));
            // Disabled series are still found by name.
            Assert.NotNull(series.FindFormat("ansi d"));
        }

        // The scanner device answers ProductInformation's questions: licence support, family and
        // the licence value (high 32 bits: out-of-box seconds, bit 0 licensed, bit 1 copy allowed).
        private sealed class ScannerDevice : RealProxy
        {
            /// <summary>
            /// Maps a property or method name, without any "get_" prefix, to the value the fake
            /// scanner returns for it.
            /// </summary>
            private readonly Dictionary<string, object> answers;

            private ScannerDevice(Dictionary<string, object> answers) : base(typeof(IScannerPropertyInterface))
            {
                this.answers = answers;
            }

            /// <summary>
            /// Each device reports the given licence, family and licence-support flag. All other
            /// answers are fixed, and they do not change after Create.
            /// </summary>
            public static IScannerPropertyInterface Create(ulong licence, ScannerFamily family, bool licenceSupported = true)
            {
                return (IScannerPropertyInterface)new ScannerDevice(new Dictionary<string, object>
                {
                    { "IsDemoScanner", false },
                    { "CobraSoftwareLicenseSupported", licenceSupported },
                    { "CobraSoftwareLicense", LicenseInfo.Create(licence) },
                    { "Family", family },
                    { "ScannerName", "Scanner 1" },
                    { "ScannerSerial", "SN0001" },
                    { "Name2Handle", 1 },
                }).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // A property read arrives as a call to its getter, "get_Name", so the prefix is
                // stripped to reach the same dictionary key. A name missing from the dictionary
                // throws KeyNotFoundException.
                string name = call.MethodName.StartsWith("get_") ? call.MethodName.Substring(4) : call.MethodName;
                return new ReturnMessage(answers[name], null, 0, call.LogicalCallContext, call);
            }
        }

        private static ulong Licence(double hoursUsed, bool licensed = false, bool copy = false)
        {
            // For example, Licence(15.5) gives 55800 seconds in the high 32 bits. The cast drops
            // any fraction of a second.
            return ((ulong)(hoursUsed * 3600) << 32) | (licensed ? 1u : 0u) | (copy ? 2u : 0u);
        }

        private static readonly ScannerFamily PlainFamily = ScannerFamily.CreateDemoScanner();
        private static readonly ScannerFamily FreeEditionFamily = ScannerFamily.CreateBelmetorScanner((int)eScannerFamilyType.eTiger36);

        [Fact]
        public void ProductInformation_UnlicensedScannerRunsTrialThenStops()
        {
            Assert.True(ProductInformation.Update(ScannerDevice.Create(Licence(3), PlainFamily)));
            Assert.Equal(ProductInformation.EditionEnum.Trial, ProductInformation.Edition);
            // Taken together, 3 hours used leaves 12, and 15.5 hours used is past the trial, so in
            // these cases the trial spans 15 hours of use.
            Assert.Equal(12, ProductInformation.TrialHoursLeft);
            Assert.True(ProductInformation.AllowRunning());
            Assert.True(ProductInformation.AllowCopyTask());

            Assert.True(ProductInformation.Update(ScannerDevice.Create(Licence(15.5), PlainFamily)));
            Assert.Equal(ProductInformation.EditionEnum.None, ProductInformation.Edition);
            Assert.True(ProductInformation.TrialExpired);
            Assert.Equal(0, ProductInformation.TrialHoursLeft);
            Assert.True(ProductInformation.IsNoEdition);
            Assert.False(ProductInformation.AllowRunning());
            Assert.False(ProductInformation.AllowFileTask());
            Assert.False(ProductInformation.AllowCloudFeatures);

            // A scanner without licence support gives no edition at all.
            Assert.False(ProductInformation.Update(ScannerDevice.Create(Licence(0, true, true), PlainFamily, licenceSupported: false)));
            Assert.Equal(ProductInformation.EditionEnum.None, ProductInformation.Edition);
        }

        [Fact]
        public void ProductInformation_LicensedScannerGetsItsEdition()
        {
            Assert.True(ProductInformation.Update(ScannerDevice.Create(Licence(40, true, true), PlainFamily)));
            Assert.Equal(ProductInformation.EditionEnum.Repro, ProductInformation.Edition);
            Assert.True(ProductInformation.AllowTouch());

            Assert.True(ProductInformation.Update(ScannerDevice.Create(Licence(40, true, false), PlainFamily)));
            Assert.Equal(ProductInformation.EditionEnum.ScanArchive, ProductInformation.Edition);
            Assert.True(ProductInformation.AllowFileTask());
            Assert.True(ProductInformation.AllowHistory());
            Assert.False(ProductInformation.AllowCopyTask());
            Assert.False(ProductInformation.AllowTouch());
        }

        [Fact]
        public void ProductInformation_FreeEditionScannerNeedsOptInForTrial()
        {
            // ProgramData is pointed at a fresh folder only when UserInfo has no instance yet, and
            // this happens before this test's first Update.
            if (UserInfo.instance == null)
            {
                LogicPaths.ProgramData = NewFolder();
            }
            try
            {
                // OptInTrialEnabled is static, and the finally block sets it back to false
                // whatever happens.
                ProductInformation.OptInTrialEnabled = false;
                // With opt-in off, this family gets Free even though only 1 hour has been used,
                // which for the plain family would still be Trial.
                Assert.True(ProductInformation.Update(ScannerDevice.Create(Licence(1), FreeEditionFamily)));
                Assert.Equal(ProductInformation.EditionEnum.Free, ProductInformation.Edition);
                Assert.True(ProductInformation.IsFreeEditionAllowed);
                Assert.True(ProductInformation.IsFreeEdition);
                Assert.True(ProductInformation.AllowRunning());
                Assert.False(ProductInformation.AllowSmtp());
                Assert.False(ProductInformation.AllowBatch());

                ProductInformation.OptInTrialEnabled = true;
                Assert.True(ProductInformation.Update(ScannerDevice.Create(Licence(1), FreeEditionFamily)));
                Assert.Equal(ProductInformation.EditionEnum.Trial, ProductInformation.Edition);

                // An expired opt-in trial falls back to Free, not to None.
                Assert.True(ProductInformation.Update(ScannerDevice.Create(Licence(20), FreeEditionFamily)));
                Assert.Equal(ProductInformation.EditionEnum.Free, ProductInformation.Edition);
            }
            finally
            {
                ProductInformation.OptInTrialEnabled = false;
            }
        }

        [Fact]
        public async Task Activation_RefusedWizardLeavesEditionAsItWas()
        {
            IScannerPropertyInterface scanner = ScannerDevice.Create(Licence(2), PlainFamily);
            Assert.True(ProductInformation.Update(scanner));
            Assert.Equal(ProductInformation.EditionEnum.Trial, ProductInformation.Edition);

            // As the activation dialog does it: run the wizard, then read the edition again.
            await CobraHelper.ActivateNextimage(IntPtr.Zero, scanner, false);
            Assert.True(ProductInformation.Update(scanner));
            Assert.Equal(ProductInformation.EditionEnum.Trial, ProductInformation.Edition);

            await CobraHelper.ActivateNextimage(IntPtr.Zero, scanner, true);
            Assert.True(ProductInformation.Update(scanner));
            Assert.Equal(ProductInformation.EditionEnum.Trial, ProductInformation.Edition);
        }

        [Fact]
        public void FilePattern_CounterInAFolderNotYetMadeStartsAtTheTagNumber()
        {
            string dir = Path.Combine(NewFolder(), "new");
            // The "new" folder does not exist yet, and the first name uses the tag's own number,
            // 100.
            Assert.Equal(Path.Combine(dir, "scan100.tif"), FilePatternFormat.FormatString(Path.Combine(dir, "scan<100>.tif")));
        }
    }
}
