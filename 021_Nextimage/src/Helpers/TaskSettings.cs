using AMS.Profile;
using IxnoRel.Primitives.IO;
using IxnoRel.Settings;
using IxnoRel.StateMachine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Nextimage.Helpers
{
    /// <summary>
    /// Holds per-mode user and predefined settings folders and remembers which modes have loaded
    /// settings in this run.
    /// </summary>
    internal static class TaskSettings
    {
        private const string settingsFile = "CtxEngine.xml";

        /// <summary>
        /// Set paths for each of the supported modes
        /// </summary>
        /// <param name="user">Base user path</param>
        /// <param name="predefined">Base predefined path</param>
        public static void SetPaths(string user, string predefined)
        {
            Paths = new Dictionary<TaskTab.Function, PathGroup>();

            // None maps to null; every public method returns before indexing with None.
            Paths[TaskTab.Function.Undefined] = null;
            Paths[TaskTab.Function.Scan] = CreatePathGroup(user, predefined, "Scan");
            Paths[TaskTab.Function.ScanFree] = CreatePathGroup(user, predefined, "ScanFree");
            Paths[TaskTab.Function.File] = CreatePathGroup(user, predefined, "File");
            Paths[TaskTab.Function.Twain] = CreatePathGroup(user, predefined, "Twain");
            Paths[TaskTab.Function.TwainFree] = CreatePathGroup(user, predefined, "TwainFree");
        }

        /// <summary>
        /// Dictionary where key is task tab and value is it's path
        /// </summary>
        public static Dictionary<TaskTab.Function, PathGroup> Paths { get; private set; }

        /// <summary>
        /// Saves current mode's settings to the mode's existing user settings file
        /// </summary>
        public static void Save(TaskTab.Visible mode, bool twain)
        {
            // The second argument is the negation of twain, so twain true asks for the non-twain
            // flag false.
            var taskTab = TaskTab.GetTabFunction(mode, !twain);

            if (taskTab == TaskTab.Function.Undefined) // Current mode not supported
            {
                return;
            }
            else if (!initialized.ContainsKey(taskTab)) // Don't save on first run
            {
                return;
            }

            // File mode saves at File level; every other mode saves at Scan level.
            var flags = taskTab == TaskTab.Function.File ? SettingsLevelFlags.File : SettingsLevelFlags.Scan;

            BusinessEngine.Instance.Settings.SaveTaskSettings(flags, Path.Combine(Paths[taskTab].User, settingsFile), null, null);
        }

        /// <summary>
        /// Loads previously saved mode's user settings from user settings
        /// </summary>
        public static void Load(TaskTab.Visible mode, bool twain)
        {
            var taskTab = TaskTab.GetTabFunction(mode, !twain);

            if (taskTab == TaskTab.Function.Undefined) // Current mode not supported
            {
                return;
            }

            var userPath = Paths[taskTab].User;

            // Check if user directory is empty
            if (Directory.EnumerateFiles(userPath).Any())
            {
                var flags = taskTab == TaskTab.Function.File ? SettingsLevelFlags.File : SettingsLevelFlags.Scan;

                BusinessEngine.Instance.Settings.LoadTaskSettings(true, flags, Path.Combine(userPath, settingsFile), null, null);

                // Marks the mode loaded so a later Save may write it.
                initialized[taskTab] = true;
            }
            else
            {
                LoadPredefined(taskTab);
            }
        }

        /// <summary>
        /// Loads mode's predefined settings
        /// </summary>
        public static void LoadPredefined(TaskTab.Visible mode, bool twain)
        {
            var taskTab = TaskTab.GetTabFunction(mode, !twain);

            if (taskTab == TaskTab.Function.Undefined) // Current mode not supported
            {
                return;
            }

            LoadPredefined(taskTab);
        }

        private static void LoadPredefined(TaskTab.Function taskTab)
        {
            var predefinedPath = Paths[taskTab].Predefined;

            var flags = taskTab == TaskTab.Function.File ? SettingsLevelFlags.File : SettingsLevelFlags.Scan;
            // Adds the Predefined flag to the File or Scan level, so the engine knows these values
            // come from the defaults.
            flags |= SettingsLevelFlags.Predefined;

            BusinessEngine.Instance.Settings.LoadTaskSettings(true, flags,
                Path.Combine(predefinedPath, "General.xml"),
                Path.Combine(predefinedPath, @"Default Scanner.xml"),
                Path.Combine(predefinedPath, @"Default Scanner.ScanIndexColors.xml"));

            // Loading defaults also marks the mode loaded, so the next Save writes them into the
            // user folder.
            initialized[taskTab] = true;
        }

        /// <summary>
        /// Returns device path for provided mode
        /// </summary>
        /// <returns>Modified device path</returns>
        public static string GetPath(TaskTab.Visible mode, bool twain)
        {
            var taskTab = TaskTab.GetTabFunction(mode, !twain);

            if (taskTab == TaskTab.Function.Undefined) // Current mode not supported
            {
                return null;
            }

            return Paths[taskTab].User;
        }

        /// <summary>
        /// Used to track if user wants to view settings in different modes
        /// If user switches to another mode for first time (eg. copy -> scan), do not attempt to load user settings, but predefined
        /// </summary>
        private static readonly Dictionary<TaskTab.Function, bool> initialized = new Dictionary<TaskTab.Function, bool>();

        // Helper method use to create path groups
        private static PathGroup CreatePathGroup(string user, string predefined, string subfolder)
        {
            // For user "U", predefined "P" and subfolder "Scan" this gives user "U\Scan",
            // predefined "P\Scan" and a null middle path.
            return PathGroup.Create(Path.Combine(user, subfolder), null, Path.Combine(predefined, subfolder));
        }
    }
}
