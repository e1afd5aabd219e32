/*
 * Checks the shared primitives: the singleton undo history, XML printer presets, the ini-backed
 * UserInfo, the folder properties of LogicPaths and PathGroup, the packed error codes of
 * GalretiaError, and the product records of VelnoTiaModule. History tests build reversible actions
 * with SetAction, whose callbacks write into a one-element array so each step can be checked.
 * HistoryActionManager.Instance is shared state, so every history test clears it first. The class
 * sits in an xUnit collection so it does not run alongside other classes of that collection.
 */
using System;
using System.IO;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.IO;
using IxnoRel.TaskEngine.Property;
using QuaveBex;
using VelnoTia;
using Xunit;

namespace Nextimage.Tests
{
    // 002 primitives (history, profiles, paths, UserInfo), 007 error codes and 011 product info.
    [Collection("HistoryActionManager")]
    public class PrimitivesTests
    {
        private static string NewFolder()
        {
            // A new GUID folder per call keeps files from earlier runs or other tests out of each
            // check.
            string dir = Path.Combine(Path.GetTempPath(), "PrimitivesTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static CallbackBasedHistoryAction SetAction(int[] target, int value, int id = 1)
        {
            // The old value is taken when the action is built, not when it runs, so undo restores
            // whatever the array held at this call.
            int old = target[0];
            var action = new CallbackBasedHistoryAction(id);
            // The array acts as a box both lambdas share, so the test sees every write the history
            // makes.
            action.DoCmdHandler += () => { target[0] = value; return true; };
            action.UndoCmdHandler += () => { target[0] = old; return true; };
            return action;
        }

        [Fact]
        public void History_UndoAndRedoRestoreValues()
        {
            var history = HistoryActionManager.Instance;
            history.ClearHistory();
            var value = new[] { 0 };

            history.AddAndExecuteCmd(SetAction(value, 1));
            history.AddAndExecuteCmd(SetAction(value, 2));
            Assert.Equal(2, value[0]);

            history.Undo(1);
            Assert.Equal(1, value[0]);
            Assert.True(history.RedoEnabled);
            // Asks for more steps than remain; the test expects the one step left to be undone
            // without any failure.
            history.Undo(5);
            Assert.Equal(0, value[0]);
            Assert.False(history.UndoEnabled);

            // Redo(2) replays both steps in order, ending at 2.
            history.Redo(2);
            Assert.Equal(2, value[0]);
            Assert.False(history.RedoEnabled);
        }

        [Fact]
        public void History_NewCommandDropsRedo_AndDisabledHistoryOnlyExecutes()
        {
            var history = HistoryActionManager.Instance;
            history.ClearHistory();
            var value = new[] { 0 };

            history.AddAndExecuteCmd(SetAction(value, 1));
            history.Undo(1);
            // Adding a command after an undo discards the redo entry that would set 1 again.
            history.AddAndExecuteCmd(SetAction(value, 3));
            Assert.False(history.RedoEnabled);

            history.AddNextToHistory = false;
            // With AddNextToHistory off, this action runs but is not recorded, and the flag turns
            // back on after this one command.
            history.AddAndExecuteCmd(SetAction(value, 4));
            Assert.Equal(4, value[0]);
            Assert.True(history.AddNextToHistory);
            history.Undo(1);
            Assert.Equal(0, value[0]); // the unrecorded 4 is skipped; undoing 3 restores 0
            history.ClearHistory();
        }

        [Fact]
        public void History_SubmittedActionsUndoAsOneGroup()
        {
            var history = HistoryActionManager.Instance;
            history.ClearHistory();
            var a = new[] { 0 };
            var b = new[] { 0 };

            history.HistoryActions.Add(SetAction(a, 1));
            history.HistoryActions.Add(SetAction(b, 1));
            // Submitting runs the queued actions, so a and b become 1. It records them as one
            // entry with the id HistoryGroupId and empties the queue.
            history.SubmitHistoryActions(true);
            Assert.Equal(1, a[0]);
            Assert.Equal(1, b[0]);
            Assert.Empty(history.HistoryActions);
            Assert.Equal(HistoryActionManager.HistoryGroupId, history.GetIDOfUndoEntry(1));

            history.Undo(1);
            Assert.Equal(0, a[0]);
            Assert.Equal(0, b[0]);
            Assert.False(history.UndoEnabled);
            history.ClearHistory();
        }

        [Fact]
        public void XmlProfile_PrinterPresetWrittenAndReadBack()
        {
            string file = Path.Combine(NewFolder(), "printer.xml");
            var preset = new XmlProfilePrinter();
            preset.AddProperty("IMG_IO_P_PrinterName", "Office");
            // Stored as an int; after the round trip it reads back as the string "2".
            preset.AddProperty("Copies", 2);
            Assert.True(preset.Save(file));

            var loaded = new XmlProfilePrinter();
            Assert.True(loaded.Load(file));
            Assert.Equal(file, loaded.FileName);
            // Keys come back in the order they were added.
            Assert.Equal(new[] { "IMG_IO_P_PrinterName", "Copies" }, loaded.PropertyKeys);
            Assert.Equal("Office", loaded.Properties["IMG_IO_P_PrinterName"]);
            Assert.Equal("2", loaded.Properties["Copies"]);
        }

        [Fact]
        public void XmlProfile_SaveDropsStaleEntries_AndBadFileFailsToLoad()
        {
            string dir = NewFolder();
            string file = Path.Combine(dir, "printer.xml");
            var first = new XmlProfilePrinter();
            first.AddProperty("A", "1");
            first.AddProperty("B", "2");
            first.Save(file);
            var second = new XmlProfilePrinter();
            second.AddProperty("B", "3");
            // Saving to the same file replaces it whole, so key A from the first save is gone.
            second.Save(file);

            var loaded = new XmlProfilePrinter();
            loaded.Load(file);
            Assert.Equal(new[] { "B" }, loaded.PropertyKeys);
            Assert.Equal("3", loaded.Properties["B"]);

            string bad = Path.Combine(dir, "bad.xml");
            File.WriteAllText(bad, "[not xml]");
            // Text that is not XML makes Load return false rather than throw.
            Assert.False(new XmlProfilePrinter().Load(bad));
        }

        [Fact]
        public void UserInfo_ValuesStoredInIniUnderSectionNames()
        {
            // Points ProgramData at a fresh folder, then creates the folder of UserInfo's file
            // before the first write.
            LogicPaths.ProgramData = NewFolder();
            var info = UserInfo.Instance;
            Directory.CreateDirectory(Path.GetDirectoryName(info.FileName));

            info.SetValue(UserInfo.SectionType.Context, "Parameters", "-scan");
            info.SetValue(UserInfo.SectionType.UserInfo5, "Name", "Ann");
            info.SetValue(UserInfo.SectionType.Main, "Auto", "0");
            Assert.Equal("-scan", info.GetValue(UserInfo.SectionType.Context, "Parameters", ""));
            // The typed GetValue parses the stored "0" to the int 0; the default 1 is not used.
            Assert.Equal(0, info.GetValue(UserInfo.SectionType.Main, "Auto", 1));
            Assert.Contains("[UserInfo]", File.ReadAllText(info.FileName));

            // Unreadable or missing values give the default.
            info.SetValue(UserInfo.SectionType.Main, "Count", "many");
            // "many" cannot be read as an int, so the default 7 comes back.
            Assert.Equal(7, info.GetValue(UserInfo.SectionType.Main, "Count", 7));
            Assert.True(info.GetValue(UserInfo.SectionType.User, "Missing", true));
        }

        [Fact]
        public void Paths_SettingFoldersCreatesThem_AndTempIsEmptied()
        {
            string root = NewFolder();
            string queue = Path.Combine(root, "CloudQueue");
            // Setting the property creates the folder as a side effect.
            LogicPaths.CloudQueue = queue;
            Assert.True(Directory.Exists(queue));

            var group = new PathGroup();
            bool changed = false;
            group.PathsChanged += (s, e) => changed = true;
            // Only the user path is given; the other two are null.
            group.PathsSet(Path.Combine(root, "User"), null, null);
            Assert.True(Directory.Exists(group.User));
            Assert.True(changed);

            string temp = Path.Combine(root, "Temp");
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "old.tmp"), "x");
            // Assigning Temp deletes the files already in that folder.
            LogicPaths.Temp = temp;
            Assert.Empty(Directory.GetFiles(temp));
        }

