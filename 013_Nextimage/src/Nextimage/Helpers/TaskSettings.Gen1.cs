/*
 * Keeps a user folder and a predefined folder for each tab function, and loads or saves the
 * engine's task settings for the function a visible mode maps to. SetPaths builds both folders per
 * function from two root paths; every other member indexes Paths, so SetPaths must run first or
 * Paths is still null. Load prefers the user folder and falls back to the predefined files. Save
 * writes only for a function already loaded in this run, which the shared initialized map records.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using IxnoRel.Primitives.IO;
using IxnoRel.Settings;
using IxnoRel.StateMachine.BusinessEngine;

namespace NEXTImage.Helpers
{
    static class TaskSettings
    {
        /// <summary>
        /// Undefined maps to a null PathGroup; each public method returns before indexing it with
        /// Undefined.
        /// </summary>
        public static Dictionary<TaskTab.Function, PathGroup> Paths { get; private set; }

        public static void SetPaths(string user, string predefined)
        {
            Paths = new Dictionary<TaskTab.Function, PathGroup>
            {
                { TaskTab.Function.Undefined, null },
                { TaskTab.Function.Scan,      CreatePathGroup(user, predefined, "Scan") },
                { TaskTab.Function.ScanFree,  CreatePathGroup(user, predefined, "ScanFree") },
                { TaskTab.Function.Share,     CreatePathGroup(user, predefined, "Share") },
                { TaskTab.Function.File,      CreatePathGroup(user, predefined, "File") },
                { TaskTab.Function.Twain,     CreatePathGroup(user, predefined, "Twain") },
                { TaskTab.Function.TwainFree, CreatePathGroup(user, predefined, "TwainFree") },
            };
        }

        #region Save/Load
        public static void Save(TaskTab.Visible mode)
        {
            // The flag passed along is true only while TwainArgument is Off.
            var function = TaskTab.GetTabFunction(mode, NEXTImageForm.TwainArgument == TwainArgumentType.Off);
            if (function == TaskTab.Function.Undefined)
                return;
            // Nothing is written for a function that no Load or LoadPredefined has marked, so
            // settings are never saved before they were read.
            if (!initialized.ContainsKey(function))
                return;

            // File uses the UserFile level and every other function uses ProgramFile; Load and
            // LoadPredefined repeat this choice.
            var generalCategory      = function == TaskTab.Function.File ?
                                       BusinessEngine.SettingsLevelFlags.UserFile :
                                       BusinessEngine.SettingsLevelFlags.ProgramFile;

            BusinessEngine.Instance.SaveTaskSettings(generalCategory, Path.Combine(Paths[function].User, settingsFile), null, null);
        }

        public static void Load(TaskTab.Visible mode)
        {
            var function = TaskTab.GetTabFunction(mode, NEXTImageForm.TwainArgument == TwainArgumentType.Off);
            if (function == TaskTab.Function.Undefined)
                return;

            string user = Paths[function].User;

            // Any file in the user folder counts, not only GalretiaEngine.xml. EnumerateFiles
            // throws if the folder does not exist.
            if (Directory.EnumerateFiles(user).Any())
            {
                var generalCategory = function == TaskTab.Function.File ?
                                      BusinessEngine.SettingsLevelFlags.UserFile :
                                      BusinessEngine.SettingsLevelFlags.ProgramFile;
                BusinessEngine.Instance.LoadTaskSettings(true, generalCategory, Path.Combine(user, settingsFile), null, null);
                initialized[function] = true;
            }
            else
                LoadPredefined(function);
        }

        public static void LoadPredefined(TaskTab.Visible mode)
        {
            var function = TaskTab.GetTabFunction(mode, NEXTImageForm.TwainArgument == TwainArgumentType.Off);
            if (function == TaskTab.Function.Undefined)
                return;

            LoadPredefined(function);
        }

        private static void LoadPredefined(TaskTab.Function taskTab)
        {
            string predefined = Paths[taskTab].Predefined;
            var generalCategory = taskTab == TaskTab.Function.File ?
                                  BusinessEngine.SettingsLevelFlags.UserFile :
                                  BusinessEngine.SettingsLevelFlags.ProgramFile;
            // Only predefined loads add the Reset flag to the chosen level.
            generalCategory |= BusinessEngine.SettingsLevelFlags.Reset;
            // With predefined root P and function Scan, this reads P\Scan\General.xml,
            // P\Scan\Default Scanner.xml and P\Scan\Default Scanner.ScanIndexColors.xml.
            BusinessEngine.Instance.LoadTaskSettings(true, generalCategory,
                                                     Path.Combine(predefined, "General.xml"),
                                                     Path.Combine(predefined, "Default Scanner.xml"),
                                                     Path.Combine(predefined, "Default Scanner.ScanIndexColors.xml"));
            // Marking the function lets a later Save write GalretiaEngine.xml into its user
            // folder.
            initialized[taskTab] = true;
        }
        #endregion

        public static string GetPath(TaskTab.Visible mode)
        {
            var function = TaskTab.GetTabFunction(mode, NEXTImageForm.TwainArgument == TwainArgumentType.Off);
            // The user folder is the one Save writes to and Load checks first.
            return function == TaskTab.Function.Undefined ? null : Paths[function].User;
        }

        private static PathGroup CreatePathGroup(string user, string predefined, string subfolder)
        {
            // With user root U and subfolder Scan, the user path becomes U\Scan; the middle
            // argument is always null here.
            return PathGroup.Create(Path.Combine(user, subfolder), null,
                                    Path.Combine(predefined, subfolder));
        }

        const string settingsFile = "GalretiaEngine.xml";
        /// <summary>
        /// Entries are only ever set to true, so Save just checks whether the key is present.
        /// </summary>
        static Dictionary<TaskTab.Function, bool> initialized = new Dictionary<TaskTab.Function, bool>();
    }
}
