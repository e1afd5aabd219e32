/*
 * Turns destination settings into final output file paths and checks that they can be written
 * before a transfer uses them. CreateFinalFilenames calls DetermineNames, which picks the folder,
 * asks the user for one when none is set, and builds names through ComposeFullFileNames. When a
 * single wanted name already exists, the IfFileExists setting chooses between asking, overwriting
 * and auto-renaming. The first resulting path is then checked for a legal name, a usable drive and
 * folder, and a writable target. Cancellations and the checked failures end in null rather than an
 * exception, and most of them also fire a not-writable notification through BusinessEngine events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Galretia.Errors;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using GalretiaLog;
using TELSALIA.Logic.IO.FileSystem;
using IxnoRel.StateMachine.Properties;

namespace IxnoRel.StateMachine.State
{
    public static class FilenameHandler
    {
        /// <summary>
        /// Returns the list from DetermineNames once its first entry passes every check below, or
        /// null otherwise. Only index 0 is tested, so when wantedFilenames is above 1 the remaining
        /// names are returned without checks of their own.
        /// </summary>
        public static List<string> CreateFinalFilenames(DestinationSettings settings, bool batch, int wantedFilenames)
        {
            List<string> fileNames = DetermineNames(settings, batch, wantedFilenames);

            if (fileNames == null)
            {
                return null;
            }

            string fileName = fileNames[0];

            if (!FileUtility.IsLegalFileName(fileName))
            {
                BusinessEngine.Instance.Events.FireNotifyPathIsNotWritable(fileName);

                return null;
            }

            if (FileUtility.IsCdDvdDrive(fileName))
            {
                BusinessEngine.Instance.Events.FireNotifyPathIsNotWritable(fileName);

                return null;
            }

            // The drive root is probed first, so a missing drive is reported as not writable and
            // never reaches the CreateDirectory call below.
            if (!FileUtility.DirectoryExists(Path.GetPathRoot(fileName), 1000))
            {
                BusinessEngine.Instance.Events.FireNotifyPathIsNotWritable(fileName);

                return null;
            }

            string directory = Path.GetDirectoryName(fileName);

            // A missing folder is created. If creation throws, the message is logged, a
            // CreateTempDirFail error is fired instead of the not-writable notification, and null
            // is returned.
            if (!FileUtility.DirectoryExists(directory, 1000))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Log.Level.Normal, ex.Message);

                    var error = new IxnoRel.TaskEngine.TaskError
                    {
                        Result = IxnoRelErrors.CreateGalretiaResult(IxnoRelErrors.IxnoRelErrorValue.CreateTempDirFail),
                        Message = Resource.GalretiaBusinessLogic_UnableToCreateFolder
                    };
                    BusinessEngine.Instance.Events.FireNotifyErrorMessage(error);

                    return null;
                }
            }

            if (!FileUtility.DirectoryHasReadWriteAccess(directory))
            {
                BusinessEngine.Instance.Events.FireNotifyPathIsNotWritable(fileName);

                return null;
            }

            // An existing read-only file needs the user's consent through
            // FireAskUserForOverwritingReadOnlyFile, and a refusal returns null without any
            // notification.
            if (File.Exists(fileName))
            {
                if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    if (!BusinessEngine.Instance.Events.FireAskUserForOverwritingReadOnlyFile(fileName))
                    {
                        return null;
                    }
                }

                // The attributes are read again after the prompt, so the name is accepted only if
                // the file is no longer read-only at this point. A file that stays read-only is
                // reported as not writable.
                if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    BusinessEngine.Instance.Events.FireNotifyPathIsNotWritable(fileName);

                    return null;
                }
            }

            return fileNames;
        }

        /// <summary>
        /// Resolves the folder and composes wantedFilenames paths from the settings' base name and
        /// format. Memory destinations use LogicPaths.Temp as the folder and skip all existing-file
        /// handling. Other destinations get the names unchanged when none of them exists or when
        /// more than one was wanted; otherwise HandleFileExists settles the single name.
        /// </summary>
        private static List<string> DetermineNames(DestinationSettings settings, bool batch, int wantedFilenames)
        {
            string path = settings.FilePath.Value;

            if (settings.Destination == DestinationType.Memory)
            {
                path = LogicPaths.Temp;
            }

            if (string.IsNullOrEmpty(path))
            {
                // The path is read again from settings after the dialog, so the composition below
                // uses the folder picked in this dialog.
                if (!BusinessEngine.Instance.Events.FireAskUserToSelectFolderOrCancel(
                    settings.FilePath.Value,
                    batch))
                {
                    return null;
                }

                path = settings.FilePath.Value;
            }

            string inputName = settings.FileNameWithoutExtension.Value;
            FormatType format = settings.FileFormat.Value;

            List<string> fileNames = ComposeFullFileNames(path, inputName, format, wantedFilenames);

            if (settings.Destination == DestinationType.Memory)
            {
                return fileNames;
            }

            // A null list means ComposeFullFileNames hit a PathTagsException. It is passed up as
            // is, and CreateFinalFilenames turns it into a null result.
            if (fileNames == null || !fileNames.Any(x => File.Exists(x)))
            {
                return fileNames;
            }

            // When several names are wanted, existing files are neither renamed nor asked about;
            // the names are returned as composed.
            if (wantedFilenames > 1)
            {
                return fileNames;
            }

            // HandleFileExists yields null when the user cancels or declines an overwrite, and
            // that null is passed on.
            string fileName = HandleFileExists(fileNames?[0], settings, batch);

            if (fileName != null)
            {
                return new List<string> { fileName };
            }

            return null;
        }

        /// <summary>
        /// Applies the IfFileExists policy to one existing name: ASK shows the dialog, OVERWRITE
        /// keeps the name, and RENAME finds a free numbered name. Any other value is logged and
        /// treated as RENAME.
        /// </summary>
        private static string HandleFileExists(string filename, DestinationSettings settings, bool batch)
        {
            switch (settings.IfFileExists.Value)
            {
                case IfFileExistsType.ASK:
                    return AskUser(filename, settings, batch);
                case IfFileExistsType.OVERWRITE:
                    return filename;
                case IfFileExistsType.RENAME:
                    return AutoRename(filename, settings);
            }

            Log.WriteLine(Log.Level.Normal, string.Format(
                CultureInfo.InvariantCulture,
                "Invalid if file exists value ({0}). Using auto-rename.",
                settings.IfFileExists.Value));

            return AutoRename(filename, settings);
        }

        /// <summary>
        /// Shows the verify-or-rename dialog, then reads IfFileExists again rather than reusing the
        /// value that led here. On every return path, HistoryEnabled is restored to the value saved
        /// below. When the dialog was not cancelled, IfFileExists is also set back to ASK, so the
        /// next existing file prompts again.
        /// </summary>
        private static string AskUser(string filename, DestinationSettings settings, bool batch)
        {
            bool historyEnabled = HistoryActionManager.Instance.HistoryEnabled;

            // this might lead to a loop due to the history action to set if file
            // exists settings
            HistoryActionManager.Instance.HistoryEnabled = false;

            if (!BusinessEngine.Instance.Events.FireAskUserVerifyOrSetNewFilenameOrCancel(filename, batch))
            {
                HistoryActionManager.Instance.HistoryEnabled = historyEnabled;

                return null;
            }

            switch (settings.IfFileExists.Value)
            {
                case IfFileExistsType.ASK:

                    // IfFileExists is still ASK after the dialog. The name is rebuilt from the
                    // current settings, which may now hold a new folder or base name, and the
                    // overwrite question is asked only if that file exists. A declined overwrite
                    // returns null.
                    filename = ComposeFullFileNames(settings.FilePath.Value, settings.FileNameWithoutExtension.Value, settings.FileFormat.Value, 1)?[0];

                    if (!File.Exists(filename) || BusinessEngine.Instance.Events.FireAskUserForOverwritingExistingFile(filename))
                    {
                        break;
                    }

                    settings.IfFileExists.Value = IfFileExistsType.ASK;

                    HistoryActionManager.Instance.HistoryEnabled = historyEnabled;

                    return null;
                case IfFileExistsType.RENAME:
                    filename = AutoRename(filename, settings);
                    break;
                case IfFileExistsType.OVERWRITE:
                    break;
                default:
                    Log.WriteLine(Log.Level.Normal, string.Format(
                        CultureInfo.InvariantCulture,
                        "Invalid if file exists value ({0}). Using auto-rename.",
                        settings.IfFileExists.Value));
                    filename = AutoRename(filename, settings);
                    break;
            }

            settings.IfFileExists.Value = IfFileExistsType.ASK;
            HistoryActionManager.Instance.HistoryEnabled = historyEnabled;
            return filename;
        }

        /// <summary>
        /// Finds the first free name by appending a three-digit counter to the composed base name,
        /// starting at 002. For example, if report.ext exists, the loop tries report002.ext and
        /// then report003.ext, stopping as soon as File.Exists is false. The counter is added to
        /// the base name on each pass, not to the previous candidate, so suffixes never stack. A
        /// name that does not exist is returned unchanged, and a null composition ends the loop
        /// because File.Exists returns false for null.
        /// </summary>
        private static string AutoRename(string filename, DestinationSettings settings)
        {
            int count = 1;

            string oldname = filename;

            while (File.Exists(oldname))
            {
                string inputName = Path.GetFileNameWithoutExtension(
                    ComposeFullFileNames(settings.FilePath.Value, settings.FileNameWithoutExtension.Value, settings.FileFormat.Value, 1)?[0]);

                string newname = inputName + FormatCounter(++count);

                oldname = ComposeFullFileNames(settings.FilePath.Value, newname, settings.FileFormat.Value, 1)?[0];
            }

            return oldname;
        }

        /// <summary>
        /// Left-pads the number with zeros to at least three digits: 2 becomes 002, 45 becomes 045,
        /// and 1234 stays 1234.
        /// </summary>
        private static string FormatCounter(int currentCount)
        {
            const int length = 3;

            string counterText = currentCount.ToString();

            while (counterText.Length < length)
            {
                counterText = "0" + counterText;
            }

            return counterText;
        }

        /// <summary>
        /// Joins folder and file name, adds the format's extension, and expands the result through
        /// PathTags.FormatString into wantedFilenames paths. A PathTagsException is logged and
        /// turns into null, which the callers guard with a null check or ?[0].
        /// </summary>
        private static List<string> ComposeFullFileNames(string path, string filename, FormatType format, int wantedFilenames)
        {
            using (new LogRegion())
            {
                // Trailing slashes are trimmed so exactly one separator stands between the folder
                // and the file name.
                string inp = path.TrimEnd("/\\".ToCharArray()) + Path.DirectorySeparatorChar + filename;

                // The extension is added only if the name does not already end with it, compared
                // without regard to case. For example, if GetExtension returns tif, a base name of
                // scan.TIF stays scan.TIF.
                string ending = "." + format.GetExtension();

                if (!inp.EndsWith(ending, StringComparison.OrdinalIgnoreCase))
                {
                    inp += ending;
                }

                try
                {
                    return PathTags.FormatString(inp, wantedFilenames);
                }
                catch (PathTagsException e)
                {
                    Log.WriteLine(Log.Level.Normal, e.Message);
                    return null;
                }
            }
        }
    }
}