        [Fact]
        public void ErrorCode_PackedSplitAndFormatted()
        {
            // Packs module, number and category into one uint; the IxnoRel module, number 3 and
            // the user-correctable category give 0x80400003.
            uint code = GalretiaError.MakeCTXRESULT((ushort)GalretiaError.ModuleNumbers.IxnoRel, 3,
                GalretiaError.GalretiaErrorCategory.ERROR_USER_CORRECTABLE);
            Assert.Equal(0x80400003u, code);
            // The module byte 0x40 is shown in decimal as 64, then a dash and the number, then the
            // caller's text on a new line.
            Assert.Equal("64-3\nDisk full", GalretiaError.FormatGalretiaError((int)code, "Disk full"));

            int warning = (int)GalretiaError.MakeCTXRESULT(0x41, 7, GalretiaError.GalretiaErrorCategory.WARNING);
            // A warning leaves the top bit clear, so the packed value is positive as an int,
            // unlike the 0x8… error above.
            Assert.True(warning > 0);
            Assert.Equal(GalretiaError.GalretiaErrorCategory.WARNING, GalretiaError.GetErrorCategory(warning));
            // Each part unpacks back to what was put in: module 0x41, number 7.
            Assert.Equal(0x41, GalretiaError.GetErrorModule(warning));
            Assert.Equal(7, GalretiaError.GetErrorNumber(warning));

            // Support errors show the generic text instead of the caller's.
            int support = (int)GalretiaError.MakeCTXRESULT(0x40, 2, GalretiaError.GalretiaErrorCategory.ERROR_SUPPORT_CORRECTABLE);
            string text = GalretiaError.FormatGalretiaError(support, "Internal detail");
            Assert.StartsWith("64-2\n", text);
            Assert.DoesNotContain("Internal detail", text);
            // Generic text takes the place of the caller's, so the result is longer than the bare
            // prefix.
            Assert.True(text.Length > "64-2\n".Length);
        }

        [Fact]
        public void VelnoTia_DefaultsWhenRegistryKeyAbsent()
        {
            // These values hold only when the product's registry key is missing on the test
            // machine.
            var scanTest = VelnoTiaModule.ScanTest;
            Assert.False(scanTest.ProductExists);
            Assert.Null(scanTest.Path);
            Assert.Equal("SCANtest", scanTest.Product);
            Assert.Equal(VelnoTiaProduct.OemId.Cet, scanTest.Oem);

            var nextimage = VelnoTiaModule.Nextimage;
            Assert.Equal("Belmetor", nextimage.Brand);
            Assert.Equal("Nextimage", nextimage.Product);
            // With no registry path, the product reports the test's own base directory.
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, nextimage.Path);
        }
    }
}
