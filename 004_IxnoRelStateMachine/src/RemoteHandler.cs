/*
 * Keeps a per-session temp folder of thumbnails and a list that maps each thumbnail name to the
 * scanned output file it was made for. SetCurrentState drives the session: it replaces the folder,
 * deleting the old one, whenever thumbnails are not kept for the new state or no folder exists
 * yet. ApplyRemoteSetup runs per transfer to turn on JPEG thumbnails in that folder and record the
 * pair. DeleteScan and SetRescanPath later look the pair up by thumbnail name, delete the output
 * file, and either mark it for rescan or remove the thumbnail.
 */
using IxnoRel.Primitives;
using IxnoRel.TaskEngine;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IxnoRel.StateMachine
{
    public class RemoteHandler
    {
        public StateType CurrentState { get; private set; }
        private bool CurrentSetMode { get; set; }
        /// <summary>
        /// State and mode are stored before KeepThumbnails is read, so the test uses the new
        /// values: going from Scan to Copy with setMode false replaces the folder, while staying in
        /// Scan with a folder keeps it; None sets the path to "", which removes the old folder and
        /// creates none.
        /// </summary>
        public void SetCurrentState(StateType state, bool setMode)
        {
            CurrentState = state; 
            CurrentSetMode = setMode;
            
            if (!KeepThumbnails || string.IsNullOrEmpty(SessionPath))
            {
                SessionPath = state == StateType.None ? "" : Path.Combine(RootPath, System.Guid.NewGuid().ToString());
                // The list was just cleared by the SessionPath setter, so the lookup finds nothing
                // and RescanPath ends up "".
                SetRescanPath("");
            }
        }
        private string sessionPath;
        public string SessionPath
        {
            get
            {
                return sessionPath;
            }
            // Assigning the same path again still deletes that folder and recreates it empty, and
            // every assignment empties the list of scanned files.
            set
            {
                if(!string.IsNullOrEmpty(sessionPath))
                {
                    FileUtility.RemoveFolder(sessionPath, true);
                }
                sessionPath = value;
                if(!string.IsNullOrEmpty(sessionPath))
                {
                    FileUtility.CreateFolder(sessionPath, true);
                }
                scannedFiles.Clear();
            }
        }
        public string RootPath => Path.Combine(LogicPaths.Temp, "RemoteSession");
        public string RescanPath { get; private set; }

        public void SetRescanPath(string thumbnailPath)
        {
            DeleteOrRescan(thumbnailPath, true);
        }
        public void DeleteScan(string thumbnailPath)
        {
            DeleteOrRescan(thumbnailPath, false);
        }
        
        private void DeleteOrRescan(string thumbnailPath, bool rescan)
        {
            string filename = Path.GetFileName(thumbnailPath);
            // Example: "abc.thumb.jpg" gives index 3 and the name "abc"; a name without ".thumb.",
            // or starting with it, is used whole.
            int endIdx = filename.IndexOf(".thumb.");
            if (endIdx > 0)
            {
                filename = filename.Substring(0, endIdx);
            }

            // Lookup filename w/o path
            ScannedFileInfo scan = scannedFiles.Where(x => x.Filename.Equals(filename, System.StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            // Clear rescan flag and remove old scanned file (hide it from WIA scan set)
            RescanPath = scan.OutputPath ?? "";
            FileUtility.DeleteFile(RescanPath);

            // Delete mode clears RescanPath, so ShouldRescan turns false.
            if (!rescan)
            {
                RescanPath = ""; // Only rescan if the paths are set
            }

            // Copy empty file to thumbnail path, let desktop know that scan exists (show it to it in WIA scan)
            if (File.Exists(thumbnailPath))
            {
                // A rescan keeps the thumbnail but empties it to zero bytes, while a delete
                // removes it.
                if (rescan)
                {
                    File.WriteAllText(thumbnailPath, "");
                }
                else
                {
                    FileUtility.DeleteFile(thumbnailPath);  // Never show it again
                }
            }

            // ScannedFileInfo is a struct, so Remove matches on field values and removes the first
            // entry equal to the one found.
            scannedFiles.Remove(scan);
        }


        private readonly List<ScannedFileInfo> scannedFiles = new List<ScannedFileInfo>();

        public enum StateType
        {
            None,
            Copy,
            Scan,
            DataViewer,
            Settings
        }

        /// <summary>
        /// Used as both the thumbnail's maximum width and its maximum length.
        /// </summary>
        private int MaxSize => 2000;

        /// <summary>
        /// Fill transfer options for remote mode
        /// </summary>
        public void ApplyRemoteSetup(ref TransferOptions options)
        {
            // Returns without changes when no remote state is set.
            if (CurrentState == StateType.None)
                return;

            options.targetOptions.thumbnail.enabled = true;
            options.targetOptions.thumbnail.maxWidth = MaxSize;
            options.targetOptions.thumbnail.maxLength = MaxSize;
            options.targetOptions.thumbnail.file.fileFormat = FileFormatType.FILETYPE_JPEG;

            string thumbnailFilename;
            if (!KeepThumbnails)
            {
                thumbnailFilename = Guid.NewGuid().ToString();
            }
            else
            {
                // When kept, the thumbnail takes the output file's name: output "scan1" yields
                // SessionPath\scan1 and a list entry named "scan1".
                thumbnailFilename = System.IO.Path.GetFileName(options.targetOptions.file1.baseOptions.outputPath);
            }

            options.targetOptions.thumbnail.file.baseOptions.outputPath = Path.Combine(SessionPath, thumbnailFilename);
            scannedFiles.Add(new ScannedFileInfo
            {
                Filename = thumbnailFilename,
                OutputPath = options.targetOptions.file1.baseOptions.outputPath
            });

        }

        private struct ScannedFileInfo
        {
            public string Filename;
            public string OutputPath;
        }

        public bool ShouldRescan => KeepThumbnails && !string.IsNullOrEmpty(RescanPath);
        
        /// <summary>
        /// Keep thumbnails even between copies while in copy set mode
        /// </summary>
        private bool KeepThumbnails
        {
            // Thumbnails are always kept in Scan, and in Copy only when set mode was passed to
            // SetCurrentState.
            get
            {
                return CurrentState == StateType.Scan ||
                    (CurrentState == StateType.Copy && CurrentSetMode);
            }
        }
    }
}
