/*
 * Loads and saves per-tab task settings through the business engine's settings object. Folders are
 * chosen by the tab function that a visible mode and TWAIN flag map to. SetPaths must run first,
 * since every other method indexes Paths. A function counts as initialized once its settings are
 * loaded. Save writes only for such functions, to CtxEngine.xml in the user folder.
 */
namespace Nextimage.Helpers
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using IxnoRel.Primitives.IO;
    using IxnoRel.Settings;
    using IxnoRel.StateMachine;

    internal static class TaskSettings
    {
        private const string settingsFile = "CtxEngine.xml";
        /// <summary>
        /// Records the functions whose settings were loaded; only true is ever stored, so the
        /// presence of a key is what matters.
        /// </summary>
        private static Dictionary<TaskTab.Function, bool> initialized = new Dictionary<TaskTab.Function, bool>();

        public static Dictionary<TaskTab.Function, PathGroup> Paths { get; private set; }

        // call this method once in the beginning to set the paths.
        public static void SetPaths(string user, string predefined)
        {
            Paths = new Dictionary<TaskTab.Function, PathGroup>();
            // None maps to null; every public method returns early, or returns null, for None
            // before indexing, so this entry is never dereferenced.
            Paths[TaskTab.Function.None] = null;
            Paths[TaskTab.Function.Scan] = CreatePathGroup(user, predefined, "Scan");
            Paths[TaskTab.Function.ScanFree] = CreatePathGroup(user, predefined, "ScanFree");
            Paths[TaskTab.Function.Share] = CreatePathGroup(user, predefined, "Share");
            Paths[TaskTab.Function.File] = CreatePathGroup(user, predefined, "File");
            Paths[TaskTab.Function.Twain] = CreatePathGroup(user, predefined, "Twain");
            Paths[TaskTab.Function.TwainFree] = CreatePathGroup(user, predefined, "TwainFree");
        }

        public static void Save(TaskTab.Visible mode, bool twain)
        {
            var taskTab = TaskTab.GetTabFunction(mode, !twain);
            if (taskTab == TaskTab.Function.None)
            {
                return;
            }

            if (!initialized.ContainsKey(taskTab))
            {
                return;
            }

            // The File function uses the File settings level; every other function uses Task.
            var level = taskTab == TaskTab.Function.File
                    ? SettingsLevelFlags.File
                    : SettingsLevelFlags.Task;

            BusinessEngine.Instance.Settings.SaveTaskSettings(level, Path.Combine(Paths[taskTab].User, settingsFile), null, null);
        }

        public static void Load(TaskTab.Visible mode, bool twain)
        {
            var taskTab = TaskTab.GetTabFunction(mode, !twain);
            if (taskTab == TaskTab.Function.None)
            {
                return;
            }

            var dataFolder = Paths[taskTab].User;

            // Any file at all in the user folder, not only CtxEngine.xml, selects the user branch;
            // an empty folder falls back to the predefined settings. EnumerateFiles throws if the
            // folder does not exist.
            if (Directory.EnumerateFiles(dataFolder).Any())
            {
                var level = taskTab == TaskTab.Function.File
                    ? SettingsLevelFlags.File
                    : SettingsLevelFlags.Task;

                BusinessEngine.Instance.Settings.LoadTaskSettings(true, level, Path.Combine(dataFolder, settingsFile), null, null);
                initialized[taskTab] = true;
            }
            else
            {
                LoadPredefined(taskTab);
            }
        }

        public static void LoadPredefined(TaskTab.Visible mode, bool twain)
        {
            var taskTab = TaskTab.GetTabFunction(mode, !twain);
            if (taskTab == TaskTab.Function.None)
            {
                return;
            }

            LoadPredefined(taskTab);
        }

        private static void LoadPredefined(TaskTab.Function taskTab)
        {
            var predefinedFolder = Paths[taskTab].Predefined;

            var level = taskTab == TaskTab.Function.File
                ? SettingsLevelFlags.File
                : SettingsLevelFlags.Task;

            // Predefined loads add the Light flag, e.g. Scan loads with Task | Light and File with
            // File | Light.
            level |= SettingsLevelFlags.Light;
            // Reads General.xml plus the Default Scanner settings and index colors from the
            // predefined folder, rather than CtxEngine.xml.
            BusinessEngine.Instance.Settings.LoadTaskSettings(
                true,
                level,
                Path.Combine(predefinedFolder, "General.xml"),
                Path.Combine(predefinedFolder, "Default Scanner.xml"),
                Path.Combine(predefinedFolder, "Default Scanner.ScanIndexColors.xml"));
            initialized[taskTab] = true;
        }

        public static string GetPath(TaskTab.Visible mode, bool twain)
        {
            var taskTab = TaskTab.GetTabFunction(mode, !twain);
            return taskTab == TaskTab.Function.None
                ? null
                : Paths[taskTab].User;
        }

        /// <summary>
        /// Appends the subfolder to both roots, e.g. Scan gives the Scan subfolder of the user root
        /// and of the predefined root; the middle path is left null.
        /// </summary>
        private static PathGroup CreatePathGroup(string user, string predefined, string subfolder)
        {
            return PathGroup.Create(
                Path.Combine(user, subfolder),
                null,
                Path.Combine(predefined, subfolder));
        }
    }
}
